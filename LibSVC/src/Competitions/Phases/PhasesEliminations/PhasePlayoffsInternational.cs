/*
 * Builds and scores the knockout series of a playoff phase in an international competition,
 * writing matches, bracket correspondence rows and follow-up events through the service and DAO
 * layers. CreerCalendrierPhase starts the phase only when it follows an earlier phase or when the
 * years since the championship start are a multiple of the competition's Frequence. It then goes
 * through CreerCalendrierTourSuivant, which builds the opening round or, after a finished round,
 * the next one, until the tour sequence ends or TourMax is passed. Each round pairs two bracket
 * entries per IndexMatch, alternates hosts between the better and worse seed, and schedules
 * VerifierPlayoff checks plus a FinTourPhase or FinPhase event the day after its last game.
 * RetournerLeClassementFinalDeLaPhase later reads stored results from the final backwards to
 * append a final ranking, and the building, qualification and ranking methods log exceptions
 * through Monitoring instead of rethrowing them.
 */
using LibDAO.Calendriers;
using LibDAO.Competitions.Nationales;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Evenements;
using LibLOCA;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions.Nationales;
using LibCONSTANTES.Calendriers;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Nationales;
using LibSVC.Evenements;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibTRANSVERSE.Helper;
using LibBDD;
using LibSVC.Equipes;
using LibTRANSVERSE;
using LibMETIER.Competitions.Phases;

namespace LibSVC.Competitions.Phases.PhasesEliminations
{
    // PLAYOFFS INTERNATIONAUX
    // PLAYOFFS QUI NE CONCERNE PAS DES EQUIPES GAGNANTES/PERDANTES DU TOUR (DES SERIES D'UNE COMPETITION NORD-AMERICAINE PAR EXEMPLE)
    public class PhasePlayoffsInternational : PhasePlayoffs
    {
        /// <summary>
        /// Builds the phase from a database row; all column reading is left to the PhasePlayoffs
        /// base, and this class declares no fields of its own.
        /// </summary>
        public PhasePlayoffsInternational(SQLiteDataReader r)
            : base(r)
        {
        }

        #region METHODES PUBLIQUES

