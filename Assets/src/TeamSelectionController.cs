/*
 * Drives a popup for picking a team within one country. ModifierContenu takes the country, fills a
 * combo with the country's playable club competitions and, when the options allow it, a grid with
 * its men's and women's national teams. Picking a competition or conference in the combo rebuilds
 * the club grid with one radio row per team. Checking a club radio fills the description panel,
 * while checking a national radio records its id and raises NouveauChoixEquipe at once. The chosen
 * ids are kept in equipeid and equipeIdNationale, and Init must run before ModifierContenu because
 * it sets the flag that decides whether clubs can be chosen.
 */
using Helper = LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Geographie;
using LibMETIER.IHM;
using LibSVC;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hosted as an IPageBPM page; several of its interface members here do nothing or return a
/// constant answer.
/// </summary>
public class TeamSelectionController : MonoBehaviour, IPageBPM
{
	// Row backgrounds listed in the scene, reached by index only where the list has one.
	public RectangleBackController[] _rectanglesBacks;

	/// <summary>
	/// Filled with one row per national team by RemplirLesEquipesNationales, and hidden when
	/// national teams are not playable.
	/// </summary>
	public ExtendedGrid grid_nationale;

	// COMMUN
	public ExtendedTextController label_nom_equipe;
	public ExtendedTextController label_type_equipe;
	public ExtendedTextController label_renomee;
	public ExtendedTextController label_date_creation;
	public ExtendedTextController label_president;

	public ExtendedButton button_fermer;
	public ExtendedButton button_valider;

	public ExtendedTextController title;

	// CLUB
	public ExtendedGrid grid_club;
	public ComboBox bouton_choix_competition_club;
	public ExtendedGrid grid_equipes_club;
	public GameObject Content;

	public GameObject description_equipe;
	public ExtendedTextController valeur_nom_equipe;
	public ExtendedImageController img_sexe;
	public ExtendedTextController valeur_type_equipe;
	public ExtendedTextController valeur_date_creation;
	public ExtendedTextController valeur_president;
	public ExtendedTextController label_renomee_mondiale;
	public ExtendedImageController renommee_equipe;
	public ExtendedImageController renommee_equipe_mondiale;

	public ExtendedImageController image_logo_equipe;

	// Evenements
	public ClickEventHyperlink NouveauChoixEquipe;
	public ClickEventHyperlink DemandeFermeturePopup;

	public Pays pays;
	/// <summary>
	/// Id of the checked club, with 0 meaning none. When the club grid is rebuilt, the row with
	/// this id is checked again.
	/// </summary>
	public int equipeid;

	// NATIONAL
	public int equipeIdNationale;

	/// <summary>
	/// Competition and conference whose teams the club grid shows.
	/// RemplirLesEquipesDeLaCompetitionClub compares against them and skips the rebuild when the
	/// pair is unchanged.
	/// </summary>
	public int _championnat_id;
	public int _conferenceChoisie;
	public CompetitionClub _championnatChoisi;
	/// <summary>
	/// When true, ModifierContenu hides the club grid, so only national teams can be picked.
	/// </summary>
	public bool _equipeClubBloquee;

	/// <summary>
	/// Validation stays disabled until a radio handler enables it. The flag must be set here before
	/// ModifierContenu reads it.
	/// </summary>
	public void Init(bool equipeClubBloquee)
	{
		this.button_valider.IsEnabled = false;
		this._equipeClubBloquee = equipeClubBloquee;
	}

