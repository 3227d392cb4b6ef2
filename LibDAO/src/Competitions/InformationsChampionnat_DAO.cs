/*
 * Reads, counts, inserts and purges league information rows in the DYN_info_ligue table through
 * the current SQLite connection. Each method gets the connection from Connexion_Bdd and runs one
 * command. Rows are mapped to InformationChampionnat objects through their reader constructor. The
 * connection is closed only when the second item of the returned DatabaseInfos is true. Failures
 * go to Monitoring.Exception and are not rethrown, so callers receive the default result: an empty
 * list, zero, null, or no change to the table. The insert writes the date column that the purge
 * later compares against a cut-off.
 */
using LibBDD;
using LibMETIER.Competitions;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace LibDAO.Competitions
{
    /// <summary>
    /// Cette classe implémente les méthodes d'accès à la table DYN_info_ligue dans la base SQLite
    /// </summary>
    public class InformationsChampionnat_DAO
    {
        #region Attributs
        /// <summary>
        /// Nom de la classe pour le debug
        /// </summary>
        private const string nomClasse = "InformationsChampionnat_DAO";

        #endregion Attributs


        #region Methodes

        /// <summary>
        /// Pour recuperer la liste des informations de la compétition depuis la BDD.
        /// </summary>
        /// <returns>La liste des informations</returns>
        public static List<InformationChampionnat> RechercherLesInformationsCompetition(int _idCompetition)
        {
            // Created before the try, so a failed query still returns a list rather than null.
            List<InformationChampionnat> resultat = new List<InformationChampionnat>();

            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Equality is the normal filter; the comparator is kept as text because it is
                // spliced into the SQL below.
                string comparateur = "=";

                // An id of 0 turns the filter into ligue_id>0, which returns the rows of every
                // league with a positive id. Any other value, negative ones included, keeps the
                // equality test. For example, 5 gives WHERE ligue_id=5 and 0 gives WHERE
                // ligue_id>0.
                if (_idCompetition == 0)
                    comparateur = ">";

                // Rows come back with the highest info_id first, so the list is ordered by info_id
                // descending.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_info_ligue " +
                        " WHERE ligue_id" + comparateur + _idCompetition + "  ORDER BY info_id DESC", dbInfos.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())// On lit chaque ligne une par une
                        {
                            // Each row is mapped by the InformationChampionnat constructor, which
                            // reads from the reader's current position.
                            resultat.Add(new InformationChampionnat(reader));
                        }
                        reader.Close();
                    }
                }
                // The connection is closed here only when the second item of DatabaseInfos is
                // true; otherwise it stays open after the method returns.
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                // The error is logged with the class and method name and then swallowed. Rows read
                // before the failure stay in the returned list.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesInformationsCompetition"));
            }

            return resultat;
        }


        /// <summary>
        /// Pour recuperer le nombre d'informations d'une compétition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static int RechercherLeNombreDInformationsDeLaCompetition(int id_competition)
        {
            // Stays 0 both when the league has no rows and when the query fails, so the caller
            // cannot tell the two cases apart.
            int resultat = 0;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT COUNT(*) FROM DYN_info_ligue " +
                        " WHERE ligue_id=" + id_competition, dbInfos.Item1))
                {
                    // COUNT(*) always yields a single row. ExecuteScalar returns its value, which
                    // Convert.ToInt32 turns into an int.
                    resultat = Convert.ToInt32(cmd.ExecuteScalar());
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDInformationsDeLaCompetition"));
            }

            return resultat;
        }



        /// <summary>
        /// Pour recuperer l'information de championnat
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static InformationChampionnat RechercherInformationCompetitionParId(int id)
        {
            // Null is the result when no row has this info_id or when the query fails.
            InformationChampionnat resultat = null;

            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_info_ligue WHERE info_id =" + id, dbInfos.Item1))
                {
                    cmd.Prepare();
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())// On lit chaque ligne une par une
                        {
                            // If several rows matched, each iteration would overwrite the previous
                            // object, so the last row read is returned.
                            resultat = new InformationChampionnat(reader);
                        }
                        reader.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherInformationCompetitionParId"));
            }
            return resultat;
        }


        /// <summary>
        /// Pour envoyer des informations sur la ligue
        /// </summary>
        /// <param name="date"></param>
        /// <param name="sujet"></param>
        /// <param name="info1"></param>
        /// <param name="info2"></param>
        /// <param name="info3"></param>
        /// <param name="info4"></param>
        /// <param name="info5"></param>
        /// <param name="info6"></param>
        /// <param name="info8"></param>
        /// <param name="info9"></param>
        /// <param name="info10"></param>

        public static void envoyerInformationLigue(DateTime date, int id_competition, string sujet, int type_info, int info1, int info2, int info3, int info4, int info5, int info6, int info7, int info8, int info9, string info10)
        {
            // Built before the try so that the catch block can log with it.
            string nomCompletMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("envoyerInformationLigue").ToString();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // The competition id, the type and the nine integer fields are written straight
                // into the SQL text. Only the title, the date and info10 are bound, so only those
                // three @ placeholders must match the Parameters calls below.
                using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DYN_info_ligue (ligue_id, type, titre, date, info1, info2, info3, info4, info5, info6, info7, info8, info9, info10) " +
                          " VALUES(" + id_competition + ", " + type_info + ", @titre, @date, " + info1 + ", " + info2 + ", " + info3 + ", " + info4 + ", " + info5 + ", " + info6 + ", " + info7 + ", " + info8 + ", " + info9 + ", @info10)", dbInfos.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@titre", DbType.String) { Value = sujet });
                    cmd.Parameters.Add(new SQLiteParameter("@date", DbType.DateTime) { Value = date });
                    cmd.Parameters.Add(new SQLiteParameter("@info10", DbType.String) { Value = info10 });


                    // Inserts one row; any error is logged by the catch and nothing is returned to
                    // signal it.
                    cmd.ExecuteNonQuery();
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomCompletMethode);
            }
        }

        /// <summary>
        /// Pour supprimer les informations ligue
        /// </summary>
        /// <param name="dateTime"></param>
        public void SupprimerInfosLigue(DateTime dateTime)
        {
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // Rows dated strictly before the cut-off are removed; a row whose date equals
                // dateTime is kept.
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_info_ligue WHERE date < @date", dbInfos.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@date", DbType.DateTime) { Value = dateTime });

                    cmd.ExecuteNonQuery();
                }

                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                // Unlike the static methods, this instance method logs with GetType(), whose text
                // is the full type name including its namespace.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerInfosLigue"));
            }
        }
        #endregion Methodes
    }
}
