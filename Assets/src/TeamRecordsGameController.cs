/*
 * Shows one team's single-match records for sixteen box-score stats in two columns, all-time and
 * current season, each cell holding the top value and the players who reached it. An Update
 * overload loads the team and calls Remplir, which fetches the season records, then the all-time
 * records, then rebuilds the competition radio buttons and checks one of them. Checking a radio
 * drives the rest: Competition_Checked either builds the phase radios, whose check fires
 * Phase_Checked, or goes straight to RafraichirLesRecords. That method filters both lists by the
 * checked radios and hands them to the two display methods, which end in GetValeurAAfficher. The
 * radio tuples in _competitions and _phases hold the live selection, while
 * _idCompetitionSelectionnee and _phaseSelectionnee carry a saved selection across a rebuild and
 * through GetState and RemplirBack.
 */
using Helper = LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE.Options;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Statistiques;
using LibMETIER.Statistiques.Records;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Equipes;
using LibSVC.Statistiques;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using UnityEngine.Events;
using Assets.Scripts;
using LibMEMOIRE.Partie;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Outside code can enter through either Update overload, through RemplirBack with a saved state,
/// or through GetState. Inside the class, every other step follows from a radio button being
/// checked.
/// </summary>
public class TeamRecordsGameController : MonoBehaviour, IPageBPM, IPageEquipe
{
    /// <summary>
    /// Holds the phase radio buttons. It is emptied and rebuilt each time a real competition is
    /// checked, and emptied with no rebuild when the all-competitions radio is checked. Its row
    /// count gives each new radio its row index.
    /// </summary>
    public ExtendedGrid filtres_phases;
    /// <summary>
    /// Holds the competition radio buttons, which Remplir rebuilds on every call. Row 0 is always
    /// the all-competitions radio, and the other rows follow the order in which competitions first
    /// appear in the all-time records.
    /// </summary>
    public ExtendedGrid filtres_competitions;
    /// <summary>
    /// Grid that lays out the record cells. AfficherLesRecordsAbsolus marks it dirty after writing
    /// its column so the layout is recomputed.
    /// </summary>
    public ExtendedGrid gridDatas;

    #region UI

    /// <summary>
    /// Page title. Update(int, bool) sets it, and the other Update overload leaves it as it is.
    /// </summary>
    public ExtendedTextController titre_page;

    /// <summary>
    /// Headers of the three columns: stat name, all-time and current season.
    /// </summary>
    public ExtendedTextController titre_colonne_records;
    public ExtendedTextController titre_colonne_absolu;
    public ExtendedTextController titre_colonne_saison_actuelle;

    /// <summary>
    /// The sixteen stat labels. Only Update(int, bool) fills them, and GetLongestString reads their
    /// current text.
    /// </summary>
    public ExtendedTextController titre_3pts_reussis;
    public ExtendedTextController titre_3pts_tentes;
    public ExtendedTextController titre_balles_perdues;
    public ExtendedTextController titre_contres;
    public ExtendedTextController titre_evaluation;
    public ExtendedTextController titre_interceptions;
    public ExtendedTextController titre_lf_reussis;
    public ExtendedTextController titre_lf_tentes;
    public ExtendedTextController titre_minutes;
    public ExtendedTextController titre_passes_decisives;
    public ExtendedTextController titre_points;
    public ExtendedTextController titre_rebonds;
    public ExtendedTextController titre_rebonds_def;
    public ExtendedTextController titre_rebonds_off;
    public ExtendedTextController titre_tirs_reussis;
    public ExtendedTextController titre_tirs_tentes;

    /// <summary>
    /// Number cells of the all-time column, one per stat, written through GetValeurAAfficher. The
    /// minutes cell is also used as an identity key there to pick the seconds-to-minutes
    /// conversion.
    /// </summary>
    public ExtendedTextController valeurs_absolue_3pts_reussis;
    public ExtendedTextController valeurs_absolue_3pts_tentes;
    public ExtendedTextController valeurs_absolue_balles_perdues;
    public ExtendedTextController valeurs_absolue_contres;
    public ExtendedTextController valeurs_absolue_evaluation;
    public ExtendedTextController valeurs_absolue_interceptions;
    public ExtendedTextController valeurs_absolue_lf_reussis;
    public ExtendedTextController valeurs_absolue_lf_tentes;
    public ExtendedTextController valeurs_absolue_minutes;
    public ExtendedTextController valeurs_absolue_passes_decisives;
    public ExtendedTextController valeurs_absolue_points;
    public ExtendedTextController valeurs_absolue_rebonds;
    public ExtendedTextController valeurs_absolue_rebonds_def;
    public ExtendedTextController valeurs_absolue_rebonds_off;
    public ExtendedTextController valeurs_absolue_tirs_reussis;
    public ExtendedTextController valeurs_absolue_tirs_tentes;

    /// <summary>
    /// Holder cells of the all-time column. Each one receives hyperlinked player names, and with
    /// one or two holders also the date and the teams.
    /// </summary>
    public ExtendedTextController valeurs_absolue_3pts_reussis_text;
    public ExtendedTextController valeurs_absolue_3pts_tentes_text;
    public ExtendedTextController valeurs_absolue_balles_perdues_text;
    public ExtendedTextController valeurs_absolue_contres_text;
    public ExtendedTextController valeurs_absolue_evaluation_text;
    public ExtendedTextController valeurs_absolue_interceptions_text;
    public ExtendedTextController valeurs_absolue_lf_reussis_text;
    public ExtendedTextController valeurs_absolue_lf_tentes_text;
    public ExtendedTextController valeurs_absolue_minutes_text;
    public ExtendedTextController valeurs_absolue_passes_decisives_text;
    public ExtendedTextController valeurs_absolue_points_text;
    public ExtendedTextController valeurs_absolue_rebonds_text;
    public ExtendedTextController valeurs_absolue_rebonds_def_text;
    public ExtendedTextController valeurs_absolue_rebonds_off_text;
    public ExtendedTextController valeurs_absolue_tirs_reussis_text;
    public ExtendedTextController valeurs_absolue_tirs_tentes_text;

    /// <summary>
    /// Number cells of the season column. valeurs_saison_minutes is the second identity key that
    /// GetValeurAAfficher tests for the minutes conversion.
    /// </summary>
    public ExtendedTextController valeurs_saison_3pts_reussis;
    public ExtendedTextController valeurs_saison_3pts_tentes;
    public ExtendedTextController valeurs_saison_balles_perdues;
    public ExtendedTextController valeurs_saison_contres;
    public ExtendedTextController valeurs_saison_evaluation;
    public ExtendedTextController valeurs_saison_interceptions;
    public ExtendedTextController valeurs_saison_lf_reussis;
    public ExtendedTextController valeurs_saison_lf_tentes;
    public ExtendedTextController valeurs_saison_minutes;
    public ExtendedTextController valeurs_saison_passes_decisives;
    public ExtendedTextController valeurs_saison_points;
    public ExtendedTextController valeurs_saison_rebonds;
    public ExtendedTextController valeurs_saison_rebonds_def;
    public ExtendedTextController valeurs_saison_rebonds_off;
    public ExtendedTextController valeurs_saison_tirs_reussis;
    public ExtendedTextController valeurs_saison_tirs_tentes;

    /// <summary>
    /// Holder cells of the season column, filled the same way as the all-time holder cells.
    /// </summary>
    public ExtendedTextController valeurs_saison_3pts_reussis_text;
    public ExtendedTextController valeurs_saison_3pts_tentes_text;
    public ExtendedTextController valeurs_saison_balles_perdues_text;
    public ExtendedTextController valeurs_saison_contres_text;
    public ExtendedTextController valeurs_saison_evaluation_text;
    public ExtendedTextController valeurs_saison_interceptions_text;
    public ExtendedTextController valeurs_saison_lf_reussis_text;
    public ExtendedTextController valeurs_saison_lf_tentes_text;
    public ExtendedTextController valeurs_saison_minutes_text;
    public ExtendedTextController valeurs_saison_passes_decisives_text;
    public ExtendedTextController valeurs_saison_points_text;
    public ExtendedTextController valeurs_saison_rebonds_text;
    public ExtendedTextController valeurs_saison_rebonds_def_text;
    public ExtendedTextController valeurs_saison_rebonds_off_text;
    public ExtendedTextController valeurs_saison_tirs_reussis_text;
    public ExtendedTextController valeurs_saison_tirs_tentes_text;

