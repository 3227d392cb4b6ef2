/*
 * Shows the match schedule of one competition phase as a grid with one row per match. The view
 * moves between rounds or days with two arrow buttons and can be filtered by group or conference
 * through a combo box. Init stores the parent controller and the phase, then runs the initializers
 * for that phase kind to set the journee range and its starting value. Remplir clears the grid and
 * hands off to a per-phase fill method, which queries the calendar services and calls
 * AjouterUnMatch for each match. The fill method returns a count that decides between showing the
 * list and showing a no-data message. The shared fields journee, groupe_choisi, id_conference_sr
 * and _dateDuDernierMatch drive the queries and the date headers, and GetState and RemplirBack
 * save and restore the day, the group and the scroll position.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UIElements;
using TMPro;
using LibMETIER.Calendrier;
using LibMEMOIRE.Options;
using LibSVC.Equipes;
using LibLOCA;
using LibBDD;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibSVC.Competitions.Phases;
using LibSVC.Competitions.Phases.PhasesClassements;
using LibMETIER.Matchs;
using LibMETIER.Equipes;
using LibMETIER.Competitions.Phases;
using LibSVC.Calendriers;
using LibMETIER.Competitions.Clubs;
using LibSVC.Competitions.Clubs;
using LibSVC;
using LibMETIER.IHM;
using System.IO;

/// <summary>
/// Acts as a page through IPageBPM: the members at the end report that it can stay displayed and be
/// removed. GetState and RemplirBack give the host a save-and-restore round trip.
/// </summary>
public class ScheduleCompetitionController : MonoBehaviour, IPageBPM
{
    public ExtendedButton ellipse_gauche;
    public ExtendedButton ellipse_droite;
    public ExtendedButton bulle_aide_1;
    public ExtendedTextController textBlock1;
    public ExtendedTextController textBlock_erreur;
    public GameObject grid_contenu;
    public ScrollRect scrollviewer_matchs;
    public ComboBox bouton_choix_groupe;
    public Assets.Scripts.UIElements.ExtendedGrid liste_matchs_sr;

    /// <summary>
    /// -2 marks that no conference has been chosen yet. InitialiserPhaseSR_NCAA picks a default
    /// conference only while the value is still -2, so a choice made earlier on this instance
    /// survives a second initialisation.
    /// </summary>
    private int id_conference_sr = -2;
    /// <summary>
    /// Reference date for the schedule. For the NBA regular season it becomes the first match's
    /// date and journee is a day offset from it. For other phases it stays the game's current date
    /// and is used to find the current round.
    /// </summary>
    private DateTime date;
    /// <summary>
    /// Date of the last date header written into the grid. AjouterUnMatch writes a new header only
    /// when a match's date differs from it, and ResetDates pushes it far into the past before each
    /// fill.
    /// </summary>
    private DateTime _dateDuDernierMatch;
    /// <summary>
    /// Navigation bounds for journee. Each arrow button is enabled only while journee can still
    /// move in its direction without crossing them, and each phase initializer sets its own pair.
    /// </summary>
    private int journee_min;
    private int journee_max;
    /// <summary>
    /// Current round, or for the NBA regular season the number of days after the first match. Every
    /// fill method reads it to choose which matches to load.
    /// </summary>
    private int journee;
    /// <summary>
    /// Selected group in pool phases. The value 200 means no group filter, both when the 'all'
    /// entry is selected in the combo and when the matches carry no group at all.
    /// </summary>
    private byte groupe_choisi;
    /// <summary>
    /// Conferences of the championship. Only InitialiserPhaseSR_NCAA loads this list, and only
    /// RemplirPhaseSR_NCAA reads it, to find the name of the shown conference.
    /// </summary>
    private List<ConferenceChampionnat> listeConf;
    /// <summary>
    /// Logo size, re-read from the shared style resources at the start of each Remplir and applied
    /// to both the width and the height of every logo.
    /// </summary>
    private float _taille_logo_max;
    /// <summary>
    /// Parent controller. The fill methods query by its _competition.Id, while the NBA, pool and
    /// classic initializers use _phase.IdCompetition instead.
    /// </summary>
    private ScheduleCompetitionGenericController _cl;
    private PhaseClassement _phase;
    private MarginTypes ecartControlSmallMargin;

    /// <summary>
    /// Must run before Remplir, since every fill method reads _phase and _cl. Init only prepares
    /// state; the grid is filled by a later Remplir or RemplirBack call. groupe_choisi starts at
    /// 200 (no filter) and date at the game's current date, and the phase initializer may then
    /// replace them. Any exception is logged and swallowed, so the fields assigned before it keep
    /// their values.
    /// </summary>
    public void Init(ScheduleCompetitionGenericController cl, PhaseClassement phase)
    {
        try
        {
            _cl = cl;
            _phase = phase;
            date = Partie_Memoire.DateActuelle;
            groupe_choisi = 200;
            ecartControlSmallMargin = MarginTypes.MarginEcartControlsSmall;
            UtilsUI.InitialiserBulleAidePhaseCompetition(bulle_aide_1, _phase);

            DisposerLesElementsSelonLaResolution();
            InitialiserLaPhase();
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }

    }
    public bool CanStillBeDisplayed()
    {
        return true;
    }
    /// <summary>
    /// The two blocks run independently. A regular-season phase first runs its own initializer and
    /// then also the branch for its TypeClassement, which can overwrite the journee_min,
    /// journee_max and journee set by the first block. Remplir instead uses a single else-if chain
    /// in which the regular-season types take priority. A TypeClassement outside 0 to 2 leaves the
    /// range as the earlier code set it.
    /// </summary>
    private void InitialiserLaPhase()
    {
        try
        {
            #region SPECIFIQUE A LA PHASE
            if (_phase is PhaseSaisonReguliereNBA)
            {
                InitialiserPhaseSR_NBA();
            }
            else if (_phase is PhaseSaisonReguliereNCAA)
            {
                InitialiserPhaseSR_NCAA();
            }
            #endregion
            #region DEPEND DU TYPE DE CLASSEMENT
            if (_phase.TypeClassement == 1)
            {
                InitialiserPhasePoules();
            }
            else if (_phase.TypeClassement == 0)
            {
                InitialiserPhaseClassique();
            }
            else if (_phase.TypeClassement == 2)
            {
                InitialiserPhaseConferences();
            }
            #endregion
            // Runs last so that the arrow buttons match the final journee range.
            GriserLesBoutons();
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }
    #region SR
    /// <summary>
    /// Turns the NBA schedule into a range indexed by day. Day 0 is the first match's date, and
    /// journee_max is the span to the last match rounded up; for example, a last match 170.5 days
    /// after the first gives Ceiling(170.5) = 171. The starting day is the number of whole days
    /// elapsed since the first match, clamped to that span, and it is 0 before the season begins.
    /// </summary>
    private void InitialiserPhaseSR_NBA()
    {
        // Les variables qui sont valables peu importe le type de phase
        journee_min = 0;
        // Fallback span, kept when the competition has no match at all.
        journee_max = 172;

        List<CalendrierMatch> ListeMatchs = Calendrier_SVC.RechercherMatchParChampionnat(_phase.IdCompetition);
        // Both ends come from the same list, so cm_last is null only when the list is empty. In
        // that case date falls back to the current game date.
        CalendrierMatch cm_first = ListeMatchs.OrderBy(u => u.DateDuMatch).FirstOrDefault();
        CalendrierMatch cm_last = ListeMatchs.OrderByDescending(u => u.DateDuMatch).FirstOrDefault();

        if (cm_first != null)
        {
            date = cm_first.DateDuMatch;

            if (cm_last != null)
            {
                journee_max = Convert.ToInt32(Math.Ceiling((cm_last.DateDuMatch - cm_first.DateDuMatch).TotalDays));
            }
        }
        else
        {
            date = Partie_Memoire.DateActuelle;
        }

        // Example: a current date 30.7 days after the first match gives ts.Days = 30, because
        // whole days are truncated. A current date 200 days after it, with journee_max at 171, is
        // clamped to 171.
        if (Partie_Memoire.DateActuelle > date)
        {
            TimeSpan ts = Partie_Memoire.DateActuelle - date;
            journee = ts.Days;

            if (journee > journee_max)
            {
                journee = journee_max;
            }
        }
        else
        {
            journee = 0;
        }
        //Affichage des infos de la grille
        liste_matchs_sr.Columns[0].CustomWidth = 0;
    }
    #endregion

    /// <summary>
    /// Example: with journee_min 1, journee_max 38 and journee 1, the left arrow is disabled and
    /// the right arrow enabled. At journee 38 it is the reverse, and when the minimum equals the
    /// maximum both arrows are disabled.
    /// </summary>
    private void GriserLesBoutons()
    {
        #region BOUTON GAUCHE
        if (journee > journee_min)
        {
            ellipse_gauche.IsEnabled = true;
        }
        else
        {
            ellipse_gauche.IsEnabled = false;
        }
        #endregion
        #region BOUTON DROIT
        if (journee < journee_max)
        {
            ellipse_droite.IsEnabled = true;
        }
        else
        {
            ellipse_droite.IsEnabled = false;
        }
        #endregion
    }
    /// <summary>
    /// The header text is the localized round label, a space, then the current value of the journee
    /// field.
    /// </summary>
    private void AfficherJournee(int nb_journee, string nomGroupe)
    {
        this.textBlock1.Text = Localisation.GetStringFromResources("CALENDRIER_LIGUE_JOURNEE") + " " + journee;
    }
    private void DisposerLesElementsSelonLaResolution()
    {
        try
        {

        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }
    #region STATE
    /// <summary>
    /// Restores a state produced by GetState, so the three keys must match the ones written there.
    /// The combo selection is restored first, because pool fills can re-read the group from the
    /// combo's selected index. The grid is refilled next, and the scroll position is applied last,
    /// since refilling replaces the grid's content. _phase must already be set by Init, because
    /// UpdateBoutonGroupeChoisi reads its starting group number.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            journee = Convert.ToInt32(state.VariablesToRemember["journee"]);
            groupe_choisi = Convert.ToByte(state.VariablesToRemember["groupe_choisi"]);
            float scroll_position_verticale = Convert.ToSingle(state.VariablesToRemember["scrollviewer_matchs"]);

            UpdateBoutonGroupeChoisi(groupe_choisi);

            Remplir();
            scrollviewer_matchs.verticalNormalizedPosition = scroll_position_verticale;
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();

        state.AddVariableToRemember("journee", journee);
        state.AddVariableToRemember("groupe_choisi", groupe_choisi);
        // The scrollbar value saved here is later restored through verticalNormalizedPosition.
        // Both use the scroll view's normalized 0 to 1 range.
        state.AddVariableToRemember("scrollviewer_matchs", scrollviewer_matchs.verticalScrollbar.value);

        return state;
    }
    #endregion
    #region POULES
    /// <summary>
    /// Loads the matches of the current round and phase. If none carries a group number above 0,
    /// the group combo is hidden and the filter forced to 200. Otherwise groupe_choisi is
    /// recomputed from the combo's selected index, which replaces any value set elsewhere. Returns
    /// the number of matches shown, or 0 if an exception reaches the catch before the count is
    /// taken.
    /// </summary>
    public int RemplirPoules()
    {
        int nb_data = 0;
        try
        {
            ResetDates();
            List<CalendrierMatch> ListeMatchs = Calendrier_SVC.RechercherMatchParChampionnat(_cl._competition.Id, journee, _phase.Id);

            if (ListeMatchs.Count(u => u.Groupe > 0) == 0)
            {
                // Pas de groupe
                groupe_choisi = 200;
                bouton_choix_groupe.gameObject.SetActive(false);
            }
            else
            {
                UpdateVariableGroupeChoisi();
                bouton_choix_groupe.gameObject.SetActive(true);
            }
            if (groupe_choisi != 200)
            {
                // Keeps only the chosen group, so nb_data below counts just these matches.
                ListeMatchs = ListeMatchs.Where(u => u.Groupe == groupe_choisi).ToList();

                // Grouping by date and then ordering the groups lays the matches out in date
                // order, while keeping the service's order within each date. Example: [d2 A, d1 B,
                // d2 C] becomes d1 B, d2 A, d2 C, so AjouterUnMatch writes each date header once.
                var grps = (from u in ListeMatchs
                            group u by new { u.DateDuMatch } into grp
                            select new { Infos = grp.Key, Liste = grp.ToList() }).OrderBy(u => u.Infos.DateDuMatch).ToList();

                for (int i = 0; i < grps.Count; i++)
                {
                    for (int j = 0; j < grps[i].Liste.Count; j++)
                    {
                        AjouterUnMatch(grps[i].Liste[j]);
                    }
                }
                nb_data = ListeMatchs.Count;

                // Affichage de la journée
                string nomGroupe = Phases_SVC.RechercherLeNomDuGroupe(groupe_choisi, _phase);
                AfficherJournee(journee, nomGroupe);
            }
            else
            {
                // Same date-ordered layout with no group filter, so the matches of every group in
                // the round are listed together.
                var grps = (from u in ListeMatchs
                            group u by new { u.DateDuMatch } into grp
                            select new { Infos = grp.Key, Liste = grp.ToList() }).OrderBy(u => u.Infos.DateDuMatch).ToList();

                for (int i = 0; i < grps.Count; i++)
                {
                    for (int j = 0; j < grps[i].Liste.Count; j++)
                    {
                        AjouterUnMatch(grps[i].Liste[j]);
                    }
                }
                nb_data = ListeMatchs.Count;

                // Affichage de la journée
                AfficherJournee(journee, String.Empty);
            }
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
        return nb_data;
    }
    /// <summary>
    /// Builds the group combo: an 'all' entry at index 0 with tag 0, followed by one entry per
    /// group tagged 1 to NombreGroupes. The entry names come from group numbers starting at
    /// NumeroDepartGroupes. Example: NumeroDepartGroupes 1 and NombreGroupes 3 give the entries
    /// all, group 1, group 2 and group 3 at indices 0 to 3. UpdateVariableGroupeChoisi maps index k
    /// above 0 back to k - 1 + 1 = k.
    /// </summary>
    private void InitialiserPhasePoules()
    {
        try
        {
            string[] liste_groupes = new string[_phase.NombreGroupes + 1];
            liste_groupes[0] = Localisation.GetStringFromResources("SCOUT_TOUS");
            List<ComboBox.OptionData> datas = new List<ComboBox.OptionData>();

            bouton_choix_groupe.ClearItems();

            datas.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("SCOUT_TOUS"), tag: 0) { isSelected = true });
            int i = _phase.NumeroDepartGroupes;
            for (int j = i; j < i + _phase.NombreGroupes; j++)
            {
                string n_groupe = Phases_SVC.RechercherLeNomDuGroupe(j, _phase);
                liste_groupes[j - i + 1] = n_groupe;
                datas.Add(new ComboBox.OptionData(n_groupe, tag: j - i + 1));
            }

            bouton_choix_groupe.AddItems(datas);

            // Rounds count from 1 here. The current round is first clamped to journee_max and then
            // 0 is raised to 1, so even a phase that reports 0 rounds starts on round 1.
            journee_min = 1;
            journee_max = _phase.RechercherLeNombreDeJourneesTotalesDansLaPhase();
            journee = Calendrier_SVC.RechercherJourneeActuelleDUnChampionnat(_phase.IdCompetition, date, _phase.Id);
            if (journee > journee_max)
            {
                journee = journee_max;
            }
            if (journee == 0)
                journee = 1;
            // Starts with no filter, matching the 'all' entry selected above.
            groupe_choisi = 200;
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }

    }
    #endregion
    #region CLASSIQUE
    /// <summary>
    /// Classic tables have no groups, so the combo is hidden. The round's matches are drawn in date
    /// order, as in RemplirPoules, and their count is returned.
    /// </summary>
    public int RemplirClassique()
    {
        int nb_data = 0;
        try
        {
            ResetDates();
            bouton_choix_groupe.gameObject.SetActive(false);
            List<CalendrierMatch> ListeMatchs = Calendrier_SVC.RechercherMatchParChampionnat(_cl._competition.Id, journee, _phase.Id);
            var grps = (from u in ListeMatchs
                        group u by new { u.DateDuMatch } into grp
                        select new { Infos = grp.Key, Liste = grp.ToList() }).OrderBy(u => u.Infos.DateDuMatch).ToList();

            for (int i = 0; i < grps.Count; i++)
            {
                for (int j = 0; j < grps[i].Liste.Count; j++)
                {
                    AjouterUnMatch(grps[i].Liste[j]);
                }
            }
            nb_data = ListeMatchs.Count;

            // Affichage de la journée
            AfficherJournee(journee, String.Empty);
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
        return nb_data;
    }
    #endregion
    #region SR_NBA
    /// <summary>
    /// Shows a single calendar day: date plus journee days. Example: journee 30 shows the matches
    /// dated 30 days after the first match. Per-match date headers are turned off because the
    /// header text already shows the day, as the day number followed by the culture's year-month
    /// pattern.
    /// </summary>
    public int RemplirPhaseSR_NBA()
    {
        int nb_data = 0;
        try
        {
            DateTime date_des_matchs = date.AddDays(journee);
            ResetDates();

            bouton_choix_groupe.gameObject.SetActive(false);

            // The query is by date, not by round, so here journee is only a day offset.
            List<CalendrierMatch> ListeMatchs = Calendrier_SVC.RechercherMatchParChampionnatDate(_cl._competition.Id, date_des_matchs);

            for (int i = 0; i < ListeMatchs.Count; i++)
            {
                AjouterUnMatch(ListeMatchs[i], false);
            }
            nb_data = ListeMatchs.Count;

            // Affichage de la journée
            textBlock1.Text = date_des_matchs.Day + " " + date_des_matchs.ToString("y", Localisation.CurrentCulture);
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
        return nb_data;
    }
    #endregion
    #region SR_NCAA
    /// <summary>
    /// Shows one round of the conference selected in id_conference_sr. Score links are clickable
    /// only when the player's team plays in this championship and belongs to the shown conference.
    /// For any other conference my_group stays false and AjouterUnMatch disables the links. Needs
    /// listeConf from InitialiserPhaseSR_NCAA; the conference name is the upper-cased name of the
    /// matching entry, or empty if no entry matches.
    /// </summary>
    public int RemplirPhaseSR_NCAA()
    {
        int nb_data = 0;
        try
        {
            DateTime date_des_matchs = date.AddDays(journee);
            ResetDates();

            bouton_choix_groupe.gameObject.SetActive(true);

            bool my_group = false;
            if (EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(Partie_Memoire.Equipe_id) == _cl._competition.Id)
            {
                my_group = (CompetitionsClubs_SVC.RechercherConferenceIdDepuisEquipeId(Partie_Memoire.Equipe_id) == id_conference_sr);
            }

            List<int> ListeEquipesIDs = CompetitionsClubs_SVC.getEquipesByConferences(id_conference_sr, _cl._competition.Id);
            string conference_nom = string.Empty;
            for (int i = 0; i < listeConf.Count; i++)
            {
                if (listeConf[i].Id == id_conference_sr)
                    conference_nom = listeConf[i].Nom.ToUpperInvariant();
            }

            int nb_equipes = ListeEquipesIDs.Count;

            // Keeps the query inside the range even when journee came from a saved state.
            if (journee > journee_max)
                journee = journee_max;

            List<CalendrierMatch> ListeMatchs = Ncaa_SVC.RechercherMatchNCAASR(journee, Calculs.GetAnneeDebut(), _phase.Id, id_conference_sr);
            for (int i = 0; i < ListeMatchs.Count; i++)
            {
                AjouterUnMatch(ListeMatchs[i], true, my_group);
            }
            nb_data = ListeMatchs.Count;

            // Affichage de la journée
            AfficherJournee(journee, conference_nom);
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
        return nb_data;
    }
    /// <summary>
    /// Uses the same 1-based clamping as the pool initializer: a value above journee_max becomes
    /// journee_max, then 0 becomes 1. Example: round 0 before kickoff shows round 1, and round 40
    /// with 38 rounds shows round 38.
    /// </summary>
    private void InitialiserPhaseClassique()
    {
        journee_min = 1;
        journee_max = _phase.RechercherLeNombreDeJourneesTotalesDansLaPhase();
        journee = Calendrier_SVC.RechercherJourneeActuelleDUnChampionnat(_phase.IdCompetition, date, _phase.Id);
        if (journee > journee_max)
        {
            journee = journee_max;
        }
        if (journee == 0)
            journee = 1;
    }
    #endregion
    #region CONFERENCES
    /// <summary>
    /// Adds no rows and returns 0, so Remplir shows the no-data message for ranking type 2.
    /// </summary>
    private int RemplirConferences()
    {
        int nb_data = 0;
        try
        {
            ResetDates();
            AfficherJournee(journee, String.Empty);
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
        return nb_data;
    }
    private void InitialiserPhaseConferences()
    {

    }
    #endregion
    #region INITIALISATIONS
    /// <summary>
    /// Fills the combo with the championship's conferences, using each conference id as the tag,
    /// and preselects id_conference_sr. A default is chosen only while the value is still -2. It is
    /// the player's conference when the player's team (id above 0, checked first so no lookup
    /// happens otherwise) plays in this championship, and otherwise the first conference, which
    /// needs a non-empty list. The round range comes from the championship's current and maximum
    /// rounds for the year returned by Calculs.GetAnneeDebut, clamped as in the classic phases.
    /// </summary>
    private void InitialiserPhaseSR_NCAA()
    {
        // Les variables qui sont valables peu importe le type de phase
        date = Partie_Memoire.DateActuelle;
        #region CLASSEMENT PAR CONF
        bouton_choix_groupe.ClearItems();

        listeConf = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_cl._competition.Id);
        if (id_conference_sr > -2)
        {

        }
        else
        {
            if ((Partie_Memoire.Equipe_id > 0) && (EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).ChampionnatId == _cl._competition.Id))
            {
                id_conference_sr = CompetitionsClubs_SVC.RechercherConferenceIdDepuisEquipeId(Partie_Memoire.Equipe_id);
            }
            else
            {
                id_conference_sr = listeConf[0].Id;
            }
        }
        List<ComboBox.OptionData> datas = new List<ComboBox.OptionData>();
        for (int i = 0; i < listeConf.Count; i++)
        {
            datas.Add(new ComboBox.OptionData(listeConf[i].Nom, tag: listeConf[i].Id) { isSelected = (listeConf[i].Id == id_conference_sr) });
        }
        bouton_choix_groupe.AddItems(datas);
        #endregion

        short annee = Calculs.GetAnneeDebut();

        List<int> ListeEquipesIDs = CompetitionsClubs_SVC.getEquipesByConferences(id_conference_sr, _cl._competition.Id);
        int journee_actuelle = Calendrier_SVC.RechercherJourneeActuelleDUnChampionnat(_cl._competition.Id, Partie_Memoire.DateActuelle, _phase.Id);
        journee = journee_actuelle;
        journee_max = Calendrier_SVC.RechercherJourneeMaxDUnChampionnat(_cl._competition.Id, _phase.Id, annee);

        if (journee > journee_max)
        {
            journee = journee_max;
        }
        if (journee == 0)
            journee = 1;
    }
    #endregion
    #region VERIFICATIONS

    /// <summary>
    /// Central refresh, called by the navigation handlers, the combo handlers, the resize hook and
    /// RemplirBack. It empties the grid and then picks a fill method: the regular-season types
    /// first, then TypeClassement 1, 0 and 2. Any other value adds nothing and counts 0. The
    /// returned match count decides between the list and the no-data message.
    /// </summary>
    public void Remplir()
    {
        try
        {
            _taille_logo_max = GameController.This.StylesResources.HauteurMaxLogos;

            #region NETTOYER
            // GameObject.Destroy is deferred to the end of the frame, so destroying children while
            // iterating the transform skips none of them. The old objects still exist until the
            // frame ends.
            foreach (Transform child in liste_matchs_sr.transform)
            {
                GameController.This.Prefabs.FindAndDestroyPooledObjects(child.gameObject);
                GameObject.Destroy(child.gameObject);
            }
            // Clearing the row definitions restarts row numbering, so the row indices computed in
            // AjouterUnMatch begin again from the first row.
            liste_matchs_sr.Rows.Clear();
            #endregion
            #region FORMATTER
            int nb_data = 0;
            if (_phase is PhaseSaisonReguliereNBA)
            {
                nb_data = RemplirPhaseSR_NBA();
            }
            else if (_phase is PhaseSaisonReguliereNCAA)
            {
                nb_data = RemplirPhaseSR_NCAA();
            }
            else if (_phase.TypeClassement == 1)
            {
                nb_data = RemplirPoules();
            }
            else if (_phase.TypeClassement == 0)
            {
                nb_data = RemplirClassique();
            }
            else if (_phase.TypeClassement == 2)
            {
                nb_data = RemplirConferences();
            }
            #endregion
            VerifierLeNombreDeDonnees(nb_data);
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// Called at the start of every fill, so a header date left over from the previous fill cannot
    /// suppress the first header of the new one.
    /// </summary>
    private void ResetDates()
    {
        _dateDuDernierMatch = DateTime.Now.AddDays(-2500);
    }
    /// <summary>
    /// Adds one grid row for a match and places its parts by column. With TYPE_AFFICHAGE_MATCHS 0
    /// the columns are date 0, home logo 1, home name 2, score 3, away name 4 and away logo 5. With
    /// 1 the home and away sides swap (home logo 5, home name 4, away name 2, away logo 1), while
    /// the date and score stay in place. Each logo has its own try, so a failing logo still lets
    /// the names and score be added; any other exception drops the rest of the row.
    /// </summary>
    private void AjouterUnMatch(CalendrierMatch cm, bool displayDateGame = true, bool canClickOnStats = true)
    {
        try
        {
            Equipe dom = Equipes_SVC.RechercherEquipeParId(cm.EquipeHome);
            Equipe ext = Equipes_SVC.RechercherEquipeParId(cm.EquipeAway);

            #region FONCTIONNEMENT GLOBAL
            //En fait le but est d'ajouter dans la global liste une Row et ensuite dans cette row mettre tous les éléments graphiques des matchs
            //L'affichage =>  date
            //                nom de l'équipe | logo dom - logo Ext | nom de l'équipe
            //                     résultat
            //                     lien sur le bouton pour aller directement au feuille de match / résumé de match / radio de match

            //Ajouter une rangée pour le match mais comme l'index commence à 1 , ca prend en compte le titre de la ligne
            liste_matchs_sr.Rows.Add(new Assets.Scripts.UIElements.DefinitionGridRow(SizeTypes.Auto));

            // Index of the row just added; every element of this match uses it as its row.
            int numeroLigneUI = liste_matchs_sr.Rows.Count - 1;
            #endregion

            #region BACKGROUND (une seule fois)

            GameObject rectangleBackground = GameController.This.Prefabs.GetRectangleBack(numeroLigneUI, 7);
            rectangleBackground.transform.SetParent(liste_matchs_sr.transform, false);

            #endregion
            #region DATE (une seule fois)
            // A header is written only when the date changes from the previous match's date.
            // Because the pool and classic fills pass matches in date order, each date gets one
            // header, placed in column 0 of that date's first match row.
            if ((_dateDuDernierMatch != cm.DateDuMatch) && (displayDateGame == true))
            {
                GameObject textDateMatch = GameController.This.Prefabs.GetDefaultTextblock(cm.DateDuMatch.ToString("D", Localisation.CurrentCulture), TextAlignmentOptions.MidlineLeft);
                textDateMatch.name = "date_game_" + numeroLigneUI;
                Assets.Scripts.UIElements.GridElement tmp = textDateMatch.GetComponent<Assets.Scripts.UIElements.GridElement>();
                tmp.margin = ecartControlSmallMargin;
                tmp.row = numeroLigneUI;
                tmp.column = 0;
                textDateMatch.transform.SetParent(liste_matchs_sr.transform, false);
                _dateDuDernierMatch = cm.DateDuMatch;
            }

            #endregion

            #region IMAGES (logos)
            // A logo is added only if its file exists on disk. Otherwise the logo cell stays empty
            // and the rest of the row is still built.
            if (File.Exists(Equipes_SVC.GetLinkLogo(cm.EquipeHome)))
            {
                try
                {
                    GameObject logo_dom_element = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage);
                    ExtendedImageController logo_dom_extended = logo_dom_element.GetComponent<ExtendedImageController>();
                    logo_dom_extended.SetupTeam(dom, false, true);
                    logo_dom_extended.WantedHeight = _taille_logo_max;
                    logo_dom_extended.WantedWidth = _taille_logo_max;
                    logo_dom_extended.SetPath(LibSVC.Equipes.Equipes_SVC.GetLinkLogo(dom));
                    logo_dom_element.name = "image_dom" + numeroLigneUI;
                    Assets.Scripts.UIElements.GridElement tmp_dom = logo_dom_element.GetComponent<Assets.Scripts.UIElements.GridElement>();
                    tmp_dom.margin = ecartControlSmallMargin;
                    tmp_dom.row = numeroLigneUI;
                    tmp_dom.WantedHeight = _taille_logo_max;
                    tmp_dom.WantedWidth = _taille_logo_max;

                    switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                    {
                        case 0:
                            tmp_dom.column = 1;
                            break;

                        case 1:
                            tmp_dom.column = 5;
                            break;

                    }
                    // Top-left anchors and pivot with a zero position. Parenting with
                    // worldPositionStays false keeps these local values, so setting them before
                    // SetParent here and after it for the away logo gives the same result.
                    RectTransform rect = logo_dom_element.transform as RectTransform;
                    rect.anchorMax = new Vector2(0f, 1f);
                    rect.anchorMin = new Vector2(0f, 1f);
                    rect.pivot = new Vector2(0f, 1f);
                    rect.localPosition = new Vector2(0f, 0f);
                    rect.anchoredPosition = new Vector2(0f, 0f);

                    logo_dom_element.transform.SetParent(liste_matchs_sr.transform, false);
                }
                catch (Exception e)
                {
                    LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                }
            }

            if (File.Exists(Equipes_SVC.GetLinkLogo(cm.EquipeAway)))
            {
                try
                {
                    GameObject logo_ext_element = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage);
                    ExtendedImageController logo_ext_extended = logo_ext_element.GetComponent<ExtendedImageController>();
                    logo_ext_extended.WantedHeight = _taille_logo_max;
                    logo_ext_extended.WantedWidth = _taille_logo_max;
                    logo_ext_extended.SetPath(LibSVC.Equipes.Equipes_SVC.GetLinkLogo(ext));
                    logo_ext_extended.SetupTeam(ext, false, true);
                    logo_ext_element.name = "image_ext" + numeroLigneUI;
                    Assets.Scripts.UIElements.GridElement tmp_ext = logo_ext_element.GetComponent<Assets.Scripts.UIElements.GridElement>();
                    tmp_ext.margin = ecartControlSmallMargin;
                    tmp_ext.row = numeroLigneUI;
                    tmp_ext.WantedHeight = _taille_logo_max;
                    tmp_ext.WantedWidth = _taille_logo_max;

                    switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                    {
                        case 0:
                            tmp_ext.column = 5;
                            break;

                        case 1:
                            tmp_ext.column = 1;
                            break;                    

                    }
                    logo_ext_element.transform.SetParent(liste_matchs_sr.transform, false);

                    RectTransform rect = logo_ext_element.transform as RectTransform;
                    rect.anchorMax = new Vector2(0f, 1f);
                    rect.anchorMin = new Vector2(0f, 1f);
                    rect.pivot = new Vector2(0f, 1f);
                    rect.localPosition = new Vector2(0f, 0f);
                    rect.anchoredPosition = new Vector2(0f, 0f);
                }
                catch (Exception e)
                {
                    LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                }
            }
            #endregion

            #region TEXTBLOCKS
            #region EQUIPE DOMICILE

            // Home team name as a hyperlink. The same builder is used below for the away team and
            // the score.
            List<AffichageDesHyperlinks> ListeTextesDom = new List<AffichageDesHyperlinks>();
            AffichageDesHyperlinks.AjouterUneEquipe("#name", dom, ref ListeTextesDom);
            GameObject textEquipe1 = AffichageDesHyperlinks.GetDefaulthyperlink(ListeTextesDom, TextAlignmentOptions.MidlineLeft);
            textEquipe1.name = "NameHome_" + numeroLigneUI;
            Assets.Scripts.UIElements.GridElement tmp_equipe_dom = textEquipe1.GetComponent<Assets.Scripts.UIElements.GridElement>();
            tmp_equipe_dom.margin = ecartControlSmallMargin;
            tmp_equipe_dom.row = numeroLigneUI;

            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                case 0:
                    tmp_equipe_dom.column = 2;
                    break;

                case 1:
                    tmp_equipe_dom.column = 4;
                    break;

            }

            textEquipe1.transform.SetParent(liste_matchs_sr.transform, false);

            #endregion
            #region EQUIPE VISITEUR

            List<AffichageDesHyperlinks> ListeTextesExt = new List<AffichageDesHyperlinks>();
            AffichageDesHyperlinks.AjouterUneEquipe("#name", ext, ref ListeTextesExt);
            GameObject textEquipe2 = AffichageDesHyperlinks.GetDefaulthyperlink(ListeTextesExt, TextAlignmentOptions.MidlineRight);
            textEquipe2.name = "NameAway_" + numeroLigneUI;
            Assets.Scripts.UIElements.GridElement tmp_equipe_rext = textEquipe2.GetComponent<Assets.Scripts.UIElements.GridElement>();
            tmp_equipe_rext.margin = ecartControlSmallMargin;
            tmp_equipe_rext.row = numeroLigneUI;

            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                case 0:
                    tmp_equipe_rext.column = 4;
                    break;

                case 1:
                    tmp_equipe_rext.column = 2;
                    break;
            }

            textEquipe2.transform.SetParent(liste_matchs_sr.transform, false);

            #endregion
            #region SCORE
            // rm can be null for a match with no stored result, and it is still passed to
            // AjouterUnScore and IsResultatCliquable.
            ResultatMatch rm = Calendrier_SVC.RechercherResultatCompletMatch(cm.IdMatch);
            string score = "0 - 0";
            if (rm != null)
            {
                score = rm.ScoreStr;
            }

            List<AffichageDesHyperlinks> ListeTextesRes = new List<AffichageDesHyperlinks>();
            AffichageDesHyperlinks.AjouterUnScore("#name", rm, ref ListeTextesRes);

            // The score link is active only when the result is clickable and the caller allows it.
            // The NCAA fill passes false for every conference other than the player's.
            ListeTextesRes[0].IsEnabled = HyperlinkActiveScoreConverter.IsResultatCliquable(rm) && canClickOnStats;

            GameObject textMatch = AffichageDesHyperlinks.GetDefaulthyperlink(ListeTextesRes, TextAlignmentOptions.Midline);
            textMatch.name = "score_" + numeroLigneUI;
            Assets.Scripts.UIElements.GridElement tmp_score = textMatch.GetComponent<Assets.Scripts.UIElements.GridElement>();
            tmp_score.margin = ecartControlSmallMargin;
            tmp_score.row = numeroLigneUI;
            // The score always sits in column 3, between the two team names, in both layouts.
            tmp_score.column = 3;
            textMatch.transform.SetParent(liste_matchs_sr.transform, false);
            #endregion
            #endregion
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// Example: 0 matches hides the scroll view and shows the localized no-data message. Any
    /// positive count shows the list and hides the message.
    /// </summary>
    private void VerifierLeNombreDeDonnees(int nb_matchs)
    {
        if (nb_matchs == 0)
        {
            scrollviewer_matchs.gameObject.SetActive(false);
            textBlock_erreur.gameObject.SetActive(true);
            textBlock_erreur.Text = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
        }
        else
        {
            scrollviewer_matchs.gameObject.SetActive(true);
            textBlock_erreur.gameObject.SetActive(false);
        }
    }
    #endregion
    /// <summary>
    /// Combo handler. For the NCAA regular season the item's tag is a conference id, and for other
    /// phases it is a group tag; either way the grid is then refilled. In pool phases with grouped
    /// matches, RemplirPoules recomputes groupe_choisi from the combo's selected index. A null item
    /// changes nothing.
    /// </summary>
    public void groupe_change(ComboBox comboBox, ComboBox.OptionData item)
    {
        try
        {
            if (item != null)
            {
                if (_phase is PhaseSaisonReguliereNCAA)
                {
                    id_conference_sr = Convert.ToByte(item.Tag);
                    Remplir();
                }
                else
                {
                    groupe_choisi = Convert.ToByte(item.Tag);
                    Remplir();
                }
            }
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }


    #region BOUTONS
    /// <summary>
    /// Moves back one round or day. The bound check makes extra clicks at the minimum do nothing,
    /// and the buttons are re-evaluated after the refill so the left arrow turns off on reaching
    /// journee_min.
    /// </summary>
    public void ellipse_gauche_Click()
    {
        if (journee > journee_min)
        {
            try
            {
                journee = journee - 1;
                Remplir();
                GriserLesBoutons();
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
    /// <summary>
    /// Moves forward one round or day, with the same bound check against journee_max, followed by a
    /// refill and a button update.
    /// </summary>
    public void ellipse_droite_MouseDown()
    {
        if (journee < journee_max)
        {
            try
            {
                journee = journee + 1;
                Remplir();
                GriserLesBoutons();
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
    #endregion

    /// <summary>
    /// Resize hook. It refills only after Init has set _phase, so earlier calls do nothing.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        if (_phase != null)
        {
            Remplir();
        }
    }

    /// <summary>
    /// Recomputes the filter from the selected index before refilling, rather than reading the
    /// item's tag.
    /// </summary>
    private void bouton_choix_groupe_SelectionChanged(ComboBox comboBox, ComboBox.OptionData item)
    {
        UpdateVariableGroupeChoisi();
        Remplir();
    }

    /// <summary>
    /// Maps a combo index to a group number: index 0 gives 200 (all), and index k gives k - 1 +
    /// NumeroDepartGroupes. Example: with start 1, index 3 gives group 3; with start 0, index 3
    /// gives group 2. The byte cast wraps any result above 255.
    /// </summary>
    private void UpdateVariableGroupeChoisi()
    {
        if (bouton_choix_groupe.SelectedIndex == 0)
        {
            groupe_choisi = 200;
        }
        else
        {
            groupe_choisi = (byte)(bouton_choix_groupe.SelectedIndex - 1 + _phase.NumeroDepartGroupes);
        }
    }

    /// <summary>
    /// Inverse of UpdateVariableGroupeChoisi: 200 selects index 0, and group g selects index g + 1
    /// - NumeroDepartGroupes. Example: with start 1, group 3 gives index 3.
    /// </summary>
    private void UpdateBoutonGroupeChoisi(byte groupe_choisi)
    {
        if (groupe_choisi == 200)
        {
            bouton_choix_groupe.SelectedIndex = 0;
        }
        else
        {
            bouton_choix_groupe.SelectedIndex = groupe_choisi + 1 - _phase.NumeroDepartGroupes;
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
