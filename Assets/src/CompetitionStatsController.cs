/*
 * Builds a competition statistics page with two sortable grids, one row per player and one per
 * team, computed from the non-friendly stat lines of one competition's finished matches.
 * Update(id, refresh) stores the competition id, loads the competition and rebuilds the player
 * columns. Remplir then loads matches and stat lines, creates one checkbox per phase and runs
 * RemplirTableaux, which sums the stat lines into per-player and per-team figures and writes them
 * into the grids. The phase, home/away and win/loss filters only change shared fields that
 * RemplirTableaux reads, and the grids are refilled when the filter panel closes after a change.
 * GetState and RemplirBack save and restore the filters, the chosen grid and each grid's layout
 * through string keys that must match in both methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LibBDD;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using Assets.Scripts.UIElements;
using LibCONSTANTES;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using LibCONSTANTES.Competitions;

public class CompetitionStatsController : MonoBehaviour, IPageBPM, IPageCompetition
{
    /// <summary>
    /// Id of the shown competition, set only by Update(int, bool). InitialiserDataEtFiltres and
    /// AddAPhaseCheckbox both query with it, so it must be set before Remplir or RemplirBack runs.
    /// </summary>
    private                 int                             _idCompetition              = 0;
    //true si des filtres sont modifiés donc le tableau de résultat doit être mis à jour
    private                 bool                            _shouldWeRefreshDatagrid    = false;
    //Le championnat actuel
    private                 Competition                     _championnat;
    //La liste de toutes les stats des joueurs. On utilisera cette liste pour filtrer cette liste.
    private                 List<StatistiquesJoueur>        _listeStatsJoueurs;
    //La liste de tous les matchs de la compétition.
    private                 List<TupleGameAndResult>        _listeMatchs;
    /// <summary>
    /// Phase id to ticked state, with one entry per distinct IdPhase in _listeStatsJoueurs.
    /// InitialiserDataEtFiltres rebuilds it, rect_Checked updates it and RefreshNotifications
    /// counts its true values. RemplirTableaux reads it through the indexer for every found match,
    /// so each such match's phase is expected to have an entry.
    /// </summary>
    private                 Dictionary<int, bool>           _phasesAjouteesJoueurs;   

    /// <summary>
    /// Copy of the in-game current date, taken each time InitialiserDataEtFiltres reloads the data.
    /// </summary>
    private                 DateTime                        _dateRafraichissement;

    /// <summary>
    /// Team grid. Awake builds its columns once, and RemplirTableaux rebuilds its rows on every
    /// fill.
    /// </summary>
    public                  Datagrid                        dataGrid_collective;
    /// <summary>
    /// Player grid. Its first header depends on the competition's Sexe, so its columns are built in
    /// Update(int, bool), after the competition is loaded, rather than in Awake.
    /// </summary>
    public                  Datagrid                        dataGrid_individual;


    /// <summary>
    /// Player rows written by the last RemplirTableaux run, holding only players with more than
    /// zero minutes. VerifierLesDonnees uses this count alone to choose between the error text and
    /// the grids, for both grids.
    /// </summary>
    private                 List<ListStatsAveragePlayer>    _DataIndiv { get; set; }
    /// <summary>
    /// Team rows written by the last RemplirTableaux run, in the order they were added to the team
    /// grid.
    /// </summary>
    private                 List<ListStatsCompetitionTeam>  _DataCollectif { get; set; }

    /// <summary>
    /// VerifierLesDonnees reads only radio_collectif, so the player grid is shown after a fill
    /// whenever that radio is not ticked.
    /// </summary>
    public                  ExtendedCheckbox                        radio_individuel;
    public                  ExtendedCheckbox                        radio_collectif;

    /// <summary>
    /// Shown instead of both grids and the average/overall switch when the last fill produced no
    /// player row.
    /// </summary>
    public                  ExtendedTextController                  textBlock_erreur;

    /// <summary>
    /// Switch between cumulative and average values. Awake registers SetValuesTables as its
    /// callback, so a toggle rewrites the cells in place without refilling the grids.
    /// </summary>
    public                  AverageOrOverallController              averageOrOverall;
    public                  ExtendedButton                          BoutonValider;

    public                  ExtendedTextController                  title_filters;
    /// <summary>
    /// Filter panel, hidden in Awake and opened by filtre_Click. Closing it through CacherFiltres
    /// is what triggers a refill after a filter change.
    /// </summary>
    public                  GameObject                              panel_filters;
    /// <summary>
    /// Holds one checkbox per phase, each on its own row definition added by AddAPhaseCheckbox.
    /// </summary>
    public                  Assets.Scripts.UIElements.ExtendedGrid  grid_competitions;
    /// <summary>
    /// Opens and closes the filter panel. Its Tag holds 0 when the panel is closed and 1 when it is
    /// open, and its badge shows the count computed by RefreshNotifications.
    /// </summary>
    public                  ExtendedButton                          button_filters;

    /// <summary>
    /// Active only when at least one phase checkbox exists.
    /// </summary>
    public                  GameObject                              SeparatorButton;

    /// <summary>
    /// Loss, win, home and away checkboxes. Their handlers (defaite_Checked and the others below)
    /// set the display flags, while RefreshNotifications counts the ticks of the checkboxes
    /// themselves.
    /// </summary>
    public                  ExtendedCheckbox                radio_defaites;
    public                  ExtendedCheckbox                radio_victoires;
    public                  ExtendedCheckbox                radio_dom;
    public                  ExtendedCheckbox                radio_ext;

    /// <summary>
    /// Read by RemplirTableaux: a team's match is counted only when both its side (home or away)
    /// and its outcome (win or not) are enabled.
    /// </summary>
    private                 bool                            displayHomeGames    = true;
    private                 bool                            displayAwayGames    = true;

    /// <summary>
    /// A drawn score is not a win, so it falls under losses. A 70-70 match is counted only when
    /// DisplayLosses is true.
    /// </summary>
    private                 bool                            displayWins         = true;
    private                 bool                            DisplayLosses       = true;

    /// <summary>
    /// Sets up everything that does not depend on a competition: grid controllers, team columns,
    /// the average/overall callback and localized labels. Both grids and the filter panel start
    /// hidden until a fill decides what to show. If an exception is thrown, it is logged and the
    /// remaining steps are skipped.
    /// </summary>
    void Awake()
    {
        try
        {
            // Both grids receive the shared game controller before any column or row is added to
            // them.
            dataGrid_collective.gameController                                                  = GameController.This;
            dataGrid_individual.gameController                                                  = GameController.This;

            // Team columns need no competition data, so they are built here once. Player columns
            // wait for Update(int, bool).
            InitialiserTableauCollectif();

            // A toggle only rewrites cell values through SetValuesTables. It never refills,
            // filters or re-sorts the grids.
            averageOrOverall        .AddACallBackMethod(SetValuesTables);

            radio_individuel.Text                                                               = Localisation.GetStringFromResources("STATLIGUE_INDIV_COMPLET");
            radio_collectif.Text                                                                = Localisation.GetStringFromResources("STATLIGUE_COLLECTIF_COMPLET");
            textBlock_erreur.Text                                                               = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");

            // Both grids stay hidden until VerifierLesDonnees runs after a fill.
            dataGrid_individual.gameObject.SetActive(false);
            dataGrid_collective.gameObject.SetActive(false);

            panel_filters                                                                       .gameObject.SetActive(false);

            BoutonValider.SetText(Localisation.GetStringFromResources("VALIDER"));
            title_filters.SetText(Localisation.GetStringFromResources("LISTE_FILTRE"));
            radio_defaites.Text                                                                 = Localisation.GetStringFromResources("CLASSEMENT_DEF");
            radio_victoires.Text                                                                = Localisation.GetStringFromResources("CLASSEMENT_VIC");
            radio_dom.Text                                                                      = Localisation.GetStringFromResources("EQUIPE_DOMICILE");
            radio_ext.Text                                                                      = Localisation.GetStringFromResources("EQUIPE_EXTERIEUR");
            // The four match filters start ticked like the flags they set, as the page's scene has them; a blank scene leaves them unticked.
            radio_defaites.IsChecked = radio_victoires.IsChecked = radio_dom.IsChecked = radio_ext.IsChecked = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Awake"));
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// Per-frame Unity callback, left empty. The Update(int, bool) method further down is a
    /// separate overload that takes arguments.
    /// </summary>
    void Update()
    {

    }

    /// <summary>
    /// Rebuilds the player grid from scratch: 30 columns (the shortlist button, then 29 headed
    /// columns), followed by the shot and rebound groups. This column order is the cell order in
    /// RemplirTableaux and also the cell indexes in SetValuesTables, so adding or moving a column
    /// means changing all three places. Needs _championnat set, because the first header key is
    /// suffixed with its sex string.
    /// </summary>
    private void InitialiserTableauIndiv()
    {
        try
        {
            // Sex string appended to the player header key, so that label can differ with the
            // competition's sex.
            var sexe                                                                            = Design_SVC.RechercherStringSexe(_championnat.Sexe);
            // Headers for grid columns 1 to 29. Entry n labels column n + 1, because column 0, the
            // shortlist button, is added without a header.
            string[]    nomDesColonnes =
            {
                Localisation.GetStringFromResources("ENTRAINEMENT_JOUEUR"+sexe),
                string.Empty,
                Localisation.GetStringFromResources("LISTE_COLONNE_POSTE"),
                Localisation.GetStringFromResources("LISTE_COLONNE_TAILLE"),
                string.Empty,
                Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"),
                Localisation.GetStringFromResources("CARRIERE_2"),
                Localisation.GetStringFromResources("STATS_5D_ABREV"),
                Localisation.GetStringFromResources("CARRIERE_3"),
                Localisation.GetStringFromResources("STATS_TIRS_REUSSIS_ABREV"),
                Localisation.GetStringFromResources("STATS_TIRS_TENTES_ABREV"),
                "%",
                Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS_ABREV"),
                Localisation.GetStringFromResources("STATS_TIRS_3_TENTES_ABREV"),
                "%",
                Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS_ABREV"),
                Localisation.GetStringFromResources("STATS_TIRS_1_TENTES_ABREV"),
                "%",
                Localisation.GetStringFromResources("LISTE_COLONNE_RDEF"),
                Localisation.GetStringFromResources("LISTE_COLONNE_ROFF"),
                Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS_SHORT"),
                Localisation.GetStringFromResources("CARRIERE_9"),
                Localisation.GetStringFromResources("CARRIERE_8"),
                Localisation.GetStringFromResources("CARRIERE_10"),
                Localisation.GetStringFromResources("CARRIERE_11"),
                Localisation.GetStringFromResources("STAT_COLONNE_12"),
                Localisation.GetStringFromResources("STAT_COLONNE_13"),
                Localisation.GetStringFromResources("STAT_COLONNE_17"),
                Localisation.GetStringFromResources("STAT_COLONNE_18")
            };
            // Tooltips paired index by index with nomDesColonnes, so both arrays must keep the
            // same length and order.
            string[]    toolTipHeaderText =
            {
                Localisation.GetStringFromResources("ENTRAINEMENT_JOUEUR"),
        		Localisation.GetStringFromResources("JOUEUR_DETAIL_LABEL_NATION"),
        		Localisation.GetStringFromResources("LISTE_AFFICHAGE_POSTE"),
        		Localisation.GetStringFromResources("LISTE_AFFICHAGE_TAILLE"),
                string.Empty,
        		Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"),
                Localisation.GetStringFromResources("CARRIERE_T_2"),
                Localisation.GetStringFromResources("STATS_5D"),
                Localisation.GetStringFromResources("CARRIERE_T_3"),
                Localisation.GetStringFromResources("STATS_TIRS_REUSSIS"),
                Localisation.GetStringFromResources("STATS_TIRS_TENTES"),
                Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS"),
                Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS"),
                Localisation.GetStringFromResources("STATS_TIRS_3_TENTES"),
                Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_3_PTS"),
                Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS"),
                Localisation.GetStringFromResources("STATS_TIRS_1_TENTES"),
                Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_LF"),
                Localisation.GetStringFromResources("STATS_REBONDS_DEF"),
                Localisation.GetStringFromResources("STATS_REBONDS_OFF"),
                Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS"),
                Localisation.GetStringFromResources("CARRIERE_T_9"),
                Localisation.GetStringFromResources("CARRIERE_T_8"),
                Localisation.GetStringFromResources("CARRIERE_T_10"),
                Localisation.GetStringFromResources("CARRIERE_T_11"),
                Localisation.GetStringFromResources("STATS_FAUTES"),
                Localisation.GetStringFromResources("STATS_FAUTES_PROV"),
                Localisation.GetStringFromResources("DERNIERE_EVAL"),
                Localisation.GetStringFromResources("CARRIERE_12")
            };

            // Set again here because this method also runs outside Awake, each time a competition
            // is shown.
            dataGrid_individual.gameController  = GameController.This;
            dataGrid_individual.ClearColumns();
            dataGrid_individual.ClearRows();
            // The shortlist and player-name columns stay in place while the other columns scroll
            // sideways.
            dataGrid_individual.FrozenColumns = 2;

            // Column 0 holds the shortlist button and takes an empty header and tooltip.
            dataGrid_individual.AddColumn("columnShortList", string.Empty, string.Empty, false, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGrid_individual.AddColumn("columnNamePlayer", nomDesColonnes[0], toolTipHeaderText[0], true, SizeTypes.Star, 0, 200, true, SortType.Ascending, true);
            dataGrid_individual.AddColumn("columnNationality", nomDesColonnes[1], toolTipHeaderText[1], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGrid_individual.AddColumn("columnPosition", nomDesColonnes[2], toolTipHeaderText[2], false, SizeTypes.Custom, 85, 0, true, SortType.Ascending, false);
            dataGrid_individual.AddColumn("columnHeight", nomDesColonnes[3], toolTipHeaderText[3], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnLogoTeam", nomDesColonnes[4], toolTipHeaderText[4], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGrid_individual.AddColumn("columnNameTeam", nomDesColonnes[5], toolTipHeaderText[5], true, SizeTypes.Custom, 150, 0, true, SortType.Ascending, true);
            // Columns 7 to 29 are the numeric statistics. RemplirTableaux fills them and
            // SetValuesTables rewrites them at these same indexes.
            dataGrid_individual.AddColumn("columnGamePlayed", nomDesColonnes[6], toolTipHeaderText[6], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnGameStarted", nomDesColonnes[7], toolTipHeaderText[7], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            // Column 9, points, is the default sort column that RemplirTableaux applies in
            // descending order when no user sort was saved.
            dataGrid_individual.AddColumn("columnPts", nomDesColonnes[8], toolTipHeaderText[8], true, SizeTypes.Auto, 70, 70, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("column2ptsMade", nomDesColonnes[9], toolTipHeaderText[9], true, SizeTypes.Auto, 60, 60, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("column2ptsAttempts", nomDesColonnes[10], toolTipHeaderText[10], true, SizeTypes.Auto, 60, 60, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("column2ptsPercentage", nomDesColonnes[11], toolTipHeaderText[11], true, SizeTypes.Auto, 65, 65, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("column3ptsMade", nomDesColonnes[12], toolTipHeaderText[12], true, SizeTypes.Auto, 60, 60, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("column3ptsAttempts", nomDesColonnes[13], toolTipHeaderText[13], true, SizeTypes.Auto, 60, 60, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("column3ptsPercentage", nomDesColonnes[14], toolTipHeaderText[14], true, SizeTypes.Auto, 65, 65, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnLfMade", nomDesColonnes[15], toolTipHeaderText[15], true, SizeTypes.Auto, 60, 60, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnLfAttempt", nomDesColonnes[16], toolTipHeaderText[16], true, SizeTypes.Auto, 60, 60, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnLfPercentage", nomDesColonnes[17], toolTipHeaderText[17], true, SizeTypes.Auto, 65, 65, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnRebDef", nomDesColonnes[18], toolTipHeaderText[18], true, SizeTypes.Auto, 60, 60, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnRebOff", nomDesColonnes[19], toolTipHeaderText[19], true, SizeTypes.Auto, 60, 60, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnRebTotal", nomDesColonnes[20], toolTipHeaderText[20], true, SizeTypes.Auto, 60, 60, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnAssists", nomDesColonnes[21], toolTipHeaderText[21], true, SizeTypes.Auto, 60, 60, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnSteals", nomDesColonnes[22], toolTipHeaderText[22], true, SizeTypes.Auto, 60, 60, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnBlocks", nomDesColonnes[23], toolTipHeaderText[23], true, SizeTypes.Auto, 60, 60, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnTurnovers", nomDesColonnes[24], toolTipHeaderText[24], true, SizeTypes.Auto, 60, 60, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnFouls", nomDesColonnes[25], toolTipHeaderText[25], true, SizeTypes.Auto, 60, 60, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnProvocatedFouls", nomDesColonnes[26], toolTipHeaderText[26], true, SizeTypes.Auto, 60, 60, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnEvaluation", nomDesColonnes[27], toolTipHeaderText[27], true, SizeTypes.Auto, 70, 70, true, SortType.Descending, false);
            dataGrid_individual.AddColumn("columnMinutes", nomDesColonnes[28], toolTipHeaderText[28], true, SizeTypes.Auto, 80, 80, true, SortType.Descending, false);

            // Columns 10 to 18 are two-point, three-point and free-throw made, attempted and
            // percentage, grouped under one shots header. The indexes include the shortlist
            // column, so they shift if a column is inserted before them.
            dataGrid_individual.AddGroupedColumn("columnGroupedShots", Localisation.GetStringFromResources("STATS_SHOTS"), new List<Column> { dataGrid_individual.Columns[10], dataGrid_individual.Columns[11], dataGrid_individual.Columns[12], dataGrid_individual.Columns[13], dataGrid_individual.Columns[14], dataGrid_individual.Columns[15], dataGrid_individual.Columns[16], dataGrid_individual.Columns[17], dataGrid_individual.Columns[18] }, Localisation.GetStringFromResources("STATS_SHOTS"));
            // Columns 19 to 21 are defensive, offensive and total rebounds, grouped under one
            // header.
            dataGrid_individual.AddGroupedColumn("columnGroupedRebounds", Localisation.GetStringFromResources("STAT_REBOND"), new List<Column> { dataGrid_individual.Columns[19], dataGrid_individual.Columns[20], dataGrid_individual.Columns[21] }, Localisation.GetStringFromResources("STAT_REBOND"));
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserTableauIndiv"));
        }
    }

    /// <summary>
    /// Builds the team grid's 27 columns: logo, name, games, wins, losses and win percentage, then
    /// points scored and allowed, then the same shooting, rebound and other stat columns as the
    /// player grid. These indexes match the cells added for each team in RemplirTableaux and the
    /// indexes 6 to 26 rewritten by SetValuesTables.
    /// </summary>
    private void InitialiserTableauCollectif()
    {
        try
        {
            // Headers indexed exactly like the grid columns, starting with an empty one for the
            // logo column.
            string[]    nomDesColonnes =
            {
                string.Empty,
                Localisation.GetStringFromResources("JOUEUR_DETAIL_CLUB"),
                Localisation.GetStringFromResources("CARRIERE_2"),
                Localisation.GetStringFromResources("STATLIGUE_VIC"),
                Localisation.GetStringFromResources("STATLIGUE_DEF"),
                "%",
                Localisation.GetStringFromResources("STATLIGUE_ATT"),
                Localisation.GetStringFromResources("STATLIGUE_DEFENSE"),
                Localisation.GetStringFromResources("STATS_TIRS_REUSSIS_ABREV"),
                Localisation.GetStringFromResources("STATS_TIRS_TENTES_ABREV"),
                "%",
                Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS_ABREV"),
                Localisation.GetStringFromResources("STATS_TIRS_3_TENTES_ABREV"),
                "%",
                Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS_ABREV"),
                Localisation.GetStringFromResources("STATS_TIRS_1_TENTES_ABREV"),
                "%",
                Localisation.GetStringFromResources("LISTE_COLONNE_RDEF"),
                Localisation.GetStringFromResources("LISTE_COLONNE_ROFF"),
                Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS_SHORT"),
                Localisation.GetStringFromResources("CARRIERE_9"),
                Localisation.GetStringFromResources("CARRIERE_8"),
                Localisation.GetStringFromResources("CARRIERE_10"),
                Localisation.GetStringFromResources("CARRIERE_11"),
                Localisation.GetStringFromResources("STAT_COLONNE_12"),
                Localisation.GetStringFromResources("STAT_COLONNE_13"),
                Localisation.GetStringFromResources("STAT_COLONNE_17")
            };
            string[]    toolTipHeaderText =
            {
                string.Empty,
                Localisation.GetStringFromResources("JOUEUR_DETAIL_CLUB"),
                Localisation.GetStringFromResources("CARRIERE_T_2"),
                Localisation.GetStringFromResources("CLASSEMENT_VIC"),
                Localisation.GetStringFromResources("CLASSEMENT_DEF"),
                Localisation.GetStringFromResources("CLASSEMENT_POURCENTAGE_VICTOIRES"),
                Localisation.GetStringFromResources("CLASSEMENT_ATT"),
                Localisation.GetStringFromResources("STAT_DEFENSE"),
                Localisation.GetStringFromResources("STATS_TIRS_REUSSIS"),
                Localisation.GetStringFromResources("STATS_TIRS_TENTES"),
                Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS"),
                Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS"),
                Localisation.GetStringFromResources("STATS_TIRS_3_TENTES"),
                Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_3_PTS"),
                Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS"),
                Localisation.GetStringFromResources("STATS_TIRS_1_TENTES"),
                Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_LF"),
                Localisation.GetStringFromResources("STATS_REBONDS_DEF"),
                Localisation.GetStringFromResources("STATS_REBONDS_OFF"),
                Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS"),
                Localisation.GetStringFromResources("CARRIERE_T_9"),
                Localisation.GetStringFromResources("CARRIERE_T_8"),
                Localisation.GetStringFromResources("CARRIERE_T_10"),
                Localisation.GetStringFromResources("CARRIERE_T_11"),
                Localisation.GetStringFromResources("STATS_FAUTES"),
                Localisation.GetStringFromResources("STATS_FAUTES_PROV"),
                Localisation.GetStringFromResources("DERNIERE_EVAL")
            };

            dataGrid_collective.gameController = GameController.This;
            dataGrid_collective.ClearColumns();
            dataGrid_collective.ClearRows();
            // The team logo and team name stay frozen while the other columns scroll.
            dataGrid_collective.FrozenColumns = 2;

            dataGrid_collective.AddColumn("columnLogoTeam", nomDesColonnes[0], toolTipHeaderText[0], false, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGrid_collective.AddColumn("columnNameTeam", nomDesColonnes[1], toolTipHeaderText[1], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);

            dataGrid_collective.AddColumn("columnGamePlayed", nomDesColonnes[2], toolTipHeaderText[2], false, SizeTypes.Custom, 60, 0, true, SortType.Ascending, false);
            dataGrid_collective.AddColumn("columnWins", nomDesColonnes[3], toolTipHeaderText[3], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("columnLosses", nomDesColonnes[4], toolTipHeaderText[4], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("columnPercentageWins", nomDesColonnes[5], toolTipHeaderText[5], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            // Column 6, points scored, is the default sort column that RemplirTableaux applies in
            // descending order when no user sort was saved.
            dataGrid_collective.AddColumn("columnOffense", nomDesColonnes[6], toolTipHeaderText[6], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            // Column 7 shows the NoteDefense figures, which RemplirTableaux builds from the points
            // the team conceded.
            dataGrid_collective.AddColumn("columnDefense", nomDesColonnes[7], toolTipHeaderText[7], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("column2ptsMade", nomDesColonnes[8], toolTipHeaderText[8], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("column2ptsAttempts", nomDesColonnes[9], toolTipHeaderText[9], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("column2ptsPercentage", nomDesColonnes[10], toolTipHeaderText[10], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("column3ptsMade", nomDesColonnes[11], toolTipHeaderText[11], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("column3ptsAttempts", nomDesColonnes[12], toolTipHeaderText[12], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("column3ptsPercentage", nomDesColonnes[13], toolTipHeaderText[13], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("columnLfMade", nomDesColonnes[14], toolTipHeaderText[14], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("columnLfAttempt", nomDesColonnes[15], toolTipHeaderText[15], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("columnLfPercentage", nomDesColonnes[16], toolTipHeaderText[16], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("columnRebDef", nomDesColonnes[17], toolTipHeaderText[17], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("columnRebOff", nomDesColonnes[18], toolTipHeaderText[18], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("columnRebTotal", nomDesColonnes[19], toolTipHeaderText[19], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("columnAssists", nomDesColonnes[20], toolTipHeaderText[20], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("columnSteals", nomDesColonnes[21], toolTipHeaderText[21], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("columnBlocks", nomDesColonnes[22], toolTipHeaderText[22], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("columnTurnovers", nomDesColonnes[23], toolTipHeaderText[23], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("columnFouls", nomDesColonnes[24], toolTipHeaderText[24], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("columnProvocatedFouls", nomDesColonnes[25], toolTipHeaderText[25], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_collective.AddColumn("columnEvaluation", nomDesColonnes[26], toolTipHeaderText[26], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);


            // Shots cover columns 8 to 16 and rebounds 17 to 19, each two lower than in the player
            // grid.
            dataGrid_collective.AddGroupedColumn("columnGroupedShots", Localisation.GetStringFromResources("STATS_SHOTS"), new List<Column> { dataGrid_collective.Columns[8], dataGrid_collective.Columns[9], dataGrid_collective.Columns[10], dataGrid_collective.Columns[11], dataGrid_collective.Columns[12], dataGrid_collective.Columns[13], dataGrid_collective.Columns[14], dataGrid_collective.Columns[15], dataGrid_collective.Columns[16] }, Localisation.GetStringFromResources("STATS_SHOTS"));
            dataGrid_collective.AddGroupedColumn("columnGroupedRebounds", Localisation.GetStringFromResources("STAT_REBOND"), new List<Column> { dataGrid_collective.Columns[17], dataGrid_collective.Columns[18], dataGrid_collective.Columns[19] }, Localisation.GetStringFromResources("STAT_REBOND"));

        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserTableauCollectif"));
        }
    }

    /// <summary>
    /// Permet de modifier la taille des colonnes en fonction de la résolution. Appelé par le script PageBPM
    /// </summary>
    /// <param name="width">taille de la page</param>
    /// <param name="height">hauteur de la page</param>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        // nothing
    }

    /// <summary>
    /// On renvoie l'id de la compétition, permet d'être compatible avec le PageBPM
    /// </summary>
    /// <returns></returns>
    public int GetIdCompetition()
    {
        return _idCompetition;
    }

    /// <summary>
    /// On rempli les deux tableaux
    /// </summary>
    public void Remplir()
    {
        try
        {
            // No saved selection is passed here, so every phase checkbox starts ticked.
            InitialiserDataEtFiltres();

            // StartCoroutine runs RemplirTableaux up to its only yield, and that yield comes after
            // all the filling. As a result, _DataIndiv is already rebuilt when VerifierLesDonnees
            // runs on the next line.
            IEnumerator coroutine = RemplirTableaux();
            StartCoroutine(coroutine);
            VerifierLesDonnees();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
        }
    }

    /// <summary>
    /// On vérifie si les données de la liste sont suffisantes pour afficher le résultat.
    /// </summary>
    private void VerifierLesDonnees()
    {
        //Si elle est égale à 0 c'est qu'il n'y a pas assez de donnée. On affiche la phrase d'erreur.
        if (_DataIndiv.Count == 0)
        {
            // Only the player list is tested, so team rows stay hidden too when every player had
            // zero minutes.
            textBlock_erreur.gameObject.SetActive(true);
            dataGrid_collective.gameObject.SetActive(false);
            dataGrid_individual.gameObject.SetActive(false);
            averageOrOverall.gameObject.SetActive(false);
        }
        else
        {
            //On affiche selon le radio button, les stats collectives ou individuelles.
            textBlock_erreur.gameObject.SetActive(false);
            // Both grids are hidden first so that only the one matching the radio is left visible.
            dataGrid_collective.gameObject.SetActive(false);
            dataGrid_individual.gameObject.SetActive(false);
            if (radio_collectif.IsChecked)
                dataGrid_collective.gameObject.SetActive(true);
            else
                dataGrid_individual.gameObject.SetActive(true);
            averageOrOverall.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reloads the finished matches and the competition's stat lines, then rebuilds the phase
    /// checkboxes and _phasesAjouteesJoueurs from the distinct phases in those stat lines.
    /// phasesSelectionnees carries ticks saved by GetState. A phase missing from it starts ticked,
    /// and so does every phase when it is null.
    /// </summary>
    private void InitialiserDataEtFiltres(Dictionary<int, bool> phasesSelectionnees = null)
    {
        try
        {
            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);
            // Only finished matches are loaded. In RemplirTableaux, a stat line whose match is not
            // in this list is skipped.
            _listeMatchs = Calendrier_SVC.RechercherTousLesMatchsFinisDUneCompetition(_idCompetition);
            // Lines whose TypeCompetition is the friendly type are dropped here. They count for no
            // player or team, and their phases get no checkbox.
            _listeStatsJoueurs = Statistiques_SVC.RechercherToutesLesStatistiquesDUneCompetition(_idCompetition).Where(u => u.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE).ToList();

            // Old checkboxes are destroyed and the row definitions cleared, so new checkboxes get
            // rows starting at 0. Unity's Destroy removes the objects at the end of the frame, not
            // immediately.
            foreach (Transform child in grid_competitions.transform)
                Destroy(child.gameObject);
            grid_competitions.Rows.Clear();

            _phasesAjouteesJoueurs = new Dictionary<int, bool>();
            // Phases come out in the order they first appear in the stat list. For stat phases 3,
            // 3, 7, 3, 9, the checkboxes are 3, 7 and 9 on rows 0, 1 and 2.
            for (var i = 0; i < _listeStatsJoueurs.Count; i++)
            {
                if (!_phasesAjouteesJoueurs.ContainsKey(_listeStatsJoueurs[i].IdPhase))
                {
                    // Example: with saved {3: false} and phases 3 and 7 found, phase 3 starts
                    // unticked and phase 7, absent from the saved map, starts ticked.
                    var lachecked = phasesSelectionnees != null && phasesSelectionnees.ContainsKey(_listeStatsJoueurs[i].IdPhase) ? phasesSelectionnees[_listeStatsJoueurs[i].IdPhase] : true;
                    AddAPhaseCheckbox(_listeStatsJoueurs[i].IdPhase, lachecked);
                    _phasesAjouteesJoueurs.Add(_listeStatsJoueurs[i].IdPhase, lachecked);
                }
            }

            if (_phasesAjouteesJoueurs.Count > 0)
                SeparatorButton.gameObject.SetActive(true);
            else
                SeparatorButton.gameObject.SetActive(false);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserDataEtFiltres"));
        }
    }

    /// <summary>
    /// Rebuilds the page from a state made by GetState, in this order: radios and match flags, then
    /// data and phase checkboxes with the saved ticks, then the grids, then the saved grid layouts.
    /// The keys must match GetState exactly, including the capital D of DisplayLosses. The
    /// competition id and columns are not stored, so Update(int, bool) must already have set them.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            radio_individuel                    .IsChecked  = Convert.ToBoolean(state.VariablesToRemember["radio_individuel"]);
            radio_collectif                     .IsChecked  = Convert.ToBoolean(state.VariablesToRemember["radio_collectif"]);
            // These set the flags read by RemplirTableaux. The four filter checkboxes themselves
            // are not touched here.
            displayHomeGames                                = Convert.ToBoolean(state.VariablesToRemember["displayHomeGames"]);
            displayAwayGames                                = Convert.ToBoolean(state.VariablesToRemember["displayAwayGames"]);
            displayWins                                     = Convert.ToBoolean(state.VariablesToRemember["displayWins"]);
            DisplayLosses                                   = Convert.ToBoolean(state.VariablesToRemember["DisplayLosses"]);

            // The saved phase map is passed down so that phases found again keep their previous
            // ticks.
            var phases                                      = (Dictionary<int, bool>)state.VariablesToRemember["_phasesAjouteesJoueurs"];
            InitialiserDataEtFiltres(phases);

            // As in Remplir, the fill completes inside StartCoroutine, before VerifierLesDonnees
            // checks its result.
            IEnumerator                     coroutine       = RemplirTableaux();
            StartCoroutine(coroutine);
            VerifierLesDonnees();

            if (state != null)
            {
                //restore DataGrids states (Sorting, size of each column, etc ...)
                var dgColl = ((StateDatagridUC)state.VariablesToRemember["dataGrid_collective"]);
                var dgIndiv = ((StateDatagridUC)state.VariablesToRemember["dataGrid_individual"]);

                // Layouts are restored after the fill so they act on the rows just added.
                dataGrid_collective.RestoreStateDatagrid(dgColl);
                dataGrid_individual.RestoreStateDatagrid(dgIndiv);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirBack"));
        }
    }

    /// <summary>
    /// Captures the match flags, the phase tick map, which radio is ticked and each grid's sort and
    /// column state, under the keys RemplirBack reads back.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new();
        state.AddVariableToRemember("displayHomeGames", displayHomeGames);
        state.AddVariableToRemember("displayAwayGames", displayAwayGames);
        state.AddVariableToRemember("displayWins", displayWins);
        state.AddVariableToRemember("DisplayLosses", DisplayLosses);
        state.AddVariableToRemember("_phasesAjouteesJoueurs", _phasesAjouteesJoueurs);
        state.AddVariableToRemember("radio_collectif", radio_collectif.IsChecked);
        state.AddVariableToRemember("radio_individuel", radio_individuel.IsChecked);
        state.AddVariableToRemember("dataGrid_collective", new StateDatagridUC(dataGrid_collective.SaveDatagridsState()));
        state.AddVariableToRemember("dataGrid_individual", new StateDatagridUC(dataGrid_individual.SaveDatagridsState()));

        return state;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Sums the stat lines into per-player and per-team figures under the current filters, writes
    /// them into both grids and keeps any user sort. Lines are grouped by team, then by match. A
    /// match counts only when it is a finished match, its phase is ticked, and the team's side and
    /// outcome pass the flags. Each player gets one entry across all teams, tied to the team of
    /// their latest counted match. All work happens before the single yield, so the fill runs in
    /// the frame that starts it.
    /// </summary>
    private IEnumerator RemplirTableaux()
    {
        try
        {
            //On verrouille le Quitter pour éviter que le joueur enlève la vue pendant le processus de remplissage et mette l'application en erreur
            using (new WaitCursor())
            {
                #region Collective
                //On garde en mémoire l'état du tableau pour garder le tri utilisateur
                var dataGridStateCollectif                      = dataGrid_collective.SaveDatagridsState();

                //On nettoie les lignes
                dataGrid_collective                             .ClearRows();

                //On crée la nouvelle liste du tableau
                _DataCollectif                                  = new List<ListStatsCompetitionTeam>();

                //On initialise la liste des stats d'équipe
                var listeStatsEquipe                            = new List<ListStatsCompetitionTeam>();

                #endregion

                #region Individuelle
                //On garde en mémoire l'état du tableau pour garder le tri utilisateur
                var dataGridStateIndiv                          = dataGrid_individual.SaveDatagridsState();

                //On nettoie les lignes
                dataGrid_individual                             .ClearRows();

                //On crée la nouvelle liste du tableau
                _DataIndiv                                      = new List<ListStatsAveragePlayer>();

                //On initialise le dictionnaire permettant de stocker le double clé 'index de la liste statsMVP, Id_joueur' de chaque joueur.
                var listeIdJoueur                               = new Dictionary<int, int>();

                //On initialise la liste finale des stats du joueur. 
                var listeStatsDUnJoueur                         = new List<StatistiquesMoyennes>();

                #endregion

                //On reclasse les stats données en fonction des équipes
                var listeStatsTriListeEquipe                    = _listeStatsJoueurs.GroupBy(u => u.IdEquipe)
                    .Select(grp => new
                    {   IdEquipe    = grp.Key,
                        Liste       = grp.ToList()
                    }).ToList();

                // Reused across iterations. Each match that passes the checks sets them before
                // they are read.
                TupleGameAndResult tupleMatch                   = null;
                CalendrierMatch    match                        = null;
                ResultatMatch      res                          = null;

                //On parcourt toutes les équipes du championnat.
                for (var i = 0; i < listeStatsTriListeEquipe.Count; i++)
                {
                    // Counted wins and losses for this team under the filters. Their sum is the
                    // divisor for the team's averages and for NoteDefenseMoyenne, which is
                    // computed only when the sum is above zero. A team whose Nb_match stays at
                    // zero gets no row.
                    var     victoires                           = 0;
                    var     defaites                            = 0;

                    // Team totals keyed by Id_equipe, which the home/away tests below compare with
                    // the match's team ids.
                    var     statsEquipe                         = new StatistiquesMoyennes
                    {
                        Id_equipe = listeStatsTriListeEquipe[i].IdEquipe,
                    };

                    //On reclasse les stats données en fonction des matchs
                    var     listeStatsTriListeMatch             = listeStatsTriListeEquipe[i].Liste.GroupBy(u => u.IdMatch)
                        .Select(grp => new
                        {   IdMatch     = grp.Key,
                            Liste       = grp.ToList()
                        }).ToList();

                    //On passe en revue chaque match d'une équipe.
                    for (var j = 0; j < listeStatsTriListeMatch.Count; j++)
                    {
                        //On récupère le match et le résultat.
                        tupleMatch      = _listeMatchs.Where(z => z.Item1.IdMatch == listeStatsTriListeMatch[j].IdMatch).FirstOrDefault();

                        //Si le match a été trouvé, il doit obligatoirement l'être.
                        if (tupleMatch != null && _phasesAjouteesJoueurs[tupleMatch.Item1.IdPhase])
                        {
                            //Il ne peut pas être null mais on fait la condition pour le compilateur.
                            res = tupleMatch.Item2;
                            // Item1 gives the teams, date and phase of the match, and Item2 its
                            // scores.
                            match = tupleMatch.Item1;

                            //Déjà on détermine l'équipe domicile / exterieur.
                            var estDomicile             = match.EquipeHome == statsEquipe.Id_equipe;
                            // A win means this team's score is strictly higher, so a tie is never
                            // a win. Example: at home, 80-75 is a win; away, 70-70 is not a win,
                            // so that match counts only when DisplayLosses is true.
                            var laVictoire              = estDomicile && res.ScoreHome > res.ScoreAway || !estDomicile && res.ScoreAway > res.ScoreHome;

                            //Si le match est dans le domicile ou extérieur doit s'affiche, et soit qu'il s'agisse de la victoire affiche OU de la défaite affiche, on compte les statistiques de l'équipe.
                            if ((estDomicile && displayHomeGames) || (!estDomicile && displayAwayGames))
                            {
                                if ((laVictoire && displayWins) || (!laVictoire && DisplayLosses))
                                {
                                    //On passe en revue chaque stat d'un match.
                                    for (var k = 0; k < listeStatsTriListeMatch[j].Liste.Count; k++)
                                    {
                                        //L'id du joueur existe déjà
                                        if (listeIdJoueur.ContainsKey(listeStatsTriListeMatch[j].Liste[k].IdJoueur))
                                        {
                                            //On garde l'équipe du match le plus récent
                                            double note = DateMetier.RechercherNombreSecondesDansLaDate(match.DateDuMatch);
                                            // NoteMVP holds, for now, the date in seconds of the
                                            // player's latest counted match, and a later match
                                            // moves the player to this line's team. Example:
                                            // stored 1000 and this match 2000 gives the new team
                                            // and 2000; a match at 500 changes nothing. On equal
                                            // dates the first team kept stays.
                                            if (note > listeStatsDUnJoueur[listeIdJoueur[listeStatsTriListeMatch[j].Liste[k].IdJoueur]].NoteMVP)
                                            {
                                                listeStatsDUnJoueur[listeIdJoueur[listeStatsTriListeMatch[j].Liste[k].IdJoueur]].Id_equipe     = listeStatsTriListeMatch[j].Liste[k].IdEquipe;
                                                listeStatsDUnJoueur[listeIdJoueur[listeStatsTriListeMatch[j].Liste[k].IdJoueur]].NoteMVP       = note;
                                            }

                                            //On ajoute la stat courante sur le regroupement des stats du joueur.
                                            listeStatsDUnJoueur[listeIdJoueur[listeStatsTriListeMatch[j].Liste[k].IdJoueur]].AjouterStatistiques(listeStatsTriListeMatch[j].Liste[k], true);
                                        }
                                        //L'id du joueur n'existe pas
                                        else
                                        {
                                            //On ajoute un élément dans la liste pour dire que ce joueur aura ses statistiques en position listeStatsDUnJoueur.Count potentiel
                                            listeIdJoueur.Add(listeStatsTriListeMatch[j].Liste[k].IdJoueur, listeStatsDUnJoueur.Count);

                                            //On crée un regroupement de statistique du joueur.
                                            StatistiquesMoyennes stats  = new()
                                            {
                                                //On affecte l'id du joueur donc pas de soucis pour le rechercher
                                                Id_joueur               = listeStatsTriListeMatch[j].Liste[k].IdJoueur,
                                                //On affecte l'id de l'equipe donc pas de soucis pour le rechercher
                                                Id_equipe               = listeStatsTriListeMatch[j].Liste[k].IdEquipe,
                                                //On sauvegarde la date en durée car la premiere fois qu'il joue il n'y avait aucun moyen de comparer duree et date
                                                NoteMVP                 = DateMetier.RechercherNombreSecondesDansLaDate(match.DateDuMatch)
                                            };

                                            //On ajoute la stat courante sur le regroupement des stats du joueur
                                            stats.AjouterStatistiques(listeStatsTriListeMatch[j].Liste[k], true);

                                            //On ajoute l'élément contenant le regroupement des stats du joueur.
                                            listeStatsDUnJoueur.Add(stats);
                                        }

                                        //On ajoute la stat courante sur le regroupement des stats de l'équipe
                                        statsEquipe.AjouterStatistiques(listeStatsTriListeMatch[j].Liste[k], false);
                                    }

                                    //On vérifie si notre équipe est à domicile
                                    if (match.EquipeHome == statsEquipe.Id_equipe)
                                    {
                                        //On ajoute les points encaissés.
                                        statsEquipe.NoteDefense   += res.ScoreAway;

                                        //On vérifie si la statistique est une victoire
                                        if (res.ScoreHome > res.ScoreAway)
                                            victoires++;
                                        else
                                            defaites++;
                                    }
                                    //On vérifie si notre équipe est à l'extérieur
                                    else if (match.EquipeAway == statsEquipe.Id_equipe)
                                    {
                                        //On ajoute les points encaissés.
                                        statsEquipe.NoteDefense   += res.ScoreHome;

                                        // The away side wins only on a strictly higher away score,
                                        // and a tie goes to defaites. If the team is on neither
                                        // side, this match adds no win, loss or points allowed.
                                        if (res.ScoreHome < res.ScoreAway)
                                            victoires++;
                                        else
                                            defaites++;
                                    }
                                }
                            }
                        }
                    }

                    //On fait une moyenne de toutes les stats de l'équipe
                    statsEquipe.Diviser(victoires + defaites);

                    //On fait le calcul de note qui diffère
                    if (victoires + defaites > 0)
                        statsEquipe.NoteDefenseMoyenne         = statsEquipe.NoteDefense / (victoires + defaites);

                    //S'il n'y a pas de match à afficher alors l'équipe n'apparait pas.
                    if (statsEquipe.Nb_match > 0)
                    {
                        //On crée le regroupement de stats de l'équipe
                        ListStatsCompetitionTeam d = new(victoires,
                            defaites,
                            statsEquipe
                        );
                        //On l'ajoute à la liste finale des stats des équipes.
                        listeStatsEquipe                        .Add(d);
                    }
                }

                #region Individuelle
                //On trie la note MVP avant l'enregistrement par ordre décent en fonction du nombre de points
                listeStatsDUnJoueur                             = listeStatsDUnJoueur.OrderByDescending(y => y.Points).ToList();

                //On récupère la localisation des boutons des shortlists et on la stocke en local
                var locShortlistButton                          = JoueursSuivis_SVC.GetLocalizationForShortlistsButton();

                //On remplit la liste avec les informations courantes
                for (var i = 0; i < listeStatsDUnJoueur.Count; i++)
                {
                    // The list was just ordered by Points descending, so rows are added best
                    // scorer first; the grid sort applied later decides the display order. Players
                    // with zero minutes over the counted matches get no row and stay out of
                    // _DataIndiv.
                    if (listeStatsDUnJoueur[i].Minute > 0)
                    {
                        // Built from the aggregated stats. SetValuesTables later reads it back
                        // from the row's AssociatedObject.
                        ListStatsAveragePlayer data             = new(listeStatsDUnJoueur[i].Id_joueur, listeStatsDUnJoueur[i]) { };

                        // Cells must follow the column order: 0 shortlist, 1 player link, 2 flag,
                        // 3 position, 4 height, 5 team logo, 6 team link, then games played at 7
                        // through minutes at 29.
                        var row                                 = dataGrid_individual.AddRow(data);

                        //SHORTLIST CELL
                        var sexe                                = data.JoueurObjet.EtatCivil.Sexe;
                        // The two button labels are picked by the player's sex from the map
                        // fetched once before the loop. The button starts in the followed state
                        // when the player is already followed.
                        row.AddCellButtonShortlist(data.JoueurObjet.EtatCivil.IdJoueur, locShortlistButton[sexe][0], locShortlistButton[sexe][1], JoueursSuivis_SVC.isJoueurSuivi(data.JoueurObjet.EtatCivil.IdJoueur), Styles.LogoSize.Normal);

                        //PLAYER CELL
                        //Le nom du joueur contient un lien vers la fiche du joueur
                        row.AddCellHyperlink(data.JoueurObjet);

                        //Nationality
                        row.AddCellImageFlag(data.PaysObjet);

                        //POSITION CELL
                        //poste
                        row.AddCellText(data.Poste, false, data.JoueurObjet.Aptitudes.AptitudePrincipale, true);

                        //HEIGH CELL
                        row.AddCellText(data.Taille, false, data.JoueurObjet.EtatCivil.Taille, true);

                        //CLUB CELL
                        row.AddCellImageTeam(data.EquipeObjet);
                        // The team shown is the one from the player's latest counted match, chosen
                        // through NoteMVP above.
                        row.AddCellHyperlink(data.EquipeObjet);

                        // Each text cell takes a display string and a separate value. The last
                        // argument is false when rows are created and true when SetValuesTables
                        // rewrites them.
                        row.AddCellText(data.Nb_matchCumuleOuMoyen.ToString(), false, data.Nb_matchCumuleOuMoyen, false);
                        row.AddCellText(data.Nb_StarterCumuleOuMoyen.ToString(), false, data.Nb_StarterCumuleOuMoyen, false);
                        row.AddCellText(data.PointsStrCumuleOuMoyen.ToString(), false, data.PointsCumuleOuMoyen, false);

                        row.AddCellText(data.Tir_reussisStrCumuleOuMoyen.ToString(), false, data.Tir_reussisCumuleOuMoyen, false);
                        row.AddCellText(data.Tir_tentesStrCumuleOuMoyen.ToString(), false, data.Tir_tentesCumuleOuMoyen, false);
                        row.AddCellText(data.PourcentageStrCumuleOuMoyen.ToString(), false, data.PourcentageCumuleOuMoyen, false);

                        row.AddCellText(data.Trois_pts_reussisStrCumuleOuMoyen.ToString(), false, data.Trois_pts_reussisCumuleOuMoyen, false);
                        row.AddCellText(data.Trois_pts_tentesStrCumuleOuMoyen.ToString(), false, data.Trois_pts_tentesCumuleOuMoyen, false);
                        row.AddCellText(data.Pourcentage3ptsStrCumuleOuMoyen.ToString(), false, data.Pourcentage3ptsCumuleOuMoyen, false);

                        row.AddCellText(data.Lf_reussisStrCumuleOuMoyen.ToString(), false, data.Lf_reussisCumuleOuMoyen, false);
                        row.AddCellText(data.Lf_tentesStrCumuleOuMoyen.ToString(), false, data.Lf_tentesCumuleOuMoyen, false);
                        row.AddCellText(data.PourcentageLfStrCumuleOuMoyen.ToString(), false, data.PourcentageLfCumuleOuMoyen, false);

                        row.AddCellText(data.RebondsDefStrCumuleOuMoyen.ToString(), false, data.RebondsDefCumuleOuMoyen, false);
                        row.AddCellText(data.RebondsOffStrCumuleOuMoyen.ToString(), false, data.RebondsOffCumuleOuMoyen, false);
                        row.AddCellText(data.RebondsTotauxStrCumuleOuMoyen.ToString(), false, data.RebondsTotauxCumuleOuMoyen, false);

                        row.AddCellText(data.PassesDecisivesStrCumuleOuMoyen.ToString(), false, data.PassesDecisivesCumuleOuMoyen, false);
                        row.AddCellText(data.InterceptionsStrCumuleOuMoyen.ToString(), false, data.InterceptionsCumuleOuMoyen, false);
                        row.AddCellText(data.ContresStrCumuleOuMoyen.ToString(), false, data.ContresCumuleOuMoyen, false);
                        row.AddCellText(data.BallesPerduesStrCumuleOuMoyen.ToString(), false, data.BallesPerduesCumuleOuMoyen, false);
                        row.AddCellText(data.FautesStrCumuleOuMoyen.ToString(), false, data.FautesCumuleOuMoyen, false);
                        row.AddCellText(data.FautesProvoqueesStrCumuleOuMoyen.ToString(), false, data.FautesProvoqueesCumuleOuMoyen, false);

                        row.AddCellText(data.EvaluationStrCumuleOuMoyen.ToString(), false, data.EvaluationCumuleOuMoyen, false);
                        // Minutes sit at cell 29, the last one, which SetValuesTables also
                        // rewrites.
                        row.AddCellText(data.NombreDeMinutesAVirguleStrCumuleOuMoyen.ToString(), false, data.MinuteCumuleOuMoyen, false);

                        _DataIndiv.Add(data);
                    }
                }
                #endregion

                #region Collective
                //On trie par ordre décroissant puisque statsEquipe contient système de points par victoire.
                listeStatsEquipe = listeStatsEquipe.OrderByDescending(u => u.PointsCumuleOuMoyen).ToList();

                // Teams are inserted by points descending, the same figure as column 6, which is
                // also the default grid sort.
                for (var i = 0; i < listeStatsEquipe.Count; i++)
                {
                    var data = listeStatsEquipe[i];

                    // Cells follow the team columns: logo, link, games, wins, losses and
                    // percentage, then points scored at 6 and points allowed at 7, then the shot,
                    // rebound and other stats up to evaluation at 26.
                    var row                                     = dataGrid_collective.AddRow(data);

                    row.AddCellImageTeam(data.EquipeObjet);
                    row.AddCellHyperlink(data.EquipeObjet);

                    row.AddCellText(data.Nb_matchCumuleOuMoyen.ToString(), false, data.Nb_matchCumuleOuMoyen, false);

                    // Wins, losses and percentage come from the counts passed to the constructor,
                    // and SetValuesTables leaves cells 2 to 5 as written here.
                    row.AddCellText(data.Victoires.ToString(), false, data.Victoires, false);
                    row.AddCellText(data.Defaites.ToString(), false, data.Defaites, false);
                    row.AddCellText(data.Pourcentage.ToString(), false, data.Pourcentage, false);

                    row.AddCellText(data.PointsStrCumuleOuMoyen.ToString(), false, data.PointsCumuleOuMoyen, false);
                    row.AddCellText(data.NoteDefenseStrCumuleOuMoyen.ToString(), false, data.NoteDefenseCumuleOuMoyen, false);

                    row.AddCellText(data.Tir_reussisStrCumuleOuMoyen.ToString(), false, data.Tir_reussisCumuleOuMoyen, false);
                    row.AddCellText(data.Tir_tentesStrCumuleOuMoyen.ToString(), false, data.Tir_tentesCumuleOuMoyen, false);
                    row.AddCellText(data.PourcentageStrCumuleOuMoyen.ToString(), false, data.PourcentageCumuleOuMoyen, false);

                    row.AddCellText(data.Trois_pts_reussisStrCumuleOuMoyen.ToString(), false, data.Trois_pts_reussisCumuleOuMoyen, false);
                    row.AddCellText(data.Trois_pts_tentesStrCumuleOuMoyen.ToString(), false, data.Trois_pts_tentesCumuleOuMoyen, false);
                    row.AddCellText(data.Pourcentage3ptsStrCumuleOuMoyen.ToString(), false, data.Pourcentage3ptsCumuleOuMoyen, false);

                    row.AddCellText(data.Lf_reussisStrCumuleOuMoyen.ToString(), false, data.Lf_reussisCumuleOuMoyen, false);
                    row.AddCellText(data.Lf_tentesStrCumuleOuMoyen.ToString(), false, data.Lf_tentesCumuleOuMoyen, false);
                    row.AddCellText(data.PourcentageLfStrCumuleOuMoyen.ToString(), false, data.PourcentageLfCumuleOuMoyen, false);

                    row.AddCellText(data.RebondsDefStrCumuleOuMoyen.ToString(), false, data.RebondsDefCumuleOuMoyen, false);
                    row.AddCellText(data.RebondsOffStrCumuleOuMoyen.ToString(), false, data.RebondsOffCumuleOuMoyen, false);
                    row.AddCellText(data.RebondsTotauxStrCumuleOuMoyen.ToString(), false, data.RebondsTotauxCumuleOuMoyen, false);

                    row.AddCellText(data.PassesDecisivesStrCumuleOuMoyen.ToString(), false, data.PassesDecisivesCumuleOuMoyen, false);
                    row.AddCellText(data.InterceptionsStrCumuleOuMoyen.ToString(), false, data.InterceptionsCumuleOuMoyen, false);
                    row.AddCellText(data.ContresStrCumuleOuMoyen.ToString(), false, data.ContresCumuleOuMoyen, false);
                    row.AddCellText(data.BallesPerduesStrCumuleOuMoyen.ToString(), false, data.BallesPerduesCumuleOuMoyen, false);
                    row.AddCellText(data.FautesStrCumuleOuMoyen.ToString(), false, data.FautesCumuleOuMoyen, false);
                    row.AddCellText(data.FautesProvoqueesStrCumuleOuMoyen.ToString(), false, data.FautesProvoqueesCumuleOuMoyen, false);

                    row.AddCellText(data.EvaluationStrCumuleOuMoyen.ToString(), false, data.EvaluationCumuleOuMoyen, false);

                    _DataCollectif.Add(data);
                }

                #endregion

                #region Datagrid states
                //On restaure le tri de l'utilisateur s'il en a choisi un, sinon on applique le tri par défaut.
                if (dataGridStateCollectif != null && dataGridStateCollectif.Item1 >= 0)
                    dataGrid_collective.Sort(dataGridStateCollectif.Item1, dataGridStateCollectif.Item2.Value);
                else
                    dataGrid_collective.SetSorting(6, SortType.Descending);

                //On restaure le tri de l'utilisateur s'il en a choisi un, sinon on applique le tri par défaut.
                if (dataGridStateIndiv != null && dataGridStateIndiv.Item1 >= 0)
                    dataGrid_individual.Sort(dataGridStateIndiv.Item1, dataGridStateIndiv.Item2.Value);
                else
                    dataGrid_individual.SetSorting(9, SortType.Descending);
                #endregion

                //On rafraichit le badge
                RefreshNotifications();
            }

            // Called here as well, so a refill started from CacherFiltres also updates which grid
            // or the error text is shown.
            VerifierLesDonnees();
        }
        catch(Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirTableaux"));
        }
        // The only yield, after all the work, so StartCoroutine finishes the whole fill before
        // returning.
        yield return null;
    }

    /// <summary>
    /// Met à jour les valeurs des pages en fonction des valeurs passées dans le switch AverageOrOverall
    /// </summary>
    public void SetValuesTables()
    {
        try
        {
            // Player cells 7 to 29 are rewritten, and cells 0 to 6 are left as they are. Each cast
            // relies on the column order from InitialiserTableauIndiv; a cell of another type
            // throws, the exception is logged, and the remaining rows keep their old values.
            for (var i = 0; i < dataGrid_individual.Rows.Count; i++)
            {
                // logo is the row, and logoObjet is the player data attached to it when
                // RemplirTableaux added it.
                var logo        =  dataGrid_individual.Rows[i];
                var logoObjet   = (ListStatsAveragePlayer)logo.AssociatedObject;

                ((CellDataText)logo.Cells[7])  .SetValues(logoObjet.Nb_matchCumuleOuMoyen.ToString()                     , false, logoObjet.Nb_matchCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[8])  .SetValues(logoObjet.Nb_StarterCumuleOuMoyen.ToString()                   , false, logoObjet.Nb_StarterCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[9])  .SetValues(logoObjet.PointsStrCumuleOuMoyen.ToString()                    , false, logoObjet.PointsCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[10]) .SetValues(logoObjet.Tir_reussisStrCumuleOuMoyen.ToString()               , false, logoObjet.Tir_reussisCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[11]) .SetValues(logoObjet.Tir_tentesStrCumuleOuMoyen.ToString()                , false, logoObjet.Tir_tentesCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[12]) .SetValues(logoObjet.PourcentageStrCumuleOuMoyen.ToString()               , false, logoObjet.PourcentageCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[13]) .SetValues(logoObjet.Trois_pts_reussisStrCumuleOuMoyen.ToString()         , false, logoObjet.Trois_pts_reussisCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[14]) .SetValues(logoObjet.Trois_pts_tentesStrCumuleOuMoyen.ToString()          , false, logoObjet.Trois_pts_tentesCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[15]) .SetValues(logoObjet.Pourcentage3ptsStrCumuleOuMoyen.ToString()           , false, logoObjet.Pourcentage3ptsCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[16]) .SetValues(logoObjet.Lf_reussisStrCumuleOuMoyen.ToString()                , false, logoObjet.Lf_reussisCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[17]) .SetValues(logoObjet.Lf_tentesStrCumuleOuMoyen.ToString()                 , false, logoObjet.Lf_tentesCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[18]) .SetValues(logoObjet.PourcentageLfStrCumuleOuMoyen.ToString()             , false, logoObjet.PourcentageLfCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[19]) .SetValues(logoObjet.RebondsDefStrCumuleOuMoyen.ToString()                , false, logoObjet.RebondsDefCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[20]) .SetValues(logoObjet.RebondsOffStrCumuleOuMoyen.ToString()                , false, logoObjet.RebondsOffCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[21]) .SetValues(logoObjet.RebondsTotauxStrCumuleOuMoyen.ToString()             , false, logoObjet.RebondsTotauxCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[22]) .SetValues(logoObjet.PassesDecisivesStrCumuleOuMoyen.ToString()           , false, logoObjet.PassesDecisivesCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[23]) .SetValues(logoObjet.InterceptionsStrCumuleOuMoyen.ToString()             , false, logoObjet.InterceptionsCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[24]) .SetValues(logoObjet.ContresStrCumuleOuMoyen.ToString()                   , false, logoObjet.ContresCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[25]) .SetValues(logoObjet.BallesPerduesStrCumuleOuMoyen.ToString()             , false, logoObjet.BallesPerduesCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[26]) .SetValues(logoObjet.FautesStrCumuleOuMoyen.ToString()                    , false, logoObjet.FautesCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[27]) .SetValues(logoObjet.FautesProvoqueesStrCumuleOuMoyen.ToString()          , false, logoObjet.FautesProvoqueesCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[28]) .SetValues(logoObjet.EvaluationStrCumuleOuMoyen.ToString()                , false, logoObjet.EvaluationCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[29]) .SetValues(logoObjet.NombreDeMinutesAVirguleStrCumuleOuMoyen.ToString(), false, logoObjet.MinuteCumuleOuMoyen, true);
            }
            
            // Team cells 6 to 26 are rewritten, and cells 0 to 5 keep what RemplirTableaux wrote.
            for (var i = 0; i < dataGrid_collective.Rows.Count; i++)
            {
                var objetData                       = (ListStatsCompetitionTeam)dataGrid_collective.Rows[i].AssociatedObject;
                RowData logo                        = dataGrid_collective.Rows[i];

                ((CellDataText)logo.Cells[6]) .SetValues(objetData.PointsStrCumuleOuMoyen.ToString()                , false, objetData.PointsCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[7]) .SetValues(objetData.NoteDefenseStrCumuleOuMoyen.ToString()           , false, objetData.NoteDefenseCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[8]) .SetValues(objetData.Tir_reussisStrCumuleOuMoyen.ToString()           , false, objetData.Tir_reussisCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[9]) .SetValues(objetData.Tir_tentesStrCumuleOuMoyen.ToString()            , false, objetData.Tir_tentesCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[10]).SetValues(objetData.PourcentageStrCumuleOuMoyen.ToString()           , false, objetData.PourcentageCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[11]).SetValues(objetData.Trois_pts_reussisStrCumuleOuMoyen.ToString()     , false, objetData.Trois_pts_reussisCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[12]).SetValues(objetData.Trois_pts_tentesStrCumuleOuMoyen.ToString()      , false, objetData.Trois_pts_tentesCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[13]).SetValues(objetData.Pourcentage3ptsStrCumuleOuMoyen.ToString()       , false, objetData.Pourcentage3ptsCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[14]).SetValues(objetData.Lf_reussisStrCumuleOuMoyen.ToString()            , false, objetData.Lf_reussisCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[15]).SetValues(objetData.Lf_tentesStrCumuleOuMoyen.ToString()             , false, objetData.Lf_tentesCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[16]).SetValues(objetData.PourcentageLfStrCumuleOuMoyen.ToString()         , false, objetData.PourcentageLfCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[17]).SetValues(objetData.RebondsDefStrCumuleOuMoyen.ToString()            , false, objetData.RebondsDefCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[18]).SetValues(objetData.RebondsOffStrCumuleOuMoyen.ToString()            , false, objetData.RebondsOffCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[19]).SetValues(objetData.RebondsTotauxStrCumuleOuMoyen.ToString()         , false, objetData.RebondsTotauxCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[20]).SetValues(objetData.PassesDecisivesStrCumuleOuMoyen.ToString()       , false, objetData.PassesDecisivesCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[21]).SetValues(objetData.InterceptionsStrCumuleOuMoyen.ToString()         , false, objetData.InterceptionsCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[22]).SetValues(objetData.ContresStrCumuleOuMoyen.ToString()               , false, objetData.ContresCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[23]).SetValues(objetData.BallesPerduesStrCumuleOuMoyen.ToString()         , false, objetData.BallesPerduesCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[24]).SetValues(objetData.FautesStrCumuleOuMoyen.ToString()                , false, objetData.FautesCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[25]).SetValues(objetData.FautesProvoqueesStrCumuleOuMoyen.ToString()      , false, objetData.FautesProvoqueesCumuleOuMoyen, true);
                ((CellDataText)logo.Cells[26]).SetValues(objetData.EvaluationStrCumuleOuMoyen.ToString()            , false, objetData.EvaluationCumuleOuMoyen, true);
            }
        }
        catch(Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SetValuesTables"));
        }
    }

    /// <summary>
    /// Met à jour la notification avec le nombre de filtres utilisé
    /// </summary>
    private void RefreshNotifications()
    {
        // The count is the number of ticked phases plus how many of the four filter checkboxes are
        // ticked. Example: three phases with two ticked and all four filters ticked gives 6, shown
        // in green; a count of 0 is shown in red.
        int count = _phasesAjouteesJoueurs.Where(u => u.Value).Count() + (radio_defaites.IsChecked ? 1 : 0) + (radio_victoires.IsChecked ? 1 : 0) + (radio_dom.IsChecked ? 1 : 0) + (radio_ext.IsChecked ? 1 : 0);
        button_filters.SetNotification(count.ToString(), count == 0 ? GameController.This.StylesResources.ColorRed : GameController.This.StylesResources.ColorGreen, GameController.This.StylesResources.ColorTextSwitched);
    }
    /// <summary>
    /// Toggles the filter panel, using button_filters.Tag as its open state. A Tag of 0 opens the
    /// panel and clears the refresh flag, so only changes made while it is open cause a refill. Any
    /// other value closes it through CacherFiltres.
    /// </summary>
    public void filtre_Click()
    {
        if (Convert.ToInt32(button_filters.Tag) == 0)
        {
            button_filters.Tag = 1;

            _shouldWeRefreshDatagrid = false;
            panel_filters.gameObject.SetActive(true);
        }
        else
        {
            CacherFiltres();
        }
    }
    /// <summary>
    /// Hides the panel and marks it closed. It refills both grids only when a filter handler has
    /// set _shouldWeRefreshDatagrid since the panel was opened. The flag is cleared on the next
    /// opening, not here.
    /// </summary>
    private void CacherFiltres()
    {
        panel_filters.gameObject.SetActive(false);
        button_filters.Tag = 0;

        if (_shouldWeRefreshDatagrid)
        {
            IEnumerator coroutine = RemplirTableaux();
            StartCoroutine(coroutine);
        }
    }

    /// <summary>
    /// The validate button only closes the panel; any refill comes from CacherFiltres.
    /// </summary>
    public void ButtonValidateFilters()
    {
        CacherFiltres();
    }

    /// <summary>
    /// Ajoute une phase dans la grillle de phase.
    /// </summary>
    /// <param name="id_phase">L'id de la phase à afficher</param>
    /// <param name="isChecked">Permet de savoir s'il doit être coché ou non.</param>
    private void AddAPhaseCheckbox(int id_phase, bool isChecked)
    {
        // Appends one auto-sized row definition, then a checkbox placed on that last row and
        // anchored to the left middle. The checkbox Tag holds the phase id, which rect_Checked
        // reads back to update _phasesAjouteesJoueurs. Its label is the phase name from the
        // competition service.
        try
        {
            grid_competitions.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0));

            GameObject instantiateCheckbox                          = Instantiate(GameController.This.Prefabs.Checkbox);

            RectTransform rectTransform                             = instantiateCheckbox.transform as RectTransform;
            rectTransform.anchorMin                                 = new Vector2(0f, 0.5f);
            rectTransform.anchorMax                                 = new Vector2(0f, 0.5f);
            rectTransform.pivot                                     = new Vector2(0f, 0.5f);

            GridElement grid                                        = instantiateCheckbox.GetComponent<GridElement>();
            grid.margin                                             = MarginTypes.MarginTextVerticalSmall;
            // Index of the row definition just added, so checkboxes stack in the order this method
            // is called.
            grid.row                                                = grid_competitions.Rows.Count - 1;

            ExtendedCheckbox checkbox                               = instantiateCheckbox.GetComponent<ExtendedCheckbox>();
            checkbox.IsChecked                                      = isChecked;
            checkbox.Text                                           = Competitions_SVC.RechercherPhaseFromChampionnat(_idCompetition, id_phase, 0);
            checkbox.Tag                                            = id_phase;
            checkbox.CheckedChanged.AddListener(rect_Checked);

            instantiateCheckbox.transform.SetParent(grid_competitions.transform);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AddAPhaseCheckbox"));
        }
    }

    /// <summary>
    /// Like the three handlers below it, this stores the new value in its flag and marks the grids
    /// for a refill when the panel closes. Nothing is recomputed immediately.
    /// </summary>
    public void exterieur_Checked(bool newValue)
    {
        displayAwayGames        = newValue;
        _shouldWeRefreshDatagrid = true;
    }
    public void domicile_Checked(bool newValue)
    {
        displayHomeGames        = newValue;
        _shouldWeRefreshDatagrid = true;
    }
    public void defaite_Checked(bool newValue)
    {
        DisplayLosses           = newValue;
        _shouldWeRefreshDatagrid = true;
    }
    public void victoire_Checked(bool newValue)
    {
        displayWins             = newValue;
        _shouldWeRefreshDatagrid = true;
    }
    /// <summary>
    /// Updates the tick of the phase whose id is in the checkbox Tag. A refill is marked only when
    /// that phase is already in the map.
    /// </summary>
    public void rect_Checked(ExtendedCheckbox checkbox, bool newValue)
    {
        try
        {
            // Convert.ToByte throws OverflowException for a Tag above 255. The catch below logs
            // it, and the map stays unchanged.
            var id_phase                                        = Convert.ToByte(checkbox.Tag);
            if (_phasesAjouteesJoueurs.ContainsKey(id_phase))
            {
                // Remove then Add leaves the key with newValue, the same result as assigning
                // through the indexer.
                _phasesAjouteesJoueurs.Remove(id_phase);
                _phasesAjouteesJoueurs.Add(id_phase, newValue);

                _shouldWeRefreshDatagrid = true;
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("rect_Checked"));
        }
    }

    /// <summary>
    /// Shows the player grid when this radio becomes ticked. The call made when it is unticked does
    /// nothing.
    /// </summary>
    public              void radio_individuel_Checked(bool newValue)
    {
        try
        {
            if (newValue)
            {
                dataGrid_individual.gameObject.SetActive(true);
                dataGrid_collective.gameObject.SetActive(false);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("radio_individuel_Checked"));
        }
    }

    /// <summary>
    /// Shows the team grid when this radio becomes ticked. The call made when it is unticked does
    /// nothing.
    /// </summary>
    public              void radio_collectif_Checked(bool newValue)
    {
        try
        {
            if (newValue)
            {
                dataGrid_individual.gameObject.SetActive(false);
                dataGrid_collective.gameObject.SetActive(true);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("radio_collectif_Checked"));
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
  
    /// <summary>
    /// Méthode permettant de mettre à jour l'objet en mode appel à chaud. Attention à ré-instancier toutes les propriétés nécessaires de l'objet dans cette méthode
    /// </summary>
    /// <param name="id_competition"></param>
    /// <param name="refresh"></param>
    public void Update(int id_competition, bool refresh = true)
    {
        // Entry point for showing a competition. With refresh false, the player grid is left with
        // fresh columns and no rows, and the data and phase checkboxes stay as they were, until
        // Remplir is called.
        _idCompetition                                          = id_competition;

        // Must come before InitialiserTableauIndiv, which reads _championnat.Sexe to build the
        // player header.
        _championnat                                            = Competitions_SVC.RechercherCompetitionParId(id_competition);

        InitialiserTableauIndiv();
        if (refresh)
            Remplir();
    }
}
