/*
 * Reads and writes the rows of the DYN_banque table, which hold a team's bank transactions, and
 * turns each result row into a Banque object through its reader constructor. Every method follows
 * the same sequence. It gets the current SQLite connection from Connexion_Bdd, runs one
 * parameterised command, then closes the connection only when the returned flag asks for it. The
 * search methods narrow one SELECT by team, month, year, the fait flag or the sign of prix. The
 * write methods insert a row, update one, mark a month as done or empty the table. Exceptions
 * raised inside each try block go to Monitoring.Exception instead of propagating to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibCONSTANTES;
using LibMETIER.Equipes.Clubs;
using LibTRANSVERSE.Helper;

namespace LibDAO.Equipes.Clubs
{
    /// <summary>
    /// Stateless class of static methods: each call fetches its own connection, so calls can be
    /// made in any order and share nothing but the database.
    /// </summary>
    public class Banque_DAO
    {
        private const string nomClasse = "Banque_DAO";

        #region RechercheList

        /// <summary>
        /// Recherche une liste de transaction bancaire mensuelle d'une équipe
        /// </summary>
        public static List<Banque> RechercheTransactionsBancairesMensuelByIdEquipe(int id_equipe, byte mois, short annee)
        {
            // Created before the try so that a failed query still returns a list, empty or holding
            // the rows read before the error, and never null.
            var liste = new List<Banque>();

            try
            {
                // Item1 is the connection the command runs on, and Item2 tells whether this method
                // must close it once the query is done.
                var infoconnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // The SQL text is fixed, with named placeholders, and the filter values are bound
                // below as parameters rather than concatenated.
                using (var cmd =
                    new SQLiteCommand(
                                      " SELECT * FROM DYN_banque " +
                                      " WHERE id_equipe = @id_equipe " +
                                      " AND mois = @mois "+
                                      " AND annee=@annee"
                       , infoconnexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = mois });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Banque(reader) maps the current row; with SELECT * the columns it
                            // receives are whatever DYN_banque holds, in table order.
                            liste.Add(new Banque(reader));
                        }
                        reader.Close();
                    }
                }
                // The connection is closed only when getCurrentSQLiteConnection flagged it through
                // Item2; otherwise it stays open after this method returns.
                if (infoconnexion.Item2)
                    infoconnexion.Item1.Close();
            }
            catch (Exception e)
            {
                // The method name is passed explicitly and prefixed with the class name so the log
                // entry shows which query failed; the list is still returned below.
                var st = MethodInfoHelper.GetCurrentMethod("RechercheTransactionsBancairesMensuelByIdEquipe").ToString();
                string msg = "Banque_DAO > " + st;
                Monitoring.Exception(e, msg);
            }
            return liste;
        }





        /// <summary>
        /// Recherche une liste de transaction bancaire mensuelle non fait d'une équipe
        /// </summary>
        public static List<Banque> RechercheTransactionsBancairesMensuelNonPayeeByIdEquipe(int id_equipe, byte mois, short annee)
        {
            // Same empty-list default as the other searches: a caller cannot tell a logged failure
            // from a month that simply has no unpaid rows.
            var liste = new List<Banque>();

            try
            {
                var infoconnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                using (var cmd =
                    new SQLiteCommand(
                        " SELECT * FROM DYN_banque " +
                                      " WHERE id_equipe = @id_equipe " +
                                      " AND mois = @mois " +
                                      " AND annee=@annee" +
                                      " AND fait=@fait"
                       , infoconnexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = mois });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    // fait is fixed to false, so only rows not yet validated come back; once
                    // ValidationTransactionBancaireDuMoisByEquipe has run for the same team, month
                    // and year, this query returns an empty list.
                    cmd.Parameters.Add(new SQLiteParameter("@fait", DbType.Boolean) { Value = false });
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            liste.Add(new Banque(reader));
                        }
                        reader.Close();
                    }
                }
                if (infoconnexion.Item2)
                    infoconnexion.Item1.Close();
            }
            catch (Exception e)
            {
                var st = MethodInfoHelper.GetCurrentMethod("RechercheTransactionsBancairesMensuelNonPayeeByIdEquipe").ToString();
                string msg = "Banque_DAO > " + st;
                Monitoring.Exception(e, msg);
            }
            return liste;
        }







        /// <summary>
        /// Recherche une liste de transaction bancaire mensuelle d'une équipe
        /// </summary>
        public static List<Banque> RechercheTransactionsBancairesMensuelPositiveByIdEquipe(int id_equipe, byte mois, short annee, bool positif)
        {
            var liste = new List<Banque>();

            try
            {
                // "<" selects negative amounts and positif switches it to ">=", so zero counts as
                // positive: prix -50 is returned only for positif false, while prix 0 and prix 120
                // are returned only for positif true.
                string signe = "<";
                if (positif)
                    signe = ">=";

                var infoconnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                using (var cmd =
                    new SQLiteCommand(
                                      " SELECT * FROM DYN_banque " +
                                      " WHERE id_equipe = @id_equipe " +
                                      " AND mois = @mois " +
                                      " AND annee=@annee" +
                                      " AND prix " + signe + " 0"
                                      , infoconnexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = mois });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            liste.Add(new Banque(reader));
                        }
                        reader.Close();
                    }
                }
                if (infoconnexion.Item2)
                    infoconnexion.Item1.Close();
            }
            catch (Exception e)
            {
                var st = MethodInfoHelper.GetCurrentMethod("RechercheTransactionsBancairesMensuelPositiveByIdEquipe").ToString();
                string msg = "Banque_DAO > " + st;
                Monitoring.Exception(e, msg);
            }
            return liste;
        }


        /// <summary>
        /// Recherche toutes les transaction bancaire mensuelle d'une équipe
        /// </summary>
        public static List<Banque> RechercheToutesTransactionsBancairesByIdEquipe(int id_equipe, int mois)
        {
            var liste = new List<Banque>();

            try
            {
                var infoconnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // There is no year condition, so every row of the team with this month number is
                // returned across all stored years; for example, mois 3 matches March of each
                // year.
                using (var cmd =
                    new SQLiteCommand(
                                      " SELECT * FROM DYN_banque " +
                                      " WHERE id_equipe = @id_equipe " +
                                      " AND mois = @mois "
                       , infoconnexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    // The int is narrowed to byte, which wraps in an unchecked context: 259
                    // becomes 3 and then matches month 3.
                    cmd.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = (byte)mois });
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            liste.Add(new Banque(reader));
                        }
                        reader.Close();
                    }
                }
                if (infoconnexion.Item2)
                    infoconnexion.Item1.Close();
            }
            catch (Exception e)
            {
                var st = MethodInfoHelper.GetCurrentMethod("RechercheToutesTransactionsBancairesByIdEquipe").ToString();
                string msg = "Banque_DAO > " + st;
                Monitoring.Exception(e, msg);
            }
            return liste;
        }



        /// <summary>
        /// Recherche toutes les transaction bancaire d'une équipe
        /// </summary>
        public static List<Banque> RechercheToutesTransactionsBancairesByIdEquipe(int id_equipe)
        {
            var liste = new List<Banque>();

            try
            {
                var infoconnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only the team filter applies, so the team's whole history for all months and
                // years is loaded into the list at once.
                using (var cmd =
                    new SQLiteCommand(
                                      " SELECT * FROM DYN_banque " +
                                      " WHERE id_equipe = @id_equipe"
                       , infoconnexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            liste.Add(new Banque(reader));
                        }
                        reader.Close();
                    }
                }
                if (infoconnexion.Item2)
                    infoconnexion.Item1.Close();
            }
            catch (Exception e)
            {
                var st = MethodInfoHelper.GetCurrentMethod("RechercheToutesTransactionsBancairesByIdEquipe").ToString();
                string msg = "Banque_DAO > " + st;
                Monitoring.Exception(e, msg);
            }
            return liste;
        }


        /// <summary>
        /// Recherche toutes les transaction bancaire positives ou négatives d'une équipe
        /// </summary>
        public static List<Banque> RechercheToutesTransactionsBancairesPositivesByIdEquipe(int id_equipe, bool positif)
        {
            var liste = new List<Banque>();

            try
            {
                // Same sign switch as the monthly variant, applied to the team's full history:
                // positif true returns rows with prix >= 0, false returns rows with prix below
                // zero.
                string signe = "<";
                if (positif)
                    signe = ">=";

                var infoconnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                using (var cmd =
                    new SQLiteCommand(
                                      " SELECT * FROM DYN_banque " +
                                      " WHERE id_equipe = @id_equipe " +
                                      " AND prix " + signe + " 0"
                       , infoconnexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            liste.Add(new Banque(reader));
                        }
                        reader.Close();
                    }
                }
                if (infoconnexion.Item2)
                    infoconnexion.Item1.Close();
            }
            catch (Exception e)
            {
                var st = MethodInfoHelper.GetCurrentMethod("RechercheToutesTransactionsBancairesPositivesByIdEquipe").ToString();
                string msg = "Banque_DAO > " + st;
                Monitoring.Exception(e, msg);
            }
            return liste;
        }
        #endregion

        #region DML

        /// <summary>
        /// Ajoute une transaction bancaire
        /// </summary>
        public static void addTransactionBancaire(Banque banque)
        {
            try
            {
                var infoconnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // The id column is not listed, so the new row's id is left to the database and the
                // Id property of the passed Banque is not read here.
                using (var cmd =
                    new SQLiteCommand("INSERT INTO DYN_banque " +
                                      " (id_equipe, type, prix, jour, mois, annee, fait, complement) " +
                                      " VALUES " +
                                      " (@id_equipe, @type,  @prix,@jour, @mois, @annee, @fait, @complement)"
                       , infoconnexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = banque.Id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = banque.Type });
                    cmd.Parameters.Add(new SQLiteParameter("@prix", DbType.Int32) { Value = banque.Prix });
                    cmd.Parameters.Add(new SQLiteParameter("@jour", DbType.Byte) { Value = banque.Jour });
                    cmd.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = banque.Mois });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = banque.Annee });
                    cmd.Parameters.Add(new SQLiteParameter("@fait", DbType.Boolean) { Value = banque.Fait });
                    // Each of the eight placeholders in the VALUES list needs exactly one
                    // parameter with the same name, so adding a column means touching both the SQL
                    // text and this list.
                    cmd.Parameters.Add(new SQLiteParameter("@complement", DbType.Int32) { Value = banque.Complement });
                    cmd.ExecuteNonQuery();
                }
                if (infoconnexion.Item2)
                    infoconnexion.Item1.Close();
            }
            catch (Exception e)
            {
                var st = MethodInfoHelper.GetCurrentMethod("addTransactionBancaire").ToString();
                // The message adds the transaction type so the log shows which kind of insert
                // failed.
                string msg = "Banque_DAO > " + st + " > type : " + banque.Type;
                Monitoring.Exception(e, msg);
            }
        }


        /// <summary>
        /// Modifie une transaction bancaire
        /// </summary>
        public static void UpdateTransactionBancaire(Banque banque)
        {
            try
            {
                var infoconnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only type, prix, mois and fait are rewritten; jour, annee, complement and
                // id_equipe keep their stored values, so this statement cannot move a transaction
                // to another year or team.
                using (var cmd =
                    new SQLiteCommand("UPDATE DYN_banque " +
                                        " SET  type = @type, prix = @prix,  mois = @mois, fait = @fait " +
                                        " WHERE id = @id"
                       , infoconnexion.Item1))
                {
                    cmd.Prepare();
                    // Rows are matched by Id alone; the row count from ExecuteNonQuery is not
                    // checked, so an Id with no matching row changes nothing and logs nothing.
                    cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = banque.Id });
                    cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = banque.Type });
                    cmd.Parameters.Add(new SQLiteParameter("@prix", DbType.Int32) { Value = banque.Prix });
                    cmd.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = banque.Mois });
                    cmd.Parameters.Add(new SQLiteParameter("@fait", DbType.Boolean) { Value = banque.Fait });
                    cmd.ExecuteNonQuery();
                }
                if (infoconnexion.Item2)
                    infoconnexion.Item1.Close();
            }
            catch (Exception e)
            {
                var st = MethodInfoHelper.GetCurrentMethod("UpdateTransactionBancaire").ToString();
                string msg = "Banque_DAO > " + st + " > type : " + banque.Type;
                Monitoring.Exception(e, msg);
            }
        }




        /// <summary>
        /// Valide les transactions bancaires du mois d'une équipe
        /// </summary>
        public static void ValidationTransactionBancaireDuMoisByEquipe(int id_equipe, byte mois, short annee)
        {
            try
            {
                var infoconnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // Marks every row of the team for that month and year as done in one statement,
                // whatever its sign or previous fait value; running it twice leaves the same
                // result.
                using (var cmd =
                    new SQLiteCommand("UPDATE DYN_banque " +
                                        " SET  fait = @fait " +
                                        " WHERE id_equipe = @id_equipe" +
                                        " AND mois = @mois"+
                                        " AND annee=@annee"
                       , infoconnexion.Item1))
                {
                    cmd.Prepare();
                    // true is bound for fait here, the counterpart of the false used by the unpaid
                    // search, which is what empties that search for this month.
                    cmd.Parameters.Add(new SQLiteParameter("@fait", DbType.Boolean) { Value = true });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = mois });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.ExecuteNonQuery();
                }
                if (infoconnexion.Item2)
                    infoconnexion.Item1.Close();
            }
            catch (Exception e)
            {
                var st = MethodInfoHelper.GetCurrentMethod("ValidationTransactionBancaireDuMoisByEquipe").ToString();
                string msg = "Banque_DAO > " + st;
                Monitoring.Exception(e, msg);
            }
        }


        /// <summary>
        /// Vide la table
        /// </summary>
        public static void ViderLaTable()
        {
            try
            {
                var infoconnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // Deletes the rows of every team, with no condition and no parameters.
                using (var cmd = new SQLiteCommand("DELETE FROM DYN_banque", infoconnexion.Item1))
                {
                    // A failure here is logged like the others and the method returns nothing, so
                    // a caller has no result telling whether the table was actually emptied.
                    cmd.ExecuteNonQuery();
                }
                if (infoconnexion.Item2)
                    infoconnexion.Item1.Close();
            }
            catch (Exception e)
            {
                var st = MethodInfoHelper.GetCurrentMethod("ViderLaTable").ToString();
                string msg = "Banque_DAO > " + st;
                Monitoring.Exception(e, msg);
            }
        }


        #endregion
    }
}
