/*
 * Loads the game's data from the database into static in-memory stores: club and national teams,
 * free staff, players, coaches, club and international competitions, and geography. Most loaders
 * rebuild a list plus a lookup from database id to position in that list (a Hashtable, or an int
 * array for club competitions). Teams, players and coaches are built from DAO and service calls;
 * competitions and geography are read directly from an SQLite connection supplied by the caller.
 * Every public loader, and most private ones, catch any exception and report it to Monitoring with
 * the class and method name, so a failure stops that loader partway without reaching the caller.
 */
using LibBDD;
using LibCONSTANTES.Joueurs;
using LibDAO.Coachs;
using LibDAO.Competitions;
using LibDAO.Competitions.Regles;
using LibDAO.Equipes.Clubs;
using LibDAO.Equipes.Nationales;
using LibDAO.Equipes.Staffs;
using LibDAO.Joueurs;
using LibDAO.Statistiques;
using LibMEMOIRE.Championnats;
using LibMEMOIRE.Coachs;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Geographie;
using LibMEMOIRE.Joueurs;
using LibMEMOIRE.Partie;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibMETIER.Scouting;
using LibMETIER.Statistiques;
using LibSVC.Coachs;
using LibSVC.Comparaisons;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Nationales;
using LibSVC.Competitions.Phases;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibSVC.Scouting;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;

namespace LibSVC.Partie
{
    public class ChargementDonneesPartie_SVC
	{
		/// <summary>
		/// Prefix for the location string sent to Monitoring.Exception in every catch block of this
		/// class.
		/// </summary>
		private const string nomClasse = "ChargementDonneesPartie_SVC";

		#region Données de la partie
		//Charger les matchs
		public static void ChargerMatchs()
		{
			
		}

		//Charger les équpes du monde
		public static void ChargerEquipe()
		{
			// Both dictionaries are keyed by team id and fetched once, then shared by the club and
			// national loaders so neither has to query per team.
			Dictionary<int, Staff> _staffParEquipe = Staff_DAO.RechercherTousLesObjetsStaffsParEquipe(Partie_Memoire.DateActuelle);
			Dictionary<int, List<StatistiqueComplementaireEquipe>> _statsComplementaires = StatistiqueComplementaireEquipe_SVC.RecupererListStatComplementaireParEquipe();

			//Equipes de clubs :
			ChargerEquipesClubs(_staffParEquipe, _statsComplementaires);

			//Equipes nationales
			ChargerEquipesNationales(_staffParEquipe, _statsComplementaires);
		}

