/*
 * Shows a side-by-side bar chart comparing the two teams' statistics for one played match and
 * keeps it current while the match is simulated. Init stores the match, picks which team goes on
 * the left from the display option, caches the upper-cased localized category labels and calls
 * Remplir, which rebuilds the chart with one bar per team per category. Later UpdateGUI calls can
 * reach UpdateStats, which finds each existing bar by its label and overwrites its value and
 * tooltip instead of rebuilding. Both paths then recompute the fixed Y range and redraw, and Init,
 * Remplir and UpdateStats log exceptions through the monitoring helper instead of letting them
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LibLOCA;
using LibMETIER.IHM;
using LibMETIER.Matchs;
using LibMETIER.Competitions;
using LibMETIER.Calendrier;
using LibMETIER.Joueurs;
using LibMETIER.Equipes;
using LibMETIER.Coachs;
using LibMEMOIRE.Options;
using LibMEMOIRE;
using TMPro;
using LibMETIER.Matchs.Joue;
using LibMETIER.Statistiques;

public class ComparisonStatsController : MonoBehaviour, IPageMatch, IDisposable {

    public ExtendedTextController titleWindow;

    public BarChartController barchart;

    /// <summary>
    /// Match whose Equipes list supplies both teams' Stats; Remplir, UpdateStats and
    /// UpdateScaleChart index it with the two fields below, so it must hold at least two teams, and
    /// it is null after Dispose.
    /// </summary>
    private MatchJoue _M;

    /// <summary>
    /// Indices into _M.Equipes for the left and right side; Init may swap them, and chart series 0
    /// always holds the left team while series 1 holds the right.
    /// </summary>
    private int index_equipe_gauche = 0;
    private int index_equipe_droite = 1;

    #region attributs localisés

    /// <summary>
    /// Upper-cased labels that serve both as each bar's X value and as the key UpdateSerie searches
    /// by; if two categories localize to the same text, that lookup returns the first matching bar
    /// for both.
    /// </summary>
    private string _2ptsLoca;
    private string _3ptsLoca;
    private string _lfLoca;
    private string _evaluationLoca;
    private string _assistLoca;
    private string _defRebLoca;
    private string _offRebLoca;
    private string _interceptionsLoca;
    private string _contresLoca;
    private string _bpLoca;
    private string _fautesLoca;
    private string _fautesProvoquees;
    #endregion

    /// <summary>
    /// Preferred page height, 250 by default, read and written through WantedHeight; the width
    /// counterpart below defaults to 550.
    /// </summary>
    private float _wantedHeight = 250f;

    public float WantedWidth
    {
        get { return _wantedWidth; }
        set { _wantedWidth = value; }
    }

    public float WantedHeight
    {
        get { return _wantedHeight; }
        set { _wantedHeight = value; }
    }

    private float _wantedWidth = 550f;

    /// <summary>
    /// Must run before any refresh: it sets _M and the label keys, and its closing Remplir call
    /// creates the bars that UpdateStats later edits in place.
    /// </summary>
    public void Init(MatchJoue M)
    {
        try
        {
            _M = M;

            titleWindow.Text = Localisation.GetStringFromResources("MATCH_GRAPH");

            // Option 0 puts team 0 on the left, option 1 puts team 1 there; any other value keeps
            // the indices already held, which are 0 and 1 on a fresh instance.
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                case 0:
                    index_equipe_gauche = 0;
                    index_equipe_droite = 1;
                    break;
                case 1:
                    index_equipe_gauche = 1;
                    index_equipe_droite = 0;
                    break;
            }

            _2ptsLoca = Localisation.GetStringFromResources("STAT_COLONNE_3").ToUpper();
            _3ptsLoca = Localisation.GetStringFromResources("CARRIERE_5").ToUpper();
            _lfLoca = Localisation.GetStringFromResources("CARRIERE_6").ToUpper();

            _evaluationLoca = Localisation.GetStringFromResources("CARRIERE_13").ToUpper();
            _assistLoca = Localisation.GetStringFromResources("CARRIERE_9").ToUpper();
            _defRebLoca = Localisation.GetStringFromResources("LISTE_COLONNE_RDEF").ToUpper();
            _offRebLoca = Localisation.GetStringFromResources("LISTE_COLONNE_ROFF").ToUpper();
            _interceptionsLoca = Localisation.GetStringFromResources("CARRIERE_8").ToUpper();
            _contresLoca = Localisation.GetStringFromResources("CARRIERE_10").ToUpper();
            _bpLoca = Localisation.GetStringFromResources("CARRIERE_11").ToUpper();
            _fautesLoca = Localisation.GetStringFromResources("STAT_COLONNE_12").ToUpper();
            _fautesProvoquees = Localisation.GetStringFromResources("STAT_COLONNE_13").ToUpper();

            Remplir();


        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void Remplir()
    {
        try
        {
            // Clearing first keeps a single bar per label in each series, which UpdateSerie relies
            // on when it takes the first bar whose label matches.
            barchart.ClearDatas();

            // Each side's bars take that team's CouleurMaillot and CouleurMaillot2 as the two
            // colours passed to every DataBarChart.
            Color couleur_gauche = _M.Equipes[index_equipe_gauche].CouleurMaillot;
            Color couleur_droite = _M.Equipes[index_equipe_droite].CouleurMaillot;
            Color couleur_gauche2 = _M.Equipes[index_equipe_gauche].CouleurMaillot2;
            Color couleur_droite2 = _M.Equipes[index_equipe_droite].CouleurMaillot2;



            // Bars are added left then right for each category; the last argument, 0 or 1, is the
            // series UpdateSerie later reads back through GetSerie. Percentage tooltips are
            // rounded to one decimal with a percent sign, so 47.36 becomes "47.4%", with the
            // decimal separator following the current culture.
            barchart.AddData(new DataBarChart( Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats._Pourcentage2pts), _2ptsLoca, couleur_gauche, couleur_gauche2, Math.Round(Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats._Pourcentage2pts),1) + "%",0));
            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats._Pourcentage2pts), _2ptsLoca, couleur_droite, couleur_droite2, Math.Round(Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats._Pourcentage2pts), 1) + "%", 1));

            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats._Pourcentage3pts), _3ptsLoca, couleur_gauche, couleur_gauche2, Math.Round(Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats._Pourcentage3pts), 1) + "%", 0));
            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats._Pourcentage3pts), _3ptsLoca, couleur_droite, couleur_droite2, Math.Round(Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats._Pourcentage3pts), 1) + "%", 1));

            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats._PourcentageLf), _lfLoca, couleur_gauche, couleur_gauche2, Math.Round(Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats._PourcentageLf), 1) + "%", 0));
            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats._PourcentageLf), _lfLoca, couleur_droite, couleur_droite2, Math.Round(Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats._PourcentageLf), 1) + "%", 1));

            // Evaluation and the counting categories pass the numeric value itself as the tooltip
            // rather than formatted text.
            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.Evaluation), _evaluationLoca, couleur_gauche, couleur_gauche2, Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.Evaluation), 0));
            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.Evaluation), _evaluationLoca, couleur_droite, couleur_droite2, Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.Evaluation), 1));

            // Every bar from here down sets CoefficientScale to 1.5, while the percentage and
            // Evaluation bars keep the DataBarChart default.
            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.RebondsDef), _defRebLoca, couleur_gauche, couleur_gauche2, Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.RebondsDef), 0) { CoefficientScale = 1.5f });
            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.RebondsDef), _defRebLoca, couleur_droite, couleur_droite2, Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.RebondsDef), 1) { CoefficientScale = 1.5f });

            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.RebondsOff), _offRebLoca, couleur_gauche, couleur_gauche2, Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.RebondsOff), 0) { CoefficientScale = 1.5f });
            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.RebondsOff), _offRebLoca, couleur_droite, couleur_droite2, Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.RebondsOff), 1) { CoefficientScale = 1.5f });

            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.PassesDecisives), _assistLoca, couleur_gauche, couleur_gauche2, Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.PassesDecisives), 0) { CoefficientScale = 1.5f });
            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.PassesDecisives), _assistLoca, couleur_droite, couleur_droite2, Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.PassesDecisives), 1) { CoefficientScale = 1.5f });

            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.Interceptions), _interceptionsLoca, couleur_gauche, couleur_gauche2, Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.Interceptions), 0) { CoefficientScale = 1.5f });
            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.Interceptions), _interceptionsLoca, couleur_droite, couleur_droite2, Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.Interceptions), 1) { CoefficientScale = 1.5f });

            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.Contres), _contresLoca, couleur_gauche, couleur_gauche2, Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.Contres), 0) { CoefficientScale = 1.5f });
            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.Contres), _contresLoca, couleur_droite, couleur_droite2, Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.Contres), 1) { CoefficientScale = 1.5f });

            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.BallesPerdues), _bpLoca, couleur_gauche, couleur_gauche2, Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.BallesPerdues), 0) { CoefficientScale = 1.5f });
            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.BallesPerdues), _bpLoca, couleur_droite, couleur_droite2, Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.BallesPerdues), 1) { CoefficientScale = 1.5f });

            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.Fautes), _fautesLoca, couleur_gauche, couleur_gauche2, Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.Fautes), 0) { CoefficientScale = 1.5f });
            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.Fautes), _fautesLoca, couleur_droite, couleur_droite2, Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.Fautes), 1) { CoefficientScale = 1.5f });

            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.FautesProvoquees), _fautesProvoquees, couleur_gauche, couleur_gauche2, Convert.ToSingle(_M.Equipes[index_equipe_gauche].Stats.FautesProvoquees), 0) { CoefficientScale = 1.5f });
            barchart.AddData(new DataBarChart(Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.FautesProvoquees), _fautesProvoquees, couleur_droite, couleur_droite2, Convert.ToSingle(_M.Equipes[index_equipe_droite].Stats.FautesProvoquees), 1) { CoefficientScale = 1.5f });


            // The range is set after all bars are added and before RefreshGraph redraws the chart.
            UpdateScaleChart();

            barchart.RefreshGraph();
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Whether to refresh is decided by GameSimulationController.DoitOnRafraichir from the timing
    /// flags and the match; only when it returns true are the existing bars updated. This check
    /// sits outside any try block, so an exception from it reaches the caller.
    /// </summary>
    public void UpdateGUI(bool maj_ihm, bool after_long_simulation, int delay_compared_to_simulation, int encours)
    {
        if (GameSimulationController.DoitOnRafraichir(maj_ihm, after_long_simulation, delay_compared_to_simulation, _M))
        {
            UpdateStats();
        }
    }


    /// <summary>
    /// Fixes the Y range from the two Evaluation values only: the minimum is the lower evaluation
    /// if negative, else 0, and the maximum is the higher evaluation if above 100, else 100.
    /// Example: evaluations -5 and 80 give -5 to 100, while 60 and 120 give 0 to 120; values of the
    /// other categories are not considered here.
    /// </summary>
    private void UpdateScaleChart()
    {
        float min_eval = Math.Min(_M.Equipes[index_equipe_droite].Stats.Evaluation, _M.Equipes[index_equipe_gauche].Stats.Evaluation);
        barchart.Scale_Y = AxisScaleType.Fixed;
        if (min_eval < 0)
            barchart.Scale_Y_Min = min_eval;
        else
            barchart.Scale_Y_Min = 0;

        float max_eval = Math.Max(_M.Equipes[index_equipe_droite].Stats.Evaluation, _M.Equipes[index_equipe_gauche].Stats.Evaluation);
        if (max_eval > 100)
            barchart.Scale_Y_Max = max_eval;
        else
            barchart.Scale_Y_Max = 100;

    }

    /// <summary>
    /// This and the other empty members below satisfy the page interface and return immediately
    /// when called.
    /// </summary>
    public void UpdateGUIAfterChanges()
    {

    }

    public void StopRefresh()
    {

    }

    /// <summary>
    /// Returns the constant from ToString, so the page identifier is defined in one place.
    /// </summary>
    public string GetTypePage()
    {
        return ToString();
    }

    public override string ToString()
    {
        return "page_match_comparaison_stats";
    }

    /// <summary>
    /// Edits the bars Remplir created instead of rebuilding them, then rescales and redraws; it
    /// relies on Remplir having run since the last ClearDatas, which Dispose also performs.
    /// </summary>
    public void UpdateStats()
    {
        try {
            // Series 0 is refilled from the left team and series 1 from the right, matching the
            // series numbers Remplir assigned.
            UpdateSerie(0, index_equipe_gauche);
            UpdateSerie(1, index_equipe_droite);

            UpdateScaleChart();

            barchart.RefreshGraph();

        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Looks up each category's bar in the given series by comparing its X value, as text, with the
    /// cached label, then overwrites ValueY and Tooltip. If a label has no bar, FirstOrDefault
    /// yields null and the assignment throws; UpdateStats catches that, so the categories after it,
    /// and the right series if the left one failed, keep their old values for that pass.
    /// </summary>
    private void UpdateSerie(int index_serie, int index_equipe)
    {
        List<DataBarChart> s = barchart.GetSerie(index_serie);

        // Pourcentage 2pts
        DataBarChart db_2pts = s.Where(u => Convert.ToString(u.ValueX) == _2ptsLoca).FirstOrDefault();
        db_2pts.ValueY = Convert.ToSingle(_M.Equipes[index_equipe].Stats._Pourcentage2pts);
        db_2pts.Tooltip = Math.Round(_M.Equipes[index_equipe].Stats._Pourcentage2pts, 1) + "%";

        // Pourcentage 3 pts
        DataBarChart db_3pts = s.Where(u => Convert.ToString(u.ValueX) == _3ptsLoca).FirstOrDefault();
        db_3pts.ValueY = Convert.ToSingle(_M.Equipes[index_equipe].Stats._Pourcentage3pts);
        db_3pts.Tooltip = Math.Round(Convert.ToSingle(_M.Equipes[index_equipe].Stats._Pourcentage3pts),1) + "%";

        // Pourcentage LF
        DataBarChart db_lf = s.Where(u => Convert.ToString(u.ValueX) == _lfLoca).FirstOrDefault();
        db_lf.ValueY = Convert.ToSingle(_M.Equipes[index_equipe].Stats._PourcentageLf);
        db_lf.Tooltip = Math.Round(Convert.ToSingle(_M.Equipes[index_equipe].Stats._PourcentageLf), 1) + "%";

        // Evaluation
        DataBarChart db_eval = s.Where(u => Convert.ToString(u.ValueX) == _evaluationLoca).FirstOrDefault();
        db_eval.ValueY = Convert.ToSingle(_M.Equipes[index_equipe].Stats.Evaluation);
        // For Evaluation and the counting stats the tooltip is the same float just stored in
        // ValueY.
        db_eval.Tooltip = db_eval.ValueY;

        // PD
        DataBarChart db_pd = s.Where(u => Convert.ToString(u.ValueX) == _assistLoca).FirstOrDefault();
        db_pd.ValueY = _M.Equipes[index_equipe].Stats.PassesDecisives;
        db_pd.Tooltip = db_pd.ValueY;

        // RebDef
        DataBarChart db_rbdef = s.Where(u => Convert.ToString(u.ValueX) == _defRebLoca).FirstOrDefault();
        db_rbdef.ValueY = _M.Equipes[index_equipe].Stats.RebondsDef;
        db_rbdef.Tooltip = db_rbdef.ValueY;

        // RebOff
        DataBarChart db_rboff = s.Where(u => Convert.ToString(u.ValueX) == _offRebLoca).FirstOrDefault();
        db_rboff.ValueY = _M.Equipes[index_equipe].Stats.RebondsOff;
        db_rboff.Tooltip = db_rboff.ValueY;

        // interception
        DataBarChart db_int = s.Where(u => Convert.ToString(u.ValueX) == _interceptionsLoca).FirstOrDefault();
        db_int.ValueY = _M.Equipes[index_equipe].Stats.Interceptions;
        db_int.Tooltip = db_int.ValueY;

        // Contres
        DataBarChart db_contres = s.Where(u => Convert.ToString(u.ValueX) == _contresLoca).FirstOrDefault();
        db_contres.ValueY = _M.Equipes[index_equipe].Stats.Contres;
        db_contres.Tooltip = db_contres.ValueY;

        // BP
        DataBarChart db_bp = s.Where(u => Convert.ToString(u.ValueX) == _bpLoca).FirstOrDefault();
        db_bp.ValueY = _M.Equipes[index_equipe].Stats.BallesPerdues;
        db_bp.Tooltip = db_bp.ValueY;

        // Fautes
        DataBarChart db_fautes = s.Where(u => Convert.ToString(u.ValueX) == _fautesLoca).FirstOrDefault();
        db_fautes.ValueY = _M.Equipes[index_equipe].Stats.Fautes;
        db_fautes.Tooltip = db_fautes.ValueY;

        // Fautes subies
        DataBarChart db_fautes_subies = s.Where(u => Convert.ToString(u.ValueX) == _fautesProvoquees).FirstOrDefault();
        db_fautes_subies.ValueY = _M.Equipes[index_equipe].Stats.FautesProvoquees;
        db_fautes_subies.Tooltip = db_fautes_subies.ValueY;

    }

    /// <summary>
    /// Empties the chart and drops the match; later Remplir or UpdateStats calls then meet a null
    /// _M and only log the exception, while UpdateGUI passes null to DoitOnRafraichir.
    /// </summary>
    public void Dispose()
    {
        barchart.ClearDatas();

        _M = null;
    }

    public void Resizing()
    {
    }

    public void HasBeenResized()
    {
    }


}
