/*
 * Reads match-schedule rows from the DYN_calendrier table of the SQLite game database and returns
 * them as CalendrierMatch objects, competition ids, round numbers, winner ids or a boolean. Every
 * method follows the same sequence: get the current connection from Connexion_Bdd, run one SQL
 * command, map each row through the CalendrierMatch(SQLiteDataReader) constructor, and call
 * resetCurrentSQLiteConnection only when the returned DatabaseInfos has Item2 set. Dates are
 * compared as second counts produced by DateMetier.RechercherNombreSecondesDansLaDate. Any
 * exception is logged through Monitoring and swallowed, so callers get an empty list, null, 0 or
 * false instead of an exception. Most queries keep only rows whose archives flag is 0.
 */
using LibMETIER.Calendrier;
using System.Collections.Generic;
using LibMETIER.Dates;
using LibBDD;
using LibCONSTANTES.Calendriers;
using LibMETIER;
using System.Data.SQLite;
using System.Data;
using System;
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions;
using LibMETIER.Matchs;
using LibMETIER.Equipes;
using LibCONSTANTES.Competitions;

namespace LibDAO.Calendriers
{
    public partial class Calendrier_DAO
    {
        /// <summary>
        /// nom de la classe, pour les monitorings
        /// </summary>
        private const string nomClasse = "Calendrier_DAO";


        /// <summary>
        /// méthode permettant de récupérer tous les matchs de la saison non archivée
        /// </summary>
        /// <returns>la liste des matchs</returns>
        public static List<CalendrierMatch> RechercherTousLesMatchs()
        {
            // Created before the try so the caller always gets a list; if the query fails partway,
            // it holds whatever rows were read before the exception.
            List<CalendrierMatch> calendrier_matchs = new List<CalendrierMatch>();
            try
            {
                // Item1 is the SQLiteConnection used by the command; Item2 decides below whether
                // the connection is reset after use.
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand sqliteCommand = new SQLiteCommand("SELECT * FROM DYN_calendrier  WHERE archives = @archives", dbInfos.Item1))
                {
                    sqliteCommand.Prepare();
                    // archives is bound as the byte 0, so only rows of the current, non-archived
                    // season are returned.
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)0 });

