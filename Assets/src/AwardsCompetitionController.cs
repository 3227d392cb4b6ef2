/*
 * Shows a competition's awards page with two panels, an award list and a trophy race, and switches
 * between them with two radio checkboxes. Update loads the competition, sets the labels, and
 * rebuilds both child panels from prefabs. It fills them only when refresh is true. GetState and
 * RemplirBack save and restore the radio choice and each child panel's state under fixed keys. The
 * trophy-race radio is hidden, disabled or relabelled according to the competition rules, the
 * awards already recorded and the share of finished matches.
 */
using LibMETIER.Calendrier;
using LibSVC.Competitions;
using System;
using System.Collections.Generic;
using System.Linq;
using LibLOCA;
using LibMETIER.Competitions;
using LibMEMOIRE.Partie;
using LibMETIER.IHM;
using LibSVC;
using LibSVC.Calendriers;
using LibSVC.Recompenses;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.UI;

public class AwardsCompetitionController : MonoBehaviour, IPageBPM, IPageCompetition
{
    #region Variables

    public GameObject grid_course;
    public GameObject grid_recompenses;
    public ExtendedTextController textBlock1;
    public ExtendedCheckbox radio_recompenses;
    public ExtendedCheckbox radio_course;

    /// <summary>
    /// Set only by Update; every other method reads it, so Update must run before any of them.
    /// </summary>
    private Competition _competition;
    private ListAwardsCompetitionController _recompensesUC;
    private CourseAuxTropheesController _coursesAuxTrophees;
    #endregion

    #region Main Method

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Overload separate from Unity's parameterless Update. Labels are set before the panels are
    /// rebuilt, and both panels are rebuilt on every call. With refresh false the new panels are
    /// built but left unfilled, which leaves the filling to a caller such as RemplirBack.
    /// </summary>
    public void Update(int id_competition, bool refresh = true)
    {
        _competition = Competitions_SVC.RechercherCompetitionParId(id_competition);

        this.InitialiserLoca();
        this.RemplirRecompenses();
        this.RemplirCourseAuxTrophees();

        if (refresh)
        {
            this.Remplir();
        }
    }

