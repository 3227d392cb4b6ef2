/*
 * Stores, moves and deletes rows of the DYN_evenement table for IEvenement objects. Each method
 * gets a DatabaseInfos from Connexion_Bdd.getCurrentSQLiteConnection and runs its SQL on
 * dbInfo.connexion. It closes that connection only when dbInfo.createdInMethod is true.
 * AjouterEvenement writes the id generated by the database back into the event, and
 * SupprimerEvenement and UpdateDateEvenement then use that id in their WHERE clause. The numeric
 * date column is computed with DateMetier.RechercherNombreSecondesDansLaDate, so
 * SupprimerEvenements can purge rows by comparing against the same conversion. Exceptions are
 * handed to Monitoring.Exception and not rethrown.
 */
using System;
using System.Data.SQLite;
using LibMETIER.Evenements;
using LibBDD;
using LibMETIER.Dates;
using System.Data;
using LibTRANSVERSE.Helper;

namespace LibDAO.Evenements
{
    public class Evenements_DAO
    {
        private const string nomClasse = "Evenements_DAO";

        /// <summary>
        /// Supprime un evenement
        /// </summary>
        public void SupprimerEvenement(IEvenement evt)
        {
            // methodeParam is built before the try so the catch block can label the logged
            // exception with the runtime type and the method name.
            string methodeParam = GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerEvenement").ToString();
            try
            {
                DatabaseInfos dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                // Deletes by id only; if no row has evt.Id, ExecuteNonQuery affects zero rows and
                // nothing is reported to the caller.
                using (SQLiteCommand requete = new SQLiteCommand("DELETE FROM DYN_evenement WHERE id=" + evt.Id, dbInfo.connexion))
                {
                    requete.ExecuteNonQuery();
                }
                // The connection is closed here only when dbInfo.createdInMethod is true;
                // otherwise it is left open.
                if (dbInfo.createdInMethod) dbInfo.connexion.Close();
            }
            catch (Exception e) { Monitoring.Exception(e, methodeParam); }
        }




        /// <summary>
        /// Ajoute un evenement en base
        /// </summary>
        public static void AjouterEvenement(IEvenement e)
        {
            try
            {
                DatabaseInfos dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                // id is inserted as NULL so the database generates it, and it is read back below
                // with last_insert_rowid. The Fonction name, Arg_id10 and the date go through
                // parameters, while the day, month, year and Arg_id to Arg_id9 are written into
                // the SQL text as their string form.
                using (SQLiteCommand requeteInsert = new SQLiteCommand("INSERT INTO DYN_evenement (id, date_jour, date_mois, date_annee, fonction, arg_id, arg_id2, arg_id3, arg_id4, arg_id5, arg_id6, arg_id7, arg_id8, arg_id9, arg_id10, date) "
                                                                 + " VALUES(NULL, " + e.Date_jour + ", " + e.Date_mois + ", " + e.Date_annee + ", @fonction, " + e.Arg_id + ", "
                                                                            + e.Arg_id2 + ", " + e.Arg_id3 + ", " + e.Arg_id4 + ", " + e.Arg_id5 + ", " + e.Arg_id6 + ", " + e.Arg_id7 + ", "
                                                                            + e.Arg_id8 + ", " + e.Arg_id9 + ", @argid10, @date)", dbInfo.connexion))
                {
                    requeteInsert.Prepare();
                    requeteInsert.Parameters.Add(new SQLiteParameter("@fonction", DbType.String) { Value = e.Fonction.Nom });
                    requeteInsert.Parameters.Add(new SQLiteParameter("@argid10", DbType.String) { Value = e.Arg_id10 });
                    // The date column holds the result of RechercherNombreSecondesDansLaDate for
                    // the event's day at 01:00:00. An impossible day, such as 31 with month 2,
                    // makes the DateTime constructor throw ArgumentOutOfRangeException before
                    // ExecuteNonQuery runs, so no row is inserted and the exception is only
                    // logged.
                    requeteInsert.Parameters.Add(new SQLiteParameter("@date", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(e.Date_annee, e.Date_mois, e.Date_jour, 1, 0, 0)) });
                    requeteInsert.ExecuteNonQuery();
                    //pour obtenir l'id généré par la bdd
                    using (SQLiteCommand requeteIdEvenement = new SQLiteCommand("select last_insert_rowid()", dbInfo.connexion))
                    {
                        // last_insert_rowid is tracked per connection, so this must run on the
                        // same dbInfo.connexion right after the insert. The 64-bit rowid is
                        // narrowed with Convert.ToInt32, which throws OverflowException past
                        // Int32.MaxValue.
                        e.Id = Convert.ToInt32(requeteIdEvenement.ExecuteScalar());
                    }
                }
                if (dbInfo.createdInMethod) dbInfo.connexion.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Evenements_DAO > " + MethodInfoHelper.GetCurrentMethod("AjouterEvenement").ToString());
            }
        }


        public void UpdateDateEvenement(IEvenement e)
        {
            try
            {
                DatabaseInfos dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                // Rewrites the three day fields and the computed date column together for the row
                // matching e.Id, so both forms of the date stay in step; the 01:00 time matches
                // the one used by AjouterEvenement.
                using (SQLiteCommand requeteUpdate = new SQLiteCommand("UPDATE DYN_evenement SET date_jour=" + e.Date_jour + ", date_mois=" + e.Date_mois
                                                                           + " , date_annee=" + e.Date_annee + ", date=@date WHERE id=" + e.Id, dbInfo.connexion))
                {
                    requeteUpdate.Prepare();
                    requeteUpdate.Parameters.Add(new SQLiteParameter("@date", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(e.Date_annee, e.Date_mois, e.Date_jour, 1, 0, 0)) });
                    requeteUpdate.ExecuteNonQuery();
                }
                if (dbInfo.createdInMethod) dbInfo.connexion.Close();
            }
            catch (Exception ex)
            {
                string methodeParam = GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("UpdateDateEvenement").ToString();
                Monitoring.Exception(ex, methodeParam);
            }

        }



        public void SupprimerEvenements(DateTime dateTime)
        {
            try
            {
                DatabaseInfos dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                // Removes every event whose stored date value is strictly below the converted
                // dateTime; rows whose value is equal to it are kept.
                using (SQLiteCommand requeteDelete = new SQLiteCommand("DELETE FROM DYN_evenement WHERE date < @date", dbInfo.connexion))
                {
                    requeteDelete.Prepare();
                    requeteDelete.Parameters.Add(new SQLiteParameter("@date", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateTime) });
                    requeteDelete.ExecuteNonQuery();
                }
                if (dbInfo.createdInMethod) dbInfo.connexion.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerEvenements"));
            }

        }
    }
}
