using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibCONSTANTES.Contrats;
using LibMETIER.Contrats;
using LibTRANSVERSE.Helper;

namespace LibDAO.Contrats
{
    /// <summary>
    /// Cette classe gère les communications avec la BD en ce qui concerne les prêts.
    /// </summary>
    public class Pret_DAO
    {
        /// <summary>
        /// Une chaine de caractère unique powur la class courante. Voir <see cref="Monitoring.Exception" />.
        /// </summary>
        private const string nomClasse = "Pret_DAO";
        /// <summary>
        /// Recherche de la liste de toutes les offres de prêt reçues.
        /// </summary>
        /// <param name="id_equipe">L'id de l'équipe pour laquelle on cherche des offres de prêt.</param>
        /// <returns>Liste de tous les prêts recus par l'équipe.</returns>
        /// <exception cref="Exception"></exception>
        public static List<Pret> RechercherToutesLesOffresDePretRecues(int id_equipe)
        {
            // Stays empty if the query fails, because the catch below only logs. Callers cannot
            // tell "no offers" from "error".
            var pretListe = new List<Pret>();

            try
            {
                //Récupération de la connection
                var infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (
                    var sqlCmd = new SQLiteCommand("SELECT * FROM DYN_pret " +
                                                   " WHERE idt_recep=@idt_recep" +
                                                   " AND accepte=@accepte", infos.Item1))
                {
                    sqlCmd.Parameters.Add(new SQLiteParameter("@idt_recep",
                        DbType.Int32) {Value = id_equipe});
                    // An accepte value of 0 marks an offer still waiting for an answer. Accepted
                    // loans (1) are left out of this list.
                    sqlCmd.Parameters.Add(new SQLiteParameter("@accepte",
                        DbType.Byte) {Value = (byte) 0});
                    using (var sqlReader = sqlCmd.ExecuteReader())
                    {
                        while (sqlReader.Read())
                        {
                            pretListe.Add(new Pret(sqlReader));
                        }

                        sqlReader.Close();
                    }
                }


                // The connection is closed only when Item2 is set. Otherwise it is left open for
                // the code that supplied it, so every method here must keep this check after its
                // last use of Item1.
                if (infos.Item2)
                {
                    infos.Item1.Close();
                }

            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the method still returns whatever
                // rows were read before the failure.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesOffresDePretRecues"));
            }
            return pretListe;
        }

