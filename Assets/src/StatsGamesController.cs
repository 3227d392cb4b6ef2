/*
 * Shows one team's statistics for a played match: a datagrid with one row per player, and a
 * separate grid of team totals underneath. Init stores the match and team index, builds twenty
 * columns, fills the rows through RemplirDatagrid and then writes the totals through
 * UpdateStatsCollectives. During simulation, UpdateGUI asks
 * GameSimulationController.DoitOnRafraichir whether to redraw. If so, it recalculates the team
 * evaluation and rewrites the existing cells in place instead of rebuilding rows.
 * DatagridLayoutRefreshed copies each player column's actual width onto the totals grid so the two
 * stay aligned. Failures in these methods are logged to Monitoring rather than rethrown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Assets.Scripts.UIElements;

using LibMETIER.Matchs.Joue;
using LibLOCA;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;
using LibMETIER.Statistiques;
using LibCONSTANTES;
using LibMETIER.Matchs;
using LibMETIER.IHM;
using System.Runtime.CompilerServices;

/// <summary>
/// Implements IPageMatch and IDisposable; both ToString and GetTypePage return the fixed identifier
/// "page_match_stats_equipe".
/// </summary>
public class StatsGamesController : MonoBehaviour, IPageMatch, IDisposable
{
    #region variables

    #region IHM

    /// <summary>
    /// Player grid; the column order set in Init, the cell order in RemplirDatagrid and the cell
    /// indices in RefreshIndivStats must all stay in step.
    /// </summary>
    public Datagrid dataGrid1;
    /// <summary>
    /// Totals grid whose columns are matched to dataGrid1's by position in DatagridLayoutRefreshed,
    /// so it needs at least as many columns as dataGrid1.
    /// </summary>
    public ExtendedGrid gridCollectif;
    public GameObject ContentBloc;

    public ExtendedTextController titleWindow;
    public ExtendedTextController textblock_collectif_pts;
    public ExtendedTextController textblock_collectif_tirs_reussis;
    public ExtendedTextController textblock_collectif_pourcentage;
    public ExtendedTextController textblock_collectif_3pts;
    public ExtendedTextController textblock_collectif_pourcentage_3pts;
    public ExtendedTextController textblock_collectif_lf;
    public ExtendedTextController textblock_collectif_pourcentage_lf;
    public ExtendedTextController textblock_collectif_interceptions;
    public ExtendedTextController textblock_collectif_passes_decisives;
    public ExtendedTextController textblock_collectif_balles_perdues;
    public ExtendedTextController textblock_collectif_fautes;
    public ExtendedTextController textblock_collectif_fautes_provoquees;
    public ExtendedTextController textblock_collectif_rebonds_def;
    public ExtendedTextController textblock_collectif_rebonds_off;
    public ExtendedTextController textblock_collectif_rebonds_tot;
    public ExtendedTextController textblock_collectif_contres;
    public ExtendedTextController textblock_collectif_evaluation;

    #endregion

    #region variables pages

    /// <summary>
    /// Index into _M.Equipes that selects the team shown; it is set once in Init and read by every
    /// fill and refresh method.
    /// </summary>
    int _indexEquipe;
    MatchJoue _M;
    /// <summary>
    /// Players that received a row, in row order; null roster slots are skipped, so a position here
    /// can differ from the index in Joueurs.
    /// </summary>
    public List<JoueurMatchJoue> _Data { get; set; }
    public List<EquipeMatchJoue> _DataEquipe;
    float _wantedHeight = 300.0f;
    float _wantedWidth = 470.0f;

    /// <summary>
    /// Default size is 470 by 300; these properties expose the backing fields with no validation.
    /// </summary>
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

    #endregion

    #endregion

    #region méthodes interface

    /// <summary>
    /// Precondition: index_equipe must be a valid index into M.Equipes, and the players it holds
    /// must be non-null for their rows to appear. Any exception stops setup where it occurred and
    /// is only logged.
    /// </summary>
    public void Init(int index_equipe, MatchJoue M)
    {
        try
        {
            _M = M;
            _indexEquipe = index_equipe;
            titleWindow.Text = Localisation.GetStringFromResources("MATCH_STAT") + " " + _M.Equipes[_indexEquipe].ObjetEquipe.NomCourtEquipe;

            dataGrid1.gameController = GameController.This;
            // Columns are cleared first, so a second Init rebuilds the layout instead of appending
            // another twenty columns.
            dataGrid1.ClearColumns();
            // Column 0 is the jersey and column 1 the name; stat columns start at index 2,
            // matching the Cells[2] to Cells[19] updates in RefreshIndivStats.
            dataGrid1.AddColumn("columnJersey", string.Empty, string.Empty, true, SizeTypes.Custom, 40, 0, true, SortType.Ascending, false);
            // The name column is the only one using Star sizing; every other column gets a fixed
            // custom width of 40, 50 or 60.
            dataGrid1.AddColumn("columnName", Localisation.GetStringFromResources("LISTE_COLONNE_NOM"), Localisation.GetStringFromResources("LISTE_COLONNE_NOM"), true, SizeTypes.Star, 1.0f, 150, true, SortType.Ascending, true);
            dataGrid1.AddColumn("columnPts", Localisation.GetStringFromResources("CARRIERE_3"), Localisation.GetStringFromResources("CARRIERE_T_3"), true, SizeTypes.Custom, 40, 0, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnShotsMade", Localisation.GetStringFromResources("CARRIERE_4"), Localisation.GetStringFromResources("CARRIERE_T_4"), true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid1.AddColumn("columnPercentageShooting", string.Empty, Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending, false);
            dataGrid1.AddColumn("column3ptsMade", Localisation.GetStringFromResources("CARRIERE_5"), Localisation.GetStringFromResources("CARRIERE_T_5"), true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid1.AddColumn("columnPercentage3pts", "%", Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_3_PTS"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending, false);
            dataGrid1.AddColumn("columnLf", Localisation.GetStringFromResources("CARRIERE_6"), Localisation.GetStringFromResources("CARRIERE_T_6"), true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid1.AddColumn("columnPercentageLf", "%", Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_LF"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending, false);
            dataGrid1.AddColumn("columnReboundsDef", Localisation.GetStringFromResources("LISTE_COLONNE_RDEF"), Localisation.GetStringFromResources("STATS_REBONDS_DEF"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending, false);
            dataGrid1.AddColumn("columnReboundsOff", Localisation.GetStringFromResources("LISTE_COLONNE_ROFF"), Localisation.GetStringFromResources("STATS_REBONDS_OFF"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending, false);
            dataGrid1.AddColumn("columnRebounds", Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS_SHORT"), Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending, false);
            // Assists, steals and blocks appear in this order, and RemplirDatagrid adds
            // PassesDecisives, Interceptions and Contres in the same order.
            dataGrid1.AddColumn("columnAssists", Localisation.GetStringFromResources("CARRIERE_9"), Localisation.GetStringFromResources("CARRIERE_T_9"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending, false);
            dataGrid1.AddColumn("columnSteals", Localisation.GetStringFromResources("CARRIERE_8"), Localisation.GetStringFromResources("CARRIERE_T_8"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending, false);
            dataGrid1.AddColumn("columnBlocks", Localisation.GetStringFromResources("CARRIERE_10"), Localisation.GetStringFromResources("CARRIERE_T_10"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending, false);
            dataGrid1.AddColumn("columnTurnovers", Localisation.GetStringFromResources("CARRIERE_11"), Localisation.GetStringFromResources("CARRIERE_T_11"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending, false);
            dataGrid1.AddColumn("columnFouls", Localisation.GetStringFromResources("STAT_COLONNE_12"), Localisation.GetStringFromResources("STATS_FAUTES"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending, false);
            dataGrid1.AddColumn("columnProvocatedFouls", Localisation.GetStringFromResources("STAT_COLONNE_13"), Localisation.GetStringFromResources("STATS_FAUTES_PROV"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending, false);
            dataGrid1.AddColumn("columnEvaluation", Localisation.GetStringFromResources("STAT_COLONNE_17"), Localisation.GetStringFromResources("DERNIERE_EVAL"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending, false);
            dataGrid1.AddColumn("columnMinutes", Localisation.GetStringFromResources("STAT_COLONNE_18"), Localisation.GetStringFromResources("CARRIERE_12"), true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);

            // Rows must be filled after the columns exist, because each row adds its cells in
            // column order.
            RemplirDatagrid();
            UpdateStatsCollectives();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// All four arguments plus the match go unchanged to DoitOnRafraichir, which alone decides
    /// whether anything is redrawn. That decision call sits outside the try block.
    /// </summary>
    public void UpdateGUI(bool maj_ihm, bool after_long_simulation, int delay_compared_to_simulation, int encours)
    {
        if (GameSimulationController.DoitOnRafraichir(maj_ihm, after_long_simulation, delay_compared_to_simulation, _M) == true)
        {
            try
            {
                // The evaluation is recalculated before the grid and the totals read their
                // Evaluation values, so both show the recomputed figure.
                _M.Equipes[_indexEquipe].CalculerEvaluation(false);
                // Only rows already in the grid are updated; a player who gains a roster slot
                // after Init gets no row until RemplirDatagrid runs again.
                RefreshIndivStats();
                UpdateStatsCollectives();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }

    public void StopRefresh()
    {

    }

    public void ViewportContentUpdate(ExtendedGrid grid)
    {

    }

    /// <summary>
    /// The grid argument is ignored; widths are always copied from dataGrid1 to gridCollectif by
    /// column index. If gridCollectif has fewer columns, the index error is logged and the
    /// remaining widths are left as they were.
    /// </summary>
    public void DatagridLayoutRefreshed(ExtendedGrid grid)
    {
        try
        {
            for (int i = 0; i < dataGrid1.Columns.Count; i++)
                gridCollectif.Columns[i].CustomWidth = dataGrid1.Columns[i].ActualWidth;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void UpdateGUIAfterChanges()
    {

    }

    public override string ToString()
    {
        return "page_match_stats_equipe";
    }

    #endregion

    #region interface IPageMatch

    public string GetTypePage()
    {
        return ToString();
    }

    #endregion

    #region méthodes privées

    /// <summary>
    /// Walks roster slots 0 to NbJoueur-1 and skips null entries. Each row is bound to its
    /// JoueurMatchJoue so RefreshIndivStats can cast it back later. Every stat cell pairs the
    /// formatted text from StatsAffichage with the numeric value from Stats.
    /// </summary>
    public void RemplirDatagrid()
    {
        try
        {
            // Existing rows are removed first, so calling this again replaces the table instead of
            // duplicating players.
            dataGrid1.ClearRows();

            // A new list replaces the old one instead of clearing it, so a list obtained earlier
            // through the public _Data property keeps its former contents.
            _Data = new List<JoueurMatchJoue>();

            for (int i = 0; i < _M.Equipes[_indexEquipe].NbJoueur; i++)
            {
                if (_M.Equipes[_indexEquipe].Joueurs[i] != null)
                {
                    JoueurMatchJoue JMJ = _M.Equipes[_indexEquipe].Joueurs[i];

                    var currentRow = dataGrid1.AddRow(JMJ);

                    // The jersey and name cells both take Maillot as their value; only the name
                    // cell passes true as the last argument.
                    currentRow.AddCellText(JMJ.Maillot.ToString(), false, JMJ.Maillot, false);
                    currentRow.AddCellText(JMJ.ObjetJoueur.EtatCivil.NomCourt, false, JMJ.Maillot, true);
                    currentRow.AddCellText(JMJ.StatsAffichage.Points.ToString(), false, JMJ.Stats.Points, false);
                    currentRow.AddCellText(JMJ.StatsAffichage._2pts.ToString(), false, JMJ.Stats.TirsReussis, false);
                    currentRow.AddCellText(JMJ.StatsAffichage._Pourcentage2pts.ToString(), false, JMJ.Stats._Pourcentage2pts, false);
                    currentRow.AddCellText(JMJ.StatsAffichage._3pts.ToString(), false, JMJ.Stats.TroisPtsReussi, false);
                    currentRow.AddCellText(JMJ.StatsAffichage._Pourcentage3pts.ToString(), false, JMJ.Stats._Pourcentage3pts, false);
                    currentRow.AddCellText(JMJ.StatsAffichage._Lf.ToString(), false, JMJ.Stats.LfReussis, false);
                    currentRow.AddCellText(JMJ.StatsAffichage._PourcentageLf.ToString(), false, JMJ.Stats._PourcentageLf, false);
                    currentRow.AddCellText(JMJ.StatsAffichage.RebondsDef.ToString(), false, JMJ.Stats.RebondsDef, false);
                    currentRow.AddCellText(JMJ.StatsAffichage.RebondsOff.ToString(), false, JMJ.Stats.RebondsOff, false);
                    currentRow.AddCellText(JMJ.StatsAffichage.Rebonds.ToString(), false, JMJ.Stats.Rebonds, false);
                    currentRow.AddCellText(JMJ.StatsAffichage.PassesDecisives.ToString(), false, JMJ.Stats.PassesDecisives, false);
                    currentRow.AddCellText(JMJ.StatsAffichage.Interceptions.ToString(), false, JMJ.Stats.Interceptions, false);
                    currentRow.AddCellText(JMJ.StatsAffichage.Contres.ToString(), false, JMJ.Stats.Contres, false);
                    currentRow.AddCellText(JMJ.StatsAffichage.BallesPerdues.ToString(), false, JMJ.Stats.BallesPerdues, false);
                    currentRow.AddCellText(JMJ.StatsAffichage.Fautes.ToString(), false, JMJ.Stats.Fautes, false);
                    currentRow.AddCellText(JMJ.StatsAffichage.FautesProvoquees.ToString(), false, JMJ.Stats.FautesProvoquees, false);
                    currentRow.AddCellText(JMJ.StatsAffichage.Evaluation.ToString(), false, JMJ.Stats.Evaluation, false);
                    currentRow.AddCellText(JMJ.StatsAffichage._MinuteStr.ToString(), false, JMJ.Stats.TempsDeJeu, false);

                    _Data.Add(JMJ);
                }
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Rewrites cells 2 to 19 of each existing row from the player bound to that row; the jersey
    /// and name cells are left untouched. This call passes true as the last argument, whereas the
    /// first fill passed false.
    /// </summary>
    void RefreshIndivStats()
    {
        try
        {
            for (int i = 0; i < dataGrid1.Rows.Count; i++)
            {
                RowData row = dataGrid1.Rows[i];

                // The cast assumes every row was added by RemplirDatagrid. If one was bound to
                // another type, the cast exception is logged and the remaining rows are not
                // refreshed in that call.
                JoueurMatchJoue JMJ = (JoueurMatchJoue)row.AssociatedObject;

                ((CellDataText)row.Cells[2]).SetValues(JMJ.StatsAffichage.Points.ToString(), false, JMJ.Stats.Points, true);
                ((CellDataText)row.Cells[3]).SetValues(JMJ.StatsAffichage._2pts.ToString(), false, JMJ.Stats.TirsReussis, true);
                ((CellDataText)row.Cells[4]).SetValues(JMJ.StatsAffichage._Pourcentage2pts.ToString(), false, JMJ.Stats._Pourcentage2pts, true);
                ((CellDataText)row.Cells[5]).SetValues(JMJ.StatsAffichage._3pts.ToString(), false, JMJ.Stats.TroisPtsReussi, true);
                ((CellDataText)row.Cells[6]).SetValues(JMJ.StatsAffichage._Pourcentage3pts.ToString(), false, JMJ.Stats._Pourcentage3pts, true);
                ((CellDataText)row.Cells[7]).SetValues(JMJ.StatsAffichage._Lf.ToString(), false, JMJ.Stats.LfReussis, true);
                ((CellDataText)row.Cells[8]).SetValues(JMJ.StatsAffichage._PourcentageLf.ToString(), false, JMJ.Stats._PourcentageLf, true);
                ((CellDataText)row.Cells[9]).SetValues(JMJ.StatsAffichage.RebondsDef.ToString(), false, JMJ.Stats.RebondsDef, true);
                ((CellDataText)row.Cells[10]).SetValues(JMJ.StatsAffichage.RebondsOff.ToString(), false, JMJ.Stats.RebondsOff, true);
                ((CellDataText)row.Cells[11]).SetValues(JMJ.StatsAffichage.Rebonds.ToString(), false, JMJ.Stats.Rebonds, true);
                ((CellDataText)row.Cells[12]).SetValues(JMJ.StatsAffichage.PassesDecisives.ToString(), false, JMJ.Stats.PassesDecisives, true);
                ((CellDataText)row.Cells[13]).SetValues(JMJ.StatsAffichage.Interceptions.ToString(), false, JMJ.Stats.Interceptions, true);
                ((CellDataText)row.Cells[14]).SetValues(JMJ.StatsAffichage.Contres.ToString(), false, JMJ.Stats.Contres, true);
                ((CellDataText)row.Cells[15]).SetValues(JMJ.StatsAffichage.BallesPerdues.ToString(), false, JMJ.Stats.BallesPerdues, true);
                ((CellDataText)row.Cells[16]).SetValues(JMJ.StatsAffichage.Fautes.ToString(), false, JMJ.Stats.Fautes, true);
                ((CellDataText)row.Cells[17]).SetValues(JMJ.StatsAffichage.FautesProvoquees.ToString(), false, JMJ.Stats.FautesProvoquees, true);
                ((CellDataText)row.Cells[18]).SetValues(JMJ.StatsAffichage.Evaluation.ToString(), false, JMJ.Stats.Evaluation, true);
                ((CellDataText)row.Cells[19]).SetValues(JMJ.StatsAffichage._MinuteStr.ToString(), false, JMJ.Stats.TempsDeJeu, true);
            }

        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Writes the selected team's Stats into the totals text fields. Percentages and counts use
    /// their default ToString, and made shots are shown against attempts.
    /// </summary>
    void UpdateStatsCollectives()
    {
        try
        {
            textblock_collectif_pts.Text = _M.Equipes[_indexEquipe].Stats.Points.ToString();
            // Made and attempted values are joined with a slash; for example 25 made of 60
            // attempted shows "25/60".
            textblock_collectif_tirs_reussis.Text = _M.Equipes[_indexEquipe].Stats.TirsReussis + "/" + _M.Equipes[_indexEquipe].Stats.TirsTentes;
            textblock_collectif_pourcentage.Text = _M.Equipes[_indexEquipe].Stats._Pourcentage2pts.ToString();
            textblock_collectif_3pts.Text = _M.Equipes[_indexEquipe].Stats.TroisPtsReussi + "/" + _M.Equipes[_indexEquipe].Stats.TroisPtsTente;
            textblock_collectif_pourcentage_3pts.Text = _M.Equipes[_indexEquipe].Stats._Pourcentage3pts.ToString();
            textblock_collectif_lf.Text = _M.Equipes[_indexEquipe].Stats.LfReussis + "/" + _M.Equipes[_indexEquipe].Stats.LfTentes;
            textblock_collectif_pourcentage_lf.Text = _M.Equipes[_indexEquipe].Stats._PourcentageLf.ToString();
            textblock_collectif_interceptions.Text = _M.Equipes[_indexEquipe].Stats.Interceptions.ToString();
            textblock_collectif_passes_decisives.Text = _M.Equipes[_indexEquipe].Stats.PassesDecisives.ToString();
            textblock_collectif_balles_perdues.Text = _M.Equipes[_indexEquipe].Stats.BallesPerdues.ToString();
            textblock_collectif_fautes.Text = _M.Equipes[_indexEquipe].Stats.Fautes.ToString();
            textblock_collectif_fautes_provoquees.Text = _M.Equipes[_indexEquipe].Stats.FautesProvoquees.ToString();
            textblock_collectif_rebonds_def.Text = _M.Equipes[_indexEquipe].Stats.RebondsDef.ToString();
            textblock_collectif_rebonds_off.Text = _M.Equipes[_indexEquipe].Stats.RebondsOff.ToString();
            textblock_collectif_rebonds_tot.Text = _M.Equipes[_indexEquipe].Stats.Rebonds.ToString();
            textblock_collectif_contres.Text = _M.Equipes[_indexEquipe].Stats.Contres.ToString();
            textblock_collectif_evaluation.Text = _M.Equipes[_indexEquipe].Stats.Evaluation.ToString();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

    #region méthode interface IDisposable
    /// <summary>
    /// Drops the match reference and empties both lists in place. The grids and text fields keep
    /// whatever they last displayed.
    /// </summary>
    public void Dispose()
    {
        _M = null;

        if (_Data != null)
            _Data.Clear();

        if (_DataEquipe != null)
            _DataEquipe.Clear();
    }

    /// <summary>
    /// Resize notifications require no work on this page.
    /// </summary>
    public void Resizing()
    {

    }

    public void HasBeenResized()
    {

    }
    #endregion
}
