/*
 * Reads, bulk-inserts and clears rows of the DYN_retraite table, and maps each row to a Retraite
 * that pairs a player id with a retirement choice. Every method takes the shared connection from
 * Connexion_Bdd.getCurrentSQLiteConnection and closes it afterwards only when Item2 is set.
 * Failures are logged through Monitoring.Exception with the class and method name and are not
 * rethrown, so callers see a null result or a partly done write instead of an exception.
 */
using System;
using System.Data;
using System.Collections.Generic;
using LibBDD;
using LibMETIER.Humains;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibDAO.Humains
{
    public class Retraite_DAO
    {
        private const string nomClasse = "Retraite_DAO";

        /// <summary>
        /// Rechercher le désir de retraite d'un joueur en particulier
        /// </summary>
        /// <returns>Retourne le désir d'un joueur en particulier</returns>
        public static Retraite RechercherLeDesirDeRetraiteDUnJoueur(int id_joueur)
        {
            // Stays null when the player has no row or when the query fails.
            Retraite Retraite = null;
            try
            {             
                DatabaseInfos infosDatabase = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_retraite WHERE id_joueur=@id_joueur", infosDatabase.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });

                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        // Only the first row for the player is read; any others are ignored.
                        if (dr.Read())
                        {
                            Retraite = new Retraite(dr);
                        }
                        dr.Close();
                    }
                }
                if (infosDatabase.Item2) infosDatabase.Item1.Close();
            }
            catch (Exception ex)
            {
                string nom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeDesirDeRetraiteDUnJoueur");
                Monitoring.Exception(ex, nom);
            }
            return Retraite;
        }
        
        /// <summary>
        /// Rechercher tous les désirs de retraite
        /// </summary>
        /// <returns>Retourner tous les désirs de retraite</returns>
        public static List<Retraite> RechercherTousLesDesirsDeRetraites()
        {
            // Starts as null and becomes a list only once the reader has opened; null therefore
            // means the query never got that far, while an empty list means the table has no rows.
            List<Retraite> ListeRetraites = null;
            try
            {
                DatabaseInfos infosDatabase = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_retraite", infosDatabase.Item1))
                {
                    cmd.Prepare();
                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        ListeRetraites = new List<Retraite>();
                        while (dr.Read())
                        {
                            ListeRetraites.Add(new Retraite(dr));
                        }
                        dr.Close();                        
                    }                        
                }
                if (infosDatabase.Item2) infosDatabase.Item1.Close();
            }
            catch (Exception ex)
            {
                string nom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesDesirsDeRetraites");
                Monitoring.Exception(ex, nom);
            }
            return ListeRetraites;
        }

        /// <summary>
        /// Insérer des désirs de retraite dans la base de données
        /// </summary>
        /// <param name="listeRetraites">Liste de retraites à insérer dans la base de données</param>
        public static void InsererDesDesirsDeRetraite(List<Retraite> listeRetraites)
        {
            try
            {
                DatabaseInfos infosDatabase = Connexion_Bdd.getCurrentSQLiteConnection();
                // Runs one INSERT per element with the values written into the query text; an
                // empty list inserts nothing, and an error stops the loop at that element while
                // earlier inserts stay in place.
                foreach (Retraite retraite in listeRetraites)
                {
                    using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DYN_retraite (id_joueur, choix_retraite) VALUES  (" + retraite.IdJoueur + ", " + retraite.ChoixRetraite + ")", infosDatabase.Item1))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
                if (infosDatabase.Item2) infosDatabase.Item1.Close();
            }
            catch (Exception ex)
            {
                string nom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererDesDesirsDeRetraite");
                Monitoring.Exception(ex, nom);
            }
        }

        /// <summary>
        /// Supprimer tous les désirs de retraite
        /// </summary>
        public static void SupprimerTousLesDesirsDeRetraites()
        {
            try
            {
                DatabaseInfos infosDatabase = Connexion_Bdd.getCurrentSQLiteConnection();
                // Removes every row of the table, whatever player it belongs to.
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_retraite", infosDatabase.Item1))
                {
                    cmd.ExecuteNonQuery();
                }
                if (infosDatabase.Item2) infosDatabase.Item1.Close();
            }
            catch (Exception ex)
            {
                string nom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerTousLesDesirsDeRetraites");
                Monitoring.Exception(ex, nom);
            }
        }
    }
}
