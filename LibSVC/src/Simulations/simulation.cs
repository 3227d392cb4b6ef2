/*
 * Simulates calendar matches and reports on them, all through static members. routineThreadMatch
 * takes a list of matches and simulates each inside one database transaction, then recomputes
 * every ranking, while CorrigerMatchsAvant reads the still unplayed matches of the days before the
 * current date and simulates them the same way. Both refresh the shared list of competitions that
 * involve the managed teams first, because SimulerMatch reads that list to choose between full and
 * fast simulation. SimulerMatch picks the simulation depth from the competition, SimulationNormale
 * builds and stores a MatchSimule, and the competition is then flagged for a ranking update.
 * EnvoyerResumeMatch reads back the stored result and player stats of one match to send a summary
 * message.
 */
using LibBDD;
using LibDAO.Calendriers;
using LibLOCA;
using LibMEMOIRE.Championnats;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Dates;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Simule;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Nationales;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Matchs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using LibCONSTANTES.Competitions;

namespace LibSVC.Simulations
{
    /// <summary>
    /// Holds only static state, so every caller and every thread shares the same flags, counters
    /// and stopwatch.
    /// </summary>
    public class simulation
    {

        /// <summary>
        /// Prefix put in front of the method name in every exception passed to Monitoring.
        /// </summary>
        private const string nomClasse = "simulation";

        public static Thread thread1, thread2, thread3, thread4;
        public static string tempsSimulation = "";
        /// <summary>
        /// Set back to 0 by routineThreadMatch once a batch of matches has been simulated.
        /// </summary>
        public static int CalculClassements = 0;
        public static Mutex MutexMatchs = new Mutex();
        /// <summary>
        /// True while routineThreadMatch is working through its list, and set back to false after
        /// the rankings are updated.
        /// </summary>
        public static bool SimulationsEncours = false;
        public static CalendrierMatch match_equipe;

        /// <summary>
        /// Running totals filled by SimulationNormale: the summed milliseconds spent on simulated
        /// matches and how many were timed.
        /// </summary>
        private static double totalElapsed = 0;
        private static int totalGames = 0;
        private static double pointsTotal = 0;
        /// <summary>
        /// One stopwatch shared by all calls, reset and restarted around each match in
        /// SimulationNormale.
        /// </summary>
        private static Stopwatch watch = new Stopwatch();


