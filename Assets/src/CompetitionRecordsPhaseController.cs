/*
 * Shows, in a Unity datagrid, the player statistic records of one competition, filtered by phase,
 * record type, totals or averages, and a minimum number of games. Update stores the competition
 * and calls Remplir, which runs Init to set up the combo boxes, slider and 28 grid columns, then
 * rebuilds one radio button per phase. Phase, combo and slider handlers lead to
 * RafraichirLesRecords, which asks Records_Competitions_SVC for the records, adds one row each and
 * sorts on the column tied to the record type. GetState and RemplirBack save and restore the
 * selections, and two flags keep the combo handlers from refreshing during setup.
 */
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Statistiques;
using LibMEMOIRE.IHM;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Update, then Remplir or RemplirBack, must run before the handlers or GetState, because they read
/// _competition and _phases, which stay null until then. GetState reads _phases with no try/catch,
/// so calling it before a fill throws on the null list.
/// </summary>
public class CompetitionRecordsPhaseController : MonoBehaviour, IPageBPM, IPageCompetition
{
    /// <summary>
    /// Its column order, set in Init, is relied on in three other places: the cell order in
    /// RafraichirLesRecords, the cell indices 6 to 27 in SetValuesTables, and the sort indices in
    /// the switch of RafraichirLesRecords.
    /// </summary>
    public Datagrid dataGrid2 = null;
    public ExtendedTextController textblock_minimum_matchs = null;
    public ExtendedTextController textblock_minimum_matchs_valeur = null;
    /// <summary>
    /// Holds the total and average radio buttons that comboBox_types_record_cumule_moyenne keeps in
    /// step with. Init clears its callbacks and registers SetValuesTables as the only one.
    /// </summary>
    public AverageOrOverallController type_affichage_stats = null;
    /// <summary>
    /// Index 0 is Total and index 1 is Average, as set in Init. RafraichirLesRecords turns that
    /// index into the display type code it sends to the service.
    /// </summary>
    public ComboBox comboBox_types_record_cumule_moyenne = null;
    /// <summary>
    /// Its SelectedIndex is a position in the name-sorted _listeTypesRecord, not a record type
    /// code.
    /// </summary>
    public ComboBox comboBox_types_record = null;
    public ExtendedTextController titre_page = null;
    public ExtendedTextController textblock_type_record = null;
    /// <summary>
    /// Its value, floored to a whole number, becomes _nbMatchsAJouer through the three Slider_
    /// handlers at the end of the class.
    /// </summary>
    public SliderController slider = null;
    /// <summary>
    /// Holds one auto-sized row per phase radio button. It is emptied before the phases are
    /// rebuilt.
    /// </summary>
    public Assets.Scripts.UIElements.ExtendedGrid filtresPhases = null;
    /// <summary>
    /// Rebuilt on each refresh with one entry per record, in the order the service returned them,
    /// before the grid sort is applied.
    /// </summary>
    public List<ListeStatistiquesArchivesJoueurs> _DataRecords { get; set; }
    private bool _shouldWeRefreshDatagrid = false;
    /// <summary>
    /// Set only by Update. Init, the phase builder, the refresh and GetIdCompetition all read it,
    /// so it must be non-null before any of them runs.
    /// </summary>
    private Competition _competition = null;
    /// <summary>
    /// Item1 is the competition id, Item2 the phase id and Item3 the radio button for that phase.
    /// The button in the first entry owns the ToggleGroup that every later button joins.
    /// </summary>
    private List<Tuple<int, int, ExtendedCheckbox>> _phases = null;
    /// <summary>
    /// Rebuilt by InitialiserLesTypesDeRecords and kept in the same order as the combo box options,
    /// so comboBox_types_record.SelectedIndex indexes it directly.
    /// </summary>
    private List<ElementComboBoxRecord> _listeTypesRecord = null;
    /// <summary>
    /// True once the record types are in the combo box. RemplirBack turns it off while it applies
    /// the saved indices.
    /// </summary>
    private bool _isComboBoxInit = false;
    /// <summary>
    /// True once every phase radio button exists. Remplir resets it before rebuilding them. Both
    /// this flag and _isComboBoxInit must be true for the combo handlers to refresh.
    /// </summary>
    private bool _isPhasesInit = false;
    /// <summary>
    /// Set to true at the end of a Remplir or RemplirBack call that reaches that point without an
    /// exception.
    /// </summary>
    public bool AEeteRempli = false;
    /// <summary>
    /// The minimum number of games passed to the records service. It starts at 0 and changes only
    /// through the slider handlers or a restored state.
    /// </summary>
    private int _nbMatchsAJouer;

    /// <summary>
    /// Pairs a record type code with the localized label shown in the combo box. The code is sent
    /// to the records service and also drives the sort switch.
    /// </summary>
    public class ElementComboBoxRecord
    {
        private string _name;
        private byte _typeRecord;

        public ElementComboBoxRecord(byte TypeRecord, string Name)
        {
            _name = Name;
            _typeRecord = TypeRecord;
        }

        public string Name => _name;
        public byte TypeRecord => _typeRecord;
    }

    #region UNITY
    private void Awake()
    {
    }
    #endregion

    #region PUBLIC
    void Update()
    {
    }

