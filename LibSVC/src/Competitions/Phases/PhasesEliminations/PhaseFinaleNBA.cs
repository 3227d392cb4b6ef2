/*
 * Builds and scores a best-of-seven final playoff series between two teams. CreerCalendrierPhase
 * forwards the marker 150 to CreerCalendrierTourSuivant, which then runs CreerFinaleNBA. That
 * method resolves the two qualified teams from the brackets at match index 0, gives home court to
 * the better-ranked one, and schedules seven games on Tuesdays, Thursdays or Saturdays. It
 * persists each game with a playoff correspondence row and registers check and end-of-phase
 * events. RetournerLeClassementFinalDeLaPhase later counts the wins in the recorded results and
 * appends the winner, then the loser. Each public method logs exceptions through Monitoring and
 * does not rethrow them.
 */
using System.Linq;

namespace LibSVC.Competitions.Phases.PhasesEliminations
{
    public class PhaseFinaleNBA :
    PhasePlayoffs
    {
        /// <summary>
        /// All phase state, including _listeBrackets, _ordre, _id and _nombreEquipesTotal, is
        /// loaded by the base constructor from the given reader row.
        /// </summary>
        public PhaseFinaleNBA(System.Data.SQLite.SQLiteDataReader r) : base(r)
        {
        }

        /// <summary>
        /// Generates the whole final in one pass: it creates all seven games up front rather than
        /// round by round, then marks the competition's progress as this phase's order.
        /// </summary>
        public void CreerFinaleNBA(LibMETIER.Competitions.Competition competition)
        {
            try
            {
                // Creation du calendrier de la Finale
                short annee = Calculs.GetAnneeDebut();

                System.DateTime date_max = new System.DateTime();
                // The round number is derived from the total team count. It is stored on every
                // game, correspondence row and check event created below.
                byte tour = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherTourEnFonctionDuNombreDEquipe(_nombreEquipesTotal);

                // The phase one position before this one in the competition rules supplies the
                // context for resolving the qualified teams and for reading their rankings.
                LibMETIER.Competitions.Phases.PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
                // Scheduling starts the day after the current in-game date, so no game can fall on
                // today.
                System.DateTime date_debut_calendrier = LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.AddDays(1);

                byte nb_tour_max = Competitions_SVC.RechercherAvancementDeLaCompetition(competition.Id);
                const int nb_matchs_max = 7;

                // Determiner Date Match
                LibBDD.DatabaseInfos databaseInfos = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                System.Collections.Generic.List<int> jours_indisponibles = new System.Collections.Generic.List<int>();
                // The date helper is applied to each game after the weekday search and can change
                // its DateDuMatch. That is why date_max and the event dates read match.DateDuMatch
                // rather than the weekday found here.
                LibSVC.Calendriers.DeterminerDateMatch determinerDateMatch = new LibSVC.Calendriers.
                    DeterminerDateMatch(jours_indisponibles, -3, 7, true);

                // Recherche des deux équipes opposees
                System.Collections.Generic.List<LibMETIER.Competitions.Phases.CompetitionBracket> liste = _listeBrackets.Where(u => u.IndexMatch == 0).OrderBy(u => u.Id).ToList();

                // Games are created only when exactly two brackets have IndexMatch 0. Otherwise
                // the end-of-phase event below is still added, dated two days after the default
                // DateTime, and progress is still updated.
                if (liste != null && liste.Count == 2)
                {
                    // Each lookup receives its own empty list, so nothing is shared between the
                    // two resolutions.
                    int id_eq1 = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, liste[0], phase, annee, new System.Collections.Generic.List<int>());
                    int id_eq2 = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, liste[1], phase, annee, new System.Collections.Generic.List<int>());

                    LibMETIER.Equipes.Clubs.EquipeClub eq1 = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(id_eq1);
                    LibMETIER.Equipes.Clubs.EquipeClub eq2 = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(id_eq2);

                    Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, id_eq1);
                    Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, id_eq2);

                    System.DateTime date_calendrier = date_debut_calendrier;

                    //Determiner qui a l'avantage du terrain
                    int rg_eq_A = LibSVC.Classements.Classements_SVC.RechercherClassementEquipe(phase, id_eq1, annee);
                    int rg_eq_B = LibSVC.Classements.Classements_SVC.RechercherClassementEquipe(phase, id_eq2, annee);

                    int final_id_1 = 0;
                    int final_id_2 = 0;
                    int final_id_inv_1 = 0;
                    int final_id_inv_2 = 0;

                    // A lower ranking number wins home court. Example: ranks 2 and 5 give eq1
                    // games 1, 2, 5 and 7. An equal ranking falls to the else branch and gives eq2
                    // home court.
                    if (rg_eq_A < rg_eq_B)
                    {
                        final_id_1 = id_eq1;
                        final_id_2 = id_eq2;

                        final_id_inv_1 = id_eq2;
                        final_id_inv_2 = id_eq1;
                    }
                    else
                    {
                        final_id_1 = id_eq2;
                        final_id_2 = id_eq1;

                        final_id_inv_1 = id_eq1;
                        final_id_inv_2 = id_eq2;
                    }

