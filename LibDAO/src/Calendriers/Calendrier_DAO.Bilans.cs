/*
 * Counts a team's wins and losses from finished matches stored in SQLite, and saves a calendar
 * match by inserting or updating its row. Each count method joins DYN_calendrier to DYN_resultat
 * on the match id and sums two CASE expressions in one aggregate query, returning an int[2] with
 * wins at index 0 and losses at index 1. Equal scores fall into neither sum, so draws are not
 * counted. Each method takes its connection from Connexion_Bdd.getCurrentSQLiteConnection() and
 * closes it only when the DatabaseInfos flag Item2 is set. Exceptions are caught and passed to
 * Monitoring.Exception, so callers get the default result rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Calendrier;
using LibMETIER.Dates;
using LibCONSTANTES;
using LibTRANSVERSE.Helper;

namespace LibDAO.Calendriers
{
    public partial class Calendrier_DAO
    {
        /// <summary>
        /// Counts the team's wins and losses in matches it played at home for one competition and
        /// phase. The pair is read from the home side, so a home_score above away_score is a win.
        /// Returns {0, 0} when nothing matches or the query fails.
        /// </summary>
        public static int[] RechercherResultatsMatchsADomicile(int id_competition, int id_equipe, int id_phase)
        {
            // This default is what the caller gets if the query throws, because the catch below
            // only logs.
            int[] result = new int[2] { 0, 0 };
            try
            {
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

                // The comma join with an ON clause acts as an inner join, so only matches that
                // already have a DYN_resultat row are counted. A comparison in SQLite yields 1 or
                // 0, and CASE ... WHEN 1 turns it into a count; a NULL score goes to ELSE 0. For
                // example, home results 3-1, 2-2 and 0-1 give victoires 1 and defaites 1.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT " +
                " SUM(CASE home_score>away_score WHEN 1 THEN 1 ELSE 0 END) as victoires, " +
                " SUM(CASE home_score<away_score WHEN 1 THEN 1 ELSE 0 END) as defaites " +
                " FROM DYN_calendrier, DYN_resultat ON DYN_resultat.[id_match]=DYN_calendrier.[match_id] " +
                " WHERE equipe_home=@id_equipe AND competition_id=@id_competition AND id_phase=@phase", di.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // An aggregate with no GROUP BY returns exactly one row, so this loop body
                        // runs once. Over zero matching rows SUM returns NULL, which reaches .NET
                        // as DBNull and is turned into 0 here.
                        while (reader.Read())
                            result = new int[2] {
                            DBNull.Value.Equals(reader["victoires"]) ? 0 : Convert.ToInt32(reader["victoires"]),
                            DBNull.Value.Equals(reader["defaites"]) ? 0 : Convert.ToInt32(reader["defaites"])};
                        reader.Close();
                    }
                }
                // The connection is closed only when Item2 is set; otherwise it is left open.
                if (di.Item2)
                    di.Item1.Close();
            }
            catch (Exception ex)
            {
                // The method name is prefixed with the class name so the logged entry shows where
                // the failure came from.
                Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherResultatsMatchsADomicile"));
            }

            return result;
        }

        /// <summary>
        /// Mirror of the home method for matches where the team is equipe_away. The comparisons are
        /// swapped because the team's score is away_score here. For example, away results 1-3 and
        /// 2-0 give one win and one loss.
        /// </summary>
        public static int[] RechercherResultatsMatchsALExterieur(int id_competition, int id_equipe, int id_phase)
        {
            int[] result = new int[2] { 0, 0 };
            try
            {
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

                // Same join and zero-on-NULL handling as the home query. Only the WHERE column and
                // the direction of each comparison differ.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT " +
                " SUM(CASE home_score<away_score WHEN 1 THEN 1 ELSE 0 END) as victoires, " +
                " SUM(CASE home_score>away_score WHEN 1 THEN 1 ELSE 0 END) as defaites " +
                " FROM DYN_calendrier, DYN_resultat ON DYN_resultat.[id_match]=DYN_calendrier.[match_id] " +
                " WHERE equipe_away=@id_equipe AND competition_id=@id_competition AND id_phase=@phase", di.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                            result = new int[2] {
                            DBNull.Value.Equals(reader["victoires"]) ? 0 : Convert.ToInt32(reader["victoires"]),
                            DBNull.Value.Equals(reader["defaites"]) ? 0 : Convert.ToInt32(reader["defaites"])};
                        reader.Close();
                    }
                }
                if (di.Item2)
                    di.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherResultatsMatchsALExterieur"));
            }
            return result;
        }

        /// <summary>
        /// Counts wins and losses against opponents of one conference, over home and away matches
        /// together. The conference filter applies to the opponent, looked up in
        /// STA_Equipes_Division for the same competition, and never to the team itself.
        /// </summary>
        public static int[] RechercherResultatsMatchsConference(int id_competition, int id_equipe, int id_phase, int conference)
        {
            int[] result = new int[2] { 0, 0 };
            try
            {
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

                // Each CASE checks the side the team played on before comparing scores. A win is
                // an away match the away side won, or a home match the home side won; losses are
                // the reverse. The WHERE clause keeps matches where the team is away and the home
                // side is in the conference, or the team is home and the away side is in it.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT " +
                " SUM(CASE (home_score<away_score AND equipe_away=@id_equipe2) OR (home_score>away_score AND equipe_home=@id_equipe3) " +
                " WHEN 1 THEN 1 ELSE 0 END) as victoires, " +
                " SUM(CASE (home_score>away_score AND equipe_away=@id_equipe4) OR (home_score<away_score AND equipe_home=@id_equipe5) " +
                " WHEN 1 THEN 1 ELSE 0 END) as defaites " +
                " FROM DYN_calendrier, DYN_resultat ON DYN_resultat.[id_match]=DYN_calendrier.[match_id] " +
                " WHERE competition_id=@id_competition AND DYN_calendrier.id_phase=@phase AND " +
                " ((equipe_away=@id_equipe AND equipe_home IN " +
                " (SELECT id_equipe FROM STA_Equipes_Division WHERE conference=@id_conference AND id_competition=@id_competition3)) " +
                " OR " +
                " (equipe_home=@id_equipe6 AND equipe_away IN " +
                " (SELECT id_equipe FROM STA_Equipes_Division WHERE conference=@id_conference2 AND id_competition=@id_competition4)))", di.Item1))
                {
                    // Every placeholder name appears only once in the SQL text, so the same team
                    // id is bound under six names. Competition and conference are each bound under
                    // several names in the same way. Renaming a placeholder in the query means
                    // renaming its parameter here too.
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe2", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe3", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe4", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe5", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe6", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition3", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition4", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
                    cmd.Parameters.Add(new SQLiteParameter("@id_conference", DbType.Int32) { Value = conference });
                    cmd.Parameters.Add(new SQLiteParameter("@id_conference2", DbType.Int32) { Value = conference });

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                            result = new int[2] {
                            DBNull.Value.Equals(reader["victoires"]) ? 0 : Convert.ToInt32(reader["victoires"]),
                            DBNull.Value.Equals(reader["defaites"]) ? 0 : Convert.ToInt32(reader["defaites"])};
                        reader.Close();
                    }
                }
                if (di.Item2)
                    di.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherResultatsMatchsConference"));
            }
            return result;
        }

        /// <summary>
        /// Same as the conference method, but opponents are filtered by their division in
        /// STA_Equipes_Division instead of by conference. The division is taken as a short.
        /// </summary>
        public static int[] RechercherResultatsMatchsDivision(int id_competition, int id_equipe, int id_phase, short division)
        {
            int[] result = new int[2] { 0, 0 };
            try
            {
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

                // Win and loss logic matches the conference query: the team's side is tested in
                // each CASE, and the opponent's division is checked through a subquery on the same
                // competition.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT " +
                " SUM(CASE (home_score<away_score AND equipe_away=@id_equipe2) OR (home_score>away_score AND equipe_home=@id_equipe3) " +
                " WHEN 1 THEN 1 ELSE 0 END) as victoires, " +
                " SUM(CASE (home_score>away_score AND equipe_away=@id_equipe4) OR (home_score<away_score AND equipe_home=@id_equipe5) " +
                " WHEN 1 THEN 1 ELSE 0 END) as defaites " +
                " FROM DYN_calendrier, DYN_resultat ON DYN_resultat.[id_match]=DYN_calendrier.[match_id] " +
                " WHERE competition_id=@id_competition AND id_phase=@phase AND " +
                " ((equipe_away=@id_equipe " +
                " AND equipe_home IN (SELECT id_equipe FROM STA_Equipes_Division WHERE division=@id_division AND id_competition=@id_competition2)) OR " +
                " (equipe_home=@id_equipe6 " +
                " AND equipe_away IN (SELECT id_equipe FROM STA_Equipes_Division WHERE division=@id_division2 AND id_competition=@id_competition4)))", di.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe2", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe3", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe4", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe5", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe6", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition2", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition4", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
                    // Both division placeholders are bound as Int16 to match the short parameter.
                    cmd.Parameters.Add(new SQLiteParameter("@id_division", DbType.Int16) { Value = division });
                    cmd.Parameters.Add(new SQLiteParameter("@id_division2", DbType.Int16) { Value = division });

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                            result = new int[2] {
                            DBNull.Value.Equals(reader["victoires"]) ? 0 : Convert.ToInt32(reader["victoires"]),
                            DBNull.Value.Equals(reader["defaites"]) ? 0 : Convert.ToInt32(reader["defaites"])};
                        reader.Close();
                    }
                }
                if (di.Item2)
                    di.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherResultatsMatchsDivision"));
            }
            return result;
        }

        /// <summary>
        /// Counts wins and losses over the team's ten most recent finished matches. Matches are
        /// filtered on competition, phase, competition type and country. Matches without a result
        /// row are excluded by the join before the limit, so they never take one of the ten places.
        /// </summary>
        public static int[] RechercherLesResultatsSurLes10DerniersMatchs(int id_equipe, int id_competition, int id_pays, Byte type_competition, int id_phase)
        {
            int[] result = new int[2] { 0, 0 };
            try
            {
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

                // The inner query picks the matches and keeps only ten, in descending date order.
                // The outer SUMs then look at those rows only. For example, with 14 finished
                // matches, the 4 oldest are ignored. With fewer than ten, all of them are counted.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT " +
                " SUM(CASE (requete.home_score>requete.away_score AND requete.equipe_home=@id_equipe) OR (requete.home_score<requete.away_score AND requete.equipe_away=@id_equipe2) " +
                "  WHEN 1 THEN 1 ELSE 0 END) as victoires, " +
                " SUM(CASE (requete.home_score<requete.away_score AND requete.equipe_home=@id_equipe3) OR (requete.home_score>requete.away_score AND requete.equipe_away=@id_equipe4) " +
                "  WHEN 1 THEN 1 ELSE 0 END) as defaites " +
                " FROM " +
                " (SELECT *" +
                " FROM DYN_calendrier, DYN_resultat ON DYN_resultat.[id_match]=DYN_calendrier.[match_id]" +
                " WHERE (equipe_home=@id_equipe5 OR equipe_away=@id_equipe6) AND competition_id=@id_competition AND id_phase=@phase AND type_competition=@type AND pays_id=@pays_id" +
                " ORDER BY date DESC " +
                "  LIMIT 10) as requete ", di.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe2", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe3", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe4", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe5", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe6", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
                    // The competition type is bound as a single byte, matching the Byte parameter.
                    cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = type_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@pays_id", DbType.Int32) { Value = id_pays });

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                            result = new int[2] {
                            DBNull.Value.Equals(reader["victoires"]) ? 0 : Convert.ToInt32(reader["victoires"]),
                            DBNull.Value.Equals(reader["defaites"]) ? 0 : Convert.ToInt32(reader["defaites"])};
                        reader.Close();
                    }
                }
                if (di.Item2)
                    di.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLesResultatsSurLes10DerniersMatchs"));
            }
            return result;
        }

        /// <summary>
        /// Counts the team's wins and losses over every finished match in the joined tables where
        /// it is home or away. No competition, phase or country filter is applied, so the totals
        /// cover whatever the current database holds for this team.
        /// </summary>
        public static int[] RechercherResultatsMatchsSurLaSaison(int id_equipe)
        {
            int[] result = new int[2] { 0, 0 };
            try
            {
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

                // Uses the same outer sums as the ten-match query, but the inner query has no
                // LIMIT, so every matching row is counted.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT " +
                " SUM(CASE (requete.home_score>requete.away_score AND requete.equipe_home=@id_equipe) OR (requete.home_score<requete.away_score AND requete.equipe_away=@id_equipe2) " +
                "  WHEN 1 THEN 1 ELSE 0 END) as victoires, " +
                " SUM(CASE (requete.home_score<requete.away_score AND requete.equipe_home=@id_equipe3) OR (requete.home_score>requete.away_score AND requete.equipe_away=@id_equipe4) " +
                "  WHEN 1 THEN 1 ELSE 0 END) as defaites " +
                " FROM " +
                " (SELECT *" +
                " FROM DYN_calendrier, DYN_resultat ON DYN_resultat.[id_match]=DYN_calendrier.[match_id]" +
                " WHERE (equipe_home=@id_equipe5 OR equipe_away=@id_equipe6) " +
                " ORDER BY date DESC " +
                " ) as requete ", di.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe2", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe3", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe4", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe5", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe6", DbType.Int32) { Value = id_equipe });

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                            result = new int[2] {
                            DBNull.Value.Equals(reader["victoires"]) ? 0 : Convert.ToInt32(reader["victoires"]),
                            DBNull.Value.Equals(reader["defaites"]) ? 0 : Convert.ToInt32(reader["defaites"])};
                        reader.Close();
                    }
                }
                if (di.Item2)
                    di.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherResultatsMatchsSurLaSaison"));
            }
            return result;
        }

        /// <summary>
        /// Counts the team's wins and losses restricted to the given matches, identified by their
        /// IdMatch. Listed matches that have no result row are not counted, because the inner join
        /// drops them. An empty list returns {0, 0} without opening a connection. A null list
        /// throws inside the try and is logged, also giving {0, 0}.
        /// </summary>
        public static int[] RechercherLesResultatsSurLesMatchs(int id_equipe, List<CalendrierMatch> _matchs)
        {
            int[] result = new int[2] { 0, 0 };
            try
            {
                // This guard keeps an empty IN () list out of the SQL.
                if (_matchs.Count > 0)
                {
                    DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                    // Builds one numbered placeholder per match rather than pasting ids into the
                    // SQL. For 3 matches the text becomes " DYN_calendrier.match_id IN (@match0,
                    // @match1, @match2 )". The Count checks on this line and below are always true
                    // inside the guard.
                    string matchs = _matchs.Count > 0 ? " DYN_calendrier.match_id IN (" : "";
                    for (int i = 0; i < _matchs.Count; i++)
                    {
                        matchs += (i > 0 ? ", " : "") + "@match" + i;
                    }
                    matchs += _matchs.Count > 0 ? " )" : "";

                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT " +
                    " SUM(CASE (requete.home_score>requete.away_score AND requete.equipe_home=@id_equipe) OR (requete.home_score<requete.away_score AND requete.equipe_away=@id_equipe2) " +
                    "  WHEN 1 THEN 1 ELSE 0 END) as victoires, " +
                    " SUM(CASE (requete.home_score<requete.away_score AND requete.equipe_home=@id_equipe3) OR (requete.home_score>requete.away_score AND requete.equipe_away=@id_equipe4) " +
                    "  WHEN 1 THEN 1 ELSE 0 END) as defaites " +
                    " FROM " +
                    " (SELECT *" +
                    " FROM DYN_calendrier, DYN_resultat ON DYN_resultat.[id_match]=DYN_calendrier.[match_id]" +
                    " WHERE " + matchs +
                    " ORDER BY date DESC " +
                    " ) as requete ", di.Item1))
                    {
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                        cmd.Parameters.Add(new SQLiteParameter("@id_equipe2", DbType.Int32) { Value = id_equipe });
                        cmd.Parameters.Add(new SQLiteParameter("@id_equipe3", DbType.Int32) { Value = id_equipe });
                        cmd.Parameters.Add(new SQLiteParameter("@id_equipe4", DbType.Int32) { Value = id_equipe });
                        // Binds @match0, @match1 and so on in list order. The count of parameters
                        // must equal the count of placeholders built above.
                        for (int i = 0; i < _matchs.Count; i++)
                            cmd.Parameters.Add(new SQLiteParameter("@match" + i, DbType.Int32) { Value = _matchs[i].IdMatch });

                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                                result = new int[2] {
                                DBNull.Value.Equals(reader["victoires"]) ? 0 : Convert.ToInt32(reader["victoires"]),
                                DBNull.Value.Equals(reader["defaites"]) ? 0 : Convert.ToInt32(reader["defaites"])};
                            reader.Close();
                        }
                    }
                    if (di.Item2)
                        di.Item1.Close();
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLesResultatsSurLesMatchs"));
            }
            return result;
        }

        /// <summary>
        /// Returns how many of the listed matches already have a row in DYN_resultat, which is
        /// taken as the number of finished matches. Returns 0 for an empty list, without querying,
        /// or on any error.
        /// </summary>
        public static int RechercherLeNombreDeMatchsTermines(List<CalendrierMatch> listMatch)
        {
            int result = 0;
            try
            {
                // This guard keeps an empty IN () list out of the SQL.
                if (listMatch.Count > 0)
                {
                    DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

                    // The IN list is built the same way as in RechercherLesResultatsSurLesMatchs,
                    // here on DYN_resultat.id_match. COUNT(*) counts result rows, not list
                    // entries. A match id listed twice still matches its result row once, so
                    // duplicates in the list do not inflate the count.
                    string matchs = listMatch.Count > 0 ? " DYN_resultat.id_match IN (" : "";
                    for (int i = 0; i < listMatch.Count; i++)
                    {
                        matchs += (i > 0 ? ", " : "") + "@match" + i;
                    }
                    matchs += listMatch.Count > 0 ? " )" : "";

                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT COUNT(*) " +
                     " FROM DYN_resultat " +
                     " WHERE " + matchs, di.Item1))
                    {
                        for (int i = 0; i < listMatch.Count; i++)
                            cmd.Parameters.Add(new SQLiteParameter("@match" + i, DbType.Int32) { Value = listMatch[i].IdMatch });
                        // ExecuteScalar returns the single COUNT value, which Convert.ToInt32
                        // turns into the int result.
                        result = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                    if (di.Item2)
                        di.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDeMatchsTermines"));
            }
            return result;
        }

        /// <summary>
        /// Saves a match: an IdMatch of 0 means a new row is inserted, and any other value updates
        /// the row with that match_id. After an insert, the generated id is written back into
        /// cm.IdMatch, so a second call with the same object updates instead of inserting again.
        /// Errors are logged and not rethrown. If the insert fails, IdMatch stays 0.
        /// </summary>
        public static void PersisterUnMatch(CalendrierMatch cm)
        {
            try
            {
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd = new SQLiteCommand("", di.Item1))
                {
                    // The command is created with empty text and its SQL is set in the chosen
                    // branch, so both paths share one command and connection.
                    if (cm.IdMatch == 0)
                    {
                        cmd.CommandText = "INSERT INTO DYN_calendrier (competition_id, equipe_home, equipe_away, id_salle, date, pays_id, type_competition, journe, archives, id_phase, groupe, cote_home, cote_away) " +
                        " VALUES(@cid, @home, @away, @idSalle, @date, @pays, @coupe, @journe, @archives, @type, @groupe, @cHome, @cAway)";
                        cmd.Prepare();

                        cmd.Parameters.Add(new SQLiteParameter("@cid", DbType.Int32) { Value = cm.IdCompetition });
                        // The match date is stored as a count of seconds from
                        // DateMetier.RechercherNombreSecondesDansLaDate and bound as Int32. A
                        // value beyond the Int32 range would fail at binding or execution and land
                        // in the catch.
                        cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(cm.DateDuMatch) });
                        cmd.Parameters.Add(new SQLiteParameter("@home", DbType.Int32) { Value = cm.EquipeHome });
                        cmd.Parameters.Add(new SQLiteParameter("@away", DbType.Int32) { Value = cm.EquipeAway });
                        cmd.Parameters.Add(new SQLiteParameter("@idSalle", DbType.Int32) { Value = cm.IdSalle });
                        cmd.Parameters.Add(new SQLiteParameter("@pays", DbType.Int32) { Value = cm.Pays_id });
                        cmd.Parameters.Add(new SQLiteParameter("@coupe", DbType.Byte) { Value = cm.Type_competition });
                        cmd.Parameters.Add(new SQLiteParameter("@journe", DbType.Int16) { Value = cm.Journee });
                        cmd.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = cm.Archives });
                        // The @type placeholder feeds the id_phase column and takes IdPhase. The
                        // competition type goes through @coupe into type_competition.
                        cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Int32) { Value = cm.IdPhase });
                        cmd.Parameters.Add(new SQLiteParameter("@groupe", DbType.Byte) { Value = cm.Groupe });
                        cmd.Parameters.Add(new SQLiteParameter("@cHome", DbType.Single) { Value = cm.CoteHome });
                        cmd.Parameters.Add(new SQLiteParameter("@cAway", DbType.Single) { Value = cm.CoteAway });

                        cmd.ExecuteNonQuery();

                        // last_insert_rowid() reports the last insert made on the connection it
                        // runs on. It must therefore use the same di.Item1 as the INSERT above; on
                        // another connection it would not return this row's id.
                        using (SQLiteCommand cmdID = new SQLiteCommand("select last_insert_rowid()", di.Item1))
                        {
                            cm.IdMatch = Convert.ToInt32(cmdID.ExecuteScalar());
                        }
                    }
                    else
                    {
                        // The update rewrites teams, venue, date, round, archive flag, phase,
                        // group and both cote values. competition_id, pays_id and type_competition
                        // keep the values set at insert. If no row has this match_id, nothing
                        // changes and no error is raised.
                        cmd.CommandText = "UPDATE DYN_calendrier " +
                        " SET equipe_home=@home, equipe_away=@away, id_salle=@idSalle, date=@date, journe=@journe, archives=@archives, id_phase=@type, groupe=@groupe, cote_home=@cHome, cote_away=@cAway " +
                        " WHERE match_id = @mid";
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@mid", DbType.Int32) { Value = cm.IdMatch });
                        cmd.Parameters.Add(new SQLiteParameter("@home", DbType.Int32) { Value = cm.EquipeHome });
                        cmd.Parameters.Add(new SQLiteParameter("@away", DbType.Int32) { Value = cm.EquipeAway });
                        cmd.Parameters.Add(new SQLiteParameter("@idSalle", DbType.Int32) { Value = cm.IdSalle });
                        cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(cm.DateDuMatch) });
                        cmd.Parameters.Add(new SQLiteParameter("@journe", DbType.Int16) { Value = cm.Journee });
                        cmd.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = cm.Archives });
                        cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Int32) { Value = cm.IdPhase });
                        cmd.Parameters.Add(new SQLiteParameter("@groupe", DbType.Byte) { Value = cm.Groupe });
                        cmd.Parameters.Add(new SQLiteParameter("@cHome", DbType.Single) { Value = cm.CoteHome });
                        cmd.Parameters.Add(new SQLiteParameter("@cAway", DbType.Single) { Value = cm.CoteAway });

                        cmd.ExecuteNonQuery();
                    }
                }
                if (di.Item2)
                    di.Item1.Close();
            }
            catch (Exception ex)
            {
                // Builds the same class-and-method label as the other methods before logging the
                // exception.
                string Method = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("PersisterUnMatch").ToString();
                Monitoring.Exception(ex, Method);
            }
        }
    }
}
