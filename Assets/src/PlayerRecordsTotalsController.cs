/*
 * Shows a player's summed statistics, filtered by three linked groups of radio buttons: team, then
 * competition, then phase. Remplir fetches all of the player's totals once and builds only the
 * team radios. Checking a team rebuilds the competition radios. Checking a competition rebuilds
 * the phase radios, or, for "all competitions", clears them and refreshes. Checking a phase
 * refreshes. RafraichirLesRecords sums the cached totals that match the checked filters into the
 * value labels. The three selection ids hold a pending choice across rebuilds; GetState and
 * RemplirBack save and restore them.
 */
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Dates;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Statistiques.Totaux;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implements IPageBPM and IPageJoueur so the hosting grid can save and restore this page's state
/// and switch it to another player.
/// </summary>
public class PlayerRecordsTotalsController : MonoBehaviour, IPageBPM, IPageJoueur
{
    /// <summary>
    /// Title labels set from localized resources in Update(int, bool); the valeurs_absolue_* labels
    /// below are filled by RafraichirLesRecords, one per statistic.
    /// </summary>
    public ExtendedTextController titre_page;
    /// <summary>
    /// Containers that receive the generated radio buttons; each radio sits in its own Auto-sized
    /// grid row.
    /// </summary>
    public ExtendedGrid filtres_phases;
    public ExtendedGrid filtres_competitions;
    public ExtendedGrid filtres_equipes;
    public ExtendedTextController titre_colonne_records;
    public ExtendedTextController titre_3pts_reussis;
    public ExtendedTextController titre_3pts_tentes;
    public ExtendedTextController titre_balles_perdues;
    public ExtendedTextController titre_contres;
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
    public ExtendedTextController titre_fautes;
    public ExtendedTextController titre_fautes_provoquees;
    public ExtendedTextController titre_matchs;

    public ExtendedTextController valeurs_absolue_3pts_reussis_text;
    public ExtendedTextController valeurs_absolue_3pts_tentes_text;
    public ExtendedTextController valeurs_absolue_balles_perdues_text;
    public ExtendedTextController valeurs_absolue_contres_text;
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
    public ExtendedTextController valeurs_absolue_fautes_text;
    public ExtendedTextController valeurs_absolue_fautes_provoquees_text;
    public ExtendedTextController valeurs_absolue_matchs_text;


    private Joueur _joueur;

    /// <summary>
    /// Every totals record of the current player, loaded once per Remplir; every later filter and
    /// sum runs in memory on this list.
    /// </summary>
    List<TotauxStatistiquesJoueur> _totauxDuJoueur;

    /// <summary>
    /// In each of these lists, index 0 is the "all" radio and owns the ToggleGroup that later
    /// radios join. For teams and competitions its id is 0; for phases it is 255.
    /// </summary>
    List<Tuple<int, ExtendedCheckbox>> _equipes; //id_equipe / Radio_Button
    List<Tuple<int, ExtendedCheckbox>> _competitions; //id_competition / Radio_Button
    List<Tuple<int, int, ExtendedCheckbox>> _phases; //id_competition / id_phase / Radio_Button

    /// <summary>
    /// Pending selections that survive a rebuild of the radios; -1 means nothing is pending. They
    /// are consumed and reset to -1 once the matching radio list is built.
    /// </summary>
    private int _idCompetitionSelectionnee = -1;
    private int _phaseSelectionnee = -1;
    private int _idEquipeSelectionnee = -1;

    /// <summary>
    /// Set to a copy of the game's current date on each successful pass through Remplir.
    /// </summary>
    private DateTime _dateRafraichissement;

    /// <summary>
    /// Becomes true after Remplir completes without an exception and is never reset here.
    /// </summary>
    public bool AEeteRempli;

    /// <summary>
    /// Parameterless Update is the per-frame Unity message and does nothing; the overloads that
    /// take a player id are separate, explicit calls.
    /// </summary>
    void Update()
    {
    }

