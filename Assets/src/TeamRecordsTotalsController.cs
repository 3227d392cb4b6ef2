/*
 * Shows, for one team, the players ranked on one chosen statistic, filtered by competition and
 * phase, in a three-column datagrid of rank, player and value. Update loads the team. Init builds
 * the statistic combo box, the header table and the grid columns. Remplir fetches all the team's
 * totals once, rebuilds the competition radios and checks one. Checking a radio chains through
 * Competition_Checked, then the phase radios and Phase_Checked, to RafraichirLesRecords, which
 * picks the first matching total for AfficherLesTotaux. _idCompetitionSelectionnee and
 * _phaseSelectionnee carry a pending choice across rebuilds, and GetState and RemplirBack save and
 * restore it.
 */
using Helper = LibTRANSVERSE.Helper;
using Assets.Scripts.UIElements;
using LibBDD;
using LibCONSTANTES.IHM;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Statistiques;
using LibMETIER.Statistiques.Totaux;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Records d'une équipe (hors internationaux)
/// </summary>
public class TeamRecordsTotalsController : MonoBehaviour, IPageBPM, IPageEquipe
{
  #region variables publiques

  /// <summary>
  /// Column 0 holds the rank, column 1 the player and column 2 the value. AfficherLesTotaux renames
  /// column 2 after the selected statistic and sorts on it.
  /// </summary>
  public Datagrid dataGrid2;

  public ExtendedTextController titre_page;
  public ExtendedTextController textblock_type_record;
  /// <summary>
  /// Its SelectedIndex is used directly as an index into _listeTypesRecord, so its items must stay
  /// in the same order as that list.
  /// </summary>
  public ComboBox comboBox_types_record;

  /// <summary>
  /// Hosts one radio row per phase of the checked competition, rebuilt each time a specific
  /// competition is checked.
  /// </summary>
  public ExtendedGrid filtres_phases;
  /// <summary>
  /// Hosts one radio row per competition found in the team's totals, plus a first row for all
  /// competitions, which has tag 0.
  /// </summary>
  public ExtendedGrid filtres_competitions;

  #endregion variables publiques

  /// <summary>
  /// A false tant que le control n'a pas été instancié
  /// </summary>
  public bool AEeteRempli;

  #region variables privées

  /// <summary>
  /// Sorted by localized name, and parallel to the combo box items. Position i in the combo box is
  /// _listeTypesRecord[i].
  /// </summary>
  private List<CompetitionRecordsPhaseController.ElementComboBoxRecord> _listeTypesRecord;
  /// <summary>
  /// Maps a statistic type to its short column header (Item1) and its tooltip (Item2).
  /// AfficherLesTotaux looks up the selected type here, so every type offered in the combo box
  /// needs a key.
  /// </summary>
  private Dictionary<byte, Tuple<String, String>> _locaTableau;

  /// <summary>
  /// Gates comboBox_types_record_SelectionChanged. RemplirBack sets it to false while it assigns
  /// the index in code, so that assignment does not trigger a refresh.
  /// </summary>
  private Boolean _isComboBoxInit;


  /// <summary>
  /// Stays false while Remplir rebuilds the radios, so a combo change in that window does not
  /// refresh against half-built lists.
  /// </summary>
  private Boolean _isPhasesInit = false;


  /// <summary>
  /// Données actuellement présentes dans le Datagrid
  /// </summary>
  public List<ListeJoueurRecord> _DataRecords { get; set; }

  /// <summary>
  /// -1 means no pending selection. Remplir and RemplirBack set these two fields, and
  /// RemplirLesPhasesDeLaCompetition applies and then clears them.
  /// </summary>
  int _idCompetitionSelectionnee = -1;
  int _phaseSelectionnee = -1;

  /// <summary>
  /// Equipe pour laquelle la liste est demandée 
  /// </summary>
  private Equipe _equipe = null;

  /// <summary>
  /// Liste des checkbox de compétitions pour intervertir le contenu de la liste des phases
  /// </summary>
  List<Tuple<int, ExtendedCheckbox>> _competitions = null;

  /// <summary>
  /// Liste des checkbox de phases de compétitions pour intervertir le contenu de la liste
  /// </summary>
  List<Tuple<int, int, ExtendedCheckbox>> _phases = null;

  /// <summary>
  /// Contient la liste des totaux d'une équipe
  /// </summary>
  List<TotauxStatistiquesEquipe> _totaux = null;

  DateTime _dateRafraichissement;

  #endregion variables privées

  #region init

  private void Update()
  {
  }

