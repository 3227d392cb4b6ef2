/*
 * Shows a competition's draft page with two tabs: one for the previous draft and one for forecasts
 * of the next draft. Each tab is hosted by a SummaryDraftsController created from a prefab and
 * kept in a field. Init looks up the competition and either builds both panels through
 * RemplirLesDrafts or shows a no-draft message. On later fills the panels are refreshed through
 * their Update method rather than recreated. GetState and RemplirBack save and restore the checked
 * tab and each panel's own state, and radio_Checked swaps which grid is visible. The forecast tab
 * is enabled only when the next draft is under 180 days away in game time.
 */
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibTRANSVERSE.Helper;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CompetitionDraftController : MonoBehaviour, IPageBPM, IPageCompetition
{
    #region Controls
    public ExtendedCheckbox radio_precedentes;
    public ExtendedCheckbox radio_mock;
    public ExtendedTextController textBlock_erreur;
    public ExtendedTextController titre_page;
    /// <summary>
    /// Parent of both tab grids; Init hides it entirely when the competition has no draft
    /// information.
    /// </summary>
    public GameObject grid_contenu;
    public GameObject grid_precedentes;
    public GameObject grid_mocks;
    #endregion

    /// <summary>
    /// Set by Init and Update from the competition id; when the lookup finds nothing it is null and
    /// Init shows the no-draft message.
    /// </summary>
    private Competition _competition;

    /// <summary>
    /// Panel for the previous draft, parented under grid_precedentes; created once on the first
    /// fill, then refreshed in place.
    /// </summary>
    private SummaryDraftsController _draftPrecedentes;
    /// <summary>
    /// Panel for the next-draft forecasts, parented under grid_mocks; it is only created inside the
    /// 180-day window, so it stays null while the next draft is further away.
    /// </summary>
    private SummaryDraftsController _draftPrevisions;

    #region Override functions
    void Update()
    {
    }

    public void Init(int id_competition)
    {
        try
        {
            _competition = Competitions_SVC.RechercherCompetitionParId(id_competition);

            titre_page.Text = Localisation.GetStringFromResources("COMPETITION_DRAFTS");

            radio_precedentes.Text = Localisation.GetStringFromResources("COMPETITION_DRAFTS_PRECEDENTES");
            radio_mock.Text = Localisation.GetStringFromResources("COMPETITION_DRAFTS_PREVISIONS");

            // Checking the previous-draft tab before filling makes RemplirLesDrafts show
            // grid_precedentes first; RemplirLesPrevisions may force it on again when forecasts
            // are unavailable.
            radio_precedentes.IsChecked = true;

            // Needs both the competition and its draft rules; a competition without
            // InformationsSurLaDraft gets the message and a hidden content grid instead of panels.
            if (_competition != null && _competition.Regles.InformationsSurLaDraft != null)
            {
                textBlock_erreur.gameObject.SetActive(false);
                RemplirLesDrafts();
            }
            else
            {
                textBlock_erreur.gameObject.SetActive(true);
                grid_contenu.gameObject.SetActive(false);
                textBlock_erreur.Text = Localisation.GetStringFromResources("COMPETITION_DRAFT_AUCUNE");
            }
        }
        catch (Exception ex)
        {
            // Errors are logged with the type and method name and not rethrown, so a failed Init
            // can leave the page partly filled.
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void Remplir()
    {
        try
        {
            // Only refreshes panels that already exist and never creates them; before Init has
            // built them this does nothing.
            if (_draftPrecedentes != null)
            {
                _draftPrecedentes.Remplir();
            }
            if (_draftPrevisions != null)
            {
                _draftPrevisions.Remplir();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void RemplirBack(StateUserControl state)
    {
        try
        {
            // The forecast tab is restored only if that radio is still enabled and active, since
            // RemplirLesPrevisions may have disabled or hidden it after the state was saved.
            bool mocksChecked = Convert.ToBoolean(state.VariablesToRemember["radio_mock"]);

            if (mocksChecked && radio_mock.IsEnabled && radio_mock.isActiveAndEnabled)
            {
                radio_mock.IsChecked = true;
            }
            else
            {
                radio_precedentes.IsChecked = true;
            }

            // Each panel restores from its own saved substate when GetState stored one; otherwise
            // it is simply refilled.
            if (_draftPrecedentes != null)
            {
                if (state.VariablesToRemember.ContainsKey("_draftPrecedentes"))
                {
                    _draftPrecedentes.RemplirBack((StateUserControl)state.VariablesToRemember["_draftPrecedentes"]);
                }
                else
                {
                    _draftPrecedentes.Remplir();
                }
            }

            if (_draftPrevisions != null)
            {
                if (state.VariablesToRemember.ContainsKey("_draftPrevisions"))
                {
                    _draftPrevisions.RemplirBack((StateUserControl)state.VariablesToRemember["_draftPrevisions"]);
                }
                else
                {
                    _draftPrevisions.Remplir();
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public StateUserControl GetState()
    {
        // Builds the state read back by RemplirBack: each existing panel's own state under its
        // field name, plus both radio flags.
        StateUserControl state = new StateUserControl();
        if (_draftPrecedentes != null)
        {
            state.AddVariableToRemember("_draftPrecedentes", _draftPrecedentes.GetState());
        }
        if (_draftPrevisions != null)
        {
            state.AddVariableToRemember("_draftPrevisions", _draftPrevisions.GetState());
        }
        state.AddVariableToRemember("radio_mock", radio_mock.IsChecked);
        state.AddVariableToRemember("radio_precedentes", radio_precedentes.IsChecked);
        return state;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        return;
    }
    #endregion

    #region Public functions

    /// <summary>
    /// Requires a competition loaded by Init or Update; when none was found, _competition is null
    /// and reading Id throws.
    /// </summary>
    public int GetIdCompetition()
    {
        return _competition.Id;
    }

    #endregion

    #region Private functions

    void RemplirLesDrafts()
    {
        try
        {
            textBlock_erreur.gameObject.SetActive(false);

            grid_contenu.gameObject.SetActive(true);
            // Passing true runs the tab switch for the checked radio, which Init set to previous
            // drafts, so grid_precedentes is shown.
            radio_Checked(true);

            RemplirLesPrecedentesDrafts();
            // Forecasts are filled last because RemplirLesPrevisions can force the previous-draft
            // radio back on when the next draft is too far away.
            RemplirLesPrevisions();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void RemplirLesPrevisions()
    {
        try
        {
            // For a competition that is not playable, the forecast radio is hidden, but the date
            // check below still enables or disables it.
            if (Competitions_SVC.EstCeQueLeChampionnatEstJouable(_competition))
            {
                radio_mock.gameObject.SetActive(true);
            }
            else
            {
                radio_mock.gameObject.SetActive(false);
            }

            DateTime dateProchaineDraft = Drafts_SVC.RechercherLaDateDeLaProchaineDraft(_competition);

            // Forecasts are offered only when the next draft is under 180 days after the game
            // date. For example, 170 days ahead enables the tab and builds the panel, while 200
            // days disables it. A draft date already past gives a negative span, which also
            // passes.
            if ((dateProchaineDraft - Partie_Memoire.DateActuelle).TotalDays < 180f)
            {
                radio_mock.IsEnabled = true;
                radio_mock.Text = Localisation.GetStringFromResources("COMPETITION_DRAFTS_PREVISIONS") + " (" + dateProchaineDraft.ToString("d", Localisation.CurrentCulture) + ")";
                if (_draftPrevisions == null)
                {
                    // Created only on the first fill inside the window, with 0 and false, unlike
                    // the previous-draft panel, which receives a year and true.
                    _draftPrevisions = Instantiate(this.GameController().Prefabs.SummaryDraft).GetComponent<SummaryDraftsController>();
                    _draftPrevisions.Init(_competition.Id, 0, false);

                    // Anchors from (0,0) to (1,1) with zero offsets stretch the panel over its
                    // whole parent grid.
                    RectTransform rt = _draftPrevisions.transform as RectTransform;
                    rt.anchorMin = Vector2.zero;
                    rt.anchorMax = Vector2.one;
                    rt.pivot = new Vector2(0.5f, 0.5f);
                    rt.offsetMin = Vector2.zero;
                    rt.offsetMax = Vector2.zero;
                    // Passing false keeps these local anchor and offset values when reparenting,
                    // instead of recomputing them to hold the world position.
                    _draftPrevisions.transform.SetParent(grid_mocks.transform,false);
                }
                else
                {
                    _draftPrevisions.Update(_competition.Id);
                }
            }
            else
            {
                // Outside the window the tab is disabled and the previous-draft tab is forced on.
                // The label gains the next draft's date plus a not-available note; an existing
                // forecast panel is left as it is.
                radio_mock.IsEnabled = false;
                radio_precedentes.IsChecked = true;
                radio_mock.Text = Localisation.GetStringFromResources("COMPETITION_DRAFTS_PREVISIONS") + " (" + dateProchaineDraft.ToString("d", Localisation.CurrentCulture) + "), " + Localisation.GetStringFromResources("COMPETITION_INFORMATION_NON_DISPONIBLE");
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void RemplirLesPrecedentesDrafts()
    {
        try
        {
            // Created once; later fills reuse the panel and only pass the competition id to its
            // Update.
            if (_draftPrecedentes == null)
            {
                DateTime dateProchaineDraft = Drafts_SVC.RechercherLaDateDeLaProchaineDraft(_competition);
                // The previous draft is taken as the year before the next draft's year: a next
                // draft in year N shows year N-1.
                int anneeDraftPrecedente = dateProchaineDraft.Year - 1;

                _draftPrecedentes = Instantiate(this.GameController().Prefabs.SummaryDraft).GetComponent<SummaryDraftsController>();
                _draftPrecedentes.Init(_competition.Id, anneeDraftPrecedente, true);

                RectTransform rt = _draftPrecedentes.transform as RectTransform;
                rt.anchorMin = Vector2.zero;
                rt.anchorMax = Vector2.one;
                rt.pivot = new Vector2(0.5f, 0.5f);
                rt.offsetMin = Vector2.zero;
                rt.offsetMax = Vector2.zero;
                _draftPrecedentes.transform.SetParent(grid_precedentes.transform,false);
            }
            else
            {
                _draftPrecedentes.Update(_competition.Id);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion
    #region Events
    /// <summary>
    /// Handler for either radio; it acts only when a radio becomes checked, so the unchecking event
    /// of the other radio changes nothing. If neither radio reports checked, the grids are left as
    /// they are. The null guards skip the work while any of the four references is unassigned.
    /// </summary>
    public void radio_Checked(bool newValue)
    {
        if (newValue && this.radio_mock != null && this.grid_precedentes != null && this.grid_mocks!=null && this.radio_precedentes != null)
        {
            if (this.radio_precedentes.IsChecked)
            {
                this.grid_precedentes.gameObject.SetActive(true);
                this.grid_mocks.gameObject.SetActive(false);
            }
            else if (this.radio_mock.IsChecked)
            {
                this.grid_mocks.gameObject.SetActive(true);
                this.grid_precedentes.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    public override string ToString()
    {
        return "drafts_competition";
    }
    
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    /// <summary>
    /// Reloads the competition. With refresh true, Init runs, which looks it up again by id and
    /// rebuilds; with false, only the field changes and the panels keep their content.
    /// </summary>
    public void Update(int id_competition, bool refresh = true)
    {
        _competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
        if (refresh)
        {
            Init(id_competition);
        }
    }
}
