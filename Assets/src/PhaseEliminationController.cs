/*
 * Shows the playoff bracket of an elimination phase inside grid_playoffs, with an optional combo
 * box to pick a conference or a group. Init stores the schedule controller and the phase. Remplir,
 * or RemplirBack when returning to the page, picks the mode from the brackets, builds the choices
 * in _listeGroupes, instantiates a PlayoffsController and decides which conference or group to
 * show. The bracket is filled in UpdateAfterLoad, which runs when the playoffs grid raises
 * LayoutRefreshed and again on each combo selection change, so it reads the ids current at that
 * moment. GetState and RemplirBack carry _idConference and _idGroupe across navigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UIElements;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.IHM;
using LibSVC.Calendriers;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Phases;
using LibTRANSVERSE.Helper;
using LibSVC;
using UnityEngine;

public class PhaseEliminationController : MonoBehaviour, IPageBPM, IDisposable
{
    public ExtendedButton bulle_aide_1;
    public ComboBox button_groupes;
    public ComboBox button_conference;
    public GameObject grid_playoffs;
    public ExtendedTextController textBlock1;
    private PhaseElimination _phase;
    private ScheduleCompetitionGenericController _cl;
    private PlayoffsController _playoffsGui;
    /// <summary>
    /// Selected conference id. It is 0 in group or classic mode or when no conference is offered,
    /// and it is read by UpdateAfterLoad and saved by GetState.
    /// </summary>
    private int _idConference;
    private int _idGroupe;

    /// <summary>
    /// Choices of whichever combo box is active, as (id, name). A combo index is a position in this
    /// list, so it must not change between filling the combo and a selection event.
    /// </summary>
    private List<Tuple<int, string>> _listeGroupes;

    public void Init(ScheduleCompetitionGenericController cl, PhaseElimination phase)
    {
        _phase = phase;
        _cl = cl;
        UtilsUI.InitialiserBulleAidePhaseCompetition(bulle_aide_1, _phase);
    }

    public void Remplir()
    {
        button_conference.gameObject.SetActive(false);
        button_groupes.gameObject.SetActive(false);

        // Conference mode wins if brackets carry both conference and group ids. Passing 0 means
        // there is no preferred selection.
        if (_phase.ListeBrackets.Count(u => u.IdConference > 0) > 0)
            RemplirConferences(true, 0);
        else if (_phase.ListeBrackets.Count(u => u.IdGroupe > 0) > 0)
            RemplirGroupes(true, 0);
        else
            RemplirClassique(true);
    }

    public void RemplirBack(StateUserControl state)
    {
        try
        {
            // Keys must match those written by GetState. The restored ids are only preferences,
            // and the Initialiser methods decide the final id.
            var idConference = Convert.ToInt32(state.VariablesToRemember["_idConference"]);
            var idGroupe = Convert.ToInt32(state.VariablesToRemember["_idGroupe"]);
            button_conference.gameObject.SetActive(false);
            button_groupes.gameObject.SetActive(false);

            if (_phase.ListeBrackets.Count(u => u.IdConference>0) > 0)
                RemplirConferences(true, idConference);
            else if (_phase.ListeBrackets.Count(u => u.IdGroupe > 0) > 0)
                RemplirGroupes(true,idGroupe);
            else
                RemplirClassique(true);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();
        state.AddVariableToRemember("_idConference", _idConference);
        // These key names are read back by RemplirBack.
        state.AddVariableToRemember("_idGroupe", _idGroupe);
        return state;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }
    
    private void RemplirUC()
    {
        try
        {
            // Clears the previous bracket so repeated calls do not stack several
            // PlayoffsController instances.
            GameController.This.Prefabs.ClearChildren(grid_playoffs);
            _playoffsGui = Instantiate(GameController.This.Prefabs.Playoffs).GetComponent<PlayoffsController>();
            // Init receives the ids as they are now. The Initialiser methods call RemplirUC before
            // choosing the id, and UpdateAfterLoad later passes the final ids through
            // SetIdConference.
            _playoffsGui.Init(_cl, _phase, _idConference, _idGroupe);
            // The bracket is filled only once its layout has refreshed, through
            // _playoffsGui_Loaded. Dispose removes this listener.
            _playoffsGui.gridContent.LayoutRefreshed.AddListener(_playoffsGui_Loaded);
            _playoffsGui.transform.SetParent(grid_playoffs.transform, false);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void _playoffsGui_Loaded(ExtendedGrid grid)
    {
        UpdateAfterLoad();
    }

    private void RemplirClassique(bool init)
    {
        if (init)
            InitialiserClassique();
        // The reset happens after the UC is created, so the later UpdateAfterLoad shows the
        // bracket without a conference or group and with an empty title.
        _idConference = 0;
        _idGroupe = 0;
    }

    private void InitialiserClassique()
    {
        button_conference.gameObject.SetActive(false);
        RemplirUC();
    }

    private void UpdateAfterLoad()
    {
        try
        {
            using (new WaitCursor())
            {
                _playoffsGui.SetIdConference(_idConference, _idGroupe);
                _playoffsGui.Remplir();

                // The title follows the mode: the conference name first, else the group name, both
                // uppercased, else cleared.
                if (_idConference > 0)
                {
                    textBlock1.SetText(CompetitionsClubs_SVC.RechercherConferenceParId(_idConference).Nom.ToUpper(),
                        true, true);
                }
                else if (_idGroupe > 0)
                {
                    textBlock1.SetText(Phases_SVC.RechercherLeNomDuGroupe(_idGroupe, _phase).ToUpper(),
                        true, true);
                }
                else
                    textBlock1.Text = string.Empty;
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #region Conferences
    private void RemplirConferences(bool init, int id_conference_selectionnee)
    {
        try
        {
            button_conference.gameObject.SetActive(true);
            if (init)
                InitialiserConferences(id_conference_selectionnee);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void InitialiserConferences(int id_conference_selectionnee)
    {
        try
        {
            button_conference.gameObject.SetActive(true);
            _listeGroupes = new List<Tuple<int, string>>();
            var annee = LibSVC.Calculs.GetAnneeDebut();
            int sel = 0;
            var confs = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_cl._competition.Id);
            List<ConferenceChampionnat> allconfs = new List<ConferenceChampionnat>();
            for (int i = 0; i < confs.Count; i++)
            {
                // A conference is offered only if it has playoffs and at least one playoff match
                // for this phase in the current starting year.
                if (confs[i].HasPlayoffs && Calendrier_SVC.RechercherCountMatchsPlayoffs(_cl._competition.Id, _phase.Id, annee, confs[i].Id) > 0)
                {
                    _listeGroupes.Add(new Tuple<int, string>(confs[i].Id, confs[i].Nom));
                    // sel keeps the first offered conference as the default. It stays 0 when none
                    // qualifies.
                    if (sel == 0) sel = confs[i].Id;
                    allconfs.Add(confs[i]);
                }
            }
            RemplirUC();
            int conf = 0;
            // Selection order is the requested conference if it still exists, then the player's
            // team conference if it belongs to this competition and is offered, then sel. For
            // example, with a request of 0 and the team in offered conference 7, the result is 7.
            // With the team in a conference without playoff matches, the result is sel.
            if (id_conference_selectionnee > 0 && CompetitionsClubs_SVC.RechercherConferenceParId(id_conference_selectionnee) != null)
            {
                _idConference = id_conference_selectionnee;
            }
            else if (Partie_Memoire.Equipe_id > 0 && (conf = CompetitionsClubs_SVC.RechercherConferenceIdDepuisEquipeId(Partie_Memoire.Equipe_id)) > 0)
            {
                ConferenceChampionnat conference = CompetitionsClubs_SVC.RechercherConferenceParId(conf);
                if (conference != null && conference.IdCompetition == _cl._competition.Id && allconfs.Count(u => u.Id == conference.Id) > 0)
                    _idConference = conference.Id;
                else
                    _idConference = sel;
            }
            else
            {
                _idConference = sel;
            }

            List<ComboBox.OptionData> optionElements = new List<ComboBox.OptionData>();
            button_conference.ClearItems();
            for (int i = 0; i < _listeGroupes.Count; i++)
            {
                optionElements.Add(new ComboBox.OptionData(_listeGroupes[i].Item2, null, i)
                {
                    isSelected = _listeGroupes[i].Item1 == _idConference
                });
            }
            button_conference.AddItems(optionElements);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void button_conference_SelectionChanged(ComboBox comboBox, ComboBox.OptionData item)
    {
        try
        {
            if (button_conference.SelectedIndex > -1)
            {
                // SelectedIndex is a position in _listeGroupes, matching the i given to each
                // OptionData. -1 means nothing is selected and is ignored.
                _idConference = _listeGroupes[button_conference.SelectedIndex].Item1;
                UpdateAfterLoad();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion

    #region Groupes
    private void RemplirGroupes(bool init,int groupe)
    {
        try
        {
            button_groupes.gameObject.SetActive(true);
            if (init)
                InitialiserGroupes(groupe);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// There is no local catch here: exceptions propagate to RemplirGroupes, which logs them.
    /// </summary>
    private void InitialiserGroupes(int groupe)
    {
        button_groupes.gameObject.SetActive(true);
        _listeGroupes = new List<Tuple<int, string>>();
        var annee = LibSVC.Calculs.GetAnneeDebut();

        List<PlayoffsCorrespondance> playoffs = Calendrier_SVC.RechercherMatchsPlayoffsTriesParTour(_phase.IdCompetition, _phase.Id, annee);
        // Groups the playoff matches by group number in ascending order, which sets the combo
        // order. The matches within each group are not used further here.
        var groupeTour = playoffs
                .OrderBy(u => u.Groupe).GroupBy(u => u.Groupe).Select(u => new
                {
                    Groupe = u.Key,
                    Value = u.ToList()
                })
                .ToList();

        // Never changed below, so the fallback group id is 0.
        int id_groupe_selectionne = 0;
        for (int i = 0; i < groupeTour.Count; i++)
        {
            _listeGroupes.Add(new Tuple<int, string>(groupeTour[i].Groupe,Phases_SVC.RechercherLeNomDuGroupe(groupeTour[i].Groupe,_phase)));
        }
        RemplirUC();

        // Loads the full matches to learn each one's group and teams.
        var matchs = Calendrier_SVC.RechercherMatchsParId(playoffs.Select(u => u.IdMatch).ToList());
        // Selection order is the requested group if one of its matches exists, then the group of
        // the first match involving the player's team, then 0. For example, with a request of 0
        // and the team playing in group 2, the result is 2.
        if (groupe > 0 && matchs.Where(u => u.Groupe == groupe).Count() > 0)
        {
            _idGroupe = groupe;
        }
        else if (Partie_Memoire.Equipe_id > 0)
        {
            if (matchs.Count(u => u.EquipeHome == Partie_Memoire.Equipe_id || u.EquipeAway == Partie_Memoire.Equipe_id) > 0)
                _idGroupe = matchs.Where(u => u.EquipeHome == Partie_Memoire.Equipe_id || u.EquipeAway == Partie_Memoire.Equipe_id).FirstOrDefault().Groupe;
            else
                _idGroupe = id_groupe_selectionne;
        }
        else
        {
            _idGroupe = id_groupe_selectionne;
        }
        
        button_groupes.ClearItems();
        List<ComboBox.OptionData> optionElements = new List<ComboBox.OptionData>();
        for (int i = 0; i < _listeGroupes.Count; i++)
        {
            optionElements.Add(new ComboBox.OptionData(_listeGroupes[i].Item2, null, i)
            {
                isSelected = _listeGroupes[i].Item1 == _idGroupe
            });
        }
        button_groupes.AddItems(optionElements);
    }

    public void button_groupes_SelectionChanged(ComboBox comboBox, ComboBox.OptionData item)
    {
        try
        {
            if (button_groupes.SelectedIndex > -1)
            {
                // Uses the same index-to-list mapping as the conference combo.
                _idGroupe = _listeGroupes[button_groupes.SelectedIndex].Item1;
                UpdateAfterLoad();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public void Dispose()
    {
        if (_playoffsGui != null)
        {
            // Removes the runtime listeners on this grid's LayoutRefreshed, including
            // _playoffsGui_Loaded, so a disposed page no longer reacts to layout refreshes.
            _playoffsGui.gridContent.LayoutRefreshed.RemoveAllListeners();
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
