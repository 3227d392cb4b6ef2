/*
 * Reads rows of DYN_calendrier from the SQLite database, alone or joined with DYN_resultat, and
 * turns each row into a CalendrierMatch (paired with a ResultatMatch for the joined search) or,
 * for the cup averages, into integer totals per team. Every method follows the same path: it asks
 * Connexion_Bdd for the current connection, builds a SQL string, binds its values (dates as second
 * counts from DateMetier.RechercherNombreSecondesDansLaDate), reads all rows into a list and
 * closes the connection only when the second item of DatabaseInfos is true. The season-based
 * searches share one rule: a season starts on 1 July of annee_debut, ends twelve months later with
 * that end excluded, and its rows are looked up as archived once that end lies before
 * dateActuelle. No method lets an exception escape; each logs it through Monitoring.Exception with
 * the class and method name and returns whatever it had gathered so far, so callers get an empty
 * or partial list rather than an error.
 */
using System;
using System.Collections.Generic;
using LibMETIER.Calendrier;
using System.Data.SQLite;
using System.Data;
using LibMETIER.Dates;
using LibMETIER.Competitions;
using LibBDD;
using LibMETIER.Matchs;
using LibTRANSVERSE.Helper;

namespace LibDAO.Calendriers
{
    public partial class Calendrier_DAO
    {
        /// <summary>
        /// Recherche un match selon une date et une compétition
        /// </summary>
        /// <param name="date"></param>
        /// <param name="id_competition">competition_id </param>
        public static List<CalendrierMatch> RechercherMatchParDateEtCompetition(DateTime date, int id_competition)
        {
            // Created before the try so that the method returns an empty list, never null, when
            // the connection or the query fails.
            List<CalendrierMatch> ret = new List<CalendrierMatch>();
            try
            {

                // Item1 is the connection the command below runs on; Item2 decides at the end
                // whether this method closes it.
                DatabaseInfos dbi= Connexion_Bdd.getCurrentSQLiteConnection();

                // Both date bounds are inclusive, so the query keeps every match whose stored
                // second count falls between the first and the last second of the given day.
                String rqt = "SELECT DYN_calendrier.* " +
                            "FROM DYN_calendrier " +
                            "WHERE competition_id = @id1 " +
                                "AND DYN_calendrier.[date] >= @date1 " +
                                "AND DYN_calendrier.[date] <= @date2";
                using (SQLiteCommand cmd = new SQLiteCommand(rqt, dbi.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id1", DbType.Int32) { Value = id_competition });
                    // The time part of date is dropped and replaced with 00:00:00 here and
                    // 23:59:59 on the next line, so a call made with 14:30 on some day matches the
                    // same rows as a call at midnight of that day.
                    cmd.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(date.Year, date.Month, date.Day, 0, 0, 0)) });
                    cmd.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(date.Year, date.Month, date.Day, 23, 59, 59)) });

                    // Each row read is passed straight to the CalendrierMatch constructor, which
                    // takes its fields from the current reader position; rows come back in the
                    // order SQLite returns them, as no ORDER BY is given.
                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            ret.Add(new CalendrierMatch(dr));
                        }
                        dr.Close();
                    }
                }

                // The connection is closed only when Item2 is true; otherwise it is left open
                // after the method returns.
                if (dbi.Item2)
                    dbi.Item1.Close();


            }
            catch (Exception e)
            {
                // The detail string names the class and method so the logged exception can be
                // traced; the list filled so far is still returned below.
                String sDetail = "Calendrier_DAO > " +  MethodInfoHelper.GetCurrentMethod("RechercherMatchParDateEtCompetition").ToString();
                Monitoring.Exception(e, sDetail);
            }


            return ret;
        }


        /// <summary>
        /// Recherche les matchs d'une date pour une liste de compétitions
        /// </summary>
        /// <param name="date"></param>
        /// <param name="competitions">compétitions concernées</param>
        /// <param name="inclure_matchs_amicaux">inclut ou non les matchs amicaux</param>
        public static List<CalendrierMatch> RechercherMatchParDate(DateTime date, List<Competition> competitions, bool inclure_matchs_amicaux)
        {
            List<CalendrierMatch> ret = new List<CalendrierMatch>();
            try
            {

                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();
                // Builds the comma-separated id list for the IN clause: competitions with ids 3, 7
                // and 12 give "3,7,12", and an empty list leaves strOr empty, giving "IN ()".
                String strOr = string.Empty;
                for (int icomp = 0; icomp < competitions.Count; icomp++)
                {
                    if (icomp > 0)
                        strOr+=",";
                    strOr += competitions[icomp].Id;
                }
                // The friendlies filter is appended only when inclure_matchs_amicaux is false,
                // comparing type_competition with the byte value of
                // Competition.TypeOfCompetition.MatchsAmicaux; when true, matches of every type in
                // the listed competitions are kept.
                String rqt = "SELECT DYN_calendrier.* " +
                            "FROM DYN_calendrier " +
                            "WHERE competition_id IN ("+strOr+") " +
                                "AND DYN_calendrier.[date] >= @date1 " +
                                "AND DYN_calendrier.[date] <= @date2 " + (!inclure_matchs_amicaux ? " AND type_competition!=" + (Byte)Competition.TypeOfCompetition.MatchsAmicaux : "");
                using (SQLiteCommand cmd = new SQLiteCommand(rqt, dbi.Item1))
                {
                    cmd.Prepare();
                    // Same whole-day window as RechercherMatchParDateEtCompetition: midnight to
                    // 23:59:59 of the given day, both ends included.
                    cmd.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(date.Year, date.Month, date.Day, 0, 0, 0)) });
                    cmd.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(date.Year, date.Month, date.Day, 23, 59, 59)) });

                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            ret.Add(new CalendrierMatch(dr));
                        }
                        dr.Close();
                    }
                }

                if (dbi.Item2)
                    dbi.Item1.Close();


            }
            catch (Exception e)
            {
                String sDetail = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchParDate").ToString();
                Monitoring.Exception(e, sDetail);
            }


            return ret;
        }
        /// <summary>
        /// Recherche les matchs d'une journée de championnat pour une saison et une phase
        /// </summary>
        public static List<CalendrierMatch> RechercherMatchParChampionnat(int id_competition, int journee, int annee_debut, DateTime dateActuelle, int id_phase)
        {
            List<CalendrierMatch> ret = new List<CalendrierMatch>();
            try
            {

                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();
                // Season window: for annee_debut N, d1 is 1 July of N and d2 is 1 July of N+1,
                // twelve months later.
                DateTime d1 = new DateTime(annee_debut, 7, 1);
                DateTime d2 = d1.AddMonths(12);
                // archive becomes 1 only when the season end d2 is strictly before dateActuelle;
                // while the season is running, or when dateActuelle equals d2 exactly, it stays 0
                // and the query looks at non-archived rows.
                Byte archive = 0;
                if (d2 < dateActuelle)
                    archive = 1;
                // The upper bound is strict, so a match stored at exactly the first second of 1
                // July of the next year belongs to the next season, not this one.
                String rqt = "SELECT DYN_calendrier.* " +
                            "FROM DYN_calendrier " +
                            "WHERE DYN_calendrier.[date] >= @date1 " +
                                "AND DYN_calendrier.[date] < @date2  " +
                                "AND competition_id = @idc " +
                                "AND journe = @journe " +
                                "AND archives = @archives " +
                                "AND id_phase=@type";
                using (SQLiteCommand cmd = new SQLiteCommand(rqt, dbi.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(d1) });
                    cmd.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(d2) });
                    cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = id_competition });
                    // journee is bound as Int16 against the journe column, and id_phase is matched
                    // against the id_phase column through the @type name.
                    cmd.Parameters.Add(new SQLiteParameter("@journe", DbType.Int16) { Value = journee });
                    cmd.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = archive });
                    cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Int32) { Value = id_phase });

                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            ret.Add(new CalendrierMatch(dr));
                        }
                        dr.Close();
                    }
                }

                if (dbi.Item2)
                    dbi.Item1.Close();


            }
            catch (Exception e)
            {
                String sDetail = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchParChampionnat").ToString();
                Monitoring.Exception(e, sDetail);
            }


            return ret;
        }

        /// <summary>
        /// Recherche tous les matchs oppozant toutes les équipes se trouvant dans la liste __EquipesAEgalite
        /// </summary>
        public static List<CalendrierMatch> RechercherLesConfrontationsEntrePlusieursEquipes(int id_competition, int id_phase, int annee_debut, DateTime dateActuelle, List<int> _EquipesAEgalite)
        {
            List<CalendrierMatch> ret = new List<CalendrierMatch>();
            try
            {

                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();
                DateTime d1 = new DateTime(annee_debut, 7, 1);
                DateTime d2 = d1.AddMonths(12);
                // Same archive rule as RechercherMatchParChampionnat: 1 once the season starting
                // in July of annee_debut has ended before dateActuelle.
                Byte archive = 0;
                if (d2 < dateActuelle)
                    archive = 1;

                // Builds a parenthesised list of the tied team ids: [4, 9, 15] becomes "(4,9,15)".
                // The same string is used for both the home and the away column.
                String equipes = "(";
                for (int iequ = 0; iequ < _EquipesAEgalite.Count; iequ++)
                {
                    if (iequ > 0)
                        equipes += ",";
                    equipes += _EquipesAEgalite[iequ];
                }
                equipes += ")";
                

                // Because both equipe_home and equipe_away must be in the list, only matches
                // played between two tied teams are returned: with teams 4 and 9, a 4 v 9 match is
                // kept but a 4 v 11 match is not.
                String rqt = "SELECT DYN_calendrier.* " +
                            "FROM DYN_calendrier " +
                            // NE PAS METTRE LA CONDITION SUR DATE1, CAR SINON ON RECUPERE PAS LES MATCHS QUI ONT ETE JOUES
                                "WHERE DYN_calendrier.[date] <= @date2  " +
                                "AND competition_id = @idc " +
                                "AND archives = @archives " +
                                "AND id_phase=@type AND equipe_home IN " + equipes + " AND equipe_away IN " + equipes;
                using (SQLiteCommand cmd = new SQLiteCommand(rqt, dbi.Item1))
                {
                    cmd.Prepare();
                    // The only date bound is dateActuelle, passed as given, so matches stored
                    // after it are left out.
                    cmd.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateActuelle) });
                    cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = archive });
                    cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Int32) { Value = id_phase });

                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            ret.Add(new CalendrierMatch(dr));
                        }
                        dr.Close();
                    }
                }

                if (dbi.Item2)
                    dbi.Item1.Close();

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLesConfrontationsEntrePlusieursEquipes"));
            }


            return ret;
        }


        /// <summary>
        /// Recherche le total des points d'une équipe et ajoute également le total des points de ses adversaires
        /// </summary>
        public static List<int[]> RechercherLesPointsAveragesDesEquipes(int id_competition, int id_phase, Int16 annee_debut, DateTime dateActuelle, List<int> _equipes)
        {
            // Each entry is {team id, points scored, points conceded}, one per id in _equipes and
            // in the same order; a duplicate id yields a duplicate entry.
            List<int[]> ret = new List<int[]>();
            try
            {

                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();
                DateTime d1 = new DateTime(annee_debut, 7, 1);
                DateTime d2 = d1.AddMonths(12);
                

                // One query runs per team, all on the same connection, which is closed only after
                // the loop.
                for (int iequ = 0; iequ < _equipes.Count; iequ++)
                {
                    // The query joins each result to its calendar row through id_match and
                    // match_id and keeps only rows of type Coupe in the given competition and
                    // phase, with archives equal to 0, where the team plays either at home or
                    // away.
                    String rqt =     "SELECT home_score, away_score, equipe_home, equipe_away FROM DYN_resultat, DYN_calendrier " +
                                     "WHERE DYN_resultat.id_match=DYN_calendrier.match_id  " +
                                        " AND DYN_calendrier.competition_id="+id_competition+" " +
                                        " AND DYN_calendrier.type_competition=" + (Byte)Competition.TypeOfCompetition.Coupe + "" +
                                        " AND (DYN_calendrier.equipe_home=" + _equipes[iequ] + " OR DYN_calendrier.equipe_away=" + _equipes[iequ] + " )" +
                                        " AND id_phase=" + id_phase + " AND DYN_calendrier.archives=" + (Byte)0 + "";

                    using (SQLiteCommand cmd = new SQLiteCommand(rqt, dbi.Item1))
                    {
                        using (SQLiteDataReader dr = cmd.ExecuteReader())
                        {
                            // Totals restart at zero for every team, so a team with no matching
                            // rows gets {id, 0, 0}.
                            Int32 score_total = 0;
                            Int32 adv_score_total = 0;
                            while (dr.Read())
                            {
                                // The team's own score is taken from home_score when it played at
                                // home and from away_score otherwise; the other side's score goes
                                // to adv_score_total.
                                if (Convert.ToInt32(dr["equipe_home"]) == _equipes[iequ])
                                {
                                    // Results of exactly 30-0 or 0-30 are skipped and add nothing
                                    // to either total, whichever side the team was on.
                                    if ( (Convert.ToInt32(dr["home_score"]) == 30
                                         && Convert.ToInt32(dr["away_score"]) == 0) || (Convert.ToInt32(dr["home_score"]) == 0
                                         && Convert.ToInt32(dr["away_score"]) == 30))
                                    {
                                        // on ne prend pas en compte
                                    }
                                    else
                                    {
                                        // Worked example for team 5: a home win 2-1 gives 2 scored
                                        // and 1 conceded, then an away game lost 3-0 adds 0 and 3,
                                        // for totals of 2 and 4; a 30-0 home game would leave both
                                        // unchanged.
                                        score_total += Convert.ToInt32(dr["home_score"]);
                                        adv_score_total += Convert.ToInt32(dr["away_score"]);
                                    }
                                }
                                else
                                {
                                    if ((Convert.ToInt32(dr["home_score"]) == 30
                                         && Convert.ToInt32(dr["away_score"]) == 0) || (Convert.ToInt32(dr["home_score"]) == 0
                                         && Convert.ToInt32(dr["away_score"]) == 30))
                                    {
                                        // on ne prend pas en compte
                                    }
                                    else
                                    {
                                        adv_score_total += Convert.ToInt32(dr["home_score"]);
                                        score_total += Convert.ToInt32(dr["away_score"]);
                                    }
                                }
                            }
                            dr.Close();
                            // Added only after the reader is exhausted, so if an exception occurs
                            // during this team's query no entry is added for it, and the earlier
                            // teams' entries are all the caller receives.
                            ret.Add(new Int32[] { _equipes[iequ], score_total, adv_score_total });
                        }
                    }
                }

                if (dbi.Item2)
                    dbi.Item1.Close();

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLesPointsAveragesDesEquipes"));
            }


            return ret;
        }




        /// <summary>
        /// Recherche les matchs d'une journée de championnat pour une saison, une phase et un groupe
        /// </summary>
        public static List<CalendrierMatch> RechercherMatchParChampionnat(int id_competition, int journee, int annee_debut, DateTime dateActuelle, int id_phase, Byte groupe)
        {
            List<CalendrierMatch> ret = new List<CalendrierMatch>();
            try
            {

                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();
                DateTime d1 = new DateTime(annee_debut, 7, 1);
                DateTime d2 = d1.AddMonths(12);
                Byte archive = 0;
                if (d2 < dateActuelle)
                    archive = 1;
                // Same season window, archive rule and strict upper bound as the overload without
                // a group, with one more equality filter on the groupe column.
                String rqt = "SELECT DYN_calendrier.* " +
                            "FROM DYN_calendrier " +
                            "WHERE DYN_calendrier.[date] >= @date1 " +
                                "AND DYN_calendrier.[date] < @date2  " +
                                "AND competition_id = @idc " +
                                "AND journe = @journe " +
                                "AND archives = @archives " +
                                "AND id_phase=@type " +
                                "AND groupe=@groupe";
                using (SQLiteCommand cmd = new SQLiteCommand(rqt, dbi.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(d1) });
                    cmd.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(d2) });
                    cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@journe", DbType.Int16) { Value = journee });
                    cmd.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = archive });
                    cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Int32) { Value = id_phase });
                    // groupe is bound as a single byte, so only groups 0 to 255 can be requested.
                    cmd.Parameters.Add(new SQLiteParameter("@groupe", DbType.Byte) { Value = groupe });

                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            ret.Add(new CalendrierMatch(dr));
                        }
                        dr.Close();
                    }
                }

                if (dbi.Item2)
                    dbi.Item1.Close();


            }
            catch (Exception e)
            {
                String sDetail = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchParChampionnat").ToString();
                Monitoring.Exception(e, sDetail);
            }


            return ret;
        }
        /// <summary>
        /// Renvoie TOUS les matchs appartenant aux pays_id correspondant au calendrier
        /// </summary>
        public static List<CalendrierMatch> RechercherMatchParChampionnat(CalendrierMatch calendrier)
        {
            List<CalendrierMatch> ret = new List<CalendrierMatch>();
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();
                // archive is fixed at 0, so only non-archived rows are returned, whatever the
                // season.
                Byte archive = 0;

                // Competition, country and competition type all come from the given
                // CalendrierMatch; its date, teams and round play no part, so every match sharing
                // those three values comes back.
                String rqt = "SELECT DYN_calendrier.* " +
                            "FROM DYN_calendrier " +
                            "WHERE competition_id = @idc " +
                            "AND archives = @archives " +
                            "AND pays_id=" + calendrier.Pays_id + " AND type_competition=" + calendrier.Type_competition;

                using (SQLiteCommand cmd = new SQLiteCommand(rqt, dbi.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = calendrier.IdCompetition });
                    cmd.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = archive });

                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            ret.Add(new CalendrierMatch(dr));
                        }
                        dr.Close();
                    }
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                String sDetail = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchParChampionnat").ToString();
                Monitoring.Exception(e, sDetail);
            }
            return ret;
        }
        /// <summary>
        /// Recherche les matchs non archivés d'une compétition
        /// </summary>
        public static List<CalendrierMatch> RechercherMatchParChampionnat(int idl)
        {
            // The log detail is built before the try, so it is ready even if the connection
            // request itself fails.
            String sDetail = "Calendrier_DAO > " +  MethodInfoHelper.GetCurrentMethod("RechercherMatchParChampionnat").ToString();
            List<CalendrierMatch> ret = new List<CalendrierMatch>();
            try
            {

                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();

                Byte archive = 0;

                // No date or round filter applies: every non-archived row of the competition is
                // returned.
                String rqt = "SELECT DYN_calendrier.* " +
                            "FROM DYN_calendrier " +
                            "WHERE competition_id = @idc " +
                                "AND archives = @archives  ";
                using (SQLiteCommand cmd = new SQLiteCommand(rqt, dbi.Item1))
                {
                    cmd.Prepare();

                    cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = idl });
                    cmd.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = archive });

                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            ret.Add(new CalendrierMatch(dr));
                        }
                        dr.Close();
                    }
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, sDetail);
            }
            return ret;
        }
        /// <summary>
        /// Recherche les matchs d'une compétition à une date donnée
        /// </summary>
        public static List<CalendrierMatch> RechercherMatchParChampionnatDate(int idl, DateTime date)
        {
            String sDetail = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchParChampionnatDate").ToString();
            List<CalendrierMatch> ret = new List<CalendrierMatch>();
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();
                // Same query and whole-day window as RechercherMatchParDateEtCompetition, with the
                // competition bound under the @id name.
                String rqt = "SELECT DYN_calendrier.* " +
                             "FROM DYN_calendrier " +
                             "WHERE competition_id = @id " +
                                "AND DYN_calendrier.[date] >= @date1 " +
                                "AND DYN_calendrier.[date] <= @date2";
                using (SQLiteCommand cmd = new SQLiteCommand(rqt, dbi.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = idl });
                    cmd.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(date.Year, date.Month, date.Day, 0, 0, 0)) });
                    cmd.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(date.Year, date.Month, date.Day, 23, 59, 59)) });

                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            ret.Add(new CalendrierMatch(dr));
                        }
                        dr.Close();
                    }
                }
                if (dbi.Item2)
                    dbi.Item1.Close();


            }
            catch (Exception e)
            {
                Monitoring.Exception(e, sDetail);
            }
            return ret;
        }


        /// <summary>
        /// Recherche les matchs de l'équipe se déroulant dans les stades extérieurs de façon à savoir ou jouer l'équipe ciblée
        /// </summary>
        public static List<CalendrierMatch> RechercherMatchExterieurSelonPlage(int id_eq, DateTime d1, DateTime d2)
        {
            List<CalendrierMatch> ret = new List<CalendrierMatch>();
            try
            {

                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only equipe_away is tested, so the team's home matches are excluded, and no
                // competition filter applies: away matches from every competition in the range are
                // returned.
                String rqt = " SELECT * FROM DYN_calendrier " +
                               " WHERE date >= @date1 " +
                               " AND date < @date2  " +
                               " AND equipe_away = @ide ";

                using (SQLiteCommand cmd = new SQLiteCommand(rqt, dbi.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@ide", DbType.Int32) { Value = id_eq });
                    // Unlike the day searches, d1 and d2 are used as given, without being cut to
                    // whole days; d1 is inclusive and d2 exclusive, so consecutive ranges sharing
                    // a bound do not return a match twice.
                    cmd.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(d1) });
                    cmd.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(d2) });

                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            ret.Add( new CalendrierMatch(dr));
                        }
                        dr.Close();
                    }
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                String sDetail = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchExterieurSelonPlage").ToString();
                Monitoring.Exception(e, sDetail);
            }

            return ret;
        }

        /// <summary>
        /// Recherche les matchs d'une compétition (ou de toutes si aucune n'est précisée) sur une plage de dates
        /// </summary>
        public static List<CalendrierMatch> RechercherMatchSelonPlage(int id_competition, DateTime d1, DateTime d2)
        {
            List<CalendrierMatch> ret = new List<CalendrierMatch>();
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();

                // An id_competition of 0 or less adds no clause, returning matches of all
                // competitions in the range; any positive id restricts it to that competition.
                String cond = "";
                if (id_competition > 0)
                    cond = " AND competition_id = @idc";

                String rqt = " SELECT DYN_calendrier.* " +
                               "FROM DYN_calendrier " +
                               "WHERE date >= @date1 " +
                               "AND date < @date2  " + cond + " " +
                               "";


                using (SQLiteCommand cmd = new SQLiteCommand(rqt, dbi.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = id_competition });
                    // Half-open range as in RechercherMatchExterieurSelonPlage: d1 included, d2
                    // excluded.
                    cmd.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(d1) });
                    cmd.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(d2) });

                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            ret.Add(new CalendrierMatch(dr));
                        }
                        dr.Close();
                    }
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                String sDetail = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchSelonPlage").ToString();
                Monitoring.Exception(e, sDetail);
            }
            return ret;
        }


        /// <summary>
        /// Recherche les résultats des matchs s'étant déroulés pour la compétition cible
        /// </summary>
        public static List<TupleGameAndResult> RechercherMatchSelonCompetitionEquipe(Int32 id_equipe, int id_competition, int id_phase, Byte archive)
        {
            List<TupleGameAndResult> ret = new List<TupleGameAndResult>();
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();
                // The FROM list with ON joins each calendar row to its result row; a match without
                // a row in DYN_resultat is not returned, so only matches that have a stored result
                // appear.
                String rqt = " SELECT * " +
                          "FROM DYN_calendrier, DYN_resultat " +
                          "ON DYN_resultat.id_match=DYN_calendrier.match_id " +
                          " WHERE archives=@archives " +
                          " AND (equipe_home = @id_equipe1 OR equipe_away = @id_equipe2) " +
                          " AND competition_id=@id_competition AND id_phase=@phase";
                using (SQLiteCommand cmd = new SQLiteCommand(rqt, dbi.Item1))
                {
                    cmd.Prepare();

                    // The team id is bound twice under two names, once for the home test and once
                    // for the away test.
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe1", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe2", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    // archive here comes from the caller rather than from a season rule, so the
                    // same method reads either current or archived rows.
                    cmd.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = archive });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {


                        while (dr.Read())
                        {
                            // Both the CalendrierMatch and the ResultatMatch are built from the
                            // same reader row, since SELECT * returns the columns of both tables
                            // together.
                            ret.Add(new TupleGameAndResult(new CalendrierMatch(dr), new ResultatMatch(dr)));
                        }
                        dr.Close();
                    }
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                String sDetail = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchSelonCompetitionEquipe").ToString();
                Monitoring.Exception(e, sDetail);
            }
            return ret;
        }
    }
}