        /// <summary>
        /// Simulation normal d'un match
        /// </summary>
        /// <param name="cm"></param>
        public static void SimulerMatch(CalendrierMatch cm)
        {
            // Chooses how deeply to simulate from the competition's TypeDeSimulation, then flags
            // the competition for a ranking update. Any exception is logged and not rethrown, so
            // one failing match does not stop a loop in the callers.
            try
            {
                // The competition is found from its id, type and country, plus the sex of the home
                // team, so the same id can resolve to a men's or women's competition.
                Competition com = Competitions_SVC.RechercherCompetitionDepuisLesParametres(cm.IdCompetition, cm.Type_competition, cm.Pays_id, Equipes_SVC.RechercherSexeEquipe(cm.EquipeHome));

                // 0 skips the match, 1 is the fast simulation and 3 the full one. 2 gives full
                // only where the managed team plays. Any other value simulates nothing, but the
                // ranking step below still runs.
                switch (com.TypeDeSimulation)
                {
                    case 0: //On ne simule pas
                        //Rien à faire
                        break;

                    case 3: //simulation normale pour le jeu complet
                        SimulationNormale(cm, 3);
                        break;

                    // Relies on the competition list set just before by routineThreadMatch or
                    // CorrigerMatchsAvant. For example, a competition of type 2 whose id is
                    // missing from that list gets the fast simulation (1).
                    case 2:
                        //On regarde si l'équipe que l'on gère est dans cette compétition
                        //Le tri est déjà fait
                        if (Simulations_MEMOIRE.ListeDesCompetitionsDansLesquellesNotreEquipeEstEngagee.Contains(com.Id))
                            SimulationNormale(cm, 3);
                        else
                            SimulationNormale(cm, 1);
                        break;

                    case 1: //Simulation rapide
                        SimulationNormale(cm, 1);
                        break;
                }

                //Si c'est un championnat, on recalcule le classement
                if (cm.IdCompetition > 0 && cm.Type_competition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                {
                    // Runs even when case 0 skipped the simulation. Friendlies and matches with no
                    // competition id never ask for a ranking or move the matchday.
                    Competitions_Memoire.DemanderAFaireLeClassement(cm.IdCompetition);
                    Competitions_Memoire.SetJourneeChampionnat(cm.IdCompetition, cm.Journee, cm.IdPhase);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SimulerMatch"));
            }
        }




        /// <summary>
        /// Procédure de la simulation normale
        /// </summary>
        /// <param name="cm"></param>
        private static void SimulationNormale(CalendrierMatch cm, Byte typeSimulation)
        {
            // Builds the rules and venue for the match, runs a MatchSimule of the given depth (1
            // or 3 from SimulerMatch) and stores it, timing the work in the shared counters.
            try
            {
                // Default rules, kept whenever no competition or shared championship can be found
                // below.
                ReglesCompetition regles = new ReglesCompetition(0);
                if (cm.IdCompetition > 0)
                {
                    // A match with a competition id always takes that competition's rules,
                    // whatever its type.
                    regles = Competitions_SVC.RechercherCompetitionParId(cm.IdCompetition).Regles;
                }
                else if (cm.Type_competition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                {
                    if (cm.IdCompetition > 0)
                    {
                        regles = CompetitionsClubs_SVC.RechercherCompetitionParId(cm.IdCompetition).Regles;
                    }
                    else if (cm.EquipeHome < 50000)
                    {
                        // Reached for friendlies without a competition id whose home team id is
                        // below 50000. Both teams are loaded as club teams.
                        LibMETIER.Equipes.Clubs.EquipeClub ec1 = EquipesClubs_SVC.RechercherEquipeParId(cm.EquipeHome);
                        LibMETIER.Equipes.Clubs.EquipeClub ec2 = EquipesClubs_SVC.RechercherEquipeParId(cm.EquipeAway);
                        // Two clubs of the same championship play the friendly under that
                        // championship's rules. A championship id of 0 means no championship, so
                        // two clubs without one keep the default rules.
                        if (ec1.ChampionnatId == ec2.ChampionnatId && ec1.ChampionnatId > 0)
                        {
                            regles = CompetitionsClubs_SVC.RechercherCompetitionParId(ec1.ChampionnatId).Regles;
                        }
                    }
                }

                int lieu = 0;
                // Only competition ids of 10000 and above get a venue, looked up for the season's
                // start year. The rest keep lieu at 0.
                if (cm.IdCompetition >= 10000)
                {
                    lieu = CompetitionsNationales_SVC.RechercherLeLieuDeLaCompetition(cm.IdCompetition, Calculs.GetAnneeDebut());
                }
                watch.Reset();
                watch.Start();

                // The random generator from Partie_Memoire is shared, so every simulation draws
                // from one sequence.
                MatchSimule ms = new MatchSimule(cm, regles, Partie_Memoire.random, lieu);

                // The match is stored first, and then its result is written through MAJResultat.
                Matchs_SVC.CreateMatchSimule(ms);
                Matchs_SVC.MAJResultat(ms);
                ms = null; //Pour gain de mémoire, et que le C# fasse au plus tôt nos condoléances
                watch.Stop();
                // Elapsed time is added after both database writes, so the stored time covers
                // building and saving the match.
                totalElapsed += watch.Elapsed.TotalMilliseconds;
                totalGames++;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SimulationNormale"));
            }
        }





        /// <summary>
        /// Decides a result from team averages and random draws, with no play-by-play, then updates
        /// the competition and stores the score.
        /// </summary>
        private static void SimulationPasNormale(CalendrierMatch cm)
        {
            try
            {
                int homeTeam = cm.EquipeHome;
                int awayTeam = cm.EquipeAway;

                //on fait le résultat du match
                int prob1, prob2;
                // Next has an exclusive upper bound, so this gives a home edge of 1 to 5. The away
                // side starts at 0.
                prob1 = Partie_Memoire.random.Next(1, 6);
                prob2 = 0;
                // A team with fewer than 5 players loses 30 to 0 in the prob values. The home team
                // is checked first, so when both are short the away team wins.
                if (Joueurs_SVC.RechercherJoueursIdEquipe(homeTeam).Count < 5)
                {
                    prob1 = 0;
                    prob2 = 30;
                }
                else if (Joueurs_SVC.RechercherJoueursIdEquipe(awayTeam).Count < 5)
                {
                    prob1 = 30;
                    prob2 = 0;
                }
                else
                {
                    // Each side adds five times its average plus a draw from -6 to 5. For example,
                    // averages of 14 and 15 with draws of 2 and 0 and a home edge of 3 give
                    // 3+70+2=75 against 75+0=75.
                    prob1 += (Int32)Equipes_SVC.RechercherMoyenneEquipe(homeTeam) * 5 + Partie_Memoire.random.Next(-6, 6);
                    prob2 += (Int32)Equipes_SVC.RechercherMoyenneEquipe(awayTeam) * 5 + Partie_Memoire.random.Next(-6, 6);
                }

                Int32 scoreHome, scoreAway, idEquipeWin, idEquipeLoose;
                scoreHome = 0;
                scoreAway = 0;
                idEquipeWin = 0;
                idEquipeLoose = 0;


                //on recupere les poules dans lesquelles sont nos equipes pour
                //gerer le calcul des classements
                Competitions_Memoire.DemanderAFaireLeClassement(cm.IdCompetition);
                // The ranking request and the matchday update happen before the score exists,
                // using only the match's competition, journee and phase.
                Competitions_Memoire.SetJourneeChampionnat(cm.IdCompetition, cm.Journee, cm.IdPhase);

                //on determine arbitrairement les valeurs du pont par rapport au score
                if (cm.IdCompetition == Competition.LIGUE_NBA_ID)
                {
                    // Only a strictly higher away value makes the away team win, so equal values,
                    // such as 75 against 75, go to the home team.
                    if (prob2 > prob1)
                    {
                        // NBA winners score 85 to 119 points, and other competitions use 68 to 89
                        // in the branch below.
                        scoreAway = Partie_Memoire.random.Next(85, 120);
                        // The loser trails by two draws of 1–9 and 1–14, so the gap runs from 2 to
                        // 23. For example, 100 − 4 − 7 gives 100 to 89. The game can never end in
                        // a tie.
                        scoreHome = scoreAway - Partie_Memoire.random.Next(1, 10) - Partie_Memoire.random.Next(1, 15);
                        idEquipeWin = awayTeam;
                        idEquipeLoose = homeTeam;
                    }
                    else
                    {
                        scoreHome = Partie_Memoire.random.Next(85, 120);
                        scoreAway = scoreHome - Partie_Memoire.random.Next(1, 10) - Partie_Memoire.random.Next(1, 15);
                        idEquipeWin = homeTeam;
                        idEquipeLoose = awayTeam;
                    }
                }
                else
                {
                    if (prob2 > prob1)
                    {
                        scoreAway = Partie_Memoire.random.Next(68, 90);
                        scoreHome = scoreAway - Partie_Memoire.random.Next(1, 10) - Partie_Memoire.random.Next(1, 15);
                        idEquipeWin = awayTeam;
                        idEquipeLoose = homeTeam;
                    }
                    else
                    {
                        scoreHome = Partie_Memoire.random.Next(68, 90);
                        scoreAway = scoreHome - Partie_Memoire.random.Next(1, 10) - Partie_Memoire.random.Next(1, 15);
                        idEquipeWin = homeTeam;
                        idEquipeLoose = awayTeam;
                    }
                }

                // The two false flags are passed on as they are. The winner and loser ids come
                // from the branch taken above.
                Competitions_SVC.FinMatchs(cm, idEquipeWin, idEquipeLoose, scoreHome, scoreAway, false, false);


                //on stock le resultat en base de données
                Matchs_SVC.InsererResultat(cm, Convert.ToInt16(scoreHome), Convert.ToInt16(scoreAway), 0, 0, 0);

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SimulationPasNormale"));
            }
        }




        /// <summary>
        /// Catches up on matches left without a result: every calendar match of the five days up to
        /// yesterday that has no row in DYN_resultat is simulated through SimulerMatch.
        /// </summary>
        public static void CorrigerMatchsAvant()
        {
            try
            {
                //on recupere les informations de connexion à la base de données
                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // SimulerMatch reads this list, so it must be refreshed before any match is
                // simulated.
                Simulations_MEMOIRE.ListeDesCompetitionsDansLesquellesNotreEquipeEstEngagee = DeterminerLesEquipesDansLesquellesNotreEquipeEstEngagee();

                //on recupere le nombre de match a faire
                int nombreMatchs = 0;
                // The upper bound is one day before the current game date, so today's matches are
                // left for the normal run.
                DateTime datePreAvant = Partie_Memoire.DateActuelle.AddDays(-1);
                // Dates are stored as seconds, so both bounds are converted with DateMetier. The
                // window is open at its older end and closed at yesterday.
                using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT COUNT(*) FROM DYN_calendrier WHERE date<=@date AND date>@date1", connexion.Item1))
                {
                    cmd.Prepare();
                    System.Data.SQLite.SQLiteParameter prm1 = new System.Data.SQLite.SQLiteParameter("@date", System.Data.DbType.Int32);
                    prm1.Value = DateMetier.RechercherNombreSecondesDansLaDate(datePreAvant);
                    cmd.Parameters.Add(prm1);

                    System.Data.SQLite.SQLiteParameter prm2 = new System.Data.SQLite.SQLiteParameter("@date1", System.Data.DbType.Int32);
                    prm2.Value = DateMetier.RechercherNombreSecondesDansLaDate(datePreAvant.AddDays(-5));
                    cmd.Parameters.Add(prm2);

                    // Holds the number of calendar rows in the window plus one, whether or not
                    // those matches already have a result.
                    nombreMatchs = Convert.ToInt32(cmd.ExecuteScalar()) + 1;
                }



                //on recherche les informations sur les matchs a simuler
                using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM DYN_calendrier WHERE date<=@date AND date>@date1 AND DYN_calendrier.match_id NOT IN (SELECT id_match FROM DYN_resultat)", connexion.Item1))
                {
                    // The same bounds are bound again, and the NOT IN subquery drops every match
                    // that already has a result row.
                    cmd.Prepare();
                    System.Data.SQLite.SQLiteParameter prm1 = new System.Data.SQLite.SQLiteParameter("@date", System.Data.DbType.Int32);
                    prm1.Value = DateMetier.RechercherNombreSecondesDansLaDate(datePreAvant);
                    cmd.Parameters.Add(prm1);

                    System.Data.SQLite.SQLiteParameter prm2 = new System.Data.SQLite.SQLiteParameter("@date1", System.Data.DbType.Int32);
                    prm2.Value = DateMetier.RechercherNombreSecondesDansLaDate(datePreAvant.AddDays(-5));
                    cmd.Parameters.Add(prm2);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The row's seconds are turned back into a date so that the day can be
                            // compared without its time of day.
                            DateTime dateMatchCourant = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(reader["date"]));
                            CalendrierMatch cm = new CalendrierMatch(reader);
                            // The query covers a five-day window, and every unplayed match in it
                            // dated up to yesterday is simulated.
                            if (dateMatchCourant.Date <= datePreAvant.Date)
                            {
                                // Each match is simulated while the reader is still open on the
                                // same connection.
                                SimulerMatch(cm);
                            }
                        }
                        reader.Close();
                    }
                }

                // When the connection info's second item is set, the current connection is reset
                // once the work is done.
                if (connexion.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CorrigerMatchsAvant"));
            }
        }






        /// <summary>
        /// Thread entry point. The object must be a List of ParametresThreadSimulations, or the
        /// cast fails and the exception is only logged.
        /// </summary>
        public static void routineThreadMatch(object outValue)
        {
            try
            {
                List<LibMETIER.Matchs.ParametresThreadSimulations> liste = (List<LibMETIER.Matchs.ParametresThreadSimulations>)outValue;
                // Raised before the competition list is refreshed and cleared only after all
                // rankings are rebuilt.
                SimulationsEncours = true;
                Simulations_MEMOIRE.ListeDesCompetitionsDansLesquellesNotreEquipeEstEngagee = DeterminerLesEquipesDansLesquellesNotreEquipeEstEngagee();

                //On commence la transaction
                System.Data.SQLite.SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();

                // The count is read once at the start, and matches are simulated in list order.
                for (int i = liste.Count, j = 0; j < i; j++)
                {
                    SimulerMatch(liste[j]._cm);
                }

                //On commite en base
                Connexion_Bdd.CommiterTransaction(transaction);

                // Commit happens before the rankings are recomputed, so the rankings are built
                // from results already saved in the database.
                CalculClassements = 0;
                Classements_SVC.MettreAJourTousLesClassements(0);
                SimulationsEncours = false;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("routineThreadMatch"));
            }
        }



