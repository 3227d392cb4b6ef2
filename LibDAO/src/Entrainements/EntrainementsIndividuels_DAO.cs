/*
 * Reads and writes the per-player training rows of DYN_joueur_entrainement, keyed by player id and
 * team id, and looks up a player profile row in STA_profil_joueur. Every method takes the current
 * SQLite connection from Connexion_Bdd and runs one SQL command on it. Afterwards it closes the
 * connection only when the second item of the returned DatabaseInfos is true. No method throws to
 * its caller: any exception goes to Monitoring.Exception with a "class > method" label, so a
 * failure shows up as a null, an empty list or a write that did not happen. Entrainements_DAO
 * combines the lookup, insert and update methods to create or update each player's row when a
 * team's training is saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LibMETIER.Entrainements;
using LibMETIER.Joueurs;
using System.Data.SQLite;
using LibBDD;
using LibTRANSVERSE.Helper;

namespace LibDAO.Entrainements
{
    /// <summary>
    /// Classe qui gère les entrainements individuels
    /// </summary>
    public class EntrainementsIndividuels_DAO
    {
        /// <summary>
        /// Contient le nom de la classe
        /// </summary>
        public const string nomClasse = "EntrainementsIndividuels_DAO";

        /// <summary>
        /// Ajoute un entrainement individuel d'un joueur
        /// </summary>
        /// <param name="entrainement">entrainement individuel d'un joueur</param>
        public static void AjouterEntrainementIndividuelJoueur(EntrainementIndividuel entrainement)
        {
            // The INSERT names no columns, so SQLite fills the columns of DYN_joueur_entrainement
            // in table order. The seven placeholders must stay in that order and match the table's
            // column count, or the insert fails and the failure is only logged.
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd = new SQLiteCommand(
                    "INSERT into DYN_joueur_entrainement" +
                    " VALUES (" +
                    "@id_joueur, " +
                    "@id_equipe, " +
                    "@en_repos, " +
                    "@intensite, " +
                    "@type_entrainement_specifique, " +
                    "@id_profil, " +
                    "@poste_secondaire_travaille)", database.Item1))
                {
                    cmd.Prepare();
                    // The player id is read through entrainement.Joueur.EtatCivil, so a null
                    // Joueur or EtatCivil throws here, the row is not written, and the exception
                    // is only logged.
                    cmd.Parameters.Add(new SQLiteParameter("@id_joueur", entrainement.Joueur.EtatCivil.IdJoueur));
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", entrainement.IDEquipe));
                    // The rest flag is stored as a byte, 1 or 0: EstEnRepos true writes 1, false
                    // writes 0. ModifierEntrainementIndividuelJoueur encodes it the same way.
                    cmd.Parameters.Add(new SQLiteParameter("@en_repos", DbType.Byte) { Value = entrainement.EstEnRepos ? 1 : 0 });
                    cmd.Parameters.Add(new SQLiteParameter("@intensite", entrainement.Intensite));
                    cmd.Parameters.Add(new SQLiteParameter("@type_entrainement_specifique", entrainement.TypeEntrainementSpecifique));
                    cmd.Parameters.Add(new SQLiteParameter("@id_profil", entrainement.IDProfil));
                    cmd.Parameters.Add(new SQLiteParameter("@poste_secondaire_travaille", entrainement.PosteSecondaireTravaille));
                    cmd.ExecuteNonQuery();
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                // The label is "EntrainementsIndividuels_DAO > " followed by what MethodInfoHelper
                // returns for the given method name; it is passed with the exception to
                // Monitoring.Exception and nothing is rethrown.
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterEntrainementIndividuelJoueur").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }

        /// <summary>
        /// Recherche l'entrainement individuel d'un joueur
        /// </summary>
        /// <param name="idJoueur">Identifiant du joueur</param>
        /// <param name="idEquipe">Identifiant de l'équipe</param>
        /// <returns>Entrainement individuel d'un joueur</returns>
        public static EntrainementIndividuel RechercherEntrainementIndividuelJoueur(int idJoueur, int idEquipe)
        {
            // Stays null when no row matches the pair (idJoueur, idEquipe) and also when the query
            // fails, so callers cannot tell the two apart; Entrainements_DAO treats null as a
            // reason to insert.
            EntrainementIndividuel entrainement = null;
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd = new SQLiteCommand(
                    "SELECT * from DYN_joueur_entrainement" +
                    " WHERE id_joueur = @id_joueur" +
                    " AND id_equipe = @id_equipe", database.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_joueur", idJoueur));
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", idEquipe));
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // Only the first matching row becomes an EntrainementIndividuel; any
                        // further rows for the same player and team are ignored.
                        if (reader.Read())
                            entrainement = new EntrainementIndividuel(reader);
                        reader.Close();
                    }
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherEntrainementIndividuelJoueur").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
            return entrainement;
        }

        /// <summary>
        /// Recherche les entrainements individuels des joueurs
        /// </summary>
        /// <param name="idEquipe">Identifiant de l'équipe</param>
        /// <returns>Liste d'entrainements</returns>
        public static List<EntrainementIndividuel> RechercherTousLesEntrainementsIndividuelsDuneEquipe(int idEquipe, DateTime dateActuelle)
        {
            // Created before the query, so the result is never null: an empty list when the team
            // has no rows or the query fails early, and the rows already read when a failure
            // happens during reading.
            List<EntrainementIndividuel> entrainements = new List<EntrainementIndividuel>();
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd = new SQLiteCommand(
                    "SELECT * from DYN_joueur_entrainement" +
                    " WHERE id_equipe = @id_equipe", database.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", idEquipe));
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // One EntrainementIndividuel per row of the team, in whatever order SQLite
                        // returns them, since the query has no ORDER BY.
                        while (reader.Read())
                        {
                            entrainements.Add(new EntrainementIndividuel(reader));
                        }
                        reader.Dispose();
                    }
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesEntrainementsIndividuelsDuneEquipe").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
            return entrainements;
        }

        /// <summary>
        /// Recherche les informations sur les différents profils
        /// </summary>
        /// <param name="entrainement">Entrainement individuel</param>
        /// <returns>Profil d'un joueur</returns>
        public static ProfilJoueur RechercherInformationsProfil(EntrainementIndividuel entrainement)
        {
            // Null is returned when no STA_profil_joueur row has the training's IDProfil or when
            // the lookup fails.
            ProfilJoueur profil = null;
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd = new SQLiteCommand(
                    "SELECT * from STA_profil_joueur" +
                    " WHERE id = @id", database.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id", entrainement.IDProfil));
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                            profil = new ProfilJoueur(reader);
                        reader.Close();
                    }
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherInformationsProfil").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
            return profil;
        }

        /// <summary>
        /// Modifie l'entrainement individuel d'un joueur
        /// </summary>
        /// <param name="entrainement">Entrainement individuel d'un joueur</param>
        public static void ModifierEntrainementIndividuelJoueur(EntrainementIndividuel entrainement)
        {
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                // Rewrites every column except the two key columns. When no row has this player
                // and team, the UPDATE changes nothing and raises no error. For that case
                // Entrainements_DAO first checks with RechercherEntrainementIndividuelJoueur and
                // calls AjouterEntrainementIndividuelJoueur instead.
                using (SQLiteCommand cmd = new SQLiteCommand(
                    "UPDATE DYN_joueur_entrainement SET " +
                    " intensite = @intensite" +
                    ", id_profil = @id_profil" +
                    ", en_repos = " + "@en_repos" +
                    ", type_entrainement_specifique = @type_entrainement_specifique" +
                    ", poste_secondaire_travaille = @poste_secondaire_travaille" +
                    " WHERE id_joueur = @id_joueur" +
                    " AND id_equipe = @id_equipe", database.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@intensite", entrainement.Intensite));
                    cmd.Parameters.Add(new SQLiteParameter("@id_profil", entrainement.IDProfil));
                    cmd.Parameters.Add(new SQLiteParameter("@en_repos", DbType.Byte) { Value = entrainement.EstEnRepos ? 1 : 0 });
                    cmd.Parameters.Add(new SQLiteParameter("@type_entrainement_specifique", entrainement.TypeEntrainementSpecifique));
                    cmd.Parameters.Add(new SQLiteParameter("@poste_secondaire_travaille", entrainement.PosteSecondaireTravaille));
                    // The key values come from the object itself, so the row updated is the one
                    // for entrainement.Joueur.EtatCivil.IdJoueur and entrainement.IDEquipe.
                    cmd.Parameters.Add(new SQLiteParameter("@id_joueur", entrainement.Joueur.EtatCivil.IdJoueur));
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", entrainement.IDEquipe));
                    cmd.ExecuteNonQuery();
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierEntrainementIndividuelJoueur").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }


        /// <summary>
        /// Supprime l'entrainement individuel d'un joueur
        /// </summary>
        /// <param name="idJoueur">Identifiant du joueur</param>
        /// <param name="idEquipe">Identifiant de l'équipe</param>
        public static void SupprimerEntrainementIndividuelJoueur(int idJoueur, int idEquipe)
        {
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                // Removes the row of one player in one team; rows of the same player in other
                // teams are kept, and deleting a pair that has no row is not an error.
                using (SQLiteCommand cmd = new SQLiteCommand(
                    "DELETE FROM DYN_joueur_entrainement" +
                    " WHERE id_joueur = @id_joueur" +
                    " AND id_equipe = @id_equipe", database.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@id_joueur", idJoueur));
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", idEquipe));
                    cmd.ExecuteNonQuery();
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerEntrainementIndividuelJoueur").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }


        /// <summary>
        /// Supprime les entrainements individuels des joueurs
        /// </summary>
        public static void SupprimerTousLesEntrainementsIndividuelsJoueurs()
        {
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                // No WHERE clause: every individual training row of every team and player is
                // deleted.
                using (SQLiteCommand cmd = new SQLiteCommand(
                    "DELETE FROM DYN_joueur_entrainement", database.Item1))
                {
                    cmd.ExecuteNonQuery();
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerTousLesEntrainementsIndividuelsJoueurs").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }
    }
}
