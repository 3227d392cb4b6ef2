/*
 * Loads and stores the image-generation resources kept in STA_images_ressources. Rows are filtered
 * by type_ressource and, for motifs and outlines, also by the form they belong to. Each method
 * takes the current SQLite connection from Connexion_Bdd and closes it afterwards only when Item2
 * says so. Every exception is caught and reported to Monitoring.Exception, so the searches return
 * an empty list or null on failure. Rows become RessourceGenerationImage objects through its
 * reader constructor, and new resources are written with AjouterRessourceGenerationImage.
 */
using LibMETIER.Images;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;
using LibBDD;

namespace LibDAO.Images
{
    /// <summary>
    /// Classe d'accès aux données des ressources de générations des images des joueurs et équipes.
    /// </summary>
    public class Ressources_Generation_Images_DAO
    {
        #region Autres

        /// <summary>
        /// Nom de la classe
        /// </summary>
        private const string nomClasse = "RessourceGenerationImageDAO";

        #endregion

        #region Recherche

        /// <summary>
        /// Permet de récupérer la liste des ressources de génération d'images pour un type donné.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<RessourceGenerationImage> RechercherTouteLesRessourcesDunType(int type)
        {
            // Created before the try, so the method returns an empty list when nothing matches. If
            // a failure happens part way through reading, it returns the rows read so far.
            var ressources = new List<RessourceGenerationImage>();
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();

                // type is the integer value of a resource type and is placed directly into the SQL
                // text, with no check on its range.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM STA_images_ressources WHERE type_ressource = " + type, infos_database.Item1))
                {
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        // Builds one RessourceGenerationImage per matching row, in the order the
                        // reader returns them.
                        while (reader.Read())
                        {
                            ressources.Add(new RessourceGenerationImage(reader));
                        }
                        reader.Close();
                    }
                }
                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                var nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTouteLesRessourcesDunType");
                Monitoring.Exception(exc, nomMethode);
            }

            return ressources;
        }

        /// <summary>
        /// Permet de récupérer la liste des ressources de génération d'images de première couche (ie, technique à l'image, détails)
        /// d'une forme donnée.
        /// </summary>
        /// <param name="idForme"></param>
        /// <returns></returns>
        public static List<RessourceGenerationImage> RechercherTouteLesMotifsLiesAUneForme(int idForme)
        {
            // Same pattern as RechercherTouteLesRessourcesDunType: an empty list when nothing
            // matches, or partial results if reading fails.
            var ressources = new List<RessourceGenerationImage>();
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();

                // The type is fixed to the integer value of MotifType, so idForme only selects
                // which form's motifs come back. A form with no motif rows gives an empty list.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM STA_images_ressources WHERE type_ressource = " + (int)TypeRessourceGenerationImage.MotifType
                    + " AND id_forme_associee = " + idForme, infos_database.Item1))
                {
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ressources.Add(new RessourceGenerationImage(reader));
                        }
                        reader.Close();
                    }
                }
                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                var nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTouteLesMotifsLiesAUneForme");
                Monitoring.Exception(exc, nomMethode);
            }

            return ressources;
        }

        /// <summary>
        /// Permet de récupérer la ressource de génération d'images d'outline pour une forme donnée.
        /// </summary>
        /// <param name="idForme"></param>
        /// <returns></returns>
        public static RessourceGenerationImage RechercherOutlineLieAUneForme(int idForme)
        {
            // Stays null when the form has no outline row or when the query fails.
            RessourceGenerationImage outline = null;
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();

                // Matches the integer value of TypeRessourceGenerationImage.Outline together with
                // the associated form id.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT * from STA_images_ressources where type_ressource = " + (int)TypeRessourceGenerationImage.Outline 
                    + " AND id_forme_associee = " + idForme, infos_database.Item1))
                {
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        // Only the first matching row is used; any further outline rows for the
                        // same form are ignored.
                        if (reader.Read())
                            outline = new RessourceGenerationImage(reader);
                        reader.Close();
                    }
                }
                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                var nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherOutlineLieAUneForme");
                Monitoring.Exception(exc, nomMethode);
            }

            return outline;
        }
        #endregion

        #region Ajout

        /// <summary>
        /// Permet d'ajouter en base de données une nouvelle ressource de génération d'image.
        /// </summary>
        /// <param name="ressource"></param>
        public static void AjouterRessourceGenerationImage(RessourceGenerationImage ressource)
        {
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();

                // The enum type is stored as its integer value. The image name is bound through
                // @nom_image into url_stockage, while the part count and associated form id are
                // written into the SQL text.
                using (var cmd = new SQLiteCommand("INSERT into " +
                    "STA_images_ressources (type_ressource, url_stockage, nombre_parties, id_forme_associee) VALUES (" + (int)ressource.TypeRessource + ", @nom_image, " + ressource.NombreParties + ", " + ressource.IdFormeAssociee + ")", infos_database.Item1))
                {
                    cmd.Prepare();

                    // The parameter is added after Prepare and before ExecuteNonQuery, so the
                    // value is present when the statement runs.
                    cmd.Parameters.Add(new SQLiteParameter("@nom_image", System.Data.DbType.String) { Value = ressource.NomImage });
                    cmd.ExecuteNonQuery();
                }
                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                var nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterRessourceGenerationImage");
                Monitoring.Exception(exc, nomMethode);
            }
        }
        #endregion
    }
}
