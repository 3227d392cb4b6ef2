/*
 * Schedules and ranks a playoff phase that is played separately in each conference of a
 * championship, with seven-game series. CreerCalendrierPhase enters through
 * CreerCalendrierTourSuivant with round code 150, which builds the first round from the phase's
 * brackets and the previous phase's standings. Each later call with a finished round reads that
 * round's stored results and pairs its winners for the next round. Each series is written up front
 * as seven matches with alternating hosts, one playoff correspondence row per game, and a
 * VerifierPlayoff event after games four to seven; each round also gets one closing event.
 * RetournerLeClassementFinalDeLaPhase walks the rounds backward from round 80, counting series
 * wins the same way, and appends teams to a final ranking; the scheduling and ranking methods log
 * exceptions through Monitoring and do not rethrow them.
 */
using LibBDD;
using LibCONSTANTES.Calendriers;
using LibCONSTANTES.Parties;
using LibDAO.Calendriers;
using LibDAO.Classements;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibSVC.Calendriers;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace LibSVC.Competitions.Phases.PhasesEliminations
{
    /// <summary>
    /// Playoff phase whose rounds are built once per conference returned by CompetitionsClubs_SVC,
    /// pairing winners of adjacent series from round to round.
    /// </summary>
    public class PhasePlayoffsNBA : PhasePlayoffs
    {
        /// <summary>
        /// The row is handed unchanged to the base constructor; this class declares no fields of
        /// its own and relies on inherited ones such as _id, _idCompetition, _ordre,
        /// _listeBrackets, _ecartMatchs and _tourMax.
        /// </summary>
        public PhasePlayoffsNBA(SQLiteDataReader r) : base(r)
        {
        }

        /// <summary>
        /// The conference argument 0 does not pick a conference: both round builders loop over
        /// every conference of the championship themselves.
        /// </summary>
        public override void CreerCalendrierPhase(Competition competition)
        {
            CreerCalendrierTourSuivant(competition, 150, 0);
        }

        /// <summary>
        /// Receives the round that has just finished. The code 150 means no round has been played
        /// yet and sends control to CreerPremierTourNBA. Any other code is mapped to the following
        /// round through Calendrier_CONSTANTES. Rounds are always created for all conferences at
        /// once, whatever id_conference holds.
        /// </summary>
        public override void CreerCalendrierTourSuivant(Competition competition, byte tour_termine, int id_conference)
        {
            try
            {
                if (tour_termine == 150)
                {
                    CreerPremierTourNBA(competition);
                }
                else
                {
                    byte tour_suivant = Calendrier_CONSTANTES.RechercherTourSuivant(tour_termine);

                    // No round is scheduled when the next code is 200 or equals the inherited
                    // _tourMax; the call then returns without writing anything.
                    if (tour_suivant != 200 &&
                      tour_suivant != _tourMax)
                    {
                        CreerTourSuivantNBA(competition, tour_suivant, tour_termine);
                    }
                }
            }
            catch (Exception e)
            {
                // The failure is logged with the class and method name and swallowed, so the
                // caller is not told that a round was left unscheduled.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Appends teams to the given list and returns that same list, so any ids already in it
        /// stay in front. Rounds are visited from 80 downward: for a round with one match per
        /// conference its winners are appended first (skipping ids already present), then that
        /// round's losers, and the walk repeats for each earlier round until the code falls below
        /// 50.
        /// </summary>
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            try
            {
                // Item1 is the connection all queries below run on; when Item2 is true the
                // connection is reset once the walk has finished.
                DatabaseInfos response = Connexion_Bdd.getCurrentSQLiteConnection();

                // The walk starts at round 80, the same code for which CreerTourSuivantNBA posts
                // FinPhase, and stops once the code is below 50.
                byte tour_max = 80;
                // Only series stored under the starting year of the current season are read,
                // matching the year used when the matches were scheduled.
                short annee = Calculs.GetAnneeDebut();

                int idCompetition = _idCompetition;
                List<ConferenceChampionnat> conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_idCompetition);
                while (tour_max >= 50)
                {
                    int nombre_match_tour = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour_max);

                    // Slots are laid out per conference: a round with 4 matches gives 8 entries,
                    // the conference at i = 0 fills slots 0 to 3 and the conference at i = 1 fills
                    // slots 4 to 7. Every conference index other than 1 writes into the unshifted
                    // slots.
                    int[] Gagnant = new int[nombre_match_tour * 2];

                    int[] Perdant = new int[nombre_match_tour * 2];

                    for (int i = 0; i < conferences.Count; i++)
                    {
                        int index_match = 0;
                        int id_conference = conferences[i].Id;

                        // One query per series index, from 0 up to the round's match count taken
                        // from Calendrier_CONSTANTES.
                        while (index_match < nombre_match_tour)
                        {
                            // Fetches every game of one series, identified by conference,
                            // competition, phase, round, season year and bracket index, that
                            // already has a row in DYN_resultat, joined with its calendar entry
                            // for the home and away team ids. No ORDER BY is given, so rows can
                            // come in any order.
                            using (SQLiteCommand command = new SQLiteCommand("SELECT " +
                              "DYN_calendrier.equipe_home, DYN_calendrier.equipe_away," +
                              "DYN_playoff_correspondance.id_match,DYN_resultat.home_score," +
                              " DYN_resultat.away_score  FROM DYN_playoff_correspondance, " +
                              "DYN_resultat, DYN_calendrier " +
                              " WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match"
                              + " AND DYN_playoff_correspondance.conference=@conference " +
                              " AND DYN_playoff_correspondance.id_match IN (SELECT " +
                              "id_match FROM DYN_resultat" +
                              ") " +
                              " AND DYN_resultat.id_match = DYN_playoff_correspondance.id_match" +
                              " AND DYN_playoff_correspondance.id_competition=@id_competition" +
                              " AND DYN_playoff_correspondance.id_phase = @id_phase" +
                              " AND DYN_playoff_correspondance.tour=@tour" +
                              " AND DYN_playoff_correspondance.annee=@annee " +
                              " AND DYN_playoff_correspondance.index_match=@index_match", response.Item1))
                            {
                                command.Parameters.AddWithValue("@conference", id_conference);
                                command.Parameters.AddWithValue("@id_competition", idCompetition);
                                command.Parameters.AddWithValue("@id_phase", _id);
                                command.Parameters.AddWithValue("@tour", tour_max);
                                command.Parameters.AddWithValue("@annee", annee);
                                command.Parameters.AddWithValue("@index_match", index_match);

                                using (SQLiteDataReader reader = command.ExecuteReader())
                                {
                                    int victoire_home = 0;
                                    int victoire_away = 0;
                                    int[] equipes_match = new int[2];
                                    int avancement_match = 0;
                                    // The first row fixes which team is counted in
                                    // equipes_match[0] and which in equipes_match[1]; later games
                                    // credit their winner to that fixed slot by comparing ids, so
                                    // host swaps between games do not matter. E.g. team 12 is home
                                    // in the first row and wins game 3 while away at team 7:
                                    // home_score <= away_score, the row's away id 12 differs from
                                    // equipes_match[1] = 7, so victoire_home, team 12's count,
                                    // goes up.
                                    while (reader.Read())
                                    {
                                        if (avancement_match == 0)
                                        {
                                            equipes_match[0] = Convert.ToInt32(reader["equipe_home"]);
                                            equipes_match[1] = Convert.ToInt32(reader["equipe_away"]);
                                        }

                                        int home_score = Convert.ToInt32(reader["home_score"]);
                                        int away_score = Convert.ToInt32(reader["away_score"]);

                                        // A tied score falls to the else branch and is counted as
                                        // a win for the row's away team.
                                        if (home_score > away_score)
                                        {
                                            if (equipes_match[0] == Convert.ToInt32(reader["equipe_home"]))
                                            {
                                                victoire_home = victoire_home + 1;
                                            }
                                            else
                                            {
                                                victoire_away = victoire_away + 1;
                                            }
                                        }
                                        else
                                        {
                                            if (equipes_match[1] == Convert.ToInt32(reader["equipe_away"]))
                                            {
                                                victoire_away = victoire_away + 1;
                                            }
                                            else
                                            {
                                                victoire_home = victoire_home + 1;
                                            }
                                        }
                                        // Only used to tell the first row apart; its final value
                                        // is the number of finished games in the series.
                                        avancement_match = avancement_match + 1;
                                    }
                                    reader.Close();

                                    int avancement = index_match;
                                    // The second conference's results go after the first's, offset
                                    // by half the array length.
                                    if (i == 1) avancement = avancement + Gagnant.Length / 2;

                                    // Equal win counts, including a series with no finished game,
                                    // select equipes_match[1]; with no rows both team ids are 0,
                                    // and the filters below skip zero entries.
                                    if (victoire_home > victoire_away)
                                    {
                                        Gagnant[avancement] = equipes_match[0];
                                        Perdant[avancement] = equipes_match[1];
                                    }
                                    else
                                    {
                                        Gagnant[avancement] = equipes_match[1];
                                        Perdant[avancement] = equipes_match[0];
                                    }
                                    index_match = index_match + 1;
                                }
                            }

                        }
                    }

                    // Winners enter the list only for rounds with a single match per conference;
                    // the Where/Count test skips an id already present in the list.
                    if (nombre_match_tour == 1)
                    {
                        for (int k = 0; k < Gagnant.Length; k++)
                        {
                            if (Gagnant[k] != 0 && classement.Where(u => u == Gagnant[k]).Count() == 0)
                                classement.Add(Gagnant[k]);
                        }
                    }

                    // Losers are appended in slot order with no duplicate check; slots left at 0,
                    // or holding any non-positive id, are skipped.
                    for (int j = 0; j < Perdant.Length; j++)
                    {
                        if (Perdant[j] > 0)
                            classement.Add(Perdant[j]);
                    }

                    // Steps back to the previous round code; if RechercherTourPrecedent returns
                    // the same code, tour_max becomes 0, which ends the loop because 0 is below
                    // 50.
                    byte tour_n_1 = Calendrier_CONSTANTES.RechercherTourPrecedent(tour_max, true);
                    if (tour_n_1 != tour_max) tour_max = tour_n_1; else tour_max = 0;
                }

                // The reset only runs when the loop completes; an exception jumps straight to the
                // catch block.
                if (response.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // After a failure the list is returned holding whatever had been appended before the
            // exception.
            return classement;
        }

        /// <summary>
        /// Builds the whole first round. For each conference it takes the phase's brackets for the
        /// initial round, or generates default ones from the previous phase, and resolves the two
        /// qualified teams per bracket index. It then writes seven dated games per series with
        /// their correspondence rows and check events. Finally it posts FinTourPhase two days after
        /// the latest game and stores this phase's order as the championship's progress.
        /// </summary>
        private void CreerPremierTourNBA(Competition competition)
        {
            try
            {
                short annee = Calculs.GetAnneeDebut();

                // The phase at position _ordre - 1 in the competition rules is handed to bracket
                // generation and team resolution as the previous phase that qualifiers come from.
                LibMETIER.Competitions.Phases.PhaseCompetition dernierePhase = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));

                // Starts at DateTime.MinValue, so the first scheduled game always becomes the
                // latest date; if no series is scheduled, the end-of-round event is computed from
                // that value in year 1.
                DateTime dateDerniereMatch = new DateTime();

                // Play is anchored one day after the current game date; each series then places
                // game 1 two days after this anchor.
                DateTime date_debut_playoffs = Partie_Memoire.DateActuelle.AddDays(1);

                byte avancement_competition = Competitions_SVC.RechercherAvancementDeLaCompetition(competition.Id);

                // In this method ecart_match_debut is only passed to
                // RechercherTourInitialDeLaPhase; ecart_match is the number of games created per
                // series, and ecart_match_serie is the day gap added before each game.
                int ecart_match_debut = 8;
                int ecart_match = 7;
                int ecart_match_serie = 2;

                byte tour_initial = CompetitionBrackets_SVC.RechercherTourInitialDeLaPhase(_listeBrackets, 0, ecart_match_debut);

                // Estimated date at which the competition would end if this round starts on
                // date_debut_playoffs.
                DateTime dateMatch_previsionnel = RechercherDateDeFinDeLaCompetitionEstimee(competition, date_debut_playoffs, tour_initial, annee);

                // The deadline is four days before the season end day and month, in the year after
                // the starting year, so starting year N gives a deadline in year N + 1.
                DateTime horizon = new DateTime(annee + 1, Partie_CONSTANTES.DATE_FIN_SAISON.Month, Partie_CONSTANTES.DATE_FIN_SAISON.Day).AddDays(-4);

                // When the estimate reaches the deadline and the start is more than three days
                // away, the start is pulled back to three days after the current date. decalage is
                // the rounded gap minus 3, so a 7-day gap moves both the start and the estimate
                // back by 4 days.
                if (dateMatch_previsionnel >= horizon)
                {
                    if (date_debut_playoffs - Partie_Memoire.DateActuelle > TimeSpan.FromDays(3))
                    {
                        int decalage = Convert.ToInt32(Math.Round((date_debut_playoffs - Partie_Memoire.DateActuelle).TotalDays)) - 3;
                        date_debut_playoffs = date_debut_playoffs.AddDays(-decalage);
                        dateMatch_previsionnel = dateMatch_previsionnel.AddDays(-decalage);
                    }
                }

                // Still past the deadline: the inherited _ecartMatchs drops by 2 when the overrun
                // exceeds 10 days and the value is above 2, or exceeds 4 days and the value is
                // above 3; otherwise it drops by 1. E.g. value 3 with a 6-day overrun fails both
                // tests and becomes 2. These guards keep it at 1 or more, and the new value stays
                // on this phase object.
                if (_ecartMatchs >= 2 && dateMatch_previsionnel >= horizon)
                {
                    if (dateMatch_previsionnel - horizon > TimeSpan.FromDays(10) && _ecartMatchs > 2)
                    {
                        _ecartMatchs = (byte)(_ecartMatchs - 2);
                    }
                    else if (dateMatch_previsionnel - horizon > TimeSpan.FromDays(4) && _ecartMatchs > 3)
                    {
                        _ecartMatchs = (byte)(_ecartMatchs - 2);
                    }
                    else
                        _ecartMatchs = (byte)(_ecartMatchs - 1);
                }

                // One date helper serves every game of the round; DeterminerDateDuMatch may move
                // each match's DateDuMatch, and the moved date is the one stored and tracked.
                DeterminerDateMatch deterninerDateMatch = new DeterminerDateMatch(new List<int>(), -3, 7, true);

                List<ConferenceChampionnat> conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_idCompetition);
                for (int i = 0; i < conferences.Count; i++)
                {
                    int id_conference = conferences[i].Id;
                    int index_match = 0;

                    // Brackets configured for this round and conference. When there are none,
                    // default first-round brackets are generated from the previous phase and the
                    // conference's number of playoff teams.
                    List<CompetitionBracket> liste_brackets = _listeBrackets.Where(u => u.Tour == tour_initial && u.IdConference == id_conference).ToList();
                    if (liste_brackets == null || liste_brackets.Count == 0)
                        liste_brackets = CompetitionBrackets_SVC.GenererDesBracketsPremierTourParDefaut(competition.Id, tour_initial, this, dernierePhase, conferences[i].NombreEquipesPlayoffs, id_conference, 0);

                    // The series count is the highest IndexMatch plus one, e.g. indexes 0 to 3
                    // give 4 series. tour_initial is then read back from the brackets, so
                    // generated brackets decide the round code used for all later writes and for
                    // the FinTourPhase event.
                    int nombre_match_tour = liste_brackets.OrderByDescending(u => u.IndexMatch).FirstOrDefault().IndexMatch + 1;
                    tour_initial = liste_brackets[0].Tour;
                    while (index_match < nombre_match_tour)
                    {
                        // A series is scheduled only when exactly two brackets share the index;
                        // sorting by Id makes bracket 0 supply the first team every time. Any
                        // other index gets no games.
                        List<CompetitionBracket> brackets_du_match = liste_brackets.Where(u => u.IndexMatch == index_match && u.IdConference == id_conference).OrderBy(u => u.Id).ToList();
                        if (brackets_du_match != null && brackets_du_match.Count == 2)
                        {
                            DateTime date_match = date_debut_playoffs;
                            // Each bracket is turned into a team id through Phases_SVC, using the
                            // previous phase and the season year.
                            int equipe_home = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, brackets_du_match[0], dernierePhase, annee, new List<int>());
                            int equipe_away = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, brackets_du_match[1], dernierePhase, annee, new List<int>());
                            Equipe equipe_1 = Equipes_SVC.RechercherEquipeParId(equipe_home);
                            Equipe equipe_2 = Equipes_SVC.RechercherEquipeParId(equipe_away);

                            // Both qualified teams get the qualification email before any of their
                            // games is created.
                            Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, equipe_home);
                            Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, equipe_away);

                            int position_1 = brackets_du_match[0].PositionEquipePhasePrecedente;
                            int position_2 = brackets_du_match[1].PositionEquipePhasePrecedente;
                            int home_1 = 0;
                            int away_1 = 0;
                            int home_2 = 0;
                            int away_2 = 0;

                            // The team with the lower PositionEquipePhasePrecedente takes the
                            // home_2/away_2 orientation, which hosts games 1, 2, 5 and 7. E.g.
                            // positions 1 and 8 make the first bracket's team host those four
                            // games and the other team host games 3, 4 and 6. Equal positions fall
                            // to the else branch, which gives that advantage to the second
                            // bracket's team.
                            if (position_1 < position_2)
                            {
                                home_2 = equipe_home;
                                away_2 = equipe_away;
                                home_1 = equipe_away;
                                away_1 = equipe_home;
                            }
                            else
                            {
                                home_2 = equipe_away;
                                away_2 = equipe_home;
                                home_1 = equipe_home;
                                away_1 = equipe_away;
                            }

                            // All seven games of the series are created now, before any of them is
                            // played.
                            for (int j = 1; j <= ecart_match; j++)
                            {
                                int home_team = home_2;
                                int away_team = away_2;

                                if (j == 3 || j == 4 || j == 6)
                                {
                                    home_team = home_1;
                                    away_team = away_1;
                                }

                                // Both branches set 2, so before adjustment game j falls 2·j days
                                // after the start: game 1 at start + 2, game 7 at start + 14.
                                if (j == 3 || j == 5 || j == 7)
                                    ecart_match_serie = 2;
                                else
                                    ecart_match_serie = 2;

                                date_match = date_match.AddDays(ecart_match_serie);

                                DateTime date_du_match = date_match;
                                // The venue is the host's IdSalle when that team is an EquipeClub,
                                // and 0 otherwise.
                                Equipe eq = equipe_2;
                                if (home_team == equipe_1.IdEquipe) eq = equipe_1;
                                CalendrierMatch match_cal = new CalendrierMatch(competition.Id, home_team, away_team, ((eq is EquipeClub) ? ((EquipeClub)eq).IdSalle : 0), date_du_match, competition.ChampionnatPays,
                                    0, 0, competition.TypeCompetition, tour_initial, 0, _id, 0);
                                deterninerDateMatch.DeterminerDateDuMatch(match_cal);

                                // Keeps the latest adjusted date across every series and
                                // conference, for the end-of-round event.
                                if (dateDerniereMatch.CompareTo(match_cal.DateDuMatch) < 0)
                                {
                                    dateDerniereMatch = match_cal.DateDuMatch;
                                }

                                // IdMatch is read after the match is persisted, so the
                                // correspondence row and the event below refer to the stored
                                // match.
                                Calendrier_DAO.PersisterUnMatch(match_cal);
                                int id_match = match_cal.IdMatch;

                                // Links the game to its series with game number j, bracket index,
                                // round, season year, conference and phase; these are the keys
                                // that RetournerLeClassementFinalDeLaPhase and CreerTourSuivantNBA
                                // filter on.
                                Calendrier_SVC.AjouterPlayoffsCorrespondance(competition.Id, id_match, (byte)j, (byte)index_match, tour_initial, annee, id_conference, 0, _id);

                                // With 7 games the midpoint is 3.5, so games 4 to 7 each get a
                                // VerifierPlayoff event one day after their unadjusted date; a
                                // one-game series would get one for its only game.
                                double demi = ecart_match;
                                double difference = demi / 2;
                                if (j > difference || ecart_match == 1)
                                {
                                    DateTime date_evenement = date_match.AddDays(1);
                                    Evenements_SVC.AjouterEvenement(0, date_evenement.Day, date_evenement.Month, date_evenement.Year, new VerifierPlayoff(), competition.Id, index_match, tour_initial, id_match, id_conference, base.Id);
                                }
                            }
                        }
                        index_match = index_match + 1;
                    }
                }

                // The round closes two days after its last adjusted game; CreerTourSuivantNBA uses
                // one day.
                dateDerniereMatch = dateDerniereMatch.AddDays(2);

                Evenements_SVC.AjouterEvenement(0, dateDerniereMatch.Day, dateDerniereMatch.Month, dateDerniereMatch.Year, new FinTourPhase(), competition.Id, tour_initial, base.Id);
                // Stores this phase's order as the championship's progress once the first round
                // has been planned.
                Competitions_SVC.UpdateAvancementChampionnat(competition.Id, base.Ordre);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Creates round tour from the results of ancien_tour: series index_match of the new round
        /// pairs the winners of previous series 2·index_match and 2·index_match + 1, e.g. new
        /// series 1 takes the winners of series 2 and 3. Games, correspondence rows and check
        /// events are written as in the first round. The last game plus one day gets FinPhase when
        /// tour is 80, and FinTourPhase otherwise.
        /// </summary>
        private void CreerTourSuivantNBA(Competition competition, byte tour, byte ancien_tour)
        {
            try
            {
                short annee = Calculs.GetAnneeDebut();

                DateTime dateDerniereMatch = new DateTime();

                // Every series of the new round starts from this same anchor, with game 1 two days
                // later.
                DateTime date_debut_playoffs = Partie_Memoire.DateActuelle.AddDays(1);

                int ecart_match = 7;
                int ecart_match_serie = 2;

                // The series count per conference comes from the constant table for this round,
                // not from brackets.
                int nombre_match_tour = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);

                DatabaseInfos response = Connexion_Bdd.getCurrentSQLiteConnection();

                // Same deadline squeeze as the first round, run again for each new round, so
                // _ecartMatchs can shrink once per round.
                DateTime dateMatch_previsionnel = RechercherDateDeFinDeLaCompetitionEstimee(competition, date_debut_playoffs, tour, annee);

                DateTime horizon = new DateTime(annee + 1, Partie_CONSTANTES.DATE_FIN_SAISON.Month, Partie_CONSTANTES.DATE_FIN_SAISON.Day).AddDays(-4);
                if (dateMatch_previsionnel >= horizon)
                {
                    if (date_debut_playoffs - Partie_Memoire.DateActuelle > TimeSpan.FromDays(3))
                    {
                        int decalage = Convert.ToInt32(Math.Round((date_debut_playoffs - Partie_Memoire.DateActuelle).TotalDays)) - 3;
                        date_debut_playoffs = date_debut_playoffs.AddDays(-decalage);
                        dateMatch_previsionnel = dateMatch_previsionnel.AddDays(-decalage);
                    }
                }

                if (_ecartMatchs >= 2 && dateMatch_previsionnel >= horizon)
                {
                    if (dateMatch_previsionnel - horizon > TimeSpan.FromDays(10) && _ecartMatchs > 2)
                    {
                        _ecartMatchs = (byte)(_ecartMatchs - 2);
                    }
                    else if (dateMatch_previsionnel - horizon > TimeSpan.FromDays(4) && _ecartMatchs > 3)
                    {
                        _ecartMatchs = (byte)(_ecartMatchs - 2);
                    }
                    else
                        _ecartMatchs = (byte)(_ecartMatchs - 1);
                }

                DeterminerDateMatch deterninerDateMatch = new DeterminerDateMatch(new List<int>(), -3, 7, true);

                List<ConferenceChampionnat> conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_idCompetition);
                for (int i = 0; i < conferences.Count; i++)
                {
                    int id_conference = conferences[i].Id;
                    int index_match = 0;

                    while (index_match < nombre_match_tour)
                    {
                        DateTime dateMatch = date_debut_playoffs;

                        // Feeder series indexes in the finished round, e.g. index_match 2 reads
                        // series 4 and 5.
                        int index_team_1 = index_match * 2;
                        int index_team_2 = index_match * 2 + 1;

                        int gagnant_1 = 0;
                        int gagnant_2 = 0;

                        int victoire_home = 0;
                        int victoire_away = 0;
                        int[] equipes_match = new int[2];
                        int avancement_match = 0;

                        // Games of the first feeder series with stored results, tallied with the
                        // same fixed-slot counting as the ranking method.
                        using (SQLiteCommand command = new SQLiteCommand("SELECT DYN_calendrier.equipe_home" +
                          ", DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match," +
                          "DYN_resultat.home_score, DYN_resultat.away_score  FROM DYN_playoff_correspondance" +
                          ", DYN_resultat, DYN_calendrier WHERE " +
                          "DYN_calendrier.match_id=DYN_playoff_correspondance.id_match AND " +
                          "DYN_playoff_correspondance.conference=@conference" +
                          " AND DYN_playoff_correspondance.id_match IN (SELECT id_match" +
                          " FROM DYN_resultat) AND DYN_resultat.id_match " +
                          " = DYN_playoff_correspondance.id_match  AND DYN_playoff_correspondance.id_competition=" +
                          "@id_competition AND DYN_playoff_correspondance.id_phase=@id_phase " +
                          " AND DYN_playoff_correspondance.tour=@tour AND DYN_playoff_correspondance.annee=" +
                          "@annee AND DYN_playoff_correspondance.index_match=@index_match", response.Item1))
                        {
                            command.Parameters.AddWithValue("@conference", id_conference);
                            command.Parameters.AddWithValue("@id_competition", competition.Id);
                            command.Parameters.AddWithValue("@id_phase", base.Id);
                            // Results are read from the finished round ancien_tour, while the new
                            // games below are written under tour.
                            command.Parameters.AddWithValue("@tour", ancien_tour);
                            command.Parameters.AddWithValue("@annee", annee);
                            command.Parameters.AddWithValue("@index_match", index_team_1);

                            using (SQLiteDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    if (avancement_match == 0)
                                    {
                                        equipes_match[0] = Convert.ToInt32(reader["equipe_home"]);
                                        equipes_match[1] = Convert.ToInt32(reader["equipe_away"]);
                                    }

                                    int home_score = Convert.ToInt32(reader["home_score"]);
                                    int away_score = Convert.ToInt32(reader["away_score"]);

                                    if (home_score > away_score)
                                    {
                                        if (equipes_match[0] == Convert.ToInt32(reader["equipe_home"]))
                                        {
                                            victoire_home = victoire_home + 1;
                                        }
                                        else
                                        {
                                            victoire_away = victoire_away + 1;
                                        }
                                    }
                                    else
                                    {
                                        if (equipes_match[1] == Convert.ToInt32(reader["equipe_away"]))
                                        {
                                            victoire_away = victoire_away + 1;
                                        }
                                        else
                                        {
                                            victoire_home = victoire_home + 1;
                                        }
                                    }
                                    avancement_match = avancement_match + 1;
                                }
                                reader.Close();

                                // Ties and series with no finished game pick equipes_match[1],
                                // which is 0 when no row was found.
                                if (victoire_home > victoire_away)
                                {
                                    gagnant_1 = equipes_match[0];
                                }
                                else
                                {
                                    gagnant_1 = equipes_match[1];
                                }
                            }
                        }

                        // Second feeder series; the tally variables are reset inside the reader
                        // block before its rows are counted.
                        using (SQLiteCommand command = new SQLiteCommand("SELECT DYN_calendrier.equipe_home, " +
                          "DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,DYN_resultat.home_score" +
                          ", DYN_resultat.away_score  FROM DYN_playoff_correspondance, DYN_resultat, " +
                          "DYN_calendrier WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match" +
                          " AND DYN_playoff_correspondance.conference=@conference AND DYN_playoff_correspondance.id_match IN " +
                          "(SELECT id_match FROM DYN_resultat) AND DYN_resultat.id_match = " +
                            "DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.id_competition=@id_competition" +
                          " AND DYN_playoff_correspondance.id_phase=@id_phase" +
                          " AND DYN_playoff_correspondance.tour=@tour AND DYN_playoff_correspondance.annee=@annee" +
                          " AND DYN_playoff_correspondance.index_match=@index_match", response.Item1))
                        {
                            command.Parameters.AddWithValue("@conference", id_conference);
                            command.Parameters.AddWithValue("@id_competition", competition.Id);
                            command.Parameters.AddWithValue("@id_phase", base.Id);
                            command.Parameters.AddWithValue("@tour", ancien_tour);
                            command.Parameters.AddWithValue("@annee", annee);
                            command.Parameters.AddWithValue("@index_match", index_team_2);

                            using (SQLiteDataReader reader = command.ExecuteReader())
                            {
                                victoire_home = 0;
                                victoire_away = 0;
                                equipes_match = new int[2];
                                avancement_match = 0;
                                while (reader.Read())
                                {
                                    if (avancement_match == 0)
                                    {
                                        equipes_match[0] = Convert.ToInt32(reader["equipe_home"]);
                                        equipes_match[1] = Convert.ToInt32(reader["equipe_away"]);
                                    }

                                    int home_score = Convert.ToInt32(reader["home_score"]);
                                    int away_score = Convert.ToInt32(reader["away_score"]);

                                    if (home_score > away_score)
                                    {
                                        if (equipes_match[0] == Convert.ToInt32(reader["equipe_home"]))
                                        {
                                            victoire_home = victoire_home + 1;
                                        }
                                        else
                                        {
                                            victoire_away = victoire_away + 1;
                                        }
                                    }
                                    else
                                    {
                                        if (equipes_match[1] == Convert.ToInt32(reader["equipe_away"]))
                                        {
                                            victoire_away = victoire_away + 1;
                                        }
                                        else
                                        {
                                            victoire_home = victoire_home + 1;
                                        }
                                    }
                                    avancement_match = avancement_match + 1;
                                }
                                reader.Close();

                                if (victoire_home > victoire_away)
                                    gagnant_2 = equipes_match[0];
                                else
                                    gagnant_2 = equipes_match[1];
                            }
                        }

                        // Both winners are compared by their conference position in this
                        // competition, season and phase, as returned by Classements_DAO.
                        int placement_1 = Classements_DAO.RechercherPositionConference(gagnant_1, competition.Id, annee, _id);
                        int placement_2 = Classements_DAO.RechercherPositionConference(gagnant_2, competition.Id, annee, _id);
                        int teamChezSoi1 = 0;
                        int teamExterieur1 = 0;
                        int teamChezSoi2 = 0;
                        int teamExterieur2 = 0;

                        // teamExterieur1 hosts games 1, 2, 5 and 7 against teamChezSoi2, and
                        // teamChezSoi1 hosts games 3, 4 and 6 against teamExterieur2, so the
                        // winner with the lower placement gets four home games. E.g. placements 2
                        // and 3 let gagnant_1 host games 1, 2, 5 and 7; equal placements give that
                        // role to gagnant_2.
                        if (placement_1 < placement_2)
                        {
                            teamExterieur1 = gagnant_1;
                            teamChezSoi2 = gagnant_2;
                            teamChezSoi1 = gagnant_2;
                            teamExterieur2 = gagnant_1;
                        }
                        else
                        {
                            teamExterieur1 = gagnant_2;
                            teamChezSoi2 = gagnant_1;
                            teamChezSoi1 = gagnant_1;
                            teamExterieur2 = gagnant_2;
                        }

                        for (int j = 1; j <= ecart_match; j++)
                        {
                            int teamChezSoi = teamExterieur1;
                            int teamExterieur = teamChezSoi2;

                            if (j == 3 || j == 4 || j == 6)
                            {
                                teamChezSoi = teamChezSoi1;
                                teamExterieur = teamExterieur2;
                            }

                            if (j == 3 || j == 5 || j == 7)
                                ecart_match_serie = 2;
                            else
                                ecart_match_serie = 2;

                            // Two days per game as in the first round; dateMatch restarts at the
                            // round anchor for each series.
                            dateMatch = dateMatch.AddDays(ecart_match_serie);

                            DateTime dateduMatch = dateMatch;
                            // The venue comes from the host's club-team record fetched through
                            // EquipesClubs_SVC.
                            EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(teamChezSoi);
                            CalendrierMatch matchCal = new CalendrierMatch(competition.Id, teamChezSoi, teamExterieur, equipe.IdSalle, dateduMatch, competition.ChampionnatPays,
                                                  0, 0, competition.TypeCompetition, tour, 0, _id, 0);
                            deterninerDateMatch.DeterminerDateDuMatch(matchCal);

                            if (dateDerniereMatch.CompareTo(matchCal.DateDuMatch) < 0)
                            {
                                dateDerniereMatch = matchCal.DateDuMatch;
                            }

                            Calendrier_DAO.PersisterUnMatch(matchCal);
                            int id_match = matchCal.IdMatch;

                            // Correspondence row under the new round code; the next call of this
                            // method reads these rows back as ancien_tour.
                            Calendrier_SVC.AjouterPlayoffsCorrespondance(competition.Id, id_match, (byte)j, (byte)index_match, tour, annee, id_conference, 0, _id);

                            double demi = ecart_match;
                            double difference = demi / 2;
                            // Games 4 to 7 get a VerifierPlayoff event one day after their
                            // unadjusted date, tagged with the series index, round and conference.
                            if (j > difference || ecart_match == 1)
                            {
                                DateTime dateEvent = dateMatch.AddDays(1);
                                Evenements_SVC.AjouterEvenement(0, dateEvent.Day, dateEvent.Month, dateEvent.Year, new VerifierPlayoff(), competition.Id, index_match, tour, id_match, id_conference, _id);
                            }
                        }
                        index_match = index_match + 1;
                    }
                }

                // This round closes one day after its last adjusted game.
                dateDerniereMatch = dateDerniereMatch.AddDays(1);

                // Round 80, where the ranking walk starts, closes the phase with FinPhase on the
                // competition; every other round closes with FinTourPhase for its own code.
                if (tour != 80)
                    Evenements_SVC.AjouterEvenement(0, dateDerniereMatch.Day, dateDerniereMatch.Month, dateDerniereMatch.Year, new FinTourPhase(), competition.Id, tour, base.Id);
                else
                    Evenements_SVC.AjouterEvenement(0, dateDerniereMatch.Day, dateDerniereMatch.Month, dateDerniereMatch.Year, new FinPhase(), _idCompetition, base.Id);

                // The connection is reset only on this success path, and only when the helper
                // reported Item2.
                if (response.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Display texts are resource strings fetched by fixed keys on each read; nothing is
        /// cached.
        /// </summary>
        public override string NomPhase
        {
            get { return Localisation.GetStringFromResources("PLAYOFFS"); }
        }

        public override string DescriptionFormat
        {
            get { return Localisation.GetStringFromResources("PHASE_NBA_PLAYOFFS_FORMAT"); }
        }

        public override string DescriptionPhase
        {
            get { return Localisation.GetStringFromResources("PHASE_NBA_PLAYOFFS_DESCRIPTION"); }
        }

        public override string DescriptionQualificationDebut
        {
            get { return Localisation.GetStringFromResources("PHASE_NBA_PLAYOFFS_QUALIFICATION_DEBUT"); }
        }

        public override string DescriptionQualificationFin
        {
            get { return Localisation.GetStringFromResources("PHASE_NBA_PLAYOFFS_QUALIFICATION_FIN"); }
        }
    }
}