    private void InitialiserLoca()
    {
        try
        {
            textBlock1.Text = Localisation.GetStringFromResources("RECOMPENSES_COMPETITION");

            radio_recompenses.Text = Localisation.GetStringFromResources("RECOMPENSES_COMPETITION_LISTE");
            // Called before the rule checks below, so the first branch can still hide the radio
            // after this call enabled it. The returned suffix is used only by the two labelling
            // branches.
            string courseGrisee = GriserCourseAuxTrophees();

            // Zero yearly awards or an unplayable championship hides and disables the radio,
            // whatever GriserCourseAuxTrophees set.
            if (_competition.Regles.InformationsRecompenses.NombreDeRecompensesAnnuelles == 0 || Competitions_SVC.EstCeQueLeChampionnatEstJouable(_competition) == false)
            {
                radio_course.gameObject.SetActive(false);
                radio_course.IsEnabled = false;
            }
            else if (_competition.Regles.InformationsRecompenses.NombreDeRecompensesAnnuelles == 1 && _competition.Regles.InformationsRecompenses.TypeRepartitionMVPAnnee != EnumTypeRepartitionMVP.AUCUN)
            {
                // Exactly one yearly award with an MVP split other than AUCUN gets the MVP label.
                // The suffix is empty unless match data was judged insufficient.
                radio_course.Text = Localisation.GetStringFromResources("RECOMPENSES_COURSES_TROPHEES_MVP") + courseGrisee;
            }
            else
            {
                radio_course.Text = Localisation.GetStringFromResources("RECOMPENSES_COURSES_TROPHEES") + courseGrisee;
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Returns a label suffix and sets radio_course as a side effect. Example: 10 matches with 4
    /// finished gives 0.4 &lt; 0.5, so the suffix is returned and the radio is disabled but stays
    /// visible. With 5 finished, 0.5 is not below the threshold, so the radio is enabled and the
    /// result is empty.
    /// </summary>
    private string GriserCourseAuxTrophees()
    {
        string infoInconnue = string.Empty;
        try
        {
            List<CalendrierMatch> listeMatch = Calendrier_SVC.RechercherMatchParChampionnat(_competition.Id);
            int nombreDeMatchTermine = Calendrier_SVC.RechercherLeNombreDeMatchsTermines(listeMatch);

            var listeTrophee = Recompenses_SVC.RechercherToutesLesRecompensesDeLaCompetition(_competition.Id, Calculs.GetAnneeDebut());

            // Any award already found for this competition and the year from Calculs.GetAnneeDebut
            // hides the radio entirely and returns no suffix.
            if (listeTrophee.Count > 0)
            {
                radio_course.IsEnabled = false;
                radio_course.gameObject.SetActive(false);
            }
            else if (listeMatch.Count == 0 || ((double)nombreDeMatchTermine / (double)listeMatch.Count) < 0.5d)
            {
                infoInconnue = " (" + Localisation.GetStringFromResources("COMPETITION_INFORMATION_NON_DISPONIBLE") + ")";
                radio_course.IsEnabled = false;
            }
            else
            {
                radio_course.gameObject.SetActive(true);
                radio_course.IsEnabled = true;
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

        return infoInconnue;
    }

    public int GetIdCompetition()
    {
        return _competition.Id;
    }

    #endregion

    #region Interface IRetourEnArriere
    /// <summary>
    /// Reads the keys GetState writes. IsEnabled here is the value left by the last InitialiserLoca
    /// call, because the call at the end of the award-panel restore has not run yet.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            var tagGagnant = Convert.ToBoolean(state.VariablesToRemember["radio_course"]);

            // A saved trophy-race choice whose radio is now disabled falls back to the award list.
            if (tagGagnant && !radio_course.IsEnabled)
            {
                radio_recompenses.IsChecked = true;
            }
            else if (tagGagnant)
            {
                radio_course.IsChecked = true;
            }
            else
            {
                radio_recompenses.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_recompenses"]);
            }

            if (_recompensesUC != null)
            {
                // A null entry means no child state was saved, so the child refills itself from
                // scratch.
                object state_recompensesUC = state.VariablesToRemember["_recompensesUC"];
                if (state_recompensesUC != null)
                {
                    _recompensesUC.RemplirBack((StateUserControl)state_recompensesUC);
                }
                else
                {
                    _recompensesUC.Remplir();
                }
            }

            // Re-evaluates the radio labels and visibility from current data.
            this.InitialiserLoca();

            if (_coursesAuxTrophees != null)
            {
                object state_coursesAuxTrophees = state.VariablesToRemember["_coursesAuxTrophees"];
                if (state_coursesAuxTrophees != null)
                {
                    _coursesAuxTrophees.RemplirBack((StateUserControl)state_coursesAuxTrophees);
                }
                else
                {
                    _coursesAuxTrophees.Remplir();
                }
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion

    #region IPageBPM implementation

    /// <summary>
    /// Writes all four keys every time, null for an absent child, so each key RemplirBack reads is
    /// present.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();

        if (_recompensesUC != null)
        {
            state.AddVariableToRemember("_recompensesUC", _recompensesUC.GetState());
        }
        else
        {
            state.AddVariableToRemember("_recompensesUC", null);
        }

        if (_coursesAuxTrophees != null)
        {
            state.AddVariableToRemember("_coursesAuxTrophees", _coursesAuxTrophees.GetState());
        }
        else
        {
            state.AddVariableToRemember("_coursesAuxTrophees", null);
        }

        state.AddVariableToRemember("radio_course", radio_course.IsChecked);
        state.AddVariableToRemember("radio_recompenses", radio_recompenses.IsChecked);

        return state;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    #endregion

    #region implementation

    /// <summary>
    /// Shows the panel that matches the checked radio, then fills each child that exists.
    /// </summary>
    public void Remplir()
    {
        try
        {
            radio_recompenses_Checked(false);

            if (_recompensesUC != null)
            {
                _recompensesUC.Remplir();
            }

            if (_coursesAuxTrophees != null)
            {
                _coursesAuxTrophees.Remplir();
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    /// <summary>
    /// Clears the grid and instantiates a fresh prefab on every call, so the previous instance is
    /// replaced. SetParent with false keeps the local transform that ResetTransformStretch just
    /// set.
    /// </summary>
    private void RemplirRecompenses()
    {
        try
        {
            GameController.This.Prefabs.ClearChildren(grid_recompenses);

            _recompensesUC = Instantiate(GameController.This.Prefabs.CompetitionListAwards).GetComponent<ListAwardsCompetitionController>();
            _recompensesUC.Init(_competition);
            _recompensesUC.gameObject.SetActive(true);
            GameController.This.Prefabs.ResetTransformStretch(_recompensesUC.gameObject);
            _recompensesUC.transform.SetParent(grid_recompenses.transform, false);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RemplirCourseAuxTrophees()
    {
        try
        {
            GameController.This.Prefabs.ClearChildren(grid_course);

            _coursesAuxTrophees = Instantiate(GameController.This.Prefabs.CompetitionCourseAuxTrophees).GetComponent<CourseAuxTropheesController>();
            _coursesAuxTrophees.Init(_competition);
            _coursesAuxTrophees.gameObject.SetActive(true);
            GameController.This.Prefabs.ResetTransformStretch(_coursesAuxTrophees.gameObject);
            _coursesAuxTrophees.transform.SetParent(grid_course.transform, false);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

    #region Events

    /// <summary>
    /// Ignores newValue and reads both checkboxes. The trophy race wins if both are checked. If
    /// neither is checked, the grids keep their current visibility.
    /// </summary>
    public void radio_recompenses_Checked(bool newValue)
    {
        if (grid_recompenses != null)
        {
            if (radio_course.IsChecked)
            {
                grid_course.gameObject.SetActive(true);
                grid_recompenses.gameObject.SetActive(false);
            }
            else if (radio_recompenses.IsChecked)
            {
                grid_recompenses.gameObject.SetActive(true);
                grid_course.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region Object Methods

    /// <summary>
    /// Fixed identifier string for this page.
    /// </summary>
    public override string ToString()
    {
        return "recompenses_competition";
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    #endregion
}
