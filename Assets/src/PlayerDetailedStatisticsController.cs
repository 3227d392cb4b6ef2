/*
 * Drives a Unity page that shows one player's detailed statistics. The page has a two-column
 * datagrid of totals and averages, a donut or line chart, a score header for a single match, and a
 * filter panel with home/away, win/loss and per-competition checkboxes. Remplir loads the player's
 * past matches and stat lines, rebuilds the competition checkboxes in _competitionsAjoutees and
 * fills the match selector. Choosing an entry there sets _id_match, and remplirDonnees then builds
 * either the filtered aggregate of all matches or the view of one match. The chart-type combobox
 * is shared by both modes and is refilled by each, its entries mapped to codes -1 to 9 through
 * correspondance_types_graphiques. Filter changes only raise _shouldWeRefreshDatagrid, so the data
 * is rebuilt when the panel closes, and GetState and RemplirBack save and restore the page under
 * matching keys.
 */
using Assets.Scripts.UIElements;
using LibCONSTANTES;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Options;
using LibMETIER;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Amicaux;
using LibMETIER.Dates;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using IxneTor;
using UnityEngine;
using UnityEngine.UI;
using LibCONSTANTES.Competitions;

/// <summary>
/// Page controller for the detailed player statistics. The public methods are entry points called
/// from outside: Init before anything else, then Update(int), RemplirBack, GetState and the UI
/// event handlers. Most methods read _joueur, so they need Init to have run first.
/// </summary>
public class PlayerDetailedStatisticsController : MonoBehaviour, LibMETIER.IHM.IPageBPM
{
//principal

    public ExtendedTextController textBlock2;
    /// <summary>
    /// Page title. Remplir sets it to the localized title with the player's full name put in.
    /// </summary>
    public ExtendedTextController textBlock1;

        
    /// <summary>
    /// Two-column grid of statistic names and values. It is rebuilt by RemplirDataGridStats and
    /// rewritten in place by SetValuesTables.
    /// </summary>
    public Datagrid dataGrid2;

    /// <summary>
    /// Switch between the two forms of each value. SetValuesTables is registered on it in Init, and
    /// it is hidden in one-match mode.
    /// </summary>
    public AverageOrOverallController type_affichage_stats;
    /// <summary>
    /// Donut used for the breakdown charts (code -1) in both modes and for the one-match
    /// comparisons. Only one of the donut and line_chart is active at a time.
    /// </summary>
    public DonutChartController graphiquePie;
    /// <summary>
    /// Win and loss filters. remplirTousLesMatchs reads them at refill time, RefreshNotifications
    /// counts them, and GetState saves them.
    /// </summary>
    public ExtendedCheckbox radio_defaites;
    public ExtendedCheckbox radio_victoires;

    /// <summary>
    /// Home and away filters, handled the same way as the win/loss pair.
    /// </summary>
    public ExtendedCheckbox radio_dom;
    public ExtendedCheckbox radio_ext;
    
    /// <summary>
    /// Closes the filter panel in the same way as a second click on button_filters.
    /// </summary>
    public ExtendedButton BoutonValider;
    /// <summary>
    /// Filtered aggregate from the last remplirTousLesMatchs. It is passed again when only the
    /// chart type changes in all-matches mode, and it is assigned nowhere else.
    /// </summary>
    private LibMETIER.Statistiques.StatistiquesMoyennes _statsMoyennesFiltrees;
    /// <summary>
    /// One checkbox row per competition. Remplir destroys and rebuilds the rows.
    /// </summary>
    public ExtendedGrid grid_competitions;
    /// <summary>
    /// Line chart for the evolution charts (codes 0 to 9 in all-matches mode).
    /// </summary>
    public SmartChart line_chart;
    /// <summary>
    /// Match selector. Its entry index maps to a match id through correspondance_id_matchs.
    /// </summary>
    public ComboBox bouton_contexte;
    /// <summary>
    /// Opens and closes the filter panel. Its Tag stores the open/closed state, and it shows the
    /// active filter count as a badge.
    /// </summary>
    public ExtendedButton button_filters;
    public GameObject panel_filters;
    /// <summary>
    /// Chart-type selector, shared by both modes. Its entries are replaced each time the mode's
    /// data is refilled.
    /// </summary>
    public ComboBox combobox_type_graphique;
    /// <summary>
    /// Score header. It is shown only in one-match mode.
    /// </summary>
    public GameObject grid_score_match;
    /// <summary>
    /// Grid and chart area. In one-match mode it is hidden when the player has no stat line for the
    /// chosen match.
    /// </summary>
    public GameObject grid_contenu_stats;
    /// <summary>
    /// Shown only when the player has at least one stat line.
    /// </summary>
    public GameObject SeparatorButton;
    /// <summary>
    /// Header widgets for the selected match, filled by remplirScore.
    /// </summary>
    public ExtendedTextController textBlock_nom_competition;
    public ExtendedTextController textBlock_score;
    public ExtendedTextController textBlock_home;
    public ExtendedTextController textBlock_away;
    public ExtendedImageController image_home;
    public ExtendedImageController image_away;
    public List<ListeStatistiquesDetailleesJoueur> _Data { get; set; }
    /// <summary>
    /// One entry per competition checkbox, with Item2 as its checked state. Friendly competitions
    /// are keyed by type only, and the others by Id and type. The list is saved by GetState and
    /// carried over by Remplir.
    /// </summary>
    List<System.Tuple<LibMETIER.Competitions.Competition, bool>> _competitionsAjoutees;
    /// <summary>
    /// Set by the filter change handlers, cleared when the panel opens, and read when the panel
    /// closes to decide whether to refill.
    /// </summary>
    private bool _shouldWeRefreshDatagrid = false;
    private DateTime _dateRafraichissement;
    /// <summary>
    /// The player's stat line for the selected match. remplirUnMatch loads it and
    /// remplirGraphiqueUnMatch reads it, and it stays null when the player has none for that match.
    /// </summary>
    private LibMETIER.Statistiques.StatistiquesJoueur _statMatch;
    /// <summary>
    /// Chart code for all-matches mode. The default 0 matches the second combobox entry, the
    /// evaluation evolution line chart.
    /// </summary>
    private int _typeGraphiqueTousLesMatchs;
    /// <summary>
    /// Chart code for one-match mode. The default -1 matches the first entry, the donut breakdown
    /// of the player's own figures.
    /// </summary>
    private int _typeGraphiqueUnMatch = -1;
    /// <summary>
    /// Always true, so the page never refuses removal.
    /// </summary>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    #region Init / Update
    bool _isInit = false;
    /// <summary>
    /// Unity's per-frame callback. It has no body, and Update(int) is a separate public overload.
    /// </summary>
    private void Update()
    {

    }
    /// <summary>
    /// Sets up the page for one player id: it loads the player, closes the filter panel, registers
    /// the average/total callback, defines the two grid columns, writes the labels and ticks the
    /// four match filters. It does not load any statistics; Remplir does that.
    /// </summary>
    public void Init(int idj)
    {
        try
        {
            // _isInit is set during Init and RemplirBack, but in this class it is only ever
            // written, never read.
            _isInit = true;
            // Every later method reads _joueur.EtatCivil, so the player must be found here before
            // the page is used.
            _joueur = Joueurs_SVC.RechercherJoueurParId(idj);


            // Runs while _shouldWeRefreshDatagrid is still false, so it only hides the panel, sets
            // Tag to 0 and updates the badge. _competitionsAjoutees is still null at this point,
            // so the badge counts only the four checkboxes as they stand in the scene.
            CacherFiltres();
            type_affichage_stats.AddACallBackMethod(SetValuesTables);

            // Short headers are shown in the columns, and the full texts are used as their
            // tooltips.
            String[] headers1 = new String[] { Localisation.GetStringFromResources("TYPE_STATISTIQUE_ABREV"), Localisation.GetStringFromResources("STATISTIQUE_VALEUR") };
            String[] tooltipheader1 = new String[] { Localisation.GetStringFromResources("TYPE_STATISTIQUE"), Localisation.GetStringFromResources("STATISTIQUE_VALEUR") };
            dataGrid2.gameController = GameController.This;
            dataGrid2.ClearColumns();

            dataGrid2.TextDisplayedWhenNoDatas = LibLOCA.Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");


            // Column order fixes the cell order: cell 0 is the statistic name and cell 1 is the
            // value. AddRow and SetValuesTables both rely on this order.
            dataGrid2.AddColumn("columnType", headers1[0], tooltipheader1[0], true, SizeTypes.Auto, 0, 100, true, SortType.Ascending);
            dataGrid2.AddColumn("columnValue", headers1[1], tooltipheader1[1], true, SizeTypes.Auto, 0, 50, true, SortType.Ascending);

            button_filters.SetText(Localisation.GetStringFromResources("LISTE_FILTRE"), true);
            BoutonValider.SetText(Localisation.GetStringFromResources("VALIDER"), true);
            textBlock2.Text = Localisation.GetStringFromResources("LISTE_FILTRE");
            radio_defaites.Text = Localisation.GetStringFromResources("CLASSEMENT_DEF");
            radio_victoires.Text = Localisation.GetStringFromResources("CLASSEMENT_VIC");
            radio_dom.Text = Localisation.GetStringFromResources("EQUIPE_DOMICILE");
            radio_ext.Text = Localisation.GetStringFromResources("EQUIPE_EXTERIEUR");
            // The four match filters start ticked, as the page's scene has them (all matches counted); a blank scene leaves them unticked.
            radio_defaites.IsChecked = radio_victoires.IsChecked = radio_dom.IsChecked = radio_ext.IsChecked = true;
            _isInit = false;
        }
        catch (Exception ex)
        {
            // Every handler in this class catches and logs through Monitoring with the type name
            // and method name, so a failure leaves the page partly filled rather than stopping the
            // caller.
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Init"));
        }
    }

