/*
 * Reads and writes the in-game date kept in the DYN_date table as separate day, month and year
 * columns. MiseAJourDeLaDate writes the three values into every row of the table, and
 * RecupererLaDate rebuilds a DateTime from them. Both methods take their connection from
 * Connexion_Bdd and close it only when the second element of the returned DatabaseInfos is true.
 * Any exception is logged through Monitoring and is not thrown.
 */
using System;
using System.Data;
using LibBDD;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;
using LibMETIER;

namespace LibDAO {
    public class Date_DAO {
        /// <summary>
        /// Changer la date en cours
        /// </summary>
        public void MiseAJourDeLaDate(byte date_jour, byte date_mois, short date_annee) {
            try {
                //ouvrir la connexion et récupération du connection pool
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // There is no WHERE clause, so every row of DYN_date gets the new day, month and
                // year. The table is therefore treated as holding one date.
                string texteRequete = "UPDATE DYN_date SET " +
                " date_jour = @date_jour, date_mois = @date_mois, date_annee = @date_annee";
                using (SQLiteCommand sqlite_cmd1 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    sqlite_cmd1.Prepare();
                    //Ajout des paramètres
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@date_jour", DbType.Byte) { Value = date_jour });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@date_mois", DbType.Byte) { Value = date_mois });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@date_annee", DbType.Int16) { Value = date_annee });

                    sqlite_cmd1.ExecuteNonQuery();
                }

                // The connection is closed only when Item2 is true; otherwise it stays open after
                // the method returns.
                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("MiseAJourDeLaDate"));
            }
        }

        /// <summary>
        /// Recherche de la date du jeu
        /// </summary>
        public DateTime RecupererLaDate() {
            // This value is returned unchanged when the table is empty or when an exception occurs
            // before a row is read. In those cases the caller gets the machine's current time.
            DateTime date = DateTime.Now;
            try {
                //ouvrir la connexion et récupération du connection pool
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                string texteRequete = "SELECT * FROM DYN_date";
                using (SQLiteCommand cmd = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    using (SQLiteDataReader reader = cmd.ExecuteReader()) {
                        while (reader.Read()) {
                            // Columns are read by position, so the table must keep the order day,
                            // month, year. If there are several rows, the last one read wins. The
                            // time is always 01:00:00. An impossible combination such as day 31
                            // with month 2 makes the DateTime constructor throw; the catch logs it
                            // and the earlier value is returned.
                            byte jour = reader.GetByte(0);
                            byte mois = reader.GetByte(1);
                            short annee = reader.GetInt16(2);
                            date = new DateTime(annee, mois, jour, 1, 0, 0);

                        }
                        reader.Close();
                    }
                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RecupererLaDate"));
            }
            return date;
        }
    }
}
