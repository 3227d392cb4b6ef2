/*
 * Reads, writes and deletes rows of the SQLite table DYN_transfert, and builds a Transfert from
 * each row it reads. Each method gets the current connection from Connexion_Bdd and runs one
 * command, or two for an insert. When the second item of the returned DatabaseInfos is true, the
 * method then closes the connection after a read or calls resetCurrentSQLiteConnection after a
 * write. The accepte value 4 links the methods: ValiderUnTransfert writes it, the team and
 * in-progress searches leave it out, and the delete methods keep rows that hold it. Exceptions
 * raised inside the try blocks go to Monitoring.Exception, and the method returns whatever it had
 * built so far.
 */
using System;
using LibTRANSVERSE.Helper;
using LibMETIER.Contrats;
using System.Collections.Generic;
using LibBDD;
using System.Data.SQLite;


namespace LibDAO.Contrats
{
    /// <summary>
    /// Holds no state apart from one constant. Every member is static, so callers never create an
    /// instance. Each call gets its connection again from Connexion_Bdd.
    /// </summary>
    public class Transfert_DAO
    {
        /// <summary>
        /// Prefix for the label given to Monitoring.Exception, which reads "Transfert_DAO &gt; "
        /// followed by the current method.
        /// </summary>
        private const string nomClasse = "Transfert_DAO";

        /// <summary>
        /// Recherche toutes les offres de transfert reçue par une équipe
        /// </summary>
        /// <param name="id_equipe">Identifiant unique bdd de l'équipe.</param>
        /// <returns>Liste des transferts</returns>
        public static List<Transfert> RechercherToutesLesOffresDeTransfertRecuesParLEquipe(int id_equipe)
        {
            // Made before the try block so the caller always gets a list, never null. It is empty
            // when nothing matches or when the query fails before the first row.
            List<Transfert> transferts = new List<Transfert>();

            try
            {
                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // The team id is joined straight into the SQL text, with no parameter. The filter
                // "accepte < 4" leaves out rows at 4 and also any row above 4. For example, a row
                // with accepte 5 is left out here but still found by
                // RechercheTransfertEnCoursByIdjEtRecuParIdt, which uses "!= 4".
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_transfert " +
                  " WHERE idt_recep=" + id_equipe + " AND accepte<" + (byte)4, connexion.Item1))
                {
                    using (SQLiteDataReader myReader = cmd.ExecuteReader())
                    {
                        while (myReader.Read())
                        {
                            // Each row is turned into a Transfert by its constructor while the
                            // reader is on that row. So the constructor must read its columns at
                            // once, before the next Read.
                            transferts.Add(new Transfert(myReader));
                        }
                        myReader.Close();
                    }
                }
                // The connection is closed only when Connexion_Bdd marks it through Item2.
                // Otherwise it stays open for whoever shares it.
                if (connexion.Item2)
                    connexion.Item1.Close();
            }
            catch (Exception ex)
            {
                // The error is logged and then swallowed. The list returned below may hold the
                // rows read before the failure.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return transferts;
        }


