/*
 * Builds a Unity page that shows a competition's records in three tabs, each backed by a child
 * controller created from a prefab. Update looks up the competition, recreates the three children
 * under their tab contents, and fills only the selected one when refresh is true. The other tabs
 * are filled the first time they are selected, through grid_principale_SelectionChanged. _isInit
 * blocks that lazy filling while Update is running. GetState and RemplirBack save and restore
 * which children were filled and which tab is selected.
 */
using System;
using System.Collections.Generic;
using LibMETIER.Competitions;
using LibMETIER.Dates;
using LibMETIER.IHM;
using LibMEMOIRE.Partie;
using LibSVC.Competitions;
using LibTRANSVERSE.Helper;
using UnityEngine;


public class CompetitionRecordsController : MonoBehaviour, IPageBPM, IPageCompetition
{
	#region références vers les object graphiques
	public TabControl grid_principale;
	#region items onglets
	public GameObject tabitem_saison;
	public GameObject tabitem_un_match;
	public GameObject tabitem_total;
	#endregion
	#endregion
	
	#region Variables globales non statiques

	/// <summary>
	/// True only while Update is rebuilding the tabs, so grid_principale_SelectionChanged does
	/// nothing during that window.
	/// </summary>
	private bool _isInit;
	private int _idCompetition;
	private Competition _competition;

	private CompetitionRecordsPhaseController recordsPhase;
	private CompetitionRecordsGameController recordsSurUnMatch;
	private CompetitionRecordsTotalsController recordsTotaux;

	/// <summary>
	/// Holds a copy of the current game date, taken each time Remplir or RemplirBack runs.
	/// </summary>
	private DateTime _dateRafraichissement;

	#endregion

	private void Update()
	{
	}

	/// <summary>
	/// Permet de remplir la page de palmarès de compétition
	/// </summary>
	public void Update(int id_competition, bool refresh = true)
	{
		try
		{
			_isInit = true;
			
			if (_idCompetition != id_competition && recordsPhase != null) recordsPhase.AEeteRempli = false;
			if (_idCompetition != id_competition && recordsSurUnMatch != null) recordsSurUnMatch.AEeteRempli = false;
			if (_idCompetition != id_competition && recordsTotaux != null) recordsTotaux.AEeteRempli = false;

			_idCompetition = id_competition;
			// The children are later given _competition.Id rather than id_competition.
			_competition = Competitions_SVC.RechercherCompetitionParId(id_competition);

			
			// The header order fixes the tab indices: 0 is single match, 1 is season and 2 is
			// total. This matches the branch order in Remplir, RemplirBack and
			// grid_principale_SelectionChanged.
			grid_principale.SetHeaders(new List<string> { LibLOCA.Localisation.GetStringFromResources("COMPETITION_RECORD_GAME"), LibLOCA.Localisation.GetStringFromResources("COMPETITION_RECORD_SEASON"), LibLOCA.Localisation.GetStringFromResources("COMPETITION_RECORD_TAB_TOTAL") }, null);

			#region Tableau des records sur un seul Match
			{
				// Every call destroys the previous child and builds a fresh one. Passing false to
				// its Update sets its competition without filling it, so only the visible tab
				// loads data.
				if (recordsSurUnMatch != null) Destroy(recordsSurUnMatch.gameObject);
				recordsSurUnMatch = Instantiate(GameController.This.Prefabs.Competition_Records_Game).GetComponent<CompetitionRecordsGameController>();
				recordsSurUnMatch.Update(_competition.Id, false);
				GameController.This.Prefabs.ResetTransformStretch(recordsSurUnMatch.gameObject);

				// Passing false keeps the local transform just reset by ResetTransformStretch,
				// instead of preserving the prefab's world position.
				recordsSurUnMatch.transform.SetParent(grid_principale.GetTabFromTabObject(tabitem_un_match).TabContent.transform, false);
			}
			#endregion
			#region Tableau des records sur une saison
			{
				if (recordsPhase != null) Destroy(recordsPhase.gameObject);
				recordsPhase = Instantiate(GameController.This.Prefabs.Competition_Records_Phase).GetComponent<CompetitionRecordsPhaseController>();
				recordsPhase.Update(_competition.Id, false);
				GameController.This.Prefabs.ResetTransformStretch(recordsPhase.gameObject);

				recordsPhase.transform.SetParent(grid_principale.GetTabFromTabObject(tabitem_saison).TabContent.transform, false);
			}
			#endregion
			#region Tableau des records sur la compétition
			{
				if (recordsTotaux != null) Destroy(recordsTotaux.gameObject);
				recordsTotaux = Instantiate(GameController.This.Prefabs.Competition_Records_Totals).GetComponent<CompetitionRecordsTotalsController>();
				recordsTotaux.Update(_competition.Id, false);
				GameController.This.Prefabs.ResetTransformStretch(recordsTotaux.gameObject);

				recordsTotaux.transform.SetParent(grid_principale.GetTabFromTabObject(tabitem_total).TabContent.transform, false);
			}
			#endregion

			// The flag is cleared before filling, so later tab changes go back to filling lazily.
			_isInit = false;
			if (refresh) Remplir();
		}
		catch (Exception e)
		{
			Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Update"));
		}
	}

