/*
 * Builds and ranks a national cup as a single-elimination knockout phase. The first round takes
 * the country's active club teams for the competition's sex and age category, keeps the largest
 * budgets, shuffles them and pairs them through generated brackets. Each later round finds the
 * qualified teams from stored or default brackets and uses the previous phase's rankings to decide
 * who hosts which game. Both round builders save every game, link it to its bracket slot through a
 * playoff correspondence, and schedule series checks plus an end-of-round or end-of-phase event.
 * RetournerLeClassementFinalDeLaPhase reads the saved results back, round by round, to rank teams
 * by how far they went.
 */
using System;
using System.Collections .Generic ;
using System.Data.SQLite;
using System.Linq ;
using LibBDD ;
using LibCONSTANTES.Calendriers ;
using LibDAO.Calendriers;
using LibLOCA ;
using LibMEMOIRE.Partie ;
using LibMETIER.Calendrier ;
using LibMETIER.Equipes ;
using LibMETIER.Equipes.Clubs ;
using LibSVC.Calendriers ;
using LibSVC.Evenements;
using LibTRANSVERSE .Helper ;

namespace LibSVC.Competitions.Phases.PhasesEliminations
{
    /// <summary>
    /// Knockout phase whose scheduling depends on fields it reads but does not declare: the bracket
    /// list, the match-day list, the gap between games, the per-tie and final game counts, and the
    /// round cap. CreerCalendrierPhase is the entry point and always starts at the first round.
    /// </summary>
    public class PhaseCoupeNationale : PhaseEliminationServices
    {
        //**************************************************************************************
        public PhaseCoupeNationale(SQLiteDataReader r)
            : base ( r )
        {
        }

        //************************************************************
        public PhaseCoupeNationale(Int32 id, Int32 id_competition, Byte ordre, Byte provenance_equipes, Byte ecart_matchs, Int32 date_debut, Byte type_date_debut, Byte type_repartition, Byte type, Byte nombre_matchs, Byte nombre_equipe_total, Byte type_classement, Byte nombre_equipes_qualifiees, Byte nombre_matchs_finale, Byte tour_max)
            : base(id, id_competition, ordre, provenance_equipes, ecart_matchs, date_debut, type_date_debut, type_repartition, type, nombre_matchs, nombre_equipe_total, type_classement, nombre_equipes_qualifiees, nombre_matchs_finale, tour_max)
        {
        }