    /// <summary>
    /// The refresh flag lets a caller store the competition without rebuilding the screen. If the
    /// lookup throws, the exception is logged and _competition keeps its earlier value.
    /// </summary>
    public void Update(Int32 id_competition, bool refresh = true)
    {
        #region TRY/CATCH
        try
        {
            // This lookup is the only place _competition is assigned.
            _competition = Competitions_SVC.RechercherCompetitionParId(id_competition);

            if (refresh)
            {
                Remplir();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Update"));
        }
        #endregion
    }

    /// <summary>
    /// Builds the 19 record types, codes 0 to 15 and 50 to 52, and fills comboBox_types_record with
    /// their labels. It is called from Init, so each fill resets the selection to code 1.
    /// </summary>
    private void InitialiserLesTypesDeRecords()
    {
        #region TRY/CATCH
        try
        {
            // The items are cleared first so that calling Init again does not append a second set
            // of options.
            comboBox_types_record.ClearItems();
            _listeTypesRecord = new List<ElementComboBoxRecord>();
            _listeTypesRecord.Add(new ElementComboBoxRecord(10, LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(11, LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_3_TENTES")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(14, LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_11")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(7, LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_10")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(15, LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_13")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(6, LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_8")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(12, LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(13, LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_1_TENTES")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(0, LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_12")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(5, LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_9")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(1, LibLOCA.Localisation.GetStringFromResources("STATS_POINTS")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(2, LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_7")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(3, LibLOCA.Localisation.GetStringFromResources("STATS_REBONDS_DEF")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(4, LibLOCA.Localisation.GetStringFromResources("STATS_REBONDS_OFF")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(8, LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_REUSSIS")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(9, LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_TENTES")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(52, LibLOCA.Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_LF")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(50, LibLOCA.Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS")));
            _listeTypesRecord.Add(new ElementComboBoxRecord(51, LibLOCA.Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_3_PTS")));

            // The list is sorted by localized name, so the order of the combo box changes with the
            // language. SelectedIndex has to be read through this sorted list, never as a type
            // code.
            _listeTypesRecord = _listeTypesRecord.OrderBy(u => u.Name).ToList();
            // The options are built in the same order as the sorted list, so option i and
            // _listeTypesRecord[i] always refer to the same record type.
            List<ComboBox.OptionData> _stats = new List<ComboBox.OptionData>();

            for (int i = 0; i < _listeTypesRecord.Count; i++)
            {
                // The record type that starts selected is the one whose TypeRecord is 1, whatever
                // its place in the list once it is sorted by name.
                _stats.Add(new ComboBox.OptionData(_listeTypesRecord[i].Name) { isSelected = (_listeTypesRecord[i].TypeRecord == 1) });
            }

            comboBox_types_record.AddItems(_stats);

            // This is the only line that sets the flag to true. If anything above throws, the flag
            // is not set here.
            _isComboBoxInit = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserLesTypesDeRecords"));
        }
        #endregion
    }

    /// <summary>
    /// Rebuilds the whole screen for _competition, so Update must have set it first. With a null
    /// competition, Init throws and the catch logs the exception.
    /// </summary>
    public void Remplir()
    {
        #region TRY/CATCH
        try
        {
            // Init builds the record types and sets _isComboBoxInit before the phases are rebuilt.
            // _isPhasesInit is reset here so that handlers do not refresh while the phases are
            // being rebuilt.
            Init();
            _isPhasesInit = false;
            // These clear the same things that RemplirLesPhasesDeLaCompetition clears again at its
            // start.
            _phases = new List<Tuple<int, int, ExtendedCheckbox>>();
            GameController.This.Prefabs.ClearChildren(filtresPhases.gameObject);
            filtresPhases.Rows.Clear();
            // No saved phase is passed, so phase_checked is 0 and the first current phase is
            // checked. That check happens after Phase_Checked is attached, so it can trigger the
            // first load of the records.
            RemplirLesPhasesDeLaCompetition(_competition.Id);
            AEeteRempli = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
        }
        #endregion
    }

    /// <summary>
    /// Sets up every control except the phases: the slider, the display-mode callback, both combo
    /// boxes, the labels, and the 28 datagrid columns with their two grouped headers. It reads
    /// _competition.Sexe, so _competition must be set.
    /// </summary>
    private void Init()
    {

        // The slider is synced with _nbMatchsAJouer, and it is also reset when the value label is
        // empty. Setting it can call Slider_ValueChanged.
        if (slider.Value != _nbMatchsAJouer || textblock_minimum_matchs_valeur.Text == null || textblock_minimum_matchs_valeur.Text.Length == 0)
        {
            slider.Value = _nbMatchsAJouer;
        }

        // The callbacks are cleared before SetValuesTables is added, so filling the screen again
        // does not register it twice.
        type_affichage_stats.ClearCallBackMethods();
        type_affichage_stats.AddACallBackMethod(SetValuesTables);
        // The combo is cleared before its two options are added again, so repeated fills do not
        // stack them.
        comboBox_types_record_cumule_moyenne.ClearItems();
        
        List<ComboBox.OptionData> _components = new List<ComboBox.OptionData>()
        {
            new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("COMPETITION_RECORD_TOTAL")){ isSelected = true },
            new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("COMPETITION_RECORD_AVERAGE"))
        };

        comboBox_types_record_cumule_moyenne.AddItems(_components);

        // Matches the radio buttons to the Total option, which starts selected above.
        type_affichage_stats.radio_button_cumulees.IsChecked = true;

        textblock_minimum_matchs.Text = LibLOCA.Localisation.GetStringFromResources("COMPETITION_RECORD_MINIMUM_GAMES") + LibLOCA.Localisation.GetColon();
        // InitialiserLesTypesDeRecords runs on every Init and sets _isComboBoxInit to true again.
        InitialiserLesTypesDeRecords();
        titre_page.Text = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAILS_RECORDS");
        textblock_type_record.Text = LibLOCA.Localisation.GetStringFromResources("COMPETITION_RECORD_TYPE") + LibLOCA.Localisation.GetColon();
        dataGrid2.gameController = GameController.This;
        dataGrid2.ClearColumns();

        dataGrid2.TextDisplayedWhenNoDatas = LibLOCA.Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
        // The sex string is appended only to the resource key of the short player header,
        // columnsABV[0].
        String sexe = Design_SVC.RechercherStringSexe(_competition.Sexe);

        // These are the short headers. Entry i here and entry i in columnsFull describe the same
        // column, and AddColumn takes both by the same index.
        string[] columnsABV = new string[] {
          LibLOCA.Localisation.GetStringFromResources("ENTRAINEMENT_JOUEUR"+sexe)
        , string.Empty
        , LibLOCA.Localisation.GetStringFromResources("DATE")
        , string.Empty
        , string.Empty
        , LibLOCA.Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE")
        , LibLOCA.Localisation.GetStringFromResources("CARRIERE_2")
        , LibLOCA.Localisation.GetStringFromResources("STATS_5D_ABREV")
        , LibLOCA.Localisation.GetStringFromResources("CARRIERE_3")
        , LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_REUSSIS_ABREV")
        , LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_TENTES_ABREV")
        , "%"
        , LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS_ABREV")
        , LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_3_TENTES_ABREV")
        , "%"
        , LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS_ABREV")
        , LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_1_TENTES_ABREV")
        , "%"
        , LibLOCA.Localisation.GetStringFromResources("LISTE_COLONNE_RDEF")
        , LibLOCA.Localisation.GetStringFromResources("LISTE_COLONNE_ROFF")
        , LibLOCA.Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS_SHORT")
        , LibLOCA.Localisation.GetStringFromResources("CARRIERE_9")
        , LibLOCA.Localisation.GetStringFromResources("CARRIERE_8")
        , LibLOCA.Localisation.GetStringFromResources("CARRIERE_10")
        , LibLOCA.Localisation.GetStringFromResources("CARRIERE_11")
        , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_12")
        , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_13")
        , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_17")
        , LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_18")};

        // These are the long headers, paired by index with columnsABV. Entries 3 and 4 are empty
        // in both arrays, so the logo column has no header text.
        string[] columnsFull = new string[] {   LibLOCA.Localisation.GetStringFromResources("ENTRAINEMENT_JOUEUR")
          , LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_LABEL_NATION")
          , LibLOCA.Localisation.GetStringFromResources("LISTE_AFFICHAGE_POSTE")
          , string.Empty
          , string.Empty
          , LibLOCA.Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE")
          , LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_2")
          , LibLOCA.Localisation.GetStringFromResources("STATS_5D")
          , LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_3")
          , LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_REUSSIS")
          , LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_TENTES")
          , LibLOCA.Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS")
          , LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS")
          , LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_3_TENTES")
          , LibLOCA.Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_3_PTS")
          , LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS")
          , LibLOCA.Localisation.GetStringFromResources("STATS_TIRS_1_TENTES")
          , LibLOCA.Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_LF")
          , LibLOCA.Localisation.GetStringFromResources("STATS_REBONDS_DEF")
          , LibLOCA.Localisation.GetStringFromResources("STATS_REBONDS_OFF")
          , LibLOCA.Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS")
          , LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_9")
          , LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_8")
          , LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_10")
          , LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_11")
          , LibLOCA.Localisation.GetStringFromResources("STATS_FAUTES")
          , LibLOCA.Localisation.GetStringFromResources("STATS_FAUTES_PROV")
          , LibLOCA.Localisation.GetStringFromResources("DERNIERE_EVAL")
          , LibLOCA.Localisation.GetStringFromResources("CARRIERE_12")
        };

        // The grid is reset here a second time, and its rows are also cleared before the columns
        // are built.
        dataGrid2.gameController = GameController.This;
        dataGrid2.ClearColumns();
        // Rows are cleared together with the columns, so no old row is kept against the new column
        // set.
        dataGrid2.ClearRows();

        dataGrid2.TextDisplayedWhenNoDatas = LibLOCA.Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");

        // The first two columns, the shortlist button and the player name, stay in view when the
        // grid is scrolled sideways.
        dataGrid2.FrozenColumns = 2;

        // Column 0 holds the shortlist button and has no header text. The order of these AddColumn
        // calls fixes every index used later: 0 shortlist, 1 name, 2 nationality, 3 date, 4 logo,
        // 5 team, 6 games played, 7 points.
        dataGrid2.AddColumn("columnShortList"    , string.Empty                   , string.Empty, false, Assets.Scripts.UIElements.SizeTypes.Auto    , 0f, 0f, true, SortType.Ascending, true);
        dataGrid2.AddColumn("columnNamePlayer"   , columnsABV[0]  , columnsFull[0]  , true,  Assets.Scripts.UIElements.SizeTypes.Star  , 0f, 200f, true, SortType.Ascending, true);
        dataGrid2.AddColumn("columnNationality"  , columnsABV[1]  , columnsFull[1]  , true,  Assets.Scripts.UIElements.SizeTypes.Auto  , 0f, 0f, true, SortType.Ascending, true);
        dataGrid2.AddColumn("columnDate"         , columnsABV[2]  , columnsFull[2]  , false, Assets.Scripts.UIElements.SizeTypes.Auto  , 0f, 110f, true, SortType.Ascending, false);
        // The logo column uses columnsABV[4]; index 3 is skipped in both header arrays.
        dataGrid2.AddColumn("columnLogoTeam"     , columnsABV[4]  , columnsFull[4]  , true,  Assets.Scripts.UIElements.SizeTypes.Auto  , 0f, 0f, true, SortType.Ascending, true);
        dataGrid2.AddColumn("columnNameTeam"     , columnsABV[5]  , columnsFull[5]  , true,  Assets.Scripts.UIElements.SizeTypes.Custom, 150f, 0f, true, SortType.Ascending, true);
        dataGrid2.AddColumn("columnGamePlayed"   , columnsABV[6]  , columnsFull[6]  , true,  Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        // This is column 7. Columns 8 to 27 follow in the same order as the cells added in
        // RafraichirLesRecords: shots, rebounds, then assists, steals, blocks, turnovers, fouls,
        // provoked fouls, evaluation and minutes.
        dataGrid2.AddColumn("columnPts"          , columnsABV[8]  , columnsFull[8]  , true,  Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);

        dataGrid2.AddColumn("column2ptsMade"     , columnsABV[9]  , columnsFull[9]  , true,  Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("column2ptsAttempts" , columnsABV[10] , columnsFull[10] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("column2ptsPercentage", columnsABV[11], columnsFull[11] , true,  Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);

        dataGrid2.AddColumn("column3ptsMade"     , columnsABV[12] , columnsFull[12] , true,  Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("column3ptsAttempts" , columnsABV[13] , columnsFull[13] , true,  Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("column3ptsPercentage", columnsABV[14], columnsFull[14] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);

        dataGrid2.AddColumn("columnLfMade"       , columnsABV[15] , columnsFull[15] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("columnLfAttempt"    , columnsABV[16] , columnsFull[16] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("columnLfPercentage" , columnsABV[17] , columnsFull[17] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("columnRebDef"       , columnsABV[18] , columnsFull[18] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("columnRebOff"       , columnsABV[19] , columnsFull[19] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("columnRebTotal"     , columnsABV[20] , columnsFull[20] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("columnAssists"      , columnsABV[21] , columnsFull[21] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("columnSteals"       , columnsABV[22] , columnsFull[22] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("columnBlocks"       , columnsABV[23] , columnsFull[23] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("columnTurnovers"    , columnsABV[24] , columnsFull[24] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("columnFouls"        , columnsABV[25] , columnsFull[25] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("columnProvocatedFouls", columnsABV[26], columnsFull[26] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 50f, 0f, true, SortType.Descending, false);
        dataGrid2.AddColumn("columnEvaluation"   , columnsABV[27] , columnsFull[27] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 60f, 0f, true, SortType.Descending, false);
        // Column 27 is the last one, for 28 columns in all. SetValuesTables rewrites cells 6 to
        // 27.
        dataGrid2.AddColumn("columnMinutes"      , columnsABV[28] , columnsFull[28] , true, Assets.Scripts.UIElements.SizeTypes.Custom, 80f, 0f, true, SortType.Descending, false);

        // Columns 8 to 16 are the made, attempted and percentage columns for all shots,
        // three-point shots and free throws. Columns 17 to 19 are defensive, offensive and total
        // rebounds. These indices only hold while the column order in the AddColumn calls above
        // stays the same.
        dataGrid2.AddGroupedColumn("columnGroupedShots", LibLOCA.Localisation.GetStringFromResources("STATS_SHOTS"),
        new List<Column> {
            dataGrid2.Columns[8],
            dataGrid2.Columns[9],

            dataGrid2.Columns[10],
            dataGrid2.Columns[11],

            dataGrid2.Columns[12],
            dataGrid2.Columns[13],

            dataGrid2.Columns[14],
            dataGrid2.Columns[15],

            dataGrid2.Columns[16],
        }
        , LibLOCA.Localisation.GetStringFromResources("STATS_SHOTS"));

        // Groups the three rebound columns under one header, in the same way the nine shot columns
        // are grouped just above.
        dataGrid2.AddGroupedColumn("columnGroupedRebounds", LibLOCA.Localisation.GetStringFromResources("STAT_REBOND"),
        new List<Column> {//Rebonds
            dataGrid2.Columns[17],
            dataGrid2.Columns[18],
            dataGrid2.Columns[19],
        }
        , LibLOCA.Localisation.GetStringFromResources("STAT_REBOND"));

    }

    /// <summary>
    /// Restores a page from a state made by GetState. Init runs first and resets the controls to
    /// their defaults. Then the saved slider value, display mode, phase and record type are
    /// applied, and the grid state comes last.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        #region TRY/CATCH
        try
        {
            Init();
            // _isComboBoxInit is turned off while the saved indices are applied. This stops the
            // selection-changed handlers from refreshing with part of the state.
            _isComboBoxInit = false;
            // _nbMatchsAJouer is set before the slider. When setting the slider reaches
            // Slider_ValueChanged, the floored value already equals the field, so only the label
            // changes. For a saved 5, floor(5) is 5, equal to the field, so no refresh runs here.
            _nbMatchsAJouer = Convert.ToInt32(state.VariablesToRemember["_nbMatchsAJouer"]);
            slider.Value = _nbMatchsAJouer;
            // With _isComboBoxInit off, any selection-changed call this raises only syncs the
            // radio buttons and does not refresh.
            comboBox_types_record_cumule_moyenne.SelectedIndex = Convert.ToInt32(state.VariablesToRemember["comboBox_types_record_cumule_moyenne"]);
            int phase_checked = Convert.ToInt32(state.VariablesToRemember["phase_checked"]);
            // _isPhasesInit only becomes true inside RemplirLesPhasesDeLaCompetition, so handlers
            // that fire before that do nothing.
            _isComboBoxInit = true;

            // The saved phase id is passed, so the matching current or past phase gets checked. A
            // saved 0 checks the first current phase instead.
            RemplirLesPhasesDeLaCompetition(_competition.Id, phase_checked);

            // The saved value is a position in the name-sorted list, so it picks the same record
            // type only while the sorted order matches the order at save time.
            int choixComboBoxTypesRecord = Convert.ToInt32(state.VariablesToRemember["comboBox_types_record"]);

            /*On ne fait un evenement de changement d'élément de la combo que si il y a un changement*/
            if (choixComboBoxTypesRecord == comboBox_types_record.SelectedIndex)
            {
                RafraichirLesRecords();
            }
            else
            {
                // Here the refresh relies on the selection-changed handler, which now passes its
                // check because both flags are true.
                comboBox_types_record.SelectedIndex = choixComboBoxTypesRecord;
            }

            // The datagrid state is restored after the refresh, so the saved sort and layout
            // replace the default sort that RafraichirLesRecords applies.
            dataGrid2.RestoreStateDatagrid((StateDatagridUC)state.VariablesToRemember["dataGrid2"]);
            AEeteRempli = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirBack"));
        }
        #endregion
    }

    /// <summary>
    /// Saves five values under keys that RemplirBack reads back by the same names. Renaming a key
    /// on one side breaks the other.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();
        state.AddVariableToRemember("dataGrid2", new StateDatagridUC(dataGrid2.SaveDatagridsState()));
        state.AddVariableToRemember("comboBox_types_record", comboBox_types_record.SelectedIndex);
        state.AddVariableToRemember("comboBox_types_record_cumule_moyenne", comboBox_types_record_cumule_moyenne.SelectedIndex);
        state.AddVariableToRemember("_nbMatchsAJouer", _nbMatchsAJouer);
        // A saved state keeps a phase id, not a position, so RemplirBack can check the same phase
        // even if the phase list has changed order.
        state.AddVariableToRemember("phase_checked", _phases.Where(u => u.Item3.IsChecked).Select(u => u.Item2).FirstOrDefault());
        return state;
    }

    /// <summary>
    /// Returns true in every case, whatever the state of the competition.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return true;
    }
    #endregion

    #region PRIVATE

    /// <summary>
    /// Builds one radio button per phase, with current phases first and past phases after. It loads
    /// the competition again by id to get the phase lists, while AjouterUneRadioPhase reads
    /// _competition.Id for the labels. _isPhasesInit becomes true only if the whole build succeeds.
    /// </summary>
    private void RemplirLesPhasesDeLaCompetition(int id_competition, int phase_checked = 0)
    {
        #region TRY/CATCH
        try
        {
            // _phases must be empty before the first AjouterUneRadioPhase call, because that call
            // creates the ToggleGroup only when the list is empty.
            _phases = new List<Tuple<int, int, ExtendedCheckbox>>();
            GameController.This.Prefabs.ClearChildren(filtresPhases.gameObject);
            filtresPhases.Rows.Clear();
            Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);

            // Current phases are taken in list order. The first one, at i == 0, is the default
            // checked phase in the check below.
            for (int i = 0; i < competition.Regles.ListePhases.Count; i++)
            {
                // If an id is already in _phases it is skipped, so a phase that shows up more than
                // once gets only one radio button.
                if (_phases.Count(u => u.Item1 == id_competition && u.Item2 == competition.Regles.ListePhases[i].Id) == 0)
                {
                    ExtendedCheckbox _checkbox = AjouterUneRadioPhase(competition.Regles.ListePhases[i].Id,competition.Regles.ListePhases[i].NomPhase);
                    _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, competition.Regles.ListePhases[i].Id, _checkbox));
                    // The && binds tighter than the ||. With no saved phase (0), the first current
                    // phase is checked. With a saved id, only the phase that has that id is
                    // checked.
                    if (i == 0 && phase_checked == 0 || phase_checked > 0 && phase_checked == competition.Regles.ListePhases[i].Id)
                    {
                        _checkbox.IsChecked = true;
                    }
                }
            }
            // Past phases are listed after the current ones, the most recent last match first,
            // then in Ordre.
            List<PhaseCompetition> anciennesPhases = competition.Regles.ListeAnciennesPhases.OrderByDescending(u => u.DateDernierMatchHistoire).ThenBy(u => u.Ordre).ToList();
            for (int i = 0; i < anciennesPhases.Count; i++)
            {
                // This is the same duplicate check as above, so a past phase whose id already
                // appears among the current phases gets no second button.
                if (_phases.Count(u => u.Item1 == id_competition && u.Item2 == anciennesPhases[i].Id) == 0)
                {
                    ExtendedCheckbox _checkbox = AjouterUneRadioPhase(anciennesPhases[i].Id,Phases_SVC.RechercherNomDelaPhase(competition, anciennesPhases[i].Id, true));
                    _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, anciennesPhases[i].Id, _checkbox));
                    // A past phase is checked only when it was saved in the state. On a fresh
                    // fill, past phases always start unchecked.
                    if (phase_checked > 0 && phase_checked == anciennesPhases[i].Id)
                    {
                        _checkbox.IsChecked = true;
                    }
                }
            }
            // Reached only when both loops finish. After an exception during Remplir, the flag
            // stays false and the combo handlers do not refresh.
            _isPhasesInit = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirLesPhasesDeLaCompetition"));
        }
        #endregion
    }

    /// <summary>
    /// Creates one radio button from the RadioButton prefab in a new row of filtresPhases and wires
    /// it to Phase_Checked. The label comes from Competitions_SVC, looked up with the phase id.
    /// </summary>
    private ExtendedCheckbox AjouterUneRadioPhase(int id_phase, string nom_phase)
    {
        filtresPhases.Rows.Add(new Assets.Scripts.UIElements.DefinitionGridRow(Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, 0f));
        // The instance is created without a parent. It is placed under filtresPhases only at the
        // end, once its layout and group are set.
        GameObject phase = UnityEngine.Object.Instantiate<GameObject>(GameController.This.Prefabs.RadioButton);
        RectTransform rectTransform2 = phase.transform as RectTransform;
        // The anchor and pivot at the left middle keep the button left-aligned and vertically
        // centred in its row.
        rectTransform2.anchorMin = new Vector2(0f, 0.5f);
        rectTransform2.anchorMax = new Vector2(0f, 0.5f);
        rectTransform2.pivot = new Vector2(0f, 0.5f);
        Assets.Scripts.UIElements.GridElement component4 = phase.GetComponent <Assets.Scripts.UIElements.GridElement>();
        component4.margin = MarginTypes.MarginTextVerticalSmall;
        // The row just added is the last one. For example, the third phase, with 3 rows present,
        // goes into row 2.
        component4.row = filtresPhases.Rows.Count - 1;

        ExtendedCheckbox extendedCheckbox = phase.GetComponent<ExtendedCheckbox>();
        // IsChecked is set to false before the listener is added, so setting it here does not
        // trigger a refresh.
        extendedCheckbox.IsChecked = false;
        extendedCheckbox.Text = Competitions_SVC.RechercherPhaseFromChampionnat(_competition.Id, id_phase, 0);
        // The phase id is kept on the button as its Tag.
        extendedCheckbox.Tag = id_phase;
        extendedCheckbox.CheckedChanged.AddListener(Phase_Checked);
        // The first radio button creates the ToggleGroup. Each later button joins that group, so
        // only one phase can be checked at a time. For this reason _phases must be empty before
        // the first button is added.
        if (_phases.Count == 0)
        {
            UnityEngine.UI.ToggleGroup group = phase.gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
            extendedCheckbox.group = group;
        }
        else
        {
            // Every later button reuses the group owned by the first entry in _phases.
            extendedCheckbox.group = _phases[0].Item3.group;
        }

        phase.transform.SetParent(filtresPhases.transform);
        return extendedCheckbox;
    }

    /// <summary>
    /// Acts only on a check. In the ToggleGroup, switching phase unchecks the old button (value
    /// false, ignored) and checks the new one (value true), so each switch gives one refresh.
    /// Unlike the combo handlers, it does not test the two init flags.
    /// </summary>
    public void Phase_Checked(ExtendedCheckbox extendedCheckbox, bool value)
    {
        if (value)
        {
            RafraichirLesRecords();
        }
    }

    /// <summary>
    /// Clears the grid, queries the records for the checked phase, the record type, the display
    /// mode and the minimum number of games, adds one row per record, then sorts. Any exception is
    /// logged, and the grid keeps only the rows added before it.
    /// </summary>
    private void RafraichirLesRecords()
    {
	    #region TRY/CATCH
	    try
	    {
            // The WaitCursor is disposed when the block ends, including when an exception leaves
            // it.
            using (new WaitCursor())
            {
                dataGrid2.ClearRows();
                // A new list is created rather than the old one cleared, so a list read earlier
                // through _DataRecords is not changed.
                _DataRecords = new List<ListeStatistiquesArchivesJoueurs>();

                // This reads Item2 of the first checked phase. If no phase is checked,
                // FirstOrDefault returns null and reading Item2 throws; the catch below then logs
                // the exception.
                int id_phase = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault().Item2;
                // The combo box puts Total at index 0, while the service takes 1 for totals and 0
                // for averages.
                byte typeAffichage = comboBox_types_record_cumule_moyenne.SelectedIndex == 0 ? (byte)1 : (byte)0;

                // The combo index is mapped through _listeTypesRecord to a type code. Whichever
                // position holds the entry with code 10 sends 10, wherever the sort put it.
                List<StatistiquesArchivesJoueur> _records = Records_Competitions_SVC.RechercherLesRecordsDeLaCompetitionSurUnePhase(_competition.Id
                   , id_phase
                   , _nbMatchsAJouer
                   , _listeTypesRecord[comboBox_types_record.SelectedIndex].TypeRecord
                   , typeAffichage);

                // The display type is stored in IHM_Memoire before any rows are built.
                IHM_Memoire.TypeAffichageStatistiques = typeAffichage;

                // Holds two labels per sex byte. Index 0 and index 1 are passed to each shortlist
                // button.
                Dictionary<byte, string[]> _localizations = JoueursSuivis_SVC.GetLocalizationForShortlistsButton();

                // Rows are added in the order the service returns the records. The sort at the end
                // sets the display order.
                for (Int32 i = 0; i < _records.Count; i++)
                {
                    ListeStatistiquesArchivesJoueurs _stat = new ListeStatistiquesArchivesJoueurs(_records[i]);

                    {
                        // The row is created with _stat, which SetValuesTables later reads back
                        // through the row's AssociatedObject.
                        RowData _rowData = dataGrid2.AddRow(_stat);
                        // The shortlist labels are looked up by the player's Sexe. A sex missing
                        // from the dictionary throws KeyNotFoundException.
                        _rowData.AddCellButtonShortlist(_stat.JoueurObjet.EtatCivil.IdJoueur
                            , _localizations[_stat.JoueurObjet.EtatCivil.Sexe][0]
                            , _localizations[_stat.JoueurObjet.EtatCivil.Sexe][1]
                            , JoueursSuivis_SVC.isJoueurSuivi(_stat.JoueurObjet.EtatCivil.IdJoueur)
                            , Styles.LogoSize.Normal);
                        // The cells must follow the column order: 0 shortlist, 1 player link, 2
                        // flag, 3 date, 4 team logo, 5 team link.
                        _rowData.AddCellHyperlink(_stat.JoueurObjet);
                        _rowData.AddCellImageFlag(_stat.PaysObjet,Styles.LogoSize.Normal);
                        _rowData.AddCellText(_stat.DateStr, false, _stat.Date, true);
                        _rowData.AddCellImageTeam(_stat.EquipeObjet, Styles.LogoSize.Normal);
                        _rowData.AddCellHyperlink(_stat.EquipeObjet);
                        // Cells 6 to 27 are all text cells. SetValuesTables casts them to
                        // CellDataText by these same positions.
                        _rowData.AddCellText(_stat.MJStr.ToString(), false, _stat.MJ, false);
                        _rowData.AddCellText(_stat.PointsStr.ToString(), false, _stat.Points, false);
                        _rowData.AddCellText(_stat.Tir_reussisStrCumuleOuMoyen.ToString(), false, _stat.Tir_reussisCumuleOuMoyen, false);
                        _rowData.AddCellText(_stat.Tir_tentesStrCumuleOuMoyen.ToString(), false, _stat.Tir_tentesCumuleOuMoyen, false);
                        _rowData.AddCellText(_stat.PourcentageStr.ToString(), false, _stat.Pourcentage, false);
                        _rowData.AddCellText(_stat.Trois_pts_reussisStrCumuleOuMoyen.ToString(), false, _stat.Trois_pts_reussisCumuleOuMoyen, false);
                        _rowData.AddCellText(_stat.Trois_pts_tentesStrCumuleOuMoyen.ToString(), false, _stat.Trois_pts_tentesCumuleOuMoyen, false);
                        _rowData.AddCellText(_stat.PourcentageTroisPtsStr.ToString(), false, _stat.PourcentageTroisPts, false);
                        _rowData.AddCellText(_stat.Lf_reussisStrCumuleOuMoyen.ToString(), false, _stat.Lf_reussisCumuleOuMoyen, false);
                        _rowData.AddCellText(_stat.Lf_tentesStrCumuleOuMoyen.ToString(), false, _stat.Lf_tentesCumuleOuMoyen, false);
                        _rowData.AddCellText(_stat.PourcentageLfStr.ToString(), false, _stat.PourcentageLf, false);
                        _rowData.AddCellText(_stat.RebondsDefStr.ToString(), false, _stat.RebondsDef, false);
                        _rowData.AddCellText(_stat.RebondsOffStr.ToString(), false, _stat.RebondsOff, false);
                        _rowData.AddCellText(_stat.RebondsTotauxStr.ToString(), false, _stat.RebondsTotaux, false);
                        _rowData.AddCellText(_stat.PdStr.ToString(), false, _stat.Pd, false);
                        _rowData.AddCellText(_stat.InterceptionStr.ToString(), false, _stat.Interceptions, false);
                        _rowData.AddCellText(_stat.ContreStr.ToString(), false, _stat.Contres, false);
                        _rowData.AddCellText(_stat.BpStr.ToString(), false, _stat.Bp, false);
                        _rowData.AddCellText(_stat.FautesStrCumuleOuMoyen.ToString(), false, _stat.FautesCumuleOuMoyen, false);
                        _rowData.AddCellText(_stat.FautesProvoqueesStrCumuleOuMoyen.ToString(), false, _stat.FautesProvoqueesCumuleOuMoyen, false);
                        _rowData.AddCellText(_stat.EvaluationStr.ToString(), false, _stat.Evaluation, false);
                        _rowData.AddCellText(_stat.MinStr.ToString(), false, _stat.TempsDeJeu, false);
                    }
                    _DataRecords.Add(_stat);
                }

                SortType sortType = SortType.Descending;

                int columnIndexToSortOn = 0;
                // Maps the record type code to the column that shows that statistic. For code 1,
                // points, the grid sorts on column 7, columnPts.
                switch (_listeTypesRecord[comboBox_types_record.SelectedIndex].TypeRecord)
                {
                    // Type 0 sorts on column 27, the minutes column. A type missing from the
                    // switch leaves the index at 0, so the rows sort on the shortlist column.
                    case 0:
                        { columnIndexToSortOn = 27; }
                        break;

                    case 1:
                        { columnIndexToSortOn = 7; }
                        break;

                    // Code 2 sorts on column 19, columnRebTotal.
                    case 2:
                        { columnIndexToSortOn = 19; }
                        break;

                    case 3:
                        { columnIndexToSortOn = 17; }
                        break;

                    case 4:
                        { columnIndexToSortOn = 18; }
                        break;

                    case 5:
                        { columnIndexToSortOn = 20; }
                        break;

                    case 6:
                        { columnIndexToSortOn = 21; }
                        break;

                    case 7:
                        { columnIndexToSortOn = 22; }
                        break;

                    // Codes 8 and 9 sort on columns 8 and 9, the made and attempted columns of the
                    // first shot group.
                    case 8:
                        { columnIndexToSortOn = 8; }
                        break;

                    case 9:
                        { columnIndexToSortOn = 9; }
                        break;

                    // Type 10 sorts on column 11, so each sort index here points to a datagrid
                    // column, counted from 0. Column 0 is the shortlist button and column 1 the
                    // player name. Adding or removing a column in Init shifts every index in this
                    // switch.
                    case 10:
                        { columnIndexToSortOn = 11; }
                        break;

                    case 11:
                        { columnIndexToSortOn = 12; }
                        break;

                    case 12:
                        { columnIndexToSortOn = 14; }
                        break;

                    case 13:
                        { columnIndexToSortOn = 15; }
                        break;

                    case 14:
                        { columnIndexToSortOn = 23; }
                        break;

                    case 15:
                        { columnIndexToSortOn = 26; }
                        break;

                    // The percentage codes 50, 51 and 52 sort on columns 10, 13 and 16, the
                    // percentage column of each shot group.
                    case 50:
                        { columnIndexToSortOn = 10; }
                        break;

                    case 51:
                        { columnIndexToSortOn = 13; }
                        break;

                    case 52:
                        { columnIndexToSortOn = 16; }
                        break;
                }
                // The sort is always descending, and it is applied after all rows are added.
                dataGrid2.Sort(columnIndexToSortOn, sortType);
            }
	    }
	    catch (Exception ex)
	    {
		    Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RafraichirLesRecords"));
	    }
	    #endregion
    }

    // met a jour la liste avec les filtres
    public void comboBox_types_record_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
    {
        // Changes are ignored until both the record types and the phases are built.
        if (_isComboBoxInit && _isPhasesInit)
            RafraichirLesRecords();
    }

    /// <summary>
    /// Keeps the total and average radio buttons in step with this combo, then refreshes only when
    /// both init flags are true. A refresh queries the service again with the new display type.
    /// </summary>
    public void comboBox_types_record_cumule_moyenne_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
    {
        #region TRY/CATCH
        try
        {
            if (type_affichage_stats != null)
            {
                if (comboBox_types_record_cumule_moyenne.SelectedIndex == 0)
                {
                    type_affichage_stats.radio_button_cumulees.IsChecked = true;
                }
                else
                {
                    type_affichage_stats.radio_button_moyennes.IsChecked = true;
                }
            }

            if (_isComboBoxInit && _isPhasesInit)
                RafraichirLesRecords();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("comboBox_types_record_cumule_moyenne_SelectionChanged"));
        }
        #endregion
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(Double width, Double height)
    {
       
    }

    /// <summary>
    /// Rewrites text cells 6 to 27 of every existing row from the statistics stored on that row,
    /// without querying the service or rebuilding rows. Init registers it as the callback of
    /// type_affichage_stats.
    /// </summary>
    public void SetValuesTables()
    {
        #region TRY/CATCH
        try
        {
            ListeStatistiquesArchivesJoueurs _stat;
            for (Int32 i = 0; i < dataGrid2.Rows.Count; i++)
            {
                RowData _rowData = dataGrid2.Rows[i];
                // Each row's AssociatedObject is the ListeStatistiquesArchivesJoueurs it was built
                // from in RafraichirLesRecords.
                _stat = (ListeStatistiquesArchivesJoueurs)_rowData.AssociatedObject;
                ((CellDataText)_rowData.Cells[6]).SetValues(_stat.MJStr.ToString(), false, _stat.MJ, true);
                ((CellDataText)_rowData.Cells[7]).SetValues(_stat.PointsStr.ToString(), false, _stat.Points, true);
                ((CellDataText)_rowData.Cells[8]).SetValues(_stat.Tir_reussisStrCumuleOuMoyen.ToString(), false, _stat.Tir_reussisCumuleOuMoyen, true);
                ((CellDataText)_rowData.Cells[9]).SetValues(_stat.Tir_tentesStrCumuleOuMoyen.ToString(), false, _stat.Tir_tentesCumuleOuMoyen, true);
                ((CellDataText)_rowData.Cells[10]).SetValues(_stat.PourcentageStr.ToString(), false, _stat.Pourcentage, true);
                ((CellDataText)_rowData.Cells[11]).SetValues(_stat.Trois_pts_reussisStrCumuleOuMoyen.ToString(), false, _stat.Trois_pts_reussisCumuleOuMoyen, true);
                ((CellDataText)_rowData.Cells[12]).SetValues(_stat.Trois_pts_tentesStrCumuleOuMoyen.ToString(), false, _stat.Trois_pts_tentesCumuleOuMoyen, true);
                ((CellDataText)_rowData.Cells[13]).SetValues(_stat.PourcentageTroisPtsStr.ToString(), false, _stat.PourcentageTroisPts, true);
                ((CellDataText)_rowData.Cells[14]).SetValues(_stat.Lf_reussisStrCumuleOuMoyen.ToString(), false, _stat.Lf_reussisCumuleOuMoyen, true);
                ((CellDataText)_rowData.Cells[15]).SetValues(_stat.Lf_tentesStrCumuleOuMoyen.ToString(), false, _stat.Lf_tentesCumuleOuMoyen, true);
                ((CellDataText)_rowData.Cells[16]).SetValues(_stat.PourcentageLfStr.ToString(), false, _stat.PourcentageLf, true);
                ((CellDataText)_rowData.Cells[17]).SetValues(_stat.RebondsDefStr.ToString(), false, _stat.RebondsDef, true);
                ((CellDataText)_rowData.Cells[18]).SetValues(_stat.RebondsOffStr.ToString(), false, _stat.RebondsOff, true);
                ((CellDataText)_rowData.Cells[19]).SetValues(_stat.RebondsTotauxStr.ToString(), false, _stat.RebondsTotaux, true);
                ((CellDataText)_rowData.Cells[20]).SetValues(_stat.PdStr.ToString(), false, _stat.Pd, true);
                ((CellDataText)_rowData.Cells[21]).SetValues(_stat.InterceptionStr.ToString(), false, _stat.Interceptions, true);
                ((CellDataText)_rowData.Cells[22]).SetValues(_stat.ContreStr.ToString(), false, _stat.Contres, true);
                ((CellDataText)_rowData.Cells[23]).SetValues(_stat.BpStr.ToString(), false, _stat.Bp, true);
                ((CellDataText)_rowData.Cells[24]).SetValues(_stat.FautesStrCumuleOuMoyen.ToString(), false, _stat.FautesCumuleOuMoyen, true);
                ((CellDataText)_rowData.Cells[25]).SetValues(_stat.FautesProvoqueesStrCumuleOuMoyen.ToString(), false, _stat.FautesProvoqueesCumuleOuMoyen, true);
                ((CellDataText)_rowData.Cells[26]).SetValues(_stat.EvaluationStr.ToString(), false, _stat.Evaluation, true);
                ((CellDataText)_rowData.Cells[27]).SetValues(_stat.MinStr.ToString(), false, _stat.TempsDeJeu, true);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SetValuesTables"));
        }
        #endregion
    }

    /// <summary>
    /// Reads _competition directly, so calling it before Update throws a NullReferenceException.
    /// </summary>
    public int GetIdCompetition()
    {
        return _competition.Id;
    }

    /// <summary>
    /// Returns a fixed key for this page type, the same for every competition.
    /// </summary>
    public override String ToString()
    {
        return "records_competition";
    }

    /// <summary>
    /// The slider value is floored to a whole number of games, so 4.9 gives 4. The records are
    /// fetched again only when that number changes.
    /// </summary>
    private void NombreDeMatchsMinimumChange(Double nouvelle_valeur)
    {
        // Math.Floor makes the number whole before conversion, because Convert.ToInt32 on a double
        // rounds to the nearest integer. So 4.6 gives 4 here, not 5.
        Int32 new_value = Convert.ToInt32(Math.Floor(nouvelle_valeur));
		// The label is updated on every call, even when the number has not changed.
		textblock_minimum_matchs_valeur.Text = new_value.ToString();

        if (new_value != _nbMatchsAJouer)
        {
			_nbMatchsAJouer = new_value;
			RafraichirLesRecords();
        }
    }

    /// <summary>
    /// True from Slider_DragStarted until Slider_DragCompleted. While it is true, value changes
    /// only update the label.
    /// </summary>
    private bool dragStarted = false;
    public void Slider_DragCompleted(SliderController slider)
    {
        // Reads the slider's final value once the drag ends. The records load again only if its
        // floored value differs from _nbMatchsAJouer.
        NombreDeMatchsMinimumChange(slider.Value);
        dragStarted = false;
    }

    public void Slider_DragStarted(SliderController slider)
    {
        dragStarted = true;
    }

    /// <summary>
    /// During a drag, only the label changes. The records are reloaded once, in
    /// Slider_DragCompleted, instead of on every step.
    /// </summary>
    public void Slider_ValueChanged(SliderController slider, float value)
    {
        if (!dragStarted)
        {
            NombreDeMatchsMinimumChange(value);
        }
        else
        {
            // Uses the same flooring as NombreDeMatchsMinimumChange, so during a drag the label
            // shows the value that will be used on release.
            Int32 new_value = Convert.ToInt32(Math.Floor(value));
            textblock_minimum_matchs_valeur.Text = new_value.ToString();
        }
    }
    #endregion

    /// <summary>
    /// Returns true in every case.
    /// </summary>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
