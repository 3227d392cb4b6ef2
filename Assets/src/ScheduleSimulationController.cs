/*
 * Shows a four-week window of ScheduleDaySimulationController cells starting from a chosen date,
 * filled with the matches of the player's club and national team, and turns clicks on those cells
 * into simulation requests. Remplir builds the 28 cells once through InitSchedule and refreshes
 * them from the game date. The previous and next buttons, or the mouse wheel, shift the window by
 * 28 days and refresh it again. RafraichirLeCalendrier queries the matches once per team and gives
 * each cell only the matches on its calendar day. The IPageBPM members at the end keep no state.
 */
using LibLOCA;
using System;
using System.Collections.Generic;
using System.Linq;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibSVC;
using LibSVC.Calendriers;
using Assets.Scripts.UIElements;
using LibMETIER.IHM;
using UnityEngine;

public class ScheduleSimulationController : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// Compared with the game date in Remplir; the cells are refreshed only when the two are at
    /// least one whole day apart.
    /// </summary>
    DateTime _lastChargement = default(DateTime);

    private double _height;

    public ExtendedTextController titre_page;
    public ExtendedButton bouton_previous;
    public ExtendedButton bouton_next;

    /// <summary>
    /// Date of the first cell; the paging buttons move it by the cell count, which is 28.
    /// </summary>
    private DateTime _dateDebutActuelle;

    #region initialisation
    void Awake()
    {
    }

    #endregion

    public void Remplir()
    {
        try
        {
            InitSchedule();

            // Math.Abs makes the one-day test work whichever of the two dates is later.
            if (Math.Abs((_lastChargement - Partie_Memoire.DateActuelle).TotalDays) >= 1)
            {
                _dateDebutActuelle = Partie_Memoire.DateActuelle;
                RafraichirLeCalendrier(Partie_Memoire.DateActuelle);
            }

            this.gameObject.SetActive(true);
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " +
                  LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    public ExtendedGrid gridSchedule;
    public ScheduleDaySimulationController[] _jours;

    public void InitSchedule()
    {
        if (this._jours == null || this._jours.Length == 0)
        {
            // 4 rows of 7 give 28 cells, indexes 0 to 27, built only when no cells exist yet.
            this._jours = new ScheduleDaySimulationController[4 * 7];

            for (int index = 0; index < 4*7; index++)
            {
                GameObject _currentDay = Instantiate(GameController.This.Prefabs.ScheduleSimulationDay);
                ScheduleDaySimulationController dayController = _currentDay.GetComponent<ScheduleDaySimulationController>();
                // Even indexes get the alternate background, so shading alternates cell by cell.
                dayController.AlternateBackground = index % 2 == 0;
                dayController.name = "Day Simulation " + (index + 1);

                //Cliquer sur les dates Matchs
                dayController.LeftClick = calendrier_simulation_UC_MouseDown;
                GridElement gridElement = _currentDay.GetComponent<GridElement>();
                // The row is index / 7 and the column is the remainder; with the grid offsets of 2
                // rows and 1 column, index 10 lands at grid row 3, column 4.
                int row = Convert.ToInt32(Math.Floor((double)index / (double)7));
                int column = index - (row * 7);
                gridElement.row = row + 2;
                gridElement.column = column + 1;
                _currentDay.SetActive(true);

                // SetParent without a second argument keeps the world position.
                _currentDay.transform.SetParent(this.gridSchedule.transform);
                this._jours[index] = dayController;
            }
        }
    }

    public void calendrier_simulation_UC_MouseDown(RectTransform transform, object controller, object tag)
    {
        var _currentUC = (ScheduleDaySimulationController)controller;
        // Tag is the cell's day offset from the game date. A future day passes that many days to
        // DemanderSiLUtilisateurVeutSimuler. Otherwise a single next-day step runs, but only when
        // the first cell of the window has a match, and the long-simulation flag is cleared first.
        int jours = Convert.ToInt32(_currentUC.Tag);
        if (jours > 0)
        {
            GameController.This.header.bouton_date.Hide();
            GameController.This.DemanderSiLUtilisateurVeutSimuler(jours);
        }
        else
        {
            if (this._jours[0]._matchsAffiches != null && this._jours[0]._matchsAffiches.Count > 0)
            {
                GameController.This.header.bouton_date.Hide();
                Simulations_MEMOIRE.IS_SIMULATION_LONGUE = false;
                GameController.This.jour_suivant_Click2();
            }
        }
    }

    private void RafraichirLeCalendrier(DateTime date)
    {
        try
        {
            List<int> _equipes_ids = new List<int>();
            _equipes_ids.Add(Partie_Memoire.EquipeNationaleId);
            _equipes_ids.Add(Partie_Memoire.Equipe_id);
            // Ids of 0 are dropped so that no query runs for them.
            _equipes_ids.RemoveAll((u) => { return u == 0; });

            List<LibMETIER.Calendrier.CalendrierMatch> _matchs = new List<LibMETIER.Calendrier.CalendrierMatch>();
            for (int i = 0; i < _equipes_ids.Count; i++)
            {
                // Each query starts from the day before the window's first day, and the matches of
                // both teams go into one list that every cell filters.
                _matchs.AddRange(Calendrier_SVC.RechercherMatchPlusVieuxEquipe(date.AddDays(-1), _equipes_ids[i]));
            }

            this._dateDebutActuelle = date;
            for (int i = 0; i < _jours.Length; i++)
            {
                DateTime date_jour = this._dateDebutActuelle.AddDays(i);
                // Matching on day, month and year ignores the time of day, so a match at any hour
                // lands in the cell for that date.
                this._jours[i].SetDate(date_jour, _matchs.Where(u => u.DateDuMatch.Day == date_jour.Day && u.DateDuMatch.Month == date_jour.Month && u.DateDuMatch.Year == date_jour.Year).ToList());
            }

            GriserLesBoutons(date);

            // The title runs from the first day to the first day plus 27, which is the last of the
            // 28 cells, both in the localisation culture's short date pattern.
            this.titre_page.SetText(date.ToString("d", Localisation.CurrentCulture) + " - " + date.AddDays(27).ToString("d", Localisation.CurrentCulture), true, true);
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    void Update()
    {
        var scrollDelta = Input.GetAxis("Mouse ScrollWheel");
        // Scrolling down goes back and scrolling up goes forward, each only while the matching
        // button is enabled.
        if(scrollDelta < 0 && bouton_previous.IsEnabled)
        {
            bouton_previous_Click();
        }
        else if(scrollDelta > 0 && bouton_next.IsEnabled)
        {
            bouton_next_Click();
        }
    }

    private void GriserLesBoutons(DateTime date)
    {
        // Back is allowed only if the previous window would still start on or after the game date.
        // Example: with a game date of 1 March, a window starting 29 March gives 1 March and stays
        // enabled; a window starting 1 March gives 1 February and is disabled.
        if (date.AddDays(-this._jours.Length) >= Partie_Memoire.DateActuelle)
            this.bouton_previous.IsEnabled = true;
        else
            this.bouton_previous.IsEnabled = false;
    }

    public void bouton_previous_Click()
    {
        // RafraichirLeCalendrier has already set the buttons for the new start date; the call
        // after it repeats that.
        this._dateDebutActuelle = this._dateDebutActuelle.AddDays(-this._jours.Length);
        RafraichirLeCalendrier(this._dateDebutActuelle);
        GriserLesBoutons(this._dateDebutActuelle);
    }

    public void bouton_next_Click()
    {
        this._dateDebutActuelle = this._dateDebutActuelle.AddDays(this._jours.Length);
        RafraichirLeCalendrier(this._dateDebutActuelle);
        GriserLesBoutons(this._dateDebutActuelle);
    }

    /// <summary>
    /// These IPageBPM members keep nothing: no state is saved or restored, the page can always be
    /// shown, and it is never removed from the grid centre.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
    }

    public StateUserControl GetState()
    {
        return null;
    }


    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    public bool CanBeRemovedFromGridCenter() { return false; }
}
