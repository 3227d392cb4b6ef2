/*
 * Reads, writes and deletes rows of DYN_record_competition, and ranks rows of
 * DYN_statistiques_archives_joueur within one competition. Every method gets its connection from
 * Connexion_Bdd.getCurrentSQLiteConnection, runs one statement, and closes the connection only
 * when the returned Item2 flag is set. Every exception is caught and passed to
 * Monitoring.Exception with the class and method name. Callers then get back whatever had been
 * built before the failure: a partial or empty list, a partial or empty dictionary, or a command
 * that may be null. Reads build one object per row through a constructor that takes the reader.
 * Writes bind named parameters, and every date goes through
 * DateMetier.RechercherNombreSecondesDansLaDate, so inserts, updates and deletes all compare the
 * same seconds value.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibTRANSVERSE.Helper;
using System.Data;
using LibMETIER.Dates;
using LibMETIER.Statistiques;

namespace LibDAO.Statistiques
{
    /// <summary>
    /// Data access for DYN_record_competition, the single-match records held per competition, phase
    /// and record type. It also ranks archived player statistics.
    /// </summary>
    public class Records_Competitions_DAO
    {
        /// <summary>
        /// Prefix for log entries: each catch joins it with " &gt; " to the name returned by
        /// MethodInfoHelper.GetCurrentMethod.
        /// </summary>
        private const string nomClasse = "Records_Competitions_DAO";

        /// <summary>
        /// Renvoi la liste de tous les records d'une compétition et d'une phase pour les types de records passés en paramètre.
        /// </summary>
        /// <param name="recordsAPrendre">Type de records sur lesquels on fait la recherche</param>
        public static List<StatistiquesRecordJoueur> RechercherTousLesRecordsDUneCompetitionSurUnMatch(int id_competition, int id_phase, Byte[] recordsAPrendre = null)
        {
            // Declared outside the try, so it is returned even when the query fails. If the
            // failure comes while rows are being read, the records read so far are returned.
            List<StatistiquesRecordJoueur> lstRecords = new List<StatistiquesRecordJoueur>();

            try
            {
                var dbCurrentConnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // Stays empty when recordsAPrendre is null, so no type condition is added and
                // records of every type are returned.
                string typeRecordsRecherches = String.Empty;
                if (recordsAPrendre != null)
                {
                    // The byte values are written into the SQL as numbers. For types {1, 5} this
                    // gives " AND type IN (1,5) ".
                    typeRecordsRecherches = " AND type IN (";
                    // A comma goes before every value except the first, so the list never has a
                    // leading or trailing comma.
                    for (int i = 0; i < recordsAPrendre.Length; i++)
                    {
                        if (i > 0)
                        {
                            typeRecordsRecherches += ",";
                        }
                        // Concatenating a byte appends its decimal digits, which is why the values
                        // can go straight into the SQL text.
                        typeRecordsRecherches += recordsAPrendre[i];
                    }
                    typeRecordsRecherches += ") ";
                }

                // Both ids are ints, concatenated as digits. With phase 3, competition 7 and types
                // {1, 5}, the text ends "WHERE id_phase=3 AND id_competition=7 AND type IN (1,5)
                // ". The leading space of the type filter keeps it apart from the competition id.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_record_competition " +
                    " WHERE id_phase="+ id_phase + " AND id_competition="+ id_competition + typeRecordsRecherches, dbCurrentConnexion.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The StatistiquesRecordJoueur constructor maps the columns. With no
                            // ORDER BY, rows come in whatever order SQLite returns them.
                            lstRecords.Add(new StatistiquesRecordJoueur(reader));
                        }
                        reader.Close();
                    }
                }

                // Reached only when the query succeeded; the catch below does not close the
                // connection.
                if (dbCurrentConnexion.Item2)
                    dbCurrentConnexion.Item1.Close();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so an empty list can mean either no
                // matching record or a failed query.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesRecordsDUneCompetitionSurUnMatch"));
            }
            return lstRecords;
        }

        /// <summary>
        /// Renvoi la liste de tous les records.
        /// </summary>
        public static List<StatistiquesRecordJoueur> RechercherTousLesRecordsSurUnMatch()
        {
            // Same contract as the filtered search: empty on early failure, partial if reading
            // stops midway.
            List<StatistiquesRecordJoueur> lstRecords = new List<StatistiquesRecordJoueur>();

            try
            {
                var dbCurrentConnexion = Connexion_Bdd.getCurrentSQLiteConnection();

                // No WHERE clause, so the list mixes records of every competition, phase and type.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_record_competition ", dbCurrentConnexion.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            lstRecords.Add(new StatistiquesRecordJoueur(reader));
                        }
                        reader.Close();
                    }
                }

                if (dbCurrentConnexion.Item2)
                    dbCurrentConnexion.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesRecordsSurUnMatch"));
            }
            return lstRecords;
        }

        /// <summary>
        /// Renvoi la liste de tous les records d'une compétition pour les types de records passés en paramètre.
        /// </summary>
        /// <param name="recordsAPrendre">Type de records sur lesquels on fait la recherche</param>
        public static List<StatistiquesRecordJoueur> RechercherTousLesRecordsDUneCompetitionSurUnMatch(int id_competition, Byte[] recordsAPrendre = null)
        {
            // Overload without a phase, returning the competition's records across all phases. A
            // call with only the id, or with a byte array or null as second argument, resolves
            // here. A call with an int second argument goes to the phase overload.
            List<StatistiquesRecordJoueur> lstRecords = new List<StatistiquesRecordJoueur>();

            try
            {
                var dbCurrentConnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                string typeRecordsRecherches = String.Empty;
                if (recordsAPrendre != null)
                {
                    // Built the same way as in the phase overload; types {2} give " AND type IN
                    // (2) ".
                    typeRecordsRecherches = " AND type IN (";
                    for (int i = 0; i < recordsAPrendre.Length; i++)
                    {
                        if (i > 0)
                        {
                            typeRecordsRecherches += ",";
                        }
                        typeRecordsRecherches += recordsAPrendre[i];
                    }
                    typeRecordsRecherches += ") ";
                }

                // With competition 7 and recordsAPrendre null, the command text is "SELECT * FROM
                // DYN_record_competition  WHERE id_competition=7".
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_record_competition " +
                    " WHERE id_competition=" + id_competition + typeRecordsRecherches, dbCurrentConnexion.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            lstRecords.Add(new StatistiquesRecordJoueur(reader));
                        }
                        reader.Close();
                    }
                }

                if (dbCurrentConnexion.Item2)
                    dbCurrentConnexion.Item1.Close();
            }
            catch (Exception ex)
            {
                // Logged under the same method name as the phase overload, so a log line alone
                // does not show which overload was called.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesRecordsDUneCompetitionSurUnMatch"));
            }
            return lstRecords;
        }

        /// <summary>
        /// Groups every stored record by competition id. A competition with no record has no key in
        /// the dictionary.
        /// </summary>
        public static Dictionary<int, List<StatistiquesRecordJoueur>> RechercherLesRecordsSurUnMatchParCompetition()
        {
            // Keyed by IdCompetition; each inner list keeps the order in which its rows were read.
            Dictionary<int, List<StatistiquesRecordJoueur>> dico = new Dictionary<int, List<StatistiquesRecordJoueur>>();

            try
            {
                var dbCurrentConnexion = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_record_competition ", dbCurrentConnexion.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            StatistiquesRecordJoueur temp = new StatistiquesRecordJoueur(reader);
                            // The list for a competition is created the first time one of its
                            // records is read.
                            if (!dico.ContainsKey(temp.IdCompetition))
                                dico.Add(temp.IdCompetition, new List<StatistiquesRecordJoueur>());
                            // Runs for every row once the key exists, so a competition with three
                            // stored records ends up with a list of three.
                            dico[temp.IdCompetition].Add(temp);
                        }
                        reader.Close();
                    }
                }

                if (dbCurrentConnexion.Item2)
                    dbCurrentConnexion.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesRecordsSurUnMatchParCompetition"));
            }
            // If reading fails partway, the competitions read so far come back with the rows
            // collected up to that point.
            return dico;
        }

        /// <summary>
        /// Fonction de persistence des records
        /// </summary>
        public static void PersisterRecords(List<List<StatistiquesRecordJoueur>> recordsAInserer)
        {
            // A null recordsAInserer makes Count throw; the catch logs it and nothing is inserted.
            try
            {
                // Outer lists are handled in order, and each inner list record by record, so
                // insertion order follows the nesting.
                for (int d = 0; d < recordsAInserer.Count; d++)
                {
                    // Null inner lists are skipped, so callers may leave empty slots in the outer
                    // list.
                    if (recordsAInserer[d] != null)
                    {
                        // No transaction is opened here: each record is inserted by its own
                        // statement, so rows already written stay if a later one fails. If an
                        // insert fails before its command is created, null comes back, Dispose on
                        // it throws, and the catch ends the work for all remaining lists.
                        for (int i = 0; i < recordsAInserer[d].Count; i++)
                        {
                            // Insertion failures are already logged inside
                            // InsererStatistiquesRecordJoueur, which then returns the command
                            // anyway, so the loop goes on.
                            InsererStatistiquesRecordJoueur(recordsAInserer[d][i]).Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterRecords"));
            }
        }

        /// <summary>
        /// Fonction d'insertion d'un record
        /// </summary>
        public static SQLiteCommand InsererStatistiquesRecordJoueur(StatistiquesRecordJoueur stats)
        {
            // Null until built. A failure during the connection lookup or command construction
            // returns null, so any caller that disposes the result must allow for that.
            SQLiteCommand cmd = null;
            try
            {
                // Looked up again on every call, so PersisterRecords makes one connection lookup
                // per record.
                var dbCurrentConnexion = Connexion_Bdd.getCurrentSQLiteConnection();

                // Values are matched by parameter name, not by position. The order of the
                // Parameters.Add calls below does not matter, but each name must be spelled
                // exactly as here, including @id_Equipe_Contre.
                cmd = new SQLiteCommand("INSERT INTO DYN_record_competition " +
                                             " (id_joueur, id_competition, id_phase, type, valeur, id_equipe, id_equipe_contre, date)" +
                                            "VALUES (@idJoueur, @idCompetition, @idPhase, @type, @valeur, @idEquipe, @id_Equipe_Contre, @date)", dbCurrentConnexion.Item1);

                // Prepare is called before the parameters are added; their values are bound at
                // ExecuteNonQuery.
                cmd.Prepare();

                // The ids are bound as Int32 straight from the record object, with no check that
                // they refer to existing rows.
                cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32) { Value = stats.IdJoueur });
                cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32) { Value = stats.IdCompetition });
                cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32) { Value = stats.IdPhase });
                cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = stats.TypeRecord });
                // The value is bound as Int16, so a record value must fit in -32768..32767.
                cmd.Parameters.Add(new SQLiteParameter("@valeur", DbType.Int16) { Value = stats.Valeur });
                cmd.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32) { Value = stats.IdEquipe });
                cmd.Parameters.Add(new SQLiteParameter("@id_Equipe_Contre", DbType.Int32) { Value = stats.IdEquipeContre });
                // The date is stored as an Int32 count of seconds computed by
                // DateMetier.RechercherNombreSecondesDansLaDate. The delete methods compare
                // against this same conversion, so both must use it.
                cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(stats.Date) });

                // Inserts one row; the row count returned by ExecuteNonQuery is discarded.
                cmd.ExecuteNonQuery();

                if (dbCurrentConnexion.Item2)
                    dbCurrentConnexion.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererStatistiquesRecordJoueur"));
            }
            // Returned after it has already run. PersisterRecords disposes it at once; other
            // callers must do the same.
            return cmd;
        }

        /// <summary>
        /// Update d'un record joueur
        /// </summary>
        public static SQLiteCommand UpdateRecordJoueur(StatistiquesRecordJoueur stats)
        {
            // Same contract as the insert: null if the failure happens before the command is
            // built.
            SQLiteCommand command = null;
            try
            {
                var dbCurrentConnexion = Connexion_Bdd.getCurrentSQLiteConnection();

                // The row is found by player, competition, phase and type, and its value, both
                // teams and date are overwritten. If no row has that key, nothing changes and no
                // row is added, so a new record has to go through InsererStatistiquesRecordJoueur.
                command = new SQLiteCommand("UPDATE DYN_record_competition SET valeur=@valeur, id_equipe=@idEquipe, id_equipe_contre=@id_Equipe_Contre, date=@date " +
                    " WHERE id_joueur=@idJoueur AND id_competition=@idCompetition AND id_phase=@idPhase AND type=@type", dbCurrentConnexion.Item1);

                // Same preparation order as the insert command.
                command.Prepare();

                command.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32) { Value = stats.IdJoueur });
                command.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32) { Value = stats.IdCompetition });
                command.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32) { Value = stats.IdPhase });
                command.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = stats.TypeRecord });
                // Bound as Int16 as on insert, so the value must stay within -32768..32767.
                command.Parameters.Add(new SQLiteParameter("@valeur", DbType.Int16) { Value = stats.Valeur });
                command.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32) { Value = stats.IdEquipe });
                command.Parameters.Add(new SQLiteParameter("@id_Equipe_Contre", DbType.Int32) { Value = stats.IdEquipeContre });
                // Uses the insert's seconds conversion, so a later SupprimerRecord carrying this
                // record's date still finds the row.
                command.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(stats.Date) });

                // The affected-row count is discarded, so a caller cannot tell whether any row
                // matched.
                command.ExecuteNonQuery();

                if (dbCurrentConnexion.Item2)
                    dbCurrentConnexion.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateRecordJoueur"));
            }
            // Returned after execution; the caller owns it and must dispose it.
            return command;
        }

        /// <summary>
        /// Removes every player's record of one type in one competition and phase.
        /// </summary>
        public static void SupprimerRecords(int id_competition, int id_phase, Byte type_record)
        {
            try
            {
                var dbCurrentConnexion = Connexion_Bdd.getCurrentSQLiteConnection();

                // Matches every player and team for the given competition, phase and type;
                // typically used to clear one record category before new rows are written.
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_record_competition WHERE id_competition = @idCompetition " +
                    "AND id_phase = @idPhase " +
                    "AND type = @type", dbCurrentConnexion.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32) { Value = id_phase });
                    // The byte type is bound as Int32 here; SQLite compares integer values, so it
                    // matches rows written with the Byte binding.
                    cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Int32) { Value = type_record });

                    // Zero matching rows is not an error and nothing is logged.
                    cmd.ExecuteNonQuery();
                }

                if (dbCurrentConnexion.Item2)
                    dbCurrentConnexion.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerRecords"));
            }
        }

        /// <summary>
        /// Removes one record. The match covers player, competition, phase, team, type and date,
        /// but not the value or the opposing team.
        /// </summary>
        public static void SupprimerRecord(StatistiquesRecordJoueur stats)
        {
            try
            {
                var dbCurrentConnexion = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_record_competition WHERE id_joueur = @idJoueur AND id_competition = @idCompetition AND id_phase = @idPhase " +
                    "AND id_equipe=@idEquipe AND type = @type AND date=@date", dbCurrentConnexion.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32) { Value = stats.IdJoueur });
                    // Added in a different order than they appear in the SQL; named binding makes
                    // the order irrelevant.
                    cmd.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32) { Value = stats.IdEquipe });
                    cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32) { Value = stats.IdCompetition });
                    cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32) { Value = stats.IdPhase });
                    cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Int32) { Value = stats.TypeRecord });
                    // The date must convert to exactly the stored seconds value, otherwise no row
                    // is deleted.
                    cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(stats.Date) });

                    // If several rows share all six compared columns, every one of them is
                    // deleted.
                    cmd.ExecuteNonQuery();
                }

                if (dbCurrentConnexion.Item2)
                    dbCurrentConnexion.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerRecord"));
            }
        }

        /// <summary>
        /// Same delete as SupprimerRecord, but the command is executed and then returned, and the
        /// caller must dispose it.
        /// </summary>
        public static SQLiteCommand SupprimerRecordRequete(StatistiquesRecordJoueur stats)
        {
            SQLiteCommand cmd = null;
            try
            {
                var dbCurrentConnexion = Connexion_Bdd.getCurrentSQLiteConnection();

                cmd = new SQLiteCommand("DELETE FROM DYN_record_competition WHERE id_joueur = @idJoueur AND id_competition = @idCompetition AND id_phase = @idPhase " +
                    "AND id_equipe=@idEquipe AND type = @type AND date=@date", dbCurrentConnexion.Item1);

                cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32) { Value = stats.IdJoueur });
                cmd.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32) { Value = stats.IdEquipe });
                cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32) { Value = stats.IdCompetition });
                cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32) { Value = stats.IdPhase });
                cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Int32) { Value = stats.TypeRecord });
                cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(stats.Date) });

                // Runs the delete right away, so the returned command has already done its work
                // when the caller gets it.
                cmd.ExecuteNonQuery();

                if (dbCurrentConnexion.Item2)
                    dbCurrentConnexion.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerRecordRequete"));
            }
            // Null if the failure happened before the command was created.
            return cmd;
        }

        /// <summary>
        /// Empties DYN_record_competition for all competitions.
        /// </summary>
        public static void SupprimerTousLesRecords()
        {
            try
            {
                var dbCurrentConnexion = Connexion_Bdd.getCurrentSQLiteConnection();

                // No condition: every row of every competition, phase and type is removed.
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_record_competition", dbCurrentConnexion.Item1))
                {
                    cmd.ExecuteNonQuery();
                }

                if (dbCurrentConnexion.Item2)
                    dbCurrentConnexion.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerTousLesRecords"));
            }
        }

        /// <summary>
        /// Fonction d'initialisation des meilleures stats jouées sur une phase donnée.
        /// </summary>
        public static List<StatistiquesArchivesJoueur> RechercherLesRecordsDeLaCompetitionSurUnePhase(int id_competition, int phase, int nb_matchs, byte type_record, byte total_or_average)
        {
            // Same contract as the other reads: empty on early failure, partial if reading stops
            // midway.
            List<StatistiquesArchivesJoueur> lstRecords = new List<StatistiquesArchivesJoueur>();

            try
            {
                var dbCurrentConnexion = Connexion_Bdd.getCurrentSQLiteConnection();

                // Caps the result at the 20 highest values of the chosen expression.
                int limit = 20;
                // Holds the sort expression chosen by type_record, to be completed by the total or
                // per-game suffix.
                string order = string.Empty;
                // Extra WHERE condition; set only for the ratio types 50 to 52, empty otherwise.
                string equivalenceType = string.Empty;

                // A phase of 255 means every phase: no filter on id_phase is added.
                string rechPhase = (phase != 255) ? " AND id_phase=" + phase : "";

                // type_record picks the sort expression, 0 to 15 for counted stats and 50 to 52
                // for success ratios. Any other value leaves order empty, so the SQL ends with
                // "ORDER BY /match_joue)" or "ORDER BY )", fails, and an empty list is returned
                // after logging.
                switch (type_record)
                {
                    case 0:
                        // Every expression opens a parenthesis that is closed when the per-game or
                        // total suffix is added.
                        order = " (minutes";
                        break;
                    case 1:
                        order = " (points";
                        break;
                    case 2:
                        // Sorts on the sum of both rebound columns, so 4 defensive and 3 offensive
                        // rebounds rank as 7.
                        order = " ((reb_def+reb_off)";
                        break;
                    case 3:
                        order = " (reb_def";
                        break;
                    case 4:
                        order = " (reb_off";
                        break;
                    case 5:
                        order = " (passes";
                        break;
                    case 6:
                        order = " (interceptions";
                        break;
                    case 7:
                        order = " (contres";
                        break;
                    case 8:
                        order = " (tirs_reussis";
                        break;
                    case 9:
                        order = " (tirs_tentes";
                        break;
                    case 10:
                        order = " (troispts_reussis";
                        break;
                    case 11:
                        order = " (troispts_tentes";
                        break;
                    case 12:
                        order = " (lf_reussis";
                        break;
                    case 13:
                        order = " (lf_tentes";
                        break;
                    case 14:
                        order = " (balles_perdues";
                        break;
                    case 15:
                        order = " (evaluation";
                        break;
                    case 50:
                        // The CAST makes SQLite divide as real numbers: 7 made out of 10 attempts
                        // gives 0.7 instead of the integer result 0.
                        order = " ((CAST(tirs_reussis AS REAL)/tirs_tentes)";
                        // Ratio types exclude lines with no attempts so the division never has a
                        // zero divisor.
                        equivalenceType = " AND tirs_tentes > 0 ";
                        break;
                    case 51:
                        // Same ratio pattern as type 50, applied to three-point shots, with its
                        // own attempts guard.
                        order = " ((CAST(troispts_reussis AS REAL)/troispts_tentes)";
                        equivalenceType = " AND troispts_tentes > 0 ";
                        break;
                    case 52:
                        // Same ratio pattern, applied to free throws.
                        order = " ((CAST(lf_reussis AS REAL)/lf_tentes)";
                        equivalenceType = " AND lf_tentes > 0 ";
                        break;
                }
                // With type 1 and total_or_average 0 the sort becomes " (points*1.0/match_joue)".
                // With any other value it becomes " (points)".
                order += (total_or_average == 0) ? "*1.0/match_joue)" : ")";

                // Phase 2 adds " AND id_phase=2". With competition 4, nb_matchs 10, type 50 and
                // total_or_average 0, the sort is " ((CAST(tirs_reussis AS
                // REAL)/tirs_tentes)*1.0/match_joue)", so ratio types also get divided by
                // match_joue in per-game mode. With nb_matchs 0, rows with match_joue 0 can pass;
                // SQLite returns NULL for a division by zero, and NULLs sort last in DESC order.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_statistiques_archives_joueur " +
                    " WHERE id_competition=" + id_competition + " " + rechPhase + " " + equivalenceType + " AND match_joue>=" + nb_matchs +
                    "  ORDER BY " + order + " DESC LIMIT " + limit, dbCurrentConnexion.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each row becomes a StatistiquesArchivesJoueur, and the list keeps
                            // the ORDER BY ranking, best value first.
                            lstRecords.Add(new StatistiquesArchivesJoueur(reader));
                        }
                        reader.Close();
                    }
                }
                if (dbCurrentConnexion.Item2)
                    dbCurrentConnexion.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesRecordsDeLaCompetitionSurUnePhase"));
            }
            // At most 20 entries, or fewer when fewer players meet the minimum match count.
            return lstRecords;
        }
    }
}