        // CREER CALENDRIER TOUR 1 + EQUIPES MATCHS
        private void CreerPremierTour(Competition competition)
        {
            // Creates every series of the phase's opening tour: qualified teams, bracket entries,
            // games, correspondence rows and events, then phase progress and the release of teams
            // left out. dateFinPhase starts at default(DateTime) and is raised to the latest match
            // date, so the end event can be dated one day after it.
            DateTime dateFinPhase = new DateTime();

            try
            {
                int idCompetition = competition.Id;
                // Season year used for qualification, rankings, correspondence rows and next-date
                // lookups throughout the round.
                Int16 annee = Calculs.GetAnneeDebut();

                // Stays null for a phase at order 0; it is then passed as null to bracket and team
                // lookups, and DisqualifierLesEquipesEliminees releases nobody.
                PhaseCompetition phasePrecedente = null;
                // Stays empty when the phase follows another one, so team ids then come only from
                // bracket resolution against phasePrecedente.
                List<Int32> equipesQualifiees = new List<Int32>();
                int nombreEquipesTotal = _nombreEquipesTotal;			// NOMBRE D'EQUIPES QUALIFIEES POUR LE PLAYOFFS
                int nombreMatchs = _nombreMatchs;						// NOMBRE DE MATCHS A JOUER PAR COUPLE
                // Common start date of the tour; every bracket restarts its own date from this
                // value.
                DateTime laDate = RechercherDateDebutPhase(competition);

                // SI ORDRE > 0 => PAS DU DEBUT DU CHAMPIONNAT => TENIR COMPTE DES QUALIFIES
                if (_ordre > 0)
                {
                    // The phase at index _ordre - 1 is the one that fed this playoff; its
                    // standings or elimination results decide seeding and who is released.
                    phasePrecedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
                }
                // SI ORDRE == 0 => PAS D'AUTRES QUE LES QUALIFIEES POUR LE PLAYOFFS
                else
                {
                    // EST-CE QU'IL Y A UN PAYS HOTE ?
                    equipesQualifiees = RechercherLesEquipesQualifieesPourLaCompetition(competition);
                    // For order 0, qualification is stored before brackets are resolved, and the
                    // same list is later handed to the bracket team lookup.
                    CompetitionsNationales_SVC.QualifierLesEquipesPourUneCompetition(competition.Id, annee, equipesQualifiees);

                    // Objectives of the qualified teams are inserted with the phase start date.
                    InsererLesObjectifsDesEquipes(competition, equipesQualifiees, laDate);
                }

                // SI SHUFFLE ALORS ON MELANGE LA LISTE DES EQUIPES QUALIFIEES
                if (base.TypeRepartition == (int)TypeRepartitionTourPlayoffs.SHUFFLE)
                {
                    // Shuffling happens before bracket resolution, so the lookup receives the
                    // teams in random order; with _ordre > 0 the list is empty and nothing
                    // changes.
                    Listes_SVC.Shuffle(equipesQualifiees);
                }

                int i = 0;

                // on recupere le tour en fonction du nombre d'equipes (s'il s'agit d'une opposition entre 2 conferences ou 2 groupes, alors pas de problemes, sinon, assurer le bon placement des equipes)
                byte tour = CompetitionBrackets_SVC.RechercherTourInitialDeLaPhase(_listeBrackets, 0, nombreEquipesTotal);

                // Only entries of the starting tour are taken here; entries for later tours in
                // _listeBrackets are read by CreerTourSuivant.
                List<CompetitionBracket> brackets = _listeBrackets.Where(u => u.Tour == tour).ToList();

                // si la liste est nulle ou vide, on genere des brackets en fonction de l'historique de la competition
                // RARE!!!
                if (brackets == null || brackets.Count == 0)
                    brackets = CompetitionBrackets_SVC.GenererDesBracketsPremierTourParDefaut(competition.Id, tour, this, phasePrecedente, base.NombreEquipesTotal);


                // Series count is the highest IndexMatch plus one, so indexes are expected from 0;
                // e.g. entries indexed 0 to 3 give 4 series, and an index with no entries is still
                // visited but yields no match.
                int nombreBrackets = brackets.OrderByDescending(u => u.IndexMatch).FirstOrDefault().IndexMatch + 1;

                List<int> equipesQualifieesPhase = new List<int>();

                // tour is read back from the first entry, so matches, events and correspondence
                // rows use the tour stored on the brackets actually in use, including generated
                // ones.
                tour = brackets[0].Tour;
                // Stays 0 except for a final and is passed as the last argument of the
                // end-of-round or end-of-phase event.
                int tourMin = 0;

                // si 1 bracket => finale
                if (nombreBrackets == 1)
                {
                    // A single series is the final, so its length comes from _nombreMatchsFinale
                    // instead of _nombreMatchs.
                    nombreMatchs = _nombreMatchsFinale;
                    tourMin = 1;
                }


                // One resolver is shared by all series of the tour; it gets the qualified team
                // list and the _ecartMatchs <= 1 flag, and each CalendrierMatch passes through it
                // before its date is read.
                DeterminerDateMatch resolverDate = new DeterminerDateMatch(equipesQualifiees, -3, 7, _ecartMatchs <= 1);

                // i is the bracket index and is also stored as the series index in correspondence
                // rows and VerifierPlayoff events.
                while (i < nombreBrackets)
                {
                    // on recupere les brackets en cours, triï¿½s par "idbracket"
                    List<CompetitionBracket> currentBrackets = brackets.Where(u => u.IndexMatch == i).OrderBy(u => u.Id).ToList();

                    // Only an index with exactly two entries forms a series; any other count
                    // creates no games, sends no email and adds no team to equipesQualifieesPhase.
                    if (currentBrackets != null && currentBrackets.Count == 2)
                    {
                        //idteam_0 vs idteam_1
                        DateTime laDateBracket = laDate;

                        // on recherche les equipes qualifies pour le bracket actuel
                        int idEquipe_home = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, currentBrackets[0], phasePrecedente, annee, equipesQualifiees);
                        // currentBrackets is ordered by Id, so the entry with the smaller Id gives
                        // the nominal home team and the other the away team.
                        int idEquipe_away = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, currentBrackets[1], phasePrecedente, annee, equipesQualifiees);

                        // UNIQUEMENT LES EQUIPES QUALIFIEES POUR LE TOUR 2 DOIVENT JOUER LA PHASE
                        equipesQualifieesPhase.Add(idEquipe_home);
                        // Every team placed in a series is collected here; after the loop, teams
                        // of the previous phase missing from this list are released.
                        equipesQualifieesPhase.Add(idEquipe_away);

                        // ENVOI D'UN EMAIL POUR INFORMER LES EQUIPES
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, idEquipe_home);
                        // Each of the two teams gets its qualification email as soon as its series
                        // is set up.
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, idEquipe_away);

                        // Conference and group are taken from the home entry only and stored on
                        // every game of the series.
                        int idConference_home = currentBrackets[0].IdConference;
                        byte idGroupe_home = currentBrackets[0].IdGroupe;

                        // Default ranks 1 and 2 make the bracket's home team the better seed
                        // whenever no ranking is read from the previous phase.
                        int classementIdEquipeHome = 1;
                        int classementIdEquipeAway = 2;

                        // DETERMINER LE LIEU DU MATCH 
                        // SI PROVENANCE DES EQUIPES DE PHASE DE POULE OU GROUPE(S) DE PHASE SUISSE => RELEGUER EQUIPE MOINS BIEN CLASSEE
                        if (currentBrackets[0].TypeProvenanceEquipes == (int)TypeProvenanceEquipes.POULE
                            || currentBrackets[0].TypeProvenanceEquipes == (int)TypeProvenanceEquipes.GROUPE_PHASE_SUISSE
                            || currentBrackets[0].TypeProvenanceEquipes == (int)TypeProvenanceEquipes.TOUTES_LES_POULES)
                        {
                            // For teams coming from pools, a Swiss-phase group or all pools, ranks
                            // from the previous phase replace the defaults; a lower number is a
                            // better rank.
                            classementIdEquipeHome = Classements_SVC.RechercherClassementEquipe(phasePrecedente, idEquipe_home, annee);
                            classementIdEquipeAway = Classements_SVC.RechercherClassementEquipe(phasePrecedente, idEquipe_away, annee);
                        }