    /// <summary>
    /// Callback for the average/total switch. It rewrites the cells of the rows already in the grid
    /// instead of rebuilding them, and the sort order and scroll position are kept.
    /// </summary>
    private void SetValuesTables()
    {
        try
        {
            for (int i = 0; i < dataGrid2.Rows.Count; i++)
            {
                RowData rd = dataGrid2.Rows[i];
                // AssociatedObject is the object that AddRow passed to dataGrid2.AddRow. Its
                // ValeurAAfficher values follow the switch's current state.
                ListeStatistiquesDetailleesJoueur info = (ListeStatistiquesDetailleesJoueur)rd.AssociatedObject;
                ((CellDataText)rd.Cells[0]).SetValues(info.NomStatistique.ToString(), false, info.NomStatistique, true);
                ((CellDataText)rd.Cells[1]).SetValues(info.ValeurAAfficherStr, false, info.ValeurAAfficher, true);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SetValuesTables"));
        }
    }
    #endregion
/// <summary>
/// The value passed in is ignored. Only the flag is raised, and the filter itself is read from
/// IsChecked when the panel closes.
/// </summary>
public void radio_defaites_Checked(bool value)
        {
            _shouldWeRefreshDatagrid = true;
            
        }


        /// <summary>
        /// Adds one grid row and places a pooled checkbox in it, with the Competition in its Tag.
        /// Renaming a friendly competition changes the passed Competition object itself, and
        /// Remplir stores that same instance in _competitionsAjoutees.
        /// </summary>
        private void AjouterUneCompetitionCheckBox(Competition competition, bool isChecked)
        {
            try
            {
                // Friendly competitions share a single checkbox, and their name is replaced by the
                // plural label.
                if (competition is CompetitionAmicale)
                {
                    competition.NomCompetition = LibLOCA.Localisation.GetStringFromResources("AMICAL_PLURIEL");
                }
                // The row is added first, so that Rows.Count-1 below is this new row's index. With
                // two rows already present, the checkbox goes into row 2.
                grid_competitions.Rows.Add(new DefinitionGridRow(SizeTypes.Auto));

                //Ajout d'une CheckBox
                GameObject rectogo = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.Checkbox);
                RectTransform rt = rectogo.transform as RectTransform;
                // Anchoring and pivoting at the left middle keeps the checkbox aligned to the left
                // edge of its cell, vertically centred.
                rt.anchorMin = new Vector2(0, 0.5f);
                rt.anchorMax = new Vector2(0, 0.5f);
                rt.pivot = new Vector2(0, 0.5f);
                GridElement ge = rectogo.GetComponent<GridElement>();
                ge.margin = MarginTypes.MarginTextVerticalSmall;
                // The checkbox goes into the row that was just added.
                ge.row = grid_competitions.Rows.Count-1;
                ge.column = 0;
                ExtendedCheckbox rect = rectogo.GetComponent<ExtendedCheckbox>();
                
                    rect.IsChecked = isChecked;
                
                rect.Text = competition.NomCompetition;


                // rect_Checked reads this Tag back to find the matching entry in
                // _competitionsAjoutees.
                rect.Tag = competition;
                rect.CheckedChanged.AddListener(new UnityEngine.Events.UnityAction<ExtendedCheckbox, bool>(rect_Checked));
                // Parenting under the grid is what makes Remplir's loop over
                // grid_competitions.transform find and destroy it on the next refill.
                rectogo.transform.SetParent(grid_competitions.transform);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterUneCompetitionCheckBox"));
            }
        }


        /// <summary>
        /// Records a competition checkbox change in _competitionsAjoutees and marks the data for
        /// refresh. The data itself is rebuilt only when the filter panel closes.
        /// </summary>
        public void rect_Checked(ExtendedCheckbox checkbox, bool value)
        {
            try
            {
                // The Tag was set to the Competition in AjouterUneCompetitionCheckBox, so the cast
                // holds for every checkbox built there.
                Competition competition = (Competition)checkbox.Tag;

                int index = -1;
                if(competition.TypeCompetition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                {
                    // This uses the same key as Remplir: friendly matches by type only, others by
                    // Id and type. If no entry matches, the state is left unchanged, but the
                    // refresh flag is still set.
                    index = _competitionsAjoutees.FindIndex(delegate (Tuple<Competition, bool> u) { return u.Item1.TypeCompetition == competition.TypeCompetition; });
                }
                else
                {
                    index = _competitionsAjoutees.FindIndex(delegate (Tuple<Competition, bool> u) { return u.Item1.Id == competition.Id && u.Item1.TypeCompetition == competition.TypeCompetition; });
                }
                if(index > -1)
                {
                    // The tuple is read-only, so the entry is removed and a new one with the new
                    // state is added at the end. This changes the order of the list, and nothing
                    // in the shown code depends on that order.
                    _competitionsAjoutees.RemoveAt(index);
                    // The new tuple keeps the same Competition instance from the Tag, so lookups
                    // by Id and type still find it.
                    _competitionsAjoutees.Add(new Tuple<Competition, bool>(competition, value));
                }

                _shouldWeRefreshDatagrid = true;
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("rect_Checked"));
            }
        }
        private void AfficherFiltres()
        {
            try
            {
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AfficherFiltres"));
            }
        }

        /// <summary>
        /// Toggles the filter panel. A Tag that was never set counts as closed, because
        /// Convert.ToInt32 of a null object gives 0.
        /// </summary>
        public void filtre_Click()
        {
            // Tag 0 means the panel is closed. While the panel is open the refresh flag is reset,
            // and closing it runs the refill only if a filter was changed.
            if (Convert.ToInt32(button_filters.Tag) == 0)
            {
            button_filters.Tag = 1;
            // Clearing the flag on opening means that only changes made while this panel is open
            // lead to a refill when it closes.
            _shouldWeRefreshDatagrid = false;
            panel_filters.gameObject.SetActive(true);
            }
            else
            {
                CacherFiltres();
            }
        }
        /// <summary>
        /// Hides the panel and marks it closed, refilling the data first if a filter changed and
        /// then updating the badge. It is called by Init, by a second click on the filter button
        /// and by BoutonValider.
        /// </summary>
        private void CacherFiltres()
        {
            try
            {
            panel_filters.gameObject.SetActive(false);
                button_filters.Tag = 0;
                // remplirDonnees runs only after a filter change. Init calls this method too, so
                // the first fill is done later by the combobox selection.
                if (_shouldWeRefreshDatagrid)
                {
                    remplirDonnees();
                }
                // Runs on every close, so the badge matches the checkboxes even when nothing was
                // refilled.
                RefreshNotifications();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CacherFiltres"));
            }
        }
        /// <summary>
        /// Validates the filters by closing the panel, which refills the data if any filter changed
        /// while it was open.
        /// </summary>
        public void BoutonValider_Click()
        {
            CacherFiltres();
        }
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    /// <summary>
    /// The player shown. It is set by Init and Update(int), and nearly every method reads its
    /// EtatCivil.
    /// </summary>
    Joueur _joueur;
    /// <summary>
    /// Switches the page to another player. It reads _joueur, so Init must have run before, and an
    /// id equal to the current player does nothing.
    /// </summary>
    public void Update(int id_joueur)
    {
        // The screen is reloaded only when a different player is shown.
        if (_joueur.EtatCivil.IdJoueur != id_joueur)
        {
            // Remplir rebuilds the competition checkboxes for the new player. Their checked states
            // carry over from the old player's list by competition type.
            _joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
            Remplir();
        }
    }

    /// <summary>
    /// Restores a page saved by GetState. The saved match, chart types and filters are put back
    /// first, then Remplir rebuilds the lists and the datagrid state is restored last.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        _isInit = true;
        // Values are read back under the same keys that GetState writes. _competitionsAjoutees is
        // kept so that Remplir can carry over the checkbox states.
        _id_match = Convert.ToInt32(state.VariablesToRemember["_id_match"]);
        _competitionsAjoutees = (List<Tuple<Competition, bool>>)state.VariablesToRemember["_competitionsAjoutees"];
        _typeGraphiqueTousLesMatchs = Convert.ToInt32(state.VariablesToRemember["_typeGraphiqueTousLesMatchs"]);
        _typeGraphiqueUnMatch = Convert.ToInt32(state.VariablesToRemember["_typeGraphiqueUnMatch"]);

        //recup check box
        radio_dom.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_dom"]);
        radio_ext.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_ext"]);
        radio_victoires.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_victoires"]);
        radio_defaites.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_defaites"]);
        _isInit = false;

        // Remplir must run before the datagrid state is restored, because it rebuilds the match
        // list that the restored state depends on.
        Remplir();