                    for (int i = 1; i <= nb_matchs_max; i++)
                    {
                        int home = final_id_1;
                        int away = final_id_2;

                        // Games 3, 4 and 6 swap the sides, producing a 2-2-1-1-1 home pattern for
                        // the better-ranked team.
                        if (i == 3 || i == 4 || i == 6)
                        {
                            home = final_id_inv_1;
                            away = final_id_inv_2;
                        }

                        // The home club object is needed only for its arena id. It defaults to eq2
                        // and switches to eq1 when eq1 hosts.
                        LibMETIER.Equipes.Clubs.EquipeClub home_team = eq2;

                        if (home == eq1.IdEquipe)
                            home_team = eq1;

                        // Advances to the next Tuesday, Thursday or Saturday. Example: starting on
                        // a Monday gives Tuesday, and the next search starts Wednesday and lands
                        // on Thursday; a search starting on Sunday lands on Tuesday.
                        while (!(date_calendrier.DayOfWeek == System.DayOfWeek.Tuesday || date_calendrier.DayOfWeek == System.DayOfWeek.Thursday || date_calendrier.DayOfWeek == System.DayOfWeek.Saturday))
                        {
                            date_calendrier = date_calendrier.AddDays(1);
                        }

                        System.DateTime date_du_match = date_calendrier;

                        LibMETIER.Calendrier.CalendrierMatch match = new LibMETIER.Calendrier.
                        CalendrierMatch(_idCompetition, home, away, home_team.IdSalle, date_du_match, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, tour, 0, _id, 0);
                        determinerDateMatch.DeterminerDateDuMatch(match);

                        // Keeps the latest game date, so the end-of-phase event can be placed
                        // after the last possible game.
                        if (date_max.CompareTo(match.DateDuMatch) < 0)
                            date_max = match.DateDuMatch;

                        LibDAO.Calendriers.Calendrier_DAO.PersisterUnMatch(match);
                        // The id is read only after persisting, and the correspondence row uses
                        // the value the match holds at that point.
                        int id_match = match.IdMatch;

                        // Links the game to this competition, round and phase, passing the game
                        // number i (1 to 7) as a byte.
                        LibSVC.Calendriers.Calendrier_SVC.AjouterPlayoffsCorrespondance(_idCompetition, id_match, (byte)i, 0, tour, annee, 0, 0, _id);

                        double moyenne_nb_tour = nb_matchs_max / 2d;

                        // With seven games the midpoint is 3.5, so games 4 to 7 each get a
                        // VerifierPlayoff event the day after they are played. Game 4 is the first
                        // at which one side can reach four wins.
                        if (i > moyenne_nb_tour && nb_matchs_max > 1)
                        {
                            System.DateTime date_evenement = match.DateDuMatch.AddDays(1);
                            Evenements_SVC.AjouterEvenement(0, date_evenement.Day, date_evenement.Month, date_evenement.Year, new LibSVC.Evenements.VerifierPlayoff(), _idCompetition, 0, tour, id_match, 0, Id, 0, 0, 1, "");
                        }

                        // The next weekday search starts the day after the weekday found for this
                        // game, not the day after the helper-adjusted date.
                        date_calendrier = date_calendrier.AddDays(1);
                    }
                }

                // Evenement de fin de competition
                date_max = date_max.AddDays(2);
                // The FinPhase event is set two days after the latest scheduled game.
                Evenements_SVC.AjouterEvenement(0, date_max.Day, date_max.Month, date_max.Year, new LibSVC.Evenements.FinPhase(), competition.Id, Id, 0, 0, 0, 0, 0, 0, 0, "");
                LibSVC.Competitions.Competitions_SVC.UpdateAvancementChampionnat(competition.Id, _ordre);

                // The connection is reset only when the connection info's second item is set. An
                // exception skips this step, because control jumps to the catch block.
                if (databaseInfos.Item2)
                    LibBDD.Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (System.Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        public override void CreerCalendrierPhase(LibMETIER.Competitions.Competition competition)
        {
            // 150 is the marker value that CreerCalendrierTourSuivant treats as the request to
            // create the final.
            CreerCalendrierTourSuivant(competition, 150, 0);
        }

        public override void CreerCalendrierTourSuivant(LibMETIER.Competitions.Competition competition, byte tour_termine, int id_conference)
        {
            try
            {
                // Any other completed round number does nothing, because the whole series is
                // created in one go.
                if (tour_termine == 150) // Creation de la finale
                    CreerFinaleNBA(competition);
            }
            catch(System.Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        public override System.Collections.Generic.List<int> RetournerLeClassementFinalDeLaPhase(System.Collections.Generic.List<int> classement)
        {
            try
            {
                LibBDD.DatabaseInfos databaseInfos = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // Only correspondence rows with round 80 and match index 0 for this competition,
                // phase and starting year are read.
                const int tour = 80;
                short annee = Calculs.GetAnneeDebut();
                int id_comp = _idCompetition;
                const int index_match = 0;
                int equipe_1 = 0;
                int equipe_2 = 0;

                //Match 1
                using (System.Data.SQLite.SQLiteCommand sqlite_cmd = new System.Data.SQLite.SQLiteCommand("SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,DYN_resultat.home_score, DYN_resultat.away_score  FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) AND DYN_resultat.id_match = DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.id_competition=@id_competition AND DYN_playoff_correspondance.id_phase = @id_phase AND DYN_playoff_correspondance.tour=@tour AND DYN_playoff_correspondance.annee=@annee AND DYN_playoff_correspondance.index_match=@index_match", databaseInfos.Item1))
                {
                    sqlite_cmd.Parameters.AddWithValue("@id_competition", id_comp);
                    sqlite_cmd.Parameters.AddWithValue("@id_phase", Id);
                    sqlite_cmd.Parameters.AddWithValue("@tour", tour);
                    sqlite_cmd.Parameters.AddWithValue("@annee", annee);
                    sqlite_cmd.Parameters.AddWithValue("@index_match", index_match);

                    using (System.Data.SQLite.SQLiteDataReader requete = sqlite_cmd.ExecuteReader())
                    {
                        int marqueEquipe1 = 0;
                        int marqueEquipe2 = 0;
                        int[] equipes = new int[2];
                        int compteur = 0;

                        while (requete.Read())
                        {
                            // Whichever row is read first fixes equipes[0] as its home team and
                            // equipes[1] as its away team. There is no ORDER BY, so this is not
                            // necessarily game 1.
                            if (compteur == 0)
                            {
                                equipes[0] = System.Convert.ToInt32(requete["equipe_home"]);
                                equipes[1] = System.Convert.ToInt32(requete["equipe_away"]);
                            }
                            int home_score = System.Convert.ToInt32(requete["home_score"]);
                            int away_score = System.Convert.ToInt32(requete["away_score"]);

                            // Credits the win by side. Example: with equipes = [A, B], a row with
                            // home B, away A and a 90-100 score goes to the else branch, where
                            // equipes[1] (B) is not the away team, so A's count rises. A tied
                            // score follows the else branch and credits the away team.
                            if (home_score > away_score)
                            {
                                if (equipes[0] == System.Convert.ToInt32(requete["equipe_home"]))
                                {
                                    marqueEquipe1++;
                                }
                                else
                                {
                                    marqueEquipe2++;
                                }
                            }
                            else
                            {
                                if (equipes[1] == System.Convert.ToInt32(requete["equipe_away"]))
                                {
                                    marqueEquipe2++;
                                }
                                else
                                {
                                    marqueEquipe1++;
                                }
                            }

                            compteur++;
                        }

                        requete.Close();

                        // Equal win counts put equipes[1] first. With no rows at all, both ids
                        // stay 0 and two zeros are appended.
                        if (marqueEquipe1 > marqueEquipe2)
                        {
                            equipe_1 = equipes[0];
                            equipe_2 = equipes[1];
                        }
                        else
                        {
                            equipe_1 = equipes[1];
                            equipe_2 = equipes[0];
                        }

                        classement.Add(equipe_1);
                        classement.Add(equipe_2);
                    }
                }

                if (databaseInfos.Item2)
                    LibBDD.Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch(System.Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            // The caller's list is mutated and returned as the same instance, and it is still
            // returned after a logged exception.
            return classement;
        }

        #region Proprietes
        /// <summary>
        /// Each text property returns a localized string from a fixed resource key. The format key
        /// is shared with the wider NBA playoff phases, while the description keys are specific to
        /// the final.
        /// </summary>
        public override string NomPhase
        {
            get { return LibLOCA.Localisation.GetStringFromResources("PLAYOFF_FINALE"); }
        }

        public override string DescriptionFormat
        {
            get { return LibLOCA.Localisation.GetStringFromResources("PHASE_NBA_PLAYOFFS_FORMAT"); }
        }

        public override string DescriptionPhase
        {
            get { return LibLOCA.Localisation.GetStringFromResources("PHASE_NBA_FINALE_DESCRIPTION"); }
        }

        public override string DescriptionQualificationDebut
        {
            get { return LibLOCA.Localisation.GetStringFromResources("PHASE_NBA_PLAYOFFS_FINALE_DEBUT"); }
        }

        public override string DescriptionQualificationFin
        {
            get { return LibLOCA.Localisation.GetStringFromResources("PHASE_NBA_PLAYOFFS_FINALE_FIN"); }
        }

        #endregion
    }
}