    /// <summary>
    /// Loads the player, localizes every column title and clears the pending selections. With
    /// refresh false the filters and values are left as they were until Remplir is called.
    /// </summary>
    public void Update(int id_player, bool refresh = true)
    {
        _joueur = Joueurs_SVC.RechercherJoueurParId(id_player);

        titre_colonne_records.Text = Localisation.GetStringFromResources("JOUEUR_DETAILS_RECORDS");

        titre_3pts_reussis.Text = Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS");
        titre_3pts_tentes.Text = Localisation.GetStringFromResources("STATS_TIRS_3_TENTES");
        titre_balles_perdues.Text = Localisation.GetStringFromResources("CARRIERE_T_11");
        titre_contres.Text = Localisation.GetStringFromResources("CARRIERE_T_10");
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
        titre_fautes.Text = Localisation.GetStringFromResources("STATS_FAUTES");
        titre_fautes_provoquees.Text = Localisation.GetStringFromResources("STATS_FAUTES_PROV");
        titre_matchs.Text = Localisation.GetStringFromResources("CARRIERE_T_2");

        // Clearing here means a fresh page starts on "all teams". Remplir can still pick up a
        // checked competition and phase from radios that already exist.
        _idCompetitionSelectionnee = -1;
        _phaseSelectionnee = -1;
        _idEquipeSelectionnee = -1;

        if (refresh)
        {
            Remplir();
        }
    }

    /// <summary>
    /// Restores the page from a StateUserControl produced by GetState; the three keys must match
    /// the ones GetState writes. Any failure, such as a missing key, is logged rather than thrown.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            // Nulling the list stops Remplir from overwriting the restored ids with whatever
            // radios are currently checked.
            _competitions = null;
            _phaseSelectionnee = Convert.ToInt32(state.VariablesToRemember["_phaseSelectionnee"]);
            _idCompetitionSelectionnee = Convert.ToInt32(state.VariablesToRemember["_idCompetitionSelectionnee"]);
            _idEquipeSelectionnee = Convert.ToInt32(state.VariablesToRemember["_idEquipeSelectionnee"]);
            Remplir();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Captures the checked team, competition and phase ids so that RemplirBack can rebuild the
    /// same filters later.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();

        int id_equipe_selectionnee = _equipes.Where(u => u.Item2.IsChecked).FirstOrDefault().Item1;
        int id_competition_selectionnee = _competitions.Where(u => u.Item2.IsChecked).FirstOrDefault().Item1;
        int id_phase_selectionnee = -1;

        // A phase is recorded only for a specific competition; under "all competitions" (id 0) the
        // phase radios are cleared, so the phase stays -1.
        if (id_competition_selectionnee > 0)
        {
            id_phase_selectionnee = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault().Item2;
        }

        state.AddVariableToRemember("_phaseSelectionnee", id_phase_selectionnee);
        state.AddVariableToRemember("_idCompetitionSelectionnee", id_competition_selectionnee);
        state.AddVariableToRemember("_idEquipeSelectionnee", id_equipe_selectionnee);