                        // Seeding results: idEquipeHome_Classement hosts odd games, while
                        // idEquipeReloque, the worse seed, hosts even games against
                        // idAdversaireEquipeReloquee.
                        int idEquipeHome_Classement = 0;
                        int idEquipeAway_Classement = 0;
                        int idEquipeReloque = 0;
                        int idAdversaireEquipeReloquee = 0;

                        // Equal ranks fall into the else branch, making the bracket's away team
                        // the better seed; e.g. home ranked 3 and away ranked 1 lets the away team
                        // host games 1, 3 and 5 and the home team games 2 and 4.
                        if (classementIdEquipeHome < classementIdEquipeAway)
                        {
                            idEquipeReloque = idEquipe_away;
                            idAdversaireEquipeReloquee = idEquipe_home;
                            idEquipeHome_Classement = idEquipe_home;
                            idEquipeAway_Classement = idEquipe_away;
                        }
                        else
                        {
                            idEquipeReloque = idEquipe_home;
                            idAdversaireEquipeReloquee = idEquipe_away;
                            idEquipeHome_Classement = idEquipe_away;
                            idEquipeAway_Classement = idEquipe_home;
                        }

                        // CREATION DU MATCH
                        for (int j = 1; j <= nombreMatchs; j++)
                        {
                            // Odd j keeps the seeded order and even j swaps hosts, so a 7-game
                            // series is hosted better, worse, better, worse, better, worse,
                            // better. The date then moves forward day by day, at most six days, to
                            // the weekday RechercherLeJourAuquelSeDisputeLeMatch returns.
                            int idEquipeHomeApresReloquage = idEquipeHome_Classement;
                            int idEquipeAwayApresReloquage = idEquipeAway_Classement;

                            // SI DOMICILE = EQUIPE RELOQUEE => LE CONTRAIRE
                            if (j % 2 == 0)
                            {
                                idEquipeHomeApresReloquage = idEquipeReloque;
                                idEquipeAwayApresReloquage = idAdversaireEquipeReloquee;
                            }

                            // on adapte la date pour que ca soit coherent avec le reste du calendrier
                            DayOfWeek jour = RechercherLeJourAuquelSeDisputeLeMatch(j, 0, 0, tour, laDateBracket.DayOfWeek);

                            // 3. date
                            while (laDateBracket.DayOfWeek != jour)
                                laDateBracket = laDateBracket.AddDays(1);

                            // CREATION CALENDRIER MATCH
                            CalendrierMatch leMatch = new CalendrierMatch(idCompetition, idEquipeHomeApresReloquage, idEquipeAwayApresReloquage, 0,
                                                                            laDateBracket, competition.ChampionnatPays,
                                                                        0, 0, competition.TypeCompetition, tour, 0,
                                                                            _id, idGroupe_home);

                            // RESOUDRE DATE DU MATCH
                            resolverDate.DeterminerDateDuMatch(leMatch);

                            // RECHERCHE LA DATE DE FIN LA PLUS TARDIVE POUR DEMARRER A LA SUIVANTE AUEQUEL ON AJOUTE 1 JOUR
                            if (dateFinPhase.CompareTo(leMatch.DateDuMatch) < 0)
                            {
                                // Keeps the latest date across all series and games, taken after
                                // resolverDate may have moved it.
                                dateFinPhase = leMatch.DateDuMatch;
                            }

                            // ENREGISTRE LE MATCH
                            Calendrier_DAO.PersisterUnMatch(leMatch);

                            // AJOUTE UNE CORRESPONDANCE D'ID AU MATCH
                            int idMatch = leMatch.IdMatch;
                            // Links the stored match to its game number j, series index i, tour,
                            // year, conference, group and phase id; the final ranking later finds
                            // results through these rows.
                            Calendrier_SVC.AjouterPlayoffsCorrespondance(idCompetition, idMatch, (byte)j, (byte)i, tour, annee, idConference_home, idGroupe_home, _id);

                            // SI EQUIPE NATIONALE -> AJOUTE REFERENCE MATCH
                            if (Equipes_SVC.RechercherEquipeParId(idEquipeHomeApresReloquage) is EquipeNationale)
                            {
                                // Only the home team's type is checked; when it is a national
                                // team, the match is added to both teams.
                                EquipesNationales_SVC.AjouterUnMatchAUneEquipeNationale(idEquipeHomeApresReloquage, leMatch);
                                EquipesNationales_SVC.AjouterUnMatchAUneEquipeNationale(idEquipeAwayApresReloquage, leMatch);
                            }

                            // AJOUTE UN EVENEMENT POUR VERIFIER LES PLAYOFFS
                            if (j > (((double)nombreMatchs) / 2) && nombreMatchs > 1 || nombreMatchs == 1)
                            {
                                // && binds tighter than ||, so a check is added for each game past
                                // half the series, or for a single game; e.g. 7 games give checks
                                // after games 4 to 7, 2 games only after game 2. Each check is
                                // dated the day after its game.
                                DateTime laDateEvenement = leMatch.DateDuMatch.AddDays(1);
                                // Carries competition, series index, tour, match id, conference,
                                // phase id and group, with 0 as the last argument in the opening
                                // round.
                                Evenements_SVC.AjouterEvenement(0, laDateEvenement.Day,
                                    laDateEvenement.Month, laDateEvenement.Year, new VerifierPlayoff(), idCompetition, i,
                                    tour, idMatch, idConference_home, base.Id, (int)idGroupe_home, 0, 0);
                            }

                            // SYNCHRONISE LES DATES DES PROCHAINS TOURS
                            laDateBracket = base.RechercherLaProchaineDate(laDateBracket, (byte)j, annee, tour, 1);
                        }
                    }