        /// <summary>
        /// Returns what the DAO gives for the managed club and national team ids. SimulerMatch
        /// checks competition ids against this result.
        /// </summary>
        private static List<int> DeterminerLesEquipesDansLesquellesNotreEquipeEstEngagee()
        {
            List<int> listeEquipe = new List<Int32>();
            // Ids of 0 or less mean no team is managed at that level, so they are left out. The
            // DAO can receive an empty list.
            if (Partie_Memoire.Equipe_id > 0) listeEquipe.Add(Partie_Memoire.Equipe_id);
            if (Partie_Memoire.EquipeNationaleId > 0) listeEquipe.Add(Partie_Memoire.EquipeNationaleId);

            // The list of team ids is replaced by the DAO's result.
            listeEquipe = Calendrier_DAO.DeterminerLesEquipesDansLesquellesNotreEquipeEstEngagee(listeEquipe);

            return listeEquipe;
        }



        /// <summary>
        /// Builds a summary of one stored match (MVP, top scorer, top rebounder and top passer) and
        /// sends it as a message of type 74 dated on the match day.
        /// </summary>
        public static void EnvoyerResumeMatch(CalendrierMatch cm, Int32 id_vic, Int32 id_def, Int32 score_home, Int32 score_away)
        {
            try
            {
                //on recupere le MVP
                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();

                // When the loser is one of the managed teams, the winner is named instead, so the
                // message names the managed team's opponent whichever way the game went.
                Int32 id_def2 = id_def;
                if (id_def == Partie_Memoire.Equipe_id || id_def == Partie_Memoire.EquipeNationaleId)
                    id_def2 = id_vic;

                Int32 id_mvp = 0;
                using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT homme_match FROM DYN_resultat WHERE id_match=@match", connexion.Item1))
                {
                    cmd.Parameters.AddWithValue("@match", cm.IdMatch);
                    // With no result row ExecuteScalar returns null, which Convert.ToInt32 turns
                    // into 0, and the MVP id then matches no stat row.
                    id_mvp = Convert.ToInt32(cmd.ExecuteScalar());
                }

                // Every value stays 0 when its query finds no row. The mvpPoints, mvpRebonds and
                // mvpPasse variables hold player ids, and the meilleur variables hold the stat
                // values.
                int mvpNote = 0;
                int mvpPoints = 0;
                int meilleurPoints = 0;
                int mvpRebonds = 0;
                int meilleurRebonds = 0;
                int mvpPasse = 0;
                int meilleurPasse = 0;
                int mvpEquipeId = 0;
                int meilleurEquipeId = 0;
                int meilleurRebondEquipeId = 0;
                int mvpPasseEquipeId = 0;


                // on recupere la note du MVP
                using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM DYN_stat WHERE match_id=@match AND id_joueur=@joueur", connexion.Item1))
                {
                    cmd.Parameters.AddWithValue("@match", cm.IdMatch);
                    cmd.Parameters.AddWithValue("@joueur", id_mvp);
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // If several stat rows match the MVP, the last one read wins.
                            mvpNote = Convert.ToInt32(reader["evaluation"]);
                            mvpEquipeId = Convert.ToInt32(reader["id_equipe"]);
                        }
                        reader.Close();
                    }
                }

