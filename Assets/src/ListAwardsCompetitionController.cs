/*
 * Lists a competition's individual awards in a datagrid, filtered by a row of radio buttons with
 * one button per award period or phase. Init stores the competition and builds the grid columns.
 * Remplir or RemplirBack must follow, since both rebuild the radios from that competition's rules.
 * Selecting a radio reaches rb_Checked through its CheckedChanged listener, and RemplirDatagrid
 * then loads and shows the matching awards. _periodicite and _idPhase hold the current choice;
 * GetState saves them with the grid state so that RemplirBack can reselect the same radio.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts.UIElements;

using LibMETIER.Coachs;
using LibMETIER.Joueurs;
using LibSVC.Joueurs;
using LibSVC.Coachs;
using LibSVC.Recompenses;


using LibLOCA;
using LibTRANSVERSE.Helper;
using System.Resources;
using LibMETIER.Recompenses;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Competitions;

public class ListAwardsCompetitionController : MonoBehaviour, IPageBPM
{
    #region Unity components

    public Datagrid dataGrid2;
    /// <summary>
    /// Horizontal grid that holds the radios, one auto-sized column per radio.
    /// </summary>
    public ExtendedGrid stackpanel_radio;

    #endregion

    #region Components

    /// <summary>
    /// Radios currently shown, kept so they can be destroyed on rebuild; the first one owns the
    /// shared ToggleGroup.
    /// </summary>
    private List<ExtendedCheckbox> listCheckboxes;

    #endregion

    #region Fields
    Competition _competition;
    /// <summary>
    /// 0 rounds, 1 weeks, 2 months, 3 years, 4 phases; 255 means nothing chosen yet.
    /// </summary>
    private byte _periodicite;
    /// <summary>
    /// Phase Id when _periodicite is 4; otherwise RemplirDatagrid stores the radio's tag here.
    /// </summary>
    private int _idPhase;
    /// <summary>
    /// Rebuilt on every fill, one entry per grid row in the order the rows were added.
    /// </summary>
    public List<ListAward> _DataPalmares { get; set; }



    #endregion



    #region Methods
    public void Init(Competition competition)
    {
        _competition = competition;
        // With the 255 sentinel, AjouterUnRadio checks whichever radio is added first.
        this._periodicite = 255;
        this.dataGrid2.gameController = GameController.This;
        this.dataGrid2.ClearColumns();
        // Column keys, headers and tooltips all come from resources; the key order here matches
        // the cell order added per row in RemplirDatagrid.
        this.dataGrid2.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
        this.dataGrid2.AddColumn("columnSeason", LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_0"), LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_0"), true, SizeTypes.Auto, 0f, 0, true, SortType.Ascending, true);
        this.dataGrid2.AddColumn("columnAward", LibLOCA.Localisation.GetStringFromResources("RECOMPENSE_SINGULIER"), LibLOCA.Localisation.GetStringFromResources("RECOMPENSE_SINGULIER"), true, SizeTypes.Auto, 0f, 0, true, SortType.Ascending, true);
        this.dataGrid2.AddColumn("columnPlayer", LibLOCA.Localisation.GetStringFromResources("LISTE_COLONNE_NOM"), LibLOCA.Localisation.GetStringFromResources("LISTE_COLONNE_NOM"), true, SizeTypes.Star, 0f, 120, true, SortType.Ascending, true);
        this.dataGrid2.AddColumn("columnTeam", LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_CLUB"), LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_CLUB"), true, SizeTypes.Star, 0f, 120, true, SortType.Ascending, true);
        this.dataGrid2.AddColumn("columnCompetition", LibLOCA.Localisation.GetStringFromResources("COMPETITION"), LibLOCA.Localisation.GetStringFromResources("COMPETITION"), true, SizeTypes.Auto, 0f, 100, true, SortType.Ascending, true);
    }

    public void Remplir()
    {
        AjouterLesRadiosButtons();

    }

    /// <summary>
    /// Both variables are restored before the radios are rebuilt, so AjouterUnRadio can check the
    /// saved choice instead of the first radio.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            this._idPhase = Convert.ToInt32(state.VariablesToRemember["_idPhase"]);
           this._periodicite = Convert.ToByte(state.VariablesToRemember["_periodicite"]);
            AjouterLesRadiosButtons();
            // The cast holds only for states produced by GetState, which always builds a
            // StateDatagridUC.
            this.dataGrid2.RestoreStateDatagrid((StateDatagridUC)state);

        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public StateUserControl GetState()
    {
        // The datagrid's own state (such as sorting) travels with the two selection variables.
        StateUserControl state = new StateDatagridUC(this.dataGrid2.SaveDatagridsState());
        state.AddVariableToRemember("_periodicite", this._periodicite);
        state.AddVariableToRemember("_idPhase", this._idPhase);
        return state;
    }

    #endregion

    #region Méthodes privées

    /// <summary>
    /// Rebuilds the radio row from scratch, so calling it again never duplicates buttons or grid
    /// columns.
    /// </summary>
    private void AjouterLesRadiosButtons()
    {
        try
        {
            if (listCheckboxes != null)
            {
                foreach (ExtendedCheckbox cb in listCheckboxes)
                {
                    Destroy(cb.gameObject);
                }
            }

            // Clears any remaining children of the panel, not only the tracked radios.
            GameController.This.Prefabs.ClearChildren(this.stackpanel_radio.gameObject);

            // Column definitions are reset so that each new radio's column index starts again at
            // 0.
            this.stackpanel_radio.Columns.Clear();
            listCheckboxes = new List<ExtendedCheckbox>();

            // The call order sets the display order and which radio is checked by default: rounds,
            // weeks, months, then phases, then years.
            AjouterRadioButtonJournees();
            AjouterRadioButtonSemaines();
            AjouterRadioButtonMois();
            AjouterRadioButtonPhases();
            AjouterRadioButtonAnnees();
           
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void AjouterRadioButtonJournees()
    {
        if (this._competition.Regles.InformationsRecompenses.NombreDeRecompensesJournees > 0)
        {
          ExtendedCheckbox currentRadio = GameObject.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
            // A byte tag of 0 to 3 marks a period radio; rb_Checked passes it on as the
            // periodicity.
            currentRadio.Tag = (byte)0;
            currentRadio.CheckedChanged.AddListener(rb_Checked);
            currentRadio.name = "RadioRound";
            currentRadio.Text = Localisation.GetStringFromResources("RECOMPENSES_TYPE_JOURNEES");
            AjouterUnRadio(currentRadio);
        }
    }


    private void AjouterRadioButtonSemaines()
    {
        if (this._competition.Regles.InformationsRecompenses.NombreDeRecompensesSemaines > 0)
        {
            ExtendedCheckbox currentRadio = GameObject.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
            currentRadio.Tag = (byte)1;
            currentRadio.CheckedChanged.AddListener(rb_Checked);
            currentRadio.name = "RadioWeeks";
            currentRadio.Text = Localisation.GetStringFromResources("RECOMPENSES_TYPE_SEMAINES");
            AjouterUnRadio(currentRadio);
        }
    }

    private void AjouterRadioButtonMois()
    {
        if (this._competition.Regles.InformationsRecompenses.NombreDeRecompensesMois > 0)
        {
            ExtendedCheckbox currentRadio = GameObject.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
            currentRadio.Tag = (byte)2;
            currentRadio.CheckedChanged.AddListener(rb_Checked);
            currentRadio.name = "RadioMonths";
            currentRadio.Text = Localisation.GetStringFromResources("RECOMPENSES_TYPE_MOIS");
            AjouterUnRadio(currentRadio);
        }
    }

    private void AjouterRadioButtonPhases()
    {
        // Adds one radio per phase that generates at least one award, in the order of the rules'
        // phase list.
        for (int i = 0; i < _competition.Regles.ListePhases.Count; i++)
        {
            if (_competition.Regles.ListePhases[i].AuMoinsUneRecompenseAGenerer)
            {
                ExtendedCheckbox currentRadio = GameObject.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
                // A phase radio carries its Id negated, so a negative tag marks a phase; for
                // example, Id 7 becomes -7.
                currentRadio.Tag = _competition.Regles.ListePhases[i].Id * -1;
                currentRadio.CheckedChanged.AddListener(rb_Checked);
                currentRadio.name = "RadioPhase";
                currentRadio.Text = _competition.Regles.ListePhases[i].NomPhase;
                AjouterUnRadio(currentRadio);
            }
        }
    }
    private void AjouterRadioButtonAnnees()
    {
        if (this._competition.Regles.InformationsRecompenses.NombreDeRecompensesAnnuelles > 0)
        {

            ExtendedCheckbox currentRadio = GameObject.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
            currentRadio.Tag = (byte)3;
            currentRadio.CheckedChanged.AddListener(rb_Checked);
            currentRadio.name = "RadioYears";
            // The yearly radio reuses the generic competition label rather than a type-specific
            // one.
            currentRadio.Text = Localisation.GetStringFromResources("COMPETITION");
            AjouterUnRadio(currentRadio);
        }
    }
    private void AjouterUnRadio(ExtendedCheckbox radio)
    {
        try
        {
            // Each radio gets a new auto-sized column, and the gridElement column points at it
            // through Count - 1.
            this.stackpanel_radio.Columns.Add(new DefinitionGridColumn(SizeTypes.Auto, 0, 0));
            GridElement gridElement = radio.GetComponent<GridElement>();
            if (gridElement == null)
            {
                gridElement = radio.gameObject.AddComponent<GridElement>();
            }
            gridElement.column = this.stackpanel_radio.Columns.Count - 1;
            // Later radios join the first radio's ToggleGroup, so only one radio in the row can be
            // on at a time.
            if (listCheckboxes.Count > 0)
            {
                gridElement.margin = MarginTypes.MarginLeftControls;
                radio.group = (listCheckboxes[0].GetComponent<ToggleGroup>());
            }
            else
            {
                // The first radio creates the group that all later radios share.
                ToggleGroup myGameObject = radio.gameObject.AddComponent<ToggleGroup>();
                radio.group = (myGameObject);
            }
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position.
            radio.transform.SetParent(this.stackpanel_radio.transform, false);
            listCheckboxes.Add(radio);


            // Checks the radio when nothing is chosen yet and this is the first radio, or when a
            // period tag equals the saved periodicity, or when a phase tag's absolute value equals
            // the saved phase Id; for example, saved 4 and 7 selects the radio tagged -7.
            if (_periodicite == 255 && listCheckboxes.Count == 1 ||
                _periodicite != 255 && Convert.ToInt32(radio.Tag) >= 0 && Convert.ToInt32(radio.Tag) == _periodicite ||
                _periodicite != 255 && Convert.ToInt32(radio.Tag) < 0 && Math.Abs(Convert.ToInt32(radio.Tag)) == _idPhase               )
            {
                radio.IsChecked = true;
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Only the newly checked radio triggers a fill; events reporting false are ignored.
    /// </summary>
    private void rb_Checked(ExtendedCheckbox checkbox, bool value)
    {
        if (value)
        {
            // Convert.ToInt32 reads both kinds of tag, the boxed byte from the period radios and
            // the value set from a phase Id.
            int tag = Convert.ToInt32(checkbox.Tag);
            if (tag < 0)
                RemplirDatagrid(4, Math.Abs(tag));
            else
            {
                byte periodicite = (byte)tag;
                RemplirDatagrid(periodicite, tag);
            }
        }
    }

    private void RemplirDatagrid(byte periodicite, int id_phase)
    {
        try
        {
            // Selection is stored first so GetState reflects what is displayed.
            _periodicite = periodicite;
            _idPhase = id_phase;
            this.dataGrid2.ClearRows();
            _DataPalmares = new List<ListAward>();
            List<LibMETIER.Recompenses.RecompenseIndividuelle> listePalmares = new List<RecompenseIndividuelle>();
            // Periodicity 4 selects awards by phase Id; the other values search the whole
            // competition by period.
            if (periodicite != 4)
                listePalmares = Recompenses_SVC.RechercherToutesLesRecompensesDeLaCompetition(this._competition.Id, periodicite);
            else
                listePalmares = Recompenses_SVC.RechercherToutesLesRecompensesDesPhasesDeLaCompetition(this._competition.Id, id_phase);


            //Filtrage par ordre de date.
            listePalmares = listePalmares.OrderByDescending(u => u.Annee)
                                                 .ThenByDescending(u => (u.Mois + 4) % 12)
                                                 .ThenByDescending(u => u.Journee).ToList();

            for (int i = 0; i < listePalmares.Count; i++)
            {
                ListAward lp = null;
                // Player and coach awards each look up their person by Id to build the row object.
                if (listePalmares[i] is RecompenseIndividuelleJoueur)
                {
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(((RecompenseIndividuelleJoueur)listePalmares[i]).Id_joueur);
                    lp = new ListAward(joueur, (RecompenseIndividuelleJoueur)listePalmares[i]);
                }
                else if (listePalmares[i] is RecompenseIndividuelleCoach)
                {
                    Coach coach = Coachs_SVC.RechercherCoachParId(((RecompenseIndividuelleCoach)listePalmares[i]).Id_Coach);
                    lp = new ListAward(coach, (RecompenseIndividuelleCoach)listePalmares[i]);
                }

                RowData d = this.dataGrid2.AddRow(lp);
                // The season cell sorts on the award's year rather than on its displayed text.
                d.AddCellText(lp.Saison,false,(object)lp.Recompense.Annee);
                d.AddCellText(lp.NomRecompense, false, lp.NomRecompense);

                // The name column links to the player or to the coach depending on the award type.
                if (listePalmares[i] is RecompenseIndividuelleJoueur)
                {
                    d.AddCellHyperlink(lp.JoueurObjet, true, TextAlignment.Left, false);
                }
                else if (listePalmares[i] is RecompenseIndividuelleCoach)
                {
                    d.AddCellHyperlink(lp.CoachObjet, true, TextAlignment.Left, false);
                }
               
                d.AddCellHyperlink(lp.EquipeObjet, true, TextAlignment.Left, false);
                d.AddCellHyperlink(lp.CompetitionObjet, true, TextAlignment.Left, false);
                
                this._DataPalmares.Add(lp);
            }

            // Re-sorts on the season column, newest year first, after all rows are in.
            this.dataGrid2.SetSorting(0, SortType.Descending);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion











    /// <summary>
    /// Returning true leaves the page eligible to stay displayed.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Layout does not change with resolution, so the body is empty.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    /// <summary>
    /// Returning true allows the page to be removed from the center grid.
    /// </summary>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
