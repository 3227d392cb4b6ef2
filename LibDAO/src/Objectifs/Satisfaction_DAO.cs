/*
 * Reads and writes DYN_satisfaction rows keyed by id_equipe, each carrying four float columns:
 * satisfaction_dirigeant, satisfaction_supporter, renommee_champ and renommee_mondiale. Four
 * getters each return one of those columns for a team, RechercheSatisfactionByIdEquipe maps a
 * whole row into a Satisfaction, and InsererUneSatisfaction and UpdateUneSatisfaction write a row.
 * The two MAJ methods each copy renown values from DYN_satisfaction into DYN_equipe or
 * DYN_equipe_nationale with a single SQL statement. Every database method takes its connection
 * from Connexion_Bdd.getCurrentSQLiteConnection and closes it afterwards only when Item2 of the
 * result is true. On failure it logs through Monitoring.Exception and returns a default value
 * instead of throwing.
 */
#region using

using LibBDD;
using LibMETIER.Objectifs;
using LibTRANSVERSE.Helper;
using System;
using System.Data;
using System.Data.SQLite;

#endregion

namespace LibDAO.Objectifs
{
    /// <summary>
    /// Has only static members and keeps no state between calls besides the database itself.
    /// </summary>
    public class Satisfaction_DAO
    {
        #region variables

        private const string nomClasse = "Satisfaction_DAO";
        #endregion

        #region RechercherRenommeeChampByEquipe

        /// <summary>
        /// Retourne la réputation d'une équipe lors du championnat 
        /// </summary>
        /// <param name="id_eq"></param>
        /// <returns></returns>
        public static float RechercherRenommeeChampByEquipe(int id_eq)
        {
            // 0.0f is returned for a team without a DYN_satisfaction row and for a failed query,
            // so a stored renown of exactly 0 cannot be told apart from those cases.
            float retour = 0.0f;
            try
            {
                // Item1 is the connection used by the command; Item2 decides whether this method
                // closes it at the end.
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT renommee_champ FROM DYN_satisfaction " +
                                                              "WHERE id_equipe = @id_equipe", info.Item1))
                {
                    oCmd.Prepare();
                    oCmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_eq });

