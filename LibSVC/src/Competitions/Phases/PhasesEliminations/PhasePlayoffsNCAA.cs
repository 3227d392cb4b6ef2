/*
 * Builds the calendar of a conference-based playoff bracket. For each conference that has
 * playoffs, the teams from the previous phase are ranked by a results ratio and placed into
 * bracket slots, and each pairing of two slots gets a series of games that are persisted and
 * linked to the bracket. CreerCalendrierPhase builds the first round of every conference. Later
 * rounds are built one conference at a time by CreerCalendrierTourSuivant, given the finished
 * round and the conference id. Each round queues VerifierPlayoff events after the later games of
 * every series and a FinTourPhase event the day after its latest game. Exceptions are logged
 * through Monitoring and not rethrown, so matches persisted before a failure stay in place.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibMEMOIRE.Partie;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibSVC.Competitions.Clubs;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions.Phases.PhasesEliminations
{
    public class PhasePlayoffsNCAA : PhasePlayoffs
    {
        public PhasePlayoffsNCAA(SQLiteDataReader r) : base(r)
        {
        }

        /// <summary>
        /// Passes 150 as the finished round, which CreerCalendrierTourSuivant treats as the cue to
        /// build every conference's first round; the conference id 0 is not read on that path.
        /// </summary>
        public override void CreerCalendrierPhase(Competition competition)
        {
            CreerCalendrierTourSuivant(competition, 150, 0);
        }

        public override void CreerCalendrierTourSuivant(Competition competition, byte tour_termine, int id_conference)
        {
            try
            {
                if (tour_termine == 150)
                {
                    CreerLePremierTourDeChaqueConference(competition);
                }
                else
                {
                    // The next round is looked up from the finished one; a result of 200 ends
                    // scheduling for this conference without creating anything.
                    byte tourSuivant = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherTourSuivant(tour_termine);

                    if (tourSuivant == 200) return;

                    // Only the conference with the given id gets a new round, so each conference
                    // moves through its own bracket separately.
                    CreerTourSuivantNCAA(competition, tourSuivant, tour_termine, CompetitionsClubs_SVC.RechercherConferenceParId(id_conference));
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        
        /// <summary>
        /// This phase does not reorder the standings; the list comes back exactly as passed in.
        /// </summary>
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            return classement;
        }

        /// <summary>
        /// Builds round one for each conference whose HasPlayoffs is set and skips the rest. It
        /// then records this phase's Ordre as the competition's progress and queues the
        /// end-of-phase event.
        /// </summary>
        private void CreerLePremierTourDeChaqueConference(Competition competition)
        {
            try
            {
                short annee = Calculs.GetAnneeDebut();
                // The standings of the phase just before this one (_ordre - 1) seed the bracket.
                PhaseCompetition phase_precedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
                List<ConferenceChampionnat> conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_idCompetition);

                for (int i = 0; i < conferences.Count; i++)
                {
                    if (!conferences[i].HasPlayoffs) continue;
                    CreerPremierTour(competition, conferences[i], phase_precedente, annee);
                }

                LibSVC.Competitions.Competitions_SVC.UpdateAvancementChampionnat(competition.Id, Ordre);

                // The end of the phase is 30 days after the current game date, but never earlier
                // than 10 March of that year. For example, 1 January gives 31 January, which is
                // raised to 10 March, while 20 February gives a date in late March that is kept.
                DateTime dateFinPhase = Partie_Memoire.DateActuelle.AddDays(30);
                DateTime dateFinPhaseBis = new DateTime(dateFinPhase.Year, 3, 10);
                if (dateFinPhase < dateFinPhaseBis) dateFinPhase = dateFinPhaseBis;
                // This date does not depend on when the playoff games end; the date that
                // CreerPremierTour returns is not used here.
                Evenements_SVC.AjouterEvenement(0, dateFinPhase.Day, dateFinPhase.Month, dateFinPhase.Year, new LibSVC.Evenements.FinPhase(), _idCompetition, Id, 0, 0,0, 0, 0,0, 0,"");

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Ranks the conference, finds the stored brackets of the initial round or generates
        /// default ones, and for each match index that has exactly two slots schedules
        /// nombre_matchs games between the two qualified teams.
        /// </summary>
        private DateTime CreerPremierTour(Competition competition, ConferenceChampionnat conference, PhaseCompetition phase_precedente, short annee)
        {
            //Le jour renvoyé par cette fonction n'est pas le jour de début du premier tour mais le prochain 
            //jour dispo après tous les matchs. Ca peut être des milliers de jours plus tard.
            DateTime dernierjour = default;

            try
            {
                int idCompetition = competition.Id;
                int id_conference = conference.Id;
                int nombre_equipes = conference.NombreEquipesPlayoffs;
                // The ranking is sorted by results ratio and cut to NombreEquipesPlayoffs entries,
                // so a bracket position refers to this order and not to PositionConference.
                List<Tuple<ClassementConference, double>> _classements = ChercherClassementsDelaConference(conference, phase_precedente, annee);
                int nombre_matchs = _nombreMatchs;
                
                // The first proposed day is moved to the first Tuesday, Thursday or Saturday on or
                // after the phase start date; a Sunday start moves to Tuesday.
                DateTime temp = RechercherDateDebutPhase(competition);
                while (temp.DayOfWeek != DayOfWeek.Saturday && temp.DayOfWeek != DayOfWeek.Tuesday &&
                       temp.DayOfWeek != DayOfWeek.Thursday)
                    temp = temp.AddDays(1);
                
                int index = 0;

                // When no stored bracket matches this round and conference, default brackets are
                // generated, and tour is then re-read from the first of them.
                byte tour = CompetitionBrackets_SVC.RechercherTourInitialDeLaPhase(_listeBrackets, id_conference, nombre_equipes);

                List<CompetitionBracket> brackets = _listeBrackets.Where(u => u.Tour == tour && u.IdConference == id_conference).ToList();
                if(brackets == null || brackets.Count == 0) brackets = CompetitionBrackets_SVC.GenererDesBracketsPremierTourParDefaut(competition.Id, tour, this, phase_precedente, conference.NombreEquipesPlayoffs, id_conference, 0);

                // Match indexes run from 0 to the highest IndexMatch; a highest index of 3 gives
                // four pairings to visit. Indexes without exactly two slots are skipped.
                int max_matchs = brackets.OrderByDescending(u => u.IndexMatch).FirstOrDefault().IndexMatch + 1;
                tour = brackets[0].Tour;
                // One date determiner serves every game of the round, and its last argument is
                // true when _ecartMatchs is at most 1.
                LibSVC.Calendriers.DeterminerDateMatch determination_jour = new LibSVC.Calendriers.DeterminerDateMatch(new List<int>(), -3, 7, _ecartMatchs <= 1);
                while (index < max_matchs)
                {
                    // Slots are ordered by Id, so the slot with the lower Id supplies team 1.
                    List<CompetitionBracket> sorted = brackets.Where(u => u.IndexMatch == index && u.IdConference == id_conference).OrderBy(u => u.Id).ToList();

                    if (sorted != null && sorted.Count == 2)
                    {
                        // date is only pushed forward to a valid weekday and is not moved between
                        // games, so every game of a series gets the same proposed day and
                        // DeterminerDateDuMatch sets the final date. temp gains one day per game,
                        // so after a 3-game series starting on Tuesday the next pairing starts on
                        // Friday, which becomes Saturday.
                        DateTime date = temp;
                        int IdEquipe1 = RechercherIdEquipeQualifiee(sorted[0], phase_precedente, annee, _classements, conference.Id);
                        int IdEquipe2 = RechercherIdEquipeQualifiee(sorted[1], phase_precedente, annee, _classements, conference.Id);

                        Equipe equipe1 = Equipes.Equipes_SVC.RechercherEquipeParId(IdEquipe1);
                        Equipe equipe2 = Equipes.Equipes_SVC.RechercherEquipeParId(IdEquipe2);

                        // Both teams get their qualification email before any of their games is
                        // created.
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, IdEquipe1);
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, IdEquipe2);

                        double positionEquipe1 = _classements.Where(u => u.Item1.IdEquipe == IdEquipe1).FirstOrDefault().Item2;
                        double positionEquipe2 = _classements.Where(u => u.Item1.IdEquipe == IdEquipe2).FirstOrDefault().Item2;
                        
                        int idEquipeHote1 = 0;
                        int idEquipeHote2 = 0;
                        int idEquipeInvite1 = 0;
                        int idEquipeInvite2 = 0;

                        // A higher ratio makes team 1 the first host. In the else branch, ties also
                        // host team 2 first. Hosting then alternates game by game.
                        if (positionEquipe1 > positionEquipe2)
                        {
                            idEquipeHote1 = IdEquipe1;
                            idEquipeInvite1 = IdEquipe2;
                            idEquipeHote2 = IdEquipe2;
                            idEquipeInvite2 = IdEquipe1;
                        }
                        else
                        {
                            idEquipeHote1 = IdEquipe2;
                            idEquipeInvite1 = IdEquipe1;
                            idEquipeHote2 = IdEquipe1;
                            idEquipeInvite2 = IdEquipe2;
                        }

                        // Odd games use the first host and even games the second, so in a 3-game
                        // series the first host has games 1 and 3.
                        for (int i = 1; i <= nombre_matchs; i++)
                        {
                            int teamHote = idEquipeHote1;
                            int teamInvite = idEquipeInvite1;

                            if (i % 2 == 0)
                            {
                                teamHote = idEquipeHote2;
                                teamInvite = idEquipeInvite2;
                            }

                            // The venue is the host's IdSalle when the host is an EquipeClub, and
                            // 0 otherwise.
                            Equipe temp_avec_salle = equipe2;
                            if (teamHote == equipe1.IdEquipe)
                            {
                                temp_avec_salle = equipe1;
                            }

                            while (date.DayOfWeek != DayOfWeek.Tuesday && date.DayOfWeek != DayOfWeek.Thursday && date.DayOfWeek != DayOfWeek.Saturday)
                                date = date.AddDays(1);

                            DateTime dateDuJour = date;
                            LibMETIER.Calendrier.CalendrierMatch nouveau_match = new LibMETIER.Calendrier.CalendrierMatch(idCompetition, teamHote, teamInvite, temp_avec_salle is EquipeClub ? ((EquipeClub)temp_avec_salle).IdSalle : 0, dateDuJour,
                                competition.ChampionnatPays, 0, 0, competition.TypeCompetition, tour, 0, _id, 0);
                            determination_jour.DeterminerDateDuMatch(nouveau_match);
                            // DeterminerDateDuMatch can change DateDuMatch, so the latest adjusted
                            // date, not dateDuJour, is tracked for the end-of-round event.
                            if (dernierjour.CompareTo(nouveau_match.DateDuMatch) < 0)
                            {
                                dernierjour = nouveau_match.DateDuMatch;
                            }
                            LibDAO.Calendriers.Calendrier_DAO.PersisterUnMatch(nouveau_match);

                            // IdMatch is read only after the match is persisted. It is passed with
                            // game number i and pairing index to AjouterPlayoffsCorrespondance.
                            int IdMatch = nouveau_match.IdMatch;
                            LibSVC.Calendriers.Calendrier_SVC.AjouterPlayoffsCorrespondance(idCompetition, IdMatch, (byte)i, (byte)index, tour, annee, conference.Id, 0, _id);

                            // A check event is queued the day after every game past the halfway
                            // point. With 5 games, moitie is 2.5, so games 3, 4 and 5 get one.
                            // With 2 games only game 2 gets one, and a single game always gets
                            // one.
                            double moitie = (double)nombre_matchs / 2;

                            if ((i > moitie && nombre_matchs > 1) || nombre_matchs == 1)
                            {
                                DateTime oneDayLater = nouveau_match.DateDuMatch.AddDays(1);
                                Evenements_SVC.AjouterEvenement(0, oneDayLater.Day, oneDayLater.Month, oneDayLater.Year, new LibSVC.Evenements.VerifierPlayoff(), idCompetition, index, tour, IdMatch, conference.Id, Id, 0, 0, 0, "");
                            }

                            temp = temp.AddDays(1);
                        }
                    }
                    index++;
                }

                // The end-of-round event falls on the day after the latest adjusted game date
                // across all pairings of this conference.
                dernierjour = dernierjour.AddDays(1);

                Evenements_SVC.AjouterEvenement(0, dernierjour.Day, dernierjour.Month, dernierjour.Year, new LibSVC.Evenements.FinTourPhase(), idCompetition, tour, Id, id_conference, 0, 0,0, 0,0, "");
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return dernierjour;
        }

        /// <summary>
        /// Builds a later round for one conference. The flow matches the first round, but the
        /// number of pairings comes from the round itself, proposals start the day after the
        /// current date, and no qualification emails are sent.
        /// </summary>
        private void CreerTourSuivantNCAA(Competition competition, byte tour, byte ancien_tour, ConferenceChampionnat conference)
        {
            try
            {
                short annee = Calculs.GetAnneeDebut();
                PhaseCompetition phase_precedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
                DateTime dernierjour = new DateTime();
                int idCompetition = competition.Id;

                // Despite its name, this holds the number of pairings in the round and bounds the
                // match-index loop.
                int nombre_equipes = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);
                int nombre_matchs = _nombreMatchs;
                int fofo = 0;

                List<Tuple<ClassementConference, double>> _classements = ChercherClassementsDelaConference(conference, phase_precedente, annee);
                DateTime temp = Partie_Memoire.DateActuelle.AddDays(1);
                int index = 0;

                List<CompetitionBracket> brackets = _listeBrackets.Where(u => u.Tour == tour && u.IdConference == conference.Id).ToList();
                // When no stored bracket exists, defaults are generated from the round just
                // finished.
                if (brackets == null || brackets.Count == 0) brackets = CompetitionBrackets_SVC.GenererDesBracketsTourSuivantParDefaut(competition.Id, tour, this, phase_precedente, nombre_equipes, ancien_tour, conference.Id, 0);

                tour = brackets[0].Tour;

                // A round with a single pairing is handled as the final: the series length becomes
                // _nombreMatchsFinale and fofo = 1 is passed in the VerifierPlayoff and
                // FinTourPhase events.
                if (nombre_equipes == 1)
                {
                    nombre_matchs = _nombreMatchsFinale;
                    fofo = 1;
                }

                LibSVC.Calendriers.DeterminerDateMatch determination_jour = new LibSVC.Calendriers.DeterminerDateMatch(new List<int>(), -3, 7, _ecartMatchs <= 1);
                while (index < nombre_equipes)
                {
                    List<CompetitionBracket> sorted = brackets.Where(u => u.IndexMatch == index && u.IdConference == conference.Id).OrderBy(u => u.Id).ToList();
                    if (sorted != null && sorted.Count == 2)
                    {
                        int IdEquipe1 = RechercherIdEquipeQualifiee(sorted[0], phase_precedente, annee, _classements, conference.Id);
                        int IdEquipe2 = RechercherIdEquipeQualifiee(sorted[1], phase_precedente, annee, _classements, conference.Id);

                        DateTime date = temp;

                        double positionEquipe1 = _classements.Where(u => u.Item1.IdEquipe == IdEquipe1).FirstOrDefault().Item2;
                        double positionEquipe2 = _classements.Where(u => u.Item1.IdEquipe == IdEquipe2).FirstOrDefault().Item2;

                        int idEquipeHote1 = 0;
                        int idEquipeHote2 = 0;
                        int idEquipeInvite1 = 0;
                        int idEquipeInvite2 = 0;


                        if (positionEquipe1 > positionEquipe2)
                        {
                            idEquipeHote1 = IdEquipe1;
                            idEquipeInvite1 = IdEquipe2;
                            idEquipeHote2 = IdEquipe2;
                            idEquipeInvite2 = IdEquipe1;
                        }
                        else
                        {
                            idEquipeHote1 = IdEquipe2;
                            idEquipeInvite1 = IdEquipe1;
                            idEquipeHote2 = IdEquipe1;
                            idEquipeInvite2 = IdEquipe2;
                        }


                        for (int i = 1; i <= nombre_matchs; i++)
                        {
                            int teamHote = idEquipeHote1;
                            int teamInvite = idEquipeInvite1;

                            if (i % 2 == 0)
                            {
                                teamHote = idEquipeHote2;
                                teamInvite = idEquipeInvite2;
                            }

                            while (date.DayOfWeek != DayOfWeek.Tuesday && date.DayOfWeek != DayOfWeek.Thursday && date.DayOfWeek != DayOfWeek.Saturday)
                                date = date.AddDays(1);
                            DateTime dateDuJour = date;

                            // Here the host is always looked up as an EquipeClub to get its
                            // IdSalle, with no fallback to 0 as in the first round.
                            EquipeClub temp_avec_salle = Equipes.EquipesClubs_SVC.RechercherEquipeParId(teamHote);

                            LibMETIER.Calendrier.CalendrierMatch nouveau_match = new LibMETIER.Calendrier.CalendrierMatch(idCompetition, teamHote, teamInvite, temp_avec_salle.IdSalle, dateDuJour,
                                competition.ChampionnatPays, 0, 0, competition.TypeCompetition, tour, 0, _id, 0);
                            determination_jour.DeterminerDateDuMatch(nouveau_match);
                            if (dernierjour.CompareTo(nouveau_match.DateDuMatch) < 0)
                            {
                                dernierjour = nouveau_match.DateDuMatch;
                            }
                            LibDAO.Calendriers.Calendrier_DAO.PersisterUnMatch(nouveau_match);

                            int IdMatch = nouveau_match.IdMatch;
                            LibSVC.Calendriers.Calendrier_SVC.AjouterPlayoffsCorrespondance(idCompetition, IdMatch, (byte)i, (byte)index, tour, annee, conference.Id, 0, _id);

                            double moitie = (double)nombre_matchs / 2;

                            if ((i > moitie && nombre_matchs > 1) || nombre_matchs == 1)
                            {
                                DateTime oneDayLater = nouveau_match.DateDuMatch.AddDays(1);
                                Evenements_SVC.AjouterEvenement(0, oneDayLater.Day, oneDayLater.Month, oneDayLater.Year, new LibSVC.Evenements.VerifierPlayoff(), idCompetition, index, tour, IdMatch, conference.Id, Id, 0, 0, fofo, "");
                            }

                            temp = temp.AddDays(1);
                        }
                    }
                    index++;
                }
                
                dernierjour = dernierjour.AddDays(1);

                // The end-of-round event is queued only when another round follows; after the last
                // round none is created.
                if (LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherTourSuivant(tour) != 200)Evenements_SVC.AjouterEvenement(0, dernierjour.Day, dernierjour.Month, dernierjour.Year, new LibSVC.Evenements.FinTourPhase(), idCompetition, tour, Id, conference.Id, 0, 0,0, 0,fofo, "");
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Reads the conference standings of the previous phase, ordered by PositionConference.
        /// Each team gets the ratio of its first result count to its second. The list is sorted by
        /// ratio descending, then by PositionConference, then by team id, and cut to
        /// NombreEquipesPlayoffs entries. Results {6, 2} give 3.0 and rank ahead of {4, 4}, which
        /// give 1.0.
        /// </summary>
        private List<Tuple<LibMETIER.Classements.ClassementConference, double>> ChercherClassementsDelaConference(LibMETIER.Competitions.Clubs.ConferenceChampionnat conference, LibMETIER.Competitions.Phases.PhaseCompetition phase_precedente, short annee)
        {
            List<LibMETIER.Classements.ClassementConference> classements = LibSVC.Classements.Classements_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(conference.IdCompetition, annee, conference.Id,phase_precedente.Id).OrderBy(u => u.PositionConference).ToList();
            List<Tuple<LibMETIER.Classements.ClassementConference, double>> classementsManuel = new List<Tuple<LibMETIER.Classements.ClassementConference, double>>();
            for (int i = 0; i < classements.Count; i++)
            {
                double pourcent = 0;
                int[] resultats = LibSVC.Calendriers.Calendrier_SVC.RechercherResultatsMatchsConference(conference.IdCompetition, classements[i].IdEquipe, phase_precedente.Id, conference.Id);

                // When both counts are zero the ratio stays 0, so a team with no results sorts
                // below teams that have results.
                if (resultats[0] + resultats[1] > 0)
                {
                    pourcent = (double)resultats[0] / (double)resultats[1];
                }

                classementsManuel.Add(new Tuple<LibMETIER.Classements.ClassementConference, double>(classements[i], pourcent));
            }

            return classementsManuel.OrderByDescending(u => u.Item2).ThenBy(u => u.Item1.PositionConference).ThenBy(u => u.Item1.IdEquipe).Take((int)conference.NombreEquipesPlayoffs).ToList();
        }

        /// <summary>
        /// Finds the team for one bracket slot. With TypeProvenanceEquipes 0 the team comes from
        /// the ratio-ranked list at the 1-based PositionEquipePhasePrecedente, and only when the
        /// previous phase is a PhaseClassement; position 1 gives the top ratio. With type 1 the
        /// team comes from the previous round's bracket through Phases_SVC. Any other type, or a
        /// caught exception, returns 0.
        /// </summary>
        private int RechercherIdEquipeQualifiee(CompetitionBracket competitionBracket, PhaseCompetition phase_precedente, short annee, List<Tuple<LibMETIER.Classements.ClassementConference, double>> _classements, int id_conference)
        {
            int idEquipeReturn = 0;

            try
            {
                switch (competitionBracket.TypeProvenanceEquipes)
                {
                    case 0://Phase de poules
                        if (phase_precedente is PhaseClassement)
                            idEquipeReturn = _classements[competitionBracket.PositionEquipePhasePrecedente - 1].Item1.IdEquipe;
                        break;
                    case 1:
                        idEquipeReturn = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracketDepuisTourPrecedent(this, competitionBracket, annee, id_conference);
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return idEquipeReturn;
        }

        #region Méthodes Abstraites

        /// <summary>
        /// Name and description texts come from localized resources; DescriptionFormat is empty.
        /// </summary>
        public override string NomPhase => LibLOCA.Localisation.GetStringFromResources("PLAYOFFS");

        public override string DescriptionPhase => LibLOCA.Localisation.GetStringFromResources("PHASE_NCAA_PLAYOFFS_DESCRIPTION");
        public override string DescriptionQualificationDebut => LibLOCA.Localisation.GetStringFromResources("PHASE_NCAA_PLAYOFFS_QUALIFICATION_DEBUT");
        public override string DescriptionQualificationFin => LibLOCA.Localisation.GetStringFromResources("PHASE_NCAA_PLAYOFFS_QUALIFICATION_FIN");

        public override string DescriptionFormat => "";

        #endregion
    }
}
