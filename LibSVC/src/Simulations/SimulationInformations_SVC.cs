/*
 * Holds the queued messages shown during a match simulation and builds new ones from game data.
 * Messages sit in IHM_Memoire.InformationsSimulees, an array of lists indexed by priority, and
 * every access to it locks that array. ResetInformationsSimulation empties every slot,
 * AjouterInformation files an item under its Priorite, and RechercherInformationAAfficher removes
 * a random item from the highest non-empty slot. ChercherLeTexteAssocie fills the title and
 * subtitle of an event from its TypeInformation and attached object.
 * ChercherUneStatistiqueAAfficher makes a statistic message by weighted random draws over stat
 * types, competitions and teams, and avoids the type it returned last time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LibCONSTANTES.Parties;
using LibDAO.Statistiques;
using LibLOCA;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.NBA;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Phases;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Matchs;
using LibMETIER.Messagerie;
using LibMETIER.Options;
using LibMETIER.Simulations;
using LibMETIER.Statistiques;
using LibMETIER.Statistiques.Totaux;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Matchs;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Competitions;

namespace LibSVC.Simulations
{
	public class SimulationInformations_SVC
	{
		private const string nomClasse = "SimulationInformations_SVC";
		/// <summary>
		/// Fonctions a appeler si l'utilisateur est en mode manuel
		/// </summary>
		/// <returns>SimulationInformation</returns>
		public static LibMETIER.Simulations.SimulationInformation RechercherInformationAAfficher()
		{
			// Locking on the shared array keeps this removal from racing with AjouterInformation
			// or ResetInformationsSimulation on another thread.
			lock (IHM_Memoire.InformationsSimulees)
			{
				// Slots are scanned from 10 down to 1, so a higher priority is served first and
				// slot 0 is never read here. For example, if only slots 9 and 4 hold items, the
				// item comes from slot 9 and slot 4 waits.
				for (int i = 10; i > 0; i--)
				{
					if (IHM_Memoire.InformationsSimulees[i] != null && IHM_Memoire.InformationsSimulees[i].Count > 0)
					{
						// Next(0, Count) gives an index from 0 to Count - 1. The chosen item is
						// removed from its list, so it is shown once unless it is added again.
						int index = Partie_Memoire.random.Next(0, IHM_Memoire.InformationsSimulees[i].Count);
						SimulationInformation result = IHM_Memoire.InformationsSimulees[i][index];
						IHM_Memoire.InformationsSimulees[i].RemoveAt(index);
						return result;
					}
				}
			}

			// Reached when every slot from 1 to 10 is null or empty.
			return null;
		}

		/// <summary>
		/// Reset la liste des infos d'une simulation
		/// </summary>
		public static void ResetInformationsSimulation()
		{
			lock (IHM_Memoire.InformationsSimulees)
			{
				// Every slot, slot 0 included, gets a new empty list. Items queued before the
				// reset are dropped.
				for (int i = 0; i <= IHM_Memoire.InformationsSimulees.Length - 1; i++)
				{
					IHM_Memoire.InformationsSimulees[i] = new List<SimulationInformation>();
				}
			}
		}
		/// <summary>
		/// Ajouter une information a continer dans la grosse liste des informations
		/// </summary>
		/// <param name="info"></param>
		public static void AjouterInformation(SimulationInformation info)
		{
			lock (IHM_Memoire.InformationsSimulees)
			{
				// The priority is used directly as the array index, so it must lie within the
				// array bounds. Only slots 1 to 10 are served by the search method.
				// Avant le premier écran de simulation (création de carrière), les listes ne sont pas encore créées
				if (IHM_Memoire.InformationsSimulees[info.Priorite] == null)
					IHM_Memoire.InformationsSimulees[info.Priorite] = new List<SimulationInformation>();
				IHM_Memoire.InformationsSimulees[info.Priorite].Add(info);
			}
		}

		public static void ChercherLeTexteAssocie(SimulationInformation info)
		{
			// Each case expects a different runtime type in AssociatedObject: 1 and 5 an object
			// array of two items, 2 and 3 a ContratJoueur, 4 a MessageEmail, 6 a Trade_NBA. A
			// wrong type makes the cast throw.
			switch (info.TypeInformation)
			{
				// Homme du match d'un match
				case 1:
					// arrivée comme un tableau de deux objets -> RésultatMatch & CalendrierMatch
					object[] objets = (object[])info.AssociatedObject;
					// Element 0 must be the ResultatMatch and element 1 the CalendrierMatch.
					// Swapping them makes the casts fail.
					ResultatMatch resultat = (ResultatMatch)objets[0];
					CalendrierMatch cal = (CalendrierMatch)objets[1];
					Equipe equipe_gauche = null;
					Equipe equipe_droite = null;
					// The display preference only decides which team is printed first. Home and
					// away data stay tied to EquipeHome and EquipeAway.
					switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
					{
						case (byte)BDD_Option_PartiePreference.TypeAffichageMatchsEnum.HOME__AWAY:
							equipe_gauche = Equipes_SVC.RechercherEquipeParId(cal.EquipeHome);
							equipe_droite = Equipes_SVC.RechercherEquipeParId(cal.EquipeAway);
							break;
						case (byte)BDD_Option_PartiePreference.TypeAffichageMatchsEnum.AWAY__HOME:
							equipe_droite = Equipes_SVC.RechercherEquipeParId(cal.EquipeHome);
							equipe_gauche = Equipes_SVC.RechercherEquipeParId(cal.EquipeAway);
							break;
					}
					// The title is the left short name, the score string and the right short name,
					// separated by single spaces.
					info.Titre = equipe_gauche.NomCourtEquipe + " " + resultat.ScoreStr + " " + equipe_droite.NomCourtEquipe;
					info.SousTitre = string.Empty;
					// HommeDuMatch holds a player id. At 0 or below, or if the player or the
					// player's match stats can't be found, the subtitle stays empty.
					if (resultat.HommeDuMatch > 0)
					{
						Joueur joueur = Joueurs_SVC.RechercherJoueurParId(resultat.HommeDuMatch);
						StatistiquesJoueur statsMVP = Statistiques_SVC.RechercherLesStatistiquesDUnMatchPourUnJoueur(resultat.IdMatch, resultat.HommeDuMatch);
						if (joueur != null && statsMVP != null)
						{
							info.SousTitre = GetDetailsHommeDuMatch(joueur, statsMVP, equipe_gauche, equipe_droite);
						}
					}
					break;
				// Receptoin d'un mail
				case 4:
					// A null mail leaves the title unchanged.
					MessageEmail mail = (MessageEmail)info.AssociatedObject;
					if (mail != null)
					{
						info.Titre = mail.Sujet;
					}
				break;
				// Trade NBA
				case 6:
					Trade_NBA trade = (Trade_NBA)info.AssociatedObject;
					break;
				// Prolongation de contrat
				case 3:
					ContratJoueur contratProlongee = (ContratJoueur)info.AssociatedObject;
					Joueur jProlong = Joueurs_SVC.RechercherJoueurParId(contratProlongee.Id_joueur);
					Equipe equipe = Equipes_SVC.RechercherEquipeParId(contratProlongee.Id_equipe);
					if (jProlong != null)
					{
						// The suffix from RechercherStringSexe is added to the resource key to
						// pick a gendered variant. #j1 is replaced by the player's short name and
						// #t1 by the team's short name.
						string genre = Design_SVC.RechercherStringSexe(jProlong.EtatCivil.Sexe);
						info.Titre = Localisation.GetStringFromResources("SIMULATION_INFORMATION_PROLONGATION" + genre).Replace("#j1", jProlong.EtatCivil.NomCourt).Replace("#t1", equipe.NomCourtEquipe);
					}
				break;
				// Signature de contrat
				case 2:
					// Built like the extension case above, but with the signing resource key.
					ContratJoueur contratSigne = (ContratJoueur)info.AssociatedObject;
					Joueur jSigne = Joueurs_SVC.RechercherJoueurParId(contratSigne.Id_joueur);
					Equipe equipeQSigne = Equipes_SVC.RechercherEquipeParId(contratSigne.Id_equipe);
					if (jSigne != null)
					{
						string genre = Design_SVC.RechercherStringSexe(jSigne.EtatCivil.Sexe);
						info.Titre = Localisation.GetStringFromResources("SIMULATION_INFORMATION_SIGNATURE" + genre).Replace("#j1", jSigne.EtatCivil.NomCourt).Replace("#t1", equipeQSigne.NomCourtEquipe);
					}
					break;
				// Blessure d'un joueur
				case 5:
					object[] objetsInjured = (object[])info.AssociatedObject;
					Joueur joueurInjured = (Joueur)objetsInjured[0];
					BlessureHistorique blessure = (BlessureHistorique)objetsInjured[1];

					// Without both the player and the injury record, no title is set.
					if (joueurInjured != null && blessure != null)
					{
						string genre = Design_SVC.RechercherStringSexe(joueurInjured.EtatCivil.Sexe);
						// The duration picks the unit. Up to 10 days shows the raw day count. From
						// 11 to 55 days shows weeks. From 56 days on shows months.
						if (blessure.DureeBlessure <= 10)
						{
							int select1 = Partie_Memoire.random.Next(0, 1);
							info.Titre = Localisation.GetStringFromResources("INJURY_INFO_SHORT_NB_" + select1 + genre).Replace("#j1", joueurInjured.EtatCivil.NomCourt).Replace("#nb", blessure.DureeBlessure.ToString()).Replace("#injury", blessure.BlessureObjet.NomBlessure);
						}
						else if (blessure.DureeBlessure < 56)
						{
							// Weeks are rounded up. For example, 11 days gives ceil(1.57) = 2, and
							// 55 days gives ceil(7.86) = 8.
							int nb = Convert.ToInt32(Math.Ceiling((double)blessure.DureeBlessure / 7));
							// Next(0, 3) picks one of three wordings, keys ending in 0, 1 or 2.
							int select2 = Partie_Memoire.random.Next(0, 3);
							info.Titre = Localisation.GetStringFromResources("INJURY_INFO_WEEKS_NB_" + select2 + genre).Replace("#j1", joueurInjured.EtatCivil.NomCourt).Replace("#nb", nb.ToString()).Replace("#injury", blessure.BlessureObjet.NomBlessure);
						}
						else
						{
							// Months are rounded up. For example, 56 days gives ceil(1.87) = 2,
							// and 90 days gives 3.
							int nb = Convert.ToInt32(Math.Ceiling((double)blessure.DureeBlessure / 30));
							// Next(30, 34) picks a variant from 30 to 33.
							int select3 = Partie_Memoire.random.Next(30, 34);

							// True when the injury ends after the season-end day and month in the
							// start year returned by Calculs.GetAnneeDebut.
							bool critere_selection = new DateTime((int)Calculs.GetAnneeDebut(), Partie_CONSTANTES.DATE_FIN_SAISON.Month, Partie_CONSTANTES.DATE_FIN_SAISON.Day) < blessure.DateFinBlessure;
							// Variant 31 is allowed only when that condition holds. Otherwise the
							// draw is repeated until it lands on 30, 32 or 33.
							while (!critere_selection && select3 == 31)
								select3 = Partie_Memoire.random.Next(30, 34);

							info.Titre = Localisation.GetStringFromResources("INJURY_INFO_MONTHS_NB_" + select3 + genre).Replace("#j1", joueurInjured.EtatCivil.NomCourt).Replace("#nb", nb.ToString()).Replace("#injury", blessure.BlessureObjet.NomBlessure);
						}
					}
				break;
			}
		}

		private static string GetDetailsHommeDuMatch(Joueur joueur, StatistiquesJoueur statsMVP, Equipe equipe_gauche, Equipe equipe_droite)
		{
			// Builds the MVP subtitle from the full name, the team in parentheses, a scoring
			// phrase and optional rebound, assist and steal counts.
			string genre = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

			StringBuilder infos = new StringBuilder();
			try
			{
				infos.Append(joueur.EtatCivil.NomComplet);
				// The team label is added only when the stats' team matches one of the two sides.
				// Otherwise it is left out.
				if (statsMVP.IdEquipe == equipe_gauche.IdEquipe)
				{
					infos.Append(" (" + equipe_gauche.NomCourtEquipe + ") ");
				}
				else if (statsMVP.IdEquipe == equipe_droite.IdEquipe)
				{
					infos.Append(" (" + equipe_droite.NomCourtEquipe + ") ");
				}
				// A two-point rate above 50 gives the detailed scoring text. Failing that, a
				// three-point rate above 45 with more than 3 made threes gives the three-point
				// text. Otherwise only the points are shown. Placeholders are replaced from #nb4
				// down to #nb because #nb is a prefix of the others. Replacing #nb first would
				// turn #nb4 into the points value followed by 4.
				if (statsMVP._Pourcentage2pts > 50)
					infos.Append(Localisation.GetStringFromResources("STATS_POINTS_ABREV").Replace("#nb4", statsMVP._Pourcentage2pts.ToString()).Replace("#nb3", statsMVP.TirsTentes.ToString()).Replace("#nb2", statsMVP.TirsReussis.ToString()).Replace("#nb", statsMVP.Points.ToString()));
				else if (statsMVP._Pourcentage3pts > 45 && statsMVP.TroisPtsReussi > 3)
					infos.Append(Localisation.GetStringFromResources("STATS_POINTS_ABREV_3PTS").Replace("#nb4", statsMVP._Pourcentage3pts.ToString()).Replace("#nb3", statsMVP.TroisPtsTente.ToString()).Replace("#nb2", statsMVP.TroisPtsReussi.ToString()).Replace("#nb", statsMVP.Points.ToString()));
				else
					infos.Append(statsMVP.Points + " " + Localisation.GetStringFromResources("STATS_POINTS").ToLower());

				// Each extra stat is added only past its threshold: 5 rebounds, 5 assists or 3
				// steals. Each is written as ", count label" with the label lowercased.
				if (statsMVP.Rebonds >= 5)
					infos.Append(", " + statsMVP.Rebonds + " " + Localisation.GetStringFromResources("STAT_REBOND").ToLower());
				if (statsMVP.PassesDecisives >= 5)
					infos.Append(", " + statsMVP.PassesDecisives + " " + Localisation.GetStringFromResources("CARRIERE_T_9").ToLower());
				if (statsMVP.Interceptions >= 3)
					infos.Append(", " + statsMVP.Interceptions + " " + Localisation.GetStringFromResources("CARRIERE_T_8").ToLower());
			}
			catch(Exception e)
			{
				// On error the exception is logged and whatever was appended so far is returned,
				// so the subtitle may be partial.
				Monitoring.Exception(e, "SimulationInformations_SVC > " + MethodInfoHelper.GetCurrentMethod("GetDetailsHommeDuMatch"));
			}
			return infos.ToString();
		}

		/// <summary>
		/// Static state kept across calls. The start value 255 matches no type in the weighted
		/// list, so the first call may return any type. After a success it holds the type just
		/// returned.
		/// </summary>
		static byte _typeDerniereStatAffichee = 255;
		public static SimulationInformation ChercherUneStatistiqueAAfficher()
		{
			SimulationInformation uneInformation = null;

			try
			{
				// This team list feeds both the team weighting and the percentage queries in cases
				// 16 to 19.
				List<EquipeClub> equipes = EquipesClubs_SVC.RechercherToutesLesEquipes(100, true, true);

				// Each list repeats an entry once per unit of weight, so a uniform random index
				// gives a weighted draw.
				List<byte> priorite_types_stats = DeterminerLaPrioriteDesTypesDeStat();
				List<int> priorite_competitions = DeterminerLaPrioriteDesCompetitions();
				List<int> priorite_equipes = DeterminerLaPrioriteDesEquipes(equipes);

				bool typeOk = false;
				int indexTentativeType = 0;
				// At most 20 attempts that reached the switch are allowed. A draw equal to the
				// last returned type skips the switch and is not counted.
				while (!typeOk && indexTentativeType < 20)
				{
					// determiner le type en fct des priorités
					byte typeStat = priorite_types_stats[Partie_Memoire.random.Next(0, priorite_types_stats.Count)];

					// Each case sets its own priority: 9 for the player statistics, 10 for the
					// titles case.
					byte priorite = 0xFF;
					object objetAffiche = null;
					// Returning the same statistic type twice in a row is avoided here.
					if (typeStat != _typeDerniereStatAffichee)
					{
						string text = string.Empty;
						switch (typeStat)
						{
							case 0:
								if (priorite_equipes.Count > 0)
								{
									priorite = 9;
									int idEquipe = priorite_equipes[Partie_Memoire.random.Next(0, priorite_equipes.Count)];
									// Among the team's totals, only the row with IdCompetition 0
									// and IdPhase 0xFF is used. Its NbPoints list is read as
									// (player id, value) pairs, with the first pair taken as the
									// leader.
									TotauxStatistiquesEquipe stats = Records_Equipes_SVC.RechercherLesTotauxDUneEquipe(idEquipe, null, 1).Where(u => u.IdCompetition == 0 && u.IdPhase == 0xFF).FirstOrDefault();
									// The leader is reported only above 1000 points. Otherwise the
									// text stays empty and the attempt fails.
									if (stats != null && stats.NbPoints != null && stats.NbPoints.Count > 0 && stats.NbPoints[0].Item2 > 1000)
									{
										Joueur j = Joueurs_SVC.RechercherJoueurParId(stats.NbPoints[0].Item1);
										string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
										text = Localisation.GetStringFromResources("SIMULATION_STAT_0_0" + genre).Replace("#nb", stats.NbPoints[0].Item2.ToString()).Replace("#j1", j.EtatCivil.NomComplet).Replace("#t1", Equipes_SVC.RechercherEquipeParId(idEquipe).NomCourtEquipe);
										objetAffiche = j;
									}
								}
								break;
							case 1:
								if (priorite_competitions.Count > 0)
								{
									priorite = 9;
									int idComp = priorite_competitions[Partie_Memoire.random.Next(0, priorite_competitions.Count)];
									// For a competition, the row with IdPhase 0xFF is taken. The
									// per-phase cases below use the row of one phase instead.
									TotauxStatistiquesCompetition stats = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(idComp, null, 1).Where(u => u.IdPhase == 0xFF).FirstOrDefault();
									if (stats != null && stats.NbPoints != null && stats.NbPoints.Count > 0 && stats.NbPoints[0].Item2 > 1000)
									{
										Joueur j = Joueurs_SVC.RechercherJoueurParId(stats.NbPoints[0].Item1);
										string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
										text = Localisation.GetStringFromResources("SIMULATION_STAT_1_0" + genre).Replace("#nb", stats.NbPoints[0].Item2.ToString()).Replace("#j1", j.EtatCivil.NomComplet).Replace("#c1", Competitions_SVC.RechercherCompetitionParId(idComp).NomCompetition);
										objetAffiche = j;
									}
								}
								break;
							case 2:
								if (priorite_competitions.Count > 0)
								{
									priorite = 9;
									int idComp = priorite_competitions[Partie_Memoire.random.Next(0, priorite_competitions.Count)];
									Competition compet = Competitions_SVC.RechercherCompetitionParId(idComp);
									// The phase-level stat is tried only for competitions with
									// more than one phase.
									if (compet.Regles.ListePhases.Count > 1)
									{
										// Later phases carry more weight in this draw. The number
										// drawn is a phase's Ordre, which
										// RechercherPhaseDepuisIndex turns back into a phase.
										List<byte> phase_possibles = DeterminerLesPhasesPossiblesParPriorite(compet);
										byte numphase = phase_possibles[Partie_Memoire.random.Next(0, phase_possibles.Count)];
										PhaseCompetition phaseObjet = compet.Regles.RechercherPhaseDepuisIndex(numphase);
										TotauxStatistiquesCompetition stats = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(idComp, null, 1).Where(u => u.IdPhase == phaseObjet.Id).FirstOrDefault();
										if (stats != null && stats.NbPoints != null && stats.NbPoints.Count > 0 && stats.NbPoints[0].Item2 > 1000)
										{
											Joueur j = Joueurs_SVC.RechercherJoueurParId(stats.NbPoints[0].Item1);
											string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
											// The same resource key as the competition case is
											// reused, with "competition - phase name" in #c1.
											text = Localisation.GetStringFromResources("SIMULATION_STAT_1_0" + genre).Replace("#nb", stats.NbPoints[0].Item2.ToString()).Replace("#j1", j.EtatCivil.NomComplet).Replace("#c1", compet.NomCompetition + " - " + Phases_SVC.RechercherNomDelaPhase(compet, phaseObjet.Id,false));
											objetAffiche = j;
										}
									}
								}
								break;
							//hisotrique déjà rencontre  -----------------------------------------------------------------
							case 3:
								if (priorite_competitions.Count > 0)
								{
									priorite = 9;
									int idComp = priorite_competitions[Partie_Memoire.random.Next(0, priorite_competitions.Count)];
									// Here 15 is passed instead of 1, and the loop below reads
									// entries after the first.
									TotauxStatistiquesCompetition stats = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(idComp, null, 15).Where(u => u.IdPhase == 0xFF).FirstOrDefault();
									// This record message applies only when the all-time leader is
									// retired (Retraite == 1).
									if (stats != null && stats.NbPoints != null && stats.NbPoints.Count > 0 && Joueurs_SVC.RechercherJoueurParId(stats.NbPoints[0].Item1).EtatCivil.Retraite == 1)
									{
										// Starting at index 1, it finds the first player who is
										// still active (Retraite == 0) with more than 500 points,
										// then stops. If none qualifies, the text stays empty.
										for (int i = 1; i < stats.NbPoints.Count; i++)
										{
											Joueur j = Joueurs_SVC.RechercherJoueurParId(stats.NbPoints[i].Item1);
											if (j != null && j.EtatCivil.Retraite == 0 && stats.NbPoints[i].Item2 > 500)
											{
												objetAffiche = j;
												string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
												text = Localisation.GetStringFromResources("SIMULATION_STAT_3_0" + genre).Replace("#nb", stats.NbPoints[i].Item2.ToString()).Replace("#j1", j.EtatCivil.NomComplet).Replace("#c1", Competitions_SVC.RechercherCompetitionParId(idComp).NomCompetition);
												break;
											}
										}
									}
								}
								break;
							case 4:
								if (priorite_equipes.Count > 0)
								{
									priorite = 9;
									int idEquipe = priorite_equipes[Partie_Memoire.random.Next(0, priorite_equipes.Count)];
									// Same retired-leader logic as case 3, using the team's totals
									// with IdCompetition 0 and IdPhase 0xFF.
									TotauxStatistiquesEquipe stats = Records_Equipes_SVC.RechercherLesTotauxDUneEquipe(idEquipe,null,15).Where(u => u.IdCompetition == 0 && u.IdPhase == 0xFF).FirstOrDefault();
									if (stats != null && stats.NbPoints != null && stats.NbPoints.Count > 0 && Joueurs_SVC.RechercherJoueurParId(stats.NbPoints[0].Item1).EtatCivil.Retraite == 1)
									{
										for (int i = 1; i < stats.NbPoints.Count; i++)
										{
											Joueur j = Joueurs_SVC.RechercherJoueurParId(stats.NbPoints[i].Item1);
											if (j != null && j.EtatCivil.Retraite == 0 && stats.NbPoints[i].Item2 > 500)
											{
												objetAffiche = j;
												string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
												text = Localisation.GetStringFromResources("SIMULATION_STAT_4_0" + genre).Replace("#nb", stats.NbPoints[i].Item2.ToString()).Replace("#j1", j.EtatCivil.NomComplet).Replace("#t1", Equipes_SVC.RechercherEquipeParId(idEquipe).NomCourtEquipe);
												break;
											}
										}
									}
								}
								break;
							//rebonds -----------------------------------------------------------------
							case 5:
								if (priorite_equipes.Count > 0)
								{
									priorite = 9;
									int idEquipe = priorite_equipes[Partie_Memoire.random.Next(0, priorite_equipes.Count)];
									TotauxStatistiquesEquipe stats = Records_Equipes_SVC.RechercherLesTotauxDUneEquipe(idEquipe, null, 1).Where(u => u.IdCompetition == 0 && u.IdPhase == 0xFF).FirstOrDefault();
									// Rebound and assist leaders need more than 500.
									if (stats != null && stats.NbRebonds != null && stats.NbRebonds.Count > 0 && stats.NbRebonds[0].Item2 > 500)
									{
										Joueur j = Joueurs_SVC.RechercherJoueurParId(stats.NbRebonds[0].Item1);
										objetAffiche = j;
										string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
										text = Localisation.GetStringFromResources("SIMULATION_STAT_5_0" + genre).Replace("#nb", stats.NbRebonds[0].Item2.ToString()).Replace("#j1", j.EtatCivil.NomComplet).Replace("#t1", Equipes_SVC.RechercherEquipeParId(idEquipe).NomCourtEquipe);
									}
								}
								break;
							case 6:
								if (priorite_competitions.Count > 0)
								{
									priorite = 9;
									int idComp = priorite_competitions[Partie_Memoire.random.Next(0, priorite_competitions.Count)];
									TotauxStatistiquesCompetition stats = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(idComp, null, 1).Where(u => u.IdPhase == 0xFF).FirstOrDefault();
									if (stats != null && stats.NbRebonds != null && stats.NbRebonds.Count > 0 && stats.NbRebonds[0].Item2 > 500)
									{
										Joueur j = Joueurs_SVC.RechercherJoueurParId(stats.NbRebonds[0].Item1);
										objetAffiche = j;
										string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
										text = Localisation.GetStringFromResources("SIMULATION_STAT_6_0" + genre).Replace("#nb", stats.NbRebonds[0].Item2.ToString()).Replace("#j1", j.EtatCivil.NomComplet).Replace("#c1", Competitions_SVC.RechercherCompetitionParId(idComp).NomCompetition);
									}
								}
								break;
							//passes -----------------------------------------------------------------
							case 7:
								if (priorite_equipes.Count > 0)
								{
									priorite = 9;
									int idEquipe = priorite_equipes[Partie_Memoire.random.Next(0, priorite_equipes.Count)];
									TotauxStatistiquesEquipe stats = Records_Equipes_SVC.RechercherLesTotauxDUneEquipe(idEquipe, null, 1).Where(u => u.IdCompetition == 0 && u.IdPhase == 0xFF).FirstOrDefault();
									if (stats != null && stats.NbPasses != null && stats.NbPasses.Count > 0 && stats.NbPasses[0].Item2 > 500)
									{
										Joueur j = Joueurs_SVC.RechercherJoueurParId(stats.NbPasses[0].Item1);
										objetAffiche = j;
										string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
										text = Localisation.GetStringFromResources("SIMULATION_STAT_7_0" + genre).Replace("#nb", stats.NbPasses[0].Item2.ToString()).Replace("#j1", j.EtatCivil.NomComplet).Replace("#t1", Equipes_SVC.RechercherEquipeParId(idEquipe).NomCourtEquipe);
									}
								}
								break;
							case 8:
								if (priorite_competitions.Count > 0)
								{
									priorite = 9;
									int idComp = priorite_competitions[Partie_Memoire.random.Next(0, priorite_competitions.Count)];
									TotauxStatistiquesCompetition stats = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(idComp, null, 1).Where(u => u.IdPhase == 0xFF).FirstOrDefault();
									if (stats != null && stats.NbPasses != null && stats.NbPasses.Count > 0 && stats.NbPasses[0].Item2 > 500)
									{
										Joueur j = Joueurs_SVC.RechercherJoueurParId(stats.NbPasses[0].Item1);
										objetAffiche = j;
										string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
										text = Localisation.GetStringFromResources("SIMULATION_STAT_8_0" + genre).Replace("#nb", stats.NbPasses[0].Item2.ToString()).Replace("#j1", j.EtatCivil.NomComplet).Replace("#c1", Competitions_SVC.RechercherCompetitionParId(idComp).NomCompetition);
									}
								}
								break;
							//matchs joues -----------------------------------------------------------------
							case 9:
								if (priorite_equipes.Count > 0)
								{
									priorite = 9;
									int idEquipe = priorite_equipes[Partie_Memoire.random.Next(0, priorite_equipes.Count)];
									TotauxStatistiquesEquipe stats = Records_Equipes_SVC.RechercherLesTotauxDUneEquipe(idEquipe, null, 1).Where(u => u.IdCompetition == 0 && u.IdPhase == 0xFF).FirstOrDefault();
									// Games-played leaders need more than 500 at team level.
									if (stats != null && stats.MatchsJoues != null && stats.MatchsJoues.Count > 0 && stats.MatchsJoues[0].Item2 > 500)
									{
										Joueur j = Joueurs_SVC.RechercherJoueurParId(stats.MatchsJoues[0].Item1);
										objetAffiche = j;
										string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
										text = Localisation.GetStringFromResources("SIMULATION_STAT_9_0" + genre).Replace("#nb", stats.MatchsJoues[0].Item2.ToString()).Replace("#j1", j.EtatCivil.NomComplet).Replace("#t1", Equipes_SVC.RechercherEquipeParId(idEquipe).NomCourtEquipe);
									}
								}
								break;
							case 10:
								if (priorite_competitions.Count > 0)
								{
									priorite = 9;
									int idComp = priorite_competitions[Partie_Memoire.random.Next(0, priorite_competitions.Count)];
									TotauxStatistiquesCompetition stats = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(idComp, null, 1).Where(u => u.IdPhase == 0xFF).FirstOrDefault();
									// At competition and phase level, the games-played threshold
									// is 200 instead of 500.
									if (stats != null && stats.MatchsJoues != null && stats.MatchsJoues.Count > 0 && stats.MatchsJoues[0].Item2 > 200)
									{
										Joueur j = Joueurs_SVC.RechercherJoueurParId(stats.MatchsJoues[0].Item1);
										objetAffiche = j;
										string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
										text = Localisation.GetStringFromResources("SIMULATION_STAT_10_0" + genre).Replace("#nb", stats.MatchsJoues[0].Item2.ToString()).Replace("#j1", j.EtatCivil.NomComplet).Replace("#c1", Competitions_SVC.RechercherCompetitionParId(idComp).NomCompetition);
									}
								}
								break;
							case 11:
								if (priorite_competitions.Count > 0)
								{
									priorite = 9;
									int idComp = priorite_competitions[Partie_Memoire.random.Next(0, priorite_competitions.Count)];
									Competition compet = Competitions_SVC.RechercherCompetitionParId(idComp);
									if (compet.Regles.ListePhases.Count > 1)
									{
										List<byte> phase_possibles = DeterminerLesPhasesPossiblesParPriorite(compet);
										byte numphase = phase_possibles[Partie_Memoire.random.Next(0, phase_possibles.Count)];
										PhaseCompetition phaseObjet = compet.Regles.RechercherPhaseDepuisIndex(numphase);
										TotauxStatistiquesCompetition stats = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(idComp, null, 1).Where(u => u.IdPhase == phaseObjet.Id).FirstOrDefault();
										if (stats != null && stats.MatchsJoues != null && stats.MatchsJoues.Count > 0 && stats.MatchsJoues[0].Item2 > 200)
										{
											Joueur j = Joueurs_SVC.RechercherJoueurParId(stats.MatchsJoues[0].Item1);
											objetAffiche = j;
											string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
											// The competition games-played resource key is reused,
											// with the phase name added to #c1.
											text = Localisation.GetStringFromResources("SIMULATION_STAT_10_0" + genre).Replace("#nb", stats.MatchsJoues[0].Item2.ToString()).Replace("#j1", j.EtatCivil.NomComplet).Replace("#c1", compet.NomCompetition + " - " + Phases_SVC.RechercherNomDelaPhase(compet, phaseObjet.Id,false));
										}
									}
								}
								break;
							//valeurs ACQUIS -----------------------------------------------------------------
							case 12:
							// These types produce no text, so a draw of one of them would end as a
							// failed attempt.
							case 13:
							case 14:
							case 15:
								break;
							//moyennes -----------------------------------------------------------------
							case 16:
								priorite = 9;
								// One player is picked at random from the query result. If the
								// result is empty, no text is made.
								List<TupleStatJoueurDouble> retour = Statistiques_DAO.RechercherTousLesJoueursEnFonctionDeLeurMoyenneA3Pts(40, equipes, 25, false);
								if (retour.Count > 0)
								{
									TupleStatJoueurDouble choisi = retour[Partie_Memoire.random.Next(0, retour.Count)];
									Joueur j = Joueurs_SVC.RechercherJoueurParId(choisi.Item1);
									objetAffiche = j;
									string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
									// Math.Round on a double rounds halves to even, so 42.5 prints
									// as "42 %" and 43.5 as "44 %".
									text = Localisation.GetStringFromResources("SIMULATION_STAT_16_0" + genre).Replace("#nb", Math.Round(choisi.Item2) + " %").Replace("#j1", j.EtatCivil.NomComplet);
								}
								break;
							case 17:
								priorite = 9;
								List<TupleStatJoueurDouble> retour2 = Statistiques_DAO.RechercherTousLesJoueursEnFonctionDeLeurMoyenneAuxLF(85, equipes, 40, false);
								if (retour2.Count > 0)
								{
									TupleStatJoueurDouble choisi = retour2[Partie_Memoire.random.Next(0, retour2.Count)];
									Joueur j = Joueurs_SVC.RechercherJoueurParId(choisi.Item1);
									objetAffiche = j;
									string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
									text = Localisation.GetStringFromResources("SIMULATION_STAT_17_0" + genre).Replace("#nb", Math.Round(choisi.Item2) + " %").Replace("#j1", j.EtatCivil.NomComplet);
								}
							break;
							case 18:
								priorite = 9;
								List<TupleStatJoueurDouble> retour3 = Statistiques_DAO.RechercherTousLesJoueursEnFonctionDeLeurMoyenneAuxTirs(55, equipes, 40, false);
								if (retour3.Count > 0)
								{
									TupleStatJoueurDouble choisi = retour3[Partie_Memoire.random.Next(0, retour3.Count)];
									Joueur j = Joueurs_SVC.RechercherJoueurParId(choisi.Item1);
									objetAffiche = j;
									string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
									text = Localisation.GetStringFromResources("SIMULATION_STAT_18_0" + genre).Replace("#nb", Math.Round(choisi.Item2) + " %").Replace("#j1", j.EtatCivil.NomComplet);
								}
							break;
							case 19:
								priorite = 9;
								List<TupleStatJoueurDouble> retour4 = Statistiques_DAO.RechercherTousLesJoueursEnFonctionDeLeurMoyenneAuxLF(55, equipes, 40, true);
								if (retour4.Count > 0)
								{
									TupleStatJoueurDouble choisi = retour4[Partie_Memoire.random.Next(0, retour4.Count)];
									Joueur j = Joueurs_SVC.RechercherJoueurParId(choisi.Item1);
									objetAffiche = j;
									string genre = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
									text = Localisation.GetStringFromResources("SIMULATION_STAT_19_0" + genre).Replace("#nb", Math.Round(choisi.Item2) + " %").Replace("#j1", j.EtatCivil.NomComplet);
								}
							break;
							//titres
							case 20:
								// Titles use priority 10, the highest slot that
								// RechercherInformationAAfficher serves.
								priorite = 10;
								int idComp_ = priorite_competitions[Partie_Memoire.random.Next(0, priorite_competitions.Count)];
								Competition competi = Competitions_SVC.RechercherCompetitionParId(idComp_);
								Tuple<int, int> equipePlusTitree = Trophee_SVC.RechercherLEquipeLaPlusTitreeDeLaCompetition(competi.Id);
								// The tuple is (team id, title count). A team is reported only
								// with a positive id and at least 3 titles.
								if (equipePlusTitree != null && equipePlusTitree.Item1 > 0 && equipePlusTitree.Item2 > 2)
								{
									Equipe uneEquipe = Equipes_SVC.RechercherEquipeParId(equipePlusTitree.Item1);
									text = Localisation.GetStringFromResources("SIMULATION_STAT_20_0").Replace("#nb", equipePlusTitree.Item2.ToString()).Replace("#c1", competi.NomCompetition).Replace("#t1", uneEquipe.NomCourtEquipe);
									objetAffiche = uneEquipe;
								}
							break;
						}

						// Only a non-empty text makes the result. Recording the type here is what
						// the repeat check at the top of the loop compares against.
						if (text.Length > 0)
						{
							uneInformation = new SimulationInformation(priorite, typeStat, objetAffiche, 10);
							uneInformation.Titre = text;
							_typeDerniereStatAffichee = typeStat;
							typeOk = true;
						}
						// Every pass through the switch counts as one attempt, whether or not it
						// made text.
						indexTentativeType++;
					}
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, "SimulationInformations_SVC > " + MethodInfoHelper.GetCurrentMethod("ChercherUneStatistiqueAAfficher"));
			}
			return uneInformation;
		}

		private static List<byte> DeterminerLesPhasesPossiblesParPriorite(Competition competition)
		{
			List<byte> retour = new List<byte>();
			// The weight grows with the phase's position in ListePhases. Phase 0 is added once,
			// phase 1 twice, and phase 2 and every later phase three times. For example, four
			// phases give 1 + 2 + 3 + 3 = 9 entries.
			for(int i=0; i < competition.Regles.ListePhases.Count; i++)
			{
				switch (i)
				{
					case 0:
					retour.Add(competition.Regles.ListePhases[i].Ordre);
					break;
					case 1:
					retour.Add(competition.Regles.ListePhases[i].Ordre);
					retour.Add(competition.Regles.ListePhases[i].Ordre);
					break;
					case 2:
					retour.Add(competition.Regles.ListePhases[i].Ordre);
					retour.Add(competition.Regles.ListePhases[i].Ordre);
					retour.Add(competition.Regles.ListePhases[i].Ordre);
					break;
					case 3:
					default:
					retour.Add(competition.Regles.ListePhases[i].Ordre);
					retour.Add(competition.Regles.ListePhases[i].Ordre);
					retour.Add(competition.Regles.ListePhases[i].Ordre);
					break;
				}
			}
			return retour;
		}

		private static List<byte> DeterminerLaPrioriteDesTypesDeStat()
		{
			// The weight of a type is its number of entries, out of 35 in total. Types 1, 2, 3, 6,
			// 8, 10, 11 and 20 appear once each, type 0 four times, type 4 twice, and types 5, 7,
			// 9, 16, 17, 18 and 19 three times each. For example, type 0 is drawn with probability
			// 4/35.
			List<byte> priorite_types_stats = new List<byte>();
			priorite_types_stats.Add(1);	//les points pour une competition
			priorite_types_stats.Add(2);	//les points pour une phase de competition
			priorite_types_stats.Add(3);	//historique des points pour une competition

			priorite_types_stats.Add(6);	//les rebonds pour une competition
			priorite_types_stats.Add(8);	//les passes pour une competition

			priorite_types_stats.Add(10);	//nbMatchsJoues pour une competition
			priorite_types_stats.Add(11);	//nbMatchsJoues pour une phase de competition

			priorite_types_stats.Add(20);	//titres

			priorite_types_stats.Add(0);	//les points pour une equipe 
			priorite_types_stats.Add(0);	//les points pour une equipe
			priorite_types_stats.Add(0);	//les points pour une equipe
			priorite_types_stats.Add(4);	//historique des points pour une equipe
			priorite_types_stats.Add(4);	//historique des points pour une equipe
			priorite_types_stats.Add(5);	//les rebonds pour une equipe
			priorite_types_stats.Add(5);	//les rebonds pour une equipe
			priorite_types_stats.Add(5);	//les rebonds pour une equipe
			priorite_types_stats.Add(0);	//les points pour une equipe 
			priorite_types_stats.Add(7);	//les passes pour une equipe 
			priorite_types_stats.Add(7);	//les passes pour une equipe 
			priorite_types_stats.Add(7);	//les passes pour une equipe 
			priorite_types_stats.Add(9);	//nb matchs joues par une equipe 
			priorite_types_stats.Add(9);	//nb matchs joues par une equipe 
			priorite_types_stats.Add(9);	//nb matchs joues par une equipe

			priorite_types_stats.Add(17);	//Moy par Lancers Francs
			priorite_types_stats.Add(17);	//Moy par Lancers Francs
			priorite_types_stats.Add(17);	//Moy par Lancers Francs
			priorite_types_stats.Add(16);	//Moy par 3 Points
			priorite_types_stats.Add(16);	//Moy par 3 Points
			priorite_types_stats.Add(16);	//Moy par 3 Points
			priorite_types_stats.Add(18);	//Moy par Tirs
			priorite_types_stats.Add(18);	//Moy par Tirs
			priorite_types_stats.Add(18);	//Moy par Tirs
			priorite_types_stats.Add(19);	//Moy par Lancers Francs
			priorite_types_stats.Add(19);	//Moy par Lancers Francs
			priorite_types_stats.Add(19);	//Moy par Lancers Francs

			return priorite_types_stats;
		}

		private static List<int> DeterminerLaPrioriteDesCompetitions()
		{
			List<int> priorite_competitions = new List<int>();

			// Each competition is weighted by how many times its Id is added.
			List<Competition> competitions = Competitions_SVC.RechercherToutesLesCompetitions(true).ToList();
			for (int i = 0; i < competitions.Count; i++)
			{

				// Friendly competitions get no entries, so they are never drawn.
				if (competitions[i].TypeCompetition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
				{

				}
				else if (competitions[i] is CompetitionInternationale)
				{
					// International competitions get one entry whatever their reputation.
					priorite_competitions.Add(competitions[i].Id);
				}
				else
				{
					// Other competitions are weighted by reputation: 100 gives 10 entries, 80–99
					// gives 6, 60–79 gives 4, 30–79 below 60 gives 2, and below 30 gives 1. For
					// example, a league at 85 is drawn 6 times as often as one at 20.
					if (competitions[i].Reputation == 100)
					{
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
					}
					else if (competitions[i].Reputation >= 80)
					{
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
					}
					else if (competitions[i].Reputation >= 60)
					{
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
					}
					else if (competitions[i].Reputation >= 30)
					{
						priorite_competitions.Add(competitions[i].Id);
						priorite_competitions.Add(competitions[i].Id);
					}
					else
					{
						priorite_competitions.Add(competitions[i].Id);
					}
				}

			}

			return priorite_competitions;
		}

		private static List<int> DeterminerLaPrioriteDesEquipes(List<EquipeClub> equipes)
		{
			List<int> priorite_equipes = new List<int>();

			// Teams are grouped by league, so each league is looked up once and not once per team.
			var listeEqsParChamp = equipes.GroupBy(u => u.ChampionnatId).Select(u => new { IdCompetition = u.Key, Liste = u.ToList() }).ToList();

			for (int i = 0; i < listeEqsParChamp.Count; i++)
			{
				// A league id of 0 or below skips the lookup and leaves championnat null.
				Competition championnat = listeEqsParChamp[i].IdCompetition > 0 ? Competitions_SVC.RechercherCompetitionParId(listeEqsParChamp[i].IdCompetition) : null;
				for (int j = 0; j < listeEqsParChamp[i].Liste.Count; j++)
				{
					int idEquipe = listeEqsParChamp[i].Liste[j].IdEquipe;

					// Teams without a league get one entry. Other teams use the league's
					// reputation with the same 10/6/4/2/1 scale as the competition weighting.
					if (championnat == null)
					{
						priorite_equipes.Add(idEquipe);
					}
					else
					{
						if (championnat.Reputation == 100)
						{
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
						}
						else if (championnat.Reputation >= 80)
						{
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
						}
						else if (championnat.Reputation >= 60)
						{
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
						}
						else if (championnat.Reputation >= 30)
						{
							priorite_equipes.Add(idEquipe);
							priorite_equipes.Add(idEquipe);
						}
						else
						{
							priorite_equipes.Add(idEquipe);
						}
					}

				}
			}

			return priorite_equipes;
		}


	}
}
