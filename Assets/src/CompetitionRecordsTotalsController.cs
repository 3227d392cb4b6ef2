/*
 * Shows, for one competition, a ranked table of per-player statistical totals, filtered by a phase
 * radio button and a record-type combo box. Update loads the competition, then Init builds the
 * combo entries, the column-label dictionary and the grid columns. Remplir fetches the totals and
 * rebuilds the phase radios. Checking a radio or changing the combo calls RafraichirLesRecords,
 * which picks the totals of the checked phase and passes them to AfficherLesTotaux to fill the
 * grid. GetState and RemplirBack save and restore the selected phase, the combo index and the grid
 * state, with _phaseSelectionnee carrying the remembered phase between these calls.
 */
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Joueurs;
using LibMETIER.Statistiques;
using LibMETIER.Statistiques.Totaux;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UIElements;
using System.Collections.Generic;
using LibCONSTANTES.IHM;
using System.Linq;
using LibMETIER.IHM;
using System;

public class CompetitionRecordsTotalsController : MonoBehaviour, LibMETIER.IHM.IPageBPM, LibMETIER.IHM.IPageCompetition
{
	/// <summary>
	/// These view references are used without null checks, so they must be assigned before Update
	/// runs.
	/// </summary>
	public Datagrid dataGrid2;
	public ExtendedTextController titre_page;
	public ExtendedTextController textblock_type_record;
	public ComboBox comboBox_types_record;
	public Assets.Scripts.UIElements.ExtendedGrid filtres_phases;

	private bool _shouldWeRefreshDatagrid;

	private LibMETIER.Competitions.Competition _competition;
	/// <summary>
	/// Each tuple holds (competition id, phase id, its radio). Phase id 255 is the "all phases"
	/// entry, which is always added first, and its radio owns the ToggleGroup that later radios
	/// share.
	/// </summary>
	List<Tuple<int, int, ExtendedCheckbox>> _phases;
	/// <summary>
	/// -1 means no remembered phase. Remplir and GetState set it from the checked radio, and
	/// RemplirLesPhasesDeLaCompetition reads it and then resets it to -1.
	/// </summary>
	private int _phaseSelectionnee = -1;
	/// <summary>
	/// Totals are looked up by IdPhase, so the checked radio's phase id selects which entry is
	/// displayed.
	/// </summary>
	private List<TotauxStatistiquesCompetition> _totaux;
	/// <summary>
	/// Sorted by localized name, so index i here matches combo index i, which AfficherLesTotaux
	/// relies on.
	/// </summary>
	private List<CompetitionRecordsPhaseController.ElementComboBoxRecord> _listeTypesRecord;
	/// <summary>
	/// This flag and _isPhasesInit both gate comboBox_types_record_SelectionChanged, so that no
	/// refresh runs against half-built state.
	/// </summary>
	private bool _isComboBoxInit;
    /// <summary>
    /// Set true by Remplir or RemplirBack; nothing in this class sets it back to false.
    /// </summary>
    public bool AEeteRempli;

	private bool _isPhasesInit;

	/// <summary>
	/// Maps a record type to (column header, tooltip) for the value column. Every type offered in
	/// the combo has a key here, since AfficherLesTotaux indexes it without a check.
	/// </summary>
	private Dictionary<byte, Tuple<string, string>> _locaTableau;

    /// <summary>
    /// Rebuilt on every display with the rows currently shown in the grid.
    /// </summary>
    public List<ListeJoueurRecord> _DataRecords{get;set;} 
	
	/// <summary>
	/// Empty Unity per-frame hook; the work is done by the overload that takes a competition id.
	/// </summary>
	private void Update() {
	}