        /// <summary>
        /// Recherche de la liste de toutes les offres de prêt envoyées.
        /// </summary>
        /// <param name="id_equipe">L'id de l'équipe pour laquelle on cherche des offres de prêt.</param>
        /// <returns>Liste de tous les prêts envoyés par l'équipe.</returns>
        /// <exception cref="Exception"></exception>
        public static List<Pret> RechercherToutesLesOffresDePretEnvoyees(int id_equipe)
        {
            // Stays empty if the query fails. The same rules apply as for received offers, but the
            // filter is on the sending team (idt_emet).
            var pretListe = new List<Pret>();

            try
            {
                //Récupération de la connection
                var infos = Connexion_Bdd.getCurrentSQLiteConnection();


                using (
                    var sqlCmd = new SQLiteCommand("SELECT * FROM DYN_pret " +
                                                   " WHERE idt_emet=@idt_emet" +
                                                   " AND accepte=@accepte", infos.Item1))
                {
                    sqlCmd.Parameters.Add(new SQLiteParameter("@idt_emet",
                        DbType.Int32) {Value = id_equipe});
                    sqlCmd.Parameters.Add(new SQLiteParameter("@accepte",
                        DbType.Byte) {Value = (byte) 0});
                    using (
                        var sqlReader = sqlCmd.ExecuteReader())
                    {
                        while (sqlReader.Read())
                        {
                            pretListe.Add(new Pret(sqlReader));
                        }

                        sqlReader.Close();
                    }
                }


                // The connection is closed only when Item2 is set, so a connection shared by the
                // caller stays open.
                if (infos.Item2)
                {
                    infos.Item1.Close();
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesOffresDePretEnvoyees"));
            }
            return pretListe;
        }

        /// <summary>
        /// Recherche le prêt correspondant à l'id.
        /// </summary>
        /// <param name="id">L'id du prêt à rechercher.</param>
        /// <returns>En cas de succès, renvoie ce prêt.</returns>
        /// <exception cref="Exception"></exception>
        public static Pret RecherchePretById(int id)
        {
            // Stays null when no row has this id or when the query fails. Callers must check for
            // null.
            Pret pret = null;
            try
            {
                //Récupération de la connection
                var infos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (
                    var cmd =
                        new SQLiteCommand(" SELECT * FROM DYN_pret " +
                                          " WHERE id = @id",
                            infos.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id",
                        DbType.Int32) {Value = id});

                    using (var reader = cmd.ExecuteReader())
                    {
                        // Ids are matched exactly, so at most one row is expected. If there were
                        // several, the last one read would be kept.
                        while (reader.Read())
                        {
                            pret = new Pret(reader);
                        }
                        //Fermeture du lecteur
                        reader.Dispose();
                    }
                }


                if (infos.Item2)
                {
                    infos.Item1.Close();
                }

                //Renvoi de l'offre
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RecherchePretById").ToString());
            }


            return pret;
        }
        /// <summary>
        /// Recherche de prêt de l'équipe venant du joueur.
        /// </summary>
        /// <param name="idj">L'id du joueur</param>
        /// <returns>La liste des prêts possibles.</returns>
        /// <exception cref="Exception"></exception>
        public static List<Pret> RechercheToutesPropositionsDePretByIdJoueur(int idj)
        {
            // Collects every pending offer (accepte = 0) for the player, whichever teams are
            // involved.
            var prets = new List<Pret>();
            try
            {
                //Récupération de la connection
                var infos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (
                    var cmd =
                        new SQLiteCommand(" SELECT * FROM DYN_pret " +
                                          " WHERE idj = @id " +
                                          " AND accepte = @accepte1 ",
                            infos.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id",
                        DbType.Int32) {Value = idj});
                    cmd.Parameters.Add(new SQLiteParameter("@accepte1",
                        DbType.Byte) { Value = (byte) 0 });
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            prets.Add(new Pret(reader));
                        }

                        //Fermeture du lecteur
                        reader.Close();
                    }
                }


                if (infos.Item2)
                {
                    infos.Item1.Close();
                }