                // on recupere les meilleurs points
                using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM DYN_stat WHERE match_id=@match ORDER BY points DESC LIMIT 1", connexion.Item1))
                {
                    cmd.Parameters.AddWithValue("@match", cm.IdMatch);
                    using (var reader = cmd.ExecuteReader())
                    {
                        // Only the first row, the highest in the ORDER BY, is kept. Ties are
                        // settled by whatever row order SQLite returns.
                        int i = 0;
                        while (reader.Read())
                        {
                            if (i == 0)
                            {
                                meilleurPoints = Convert.ToInt32(reader["points"]);
                                mvpPoints = Convert.ToInt32(reader["id_joueur"]);
                                meilleurEquipeId = Convert.ToInt32(reader["id_equipe"]);
                            }
                            i++;
                        }
                        reader.Close();
                    }
                }


                // on recupere les meilleurs rebonds
                using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT DYN_stat.*, (rebond_def+rebond_off) AS SUM_COUNT FROM DYN_stat WHERE match_id=@match ORDER BY SUM_COUNT DESC", connexion.Item1))
                {
                    cmd.Parameters.AddWithValue("@match", cm.IdMatch);
                    using (var reader = cmd.ExecuteReader())
                    {
                        int i = 0;
                        while (reader.Read())
                        {
                            if (i == 0)
                            {
                                // Total rebounds are summed again from the two columns rather than
                                // read from SUM_COUNT, and they match the order used by the query.
                                meilleurRebonds = Convert.ToInt32(reader["rebond_def"]) + Convert.ToInt32(reader["rebond_off"]);
                                mvpRebonds = Convert.ToInt32(reader["id_joueur"]);
                                meilleurRebondEquipeId = Convert.ToInt32(reader["id_equipe"]);
                            }
                            i++;
                        }
                        reader.Close();
                    }
                }