                    // ExecuteScalar returns the first column of the first matching row, or null
                    // when no row matches; Convert.ToSingle turns null into 0. A NULL column value
                    // comes back as DBNull, which makes Convert.ToSingle throw, so the catch runs
                    // and 0 is returned.
                    retour = Convert.ToSingle(oCmd.ExecuteScalar());
                }

                if (info.Item2)
                    info.Item1.Close();
            }
            catch (Exception e)
            {
                // The error is logged and swallowed, and the method returns whatever retour held:
                // 0.0f unless the conversion had already succeeded.
                Monitoring.Exception(e, "Satisfaction_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherRenommeeChampByEquipe"));
            }
            return retour;
        }

        #endregion

        #region RechercherSatisfactionSupporterByEquipe

        /// <summary>
        /// Retourne la satisfaction des supporters d'une équipe 
        /// </summary>
        /// <param name="id_eq"></param>
        /// <returns></returns>
        public static float RechercherSatisfactionSupporterByEquipe(int id_eq)
        {
            // Same default as the other scalar getters: 0.0f when the row is missing, the column
            // is NULL or the query fails.
            float retour = 0.0f;
            try
            {
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT satisfaction_supporter FROM DYN_satisfaction " +
                                                              "WHERE id_equipe = @id_equipe", info.Item1))
                {
                    oCmd.Prepare();
                    oCmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_eq });

                    // Only one column of the row is read, so reading all four measures this way
                    // costs four queries; RechercheSatisfactionByIdEquipe fetches them in one.
                    retour = Convert.ToSingle(oCmd.ExecuteScalar());
                }

                if (info.Item2)
                    info.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Satisfaction_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherSatisfactionSupporterByEquipe"));
            }
            return retour;
        }

        #endregion

        #region RechercherSatisfactionDirigeantByEquipe

        /// <summary>
        /// Retourne la satisfaction des dirigeants d'une équipe 
        /// </summary>
        /// <param name="id_eq"></param>
        /// <returns></returns>
        public static float RechercherSatisfactionDirigeantByEquipe(int id_eq)
        {
            // A missing row or a failed query both yield 0.0f here as well, so callers cannot
            // distinguish them from a real zero.
            float retour = 0.0f;
            try
            {
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT satisfaction_dirigeant FROM DYN_satisfaction " +
                                                              "WHERE id_equipe = @id_equipe", info.Item1))
                {
                    oCmd.Prepare();
                    oCmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_eq });

                    // With several rows for one team, ExecuteScalar returns the
                    // satisfaction_dirigeant of whichever row SQLite yields first.
                    retour = Convert.ToSingle(oCmd.ExecuteScalar());
                }

                if (info.Item2)
                    info.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Satisfaction_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherSatisfactionDirigeantByEquipe"));
            }
            return retour;
        }

        #endregion

        #region RechercherRenommeeMondialeByEquipe

        /// <summary>
        /// Retourne la renommée mondiale d'une équipe 
        /// </summary>
        /// <param name="id_eq"></param>
        /// <returns></returns>
        public static float RechercherRenommeeMondialeByEquipe(int id_eq)
        {
            // Stays 0.0f unless the scalar query returns a convertible value.
            float retour = 0.0f;
            try
            {
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT renommee_mondiale FROM DYN_satisfaction " +
                                                              "WHERE id_equipe = @id_equipe", info.Item1))
                {
                    oCmd.Prepare();
                    oCmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_eq });

                    // renommee_mondiale is read as stored. Only renommee_champ is clamped, in
                    // UpdateUneSatisfaction, so this value carries no 0 to 100 bound from this
                    // class.
                    retour = Convert.ToSingle(oCmd.ExecuteScalar());
                }

                if (info.Item2)
                    info.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Satisfaction_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherRenommeeMondialeByEquipe"));
            }
            return retour;
        }
        #endregion

        #region RechercheSatisfactionByIdEquipe

        /// <summary>
        /// Retourne la Satisfaction
        /// </summary>
        /// <param name="id_eq"></param>
        /// <returns></returns>
        public static Satisfaction RechercheSatisfactionByIdEquipe(int id_eq)
        {
            // null when the team has no row or the read fails, so callers must test for null
            // before using the result.
            Satisfaction retour = null;
            try
            {
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT * FROM DYN_satisfaction " +
                                                              "WHERE id_equipe = @id_equipe", info.Item1))
                {
                    oCmd.Prepare();
                    oCmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_eq });

                    using (SQLiteDataReader oReader = oCmd.ExecuteReader())
                    {
                        while (oReader.Read())
                        {
                            // Each row overwrites the previous result, so if several rows shared
                            // an id_equipe, the last one read would be returned.
                            retour = new Satisfaction(oReader);
                        }

                        oReader.Close();
                    }

                }

                if (info.Item2)
                    info.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Satisfaction_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercheSatisfactionByIdEquipe"));
            }
            return retour;
        }
        #endregion


        #region MAJEntreDynSatisfactionEtDynEquipe

        /// <summary>
        /// Mise à jour des renommées de l'équipe 
        /// </summary>
        public static void MAJEntreDynSatisfactionEtDynEquipe()
        {
            try
            {
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                // Correlated subqueries copy, for each team, renommee_champ into
                // DYN_equipe.renomee and renommee_mondiale into DYN_equipe.renomee_mondiale. The
                // outer WHERE limits the update to teams that have a satisfaction row. Without it,
                // teams with no match would get NULL in both columns from the empty subqueries.
                using (SQLiteCommand oCmd = new SQLiteCommand("UPDATE DYN_equipe " +
                                                              " SET renomee = ( " +
                                                              " SELECT DYN_satisfaction.renommee_champ " +
                                                              " FROM DYN_satisfaction " +
                                                              " WHERE DYN_equipe.id_equipe = DYN_satisfaction.id_equipe ), " +
                                                              " renomee_mondiale = ( " +
                                                              " SELECT DYN_satisfaction.renommee_mondiale " +
                                                              " FROM DYN_satisfaction " +
                                                              " WHERE DYN_satisfaction.id_equipe = DYN_equipe.id_equipe ) " +
                                                              " WHERE id_equipe IN ( select s.id_equipe FROM DYN_satisfaction s )", info.Item1))
                {
                    // Takes no parameters and updates every matching team in one statement; the
                    // affected-row count is not used.
                    oCmd.ExecuteNonQuery();
                }
                if (info.Item2)
                    info.Item1.Close();
            }
            catch (Exception e)
            {
                string methode = "Satisfaction_DAO > " + MethodInfoHelper.GetCurrentMethod("MAJEntreDynSatisfactionEtDynEquipe").ToString();
                Monitoring.Exception(e, methode);
            }
        }

        #endregion

        #region MAJEntreDynSatisfactionEtDynEquipeNationale

        /// <summary>
        /// Mise à jour des equipes nationales 
        /// </summary>
        public static void MAJEntreDynSatisfactionEtDynEquipeNationale()
        {
            try
            {
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                // Same copy for DYN_equipe_nationale, but only renommee_champ is written (into
                // renomee), and the IN filter again keeps teams without a satisfaction row
                // untouched.
                using (SQLiteCommand oCmd = new SQLiteCommand("UPDATE DYN_equipe_nationale " +
                                                              " SET renomee = ( " +
                                                              " SELECT DYN_satisfaction.renommee_champ " +
                                                              " FROM DYN_satisfaction " +
                                                              " WHERE DYN_equipe_nationale.id_equipe = DYN_satisfaction.id_equipe ) " +
                                                              " WHERE id_equipe IN ( select s.id_equipe FROM DYN_satisfaction s )", info.Item1))
                {
                    // Runs as one statement, so a failure leaves the national teams' renown as it
                    // was and is only logged.
                    oCmd.ExecuteNonQuery();
                }
                if (info.Item2)
                    info.Item1.Close();
            }
            catch (Exception e)
            {
                string methode = "Satisfaction_DAO > " + MethodInfoHelper.GetCurrentMethod("MAJEntreDynSatisfactionEtDynEquipeNationale").ToString();
                Monitoring.Exception(e, methode);
            }
        }

        #endregion

        #region UpdateUneSatisfaction

        /// <summary>
        /// Mettre a jour une satisfaction 
        /// </summary>
        /// <param name="satis"></param>
        public static void UpdateUneSatisfaction(Satisfaction satis)
        {
            // on borne la renommée entre 0 et 100 
            satis.Renommee_champ = BornerUnParametre(satis.Renommee_champ, 100.0f, 0.0f);
            // The clamp above writes back into the caller's Satisfaction object, so the change
            // shows both in the database and in memory. For example, a Renommee_champ of 120
            // becomes 100, -5 becomes 0, and 42.5 is kept. The other three values are written as
            // given.
            try
            {
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                // Matches the row by id_equipe only. If no row exists nothing is written and no
                // error is raised, so a new team needs InsererUneSatisfaction first. Several rows
                // with the same id would all be overwritten.
                using (SQLiteCommand oCmd = new SQLiteCommand("UPDATE DYN_satisfaction " +
                                                              "SET  satisfaction_dirigeant = @satisfaction_dirigeant, satisfaction_supporter = @satisfaction_supporter, " +
                                                              " renommee_champ = @renommee_champ, renommee_mondiale = @renommee_mondiale " +
                                                              " WHERE id_equipe = @id_equipe", info.Item1))
                {
                    oCmd.Prepare();
                    // All four measures are bound as DbType.Single to match the float properties;
                    // id_equipe is bound as Int32.
                    oCmd.Parameters.Add(new SQLiteParameter("@satisfaction_dirigeant", DbType.Single) { Value = satis.Satisfaction_dirigeant });
                    oCmd.Parameters.Add(new SQLiteParameter("@satisfaction_supporter", DbType.Single) { Value = satis.Satisfaction_supporter });
                    oCmd.Parameters.Add(new SQLiteParameter("@renommee_champ", DbType.Single) { Value = satis.Renommee_champ });
                    oCmd.Parameters.Add(new SQLiteParameter("@renommee_mondiale", DbType.Single) { Value = satis.Renommee_mondiale });
                    oCmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = satis.Id_equipe });

                    oCmd.ExecuteNonQuery();
                }
                if (info.Item2)
                    info.Item1.Close();
            }
            catch (Exception e)
            {
                string methode = "Satisfaction_DAO > " + MethodInfoHelper.GetCurrentMethod("UpdateUneSatisfaction").ToString();
                Monitoring.Exception(e, methode);
            }
        }

        #endregion


        #region InsererUneSatisfaction

        /// <summary>
        /// Inserer une satisfaction 
        /// </summary>
        /// <param name="satis"></param>
        public static void InsererUneSatisfaction(Satisfaction satis)
        {
            try
            {
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                // Inserts the values as given: Renommee_champ is not clamped here, unlike in
                // UpdateUneSatisfaction. No check is made for an existing row with the same
                // id_equipe.
                using (SQLiteCommand oCmd = new SQLiteCommand("INSERT INTO DYN_satisfaction " +
                                                              "( id_equipe, satisfaction_dirigeant, satisfaction_supporter, " +
                                                              " renommee_champ, renommee_mondiale " +
                                                              " )" +
                                                              "VALUES " +
                                                              "( @id_equipe, @satisfaction_dirigeant, @satisfaction_supporter, " +
                                                              " @renommee_champ, @renommee_mondiale " +
                                                              " )", info.Item1))
                {
                    oCmd.Prepare();
                    // Parameters are bound by name, so the order here only needs to match the
                    // placeholders, not the column list.
                    oCmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = satis.Id_equipe });
                    oCmd.Parameters.Add(new SQLiteParameter("@satisfaction_dirigeant", DbType.Single) { Value = satis.Satisfaction_dirigeant });
                    oCmd.Parameters.Add(new SQLiteParameter("@satisfaction_supporter", DbType.Single) { Value = satis.Satisfaction_supporter });
                    oCmd.Parameters.Add(new SQLiteParameter("@renommee_champ", DbType.Single) { Value = satis.Renommee_champ });
                    oCmd.Parameters.Add(new SQLiteParameter("@renommee_mondiale", DbType.Single) { Value = satis.Renommee_mondiale });

                    oCmd.ExecuteNonQuery();
                }
                if (info.Item2)
                    info.Item1.Close();
            }
            catch (Exception e)
            {
                string methode = "Satisfaction_DAO > " + MethodInfoHelper.GetCurrentMethod("InsererUneSatisfaction").ToString();
                Monitoring.Exception(e, methode);
            }
        }

        #endregion

        #region BornerUnParametre

        /// <summary>
        /// Clamps a into the range from min to max; note that max comes before min in the argument
        /// list. With max 100 and min 0: 150 gives 100, -3 gives 0, and 42.5 stays 42.5. The min
        /// test runs last, so if min were above max the result would be min.
        /// </summary>
        private static float BornerUnParametre(float a, float max, float min)
        {
            float retour = a;
            if (a > max)
                retour = max;
            if (a < min)
                retour = min;

            return retour;
        }
        #endregion

        #region BornerUnParametre
        /// <summary>
        /// Retourne la valeur bornée entre min et max 
        /// </summary>
        /// <param name="a"></param>
        /// <param name="max"></param>
        /// <param name="min"></param>
        /// <returns></returns>
        private static byte BornerUnParametre(byte a, byte max, byte min)
        {
            // Byte version with the same logic and the same (value, max, min) order. With max 100
            // and min 10, a = 200 gives 100 and a = 5 gives 10. Bytes cannot go below 0 or above
            // 255, so only bounds inside that range have any effect.
            byte retour = a;
            if (a > max)
                retour = max;
            // As in the float version this test comes second, so it decides the result whenever a
            // is below min, even if a was also above max.
            if (a < min)
                retour = min;
            return retour;
        }
        #endregion
    }
}
