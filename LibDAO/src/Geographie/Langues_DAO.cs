/*
 * Reads and writes the language rows attached to players and coaches, stored in the SQLite tables
 * DYN_joueur_langue and DYN_coach_langue. The single-language entry points switch on the
 * TypeHumain of a LangueDeLHumain and pass it to a player or coach variant, and these variants
 * have matching shapes. Every database method gets the shared connection from Connexion_Bdd and
 * runs its command on Item1. It resets that connection afterwards only when the flag in Item2 is
 * set. Each method catches every exception, logs it through Monitoring.Exception and returns what
 * it holds: an empty or partial collection, or a null or already executed command.
 */
using System;
using System.Collections.Generic;
using LibBDD;
using LibMETIER.Geographie;
using LibMETIER.Coachs;
using LibMETIER.Joueurs;
using System.Data;
using System.Data.SQLite;
using LibTRANSVERSE.Helper; 

namespace LibDAO.Geographie
{
    /// <summary>
    ///DAO pour LibMETIER.Geographie.LangueDeLHumain
    ///</summary>
    public class Langues_DAO
    {
        /// <summary>
        /// Class name placed at the start of every log message, joined with " &gt; " to the label
        /// built from the failing method's name.
        /// </summary>
        private const string nomClasse = "Langues_DAO";

