/*
 * Keeps the ids of followed players in Joueurs_Memoire.listeJoueurSuivis. The list is filled from
 * the DYN_Liste table and then changed in step with JoueursSuivis_DAO writes. Adding and removing
 * call the database first and the memory list second, so a database exception leaves memory
 * unchanged. Lookups read only the memory list, and full player objects are picked from
 * Joueurs_Memoire.ListeJoueurs. Also builds the localized label pairs for the shortlist buttons.
 */
using LibDAO.Joueurs;
using LibSVC.Design;
using LibMEMOIRE.Joueurs;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace LibSVC.Joueurs
{
    public class JoueursSuivis_SVC
    {
        private const string nomClasse = nameof(JoueursSuivis_SVC);

        public static void initialiserListeJoueursSuivis(SQLiteConnection connev)
        {
            try
            {
                // The list is replaced before the query runs, so it is never null afterwards, even
                // if reading fails. Any ids loaded earlier are discarded.
                Joueurs_Memoire.listeJoueurSuivis = new List<int>();
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_Liste", connev))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each row adds its id_joueur as read, with no duplicate check.
                            Joueurs_Memoire.listeJoueurSuivis.Add(Convert.ToInt32(reader["id_joueur"]));
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod(nameof(initialiserListeJoueursSuivis))}");
            }
        }

        public static List<int> rechercherTouslesJoueursSuivis()
        {
            // Returns the shared list itself, so callers see later additions and removals.
            return Joueurs_Memoire.listeJoueurSuivis;
        }

        public static bool isJoueurSuivi(int idj)
        {
            return Joueurs_Memoire.listeJoueurSuivis.Contains(idj);
        }

        /// <summary>
        /// Retourne les 2 chaines correspondant à la localisation de la listshortlist
        /// [0] : bouton sélectionner / suivre
        /// [1] : bouton shortlister / suivre
        /// </summary>
        /// <returns></returns>
        public static Dictionary<byte, string[]> GetLocalizationForShortlistsButton()
        {
            Dictionary<byte, string[]> dict = new Dictionary<byte, string[]>();

            // récup du mode court ou long pour les labels
            string mode = Design_SVC.RechercherStringSexe(ListesTypesGlobal.LONGUEUR_LIBELLES.COURT);
            // Both premium states map to the same pair of localized strings: index 0 holds the
            // selection label and index 1 the multi-selection label.
            dict.Add(ListesTypesGlobal.DEVENIR_PREMIUM.DEFAULT,
                new string[] {
                    LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_SELECTION"),
                    LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_MSELECTION")
                }
            );
            dict.Add(ListesTypesGlobal.DEVENIR_PREMIUM.PAS_ACTIF,
                new string[] {
                    LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_SELECTION"),
                    LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_MSELECTION")
                }
            );
            return dict;
        }

        public static void ajouterJoueurSuivi(int idj)
        {
            try
            {
                JoueursSuivis_DAO.AjouterUnJoueurSuivi(idj);
                // The duplicate check applies only to the memory list. The DAO insert runs before
                // it whether or not the id is already followed.
                if (!isJoueurSuivi(idj))
                {
                    Joueurs_Memoire.listeJoueurSuivis.Add(idj);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod(nameof(ajouterJoueurSuivi))}");
            }
        }

        public static void retirerJoueurSuivi(int idj)
        {
            try
            {
                JoueursSuivis_DAO.SupprimerUnJoueurSuivi(idj);
                // List.Remove drops only the first occurrence and does nothing if the id is
                // absent.
                Joueurs_Memoire.listeJoueurSuivis.Remove(idj);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod(nameof(retirerJoueurSuivi))}");
            }
        }

        public static List<Joueur> rechercherTouslesObjetsJoueursSuivis()
        {
            List<Joueur> jos = new List<Joueur>();
            List<int> idj = rechercherTouslesJoueursSuivis();
            // The result follows the order of ListeJoueurs. Followed ids with no loaded player are
            // skipped. Each Contains call scans the id list, so the cost grows with players times
            // followed ids.
            for (int i = 0; i < Joueurs_Memoire.ListeJoueurs.Count; i++)
            {
                if (idj.Contains(Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdJoueur))
                {
                    jos.Add(Joueurs_Memoire.ListeJoueurs[i]);
                }
            }
            return jos;
        }
    }
}
