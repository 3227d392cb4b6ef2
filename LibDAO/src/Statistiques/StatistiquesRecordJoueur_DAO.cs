/*
 * Reads, inserts, updates and deletes per-player record rows in the SQLite table
 * DYN_record_joueur, where each row is keyed by player, competition, phase and record type and
 * carries a value, two team ids and a date. Every method asks Connexion_Bdd for the current
 * connection and runs one parameterized command. It then closes the connection only when the
 * second item of the returned DatabaseInfos is true. VerifierSiRecordDoitEtreInsere compares a
 * candidate value with the stored one, while PersisterRecords walks the sixteen record slots of a
 * RecordsJoueur and sends each one to the insert or update method according to its change flags.
 * Exceptions never escape: each method logs them with the nomClasse prefix and returns its default
 * or partial result.
 */
using Helper = LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibMETIER;
using LibMETIER.Statistiques;
using LibCONSTANTES;
using LibMETIER.Dates;
using LibTRANSVERSE;
namespace LibDAO.Statistiques {
    /// <summary>
    /// All members are static, and the only state is the nomClasse log prefix, so the class is used
    /// only through its type name.
    /// </summary>
    public class StatistiquesRecordJoueur_DAO {
        /// <summary>
        /// Vérifier si le record doit être inséré
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        public static byte VerifierSiRecordDoitEtreInsere(StatistiquesRecordJoueur record) {
            // Result codes are: 0 leaves the stored record alone, 1 means the candidate beats the
            // stored value, and 2 means no row exists yet for this key. A non-positive candidate
            // and a logged exception also yield 0.
            byte retour = 0;
            try {
                // Values of zero or below are never compared, so they can never lead to an insert
                // or an update through this method.
                if (record.Valeur > 0) {
                    // Item1 is the connection to use, and Item2 tells whether this method must
                    // close it when done.
                    DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                    // Looks up the row for the full four-column key, and only the first row
                    // returned is read.
                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_record_joueur " +
                        " WHERE id_joueur=@idJoueur" +
                        " AND id_competition = @idCompetition" +
                        " AND id_phase = @idPhase" +
                        " AND type = @type", dbInfos.Item1))
                    {
                        cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32) { Value = record.IdJoueur });
                        cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32) { Value = record.IdCompetition });
                        cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32) { Value = record.IdPhase });
                        // The record type is bound as a byte, the same way the insert and update
                        // methods bind it.
                        cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = record.TypeRecord });
                        using (SQLiteDataReader r = cmd.ExecuteReader()) {
                            if (r.Read()) {
                                // Example: a stored 18 with a candidate of 22 gives 1, while a
                                // stored 22 with a candidate of 22 gives 0, since a tie is not a
                                // new record.
                                int valeur = Convert.ToInt32(r["valeur"]);
                                if (valeur < record.Valeur) {
                                    // Dans ce cas, il faut mettre à jour le record et envoyer des notifications
                                    retour = 1;
                                }
                            } else {
                                // SI le record n'est pas renseigné en base => il faut l'insérer immédiatement (dans ce cas pas de notification)
                                retour = 2;
                            }
                            r.Close();
                        }
                    }

                    // When Item2 is false, the connection is left open for whoever supplied it.
                    if (dbInfos.Item2) {
                        dbInfos.Item1.Close();
                    }
                }
            } catch (Exception ex) {
                Helper.Monitoring.Exception(ex, nomClasse + " > " + Helper.MethodInfoHelper.GetCurrentMethod("VerifierSiRecordDoitEtreInsere"));
            }
            return retour;
        }
        /// <summary>
        /// RechercherTousLesRecordsDUnJoueur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <returns></returns>
        public static List<StatistiquesRecordJoueur> RechercherTousLesRecordsDUnJoueur(int id_joueur) {
            // Returns an empty list, never null, when the player has no rows or when the query
            // fails.
            List<StatistiquesRecordJoueur> recordsDuJoueur = new List<StatistiquesRecordJoueur>();
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * "
                                                           + "FROM DYN_record_joueur "
                                                           + " WHERE id_joueur=@idJoueur",
                                                           dbInfos.Item1)) {
                    cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32) { Value = id_joueur });
                    using (SQLiteDataReader r = cmd.ExecuteReader()) {
                        while (r.Read()) {
                            // Each row is passed to the StatistiquesRecordJoueur constructor that
                            // takes the data reader, and that constructor does the column mapping.
                            recordsDuJoueur.Add(new StatistiquesRecordJoueur(r));
                        }
                        r.Close();
                    }
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception ex) {
                Helper.Monitoring.Exception(ex, nomClasse + " > " + Helper.MethodInfoHelper.GetCurrentMethod("RechercherTousLesRecordsDUnJoueur"));
            }
            return recordsDuJoueur;
        }
        /// <summary>
        /// RechercherTousLesRecordsDesJoueurs
        /// </summary>
        /// <param name="ids_joueurs"></param>
        /// <returns></returns>
        public static Dictionary<int, List<StatistiquesRecordJoueur>> RechercherTousLesRecordsDesJoueurs(List<int> ids_joueurs, byte[] types_records) {
            // Every requested player is seeded with an empty list, so a player with no matching
            // row still appears in the result with an empty list.
            Dictionary<int, List<StatistiquesRecordJoueur>> recordsDuJoueur = new Dictionary<int, List<StatistiquesRecordJoueur>>();
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                string strIds = String.Empty;
                // Builds the placeholder list for the IN clause; for three players strIds becomes
                // "@id0,@id1,@id2", and each name is bound below to the id at the same index.
                for (int i=0; i < ids_joueurs.Count; i++) {
                    // Dictionary.Add throws on a duplicate player id. The exception is logged, and
                    // the dictionary is returned holding only the keys seeded so far and no
                    // records.
                    recordsDuJoueur.Add(ids_joueurs[i], new List<StatistiquesRecordJoueur>());
                    if (i > 0) {
                        strIds += ",";
                    }
                    strIds += "@id" + i;
                }
                string strTypes = String.Empty;
                // The record types use the same scheme, so two types give "@type0,@type1".
                for (int i = 0; i < types_records.Length; i++)
                {
                    if (i > 0)
                    {
                        strTypes += ",";
                    }
                    strTypes += "@type" + i;
                }
                // Only placeholder names are concatenated into the SQL text, while the ids and
                // types themselves are passed as parameters.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * "
                                                           + "FROM DYN_record_joueur "
                                                           + " WHERE id_joueur IN (" + strIds + ")"
                                                           + " AND type IN (" + strTypes + ")",
                                                           dbInfos.Item1)) {
                    // Parameter names are rebuilt with the same indices as in the loops above, so
                    // each placeholder gets its matching value.
                    for (int i = 0; i < ids_joueurs.Count; i++) {
                        cmd.Parameters.Add(new SQLiteParameter("@id" + i, DbType.Int32) { Value = ids_joueurs[i] });
                    }
                    for (int i = 0; i < types_records.Length; i++) {
                        cmd.Parameters.Add(new SQLiteParameter("@type" + i, DbType.Byte) { Value = types_records[i] });
                    }
                    using (SQLiteDataReader r = cmd.ExecuteReader()) {
                        while (r.Read()) {
                            // Rows are grouped by their id_joueur column, and the lookup finds a
                            // key because the IN clause only returns players whose keys were
                            // seeded above.
                            recordsDuJoueur[Convert.ToInt32(r["id_joueur"])].Add(new StatistiquesRecordJoueur(r));
                        }
                        r.Close();
                    }
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception ex) {
                Helper.Monitoring.Exception(ex, nomClasse + " > " + Helper.MethodInfoHelper.GetCurrentMethod("RechercherTousLesRecordsDesJoueurs"));
            }
            return recordsDuJoueur;
        }
        /// <summary>
        /// RechercherLesRecordsDuJoueurDansLaCompetitionEnBase
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static RecordsJoueur RechercherLesRecordsDuJoueurDansLaCompetitionEnBase(int id_joueur, int id_competition, int id_phase) {
            // The container is created before the query, so the caller gets an empty RecordsJoueur
            // for this player, competition and phase when nothing is stored or the query fails.
            RecordsJoueur records = new RecordsJoueur(id_joueur, id_competition, id_phase);
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The key is given without a type, so every record type stored for this player,
                // competition and phase comes back.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * "
                                                           + "FROM DYN_record_joueur "
                                                           + " WHERE id_joueur=@idJoueur" +
                                                           " AND id_competition = @idCompetition" +
                                                           " AND id_phase = @idPhase",
                                                           dbInfos.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32) { Value = id_joueur });
                    cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32) { Value = id_phase });
                    using (SQLiteDataReader r = cmd.ExecuteReader()) {
                        while (r.Read()) {
                            StatistiquesRecordJoueur record = new StatistiquesRecordJoueur(r);
                            // Each stored row is placed into the container through UpdateUnRecord,
                            // with true as its second argument.
                            records.UpdateUnRecord(record, true);
                        }
                        r.Close();
                    }
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception ex) {
                Helper.Monitoring.Exception(ex, nomClasse + " > " + Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesRecordsDuJoueurDansLaCompetitionEnBase"));
            }
            return records;
        }
        /// <summary>
        /// Persister les records
        /// </summary>
        /// <param name="record"></param>
        public static void PersisterRecords(RecordsJoueur record) {
            // Each of the sixteen slots follows the same rule. A null slot is skipped,
            // HasBeenAdded triggers an insert, otherwise HasBeenModified triggers an update, and a
            // slot with neither flag causes no write. HasBeenAdded takes precedence when both
            // flags are set.
            try {
                if (record.Record3ptsReussis != null) {
                    if (record.Record3ptsReussis.HasBeenAdded) {
                        // The insert and update methods return the command they ran, and it is
                        // disposed at once because nothing else uses it here.
                        InsererStatistiquesRecordJoueur(record.Record3ptsReussis).Dispose();
                    } else if (record.Record3ptsReussis.HasBeenModified) {
                        UpdateRecordJoueur(record.Record3ptsReussis).Dispose();
                    }
                }
                if (record.Record3ptsTentes != null) {
                    if (record.Record3ptsTentes.HasBeenAdded) {
                        InsererStatistiquesRecordJoueur(record.Record3ptsTentes).Dispose();
                    } else if (record.Record3ptsTentes.HasBeenModified) {
                        UpdateRecordJoueur(record.Record3ptsTentes).Dispose();
                    }
                }
                if (record.RecordBallesPerdues != null) {
                    if (record.RecordBallesPerdues.HasBeenAdded) {
                        InsererStatistiquesRecordJoueur(record.RecordBallesPerdues).Dispose();
                    } else if (record.RecordBallesPerdues.HasBeenModified) {
                        UpdateRecordJoueur(record.RecordBallesPerdues).Dispose();
                    }
                }
                if (record.RecordContres != null) {
                    if (record.RecordContres.HasBeenAdded) {
                        InsererStatistiquesRecordJoueur(record.RecordContres).Dispose();
                    } else if (record.RecordContres.HasBeenModified) {
                        UpdateRecordJoueur(record.RecordContres).Dispose();
                    }
                }
                if (record.RecordEvaluation != null) {
                    if (record.RecordEvaluation.HasBeenAdded) {
                        InsererStatistiquesRecordJoueur(record.RecordEvaluation).Dispose();
                    } else if (record.RecordEvaluation.HasBeenModified) {
                        UpdateRecordJoueur(record.RecordEvaluation).Dispose();
                    }
                }
                if (record.RecordInterceptions != null) {
                    if (record.RecordInterceptions.HasBeenAdded) {
                        InsererStatistiquesRecordJoueur(record.RecordInterceptions).Dispose();
                    } else if (record.RecordInterceptions.HasBeenModified) {
                        UpdateRecordJoueur(record.RecordInterceptions).Dispose();
                    }
                }
                if (record.RecordLfReussis != null) {
                    if (record.RecordLfReussis.HasBeenAdded) {
                        InsererStatistiquesRecordJoueur(record.RecordLfReussis).Dispose();
                    } else if (record.RecordLfReussis.HasBeenModified) {
                        UpdateRecordJoueur(record.RecordLfReussis).Dispose();
                    }
                }
                if (record.RecordLfTentes != null) {
                    if (record.RecordLfTentes.HasBeenAdded) {
                        InsererStatistiquesRecordJoueur(record.RecordLfTentes).Dispose();
                    } else if (record.RecordLfTentes.HasBeenModified) {
                        UpdateRecordJoueur(record.RecordLfTentes).Dispose();
                    }
                }
                if (record.RecordTempsDeJeu != null) {
                    if (record.RecordTempsDeJeu.HasBeenAdded) {
                        InsererStatistiquesRecordJoueur(record.RecordTempsDeJeu).Dispose();
                    } else if (record.RecordTempsDeJeu.HasBeenModified) {
                        UpdateRecordJoueur(record.RecordTempsDeJeu).Dispose();
                    }
                }
                if (record.RecordPassesDecisives != null) {
                    if (record.RecordPassesDecisives.HasBeenAdded) {
                        InsererStatistiquesRecordJoueur(record.RecordPassesDecisives).Dispose();
                    } else if (record.RecordPassesDecisives.HasBeenModified) {
                        UpdateRecordJoueur(record.RecordPassesDecisives).Dispose();
                    }
                }
                if (record.RecordPoints != null) {
                    if (record.RecordPoints.HasBeenAdded) {
                        InsererStatistiquesRecordJoueur(record.RecordPoints).Dispose();
                    } else if (record.RecordPoints.HasBeenModified) {
                        UpdateRecordJoueur(record.RecordPoints).Dispose();
                    }
                }
                if (record.RecordRebonds != null) {
                    if (record.RecordRebonds.HasBeenAdded) {
                        InsererStatistiquesRecordJoueur(record.RecordRebonds).Dispose();
                    } else if (record.RecordRebonds.HasBeenModified) {
                        UpdateRecordJoueur(record.RecordRebonds).Dispose();
                    }
                }
                if (record.RecordRebondsDefensifs != null) {
                    if (record.RecordRebondsDefensifs.HasBeenAdded) {
                        InsererStatistiquesRecordJoueur(record.RecordRebondsDefensifs).Dispose();
                    } else if (record.RecordRebondsDefensifs.HasBeenModified) {
                        UpdateRecordJoueur(record.RecordRebondsDefensifs).Dispose();
                    }
                }
                if (record.RecordRebondsOffensifs != null) {
                    if (record.RecordRebondsOffensifs.HasBeenAdded) {
                        InsererStatistiquesRecordJoueur(record.RecordRebondsOffensifs).Dispose();
                    } else if (record.RecordRebondsOffensifs.HasBeenModified) {
                        UpdateRecordJoueur(record.RecordRebondsOffensifs).Dispose();
                    }
                }
                if (record.RecordTirsReussis != null) {
                    if (record.RecordTirsReussis.HasBeenAdded) {
                        InsererStatistiquesRecordJoueur(record.RecordTirsReussis).Dispose();
                    } else if (record.RecordTirsReussis.HasBeenModified) {
                        UpdateRecordJoueur(record.RecordTirsReussis).Dispose();
                    }
                }
                if (record.RecordTirsTentes != null) {
                    if (record.RecordTirsTentes.HasBeenAdded) {
                        InsererStatistiquesRecordJoueur(record.RecordTirsTentes).Dispose();
                    } else if (record.RecordTirsTentes.HasBeenModified) {
                        UpdateRecordJoueur(record.RecordTirsTentes).Dispose();
                    }
                }
            } catch (Exception ex) {
                // An exception here is logged and ends the walk, so slots after the failing one
                // are not written.
                Helper.Monitoring.Exception(ex, nomClasse + " > " + Helper.MethodInfoHelper.GetCurrentMethod("PersisterRecords"));
            }
        }
        /// <summary>
        /// InsererStatistiquesRecordJoueur
        /// </summary>
        /// <param name="stats"></param>
        /// <returns></returns>
        public static SQLiteCommand InsererStatistiquesRecordJoueur( StatistiquesRecordJoueur stats) {
            // The command is returned to the caller, who owns it and must dispose it. It stays
            // null if getting the connection or building the command throws.
            SQLiteCommand cmd = null;
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                cmd = new SQLiteCommand("INSERT INTO DYN_record_joueur " +
                    " (id_joueur, id_competition, id_phase, type, valeur, id_equipe, id_equipe_contre, date)"  +
                    "VALUES (@idJoueur, @idCompetition, @idPhase, @type, @valeur, @idEquipe, @id_Equipe_Contre, @date)", dbInfos.Item1);
                cmd.Prepare();

                // Bind the values
                cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32) { Value = stats.IdJoueur });
                cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32) { Value = stats.IdCompetition });
                cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32) { Value = stats.IdPhase });
                cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = stats.TypeRecord });
                // The value is bound as Int16, while the ids are bound as Int32.
                cmd.Parameters.Add(new SQLiteParameter("@valeur", DbType.Int16) { Value = stats.Valeur });
                cmd.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32) { Value = stats.IdEquipe });
                cmd.Parameters.Add(new SQLiteParameter("@id_Equipe_Contre", DbType.Int32) { Value = stats.IdEquipeContre });
                // The date is stored as the integer returned by
                // DateMetier.RechercherNombreSecondesDansLaDate, not as a date value.
                cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(stats.Date) });

                // An exception from execution is logged and the command is still returned, so the
                // return value does not tell success from failure.
                cmd.ExecuteNonQuery();

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }

            } catch (Exception ex) {
                Helper.Monitoring.Exception(ex, nomClasse + " > " + Helper.MethodInfoHelper.GetCurrentMethod("InsererStatistiquesRecordJoueur"));
            }
            return cmd;
        }
        /// <summary>
        /// UpdateRecordJoueur
        /// </summary>
        /// <param name="stats"></param>
        /// <returns></returns>
        public static SQLiteCommand UpdateRecordJoueur(StatistiquesRecordJoueur stats) {
            // Same ownership rule as the insert: the executed command is handed back for the
            // caller to dispose.
            SQLiteCommand cmd = null;
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only the value, teams and date change, and the four-column key in the WHERE
                // clause picks the row. When no row matches, nothing is written and SQLite raises
                // no error.
                cmd = new SQLiteCommand("UPDATE DYN_record_joueur " +
                    "SET valeur=@valeur, id_equipe=@idEquipe, id_equipe_contre=@id_Equipe_Contre, date=@date " +
                    " WHERE id_joueur=@idJoueur AND id_competition=@idCompetition AND id_phase=@idPhase AND type=@type", dbInfos.Item1);
                cmd.Prepare();

                // Bind the values
                cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32) { Value = stats.IdJoueur });
                cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32) { Value = stats.IdCompetition });
                cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32) { Value = stats.IdPhase });
                cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = stats.TypeRecord });
                cmd.Parameters.Add(new SQLiteParameter("@valeur", DbType.Int16) { Value = stats.Valeur });
                cmd.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32) { Value = stats.IdEquipe });
                cmd.Parameters.Add(new SQLiteParameter("@id_Equipe_Contre", DbType.Int32) { Value = stats.IdEquipeContre });
                cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(stats.Date) });
                
                cmd.ExecuteNonQuery();

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }

            } catch (Exception ex) {
                Helper.Monitoring.Exception(ex, nomClasse + " > " + Helper.MethodInfoHelper.GetCurrentMethod("UpdateRecordJoueur"));
            }
            return cmd;
        }
        /// <summary>
        /// SupprimerRecord
        /// </summary>
        /// <param name="stats"></param>
        public static void SupprimerRecord(StatistiquesRecordJoueur stats) {
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Removes the row for the full key, and a missing row leaves the table unchanged
                // without error.
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_record_joueur WHERE id_joueur = @idJoueur AND id_competition = @idCompetition AND id_phase = @idPhase AND type = @type", dbInfos.Item1)) {
                    cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32) { Value = stats.IdJoueur });
                    cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32) { Value = stats.IdCompetition });
                    cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32) { Value = stats.IdPhase });
                    // Here the type is cast to int and bound as Int32.
                    cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Int32) { Value = (int)stats.TypeRecord });
                    cmd.ExecuteNonQuery();
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception ex) {
                Helper.Monitoring.Exception(ex, nomClasse + " > " + Helper.MethodInfoHelper.GetCurrentMethod("SupprimerRecord"));
            }
        }

        /// <summary>
        /// SupprimerTousLesRecords
        /// </summary>        
        public static void SupprimerTousLesRecords()
        {
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Deletes every row of the table, with no filter.
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_record_joueur", dbInfos.Item1))
                {
                    cmd.ExecuteNonQuery();
                }

                if (dbInfos.Item2)
                {
                    dbInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, nomClasse + " > " + Helper.MethodInfoHelper.GetCurrentMethod("SupprimerTousLesRecords"));
            }
        }

        /// <summary>
        /// Prefix for the log messages written by every catch block, joined with the name of the
        /// method that failed.
        /// </summary>
        private static string nomClasse = "StatistiquesRecordJoueur_DAO";
    }
}
