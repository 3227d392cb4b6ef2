/*
 * Loads and updates the tutorial state stored in DYN_tutoriel, together with each tutorial's
 * linked rows in DYN_tutoriel_championnats. RechercherTousLesTutoriels builds each Tutoriel from
 * its row and fills its ListeChampionnats. The other methods change is_realized or
 * date_minimum_year for one tutorial or for all of them. The connection comes from Connexion_Bdd
 * and is closed only when the second element of DatabaseInfos is true. Exceptions are logged
 * through Monitoring and are not thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Tutoriels;
using LibTRANSVERSE.Helper;

namespace LibDAO.Tutoriels {
    public class Tutoriels_DAO {
        /// <summary>
        /// This class name goes into the log messages of the static methods.
        /// </summary>
        private const string nomClasse = "Tutoriels_DAO";
        /// <summary>
        /// Returns every tutorial with its championship list. A tutorial is added only after its
        /// championships are read, so after an exception the list holds only the tutorials that
        /// were read completely.
        /// </summary>
        public static List<Tutoriel> RechercherTousLesTutoriels() {
            List<Tutoriel> liste = new List<Tutoriel>();
            try {
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                string texteRequete = "SELECT * FROM DYN_tutoriel";
                using (SQLiteCommand cmd = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    using (SQLiteDataReader reader = cmd.ExecuteReader()) {
                        while (reader.Read()) {
                            Tutoriel tuto = new Tutoriel(reader);
                            //Trouver les championnats associés
                            using (SQLiteCommand cmd2 = new SQLiteCommand("SELECT * FROM DYN_tutoriel_championnats WHERE id_tutoriel=" + tuto.Id, bddInfos.Item1)) {
                                using (SQLiteDataReader reader2 = cmd2.ExecuteReader()) {
                                    while (reader2.Read()) {
                                        tuto.ListeChampionnats.Add(new TutorielChampionnat(reader2));
                                    }
                                    reader2.Close();
                                }
                            }
                            liste.Add(tuto);
                        }
                        reader.Close();
                    }
                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesTutoriels"));
            }
            return liste;
        }
        /// <summary>
        /// Desactiver tous les tutoriels en les marquant comme réalisés
        /// </summary>
        public static void DesactiverTousLesTutoriels() {
            try {
                //Informations de connection
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // There is no WHERE clause, so every tutorial is marked as realized.
                string texteRequete = "UPDATE DYN_tutoriel SET is_realized=@valeur";
                using (SQLiteCommand sqlite_cmd1 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    sqlite_cmd1.Prepare();
                    //Ajout des paramètres
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@valeur", DbType.Boolean) { Value = true });
                    sqlite_cmd1.ExecuteNonQuery();
                }
                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DesactiverTousLesTutoriels").ToString());
            }
        }
        /// <summary>
        /// Définir la durée de la date minimum pour tous les tutos
        /// </summary>
        public static void SetDateTousLesTutoriels(int annee) {
            try {
                //Informations de connection
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // Shifts the stored year instead of replacing it. For example, with annee 3 a
                // stored value of 10 becomes 13. A negative annee moves every tutorial back.
                string texteRequete = "UPDATE DYN_tutoriel SET date_minimum_year=date_minimum_year + @valeur";
                using (SQLiteCommand sqlite_cmd1 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    sqlite_cmd1.Prepare();
                    //Ajout des paramètres
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@valeur", DbType.Int32) { Value = annee });
                    sqlite_cmd1.ExecuteNonQuery();
                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SetDateTousLesTutoriels").ToString());
            }
        }

        /// <summary>
        /// Sets is_realized for the single tutorial with the given id; an unknown id changes
        /// nothing.
        /// </summary>
        public static void ChangerLaRealisationDUnTutoriel(int id_tutoriel, bool nouvelle_valeur) {
            try {
                //Informations de connection
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                string texteRequete = "UPDATE DYN_tutoriel SET is_realized=@valeur WHERE id=@id";
                using (SQLiteCommand sqlite_cmd1 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    sqlite_cmd1.Prepare();
                    //Ajout des paramètres
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_tutoriel });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@valeur", DbType.Boolean) { Value = nouvelle_valeur });
                    sqlite_cmd1.ExecuteNonQuery();
                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChangerLaRealisationDUnTutoriel").ToString());
            }
        }
    }
}
