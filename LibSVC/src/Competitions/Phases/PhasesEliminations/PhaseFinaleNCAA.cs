/*
 * Schedules and ranks a knockout phase whose field comes from an earlier phase's conference
 * standings. The first call builds a First Four round. Each later call builds the round after the
 * one just finished, seeding the first main round from qualifier lists and filling later rounds
 * from earlier brackets. Qualifiers are the conference winners plus the best remaining teams by
 * RPI, and the four lowest-RPI teams of each group are split off for the First Four. Each round
 * builder reads brackets from _listeBrackets or generates defaults, picks each series' host,
 * persists every game with a playoff correspondence row, and queues result-check and end-of-round
 * events. Every method catches and logs its own exceptions through Monitoring, so callers get
 * default or partial results rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Calendriers;
using LibDAO.Calendriers;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions.Phases.PhasesEliminations
{
    /// <summary>
    /// Rounds are created one at a time through CreerCalendrierTourSuivant, driven by the code of
    /// the round that just finished, while RetournerLeClassementFinalDeLaPhase rebuilds the final
    /// order afterwards from stored results.
    /// </summary>
    public  class PhaseFinaleNCAA : PhasePlayoffs
    {
        /// <summary>
        /// All phase settings used below (_nombreMatchs, _nombreMatchsFinale, _listeBrackets,
        /// _ordre, _id) come from the reader row handled by the base constructor.
        /// </summary>
        public PhaseFinaleNCAA(SQLiteDataReader r)
            : base(r)
        {

        }

        /// <summary>
        /// Starting the phase reuses the dispatcher with 150 as the finished round, which routes
        /// straight to CreerFirstFour.
        /// </summary>
        public override void CreerCalendrierPhase(Competition competition)
        {
            CreerCalendrierTourSuivant(competition, (byte)150, 0);
        }

        /// <summary>
        /// Dispatches on the finished round. Code 150 builds the First Four. Otherwise
        /// Calendrier_CONSTANTES gives the next round code: 20 builds the seeded first round, 200
        /// builds nothing, and any other code builds that round from the finished round's brackets.
        /// </summary>
        public override void CreerCalendrierTourSuivant(Competition competition, byte tour_termine, int id_conference)
        {
            try
            {
                if (tour_termine == 150)
                {
                    CreerFirstFour(competition);
                }
                else
                {
                    byte tour = Calendrier_CONSTANTES.RechercherTourSuivant(tour_termine);

                    if (tour == 20)
                        CreerPremierTourTournoiFinal(competition);
                    else if (tour != 200)
                    {
                        CreerTourSuivantTournoiFinal(competition, tour, tour_termine);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierTourSuivant"));
            }
        }

        /// <summary>
        /// Walks the rounds backwards from 80, working out each series' winner and loser from
        /// stored game scores. It appends to the caller's list the last winner when a round has a
        /// single series, then each round's losers. So the order is the winner of 80, the loser of
        /// 80, then the losers of each earlier round in match-index order.
        /// </summary>
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            try
            {
                DatabaseInfos modeConnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                int idCompetition = _idCompetition;
                short annee = Calculs.GetAnneeDebut();
                // The walk starts at round 80 and steps back through RechercherTourPrecedent while
                // EstCeQueLeTourEstPosterieur(tour, 10, true) holds.
                byte tourFinHandicap = 80;

                while (Calendrier_CONSTANTES.EstCeQueLeTourEstPosterieur(tourFinHandicap, (byte)10, true))
                {
                    // The number of series in a round comes from the round code, not from the
                    // stored brackets, so the arrays below are sized per round.
                    int nombreMatchs = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tourFinHandicap);
                    int indexMatch = 0;
                    int[] equipe_gagnante = new int[nombreMatchs];
                    int[] equipe_perdante = new int[nombreMatchs];

                    while (indexMatch < nombreMatchs)
                    {
                        // Returns one row per game of the series at this round and index that
                        // already has a result row, carrying both team ids and both scores.
                        using (SQLiteCommand command = new SQLiteCommand("SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,DYN_resultat.home_score, DYN_resultat.away_score " +
                       " FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier " +
                       "WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) AND DYN_resultat.id_match = DYN_playoff_correspondance.id_match AND " +
                       " DYN_playoff_correspondance.id_competition=@id_competition" +
                       " AND DYN_playoff_correspondance.tour=@tour" +
                       " AND DYN_playoff_correspondance.annee=@annee" +
                       " AND DYN_playoff_correspondance.id_phase=@id_phase" +
                       " AND DYN_playoff_correspondance.index_match=@index_match",
                       modeConnexion.Item1))
                        {
                            command.Parameters.AddWithValue("@id_competition", idCompetition);
                            command.Parameters.AddWithValue("@tour", tourFinHandicap);
                            command.Parameters.AddWithValue("@annee", annee);
                            command.Parameters.AddWithValue("@id_phase", Id);
                            command.Parameters.AddWithValue("@index_match", indexMatch);

                            using (SQLiteDataReader r = command.ExecuteReader())
                            {
                                int compteurEquipe_1 = 0;
                                int compteurEquipe_2 = 0;

                                // The first row fixes slot 0 as its home team and slot 1 as its
                                // away team. Wins in every later row are credited by matching ids
                                // against these slots, because hosts swap from game to game.
                                int[] buffer_equipe = new int[2];
                                int compteur = 0;
                                while (r.Read())
                                {
                                    if (compteur == 0)
                                    {
                                        buffer_equipe[0] = Convert.ToInt32(r["equipe_home"]);
                                        buffer_equipe[1] = Convert.ToInt32(r["equipe_away"]);
                                    }

                                    int home_score = Convert.ToInt32(r["home_score"]);
                                    int away_score = Convert.ToInt32(r["away_score"]);

                                    // A home win credits the slot holding that row's home team.
                                    // Any other score, including a tie, credits the slot holding
                                    // the away team. Example: A hosts B and wins 80-70 (slot 0 =
                                    // 1), B hosts A and wins 75-70 (slot 1 = 1), A hosts B and
                                    // loses 60-65 (slot 1 = 2), so B wins the series.
                                    if (home_score > away_score)
                                    {
                                        if (buffer_equipe[0] == Convert.ToInt32(r["equipe_home"]))
                                        {
                                            compteurEquipe_1++;
                                        }
                                        else
                                        {
                                            compteurEquipe_2++;
                                        }
                                    }
                                    else
                                    {
                                        if (buffer_equipe[1] == Convert.ToInt32(r["equipe_away"]))
                                        {
                                            compteurEquipe_2++;
                                        }
                                        else
                                        {
                                            compteurEquipe_1++;
                                        }
                                    }
                                    compteur++;
                                }
                                r.Close();

                                // Equal win counts, including a series with no result rows, make
                                // slot 1 the winner.
                                if (compteurEquipe_1 > compteurEquipe_2)
                                {
                                    equipe_gagnante[indexMatch] = buffer_equipe[0];
                                    equipe_perdante[indexMatch] = buffer_equipe[1];
                                }
                                else
                                {
                                    equipe_gagnante[indexMatch] = buffer_equipe[1];
                                    equipe_perdante[indexMatch] = buffer_equipe[0];
                                }

                                indexMatch++;
                                //BREAK CONDITION
                                if (buffer_equipe[0] == 0 && buffer_equipe[1] == 0)
                                {
                                    // A query with no rows leaves both slots at 0, which stops
                                    // reading further series of this round. The zero entries are
                                    // then skipped when losers are appended.
                                    indexMatch = nombreMatchs;
                                }
                            }
                        }
                    }

                    //===================CLASSEMENT PLAYOFFS FINAUX==========================
                    if (nombreMatchs == 1)
                    {
                        // Only a round with one series adds its winner, so the overall winner goes
                        // in first, ahead of that round's loser.
                        if (equipe_gagnante[0] != 0) classement.Add(equipe_gagnante[0]);
                    }

                    for (int cj = 0; cj < equipe_perdante.Length; cj++)
                    {
                        // Losers are appended in match-index order, and ids of 0 (series never
                        // found) are skipped.
                        if (equipe_perdante[cj] > 0) classement.Add(equipe_perdante[cj]);
                    }

                    // When no earlier round is returned (the same code comes back),
                    // tourFinHandicap is set to 0 before the loop test runs again.
                    byte tourSuivant = Calendrier_CONSTANTES.RechercherTourPrecedent(tourFinHandicap, true);

                    if (tourSuivant != tourFinHandicap)
                        tourFinHandicap = tourSuivant;
                    else
                        tourFinHandicap = 0;
                }

                // The shared connection is reset only when the connection info flags it through
                // Item2.
                if (modeConnexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLeClassementFinalDeLaPhase"));
            }
            // The same list instance passed in is returned, with the new ids appended. After an
            // exception it holds whatever was added before the failure.
            return classement;
        }


        /// <summary>
        /// Builds round 20 from the qualifier list that excludes the eight First Four teams. For
        /// each bracket pair it schedules a series of _nombreMatchs games, sends qualification
        /// emails and queues check events. It ends with a FinTourPhase event the day after the
        /// latest game.
        /// </summary>
        public void CreerPremierTourTournoiFinal(Competition competition)
        {
            try
            {
                DateTime dateMax = new DateTime();
                int idCompetition = competition.Id;
                short annee = Calculs.GetAnneeDebut();
                // Standings and bracket lookups use the rules phase at index _ordre - 1.
                PhaseCompetition phasePlayoffs = competition.Regles.RechercherPhaseDepuisIndex((byte) (_ordre - 1));
                int nombreDequipes = _nombreEquipesTotal;
                int nombreDeMatchParTour = _nombreMatchs;
                
                DateTime dateMatch = Partie_Memoire.DateActuelle;

                // Games are only placed on Tuesday, Thursday or Saturday, so the start date is
                // moved forward from the current game date to the first such day.
                while (dateMatch.DayOfWeek != DayOfWeek.Saturday && dateMatch.DayOfWeek != DayOfWeek.Tuesday &&dateMatch.DayOfWeek != DayOfWeek.Thursday)
                {
                    dateMatch = dateMatch.AddDays(1);
                }

                int match_index = 0;
                byte tour = 20;
                // Stored brackets for round 20 take priority. Default brackets are generated only
                // when none exist.
                List<CompetitionBracket> competitionBrackets = _listeBrackets.Where(u => u.Tour == tour).ToList();
                if (competitionBrackets == null || competitionBrackets.Count == 0)
                    competitionBrackets = CompetitionBrackets_SVC.GenererDesBracketsPremierTourParDefaut(competition.Id, tour, this, phasePlayoffs, NombreEquipesTotal);

                // The series count is the highest IndexMatch plus one, so an index with no bracket
                // pair still takes a slot and is skipped below.
                int nombreMatchs = competitionBrackets.OrderByDescending(u => u.IndexMatch).FirstOrDefault().IndexMatch + 1;
                tour = competitionBrackets[0].Tour;

                // Only list [2] is used here: every qualifier except the four auto-bid and four
                // at-large teams kept aside for the First Four.
                List<ClassementConferenceNCAA>[] equipesQualifieesPourLeTournoiFinal = RechercherLesEquipesQualifieesPourleTournoiFinal(competition);
                DeterminerDateMatch determinerDateMatch = new DeterminerDateMatch(new List<int>(), -3, 7, true);

                while (match_index < nombreMatchs)
                {
                    //On sort les matchs dans le bon ordre en récupérant la position de l'équipe qualifiée
                    List<CompetitionBracket> listeMatch = competitionBrackets.Where(u => u.IndexMatch == match_index).OrderBy(u => u.Id).ToList();
                    
                    // An index is scheduled only when exactly two bracket entries exist for it.
                    // They are ordered by Id, so the lower Id is treated as the first team.
                    if (listeMatch != null && listeMatch.Count == 2)
                    {
                        // Every series restarts from the same round start date, so all series of
                        // the round run over the same days.
                        DateTime dateMatch_copy = dateMatch;

                        int idEquipeHome = RechercherIdEquipeQualifieeTournoiFinal(listeMatch[0], phasePlayoffs, annee, equipesQualifieesPourLeTournoiFinal[2]);
                        int idEquipeAway = RechercherIdEquipeQualifieeTournoiFinal(listeMatch[1], phasePlayoffs, annee, equipesQualifieesPourLeTournoiFinal[2]);

                        Equipe _equipeHome = Equipes_SVC.RechercherEquipeParId(idEquipeHome);
                        Equipe _equipeAway = Equipes_SVC.RechercherEquipeParId(idEquipeAway);

                        // Both teams get a qualification email before any of their games is
                        // created.
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, idEquipeHome);
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, idEquipeAway);

                        //On défini qui joue le premier match à domicile.
                        int posEquipeHome = listeMatch[0].PositionEquipePhasePrecedente;
                        // The bracket positions are the seeds from the previous phase, and the
                        // lower position hosts the odd-numbered games.
                        int posEquipeAway = listeMatch[1].PositionEquipePhasePrecedente;

                        int equipe_en_cours_home = 0;
                        int equipe_en_cours_away = 0;

                        int buffer_home = 0;
                        int buffer_away = 0;

                        // Example: positions 3 and 14 give the position-3 team games 1, 3 and 5 at
                        // home, and the other team games 2 and 4. The buffer pair holds the
                        // swapped sides used on even games.
                        if (posEquipeHome < posEquipeAway)
                        {
                            equipe_en_cours_home = idEquipeHome;
                            equipe_en_cours_away = idEquipeAway;

                            buffer_home = idEquipeAway;
                            buffer_away = idEquipeHome;
                        }
                        else
                        {
                            equipe_en_cours_home = idEquipeAway;
                            equipe_en_cours_away = idEquipeHome;

                            buffer_home = idEquipeHome;
                            buffer_away = idEquipeAway;
                        }

                        int compteurMatch = 1;

                        while (compteurMatch <= nombreDeMatchParTour)
                        {
                            int equipe_home = equipe_en_cours_home;
                            int equipe_away = equipe_en_cours_away;

                            if (compteurMatch % 2 == 0)
                            {
                                //Inversement des terrains
                                equipe_home = buffer_home;
                                equipe_away = buffer_away;
                            }

                            // The venue team is whichever loaded Equipe matches this game's home
                            // id. IdSalle is used only when that team is an EquipeClub, otherwise
                            // the venue is 0.
                            Equipe equipeHome = _equipeAway;

                            if (equipe_home == _equipeHome.IdEquipe)
                                equipeHome = _equipeHome;

                            // After the previous game the copy was advanced one day, so this moves
                            // it to the next Tuesday, Thursday or Saturday. Example: a Tuesday
                            // game is followed by one on Thursday.
                            while (dateMatch_copy.DayOfWeek != DayOfWeek.Tuesday && dateMatch_copy.DayOfWeek != DayOfWeek.Thursday && dateMatch_copy.DayOfWeek != DayOfWeek.Saturday)
                            {
                                dateMatch_copy = dateMatch_copy.AddDays(1);
                            }

                            DateTime tmpDateSalle = dateMatch_copy;
                            CalendrierMatch _match = new CalendrierMatch(idCompetition, equipe_home, equipe_away, (equipeHome is EquipeClub) ? ((EquipeClub)equipeHome).IdSalle : 0, tmpDateSalle, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, tour, 0, _id, 0);
                            
                            //On défini la date du match
                            determinerDateMatch.DeterminerDateDuMatch(_match);

                            // dateMax ends as the latest date after DeterminerDateDuMatch has
                            // adjusted each game, and the end-of-round event is based on it.
                            if (dateMax.CompareTo(_match.DateDuMatch) < 0)
                            {
                                dateMax = _match.DateDuMatch;
                            }

                            // IdMatch is read after persisting, and it links the game to its
                            // playoff correspondence row and its check event.
                            Calendrier_DAO.PersisterUnMatch(_match);
                            int idMatch = _match.IdMatch;
                            // The correspondence row records the game number in the series, the
                            // series index, the round, the season and this phase.
                            // RetournerLeClassementFinalDeLaPhase later queries these rows.
                            Calendrier_SVC.AjouterPlayoffsCorrespondance(idCompetition, idMatch, (byte)compteurMatch, (byte)match_index, tour, annee, 0, 0, _id);

                            double domiMax = nombreDeMatchParTour / 2.0;

                            // A VerifierPlayoff event is queued for the day after each game past
                            // half the series length, and for the single game when the series has
                            // one game. Example: with 5 games, domiMax is 2.5, so games 3, 4 and 5
                            // get events.
                            if ((compteurMatch > domiMax && nombreDeMatchParTour > 1) || nombreDeMatchParTour == 1)
                            {
                                DateTime dateRencontre = _match.DateDuMatch.AddDays(1);
                                Evenements_SVC.AjouterEvenement(0, dateRencontre.Day, dateRencontre.Month, dateRencontre.Year, new VerifierPlayoff(), idCompetition, match_index, tour, idMatch, 0, Id, 0, 0, 0, "");
                            }

                            dateMatch_copy = dateMatch_copy.AddDays(1);

                            compteurMatch++;
                        }
                    }

                    match_index++;
                }

                //1 jour est rajouté pour afficher le résultat lorsque le dernier match est joué
                dateMax = dateMax.AddDays(1);
                // Placed one day after the latest game so the FinTourPhase event comes after every
                // game of the round has been played.
                Evenements_SVC.AjouterEvenement(0, dateMax.Day, dateMax.Month, dateMax.Year, new FinTourPhase(), idCompetition, tour, Id, 0, 0, 0, 0, 0, 0, "");
                // Updates the competition's progress record with this phase's Ordre.
                Competitions_SVC.UpdateAvancementChampionnat(idCompetition, Ordre);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerPremierTourTournoiFinal"));
            }
        }

        /// <summary>
        /// Builds a round after round 20 from the brackets of that round, generating defaults from
        /// ancien_tour when none are stored. Hosting is decided by standing in the phase at index
        /// _ordre - 1, and a one-series round uses the final series length. It ends with FinPhase
        /// when the round after this one is 200, otherwise with FinTourPhase.
        /// </summary>
        public void CreerTourSuivantTournoiFinal(Competition competition, byte tour, byte ancien_tour)
        {
            try
            {

                short annee = Calculs.GetAnneeDebut();
                PhaseCompetition phasePlayoffs = competition.Regles.RechercherPhaseDepuisIndex((byte) (_ordre - 1));
                DateTime dateMax = new DateTime();
                int idCompetition = competition.Id;
                // Despite its name, this is the number of series in the round, as given by the
                // round code. It bounds the series loop below.
                int nombreDequipes = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);
                int nombreDeMatchsParTour = _nombreMatchs;
                int last_game = 0;

                DateTime dateMatch = Partie_Memoire.DateActuelle;

                while (dateMatch.DayOfWeek != DayOfWeek.Saturday && dateMatch.DayOfWeek != DayOfWeek.Tuesday && dateMatch.DayOfWeek != DayOfWeek.Thursday)
                {
                    dateMatch = dateMatch.AddDays(1);
                }
                
                int match_index = 0;
                List<CompetitionBracket> competitionBrackets = _listeBrackets.Where(u => u.Tour == tour).ToList();
                if(competitionBrackets == null || competitionBrackets.Count ==0)
                    competitionBrackets = CompetitionBrackets_SVC.GenererDesBracketsTourSuivantParDefaut(competition.Id, tour, this, phasePlayoffs, nombreDequipes, ancien_tour);

                // A single-series round uses _nombreMatchsFinale games, and last_game = 1 is
                // passed to every event queued for it.
                if (nombreDequipes == 1)
                {
                    nombreDeMatchsParTour = _nombreMatchsFinale;
                    last_game = 1;
                }

                tour = competitionBrackets[0].Tour;
                // The last DeterminerDateMatch argument is false here, while the First Four and
                // first-round builders pass true.
                DeterminerDateMatch determinerDateMatch = new DeterminerDateMatch(new List<int>(), -3, 7, false);

                while (match_index < nombreDequipes)
                {
                    //On sort les matchs dans le bon ordre en récupérant la position de l'équipe qualifiée
                    List<CompetitionBracket> listeMatch = competitionBrackets.Where(u => u.IndexMatch == match_index).OrderBy(u => u.Id).ToList();

                    // As in the first round, an index is scheduled only when exactly two bracket
                    // entries exist for it.
                    if (listeMatch != null && listeMatch.Count == 2)
                    {

                        // No standings list is passed, so only brackets whose teams come from an
                        // earlier round (TypeProvenanceEquipes 1) resolve to a team.
                        int idEquipeHome = RechercherIdEquipeQualifieeTournoiFinal(listeMatch[0], phasePlayoffs, annee, null);
                        int idEquipeAway = RechercherIdEquipeQualifieeTournoiFinal(listeMatch[1], phasePlayoffs, annee, null);

                        //On défini qui joue le premier match à domicile.
                        DateTime dateMatchCopy = dateMatch;
                        // The host of the odd-numbered games is the team with the lower standing
                        // value in the phase at index _ordre - 1. Ties give it to the second
                        // bracket team.
                        int classementHome = Classements_SVC.RechercherClassementEquipe(phasePlayoffs, idEquipeHome, annee);
                        int classementAway = Classements_SVC.RechercherClassementEquipe(phasePlayoffs, idEquipeAway, annee);

                        int equipe_en_cours_home = 0;
                        int equipe_en_cours_away = 0;

                        int buffer_home = 0;
                        int buffer_away = 0;

                        if (classementHome < classementAway)
                        {
                            equipe_en_cours_home = idEquipeHome;
                            equipe_en_cours_away = idEquipeAway;

                            buffer_home = idEquipeAway;
                            buffer_away = idEquipeHome;
                        }
                        else
                        {
                            equipe_en_cours_home = idEquipeAway;
                            equipe_en_cours_away = idEquipeHome;

                            buffer_home = idEquipeHome;
                            buffer_away = idEquipeAway;
                        }

                        int compteurMatch = 1;

                        while (compteurMatch <= nombreDeMatchsParTour)
                        {
                            int id_home = equipe_en_cours_home;
                            int id_away = equipe_en_cours_away;

                            if (compteurMatch % 2 == 0)
                            {
                                //Inversement des terrains
                                id_home = buffer_home;
                                id_away = buffer_away;
                            }

                            while (dateMatchCopy.DayOfWeek != DayOfWeek.Tuesday && dateMatchCopy.DayOfWeek != DayOfWeek.Thursday && dateMatchCopy.DayOfWeek != DayOfWeek.Saturday)
                            {
                                dateMatchCopy = dateMatchCopy.AddDays(1);
                            }

                            DateTime tmpDateSalle = dateMatchCopy;
                            // The venue is always the hall of the club team that hosts this game.
                            EquipeClub equipeHome = EquipesClubs_SVC.RechercherEquipeParId(id_home);
                            CalendrierMatch _match = new CalendrierMatch(idCompetition, id_home, id_away, equipeHome.IdSalle, tmpDateSalle, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, tour, 0, _id, 0);
                            
                            //On défini la date du match
                            determinerDateMatch.DeterminerDateDuMatch(_match);

                            if (dateMax.CompareTo(_match.DateDuMatch) < 0)
                            {
                                dateMax = _match.DateDuMatch;
                            }

                            Calendrier_DAO.PersisterUnMatch(_match);
                            int idMatch = _match.IdMatch;
                            Calendrier_SVC.AjouterPlayoffsCorrespondance(idCompetition, idMatch, (byte)compteurMatch, (byte)match_index, tour, annee, 0, 0, _id);

                            double domiMax = nombreDeMatchsParTour / 2.0;

                            // Same check-event rule as the first round, with last_game added so
                            // the check knows whether this series is the final one.
                            if ((compteurMatch > domiMax && nombreDeMatchsParTour > 1) || nombreDeMatchsParTour == 1)
                            {
                                DateTime dateRencontre = _match.DateDuMatch.AddDays(1);
                                Evenements_SVC.AjouterEvenement(0, dateRencontre.Day, dateRencontre.Month, dateRencontre.Year, new VerifierPlayoff(), idCompetition, match_index, tour, idMatch, 0, _id, 0, 0, last_game, "");
                            }

                            dateMatchCopy = dateMatchCopy.AddDays(1);

                            compteurMatch++;
                        }
                    }
                    match_index++;
                }

                //1 jour est rajouté pour afficher le résultat lorsque le dernier match est joué
                dateMax = dateMax.AddDays(1);

                // FinPhase closes the whole phase when the round after this one is 200. Otherwise
                // FinTourPhase triggers creation of the next round.
                if (Calendrier_CONSTANTES.RechercherTourSuivant(tour) == 200)
                    Evenements_SVC.AjouterEvenement(0, dateMax.Day, dateMax.Month, dateMax.Year, new FinPhase(), idCompetition, Id, 0, 0, 0, 0, 0, 0, last_game, "");
                else
                    Evenements_SVC.AjouterEvenement(0, dateMax.Day, dateMax.Month, dateMax.Year, new FinTourPhase(), idCompetition, tour, Id, 0, 0, 0, 0, 0, last_game, "");
                
                Competitions_SVC.UpdateAvancementChampionnat(idCompetition, Ordre);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerTourSuivantTournoiFinal"));
            }
        }

        /// <summary>
        /// Returns three lists. [0] holds the First Four auto-bid teams, [1] the First Four
        /// at-large teams, and [2] every other qualifier, each sorted by RPI descending. When an
        /// error occurs it returns whatever was built before the failure, which may be three empty
        /// lists.
        /// </summary>
        private List<ClassementConferenceNCAA>[] RechercherLesEquipesQualifieesPourleTournoiFinal(Competition competition)
        {
            List<ClassementConferenceNCAA>[] retour = new List<ClassementConferenceNCAA>[3] { new List<ClassementConferenceNCAA>(), new List<ClassementConferenceNCAA>(), new List<ClassementConferenceNCAA>() };
            //0 = EQUIPES DU GROUP OF 5 == AUTO BIDS
            //1 = EQUIPES DU GROUP OF 6 == APRES CLASSEMENT RPI
            try
            {
                short annee = Calculs.GetAnneeDebut();
                // Standings come from the phase at index Ordre - 2. The phase at index Ordre - 1
                // is used only to find conference tournament winners.
                PhaseCompetition phasePlayoffs = competition.Regles.RechercherPhaseDepuisIndex((byte) (Ordre - 2));
                
                // Computes RPI for every team in the conference standings and sorts all of them
                // from highest to lowest RPI.
                List<ClassementConferenceNCAA> equipesClassement = Ncaa_SVC.CalculerLesRPI(Classements_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(competition.Id, annee, -1, phasePlayoffs.Id)).OrderByDescending(u => u.Rpi).ToList();
                // The phase at index Ordre - 1 fills the phasePlayoffs parameter and the phase at
                // index Ordre - 2 fills phaseReguliere.
                List<int> _equipesAutoBids = RechercherLesAutosBidsPourLeTournoiFinal(competition.Id, competition.Regles.RechercherPhaseDepuisIndex((byte) (Ordre - 1)), phasePlayoffs, annee);


                // Filtering the standings, not the bid list, means a team appears once even if its
                // id is listed twice, and a winner missing from the standings is dropped.
                retour[0] = equipesClassement.Where(u => _equipesAutoBids.Contains(u.IdEquipe)).OrderByDescending(u => u.Rpi).ToList();

                // Example: 32 auto bids leave 36 at-large places.
                int nombresEquipesMax = 68 - retour[0].Count;

                // Takes teams in RPI order, skipping auto-bid teams, until the at-large places are
                // filled or the standings run out.
                for (int i = 0; (i < equipesClassement.Count && retour[1].Count< nombresEquipesMax); i++)
                    if(_equipesAutoBids.Contains(equipesClassement[i].IdEquipe) == false)
                       retour[1].Add(equipesClassement[i]);

                // The combined list puts all auto-bid teams first, then the at-large teams, each
                // part still in RPI order.
                for (int j = 0; j < retour[0].Count; j++) retour[2].Add(retour[0][j]);

                for (int y = 0; y < retour[1].Count; y++) retour[2].Add(retour[1][y]);

                // The split replaces the whole array, so the lists in the comment above are not
                // what callers receive.
                retour = RechercherlesEquipesQualifieesPourLeFirstFour(competition, retour);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQualifieesPourleTournoiFinal"));
            }
            return retour;
        }

        /// <summary>
        /// Splits the combined qualifiers into the First Four groups and the remaining field. [0]
        /// and [1] are the four lowest-RPI teams of the auto-bid and at-large lists, and [2] is the
        /// combined list without those eight. Lists shorter than four give smaller groups.
        /// </summary>
        private List<ClassementConferenceNCAA>[] RechercherlesEquipesQualifieesPourLeFirstFour(Competition competition, List<ClassementConferenceNCAA>[] _equipes)
        {
            List<ClassementConferenceNCAA>[] retour = new List<ClassementConferenceNCAA>[3] { new List<ClassementConferenceNCAA>(), new List<ClassementConferenceNCAA>(), new List<ClassementConferenceNCAA>() };
            // 0 = AutosBids à 4 max
            // 1 = A6 NONBIDS à 4 max
            // 2 = First Four Group
            try
            {
                // Sorting ascending and taking four picks the lowest-RPI teams, and the result is
                // re-sorted descending so bracket position 1 is the best of the four.
                retour[0] = _equipes[0].OrderBy(u => u.Rpi).Take(4).OrderByDescending(u => u.Rpi).ToList();
                retour[1] = _equipes[1].OrderBy(u => u.Rpi).Take(4).OrderByDescending(u => u.Rpi).ToList();
                // The exclusion matches the same objects that were copied into both lists, then
                // orders the rest by RPI descending for seeding by position.
                retour[2] = _equipes[2].Where(u => retour[0].Contains(u) == false && retour[1].Contains(u) ==false).OrderByDescending(u => u.Rpi).ToList();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherlesEquipesQualifieesPourLeFirstFour"));
            }
            return retour;
        }

        /// <summary>
        /// Collects one winner per conference of the championship. Conferences whose winner lookup
        /// returns 0 add nothing, so the count can be lower than the number of conferences.
        /// </summary>
        private List<int> RechercherLesAutosBidsPourLeTournoiFinal(int id_competition, PhaseCompetition phasePlayoffs, PhaseCompetition phaseReguliere, short annee)
        {
            List<int> listeAutoBids = new List<int>();
            try
            {
                List<ConferenceChampionnat> conferenceChampionnats = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(id_competition);

                for (int i = 0; i < conferenceChampionnats.Count; i++)
                {
                    // The third argument is the phaseReguliere parameter and the fourth is
                    // phasePlayoffs, matching RechercherVainqueurConferenceNCAA's own parameter
                    // order.
                    int equipeGagnante = RechercherVainqueurConferenceNCAA(id_competition, conferenceChampionnats[i], phaseReguliere, phasePlayoffs);

                    if (equipeGagnante > 0)
                        listeAutoBids.Add(equipeGagnante);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesAutosBidsPourLeTournoiFinal"));
            }
            return listeAutoBids;
        }


        /// <summary>
        /// Resolves one bracket entry to a team id. Any provenance other than 0 or 1, or any
        /// failure, returns 0.
        /// </summary>
        private int RechercherIdEquipeQualifieeTournoiFinal(CompetitionBracket competitionBracket, PhaseCompetition phase_precedente, short annee, List<ClassementConferenceNCAA> classements)
        {
            int idEquipe = 0;
            try
            {
                switch (competitionBracket.TypeProvenanceEquipes)
                {
                    // Provenance 0 uses the 1-based PositionEquipePhasePrecedente as an index into
                    // the given qualifier list. Example: position 1 is the highest-RPI team of
                    // that list.
                    case 0:
                        idEquipe = classements[competitionBracket.PositionEquipePhasePrecedente- 1].IdEquipe;
                        break;
                    // Provenance 1 takes the team qualified from the bracket of the previous
                    // round.
                    case 1:
                        idEquipe = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracketDepuisTourPrecedent(this, competitionBracket, annee);
                        break;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherIdEquipeQualifieeTournoiFinal"));
            }
            return idEquipe;

        }


        /// <summary>
        /// Builds the First Four: the bracket's initial round is filled from the three qualifier
        /// groups by group and position, each series is scheduled like the other rounds, and a
        /// FinTourPhase event the day after the latest game leads the dispatcher to round 20.
        /// </summary>
        private void CreerFirstFour(Competition competition)
        {
            DateTime dateMax = new DateTime();
            try
            {
                int idCompetition = competition.Id;
                short annee = Calculs.GetAnneeDebut();
                PhaseCompetition phasePlayoffs = competition.Regles.RechercherPhaseDepuisIndex((byte) (_ordre - 1));
                int nombreDequipes = _nombreEquipesTotal;
                int nombreDeMatchParTour = _nombreMatchs;

                // The start date comes from RechercherDateDebutPhase rather than the current game
                // date used by the later rounds.
                DateTime dateMatch = RechercherDateDebutPhase(competition);

                while (dateMatch.DayOfWeek != DayOfWeek.Saturday && dateMatch.DayOfWeek !=DayOfWeek.Tuesday && dateMatch.DayOfWeek != DayOfWeek.Thursday)
                {
                    dateMatch = dateMatch.AddDays(1);
                }

                //On commence au d'abord tour automatiquement
                int match_index = 0;
                // The round is taken from the stored brackets of this phase, and default brackets
                // are generated only when that round has none stored.
                byte tour = CompetitionBrackets_SVC.RechercherTourInitialDeLaPhase(_listeBrackets, 0, nombreDequipes);
                List<CompetitionBracket> competitionBrackets = _listeBrackets.Where(u => u.Tour == tour).ToList();
                if (competitionBrackets == null || competitionBrackets.Count == 0)
                    competitionBrackets = CompetitionBrackets_SVC.GenererDesBracketsPremierTourParDefaut(competition.Id, tour, this, phasePlayoffs, NombreEquipesTotal);

                int nombreMatchs = competitionBrackets.OrderByDescending(u => u.IndexMatch).FirstOrDefault().IndexMatch + 1;
                tour = competitionBrackets[0].Tour;

                // The whole qualifier array is passed, since each First Four bracket entry names a
                // group as well as a position.
                List<ClassementConferenceNCAA>[] equipesQualifieesPourLeTournoiFinal = RechercherLesEquipesQualifieesPourleTournoiFinal(competition);
                DeterminerDateMatch determinerDateMatch = new DeterminerDateMatch(new List<int>(), -3, 7, true);

                while (match_index < nombreMatchs)
                {
                    //On sort les matchs dans le bon ordre en récupérant la position de l'équipe qualifiée
                    List<CompetitionBracket> listeMatch = competitionBrackets.Where(u => u.IndexMatch == match_index).OrderBy(u => u.Id).ToList();
                    

                    if (listeMatch != null && listeMatch.Count == 2)
                    {
                        DateTime date_copy = dateMatch;

                        // No qualification emails are sent for these teams, unlike the first main
                        // round.
                        int idEquipeHome = RechercherIdEquipeQualifieeFirstFour(listeMatch[0], phasePlayoffs, annee, equipesQualifieesPourLeTournoiFinal);
                        int idEquipeAway = RechercherIdEquipeQualifieeFirstFour(listeMatch[1], phasePlayoffs, annee, equipesQualifieesPourLeTournoiFinal);

                        //On défini qui joue le premier match à domicile.
                        int posEquipeHome = listeMatch[0].PositionEquipePhasePrecedente;
                        int posEquipeAway = listeMatch[1].PositionEquipePhasePrecedente;

                        int equipe_en_cours_home = 0;
                        int equipe_en_cours_away = 0;

                        int buffer_home = 0;
                        int buffer_away = 0;

                        if (posEquipeHome < posEquipeAway)
                        {
                            equipe_en_cours_home = idEquipeHome;
                            equipe_en_cours_away = idEquipeAway;

                            buffer_home = idEquipeAway;
                            buffer_away = idEquipeHome;
                        }
                        else
                        {
                            equipe_en_cours_home = idEquipeAway;
                            equipe_en_cours_away = idEquipeHome;

                            buffer_home = idEquipeHome;
                            buffer_away = idEquipeAway;
                        }

                        int compteurMatch = 1;

                        while (compteurMatch <= nombreDeMatchParTour)
                        {
                            int equipe_home = equipe_en_cours_home;
                            int equipe_away = equipe_en_cours_away;

                            if (compteurMatch % 2 == 0)
                            {
                                //Inversement des terrains
                                equipe_home = buffer_home;
                                equipe_away = buffer_away;
                            }

                            while (date_copy.DayOfWeek != DayOfWeek.Tuesday && date_copy.DayOfWeek != DayOfWeek.Thursday && date_copy.DayOfWeek != DayOfWeek.Saturday)
                            {
                                date_copy = date_copy.AddDays(1);
                            }

                            DateTime tmpDateSalle = date_copy;
                            // The home team is loaded as a club team to get its hall for the
                            // venue.
                            EquipeClub equipeHome = EquipesClubs_SVC.RechercherEquipeParId(equipe_home);
                            CalendrierMatch _match = new CalendrierMatch(idCompetition, equipe_home, equipe_away, equipeHome.IdSalle, tmpDateSalle, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, tour, 0, _id, 0);
                            
                            //On défini la date du match
                            determinerDateMatch.DeterminerDateDuMatch(_match);

                            if (dateMax.CompareTo(_match.DateDuMatch) < 0)
                            {
                                dateMax = _match.DateDuMatch;
                            }

                            Calendrier_DAO.PersisterUnMatch(_match);
                            int idMatch = _match.IdMatch;
                            Calendrier_SVC.AjouterPlayoffsCorrespondance(idCompetition, idMatch, (byte)compteurMatch, (byte)match_index, tour, annee, 0, 0, _id);

                            double domiMax = nombreDeMatchParTour / 2.0;

                            // Unlike the other two round builders, a one-game series gets no
                            // VerifierPlayoff event here. Only games past half of a series longer
                            // than one game do.
                            if (compteurMatch > domiMax && nombreDeMatchParTour > 1)
                            {
                                DateTime dateRencontre = _match.DateDuMatch.AddDays(1);
                                Evenements_SVC.AjouterEvenement(0, dateRencontre.Day, dateRencontre.Month, dateRencontre.Year, new VerifierPlayoff(), idCompetition, match_index, tour, idMatch, 0, Id, 0, 0, 0, "");
                            }

                            date_copy = date_copy.AddDays(1);

                            compteurMatch++;
                        }
                    }

                    match_index++;
                }

                //1 jour est rajouté pour afficher le résultat lorsque le dernier match est joué
                dateMax = dateMax.AddDays(1);
                // The FinTourPhase event carries this round's code, which the dispatcher later
                // receives as the finished round.
                Evenements_SVC.AjouterEvenement(0, dateMax.Day, dateMax.Month, dateMax.Year, new FinTourPhase(), idCompetition, tour, Id, 0, 0, 0, 0, 0, 0, "");
                Competitions_SVC.UpdateAvancementChampionnat(idCompetition, Ordre);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerFirstFour"));
            }
        }

        /// <summary>
        /// Resolves a First Four bracket entry from the three qualifier lists. A failed lookup,
        /// such as an out-of-range group or position, is logged and returns 0.
        /// </summary>
        private int RechercherIdEquipeQualifieeFirstFour(CompetitionBracket competitionBracket, PhaseCompetition phase_precedente, short annee, List<ClassementConferenceNCAA>[] _equipes)
        {
            int idEquipe = 0;
            try
            {
                    // Both fields are 1-based. Example: group 2, position 3 is the third team of
                    // list [1], the at-large First Four group, sorted by RPI descending.
                    idEquipe = _equipes[competitionBracket.GroupeEquipePhasePrecedente -1][competitionBracket.PositionEquipePhasePrecedente -1].IdEquipe;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherIdEquipeQualifieeFirstFour"));
            }
            return idEquipe;
        }

        /// <summary>
        /// Retourne l'id de l'équipe ayant gagner la conference NCAA en fonction des parametres données
        /// </summary>
        public int RechercherVainqueurConferenceNCAA(int id_competition, ConferenceChampionnat conference, PhaseCompetition phaseReguliere, PhaseCompetition phasePlayoffs)
        {
            int retour = 0;
            try
            {
                // A conference with playoffs takes the winner of the first round-80 playoff match
                // found for that conference in phasePlayoffs, and 0 when there is none. A
                // conference without playoffs takes the team at position 1 of its standings in
                // phaseReguliere.
                if (conference.HasPlayoffs)
                {
                    PlayoffsCorrespondance finaleNCAA = Calendrier_SVC.RechercherMatchsPlayoffsEnFonctionDuTour(id_competition, 80, Calculs.GetAnneeDebut(), phasePlayoffs.Id, conference.Id).FirstOrDefault();

                    if (finaleNCAA != null)
                        retour = Calendrier_DAO.RechercherVainqueurMatchFromId(finaleNCAA.IdMatch);
                }
                else
                    retour = Classements_SVC.RechercherEquipeAPartirDeLaPositionConference(id_competition, 1, Calculs.GetAnneeDebut(), phaseReguliere.Id, conference.Id);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherVainqueurConferenceNCAA"));
            }
            return retour;
        }

        /// <summary>
        /// Display texts are read from localized resources.
        /// </summary>
        public override string NomPhase
        {
            get { return LibLOCA.Localisation.GetStringFromResources("PHASE_NCAA_FINAL_NOM"); }
        }
        public override string DescriptionPhase
        {
            get { return LibLOCA.Localisation.GetStringFromResources("PHASE_NCAA_FINAL_DESCRIPTION"); }
        }
        public override string DescriptionQualificationDebut
        {
            get { return LibLOCA.Localisation.GetStringFromResources("PHASE_NCAA_FINAL_QUALIFICATION_DEBUT"); }
        }

        /// <summary>
        /// No closing qualification text exists for this phase, so an empty string is returned.
        /// </summary>
        public override string DescriptionQualificationFin
        {
            get { return ""; }
        }
        public override string DescriptionFormat
        {
            get { return LibLOCA.Localisation.GetStringFromResources("PHASE_NCAA_FINAL_FORMAT"); }
        }
    }
}
