/*
 * Reads, counts, inserts and deletes rows of the DYN_statistiques_archives_joueur table, where
 * each row holds one player's statistic totals for a team, competition, phase and dated period.
 * Each method gets the current SQLite connection from Connexion_Bdd, runs one command, closes the
 * connection only when the lookup says it was opened for this call, and logs any exception through
 * Monitoring instead of rethrowing it. Season filters turn a year into a July 1 to July 1 window
 * and compare it as second counts from DateMetier, the same conversion the insert uses for
 * saison_debut and saison_fin. The team history counts and leader lookups share one filter that
 * drops challenge competitions and competition ids of zero or less. On failure, callers get an
 * empty list, zero, false, true or a command, depending on the method, so a result alone cannot
 * tell an error from missing data.
 */
using LibCONSTANTES.Constantes;
using System;
using System.Data;
using System.Collections.Generic;

using LibBDD;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

using System.Data.SQLite;

using LibMETIER.Statistiques;
using LibMETIER.Equipes;



namespace LibDAO.Statistiques
{
    /// <summary>
    /// All members are static and the only field is a constant, so calls share no state except the
    /// connection that Connexion_Bdd hands out.
    /// </summary>
    public class StatistiquesArchivesJoueurs_DAO
    {
        /// <summary>
        /// Prefix of every log message, joined with " &gt; " and the method name, so a logged
        /// exception names both this class and the method that failed.
        /// </summary>
        private const string nomClasse = "StatistiquesArchivesJoueurs_DAO";