		/// <summary>
		/// Replaces the four free-staff lists in Staffs_Memoire one after another; if one query
		/// throws, the lists assigned before it are already replaced and the ones after it keep
		/// their previous contents.
		/// </summary>
		public static void ChargerStaffs()
		{
            try
            {
				//Préparateur physique :
				Staffs_Memoire.ListePreparateursPhysiqueLibres = Staff_DAO.RechercherTousLesPreparateursPhysiqueLibres(Partie_Memoire.DateActuelle);

				//Scouts :
				Staffs_Memoire.ListeScoutsLibres = Staff_DAO.RechercherTousLesScoutsLibres(Partie_Memoire.DateActuelle);

				//Assistant :
				Staffs_Memoire.ListeEntraineursAdjointsLibres = Staff_DAO.RechercherTousLesEntraineursAdjointsLibres(Partie_Memoire.DateActuelle);

				//Kiné :
				Staffs_Memoire.ListeKinesLibres = Staff_DAO.RechercherTousLesKinesLibres(Partie_Memoire.DateActuelle);
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, ChargementDonneesPartie_SVC.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		private static void ChargerEquipesClubs(Dictionary<int, Staff> _staffParEquipe, Dictionary<int, List<StatistiqueComplementaireEquipe>> _statsComplementaires)
		{
			try
			{
				// Both collections are replaced rather than cleared, so the id-to-position table
				// and the list are always rebuilt together.
				EquipesClubs_Memoire.CorrespondanceIdEquipe = new Hashtable();
				EquipesClubs_Memoire.ListeEquipe = new List<EquipeClub>();
				//Ajouter a l'index 0 une equipe vierge qui correspond à l'équipe "Sans club"
				EquipesClubs_Memoire.ListeEquipe.Add(new EquipeClub());
				// Maps team id 0 to position 0, so a player or coach whose team id is 0 resolves
				// to the blank "Sans club" team.
				EquipesClubs_Memoire.CorrespondanceIdEquipe.Add(0, 0);

				// Position of the next team in ListeEquipe; for example, the first team returned
				// with id 42 is stored at position 1 and CorrespondanceIdEquipe[42] becomes 1.
				int index = 1;//on commence à 1 car l'index 0 correspond à l'équipe "Sans club"
	
				List<EquipeClub> ListeEquipes = EquipeClub_DAO.RechercherToutesLesEquipes();

				foreach (EquipeClub equipeLu in ListeEquipes)
				{
					// A team with no staff entry gets null staff, and one with no complementary
					// statistics gets an empty list rather than null.
					EquipeClub equipe = EquipesClubs_SVC.InstancierEquipe(equipeLu, _staffParEquipe.ContainsKey(equipeLu.IdEquipe) ? _staffParEquipe[equipeLu.IdEquipe] : null, _statsComplementaires.ContainsKey(equipeLu.IdEquipe) ? _statsComplementaires[equipeLu.IdEquipe] : new List<StatistiqueComplementaireEquipe>());
					EquipesClubs_Memoire.ListeEquipe.Add(equipe);
					// Hashtable.Add throws ArgumentException on a repeated id, including a team
					// whose id is 0 because of the reserved entry; the catch below then leaves the
					// list only partly filled.
					EquipesClubs_Memoire.CorrespondanceIdEquipe.Add(equipeLu.IdEquipe, index);
					index++;
				}

				//Repartition des réserves et des équipes U19
				List<EquipeClub> ListeEquipeAssociee = EquipesClubs_SVC.RechercherToutesLesEquipes().Where(u => u.IdEquipeAssociee > 0).ToList();
				// Done as a second pass after every team is in the list, so a reserve or U19 side
				// can be linked to its parent whatever order the DAO returned them in.
				foreach (EquipeClub equipe in ListeEquipeAssociee)
				{
					Equipe equipePere = EquipesClubs_SVC.RechercherEquipeParId(equipe.IdEquipeAssociee);
					// A team whose associated id matches no loaded team is skipped without being
					// linked.
					if (equipePere != null)
					{
						equipePere.AjouterAssociation(equipe);
					}
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, ChargementDonneesPartie_SVC.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}

		}

		private static void ChargerEquipesNationales(Dictionary<int, Staff> _staffParEquipe, Dictionary<int, List<StatistiqueComplementaireEquipe>> _statsComplementaires)
		{
			try
			{
				// National teams have no blank entry, so their positions start at 0 and match the
				// loop counter i.
				EquipesNationales_Memoire.CorrespondanceIdEquipe = new Hashtable();
				EquipesNationales_Memoire.ListeEquipe = new List<EquipeNationale>();
				List<EquipeNationale> ListeEquipes = EquipesNationales_DAO.RechercherToutesLesEquipes();

				for (int i = 0; i < ListeEquipes.Count; i++)
				{
					EquipeNationale equipe = EquipesNationales_SVC.InstancierEquipe(ListeEquipes[i], _staffParEquipe.ContainsKey(ListeEquipes[i].IdEquipe) ? _staffParEquipe[ListeEquipes[i].IdEquipe] : null, _statsComplementaires.ContainsKey(ListeEquipes[i].IdEquipe) ? _statsComplementaires[ListeEquipes[i].IdEquipe] : new List<StatistiqueComplementaireEquipe>());
					EquipesNationales_Memoire.ListeEquipe.Add(equipe);
					// The id is read from the instantiated team, while the staff and statistics
					// lookups above use the id of the team read from the DAO.
					EquipesNationales_Memoire.CorrespondanceIdEquipe.Add(equipe.IdEquipe, i);
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, ChargementDonneesPartie_SVC.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}

		}

		//Charger les contrats
		public static void ChargerContrats()
		{
            try
            {
				
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, ChargementDonneesPartie_SVC.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		//Charger les joueurs
		public static void ChargerJoueurs()
		{
            try
            {
				// The reads below run inside one transaction that is committed once every player
				// has been loaded; if anything throws first, the commit line is not reached.
				SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();

				if (Joueurs_Memoire.ListeJoueurs != null)
				{
					// Clearing the existing list and table before replacing them also empties them
					// for any code still holding a reference to the old collections.
					Joueurs_Memoire.ListeJoueurs.Clear();
					Joueurs_Memoire.CorrespondanceIdJoueurs.Clear();
				}

				Joueurs_Memoire.ListeJoueurs = new List<Joueur>();
				Joueurs_Memoire.CorrespondanceIdJoueurs = new Hashtable();

				// Display settings, team interests and scouting reports are fetched up front as
				// dictionaries keyed by player id, so each player is matched by lookup instead of
				// a query per player.
				Dictionary<int, AfficherNotes> ListeAffichageNotesParJoueur = Joueurs_DAO.RechercherAffichagesNotesParJoueur();
				Dictionary<int, List<JoueurInteret>> ListeLocalisationsParJoueur = Interets_Equipes_SVC.RechercherTousLesInteretsParJoueur();
				Dictionary<int, RapportScouting> ListeRapportsScoutingParJoueur = Scouting_SVC.RechercherTousLesRapportsParJoueur();


				int index = 0;
				List<Joueur> ListeJoueurs = Joueurs_DAO.RechercherTousLesJoueurs(Partie_Memoire.DateActuelle);
				foreach (Joueur joueurLu in ListeJoueurs)
				{
					// The player object read from the DAO is itself what gets instantiated and
					// stored; missing display settings or scouting report are passed as null,
					// missing interests as an empty list.
					Joueurs_SVC.InstancierJoueur(joueurLu, ListeAffichageNotesParJoueur.ContainsKey(joueurLu.EtatCivil.IdJoueur) ? ListeAffichageNotesParJoueur[joueurLu.EtatCivil.IdJoueur] : null, ListeRapportsScoutingParJoueur.ContainsKey(joueurLu.EtatCivil.IdJoueur) ? ListeRapportsScoutingParJoueur[joueurLu.EtatCivil.IdJoueur] : null, ListeLocalisationsParJoueur.ContainsKey(joueurLu.EtatCivil.IdJoueur) ? ListeLocalisationsParJoueur[joueurLu.EtatCivil.IdJoueur] : new List<JoueurInteret>());

					Joueurs_Memoire.ListeJoueurs.Add(joueurLu);

					// index equals the player's position in ListeJoueurs, so the table maps player
					// id to that position; a repeated player id throws here and ends the load.
					Joueurs_Memoire.CorrespondanceIdJoueurs.Add(joueurLu.EtatCivil.IdJoueur, index);
					Joueurs_SVC.AjouterJoueurDansEquipe(joueurLu.EtatCivil.IdEquipe, joueurLu);

					// A player is also added to a second team only when a positive disposition
					// team id is set.
					if (joueurLu.EtatCivil.IdEquipeDisposition > 0) Joueurs_SVC.AjouterJoueurADispositionDansEquipe(joueurLu, joueurLu.EtatCivil.IdEquipeDisposition);
					index++;
				}
				Connexion_Bdd.CommiterTransaction(transaction);
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, ChargementDonneesPartie_SVC.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}

		}

		//charger les coachs
		public static void ChargerCoachs()
		{
			try
			{

                if (Coachs_Memoire.ListeCoachs != null)
                {
					// As with players, the old collections are emptied before new ones are
					// assigned.
					Coachs_Memoire.ListeCoachs.Clear();
					Coachs_Memoire.CorrespondanceIdCoachs.Clear();
                }

				Coachs_Memoire.ListeCoachs = new List<Coach>();
				Coachs_Memoire.CorrespondanceIdCoachs = new Hashtable();
				// The free-coach list is reset to empty here and is not filled by this method.
				Coachs_Memoire.CoachsLibres = new List<int>();

				List<Coach> listCoachs = Coach_DAO.RechercherTousLesCoachs(Partie_Memoire.DateActuelle);

				for (int i = 0; i < listCoachs.Count; i++)
				{
					Coachs_SVC.InstancierCoach(listCoachs[i]);

					Coachs_Memoire.ListeCoachs.Add(listCoachs[i]);
					// The loop counter i is the coach's position, since coaches are added in the
					// order the DAO returns them.
					Coachs_Memoire.CorrespondanceIdCoachs.Add(listCoachs[i].IdCoach, i);
					Coachs_SVC.AjouterCoachDansEquipe(listCoachs[i].EquipeId, listCoachs[i]);

					//Coach de sélection
					if (listCoachs[i].EquipeNationaleId > 0) Coachs_SVC.AjouterCoachDansEquipe(listCoachs[i].EquipeNationaleId, listCoachs[i]);
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, ChargementDonneesPartie_SVC.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}


		public static void ChargerChampionnats(SQLiteConnection connev)
		{
			try
			{
				// Reset first so both competition loaders below register their ids, through
				// AjouterChampionnat, in a fresh state; club competitions are loaded before
				// international ones.
				Competitions_Memoire.InitialiserClassementsAFaire();

				//On charge les championnats de clubs
				ChargerCompetitionsClubs(connev);
				ChargerCompetitionsInternationales(connev);
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, ChargementDonneesPartie_SVC.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			
		}

		private static void ChargerCompetitionsClubs(SQLiteConnection connev)
		{
			try
			{
				// The encryption flag is read once and passed to every CompetitionClub constructor
				// rather than checked per row.
				bool estCryptee = Connexion_Bdd.IsDatabaseCrypted(connev);
			
				using (SQLiteCommand commande = new SQLiteCommand("SELECT COUNT(*) FROM DYN_championnat", connev))
				{
					// The array is sized from a row count, so each row read below fills one slot
					// in id order.
					CompetitionsClubs_Memoire.ListeChampionnatsClubs = new CompetitionClub[Convert.ToInt32(commande.ExecuteScalar())];
				}

				// Fixed table of 150 entries indexed directly by championship id, with -1 meaning
				// no loaded championship; an id of 150 or more throws IndexOutOfRangeException,
				// which is caught below.
				CompetitionsClubs_Memoire.CorrespondanceChampionnat = new int[150];
				for (int i = 0; i < CompetitionsClubs_Memoire.CorrespondanceChampionnat.Length; i++)
				{
					CompetitionsClubs_Memoire.CorrespondanceChampionnat[i] = -1;
				}

				using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_championnat ORDER BY id ASC", connev))
				{
					using (SQLiteDataReader reader = commande.ExecuteReader())
					{
						int i = 0;
						while (reader.Read())
						{
							// i is the position in ListeChampionnatsClubs; rows come in ascending
							// id order.
							CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] = new CompetitionClub(reader, connev, Partie_Memoire.DateActuelle.Year, estCryptee);

							//On charge les phases
							Phases_SVC.ChargerLesPhasesDeLaCompetition(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);

							//On recherche les records
							ChargerLesRecordsDeLaCompetition(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);

							//On met à jour les périodes de recrutement pour le joueur
							PeriodesRecrutement_DAO.ChargerLesPeriodesDeRecrutementTheoriquePourLaCompetition(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
							// Theoretical recruitment periods are loaded before the competition's
							// actual ones.
							PeriodesRecrutement_DAO.ChargerLesPeriodesDeRecrutementDeLaCompetition(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);

							// Example: if the row with id 12 is the third one read, i is 2 and
							// CorrespondanceChampionnat[12] becomes 2.
							CompetitionsClubs_Memoire.CorrespondanceChampionnat[Convert.ToInt32(reader["id"])] = i;
							Competitions_Memoire.AjouterChampionnat(Convert.ToInt32(reader["id"]));
							i++;
						}
						reader.Close();
					}
				}
                //Repartition des réserves et des équipes U19
                List<CompetitionClub> ListeCompetitionAssociee = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false).Where(u => u.IdCompetitionAssociee > 0).ToList();
                // Run after every club competition is built, so an associated competition can
                // reach its parent whatever their ids; a parent that is not found is skipped.
                foreach(CompetitionClub competition in ListeCompetitionAssociee)
                {
                    CompetitionClub comptitionPere = CompetitionsClubs_SVC.RechercherCompetitionParId(competition.IdCompetitionAssociee);
                    if(comptitionPere != null)
                    {
                        comptitionPere.AjouterAssociation(competition);
                    }
                }
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, ChargementDonneesPartie_SVC.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		private static void ChargerCompetitionsInternationales(SQLiteConnection connev)
		{
			try
			{
				// International competitions use a growing list and a Hashtable instead of a
				// pre-sized array, so no count query or id limit applies.
				CompetitionsNationales_Memoire.CorrespondanceIdCompetitionsInternationales = new Hashtable();
				CompetitionsNationales_Memoire.ListeCompetitionsInternationales = new List<CompetitionInternationale>();

				using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_championnat_international ORDER BY id ASC", connev))
				{
					using (SQLiteDataReader reader = commande.ExecuteReader())
					{
						int i = 0;
						while (reader.Read())
						{
							// Unlike club competitions, no season year or encryption flag is
							// passed to the constructor.
							CompetitionInternationale competiInter = new CompetitionInternationale(reader, connev);

							//On charge les phases
							Phases_SVC.ChargerLesPhasesDeLaCompetition(competiInter);
							ChargerLesRecordsDeLaCompetition(competiInter);

							CompetitionsNationales_Memoire.ListeCompetitionsInternationales.Add(competiInter);
							// Maps the competition id to its position i in
							// ListeCompetitionsInternationales; a repeated id throws and ends the
							// load.
							CompetitionsNationales_Memoire.CorrespondanceIdCompetitionsInternationales.Add(Convert.ToInt32(reader["id"]), i);
							Competitions_Memoire.AjouterChampionnat(Convert.ToInt32(reader["id"]));
							i++;
						}
						reader.Close();
					}
				}
                //Repartition des équipes réserves
                List<CompetitionInternationale> ListeCompetitionAssociee = CompetitionsNationales_SVC.RechercherToutesLesCompetitions().Where(u => u.IdCompetitionAssociee > 0).ToList();

                // Second pass, as for club competitions, linking each international competition to
                // its associated parent when that parent is found.
                foreach (CompetitionInternationale competition in ListeCompetitionAssociee)
                {
                    CompetitionInternationale comptitionPere = CompetitionsNationales_SVC.RechercherCompetitionParId(competition.IdCompetitionAssociee);
                    if (comptitionPere != null)
                    {
                        comptitionPere.AjouterAssociation(competition);
                    }
                }
            }
            catch (Exception e)
			{
				Monitoring.Exception(e, ChargementDonneesPartie_SVC.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		private static void ChargerLesRecordsDeLaCompetition(Competition competition)
		{
		}


		#region Géographie
		public static void ChargerGeographie(SQLiteConnection connev)
		{
			try
			{
				// Languages, then continents, then countries: countries look up their languages
				// and continents while being read.
				ChargerLangues(connev);
				ChargerContinents(connev);
				ChargerPays(connev);
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, ChargementDonneesPartie_SVC.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		private static void ChargerPays(SQLiteConnection connev)
		{
			try
			{
                // Times the country load and writes the elapsed milliseconds to the console.
                Stopwatch chrono = new Stopwatch();
                chrono.Start();

				Pays_Memoire.ListePays = new List<Pays>();
				
				using (SQLiteCommand commandePays = new SQLiteCommand("SELECT * FROM DYN_pays ORDER BY id ASC", connev))
				{
					using (SQLiteDataReader readerPays = commandePays.ExecuteReader())
					{
						while (readerPays.Read())
						{
							Pays paysLu = new Pays(readerPays, connev);
							// Borders are looked up per country as each row is read.
							paysLu.Frontieres = Pays_SVC.RechercherLesFrontieresDUnPays(paysLu.Id, 0);

							// One parameterised query per country fetches its language rows.
							using (SQLiteCommand commandeLanguePays = new SQLiteCommand("SELECT * FROM DYN_langue_pays WHERE id_pays=@idPays", connev))
							{
								commandeLanguePays.Parameters.AddWithValue("@idPays", paysLu.Id);
								using (SQLiteDataReader readerLanguePays = commandeLanguePays.ExecuteReader())
								{
									while (readerLanguePays.Read())
									{
										LangueDuPays languePaysLue = new LangueDuPays(readerLanguePays, connev);
										// Each language link is added together with the Langue
										// found by its id among the languages loaded before.
										paysLu.AjouterLaLangue(languePaysLue, Langues_SVC.RechercherLangueParId(languePaysLue.IdLangue));
									}
									readerLanguePays.Close();
								}
							}

							Pays_Memoire.ListePays.Add(paysLu);

							//Remplissage des continents
							Continent continent = Continents_SVC.RechercherContinentParId(paysLu.IdContinentParent);
							if (continent != null)
							{
								continent.AjouterPays(paysLu);
							}
						}
						readerPays.Close();

					}
				}

				// Sorted by name once every country is read, so ListePays ends in name order, not
				// id order, while continents received their countries in id order.
				Pays_Memoire.ListePays.Sort(ComparaisonPays.TrierPaysParNomAsc);
                chrono.Stop();

                Console.WriteLine("time to load the countries : " + chrono.Elapsed.TotalMilliseconds + "ms");
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, ChargementDonneesPartie_SVC.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		private static void ChargerContinents(SQLiteConnection connev)
		{
			try
			{
				Continents_Memoire.ListeContinents = new List<Continent>();

				using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM STA_continent ORDER BY id ASC", connev))
				{
					using (SQLiteDataReader reader = commande.ExecuteReader())
					{
						while (reader.Read())
						{
							Continent continent = new Continent(reader);
							Continents_Memoire.ListeContinents.Add(continent);
							// A continent is attached to a parent only when its parent id is below
							// 100; the result of the parent lookup is used without a null check,
							// so a missing parent throws and ends the load.
							if (continent.IdContinentParent < 100)
							{
								Continents_SVC.RechercherContinentParId(continent.IdContinentParent).AjouterContinent(continent);
							}
						}
						reader.Close();
					}
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, ChargementDonneesPartie_SVC.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		private static void ChargerLangues(SQLiteConnection connev)
		{
			try
			{
				// The language list is replaced on each call, and rows are added in ascending id
				// order.
				Langues_Memoire.ListeLangues = new List<Langue>();
				using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_langue ORDER BY id ASC", connev))
				{
					using (SQLiteDataReader reader = commande.ExecuteReader())
					{
						while (reader.Read())
						{
							Langue langueLue = new Langue(reader, connev);
							Langues_Memoire.ListeLangues.Add(langueLue);
						}
						reader.Close();
					}
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, ChargementDonneesPartie_SVC.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}
		#endregion

		#endregion
	}
}
