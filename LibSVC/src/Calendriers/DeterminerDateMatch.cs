/*
 * Schedules a match's date so that neither of its two teams plays twice on the same day and,
 * unless consecutive days are allowed, does not play on the day before or after either. It keeps
 * an in-memory list of unplayed matches for each team id. These lists are loaded through
 * Calendrier_SVC at construction, or lazily for other teams, and every lookup, move and deletion
 * goes through them. DeterminerDateDuMatch is the entry point: it inspects both teams on the match
 * day and its two neighbours, then keeps the date, shifts the match, or moves the clashing matches
 * according to competition-phase priorities. Matches of the DEJAVIDE type are deleted rather than
 * moved. Each scheduled match is then filed in the lists, so later calls on the same instance see
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions.Phases;
using LibSVC.Competitions;
using LibTRANSVERSE.Helper;

namespace LibSVC.Calendriers
{
    /// <summary>
    /// Permet de déterminer la date des matchs des équipes en évitant qu'elles jouent plusieurs matchs le même jour
    /// </summary>
    public class DeterminerDateMatch
    {
        #region Attributs

        /// <summary>
        /// Unplayed matches keyed by team id, with each match stored in the list of each of its two
        /// teams. A team missing from the dictionary is loaded on first lookup, so the keys can
        /// grow beyond the teams given to the constructor.
        /// </summary>
        private Dictionary<int, List<CalendrierMatch>> _matchs;
        /// <summary>
        /// Number of days the search in RechercherUnDecalageDesMatchsVoisins may go back before the
        /// match date; its first tested offset is -_delaiMaxAvant.
        /// </summary>
        private int _delaiMaxAvant;
        /// <summary>
        /// Largest forward offset, in days, that RechercherUnDecalageDesMatchsVoisins tests before
        /// giving up.
        /// </summary>
        private int _delaiMaxApres;
        /// <summary>
        /// When true, only same-day clashes are resolved, through
        /// RechercherLaPremiereDateDisponiblePourJouer; when false, the day before and the day
        /// after are checked too.
        /// </summary>
        private bool _peutOnJouer2JoursDeSuite;
        #endregion Attributs

        #region Constructeur

        /// <summary>
        /// Builds the per-team lists for a flat list of team ids, giving every id an entry first,
        /// so a match against a team outside the list is filed only under the listed team. A
        /// duplicate id makes Dictionary.Add throw; the exception goes to Monitoring.Exception and
        /// the remaining teams and matches are not loaded.
        /// </summary>
        public DeterminerDateMatch(List<int> equipes, int delai_max_avant, int delai_max_apres, bool peutOnJouer2JoursDeSuite = false)
        {
            try
            {
                _matchs = new Dictionary<int, List<CalendrierMatch>>();
                _delaiMaxApres = delai_max_apres;
                _delaiMaxAvant = delai_max_avant;
                _peutOnJouer2JoursDeSuite = peutOnJouer2JoursDeSuite;
                for (int i = 0; i < equipes.Count; i++)
                    _matchs.Add(equipes[i], new List<CalendrierMatch>());
                List<CalendrierMatch> lstMatchs = Calendrier_SVC.RechercherTousLesMatchsNonJouesDesEquipes(equipes);
                for (int i = 0; i < lstMatchs.Count; i++)
                {
                    // A match between two listed teams is added under both of them, so the same
                    // instance sits in two lists.
                    if (_matchs.ContainsKey(lstMatchs[i].EquipeHome))
                        _matchs[lstMatchs[i].EquipeHome].Add(lstMatchs[i]);
                    if (_matchs.ContainsKey(lstMatchs[i].EquipeAway))
                        _matchs[lstMatchs[i].EquipeAway].Add(lstMatchs[i]);
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor")); }
        }
        /// <summary>
        /// Same setup for teams split into groups, loading unplayed matches one group at a time. A
        /// team id present in two groups throws on Add and, as in the other constructor, stops the
        /// loading once the exception is reported.
        /// </summary>
        public DeterminerDateMatch(List<List<int>> equipes, int delai_max_avant, int delai_max_apres, bool peutOnJouer2JoursDeSuite)
        {
            try
            {
                _matchs = new Dictionary<int, List<CalendrierMatch>>();
                _delaiMaxApres = delai_max_apres;
                _delaiMaxAvant = delai_max_avant;
                _peutOnJouer2JoursDeSuite = peutOnJouer2JoursDeSuite;
                for (int j = 0; j < equipes.Count; j++)
                {
                    for (int i = 0; i < equipes[j].Count; i++)
                        _matchs.Add(equipes[j][i], new List<CalendrierMatch>());
                    // Each group is loaded separately, so a match may be returned once per group
                    // that contains one of its teams; it is kept only once per team.
                    List<CalendrierMatch> lstMatchs = Calendrier_SVC.RechercherTousLesMatchsNonJouesDesEquipes(equipes[j]);
                    for (int i = 0; i < lstMatchs.Count; i++)
                    {
                        if (_matchs.ContainsKey(lstMatchs[i].EquipeHome) && !_matchs[lstMatchs[i].EquipeHome].Any(m => m.IdMatch == lstMatchs[i].IdMatch))
                            _matchs[lstMatchs[i].EquipeHome].Add(lstMatchs[i]);
                        if (_matchs.ContainsKey(lstMatchs[i].EquipeAway) && !_matchs[lstMatchs[i].EquipeAway].Any(m => m.IdMatch == lstMatchs[i].IdMatch))
                            _matchs[lstMatchs[i].EquipeAway].Add(lstMatchs[i]);
                    }
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor")); }
        }

        #endregion Constructeur

        #region Fonctions publiques

        /// <summary>
        /// Permet d'ajouter un match a la liste des matchs des deux equipes qui le jouent
        /// </summary>
        /// <param name="cm">Le match</param>
        public void AjouterMatch(CalendrierMatch cm)
        {
            // Unknown teams get an empty list here, not a load from Calendrier_SVC as in
            // EstCeQueLEquipeJoueACetteDate. No duplicate check is made, so a match already
            // present ends up twice under each team.
            if (!_matchs.ContainsKey(cm.EquipeHome))
                _matchs.Add(cm.EquipeHome, new List<CalendrierMatch>());
            if (!_matchs.ContainsKey(cm.EquipeAway))
                _matchs.Add(cm.EquipeAway, new List<CalendrierMatch>());
            _matchs[cm.EquipeHome].Add(cm);
            _matchs[cm.EquipeAway].Add(cm);
        }

        /// <summary>
        /// Detemrmine la date du match
        /// </summary>
        /// <param name="cm">Le match a évaluer</param>
        public void DeterminerDateDuMatch(CalendrierMatch cm)
        {
            try
            {
                // The priority is read once and passed down to every comparison; a match without a
                // competition gets 0.
                byte priorite_match = RechercherLaPrioriteDumatch(cm);

                if (!_peutOnJouer2JoursDeSuite)
                {
                    DateTime veille = cm.DateDuMatch.AddDays(-1);
                    DateTime lendemain = cm.DateDuMatch.AddDays(1);
                    // The six lookups cover both teams on the day before, day J and the day after.
                    // Each returns the first match found in the team's list, so at most one clash
                    // per team and day is considered.
                    CalendrierMatch matchHomeDayJ = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, cm.DateDuMatch);
                    CalendrierMatch matchAwayDayJ = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, cm.DateDuMatch);
                    CalendrierMatch matchHomeVeille = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, veille);
                    CalendrierMatch matchHomeLendemain = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, lendemain);
                    CalendrierMatch matchAwayVeille = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, veille);
                    CalendrierMatch matchAwayLendemain = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, lendemain);

                    // If none of the six lookups finds a match, the date is kept unchanged.
                    if (matchAwayLendemain != null || matchHomeLendemain != null || matchAwayVeille != null || matchHomeVeille != null || matchAwayDayJ != null || matchHomeDayJ != null)
                    {
                        // Si aucun des deux rivaux ne joue le jour J, on peut faire jouer directement les deux équipes le jour J
                        if (matchAwayDayJ == null && matchHomeDayJ == null)
                            DeterminerDateSiVeilleEtLendemainSontOccupees(cm, matchHomeVeille, matchHomeLendemain, matchAwayVeille, matchAwayLendemain, priorite_match);
                        else
                            DeterminerDateSiRivalJoueLeJourJ(cm, matchHomeDayJ, matchAwayDayJ, matchHomeVeille, matchHomeLendemain, matchAwayVeille, matchAwayLendemain, priorite_match);
                    }
                }
                else
                {
                    // With consecutive days allowed, only same-day clashes matter. The match goes
                    // to the first date, starting with its own, that is free for both teams or
                    // holds only deletable matches.
                    cm.DateDuMatch = RechercherLaPremiereDateDisponiblePourJouer(cm);
                }
                // The match is filed under both teams only after its date is set, so later calls
                // on this instance treat it as a clash.
                AjouterMatch(cm);
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DeterminerDateDuMatch")); }
        }

        /// <summary>
        /// Walks forward day by day from the match's own date until both teams are free, ignoring
        /// the match itself when it is found in a list. A day whose only clashes are deletable
        /// matches is accepted, and those matches are deleted. Only the day itself is checked, not
        /// the days around it, and the offset keeps growing until such a day is found.
        /// </summary>
        private DateTime RechercherLaPremiereDateDisponiblePourJouer(CalendrierMatch cm)
        {
            int nb_jours_a_ajouter = 0;
            int nb_jour_max = _delaiMaxApres;
            bool dateDeJeuTrouvee = false;
            DateTime dateDeJeuSelectionnee = cm.DateDuMatch;

            CalendrierMatch matchHomeDayJ = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, cm.DateDuMatch);
            CalendrierMatch matchAwayDayJ = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, cm.DateDuMatch);
            while (!dateDeJeuTrouvee)
            {
                int nbMatchsSupprimables = 0;
                int nbMatchs = 0;
                if (matchHomeDayJ != null)
                {
                    // A match found under its own id is cm already present in the lists, so it is
                    // not counted as a clash.
                    if (matchHomeDayJ.IdMatch == cm.IdMatch)
                    {
                        matchHomeDayJ = null;
                    }
                    else
                    {
                        nbMatchs++;
                        if (EstCeQueLeMatchEstSupprimable(matchHomeDayJ))
                            nbMatchsSupprimables++;
                    }
                        
                }
                if (matchAwayDayJ != null)
                {
                    if (matchAwayDayJ.IdMatch == cm.IdMatch)
                    {
                        matchAwayDayJ = null;
                    }
                    else
                    {
                        nbMatchs++;
                        if (EstCeQueLeMatchEstSupprimable(matchAwayDayJ))
                            nbMatchsSupprimables++;
                    }
                }
                // Deletion happens only when every clashing match is deletable; a single
                // non-deletable clash sends the search to the next day.
                if (nbMatchs == 0)
                    dateDeJeuTrouvee = true;
                else if (nbMatchs == nbMatchsSupprimables)
                {
                    if (matchHomeDayJ != null)
                        SupprimerUnMatch(matchHomeDayJ, cm);
                    if (matchAwayDayJ != null)
                        SupprimerUnMatch(matchAwayDayJ, cm);
                    dateDeJeuTrouvee = true;
                }
                else
                {
                    nb_jours_a_ajouter++;
                    // Worked example: the match is on day 10 and the current date is day 12.
                    // Offset 1 gives day 11 and offset 2 gives day 12, neither after the current
                    // date, so the next candidate is day 13 at offset 3.
                    while (nb_jours_a_ajouter == 0 || cm.DateDuMatch.AddDays(nb_jours_a_ajouter) <= Partie_Memoire.DateActuelle)
                        nb_jours_a_ajouter++;
                    if (!dateDeJeuTrouvee)
                    {
                        dateDeJeuSelectionnee = cm.DateDuMatch.AddDays(nb_jours_a_ajouter);
                        matchHomeDayJ = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, dateDeJeuSelectionnee);
                        matchAwayDayJ = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, dateDeJeuSelectionnee);
                    }
                }
            }
            // The date is returned, not assigned; callers set DateDuMatch or pass it on
            // themselves.
            return dateDeJeuSelectionnee;
        }

        #endregion Fonctions publiques

        #region Fonctions privées

        /// <summary>
        /// Used when neither team plays on day J but a neighbouring day is taken. If the neighbours
        /// can be moved at some offset in the window, the match goes there, and offset 0 keeps day
        /// J. Otherwise the date stays as it is, next to the other matches.
        /// </summary>
        private void DeterminerDateSiVeilleEtLendemainSontOccupees(CalendrierMatch cm, CalendrierMatch matchHomeVeille, CalendrierMatch matchHomeLendemain, CalendrierMatch matchAwayVeille, CalendrierMatch matchAwayLendemain, byte priorite_match)
        {
            int nb_jours_a_ajouter;
            if (!RechercherUnDecalageDesMatchsVoisins(cm, priorite_match, matchHomeVeille, matchHomeLendemain, matchAwayVeille, matchAwayLendemain, out nb_jours_a_ajouter))
                nb_jours_a_ajouter = 0;
            cm.DateDuMatch = cm.DateDuMatch.AddDays(nb_jours_a_ajouter);
        }

        /// <summary>
        /// Handles a clash on day J by comparing competition-phase priorities. cm may keep day J
        /// only when every day-J rival has a strictly lower priority than its own; otherwise cm is
        /// the match that moves.
        /// </summary>
        private void DeterminerDateSiRivalJoueLeJourJ(CalendrierMatch cm, CalendrierMatch matchHomeDayJ, CalendrierMatch matchAwayDayJ, CalendrierMatch matchHomeVeille, CalendrierMatch matchHomeLendemain, CalendrierMatch matchAwayVeille, CalendrierMatch matchAwayLendemain, byte priorite_match)
        {
            byte priorite_max = 0;
            byte priorite = 0;
            bool tousLesMatchsPeuventEtreDecales = true;
            bool tousLesMatchsPeuventEtreDecalesFacilement = true;
            // Only the priority test inside TesterSiLeMatchPeutEtreDecale changes
            // tousLesMatchsPeuventEtreDecales; the checks at +2 and +3 days affect only the second
            // flag.
            TesterSiLeMatchPeutEtreDecale(matchHomeDayJ, priorite_match, 2, 3, ref tousLesMatchsPeuventEtreDecales, ref tousLesMatchsPeuventEtreDecalesFacilement);
            if (tousLesMatchsPeuventEtreDecales)
                TesterSiLeMatchPeutEtreDecale(matchAwayDayJ, priorite_match, 2, 3, ref tousLesMatchsPeuventEtreDecales, ref tousLesMatchsPeuventEtreDecalesFacilement);
            // priorite_max becomes the highest priority among the day-J rivals, and stays 0 when
            // none has a competition.
            if (matchHomeDayJ != null && (priorite = RechercherLaPrioriteDumatch(matchHomeDayJ)) > priorite_max)
                priorite_max = priorite;
            if (matchAwayDayJ != null && (priorite = RechercherLaPrioriteDumatch(matchAwayDayJ)) > priorite_max)
                priorite_max = priorite;

            // A false tousLesMatchsPeuventEtreDecales already implies a rival above
            // priorite_match, so this test reduces to the priority comparison. Example: with cm at
            // 3 and rivals at 1 and 2, priorite_max is 2 and the else branch runs. With a rival at
            // 3, or with cm at 0, this branch runs.
            if (priorite_max >= priorite_match || !tousLesMatchsPeuventEtreDecales)
            {
                int nb_jours_a_ajouter;
                // If no offset in the window frees the neighbours, the match falls back to the
                // first free date, which may lie beyond _delaiMaxApres.
                if (!RechercherUnDecalageDesMatchsVoisins(cm, priorite_match, matchHomeVeille, matchHomeLendemain, matchAwayVeille, matchAwayLendemain, out nb_jours_a_ajouter))
                    cm.DateDuMatch = RechercherLaPremiereDateDisponiblePourJouer(cm);
                else
                    cm.DateDuMatch = cm.DateDuMatch.AddDays(nb_jours_a_ajouter);
            }
            else
            {
                // Otherwise cm keeps day J once its neighbours are moved away, and the lower-priority
                // rivals are pushed forward by at least two days, or deleted if they are placeholders.
                int nb_jours_a_ajouter;
                if (!RechercherUnDecalageDesMatchsVoisins(cm, priorite_match, matchHomeVeille, matchHomeLendemain, matchAwayVeille, matchAwayLendemain, out nb_jours_a_ajouter))
                    cm.DateDuMatch = RechercherLaPremiereDateDisponiblePourJouer(cm);
                else if (nb_jours_a_ajouter != 0)
                    cm.DateDuMatch = cm.DateDuMatch.AddDays(nb_jours_a_ajouter);
                else
                {
                    // Each rival starts its search two days after day J; DecalerUnMatch also
                    // requires the day before to be free, so the rival cannot land on day J+1,
                    // which would be consecutive to cm.
                    if (matchHomeDayJ != null)
                        DecalerUnMatch(matchHomeDayJ, 2, cm);
                    if (matchAwayDayJ != null)
                        DecalerUnMatch(matchAwayDayJ, 2, cm);
                }
            }
        }

        /// <summary>
        /// Searches for an offset, from -_delaiMaxAvant to _delaiMaxApres and skipping 0 and past
        /// dates, at which every neighbouring match of both teams can be pushed one day further
        /// away. The original date is tried first with the neighbours passed in. On success the
        /// neighbours are really moved and true is returned with the offset. On failure
        /// nb_jours_a_ajouter holds the first offset past the window, and callers ignore it.
        /// </summary>
        private bool RechercherUnDecalageDesMatchsVoisins(CalendrierMatch cm, byte priorite_match, CalendrierMatch matchHomeVeille, CalendrierMatch matchHomeLendemain, CalendrierMatch matchAwayVeille, CalendrierMatch matchAwayLendemain, out int nb_jours_a_ajouter)
        {
            bool dateTrouvee = false;
            // Starting one below -_delaiMaxAvant makes the first increment land on
            // -_delaiMaxAvant. Example with _delaiMaxAvant 2, _delaiMaxApres 3 and no past dates:
            // the original date, then offsets -2, -1, 1, 2 and 3.
            nb_jours_a_ajouter = -_delaiMaxAvant - 1;
            bool dateDOrigine = true;
            // A candidate date other than the original one must itself be free for both teams.
            CalendrierMatch matchHomeJour = null;
            CalendrierMatch matchAwayJour = null;
            while (!dateTrouvee && nb_jours_a_ajouter <= _delaiMaxApres)
            {
                bool tousLesMatchsPeuventEtreDecales = true;
                bool tousLesMatchsPeuventEtreDecalesFacilement = true;
                // Day-before matches are tested for a move one day earlier and day-after matches
                // for a move one day later; the chain stops at the first neighbour that outranks
                // cm.
                TesterSiLeMatchPeutEtreDecale(matchHomeVeille, priorite_match, -1, -2, ref tousLesMatchsPeuventEtreDecales, ref tousLesMatchsPeuventEtreDecalesFacilement);
                if (tousLesMatchsPeuventEtreDecales)
                    TesterSiLeMatchPeutEtreDecale(matchAwayVeille, priorite_match, -1, -2, ref tousLesMatchsPeuventEtreDecales, ref tousLesMatchsPeuventEtreDecalesFacilement);
                if (tousLesMatchsPeuventEtreDecales)
                    TesterSiLeMatchPeutEtreDecale(matchHomeLendemain, priorite_match, 1, 2, ref tousLesMatchsPeuventEtreDecales, ref tousLesMatchsPeuventEtreDecalesFacilement);
                if (tousLesMatchsPeuventEtreDecales)
                    TesterSiLeMatchPeutEtreDecale(matchAwayLendemain, priorite_match, 1, 2, ref tousLesMatchsPeuventEtreDecales, ref tousLesMatchsPeuventEtreDecalesFacilement);

                // On the first pass matchHomeJour and matchAwayJour are null, so day J itself is
                // not tested here; clashes on day J are dealt with in
                // DeterminerDateSiRivalJoueLeJourJ.
                if (tousLesMatchsPeuventEtreDecales && (matchHomeJour == null || matchHomeJour.IdMatch == cm.IdMatch) && (matchAwayJour == null || matchAwayJour.IdMatch == cm.IdMatch))
                {
                    // Neighbours are moved only after every test has passed, so a rejected
                    // candidate leaves the calendar untouched.
                    if (matchHomeVeille != null)
                        DecalerUnMatch(matchHomeVeille, -1, cm);
                    if (matchAwayVeille != null)
                        DecalerUnMatch(matchAwayVeille, -1, cm);
                    if (matchHomeLendemain != null)
                        DecalerUnMatch(matchHomeLendemain, 1, cm);
                    if (matchAwayLendemain != null)
                        DecalerUnMatch(matchAwayLendemain, 1, cm);
                    dateTrouvee = true;
                    // Once the neighbouring matches have been moved away, the match goes to the
                    // date whose neighbours were tested; for the original date the caller adds no days.
                    if (dateDOrigine)
                        nb_jours_a_ajouter = 0;
                }
                else
                {
                    nb_jours_a_ajouter++;
                    // Offset 0 is the original date, already tried, and dates up to the current
                    // game date are skipped. The loop condition then ends the search once the
                    // offset passes _delaiMaxApres.
                    while (nb_jours_a_ajouter == 0 || cm.DateDuMatch.AddDays(nb_jours_a_ajouter) <= Partie_Memoire.DateActuelle)
                        nb_jours_a_ajouter++;
                    dateDOrigine = false;
                    // The neighbours are looked up around the candidate date. The next loop pass
                    // checks these neighbours, and on success the match moves to that offset.
                    DateTime veille = cm.DateDuMatch.AddDays(nb_jours_a_ajouter - 1);
                    DateTime lendemain = cm.DateDuMatch.AddDays(nb_jours_a_ajouter + 1);
                    matchHomeVeille = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, veille);
                    matchHomeLendemain = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, lendemain);
                    matchAwayVeille = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, veille);
                    matchAwayLendemain = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, lendemain);
                    matchHomeJour = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, cm.DateDuMatch.AddDays(nb_jours_a_ajouter));
                    matchAwayJour = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, cm.DateDuMatch.AddDays(nb_jours_a_ajouter));
                }
            }
            return dateTrouvee;
        }

        /// <summary>
        /// Moves one match away from cm's date, or deletes it if it is deletable. Starting
        /// nb_jours_a_tester days from its own date, it steps forward until both teams are free on
        /// that day and on the days either side, ignoring the match itself. At offset 15 it stops
        /// and takes the date from RechercherLaPremiereDateDisponiblePourJouer instead. The chosen
        /// date is passed with cm to Calendrier_SVC.DecalerUnMatch.
        /// </summary>
        private void DecalerUnMatch(CalendrierMatch match, int nb_jours_a_tester, CalendrierMatch cm)
        {
            if (EstCeQueLeMatchEstSupprimable(match))
            {
                SupprimerUnMatch(match, cm);
            }
            else
            {
                int nb_jours_tests_max = 15;
                DateTime dateDuMatch = match.DateDuMatch.AddDays(nb_jours_a_tester);
                CalendrierMatch matchMock = null;
                bool continuer;
                do
                {
                    // La date convient si aucune des deux équipes ne joue un autre match ce jour, la veille ou le lendemain
                    bool dateLibre = ((matchMock = EstCeQueLEquipeJoueACetteDate(match.EquipeHome, match.DateDuMatch.AddDays(nb_jours_a_tester))) == null || matchMock.IdMatch == match.IdMatch)
                        && ((matchMock = EstCeQueLEquipeJoueACetteDate(match.EquipeHome, match.DateDuMatch.AddDays(nb_jours_a_tester + 1))) == null || matchMock.IdMatch == match.IdMatch)
                        && ((matchMock = EstCeQueLEquipeJoueACetteDate(match.EquipeAway, match.DateDuMatch.AddDays(nb_jours_a_tester))) == null || matchMock.IdMatch == match.IdMatch)
                        && ((matchMock = EstCeQueLEquipeJoueACetteDate(match.EquipeAway, match.DateDuMatch.AddDays(nb_jours_a_tester + 1))) == null || matchMock.IdMatch == match.IdMatch)
                        && ((matchMock = EstCeQueLEquipeJoueACetteDate(match.EquipeHome, match.DateDuMatch.AddDays(nb_jours_a_tester - 1))) == null || matchMock.IdMatch == match.IdMatch)
                        && ((matchMock = EstCeQueLEquipeJoueACetteDate(match.EquipeAway, match.DateDuMatch.AddDays(nb_jours_a_tester - 1))) == null || matchMock.IdMatch == match.IdMatch);
                    // Stepping stops either on a free date or when the offset reaches 15.
                    continuer = !dateLibre && nb_jours_a_tester < nb_jours_tests_max;
                    if (continuer)
                    {
                        nb_jours_a_tester++;
                        // Offset 0 is skipped because it is the match's current date. Example: a
                        // day-before match on day 9, with cm on day 10, starts at -1 (day 8). If
                        // that day is busy, 0 is skipped and 1 gives day 10, which is cm's date,
                        // so the offset becomes 3 and day 12 is tested next.
                        if (nb_jours_a_tester == 0)
                            nb_jours_a_tester++;
                        dateDuMatch = match.DateDuMatch.AddDays(nb_jours_a_tester);

                        // Landing on cm's date skips that date and the day after it, since cm is
                        // filed in the team lists only at the end of DeterminerDateDuMatch and the
                        // lookups above may not report it.
                        if (dateDuMatch.Day == cm.DateDuMatch.Day && dateDuMatch.Month == cm.DateDuMatch.Month && dateDuMatch.Year == cm.DateDuMatch.Year)
                        {
                            nb_jours_a_tester += 2;
                            dateDuMatch = match.DateDuMatch.AddDays(nb_jours_a_tester);
                        }
                    }
                } while (continuer);
                // Any final offset of 15 or more leads here, including one reached through the
                // two-day skip and one that was found free.
                if (nb_jours_a_tester >= nb_jours_tests_max) // On a pas trouvé de date convenable donc
                {
                    dateDuMatch = this.RechercherLaPremiereDateDisponiblePourJouer(match);
                }
                Calendrier_SVC.DecalerUnMatch(match, dateDuMatch, cm);
            }
        }

        /// <summary>
        /// Lowers tousLesMatchsPeuventEtreDecales when the match outranks priorite. Otherwise it
        /// checks both teams of the match at jour_test and jour_test_2 days from its date, and
        /// lowers tousLesMatchsPeuventEtreDecalesFacilement if any of those days holds a
        /// non-deletable match. A null match changes neither flag. Flags are only ever set to false
        /// here, so callers start them at true and chain calls.
        /// </summary>
        private void TesterSiLeMatchPeutEtreDecale(CalendrierMatch match, byte priorite, int jour_test, int jour_test_2, ref bool tousLesMatchsPeuventEtreDecales, ref bool tousLesMatchsPeuventEtreDecalesFacilement)
        {
            if (match != null)
            {
                if (RechercherLaPrioriteDumatch(match) > priorite)
                    tousLesMatchsPeuventEtreDecales = false;
                else
                {
                    CalendrierMatch matchMock = null;
                    // The match's teams may be outside the constructor's teams, so their unplayed
                    // matches are loaded here if missing.
                    if (!_matchs.ContainsKey(match.EquipeHome))
                        _matchs.Add(match.EquipeHome, Calendrier_SVC.RechercherTousLesMatchsNonJouesDesEquipes(new List<int>() { match.EquipeHome }));
                    if (!_matchs.ContainsKey(match.EquipeAway))
                        _matchs.Add(match.EquipeAway, Calendrier_SVC.RechercherTousLesMatchsNonJouesDesEquipes(new List<int>() { match.EquipeAway }));

                    if (!(((matchMock = EstCeQueLEquipeJoueACetteDate(match.EquipeHome, match.DateDuMatch.AddDays(jour_test))) == null
                            || EstCeQueLeMatchEstSupprimable(matchMock))
                        && ((matchMock = EstCeQueLEquipeJoueACetteDate(match.EquipeHome, match.DateDuMatch.AddDays(jour_test_2))) == null
                            || EstCeQueLeMatchEstSupprimable(matchMock))
                        && ((matchMock = EstCeQueLEquipeJoueACetteDate(match.EquipeAway, match.DateDuMatch.AddDays(jour_test))) == null
                            || EstCeQueLeMatchEstSupprimable(matchMock))
                        && ((matchMock = EstCeQueLEquipeJoueACetteDate(match.EquipeAway, match.DateDuMatch.AddDays(jour_test_2))) == null
                            || EstCeQueLeMatchEstSupprimable(matchMock))))
                        tousLesMatchsPeuventEtreDecalesFacilement = false;
                }
            }
        }

        /// <summary>
        /// Reads the priority from the match's competition phase through Competitions_SVC and the
        /// competition rules. A match whose IdCompetition is 0 or negative gets priority 0, the
        /// lowest byte value, so it never outranks another match in the &gt; comparisons.
        /// </summary>
        private byte RechercherLaPrioriteDumatch(CalendrierMatch match)
        {
            if (match.IdCompetition > 0)
            {
                var competition = Competitions_SVC.RechercherCompetitionParId(match.IdCompetition);
                PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisId(match.IdPhase, true);
                return phase.PrioriteDesMatchs;
            }
            return 0;
        }

        /// <summary>
        /// Removes the match from both teams' in-memory lists before asking Calendrier_SVC to
        /// delete it. Lookups on this instance stop seeing it even if that call throws; any
        /// exception goes to Monitoring.Exception.
        /// </summary>
        private void SupprimerUnMatch(CalendrierMatch match, CalendrierMatch matchQuiCauseLaSuppression)
        {
            try
            {
                if (_matchs.ContainsKey(match.EquipeHome))
                    _matchs[match.EquipeHome].Remove(match);
                if (_matchs.ContainsKey(match.EquipeAway))
                    _matchs[match.EquipeAway].Remove(match);

                Calendrier_SVC.SupprimerUnMatch(match, matchQuiCauseLaSuppression);
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerUnMatch")); }
        }

        private bool EstCeQueLeMatchEstSupprimable(CalendrierMatch match)
        {
            // Only matches whose Type_competition equals TypeDeCompetition.DEJAVIDE count as
            // deletable; callers delete these instead of moving them.
            if (match.Type_competition == (int)LibMETIER.Competitions.TypeDeCompetition.DEJAVIDE)
                return true;
            return false;
        }

        private int CompterLesMatchsADecaler(List<CalendrierMatch> matchs)
        {
            // Counts the non-null, non-deletable matches and replaces each deletable one with null
            // in the caller's list, so the list is changed as a side effect.
            int nb_matchs = 0;
            for (int i = 0; i < matchs.Count; i++)
                if (matchs[i] != null)
                {
                    if (EstCeQueLeMatchEstSupprimable(matchs[i]))
                        matchs[i] = null;
                    else
                        nb_matchs++;
                }
            return nb_matchs;
        }

        /// <summary>
        /// Permet de déterminer si une equipe joue le jour à la date indiquée
        /// </summary>
        /// <param name="id_equipe">L'equipe demandée</param>
        /// <param name="date_a_chercher">La date a chercher</param>
        /// <returns>null si pas de match a cette date, sinon le match joué ce jour</returns>
        private CalendrierMatch EstCeQueLEquipeJoueACetteDate(int id_equipe, DateTime date_a_chercher)
        {
            // An unknown team's unplayed matches are loaded once and kept in _matchs.
            if (!_matchs.ContainsKey(id_equipe))
                _matchs.Add(id_equipe, Calendrier_SVC.RechercherTousLesMatchsNonJouesDesEquipes(new List<int> { id_equipe }));
            // Only the calendar day is compared, so the time of day is ignored; when several
            // matches fall on that day, the first one in list order is returned.
            return _matchs[id_equipe].Where(u => u.DateDuMatch.Day == date_a_chercher.Day && u.DateDuMatch.Month == date_a_chercher.Month && u.DateDuMatch.Year == date_a_chercher.Year).FirstOrDefault();
        }

        #endregion Fonctions privées
    }
}