        //*************************************************
        private void CreerPremierTour(LibMETIER.Competitions.Competition competition)
        {
            // Starts at DateTime's default, which is its minimum value, so the first saved match
            // always replaces it. It ends as the latest game date and fixes the day of the end
            // event.
            DateTime date_max = new DateTime();

            // Builds the opening round. Its entrants come straight from the country's club teams
            // and not from a previous phase. Any exception is logged and swallowed, so games saved
            // before the failure stay in the calendar.
            try
            {
                Int32 id_competition = competition.Id;
                // The season year is stored on each playoff correspondence, and the final ranking
                // query filters on it.
                Int16 annee = Calculs.GetAnneeDebut();

                LibMETIER.Competitions.Phases.PhaseCompetition phase_precedente = null;
                if (_ordre > 0)
                    phase_precedente = competition.Regles.RechercherPhaseDepuisIndex((Byte)(_ordre - 1));

                //on cherche la date du premier match
                DateTime date_match = RechercherDateDebutPhase(competition);

                // Only active teams count, and they are sorted richest first so that the cut below
                // keeps the highest budgets.
                List<EquipeClub> liste_equipes =
                    (from u in Equipes.EquipesClubs_SVC.RechercherToutesLesEquipesDuPaysParCategorieAge(competition.ChampionnatPays, competition.Sexe, competition.CategorieAgeCalendrier)
                     where u.IsEquipeActive
                     orderby u.Budget descending
                     select u).ToList();

                //on prend au plus 128 équipes
                Int32 nombre_equipes_engagees = Convert.ToInt32(Number_Utils.ProchainePuissanceDe2(liste_equipes.Count) / 2);
                // The entrant count is half the value that ProchainePuissanceDe2 returns for the
                // team count, then capped. A returned 64 gives 32 entrants, while a returned 512
                // gives 256, which is cut to 128.
                if (nombre_equipes_engagees > 128)
                    nombre_equipes_engagees = 128;
                // Take keeps the first entrants of the budget-sorted list, so the cut happens
                // before any reordering.
                liste_equipes = (from u in liste_equipes
                                 select u).Take(nombre_equipes_engagees).ToList();


                // Shuffle runs after the budget cut. It only changes the pairing order among teams
                // that already qualified, and the bracket positions below index into this new
                // order.
                Listes_SVC.Shuffle(liste_equipes);

                //suivant le nombre d'équipes on adapte le tour
                Byte tour = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherTourEnFonctionDuNombreDEquipe(nombre_equipes_engagees);

                //on initialise le classe de recherche des dates de matchs
                var dateMatch = new DeterminerDateMatch( (from u in liste_equipes select u.IdEquipe).ToList() , -3, 14);

                Int32 nombre_total_equipes = nombre_equipes_engagees;

                Calendrier_DAO calendrier = new Calendrier_DAO();
                // Starts from the phase's per-tie game count; it is swapped for the final's count
                // when the round has a single tie.
                Int32 nombre_matchs = _nombreMatchs;

                // First-round brackets carry 1-based positions into liste_equipes rather than team
                // ids.
                List<LibMETIER.Competitions.Phases.CompetitionBracket> liste_brackets = CompetitionBrackets_SVC.GenererBracketsPremierTourSansProvenance(competition.Id, tour, this, nombre_total_equipes);

                //on determine a partir de la liste le nombre de match à générer
                Int32 index_match = 0;
                Int32 fin = 0;

                // The tie count is the highest IndexMatch plus one. Indexes are read as running
                // from 0 upward, with two bracket entries for each tie.
                Int32 max_index = (from u in liste_brackets orderby u.IndexMatch descending select u).FirstOrDefault().IndexMatch + 1;

                // A single tie means this first round is already the final. The final's game count
                // then applies, and fin = 1 is passed on to the end event.
                if (max_index == 1)
                {
                    nombre_matchs = _nombreMatchsFinale;
                    fin = 1;
                }

                while (index_match < max_index)
                {
                    // Ordering by Id fixes which entry becomes the away side (the first) and which
                    // becomes the home side (the second).
                    List<LibMETIER.Competitions.Phases.CompetitionBracket> liste_brackets_decompte = (from u in liste_brackets
                                                                                                      where u.IndexMatch == index_match
                                                                                                      orderby u.Id ascending
                                                                                                      select u).ToList();

                    // Only an index with exactly two bracket entries produces games. Any other
                    // index is skipped, and index_match still advances.
                    if (liste_brackets_decompte != null && liste_brackets_decompte.Count == 2)
                    {
                        // Each tie restarts from the phase start date, so all ties of the round
                        // follow the same calendar.
                        DateTime date_match_temp = date_match;

                        //on charge le team_away
                        EquipeClub club_away = liste_equipes[liste_brackets_decompte[0].PositionEquipePhasePrecedente - 1];
                        //on charge le team_home
                        EquipeClub club_home = liste_equipes[liste_brackets_decompte[1].PositionEquipePhasePrecedente - 1];
                        // The two 1-based positions pick the clubs from the shuffled list. The
                        // tie's conference is taken from the away-side entry.
                        Int32 id_conference = liste_brackets_decompte[0].IdConference;

                        // Both teams get their qualification notice as soon as their tie is built,
                        // before any game is saved.
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, club_away.IdEquipe);
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, club_home.IdEquipe);

                        Int32 equipe_home_match_1 = 0;
                        Int32 equipe_away_match_1 = 0;
                        Int32 equipe_home_match_2 = 0;
                        Int32 equipe_away_match_2 = 0;

                        // Odd-numbered games are hosted by the away-side club and even-numbered
                        // games by the home-side club, so a three-game tie goes away, home, away.
                        equipe_home_match_2 = club_away.IdEquipe;
                        equipe_away_match_2 = club_home.IdEquipe;

                        equipe_home_match_1 = club_home.IdEquipe;
                        equipe_away_match_1 = club_away.IdEquipe;
                        //on le fait a l'envers pour ne pas gener le "visiteur" qui a le temps de telephoner à sa salle
                        for (int i = 1; i <= nombre_matchs; i++)
                        {
                            Int32 equipe_home = equipe_home_match_2;
                            Int32 equipe_away = equipe_away_match_2;

                            if (i % 2 == 0)
                            {
                                equipe_home = equipe_home_match_1;
                                equipe_away = equipe_away_match_1;
                            }


                            // The arena comes from whichever club hosts this particular game.
                            EquipeClub equipe_domicile = club_home;
                            if (equipe_home == club_away.IdEquipe)
                                equipe_domicile = club_away;


                            // The weekday depends on the game number and the round. The loop below
                            // then moves forward, by up to six days, to reach that weekday and
                            // never moves backward.
                            DayOfWeek jour_de_match = RechercherLeJourAuquelSeDisputeLeMatch(i,0,0,tour, date_match_temp.DayOfWeek);

                            while (date_match_temp.DayOfWeek != jour_de_match)
                            {
                                date_match_temp = date_match_temp.AddDays(1);
                            }

                            // The last argument is 0 here, where later rounds pass the bracket
                            // group.
                            CalendrierMatch match = new CalendrierMatch(
                                id_competition,
                                equipe_home,
                                equipe_away,
                                equipe_domicile.IdSalle,
                                date_match_temp,
                                competition.ChampionnatPays,
                                0,
                                0,
                                competition.TypeCompetition,
                                (int)tour,
                                0,
                                _id ,
                                0   );

                            // date_max reads DateDuMatch only after DeterminerDateDuMatch has run
                            // on the match, so it reflects the date that call leaves, not
                            // date_match_temp.
                            dateMatch.DeterminerDateDuMatch(match);

                            if (date_max.CompareTo(match.DateDuMatch) < 0)
                            {
                                date_max = match.DateDuMatch;
                            }

                            // The match is saved before its IdMatch is read. The correspondence
                            // then links that id to the game number, the tie index, the round, the
                            // season and the conference.
                            Calendrier_DAO.PersisterUnMatch(match);
                            //on creer la correspondance
                            Int32 id_match = match.IdMatch;
                            LibSVC.Calendriers.Calendrier_SVC.AjouterPlayoffsCorrespondance(
                                id_competition,
                                id_match,
                                (Byte)i,
                                (Byte)index_match,
                                tour,
                                annee,
                                id_conference,
                                0,
                                _id);

                            //on programme la vérification du gagnant de la série
                            double milieu = nombre_matchs / 2.0;
                            // With 3 games the midpoint is 1.5, so games 2 and 3 each schedule a
                            // VerifierPlayoff for the following day. With 2 games only game 2
                            // does, and a single-game tie schedules none here.
                            if (i > milieu && nombre_matchs > 1)
                            {
                                DateTime date_temp = match.DateDuMatch.AddDays(1);

                                Evenements_SVC.AjouterEvenement(0, date_temp.Day, date_temp.Month, date_temp.Year,
                                    new VerifierPlayoff(), id_competition, index_match, (int)tour, id_match, id_conference, Id, 0,0,0,"");
                            }

                            //on décale le match suivant d'un jour
                            Int32 ecart_entre_match = 1;
                            // With no configured match days, the gap is the phase's _ecartMatchs;
                            // otherwise the next date is searched for starting one day later.
                            if (this._listeJoursDeMatch.Count == 0)
                                ecart_entre_match = this._ecartMatchs;

                            // RechercherLaProchaineDate gets the game number, the season and the
                            // round, and places the next game of the same tie.
                            date_match_temp = RechercherLaProchaineDate(date_match_temp, i, annee, tour, ecart_entre_match);
                        }


                    }
                    // The index advances whether or not a tie was built at this index.
                    index_match++;
                }

