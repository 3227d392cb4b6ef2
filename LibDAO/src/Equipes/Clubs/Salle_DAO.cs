/*
 * Reads and writes the SQLite rows of club rooms (table DYN_salle) and of per-match attendance
 * records (table DYN_salle_affluence). Every method is static. All except
 * RechercherToutesLesSallesFromDatabase take their connection from
 * Connexion_Bdd.getCurrentSQLiteConnection, and infos.Item2 then decides whether the method closes
 * or resets that connection at the end. Whenever the propriete, affluence or recettes text columns
 * are written, the text first goes through String_Utils.CompressString. Rows are turned into
 * SalleXML or Salle_Affluence objects by constructors that take the reader. Exceptions raised
 * inside a method's try block go to Monitoring.Exception, and the method then returns null, false,
 * an empty or partial list, or nothing.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;

using LibBDD;
using LibMETIER.Equipes.Salle;
using LibMETIER.Equipes.Clubs.Salle;
using LibMETIER.Equipes.Clubs;
using LibTRANSVERSE.Helper;

namespace LibDAO.Equipes.Clubs
{
    /// <summary>
    /// Holds no state of its own beyond a constant. The only shared state is the current connection
    /// kept by Connexion_Bdd, so methods can be called in any order on that connection.
    /// </summary>
    public class Salle_DAO
    {
        /// <summary>
        /// Prefix of every log label sent to Monitoring.Exception. A label is this name, then "
        /// &gt; ", then what MethodInfoHelper.GetCurrentMethod returns for the method name passed
        /// to it.
        /// </summary>
        private const string nomClasse = "Salle_DAO";

        /// <summary>
        /// Retourne l'affluence de la salle détaillée d'un match
        /// </summary>
        /// <param name="idMatch"></param>
        /// <returns></returns>
        public static Salle_Affluence getAffluenceDetailleeMatch(int idMatch)
        {
            // Stays null if no DYN_salle_affluence row has this id_match or if the query fails
            // before a row is read, so callers must be ready for null.
            Salle_Affluence SalleAffluence = null;
            try
            {
                // Item1 is the connection the command runs on. Item2 tells this method whether to
                // close that connection when it is done.
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                //Ouvrir la connexion
                using (SQLiteCommand dbcmd = new SQLiteCommand("SELECT * FROM DYN_salle_affluence  WHERE id_match=@idMatch", infos.Item1))
                {
                    // The id goes in as an Int32 parameter rather than being concatenated into the
                    // SQL text.
                    dbcmd.Parameters.Add(new SQLiteParameter("@idMatch", DbType.Int32) { Value = idMatch });
                    using (SQLiteDataReader reader = dbcmd.ExecuteReader())
                    {
                        // Each row read replaces the previous object. If two rows share id_match
                        // 7, only the second one read is returned, and no row means null.
                        while (reader.Read())
                        {
                            SalleAffluence = new Salle_Affluence(reader);
                        }
                        reader.Close();
                    }
                }
                // When Item2 is false the connection is left open, so a caller still using it can
                // run further commands on it.
                if (infos.Item2) infos.Item1.Close();
            }
            catch (Exception e)
            {
                // The exception is logged, not rethrown. The method still returns SalleAffluence,
                // which is null or holds the last row read before the failure.
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("getAffluenceDetailleeMatch");
                Monitoring.Exception(e, nomMethode);
            }
            return SalleAffluence;
        }

        /// <summary>
        /// Retourne les infos de la salle d'une équipe
        /// </summary>
        /// <param name="id_salle"></param>
        /// <returns></returns>
        public static SalleXML RechercherSalleParId(int id_salle)
        {
            // Null when no DYN_salle row has this id_salle or when reading fails before the row is
            // built.
            SalleXML salle = null;
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                //Ouvrir la connexion
                using (SQLiteCommand dbcmd = new SQLiteCommand("SELECT * FROM DYN_salle  WHERE id_salle=@idSalle", infos.Item1))
                {
                    dbcmd.Parameters.Add(new SQLiteParameter("@idSalle", DbType.Int32) { Value = id_salle });
                    using (SQLiteDataReader reader = dbcmd.ExecuteReader())
                    {
                        // If more than one row matched, only the last one read would be kept in
                        // salle.
                        while (reader.Read())
                        {
                            // The SalleXML object builds itself from the current reader row, using
                            // every column returned by SELECT *.
                            salle = new SalleXML(reader);
                        }
                        reader.Close();
                    }
                }
                // The connection is closed here only when Item2 says so. On the exception path
                // this line is not reached.
                if (infos.Item2) infos.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherSalleParId");
                Monitoring.Exception(e, nomMethode);
            }
            // Callers must handle null for an unknown id_salle.
            return salle;
        }

        /// <summary>
        /// Retourne toutes les salles de tous les clubs
        /// </summary>
        /// <returns></returns>
        public static List<SalleXML> RechercherToutesLesSalles()
        {
            // Created before the try, so the method never returns null. On failure the caller gets
            // an empty list, or the rooms read before the error.
            List<SalleXML> liste = new List<SalleXML>();
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // With no WHERE clause, every room of every club is loaded into memory at once.
                using (SQLiteCommand dbcmd = new SQLiteCommand("SELECT * FROM DYN_salle ", infos.Item1))
                {
                    using (SQLiteDataReader reader = dbcmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Rows come in whatever order SQLite returns them, because no ORDER BY
                            // is given.
                            liste.Add(new SalleXML(reader));
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2) infos.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesSalles");
                // Because the list is still returned after logging, a short list does not by
                // itself show that reading failed.
                Monitoring.Exception(e, nomMethode);
            }
            return liste;
        }

        /// <summary>
        /// Retourne toutes les salles des clubs
        /// </summary>
        /// <param name="connev"></param>
        /// <returns></returns>
        public static List<SalleXML> RechercherToutesLesSallesFromDatabase(SQLiteConnection connev)
        {
            // Same query and mapping as RechercherToutesLesSalles, but run on the connection
            // passed in rather than the current one from Connexion_Bdd.
            List<SalleXML> list = new List<SalleXML>();
            try
            {
                // connev must already be open. This method never opens, closes or resets it, so
                // its life stays with the caller.
                using (SQLiteCommand dbcmd = new SQLiteCommand("SELECT * FROM DYN_salle ", connev))
                {
                    using (SQLiteDataReader reader = dbcmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            list.Add(new SalleXML(reader));
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception e)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesSallesFromDatabase");
                Monitoring.Exception(e, nomMethode);
            }
            // On failure the exception is logged and the rooms read so far are returned.
            return list;
        }

        //Recherche un objet salle Affluence en fonction de l'id match
        public static Salle_Affluence RechercheObjectSalleAffluenceByMatch(int id_match)
        {
            // Same SELECT and mapping as getAffluenceDetailleeMatch, so both return the last row
            // found for the match, or null.
            Salle_Affluence _salleA = null;
            try
            {
                // Obtenir la connexion
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                //Ouvrir la connexion
                using (SQLiteCommand dbcmd = new SQLiteCommand(" SELECT * FROM DYN_salle_affluence  WHERE id_match= @match", infos.Item1))
                {
                    dbcmd.Prepare();
                    // The value bound to @match is the id_match given by the caller.
                    dbcmd.Parameters.Add(new SQLiteParameter("@match", DbType.Int32) { Value = id_match });
                    using (SQLiteDataReader reader = dbcmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each matching row replaces the previous object. Only the last one
                            // read survives.
                            _salleA = new Salle_Affluence(reader);
                        }
                        reader.Close();
                    }
                }
                // Closes Item1 only when Item2 is true, leaving an outer caller's connection open.
                if (infos.Item2) infos.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheObjectSalleAffluenceByMatch");
                Monitoring.Exception(e, nomMethode);
            }
            return _salleA;
        }

        //Recherche les objets salle Affluence en fonction de l'id salle
        public static List<Salle_Affluence> RechercheTousObjectSalleAffluenceByEquipe(int id_eq, int id_salle)
        {
            // Starts empty and is returned even on failure, so callers can iterate it without a
            // null check.
            List<Salle_Affluence> _toutessalleA = new List<Salle_Affluence>();
            try
            {
                // Obtenir la connexion
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                //Ouvrir la connexion
                using (SQLiteCommand dbcmd = new SQLiteCommand(" SELECT * FROM DYN_salle_affluence  WHERE id_salle=@id_eq", infos.Item1))
                {
                    dbcmd.Prepare();
                    // Only the id_salle column is filtered. The placeholder named @id_eq receives
                    // id_salle, and id_eq takes no part in the query.
                    dbcmd.Parameters.Add(new SQLiteParameter("@id_eq", DbType.Int32) { Value = id_salle });
                    using (SQLiteDataReader reader = dbcmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Every DYN_salle_affluence row with this id_salle becomes one
                            // element. A room with no recorded rows yields an empty list.
                            _toutessalleA.Add(new Salle_Affluence(reader));
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2) infos.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheTousObjectSalleAffluenceByEquipe");
                // After logging, the caller receives whatever rows were added before the failure.
                Monitoring.Exception(e, nomMethode);
            }
            return _toutessalleA;
        }

        /// <summary>
        /// Retourne le booléen de travaux de la salle
        /// </summary>
        /// <param name="idEquipe"></param>
        /// <param name="id_salle"></param>
        /// <returns></returns>
        public static bool getEnTravaux(int idEquipe, int id_salle)
        {
            // Returns false both when no DYN_salle row has id_salle and when the query or
            // conversion fails. A false result therefore does not prove the room exists. idEquipe
            // plays no part in the lookup.
            try
            {
                bool val = false;
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();

                //Ouvrir la connexion
                using (SQLiteCommand dbcmd = new SQLiteCommand("SELECT travaux FROM DYN_salle WHERE id_salle = @idSalle", infos.Item1))
                {
                    SQLiteParameter param = new SQLiteParameter("@idSalle", DbType.Int32);
                    param.Value = id_salle;
                    dbcmd.Parameters.Add(param);

                    using (SQLiteDataReader reader = dbcmd.ExecuteReader())
                    {
                        // id_salle selects at most the first row returned, since only one Read is
                        // done.
                        if (reader.Read())
                        {
                            // GetBoolean reads column 0, which is travaux because it is the only
                            // column selected. Keep travaux first if the SELECT list ever grows.
                            val = reader.GetBoolean(0);
                        }
                        else
                        {
                            // Initialisation
                            val = false;
                        }

                        reader.Close();
                    }
                }

                // The flag getters reset the connection through
                // Connexion_Bdd.resetCurrentSQLiteConnection instead of closing Item1 directly.
                // setEnTravaux, setEnDemandeDeTravaux, UpdateNomSalle(SalleXML) and
                // initSallesNouvelleSaison do the same.
                if (infos.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();

                return val;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("getEnTravaux"));
                // Any failure reads the same as a room that is not under works.
                return false;
            }
        }

        /// <summary>
        /// Retourne le booléen de demande de travaux de la salle
        /// </summary>
        /// <param name="idEquipe"></param>
        /// <param name="id_salle"></param>
        /// <returns></returns>
        public static bool getEnDemandeTravaux(int idEquipe, int id_salle)
        {
            try
            {
                // Same lookup pattern as getEnTravaux, for the demandeTravaux column, with false
                // on a missing row or an error.
                bool val = false;
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();

                //Ouvrir la connexion
                using (SQLiteCommand dbcmd = new SQLiteCommand("SELECT demandeTravaux FROM DYN_salle WHERE id_salle = @idSalle", infos.Item1))
                {
                    dbcmd.Parameters.Add(new SQLiteParameter("@idSalle", DbType.Int32) { Value = id_salle });

                    using (SQLiteDataReader reader = dbcmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // Read by column name and passed through Convert.ToBoolean, so an
                            // integer 0 or 1 and a bool value both convert. A NULL cell makes
                            // Convert throw, and the catch then returns false.
                            val = Convert.ToBoolean(reader["demandeTravaux"]);
                        }
                        else
                        {
                            // Initialisation
                            val = false;
                        }

                        reader.Close();
                    }
                }

                // The connection is reset only when Item2 is true, as in getEnTravaux.
                if (infos.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
                return val;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("getEnDemandeTravaux"));
                // As in getEnTravaux, a failure and a cleared flag give the same answer.
                return false;
            }
        }

        /// <summary>
        /// Insert les infos de la salle dans la bdd
        /// </summary>
        /// <param name="salleXML"></param>
        public static void InsererSalle(SalleXML salleXML)
        {
            // Inserts a new room row and writes the id of the new row back into salleXML.IdSalle.
            // The same object can then be passed to PersisterSalle or UpdateNomSalle(SalleXML),
            // which select their row by that id.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();

                // id_salle is not in the column list. The rowid of the inserted row is read back
                // once the INSERT has run.
                using (SQLiteCommand dbcmd = new SQLiteCommand("INSERT INTO DYN_salle (id_equipe, nom_stade, propriete, affluence, demandeTravaux, travaux, recettes, id_ville) " +
                    "values (@idEquipe, @nomStade, @proprieteXML, @affluenceXML, @demandeTravaux, @travaux, @recettesXML, @idVille)", infos.Item1))
                {
                    // Parameters are matched by name, so their order in the Add calls does not
                    // have to follow the column list.
                    dbcmd.Prepare();
                    SQLiteParameter param = new SQLiteParameter("@idEquipe", DbType.Int32);
                    SQLiteParameter param1 = new SQLiteParameter("@nomStade", DbType.String);
                    SQLiteParameter param2 = new SQLiteParameter("@proprieteXML", DbType.String);
                    SQLiteParameter param3 = new SQLiteParameter("@affluenceXML", DbType.String);
                    SQLiteParameter param4 = new SQLiteParameter("@recettesXML", DbType.String);
                    SQLiteParameter param5 = new SQLiteParameter("@travaux", DbType.Boolean);
                    SQLiteParameter param6 = new SQLiteParameter("@demandeTravaux", DbType.Boolean);
                    SQLiteParameter param7 = new SQLiteParameter("@idVille", DbType.Int32);

                    // Assignation des paramètres
                    param.Value = salleXML.IdEquipe;
                    // NomSalle is stored in the nom_stade column.
                    param1.Value = salleXML.NomSalle;

                    // Properties
                    param2.Value = String_Utils.CompressString(salleXML.ProprietesStr);
                    param3.Value = String_Utils.CompressString(salleXML.AffluenceStr);
                    param4.Value = String_Utils.CompressString(salleXML.RecettesStr);
                    // A new room starts with both works flags cleared: travaux gets 0 and
                    // demandeTravaux gets false.
                    param5.Value = 0; // Travaux
                    param6.Value = false; // Demande de travaux
                    // IdVille fills the id_ville column, which PersisterSalle later rewrites from
                    // the same property.
                    param7.Value = salleXML.IdVille;

                    // Rajout des paramètres à la requete
                    dbcmd.Parameters.Add(param);
                    dbcmd.Parameters.Add(param1);
                    dbcmd.Parameters.Add(param2);
                    dbcmd.Parameters.Add(param3);
                    dbcmd.Parameters.Add(param4);
                    dbcmd.Parameters.Add(param5);
                    dbcmd.Parameters.Add(param6);
                    dbcmd.Parameters.Add(param7);                    

                    // Must succeed before the rowid is read. Otherwise last_insert_rowid would
                    // report an earlier insert on this connection.
                    dbcmd.ExecuteNonQuery();

                    // Recupération du dernier ID d'insertion
                    using (SQLiteCommand dbcmdid = new SQLiteCommand("select last_insert_rowid()", infos.Item1))
                    {
                        // last_insert_rowid is kept per connection, so it has to run on
                        // infos.Item1 straight after the INSERT, before any other insert on that
                        // connection. The 64-bit rowid is narrowed by Convert.ToInt32, which
                        // throws above Int32.MaxValue and then leaves IdSalle unchanged.
                        salleXML.IdSalle = Convert.ToInt32(dbcmdid.ExecuteScalar());
                    }
                }
                // The connection is closed only when Item2 is true, and only after the new id has
                // been read.
                if (infos.Item2) infos.Item1.Close();
            }
            catch (Exception e)
            {
                // If the insert or the id lookup fails, the exception is only logged and
                // salleXML.IdSalle keeps its previous value. The caller gets no other sign of the
                // failure.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererSalle"));
            }
        }

        /// <summary>
        /// Persiste les infos de la salle
        /// </summary>
        /// <param name="salleXML"></param>
        public static void PersisterSalle(SalleXML salleXML)
        {
            // Rewrites every column but the works flags of the row whose id is salleXML.IdSalle.
            // If no row has that id, nothing changes and no error is raised.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand dbcmd = new SQLiteCommand("UPDATE DYN_salle SET " +
                    " id_equipe=@idEquipe, nom_stade=@nomStade, propriete=@proprieteXML, affluence=@affluenceXML, demandeTravaux=COALESCE(@demandeTravaux, demandeTravaux), travaux=COALESCE(@travaux, travaux), recettes=@recettesXML, id_ville=@idVille " +
                    " WHERE id_salle=@idSalle", infos.Item1))
                {
                    // The statement names nine parameters, and each is bound below before
                    // ExecuteNonQuery runs.
                    dbcmd.Prepare();
                    SQLiteParameter param = new SQLiteParameter("@idEquipe", DbType.Int32);
                    SQLiteParameter param1 = new SQLiteParameter("@nomStade", DbType.String);
                    SQLiteParameter param2 = new SQLiteParameter("@proprieteXML", DbType.String);
                    SQLiteParameter param3 = new SQLiteParameter("@affluenceXML", DbType.String);
                    SQLiteParameter param4 = new SQLiteParameter("@recettesXML", DbType.String);
                    SQLiteParameter param5 = new SQLiteParameter("@travaux", DbType.Boolean);
                    SQLiteParameter param6 = new SQLiteParameter("@demandeTravaux", DbType.Boolean);
                    SQLiteParameter param7 = new SQLiteParameter("@idVille", DbType.Int32);
                    SQLiteParameter param8 = new SQLiteParameter("@idSalle", DbType.Int32);

                    // Assignation des paramètres
                    param.Value = salleXML.IdEquipe;
                    // NomSalle goes to nom_stade, as in InsererSalle.
                    param1.Value = salleXML.NomSalle;

                    // Properties
                    param2.Value = String_Utils.CompressString(salleXML.ProprietesStr);
                    param3.Value = String_Utils.CompressString(salleXML.AffluenceStr);
                    param4.Value = String_Utils.CompressString(salleXML.RecettesStr);
                    // Both works flags are passed as null, so the update keeps any value set
                    // through setEnTravaux or setEnDemandeDeTravaux.
                    param5.Value = DBNull.Value; // Travaux
                    param6.Value = DBNull.Value; // Demande de travaux
                    param7.Value = salleXML.IdVille;
                    // IdSalle selects the row to rewrite. It is the value InsererSalle writes back
                    // after an insert.
                    param8.Value = salleXML.IdSalle;

                    // Rajout des paramètres à la requete
                    dbcmd.Parameters.Add(param);
                    dbcmd.Parameters.Add(param1);
                    dbcmd.Parameters.Add(param2);
                    dbcmd.Parameters.Add(param3);
                    dbcmd.Parameters.Add(param4);
                    dbcmd.Parameters.Add(param5);
                    dbcmd.Parameters.Add(param6);
                    dbcmd.Parameters.Add(param7);
                    dbcmd.Parameters.Add(param8);

                    // The number of rows changed is not checked, so an update of a missing id is
                    // silent.
                    dbcmd.ExecuteNonQuery();
                }
                // Closes Item1 only when Item2 is true, as the other write methods do.
                if (infos.Item2) infos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterSalle"));
            }
        }

        /// <summary>
        /// Inserer un objet salle affluence dans la bdd
        /// </summary>
        /// <param name="s"></param>
        public static void InsererObjectSalleAffluence(Salle_Affluence s)
        {
            // Inserts one DYN_salle_affluence row for a match. It flattens s.Affluence,
            // s.Entretien, s.Boutique and s.Animation into separate columns, and no id is read
            // back afterwards.
            try
            {
                // Obtenir la connexion
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();

                //Ouvrir la connexion
                using (SQLiteCommand dbcmd = new SQLiteCommand("INSERT INTO DYN_salle_affluence (id_match, id_equipe, id_salle, Places_recettes, " +
                    " affluence_sud_1, affluence_sud_2, affluence_sud_3, affluence_sud_4, affluence_sud_5, " +
                    " affluence_est_1, affluence_est_2, affluence_est_3, affluence_est_4, affluence_est_5, " +
                    " affluence_nord_1, affluence_nord_2, affluence_nord_3, affluence_nord_4, affluence_nord_5, " +
                    " affluence_ouest_1, affluence_ouest_2, affluence_ouest_3, affluence_ouest_4, affluence_ouest_5, " +
                    " affluence_sudEst_1, affluence_sudEst_2, affluence_sudEst_3, affluence_sudEst_4, affluence_sudEst_5, " +
                    " affluence_sudOuest_1, affluence_sudOuest_2, affluence_sudOuest_3, affluence_sudOuest_4, affluence_sudOuest_5, " +
                    " affluence_nordEst_1, affluence_nordEst_2, affluence_nordEst_3, affluence_nordEst_4, affluence_nordEst_5, " +
                    " affluence_nordOuest_1, affluence_nordOuest_2, affluence_nordOuest_3, affluence_nordOuest_4, affluence_nordOuest_5, " +
                    " boutique_ballons_recettes, boutique_echarpes_recettes, " +
                    " boutique_maillots_recettes, boutique_casquettes_recettes, boutique_sodas_recettes,  " +
                    " boutique_sandwichs_recettes, boutique_bieres_recettes, entretien_buvette_recettes, " +
                    " entretien_boutiques_recettes, entretien_tribunes_recettes, boutique_frites_recettes, animations_cheerleaders_recettes, animations_mascotte_recettes, animations_speaker_recettes, total_places_salle) " +
                    " VALUES( " +
                    "@id_match, @id_equipe, @id_salle, @Places_recettes, " +
                    "@affluence_sud_1, @affluence_sud_2, @affluence_sud_3, @affluence_sud_4, @affluence_sud_5, " +
                    "@affluence_est_1, @affluence_est_2, @affluence_est_3, @affluence_est_4, @affluence_est_5, " +
                    "@affluence_nord_1, @affluence_nord_2, @affluence_nord_3, @affluence_nord_4, @affluence_nord_5, " +
                    "@affluence_ouest_1, @affluence_ouest_2, @affluence_ouest_3, @affluence_ouest_4, @affluence_ouest_5, " +
                    "@affluence_sudEst_1, @affluence_sudEst_2, @affluence_sudEst_3, @affluence_sudEst_4, @affluence_sudEst_5, " +
                    "@affluence_sudOuest_1, @affluence_sudOuest_2, @affluence_sudOuest_3, @affluence_sudOuest_4, @affluence_sudOuest_5, " +
                    "@affluence_nordEst_1, @affluence_nordEst_2, @affluence_nordEst_3, @affluence_nordEst_4, @affluence_nordEst_5, " +
                    "@affluence_nordOuest_1, @affluence_nordOuest_2, @affluence_nordOuest_3, @affluence_nordOuest_4, @affluence_nordOuest_5, " +
                    "@boutique_ballons_recettes, @boutique_echarpes_recettes," +
                    "@boutique_maillots_recettes, @boutique_casquettes_recettes, @boutique_sodas_recettes, " +
                    "@boutique_sandwichs_recettes, @boutique_bieres_recettes, @entretien_buvette_recettes, " +
                    "@entretien_boutiques_recettes, @entretien_tribunes_recettes, @boutique_frites_recettes, @animations_cheerleaders_recettes, @animations_mascotte_recettes, @animations_speaker_recettes, @totalplaces )", infos.Item1))
                {
                    // Parameters are bound by name. Adding a column means extending the column
                    // list, extending the VALUES list and binding one more parameter below.
                    dbcmd.Prepare();
                    dbcmd.Parameters.Add(new SQLiteParameter("@id_match", DbType.Int32) { Value = s.Id_match });
                    dbcmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = s.Id_equipe });
                    // s.IdSalle fills id_salle, the column
                    // RechercheTousObjectSalleAffluenceByEquipe filters on.
                    dbcmd.Parameters.Add(new SQLiteParameter("@id_salle", DbType.Int32) { Value = s.IdSalle });
                    // s.Affluence.Recettes is stored as a double in the Places_recettes column,
                    // while the seat counts below are Int32.
                    dbcmd.Parameters.Add(new SQLiteParameter("@Places_recettes", DbType.Double) { Value = s.Affluence.Recettes });
                    // The placeholder is @totalplaces even though the column is named
                    // total_places_salle.
                    dbcmd.Parameters.Add(new SQLiteParameter("@totalplaces", DbType.Int32) { Value = s.Affluence.TotalPlacesSalle });
                    // The forty seat columns follow: five per zone for the zones sud, est, nord,
                    // ouest, sudEst, sudOuest, nordEst and nordOuest. Each is copied from the
                    // Affluence property with the same name.
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_sud_1", DbType.Int32) { Value = s.Affluence.Affluence_sud_1 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_sud_2", DbType.Int32) { Value = s.Affluence.Affluence_sud_2 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_sud_3", DbType.Int32) { Value = s.Affluence.Affluence_sud_3 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_sud_4", DbType.Int32) { Value = s.Affluence.Affluence_sud_4 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_sud_5", DbType.Int32) { Value = s.Affluence.Affluence_sud_5 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_est_1", DbType.Int32) { Value = s.Affluence.Affluence_est_1 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_est_2", DbType.Int32) { Value = s.Affluence.Affluence_est_2 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_est_3", DbType.Int32) { Value = s.Affluence.Affluence_est_3 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_est_4", DbType.Int32) { Value = s.Affluence.Affluence_est_4 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_est_5", DbType.Int32) { Value = s.Affluence.Affluence_est_5 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_nord_1", DbType.Int32) { Value = s.Affluence.Affluence_nord_1 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_nord_2", DbType.Int32) { Value = s.Affluence.Affluence_nord_2 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_nord_3", DbType.Int32) { Value = s.Affluence.Affluence_nord_3 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_nord_4", DbType.Int32) { Value = s.Affluence.Affluence_nord_4 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_nord_5", DbType.Int32) { Value = s.Affluence.Affluence_nord_5 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_ouest_1", DbType.Int32) { Value = s.Affluence.Affluence_ouest_1 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_ouest_2", DbType.Int32) { Value = s.Affluence.Affluence_ouest_2 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_ouest_3", DbType.Int32) { Value = s.Affluence.Affluence_ouest_3 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_ouest_4", DbType.Int32) { Value = s.Affluence.Affluence_ouest_4 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_ouest_5", DbType.Int32) { Value = s.Affluence.Affluence_ouest_5 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_sudEst_1", DbType.Int32) { Value = s.Affluence.Affluence_sudEst_1 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_sudEst_2", DbType.Int32) { Value = s.Affluence.Affluence_sudEst_2 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_sudEst_3", DbType.Int32) { Value = s.Affluence.Affluence_sudEst_3 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_sudEst_4", DbType.Int32) { Value = s.Affluence.Affluence_sudEst_4 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_sudEst_5", DbType.Int32) { Value = s.Affluence.Affluence_sudEst_5 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_sudOuest_1", DbType.Int32) { Value = s.Affluence.Affluence_sudOuest_1 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_sudOuest_2", DbType.Int32) { Value = s.Affluence.Affluence_sudOuest_2 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_sudOuest_3", DbType.Int32) { Value = s.Affluence.Affluence_sudOuest_3 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_sudOuest_4", DbType.Int32) { Value = s.Affluence.Affluence_sudOuest_4 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_sudOuest_5", DbType.Int32) { Value = s.Affluence.Affluence_sudOuest_5 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_nordEst_1", DbType.Int32) { Value = s.Affluence.Affluence_nordEst_1 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_nordEst_2", DbType.Int32) { Value = s.Affluence.Affluence_nordEst_2 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_nordEst_3", DbType.Int32) { Value = s.Affluence.Affluence_nordEst_3 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_nordEst_4", DbType.Int32) { Value = s.Affluence.Affluence_nordEst_4 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_nordEst_5", DbType.Int32) { Value = s.Affluence.Affluence_nordEst_5 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_nordOuest_1", DbType.Int32) { Value = s.Affluence.Affluence_nordOuest_1 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_nordOuest_2", DbType.Int32) { Value = s.Affluence.Affluence_nordOuest_2 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_nordOuest_3", DbType.Int32) { Value = s.Affluence.Affluence_nordOuest_3 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_nordOuest_4", DbType.Int32) { Value = s.Affluence.Affluence_nordOuest_4 });
                    dbcmd.Parameters.Add(new SQLiteParameter("@affluence_nordOuest_5", DbType.Int32) { Value = s.Affluence.Affluence_nordOuest_5 });
                    // Entretien.Boutiques and Entretien.Buvettes go to the entretien columns with
                    // matching names.
                    dbcmd.Parameters.Add(new SQLiteParameter("@entretien_boutiques_recettes", DbType.Double) { Value = s.Entretien.Boutiques });
                    // Entretien.Salle is stored in the entretien_tribunes_recettes column.
                    dbcmd.Parameters.Add(new SQLiteParameter("@entretien_tribunes_recettes", DbType.Double) { Value = s.Entretien.Salle });
                    dbcmd.Parameters.Add(new SQLiteParameter("@entretien_buvette_recettes", DbType.Double) { Value = s.Entretien.Buvettes });
                    // Each boutique value goes to the column with the matching product name, and
                    // all are stored as doubles.
                    dbcmd.Parameters.Add(new SQLiteParameter("@boutique_echarpes_recettes", DbType.Double) { Value = s.Boutique.Echarpes });
                    dbcmd.Parameters.Add(new SQLiteParameter("@boutique_ballons_recettes", DbType.Double) { Value = s.Boutique.Ballons });
                    dbcmd.Parameters.Add(new SQLiteParameter("@boutique_maillots_recettes", DbType.Double) { Value = s.Boutique.Maillots });
                    dbcmd.Parameters.Add(new SQLiteParameter("@boutique_bieres_recettes", DbType.Double) { Value = s.Boutique.Bieres });
                    dbcmd.Parameters.Add(new SQLiteParameter("@boutique_sandwichs_recettes", DbType.Double) { Value = s.Boutique.Sandwichs });
                    dbcmd.Parameters.Add(new SQLiteParameter("@boutique_casquettes_recettes", DbType.Double) { Value = s.Boutique.Casquettes });
                    dbcmd.Parameters.Add(new SQLiteParameter("@boutique_sodas_recettes", DbType.Double) { Value = s.Boutique.Sodas });
                    dbcmd.Parameters.Add(new SQLiteParameter("@boutique_frites_recettes", DbType.Double) { Value = s.Boutique.Frites });
                    // The three animation values go to their matching animations columns as
                    // doubles.
                    dbcmd.Parameters.Add(new SQLiteParameter("@animations_cheerleaders_recettes", DbType.Double) { Value = s.Animation.Cheerleaders });
                    dbcmd.Parameters.Add(new SQLiteParameter("@animations_mascotte_recettes", DbType.Double) { Value = s.Animation.Mascotte });
                    dbcmd.Parameters.Add(new SQLiteParameter("@animations_speaker_recettes", DbType.Double) { Value = s.Animation.Speaker });
                    //Executer la requete
                    dbcmd.ExecuteNonQuery();
                }
                // Closes Item1 only when Item2 is true. If the insert fails, this line is skipped.
                if (infos.Item2) infos.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererObjectSalleAffluence");
                Monitoring.Exception(e, nomMethode);
            }
        }

        /// <summary>
        /// Methode appellée lors du pasage à la nouvelle saison
        /// </summary>
        public static void initSallesNouvelleSaison()
        {
            // Resets the affluence XML of every room at once. The UPDATE has no WHERE clause, so
            // each DYN_salle row receives the same value from SalleXML.initAffluenceSalle.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The update runs inside a transaction started through Connexion_Bdd. The commit
                // below is reached only if ExecuteNonQuery succeeds.
                SQLiteTransaction transac = Connexion_Bdd.CommencerTransaction();
                using (SQLiteCommand dbcmd = new SQLiteCommand("UPDATE DYN_salle SET " +
                    " affluence = @affluenceXML ", infos.Item1))
                {
                    dbcmd.Prepare();

                    // Built and compressed once, then the same value is written to all rows.
                    string affluence = SalleXML.initAffluenceSalle();

                    SQLiteParameter param4 = new SQLiteParameter("@affluenceXML", DbType.String);
                    param4.Value = String_Utils.CompressString(affluence);
                    dbcmd.Parameters.Add(param4);

                    //Executer la requete
                    dbcmd.ExecuteNonQuery();

                    // The commit comes before the connection is possibly reset below, so the new
                    // affluence values are kept.
                    Connexion_Bdd.CommiterTransaction(transac);
                }
                if (infos.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("initSallesNouvelleSaison"));
            }
        }

        /// <summary>
        /// Mise à jour du nom de la salle
        /// </summary>
        /// <param name="salle"></param>
        public static void UpdateNomSalle(SalleXML salle)
        {
            // Renames one room, selected by its IdSalle. The other overload selects by team
            // instead.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand dbcmd = new SQLiteCommand("UPDATE DYN_salle SET nom_stade = @nomStade" +
                    " WHERE id_salle = @idSalle", infos.Item1))
                {
                    // Parameters are bound by name, so adding @idSalle before @nomStade makes no
                    // difference.
                    SQLiteParameter param = new SQLiteParameter("@idSalle", DbType.Int32);
                    param.Value = salle.IdSalle;
                    dbcmd.Parameters.Add(param);

                    SQLiteParameter param1 = new SQLiteParameter("@nomStade", DbType.String);
                    param1.Value = salle.NomSalle;
                    dbcmd.Parameters.Add(param1);

                    // If no row has the id, nothing changes and no error is raised.
                    dbcmd.ExecuteNonQuery();
                }

                // Uses resetCurrentSQLiteConnection, whereas the other overload closes Item1
                // directly.
                if (infos.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateNomSalle"));
            }
        }

        /// <summary>
        /// MAJ du nom du stade
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="nouveau_nom"></param>
        public static void UpdateNomSalle(EquipeClub equipe, string nouveau_nom)
        {
            // Renames every DYN_salle row whose id_equipe is the team's IdEquipe. If the team has
            // two room rows, both get the same name; if it has none, nothing changes.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // on update le nom
                using (SQLiteCommand dbcmd = new SQLiteCommand("UPDATE DYN_salle SET nom_stade=@nomsalle " +
                    "WHERE id_equipe" + "=@idEquipe" + " ", infos.Item1))
                {
                    dbcmd.Prepare();
                    // nouveau_nom is stored as given, with no trimming or length check here.
                    dbcmd.Parameters.Add(new SQLiteParameter("@nomsalle", DbType.String) { Value = nouveau_nom });
                    dbcmd.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32) { Value = equipe.IdEquipe });
                    dbcmd.ExecuteNonQuery();
                }
                if (infos.Item2) infos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateNomSalle"));
            }
        }

        /// <summary>
        /// Mise à jour des recettes
        /// </summary>
        /// <param name="idt"></param>
        /// <param name="id_salle"></param>
        /// <param name="recettes"></param>
        public static void UpdateRecettes(int idt, int id_salle, string recettes)
        {
            // Replaces the compressed recettes XML of the row with this id_salle. Only id_salle
            // selects the row, and callers pass plain text because compression happens here.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand dbcmd = new SQLiteCommand("UPDATE DYN_salle SET recettes" + "=@prop" + " WHERE id_salle" + "=@idSalle", infos.Item1))
                {
                    dbcmd.Prepare();
                    SQLiteParameter param = new SQLiteParameter("@prop", DbType.String);
                    // Compressed like InsererSalle and PersisterSalle, so readers see one format
                    // whichever method wrote last.
                    param.Value = String_Utils.CompressString(recettes);
                    dbcmd.Parameters.Add(param);
                    dbcmd.Parameters.Add(new SQLiteParameter("@idSalle", DbType.Int32) { Value = id_salle });
                    dbcmd.ExecuteNonQuery();
                }
                // The connection is closed only when Item2 is true.
                if (infos.Item2) infos.Item1.Close();

            }
            catch (Exception e)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateRecettes");
                Monitoring.Exception(e, nomMethode);
            }
        }

        /// <summary>
        /// MAJ de la propriété de la salle
        /// </summary>
        /// <param name="idt"></param>
        /// <param name="id_salle"></param>
        /// <param name="propriete"></param>
        public static void UpdateProprietes(int idt, int id_salle, string propriete)
        {
            // Same pattern as UpdateRecettes, for the propriete column. A missing id_salle changes
            // nothing.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand dbcmd = new SQLiteCommand("UPDATE DYN_salle SET propriete" + "=@prop" + " WHERE id_salle" + "=@idSalle", infos.Item1))
                {
                    dbcmd.Prepare();
                    SQLiteParameter param = new SQLiteParameter("@prop", DbType.String);
                    // Compressed before storage, like every other write of this column.
                    param.Value = String_Utils.CompressString(propriete);
                    dbcmd.Parameters.Add(param);
                    dbcmd.Parameters.Add(new SQLiteParameter("@idSalle", DbType.Int32) { Value = id_salle });
                    dbcmd.ExecuteNonQuery();
                }
                if (infos.Item2) infos.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateProprietes");
                Monitoring.Exception(e, nomMethode);
            }
        }

        /// <summary>
        /// MAJ de l'affluence de la salle
        /// </summary>
        /// <param name="idt"></param>
        /// <param name="id_salle"></param>
        /// <param name="affluence"></param>
        public static void UpdateAffluence(int idt, int id_salle, string affluence)
        {
            // Replaces the compressed affluence XML of one room. initSallesNouvelleSaison writes
            // the same column for all rooms at once.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand dbcmd = new SQLiteCommand("UPDATE DYN_salle SET affluence" + "=@prop" + " WHERE id_salle" + "=@idSalle", infos.Item1))
                {
                    dbcmd.Prepare();
                    SQLiteParameter param = new SQLiteParameter("@prop", DbType.String);
                    // The stored text is the compressed form, not the string passed in.
                    param.Value = String_Utils.CompressString(affluence);
                    dbcmd.Parameters.Add(param);
                    dbcmd.Parameters.Add(new SQLiteParameter("@idSalle", DbType.Int32) { Value = id_salle });
                    dbcmd.ExecuteNonQuery();
                }
                if (infos.Item2) infos.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateAffluence");
                Monitoring.Exception(e, nomMethode);
            }
        }

        /// <summary>
        /// Met la salle en travaux
        /// </summary>
        /// <param name="idEquipe"></param>
        /// <param name="id_salle"></param>
        /// <param name="enTravaux"></param>
        public static void setEnTravaux(int idEquipe, int id_salle, bool enTravaux)
        {
            // idEquipe is not used. Only id_salle selects the row. A later PersisterSalle keeps
            // this flag.
            try
            {
                // Writes only the travaux column of the row with this id_salle.
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand dbcmd = new SQLiteCommand(" UPDATE DYN_salle SET travaux = @enTravaux " +
                    " WHERE id_salle = @idSalle", infos.Item1))
                {
                    dbcmd.Parameters.Add(new SQLiteParameter("@idSalle", DbType.Int32) { Value = id_salle });
                    dbcmd.Parameters.Add(new SQLiteParameter("@enTravaux", DbType.Boolean) { Value = enTravaux });
                    // If no row has id_salle, the UPDATE changes nothing and raises no error.
                    dbcmd.ExecuteNonQuery();
                }

                // Reset rather than closed, matching getEnTravaux.
                if (infos.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("setEnTravaux"));
            }
        }

        /// <summary>
        /// Met la salle en demande de travaux
        /// </summary>
        /// <param name="idEquipe"></param>
        /// <param name="id_salle"></param>
        /// <param name="enDemandeTravaux"></param>
        public static void setEnDemandeDeTravaux(int idEquipe, int id_salle, bool enDemandeTravaux)
        {
            // idEquipe is not used. Only id_salle selects the row. A later PersisterSalle keeps
            // this flag.
            try
            {
                // Writes only the demandeTravaux column. getEnDemandeTravaux reads it back.
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand dbcmd = new SQLiteCommand(" UPDATE DYN_salle SET demandeTravaux = @enDemandeTravaux " +
                    " WHERE id_salle = @idSalle", infos.Item1))
                {
                    dbcmd.Parameters.Add(new SQLiteParameter("@idSalle", DbType.Int32) { Value = id_salle });
                    dbcmd.Parameters.Add(new SQLiteParameter("@enDemandeTravaux", DbType.Boolean) { Value = enDemandeTravaux });
                    // A missing id_salle gives a silent no-op, as in setEnTravaux.
                    dbcmd.ExecuteNonQuery();
                }
                if (infos.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("setEnDemandeDeTravaux"));
            }
        }

        public static void SupprimerLesSallesDEquipesInexistantes()
        {
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                if (infos.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLesSallesDEquipesInexistantes");
                Monitoring.Exception(e, nomMethode);
            }
        }

        /// <summary>
        /// supprimer tableau affluences
        /// </summary>
        public static void SupprimerTableAffluence()
        {
            // Obtained outside the try, so a failure to get the connection reaches the caller
            // instead of being logged.
            DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
            try
            {
                // Removes every attendance row for every match and room. Afterwards the attendance
                // getters return null or empty lists until InsererObjectSalleAffluence adds rows
                // again.
                using (SQLiteCommand dbcmd = new SQLiteCommand("DELETE FROM DYN_salle_affluence ", infos.Item1))
                {
                    dbcmd.ExecuteNonQuery();

                }
                if (infos.Item2) infos.Item1.Close();

            }
            catch (Exception e)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerTableAffluence").ToString();
                // Failures of the DELETE are logged, not rethrown, so the caller cannot tell
                // whether the table was emptied.
                Monitoring.Exception(e, nomMethode);
            }
        }
    }
}
