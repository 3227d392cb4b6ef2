/*
 * Reads and writes a team's training settings in DYN_equipe_entrainement, keyed by team id, and
 * reads the training type catalogue in STA_entrainement. It also fills and empties the per-profile
 * trainings in STA_entrainement_profil. Loading a team's training also loads its players' rows
 * through EntrainementsIndividuels_DAO. ModifierEntrainementEquipe and
 * ModifierPrioriteEntrainementEquipe write the team row first, then create or update each player's
 * row through that same class. Every method fetches the current connection from Connexion_Bdd and
 * closes it at the end only when the DatabaseInfos flag is set. Errors are never rethrown: they go
 * to Monitoring.Exception, and the caller sees null, an unchanged database or a partly written
 * one.
 */
using System;
using System.Data;
using LibMETIER.Entrainements;
using System.Data.SQLite;
using LibBDD;
using LibTRANSVERSE.Helper;

namespace LibDAO.Entrainements
{
    /// <summary>
    /// Classe qui gère les entrainements
    /// </summary>
    public class Entrainements_DAO
    {


        #region Constantes

        /// <summary>
        /// Contient le nom de la classe
        /// </summary>
        public const string nomClasse = "Entrainements_DAO";

        #endregion


        #region Méthodes de recherche

        /// <summary>
        /// Ajoute un entrainement pour une équipe
        /// </summary>
        /// <param name="entrainement">Entrainement de l'équipe</param>
        public static void AjouterEntrainementEquipe(Entrainement entrainement)
        {
            // Positional INSERT with no column list: the eight values must follow the column order
            // of DYN_equipe_entrainement, team id first and training id last. If the table layout
            // differs, the insert fails and the failure is only logged.
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd = new SQLiteCommand(
                    "INSERT into DYN_equipe_entrainement" +
                    " VALUES (" +
                    "@id_equipe," +
                    "@repos_avant_match, " +
                    "@repos_apres_match, " +
                    "@entrainement_vacances, " +
                    "@nombre_heure_total, " +
                    "@nombre_heure_individuel, " +
                    "@intensite, " +
                    "@id_entrainement)", database.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", entrainement.IDEquipe));
                    // The rest hours before and after a match come from NombreHeuresVeilleMatch
                    // and NombreHeuresLendemainMatch; ModifierTempsReposEquipe and
                    // ModifierEntrainementEquipe map them to the same two columns.
                    cmd.Parameters.Add(new SQLiteParameter("@repos_avant_match", entrainement.NombreHeuresVeilleMatch));
                    cmd.Parameters.Add(new SQLiteParameter("@repos_apres_match", entrainement.NombreHeuresLendemainMatch));
                    // The holiday flag is written as a byte, for example EntrainementVacances
                    // false writes 0 and true writes 1.
                    cmd.Parameters.Add(new SQLiteParameter("@entrainement_vacances", DbType.Byte) { Value = entrainement.EntrainementVacances ? 1 : 0 });
                    cmd.Parameters.Add(new SQLiteParameter("@nombre_heure_total", entrainement.NombreHeureTotal));
                    cmd.Parameters.Add(new SQLiteParameter("@nombre_heure_individuel", entrainement.NombreHeureIndividuel));
                    cmd.Parameters.Add(new SQLiteParameter("@intensite", entrainement.Intensite));
                    // IDEntrainement links the team to a row of STA_entrainement, which
                    // RechercherInformationsEntrainement reads back by the same id.
                    cmd.Parameters.Add(new SQLiteParameter("@id_entrainement", entrainement.IDEntrainement));
                    cmd.ExecuteNonQuery();
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                // The logged label starts with "Entrainements_DAO > ", taken from nomClasse,
                // followed by what MethodInfoHelper returns for the given method name.
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterEntrainementEquipe").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }

        /// <summary>
        /// Crée un entrainement propre au profil joueur afin de pouvoir appliquer des modifications spécifiques selon le profil
        /// </summary>
        public static void CreerEntrainementPourChaqueProfil()
        {
            // Builds one STA_entrainement_profil row per row of STA_profil_joueur, named after the
            // profile's cle_loca and holding the profile id. Nothing checks for rows already
            // there, so a second call adds another row per profile unless a table constraint
            // refuses it. SupprimerEntrainementUtilisantDesProfils removes such rows whenever
            // their id_profil is not -1.
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                // Only id and cle_loca are read; with no profiles in STA_profil_joueur the loop
                // never runs and nothing is inserted.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id, cle_loca FROM STA_profil_joueur", database.Item1))
                {
                    cmd.Prepare();
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each insert runs on the same connection while the reader over the
                            // profiles is still open, one command per profile row; for three
                            // profiles, three rows are inserted.
                            using (SQLiteCommand cmd2 = new SQLiteCommand("INSERT into STA_entrainement_profil" +
                                                                            " (nom_entrainement, id_profil)" +
                                                                            " VALUES (@nom_entrainement, @id_profil)", database.Item1))
                            {
                                cmd2.Prepare();
                                cmd2.Parameters.Add(new SQLiteParameter("@nom_entrainement", DbType.String) { Value = System.Convert.ToString(reader["cle_loca"]) });
                                // A NULL id makes Convert.ToInt32 throw, which leaves the loop and
                                // is logged; rows inserted for earlier profiles are kept.
                                cmd2.Parameters.Add(new SQLiteParameter("@id_profil", DbType.Int32) { Value = System.Convert.ToInt32(reader["id"]) });
                                cmd2.ExecuteNonQuery();
                            }
                        }

                        reader.Dispose();
                    }
                }
                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerEntrainementPourChaqueProfil").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }

        /// <summary>
        /// Recherche les entrainements de l'équipe
        /// </summary>
        /// <param name="idEquipe">Identifiant de l'équipe</param>
        /// <param name="dateActuelle">Date actuelle de la partie</param>
        /// <returns>Entrainement d'une équipe</returns>
        public static Entrainement RechercherEntrainementEquipe(int idEquipe, DateTime dateActuelle)
        {
            // Stays null when the team has no row in DYN_equipe_entrainement or the query fails;
            // the players' rows are loaded only when the team row exists.
            Entrainement entrainement = null;
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd = new SQLiteCommand(
                    "SELECT * from DYN_equipe_entrainement" +
                    " WHERE id_equipe = @id_equipe", database.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", idEquipe));
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // Only the first row for the team is used.
                        if (reader.Read())
                        {
                            entrainement = new Entrainement(reader);
                            // The players' rows come from a separate call that fetches the
                            // connection again while this reader is open. If that call fails, it
                            // logs the error itself and returns the rows it has, so the team
                            // training is still returned. Here dateActuelle is only passed
                            // through.
                            entrainement.EntrainementsIndividuels = EntrainementsIndividuels_DAO.RechercherTousLesEntrainementsIndividuelsDuneEquipe(idEquipe, dateActuelle);
                        }
                        reader.Close();
                    }
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherEntrainementEquipe").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
            return entrainement;
        }

        /// <summary>
        /// Recherche les informations d'un entrainement formation
        /// </summary>
        /// <param name="entrainement">Entrainement de l'équipe</param>
        /// <returns>Information d'un d'entrainement</returns>
        public static InformationEntrainement RechercherInformationsEntrainement(Entrainement entrainement)
        {
            // The catalogue row is found by the team training's IDEntrainement; null when
            // STA_entrainement has no row with that id or the lookup fails.
            InformationEntrainement info = null;
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd = new SQLiteCommand(
                    "SELECT * from STA_entrainement" +
                    " WHERE id = @id", database.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@id", entrainement.IDEntrainement));
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                            info = new InformationEntrainement(reader);
                        reader.Close();
                    }
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherInformationsEntrainement").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
            return info;
        }
        /// <summary>
        /// Recherche les informations d'un entrainement formation en utilisant son nom
        /// </summary>
        /// <param name="nomEntrainement">nom de l'entrainement</param>
        /// <returns>Information d'un d'entrainement</returns>
        public static InformationEntrainement RechercherInformationsEntrainementParNom(string nomEntrainement)
        {
            InformationEntrainement info = null;
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                // Matches on nom_entrainement and keeps only the first row when several share the
                // name; null when none matches or the lookup fails.
                using (SQLiteCommand cmd = new SQLiteCommand(
                    "SELECT * from STA_entrainement" +
                    " WHERE nom_entrainement = @nom_entrainement", database.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@nom_entrainement", DbType.String) { Value = nomEntrainement });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                            info = new InformationEntrainement(reader);
                        reader.Close();
                    }
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherInformationsEntrainementParNom").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
            return info;
        }

        /// <summary>
        /// Recherches informations sur tous les types d'entrainements
        /// </summary>
        /// <returns>Les informations sur tous les types d'entrainements</returns>
        public static System.Collections.Generic.List<InformationEntrainement> RechercherInformationsSurTousLesTypesEntrainements()
        {
            // Left null until the reader is open. A failure while getting the connection or
            // running the query therefore returns null, while a failure during reading returns the
            // rows gathered so far.
            System.Collections.Generic.List<InformationEntrainement> informations = null;
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd = new SQLiteCommand(
                    "SELECT * from STA_entrainement", database.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        informations = new System.Collections.Generic.List<InformationEntrainement>();
                        while (reader.Read())
                        {
                            InformationEntrainement info = new InformationEntrainement(reader);
                            // Rows whose IsEnabled is false are skipped, so only enabled training
                            // types are returned; if every type is disabled the result is an empty
                            // list, not null.
                            if (info.IsEnabled)
                                informations.Add(info);
                        }
                        reader.Close();
                    }
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherInformationsSurTousLesTypesEntrainements").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
            // Callers have to handle both null and an empty list.
            return informations;
        }


        #endregion


        #region Méthodes de modification

        /// <summary>
        /// Modifie les temps d'entrainements d'une équipe
        /// </summary>
        /// <param name="entrainement">Entrainement de l'équipe</param>
        public static void ModifierTempsEntrainementEquipe(Entrainement entrainement)
        {
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                // Changes only the two hour counts of the team's row; a team with no row is left
                // as is, since the UPDATE matches nothing.
                using (SQLiteCommand cmd = new SQLiteCommand(
                    "UPDATE DYN_equipe_entrainement SET " +
                    " nombre_heure_total=@nombre_heure_total" +
                    ", nombre_heure_individuel = @nombre_heure_individuel" +
                    " WHERE id_equipe = @id_equipe", database.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@nombre_heure_total", entrainement.NombreHeureTotal));
                    cmd.Parameters.Add(new SQLiteParameter("@nombre_heure_individuel", entrainement.NombreHeureIndividuel));
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", entrainement.IDEquipe));
                    cmd.ExecuteNonQuery();
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierTempsEntrainementEquipe").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }

        /// <summary>
        /// Modifie les temps de repos d'une équipe (match Veille et match Lendemain)
        /// </summary>
        /// <param name="entrainement">Entrainement de l'équipe</param>
        public static void ModifierTempsReposEquipe(Entrainement entrainement)
        {
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                // Changes only the rest hours before and after a match, leaving hours, intensity,
                // holiday flag and training id as they are.
                using (SQLiteCommand cmd = new SQLiteCommand(
                    "UPDATE DYN_equipe_entrainement SET " +
                    "repos_avant_match=@repos_avant_match" +
                    ", repos_apres_match=@repos_apres_match" +
                    " WHERE id_equipe = @id_equipe", database.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@repos_avant_match", entrainement.NombreHeuresVeilleMatch));
                    cmd.Parameters.Add(new SQLiteParameter("@repos_apres_match", entrainement.NombreHeuresLendemainMatch));
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", entrainement.IDEquipe));
                    cmd.ExecuteNonQuery();
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierTempsReposEquipe").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }

        /// <summary>
        /// Modifie l'intensité des entrainements d'une équipe
        /// </summary>
        /// <param name="entrainement">Entrainement de l'équipe</param>
        public static void ModifierIntensiteEntrainementEquipe(Entrainement entrainement)
        {
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                // Updates the team intensity only; the players' own intensity in
                // DYN_joueur_entrainement is not touched here.
                using (SQLiteCommand cmd = new SQLiteCommand(
                    "UPDATE DYN_equipe_entrainement SET " +
                    "intensite = @intensite" +
                    " WHERE id_equipe = @id_equipe", database.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@intensite", entrainement.Intensite));
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", entrainement.IDEquipe));
                    cmd.ExecuteNonQuery();
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierIntensiteEntrainementEquipe").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }

        /// <summary>
        /// Modifie l'entrainement d'une équipe
        /// </summary>
        /// <param name="entrainement">Entrainement de l'équipe</param>
        public static void ModifierEntrainementEquipe(Entrainement entrainement)
        {
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                // Rewrites every column of the team row except id_equipe, which selects it. When
                // the team has no row nothing is written, yet the player loop below still runs.
                using (SQLiteCommand cmd = new SQLiteCommand(
                    "UPDATE DYN_equipe_entrainement SET " +
                    "repos_avant_match=@repos_avant_match" +
                    ", repos_apres_match=@repos_apres_match" +
                    ", entrainement_vacances=" + "@entrainement_vacances" +
                    ", nombre_heure_total=@nombre_heure_total" +
                    ", nombre_heure_individuel = @nombre_heure_individuel" +
                    ", intensite = @intensite" +
                    ", id_entrainement = @id_entrainement" +
                    " WHERE id_equipe = @id_equipe", database.Item1))
                {

                    cmd.Parameters.Add(new SQLiteParameter("@repos_avant_match", entrainement.NombreHeuresVeilleMatch));
                    cmd.Parameters.Add(new SQLiteParameter("@repos_apres_match", entrainement.NombreHeuresLendemainMatch));
                    cmd.Parameters.Add(new SQLiteParameter("@entrainement_vacances", DbType.Byte) { Value = entrainement.EntrainementVacances ? 1 : 0 });
                    cmd.Parameters.Add(new SQLiteParameter("@nombre_heure_total", entrainement.NombreHeureTotal));
                    cmd.Parameters.Add(new SQLiteParameter("@nombre_heure_individuel", entrainement.NombreHeureIndividuel));
                    cmd.Parameters.Add(new SQLiteParameter("@intensite", entrainement.Intensite));
                    // Changing id_entrainement points the team at another STA_entrainement row,
                    // the one RechercherInformationsEntrainement reads by this id.
                    cmd.Parameters.Add(new SQLiteParameter("@id_entrainement", entrainement.IDEntrainement));
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", entrainement.IDEquipe));

                    cmd.ExecuteNonQuery();
                }

                // Each player entry is saved through EntrainementsIndividuels_DAO, whose methods
                // fetch the connection themselves and log their own errors, so a failure inside
                // them does not stop the other players. A null EntrainementsIndividuels list, or a
                // player without Joueur or EtatCivil, throws here instead and is logged.
                foreach (EntrainementIndividuel entrainementEquipeJoueur in entrainement.EntrainementsIndividuels)
                {
                    // Vérification que l'entrainement n'existe pas. Si il n'existe pas, on le crée, sinon on le modifie
                    if (EntrainementsIndividuels_DAO.RechercherEntrainementIndividuelJoueur(entrainementEquipeJoueur.Joueur.EtatCivil.IdJoueur, entrainementEquipeJoueur.IDEquipe) == null)
                    {
                        EntrainementsIndividuels_DAO.AjouterEntrainementIndividuelJoueur(entrainementEquipeJoueur);
                    }
                    else
                    {
                        EntrainementsIndividuels_DAO.ModifierEntrainementIndividuelJoueur(entrainementEquipeJoueur);
                    }
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierEntrainementEquipe").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }

        /// <summary>
        /// Modifie la priorité de l'entrainement de l'équipe
        /// </summary>
        /// <param name="entrainement">Entrainement de l'équipe</param>
        public static void ModifierPrioriteEntrainementEquipe(Entrainement entrainement)
        {
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                // Updates only id_entrainement for the team; hours, rest times, intensity and the
                // holiday flag column keep their stored values.
                using (SQLiteCommand cmd = new SQLiteCommand(
                    "UPDATE DYN_equipe_entrainement SET " +
                    " id_entrainement = @id_entrainement" +
                    " WHERE id_equipe = @id_equipe", database.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@entrainement_vacances", DbType.Byte) { Value = entrainement.EntrainementVacances ? 1 : 0 });
                    cmd.Parameters.Add(new SQLiteParameter("@id_entrainement", entrainement.IDEntrainement));
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", entrainement.IDEquipe));

                    cmd.ExecuteNonQuery();
                }

                // The same create-or-update pass over the players as in
                // ModifierEntrainementEquipe: a null lookup leads to an insert, any other result
                // to an update of every player column.
                foreach (EntrainementIndividuel entrainementEquipeJoueur in entrainement.EntrainementsIndividuels)
                {
                    // Vérification que l'entrainement n'existe pas. Si il n'existe pas, on le crée, sinon on le modifie
                    if (EntrainementsIndividuels_DAO.RechercherEntrainementIndividuelJoueur(entrainementEquipeJoueur.Joueur.EtatCivil.IdJoueur, entrainementEquipeJoueur.IDEquipe) == null)
                    {
                        EntrainementsIndividuels_DAO.AjouterEntrainementIndividuelJoueur(entrainementEquipeJoueur);
                    }
                    else
                    {
                        EntrainementsIndividuels_DAO.ModifierEntrainementIndividuelJoueur(entrainementEquipeJoueur);
                    }
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierPrioriteEntrainementEquipe").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }

        /// <summary>
        /// Supprime l'entrainement d'une équipe
        /// </summary>
        /// <param name="idEquipe">Identifiant de l'équipe</param>
        public static void SupprimerEntrainementEquipe(int idEquipe)
        {
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                // Deletes only the team row; the players' rows for this team in
                // DYN_joueur_entrainement are not removed by this method.
                using (SQLiteCommand cmd = new SQLiteCommand(
                   "DELETE FROM DYN_equipe_entrainement" +
                  " WHERE id_equipe = @id_equipe", database.Item1))
                {
                    // Deleting a team that has no row is not an error; the statement simply
                    // changes nothing.
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", idEquipe));
                    cmd.ExecuteNonQuery();
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerEntrainementEquipe").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }

        /// <summary>
        /// Supprime tous les entrainements utilisant des profils
        /// </summary>
        public static void SupprimerEntrainementUtilisantDesProfils()
        {
            try
            {
                // Récupération de la connexion
                DatabaseInfos database = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                // Deletes every row whose id_profil is not -1, which includes those inserted by
                // CreerEntrainementPourChaqueProfil unless a profile id is -1. Rows with id_profil
                // -1 are kept, and so are rows with a NULL id_profil, since NULL != -1 is not true
                // in SQL.
                using (SQLiteCommand cmd = new SQLiteCommand(
                   "DELETE FROM STA_entrainement_profil" +
                  " WHERE id_profil != -1", database.Item1))
                {
                    cmd.ExecuteNonQuery();
                }

                // Fermeture de la connexion
                if (database.Item2) database.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerEntrainementUtilisantDesProfils").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }

        #endregion
    }
}
