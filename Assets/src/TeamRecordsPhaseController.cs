/*
 * Shows a team's player records for one competition phase in a sortable grid. The grid is filtered
 * by a list of competition radios, a list of phase radios, a record type, a totals-or-averages
 * choice and a minimum-games slider. Update(int, bool) loads the team first; then Remplir builds
 * the page from scratch, or RemplirBack rebuilds it from a StateUserControl written by GetState.
 * Checking a competition rebuilds the phase radios, and checking a phase, changing a combo box or
 * moving the slider calls RafraichirLesRecords, which queries Records_Equipes_SVC, refills the
 * grid and sorts it on the chosen record's column. Two flags hold off combo-box reloads until both
 * filter lists exist, and grid cell and column positions are shared by Init, RafraichirLesRecords,
 * SetValuesTables and the sort switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using LibLOCA;
using LibMEMOIRE;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.IHM;
using LibMETIER.Statistiques;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;

using Assets.Scripts.UIElements;

using LibSVC.Design;

/// <summary>
/// Expected call order is Update(id) to set the team, then Remplir for a fresh page or RemplirBack
/// with a state from GetState; the radio handlers and the combo box and slider handlers then drive
/// every later reload.
/// </summary>
public class TeamRecordsPhaseController : MonoBehaviour, IPageBPM, IPageEquipe
{
    /// <summary>
    /// Holds one row per record returned by the service; its column order is fixed in Init and
    /// relied on by cell indexes elsewhere.
    /// </summary>
    public Datagrid dataGrid2;

    public ExtendedTextController textblock_minimum_matchs;
    public ExtendedTextController textblock_minimum_matchs_valeur;
    /// <summary>
    /// Offers a totals or averages radio pair; Init registers SetValuesTables as its callback, and
    /// the totals/averages combo box keeps its radios in step.
    /// </summary>
    public AverageOrOverallController type_affichage_stats;

    /// <summary>
    /// Index 0 is totals and index 1 is averages, as built in Init; RafraichirLesRecords turns that
    /// index into the byte sent to the service.
    /// </summary>
    public ComboBox comboBox_types_record_cumule_moyenne;
    /// <summary>
    /// Its SelectedIndex indexes _listeTypesRecord, whose order is set by sorting on localized
    /// names.
    /// </summary>
    public ComboBox comboBox_types_record;
    public ExtendedTextController titre_page;
    public ExtendedTextController textblock_type_record;

    /// <summary>
    /// Drives _nbMatchsAJouer through the three Slider_ handlers below.
    /// </summary>
    public SliderController slider;

    /// <summary>
    /// Both grids receive one Auto row per radio, and each radio is placed in the row just added.
    /// </summary>
    public Assets.Scripts.UIElements.ExtendedGrid filtresPhases;
    public Assets.Scripts.UIElements.ExtendedGrid filtresCompetitions;

    #region Properties
    /// <summary>
    /// Set only by Update(int, bool); Init, GetIdEquipe and every service query read it, so they
    /// fail until Update has run.
    /// </summary>
    private LibMETIER.Equipes.Equipe _equipe;

    /// <summary>
    /// Pairs each competition id with its radio; the first entry's radio owns the ToggleGroup
    /// shared by the others.
    /// </summary>
    private List<Tuple<int, ExtendedCheckbox>> _competitions;
    /// <summary>
    /// Holds competition id, phase id and radio for each phase shown; RafraichirLesRecords and
    /// GetState find the checked phase here.
    /// </summary>
    private List<Tuple<int, int, ExtendedCheckbox>> _phases;

    /// <summary>
    /// Built in the same order as the combo box options, so comboBox_types_record.SelectedIndex
    /// picks the matching record type here.
    /// </summary>
    private List<CompetitionRecordsPhaseController.ElementComboBoxRecord> _listeTypesRecord;

    /// <summary>
    /// Set true by InitialiserLesTypesDeRecords and cleared by RemplirBack while it restores combo
    /// box indexes.
    /// </summary>
    private bool _isComboBoxInit;
    /// <summary>
    /// Cleared by Remplir and set true once RemplirLesPhasesDeLaCompetition has built the phase
    /// radios.
    /// </summary>
    private bool _isPhasesInit;

    /// <summary>
    /// Set at the end of Remplir and RemplirBack; since their inner calls log their own exceptions,
    /// it turns true even if one of those calls stopped partway.
    /// </summary>
    public bool AEeteRempli = false;

    /// <summary>
    /// Replaced by a new list on each refresh and filled in the order the service returned the
    /// records, before the grid is sorted.
    /// </summary>
    public List<ListeStatistiquesArchivesJoueurs> _DataRecords
    {
        get;
        set;
    }

    /// <summary>
    /// Starts at 0; it is changed by the slider handlers and by RemplirBack, and is passed to the
    /// service as the minimum number of games.
    /// </summary>
    private int _nbMatchsAJouer;
    #endregion

    #region Methods
    /// <summary>
    /// Resets the controls and rebuilds the grid columns; it does not load records, so Remplir and
    /// RemplirBack call it before building the radios.
    /// </summary>
    public void Init()
    {
        try
        {
            // Pushes the stored minimum onto the slider when it differs, or when its label is
            // still empty, so the label and _nbMatchsAJouer stay in step.
            if (this.slider.Value != _nbMatchsAJouer || textblock_minimum_matchs_valeur.Text == null || textblock_minimum_matchs_valeur.Text.Length == 0)
            {
                this.slider.Value = _nbMatchsAJouer;
            }


            type_affichage_stats.ClearCallBackMethods();
            // Cleared first so that calling Init again does not register SetValuesTables twice.
            type_affichage_stats.AddACallBackMethod(SetValuesTables);


            // Clearing before adding keeps a second Init call from appending a second pair of
            // options.
            this.comboBox_types_record_cumule_moyenne.ClearItems();

            // Option 0 is totals and is preselected; RafraichirLesRecords sends index 0 to the
            // service as 1 and any other index as 0.
            List<ComboBox.OptionData> options_cumule_moyenne = new List<ComboBox.OptionData>() {
                new ComboBox.OptionData(Localisation.GetStringFromResources("COMPETITION_RECORD_TOTAL")) { isSelected = true },
                new ComboBox.OptionData(Localisation.GetStringFromResources("COMPETITION_RECORD_AVERAGE"))
            };

            this.comboBox_types_record_cumule_moyenne.AddItems(options_cumule_moyenne);

            // Matches the preselected totals option so the radio pair and the combo box agree
            // after Init.
            this.type_affichage_stats.radio_button_cumulees.IsChecked = true;


            this.textblock_minimum_matchs.Text = Localisation.GetStringFromResources("COMPETITION_RECORD_MINIMUM_GAMES") + Localisation.GetColon();

            // Also sets _isComboBoxInit to true on success, which RemplirBack then clears again
            // for the duration of its restore.
            this.InitialiserLesTypesDeRecords();

            this.titre_page.Text = Localisation.GetStringFromResources("JOUEUR_DETAILS_RECORDS");
            this.textblock_type_record.Text = Localisation.GetStringFromResources("COMPETITION_RECORD_TYPE") + Localisation.GetColon();

            dataGrid2.gameController = GameController.This;
            dataGrid2.ClearColumns();
            dataGrid2.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");

            // Its result is appended to the resource key of the player column title, so that title
            // follows the team's sex.
            String LibSexe = Design_SVC.RechercherStringSexe(this._equipe.Sexe);

            // Positions here are not grid column positions: from columnPts onward, column k takes
            // tab_titles[k + 1], e.g. columnPts at position 7 reads tab_titles[8].
            string[] tab_titles = new string[] {   
                Localisation.GetStringFromResources("ENTRAINEMENT_JOUEUR"+LibSexe),
                string.Empty,
                Localisation.GetStringFromResources("DATE"),
                string.Empty,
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

            // Indexed in parallel with tab_titles, so a column's title and tooltip always come
            // from the same position.
            string[] tab_tooltips = new string[] {  
                Localisation.GetStringFromResources("ENTRAINEMENT_JOUEUR"),
                Localisation.GetStringFromResources("JOUEUR_DETAIL_LABEL_NATION"),
                Localisation.GetStringFromResources("LISTE_AFFICHAGE_POSTE"),
                string.Empty, 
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

            // ClearRows here also empties rows from an earlier fill, so a rebuilt page shows the
            // no-data text until RafraichirLesRecords adds rows.
            dataGrid2.gameController = GameController.This;
            dataGrid2.ClearColumns();
            dataGrid2.ClearRows();

            dataGrid2.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");

            // The shortlist button and the player name stay visible while the grid scrolls
            // sideways.
            dataGrid2.FrozenColumns = 2;
            // Column 0 holds the shortlist button added first by RafraichirLesRecords; every later
            // index in this file counts it.
            dataGrid2.AddColumn("columnShortList", string.Empty, string.Empty, false, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGrid2.AddColumn("columnNamePlayer", tab_titles[0], tab_tooltips[0], true, SizeTypes.Star, 0, 200, true, SortType.Ascending, true);
            dataGrid2.AddColumn("columnNationality", tab_titles[1], tab_tooltips[1], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGrid2.AddColumn("columnDate", tab_titles[2], tab_tooltips[2], false, SizeTypes.Auto, 0, 110f, true, SortType.Ascending, false);
            dataGrid2.AddColumn("columnLogoTeam", tab_titles[4], tab_tooltips[4], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGrid2.AddColumn("columnNameTeam", tab_titles[5], tab_tooltips[5], true, SizeTypes.Custom, 150, 0, true, SortType.Ascending, true);
            // Statistic columns from here on default to a descending sort, while the identity
            // columns above default to ascending.
            dataGrid2.AddColumn("columnGamePlayed", tab_titles[6], tab_tooltips[6], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("columnPts", tab_titles[8], tab_tooltips[8], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("column2ptsMade", tab_titles[9], tab_tooltips[9], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("column2ptsAttempts", tab_titles[10], tab_tooltips[10], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("column2ptsPercentage", tab_titles[11], tab_tooltips[11], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("column3ptsMade", tab_titles[12], tab_tooltips[12], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("column3ptsAttempts", tab_titles[13], tab_tooltips[13], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("column3ptsPercentage", tab_titles[14], tab_tooltips[14], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("columnLfMade", tab_titles[15], tab_tooltips[15], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("columnLfAttempt", tab_titles[16], tab_tooltips[16], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("columnLfPercentage", tab_titles[17], tab_tooltips[17], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("columnRebDef", tab_titles[18], tab_tooltips[18], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("columnRebOff", tab_titles[19], tab_tooltips[19], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("columnRebTotal", tab_titles[20], tab_tooltips[20], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("columnAssists", tab_titles[21], tab_tooltips[21], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("columnSteals", tab_titles[22], tab_tooltips[22], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("columnBlocks", tab_titles[23], tab_tooltips[23], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("columnTurnovers", tab_titles[24], tab_tooltips[24], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("columnFouls", tab_titles[25], tab_tooltips[25], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("columnProvocatedFouls", tab_titles[26], tab_tooltips[26], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("columnEvaluation", tab_titles[27], tab_tooltips[27], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid2.AddColumn("columnMinutes", tab_titles[28], tab_tooltips[28], true, SizeTypes.Custom, 80, 0, true, SortType.Descending, false);

            // Column indexes are positions in dataGrid2.Columns, which follow AddColumn order, not
            // positions in tab_titles. Adding, removing or reordering a column above shifts these
            // groups and the sort mapping in RafraichirLesRecords.
            this.dataGrid2.AddGroupedColumn("columnGroupedShots", Localisation.GetStringFromResources("STATS_SHOTS"), new List<Column>() { dataGrid2.Columns[8], dataGrid2.Columns[9], dataGrid2.Columns[10],
            dataGrid2.Columns[11], dataGrid2.Columns[12], dataGrid2.Columns[13], dataGrid2.Columns[14], dataGrid2.Columns[15], dataGrid2.Columns[16]}, Localisation.GetStringFromResources("STATS_SHOTS"));
            // Groups positions 17 to 19 (defensive, offensive and total rebounds); the shots group
            // above covers positions 8 to 16.
            this.dataGrid2.AddGroupedColumn("columnGroupedRebounds", Localisation.GetStringFromResources("STAT_REBOND"), new List<Column>() { dataGrid2.Columns[17], dataGrid2.Columns[18], dataGrid2.Columns[19]}, Localisation.GetStringFromResources("STAT_REBOND"));

        }
        catch (Exception ex)
        {
            // Any exception above stops the rest of Init, for example leaving columns without
            // their groups; it is logged with the class and method name and not rethrown.
            Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }

    }
    /// <summary>
    /// Called back by type_affichage_stats; it re-reads each statistic from the object stored with
    /// the row, so no service query is made and the row order is kept.
    /// </summary>
    public void SetValuesTables()
    {
        try
        {
            // Rewrites each existing row's values in place rather than rebuilding the grid. Cell
            // indexes count from the first cell added in RafraichirLesRecords, the shortlist
            // button being cell 0, and must stay in step with that AddCell order.
            for (int i = 0; i < dataGrid2.Rows.Count; i++)
            {
                // Rows are read in current grid order, which after a sort differs from the order
                // of _DataRecords.
                RowData rowdata = dataGrid2.Rows[i];
                // The object given to AddRow in RafraichirLesRecords comes back here as
                // AssociatedObject.
                ListeStatistiquesArchivesJoueurs Element = (ListeStatistiquesArchivesJoueurs)rowdata.AssociatedObject;
                (rowdata.Cells[6] as CellDataText).SetValues(Element.MJStr.ToString(), false, Element.MJ, true);
                (rowdata.Cells[7] as CellDataText).SetValues(Element.PointsStr.ToString(), false, Element.Points, true);
                (rowdata.Cells[8] as CellDataText).SetValues(Element.Tir_reussisStrCumuleOuMoyen.ToString(), false, Element.Tir_reussisCumuleOuMoyen, true);
                (rowdata.Cells[9] as CellDataText).SetValues(Element.Tir_tentesStrCumuleOuMoyen.ToString(), false, Element.Tir_tentesCumuleOuMoyen, true);
                (rowdata.Cells[10] as CellDataText).SetValues(Element.PourcentageStr.ToString(), false, Element.Pourcentage, true);
                (rowdata.Cells[11] as CellDataText).SetValues(Element.Trois_pts_reussisStrCumuleOuMoyen.ToString(), false, Element.Trois_pts_reussisCumuleOuMoyen, true);
                (rowdata.Cells[12] as CellDataText).SetValues(Element.Trois_pts_tentesStrCumuleOuMoyen.ToString(), false, Element.Trois_pts_tentesCumuleOuMoyen, true);
                (rowdata.Cells[13] as CellDataText).SetValues(Element.PourcentageTroisPtsStr.ToString(), false, Element.PourcentageTroisPts, true);
                (rowdata.Cells[14] as CellDataText).SetValues(Element.Lf_reussisStrCumuleOuMoyen.ToString(), false, Element.Lf_reussisCumuleOuMoyen, true);
                (rowdata.Cells[15] as CellDataText).SetValues(Element.Lf_tentesStrCumuleOuMoyen.ToString(), false, Element.Lf_tentesCumuleOuMoyen, true);
                (rowdata.Cells[16] as CellDataText).SetValues(Element.PourcentageLfStr.ToString(), false, Element.PourcentageLf, true);
                (rowdata.Cells[17] as CellDataText).SetValues(Element.RebondsDefStr.ToString(), false, Element.RebondsDef, true);
                (rowdata.Cells[18] as CellDataText).SetValues(Element.RebondsOffStr.ToString(), false, Element.RebondsOff, true);
                (rowdata.Cells[19] as CellDataText).SetValues(Element.RebondsTotauxStr.ToString(), false, Element.RebondsTotaux, true);
                (rowdata.Cells[20] as CellDataText).SetValues(Element.PdStr.ToString(), false, Element.Pd, true);
                (rowdata.Cells[21] as CellDataText).SetValues(Element.InterceptionStr.ToString(), false, Element.Interceptions, true);
                (rowdata.Cells[22] as CellDataText).SetValues(Element.ContreStr.ToString(), false, Element.Contres, true);
                (rowdata.Cells[23] as CellDataText).SetValues(Element.BpStr.ToString(), false, Element.Bp, true);
                (rowdata.Cells[24] as CellDataText).SetValues(Element.FautesStrCumuleOuMoyen.ToString(), false, Element.FautesCumuleOuMoyen, true);
                (rowdata.Cells[25] as CellDataText).SetValues(Element.FautesProvoqueesStrCumuleOuMoyen.ToString(), false, Element.FautesProvoqueesCumuleOuMoyen, true);
                (rowdata.Cells[26] as CellDataText).SetValues(Element.EvaluationStr.ToString(), false, Element.Evaluation, true);
                (rowdata.Cells[27] as CellDataText).SetValues(Element.MinStr.ToString(), false, Element.TempsDeJeu, true);
            }
        }
        catch (Exception exc)
        {
            // A failure on one row stops the loop there, so later rows keep their previous values.
            Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Builds the record type choices and the combo box options from one list so that their indexes
    /// match.
    /// </summary>
    private void InitialiserLesTypesDeRecords()
    {
        try
        {
            this.comboBox_types_record.ClearItems();

            // A fresh list on each call; the type codes are only handed to the service and to the
            // sort switch in RafraichirLesRecords.
            _listeTypesRecord = new List<CompetitionRecordsPhaseController.ElementComboBoxRecord>();
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 10, Name: Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 11, Name: Localisation.GetStringFromResources("STATS_TIRS_3_TENTES")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 14, Name: Localisation.GetStringFromResources("CARRIERE_T_11")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 7, Name: Localisation.GetStringFromResources("CARRIERE_T_10")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 15, Name: Localisation.GetStringFromResources("CARRIERE_T_13")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 6, Name: Localisation.GetStringFromResources("CARRIERE_T_8")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 12, Name: Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 13, Name: Localisation.GetStringFromResources("STATS_TIRS_1_TENTES")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 0, Name: Localisation.GetStringFromResources("CARRIERE_T_12")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 5, Name: Localisation.GetStringFromResources("CARRIERE_T_9")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 1, Name: Localisation.GetStringFromResources("STATS_POINTS")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 2, Name: Localisation.GetStringFromResources("CARRIERE_T_7")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 3, Name: Localisation.GetStringFromResources("STATS_REBONDS_DEF")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 4, Name: Localisation.GetStringFromResources("STATS_REBONDS_OFF")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 8, Name: Localisation.GetStringFromResources("STATS_TIRS_REUSSIS")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 9, Name: Localisation.GetStringFromResources("STATS_TIRS_TENTES")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 52, Name: Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_LF")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 50, Name: Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS")));
            _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord(TypeRecord: 51, Name: Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_3_PTS")));

            // Sorted by localized name, so the display order and SelectedIndex meaning depend on
            // the language. Saved state keeps the index, not the record type.
            _listeTypesRecord = _listeTypesRecord.OrderBy(u => u.Name).ToList();

            // One option per sorted entry, in the same order, so option i describes
            // _listeTypesRecord[i].
            List<ComboBox.OptionData> options = new List<ComboBox.OptionData>();
            for (int i = 0; i < _listeTypesRecord.Count; i++)
            {
                // The "points" record (type 1) is preselected whatever its position after sorting.
                options.Add(new ComboBox.OptionData(_listeTypesRecord[i].Name) { isSelected = _listeTypesRecord[i].TypeRecord == 1 });
            }

            // ClearItems above means repeated calls replace the options instead of appending to
            // them.
            this.comboBox_types_record.AddItems(options);

            // Only reached when the list and options were built; an exception above leaves the
            // flag as it was.
            _isComboBoxInit = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }

    }

    #region Update
    /// <summary>
    /// Unity calls this every frame; the body is empty, and it is separate from the public
    /// Update(int, bool) that loads the team.
    /// </summary>
    private void Update()
    {

    }
    #endregion

    #region Création dynamique des checkbox
    /// <summary>
    /// Builds a fresh page: Init first, then the phase list is emptied, and finally the competition
    /// radios, whose default check loads phases and records.
    /// </summary>
    public void Remplir()
    {
        try
        {
            // Must come before RemplirCompetitions because it builds the grid columns that
            // RafraichirLesRecords fills.
            this.Init();

            // Clearing the flag and the list keeps combo box changes from reloading until new
            // phase radios exist.
            _isPhasesInit = false;
            _phases = new List<Tuple<int, int, ExtendedCheckbox>>();
            GameController.This.Prefabs.ClearChildren(this.filtresPhases.gameObject);
            this.filtresPhases.Rows.Clear();

            // Called with no id, so the first competition returned by the service is checked,
            // which in turn fills the phases and loads records.
            RemplirCompetitions();

            AEeteRempli = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Rebuilds the competition radios from the competitions where the team has records; a positive
    /// id_competition_checked selects that competition instead of the first.
    /// </summary>
    public void RemplirCompetitions(int id_competition_checked = 0)
    {
        try
        {
            // Must be emptied before any radio is added, because AjouterUneRadioCompetition uses
            // an empty list to decide which radio owns the ToggleGroup.
            _competitions = new List<Tuple<int, ExtendedCheckbox>>();

            // Destroys the previous radios and their row definitions, so radios never pile up
            // across calls.
            GameController.This.Prefabs.ClearChildren(this.filtresCompetitions.gameObject);
            this.filtresCompetitions.Rows.Clear();
            // Returns competition ids for _equipe; the loop below keeps their order.
            List<int> _competitionsPossibles = Records_Equipes_SVC.RechercherToutesLesCompetitionsOuLEquipeADesRecordsSurUneSaison(this._equipe.IdEquipe);

            for (int i = 0; i < _competitionsPossibles.Count; i++)
            {
                // Skips duplicate ids and ids of 0 or below, so the "all competitions" radio is
                // never built here even though AjouterUneRadioCompetition handles id 0.
                if (_competitions.Count(u => u.Item1 == _competitionsPossibles[i]) == 0 && _competitionsPossibles[i] > 0)
                { 
                    // The radio is created already checked when it matches the competition to
                    // restore; setting IsChecked may fire Competition_Checked and fill the phases.
                    ExtendedCheckbox extended_checkbox = AjouterUneRadioCompetition(_competitionsPossibles[i], id_competition_checked > 0 && _competitionsPossibles[i] == id_competition_checked);
                    // Added before the IsChecked assignment below so that, when the check handler
                    // runs, RafraichirLesRecords already finds this radio in _competitions.
                    _competitions.Add(new Tuple<int, ExtendedCheckbox>(_competitionsPossibles[i], extended_checkbox));
                    // With no competition to restore, the first entry of the service list is
                    // checked. If that entry was skipped because its id is 0 or below, no
                    // competition ends up checked.
                    if (i == 0 && id_competition_checked == 0)
                    {
                        extended_checkbox.IsChecked = true;
                    }
                }

            }

        }
        catch (Exception exc)
        {
            Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Restores a page from a state written by GetState: filters first, then competitions and
    /// phases, then the grid's own saved state.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            this.Init();
            // Clearing this flag stops the combo box SelectedIndex assignments below from each
            // triggering a reload before the competition and phase radios exist.
            _isComboBoxInit = false;

            // These keys must match the names written by GetState; a missing key throws and the
            // catch below logs it, leaving the page partly restored.
            int _phasePrecedemmentCochee = Convert.ToInt32(state.VariablesToRemember["phase_checked"]);
            int _competitonPrecedemmentCochee = Convert.ToInt32(state.VariablesToRemember["id_competition_checked"]);

            // Stored before the slider is moved so that, if the slider reports the change,
            // NombreDeMatchsMinimumChange sees an equal value, e.g. 5 restored gives floor 5 equal
            // to 5 and no reload.
            this._nbMatchsAJouer = Convert.ToInt32(state.VariablesToRemember["_nbMatchsAJouer"]);
            this.slider.Value = _nbMatchsAJouer;

            // Setting this index can run the cumule/moyenne handler, which syncs the radio pair
            // while the cleared flag blocks the reload.
            this.comboBox_types_record_cumule_moyenne.SelectedIndex = Convert.ToInt32(state.VariablesToRemember["comboBox_types_record_cumule_moyenne"]);
            int type_record = Convert.ToInt32(state.VariablesToRemember["comboBox_types_record"]);
            // The stored value is a combo box index, not a record type code, so it resolves
            // through the language-dependent sort of _listeTypesRecord.
            this.comboBox_types_record.SelectedIndex = type_record;

            this._isComboBoxInit = true;

            // Competitions are rebuilt before the phases so that the restored competition radio
            // exists; the phases are then filled explicitly with the saved phase checked.
            RemplirCompetitions(_competitonPrecedemmentCochee);
            // Needed because a radio restored by RemplirCompetitions is created checked before its
            // listener is attached, so checking it there does not fill the phases.
            RemplirLesPhasesDeLaCompetition(_competitonPrecedemmentCochee, _phasePrecedemmentCochee);
            // Applied last so the restored sort and scroll settle on the rows loaded by the phase
            // selection above.
            this.dataGrid2.RestoreStateDatagrid((StateDatagridUC)state.VariablesToRemember["dataGrid2"]);

            // Reached even if a helper call above logged an exception, because the helpers catch
            // their own.
            AEeteRempli = true;


        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Saves every value RemplirBack reads back; the key names here and there must stay identical.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();

        // Sort and scroll state is wrapped in StateDatagridUC, the type RemplirBack casts it back
        // to.
        state.AddVariableToRemember("dataGrid2", new StateDatagridUC(this.dataGrid2.SaveDatagridsState()));
        state.AddVariableToRemember("comboBox_types_record", this.comboBox_types_record.SelectedIndex);
        state.AddVariableToRemember("comboBox_types_record_cumule_moyenne", this.comboBox_types_record_cumule_moyenne.SelectedIndex);
        // Stored as the whole number of games, not the raw slider value.
        state.AddVariableToRemember("_nbMatchsAJouer", this._nbMatchsAJouer);

        // Falls back to 0 when nothing is checked; on restore, 0 means "check the first entry".
        state.AddVariableToRemember("phase_checked", this._phases.Where(u => u.Item3.IsChecked == true).FirstOrDefault()?.Item2 ?? 0);
        // Stores the competition id held in the tuple; 0 makes RemplirCompetitions check the first
        // competition again.
        state.AddVariableToRemember("id_competition_checked", this._competitions.Where(u => u.Item2.IsChecked == true).FirstOrDefault()?.Item1 ?? 0);
        return state;
    }

    /// <summary>
    /// Always allows the page to stay displayed; it has no conditions to check.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return true;
    }

    #region Gestion des radios de compétiton
    /// <summary>
    /// Forwards the competition id from a RecordsJoueur to the id-based overload.
    /// </summary>
    private ExtendedCheckbox AjouterUneRadioCompetition(LibMETIER.Statistiques.RecordsJoueur record_joueur, bool isChecked)
    {
        return this.AjouterUneRadioCompetition(record_joueur.IdCompetition, isChecked);
    }

    /// <summary>
    /// Creates one competition radio in a new grid row, labels it and joins it to the single-choice
    /// group; the caller adds it to _competitions afterwards.
    /// </summary>
    private ExtendedCheckbox AjouterUneRadioCompetition(int id_competition, bool isChecked)
    {
        // The row is added first so that Rows.Count - 1 below addresses it.
        this.filtresCompetitions.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));

        // Each call instantiates a new copy of the shared radio prefab; ClearChildren in
        // RemplirCompetitions removes these copies.
        GameObject objet_radio = UnityEngine.Object.Instantiate(GameController.This.Prefabs.RadioButton);
        var objet_rt = objet_radio.transform as RectTransform;
        // Anchor and pivot at the left middle keep the radio left-aligned and vertically centred
        // in its row.
        objet_rt.anchorMin = new Vector2(0, 0.5f);
        objet_rt.anchorMax = new Vector2(0, 0.5f);
        objet_rt.pivot = new Vector2(0, 0.5f);

        GridElement extendedChart = objet_radio.GetComponent<GridElement>();
        extendedChart.margin = MarginTypes.MarginTextVerticalSmall;
        // For the third radio, Rows.Count is 3 after the row above is added, so it goes into row
        // 2.
        extendedChart.row = this.filtresCompetitions.Rows.Count - 1;

        ExtendedCheckbox checkbox_radio = objet_radio.GetComponent<ExtendedCheckbox>();
        // Assigned before the listener is attached, so checking the radio here does not call
        // Competition_Checked.
        checkbox_radio.IsChecked = isChecked;

        if (id_competition == 0)
        {
            checkbox_radio.Text = Localisation.GetStringFromResources("RECORD_TOUTES_COMPETITIONS_CONFONDUES");
        }
        else
        {
            // A positive id is looked up by Competitions_SVC for its display name.
            checkbox_radio.Text = Competitions_SVC.RechercherCompetitionParId(id_competition).NomCompetition;
        }

        // Competition_Checked reads the id back from the Tag through Convert.ToInt32.
        checkbox_radio.Tag = id_competition;
        checkbox_radio.CheckedChanged.AddListener(this.Competition_Checked);

        // The first radio created owns the ToggleGroup and every later radio joins that group,
        // which makes the list behave as single choice. _competitions is only appended after this
        // returns, so its Count is 0 only for the very first radio.
        if (_competitions.Count == 0)
        {
            ToggleGroup tg = objet_radio.gameObject.AddComponent<ToggleGroup>();
            checkbox_radio.group = tg;
        }
        else
        {
            checkbox_radio.group = _competitions[0].Item2.group;
        }

        // Parenting under filtresCompetitions places the radio in that grid's layout.
        objet_radio.transform.SetParent(this.filtresCompetitions.transform);

        return checkbox_radio;
    }

    /// <summary>
    /// Runs for each state change of a competition radio; only a check acts, so leaving a radio
    /// does not rebuild anything.
    /// </summary>
    private void Competition_Checked(ExtendedCheckbox extendedCheckbox, bool value)
    {
        if (value == true)
        {
            // The Tag set in AjouterUneRadioCompetition.
            int id_competition = Convert.ToInt32(extendedCheckbox.Tag);
            // Id 0 or below stands for all competitions, which have no phases, so the phase list
            // is emptied and records are loaded straight away.
            if (id_competition > 0)
            {
                this.RemplirLesPhasesDeLaCompetition(id_competition);
            }
            else
            {
                // Empties the phase radios for an id of 0 or below; because this does not reset
                // _phases, RafraichirLesRecords still reads the phase held there.
                GameController.This.Prefabs.ClearChildren(this.filtresPhases.gameObject);
                this.filtresPhases.Rows.Clear();
                RafraichirLesRecords();
            }
            
        }
    }
    #endregion

    #region Gestion des radios de phase
    /// <summary>
    /// Rebuilds the phase radios of one competition, listing current phases first and past phases
    /// after them, and checks either the first current phase or the saved phase.
    /// </summary>
    private void RemplirLesPhasesDeLaCompetition(int id_competition, int id_phase_checked = 0)
    {
        try
        {
            // A fresh list makes the first phase radio created take ownership of a new
            // ToggleGroup.
            _phases = new List<Tuple<int, int, ExtendedCheckbox>>();
            GameController.This.Prefabs.ClearChildren(this.filtresPhases.gameObject);
            this.filtresPhases.Rows.Clear();

            // The same lookup also supplies the past phases and the phase names used below.
            Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
            for (int i = 0; i < competition.Regles.ListePhases.Count; i++)
            {
                // The list was emptied above, so this check only skips a phase id already listed
                // in this call.
                if (_phases.Count(u => u.Item1 == id_competition && u.Item2 == competition.Regles.ListePhases[i].Id) == 0)
                {
                    ExtendedCheckbox extended_checkbox = AjouterUneRadioPhase(competition.Regles.ListePhases[i].Id, competition.Regles.ListePhases[i].NomPhase);
                    // Added before the possible check below so that Phase_Checked, and then
                    // RafraichirLesRecords, can find this radio in _phases.
                    _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, competition.Regles.ListePhases[i].Id, extended_checkbox));
                    // The first current phase is checked by default unless a saved phase id is
                    // given, in which case only that phase is checked.
                    if ((i == 0 && id_phase_checked == 0) || (id_phase_checked > 0 && id_phase_checked == competition.Regles.ListePhases[i].Id))
                    {
                        extended_checkbox.IsChecked = true;
                    }
                }
            }

            //On ajoute les anciennes phases dans le tas
            List<LibMETIER.Competitions.Phases.PhaseCompetition> anciennesPhases = competition.Regles.ListeAnciennesPhases.OrderByDescending(u => u.DateDernierMatchHistoire).ThenBy(u => u.Ordre).ToList();

            // Past phases are listed after the current ones, most recently played first; they are
            // checked only when restoring a saved phase, never by default.
            for (int i = 0; i < anciennesPhases.Count; i++)
            {
                // Skips a past phase whose id is already listed among the current ones or earlier
                // past ones.
                if (_phases.Count(u => u.Item1 == id_competition && u.Item2 == anciennesPhases[i].Id) == 0)
                {
                    // Past phase names come from Phases_SVC rather than from the phase object
                    // itself.
                    ExtendedCheckbox extended_checkbox = AjouterUneRadioPhase(anciennesPhases[i].Id, Phases_SVC.RechercherNomDelaPhase(competition, anciennesPhases[i].Id, true));
                    _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, anciennesPhases[i].Id, extended_checkbox));
                    if (id_phase_checked > 0 && id_phase_checked == anciennesPhases[i].Id)
                    {
                        extended_checkbox.IsChecked = true;
                    }
                }
            }

            // If the saved id matches no listed phase, no radio is checked and no records load
            // from this method, though the flag is still set.
            _isPhasesInit = true;
        }
        catch (Exception exc)
        {
            Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Creates one phase radio in a new row of filtresPhases, mirroring AjouterUneRadioCompetition
    /// except that it always starts unchecked.
    /// </summary>
    private ExtendedCheckbox AjouterUneRadioPhase(int id_phase, string nom_phase)
    {
        this.filtresPhases.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));

        GameObject objet_radio = UnityEngine.Object.Instantiate(GameController.This.Prefabs.RadioButton);
        var objet_rt = objet_radio.transform as RectTransform;
        objet_rt.anchorMin = new Vector2(0, 0.5f);
        objet_rt.anchorMax = new Vector2(0, 0.5f);
        objet_rt.pivot = new Vector2(0, 0.5f);

        GridElement extendedChart = objet_radio.GetComponent<GridElement>();
        extendedChart.margin = MarginTypes.MarginTextVerticalSmall;
        extendedChart.row = this.filtresPhases.Rows.Count - 1;

        ExtendedCheckbox checkbox_radio = objet_radio.GetComponent<ExtendedCheckbox>();
        // Always unchecked at creation; the caller checks the chosen phase after the listener is
        // attached.
        checkbox_radio.IsChecked = false;
        checkbox_radio.Text = nom_phase;

        // Set for symmetry with the competition radios; RafraichirLesRecords reads phase ids from
        // _phases, not from this Tag.
        checkbox_radio.Tag = id_phase;
        checkbox_radio.CheckedChanged.AddListener(this.Phase_Checked);

        // Same single-choice grouping as the competition radios: the first phase radio owns the
        // ToggleGroup.
        if (_phases.Count == 0)
        {
            ToggleGroup tg = objet_radio.gameObject.AddComponent<ToggleGroup>();
            checkbox_radio.group = tg;
        }
        else
        {
            checkbox_radio.group = _phases[0].Item3.group;
        }

        // Parenting under filtresPhases puts the radio into that grid's layout.
        objet_radio.transform.SetParent(this.filtresPhases.transform);

        return checkbox_radio;
    }

    /// <summary>
    /// Called for every state change of a phase radio.
    /// </summary>
    private void Phase_Checked(ExtendedCheckbox extendedCheckbox, bool value)
    {
        //Si on vient de décocher, on ne fait rien
        if (value == true)
        {
            // Checking a radio in the group fires once for the unchecked radio with false and once
            // for the new one with true; acting only on true loads the records a single time.
            RafraichirLesRecords();
        }
    }
    #endregion

    /// <summary>
    /// Reloads the grid for the checked competition and phase and the current filters, then sorts
    /// on the column of the chosen record type.
    /// </summary>
    private void RafraichirLesRecords()
    {
        try
        {
            // The WaitCursor is disposed when the block ends, including when an exception leaves
            // it.
            using (WaitCursor wcd = new WaitCursor())
            {
                // Rows are cleared before the query, so a failed query leaves an empty grid and
                // the no-data text.
                this.dataGrid2.ClearRows();
                // Replaced rather than cleared, so a list handed out earlier through the property
                // keeps its old content.
                _DataRecords = new List<ListeStatistiquesArchivesJoueurs>();


                // Throws if no phase radio is checked, because FirstOrDefault returns null and
                // Item2 is then read; the catch below logs it and the grid stays cleared. Choosing
                // the all-competitions radio clears the phase radios but leaves _phases as it was,
                // so this still reads the last checked phase held there.
                int id_phase = this._phases.Where(u => u.Item3.IsChecked == true).FirstOrDefault().Item2;
                int id_competition = this._competitions.Where(u => u.Item2.IsChecked == true).FirstOrDefault().Item1;
                // Index 0 of the totals/averages combo box is "total", which is sent to the
                // service as 1; any other index is sent as 0 (averages).
                byte type_affichage_donnees = (comboBox_types_record_cumule_moyenne.SelectedIndex == 0) ? (byte)1 : (byte)0;

                // The record type is read through the sorted list, so SelectedIndex must index
                // _listeTypesRecord as ordered by InitialiserLesTypesDeRecords; the combo box
                // options were built in that same order.
                List<StatistiquesArchivesJoueur> records_equipe = Records_Equipes_SVC.RechercherLesRecordsDeLEquipeSurUnePhase(this._equipe.IdEquipe, id_competition, id_phase, this._nbMatchsAJouer, _listeTypesRecord[comboBox_types_record.SelectedIndex].TypeRecord, type_affichage_donnees);
                // Shared display state is written after the query, so a query that throws leaves
                // the previous value in place.
                LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques = type_affichage_donnees;
                // Queried once per refresh rather than once per row; the loop indexes it by the
                // player's sex and passes entries 0 and 1 as the button's two labels.
                var dico_loca_shortlists = JoueursSuivis_SVC.GetLocalizationForShortlistsButton();

                // An empty result adds no rows and the grid shows the no-data text set in Init.
                for (int i = 0; i < records_equipe.Count; i++)
                {
                    // Each service record is wrapped once; the same object becomes the row's
                    // AssociatedObject and an entry of _DataRecords.
                    ListeStatistiquesArchivesJoueurs Element = new ListeStatistiquesArchivesJoueurs(records_equipe[i]);

                    // Cells must be added in the exact column order of Init; cell i lands in
                    // column i.
                    RowData rowdata = this.dataGrid2.AddRow(Element);

                    // Cell 0; whether the button starts as followed comes from JoueursSuivis_SVC
                    // for this player.
                    rowdata.AddCellButtonShortlist(Element.JoueurObjet.EtatCivil.IdJoueur, dico_loca_shortlists[Element.JoueurObjet.EtatCivil.Sexe][0], dico_loca_shortlists[Element.JoueurObjet.EtatCivil.Sexe][1], JoueursSuivis_SVC.isJoueurSuivi(Element.JoueurObjet.EtatCivil.IdJoueur));
                    // Cells 1 and 2 are the player link and the country flag.
                    rowdata.AddCellHyperlink(Element.JoueurObjet, true);
                    rowdata.AddCellImageFlag(Element.PaysObjet, Styles.LogoSize.Normal);
                    // Cell 3 gives the date text together with the date value.
                    rowdata.AddCellText(Element.DateStr, false, Element.Date, true);
                    rowdata.AddCellImageTeam(Element.EquipeObjet, Styles.LogoSize.Normal);
                    rowdata.AddCellHyperlink(Element.EquipeObjet, true);
                    rowdata.AddCellText(Element.MJStr.ToString(), false, Element.MJ, false);
                    rowdata.AddCellText(Element.PointsStr.ToString(), false, Element.Points, false);
                    rowdata.AddCellText(Element.Tir_reussisStrCumuleOuMoyen.ToString(), false, Element.Tir_reussisCumuleOuMoyen, false);
                    rowdata.AddCellText(Element.Tir_tentesStrCumuleOuMoyen.ToString(), false, Element.Tir_tentesCumuleOuMoyen, false);
                    rowdata.AddCellText(Element.PourcentageStr.ToString(), false, Element.Pourcentage, false);
                    rowdata.AddCellText(Element.Trois_pts_reussisStrCumuleOuMoyen.ToString(), false, Element.Trois_pts_reussisCumuleOuMoyen, false);
                    rowdata.AddCellText(Element.Trois_pts_tentesStrCumuleOuMoyen.ToString(), false, Element.Trois_pts_tentesCumuleOuMoyen, false);
                    rowdata.AddCellText(Element.PourcentageTroisPtsStr.ToString(), false, Element.PourcentageTroisPts, false);
                    rowdata.AddCellText(Element.Lf_reussisStrCumuleOuMoyen.ToString(), false, Element.Lf_reussisCumuleOuMoyen, false);
                    rowdata.AddCellText(Element.Lf_tentesStrCumuleOuMoyen.ToString(), false, Element.Lf_tentesCumuleOuMoyen, false);
                    rowdata.AddCellText(Element.PourcentageLfStr.ToString(), false, Element.PourcentageLf, false);
                    rowdata.AddCellText(Element.RebondsDefStr.ToString(), false, Element.RebondsDef, false);
                    rowdata.AddCellText(Element.RebondsOffStr.ToString(), false, Element.RebondsOff, false);
                    rowdata.AddCellText(Element.RebondsTotauxStr.ToString(), false, Element.RebondsTotaux, false);
                    rowdata.AddCellText(Element.PdStr.ToString(), false, Element.Pd, false);
                    rowdata.AddCellText(Element.InterceptionStr.ToString(), false, Element.Interceptions, false);
                    rowdata.AddCellText(Element.ContreStr.ToString(), false, Element.Contres, false);
                    rowdata.AddCellText(Element.BpStr.ToString(), false, Element.Bp, false);
                    rowdata.AddCellText(Element.FautesStrCumuleOuMoyen.ToString(), false, Element.FautesCumuleOuMoyen, false);
                    rowdata.AddCellText(Element.FautesProvoqueesStrCumuleOuMoyen.ToString(), false, Element.FautesProvoqueesCumuleOuMoyen, false);
                    rowdata.AddCellText(Element.EvaluationStr.ToString(), false, Element.Evaluation, false);
                    rowdata.AddCellText(Element.MinStr.ToString(), false, Element.TempsDeJeu, false);

                    // Added after the row's cells, so the list ends up in service order.
                    _DataRecords.Add(Element);
                }

                // The direction is fixed, so for a record type of 1 the grid opens with the
                // highest value in column 7, columnPts, at the top.
                SortType sort_type = SortType.Descending;
                int id_column = 0;
                // Maps each record type to the grid column holding that statistic, so the grid
                // opens sorted on the chosen record. Column indexes count the shortlist column as
                // 0 and follow the AddColumn order in Init. A type with no case falls back to
                // column 0.
                switch (_listeTypesRecord[comboBox_types_record.SelectedIndex].TypeRecord)
                {
                    case 0: id_column = 27; break;
                    case 1: id_column = 7; break;
                    case 2: id_column = 19; break;
                    case 3: id_column = 17; break;
                    case 4: id_column = 18; break;
                    case 5: id_column = 20; break;
                    case 6: id_column = 21; break;
                    case 7: id_column = 22; break;
                    case 8: id_column = 8; break;
                    case 9: id_column = 9; break;
                    case 10: id_column = 11; break;
                    case 11: id_column = 12; break;
                    case 12: id_column = 14; break;
                    case 13: id_column = 15; break;
                    case 14: id_column = 23; break;
                    case 15: id_column = 26; break;
                    case 50: id_column = 10; break;
                    case 51: id_column = 13; break;
                    case 52: id_column = 16; break;
                }

                // Runs after every row is added; with no rows it still sorts on the chosen column.
                this.dataGrid2.Sort(id_column, sort_type);
            }
        }
        catch (Exception exc)
        {
            Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }

    }

    /// <summary>
    /// Reloads only when the record type list and the phase radios are both ready.
    /// </summary>
    public void comboBox_types_record_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
    {
        // Both flags must be set so that a selection change made while the page is being built or
        // restored does not query with incomplete filters.
        if (_isComboBoxInit && _isPhasesInit)
        {
            RafraichirLesRecords();
        }
    }

    /// <summary>
    /// Keeps the totals/averages radios in step with this combo box, then reloads under the same
    /// two-flag rule as the record type handler.
    /// </summary>
    public void comboBox_types_record_cumule_moyenne_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
    {
        try
        {
            if (this.type_affichage_stats != null)
            {
                // Index 0 is totals, matching the option order built in Init.
                if (comboBox_types_record_cumule_moyenne.SelectedIndex == 0)
                {
                    type_affichage_stats.radio_button_cumulees.IsChecked = true;
                }
                else
                {
                    type_affichage_stats.radio_button_moyennes.IsChecked = true;
                }
            }

            // The radio pair is synced even when the reload is blocked, so during a restore the
            // two controls still agree.
            if (_isComboBoxInit && _isPhasesInit)
            {
                RafraichirLesRecords();
            }

        }
        catch (Exception exc)
        {
            Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Has an empty body, so the page does not react to resolution changes.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    /// <summary>
    /// Reads _equipe, so it requires Update to have run first.
    /// </summary>
    public int GetIdEquipe()
    {
        return _equipe.IdEquipe;
    }

    /// <summary>
    /// Returns a fixed identifier string instead of any team or state data.
    /// </summary>
    public override string ToString()
    {
        return "records_competition";
    }

    /// <summary>
    /// Takes a raw slider value, shows its whole-number part in the label and reloads when that
    /// number differs from _nbMatchsAJouer.
    /// </summary>
    private void NombreDeMatchsMinimumChange(double nouvelle_valeur)
    {
        // The slider value is truncated down to whole games, e.g. 4.8 gives a minimum of 4.
        // Records are only reloaded when that whole number actually changes.
        int _matchmini = Convert.ToInt32(Math.Floor(nouvelle_valeur));
        // The label is written even when the value is unchanged, so it always shows the floored
        // slider value.
        textblock_minimum_matchs_valeur.Text = _matchmini.ToString();
        if (_matchmini != _nbMatchsAJouer)
        {
            // Stored before the reload because RafraichirLesRecords passes _nbMatchsAJouer to the
            // service.
            _nbMatchsAJouer = _matchmini;
            RafraichirLesRecords();
        }
    }

    /// <summary>
    /// True between Slider_DragStarted and Slider_DragCompleted; Slider_ValueChanged reads it to
    /// hold off reloads during a drag.
    /// </summary>
    bool dragStarted = false;

    #region Slider
    /// <summary>
    /// Applies the final value first and then ends the drag state, so a value change reported after
    /// the drag reloads normally.
    /// </summary>
    public void Slider_DragCompleted(SliderController slider)
    {
        NombreDeMatchsMinimumChange(slider.Value);
        dragStarted = false;
    }

    /// <summary>
    /// Marks a drag in progress so the value changes that follow only update the label.
    /// </summary>
    public void Slider_DragStarted(SliderController slider)
    {
        dragStarted = true;
    }

    /// <summary>
    /// Receives the slider value as a float; the same floor rule as NombreDeMatchsMinimumChange is
    /// applied in both branches.
    /// </summary>
    public void Slider_ValueChanged(SliderController slider, float value)
    {
        // While dragging only the label follows the thumb; the costly reload waits for
        // Slider_DragCompleted.
        if (!dragStarted)
        {
            NombreDeMatchsMinimumChange(value);
        }
        else
        {
            // Only the label is updated here; _nbMatchsAJouer keeps its previous value until the
            // drag ends.
            int _matchmini = Convert.ToInt32(Math.Floor(value));
            textblock_minimum_matchs_valeur.Text = _matchmini.ToString();
        }
    }
    #endregion

    /// <summary>
    /// Always allows removal; it has no conditions to check.
    /// </summary>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    /// <summary>
    /// Must run before Remplir or RemplirBack, since Init and the record queries read _equipe.
    /// </summary>
    public void Update(int id_equipe, bool refresh = true)
    {
        // The team is replaced before Remplir runs, so Init builds its player column title from
        // the new team's sex.
        this._equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
        if (refresh)
        {
            // With refresh false the page keeps its current content until Remplir or RemplirBack
            // is called.
            Remplir();
        }
    }
    #endregion
    #endregion
}
