/*
 * Reads, writes and deletes per-player, per-match statistic rows in the SQLite table DYN_stat,
 * turning each row read into a StatistiquesJoueur or into per-player aggregates. Every method gets
 * the shared connection from Connexion_Bdd.getCurrentSQLiteConnection, runs one SQL command, and
 * closes the connection only when the returned Item2 flag is set. Several readers join
 * DYN_calendrier to attach the match date and an opponent id, and they skip archived calendar
 * rows. Any exception is caught and passed to Monitoring.Exception, and the method then returns
 * whatever it had built so far. The class keeps no state besides a log-prefix constant, so the
 * methods need no calling order.
 */
using LibCONSTANTES.Constantes;
using LibMETIER.Competitions.Phases;
using LibBDD;
using LibCONSTANTES;
using LibMETIER;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Security.Policy;

namespace LibDAO.Statistiques
{
    /// <summary>
    /// Stateless data-access class: every query is built and run inside the method that needs it.
    /// Only AjouterStatistiqueJoueur and SupprimerStatistiquesDunMatch are instance methods, but
    /// they read no fields either.
    /// </summary>
    public class Statistiques_DAO
    {
        /// <summary>
        /// Prefix put in front of the method name in every log message sent to
        /// Monitoring.Exception, so a logged error can be traced back to this class.
        /// </summary>
        const string nomClasse = "Statistiques_DAO";