                //on les refait revenir de vacances
                FaireRevenirLesEquipesClubsDeVacances(competition, (from u in liste_equipes select u.IdEquipe).ToList(), date_match);

                // The round ends the day after its latest game. The entrants were already passed
                // to FaireRevenirLesEquipesClubsDeVacances together with the round's start date.
                date_max = date_max.AddDays(1);
                Byte tour_suivant = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherTourSuivant(tour);

                // If RechercherTourSuivant returns 200, or a round beyond a non-zero TourMax, a
                // FinPhase event is scheduled. Otherwise a FinTourPhase event carries the round
                // that was just played. Both events pass the fin flag.
                if (tour_suivant == 200 || (TourMax != 0 && tour_suivant > TourMax))
                    Evenements_SVC.AjouterEvenement(0, date_max.Day, date_max.Month, date_max.Year,
                        new FinPhase(), id_competition, Id, 0, 0, 0, 0, 0, 0, fin, "");
                else
                    Evenements_SVC.AjouterEvenement(0, date_max.Day, date_max.Month, date_max.Year,
                        new FinTourPhase(), id_competition, (Int32)tour, Id, 0, 0, 0, 0, 0, fin, "");

                // The competition's progress is recorded with this phase's order once the round is
                // scheduled.
                Competitions_SVC.UpdateAvancementChampionnat(id_competition, Ordre);
            }
            catch (Exception ex)
            {
                // Logs the failure with the class and method name; nothing is returned or
                // rethrown.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerPremierTour"));
            }
        }

        //*************************************************
        private void CreerTourSuivant(LibMETIER.Competitions.Competition competition, Byte tour, Byte ancien_tour)
        {
            // Builds a later round from the round that just finished (ancien_tour). Teams come
            // from the bracket hierarchy and the previous phase's rankings, and games are
            // scheduled per bracket group. Exceptions are logged and swallowed, as in the first
            // round.
            try
            {
                Int16 annee = Calculs.GetAnneeDebut();

                // The previous phase, looked up by order _ordre - 1, is used both to resolve teams
                // and to provide the rankings that decide hosts.
                LibMETIER.Competitions.Phases.PhaseCompetition phase_precedente = competition.Regles.RechercherPhaseDepuisIndex((Byte)(_ordre - 1));

                DateTime date_max = new DateTime();

                Int32 id_competition = competition.Id;
                // Holds the tie count from RechercherNombreDeMatchsDepuisLeTour. It bounds the tie
                // loop below, and a value of 1 marks the final.
                Int32 nombre_equipe_total = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);

                Int32 nombre_matchs = _nombreMatchs;
                Int32 fin = 0;

                // Unlike the first round, this date helper starts with an empty team list.
                var dateMatch = new DeterminerDateMatch(new List<int>(), -3, 15);

                // The earliest candidate date is tomorrow. If tomorrow is a Monday it is kept;
                // otherwise the loop moves on to the next Monday.
                DateTime date_match = Partie_Memoire.DateActuelle.AddDays(1);

                //on cherche la date du prochain lundi pour la premiere date de phase de l'annee en cours
                while (date_match.DayOfWeek != DayOfWeek.Monday)
                {
                    date_match = date_match.AddDays(1);
                }
                //S'il n'y a pas de match prévu ce lundi on le repousse au premier jour de match disponible
                date_match = RechercherLaProchaineDate(date_match, 0, annee, ancien_tour, 0);

                //on charge la grille des brackets du tour, regroupée par groupe
                var liste_brackets =
                    (from u in _listeBrackets
                     where u.Tour == tour
                     group u by u.IdGroupe
                         into g
                         select new { Groupe = g.Key, Liste = g.ToList() }).ToList();

                //si la liste est vide on génère les brackets du tour par défaut
                if (liste_brackets == null || liste_brackets.Count == 0)
                {
                    // Default brackets are generated from the previous phase and the finished
                    // round only when no stored bracket matches this round. They are then grouped
                    // the same way.
                    liste_brackets =
                        (from u in CompetitionBrackets_SVC.GenererDesBracketsTourSuivantParDefaut(competition.Id, tour, this, phase_precedente, nombre_equipe_total, ancien_tour)
                         group u by u.IdGroupe
                             into g
                             select new { Groupe = g.Key, Liste = g.ToList() }).ToList();
                }

                // Each group is scheduled on its own, but every group starts from the same
                // date_match and they share one date_max.
                for (int groupe = 0; groupe < liste_brackets.Count; groupe++)
                {
                    List<LibMETIER.Competitions.Phases.CompetitionBracket> liste_brackets_groupe = liste_brackets[groupe].Liste;
                    Byte gpe = liste_brackets[groupe].Groupe;

                    // A one-tie round uses the final's game count and sets fin = 1 for the checks
                    // and the end event.
                    if (nombre_equipe_total == 1)
                    {
                        nombre_matchs = _nombreMatchsFinale;
                        fin = 1;
                    }


                    Int32 index_match = 0;
                    // tour is reassigned from the group's first bracket, so the end event after
                    // the loop uses the value from the last group.
                    tour = liste_brackets_groupe[0].Tour;
                    Int32 compteur = 0;

                    // Runs once for each tie index, from 0 up to the tie count minus one.
                    while (index_match < nombre_equipe_total)
                    {
                        List<LibMETIER.Competitions.Phases.CompetitionBracket> liste_brackets_decompte = (from u in liste_brackets_groupe
                                                                                                          where u.IndexMatch == index_match
                                                                                                          orderby u.Id ascending
                                                                                                          select u).ToList();

                        // As in the first round, only a pair of exactly two entries, ordered by
                        // Id, yields games; the first entry is the away side.
                        if (liste_brackets_decompte != null && liste_brackets_decompte.Count == 2)
                        {
                            //on recherche les id au niveau de la hierarchie selon le bracket
                            Int32 id_club_away = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, liste_brackets_decompte[0], phase_precedente, annee, new List<Int32>());
                            // Each side's team id is resolved from its bracket entry using the
                            // previous phase and the season, each call starting with a fresh empty
                            // list.
                            Int32 id_club_home = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, liste_brackets_decompte[1], phase_precedente, annee, new List<Int32>());

                            Equipe equipe_club_away = Equipes.Equipes_SVC.RechercherEquipeParId(id_club_away);
                            // Teams are loaded as the base Equipe type. The arena id below is read
                            // only when the host is an EquipeClub; otherwise it is 0.
                            Equipe equipe_club_home = Equipes.Equipes_SVC.RechercherEquipeParId(id_club_home);
                            Int32 id_conference = liste_brackets_decompte[0].IdConference;

                            // Each tie restarts from the round's start date.
                            DateTime date_match_temp = date_match;

                            //on determine le classement des équipes pour déterminer la rotation des matchs aller retour
                            Int32 classement_club_away = Classements.Classements_SVC.RechercherClassementEquipe(phase_precedente, id_club_away, annee);
                            // The two rankings in the previous phase decide the hosting order.
                            Int32 classement_club_home = Classements.Classements_SVC.RechercherClassementEquipe(phase_precedente, id_club_home, annee);
                            Int32 home_match_1 = 0;
                            Int32 away_match_1 = 0;
                            Int32 home_match_2 = 0;
                            Int32 away_match_2 = 0;

                            // The side with the smaller ranking value hosts the odd-numbered
                            // games; on equal values the home side does. For example, away ranked
                            // 3 and home ranked 7 means away hosts games 1 and 3 of a three-game
                            // tie and home hosts game 2.
                            if (classement_club_away < classement_club_home)
                            {
                                home_match_2 = id_club_away;
                                away_match_2 = id_club_home;

                                home_match_1 = id_club_home;
                                away_match_1 = id_club_away;
                            }
                            else
                            {
                                home_match_2 = id_club_home;
                                away_match_2 = id_club_away;

                                home_match_1 = id_club_away;
                                away_match_1 = id_club_home;
                            }

                            for (int i = 1; i <= nombre_matchs; i++)
                            {

                                Int32 equipe_home = home_match_2;
                                Int32 equipe_away = away_match_2;

                                if (i % 2 == 0)
                                {
                                    equipe_home = home_match_1;
                                    equipe_away = away_match_1;
                                }


                                Equipe equipe_domicile = equipe_club_home;
                                if (equipe_home == equipe_club_away.IdEquipe)
                                    equipe_domicile = equipe_club_away;

                                // The weekday is found as in the first round, then reached by
                                // moving forward a day at a time.
                                DayOfWeek jour_de_match = RechercherLeJourAuquelSeDisputeLeMatch(i, 0, 0, tour, date_match_temp.DayOfWeek);

                                while (date_match_temp.DayOfWeek != jour_de_match)
                                {
                                    date_match_temp = date_match_temp.AddDays(1);
                                }

                                CalendrierMatch match = new CalendrierMatch(
                                    id_competition,
                                    equipe_home,
                                    equipe_away,
                                    equipe_domicile is EquipeClub ? ((EquipeClub)equipe_domicile).IdSalle : 0,
                                    date_match_temp,
                                    competition.ChampionnatPays,
                                    0,
                                    0,
                                    competition.TypeCompetition,
                                    (int)tour,
                                    0,
                                    _id,
                                    gpe);

                                // date_max is updated from DateDuMatch after DeterminerDateDuMatch
                                // has run on the match.
                                dateMatch.DeterminerDateDuMatch(match);

                                if (date_max.CompareTo(match.DateDuMatch) < 0)
                                {
                                    date_max = match.DateDuMatch;
                                }
                                // The match is saved first so that its IdMatch can be written into
                                // the correspondence, which here also carries the group gpe.
                                Calendrier_DAO.PersisterUnMatch(match);

                                //on creer la correspondance
                                Int32 id_match = match.IdMatch;
                                LibSVC.Calendriers.Calendrier_SVC.AjouterPlayoffsCorrespondance(
                                    id_competition,
                                    id_match,
                                    (Byte)i,
                                    (Byte)index_match,
                                    tour,
                                    annee,
                                    id_conference,
                                    gpe,
                                    _id);

                                //on programme la vérification du gagnant de la série
                                double milieu = nombre_matchs / 2.0;
                                // Unlike the first round, a single-game tie also gets a check the
                                // day after its game. A two-game tie gets one after game 2. The
                                // event also carries the group and the fin flag.
                                if ((i > milieu && nombre_matchs > 1) || nombre_matchs == 1)
                                {
                                    DateTime date_temp = match.DateDuMatch.AddDays(1);

                                    Evenements_SVC.AjouterEvenement(0, date_temp.Day, date_temp.Month, date_temp.Year,
                                        new VerifierPlayoff(), id_competition, index_match, (int)tour, id_match, id_conference, Id, (int)gpe, 0, fin, "");
                                }

                                //on décale le match suivant d'un jour
                                Int32 ecart_entre_match = 1;
                                // With no configured match days the gap is _ecartMatchs; otherwise
                                // it is one day.
                                if (this._listeJoursDeMatch.Count == 0)
                                    ecart_entre_match = this._ecartMatchs;

                                date_match_temp = RechercherLaProchaineDate(date_match_temp, i, annee, tour, ecart_entre_match);
                            }
                        }

                        compteur++;
                        // The index advances even when no pair was found at this index.
                        index_match++;
                    }
                }

                // After all groups, the end event is dated the day after the latest game of any
                // group.
                date_max = date_max.AddDays(1);
                Byte tour_suivant = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherTourSuivant(tour);

                // The next round past 200 or past a non-zero TourMax ends the phase; otherwise a
                // FinTourPhase event is scheduled for this round.
                if (tour_suivant == 200 || (TourMax != 0 && tour_suivant > TourMax))
                    Evenements_SVC.AjouterEvenement(0, date_max.Day, date_max.Month, date_max.Year,
                        new FinPhase(), id_competition, Id, 0, 0, 0, 0, 0, 0, fin, "");
                else
                    Evenements_SVC.AjouterEvenement(0, date_max.Day, date_max.Month, date_max.Year,
                        new FinTourPhase(), id_competition, (Int32)tour, Id, 0, 0, 0, 0, 0, fin, "");

                // The competition's progress is recorded with this phase's order.
                Competitions_SVC.UpdateAvancementChampionnat(id_competition, Ordre);
            }
            catch (Exception ex)
            {
                // Logs the failure; games already saved for earlier ties remain.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerTourSuivant"));
            }
        }

        //************************************************************
        public override void CreerCalendrierPhase(LibMETIER.Competitions.Competition competition)
        {
            // Passes 150 as the finished round, which CreerCalendrierTourSuivant routes to the
            // first round.
            CreerCalendrierTourSuivant(competition, 150, 0);
        }

        /// <summary>
        /// Dispatches on the finished round. A value of 150 builds the first round. Any other value
        /// asks RechercherTourSuivant for the next round and builds it, unless the result is 200 or
        /// exceeds _tourMax while TourMax is non-zero. Past the cap, no games and no events are
        /// created.
        /// </summary>
        public override void CreerCalendrierTourSuivant(LibMETIER.Competitions.Competition competition, Byte tour_termine, Int32 id_conference)
        {
            try
            {
                if (tour_termine == 150)
                {
                    CreerPremierTour(competition);
                }
                else
                {
                    Byte tour = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherTourSuivant(tour_termine);
                    if (tour != 200 && (TourMax == 0 || (!(tour > _tourMax))))
                    {
                        CreerTourSuivant(competition, tour, tour_termine);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierTourSuivant"));
            }
        }

        /// <summary>
        /// Appends this phase's teams to the given ranking and returns that same list. It walks
        /// rounds starting from 80 and reads each tie's saved results. Teams already in the list
        /// keep their place.
        /// </summary>
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            try
            {
                // The helper returns the connection in Item1 and a flag in Item2; when the flag is
                // set, the connection is reset after the walk.
                var connexion_temp = Connexion_Bdd.getCurrentSQLiteConnection();
                Int32 id_competition = _idCompetition;
                Int16 annee = Calculs.GetAnneeDebut();
                Byte tour = 80;

                while (tour > 10)
                {
                    // The tie count sizes the winner and loser arrays. A 0 entry means no team was
                    // found for that tie.
                    Int32 nombre_de_match_depuis_ce_tour = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);
                    Int32 index = 0;

                    //on teste pour chaque match de ce tour
                    Int32[] perdants = new Int32[nombre_de_match_depuis_ce_tour];
                    Int32[] gagnants = new Int32[nombre_de_match_depuis_ce_tour];

                    while (index < nombre_de_match_depuis_ce_tour)
                    {
                        // Returns one row per game that has a saved result, for this competition,
                        // phase, round, season and tie index.
                        String requete = "SELECT " +
                            "DYN_calendrier.equipe_home, " +
                            "DYN_calendrier.equipe_away," +
                            "DYN_playoff_correspondance.id_match," +
                            "DYN_resultat.home_score, " +
                            "DYN_resultat.away_score " +
                            " FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier " +
                            "WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match " +
                            "AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) " +
                            "AND DYN_resultat.id_match = DYN_playoff_correspondance.id_match " +
                            "AND DYN_playoff_correspondance.id_competition=" + id_competition +
                            " AND DYN_playoff_correspondance.id_phase=" + Id +
                            "  AND DYN_playoff_correspondance.tour=" + tour +
                            " AND DYN_playoff_correspondance.annee=" + annee +
                            " AND DYN_playoff_correspondance.index_match=" + index;

                        using (SQLiteCommand command = new SQLiteCommand(requete, connexion_temp.Item1))
                        {
                            using (SQLiteDataReader r = command.ExecuteReader())
                            {
                                // Wins and points are tallied per team rather than per row's home
                                // and away columns, because the two sides swap hosts across games.
                                Int32 nb_victoire_home = 0;
                                Int32 nb_victoire_away = 0;
                                Int32[] equipes = new Int32[2];
                                Int32 compteur_match = 0;
                                Int32 total_score_home = 0;
                                Int32 total_score_away = 0;


                                while (r.Read())
                                {
                                    // The first row fixes the two teams: equipes[0] is its home
                                    // team and equipes[1] its away team.
                                    if (compteur_match == 0)
                                    {
                                        equipes[0] = Convert.ToInt32(r["equipe_home"]);
                                        equipes[1] = Convert.ToInt32(r["equipe_away"]);
                                    }

                                    Int32 score_home = Convert.ToInt32(r["home_score"]);
                                    Int32 score_away = Convert.ToInt32(r["away_score"]);

                                    // A drawn game falls into the else branch and counts as a win
                                    // for the row's away team. For example, A hosts B and wins
                                    // 80-70, then B hosts A and wins 85-78. Row one credits A with
                                    // a win and 80 to 70; row two credits B with a win and adds 78
                                    // to A and 85 to B, giving 1-1 in wins and 158-155 on
                                    // aggregate.
                                    if (score_home > score_away)
                                    {
                                        if (equipes[0] == Convert.ToInt32(r["equipe_home"]))
                                        {
                                            //c'est le home
                                            nb_victoire_home++;
                                            total_score_home += score_home;
                                            total_score_away += score_away;
                                        }
                                        else
                                        {
                                            nb_victoire_away++;
                                            total_score_home += score_away;
                                            total_score_away += score_home;
                                        }
                                    }
                                    else
                                    {
                                        // This mirrors the branch above, matching on the away
                                        // column so that the points land on the correct team's
                                        // total.
                                        if (equipes[1] == Convert.ToInt32(r["equipe_away"]))
                                        {
                                            //c'est l'away
                                            nb_victoire_away++;
                                            total_score_home += score_home;
                                            total_score_away += score_away;
                                        }
                                        else
                                        {
                                            nb_victoire_home++;
                                            total_score_home += score_away;
                                            total_score_away += score_home;
                                        }
                                    }

                                    compteur_match++;
                                }
                                r.Close();

                                // With an even number of games per tie the winner is
                                // decided on aggregate score; with an odd number it is decided on
                                // wins. Ties on either measure go to equipes[1].
                                if ((nombre_de_match_depuis_ce_tour == 1 ? _nombreMatchsFinale : _nombreMatchs) % 2 == 0)
                                {
                                    //si c'est un match à points
                                    if (total_score_home > total_score_away)
                                    {
                                        // Continuing the example, two games per tie is even, so
                                        // the 158-155 aggregate makes A the winner and B the
                                        // loser.
                                        gagnants[index] = equipes[0];
                                        perdants[index] = equipes[1];
                                    }
                                    else
                                    {
                                        gagnants[index] = equipes[1];
                                        perdants[index] = equipes[0];
                                    }
                                }
                                else
                                {
                                    //si c'est une série
                                    if (nb_victoire_home > nb_victoire_away)
                                    {
                                        // In a three-game series, 2-1 in wins decides the tie,
                                        // whatever the aggregate score.
                                        gagnants[index] = equipes[0];
                                        perdants[index] = equipes[1];
                                    }
                                    else
                                    {
                                        gagnants[index] = equipes[1];
                                        perdants[index] = equipes[0];
                                    }
                                }

                                index++;

                                if (equipes[0] == 0 && equipes[1] == 0)
                                {
                                    //on arrete la boucle s'il n'y a pas d'equipes (phase mal parametree)
                                    index = nombre_de_match_depuis_ce_tour;
                                }
                            }
                        }
                    }

                    // Only a one-tie round adds its winner, and it is added before its loser, so
                    // that winner ranks above every team added later.
                    if (nombre_de_match_depuis_ce_tour == 1)
                    {
                        if (gagnants[0] != 0 && !classement.Contains(gagnants[0])) classement.Add(gagnants[0]);
                    }

                    // Losers are appended in tie-index order; zeros from empty ties and teams
                    // already listed are skipped.
                    for (Int32 ici = 0; ici < perdants.Length; ici++)
                    {
                        if (perdants[ici] > 0 && !classement.Contains(perdants[ici])) classement.Add(perdants[ici]);
                    }

                    // Moves to the round returned by RechercherTourPrecedent. When that returns
                    // the same round, the walk ends by setting tour to 0.
                    Byte tour_suivant = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherTourPrecedent(tour, true);
                    if (tour_suivant != tour)
                        tour = tour_suivant;
                    else
                        tour = 0;
                }

                // Resets the connection only when the helper flagged it.
                if (connexion_temp.Item2)
                    LibBDD.Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                // On an exception, the list is returned holding whatever was appended before the
                // failure.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLeClassementFinalDeLaPhase"));
            }

            return classement;
        }

        //************************************************************

        public override String NomPhase
        {
            get
            {
                // A non-empty forced name takes priority over the localized default.
                if (NomPhaseForce.Length > 0)
                    return NomPhaseForce;
                else
                    return Localisation.GetStringFromResources("TOUR_ELIMINATOIRE");
            }
        }
        //************************************************************
        public override String DescriptionFormat
        {
            get
            {
                // The resource is chosen by the per-tie game count: 1 and 2 have their own texts,
                // and any other count uses the X text with #nb replaced by the count.
                String format_desc = String.Empty;

                if (_nombreMatchs == 1)
                    format_desc = Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_1");
                else if (_nombreMatchs == 2)
                    format_desc = Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_2");
                else
                    format_desc = Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_X").Replace("#nb", _nombreMatchs.ToString());

                // A second line for the final follows "<BR> " only when the final's game count
                // differs and _tourMax is 0 or 80. For example, 3 games per tie with a one-game
                // final and no cap gives the X text with #nb set to 3, then the 1_FINALE text.
                if (_nombreMatchs != _nombreMatchsFinale && (_tourMax==0 || _tourMax==80))
                {
                    format_desc += "<BR> ";
                    if (_nombreMatchsFinale == 1)
                        format_desc += Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_1_FINALE");
                    else if (_nombreMatchsFinale == 2)
                        format_desc += Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_2_FINALE");
                    else
                        format_desc += Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_X_FINALE").Replace("#nb", _nombreMatchsFinale.ToString());
                }
                return format_desc;
            }
        }

    }

}
