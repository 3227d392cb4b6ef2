/*
 * Accumulates match statistics for three kinds of match (played, simulated and quick-simulated) in
 * process-wide static fields and writes them out as a semicolon-separated text report. The
 * StatistiquesMoyennes objects hold the per-category totals and averages. The plain int counters
 * hold figures those objects do not carry, such as offensive and defensive fouls, travelling
 * turnovers, injuries and possession timings. SauvegarderLesStatistiques is the single entry
 * point. It writes one header line and then one row per category, and each row is built by its own
 * private method in the exact column order of the header.
 */
using System;
using System.IO;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;

namespace LibMETIER.Matchs
{
    public class AnalyseStatistiquesMatchs
    {
        /// <summary>
        /// Prefix that identifies this class in the text passed to Monitoring.Exception.
        /// </summary>
        private const string nomClasse = "AnalyseStatistiquesMatchs";

        /// <summary>
        /// These are shared by every caller in the process; this class only reads them and never
        /// resets them.
        /// </summary>
        public static StatistiquesMoyennes statsMatchJoue = new StatistiquesMoyennes();
        public static StatistiquesMoyennes statsMatchSimule = new StatistiquesMoyennes();
        public static StatistiquesMoyennes statsMatchSimuleRapide = new StatistiquesMoyennes();

        /// <summary>
        /// Raw counters that the report prints directly or divides. Being public and static, each
        /// keeps its value across matches until something outside this class changes it.
        /// </summary>
        public static int FAUTE_OFFENSIVE_JOUE = 0;
        public static int FAUTE_OFFENSIVE_SIMULE = 0;
        public static int FAUTE_DEFENSIVE_JOUE = 0;
        public static int FAUTE_DEFENSIVE_SIMULE = 0;
        /// <summary>
        /// TEMPS_POSSESSION and DUREE_MONTEE_BALLE are running sums; the report divides each one by
        /// the matching NB_ count to get an average.
        /// </summary>
        public static int TEMPS_POSSESSION_JOUE = 0;
        public static int TEMPS_POSSESSION_SIMULE = 0;
        public static int NB_POSSESSION_SIMULE = 0;
        public static int NB_POSSESSION_JOUE = 0;
        public static int DUREE_MONTEE_BALLE_SIMULE = 0;
        public static int DUREE_MONTEE_BALLE_JOUE = 0;
        public static int NB_MONTEE_BALLE_SIMULE = 0;
        public static int NB_MONTEE_BALLE_JOUE = 0;
        public static int BALLES_PERDUES_MARCHER_SIMULE = 0;
        public static int BALLES_PERDUES_MARCHER_JOUE = 0;
        public static int NB_BLESSE_JOUE = 0;
        public static int NB_BLESSE_SIMULE = 0;
        public static int NB_BLESSE_SIMULE_RAPIDE = 0;