	/// <summary>
	/// When refresh is false, only the competition and the empty layout are set up, and no totals
	/// are fetched. Exceptions are logged and not rethrown, so a failure can leave the page partly
	/// built.
	/// </summary>
	public void Update(int id_competition, bool refresh = true){
		try{
			_competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
			Init();
			if (refresh) {
			    Remplir();
			}
		} catch(Exception ex) {
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Builds fourteen record types and sorts them by their localized name, so their order depends
	/// on the current language. The entry with type 1 starts selected.
	/// </summary>
	private void InitialiserLesTypesDeRecords() {
		try {
			comboBox_types_record.ClearItems();

			_listeTypesRecord = new List<CompetitionRecordsPhaseController.ElementComboBoxRecord>();
			_listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)10, Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS")));
			_listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)11, Localisation.GetStringFromResources("STATS_TIRS_3_TENTES")));
			_listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)14, Localisation.GetStringFromResources("CARRIERE_T_11")));
			_listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)7, Localisation.GetStringFromResources("CARRIERE_T_10")));
			_listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)6, Localisation.GetStringFromResources("CARRIERE_T_8")));
			_listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)12, Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS")));
			_listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)13, Localisation.GetStringFromResources("STATS_TIRS_1_TENTES")));
			_listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)5, Localisation.GetStringFromResources("CARRIERE_T_9")));
			_listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)1, Localisation.GetStringFromResources("STATS_POINTS")));
			_listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)2, Localisation.GetStringFromResources("CARRIERE_T_7")));
			_listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)3, Localisation.GetStringFromResources("STATS_REBONDS_DEF")));
			_listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)4, Localisation.GetStringFromResources("STATS_REBONDS_OFF")));
			_listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)8, Localisation.GetStringFromResources("STATS_TIRS_REUSSIS")));
			_listeTypesRecord.Add(new CompetitionRecordsPhaseController.ElementComboBoxRecord((byte)9, Localisation.GetStringFromResources("STATS_TIRS_TENTES")));
			// Sorting must happen before the options are built, so that combo indices line up with
			// list indices.
			_listeTypesRecord = _listeTypesRecord.OrderBy(u => u.Name).ToList();

			var items = new List<ComboBox.OptionData>();
			for (var i = 0; i < _listeTypesRecord.Count; i++) {
				items.Add(new ComboBox.OptionData(_listeTypesRecord[i].Name) { isSelected = _listeTypesRecord[i].TypeRecord == 1 });
			}
			comboBox_types_record.AddItems(items);
			_isComboBoxInit = true;
		} catch (System.Exception e) {
			Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Captures the checked phase, then destroys the radios and rebuilds them from freshly fetched
	/// totals.
	/// </summary>
	public void Remplir(){
		try{
			// The radios are destroyed a few lines below, so the checked phase has to be read
			// first.
			if (_phases != null && _phases.Count > 0) {
			    var filtre = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault();
			    if (filtre != null) {
			        _phaseSelectionnee = filtre.Item2;
			    }
			}
			_phases = new List<Tuple<int, int, ExtendedCheckbox>>();
			GameController.This.Prefabs.ClearChildren(filtres_phases.gameObject);
			filtres_phases.Rows.Clear();

			// Totals must be loaded before the phases are built, because former phases are listed
			// only when totals exist for them.
			_totaux = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(_competition.Id, null, 25);
			// phase_checked defaults to 0, so the first current phase gets checked. The remembered
			// _phaseSelectionnee only decides whether the all-phases radio is checked too.
			RemplirLesPhasesDeLaCompetition(_competition.Id);

			AEeteRempli = true;
		} catch(Exception ex) {
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Adds the all-phases radio, then the current phases from the rules, then the former phases
	/// that have totals. phase_checked 0 checks the first current phase, and a positive value
	/// checks the radio whose phase id equals it. For example, 3 checks phase 3, whether it is
	/// current or former.
	/// </summary>
	private void RemplirLesPhasesDeLaCompetition(int id_competition, int phase_checked = 0) {
		try {
			// Kept false during the rebuild, so that combo changes are ignored until the end.
			_isPhasesInit = false;
			_phases = new List<Tuple<int, int, ExtendedCheckbox>>();
			GameController.This.Prefabs.ClearChildren(filtres_phases.gameObject);
			filtres_phases.Rows.Clear();
			var item = AjouterUneRadioPhase(255, Localisation.GetStringFromResources("RECORD_TOUTES_PHASES_CONFONDUES"));
			_phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, 255, item));
			var competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
			for (int i = 0; i < competition.Regles.ListePhases.Count; i++) {
				// A phase id already in the list is not added twice.
				if (_phases.Count(u => u.Item1 == id_competition && u.Item2 == competition.Regles.ListePhases[i].Id) == 0) {
					var phase = AjouterUneRadioPhase(competition.Regles.ListePhases[i].Id, competition.Regles.ListePhases[i].NomPhase);
					_phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, competition.Regles.ListePhases[i].Id, phase));
					// && binds tighter than ||, so this reads as (first phase and phase_checked 0)
					// or (phase_checked positive and equal to this phase's id).
					if (i == 0 && phase_checked == 0 || phase_checked > 0 && phase_checked == competition.Regles.ListePhases[i].Id ) {
						phase.IsChecked = true;
					}
				}
			}

			// Former phases are ordered by most recent last match first, with ties broken by
			// Ordre.
			var anciennesPhases = 
				competition.Regles.ListeAnciennesPhases.OrderByDescending(u => u.DateDernierMatchHistoire).ThenBy( u => u.Ordre ).ToList();
			for ( int i = 0 ; i < anciennesPhases.Count ; i++ ) {
				// A former phase gets a radio only if it is not already listed and _totaux has an
				// entry for it in this competition.
				if ( _phases.Count( u => u.Item1 == id_competition && u.Item2 == anciennesPhases[i].Id ) == 0 &&
					 _totaux.Count( u => u.IdCompetition == id_competition && u.IdPhase == anciennesPhases[i].Id ) > 0 ) {
					var phase = AjouterUneRadioPhase( anciennesPhases[i].Id , Phases_SVC.RechercherNomDelaPhase( competition , anciennesPhases[i].Id , true ) );
					_phases.Add( new Tuple<int , int , ExtendedCheckbox>( id_competition , anciennesPhases[i].Id , phase ) );
					if ( phase_checked > 0 && phase_checked == anciennesPhases[i].Id ) {
						phase.IsChecked = true;
					}
				}
			}

			// S'il y avait pas de filtre de phase on sélectionne la première
			if (_phaseSelectionnee == -1 || _phaseSelectionnee == 255 || _phases.Where(u => u.Item3.IsChecked).Count() == 0)
			{
			    // Example: when RemplirBack passes 255, no phase radio has id 255, so none is
			    // checked in the loops and this line checks the all-phases radio.
			    item.IsChecked = true;
			}

			// On met à nouveau _phaseSelectionnee à -1 pour éviter qu'il soit sauvé la prochaine fois comme dernier phase préférée
			// Il faut toutefois le mettre initialiser à la bonne valeur avant cet appel (voir Remplir)
			_phaseSelectionnee = -1;

			// Left false if an exception occurs earlier, which keeps combo changes ignored.
			_isPhasesInit = true;
		} catch (Exception e) {
			Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Adds an auto-height grid row and instantiates a radio anchored left-middle in that row. The
	/// radio is tagged with the phase id and wired to Phase_Checked. The caller must add the
	/// returned radio to _phases right after each call, because _phases.Count decides which
	/// ToggleGroup is used.
	/// </summary>
	private ExtendedCheckbox AjouterUneRadioPhase(int id_phase, string nom_phase) {
		// On fait grandir la grille
		filtres_phases.Rows.Add(new DefinitionGridRow(SizeTypes.Auto));

		// Ajout du checkbox
		var a = Instantiate(GameController.This.Prefabs.RadioButton);
		var rt = a.transform as RectTransform;
		rt.anchorMin = new Vector2(0, 0.5f);
		rt.anchorMax = new Vector2(0, 0.5f);
		rt.pivot = new Vector2(0, 0.5f);

		// Caractéristiques du checkbox
		var _comp = a.GetComponent<GridElement>();
		_comp.margin = MarginTypes.MarginTextVerticalSmall;
		// Rows.Count - 1 is the row added at the top of this method.
		_comp.row = filtres_phases.Rows.Count - 1;
		var _check = a.GetComponent<ExtendedCheckbox>();
		_check.IsChecked = false;
		_check.Text = nom_phase;
		_check.Tag = id_phase;
		_check.CheckedChanged.AddListener(Phase_Checked);

		// The first radio (the all-phases one) creates a ToggleGroup on its own GameObject, so
		// _phases must be empty before that first call.
		if (_phases.Count == 0)
		{
		    ToggleGroup tg = a.gameObject.AddComponent<ToggleGroup>();
		    _check.group = tg;
		}
		else
		{
		    // Pour tous les autres checkboxes, on doit utiliser le même ToggleGroup
		    _check.group = _phases[0].Item3.group;
		}

		a.transform.SetParent(filtres_phases.transform);

		return _check;
	}

	/// <summary>
	/// Only reacts when a radio becomes checked, so the uncheck event of the previously selected
	/// radio does not trigger a second refresh.
	/// </summary>
	private void Phase_Checked(ExtendedCheckbox checkbox, bool value) {
		if (value) {
			RafraichirLesRecords();
		}
	}

	/// <summary>
	/// If no radio is checked, FirstOrDefault returns null, reading Item2 throws, and the exception
	/// is logged without the grid changing.
	/// </summary>
	private void RafraichirLesRecords() {
		try {
		    using (new WaitCursor()) {
			    List<TotauxStatistiquesCompetition> totaux = null;
			    var phase_checked = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault().Item2;
	            // With the all-phases radio checked, phase_checked is 255, so only a totals entry
	            // with IdPhase 255 matches. If none matches, null is passed on.
	            totaux = _totaux.Where(u => u.IdPhase == phase_checked).ToList();
			    AfficherLesTotaux(totaux.FirstOrDefault());
		    }
		} catch (Exception ex) {
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Ignores selections until both the combo and the phase radios are built, including the ones
	/// raised while they are being populated.
	/// </summary>
	public void comboBox_types_record_SelectionChanged(ComboBox comboBox, ComboBox.OptionData item){
		if (_isComboBoxInit && _isPhasesInit)
		{
		    RafraichirLesRecords();
		}
	}

	/// <summary>
	/// A null argument is replaced by an empty totals object, so the grid is still cleared and its
	/// header still set. Values are sorted in descending order and ranked by position.
	/// </summary>
	private void AfficherLesTotaux(TotauxStatistiquesCompetition _absoluEnFonctionDesFiltres) {
		try {
			if ( _absoluEnFonctionDesFiltres == null ) {
				_absoluEnFonctionDesFiltres = new TotauxStatistiquesCompetition(0 , 0 , true);
			}

			dataGrid2.ClearRows();
			_DataRecords = new List<ListeJoueurRecord>();
			// The combo index is mapped to a type through _listeTypesRecord, whose order matches
			// the combo options.
			var typeRecord = _listeTypesRecord[comboBox_types_record.SelectedIndex].TypeRecord;
			var totaux = _absoluEnFonctionDesFiltres.GetTotauxFromType(typeRecord).OrderByDescending(u => u.Item2).ToList();

			// Column 2 is the third column, created as "columnDate" in Init and relabelled here
			// with the header of the selected record type.
			dataGrid2.Columns[2].ColumnDisplayName = _locaTableau[typeRecord].Item1;
			dataGrid2.Columns[2].Tooltip = _locaTableau[typeRecord].Item2;
			dataGrid2.Columns[2].SetText();

			if (totaux != null) {
				for (var i = 0; i < totaux.Count; i++)
				{
					// Ranks follow list position, so ties get distinct ranks. For example, the
					// values 30, 30 and 25 get ranks 1, 2 and 3. The sort key is the value cast to
					// int, while the text is the raw value.
					var joueur = new ListeJoueurRecord(totaux[i].Item1, i + 1, (int)totaux[i].Item2, totaux[i].Item2.ToString());
					var row = dataGrid2.AddRow(joueur);
					row.AddCellText(joueur.Rank.ToString(), false, joueur.Rank);
					row.AddCellHyperlink(joueur.JoueurObjet);
					row.AddCellText(joueur.ValeurStr, false, joueur.Valeur);
					_DataRecords.Add(joueur);
				}
			}
		
			var sorting = SortType.Descending;

			// Re-applies the descending sort on the value column after the rows are added.
			dataGrid2.SetSorting(2, sorting);

		} catch (Exception e) {
			Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Builds linked text where each player gets a placeholder #j999, #j998 and so on, registered
	/// in liens. A player whose value equals the previous one reuses the previous ordinal prefix.
	/// For values 120, 120 and 90, the prefixes are for positions 1 and 3. For type 0, values are
	/// divided by 60 and rounded half to even, so 150 gives 2.
	/// </summary>
	private void GetValeurAAfficher(ExtendedTextController tb_text, List<Tuple<int, int>> joueurs, byte type_record = 255) {
		if (joueurs.Count == 0) {
			tb_text.GetXamlHyperlink(string.Empty, null, false);
		} else {
			var liens = new List<AffichageDesHyperlinks>();
			var idLien = 999;
			var texte = string.Empty;
			for (var i = 0; i < joueurs.Count; i++) {
				var joueur = Joueurs_SVC.RechercherJoueurParId(joueurs[i].Item1);
				// Only the value of the player just before is compared, so equal values must be
				// adjacent to share a prefix.
				if (i > 0 && joueurs[i - 1].Item2 == joueurs[i].Item2) {
					texte += ", ";
				} else {
					if (i > 0) {
						texte += ", ";
					}
					texte += (i + 1) + IHM_CONSTANTES.GetOrdinalNumber(i + 1, ((JoueurEtatCivil)joueur.EtatCivil).Sexe == 0 ? (byte)0 : (byte)2, Localisation.CurrentCulture) + Localisation.GetColon();
				}
				if (type_record == 0) {
					texte += "#j" + idLien + " - " + (int)Math.Round(joueurs[i].Item2 / 60d);
				} else {
					texte += "#j" + idLien + " - " + joueurs[i].Item2;
				}
				AffichageDesHyperlinks.AjouterUnJoueur("#j" + idLien, joueur, ref liens, true, false);
				idLien--;
			}
			tb_text.GetXamlHyperlink(texte, liens, false);
		}
	}

	/// <summary>
	/// Reads _competition.Sexe, so _competition must be assigned first, as Update does.
	/// </summary>
	private void Init(){
		titre_page.Text = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAILS_RECORDS");
		textblock_type_record.Text = Localisation.GetStringFromResources("COMPETITION_RECORD_TYPE") + Localisation.GetColon();
		// The returned string is appended to a resource key to choose the player column label.
		var sexe = Design_SVC.RechercherStringSexe(_competition.Sexe);
		
		InitialiserLesTypesDeRecords();

		_locaTableau = new Dictionary<byte, Tuple<string, string>>();
		_locaTableau.Add((byte)53, new Tuple<string, string>(Localisation.GetStringFromResources("CARRIERE_2"), Localisation.GetStringFromResources("CARRIERE_T_2")));
		_locaTableau.Add((byte)1, new Tuple<string, string>(Localisation.GetStringFromResources("CARRIERE_3"), Localisation.GetStringFromResources("CARRIERE_T_3")));
		_locaTableau.Add((byte)8, new Tuple<string, string>(Localisation.GetStringFromResources("STATS_TIRS_REUSSIS_ABREV"), Localisation.GetStringFromResources("STATS_TIRS_REUSSIS")));
		_locaTableau.Add((byte)9, new Tuple<string, string>(Localisation.GetStringFromResources("STATS_TIRS_TENTES_ABREV"), Localisation.GetStringFromResources("STATS_TIRS_TENTES")));
		_locaTableau.Add((byte)10, new Tuple<string, string>(Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS_ABREV"), Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS")));
		_locaTableau.Add((byte)11, new Tuple<string, string>(Localisation.GetStringFromResources("STATS_TIRS_3_TENTES_ABREV"), Localisation.GetStringFromResources("STATS_TIRS_3_TENTES")));
		_locaTableau.Add((byte)12, new Tuple<string, string>(Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS_ABREV"), Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS")));
		_locaTableau.Add((byte)13, new Tuple<string, string>(Localisation.GetStringFromResources("STATS_TIRS_1_TENTES_ABREV"), Localisation.GetStringFromResources("STATS_TIRS_1_TENTES")));
		_locaTableau.Add((byte)3, new Tuple<string, string>(Localisation.GetStringFromResources("LISTE_COLONNE_RDEF"), Localisation.GetStringFromResources("STATS_REBONDS_DEF")));
		_locaTableau.Add((byte)4, new Tuple<string, string>(Localisation.GetStringFromResources("LISTE_COLONNE_ROFF"), Localisation.GetStringFromResources("STATS_REBONDS_OFF")));
		_locaTableau.Add((byte)2, new Tuple<string, string>(Localisation.GetStringFromResources("CARRIERE_7"), Localisation.GetStringFromResources("CARRIERE_T_7")));
		_locaTableau.Add((byte)5, new Tuple<string, string>(Localisation.GetStringFromResources("CARRIERE_9"), Localisation.GetStringFromResources("CARRIERE_T_9")));
		_locaTableau.Add((byte)6, new Tuple<string, string>(Localisation.GetStringFromResources("CARRIERE_8"), Localisation.GetStringFromResources("CARRIERE_T_8")));
		_locaTableau.Add((byte)7, new Tuple<string, string>(Localisation.GetStringFromResources("CARRIERE_10"), Localisation.GetStringFromResources("CARRIERE_T_10")));
		_locaTableau.Add((byte)14, new Tuple<string, string>(Localisation.GetStringFromResources("CARRIERE_11"), Localisation.GetStringFromResources("CARRIERE_T_11")));

		dataGrid2.gameController = GameController.This;
		dataGrid2.ClearColumns();
		// Creates three columns: rank, player, and the value column whose header AfficherLesTotaux
		// replaces.
		dataGrid2.AddColumn("columnRank", "°", null, true, SizeTypes.Custom, 40, 0, true, SortType.Ascending, false);
		dataGrid2.AddColumn("columnPlayer", Localisation.GetStringFromResources("JOUEUR_DETAIL_NOM_JOUEUR" + sexe), Localisation.GetStringFromResources("JOUEUR_DETAIL_NOM_JOUEUR" + sexe), true, SizeTypes.Auto, 0, 200, true, SortType.Ascending, false);
		dataGrid2.AddColumn("columnDate", Localisation.GetStringFromResources("DATE"), Localisation.GetStringFromResources("DATE"), true, SizeTypes.Auto, 0, 150, true, SortType.Descending, false);
		dataGrid2.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");

		_phaseSelectionnee = -1;
	}

	/// <summary>
	/// The radios are not stored themselves, so the checked phase is copied into _phaseSelectionnee
	/// first. If no radio is checked, the current value of _phaseSelectionnee is saved, which is
	/// often -1 after a rebuild. The keys must match those read by RemplirBack.
	/// </summary>
	public StateUserControl GetState() {
		var state = new StateUserControl();

		// Pour les filtres
		if (_phases != null && _phases.Count > 0) {
		    var filtre = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault();
		    if (filtre != null) {
		        _phaseSelectionnee = filtre.Item2;
		    }
		}

		state.AddVariableToRemember("dataGrid2", new StateDatagridUC( dataGrid2.SaveDatagridsState() ));
		state.AddVariableToRemember("comboBox_types_record", comboBox_types_record.SelectedIndex);
		state.AddVariableToRemember("_phaseSelectionnee", _phaseSelectionnee);

		return state;
	}

	public bool CanStillBeDisplayed() { return true; }

	/// <summary>
	/// Needs _competition to be set already. Totals are loaded before the radios are rebuilt,
	/// because former phases depend on them. The combo index is restored after the phases, so both
	/// init flags are set if the selection handler fires, and the grid state is restored last so it
	/// overrides any refresh.
	/// </summary>
	public void RemplirBack(StateUserControl state) {
		_phaseSelectionnee = Convert.ToInt32(state.VariablesToRemember["_phaseSelectionnee"]);
		_totaux = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(_competition.Id, null, 25);
		RemplirLesPhasesDeLaCompetition(_competition.Id, _phaseSelectionnee);
		comboBox_types_record.SelectedIndex = Convert.ToInt32(state.VariablesToRemember["comboBox_types_record"]);
		dataGrid2.RestoreStateDatagrid( ( StateDatagridUC ) state.VariablesToRemember["dataGrid2"] );

        AEeteRempli = true;
	}
	
	public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
	{ }
	
	
	/// <summary>
	/// Throws if called before Update has assigned _competition.
	/// </summary>
	public int GetIdCompetition(){
		return _competition.Id;
	}
	
	/// <summary>
	/// Returns a fixed identifier that does not depend on the competition shown.
	/// </summary>
	public override string ToString()
	{
		return "records_competition";
	}

	public bool CanBeRemovedFromGridCenter()
	{
		return true;
	}
}
