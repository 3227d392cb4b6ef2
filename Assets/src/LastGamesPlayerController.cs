/*
 * Shows one player's per-match statistics in a sortable datagrid, with a filter panel for
 * home/away, wins/losses and each competition played. Update stores the player id and, when the id
 * changes, Remplir loads the player's stats, builds one checkbox per distinct competition (all
 * friendlies share a single one) and then fills the grid. The list _competitionsAjoutees, which
 * holds each competition with its ticked state, is shared by the checkbox handler, the grid filter
 * and the filter-count badge. A checkbox change only raises a flag, and the grid is rebuilt when
 * the panel closes. GetState and RemplirBack save and restore the filters and the grid layout so
 * the page can be shown again as it was.
 */
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Matchs;
using LibMETIER.IHM;
using LibMETIER.Statistiques;
using LibSVC.Statistiques;
using System;
using System.Collections.Generic;
using System.Linq;
using LibLOCA;
using LibMETIER.Competitions.Amicaux;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using UnityEngine;
using Assets.Scripts.UIElements;
using LibMETIER.Dates;
using UnityEngine.Events;
using LibMETIER.Joueurs;
using LibMETIER.Competitions;
using LibCONSTANTES.Competitions;

public class LastGamesPlayerController : MonoBehaviour, IPageBPM, IPageJoueur
{
    /// <summary>
    /// -1 means no player is loaded yet, so the first Update with any other id triggers a load.
    /// </summary>
    int _id_joueur = -1;

    /// <summary>
    /// Rows that passed the filters on the last rebuild, in insertion order;
    /// VerifierLeNombreDeDonnees reads its count to choose between the grid and the empty message.
    /// </summary>
    public List<ListGamesPlayer> _DataHome1;

    /// <summary>
    /// RemplirDatagrid does nothing unless this is true. Remplir and RemplirBack clear it while
    /// they reset state and set it again before the grid is filled, and it stays false until the
    /// first Remplir.
    /// </summary>
    bool remplir = false;

    public ExtendedTextController textBlock_erreur;
    public Datagrid dataGrid4;

    public ExtendedTextController textblock_title;

    public ExtendedButton BoutonValider;

    public ExtendedTextController title_filters;
    public GameObject panel_filters;
    public ExtendedGrid grid_competitions;

    public ExtendedButton button_filters;
    /// <summary>
    /// Raised by any filter change. CacherFiltres rebuilds the grid only when it is true, and
    /// opening the panel resets it.
    /// </summary>
    bool _shouldWeRefreshOnFiltersClosed = false;

    public ExtendedCheckbox radio_defaites;
    public ExtendedCheckbox radio_victoires;
    public ExtendedCheckbox radio_dom;
    public ExtendedCheckbox radio_ext;

    /// <summary>
    /// Made visible by RemplirMatchs only when the player has at least one stat entry.
    /// </summary>
    public GameObject SeparatorButton;

    /// <summary>
    /// Every stat entry of the current player, set by RemplirMatchs and ordered by Item2
    /// descending; RemplirDatagrid walks it in this order before sorting.
    /// </summary>
    List<TupleStatsAndDatePlayer> _listeStats;
    /// <summary>
    /// One entry per competition checkbox: the competition and whether it is ticked. Friendlies
    /// appear once and are keyed by type alone, while other competitions are keyed by Id plus type.
    /// It is null until the first RemplirMatchs or RemplirBack.
    /// </summary>
    List<System.Tuple<Competition, bool>> _competitionsAjoutees;

    DateTime _dateRafraichissement;
    public ExtendedGrid grid_content;

