/*
 * Runs, schedules and removes dated game events, keeping each one both as a database row via
 * Evenements_DAO and as an entry in Evenements_Memoire.ListeEvenements, and holds the season
 * routines those events call. Adding writes to the database first and to the memory list second,
 * and removal follows the same order, so a failed database call leaves the list untouched.
 * creer_calendrier builds a season in several committed transactions: statistics reset,
 * competition calendars, draft events, friendly games, achievements and retirement requests. It
 * also schedules its own next run for 1 July of the following season. routineThread27Juin runs the
 * end-of-season steps in a fixed order and prints each step's duration to the console. The
 * remaining methods settle transfer and loan offers, roll injuries and finish stand works.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using LibBDD;
using LibDAO.Calendriers;
using LibDAO.Classements;
using LibDAO.Contrats;
using LibDAO.Evenements;
using LibLOCA;
using LibMEMOIRE.Evenements;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Salle;
using LibMETIER.Evenements;
using LibMETIER.Joueurs;
using LibSVC.Achievements;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Coachs;
using LibSVC.Comparaisons;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Nationales;
using LibSVC.Competitions.Regles;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Equipes.Staffs;
using LibSVC.Evenements;
using LibSVC.Humains;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Objectifs;
using LibSVC.Partie;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Achievements;
using LibCONSTANTES.Competitions;

namespace LibSVC
{
	/// <summary>
	/// Static service with no instance state other than the calendrier1 thread field. Each public
	/// routine catches and logs its own exceptions through Monitoring, except GererJourSuivant,
	/// SupprimerEvenement, SupprimerEvenements and IsEquipePresente.
	/// </summary>
	public class Evenements_SVC
	{
		private const string nomClasse = "Evenements_SVC";

		/// <summary>
		/// Holds the thread object that CreerCalendrierChamps builds around
		/// RoutineCreerCalendrierChamp.
		/// </summary>
		private static Thread calendrier1;

		/// <summary>
		/// Runs one due event. Its FonctionEvenement receives a ReqEvenement carrying the
		/// connection and the event, so it can read the event's arguments. The event is deleted
		/// once Start returns.
		/// </summary>
		public static void GererJourSuivant(SQLiteConnection connev, IEvenement evt)
		{
			evt.Fonction.Start(new ReqEvenement
			{
				SQLiteConnection = connev,
				Evenement = evt
			});
			SupprimerEvenement(evt);
		}

		/// <summary>
		/// Deletes the database row before the memory entry and has no catch, so a DAO failure
		/// propagates to the caller and the event stays in ListeEvenements.
		/// </summary>
		public static void SupprimerEvenement(IEvenement evenement)
		{
			Evenements_DAO evenements_DAO = new Evenements_DAO();
			evenements_DAO.SupprimerEvenement(evenement);
			Evenements_Memoire.ListeEvenements.Remove(evenement);
		}

		/// <summary>
		/// The _arg_id to _arg_id9 slots and the string _arg_id10 are stored with the event for its
		/// function to read. Day and month are cast to byte and year to short, so values outside
		/// those ranges do not survive the cast intact. If the database insert throws, the event is
		/// not added to memory and the error is only logged.
		/// </summary>
		public static void AjouterEvenement(int _id, int _date_jour, int _date_mois, int _date_annee, FonctionEvenement _fonction, int _arg_id, int _arg_id2 = 0, int _arg_id3 = 0, int _arg_id4 = 0, int _arg_id5 = 0, int _arg_id6 = 0, int _arg_id7 = 0, int _arg_id8 = 0, int _arg_id9 = 0, string _arg_id10 = "")
		{
			try
			{
				Evenement evenement = new Evenement(_id, (byte)_date_jour, (byte)_date_mois, (short)_date_annee, _fonction, _arg_id, _arg_id2, _arg_id3, _arg_id4, _arg_id5, _arg_id6, _arg_id7, _arg_id8, _arg_id9, _arg_id10);
				Evenements_DAO.AjouterEvenement(evenement);
				Evenements_Memoire.ListeEvenements.Add(evenement);
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("AjouterEvenement"));
			}
		}

		/// <summary>
		/// Same as the day/month/year overload, but takes the parts from date; the time of day is
		/// dropped.
		/// </summary>
		public static void AjouterEvenement(int _id, DateTime date, FonctionEvenement _fonction, int _arg_id, int _arg_id2 = 0, int _arg_id3 = 0, int _arg_id4 = 0, int _arg_id5 = 0, int _arg_id6 = 0, int _arg_id7 = 0, int _arg_id8 = 0, int _arg_id9 = 0, string _arg_id10 = "")
		{
			try
			{
				Evenement evenement = new Evenement(_id, (byte)date.Day, (byte)date.Month, (short)date.Year, _fonction, _arg_id, _arg_id2, _arg_id3, _arg_id4, _arg_id5, _arg_id6, _arg_id7, _arg_id8, _arg_id9, _arg_id10);
				Evenements_DAO.AjouterEvenement(evenement);
				Evenements_Memoire.ListeEvenements.Add(evenement);
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("AjouterEvenement"));
			}
		}

		/// <summary>
		/// Updates the database before the memory copy. If the DAO throws, the in-memory event
		/// keeps its old date.
		/// </summary>
		public static void UpdateDateEvenement(IEvenement evt)
		{
			try
			{
				new Evenements_DAO().UpdateDateEvenement(evt);
				Evenements_Memoire.UpdateEvenement(evt);
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("UpdateDateEvenement"));
			}
		}

		/// <summary>
		/// Both purges use the same cutoff of three days before dateTime. Example: a dateTime of 10
		/// March gives a cutoff of 7 March. There is no catch, so failures reach the caller.
		/// </summary>
		public static void SupprimerEvenements(DateTime dateTime)
		{
			new Evenements_DAO().SupprimerEvenements(dateTime.AddDays(-3.0));
			Evenement.supprimerEvenementsParDateAntérieure("SupprimerEvenements", dateTime.AddDays(-3.0));
		}

		/// <summary>
		/// Schedules twelve SupprimerEvenements events on the 2nd of each month, starting with the
		/// current month. Example: from 15 August of year Y, the events fall on 2 August Y, 2
		/// September Y, … 2 July Y+1. The first one can therefore be dated before date_actuelle.
		/// Day 2 exists in every month, so AddMonths never shifts the day.
		/// </summary>
		public static void CreerEvenementsSuppressionMensuel(DateTime date_actuelle)
		{
			try
			{
				DateTime dateTime = new DateTime(date_actuelle.Year, date_actuelle.Month, 2);
				for (int i = 0; i < 12; i++)
				{
					AjouterEvenement(0, dateTime.Day, dateTime.Month, dateTime.Year, new SupprimerEvenements(), 0, 0, 0, 0, 0, 0, 0, 0, 0, "");
					dateTime = dateTime.AddMonths(1);
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("CreerEvenementsSuppressionMensuel"));
			}
		}

		/// <summary>
		/// The object parameter gives this method the ParameterizedThreadStart shape; the body
		/// never reads it. If any step throws, the later steps, the pending commits and the
		/// connection close are skipped, and the exception is only logged.
		/// </summary>
		public static void creer_calendrier(object param = null)
		{
			try
			{
				// Read once at the start. It fixes the year of the next CreerCalendrier event:
				// with a value Y, the next season is built on 1 July of Y+1.
				short anneeDebut = Calculs.GetAnneeDebut();
				SQLiteTransaction tr = null;
				DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				
				// Delete the stats of last season
				Statistiques_SVC.SupprimerToutesLesStatistiques();

				// Create the matches of the main competitions for each team
				tr = Connexion_Bdd.CommencerTransaction();
				// The monthly purge events, the youth team assignment, the national calendars and
				// the club competition calendars all run inside the first transaction.
				CreerEvenementsSuppressionMensuel(Partie_Memoire.DateActuelle);
				AffecterLesEquipesEspoirsDansLeurChampionnat();
				CompetitionsNationales_SVC.CreerCalendriersNationaux();
				// Competitions without a country are built in order of Division ascending, then
				// Reputation descending. Example: (Division 1, reputation 90), (Division 1,
				// reputation 70), (Division 2, reputation 95) are built in that order.
				List<Competition> source = CompetitionsClubs_SVC.RechercherToutesLesCompetitionsSansPays(true).OrderBy((Competition u) => u.Division).ThenByDescending((Competition u) => u.Reputation).ToList();
				for (int i = 0; i < source.Count; i++)
				{
					Competitions_SVC.CreerCalendrierCompetition(source[i].Id);
				}
				Connexion_Bdd.CommiterTransaction(tr);
				tr = Connexion_Bdd.CommencerTransaction();
				Connexion_Bdd.CommiterTransaction(tr);
				tr = Connexion_Bdd.CommencerTransaction();
				// Country championship calendars, the non-playable standings event on 24 June of
				// next year and the draft events are committed together.
				CreerCalendrierChamps();
				AjouterEvenement(0, 24, 6, Partie_Memoire.DateActuelle.Year + 1, new AjouterLesClassementsNonJouables(), 0, 0, 0, 0, 0, 0, 0, 0, 0, "");
				ManageDrafts();
				Connexion_Bdd.CommiterTransaction(tr);
				tr = Connexion_Bdd.CommencerTransaction();
				IHM_Memoire.Calendrier_a_change = 1;
				IHM_Memoire.Classement_a_change = 1;
				// Scheduling the next CreerCalendrier event makes season creation repeat every
				// year.
				int arg_id = anneeDebut + 1;
				AjouterEvenement(0, 1, 7, arg_id, new CreerCalendrier(), 0, 0, 0, 0, 0, 0, 0, 0, 0, "");
				Connexion_Bdd.CommiterTransaction(tr);

				// Friendly games (team-by-team)
				tr = Connexion_Bdd.CommencerTransaction();
				// Runs after the league calendars are committed, because GenererMatchAmicaux reads
				// each team's existing matches and avoids days when either team already plays.
				GenererMatchAmicaux();
				Connexion_Bdd.CommiterTransaction(tr);

				// Season achievements (years since the start of the game)
				GererAchievementsFinDeSaison();

				// Ask for player retirements
				Retraite_SVC.VerifierVolonteDepartRetraiteJoueursDebutSaison();

				// The connection in Item1 is closed only when Item2 is true.
				if (databaseInfos.Item2)
					databaseInfos.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("creer_calendrier"));
			}
		}

		/// <summary>
		/// Schedules four events for the competition with id Competition.LIGUE_NBA_ID, each
		/// carrying that id, around the next draft date D. Example: for D on 25 June of year Y,
		/// entrants are generated on 15 June, the draw happens on 20 June, messages go out on 25
		/// March and the draft is simulated on 25 June. If the lookup returns null, the exception
		/// is logged and no event is added.
		/// </summary>
		private static void ManageDrafts()
		{
			try
			{
				Competition competition = Competitions_SVC.RechercherCompetitionParId(Competition.LIGUE_NBA_ID);
				DateTime dateTime = Drafts_SVC.RechercherLaDateDeLaProchaineDraft(competition);
				AjouterEvenement(0, 20, 6, dateTime.Year, new GenererTirageAuSortDraft(), competition.Id, 0, 0, 0, 0, 0, 0, 0, 0, "");
				AjouterEvenement(0, 15, 6, dateTime.Year, new GenererJoueursInscritsALaDraft(), competition.Id, 0, 0, 0, 0, 0, 0, 0, 0, "");
				DateTime dateTime2 = dateTime.AddMonths(-3);
				AjouterEvenement(0, dateTime2.Day, dateTime2.Month, dateTime2.Year, new EnvoyerDesMessagesSurLesJoueursProbablesALaDraftMilieuDeSaison(), competition.Id, 0, 0, 0, 0, 0, 0, 0, 0, "");
				AjouterEvenement(0, dateTime.Day, dateTime.Month, dateTime.Year, new SimulerLaDraft(), competition.Id, 0, 0, 0, 0, 0, 0, 0, 0, "");
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("ManageDrafts"));
			}
		}

		private static void GererAchievementsFinDeSaison()
		{
			try
			{
				// Compares the current year with the value returned by RechercherDateDebutPartie.
				// Example: a start of Y and a current year of Y+3 give 3, so the achievement for 3
				// is added. In the first season the result is 0 and nothing is added.
				int numberOfYearsSinceYouthCareer = Partie_Memoire.DateActuelle.Year - NouvellePartie_SVC.RechercherDateDebutPartie();
				if (numberOfYearsSinceYouthCareer > 0)
				{
					Achievements_SVC.AjouterAchievment(Achievements_CONSTANTES.GetAchievementSaison(numberOfYearsSinceYouthCareer));
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("GererAchievementsFinDeSaison"));
			}
		}

		/// <summary>
		/// For each youth competition linked to a pro competition, walks the teams of that pro
		/// competition and moves one associated team of each into the youth competition.
		/// </summary>
		public static void AffecterLesEquipesEspoirsDansLeurChampionnat()
		{
			try
			{
				List<CompetitionClub> list = CompetitionsClubs_SVC.RechercherToutesLesCompetitionsEspoirsAssocieesAUneCompetitionPro(false, 100);
				for (int i = 0; i < list.Count; i++)
				{
					CompetitionClub competitionClub = CompetitionsClubs_SVC.RechercherCompetitionParId(list[i].IdCompetitionAssociee);
					if (competitionClub != null)
					{
						for (int j = 0; j < competitionClub.ListEquipes.Count; j++)
						{
							EquipeClub equipeClub = EquipesClubs_SVC.RechercherEquipeParId(competitionClub.ListEquipes[j]);
							// Candidates must have TypeAssociation 1, an AgeMax no higher than
							// AgeMaxEspoirs and an AgeMin of 0 or at least AgeMinEspoirs; the
							// highest AgeMax wins. Example, with rules of 16 to 21: a team aged
							// 0–18, a team aged 16–21 and a team aged 0–23 give the 16–21 team,
							// because 23 exceeds 21.
							EquipeAssociee equipeAssociee = (from u in equipeClub.EquipesAssociees
							where u.TypeAssociation == 1 && u.AgeMax <= list[i].Regles.AgeMaxEspoirs && (u.AgeMin == 0 || !(u.AgeMin < list[i].Regles.AgeMinEspoirs))
							orderby u.AgeMax descending
							select u).FirstOrDefault();
							if (equipeAssociee != null)
							{
								EquipeClub equipeClub2 = EquipesClubs_SVC.RechercherEquipeParId(equipeAssociee.IdEquipe);
								// The moved team's current ChampionnatId is passed as the third
								// argument alongside the new championship id.
								EquipesClubs_SVC.ModifierChampionnatEquipeClub(equipeClub2.IdEquipe, list[i].Id, equipeClub2.ChampionnatId);
							}
							else
							{
								// A missing youth team is logged with a null exception plus the
								// competition and team ids, and the loop goes on.
								Monitoring.Exception(null, "No youth team found, " + list[i].Id + ", " + equipeClub.IdEquipe);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("AffecterLesEquipesEspoirsDansLeurChampionnat"));
			}
		}

		/// <summary>
		/// Gathers the ids of every competition with ChampionnatPays &gt; 0 for
		/// RoutineCreerCalendrierChamp.
		/// </summary>
		private static void CreerCalendrierChamps()
		{
			try
			{
				calendrier1 = new Thread(RoutineCreerCalendrierChamp);
				calendrier1.Name = "calendrier 1";
				calendrier1.IsBackground = false;
				calendrier1.Priority = ThreadPriority.AboveNormal;
				List<int> list = new List<int>();
				List<CompetitionClub> list2 = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(true).Where((CompetitionClub u) => u.ChampionnatPays > 0).ToList();
				for (int i = 0; i < list2.Count; i++)
				{
					int id = list2[i].Id;
					list.Add(id);
				}
				if (list.Count > 0)
				{
					// This is a direct call, so the calendars are built on the calling thread,
					// inside the transaction that creer_calendrier has open. It is skipped when no
					// competition qualifies.
					RoutineCreerCalendrierChamp(list);
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierChamps"));
			}
		}

		/// <summary>
		/// The parameter must be a List&lt;int&gt; of competition ids. An exception on one id stops
		/// the ids after it and is logged.
		/// </summary>
		private static void RoutineCreerCalendrierChamp(object param)
		{
			List<int> list = (List<int>)param;
			try
			{
				for (int i = 0; i < list.Count; i++)
				{
					CompetitionsClubs_SVC.CreerCalendrier(list[i]);
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("RoutineCreerCalendrierChamp"));
			}
		}

		/// <summary>
		/// Scans the whole list even after a match is found. Returns true when idt appears at least
		/// once, and false for an empty list.
		/// </summary>
		public static bool IsEquipePresente(List<int> list, int idt)
		{
			bool result = false;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] == idt)
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Generates friendly inter-team games.
		/// </summary>
		public static void GenererMatchAmicaux()
		{
			// num is the index in ListEquipes of the team being served; num2 is the index of its
			// candidate opponent.
			int num = 0;
			int num2 = 0;
			try
			{
				int ligueJoueur = Partie_Memoire.LigueJoueur;
				// Only the player's own league gets friendlies. A LigueJoueur of 0 or less does
				// nothing.
				if (ligueJoueur > 0)
				{
					CompetitionClub competitionClub = CompetitionsClubs_SVC.RechercherCompetitionParId(ligueJoueur);
					if (competitionClub.Regles.MatchsAmicauxPresaison)
					{
						Random random = Partie_Memoire.random;
						DateTime regleDateDebutChampionnat = competitionClub.Regles.DateDebutChampionnat;
						// Moves the rule's start date forward in whole years until it falls in the
						// current year. Example: a start of 1 October in an earlier year becomes 1
						// October of the current year.
						while (regleDateDebutChampionnat.Year != Partie_Memoire.DateActuelle.Year)
						{
							regleDateDebutChampionnat = regleDateDebutChampionnat.AddYears(1);
						}
						for (int i = 0; i < competitionClub.ListEquipes.Count; i++)
						{
							num = i;
							EquipeClub equipeClub = EquipesClubs_SVC.RechercherEquipeParId(competitionClub.ListEquipes[i]);
							if (equipeClub != null)
							{
								int i2 = 0;
								List<CalendrierMatch> list = Calendrier_SVC.RechercherMatchPlusVieuxEquipe(Partie_Memoire.DateActuelle, equipeClub.IdEquipe);
								// Counts friendly matches dated before the season start. The first
								// match on or after that date ends the scan through j =
								// list.Count, so only the leading run of earlier matches is
								// counted.
								for (int j = 0; j < list.Count; j++)
								{
									if (list[j].DateDuMatch.CompareTo(regleDateDebutChampionnat) < 0)
									{
										if (list[j].Type_competition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
										{
											i2++;
										}
									}
									else
									{
										j = list.Count;
									}
								}
								// Tops each team up to four pre-season friendlies. Example: a team
								// that already has one gets three more. The counter rises only
								// when a match is persisted.
								while (i2 < 4)
								{
									// Each new friendly starts its search 11 days before the
									// season start. Example: a start of 1 October gives 20
									// September.
									DateTime dateTime = regleDateDebutChampionnat.AddDays(-11.0);
									int num3 = 0;
									int num4 = 0;
									num2 = random.Next(0, competitionClub.ListEquipes.Count);
									// Makes up to 30 tries. When the draw hits the team itself,
									// the next index is taken, wrapping to 0. Example: with 10
									// teams and num 9, a draw of 9 becomes (9+1)%10 = 0.
									while (num3 == 0 && num4 < 30)
									{
										if (num2 >= competitionClub.ListEquipes.Count)
										{
											num2 = 0;
										}
										if (num2 == num)
										{
											num2 = (num2 + 1) % competitionClub.ListEquipes.Count;
										}
										if (num2 >= competitionClub.ListEquipes.Count)
										{
											num2 = 0;
										}
										if (num != num2)
										{
											num3 = competitionClub.ListEquipes[num2];
										}
										else
										{
											num2 = (num2 + 1) % competitionClub.ListEquipes.Count;
											if (num2 >= competitionClub.ListEquipes.Count)
											{
												num2 = 0;
											}
											if (num2 == num)
											{
												num2 = (num2 + 1) % competitionClub.ListEquipes.Count;
												if (num2 >= competitionClub.ListEquipes.Count)
												{
													num2 = 0;
												}
											}
											num4++;
										}
									}
									if (num2 == num)
									{
										num2 = (num2 + 1) % competitionClub.ListEquipes.Count;
									}
									int num5 = 0;
									int num6 = 0;
									if (num3 > 0)
									{
										// Next(0, 10) < 5 is true for 5 of 10 values, so the
										// served team is at home half the time.
										if (random.Next(0, 10) < 5)
										{
											num5 = competitionClub.ListEquipes[num];
											num6 = num3;
										}
										else
										{
											num5 = num3;
											num6 = competitionClub.ListEquipes[num];
										}
										// Steps back two days while either team already has a
										// match that day. Example: 20 September, then 18, then 16.
										while (Calendrier_SVC.IsMatchEnFctDuJour(dateTime, num6) || Calendrier_SVC.IsMatchEnFctDuJour(dateTime, num5))
										{
											dateTime = dateTime.AddDays(-2.0);
										}
										if (num5 > 0 && num6 > 0)
										{
											Equipe equipeParId = Equipes_SVC.RechercherEquipeParId(num5);
											// The venue is the home team's IdSalle when it is an
											// EquipeClub, and 0 otherwise. The match is filed
											// under the league id with the friendly competition
											// type.
											CalendrierMatch cm = new CalendrierMatch(competitionClub.Id, num5, num6, equipeParId is EquipeClub ? ((EquipeClub)equipeParId).IdSalle : 0, dateTime, 0, 0, 0, Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE, 0, 0, 0, 0);
											Calendrier_DAO.PersisterUnMatch(cm);
											i2++;
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("GenererMatchAmicaux"));
			}
		}

		/// <summary>
		/// For each non-playable championship, rewrites the final standings of season anneeDebut.
		/// The old ranking is deleted, teams are ranked by average descending, and trophies go to
		/// positions 1 and 2 together with the current coach id.
		/// </summary>
		public static void AjouterLesClassementsNonJouables()
		{
			try
			{
				List<CompetitionClub> list = CompetitionsClubs_SVC.RechercherTousLesChampionnatsNonJouables();
				short anneeDebut = Calculs.GetAnneeDebut();
				for (int i = 0; i < list.Count; i++)
				{
					int id = list[i].Id;
					int championnatPays = list[i].ChampionnatPays;
					Classements_DAO.SupprimerClassementFinal(id, anneeDebut);
					List<EquipeClub> list2 = EquipesClubs_SVC.RechercherEquipeParChampionnat(id);
					// When no team is attached and the first phase lists every one of its
					// NombreEquipesTotal qualified teams, the standings use those teams instead.
					// Example: 16 listed out of 16 total. The id list passed in is empty, because
					// list2 has no entries.
					if (list2.Count == 0 && list[i].Regles.ListePhases.Count > 0 && list[i].Regles.ListePhases[0].ListeEquipesQualifiees.Count == list[i].Regles.ListePhases[0].NombreEquipesTotal)
					{
						list2 = list[i].Regles.ListePhases[0].RechercherLesEquipesQualifieesAuDebut(list[i], (from u in list2
						select u.IdEquipe).ToList(), anneeDebut).Select((int u) => EquipesClubs_SVC.RechercherEquipeParId(u)).ToList();
					}
					// Sorting by average descending makes the strongest team position 1, which
					// earns the first trophy.
					list2.Sort(ComparaisonEquipes.TrierEquipesParMoyenneDesc);
					for (int j = 0; j < list2.Count; j++)
					{
						int idEquipe = list2[j].IdEquipe;
						int num = j + 1;
						Classements_SVC.AjouterClassementEquipeFinal(id, idEquipe, anneeDebut, (short)num, 0);
						if (num <= 2)
						{
							Trophee_SVC.AjouterUnNouveauTrophe(idEquipe, id, num, championnatPays, anneeDebut, anneeDebut + 1, Coachs_SVC.RechercherCoachIdEquipe(idEquipe), new List<int>());
						}
					}
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("AjouterLesClassementsNonJouables"));
			}
		}

		/// <summary>
		/// For each team ranked first in the final standings of the current year, sums the
		/// championship bonuses of its players' current contracts, plus the coach's bonus when it
		/// is positive. That total is subtracted from the budget. Example: player bonuses of 100
		/// and 50 and a coach bonus of 30 give a change of −180. Teams with TypeRecrutement 2 are
		/// skipped. Only the user's team also gets a bank transaction.
		/// </summary>
		public static void DonnerPrimes()
		{
			try
			{
				int year = Partie_Memoire.DateActuelle.Year;
				List<int> list = Classements_DAO.RechercherClassementFinalParPositionEtAnnee(1, year);
				for (int i = 0; i < list.Count; i++)
				{
					int idEquipe = list[i];
					EquipeClub equipeClub = EquipesClubs_SVC.RechercherEquipeParId(idEquipe);
					if (equipeClub.TypeRecrutement == 2)
					{
						continue;
					}
					List<Joueur> list2 = Joueurs_SVC.RechercherJoueursEquipe(idEquipe);
					int num = 0;
					for (int j = 0; j < list2.Count; j++)
					{
						// A player without a current contract throws here. The catch then ends the
						// whole method, so the remaining teams are not charged.
						ContratJoueur contratJoueur = Contrats_SVC.RechercherContratJoueurEnCours(list2[j].EtatCivil.IdJoueur);
						num += contratJoueur.Victoire_championnat;
					}
					if (equipeClub.CoachId > 0)
					{
						ContratCoachClub contratClub = Coachs_SVC.RechercherCoachParId(equipeClub.CoachId).ContratClub;
						if (contratClub.Victoire_championnat > 0)
						{
							num += contratClub.Victoire_championnat;
						}
					}
					Budgets_SVC.MiseAJourBudgetActuelEquipe(idEquipe, -num);
					if (idEquipe == Partie_Memoire.Equipe_id)
					{
						Banque_SVC.addTransaction(idEquipe, 10, Partie_Memoire.DateActuelle, -num, true, 0);
					}
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("DonnerPrimes"));
			}
		}

		/// <summary>
		/// Clears past matches, playoff mappings, results and competition progress, in that order.
		/// A failure in one step skips the steps after it.
		/// </summary>
		public static void ArchiverMatchs()
		{
			try
			{
				Calendrier_DAO.SupprimerTousLesMatchsAnterieurs(Partie_Memoire.DateActuelle);
				Calendrier_DAO.SupprimerCorrespondancePlayoffs();
				Calendrier_DAO.SupprimerLesResultats();
				Competitions_SVC.ViderLesAvancements();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("ArchiverMatchs"));
			}
		}

		/// <summary>
		/// Runs club player, international and coach retirement passes in that order, in one try,
		/// so a failure skips the later passes.
		/// </summary>
		public static void Retraites()
		{
			try
			{
				Retraite_SVC.MettreDesJoueursALaRetraite();
				Retraite_SVC.MettreDesJoueursALaRetraiteInternationale();
				Retraite_SVC.MettreVieuxCoachsALaRetraite();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("Retraites"));
			}
		}

		public static void AjouterStatsMoyennes(SQLiteConnection connev)
		{
			try
			{
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("AjouterStatsMoyennes"));
			}
		}

		/// <summary>
		/// Pays the title bonuses before computing end-of-season satisfaction, then clears
		/// objectives and calls DefinirObjectifs with its default 0.
		/// </summary>
		public static void FinirObjectifsSaison()
		{
			try
			{
				DonnerPrimes();
				Satisfaction_SVC.SatisfactionFinSaison();
				Objectifs_SVC.ViderLaTableObjectifEtMAJSatisfaction();
				DefinirObjectifs();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("FinirObjectifsSaison"));
			}
		}

		/// <summary>
		/// Every action in the loop requires nouvellepartie == 1. Any other value only loads the
		/// team list inside the transaction.
		/// </summary>
		public static void DefinirObjectifs(int nouvellepartie = 0)
		{
			// Opened before the try and committed after the catch, so the work done before an
			// exception is still committed.
			SQLiteTransaction tr = Connexion_Bdd.CommencerTransaction();
			try
			{
				if (nouvellepartie == 1)
				{
					// For a new game, young players are generated and assigned to youth teams
					// before the per-team setup.
					Generations_Joueurs_SVC.GenererTousLesJoueursJeunesEnDebutDeSaison(false, null);
					GestionContrats.FaireLAffectationDesEquipesDeJeunes(true, true, null);
				}
				List<Equipe> list = Equipes_SVC.RechercherToutesLesEquipes(100, true, false);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] is EquipeClub && nouvellepartie == 1)
					{
						EquipeClub equipeClub = (EquipeClub)list[i];
						// Staff is created only for playable teams. Budget, arena and shirt
						// numbers are set up for every club team.
						if (Equipes_SVC.EstCeQuUneEquipeEstJouable(list[i]))
						{
							Staff_SVC.CreerLeStaffDUneEquipe(equipeClub);
						}
						Budgets_SVC.CreerLeBudgetAuDebutDeLaPartie(equipeClub);
						SalleDataFactory.InitialiserLaSalleDeLEquipe(equipeClub);
						EquipesClubs_SVC.AssignerDesNumerosDeMaillotAChaqueJoueur(equipeClub);
					}
					if (nouvellepartie == 1)
					{
						Satisfaction_SVC.MAJSatisfactionDebutJeu(list[i]);
					}
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("DefinirObjectifs"));
			}
			Connexion_Bdd.CommiterTransaction(tr);
		}

		/// <summary>
		/// Repeats the new-game setup for teams made playable later, limited to equipesForcees. It
		/// covers young players, youth assignment and staff for each club team, with no playability
		/// check and no budget or arena setup. An empty list opens no transaction.
		/// </summary>
		public static void DefinirObjectifsNouvellesEquipesJouables(List<Equipe> equipesForcees)
		{
			if (equipesForcees.Count > 0)
			{
				SQLiteTransaction tr = Connexion_Bdd.CommencerTransaction();
				try
				{
					Generations_Joueurs_SVC.GenererTousLesJoueursJeunesEnDebutDeSaison(false, equipesForcees);
					GestionContrats.FaireLAffectationDesEquipesDeJeunes(true, true, equipesForcees);
					List<Equipe> list = equipesForcees;
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i] is EquipeClub)
						{
							Staff_SVC.CreerLeStaffDUneEquipe((EquipeClub)list[i]);
						}
					}
				}
				catch (Exception ex)
				{
					Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("DefinirObjectifsNouvellesEquipesJouables"));
				}
				Connexion_Bdd.CommiterTransaction(tr);
			}
		}

		/// <summary>
		/// Returns { injury id, days out }; the array stays { 0, 0 } when no injury is rolled or an
		/// exception is caught.
		/// </summary>
		private static int[] calculBlessures(int fatigue, int forme, int preparateur, int frequenceblessure, Random q)
		{
			int[] array = new int[2];
			try
			{
				double num = 1.0;
				if (fatigue <= 5)
				{
					num = 0.8;
				}
				else if (fatigue <= 10)
				{
					num = 1.0;
				}
				else if (num <= 20.0)
				{
					num = 1.15;
				}
				else if (num <= 30.0)
				{
					num = 1.35;
				}
				else if (num <= 45.0)
				{
					num = 1.6;
				}
				else
				{
					num = 2.0;
				}
				double num2 = 1.0;
				if (q.Next(0, 10) == 1)
				{
					num2 = 0.7;
				}
				else
				{
					num2 = (double)frequenceblessure / 10.0;
				}
				// An injury needs a 1-in-60 roll, a month other than July or August, and a forme
				// below 65 or a 1-in-5 roll. It also needs a further roll whose odds depend on the
				// frequenceblessure tier.
				if (q.Next(0, 60) == 40 && Partie_Memoire.DateActuelle.Month != 7 && Partie_Memoire.DateActuelle.Month != 8 && (forme < 65 || q.Next(0, 5) == 1) && ((frequenceblessure > 16 && q.Next(0, 8) == 1) || (frequenceblessure > 12 && q.Next(0, 6) == 1) || (frequenceblessure > 7 && q.Next(0, 5) == 1) || q.Next(0, 4) == 1))
				{
					int num3 = 5;
					// A 1-in-8 roll chooses the first table, otherwise the second. Each entry is
					// equally likely and is passed to RetournerUneblessure.
					if (q.Next(0, 8) == 7)
					{
						int[] array2 = new int[]
						{
							14, 14, 14, 14, 14, 21, 21, 21, 21, 21,
							21, 21, 21, 21, 21, 21, 21, 21, 21, 21,
							21, 15, 15, 15, 15, 15, 16, 16, 16, 16,
							16, 17, 17, 17, 18, 18, 18, 19, 19, 20,
							20, 22, 22, 23, 25, 25, 25, 26, 26, 28,
							28, 30, 30, 30, 30, 30, 30, 30, 30, 30,
							30, 30, 30, 30, 30, 40, 40, 40, 40, 30,
							35, 35, 35, 35, 35, 40, 50, 50, 50, 60,
							60, 60, 60, 70, 90, 100, 120, 140, 150, 200,
							220, 260, 280, 350
						};
						num3 = array2[q.Next(0, array2.Length)];
					}
					else
					{
						int[] array3 = new int[]
						{
							1, 1, 1, 1, 1, 3, 7, 7, 7, 7,
							7, 7, 3, 3, 3, 3, 3, 3, 3, 3,
							3, 3, 3, 2, 2, 2, 3, 3, 3, 3,
							4, 5, 5, 5, 5, 6, 6, 6, 6, 7,
							7, 7, 7, 7, 14, 14, 14, 14, 14, 14,
							14, 14, 14, 14, 14, 14, 7, 7, 7, 7,
							7, 9, 9, 9, 10, 10, 10, 10, 11, 12,
							12, 13, 13, 14, 14, 15, 15, 15, 15, 15,
							15, 16, 16, 16, 16, 16, 17, 17, 17, 18,
							18, 18, 19, 19, 20, 20
						};
						num3 = array3[q.Next(0, array3.Length)];
					}
					LibMETIER.Joueurs.Blessures.Blessure blessure = Blessures_SVC.RetournerUneblessure(num3);
					int num4 = 6 - preparateur;
					// The base factor rises with preparateur values 1 to 6; any other value keeps
					// 0.2. It is then shifted by a whole-percent offset from −30 to +30.
					double num5 = 0.2;
					if (preparateur == 1)
					{
						num5 = 0.3;
					}
					else if (preparateur == 2)
					{
						num5 = 0.35;
					}
					else if (preparateur == 3)
					{
						num5 = 0.4;
					}
					else if (preparateur == 4)
					{
						num5 = 0.45;
					}
					else if (preparateur == 5)
					{
						num5 = 0.5;
					}
					else if (preparateur == 6)
					{
						num5 = 0.6;
					}
					num5 *= 100.0;
					num5 += (double)q.Next(-30, 31);
					num5 /= 100.0;
					double num6 = num5 * (double)(blessure.JourMax - blessure.JourMini);
					// A larger factor means fewer days. Example: preparateur 5 gives 0.5, and a
					// +10 roll makes 0.6. With JourMini 10 and JourMax 20, 0.6×10 = 6, so 30−6 =
					// 24 days. A negative factor, such as 0.2−0.3, pushes the result above
					// JourMax. Math.Round rounds halves to even.
					num3 = blessure.JourMini + blessure.JourMax - Convert.ToInt32(Math.Round(num6, 0));
					array[0] = blessure.id;
					array[1] = num3;
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("calculBlessures"));
			}
			return array;
		}

		public static void ChoisirTransfert(int id_transfert, int id_joueur)
		{
			try
			{
				Joueur joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
				// Loads the player's offers with accepte 0, sorted by amount, highest first.
				List<Transfert> list = Transfert_DAO.RechercheObjetTransfertByIdJoueurEtAccepte(id_joueur, 0);
				list.Sort(Transfert.TrierTransfertsParMontantDesc);
				Random random = Partie_Memoire.random;
				// Offers are settled only when the player has a team and that team is the one
				// receiving the top offer.
				if (joueur.EtatCivil.IdEquipe > 0 && list.Count > 0 && joueur.EtatCivil.IdEquipe == list[0].Idt_Reception)
				{
					// The asking price is the player's value plus 0 to 14 percent of it, rounded.
					// Example: a value of 1,000,000 and a roll of 10 give 1,100,000.
					long num = joueur.Aptitudes.Valeur + Convert.ToInt32(Math.Round(Convert.ToDouble((double)random.Next(0, 15) * (double)joueur.Aptitudes.Valeur / 100.0), 0));
					EquipeClub ec = EquipesClubs_SVC.RechercherEquipeParId(joueur.EtatCivil.IdEquipe);
					ContratJoueurSimple contratJoueurSimple = (ContratJoueurSimple)Contrats_SVC.RechercherContratJoueurEnCours(id_joueur);
					for (int i = 0; i < list.Count; i++)
					{
						long montant = list[i].Montant;
						// An offer that meets a positive release clause is accepted whatever the
						// asking price.
						if (contratJoueurSimple != null && contratJoueurSimple.Clause_liberatoire > 0 && contratJoueurSimple.Clause_liberatoire <= montant)
						{
							Transfert_SVC.AccepterTransfert(list[i], joueur);
							list[i].raison_refus = 0;
						}
						else if (montant < num)
						{
							list[i].raison_refus = 1;
							for (int k = i + 1; k < list.Count; k++)
							{
								list[k].raison_refus = 1;
							}
							i = list.Count;
						}
						else
						{
							list[i].raison_refus = 2;
							// Offers at or above the asking price first get reason 2. At 120
							// percent of the asking price, a 1-in-3 roll accepts; example: an
							// asking price of 1,100,000 gives 1,320,000. Below that, acceptance
							// also needs squad size and team average conditions or their random
							// bypasses.
							double num2 = (double)num + 20L * num / 100.0;
							if (num2 <= (double)montant)
							{
								if (random.Next(0, 3) == 1)
								{
									Transfert_SVC.AccepterTransfert(list[i], joueur);
									list[i].raison_refus = 0;
								}
							}
							else if ((ec.ListeJoueurs.Count > 8 || random.Next(0, 6) == 1) && (EquipesClubs_SVC.GetMoyenneEquipe(ec.IdEquipe) + 1.0 > joueur.Moyenne || random.Next(0, 5) == 1) && random.Next(0, 3) == 1)
							{
								Transfert_SVC.AccepterTransfert(list[i], joueur);
								list[i].raison_refus = 0;
							}
						}
					}
				}
				// Refused offers are deleted. The user's own refused offers also trigger a message
				// carrying the reason code.
				for (int j = 0; j < list.Count; j++)
				{
					if (list[j].raison_refus > 0 && list[j].Idt_Emission == Partie_Memoire.Equipe_id)
					{
						string titrePourLUtilisateurDirigeant = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
						string messageChoisirTransfert = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_REFUSE");
						Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titrePourLUtilisateurDirigeant, messageChoisirTransfert, 40, joueur.EtatCivil.IdJoueur, list[j].Idt_Reception, (int)list[j].raison_refus);
					}
					if (list[j].raison_refus > 0)
					{
						Transfert_DAO.SupprimerTransfertParId(list[j].Id);
					}
				}
				// Removes the choisir_transfert events carrying id_transfert, so the decision is
				// not scheduled again.
				Evenement.supprimerEvenementsParArgIdEtFonction("choisir_transfert", id_transfert);
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("ChoisirTransfert"));
			}
		}

		public static void ChoisirPret(int id_pret, int idj)
		{
			try
			{
				Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idj);
				List<Pret> list = Pret_DAO.RechercheToutesPropositionsDePretByIdJoueur(idj);
				Random random = Partie_Memoire.random;
				// Needs the player to have a team, at least one offer, and either a squad above 8
				// or a 1-in-6 roll.
				if (joueur.EtatCivil.IdEquipe > 0 && list.Count > 0 && (Partie_Memoire.DateActuelle.Month <= 11 || Partie_Memoire.DateActuelle.Month >= 7) && (EquipesClubs_SVC.RechercherNbJoueursDansEquipe(joueur.EtatCivil.IdEquipe) > 8 || random.Next(0, 6) == 1))
				{
					// If the team average is above the player's average and a 1-in-3 roll
					// succeeds, a random offer starts the loan; otherwise a 1-in-15 roll can still
					// start one. The started offer is removed from the list so it is not refused
					// below.
					if (Equipes_SVC.RechercherMoyenneEquipe(joueur.EtatCivil.IdEquipe) > joueur.Moyenne && random.Next(0, 3) == 1)
					{
						int index = random.Next(0, list.Count);
						Pret_SVC.DebutPret(idj, list[index].IdtEmission, list[index], joueur);
						list.RemoveAt(index);
					}
					else if (random.Next(0, 15) == 1)
					{
						int index2 = random.Next(0, list.Count);
						Pret_SVC.DebutPret(idj, list[index2].IdtEmission, list[index2], joueur);
						list.RemoveAt(index2);
					}
				}
				// Every offer still in the list is refused and deleted. The user's own offers also
				// trigger a message.
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].IdtEmission == Partie_Memoire.Equipe_id)
					{
						string titrePourLUtilisateurDirigeant2 = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
						string messagePreteRefuse = Localisation.GetStringFromResources("MESSAGE_REFUSE_PRET");
						Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titrePourLUtilisateurDirigeant2, messagePreteRefuse, 39, idj, list[i].IdtReception);
					}
					Pret_DAO.SupprimerPret(list[i].Id);
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("ChoisirPret"));
			}
		}

		public static void FinirDesTravaux(int idEquipe, int couronne, int capacite, int confort, string direction)
		{
			try
			{
				EquipeClub equipeClub = EquipesClubs_SVC.RechercherEquipeParId(idEquipe);
				SalleXML salle = equipeClub.Salle;
				// Clears the works state, duration and start date of the stand named by couronne
				// and direction; new DateTime(1, 1, 1) serves as the empty start date.
				salle.setEtatTravauxTribune(couronne, direction, false);
				salle.setTempsTravauxTribune(couronne, direction, 0);
				salle.setDateDebutTravauxTribune(couronne, direction, new DateTime(1, 1, 1));
				// A stand not yet built only becomes built, and capacite and confort are ignored.
				// An existing stand takes the new capacity and comfort.
				if (!salle.getEtatConstructionTribune(couronne, direction))
				{
					salle.setEtatConstructionTribune(couronne, direction, true);
				}
				else
				{
					salle.setTribuneCapacite(couronne, direction, capacite);
					salle.setTribuneConfort(couronne, direction, confort);
				}
				// Clears the arena's works flag before saving the arena properties.
				Salle_SVC.setEnTravaux(salle.IdEquipe, salle.IdSalle, false);
				Salle_SVC.UpdateProprietes(salle);
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("FinirDesTravaux"));
			}
		}

		/// <summary>
		/// End-of-season sequence. Retirements through the removal of over-age youth players share
		/// one transaction, young player generation has its own, and coach progression has a third.
		/// NettoyerLaSaison runs after the last commit. The stopwatch is reset before each step, so
		/// each printed time covers that step alone.
		/// </summary>
		public static void routineThread27Juin()
		{
			try
			{
				DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				SQLiteTransaction tr = Connexion_Bdd.CommencerTransaction();
				Retraites();
				Console.WriteLine("Temps retraites : " + stopwatch.Elapsed.TotalMilliseconds + "ms");
				stopwatch.Reset();
				stopwatch.Start();
				Joueurs_SVC.FaireProgresserTousLesJoueursNonJouablesAnnuellementLanguesEtAffinites();
				Console.WriteLine("progression des langues et des affinités : " + stopwatch.Elapsed.TotalMilliseconds + "ms");
				stopwatch.Reset();
				stopwatch.Start();
				Staff_SVC.RenouvelerStaff();
				Console.WriteLine("Renouvellement staff : " + stopwatch.Elapsed.TotalMilliseconds + "ms");
				stopwatch.Reset();
				stopwatch.Start();
				Competitions_SVC.IncrementerLesCursusEnFinDeSaison();
				Console.WriteLine("Incrémentation cursus : " + stopwatch.Elapsed.TotalMilliseconds + "ms");
				stopwatch.Reset();
				stopwatch.Start();
				// FinirObjectifsSaison pays title bonuses and settles satisfaction before the
				// promotions and relegations that follow.
				FinirObjectifsSaison();
				Console.WriteLine("Finir objectifs : " + stopwatch.Elapsed.TotalMilliseconds + "ms");
				stopwatch.Reset();
				stopwatch.Start();
				MonteesDescentes_SVC.EffectuerLesMonteesDescentesPourToutesLesCompetitionsClubs();
				Console.WriteLine("Montées descentes : " + stopwatch.Elapsed.TotalMilliseconds + "ms");
				stopwatch.Reset();
				stopwatch.Start();
				Espoirs_SVC.FairePasserLesEspoirsPros();
				Console.WriteLine("Espoirs -> pros : " + stopwatch.Elapsed.TotalMilliseconds + "ms");
				stopwatch.Reset();
				stopwatch.Start();
				Joueurs_SVC.SupprimerTousLesEspoirsTropVieux();
				Console.WriteLine("Espoirs trops vieux : " + stopwatch.Elapsed.TotalMilliseconds + "ms");
				stopwatch.Reset();
				stopwatch.Start();
				Connexion_Bdd.CommiterTransaction(tr);
				tr = Connexion_Bdd.CommencerTransaction();
				Generations_Joueurs_SVC.GenererTousLesJoueursJeunesEnDebutDeSaison(true, null);
				Connexion_Bdd.CommiterTransaction(tr);
				stopwatch.Reset();
				stopwatch.Start();
				tr = Connexion_Bdd.CommencerTransaction();
				Coachs_SVC.FaireProgresserTousLesEntraineurs();
				Connexion_Bdd.CommiterTransaction(tr);
				Console.WriteLine("Progression entraineurs : " + stopwatch.Elapsed.TotalMilliseconds + "ms");
				stopwatch.Reset();
				stopwatch.Start();
				Partie_SVC.NettoyerLaSaison();
				Console.WriteLine("Nettoyage saison : " + stopwatch.Elapsed.TotalMilliseconds + "ms");
				stopwatch.Reset();
				stopwatch.Start();
				// As in creer_calendrier, the connection is closed only when Item2 is true. An
				// exception earlier in the routine skips the pending commits and this close.
				if (databaseInfos.Item2)
					databaseInfos.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Evenements_SVC > " + MethodInfoHelper.GetCurrentMethod("routineThread27Juin"));
			}
		}
	}
}
