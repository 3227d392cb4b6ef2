/*
 * Loads the phases of a competition from the STA_competition_phase tables and moves a competition
 * from one phase to the next. ChargerLesPhasesDeLaCompetition splits rows into active and former
 * phases and fills each with its child rows. TerminerUnePhase ranks and closes a phase, then
 * builds the final ranking, records waiting rows for the next phase, or creates that phase's
 * calendar. VerifierLesCompetitionsQuiAttendent later releases waiting phases once
 * EstCeQueLaPhaseDoitAttendre turns false. Other methods resolve qualified teams from rankings and
 * brackets, send user messages, and build descriptions whose #cN placeholders EnleverLesLiens
 * replaces.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Competitions;
using LibDAO.Calendriers;
using LibDAO.Competitions.Regles;
using LibLOCA;
using LibMEMOIRE.Championnats;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles.Phases;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions.Phases.PhasesClassements;
using LibSVC.Competitions.Phases.PhasesEliminations;
using LibSVC.Equipes;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions.Phases
{
    // Chargement des phases d'une compétition et passage d'une phase à la suivante
    public static class Phases_SVC
    {
        /// <summary>
        /// Prefix of each Monitoring entry written by this class, followed by the method name.
        /// </summary>
        private const string nomClasse = "Phases_SVC";

        #region Chargement

        /// <summary>
        /// Replaces both phase lists rather than appending, so a second call reloads instead of
        /// duplicating. Rows come ordered by ordre, so each list ends up in ascending phase order.
        /// </summary>
        public static void ChargerLesPhasesDeLaCompetition(Competition competition)
        {
            try
            {
                // Item1 is the connection used for every query below; it is closed at the end only
                // when Item2 is true.
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                competition.Regles.ListePhases = new List<PhaseCompetition>();
                competition.Regles.ListeAnciennesPhases = new List<PhaseCompetition>();

                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM STA_competition_phase WHERE id_competition=@id ORDER BY ordre", dbInfos.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = competition.Id });
                    using (SQLiteDataReader r = command.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            PhaseCompetition phase = CreerLaPhase(r);
                            // IsActive decides the list; former phases still get their child rows
                            // loaded below.
                            if (phase.IsActive) competition.Regles.ListePhases.Add(phase);
                            else competition.Regles.ListeAnciennesPhases.Add(phase);
                        }
                    }
                }

                // Child rows are read after the phase reader is disposed, so only one reader is
                // open at a time on the connection. Each table fills one collection through the
                // phase's own Ajouter method.
                foreach (PhaseCompetition phase in competition.Regles.ListePhases.Concat(competition.Regles.ListeAnciennesPhases))
                {
                    LireLesLignes(dbInfos.Item1, "STA_competition_phase_brackets", phase.Id, r => phase.AjouterUnBracket(new CompetitionBracket(r)));
                    LireLesLignes(dbInfos.Item1, "STA_competition_phase_equipes_qualifiees", phase.Id, r => phase.AjouterEquipeQualifiee(new CompetitionEquipeQualifiee(r)));
                    LireLesLignes(dbInfos.Item1, "STA_competition_phase_jours_match", phase.Id, r => phase.AjouterUnJourDeMatch(new CompetitionJourDeMatch(r)));
                    LireLesLignes(dbInfos.Item1, "STA_competition_phase_coupures", phase.Id, r => phase.AjouterUneCoupure(new CompetitionCoupure(r)));
                    LireLesLignes(dbInfos.Item1, "STA_competition_phase_competitions_a_attendre", phase.Id, r => phase.AjouterCompetitionAAttendre(new CompetitionAAttendre(r)));
                    LireLesLignes(dbInfos.Item1, "STA_competition_phase_noms_tours", phase.Id, r => phase.AjouterNomTour(new CompetitionNomTour(r)));
                    LireLesLignes(dbInfos.Item1, "STA_competition_phase_concurrentes_interdites", phase.Id, r => phase.AjouterPhaseConcurrente(new PhaseConcurrenteInterdite(r)));
                }

                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChargerLesPhasesDeLaCompetition"));
            }
        }

        /// <summary>
        /// Rows are ordered by rowid. The callback runs while the reader is open and gets the same
        /// reader object for every row, so it must copy what it needs, as the constructors above
        /// do.
        /// </summary>
        private static void LireLesLignes(SQLiteConnection connexion, string table, int id_phase, Action<SQLiteDataReader> ajouter)
        {
            using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM " + table + " WHERE id_phase=@id_phase ORDER BY rowid", connexion))
            {
                command.Parameters.Add(new SQLiteParameter("@id_phase", DbType.Int32) { Value = id_phase });
                using (SQLiteDataReader r = command.ExecuteReader())
                {
                    while (r.Read()) ajouter(r);
                }
            }
        }

        // La classe de la phase suit son type_phase (Phases_CONSTANTES.TYPE_PHASE_*)
        private static PhaseCompetition CreerLaPhase(SQLiteDataReader r)
        {
            // Several type codes share a class. The _NBA and _DLEAGUE regular-season types both
            // use PhaseSaisonReguliereNBA, and the ELIMINATOIRE, PLAYOFFS and PRELIM_EUROLEAGUE
            // types use PhasePlayoffs. Any code not listed, including an unknown one, becomes a
            // classic regular season.
            switch (Convert.ToByte(r["type_phase"]))
            {
                case Phases_CONSTANTES.TYPE_PHASE_SAISON_REGULIERE_NBA:
                case Phases_CONSTANTES.TYPE_PHASE_SAISON_REGULIERE_DLEAGUE: return new PhaseSaisonReguliereNBA(r);
                case Phases_CONSTANTES.TYPE_PHASE_SAISON_REGULIERE_CLASSIQUE_ESPOIR: return new PhaseSaisonReguliereClassiqueEspoir(r);
                case Phases_CONSTANTES.TYPE_PHASE_SAISON_REGULIERE_NCAA: return new PhaseSaisonReguliereNCAA(r);
                case Phases_CONSTANTES.TYPE_PHASE_POULES_INTERNATIONALES: return new PhasePoulesInternationales(r);
                case Phases_CONSTANTES.TYPE_PHASE_POULES_QUALIFICATION_INTERNATIONAL: return new PhaseQualificationCompetitionContinentale(r);
                case Phases_CONSTANTES.TYPE_PHASE_POULES: return new PhasePoules(r);
                case Phases_CONSTANTES.TYPE_PHASE_POULES_COUPE_DU_MONDE: return new PhasePoulesInternationalesCoupeDuMonde(r);
                case Phases_CONSTANTES.TYPE_PHASE_POULES_JEUX_OLYMPIQUES: return new PhasePoulesInternationalesJeuxOlympiques(r);
                case Phases_CONSTANTES.TYPE_PHASE_POULES_FIBA_EUROPE_CUP: return new PhasePoulesFIBAEuropeCup(r);
                case Phases_CONSTANTES.TYPE_PHASE_POULES_FIBA_EUROPE_CUP_TOP_32: return new PhasePoulesFIBAEuropeCupTop32(r);
                case Phases_CONSTANTES.TYPE_PHASE_SAISON_REGULIERE_NBA_1990_1991: return new PhaseSaisonReguliereNBA90s(r);
                case Phases_CONSTANTES.TYPE_PHASE_SAISON_REGULIERE_ARGENTINE: return new PhaseSaisonReguliereArgentine(r);
                case Phases_CONSTANTES.TYPE_PHASE_FRANCE_N1: return new Phase2N1France(r);
                case Phases_CONSTANTES.TYPE_PHASE_ELIMINATOIRE:
                case Phases_CONSTANTES.TYPE_PHASE_PLAYOFFS:
                case Phases_CONSTANTES.TYPE_PHASE_PRELIM_EUROLEAGUE: return new PhasePlayoffs(r);
                case Phases_CONSTANTES.TYPE_PHASE_PLAYOFFS_NBA: return new PhasePlayoffsNBA(r);
                case Phases_CONSTANTES.TYPE_PHASE_PLAYOFFS_NCAA: return new PhasePlayoffsNCAA(r);
                case Phases_CONSTANTES.TYPE_PHASE_TOURNOI_FINAL_NCAA: return new PhaseFinaleNCAA(r);
                case Phases_CONSTANTES.TYPE_PHASE_ELIMINATOIRE_INTERNATIONALE: return new PhasePlayoffsInternational(r);
                case Phases_CONSTANTES.TYPE_PHASE_FINALE_NBA: return new PhaseFinaleNBA(r);
                case Phases_CONSTANTES.TYPE_PHASE_COUPE_NATIONALE: return new PhaseCoupeNationale(r);
                default: return new PhaseSaisonReguliereClassique(r);
            }
        }

        #endregion

        #region Avancement des phases

        // Fin d'une phase : la suivante démarre, attend ses compétitions, ou la compétition se termine
        public static void TerminerUnePhase(int id_competition, int id_phase)
        {
            // With active phases of ordre 1, 2 and 3, ending phase 2 starts or queues phase 3.
            // Ending phase 3 finds no next phase and builds the final ranking.
            try
            {
                Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
                PhaseCompetition phase = competition == null ? null : competition.Regles.RechercherPhaseDepuisId(id_phase, true);
                // Une phase à plusieurs groupes reçoit un évènement par groupe : seul le premier la termine
                if (phase == null || Competitions_SVC.RechercherAvancementDeLaCompetition(id_competition) != phase.Ordre) return;

                Classements_SVC.DoClassement(competition);
                phase.TerminerPhase();

                // The next phase is the active phase with the smallest ordre above the current
                // one, so gaps in ordre values are skipped.
                PhaseCompetition suivante = competition.Regles.ListePhases.Where(u => u.Ordre > phase.Ordre).OrderBy(u => u.Ordre).FirstOrDefault();
                if (suivante == null)
                    Classements_SVC.CreerLeClassementFinal(competition);
                else if (EstCeQueLaPhaseDoitAttendre(suivante))
                {
                    // Waiting rows are added only when none exist yet for that phase, so a
                    // repeated end-of-phase call does not record them twice. One row is written
                    // per competition to wait for.
                    if (!CompetitionsEnAttente_DAO.RechercherLaListeDesCompetitionsEnAttente().Any(u => u.IdPhase == suivante.Id))
                        foreach (CompetitionAAttendre a in suivante.ListeCompetitionsAAttendre)
                            CompetitionsEnAttente_DAO.AjouterCompetitionEnAttente(new CompetitionEnAttente(suivante, a));
                }
                else
                    suivante.CreerCalendrierPhase(competition);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("TerminerUnePhase"));
            }
        }

        // Vrai tant qu'une des compétitions à attendre n'a pas atteint la journée ou fini la phase demandée
        public static bool EstCeQueLaPhaseDoitAttendre(PhaseCompetition phase)
        {
            // Entries are checked in turn and the first one still blocking returns true. Entries
            // with no wait type or tied to the previous year never block, and an empty list gives
            // false.
            foreach (CompetitionAAttendre a in phase.ListeCompetitionsAAttendre)
            {
                if (a.TypeAttente == Phases_CONSTANTES.TYPE_ATTENTE_AUCUNE || a.TypeAnnee == Phases_CONSTANTES.TYPE_ANNEE_PRECEDENTE) continue;

                byte avancement = Competitions_SVC.RechercherAvancementDeLaCompetition(a.IdCompetitionAAttendre);
                // A waited-for competition that is finished or already past the target phase
                // releases this entry.
                if (avancement == Championnats_Variables.AVANCEMENT_FIN_COMPETITION || avancement > a.OrdrePhaseAAttendre) continue;
                // Before the target phase the entry blocks; at the target phase, a whole-phase
                // wait blocks until the competition moves beyond it.
                if (avancement < a.OrdrePhaseAAttendre || a.TypeAttente == Phases_CONSTANTES.TYPE_ATTENTE_PHASE) return true;

                int[] fini = Calendrier_SVC.GetAvancementFini(a.IdCompetitionAAttendre, Partie_Memoire.DateActuelle);
                // Only a wait that is neither none nor whole-phase reaches here, at the target
                // phase. For a target day of 5, fini[0] of 3 blocks and fini[0] of 5 releases;
                // when fini[2] is -1 the entry never blocks.
                if (fini[2] != -1 && fini[0] < a.JourneeAAttendre) return true;
            }
            return false;
        }

        // Lance chaque phase en attente qui n'a plus rien à attendre
        public static void VerifierLesCompetitionsQuiAttendent()
        {
            try
            {
                // Rows are grouped by competition and phase so each waiting phase is examined
                // once. GroupBy reads the whole list before yielding the first group, so deleting
                // rows inside the loop does not disturb it.
                foreach (var attente in CompetitionsEnAttente_DAO.RechercherLaListeDesCompetitionsEnAttente().GroupBy(u => new { u.IdCompetition, u.IdPhase }))
                {
                    Competition competition = Competitions_SVC.RechercherCompetitionParId(attente.Key.IdCompetition);
                    PhaseCompetition phase = competition == null ? null : competition.Regles.RechercherPhaseDepuisId(attente.Key.IdPhase, true);
                    // A phase that still has to wait keeps its rows for the next check.
                    if (phase != null && EstCeQueLaPhaseDoitAttendre(phase)) continue;

                    // Rows are deleted before the calendar is created. When the competition or
                    // phase can no longer be found, the rows are removed and no calendar is made.
                    foreach (CompetitionEnAttente c in attente)
                        CompetitionsEnAttente_DAO.SupprimerCompetitionEnAttente(c);
                    if (phase != null) phase.CreerCalendrierPhase(competition);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("VerifierLesCompetitionsQuiAttendent"));
            }
        }

        public static byte RechercherLOrdreDeLaDernierePhaseDUneCompetition(int id_competition)
        {
            Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
            // Only active phases count; 0 is returned when the competition is unknown or has no
            // active phase.
            return competition == null || competition.Regles.ListePhases.Count == 0 ? (byte)0 : competition.Regles.ListePhases.Max(u => u.Ordre);
        }

        // Nombre d'équipes qui n'entrent dans la compétition qu'à partir de la phase d'ordre donné
        public static int RechercherDecalageBudget(Competition competition, byte ordre_phase)
        {
            // Counts qualification entries, not distinct teams, of every active phase from
            // ordre_phase on. Phases of ordre 1, 2 and 3 with 0, 4 and 8 entries give 12 for ordre
            // 2.
            return competition.Regles.ListePhases.Where(u => u.Ordre >= ordre_phase).Sum(u => u.ListeEquipesQualifiees.Count);
        }

        #endregion

        #region Equipes qualifiées

        public static List<int> RechercherLesEquipesQualifieesDebutDepuisLeChampionnat(PhaseCompetition phase, Competition competition)
        {
            // Club competitions take every team linked to the championship. Other competitions
            // take the distinct positive IdEquipeOrigine values of the phase's entries, so entries
            // without a fixed team add nothing.
            if (competition is LibMETIER.Competitions.Clubs.CompetitionClub)
                return EquipesClubs_SVC.RechercherEquipeIdParChampionnat(competition.Id, false);
            return phase.ListeEquipesQualifiees.Where(u => u.IdEquipeOrigine > 0).Select(u => u.IdEquipeOrigine).Distinct().ToList();
        }

        // Equipes qualifiées par le classement d'autres compétitions (ou d'autres phases)
        public static List<int> RechercherLesEquipesQualifieesDepuisUneAutreCompetition(Competition competition, PhaseCompetition phase, int id_equipe_prioritaire, List<int> equipes_deja_qualifiees, short annee, List<CompetitionEquipeQualifiee> qualifications)
        {
            // A positive priority team is placed first. Each resolved id, including 0, is written
            // back into the entry's IdEquipeCorrespondante, which the fixed-team bracket case
            // reads back.
            List<int> equipes = new List<int>();
            if (id_equipe_prioritaire > 0) equipes.Add(id_equipe_prioritaire);
            try
            {
                foreach (CompetitionEquipeQualifiee q in qualifications)
                {
                    // Entries that come from another competition may be skipped as optional,
                    // depending on this year's host continent and the competition's own continent.
                    // The host continent is looked up again for each such entry.
                    if (q.IdCompetitionOrigine > 0 && q.EstCeQueCetteQualificationEstOptionnelle(RechercherLeContinentOrganisateur(competition, annee), competition.IdContinent)) continue;

                    // Teams found so far and those already qualified are both excluded, so a
                    // next-position entry moves past them instead of taking a team twice.
                    int id_equipe = RechercherLEquipeDeLaQualification(q, annee, equipes.Concat(equipes_deja_qualifiees).ToList());
                    q.IdEquipeCorrespondante = id_equipe;
                    if (id_equipe > 0 && !equipes.Contains(id_equipe)) equipes.Add(id_equipe);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQualifieesDepuisUneAutreCompetition"));
            }
            // On an exception the teams found before it are still returned.
            return equipes;
        }

        private static int RechercherLeContinentOrganisateur(Competition competition, short annee)
        {
            int id_pays = LibDAO.Competitions.Nationales.CompetitionsNationales_DAO.RechercherLeLieuDeLaCompetition(competition.Id, annee);
            // 0 when no host country is recorded for that year.
            return id_pays > 0 ? Geographie.Pays_SVC.RechercherPaysParId(id_pays).IdContinentParent : 0;
        }

        private static int RechercherLEquipeDeLaQualification(CompetitionEquipeQualifiee q, short annee, List<int> deja_qualifiees)
        {
            // A fixed team is returned as is when the entry is always-qualified or names no origin
            // competition.
            if (q.TypeQualification == Phases_CONSTANTES.EQUIPE_QUALIFIEE_TYPE_EQUIPE_TOUJOURS_QUALIFIEE || q.IdCompetitionOrigine == 0)
                return q.IdEquipeOrigine;

            short annee_origine = q.RechercherLAnneeDepuisLeType(annee);
            short position = q.PositionOrigine;
            // For a next-position entry at position 3, if the team at 3 is already in the list,
            // position 4 is tried. This goes on until the lookup returns 0 or a team not yet in
            // the list.
            int id_equipe = RechercherLEquipeALaPosition(q, position, annee_origine);
            // Position suivante : on descend le classement tant que l'équipe est déjà qualifiée
            while (q.TypeQualification == Phases_CONSTANTES.EQUIPE_QUALIFIEE_TYPE_POSITION_SUIVANTE && id_equipe > 0 && deja_qualifiees.Contains(id_equipe))
                id_equipe = RechercherLEquipeALaPosition(q, ++position, annee_origine);
            return id_equipe;
        }

        private static int RechercherLEquipeALaPosition(CompetitionEquipeQualifiee q, short position, short annee)
        {
            // C_ORDRE_PHASE_FIN_COMPETITION as origin phase means the origin competition's final
            // ranking for that year; any other value is used as a phase index within it.
            if (q.PhaseOrigine == Championnats_Variables.C_ORDRE_PHASE_FIN_COMPETITION)
                return Classements_SVC.RechercherEquipeAPartirDuClassementFinal(q.IdCompetitionOrigine, position, annee);

            Competition origine = Competitions_SVC.RechercherCompetitionParId(q.IdCompetitionOrigine);
            PhaseCompetition phase = origine == null ? null : origine.Regles.RechercherPhaseDepuisIndex(q.PhaseOrigine);
            // 0 when the origin competition or its phase cannot be found.
            return phase == null ? 0 : Classements_SVC.RechercherEquipeIdClassementDepuisPosition(phase, position, q.TypePositionOrigine, annee, q.IdConferenceOrigine, q.GroupeOrigine);
        }

        // L'équipe que désigne un bracket, selon la provenance qu'il indique
        public static int RechercherIdEquipeQualifieeDepuisBracket(PhaseCompetition phase, CompetitionBracket bracket, PhaseCompetition phase_precedente, short annee, List<int> equipes_deja_qualifiees)
        {
            int id_equipe = 0;
            try
            {
                // Each provenance reads a different source: the previous-round lookup, a fixed
                // qualification entry, the final ranking of another competition, or a phase
                // ranking of another competition.
                switch (bracket.TypeProvenanceEquipes)
                {
                    case Phases_CONSTANTES.TYPE_BRACKET_PROVENANCE_EQUIPE_TOUR_PRECEDENT:
                        id_equipe = RechercherIdEquipeQualifieeDepuisBracketDepuisTourPrecedent(phase, bracket, annee, bracket.IdConference);
                        break;
                    case Phases_CONSTANTES.TYPE_BRACKET_PROVENANCE_EQUIPE_FIXE:
                        CompetitionEquipeQualifiee q = phase.ListeEquipesQualifiees.FirstOrDefault(u => u.Id == bracket.IdCompetitionEquipeQualifiee);
                        // An entry already resolved by the qualification pass is reused; otherwise
                        // it is resolved now against equipes_deja_qualifiees.
                        if (q != null)
                            id_equipe = q.IdEquipeCorrespondante > 0 ? q.IdEquipeCorrespondante : RechercherLEquipeDeLaQualification(q, annee, equipes_deja_qualifiees);
                        break;
                    case Phases_CONSTANTES.TYPE_BRACKET_PROVENANCE_EQUIPE_AUTRE_COMPETITION:
                        id_equipe = Classements_SVC.RechercherEquipeAPartirDuClassementFinal(bracket.IdCompetitionPhasePrecedente, bracket.PositionEquipePhasePrecedente, annee);
                        break;
                    case Phases_CONSTANTES.TYPE_BRACKET_PROVENANCE_EQUIPE_PHASE_AUTRE_COMPETITION:
                        Competition autre = Competitions_SVC.RechercherCompetitionParId(bracket.IdCompetitionPhasePrecedente);
                        PhaseCompetition phase_autre = autre == null ? null : autre.Regles.RechercherPhaseDepuisIndex(bracket.OrdrePhasePrecedente);
                        if (phase_autre != null)
                            id_equipe = Classements_SVC.RechercherEquipeIdClassementDepuisPosition(phase_autre, bracket.PositionEquipePhasePrecedente, bracket.TypePositionPhasePrecedente, annee, bracket.IdConference, bracket.GroupeEquipePhasePrecedente);
                        break;
                    default:
                        // Any other provenance reads the previous phase's ranking. The conference
                        // is passed only for the conference provenance and the group only for the
                        // group provenance, 0 otherwise. Without a previous phase the result stays
                        // 0.
                        if (phase_precedente != null)
                            id_equipe = Classements_SVC.RechercherEquipeIdClassementDepuisPosition(phase_precedente, bracket.PositionEquipePhasePrecedente, bracket.TypePositionPhasePrecedente, annee,
                                bracket.TypeProvenanceEquipes == Phases_CONSTANTES.TYPE_BRACKET_PROVENANCE_EQUIPE_PHASE_CONFERENCE ? bracket.IdConference : 0,
                                bracket.TypeProvenanceEquipes == Phases_CONSTANTES.TYPE_BRACKET_PROVENANCE_EQUIPE_PHASE_GROUPE ? bracket.GroupeEquipePhasePrecedente : 0);
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherIdEquipeQualifieeDepuisBracket"));
            }
            // 0 means no team was found or the lookup threw.
            return id_equipe;
        }

        public static int RechercherIdEquipeQualifieeDepuisBracketDepuisTourPrecedent(PhaseCompetition phase, CompetitionBracket bracket, short annee, int id_conference = 0)
        {
            // A conference takes precedence over a group, and a group over the plain lookup, so a
            // bracket carrying both uses the conference query.
            if (id_conference > 0)
                return Calendrier_DAO.RechercherIdEquipeQualifieeDepuisTourPrecedentConference(bracket, annee, id_conference, phase.Id);
            if (bracket.IdGroupe > 0)
                return Calendrier_DAO.RechercherIdEquipeQualifieeDepuisTourPrecedentGroupe(bracket, annee, bracket.IdGroupe, phase.Id);
            return Calendrier_DAO.RechercherIdEquipeQualifieeDepuisTourPrecedent(bracket, annee, phase.Id);
        }

        // Les qualifications des phases de la compétition (toutes si ordre_phase vaut 255)
        public static List<CompetitionEquipeQualifiee> RechercherToutesLesEquipesDeLaCompetitionQuiSontQualifiees(int id_competition, byte ordre_phase)
        {
            Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
            if (competition == null) return new List<CompetitionEquipeQualifiee>();
            // Former phases are never included, and an unknown competition gives an empty list
            // rather than null.
            return competition.Regles.ListePhases.Where(u => ordre_phase == byte.MaxValue || u.Ordre == ordre_phase).SelectMany(u => u.ListeEquipesQualifiees).ToList();
        }

        #endregion

        #region Messages

        // Message 115 à l'utilisateur quand une de ses équipes se qualifie pour la phase
        public static void EnvoyerUnEmailPourLaQualificationLEquipe(Competition competition, PhaseCompetition phase, int id_equipe)
        {
            // Nothing is sent for a non-positive id or for a team the user does not control.
            if (id_equipe <= 0 || !Equipes_SVC.EstCeQueJeControleCetteEquipe(id_equipe)) return;
            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("SUJET_MESSAGE_115"),
                115, 0, competition.Id, phase.Ordre, id_equipe);
        }

        // Message 113 de fin de compétition, quand une équipe de l'utilisateur y a pris part
        public static void AjouterLeMessageDeResumeDeLaCompetition(Competition competition, short annee, List<int> classement)
        {
            // Only the first positive team the user controls, in ranking order, gets the summary,
            // so one message is sent even if the user controls several teams. FirstOrDefault
            // yields 0 when there is none.
            int id_equipe = classement.FirstOrDefault(u => u > 0 && Equipes_SVC.EstCeQueJeControleCetteEquipe(u));
            if (id_equipe == 0) return;
            // The subject's #c1 is replaced by the plain competition name here, not by a link
            // placeholder.
            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_LIGUE"), Localisation.GetStringFromResources("SUJET_MESSAGE_113").Replace("#c1", competition.NomCompetition),
                113, 0, competition.Id, annee, id_equipe);
        }

        // Situation d'avant-match : {sous-type, complément, victoires de l'équipe, victoires de l'adversaire} dans la série
        public static int[] RechercherLaSituationDUneEquipeAvantUnMatch(Competition competition, Equipe equipe, PhaseCompetition phase, CalendrierMatch match)
        {
            // Indexes 0 and 1 always stay 0 here, and for a non-elimination phase the whole array
            // is zeros.
            int[] situation = new int[4];
            if (phase is PhaseElimination)
            {
                int id_adversaire = match.EquipeHome == equipe.IdEquipe ? match.EquipeAway : match.EquipeHome;
                // Only earlier matches of the same phase between these two teams, in either home
                // or away role, are counted. With two wins and one loss the result is {0, 0, 2,
                // 1}. A match whose winner is neither team adds to neither count.
                foreach (CalendrierMatch m in Calendrier_SVC.RechercherMatchParChampionnat(competition.Id).Where(u => u.IdPhase == phase.Id && u.DateDuMatch < match.DateDuMatch
                    && (u.EquipeHome == equipe.IdEquipe && u.EquipeAway == id_adversaire || u.EquipeAway == equipe.IdEquipe && u.EquipeHome == id_adversaire)))
                {
                    int vainqueur = Calendrier_DAO.RechercherVainqueurMatchFromId(m.IdMatch);
                    if (vainqueur == equipe.IdEquipe) situation[2]++;
                    else if (vainqueur == id_adversaire) situation[3]++;
                }
            }
            return situation;
        }

        public static Sentence RechercherLaSituationTextuelleDUneEquipeAvantUnMatch(Competition competition, Equipe equipe, PhaseCompetition phase, CalendrierMatch match)
        {
            Sentence sentence = new Sentence();
            // A null phase gives an empty Sentence. Otherwise the text is the series score for
            // elimination phases, or the ranking position for the current start year.
            if (phase == null) return sentence;
            int[] situation = RechercherLaSituationDUneEquipeAvantUnMatch(competition, equipe, phase, match);
            if (phase is PhaseElimination)
                sentence.Text = Localisation.GetStringFromResources("SITUATION_SERIE").Replace("#v", situation[2].ToString()).Replace("#d", situation[3].ToString());
            else
            {
                short position = Classements_SVC.RechercherClassementEquipe(phase, equipe.IdEquipe, Calculs.GetAnneeDebut());
                // A position of 0 or less leaves the text unset.
                if (position > 0) sentence.Text = Localisation.GetStringFromResources("SITUATION_CLASSEMENT").Replace("#nb", position.ToString());
            }
            return sentence;
        }

        #endregion

        #region Noms et descriptions

        public static string RechercherNomDelaPhase(Competition competition, int id_phase, bool avec_saisons)
        {
            PhaseCompetition phase = competition == null ? null : competition.Regles.RechercherPhaseDepuisId(id_phase, true);
            if (phase == null) return string.Empty;
            string nom = phase.NomPhase;
            // Seasons are appended only when neither date is its MinValue or MaxValue sentinel. If
            // GetAnneeDebut gives A for the first match and B for the last, the suffix is A, a
            // dash, then B+1, in parentheses.
            if (avec_saisons && phase.DatePremierMatchHistoire != DateTime.MinValue && phase.DateDernierMatchHistoire != DateTime.MaxValue)
                nom += " (" + Calculs.GetAnneeDebut(phase.DatePremierMatchHistoire) + "-" + (Calculs.GetAnneeDebut(phase.DateDernierMatchHistoire) + 1) + ")";
            return nom;
        }

        // Les groupes sont numérotés à partir de NumeroDepartGroupes
        public static string RechercherLeNomDuGroupe(int groupe, PhaseCompetition phase)
        {
            // With NumeroDepartGroupes 1, group 3 has index 2. The letter scheme returns the entry
            // at index 2 of LETTRES_GROUPES, and the digit scheme returns "3". A letter index
            // outside the table, or an unknown scheme, falls back to the raw group number.
            int index = groupe - phase.NumeroDepartGroupes;
            switch (phase.TypeNommageGroupes)
            {
                case Phases_CONSTANTES.TYPE_NOMMAGE_GROUPES_LETTRES:
                    return index >= 0 && index < Phases_CONSTANTES.LETTRES_GROUPES.Length ? Phases_CONSTANTES.LETTRES_GROUPES[index] : groupe.ToString();
                case Phases_CONSTANTES.TYPE_NOMMAGE_GROUPES_CHIFFRES:
                    return (index + 1).ToString();
                default:
                    return groupe.ToString();
            }
        }

        public static string DescriptionDesOrganisateurs(Competition competition, short annee)
        {
            int id_pays = LibDAO.Competitions.Nationales.CompetitionsNationales_DAO.RechercherLeLieuDeLaCompetition(competition.Id, annee);
            if (id_pays <= 0) return string.Empty;
            return Localisation.GetStringFromResources("PHASE_ORGANISATEUR").Replace("#p1", Geographie.Pays_SVC.RechercherPaysParId(id_pays).NomPays);
        }

        // "#nb équipes qualifiées depuis #c1", une ligne par compétition d'origine, avec ses liens
        public static string DescriptionGroupeeSansLienDesEquipesQualifieesDebut(PhaseCompetition phase, ref List<LinkSentence> liens)
        {
            // Entries are grouped by origin competition and counted, so three entries from one
            // competition give one line with 3. Origins that can no longer be found are left out,
            // and lines are joined with <BR>.
            List<string> lignes = new List<string>();
            foreach (var groupe in phase.ListeEquipesQualifiees.Where(u => u.IdCompetitionOrigine > 0).GroupBy(u => u.IdCompetitionOrigine))
            {
                Competition origine = Competitions_SVC.RechercherCompetitionParId(groupe.Key);
                if (origine != null)
                    lignes.Add(Localisation.GetStringFromResources("PHASE_QUALIFICATION_DEBUT").Replace("#nb", groupe.Count().ToString()).Replace("#c1", AjouterUnLien(origine, ref liens)));
            }
            return string.Join("<BR>", lignes);
        }

        // Qualifications vers les autres compétitions qui viennent de cette phase (ou du classement final après la dernière)
        public static string DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(PhaseCompetition phase, ref List<LinkSentence> liens)
        {
            // Only active phases count toward the last ordre, so final-ranking entries of other
            // competitions match only when this is the highest active phase.
            bool derniere = phase.Ordre == RechercherLOrdreDeLaDernierePhaseDUneCompetition(phase.IdCompetition);
            List<string> lignes = new List<string>();
            foreach (Competition autre in Competitions_SVC.RechercherToutesLesCompetitions().Where(u => u.Id != phase.IdCompetition))
            {
                // Counts entries, across every other competition's active phases, whose origin is
                // this competition. The origin phase must be this phase or, for the last phase,
                // the final ranking.
                int nb = autre.Regles.ListePhases.SelectMany(u => u.ListeEquipesQualifiees)
                    .Count(u => u.IdCompetitionOrigine == phase.IdCompetition && (u.PhaseOrigine == phase.Ordre || derniere && u.PhaseOrigine == Championnats_Variables.C_ORDRE_PHASE_FIN_COMPETITION));
                if (nb > 0)
                    lignes.Add(Localisation.GetStringFromResources("PHASE_QUALIFICATION_FIN_AUTRE_COMPETITION").Replace("#nb", nb.ToString()).Replace("#c1", AjouterUnLien(autre, ref liens)));
            }
            return string.Join("<BR>", lignes);
        }

        public static string DescriptionGroupeeSansLienDesRelegationsPromotions(PhaseCompetition phase, ref List<LinkSentence> liens)
        {
            Competition competition = Competitions_SVC.RechercherCompetitionParId(phase.IdCompetition);
            List<string> lignes = new List<string>();
            if (competition == null) return string.Empty;
            foreach (var groupe in competition.Regles.ListeRelegationsPromotions.Where(u => u.OrdrePhase == phase.Ordre).GroupBy(u => new { u.Type, u.IdCompetitionFuture }))
            {
                Competition future = Competitions_SVC.RechercherCompetitionParId(groupe.Key.IdCompetitionFuture);
                if (future == null) continue;
                // Type 1 selects the promotion texts and any other type the relegation texts; the
                // plural text is used from two teams up.
                string cle = groupe.Key.Type == 1 ? (groupe.Count() > 1 ? "PHASE_EQUIPES_PROMUES_PLURIEL" : "PHASE_EQUIPE_PROMUE_SINGULIER") : (groupe.Count() > 1 ? "PHASE_EQUIPES_RELEGUEES_PLURIEL" : "PHASE_EQUIPE_RELEGUEE_SINGULIER");
                lignes.Add(Localisation.GetStringFromResources(cle).Replace("#nb", groupe.Count().ToString()) + " " + AjouterUnLien(future, ref liens));
            }
            return string.Join("<BR>", lignes);
        }

        private static string AjouterUnLien(Competition competition, ref List<LinkSentence> liens)
        {
            // Placeholders are numbered from the list's current length, so a list shared across
            // several descriptions keeps them unique: the first link is #c1, the tenth #c10.
            string texte = "#c" + (liens.Count + 1);
            liens.Add(new LinkSentence(texte, competition.NomCompetition, competition));
            return texte;
        }

        // Remplace chaque lien par son texte
        public static string EnleverLesLiens(string texte, List<LinkSentence> liens)
        {
            // Longer placeholders are replaced first so #c1 does not overwrite the start of #c12
            // and leave a stray 2.
            foreach (LinkSentence lien in liens.OrderByDescending(u => u.TexteARemplacer.Length))
                texte = texte.Replace(lien.TexteARemplacer, lien.TexteDeRemplacement);
            return texte;
        }

        #endregion
    }
}
