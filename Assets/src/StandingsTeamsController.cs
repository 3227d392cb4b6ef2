/*
 * Builds a team standings table for one phase of a competition and fills a shared data grid with
 * it, one row per team. Init stores the competition, the phase and the row colours, and must run
 * before Remplir, because every later step reads _championnat and _phase. Remplir declares all 25
 * grid columns, sets which of them are visible for the competition, and then dispatches on the
 * phase's ranking type to the classic, group or conference fill. Each fill method takes the
 * phase's match list and derives per-team home and away records, scoring averages, last-ten
 * records and conference and division records. It wraps the results in ListTeamStandings objects
 * and adds them through AddRow, which must follow the declared column order. The static
 * conference, division and group ids, and the cached NCAA rankings, carry the user's selection
 * from one fill to the next.
 */
using Assets.Scripts.UIElements;
using LibCONSTANTES.IHM;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibMETIER.Dates;
using LibMETIER.IHM;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Phases;
using LibSVC.Competitions.Regles;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LibCONSTANTES.Competitions;

/// <summary>
/// Besides building the table, the class implements the page contract the navigation code uses.
/// GetState captures the grid's sort and scroll state in a StateDatagridUC, and RemplirBack later
/// rebuilds the table and re-applies that state. CanStillBeDisplayed and CanBeRemovedFromGridCenter
/// both return a constant true, so this page never blocks display or removal.
/// ModifierLaTailleEnFonctionDeLaResolution adjusts the name column when the screen size changes.
/// </summary>
public class StandingsTeamsController : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// Single grid shared by every table type. Its columns are declared once per Remplir call in a
    /// fixed order. AfficherLesEntetesDeHeader addresses them by index and AddRow fills them by
    /// position, so the declared column order is a contract across the whole class.
    /// </summary>
    public Datagrid dataGrid1;
    public GameObject grid_radios_ncaa;
    public ExtendedTextController textBlock1;
    public GameObject grid_filtre;
    public ExtendedTextController textBlock_filter;
    public TextboxController textbox_filters;
    public ExtendedCheckbox radio_sr_classement_conference;
    public ExtendedCheckbox radio_sr_classement_global;
    public ComboBox button_groupe_sr;
    public ComboBox bouton_choix_conference;
    public GameObject stackpanel_informations_supplementaires;

    /// <summary>
    /// These must be compile-time constants because they are used as case labels in the switch
    /// statements on _championnat.Id. A plain readonly field would not compile there.
    /// </summary>
    private const int ID_COMPETITION_LIGUE_NORD_AMERICAINE = Competitions_CONSTANTES.ID_NBA;
    private const int ID_COMPETITION_NCAA = Competitions_CONSTANTES.ID_NCAA;

    private DateTime _dateRafraichissement;
    private Competition _championnat;
    private PhaseCompetition _phase;

    /// <summary>
    /// Static so the selected conference, division and group survive between instances of this
    /// screen; they may therefore still hold ids from another competition, which RemplirConferences
    /// checks for.
    /// </summary>
    private static int _conference = 0;
    private static int _division = 0;
    private static int _groupe_sr = 1;

    /// <summary>
    /// Mirrors whether the name-filter panel is active. Init sets it from its argument, and
    /// VisibilityOfFilters keeps it in step with grid_filtre. InitializeFilters reads it to decide
    /// whether a long table should force the panel open.
    /// </summary>
    private bool _filtersDisplayed;
    /// <summary>
    /// Replaced with a new list at the start of every grid fill and appended to in the same order
    /// as the grid rows. InitializeFilters reads its Count, and the NCAA fill indexes into it to
    /// scroll to the user's team, so it has to stay parallel to the rows added through AddRow.
    /// </summary>
    public List<ListTeamStandings> _Data;

    /// <summary>
    /// Highlight colours, copied from the global style resources in Init. Until Init runs they hold
    /// the default Color value. Rows that are neither promoted nor relegated use Color.clear
    /// instead of any of these.
    /// </summary>
    private Color _couleurPlayoffs;
    private Color _couleurPromotion;
    private Color _couleurRelegation;

    /// <summary>
    /// Per-table counters: each promoted or relegated row increments one of them during a classic
    /// or group fill. ResetLegendeCouleursDesLignes sets both to zero.
    /// AfficherLaLegendeDesCouleursDeLigne reads them to decide which legend lines to draw and
    /// whether to use the singular or plural text.
    /// </summary>
    private int _nombrePromotions;
    private int _nombreRelegations;

    /// <summary>
    /// Cache of the NCAA standings for all conferences, with RPI values already computed. It is
    /// null until the first NCAA fill. After that it is only re-sorted, never reloaded, so
    /// switching between the conference and overall views does not query the service again for the
    /// lifetime of this component.
    /// </summary>
    private List<ClassementConferenceNCAA> _classementsConferenceNCAALocal;

    /// <summary>
    /// Entry point that binds the page to a competition and phase. It does not touch the grid;
    /// Remplir must be called afterwards to build the columns and rows. afficher_filtre only sets
    /// the initial filter-panel state.
    /// </summary>
    public void Init(Competition competition,PhaseCompetition phase,bool afficher_filtre = false)
    {
        try
        {           
            _championnat = competition;
            _phase = phase;

            _couleurRelegation = GameController.This.StylesResources.ColorRedOpacity;
            _couleurPlayoffs = GameController.This.StylesResources.ColorCyanOpacity;
            _couleurPromotion = GameController.This.StylesResources.ColorGreenOpacity;

            // Stores the requested filter state and applies it with no forcing flags.
            // VisibilityOfFilters then shows or hides grid_filtre to match _filtersDisplayed, and
            // clears any text left in the filter box.
            _filtersDisplayed = afficher_filtre;
            VisibilityOfFilters();
        }
        catch (Exception e)
        {
            // Exceptions are logged with the type and method name and are not rethrown. A failure
            // part-way through Init therefore returns normally and leaves the fields set up to
            // that point. The same pattern is repeated in most methods below.
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Initialiser les controles
    /// </summary>
    private void InitialiserControles()
    {
        try
        {
            // Column visibility can only be set after Remplir has declared the columns, because
            // AfficherLesSpecificitesDeLaCompetition looks each column up by name. That is why
            // this wrapper is called from Remplir right after the AddColumn calls.
            AfficherLesSpecificitesDeLaCompetition();
        }

        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    
    /// <summary>
    /// Full rebuild of the page. It declares the columns, applies the competition-specific
    /// visibility, sets the empty-grid and filter labels, then selects a fill strategy from the
    /// phase's ranking type. RemplirBack calls this before restoring a saved grid state.
    /// </summary>
    public void Remplir()
    {
        try
        {
            // Keeps a copy of the refresh date rather than a reference to the current game date.
            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            // The grid needs its controller reference before columns and rows are created, so this
            // assignment precedes ClearColumns and AddColumn.
            dataGrid1.gameController = GameController.This;

            // Clearing first makes Remplir repeatable. Without it, a second call would append a
            // second set of 25 columns, and the fixed indices 5 to 9 used for the NCAA header
            // groups would no longer hit the intended columns.
            dataGrid1.ClearColumns();
            // Columns 0 to 4 are position, progression, logo, name and points. The order of every
            // AddColumn call here fixes the index each column gets, and AddRow must add its cells
            // in the same order.
            dataGrid1.AddColumn("colonne_position", "°", Localisation.GetStringFromResources("CLASSEMENT_POSITION"), true, SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("colonne_progression", string.Empty, string.Empty, true, SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("colonne_logo", string.Empty, string.Empty, true, SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("colonne_nom", Localisation.GetStringFromResources("LISTE_NOM"), Localisation.GetStringFromResources("LISTE_COLONNE_NOM"), true, SizeTypes.Auto, 0, 300, true, SortType.Ascending);
            dataGrid1.AddColumn("colonne_points", Localisation.GetStringFromResources("STAT_COLONNE_2"), Localisation.GetStringFromResources("CLASSEMENT_POINTS"), true, SizeTypes.Auto, 0, 50, true, SortType.Descending);

            //NCAA conference
            dataGrid1.AddColumn("colonne_victoires_conf_ncaa", Localisation.GetStringFromResources("ABREV_VICTOIRE"), Localisation.GetStringFromResources("CLASSEMENT_VIC_NCAA_CONF"), true, SizeTypes.Auto, 0, 40, true, SortType.Descending);
            dataGrid1.AddColumn("colonne_defaites_conf_ncaa", Localisation.GetStringFromResources("ABREV_DEFAITE"), Localisation.GetStringFromResources("CLASSEMENT_DEF_NCAA_CONF"), true, SizeTypes.Auto, 0, 40, true, SortType.Descending);
            dataGrid1.AddColumn("colonne_pourcentage_conf_ncaa", "%", Localisation.GetStringFromResources("CLASSEMENT_POURCENTAGE_VICTOIRES_NCAA_CONF"), true, SizeTypes.Auto, 0, 60, true, SortType.Descending);
            dataGrid1.AddColumn("colonne_rank_ncaa_conference", "°", Localisation.GetStringFromResources("CLASSEMENT_POSITION_CONFERENCE"), true, SizeTypes.Auto, 0, 40, true, SortType.Ascending);

            
            //Gestion des NCAA.
            dataGrid1.AddColumn("colonne_datagrid_vide", string.Empty, string.Empty, true, SizeTypes.Custom, 20, 0, true, SortType.Ascending);
            

            // Indices 10 to 24 follow: overall wins, losses and percentage, RPI, games behind,
            // points for and against, the conference, division, home, away and last-ten records,
            // the current streak, the last five games and the extra-information column.
            dataGrid1.AddColumn("colonne_victoire", Localisation.GetStringFromResources("ABREV_VICTOIRE"), Localisation.GetStringFromResources("CLASSEMENT_VIC"), true, SizeTypes.Auto, 0, 40, true, SortType.Descending);
            dataGrid1.AddColumn("colonne_defaite", Localisation.GetStringFromResources("ABREV_DEFAITE"), Localisation.GetStringFromResources("CLASSEMENT_DEF"), true, SizeTypes.Auto, 0, 40, true, SortType.Descending);
            dataGrid1.AddColumn("colonne_pourcentage", "%", Localisation.GetStringFromResources("CLASSEMENT_POURCENTAGE_VICTOIRES"), true, SizeTypes.Auto, 0, 60, true, SortType.Descending);
            dataGrid1.AddColumn("colonne_RPI", Localisation.GetStringFromResources("CLASSEMENT_RPI_ABREV"), Localisation.GetStringFromResources("CLASSEMENT_RPI"), true, SizeTypes.Auto, 0, 50, true, SortType.Ascending);

            dataGrid1.AddColumn("colonne_games_behind", Localisation.GetStringFromResources("CLASSEMENT_GB_ABREV"), Localisation.GetStringFromResources("CLASSEMENT_GB"), true, SizeTypes.Auto, 0, 40, true, SortType.Ascending);
            dataGrid1.AddColumn("colonne_attaque", Localisation.GetStringFromResources("PTS_POUR"), Localisation.GetStringFromResources("CLASSEMENT_ATT"), true, SizeTypes.Auto, 0, 50, true, SortType.Descending);
            dataGrid1.AddColumn("colonne_defense", Localisation.GetStringFromResources("PTS_CONTRE"), Localisation.GetStringFromResources("CLASSEMENT_CON"), true, SizeTypes.Auto, 0, 50, true, SortType.Descending);

            dataGrid1.AddColumn("colonne_conference", Localisation.GetStringFromResources("CLASSEMENT_CONFERENCE_ABREV"), Localisation.GetStringFromResources("CLASSEMENT_CONFERENCE"), true, SizeTypes.Auto, 0, 70, true, SortType.Descending);
            dataGrid1.AddColumn("colonne_division", Localisation.GetStringFromResources("CLASSEMENT_DIVISION_ABREV"), Localisation.GetStringFromResources("CLASSEMENT_DIVISION"), true, SizeTypes.Auto, 0, 70, true, SortType.Descending);

            dataGrid1.AddColumn("colonne_home", Localisation.GetStringFromResources("CLASSEMENT_DOMICILE_ABREV"), Localisation.GetStringFromResources("CLASSEMENT_DOMICILE"), true, SizeTypes.Auto, 0, 70, true, SortType.Descending);
            dataGrid1.AddColumn("colonne_away", Localisation.GetStringFromResources("CLASSEMENT_EXTERIEUR_ABREV"), Localisation.GetStringFromResources("CLASSEMENT_EXTERIEUR"), true, SizeTypes.Auto, 0, 70, true, SortType.Descending);
            dataGrid1.AddColumn("colonne_last10", Localisation.GetStringFromResources("CLASSEMENT_LAST10_ABREV"), Localisation.GetStringFromResources("CLASSEMENT_LAST10"), true, SizeTypes.Auto, 0, 70, true, SortType.Descending);
            dataGrid1.AddColumn("colonne_serie", Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_ABREV"), Localisation.GetStringFromResources("STAT_SERIE_EN_COURS"), true, SizeTypes.Auto, 0, 70, true, SortType.Descending);
            dataGrid1.AddColumn("colonne_5_derniers", Localisation.GetStringFromResources("STANDINGS_LAST_5_SHORT"), Localisation.GetStringFromResources("STANDINGS_LAST_5_LONG"), true, SizeTypes.Auto, 0, 0, true, SortType.Descending);
            // Unlike the other columns, this one is declared with false as its fourth argument.
            // Its visibility is later set by CacherInformationsSupplementaires, which turns it on
            // only when at least one listed team has a non-relegable entry.
            dataGrid1.AddColumn("colonne_informations_supplementaires", string.Empty, string.Empty, false, SizeTypes.Auto, 0, 0, true, SortType.Ascending);
          
            // Visibility and header groups are applied here, after all columns exist and before
            // any rows are added.
            InitialiserControles();

            dataGrid1.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
            textBlock_filter.Text = Localisation.GetStringFromResources("CLASSEMENT_FILTRE_NOM") + Localisation.GetColon();

            // The phase is looked up again in the competition rules by its order number, and its
            // TypeClassement drives the dispatch. If the rules return null for that order, or the
            // type matches none of the three cases, no fill method runs and no rows are added by
            // this call.
            PhaseCompetition phase = _championnat.Regles.RechercherPhaseDepuisIndex(_phase.Ordre);
            if (phase != null)
            {
                switch (phase.TypeClassement)
                {
                    #region TABLEAU CLASSIQUE
                    case TypesPhaseCompetition.PHASE_NORMALE:
                        RemplirClassique();
                        break;
                    #endregion
                    #region POULES
                    // For a group phase this only builds the group selector. The rows themselves
                    // come from RemplirLeTableauPhaseDePoules, which runs when the selector's
                    // selection changes.
                    case TypesPhaseCompetition.PHASE_POULE:
                        RemplirPoules();
                        break;
                    #endregion
                    #region CONFERENCES - DIVISIONS
                    // RemplirConferences validates the stored conference and division and builds
                    // the conference menu, but adds no rows itself. Rows are added by
                    // conference_change, division_change and the two radio handlers, which call
                    // RemplirConferencesConference or RemplirConferencesDivision.
                    case TypesPhaseCompetition.PHASE_CONFERENCE:
                        RemplirConferences();
                        break;
                    #endregion
                    default:
                        break;
                }
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Used when navigating back to this page. The order matters: Remplir clears and rebuilds the
    /// columns and rows, so restoring the saved state first would be undone by the rebuild. A state
    /// of another type makes the cast throw, and the exception is logged here.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            Remplir();
            dataGrid1.RestoreStateDatagrid((StateDatagridUC)state);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Snapshot counterpart of RemplirBack. It stores only the grid's own saved state, not the
    /// selected conference, division or group, which survive separately in the static fields.
    /// </summary>
    public StateUserControl GetState()
    {
        return new StateDatagridUC(dataGrid1.SaveDatagridsState());
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Afficher les spécificités de la compétition
    /// </summary>
    private void AfficherLesSpecificitesDeLaCompetition()
    {
        try
        {
            // Header groups are removed before the competition switch. AfficherLesEntetesDeHeader
            // re-creates the NCAA groups on each call, and without this clear they would be added
            // once more every time Remplir runs.
            dataGrid1.ClearGroupedColumns();
            // Every branch sets the same eleven columns explicitly, whether to true or false. This
            // ensures that visibility chosen for one competition does not leak into the next one
            // displayed in the same grid. NBA shows games behind, conference and division columns
            // and hides points. NCAA shows its conference record and RPI and hides the
            // progression. Any other competition shows points and progression only.
            switch (_championnat.Id)
            {
                #region LIGUE NORD-AMERICAINE
                case ID_COMPETITION_LIGUE_NORD_AMERICAINE:
                    dataGrid1.GetColumnByName("colonne_games_behind").IsVisible = true;
                    dataGrid1.GetColumnByName("colonne_conference").IsVisible = true;
                    dataGrid1.GetColumnByName("colonne_division").IsVisible = true;
                    dataGrid1.GetColumnByName("colonne_points").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_defaites_conf_ncaa").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_victoires_conf_ncaa").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_pourcentage_conf_ncaa").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_rank_ncaa_conference").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_RPI").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_datagrid_vide").IsVisible = false;

                    // The NCAA radio buttons and the title text block are mutually exclusive. NBA
                    // and the default case show the title, and NCAA shows the radios in its place.
                    grid_radios_ncaa.gameObject.SetActive(false);
                    textBlock1.gameObject.SetActive(true);
                    dataGrid1.GetColumnByName("colonne_progression").IsVisible = true;
                    break;
                #endregion
                #region NCAA
                case ID_COMPETITION_NCAA:
                    dataGrid1.GetColumnByName("colonne_games_behind").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_conference").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_division").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_points").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_defaites_conf_ncaa").IsVisible = true;
                    dataGrid1.GetColumnByName("colonne_victoires_conf_ncaa").IsVisible = true;
                    dataGrid1.GetColumnByName("colonne_pourcentage_conf_ncaa").IsVisible = true;
                    dataGrid1.GetColumnByName("colonne_rank_ncaa_conference").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_RPI").IsVisible = true;
                    dataGrid1.GetColumnByName("colonne_datagrid_vide").IsVisible = true;

                    grid_radios_ncaa.gameObject.SetActive(true);
                    textBlock1.gameObject.SetActive(false);
                    dataGrid1.GetColumnByName("colonne_progression").IsVisible = false;

                    radio_sr_classement_conference.Text = Localisation.GetStringFromResources("CLASSEMENT_NCAA_CONFERENCES");
                    radio_sr_classement_global.Text = Localisation.GetStringFromResources("CLASSEMENT_TOUTES_CONFERENCES");

                    // The current matchday of this competition and phase at the game's current
                    // date. It is compared with a threshold below to decide whether the
                    // per-conference ranking can be chosen yet.
                    int _jourActuel = LibSVC.Calendriers.Calendrier_SVC.RechercherJourneeActuelleDUnChampionnat(_championnat.Id, Partie_Memoire.DateActuelle, _phase.Id);

                    // Before matchday 13 the per-conference ranking is disabled and labelled as
                    // unavailable, so only the overall ranking can be chosen.
                    if (_jourActuel <= 12)
                    {
                        radio_sr_classement_conference.IsEnabled = false;
                        radio_sr_classement_conference.Text = Localisation.GetStringFromResources("CLASSEMENT_NCAA_CONFERENCES") +
                            " (" + Localisation.GetStringFromResources("CLASSEMENT_NCAA_CONFERENCES_NON_DISPO") + ")";
                    }

                    break;
                #endregion
                default:
                    dataGrid1.GetColumnByName("colonne_games_behind").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_conference").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_division").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_defaites_conf_ncaa").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_victoires_conf_ncaa").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_pourcentage_conf_ncaa").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_RPI").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_rank_ncaa_conference").IsVisible = false;
                    dataGrid1.GetColumnByName("colonne_points").IsVisible = true;
                    dataGrid1.GetColumnByName("colonne_datagrid_vide").IsVisible = false;

                    grid_radios_ncaa.gameObject.SetActive(false);
                    textBlock1.gameObject.SetActive(true);

                    dataGrid1.GetColumnByName("colonne_progression").IsVisible = true;
                    break;
            }

            // Header groups are built after visibility is set. In the NCAA case the total group
            // takes every column from index 9 onward, including the ones just hidden.
            AfficherLesEntetesDeHeader();

            // International competitions never show home and away records; other competitions
            // using a conference table always show the conference record column.
            if (_championnat is CompetitionInternationale)
            {
                dataGrid1.GetColumnByName("colonne_away").IsVisible = false;
                dataGrid1.GetColumnByName("colonne_home").IsVisible = false;
            }
            else
            {
                // A conference-type phase outside international competitions re-shows the
                // conference column even if the competition switch above hid it. For example, a
                // non-NBA league playing a conference phase still gets its conference record
                // column.
                if (_phase.TypeClassement == TypesPhaseCompetition.PHASE_CONFERENCE)
                {
                    dataGrid1.GetColumnByName("colonne_conference").IsVisible = true;
                }
            }

            // The current-streak column is shown only when this phase is the one the competition
            // has reached.
            if (Competitions_SVC.RechercherAvancementDeLaCompetition(_championnat.Id) != _phase.Ordre)
            {
                dataGrid1.GetColumnByName("colonne_serie").IsVisible = false;
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Affiche les entetes de header
    /// </summary>
    private void AfficherLesEntetesDeHeader()
    {
        // The NCAA grouping relies on the column indices fixed in Remplir. With the current order,
        // 5 to 8 are the four conference-record columns. Reordering or inserting AddColumn calls
        // before index 9 would put the wrong columns under these headers.
        switch (_championnat.Id)
        {
            case ID_COMPETITION_NCAA:
                dataGrid1.AddGroupedColumn("grouped_conference",
                   Localisation.GetStringFromResources("CLASSEMENT_CONFERENCE_HEADER"), new List<Column> {
                        dataGrid1.Columns[5],
                        dataGrid1.Columns[6],
                        dataGrid1.Columns[7],
                        dataGrid1.Columns[8] }
                   );

                List<Column> colNcaa = new List<Column>();
                // Everything from index 9 (the empty spacer column) to the end goes under the
                // overall-total header, so any column appended in Remplir joins this group
                // automatically.
                for(int i=9;i<dataGrid1.Columns.Count;i++)
                {
                    colNcaa.Add(dataGrid1.Columns[i]);
                }
                dataGrid1.AddGroupedColumn("grouped_ncaa_total",
                   Localisation.GetStringFromResources("CLASSEMENT_CONFERENCE_TOTAL"), colNcaa
                   );

                break;
            default:
                // Every other competition has no grouped headers, so the list is emptied outright.
                dataGrid1.GroupedColumns.Clear();
                break;
        }
    }

    /// <summary>
    /// Initialize filters at launch
    /// </summary>
    private void InitializeFilters()
    {
        // Above 40 rows the name filter is shown automatically, unless it is already displayed.
        if (_Data.Count > 40 && !_filtersDisplayed)
            VisibilityOfFilters(false, true);
    }

    /// <summary>
    /// Hide/Display filters
    /// </summary>
    /// <param name="force_hide">Forcer le masquage des filtres</param>
    /// <param name="force_show">Forcer l'affichage des filtres</param>
    private void VisibilityOfFilters(bool force_hide = false, bool force_show = false)
    {
        // force_hide wins over force_show; with neither flag set, the current _filtersDisplayed
        // state is kept. The filter text is cleared in every case.
        if (!_filtersDisplayed && !force_show || force_hide)
        {
            // Hidden path. With _filtersDisplayed true, VisibilityOfFilters(true) still lands here
            // because force_hide short-circuits the OR. With both flags false, it lands here only
            // when the panel was already off.
            grid_filtre.gameObject.SetActive(false);
            _filtersDisplayed = false;
        }
        else if (_filtersDisplayed && !force_hide || force_show)
        {
            // Shown path. VisibilityOfFilters(false, true) with the panel off makes the first test
            // false (!false && !true is false, and force_hide is false) and the second test true
            // through force_show. The panel and the flag are then turned on together.
            _filtersDisplayed = true;
            grid_filtre.gameObject.SetActive(true);
        }

        //Reset des filtres
        textbox_filters.SetText(string.Empty, string.Empty);
    }

    /// <summary>
    /// Group selector callback. It stores the chosen tag as the group and then calls RemplirPoules,
    /// which rebuilds the selector items and sets _groupe_sr to the phase's first group number. A
    /// tag that is not convertible to an int throws and is logged.
    /// </summary>
    public void groupe_change(ComboBox comboBox, ComboBox.OptionData newItem)
    {
        try
        {
            _groupe_sr = Convert.ToInt32(newItem.Tag);
            RemplirPoules();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

    }

    /// <summary>
    /// Remplir le menu contextuel des conferences
    /// </summary>
    private void RemplirContextMenuConferences()
    {
        try
        {
            // The menu is rebuilt from scratch on each call. ClearItems runs before any item is
            // added, and a division lookup is made for every conference in the list.
            List<ConferenceChampionnat> conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_championnat.Id);
            bouton_choix_conference.ClearItems();

            List<ComboBox.OptionData> ListeItemsMenuParents = new List<ComboBox.OptionData>();
            for (int i = 0; i < conferences.Count; i++)
            {
                List<DivisionChampionnat> divisions = CompetitionsClubs_SVC.RechercherLesDivisionsDuChampionnatParConference(_championnat.Id, conferences[i].Id);

                // Top-level entry for one conference, tagged with its positive id and wired to
                // conference_change. It is marked selected only for a conference without
                // divisions. For a conference with divisions the selection moves to its first
                // child entry.
                ComboBox.OptionData itemMenuParent = new ComboBox.OptionData(
                    conferences[i].Nom,
                    null,
                    conferences[i].Id,
                    new ClickEventHyperlink(conference_change))
                {
                    isSelected = (conferences[i].Id == _conference && divisions.Count == 0)
                };

                if (divisions.Count > 0)
                {
                    // A conference that has divisions gets a first child repeating the conference
                    // itself. Its tag is the negated id (conference 7 becomes -7) and it is wired
                    // to division_change, which uses the sign to tell a conference entry from a
                    // division entry.
                    ComboBox.OptionData itemMenuParentDivision = new ComboBox.OptionData(
                            conferences[i].Nom,
                            null,
                            conferences[i].Id * -1, //ID negatif pour identifier une conference.
                            new ClickEventHyperlink(division_change))
                    {
                        isSelected = (conferences[i].Id == _conference)
                    };

                    itemMenuParent.children.Add(itemMenuParentDivision);

                    foreach (DivisionChampionnat division in divisions)
                    {
                        // One child per division, tagged with the division's positive id. It is
                        // selected when it matches the stored static _division, so reopening the
                        // page reselects the last division viewed.
                        ComboBox.OptionData itemMenuEnfant = new ComboBox.OptionData(
                            division.Nom,
                            null,
                            division.Id,
                            new ClickEventHyperlink(division_change))
                        {
                            isSelected = (division.Id == _division)
                        };

                        itemMenuParent.children.Add(itemMenuEnfant);
                    }
                }

                ListeItemsMenuParents.Add(itemMenuParent);
            }

            bouton_choix_conference.AddItems(ListeItemsMenuParents);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Changer la conference dans la combobox
    /// </summary>
    /// <param name="tag">la valeur est dans le tag</param>
    public void conference_change(RectTransform transform, object controller, object tag)
    {
        try
        {
            int idConference = 0;
            // The callback can receive either the menu item or a bare boxed int. Any other tag,
            // including null, leaves idConference at 0. Selecting conference 0 then leads
            // RemplirConferencesConference to look up a conference with id 0.
            if (tag is ComboBox.OptionData)
            {
                ComboBox.OptionData objet_combobox = (ComboBox.OptionData)tag;
                idConference = Convert.ToInt32(objet_combobox.Tag);
            }
            else if (tag is Int32)
            {
                idConference = Convert.ToInt32(tag);
            }

            // Choosing a conference always clears the division, because the two selections are
            // mutually exclusive and the later fill methods decide which table to draw from which
            // one is non-zero.
            _conference = idConference;
            _division = 0;

            RemplirConferencesConference();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    
    /// <summary>
    /// Changer la division dans la combobox
    /// </summary>
    /// <param name="tag">la valeur est dans le tag</param>
    public void division_change(RectTransform transform, object controller, object tag)
    {
        try
        {
            int idPasse = 0;
            if (tag is ComboBox.OptionData)
            {
                ComboBox.OptionData objet_combobox = (ComboBox.OptionData)tag;
                idPasse = Convert.ToInt32(objet_combobox.Tag);
            }
            else if (tag is Int32)
            {
                idPasse = Convert.ToInt32(tag);
            }

            // Zero or negative means a conference was picked from a division submenu; Math.Abs
            // turns -7 back into conference 7. Conference and division are mutually exclusive, so
            // the other is reset to 0.
            if (idPasse <= 0)
            {
                _division = 0;
                _conference = Math.Abs(idPasse); //L'id passé est négatif pour identifier une conférence
                RemplirConferencesConference();
            }
            else
            {
                _division = Convert.ToInt32(idPasse);
                _conference = 0;
                RemplirConferencesDivision();
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void radio_sr_classement_Checked(RectTransform transform, object controller, object tag)
    {
        // The guard skips the refresh when the grid reference is missing. This happens, for
        // example, if the radio fires while the component is not yet wired.
        if (dataGrid1 != null)
        {
            // The conference view needs the conference picker, while the overall view hides it.
            // Both handlers call the same method, which reads the radios' IsChecked state to
            // decide between the two NCAA tables.
            button_groupe_sr.gameObject.SetActive(false);
            bouton_choix_conference.gameObject.SetActive(true);
            RemplirConferencesConference();
        }
    }

    private void radio_sr_classement_global_Checked(RectTransform transform, object controller, object tag)
    {
        if (dataGrid1 != null)
        {
            button_groupe_sr.gameObject.SetActive(false);
            bouton_choix_conference.gameObject.SetActive(false);
            RemplirConferencesConference();
        }
    }

    #region TABLEAU CLASSIQUE
    /// <summary>
    /// Remplir le tableau classique
    /// </summary>
    private void RemplirClassique()
    {
        try
        {
            // The wait cursor is disposed at the end of the using block, so it is restored even
            // when an exception leaves the block early.
            using (new WaitCursor())
            {
                // Counters and legend are reset before any row is coloured. Otherwise the
                // promotion and relegation counts would include the previous table's rows.
                ResetLegendeCouleursDesLignes();

                button_groupe_sr.gameObject.SetActive(false);
                bouton_choix_conference.gameObject.SetActive(false);

                // The season is the start year from the shared calculations. Standings are queried
                // for this season, this competition and this phase only.
                short saison = LibSVC.Calculs.GetAnneeDebut();

                textBlock1.Text = Localisation.GetStringFromResources("ONGLET_CLASSEMENT").ToUpper();
                _Data = new List<ListTeamStandings>();

                List<ClassementClassique> classements = LibSVC.Classements.Classements_SVC.RechercherLesClassementsClassiques(_championnat.Id, saison,_phase.Id);
                dataGrid1.ClearRows();
                int i = 0;
                int victoiresMaxGB = 0;
                int defaitesMaxGB = 0;
                int j = 0;
                if (classements.Count > 0)
                {
                    // All matches of the phase are fetched once, using the first standing's
                    // competition and phase ids. Each team's figures are then derived by filtering
                    // this list in memory, not by querying per team.
                    List<TupleGameAndResult> matchs = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchSelonCompetition(classements[0].IdCompetition, classements[0].IdPhase, 0);
                    Dictionary<int, int[]> equipesParConference = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesEquipesParConference(classements[0].IdCompetition);
                    List<TupleGameAndResult> diffMatchs = null;
                    List<TupleGameAndResult> diffMatchs10 = null;
                    foreach (ClassementClassique classement in classements)
                    {
                        // j2 is the 1-based position in service order: the first row gets 1, the
                        // second 2, and so on. It is passed to the row object alongside the stored
                        // position.
                        int j2 = i + 1;
                        int equipeId = classement.IdEquipe;
                        int points = classement.Points;
                        int victoires = classement.Victoires;
                        int defaites = classement.Defaites;

                        // The first listed team is the reference for games behind; this relies on
                        // the service returning rows in ranking order.
                        if (i == 0)
                        {
                            victoiresMaxGB = victoires;
                            defaitesMaxGB = defaites;
                        }

                        int homeWin = 0;
                        int awayLOE = 0;
                        int homeLOE = 0;
                        int awayWin = 0;
                        int serie = 0;
                        int serieResultat = 0;
                        double chance_home_away = 0;
                        double chance_last10 = 0;

                        // All matches involving the team in this phase; the home and away wins and
                        // losses below ignore draws, because ties satisfy neither strict
                        // comparison.
                        diffMatchs = matchs.Where(u => u.Item1.EquipeAway == classement.IdEquipe || u.Item1.EquipeHome == classement.IdEquipe).ToList();
                        // Home and away wins and losses are counted with strict score comparisons.
                        // For example, a team that won 95-90 at home, lost 80-85 at home and drew
                        // 70-70 away gets homeWin 1, homeLOE 1, awayWin 0 and awayLOE 0.
                        homeWin = diffMatchs.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway).Count();
                        awayLOE = diffMatchs.Where(u => u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreHome < u.Item2.ScoreAway).Count();

                        homeLOE = diffMatchs.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome < u.Item2.ScoreAway).Count();
                        awayWin = diffMatchs.Where(u => u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway).Count();

                        if (diffMatchs.Count > 0)
                        {
                            // Average points scored per match over all matches: 240 points in 3
                            // games gives 80.0. The next line is the average conceded; both are
                            // rounded to one decimal.
                            chance_home_away = diffMatchs.Where(u => u.Item1.EquipeHome == classement.IdEquipe).Sum(u => u.Item2.ScoreHome) + diffMatchs.Where(u => u.Item1.EquipeAway == classement.IdEquipe).Sum(u => u.Item2.ScoreAway);
                            chance_last10 = diffMatchs.Where(u => u.Item1.EquipeHome == classement.IdEquipe).Sum(u => u.Item2.ScoreAway) + diffMatchs.Where(u => u.Item1.EquipeAway == classement.IdEquipe).Sum(u => u.Item2.ScoreHome);

                            chance_home_away /= diffMatchs.Count;
                            chance_last10 /= diffMatchs.Count;

                            chance_home_away = Math.Round(chance_home_away, 1);
                            chance_last10 = Math.Round(chance_last10, 1);

                            // The ten most recent matches by date. serieResultat counts wins among
                            // them, and serie counts losses (matches minus wins minus draws): 6
                            // wins and 1 draw in 10 gives 6 and 3.
                            diffMatchs10 = diffMatchs.OrderByDescending(u => u.Item1.DateDuMatch).Take(10) .ToList();
                            serieResultat = diffMatchs10.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway || u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreAway > u.Item2.ScoreHome).Count();
                            serie = diffMatchs10.Count - serieResultat - diffMatchs10.Where(u => u.Item2.ScoreHome == u.Item2.ScoreAway).Count();
                        }

                        // Color.clear is the default for rows that neither promotion nor
                        // relegation rules pick out, so such rows get no highlight and add nothing
                        // to the legend counters.
                        Color couleur = Color.clear;

                        #region PROMOTION RELEGATION

                        // The total number of teams and the position decide promotion; promotion
                        // is checked first, so a position matching both rules is shown as
                        // promoted.
                        if (_championnat.Regles.EstCeQueCettePositionEstPromue
                            (_phase.Ordre, classements.Count, classement.Position, 0, 0))
                        {
                            couleur = _couleurPromotion;
                            _nombrePromotions++;
                        }
                        else if (_championnat.Regles.EstCeQueCettePositionEstReleguee
                            (_phase.Ordre, classements.Count, classement.Position, 0, 0))
                        {
                            couleur = _couleurRelegation;
                            _nombreRelegations++;
                        }
                        #endregion

                        //Liste des équipes spéciales
                        CompetitionEquipeNonRelegable equipeNonRelegable = _championnat.Regles.RechercherEquipeQuiNePeutPasDescendreOuMonter(equipeId);

                        // j counts teams with a non-relegable entry; when it is zero the
                        // extra-information column is hidden.
                        if (equipeNonRelegable != null)
                        {
                            j++;
                        }

                        // The first-row wins and losses are passed with every row as the
                        // games-behind reference. Conference and division records are passed as
                        // zeros in a classic table. diffMatchs10, the last ten matches, stays null
                        // for a team with no matches, or holds the previous team's list, because
                        // it is only reassigned when diffMatchs is non-empty.
                        ListTeamStandings lecl = new ListTeamStandings(
                            _championnat,
                            LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(equipeId),
                            _championnat.ChampionnatPays,
                            _championnat.TypeCompetition,
                            classement,
                            couleur,
                            j2,
                            victoiresMaxGB,
                            defaitesMaxGB,
                            0,0,
                            homeWin,
                            homeLOE,
                            awayLOE,
                            awayWin,
                            serieResultat,
                            serie,
                            chance_home_away,
                            chance_last10,
                            0,
                            0,
                            equipeNonRelegable,
                            diffMatchs10,
                            false
                            );

                        //Rows
                        AddRow(lecl);
                        // Appended right after the grid row, so _Data[n] and grid row n describe
                        // the same team.
                        _Data.Add(lecl);

                        i++;
                    }
                }

                //Cacher la colonne des informations supplémentaires si vide
                CacherInformationsSupplementaires(j);
                // Column 0 is the position column, so the initial order is the ranking order,
                // whatever order the rows were added in.
                dataGrid1.SetSorting(0, SortType.Ascending);
                                
                // The legend is drawn only after every row has been processed, because it depends
                // on the final promotion and relegation counts gathered during the loop.
                AfficherLaLegendeDesCouleursDeLigne();

                // This runs last, because it reads _Data.Count to decide whether a table of more
                // than 40 rows forces the name filter open.
                InitializeFilters();
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " >  " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion

    #region TABLEAU POULES
    /// <summary>
    /// Remplir le tableau phase de poules
    /// </summary>
    private void RemplirPoules()
    {
        try
        {
            using (new WaitCursor())
            {
                ResetLegendeCouleursDesLignes();

                // A group phase shows the group selector and hides the conference picker. This is
                // the reverse of the conference setup.
                button_groupe_sr.gameObject.SetActive(true);
                bouton_choix_conference.gameObject.SetActive(false);

                short saison = LibSVC.Calculs.GetAnneeDebut();

                // The cast assumes the rules return a PhaseClassement for a group phase. Any other
                // type throws InvalidCastException, which is logged, and the selector stays
                // unbuilt.
                PhaseClassement phase_classement = (PhaseClassement)_championnat.Regles.RechercherPhaseDepuisIndex(_phase.Ordre);
                int groupeDepart = phase_classement.NumeroDepartGroupes;

                // For international competitions past the group type, the number of groups and the
                // teams per group come from the stored standings instead of the phase rules, and
                // these values are written back onto the phase object.
                if (_championnat is CompetitionInternationale && ((CompetitionInternationale)_championnat).Type > TypesPhaseCompetition.COMPETITION_INTERNATIONALE_GROUPE)
                {
                    // The phase_classement object is modified in place, so these stored-standings
                    // counts replace the rule values for every later reader of the same phase
                    // object.
                    phase_classement.NombreGroupes = LibSVC.Classements.Classements_SVC.RechercherLeNombreDeGroupesDeLaCompetition(_championnat.Id, _phase.Id, saison);
                    phase_classement.NombreEquipesParGroupe = (byte)LibSVC.Classements.Classements_SVC.RechercherLesClassementsPoules(phase_classement.IdCompetition, saison, phase_classement.NumeroDepartGroupes, _phase.Id).Count;
                }

                List<ComboBox.OptionData> itemsCombobox = new List<ComboBox.OptionData>();
                string[] noms_groupes = new string[phase_classement.NombreGroupes];
                // The loop runs from the starting group number over NombreGroupes groups, and item
                // tags are offsets from the start. For example, a start of 3 and 2 groups gives
                // groups 3 and 4 with tags 0 and 1. Only the first item is preselected.
                for (int i = groupeDepart; i < groupeDepart + phase_classement.NombreGroupes; i++)
                {
                    string nom = Phases_SVC.RechercherLeNomDuGroupe(i, phase_classement);
                    noms_groupes[i - groupeDepart] = nom;

                    itemsCombobox.Add(new ComboBox.OptionData(nom, null, i - groupeDepart, null) { isSelected = ((i - groupeDepart) == 0) });
                }

                // Resets the stored group to the first group number; the grid itself is filled
                // when the combobox selection change calls RemplirLeTableauPhaseDePoules.
                _groupe_sr = groupeDepart;
                // The selector is filled here. The grid rows come later, from the
                // selection-changed callback, not from this method.
                button_groupe_sr.AddItems(itemsCombobox);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " >  " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Remplir le tableau des poules
    /// </summary>
    private void RemplirLeTableauPhaseDePoules()
    {
        try
        {
            // The same PhaseClassement cast as in RemplirPoules. The phase's starting group number
            // is needed to turn the selector index into a real group number.
            PhaseClassement phase_classement = (PhaseClassement)_championnat.Regles.RechercherPhaseDepuisIndex(_phase.Ordre);
            short saison = LibSVC.Calculs.GetAnneeDebut();

            // The combobox index is zero-based and its tags are offsets, so the real group number
            // adds the phase's starting group number: index 1 with start 3 gives group 4.
            _groupe_sr = button_groupe_sr.SelectedIndex + phase_classement.NumeroDepartGroupes;

            // A group number of 0 or less skips the whole fill. The grid then keeps its previous
            // rows and title.
            if (_groupe_sr > 0)
            {
                textBlock1.Text = (Localisation.GetStringFromResources("ONGLET_CLASSEMENT") + " " +
                    Phases_SVC.RechercherLeNomDuGroupe(_groupe_sr, phase_classement)).ToUpper();

                // The group number is narrowed to a byte for the service call, so a group number
                // above 255 would wrap around.
                List<ClassementPoule> classements = LibSVC.Classements.Classements_SVC.RechercherLesClassementsPoules(_championnat.Id, saison, (byte)_groupe_sr,_phase.Id);
                dataGrid1.ClearRows();
                // The reset happens here rather than at the start, because the phase lookup and
                // title above do not depend on the counters. It still runs before any row is
                // coloured.
                ResetLegendeCouleursDesLignes();
                _Data = new List<ListTeamStandings>();
                int i = 0;

                int victoiresMaxGB = 0;
                int defaitesMaxGB = 0;


                int j = 0;
                if (classements.Count > 0)
                {
                    List<TupleGameAndResult> matchs = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchSelonCompetition(classements[0].IdCompetition, classements[0].IdPhase, 0);
                    Dictionary<int, int[]> equipesParConference = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesEquipesParConference(classements[0].IdCompetition);
                    List<TupleGameAndResult> diffMatchs = null;
                    List<TupleGameAndResult> diffMatchs10 = null;
                    foreach (ClassementPoule classement in classements)
                    {
                        int j2 = i + 1;
                        int equipeId = classement.IdEquipe;
                        int points = classement.Points;
                        int victoires = classement.Victoires;
                        int defaites = classement.Defaites;

                        if (i == 0)
                        {
                            defaitesMaxGB = defaites;
                            victoiresMaxGB = victoires;
                        }

                        int homeWin = 0;
                        int awayLOE = 0;
                        int homeLOE = 0;
                        int awayWin = 0;
                        int serie = 0;
                        int serieResultat = 0;
                        double chance_home_away = 0;
                        double chance_last10 = 0;

                        diffMatchs = matchs.Where(u => u.Item1.EquipeAway == classement.IdEquipe || u.Item1.EquipeHome == classement.IdEquipe).ToList();
                        homeWin = diffMatchs.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway).Count();
                        awayLOE = diffMatchs.Where(u => u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreHome < u.Item2.ScoreAway).Count();

                        homeLOE = diffMatchs.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome < u.Item2.ScoreAway).Count();
                        awayWin = diffMatchs.Where(u => u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway).Count();

                        if (diffMatchs.Count > 0)
                        {
                            chance_home_away = diffMatchs.Where(u => u.Item1.EquipeHome == classement.IdEquipe).Sum(u => u.Item2.ScoreHome) + diffMatchs.Where(u => u.Item1.EquipeAway == classement.IdEquipe).Sum(u => u.Item2.ScoreAway);
                            chance_last10 = diffMatchs.Where(u => u.Item1.EquipeHome == classement.IdEquipe).Sum(u => u.Item2.ScoreAway) + diffMatchs.Where(u => u.Item1.EquipeAway == classement.IdEquipe).Sum(u => u.Item2.ScoreHome);

                            chance_home_away /= diffMatchs.Count;
                            chance_last10 /= diffMatchs.Count;

                            chance_home_away = Math.Round(chance_home_away, 1);
                            chance_last10 = Math.Round(chance_last10, 1);

                            diffMatchs10 = diffMatchs.OrderByDescending(u => u.Item1.DateDuMatch).Take(10).ToList();
                            serieResultat = diffMatchs10.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway || u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreAway > u.Item2.ScoreHome).Count();
                            serie = diffMatchs10.Count - serieResultat - diffMatchs10.Where(u => u.Item2.ScoreHome == u.Item2.ScoreAway).Count();
                        }

                        Color couleur = Color.clear;
                        #region PROMOTION RELEGATION
                        // Unlike the classic table, the team's group is passed to the promotion
                        // and relegation rules, so these decisions can differ from one group to
                        // another.
                        if (_championnat.Regles.EstCeQueCettePositionEstPromue
                            (_phase.Ordre, classements.Count, classement.Position, classement.Groupe, 0))
                        {
                            couleur = _couleurPromotion;
                            _nombrePromotions++;
                        }
                        else if (_championnat.Regles.EstCeQueCettePositionEstReleguee
                            (_phase.Ordre, classements.Count, classement.Position, classement.Groupe, 0))
                        {
                            couleur = _couleurRelegation;
                            _nombreRelegations++;
                        }
                        #endregion

                        //Liste des équipes spéciales
                        CompetitionEquipeNonRelegable equipeNonRelegable = _championnat.Regles.RechercherEquipeQuiNePeutPasDescendreOuMonter(equipeId);

                        if (equipeNonRelegable != null)
                        {
                            j++;
                        }

                        ListTeamStandings lecl = new ListTeamStandings(
                            _championnat,
                            LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(equipeId),
                            _championnat.ChampionnatPays,
                            _championnat.TypeCompetition,
                            classement,
                            couleur,
                            j2,
                            victoiresMaxGB,
                            defaitesMaxGB,
                            0,0,
                            homeWin,
                            homeLOE,
                            awayLOE,
                            awayWin,
                            serieResultat,
                            serie,
                            chance_home_away,
                            chance_last10,
                            0,
                            0,
                            equipeNonRelegable,
                            diffMatchs10,
                            false
                            );

                        //Rows
                        AddRow(lecl);
                        _Data.Add(lecl);

                        i++;
                    }                    
                }

                CacherInformationsSupplementaires(j);

                AfficherLaLegendeDesCouleursDeLigne();

                // As in the classic table, the initial sort is on the position column, and the
                // filter check runs only after _Data is complete.
                dataGrid1.SetSorting(0, SortType.Ascending);

                
                InitializeFilters();
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion

    #region TABLEAU CONFERENCE
    /// <summary>
    /// Remplir le tableau des conférences
    /// </summary>
    private void RemplirConferences()
    {
        try
        {
            // The group and conference setups are mutually exclusive. This method shows the
            // conference picker and hides the group selector.
            short saison = LibSVC.Calculs.GetAnneeDebut();
            button_groupe_sr.gameObject.SetActive(false);
            bouton_choix_conference.gameObject.SetActive(true);

            List<ConferenceChampionnat> conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_championnat.Id);
            // Falls back to the first conference when the stored one does not belong to this
            // competition, unless a division of this competition is stored. conferences[0] assumes
            // the competition has at least one conference.
            if (_conference == 0 || conferences.Where(u => u.Id == _conference).Count() == 0)
            {
                // The stored conference is replaced only when no division is stored, or when the
                // stored division belongs to another competition. If a valid division of this
                // competition is stored, _conference is left as it is, even if it is 0, so the
                // division view can be restored.
                if (_division == 0 || CompetitionsClubs_SVC.RechercherDivisionParId(_division).IdCompetition != _championnat.Id)
                {
                    //se baser sur la conférence en premier
                    _conference = conferences[0].Id;
                }
            }

            //Options par défaut
            if (_conference <= 0 && _division <= 0)
            {
                // This second default catches the case where neither id is positive after the
                // check above, for example a conference and a division both stored as 0.
                _conference = conferences[0].Id;
            }

            //Remplir le menu contextuel.
            RemplirContextMenuConferences();

            // The legend uses the counters as they stand. The conference and division fills never
            // increment them, so the legend only shows lines left over from counters not yet
            // reset.
            AfficherLaLegendeDesCouleursDeLigne();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RemplirConferencesConference()
    {
        try
        {
            using (new WaitCursor())
            {
                ResetLegendeCouleursDesLignes();

                // NCAA tables are drawn by RemplirConferencesConferenceNCAA instead. This branch
                // always returns, so none of the generic conference code below runs for NCAA.
                if (_championnat.Id == ID_COMPETITION_NCAA)
                {
                    // On first entry neither radio is checked; checking one is expected to raise
                    // its Checked handler, which calls back into this method and reaches the else
                    // branch. The return below avoids filling the grid twice.
                    if (radio_sr_classement_conference.IsChecked == false && radio_sr_classement_global.IsChecked == false)
                    {
                        int _jourActuel = LibSVC.Calendriers.Calendrier_SVC.RechercherJourneeActuelleDUnChampionnat(_championnat.Id, Partie_Memoire.DateActuelle, _phase.Id);
                        // Same matchday-12 threshold as in AfficherLesSpecificitesDeLaCompetition:
                        // early in the season the overall ranking is the default.
                        if (_jourActuel <= 12)
                            radio_sr_classement_global.IsChecked = true;
                        else
                            radio_sr_classement_conference.IsChecked = true;
                    }
                    else
                    {
                        RemplirConferencesConferenceNCAA();
                    }

                    return;
                }


                // The conference is looked up by the static id. If the lookup returns null,
                // reading its name throws, the exception is logged, and no rows are added.
                ConferenceChampionnat conference = CompetitionsClubs_SVC.RechercherConferenceParId(_conference);
                textBlock1.Text = (Localisation.GetStringFromResources("ONGLET_CLASSEMENT") + " " + conference.Nom).ToUpper();

                // Standings are requested already ordered by position within the conference, so
                // the first row, which sets the games-behind reference, is the conference leader.
                List<ClassementConference> classements = LibSVC.Classements.Classements_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(_championnat.Id, LibSVC.Calculs.GetAnneeDebut(), _conference,_phase.Id);

                dataGrid1.ClearRows();

                _Data = new List<ListTeamStandings>();

                int i = 0;
                int victoiresMaxGB = 0;
                int defaitesMaxGB = 0;

                int j = 0;
                if (classements.Count > 0)
                {
                    List<TupleGameAndResult> matchs = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchSelonCompetition(classements[0].IdCompetition, classements[0].IdPhase, 0);
                    Dictionary<int, int[]> equipesParConference = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesEquipesParConference(classements[0].IdCompetition);
                    List<TupleGameAndResult> diffMatchs = null;
                    List<TupleGameAndResult> diffMatchs10 = null;
                    List<TupleGameAndResult> diffMatchsConf = null;
                    foreach (ClassementConference classement in classements)
                    {
                        int j2 = i + 1;
                        int equipeId = classement.IdEquipe;
                        int victoires = classement.Victoires;
                        int defaites = classement.Defaites;

                        if (i == 0)
                        {
                            victoiresMaxGB = victoires;
                            defaitesMaxGB = defaites;
                        }
                        // Two-element records: index 0 holds wins and index 1 holds losses,
                        // against conference and division opponents respectively. They stay 0-0
                        // when the team has no conference or division entry in the dictionary.
                        int[] confStats = new int[2];
                        int[] divisionStats = new int[2];
                        //Stats Conf
                        int homeWin = 0;
                        int awayLOE = 0;
                        int homeLOE = 0;
                        int awayWin = 0;
                        int serie = 0;
                        int serieResultat = 0;
                        double chance_home_away = 0;
                        double chance_last10 = 0;

                        // Here diffMatchs10 holds all of the team's matches and diffMatchs holds
                        // the latest ten, the reverse of the naming used in the classic and group
                        // tables.
                        diffMatchs10 = matchs.Where(u => u.Item1.EquipeAway == classement.IdEquipe || u.Item1.EquipeHome == classement.IdEquipe).ToList();
                        homeWin = diffMatchs10.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway).Count();
                        awayLOE = diffMatchs10.Where(u => u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreHome < u.Item2.ScoreAway).Count();

                        homeLOE = diffMatchs10.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome < u.Item2.ScoreAway).Count();
                        awayWin = diffMatchs10.Where(u => u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway).Count();

                        if (diffMatchs10.Count > 0)
                        {
                            chance_home_away = diffMatchs10.Where(u => u.Item1.EquipeHome == classement.IdEquipe).Sum(u => u.Item2.ScoreHome) + diffMatchs10.Where(u => u.Item1.EquipeAway == classement.IdEquipe).Sum(u => u.Item2.ScoreAway);
                            chance_last10 = diffMatchs10.Where(u => u.Item1.EquipeHome == classement.IdEquipe).Sum(u => u.Item2.ScoreAway) + diffMatchs10.Where(u => u.Item1.EquipeAway == classement.IdEquipe).Sum(u => u.Item2.ScoreHome);

                            chance_home_away /= diffMatchs10.Count;
                            chance_last10 /= diffMatchs10.Count;

                            chance_home_away = Math.Round(chance_home_away, 1);
                            chance_last10 = Math.Round(chance_last10, 1);

                            diffMatchs = diffMatchs10.OrderByDescending(u => u.Item1.DateDuMatch).Take(10).ToList();
                            serieResultat = diffMatchs.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway || u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreAway > u.Item2.ScoreHome).Count();
                            serie = diffMatchs.Count - serieResultat - diffMatchs.Where(u => u.Item2.ScoreHome == u.Item2.ScoreAway).Count();
                        }

                        ///Stats Conf
                        if (equipesParConference.ContainsKey(classement.IdEquipe) && equipesParConference[classement.IdEquipe][0] > 0)
                        {
                            int notreConference = equipesParConference[classement.IdEquipe][0];
                            // Only matches against opponents from the same conference are counted;
                            // an opponent missing from the dictionary is excluded.
                            diffMatchsConf = diffMatchs10.Where(u =>
                                (u.Item1.EquipeAway == classement.IdEquipe && equipesParConference.ContainsKey(u.Item1.EquipeHome) && equipesParConference[u.Item1.EquipeHome][0] == notreConference ||
                                u.Item1.EquipeHome == classement.IdEquipe && equipesParConference.ContainsKey(u.Item1.EquipeAway) && equipesParConference[u.Item1.EquipeAway][0] == notreConference)       
                                ).ToList();

                            confStats[0] = diffMatchsConf.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway || u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreAway > u.Item2.ScoreHome).Count();
                            // Losses are games minus wins minus draws, so draws count in neither
                            // column.
                            confStats[1] = diffMatchsConf.Count - confStats[0] - diffMatchsConf.Where(u => u.Item2.ScoreHome == u.Item2.ScoreAway).Count();
                        }

                        ///Stats Division
                        if (equipesParConference.ContainsKey(classement.IdEquipe) && equipesParConference[classement.IdEquipe][1] > 0)
                        {
                            // The same filter as the conference record, but it matches element 1
                            // of the dictionary array instead of element 0. For example, a team
                            // mapped to {4, 9} counts only matches against opponents whose second
                            // element is also 9. diffMatchsConf is reused for this list.
                            int notreDivision = equipesParConference[classement.IdEquipe][1];
                            diffMatchsConf = diffMatchs10.Where(u =>
                                (u.Item1.EquipeAway == classement.IdEquipe && equipesParConference.ContainsKey(u.Item1.EquipeHome) && equipesParConference[u.Item1.EquipeHome][1] == notreDivision ||
                                u.Item1.EquipeHome == classement.IdEquipe && equipesParConference.ContainsKey(u.Item1.EquipeAway) && equipesParConference[u.Item1.EquipeAway][1] == notreDivision)
                                ).ToList();

                            divisionStats[0] = diffMatchsConf.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway || u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreAway > u.Item2.ScoreHome).Count();
                            divisionStats[1] = diffMatchsConf.Count - divisionStats[0] - diffMatchsConf.Where(u => u.Item2.ScoreHome == u.Item2.ScoreAway).Count();
                        }

                        // Conference tables do not check promotion or relegation. Every row keeps
                        // the clear colour, and the legend counters are left unchanged.
                        Color couleur = Color.clear;

                        //Liste des équipes spéciales
                        CompetitionEquipeNonRelegable equipeNonRelegable = _championnat.Regles.RechercherEquipeQuiNePeutPasDescendreOuMonter(equipeId);

                        if (equipeNonRelegable != null)
                        {
                            j++;
                        }

                        ListTeamStandings lecl = null;
                        // Non-NCAA conference rows use the base row type. NCAA never reaches this
                        // method, because of the early return above, so the else branch is only a
                        // fallback.
                        if (_championnat.Id != ID_COMPETITION_NCAA)
                        {
                            lecl = new ListTeamStandings(
                                _championnat,
                                LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(equipeId),
                                _championnat.ChampionnatPays,
                                _championnat.TypeCompetition,
                                classement,
                                couleur,
                                j2,
                                victoiresMaxGB,
                                defaitesMaxGB,
                                confStats[0],
                                confStats[1],
                                homeWin,
                                homeLOE,
                                awayLOE,
                                awayWin,
                                serieResultat,
                                serie,
                                chance_home_away,
                                chance_last10,
                                divisionStats[0],
                                divisionStats[1],
                                equipeNonRelegable,
                                diffMatchs,
                                false
                                );
                        }
                        else
                        {
                            // NCAA rows use ListTeamStandingsNCAA, whose parameter order differs:
                            // division stats come before the home and away figures.
                            lecl = new ListTeamStandingsNCAA(                            
                                _championnat,
                                LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(equipeId),
                                _championnat.ChampionnatPays,
                                _championnat.TypeCompetition,
                                classement,
                                couleur,
                                j2,
                                victoiresMaxGB,
                                defaitesMaxGB,
                                confStats[0],
                                confStats[1],
                                divisionStats[0],
                                divisionStats[1],
                                homeWin,
                                homeLOE,
                                awayLOE,
                                awayWin,
                                serieResultat,
                                serie,
                                chance_home_away,
                                chance_last10,
                                equipeNonRelegable,
                                diffMatchs
                                );
                        }


                        //Rows
                        AddRow(lecl);
                        _Data.Add(lecl);

                        i++;
                    }

                    // These three calls run only when the conference has at least one standing.
                    // With an empty list, the extra-information column, the sort and the filter
                    // keep their previous state.
                    CacherInformationsSupplementaires(j);
                    dataGrid1.SetSorting(0, SortType.Ascending);

                    InitializeFilters();
                }


            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Remplir les conférences division
    /// </summary>
    private void RemplirConferencesDivision()
    {
        try
        {

            // The division table mirrors the conference table. Only the lookup, the ordering by
            // division position and the final constructor flag differ.
            DivisionChampionnat division = CompetitionsClubs_SVC.RechercherDivisionParId(_division);
            textBlock1.Text = (Localisation.GetStringFromResources("ONGLET_CLASSEMENT") + " " + division.Nom).ToUpper();


            // Ordering by position within the division makes the first row the division leader,
            // which is then the games-behind reference for every team in the division.
            List<ClassementConference> classements = LibSVC.Classements.Classements_SVC.RechercherLesClassementsConferencesOrderByPositionDivAsc(_championnat.Id,
                LibSVC.Calculs.GetAnneeDebut(), _division,_phase.Id);

            dataGrid1.ClearRows();
            _Data = new List<ListTeamStandings>();
            int i = 0;

            int victoiresMaxGB = 0;
            int defaitesMaxGB = 0;

            if (classements.Count > 0)
            {
                List<TupleGameAndResult> matchs = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchSelonCompetition(classements[0].IdCompetition, classements[0].IdPhase, 0);
                Dictionary<int, int[]> equipesParConference = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesEquipesParConference(classements[0].IdCompetition);
                List<TupleGameAndResult> diffMatchs = null;
                List<TupleGameAndResult> diffMatchs10 = null;
                List<TupleGameAndResult> diffMatchsConf = null;

                foreach (ClassementConference classement in classements)
                {
                    int j2 = i + 1;
                    int equipeId = classement.IdEquipe;


                    if (i == 0)
                    {
                        defaitesMaxGB = classement.Defaites;
                        victoiresMaxGB = classement.Victoires;
                    }

                    int[] confStats = new int[2];
                    int[] divisionStats = new int[2];
                    //Stats Conf
                    int homeWin = 0;
                    int awayLOE = 0;
                    int homeLOE = 0;
                    int awayWin = 0;
                    int serie = 0;
                    int serieResultat = 0;
                    double chance_home_away = 0;
                    double chance_last10 = 0;

                    diffMatchs10 = matchs.Where(u => u.Item1.EquipeAway == classement.IdEquipe || u.Item1.EquipeHome == classement.IdEquipe).ToList();
                    homeWin = diffMatchs10.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway).Count();
                    awayLOE = diffMatchs10.Where(u => u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreHome < u.Item2.ScoreAway).Count();

                    homeLOE = diffMatchs10.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome < u.Item2.ScoreAway).Count();
                    awayWin = diffMatchs10.Where(u => u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway).Count();

                    if (diffMatchs10.Count > 0)
                    {
                        chance_home_away = diffMatchs10.Where(u => u.Item1.EquipeHome == classement.IdEquipe).Sum(u => u.Item2.ScoreHome) + diffMatchs10.Where(u => u.Item1.EquipeAway == classement.IdEquipe).Sum(u => u.Item2.ScoreAway);
                        chance_last10 = diffMatchs10.Where(u => u.Item1.EquipeHome == classement.IdEquipe).Sum(u => u.Item2.ScoreAway) + diffMatchs10.Where(u => u.Item1.EquipeAway == classement.IdEquipe).Sum(u => u.Item2.ScoreHome);

                        chance_home_away /= diffMatchs10.Count;
                        chance_last10 /= diffMatchs10.Count;

                        chance_home_away = Math.Round(chance_home_away, 1);
                        chance_last10 = Math.Round(chance_last10, 1);

                        diffMatchs = diffMatchs10.OrderByDescending(u => u.Item1.DateDuMatch).Take(10).ToList();
                        serieResultat = diffMatchs.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway || u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreAway > u.Item2.ScoreHome).Count();
                        serie = diffMatchs.Count - serieResultat - diffMatchs.Where(u => u.Item2.ScoreHome == u.Item2.ScoreAway).Count();
                    }

                    ///Stats Conf
                    if (equipesParConference.ContainsKey(classement.IdEquipe) && equipesParConference[classement.IdEquipe][0] > 0)
                    {
                        int notreConference = equipesParConference[classement.IdEquipe][0];
                        diffMatchsConf = diffMatchs10.Where(u =>
                            (u.Item1.EquipeAway == classement.IdEquipe && equipesParConference.ContainsKey(u.Item1.EquipeHome) && equipesParConference[u.Item1.EquipeHome][0] == notreConference ||
                            u.Item1.EquipeHome == classement.IdEquipe && equipesParConference.ContainsKey(u.Item1.EquipeAway) && equipesParConference[u.Item1.EquipeAway][0] == notreConference)
                            ).ToList();

                        confStats[0] = diffMatchsConf.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway || u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreAway > u.Item2.ScoreHome).Count();
                        confStats[1] = diffMatchsConf.Count - confStats[0] - diffMatchsConf.Where(u => u.Item2.ScoreHome == u.Item2.ScoreAway).Count();
                    }

                    ///Stats Division
                    if (equipesParConference.ContainsKey(classement.IdEquipe) && equipesParConference[classement.IdEquipe][1] > 0)
                    {
                        int notreDivision = equipesParConference[classement.IdEquipe][1];
                        diffMatchsConf = diffMatchs10.Where(u =>
                            (u.Item1.EquipeAway == classement.IdEquipe && equipesParConference.ContainsKey(u.Item1.EquipeHome) && equipesParConference[u.Item1.EquipeHome][1] == notreDivision ||
                            u.Item1.EquipeHome == classement.IdEquipe && equipesParConference.ContainsKey(u.Item1.EquipeAway) && equipesParConference[u.Item1.EquipeAway][1] == notreDivision)
                            ).ToList();

                        divisionStats[0] = diffMatchsConf.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway || u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreAway > u.Item2.ScoreHome).Count();
                        divisionStats[1] = diffMatchsConf.Count - divisionStats[0] - diffMatchsConf.Where(u => u.Item2.ScoreHome == u.Item2.ScoreAway).Count();
                    }

                    Color couleur = Color.clear;

                    // The non-relegable entry is looked up inline instead of being counted in j.
                    // This table passes true as the last constructor argument, where every other
                    // non-NCAA table passes false.
                    ListTeamStandings lecl = new ListTeamStandings(
                        _championnat,
                        LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(equipeId),
                        _championnat.ChampionnatPays,
                        _championnat.TypeCompetition,
                        classement,
                        couleur,
                        j2,
                        victoiresMaxGB,
                        defaitesMaxGB,
                        confStats[0],
                        confStats[1],
                        homeWin,
                        homeLOE,
                        awayLOE,
                        awayWin,
                        serieResultat,
                        serie,
                        chance_home_away,
                        chance_last10,
                        divisionStats[0],
                        divisionStats[1],
                        _championnat.Regles.RechercherEquipeQuiNePeutPasDescendreOuMonter(equipeId),
                        diffMatchs,
                        true
                        );

                    //Rows
                    AddRow(lecl);
                    _Data.Add(lecl);

                    i++;
                }
            }

            // This path does not reset the legend or call CacherInformationsSupplementaires. The
            // legend and the extra-information column therefore keep the state left by the
            // previous fill.
            dataGrid1.SetSorting(0, SortType.Ascending);

            InitializeFilters();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion

    /// <summary>
    /// Add a row
    /// </summary>
    private void AddRow(ListTeamStandings lecl)
    {
        try
        {
            // Cells must be added in exactly the column order declared in Remplir: the grid
            // matches cells to columns by position, so inserting or reordering a cell here without
            // the matching AddColumn shifts every later value into the wrong column.
            RowData row = dataGrid1.AddRow(lecl, lecl.CouleurFond);

            // Cells mirror the columns declared in Remplir, indices 0 to 4 here. The third
            // argument carries the raw number alongside the displayed text.
            row.AddCellText(lecl.Position.ToString(), false, lecl.Position);
            row.AddCellProgression(lecl.Progression,lecl.ProgressionValue );
            row.AddCellImageTeam(lecl.EquipeObjet);
            row.AddCellHyperlink(lecl.EquipeObjet, true);
            row.AddCellText(lecl.Points.ToString(), false, lecl.Points);
            // Indices 5 to 8 are the conference-record cells. They are added for every row, even
            // when those columns are hidden, so the cell count always matches the column count.
            row.AddCellText(lecl.VictoiresConference.ToString(), false, lecl.VictoiresConference);
            row.AddCellText(lecl.DefaitesConference.ToString(), false, lecl.DefaitesConference);
            row.AddCellText(lecl.PourcentageArrondiConference.ToString(), false, lecl.PourcentageArrondiConference);
            row.AddCellText(lecl.PositionConference.ToString(), false, lecl.PositionConference);

            //Dummy
            row.AddCellText(string.Empty);

            // Indices 10 to 16: overall record, percentage, RPI, games behind, and points for and
            // against.
            row.AddCellText(lecl.Victoires.ToString(), false, lecl.Victoires);
            row.AddCellText(lecl.Defaites.ToString(), false, lecl.Defaites);
            row.AddCellText(lecl.PourcentageArrondi.ToString(), false, lecl.PourcentageArrondi);
            row.AddCellText(lecl.RPI.ToString(), false, lecl.RPI);
            row.AddCellText(lecl.GamesBehind.ToString(), false, lecl.GamesBehind);
            row.AddCellText(lecl.Attaque.ToString(), false, lecl.Attaque);
            row.AddCellText(lecl.Defense.ToString(), false, lecl.Defense);
            // Indices 17 to 22 show a record as text but pass a percentage as the value. For
            // example, a home record shown as text is paired with PourcentageHome.
            row.AddCellText(lecl.ResultatConference.ToString(), false, lecl.PourcentageConference);
            row.AddCellText(lecl.ResultatDivision.ToString(), false, lecl.PourcentageDivision);
            row.AddCellText(lecl.ResultatHome.ToString(), false, lecl.PourcentageHome);
            row.AddCellText(lecl.ResultatAway.ToString(), false, lecl.PourcentageAway);
            row.AddCellText(lecl.ResultatLast10.ToString(), false, lecl.PourcentageLast10);
            row.AddCellText(lecl.SerieString.ToString(), false, lecl.Serie);

            // Index 23 holds the recent-games cell, built from the row's LastGames.
            row.AddCellLastGames(lecl.LastGames);

            // Index 24 is a help button only when the row has non-empty extra information.
            // Otherwise an empty text cell keeps the row at exactly 25 cells.
            if (lecl.InformationsSupplementaires != null && lecl.InformationsSupplementaires.Length > 0)
            {
                row.AddCellButtonHelp(lecl.InformationsSupplementaires);
            }
            else
            {
                row.AddCellText(string.Empty);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RemplirConferencesConferenceNCAA()
    {
        try
        {
            Monitoring.DebuterMesureTemps();

            // The title names the selected conference in the conference view and reads all
            // conferences in the overall view. Both views hide the progression column.
            if (radio_sr_classement_conference.IsChecked == true)
            {
                ConferenceChampionnat conference = CompetitionsClubs_SVC.RechercherConferenceParId(_conference);
                textBlock1.Text = (Localisation.GetStringFromResources("ONGLET_CLASSEMENT") + " " + conference.Nom).ToUpper();
                dataGrid1.GetColumnByName("colonne_progression").IsVisible = false;
            }
            else
            {
                textBlock1.Text = Localisation.GetStringFromResources("CLASSEMENT_TOUTES_CONFERENCES").ToUpper();
                dataGrid1.GetColumnByName("colonne_progression").IsVisible = false;
            }

            // RPI values are computed once, over all conferences (conference -1), and cached in
            // the field; switching between the two rankings only re-sorts and filters the cached
            // list.
            if (_classementsConferenceNCAALocal == null)
            {
                List<ClassementConference> classementspasses = LibSVC.Classements.Classements_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc
                    (_championnat.Id, LibSVC.Calculs.GetAnneeDebut(), -1,_phase.Id);

                // The RPI calculation receives the standings of every conference, so each team's
                // value is based on the whole competition, not on its own conference.
                _classementsConferenceNCAALocal = Ncaa_SVC.CalculerLesRPI(classementspasses);
            }

            dataGrid1.ClearRows();
            _Data = new List<ListTeamStandings>();
            int i = 0;
            int victoiresMaxGB = 0;
            int defaitesMaxGB = 0;

            if (radio_sr_classement_conference.IsChecked == true)
            {
                // Conference view sorts by position within the conference; the overall view sorts
                // by RPI, highest first.
                _classementsConferenceNCAALocal = _classementsConferenceNCAALocal.OrderBy(u => u.PositionConference).ToList();
                // The conference-rank column is switched through its game object rather than
                // IsVisible. It is off in the conference view and on in the overall view.
                dataGrid1.GetColumnByName("colonne_rank_ncaa_conference").gameObject.SetActive(false);
                // With no conference selected, the conference of the first team in conference
                // order is used, so the filter below never returns an empty list when data exists.
                if (_conference <= 0 && _classementsConferenceNCAALocal.Count > 0)
                    _conference = _classementsConferenceNCAALocal[0].Conference;

                // The conference view always hides the name filter; the overall view lists every
                // team, so it always shows it.
                VisibilityOfFilters(true);
            }
            else
            {
                _classementsConferenceNCAALocal = _classementsConferenceNCAALocal.OrderByDescending(u => u.Rpi).ToList();
                dataGrid1.GetColumnByName("colonne_rank_ncaa_conference").gameObject.SetActive(true);
                // Forcing the filter on also sets _filtersDisplayed to true, so the
                // InitializeFilters call at the end of this method changes nothing in the overall
                // view.
                VisibilityOfFilters(false, true);
            }
            

            // The conference view keeps only the teams whose Conference matches the stored id. The
            // overall view copies the whole cache in RPI order.
            List<ClassementConference> classements = (radio_sr_classement_conference.IsChecked == true)
                ? _classementsConferenceNCAALocal.Where(u => u.Conference == _conference).ToList<ClassementConference>()
                : _classementsConferenceNCAALocal.ToList<ClassementConference>();

            // It defaults to 0, so the grid scrolls to the first row when the user's team is not
            // in the list.
            int rankTeam = 0;

            if (classements.Count > 0)
            {
                List<TupleGameAndResult> matchs = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchSelonCompetition(classements[0].IdCompetition, classements[0].IdPhase, 0);
                Dictionary<int, int[]> equipesParConference = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesEquipesParConference(classements[0].IdCompetition);
                List<TupleGameAndResult> diffMatchs = null;
                List<TupleGameAndResult> diffMatchs10 = null;


                foreach (ClassementConference classement in classements)
                {
                    int j2 = i + 1;
                    int equipeId = classement.IdEquipe;

                    if (i == 0)
                    {
                        defaitesMaxGB = classement.Defaites;
                        victoiresMaxGB = classement.Victoires;
                    }

                    int[] confStats = new int[2];
                    int homeWin = 0;
                    int awayLOE = 0;
                    int homeLOE = 0;
                    int awayWin = 0;
                    int serie = 0;
                    int serieResultat = 0;
                    double chance_home_away = 0;
                    double chance_last10 = 0;

                    diffMatchs10 = matchs.Where(u => u.Item1.EquipeAway == classement.IdEquipe || u.Item1.EquipeHome == classement.IdEquipe).ToList();
                    homeWin = diffMatchs10.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway).Count();
                    awayLOE = diffMatchs10.Where(u => u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreHome < u.Item2.ScoreAway).Count();

                    homeLOE = diffMatchs10.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome < u.Item2.ScoreAway).Count();
                    awayWin = diffMatchs10.Where(u => u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway).Count();

                    if (diffMatchs10.Count > 0)
                    {
                        chance_home_away = diffMatchs10.Where(u => u.Item1.EquipeHome == classement.IdEquipe).Sum(u => u.Item2.ScoreHome) + diffMatchs10.Where(u => u.Item1.EquipeAway == classement.IdEquipe).Sum(u => u.Item2.ScoreAway);
                        chance_last10 = diffMatchs10.Where(u => u.Item1.EquipeHome == classement.IdEquipe).Sum(u => u.Item2.ScoreAway) + diffMatchs10.Where(u => u.Item1.EquipeAway == classement.IdEquipe).Sum(u => u.Item2.ScoreHome);

                        chance_home_away /= diffMatchs10.Count;
                        chance_last10 /= diffMatchs10.Count;

                        chance_home_away = Math.Round(chance_home_away, 1);
                        chance_last10 = Math.Round(chance_last10, 1);

                        diffMatchs = diffMatchs10.OrderByDescending(u => u.Item1.DateDuMatch).Take(10).ToList();
                        serieResultat = diffMatchs.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway || u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreAway > u.Item2.ScoreHome).Count();
                        serie = diffMatchs.Count - serieResultat - diffMatchs.Where(u => u.Item2.ScoreHome == u.Item2.ScoreAway).Count();
                    }

                    ///Stats Conf
                    if (equipesParConference.ContainsKey(classement.IdEquipe) && equipesParConference[classement.IdEquipe][0] > 0)
                    {
                        int notreConference = equipesParConference[classement.IdEquipe][0];
                        var diffMatchsConf = diffMatchs10.Where(u =>
                            (u.Item1.EquipeAway == classement.IdEquipe && equipesParConference.ContainsKey(u.Item1.EquipeHome) && equipesParConference[u.Item1.EquipeHome][0] == notreConference ||
                            u.Item1.EquipeHome == classement.IdEquipe && equipesParConference.ContainsKey(u.Item1.EquipeAway) && equipesParConference[u.Item1.EquipeAway][0] == notreConference)
                            ).ToList();

                        confStats[0] = diffMatchsConf.Where(u => u.Item1.EquipeHome == classement.IdEquipe && u.Item2.ScoreHome > u.Item2.ScoreAway || u.Item1.EquipeAway == classement.IdEquipe && u.Item2.ScoreAway > u.Item2.ScoreHome).Count();
                        confStats[1] = diffMatchsConf.Count - confStats[0] - diffMatchsConf.Where(u => u.Item2.ScoreHome == u.Item2.ScoreAway).Count();
                    }

                    Color couleur = Color.clear;

                    // NCAA rows pass zeros for the division record. Only the conference record is
                    // computed in this method.
                    ListTeamStandings lecl = new ListTeamStandingsNCAA(
                        _championnat,
                        LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(equipeId),
                        _championnat.ChampionnatPays,
                        _championnat.TypeCompetition,
                        classement,
                        couleur,
                        j2,
                        victoiresMaxGB,
                        defaitesMaxGB,
                        confStats[0],
                        confStats[1],
                        0,0,
                        homeWin,
                        homeLOE,
                        awayLOE,
                        awayWin,
                        serieResultat,
                        serie,
                        chance_home_away,
                        chance_last10,
                        _championnat.Regles.RechercherEquipeQuiNePeutPasDescendreOuMonter(equipeId),
                        diffMatchs
                        );

                    //Rows
                    AddRow(lecl);
                    _Data.Add(lecl);

                    //Chercher la position de notre équipe
                    if (lecl.EquipeObjet.IdEquipe == Partie_Memoire.Equipe_id
                        || lecl.EquipeObjet.IdEquipe == Partie_Memoire.EquipeNationaleId)
                    {
                        rankTeam = i;
                    }

                    i++;
                }
            }

            //Scroll to select our team
            if (_Data.Count > rankTeam)
            {
                dataGrid1.ScrollToElement(_Data[rankTeam]);
            }

            dataGrid1.SetSorting(0, SortType.Ascending);

            // In the conference view the filter was just forced hidden, so a conference of more
            // than 40 teams gets it shown again here.
            InitializeFilters();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Changer le groupe affiché
    /// </summary>
    public void button_groupe_sr_SelectionChanged(ComboBox cb, ComboBox.OptionData newItem)
    {
        // The selector's change event drives the group fill. Any change of the selected group
        // redraws the grid for the newly selected group.
        RemplirLeTableauPhaseDePoules();
    }


    /// <summary>
    /// With the default argument, a call with no value hides the group selector, and passing false
    /// shows it again.
    /// </summary>
    public void CacherBoutonGroupes(bool valeur = true)
    {
        if (valeur)
        {
            button_groupe_sr.gameObject.SetActive(false);
        }
        else
        {
            button_groupe_sr.gameObject.SetActive(true);
        }
    }

    #region LEGENDE COULEURS LIGNES
    /// <summary>
    /// Clears the legend and the promotion and relegation counters; must run before rows are
    /// coloured, or the counts carry over from the previous table.
    /// </summary>
    private void ResetLegendeCouleursDesLignes()
    {
        // All legend entries created by AddLegend are children of this stack, so clearing its
        // children removes the previous legend before new entries are added.
        GameController.This.Prefabs.ClearChildren(stackpanel_informations_supplementaires);
        _nombrePromotions = 0;
        _nombreRelegations = 0;
    }

    /// <summary>
    /// Afficher la légende des couleurs des lignes.
    /// </summary>
    private void AfficherLaLegendeDesCouleursDeLigne()
    {
        try
        {
            // Counts how many legend lines are drawn, 0 to 2. It decides the relegation line's
            // indent and the stack's top margin.
            int promo_releg = 0;
            if (_nombrePromotions > 0)
            {
                promo_releg++;
                // Promotion rules are grouped by target competition, so the legend gets one link
                // per distinct destination. For example, three promoted places leading to two
                // competitions give two links.
                var promotions = _championnat.Regles.RechercherPromotions()
                    .GroupBy(u => new { u.IdCompetition })
                    .Select(u => new { Infos = u.Key, Liste = u.ToList() }).ToList();

                // The plural key is chosen from the number of promoted rows in this table, not
                // from the number of destination competitions.
                string legend_promo = Localisation.GetStringFromResources((_nombrePromotions > 1) ? "PHASE_EQUIPES_PROMUES_PLURIEL" : "PHASE_EQUIPE_PROMUE_SINGULIER");

                if(promotions.Count > 1)
                {
                    // With several target competitions, the single "#c1" placeholder expands to
                    // "#c1, #c2, #c3"; each is then bound to one competition in group order.
                    string hyperlinks = "#c1";
                    for(int i=1;i< promotions.Count; i++)
                    {
                        hyperlinks += ", #c" + (i + 1);
                    }

                    legend_promo = legend_promo.Replace("#c1", hyperlinks);
                }

                List<AffichageDesHyperlinks> hyperlinks_promotions = new List<AffichageDesHyperlinks>();
                for(int i = 0; i < promotions.Count; i++)
                {
                    // The first rule of each group stands for the whole group when looking up the
                    // linked competition, and each placeholder is numbered in group order.
                    AffichageDesHyperlinks.AjouterUneCompetition("#c" + (i + 1), MonteesDescentes_SVC.RechercherLaCompetitionAssociee(_championnat, promotions[i].Liste[0]), ref hyperlinks_promotions, false);
                }


                // The promotion line is always first, so it gets no left indent.
                AddLegend(_couleurPromotion, legend_promo, hyperlinks_promotions, 0);
            }

            if (_nombreRelegations > 0)
            {
                promo_releg++;
                // Relegations are grouped by the competition the teams move to. A target id of 0
                // marks a relegation with no destination competition.
                var relegations = _championnat.Regles.RechercherRelegations()
                    .GroupBy(u => new { u.IdCompetitionFuture })
                    .Select(u => new { Infos = u.Key, Liste = u.ToList() }).ToList();

                string legend_releg = string.Empty;
                List<AffichageDesHyperlinks> hyperlinks_relegations = new List<AffichageDesHyperlinks>();
                // When no relegation leads to another competition (every target id is 0), a text
                // without links is used.
                if (relegations.Where(u=>u.Infos.IdCompetitionFuture != 0).Count() == 0)
                {
                    legend_releg = Localisation.GetStringFromResources((_nombreRelegations > 1) ? "PHASE_EQUIPES_RELEGUEES_0_PLURIEL" : "PHASE_EQUIPES_RELEGUEES_0_SINGULIER");
                }
                else
                {
                    legend_releg = Localisation.GetStringFromResources((_nombreRelegations > 1) ? "PHASE_EQUIPES_RELEGUEES_PLURIEL" : "PHASE_EQUIPE_RELEGUEE_SINGULIER");

                    if(relegations.Count > 1)
                    {
                        string hyperlinks = "#c1";
                        for (int i = 1; i < relegations.Count; i++)
                        {
                            hyperlinks += ", #c" + (i + 1);
                        }

                        legend_releg = legend_releg.Replace("#c1", hyperlinks);
                    }

                    for (int i = 0; i < relegations.Count; i++)
                    {
                        Competition competition = MonteesDescentes_SVC.RechercherLaCompetitionAssociee(_championnat, relegations[i].Liste[0]);
                        // Relegations whose associated competition is not found get no link.
                        if(competition!=null)
                            AffichageDesHyperlinks.AjouterUneCompetition("#c" + (i + 1), competition, ref hyperlinks_relegations, false);
                    }
                }

                // The relegation legend is indented only when a promotion legend precedes it.
                AddLegend(_couleurRelegation, legend_releg, hyperlinks_relegations, ((promo_releg>1)?GameController.This.StylesResources.ValeurMargin:0));
            }

            // The stack's top margin is only added when at least one legend line was drawn, so an
            // empty legend takes no extra space.
            Assets.Scripts.UIElements.GridElement stack = stackpanel_informations_supplementaires.GetComponent<Assets.Scripts.UIElements.GridElement>();

            if (promo_releg > 0)
                stack.margin = MarginTypes.MarginTopText;
            else
                stack.margin = MarginTypes.Default;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #region METHODES FORMATAGE
    /// <summary>
    /// Builds one legend line: a square in the given colour followed by the linked text. margin is
    /// the left padding of the line.
    /// </summary>
    private void AddLegend(Color color, string txt, List<AffichageDesHyperlinks> liste, float margin)
    {
        // The text element comes from the shared object pool rather than being instantiated.
        // ClearChildren on the legend stack is what gets rid of these lines again.
        ExtendedTextController xaml_hyperlink = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
        RectTransform rect_header = xaml_hyperlink.transform as RectTransform;
        // Anchors and pivot sit at the left middle with zero offsets, so the text aligns to the
        // left edge, vertically centred within the layout row.
        rect_header.anchorMin = new Vector2(0f, 0.5f);
        rect_header.anchorMax = new Vector2(0f, 0.5f);
        rect_header.pivot = new Vector2(0f, 0.5f);
        rect_header.offsetMin = new Vector2(0f, 0f);
        rect_header.offsetMax = new Vector2(0f, 0f);
        xaml_hyperlink.GetXamlHyperlink(txt, liste);

        // The coloured square and the text are placed side by side under a new horizontal layout
        // parent, which is attached to the legend stack.
        GameObject gameObject_legend = new GameObject();
        Image color_image_legend = gameObject_legend.AddComponent<Image>();
        color_image_legend.color = color;

        // Preferred width and height both use the margin value, so the coloured marker is a square
        // as large as the standard margin.
        LayoutElement size = gameObject_legend.AddComponent<LayoutElement>();
        size.preferredHeight = GameController.This.StylesResources.ValeurMargin;
        size.preferredWidth = GameController.This.StylesResources.ValeurMargin;

        ContentSizeFitter sizeFitter = gameObject_legend.AddComponent<ContentSizeFitter>();
        sizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        sizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        GameObject parent = new GameObject();
        HorizontalLayoutGroup layout = parent.AddComponent<HorizontalLayoutGroup>();
        layout.spacing = GameController.This.StylesResources.ValeurMarginMin;
        // Convert.ToInt32 rounds the float margin to the nearest integer, with halves going to the
        // even integer, because the layout padding only accepts whole pixels.
        layout.padding.left = Convert.ToInt32(margin);

        gameObject_legend.transform.SetParent(parent.transform, false);
        xaml_hyperlink.transform.SetParent(parent.transform, false);
        // The row is attached without keeping world position, so it takes its place from the
        // legend stack's layout.
        parent.transform.SetParent(stackpanel_informations_supplementaires.transform, false);

    }
    #endregion
    #endregion

    /// <summary>
    /// Called with the count of teams that have a non-relegable entry. Any count above zero shows
    /// the extra-information column for the whole table, and zero hides it.
    /// </summary>
    private void CacherInformationsSupplementaires(int nombre_infos_supplementaires)
    {
        if(nombre_infos_supplementaires>0)
        {
            dataGrid1.GetColumnByName("colonne_informations_supplementaires").IsVisible = true;
        }
        else
        {
            dataGrid1.GetColumnByName("colonne_informations_supplementaires").IsVisible = false;
        }
    }

    /// <summary>
    /// Only the team-name column reacts to resolution changes. Its minimum width comes from the
    /// shared helper for club hyperlink columns, based on the new width.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        dataGrid1.GetColumnByName("colonne_nom").MinWidth = UtilsUI.GetMinWidthForHyperlinkColumn(Links_CONSTANTES.TYPE_HYPERLINK.CLUB,width);
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