	/// <summary>
	/// Hides the national grid when the game options forbid national teams, then sets the fixed
	/// labels, each being a localized resource followed by the localized colon.
	/// </summary>
	public void Remplir()
	{
		if (!Options_Memoire.AutorisationsVersionsDuJeu.IsSelectionNationaleJouables)
		{
			this.grid_nationale.gameObject.SetActive(false);
		}

		this.label_nom_equipe.Text = LibLOCA.Localisation.GetStringFromResources("RECHERCHER_CLUB_NOM_EQUIPE") + LibLOCA.Localisation.GetColon();
		this.label_type_equipe.Text = LibLOCA.Localisation.GetStringFromResources("EQUIPE_STATUT") + LibLOCA.Localisation.GetColon();
		this.label_renomee.Text = LibLOCA.Localisation.GetStringFromResources("EQUIPE_RENOMMEE") + LibLOCA.Localisation.GetColon();
		this.label_date_creation.Text = LibLOCA.Localisation.GetStringFromResources("EQUIPE_DETAIL_CREATION") + LibLOCA.Localisation.GetColon();
		this.label_president.Text = LibLOCA.Localisation.GetStringFromResources("EQUIPE_DETAIL_PRESIDENT") + LibLOCA.Localisation.GetColon();

		this.button_fermer.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_ANNULER"));
	}

	public void RemplirBack(StateUserControl state)
	{
	}

	/// <summary>
	/// Direct calls get a fresh empty state, but calls made through IPageBPM reach the explicit
	/// implementation below, which returns null.
	/// </summary>
	public StateUserControl GetState()
	{
		return new StateUserControl();
	}

	public bool CanStillBeDisplayed()
	{
		return true;
	}