    #endregion

    /// <summary>
    /// Team whose records are shown. It is set only by the two Update overloads and is passed to
    /// both record lookups in Remplir and read by GetIdEquipe.
    /// </summary>
    private Equipe _equipe;

    /// <summary>
    /// One tuple per competition radio: Item1 is the competition id, with 0 meaning all
    /// competitions, and Item2 is the radio. Entry 0 owns the ToggleGroup that the other radios
    /// join. RemplirBack sets it to null so that Remplir skips reading the old checkboxes.
    /// </summary>
    private List<Tuple<int, ExtendedCheckbox>> _competitions;
    /// <summary>
    /// One tuple per phase radio: Item1 is the competition id, Item2 is the phase id, with 255
    /// meaning all phases, and Item3 is the radio. Remplir empties it, and only
    /// RemplirLesPhasesDeLaCompetition fills it, so it stays empty while the all-competitions radio
    /// is checked.
    /// </summary>
    private List<Tuple<int, int, ExtendedCheckbox>> _phases;

    /// <summary>
    /// All-time records of the team. Each entry carries an IdCompetition and an IdPhase, which both
    /// the radio building and RafraichirLesRecords match against. The entry order sets the order of
    /// the competition radios.
    /// </summary>
    private List<RecordsEquipe> _recordsAbsolus;
    /// <summary>
    /// Season records of the team, filtered with the same competition and phase rules as the
    /// all-time list.
    /// </summary>
    private List<RecordsEquipe> _recordsDeLaSaison;
    /// <summary>
    /// Copy of the game date, taken again at each Remplir.
    /// </summary>
    private DateTime _dateRafraichissement;

    /// <summary>
    /// Saved competition choice. -1 means nothing is saved, 0 means all competitions, and a
    /// positive value is a competition id. RemplirLesPhasesDeLaCompetition resets it to -1 after
    /// using it once.
    /// </summary>
    private int _idCompetitionSelectionnee = -1;
    /// <summary>
    /// Saved phase choice. -1 means nothing is saved and 255 means all phases. It only takes effect
    /// when the matching competition radio is checked again.
    /// </summary>
    private int _phaseSelectionnee = -1;

    /// <summary>
    /// Set to true at the end of a Remplir call that did not throw. Nothing in this class sets it
    /// back to false.
    /// </summary>
    public bool AEeteRempli;

    #region UI

    /// <summary>
    /// Unity calls this parameterless Update every frame. It does nothing and is separate from the
    /// two public Update overloads, which take a team id.
    /// </summary>
    private void Update()
    {
    }

    /// <summary>
    /// Loads the team, writes every title text, clears the saved selection and, unless refresh is
    /// false, fills the page. With refresh false the titles change but the radios and values keep
    /// showing the previous content until Remplir is called.
    /// </summary>
    public void Update(int id_equipe, bool refresh = true)
    {
        // The team is looked up again on every call, so the records always belong to the id passed
        // in, never to an earlier team.
        _equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);

        // Every label comes from the localisation resources, so the texts follow the current
        // language each time this overload runs.
        titre_page.Text = Localisation.GetStringFromResources("JOUEUR_DETAILS_RECORDS");

        titre_colonne_records.Text = Localisation.GetStringFromResources("RECORD_TITRE_COLONNE");
        titre_colonne_absolu.Text = Localisation.GetStringFromResources("RECORD_TITRE_ABSOLU");
        // The season heading shows the start year and the next one, e.g. 2017 gives "2017/2018".
        titre_colonne_saison_actuelle.Text = Localisation.GetStringFromResources("PHASE_QUALIFICATION_ANTERIORITE").Replace("#s",
                Calculs.GetAnneeDebut() + "/" + (Calculs.GetAnneeDebut() + 1));

        // Each stat title is set here, and the value and holder cells on the same row are written
        // later by the display methods.
        titre_3pts_reussis.Text = Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS");
        titre_3pts_tentes.Text = Localisation.GetStringFromResources("STATS_TIRS_3_TENTES");
        titre_balles_perdues.Text = Localisation.GetStringFromResources("CARRIERE_T_11");
        titre_contres.Text = Localisation.GetStringFromResources("CARRIERE_T_10");
        titre_evaluation.Text = Localisation.GetStringFromResources("CARRIERE_T_13");
        titre_interceptions.Text = Localisation.GetStringFromResources("CARRIERE_T_8");
        titre_lf_reussis.Text = Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS");
        titre_lf_tentes.Text = Localisation.GetStringFromResources("STATS_TIRS_1_TENTES");
        titre_minutes.Text = Localisation.GetStringFromResources("CARRIERE_T_12");
        titre_passes_decisives.Text = Localisation.GetStringFromResources("CARRIERE_T_9");
        titre_points.Text = Localisation.GetStringFromResources("STATS_POINTS");
        titre_rebonds.Text = Localisation.GetStringFromResources("CARRIERE_T_7");
        titre_rebonds_def.Text = Localisation.GetStringFromResources("STATS_REBONDS_DEF");
        titre_rebonds_off.Text = Localisation.GetStringFromResources("STATS_REBONDS_OFF");
        titre_tirs_reussis.Text = Localisation.GetStringFromResources("STATS_TIRS_REUSSIS");
        titre_tirs_tentes.Text = Localisation.GetStringFromResources("STATS_TIRS_TENTES");

        // A new team drops any filter selection carried over from the last team.
        _idCompetitionSelectionnee = -1;
        _phaseSelectionnee = -1;