	/// <summary>
	/// Permet de forcer l'index de la page courante
	/// </summary>
	/// <param name="selected_index"></param>
	public void SetSelectedIndex(byte selected_index = 0)
	{
		// The default of 0 selects the single-match tab.
		grid_principale.SelectedIndex = selected_index;
	}

	/// <summary>
	/// Fills only the child for the selected tab; any index other than 0 or 1 falls to the totals.
	/// For example, index 2 calls recordsTotaux.Remplir.
	/// </summary>
	public void Remplir()
	{
		try
		{
			_dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

			
			if (grid_principale.SelectedIndex == 0)				recordsSurUnMatch.Remplir();
			else if (grid_principale.SelectedIndex == 1)		recordsPhase.Remplir();
			else												recordsTotaux.Remplir();
		}
		catch (Exception e)
		{
			Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
		}
	}
    /// <summary>
    /// Each existing child gets its saved sub-state if GetState stored one. Otherwise it is filled
    /// only when its tab is selected or it was already filled. Children are handled before the
    /// selected index is restored.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            if (recordsPhase != null)
            {
                if (state.VariablesToRemember.ContainsKey("recordsPhase"))
                {
                    recordsPhase.RemplirBack((StateUserControl)state.VariablesToRemember["recordsPhase"]);
                }
                else if (grid_principale.SelectedIndex == 1 || recordsPhase.AEeteRempli)
                {
                    recordsPhase.Remplir();
                }
            }

            if (recordsTotaux != null)
            {
                if (state.VariablesToRemember.ContainsKey("recordsTotaux"))
                {
                    recordsTotaux.RemplirBack((StateUserControl)state.VariablesToRemember["recordsTotaux"]);
                }
                else if (grid_principale.SelectedIndex == 2 || recordsTotaux.AEeteRempli)
                {
                    recordsTotaux.Remplir();
                }
            }


            if (recordsSurUnMatch != null)
            {
                if (state.VariablesToRemember.ContainsKey("recordsSurUnMatch"))
                {
                    recordsSurUnMatch.RemplirBack((StateUserControl)state.VariablesToRemember["recordsSurUnMatch"]);
                }
                else if (grid_principale.SelectedIndex == 0 || recordsSurUnMatch.AEeteRempli)
                {
                    recordsSurUnMatch.Remplir();
                }
            }

            // Convert.ToInt32 reads back the index that GetState stored under this key.
            grid_principale.SelectedIndex = Convert.ToInt32(state.VariablesToRemember["grid_principale"]);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirBack"));
        }
    }
    /// <summary>
    /// Sub-states are saved only for children that were filled. RemplirBack uses the presence of
    /// each key to decide between restoring and refilling. If only the single-match tab was
    /// visited, the state holds just recordsSurUnMatch and grid_principale.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl result = new StateUserControl();

        if (recordsPhase != null && recordsPhase.AEeteRempli)
        {
            result.AddVariableToRemember("recordsPhase", recordsPhase.GetState());
        }
        if (recordsTotaux != null && recordsTotaux.AEeteRempli)
        {
            result.AddVariableToRemember("recordsTotaux", recordsTotaux.GetState());
        }
        if (recordsSurUnMatch != null && recordsSurUnMatch.AEeteRempli)
        {
            result.AddVariableToRemember("recordsSurUnMatch", recordsSurUnMatch.GetState());
        }

        result.AddVariableToRemember("grid_principale", grid_principale.SelectedIndex);

        return result;
    }
    /// <summary>
    /// Always true, so the page is never rejected when it is shown again.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return true;
    }

	/// <summary>
	/// Returns the id from the latest Update, or 0 if Update has never been called.
	/// </summary>
	public int GetIdCompetition()
	{
		return _idCompetition;
	}

	public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
	{
	}

	/// <summary>
	/// A fixed identifier string for this page.
	/// </summary>
	public override string ToString()
	{
		return "records_competition";
	}

	#region Boutons
	#region grid_principale
	/// <summary>
	/// Reads grid_principale.SelectedIndex rather than the index argument. It fills the selected
	/// child only while its AEeteRempli is false, so each newly built child is filled at most once
	/// through tab changes.
	/// </summary>
	public void grid_principale_SelectionChanged(int index)
	{
		if (_isInit == false)
		{
			if (grid_principale.SelectedIndex == 0 && recordsSurUnMatch != null && recordsSurUnMatch.AEeteRempli == false)
			{
				recordsSurUnMatch.Remplir();
			}

			else if (grid_principale.SelectedIndex == 1 && recordsPhase != null && recordsPhase.AEeteRempli == false)
			{
				recordsPhase.Remplir();
			}

			else if (grid_principale.SelectedIndex == 2 && recordsTotaux != null && recordsTotaux.AEeteRempli == false)
			{
				recordsTotaux.Remplir();
			}
		}
	}
    #endregion
    #endregion
	/// <summary>
	/// Always true, so nothing here prevents removing the page.
	/// </summary>
	public bool CanBeRemovedFromGridCenter()
	{
		return true;
	}
}
