/*
 * Reacts to the three combo boxes of a filter row in the player search. Choosing a criterion
 * rebuilds that row's operator and value combos to fit the criterion's type. Choosing an operator
 * or a value marks the filters as changed and passes the choice to RafraichirValeursFiltre. A row
 * is found in _itemsFilters by the row index of the combo's GridElement, and its filter is found
 * in StockageListeFiltres by the id held in the combo's Tag. Each filter's
 * CorrespondanceComboBoxOperateur maps operator-combo positions to operator codes, which ties the
 * rebuilt lists to the stored TypeOperateur.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Prefabs.Search;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER.IHM;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Geographie;
using LibSVC.Competitions.Clubs;
using LibSVC.Geographie;
using LibTRANSVERSE.Helper;

public partial class SearchPlayerController : MonoBehaviour, IPageBPM, IDisposable
{
	/// <summary>
	/// Gets the row's companion combos and the filter behind the chosen combo, then maps the
	/// selected position to a criterion type through CorrespondanceAffichageFiltre. It fills the
	/// operator combo, the operator mapping and the value list for that type, preselecting the
	/// stored TypeValeur. Last, it either shows the operator combo on the position that matches
	/// TypeOperateur or hides it. Any exception is logged and swallowed, so a failed rebuild can
	/// leave the row's combos half-filled.
	/// </summary>
	private void ComboFiltre_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
	{
		try
		{
			GridElement gridElement = combobox.GetComponent<GridElement>();
			int row_index = gridElement.row;
			// In the row tuple, Item5 is the row index, Item2 is the operator combo and Item3 is
			// the value combo. FirstOrDefault yields null when no row has this index, which the
			// next check turns into an early return.
			Tuple<ComboBox, ComboBox, ComboBox, ExtendedButton, int, RectangleBackController, int> itemsFilters = this._itemsFilters.Where((Tuple<ComboBox, ComboBox, ComboBox, ExtendedButton, int, RectangleBackController, int> u) => u.Item5 == row_index).FirstOrDefault<Tuple<ComboBox, ComboBox, ComboBox, ExtendedButton, int, RectangleBackController, int>>();
			// A SelectedIndex of -1 means nothing is chosen, so there is no criterion to build
			// lists for.
			if (itemsFilters == null || combobox.SelectedIndex == -1)
			{
				return;
			}
			// Convert.ToInt32 turns a null Tag into 0. A Tag that cannot be converted throws, and
			// the outer catch logs it.
			int id_Filtre = Convert.ToInt32(combobox.Tag);
			// The change flag is raised before the filter lookup, so it is set even when no stored
			// filter has this id.
			this._hasFilterChanged = true;
			ComboBox comboOperateur = itemsFilters.Item2;
			ComboBox comboValeur = itemsFilters.Item3;
			ListeFiltres listeFiltres = StockageListeFiltres.Where((ListeFiltres u) => u.Id == id_Filtre).FirstOrDefault<ListeFiltres>();
			if (listeFiltres != null)
			{
				// Operator and value are reset to 0 only when the criterion type really changes.
				// Picking the same criterion again keeps the earlier choices, and the rebuilt
				// lists below preselect them.
				if (combobox != null && listeFiltres.TypeFiltre != this.CorrespondanceAffichageFiltre[combobox.SelectedIndex].TypeCritere)
				{
					listeFiltres.TypeFiltre = this.CorrespondanceAffichageFiltre[combobox.SelectedIndex].TypeCritere;
					listeFiltres.TypeOperateur = 0;
					listeFiltres.TypeValeur = 0;
				}
				// At position 0 the type is still stored, but neither companion combo is rebuilt
				// or shown or hidden, so they keep whatever they held before.
				if (combobox.SelectedIndex > 0)
				{
					// Each case below refills the operator combo with a subset of
					// CorrespondanceStringOperateur and records the operator code of each position
					// in CorrespondanceComboBoxOperateur. Unused positions get byte.MaxValue. In
					// the value list, the option whose position (or id, for case 40) equals
					// TypeValeur is preselected.
					switch (listeFiltres.TypeFiltre)
					{
					case 2:
					{
						comboOperateur.ClearItems();
						comboOperateur.AddItems(new List<ComboBox.OptionData>
						{
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[4])
							{
								isSelected = true
							},
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[5])
						});
						// Position 0 stands for operator code 4 and position 1 for code 5. Filling
						// the other four slots with 255 keeps stale codes from an earlier
						// criterion from matching in the IndexOf lookup at the end.
						listeFiltres.CorrespondanceComboBoxOperateur[0] = 4;
						listeFiltres.CorrespondanceComboBoxOperateur[1] = 5;
						listeFiltres.CorrespondanceComboBoxOperateur[2] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[3] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[4] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[5] = byte.MaxValue;
						// A failure while loading countries is logged here and the case still
						// breaks, so the operator combo is still shown and positioned below.
						try
						{
							// Countries are ordered by NationaliteMasculine, and ToList
							// materialises the service result once, so the Count and ElementAt
							// calls below do not repeat the query.
							IEnumerable<Pays> listePays = Enumerable.ToList<Pays>(from pays in Enumerable.OrderBy(Pays_SVC.RechercherTousLesPays(true), (Pays pays) => pays.NationaliteMasculine)
							select pays);
							// One extra slot holds the "none" entry at position 0. For example, 3
							// countries give arrays of length 4, and IdPays[0] stays 0.
							int nbElements = 1 + listePays.Count<Pays>();
							this.IdPays = new int[nbElements];
							this.ComboPays = new string[nbElements];
							int indexPays = 1;
							this.ComboPays[0] = Localisation.GetStringFromResources("ENTRAINEMENT_AUCUN");
							// Slot i receives country i-1, which shifts every country by one
							// behind the "none" entry. Its label comes from
							// RechercherNationaliteDuPays by id, not from the sort key.
							while (indexPays <= listePays.Count<Pays>())
							{
								this.ComboPays[indexPays] = Pays_SVC.RechercherNationaliteDuPays(listePays.ElementAt(indexPays - 1).Id);
								this.IdPays[indexPays] = listePays.ElementAt(indexPays - 1).Id;
								indexPays++;
							}
							List<ComboBox.OptionData> optionsPays = new List<ComboBox.OptionData>();
							comboValeur.ClearItems();
							// Value positions line up with IdPays positions, so TypeValeur here is
							// a list position, where 0 is "none" and n is the n-th sorted country.
							for (int i = 0; i < this.ComboPays.Length; i++)
							{
								optionsPays.Add(new ComboBox.OptionData(this.ComboPays[i])
								{
									isSelected = (i == listeFiltres.TypeValeur)
								});
							}
							comboValeur.AddItems(optionsPays);
						}
						catch (Exception ex)
						{
							Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ComboFiltre_SelectionChanged"));
						}
						break;
					}
					// Same two operators as case 2; the value list is a fixed set of five labels
					// with "none" at position 0.
					case 3:
					{
						comboOperateur.ClearItems();
						comboOperateur.AddItems(new List<ComboBox.OptionData>
						{
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[4])
							{
								isSelected = true
							},
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[5])
						});
						listeFiltres.CorrespondanceComboBoxOperateur[0] = 4;
						listeFiltres.CorrespondanceComboBoxOperateur[1] = 5;
						listeFiltres.CorrespondanceComboBoxOperateur[2] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[3] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[4] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[5] = byte.MaxValue;
						string[] libellesContrat = new string[]
						{
							Localisation.GetStringFromResources("ENTRAINEMENT_AUCUN"),
							Localisation.GetStringFromResources("CONTRAT_FINI"),
							Localisation.GetStringFromResources("CONTRAT_FINISSANT"),
							Localisation.GetStringFromResources("LISTE_EXPIRING_END_SEASON"),
							Localisation.GetStringFromResources("CONTRAT_ENCOURS")
						};
						List<ComboBox.OptionData> optionsContrat = new List<ComboBox.OptionData>();
						comboValeur.ClearItems();
						// TypeValeur is the position in the five-label list.
						for (int j = 0; j < libellesContrat.Length; j++)
						{
							optionsContrat.Add(new ComboBox.OptionData(libellesContrat[j])
							{
								isSelected = (j == listeFiltres.TypeValeur)
							});
						}
						comboValeur.AddItems(optionsContrat);
						break;
					}
					// Four operators with codes 0 to 3; the values are "none" followed by 150 to
					// 240.
					case 5:
					{
						comboOperateur.ClearItems();
						comboOperateur.AddItems(new List<ComboBox.OptionData>
						{
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[0])
							{
								isSelected = true
							},
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[1]),
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[2]),
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[3])
						});
						listeFiltres.CorrespondanceComboBoxOperateur[0] = 0;
						listeFiltres.CorrespondanceComboBoxOperateur[1] = 1;
						listeFiltres.CorrespondanceComboBoxOperateur[2] = 2;
						listeFiltres.CorrespondanceComboBoxOperateur[3] = 3;
						listeFiltres.CorrespondanceComboBoxOperateur[4] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[5] = byte.MaxValue;
						List<ComboBox.OptionData> optionsTaille = new List<ComboBox.OptionData>();
						comboValeur.ClearItems();
						optionsTaille.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("ENTRAINEMENT_AUCUN"))
						{
							isSelected = (0 == listeFiltres.TypeValeur)
						});
						// Count is read before the Add, so it equals the position the new option
						// takes. Thus 150 sits at position 1 and TypeValeur n selects 149+n, over
						// positions 1 to 91.
						for (int taille = 150; taille <= 240; taille++)
						{
							optionsTaille.Add(new ComboBox.OptionData(taille.ToString())
							{
								isSelected = (optionsTaille.Count == listeFiltres.TypeValeur)
							});
						}
						comboValeur.AddItems(optionsTaille);
						break;
					}
					// Same operators as case 5; the values are "none" followed by 15 to 40.
					case 1:
					{
						comboOperateur.ClearItems();
						comboOperateur.AddItems(new List<ComboBox.OptionData>
						{
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[0])
							{
								isSelected = true
							},
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[1]),
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[2]),
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[3])
						});
						listeFiltres.CorrespondanceComboBoxOperateur[0] = 0;
						listeFiltres.CorrespondanceComboBoxOperateur[1] = 1;
						listeFiltres.CorrespondanceComboBoxOperateur[2] = 2;
						listeFiltres.CorrespondanceComboBoxOperateur[3] = 3;
						listeFiltres.CorrespondanceComboBoxOperateur[4] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[5] = byte.MaxValue;
						List<ComboBox.OptionData> optionsAge = new List<ComboBox.OptionData>();
						comboValeur.ClearItems();
						optionsAge.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("ENTRAINEMENT_AUCUN"))
						{
							isSelected = (0 == listeFiltres.TypeValeur)
						});
						// As for heights, position n shows 14+n, so TypeValeur 1 selects 15 and 26
						// selects 40.
						for (int age = 15; age <= 40; age++)
						{
							optionsAge.Add(new ComboBox.OptionData(age.ToString())
							{
								isSelected = (optionsAge.Count == listeFiltres.TypeValeur)
							});
						}
						comboValeur.AddItems(optionsAge);
						break;
					}
					// Two operators with codes 4 and 5; the five labels are read from resource
					// keys suffixed with this.femme.
					case 4:
					{
						comboOperateur.ClearItems();
						comboOperateur.AddItems(new List<ComboBox.OptionData>
						{
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[4])
							{
								isSelected = true
							},
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[5])
						});
						listeFiltres.CorrespondanceComboBoxOperateur[0] = 4;
						listeFiltres.CorrespondanceComboBoxOperateur[1] = 5;
						listeFiltres.CorrespondanceComboBoxOperateur[2] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[3] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[4] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[5] = byte.MaxValue;
						string[] libellesPoste = new string[]
						{
							Localisation.GetStringFromResources("POSTE_MENEUR" + this.femme),
							Localisation.GetStringFromResources("POSTE_ARRIERE" + this.femme),
							Localisation.GetStringFromResources("POSTE_AILIER" + this.femme),
							Localisation.GetStringFromResources("POSTE_INTERIEUR" + this.femme),
							Localisation.GetStringFromResources("POSTE_PIVOT" + this.femme)
						};
						List<ComboBox.OptionData> optionsPoste = new List<ComboBox.OptionData>();
						comboValeur.ClearItems();
						// This list has no "none" entry, so a reset TypeValeur of 0 selects the
						// first label.
						for (int m = 0; m < libellesPoste.Length; m++)
						{
							optionsPoste.Add(new ComboBox.OptionData(libellesPoste[m])
							{
								isSelected = (m == listeFiltres.TypeValeur)
							});
						}
						comboValeur.AddItems(optionsPoste);
						break;
					}
					// Four operators with codes 0 to 3; the values run from 0 to 5000 in steps of
					// 100, giving 51 options.
					case 6:
					{
						comboOperateur.ClearItems();
						comboOperateur.AddItems(new List<ComboBox.OptionData>
						{
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[0])
							{
								isSelected = true
							},
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[1]),
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[2]),
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[3])
						});
						listeFiltres.CorrespondanceComboBoxOperateur[0] = 0;
						listeFiltres.CorrespondanceComboBoxOperateur[1] = 1;
						listeFiltres.CorrespondanceComboBoxOperateur[2] = 2;
						listeFiltres.CorrespondanceComboBoxOperateur[3] = 3;
						listeFiltres.CorrespondanceComboBoxOperateur[4] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[5] = byte.MaxValue;
						List<ComboBox.OptionData> optionsSalaire = new List<ComboBox.OptionData>();
						comboValeur.ClearItems();
						// Position p shows p*100 k. For example, TypeValeur 12 selects "1200 k",
						// and the reset value 0 selects "0 k".
						for (int salaire = 0; salaire <= 5000; salaire += 100)
						{
							optionsSalaire.Add(new ComboBox.OptionData(salaire.ToString() + " k")
							{
								isSelected = (optionsSalaire.Count == listeFiltres.TypeValeur)
							});
						}
						comboValeur.AddItems(optionsSalaire);
						break;
					}
					// Two operators with codes 4 and 5; the values are two labels with no "none"
					// entry, so position 0 is the first label.
					case 32:
					{
						comboOperateur.ClearItems();
						comboOperateur.AddItems(new List<ComboBox.OptionData>
						{
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[4])
							{
								isSelected = true
							},
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[5])
						});
						listeFiltres.CorrespondanceComboBoxOperateur[0] = 4;
						listeFiltres.CorrespondanceComboBoxOperateur[1] = 5;
						listeFiltres.CorrespondanceComboBoxOperateur[2] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[3] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[4] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[5] = byte.MaxValue;
						string[] libellesSexe = new string[]
						{
							Localisation.GetStringFromResources("TYPE_FILTRE_SEXE_HOMME"),
							Localisation.GetStringFromResources("TYPE_FILTRE_SEXE_FEMME")
						};
						List<ComboBox.OptionData> optionsSexe = new List<ComboBox.OptionData>();
						comboValeur.ClearItems();
						for (int indexSexe = 0; indexSexe < libellesSexe.Length; indexSexe++)
						{
							optionsSexe.Add(new ComboBox.OptionData(libellesSexe[indexSexe])
							{
								isSelected = (indexSexe == listeFiltres.TypeValeur)
							});
						}
						comboValeur.AddItems(optionsSexe);
						break;
					}
					// Same layout as case 32, with two status labels at positions 0 and 1.
					case 34:
					{
						comboOperateur.ClearItems();
						comboOperateur.AddItems(new List<ComboBox.OptionData>
						{
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[4])
							{
								isSelected = true
							},
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[5])
						});
						listeFiltres.CorrespondanceComboBoxOperateur[0] = 4;
						listeFiltres.CorrespondanceComboBoxOperateur[1] = 5;
						listeFiltres.CorrespondanceComboBoxOperateur[2] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[3] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[4] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[5] = byte.MaxValue;
						string[] libellesStatut = new string[]
						{
							Localisation.GetStringFromResources("PLAYER_STATUS_JUNIOR"),
							Localisation.GetStringFromResources("PLAYER_STATUS_PRO")
						};
						List<ComboBox.OptionData> optionsStatut = new List<ComboBox.OptionData>();
						comboValeur.ClearItems();
						for (int indexStatut = 0; indexStatut < libellesStatut.Length; indexStatut++)
						{
							optionsStatut.Add(new ComboBox.OptionData(libellesStatut[indexStatut])
							{
								isSelected = (indexStatut == listeFiltres.TypeValeur)
							});
						}
						comboValeur.AddItems(optionsStatut);
						break;
					}
					// The only criterion using operator codes 8 and 9.
					case 35:
					{
						comboOperateur.ClearItems();
						comboOperateur.AddItems(new List<ComboBox.OptionData>
						{
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[8])
							{
								isSelected = true
							},
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[9])
						});
						listeFiltres.CorrespondanceComboBoxOperateur[0] = 8;
						listeFiltres.CorrespondanceComboBoxOperateur[1] = 9;
						listeFiltres.CorrespondanceComboBoxOperateur[2] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[3] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[4] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[5] = byte.MaxValue;
						// Languages are sorted by NomLangue, and TypeValeur is a position in this
						// sorted list.
						List<Langue> langues = Enumerable.ToList<Langue>(Enumerable.OrderBy<Langue, string>(Langues_SVC.RechercherToutesLesLangues(), (Langue v) => v.NomLangue));
						List<ComboBox.OptionData> optionsLangue = new List<ComboBox.OptionData>();
						comboValeur.ClearItems();
						for (int indexLangue = 0; indexLangue < langues.Count; indexLangue++)
						{
							optionsLangue.Add(new ComboBox.OptionData(langues[indexLangue].NomLangue)
							{
								isSelected = (indexLangue == listeFiltres.TypeValeur)
							});
						}
						comboValeur.AddItems(optionsLangue);
						break;
					}
					// Four operators with codes 0 to 3; the values are 0 to 25, and each position
					// equals the number shown.
					case 36:
					{
						comboOperateur.ClearItems();
						comboOperateur.AddItems(new List<ComboBox.OptionData>
						{
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[0])
							{
								isSelected = true
							},
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[1]),
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[2]),
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[3])
						});
						listeFiltres.CorrespondanceComboBoxOperateur[0] = 0;
						listeFiltres.CorrespondanceComboBoxOperateur[1] = 1;
						listeFiltres.CorrespondanceComboBoxOperateur[2] = 2;
						listeFiltres.CorrespondanceComboBoxOperateur[3] = 3;
						listeFiltres.CorrespondanceComboBoxOperateur[4] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[5] = byte.MaxValue;
						List<ComboBox.OptionData> optionsNombre = new List<ComboBox.OptionData>();
						comboValeur.ClearItems();
						for (int nombre = 0; nombre <= 25; nombre++)
						{
							optionsNombre.Add(new ComboBox.OptionData(nombre.ToString())
							{
								isSelected = (nombre == listeFiltres.TypeValeur)
							});
						}
						comboValeur.AddItems(optionsNombre);
						break;
					}
					// Three criterion types share one layout: operator codes 2 and 3 only, and a
					// value list of star ratings.
					case 37:
					case 38:
					case 39:
					{
						comboOperateur.ClearItems();
						comboOperateur.AddItems(new List<ComboBox.OptionData>
						{
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[2])
							{
								isSelected = true
							},
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[3])
						});
						listeFiltres.CorrespondanceComboBoxOperateur[0] = 2;
						listeFiltres.CorrespondanceComboBoxOperateur[1] = 3;
						listeFiltres.CorrespondanceComboBoxOperateur[2] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[3] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[4] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[5] = byte.MaxValue;
						// Eleven options cover 0 to 5 stars in steps of 0.5.
						int nbEtoiles = 11;
						string[] libellesEtoiles = new string[nbEtoiles];
						for (int indexEtoile = 0; indexEtoile < nbEtoiles; indexEtoile++)
						{
							// Position p shows p*0.5, so position 7 reads 3.5. double.ToString
							// uses the current culture, so the decimal separator follows it.
							double etoiles = (double)indexEtoile * 0.5;
							libellesEtoiles[indexEtoile] = etoiles.ToString() + " " + Localisation.GetStringFromResources("LISTE_SEARCH_STARS");
						}
						List<ComboBox.OptionData> optionsEtoiles = new List<ComboBox.OptionData>();
						comboValeur.ClearItems();
						for (int indexOption = 0; indexOption < libellesEtoiles.Length; indexOption++)
						{
							optionsEtoiles.Add(new ComboBox.OptionData(libellesEtoiles[indexOption])
							{
								isSelected = (indexOption == listeFiltres.TypeValeur)
							});
						}
						comboValeur.AddItems(optionsEtoiles);
						break;
					}
					// All six slots are set to 255, so the check after the switch hides the
					// operator combo. Its old items are not cleared.
					case 40:
					{
						listeFiltres.CorrespondanceComboBoxOperateur[0] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[1] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[2] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[3] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[4] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[5] = byte.MaxValue;
						// Only competitions with at least one team are listed, ordered by
						// NomCompetition.
						List<CompetitionClub> competitions = Enumerable.ToList<CompetitionClub>(Enumerable.OrderBy<CompetitionClub, string>(Enumerable.Where<CompetitionClub>(CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false), (CompetitionClub v) => v.ListEquipes.Count > 0), (CompetitionClub v) => v.NomCompetition));
						string[] libellesCompetition = new string[competitions.Count];
						for (int indexCompetition = 0; indexCompetition < competitions.Count; indexCompetition++)
						{
							libellesCompetition[indexCompetition] = competitions[indexCompetition].AbrevChamp;
							// The label is the abbreviation alone, or "ABC (Country)" when a
							// country is set, or "ABC (Country - 2)" when a division is set as
							// well.
							if (competitions[indexCompetition].ChampionnatPays > 0)
							{
								libellesCompetition[indexCompetition] = libellesCompetition[indexCompetition] + " (" + Pays_SVC.RechercherPaysParId(competitions[indexCompetition].ChampionnatPays).NomPays;
								if (competitions[indexCompetition].Division > 0)
								{
									libellesCompetition[indexCompetition] = libellesCompetition[indexCompetition] + " - " + competitions[indexCompetition].Division;
								}
								libellesCompetition[indexCompetition] += ")";
							}
						}
						List<ComboBox.OptionData> optionsCompetition = new List<ComboBox.OptionData>();
						comboValeur.ClearItems();
						for (int indexOption = 0; indexOption < libellesCompetition.Length; indexOption++)
						{
							// The competition object is passed as the option's third constructor
							// argument. Unlike the other cases, TypeValeur is compared with the
							// competition's Id rather than with a list position.
							optionsCompetition.Add(new ComboBox.OptionData(libellesCompetition[indexOption], null, competitions[indexOption], null, null)
							{
								isSelected = (competitions[indexOption].Id == listeFiltres.TypeValeur)
							});
						}
						comboValeur.AddItems(optionsCompetition);
						break;
					}
					// Any other type gets operators 0 to 3 and values 0 to 20, where each position
					// equals the number shown.
					default:
					{
						comboOperateur.ClearItems();
						comboOperateur.AddItems(new List<ComboBox.OptionData>
						{
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[0])
							{
								isSelected = true
							},
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[1]),
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[2]),
							new ComboBox.OptionData(this.CorrespondanceStringOperateur[3])
						});
						listeFiltres.CorrespondanceComboBoxOperateur[0] = 0;
						listeFiltres.CorrespondanceComboBoxOperateur[1] = 1;
						listeFiltres.CorrespondanceComboBoxOperateur[2] = 2;
						listeFiltres.CorrespondanceComboBoxOperateur[3] = 3;
						listeFiltres.CorrespondanceComboBoxOperateur[4] = byte.MaxValue;
						listeFiltres.CorrespondanceComboBoxOperateur[5] = byte.MaxValue;
						List<ComboBox.OptionData> optionsNote = new List<ComboBox.OptionData>();
						comboValeur.ClearItems();
						for (int note = 0; note <= 20; note++)
						{
							optionsNote.Add(new ComboBox.OptionData(note.ToString())
							{
								isSelected = (note == listeFiltres.TypeValeur)
							});
						}
						comboValeur.AddItems(optionsNote);
						break;
					}
					}
					// A 255 in slot 0 marks a criterion that has no operator; only case 40 sets
					// it.
					if (listeFiltres.CorrespondanceComboBoxOperateur[0] != byte.MaxValue)
					{
						comboOperateur.gameObject.SetActive(true);
						// IndexOf finds the position whose code equals TypeOperateur, and a miss
						// falls back to 0. In case 2, TypeOperateur 5 gives position 1. After a
						// type change, TypeOperateur 0 is not in {4, 5}, so the combo goes to
						// position 0, which is code 4.
						int indexOperateur = Array.IndexOf<int>(listeFiltres.CorrespondanceComboBoxOperateur, listeFiltres.TypeOperateur);
						comboOperateur.SelectedIndex = ((indexOperateur <= -1) ? 0 : indexOperateur);
					}
					else
					{
						comboOperateur.gameObject.SetActive(false);
					}
				}
			}
		}
		catch (Exception ex2)
		{
			// Exceptions anywhere in the rebuild are logged with the class and method name and are
			// not rethrown.
			Monitoring.Exception(ex2, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ComboFiltre_SelectionChanged"));
		}
	}

	/// <summary>
	/// Raises the change flag, finds the filter by the id in the combo's Tag, and hands the filter
	/// and the chosen option to RafraichirValeursFiltre. When no filter matches, null is passed on.
	/// </summary>
	private void ComboValeur_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
	{
		try
		{
			this._hasFilterChanged = true;
			int id_filtre = Convert.ToInt32(combobox.Tag);
			ListeFiltres listeFiltres = StockageListeFiltres.Where((ListeFiltres u) => u.Id == id_filtre).FirstOrDefault<ListeFiltres>();
			this.RafraichirValeursFiltre(listeFiltres, item);
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ComboValeur_SelectionChanged"));
		}
	}

	/// <summary>
	/// Works like the value handler, including passing null on a failed lookup. The operator choice
	/// goes through the same RafraichirValeursFiltre call, which receives the selected option.
	/// </summary>
	private void ComboOperateur_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
	{
		try
		{
			this._hasFilterChanged = true;
			int id_filtre = Convert.ToInt32(combobox.Tag);
			ListeFiltres listeFiltres = StockageListeFiltres.Where((ListeFiltres u) => u.Id == id_filtre).FirstOrDefault<ListeFiltres>();
			this.RafraichirValeursFiltre(listeFiltres, item);
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ComboOperateur_SelectionChanged"));
		}
	}
}