        /// <summary>
        /// Returns every archived row for the player across all seasons. On any error the exception
        /// is logged and whatever rows were read so far are returned, so an empty list can mean
        /// either no data or a failure.
        /// </summary>
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDuJoueur(int id_joueur)
        {
            // Created before the try, so the method can return it even when the connection lookup
            // or the query throws.
            List<StatistiquesArchivesJoueur> listeStats = new List<StatistiquesArchivesJoueur>();

            try
            {
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_statistiques_archives_joueur WHERE id_joueur=" + id_joueur, infoBdd.Item1))
                using (SQLiteDataReader dataReader = command.ExecuteReader())
                {
                    // Each row becomes one StatistiquesArchivesJoueur through its reader
                    // constructor, so which columns are read, and how, is decided in that class.
                    // If that constructor throws, the loop ends and the rows added so far are
                    // returned.
                    while (dataReader.Read())
                        listeStats.Add(new StatistiquesArchivesJoueur(dataReader));
                    dataReader.Close();
                }

                // Item2 tells whether this method opened the connection itself; the connection is
                // closed only in that case so a shared open connection stays usable by the caller.
                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesStatsArchiveesDuJoueur")); }

            return listeStats;
        }

        /// <summary>
        /// Returns archived rows for all the given players in one query, in the order the database
        /// yields them.
        /// </summary>
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDesJoueurs(List<int> joueurs)
        {
            // Rows of different players come back in one flat list; the IdJoueur of each row tells
            // them apart.
            List<StatistiquesArchivesJoueur> listeStats = new List<StatistiquesArchivesJoueur>();

            try
            {
                // A null list throws at joueurs.Count inside the try, so it is logged and the
                // empty list is returned.
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                string liste = String.Empty;
                // Joins the ids with commas for the IN clause, for example 3, 8, 12 gives
                // "3,8,12". An empty list gives "IN ()", so the query gives no rows.
                for (int i = 0; i < joueurs.Count; i++)
                {
                    if (i > 0) liste += ",";
                    liste += joueurs[i];
                }
                
                // A player id listed twice is harmless, because IN matches each stored row once,
                // so no row is returned twice.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_statistiques_archives_joueur WHERE id_joueur IN (" + liste + ")", infoBdd.Item1))
                using (SQLiteDataReader dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                        listeStats.Add(new StatistiquesArchivesJoueur(dataReader));
                    dataReader.Close();
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesStatsArchiveesDesJoueurs")); }

            return listeStats;
        }

        /// <summary>
        /// Returns every archived row for the team, including challenge competitions and all
        /// seasons.
        /// </summary>
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDeLEquipe(int id_equipe)
        {
            List<StatistiquesArchivesJoueur> listeStats = new List<StatistiquesArchivesJoueur>();

            try
            {
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // Unlike the team history totals further down, rows with a competition id of zero
                // or less are kept too. Summing this list can therefore give more than those
                // totals.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_statistiques_archives_joueur WHERE id_equipe=" + id_equipe, infoBdd.Item1))
                using (SQLiteDataReader dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                        listeStats.Add(new StatistiquesArchivesJoueur(dataReader));
                    dataReader.Close();
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesStatsArchiveesDeLEquipe")); }

            return listeStats;
        }

        /// <summary>
        /// Returns the competition's rows from every season.
        /// </summary>
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDeLaCompetition(int id_competition)
        {
            // Rows of every team and player in the competition come back in one list. The query
            // has no ORDER BY, so their order is whatever SQLite yields.
            List<StatistiquesArchivesJoueur> listeStats = new List<StatistiquesArchivesJoueur>();

            try
            {
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // Challenge competitions are left out of the competition lookup.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_statistiques_archives_joueur WHERE id_competition=" + id_competition + " AND type_competition!=" + (byte)TypeCompetition.Challenge, infoBdd.Item1))
                using (SQLiteDataReader dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                        listeStats.Add(new StatistiquesArchivesJoueur(dataReader));
                    dataReader.Close();
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesStatsArchiveesDeLaCompetition")); }

            return listeStats;
        }

        #region Stats >> Stats > Recherche de statistiques d'un joueur


        /// <summary>
        /// Returns false both when the player has no archived rows and when the query fails.
        /// </summary>
        public static Boolean EstCeQueLeJoueurADesStatistiquesArchivees(int id_joueur)
        {
            Boolean estEf = false;

            try
            {
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // COUNT(*) always yields exactly one row, so ExecuteScalar returns a number even
                // for an unknown player. The test is then 0 > 0, which is false.
                using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_statistiques_archives_joueur WHERE id_joueur=" + id_joueur, infoBdd.Item1))
                {
                    // SQLite returns the count as a 64-bit integer, and Convert.ToInt32 narrows it
                    // to int before the comparison.
                    estEf = (Convert.ToInt32(command.ExecuteScalar()) > 0);
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLeJoueurADesStatistiquesArchivees")); }

            return estEf;
        }

        /// <summary>
        /// Returns the archived rows of every player on the team's roster for the season starting
        /// July 1 of annee. There is no id_equipe filter, so rows the same players recorded with
        /// other teams in that window are included. Competition ids of 10000 and above are left
        /// out. Returns an empty list on error.
        /// </summary>
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesEquipeJoueur(Equipe e, Int16 annee)
        {
            List<StatistiquesArchivesJoueur> listeStats = new List<StatistiquesArchivesJoueur>();

            try
            {
                // A season runs from July 1 of the given year to July 1 of the next year. Example:
                // annee 2015 gives the range 2015-07-01 to 2016-07-01.
                DateTime dateDebut = new DateTime(annee, 7, 1);
                // AddYears(1) keeps July 1, so the window is exactly one year. An annee outside 1
                // to 9998 makes either the constructor or AddYears throw; that is logged and the
                // empty list is returned.
                DateTime dateLimite = dateDebut.AddYears(1);

                string listeJoueurs = "";
                // Builds a comma separated list of player ids for the IN clause. With an empty
                // team roster the clause becomes "IN ( )", so the query does not return rows as
                // expected.
                for (int i = 0; i < e.ListeJoueurs.Count; i++)
                {
                    // The first entry gets a leading space and later ones a comma and a space. For
                    // roster entries 4 and 9 the text is " 4, 9", which sits between the
                    // parentheses of the IN clause.
                    if (i == 0) listeJoueurs += " " + e.ListeJoueurs[i];
                    else listeJoueurs += ", " + e.ListeJoueurs[i];
                }

                // A null team or roster throws in the loop above, before the connection is
                // fetched, so nothing is opened on that path.
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // Only periods wholly inside the season are returned; a period starting before
                // July 1 or ending after the next July 1 is left out.
                using (SQLiteCommand command = new SQLiteCommand(" SELECT * FROM DYN_statistiques_archives_joueur " +
                                                                 " WHERE saison_debut >= @debut " +
                                                                 " AND saison_fin <= @fin " +
                                                                 " AND id_joueur IN (" + listeJoueurs + " ) " +
                                                                 " AND id_competition < @max ", infoBdd.Item1))
                {
                    // Prepare is called before the parameters are added. SQLite binds parameter
                    // values when the command executes, so the values added afterwards still
                    // apply.
                    command.Prepare();
                    // @max leaves out rows whose competition id is 10000 or more: id 9999 is kept
                    // and id 10000 is not. It is bound as Int32, while the two season bounds are
                    // bound as Double.
                    command.Parameters.Add(new SQLiteParameter("@max", DbType.Int32) { Value = 10000 });
                    // Season bounds are compared as a number of seconds computed by DateMetier,
                    // which must match how saison_debut and saison_fin were written on insert.
                    command.Parameters.Add(new SQLiteParameter("@debut", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateDebut) });
                    command.Parameters.Add(new SQLiteParameter("@fin", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateLimite) });

                    using (SQLiteDataReader dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                            listeStats.Add(new StatistiquesArchivesJoueur(dataReader));
                        dataReader.Close();
                    }
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesStatsArchiveesEquipeJoueur")); }

            return listeStats;
        }

        /// <summary>
        /// Returns the player's rows for the season starting July 1 of annee, limited to periods
        /// fully inside that season.
        /// </summary>
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDuJoueur(int id_joueur, int annee)
        {
            List<StatistiquesArchivesJoueur> listeStats = new List<StatistiquesArchivesJoueur>();

            try
            {
                // annee is an int here, so any value outside 1 to 9998 throws in the date code and
                // ends in the logged, empty result.
                DateTime dateDebut = new DateTime(annee, 7, 1);
                DateTime dateLimite = dateDebut.AddYears(1);

                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // Unlike the roster variant, there is no competition id cap and no challenge
                // filter. Every row of the player inside the window is returned, whatever the team
                // or competition.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_statistiques_archives_joueur " +
                                                                 " WHERE id_joueur=" + id_joueur +
                                                                 " AND saison_debut >= @debut " +
                                                                 " AND saison_fin <= @fin", infoBdd.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@debut", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateDebut) });
                    command.Parameters.Add(new SQLiteParameter("@fin", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateLimite) });

                    using (SQLiteDataReader dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                            listeStats.Add(new StatistiquesArchivesJoueur(dataReader));
                        dataReader.Close();
                    }
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesStatsArchiveesDuJoueur")); }

            return listeStats;
        }

        /// <summary>
        /// Same season window as the per year lookup, further limited to one competition.
        /// </summary>
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDuJoueurParAnneeEtCompetition(int id_joueur, int id_competition, int annee)
        {
            List<StatistiquesArchivesJoueur> listeStats = new List<StatistiquesArchivesJoueur>();

            try
            {
                DateTime dateDebut = new DateTime(annee, 7, 1);
                DateTime dateLimite = dateDebut.AddYears(1);

                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // Player and competition are both equality filters, so the player's rows for every
                // team and phase in that competition during the season are returned together.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_statistiques_archives_joueur " +
                                                                 " WHERE id_joueur=" + id_joueur + 
                                                                 " AND id_competition=" + id_competition +
                                                                 "  AND saison_debut >= @debut " +
                                                                 " AND saison_fin <= @fin", infoBdd.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@debut", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateDebut) });
                    command.Parameters.Add(new SQLiteParameter("@fin", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateLimite) });

                    using (SQLiteDataReader dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                            listeStats.Add(new StatistiquesArchivesJoueur(dataReader));
                        dataReader.Close();
                    }
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesStatsArchiveesDuJoueurParAnneeEtCompetition")); }

            return listeStats;
        }

        /// <summary>
        /// Same season window, filtered by team and competition rather than player.
        /// </summary>
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDUneEquipeParAnneeEtCompetition(int _idEquipe, int id_competition, int annee)
        {
            List<StatistiquesArchivesJoueur> listeStats = new List<StatistiquesArchivesJoueur>();

            try
            {
                DateTime dateDebut = new DateTime(annee, 7, 1);
                DateTime dateLimite = dateDebut.AddYears(1);

                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // There is no player filter, so the rows of the whole squad for the competition
                // come back, across every phase inside the window.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_statistiques_archives_joueur " +
                                                                 " WHERE id_equipe=" + _idEquipe +
                                                                 " AND id_competition=" + id_competition +
                                                                 " AND saison_debut >= @debut " +
                                                                 " AND saison_fin <= @fin", infoBdd.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@debut", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateDebut) });
                    command.Parameters.Add(new SQLiteParameter("@fin", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateLimite) });

                    using (SQLiteDataReader dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                            listeStats.Add(new StatistiquesArchivesJoueur(dataReader));
                        dataReader.Close();
                    }
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesStatsArchiveesDUneEquipeParAnneeEtCompetition")); }

            return listeStats;
        }

        /// <summary>
        /// Returns true when no matching archive row exists and the row should be inserted. Because
        /// the default is true, a failed query is logged and still answers true, so the caller will
        /// insert.
        /// </summary>
        public static Boolean VerifierSiStatistiquesDoiventEtreInserees(StatistiquesArchivesJoueur statistiques)
        {
            Boolean verif = true;

            try
            {
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // A stored row matches when its period covers the given one with 25 of slack on
                // each side: the stored start must be below the given start plus 25, and the
                // stored end above the given end minus 25. Example with given start 1000 and end
                // 2000: a stored 1010 to 1990 matches, since 985 < 1000 and 2015 > 2000. A stored
                // 1030 to 2000 does not, since 1005 < 1000 fails. A wider stored period, such as
                // 500 to 3000, also matches.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_statistiques_archives_joueur " +
                                                                 " WHERE id_joueur=" + statistiques.IdJoueur +
                                                                 " AND id_competition = " + statistiques.IdCompetition +
                                                                 " AND id_phase = " + statistiques.IdPhase +
                                                                 " AND id_equipe = " + statistiques.IdEquipe +
                                                                 " AND (saison_debut - 25) < " + LibMETIER.Dates.DateMetier.RechercherNombreSecondesDansLaDate(statistiques.DateDebutPeriode) + 
                                                                 " AND (saison_fin + 25) > " + LibMETIER.Dates.DateMetier.RechercherNombreSecondesDansLaDate(statistiques.DateFinPeriode), infoBdd.Item1))
                {
                    // type_competition is not part of this match, though the delete below compares
                    // it. Two rows that differ only in competition type are therefore treated as
                    // the same archive here.
                    using (SQLiteDataReader dataReader = command.ExecuteReader())
                    {
                        // One matching row is enough to mark the stats as already archived;
                        // further rows are not read.
                        if (dataReader.Read())
                        {
                            verif = false;
                        }
                        dataReader.Close();
                    }
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("VerifierSiStatistiquesDoiventEtreInserees")); }

            return verif;
        }

        /// <summary>
        /// Counts the players whose total points for the team are strictly greater than nb_points.
        /// Returns 0 on error.
        /// </summary>
        public static int RechercherLeNombreDeJoueursAyantMarquePlusSurLHistoireDeLEquipe(int id_equipe, int nb_points)
        {
            int valeur = 0;

            try
            {
                // Per player totals exclude challenge competitions and rows with a competition id
                // of zero or less, the same filter used by the all-time leader lookups, so counts
                // and leaders stay consistent.
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // Totals are summed per player over every qualifying season and phase, and the
                // comparison is strict. Example: totals 120, 80 and 80 with nb_points 80 give a
                // count of 1, since only 120 is above 80.
                using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) " +
                                                                 "FROM ( " +
                                                                     "SELECT points, id_joueur " +
                                                                     "FROM DYN_statistiques_archives_joueur " +
                                                                     "WHERE id_equipe=" + id_equipe + " " +
                                                                     " AND type_competition != " + (byte)TypeCompetition.Challenge +
                                                                     " AND id_competition > 0 " +
                                                                     "GROUP BY id_joueur " +
                                                                     "HAVING SUM(points) > " + nb_points +
                                                                     ")", infoBdd.Item1))
                {
                    // The outer COUNT counts the grouped players. A team with no qualifying rows
                    // therefore gives 0 rather than no row, and ExecuteScalar always has a value
                    // to convert.
                    valeur = Convert.ToInt32(command.ExecuteScalar());
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDeJoueursAyantMarquePlusSurLHistoireDeLEquipe")); }

            return valeur;
        }

        /// <summary>
        /// Counts the players whose total games played for the team, summed over all qualifying
        /// rows, is strictly greater than nb_matchs. Uses the same challenge and competition id
        /// filter as the points count, and returns 0 on error.
        /// </summary>
        public static int RechercherLeNombreDeJoueursAyantLePlusJoueSurLHistoireDeLEquipe(int id_equipe, int nb_matchs)
        {
            int valeur = 0;

            try
            {
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // A player with 30 games in one season and 25 in another totals 55 and is counted
                // when nb_matchs is 54 or less, but not when it is 55.
                using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) " +
                                                                 "FROM ( " +
                                                                    "SELECT match_joue, id_joueur " +
                                                                    "FROM DYN_statistiques_archives_joueur " +
                                                                    "WHERE id_equipe=" + id_equipe + " " +
                                                                     " AND type_competition != " + (byte)TypeCompetition.Challenge +
                                                                     " AND id_competition > 0 " +
                                                                    "GROUP BY id_joueur " +
                                                                    " HAVING SUM(match_joue) >" + nb_matchs +
                                                                    ")", infoBdd.Item1))
                {
                    valeur = Convert.ToInt32(command.ExecuteScalar());
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDeJoueursAyantLePlusJoueSurLHistoireDeLEquipe")); }

            return valeur;
        }

        /// <summary>
        /// Counts the players whose total passes for the team are strictly greater than nb_passes.
        /// Uses the same filters as the other history counts, and returns 0 on error.
        /// </summary>
        public static int RechercherLeNombreDeJoueursAyantFaitLePlusDePassesSurLHistoireDeLEquipe(int id_equipe, int nb_passes)
        {
            int valeur = 0;

            try
            {
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // Only the per player grouping matters to the outer COUNT, so selecting passes
                // alone gives the same count as the other threshold queries.
                using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) " +
                                                                 "FROM ( " +
                                                                 "SELECT passes " +
                                                                 "FROM DYN_statistiques_archives_joueur " +
                                                                     "WHERE id_equipe=" + id_equipe + " " +
                                                                     " AND type_competition != " + (byte)TypeCompetition.Challenge +
                                                                     " AND id_competition > 0 " +
                                                                    "GROUP BY id_joueur " +
                                                                    " HAVING SUM(passes) >" + nb_passes +
                                                                    ")", infoBdd.Item1))
                {
                    valeur = Convert.ToInt32(command.ExecuteScalar());
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDeJoueursAyantFaitLePlusDePassesSurLHistoireDeLEquipe")); }

            return valeur;
        }

        /// <summary>
        /// Counts the players whose combined rebound total for the team is strictly greater than
        /// nb_rebonds. Uses the same filters as the other history counts, and returns 0 on error.
        /// </summary>
        public static int RechercherLeNombreDeJoueursAyantPrisLePlusDeRebondsSurLHistoireDeLEquipe(int id_equipe, int nb_rebonds)
        {
            int valeur = 0;

            try
            {
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // Rebounds are the sum of defensive and offensive rebounds per row, then summed
                // per player.
                using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) " +
                                                                 "FROM ( " +
                                                                 "SELECT (reb_def+reb_off), id_joueur " +
                                                                 "FROM DYN_statistiques_archives_joueur " +
                                                                     "WHERE id_equipe=" + id_equipe + " " +
                                                                     " AND type_competition != " + (byte)TypeCompetition.Challenge +
                                                                     " AND id_competition > 0 " +
                                                                     "GROUP BY id_joueur " +
                                                                     " HAVING SUM(reb_def+reb_off) >" + nb_rebonds +
                                                                    ")", infoBdd.Item1))
                {
                    // Example: two rows with reb_def 6 and reb_off 2 each give the player 16
                    // rebounds, so that player is counted for any nb_rebonds up to 15.
                    valeur = Convert.ToInt32(command.ExecuteScalar());
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDeJoueursAyantPrisLePlusDeRebondsSurLHistoireDeLEquipe")); }

            return valeur;
        }

        /// <summary>
        /// Returns a two element array: index 0 is the player id, index 1 is the player's total.
        /// When the team has no qualifying rows or the query fails both stay 0.
        /// </summary>
        public static int[] RechercherLeMeilleurMarqueurDeLHistoireDeLEquipe(int id_equipe)
        {
            int[] valeur = new int[2];

            try
            {
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // Totals are grouped per player, sorted by descending sum and cut to one row. When
                // two players share the top total, the query does not fix which one is returned.
                // Example: totals 410, 410 and 300 return one of the two players with 410.
                using (SQLiteCommand command = new SQLiteCommand(" SELECT SUM(points) as somme, id_joueur " +
                                                                 " FROM DYN_statistiques_archives_joueur " +
                                                                 " WHERE id_equipe=" + id_equipe + 
                                                                     " AND type_competition != " + (byte)TypeCompetition.Challenge +
                                                                     " AND id_competition > 0 " +
                                                                 " GROUP BY id_joueur " +
                                                                     "ORDER BY somme DESC " +
                                                                    "LIMIT 1", infoBdd.Item1))
                using (SQLiteDataReader dataReader = command.ExecuteReader())
                {
                    // With no row, the array keeps the zeros it was created with, which is the
                    // same result an error gives.
                    if (dataReader.Read())
                    {
                        // Columns are read by name: the alias somme and the grouped id_joueur.
                        // Convert.ToInt32 narrows SQLite's 64-bit integers to int.
                        valeur[0] = Convert.ToInt32(dataReader["id_joueur"]);
                        valeur[1] = Convert.ToInt32(dataReader["somme"]);
                    }
                    dataReader.Close();
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeMeilleurMarqueurDeLHistoireDeLEquipe")); }

            return valeur;
        }

        /// <summary>
        /// Same layout as the top scorer lookup, with the total of defensive plus offensive
        /// rebounds. Both values stay 0 when nothing qualifies.
        /// </summary>
        public static int[] RechercherLeMeilleurRebondeurDeLHistoireDeLEquipe(int id_equipe)
        {
            int[] valeur = new int[2];

            try
            {
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // Defensive and offensive rebounds are added within each row, then summed per
                // player. A player with rows of 6 plus 2 and 3 plus 1 totals 12.
                using (SQLiteCommand command = new SQLiteCommand(" SELECT SUM(reb_def+reb_off) as somme, id_joueur " +
                                                                 " FROM DYN_statistiques_archives_joueur " +
                                                                 " WHERE id_equipe=" + id_equipe +
                                                                     " AND type_competition != " + (byte)TypeCompetition.Challenge +
                                                                     " AND id_competition > 0 " +
                                                                 " GROUP BY id_joueur " +
                                                                     "ORDER BY somme DESC " +
                                                                    "LIMIT 1", infoBdd.Item1))
                using (SQLiteDataReader dataReader = command.ExecuteReader())
                {
                    if (dataReader.Read())
                    {
                        // Index 0 gets the player id and index 1 the rebound total, in the same
                        // slots as the scorer lookup, so callers can read any of the four leader
                        // arrays the same way.
                        valeur[0] = Convert.ToInt32(dataReader["id_joueur"]);
                        valeur[1] = Convert.ToInt32(dataReader["somme"]);
                    }
                    dataReader.Close();
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeMeilleurRebondeurDeLHistoireDeLEquipe")); }

            return valeur;
        }

        /// <summary>
        /// Same layout as the top scorer lookup, with the total of passes.
        /// </summary>
        public static int[] RechercherLeMeilleurPasseurDeLHistoireDeLEquipe(int id_equipe)
        {
            int[] valeur = new int[2];

            try
            {
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // Only passes differs from the scorer lookup. The filter, grouping, tie behaviour
                // and zero result for an empty team are the same.
                using (SQLiteCommand command = new SQLiteCommand(" SELECT SUM(passes) as somme, id_joueur " +
                                                                 " FROM DYN_statistiques_archives_joueur " +
                                                                 " WHERE id_equipe=" + id_equipe + 
                                                                     " AND type_competition != " + (byte)TypeCompetition.Challenge +
                                                                     " AND id_competition > 0 " +
                                                                 " GROUP BY id_joueur " +
                                                                     "ORDER BY somme DESC " +
                                                                    "LIMIT 1", infoBdd.Item1))
                using (SQLiteDataReader dataReader = command.ExecuteReader())
                {
                    if (dataReader.Read())
                    {
                        valeur[0] = Convert.ToInt32(dataReader["id_joueur"]);
                        valeur[1] = Convert.ToInt32(dataReader["somme"]);
                    }
                    dataReader.Close();
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeMeilleurPasseurDeLHistoireDeLEquipe")); }

            return valeur;
        }

        /// <summary>
        /// Same layout as the top scorer lookup, with the total of games played.
        /// </summary>
        public static int[] RechercherLeJoueurLePlusCapeDeLHistoireDeLEquipe(int id_equipe)
        {
            int[] valeur = new int[2];

            try
            {
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // match_joue is summed over every qualifying season, competition and phase for
                // this team. The total is the player's games with this team under the shared
                // filter, not just one season's games.
                using (SQLiteCommand command = new SQLiteCommand(" SELECT SUM(match_joue) as somme, id_joueur " +
                                                                 " FROM DYN_statistiques_archives_joueur " +
                                                                 " WHERE id_equipe=" + id_equipe +
                                                                     " AND type_competition != " + (byte)TypeCompetition.Challenge +
                                                                     " AND id_competition > 0 " +
                                                                 " GROUP BY id_joueur " +
                                                                     "ORDER BY somme DESC " +
                                                                    "LIMIT 1", infoBdd.Item1))
                using (SQLiteDataReader dataReader = command.ExecuteReader())
                {
                    if (dataReader.Read())
                    {
                        valeur[0] = Convert.ToInt32(dataReader["id_joueur"]);
                        valeur[1] = Convert.ToInt32(dataReader["somme"]);
                    }
                    dataReader.Close();
                }

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeJoueurLePlusCapeDeLHistoireDeLEquipe")); }

            return valeur;
        }

        #endregion


        #region SQL INSERT

        /// <summary>
        /// Inserts one archive row and returns the command that ran it. On failure the exception is
        /// logged and the returned command may be null if the connection lookup failed, or a
        /// command that did not execute.
        /// </summary>
        public static SQLiteCommand InsererStatistiquesArchivesJoueurs(StatistiquesArchivesJoueur stats)
        {
            SQLiteCommand command = null;

            try
            {
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // The VALUES entries are matched to the column list by position, and both lists
                // hold 26 items. A new column needs its placeholder at the same position in the
                // VALUES list.
                command = new SQLiteCommand("INSERT INTO DYN_statistiques_archives_joueur " +
                    " (id_joueur, id_equipe, id_competition, pays_id, type_competition, " +
                    " saison_debut, saison_fin, " +
                    " match_joue, points, tirs_reussis, troispts_reussis, lf_reussis, tirs_tentes, troispts_tentes, lf_tentes, " +
                    " reb_def, reb_off, interceptions, balles_perdues, minutes, evaluation, fautes, fautes_provoquees, contres, passes, id_phase)" + 
                    " VALUES(@id_joueur, @id_equipe, @id_competition, @pays_id, @type_competition, " +
                    " @saison_debut, @saison_fin, "+
                    " @nb_matchs, @points, @deuxpts_reussis, @troispts_reussis, @lf_reussis, @deuxpts_tentes, @troispts_tentes, @lf_tentes, " +
                    " @reb_def, @reb_off, @interceptions, @balles_perdues, @minutes, @evaluation, @nombreFautes, @fautes_provoquees, @contres, @passes, @phase)", infoBdd.Item1);
                // Parameters are matched by name, so the order of these Add calls does not have to
                // follow the VALUES list.
                command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = stats.IdJoueur});
                command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = stats.IdEquipe});
                command.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = stats.IdCompetition});
                command.Parameters.Add(new SQLiteParameter("@pays_id", DbType.Int32) { Value = stats.PaydId});
                // type_competition is bound as a single byte, the same width as the (byte) casts
                // used when the queries above filter on TypeCompetition.Challenge.
                command.Parameters.Add(new SQLiteParameter("@type_competition", DbType.Byte) { Value = stats.TypeCompetition});
                // Season bounds are stored as seconds from DateMetier; every query in this class
                // compares against values built the same way.
                command.Parameters.Add(new SQLiteParameter("@saison_debut", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(stats.DateDebutPeriode) });
                command.Parameters.Add(new SQLiteParameter("@saison_fin", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(stats.DateFinPeriode) });
                command.Parameters.Add(new SQLiteParameter("@nb_matchs", DbType.Int32) { Value = stats.NbMatchsJoues});
                command.Parameters.Add(new SQLiteParameter("@points", DbType.Int32) { Value = stats.PointsTotalPeriode});
                // Column tirs_reussis takes TirsReussisPeriode through the parameter
                // @deuxpts_reussis, and tirs_tentes takes TirsTentesPeriode through
                // @deuxpts_tentes. The parameter name is only a label and does not decide the
                // column.
                command.Parameters.Add(new SQLiteParameter("@deuxpts_reussis", DbType.Int32) { Value = stats.TirsReussisPeriode});
                command.Parameters.Add(new SQLiteParameter("@troispts_reussis", DbType.Int32) { Value = stats.TirsA3ptsReussisPeriode});
                command.Parameters.Add(new SQLiteParameter("@lf_reussis", DbType.Int32) { Value = stats.LFReussisPeriode});
                command.Parameters.Add(new SQLiteParameter("@deuxpts_tentes", DbType.Int32) { Value = stats.TirsTentesPeriode});
                command.Parameters.Add(new SQLiteParameter("@troispts_tentes", DbType.Int32) { Value = stats.TirsA3ptsTentesPeriode});
                command.Parameters.Add(new SQLiteParameter("@lf_tentes", DbType.Int32) { Value = stats.LFTentesPeriode});
                command.Parameters.Add(new SQLiteParameter("@reb_def", DbType.Int32) { Value = stats.RebondsDefensifsPeriode});
                command.Parameters.Add(new SQLiteParameter("@reb_off", DbType.Int32) { Value = stats.RebondsOffensifsPeriode});
                command.Parameters.Add(new SQLiteParameter("@interceptions", DbType.Int32) { Value = stats.InterceptionsPeriode});
                command.Parameters.Add(new SQLiteParameter("@balles_perdues", DbType.Int32) { Value = stats.BallesPerduesPeriode});
                // The minutes column receives SecondesPeriode, so its unit is whatever that
                // property holds.
                command.Parameters.Add(new SQLiteParameter("@minutes", DbType.Int32) { Value = stats.SecondesPeriode});
                command.Parameters.Add(new SQLiteParameter("@evaluation", DbType.Int32) { Value = stats.EvaluationPeriode});
                // Column fautes takes FautesPeriode through @nombreFautes, match_joue takes
                // NbMatchsJoues through @nb_matchs, and id_phase takes IdPhase through @phase.
                command.Parameters.Add(new SQLiteParameter("@nombreFautes", DbType.Int32) { Value = stats.FautesPeriode });
                command.Parameters.Add(new SQLiteParameter("@fautes_provoquees", DbType.Int32) { Value = stats.FautesProvoqueesPeriode });
                command.Parameters.Add(new SQLiteParameter("@contres", DbType.Int32) { Value = stats.ContresPeriode });
                command.Parameters.Add(new SQLiteParameter("@passes", DbType.Int32) { Value = stats.PassesDecisivesPeriode });
                command.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = stats.IdPhase });
                // Runs the insert once. The command is not wrapped in a using block, so after it
                // has run it is handed to the caller as the return value.
                command.ExecuteNonQuery();

                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererStatistiquesArchivesJoueurs")); }

            return command;
        }

        #endregion

        #region SQL DELETE

        /// <summary>
        /// Deletes the rows matching the player, team, competition, competition type, phase and
        /// exact season start. Unlike the duplicate check there is no 25 second tolerance, so the
        /// start must equal the stored value.
        /// </summary>
        public static SQLiteCommand SupprimerStatistiquesArchivesJoueurs(StatistiquesArchivesJoueur statistiquesArchivesJoueur)
        {
            SQLiteCommand command = null;

            try
            {
                DatabaseInfos infoBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // type_competition is written into the SQL text from the object's property, while
                // the insert binds the same value as a byte parameter.
                command = new SQLiteCommand("DELETE FROM DYN_statistiques_archives_joueur WHERE id_joueur=" + statistiquesArchivesJoueur.IdJoueur +
                    " AND id_equipe=" + statistiquesArchivesJoueur.IdEquipe +
                    " AND id_competition=" + statistiquesArchivesJoueur.IdCompetition +
                    " AND type_competition=" + statistiquesArchivesJoueur.TypeCompetition +
                    " AND id_phase=" + statistiquesArchivesJoueur.IdPhase +
                    " AND saison_debut=@saison_debut", infoBdd.Item1);
                // Prepare is called before the parameter is added; the value is still bound when
                // ExecuteNonQuery runs.
                command.Prepare();
                // The start is converted with the same DateMetier call the insert used, so it
                // equals the stored value for the same DateDebutPeriode. saison_fin is not
                // compared, so rows that differ only in their end date are deleted together.
                command.Parameters.Add(new SQLiteParameter("@saison_debut", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(statistiquesArchivesJoueur.DateDebutPeriode) });
                // Deleting zero rows is not an error: the command still runs and is returned as
                // usual.
                command.ExecuteNonQuery();
                if (infoBdd.Item2) infoBdd.Item1.Close();
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerStatistiquesArchivesJoueurs")); }

            return command;
        }

        #endregion
    }
}