        /// <summary>
        /// Returns one LangueDuJoueur per row of DYN_joueur_langue, typed as the base
        /// LangueDeLHumain and kept in reader order. Only the player table is read, so coach
        /// languages never appear in this list.
        /// </summary>
        public static List<LangueDeLHumain> RechercherToutesLesLanguesParleesParLesJoueurs()
        {   
            // Created before the try so the caller always gets a list: an empty one if the query
            // fails at once, or the rows read so far if it fails partway through.
            List<LangueDeLHumain> listeLangues = new List<LangueDeLHumain>();
            try
            {
                // Item1 is the connection the command runs on, and Item2 decides whether that
                // connection is reset once the work succeeds.
                DatabaseInfos currentSQLiteConnection = Connexion_Bdd.getCurrentSQLiteConnection();

                // SELECT * passes every column to the LangueDuJoueur constructor. The mapping from
                // columns to fields lives in that constructor, not in this method.
                using (SQLiteCommand query = new SQLiteCommand("SELECT * FROM DYN_joueur_langue ", currentSQLiteConnection.Item1))
                {
                    using (SQLiteDataReader data = query.ExecuteReader())
                    {
                        while (data.Read())                
                          listeLangues.Add(new LangueDuJoueur(data));
                        
                        // The reader and command are both released when these using blocks end,
                        // which happens before the connection reset below.
                        data.Close();
                    }
                }

                // Runs only on success. If anything above throws, control jumps to the catch and
                // skips this reset.
                if (currentSQLiteConnection.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();            
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, and the method still returns the list
                // built so far.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesLanguesParleesParLesJoueurs"));               
            }
            return listeLangues;
        }


        /// <summary>
        /// Groups the same player rows by IdHumain. Example: rows (joueur 7, langue 1), (7, 3) and
        /// (9, 1) give {7: [1, 3], 9: [1]}, with each list in reader order. A player with no row
        /// gets no key, so callers must test ContainsKey, because indexing a missing key throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<int, List<LangueDuJoueur>> RechercherToutesLesLanguesParleesParJoueur()
        {
            Dictionary<int, List<LangueDuJoueur>> retour = new Dictionary<int, List<LangueDuJoueur>>();
            try
            {
                DatabaseInfos currentSQLiteConnection = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand query = new SQLiteCommand("SELECT * FROM DYN_joueur_langue ", currentSQLiteConnection.Item1))
                {
                    using (SQLiteDataReader data = query.ExecuteReader())
                    {
                        while (data.Read())
                        {
                            LangueDuJoueur temp = new LangueDuJoueur(data);
                            // The first row seen for a player creates its list, and later rows are
                            // appended to it. Duplicate (player, language) rows are therefore both
                            // kept.
                            if (retour.ContainsKey(temp.IdHumain))
                                retour[temp.IdHumain].Add(temp);
                            else 
                                retour.Add(temp.IdHumain, new List<LangueDuJoueur>() { temp });
                        }

                        data.Close();
                    }
                }

                if (currentSQLiteConnection.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesLanguesParleesParJoueur"));
            }
            // After a failure this is the dictionary built up to that point, which may be empty.
            return retour;
        }




        #region Langues joueurs et coachs
        /// <summary>
        /// Ajoute une langue au référentiel
        /// </summary>
        public static void AjouterLangue(LangueDeLHumain langue)
        {
            // The callees catch their own errors, so this catch mainly sees a null langue, which
            // throws as soon as TypeHumain is read.
            try
            {
                // Player languages go to DYN_joueur_langue and coach languages to
                // DYN_coach_langue. Any other TypeHumain value writes nothing and returns
                // silently. Both targets always INSERT, whatever langue.Id holds.
                switch (langue.TypeHumain)
                {
                    case TypeHumainEnum.JOUEUR:
                        Langues_DAO.AjouterLangueJoueur(langue);
                        break;

                    case TypeHumainEnum.COACH:
                        Langues_DAO.AjouterLangueCoach(langue);
                        break;

                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, Langues_DAO.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLangue").ToString());     
            }
        }

        /// <summary>
        /// Enregistre une langue en bdd
        /// </summary>
        public static void PersisterLangue(LangueDeLHumain langue)
        {
            try
            {
                // Unlike AjouterLangue, the chosen method reads langue.Id to choose between INSERT
                // and UPDATE, so the same object can be persisted again after edits.
                switch (langue.TypeHumain)
                {
                    case TypeHumainEnum.JOUEUR:
                        Langues_DAO.PersisterLangueJoueur(langue);
                        break;
                    
                    case TypeHumainEnum.COACH:
                        Langues_DAO.PersisterLangueCoach(langue);
                        break;
                    
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, Langues_DAO.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterLangue").ToString());         
            }
        }


        /// <summary>
        /// Ajoute une langue parlée à un joueur
        /// </summary>
        private static void PersisterLangueJoueur(LangueDeLHumain langue)
        {
            try
            {
                // The connection is fetched before the branch so that both the INSERT and the
                // UPDATE path share it and the single reset at the end.
                DatabaseInfos currentSQLiteConnection = Connexion_Bdd.getCurrentSQLiteConnection();


                // Id acts as a stored or not-stored marker: 0 means no row yet, and any other
                // value means the (id_joueur, id_langue) row exists. Example: a new object with Id
                // 0 and Apprentissage 0.5 is inserted and Id becomes 1. A second call with
                // Apprentissage 0.8 then takes the UPDATE branch and overwrites 0.5.
                if (langue.Id == 0)
                {
                    // la langue n'est pas connue au référenciel, on l'ajoute
                    using (SQLiteCommand query = new SQLiteCommand("INSERT INTO DYN_joueur_langue " +
                                                                      " (id_joueur, id_langue, apprentissage)" +
                                                                       " VALUES(@id_joueur, @id_langue, @apprentissage)",
                                                                                currentSQLiteConnection.Item1)
                                   )
                    {

                        query.Prepare();
                        // Parameters are matched by name in the SQL text, so the Add order does
                        // not have to follow the column order.
                        query.Parameters.Add(new SQLiteParameter("@apprentissage", DbType.Single) { Value = langue.Apprentissage });
                        query.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = langue.IdHumain });
                        query.Parameters.Add(new SQLiteParameter("@id_langue", DbType.Int32) { Value = langue.IdLangue });
                        query.ExecuteNonQuery();
                        // Sets the marker, not a row id. The value 1 only records that the row now
                        // exists, so the next PersisterLangue call updates instead of inserting
                        // again. If ExecuteNonQuery threw, this line is skipped and Id stays 0.
                        langue.Id = 1;
                    }
                }
                else // on modifie la langue
                {
                    // Only apprentissage changes, and the player and language ids form the row
                    // key. Changing IdLangue on a stored object therefore targets another row, or
                    // no row at all, without moving the old one. An UPDATE that matches nothing
                    // affects zero rows and raises no error.
                    using (SQLiteCommand query = new SQLiteCommand("UPDATE DYN_joueur_langue SET apprentissage=@apprentissage" +
                                                                   " WHERE id_joueur=@id_joueur AND id_langue=@id_langue",
                                                                                    currentSQLiteConnection.Item1)
                                   )
                    {

                        query.Parameters.Add(new SQLiteParameter("@apprentissage", DbType.Single) { Value = langue.Apprentissage });
                        query.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = langue.IdHumain });
                        query.Parameters.Add(new SQLiteParameter("@id_langue", DbType.Int32) { Value = langue.IdLangue });
                        query.ExecuteNonQuery();
                    }
                }


                // The reset is reached only when the INSERT or UPDATE succeeded.
                if (currentSQLiteConnection.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                // Logged and swallowed, so the caller cannot tell that the write failed.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterLangueJoueur"));              
            }
        }


