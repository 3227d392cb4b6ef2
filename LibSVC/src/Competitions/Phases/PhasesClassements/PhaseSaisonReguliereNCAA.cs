/*
 * Builds and stores the regular-season schedule of a club competition split into conferences. It
 * also gives the phase's round count, its final ranking lookup and its localized texts.
 * CreerCalendrierPhase posts a league notice and schedules a prediction event a week before 15
 * September. It then sets up standings, generates twelve cross-conference rounds and then the
 * in-conference rounds, and schedules the end-of-phase event three days after the date it gets
 * back. Phase1NCAAHelper pairs the cross-conference rounds by national renown, keeping one
 * EquipePhase1NCAAHelper per team whose round slots and opponent quotas are updated on both sides
 * of every pairing, so later picks in the same run see them.
 */
using LibDAO.Calendriers;
using LibDAO.Classements;
using LibDAO.Competitions;
using LibDAO.Competitions.Clubs;
using LibDAO.Equipes;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes.Clubs;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    /// <summary>
    /// Classe PhaseSaisonReguliereNCAA.
    /// Contient les méthodes liées à cette phase.
    /// </summary>
    public class PhaseSaisonReguliereNCAA : PhaseClassementServices
    {
        /// <summary>
        /// Constructeur.
        /// </summary>
        public PhaseSaisonReguliereNCAA(SQLiteDataReader r) : base(r)
        { }

        /// <summary>
        /// Créer le calendrier de la phase
        /// </summary>
        public override void CreerCalendrierPhase(Competition competition)
        {
            try
            {
                // The explicit cast throws when competition is not a CompetitionClub, and the
                // catch below logs it; a null competition gets through the cast and the whole body
                // is skipped.
                CompetitionClub championnat = (CompetitionClub)competition;
                if (championnat != null)
                {
                    DateTime date_equipe_max = new DateTime();

                    // Id and country are read once here and reused for every event and lookup
                    // below.
                    int competition_id = competition.Id;
                    int competition_pays = competition.ChampionnatPays;

                    // Ajouter un evenement : le calendrier de ligue s'ouvre
                    string information_localisation = Localisation.GetStringFromResources("INFO_LIGUE_CALENDRIER");

                    // The notice is stamped with the game's current date and tied to this
                    // competition.
                    InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle,
                                                                        competition_id, 
                                                                        information_localisation,
                                                                        5);

                    // Le jour de la recherche de l'evenement : 15/09
                    DateTime date_event = new DateTime(Partie_Memoire.DateActuelle.Year, 9, 15);
                    for (; date_event.Year < Partie_Memoire.DateActuelle.Year; date_event = date_event.AddYears(1))
                    { }
                    // The prediction event falls seven days before the 15 September anchor of the
                    // current game year, for example 15/09 becomes 08/09; seven days are added
                    // back below so that 15/09 serves as the first-match day.
                    date_event = date_event.AddDays(-7);

                    // Ajoute l'evenement du pronostic de la saison
                    Evenements_SVC.AjouterEvenement(0, 
                                                    date_event.Day, 
                                                    date_event.Month, 
                                                    date_event.Year,
                                                    new Evenements.Pronostic(),
                                                    competition_id);

                    // Le jour du premier match
                    date_event = date_event.AddDays(7);

                    // Initialiser les classements si n'existe pas !
                    InitialiserLesClassements(competition,
                                              CompetitionsClubs_SVC.RechercherEquipesIdParChampionnat(championnat.Id),
                                              date_event);

                    // Sauvegarde la date de la dernière équipe à jouer son match 
                    date_equipe_max = date_event;

                    // The conference step starts from the date the cross-conference step returns,
                    // so conference rounds come after the cross-conference ones.
                    date_equipe_max = CreerCalendrierSaisonReguliereNonConferences(date_event, date_equipe_max, competition);
                    date_equipe_max = CreerCalendrierSaisonReguliereConferences(date_equipe_max, date_equipe_max, competition);

                    // Le jour de la fin de la phase de classement
                    date_equipe_max = date_equipe_max.AddDays(3);
                    // The end event also carries this phase's id and lands three days after the
                    // date returned by the conference step.
                    Evenements_SVC.AjouterEvenement(0, 
                                                    date_equipe_max.Day, 
                                                    date_equipe_max.Month, 
                                                    date_equipe_max.Year, 
                                                    new Evenements.FinPhase(),
                                                    competition_id,
                                                    _id);

                    // Moving the competition on to this phase's order comes last, after every
                    // match and event has been written.
                    Competitions_SVC.UpdateAvancementChampionnat(competition_id, _ordre);
                }
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed: matches and events already stored stay in
                // place and the caller gets no signal.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierPhase"));
            }
        }

        /// <summary>
        /// Retourne le classement réel de la phase.
        /// Prend en compte le gain des points bonus en conférence.
        /// </summary>
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            // The ranking comes straight from the database query, given this competition, the
            // season start year from Calculs, the incoming order and this phase's id; this class
            // does no reordering of its own.
            List<int> resultat_classement = Classements_DAO.RechercherToutesLesEquipesNonIncluesConference(_idCompetition,
                                                                                                            Calculs.GetAnneeDebut(),
                                                                                                            classement,
                                                                                                            _id);

            return resultat_classement;
        }

        public override int RechercherLeNombreDeJourneesTotalesDansLaPhase()
        {
            // Twelve cross-conference rounds plus one single round-robin of the largest
            // conference, which needs its size minus one rounds; a largest conference of 10 teams
            // gives 12 + 10 - 1 = 21. Conference rounds are numbered from 13, and the highest
            // number they reach equals this total.
            return 12 + ConferenceChampionnat_DAO.RechercherLeNombreDEquipesDeLaPlusGrosseConference(_idCompetition) - 1;
        }

        /// <summary>
        /// crée le calendrier pour toutes les rencontres de la saison régulière
        /// </summary>
        /// <param name="debut_phase"></param>
        private DateTime CreerCalendrierSaisonReguliereNonConferences(DateTime debut_phase, DateTime MaxDate, Competition competition)
        {
            try
            {
                // Building the helper loads and shuffles the competition's teams, so each call
                // produces a different draw.
                Phase1NCAAHelper helper = new Phase1NCAAHelper(_idCompetition);
                // Twelve lists come back, one per round, each holding [home, away] team-id pairs;
                // a round holds fewer pairs when some team found no opponent.
                List<List<int[]>> liste_journees = helper.RechercherLesMatchsParJournee();

                // One date adjuster serves every cross-conference match and is built with an empty
                // team list, whereas the conference step builds one per conference with its teams.
                DeterminerDateMatch determiner_date_match = new DeterminerDateMatch(new List<int>(), -3, 7, false);

                // pour avoir un calendrier qui débute le samedi, on fait avancer la date de debut phase jusqu'au 
                //samedi prochain
                while (debut_phase.DayOfWeek != DayOfWeek.Saturday)
                {
                    debut_phase = debut_phase.AddDays(1);
                }

                for (int i = 0; i < liste_journees.Count; i++)
                {
                    // Every third round, starting with the first, moves to the next Tuesday and
                    // the others to the next Saturday; from a Saturday start S the rounds fall on
                    // S+3, S+7, S+14, S+17, S+21, S+28, because one day is also added at the end
                    // of each round.
                    if (i % 3 == 0)
                    {
                        while (debut_phase.DayOfWeek != DayOfWeek.Tuesday)
                        {
                            debut_phase = debut_phase.AddDays(1);
                        }
                    }
                    else
                    {
                        while (debut_phase.DayOfWeek != DayOfWeek.Saturday)
                        {
                            debut_phase = debut_phase.AddDays(1);
                        }
                    }

                    // Round numbers here run from 1 to 12; the conference step numbers its rounds
                    // from 13.
                    byte journee = (byte)(i + 1);

                    for (int i_2 = 0; i_2 < liste_journees[i].Count; i_2++)
                    {
                        // Only the calendar day is kept, dropping any time of day carried by the
                        // running date.
                        DateTime date_a_utiliser = new DateTime(debut_phase.Year, debut_phase.Month, debut_phase.Day);

                        // Each pair is [home, away] as laid out by Phase1NCAAHelper, so the first
                        // team is the host.
                        int id_equipe_1 = liste_journees[i][i_2][0];
                        int id_equipe_2 = liste_journees[i][i_2][1];

                        // The host's venue is used for the match; any exception here stops
                        // scheduling of all remaining rounds, and earlier matches stay stored.
                        EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(id_equipe_1);

                        CalendrierMatch nouveau_match = new CalendrierMatch(_idCompetition,
                                                                            id_equipe_1,
                                                                            id_equipe_2,
                                                                            equipe.IdSalle,
                                                                            date_a_utiliser,
                                                                            competition.ChampionnatPays,
                                                                            0,
                                                                            0,
                                                                            competition.TypeCompetition,
                                                                            journee,
                                                                            0,
                                                                            _id);

                        // Determiner_date_match la date du match
                        determiner_date_match.DeterminerDateDuMatch(nouveau_match);

                        // The latest date is read after the adjuster has run, so it reflects the
                        // date finally set on the match.
                        if (MaxDate.CompareTo(nouveau_match.DateDuMatch) < 0)
                        {
                            MaxDate = nouveau_match.DateDuMatch;
                        }

                        // puis on l'ajoute a la bdd
                        Calendrier_DAO.PersisterUnMatch(nouveau_match);
                    }

                    // jour suivant
                    debut_phase = debut_phase.AddDays(1);
                }

                // The returned date is replaced by the running date plus three days; since the
                // loop already added one day after the last round, the result is four days after
                // that round's base day, whatever the per-match maximum above held.
                MaxDate = debut_phase.AddDays(3);
            }
            catch (Exception e)
            {
                // On failure the date returned is whatever MaxDate held at that point, possibly
                // the caller's value unchanged.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierSaisonReguliereNonConferences"));
            }

            return MaxDate;
        }

        /// <summary>
        /// crée le calendrier pour toutes les rencontres de la saison régulière en conférences
        /// 
        /// </summary>
        /// <param name="debut_phase"></param>
        private DateTime CreerCalendrierSaisonReguliereConferences(DateTime debut_phase, DateTime MaxDate, Competition competition)
        {
            try
            {
                // The game's shared Random drives the shuffle of each conference.
                Random rand = Partie_Memoire.random;

                DateTime date_a_utiliser = new DateTime();
                // The cap on conference rounds is the same for every conference: one round-robin
                // of the largest conference, so smaller conferences keep playing further cycles
                // until they reach it.
                int journee_max = ConferenceChampionnat_DAO.RechercherLeNombreDEquipesDeLaPlusGrosseConference(competition.Id) - 1;
                // The incoming MaxDate is discarded; the latest date starts from the phase start
                // and only grows as matches are stored.
                MaxDate = debut_phase;
                
                List<ConferenceChampionnat> liste_conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_idCompetition);
                // Each conference is scheduled on its own from the same start date, so rounds of
                // different conferences share calendar days.
                for (int i = 0; i < liste_conferences.Count(); i++)
                {
                    List<int> liste_equipes = CompetitionsClubs_SVC.getEquipesByConferences(liste_conferences[i].Id, _idCompetition);

                    // This adjuster is given the conference's teams and is rebuilt for each
                    // conference.
                    DeterminerDateMatch determiner_date_match = new DeterminerDateMatch(liste_equipes, -3, 7, false);

                    date_a_utiliser = debut_phase;
                    // pour avoir un calendrier qui débute le samedi, on fait avancer la date de debut phase jusqu'au 
                    //samedi prochain
                    while (date_a_utiliser.DayOfWeek != DayOfWeek.Saturday)
                    {
                        date_a_utiliser = date_a_utiliser.AddDays(1);
                    }

                    // Round-robin sizing: n teams need n/2 pairings per round over n - 1 rounds.
                    // An odd count gets a phantom slot, so 7 teams become 8 slots with 4 pairings
                    // over 7 rounds, one of them a bye each round.
                    int nombre_equipe = liste_equipes.Count;
                    int nombre_rencontres_par_journee = nombre_equipe / 2;
                    int nombre_journees = nombre_equipe - 1;

                    if (nombre_equipe % 2 != 0)
                    {
                        nombre_rencontres_par_journee += 1;
                        nombre_journees += 1;
                        nombre_equipe += 1;
                    }

                    int variable_ajout = nombre_equipe + 1;
                    List<int> liste_equipes_selectionees = new List<int>();
                    // Teams are shuffled, then a 0 is put at index 0 so positions run from 1 to
                    // the padded team count; a 0 entry stands for nobody and pairings with it are
                    // dropped further down.
                    liste_equipes_selectionees = liste_equipes.OrderBy(q => rand.Next()).ToList();
                    liste_equipes_selectionees.Insert(0, 0);

                    // si ajout
                    if (nombre_equipe + 1 != liste_equipes_selectionees.Count)
                    {
                        liste_equipes_selectionees.Add(0);
                    }
                    // At most three full round-robin cycles are tried, but the round cap can stop
                    // earlier: with a cap of 9 and a 6-team conference, cycle one plays 5 rounds
                    // and cycle two stops after 4 more.
                    int semaine = 3;

                    // Only an empty conference gives zero pairings per round here, since a single
                    // team is padded to one pairing with the bye.
                    if (nombre_rencontres_par_journee > 0)
                    {
                        // The running date is set to 01:00; the time is dropped again before a
                        // match is created.
                        date_a_utiliser = new DateTime(date_a_utiliser.Year, 
                                                        date_a_utiliser.Month, 
                                                        date_a_utiliser.Day, 
                                                        1, 
                                                        0, 
                                                        0);

                        // compteur_journee counts rounds across cycles and is the value checked
                        // against the cap.
                        int compteur_semaine = 1;
                        int compteur_journee = 0;

                        while (compteur_semaine <= semaine && compteur_journee < journee_max)
                        {
                            int equipe_fixe = liste_equipes_selectionees[1];

                            for (int i_par_semaine_compteur = 1; i_par_semaine_compteur <= nombre_journees && compteur_journee < journee_max; i_par_semaine_compteur++)
                            {
                                // Every third round within a cycle moves three days ahead instead
                                // of to a Saturday: from Saturday S the first rounds fall on S,
                                // S+7, S+11 (a Wednesday), S+14, because one day is also added
                                // after each round.
                                if (i_par_semaine_compteur % 3 == 0)
                                {
                                    date_a_utiliser = date_a_utiliser.AddDays(3);
                                }
                                else
                                {
                                    while (date_a_utiliser.DayOfWeek != DayOfWeek.Saturday)
                                    {
                                        date_a_utiliser = date_a_utiliser.AddDays(1);
                                    }
                                }

                                // Circle method: position 1 stays fixed while the others rotate;
                                // slot k of this round takes position k + round, wrapped by
                                // subtracting n - 1, which never lands back on position 1. With 6
                                // teams in round 1 the slots take positions 2, 3 and 4.
                                int[] tab_equipes = new int[nombre_rencontres_par_journee + 1];
                                tab_equipes[0] = 0;
                                int i_compteur_2 = 1;
                                int i_variable_per_journee = 0;
                                while (i_compteur_2 <= nombre_rencontres_par_journee)
                                {
                                    int new_id = i_compteur_2 + i_par_semaine_compteur;
                                    if (new_id > nombre_equipe)
                                    {
                                        new_id -= nombre_equipe - 1;
                                    }

                                    tab_equipes[i_compteur_2] = liste_equipes_selectionees[new_id];
                                    // The last position written here is the anchor from which
                                    // opponents are counted in the loop below.
                                    i_variable_per_journee = new_id;

                                    i_compteur_2++;
                                }

                                // on rentre les matchs dans l'ordre
                                int ii = nombre_rencontres_par_journee;
                                int variable = 1;
                                // Slots are paired from the last one down: slot ii meets the
                                // position r - ii + 1 steps past the anchor, wrapped the same way,
                                // and slot 1 meets fixed position 1. With 6 teams, round 1 gives 4
                                // v 5, 3 v 6, 2 v 1 and round 2 gives 5 v 6, 4 v 2, 3 v 1.
                                while (ii >= 1)
                                {
                                    variable = nombre_rencontres_par_journee - ii + 1;
                                    int equipe_param = 0;
                                    if (ii == 1)
                                    {
                                        equipe_param = liste_equipes_selectionees[1];
                                    }
                                    else
                                    {
                                        int variable_2 = 0;
                                        if (i_variable_per_journee + variable > nombre_equipe)
                                        {
                                            variable_2 = i_variable_per_journee + variable - (nombre_equipe - 1);
                                        }
                                        else
                                        {
                                            variable_2 = i_variable_per_journee + variable;
                                        }
                                        equipe_param = liste_equipes_selectionees[variable_2];
                                    }

                                    int equipe_1 = tab_equipes[ii];
                                    // A pairing with a 0 entry is the bye for that round and
                                    // creates no match.
                                    if (equipe_1 > 0 && equipe_param > 0)
                                    {
                                        int id_equipe_2 = 0;
                                        int id_equipe_1 = 0;
                                        // The fixed team hosts on even rounds of the cycle and
                                        // visits on odd ones; id_equipe_1 is the host whose venue
                                        // is used.
                                        if (ii == 1)
                                        {
                                            if (i_par_semaine_compteur % 2 == 0)
                                            {
                                                id_equipe_2 = equipe_1;
                                                id_equipe_1 = equipe_param;
                                            }
                                            else
                                            {
                                                id_equipe_2 = equipe_param;
                                                id_equipe_1 = equipe_1;
                                            }
                                        }
                                        else
                                        {
                                            // Other pairings choose the host by the parity of slot
                                            // plus cycle, so each slot's host flips from one cycle
                                            // to the next.
                                            int variable_3 = ii + compteur_semaine - 1;
                                            if (variable_3 % 2 == 0)
                                            {
                                                id_equipe_2 = equipe_1;
                                                id_equipe_1 = equipe_param;
                                            }
                                            else
                                            {
                                                id_equipe_2 = equipe_param;
                                                id_equipe_1 = equipe_1;
                                            }
                                        }

                                        // Drops the 01:00 time so matches carry only a calendar
                                        // day.
                                        date_a_utiliser = new DateTime(date_a_utiliser.Year, date_a_utiliser.Month, date_a_utiliser.Day);
                                        // Round numbers follow the twelve cross-conference rounds
                                        // and run on across cycles: in a 5-round cycle, round 2 of
                                        // cycle 2 is 2 + 12 + 5 = 19.
                                        int journee = i_par_semaine_compteur + 12 + ((compteur_semaine - 1) * nombre_journees);

                                        // on choisit la salle
                                        EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(id_equipe_1);

                                        CalendrierMatch nouveau_match = new CalendrierMatch(_idCompetition,
                                                                                            id_equipe_1,
                                                                                            id_equipe_2,
                                                                                            equipe.IdSalle,
                                                                                            date_a_utiliser,
                                                                                            competition.ChampionnatPays,
                                                                                            0,
                                                                                            0,
                                                                                            competition.TypeCompetition,
                                                                                            journee,
                                                                                            0,
                                                                                            _id);

                                        // Determiner_date_match la date du match
                                        determiner_date_match.DeterminerDateDuMatch(nouveau_match);

                                        // puis on l'ajoute a la bdd
                                        Calendrier_DAO.PersisterUnMatch(nouveau_match);

                                        // Tracked after the adjuster has run; this latest stored
                                        // date goes back to CreerCalendrierPhase for the end
                                        // event.
                                        if (MaxDate < nouveau_match.DateDuMatch)
                                        {
                                            MaxDate = nouveau_match.DateDuMatch;
                                        }
                                    }

                                    ii--;
                                }

                                // A round counts toward the cap whether or not it produced
                                // matches.
                                compteur_journee++;
                                date_a_utiliser = date_a_utiliser.AddDays(1);
                            }

                            compteur_semaine++;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // As in the cross-conference step, errors are logged and the latest date reached
                // so far is returned.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierSaisonReguliereConferences"));
            }

            return MaxDate;
        }

        #region Propriété.

        /// <summary>
        /// Names and descriptions are read from localized resources on every access.
        /// </summary>
        public override string NomPhase
        {
            get { return Localisation.GetStringFromResources("REGULIERE"); }
        }
        public override string DescriptionPhase
        {
            get { return Localisation.GetStringFromResources("PHASE_NCAA_REGULIERE_DESCRIPTION"); }
        }
        public override string DescriptionQualificationFin
        {
            get { return Localisation.GetStringFromResources("PHASE_NCAA_REGULIERE_QUALIFICATION_FIN"); }
        }
        public override string DescriptionFormat
        {
            // The format text gets the number of cross-conference rounds, the same 12 that
            // Phase1NCAAHelper builds.
            get { return Localisation.GetStringFromResources("PHASE_NCAA_REGULIERE_FORMAT").Replace("#nb", 12.ToString()); }
        }

        #endregion
    }

    /// <summary>
    /// Builds the twelve cross-conference rounds for one competition. It owns one
    /// EquipePhase1NCAAHelper per team, asks each team in turn for an opponent every round, and
    /// numbers matches with a running counter. Slots and quotas are never reset, so a second
    /// RechercherLesMatchsParJournee call on the same instance would find every scheduled slot
    /// already filled.
    /// </summary>
    public class Phase1NCAAHelper
    {
        /// <summary>
        /// The order of this list is the order in which teams pick opponents; it is reshuffled
        /// after each round.
        /// </summary>
        private List<EquipePhase1NCAAHelper> _listeEquipes;
        private int _idCompetition;
        /// <summary>
        /// Next match id, starting at 1; both teams of a match store the same id.
        /// </summary>
        private int _idMatchActuel;

        public Phase1NCAAHelper(int id_competition)
        {
            try
            {
                _idCompetition = id_competition;
                _idMatchActuel = 1;

                _listeEquipes = new List<EquipePhase1NCAAHelper>();
                // Sorting by fresh Guids shuffles the teams; the shuffled index then decides which
                // teams host on even rounds.
                List<EquipeClub> equipeClubs = EquipesClubs_SVC.RechercherEquipeParChampionnat(_idCompetition).OrderBy(x => Guid.NewGuid()).ToList();

                for(int i=0; i<equipeClubs.Count; i++)
                {
                    _listeEquipes.Add(new EquipePhase1NCAAHelper(equipeClubs[i], i));
                }
            }
            catch(Exception e)
            {
                // On failure the team list may be only partly filled, and the schedule is built
                // from whatever teams it holds.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Retourne le tableau calendrier des rencontres à jouer par journées.
        /// Chaque journées est une liste contenant des tuples de couples d'équipe se rencontrant à la journée x
        /// </summary>
        public List<List<int[]>> RechercherLesMatchsParJournee()
        {
            // The twelve round lists are created first and filled in place.
            List<List<int[]>> liste_journees = new List<List<int[]>>();

            try
            {
                // Twelve rounds, matching the twelve slots per team and the phase's round count.
                for (int i = 0; i < 12; i++)
                    liste_journees.Add(new List<int[]>());

                // The lists are filled in place, so the value this call returns is not needed.
                AttribuerLesMatchsAuxEquipes(liste_journees);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesMatchsParJournee"));
            }

            return liste_journees;
        }

        /// <summary>
        /// Rentrer les matchs pour chaque journée et chaque équipe
        /// </summary>
        /// <param name="liste_journees"></param>
        private List<List<int[]>> AttribuerLesMatchsAuxEquipes(List<List<int[]>> liste_journees)
        {
            try
            {
                // Each round visits every team once; a team already taken as an opponent earlier
                // in the same round is skipped by AjouterMatchEquipe.
                for (int i = 0; i < 12; i++)
                {
                    for (int j = 0; j < _listeEquipes.Count; j++)
                    {
                        liste_journees = AjouterMatchEquipe(_listeEquipes[j], liste_journees, i);
                    }
                    // Reshuffling changes who picks first in the next round, so the pick order
                    // differs from round to round.
                    _listeEquipes = _listeEquipes.OrderBy(x => Guid.NewGuid()).ToList();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AttribuerLesMatchsAuxEquipes"));
            }

            return liste_journees;
        }

        private List<List<int[]>> AjouterMatchEquipe(EquipePhase1NCAAHelper equipePhase1NCAAHelper, List<List<int[]>> liste_journees, int journee)
        {
            try
            {
                // A null slot means the team has no match yet in this round.
                if (equipePhase1NCAAHelper.ListeMatchsPrevus[journee] == null)
                {
                    // The search range depends on which quota the team still has to fill.
                    float[] renomee_a_chercher = GetRenomeeEquipeAdverse(equipePhase1NCAAHelper);
                    bool domicile = equipePhase1NCAAHelper.MatchADomicile(journee);
                    int id_adversaire = RechercherUneEquipeAAffronter(equipePhase1NCAAHelper, journee, renomee_a_chercher, domicile);

                    // An id of 0 means no opponent was found; the team then has no match in this
                    // round and its slot stays null.
                    if (id_adversaire > 0)
                    {
                        // Pairs are stored as [home, away] using the home flag taken from the
                        // team's round parity.
                        if (domicile)
                            liste_journees[journee].Add(new int[2] { equipePhase1NCAAHelper.IdEquipe, id_adversaire });
                        else
                            liste_journees[journee].Add(new int[2] { id_adversaire, equipePhase1NCAAHelper.IdEquipe });
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterMatchEquipe"));
            }

            return liste_journees;
        }

        /// <summary>
        /// Picks an opponent for the team in this round and records the match on both sides;
        /// returns 0 when none fits.
        /// </summary>
        private int RechercherUneEquipeAAffronter(EquipePhase1NCAAHelper equipePhase1NCAAHelper, int journee, float[] renomee_a_chercher, bool domicile_parametre)
        {
            int idEquipeRetenue = 0;

            try
            {

                bool domicile = domicile_parametre;

                Random rand = Partie_Memoire.random;
                float ajout = 0;
                // First candidates: free this round, from another conference, with the opposite
                // home parity, and with renown inside the requested range.
                List<EquipePhase1NCAAHelper> historique_match = _listeEquipes.Where(u => u.ListeMatchsPrevus[journee] == null
                                                                                        && u.IdConference != equipePhase1NCAAHelper.IdConference
                                                                                        && ((domicile && !u.MatchADomicile(journee)) || (!domicile && u.MatchADomicile(journee)))
                                                                                        && u.RenomeeEquipe >= renomee_a_chercher[0] 
                                                                                        && u.RenomeeEquipe <= renomee_a_chercher[1]).ToList();

                // If there are none, the range widens by 15 on each side and the home-parity
                // condition is dropped.
                if (historique_match.Count == 0)
                {
                    ajout = 15;
                    historique_match = _listeEquipes.Where(u => u.ListeMatchsPrevus[journee] == null
                                                                && u.IdConference != equipePhase1NCAAHelper.IdConference
                                                                && u.RenomeeEquipe >= renomee_a_chercher[0] - ajout
                                                                && u.RenomeeEquipe <= renomee_a_chercher[1] + ajout).ToList();
                }

                if (historique_match.Count > 0)
                {
                    // The scan starts at a random candidate and walks the list circularly, trying
                    // each candidate once per pass.
                    int random = rand.Next(0, historique_match.Count);
                    int random_2 = 0;
                    //On regarde si on peut faire le match ou pas
                    while (idEquipeRetenue == 0 && random_2 < historique_match.Count && ajout < 30)
                    {
                        // Case 1, the team is 10 to 40 points stronger: it needs a free
                        // weaker-opponent quota and the candidate a free stronger-opponent quota.
                        // A team rated 80 facing a 55 candidate differs by 25 and fits if both
                        // quotas allow.
                        if (equipePhase1NCAAHelper.RenomeeEquipe - historique_match[random].RenomeeEquipe >= 10
                            && equipePhase1NCAAHelper.RenomeeEquipe - historique_match[random].RenomeeEquipe <= 40
                            && equipePhase1NCAAHelper.MaximumContreRenomeeInferieure - equipePhase1NCAAHelper.MatchsContreRenomeeInferieure > 0
                            && historique_match[random].MaximumContreRenomeeSuperieure - historique_match[random].MatchsContreRenomeeSuperieure > 0)
                        {
                            equipePhase1NCAAHelper.MatchsContreRenomeeInferieure++;
                            idEquipeRetenue = historique_match[random].IdEquipe;
                            historique_match[random].MatchsContreRenomeeSuperieure++;

                            // Both slots get the same match id, each other's team id and opposite
                            // home flags; the filled slots drop both teams from later searches
                            // this round.
                            historique_match[random].ListeMatchsPrevus[journee] = new Tuple<int, int, int, bool>(_idMatchActuel, equipePhase1NCAAHelper.IdEquipe, journee, !domicile);
                            equipePhase1NCAAHelper.ListeMatchsPrevus[journee] = new Tuple<int, int, int, bool>(_idMatchActuel, historique_match[random].IdEquipe, journee, domicile);

                            _idMatchActuel++;
                        }
                        else if (equipePhase1NCAAHelper.RenomeeEquipe - historique_match[random].RenomeeEquipe <= -10
                           && equipePhase1NCAAHelper.RenomeeEquipe - historique_match[random].RenomeeEquipe >= -40
                           && equipePhase1NCAAHelper.MaximumContreRenomeeSuperieure - equipePhase1NCAAHelper.MatchsContreRenomeeSuperieure > 0
                           && historique_match[random].MaximumContreRenomeeInferieure - historique_match[random].MatchsContreRenomeeInferieure > 0)
                        {
                            // Case 2 mirrors case 1 when the team is 10 to 40 points weaker, with
                            // the quota roles swapped.
                            equipePhase1NCAAHelper.MatchsContreRenomeeSuperieure++;
                            idEquipeRetenue = historique_match[random].IdEquipe;
                            historique_match[random].MatchsContreRenomeeInferieure++;

                            historique_match[random].ListeMatchsPrevus[journee] = new Tuple<int, int, int, bool>(_idMatchActuel, equipePhase1NCAAHelper.IdEquipe, journee, !domicile);
                            equipePhase1NCAAHelper.ListeMatchsPrevus[journee] = new Tuple<int, int, int, bool>(_idMatchActuel, historique_match[random].IdEquipe, journee, domicile);

                            _idMatchActuel++;
                        }
                        else if (equipePhase1NCAAHelper.RenomeeEquipe - historique_match[random].RenomeeEquipe >= -30
                           && equipePhase1NCAAHelper.RenomeeEquipe - historique_match[random].RenomeeEquipe <= 30
                           && (equipePhase1NCAAHelper.MaximumContreRenomeeEgale - equipePhase1NCAAHelper.MatchsContreRenomeeEgale > 0 || ajout > 15)
                           && (historique_match[random].MaximumContreRenomeeEgale - historique_match[random].MatchsContreRenomeeEgale > 0 || ajout > 15))
                        {
                            // Case 3 accepts a gap of at most 30 either way if both teams still
                            // have similar-opponent quota, or regardless of that quota once the
                            // range has been widened past 15.
                            equipePhase1NCAAHelper.MatchsContreRenomeeEgale++;
                            idEquipeRetenue = historique_match[random].IdEquipe;
                            historique_match[random].MatchsContreRenomeeEgale++;

                            historique_match[random].ListeMatchsPrevus[journee] = new Tuple<int, int, int, bool>(_idMatchActuel, equipePhase1NCAAHelper.IdEquipe, journee, !domicile);
                            equipePhase1NCAAHelper.ListeMatchsPrevus[journee] = new Tuple<int, int, int, bool>(_idMatchActuel, historique_match[random].IdEquipe, journee, domicile);

                            _idMatchActuel++;
                        }

                        // Move to the next candidate, wrapping to the start of the list.
                        random_2++;
                        random++;
                        if (random >= historique_match.Count)
                            random = 0;

                        // After a full pass with no match the range grows by 10 and the list is
                        // rebuilt without the home-parity condition; past 15 the home flags
                        // recorded for the pair are flipped. From 0 the widening goes 10, 20, 30,
                        // and the loop ends at 30; an empty rebuilt list also ends it, since
                        // random_2 < 0 fails.
                        if (random_2 >= historique_match.Count && ajout < 30 && idEquipeRetenue == 0)
                        {
                            ajout += 10;
                            random_2 = 0;
                            if (ajout > 15)
                                domicile = !domicile_parametre;

                            historique_match = _listeEquipes.Where(u => u.ListeMatchsPrevus[journee] == null
                                                                        && u.IdConference != equipePhase1NCAAHelper.IdConference
                                                                        && u.RenomeeEquipe >= renomee_a_chercher[0] - ajout
                                                                        && u.RenomeeEquipe <= renomee_a_chercher[1] + ajout).ToList();
                            random = rand.Next(0, historique_match.Count);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and the id chosen so far is returned, 0 if none.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherUneEquipeAAffronter"));
            }

            return idEquipeRetenue;
        }

        /// <summary>
        /// Récupérer les renomees recherchées en fonction de l'équipe actuelle
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        private float[] GetRenomeeEquipeAdverse(EquipePhase1NCAAHelper equipe)
        {
            // The default range is renown ±40 clamped to 0..100. It is replaced by the band of the
            // first quota still open, in the order weaker, stronger, similar: -40 to -10, +10 to
            // +40, or ±25.
            float[] renomee_equipe = { equipe.RenomeeEquipe - 40 < 0 ? 0 : equipe.RenomeeEquipe - 40, equipe.RenomeeEquipe + 40 > 100 ? 100 : equipe.RenomeeEquipe + 40 };

            if (equipe.MatchsContreRenomeeInferieure < equipe.MaximumContreRenomeeInferieure)
                renomee_equipe = new float[2] { equipe.RenomeeEquipe - 40, equipe.RenomeeEquipe - 10 };
            else if (equipe.MatchsContreRenomeeSuperieure < equipe.MaximumContreRenomeeSuperieure)
                renomee_equipe = new float[2] { equipe.RenomeeEquipe + 10, equipe.RenomeeEquipe + 40 };
            else if (equipe.MatchsContreRenomeeEgale < equipe.MaximumContreRenomeeEgale)
                renomee_equipe = new float[2] { equipe.RenomeeEquipe - 25, equipe.RenomeeEquipe + 25 };

            // Final clamps keep the lower bound in 0..70 and the upper in 35..100. A team rated 20
            // seeking stronger opponents gets [30, 60]; one rated 100 seeking similar ones gets
            // [75, 125] clamped to [70, 100]; one rated 10 seeking similar ones gets [0, 35].
            renomee_equipe[0] = renomee_equipe[0] < 0 ? 0 : renomee_equipe[0];
            renomee_equipe[0] = renomee_equipe[0] > 70 ? 70 : renomee_equipe[0];
            renomee_equipe[1] = renomee_equipe[1] > 100 ? 100 : renomee_equipe[1];
            renomee_equipe[1] = renomee_equipe[1] < 35 ? 35 : renomee_equipe[1];

            return renomee_equipe;
        }
    }

    /// <summary>
    /// Per-team scheduling state for the cross-conference rounds: one slot per round for the
    /// planned match, the home parity, national renown, and counts against caps of weaker, stronger
    /// and similar opponents.
    /// </summary>
    public class EquipePhase1NCAAHelper
    {
        private int _idEquipe;
        private int _idConference;
        /// <summary>
        /// One entry per round, null until scheduled; a tuple holds match id, opponent id, round
        /// index and whether this team is at home.
        /// </summary>
        private List<Tuple<int, int, int, bool>> _listeMatchsPrevus;
        /// <summary>
        /// True puts the team at home on even round indices, false on odd ones.
        /// </summary>
        private bool _domicilePremierMatch;

        private float _renomeeEquipe;
        private int _matchsContreRenomeeInferieure;
        private int _maximumContreRenomeeInferieure;

        private int _matchsContreRenomeeSuperieure;
        private int _maximumContreRenomeeSuperieure;

        private int _matchsContreRenomeeEgale;
        private int _maximumContreRenomeeEgale;

        public EquipePhase1NCAAHelper(EquipeClub equipe, int i)
        {
            try
            {
                _idEquipe = equipe.IdEquipe;
                // The conference comes from a lookup by team id; pairing only compares it for
                // equality.
                _idConference = CompetitionsClubs_SVC.RechercherConferenceIdDepuisEquipeId(equipe.IdEquipe);
                _listeMatchsPrevus = new List<Tuple<int, int, int, bool>>();
                for (int j = 0; j < 12; j++)
                    _listeMatchsPrevus.Add(null);

                // Alternating by shuffled index splits teams about evenly between home on even
                // rounds and home on odd rounds, which lets the first candidate filter find
                // opposite-parity opponents.
                _domicilePremierMatch = i % 2 == 0;

                _renomeeEquipe = equipe.RenomeeNationale;
                _matchsContreRenomeeEgale = 0;
                _matchsContreRenomeeInferieure = 0;
                _matchsContreRenomeeSuperieure = 0;

                // Quotas by renown tier each sum to 12, one per round: 70 and above seek 6 similar
                // and 6 weaker, 40 and below seek 6 similar and 6 stronger, and others seek 6
                // similar and 3 of each other kind.
                if (_renomeeEquipe >= 70)
                {
                    _maximumContreRenomeeEgale = 6;
                    _maximumContreRenomeeInferieure = 6;
                    _maximumContreRenomeeSuperieure = 0;
                }
                else if (_renomeeEquipe <= 40)
                {
                    _maximumContreRenomeeEgale = 6;
                    _maximumContreRenomeeInferieure = 0;
                    _maximumContreRenomeeSuperieure = 6;
                }
                else
                {
                    _maximumContreRenomeeEgale = 6;
                    _maximumContreRenomeeInferieure = 3;
                    _maximumContreRenomeeSuperieure = 3;
                }
            }
            catch (Exception e)
            {
                // A failure is logged and leaves the team with only the fields set before it.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public bool MatchADomicile(int journee)
        {
            // With _domicilePremierMatch true the team is at home in rounds 0, 2, 4 and away in 1,
            // 3, 5; false reverses it.
            return ((journee % 2 == 0 && _domicilePremierMatch) || (journee % 2 != 0 && !_domicilePremierMatch)) ? true : false;
        }

        /// <summary>
        /// Callers write into the returned list directly to fill a round's slot.
        /// </summary>
        public List<Tuple<int, int, int, bool>> ListeMatchsPrevus
        {
            get { return _listeMatchsPrevus; }
            set { _listeMatchsPrevus = value; }
        }

        public float RenomeeEquipe
        {
            get { return _renomeeEquipe; }
            set { _renomeeEquipe = value; }
        }

        public int IdEquipe
        {
            get { return _idEquipe; }
        }

        public int MatchsContreRenomeeEgale
        {
            get { return _matchsContreRenomeeEgale; }
            set { _matchsContreRenomeeEgale = value; }
        }

        public int MaximumContreRenomeeEgale
        {
            get { return _maximumContreRenomeeEgale; }
            set { _maximumContreRenomeeEgale = value; }
        }

        public int MaximumContreRenomeeSuperieure
        {
            get { return _maximumContreRenomeeSuperieure; }
            set { _maximumContreRenomeeSuperieure = value; }
        }

        public int MatchsContreRenomeeSuperieure
        {
            get { return _matchsContreRenomeeSuperieure; }
            set { _matchsContreRenomeeSuperieure = value; }
        }

        public int MaximumContreRenomeeInferieure
        {
            get { return _maximumContreRenomeeInferieure; }
            set { _maximumContreRenomeeInferieure = value; }
        }

        public int MatchsContreRenomeeInferieure
        {
            get { return _matchsContreRenomeeInferieure; }
            set { _matchsContreRenomeeInferieure = value; }
        }

        public int IdConference
        {
            get { return _idConference; }
            set { _idConference = value; }
        }
    }
}
