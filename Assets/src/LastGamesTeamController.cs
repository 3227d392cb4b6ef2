/*
 * Shows a team's past matches that have a stored result in a 24-column grid of per-match
 * statistics, filtered by result, venue and competition. Update with a new team id, or
 * RemplirBack, leads to Remplir. Remplir clears the competition checkboxes, reloads matches and
 * filters through RemplirMatchs, then draws rows through RemplirDatagrid. _listeLocale holds every
 * loaded match, _competitionsAjoutees pairs each competition with its tick state, and four
 * checkboxes hold the result and venue filters; RemplirDatagrid reads all three and records the
 * rows it shows in _DataHome1. Filter changes made in the panel only set a flag, and the grid is
 * rebuilt once when the panel closes.
 */
using LibMETIER;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMEMOIRE.Partie;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LibCONSTANTES.Competitions;

public class LastGamesTeamController : MonoBehaviour, LibMETIER.IHM.IPageBPM, LibMETIER.IHM.IPageEquipe
{
    /// <summary>
    /// Team whose matches are shown, 0 until Update is first called with another id. Update
    /// compares against it, so selecting the same team again does nothing.
    /// </summary>
    int _idEquipe;
    /// <summary>
    /// Gate for RemplirDatagrid: while false, no rows are rebuilt. Remplir sets it true only after
    /// RemplirMatchs has refilled both the match list and the competition filters.
    /// </summary>
    bool remplir;
    /// <summary>
    /// Matches that passed the filters on the last rebuild. VerifierLeNombreDeDonnees uses its
    /// count to choose between showing the grid and showing the no-data message.
    /// </summary>
    List<ListGamesTeam> _DataHome1;
    /// <summary>
    /// Every past match of the team with a stored result, newest first. Filtering never removes
    /// entries from it, so the grid can be rebuilt without reloading.
    /// </summary>
    List<ListGamesTeam> _listeLocale;
    [SerializeField]
    public ExtendedTextController textBlock_erreur;
    [SerializeField]
    public Datagrid dataGrid4;
    [SerializeField]
    public ExtendedTextController textblock_title;
    [SerializeField]
    public ExtendedButton BoutonValider;
    [SerializeField]
    public ExtendedTextController title_filters;
    /// <summary>
    /// Set by any filter change and cleared when the panel opens; CacherFiltres rebuilds the grid
    /// only when it is true.
    /// </summary>
    bool _shouldWeRefreshOnFiltersClosed;
    [SerializeField]
    public GameObject panel_filters;
    [SerializeField]
    public Assets.Scripts.UIElements.ExtendedGrid grid_competitions;
    /// <summary>
    /// One entry per competition found in the loaded matches, with its checkbox state. Friendlies
    /// share one entry keyed by competition type alone; other competitions are keyed by Id and
    /// type. It is null until Update or RemplirMatchs assigns it, and RemplirDatagrid draws nothing
    /// while it is null.
    /// </summary>
    List<Tuple<LibMETIER.Competitions.Competition, bool>> _competitionsAjoutees = null;
    [SerializeField]
    public ExtendedButton button_filters;
    [SerializeField]
    public ExtendedCheckbox radio_defaites;
    [SerializeField]
    public ExtendedCheckbox radio_victoires;
    [SerializeField]
    public ExtendedCheckbox radio_dom;
    [SerializeField]
    public ExtendedCheckbox radio_ext;
    [SerializeField]
    public GameObject SeparatorButton;
    [SerializeField]
    public Assets.Scripts.UIElements.ExtendedGrid grid_content;
    System.DateTime _dateRafraichissement;
    /// <summary>
    /// Guards the one-time column setup, which runs from Awake or from Remplir, whichever comes
    /// first.
    /// </summary>
    bool hasDatagridbeenInit;

