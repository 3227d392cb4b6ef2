/*
 * Reads and updates rows of the achievements table through the achievement connection returned by
 * Connexion_Bdd. Every method fetches that connection, runs parameterised SQLite commands, and
 * closes the connection only when the flag in Item2 is set. Errors never reach callers: each
 * method logs the exception through Monitoring and returns its default, which is an empty or
 * partial list, null, false, or nothing. AjouterUnAchievement checks that a key is active and not
 * yet realised before it hands the write to UpdateAchievement, which fetches the connection again
 * for itself.
 */
using LibBDD;
using LibMETIER.Achievements;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace LibDAO.Achievements
{
    public class Achievements_DAO
    {
        private const string nomClasse = "Achievements_DAO";

        /// <summary>
        /// Returns one Achievement per row whose is_active is true, each built from the reader's
        /// current row. The list exists before the try, so a failure midway returns the rows
        /// already read rather than null.
        /// </summary>
        public static List<Achievement> RechercherTousLesAchievements()
        {
            var achievements = new List<Achievement>();
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnectionAchievement();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM achievements WHERE is_active=@valeur", dbi.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@valeur", DbType.Boolean) { Value = true });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            achievements.Add(new Achievement(reader));
                        }
                        reader.Close();
                    }
                }
                // The connection is closed only when Item2 is true; otherwise it is left open
                // after the command and reader are disposed.
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Achievements_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesAchievements").ToString());
            }
            return achievements;
        }

        /// <summary>
        /// Unlike the list query, this lookup ignores is_active. If several rows share the key,
        /// each pass overwrites the result, so the last row read wins; no row or an error leaves
        /// null.
        /// </summary>
        public static Achievement RechercherAchievementDepuisLaCle(string key)
        {
            Achievement achievement = null;
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnectionAchievement();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM achievements  WHERE key = @key", dbi.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@key", DbType.String) { Value = key });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            achievement = new Achievement(reader);
                        }
                        reader.Close();
                    }
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Achievements_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherAchievementDepuisLaCle"));
            }
            return achievement;
        }

        /// <summary>
        /// Returns true only when this call marks the achievement as realised: the key must match
        /// at least one active row and its is_realise must be false. For example, an active key
        /// with is_realise 0 is updated and true is returned; a second call returns false without
        /// writing.
        /// </summary>
        public static bool AjouterUnAchievement(string key)
        {
            var retour = false;
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnectionAchievement();
                using (SQLiteCommand cmdCheckExist = new SQLiteCommand("SELECT COUNT(*) FROM achievements  WHERE key = @key AND is_active=@valeur", dbi.Item1))
                {
                    cmdCheckExist.Prepare();
                    cmdCheckExist.Parameters.Add(new SQLiteParameter("@key", DbType.String) { Value = key });
                    cmdCheckExist.Parameters.Add(new SQLiteParameter("@valeur", DbType.Boolean) { Value = true });
                    using (SQLiteCommand cmdIsRealise = new SQLiteCommand("SELECT is_realise FROM achievements  WHERE key = @key", dbi.Item1))
                    {
                        cmdIsRealise.Prepare();
                        cmdIsRealise.Parameters.Add(new SQLiteParameter("@key", DbType.String) { Value = key });
                        // The && short-circuits, so is_realise is read only after the count finds
                        // an active row; that query has no is_active filter and yields the first
                        // matching row's value.
                        if (Convert.ToInt32(cmdCheckExist.ExecuteScalar()) > 0 && !Convert.ToBoolean(cmdIsRealise.ExecuteScalar()))
                        {
                            // UpdateAchievement opens its own connection and logs its own errors,
                            // so true here means the checks passed and the update was issued.
                            UpdateAchievement(key, true);
                            retour = true;
                        }
                    }
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Achievements_DAO > " + MethodInfoHelper.GetCurrentMethod("AjouterUnAchievement").ToString());
            }
            return retour;
        }

        /// <summary>
        /// Sets is_realise to valeur on every row with this key, active or not; nothing is returned
        /// and failures are only logged.
        /// </summary>
        public static void UpdateAchievement(string key, bool valeur)
        {
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnectionAchievement();
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE achievements SET is_realise=@value WHERE key = @key", dbi.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@key", DbType.String) { Value = key });
                    cmd.Parameters.Add(new SQLiteParameter("@value", DbType.Boolean) { Value = valeur });
                    cmd.ExecuteNonQuery();
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Achievements_DAO > " + MethodInfoHelper.GetCurrentMethod("UpdateAchievement"));
            }
        }
    }
}