                    // i advances even for a skipped index, so every index up to nombreBrackets - 1
                    // is visited once.
                    i++;
                }

                // If no series was created, dateFinPhase is still default(DateTime) and the end
                // event is dated one day after it.
                dateFinPhase = dateFinPhase.AddDays(1);
                byte tourSuivant = Calendrier_CONSTANTES.RechercherTourSuivant(tour);

                // A result of 200 from RechercherTourSuivant is treated as the end of the tour
                // sequence; it or a next tour beyond a non-zero TourMax selects FinPhase instead
                // of FinTourPhase.
                if (tourSuivant == 200 || (base.TourMax != 0 && tourSuivant > base.TourMax))
                {
                    // FinPhase receives the phase id in the position where FinTourPhase receives
                    // the tour, which in turn is followed by the phase id.
                    Evenements_SVC.AjouterEvenement(0, dateFinPhase.Day, dateFinPhase.Month, dateFinPhase.Year, new FinPhase(), idCompetition, base.Id, 0, 0, 0, 0, 0, 0, tourMin);
                }
                else
                {
                    // AJOUTER EVENEMENT CLASSEMENT PLAYOFFS POUR TOUR
                    Evenements_SVC.AjouterEvenement(0, dateFinPhase.Day, dateFinPhase.Month, dateFinPhase.Year, new FinTourPhase(), idCompetition, tour, base.Id, 0, 0, 0, 0, 0, tourMin);
                }


                // Progress is recorded with the phase order only after all games and events exist.
                Competitions_SVC.UpdateAvancementChampionnat(competition.Id, base.Ordre);

                // RESILIE LES EQUIPES QUI NE SONT PAS QUALIFIEES
                DisqualifierLesEquipesEliminees(equipesQualifieesPhase, phasePrecedente);
            }
            catch (Exception ex)
            {
                // Any failure stops the round; the exception is logged with the method name and
                // not rethrown, so the caller gets no signal.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerPremierTour"));
            }
        }

        /// <summary>
        /// Creates the series of tour once ancien_tour is finished; unlike the opening round it
        /// sends no emails, adds no national-team match references and releases no teams.
        /// </summary>
        private void CreerTourSuivant(Competition competition, byte tour, byte ancien_tour)
        {
            try
            {
                Int16 annee = Calculs.GetAnneeDebut();
                // Sert au calcul des matchs
                PhaseCompetition phasePrecedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));

                DateTime dateFinPhase = new DateTime();
                int idCompetition = competition.Id;

                // NOUVEAU TOUR
                int nombreEquipesEnCompetition = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);

                // Series length before the final check; replaced by _nombreMatchsFinale for a
                // single series.
                int nombreMatchs = _nombreMatchs;

                int tourMin = 0;

                // Every series of the new tour starts from this date: the day after the current
                // game date, passed through RechercherLaProchaineDate for ancien_tour with game
                // number 0.
                DateTime uneDate = Partie_Memoire.DateActuelle.AddDays(1);
                uneDate = base.RechercherLaProchaineDate(uneDate, 0, annee, ancien_tour, 0);

                int i = 0;

                // Entries for the new tour come from _listeBrackets, or are generated from the
                // previous phase and ancien_tour when none are defined.
                List<CompetitionBracket> brackets = _listeBrackets.Where(u => u.Tour == tour).ToList();

                if (brackets == null || brackets.Count == 0)
                    brackets = CompetitionBrackets_SVC.GenererDesBracketsTourSuivantParDefaut(competition.Id, tour, this, phasePrecedente, nombreEquipesEnCompetition,ancien_tour);

                // nombreEquipesEnCompetition holds what RechercherNombreDeMatchsDepuisLeTour
                // returns for the tour, the series count; a value of 1 marks the final.
                if (nombreEquipesEnCompetition == 1)
                {
                    nombreMatchs = _nombreMatchsFinale;
                    tourMin = 1;
                }

                // brackets needs at least one entry; the tour is taken from it as in the opening
                // round.
                tour = brackets[0].Tour;

                // The resolver here gets an empty team list instead of the qualified teams.
                DeterminerDateMatch resolverDate = new DeterminerDateMatch(new List<int>(), -3, 7, _ecartMatchs <= 1);

                int j = 0;

                // The loop bound is the series count for the tour, not the highest bracket index,
                // so indexes without two entries are skipped.
                while (i < nombreEquipesEnCompetition)
                {
                    // on recupere les brackets en cours, tri?s par "idbracket"
                    List<CompetitionBracket> currentBrackets = brackets.Where(u => u.IndexMatch == i).OrderBy(u => u.Id).ToList();

                    if (currentBrackets != null && currentBrackets.Count == 2)
                    {
                        // An empty list is passed, unlike the opening round, so the bracket entry
                        // and phasePrecedente drive the team lookup.
                        int idEquipe_home = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, currentBrackets[0], phasePrecedente, annee, new List<int>());
                        int idEquipe_away = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, currentBrackets[1], phasePrecedente, annee, new List<int>());

                        int idConference_home = currentBrackets[0].IdConference;
                        byte idGroupe_home = currentBrackets[0].IdGroupe;

                        DateTime laDateBracket = uneDate;

                        // Ranks are always read from phasePrecedente here, whatever the bracket
                        // provenance, and decide hosting as in the opening round: the lower rank
                        // hosts odd games, and equal ranks favour the bracket's away team.
                        int classementEquipeHome = LibSVC.Classements.Classements_SVC.RechercherClassementEquipe(phasePrecedente, idEquipe_home, annee);
                        int classementEquipeAway = LibSVC.Classements.Classements_SVC.RechercherClassementEquipe(phasePrecedente, idEquipe_away, annee);
                        int idEquipeHome_Classement = 0;
                        int idEquipeAway_Classement = 0;
                        int idEquipeReloque = 0;
                        int idAdversaireEquipeReloqee = 0;
                        if (classementEquipeHome < classementEquipeAway)
                        {
                            idEquipeHome_Classement = idEquipe_home;
                            idEquipeAway_Classement = idEquipe_away;
                            idEquipeReloque = idEquipe_away;
                            idAdversaireEquipeReloqee = idEquipe_home;
                        }
                        else
                        {
                            idEquipeHome_Classement = idEquipe_away;
                            idEquipeAway_Classement = idEquipe_home;
                            idEquipeReloque = idEquipe_home;
                            idAdversaireEquipeReloqee = idEquipe_away;
                        }

                        // k plays the role of j in the opening round, with the same host
                        // alternation, weekday move and date resolution.
                        for (int k = 1; k <= nombreMatchs; k++)
                        {
                            int idEquipeHomeApresReloquage = idEquipeHome_Classement;
                            int idEquipeAwayApresReloquage = idEquipeAway_Classement;

                            // SI DOMICILE = EQUIPE RELOQUEE => LE CONTRAIRE
                            if (k % 2 == 0)
                            {
                                idEquipeHomeApresReloquage = idEquipeReloque;
                                idEquipeAwayApresReloquage = idAdversaireEquipeReloqee;
                            }

                            // on adapte la date pour que ca soit coherent avec le reste du calendrier
                            DayOfWeek jour = RechercherLeJourAuquelSeDisputeLeMatch(k, 0, 0, tour, laDateBracket.DayOfWeek);

                            // 3. date
                            while (laDateBracket.DayOfWeek != jour)
                                laDateBracket = laDateBracket.AddDays(1);

                            // CREATION CALENDRIER MATCH
                            CalendrierMatch leMatch = new CalendrierMatch(idCompetition, idEquipeHomeApresReloquage, idEquipeAwayApresReloquage, 0, 
                                                                            laDateBracket, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, tour, 0, 
                                                                                _id, idGroupe_home);

                            // Same shared resolver, applied before the date is compared with
                            // dateFinPhase.
                            resolverDate.DeterminerDateDuMatch(leMatch);

                            // RECHERCHE LA DATE DE FIN LA PLUS TARDIVE POUR DEMARRER A LA SUIVANTE AUQUEL ON AJOUTE 1 JOUR
                            if (dateFinPhase.CompareTo(leMatch.DateDuMatch) < 0)
                            {
                                dateFinPhase = leMatch.DateDuMatch;
                            }

                            // ENREGISTRE LE MATCH
                            Calendrier_DAO.PersisterUnMatch(leMatch);

                            // AJOUTE UNE CORRESPONDANCE D'ID AU MATCH
                            int idMatch = leMatch.IdMatch;
                            // k and i are stored as game number and series index, which is how the
                            // final ranking regroups games into series.
                            Calendrier_SVC.AjouterPlayoffsCorrespondance(idCompetition, idMatch, (byte)k, (byte)i, tour, annee, idConference_home, idGroupe_home, _id);

                            // AJOUTE UN EVENEMENT POUR VERIFIER LES PLAYOFFS
                            if (k > (((double)nombreMatchs) / 2) && nombreMatchs > 1 || nombreMatchs == 1)
                            {
                                // Same second-half rule as the opening round; this call passes
                                // tourMin last, so checks in a final carry 1.
                                DateTime laDateEvenement = leMatch.DateDuMatch.AddDays(1);
                                Evenements_SVC.AjouterEvenement(0, laDateEvenement.Day,
                                    laDateEvenement.Month, laDateEvenement.Year, new VerifierPlayoff(), idCompetition, i,
                                    tour, idMatch, idConference_home, base.Id, idGroupe_home, 0, tourMin);
                            }

                            // Moves laDateBracket to the next game date using game number k and
                            // the new tour.
                            laDateBracket = base.RechercherLaProchaineDate(laDateBracket, (byte)k, annee, tour, 1);
                        }
                    }

                    j++;
                    i++;
                }

                // One day after the latest game of the tour, or after default(DateTime) if no
                // series was created.
                dateFinPhase = dateFinPhase.AddDays(1);
                byte tourSuivant = Calendrier_CONSTANTES.RechercherTourSuivant(tour);

                // Same end test as the opening round, deciding between FinPhase and FinTourPhase.
                if (tourSuivant == 200 || (base.TourMax != 0 && tourSuivant > base.TourMax))
                {
                    Evenements_SVC.AjouterEvenement(0, dateFinPhase.Day, dateFinPhase.Month, dateFinPhase.Year, new FinPhase(), idCompetition, base.Id, 0, 0, 0, 0, 0, 0, tourMin);
                }
                else
                {
                    // SINON AJOUTER EVENEMENT CLASSEMENT PLAYOFFS POUR TOUR
                    Evenements_SVC.AjouterEvenement(0, dateFinPhase.Day, dateFinPhase.Month, dateFinPhase.Year, new FinTourPhase(), idCompetition, tour, base.Id, 0, 0, 0, 0, 0, tourMin);
                }

                // Progress is recorded with the phase order after the round is written.
                Competitions_SVC.UpdateAvancementChampionnat(competition.Id, base.Ordre);
            }
            catch (Exception ex)
            {
                // Logged and not rethrown, so a failed round leaves the caller uninformed.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerTourSuivant"));
            }
        }

        // DISQUALIFIE LES EQUIPES QUI NE SONT PLUS QUALIFIEES POUR LA PHASE
        // INTERNATIONALE SEULEMENT !!!!!
        private void DisqualifierLesEquipesEliminees(List<int> _equipesQualifiees, PhaseCompetition phase_precedente)
        {
            // Ends the national-team gathering of each team in phase_precedente that is not in
            // _equipesQualifiees; with no previous phase, or one that is neither a PhaseClassement
            // nor a PhaseElimination, nothing happens.
            try
            {
                // S'IL Y A UNE PHASE PRECEDENTE
                if (phase_precedente != null)
                {
                    // SI IL S'AGIT D'UN PHASE DE TYPE PHASE DE CLASSEMENT
                    if (phase_precedente is PhaseClassement)
                    {
                        // Every team in the ranking phase's standings is checked; e.g. a pool
                        // phase of 24 teams feeding 16 playoff places ends 8 gatherings.
                        List<Classement> liste = Classements_SVC.RechercherTousLesClassementsDeLaPhase(phase_precedente, false);

                        for (int i = 0; i < liste.Count; i++)
                        {
                            if (!_equipesQualifiees.Contains(liste[i].IdEquipe))
                                EquipesNationales_SVC.FinDuRassemblement(liste[i].IdEquipe);
                        }
                    }
                    // SI IL S'AGIT D'UN PHASE DE TYPE PHASE A ELIMINATION
                    else if (phase_precedente is PhaseElimination)
                    {
                        // For an elimination phase, the candidates are all teams found in that
                        // phase's calendar.
                        List<int> liste = Calendrier_SVC.RechercherToutesLesEquipesDUnePhaseAElimination(phase_precedente);

                        for (int i = 0; i < liste.Count; i++)
                        {
                            if (!_equipesQualifiees.Contains(liste[i]))
                                EquipesNationales_SVC.FinDuRassemblement(liste[i]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DisqualifierLesEquipesEliminees"));
            }
        }

        /// <summary>
        /// Returns the teams qualified at the start: the host nation's team, when the competition
        /// venue for the year maps to one for this sex, is put in the pre-qualified list given to
        /// RechercherLesEquipesQualifieesAuDebut. annee 0 selects the current season start year.
        /// </summary>
        public List<Int32> RechercherLesEquipesQualifieesPourLaCompetition(Competition competition, Int16 annee = 0)
        {
            var equipesQualifiees = new List<int>();

            try
            {
                if (annee == 0)
                    annee = Calculs.GetAnneeDebut();

                // The cast requires an international competition; any other type throws, which is
                // logged, and the method returns an empty list.
                CompetitionInternationale competitionInternationale = (CompetitionInternationale)competition;

                // The venue is read with the phase's _idCompetition and the year, not
                // competition.Id.
                int idEquipeNationaleHote = EquipesNationales_SVC.RechercherEquipeNationaleIdParPays(CompetitionsNationales_DAO.RechercherLeLieuDeLaCompetition(_idCompetition, annee), competition.Sexe);

                List<int> listeQualifies = new List<int>();

                // Only a positive id is added as host.
                if (idEquipeNationaleHote > 0)
                    listeQualifies.Add(idEquipeNationaleHote);

                equipesQualifiees = RechercherLesEquipesQualifieesAuDebut(competition, listeQualifies, annee);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQualifieesPourLaCompetition"));
            }
            // equipesQualifiees is replaced only by the final assignment, so on failure the empty
            // list is returned.
            return equipesQualifiees;
        }

        #endregion

        #region METHODES VIRTUELLES PUBLIQUES

        // CREATION DU CALENDRIER DE LA PHASE
        public override void CreerCalendrierPhase(Competition competition)
        {
            // The cast throws for a non-international competition, and this method has no catch of
            // its own.
            CompetitionInternationale competitionInternationale = (CompetitionInternationale)competition;

            // Years between the current season and the championship start; e.g. Frequence 4 with
            // ecart 8 gives 0 and the phase is created, ecart 6 gives 2 and an order-0 phase is
            // skipped.
            int ecart = Math.Abs(Calculs.GetAnneeDebut() - competition.Regles.DateDebutChampionnat.Year);

            // SI LA PHASE PRECEDENTE > 0 => PAS DU DEBUT DU CHAMPIONNAT
            // CI-DESSOUS, pas necessairement compatible aver tournois de winter league, finale hockey europe, asean football championship (challenge cup), ect.
            if (_ordre > 0 || (ecart % competitionInternationale.Frequence == 0))
            {
                // Passing TIRAGE_AU_SORT as the finished tour selects the opening-round path.
                CreerCalendrierTourSuivant(competition, (byte)TypeTour.TIRAGE_AU_SORT, 0);
            }
        }

        // CREATION TOUR SUIVANT
        // DEPEND DU DERNIER TOUR
        public override void CreerCalendrierTourSuivant(Competition competition, byte tour_termine, int id_conference)
        {
            // Called with TIRAGE_AU_SORT from CreerCalendrierPhase for the opening round,
            // otherwise with the tour just finished to build the next one.
            try
            {
                if (tour_termine == (byte)TypeTour.TIRAGE_AU_SORT)
                {
                    CreerPremierTour(competition);
                }
                else
                {
                    // TOUR SUIVANT
                    byte tourSuivant = Calendrier_CONSTANTES.RechercherTourSuivant(tour_termine);

                    // SI PAS LE TOUR FINAL => TOUR SUIVANT
                    if (tourSuivant != 200 && (_tourMax == 0 || tourSuivant <= _tourMax))
                    {
                        // Reached only when a next tour exists within _tourMax; a round failing
                        // this test was given a FinPhase event instead of FinTourPhase when it was
                        // created.
                        CreerTourSuivant(competition, tourSuivant, tour_termine);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierTourSuivant"));
            }
        }

        // RETOURNE CLASSEMENT FINAL DE LA PHASE
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            // Appends to classement and returns it: tours are walked from FINALE backwards while
            // EstCeQueLeTourEstPosterieur holds against SEIZE_FINALE, adding a final's winner
            // first and then each tour's losers by series index. The result is champion,
            // runner-up, then losers of each earlier tour; afterwards all teams of the competition
            // are released.
            try
            {
                // Item1 is the connection used by every query; Item2 decides whether the
                // connection is reset at the end.
                DatabaseInfos laConnexion = Connexion_Bdd.getCurrentSQLiteConnection();

                int idCompetition = _idCompetition;

                Competition competition = Competitions_SVC.RechercherCompetitionParId(_idCompetition);
                PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));

                Int16 annee = Calculs.GetAnneeDebut();

                // The walk starts at the final and moves back one tour per pass.
                byte tour = (byte)TypeTour.FINALE;

                // RECHERCHE JUSQU'AU DERNIER TOUR
                // TANT QUE LE TOUR N'EST PAS PLUS ANCIEN QUE LE PREMIER TOUR DE CE PLAYOFFS
                while (Calendrier_CONSTANTES.EstCeQueLeTourEstPosterieur(tour, (byte)TypeTour.SEIZE_FINALE, true))
                {
                    // Series count of this tour, sizing both arrays; slots never filled stay 0 and
                    // are not appended.
                    int nb = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);

                    int i = 0;

                    int[] equipes_qualifiees = new int[nb];
                    int[] equipes_eliminees = new int[nb];

                    while (i < nb)
                    {
                        // Returns one row per played game of series i in this tour, year and
                        // phase: only matches with a DYN_resultat row are joined, so unplayed
                        // games are absent. There is no ORDER BY, so the first row is whichever
                        // one SQLite returns first.
                        using (SQLiteCommand command = new SQLiteCommand("SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,DYN_resultat.home_score, DYN_resultat.away_score " +
                                    " FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier" +
                                    " WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match " +
                                    "AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) " +
                                    "AND DYN_resultat.id_match = DYN_playoff_correspondance.id_match " +
                                    "AND DYN_playoff_correspondance.id_competition=@idCompetition " +
                                    "AND DYN_playoff_correspondance.tour=@tour " +
                                    "AND DYN_playoff_correspondance.annee=@annee " +
                                    "AND DYN_playoff_correspondance.id_phase=@idPhase " +
                                "AND DYN_playoff_correspondance.index_match=@indexMatch", laConnexion.Item1))
                        {
                            command.Parameters.AddWithValue("@idCompetition", idCompetition);
                            command.Parameters.AddWithValue("@tour", tour);
                            command.Parameters.AddWithValue("@annee", annee);
                            command.Parameters.AddWithValue("@idPhase", base.Id);
                            command.Parameters.AddWithValue("@indexMatch", i);

                            using (SQLiteDataReader reader = command.ExecuteReader())
                            {
                                // home
                                int nb_victoires_home = 0;
                                // away
                                int nb_victoires_away = 0;

                                // [0] id_team_home
                                // [1] id_team_away
                                int[] idsEquipe = new int[2];

                                // k only marks the first row, whose home and away teams fix
                                // idsEquipe for the whole series.
                                int k = 0;

                                // total_ecart_home sums the goals of idsEquipe[0] and
                                // total_ecart_away those of idsEquipe[1] across all games of the
                                // series.
                                int total_ecart_home = 0;
                                int total_ecart_away = 0;


                                while (reader.Read())
                                {
                                    if (k == 0)
                                    {
                                        idsEquipe[0] = Convert.ToInt32(reader["equipe_home"]);
                                        idsEquipe[1] = Convert.ToInt32(reader["equipe_away"]);
                                    }

                                    int home_score = Convert.ToInt32(reader["home_score"]);
                                    int away_score = Convert.ToInt32(reader["away_score"]);

                                    // Each row is mapped back to the first row's orientation: if
                                    // the row's home team is idsEquipe[0], scores are added as
                                    // read, otherwise swapped.
                                    if (home_score > away_score)
                                    {
                                        if (idsEquipe[0] == Convert.ToInt32(reader["equipe_home"]))
                                        {
                                            nb_victoires_home++;

                                            total_ecart_home += home_score;
                                            total_ecart_away += away_score;
                                        }
                                        else
                                        {
                                            nb_victoires_away++;

                                            total_ecart_home += away_score;
                                            total_ecart_away += home_score;
                                        }
                                    }
                                    // AWAY WIN
                                    else
                                    {
                                        // This branch takes every row where home_score is not
                                        // greater than away_score, level scores included, and
                                        // credits the row's away side with the win.
                                        if (idsEquipe[1] == Convert.ToInt32(reader["equipe_away"]))
                                        {
                                            nb_victoires_away++;

                                            total_ecart_home += home_score;
                                            total_ecart_away += away_score;
                                        }
                                        else
                                        {
                                            nb_victoires_home++;

                                            total_ecart_home += away_score;
                                            total_ecart_away += home_score;
                                        }
                                    }

                                    k++;
                                }

                                reader.Close();

                                // SI NOMBRE PAIR => IL PEUT Y AVOIR AUTANT DE VICTOIRES DANS LES 2 EQUIPES, SEUL LES BUTS SERVENT
                                if ((nb == 1 ? _nombreMatchsFinale : _nombreMatchs) % 2 == 0)
                                {
                                    // Even series are decided on aggregate goals; e.g. A beats B
                                    // 2-1 at home and B beats A 1-0 at home gives 2-2, which is
                                    // not greater, so idsEquipe[1] goes through.
                                    if (total_ecart_home > total_ecart_away)
                                    {
                                        equipes_qualifiees[i] = idsEquipe[0];
                                        equipes_eliminees[i] = idsEquipe[1];
                                    }
                                    else
                                    {
                                        equipes_qualifiees[i] = idsEquipe[1];
                                        equipes_eliminees[i] = idsEquipe[0];
                                    }
                                }
                                // SI NOMBRE IMPAIR => PAS D'EGALITE => COMPTER LE NOMBRE DE VICTOIRE
                                else
                                {
                                    // Odd series are decided on wins; e.g. a best of 7 ending 4-2
                                    // for idsEquipe[0] qualifies it, while equal wins favour
                                    // idsEquipe[1].
                                    if (nb_victoires_home > nb_victoires_away)
                                    {
                                        equipes_qualifiees[i] = idsEquipe[0];
                                        equipes_eliminees[i] = idsEquipe[1];
                                    }
                                    else
                                    {
                                        equipes_qualifiees[i] = idsEquipe[1];
                                        equipes_eliminees[i] = idsEquipe[0];
                                    }
                                }


                                i++;

                                // SI PAS D'ID TEAM x ET AWAY => BREAK !!!
                                if (idsEquipe[0] == 0 && idsEquipe[1] == 0)
                                {
                                    // A series with no rows leaves idsEquipe at 0 and 0, which
                                    // ends the scan of this tour; later slots stay 0.
                                    i = nb;
                                }
                            }
                        }
                    }

                    // INVERSE L'ORDRE
                    // S'IL EXISTE QUE 1 SERIE => C'EST QUE C'ETAIT UNE FINALE !!!!
                    if (nb == 1)
                    {
                        // Only the final's winner is added as a winner; winners of earlier tours
                        // are already in the list as losers of later tours or as champion.
                        if (equipes_qualifiees[0] != 0)
                            classement.Add(equipes_qualifiees[0]);
                    }

                    for (int incIm = 0; incIm < equipes_eliminees.Length; incIm++)
                    {
                        if (equipes_eliminees[incIm] > 0)
                            classement.Add(equipes_eliminees[incIm]);
                    }


                    // RechercherTourPrecedent returning the same tour means there is no earlier
                    // one, and tour is set to 0 for the loop test.
                    byte nouveauTour = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherTourPrecedent(tour, true);

                    // S'IL N'Y A PAS DE TOUR PRECEDENT
                    if (nouveauTour != tour)
                        tour = nouveauTour;
                    else
                        tour = 0;
                }

                // All teams of the competition are released once the ranking is built.
                CompetitionsNationales_SVC.LibererToutesLesEquipes(_idCompetition);

                // The connection is reset only when Item2 is set.
                if (laConnexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLeClassementFinalDeLaPhase"));
            }
            // Returns the caller's list, changed in place; after a failure it holds whatever had
            // been appended so far.
            return classement;
        }

        #endregion

        #region PROPRIETES HERITEES
        /// <summary>
        /// Display name of the phase, read from the localized resource TOUR_ELIMINATOIRE.
        /// </summary>
        public override string NomPhase
        {
            get { return Localisation.GetStringFromResources("TOUR_ELIMINATOIRE"); }
        }
        #endregion
    }
}