  /// <summary>
  /// Mise à jour des records d'une équipe
  /// </summary>
  /// <param name="id_equipe">Id de l'équipe pour laquelle les records sont demandés</param>
  /// <param name="refresh">si vrai,rafraichit tout l'affichage</param>
  public void Update(Int32 id_equipe, Boolean refresh = true)
  {
    // Init runs on every call and resets the pending selections. With refresh true, Remplir then
    // takes the choice back from whichever radios were checked before the rebuild. With refresh
    // false, only headers, combo box and columns are rebuilt, and the radios and rows stay.
    try
    {
      _equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);

      Init();
      if (refresh)
      {
        Remplir();
      }
    }
    catch (Exception ex)
    {
      // Any failure, such as an unknown team id, is logged with the class and method name and
      // leaves the page as it was.
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Initialisation des composants de la vue
  /// </summary>
  public void Init()
  {
    titre_page.Text = Localisation.GetStringFromResources(enumLocalisationStrings.JOUEUR_DETAILS_RECORDS);
    textblock_type_record.Text = Localisation.GetStringFromResources(enumLocalisationStrings.COMPETITION_RECORD_TYPE) + Localisation.GetColon();

    // The player column header key is built by appending this string to JOUEUR_DETAIL_NOM_JOUEUR,
    // so the header follows the team's sex.
    String sexe = Design_SVC.RechercherStringSexe(_equipe.Sexe);

    // Rebuilding here also resets the combo selection to points.
    InitialiserLesTypesDeRecords();

    // Rebuilt on every Init, so the headers follow the current language.
    _locaTableau = new Dictionary<byte, Tuple<String, String>>();
    _locaTableau.Add((byte)53, new Tuple<string, string>(Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_2),
                                                         Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_T_2)));
    _locaTableau.Add((byte)DefinitionCarriereType.NbPoints, new Tuple<string, string>(Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_3),
                                                                                      Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_T_3)));
    _locaTableau.Add((byte)DefinitionCarriereType.NbTirsReussis, new Tuple<string, string>(Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_REUSSIS_ABREV),
                                                                                            Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_REUSSIS)));
    _locaTableau.Add((byte)DefinitionCarriereType.NbTirsTentes, new Tuple<string, string>(Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_TENTES_ABREV),
                                                                                           Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_TENTES)));
    _locaTableau.Add((byte)DefinitionCarriereType.NbTirs3ptsReussis, new Tuple<string, string>(Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_3_REUSSIS_ABREV),
                                                                                                Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_3_REUSSIS)));
    _locaTableau.Add((byte)DefinitionCarriereType.NbTirs3ptsRates, new Tuple<string, string>(Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_3_TENTES_ABREV),
                                                                                              Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_3_TENTES)));
    _locaTableau.Add((byte)DefinitionCarriereType.NbLancersFrancsReussis, new Tuple<string, string>(Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_1_REUSSIS_ABREV),
                                                                                                    Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_1_REUSSIS)));
    _locaTableau.Add((byte)DefinitionCarriereType.NbLancersFrancsRates, new Tuple<string, string>(Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_1_TENTES_ABREV),
                                                                                                   Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_1_TENTES)));
    _locaTableau.Add((byte)DefinitionCarriereType.NbRebondsDefensifs, new Tuple<string, string>(Localisation.GetStringFromResources(enumLocalisationStrings.LISTE_COLONNE_RDEF),
                                                                                                 Localisation.GetStringFromResources(enumLocalisationStrings.STATS_REBONDS_DEF)));
    _locaTableau.Add((byte)DefinitionCarriereType.NbRebondsOffensifs, new Tuple<string, string>(Localisation.GetStringFromResources(enumLocalisationStrings.LISTE_COLONNE_ROFF),
                                                                                                 Localisation.GetStringFromResources(enumLocalisationStrings.STATS_REBONDS_OFF)));
    _locaTableau.Add((byte)DefinitionCarriereType.NbPassesDecisives, new Tuple<string, string>(Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_7),
                                                                                                Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_T_7)));
    _locaTableau.Add((byte)DefinitionCarriereType.NbInterceptions, new Tuple<string, string>(Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_9),
                                                                                              Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_T_9)));
    _locaTableau.Add((byte)DefinitionCarriereType.NbPertesDeBalle, new Tuple<string, string>(Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_8),
                                                                                              Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_T_8)));
    _locaTableau.Add((byte)DefinitionCarriereType.PourcentageContre, new Tuple<string, string>(Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_10),
                                                                                                Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_T_10)));
    _locaTableau.Add((byte)DefinitionCarriereType.PourcentageDesFautesProvoquees, new Tuple<string, string>(Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_11),
                                                                                                             Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_T_11)));

    // Columns are cleared first because Init may run several times on the same grid. Column 2
    // starts with the date label, and AfficherLesTotaux overwrites it.
    dataGrid2.gameController = GameController.This;
    dataGrid2.ClearColumns();
    dataGrid2.AddColumn("columnRank", "°", null, true, SizeTypes.Custom, 40, 0, true, SortType.Ascending, false);
    dataGrid2.AddColumn("columnPlayer", Localisation.GetStringFromResources(enumLocalisationStrings.JOUEUR_DETAIL_NOM_JOUEUR + sexe), Localisation.GetStringFromResources(enumLocalisationStrings.JOUEUR_DETAIL_NOM_JOUEUR + sexe), true, SizeTypes.Auto, 0, 200, true, SortType.Ascending, false);
    dataGrid2.AddColumn("columnDate", Localisation.GetStringFromResources(enumLocalisationStrings.DATE), Localisation.GetStringFromResources(enumLocalisationStrings.DATE), true, SizeTypes.Auto, 0, 150, true, SortType.Descending, false);
    dataGrid2.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources(enumLocalisationStrings.PHASE_AUCUNE_DONNEE);

    // Cleared so that Remplir decides the selection from the checked radios.
    _idCompetitionSelectionnee = -1;
    _phaseSelectionnee = -1;
  }

  /// <summary>
  /// Initialiser les types de record montrés uniquement en récupérant ceux qui ont été joués
  /// </summary>
  private void InitialiserLesTypesDeRecords()
  {
    try
    {
      // Cleared first so that repeated Init calls do not stack duplicate entries.
      comboBox_types_record.ClearItems();
      _listeTypesRecord = new List<CompetitionRecordsPhaseController.ElementComboBoxRecord>();
      _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)DefinitionCarriereType.NbTirs3ptsReussis, Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_3_REUSSIS)));
      _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)DefinitionCarriereType.NbTirs3ptsRates, Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_3_TENTES)));
      _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)DefinitionCarriereType.PourcentageDesFautesProvoquees, Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_T_11)));
      _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)DefinitionCarriereType.PourcentageContre, Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_T_10)));
      _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)DefinitionCarriereType.NbPertesDeBalle, Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_T_8)));
      _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)DefinitionCarriereType.NbLancersFrancsReussis, Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_1_REUSSIS)));
      _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)DefinitionCarriereType.NbLancersFrancsRates, Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_1_TENTES)));
      _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)DefinitionCarriereType.NbInterceptions, Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_T_9)));
      _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)DefinitionCarriereType.NbPoints, Localisation.GetStringFromResources(enumLocalisationStrings.STATS_POINTS)));
      _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)DefinitionCarriereType.NbPassesDecisives, Localisation.GetStringFromResources(enumLocalisationStrings.CARRIERE_T_7)));
      _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)DefinitionCarriereType.NbRebondsDefensifs, Localisation.GetStringFromResources(enumLocalisationStrings.STATS_REBONDS_DEF)));
      _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)DefinitionCarriereType.NbRebondsOffensifs, Localisation.GetStringFromResources(enumLocalisationStrings.STATS_REBONDS_OFF)));
      _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)DefinitionCarriereType.NbTirsReussis, Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_REUSSIS)));
      _listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)DefinitionCarriereType.NbTirsTentes, Localisation.GetStringFromResources(enumLocalisationStrings.STATS_TIRS_TENTES)));

      // The order follows the localized names, so a given statistic can sit at a different index
      // in another language.
      _listeTypesRecord = _listeTypesRecord.OrderBy(u => u.Name).ToList();

      List<ComboBox.OptionData> list_options = new List<ComboBox.OptionData>();
      for (Int32 i = 0; i < _listeTypesRecord.Count; i++)
      {
        // Points is preselected, the only option flagged isSelected.
        list_options.Add(new ComboBox.OptionData(_listeTypesRecord[i].Name) { isSelected = (_listeTypesRecord[i].TypeRecord == DefinitionCarriereType.NbPoints) });
      }

      comboBox_types_record.AddItems(list_options);

      // Opens the gate for the selection handler only after the items exist.
      _isComboBoxInit = true;
    }
    catch (Exception ex)
    {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Remplissage des datas de la vue
  /// </summary>
  public void Remplir()
  {
    try
    {
      // Held false until the radios below are rebuilt and one of them is checked.
      _isPhasesInit = false;

      //On vérifie s'il ne faudra pas reprendre la compétition qui était cochée auparavant
      if (_competitions != null && _competitions.Count > 0)
      {
        // These radios still belong to the previous fill. Reading the checked one before they are
        // destroyed keeps the user's choice. A checked "all competitions" radio gives id 0, which
        // the step below checks again.
        Tuple<Int32, ExtendedCheckbox> competition = _competitions.Where(u => u.Item2.IsChecked).FirstOrDefault();
        if (competition != null)
        {
          _idCompetitionSelectionnee = competition.Item1;
          // The phase is read only when a competition radio is checked. If no phase is checked,
          // any earlier pending phase is kept.
          Tuple<Int32, Int32, ExtendedCheckbox> phase = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault();
          if (phase != null)
          {
            _phaseSelectionnee = phase.Item2;
          }
        }
      }

      _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

      // New lists and cleared grids. Clearing the rows as well makes the new radios' row indexes
      // start again at 0.
      _competitions = new List<Tuple<Int32, ExtendedCheckbox>>();
      _phases = new List<Tuple<Int32, Int32, ExtendedCheckbox>>();

      GameController.This.Prefabs.ClearChildren(filtres_competitions.gameObject);
      filtres_competitions.Rows.Clear();

      GameController.This.Prefabs.ClearChildren(filtres_phases.gameObject);
      filtres_phases.Rows.Clear();

      // Must be created while _competitions is still empty, so that this radio creates the
      // ToggleGroup every later competition radio joins.
      ExtendedCheckbox RadioToutesLesCompetitions = AjouterUneRadioCompetition(0);
      _competitions.Add(new Tuple<Int32, ExtendedCheckbox>(0, RadioToutesLesCompetitions));

      // The only fetch of totals. All later filtering by competition and phase runs in memory on
      // _totaux.
      _totaux = Records_Equipes_SVC.RechercherLesTotauxDUneEquipe(_equipe.IdEquipe, null, 25);

      //Si la compétition qu'on voulait sélectionner n'existe pas
      if (_idCompetitionSelectionnee > 0 && _totaux.Where(u => u.IdCompetition == _idCompetitionSelectionnee).Count() == 0)
      {
        // A pending competition with no totals for this team is dropped. The test is on > 0, so
        // the "all" choice (0) is kept.
        _idCompetitionSelectionnee = -1;
        _phaseSelectionnee = -1;
      }

      // One radio per distinct competition, in order of first appearance. For example, totals for
      // competitions 0, 7, 7, 3 give radios all, 7, 3. Id 0 is skipped because the "all" radio
      // already has it.
      for (Int32 i = 0; i < _totaux.Count; i++)
      {
        if (_competitions.Where(u => u.Item1 == _totaux[i].IdCompetition).Count() == 0)
        {
          _competitions.Add(new Tuple<Int32, ExtendedCheckbox>(_totaux[i].IdCompetition, AjouterUneRadioCompetition(_totaux[i])));
        }
      }

      // Checking a radio raises Competition_Checked, which either builds the phases or refreshes
      // the grid. This step therefore drives the first display.
      if (_idCompetitionSelectionnee == -1)
      {
        RadioToutesLesCompetitions.IsChecked = true;
      }
      else
      {
        var toSelect = _competitions.Where(u => u.Item1 == _idCompetitionSelectionnee).FirstOrDefault();
        if (toSelect != null)
        {
          toSelect.Item2.IsChecked = true;
        }
        else
        {
          RadioToutesLesCompetitions.IsChecked = true;
        }
      }
      // Set only after a radio is checked, so combo changes refresh from here on.
      _isPhasesInit = true;

      AEeteRempli = true;
    }
    catch (Exception ex)
    {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// The order matters. Pending selections come first, so Remplir applies them. The combo index is
  /// set with the gate closed, so no early refresh runs. The grid state is restored last, so the
  /// rows Remplir fills keep the saved sort and scroll. The keys must match those written by
  /// GetState.
  /// </summary>
  public void RemplirBack(StateUserControl state)
  {
    try
    {
      _phaseSelectionnee = Convert.ToInt32(state.VariablesToRemember["_phaseSelectionnee"]);
      _idCompetitionSelectionnee = Convert.ToInt32(state.VariablesToRemember["_idCompetitionSelectionnee"]);

      _isComboBoxInit = false;

      // Setting the index with _isComboBoxInit false stops comboBox_types_record_SelectionChanged
      // from refreshing before the radios exist.
      comboBox_types_record.SelectedIndex = Convert.ToInt32(state.VariablesToRemember["comboBox_types_record"]);

      _isComboBoxInit = true;

      Remplir();

      // Applied after Remplir, because checking the radios inside Remplir refills the grid.
      dataGrid2.RestoreStateDatagrid((StateDatagridUC)state.VariablesToRemember["dataGrid2"]);
      AEeteRempli = true;
    }
    catch (Exception ex)
    {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Saves the checked competition id and, for a specific competition (&gt; 0), the checked phase
  /// id. For "all competitions" the phase is saved as -1. RemplirBack reads these values back.
  /// </summary>
  public StateUserControl GetState()
  {
    StateUserControl result = new StateUserControl();

    Int32 idcompetitionchecked = _competitions.Where(u => u.Item2.IsChecked).FirstOrDefault().Item1;
    Int32 phasechecked = -1;
    if (idcompetitionchecked > 0)
    {
      phasechecked = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault().Item2;
    }

    result.AddVariableToRemember("_phaseSelectionnee", phasechecked);
    result.AddVariableToRemember("_idCompetitionSelectionnee", idcompetitionchecked);
    result.AddVariableToRemember("dataGrid2", new StateDatagridUC(dataGrid2.SaveDatagridsState()));
    // Saved as an index, so it is only meaningful against the same sorted _listeTypesRecord.
    result.AddVariableToRemember("comboBox_types_record", comboBox_types_record.SelectedIndex);

    return result;
  }

  public Boolean CanStillBeDisplayed()
  {
    return true;

  }

  /// <summary>
  /// Uses only the total's competition id.
  /// </summary>
  private ExtendedCheckbox AjouterUneRadioCompetition(TotauxStatistiquesEquipe total)
  {
    return AjouterUneRadioCompetition(total.IdCompetition);
  }

  /// <summary>
  /// Adds a grid row first, then places the new radio in it. The row index is Rows.Count - 1, the
  /// row just added.
  /// </summary>
  private ExtendedCheckbox AjouterUneRadioCompetition(Int32 id_competition)
  {
    filtres_competitions.Rows.Add(new DefinitionGridRow(SizeTypes.Auto));

    GameObject go_radio;
    go_radio = UnityEngine.Object.Instantiate(GameController.This.Prefabs.RadioButton);
    RectTransform rt_perso_entry = go_radio.transform as RectTransform;
    // Anchor and pivot at middle-left, so the radio sits against the left edge of its row.
    rt_perso_entry.anchorMin = new Vector2(0f, 0.5f);
    rt_perso_entry.anchorMax = new Vector2(0f, 0.5f);
    rt_perso_entry.pivot = new Vector2(0f, 0.5f);

    GridElement grid_element = go_radio.GetComponent<GridElement>();
    grid_element.margin = MarginTypes.MarginTextVerticalSmall;
    grid_element.row = filtres_competitions.Rows.Count - 1;

    ExtendedCheckbox radio_button = go_radio.GetComponent<ExtendedCheckbox>();
    radio_button.IsChecked = false;
    // Tag 0 is the "all competitions" radio. Any other id takes the competition's name from the
    // service.
    if (id_competition == 0)
    {
      radio_button.Text = Localisation.GetStringFromResources(enumLocalisationStrings.RECORD_TOUTES_COMPETITIONS_CONFONDUES);
    }
    else
    {
      radio_button.Text = Competitions_SVC.RechercherCompetitionParId(id_competition).NomCompetition;
    }
    // The tag is read back by Competition_Checked to know which competition was chosen.
    radio_button.Tag = id_competition;
    radio_button.CheckedChanged.AddListener(Competition_Checked);

    // The first radio hosts a new ToggleGroup and later ones join it, so checking one unchecks the
    // rest. The caller adds each radio to _competitions only after this returns, so the count is 0
    // only for the first radio.
    if (_competitions.Count == 0)
    {
      ToggleGroup toggle_group = go_radio.gameObject.AddComponent<ToggleGroup>();
      radio_button.group = toggle_group;
    }
    else
    {
      radio_button.group = _competitions[0].Item2.group;
    }

    // Parented to the competition grid, which places the radio by its GridElement row.
    go_radio.transform.SetParent(filtres_competitions.transform);

    return radio_button;
  }

  /// <summary>
  /// Acts only when a radio becomes checked. The matching uncheck from the ToggleGroup is ignored,
  /// so each change refreshes once.
  /// </summary>
  private void Competition_Checked(ExtendedCheckbox checkbox, bool value)
  {
    if (value)
    {
      Int32 idcompetition = Convert.ToInt32(checkbox.Tag);
      // A specific competition builds its phase radios, whose own check then refreshes. "All
      // competitions" has no phase filter, so it clears the phase grid and refreshes directly.
      if (idcompetition > 0)
      {
        RemplirLesPhasesDeLaCompetition(idcompetition);
      }
      else
      {
        GameController.This.Prefabs.ClearChildren(filtres_phases.gameObject);
        filtres_phases.Rows.Clear();
        RafraichirLesRecords();
      }
    }
  }

  private void RemplirLesPhasesDeLaCompetition(Int32 id_competition)
  {
    try
    {
      // A new list, so the "all phases" radio below sees an empty list and creates the phases'
      // ToggleGroup.
      _phases = new List<Tuple<Int32, Int32, ExtendedCheckbox>>();

      GameController.This.Prefabs.ClearChildren(filtres_phases.gameObject);
      filtres_phases.Rows.Clear();

      // Tag 255 marks "all phases". RafraichirLesRecords compares it with IdPhase, so this view
      // shows the total stored with IdPhase 255.
      ExtendedCheckbox RadioToutesLesPhases = AjouterUneRadioPhase(255, Localisation.GetStringFromResources(enumLocalisationStrings.RECORD_TOUTES_PHASES_CONFONDUES));
      _phases.Add(new Tuple<Int32, Int32, ExtendedCheckbox>(id_competition, 255, RadioToutesLesPhases));

      Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);

      // Current phases are always listed, even without totals. A phase id already listed is
      // skipped.
      for (int i = 0; i < competition.Regles.ListePhases.Count; i++)
      {
        if (_phases.Where(u => u.Item1 == id_competition && u.Item2 == competition.Regles.ListePhases[i].Id).Count() == 0)
        {
          ExtendedCheckbox radio_phase = AjouterUneRadioPhase(competition.Regles.ListePhases[i].Id, competition.Regles.ListePhases[i].NomPhase);
          _phases.Add(new Tuple<Int32, Int32, ExtendedCheckbox>(id_competition, competition.Regles.ListePhases[i].Id, radio_phase));
        }
      }

      // Past phases come most recent first, by last match date, and then by Ordre. One is listed
      // only if the team has totals for it in this competition and it is not already shown.
      List<PhaseCompetition> anciennesPhases = competition.Regles.ListeAnciennesPhases.OrderByDescending(u => u.DateDernierMatchHistoire).ThenBy(u => u.Ordre).ToList();
      for (Int32 i = 0; i < anciennesPhases.Count; i++)
      {
        if (_phases.Where(u => u.Item1 == id_competition && u.Item2 == anciennesPhases[i].Id).Count() == 0
          && _totaux.Where(u => u.IdCompetition == id_competition && u.IdPhase == anciennesPhases[i].Id).Count() > 0)
        {
          ExtendedCheckbox radio_phase = AjouterUneRadioPhase(anciennesPhases[i].Id, Phases_SVC.RechercherNomDelaPhase(competition, anciennesPhases[i].Id, true));
          _phases.Add(new Tuple<Int32, Int32, ExtendedCheckbox>(id_competition, anciennesPhases[i].Id, radio_phase));
        }
      }

      // A pending phase applies only when the competition being filled is the pending one.
      // Otherwise, or when no match is found, "all phases" is checked. Checking raises
      // Phase_Checked, which refreshes the grid.
      if (_phaseSelectionnee > -1)
      {
        Tuple<Int32, Int32, ExtendedCheckbox> to_check = _phases.Where(u => u.Item1 == _idCompetitionSelectionnee && u.Item2 == _phaseSelectionnee).FirstOrDefault();
        if (to_check != null)
        {
          to_check.Item3.IsChecked = true;
        }
        else
        {
          RadioToutesLesPhases.IsChecked = true;
        }
      }
      else
      {
        RadioToutesLesPhases.IsChecked = true;
      }

      // Consumed here, so a later manual switch of competition opens on "all phases".
      _phaseSelectionnee = -1;
      _idCompetitionSelectionnee = -1;
    }
    catch (Exception ex)
    {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Built the same way as the competition radios, but in the phase grid and wired to
  /// Phase_Checked. The first radio, always "all phases", hosts the ToggleGroup.
  /// </summary>
  private ExtendedCheckbox AjouterUneRadioPhase(Int32 id_phase, String nom_phase)
  {
    filtres_phases.Rows.Add(new DefinitionGridRow(SizeTypes.Auto));

    GameObject go_radio;
    go_radio = UnityEngine.Object.Instantiate(GameController.This.Prefabs.RadioButton);
    RectTransform rt_perso_entry = go_radio.transform as RectTransform;
    rt_perso_entry.anchorMin = new Vector2(0f, 0.5f);
    rt_perso_entry.anchorMax = new Vector2(0f, 0.5f);
    rt_perso_entry.pivot = new Vector2(0f, 0.5f);

    GridElement grid_element = go_radio.GetComponent<GridElement>();
    grid_element.margin = MarginTypes.MarginTextVerticalSmall;
    grid_element.row = filtres_phases.Rows.Count - 1;

    ExtendedCheckbox radio_button = go_radio.GetComponent<ExtendedCheckbox>();
    radio_button.IsChecked = false;
    radio_button.Text = nom_phase;
    radio_button.Tag = id_phase;
    radio_button.CheckedChanged.AddListener(Phase_Checked);

    // _phases is empty only for the first radio, because the caller appends each radio after this
    // returns.
    if (_phases.Count == 0)
    {
      ToggleGroup toggle_group = go_radio.gameObject.AddComponent<ToggleGroup>();
      radio_button.group = toggle_group;
    }
    else
    {
      radio_button.group = _phases[0].Item3.group;
    }

    go_radio.transform.SetParent(filtres_phases.transform);

    return radio_button;
  }

  /// <summary>
  /// Like Competition_Checked, only the newly checked radio triggers a refresh.
  /// </summary>
  private void Phase_Checked(ExtendedCheckbox checkbox, bool value)
  {
    if (value)
    {
      RafraichirLesRecords();
    }
  }

  /// <summary>
  /// Rafraichir les records en fonction des filtres complémentaires sélectionnés
  /// </summary>
  private void RafraichirLesRecords()
  {
    try
    {
      // The wait cursor lasts until the using block disposes it, after the grid is filled.
      using (WaitCursor waitCursor = new WaitCursor())
      {
        List<TotauxStatistiquesEquipe> _filtrees = null;
        Int32 id_competition_checked = _competitions.Where(u => u.Item2.IsChecked).FirstOrDefault().Item1;

        // "All competitions" keeps only the totals stored under competition id 0, with no phase
        // filter.
        if (id_competition_checked == 0)
        {
          //A l'affichage d'un record libre, on affiche l'absolu toutes compétitions confondues
          _filtrees = _totaux.Where(u => u.IdCompetition == id_competition_checked).ToList();
        }
        else
        {
          // The phase filter uses the checked phase's tag, and 255 stands for all phases.
          Int32 phase_checked = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault().Item2;

          _filtrees = _totaux.Where(u => u.IdCompetition == id_competition_checked && u.IdPhase == phase_checked).ToList();
        }

        // Only the first matching total is shown. With no match, null makes AfficherLesTotaux show
        // an empty grid.
        AfficherLesTotaux(_filtrees.FirstOrDefault());
      }
    }
    catch (Exception ex)
    {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Affichages des totaux en fonction du type de records sélectionné
  /// </summary>
  public void comboBox_types_record_SelectionChanged(ComboBox comboBox, ComboBox.OptionData item)
  {
    // Both gates must be open. This ignores changes made during Init, RemplirBack or Remplir's
    // rebuild.
    if (_isComboBoxInit && _isPhasesInit)
    {
      RafraichirLesRecords();
    }
  }

  /// <summary>
  /// Affichage des meilleurs totaux Joueurs
  /// </summary>
  public void AfficherLesTotaux(TotauxStatistiquesEquipe _absoluEnFonctionDesFiltres)
  {
    try
    {
      if (_absoluEnFonctionDesFiltres == null)
      {
        // An empty totals object still lets the grid be cleared and the header be updated for the
        // selected statistic.
        _absoluEnFonctionDesFiltres = new TotauxStatistiquesEquipe(0, 0, 0, true);
      }

      dataGrid2.ClearRows();

      _DataRecords = new List<ListeJoueurRecord>();

      // The combo index maps to the statistic through the parallel sorted list.
      Byte typerecord = _listeTypesRecord[comboBox_types_record.SelectedIndex].TypeRecord;
      List<TupleStatJoueur> totaux_du_type = _absoluEnFonctionDesFiltres.GetTotauxFromType(typerecord);

      // The value column header and tooltip follow the statistic. SetText redraws the label.
      dataGrid2.Columns[2].ColumnDisplayName = _locaTableau[typerecord].Item1;
      dataGrid2.Columns[2].Tooltip = _locaTableau[typerecord].Item2;
      dataGrid2.Columns[2].SetText();
      if (totaux_du_type != null)
      {
        for (int i = 0; i < totaux_du_type.Count; i++)
        {
          // The rank is the list position plus one, so ties do not share a rank. For example,
          // values 30, 25, 25 get ranks 1, 2, 3.
          ListeJoueurRecord record = new ListeJoueurRecord(totaux_du_type[i].Item1, i + 1, totaux_du_type[i].Item2, totaux_du_type[i].Item2.ToString());

          RowData new_row = dataGrid2.AddRow(record);
          // Cells are added in column order: rank, player, value. The rank and value cells also
          // carry a numeric sort key, so they sort by number rather than by text.
          new_row.AddCellText(record.Rank.ToString(), false, record.Rank, true);
          new_row.AddCellHyperlink(record.JoueurObjet, true);
          new_row.AddCellText(record.ValeurStr, false, record.Valeur, true);

          _DataRecords.Add(record);
        }
      }

      SortType sortType = SortType.Descending;

      // Sorts on the value column, highest first.
      dataGrid2.SetSorting(2, sortType);
    }
    catch (Exception ex)
    {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Builds one line such as "1&lt;suffix&gt;: #j999 - 30, 2&lt;suffix&gt;: #j998 - 25, #j997 -
  /// 25". A player tied with the one before gets no new ordinal, and the next ordinal still counts
  /// from i + 1, so after that tie comes 4.
  /// </summary>
  private void GetValeurAAfficher(ExtendedTextController tb_text, List<Tuple<Int32, Int32>> joueurs, byte type_record = 255)
  {
    if (joueurs.Count == 0)
    {
      // With no players, the text is empty and no links are registered.
      tb_text.GetXamlHyperlink(String.Empty, null);
    }
    else
    {
      var hyper_liens = new List<AffichageDesHyperlinks>();
      // Each player gets a distinct token, #j999 then #j998 and so on. The token is registered
      // with its player, so GetXamlHyperlink can turn it into a link.
      Int32 numjoueur = 999;
      String txt = string.Empty;
      //Les joueurs 
      for (int i = 0; i < joueurs.Count; i++)
      {
        //j'utilise le service plutôt que le serveur (GameplayPlayer) pour que ça fonctionne même lorsque l'équipe n'a plus de joueur actif
        var joueur = Joueurs_SVC.RechercherJoueurParId(joueurs[i].Item1);

        //On met 1., 2., 3...xx (ou avec les mots ème en local

        if (i > 0 && joueurs[i - 1].Item2 == joueurs[i].Item2)
        {
          txt += ", ";
        }
        else
        {
          if (i > 0)
          {
            txt += ", ";
          }
          // The ordinal suffix takes masculine form for male players and feminine singular form
          // for everyone else.
          txt += (i + 1) + IHM_CONSTANTES.GetOrdinalNumber(i + 1, joueur.EtatCivil.Sexe == DefinitionGenre.MASCULIN ? DefinitionGenre.MASCULIN : DefinitionGenre.FEMININ_SINGULIER, Localisation.CurrentCulture) + Localisation.GetColon();
        }

        // Values for this type are in seconds and shown as rounded minutes. Math.Round rounds
        // halves to even, so 150 s gives 2.5 and shows 2, and 90 s gives 1.5 and shows 2.
        if (type_record == DefinitionCarriereType.NbMinuteJouees)
        {
          //Les minutes ont été stockées en secondes, on ne laisse que les minutes disponibles
          txt += "#j" + numjoueur + " - " + (Int32)Math.Round(joueurs[i].Item2 / 60.0);
        }
        else
        {
          txt += "#j" + numjoueur + " - " + joueurs[i].Item2;
        }

        // Registers the token before it is decremented, so text and link use the same token.
        AffichageDesHyperlinks.AjouterUnJoueur("#j" + numjoueur, joueur, ref hyper_liens);
        numjoueur--;
      }

      // All tokens in txt are matched against hyper_liens in one call.
      tb_text.GetXamlHyperlink(txt, hyper_liens);
    }
  }

  public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
  {
  }
  #endregion init

  #region IPageBPM Members

  /// <summary>
  /// Unlike the two-argument Update, this skips Init. Remplir still reads the previously checked
  /// radios, so an earlier competition choice survives a team change when the new team has totals
  /// for it.
  /// </summary>
  public void Update(Int32 id_equipe)
  {
    _equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
    _idCompetitionSelectionnee = -1;
    _phaseSelectionnee = -1;
    Remplir();
  }

  #endregion

  /// <summary>
  /// Needs a prior Update, because _equipe starts out null.
  /// </summary>
  public Int32 GetIdEquipe()
  {
    return _equipe.IdEquipe;
  }

  public override string ToString()
  {
    return "records_equipe";
  }

  public bool CanBeRemovedFromGridCenter()
  {
    return true;
  }
}