        /// <summary>
        /// Recherche toutes les offres de transfert envoyées par une équipe
        /// </summary>
        /// <param name="id_equipe">Identifiant unique bdd de l'équipe.</param>
        /// <returns>Liste des transferts</returns>
        public static List<Transfert> RechercherToutesLesOffresDeTransfertEnvoyeesParLEquipe(int id_equipe)
        {
            // Mirrors the method above with idt_emet in place of idt_recep. It lists the offers
            // this team has sent, and uses the same "accepte < 4" filter.
            List<Transfert> transferts = new List<Transfert>();

            try
            {
                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // As above, the int is written into the SQL text, and rows with accepte at 4 or
                // higher are left out.
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_transfert " +
                  " WHERE idt_emet=" + id_equipe + " AND accepte<" + (byte)4, connexion.Item1))
                {
                    using (SQLiteDataReader myReader = cmd.ExecuteReader())
                    {
                        while (myReader.Read())
                        {
                            transferts.Add(new Transfert(myReader));
                        }
                        myReader.Close();
                    }
                }
                // Uses the same rule as the other reads: the connection is closed only if Item2 is
                // true.
                if (connexion.Item2)
                    connexion.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return transferts;
        }


        /// <summary>
        /// Récupère un objet transfert en base par son id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>Le transfert trouvé ou null.</returns>
        public static Transfert RechercheObjetTransfertById(int id)
        {

            // Stays null if no row has this id or if the query fails. Callers must check for null.
            Transfert transfert = null;
            try
            {
                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_transfert " +
                 " WHERE id = @id", connexion.Item1))
                {
                    // Prepare runs before the parameter is added. The value is bound when
                    // ExecuteReader runs.
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = id });
                    using (SQLiteDataReader myReader = cmd.ExecuteReader())
                    {
                        // The loop runs once per matching row and overwrites transfert each time.
                        // If several rows shared an id, the last one read would be returned.
                        while (myReader.Read())
                        {
                            transfert = new Transfert(myReader);
                        }
                        myReader.Close();
                    }
                }
                if (connexion.Item2)
                    connexion.Item1.Close();
            }
            catch (Exception ex)
            {
                // Builds the log label from the class name and the current method, the same way
                // the list methods do inline.
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, nomMethode);
            }
            return transfert;
        }

        /// <summary>
        /// Récupère l'objet transfert en cours en fonction de l'id du joueur et de la team emettrice.
        /// </summary>
        /// <param name="id_joueur">The id_joueur.</param>
        /// <param name="id_eq">The id_eq.</param>
        /// <returns>Le transfert trouvé ou null.</returns>
        public static Transfert RechercheTransfertEnCoursByIdjEtEmisParIdt(int id_joueur,  int id_eq)
        {
            // Null means no matching row, or a failed query.
            Transfert transfert = null;

            try
            {
                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // Looks up a transfer on this player sent by this team whose accepte is anything
                // but 4. Values above 4 still match here.
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_transfert " +
                " WHERE idt_emet = @id_team "
                 +" AND idj = @id_joueur "
                 +" AND accepte != @accepte ", connexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_team", System.Data.DbType.Int32) { Value = id_eq });
                    cmd.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = id_joueur });
                    // Declared as Int32 but given a byte value of 4. The comparison is still with
                    // the number 4, as in the Byte parameters used elsewhere.
                    cmd.Parameters.Add(new SQLiteParameter("@accepte", System.Data.DbType.Int32){ Value = (byte)4 });
                    using (SQLiteDataReader myReader = cmd.ExecuteReader())
                    {
                        while (myReader.Read())
                        {
                            // When several offers from the same team for the same player match,
                            // only the last row read is kept.
                            transfert = new Transfert(myReader);
                        }
                        myReader.Close();
                    }
                }
                // This is a read, so the connection is closed rather than reset.
                if (connexion.Item2)
                    connexion.Item1.Close();
            }
            catch (Exception ex)
            {
                // The error is logged and null, or the last row read before the failure, is
                // returned.
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, nomMethode);
            }
            return transfert;
        }

        /// <summary>
        /// Récupère l'objet transfert en cours en fonction de l'id du joueur et de la team réceptrice.
        /// </summary>
        /// <param name="id_joueur">The id_joueur.</param>
        /// <param name="id_eq">The id_eq.</param>
        /// <returns>Le transfert trouvé ou null.</returns>
        public static Transfert RechercheTransfertEnCoursByIdjEtRecuParIdt(int id_joueur, int id_eq)
        {
            // Same search as the method above, but keyed on the receiving team.
            Transfert transfert = null;

            try
            {
                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // Matches on idt_recep instead of idt_emet. The "!= 4" rule is the same.
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_transfert " +
                " WHERE idt_recep = @id_team "
                 + " AND idj = @id_joueur "
                 + " AND accepte != @accepte ", connexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_team", System.Data.DbType.Int32) { Value = id_eq });
                    cmd.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = id_joueur });
                    cmd.Parameters.Add(new SQLiteParameter("@accepte", System.Data.DbType.Int32) { Value = (byte)4 });
                    using (SQLiteDataReader myReader = cmd.ExecuteReader())
                    {
                        while (myReader.Read())
                        {
                            // As above, the last matching row wins.
                            transfert = new Transfert(myReader);
                        }
                        myReader.Close();
                    }
                }
                // Closes the shared connection only when Item2 asks for it.
                if (connexion.Item2)
                    connexion.Item1.Close();
            }
            catch (Exception ex)
            {
                // The failure is logged and not passed on to the caller.
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, nomMethode);
            }
            return transfert;
        }

        /// <summary>
        /// Récupère une liste d'objets transfert en base par id du joueur et état d'acceptation.
        /// </summary>
        /// <param name="id_joueur">The id_joueur.</param>
        /// <param name="accepte">The accepte.</param>
        /// <returns>Liste des transferts</returns>
        public static List<Transfert> RechercheObjetTransfertByIdJoueurEtAccepte(int id_joueur, byte accepte)
        {

            // Never null. It is empty when nothing matches or when the query fails early.
            List<Transfert> transferts = new List<Transfert>();
            try
            {
                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // Unlike the other searches, this one lets the caller choose the accepte value.
                // Passing 4 returns exactly the rows the other searches leave out.
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_transfert " +
                 " WHERE idj = @id_joueur " +
                 " AND accepte = @accepte ", connexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = id_joueur });
                    // The byte parameter is sent as a Byte and compared for equality with the
                    // stored accepte value.
                    cmd.Parameters.Add(new SQLiteParameter("@accepte", System.Data.DbType.Byte) { Value = accepte });
                    using (SQLiteDataReader myReader = cmd.ExecuteReader())
                    {
                        while (myReader.Read())
                        {
                            // Every matching row is kept, in the order the reader returns them.
                            transferts.Add(new Transfert(myReader));
                        }
                        myReader.Close();
                    }
                }
                // Closes the connection only when Item2 is true, like every read here.
                if (connexion.Item2)
                    connexion.Item1.Close();
            }
            catch (Exception ex)
            {
                // Rows read before an error stay in the returned list.
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, nomMethode);
            }
            return transferts;
        }


        /// <summary>
        /// Supprimer tous les objets transfers non acceptés en base d'un joueur
        /// </summary>
        /// <param name="id_joueur">The id_joueur.</param>
        public static void DeleteAllTransfertExceptAncienByIdJoueur(int id_joueur)
        {

            // Deletes every transfer row for this player whose accepte is not 4, whatever the
            // teams. Rows set to 4 by ValiderUnTransfert stay in place.
            try
            {
                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(" DELETE FROM DYN_transfert " +
                 " WHERE idj = @id_joueur" +
                 " AND accepte != @accepte", connexion.Item1))
                {
                    // As in the reads, Prepare comes first and the parameters are bound when the
                    // command runs.
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = id_joueur });
                    cmd.Parameters.Add(new SQLiteParameter("@accepte", System.Data.DbType.Byte) { Value = (byte)4 });
                    // The number of deleted rows is not used. A player with no rows just deletes
                    // nothing.
                    cmd.ExecuteNonQuery();
                }
                // After a write the method calls resetCurrentSQLiteConnection instead of closing
                // the connection itself.
                if (connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                // A failed delete is only logged. The caller cannot tell it apart from a delete
                // that worked.
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }


        /// <summary>
        /// Supprimer tous les objets transfers non acceptés en base d'un joueur émis par la team concernée
        /// </summary>
        /// <param name="id_joueur">The id_joueur.</param>
        /// <param name="id_eq">The id_eq.</param>
        public static void DeleteAllTransfertExceptAncienByIdJoueur(int id_joueur, int id_eq)
        {

            // This overload narrows the delete to offers sent by one team. It runs the same DELETE
            // as DeleteTranfertByIdJIdtEnCours.
            try
            {
                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // All three conditions must hold. For example, player 7 with team 3 removes only
                // team 3's offers for player 7 that are not at 4.
                using (SQLiteCommand cmd = new SQLiteCommand(" DELETE FROM DYN_transfert " +
                 " WHERE idj = @id_joueur" +
                 " AND idt_emet = @idt_emet" +
                 " AND accepte != @accepte", connexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = id_joueur });
                    cmd.Parameters.Add(new SQLiteParameter("@idt_emet", System.Data.DbType.Int32) { Value = id_eq });
                    cmd.Parameters.Add(new SQLiteParameter("@accepte", System.Data.DbType.Byte) { Value = (byte)4 });
                    cmd.ExecuteNonQuery();
                }
                // Uses the same reset rule after a write as the other delete methods.
                if (connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown.
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }


        /// <summary>
        /// Supprimer un objet transfer à partir de son id.
        /// </summary>
        /// <param name="id">The id.</param>
        public static void SupprimerTransfertParId(int id)
        {

            // Deletes one row by id, whatever its accepte value, so it can also remove a row at 4.
            try
            {
                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(" DELETE FROM DYN_transfert " +
                 " WHERE id = @id", connexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = id });
                    // An unknown id deletes nothing and raises no error.
                    cmd.ExecuteNonQuery();
                }
                // Reset after the write when Item2 is true.
                if (connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                // Failures are only logged, and the method returns nothing.
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }


        /// <summary>
        /// Supprimer les objets transfers en cours d'un joueur émis par une team
        /// </summary>
        /// <param name="id_joueur">The id_joueur.</param>
        /// <param name="idt_emet">The idt_emet.</param>
        public static void DeleteTranfertByIdJIdtEnCours(int id_joueur, int idt_emet)
        {

            // Same filter as the two-argument DeleteAllTransfertExceptAncienByIdJoueur: player,
            // sending team, and accepte not 4.
            try
            {
                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(" DELETE FROM DYN_transfert " +
                 " WHERE idj = @id_joueur" +
                 " AND idt_emet = @idt_emet" +
                 " AND accepte!=@accepte", connexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = id_joueur });
                    cmd.Parameters.Add(new SQLiteParameter("@idt_emet", System.Data.DbType.Int32) { Value = idt_emet });
                    cmd.Parameters.Add(new SQLiteParameter("@accepte", System.Data.DbType.Byte) { Value = (byte)4 });
                    // Rows at 4 from this team for this player stay in the table.
                    cmd.ExecuteNonQuery();
                }
                // Reset after the write when Item2 is true.
                if (connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                // The error is logged here.
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, nomMethode);
            }
        }



        /// <summary>
        /// Inserts the or update obje transfert.
        /// </summary>
        /// <param name="transfert">The transfert.</param>
        public static void UpdateInsertObjetTransfert(Transfert transfert)
        {
            // If transfert is null, reading transfert.Id throws. That exception is caught below
            // and logged, and nothing is written.
            try
            {

                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // The command starts with empty text and gets its SQL from the branch that
                // follows.
                using (SQLiteCommand cmd = new SQLiteCommand("", connexion.Item1))
                {

                    // An Id of 0 means a new row, so the method inserts. Any other Id updates the
                    // existing row with that id.
                    if (transfert.Id == 0)
                    {
                        // The id column is left out, so the database assigns it. The new value is
                        // read back below.
                        cmd.CommandText = " INSERT INTO DYN_transfert " +
                         " (idj ," +
                         " idt_emet ," +
                         " idt_recep ," +
                         " montant ," +
                         " accepte ) " +
                         " VALUES(" +
                         " @idj ," +
                         " @idt_emet ," +
                         " @idt_recep ," +
                         " @montant ," +
                         " @accepte )";
                        cmd.Prepare();

                    }
                    else
                    {
                        // Every column except id is overwritten with the object's current values.
                        cmd.CommandText = " UPDATE DYN_transfert " +
                             " SET " +
                             " idj= @idj , " +
                             " idt_emet= @idt_emet ," +
                             " idt_recep= @idt_recep , " +
                             " montant= @montant , " +
                             " accepte= @accepte " +
                             " WHERE " +
                             " id= @id 	 ";
                        cmd.Prepare();
                        // @id is bound only for the update. The insert text does not use it.
                        cmd.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = transfert.Id });

                    }

                    // These five parameters are shared by both statements, so they are added after
                    // the branch.
                    cmd.Parameters.Add(new SQLiteParameter("@idj", System.Data.DbType.Int32) { Value = transfert.Id_Joueur });
                    cmd.Parameters.Add(new SQLiteParameter("@idt_emet", System.Data.DbType.Int32) { Value = transfert.Idt_Emission });
                    cmd.Parameters.Add(new SQLiteParameter("@idt_recep", System.Data.DbType.Int32) { Value = transfert.Idt_Reception });
                    cmd.Parameters.Add(new SQLiteParameter("@montant", System.Data.DbType.Int32) { Value = transfert.Montant });
                    cmd.Parameters.Add(new SQLiteParameter("@accepte", System.Data.DbType.Byte) { Value = transfert.Accepte });
                    // An update with an Id that is not in the table changes no row and raises no
                    // error.
                    cmd.ExecuteNonQuery();
                    // transfert.Id is still 0 at this point after an insert, so this test picks
                    // out the insert case.
                    if (transfert.Id == 0)
                    {
                        // last_insert_rowid is kept for each connection. So it runs on the same
                        // connection as the INSERT, and before the reset below.
                        using (SQLiteCommand cmdd = new SQLiteCommand("select last_insert_rowid()  AS TEMPNAME", connexion.Item1))
                        {
                            // The new id is written back into the object. For example, if the
                            // insert gets rowid 17, transfert.Id becomes 17, and a later call with
                            // this object runs the UPDATE for id 17.
                            transfert.Id = Convert.ToInt32(cmdd.ExecuteScalar());
                        }

                    }
                }
                // The reset happens only after both the insert and the id read-back are done.
                if (connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                // If the insert worked but reading the id fails, the row exists and transfert.Id
                // stays 0.
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, nomMethode);
            }

        }

        /// <summary>
        /// Accepte un transfert
        /// </summary>
        /// <param name="id_trans">The id_trans.</param>
        public static void ValiderUnTransfert(int id_trans)
        {
            // Changes only the accepte column of one row and leaves the other columns as they
            // were.
            try
            {

                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // Sets accepte to 4, the value that the team and in-progress searches leave out
                // and that the delete methods keep.
                using (SQLiteCommand cmd = new SQLiteCommand(" UPDATE DYN_transfert " +
                             " SET " +
                             " accepte= @accepte " +
                             " WHERE " +
                             " id= @id ", connexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = id_trans });
                    // After this update, the row no longer shows up in the team lists or the
                    // in-progress lookups. RechercheObjetTransfertByIdJoueurEtAccepte with 4 still
                    // finds it.
                    cmd.Parameters.Add(new SQLiteParameter("@accepte", System.Data.DbType.Byte) { Value = (byte)4 });

                    // An unknown id updates nothing and raises no error.
                    cmd.ExecuteNonQuery();
                    

                }
                // Reset after the write when Item2 is true.
                if (connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                // A failure is logged, and the row keeps its previous accepte value.
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, nomMethode);
            }

        }


    }
}
