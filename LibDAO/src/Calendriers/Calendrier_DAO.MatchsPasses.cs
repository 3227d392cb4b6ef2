/*
 * Runs read-only queries on the SQLite match calendar. They cover past matches of a team,
 * competition or player, results between two dates, whether a team has played in a competition or
 * phase, which teams left a knockout round, and playoff round lookups. Each method gets the shared
 * connection from Connexion_Bdd.getCurrentSQLiteConnection, runs one parameterised command and
 * maps the rows into CalendrierMatch or JournalResultat objects or a scalar. It closes the
 * connection only when Item2 of the returned DatabaseInfos is true. Dates are compared as second
 * counts from DateMetier.RechercherNombreSecondesDansLaDate, and several queries keep only rows
 * whose archives column equals PAS_ARCHIVE. Every method catches any exception, reports it through
 * Monitoring.Exception with a "Calendrier_DAO > " prefix and the method name, then returns its
 * initial or partly built value.
 */
using System;
using System.Collections.Generic;
using LibCONSTANTES;
using System.Data.SQLite;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Calendrier;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;
using LibBDD;
using System.Data;
using LibMETIER.Journal;

namespace LibDAO.Calendriers
{
    public partial class Calendrier_DAO
    {
        /// <summary>
        /// Méthode qui va permettre de rechercher le dernier match joué par une équipe et ayant un résultat
        /// </summary>
        /// <param name="_equipe"></param>
        /// <returns></returns>
        public static CalendrierMatch RechercherLeDernierMatchJoueParLEquipe(Equipe _equipe) {
            // Stays null when the team has no unarchived match with a result, or when the query
            // throws, so callers must test for null before using the match.
            CalendrierMatch _oMatch = null;
            try {
                DatabaseInfos _dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The IN subquery on DYN_resultat keeps only matches that already have a result
                // row, and ORDER BY date DESC with LIMIT 1 leaves the most recent one. The same
                // team id goes into both @id1 and @id2, so the OR matches the team whether it
                // played at home or away.
                using (SQLiteCommand command = new SQLiteCommand
                            ("SELECT * " +
                             "FROM DYN_calendrier " +
                             " WHERE (equipe_away = @id1 OR equipe_home = @id2) AND DYN_calendrier.match_id IN (SELECT id_match FROM DYN_resultat) AND archives = @archives ORDER BY date DESC LIMIT 1", _dbInfos.Item1))
                {
                    command.Prepare();                       
                    //ajout des param
                    command.Parameters.Add(new SQLiteParameter("@id1", DbType.Int32) { Value = _equipe.IdEquipe });
                    command.Parameters.Add(new SQLiteParameter("@id2", DbType.Int32) { Value = _equipe.IdEquipe });
                    // archives is bound as a byte cast from the PAS_ARCHIVE enum value, so
                    // archived calendar rows never qualify.
                    command.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)CONSTANTES_TABLES_BDD.archives.PAS_ARCHIVE });
                    //Recupération des donnees
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // A single Read is enough because LIMIT 1 returns at most one row; with no
                        // row the method keeps null.
                        if (reader.Read())
                        {
                            _oMatch = new CalendrierMatch(reader);
                        }
                        reader.Close();
                    }
                }
                // The connection is closed here only when Item2 is true; when it is false the
                // connection is left open after the call.
                if (_dbInfos.Item2)
                    _dbInfos.Item1.Close();
                
            }
            catch (Exception e) {
                // The log message is built only on the failure path, from the class prefix and the
                // method name.
                string msg = "Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLeDernierMatchJoueParLEquipe").ToString();
                Monitoring.Exception(e, msg);
            }
            return _oMatch;
        }

        /// <summary>
        /// Méthode permettant de recupérer la liste des matchs passés ayant un résultat 
        /// </summary>
        /// <param name="_idt"></param>
        public static List<CalendrierMatch> RechercherMatchPassesAyantUnResultat(int _idt)
        {
            string msg = "Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherMatchPassesAyantUnResultat").ToString();
            // The list is created before the try, so the method never returns null: an empty list
            // means no match, and after a failure the rows read before it are kept.
            List<CalendrierMatch> _lstOMatch = new List<CalendrierMatch>();
            try {
                DatabaseInfos _dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // This uses the same filter as RechercherLeDernierMatchJoueParLEquipe without
                // LIMIT, so the list holds every unarchived match of the team that has a result,
                // newest first.
                using (SQLiteCommand command = new SQLiteCommand
                            ("SELECT * " +
                             "FROM DYN_calendrier " +
                             " WHERE (equipe_away = @id1 OR equipe_home = @id2) AND match_id IN (SELECT id_match FROM DYN_resultat) AND archives = @archives ORDER BY date DESC", _dbInfos.Item1))
                {
                    command.Prepare();                       
                    //ajout des param
                    command.Parameters.Add(new SQLiteParameter("@id1", DbType.Int32) { Value = _idt });
                    command.Parameters.Add(new SQLiteParameter("@id2", DbType.Int32) { Value = _idt });
                    command.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)CONSTANTES_TABLES_BDD.archives.PAS_ARCHIVE });
                    //Recupération des donnees
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // Each row is turned into a CalendrierMatch by its reader constructor, in
                        // the date order given by the query.
                        while (reader.Read())
                        {
                            _lstOMatch.Add(new CalendrierMatch(reader));
                        }
                        reader.Close();
                    }
                }
                if (_dbInfos.Item2)
                    _dbInfos.Item1.Close();
            }
            catch (Exception e) {
                Monitoring.Exception(e, msg);
            }
            // The caller receives the list built so far, empty or partial if an exception was
            // logged.
            return _lstOMatch;
        }

        /// <summary>
        /// Méthode qui va permettre de rechercher les matchs passés d'une compétition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="type_competition"></param>
        /// <param name="pays_id"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        public static List<CalendrierMatch> RechercherMatchPasses(int id_competition, byte type_competition, int pays_id, DateTime date) {
            string msg = "Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherMatchPasses").ToString();
            // The list is created before the try, so a failing query yields an empty or partly
            // filled list, never null.
            List<CalendrierMatch> _lstOMatch = new List<CalendrierMatch>();
            try {
                DatabaseInfos _dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The filter combines competition id, competition type and country, so a match
                // must agree on all three. The strict date<@date excludes a match stamped at
                // exactly the cutoff second. There is no ORDER BY, so the order of the rows is the
                // one SQLite returns.
                using (SQLiteCommand command = new SQLiteCommand
                            ("SELECT * " +
                             "FROM DYN_calendrier " +
                             " WHERE competition_id=@id AND type_competition=@type AND pays_id=@pays AND archives = @archives AND date<@date", _dbInfos.Item1)){
                    command.Prepare();                       
                    //ajout des param
                    command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_competition });
                    command.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = type_competition });
                    command.Parameters.Add(new SQLiteParameter("@pays", DbType.Int32) { Value = pays_id });
                    // The cutoff DateTime is converted to the seconds count stored in the date
                    // column and bound as a Double.
                    command.Parameters.Add(new SQLiteParameter("@date", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date) });
                    command.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)CONSTANTES_TABLES_BDD.archives.PAS_ARCHIVE });
                    //Recupération des donnees
                    using (SQLiteDataReader reader = command.ExecuteReader()){
                        // Every matching row is appended; no dedup or sorting is done in C#.
                        while (reader.Read())
                        {
                            _lstOMatch.Add(new CalendrierMatch(reader));
                        }
                        reader.Close();
                    }
                }

                if (_dbInfos.Item2)
                    _dbInfos.Item1.Close(); 
                
            }
            catch (Exception e) {
                Monitoring.Exception(e, msg);
            }
            return _lstOMatch;
        }

        /// <summary>
        /// Returns the calendar matches dated strictly before date in which the player appears in
        /// DYN_stat, by joining DYN_stat to DYN_calendrier on match_id. SELECT * over the join
        /// yields columns of both tables, and each row is still mapped through the CalendrierMatch
        /// reader constructor. Only rows with archives equal to PAS_ARCHIVE are kept.
        /// </summary>
        public static List<CalendrierMatch> RechercherMatchPassesJoueur(int _idj, DateTime date)
        {
            string msg = "Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherMatchPassesJoueur").ToString();
            List<CalendrierMatch> _lstOMatch = new List<CalendrierMatch>();
            try
            {
                DatabaseInfos _dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand
                            ("SELECT * " +
                             "FROM DYN_stat, DYN_calendrier ON DYN_stat.[match_id] = DYN_calendrier.[match_id] " +
                             " WHERE DYN_stat.[id_joueur] = @idj AND DYN_calendrier.[date] < @date AND archives = @archives", _dbInfos.Item1))
                {
                    //Préparation des paramètres
                    command.Prepare();
                    //ajout des param
                    command.Parameters.Add(new SQLiteParameter("@idj", DbType.Int32) { Value = _idj });
                    // Here the seconds count for the cutoff is bound as an Int32.
                    command.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date) });
                    command.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)CONSTANTES_TABLES_BDD.archives.PAS_ARCHIVE });
                    //Recupération des donnees
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // One CalendrierMatch is appended per joined row.
                        while (reader.Read())
                        {
                            _lstOMatch.Add(new CalendrierMatch(reader));
                        }
                        reader.Close();
                    }
                }
                if (_dbInfos.Item2)
                    _dbInfos.Item1.Close();
                
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, msg);
            }
            return _lstOMatch;
        }

        /// <summary>
        /// Méthode permettant de récupérer les resultats générés entre deux dates pour un championnat donné
        /// </summary>
        /// <param name="id_championnat"></param>
        /// <param name="dateDebut"></param>
        /// <param name="dateFin"></param>
        /// <returns></returns>
        public static List<JournalResultat> RechercherResultatsMatchs(int id_championnat, DateTime dateDebut, DateTime dateFin)
        {
            // Entries are built field by field from the joined columns rather than through
            // CalendrierMatch, because the query also returns scores and short team names.
            List<JournalResultat> _lstJournal = new List<JournalResultat>();
            try {
                DatabaseInfos _dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Joins each calendar row to its result and to both teams through aliases e1 and
                // e2. The window date >= @date1 AND date < @date2 is half-open: a match at
                // dateDebut is included and one at dateFin is not. A match is kept when either the
                // home or the away team belongs to the championship, with the same id bound as
                // @idc and @idc2. No archives condition appears in this query.
                using (SQLiteCommand command = new SQLiteCommand
                     ("SELECT DYN_calendrier.[equipe_home], DYN_calendrier.[equipe_away], DYN_resultat.[home_score], DYN_resultat.[away_score], " +
                      " e1.[nom_court_equipe] AS nom_court_equipe_home, e2.[nom_court_equipe] AS nom_court_equipe_away, DYN_resultat.[id_match], DYN_calendrier.[date] " +
                      " FROM DYN_calendrier, DYN_resultat ON DYN_resultat.[id_match] = DYN_calendrier.[match_id], " +
                      " DYN_equipe AS e1 ON e1.[id_equipe] = DYN_calendrier.[equipe_home], DYN_equipe AS e2 ON e2.[id_equipe] = DYN_calendrier.[equipe_away] " +
                      " WHERE DYN_calendrier.[date] >= @date1 AND DYN_calendrier.[date] < @date2 " +
                      " AND (e1.[championnat_id] = @idc OR e2.[championnat_id] = @idc2)", _dbInfos.Item1)){
                    command.Prepare();                       
                    //ajout des param
                    command.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = id_championnat });
                    command.Parameters.Add(new SQLiteParameter("@idc2", DbType.Int32) { Value = id_championnat });
                    // Both bounds are converted to the seconds representation used by the date
                    // column before binding.
                    command.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateDebut) });
                    command.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateFin) });
                    //Recupération des donnees
                    using (SQLiteDataReader reader = command.ExecuteReader()){
                        while (reader.Read())
                        {
                            // The aliases nom_court_equipe_home and nom_court_equipe_away tell the
                            // two short names apart. The stored seconds in date are turned back
                            // into a DateTime with RechercherDateDepuisSecondes.
                            _lstJournal.Add(new JournalResultat
                            {
                                id_equipe_domicile = Convert.ToInt32(reader["equipe_home"]),
                                id_equipe_exterieure = Convert.ToInt32(reader["equipe_away"]),
                                score_equipe_domicile = Convert.ToInt32(reader["home_score"]),
                                score_equipe_exterieure = Convert.ToInt32(reader["away_score"]),
                                nom_court_equipe_domicile = Convert.ToString(reader["nom_court_equipe_home"]),
                                nom_court_equipe_exterieure = Convert.ToString(reader["nom_court_equipe_away"]),
                                id_match = Convert.ToInt32(reader["id_match"]),
                                date = LibMETIER.Dates.DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(reader["date"])),
                            });
                        }
                        reader.Close();
                    }
                }

                if (_dbInfos.Item2)
                    _dbInfos.Item1.Close();               
            }
            catch (Exception e){
                // The method name is appended directly to the prefix, without building a separate
                // msg variable.
                Monitoring.Exception(e, "Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherResultatsMatchs"));
            }
            return _lstJournal;
        }

        /// <summary>
        /// Méthode permettant de rechercher si une équipe à déjà joué dans une compétition.
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="annee"></param>
        /// <returns></returns>
        public static bool EstCeQueLEquipeADejaJoueDansCetteCompetition(int id_equipe, short annee, int id_competition)
        {
            // Stays false if the count query throws, so a failure reads as "has not played". The
            // annee argument takes no part in the query.
            bool _bEstCeQueLeJoueurADejaJoueCetteCompetition = false;
            try
            {
                DatabaseInfos _dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // COUNT(*) over the team's unarchived matches in the given competition, home or
                // away; any count above zero yields true.
                using (SQLiteCommand command = new SQLiteCommand
                            ("SELECT COUNT(*) " +
                             " FROM DYN_calendrier " +
                             " WHERE (equipe_home = @id_equipe1 OR equipe_away=@id_equipe2) " +
                             " AND competition_id=@id_competition AND archives=@archives", _dbInfos.Item1))
                {
                    //Préparation des paramètres
                    command.Prepare();

                    //ajout des param
                    command.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    command.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)CONSTANTES_TABLES_BDD.archives.PAS_ARCHIVE });
                    command.Parameters.Add(new SQLiteParameter("@id_equipe1", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@id_equipe2", DbType.Int32) { Value = id_equipe });
                    // ExecuteScalar returns the single COUNT value, and Convert.ToInt32 turns it
                    // into an int before the > 0 test. For a team with 4 matches in the
                    // competition the result is true.
                    _bEstCeQueLeJoueurADejaJoueCetteCompetition = Convert.ToInt32(command.ExecuteScalar()) > 0;
                }
                if (_dbInfos.Item2)
                    _dbInfos.Item1.Close();
                
            }
            catch (Exception e){
                Monitoring.Exception(e, "Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EstCeQueLEquipeADejaJoueDansCetteCompetition"));
            }
            return _bEstCeQueLeJoueurADejaJoueCetteCompetition;
        }


        /// <summary>
        /// Méthode permettant de rechercher si une équipe à déjà joué dans une phase.
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="annee"></param>
        /// <returns></returns>
        public static bool EstCeQueLEquipeADejaJoueDansCettePhase(int id_equipe, short annee, int id_competition, int id_phase)
        {
            // Starts false, which is also the value returned when the query throws.
            bool _bEstCeQueLeJoueurADejaJoueCetteCompetition = false;
            try
            {
                DatabaseInfos _dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // This is the same count as EstCeQueLEquipeADejaJoueDansCetteCompetition with one
                // more condition, id_phase=@phase, so only matches of that phase in that
                // competition count.
                using (SQLiteCommand command = new SQLiteCommand
                            ("SELECT COUNT(*) " +
                             " FROM DYN_calendrier " +
                             " WHERE (equipe_home = @id_equipe1 OR equipe_away=@id_equipe2) " +
                             " AND competition_id=@id_competition AND archives=@archives AND id_phase=@phase", _dbInfos.Item1))
                {
                    //Préparation des paramètres
                    command.Prepare();

                    //ajout des param
                    command.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    command.Parameters.Add(new SQLiteParameter("@id_equipe1", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@id_equipe2", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)CONSTANTES_TABLES_BDD.archives.PAS_ARCHIVE });
                    // The phase id is the only extra parameter compared with the competition check
                    // above.
                    command.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
                    // A count of zero, or any failure, leaves false; one match in the phase is
                    // enough for true.
                    _bEstCeQueLeJoueurADejaJoueCetteCompetition = Convert.ToInt32(command.ExecuteScalar()) > 0;
                }
                if (_dbInfos.Item2)
                    _dbInfos.Item1.Close();                
            }
            catch (Exception e) {
                Monitoring.Exception(e, "Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EstCeQueLEquipeADejaJoueDansCettePhase"));
            }
            return _bEstCeQueLeJoueurADejaJoueCetteCompetition;
        }

        /// <summary>
        /// Méthode permettant de rechercher si une équipe a des matchs dans les phases désignées
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="phases"></param>
        /// <returns></returns>
        public static bool EstCeQueLEquipeADesMatchsDansCesPhases(int id_equipe, List<int> phases)
        {
            // Stays false when phases is empty, because then no query is run and the connection is
            // never fetched. A null list throws on phases.Count, which is caught and logged, and
            // false is returned.
            bool _bEstCeQueLeJoueurADejaJoueCetteCompetition = false;
            try
            {
                if (phases.Count > 0){
                    // The phase ids are written straight into the SQL text instead of being bound
                    // as parameters. For phases [4, 9] the clause becomes " AND id_phase IN
                    // (4,9)".
                    string _sqlPhases = " AND id_phase IN (";
                    for (int i = 0; i < phases.Count; i++){
                        if (i > 0) _sqlPhases += ",";
                        _sqlPhases += phases[i];
                    }
                _sqlPhases += ")";
                // The connection is fetched only inside the non-empty branch, and it is closed
                // inside the same branch.
                DatabaseInfos _dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand
                            ("SELECT COUNT(*) " +
                             " FROM DYN_calendrier " +
                             " WHERE (equipe_home = @id_equipe1 OR equipe_away=@id_equipe2) AND archives=@archives " + _sqlPhases, _dbInfos.Item1)){
                    //Préparation des paramètres
                    command.Prepare();
                    //ajout des param
                    command.Parameters.Add(new SQLiteParameter("@id_equipe1", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@id_equipe2", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)CONSTANTES_TABLES_BDD.archives.PAS_ARCHIVE });
                    // Any unarchived match of the team, home or away, in one of the listed phases
                    // makes the result true, whatever the competition.
                    _bEstCeQueLeJoueurADejaJoueCetteCompetition = Convert.ToInt32(command.ExecuteScalar()) > 0;
                }
                if (_dbInfos.Item2)
                    _dbInfos.Item1.Close();
                }
            }
            catch (Exception e){
                Monitoring.Exception(e, "Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EstCeQueLEquipeADesMatchsDansCesPhases"));
            }
            return _bEstCeQueLeJoueurADejaJoueCetteCompetition;
        }

        /// <summary>
        /// Tells whether the team has no live match left in any competition other than the one just
        /// finished. For each other competition it counts the team's matches whose phase ordre is
        /// at least the current avancement of that championship. A non-zero count for any
        /// competition means the team is still involved, and the result becomes false.
        /// </summary>
        public static bool EstCeQueLEquipeEstElimineeDesAutresCompetitions(int id_competition_qui_vient_de_finir, int id_equipe)
        {
            // Starts true, so a team with no matches in other competitions is reported as
            // eliminated, and so is one whose query throws before any row is read.
            bool estCequelequipeestEliminee = true;
            try
            {
                DatabaseInfos _dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Each row of the GROUP BY competition_id carries, for one competition, how many
                // of the team's matches sit in a phase not yet passed by avancement. Example: with
                // avancement 3, a match in a phase of ordre 2 adds 0 and one of ordre 3 adds 1, so
                // that competition gives 1. No archives condition appears here.
                using (SQLiteCommand command = new SQLiteCommand
                            ("SELECT STA_competition_phase.ordre, SUM(CASE (STA_competition_phase.ordre>=avancement_championnat.[avancement]) WHEN 1 THEN 1 ELSE 0 END) as matchs_dans_la_meme_phase " +
                             " FROM DYN_calendrier, avancement_championnat ON avancement_championnat.[id_championnat] = DYN_calendrier.[competition_id], " +
                             " STA_competition_phase ON STA_competition_phase.id=DYN_calendrier.id_phase " +
                             " WHERE (equipe_home=@id_equipe1 OR equipe_away=@id_equipe2) AND competition_id != @id_competition_exclue " +
                             "  GROUP BY competition_id " +
                             "  ORDER BY ordre DESC", _dbInfos.Item1)){
                    //Préparation des paramètres
                    command.Prepare();                       
                    //ajout des param
                    command.Parameters.Add(new SQLiteParameter("@id_equipe1", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@id_equipe2", DbType.Int32) { Value = id_equipe });
                    // The competition that just ended is excluded through competition_id !=
                    // @id_competition_exclue.
                    command.Parameters.Add(new SQLiteParameter("@id_competition_exclue", DbType.Int32) { Value = id_competition_qui_vient_de_finir });
                    //Recupération des donnees
                    using (SQLiteDataReader reader = command.ExecuteReader()){
                        int indice = 0;
                        // Reading continues while the flag is still true, and the loop ends once
                        // some competition gives a non-zero count, leaving false.
                        while (reader.Read() & estCequelequipeestEliminee){
                            estCequelequipeestEliminee = Convert.ToInt32(reader["matchs_dans_la_meme_phase"]) == 0;
                            indice++;
                        }
                        reader.Close();
                    }
                }
                if (_dbInfos.Item2)
                    _dbInfos.Item1.Close();               
            }
            catch (Exception e) {
                Monitoring.Exception(e, "Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EstCeQueLEquipeEstElimineeDesAutresCompetitions"));
            }
            return estCequelequipeestEliminee;
        }

        /// <summary>
        /// Lists the teams that played a match of the previous phase in the competition but are not
        /// among the ids qualified for the new round. Only id_phase_precedente takes part in the
        /// query.
        /// </summary>
        public static List<int> RechercherLaListeDesEquipesElimineesDeCeTour(int id_nouvelle_phase, int id_phase_precedente, int id_competition, List<int> equipesQualifieesPourLeNouveauTour)
        {
            List<int> liste = new List<int>();
            try
            {

                DatabaseInfos _dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Builds a literal IN list from the qualified ids, so [3, 7] gives "(3, 7)". An
                // empty list becomes "(0)", which makes every team id other than 0 count as not
                // qualified.
                string equipes_qualifiees = "(";
                for(int i=0; i<equipesQualifieesPourLeNouveauTour.Count; i++){
                    if (i > 0)
                        equipes_qualifiees += ", ";
                    equipes_qualifiees += equipesQualifieesPourLeNouveauTour[i];
                }
                if (equipesQualifieesPourLeNouveauTour.Count == 0)
                    equipes_qualifiees += "0";
                equipes_qualifiees+= ")";
                // A row is returned when at least one of its teams is outside the qualified list,
                // so a match between two qualified teams is skipped. No archives condition appears
                // in this query.
                using (SQLiteCommand command = new SQLiteCommand
                            ("SELECT equipe_home, equipe_away " +
                             " FROM DYN_calendrier " +
                             " WHERE (equipe_home NOT IN "+equipes_qualifiees+" OR equipe_away NOT IN " + equipes_qualifiees + ") AND competition_id=@id_competition AND DYN_calendrier.id_phase=@phase", _dbInfos.Item1))
                {
                    //Préparation des paramètres
                    command.Prepare();
                    //ajout des param
                    command.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase_precedente });
                    command.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    //Recupération des donnees
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each side is checked again in C# because a returned row may still
                            // contain one qualified team. For a match 3 vs 5 with qualified [3,
                            // 7], only 5 is added. A team with several such matches is added once
                            // per match, so the list can repeat an id.
                            if (!equipesQualifieesPourLeNouveauTour.Contains(Convert.ToInt32(reader["equipe_home"])))
                                liste.Add(Convert.ToInt32(reader["equipe_home"]));
                            if (!equipesQualifieesPourLeNouveauTour.Contains(Convert.ToInt32(reader["equipe_away"])))
                                liste.Add(Convert.ToInt32(reader["equipe_away"]));
                        }
                        reader.Close();
                    }
                }
                if (_dbInfos.Item2)
                    _dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLaListeDesEquipesElimineesDeCeTour"));
            }
            // On failure the list holds whatever was added before the exception.
            return liste;
        }

        /// <summary>
        /// Récupère le nombre de correspondances playoff d'un match
        /// </summary>
        /// <param name="id_match"></param>
        /// <returns></returns>
        public static int RechercherCountMatchPlayoffs(int id_match){
            string msg = "Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherCountMatchPlayoffs").ToString();
            // Remains 0 when the match has no playoff correspondence and when the query throws.
            int count = 0;
            try{
                DatabaseInfos _dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Counts the DYN_playoff_correspondance rows that reference this match id; a
                // positive count means the match has a playoff entry.
                using (SQLiteCommand command = new SQLiteCommand
                            ("SELECT COUNT(*) FROM DYN_playoff_correspondance WHERE id_match = @id"
                             ,_dbInfos.Item1))
                {
                    command.Prepare();                       
                    //ajout des param
                    command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_match });
                    // ExecuteScalar returns the COUNT value, converted to an int.
                    count = Convert.ToInt32(command.ExecuteScalar());
                }
                if (_dbInfos.Item2)
                    _dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, msg);
            }
            return count;
        }


        /// <summary>
        /// Méthode pour récuper le dernier match playoff joué, et ainsi identifier le tour qu'on doit charger.
        /// </summary>
        /// <param name="id_eq"></param>
        /// <param name="id_champ"></param>
        /// <param name="annee"></param>
        /// <returns></returns>
        public static byte RechercheTourDernierMatchPlayoff(int id_eq, int id_champ, short annee){
            // Remains 0 when the team has no playoff match for that year and competition, and when
            // the query throws.
            byte tour = 0;            
            try{
                DatabaseInfos _dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Joins the playoff correspondences of the year and competition to the calendar on
                // match_id, and keeps those where the team plays home or away. DISTINCT p.tour
                // sorted descending puts the highest round first, and ExecuteScalar reads only
                // that first value; rounds 1, 2 and 3 give 3.
                using (SQLiteCommand command = new SQLiteCommand
                            ("SELECT DISTINCT p.tour " +
                             " FROM DYN_playoff_correspondance as p, DYN_calendrier as c " +
                             " WHERE p.annee = @annee " +
                             " AND p.id_competition = @champ " +
                             " AND p.id_match = c.match_id " +
                             " AND (c.equipe_home = @eq1 OR c.equipe_away=@eq2) " +
                             " ORDER BY p.tour DESC", _dbInfos.Item1))
                {
                    //Préparation des paramètres
                    command.Prepare();                       
                    //ajout des param
                    command.Parameters.Add(new SQLiteParameter("@eq1", DbType.Int32) { Value = id_eq });
                    command.Parameters.Add(new SQLiteParameter("@eq2", DbType.Int32) { Value = id_eq });
                    command.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    command.Parameters.Add(new SQLiteParameter("@champ", DbType.Int32) { Value = id_champ });
                    // With no rows ExecuteScalar returns null, which Convert.ToByte maps to 0. A
                    // round value above 255 throws an OverflowException, which is caught and
                    // logged.
                    tour = Convert.ToByte(command.ExecuteScalar());
                }
                if (_dbInfos.Item2)
                    _dbInfos.Item1.Close();
                
            }
            catch (Exception e){
                string msg = "Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercheTourDernierMatchPlayoff").ToString();
                Monitoring.Exception(e, msg);
            }
            return tour;
        }

        /// <summary>
        /// Méthode permettant de rechercher les matchs a une certaine date
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static List<CalendrierMatch> RechercherMatchParDate(DateTime date, int idt)
        {
            // The list is created before the try, so the method returns an empty list when nothing
            // matches or the query fails.
            List<CalendrierMatch> lst = new List<CalendrierMatch>();
            try{
                DatabaseInfos _dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The two != conditions joined by AND keep only matches where idt is neither the
                // home nor the away team, on the day given. No archives condition appears here.
                using (SQLiteCommand command = new SQLiteCommand
                             ("SELECT DYN_calendrier.* FROM DYN_calendrier " +
                             "WHERE equipe_home != @id1 AND equipe_away != @id2 " +
                             " AND DYN_calendrier.[date] >= @date1 AND DYN_calendrier.[date] <= @date2", _dbInfos.Item1)){
                    //Préparation des paramètres
                    command.Prepare();
                    //ajout des param
                    command.Parameters.Add(new SQLiteParameter("@id1", DbType.Int32) { Value = idt });
                    command.Parameters.Add(new SQLiteParameter("@id2", DbType.Int32) { Value = idt });
                    // The day is bounded by 00:00:00 and 23:59:59 of date, both inclusive.
                    // Rebuilding the DateTime from year, month and day drops the time part, so any
                    // time on the same day gives the same window.
                    command.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(date.Year, date.Month, date.Day,0,0,0))});
                    command.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(date.Year, date.Month, date.Day,23,59,59))});
                    //Recupération des donnees
                    using (SQLiteDataReader reader = command.ExecuteReader()){
                        // Every match of that day not involving idt is appended, in the order
                        // returned by SQLite.
                        while (reader.Read()){
                            lst.Add(new CalendrierMatch(reader));
                        }
                        reader.Close();
                    }
                }
                if (_dbInfos.Item2)
                    _dbInfos.Item1.Close();                    
            }
            catch (Exception e)
            {
                string msg = "Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherMatchParDate").ToString();
                Monitoring.Exception(e, msg);
            }
            return lst;
        }

        /// <summary>
        /// Méthode permettant de rechercher les matchs a une certaine date concernant une equipe
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static List<CalendrierMatch> RechercherMatchParDateEtEquipe(DateTime date, int idt)
        {
            // The list is created before the try and is never null.
            List<CalendrierMatch> lst = new List<CalendrierMatch>();
            try
            {
                DatabaseInfos _dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Uses the same day window as RechercherMatchParDate, but the OR keeps only the
                // matches where idt plays at home or away, whether archived or not.
                using (SQLiteCommand command = new SQLiteCommand
                             ("SELECT DYN_calendrier.* FROM DYN_calendrier " +
                             "WHERE (equipe_home = @id1 OR equipe_away = @id2) " +
                             " AND DYN_calendrier.[date] >= @date1 AND DYN_calendrier.[date] <= @date2", _dbInfos.Item1))
                {
                    //Préparation des paramètres
                    command.Prepare();
                    //ajout des param
                    command.Parameters.Add(new SQLiteParameter("@id1", DbType.Int32) { Value = idt });
                    command.Parameters.Add(new SQLiteParameter("@id2", DbType.Int32) { Value = idt });
                    // The bounds run from 00:00:00 to 23:59:59 of the given day, both inclusive,
                    // each converted to the stored seconds count.
                    command.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(date.Year, date.Month, date.Day, 0, 0, 0)) });
                    command.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(date.Year, date.Month, date.Day, 23, 59, 59)) });
                    //Recupération des donnees
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each matching row becomes a CalendrierMatch; a team normally yields
                            // zero or one entry, but every matching row is kept.
                            lst.Add(new CalendrierMatch(reader));
                        }
                        reader.Close();
                    }
                }
                if (_dbInfos.Item2)
                    _dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                string msg = "Calendrier_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherMatchParDateEtEquipe").ToString();
                Monitoring.Exception(e, msg);
            }
            return lst;
        }
    }
}