        // The restored datagrid state is cast back to the StateDatagridUC that GetState stored
        // under the same key.
        dataGrid2.RestoreStateDatagrid((StateDatagridUC)state.VariablesToRemember["dataGrid2"]);

    }

    /// <summary>
    /// Saves the page state under string keys. Each key must match the one RemplirBack reads, or
    /// that value is not restored.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();
        // Saving _id_match lets RemplirBack bring back either all-matches mode (0) or the chosen
        // match.
        state.AddVariableToRemember("_id_match", _id_match);
        state.AddVariableToRemember("_competitionsAjoutees", _competitionsAjoutees);
        state.AddVariableToRemember("_typeGraphiqueTousLesMatchs", _typeGraphiqueTousLesMatchs);
        state.AddVariableToRemember("_typeGraphiqueUnMatch", _typeGraphiqueUnMatch);
        state.AddVariableToRemember("radio_dom", radio_dom.IsChecked);
        state.AddVariableToRemember("radio_ext", radio_ext.IsChecked);
        state.AddVariableToRemember("radio_victoires", radio_victoires.IsChecked);
        state.AddVariableToRemember("radio_defaites", radio_defaites.IsChecked);
        // Saves the datagrid's own state, such as sorting, so that RemplirBack can reapply it
        // after Remplir.
        state.AddVariableToRemember("dataGrid2", new StateDatagridUC(dataGrid2.SaveDatagridsState()));
        return state;
    }

    /// <summary>
    /// Selected entry of the match selector. 0 means all matches, and any other value is a match id
    /// taken from correspondance_id_matchs.
    /// </summary>
    private int _id_match;



    /// <summary>
    /// The page stays available only while the statistics service reports stat lines for the
    /// current player.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        //Vérifie si le joueur a des stats. Si oui, il a déjà joué
        return Statistiques_SVC.EstCeQueLeJoueurADesStatistiques(_joueur.EtatCivil.IdJoueur);
    }

    /// <summary>
    /// The player's past matches, in the order the calendar service returns them. They feed the
    /// match selector and remplirScore.
    /// </summary>
    List<CalendrierMatch> _listeMatchs;
    /// <summary>
    /// One entry per stat line. Item1 is the StatistiquesJoueur, and Item2 is the match date, used
    /// for sorting, as the line-chart X value and as the point label. Remplir sorts the list newest
    /// first.
    /// </summary>
    List<LibMETIER.Statistiques.TupleStatsAndDatePlayer> _listeStats;
    /// <summary>
    /// Maps match selector indexes to match ids, with index 0 mapping to 0 for all matches.
    /// </summary>
    List<int> correspondance_id_matchs;

    /// <summary>
    /// Rebuilds the match selector from _listeMatchs and marks the entry for the current _id_match
    /// as selected. For example, matches 57 and 60 give correspondance_id_matchs [0, 57, 60], and
    /// choosing index 2 sets _id_match to 60.
    /// </summary>
    private void remplirContexteMenuMatchs()
    {
        try
        {
            bouton_contexte.ClearItems();


            List<ComboBox.OptionData> list = new List<ComboBox.OptionData>();

            // Entry 0 is "all matches", with id 0; entry i+1 is _listeMatchs[i]. _id_match == 0
            // means all-matches mode everywhere in this class.
            correspondance_id_matchs = new List<int>();
            // One label per match plus the leading all-matches entry, so the array has
            // _listeMatchs.Count + 1 slots.
            String[] libelles_boutons1 = new string[_listeMatchs.Count + 1];
            correspondance_id_matchs.Add(0);
            libelles_boutons1[0] = Localisation.GetStringFromResources("STATISTIQUES_AFFLUENCE_TOUS");
            list.Add(new ComboBox.OptionData(libelles_boutons1[0]) { isSelected = _id_match == 0 });
            for (int i = 0; i < _listeMatchs.Count; i++)
            {
                correspondance_id_matchs.Add(_listeMatchs[i].IdMatch);
                // Each label is the short date in the current culture, a dash, then the home and
                // away short team names around the localized versus word.
                libelles_boutons1[i + 1] = _listeMatchs[i].DateDuMatch.ToString("d", Localisation.CurrentCulture) + " - " + Equipes_SVC.RechercherNomCourtEquipe(_listeMatchs[i].EquipeHome) + " " + Localisation.GetStringFromResources("CALENDRIER_VERSUS") + " " + Equipes_SVC.RechercherNomCourtEquipe(_listeMatchs[i].EquipeAway);
                // Match id 0 is never marked as selected, so that it cannot clash with the "all"
                // entry.
                list.Add(new ComboBox.OptionData(libelles_boutons1[i + 1]) { isSelected = _listeMatchs[i].IdMatch > 0 && _listeMatchs[i].IdMatch == _id_match });
            }
            bouton_contexte.AddItems(list);

        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("remplirContexteMenuMatchs"));
        }
    }

    /// <summary>
    /// Maps chart combobox indexes to chart codes. Each menu builder replaces it, so it always
    /// matches the entries currently in combobox_type_graphique, and both builders produce 11
    /// entries.
    /// </summary>
    List<int> correspondance_types_graphiques;
    /// <summary>
    /// Fills the chart combobox with the 11 one-match choices and selects the one for
    /// _typeGraphiqueUnMatch. It is called at the start of each one-match refill.
    /// </summary>
    private void remplirContexteMenuUnMatch()
    {
        try
        {
            correspondance_types_graphiques = new List<int>();
            combobox_type_graphique.ClearItems();


            List<ComboBox.OptionData> list = new List<ComboBox.OptionData>();
            // This table gives the code for each combobox entry. -1 is the player's own breakdown,
            // and 0 to 9 are the comparisons handled by the switch in remplirGraphiqueUnMatch.
            correspondance_types_graphiques.Add(-1);
            list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_DETAIL_EVALUATION")));
            correspondance_types_graphiques.Add(0);
            list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_COMPARAISON_EVALUATION")));
            correspondance_types_graphiques.Add(1);
            list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_COMPARAISON_POINTS")));
            correspondance_types_graphiques.Add(2);
            list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_COMPARAISON_ASSISTS")));
            correspondance_types_graphiques.Add(3);
            list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_COMPARAISON_RDEF")));
            correspondance_types_graphiques.Add(4);
            list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_COMPARAISON_ROFF")));
            correspondance_types_graphiques.Add(5);
            list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_COMPARAISON_REB")));
            correspondance_types_graphiques.Add(6);
            list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_COMPARAISON_STEAL")));
            correspondance_types_graphiques.Add(7);
            list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_COMPARAISON_CONTRE")));
            correspondance_types_graphiques.Add(8);
            list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_COMPARAISON_TURNOVER")));
            correspondance_types_graphiques.Add(9);
            list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_COMPARAISON_MINUTES")));



            // A saved chart type that is not in the list falls back to the first entry, -1, which
            // is the donut detail chart.
            int index = correspondance_types_graphiques.FindIndex(delegate (int u) { return u == _typeGraphiqueUnMatch; });
            if (index < 0)
            {
                index = 0;
            }
            // Only one entry is marked selected before AddItems. If the combobox were given none,
            // its SelectedIndex would have no saved choice to reflect.
            list[index].isSelected = true;

            combobox_type_graphique.AddItems(list);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("remplirContexteMenuUnMatch"));
        }
    }

    /// <summary>
    /// Fills the chart combobox with the 11 all-matches choices, the average breakdown followed by
    /// the evolution charts, and selects the one for _typeGraphiqueTousLesMatchs.
    /// </summary>
    private void remplirContexteMenuTousLesMatches()
    {
        try
        {
            combobox_type_graphique.ClearItems();



            correspondance_types_graphiques = new List<int>();
            String[] libelles_boutons1 = new string[] { Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_DETAIL_EVALUATION_MOYENNE"), Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_EVOLUTION_EVAL"), Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_EVOLUTION_POINTS"),
                Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_EVOLUTION_PD"), Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_EVOLUTION_REBDEF"), Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_EVOLUTION_REBOFF"), Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_EVOLUTION_REB"),
                Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_EVOLUTION_INTER"), Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_EVOLUTION_BLOCKS"), Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_EVOLUTION_BP"),
                Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_EVOLUTION_MIN"), };
            // The entries map to -1, 0, 1 … 9 in the order of the labels, so the index is the
            // label position minus one. These are the same codes that
            // remplirGraphiqueTousLesMatchs switches on.
            int cpt = -1;

            List<ComboBox.OptionData> list = new List<ComboBox.OptionData>();
            for (int i = 0; i < libelles_boutons1.Length; i++)
            {
                // cpt runs from -1 to 9 across the 11 labels, so label position 3, the assists
                // evolution, gets code 2.
                correspondance_types_graphiques.Add(cpt);
                list.Add(new ComboBox.OptionData(libelles_boutons1[i]));


                cpt++;
            }



            // With the default _typeGraphiqueTousLesMatchs of 0, the index found is 1, the
            // evaluation evolution entry. A code of -1 selects entry 0.
            int index = correspondance_types_graphiques.FindIndex(delegate (int u) { return u == _typeGraphiqueTousLesMatchs; });
            if (index < 0)
            {
                index = 0;
            }
            list[index].isSelected = true;

            combobox_type_graphique.AddItems(list);



        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("remplirContexteMenuTousLesMatches"));
        }
    }


    /// <summary>
    /// Stores the chosen chart code for the current mode and redraws only the chart, without
    /// refilling the grid or the filters.
    /// </summary>
    public void combobox_type_graphique_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
    {
        try
        {
            // A SelectedIndex of -1 means no entry is selected, and then nothing changes.
            if (combobox_type_graphique.SelectedIndex > -1)
            {
                if (_id_match == 0)
                {
                    // The chart type is kept separately for each mode, so switching between all
                    // matches and one match brings back the type last used in that mode.
                    _typeGraphiqueTousLesMatchs = correspondance_types_graphiques[combobox_type_graphique.SelectedIndex];
                    // Redraws from the totals kept by the last all-matches refill, so the filters
                    // are not applied again here.
                    remplirGraphiqueTousLesMatchs(_statsMoyennesFiltrees);
                }
                else
                {
                    _typeGraphiqueUnMatch = correspondance_types_graphiques[combobox_type_graphique.SelectedIndex];
                    // Redraws from _statMatch, which remplirUnMatch loaded for the current
                    // _id_match.
                    remplirGraphiqueUnMatch();
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("combobox_type_graphique_SelectionChanged"));
        }
    }
    /// <summary>
    /// Reloads everything for _joueur: the match list, the stat lines sorted newest first, one
    /// competition checkbox per competition found in the stat lines, the separator, the match
    /// selector, the title and the filter badge. It does not fill the grid or the charts;
    /// remplirDonnees does that.
    /// </summary>
    public void Remplir()
    {
        try
        {
            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            // Past matches feed the match selector and remplirScore. Stat lines feed the
            // competition list, the aggregates and the charts.
            _listeMatchs = Calendrier_SVC.RechercherMatchPassesJoueur(_joueur.EtatCivil.IdJoueur);
            // Sorting by Item2, the match date, in descending order puts the newest stat line at
            // index 0. The line charts depend on this order.
            _listeStats = Statistiques_SVC.RechercherToutesLesStatistiquesDUnJoueur(_joueur.EtatCivil.IdJoueur).OrderByDescending(u => u.Item2).ToList();

            // The old list is copied before it is replaced, so the boxes the user checked survive
            // a refill through RemplirBack or Update.
            List<Tuple<Competition, bool>> _competitionsAjoutees_backup = new List<Tuple<Competition, bool>>();
            if (_competitionsAjoutees != null && _competitionsAjoutees.Count > 0)
            {
                _competitionsAjoutees_backup = new List<Tuple<Competition, bool>>(_competitionsAjoutees);
            }
            // The old checkboxes are destroyed and the grid's rows cleared first, so calling Remplir
            // again rebuilds one checkbox per competition, with row numbers starting again at 0.
            foreach (Transform child in grid_competitions.transform)
            {
                // Destroy in Unity takes effect at the end of the frame, so removing children
                // while looping over the transform does not skip any.
                Destroy(child.gameObject);
            }
            grid_competitions.Rows.Clear();
            // A fresh list is built below. Only the backup copy is used to carry the old checked
            // states over.
            _competitionsAjoutees = new List<Tuple<Competition, bool>>();


            for (int i = 0; i < _listeStats.Count; i++)
            {
                // Every friendly match (TypeCompetition 2) shares one checkbox whatever its Id.
                // Other competitions get one checkbox per Id and type pair. rect_Checked and
                // remplirTousLesMatchs use the same rule to find the entry, so all three must be
                // kept in step.
                if (_listeStats[i].Item1.TypeCompetition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE && _competitionsAjoutees.FindIndex(delegate (Tuple<Competition, bool> u) { return u.Item1.TypeCompetition == _listeStats[i].Item1.TypeCompetition; }) == -1
                    || _listeStats[i].Item1.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE && _competitionsAjoutees.FindIndex(delegate (Tuple<Competition, bool> u) { return u.Item1.Id == _listeStats[i].Item1.IdCompetition && u.Item1.TypeCompetition == _listeStats[i].Item1.TypeCompetition; }) == -1)
                {
                    // Builds the Competition for this stat line from its competition id, type and
                    // country plus the player's sex. This object becomes both the checkbox Tag and
                    // the list entry.
                    Competition competitiontemp = Competitions_SVC.RechercherCompetitionDepuisLesParametres(_listeStats[i].Item1.IdCompetition, _listeStats[i].Item1.TypeCompetition, _listeStats[i].Item1.PaysId,


                        _joueur.EtatCivil.Sexe);

                    // A competition with no backed-up entry of its type starts checked, so its
                    // matches are counted.
                    bool isChecked = true;
                    // The previous checked state is looked up by type only, not by Id. Two
                    // competitions of the same type therefore both take the state of the first
                    // backed-up entry of that type.
                    Tuple<Competition, bool> compet = _competitionsAjoutees_backup.Where(u => u.Item1.TypeCompetition == competitiontemp.TypeCompetition).FirstOrDefault();
                    if (compet != null)
                    {
                        isChecked = compet.Item2;
                    }
                    // The checkbox and the list entry receive the same Competition instance and
                    // state, which keeps rect_Checked's lookup by Tag in step with the list.
                    AjouterUneCompetitionCheckBox(competitiontemp, isChecked);
                    _competitionsAjoutees.Add(new Tuple<Competition, bool>(competitiontemp, isChecked));
                }
            }

            // The separator is shown only when there is at least one stat line, and so at least
            // one competition checkbox above it.
            if (_listeStats.Count > 0)
            {
                SeparatorButton.gameObject.SetActive(true);
            }
            else
            {
                SeparatorButton.gameObject.SetActive(false);
            }

            // The selector is rebuilt with _id_match as it stands, so a value restored by
            // RemplirBack stays selected when its match is still listed.
            remplirContexteMenuMatchs();
            // The localized title holds the #j1 placeholder, which is replaced by the player's
            // full name.
            String titreBack = Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_TITRE").Replace("#j1", _joueur.EtatCivil.NomComplet);
            textBlock1.Text = titreBack;
            // Counts the rebuilt competition states into the badge, together with the four match
            // filters.
            RefreshNotifications();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
        }
    }

    /// <summary>
    /// Entry point for filling the grid and charts after a match choice or a filter change. It
    /// dispatches on _id_match, where 0 selects the aggregate of all filtered matches and any other
    /// value selects that match.
    /// </summary>
    private void remplirDonnees()
    {
        // In one-match mode the filters and the average/total switch are hidden, because the
        // filters apply only to the list of all matches.
        if (_id_match == 0)
        {
            remplirTousLesMatchs();
            this.type_affichage_stats.gameObject.SetActive(true);
            button_filters.gameObject.SetActive(true);
        }
        else
        {
            remplirUnMatch();
            button_filters.gameObject.SetActive(false);
            this.type_affichage_stats.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sums every stat line that passes the home/away, win/loss and competition filters into one
    /// StatistiquesMoyennes, then fills the grid, the chart and the chart menu from it. The score
    /// header is hidden here because it applies only to one match.
    /// </summary>
    private void remplirTousLesMatchs()
    {
        try
        {
            // Hides the header that remplirUnMatch may have shown for an earlier single match.
            grid_score_match.gameObject.SetActive(false);

            // Each filter starts as true and is switched off only when its radio box is unchecked.
            bool domicile = true;
            bool exterieur = true;
            bool victoire = true;
            bool defaite = true;

            if (!radio_defaites.IsChecked)
            {
                defaite = false;

            }
            if (!radio_victoires.IsChecked)
            {
                victoire = false;

            }
            if (!radio_dom.IsChecked)
            {
                domicile = false;

            }
            if (!radio_ext.IsChecked)
            {
                exterieur = false;

            }








            // Starts empty for each refill. When no line passes the filters its Nb_match stays 0,
            // and RemplirDataGridStats then adds no rows.
            LibMETIER.Statistiques.StatistiquesMoyennes stats = new LibMETIER.Statistiques.StatistiquesMoyennes();
            for (int i = 0; i < _listeStats.Count; i++)
            {
                // The match and its full result are looked up once for each stat line, so the
                // refill costs two service calls per match the player played.
                CalendrierMatch match = Calendrier_SVC.RechercherMatchParId(_listeStats[i].Item1.IdMatch);
                ResultatMatch res = Calendrier_SVC.RechercherResultatCompletMatch(_listeStats[i].Item1.IdMatch);

                int index_comp = -1;
                // The competition key comes from the match record, using the same friendly-by-type
                // and others-by-Id-and-type rule as the checkbox list.
                if ((match.Type_competition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE))
                {
                    index_comp = _competitionsAjoutees.FindIndex(delegate (Tuple<Competition, bool> u) { return u.Item1.TypeCompetition == match.Type_competition; });
                }
                else
                {
                    index_comp = _competitionsAjoutees.FindIndex(delegate (Tuple<Competition, bool> u) { return u.Item1.Id == match.IdCompetition && u.Item1.TypeCompetition == match.Type_competition; });
                }
                bool doitEtreAffiche = true;
                // A match whose competition has no entry in the list is still counted. Only an
                // entry that is unchecked hides it.
                if (index_comp > -1)
                {
                    doitEtreAffiche = _competitionsAjoutees[index_comp].Item2;
                }

                // Compares the home team with the team on the player's stat line, so home and away
                // follow the team the player played for in that match.
                bool estequipeHome = match.EquipeHome == _listeStats[i].Item1.IdEquipe;
                // A draw, where neither score is higher, counts as a loss for both teams.
                bool matchGagne = (estequipeHome && res.ScoreHome > res.ScoreAway) || (!estequipeHome && res.ScoreAway > res.ScoreHome);

                // A match is counted only when all three filters pass: home/away, win/loss and the
                // competition checkbox. If both boxes of a pair are unchecked, the result is
                // empty.
                if ((estequipeHome && domicile) || (!estequipeHome && exterieur))
                {
                    if ((matchGagne && victoire) || (!matchGagne && defaite))
                    {
                        if (doitEtreAffiche)
                        {
                            stats.AjouterStatistiques(_listeStats[i].Item1, true);
                        }
                    }
                }
            }
            // The grid, the kept totals and the chart all come from the same filtered stats
            // object.
            RemplirDataGridStats(stats);
            // This keeps the filtered totals so that changing the chart type when all matches are
            // shown can redraw the chart without running the filters again.
            _statsMoyennesFiltrees = stats;
            remplirGraphiqueTousLesMatchs(stats);
            
            // The chart combobox is rebuilt after every refill, because one-match mode uses a
            // different set of entries in the same combobox.
            remplirContexteMenuTousLesMatches();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("remplirTousLesMatchs"));
        }
    }

    /// <summary>
    /// Shows one match: it loads the player's stat line for _id_match, rebuilds the chart menu for
    /// one-match mode, and fills the grid, the score header and the chart from that single line.
    /// </summary>
    private void remplirUnMatch()
    {
        try
        {
            // Loaded before the chart menu is built. remplirGraphiqueUnMatch reads this field
            // rather than a parameter.
            _statMatch = Statistiques_SVC.RechercherStatistiquesJoueurMatch(_joueur.EtatCivil.IdJoueur, _id_match);
            remplirContexteMenuUnMatch();
            grid_score_match.gameObject.SetActive(true);
            // A null result means the player has no stat line for this match. The score header
            // stays shown and only the statistics area is hidden.
            if (_statMatch != null)
            {
                grid_contenu_stats.gameObject.SetActive(true);
                // A fresh aggregate holding only this stat line lets the same grid code serve both
                // modes.
                LibMETIER.Statistiques.StatistiquesMoyennes stats = new LibMETIER.Statistiques.StatistiquesMoyennes();
                stats.AjouterStatistiques(_statMatch, true);
                RemplirDataGridStats(stats);
                remplirScore();
                remplirGraphiqueUnMatch();
            }
            else
            {
                grid_contenu_stats.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("remplirUnMatch"));
        }
    }

    /// <summary>
    /// Clears the grid and, when stats covers at least one match, adds 20 fixed rows in order:
    /// matches, points, the three shooting groups with their percentages, rebounds, assists,
    /// steals, blocks, turnovers, evaluation and minutes.
    /// </summary>
    private void RemplirDataGridStats(LibMETIER.Statistiques.StatistiquesMoyennes stats)
    {
        try
        {
            // Rows are cleared before _Data is recreated, so the grid never shows rows from an
            // earlier filter or match.
            dataGrid2.ClearRows();


            _Data = new List<ListeStatistiquesDetailleesJoueur>();

            // With no matching match the grid keeps no rows, and the datagrid then shows its "no
            // data" text.
            if (stats.Nb_match > 0)
            {
                // Each row carries both forms, (1) and then (0). SetValuesTables reads
                // ValeurAAfficher again when type_affichage_stats changes, so the list must hold
                // both forms for each row.
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("SALLE_NB_JOUE"), stats.Nb_match.ToString(), stats.Nb_match, stats.Nb_match.ToString(), stats.Nb_match));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("STATS_POINTS"), stats.PointsStrCumuleOuMoyen(1), stats.PointsCumuleOuMoyen(1), stats.PointsStrCumuleOuMoyen(0), stats.PointsCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("STATS_TIRS_REUSSIS"), stats.Tir_reussisStrCumuleOuMoyen(1), stats.Tir_reussisCumuleOuMoyen(1), stats.Tir_reussisStrCumuleOuMoyen(0), stats.Tir_reussisCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("STATS_TIRS_TENTES"), stats.Tir_tentesStrCumuleOuMoyen(1), stats.Tir_tentesCumuleOuMoyen(1), stats.Tir_tentesStrCumuleOuMoyen(0), stats.Tir_tentesCumuleOuMoyen(0)));
                // The percentage rows add "(%)" to the localized label, because those labels carry
                // no unit of their own.
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("CARRIERE_T_4") + "(%)", stats.PourcentageStrCumuleOuMoyen(1), stats.PourcentageCumuleOuMoyen(1), stats.PourcentageStrCumuleOuMoyen(0), stats.PourcentageCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS"), stats.Trois_pts_reussisStrCumuleOuMoyen(1), stats.Trois_pts_reussisCumuleOuMoyen(1), stats.Trois_pts_reussisStrCumuleOuMoyen(0), stats.Trois_pts_reussisCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("STATS_TIRS_3_TENTES"), stats.Trois_pts_tentesStrCumuleOuMoyen(1), stats.Trois_pts_tentesCumuleOuMoyen(1), stats.Trois_pts_tentesStrCumuleOuMoyen(0), stats.Trois_pts_tentesCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("CARRIERE_T_5") + "(%)", stats.Pourcentage3ptsStrCumuleOuMoyen(1), stats.Pourcentage3ptsCumuleOuMoyen(1), stats.Pourcentage3ptsStrCumuleOuMoyen(0), stats.Pourcentage3ptsCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS"), stats.Lf_reussisStrCumuleOuMoyen(1), stats.Lf_reussisCumuleOuMoyen(1), stats.Lf_reussisStrCumuleOuMoyen(0), stats.Lf_reussisCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("STATS_TIRS_1_TENTES"), stats.Lf_tentesStrCumuleOuMoyen(1), stats.Lf_tentesCumuleOuMoyen(1), stats.Lf_tentesStrCumuleOuMoyen(0), stats.Lf_tentesCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("CARRIERE_T_6") + "(%)", stats.PourcentageLfStrCumuleOuMoyen(1), stats.PourcentageLfCumuleOuMoyen(1), stats.PourcentageLfStrCumuleOuMoyen(0), stats.PourcentageLfCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("STATS_REBONDS_DEF"), stats.RebondsDefStrCumuleOuMoyen(1), stats.RebondsDefCumuleOuMoyen(1), stats.RebondsDefStrCumuleOuMoyen(0), stats.RebondsDefCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("STATS_REBONDS_OFF"), stats.RebondsOffStrCumuleOuMoyen(1), stats.RebondsOffCumuleOuMoyen(1), stats.RebondsOffStrCumuleOuMoyen(0), stats.RebondsOffCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("CARRIERE_T_7"), stats.RebondsStrCumuleOuMoyen(1), stats.RebondsCumuleOuMoyen(1), stats.RebondsStrCumuleOuMoyen(0), stats.RebondsCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("CARRIERE_T_9"), stats.PassesDecisivesStrCumuleOuMoyen(1), stats.PassesDecisivesCumuleOuMoyen(1), stats.PassesDecisivesStrCumuleOuMoyen(0), stats.PassesDecisivesCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("CARRIERE_T_8"), stats.InterceptionsStrCumuleOuMoyen(1), stats.InterceptionsCumuleOuMoyen(1), stats.InterceptionsStrCumuleOuMoyen(0), stats.InterceptionsCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("CARRIERE_T_10"), stats.ContresStrCumuleOuMoyen(1), stats.ContresCumuleOuMoyen(1), stats.ContresStrCumuleOuMoyen(0), stats.ContresCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("CARRIERE_T_11"), stats.BallesPerduesStrCumuleOuMoyen(1), stats.BallesPerduesCumuleOuMoyen(1), stats.BallesPerduesStrCumuleOuMoyen(0), stats.BallesPerduesCumuleOuMoyen(0)));
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("CARRIERE_T_13"), stats.EvaluationStrCumuleOuMoyen(1), stats.EvaluationCumuleOuMoyen(1), stats.EvaluationStrCumuleOuMoyen(0), stats.EvaluationCumuleOuMoyen(0)));
                // Minutes use a separate string method for the text, while MinuteCumuleOuMoyen
                // gives the numeric value.
                AddRow(new ListeStatistiquesDetailleesJoueur(Localisation.GetStringFromResources("CARRIERE_T_12"), stats.NombreDeMinutesAVirguleStrCumuleOuMoyen(1), stats.MinuteCumuleOuMoyen(1), stats.NombreDeMinutesAVirguleStrCumuleOuMoyen(0), stats.MinuteCumuleOuMoyen(0)));
            }



        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirDataGridStats"));
        }
    }
    /// <summary>
    /// Creates one grid row bound to its statistics object, with a name cell and a value cell.
    /// SetValuesTables later rewrites these same two cells, by position, from the bound object.
    /// </summary>
    private void AddRow(ListeStatistiquesDetailleesJoueur listeStatistiquesDetailleesJoueur)
    {
        // Attaching the object as the row's AssociatedObject is what lets SetValuesTables cast it
        // back.
        RowData row = dataGrid2.AddRow(listeStatistiquesDetailleesJoueur);


        row.AddCellText(listeStatistiquesDetailleesJoueur.NomStatistique, false, listeStatistiquesDetailleesJoueur.NomStatistique, true);
        // The value cell gets the text form for display together with the numeric value, in the
        // same order as SetValuesTables uses.
        row.AddCellText(listeStatistiquesDetailleesJoueur.ValeurAAfficherStr, false, listeStatistiquesDetailleesJoueur.ValeurAAfficher, true);
    }
    /// <summary>
    /// Resizes both charts to the grid cell they sit in. For a 400 by 300 cell the donut becomes
    /// 370 by 270, and the line chart becomes 340 by 270, moved 40 units right to leave room for
    /// its axis labels.
    /// </summary>
    public void LayoutRefreshed(ExtendedGrid grid)
    {
        GridElement ge = graphiquePie.GetComponent<GridElement>();
        graphiquePie.SetSize(grid.Columns[ge.column].ActualWidth - 30, grid.Rows[ge.row].ActualHeight - 30);
        ge = line_chart.GetComponent<GridElement>();
        (line_chart.transform as RectTransform).sizeDelta = new Vector2(grid.Columns[ge.column].ActualWidth - 60, grid.Rows[ge.row].ActualHeight - 30);
        (line_chart.transform as RectTransform).anchoredPosition = new Vector2(40, 0);
        // The line chart is redrawn at its new size right away. The donut is only resized here.
        line_chart.UpdateChart();
    }
    #region Score
    /// <summary>
    /// Fills the score header for _id_match: the competition and phase name, both team logos, the
    /// score and the two team names as hyperlinks.
    /// </summary>
    private void remplirScore()
    {
        try
        {
            CalendrierMatch match_actuel = null;
            // There is no break, so if an id appears more than once the last match wins. If
            // nothing matches, match_actuel stays null and the next line throws; the catch below
            // only logs it.
            for (int i = 0; i < _listeMatchs.Count; i++)
            {
                if (_listeMatchs[i].IdMatch == _id_match)
                {
                    match_actuel = _listeMatchs[i];
                }
            }

            // The competition is rebuilt from the match's competition id, type and country plus
            // the player's sex, in the same way as the checkbox list does.
            Competition compet = Competitions_SVC.RechercherCompetitionDepuisLesParametres(match_actuel.IdCompetition, match_actuel.Type_competition,

                match_actuel.Pays_id, _joueur.EtatCivil.Sexe);

            if (compet != null)
            {
                textBlock_nom_competition.Text = compet.NomCompetition;
                // The phase name is added after a space, so the header reads as the competition
                // name followed by the phase.
                textBlock_nom_competition.Text += " " + Phases_SVC.RechercherNomDelaPhase(compet, match_actuel.IdPhase, false);
            }
            else
            {
                textBlock_nom_competition.Text = string.Empty;
            }


            ResultatMatch resultat = Calendrier_SVC.RechercherResultatCompletMatch(_id_match);
            // Each logo is given its normal size before the team is set on it.
            this.image_home.SetDefaultSizeLogo(Styles.LogoSize.Normal);
            image_home.SetupTeam(Equipes_SVC.RechercherEquipeParId(match_actuel.EquipeHome), true, true);
            this.image_away.SetDefaultSizeLogo(Styles.LogoSize.Normal);
            image_away.SetupTeam(Equipes_SVC.RechercherEquipeParId(match_actuel.EquipeAway), true, true);

            List<AffichageDesHyperlinks> score = new List<AffichageDesHyperlinks>();
            // Each text block receives a hyperlink list built under the "#link" key, and
            // GetXamlHyperlink is called with that same key.
            AffichageDesHyperlinks.AjouterUnScore("#link", resultat, ref score, false);
            textBlock_score.GetXamlHyperlink("#link", score);
            List<AffichageDesHyperlinks> team_home = new List<AffichageDesHyperlinks>();
            AffichageDesHyperlinks.AjouterUneEquipe("#link", match_actuel.EquipeHome, ref team_home, true, false);
            textBlock_home.GetXamlHyperlink("#link", team_home);
            List<AffichageDesHyperlinks> team_away = new List<AffichageDesHyperlinks>();
            AffichageDesHyperlinks.AjouterUneEquipe("#link", match_actuel.EquipeAway, ref team_away, true, false);
            textBlock_away.GetXamlHyperlink("#link", team_away);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("remplirScore"));
        }
    }
    #endregion

    #region graph

    /// <summary>
    /// Builds the donut for the selected match according to _typeGraphiqueUnMatch. Code -1 splits
    /// the player's own figures by kind. Codes 0 to 8 set the player against the rest of the team
    /// for one figure. Code 9 shows the minutes of each player in the team.
    /// </summary>
    private void remplirGraphiqueUnMatch()
    {
        try
        {
            List<double> valeurs = new List<double>();
            List<String> noms = new List<String>();


            List<StatistiquesJoueur> stats_joueurs_equipe = null;
            // Team statistics are loaded only for the comparison charts (0 to 9). Case -1 shows
            // only the player's own figures and never reads stats_joueurs_equipe.
            if (_typeGraphiqueUnMatch > -1)
            {
                // Loads every stat line of the player's team for this match, the player's own line
                // included. Each case skips it by IdJoueur when summing.
                stats_joueurs_equipe = Statistiques_SVC.RechercherStatistiquesEquipeMatch(_statMatch.IdEquipe, _id_match);
            }

            switch (_typeGraphiqueUnMatch)
            {
                case -1:
                    // A figure with no positive value gets no slice. A player with 10 points and 3
                    // steals, and nothing else, gets two slices.
                    if (_statMatch.Points > 0)
                    {
                        valeurs.Add(_statMatch.Points);
                        noms.Add(Localisation.GetStringFromResources("CARRIERE_T_3"));
                    }
                    if (_statMatch.RebondsDef > 0)
                    {
                        valeurs.Add(_statMatch.RebondsDef);
                        noms.Add(Localisation.GetStringFromResources("STATS_REBONDS_DEF"));
                    }
                    if (_statMatch.RebondsOff > 0)
                    {
                        valeurs.Add(_statMatch.RebondsOff);
                        noms.Add(Localisation.GetStringFromResources("STATS_REBONDS_OFF"));
                    }
                    if (_statMatch.PassesDecisives > 0)
                    {
                        valeurs.Add(_statMatch.PassesDecisives);
                        noms.Add(Localisation.GetStringFromResources("CARRIERE_T_9"));
                    }
                    if (_statMatch.Interceptions > 0)
                    {
                        valeurs.Add(_statMatch.Interceptions);
                        noms.Add(Localisation.GetStringFromResources("CARRIERE_T_8"));
                    }
                    if (_statMatch.Contres > 0)
                    {
                        valeurs.Add(_statMatch.Contres);
                        noms.Add(Localisation.GetStringFromResources("CARRIERE_T_10"));
                    }
                    break;
                // For example, a player evaluation of 15 and teammates at 10, 8 and -2 give a rest
                // of 16, so the slices are 15/31 and 16/31.
                case 0:
                    if (_statMatch.Evaluation > 0)
                    {
                        valeurs.Add(_statMatch.Evaluation);
                        noms.Add(_joueur.EtatCivil.NomComplet);
                    }
                    double eval = 0;
                    for (int i = 0; i < stats_joueurs_equipe.Count; i++)
                    {
                        if (stats_joueurs_equipe[i].IdJoueur != _joueur.EtatCivil.IdJoueur)
                        {
                            eval += stats_joueurs_equipe[i].Evaluation;
                        }
                    }
                    if (eval > 0)
                    {
                        valeurs.Add(eval);
                        noms.Add(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_RESTE_EQUIPE"));
                    }
                    break;
                case 1:
                    if (_statMatch.Points > 0)
                    {
                        valeurs.Add(_statMatch.Points);
                        noms.Add(_joueur.EtatCivil.NomComplet);
                    }
                    double point = 0;
                    for (int i = 0; i < stats_joueurs_equipe.Count; i++)
                    {
                        if (stats_joueurs_equipe[i].IdJoueur != _joueur.EtatCivil.IdJoueur)
                        {
                            point += stats_joueurs_equipe[i].Points;
                        }
                    }
                    if (point > 0)
                    {
                        valeurs.Add(point);
                        noms.Add(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_RESTE_EQUIPE"));
                    }
                    break;
                case 2:
                    if (_statMatch.PassesDecisives > 0)
                    {
                        valeurs.Add(_statMatch.PassesDecisives);
                        noms.Add(_joueur.EtatCivil.NomComplet);
                    }
                    double pd = 0;
                    for (int i = 0; i < stats_joueurs_equipe.Count; i++)
                    {
                        if (stats_joueurs_equipe[i].IdJoueur != _joueur.EtatCivil.IdJoueur)
                        {
                            pd += stats_joueurs_equipe[i].PassesDecisives;
                        }
                    }
                    if (pd > 0)
                    {
                        valeurs.Add(pd);
                        noms.Add(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_RESTE_EQUIPE"));
                    }
                    break;
                case 3:
                    if (_statMatch.RebondsDef > 0)
                    {
                        valeurs.Add(_statMatch.RebondsDef);
                        noms.Add(_joueur.EtatCivil.NomComplet);
                    }
                    double reb_def = 0;
                    for (int i = 0; i < stats_joueurs_equipe.Count; i++)
                    {
                        if (stats_joueurs_equipe[i].IdJoueur != _joueur.EtatCivil.IdJoueur)
                        {
                            reb_def += stats_joueurs_equipe[i].RebondsDef;
                        }
                    }
                    if (reb_def > 0)
                    {
                        valeurs.Add(reb_def);
                        noms.Add(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_RESTE_EQUIPE"));
                    }
                    break;
                case 4:
                    if (_statMatch.RebondsOff > 0)
                    {
                        valeurs.Add(_statMatch.RebondsOff);
                        noms.Add(_joueur.EtatCivil.NomComplet);
                    }
                    double reb_off = 0;
                    for (int i = 0; i < stats_joueurs_equipe.Count; i++)
                    {
                        if (stats_joueurs_equipe[i].IdJoueur != _joueur.EtatCivil.IdJoueur)
                        {
                            reb_off += stats_joueurs_equipe[i].RebondsOff;
                        }
                    }
                    if (reb_off > 0)
                    {
                        valeurs.Add(reb_off);
                        noms.Add(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_RESTE_EQUIPE"));
                    }
                    break;
                case 5:
                    // Offensive and defensive rebounds are summed into one value for the player
                    // and one for the rest of the team.
                    if (_statMatch.RebondsOff > 0 || _statMatch.RebondsDef > 0)
                    {
                        valeurs.Add(_statMatch.RebondsOff + _statMatch.RebondsDef);
                        noms.Add(_joueur.EtatCivil.NomComplet);
                    }
                    double reb = 0;
                    for (int i = 0; i < stats_joueurs_equipe.Count; i++)
                    {
                        if (stats_joueurs_equipe[i].IdJoueur != _joueur.EtatCivil.IdJoueur)
                        {
                            reb += stats_joueurs_equipe[i].RebondsOff + stats_joueurs_equipe[i].RebondsDef;
                        }
                    }
                    if (reb > 0)
                    {
                        valeurs.Add(reb);
                        noms.Add(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_RESTE_EQUIPE"));
                    }
                    break;
                case 6:
                    if (_statMatch.Interceptions > 0)
                    {
                        valeurs.Add(_statMatch.Interceptions);
                        noms.Add(_joueur.EtatCivil.NomComplet);
                    }
                    double inter = 0;
                    for (int i = 0; i < stats_joueurs_equipe.Count; i++)
                    {
                        if (stats_joueurs_equipe[i].IdJoueur != _joueur.EtatCivil.IdJoueur)
                        {
                            inter += stats_joueurs_equipe[i].Interceptions;
                        }
                    }
                    if (inter > 0)
                    {
                        valeurs.Add(inter);
                        noms.Add(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_RESTE_EQUIPE"));
                    }
                    break;
                case 7:
                    if (_statMatch.Contres > 0)
                    {
                        valeurs.Add(_statMatch.Contres);
                        noms.Add(_joueur.EtatCivil.NomComplet);
                    }
                    double contre = 0;
                    for (int i = 0; i < stats_joueurs_equipe.Count; i++)
                    {
                        if (stats_joueurs_equipe[i].IdJoueur != _joueur.EtatCivil.IdJoueur)
                        {
                            contre += stats_joueurs_equipe[i].Contres;
                        }
                    }
                    if (contre > 0)
                    {
                        valeurs.Add(contre);
                        noms.Add(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_RESTE_EQUIPE"));
                    }
                    break;
                case 8:
                    if (_statMatch.BallesPerdues > 0)
                    {
                        valeurs.Add(_statMatch.BallesPerdues);
                        noms.Add(_joueur.EtatCivil.NomComplet);
                    }
                    double bp = 0;
                    for (int i = 0; i < stats_joueurs_equipe.Count; i++)
                    {
                        if (stats_joueurs_equipe[i].IdJoueur != _joueur.EtatCivil.IdJoueur)
                        {
                            bp += stats_joueurs_equipe[i].BallesPerdues;
                        }
                    }
                    if (bp > 0)
                    {
                        valeurs.Add(bp);
                        noms.Add(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_RESTE_EQUIPE"));
                    }
                    break;
                case 9:
                    if (_statMatch.TempsDeJeu > 0)
                    {
                        // TempsDeJeu is divided by 60000, so it is counted in milliseconds here;
                        // 1530000 becomes 25.5 minutes after rounding to one decimal.
                        double minute = Math.Round((double)_statMatch.TempsDeJeu / 60000d, 1);
                        valeurs.Add(minute);
                        noms.Add(_joueur.EtatCivil.NomComplet);
                    }

                    // For minutes the donut has one slice per teammate, unlike the other cases,
                    // which add up the rest of the team into a single slice.
                    for (int i = 0; i < stats_joueurs_equipe.Count; i++)
                    {
                        if (stats_joueurs_equipe[i].IdJoueur != _joueur.EtatCivil.IdJoueur)
                        {
                            if (stats_joueurs_equipe[i].TempsDeJeu > 0)
                            {
                                double temp = Math.Round((double)stats_joueurs_equipe[i].TempsDeJeu / 60000d, 1);
                                // A playing time under 3000 ms rounds to 0.0 minutes and is
                                // skipped, so that no empty slice is drawn.
                                if (temp > 0)
                                {
                                    valeurs.Add(temp);
                                    noms.Add(Joueurs_SVC.RechercherNomCompletJoueur(stats_joueurs_equipe[i].IdJoueur));
                                }
                            }
                        }
                    }
                    break;
            }

            // Old slices are removed before the new ones are added, so changing the chart type
            // never mixes two charts.
            graphiquePie.ClearDatas();
            // Each slice is its value divided by this total. With points 12, defensive rebounds 4
            // and assists 4 the total is 20, giving slices of 0.6, 0.2 and 0.2. Zero values are
            // never added, so a slice is never empty, but if every value is zero the list is empty
            // and nothing is drawn.
            double choco = valeurs.Sum(u => u);

            for (int i = 0; i < valeurs.Count; i++)
            {
                // The slice size is the share of the total, as a float. Its label is the name, and
                // its tooltip text is the name, the localized colon and the value rounded to one
                // decimal.
                graphiquePie.AddData(new DataDonutChart(Convert.ToSingle(valeurs[i] / choco), noms[i], noms[i] + Localisation.GetColon() + Convert.ToSingle(Math.Round(valeurs[i], 1))));
            }

            // Activating the donut and hiding the line chart is needed because the all-matches
            // evolution charts may have left the line chart visible.
            graphiquePie.gameObject.SetActive(true);
            line_chart.gameObject.SetActive(false);
            graphiquePie.RefreshGraph();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("remplirGraphiqueUnMatch"));
        }
    }
    /// <summary>
    /// Draws the all-matches chart according to _typeGraphiqueTousLesMatchs. Code -1 is a donut
    /// built from the filtered aggregate, while codes 0 to 9 are line charts of one figure per
    /// match. The line charts read _listeStats directly, so the home/away, win/loss and competition
    /// filters do not apply to them.
    /// </summary>
    private void remplirGraphiqueTousLesMatchs(LibMETIER.Statistiques.StatistiquesMoyennes stats)
    {
        try
        {
            // Only code -1 sets this flag, which picks the donut branch after the switch.
            bool isDonut = false;

            List<double> valeurs = new List<double>();
            List<String> noms = new List<String>();
            List<SmartChartData> datas = new List<SmartChartData>();

            // A single data series is built for the line chart. It is added to datas now and
            // receives its points after the switch.
            SmartChartData chartdata = new SmartChartData();
            datas.Add(chartdata);
            chartdata.dataLineColor = GameController.This.StylesResources.ColorTextButtonNormal;
            chartdata.markerColor = GameController.This.StylesResources.ColorTextButtonNormal;
            chartdata.dataLineWidth = GameController.This.StylesResources.LineChart_WidthLine;
            // The fill colour is fully transparent, so only the line and its markers are drawn.
            chartdata.dataFillColor = new Color(0, 0, 0, 0);
            chartdata.isDataLineColorSet = true;
            // Markers are twice the line width in both directions, so they stay visible on the
            // line.
            chartdata.markerSize = new Vector2(GameController.This.StylesResources.LineChart_WidthLine * 2f, GameController.This.StylesResources.LineChart_WidthLine * 2f);
            chartdata.dataLineSprite = GameController.This.Sprites.LineChart_SpriteLine;
            chartdata.markerSprite = GameController.This.Sprites.LineChart_SpriteMarker;

            List<SmartChartPoint> lastPoints = new List<SmartChartPoint>();


            switch (_typeGraphiqueTousLesMatchs)
            {
                case -1:
                    // The test is on the raw figure, while the value shown is the (0) form rounded
                    // to one decimal. A figure that is zero over all filtered matches gets no
                    // slice.
                    if (stats.Points > 0)
                    {
                        valeurs.Add(Math.Round(stats.PointsCumuleOuMoyen(0), 1));
                        noms.Add(Localisation.GetStringFromResources("CARRIERE_T_3"));
                    }
                    if (stats.RebondsDef > 0)
                    {
                        valeurs.Add(Math.Round(stats.RebondsDefCumuleOuMoyen(0), 1));
                        noms.Add(Localisation.GetStringFromResources("STATS_REBONDS_DEF"));
                    }
                    if (stats.RebondsOff > 0)
                    {
                        valeurs.Add(Math.Round(stats.RebondsOffCumuleOuMoyen(0), 1));
                        noms.Add(Localisation.GetStringFromResources("STATS_REBONDS_OFF"));
                    }
                    if (stats.PassesDecisives > 0)
                    {
                        valeurs.Add(Math.Round(stats.PassesDecisivesCumuleOuMoyen(0), 1));
                        noms.Add(Localisation.GetStringFromResources("CARRIERE_T_9"));
                    }
                    if (stats.Interceptions > 0)
                    {
                        valeurs.Add(Math.Round(stats.InterceptionsCumuleOuMoyen(0), 1));
                        noms.Add(Localisation.GetStringFromResources("CARRIERE_T_8"));
                    }
                    if (stats.Contres > 0)
                    {
                        valeurs.Add(Math.Round(stats.ContresCumuleOuMoyen(0), 1));
                        noms.Add(Localisation.GetStringFromResources("CARRIERE_T_10"));
                    }
                    isDonut = true;
                    break;
                case 0:
                    // Walks _listeStats from the oldest entry towards the newest (the list is
                    // sorted newest first) and stops at 29 points at most; the loop stops at i >
                    // 0, so index 0, the most recent match, is never plotted. With 50 matches, i
                    // runs 49 down to 21.
                    for (int i = _listeStats.Count - 1; _listeStats.Count - i < 30 && i > 0; i--)
                    {
                        int val = (int)_listeStats[i].Item1.Evaluation;
                        // X is the match date in ticks, so the points are placed by real time
                        // rather than by match number.
                        lastPoints.Add(new SmartChartPoint(_listeStats[i].Item2.Ticks, val, new Tuple<StatistiquesJoueur, String>(_listeStats[i].Item1, Localisation.GetStringFromResources("CARRIERE_T_13")), GetTooltipLine, _listeStats[i].Item2.ToString("d", Localisation.CurrentCulture), true, true));
                    }
                    break;
                case 1:
                    // Same window as the evaluation case: at most 29 of the oldest-to-newest stat
                    // lines, leaving out index 0.
                    for (int i = _listeStats.Count - 1; _listeStats.Count - i < 30 && i > 0; i--)
                    {
                        int val1 = (int)_listeStats[i].Item1.Points;
                        lastPoints.Add(new SmartChartPoint(_listeStats[i].Item2.Ticks, val1, new Tuple<StatistiquesJoueur, String>(_listeStats[i].Item1, Localisation.GetStringFromResources("STATS_POINTS")), GetTooltipLine, _listeStats[i].Item2.ToString("d", Localisation.CurrentCulture), true, true));
                    }
                    break;
                case 2:
                    for (int i = _listeStats.Count - 1; _listeStats.Count - i < 30 && i > 0; i--)
                    {
                        int val2 = (int)_listeStats[i].Item1.PassesDecisives;
                        lastPoints.Add(new SmartChartPoint(_listeStats[i].Item2.Ticks, val2, new Tuple<StatistiquesJoueur, String>(_listeStats[i].Item1, Localisation.GetStringFromResources("CARRIERE_T_9")), GetTooltipLine, _listeStats[i].Item2.ToString("d", Localisation.CurrentCulture), true, true));
                    }
                    break;
                case 3:
                    for (int i = _listeStats.Count - 1; _listeStats.Count - i < 30 && i > 0; i--)
                    {
                        int val3 = (int)_listeStats[i].Item1.RebondsDef;
                        lastPoints.Add(new SmartChartPoint(_listeStats[i].Item2.Ticks, val3, new Tuple<StatistiquesJoueur, String>(_listeStats[i].Item1, Localisation.GetStringFromResources("STATS_REBONDS_DEF")), GetTooltipLine, _listeStats[i].Item2.ToString("d", Localisation.CurrentCulture), true, true));
                    }
                    break;
                case 4:
                    for (int i = _listeStats.Count - 1; _listeStats.Count - i < 30 && i > 0; i--)
                    {
                        int val4 = (int)_listeStats[i].Item1.RebondsOff;
                        lastPoints.Add(new SmartChartPoint(_listeStats[i].Item2.Ticks, val4, new Tuple<StatistiquesJoueur, String>(_listeStats[i].Item1, Localisation.GetStringFromResources("STATS_REBONDS_OFF")), GetTooltipLine, _listeStats[i].Item2.ToString("d", Localisation.CurrentCulture), true, true));
                    }
                    break;
                case 5:
                    for (int i = _listeStats.Count - 1; _listeStats.Count - i < 30 && i > 0; i--)
                    {
                        // Total rebounds are the offensive and defensive counts added together.
                        int val5 = _listeStats[i].Item1.RebondsOff + _listeStats[i].Item1.RebondsDef;
                        lastPoints.Add(new SmartChartPoint(_listeStats[i].Item2.Ticks, val5, new Tuple<StatistiquesJoueur, String>(_listeStats[i].Item1, Localisation.GetStringFromResources("CARRIERE_T_7")), GetTooltipLine, _listeStats[i].Item2.ToString("d", Localisation.CurrentCulture), true, true));
                    }
                    break;
                case 6:
                    for (int i = _listeStats.Count - 1; _listeStats.Count - i < 30 && i > 0; i--)
                    {
                        int val6 = (int)_listeStats[i].Item1.Interceptions;
                        lastPoints.Add(new SmartChartPoint(_listeStats[i].Item2.Ticks, val6, new Tuple<StatistiquesJoueur, String>(_listeStats[i].Item1, Localisation.GetStringFromResources("CARRIERE_T_8")), GetTooltipLine, _listeStats[i].Item2.ToString("d", Localisation.CurrentCulture), true, true));
                    }
                    break;
                case 7:
                    for (int i = _listeStats.Count - 1; _listeStats.Count - i < 30 && i > 0; i--)
                    {
                        int val7 = (int)_listeStats[i].Item1.Contres;
                        lastPoints.Add(new SmartChartPoint(_listeStats[i].Item2.Ticks, val7, new Tuple<StatistiquesJoueur, String>(_listeStats[i].Item1, Localisation.GetStringFromResources("CARRIERE_T_10")), GetTooltipLine, _listeStats[i].Item2.ToString("d", Localisation.CurrentCulture), true, true));
                    }
                    break;
                case 8:
                    for (int i = _listeStats.Count - 1; _listeStats.Count - i < 30 && i > 0; i--)
                    {
                        int val8 = (int)_listeStats[i].Item1.BallesPerdues;
                        lastPoints.Add(new SmartChartPoint(_listeStats[i].Item2.Ticks, val8, new Tuple<StatistiquesJoueur, String>(_listeStats[i].Item1, Localisation.GetStringFromResources("CARRIERE_T_11")), GetTooltipLine, _listeStats[i].Item2.ToString("d", Localisation.CurrentCulture), true, true));
                    }
                    break;
                case 9:
                    for (int i = _listeStats.Count - 1; _listeStats.Count - i < 30 && i > 0; i--)
                    {
                        // TempsDeJeu is in milliseconds and is converted to minutes, as in the grid
                        // and the donut.
                        int val9 = (int)Math.Round((double)_listeStats[i].Item1.TempsDeJeu / 60000d);
                        lastPoints.Add(new SmartChartPoint(_listeStats[i].Item2.Ticks, val9, new Tuple<StatistiquesJoueur, String>(_listeStats[i].Item1, Localisation.GetStringFromResources("CARRIERE_T_12")), GetTooltipLine, _listeStats[i].Item2.ToString("d", Localisation.CurrentCulture), true, true));
                    }
                    break;
            }
            if (isDonut)
            {
                graphiquePie.gameObject.SetActive(true);
                line_chart.gameObject.SetActive(false);
                graphiquePie.ClearDatas();
                // Same slice rule as the one-match donut. Each value is divided by the sum of all
                // the values.
                double choco = valeurs.Sum(u => u);

                for (int i = 0; i < valeurs.Count; i++)
                {
                    graphiquePie.AddData(new DataDonutChart(Convert.ToSingle(valeurs[i] / choco), noms[i], noms[i] + Localisation.GetColon() + Convert.ToSingle(Math.Round(valeurs[i], 1))));
                }

                graphiquePie.RefreshGraph();
            }
            else
            {
                graphiquePie.gameObject.SetActive(false);
                line_chart.gameObject.SetActive(true); ;

                // When there are no points the X range is 0 to 0.
                line_chart.minXValue = lastPoints.Count > 0 ? lastPoints.Min(u => u.x) : 0;
                line_chart.maxXValue = lastPoints.Count > 0 ? lastPoints.Max(u => u.x) : 0;
                line_chart.minYValue = 0;
                // The Y axis starts at 0, and 3 is added above the largest value so that the top
                // point is not drawn on the edge. With a best of 27 points the axis goes up to 30.
                line_chart.maxYValue = (lastPoints.Count > 0 ? lastPoints.Max(u => u.y) : 0) + 3;
                // chartdata is the same object that was added to datas at the start, so the points
                // set here reach the chart through datas.
                chartdata.data = lastPoints.ToArray();

                line_chart.chartData = datas.ToArray();
                line_chart.UpdateChart();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("remplirGraphiqueTousLesMatchs"));
        }
    }
    private object GetTooltipPie(SmartChartPoint point)
    {
        return point.DisplayName + Localisation.GetColon() + point.y;
    }
    /// <summary>
    /// Builds the tooltip text for a line-chart point. It gives the competition and phase, then the
    /// teams and score, then the figure's label and value. Points without an associated object show
    /// only their Y value.
    /// </summary>
    private object GetTooltipLine(SmartChartPoint point)
    {
        // The same property is checked twice, so this is really one null check. Points built in
        // this class always carry a tuple.
        if (point.AssociatedObject != null && point.AssociatedObject != null)
        {
            string txt = string.Empty;
            // The cast matches the tuple of stat line and label that every evolution point in
            // remplirGraphiqueTousLesMatchs is built with.
            System.Tuple<LibMETIER.Statistiques.StatistiquesJoueur, String> val = (System.Tuple < LibMETIER.Statistiques.StatistiquesJoueur, String > )point.AssociatedObject;
            LibMETIER.Statistiques.StatistiquesJoueur st = val.Item1;
            // The player is looked up from the stat line, and their sex is used to find the
            // competition, in the same way as remplirScore.
            LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(st.IdJoueur);
            LibMETIER.Calendrier.CalendrierMatch match = Calendrier_SVC.RechercherMatchParId(st.IdMatch);

            ResultatMatch res = Calendrier_SVC.RechercherResultatCompletMatch(st.IdMatch);

            String sTooltip = string.Empty;
            Competition compet = Competitions_SVC.RechercherCompetitionDepuisLesParametres(match.IdCompetition, match.Type_competition,

                match.Pays_id, joueur.EtatCivil.Sexe);

            if (compet != null)
            {
                sTooltip += compet.NomCompetition;

                // A phase that is not found is left out, and the competition name then stands
                // alone on its line.
                LibMETIER.Competitions.Phases.PhaseCompetition correspondante = compet.Regles.RechercherPhaseDepuisId(match.IdPhase, true);

                if (correspondante != null)
                {
                    sTooltip += ", " + correspondante.NomPhase;
                }
                sTooltip += Environment.NewLine;
            }
            if (res != null)
            {
                // Option 1 shows the away team first, option 0 the home team first. Any other
                // value leaves out the score line but still adds the line break.
                switch (LibMEMOIRE.Options.Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                {

                    case 0:

                        sTooltip += Equipes_SVC.RechercherEquipeParId(match.EquipeHome).NomCourtEquipe;
                        sTooltip += "  " + res.ScoreStr + "  ";
                        sTooltip += Equipes_SVC.RechercherEquipeParId(match.EquipeAway).NomCourtEquipe;
                        break;

                    case 1:
                        sTooltip += Equipes_SVC.RechercherEquipeParId(match.EquipeAway).NomCourtEquipe;
                        sTooltip += "  " + res.ScoreStr + "  ";
                        sTooltip += Equipes_SVC.RechercherEquipeParId(match.EquipeHome).NomCourtEquipe;
                        break;

                }
                sTooltip += Environment.NewLine;
            }
            // The final text ends with the figure's label, the localized colon and the plotted Y
            // value, for example "Points: 18" below the competition and score lines.
            txt += sTooltip + val.Item2 + Localisation.GetColon() + point.y;

            return txt;
        }
        return point.y.ToString();
    }
    #endregion

    /// <summary>
    /// Reads the current player's id from _joueur, so Init must have run first.
    /// </summary>
    public int GetIdJoueur()
    {
        return _joueur.EtatCivil.IdJoueur;
    }

    /// <summary>
    /// Handles a choice in the match selector. The index is mapped through
    /// correspondance_id_matchs, so index 0 gives all matches and index i+1 gives _listeMatchs[i].
    /// </summary>
    public void bouton_contexte_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
    {
        if (bouton_contexte.SelectedIndex > -1)
        {
            // Chooses all matches (0) or one match id. The list is rebuilt right after, which also
            // switches which chart type variable is in use.
            _id_match = correspondance_id_matchs[bouton_contexte.SelectedIndex];
            remplirDonnees();
        }
    }

    /// <summary>
    /// Returns a fixed key for this page instead of the type name.
    /// </summary>
    public override string ToString()
    {
        return "statistiques_detaillees_joueur";
    }

    /// <summary>
    /// Shows the number of active filters on the filter button. With all four match filters checked
    /// and two of three competitions checked, the badge reads 6 in green, while a null competition
    /// list adds nothing.
    /// </summary>
    private void RefreshNotifications()
    {
        // Counts every active filter, including each checked competition. With nothing checked the
        // badge shows 0 in red.
        int nbFiltres = (radio_defaites.IsChecked ? 1 : 0) + (radio_dom.IsChecked ? 1 : 0) + (radio_ext.IsChecked ? 1 : 0) + (radio_victoires.IsChecked ? 1 : 0) + (_competitionsAjoutees == null ? 0 : _competitionsAjoutees.Count(u => u.Item2));
        button_filters.SetNotification(nbFiltres.ToString(), nbFiltres == 0 ? GameController.This.StylesResources.ColorRed : GameController.This.StylesResources.ColorGreen, GameController.This.StylesResources.ColorTextSwitched);
    }
}