    /// <summary>
    /// Builds the grid columns and localised labels once per component. It loads no data; that
    /// waits for Update or RemplirBack. Any exception is logged through Monitoring and not
    /// rethrown, so a failure can leave the page partly set up.
    /// </summary>
    private void Awake()
    {
        try
        {
            // Keeps RemplirDatagrid idle until Remplir has built the competition list.
            remplir = false;

            // initialisation des filters
            panel_filters.gameObject.SetActive(false);
            
            // initialisation panel_filters
            panel_filters.gameObject.SetActive(false);
            BoutonValider.SetText(Localisation.GetStringFromResources("VALIDER"));
            title_filters.SetText(Localisation.GetStringFromResources("LISTE_FILTRE"), true);

            radio_defaites.Text = Localisation.GetStringFromResources("CLASSEMENT_DEF");
            radio_victoires.Text = Localisation.GetStringFromResources("CLASSEMENT_VIC");
            radio_dom.Text = Localisation.GetStringFromResources("EQUIPE_DOMICILE");
            radio_ext.Text = Localisation.GetStringFromResources("EQUIPE_EXTERIEUR");
            // The four match filters start ticked, as the page's scene has them (all matches shown); a blank scene leaves them unticked.
            radio_defaites.IsChecked = radio_victoires.IsChecked = radio_dom.IsChecked = radio_ext.IsChecked = true;

            // Per-column sort labels, indexed like columnTitles and like the AddColumn calls
            // below. Entries 1 to 4 are empty, so those columns get no sort label.
            string[] sortTypes = new string[] { Localisation.GetStringFromResources("DATE"), string.Empty, string.Empty, string.Empty, string.Empty, Localisation.GetStringFromResources("JOUEUR_DETAIL_CLUB"), Localisation.GetStringFromResources("COMPETITION"), 
            Localisation.GetStringFromResources("CARRIERE_T_3"), Localisation.GetStringFromResources("CARRIERE_T_4"), Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS"), Localisation.GetStringFromResources("STATS_POINTS_3PTS"), Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_3_PTS"),
            Localisation.GetStringFromResources("LISTE_AFFICHAGE_LF"), Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_LF"), Localisation.GetStringFromResources("STATS_REBONDS_OFF"),
            Localisation.GetStringFromResources("STATS_REBONDS_DEF"), Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS"), Localisation.GetStringFromResources("CARRIERE_T_9"), Localisation.GetStringFromResources("CARRIERE_T_8"), Localisation.GetStringFromResources("CARRIERE_T_10"),
            Localisation.GetStringFromResources("CARRIERE_T_11"), Localisation.GetStringFromResources("STATS_FAUTES"), Localisation.GetStringFromResources("STATS_FAUTES_PROV"), Localisation.GetStringFromResources("DERNIERE_EVAL"), Localisation.GetStringFromResources("CARRIERE_12") };

            // Header text for the 25 columns, in the same order as the AddColumn calls and as the
            // cells added per row in RemplirDatagrid. If the indexes fall out of step, a header
            // ends up over the wrong stat.
            List<string> columnTitles = new List<string>
            {
                Localisation.GetStringFromResources("DATE"), string.Empty, string.Empty, string.Empty, string.Empty, Localisation.GetStringFromResources("JOUEUR_DETAIL_CLUB"), Localisation.GetStringFromResources("COMPETITION"), 
                Localisation.GetStringFromResources("STAT_COLONNE_2"), Localisation.GetStringFromResources("STAT_COLONNE_3"), Localisation.GetStringFromResources("STAT_COLONNE_4"),
                Localisation.GetStringFromResources("STAT_COLONNE_5"), Localisation.GetStringFromResources("STAT_COLONNE_6"), Localisation.GetStringFromResources("STAT_COLONNE_7"),
                Localisation.GetStringFromResources("STAT_COLONNE_8"), Localisation.GetStringFromResources("STAT_COLONNE_15"), Localisation.GetStringFromResources("STAT_COLONNE_14"),Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS_SHORT"),
                Localisation.GetStringFromResources("STAT_COLONNE_10"), Localisation.GetStringFromResources("STAT_COLONNE_9"), Localisation.GetStringFromResources("STAT_COLONNE_16"), 
                Localisation.GetStringFromResources("STAT_COLONNE_11"), Localisation.GetStringFromResources("STAT_COLONNE_12"), Localisation.GetStringFromResources("STAT_COLONNE_13"), Localisation.GetStringFromResources("STAT_COLONNE_17"), Localisation.GetStringFromResources("STAT_COLONNE_18")
            };

            // The datagrid gets the shared GameController instance before any column is added.
            dataGrid4.gameController = GameController.This;

            // Starts from an empty column set, then marks the columns at indexes 0 to 4 as frozen.
            dataGrid4.ClearColumns();
            dataGrid4.FrozenColumns = 5;

            // Descriptive columns 0 to 6 default to ascending sort and stat columns 7 to 24
            // default to descending. Column 0 is also the fallback sort key in RemplirDatagrid.
            dataGrid4.AddColumn("columnSeason", columnTitles[0], sortTypes[0], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
            dataGrid4.AddColumn("columnWinOrLoss", columnTitles[1], sortTypes[1], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
            dataGrid4.AddColumn("columnScore", columnTitles[2], sortTypes[2], false, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGrid4.AddColumn("columnNameAway", columnTitles[3], sortTypes[3], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
            dataGrid4.AddColumn("columnLogoOtherTeam", columnTitles[4], sortTypes[4], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGrid4.AddColumn("columnNameOtherTeam", columnTitles[5], sortTypes[5], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGrid4.AddColumn("columnNameCompetition", columnTitles[6], sortTypes[6], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGrid4.AddColumn("columnPts", columnTitles[7], sortTypes[7], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("column2pts", columnTitles[8], sortTypes[8], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("column2ptsPercentage", columnTitles[9], sortTypes[9], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("column3pts", columnTitles[10], sortTypes[10], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("column3ptsPercentage", columnTitles[11], sortTypes[11], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnLf", columnTitles[12], sortTypes[12], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnLfPercentage", columnTitles[13], sortTypes[13], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnRebOff", columnTitles[14], sortTypes[14], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnRebDef", columnTitles[15], sortTypes[15], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnRebTotal", columnTitles[16], sortTypes[16], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnAssists", columnTitles[17], sortTypes[17], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnSteals", columnTitles[18], sortTypes[18], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnBlocks", columnTitles[19], sortTypes[19], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnTurnovers", columnTitles[20], sortTypes[20], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnFouls", columnTitles[21], sortTypes[21], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnProvocatedFouls", columnTitles[22], sortTypes[22], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnEvaluation", columnTitles[23], sortTypes[23], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnMinutes", columnTitles[24], sortTypes[24], true, SizeTypes.Auto, 0, 0, true, SortType.Descending, false);

            // Groups columns 8 to 13 (two-point, three-point and free-throw counts with their
            // percentages) under one shots header. The indexes rely on the AddColumn order above.
            dataGrid4.AddGroupedColumn("columnGroupedShots", Localisation.GetStringFromResources("STATS_SHOTS"), new List<Column> { dataGrid4.Columns[8], dataGrid4.Columns[9], dataGrid4.Columns[10], dataGrid4.Columns[11], dataGrid4.Columns[12], dataGrid4.Columns[13] }, Localisation.GetStringFromResources("STATS_SHOTS"));
            // Groups columns 14 to 16 (offensive, defensive and total rebounds) under one rebounds
            // header.
            dataGrid4.AddGroupedColumn("columnGroupedRebounds", Localisation.GetStringFromResources("STAT_REBOND"), new List<Column> { dataGrid4.Columns[14], dataGrid4.Columns[15], dataGrid4.Columns[16] }, Localisation.GetStringFromResources("STAT_REBOND"));

        }
        catch (Exception ex)
        {

            // Logs the exception with the type and method name; the exception is not rethrown.
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Adds one checkbox row to grid_competitions for a competition, with the tick state given. The
    /// Competition object is stored as the checkbox Tag so rect_Checked can find its list entry
    /// again.
    /// </summary>
    private void AjouterUneCompetitionCheckBox(Competition competition, bool valeur)
    {
        try
        {
            // Renames the Competition object itself to the plural friendlies label, since every
            // friendly shares one checkbox.
            if (competition is CompetitionAmicale)
            {
                competition.NomCompetition = Localisation.GetStringFromResources("AMICAL_PLURIEL");
            }

            // The row must exist before the checkbox is placed, because GridElement.row below is
            // set to Rows.Count - 1, the row just appended.
            grid_competitions.Rows.Add(new DefinitionGridRow(SizeTypes.Auto));
            GameObject a = Instantiate(GameController.This.Prefabs.Checkbox);
            RectTransform component = a.transform as RectTransform;
            // Anchors and pivot sit at the left middle, so the checkbox stays left-aligned and
            // vertically centred in its row.
            component.anchorMin = new Vector2(0f, 0.5f);
            component.anchorMax = new Vector2(0f, 0.5f);
            component.pivot = new Vector2(0f, 0.5f);
            GridElement component2 = a.GetComponent<GridElement>();
            component2.margin = MarginTypes.MarginTextVerticalSmall;
            component2.row = grid_competitions.Rows.Count - 1;
            ExtendedCheckbox component3 = a.GetComponent<ExtendedCheckbox>();
            component3.IsChecked = valeur;
            component3.Text = competition.NomCompetition;
            // The Tag is the link back to the competition that rect_Checked casts and looks up.
            component3.Tag = competition;
            // The handler only updates the list and raises the refresh flag; no rebuild happens
            // until the panel closes.
            component3.CheckedChanged.AddListener(new UnityAction<ExtendedCheckbox, bool>(rect_Checked));
            // The checkbox is parented into the grid last, after its row index has been set.
            a.transform.SetParent(grid_competitions.transform);
        }
        catch (Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
}

    /// <summary>
    /// Records a checkbox's new tick state in _competitionsAjoutees. Friendlies are found by type
    /// only, which matches the single merged checkbox. Other competitions need both Id and type to
    /// match. If no entry matches, the list stays unchanged but the refresh flag is still raised.
    /// </summary>
    private void rect_Checked(ExtendedCheckbox checkbox, bool newValue)
    {
        try
        {
            Competition competitionUpdatee = (Competition)checkbox.Tag;

            int index = -1;
            if (competitionUpdatee.TypeCompetition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
            {
                index = _competitionsAjoutees.FindIndex(u => u.Item1.TypeCompetition == competitionUpdatee.TypeCompetition);
            }
            else
            {
                index = _competitionsAjoutees.FindIndex(u => u.Item1.Id == competitionUpdatee.Id && u.Item1.TypeCompetition == competitionUpdatee.TypeCompetition);
            }
            if (index > -1)
            {
                // Tuples cannot be changed in place, so the entry is removed and a new one
                // appended. This moves the entry to the end of the list, which does not affect
                // lookups by FindIndex. The state is read from checkbox.IsChecked, not from
                // newValue.
                _competitionsAjoutees.RemoveAt(index);
                _competitionsAjoutees.Add(new Tuple<Competition, bool>(competitionUpdatee, checkbox.IsChecked));
            }

            // The grid itself is rebuilt only when the filter panel closes.
            _shouldWeRefreshOnFiltersClosed = true;
        }
        catch (Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Loads only when the id changes, so calling again with the same id does nothing even with
    /// refresh true. With refresh false the id is stored but nothing is loaded until Remplir is
    /// called, and a later Update with that same id will not load either.
    /// </summary>
    public void Update(int id_joueur, bool refresh = true)
    {
        if (id_joueur != _id_joueur)
        {
            _id_joueur = id_joueur;

            if (refresh)
            {
                Remplir();
            }
        }
    }

    /// <summary>
    /// Full reload for _id_joueur: clears the competition checkboxes, sets the title, rebuilds the
    /// competition list from the stats, then fills the grid. _competitionsAjoutees is not cleared
    /// here, so its tick states carry over into RemplirMatchs.
    /// </summary>
    public void Remplir()
    {
        try
        {
            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);
            remplir = false;
            // The checkbox objects and the row definitions are cleared together, so the new
            // checkboxes start again at row 0.
            foreach (Transform child in grid_competitions.transform)
            {
                Destroy(child.gameObject);
            }
            grid_competitions.Rows.Clear();
            // The #j1 marker in the localised title is replaced by the player's full name.
            textblock_title.SetText(Localisation.GetStringFromResources("DERNIERS_MATCHS_TITRE").Replace("#j1", Joueurs_SVC.RechercherNomCompletJoueur(_id_joueur)), true, true);
            
            RemplirMatchs();
            // Set only after RemplirMatchs has finished, so RemplirDatagrid works on the complete
            // competition list.
            remplir = true;
            RemplirDatagrid();
        }
        catch (Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Restores a state produced by GetState. The saved competition list is put back before
    /// Remplir, so RemplirMatchs reuses its tick states. The grid state is restored after Remplir
    /// because Remplir rebuilds every row. Any exception is logged and the remaining steps are
    /// skipped.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            remplir = false;
            _competitionsAjoutees = (List<Tuple<Competition, Boolean>>)state.VariablesToRemember["_competitionsAjoutees"];
            radio_dom.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_dom"]);
            radio_ext.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_ext"]);
            radio_victoires.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_victoires"]);
            radio_defaites.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_defaites"]);

            remplir = true;
            Remplir();
            
            dataGrid4.RestoreStateDatagrid((StateDatagridUC)state.VariablesToRemember["dataGrid4"]);
        }
        catch (Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());

        }
    }

    /// <summary>
    /// Loads the player's stats, then rebuilds _competitionsAjoutees with one checkbox per distinct
    /// competition. Each competition keeps its previous tick state when it was in the old list, and
    /// is ticked otherwise.
    /// </summary>
    private void RemplirMatchs()
    {
        try
        {
            _listeStats = Statistiques_SVC.RechercherToutesLesStatistiquesDUnJoueur(_id_joueur).OrderByDescending(u => u.Item2).ToList();

            // The previous list is copied only when it has entries; an empty save means every
            // competition starts ticked.
            var saveCompetitionsAjoutees = new List<Tuple<Competition, Boolean>>();
            if (_competitionsAjoutees != null)
            {
                if (_competitionsAjoutees.Count > 0)
                {
                    saveCompetitionsAjoutees = new List<Tuple<Competition, Boolean>>(_competitionsAjoutees);
                }
            }
            // A fresh list, so competitions the player no longer has stats in drop out.
            _competitionsAjoutees = new List<Tuple<Competition, Boolean>>();

            for (int i = 0; i < _listeStats.Count; i++)
            {
                // A competition is added only the first time it appears. Friendlies are checked by
                // type alone, so all friendly matches give one entry; others are checked by
                // IdCompetition and type. Example: stats from league 4, league 4, a friendly and
                // another friendly give two checkboxes.
                if ((_listeStats[i].Item1.TypeCompetition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE && _competitionsAjoutees.FindIndex(u => u.Item1.TypeCompetition == _listeStats[i].Item1.TypeCompetition) == -1) ||
                    (_listeStats[i].Item1.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE && _competitionsAjoutees.FindIndex(u => u.Item1.Id == _listeStats[i].Item1.IdCompetition && u.Item1.TypeCompetition == _listeStats[i].Item1.TypeCompetition) == -1))
                {
                    // Looks the competition up with the player's sex; the player is fetched again
                    // for each new competition.
                    var competitionAAjouter = Competitions_SVC.RechercherCompetitionDepuisLesParametres(_listeStats[i].Item1.IdCompetition, _listeStats[i].Item1.TypeCompetition, 0, Joueurs_SVC.RechercherJoueurParId(_id_joueur).EtatCivil.Sexe);
                    bool valeurCheckBox = true;
                    // The saved tick is matched by Id only, not by type. When there is no saved
                    // match, the checkbox keeps its default of ticked.
                    var tuple = saveCompetitionsAjoutees.Where<Tuple<Competition, Boolean>>(u => u.Item1.Id == competitionAAjouter.Id).FirstOrDefault();
                    if (tuple != null)
                    {
                        valeurCheckBox = tuple.Item2;
                    }

                    // The checkbox and the list entry are added together, so grid_competitions and
                    // _competitionsAjoutees list the same competitions in the same order.
                    AjouterUneCompetitionCheckBox(competitionAAjouter, valeurCheckBox);
                    _competitionsAjoutees.Add(new Tuple<Competition, Boolean>(competitionAAjouter, valeurCheckBox));
                }
            }

            // The separator is shown only when the player has at least one stat entry.
            if (_listeStats.Count > 0)
            {
                SeparatorButton.gameObject.SetActive(true);
            }
            else
            {
                SeparatorButton.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Captures the four match filters, the grid's saved state and a new list of the competition
    /// entries. The saved list is not touched by later RemoveAt or Add calls on
    /// _competitionsAjoutees. Call it only after a load has built _competitionsAjoutees: copying a
    /// null list throws, and this method has no catch.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();
        state.AddVariableToRemember("radio_dom", radio_dom.IsChecked);
        state.AddVariableToRemember("radio_ext", radio_ext.IsChecked);
        state.AddVariableToRemember("radio_victoires", radio_victoires.IsChecked);
        state.AddVariableToRemember("radio_defaites", radio_defaites.IsChecked);
        state.AddVariableToRemember("dataGrid4", new StateDatagridUC(dataGrid4.SaveDatagridsState()));
        state.AddVariableToRemember("_competitionsAjoutees", new List<Tuple<Competition, Boolean>>(_competitionsAjoutees));
        return state;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public int GetIdJoueur()
    {
        return _id_joueur;
    }

    /// <summary>
    /// Rebuilds every grid row from _listeStats, keeping only matches that pass the home/away,
    /// win/loss and competition filters. It then reapplies the previous sort and updates the badge
    /// and the empty message. It does nothing until remplir is true and the competition list
    /// exists.
    /// </summary>
    private void RemplirDatagrid()
    {
        try
        {
            // The wait cursor lasts for the whole rebuild, and the using block disposes it even if
            // an exception is thrown.
            using (new WaitCursor())
            {
                if (_competitionsAjoutees != null && remplir)
                {
                    // The sort state is captured before ClearRows, so it can be applied again to
                    // the new rows.
                    var save = dataGrid4.SaveDatagridsState();
                    dataGrid4.ClearRows();
                    // Each flag mirrors one checkbox at rebuild time. Unticking both boxes of a
                    // pair (home and away, or wins and losses) hides every row.
                    bool selectionDom = true;
                    bool selectionExt = true;
                    bool selectionVictoire = true;
                    bool selectionDefaite = true;

                    if (!radio_defaites.IsChecked)
                    {
                        selectionDefaite = false;
                    }

                    if (!radio_victoires.IsChecked)
                    {
                        selectionVictoire = false;
                    }

                    if (!radio_dom.IsChecked)
                    {
                        selectionDom = false;
                    }

                    if (!radio_ext.IsChecked)
                    {
                        selectionExt = false;
                    }
                    _DataHome1 = new List<ListGamesPlayer>();

                    for (int i = 0; i < _listeStats.Count; i++)
                    {
                        // Each stat entry costs two lookups by IdMatch: the fixture and its full
                        // result.
                        CalendrierMatch cm = Calendrier_SVC.RechercherMatchParId(_listeStats[i].Item1.IdMatch);
                        ResultatMatch result = Calendrier_SVC.RechercherResultatCompletMatch(_listeStats[i].Item1.IdMatch);

                        int index = -1;

                        // Finds the filter entry for the match's competition, using the same keys
                        // that RemplirMatchs used to build the list.
                        if (cm.Type_competition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                        {
                            index = _competitionsAjoutees.FindIndex(u => u.Item1.TypeCompetition == cm.Type_competition);
                        }
                        else
                        {
                            index = _competitionsAjoutees.FindIndex(u => u.Item1.Id == cm.IdCompetition && u.Item1.TypeCompetition == cm.Type_competition);
                        }

                        // A competition missing from the list is shown by default.
                        bool selectionCompetition = true;
                        if (index > -1)
                        {
                            selectionCompetition = _competitionsAjoutees[index].Item2;
                        }
                        // Home means the team of this stat entry is the match's home team.
                        bool dom = cm.EquipeHome == _listeStats[i].Item1.IdEquipe;
                        // Only a strictly higher score counts as a win, so a tie falls under
                        // defeats. Example: the player's team is away and the score is home 80,
                        // away 75; dom is false and victoire is false, so the row needs
                        // radio_defaites ticked.
                        bool victoire = ((dom) && result.ScoreHome > result.ScoreAway) || ((!dom) && (result.ScoreAway > result.ScoreHome));
                        // A row is added only when all three nested tests pass: side, result and
                        // competition.
                        if (((dom) && selectionDom) || ((!dom) && selectionExt))
                        {
                            if ((victoire && selectionVictoire) || (!victoire && selectionDefaite))
                            {
                                if (selectionCompetition)
                                {
                                    // The row object is built from the player, the stats entry and
                                    // Item2, and Stats is then assigned explicitly from the same
                                    // entry.
                                    ListGamesPlayer _Data = new ListGamesPlayer(Joueurs_SVC.RechercherJoueurParId(_id_joueur), _listeStats[i].Item1, _listeStats[i].Item2);
                                    _Data.Stats = _listeStats[i].Item1;
                                    RowData row = dataGrid4.AddRow(_Data);

                                    // Cells must be added in column order, 25 in all. The date is
                                    // shown in the current culture's short format, while the
                                    // DateTime is passed as the cell's value.
                                    row.AddCellText(_Data.ObjetMatch.DateDuMatch.ToString("d", Localisation.CurrentCulture), false, _Data.ObjetMatch.DateDuMatch, true);
                                    row.AddCellText(_Data.VictoireOuDefaite, false, _Data.VictoireOuDefaite, true);
                                    row.AddCellHyperlink(_Data.ResultatMatchObjet);
                                    row.AddCellText(_Data.NomAway, false, _Data.NomAway, true);
                                    row.AddCellImageTeam(_Data.EquipeObjet, Styles.LogoSize.Normal);
                                    row.AddCellHyperlink(_Data.EquipeObjet);
                                    row.AddCellHyperlink(_Data.CompetitionObjet);
                                    // Each stat cell shows its text and also passes the raw number
                                    // as the cell's value.
                                    row.AddCellText(_Data.Stats.Points.ToString(), false, _Data.Stats.Points, false);
                                    row.AddCellText(_Data.Stats._2pts.ToString(), false, _Data.Stats._2pts, false);
                                    row.AddCellText(_Data.Stats._Pourcentage2pts.ToString(), false, _Data.Stats._Pourcentage2pts, false);
                                    row.AddCellText(_Data.Stats._3pts.ToString(), false, _Data.Stats._3pts, false);
                                    row.AddCellText(_Data.Stats._Pourcentage3pts.ToString(), false, _Data.Stats._Pourcentage3pts, false);
                                    row.AddCellText(_Data.Stats._Lf.ToString(), false, _Data.Stats._Lf, false);
                                    row.AddCellText(_Data.Stats._PourcentageLf.ToString(), false, _Data.Stats._PourcentageLf, false);
                                    row.AddCellText(_Data.Stats.RebondsOff.ToString(), false, _Data.Stats.RebondsOff, false);
                                    row.AddCellText(_Data.Stats.RebondsDef.ToString(), false, _Data.Stats.RebondsDef, false);
                                    row.AddCellText(_Data.Stats.Rebonds.ToString(), false, _Data.Stats.Rebonds, false);
                                    row.AddCellText(_Data.Stats.PassesDecisives.ToString(), false, _Data.Stats.PassesDecisives, false);
                                    row.AddCellText(_Data.Stats.Interceptions.ToString(), false, _Data.Stats.Interceptions, false);
                                    row.AddCellText(_Data.Stats.Contres.ToString(), false, _Data.Stats.Contres, false);
                                    row.AddCellText(_Data.Stats.BallesPerdues.ToString(), false, _Data.Stats.BallesPerdues, false);
                                    row.AddCellText(_Data.Stats.Fautes.ToString(), false, _Data.Stats.Fautes, false);
                                    row.AddCellText(_Data.Stats.FautesProvoquees.ToString(), false, _Data.Stats.FautesProvoquees, false);
                                    row.AddCellText(_Data.Stats.Evaluation.ToString(), false, _Data.Stats.Evaluation, false);
                                    // Minutes are shown as the formatted string, while TempsDeJeu
                                    // is passed as the value.
                                    row.AddCellText(_Data.Stats._MinuteStr, false, _Data.Stats.TempsDeJeu, false);

                                    _DataHome1.Add(_Data);
                                }

                            }
                        }
                    }
                    // Reapplies the saved column and direction when one was recorded. Otherwise
                    // column 0 (the date) sorted descending puts the newest match first.
                    if (save != null && save.Item1 >= 0)
                    {
                        dataGrid4.Sort(save.Item1, save.Item2.Value);
                    }
                    else
                    {
                        dataGrid4.SetSorting(0, SortType.Descending);
                    }

                    // The badge and the empty-state check run after all rows are built.
                    RefreshNotifications();
                    VerifierLeNombreDeDonnees();
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    /// <summary>
    /// Toggles the panel, using button_filters.Tag as 0 for closed and 1 for open; a null Tag
    /// converts to 0 and so counts as closed. Opening clears the refresh flag, so only changes made
    /// while the panel is open trigger a rebuild. Closing goes through CacherFiltres.
    /// </summary>
    public void filtre_Click()
    {
        if (Convert.ToInt32(button_filters.Tag)==0)
        {
            button_filters.Tag = 1;
            _shouldWeRefreshOnFiltersClosed = false;
            panel_filters.gameObject.SetActive(true);            
        }
        else
        {
            CacherFiltres();
        }
    }

    /// <summary>
    /// Hides the panel and marks it closed, then rebuilds the grid only if a filter changed since
    /// it opened. Closing without changes keeps the current rows and sort.
    /// </summary>
    private void CacherFiltres()
    {
        try
        {
            panel_filters.gameObject.SetActive(false);
            button_filters.Tag=0;
            if (_shouldWeRefreshOnFiltersClosed)
            {
                RemplirDatagrid();
            }
        }
        catch (Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Counts the active filters for the badge: the ticked competitions plus each ticked match
    /// filter. Example: three competitions with two ticked, and all four match filters ticked,
    /// gives 6.
    /// </summary>
    private void RefreshNotifications()
    {
        int nbFiltre =  _competitionsAjoutees.Count(u => u.Item2 == true) + (radio_defaites.IsChecked ? 1 : 0) +
            (radio_victoires.IsChecked ? 1 : 0) +
            (radio_dom.IsChecked ? 1 : 0) +
            (radio_ext.IsChecked ? 1 : 0);

        // The badge turns red only at zero and is green otherwise.
        button_filters.SetNotification(nbFiltre.ToString(), nbFiltre == 0 ? GameController.This.StylesResources.ColorRed : GameController.This.StylesResources.ColorGreen, GameController.This.StylesResources.ColorTextSwitched);

    }

    /// <summary>
    /// The validate button closes the panel the same way as the toggle.
    /// </summary>
    public void BoutonValider_Click()
    {
        CacherFiltres();
    }

    /// <summary>
    /// newValue is not used. The handler only raises the refresh flag, and RemplirDatagrid reads
    /// the checkbox itself when the panel closes.
    /// </summary>
    public void radio_defaites_Checked(bool newValue)
    {
        _shouldWeRefreshOnFiltersClosed = true;
    }
    /// <summary>
    /// Vérifier si le nombre de data est zero pour masquer le datagrid et afficher un message
    /// </summary>
    private void VerifierLeNombreDeDonnees()
    {
        // _DataHome1 counts filtered rows, so the message also appears when the player has stats
        // but the filters exclude all of them.
        if (_DataHome1.Count == 0)
        {
            dataGrid4.gameObject.SetActive(false);
            textBlock_erreur.gameObject.SetActive(true);
            textBlock_erreur.Text = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
        }
        else
        {
            dataGrid4.gameObject.SetActive(true);
            textBlock_erreur.gameObject.SetActive(false);
        }
    }
}