        return state;
    }

    public Boolean CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Rebuilds the whole filter area for _joueur, which must already be set by an Update overload.
    /// Only the team radios are created here; competition and phase radios come from the
    /// CheckedChanged handlers.
    /// </summary>
    public void Remplir()
    {

        try
        {


            // Keeps the user's current competition and phase as pending ids, so they can be
            // checked again after the radios are recreated. This is skipped when RemplirBack has
            // nulled the list.
            if (_competitions != null && _competitions.Count > 0)
            {
                Tuple<int, ExtendedCheckbox> competition = _competitions.Where(u => u.Item2.IsChecked).FirstOrDefault();

                if (competition != null)
                {
                    _idCompetitionSelectionnee = competition.Item1;

                    Tuple<int, int, ExtendedCheckbox> phase = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault();

                    if (phase != null)
                    {
                        _phaseSelectionnee = phase.Item2;
                    }
                }
            }
            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            _competitions = new List<Tuple<int, ExtendedCheckbox>>();
            _equipes = new List<Tuple<int, ExtendedCheckbox>>();
            _phases = new List<Tuple<int, int, ExtendedCheckbox>>();

            // Children and grid row definitions are cleared together, so that new radios start
            // again at row 0.
            GameController.This.Prefabs.ClearChildren(this.filtres_competitions.gameObject);
            filtres_competitions.Rows.Clear();

            GameController.This.Prefabs.ClearChildren(this.filtres_phases.gameObject);
            filtres_phases.Rows.Clear();

            GameController.This.Prefabs.ClearChildren(this.filtres_equipes.gameObject);
            filtres_equipes.Rows.Clear();

            // The "all teams" radio must be created while _equipes is empty, so that it creates
            // the shared ToggleGroup.
            ExtendedCheckbox RB_Equipe_Tous = AjouterUneRadioEquipe(id_equipe: 0);
            _equipes.Add(new Tuple<int, ExtendedCheckbox>(0, RB_Equipe_Tous));

            // récupérer une fois pour toute tous les totaux du joueur
            _totauxDuJoueur = Records_Joueurs_SVC.RechercherLesTotauxDuJoueur(_joueur);

            // A pending competition the player has no totals for is dropped, together with its
            // phase. For example, a saved competition 12 with no record having IdCompetition 12
            // resets both ids to -1.
            if (_idCompetitionSelectionnee > 0 && _totauxDuJoueur.Where(u => u.IdCompetition == _idCompetitionSelectionnee).Count() == 0)
            {
                _idCompetitionSelectionnee = -1;
                _phaseSelectionnee = -1;
            }

            for (int i = 0; i < _totauxDuJoueur.Count; i++)
            {
                // Adds one radio per distinct team id. For totals with teams 5, 5 and 8 the list
                // becomes all(0), 5, 8.
                if (_equipes.Count(u => u.Item1 == _totauxDuJoueur[i].IdEquipe) == 0)
                {
                    ExtendedCheckbox item = AjouterUneRadioEquipe(totaux: _totauxDuJoueur[i]);
                    _equipes.Add(new Tuple<int, ExtendedCheckbox>(_totauxDuJoueur[i].IdEquipe, item));
                }
            }

            // -1 means no remembered team, so "all teams" is checked. A remembered team that is
            // absent from the rebuilt list also falls back to "all teams".
            if (_idEquipeSelectionnee == -1)
            {
                RB_Equipe_Tous.IsChecked = true;
            }
            else
            {
                Tuple<int, ExtendedCheckbox> checkbox_equipe = _equipes.Where(u => u.Item1 == _idEquipeSelectionnee).FirstOrDefault();
                if (checkbox_equipe != null)
                {
                    checkbox_equipe.Item2.IsChecked = true;
                }
                else
                {
                    RB_Equipe_Tous.IsChecked = true;
                }
            }

            AEeteRempli = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Convenience overload that takes the competition id from a totals record.
    /// </summary>
    private ExtendedCheckbox AjouterUneRadioCompetition(TotauxStatistiquesJoueur totaux)
    {
        return AjouterUneRadioCompetition(id_competition: totaux.IdCompetition);
    }

    /// <summary>
    /// Appends a grid row and places a new radio in it, anchored at the left middle. Id 0 gets the
    /// "all competitions" label; any other id is looked up for its name. The caller must add the
    /// returned radio to _competitions, because the group logic below reads that list.
    /// </summary>
    private ExtendedCheckbox AjouterUneRadioCompetition(int id_competition)
    {
        filtres_competitions.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));

        GameObject RB = GameObject.Instantiate(GameController.This.Prefabs.RadioButton);
        RectTransform rt_r = (RB.transform as RectTransform);
        rt_r.anchorMin = new Vector2(0.0f, 0.5f);
        rt_r.anchorMax = new Vector2(0.0f, 0.5f);
        rt_r.pivot = new Vector2(0.0f, 0.5f);

        GridElement element_grid_1_r = RB.GetComponent<GridElement>();
        element_grid_1_r.margin = MarginTypes.MarginTextVerticalSmall;
        element_grid_1_r.row = filtres_competitions.Rows.Count - 1;

        ExtendedCheckbox r = RB.GetComponent<ExtendedCheckbox>();
        r.IsChecked = false;

        if (id_competition == 0)
        {
            r.Text = Localisation.GetStringFromResources("RECORD_TOUTES_COMPETITIONS_CONFONDUES");
        }
        else
        {
            r.Text = Competitions_SVC.RechercherCompetitionParId(id_competition).NomCompetition;
        }
        // Tag carries the competition id back to Competition_Checked, which converts it with
        // Convert.ToInt32.
        r.Tag = id_competition;
        r.CheckedChanged.AddListener(Competition_Checked);

        // The first radio in the list creates a ToggleGroup on its own GameObject, and every later
        // radio joins that group, so only one can be checked at a time.
        if (_competitions.Count == 0)
        {
            UnityEngine.UI.ToggleGroup group = RB.gameObject.AddComponent<ToggleGroup>();
            r.group = group;
        }
        else
        {
            r.group = _competitions[0].Item2.group;
        }

        RB.transform.SetParent(this.filtres_competitions.transform);

        return r;
    }

    private ExtendedCheckbox AjouterUneRadioEquipe(TotauxStatistiquesJoueur totaux)
    {
        return AjouterUneRadioEquipe(id_equipe: totaux.IdEquipe);
    }
    /// <summary>
    /// Same construction as the competition radio, but for teams: id 0 is "all teams", any other id
    /// shows the team's short name, and the first radio in _equipes owns the group.
    /// </summary>
    private ExtendedCheckbox AjouterUneRadioEquipe(int id_equipe)
    {
        filtres_equipes.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));

        GameObject RB = GameObject.Instantiate(GameController.This.Prefabs.RadioButton);
        RectTransform rt_r = (RB.transform as RectTransform);
        rt_r.anchorMin = new Vector2(0.0f, 0.5f);
        rt_r.anchorMax = new Vector2(0.0f, 0.5f);
        rt_r.pivot = new Vector2(0.0f, 0.5f);

        GridElement element_grid_1_r = RB.GetComponent<GridElement>();
        element_grid_1_r.margin = MarginTypes.MarginTextVerticalSmall;
        element_grid_1_r.row = filtres_equipes.Rows.Count - 1;

        ExtendedCheckbox r = RB.GetComponent<ExtendedCheckbox>();
        r.IsChecked = false;

        
        if (id_equipe == 0)
        {
            r.Text = Localisation.GetStringFromResources("RECORD_TOUTES_EQUIPES_CONFONDUES");
        }
        else
        {
            r.Text = Equipes_SVC.RechercherEquipeParId(id_equipe).NomCourtEquipe;
        }
        r.Tag = id_equipe;
        r.CheckedChanged.AddListener(Equipe_Checked);

        if (_equipes.Count == 0)
        {
            UnityEngine.UI.ToggleGroup group = RB.gameObject.AddComponent<ToggleGroup>();
            r.group = group;
        }
        else
        {
            r.group = _equipes[0].Item2.group;
        }

        RB.transform.SetParent(this.filtres_equipes.transform);

        return r;
    }

    /// <summary>
    /// Only the newly checked radio acts; the false notification from the radio being unchecked in
    /// the same group is ignored.
    /// </summary>
    private void Equipe_Checked(ExtendedCheckbox checkbox, bool value)
    {
        if (value)
        {
            int id_equipe = Convert.ToInt32(checkbox.Tag);

            RemplirLesCompetitionsDeLEquipe(id_equipe);
        }
    }

    /// <summary>
    /// A specific competition rebuilds the phase radios, and the values refresh once a phase radio
    /// is checked. "All competitions" has no phases, so the phase radios are cleared and the values
    /// are refreshed directly.
    /// </summary>
    private void Competition_Checked(ExtendedCheckbox checkbox, bool value)
    {
        if (value)
        {
            int id_competition = Convert.ToInt32(checkbox.Tag);

            if (id_competition > 0)
            {
                RemplirLesPhasesDeLaCompetition(id_competition);
            }
            else
            {
                GameController.This.Prefabs.ClearChildren(this.filtres_phases.gameObject);
                filtres_phases.Rows.Clear();

                RafraichirLesRecords();
            }
        }
    }

    /// <summary>
    /// Lists the competitions the player has totals for under the given team (0 means any team).
    /// Phase radios are cleared as well, because they belong to the competition selection being
    /// replaced.
    /// </summary>
    private void RemplirLesCompetitionsDeLEquipe(int id_equipe)
    {
        try
        {
            _competitions = new List<Tuple<int, ExtendedCheckbox>>();
            GameController.This.Prefabs.ClearChildren(this.filtres_competitions.gameObject);
            filtres_competitions.Rows.Clear();

            _phases = new List<Tuple<int, int, ExtendedCheckbox>>();
            GameController.This.Prefabs.ClearChildren(this.filtres_phases.gameObject);
            filtres_phases.Rows.Clear();

            ExtendedCheckbox RB_Competition_Tous = AjouterUneRadioCompetition(id_competition: 0);
            _competitions.Add(new Tuple<int, ExtendedCheckbox>(0, RB_Competition_Tous));

            for (int i = 0; i < _totauxDuJoueur.Count; i++)
            {
                if (id_equipe == 0 || _totauxDuJoueur[i].IdEquipe == id_equipe)
                {
                    // Same de-duplication as for teams: one radio per distinct competition id,
                    // with id 0 already taken by "all competitions".
                    if (_competitions.Count(u => u.Item1 == _totauxDuJoueur[i].IdCompetition) == 0)
                    {
                        ExtendedCheckbox radio_competition_i = AjouterUneRadioCompetition(id_competition: _totauxDuJoueur[i].IdCompetition);
                        _competitions.Add(new Tuple<int, ExtendedCheckbox>(_totauxDuJoueur[i].IdCompetition, radio_competition_i));
                    }
                }
            }


            // A pending id of 0 matches the "all competitions" radio. An id that is not in the
            // rebuilt list falls back to "all competitions".
            if (_idCompetitionSelectionnee > -1)
            {
                Tuple<int, ExtendedCheckbox> item = _competitions.Where(u => u.Item1 == _idCompetitionSelectionnee).FirstOrDefault();
                if (item != null)
                {
                    item.Item2.IsChecked = true;
                }
                else
                {
                    RB_Competition_Tous.IsChecked = true;
                }
            }
            else
            {
                RB_Competition_Tous.IsChecked = true;
            }

            // The reset comes after the radio is checked, so anything reacting to that check still
            // sees the pending ids. Later team changes by the user then default to "all
            // competitions".
            _phaseSelectionnee = -1; _idCompetitionSelectionnee = -1;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Builds the phase radios for one competition. The "all phases" radio comes first with id 255,
    /// which RafraichirLesRecords treats as no phase filter. Current phases are followed by past
    /// phases, and only phases holding totals for the player are listed.
    /// </summary>
    private void RemplirLesPhasesDeLaCompetition(int id_competition)
    {
        try
        {
            _phases = new List<Tuple<int, int, ExtendedCheckbox>>();
            GameController.This.Prefabs.ClearChildren(this.filtres_phases.gameObject);
            filtres_phases.Rows.Clear();

            ExtendedCheckbox radio_phase = AjouterUneRadioPhase(255, Localisation.GetStringFromResources("RECORD_TOUTES_PHASES_CONFONDUES"));

            _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, 255, radio_phase));

            // The checked team narrows the current phases: with team 0 any team counts, otherwise
            // only totals of that team do.
            int id_equipe_checked = _equipes.Where(u => u.Item2.IsChecked).FirstOrDefault().Item1;

            Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);

            for (int i = 0; i < competition.Regles.ListePhases.Count; i++)
            {
                if (_phases.Count(u => u.Item1 == id_competition && u.Item2 == competition.Regles.ListePhases[i].Id) == 0)
                {
                    // A phase radio appears only if at least one cached total matches the team,
                    // the competition and that phase id.
                    if (_totauxDuJoueur.Count(u => (id_equipe_checked == 0 || u.IdEquipe == id_equipe_checked)
                                && u.IdCompetition == id_competition && u.IdPhase == (int)competition.Regles.ListePhases[i].Id) > 0)
                    {
                        ExtendedCheckbox radio_phase_i = AjouterUneRadioPhase(competition.Regles.ListePhases[i].Id, competition.Regles.ListePhases[i].NomPhase);
                        _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, competition.Regles.ListePhases[i].Id, radio_phase_i));
                    }
                }
            }

            // Past phases are shown with the most recent last-match date first, and phases with
            // equal dates are ordered by Ordre.
            List<PhaseCompetition> anciennesPhases = competition.Regles.ListeAnciennesPhases.OrderByDescending(u => u.DateDernierMatchHistoire).ThenBy(u => u.Ordre).ToList();

            if (anciennesPhases.Count > 0)
            {
                for (int i = 0; i < anciennesPhases.Count; i++)
                {
                    // The duplicate check skips a past phase whose id already has a radio from the
                    // current phases.
                    if (_phases.Count(u => u.Item1 == id_competition && u.Item2 == (int)anciennesPhases[i].Id) == 0)
                    {
                        // For past phases the check matches competition and phase id only; the
                        // checked team is not part of it.
                        if (_totauxDuJoueur.Count(u => u.IdCompetition == id_competition && u.IdPhase == (int)anciennesPhases[i].Id) > 0)
                        {
                            ExtendedCheckbox radio_phase_i = AjouterUneRadioPhase(
                                        anciennesPhases[i].Id,
                                        Phases_SVC.RechercherNomDelaPhase(competition, (int)anciennesPhases[i].Id, true));
                            _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, anciennesPhases[i].Id, radio_phase_i));
                        }
                    }
                }
            }

            // The pending phase must match both the pending competition and the phase id;
            // otherwise "all phases" is checked.
            if (_phaseSelectionnee > -1)
            {
                Tuple<int, int, ExtendedCheckbox> item = _phases.Where(u => u.Item1 == _idCompetitionSelectionnee && u.Item2 == _phaseSelectionnee).FirstOrDefault();
                if (item != null)
                {
                    item.Item3.IsChecked = true;
                }
                else
                {
                    radio_phase.IsChecked = true;
                }
            }
            else
            {
                radio_phase.IsChecked = true;
            }

            _phaseSelectionnee = -1; _idCompetitionSelectionnee = -1;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Same construction as the other radios. Text and id are passed in, and the first radio in
    /// _phases owns the ToggleGroup.
    /// </summary>
    private ExtendedCheckbox AjouterUneRadioPhase(int id_phase, string nom_phase)
    {
        filtres_phases.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));

        GameObject RB = GameObject.Instantiate(GameController.This.Prefabs.RadioButton);
        RectTransform rt_r = (RB.transform as RectTransform);
        rt_r.anchorMin = new Vector2(0.0f, 0.5f);
        rt_r.anchorMax = new Vector2(0.0f, 0.5f);
        rt_r.pivot = new Vector2(0.0f, 0.5f);

        GridElement element_grid_1_r = RB.GetComponent<GridElement>();
        element_grid_1_r.margin = MarginTypes.MarginTextVerticalSmall;
        element_grid_1_r.row = filtres_phases.Rows.Count - 1;

        ExtendedCheckbox r = RB.GetComponent<ExtendedCheckbox>();
        r.IsChecked = false;
        r.Text = nom_phase;
        r.Tag = id_phase;
        r.CheckedChanged.AddListener(Phase_Checked);

        if (_phases.Count == 0)
        {
            UnityEngine.UI.ToggleGroup group = RB.gameObject.AddComponent<ToggleGroup>();
            r.group = group;
        }
        else
        {
            r.group = _phases[0].Item3.group;
        }

        RB.transform.SetParent(this.filtres_phases.transform);

        return r;
    }

    /// <summary>
    /// Refreshes on the newly checked phase only, ignoring the unchecked notification from the
    /// previous one.
    /// </summary>
    private void Phase_Checked(ExtendedCheckbox checkbox, bool value)
    {
        if (value)
        {
            RafraichirLesRecords();
        }
    }

    /// <summary>
    /// Sums the cached totals that match the checked team, competition and phase, and writes one
    /// value per statistic. An empty match sums to 0 for every label.
    /// </summary>
    private void RafraichirLesRecords()
    {
        try
        {
            // The using block disposes the wait cursor when the block ends, including when an
            // exception is thrown and logged below.
            using (new WaitCursor())
            {
                List<TotauxStatistiquesJoueur> totaux_records = null;

                int id_equipe_checked = _equipes.Where(u => u.Item2.IsChecked).FirstOrDefault().Item1;
                int id_competition_checked = _competitions.Where(u => u.Item2.IsChecked).FirstOrDefault().Item1;

                // Under "all competitions" the phase radios are empty, so phases are not read and
                // only the team filter narrows the list.
                if (id_competition_checked == 0)
                {
                    totaux_records = _totauxDuJoueur.Where(u => (id_equipe_checked == 0 || u.IdEquipe == id_equipe_checked)
                                && (id_competition_checked == 0 || u.IdCompetition == id_competition_checked)).ToList();
                }
                else
                {
                    // Phase 255 is the "all phases" radio and keeps every phase of the checked
                    // competition.
                    int phase_checked = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault().Item2;

                    totaux_records = _totauxDuJoueur.Where(u => (id_equipe_checked == 0 || u.IdEquipe == id_equipe_checked)
                                && (id_competition_checked == 0 || u.IdCompetition == id_competition_checked)
                                && (phase_checked == 255 || u.IdPhase == phase_checked)).ToList();
                }

                GetValeurAAfficher(this.valeurs_absolue_3pts_reussis_text, totaux_records.Sum(u => u.Nb3ptsReussis));
                GetValeurAAfficher(this.valeurs_absolue_3pts_tentes_text, totaux_records.Sum(u => u.Nb3ptsTentes));
                GetValeurAAfficher(this.valeurs_absolue_balles_perdues_text, totaux_records.Sum(u => u.NbBallesPerdues));
                GetValeurAAfficher(this.valeurs_absolue_contres_text, totaux_records.Sum(u => u.NbContres));
                GetValeurAAfficher(this.valeurs_absolue_interceptions_text, totaux_records.Sum(u => u.NbInterceptions));
                GetValeurAAfficher(this.valeurs_absolue_lf_reussis_text, totaux_records.Sum(u => u.NbLfReussis));
                GetValeurAAfficher(this.valeurs_absolue_lf_tentes_text, totaux_records.Sum(u => u.NbLfTentes));
                // Seconds are converted to whole minutes with Math.Round, which rounds halves to
                // even by default. For example, 5430 s gives 90.5, which rounds to 90, while 5460
                // s gives exactly 91.
                GetValeurAAfficher(this.valeurs_absolue_minutes_text, Math.Round(totaux_records.Sum(u => u.NbSecondes) / 60.0d, 0));
                GetValeurAAfficher(this.valeurs_absolue_passes_decisives_text, totaux_records.Sum(u => u.NbPasses));
                GetValeurAAfficher(this.valeurs_absolue_points_text, totaux_records.Sum(u => u.NbPoints));
                GetValeurAAfficher(this.valeurs_absolue_rebonds_text, totaux_records.Sum(u => u.NbRebonds));
                GetValeurAAfficher(this.valeurs_absolue_rebonds_def_text, totaux_records.Sum(u => u.NbRebondsDefensifs));
                GetValeurAAfficher(this.valeurs_absolue_rebonds_off_text, totaux_records.Sum(u => u.NbRebondsOffensifs));
                GetValeurAAfficher(this.valeurs_absolue_tirs_reussis_text, totaux_records.Sum(u => u.NbTirsReussis));
                GetValeurAAfficher(this.valeurs_absolue_tirs_tentes_text, totaux_records.Sum(u => u.NbTirsTentes));
                GetValeurAAfficher(this.valeurs_absolue_fautes_text, totaux_records.Sum(u => u.NbFautes));
                GetValeurAAfficher(this.valeurs_absolue_fautes_provoquees_text, totaux_records.Sum(u => u.NbFautesProvoquees));
                GetValeurAAfficher(this.valeurs_absolue_matchs_text, totaux_records.Sum(u => u.NbMatchsJoues));
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Writes an already formatted value to the label as is.
    /// </summary>
    private void GetValeurAAfficher(ExtendedTextController tb_valeur, string valeur)
    {
        tb_valeur.Text = valeur;
    }

    /// <summary>
    /// Formats the value with the current culture's default ToString; whole sums such as 12 display
    /// without decimals.
    /// </summary>
    private void GetValeurAAfficher(ExtendedTextController tb_valeur, double valeur)
    {
        tb_valeur.Text = valeur.ToString();
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    /// <summary>
    /// IPageJoueur entry point: switches player, clears the pending selections and always rebuilds.
    /// Unlike the two-argument overload, it leaves the column titles unchanged.
    /// </summary>
    public void Update(int id_joueur)
    {
        _joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);

        _idCompetitionSelectionnee = -1;
        _phaseSelectionnee = -1;
        _idEquipeSelectionnee = -1;

        Remplir();
    }

    /// <summary>
    /// Reads the id from _joueur, so an Update overload must have run before this is called.
    /// </summary>
    public int GetIdJoueur()
    {
        return _joueur.EtatCivil.IdJoueur;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
