/*
 * Queries DYN_playoff_correspondance, whose rows tie a playoff game id (id_match) to a
 * competition, phase, year, round number (tour), series (index_match) and game number within that
 * series (match_nb). The methods fetch a single entry, count entries per round or per phase, find
 * the latest round, group a round's game ids by series, and pick a series winner by joining
 * DYN_calendrier and DYN_resultat. Each call fetches the current connection from Connexion_Bdd,
 * runs parameterised commands, and closes the connection only when Item2 is set. On any exception
 * it logs through Monitoring and returns its default value.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

using LibBDD;
using LibMETIER.Classements;
using LibMETIER.Competitions.Nationales;
using LibTRANSVERSE.Helper;

namespace LibDAO.Calendriers
{
    public partial class Calendrier_DAO
    {

        /// <summary>
        /// Finds the entry matching all six keys and builds a PlayoffsCorrespondance from it. If
        /// more than one row matches, the last one read is kept; no match or an error returns null.
        /// </summary>
        public static PlayoffsCorrespondance RechercherMatchPlayoffsParTour(int id_competition, int id_phase, byte tour, short annee, byte index_match, byte match_nb)
        {
            PlayoffsCorrespondance cr = null;
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd3 = new SQLiteCommand("SELECT * FROM DYN_playoff_correspondance WHERE annee=@annee AND id_phase=@id_phase AND tour=@tour AND id_competition=@id_competition AND index_match=@index_match AND match_nb=@match_nb", dbi.Item1))
                {
                    cmd3.Parameters.AddWithValue("@annee", annee);
                    cmd3.Parameters.AddWithValue("@id_phase", id_phase);
                    cmd3.Parameters.AddWithValue("@tour", tour);
                    cmd3.Parameters.AddWithValue("@id_competition", id_competition);
                    cmd3.Parameters.AddWithValue("@index_match", index_match);
                    cmd3.Parameters.AddWithValue("@match_nb", match_nb);
                    using (SQLiteDataReader reader = cmd3.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            cr = new PlayoffsCorrespondance(reader);
                        }
                        reader.Dispose();
                    }
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchPlayoffsParTour"));
            }
            return cr;

        }

        /// <summary>
        /// Counts the entries of one round of a phase for one conference. id_conference defaults to
        /// 0, so a caller that omits it counts only rows stored with conference 0, not every
        /// conference. Returns 0 when nothing matches or the query fails.
        /// </summary>
        public static int RechercherCountMatchPlayoffsParTour(int id_competition, int id_phase, byte tour, short annee, int id_conference = 0)
        {
            int tour_actuel = 0;
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd3 = new SQLiteCommand("SELECT COUNT(*) FROM DYN_playoff_correspondance WHERE id_competition=@id_competition AND id_phase=@id_phase AND conference=@conference AND  annee=@annee AND tour=@tour", dbi.Item1))
                {
                    cmd3.Parameters.AddWithValue("@id_competition", id_competition);
                    cmd3.Parameters.AddWithValue("@id_phase", id_phase);
                    cmd3.Parameters.AddWithValue("@conference", id_conference);
                    cmd3.Parameters.AddWithValue("@annee", annee);
                    cmd3.Parameters.AddWithValue("@tour", tour);
                    tour_actuel = Convert.ToInt32(cmd3.ExecuteScalar());
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherCountMatchPlayoffsParTour"));
            }
            return tour_actuel;
        }
        /// <summary>
        /// Gives the same count as RechercherCountMatchPlayoffsParTour, but across every round of
        /// the phase; it is still limited to one conference value, which is 0 by default.
        /// </summary>
        public static int RechercherCountMatchPlayoffs(int id_competition, int id_phase, short annee, int id_conference = 0)
        {
            int tour_actuel = 0;
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd3 = new SQLiteCommand("SELECT COUNT(*) FROM DYN_playoff_correspondance WHERE id_competition=@id_competition AND conference=@conference AND id_phase=@id_phase AND  annee=@annee", dbi.Item1))
                {
                    cmd3.Parameters.AddWithValue("@id_competition", id_competition);
                    cmd3.Parameters.AddWithValue("@conference", id_conference);
                    cmd3.Parameters.AddWithValue("@id_phase", id_phase);
                    cmd3.Parameters.AddWithValue("@annee", annee);
                    tour_actuel = Convert.ToInt32(cmd3.ExecuteScalar());
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherCountMatchPlayoffs"));
            }
            return tour_actuel;
        }
        /// <summary>
        /// Returns the highest tour stored for the competition, phase and year; for example, rows
        /// with tour 1, 2 and 3 give 3. With no rows, ExecuteScalar returns null and Convert.ToByte
        /// turns it into 0, so 0 means no round is recorded yet. A stored value above 255 makes
        /// Convert.ToByte throw, which is logged and also yields 0. Unlike the counts, no
        /// conference filter is applied.
        /// </summary>
        public static byte RechercherTourPlayoffsActuel(int id_competition, int id_phase, short annee)
        {
            byte tour_actuel = 0;
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd3 = new SQLiteCommand("SELECT tour FROM DYN_playoff_correspondance WHERE id_competition=@id_competition AND id_phase=@id_phase AND  annee=@annee ORDER BY tour DESC LIMIT 1", dbi.Item1))
                {
                    cmd3.Parameters.AddWithValue("@id_competition", id_competition);
                    cmd3.Parameters.AddWithValue("@id_phase", id_phase);
                    cmd3.Parameters.AddWithValue("@annee", annee);
                    tour_actuel = Convert.ToByte(cmd3.ExecuteScalar());
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTourPlayoffsActuel"));
            }
            return tour_actuel;
        }

        /// <summary>
        /// Groups one round's game ids by series. The result is an array indexed by index_match,
        /// and each list holds that series' id_match values in match_nb order. This overload
        /// differs from the six-argument lookup by taking an int tour and only four arguments.
        /// </summary>
        public static List<int>[] RechercherMatchPlayoffsParTour(int id_competition, int id_phase, int tour, short annee)
        {
            // Starts as an empty array, so a failure before the count still returns a non-null
            // result.
            List<int>[] match_jour = new List<int>[0];
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();

                // The number of series is taken as the number of rows with match_nb 1, one first
                // game per series. For example, two series of three games give 6 rows but nb_match
                // 2.
                int nb_match = 0;
                using (SQLiteCommand cmd2 = new SQLiteCommand("SELECT COUNT(*) FROM DYN_playoff_correspondance WHERE annee=@annee AND tour=@tour AND id_phase=@id_phase AND id_competition=@id_competition AND match_nb=1", dbi.Item1))
                {
                    cmd2.Parameters.AddWithValue("@annee", annee);
                    cmd2.Parameters.AddWithValue("@tour", tour);
                    cmd2.Parameters.AddWithValue("@id_phase", id_phase);
                    cmd2.Parameters.AddWithValue("@id_competition", id_competition);
                    nb_match = Convert.ToInt32(cmd2.ExecuteScalar());
                }
                match_jour = new List<int>[nb_match];
                // Every slot gets its own list before reading, so the Add below never meets a null
                // entry.
                for (int i = 0; i < match_jour.Length; i++)
                {
                    match_jour[i] = new List<int>();
                }
                using (SQLiteCommand cmd3 = new SQLiteCommand("SELECT * FROM DYN_playoff_correspondance WHERE annee=@annee AND tour=@tour AND id_competition=@id_competition AND id_phase=@id_phase  ORDER BY index_match, match_nb", dbi.Item1))
                {
                    cmd3.Parameters.AddWithValue("@annee", annee);
                    cmd3.Parameters.AddWithValue("@tour", tour);
                    cmd3.Parameters.AddWithValue("@id_competition", id_competition);
                    cmd3.Parameters.AddWithValue("@id_phase", id_phase);
                    using (SQLiteDataReader reader = cmd3.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // index_match is used directly as the array index, so it must run from
                            // 0 to nb_match - 1; a value outside that range throws, is logged, and
                            // the partly filled array is returned. ORDER BY index_match, match_nb
                            // puts each list in game order; for example, match_jour[1] holds the
                            // ids of games 1, 2 and 3 of series 1.
                            match_jour[Convert.ToInt32(reader["index_match"])].Add((Convert.ToInt32(reader["id_match"])));
                        }
                        reader.Close();
                    }
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchPlayoffsParTour"));
            }
            return match_jour;
        }

        /// <summary>
        /// Retourne l'id de l'équipe qui a gagné la série de playoffs
        /// </summary>
        public static int[] RechercherLEquipeQuiAGagneLaSerieDePlayoffs(CompetitionInternationale competition, short annee, byte tour_actuel, int index_match, int id_phase )
        {
            // retour[0] receives the series winner and retour[1] the loser; both stay 0 on error.
            int[] retour = new int[2];
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();

                // Reads only the games of the series that already have a row in DYN_resultat, each
                // with its home team, away team and scores. The query sets no order, so whichever
                // row comes first decides which team becomes equipe[0].
                using (SQLiteCommand cmd2 = new SQLiteCommand("SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,DYN_resultat.home_score, DYN_resultat.away_score  " 
                    + "FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier " 
                    + "WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) "
                    + "AND DYN_resultat.id_match = DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.id_competition=@id_competition AND DYN_playoff_correspondance.tour=@tour AND DYN_playoff_correspondance.annee=@annee AND DYN_playoff_correspondance.index_match=@index_match AND DYN_playoff_correspondance.id_phase=@id_phase", dbi.Item1))
                {
                    cmd2.Parameters.AddWithValue("@id_competition", competition.Id);
                    cmd2.Parameters.AddWithValue("@tour", tour_actuel);
                    cmd2.Parameters.AddWithValue("@annee", annee);
                    cmd2.Parameters.AddWithValue("@index_match", index_match);
                    cmd2.Parameters.AddWithValue("@id_phase", id_phase);
                    using (SQLiteDataReader reader = cmd2.ExecuteReader())
                    {
                        // match_home and score_equipe_1 count the games won and points scored by
                        // equipe[0]. match_away and score_equipe_2 do the same for equipe[1],
                        // whichever side each team played in a given game.
                        int match_home = 0;
                        int match_away = 0;
                        int[] equipe= new int[2];
                        int score_equipe_1 = 0;
                        int score_equipe_2 = 0;
                        int match_i = 0;
                        while (reader.Read())
                        {
                            // The first row fixes the orientation for the whole series: its home
                            // team becomes equipe[0] and its away team equipe[1].
                            if (match_i==0)
                            {
                                equipe[0] = Convert.ToInt32(reader["equipe_home"]);
                                equipe[1] = Convert.ToInt32(reader["equipe_away"]);
                            }
                            int home_score = Convert.ToInt32(reader["home_score"]);
                            int away_score = Convert.ToInt32(reader["away_score"]);
                            // On a home win, the game is credited to whichever of equipe[0] or
                            // equipe[1] hosted it, and each side's points go to its own total. For
                            // example, equipe[0] playing away and losing 1-2 to equipe[1] adds one
                            // to match_away, 1 to score_equipe_1 and 2 to score_equipe_2.
                            if (home_score > away_score)
                            {
                                if (equipe[0] == Convert.ToInt32(reader["equipe_home"]))
                                {
                                    match_home++;
                                    score_equipe_1 += home_score;
                                    score_equipe_2 += away_score;
                                }
                                else
                                {
                                    match_away++;
                                    score_equipe_1 += away_score;
                                    score_equipe_2 += home_score;
                                }
                            }
                            else
                            {
                                // This branch covers an away win and also a level score, since
                                // only home_score > away_score counts for the home side; the game
                                // goes to whichever team played away.
                                if (equipe[1] == Convert.ToInt32(reader["equipe_away"]))
                                {
                                    match_away++;
                                    score_equipe_1 += home_score;
                                    score_equipe_2 += away_score;
                                }
                                else
                                {
                                    match_home++;
                                    score_equipe_1 += away_score;
                                    score_equipe_2 += home_score;
                                }
                            }
                            match_i++;
                        }
                        reader.Close();
                        // An even number of played games with games won level, such as a two-leg
                        // tie split one each, is settled on total points: with 2-1 and then 1-1,
                        // equipe[0] wins 3 to 2. Otherwise it is settled on games won, for
                        // example 2-1 in a best of three or 4-2 in a best of seven.
                        if (match_i % 2 == 0 && match_home == match_away)
                        {
                            // When total points are also level, this comparison fails and the
                            // series goes to equipe[1]. With no played game, match_i is 0 and
                            // every total is 0, so this branch runs and returns {0, 0}.
                            if (score_equipe_1 > score_equipe_2)
                            {
                                retour[0]=equipe[0];
                                retour[1]=equipe[1];
                            }
                            else
                            {
                                retour[0]=equipe[1];
                                retour[1]=equipe[0];
                            }
                        }
                        else
                        {
                            // An odd number of games cannot leave the wins level, because every
                            // row adds one to exactly one side, so here the team with more wins
                            // takes the series.
                            if (match_home > match_away)
                            {
                                retour[0]=equipe[0];
                                retour[1]=equipe[1];
                            }
                            else
                            {
                                retour[0]=equipe[1];
                                retour[1]=equipe[0];
                            }
                        }
                    }
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLEquipeQuiAGagneLaSerieDePlayoffs"));
            }
            return retour;
        }
    }
}