        /// <summary>
        /// Recherche tous les joueurs qui ont au moins un match avec des statistiques en base
        /// </summary>
        /// <returns></returns>
        public static List<int> RechercherTousLesJoueursQuiOntDesStats()
        {
            // Filled row by row. If an exception interrupts the read, the ids already added are
            // still returned.
            List<int> ids = new List<int>();
            try
            {
                // Item1 is the connection the command runs on. Item2 decides, at the end, whether
                // this method closes it.
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // DISTINCT together with GROUP BY yields each player id once, however many matches
                // that player has rows for.
                String commandText = "SELECT DISTINCT id_joueur FROM DYN_stat GROUP BY id_joueur";
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ids.Add(Convert.ToInt32(reader["id_joueur"]));
                        }
                        reader.Close();
                    }
                }
                // Reached only when no exception was thrown. When Item2 is false, the connection
                // stays open after the call.
                if (connexionBdd.Item2) connexionBdd.Item1.Close();                
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so callers get an empty or partial list
                // rather than an exception.
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherTousLesJoueursQuiOntDesStats"));
            }

            return ids;
        }

        /// <summary>
        /// Recherche tous les joueurs qui ont au moins un match avec des statistiques en base dans une compétition
        /// </summary>
        /// <returns></returns>
        public static List<int> RechercherTousLesJoueursQuiOntDesStatsDansLaCompetition(int id_competition)
        {
            // Same result shape as RechercherTousLesJoueursQuiOntDesStats, limited to rows whose
            // id_championnat equals the given competition id.
            List<int> ids = new List<int>();
            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // The competition id is bound through the @id_competition parameter instead of
                // being pasted into the SQL text.
                using (SQLiteCommand command = new SQLiteCommand("SELECT DISTINCT id_joueur FROM DYN_stat WHERE id_championnat=@id_competition GROUP BY id_joueur", connexionBdd.Item1))
                {
                    command.Prepare();
                    // The parameter is typed as Int32 to match the int id passed in.
                    command.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ids.Add(Convert.ToInt32(reader["id_joueur"]));
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherTousLesJoueursQuiOntDesStatsDansLaCompetition"));
            }

            return ids;
        }

        /// <summary>
        /// Recherche les statistiques des joueurs choisis pour tous les matches où ils ont joués de l'équipe choisie
        /// </summary>
        /// <param name="_id_equipe"></param>
        /// <param name="_listeJoueurs"></param>
        /// <returns></returns>
        public static List<StatistiquesJoueur> RechercherLesStatistiquesDesJoueursDUneEquipe(int _id_equipe, List<int> _listeJoueurs)
        {
            // Stays empty when the player list is empty, because no query is run in that case.
            List<StatistiquesJoueur> mlisteStats = new List<StatistiquesJoueur>();
            try
            {
                // An empty player list would leave the IN clause with nothing in it, so the whole
                // query is skipped.
                if (_listeJoueurs.Count > 0)
                {
                    // On construit la chaine pour la restriction sur les joueurs à sélectionner
                    DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                    // Builds the player filter as text. For example, ids 4, 9 and 12 give " AND
                    // id_joueur IN (4, 9, 12 )".
                    string criteres_joueurs = " AND id_joueur IN (";

                    // Chaine de paramètres
                    for (int i = 0; i < _listeJoueurs.Count; i++)
                    {
                        if (i > 0) criteres_joueurs += ", ";
                        // The ints are appended as their decimal text. The separator is written
                        // before every element except the first, so no comma is left trailing.
                        criteres_joueurs += _listeJoueurs[i];
                    }

                    criteres_joueurs += " )";

                    // Returns the rows for the team that also belong to one of the listed players,
                    // covering every match those players have rows for.
                    string commandText = "SELECT *  FROM DYN_stat  WHERE id_equipe=" + _id_equipe + " " + criteres_joueurs;
                    using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                    {
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // StatistiquesJoueur builds itself from the current reader row, so
                                // the SELECT * column set must be the one that constructor reads.
                                mlisteStats.Add(new StatistiquesJoueur(reader));
                            }
                            reader.Close();
                        }
                    }
                    if (connexionBdd.Item2) connexionBdd.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesStatistiquesDesJoueursDUneEquipe"));
            }

            // One element per DYN_stat row, so a player with five matches for the team appears
            // five times.
            return mlisteStats;
        }

        /// <summary>
        /// Recherche les statistiques d'un match
        /// </summary>
        /// <param name="id_match"></param>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static StatistiquesEquipe RechercherLesStatsdeLEquipePourUnMatch(int id_match, int id_equipe)
        {
            // Created before the query runs, so the caller gets an empty StatistiquesEquipe, never
            // null, when no rows match or the query fails.
            StatistiquesEquipe stats = new StatistiquesEquipe();

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                string commandText = "SELECT *  FROM DYN_stat  WHERE id_equipe=" + id_equipe + " AND match_id=" + id_match;
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each player row of the team for this match is folded into the team
                            // object through AddStats, with the second argument set to false.
                            stats.AddStats(new StatistiquesJoueur(reader), false);
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesStatsdeLEquipePourUnMatch"));
            }

            // Holds the combined rows of every player of the team in that match.
            return stats;
        }

        /// <summary>
        /// Rechercher les statistiques d'un joueur pour le match
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="id_match"></param>
        /// <returns></returns>
        public static StatistiquesJoueur RechercherStatistiquesJoueurMatch(int id_joueur, int id_match)
        {
            // Stays null when the player has no row for the match or the query fails. Callers must
            // check for null.
            StatistiquesJoueur stats = null;

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                string commandText = "SELECT * FROM DYN_stat WHERE id_joueur=" + id_joueur + " AND match_id=" + id_match;
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // Loops over every matching row, so if several rows exist for the same
                        // player and match, the last one read is returned.
                        while (reader.Read())
                        {
                            stats = new StatistiquesJoueur(reader);
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherStatistiquesJoueurMatch"));
            }

            // Either null or the statistics built from the last row read.
            return stats;
        }

        /// <summary>
        /// Rechercher les statistiques des joueurs pour d'une équipe pour le match
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="id_match"></param>
        /// <returns></returns>
        public static List<StatistiquesJoueur> RechercherStatistiquesEquipeMatch(int id_equipe, int id_match)
        {
            // Returns the same rows as RechercherLesStatsdeLEquipePourUnMatch, but as separate
            // per-player objects instead of one aggregate.
            List<StatistiquesJoueur> liste_joueurs = new List<StatistiquesJoueur>();

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                string commandText = "SELECT * FROM DYN_stat WHERE id_equipe=" + id_equipe + " AND match_id=" + id_match;
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            liste_joueurs.Add(new StatistiquesJoueur(reader));
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherStatistiquesEquipeMatch"));
            }

            return liste_joueurs;
        }

        /// <summary>
        /// Rechercher les statistiques primaires du match
        /// </summary>
        /// <param name="id_match"></param>
        /// <returns></returns>
        public static List<StatistiquesJoueur> RechercherLesStatistiquesDUnMatch(int id_match)
        {
            // Holds one entry per player row of the match, across both teams, because no team
            // filter is applied.
            List<StatistiquesJoueur> liste_stats = new List<StatistiquesJoueur>();

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only match_id restricts the rows. The calendar is not joined, so archived
                // matches are included too.
                string commandText = "SELECT * FROM DYN_stat WHERE match_id=" + id_match;
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            liste_stats.Add(new StatistiquesJoueur(reader));
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesStatistiquesDUnMatch"));
            }

            return liste_stats;
        }

        /// <summary>
        /// Rechercher les statistiques sur chacun des matches donnés
        /// </summary>
        /// <param name="ids_match"></param>
        /// <returns></returns>
        public static List<StatistiquesJoueur> RechercherLesStatistiquesDesMatchs(List<int> ids_match)
        {
            // Empty when the id list is empty or the query fails.
            List<StatistiquesJoueur> liste_stats = new List<StatistiquesJoueur>();

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // The connection is fetched even for an empty list. The query is skipped, but the
                // Item2 close below still runs.
                if (ids_match.Count > 0)
                {
                    // Comma-separated match ids with no spaces. For example, 3, 5 and 8 give
                    // "3,5,8".
                    String ids_match_float = String.Empty;
                    for (int i = 0; i < ids_match.Count; i++)
                    {
                        if (i > 0) ids_match_float += ",";
                        ids_match_float += ids_match[i];
                    }

                    // One query fetches every row of all the listed matches, in whatever order
                    // SQLite returns them.
                    string commandText = "SELECT * FROM DYN_stat WHERE match_id IN (" + ids_match_float + ")";
                    using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                    {
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                liste_stats.Add(new StatistiquesJoueur(reader));
                            }
                            reader.Close();
                        }
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesStatistiquesDesMatchs"));
            }

            return liste_stats;
        }

        /// <summary>
        /// Rechercher les statistiques d'un joueur pour son match
        /// </summary>
        /// <param name="id_match"></param>
        /// <param name="id_joueur"></param>
        /// <returns></returns>
        public static StatistiquesJoueur RechercherLesStatistiquesDUnMatchPourUnJoueur(int id_match, int id_joueur)
        {
            // Null unless at least one row matches.
            StatistiquesJoueur stats_joueur = null;

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                string commandText = "SELECT * FROM DYN_stat WHERE match_id=" + id_match + " AND id_joueur=" + id_joueur;
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // Reads at most one row. If several rows match, the first one read is
                        // used, unlike RechercherStatistiquesJoueurMatch, which keeps the last.
                        if (reader.Read())
                        {
                            stats_joueur = new StatistiquesJoueur(reader);
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesStatistiquesDUnMatchPourUnJoueur"));
            }

            // Callers must handle a null return when the player has no row for the match.
            return stats_joueur;
        }

        /// <summary>
        /// Rechercher les stats d'un joueur sur tous les matches, avec la date du match et l'identifiant de l'équipe adverse
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <returns></returns>
        public static List<TupleStatsAndDatePlayer> RechercherLesStatistiquesDUnJoueur(int id_joueur)
        {
            // Each element pairs a row with the match date and a signed opponent team id.
            List<TupleStatsAndDatePlayer> stats_joueur = new List<TupleStatsAndDatePlayer>();

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // The join adds date, equipe_home and equipe_away from the calendar. archives=0
                // keeps only calendar rows that are not archived, and rows with no calendar entry
                // drop out.
                string commandText = "SELECT DYN_stat.*, DYN_calendrier.date, DYN_calendrier.equipe_home, DYN_calendrier.equipe_away " +
                    " FROM DYN_stat, DYN_calendrier ON DYN_calendrier.match_id=DYN_stat.match_id " +
                    " WHERE id_joueur=" + id_joueur + " AND DYN_calendrier.archives=" + (byte)0;
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {

                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            StatistiquesJoueur sj = new StatistiquesJoueur(reader);

                            // The date column holds seconds, which DateMetier converts into a date
                            // object. Sign of the opponent id: with home 12 and away 7, a row for
                            // team 12 stores -7 and a row for team 7 stores 12. A negative value
                            // therefore means the player's team was at home. If the row's team
                            // matches neither side, the home id is stored as a positive value.
                            stats_joueur.Add(new TupleStatsAndDatePlayer(sj, DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(reader["date"])), 
                                // Si l'équipe est l'équipe home, on ajoute l'identifant de l'équipe away en négatif
                                (Convert.ToInt32(reader["equipe_home"]) == sj.IdEquipe) ? 
                                -1*Convert.ToInt32(reader["equipe_away"]) : 
                                // Sinon on ajoute l'identifant de l'équipe home
                                Convert.ToInt32(reader["equipe_home"])));
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesStatistiquesDUnJoueur"));
            }

            return stats_joueur;
        }

        /// <summary>
        /// Rechercher les stats d'un groupe de  joueur sur tous les matches, avec la date du match et l'identifiant de l'équipe adverse
        /// </summary>
        /// <param name="ids_joueurs"></param>
        /// <returns></returns>
        public static List<TupleStatsAndDatePlayer> RechercherLesStatistiquesDesJoueurs(List<int> ids_joueurs)
        {
            // Same output as RechercherLesStatistiquesDUnJoueur, for several players in one query.
            List<TupleStatsAndDatePlayer> stats_joueur = new List<TupleStatsAndDatePlayer>();

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // Comma-separated player ids with no spaces. For example, 2 and 15 give "2,15".
                string list_ids = string.Empty;
                for (int i = 0; i < ids_joueurs.Count; i++)
                {
                    if (i > 0) list_ids += ",";
                    list_ids += ids_joueurs[i];
                }

                // Same join, archive filter and opponent-sign rule as the single-player version,
                // but with an IN list in place of one id.
                string commandText = "SELECT DYN_stat.*, DYN_calendrier.date, DYN_calendrier.equipe_home, DYN_calendrier.equipe_away " +
                    " FROM DYN_stat, DYN_calendrier ON DYN_calendrier.match_id=DYN_stat.match_id " +
                    " WHERE id_joueur IN (" + list_ids + ") AND DYN_calendrier.archives=" + (byte)0;
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {

                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            StatistiquesJoueur sj = new StatistiquesJoueur(reader);
                            stats_joueur.Add(new TupleStatsAndDatePlayer(sj, DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(reader["date"])),
                                // Si l'équipe est l'équipe home, on ajoute l'identifant de l'équipe away en négatif
                                (Convert.ToInt32(reader["equipe_home"]) == sj.IdEquipe) ? 
                                -1 * Convert.ToInt32(reader["equipe_away"]) : 
                                // Sinon on ajoute l'identifant de l'équipe home
                                Convert.ToInt32(reader["equipe_home"])));
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesStatistiquesDesJoueurs"));
            }

            return stats_joueur;
        }

        /// <summary>
        /// Rechercher les stats d'une compétition pour l'ensemble des joueurs
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_phase"></param>
        /// <returns></returns>
        public static List<TupleStatsAndDatePlayer> RechercherLesStatistiquesDeLaCompetition(int id_competition, int id_phase)
        {
            // Holds non-friendly rows of one competition, optionally limited to one phase, each
            // paired with date and signed opponent.
            List<TupleStatsAndDatePlayer> stats_joueur = new List<TupleStatsAndDatePlayer>();

            try
            {
                // The connection is taken before the query text is assembled. The assembly itself
                // touches no database.
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // Despite its name, this holds the optional phase condition, not a list of ids. It
                // stays empty when every phase is wanted.
                string list_ids = string.Empty;

                // Rechercher toutes les stats
                if (id_phase == (int)PhaseCompetition.Tous)
                { 
                    // Pas de condition de sélection sur la phase
                }
                else // Ne rechercher que les stats d'une phase donnée
                {
                    // Any value other than PhaseCompetition.Tous is treated as a single phase id.
                    // For example, 2 adds " AND id_phase=2 ".
                    list_ids = " AND id_phase=" + id_phase + " ";
                }
                
                // Rows whose DYN_stat.type_competition equals TypeCompetition.Amical are excluded.
                // The phase clause is spliced in between the competition filter and the archive
                // filter.
                string commandText = "SELECT DYN_stat.*, DYN_calendrier.date, DYN_calendrier.equipe_home, DYN_calendrier.equipe_away " +
                    " FROM DYN_stat, DYN_calendrier ON DYN_calendrier.match_id=DYN_stat.match_id " +
                    " WHERE id_championnat=" + id_competition + " AND DYN_stat.type_competition!=" + (byte)TypeCompetition.Amical + list_ids +
                    "  AND DYN_calendrier.archives=" + (byte)0;
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            StatistiquesJoueur sj = new StatistiquesJoueur(reader);

                            // The opponent id follows the same sign rule: negated away id when the
                            // row's team is the home team, otherwise the home id.
                            stats_joueur.Add(new TupleStatsAndDatePlayer(sj, DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(reader["date"])),
                                // Si l'équipe est l'équipe home, on ajoute l'identifant de l'équipe away en négatif
                                (Convert.ToInt32(reader["equipe_home"]) == sj.IdEquipe) ? 
                                -1 * Convert.ToInt32(reader["equipe_away"]) : 
                                // Sinon on ajoute l'identifant de l'équipe home
                                Convert.ToInt32(reader["equipe_home"])));
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesStatistiquesDeLaCompetition"));
            }

            return stats_joueur;
        }

        /// <summary>
        /// Rechercher les stats d'une équipe
        /// </summary>
        /// <returns></returns>
        public static List<TupleStatsAndDatePlayer> RechercherLesStatistiquesDeLEquipe(int id_equipe)
        {
            // Holds every non-archived row recorded for one team, from any competition.
            List<TupleStatsAndDatePlayer> stats_joueur = new List<TupleStatsAndDatePlayer>();

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // The column is qualified as DYN_stat.id_equipe so the filter applies to the
                // statistic row's own team.
                string commandText = "SELECT DYN_stat.*, DYN_calendrier.date, DYN_calendrier.equipe_home, DYN_calendrier.equipe_away " +
                    " FROM DYN_stat, DYN_calendrier ON DYN_calendrier.match_id=DYN_stat.match_id " +
                    " WHERE DYN_stat.id_equipe=" + id_equipe +
                    " AND DYN_calendrier.archives=" + (byte)0;
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            StatistiquesJoueur sj = new StatistiquesJoueur(reader);

                            // Since the filter fixes the team, the sign of the opponent id here
                            // just says whether that team was at home (negative) or away.
                            stats_joueur.Add(new TupleStatsAndDatePlayer(sj, DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(reader["date"])),
                                // Si l'équipe est l'équipe home, on ajoute l'identifant de l'équipe away en négatif
                                (Convert.ToInt32(reader["equipe_home"]) == sj.IdEquipe) ? 
                                -1 * Convert.ToInt32(reader["equipe_away"]) : 
                                // Sinon on ajoute l'identifant de l'équipe home
                                Convert.ToInt32(reader["equipe_home"])));
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesStatistiquesDeLEquipe"));
            }

            return stats_joueur;
        }

        /// <summary>
        /// Answers whether the player has at least one row whose match is present and not archived
        /// in the calendar.
        /// </summary>
        public static bool EstCeQueLeJoueurADesStatistiques(int id_joueur)
        {
            bool res = false;

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // COUNT(*) returns one number, so ExecuteScalar is enough and no reader is opened.
                string commandText = "SELECT COUNT(*)  FROM DYN_stat, DYN_calendrier ON DYN_calendrier.match_id=DYN_stat.match_id " +
                    " WHERE id_joueur=" + id_joueur + " AND DYN_calendrier.archives=" + (byte)0;
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    // A count of 1 or more gives true. Rows tied only to archived or missing
                    // calendar entries count as no statistics.
                    res = (Convert.ToInt32(command.ExecuteScalar()) > 0);
                }                
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EstCeQueLeJoueurADesStatistiques"));
                // Any failure is reported as "no statistics" rather than being rethrown.
                res = false;
            }

            return res;
        }

        /// <summary>
        /// Retournes le nombre de points marqués par les remplaçants d'une équipe donnée, sur une compétition.
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static int RechercherLeNombreDePointsMarquesParLeBanc(int id_competition, int id_equipe)
        {
            // Sum of points from rows with cinq_majeur equal to 0, for one team in one
            // competition.
            int res = 0;

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // cinq_majeur=0 selects the rows not flagged as starters. The sum covers every
                // match of that competition for the team, friendlies and archived matches
                // included.
                string commandText = "SELECT SUM(points) FROM DYN_stat WHERE id_championnat=" + id_competition + " AND id_equipe=" + id_equipe + " AND cinq_majeur=" + (byte)0;
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    // The single aggregate value is converted to int. For example, bench rows of
                    // 8, 0 and 11 points return 19.
                    res = Convert.ToInt32(command.ExecuteScalar());
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDePointsMarquesParLeBanc"));
                // Any exception ends with 0, the same value returned when nothing was scored.
                res = 0;
            }

            return res;
        }

        /// <summary>
        /// Recherche tout l'historique des statistiques pour tous les matches connus
        /// </summary>
        /// <returns></returns>
        public static List<TupleStatsAndDatePlayer> RechercherToutesLesStatistiques()
        {
            // Holds every non-archived row in the table with date and signed opponent id. Memory
            // use grows with the whole table.
            List<TupleStatsAndDatePlayer> stats_joueur = new List<TupleStatsAndDatePlayer>();

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // The only filter is the archive flag. The leading space is missing before WHERE,
                // but the closing quote of the previous fragment already ends with a space.
                string requete = "SELECT DYN_stat.*, DYN_calendrier.date, DYN_calendrier.equipe_home, DYN_calendrier.equipe_away " +
                    " FROM DYN_stat, DYN_calendrier ON DYN_calendrier.match_id=DYN_stat.match_id " +
                    "WHERE DYN_calendrier.archives=" + (byte)0;
                using (SQLiteCommand command = new SQLiteCommand(requete, connexionBdd.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            StatistiquesJoueur sj = new StatistiquesJoueur(reader);

                            // Same signed-opponent rule as the other calendar-joined readers,
                            // written on a single line.
                            stats_joueur.Add(new TupleStatsAndDatePlayer(sj, DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(reader["date"])),
                                // Si l'équipe est l'équipe home, on ajoute l'identifant de l'équipe away en négatif
                                (Convert.ToInt32(reader["equipe_home"]) == sj.IdEquipe) ? -1 * Convert.ToInt32(reader["equipe_away"]) : Convert.ToInt32(reader["equipe_home"])));
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherToutesLesStatistiques"));
            }

            return stats_joueur;
        }
        /// <summary>
        /// Rechercher les stats d'un championnat pour l'ensemble des joueurs
        /// </summary>        
        /// <returns></returns>
        public static List<StatistiquesJoueur> RechercherLesStatistiquesDUnChampionnat(int id_championnat, List<int> joueurs_a_inclure)
        {
            // Returns plain StatistiquesJoueur objects, with no date or opponent, for a
            // championship.
            List<StatistiquesJoueur> stats_joueur = new List<StatistiquesJoueur>();

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                string condition_joueurs = String.Empty;
                // A null or empty player list means no player restriction, so every player's rows
                // are returned.
                if (joueurs_a_inclure != null && joueurs_a_inclure.Count > 0)
                {
                    condition_joueurs = " AND DYN_stat.id_joueur IN(";
                    for (int i = 0; i < joueurs_a_inclure.Count; i++)
                    {
                        if (i > 0) condition_joueurs += ", ";
                        condition_joueurs += joueurs_a_inclure[i].ToString();
                    }
                    condition_joueurs += ")";
                }

                // Uses only DYN_stat, so archived matches are not filtered out here, unlike the
                // calendar-joined readers. Friendly rows are excluded.
                string commandText = "SELECT DYN_stat.*"+
                    "  FROM DYN_stat" +
                    "  WHERE id_championnat=" + id_championnat + " AND type_competition!=" + (byte)TypeCompetition.Amical + condition_joueurs;
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // One object per matching row, each keeping the columns read by its
                            // constructor.
                            StatistiquesJoueur sj = new StatistiquesJoueur(reader);
                            stats_joueur.Add(sj);
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesStatistiquesDUnChampionnat"));
            }

            return stats_joueur;
        }

        /// <summary>
        /// Computes each listed player's average points for one competition, type and country,
        /// sorted from highest average to lowest.
        /// </summary>
        public static List<TupleStatJoueurDouble> RechercherLesStatistiquesPointsAPartirDeLaComposition(List<CompositionEquipe> list, int id_competition, byte type_competition, int pays_id)
        {
            List<TupleStatJoueurDouble> stats_joueur = new List<TupleStatJoueurDouble>();

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // The player ids are taken from CompositionEquipe.IdJoueur and pasted into the
                // text, while the other three filters are bound as parameters.
                string condition_joueurs = " AND id_joueur IN (";
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) condition_joueurs += ", ";
                    condition_joueurs += list[i].IdJoueur;
                }
                condition_joueurs += " )";

                // GROUP BY id_joueur gives one row per player. Players with no rows matching all
                // three filters are simply missing from the result.
                string commandText = "SELECT id_joueur, AVG(points) as moyenne " +
                    " FROM DYN_stat" +
                    "  WHERE id_championnat=@idc AND type_competition=@type AND pays_id=@pays " +
                    condition_joueurs + " GROUP BY id_joueur " +
                    " ORDER BY moyenne DESC";

                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    command.Prepare();
                    // The three parameter names must match @idc, @type and @pays in the SQL text.
                    command.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = id_competition });
                    command.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = type_competition });
                    command.Parameters.Add(new SQLiteParameter("@pays", DbType.Int32) { Value = pays_id });
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // AVG returns a real value. For example, games of 10, 15 and 20 points
                            // give 15.0, paired with the player id.
                            stats_joueur.Add(new TupleStatJoueurDouble(Convert.ToInt32(reader["id_joueur"]), 
                                Convert.ToDouble(reader["moyenne"])));
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesStatistiquesPointsAPartirDeLaComposition"));
            }

            return stats_joueur;
        }

        /// <summary>
        /// Same query as RechercherLesStatistiquesPointsAPartirDeLaComposition, averaging the
        /// evaluation column instead of points.
        /// </summary>
        public static List<TupleStatJoueurDouble> RechercherLesStatistiquesEvaluationAPartirDeLaComposition(List<CompositionEquipe> list, int id_competition, byte type_competition, int pays_id)
        {
            List<TupleStatJoueurDouble> stats_joueur = new List<TupleStatJoueurDouble>();

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                string condition_joueurs = " AND id_joueur IN (";
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) condition_joueurs += ", ";
                    condition_joueurs += list[i].IdJoueur;
                }
                condition_joueurs += " )";

                // The result is sorted by average evaluation in descending order, so the first
                // element has the highest average.
                string commandText = "SELECT id_joueur, AVG(evaluation) as moyenne " +
                    " FROM DYN_stat" +
                    "  WHERE id_championnat=@idc AND type_competition=@type AND pays_id=@pays " +
                    condition_joueurs + " GROUP BY id_joueur " +
                    " ORDER BY moyenne DESC";

                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = id_competition });
                    command.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = type_competition });
                    command.Parameters.Add(new SQLiteParameter("@pays", DbType.Int32) { Value = pays_id });

                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            stats_joueur.Add(new TupleStatJoueurDouble(Convert.ToInt32(reader["id_joueur"]),
                                Convert.ToDouble(reader["moyenne"])));
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (System.Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesStatistiquesEvaluationAPartirDeLaComposition"));
            }

            return stats_joueur;
        }

        /// <summary>
        /// Lists players whose free-throw ratio over all their rows clears a threshold, together
        /// with that ratio as a percentage.
        /// </summary>
        public static List<TupleStatJoueurDouble> RechercherTousLesJoueursEnFonctionDeLeurMoyenneAuxLF(int pourcentage_seuil, List<LibMETIER.Equipes.Clubs.EquipeClub> equipesJouables, int nombre_lf_tires, bool isSwitched = false)
        {
            List<TupleStatJoueurDouble> stats_joueur = new List<TupleStatJoueurDouble>();

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                String equipesJouablesString = String.Empty;
                // A null or empty team list leaves the string empty, which turns off the team
                // filter further down.
                if (equipesJouables != null)
                {
                    for (int i = 0; i < equipesJouables.Count; i++)
                    {
                        if (i > 0) equipesJouablesString += ",";
                        equipesJouablesString += equipesJouables[i].IdEquipe;
                    }
                }

                // Rows of type TypeCompetition.Association are excluded. HAVING keeps a player
                // only with at least nombre_lf_tires attempts and a ratio on the chosen side of
                // the threshold: >= normally, <= when isSwitched is true. 1.0* forces real
                // division, so 3/4 gives 0.75 rather than 0. InvariantCulture writes 75 as "0.75",
                // with a point that SQL can parse. A player with 0 attempts divides by zero, which
                // SQLite evaluates to NULL, so such a player is dropped.
                string commandText = "SELECT id_joueur, SUM(lf_reussi) as success, SUM(lf_tente) as total" +
                    " FROM DYN_stat " +
                    " WHERE type_competition!="+ (byte)TypeCompetition.Association +" " +
                    (equipesJouablesString.Length > 0 ? " AND id_equipe IN (" + equipesJouablesString + ") " : "") +
                    " GROUP BY id_joueur " +
                    " HAVING total>="+ nombre_lf_tires + " AND 1.0*success/total " + (isSwitched?"<=":">=") + " "+(pourcentage_seuil/100.0).ToString(CultureInfo.InvariantCulture);

                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Returns the ratio as a percentage, for example 30 made of 40
                            // attempted gives 75.0.
                            stats_joueur.Add(new TupleStatJoueurDouble(Convert.ToInt32(reader["id_joueur"]),
                                Convert.ToDouble(reader["success"])*100.0 / Convert.ToDouble(reader["total"])));
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                // MethodBase.GetCurrentMethod supplies the method name for the log, instead of the
                // string passed to MethodInfoHelper elsewhere.
                Monitoring.Exception(ex, nomClasse + " > " + System.Reflection.MethodBase.GetCurrentMethod());
            }

            return stats_joueur;
        }

        /// <summary>
        /// Same filtering and percentage as RechercherTousLesJoueursEnFonctionDeLeurMoyenneAuxLF,
        /// applied to the three-point columns.
        /// </summary>
        public static List<TupleStatJoueurDouble> RechercherTousLesJoueursEnFonctionDeLeurMoyenneA3Pts(int pourcentage_seuil, List<LibMETIER.Equipes.Clubs.EquipeClub> equipesJouables, int nombre_3pts_tires, bool isSwitched = false)
        {
            List<TupleStatJoueurDouble> stats_joueur = new List<TupleStatJoueurDouble>();

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                String equipesJouablesString = String.Empty;
                if (equipesJouables != null)
                {
                    for (int i = 0; i < equipesJouables.Count; i++)
                    {
                        if (i > 0) equipesJouablesString += ",";
                        equipesJouablesString += equipesJouables[i].IdEquipe;
                    }
                }

                // With a threshold of 40, a minimum of 50 and isSwitched false, a player with 21
                // made out of 50 attempted (0.42) is kept, and one with 19 made out of 50 (0.38)
                // is not.
                string commandText = "SELECT id_joueur, SUM(trois_pts_reussi) as success, SUM(trois_pts_tente) as total" +
                    " FROM DYN_stat " +
                    " WHERE type_competition!=" + (byte)TypeCompetition.Association + " " +
                    (equipesJouablesString.Length > 0 ? " AND id_equipe IN (" + equipesJouablesString + ") " : "") +
                    " GROUP BY id_joueur " +
                    " HAVING total>=" + nombre_3pts_tires + " AND 1.0*success/total " + (isSwitched ? "<=" : ">=") + " " + (pourcentage_seuil / 100.0).ToString(CultureInfo.InvariantCulture);

                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Percentage made. For example, 21 made out of 50 gives 42.0.
                            stats_joueur.Add(new TupleStatJoueurDouble(Convert.ToInt32(reader["id_joueur"]),
                                Convert.ToDouble(reader["success"]) * 100.0 / Convert.ToDouble(reader["total"])));
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + System.Reflection.MethodBase.GetCurrentMethod());
            }

            return stats_joueur;
        }

        /// <summary>
        /// Same filtering and percentage as the other two threshold methods, applied to the
        /// tir_reussi and tir_tente columns.
        /// </summary>
        public static List<TupleStatJoueurDouble> RechercherTousLesJoueursEnFonctionDeLeurMoyenneAuxTirs(int pourcentage_seuil, List<LibMETIER.Equipes.Clubs.EquipeClub> equipesJouables, int nombre_tirs_tentes, bool isSwitched = false)
        {
            List<TupleStatJoueurDouble> stats_joueur = new List<TupleStatJoueurDouble>();

            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                String equipesJouablesString = String.Empty;
                if (equipesJouables != null)
                {
                    for (int i = 0; i < equipesJouables.Count; i++)
                    {
                        if (i > 0) equipesJouablesString += ",";
                        equipesJouablesString += equipesJouables[i].IdEquipe;
                    }
                }

                // Setting isSwitched to true changes the comparison to <=, turning a "at least
                // this ratio" list into an "at most this ratio" list. The attempt minimum stays a
                // lower bound either way.
                string commandText = "SELECT id_joueur, SUM(tir_reussi) as success, SUM(tir_tente) as total" +
                    " FROM DYN_stat " +
                    " WHERE type_competition!=" + (byte)TypeCompetition.Association + " " +
                    (equipesJouablesString.Length > 0 ? " AND id_equipe IN (" + equipesJouablesString + ") " : "") +
                    " GROUP BY id_joueur " +
                    " HAVING total>=" + nombre_tirs_tentes + " AND 1.0*success/total " + (isSwitched ? "<=" : ">=") + " " + (pourcentage_seuil / 100.0).ToString(CultureInfo.InvariantCulture);

                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {                    
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The division is done in C# on doubles. The HAVING clause has already
                            // dropped every player with zero attempts, so total is never zero
                            // here.
                            stats_joueur.Add(new TupleStatJoueurDouble(Convert.ToInt32(reader["id_joueur"]),
                                Convert.ToDouble(reader["success"]) * 100.0 / Convert.ToDouble(reader["total"])));
                        }
                        reader.Close();
                    }
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + System.Reflection.MethodBase.GetCurrentMethod());
            }

            return stats_joueur;
        }


        /// <summary>
        /// Ajouter les statistiques d'un joueur à un match
        /// </summary>
        /// <param name="stats"></param>
        public void AjouterStatistiqueJoueur(StatistiquesJoueur stats, int match_id, int id_joueur, int id_equipe, int id_championnat, 
            byte type_competition, int pays_id, byte cinq_majeur, int id_phase, bool save_changes)
        {
            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // The column list and the value list are paired by position: 25 columns and 25
                // values. TempsDeJeu goes into minute, and the match, player, team, competition,
                // type, country, starter flag and phase come from the parameters, not from the
                // stats object. Adding a column means adding its value at the same position.
                string commandText = "INSERT INTO DYN_stat " +
                    " (match_id, id_joueur, minute, points, tir_tente, tir_reussi, trois_pts_tente, trois_pts_reussi, lf_tente, lf_reussi, rebond_def, rebond_off, "+
                    " contre, passe_decisive, interception, faute, faute_provoquee, balle_perdue, evaluation, id_equipe, id_championnat, type_competition, pays_id, cinq_majeur, id_phase) "+
                    " VALUES(" +match_id + ", " + id_joueur + ", " + stats.TempsDeJeu + ", " + 
                    stats.Points + ", " + stats.TirsTentes + ", " + stats.TirsReussis + ", " + stats.TroisPtsTente + ", " + stats.TroisPtsReussi + ", " +
                    stats.LfTentes + ", " + stats.LfReussis + ", " + stats.RebondsDef + ", " + stats.RebondsOff + ", " + stats.Contres + ", " + stats.PassesDecisives + ", " +
                    stats.Interceptions + ", " + stats.Fautes + ", " + stats.FautesProvoquees + ", " + stats.BallesPerdues + ", " + stats.Evaluation + ", " +
                    id_equipe + ", " + id_championnat + ", " + type_competition + ", " + pays_id + ", " + cinq_majeur + ", "+id_phase+")";
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    // Inserts exactly one row. Calling it twice for the same player and match adds
                    // a second row, which the single-row readers then pick from.
                    command.ExecuteNonQuery();
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                // The log message adds the match, player, team and championship ids, so a failed
                // insert can be matched to its data.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterStatistiqueJoueur") +
                     " match id :" + match_id + ", id joueur :" + id_joueur + ", id_equipe" + id_equipe + ", id_championnat:" + id_championnat);
            }
        }

        /// <summary>
        /// Supprimer les statistiques d'un match
        /// </summary>
        /// <param name="id_match"></param>
        /// <param name="save_changes"></param>
        public void SupprimerStatistiquesDunMatch(int id_match, bool save_changes)
        {
            // Removes every player row of one match, for both teams.
            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // With no row for the match, the DELETE affects nothing and raises no error.
                string commandText = "DELETE FROM DYN_stat WHERE match_id=" + id_match;
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    command.ExecuteNonQuery();
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                // Unlike the static methods, the prefix here comes from GetType(), which gives the
                // full type name including its namespace.
                Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("SupprimerStatistiquesDunMatch"));
            }
        }

        /// <summary>
        /// Supprimer toutes les statistiques de la base de données
        /// </summary>
        public static void SupprimerToutesLesStatistiques()
        {
            // Empties the whole DYN_stat table. After this, every reader in this class returns
            // empty results, 0 or false until new rows are inserted.
            try
            {
                DatabaseInfos connexionBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // No WHERE clause, so every statistic row of every match and competition is
                // deleted.
                string commandText = "DELETE FROM DYN_stat";
                using (SQLiteCommand command = new SQLiteCommand(commandText, connexionBdd.Item1))
                {
                    command.ExecuteNonQuery();
                }
                if (connexionBdd.Item2) connexionBdd.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("SupprimerToutesLesStatistiques"));
            }
        }
    }
}
