/*
 * Stores and queries the player's messages in the DYN_messages table. It looks messages up by id,
 * by type and info2, or by the conditions that stop the simulation, and it also inserts messages,
 * updates their read flag, interaction flag and info fields, and deletes them in several ways.
 * Rows become MessageEmail objects through MessageEmail.CreerObjetMessageEmail, which receives the
 * reader positioned on the current row. Every method takes its connection from Connexion_Bdd and
 * closes it only when the second element of DatabaseInfos is true. Every method also logs
 * exceptions through Monitoring instead of throwing them, so on failure a lookup returns null, an
 * empty or partial list, or zero.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LibBDD;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;
using LibMETIER.Messagerie;

namespace LibDAO {
    public class Messagerie_DAO {
        /// <summary>
        /// This class name goes into the log messages of the static methods, which have no instance
        /// to call GetType() on. envoyerEmail uses it as well.
        /// </summary>
        private const string nomClasse = "Messagerie_DAO";

        /// <summary>
        /// Returns the message with the given id. The result is null when no row matches or when
        /// the query fails. If several rows matched, the last one read would be kept.
        /// </summary>
        public static MessageEmail RechercherEmailParId(int id) {
            MessageEmail email = null;
            try {
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                string texteRequete = "SELECT * FROM DYN_messages WHERE id=" + id;
                using (SQLiteCommand cmd = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    using (SQLiteDataReader reader = cmd.ExecuteReader()) {
                        while (reader.Read()) {
                            email = MessageEmail.CreerObjetMessageEmail(reader);

                        }
                        reader.Close();
                    }
                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherEmailParId"));
            }
            return email;
        }

        /// <summary>
        /// Returns every message with the highest id first. The list is empty for an empty table,
        /// and after an exception it holds the rows read before the failure.
        /// </summary>
        public static List<MessageEmail> RechercherTousLesEmails() {
            var emails = new List<MessageEmail>();
            try {
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                string texteRequete = "SELECT * FROM DYN_messages ORDER BY id DESC";
                using (SQLiteCommand cmd = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    using (SQLiteDataReader reader = cmd.ExecuteReader()) {
                        while (reader.Read()) {
                            MessageEmail email = MessageEmail.CreerObjetMessageEmail(reader);
                            emails.Add(email);

                        }
                        reader.Close();
                    }
                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesEmails"));
            }
            return emails;
        }
        /// <summary>
        /// Returns the messages whose type and info2 both equal the arguments, newest day first.
        /// date() reduces each stored value to its calendar day, so messages from the same day have
        /// no set order among themselves.
        /// </summary>
        public static List<MessageEmail> RechercherLesMessagesParTypeEtInfo2(int type, int info2) {
            var emails = new List<MessageEmail>();
            try {
                //ouvrir la connexion et récupération du connection pool
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                string texteRequete = "SELECT * FROM DYN_messages WHERE type=@type AND info2=@info2 ORDER BY date(DYN_messages.date) DESC";
                using (SQLiteCommand sqlite_cmd1 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    sqlite_cmd1.Prepare();

                    //Ajout des paramètres
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@type", DbType.Int32) { Value = type });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info2", DbType.Int32) { Value = info2 });


                    using (SQLiteDataReader reader = sqlite_cmd1.ExecuteReader()) {
                        while (reader.Read()) {
                            MessageEmail email = MessageEmail.CreerObjetMessageEmail(reader);
                            emails.Add(email);

                        }
                        reader.Close();
                    }
                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesMessagesParTypeEtInfo2"));
            }
            return emails;
        }

        /// <summary>
        /// Counts the messages whose type is strictly above 10000 and whose interaction_effectuee
        /// is still false. A message of type exactly 10000 is not counted. The method returns 0
        /// when nothing matches and also when the query fails.
        /// </summary>
        public static int RechercherLeNombreDeMessagesQuiBloquentLaSimulation() {
            int valeur = 0;
            try {
                //ouvrir la connexion et récupération du connection pool
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                string texteRequete = "SELECT COUNT(*) FROM DYN_messages WHERE type > @type2 AND interaction_effectuee = @interaction";
                using (SQLiteCommand sqlite_cmd2 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    sqlite_cmd2.Prepare();

                    //Ajout des paramètres
                    sqlite_cmd2.Parameters.Add(new SQLiteParameter("@type2", DbType.Int16) { Value = (short)10000 });
                    sqlite_cmd2.Parameters.Add(new SQLiteParameter("@interaction", DbType.Boolean) { Value = false });

                    // COUNT(*) comes back from SQLite as a 64-bit integer, so it is converted to
                    // int before being returned.
                    valeur = Convert.ToInt32(sqlite_cmd2.ExecuteScalar());

                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDeMessagesQuiBloquentLaSimulation"));
            }
            return valeur;
        }

        /// <summary>
        /// Returns messages that match one or both conditions. With inclure_importants, the
        /// condition is a type above 5000 and lu equal to 0. With inclure_bloquants, the condition
        /// is a type above 10000 and interaction_effectuee false. A message meeting both conditions
        /// is returned once, because a single WHERE clause filters one table.
        /// </summary>
        public static List<MessageEmail> RechercherLesMessagesQuiStoppentLaSimulation(bool inclure_bloquants, bool inclure_importants) {
            var emails = new List<MessageEmail>();
            try {
                //ouvrir la connexion et récupération du connection pool
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // The condition is assembled from the two flags. With both flags true it reads
                // (type > @type1 AND lu=@lu) OR (type > @type2 AND interaction_effectuee =
                // @interaction). At least one flag must be true for the WHERE clause to contain a
                // condition.
                string paramCondition = string.Empty;
                if (inclure_importants)
                    paramCondition += "(type > @type1 AND lu=@lu)";
                if (inclure_bloquants)
                    paramCondition += (inclure_importants ? " OR " : "") + "(type > @type2 AND interaction_effectuee = @interaction)";

                string texteRequete = "SELECT * FROM DYN_messages WHERE " +
                    " " + paramCondition;
                using (SQLiteCommand sqlite_cmd1 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    sqlite_cmd1.Prepare();

                    //Ajout des paramètres
                    if (inclure_importants) {
                        sqlite_cmd1.Parameters.Add(new SQLiteParameter("@type1", DbType.Int16) { Value = (short)5000 });
                        sqlite_cmd1.Parameters.Add(new SQLiteParameter("@lu", DbType.Byte) { Value = 0 });
                    }
                    if (inclure_bloquants) {
                        sqlite_cmd1.Parameters.Add(new SQLiteParameter("@type2", DbType.Int16) { Value = (short)10000 });
                        sqlite_cmd1.Parameters.Add(new SQLiteParameter("@interaction", DbType.Boolean) { Value = false });
                    }
                    using (SQLiteDataReader reader = sqlite_cmd1.ExecuteReader()) {
                        while (reader.Read()) {
                            MessageEmail email = MessageEmail.CreerObjetMessageEmail(reader);
                            emails.Add(email);

                        }
                        reader.Dispose();
                    }

                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesMessagesQuiStoppentLaSimulation"));
            }
            return emails;
        }


        /// <summary>
        /// Envoi d'un email dans la boîte du joueur
        /// </summary>
        public void envoyerEmail(DateTime date, string auteur, string sujet, short type, string info_comple 
            , int info2, int info3, int info4 = 0, int info5 = 0, int info6 = 0, int info7 = 0, int info8 = 0, int info9 = 0) {
            // Inserts a new message that is always unread (lu 0) and always has
            // interaction_effectuee false. info4 to info9 default to 0 when the caller omits them.
            // No id column is written.
            try {
                //ouvrir la connexion et récupération du connection pool
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // The column list and the VALUES list must stay in the same order. Each @ name is
                // then bound below by name.
                string texteRequete = "INSERT INTO DYN_messages " +
                    "(auteur, sujet, date, type, lu, info_comple, info2, info3, info4, info5, info6, info7, info8, info9, interaction_effectuee) " +
                    " VALUES" +
                    "(@auteur, @sujet, @date, @type, @lu, @info_comple, @info2, @info3, @info4, @info5, @info6, @info7, @info8, @info9, @interaction)";
                using (SQLiteCommand sqlite_cmd1 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    sqlite_cmd1.Prepare();
                    //Ajout des paramètres
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@auteur", DbType.String) { Value = auteur });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@sujet", DbType.String) { Value = sujet });
                    // supprimerEmails compares this column with date < @valeur, so the value
                    // stored here decides when a message gets purged.
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@date", DbType.DateTime) { Value = date });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@type", DbType.Int16) { Value = type });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@lu", DbType.Byte) { Value = 0 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info_comple", DbType.String) { Value = info_comple });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info2", DbType.Int32) { Value = info2 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info3", DbType.Int32) { Value = info3 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info4", DbType.Int32) { Value = info4 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info5", DbType.Int32) { Value = info5 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info6", DbType.Int32) { Value = info6 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info7", DbType.Int32) { Value = info7 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info8", DbType.Int32) { Value = info8 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info9", DbType.Int32) { Value = info9 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@interaction", DbType.Boolean) { Value = false });

                    sqlite_cmd1.ExecuteNonQuery();
                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("envoyerEmail"));
            }
        }
        /// <summary>
        /// Rewrites info_comple and info2 to info9 for the row whose id is message.Id. Author,
        /// subject, date, type, lu and interaction_effectuee are left unchanged. An id with no
        /// matching row changes nothing and raises no error.
        /// </summary>
        public static void UpdateArgsEmail(MessageEmail message) {
            try {
                //ouvrir la connexion et récupération du connection pool
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                string texteRequete = "UPDATE DYN_messages SET info_comple=@info_comple, info2=@info2, info3=@info3, info4=@info4, info5=@info5, info6=@info6, info7=@info7, info8=@info8, info9=@info9 " +
                    " WHERE id=" + message.Id;
                using (SQLiteCommand sqlite_cmd1 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    sqlite_cmd1.Prepare();
                    //Ajout des paramètres
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info_comple", DbType.String) { Value = message.Info_comple });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info2", DbType.Int32) { Value = message.Info2 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info3", DbType.Int32) { Value = message.Info3 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info4", DbType.Int32) { Value = message.Info4 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info5", DbType.Int32) { Value = message.Info5 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info6", DbType.Int32) { Value = message.Info6 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info7", DbType.Int32) { Value = message.Info7 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info8", DbType.Int32) { Value = message.Info8 });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info9", DbType.Int32) { Value = message.Info9 });

                    sqlite_cmd1.ExecuteNonQuery();
                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateArgsEmail"));
            }
        }

        /// <summary>
        /// Sets lu for one message. RechercherLesMessagesQuiStoppentLaSimulation selects on lu
        /// equal to 0, so any nonzero value takes a message with type above 5000 out of that part
        /// of its result.
        /// </summary>
        public void UpdateLuEmail(int id, byte valeur) {
            try {
                //ouvrir la connexion et récupération du connection pool
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                string texteRequete = "UPDATE DYN_messages " +
                        " SET lu=@valeur" +
                        " WHERE id=@id";
                using (SQLiteCommand sqlite_cmd1 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    sqlite_cmd1.Prepare();
                    //Ajout des paramètres
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@valeur", DbType.Byte) { Value = valeur });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id });

                    sqlite_cmd1.ExecuteNonQuery();
                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UpdateLuEmail"));
            }
        }

        /// <summary>
        /// Sets interaction_effectuee for one message. Setting it to true takes a message with type
        /// above 10000 out of RechercherLeNombreDeMessagesQuiBloquentLaSimulation and out of the
        /// blocking part of RechercherLesMessagesQuiStoppentLaSimulation.
        /// </summary>
        public void UpdateInteractionEmail(int id, bool valeur) {
            try {
                //ouvrir la connexion et récupération du connection pool
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                string texteRequete = "UPDATE DYN_messages " +
                        " SET interaction_effectuee=@valeur" +
                        " WHERE id=@id";
                using (SQLiteCommand sqlite_cmd1 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    sqlite_cmd1.Prepare();
                    //Ajout des paramètres
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@valeur", DbType.Boolean) { Value = valeur });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id });

                    sqlite_cmd1.ExecuteNonQuery();
                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UpdateInteractionEmail"));
            }
        }

        /// <summary>
        /// Deletes every message whose date is strictly earlier than the argument; messages stamped
        /// exactly at that date remain.
        /// </summary>
        public void supprimerEmails(DateTime dateTime) {
            try {
                //ouvrir la connexion et récupération du connection pool
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                string texteRequete = "DELETE FROM DYN_messages " +
                        " WHERE date < @valeur";
                using (SQLiteCommand sqlite_cmd1 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    sqlite_cmd1.Prepare();
                    //Ajout des paramètres
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@valeur", DbType.DateTime) { Value = dateTime });

                    sqlite_cmd1.ExecuteNonQuery();
                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("supprimerEmails"));
            }
        }

        /// <summary>
        /// Deletes the listed messages in one statement. An empty list does nothing and never
        /// requests a connection.
        /// </summary>
        public static void SupprimerEmails(List<MessageEmail> messages) {

            try {
                if (messages.Count > 0) {
                    DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                    string ids = string.Empty;
                    // Builds the comma-separated id list. For example, ids 4, 7 and 9 give 4, 7,
                    // 9, and the statement becomes DELETE FROM DYN_messages WHERE id IN (4, 7, 9).
                    // The separator is added before every id except the first.
                    for (int i = 0; i < messages.Count; i++) {
                        if (i > 0) ids += ", ";
                        ids += messages[i].Id;
                    }

                    string texteRequete = "DELETE FROM DYN_messages WHERE id IN (" + ids + ")";
                    using (SQLiteCommand sqlite_cmd1 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                        sqlite_cmd1.ExecuteNonQuery();
                    }
                    if (bddInfos.Item2) bddInfos.Item1.Close();

                }
            } catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerEmails"));
            }
        }

        /// <summary>
        /// Deletes all messages of one type, whatever their other fields hold.
        /// </summary>
        public static void SupprimerEmailsParType(int type) {
            try {
                //ouvrir la connexion et récupération du connection pool
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                string texteRequete = "DELETE FROM DYN_messages " +
                        " WHERE type = @valeur";
                using (SQLiteCommand sqlite_cmd1 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    sqlite_cmd1.Prepare();
                    //Ajout des paramètres
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@valeur", DbType.Int32) { Value = type });

                    sqlite_cmd1.ExecuteNonQuery();
                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerEmailsParType"));
            }
        }
        /// <summary>
        /// This overload deletes only the messages of the given type whose info_comple equals the
        /// given text exactly.
        /// </summary>
        public static void SupprimerEmailsParType(int type, string info_comple) {
            try {
                //ouvrir la connexion et récupération du connection pool
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                string texteRequete = "DELETE FROM DYN_messages " +
                        " WHERE type=@valeur AND info_comple=@info";
                using (SQLiteCommand sqlite_cmd1 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    sqlite_cmd1.Prepare();
                    //Ajout des paramètres
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@valeur", DbType.Int32) { Value = type });
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@info", DbType.String) { Value = info_comple });

                    sqlite_cmd1.ExecuteNonQuery();
                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerEmailsParType"));
            }
        }

        /// <summary>
        /// Deletes the message with the given id; an unknown id deletes nothing.
        /// </summary>
        public static void SupprimerEmailParId(int id) {
            try {
                //ouvrir la connexion et récupération du connection pool
                DatabaseInfos bddInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                string texteRequete = "DELETE FROM DYN_messages " +
                        " WHERE id = @valeur";
                using (SQLiteCommand sqlite_cmd1 = new SQLiteCommand(texteRequete, bddInfos.Item1)) {
                    sqlite_cmd1.Prepare();
                    //Ajout des paramètres
                    sqlite_cmd1.Parameters.Add(new SQLiteParameter("@valeur", DbType.Int32) { Value = id });

                    sqlite_cmd1.ExecuteNonQuery();
                }

                if (bddInfos.Item2) bddInfos.Item1.Close();
            } catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerEmailParId"));
            }
        }
    }
}
