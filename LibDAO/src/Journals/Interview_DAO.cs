/*
 * Writes and reads DYN_interview rows for Interview objects. persisterInterview inserts one
 * interview, copies the generated id into interview.id_interview and reports success as a bool.
 * recupererInterviewChampionnatEntreDeuxDates joins interviews to DYN_calendrier matches and to
 * the teams of one championship. It then builds an Interview from each reader row together with
 * the open connection. Both methods get their connection from Connexion_Bdd, close it only when
 * dbInfo.createdInMethod is true, and send exceptions to Monitoring.Exception.
 */
using LibBDD;
using LibMETIER.Journal;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace LibDAO.Journals
{
    public class Interview_DAO
    {
        /// <summary>
        /// Persiste l'interview indiquée en paramètre en éditant son id
        /// </summary>
        public static bool persisterInterview(Interview interview)
        {
            // The method name is resolved before the try so the catch block can log it.
            string methodName = MethodInfoHelper.GetCurrentMethod("persisterInterview").ToString();
            try
            {
                DatabaseInfos dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                // type_interview, date and id_titre_interview are bound as parameters; id_article,
                // id_coach, id_joueur, id_match and info1 to info4 are written into the SQL text
                // as their string form.
                using (SQLiteCommand requeteInsertInterview = new SQLiteCommand("INSERT INTO DYN_interview (type_interview, id_article, id_coach, id_joueur, date, id_match, id_titre_interview, info1, info2, info3, info4) "
                                                                                    + " VALUES(@typeI, " + interview.id_article + ", " + interview.id_coach + ", "
                                                                                    + interview.id_joueur + ", @date, " + interview.id_match + ", @idTitre, " + interview.info1 + ", "+ interview.info2 + ", "+ interview.info3
                                                                                    + ", " + interview.info4 + ")", dbInfo.connexion))
                {
                    requeteInsertInterview.Prepare();
                    requeteInsertInterview.Parameters.Add(new SQLiteParameter("@typeI", DbType.String) { Value = interview.type_interview });
                    requeteInsertInterview.Parameters.Add(new SQLiteParameter("@date", DbType.DateTime) { Value = interview.date });
                    requeteInsertInterview.Parameters.Add(new SQLiteParameter("@idTitre", DbType.String) { Value = interview.id_titre_interview });
                    requeteInsertInterview.ExecuteNonQuery();
                    using (SQLiteCommand requeteIDInterview = new SQLiteCommand("select last_insert_rowid()", dbInfo.connexion))
                    {
                        // Read on the same connection immediately after the insert, because
                        // last_insert_rowid returns the rowid of the latest insert made on that
                        // connection.
                        interview.id_interview = Convert.ToInt32(requeteIDInterview.ExecuteScalar());
                    }
                }
                if (dbInfo.createdInMethod) dbInfo.connexion.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, methodName);
                // false means the exception was logged and interview.id_interview may not have
                // been set; true is returned only when every step above completed.
                return false;
            }
            return true;
        }



        /// <summary>
        /// Récupère les interviews de matchs du championnat fournit en paramètre 
        /// qui ont eu lieu entre les deux dates fournies en paramères
        /// Attention les interviews pour aller prendre les coachs ont la valeur 0 (l'i_equipe n'est pas important volontairement)
        /// </summary>
        public static List<Interview> recupererInterviewChampionnatEntreDeuxDates(DateTime dateDeDepart, DateTime dateDeFin, int id_championnat)
        {
            string methodName = MethodInfoHelper.GetCurrentMethod("recupererInterviewChampionnatEntreDeuxDates").ToString();
            List<Interview> listInterview = new List<Interview>();
            try
            {
                DatabaseInfos dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                // A match whose home and away teams both belong to the championship joins two
                // DYN_equipe rows. For example, teams 5 and 7 of championship 3 would make the
                // same interview appear twice, and DISTINCT keeps one copy.
                using (SQLiteCommand requeteSelect = new SQLiteCommand("SELECT DISTINCT DYN_interview.* FROM DYN_interview, DYN_calendrier ON DYN_calendrier.[match_id] = DYN_interview.[id_match] "
                                                                                    + " AND (DYN_calendrier.[equipe_home] = DYN_equipe.[id_equipe] OR "
                                                                                    + " DYN_calendrier.[equipe_away] = DYN_equipe.[id_equipe]), "
                                                                                    + " DYN_equipe ON DYN_equipe.[championnat_id] = DYN_championnat.[id], "
                                                                                    + " DYN_championnat ON DYN_championnat.[id] = " + id_championnat
                                                                                    + " WHERE DYN_interview.[date] >= @date1 AND DYN_interview.[date] < @date2", dbInfo.connexion))
                {
                    requeteSelect.Prepare();
                    requeteSelect.Parameters.Add(new SQLiteParameter("@date1", DbType.DateTime) { Value = dateDeDepart });
                    // The range is half-open: an interview dated exactly dateDeDepart is included,
                    // one dated exactly dateDeFin is excluded.
                    requeteSelect.Parameters.Add(new SQLiteParameter("@date2", DbType.DateTime) { Value = dateDeFin });
                    using (SQLiteDataReader sqlReader = requeteSelect.ExecuteReader())
                    {
                        while (sqlReader.Read())
                        {
                            // The reader, positioned on the current row, and the open connection
                            // are handed to the Interview constructor, which builds the object.
                            listInterview.Add(new Interview(sqlReader, dbInfo.connexion));
                        }
                        sqlReader.Close();
                    }
                }
                if (dbInfo.createdInMethod) dbInfo.connexion.Close();
            }
            catch (Exception e) { Monitoring.Exception(e, methodName); }
            // Returns an empty list when nothing matches or the query fails; if a failure happens
            // mid-read, the interviews already read are still returned.
            return listInterview;
        }
    }
}
