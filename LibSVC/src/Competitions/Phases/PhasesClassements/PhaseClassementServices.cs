/*
 * Schedules and describes a ranking phase of a competition, where teams play in one table, by
 * conference or in pools. Setup inserts the phase's starting standings, notifies each entrant, and
 * for club competitions adds a return-from-holiday event one month before the phase starts. The
 * calendar builder shuffles the entrants, pairs them with a rotating-ring round robin, persists
 * every fixture, and copies it into an associated espoir competition when one exists. Start dates
 * are placed in the current season and are never earlier than the day after the current game date.
 * The other members turn the phase's settings and standings into localized text: a team's position
 * (falling back to earlier phases when it has no standing here), the format, and the
 * qualification, promotion and relegation rules.
 */
using System.Collections.Generic;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    using LibMETIER.Calendrier;
    using LibMETIER.Classements;
    using LibMETIER.Competitions;
    using LibMETIER.Competitions.Clubs;
    using LibMETIER.Competitions.Phases;
    using LibMETIER.Dates;
    using LibMETIER.Equipes;
    using LibMETIER.Equipes.Clubs;
    using LibMETIER.IHM;
    using LibMEMOIRE.Partie;
    using LibSVC.Calendriers;
    using LibSVC.Classements;
    using LibSVC.Competitions.Clubs;
    using LibSVC.Equipes;
    using LibTRANSVERSE.Helper;
    using System;
    using System.Linq;

    /// <summary>
    /// Adds service behaviour to PhaseClassement and keeps no state of its own: every method reads
    /// the base's protected fields (_ordre, _id, _idCompetition, _typeClassement, _nombreMatchs and
    /// the group settings).
    /// </summary>
    public class PhaseClassementServices : PhaseClassement
    {
        public PhaseClassementServices(System.Data.SQLite.SQLiteDataReader r) : base(r) { }

        /// <summary>
        /// Passes every setting straight to the base; nothing is validated here, so counts such as
        /// nombre_matchs and nombre_equipe_par_groupe are used by the methods below exactly as
        /// given.
        /// </summary>
        public PhaseClassementServices(int id, int id_competition, byte ordre, byte provenance_equipes, byte ecart_matchs, int date_debut, byte type_date_debut, byte type_repartition, byte type, byte nombre_matchs, byte nombre_equipe_total, byte type_classement, byte nombre_equipe_par_groupe, byte nombre_groupes, byte numero_depart_groupes, byte nombre_equipes_qualifiees_par_groupe, byte type_nommage_groupes) : base(id, id_competition, ordre, provenance_equipes, ecart_matchs, date_debut, type_date_debut, type_repartition, type, nombre_matchs, nombre_equipe_total, type_classement, nombre_equipe_par_groupe, nombre_groupes, numero_depart_groupes, nombre_equipes_qualifiees_par_groupe, type_nommage_groupes) { }

        /// <summary>
        /// Inserts the starting standings for the given team ids, resolving each id to an Equipe
        /// one at a time. Pool phases insert nothing here, and only the classic and conference
        /// cases add return-from-holiday events. Exceptions are not caught, so a failed insertion
        /// also stops the emails below.
        /// </summary>
        protected void InitialiserLesClassements(Competition competition, List<int> _equipes, DateTime date_debut_phase)
        {

            switch (_typeClassement)
            {
                case TypesDeClassements.CLASSIQUE:

                    Classements_SVC.InsererClassementsCompetitionClassique(competition, this, _equipes.Select(u => Equipes_SVC.RechercherEquipeParId(u)).ToList());

                    // si c'est dans le club, on fait revenir les clubs de vacances
                    FaireRevenirLesEquipesClubsDeVacances(competition, _equipes, date_debut_phase);

                    break;

                case TypesDeClassements.CONFERENCES:

                    Classements_SVC.InsererClassementInitialConferences(competition, this, _equipes.Select(u => Equipes_SVC.RechercherEquipeParId(u)).ToList());

                    // si c'est dans le club, on fait revenir les clubs de vacances
                    FaireRevenirLesEquipesClubsDeVacances(competition, _equipes, date_debut_phase);

                    break;

                case TypesDeClassements.POULE:

                    break;
            }

            // Every team gets the qualification email whatever the ranking type, including pool
            // phases where no standings were inserted above.
            for (int i = 0; i < _equipes.Count; i++)
            {
                Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, _equipes[i]);
            }
        }

        /// <summary>
        /// Overload for teams qualified per group: it walks each group and each team in it. Only
        /// club competitions get events. The event is dated one calendar month before dateDebut;
        /// AddMonths clamps the day, so a start on the 31st of a month whose previous month has 30
        /// days gives the 30th.
        /// </summary>
        protected void FaireRevenirLesEquipesClubsDeVacances(Competition competition, List<List<int>> equipes_qualifiees, DateTime dateDebut)
        {
            if (competition is CompetitionClub)
            {
                for (int i = 0; i < equipes_qualifiees.Count; i++)
                {
                    for (int j = 0; j < equipes_qualifiees[i].Count; j++)
                    {
                        EquipesClubs_SVC.AjouterLEvenementRetourDeVacances(equipes_qualifiees[i][j], dateDebut.AddMonths(-1));
                    }
                }
            }
        }

        /// <summary>
        /// Acts only for club competitions and only from the second phase on. The _ordre &gt; 0
        /// guard also keeps (byte)(_ordre - 1) from wrapping to 255.
        /// </summary>
        private void EnvoyerEnVacancesLesEquipesEliminees(Competition competition, List<int> equipes_qualifiees)
        {
            if (_ordre > 0)
            {
                if (competition is CompetitionClub)
                {
                    PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));

                    if (phase != null)
                    {
                        // The DAO gets this phase's id, the previous phase's id and the qualified
                        // list, and returns the ids to treat as eliminated. Each id is then
                        // checked once more before the team is sent away.
                        List<int> equipes_eliminees = LibDAO.Calendriers.Calendrier_DAO.RechercherLaListeDesEquipesElimineesDeCeTour(_id, phase.Id, competition.Id, equipes_qualifiees);

                        for (int i = 0; i < equipes_eliminees.Count; i++)
                        {
                            // on verifie qu'elle n'est pas encore engagee dans une autre competition
                            if (LibDAO.Calendriers.Calendrier_DAO.EstCeQueLEquipeEstElimineeDesAutresCompetitions(competition.Id, equipes_eliminees[i]))
                                EquipesClubs_SVC.MettreUneEquipeEnVacances(equipes_eliminees[i]);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flat-list overload used by InitialiserLesClassements. It follows the same rule as the
        /// nested version: one event per team, dated a month before dateDebut, and nothing for
        /// non-club competitions.
        /// </summary>
        protected void FaireRevenirLesEquipesClubsDeVacances(Competition competition, List<int> equipes_qualifiees, DateTime dateDebut)
        {
            if (competition is CompetitionClub)
            {
                for (int i = 0; i < equipes_qualifiees.Count; i++)
                {
                    EquipesClubs_SVC.AjouterLEvenementRetourDeVacances(equipes_qualifiees[i], dateDebut.AddMonths(-1));
                }
            }
        }

        /// <summary>
        /// Builds and persists every fixture of a single-table phase, one full round robin per leg,
        /// _nombreMatchs legs in all. Returns the latest fixture date, moved three days later once
        /// the last leg is done; it stays default(DateTime) when no leg runs. The caller's list is
        /// changed, because Insert and Add act on it directly and leave 0 placeholders in it.
        /// journee_mini offsets every journée number.
        /// </summary>
        protected DateTime CreerCalendrierSansGroupes(DateTime First, Competition competition, List<int> equipes, bool matchs_en_semaines = true, int journee_mini = 0)
        {
            DateTime date_fin = new DateTime();
            try
            {
                // Shuffling first makes the pairings of each journée depend on the shuffled order.
                // The rotation below is deterministic for a given order.
                Listes_SVC.Shuffle(equipes);

                int id_competition_espoir = 0;
                Competition _competition_espoir = null;
                PhaseCompetition phase_espoir = null;
                if (competition is CompetitionClub)
                {
                    // Only club competitions can have an espoir competition. When one exists, its
                    // phase with the same order index receives a copy of every fixture. If that
                    // phase is not found, phase_espoir stays null and no copies are made.
                    if ((id_competition_espoir = CompetitionsClubs_SVC.RechercherIdCompetitionEspoirAssociee(competition.Id)) > 0)
                    {
                        _competition_espoir = Competitions_SVC.RechercherCompetitionParId(id_competition_espoir);
                        phase_espoir = _competition_espoir.Regles.RechercherPhaseDepuisIndex(_ordre);
                    }
                }


                DateTime date_match = new DateTime();
                DateTime date_debut_phase = new DateTime();

                // With n entrants there are m = n / 2 matches per journée and n - 1 journées per
                // leg, the round-robin sizes for an even n.
                int nombre_equipes_saisies = equipes.Count;
                int nombre_matchs_par_journee = nombre_equipes_saisies / 2;
                short annee = Calculs.GetAnneeDebut();
                int nombre_journees = nombre_equipes_saisies - 1;
                // One date helper is built for the whole calendar from the entrant list. It is
                // told whether _ecartMatchs is at most 1.
                DeterminerDateMatch _ddm = new DeterminerDateMatch(equipes, -3, 10, _ecartMatchs <= 1);

                // An odd count is padded to the next even size with a bye. For example, 7 teams
                // give n = 8, m = 4 and 7 journées, and on each journée one team is paired with
                // the 0 placeholder and rests.
                if (nombre_equipes_saisies % 2 != 0)
                {
                    nombre_matchs_par_journee++;
                    nombre_journees++;
                    nombre_equipes_saisies++;
                }

                // total_matchs_semaine counts the weekday journées used so far. It is declared
                // outside the leg loop, so the budget is shared by all legs rather than renewed
                // for each leg.
                int total_matchs_semaine = 0;
                int nombre_matchs_semaines = 0;
                // on doit determiner s'il y a des matchs en semaines
                if (matchs_en_semaines)
                {
                    // Weekday journées are allowed only when n is more than 12 after padding: 14
                    // gives 1, 16 gives 2, 18 gives 3, 20 gives 5 and any larger even n gives 6.
                    // Otherwise the budget stays 0.
                    if (nombre_equipes_saisies > 12)
                    {
                        nombre_matchs_semaines = 5;
                        if (nombre_equipes_saisies == 14)
                        {
                            nombre_matchs_semaines = 1;
                        }
                        else if (nombre_equipes_saisies == 16)
                        {
                            nombre_matchs_semaines = 2;
                        }
                        else if (nombre_equipes_saisies == 18)
                        {
                            nombre_matchs_semaines = 3;
                        }
                        else if (nombre_equipes_saisies == 20)
                        {
                            nombre_matchs_semaines = 5;
                        }
                        else if (nombre_equipes_saisies > 20)
                        {
                            nombre_matchs_semaines = 6;
                        }
                    }
                }

                // rep is the 1-based leg number. It drives the journée numbering and the home/away
                // parity.
                int rep = 1;
                int LIMITE = nombre_equipes_saisies + 1;

                // on se cale sur le premier lundi
                for (date_debut_phase = First; date_debut_phase.DayOfWeek != System.DayOfWeek.Monday; date_debut_phase = date_debut_phase.AddDays(1)) { }

                // equipe 0 reste inamovible
                equipes.Insert(0, 0);

                // rajouter le 0 si on est sur un nombre d'équipe pair
                if (nombre_equipes_saisies + 1 != equipes.Count)
                {
                    // Layout after this step: index 0 holds the 0 placeholder, index 1 is the
                    // pivot, and indices 2..n rotate. With 8 teams the list already has 9 entries
                    // after Insert. With 7 teams n is 8 but the list has only 8 entries, so a
                    // second 0 is appended at index 8 as the bye.
                    equipes.Add(0);
                }

                // Only an empty entrant list leaves m at 0. A single team is padded to two and
                // only meets the bye, so it produces no match.
                if (nombre_matchs_par_journee > 0)
                {
                    // The first journée starts from 01:00 on the first Monday on or after First.
                    // Every later journée date is derived from date_match.
                    date_match = new DateTime(date_debut_phase.Year, date_debut_phase.Month, date_debut_phase.Day, 1, 0, 0);

                    while (rep <= _nombreMatchs) // ALLER - RETOUR - ALLER ...
                    {
                        int incognita = equipes[1];

                        // rotation equipe 0 exclue
                        for (int j = 1; j <= nombre_journees; j++)
                        {
                            // Journée number across legs is journee_mini + j + (rep - 1) *
                            // journées per leg. For example, journee_mini 0, 8 teams (7 journées),
                            // rep 2 and j 3 give 10. Every sixth journée (j = 6, 12, ...) moves to
                            // the next Monday while the weekday budget lasts, and stays put if
                            // date_match is already a Monday. Other journées advance to the
                            // weekday returned for that journée number.
                            int numero_journee_evo = journee_mini + j + ((rep - 1) * nombre_journees);

                            // on calcule quand sera la date du prochain match
                            if ((j % 6) == 0 && total_matchs_semaine < nombre_matchs_semaines)
                            {
                                // pas encore de match en semaine cette journee MATCH EN SEMAINE
                                for (; !date_match.DayOfWeek.Equals(System.DayOfWeek.Monday); date_match = date_match.AddDays(1)) { }
                                // The counter changes only here, so sixth journées beyond the
                                // budget fall back to the regular match day.
                                total_matchs_semaine++; // incrementation du total des matchs
                            }
                            else
                            {
                                // matchs standards
                                for (System.DayOfWeek i = this.RechercherLeJourAuquelSeDisputeLeMatch(0, 0, 0, numero_journee_evo, date_match.DayOfWeek); !date_match.DayOfWeek.Equals(i); date_match = date_match.AddDays(1)) { }
                            }

                            // rotation[1..m] holds the m teams of journée j taken from the ring
                            // (indices 2..n), starting at index j + 1. rotation[0] is never read.
                            int[] rotation = new int[nombre_matchs_par_journee + 1];
                            rotation[0] = 0;
                            int k;
                            int mouvement = 1;

                            // Ring indices wrap by subtracting n - 1, so n + 1 maps back to 2 and
                            // the pivot at index 1 is never picked. For example, n = 8, m = 4 and
                            // j = 5 take indices 6, 7, 8 and then 9 - 7 = 2, so rotation holds
                            // equipes[6], [7], [8], [2] and k ends at 2.
                            for (k = 1; mouvement <= nombre_matchs_par_journee; mouvement++)
                            {
                                int tmp = mouvement + j;

                                // on verifie que l'on n'a pas de rotation (ex : 7 + 3(mouvement) = 10 donc 10 - 9 (nombre d'équipes - 1 - la case a 0) = 1
                                if (tmp > nombre_equipes_saisies)
                                    tmp -= (nombre_equipes_saisies - 1);

                                // on recupere l'equipe
                                rotation[mouvement] = equipes[tmp];
                                // k keeps the last ring index taken. The opponents are read from
                                // the ring positions that follow it.
                                k = tmp;
                            }

                            // rotation des équipes
                            for (int deplacement = nombre_matchs_par_journee; deplacement >= 1; deplacement--)
                            {
                                // Pairs the rotation entries, from the last one backwards, with
                                // the ring positions after k, nearest first. The first entry meets
                                // the pivot equipes[1] instead. Continuing the example with k = 2:
                                // [2] vs [3], [8] vs [4], [7] vs [5], and [6] vs pivot [1], so
                                // each of the eight slots plays once.
                                int distance = nombre_matchs_par_journee - deplacement + 1;
                                int equipe_limite = 0;

                                if (deplacement == 1)
                                {
                                    equipe_limite = equipes[1];
                                }
                                else
                                {
                                    // deplacement sans rotation
                                    int tmp_addition = 0;

                                    // Same wrap as for rotation: for example, with n = 8, k 7 +
                                    // distance 3 = 10 is greater than 8, so it becomes 10 - 7 = 3.
                                    if ((k + distance) > nombre_equipes_saisies)
                                        tmp_addition = (k + distance) - (nombre_equipes_saisies - 1);
                                    else
                                        tmp_addition = (k + distance);

                                    equipe_limite = equipes[tmp_addition];
                                }

                                int _e1 = rotation[deplacement];
                                int eD = 0;
                                int eV = 0;

                                // The pivot's match alternates with the parity of j: on even
                                // journées the rotating team hosts, on odd ones the pivot does.
                                if (deplacement == 1)
                                {
                                    if (j % 2 == 0)
                                    {
                                        eD = _e1;
                                        eV = equipe_limite;
                                    }
                                    else
                                    {
                                        eD = equipe_limite;
                                        eV = _e1;
                                    }
                                }
                                else
                                {
                                    // For the other pairings, the parity of deplacement + rep - 1
                                    // decides, so the host flips between legs. With rep 1 and
                                    // deplacement 2 the rotating team hosts; with rep 2 the ring
                                    // opponent does.
                                    int result = deplacement + rep - 1;
                                    if (result % 2 == 0)
                                    {
                                        eD = _e1;
                                        eV = equipe_limite;
                                    }
                                    else
                                    {
                                        eD = equipe_limite;
                                        eV = _e1;
                                    }
                                }

                                // A 0 on either side is the bye placeholder, so that pairing makes
                                // no fixture and the real team rests for the journée.
                                if (eV > 0 && eD > 0)
                                {
                                    // eD is treated as the host: its club record supplies the
                                    // venue (IdSalle) of the fixture.
                                    EquipeClub _eq = EquipesClubs_SVC.RechercherEquipeParId(eD);

                                    // on crée le match avec les equipes calculées
                                    CalendrierMatch _evt = new CalendrierMatch(competition.Id, eD, eV, _eq.IdSalle, date_match, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, numero_journee_evo, 0, _id);

                                    // The fixture's date is read back from _evt after this call,
                                    // both for the end date and for the espoir copy, rather than
                                    // taken from date_match.
                                    _ddm.DeterminerDateDuMatch(_evt);

                                    // recherche de la date de fin du championnat
                                    if (date_fin.CompareTo(_evt.DateDuMatch) < 0)
                                        date_fin = _evt.DateDuMatch;

                                    // on sauvegarde la journée en base
                                    LibDAO.Calendriers.Calendrier_DAO.PersisterUnMatch(_evt);

                                    // Mirrors the fixture into the espoir phase. The espoir teams
                                    // linked to eD and eV meet at the espoir host's venue, on the
                                    // senior fixture's date and with the same journée number.
                                    if (id_competition_espoir > 0 && phase_espoir != null)
                                    {
                                        EquipeClub _eqE = EquipesClubs_SVC.RechercherEquipeEspoirAssociee(eD);
                                        CalendrierMatch _evtE = new CalendrierMatch(id_competition_espoir, _eqE.IdEquipe, EquipesClubs_SVC.RechercherEquipeEspoirAssociee(eV).IdEquipe, _eqE.IdSalle, _evt.DateDuMatch, competition.ChampionnatPays, 0, 0, _competition_espoir.TypeCompetition, numero_journee_evo, 0, phase_espoir.Id);
                                        
                                        // on sauvegarde la journée en base
                                        LibDAO.Calendriers.Calendrier_DAO.PersisterUnMatch(_evtE);
                                    }

                                }
                            }

                            // REPORT 
                            date_match = RechercherLaProchaineDate(date_match, numero_journee_evo, annee, 0, 1);
                        }

                        // on decale la fin du championnat des matchs en semaines
                        if (rep == _nombreMatchs)
                        {
                            // Applied once, after the last leg's journées, so the returned end
                            // date falls three days after the latest fixture.
                            date_fin = date_fin.AddDays(3);
                        }
                        rep++;
                    }
                }
            }
            catch (Exception _e)
            {
                // On failure the error is logged and date_fin is still returned. It then reflects
                // only the fixtures built before the exception.
                Monitoring.Exception(_e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierSansGroupes"));
            }

            return date_fin;
        }

        /// <summary>
        /// Journées per leg depend on the group size: an odd size needs as many journées as teams
        /// (one bye each), an even size needs one fewer. For example, 2 legs with 9 teams give 18,
        /// and 2 legs with 10 teams also give 18.
        /// </summary>
        public override int RechercherLeNombreDeJourneesTotalesDansLaPhase()
        {
            if (NombreEquipesParGroupe % 2 != 0)
                return NombreMatchs * NombreEquipesParGroupe;
            else
                return NombreMatchs * (NombreEquipesParGroupe - 1);
        }

        /// <summary>
        /// The provenance setting picks where the phase's entrants come from. Any other provenance
        /// value gives an empty list, and so does an exception, which is logged.
        /// </summary>
        public override List<int> RechercherLesEquipesQualifieesAuDebut(Competition competition, List<int> _listeEquipesDejaQualifiees, short annee)
        {
            List<int> listeDesQualifies = new List<int>();

            try
            {
                switch (_provenanceEquipes)
                {
                    case TypesDeProvenance.DISPOSITION_INITIALE:

                        listeDesQualifies = Phases_SVC.RechercherLesEquipesQualifieesDebutDepuisLeChampionnat(this, competition);
                        break;

                    case TypesDeProvenance.COMPETITION_PRECEDENTE:

                        // The first already-qualified id is passed on its own, or 0 when the list
                        // is empty.
                        listeDesQualifies = Phases_SVC.RechercherLesEquipesQualifieesDepuisUneAutreCompetition(competition, this, _listeEquipesDejaQualifiees.Count > 0 ? _listeEquipesDejaQualifiees[0] : 0, _listeEquipesDejaQualifiees, annee, ListeEquipesQualifiees);

                        break;

                    // Uses the same lookup as COMPETITION_PRECEDENTE, but always passes 0 as the
                    // first qualified id.
                    case TypesDeProvenance.ALL_COMPETITIONS:

                        // ICI C'EST LE CAS DES CHAMPIONS DE FRANCE DE D1 => OK
                        listeDesQualifies = Phases_SVC.RechercherLesEquipesQualifieesDepuisUneAutreCompetition(competition, this, 0, _listeEquipesDejaQualifiees, annee, ListeEquipesQualifiees);

                        break;
                }

            }
            catch (Exception _e)
            {
                Monitoring.Exception(_e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQualifieesAuDebut"));
            }

            return listeDesQualifies;
        }

        /// <summary>
        /// Places the phase start in the current season. A month from January to July falls in the
        /// season's second calendar year (GetAnneeDebut() + 1), and August to December in the
        /// first. For example, a September start uses GetAnneeDebut() and a March start uses the
        /// year after.
        /// </summary>
        protected override DateTime RechercherDateDebutPhase(Competition competition)
        {
            // The current game date is kept when the phase's TypeDateDebut matches neither case
            // below.
            DateTime dateDebutPhase = Partie_Memoire.DateActuelle;

            // si c'est la premiere phase on recupere la date de début du championnat de la compétition pour caler les classements
            if (_ordre == 0)
            {
                if (competition.Regles.DateDebutChampionnat.Month <= 7)
                    dateDebutPhase = new DateTime(Calculs.GetAnneeDebut() + 1, competition.Regles.DateDebutChampionnat.Month, competition.Regles.DateDebutChampionnat.Day);
                else
                    dateDebutPhase = new DateTime(Calculs.GetAnneeDebut(), competition.Regles.DateDebutChampionnat.Month, competition.Regles.DateDebutChampionnat.Day);
            }
            else
            {
                // je recupere la date du cetains types de phases
                switch (TypeDateDebut)
                {
                    case TypesDateDebutDUnePhase.DATE_FIXE:

                        // DATE_FIXE stores DateDebut as seconds. Only the month and day of the
                        // decoded date are kept, and they are placed in the season by the same
                        // month rule.
                        DateTime _d = DateMetier.RechercherDateDepuisSecondes(DateDebut);
                        if (_d.Month <= 7)
                            dateDebutPhase = new DateTime(Calculs.GetAnneeDebut() + 1, _d.Month, _d.Day);
                        else
                            dateDebutPhase = new DateTime(Calculs.GetAnneeDebut(), _d.Month, _d.Day);

                        break;

                    case TypesDateDebutDUnePhase.DATE_LIBRE:

                        // DATE_LIBRE reads DateDebut as a day offset from the current game date;
                        // for example, 14 means two weeks after it.
                        dateDebutPhase = Partie_Memoire.DateActuelle.AddDays(DateDebut);

                        break;
                }
            }

            // A phase never starts before the day after the current game date, so a fixed date
            // that has already passed this season moves to tomorrow.
            if (dateDebutPhase < Partie_Memoire.DateActuelle.AddDays(1))
                dateDebutPhase = Partie_Memoire.DateActuelle.AddDays(1);

            return dateDebutPhase;
        }

        /// <summary>
        /// Builds the text for a team's place in this phase: optional phase name, the ranking
        /// label, then position / number of ranked teams. Conferences add the conference name and
        /// pools add the group name. When equipe_eliminee is set, the text is wrapped as the
        /// eliminated label followed by the rest in brackets.
        /// </summary>
        public override TupleSituationTeamInCompetition RetournerLaSituationDeLEquipe(Equipe equipe, short annee, bool equipe_eliminee = false, bool afficher_nom_phase = true)
        {
            // Looked up outside the try, so a failure here is not caught by this method.
            Competition _competition = Competitions_SVC.RechercherCompetitionParId(_idCompetition);
            string IHM_SITUATION_EQUIPE = string.Empty;

            try
            {
                string _nom_phase = NomPhase;
                bool phase_valide = false;

                switch (_typeClassement)
                {
                    case TypesDeClassements.CLASSIQUE:
                        ClassementClassique classement_classique = Classements_SVC.RechercherClassementClassique(_idCompetition, equipe.IdEquipe, _id, annee);

                        if (classement_classique != null)
                        {
                            phase_valide = true;
                            IHM_SITUATION_EQUIPE += equipe_eliminee ? LibLOCA.Localisation.GetStringFromResources("COMPETITION_ELIMINEE") + " (" : "";

                            IHM_SITUATION_EQUIPE += (afficher_nom_phase ? _nom_phase + ", " : "") + LibLOCA.Localisation.GetStringFromResources("SOUS_MENU_CLASSEMENT") + " ";
                            // The total counts the whole classic table of this phase and season;
                            // for example, 5th of 18 reads 5 / 18.
                            IHM_SITUATION_EQUIPE += classement_classique.Position + " / " + Classements_SVC.RechercherLesClassementsClassiques(_idCompetition, annee, _id).Count;

                            IHM_SITUATION_EQUIPE += equipe_eliminee ? ")" : "";
                        }

                        break;

                    case TypesDeClassements.CONFERENCES:
                        ClassementConference _classementConference = Classements_SVC.RechercherClassementConference(_idCompetition, equipe.IdEquipe, _id, annee);

                        if (_classementConference != null)
                        {
                            phase_valide = true;
                            IHM_SITUATION_EQUIPE += equipe_eliminee ? LibLOCA.Localisation.GetStringFromResources("COMPETITION_ELIMINEE") + " (" : "";
                            ConferenceChampionnat _c = CompetitionsClubs_SVC.RechercherConferenceParId(_classementConference.Conference);
                            IHM_SITUATION_EQUIPE += (afficher_nom_phase ? _nom_phase + ", " : "") + LibLOCA.Localisation.GetStringFromResources("SOUS_MENU_CLASSEMENT") + " " + _c.Nom + " ";
                            IHM_SITUATION_EQUIPE += _classementConference.PositionConference + " / " + Classements_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(_idCompetition, annee, _classementConference.Conference, _id).Count;

                            IHM_SITUATION_EQUIPE += equipe_eliminee ? ")" : "";
                        }

                        break;

                    case TypesDeClassements.POULE:

                        ClassementPoule _classementPoule = Classements_SVC.RechercherClassementPoule(_idCompetition, equipe.IdEquipe, _id, annee);
                        if (_classementPoule != null)
                        {
                            phase_valide = true;
                            IHM_SITUATION_EQUIPE += equipe_eliminee ? LibLOCA.Localisation.GetStringFromResources("COMPETITION_ELIMINEE") + " (" : "";
                            IHM_SITUATION_EQUIPE += (afficher_nom_phase ? _nom_phase + ", " : "") + LibLOCA.Localisation.GetStringFromResources("SOUS_MENU_CLASSEMENT") + " ";
                            IHM_SITUATION_EQUIPE += _classementPoule.Position + " / " + Classements_SVC.RechercherLesClassementsPoules(_idCompetition, annee, _classementPoule.Groupe, _id).Count + " ";
                            IHM_SITUATION_EQUIPE += Phases_SVC.RechercherLeNomDuGroupe(_classementPoule.Groupe, this) + " ";
                            IHM_SITUATION_EQUIPE += equipe_eliminee ? ")" : "";
                        }

                        break;

                    // Other ranking types show only the phase name and count as valid, so they
                    // never fall back to an earlier phase.
                    default:
                        IHM_SITUATION_EQUIPE += _nom_phase;
                        phase_valide = true;
                        break;
                }

                // With no standing here, the answer comes from the previous phase, flagged as
                // eliminated when the team is not among this phase's starting entrants. The lookup
                // recurses back phase by phase. If the first phase also has no standing, or the
                // previous phase is not found, the empty text is returned.
                if (!phase_valide)
                {
                    if (_ordre > 0)
                    {
                        // on ZAPPE I'EQUIPE EST ELIMINEE ET ON PASSE A LA BD
                        PhaseCompetition phase_precedente = _competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));

                        if (phase_precedente != null)
                            return phase_precedente.RetournerLaSituationDeLEquipe(equipe, annee, (!this.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, _competition)), afficher_nom_phase);
                    }
                }
            }
            catch (Exception _e)
            {
                Monitoring.Exception(_e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLaSituationDeLEquipe"));
            }

            return new TupleSituationTeamInCompetition(_competition, IHM_SITUATION_EQUIPE);
        }

        /// <summary>
        /// Returns this phase's table for the current season. id_conference is used only for
        /// conference tables and groupe only for pools; groupe is cast to byte, so values above 255
        /// wrap. Other types give an empty list.
        /// </summary>
        public override List<Classement> RechercherLeClassementDeLaPhase(int id_conference, int groupe)
        {
            List<Classement> _classements = new List<Classement>();
            short annee = Calculs.GetAnneeDebut();

            switch (base.TypeClassement)
            {
                case TypesDeClassements.CLASSIQUE:
                    _classements = Classements_SVC.RechercherLesClassementsClassiques(base.IdCompetition, annee, base.Id).Cast<Classement>().ToList();
                    break;

                case TypesDeClassements.CONFERENCES:
                    _classements = Classements_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(base.IdCompetition, annee, id_conference, base.Id).Cast<Classement>().ToList();
                    break;

                case TypesDeClassements.POULE:
                    _classements = Classements_SVC.RechercherLesClassementsPoules(base.IdCompetition, annee, (byte)groupe, base.Id).Cast<Classement>().ToList();
                    break;
            }

            return _classements;
        }

        /// <summary>
        /// A team is in contention when its id is in the starting entrant list, recomputed for the
        /// current season with no already-qualified ids, so the COMPETITION_PRECEDENTE case gets 0
        /// as its first id. An exception is logged and reads as not in contention.
        /// </summary>
        public override bool EstCeQueLEquipeEstEnLicePourCettePhase(Equipe equipe, Competition competition)
        {
            bool estEnLice = false;

            try
            {
                estEnLice = RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), Calculs.GetAnneeDebut()).Contains(equipe.IdEquipe);
            }
            catch (Exception _e)
            {
                Monitoring.Exception(_e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLEquipeEstEnLicePourCettePhase"));
            }

            return estEnLice;
        }

        /// <summary>
        /// Only the competition and the season decide the result; none of this phase's own settings
        /// are passed on.
        /// </summary>
        public override string DescriptionOrganisateurs(Competition competition, short annee)
        {
            string _description_organisateurs = string.Empty;

            _description_organisateurs = Phases_SVC.DescriptionDesOrganisateurs(competition, annee);

            return _description_organisateurs;
        }

        /// <summary>
        /// The public name and description both go through the *Force getters, which localize the
        /// stored resource key.
        /// </summary>
        public override string NomPhase
        {
            get
            {
                return NomPhaseForce;
            }
        }

        public override string DescriptionPhase
        {
            get
            {
                return DescriptionPhaseForce;
            }
        }
        
        /// <summary>
        /// nom_phase holds a resource key. An empty key gives an empty name without a lookup.
        /// </summary>
        protected string NomPhaseForce
        {
            get
            {
                if (nom_phase.Length > 0)
                    return LibLOCA.Localisation.GetStringFromResources(nom_phase);
                else
                    return "";

            }
        }

        /// <summary>
        /// Same rule as NomPhaseForce, applied to the description key: an empty key gives an empty
        /// text.
        /// </summary>
        protected string DescriptionPhaseForce
        {
            get
            {
                if (description_phase.Length > 0)
                    return LibLOCA.Localisation.GetStringFromResources(description_phase);
                else
                    return "";

            }
        }

        /// <summary>
        /// More than one group selects the pool wording; otherwise the classic wording is used.
        /// With more than one leg, the plural string is used with #nb replaced by the leg count, so
        /// 2 legs put 2 in the text.
        /// </summary>
        public override string DescriptionFormat
        {
            get
            {
                if (_nombreGroupes > 1)
                {
                    if (_nombreMatchs > 1)
                        return LibLOCA.Localisation.GetStringFromResources("PHASE_POULES_FORMAT_PLURIEL").Replace("#nb", _nombreMatchs.ToString());
                    else
                        return LibLOCA.Localisation.GetStringFromResources("PHASE_POULES_FORMAT_SINGULIER");
                }
                else
                {
                    if (_nombreMatchs > 1)
                        return LibLOCA.Localisation.GetStringFromResources("PHASE_CLASSIQUE_FORMAT_PLURIEL").Replace("#nb", _nombreMatchs.ToString());
                    else
                        return LibLOCA.Localisation.GetStringFromResources("PHASE_CLASSIQUE_FORMAT_SINGULIER");
                }

            }
        }

        /// <summary>
        /// Plain-text version of the end-of-phase qualification rules: the link markers gathered in
        /// liens are stripped before returning. The next-phase line appears only when teams qualify
        /// per group and this is not the last phase. It names the phase at order index _ordre + 1
        /// and always uses the non-group strings.
        /// </summary>
        public override string DescriptionQualificationFin
        {
            get
            {
                string _description = "";
                // Compared with _ordre, so the last phase itself never announces a next phase.
                byte ordre_derniere_phase = Phases_SVC.RechercherLOrdreDeLaDernierePhaseDUneCompetition(_idCompetition);
                bool qualification_reussie = false;

                if (_nombreEquipesQualifieesParGroupe > 0 && (_ordre < ordre_derniere_phase))
                {
                    PhaseCompetition phase = Competitions_SVC.RechercherCompetitionParId(_idCompetition).Regles.RechercherPhaseDepuisIndex((byte)(_ordre + 1));
                    if (phase != null)
                    {
                        qualification_reussie = true;
                        if (_nombreEquipesQualifieesParGroupe == 1)
                            _description = LibLOCA.Localisation.GetStringFromResources("PHASE_EQUIPES_QUALIFIEES_SINGULIER").Replace("#p1", phase.NomPhase);
                        else
                            _description = LibLOCA.Localisation.GetStringFromResources("PHASE_EQUIPES_QUALIFIEES_PLURIEL").Replace("#nb", _nombreEquipesQualifieesParGroupe.ToString()).Replace("#p1", phase.NomPhase);
                    }
                }

                // on peut gagner la competition même si elle n'est pas prochaine, il faut donc chercher dans la charte!
                List<LinkSentence> liens = new List<LinkSentence>();
                string _autreCompetition = Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(this, ref liens);
                // The <BR> separator is added only when both the next-phase line and the
                // other-competition text are present; otherwise the parts are simply joined.
                _description += (qualification_reussie && _autreCompetition.Length > 0 ? "<BR>" : "") + _autreCompetition;

                // on efface les liens
                _description = Phases_SVC.EnleverLesLiens(_description, liens);

                return _description;
            }
        }

        /// <summary>
        /// Start-of-phase qualification text with the links removed.
        /// DescriptionQualificationDebutDetaillee returns the same text but leaves the links in
        /// liens for the caller.
        /// </summary>
        public override string DescriptionQualificationDebut
        {
            get
            {
                string _description = string.Empty;

                List<LinkSentence> liens = new List<LinkSentence>();
                _description += Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesDebut(this, ref liens);

                // on efface les liens
                _description = Phases_SVC.EnleverLesLiens(_description, liens);

                return _description;
            }
        }

        public override string DescriptionQualificationDebutDetaillee(ref List<LinkSentence> liens)
        {
            string _description = string.Empty;

            _description += Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesDebut(this, ref liens);

            return _description;
        }

        /// <summary>
        /// Linked version of the end-of-phase text: liens keeps the links gathered by the
        /// other-competition lookup, and nothing is stripped. With more than one group, the GROUPE
        /// variants of the strings are used.
        /// </summary>
        public override string DescriptionQualificationFinDetaillee(ref List<LinkSentence> liens)
        {
            string _description = string.Empty;
            byte ordre_derniere_phase = Phases_SVC.RechercherLOrdreDeLaDernierePhaseDUneCompetition(_idCompetition);
            bool qualification_reussie = false;

            if (_nombreEquipesQualifieesParGroupe > 0 && (_ordre < ordre_derniere_phase))
            {
                PhaseCompetition phase = Competitions_SVC.RechercherCompetitionParId(_idCompetition).Regles.RechercherPhaseDepuisIndex((byte)(_ordre + 1));
                if (phase != null)
                {
                    qualification_reussie = true;
                    if (_nombreGroupes > 1)
                    {
                        if (_nombreEquipesQualifieesParGroupe == 1)
                            _description = LibLOCA.Localisation.GetStringFromResources("PHASE_EQUIPES_QUALIFIEES_GROUPE_SINGULIER").Replace("#p1", phase.NomPhase);
                        else
                            _description = LibLOCA.Localisation.GetStringFromResources("PHASE_EQUIPES_QUALIFIEES_GROUPE_PLURIEL").Replace("#nb", _nombreEquipesQualifieesParGroupe.ToString()).Replace("#p1", phase.NomPhase);
                    }
                    else
                    {
                        if (_nombreEquipesQualifieesParGroupe == 1)
                            _description = LibLOCA.Localisation.GetStringFromResources("PHASE_EQUIPES_QUALIFIEES_SINGULIER").Replace("#p1", phase.NomPhase);
                        else
                            _description = LibLOCA.Localisation.GetStringFromResources("PHASE_EQUIPES_QUALIFIEES_PLURIEL").Replace("#nb", _nombreEquipesQualifieesParGroupe.ToString()).Replace("#p1", phase.NomPhase);
                    }
                }
            }

            // on peut gagner la competition même si elle n'est pas prochaine, il faut donc chercher dans la charte!
            string _autreCompetition = Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(this, ref liens);
            // Uses the same <BR> rule as the plain version: the separator appears only when both
            // parts are present.
            _description += (qualification_reussie && _autreCompetition.Length > 0 ? "<BR>" : "") + _autreCompetition;

            return _description;
        }

        /// <summary>
        /// Returns the promotion and relegation text with its links left in liens. The
        /// DescriptionRelegationsPromotions property builds the same text and then strips them.
        /// </summary>
        public override string DescriptionRelegationsPromotionsDetaillee(ref List<LinkSentence> liens)
        {
            string _description = string.Empty;

            _description += Phases_SVC.DescriptionGroupeeSansLienDesRelegationsPromotions(this, ref liens);

            return _description;
        }

        /// <summary>
        /// Collects the links into a local list only so that EnleverLesLiens can remove them from
        /// the text.
        /// </summary>
        public override string DescriptionRelegationsPromotions
        {
            get
            {
                string _description = string.Empty;

                List<LinkSentence> liens = new List<LinkSentence>();
                _description += Phases_SVC.DescriptionGroupeeSansLienDesRelegationsPromotions(this, ref liens);

                // on efface les liens
                _description = Phases_SVC.EnleverLesLiens(_description, liens);

                return _description;
            }
        }
    }
}
