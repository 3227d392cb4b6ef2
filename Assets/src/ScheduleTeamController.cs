/*
 * Shows a team's fixtures either as a monthly calendar, an instantiated ScheduleControlController,
 * or as a season list in a Datagrid. Init builds the calendar, sets the labels and checks the
 * radio saved in the static CHOSEN_TAB, with _isInit blocking the radio handler while it does so.
 * Remplir then fills whichever view is checked. The calendar view loads one month of matches each
 * time the month changes, and the list view loads a full season once and keeps it until the team
 * id changes. GetState and RemplirBack save and restore the radios, the grid state and the
 * calendar month.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Matchs;
using LibSVC;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.UI;

public class ScheduleTeamController : MonoBehaviour, IPageBPM, IPageEquipe
{
    public GameObject ScheduleControlTemplate;
    public GameObject Calendar_vue_mensuelle;
    public GameObject Calendar_vue_liste;
    public Datagrid dataGrid1;
    public ExtendedCheckbox radio_calendrier;
    public ExtendedCheckbox radio_calendrier_liste;
    /// <summary>
    /// Team whose matches are shown; set by Init and by Update(int, bool).
    /// </summary>
    private int _idEquipe;
    /// <summary>
    /// Static, so the last chosen view carries over to later instances: 0 is the calendar, 1 is the
    /// list.
    /// </summary>
    public static int CHOSEN_TAB = 0;
    /// <summary>
    /// Set in Init to 1 July of the season start year from Calculs.GetAnneeDebut.
    /// </summary>
    private DateTime ComparaisonSaison;
    ScheduleControlController _calendrier;

    /// <summary>
    /// True once the list for the current team is built; RemplirListe skips rebuilding while it
    /// stays true.
    /// </summary>
    private bool _isListeChargee = false;
    /// <summary>
    /// One ListGamesTeam per list row, in the same order the rows were added.
    /// </summary>
    public List<ListGamesTeam> _Data;
    /// <summary>
    /// True while Init or RemplirBack sets the radios; the radio handler and RemplirListe do
    /// nothing then.
    /// </summary>
    private bool _isInit;


    private new void Update()
    {
    }

    private void Awake()
    {
        // Columns are declared once here; their order must match the nine cells each row adds in
        // RemplirListe.
        dataGrid1.gameController = GameController.This;

        dataGrid1.ClearColumns();
        dataGrid1.AddColumn("columnDate", string.Empty, null, false, SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, true);
        dataGrid1.AddColumn("columnLogoCompetition", string.Empty, null, false, SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, true);
        dataGrid1.AddColumn("columnNameCompetition", string.Empty, null, false, SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, true);
        dataGrid1.AddColumn("columnVictoryOrLoss", string.Empty, null, false, SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, true);
        dataGrid1.AddColumn("columnLogoTeamLeft", string.Empty, null, false, SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, true);
        // The two team-name columns use Star sizing, and the score column is the only one given a
        // non-zero size value (120).
        dataGrid1.AddColumn("columnNameTeamLeft", string.Empty, null, false, SizeTypes.Star, 0.0f, 0.0f, true, SortType.Ascending, true);
        dataGrid1.AddColumn("columnScore", string.Empty, null, false, SizeTypes.Auto, 0.0f, 120.0f, true, SortType.Ascending, true);
        dataGrid1.AddColumn("columnNameTeamRight", string.Empty, null, false, SizeTypes.Star, 0.0f, 0.0f, true, SortType.Ascending, true);
        dataGrid1.AddColumn("columnLogoTeamRight", string.Empty, null, false, SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, true);
    }



    public void Init(int idt)
    {
        try
        {
            this._idEquipe = idt;
            // Set before the radios are checked below, so their change handler does not fill the
            // page halfway through setup.
            this._isInit = true;

            // récupérer l'année de début de saison
            short anneeDebut = Calculs.GetAnneeDebut();
            this.ComparaisonSaison = new DateTime(anneeDebut, 7, 1);
            
            // 1 - crée le controller
            this._calendrier = Instantiate(this.ScheduleControlTemplate).GetComponent<ScheduleControlController>();
            // MonthChanged is the callback the calendar calls when the user changes month.
            this._calendrier.Init(idt, this.MonthChanged);
            // The calendar opens on the first day of the current game month.
            this._calendrier.Remplir(new DateTime(Partie_Memoire.DateActuelle.Year, Partie_Memoire.DateActuelle.Month, 1));

            // cale le controller dans son parent
            RectTransform t = this._calendrier.transform as RectTransform;
            // Anchors stretch the calendar over its whole parent with zero offsets.
            t.anchorMin = Vector2.zero;
            t.anchorMax = Vector2.one;
            t.pivot = new Vector2(0.5f, 0.5f);
            t.offsetMin = Vector2.zero;
            t.offsetMax = Vector2.zero;
            // false keeps the stretch set above instead of the world position.
            this._calendrier.transform.SetParent(this.Calendar_vue_mensuelle.transform, false);

            // on cale les bons textes
            this.radio_calendrier.Text = Localisation.GetStringFromResources("CALENDRIER_TYPE_AFFICHAGE_CALENDRIER");
            this.radio_calendrier_liste.Text = Localisation.GetStringFromResources("CALENDRIER_TYPE_AFFICHAGE_LISTE");
            this.dataGrid1.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");

            // Restores the last chosen view; any value other than 0 or 1 leaves both radios as
            // they are.
            switch (CHOSEN_TAB)
            {
                case 0: //calendrier
                    this.radio_calendrier.IsChecked = true;
                    break;
                case 1:
                    this.radio_calendrier_liste.IsChecked = true;
                    break;

            }
            // Init does not fill the view itself; with _isInit cleared, Remplir or a later radio
            // change does it.
            this._isInit = false;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }


    public void Remplir()
    {
        // If neither radio is checked, nothing is filled.
        if (this.radio_calendrier.IsChecked)
        {
            this.RemplirMatchsAffichageCalendrier();
        }
        else if (this.radio_calendrier_liste.IsChecked)
        {
            this.RemplirListe();
        }
    }

    public void RemplirBack(StateUserControl state)
    {
        try
        {

            // The month is restored before the radios, so the Remplir below reads the restored
            // _date.
            this._isInit = true;
            if (this._calendrier != null && state.VariablesToRemember.ContainsKey("_date"))
            {
                this._calendrier.Remplir(Convert.ToDateTime(state.VariablesToRemember["_date"]));
            }
            // These keys are read without a check; if one is missing, the exception is logged and
            // the rest of the restore is skipped.
            this.radio_calendrier.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_calendrier"]);
            this.radio_calendrier_liste.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_calendrier_liste"]);
            this._isInit = false;
            // Filling happens before the grid state is restored, so the restored sort and scroll
            // apply to rows that already exist.
            this.Remplir();

            this.dataGrid1.RestoreStateDatagrid((StateDatagridUC)state.VariablesToRemember["dataGrid1"]);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();
        state.AddVariableToRemember("radio_calendrier", this.radio_calendrier.IsChecked);
        state.AddVariableToRemember("radio_calendrier_liste", this.radio_calendrier_liste.IsChecked);

        state.AddVariableToRemember("dataGrid1", new StateDatagridUC(this.dataGrid1.SaveDatagridsState()));
        if (this._calendrier != null)
        {
            // _date is saved only when a calendar exists, which matches the ContainsKey check in
            // RemplirBack.
            state.AddVariableToRemember("_date", this._calendrier._date);
        }
        return state;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    /// <summary>
    /// Changing the team id resets _isListeChargee, so the list view is reloaded for the new team.
    /// </summary>
    public void Update(int id_equipe, bool refresh = true)
    {
        // Only a real team change clears the cached list; the same id keeps it.
        if (this._idEquipe != id_equipe)
        {
            this._isListeChargee = false;
        }
        this._idEquipe = id_equipe;
        if (refresh)
        {
            this.Remplir();
        }
    }

    public int GetIdEquipe()
    {
        return this._idEquipe;
    }

    private void RemplirMatchsAffichageCalendrier()
    {
        try
        {
            // Range runs from the first of the calendar's month to the first of the next, for
            // example 15 March gives 1 March to 1 April.
            DateTime debut = new DateTime(this._calendrier._date.Year, this._calendrier._date.Month, 1);
            DateTime fin = debut.AddMonths(1);
            
            // récupération des matchs de la ligue
            List<CalendrierMatch> matchs_equipe = Calendrier_SVC.RechercherMatchSelonPlageEquipe(debut, fin, this._idEquipe);

            for (int i = 0; i < matchs_equipe.Count; i++)
            {
                // Each match is handed to the calendar one by one.
                this._calendrier.SetMatch(matchs_equipe[i]);
            }
           
            // Shows the calendar and hides the list.
            this.Calendar_vue_mensuelle.gameObject.SetActive(true);
            this.Calendar_vue_liste.gameObject.SetActive(false);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Reads the month from _calendrier._date rather than from the date argument.
    /// </summary>
    public void MonthChanged(DateTime date)
    {
        this.RemplirMatchsAffichageCalendrier();
    }

    private void RemplirListe()
    {
        try
        {
            // Does nothing while _isInit is true, not even switching views.
            if (this._isInit == false)
            {
                // The wait cursor lasts until the using block ends, across the whole load.
                using (new WaitCursor())
                {
                    if (this._isListeChargee == false)
                    {
                        this.dataGrid1.ClearRows();
                        this._Data = new List<ListGamesTeam>();

                        // The season spans one year from the team's season start date.
                        DateTime dateDebutSaison = Calendrier_SVC.RechercherDateDebutSaison(_idEquipe);
                        DateTime dateFin = dateDebutSaison.AddYears(1);

                        //recuperation du calendrier du championnat a la date du jour
                        List<CalendrierMatch> matchsEquipe = Calendrier_SVC.RechercherMatchSelonPlageEquipe(dateDebutSaison, dateFin, this._idEquipe).OrderBy(u => u.DateDuMatch).ToList();

                        for (int i = 0; i < matchsEquipe.Count; i++)
                        {
                            // Each match costs one more service call for its full result.
                            ResultatMatch resultatMatch = Calendrier_SVC.RechercherResultatCompletMatch(matchsEquipe[i].IdMatch);

                            ListGamesTeam unitCalendar = new ListGamesTeam(this._idEquipe, matchsEquipe[i], resultatMatch);

                            RowData row = this.dataGrid1.AddRow(unitCalendar);

                            // The text is culture formatted, but the DateTime is passed as the
                            // sort value, so column sorting stays chronological.
                            row.AddCellText(unitCalendar.ObjetMatch.DateDuMatch.ToString("d", Localisation.CurrentCulture), false, unitCalendar.ObjetMatch.DateDuMatch);
                            row.AddCellImageCompetition(unitCalendar.CompetitionObjet, Styles.LogoSize.Normal);
                            row.AddCellHyperlink(unitCalendar.PhaseObjet, true, TextAlignment.Left, false);
                            row.AddCellText(unitCalendar.VictoireOuDefaite, false, unitCalendar.VictoireOuDefaite);


                            row.AddCellImageTeam(unitCalendar.EquipeGaucheObjet, Styles.LogoSize.Normal);
                            row.AddCellHyperlink(unitCalendar.EquipeGaucheObjet, true, TextAlignment.Left, false);
                            row.AddCellHyperlink(unitCalendar.ResultatMatchObjet, true, TextAlignment.Left, false);

                            row.AddCellHyperlink(unitCalendar.EquipeDroiteObjet, true, TextAlignment.Right, false);
                            row.AddCellImageTeam(unitCalendar.EquipeDroiteObjet, Styles.LogoSize.Normal);

                            this._Data.Add(unitCalendar);
                        }

                        // Sorts by the first column, the date, in ascending order.
                        this.dataGrid1.SetSorting(0, SortType.Ascending);
                        // Marks the list as loaded so switching views back does not query again
                        // for the same team.
                        this._isListeChargee = true;
                    }

                    // Runs even when the cached list is reused, so switching back only toggles the
                    // views.
                    this.Calendar_vue_liste.gameObject.SetActive(true);
                    this.Calendar_vue_mensuelle.gameObject.SetActive(false);
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Shared change handler: it fills the checked view, then stores the choice in CHOSEN_TAB for
    /// later instances.
    /// </summary>
    public void radio_calendrier_Checked(bool newValue)
    {
        if (this.Calendar_vue_mensuelle != null && this._isInit == false)
        {
            this.Remplir();
            if (this.radio_calendrier_liste.IsChecked)
            {
                CHOSEN_TAB = 1;
            }
            else if (this.radio_calendrier.IsChecked)
            {
                CHOSEN_TAB = 0;
            }
        }
    }
    /// <summary>
    /// Returns a fixed identifier for this page instead of the type name.
    /// </summary>
    public override string ToString()
    {
        return "calendrier_equipe";
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

}