                //Renvoi de l'offre
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheToutesPropositionsDePretByIdJoueur").ToString());
            }
            return prets;
        }

        /// <summary>
        /// Recherche d'un prêt appartenant au joueur voulu et à l'équipe venant.
        /// </summary>
        /// <param name="idj">L'id du joueur.</param>
        /// <param name="idt">L'id de l'équipe.</param>
        /// <returns>Le prêt voulu.</returns>
        /// <exception cref="Exception"></exception>
        public static Pret RecherchePropositionPretFaitParEquipe(int idj, int idt)
        {
            // Stays null when no pending offer matches or when an error is logged.
            Pret pret = null;
            try
            {
                //Récupération de la connection
                var infos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (
                    var cmd =
                        new SQLiteCommand(" SELECT * FROM DYN_pret " +
                                          " WHERE idj = @idj " +
                                          " AND idt_emet = @idt_emet " +
                                          " AND accepte = @accepte1 ", infos.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@idj",
                        DbType.Int32) {Value = idj});
                    cmd.Parameters.Add(new SQLiteParameter("@idt_emet",
                        DbType.Int32) {Value = idt});
                    cmd.Parameters.Add(new SQLiteParameter("@accepte1",
                        DbType.Byte) { Value = (byte)0 });
                    using (var reader = cmd.ExecuteReader())
                    {
                        // If the same team sent several pending offers for this player, only the
                        // last row read is returned.
                        while (reader.Read())
                        {
                            pret = new Pret(reader);
                        }

                        reader.Close();
                    }
                }


                if (infos.Item2)
                {
                    infos.Item1.Close();
                }

                //Renvoi de l'offre
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RecherchePropositionPretFaitParEquipe").ToString());
            }


            return pret;
        }

        /// <summary>
        /// Recherche d'un prêt appartenant au joueur voulu et à l'équipe venant.
        /// </summary>
        /// <param name="idj">L'id du joueur.</param>
        /// <param name="idt">L'id de l'équipe.</param>
        /// <returns>Le prêt voulu.</returns>
        /// <exception cref="Exception"></exception>
        public static Pret RecherchePropositionPretRecueParEquipe(int idj, int idt)
        {
            Pret pret = null;
            try
            {
                //Récupération de la connection
                var infos = Connexion_Bdd.getCurrentSQLiteConnection();

                // The parameter is named @idt_emet but is bound to idt_recep, so this finds the
                // offer the team received, not the one it sent.
                using (
                    var cmd =
                        new SQLiteCommand(" SELECT * FROM DYN_pret " +
                                          " WHERE idj = @idj " +
                                          " AND idt_recep = @idt_emet " +
                                          " AND accepte = @accepte1 "
                            , infos.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@idj",
                        DbType.Int32) {Value = idj});
                    cmd.Parameters.Add(new SQLiteParameter("@idt_emet",
                        DbType.Int32) {Value = idt});
                    cmd.Parameters.Add(new SQLiteParameter("@accepte1",
                        DbType.Byte) { Value = (byte)0 });
                    using (var reader = cmd.ExecuteReader())
                    {
                        // When several rows match, the last one read wins.
                        while (reader.Read())
                        {
                            pret = new Pret(reader);
                        }

                        //Fermeture du lecteur
                        reader.Dispose();
                    }
                }


                if (infos.Item2)
                {
                    infos.Item1.Close();
                }

                //Renvoi de l'offre
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RecherchePropositionPretRecueParEquipe").ToString());
            }


            return pret;
        }

        /// <summary>
        /// Recherche le prêt en cours d'un joueur.
        /// </summary>
        /// <param name="idj">L'id du joueur.</param>
        /// <returns>Le Prêt en cours.</returns>
        /// <exception cref="Exception"></exception>
        public static Pret RecherchePretEnCours(int idj)
        {
            // Looks for an accepted loan (accepte = 1), not an offer. Returns null if the player
            // is not on loan or if the query fails.
            Pret pret = null;
            try
            {
                //Récupération de la connection
                var infos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (
                    var cmd =
                        new SQLiteCommand(" SELECT * FROM DYN_pret " +
                                          " WHERE idj = @idj " +
                                          " AND accepte = @accepte1 "
                            , infos.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@idj",
                        DbType.Int32) {Value = idj});
                    cmd.Parameters.Add(new SQLiteParameter("@accepte1",
                        DbType.Byte) {Value = (byte) 1});
                    using (var reader = cmd.ExecuteReader())
                    {
                        // Only one accepted loan per player is expected. If there were more, the
                        // last row read is returned.
                        while (reader.Read())
                        {
                            pret = new Pret(reader);
                        }

                        //Fermeture du lecteur
                        reader.Close();
                    }
                }


                if (infos.Item2)
                {
                    infos.Item1.Close();
                }

                //Renvoi de l'offre
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RecherchePretEnCours").ToString());
            }


            return pret;
        }

        /// <summary>
        /// Recherche le prêt en cours d'un joueur.
        /// </summary>
        /// <param name="idj">L'id du joueur.</param>
        /// <param name="idt">L'id de l'équipe.</param>
        /// <returns>Le Prêt en cours.</returns>
        /// <exception cref="Exception"></exception>
        public static Pret RecherchePretEnCours(int idj, int idt)
        {
            // Like the overload above, but restricted to loans sent by the given team (idt_emet).
            Pret pret = null;
            try
            {
                //Récupération de la connection
                var infos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (
                    var cmd =
                        new SQLiteCommand(" SELECT * FROM DYN_pret " +
                                          " WHERE idj = @idj " +
                                          " AND idt_emet = @id_eq " +
                                          " AND accepte = @accepte1 "
                            , infos.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@idj",
                        DbType.Int32) {Value = idj});
                    cmd.Parameters.Add(new SQLiteParameter("@id_eq",
                        DbType.Int32) {Value = idt});
                    cmd.Parameters.Add(new SQLiteParameter("@accepte1",
                        DbType.Byte) {Value = (byte) 1});
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            pret = new Pret(reader);
                        }

                        //Fermeture du lecteur
                        reader.Close();
                    }
                }


                if (infos.Item2)
                {
                    infos.Item1.Close();
                }

                //Renvoi de l'offre
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RecherchePretEnCours").ToString());
            }


            return pret;
        }

        /// <summary>
        /// Insère ou met à jour un prêt dans la base de données.
        /// </summary>
        /// <param name="pret">Le prêt à insérer ou mettre à jour.</param>
        /// <exception cref="Exception"></exception>
        public static void InsertOrupdate(Pret pret)
        {
            // A null pret throws inside the try, and that exception is only logged.
            try
            {
                //Récupération de la connection
                var infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (var cmd = new SQLiteCommand("", infos.Item1))
                {
                    // test pour savoir si c'est une requete d'insertion ou de mise à jour
                    if (pret.Id == 0)
                    {
                        cmd.CommandText =
                            "INSERT INTO DYN_pret " +
                            " (idj, idt_emet, idt_recep, accepte, date_jour, date_mois, date_annee) " +
                            " VALUES(@idj, @idt_emet, @idt_recep, @accepte, @jour, @mois, @annee)";
                        cmd.Prepare();
                    }
                    else
                    {
                        cmd.CommandText =
                            "UPDATE DYN_pret " +
                            " SET idj= @idj, idt_emet= @idt_emet, idt_recep= @idt_recep, accepte= @accepte, " +
                            " date_jour=@jour, date_mois=@mois, date_annee=@annee " +
                            " WHERE id= @id";
                        cmd.Prepare();
                        // @id is needed only by the UPDATE statement. The other parameters are
                        // shared by both statements and are added below.
                        cmd.Parameters.Add(new SQLiteParameter("@id",
                            DbType.Int32) {Value = pret.Id});
                    }

                    cmd.Parameters.Add(new SQLiteParameter("@idj",
                        DbType.Int32) {Value = pret.Id_Joueur});
                    cmd.Parameters.Add(new SQLiteParameter("@idt_emet",
                        DbType.Int32) {Value = pret.IdtEmission});
                    cmd.Parameters.Add(new SQLiteParameter("@idt_recep",
                        DbType.Int32) {Value = pret.IdtReception});

                    // The date is split into three columns. A day of 31 and a month of 12 fit in a
                    // byte, and the year is stored as a 16-bit value.
                    cmd.Parameters.Add(new SQLiteParameter("@jour",
                        DbType.Byte) {Value = (byte) pret.Date.Day});
                    cmd.Parameters.Add(new SQLiteParameter("@mois",
                        DbType.Byte) {Value = (byte) pret.Date.Month});
                    cmd.Parameters.Add(new SQLiteParameter("@annee",
                        DbType.Int16) {Value = (short) pret.Date.Year});
                    // Accepte is passed as is. The queries in this class treat 0 as a pending
                    // offer and 1 as an accepted loan.
                    cmd.Parameters.Add(new SQLiteParameter("@accepte",
                        DbType.Byte) {Value = pret.Accepte});

                    //execution de la requête
                    cmd.ExecuteNonQuery();

                    // s'il s'agissait d'une création, récupération du dernier id généré : c'est l'id qu'on vient d'insérer
                    if (pret.Id == 0)
                    {
                        using (var read = new SQLiteCommand("select last_insert_rowid()  AS TEMPNAME",
                            infos.Item1))
                            pret.Id = Convert.ToInt32(read.ExecuteScalar());
                    }
                }


                if (infos.Item2)
                {
                    // After a write, the connection is reset through Connexion_Bdd instead of
                    // being closed directly. This happens only when Item2 is set.
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception e)
            {
                // Failures are logged only. When an insert fails, pret.Id stays 0.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsertOrupdate").ToString());
            }
        }

        /// <summary>
        /// Supprime l'offre de prêt de la BD qui a l'id passé en paramètre
        /// </summary>
        /// <param name="id">L'id du prêt à supprimer.</param>
        /// <exception cref="Exception"></exception>
        public static void SupprimerPret(int id)

        {
            try
            {
                //Récupération de la connection
                var infosbdd = Connexion_Bdd.getCurrentSQLiteConnection();
                using (var sqlCmd = new SQLiteCommand(
                    " DELETE FROM DYN_pret " +
                    " WHERE id = @id", infosbdd.Item1))
                {
                    sqlCmd.Prepare();
                    sqlCmd.Parameters.Add(new SQLiteParameter("@id",
                        DbType.Int32) {Value = id});
                    // Deleting an id that does not exist affects no rows and raises no error.
                    sqlCmd.ExecuteNonQuery();
                }


                if (infosbdd.Item2)
                {
                    // As with the other writes, the connection is reset only when Item2 is set.
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerPret").ToString());
            }
        }
        /// <summary>
        /// Supprime toutes les proposition de prêt de la base de données correspondant à un joueur qui n'est pas prêté.
        /// </summary>
        /// <param name="idj">L'id du joueur.</param>
        /// <param name="idt">L'id de l'équipe.</param>
        /// <exception cref="Exception"></exception>
        public static void DeleteAllPretExceptAncienByIdJoueur(int idj, int idt)
        {
            // Only pending offers (accepte = 0) sent by this team for this player are removed. An
            // accepted loan is always kept.
            try
            {
                //Récupération de la connection
                var infosbdd = Connexion_Bdd.getCurrentSQLiteConnection();
                using (var sqlCmd = new SQLiteCommand(
                    " DELETE FROM DYN_pret" +
                    " WHERE idj = @id_joueur " +
                    " AND idt_emet = @idt_emet " +
                    " AND accepte = @accepte", infosbdd.Item1))
                {
                    sqlCmd.Prepare();
                    sqlCmd.Parameters.Add(new SQLiteParameter("@id_joueur",
                        DbType.Int32) {Value = idj});
                    sqlCmd.Parameters.Add(new SQLiteParameter("@idt_emet",
                        DbType.Int32) {Value = idt});
                    sqlCmd.Parameters.Add(new SQLiteParameter("@accepte",
                        DbType.Byte) {Value = (byte) 0});
                    // When nothing matches, nothing is deleted and no error is raised.
                    sqlCmd.ExecuteNonQuery();
                }


                if (infosbdd.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DeleteAllPretExceptAncienByIdJoueur").ToString());
            }
        }

        /// <summary>
        /// Supprime toutes les proposition de prêt de la base de données correspondant à un joueur qui n'est pas prêté.
        /// </summary>
        /// <param name="idj">L'id du joueur.</param>
        /// <exception cref="Exception"></exception>
        public static void DeleteAllPretExceptAncienByIdJoueur(int idj)
        {
            // Removes every pending offer for the player from all teams. The accepted loan, if
            // any, is kept because accepte = 1 does not match.
            try
            {
                //Récupération de la connection
                var infosbdd = Connexion_Bdd.getCurrentSQLiteConnection();
                using (var sqlCmd = new SQLiteCommand(
                    " DELETE FROM DYN_pret" +
                    " WHERE idj = @id_joueur " +
                    " AND accepte = @accepte", infosbdd.Item1))
                {
                    sqlCmd.Prepare();
                    sqlCmd.Parameters.Add(new SQLiteParameter("@id_joueur",
                        DbType.Int32) {Value = idj});
                    sqlCmd.Parameters.Add(new SQLiteParameter("@accepte",
                        DbType.Byte) {Value = (byte) 0});
                    sqlCmd.ExecuteNonQuery();
                }


                if (infosbdd.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception e)
            {
                // Both overloads log under the same method name, so the log does not show which
                // one failed.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DeleteAllPretExceptAncienByIdJoueur").ToString());
            }
        }
    }
}