    private void Awake()
    {
        try
        {
            // Remplir may already have run while the object was inactive; its fill flag is kept.
            if (!hasDatagridbeenInit)
            {
                remplir = false;
            }
            if (!hasDatagridbeenInit)
            {
                InitLocaAndDatagrid();
            }
            // The four match filters start ticked, as the page's scene has them (all matches shown); a blank scene leaves them unticked.
            radio_defaites.IsChecked = radio_victoires.IsChecked = radio_dom.IsChecked = radio_ext.IsChecked = true;
        }
        catch (System.Exception ex)
        {
            // As in every try block here, the exception is logged with the class and method name
            // and not rethrown, so the remaining steps of the method are skipped silently.
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void InitLocaAndDatagrid()
    {
        hasDatagridbeenInit = true;
        // Passed as the third AddColumn argument, by column position. Its entries line up
        // one-to-one with columnNames and the 24 AddColumn calls; the four blank entries belong to
        // the result, score, opponent-name and logo columns.
        string[] columnSizes = new string[]
        {
            LibLOCA.Localisation.GetStringFromResources("DATE")
            , ""
            , ""
            , ""
            , ""
            ,LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_CLUB")
            , LibLOCA.Localisation.GetStringFromResources("COMPETITION")
            ,LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_3")
            , LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_4")
            , LibLOCA.Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS")
            , LibLOCA.Localisation.GetStringFromResources("STATS_POINTS_3PTS")
            , LibLOCA.Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_3_PTS")
            , LibLOCA.Localisation.GetStringFromResources("LISTE_AFFICHAGE_LF")
            , LibLOCA.Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_LF")
            , LibLOCA.Localisation.GetStringFromResources("STATS_REBONDS_OFF")
            , LibLOCA.Localisation.GetStringFromResources("STATS_REBONDS_DEF")
            , LibLOCA.Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS")
            , LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_9")
            , LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_8")
            , LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_10")
            , LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_11")
            , LibLOCA.Localisation.GetStringFromResources("STATS_FAUTES")
            , LibLOCA.Localisation.GetStringFromResources("STATS_FAUTES_PROV")
            , LibLOCA.Localisation.GetStringFromResources("DERNIERE_EVAL")
        };

        // Header labels by column position. Index n must describe the n-th cell RemplirDatagrid
        // adds to each row, so adding a column means editing this list, columnSizes, the AddColumn
        // calls and the cell order together.
        List<string> columnNames = new List<string>()
        {
            LibLOCA.Localisation.GetStringFromResources("DATE")
            , ""
            , ""
            , ""
            , ""
            ,LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_CLUB")
            , LibLOCA.Localisation.GetStringFromResources("COMPETITION")
            ,LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_2")
            , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_3")
            , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_4")
            , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_5")
            , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_6")
            , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_7")
            , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_8")
            , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_15")
            , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_14")
            , LibLOCA.Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS_SHORT")
            , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_10")
            , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_9")
            , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_16")
            , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_11")
            , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_12")
            , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_13")
            , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_17")
        };

        dataGrid4.gameController = GameController.This;
        dataGrid4.ClearColumns();
        // The five columns marked frozen are date, result, score, opponent name and logo.
        dataGrid4.FrozenColumns = 5;

        // AddColumn(System.String name, System.String label, System.String sizeType, System.Boolean isSortable, UIElements.SizeTypes columnSize, System.Single columnWidth, System.Single columnPercentWidth, System.Boolean isFixedToLeft, SortType? initialSort, System.Boolean isNumber)
        dataGrid4.AddColumn("columnSeason", columnNames[0], columnSizes[0], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Ascending, false);

        // Identity columns start with an ascending sort, while every statistic from columnPts
        // onward starts descending, so the highest values come first.
        dataGrid4.AddColumn("columnWinOrLoss", columnNames[1], columnSizes[1], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Ascending, false);
        // The score column is the only column added as not sortable.
        dataGrid4.AddColumn("columnScore", columnNames[2], columnSizes[2], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Ascending, true);
        dataGrid4.AddColumn("columnNameAway", columnNames[3], columnSizes[3], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Ascending, false);
        dataGrid4.AddColumn("columnLogoOtherTeam", columnNames[4], columnSizes[4], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Ascending, true);
        dataGrid4.AddColumn("columnNameOtherTeam", columnNames[5], columnSizes[5], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Ascending, true);
        dataGrid4.AddColumn("columnNameCompetition", columnNames[6], columnSizes[6], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Ascending, true);
        dataGrid4.AddColumn("columnPts", columnNames[7], columnSizes[7], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("column2pts", columnNames[8], columnSizes[8], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("column2ptsPercentage", columnNames[9], columnSizes[9], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("column3pts", columnNames[10], columnSizes[10], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("column3ptsPercentage", columnNames[11], columnSizes[11], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("columnLf", columnNames[12], columnSizes[12], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("columnLfPercentage", columnNames[13], columnSizes[13], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("columnRebOff", columnNames[14], columnSizes[14], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("columnRebDef", columnNames[15], columnSizes[15], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("columnRebTotal", columnNames[16], columnSizes[16], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("columnAssists", columnNames[17], columnSizes[17], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("columnSteals", columnNames[18], columnSizes[18], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("columnBlocks", columnNames[19], columnSizes[19], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("columnTurnovers", columnNames[20], columnSizes[20], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("columnFouls", columnNames[21], columnSizes[21], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("columnProvocatedFouls", columnNames[22], columnSizes[22], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);
        dataGrid4.AddColumn("columnEvaluation", columnNames[23], columnSizes[23], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0, true, SortType.Descending, false);

        // Groups columns 8 to 13, the 2-point, 3-point and free-throw columns with their
        // percentages, under one shots header. These indices rely on the AddColumn order above.
        dataGrid4.AddGroupedColumn("columnGroupedShots", LibLOCA.Localisation.GetStringFromResources("STATS_SHOTS"),
            new List<Column>() {
                dataGrid4.Columns[8],
                dataGrid4.Columns[9],
                dataGrid4.Columns[10],
                dataGrid4.Columns[11],
                dataGrid4.Columns[12],
                dataGrid4.Columns[13],
            }, LibLOCA.Localisation.GetStringFromResources("STATS_SHOTS"));

        // Columns 14 to 16 are the offensive, defensive and total rebound columns.
        dataGrid4.AddGroupedColumn("columnGroupedRebounds", LibLOCA.Localisation.GetStringFromResources("STAT_REBOND"),
            new List<Column>() {
                dataGrid4.Columns[14],
                dataGrid4.Columns[15],
                dataGrid4.Columns[16],
            }, LibLOCA.Localisation.GetStringFromResources("STAT_REBOND"));

        // The filter panel starts hidden; filtre_Click opens and closes it.
        panel_filters.gameObject.SetActive(false);
        BoutonValider.SetText(LibLOCA.Localisation.GetStringFromResources("VALIDER"));
        title_filters.SetText(LibLOCA.Localisation.GetStringFromResources("LISTE_FILTRE"), true);
        radio_defaites.Text = LibLOCA.Localisation.GetStringFromResources("CLASSEMENT_DEF");
        radio_victoires.Text = LibLOCA.Localisation.GetStringFromResources("CLASSEMENT_VIC");
        radio_dom.Text = LibLOCA.Localisation.GetStringFromResources("EQUIPE_DOMICILE");
        radio_ext.Text = LibLOCA.Localisation.GetStringFromResources("EQUIPE_EXTERIEUR");


    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Retire la bordure du controle si demande.
    /// </summary>
    public void Init(bool enlever_border = false)
    {
        try
        {
            // With true, this object's own Image is turned off and grid_content's margin is reset
            // to Default; with false, nothing changes.
            if (enlever_border == true)
            {
                this.GetComponent<Image>().enabled = false;
                this.grid_content.GetComponent<Assets.Scripts.UIElements.GridElement>().margin = MarginTypes.Default;
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void Remplir()
    {
        _dateRafraichissement = LibMETIER.Dates.DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

        // Held false while RemplirMatchs rebuilds both lists, so a grid rebuild reached in between
        // skips the work.
        remplir = false;
        // Removes the previous checkboxes. Unity destroys them at the end of the frame, and
        // Rows.Clear below restarts row numbering, so new checkboxes take rows from 0.
        foreach (Transform t in grid_competitions.transform)
        {
            GameObject.Destroy(t.gameObject);

        }

        grid_competitions.Rows.Clear();
        // The localised title holds a #e1 placeholder, which is replaced by the team's short name.
        textblock_title.SetText(LibLOCA.Localisation.GetStringFromResources("DERNIERS_MATCHS_TITRE_EQUIPE").Replace("#e1", LibSVC.Equipes.Equipes_SVC.RechercherNomCourtEquipe(_idEquipe)), true);

        RemplirMatchs();
        remplir = true;
        // Covers a fill that happens before Awake has built the columns.
        if (!hasDatagridbeenInit)
        {
            InitLocaAndDatagrid();
        }
        RemplirDatagrid();
    }

    public void RemplirBack(LibMETIER.IHM.StateUserControl state)
    {
        try
        {
            // remplir stays false while the saved filter values are applied, so a RemplirDatagrid
            // reached meanwhile skips the rebuild; Remplir then does one full rebuild.
            remplir = false;
            // Keys must match those GetState writes. Restoring the list before Remplir lets
            // RemplirMatchs copy it into old_competitions, so each rebuilt checkbox keeps its
            // saved tick.
            _competitionsAjoutees = (List<Tuple<LibMETIER.Competitions.Competition, bool>>)state.VariablesToRemember["_competitionsAjoutees"];
            radio_dom.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_dom"]);
            radio_ext.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_ext"]);
            radio_victoires.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_victoires"]);
            radio_defaites.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_defaites"]);
            remplir = true;
            Remplir();
            // Saved grid state is applied after Remplir has rebuilt the rows, so the sort
            // RemplirDatagrid applies does not replace it.
            dataGrid4.RestoreStateDatagrid((StateDatagridUC)state.VariablesToRemember["dataGrid4"]);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Captures filters and grid state under the keys RemplirBack reads. The competition list is
    /// copied; because rect_Checked replaces tuples instead of changing them, later clicks leave
    /// the saved copy as it was.
    /// </summary>
    public LibMETIER.IHM.StateUserControl GetState()
    {
        LibMETIER.IHM.StateUserControl state = new LibMETIER.IHM.StateUserControl();

        state.AddVariableToRemember("radio_dom", radio_dom.IsChecked);
        state.AddVariableToRemember("radio_ext", radio_ext.IsChecked);
        state.AddVariableToRemember("radio_victoires", radio_victoires.IsChecked);
        state.AddVariableToRemember("radio_defaites", radio_defaites.IsChecked);
        state.AddVariableToRemember("dataGrid4", new StateDatagridUC(dataGrid4.SaveDatagridsState()));
        state.AddVariableToRemember("_competitionsAjoutees", new List<Tuple<LibMETIER.Competitions.Competition, bool>>(_competitionsAjoutees));
        return state;
    }

    /// <summary>
    /// Always true: the page sets no condition on staying displayed.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return true;
    }



    /// <summary>
    /// Acts only when the team changes. The competition list is emptied, so no tick state carries
    /// over and every competition of the new team starts ticked. With refresh false, the id is
    /// stored but nothing is drawn until Remplir is called.
    /// </summary>
    public void Update(int id_equipe, bool refresh = true)
    {

        if (_idEquipe != id_equipe)
        {
            _idEquipe = id_equipe;
            _competitionsAjoutees = new List<Tuple<LibMETIER.Competitions.Competition, bool>>();
            if (refresh == true)
            {
                this.Remplir();
            }
        }
    }

    void RemplirMatchs()
    {


        try
        {
            // Rebuilt from scratch on each call.
            _listeLocale = new List<ListGamesTeam>();

            // Sorted newest first by match date. Matches without a full result are dropped, so
            // this list can be shorter than the calendar's past matches.
            List<CalendrierMatch> listeMatches = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchPasses(_idEquipe).OrderByDescending(u => u.DateDuMatch).ToList();
            for (int i = 0; i < listeMatches.Count; i++)
            {

                LibMETIER.Matchs.ResultatMatch resMatch = LibSVC.Calendriers.Calendrier_SVC.RechercherResultatCompletMatch(listeMatches[i].IdMatch);
                if (resMatch != null)
                {
                    _listeLocale.Add(new ListGamesTeam(_idEquipe, listeMatches[i], resMatch));
                }
            }



            // Tick states from the previous list are set aside before it is replaced, so a reload
            // keeps the user's choices. A null or empty list leaves every competition ticked.
            List<Tuple<LibMETIER.Competitions.Competition, bool>> old_competitions = new List<Tuple<LibMETIER.Competitions.Competition, bool>>();
            if (_competitionsAjoutees != null && _competitionsAjoutees.Count > 0)
            {
                old_competitions = new List<Tuple<Competition, bool>>(_competitionsAjoutees);
            }

            _competitionsAjoutees = new List<Tuple<LibMETIER.Competitions.Competition, bool>>();
            for (int i = 0; i < _listeLocale.Count; i++)
            {
                // Adds each competition only once. Example: matches in a non-friendly competition
                // with Id 3 and in two friendlies with Ids 7 and 9 give two entries, competition 3
                // and one shared friendly entry.
                if ((_listeLocale[i].CompetitionObjet.TypeCompetition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE && _competitionsAjoutees.FindIndex(u => u.Item1.TypeCompetition == _listeLocale[i].CompetitionObjet.TypeCompetition) == -1)
                    || (_listeLocale[i].CompetitionObjet.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE && _competitionsAjoutees.FindIndex(u => u.Item1.Id == _listeLocale[i].CompetitionObjet.Id && u.Item1.TypeCompetition == _listeLocale[i].CompetitionObjet.TypeCompetition) == -1)
                    )
                {
                    // Loads the full competition for the match's Id and type, passing 0 and the
                    // team's Sexe. It serves as the checkbox label and tag.
                    LibMETIER.Competitions.Competition competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionDepuisLesParametres(_listeLocale[i].CompetitionObjet.Id, _listeLocale[i].CompetitionObjet.TypeCompetition, 0, LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(_idEquipe).Sexe);
                    bool valeur = true;
                    // The old tick state is looked up by Id only; a competition not found there
                    // starts ticked.
                    Tuple<LibMETIER.Competitions.Competition, bool> element = old_competitions.Where(u => u.Item1.Id == competition.Id).FirstOrDefault();
                    if (element != null)
                    {

                        valeur = element.Item2;
                    }
                    AjouterUneCompetitionCheckBox(competition, valeur);
                    _competitionsAjoutees.Add(new Tuple<LibMETIER.Competitions.Competition, bool>(competition, valeur));
                }
            }

            // The separator appears only when at least one match was loaded.
            if (_listeLocale.Count > 0)
            {
                SeparatorButton.gameObject.SetActive(true);
            }
            else
            {
                SeparatorButton.gameObject.SetActive(false);
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Adds one filter checkbox in a new auto-sized row of grid_competitions, ticked according to
    /// value, with the competition kept in its Tag for rect_Checked.
    /// </summary>
    void AjouterUneCompetitionCheckBox(LibMETIER.Competitions.Competition competition, bool value)
    {
        try
        {
            // Friendlies are relabelled with the plural friendly label; this changes
            // NomCompetition on the competition object itself.
            if (competition is LibMETIER.Competitions.Amicaux.CompetitionAmicale)
            {
                competition.NomCompetition = LibLOCA.Localisation.GetStringFromResources("AMICAL_PLURIEL");
            }

            grid_competitions.Rows.Add(new Assets.Scripts.UIElements.DefinitionGridRow(Assets.Scripts.UIElements.SizeTypes.Auto));
            GameObject checkbox = GameObject.Instantiate<GameObject>(GameController.This.Prefabs.Checkbox);
            RectTransform checkboxrect = (checkbox.transform as RectTransform);
            // Anchored and pivoted at the left edge and vertically centred, so the labels line up
            // on the left.
            checkboxrect.anchorMin = new Vector2(0, 0.5f);
            checkboxrect.anchorMax = new Vector2(0, 0.5f);
            checkboxrect.pivot = new Vector2(0, 0.5f);

            Assets.Scripts.UIElements.GridElement ge = checkbox.GetComponent<Assets.Scripts.UIElements.GridElement>();
            ge.margin = MarginTypes.MarginTextVerticalSmall;
            // Index of the row just added, so each checkbox takes its own row in order of
            // addition.
            ge.row = grid_competitions.Rows.Count - 1;

            ExtendedCheckbox echeckbox = checkbox.GetComponent<ExtendedCheckbox>();
            echeckbox.IsChecked = value;
            echeckbox.Text = competition.NomCompetition;
            echeckbox.Tag = competition;

            // Every tick change goes through rect_Checked, which records it without redrawing.
            echeckbox.CheckedChanged.AddListener(rect_Checked);
            checkbox.transform.SetParent(grid_competitions.transform);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Updates the matching entry of _competitionsAjoutees with the box's new state. It uses the
    /// same key as RemplirMatchs: type for friendlies, Id and type otherwise.
    /// </summary>
    void rect_Checked(ExtendedCheckbox checkbox, bool newValue)
    {
        try
        {
            Competition competition = (Competition)checkbox.Tag;
            int index = -1;
            if (competition.TypeCompetition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
            {
                index = _competitionsAjoutees.FindIndex(u => u.Item1.TypeCompetition == competition.TypeCompetition);
            }
            else
            {
                index = _competitionsAjoutees.FindIndex(u => u.Item1.Id == competition.Id && u.Item1.TypeCompetition == competition.TypeCompetition);
            }
            if (index > -1)
            {
                // Tuple items are read-only, so the entry is removed and a new one appended. Its
                // position in the list changes, but lookups elsewhere search by key.
                _competitionsAjoutees.RemoveAt(index);
                _competitionsAjoutees.Add(new Tuple<LibMETIER.Competitions.Competition, bool>(competition, checkbox.IsChecked));
            }



            // Set even when no entry matched, so closing the panel still rebuilds the grid.
            _shouldWeRefreshOnFiltersClosed = true;
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }



    /// <summary>
    /// Rebuilds the rows from _listeLocale through the result, venue and competition filters, and
    /// reapplies the previous sort when there was one.
    /// </summary>
    void RemplirDatagrid()
    {
        try
        {
            using (new WaitCursor())
            {
                // Nothing is redrawn before the competition list exists or while a fill is in
                // progress; the data-count check below still runs.
                if (_competitionsAjoutees != null && remplir == true)
                {
                    // Read before the rows are cleared so the same sort can be applied to the new
                    // rows.
                    Tuple<int, SortType?, float> saveState = dataGrid4.SaveDatagridsState();
                    dataGrid4.ClearRows();
                    // Each flag stays true while its checkbox is ticked. Unticking both boxes of a
                    // pair, wins and losses or home and away, hides every match.
                    bool vicDom = true;
                    bool vicExt = true;
                    bool vicVic = true;
                    bool vicLoss = true;
                    if (!radio_defaites.IsChecked)
                    {
                        vicLoss = false;
                    }
                    if (!radio_victoires.IsChecked)
                    {
                        vicVic = false;
                    }
                    if (!radio_dom.IsChecked)
                    {
                        vicDom = false;
                    }
                    if (!radio_ext.IsChecked)
                    {
                        vicExt = false;
                    }
                    _DataHome1 = new List<ListGamesTeam>();
                    for (int i = 0; i < _listeLocale.Count; i++)
                    {
                        int index = -1;
                        if (_listeLocale[i].ObjetMatch.Type_competition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                        {
                            index = _competitionsAjoutees.FindIndex(u => u.Item1.TypeCompetition == _listeLocale[i].ObjetMatch.Type_competition);
                        }
                        else
                        {
                            index = _competitionsAjoutees.FindIndex(u => u.Item1.Id == _listeLocale[i].ObjetMatch.IdCompetition && u.Item1.TypeCompetition == _listeLocale[i].ObjetMatch.Type_competition);
                        }
                        // A match whose competition has no entry in the list is shown.
                        bool filtre_competition = true;
                        if (index > -1)
                        {
                            filtre_competition = _competitionsAjoutees[index].Item2;
                        }

                        bool dom = (_listeLocale[i].ObjetMatch.EquipeHome == _idEquipe);
                        // A win means this team scored more; a tie counts as a loss. Example:
                        // away, ScoreHome 80 and ScoreAway 85 give dom false and victoire true, so
                        // the row needs vicExt and vicVic.
                        bool victoire = (dom && _listeLocale[i].ResultatMatchObjet.ScoreHome > _listeLocale[i].ResultatMatchObjet.ScoreAway || (!dom && _listeLocale[i].ResultatMatchObjet.ScoreAway > _listeLocale[i].ResultatMatchObjet.ScoreHome));
                        // A row is added only when its venue, its result and its competition are
                        // all allowed.
                        if ((dom && vicDom || (!dom && vicExt)) && (victoire && vicVic || (!victoire && vicLoss)) && filtre_competition == true)
                        {
                            ListGamesTeam data = _listeLocale[i];

                            // Cells are added in the column order set in InitLocaAndDatagrid. Most
                            // calls also pass a typed value next to the displayed text: the
                            // DateTime for the date, numbers for statistics.
                            RowData row_team_season = dataGrid4.AddRow(data);
                            // Date
                            row_team_season.AddCellText(data.ObjetMatch.DateDuMatch.ToString("d", LibLOCA.Localisation.CurrentCulture), false, data.ObjetMatch.DateDuMatch);
                            // Defaite Victoire
                            row_team_season.AddCellText(data.VictoireOuDefaite, false, data.VictoireOuDefaite);

                            // Score
                            row_team_season.AddCellHyperlink(data.ResultatMatchObjet, true, TextAlignment.Left, false);
                            // Equipe adverse
                            row_team_season.AddCellText(data.NomAway, false, data.NomAway);
                            // Logo de l'equipe adverse
                            row_team_season.AddCellImageTeam(data.EquipeAdverse, Styles.LogoSize.Normal, true);
                            // Hyperlien equipe adverse
                            row_team_season.AddCellHyperlink(data.EquipeAdverse, true, TextAlignment.Left, false);
                            // Competition
                            row_team_season.AddCellHyperlink(data.CompetitionObjet, true, TextAlignment.Left, false);



                            // Points
                            row_team_season.AddCellText(data.Stats.Points.ToString(), false, data.Stats.Points, false);
                            // 2pts r/t
                            row_team_season.AddCellText(data.Stats._2pts.ToString(), false, data.Stats._2pts, false);
                            // 2pts%
                            row_team_season.AddCellText(data.Stats._Pourcentage2pts.ToString(), false, data.Stats._Pourcentage2pts, false);
                            // 3pts r/t
                            row_team_season.AddCellText(data.Stats._3pts.ToString(), false, data.Stats._3pts, false);
                            // 3pts%
                            row_team_season.AddCellText(data.Stats._Pourcentage3pts.ToString(), false, data.Stats._Pourcentage3pts, false);
                            // LF r/t
                            row_team_season.AddCellText(data.Stats._Lf.ToString(), false, data.Stats._PourcentageLf, false);
                            // LF %
                            row_team_season.AddCellText(data.Stats._PourcentageLf.ToString(), false, data.Stats._PourcentageLf, false);
                            // RebOff
                            row_team_season.AddCellText(data.Stats.RebondsOff.ToString(), false, data.Stats.RebondsOff, false);
                            // RebDef
                            row_team_season.AddCellText(data.Stats.RebondsDef.ToString(), false, data.Stats.RebondsDef, false);
                            // RebTotal
                            row_team_season.AddCellText(data.Stats.Rebonds.ToString(), false, data.Stats.Rebonds, false);
                            // Passes
                            row_team_season.AddCellText(data.Stats.PassesDecisives.ToString(), false, data.Stats.PassesDecisives, false);
                            // Steals
                            row_team_season.AddCellText(data.Stats.Interceptions.ToString(), false, data.Stats.Interceptions, false);
                            // Contres
                            row_team_season.AddCellText(data.Stats.Contres.ToString(), false, data.Stats.Contres, false);
                            // BallesPerdues (turnovers)
                            row_team_season.AddCellText(data.Stats.BallesPerdues.ToString(), false, data.Stats.BallesPerdues, false);
                            // Fautes
                            row_team_season.AddCellText(data.Stats.Fautes.ToString(), false, data.Stats.Fautes, false);
                            // Fautes provoquees
                            row_team_season.AddCellText(data.Stats.FautesProvoquees.ToString(), false, data.Stats.FautesProvoquees, false);
                            // Évaluation
                            row_team_season.AddCellText(data.Stats.Evaluation.ToString(), false, data.Stats.Evaluation, false);
                            // Only rows actually added are kept; VerifierLeNombreDeDonnees checks
                            // this count.
                            _DataHome1.Add(data);
                        }

                    }
                    // A saved column index of 0 or more means a sort was active, and it is
                    // reapplied. Otherwise column 0, the date, is sorted descending, newest first.
                    if (saveState != null && saveState.Item1 >= 0)
                    {
                        dataGrid4.Sort(saveState.Item1, saveState.Item2.Value);
                    }
                    else
                    {
                        dataGrid4.SetSorting(0, SortType.Descending);
                    }

                    // The filter badge changes only after a real rebuild.
                    this.RefreshNotifications();
                }
                VerifierLeNombreDeDonnees();
            }
        }

        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// button_filters.Tag records whether the panel is open: 0 closed, 1 open. Convert.ToInt32
    /// turns a null Tag into 0, so an untagged button counts as closed.
    /// </summary>
    public void filtre_Click()
    {
        if (Convert.ToInt32(button_filters.Tag) == 0)
        {
            button_filters.Tag = 1;
            // Cleared on opening, so only changes made while the panel is open cause a rebuild
            // when it closes.
            _shouldWeRefreshOnFiltersClosed = false;
            panel_filters.gameObject.SetActive(true);
        }
        else
        {
            CacherFiltres();
        }
    }
    /// <summary>
    /// Closes the panel and redraws the grid once if any filter changed while it was open.
    /// </summary>
    private void CacherFiltres()
    {
        try
        {
            panel_filters.gameObject.SetActive(false);
            button_filters.Tag = 0;

            if (_shouldWeRefreshOnFiltersClosed)
            {
                RemplirDatagrid();
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RefreshNotifications()
    {
        // The badge counts ticked competitions plus ticked result and venue boxes. Example: three
        // competitions with two ticked and all four boxes ticked gives 6, shown in green; red
        // appears only at 0, when nothing at all is ticked.
        int valeur = _competitionsAjoutees.Count(u => u.Item2 == true) + (radio_defaites.IsChecked ? 1 : 0) + (radio_victoires.IsChecked ? 1 : 0) + (radio_dom.IsChecked ? 1 : 0) + (radio_ext.IsChecked ? 1 : 0);
        button_filters.SetNotification(valeur.ToString(), valeur == 0 ? GameController.This.StylesResources.ColorRed : GameController.This.StylesResources.ColorGreen, GameController.This.StylesResources.ColorTextSwitched);
    }

    public void BoutonValider_Click()
    {
        CacherFiltres();
    }

    /// <summary>
    /// Only marks the grid for a rebuild when the panel closes; newValue is not read.
    /// </summary>
    public void radio_defaites_Checked(bool newValue)
    {
        _shouldWeRefreshOnFiltersClosed = true;
    }

    /// <summary>
    /// Shows the no-data message in place of the grid when the last rebuild added no rows, and the
    /// grid otherwise.
    /// </summary>
    void VerifierLeNombreDeDonnees()
    {
        if (_DataHome1.Count == 0)
        {

            dataGrid4.gameObject.SetActive(false);
            textBlock_erreur.gameObject.SetActive(true);
            textBlock_erreur.Text = LibLOCA.Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");

        }
        else
        {
            dataGrid4.gameObject.SetActive(true);
            textBlock_erreur.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Team id stored by the last Update that changed team, 0 before any.
    /// </summary>
    public int GetIdEquipe()
    {
        return _idEquipe;
    }

    /// <summary>
    /// Has no body, so resolution changes leave the page as it is.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    /// <summary>
    /// Always true; the page never refuses removal.
    /// </summary>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