                // on recupere les meilleurs passes dec
                using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM DYN_stat WHERE match_id=@match ORDER BY passe_decisive DESC", connexion.Item1))
                {
                    cmd.Parameters.AddWithValue("@match", cm.IdMatch);
                    using (var reader = cmd.ExecuteReader())
                    {
                        int i = 0;
                        while (reader.Read())
                        {
                            if (i == 0)
                            {
                                // Like the queries above, the top passer is the first row
                                // returned, and later rows are read but ignored.
                                meilleurPasse = Convert.ToInt32(reader["passe_decisive"]);
                                mvpPasse = Convert.ToInt32(reader["id_joueur"]);
                                mvpPasseEquipeId = Convert.ToInt32(reader["id_equipe"]);
                            }
                            i++;
                        }
                        reader.Close();
                    }
                }

                string titre = Localisation.GetStringFromResources("TITRE_LIGUE");
                // The localised text has "#t1" swapped for the short name of the team chosen
                // above.
                string msg = Localisation.GetStringFromResources("SUJET_MESSAGE_74_0_1").Replace("#t1", Equipes_SVC.RechercherEquipeParId(id_def2).NomCourtEquipe);

                // Four groups separated by "|", each holding "playerId;value;teamId" for the MVP
                // (its value being the evaluation), points, rebounds and assists. For example,
                // "12;25;3|12;30;3|7;11;4|9;8;3".
                string convert = id_mvp + ";" + mvpNote + ";" + mvpEquipeId + "|" + mvpPoints + ";" + meilleurPoints + ";" + meilleurEquipeId + "|" + mvpRebonds + ";" + meilleurRebonds + ";" + meilleurRebondEquipeId + "|" + mvpPasse + ";" + meilleurPasse + ";" + mvpPasseEquipeId;

                Messagerie_SVC.envoyerEmail(cm.DateDuMatch, titre, msg, 74, convert, cm.IdMatch, mvpNote, mvpPoints, meilleurPoints, mvpRebonds, meilleurRebonds, mvpPasse, meilleurPasse);
                // The connection is reset only when the info's second item is set, just as in
                // CorrigerMatchsAvant.
                if (connexion.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerResumeMatch"));
            }
        }




    }
}