        /// <summary>
        /// Ajoute une langue parlée à un coach
        /// </summary>
        private static void PersisterLangueCoach(LangueDeLHumain langue)
        {
            try
            {
                DatabaseInfos currentSQLiteConnection = Connexion_Bdd.getCurrentSQLiteConnection();


                // Same marker rule as the player version, applied to DYN_coach_langue with
                // id_coach as the human key.
                if (langue.Id == 0)
                {
                    // la langue n'est pas connue au référenciel, on l'ajoute
                    using (SQLiteCommand query = new SQLiteCommand("INSERT INTO DYN_coach_langue " +
                                                                      " (id_coach, id_langue, apprentissage)" +
                                                                       " VALUES(@id_coach, @id_langue, @apprentissage)",
                                                                                currentSQLiteConnection.Item1)
                                   )
                    {

                        query.Prepare();
                        query.Parameters.Add(new SQLiteParameter("@apprentissage", DbType.Single) { Value = langue.Apprentissage });
                        query.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = langue.IdHumain });
                        query.Parameters.Add(new SQLiteParameter("@id_langue", DbType.Int32) { Value = langue.IdLangue });
                        query.ExecuteNonQuery();
                        // Marks the coach language as stored, so later PersisterLangue calls take
                        // the UPDATE branch.
                        langue.Id = 1;
                    }
                }
                else // on modifie la langue
                {
                    // The key is (id_coach, id_langue). Only the learning value is rewritten, and
                    // a missing row leaves the table unchanged without an error.
                    using (SQLiteCommand query = new SQLiteCommand("UPDATE DYN_coach_langue SET apprentissage=@apprentissage" +
                                                                   " WHERE id_coach=@id_coach AND id_langue=@id_langue",
                                                                                    currentSQLiteConnection.Item1)
                                   )
                    {

                        query.Parameters.Add(new SQLiteParameter("@apprentissage", DbType.Single) { Value = langue.Apprentissage });
                        query.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = langue.IdHumain });
                        query.Parameters.Add(new SQLiteParameter("@id_langue", DbType.Int32) { Value = langue.IdLangue });
                        query.ExecuteNonQuery();

                    }
                }

                if (currentSQLiteConnection.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterLangueCoach"));               
            }
        }


        #region insert
        /// <summary>
        /// Ajoute une langue parlée à un joueur
        /// </summary>
        private static void AjouterLangueJoueur(LangueDeLHumain langue)
        {
            try
            {
                DatabaseInfos currentSQLiteConnection = Connexion_Bdd.getCurrentSQLiteConnection();

                // Always INSERTs, whatever Id holds. For a language already stored for this
                // player, the outcome depends on the table's constraints: either a second row is
                // added, or the insert throws and is only logged.
                using (SQLiteCommand query = new SQLiteCommand("INSERT INTO DYN_joueur_langue " +
                                                                  " (id_joueur, id_langue, apprentissage)" +
                                                                   " VALUES(@id_joueur, @id_langue, @apprentissage)",
                                                                            currentSQLiteConnection.Item1)
                               )
                {

                    query.Parameters.Add(new SQLiteParameter("@apprentissage", DbType.Single) { Value = langue.Apprentissage });
                    query.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = langue.IdHumain });
                    query.Parameters.Add(new SQLiteParameter("@id_langue", DbType.Int32) { Value = langue.IdLangue });
                    query.ExecuteNonQuery();
                    // Sets the same marker as the persist path, so a later PersisterLangue call on
                    // this object updates instead of inserting.
                    langue.Id = 1;
                }



                // Skipped when the insert throws, like every reset in this class.
                if (currentSQLiteConnection.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLangueJoueur"));
            }
        }


        /// <summary>
        /// Ajoute une langue parlée à un coach
        /// </summary>
        private static void AjouterLangueCoach(LangueDeLHumain langue)
        {
            try
            {
                DatabaseInfos currentSQLiteConnection = Connexion_Bdd.getCurrentSQLiteConnection();

                // Coach counterpart of AjouterLangueJoueur. It also inserts unconditionally, with
                // IdHumain bound as id_coach.
                using (SQLiteCommand query = new SQLiteCommand("INSERT INTO DYN_coach_langue " +
                                                                  " (id_coach, id_langue, apprentissage)" +
                                                                   " VALUES(@id_coach, @id_langue, @apprentissage)",
                                                                            currentSQLiteConnection.Item1)
                               )
                {

                    query.Parameters.Add(new SQLiteParameter("@apprentissage", DbType.Single) { Value = langue.Apprentissage });
                    query.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = langue.IdHumain });
                    query.Parameters.Add(new SQLiteParameter("@id_langue", DbType.Int32) { Value = langue.IdLangue });
                    query.ExecuteNonQuery();
                    // Reached only after a successful insert. A failed insert leaves Id unchanged.
                    langue.Id = 1;
                }

                if (currentSQLiteConnection.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLangueCoach"));
            }
        }
        #endregion insert



        /// <summary>
        /// Ajoute une langue au référentiel
        /// </summary>
        public static SQLiteCommand AjouterLangueEditeur(LangueDeLHumain langue)
        {
            // Stays null when TypeHumain is neither JOUEUR nor COACH, or when langue is null.
            // Callers must null-check the result before using it.
            SQLiteCommand query = null;
            try
            {
                switch (langue.TypeHumain)
                {
                    case TypeHumainEnum.JOUEUR:
                        query = Langues_DAO.AjouterLangueJoueurEditeur(langue);
                        break;

                    case TypeHumainEnum.COACH:
                        query = Langues_DAO.AjouterLangueCoachEditeur(langue);
                        break;

                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, Langues_DAO.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLangueEditeur").ToString());    
            }
            return query;
        }


        /// <summary>
        /// Ajoute une langue parlée à un joueur
        /// </summary>
        private static SQLiteCommand AjouterLangueJoueurEditeur(LangueDeLHumain langue)
        {
            // Declared outside the try so the command is still returned if execution fails after
            // construction. A non-null result therefore does not prove that the insert succeeded.
            SQLiteCommand query = null;
            try
            {
                DatabaseInfos currentSQLiteConnection = Connexion_Bdd.getCurrentSQLiteConnection();

                // Not wrapped in using, because the command is executed here and then returned, so
                // disposing it falls to the caller.
                query = new SQLiteCommand("INSERT INTO DYN_joueur_langue " +
                                                                  " (id_joueur, id_langue, apprentissage)" +
                                                                   " VALUES(@id_joueur, @id_langue, @apprentissage)",
                                                                            currentSQLiteConnection.Item1);
                query.Prepare();
                query.Parameters.Add(new SQLiteParameter("@apprentissage", DbType.Single) { Value = langue.Apprentissage });
                query.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = langue.IdHumain });
                query.Parameters.Add(new SQLiteParameter("@id_langue", DbType.Int32) { Value = langue.IdLangue });
                // The insert runs now, not when the caller receives the command. The returned
                // object already has its parameters bound and has already been executed.
                query.ExecuteNonQuery();
                langue.Id = 1;

                // The reset happens while the command object is still alive and about to be
                // returned. Callers should treat it as finished, not as something to run again
                // later.
                if (currentSQLiteConnection.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLangueJoueurEditeur"));       
            }
            return query;
        }


        /// <summary>
        /// Ajoute une langue parlée à un coach
        /// </summary>
        private static SQLiteCommand AjouterLangueCoachEditeur(LangueDeLHumain langue)
        {
            SQLiteCommand query = null;
            try
            {
                DatabaseInfos currentSQLiteConnection = Connexion_Bdd.getCurrentSQLiteConnection();

                // Same pattern as the player version: the command is created, bound, executed and
                // then returned undisposed, targeting DYN_coach_langue.
                query = new SQLiteCommand("INSERT INTO DYN_coach_langue " +
                                                                  " (id_coach, id_langue, apprentissage)" +
                                                                   " VALUES(@id_coach, @id_langue, @apprentissage)",
                                                                            currentSQLiteConnection.Item1);
                query.Prepare();
                query.Parameters.Add(new SQLiteParameter("@apprentissage", DbType.Single) { Value = langue.Apprentissage });
                query.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = langue.IdHumain });
                query.Parameters.Add(new SQLiteParameter("@id_langue", DbType.Int32) { Value = langue.IdLangue });
                query.ExecuteNonQuery();
                // Sets the stored marker only when ExecuteNonQuery did not throw.
                langue.Id = 1;

                if (currentSQLiteConnection.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLangueCoachEditeur"));               
            }
            return query;
        }



        /// <summary>
        /// Supprime toutes les langues pratiquées d'un joueur
        /// </summary>
        public static SQLiteCommand SupprimerToutesLesLanguesParleesEditeur(Joueur joueur)
        {
            SQLiteCommand query = null;
            try
            {   
                DatabaseInfos currentSQLiteConnection = Connexion_Bdd.getCurrentSQLiteConnection();
                // Removes every language row of this player in one statement. The key comes from
                // joueur.EtatCivil.IdJoueur, while the coach overload uses coach.IdCoach. A player
                // with no rows deletes nothing and raises no error.
                query = new SQLiteCommand("DELETE FROM DYN_joueur_langue WHERE id_joueur=@id_joueur", currentSQLiteConnection.Item1);
                query.Prepare();
                query.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = joueur.EtatCivil.IdJoueur });
                // The delete is already done when the command is returned. A null joueur or
                // EtatCivil throws above this line and leaves the result null.
                query.ExecuteNonQuery();


                if (currentSQLiteConnection.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerToutesLesLanguesParleesEditeur"));
            }
            return query;
        }
        /// <summary>
        /// Supprime toutes les langues parlées d'un coach
        /// </summary>
        public static SQLiteCommand SupprimerToutesLesLanguesParleesEditeur(Coach coach)
        {
            // This overload is chosen by the argument's static type. It clears all
            // DYN_coach_langue rows for the coach and returns the executed command, or null if
            // construction failed.
            SQLiteCommand query = null;
            try
            {
                DatabaseInfos currentSQLiteConnection = Connexion_Bdd.getCurrentSQLiteConnection();
                query = new SQLiteCommand("DELETE FROM DYN_coach_langue WHERE id_coach=@id_coach", currentSQLiteConnection.Item1);
                query.Prepare();
                query.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = coach.IdCoach });
                query.ExecuteNonQuery();

                if (currentSQLiteConnection.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerToutesLesLanguesParleesEditeur"));                
            }
            return query;
        }



        /// <summary>
        /// Supprime une langue
        /// </summary>
        public static SQLiteCommand SupprimerLangueEditeur(LangueDeLHumain langue)
        {
            SQLiteCommand query = null;
            try
            {
                // Same dispatch as AjouterLangueEditeur. Any other TypeHumain value, or a null
                // langue, yields null, and a non-null result has already run its DELETE.
                switch (langue.TypeHumain)
                {
                    case TypeHumainEnum.JOUEUR:
                        query = Langues_DAO.SupprimerLangueJoueurEditeur(langue);
                        break;

                    case TypeHumainEnum.COACH:
                        query = Langues_DAO.SupprimerLangueCoachEditeur(langue);
                        break;

                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, Langues_DAO.nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLangueEditeur").ToString());    
            }
            return query;
        }


        /// <summary>
        /// Supprime une langue pratiquée d'un joueur.
        /// </summary>
        private static SQLiteCommand SupprimerLangueJoueurEditeur(LangueDeLHumain langue)
        {
            SQLiteCommand query = null;
            try
            {
                DatabaseInfos currentSQLiteConnection = Connexion_Bdd.getCurrentSQLiteConnection();
                // Deletes only the row matching both ids, so the player's other languages stay in
                // place. A pair with no row deletes nothing and raises no error.
                query = new SQLiteCommand("DELETE FROM DYN_joueur_langue WHERE id_joueur=@id_joueur AND id_langue=@id_langue",
                                                                                                        currentSQLiteConnection.Item1);
                query.Prepare();
                query.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = langue.IdHumain });
                query.Parameters.Add(new SQLiteParameter("@id_langue", DbType.Int32) { Value = langue.IdLangue });
                query.ExecuteNonQuery();
                langue.Id = 1;

                if (currentSQLiteConnection.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLangueJoueurEditeur"));               
            }
            // Returned undisposed. It may also be a command whose execution threw, since the
            // variable is set before ExecuteNonQuery.
            return query;
        }


        /// <summary>
        /// Supprime une langue pratiquée d'un coach.
        /// </summary>
        private static SQLiteCommand SupprimerLangueCoachEditeur(LangueDeLHumain langue)
        {
            SQLiteCommand query = null;
            try
            {
                DatabaseInfos currentSQLiteConnection = Connexion_Bdd.getCurrentSQLiteConnection();
                // Coach counterpart: removes the single (id_coach, id_langue) row and leaves the
                // coach's other languages untouched.
                query = new SQLiteCommand("DELETE FROM DYN_coach_langue " +
                                                                   " WHERE id_coach=@id_coach AND id_langue=@id_langue",
                                                                                currentSQLiteConnection.Item1);
                query.Prepare();
                query.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = langue.IdHumain });
                query.Parameters.Add(new SQLiteParameter("@id_langue", DbType.Int32) { Value = langue.IdLangue });
                query.ExecuteNonQuery();
                langue.Id = 1;

                if (currentSQLiteConnection.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLangueCoachEditeur"));              
            }
            // Null only when construction of the command itself failed. Otherwise the caller
            // receives the executed command and owns its disposal.
            return query;
        }
        #endregion
    }
}
