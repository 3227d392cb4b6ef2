/*
 * Reads and maintains the match calendar stored in SQLite. It lists matches by competition, phase,
 * journe, team or date range, finds a team's next or same-day match, deletes old non-archived
 * rows, and counts a team's matches, wins, defeats and highest journe. Each method that queries
 * takes the current connection from Connexion_Bdd and runs one parameterised command. It then
 * builds a CalendrierMatch per row (paired with a ResultatMatch in one case) or reads a scalar,
 * and closes the connection only when the second item of DatabaseInfos is true. Dates are compared
 * as second counts from DateMetier.RechercherNombreSecondesDansLaDate, bound as Int32. Exceptions
 * raised in the query are passed to Monitoring.Exception with a label naming the method, and the
 * default built so far is returned: a list, null, false or 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibCONSTANTES;
using LibMETIER.Calendrier;
using LibMETIER.Dates;
using LibMETIER.Matchs;
using LibTRANSVERSE.Helper;

namespace LibDAO.Calendriers
{
    public partial class Calendrier_DAO
    {
        // retourne le calendrier des match d'une comptétition
        public static List<TupleGameAndResult> RechercherMatchSelonCompetition(int id_competition, int id_phase, Byte archive)
        {
            // Filled row by row, so if reading fails midway the caller still gets the matches read
            // before the failure.
            var list = new List<TupleGameAndResult>();

            try
            {

                // Item1 is the connection the command runs on; Item2 decides at the end whether
                // this method closes it, and when it is false the connection stays open after the
                // call.
                DatabaseInfos di = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // The comma-plus-ON form is an inner join in SQLite, so only calendar rows that
                // already have a DYN_resultat row come back. Both tables' columns sit in one row,
                // which is why one reader feeds both constructors below.
                using (var cmd = new SQLiteCommand(" SELECT * FROM DYN_calendrier, DYN_resultat ON DYN_resultat.id_match=DYN_calendrier.match_id " +
                        " WHERE archives=@archives " +
                        " AND competition_id=@id_competition AND id_phase=@phase", di.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    // Compared by equality with the archives column; RechercherMatchNonArchives
                    // and the delete below use 0.
                    cmd.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = archive });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // CalendrierMatch and ResultatMatch each read their own columns from
                            // the current row of the shared reader.
                            list.Add(new TupleGameAndResult(new LibMETIER.Calendrier.CalendrierMatch(reader), new ResultatMatch(reader)));
                        }
                        reader.Close();
                    }
                }
                if (di.Item2) di.Item1.Close();
            }
            catch (Exception ex)
            {
                string fromroutine = @"Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherMatchSelonCompetition").ToString();
                Monitoring.Exception(ex, fromroutine);
            }
            return list;
        }

        // retourne le calendrier des match d'une equipe
        public static List<CalendrierMatch> RechercherMatchSelonPlageEquipe(DateTime d1, DateTime d2, int id_equipe)
        {
            var list = new List<CalendrierMatch>();
            try
            {
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

                // Half-open range: a match exactly at d1 is included, one exactly at d2 is not, so
                // two ranges sharing a boundary never return the same match twice.
                using (var cmd = new SQLiteCommand(@"SELECT DYN_calendrier.*
                                                    FROM DYN_calendrier
                                                    WHERE date >= @date1 
                                                    AND date < @date2 
                                                    AND (equipe_home=@ide OR equipe_away = @ide2)", di.Item1))
                {
                    cmd.Prepare();
                    // The same team id is bound under two names, one for each side of the OR.
                    cmd.Parameters.Add(new SQLiteParameter("@ide", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@ide2", DbType.Int32) { Value = id_equipe });
                    // Both bounds go through the same seconds conversion used for the stored date
                    // column, so the comparison is in that unit.
                    cmd.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(d1) });
                    cmd.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(d2) });
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            list.Add(new CalendrierMatch(reader));
                        }
                        reader.Close();
                    }
                }
                if (di.Item2) di.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, @"Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherMatchSelonPlageEquipe").ToString());
            }
            return list;
        }

        // retourne les matchs d'une competion d'un type d'un championnat
        public static List<CalendrierMatch> RechercherMatchParChampionnatType(int idl, int id_phase, int journee, byte archives)
        {
            var list = new List<CalendrierMatch>();
            try
            {
                DatabaseInfos di = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // Every key is matched by equality, so only rows of one competition, one phase,
                // one archive flag and one journe value come back, in the order SQLite reads them.
                using (var cmd = new SQLiteCommand(" SELECT DYN_calendrier.* FROM DYN_calendrier " +
                        " WHERE competition_id = @cid AND id_phase = @type AND archives = @archives AND journe = @journee", di.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = archives });
                    // Convert.ToInt16 throws OverflowException when journee is outside
                    // -32768..32767; that is caught below, logged, and an empty list is returned.
                    cmd.Parameters.Add(new SQLiteParameter("@journee", DbType.Int16) { Value = Convert.ToInt16(journee) });
                    // @type carries id_phase.
                    cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Int32) { Value = id_phase });

                    cmd.Parameters.Add(new SQLiteParameter("@cid", DbType.Int32) { Value = idl });
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            list.Add(new CalendrierMatch(reader));
                        }
                        reader.Close();
                    }
                }
                if (di.Item2) di.Item1.Close();
            }
            catch (Exception ex)
            {
                string fromroutine = @"Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherMatchParChampionnatType").ToString();
                Monitoring.Exception(ex, fromroutine);
            }
            return list;
        }

        //: retourne les match non archives
        public static List<CalendrierMatch> RechercherMatchNonArchives(DateTime dateTime)
        {
            // Built before the try so the catch block can use it.
            var method = @"Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherMatchNonArchives").ToString();
            var list = new List<CalendrierMatch>();
            try
            {
                DatabaseInfos di = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                // Strictly before dateTime with archives = 0, which are the same conditions as the
                // DELETE in SupprimerTousLesMatchsAnterieurs. If nothing changes in between,
                // calling this first with the same dateTime lists the rows that the delete would
                // remove.
                using (var cmd = new SQLiteCommand(@"SELECT DYN_calendrier.* FROM DYN_calendrier 
WHERE DYN_calendrier.[date] < @date AND archives = @archives", di.Item1))
                {
                    cmd.Prepare();
                    // Fixed at 0, so rows with any other archives value are never returned.
                    cmd.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)0 });
                    cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32)
                    {
                        Value = DateMetier.RechercherNombreSecondesDansLaDate(dateTime)
                    });
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            list.Add(new CalendrierMatch(reader));
                        }
                        reader.Close();
                    }
                }
                if (di.Item2) di.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, method);
            }
            return list;
        }

        //: supprimer tous les matchs non archives anterieurs a une date
        public static List<CalendrierMatch> SupprimerTousLesMatchsAnterieurs(DateTime dateTime)
        {
            var method = @"Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("SupprimerTousLesMatchsAnterieurs").ToString();
            // Never filled, so the caller receives an empty list whether zero or many rows were
            // deleted, and also when the delete failed.
            var list = new List<CalendrierMatch>();
            try
            {
                DatabaseInfos di = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                // Removes every calendar row dated strictly before dateTime with archives = 0;
                // rows at or after dateTime and rows with another archives value stay, and
                // DYN_resultat is not touched by this statement.
                using (var cmd = new SQLiteCommand(@"DELETE FROM DYN_calendrier WHERE DYN_calendrier.[date] < @date AND archives = @archives", di.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)0 });
                    cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateTime) });
                    // The affected-row count returned here is discarded.
                    cmd.ExecuteNonQuery();
                }
                if (di.Item2) di.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, method);
            }
            return list;
        }

        // Recherche les matchs venir d'une equipes
        public List<CalendrierMatch> RechercherMatchAVenirEquipe(DateTime date, int idt)
        {
            var list = new List<CalendrierMatch>();
            // Team id 0 skips the query and yields an empty list; any other id, negative included,
            // is queried.
            if (idt != 0)
            {
                try
                {
                    DatabaseInfos di = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                    // Inclusive lower bound, no upper bound and no ORDER BY, so rows come in
                    // SQLite's read order, and rows that have a DYN_resultat entry still appear if
                    // dated at or after date.
                    using (var cmd = new SQLiteCommand(@"SELECT DYN_calendrier.* FROM DYN_calendrier 
WHERE (equipe_away = @id1 OR equipe_home = @id2) AND DYN_calendrier.[date] >= @date ", di.Item1))
                    {
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id1", DbType.Int32) { Value = idt });
                        cmd.Parameters.Add(new SQLiteParameter("@id2", DbType.Int32) { Value = idt });
                        cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date) });
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                list.Add(new CalendrierMatch(reader));
                            }
                            reader.Close();
                        }
                    }
                    if (di.Item2) di.Item1.Close();
                }
                catch (Exception ex)
                {
                    // Uses the runtime type name rather than a fixed prefix, and appends the team
                    // id to the label.
                    string fromroutine = GetType() + @" > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherMatchAVenirEquipe").ToString() + " equipe :" + idt;
                    Monitoring.Exception(ex, fromroutine);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the earliest match of the team at or after date, or null when the id is 0,
        /// nothing matches or the query fails. Unlike RechercherLeProchainMatchDeLaCompetition,
        /// rows with a DYN_resultat entry are not excluded; ties on the same date follow SQLite's
        /// order.
        /// </summary>
        public static CalendrierMatch RechercherProchainMatchEquipe(int id_equipe, DateTime date)
        {
            CalendrierMatch match = null;
            if (id_equipe != 0)
            {
                try
                {
                    DatabaseInfos di = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                    using (
                        var cmd =
                            new SQLiteCommand(
                                @"SELECT DYN_calendrier.* FROM DYN_calendrier 
WHERE (equipe_away = @id1 OR equipe_home = @id2) AND DYN_calendrier.[date] >= @date ORDER BY DYN_calendrier.[date] ASC LIMIT 1", di.Item1))
                    {
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id1", DbType.Int32) { Value = id_equipe });
                        cmd.Parameters.Add(new SQLiteParameter("@id2", DbType.Int32) { Value = id_equipe });
                        cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date) });
                        using (var reader = cmd.ExecuteReader())
                        {
                            // With LIMIT 1 this loop assigns at most once.
                            while (reader.Read())
                                match = new CalendrierMatch(reader);
                            reader.Close();
                        }
                    }
                    if (di.Item2) di.Item1.Close();
                }
                catch (Exception ex)
                {
                    Monitoring.Exception(ex, @"Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherProchainMatchEquipe"));
                }
            }
            return match;
        }

        // le prochain match d'une equipe dans une competition
        public static CalendrierMatch RechercherLeProchainMatchDeLaCompetition(int id_competition, int pays_id, byte type_competition, int id_equipe)
        {
            // Stays null when no row fits or when the query fails; id_equipe is not checked for 0
            // here, so 0 simply runs the query.
            CalendrierMatch match = null;
            try
            {
                DatabaseInfos di = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // No date filter: the result is the earliest row with no DYN_resultat entry, so
                // one dated in the past is returned before future ones. Competition, type and
                // country must all match as well.
                using (
                    var cmd =
                        new SQLiteCommand(@"SELECT DYN_calendrier.* 
FROM DYN_calendrier 
WHERE (equipe_away = @id1 OR equipe_home = @id2) 
AND competition_id=@id_competition 
AND type_competition=@type_competition 
AND pays_id=@pays_id 
AND DYN_calendrier.match_id NOT IN (SELECT id_match FROM DYN_resultat) 
ORDER BY date ASC LIMIT 1", di.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id1", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id2", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@pays_id", DbType.Int32) { Value = pays_id });
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@type_competition", DbType.Byte) { Value = type_competition });
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                            match = new CalendrierMatch(reader);
                        reader.Close();
                    }
                }
                if (di.Item2) di.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, @"Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLeProchainMatchDeLaCompetition"));
            }
            return match;
        }

        public static List<CalendrierMatch> RechercherLesProchainsMatchsDesEquipes(List<int> _equipes)
        {
            var alist = new List<CalendrierMatch>();
            try
            {
                // Mutates the caller's list: zero ids are removed in place, so the caller sees the
                // shorter list afterwards. A null list throws here, is logged, and an empty list
                // is returned.
                _equipes.RemoveAll(o => o == 0);
                // If the list was empty or held only zeros, no query runs and an empty list is
                // returned.
                if (_equipes.Count > 0)
                {
                    var di = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                    // Builds one placeholder per id so the ids are bound rather than pasted into
                    // the SQL. For ids [5, 0, 9], RemoveAll leaves [5, 9], this gives " IN (@e0,
                    // @e1)", and the loop below binds @e0 = 5 and @e1 = 9.
                    string inss = " IN (";
                    for (int i = 0; i < _equipes.Count; i++)
                    {
                        if (i > 0) inss += ", ";
                        inss += "@e" + i;
                    }
                    inss += ")";
                    // The same IN list is used for both sides, so each named parameter appears
                    // twice in the SQL but is bound once. The OR is tested per row, so a match
                    // between two listed teams comes back once; rows without a result are
                    // returned, earliest first.
                    using (var cmd =
                            new SQLiteCommand(@"SELECT DYN_calendrier.* 
FROM DYN_calendrier 
WHERE (equipe_away " + inss + " OR equipe_home " + inss + @") 
AND DYN_calendrier.match_id NOT IN (SELECT id_match FROM DYN_resultat) 
ORDER BY date ASC", di.Item1))
                    {
                        cmd.Prepare();
                        // Index i must line up with the i used when building inss; both loops read
                        // the same list after RemoveAll.
                        for (int i = 0; i < _equipes.Count; i++)
                            cmd.Parameters.Add(new SQLiteParameter("@e" + i, DbType.Int32) { Value = _equipes[i] });
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                alist.Add(new CalendrierMatch(reader));
                            }
                            reader.Close();
                        }
                    }
                    if (di.Item2) di.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, @"Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesProchainsMatchsDesEquipes"));
            }
            return alist;
        }

        // recherche si un match est prevu aujourd'hui pour l'equipe"
        public bool IsMatchEnFctDuJour(DateTime date, int idt)
        {
            bool valus = false;
            // Unlike the lookups that test != 0, any id of 0 or below returns false without a
            // query.
            if (idt > 0)
            {
                try
                {
                    DatabaseInfos di = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                    // Covers date's calendar day from 00:00:00 to 23:59:59 with both ends
                    // inclusive, so the time part of date is ignored: 08:00 and 18:30 on the same
                    // day give the same bounds.
                    using (var cmd = new SQLiteCommand(@"SELECT COUNT(*) FROM DYN_calendrier 
WHERE (equipe_home = @id1 OR equipe_away = @id2) 
AND DYN_calendrier.[date] >= @date1 AND DYN_calendrier.[date] <= @date2", di.Item1))
                    {
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id1", DbType.Int32) { Value = idt });
                        cmd.Parameters.Add(new SQLiteParameter("@id2", DbType.Int32) { Value = idt });
                        cmd.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(date.Year, date.Month, date.Day, 0, 0, 0)) });
                        cmd.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(date.Year, date.Month, date.Day, 23, 59, 59)) });
                        // Any count of one or more means the team has a match that day.
                        valus = Convert.ToInt32(cmd.ExecuteScalar()) >= 1;
                    }
                    if (di.Item2) di.Item1.Close();
                }
                catch (Exception ex)
                {
                    string fromroutine = GetType() + @" > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("IsMatchEnFctDuJour").ToString();
                    Monitoring.Exception(ex, fromroutine);
                }
            }
            return valus;
        }

        // retourne le match en fct du jour
        public CalendrierMatch MatchEnFctDuJour(DateTime date, int idt)
        {
            CalendrierMatch match = null;
            if (idt > 0)
            {
                try
                {
                    DatabaseInfos di = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                    // Same day window as IsMatchEnFctDuJour, with no ORDER BY.
                    using (var cmd = new SQLiteCommand(@"SELECT DYN_calendrier.* 
FROM DYN_calendrier 
WHERE (equipe_home = @id1 OR equipe_away = @id2) 
AND DYN_calendrier.[date] >= @date1 AND DYN_calendrier.[date] <= @date2", di.Item1))
                    {
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id1", DbType.Int32) { Value = idt });
                        cmd.Parameters.Add(new SQLiteParameter("@id2", DbType.Int32) { Value = idt });
                        cmd.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(date.Year, date.Month, date.Day, 0, 0, 0)) });
                        cmd.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(date.Year, date.Month, date.Day, 23, 59, 59)) });
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Each row overwrites match, so with two matches on the same day
                                // the last row SQLite returns wins; with none, match stays null.
                                match = new CalendrierMatch(reader);
                            }
                            reader.Close();
                        }
                    }
                    if (di.Item2) di.Item1.Close();
                }
                catch (Exception ex)
                {
                    string fromroutine = GetType() + @" > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("MatchEnFctDuJour").ToString();
                    Monitoring.Exception(ex, fromroutine);
                }
            }
            return match;
        }

        // Retourn le nbr de match joués par l'equipe"
        public static int RechercherLeNombreDeMatchsJouesParLEquipe(int id_competition, int id_equipe)
        {
            int nbr = 0;
            try
            {
                var di = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // The inner query groups the team's DYN_stat rows by match_id, giving one row per
                // match, and the outer COUNT counts those groups. For example, 3 stat rows for
                // match 10 and 2 for match 11 give two groups, so the result is 2. A match counts
                // only if the team has at least one DYN_stat row for it, whatever DYN_resultat
                // holds.
                using (var cmd = new SQLiteCommand(@"Select Count(*) From
(SELECT COUNT(*) FROM DYN_stat WHERE id_equipe=@id_equipe AND match_id IN (SELECT match_id FROM DYN_calendrier WHERE competition_id=@id_competition) GROUP BY match_id)", di.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    nbr = Convert.ToInt32(cmd.ExecuteScalar());
                }
                if (di.Item2) di.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, @"Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDeMatchsJouesParLEquipe"));
            }
            return nbr;
        }

        // Retourne le nbr de victoire de l'equipe dans la comp
        public static int RechercherNombreDeVictoiresDeLEquipeDansLaCompetition(int id_equipe, int id_competition, short annee_debut)
        {
            int nbr = 0;
            try
            {
                // Ids of 0 or below return 0 without a query.
                if (id_equipe > 0)
                {
                    var di = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                    // The window runs from 1 July of annee_debut to 1 July of the next year. For a
                    // year outside 1..9999, new DateTime throws ArgumentOutOfRangeException, which
                    // is caught and logged, and 0 is returned.
                    DateTime dat = new DateTime(annee_debut, 7, 1);
                    DateTime dat2 = dat.AddYears(1);
                    // The inner join means only rows with a stored score count. A win is home with
                    // home_score above away_score, or away with home_score below it; equal scores
                    // count here and in the defeat count for neither. Both bounds are inclusive,
                    // so a match at midnight on the closing 1 July also falls in the next season's
                    // window.
                    using (var cmd = new SQLiteCommand(@"SELECT COUNT(*) 
 FROM DYN_calendrier, DYN_resultat ON DYN_resultat.id_match=DYN_calendrier.match_id 
 WHERE ((equipe_home = @id1 AND home_score > away_score) OR (equipe_away = @id2 
 AND home_score < away_score)) AND DYN_calendrier.[date] >= @date1 
 AND DYN_calendrier.[date] <= @date2 
 AND competition_id=@idcompetition", di.Item1))
                    {
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id1", DbType.Int32) { Value = id_equipe });
                        cmd.Parameters.Add(new SQLiteParameter("@id2", DbType.Int32) { Value = id_equipe });
                        cmd.Parameters.Add(new SQLiteParameter("@idcompetition", DbType.Int32) { Value = id_competition });
                        // dat is already at midnight, so rebuilding it with 0:0:0 gives the same
                        // instant.
                        cmd.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(dat.Year, dat.Month, dat.Day, 0, 0, 0)) });
                        cmd.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(dat2.Year, dat2.Month, dat2.Day, 0, 0, 0)) });
                        nbr = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                    if (di.Item2) di.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, @"Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherNombreDeVictoiresDeLEquipeDansLaCompetition"));
            }
            return nbr;
        }

        // Retourne le nbr de defaites de l'equipe dans la comp
        public static int RechercherNombreDeDefaitesDeLEquipeDansLaCompetition(int id_equipe, int id_competition, short annee_debut)
        {
            int nbr = 0;
            try
            {
                if (id_equipe > 0)
                {
                    var di = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                    DateTime dat = new DateTime(annee_debut, 7, 1);
                    DateTime dat2 = dat.AddYears(1);
                    // Same join and same inclusive window as the victory count, with the two score
                    // comparisons reversed, so equal scores are again excluded.
                    using (var cmd = new SQLiteCommand(@"SELECT COUNT(*) 
 FROM DYN_calendrier, DYN_resultat ON DYN_resultat.id_match=DYN_calendrier.match_id 
 WHERE ((equipe_home = @id1 AND home_score < away_score) OR (equipe_away = @id2 
 AND home_score > away_score)) 
 AND DYN_calendrier.[date] >= @date1 
 AND DYN_calendrier.[date] <= @date2 
 AND competition_id=@idcompetition", di.Item1))
                    {
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id1", DbType.Int32) { Value = id_equipe });
                        cmd.Parameters.Add(new SQLiteParameter("@id2", DbType.Int32) { Value = id_equipe });
                        cmd.Parameters.Add(new SQLiteParameter("@idcompetition", DbType.Int32) { Value = id_competition });
                        cmd.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(dat.Year, dat.Month, dat.Day, 0, 0, 0)) });
                        cmd.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(dat2.Year, dat2.Month, dat2.Day, 0, 0, 0)) });
                        nbr = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                    if (di.Item2) di.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, @"Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherNombreDeDefaitesDeLEquipeDansLaCompetition"));
            }
            return nbr;
        }

        // retourne le nb de journée jouées"
        public static int RechercherJourneeMaxDUnChampionnat(int id_competition, int id_phase, short annee)
        {
            int nbrj = 0;
            try
            {
                DatabaseInfos di = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // Same 1 July window as the victory and defeat counts, but here the upper bound is
                // exclusive (date < @date2).
                DateTime dat = new DateTime(annee, 7, 1);
                DateTime dat2 = dat.AddYears(1);
                // Takes the highest journe among matching rows with no join to results, so
                // scheduled rows without a score count too.
                using (var cmd = new SQLiteCommand(@"SELECT journe AS nbr FROM DYN_calendrier WHERE " +
                                                    " competition_id=@id_competition AND id_phase=@id_phase AND date>=@date1 AND date<@date2  ORDER BY journe DESC LIMIT 1", di.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_phase", DbType.Int32) { Value = id_phase });
                    cmd.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(dat.Year, dat.Month, dat.Day, 0, 0, 0)) });
                    cmd.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(dat2.Year, dat2.Month, dat2.Day, 0, 0, 0)) });
                    // With no matching row, ExecuteScalar returns null and Convert.ToInt32(null)
                    // yields 0. A NULL journe comes back as DBNull, whose conversion throws; that
                    // is caught, leaving 0.
                    nbrj = Convert.ToInt32(cmd.ExecuteScalar());
                }
                if (di.Item2) di.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, @"Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherJourneeMaxDUnChampionnat"));
            }
            return nbrj;
        }


    }
}