        // Callers that pass false must call Remplir themselves before reading state with GetState,
        // because the radio lists are only built there.
        if (refresh)
        {
            Remplir();
        }
    }

    /// <summary>
    /// Returns the title with the most characters among the sixteen stat titles. OrderByDescending
    /// is a stable sort, so on a tie the title that comes first in the array below wins, for
    /// example points over rebounds when both have the same length.
    /// </summary>
    private string GetLongestString()
    {
        // The array order only matters to break ties in the length ordering below.
        string[] list = new string[]
        {
            titre_3pts_reussis.Text, titre_3pts_tentes.Text, titre_balles_perdues.Text, titre_contres.Text, titre_evaluation.Text,
            titre_interceptions.Text, titre_lf_reussis.Text, titre_lf_tentes.Text, titre_minutes.Text, titre_passes_decisives.Text,
            titre_points.Text, titre_rebonds.Text, titre_rebonds_def.Text, titre_rebonds_off.Text, titre_tirs_reussis.Text, titre_tirs_tentes.Text
        };

        // Returns the widest title by character count. It is null only if the array were empty,
        // which cannot happen with the fixed list above.
        return list.OrderByDescending(u => u.Length).FirstOrDefault();
    }

    /// <summary>
    /// Rebuilds the competition filter from fresh records and checks one radio, and that check is
    /// what redraws the values. An exception is logged, and AEeteRempli then keeps its previous
    /// value.
    /// </summary>
    public void Remplir()
    {
        try
        {
            // Remembers the current radio choices before the filters are rebuilt, so a refresh
            // keeps the user's selection. On first fill, or after RemplirBack sets _competitions
            // to null, the stored ids are used as they are.
            if (_competitions != null && _competitions.Count > 0)
            {
                // The ToggleGroup allows at most one checked radio, so the first checked tuple is
                // the current choice.
                Tuple<int, ExtendedCheckbox> comp = _competitions.Where(u => u.Item2.IsChecked).FirstOrDefault();

                if (comp != null)
                {
                    // The all-competitions radio stores 0 here. Because 0 is neither -1 nor
                    // positive, it later takes the else branch, finds the tuple with id 0 and
                    // checks row 0 again.
                    _idCompetitionSelectionnee = comp.Item1;

                    // With all competitions checked, _phases is empty and no phase is found, so
                    // the saved phase keeps its earlier value.
                    Tuple<int, int, ExtendedCheckbox> ph = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault();
                    if (ph != null)
                    {
                        // The phase id is only applied if RemplirLesPhasesDeLaCompetition later
                        // finds the same competition and phase pair.
                        _phaseSelectionnee = ph.Item2;
                    }
                }
            }

            // The refresh date is taken from the game's current date, copied rather than shared.
            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            // The list must be empty before the first AjouterUneRadioCompetition call so that the
            // new row-0 radio creates its own ToggleGroup.
            _competitions = new List<Tuple<int, ExtendedCheckbox>>();
            // Emptied here and refilled only when a real competition is checked, so no old phase
            // tuple survives a refill.
            _phases = new List<Tuple<int, int, ExtendedCheckbox>>();

            // Old radios are removed and the row definitions cleared, so the new radios get row
            // indexes from 0 up.
            GameController.This.Prefabs.ClearChildren(filtres_competitions.gameObject);
            filtres_competitions.Rows.Clear();

            GameController.This.Prefabs.ClearChildren(filtres_phases.gameObject);
            filtres_phases.Rows.Clear();

            // The "all competitions" radio must be created first. It creates the ToggleGroup that
            // every later competition radio joins, and it sits at row 0.
            ExtendedCheckbox rdb_toutes_competitions = AjouterUneRadioCompetition(0);
            // Id 0 is the all-competitions entry that RafraichirLesRecords and Competition_Checked
            // test for.
            _competitions.Add(new Tuple<int, ExtendedCheckbox>(0, rdb_toutes_competitions));

            // Both lookups run on every Remplir, so a refresh picks up records set since the last
            // fill.
            _recordsDeLaSaison = Records_Equipes_SVC.RechercherLesRecordsDeLEquipeSurUnMatchSurLaSaisonEnCours(_equipe);
            // The season records are passed in when the all-time records are looked up, so the
            // season must be fetched first.
            _recordsAbsolus = Records_Equipes_SVC.RechercherLesRecordsDeLEquipeSurUnMatchAbsolu(_equipe, _recordsDeLaSaison);

            // A saved competition with no all-time record has no radio here, so the selection
            // falls back to all competitions.
            if (_idCompetitionSelectionnee > 0)
            {
                // Only competitions with an all-time record get a radio, so a count of zero means
                // the saved id would match nothing.
                int nbCouple = _recordsAbsolus.Where(u => u.IdCompetition == _idCompetitionSelectionnee).Count();
                
                // Both saved values are cleared together, since a phase only has meaning inside
                // its competition.
                if (nbCouple == 0)
                {
                    _idCompetitionSelectionnee = -1;
                    _phaseSelectionnee = -1;
                }
            }

            // Adds one radio per distinct competition, in the order they first appear in the
            // all-time records.
            for (int i = 0; i < _recordsAbsolus.Count; i++)
            {
                // A linear search keeps each competition once. For example, records for
                // competitions 5, 5 and 7 give radios 0, 5 and 7 in rows 0, 1 and 2.
                if (_competitions.Where(u => u.Item1 == _recordsAbsolus[i].IdCompetition).Count() == 0)
                {
                    // The overload that takes a record passes its IdCompetition through to the
                    // id-based builder.
                    var radio = AjouterUneRadioCompetition(_recordsAbsolus[i]);
                    _competitions.Add(new Tuple<int, ExtendedCheckbox>(_recordsAbsolus[i].IdCompetition, radio));
                }
            }

            // Checking a radio fires Competition_Checked, which fills the phase filter or
            // refreshes the records. This is what draws the values on screen, so it has to come
            // after both record lists and all radios are ready.
            if (_idCompetitionSelectionnee == -1)
            {
                // Checking row 0 fires Competition_Checked with id 0, which clears the phase grid
                // and draws the unfiltered records.
                rdb_toutes_competitions.IsChecked = true;
            }
            else
            {
                // The saved id can still miss here, for example when it is 0, and the fallback
                // below then handles it.
                var lRadio = _competitions.Where(u => u.Item1 == _idCompetitionSelectionnee).FirstOrDefault();
                if (lRadio != null)
                {
                    // For a positive id this builds the phase radios, and the saved phase is
                    // applied there.
                    lRadio.Item2.IsChecked = true;
                }
                else
                {
                    // With a saved id of 0, this fallback is not used: the tuple with id 0 is
                    // found above and checked.
                    rdb_toutes_competitions.IsChecked = true;
                }
            }

            // Reached only after a radio has been checked and its handlers have run.
            AEeteRempli = true;
        }
        catch (Exception ex)
        {
            // A throw part way through can leave the filters half built and the cells showing
            // older values.
            Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Restores a page from a state that GetState produced, then rebuilds it with Remplir using the
    /// saved competition and phase ids.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            // Setting this to null makes Remplir use the restored ids instead of reading stale
            // checkboxes.
            _competitions = null;

            // Both keys must have been written by GetState. A missing key throws, and the error is
            // only logged.
            _phaseSelectionnee = Convert.ToInt32(state.VariablesToRemember["_phaseSelectionnee"]);
            // The competition id is read after the phase. A failure on either key skips Remplir,
            // because the catch is outside both reads.
            _idCompetitionSelectionnee = Convert.ToInt32(state.VariablesToRemember["_idCompetitionSelectionnee"]);

            // _competitions is null here, so Remplir keeps the two ids just read instead of
            // overwriting them from checkboxes.
            Remplir();
        }
        catch (Exception ex)
        {
            Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Saves the checked competition and phase so that RemplirBack can rebuild the same view. There
    /// is no try/catch here, so an exception reaches the caller.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();

        // Expects one competition radio to be checked, which Remplir always ensures. The phase is
        // read only for a real competition; otherwise -1 is kept.
        int idComp = _competitions.Where(u => u.Item2.IsChecked).FirstOrDefault().Item1;
        // -1 is saved for all competitions, which makes Remplir start from row 0 on restore.
        int idPhase = -1;
        // Id 0, the all-competitions radio, skips the phase read, because _phases is empty in that
        // case.
        if (idComp > 0)
        {
            // For a real competition, one phase radio is checked by
            // RemplirLesPhasesDeLaCompetition, with all phases as its default.
            idPhase = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault().Item2;
        }

        // The keys must match, character for character, the ones RemplirBack reads.
        state.AddVariableToRemember(@"_phaseSelectionnee", idPhase);
        state.AddVariableToRemember(@"_idCompetitionSelectionnee", idComp);

        return state;
    }

    /// <summary>
    /// Always true, so this page never asks to be closed whatever state the team or game is in.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return true;
    }

    #region Filtre competitions

    /// <summary>
    /// Lets the loop in Remplir pass a record directly; only its IdCompetition is used.
    /// </summary>
    private ExtendedCheckbox AjouterUneRadioCompetition(RecordsEquipe record_equipe)
    {
        return AjouterUneRadioCompetition(record_equipe.IdCompetition);
    }

    /// <summary>
    /// Creates one competition radio in the next free row of the competition grid, labels it, puts
    /// it in the shared group and wires its handler. The radio is returned unchecked.
    /// </summary>
    private ExtendedCheckbox AjouterUneRadioCompetition(int id_competition)
    {
        var prefab_radio = GameObject.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();

        // Adds a GridElement when the prefab has none, so that the row and margin can always be
        // set.
        var element = prefab_radio.GetComponent<GridElement>();
        if (element == null)
        {
            element = prefab_radio.gameObject.AddComponent<GridElement>();
        }
        // Every competition radio uses the same small vertical text margin.
        element.margin = MarginTypes.MarginTextVerticalSmall;
        // The row index comes from the current row count, so the grid row must be added after this
        // element is placed.
        element.row = filtres_competitions.Rows.Count;

        // Id 0 gets the localized all-competitions label, and every other id gets the
        // competition's own name.
        if (id_competition == 0)
        {
            prefab_radio.Text = Localisation.GetStringFromResources("RECORD_TOUTES_COMPETITIONS_CONFONDUES");
        }
        else
        {
            // The competition is looked up by id only to read its display name.
            prefab_radio.Text = Competitions_SVC.RechercherCompetitionParId(id_competition).NomCompetition;
        }
        // The GameObject name includes the id, so each radio has a distinct name in the hierarchy.
        prefab_radio.name = "Radio_" + id_competition;

        // The first radio created owns the shared ToggleGroup, and later radios join the group at
        // index 0 of the list. Because of this, _competitions must be reset to empty before the
        // first call, or the new radios join a group from the old set.
        if (_competitions.Count == 0)
        {
            var togGroup = prefab_radio.gameObject.AddComponent<ToggleGroup>();
            prefab_radio.group = togGroup;
        }
        else
        {
            prefab_radio.group = _competitions[0].Item2.group;
        }

        // The tag holds the competition id that Competition_Checked reads; 0 means all
        // competitions.
        prefab_radio.Tag = id_competition;
        // Starts unchecked so that checking it later fires CheckedChanged.
        prefab_radio.IsChecked = false;
        // Each radio is a new instance, so its listener is added exactly once.
        prefab_radio.CheckedChanged.AddListener(Competition_Checked);

        // Passing false keeps the prefab's local layout instead of its world position when the
        // radio is put under the grid.
        prefab_radio.transform.SetParent(filtres_competitions.transform, false);

        // One auto-sized row is added for each radio, keeping the row count equal to the radio
        // count.
        filtres_competitions.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));

        return prefab_radio;
    }

    /// <summary>
    /// Handles a competition radio change. A positive id leads to the phase filter, and id 0 leads
    /// straight to the records.
    /// </summary>
    void Competition_Checked(ExtendedCheckbox checkbox, bool value)
    {
        // Listeners also fire when a radio is unchecked by the group, so only the newly checked
        // one is handled.
        if (value)
        {
            // The Tag was set from the competition id when the radio was created, so this gives 0
            // or a real id.
            var id_comp = Convert.ToInt32(checkbox.Tag);

            // For a real competition the records are not redrawn here; the phase radio checked
            // inside the next call does it through Phase_Checked.
            if (id_comp > 0)
            {
                // Rebuilding the phases also consumes the saved competition and phase ids.
                RemplirLesPhasesDeLaCompetition(id_comp);
            }
            else
            {

                // With all competitions the phase grid is emptied, but _phases is not changed
                // here.
                GameController.This.Prefabs.ClearChildren(filtres_phases.gameObject);
                filtres_phases.Rows.Clear();

                // RafraichirLesRecords sees id 0 and uses both record lists unfiltered.
                RafraichirLesRecords();
            }
        }
    }

    #endregion

    #region Filtre phases

    /// <summary>
    /// Builds the phase radios for one competition: all phases first, then the current phases, then
    /// the past phases that have an all-time record. It then checks one of them, which refreshes
    /// the records.
    /// </summary>
    private void RemplirLesPhasesDeLaCompetition(int id_competition)
    {
        try
        {
            // A new list is needed so that the all-phases radio lands at index 0 and owns the new
            // ToggleGroup.
            _phases = new List<Tuple<int, int, ExtendedCheckbox>>();

            // Radios of the previously selected competition are removed before the new ones are
            // added.
            GameController.This.Prefabs.ClearChildren(filtres_phases.gameObject);
            filtres_phases.Rows.Clear();

            // 255 stands for "all phases" and is tested in RafraichirLesRecords. This radio is
            // created first so it owns the phase ToggleGroup.
            ExtendedCheckbox prefab_radio = AjouterUneRadioPhase(255, Localisation.GetStringFromResources("RECORD_TOUTES_PHASES_CONFONDUES"));
            // Item1 stores the competition id, so later matches also check the competition and not
            // only the phase id.
            _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, 255, prefab_radio));

            // Gives access to both the current and the past phase lists of the competition.
            Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);

            // Every current phase gets a radio, even one with no record yet, in the order of the
            // rules list.
            for (int i = 0; i < competition.Regles.ListePhases.Count; i++)
            {
                // Stops a phase id from being added twice.
                if (_phases.Where(u => u.Item1 == id_competition && u.Item2 == competition.Regles.ListePhases[i].Id).Count() == 0)
                {
                    // The radio label is the phase's own name, and its Tag is the phase id.
                    ExtendedCheckbox radio = AjouterUneRadioPhase(competition.Regles.ListePhases[i].Id, competition.Regles.ListePhases[i].NomPhase);
                    _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, competition.Regles.ListePhases[i].Id, radio));
                }
            }

            // Past phases are listed newest first, then by their order. Only those with an
            // all-time record for this competition get a radio.
            var anciennesPhases = competition.Regles.ListeAnciennesPhases.OrderByDescending(u => u.DateDernierMatchHistoire).ThenBy(u => u.Ordre).ToList();

            // Past phases come after the current ones, so with the newest-first sort the list
            // reads current phases, then recent, then older.
            for (int i = 0; i < anciennesPhases.Count; i++)
            {
                // For example, a past phase with id 3 is skipped if a current phase already uses
                // 3, or if no all-time record has competition and phase equal to this competition
                // and 3.
                if (_phases.Where(u => u.Item1 == id_competition && u.Item2 == anciennesPhases[i].Id).Count() == 0
                    && _recordsAbsolus.Where(u => u.IdCompetition == id_competition && u.IdPhase == anciennesPhases[i].Id).Count() > 0)
                {
                    // The past phase's label comes from Phases_SVC rather than from a phase
                    // object.
                    _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, anciennesPhases[i].Id, 
                        AjouterUneRadioPhase(anciennesPhases[i].Id, Phases_SVC.RechercherNomDelaPhase(competition, anciennesPhases[i].Id, true))));
                }
            }

            // Restores the saved phase if it still exists for this competition; otherwise "all
            // phases" is used. Checking a radio fires Phase_Checked, which refreshes the records.
            if (_phaseSelectionnee > -1)
            {
                // The saved competition id is matched too, so a saved phase id from another
                // competition does not apply here.
                var lRadio = _phases.Where(u => u.Item1 == _idCompetitionSelectionnee && u.Item2 == _phaseSelectionnee).FirstOrDefault();
                if (lRadio != null)
                {
                    // Checking this radio fires Phase_Checked, which draws the records for the
                    // restored phase.
                    lRadio.Item3.IsChecked = true;
                }
                else
                {
                    // The saved phase is no longer listed for this competition, so all phases are
                    // shown instead.
                    prefab_radio.IsChecked = true;
                }
            }
            else
            {
                // With nothing saved, all phases is the default, and checking it fires the first
                // refresh for this competition.
                prefab_radio.IsChecked = true;
            }

            // Saved ids are used once only. Later competition changes start again from "all
            // phases".
            _phaseSelectionnee = -1;
            // Clearing these only after the check above means that a click that just switches
            // competitions never reuses an old phase.
            _idCompetitionSelectionnee = -1;
        }
        catch (Exception ex)
        {
            Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Creates one phase radio in the next free row of the phase grid, with the same group and
    /// handler pattern as the competition radios. The Tag holds the phase id and the label is the
    /// given name.
    /// </summary>
    private ExtendedCheckbox AjouterUneRadioPhase(int id_phase, string nom_phase)
    {
        var prefab_radio = GameObject.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();

        var element = prefab_radio.GetComponent<GridElement>();
        if (element == null)
        {
            element = prefab_radio.gameObject.AddComponent<GridElement>();
        }
        element.margin = MarginTypes.MarginTextVerticalSmall;
        // The row index comes from the current row count, so the row below must be added after the
        // element is placed.
        element.row = filtres_phases.Rows.Count;

        prefab_radio.Text = nom_phase;
        // Unlike the competition radios, the GameObject name uses the phase name, so two phases
        // with the same name get the same object name.
        prefab_radio.name = "Radio_" + nom_phase;

        // Only the first phase radio creates a ToggleGroup, and every later one joins the group of
        // _phases[0], so at most one phase can be checked.
        if (_phases.Count == 0)
        {
            var togGroup = prefab_radio.gameObject.AddComponent<ToggleGroup>();
            prefab_radio.group = togGroup;
        }
        else
        {
            prefab_radio.group = _phases[0].Item3.group;
        }

        // RafraichirLesRecords compares the checked radio's tuple, not this Tag, though both hold
        // the phase id.
        prefab_radio.Tag = id_phase;
        prefab_radio.IsChecked = false;
        // Each radio is a new instance, so its listener is added exactly once.
        prefab_radio.CheckedChanged.AddListener(Phase_Checked);

        // Passing false keeps the prefab's local layout instead of its world position under the
        // grid.
        prefab_radio.transform.SetParent(filtres_phases.transform, false);

        // One auto-sized row per radio keeps the row count equal to the radio count.
        filtres_phases.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));

        return prefab_radio;
    }

    /// <summary>
    /// Refreshes the records when a phase is checked. The matching unchecked event for the previous
    /// radio carries false and is ignored, so each change refreshes only once.
    /// </summary>
    void Phase_Checked(ExtendedCheckbox checkbox, bool value)
    {
        if (value)
        {
            // The phase choice itself is read inside RafraichirLesRecords from the checked radio
            // in _phases.
            RafraichirLesRecords();
        }
    }

    #endregion

    #region Remplissage tableau

    /// <summary>
    /// Builds the two filtered lists from the checked competition and phase radios and redraws both
    /// columns. An exception is logged and the cells keep their previous values.
    /// </summary>
    private void RafraichirLesRecords()
    {
        try
        {
            // The wait cursor is shown while the records are filtered and written, and the using
            // block removes it again even when an exception is thrown.
            using (new WaitCursor())
            {
                // New lists on each call, so records from an earlier filter never remain.
                List<RecordsEquipe> _saisonEnFonctionDesFiltres = new List<RecordsEquipe>();
                List<RecordsEquipe> _absoluEnFonctionDesFiltres = new List<RecordsEquipe>();

                // Competition id 0 is the "all competitions" entry, which uses the whole lists
                // with no filtering.
                int idComp = _competitions.Where(u => u.Item2.IsChecked).FirstOrDefault().Item1;

                // Competition 0 is the all-competitions choice, which is the case where _phases is
                // empty.
                if (idComp == 0)
                {
                    // Both lists are copied whole, so every competition and phase takes part in
                    // the maxima.
                    _saisonEnFonctionDesFiltres.AddRange(_recordsDeLaSaison);
                    _absoluEnFonctionDesFiltres.AddRange(_recordsAbsolus);
                }
                else
                {
                    // If no phase radio is checked, FirstOrDefault returns null, the Item2 access
                    // throws, and the catch below logs it.
                    int idPhase = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault().Item2;

                    // Each phase tuple adds the records whose competition and phase both match it.
                    for (int i = 0; i < _phases.Count; i++)
                    {
                        // Phase id 255 is the "all phases" entry, which takes in every phase
                        // listed for the competition. Otherwise only the checked phase adds
                        // records. Records of a past phase are included only if that phase was
                        // given a radio button.
                        if (idPhase == 255 || _phases[i].Item3.IsChecked)
                        {
                            // For example, with the tuples (5,255), (5,1) and (5,2) and all phases
                            // checked, records for competition 5 and phases 1 and 2 are added. The
                            // 255 tuple only adds records whose IdPhase is 255.
                            var records = _recordsDeLaSaison.Where(u => u.IdCompetition == _phases[i].Item1 && u.IdPhase == _phases[i].Item2).ToList();
                            _saisonEnFonctionDesFiltres.AddRange(records);

                            // The all-time list is filtered with the same tuple, so both columns
                            // cover the same competition and phase set.
                            var recordsAbsolus = _recordsAbsolus.Where(u => u.IdCompetition == _phases[i].Item1 && u.IdPhase == _phases[i].Item2).ToList();
                            _absoluEnFonctionDesFiltres.AddRange(recordsAbsolus);
                        }
                    }
                }
                // Both columns are filtered the same way, so the all-time and season values stay
                // comparable.
                AfficherLesRecordsAbsolus(_absoluEnFonctionDesFiltres);
                // The season column is written after the all-time column has marked the grid
                // dirty.
                AfficherLesRecordsDeLaSaison(_saisonEnFonctionDesFiltres);
            }
        }
        catch (Exception ex)
        {
            Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// For each of the sixteen stats, finds the highest Valeur across the filtered groups, collects
    /// the holders of every group that reaches it, and writes the all-time cells. For example,
    /// groups A with points [40, 40] and B with [38] give a maximum of 40, and A's two holders are
    /// shown.
    /// </summary>
    private void AfficherLesRecordsAbsolus(List<RecordsEquipe> _absoluEnFonctionDesFiltres)
    {
        try
        {
            // An empty record list counts as 0 in the inner maximum, so the other groups still
            // give this column its values.
            int record3ptsReussisAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.Record3ptsReussis.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            // Each stat has its own list of holders, filled by the loop below and then handed to
            // GetValeurAAfficher.
            List<StatistiquesRecordJoueur> record3ptsReussisAbsolus = new List<StatistiquesRecordJoueur>();

            int record3ptsTentesAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.Record3ptsTentes.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> record3ptsTentesAbsolus = new List<StatistiquesRecordJoueur>();

            int recordBallesPerduesAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.RecordBallesPerdues.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordBallesPerduesAbsolus = new List<StatistiquesRecordJoueur>();

            int recordContresAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.RecordContres.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordContresAbsolus = new List<StatistiquesRecordJoueur>();

            int recordEvaluationAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.RecordEvaluation.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordEvaluationAbsolus = new List<StatistiquesRecordJoueur>();

            int recordInterceptionsAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.RecordInterceptions.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordInterceptionsAbsolus = new List<StatistiquesRecordJoueur>();

            int recordLfReussisAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.RecordLfReussis.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordLfReussisAbsolus = new List<StatistiquesRecordJoueur>();

            int recordLfTentesAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.RecordLfTentes.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordLfTentesAbsolus = new List<StatistiquesRecordJoueur>();

            // Minutes are compared in their stored unit here; GetValeurAAfficher converts them
            // only for display.
            int recordMinutesAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.RecordTempsDeJeu.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordMinutesAbsolus = new List<StatistiquesRecordJoueur>();

            int recordPassesDecAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.RecordPassesDecisives.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordPassesDecAbsolus = new List<StatistiquesRecordJoueur>();

            int recordPointsAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.RecordPoints.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordPointsAbsolus = new List<StatistiquesRecordJoueur>();

            int recordRebondsAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.RecordRebonds.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordRebondsAbsolus = new List<StatistiquesRecordJoueur>();

            int recordRebondsDefAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.RecordRebondsDefensifs.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordRebondsDefAbsolus = new List<StatistiquesRecordJoueur>();

            int recordRebondsOffAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.RecordRebondsOffensifs.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordRebondsOffAbsolus = new List<StatistiquesRecordJoueur>();

            int recordTirsReussisAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.RecordTirsReussis.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordTirsReussisAbsolus = new List<StatistiquesRecordJoueur>();

            int recordTirsTentesAbsolu = _absoluEnFonctionDesFiltres.Count > 0 ? _absoluEnFonctionDesFiltres.Max(u => u.RecordTirsTentes.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordTirsTentesAbsolus = new List<StatistiquesRecordJoueur>();

            // The maxima are taken first so this pass can gather every holder that reaches the top
            // value across all the filtered competition and phase groups.
            for (int i = 0; i < _absoluEnFonctionDesFiltres.Count; i++)
            {
                // Only entry [0] of each list is compared with the maximum, so the lists are
                // expected to hold one shared value for all their entries. When several
                // RecordsEquipe tie on the maximum, all their holders are merged into the same
                // cell.
                if (_absoluEnFonctionDesFiltres[i].Record3ptsReussis.Count > 0 && _absoluEnFonctionDesFiltres[i].Record3ptsReussis[0].Valeur == record3ptsReussisAbsolu)
                    record3ptsReussisAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].Record3ptsReussis);
                // Each test first checks Count, so a group with no holders for this stat is never
                // indexed at [0].
                if (_absoluEnFonctionDesFiltres[i].Record3ptsTentes.Count > 0 && _absoluEnFonctionDesFiltres[i].Record3ptsTentes[0].Valeur == record3ptsTentesAbsolu)
                    record3ptsTentesAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].Record3ptsTentes);
                if (_absoluEnFonctionDesFiltres[i].RecordBallesPerdues.Count > 0 && _absoluEnFonctionDesFiltres[i].RecordBallesPerdues[0].Valeur == recordBallesPerduesAbsolu)
                    recordBallesPerduesAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].RecordBallesPerdues);
                if (_absoluEnFonctionDesFiltres[i].RecordContres.Count > 0 && _absoluEnFonctionDesFiltres[i].RecordContres[0].Valeur == recordContresAbsolu)
                    recordContresAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].RecordContres);
                if (_absoluEnFonctionDesFiltres[i].RecordEvaluation.Count > 0 && _absoluEnFonctionDesFiltres[i].RecordEvaluation[0].Valeur == recordEvaluationAbsolu)
                    recordEvaluationAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].RecordEvaluation);
                if (_absoluEnFonctionDesFiltres[i].RecordInterceptions.Count > 0 && _absoluEnFonctionDesFiltres[i].RecordInterceptions[0].Valeur == recordInterceptionsAbsolu)
                    recordInterceptionsAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].RecordInterceptions);
                if (_absoluEnFonctionDesFiltres[i].RecordLfReussis.Count > 0 && _absoluEnFonctionDesFiltres[i].RecordLfReussis[0].Valeur == recordLfReussisAbsolu)
                    recordLfReussisAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].RecordLfReussis);
                if (_absoluEnFonctionDesFiltres[i].RecordLfTentes.Count > 0 && _absoluEnFonctionDesFiltres[i].RecordLfTentes[0].Valeur == recordLfTentesAbsolu)
                    recordLfTentesAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].RecordLfTentes);
                if (_absoluEnFonctionDesFiltres[i].RecordTempsDeJeu.Count > 0 && _absoluEnFonctionDesFiltres[i].RecordTempsDeJeu[0].Valeur == recordMinutesAbsolu)
                    recordMinutesAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].RecordTempsDeJeu);
                if (_absoluEnFonctionDesFiltres[i].RecordPassesDecisives.Count > 0 && _absoluEnFonctionDesFiltres[i].RecordPassesDecisives[0].Valeur == recordPassesDecAbsolu)
                    recordPassesDecAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].RecordPassesDecisives);
                if (_absoluEnFonctionDesFiltres[i].RecordPoints.Count > 0 && _absoluEnFonctionDesFiltres[i].RecordPoints[0].Valeur == recordPointsAbsolu)
                    recordPointsAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].RecordPoints);
                if (_absoluEnFonctionDesFiltres[i].RecordRebonds.Count > 0 && _absoluEnFonctionDesFiltres[i].RecordRebonds[0].Valeur == recordRebondsAbsolu)
                    recordRebondsAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].RecordRebonds);
                if (_absoluEnFonctionDesFiltres[i].RecordRebondsDefensifs.Count > 0 && _absoluEnFonctionDesFiltres[i].RecordRebondsDefensifs[0].Valeur == recordRebondsDefAbsolu)
                    recordRebondsDefAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].RecordRebondsDefensifs);
                if (_absoluEnFonctionDesFiltres[i].RecordRebondsOffensifs.Count > 0 && _absoluEnFonctionDesFiltres[i].RecordRebondsOffensifs[0].Valeur == recordRebondsOffAbsolu)
                    recordRebondsOffAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].RecordRebondsOffensifs);
                if (_absoluEnFonctionDesFiltres[i].RecordTirsReussis.Count > 0 && _absoluEnFonctionDesFiltres[i].RecordTirsReussis[0].Valeur == recordTirsReussisAbsolu)
                    recordTirsReussisAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].RecordTirsReussis);
                if (_absoluEnFonctionDesFiltres[i].RecordTirsTentes.Count > 0 && _absoluEnFonctionDesFiltres[i].RecordTirsTentes[0].Valeur == recordTirsTentesAbsolu)
                    recordTirsTentesAbsolus.AddRange(_absoluEnFonctionDesFiltres[i].RecordTirsTentes);


            }

            // Each call writes the stat's number cell and its holder cell in the all-time column
            // from the collected holders.
            GetValeurAAfficher(valeurs_absolue_3pts_reussis, valeurs_absolue_3pts_reussis_text, record3ptsReussisAbsolus);
            GetValeurAAfficher(valeurs_absolue_3pts_tentes, valeurs_absolue_3pts_tentes_text, record3ptsTentesAbsolus);
            GetValeurAAfficher(valeurs_absolue_balles_perdues, valeurs_absolue_balles_perdues_text, recordBallesPerduesAbsolus);
            GetValeurAAfficher(valeurs_absolue_contres, valeurs_absolue_contres_text, recordContresAbsolus);
            GetValeurAAfficher(valeurs_absolue_evaluation, valeurs_absolue_evaluation_text, recordEvaluationAbsolus);
            GetValeurAAfficher(valeurs_absolue_interceptions, valeurs_absolue_interceptions_text, recordInterceptionsAbsolus);
            GetValeurAAfficher(valeurs_absolue_lf_reussis, valeurs_absolue_lf_reussis_text, recordLfReussisAbsolus);
            GetValeurAAfficher(valeurs_absolue_lf_tentes, valeurs_absolue_lf_tentes_text, recordLfTentesAbsolus);
            GetValeurAAfficher(valeurs_absolue_minutes, valeurs_absolue_minutes_text, recordMinutesAbsolus);
            GetValeurAAfficher(valeurs_absolue_passes_decisives, valeurs_absolue_passes_decisives_text, recordPassesDecAbsolus);
            GetValeurAAfficher(valeurs_absolue_points, valeurs_absolue_points_text, recordPointsAbsolus);
            GetValeurAAfficher(valeurs_absolue_rebonds, valeurs_absolue_rebonds_text, recordRebondsAbsolus);
            GetValeurAAfficher(valeurs_absolue_rebonds_def, valeurs_absolue_rebonds_def_text, recordRebondsDefAbsolus);
            GetValeurAAfficher(valeurs_absolue_rebonds_off, valeurs_absolue_rebonds_off_text, recordRebondsOffAbsolus);
            GetValeurAAfficher(valeurs_absolue_tirs_reussis, valeurs_absolue_tirs_reussis_text, recordTirsReussisAbsolus);
            GetValeurAAfficher(valeurs_absolue_tirs_tentes, valeurs_absolue_tirs_tentes_text, recordTirsTentesAbsolus);

            // Cells are marked dirty once after all their text changes so the grid redoes its
            // layout.
            gridDatas.SetDirty();
        }
        catch (Exception ex)
        {
            // A throw after some cells were written leaves the column partly updated.
            Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Same steps as AfficherLesRecordsAbsolus, applied to the season list and written to the
    /// season cells. The locals keep the Absolu names but hold season values, and this method does
    /// not call SetDirty.
    /// </summary>
    private void AfficherLesRecordsDeLaSaison(List<RecordsEquipe> _saisonEnFonctionDesFiltres)
    {
        try
        {
            // With no season group the maximum is 0, which leaves every holder list empty and
            // shows 0.
            int record3ptsReussisAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.Record3ptsReussis.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> record3ptsReussisAbsolus = new List<StatistiquesRecordJoueur>();

            int record3ptsTentesAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.Record3ptsTentes.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> record3ptsTentesAbsolus = new List<StatistiquesRecordJoueur>();

            int recordBallesPerduesAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.RecordBallesPerdues.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordBallesPerduesAbsolus = new List<StatistiquesRecordJoueur>();

            int recordContresAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.RecordContres.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordContresAbsolus = new List<StatistiquesRecordJoueur>();

            int recordEvaluationAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.RecordEvaluation.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordEvaluationAbsolus = new List<StatistiquesRecordJoueur>();

            int recordInterceptionsAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.RecordInterceptions.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordInterceptionsAbsolus = new List<StatistiquesRecordJoueur>();

            int recordLfReussisAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.RecordLfReussis.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordLfReussisAbsolus = new List<StatistiquesRecordJoueur>();

            int recordLfTentesAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.RecordLfTentes.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordLfTentesAbsolus = new List<StatistiquesRecordJoueur>();

            int recordMinutesAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.RecordTempsDeJeu.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordMinutesAbsolus = new List<StatistiquesRecordJoueur>();

            int recordPassesDecAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.RecordPassesDecisives.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordPassesDecAbsolus = new List<StatistiquesRecordJoueur>();

            int recordPointsAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.RecordPoints.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordPointsAbsolus = new List<StatistiquesRecordJoueur>();

            int recordRebondsAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.RecordRebonds.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordRebondsAbsolus = new List<StatistiquesRecordJoueur>();

            int recordRebondsDefAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.RecordRebondsDefensifs.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordRebondsDefAbsolus = new List<StatistiquesRecordJoueur>();

            int recordRebondsOffAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.RecordRebondsOffensifs.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordRebondsOffAbsolus = new List<StatistiquesRecordJoueur>();

            int recordTirsReussisAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.RecordTirsReussis.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordTirsReussisAbsolus = new List<StatistiquesRecordJoueur>();

            int recordTirsTentesAbsolu = _saisonEnFonctionDesFiltres.Count > 0 ? _saisonEnFonctionDesFiltres.Max(u => u.RecordTirsTentes.Select(v => v.Valeur).DefaultIfEmpty().Max()) : 0;
            List<StatistiquesRecordJoueur> recordTirsTentesAbsolus = new List<StatistiquesRecordJoueur>();

            // Only entry [0] is compared here too, so groups that tie on the season maximum merge
            // their holders into one cell.
            for (int i = 0; i < _saisonEnFonctionDesFiltres.Count; i++)
            {
                if (_saisonEnFonctionDesFiltres[i].Record3ptsReussis.Count > 0 && _saisonEnFonctionDesFiltres[i].Record3ptsReussis[0].Valeur == record3ptsReussisAbsolu)
                    record3ptsReussisAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].Record3ptsReussis);
                if (_saisonEnFonctionDesFiltres[i].Record3ptsTentes.Count > 0 && _saisonEnFonctionDesFiltres[i].Record3ptsTentes[0].Valeur == record3ptsTentesAbsolu)
                    record3ptsTentesAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].Record3ptsTentes);
                if (_saisonEnFonctionDesFiltres[i].RecordBallesPerdues.Count > 0 && _saisonEnFonctionDesFiltres[i].RecordBallesPerdues[0].Valeur == recordBallesPerduesAbsolu)
                    recordBallesPerduesAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].RecordBallesPerdues);
                if (_saisonEnFonctionDesFiltres[i].RecordContres.Count > 0 && _saisonEnFonctionDesFiltres[i].RecordContres[0].Valeur == recordContresAbsolu)
                    recordContresAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].RecordContres);
                if (_saisonEnFonctionDesFiltres[i].RecordEvaluation.Count > 0 && _saisonEnFonctionDesFiltres[i].RecordEvaluation[0].Valeur == recordEvaluationAbsolu)
                    recordEvaluationAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].RecordEvaluation);
                if (_saisonEnFonctionDesFiltres[i].RecordInterceptions.Count > 0 && _saisonEnFonctionDesFiltres[i].RecordInterceptions[0].Valeur == recordInterceptionsAbsolu)
                    recordInterceptionsAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].RecordInterceptions);
                if (_saisonEnFonctionDesFiltres[i].RecordLfReussis.Count > 0 && _saisonEnFonctionDesFiltres[i].RecordLfReussis[0].Valeur == recordLfReussisAbsolu)
                    recordLfReussisAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].RecordLfReussis);
                if (_saisonEnFonctionDesFiltres[i].RecordLfTentes.Count > 0 && _saisonEnFonctionDesFiltres[i].RecordLfTentes[0].Valeur == recordLfTentesAbsolu)
                    recordLfTentesAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].RecordLfTentes);
                if (_saisonEnFonctionDesFiltres[i].RecordTempsDeJeu.Count > 0 && _saisonEnFonctionDesFiltres[i].RecordTempsDeJeu[0].Valeur == recordMinutesAbsolu)
                    recordMinutesAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].RecordTempsDeJeu);
                if (_saisonEnFonctionDesFiltres[i].RecordPassesDecisives.Count > 0 && _saisonEnFonctionDesFiltres[i].RecordPassesDecisives[0].Valeur == recordPassesDecAbsolu)
                    recordPassesDecAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].RecordPassesDecisives);
                if (_saisonEnFonctionDesFiltres[i].RecordPoints.Count > 0 && _saisonEnFonctionDesFiltres[i].RecordPoints[0].Valeur == recordPointsAbsolu)
                    recordPointsAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].RecordPoints);
                if (_saisonEnFonctionDesFiltres[i].RecordRebonds.Count > 0 && _saisonEnFonctionDesFiltres[i].RecordRebonds[0].Valeur == recordRebondsAbsolu)
                    recordRebondsAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].RecordRebonds);
                if (_saisonEnFonctionDesFiltres[i].RecordRebondsDefensifs.Count > 0 && _saisonEnFonctionDesFiltres[i].RecordRebondsDefensifs[0].Valeur == recordRebondsDefAbsolu)
                    recordRebondsDefAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].RecordRebondsDefensifs);
                if (_saisonEnFonctionDesFiltres[i].RecordRebondsOffensifs.Count > 0 && _saisonEnFonctionDesFiltres[i].RecordRebondsOffensifs[0].Valeur == recordRebondsOffAbsolu)
                    recordRebondsOffAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].RecordRebondsOffensifs);
                if (_saisonEnFonctionDesFiltres[i].RecordTirsReussis.Count > 0 && _saisonEnFonctionDesFiltres[i].RecordTirsReussis[0].Valeur == recordTirsReussisAbsolu)
                    recordTirsReussisAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].RecordTirsReussis);
                if (_saisonEnFonctionDesFiltres[i].RecordTirsTentes.Count > 0 && _saisonEnFonctionDesFiltres[i].RecordTirsTentes[0].Valeur == recordTirsTentesAbsolu)
                    recordTirsTentesAbsolus.AddRange(_saisonEnFonctionDesFiltres[i].RecordTirsTentes);
            }

            // The season cells are written in the same stat order as the all-time cells.
            GetValeurAAfficher(valeurs_saison_3pts_reussis, valeurs_saison_3pts_reussis_text, record3ptsReussisAbsolus);
            GetValeurAAfficher(valeurs_saison_3pts_tentes, valeurs_saison_3pts_tentes_text, record3ptsTentesAbsolus);
            GetValeurAAfficher(valeurs_saison_balles_perdues, valeurs_saison_balles_perdues_text, recordBallesPerduesAbsolus);
            GetValeurAAfficher(valeurs_saison_contres, valeurs_saison_contres_text, recordContresAbsolus);
            GetValeurAAfficher(valeurs_saison_evaluation, valeurs_saison_evaluation_text, recordEvaluationAbsolus);
            GetValeurAAfficher(valeurs_saison_interceptions, valeurs_saison_interceptions_text, recordInterceptionsAbsolus);
            GetValeurAAfficher(valeurs_saison_lf_reussis, valeurs_saison_lf_reussis_text, recordLfReussisAbsolus);
            GetValeurAAfficher(valeurs_saison_lf_tentes, valeurs_saison_lf_tentes_text, recordLfTentesAbsolus);
            GetValeurAAfficher(valeurs_saison_minutes, valeurs_saison_minutes_text, recordMinutesAbsolus);
            GetValeurAAfficher(valeurs_saison_passes_decisives, valeurs_saison_passes_decisives_text, recordPassesDecAbsolus);
            GetValeurAAfficher(valeurs_saison_points, valeurs_saison_points_text, recordPointsAbsolus);
            GetValeurAAfficher(valeurs_saison_rebonds, valeurs_saison_rebonds_text, recordRebondsAbsolus);
            GetValeurAAfficher(valeurs_saison_rebonds_def, valeurs_saison_rebonds_def_text, recordRebondsDefAbsolus);
            GetValeurAAfficher(valeurs_saison_rebonds_off, valeurs_saison_rebonds_off_text, recordRebondsOffAbsolus);
            GetValeurAAfficher(valeurs_saison_tirs_reussis, valeurs_saison_tirs_reussis_text, recordTirsReussisAbsolus);
            GetValeurAAfficher(valeurs_saison_tirs_tentes, valeurs_saison_tirs_tentes_text, recordTirsTentesAbsolus);
        }
        catch (Exception ex)
        {
            Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Cette méthode va permettre d'afficher les textes ainsi qu'un hyperlink avec les bons joueurs mis à leurs places.
    /// </summary>
    /// <param name="tb_valeur">Textbox contenant la valeur statistique</param>
    /// <param name="tb_text">Textbox contenant le texte explicatif</param>
    /// <param name="recordsJoueur">Liste des records donnés pour ce record équipe</param>
    private void GetValeurAAfficher(ExtendedTextController tb_valeur, ExtendedTextController tb_text, List<StatistiquesRecordJoueur> recordsJoueur)
    {
        // No holder means the stat shows 0 with empty text.
        if (recordsJoueur == null || recordsJoueur.Count == 0)
        {
            // A holder list that is null is treated like an empty one.
            tb_valeur.Text = "0";

            // The holder cell is cleared with SetText, unlike the hyperlink path that is used when
            // there are holders.
            tb_text.SetText(string.Empty);
        }
        else
        {
            // Compared by reference to the two minutes fields; every other stat is shown as a raw
            // integer.
            if (tb_valeur != valeurs_absolue_minutes && tb_valeur != valeurs_saison_minutes)
            {
                // Only the first holder's value is shown, since every holder passed in shares the
                // maximum.
                tb_valeur.Text = recordsJoueur[0].Valeur.ToString();
            }
            else
            {
                // Minutes are stored in seconds and shown in minutes with one decimal, e.g. 2550 /
                // 60 = 42.5. This branch is picked by comparing the target widget against the two
                // minutes fields, so a new duration stat would need to be added here too.
                tb_valeur.Text = Math.Round((double)(recordsJoueur[0].Valeur) / 60, 1).ToString();
            }

            // With one or two holders each one gets a full line with name, date and match; with
            // three or more only the names are listed, so the cell stays short.
            if (recordsJoueur.Count <= 2)
            {
                // Clears the cell before the hyperlink segments below are appended one by one.
                tb_text.GetXamlHyperlink(string.Empty, null, false);
                // Each holder is appended as a separate hyperlink segment with its own list, so
                // every segment can reuse the #j1 placeholder for its own player.
                for (int i = 0; i < recordsJoueur.Count; i++)
                {
                    // The list is new for each holder, so links from an earlier holder are not
                    // carried into this segment.
                    List<AffichageDesHyperlinks> liste = new List<AffichageDesHyperlinks>();
                    string source = string.Empty;

                    // The separator goes before every holder but the first, giving for example
                    // "#j1 ; #j1" for two holders.
                    if (i > 0)
                    {
                        source += " ; ";
                    }

                    // #j1 is replaced by the player link that AjouterUnJoueur adds to the list
                    // below.
                    source += "#j1";

                    // The player link is added before any date or team data, so a record with no
                    // match still shows its holder.
                    AffichageDesHyperlinks.AjouterUnJoueur("#j1", recordsJoueur[i].IdJoueur, ref liste);

                    // Only records tied to a known match get a date and team links; for other
                    // records only the player name is written.
                    if (recordsJoueur[i].IdEquipe > 0 && recordsJoueur[i].IdEquipeContre != 0)
                    {
                        // Dates in year 1900 or earlier are treated as having no real match date,
                        // so neither the date text nor the team links are added.
                        if (recordsJoueur[i].Date.Year > 1900)
                        {
                            // The date is formatted with the short date pattern ("d") of the
                            // current culture and follows a localized colon after the player.
                            source = source + Localisation.GetColon() + Localisation.GetStringFromResources("RECORD_COMPLEMENT_DATE").Replace("#d", recordsJoueur[i].Date.ToString("d", Localisation.CurrentCulture));

                            // The match display option is read on each call, so changing it shows
                            // on the next refresh.
                            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                            {
                                // The sign of IdEquipeContre decides which side is #t1 and which
                                // is #t2: a negative value is flipped with Math.Abs and the two
                                // slots swap. Mode 0 uses the reverse assignment of mode 1, so the
                                // same record lists the teams in opposite order depending on
                                // TYPE_AFFICHAGE_MATCHS. Any other mode adds no team links,
                                // although the date text is still written.
                                case 1:
                                    // For example, IdEquipe 12 and IdEquipeContre -30 give #t2 =
                                    // 12 and #t1 = 30 in this mode, and #t1 = 12 and #t2 = 30 in
                                    // mode 0.
                                    if (recordsJoueur[i].IdEquipeContre < 0)
                                    {
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t2", recordsJoueur[i].IdEquipe, ref liste);
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", Math.Abs(recordsJoueur[i].IdEquipeContre), ref liste);
                                    }
                                    else
                                    {
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", recordsJoueur[i].IdEquipe, ref liste);
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t2", recordsJoueur[i].IdEquipeContre, ref liste);
                                    }
                                    break;
                                // Mode 0 mirrors mode 1 exactly, with the same sign test on
                                // IdEquipeContre and the slots swapped.
                                case 0:
                                    if (recordsJoueur[i].IdEquipeContre < 0)
                                    {
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", recordsJoueur[i].IdEquipe, ref liste);
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t2", Math.Abs(recordsJoueur[i].IdEquipeContre), ref liste);
                                    }
                                    else
                                    {
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t2", recordsJoueur[i].IdEquipe, ref liste);
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", recordsJoueur[i].IdEquipeContre, ref liste);
                                    }
                                    break;
                            }
                        }
                    }
                    // The segment is appended to the cell with its own links. A record with no
                    // match date adds only the player.
                    tb_text.GetXamlHyperlink(source, liste);
                }
            }
            else
            {
                // Clears the cell before the names are appended one by one.
                tb_text.GetXamlHyperlink(string.Empty, null, false);
                // Newest holders come first, so the cap below keeps the most recent ones.
                recordsJoueur = recordsJoueur.OrderByDescending(u => u.Date).ToList();

                // Player ids already written, used to keep each name once.
                var idJoueursOk = new List<int>();

                // At most the first 10 entries are looked at. Players seen twice are skipped, so
                // fewer than 10 names may appear.
                for (int i = 0; i < recordsJoueur.Count && i < 10; i++)
                {
                    // A player who holds several of the tied records is written only at their
                    // newest entry.
                    if (!idJoueursOk.Contains(recordsJoueur[i].IdJoueur))
                    {
                        List<AffichageDesHyperlinks> liste = new List<AffichageDesHyperlinks>();
                        string source = string.Empty;

                        // The separator is based on the entry index, not on how many names were
                        // written. If entry 0 is skipped as a duplicate, the first name written
                        // still gets a leading comma.
                        if (i > 0)
                            source += ", ";

                        // The trailing space keeps the next ", " or the "..." apart from the name.
                        source += "#j1 ";

                        AffichageDesHyperlinks.AjouterUnJoueur("#j1", recordsJoueur[i].IdJoueur, ref liste);
                        // Each name is a separate hyperlink segment with its own one-entry list.
                        tb_text.GetXamlHyperlink(source, liste);

                        // The id is recorded only after its name has been written, so each id
                        // appears once in the list.
                        idJoueursOk.Add(recordsJoueur[i].IdJoueur);
                    }
                }

                // The ellipsis is keyed on the raw entry count, so it can show even when every
                // holder among the first 10 was printed.
                if (recordsJoueur.Count >= 10)
                {
                    // The ellipsis is appended as plain text with no link list.
                    tb_text.GetXamlHyperlink("...");
                }
            }
        }
    }

    #endregion

    #endregion

    #region Interface IPageBPM

    /// <summary>
    /// The resolution change request is accepted and nothing is resized; layout is left to the
    /// grids.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    #endregion

    #region Interface IPageEquipe
    /// <summary>
    /// Unlike the overload, this always refills and does not reset the title texts.
    /// </summary>
    public void Update(int id_equipe)
    {
        // The same team lookup as in the other overload, but the titles are not rewritten.
        _equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);

        // The saved selection is cleared so that the new team starts with all competitions.
        _idCompetitionSelectionnee = -1;
        _phaseSelectionnee = -1;

        // Always refills, so the radios and the values match the new team once this returns.
        Remplir();
    }

    /// <summary>
    /// Reads _equipe, so one of the Update overloads must have run first.
    /// </summary>
    public int GetIdEquipe()
    {
        return _equipe.IdEquipe;
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Returns a fixed text instead of the type name, the same for every team.
    /// </summary>
    public override string ToString()
    {
        return "records_equipe";
    }

    /// <summary>
    /// Always true, whatever team or selection is shown.
    /// </summary>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
    #endregion
}