                    using (SQLiteDataReader dataReader = sqliteCommand.ExecuteReader())
                    {
                        // Each row becomes one CalendrierMatch built straight from the reader, so
                        // the column set from SELECT * must match what that constructor reads.
                        while (dataReader.Read())
                        {
                            calendrier_matchs.Add(new CalendrierMatch(dataReader));
                        }
                        //Fermer les readers
                        dataReader.Close();
                    }

                }
                // The connection is reset only when Item2 is true; otherwise it stays open for the
                // next DAO call.
                if (dbInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();

            }
            catch (Exception ex)
            {
                // The exception is logged with the class and method name and is not rethrown, so a
                // database error looks like an empty calendar to the caller.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesMatchs").ToString());
            }
            return calendrier_matchs;
        }


        /// <summary>
        /// méthode pour déterminer dans quelle competition toutes nos équipes sont encore engagées
        /// </summary>
        /// <param name="idEquipes">id équipes à regarder</param>
        /// <returns>la tous les id des competitions où les équipes sont encore engagées</returns>
        public static List<int> DeterminerLesEquipesDansLesquellesNotreEquipeEstEngagee(List<int> idEquipes)
        {
            List<int> idCompetitions = new List<int>();
            try
            {
                // An empty idEquipes list skips the database entirely and returns an empty list,
                // which also avoids building an invalid "IN ()" clause.
                if (idEquipes.Count > 0)
                {
                    DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                    // Builds a literal SQL list from the ids, e.g. [3, 7] gives "(3,7)"; the same
                    // text is used for both the home and the away test.
                    string ids = "(";
                    for (int i = 0; i < idEquipes.Count; i++)
                    {
                        if (i > 0)
                            ids += ",";
                        ids += idEquipes[i];
                    }
                    ids += ")";
                    // Excludes friendly matches via TYPE_COMPETITION_AMICALE, keeps matches where
                    // any listed team plays home or away, and GROUP BY makes each competition id
                    // appear once even when it has many matches.
                    using (SQLiteCommand sqliteCommand = new SQLiteCommand("SELECT competition_id FROM DYN_calendrier  WHERE type_competition!=" + Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE + " AND (equipe_home IN " + ids + " OR equipe_away IN " + ids + ") AND archives = @archives  GROUP BY competition_id", dbInfos.Item1))
                    {
                        sqliteCommand.Prepare();
                        sqliteCommand.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)0 });

                        using (SQLiteDataReader dataReader = sqliteCommand.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                               // competition_id is converted with Convert.ToInt32, so the column
                               // can come back as any numeric type SQLite returns.
                               idCompetitions.Add(Convert.ToInt32(dataReader["competition_id"]));
                            }
                            //Fermer les readers
                            dataReader.Close();
                        }

                    }

                    if (dbInfos.Item2)
                        Connexion_Bdd.resetCurrentSQLiteConnection();

                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DeterminerLesEquipesDansLesquellesNotreEquipeEstEngagee").ToString());
            }
            // Empty when no id was given, no match was found or the query failed.
            return idCompetitions;
        }

        /// <summary>
        /// méthode permettant de récupérer tous les matchs d'une journée d'un type de competition pour un pays et 
        /// le bon sexe 
        /// </summary>
        public static List<CalendrierMatch> RechercherMatchsSelonTypeJourneePaysSexe(byte type_match, int pays_id, int nb_tour, byte sexe)
        {
            List<CalendrierMatch> calendrier_matchs = new List<CalendrierMatch>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Filters on five columns: competition type, archive flag, country, round (column
                // journe, fed from nb_tour) and groupe, which is compared with the sexe argument.
                using (SQLiteCommand sqliteCommand = new SQLiteCommand("SELECT * FROM DYN_calendrier " +
                    " WHERE type_competition=@type_coupe " +
                    " AND archives=@archives " +
                    " AND pays_id=@pays" +
                    " AND journe=@journee" +
                    " AND groupe=@sexe ", dbInfos.Item1))
                {
                    sqliteCommand.Prepare();
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@type_coupe", DbType.Byte) { Value = type_match });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)0 });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@pays", DbType.Int32) { Value = pays_id });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@journee", DbType.Int32) { Value = nb_tour });
                    // sexe is a byte and is matched against the groupe column, so callers must
                    // pass the value the calendar stores in groupe.
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = sexe });

                    using (SQLiteDataReader dataReader = sqliteCommand.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // All matches of that round are returned in the order SQLite yields
                            // them; no ORDER BY is applied.
                            calendrier_matchs.Add(new CalendrierMatch(dataReader));
                        }
                        //Fermer les readers
                        dataReader.Close();
                    }

                }
                if (dbInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();

            }
            catch (Exception ex)
            {
                // Logged and swallowed like the other methods; the caller gets the matches read so
                // far, or an empty list.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchsSelonTypeJourneePaysSexe"));
            }
            return calendrier_matchs;
        }

        /// <summary>
        /// permet de rechercher le dernier match d'une competition
        /// </summary>
        /// <param name="equipe">équipe que l'on recherche</param>
        /// <param name="competition">competition où l'on veut rechercher le dernier match</param>
        /// <returns>le dernier match</returns>
        public static CalendrierMatch RechercherLeDernierMatchJoueParLEquipeDansLaCompetition(Equipe equipe, Competition competition)
        {
            // Stays null when the team has no played match in the competition or when the query
            // fails.
            CalendrierMatch calMatch = null;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // A match counts as played when its match_id has a row in DYN_resultat; sorting by
                // date descending with LIMIT 1 keeps only the most recent played match of the
                // team, home or away.
                using (SQLiteCommand sqliteCommand = new SQLiteCommand("SELECT * FROM DYN_calendrier " +
                    " WHERE type_competition=@type_coupe " +
                    " AND archives=@archives " +
                    " AND pays_id=@pays" +
                    " AND competition_id=@competition" +
                    " AND (equipe_home=@idt1 OR equipe_away=@idt2) " +
                    " AND match_id IN (SELECT id_match FROM DYN_resultat) ORDER BY date DESC LIMIT 1", dbInfos.Item1))
                {
                    sqliteCommand.Prepare();
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@type_coupe", DbType.Byte) { Value = competition.TypeCompetition });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)0 });
                    // Country comes from competition.ChampionnatPays and type from
                    // competition.TypeCompetition, so the competition object must carry both, not
                    // only its Id.
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@pays", DbType.Int32) { Value = competition.ChampionnatPays });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@competition", DbType.Int32) { Value = competition.Id });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@idt1", DbType.Int32) { Value = equipe.IdEquipe });
                    // The same team id is bound twice because the query uses two parameter names,
                    // @idt1 for the home side and @idt2 for the away side.
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@idt2", DbType.Int32) { Value = equipe.IdEquipe });
                    using (SQLiteDataReader dataReader = sqliteCommand.ExecuteReader())
                    {
                        // At most one row exists because of LIMIT 1, so a single Read is enough.
                        if (dataReader.Read())
                        {
                            calMatch = new CalendrierMatch(dataReader);
                        }
                        //Fermer les readers
                        dataReader.Close();
                    }

                }
                if (dbInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeDernierMatchJoueParLEquipeDansLaCompetition"));
            }
            return calMatch;
        }

        /// <summary>
        /// permet de rechercher le prochain match d'une competition
        /// </summary>
        /// <param name="equipe">équipe que l'on recherche</param>
        /// <param name="competition">competition où l'on veut rechercher le prochain match</param>
        /// <returns>le prochain match</returns>
        public static CalendrierMatch RechercherLeProchainMatchDeLEquipeDansLaCompetition(Equipe equipe, Competition competition)
        {
            // Null means the team has no remaining match in this competition, or the query failed.
            CalendrierMatch calMatch = null;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Mirror of the previous method: NOT IN DYN_resultat keeps matches without a
                // result, and ascending date with LIMIT 1 picks the earliest one still to be
                // played.
                using (SQLiteCommand sqliteCommand = new SQLiteCommand("SELECT * FROM DYN_calendrier " +
                    " WHERE type_competition=@type_coupe " +
                    " AND archives=@archives " +
                    " AND pays_id=@pays" +
                    " AND competition_id=@competition" +
                    " AND (equipe_home=@idt1 OR equipe_away=@idt2) " +
                    " AND match_id NOT IN (SELECT id_match FROM DYN_resultat) ORDER BY date ASC LIMIT 1", dbInfos.Item1))
                {
                    sqliteCommand.Prepare();
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@type_coupe", DbType.Byte) { Value = competition.TypeCompetition });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)0 });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@pays", DbType.Int32) { Value = competition.ChampionnatPays });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@competition", DbType.Int32) { Value = competition.Id });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@idt1", DbType.Int32) { Value = equipe.IdEquipe });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@idt2", DbType.Int32) { Value = equipe.IdEquipe });
                    using (SQLiteDataReader dataReader = sqliteCommand.ExecuteReader())
                    {
                        if (dataReader.Read())
                        {
                            calMatch = new CalendrierMatch(dataReader);
                        }
                        //Fermer les readers
                        dataReader.Close();
                    }

                }
                if (dbInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeProchainMatchDeLEquipeDansLaCompetition"));
            }
            return calMatch;
        }

        /// <summary>
        /// méthode permettant de déterminer la journee actuelle sur le championnat
        /// </summary>
        /// <param name="id_competition">id de la competition</param>
        /// <param name="dateActuelle">date de la journee sur le jeu</param>
        /// <returns>id de la journee</returns>
        public static int RechercherJourneeActuelleDUnChampionnat(int id_competition, DateTime dateActuelle, int id_phase)
        {
            // 0 is returned when no round has started yet or when the query fails.
            int id_journee = 0;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Finds the highest round number (journe) of the competition phase with a match
                // strictly before the given date; the ids and archive flag are concatenated into
                // the SQL text, and only the date is a parameter.
                using (SQLiteCommand sqliteCommand = new SQLiteCommand("SELECT journe FROM DYN_calendrier WHERE competition_id=" + id_competition + " AND id_phase=" + id_phase + " AND date<@date AND archives=" + 0 + " ORDER BY journe DESC LIMIT 1", dbInfos.Item1))
                {
                    sqliteCommand.Prepare();
                    SQLiteParameter dateParam = new SQLiteParameter("@date", DbType.Int32);
                    // The game date is turned into the same second count stored in the date column
                    // so the comparison is numeric.
                    dateParam.Value = DateMetier.RechercherNombreSecondesDansLaDate(dateActuelle);
                    sqliteCommand.Parameters.Add(dateParam);

                    // With no matching row ExecuteScalar returns null, and Convert.ToInt32(null)
                    // gives 0, so "no round yet" and a failure both return 0.
                    id_journee = Convert.ToInt32(sqliteCommand.ExecuteScalar());

                }
                if (dbInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJourneeActuelleDUnChampionnat"));
            }
            return id_journee;
        }

        /// <summary>
        /// récupérer tous les matchs finis d'une équipe
        /// </summary>
        /// <param name="id_equipe">idéquipe</param>
        /// <param name="annee">année de la saison</param>
        /// <returns>liste des matchs finis</returns>
        public static List<CalendrierMatch> RechercherTousLesMatchsFinisDUneEquipe(int id_equipe, short annee)
        {
            // Filled with every finished match of the team in the season, or left empty on
            // failure.
            List<CalendrierMatch> listeMatchs = new List<CalendrierMatch>();
            try
            {
           
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The season runs from 1 July of annee to 1 July of the next year, e.g. annee = N
                // gives the window 1 July N to 1 July N+1.
                DateTime date1 = new DateTime(annee, 07, 01);
                DateTime date2 = date1.AddMonths(12);
                // Both bounds are strict, so a match stored exactly at the season start second is
                // excluded; finished means a result row exists; the archive flag is not checked
                // here, so past seasons can match if the year asks for them.
                using (SQLiteCommand sqliteCommand = new SQLiteCommand("SELECT * FROM DYN_calendrier " +
                    " WHERE " +
                    " (equipe_home=" + id_equipe + " OR equipe_away=" + id_equipe + ") " +
                    " AND date>@date1" +
                    " AND date<@date2 " +
                    " AND match_id IN (SELECT id_match FROM DYN_resultat)", dbInfos.Item1))
                {
                    sqliteCommand.Prepare();
                    // Both dates are converted to second counts to compare with the integer date
                    // column.
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date1) });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date2) });

                    using (SQLiteDataReader dataReader = sqliteCommand.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            listeMatchs.Add(new CalendrierMatch(dataReader));
                        }
                        //Fermer les readers
                        dataReader.Close();
                    }

                }
                if (dbInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesMatchsFinisDUneEquipe").ToString());
            }
            return listeMatchs;
        }

        /// <summary>
        /// récupérer tous les matchs finis d'une competition
        /// </summary>
        /// <param name="id_competition">id de la competition</param>
        /// <returns>la liste des matchs</returns>
        public static List<TupleGameAndResult> RechercherTousLesMatchsFinisDUneCompetition(int id_competition)
        {
            // Each entry pairs the schedule row with its result row.
            List<TupleGameAndResult> listeMatchs = new List<TupleGameAndResult>();
            try
            {

                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // "FROM DYN_calendrier, DYN_resultat ON match_id=id_match" joins the two tables,
                // so only matches that have a result are returned; no archive filter is applied.
                using (SQLiteCommand sqliteCommand = new SQLiteCommand("SELECT * FROM DYN_calendrier, DYN_resultat ON match_id=id_match " +
                    " WHERE competition_id = " + id_competition, dbInfos.Item1))
                {
                    sqliteCommand.Prepare();
                    using (SQLiteDataReader dataReader = sqliteCommand.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // The same reader row feeds both constructors, so the joined columns
                            // of both tables must be present under the names each constructor
                            // reads.
                            listeMatchs.Add(new TupleGameAndResult(new CalendrierMatch(dataReader), new ResultatMatch(dataReader)));
                        }
                        //Fermer les readers
                        dataReader.Close();
                    }

                }
                if (dbInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesMatchsFinisDUneCompetition").ToString());
            }
            return listeMatchs;
        }

        /// <summary>
        /// récupérer un match à partir de son id
        /// </summary>
        /// <param name="id_match">id du match</param>
        /// <returns>le match</returns>
        public CalendrierMatch RechercherMatchFromId(int id_match)
        {
            // Stays null when no row has this match_id or the query fails.
            CalendrierMatch calMatch = null;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand sqliteCommand = new SQLiteCommand("SELECT * FROM DYN_calendrier WHERE match_id = @mid", dbInfos.Item1))
                {
                    sqliteCommand.Prepare();
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@mid", DbType.Int32) { Value = id_match });

                    using (SQLiteDataReader dataReader = sqliteCommand.ExecuteReader())
                    {
                        // The loop keeps the last row read; with a unique match_id that is the
                        // only row.
                        while (dataReader.Read())
                        {
                            calMatch = new CalendrierMatch(dataReader);
                        }
                        //Fermer les readers
                        dataReader.Close();
                    }

                }
                if (dbInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                // The failing match id is added to the log message so the faulty lookup can be
                // traced.
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchFromId").ToString() + " id_match=" + id_match;
                Monitoring.Exception(ex, message);
            }
            return calMatch;
        }



        /// <summary>
        /// récupérer des matchs à partir de leurs id
        /// </summary>
        /// <param name="ids_matchs">id des matchs</param>
        /// <returns>les matchs</returns>
        public List<CalendrierMatch> RechercherMatchsFromId(List<int> ids_matchs)
        {
            List<CalendrierMatch> listeMatchs = new List<CalendrierMatch>();
            try
            {
                // No ids means no query and an empty list, which also avoids an empty "IN ()"
                // clause.
                if (ids_matchs.Count > 0)
                {
                    DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                    // Builds "(id1,id2,...)" from the list; duplicate ids in the input do not
                    // duplicate rows, since IN only tests membership.
                    string ids = "(";
                    for (int i = 0; i < ids_matchs.Count; i++)
                    {
                        if (i > 0)
                            ids += ",";
                        ids += ids_matchs[i];
                    }
                    ids += ")";
                    // Rows come back in SQLite order, not in the order of ids_matchs, and ids with
                    // no row are silently missing from the result.
                    using (SQLiteCommand sqliteCommand = new SQLiteCommand("SELECT * FROM DYN_calendrier WHERE match_id IN " + ids, dbInfos.Item1))
                    {
                        sqliteCommand.Prepare();
                        using (SQLiteDataReader dataReader = sqliteCommand.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                listeMatchs.Add(new CalendrierMatch(dataReader));
                            }
                            //Fermer les readers
                            dataReader.Close();
                        }

                    }
                    if (dbInfos.Item2)
                        Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception ex)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchsFromId").ToString();
                Monitoring.Exception(ex, message);
            }
            return listeMatchs;
        }

        /// <summary>
        /// récupérer les matchs non archivés des équipes après une date
        /// </summary>
        /// <param name="id_equipes">id des équipes</param>
        /// <param name="date_min">date minimum</param>
        /// <returns>les matchs</returns>
        public static List<CalendrierMatch> RechercherTousLesMatchsNonJouesDesEquipes(List<int> id_equipes, DateTime date_min)
        {
            List<CalendrierMatch> listeMatchs = new List<CalendrierMatch>();
            try
            {
                // An empty team list returns an empty list without opening a query.
                if (id_equipes.Count > 0)
                {
                    DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                    string ids = "(";
                    for (int i = 0; i < id_equipes.Count; i++)
                    {
                        if (i > 0)
                            ids += ",";
                        ids += id_equipes[i];
                    }
                    ids += ")";
                    // Keeps non-archived matches of any listed team dated strictly after date_min,
                    // earliest first; whether a match already has a result is not checked, only
                    // its date.
                    using (SQLiteCommand sqliteCommand = new SQLiteCommand("SELECT * FROM DYN_calendrier WHERE (equipe_home IN " + ids + " OR equipe_away in " + ids + ") AND archives=" + 0 + " AND date>@date ORDER BY date ASC", dbInfos.Item1))
                    {
                        sqliteCommand.Prepare();
                        // date_min is converted to seconds; a match stored at exactly that second
                        // is excluded because the test is strictly greater.
                        sqliteCommand.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date_min) });
                        using (SQLiteDataReader dataReader = sqliteCommand.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                listeMatchs.Add(new CalendrierMatch(dataReader));
                            }
                            //Fermer les readers
                            dataReader.Close();
                        }

                    }
                    if (dbInfos.Item2)
                        Connexion_Bdd.resetCurrentSQLiteConnection();

                }
            }
            catch (Exception ex)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesMatchsNonJouesDesEquipes").ToString();
                Monitoring.Exception(ex, message);
            }
            return listeMatchs;
        }

        /// <summary>
        /// vérifier si une équipe à joué récemment
        /// </summary>
        /// <param name="id_eq">id équipe</param>
        /// <param name="id_champ">id champ</param>
        /// <param name="date">date maximum</param>
        /// <returns>true si elle a joué un match dans le mois précédent</returns>
        public static bool EquipeAEncoreDesMatchs(int id_eq, int id_champ, DateTime date)
        {
            // False on failure, so an error reads as "no recent match".
            bool match_trouve = false;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Counts the team's matches in one competition within a date window; the archive
                // flag is not part of the filter.
                using (SQLiteCommand sqliteCommand = new SQLiteCommand("SELECT count(*) " +
                    " FROM DYN_calendrier " +
                    " WHERE competition_id = @champ " +
                    " AND (equipe_away = @id1 OR equipe_home = @id2) " +
                    " AND DYN_calendrier.[date] >= @date1 " +
                    " AND DYN_calendrier.[date] <= @date2 ", dbInfos.Item1))
                {
                    sqliteCommand.Prepare();
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@champ", DbType.Int32) { Value = id_champ });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@id1", DbType.Int32) { Value = id_eq });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@id2", DbType.Int32) { Value = id_eq });
                    // The window is the month up to date, both ends inclusive, e.g. 15 March gives
                    // 15 February to 15 March; AddMonths clamps the day, so 31 March gives the
                    // last day of February.
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date.AddMonths(-1)) });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date) });

                    // ExecuteScalar returns the count; any value above 0 means at least one match
                    // falls inside the window.
                    int nb = Convert.ToInt32(sqliteCommand.ExecuteScalar());
                    if (nb > 0)
                        match_trouve = true;
                }
                // Here the connection in Item1 is closed directly when Item2 is set, instead of
                // going through resetCurrentSQLiteConnection as the other methods do.
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();

            }
            catch (Exception ex)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EquipeAEncoreDesMatchs").ToString();
                Monitoring.Exception(ex, message);
            }
            return match_trouve;
        }

        /// <summary>
        /// récupérer les matchs d'une journée d'un championnat sur une saison
        /// </summary>
        /// <param name="id_competition">id de la competition</param>
        /// <param name="groupe">groupe</param>
        /// <param name="journee">journée</param>
        /// <param name="annee_debut">année de début de la saison</param>
        /// <param name="id_phase">id de la phase</param>
        /// <returns>les matchs</returns>
        public static List<CalendrierMatch> RechercherMatchParChampionnatEtDate(int id_competition, byte groupe, int journee, short annee_debut, int id_phase)
        {
            // Empty when no match fits or on failure.
            List<CalendrierMatch> listeMatchs = new List<CalendrierMatch>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Season start is 1 July of annee_debut; the end bound is 12 months later.
                DateTime date = new DateTime(annee_debut, 07, 01);
                // groupe, journe, competition_id and id_phase are concatenated into the SQL text;
                // the date range keeps the start inclusive and the end exclusive, so a match at
                // exactly the next 1 July falls into the next season.
                using (SQLiteCommand sqliteCommand = new SQLiteCommand("SELECT * FROM DYN_calendrier" +
                    " WHERE groupe=" + groupe +
                    " AND journe=" + journee +
                    " AND competition_id=" + id_competition +
                    " AND id_phase=" + id_phase +
                    "  AND ( (date>=@date1) AND (date<@date2))", dbInfos.Item1))
                {
                    sqliteCommand.Prepare();
                    SQLiteParameter date1 = new SQLiteParameter("@date1", DbType.Int32);
                    date1.Value = DateMetier.RechercherNombreSecondesDansLaDate(date);
                    sqliteCommand.Parameters.Add(date1);
                    SQLiteParameter date2 = new SQLiteParameter("@date2", DbType.Int32);
                    // date.AddMonths(12) gives 1 July of the following year, converted to seconds
                    // like the start bound.
                    date2.Value = DateMetier.RechercherNombreSecondesDansLaDate(date.AddMonths(12));

                    sqliteCommand.Parameters.Add(date2);
                    using (SQLiteDataReader dataReader = sqliteCommand.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            listeMatchs.Add(new CalendrierMatch(dataReader));
                        }
                        //Fermer les readers
                        dataReader.Close();
                    }

                }
                if (dbInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchParChampionnatEtDate").ToString();
                Monitoring.Exception(ex, message);
            }

            return listeMatchs;
        }

        /// <summary>
        /// récupérer l'id du vainqiueur du match
        /// </summary>
        /// <param name="id_match">id du match</param>
        /// <returns>id de l'équipe</returns>
        public static int RechercherVainqueurMatchFromId(int id_match)
        {
            // 0 is returned when the match has no result row or the query fails.
            int id_equipe = 0;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Joins the result with its schedule row to get both scores and both team ids for
                // the one match.
                using (SQLiteCommand sqliteCommand = new SQLiteCommand("SELECT home_score, away_score, equipe_home, equipe_away FROM DYN_resultat, DYN_calendrier WHERE DYN_resultat.id_match=DYN_calendrier.match_id AND id_match=" + id_match, dbInfos.Item1))
                {
                    using (SQLiteDataReader dataReader = sqliteCommand.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {

                            // Home wins only with a strictly higher score; on a draw the else
                            // branch returns the away team, e.g. 1-1 gives equipe_away.
                            if (Convert.ToInt32(dataReader["home_score"]) > Convert.ToInt32(dataReader["away_score"]))
                            {
                                id_equipe = Convert.ToInt32(dataReader["equipe_home"]);
                            }
                            else
                            {
                                id_equipe = Convert.ToInt32(dataReader["equipe_away"]);
                            }

                        }
                        //Fermer les readers
                        dataReader.Close();
                    }

                }
                if (dbInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();

            }
            catch (Exception ex)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherVainqueurMatchFromId").ToString();
                Monitoring.Exception(ex, message);
            }
            return id_equipe;
        }

        /// <summary>
        /// Recheche tous les matchs passes
        /// </summary>
        /// <param name="_idt">id de l'équipe</param>
        /// <returns>tous les matchs passés</returns>
        public static List<CalendrierMatch> RechercherMatchPasses(int _idt, DateTime date)
        {
            // Holds all matches of the team before the date, in SQLite order, or is empty on
            // failure.
            var listeMatch = new List<CalendrierMatch>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Keeps non-archived matches of the team, home or away, strictly before the date;
                // whether a result exists is not checked.
                using (SQLiteCommand sqliteCommand = new SQLiteCommand("SELECT * FROM DYN_calendrier " +
                    " WHERE (equipe_away = @id1 OR equipe_home = @id2)" +
                    " AND DYN_calendrier.[date] < @date" +
                    " AND archives = @archives", dbInfos.Item1))
                {
                    sqliteCommand.Prepare();
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@id1", DbType.Int32) { Value = _idt });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@id2", DbType.Int32) { Value = _idt });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date) });
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)0 });

                    using (SQLiteDataReader dataReader = sqliteCommand.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            listeMatch.Add(new CalendrierMatch(dataReader));
                        }
                        //Fermer les readers
                        dataReader.Close();
                    }
                }
                // Like EquipeAEncoreDesMatchs, the connection is closed directly through Item1
                // when Item2 is set.
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();

            }
            catch (Exception ex)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchPasses").ToString();
                Monitoring.Exception(ex, message);
            }

            return listeMatch;
        }
    }
}
