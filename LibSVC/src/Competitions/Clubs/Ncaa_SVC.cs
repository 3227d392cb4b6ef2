/*
 * Reads and ranks the NCAA season. It loads one matchday's games for a conference from SQLite,
 * fills conference win-loss records into standings, and derives RPI inputs from season results.
 * CalculerLesRPI loads the whole-league standings and season games, then computes each team's
 * winning percentage. It then computes opponents' and opponents' opponents' percentages in two
 * passes and lets each entry compute its RPI. The query and RPI methods log exceptions and return
 * what they have, while the standings method has no handler and lets errors through.
 */
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions.Clubs;
using System.Collections.Generic;
using System.Linq;
using LibSVC.Classements;
using LibSVC.Calendriers;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibBDD;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibCONSTANTES.Competitions;

namespace LibSVC.Competitions.Clubs
{
    public class Ncaa_SVC
    {
        private const string nomClasse = "Ncaa_SVC";

        public static List<CalendrierMatch> RechercherMatchNCAASR(int journee, int annee_debut, int id_phase, int conference)
        {
            List<CalendrierMatch> calendMatchs = new List<CalendrierMatch>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // The season window runs from July 1 of annee_debut up to, but not including, July
                // 1 of the next year, passed to SQLite as seconds through DateMetier.
                System.DateTime dt = new System.DateTime(annee_debut, 7, 1);
                // The default query links a game only through the home team's division row, so
                // with a conference filter it keeps games whose home team is in that conference. A
                // negative conference drops the filter. Numbers are concatenated into the SQL,
                // while the two dates are parameters.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT DISTINCT DYN_calendrier.* FROM DYN_calendrier,DYN_classement_divisions WHERE " +
                    "idt=equipe_home "
                    + (conference > -1 ? " AND conf=" + conference : "") + " AND journe=" + journee + " AND competition_id=" + Competitions_CONSTANTES.ID_NCAA + " AND DYN_calendrier.id_phase=" + id_phase + " AND " +
                    "( (date>=@date1) AND (date<@date2))", dbInfos.Item1))
                {
                    // For matchdays up to 12, the query is replaced by one joining the division
                    // rows of both teams, so a game is kept when either side belongs to the
                    // conference.
                    if (journee <= 12)
                    {
                        cmd.CommandText =
                            "SELECT DISTINCT DYN_calendrier.* FROM DYN_calendrier,DYN_classement_divisions as cl1 ON " +
                            "cl1.idt=equipe_home, " +
                            "DYN_classement_divisions as cl2 ON cl2.idt=equipe_away " +
                            "WHERE  "
                            + (conference > -1 ? "(cl1.conf=" + conference + " OR cl2.conf=" + conference + ") AND " : "") +
                            " journe=" + journee + " AND " +
                            "competition_id=" + Competitions_CONSTANTES.ID_NCAA + " AND " +
                            "DYN_calendrier.id_phase=" + id_phase + "  AND ( (date>=@date1) AND (date<@date2))";
                    }
                    // CommandText is final at this point, so Prepare works on whichever query was
                    // chosen above.
                    cmd.Prepare();
                    SQLiteParameter p1 = new SQLiteParameter("@date1", System.Data.DbType.Int32);
                    p1.Value = DateMetier.RechercherNombreSecondesDansLaDate(dt);
                    cmd.Parameters.Add(p1);
                    SQLiteParameter p2 = new SQLiteParameter("@date2", System.Data.DbType.Int32);
                    p2.Value = DateMetier.RechercherNombreSecondesDansLaDate(dt.AddMonths(12));
                    cmd.Parameters.Add(p2);

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {

                        while (reader.Read())
                        {
                            calendMatchs.Add(new LibMETIER.Calendrier.CalendrierMatch(reader));


                        }
                        reader.Close();
                    }
                }
                // Item2 of the connection tuple decides whether the current SQLite connection is
                // reset once the reader is done.
                if (dbInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, "Ncaa_SVC > " + MethodInfoHelper.GetCurrentMethod());

            }
            // After an exception, the matches read before it are returned.
            return calendMatchs;
        }

        /// <summary>
        /// Has no try/catch, so failures in either lookup reach the caller.
        /// </summary>
        public static List<ClassementConference> RechercherLesClassementsConferencesOrderByPositionConfAsc(int id_competition, short annee, short conference, int id_phase)
        {
            List<ClassementConference> classements = Classements_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(id_competition, annee, conference, id_phase);

            for (int i = 0; i < classements.Count; i++)
            {
                // The standings' conference record is overwritten with counts from the calendar:
                // element 0 holds wins and element 1 losses for this team in this conference and
                // phase.
                int[] v_d_conf = Calendrier_SVC.RechercherResultatsMatchsConference(id_competition, classements[i].IdEquipe, id_phase, conference);
                classements[i].VictoiresConference = v_d_conf[0];
                classements[i].DefaitesConference = v_d_conf[1];
            }
            return classements;
        }

        public static List<ClassementConferenceNCAA> CalculerLesRPI(List<ClassementConference> classement)
        {
            List<ClassementConferenceNCAA> classementNCAAs = new List<ClassementConferenceNCAA>();
            try
            {
                // An empty input returns an empty list, since the competition and phase are read
                // from its first entry.
                if (classement.Count > 0)
                {
                    // Percentages need every opponent, so standings for all conferences
                    // (conference -1) of the current season start year are loaded, not only the
                    // teams passed in.
                    List<ClassementConference> classement_toute_ncaa =
                        Classements_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(classement[0].IdCompetition,
                        Calculs.GetAnneeDebut(),
                        -1, classement[0].IdPhase);

                    List<TupleGameAndResult> part_ncaa_season = Calendriers.Calendrier_SVC.RechercherMatchSelonCompetition(
                       classement[0].IdCompetition, classement[0].IdPhase,
                       0);

                    for (int i = 0; i < classement_toute_ncaa.Count; i++)
                    {
                        List<TupleGameAndResult> matchs_successful = part_ncaa_season.Where(
                            u => u.Item1.EquipeHome == classement_toute_ncaa[i].IdEquipe
                            || u.Item1.EquipeAway == classement_toute_ncaa[i].IdEquipe).ToList();
                        ClassementConferenceNCAA classementNCAA = new ClassementConferenceNCAA(classement_toute_ncaa[i], matchs_successful);

                        // cumulatedWins counts home wins and cumulatedLoss counts away games where
                        // the team outscored the home side, so their sum is every win with a
                        // result. For example, 6 home wins and 4 away wins over 16 games played
                        // give 10 / 16 = 0.625. Games with a null result are skipped.
                        double cumulatedWins = matchs_successful.Count(u => u.Item2 != null && (u.Item1.EquipeHome == classementNCAA.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway));
                        double cumulatedLoss = matchs_successful.Count(u => u.Item2 != null && (u.Item1.EquipeAway == classementNCAA.IdEquipe && u.Item2.ScoreAway > u.Item2.ScoreHome));

                        // MatchsJoues comes from the ClassementConferenceNCAA built above, and a
                        // team with no games played gets 0 instead of a division by zero.
                        classementNCAA.WinningPercentage = classementNCAA.MatchsJoues > 0 ? (cumulatedWins + cumulatedLoss) / classementNCAA.MatchsJoues : 0;
                        double opponentsWinningPercentage = 0;

                        // Adds the league-standings Pourcentage of the opponent in every game with
                        // a result, so an opponent met twice counts twice. The sum is then
                        // averaged over MatchsJoues.
                        for (int j = 0; j < matchs_successful.Count; j++)
                        {
                            if (matchs_successful[j].Item2 != null)
                            {
                                int id_equipe_a_chercher = matchs_successful[j].Item1.EquipeHome;
                                if (matchs_successful[j].Item1.EquipeHome == classementNCAA.IdEquipe)
                                    id_equipe_a_chercher = matchs_successful[j].Item1.EquipeAway;
                                opponentsWinningPercentage += classement_toute_ncaa.Where(u => u.IdEquipe == id_equipe_a_chercher).FirstOrDefault().Pourcentage;
                            }
                        }

                        classementNCAA.OpponentsWinningPercentage = classementNCAA.MatchsJoues > 0 ? opponentsWinningPercentage / classementNCAA.MatchsJoues : 0;
                        classementNCAAs.Add(classementNCAA);
                    }

                    // A second pass is needed because a team's opponents' opponents percentage
                    // averages its opponents' OpponentsWinningPercentage, which is only known once
                    // the first loop has filled in every team.
                    for (int i = 0; i < classementNCAAs.Count; i++)
                    {
                        double teamOpponentOpponentWinningPercentage = 0;
                        for (int j = 0; j < classementNCAAs[i].ListeResultats.Count; j++)
                        {
                            if (classementNCAAs[i].ListeResultats[j].Item2 != null)
                            {
                                int id_equipe_a_chercher = classementNCAAs[i].ListeResultats[j].Item1.EquipeHome;
                                if (classementNCAAs[i].ListeResultats[j].Item1.EquipeHome == classementNCAAs[i].IdEquipe)
                                    id_equipe_a_chercher = classementNCAAs[i].ListeResultats[j].Item1.EquipeAway;
                                teamOpponentOpponentWinningPercentage += classementNCAAs.Where(u => u.IdEquipe == id_equipe_a_chercher).FirstOrDefault().OpponentsWinningPercentage;
                            }
                        }

                        classementNCAAs[i].OpponentsOpponentsWinningPercentage = classementNCAAs[i].MatchsJoues > 0 ?
                            teamOpponentOpponentWinningPercentage / classementNCAAs[i].MatchsJoues : 0;

                        // CalculerRPI runs only after all three percentages are set on this entry.
                        classementNCAAs[i].CalculerRPI();

                    }

                }
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, "Ncaa_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
            // Only teams present in the input list are returned, although the whole league was
            // computed to rate them. After an exception, this filter applies to the entries built
            // so far.
            return classementNCAAs.Where(u => classement.Where(i => i.IdEquipe == u.IdEquipe).Count() > 0).ToList();
        }

        /// <summary>
        /// Quadratic in renomee / 5. For example, renomee 50 gives x = 10 and 0.1165 + 0.5277 +
        /// 7.4667 ≈ 8.111, while renomee 0 gives 7.4667. The catch returns 8.
        /// </summary>
        private static double getMoyenneFromRenomee(float renomee)
        {
            try
            {
                float division_par_5 = renomee / 5;
                return 0.001165237 * System.Math.Pow(division_par_5, 2) + 0.052770021 * division_par_5 + 7.4667272;
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, "Ncaa_SVC > " + MethodInfoHelper.GetCurrentMethod());
                return 8;
            }
        }
    }
}