	/// <summary>
	/// Any exception is sent to monitoring, and the popup is left filled only up to the step that
	/// failed.
	/// </summary>
	public void ModifierContenu(Pays pays)
	{
		try
		{
			this.pays = pays;

			this.title.SetText(pays.NomPays, true, true);

			if (false == this._equipeClubBloquee)
			{
				// Loads the playable club competitions of the country into the combo. The club
				// grid is shown only if at least one option came back, so a country with none
				// hides it.
				ContextMenus_SVC.RemplirContextChampionnatsToutesLesCompetitionsClubsQuiPeuventEtreJouables(this.bouton_choix_competition_club, null, pays);
				if (this.bouton_choix_competition_club.options.Count > 0)
				{
					this.grid_club.gameObject.SetActive(true);
				}
				else
				{
					this.grid_club.gameObject.SetActive(false);
				}
			}
			else
			{
				this.grid_club.gameObject.SetActive(false);
			}

			if (Options_Memoire.AutorisationsVersionsDuJeu.IsSelectionNationaleJouables)
			{
				this.RemplirLesEquipesNationales();
			}
			else
			{
				// Both the child objects and the row definitions are cleared, so no rows from a
				// country shown earlier remain.
				GameController.This.Prefabs.ClearChildren(this.grid_nationale.gameObject);
				this.grid_nationale.Rows.Clear();
				this.grid_nationale.gameObject.SetActive(false);
			}

			// The button texts are set again on each content change, so the validate button always
			// reads as the choose action.
			this.button_fermer.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_ANNULER"));
			this.button_valider.SetText(LibLOCA.Localisation.GetStringFromResources("BOUTON_CHOISIR"));
		}
		catch (Exception ex)
		{
			Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
	{
		return;
	}

	/// <summary>
	/// Handles a combo choice. The item's Tag is either a whole CompetitionClub, treated as
	/// conference 0, or a ConferenceChampionnat that stands for a subset of a competition; any
	/// other tag is ignored.
	/// </summary>
	public void choix_competition_club(ComboBox comboBox, ComboBox.OptionData item)
	{
		try
		{
			if (null == item)
			{
				return;
			}

			if (item.Tag is CompetitionClub)
			{
				CompetitionClub competitionClub = (CompetitionClub)item.Tag;
				// The fill runs before _championnat_id and _conferenceChoisie are updated because
				// it compares the new ids with the stored ones. For example, with 0/0 stored,
				// choosing competition 12 rebuilds the grid and then stores 12/0, so choosing 12
				// again does nothing.
				this.RemplirLesEquipesDeLaCompetitionClub(competitionClub.Id, 0);
				this._conferenceChoisie = 0;
				this._championnat_id = competitionClub.Id;
				this._championnatChoisi = competitionClub;
			}
			else if (item.Tag is ConferenceChampionnat)
			{
				ConferenceChampionnat conference = (ConferenceChampionnat)item.Tag;
				this.RemplirLesEquipesDeLaCompetitionClub(conference.IdCompetition, conference.Id);

				this._championnat_id = conference.IdCompetition;
				this._conferenceChoisie = conference.Id;
				// The conference carries only its competition id, so the full competition is
				// looked up to keep in _championnatChoisi.
				CompetitionClub competition = CompetitionsClubs_SVC.RechercherCompetitionParId(conference.IdCompetition);
				this._championnatChoisi = competition;
			}
		}
		catch (Exception ex)
		{
			Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Rebuilds the club grid only when the competition or conference differs from the stored pair.
	/// A nonzero id_equipe_bloquee checks that team and disables every other row.
	/// </summary>
	private void RemplirLesEquipesDeLaCompetitionClub(int id_competition, int id_conference, int id_equipe_bloquee = 0)
	{
		try
		{
			if (id_competition != this._championnat_id || this._conferenceChoisie != id_conference)
			{
				// The description is hidden because the team described may not be in the new list.
				this.description_equipe.gameObject.SetActive(false);

				// The wait cursor stays on for as long as the using block runs, covering the
				// service calls and the creation of the rows.
				using (new WaitCursor())
				{
					GameController.This.Prefabs.ClearChildren(this.grid_equipes_club.gameObject);
					this.grid_equipes_club.Rows.Clear();

					List<int> result;

					// A positive conference id limits the list to that conference; otherwise every
					// team of the championship is listed.
					if (id_conference > 0)
					{
						result = CompetitionsClubs_SVC.getEquipesByConferences(id_conference, id_competition);
					}
					else
					{
						result = CompetitionsClubs_SVC.RechercherEquipesIdParChampionnat(id_competition);
					}

					MarginTypes margin = MarginTypes.MarginTextHorizontal;

					// The ids are turned into clubs and sorted by short name, which sets the
					// display order of the rows.
					List<EquipeClub> ligues = result.Select(EquipesClubs_SVC.RechercherEquipeParId).OrderBy(u => u.NomCourtEquipe).ToList();
					int indexAleatoire = Partie_Memoire.random.Next(0, ligues.Count);
					UnityEngine.UI.ToggleGroup toggleGroup = null;
					for (int i = 0; i < ligues.Count; i++)
					{
						// Ligne vide entre chaque equipe
						int ligne = i * 2;
						bool isEnabled = true;

						DefinitionGridRow ligne_club = new DefinitionGridRow();
						ExtendedCheckbox radio_club = GameObject.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
						radio_club.Tag = ligues[i];
						radio_club.CheckedChanged.AddListener(this.radio_equipe_club_Checked);
						RectTransform rectTransform = radio_club.transform as RectTransform;
						// Bord gauche
						rectTransform.anchorMin = new Vector2(0, 0.5f);
						rectTransform.anchorMax = new Vector2(0, 0.5f);
						rectTransform.pivot = new Vector2(0, 0.5f);

						rectTransform.offsetMin = Vector2.zero;
						rectTransform.offsetMax = Vector2.zero;
						// Pour le bouton radio, on a besoin que son IsChecked soit activé lorsque l'on en a une equipe predefinie
						if (id_equipe_bloquee != 0)
						{
							if (ligues[i].IdEquipe == id_equipe_bloquee)
							{
								radio_club.IsChecked = true;
							}
							else
							{
								isEnabled = false;
							}
						}
						else if (this.equipeid != 0 && this.equipeid == ligues[i].IdEquipe)
						{
							// With no locked team, the club chosen earlier is checked again if it
							// appears in the rebuilt list.
							radio_club.IsChecked = true;
						}

						radio_club.IsEnabled = isEnabled;
						// The first radio gets the ToggleGroup component and every later radio
						// joins it, so the radios act as one exclusive set.
						if (toggleGroup == null)
						{
							toggleGroup = radio_club.gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
						}

						radio_club.group = toggleGroup;
						// All of a team's cells share one row: the radio in column 0, the logo in
						// column 1 and the name in column 2.
						GridElement ge_club = radio_club.GetComponent<GridElement>();
						ge_club.row = ligne;
						ge_club.column = 0;
						ge_club.margin = MarginTypes.MarginEcartControlsSmall;

						ExtendedImageController icone_club = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage).GetComponent<ExtendedImageController>();
						GridElement ge_icone_club = icone_club.GetComponent<GridElement>();
						ge_icone_club.row = ligne;
						ge_icone_club.column = 1;
						ge_icone_club.margin = margin;
						RectTransform rectTransform2 = icone_club.transform as RectTransform;
						// Bord gauche
						rectTransform2.anchorMin = new Vector2(0, 0.5f);
						rectTransform2.anchorMax = new Vector2(0, 0.5f);
						rectTransform2.pivot = new Vector2(0, 0.5f);

						rectTransform2.offsetMin = Vector2.zero;
						rectTransform2.offsetMax = Vector2.zero;
						icone_club.SetDefaultSizeLogo(Styles.LogoSize.Normal);
						icone_club.SetupTeam(ligues[i], true, false);
						// Passing false as the second argument keeps the local anchors and offsets
						// set above, instead of adjusting them to keep the world position.
						icone_club.transform.SetParent(this.grid_equipes_club.transform, false);

						ExtendedTextController text_nom_club = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
						text_nom_club.Text = ligues[i].NomCourtEquipe;
						text_nom_club.IsEnabled = isEnabled;
						RectTransform rectTransform3 = text_nom_club.transform as RectTransform;
						// Bord gauche
						rectTransform3.anchorMin = new Vector2(0, 0.5f);
						rectTransform3.anchorMax = new Vector2(0, 0.5f);
						rectTransform3.pivot = new Vector2(0, 0.5f);

						rectTransform3.offsetMin = Vector2.zero;
						rectTransform3.offsetMax = Vector2.zero;
						GridElement ge_text_nom_club = rectTransform3.GetComponent<GridElement>();
						ge_text_nom_club.row = ligne;
						ge_text_nom_club.column = 2;
						ge_text_nom_club.margin = MarginTypes.Default;
						text_nom_club.transform.SetParent(this.grid_equipes_club.transform, false);

						radio_club.transform.SetParent(this.grid_equipes_club.transform, false);

						// Two row definitions are added per team, the content row and a MinMargin
						// spacer, matching the 2i row numbering.
						this.grid_equipes_club.Rows.Add(ligne_club);
						this.grid_equipes_club.Rows.Add(new DefinitionGridRow(SizeTypes.MinMargin));
					}
				}
			}
		}
		catch (Exception ex)
		{
			Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Acts only when a radio becomes checked, so the unchecked events from the group are ignored.
	/// It stores the club id, enables validation and fills the description panel.
	/// </summary>
	private void radio_equipe_club_Checked(ExtendedCheckbox checkbox, bool value)
	{
		try
		{
			if (true == value)
			{
				EquipeClub equipe = (EquipeClub)checkbox.Tag;
				this.equipeid = equipe.IdEquipe;
				this.button_valider.IsEnabled = true;

				this.valeur_nom_equipe.Text = equipe.NomEquipe;
				this.img_sexe.SetDefaultSizeLogo(Styles.LogoSize.Normal);
				// on affiche le logo mars ou venus suivant le sexe de l'equipe ;)
				this.img_sexe.SetPath(Joueurs_SVC.RechercherLienSexe(equipe.Sexe));

				if (null != equipe)
				{
					this.label_type_equipe.gameObject.SetActive(true);
					this.valeur_type_equipe.gameObject.SetActive(true);
					this._rectanglesBacks.ElementAtOrDefault(1)?.gameObject.SetActive(true);

					// The returned text decides the type row. An empty text hides the label, the
					// value and background 1. Otherwise, any "#t1" in it is replaced with the
					// short name of the team that comes back with it, when there is one.
					Tuple<string, Equipe> nom = EquipesClubs_SVC.RechercherLeTypeDeLEquipePourLAffichage(equipe);
					if (nom.Item1.Length > 0)
					{
						if (nom.Item2 != null)
						{
							this.valeur_type_equipe.Text = nom.Item1.Replace("#t1", nom.Item2.NomCourtEquipe);
						}
						else
						{
							this.valeur_type_equipe.Text = nom.Item1;
						}
					}
					else
					{
						this.label_type_equipe.gameObject.SetActive(false);
						this.valeur_type_equipe.gameObject.SetActive(false);
						this._rectanglesBacks.ElementAtOrDefault(1)?.gameObject.SetActive(false);
					}
				}

				// The creation value is shown only above 1800, so a value of 1800 hides the row
				// and background 3.
				if (equipe.Creation > 1800)
				{
					this._rectanglesBacks.ElementAtOrDefault(3)?.gameObject.SetActive(true);
					this.valeur_date_creation.Text = equipe.Creation.ToString();
					this.valeur_date_creation.gameObject.SetActive(true);
					this.label_date_creation.gameObject.SetActive(true);
				}
				else
				{
					this.valeur_date_creation.gameObject.SetActive(false);
					this.label_date_creation.gameObject.SetActive(false);
					this._rectanglesBacks.ElementAtOrDefault(3)?.gameObject.SetActive(false);
				}

				// The president row and background 2 are shown only when the name is not empty.
				if (equipe.President.Length > 0)
				{
					this._rectanglesBacks.ElementAtOrDefault(2)?.gameObject.SetActive(true);
					this.valeur_president.gameObject.SetActive(true);
					this.label_president.gameObject.SetActive(true);
					this.valeur_president.Text = equipe.President;
				}
				else
				{
					this.valeur_president.gameObject.SetActive(false);
					this.label_president.gameObject.SetActive(false);
					this._rectanglesBacks.ElementAtOrDefault(2)?.gameObject.SetActive(false);
				}

				// Shows two star images, national and world renown, each made from a percentage,
				// and retitles both labels to match.
				if (null != equipe)
				{
					this._rectanglesBacks.ElementAtOrDefault(5)?.gameObject.SetActive(true);
					this.renommee_equipe.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(equipe.RenomeeNationale).texture);
					this.renommee_equipe_mondiale.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(equipe.Renomee).texture);
					this.label_renomee_mondiale.gameObject.SetActive(true);
					this.renommee_equipe_mondiale.gameObject.SetActive(true);

					this.label_renomee.Text = LibLOCA.Localisation.GetStringFromResources("EQUIPE_RENOMMEE_NATIONALE") + LibLOCA.Localisation.GetColon();
					this.label_renomee_mondiale.Text = LibLOCA.Localisation.GetStringFromResources("EQUIPE_RENOMMEE_MONDIALE") + LibLOCA.Localisation.GetColon();
				}
				else
				{
					this._rectanglesBacks.ElementAtOrDefault(5)?.gameObject.SetActive(false);
					this.renommee_equipe.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(equipe.Renomee).texture);
					this.label_renomee_mondiale.gameObject.SetActive(false);
					this.renommee_equipe_mondiale.gameObject.SetActive(false);

					this.label_renomee.Text = LibLOCA.Localisation.GetStringFromResources("EQUIPE_RENOMMEE") + LibLOCA.Localisation.GetColon();
				}

				// The logo is shown only when a file exists at the returned path.
				string linkLogo = Equipes_SVC.GetLinkLogo(equipe);
				if (File.Exists(linkLogo))
				{
					this.image_logo_equipe.gameObject.SetActive(true);
					this.image_logo_equipe.SetPath(linkLogo);
				}
				else
				{
					this.image_logo_equipe.gameObject.SetActive(false);
				}

				this.description_equipe.gameObject.SetActive(true);

				// Runs after all the rows have been shown or hidden, so the alternating colors
				// follow the rows that end up visible.
				this.ArrangerLesBacks();

				// Dupliqué pour ne pas avoir le bug de l'affichage retardé du bouton
				this.button_valider.IsEnabled = true;
			}
		}
		catch (Exception ex)
		{
			Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Looks up this.pays's men's team (0) and women's team (1), so pays must be set first, as
	/// ModifierContenu does. The men's team takes row 0 when present, and the women's team takes
	/// the next free row, row 1 or row 0.
	/// </summary>
	private void RemplirLesEquipesNationales()
	{
		try
		{
			int cpt = 0;
			GameController.This.Prefabs.ClearChildren(this.grid_nationale.gameObject);
			this.grid_nationale.Rows.Clear();

			EquipeNationale equipe_m = EquipesNationales_SVC.RechercherEquipeNationaleParPays(pays.Id, 0);
			EquipeNationale equipe_f = EquipesNationales_SVC.RechercherEquipeNationaleParPays(pays.Id, 1);

			if (equipe_m != null || equipe_f != null)
			{
				this.grid_nationale.gameObject.SetActive(true);
				UnityEngine.UI.ToggleGroup toggleGroup = null;
				if (equipe_m != null)
				{
					// The group returned for the first row is passed on, so both national radios
					// share one exclusive group.
					toggleGroup = this.RemplirLigneEquipeNationale(cpt, equipe_m, 0, toggleGroup);
					cpt++;
				}

				if (equipe_f != null)
				{
					this.RemplirLigneEquipeNationale(cpt, equipe_f, 1, toggleGroup);
				}
			}
			else
			{
				this.grid_nationale.gameObject.SetActive(false);
			}
		}
		catch (Exception ex)
		{
			Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Builds one row at numeroLigne: the radio in column 0, the logo in column 1, the sex icon in
	/// column 2, the name in column 3 and the stars in column 4. It creates the toggle group on
	/// this radio when none is passed and returns it. After an exception, it returns the group as
	/// it stood, which may be null.
	/// </summary>
	public UnityEngine.UI.ToggleGroup RemplirLigneEquipeNationale(int numeroLigne, EquipeNationale equipe, byte sexe, UnityEngine.UI.ToggleGroup toggle)
	{
		try
		{
			MarginTypes largeMarginLeft = MarginTypes.MarginEcartControlsSmall;

			int ligne = numeroLigne;

			// Nouvelle ligne pour l'equipe

			DefinitionGridRow ligne_equipe = new DefinitionGridRow();
			this.grid_nationale.Rows.Add(ligne_equipe);

			ExtendedCheckbox radio_equipe = GameObject.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
			radio_equipe.Tag = equipe;
			// The stored national id, 0 by default, checks the matching team again when the rows
			// are rebuilt.
			if (this.equipeIdNationale == equipe.IdEquipe)
			{
				radio_equipe.IsChecked = true;
			}
			radio_equipe.CheckedChanged.AddListener(this.radio_equipe_nationale_Checked);
			RectTransform rectTransform = radio_equipe.transform as RectTransform;
			// Bord gauche
			rectTransform.anchorMin = new Vector2(0, 0.5f);
			rectTransform.anchorMax = new Vector2(0, 0.5f);
			rectTransform.pivot = new Vector2(0, 0.5f);

			rectTransform.offsetMin = Vector2.zero;
			rectTransform.offsetMax = Vector2.zero;

			radio_equipe.IsEnabled = true;
			if (toggle == null)
			{
				toggle = radio_equipe.gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
			}

			radio_equipe.group = toggle;
			GridElement ge_radio_equipe = radio_equipe.GetComponent<GridElement>();
			ge_radio_equipe.row = ligne;
			ge_radio_equipe.column = 0;
			ge_radio_equipe.margin = MarginTypes.MarginEcartControlsSmall;

			ExtendedImageController icone_equipe = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage).GetComponent<ExtendedImageController>();
			GridElement ge_icone_equipe = icone_equipe.GetComponent<GridElement>();
			ge_icone_equipe.row = ligne;
			ge_icone_equipe.column = 1;
			ge_icone_equipe.margin = largeMarginLeft;
			RectTransform rectTransform2 = icone_equipe.transform as RectTransform;
			// Bord gauche
			rectTransform2.anchorMin = new Vector2(0, 0.5f);
			rectTransform2.anchorMax = new Vector2(0, 0.5f);
			rectTransform2.pivot = new Vector2(0, 0.5f);

			rectTransform2.offsetMin = Vector2.zero;
			rectTransform2.offsetMax = Vector2.zero;
			icone_equipe.SetDefaultSizeLogo(Styles.LogoSize.Normal);
			icone_equipe.SetupTeam(equipe, true, false);
			icone_equipe.transform.SetParent(this.grid_nationale.transform, false);

			ExtendedImageController icone_sexe = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage).GetComponent<ExtendedImageController>();
			GridElement ge_icone_sexe = icone_sexe.GetComponent<GridElement>();
			ge_icone_sexe.row = ligne;
			ge_icone_sexe.column = 2;
			ge_icone_sexe.margin = largeMarginLeft;
			RectTransform rectTransform3 = icone_sexe.transform as RectTransform;
			// Bord gauche
			rectTransform3.anchorMin = new Vector2(0, 0.5f);
			rectTransform3.anchorMax = new Vector2(0, 0.5f);
			rectTransform3.pivot = new Vector2(0, 0.5f);

			rectTransform3.offsetMin = Vector2.zero;
			rectTransform3.offsetMax = Vector2.zero;
			icone_sexe.SetDefaultSizeLogo(Styles.LogoSize.Normal);
			// on affiche le logo mars ou venus suivant le sexe de l'equipe ;)
			icone_sexe.SetPath(Joueurs_SVC.RechercherLienSexe(equipe.Sexe));
			icone_sexe.transform.SetParent(this.grid_nationale.transform, false);

			ExtendedImageController renommee = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage).GetComponent<ExtendedImageController>();
			GridElement ge_renommee = renommee.GetComponent<GridElement>();
			ge_renommee.row = ligne;
			ge_renommee.column = 4;
			ge_renommee.margin = largeMarginLeft;
			RectTransform rectTransform4 = renommee.transform as RectTransform;
			// Bord gauche
			rectTransform4.anchorMin = new Vector2(0, 0.5f);
			rectTransform4.anchorMax = new Vector2(0, 0.5f);
			rectTransform4.pivot = new Vector2(0, 0.5f);

			rectTransform4.offsetMin = Vector2.zero;
			rectTransform4.offsetMax = Vector2.zero;
			// The stars get a fixed 100 by 20 size, unlike the logo and icon images, which use the
			// normal logo size.
			renommee.WantedWidth = 100;
			renommee.WantedHeight = 20;
			renommee.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(equipe.Renomee).texture);
			renommee.transform.SetParent(this.grid_nationale.transform, false);

			ExtendedTextController text_nom_equipe = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
			// The sex word comes from the sexe argument, while the icon above uses equipe.Sexe.
			// For example, sexe 1 appends the lowercased feminine word after the short name.
			text_nom_equipe.Text = equipe.NomCourtEquipe + " " + (sexe == 0 ? LibLOCA.Localisation.GetStringFromResources("SEXE_MASCULIN_1") : LibLOCA.Localisation.GetStringFromResources("SEXE_FEMININ_1")).ToLower();
			RectTransform rectTransform5 = text_nom_equipe.transform as RectTransform;
			// Bord gauche
			rectTransform5.anchorMin = new Vector2(0, 0.5f);
			rectTransform5.anchorMax = new Vector2(0, 0.5f);
			rectTransform5.pivot = new Vector2(0, 0.5f);

			rectTransform5.offsetMin = Vector2.zero;
			rectTransform5.offsetMax = Vector2.zero;
			GridElement ge_text_nom_equipe = rectTransform5.GetComponent<GridElement>();
			ge_text_nom_equipe.row = ligne;
			ge_text_nom_equipe.column = 3;
			ge_text_nom_equipe.margin = MarginTypes.MarginEcartControlsSmall;
			text_nom_equipe.transform.SetParent(this.grid_nationale.transform, false);

			radio_equipe.transform.SetParent(this.grid_nationale.transform, false);
		}
		catch (Exception ex)
		{
			Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}

		return toggle;
	}

	/// <summary>
	/// Unlike the club handler, this one raises NouveauChoixEquipe as soon as a national radio is
	/// checked, without waiting for validation.
	/// </summary>
	private void radio_equipe_nationale_Checked(ExtendedCheckbox checkbox, bool value)
	{
		try
		{
			if (true == value)
			{
				EquipeNationale equipe = (EquipeNationale)checkbox.Tag;
				this.equipeIdNationale = equipe.IdEquipe;
				this.button_valider.IsEnabled = true;

				// Appeler le code ici itou...
				if (this.NouveauChoixEquipe != null)
				{
					this.NouveauChoixEquipe(this.transform as RectTransform, this, null);
				}
			}
		}
		catch (Exception ex)
		{
			Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Asks the host to close the popup, if a handler is attached.
	/// </summary>
	public void button_fermer_Click()
	{
		if (this.DemandeFermeturePopup != null)
		{
			this.DemandeFermeturePopup(this.transform as RectTransform, this, null);
		}
	}

	/// <summary>
	/// The choice event is raised before the close event, so its handler can read equipeid or
	/// equipeIdNationale while the popup is still open.
	/// </summary>
	public void button_valider_Click()
	{
		if (this.NouveauChoixEquipe != null)
		{
			this.NouveauChoixEquipe(this.transform as RectTransform, this, null);
		}

		if (this.DemandeFermeturePopup != null)
		{
			this.DemandeFermeturePopup(this.transform as RectTransform, this, null);
		}
	}

	/// <summary>
	/// Alternates colors by the count of visible backs, not by array index. For example, with
	/// entries 0, 2 and 4 visible and 1 and 3 hidden, entry 0 gets the alternate color, entry 2
	/// does not, and entry 4 does.
	/// </summary>
	private void ArrangerLesBacks()
	{
		try
		{
			int cpt = 0;
			for (int i = 0; i < this._rectanglesBacks.Length; i++)
			{
				if (this._rectanglesBacks[i].isActiveAndEnabled)
				{
					if (cpt % 2 == 0)
					{
						this._rectanglesBacks[i].IsAlternateColor = true;
					}
					else
					{
						this._rectanglesBacks[i].IsAlternateColor = false;
					}

					cpt++;
				}
			}
		}
		catch (Exception ex)
		{
			Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Methode utilise pour specifier a l'extectionale qu'elle ne doit pas afficher les bordures
	/// </summary>
	public void RemoveBorders()
	{
		// Needs an Image on this object and a GridElement on Content. If either is missing, the
		// exception is logged and the later steps are skipped.
		try
		{
			// Enlever le bouton fermer qui sert a rien dans le searcher equipe club
			this.button_fermer.gameObject.SetActive(false);
			this.GetComponent<Image>().enabled = false;
			this.Content.GetComponent<GridElement>().margin = MarginTypes.Default;
		}
		catch (Exception ex)
		{
			Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Calls through the interface get null here, unlike the public GetState above.
	/// </summary>
	StateUserControl IPageBPM.GetState()
	{
		return null;
	}

	/// <summary>
	/// The page always reports that it can be removed from the center grid.
	/// </summary>
	public bool CanBeRemovedFromGridCenter()
	{
		return true;
	}
}