        public static string SauvegarderLesStatistiques()
        {
            string _fichierSauvegarde = string.Empty;

            try
            {
                // When no category has recorded a match, nothing is written and an empty string is
                // returned.
                if ((statsMatchJoue.Nb_match > 0) || statsMatchSimule.Nb_match > 0 || statsMatchSimuleRapide.Nb_match > 0)
                {
                    // Day, month, hour, minute and second are appended as plain numbers with no
                    // separators or zero padding. The path is relative, so the file lands in the
                    // current working directory.
                    string nomDuFichier = "LogStatsJouesVsSimules_" + DateTime.Now.Day + DateTime.Now.Month + DateTime.Now.Hour + DateTime.Now.Minute + DateTime.Now.Second + ".txt";

                    // File.CreateText overwrites any existing file with the same name.
                    StreamWriter file = File.CreateText(nomDuFichier);
                    file.WriteLine(GetHeaders());
                    file.WriteLine(GetDataJoue());
                    file.WriteLine(GetDataSimule());
                    file.WriteLine(GetDataSimuleRapide());
                    file.Close();

                    // The name is returned only after the file has been written and closed, so a
                    // non-empty result means a complete report.
                    _fichierSauvegarde = nomDuFichier;
                }
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and the empty string is returned, so callers
                // must check the result rather than expect an exception.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return _fichierSauvegarde;
        }

        private static string GetHeaders()
        {
            // 23 columns. Every data row must produce its values in exactly this order and count,
            // each followed by a semicolon.
            return "Type;Nb_games;points_total;3pts_made;3pts_attempts;shots_made;shots_attempts;FT_made;FT_attempts;assists;def_rebounds;off_rebounds;blocks;offensive_fouls;travellings;turnovers;steals;defensives_fouls_in_game;total_defensive_fouls;injuries;possession_duration_average;montee_balle(remaining time);Nb_possession;";
        }

        private static string GetDataJoue()
        {
            // Averages use integer division and fall back to 0 when the count is zero. For
            // example, a possession total of 250 over 12 possessions gives 20, not 20.83.
            return "Played;"
                + statsMatchJoue.Nb_match + ";"
                + statsMatchJoue.PointsCumuleOuMoyen(1) + ";"
                + statsMatchJoue.Trois_pts_reussis + ";"
                + statsMatchJoue.Trois_pts_tentes + ";"
                + statsMatchJoue.Tir_reussis + ";"
                + statsMatchJoue.Tir_tentes + ";"
                + statsMatchJoue.Lf_reussis + ";"
                + statsMatchJoue.Lf_tentes + ";"
                + statsMatchJoue.PassesDecisivesCumuleOuMoyen(1) + ";"
                + statsMatchJoue.RebondsDefCumuleOuMoyen(1) + ";"
                + statsMatchJoue.RebondsOffCumuleOuMoyen(1) + ";"
                + statsMatchJoue.ContresCumuleOuMoyen(1) + ";"
                + FAUTE_OFFENSIVE_JOUE + ";"
                + BALLES_PERDUES_MARCHER_JOUE + ";"
                + statsMatchJoue.BallesPerduesCumuleOuMoyen(1) + ";"
                + statsMatchJoue.InterceptionsCumuleOuMoyen(1) + ";"
                + FAUTE_DEFENSIVE_JOUE + ";"
                + statsMatchJoue.FautesCumuleOuMoyen(1) + ";"
                + NB_BLESSE_JOUE + ";"
                + (NB_POSSESSION_JOUE > 0 ? TEMPS_POSSESSION_JOUE / NB_POSSESSION_JOUE : 0) + ";"
                + (NB_MONTEE_BALLE_JOUE > 0 ? DUREE_MONTEE_BALLE_JOUE / NB_MONTEE_BALLE_JOUE : 0) + ";"
                + NB_POSSESSION_JOUE + ";"

                ;
        }

        private static string GetDataSimule()
        {
            // Same column layout as the played row, fed from the simulated statistics and the
            // _SIMULE counters.
            return "Simulated;"
                + statsMatchSimule.Nb_match + ";"
                + statsMatchSimule.PointsCumuleOuMoyen(1) + ";"
                + statsMatchSimule.Trois_pts_reussis + ";"
                + statsMatchSimule.Trois_pts_tentes + ";"
                + statsMatchSimule.Tir_reussis + ";"
                + statsMatchSimule.Tir_tentes + ";"
                + statsMatchSimule.Lf_reussis + ";"
                + statsMatchSimule.Lf_tentes + ";"
                + statsMatchSimule.PassesDecisivesCumuleOuMoyen(1) + ";"
                + statsMatchSimule.RebondsDefCumuleOuMoyen(1) + ";"
                + statsMatchSimule.RebondsOffCumuleOuMoyen(1) + ";"
                + statsMatchSimule.ContresCumuleOuMoyen(1) + ";"
                + FAUTE_OFFENSIVE_SIMULE + ";"
                + BALLES_PERDUES_MARCHER_SIMULE + ";"
                + statsMatchSimule.BallesPerduesCumuleOuMoyen(1) + ";"
                + statsMatchSimule.InterceptionsCumuleOuMoyen(1) + ";"
                + FAUTE_DEFENSIVE_SIMULE + ";"
                + statsMatchSimule.FautesCumuleOuMoyen(1) + ";"
                + NB_BLESSE_SIMULE + ";"
                + (NB_POSSESSION_SIMULE > 0 ? TEMPS_POSSESSION_SIMULE / NB_POSSESSION_SIMULE : 0) + ";"
                + (NB_MONTEE_BALLE_SIMULE > 0 ? DUREE_MONTEE_BALLE_SIMULE / NB_MONTEE_BALLE_SIMULE : 0) + ";"
                + NB_POSSESSION_SIMULE + ";"
                ;
        }

        private static string GetDataSimuleRapide()
        {
            // Placeholder dashes fill the two foul/travelling columns, the in-game defensive-foul
            // column and the three possession columns, so the row still has the header's 23
            // columns.
            return "Quick Simulation;"
                + statsMatchSimuleRapide.Nb_match + ";"
                + statsMatchSimuleRapide.PointsCumuleOuMoyen(1) + ";"
                + statsMatchSimuleRapide.Trois_pts_reussis + ";"
                + statsMatchSimuleRapide.Trois_pts_tentes + ";"
                + statsMatchSimuleRapide.Tir_reussis + ";"
                + statsMatchSimuleRapide.Tir_tentes + ";"
                + statsMatchSimuleRapide.Lf_reussis + ";"
                + statsMatchSimuleRapide.Lf_tentes + ";"
                + statsMatchSimuleRapide.PassesDecisivesCumuleOuMoyen(1) + ";"
                + statsMatchSimuleRapide.RebondsDefCumuleOuMoyen(1) + ";"
                + statsMatchSimuleRapide.RebondsOffCumuleOuMoyen(1) + ";"
                + statsMatchSimuleRapide.ContresCumuleOuMoyen(1) + ";"
                + "-;-;" // Pas de data sur les fautes
                + statsMatchSimuleRapide.BallesPerduesCumuleOuMoyen(1) + ";"
                + statsMatchSimuleRapide.InterceptionsCumuleOuMoyen(1) + ";"
                + "-;"  // Pas de data sur les fautes defensives
                + statsMatchSimuleRapide.FautesCumuleOuMoyen(1) + ";"
                + NB_BLESSE_SIMULE_RAPIDE + ";"
                + "-;-;-;"  // Pas de data sur la possession 
                ;
        }
    }
}
