/*
 * Shows a team's records as a three-tab page: single-game records, season records and totals.
 * Update looks up the team, sets the tab headers, and creates one child controller per tab from a
 * prefab. Each child is loaded with the team id without filling and is placed inside its tab's
 * content. Tabs are then filled lazily: Remplir fills only the selected tab, and the selection
 * handler fills a tab the first time it is shown. GetState and RemplirBack save and restore which
 * children were filled and the selected index, so Update must run before RemplirBack for the
 * children to exist.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


using LibEQUIPE = LibMETIER.Equipes;

using LibDATE = LibMETIER.Dates;


using LibMETIER.IHM;

using Helper = LibTRANSVERSE.Helper;

public class TeamRecordsController : MonoBehaviour, IPageBPM, IPageEquipe
{
    #region Variables bindées depuis Unity
    public TabControl grid_principale;
    public GameObject tabitem_saison;
    public GameObject tabitem_un_match;
    public GameObject tabitem_total;

    #endregion

    #region Variables
    /// <summary>
    /// Set while Update builds the tabs so that grid_principale_SelectionChanged ignores any
    /// selection change raised during construction and fills nothing early.
    /// </summary>
    private bool _isInit = false;

    // Equipe
    private int _idEquipe;
    private LibMETIER.Equipes.Equipe _equipe;

    // Phase
    private TeamRecordsPhaseController recordsPhase;

    // Records sur un match
    private TeamRecordsGameController recordsSurUnMatch;

    // Totaux
    private TeamRecordsTotalsController recordsTotaux;

    /// <summary>
    /// Records the in-game date of the latest fill, taken through CreerCopieDate from the game's
    /// current date.
    /// </summary>
    private DateTime _dateRafraichissement;
    #endregion

    #region Méthodes
    /// <summary>
    /// Parameterless Unity message, distinct from the Update(int, bool) overload below; it does
    /// nothing each frame.
    /// </summary>
    private void Update()
    {
    } //-------------------------------------------------------------

    /// <summary>
    /// The default of 0 selects the single-game tab, since headers are added in the order game,
    /// season, totals.
    /// </summary>
    public void SetSelectedIndex(byte selected_index = 0)
    {
        this.grid_principale.SelectedIndex = selected_index;
    }

    /// <summary>
    /// With refresh false the page is built but not filled; this class calls its children the same
    /// way so their content waits for their tab.
    /// </summary>
    public void Update(int id_equipe, bool refresh = true)
    {
        try
        {
            _isInit = true;

            this._idEquipe = id_equipe;
            this._equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe);

            // Header order fixes the indices used everywhere else: 0 single game, 1 season, 2
            // totals.
            this.grid_principale.SetHeaders(new List<string>()
            {
                LibLOCA.Localisation.GetStringFromResources("COMPETITION_RECORD_GAME"),
                LibLOCA.Localisation.GetStringFromResources("COMPETITION_RECORD_SEASON"),
                LibLOCA.Localisation.GetStringFromResources("COMPETITION_RECORD_TAB_TOTAL"),
            });

            #region Records sur un match
            recordsSurUnMatch = GameObject.Instantiate(GameController.This.Prefabs.Team_Records_Game).GetComponent<TeamRecordsGameController>();
            // Passing false only builds the child; it is filled later by Remplir, the selection
            // handler or RemplirBack.
            recordsSurUnMatch.Update(this._equipe.IdEquipe, false);

            GameController.This.Prefabs.ResetTransformStretch(recordsSurUnMatch.gameObject);
            // SetParent with worldPositionStays false keeps the stretched local transform set just
            // above instead of adjusting it to keep the world position.
            recordsSurUnMatch.transform.SetParent(grid_principale.GetTabFromTabObject(this.tabitem_un_match).TabContent.transform, false);
            #endregion

            #region Records de la saison
            recordsPhase = GameObject.Instantiate(GameController.This.Prefabs.Team_Records_Phase).GetComponent<TeamRecordsPhaseController>();
            recordsPhase.Update(this._equipe.IdEquipe, false);

            GameController.This.Prefabs.ResetTransformStretch(recordsPhase.gameObject);
            recordsPhase.transform.SetParent(grid_principale.GetTabFromTabObject(this.tabitem_saison).TabContent.transform, false);
            #endregion

            #region Totaux
            recordsTotaux = GameObject.Instantiate(GameController.This.Prefabs.Team_Records_Totals).GetComponent<TeamRecordsTotalsController>();
            recordsTotaux.Update(this._equipe.IdEquipe, false);

            GameController.This.Prefabs.ResetTransformStretch(recordsTotaux.gameObject);
            recordsTotaux.transform.SetParent(grid_principale.GetTabFromTabObject(this.tabitem_total).TabContent.transform, false);
            #endregion

            // Cleared before Remplir so that later tab switches trigger lazy filling.
            _isInit = false;

            if (refresh)
                this.Remplir();
        } //try
        catch (Exception f)
        {
            // Exceptions are logged with the type and method name and not rethrown, so a failure
            // partway leaves the remaining child fields null or holding children from an earlier
            // call.
            Helper.Monitoring.Exception(f, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
        }
    } //-------------------------------------------------------------

    public void Remplir()
    {
        try
        {
            this._dateRafraichissement = LibDATE.DateMetier.CreerCopieDate(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);

            #region Records sur un match
            // Only the selected tab is filled; an index outside 0 to 2 fills nothing.
            if (grid_principale.SelectedIndex == 0)
                recordsSurUnMatch.Remplir();
            #endregion

            #region Records de la saison
            else if (grid_principale.SelectedIndex == 1)
                recordsPhase.Remplir();
            #endregion

            #region Record total
            else if (grid_principale.SelectedIndex == 2)
                recordsTotaux.Remplir();
            #endregion
        } //try
        catch (Exception f)
        {
            Helper.Monitoring.Exception(f, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
        }
    } //-------------------------------------------------------------

    /// <summary>
    /// Restores from a state made by GetState. A child with saved state restores from it; otherwise
    /// it is filled if its tab is selected or it was already filled. Children are skipped while
    /// null, for example before Update has run.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            this._dateRafraichissement = LibDATE.DateMetier.CreerCopieDate(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);

            #region Records de la saison
            if (this.recordsPhase != null)
            {
                if (state.VariablesToRemember.ContainsKey("recordsPhase"))
                    this.recordsPhase.RemplirBack((StateUserControl)state.VariablesToRemember["recordsPhase"]);
                else if (grid_principale.SelectedIndex == 1 || this.recordsPhase.AEeteRempli)
                    this.recordsPhase.Remplir();
            }
            #endregion

            #region Totaux
            if (this.recordsTotaux != null)
            {
                if (state.VariablesToRemember.ContainsKey("recordsTotaux"))
                    this.recordsTotaux.RemplirBack((StateUserControl)state.VariablesToRemember["recordsTotaux"]);
                else if (grid_principale.SelectedIndex == 2 || this.recordsTotaux.AEeteRempli)
                    this.recordsTotaux.Remplir();
            }
            #endregion

            #region Records sur un match
            if (this.recordsSurUnMatch != null)
            {
                if (state.VariablesToRemember.ContainsKey("recordsSurUnMatch"))
                    this.recordsSurUnMatch.RemplirBack((StateUserControl)state.VariablesToRemember["recordsSurUnMatch"]);
                else if (grid_principale.SelectedIndex == 0 || this.recordsSurUnMatch.AEeteRempli)
                    this.recordsSurUnMatch.Remplir();
            }
            #endregion

            // The "grid_principale" key is read unconditionally; if it is missing the indexer
            // throws, which the catch logs, after the children have already been restored.
            this.grid_principale.SelectedIndex = Convert.ToInt32(state.VariablesToRemember["grid_principale"]);
        } //try
        catch (Exception f)
        {
            Helper.Monitoring.Exception(f, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
        }
    } //-------------------------------------------------------------

    /// <summary>
    /// Only children that were filled are saved, so unvisited tabs stay lazy after a restore; the
    /// selected index is always saved because RemplirBack requires it.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();

        if (this.recordsPhase != null && this.recordsPhase.AEeteRempli)
            state.AddVariableToRemember("recordsPhase", this.recordsPhase.GetState());

        if (this.recordsTotaux != null && this.recordsTotaux.AEeteRempli)
            state.AddVariableToRemember("recordsTotaux", this.recordsTotaux.GetState());

        if (this.recordsSurUnMatch != null && this.recordsSurUnMatch.AEeteRempli)
            state.AddVariableToRemember("recordsSurUnMatch", this.recordsSurUnMatch.GetState());

        state.AddVariableToRemember("grid_principale", this.grid_principale.SelectedIndex);

        return state;
    } //-------------------------------------------------------------

    /// <summary>
    /// Always true, so this page never asks to be dropped when shown again.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return true;
    } //-------------------------------------------------------------

    public int GetIdEquipe()
    {
        return this._idEquipe;
    } //-------------------------------------------------------------

    /// <summary>
    /// Empty; the page does not adjust its layout for resolution changes.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    } //-------------------------------------------------------------

    public override string ToString()
    {
        return "records_equipe";
    } //-------------------------------------------------------------

    #endregion

    /// <summary>
    /// The index argument is not used; the grid's SelectedIndex is read instead. A tab is filled
    /// only when its child exists and AEeteRempli is false, so returning to a tab does not reload
    /// it.
    /// </summary>
    public void grid_principale_SelectionChanged(int index)
    {
        if (!this._isInit)
        {
            if (this.grid_principale.SelectedIndex == 0 && this.recordsSurUnMatch != null && !this.recordsSurUnMatch.AEeteRempli)
                this.recordsSurUnMatch.Remplir();
            else if (this.grid_principale.SelectedIndex == 1 && this.recordsPhase != null && !this.recordsPhase.AEeteRempli)
                this.recordsPhase.Remplir();
            else if (this.grid_principale.SelectedIndex == 2 && this.recordsTotaux != null && !this.recordsTotaux.AEeteRempli)
                this.recordsTotaux.Remplir();
        }
    } //-------------------------------------------------------------

    /// <summary>
    /// Always true, so the page can always be removed from the central grid.
    /// </summary>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    } //-------------------------------------------------------------
}
