/*
 * Builds a playoff bracket view for one competition phase. Init stores the competition controller,
 * the phase and optional conference and group filters. Remplir then loads the season's playoff
 * matches, groups them by round code and by slot index, and hands each series to a pooled duel
 * widget that is added as a node to the bracket display. From the second handled round on, where a
 * slot's teams sat in the round before decides a boolean passed to the widget, so a round's
 * predecessor must be handled first. SetIdConference and RemplirBack only change filters or
 * trigger a full refill, and errors during filling are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions.Phases;
using UnityEngine;
using LibTRANSVERSE.Helper;

/// <summary>
/// A Unity component whose public label, bracket and grid references are set in the editor; Init
/// must run before Remplir, because Remplir reads _cl and _phaseCompetition.
/// </summary>
public class PlayoffsController : MonoBehaviour
{

    #region Champs

    public ExtendedTextController textBlock_seizieme;
    public ExtendedTextController textBlock_huitieme;
    public ExtendedTextController textBlock_quart;
    public ExtendedTextController textBlock_demie;

    /// <summary>
    /// Receives every duel node built by Remplir; it is emptied at the start of each fill.
    /// </summary>
    public DisplayBracketsController affichage_brackets;
    public ExtendedGrid gridContent;

    /// <summary>
    /// Passed unchanged to every duel fill; Init resets it to true.
    /// </summary>
    private bool afficherLogos = true;
    /// <summary>
    /// Supplies the competition id for the match query; it stays null until Init runs.
    /// </summary>
    private ScheduleCompetitionGenericController _cl;

    /// <summary>
    /// Conference and group filters forwarded to the playoff match query; both default to 0 and can
    /// be changed by Init or SetIdConference.
    /// </summary>
    private int _idConference = 0;
    private int _idGroupe = 0;

    /// <summary>
    /// Phase whose id filters the query; Remplir casts it to PhaseElimination for the final
    /// refresh.
    /// </summary>
    private PhaseCompetition _phaseCompetition;
    #endregion

    /// <summary>
    /// Hides the four round labels and sets their localized, upper-cased text. Nothing here turns
    /// the labels back on, so showing them is left to other code.
    /// </summary>
    public void Init(ScheduleCompetitionGenericController cl, PhaseCompetition phaseCompetition, int id_conference = 0, int id_groupe = 0)
    {
        // Init stores the context for a later Remplir but does not fill the bracket itself.
        _idConference = id_conference;
        _idGroupe = id_groupe;
        _phaseCompetition = phaseCompetition;
        _cl = cl;

        textBlock_seizieme.gameObject.SetActive(false);
        textBlock_huitieme.gameObject.SetActive(false);
        textBlock_quart.gameObject.SetActive(false);
        textBlock_demie.gameObject.SetActive(false);

        // Reset so that each Init starts with logos shown in the duel widgets.
        afficherLogos = true;
       
        // Each label is the localized round name followed by the locale's colon, with the whole
        // string upper-cased.
        textBlock_seizieme.SetText((Localisation.GetStringFromResources("PLAYOFFS_SEIZIEMES") + Localisation.GetColon()).ToUpper(), true, true);
        textBlock_huitieme.SetText((Localisation.GetStringFromResources("PLAYOFF_HUITIEME") + Localisation.GetColon()).ToUpper(), true, true);
        textBlock_quart.SetText((Localisation.GetStringFromResources("PLAYOFF_QUART") + Localisation.GetColon()).ToUpper(), true, true);
        textBlock_demie.SetText((Localisation.GetStringFromResources("PLAYOFF_DEMI") + Localisation.GetColon()).ToUpper(), true, true);
    } 

    #region XXXXX

    /// <summary>
    /// Changes only the filters; the bracket keeps its current content until Remplir runs again.
    /// </summary>
    public void SetIdConference(int id_conference, int id_groupe)
    {
        _idConference = id_conference;
        _idGroupe = id_groupe;
    }

    

    #endregion

    /// <summary>
    /// The state argument is ignored; going back rebuilds the whole bracket with the current
    /// filters.
    /// </summary>
    public void RemplirBack(LibMETIER.IHM.StateUserControl state)
    {
        this.Remplir();
    }

    #region FONCTIONS PUBLIQUES

    /// <summary>
    /// Rebuilds the bracket from scratch. If Init has not run, the null access to _cl or
    /// _phaseCompetition is caught and logged below, and nothing is drawn.
    /// </summary>
    public void Remplir()
    {
        try
        {
            // The wait cursor covers the whole query and layout, and the using block releases it
            // even when an exception escapes to the catch.
            using (new WaitCursor())
            {
                // Start year of the current season, used to select that season's playoff matches.
                var saison = LibSVC.Calculs.GetAnneeDebut();

                // Clearing first stops a refill from adding its nodes next to those of the
                // previous fill.
                this.affichage_brackets.ViderLesNoeuds(); 

          

                // Rows for this competition, phase, season, conference and group. Each row carries
                // a round code (Tour), a slot index within the round (IndexMatch), a game number
                // (MatchNb) and a match id.
                var playoffsCorrespondances = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchsPlayoffsTriesParTour(this._cl._competition.Id, _phaseCompetition.Id, saison, _idConference, _idGroupe);

                // GroupBy keeps groups in the order their keys first appear, so rounds are visited
                // in the order the service returns them. The position logic below depends on each
                // round's predecessor having already been recorded.
                var grpTours = playoffsCorrespondances.GroupBy(u => u.Tour)
                .Select(grp => new { Key = grp.Key, List = grp.ToList() })
                    .ToList();

                // For each round, the teams seen and the slot index they played in, stored as
                // (team id, IndexMatch). Each list is read only by the following round code: 20
                // reads the 10 list, 30 the 20 list, and so on, up to 80 reading the 60 list.
                var _huitiemes_Uniquement = new List<Tuple<int, byte>>();
                var _quarts_Uniquement = new List<Tuple<int, byte>>();
                var _demies_Uniquement = new List<Tuple<int, byte>>();
                var _finales_Uniquement = new List<Tuple<int, byte>>();
                var _petit_finale_Uniquement = new List<Tuple<int, byte>>();
                var _seiziemes_Uniquement = new List<Tuple<int, byte>>();

                var countDernierMatch = 0;

                var compteurSeiziemes = 0;
                var compteurHuitiemes = 0;
                var compteurQuarts = 0;
                var compteurDemies = 0;
                var compteurFinales = 0;
                var compteurPetiteFinale = 0;

                for (int indexTour = 0; indexTour < grpTours.Count; indexTour++)
                {
                    var tour = grpTours[indexTour];

                    // Slots within a round, in ascending index order, so nodes are added in that
                    // order.
                    var indexMatchs = tour.List.GroupBy(u => u.IndexMatch)
                        .Select(grp => new { IndexMatch = grp.Key, List = grp.ToList() })
                        .OrderBy(u => u.IndexMatch).ToList();

                    for (int indexMatch = 0; indexMatch < indexMatchs.Count; indexMatch++)
                    {
                        // Slot index within the round; it is stored with the teams and used as the
                        // node position.
                        var q = indexMatchs[indexMatch].IndexMatch;

                        // Games of one series in game-number order; each one is loaded as a full
                        // calendar match by its id.
                        var matchs = indexMatchs[indexMatch].List.OrderBy(uj => uj.MatchNb).ToList();
                        var calendriers_matchs = new List<CalendrierMatch>();
                        for (int i = 0; i < matchs.Count; i++)
                        {
                            calendriers_matchs.Add(LibSVC.Calendriers.Calendrier_SVC.RechercherMatchParId(matchs[i].IdMatch));
                        }

                        // One pooled widget is taken per slot before the switch. A slot whose
                        // round code is not one of the listed cases therefore still gets an
                        // unfilled widget, which is added as a node below.
                        var myDuelController = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.DualPlayoffs).GetComponent<PlayoffsDualController>();
                        switch (tour.Key)
                        {
                            case 10:
                                compteurSeiziemes++;
                                // Only the first game's home and away teams are recorded. A series
                                // with no games records nothing, so the next round cannot find
                                // those teams and leaves its flag false.
                                if (calendriers_matchs.Count > 0)
                                {
                                    _seiziemes_Uniquement.Add(new Tuple<int, byte>(calendriers_matchs[0].EquipeHome, q));
                                    _seiziemes_Uniquement.Add(new Tuple<int, byte>(calendriers_matchs[0].EquipeAway, q));
                                }

                                // The first handled round has no earlier round to compare with, so
                                // its flag is always false.
                                myDuelController.RemplirLeDuelDesEquipes(calendriers_matchs, afficherLogos, affichage_brackets, false);
                                break;

                            case 20:
                                compteurHuitiemes++;

                                // The flag comes from the slots the two teams held in the previous
                                // round. If both are found, it is true when the away team's
                                // earlier index is lower, e.g. home from slot 3 and away from slot
                                // 2 gives true. If only home is found, it is true unless home came
                                // from slot q*2: with q=1, home from slot 2 gives false and from
                                // slot 3 gives true. If only away is found, it is true only when
                                // away came from slot q*2. If neither is found, it stays false.
                                var goToBottom = false;
                                if (calendriers_matchs.Count > 0 && _seiziemes_Uniquement.Count > 0)
                                {
                                    var equipe1 = calendriers_matchs[0].EquipeHome;
                                    var equipe2 = calendriers_matchs[0].EquipeAway;

                                    if (_seiziemes_Uniquement.Count(v => v.Item1 == equipe1) > 0 && _seiziemes_Uniquement.Count(v => v.Item1 == equipe2) > 0)
                                    {
                                        // The Count check above guarantees a match, so
                                        // FirstOrDefault returns a real tuple here; if a team
                                        // appears twice, its first recorded slot wins.
                                        var feuilleEquipe1 = _seiziemes_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe1).Item2;
                                        var feuilleEquipe2 = _seiziemes_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe2).Item2;

                                        goToBottom = feuilleEquipe2 < feuilleEquipe1;
                                    }
                                    else if (_seiziemes_Uniquement.Count(v => v.Item1 == equipe1) > 0 && _seiziemes_Uniquement.Count(v => v.Item1 == equipe2) == 0)
                                    {
                                        var feuilleEquipe1 = _seiziemes_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe1).Item2;

                                        goToBottom = feuilleEquipe1 != q * 2;
                                    }
                                    else if (_seiziemes_Uniquement.Count(v => v.Item1 == equipe1) == 0 && _seiziemes_Uniquement.Count(v => v.Item1 == equipe2) > 0)
                                    {
                                        var feuilleEquipe2 = _seiziemes_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe2).Item2;

                                        goToBottom = feuilleEquipe2 == q * 2;
                                    }
                                }

                                // This round's teams are recorded after its own flag is computed,
                                // so they feed only the next round's comparison.
                                if (calendriers_matchs.Count > 0)
                                {
                                    _huitiemes_Uniquement.Add(new Tuple<int, byte>(calendriers_matchs[0].EquipeHome, q));
                                    _huitiemes_Uniquement.Add(new Tuple<int, byte>(calendriers_matchs[0].EquipeAway, q));
                                }

                                myDuelController.RemplirLeDuelDesEquipes(calendriers_matchs, afficherLogos, affichage_brackets,
                                    goToBottom);
                                break;
                            case 30:
                                compteurQuarts++;

                                // Same rule as round 20, compared against the teams recorded for
                                // round 20.
                                var goToBottom_2 = false;
                                if (calendriers_matchs.Count > 0 && _huitiemes_Uniquement.Count > 0)
                                {
                                    var equipe1 = calendriers_matchs[0].EquipeHome;
                                    var equipe2 = calendriers_matchs[0].EquipeAway;

                                    if (_huitiemes_Uniquement.Count(v => v.Item1 == equipe1) > 0 && _huitiemes_Uniquement.Count(v => v.Item1 == equipe2) > 0)
                                    {
                                        var feuilleEquipe1 = _huitiemes_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe1).Item2;
                                        var feuilleEquipe2 = _huitiemes_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe2).Item2;

                                        goToBottom_2 = feuilleEquipe2 < feuilleEquipe1;
                                    }
                                    else if (_huitiemes_Uniquement.Count(v => v.Item1 == equipe1) > 0 && _huitiemes_Uniquement.Count(v => v.Item1 == equipe2) == 0)
                                    {
                                        var feuilleEquipe1 = _huitiemes_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe1).Item2;

                                        goToBottom_2 = feuilleEquipe1 != q * 2;
                                    }
                                    else if (_huitiemes_Uniquement.Count(v => v.Item1 == equipe1) == 0 && _huitiemes_Uniquement.Count(v => v.Item1 == equipe2) > 0)
                                    {
                                        var feuilleEquipe2 = _huitiemes_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe2).Item2;

                                        goToBottom_2 = feuilleEquipe2 == q * 2;
                                    }
                                }

                                if (calendriers_matchs.Count > 0)
                                {
                                    _quarts_Uniquement.Add(new Tuple<int, byte>(calendriers_matchs[0].EquipeHome, q));
                                    _quarts_Uniquement.Add(new Tuple<int, byte>(calendriers_matchs[0].EquipeAway, q));
                                }

                                myDuelController.RemplirLeDuelDesEquipes(calendriers_matchs, afficherLogos, affichage_brackets,
                                    goToBottom_2);
                                break;
                            case 40:
                                compteurDemies++;

                                // Same rule, compared against the teams recorded for round 30.
                                var goToBottom_3 = false;
                                if (calendriers_matchs.Count > 0 && _quarts_Uniquement.Count > 0)
                                {
                                    var equipe1 = calendriers_matchs[0].EquipeHome;
                                    var equipe2 = calendriers_matchs[0].EquipeAway;

                                    if (_quarts_Uniquement.Count(v => v.Item1 == equipe1) > 0 && _quarts_Uniquement.Count(v => v.Item1 == equipe2) > 0)
                                    {
                                        var feuilleEquipe1 = _quarts_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe1).Item2;
                                        var feuilleEquipe2 = _quarts_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe2).Item2;

                                        goToBottom_3 = feuilleEquipe2 < feuilleEquipe1;
                                    }
                                    else if (_quarts_Uniquement.Count(v => v.Item1 == equipe1) > 0 && _quarts_Uniquement.Count(v => v.Item1 == equipe2) == 0)
                                    {
                                        var feuilleEquipe1 = _quarts_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe1).Item2;

                                        goToBottom_3 = feuilleEquipe1 != q * 2;
                                    }
                                    else if (_quarts_Uniquement.Count(v => v.Item1 == equipe1) == 0 && _quarts_Uniquement.Count(v => v.Item1 == equipe2) > 0)
                                    {
                                        var feuilleEquipe2 = _quarts_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe2).Item2;

                                        goToBottom_3 = feuilleEquipe2 == q * 2;
                                    }
                                }

                                if (calendriers_matchs.Count > 0)
                                {
                                    _demies_Uniquement.Add(new Tuple<int, byte>(calendriers_matchs[0].EquipeHome, q));
                                    _demies_Uniquement.Add(new Tuple<int, byte>(calendriers_matchs[0].EquipeAway, q));
                                }

                                myDuelController.RemplirLeDuelDesEquipes(calendriers_matchs, afficherLogos, affichage_brackets, goToBottom_3);
                                break;

                            case 50:
                                compteurFinales++;

                                // Same rule, compared against the teams recorded for round 40.
                                var goToBottom_4 = false;
                                if (calendriers_matchs.Count > 0 && _demies_Uniquement.Count > 0)
                                {
                                    var equipe1 = calendriers_matchs[0].EquipeHome;
                                    var equipe2 = calendriers_matchs[0].EquipeAway;

                                    if (_demies_Uniquement.Count(v => v.Item1 == equipe1) > 0 && _demies_Uniquement.Count(v => v.Item1 == equipe2) > 0)
                                    {
                                        var feuilleEquipe1 = _demies_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe1).Item2;
                                        var feuilleEquipe2 = _demies_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe2).Item2;

                                        goToBottom_4 = feuilleEquipe2 < feuilleEquipe1;
                                    }
                                    else if (_demies_Uniquement.Count(v => v.Item1 == equipe1) > 0 && _demies_Uniquement.Count(v => v.Item1 == equipe2) == 0)
                                    {
                                        var feuilleEquipe1 = _demies_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe1).Item2;

                                        goToBottom_4 = feuilleEquipe1 != q * 2;
                                    }
                                    else if (_demies_Uniquement.Count(v => v.Item1 == equipe1) == 0 && _demies_Uniquement.Count(v => v.Item1 == equipe2) > 0)
                                    {
                                        var feuilleEquipe2 = _demies_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe2).Item2;

                                        goToBottom_4 = feuilleEquipe2 == q * 2;
                                    }
                                }

                                if (calendriers_matchs.Count > 0)
                                {
                                    _finales_Uniquement.Add(new Tuple<int, byte>(calendriers_matchs[0].EquipeHome, q));
                                    _finales_Uniquement.Add(new Tuple<int, byte>(calendriers_matchs[0].EquipeAway, q));
                                }

                                myDuelController.RemplirLeDuelDesEquipes(calendriers_matchs, afficherLogos, affichage_brackets, goToBottom_4);
                                break;

                            case 60:

                                compteurPetiteFinale++;

                                // Same rule, compared against the teams recorded for round 50.
                                var toBottom = false;
                                if (calendriers_matchs.Count > 0 && _finales_Uniquement.Count > 0)
                                {
                                    var equipe1 = calendriers_matchs[0].EquipeHome;
                                    var equipe2 = calendriers_matchs[0].EquipeAway;

                                    if (_finales_Uniquement.Count(v => v.Item1 == equipe1) > 0 && _finales_Uniquement.Count(v => v.Item1 == equipe2) > 0)
                                    {
                                        var feuilleEquipe1 = _finales_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe1).Item2;
                                        var feuilleEquipe2 = _finales_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe2).Item2;

                                        toBottom = feuilleEquipe2 < feuilleEquipe1;
                                    }
                                    else if (_finales_Uniquement.Count(v => v.Item1 == equipe1) > 0 && _finales_Uniquement.Count(v => v.Item1 == equipe2) == 0)
                                    {
                                        var feuilleEquipe1 = _finales_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe1).Item2;

                                        toBottom = feuilleEquipe1 != q * 2;
                                    }
                                    else if (_finales_Uniquement.Count(v => v.Item1 == equipe1) == 0 && _finales_Uniquement.Count(v => v.Item1 == equipe2) > 0)
                                    {
                                        var feuilleEquipe2 = _finales_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe2).Item2;

                                        toBottom = feuilleEquipe2 == q * 2;
                                    }
                                }

                                if (calendriers_matchs.Count > 0)
                                {
                                    _petit_finale_Uniquement.Add(new Tuple<int, byte>(calendriers_matchs[0].EquipeHome, q));
                                    _petit_finale_Uniquement.Add(new Tuple<int, byte>(calendriers_matchs[0].EquipeAway, q));
                                }

                                myDuelController.RemplirLeDuelDesEquipes(calendriers_matchs, afficherLogos, affichage_brackets, toBottom);
                                break;

                            case 80:

                                countDernierMatch++;
                                // Round 80 applies the same rule against the round-60 teams, and
                                // its result goes into the same argument as the other rounds'
                                // flags. Its own teams are not recorded, since no later round
                                // reads them.
                                var isThirdPlace = false;
                                if (calendriers_matchs.Count > 0 && _petit_finale_Uniquement.Count > 0)
                                {
                                    var equipe1 = calendriers_matchs[0].EquipeHome;
                                    var equipe2 = calendriers_matchs[0].EquipeAway;

                                    if (_petit_finale_Uniquement.Count(v => v.Item1 == equipe1) > 0 && _petit_finale_Uniquement.Count(v => v.Item1 == equipe2) > 0)
                                    {
                                        var feuilleEquipe1 = _petit_finale_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe1).Item2;
                                        var feuilleEquipe2 = _petit_finale_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe2).Item2;

                                        isThirdPlace = feuilleEquipe2 < feuilleEquipe1;
                                    }
                                    else if (_petit_finale_Uniquement.Count(v => v.Item1 == equipe1) > 0 && _petit_finale_Uniquement.Count(v => v.Item1 == equipe2) == 0)
                                    {
                                        var feuilleEquipe1 = _petit_finale_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe1).Item2;

                                        isThirdPlace = feuilleEquipe1 != q * 2;
                                    }
                                    else if (_petit_finale_Uniquement.Count(v => v.Item1 == equipe1) == 0 && _petit_finale_Uniquement.Count(v => v.Item1 == equipe2) > 0)
                                    {
                                        var feuilleEquipe2 = _petit_finale_Uniquement.FirstOrDefault(equ => equ.Item1 == equipe2).Item2;

                                        isThirdPlace = feuilleEquipe2 == q * 2;
                                    }
                                }

                                myDuelController.RemplirLeDuelDesEquipes(calendriers_matchs, afficherLogos, affichage_brackets, isThirdPlace);
                                break;
                        }
                        // Every slot becomes a node keyed by its round code and index, whether or
                        // not a case above filled its widget.
                        affichage_brackets.AjouterNoeud(myDuelController, tour.Key, q);
                    }
                }

                // Layout runs once, after all nodes exist. The cast requires the phase given to
                // Init to be a PhaseElimination; otherwise it throws into the catch below.
                affichage_brackets.RafraichirLaVisualisation((PhaseElimination)_phaseCompetition);
            }
        }
        catch (Exception e)
        {
            // The exception is logged with the class and method name and not rethrown, so the
            // caller gets no signal and the bracket may be left partly filled.
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
        }
    }

    #endregion

}
