/*
 * Builds localized display names for individual awards to players and coaches, and drives award
 * generation for competitions. A name is built by choosing a resource key from the award type,
 * sometimes taken from the competition's own award settings. The player's or coach's sex adds a
 * suffix to that key, and a conference or group label may be appended in parentheses. The
 * generation methods pick the competitions, current phase, week, year or match list, then pass the
 * work to the player and coach award services. Most methods catch exceptions, log them through
 * Monitoring and return whatever they have built so far.
 */
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibCONSTANTES.Recompenses;
using System;
using System.Collections.Generic;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibTRANSVERSE.Helper;
using LibDAO.Recompenses;
using LibMETIER.Competitions.Phases;
using System.Linq;
using LibMETIER.Recompenses;
using LibMEMOIRE.Championnats;
using LibMETIER.Competitions.Regles;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions;
using LibCONSTANTES.Competitions;
using LibMEMOIRE.Joueurs;
using LibMETIER.Calendrier;
using LibSVC.Competitions.Clubs;

namespace LibSVC.Recompenses
{
    /// <summary>
    /// Stateless static service. Every member reads competitions, dates and matches through other
    /// services or game memory, so results depend on the state of the current game.
    /// </summary>
    public class Recompenses_SVC
    {
        private const string nomClasse = "Recompenses_SVC";

        /// <summary>
        /// Chooses the player or coach branch from the runtime type of the award, and looks up the
        /// holder's sex by player id or coach id. An award that is neither subtype gets an empty
        /// string.
        /// </summary>
        public static string RechercherLeNomDeLaRecompense(RecompenseIndividuelle recompense, bool afficher_groupes = true)
        {
            string nomRecompense = string.Empty;
            if (recompense is RecompenseIndividuelleJoueur)
                nomRecompense = RechercherLeNomDeLaRecompenseJoueur(recompense.Id_competition, recompense.Type_recompense, Joueurs_SVC.RechercherSexeJoueur(((RecompenseIndividuelleJoueur)recompense).Id_joueur), recompense.IdPhase, recompense.IdConference, recompense.Groupe, afficher_groupes);
            else if (recompense is RecompenseIndividuelleCoach)
                nomRecompense = RechercherLeNomDeLaRecompenseCoach(recompense.Id_competition, recompense.Type_recompense, Coachs.Coachs_SVC.RechercherSexeCoach(((RecompenseIndividuelleCoach)recompense).Id_Coach, false), recompense.IdPhase, recompense.IdConference, recompense.Groupe, afficher_groupes);
            return nomRecompense;
        }

        /// <summary>
        /// Chooses the branch from the award type code alone, using Recompense_Indiv_CONSTANTES, so
        /// the caller must supply the sex. The default id_phase of 255 is used as given; phase
        /// lookups only happen for grouped awards and type 100. A code that is neither a player nor
        /// a coach type gives an empty string.
        /// </summary>
        public static string RechercherLeNomDeLaRecompense(int id_competition, byte type_recompense, byte sexe, int id_phase = 255, bool afficher_groupes = true, int id_conference = 0, int groupe = 0)
        {
            string nomRecompense = string.Empty;
            if (Recompense_Indiv_CONSTANTES.IsRecompenseJoueur(type_recompense))
                nomRecompense = RechercherLeNomDeLaRecompenseJoueur(id_competition, type_recompense, sexe, id_phase, id_conference, groupe, afficher_groupes);
            else if (Recompense_Indiv_CONSTANTES.IsRecompenseCoach(type_recompense))
                nomRecompense = RechercherLeNomDeLaRecompenseCoach(id_competition, type_recompense, sexe, id_phase, id_conference, groupe, afficher_groupes);
            return nomRecompense;
        }

        /// <summary>
        /// Builds the player award name as localized text plus an optional group suffix. A type
        /// code with no matching case leaves the name empty. The suffix is only added when
        /// afficher_groupes is true.
        /// </summary>
        private static string RechercherLeNomDeLaRecompenseJoueur(int id_competition, byte type_recompense, byte sexe, int id_phase, int id_conference, int groupe, bool afficher_groupes = true)
        {
            string nomRecompense = string.Empty;
            try
            {
                // The competition is needed both for its phase rules and for its award settings.
                // If it cannot be found, the first dereference below throws, the catch logs the
                // error and an empty name is returned.
                LibMETIER.Competitions.Competition comp = Competitions_SVC.RechercherCompetitionParId(id_competition);
                // The sex string is appended to every resource key below, so each award needs one
                // resource entry per sex suffix.
                string stringSexe = Design_SVC.RechercherStringSexe(sexe);
                string nomGroupe = string.Empty;
                if (afficher_groupes)
                {
                    // A conference takes priority over a group. When id_conference is above 0,
                    // groupe is ignored even if it is also set. For example, with a conference
                    // named Est the suffix becomes " (Est)".
                    if (id_conference > 0)
                    {
                        ConferenceChampionnat conference = CompetitionsClubs_SVC.RechercherConferenceParId(id_conference);
                        if (conference != null)
                        {
                            nomGroupe = " (" + conference.Nom + ")";
                        }
                    }
                    else if (groupe > 0)
                    {
                        // The group label depends on the phase, so id_phase must refer to a phase
                        // of this competition for the group name to resolve. An empty group name
                        // adds no suffix.
                        PhaseCompetition phase = comp.Regles.RechercherPhaseDepuisId(id_phase, true);
                        string nomDuGroupe = Phases_SVC.RechercherLeNomDuGroupe(groupe, phase);
                        if (nomDuGroupe.Length > 0)
                            nomGroupe = " (" + nomDuGroupe + ")";
                    }
                }
                // Some award types use a key set on the competition. When that key is empty, a
                // default key is used instead. Either way the sex suffix is added to the key
                // before the lookup.
                CompetitionInformationsRecompenses infos_recompenses = comp.Regles.InformationsRecompenses;
                switch (type_recompense)
                {
                    case 0: //MVP Saison
                        nomRecompense = infos_recompenses.CleLocaMVPAnnee.Length > 0 ? Localisation.GetStringFromResources(infos_recompenses.CleLocaMVPAnnee + stringSexe) : Localisation.GetStringFromResources("RECOMPENSE_NAME_MVP_COMPETITION" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 1:
                        // Types 1 and 2 both check CleLocaJeuneAnnee, but each falls back to a
                        // different default key when the competition has none.
                        nomRecompense = infos_recompenses.CleLocaJeuneAnnee.Length > 0 ? Localisation.GetStringFromResources(infos_recompenses.CleLocaJeuneAnnee + stringSexe) : Localisation.GetStringFromResources("RECOMPENSE_J_1" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 2:
                        nomRecompense = infos_recompenses.CleLocaJeuneAnnee.Length > 0 ? Localisation.GetStringFromResources(infos_recompenses.CleLocaJeuneAnnee + stringSexe) : Localisation.GetStringFromResources("RECOMPENSES_NAME_JEUNE_COMPETITION" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 3:
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_J_3" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 4:
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_J_4" + stringSexe);
                        nomRecompense += nomGroupe;
                        break;
                    case 5: // joueur 6me homme annee
                        nomRecompense = infos_recompenses.CleLoca6emeHommeAnnee.Length > 0 ? Localisation.GetStringFromResources(infos_recompenses.CleLoca6emeHommeAnnee + stringSexe) : Localisation.GetStringFromResources("RECOMPENSES_NAME_6HOMME" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 6: // joueur defenseur annee
                        nomRecompense = infos_recompenses.CleLocaDefenseurAnnee.Length > 0 ? Localisation.GetStringFromResources(infos_recompenses.CleLocaDefenseurAnnee + stringSexe) : Localisation.GetStringFromResources("RECOMPENSE_NAME_DEFENSEUR" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 13: // joueur progression competition
                        nomRecompense = infos_recompenses.CleLocaMeilleureProgression.Length > 0 ? Localisation.GetStringFromResources(infos_recompenses.CleLocaMeilleureProgression + stringSexe) : Localisation.GetStringFromResources("RECOMPENSES_NAME_MEILLEURE_PROGRESSION" + stringSexe);
                        nomRecompense += nomGroupe;
                        break;
                    case 7:
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_NAME_EVALUATION" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 8: //scoreur competition
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_NAME_SCOREUR" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 9: //passeur competition
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_NAME_PASSEUR" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 10: //rebondeur competition
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_NAME_REBONDEUR" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 11: //interception competition
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_NAME_INTERCEPTION" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 12: //contreur competition
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_NAME_CONTREUR" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 30: //5+1 competition
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_NAME_5_1_COMPETITION" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 31:
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_NAME_5_2_COMPETITION" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 32:
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_NAME_5_3_COMPETITION" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 33:
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_J_33" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 34:
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_J_34" + stringSexe);
                        nomRecompense += nomGroupe;
                        break;
                    case 53: //mvp mois
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSES_MVP_MOIS" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 54:
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_J_54" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 57:
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_NAME_ROOKIE_MOIS" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 58:
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_NAME_JEUNE_MOIS" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 76: //mvp journee
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSES_MVP_JOURNEE" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 77:
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSES_CINQ1_JOURNEE" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 88: //mvp semaine
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSES_MVP_SEMAINE" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 90:
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSES_CINQ1_SEMAINE" + stringSexe);
                        nomRecompense += nomGroupe; break;
                    case 100:
                        {
                            // The phase award's text holds a #c1 placeholder, which is replaced by
                            // the phase name found from id_phase. If that phase cannot be found,
                            // the exception is logged and the name stays empty.
                            nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_NAME_MVP_PHASE" + stringSexe).Replace("#c1", comp.Regles.RechercherPhaseDepuisId(id_phase, true).NomPhase);
                            nomRecompense += nomGroupe;
                            break;
                        }
                    case 125:
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_J_125" + stringSexe);
                        nomRecompense += nomGroupe;
                        break;
                    case 126: //joueur MVP Finale
                        nomRecompense = Localisation.GetStringFromResources("RECOMPENSE_J_126" + stringSexe);
                        nomRecompense += nomGroupe;
                        break;
                }
            }

            catch (System.Exception ex)
            {
                // Errors are logged and not rethrown, so callers always get a string back,
                // possibly empty.
                Monitoring.Exception(ex, "Recompenses_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNomDeLaRecompenseJoueur"));
            }

            return nomRecompense;
        }

        /// <summary>
        /// Only type 150 produces a coach award name, using the same choice as the player path
        /// between the competition's key and the default key. nomGroupe is never filled here, so
        /// coach names never carry a group suffix, whatever afficher_groupes, id_conference or
        /// groupe are.
        /// </summary>
        private static string RechercherLeNomDeLaRecompenseCoach(int id_competition, byte type_recompense, byte sexe, int id_phase, int id_conference, int groupe, bool afficher_groupes = true)
        {
            string nomRecompense = string.Empty;
            try
            {
                string stringSexe = Design_SVC.RechercherStringSexe(sexe);
                string nomGroupe = string.Empty;

                // A missing competition throws at .Regles, and the catch below turns that into an
                // empty name.
                CompetitionInformationsRecompenses infos_recompenses = Competitions_SVC.RechercherCompetitionParId(id_competition).Regles.InformationsRecompenses;
                switch (type_recompense)
                {
                    case 150:
                        nomRecompense = infos_recompenses.CleLocaCoachAnnee.Length > 0 ? Localisation.GetStringFromResources(infos_recompenses.CleLocaCoachAnnee + stringSexe) : Localisation.GetStringFromResources("RECOMPENSES_NAME_ENTRAINEUR_COMPETITION" + stringSexe);
                        nomRecompense += nomGroupe; break;

                }
            }

            catch (System.Exception ex)
            {
                Monitoring.Exception(ex, "Recompenses_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNomDeLaRecompenseCoach"));
            }

            return nomRecompense;
        }

        /// <summary>
        /// Combines player awards, then coach awards, for one competition and year. The numeric
        /// arguments are passed unchanged to both services. If the player query throws, the coach
        /// query is skipped and an empty list is returned. The short type of annee is what
        /// separates this overload from the byte periodicite one, so callers must pass the matching
        /// type.
        /// </summary>
        public static List<RecompenseIndividuelle> RechercherToutesLesRecompensesDeLaCompetition(int id_competition, short annee)
        {
            List<RecompenseIndividuelle> recompenses = new List<RecompenseIndividuelle>();

            try
            {
                recompenses.AddRange(RecompensesJoueur_SVC.RechercherToutesLesRecompenses(id_competition, annee, 255, 255, 3));
                recompenses.AddRange(RecompensesCoachs_SVC.RechercherToutesLesRecompenses(id_competition, annee, 255, 255, 3));
            }

            catch (System.Exception ex)
            {
                Monitoring.Exception(ex, "Recompenses_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesRecompensesDeLaCompetition"));
            }

            return recompenses;
        }

        /// <summary>
        /// Same player-then-coach combining as above, but filtered by periodicity instead of year.
        /// Errors are logged and the partial list is returned.
        /// </summary>
        public static List<RecompenseIndividuelle> RechercherToutesLesRecompensesDeLaCompetition(int id_competition, byte periodicite)
        {
            List<RecompenseIndividuelle> recompenses = new List<RecompenseIndividuelle>();

            try
            {
                recompenses.AddRange(RecompensesJoueur_SVC.RechercherToutesLesRecompenses(id_competition, periodicite));
                recompenses.AddRange(RecompensesCoachs_SVC.RechercherToutesLesRecompenses(id_competition, periodicite));
            }

            catch (System.Exception ex)
            {
                Monitoring.Exception(ex, "Recompenses_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesRecompensesDeLaCompetition"));
            }

            return recompenses;
        }

        /// <summary>
        /// Gathers the phase-level awards of both players and coaches for one phase of the
        /// competition, with the same error handling as the other combining methods.
        /// </summary>
        public static List<RecompenseIndividuelle> RechercherToutesLesRecompensesDesPhasesDeLaCompetition(int id_competition, int id_phase)
        {
            List<RecompenseIndividuelle> recompenses = new List<RecompenseIndividuelle>();

            try
            {
                recompenses.AddRange(RecompensesJoueur_SVC.RechercherToutesLesRecompensesDesPhasesDeLaCompetition(id_competition, id_phase));
                recompenses.AddRange(RecompensesCoachs_SVC.RechercherToutesLesRecompensesDesPhasesDeLaCompetition(id_competition, id_phase));
            }

            catch (System.Exception ex)
            {
                Monitoring.Exception(ex, "Recompenses_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesRecompensesDesPhasesDeLaCompetition"));
            }

            return recompenses;
        }

        /// <summary>
        /// Recherche le record de récompenses sur l'ensemble de la carrière du manager
        /// </summary>
        /// <param name="id_competition">Id de la compétition</param>
        /// <param name="type_recompense">Type de récompense</param>
        /// <param name="date_max">Date maximale où aller chercher les récompenses</param>
        /// <returns>int[0] = nombre max de récompenses
        /// int[1] = annee dont les résultats sont référencés (0 si datamax à 0)</returns>
        public static int[] RechercherLeRecordManPourCeTypeDeRecompense(int id_competition, byte type_recompense, DateTime date_max)
        {
            // The [count, year] pair comes straight from the DAO, with no handling added here.
            return Recompense_Indiv_DAO.RechercherLeRecordManPourCeTypeDeRecompense(id_competition, type_recompense, date_max);
        }

        /// <summary>
        /// Maps a month to the season year used for display. Months 1 to 6 belong to the season
        /// that started the year before, so for annee N and mois 3 the result is N+1, while for
        /// mois 9 it stays N.
        /// </summary>
        public static int RechercherAnneeAAfficherPourLaRecompenseMensuelle(int annee, int mois)
        {
            if (mois < 7)
            {
                annee++;
            }
            return annee;
        }

        /// <summary>
        /// International competitions show a single year. Other competitions show the season as "N
        /// / N+1", for example "N / N+1" for an award dated year N.
        /// </summary>
        public static string RechercherSaisonAAfficher(LibMETIER.Competitions.Competition competition, RecompenseIndividuelle recompense)
        {
            if (competition is CompetitionInternationale)
                return recompense.Annee.ToString();
            else
                return recompense.Annee + " / " + (recompense.Annee + 1);
        }

        /// <summary>
        /// Generates matchday awards for each pending matchday of the competition, but only when
        /// the championship is playable. No exception is caught here, so failures reach the caller.
        /// </summary>
        public static void GenererRecompensesJourneesPourLaCompetition(int id_competition)
        {
            if (Competitions_SVC.EstCeQueLeChampionnatEstJouable(id_competition))
            {
                List<CompetitionJourneeARecompenser> liste_journees = new List<CompetitionJourneeARecompenser>();
                // liste_journees ends up as the same list object that game memory returned, so a
                // change that memory makes to that list is visible to this loop.
                List<CompetitionJourneeARecompenser> recompenses = Competitions_Memoire.RechercherLesJourneesPhaseChampionnat(id_competition);
                liste_journees = recompenses;
                if ((recompenses != null) && (liste_journees.Count > 0))
                {
                    for (int i = 0; i < liste_journees.Count; i++)
                    {
                        // The competition is fetched again on each pass, so each generation call
                        // sees the current state of the competition.
                        LibMETIER.Competitions.Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
                        // The matchday number is narrowed to byte, so values above 255 would wrap.
                        byte journee = ((byte)liste_journees[i].Journee);
                        int id_phase = liste_journees[i].IdPhase;
                        bool recompensesGenerees = RecompensesJoueur_SVC.GenererRecompensesJournees(competition, journee, id_phase);
                        if (recompensesGenerees)
                        {
                            // Matchday awards are only marked as done when generation reports
                            // success. Matchdays that fail are left pending for a later call.
                            Competitions_Memoire.SetRecompensesFaites(id_competition, journee, id_phase);
                            // Stepping back re-reads the same index on the next pass. This moves
                            // forward only if marking the matchday as done removed it from the
                            // shared list. Otherwise the same matchday would be generated again.
                            i--;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Generates weekly player awards for every competition that has them and is currently
        /// playable, using the current game week and year.
        /// </summary>
        public static void GenererToutesRecompensesSemaines()
        {
            try
            {
                int[] sem_annee = GetSemaineAnnee();
                byte semaine = (byte)sem_annee[0];
                // The year here is the calendar year of the current game date, while the monthly
                // awards use the season start year.
                short annee = (short)sem_annee[1];
                List<LibMETIER.Competitions.Competition> competitions = Competitions_SVC.RechercherToutesLesCompetitionsQuiOntDesRecompensesSemaines();
                PhaseCompetition phase;
                for (int j = 0; j < competitions.Count; j++)
                {
                    if (Competitions_SVC.EstCeQueLeChampionnatEstJouable(competitions[j]))
                    {
                        // The competition's progress index selects its current phase. When no
                        // phase matches, 255 is passed as the phase id.
                        byte index_phase = Competitions_SVC.RechercherAvancementDeLaCompetition(competitions[j].Id);
                        phase = competitions[j].Regles.RechercherPhaseDepuisIndex(index_phase);
                        RecompensesJoueur_SVC.GenererRecompensesSemaines(competitions[j], semaine, annee, phase != null ? phase.Id : 255);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // One exception stops the loop, so the competitions after the failing one get no
                // weekly awards this time.
                Monitoring.Exception(ex, "Recompenses_SVC > " + MethodInfoHelper.GetCurrentMethod("GenererToutesRecompensesSemaines"));
            }
        }

        /// <summary>
        /// Returns the week number at [0] and the calendar year at [1], both taken from the current
        /// game date.
        /// </summary>
        private static int[] GetSemaineAnnee()
        {
            return new int[] { Date_Utils.GetWeekNumber(Partie_Memoire.DateActuelle), Partie_Memoire.DateActuelle.Year };
        }

        /// <summary>
        /// Generates monthly player awards for every competition returned by the lookup. Unlike the
        /// weekly path, this loop does not check whether the championship is playable. The year
        /// passed is the season start year from Calculs.
        /// </summary>
        public static void GenererToutesRecompensesMois()
        {
            try
            {
                List<LibMETIER.Competitions.Competition> competitions = Competitions_SVC.RechercherToutesLesCompetitions(true);
                short annee_actu = Calculs.GetAnneeDebut();
                PhaseCompetition phase;
                for (int i = 0; i < competitions.Count; i++)
                {
                    byte index_phase = Competitions_SVC.RechercherAvancementDeLaCompetition(competitions[i].Id);
                    // As in the weekly path, a missing current phase is sent as phase id 255.
                    phase = competitions[i].Regles.RechercherPhaseDepuisIndex(index_phase);
                    RecompensesJoueur_SVC.GenererRecompensesMois(competitions[i], annee_actu, phase != null ? phase.Id : 255);
                }
            }
            catch (System.Exception ex)
            {
                // An exception in any competition stops the monthly generation for all the
                // competitions after it.
                Monitoring.Exception(ex, "Recompenses_SVC > " + MethodInfoHelper.GetCurrentMethod("GenererToutesRecompensesMois"));
            }
        }

        /// <summary>
        /// Generates the yearly awards for players and then for coaches, but only when the
        /// championship is playable. Both share the full match list of the competition. If the
        /// player step throws, the coach step does not run.
        /// </summary>
        public static void GenererRecompensesAnnee(int id_competition)
        {
            try
            {
                LibMETIER.Competitions.Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
                if (Competitions_SVC.EstCeQueLeChampionnatEstJouable(competition))
                {
                    List<LibMETIER.Calendrier.CalendrierMatch> liste_matchs = Calendrier_SVC.RechercherMatchParChampionnat(competition.Id);
                    RecompensesJoueur_SVC.GenererRecompensesAnnee(competition, liste_matchs);
                    RecompensesCoachs_SVC.GenererRecompensesAnnee(competition, liste_matchs);
                }
            }

            catch (System.Exception ex)
            {
                Monitoring.Exception(ex, "Recompenses_SVC > " + MethodInfoHelper.GetCurrentMethod("GenererRecompensesAnnee"));
            }
        }

        /// <summary>
        /// Generates the phase-level player awards, but only when the phase has at least one award
        /// to generate and the championship is playable. No coach awards are generated for a phase
        /// here.
        /// </summary>
        public static void GenererLesRecompensesDeLaPhase(PhaseCompetition phase)
        {
            try
            {
                LibMETIER.Competitions.Competition competition = Competitions_SVC.RechercherCompetitionParId(phase.IdCompetition);
                if ((phase.AuMoinsUneRecompenseAGenerer) && Competitions_SVC.EstCeQueLeChampionnatEstJouable(competition))
                {
                    // All matches of the competition are loaded, then only those whose IdPhase
                    // equals this phase's id are kept. The awards are therefore computed from this
                    // phase's matches alone.
                    List<LibMETIER.Calendrier.CalendrierMatch> liste_matchs_phase = Calendrier_SVC.RechercherMatchParChampionnat(competition.Id).Where(u => u.IdPhase == phase.Id).ToList();
                    RecompensesJoueur_SVC.GenererLesRecompensesDeLaPhase(competition, phase, liste_matchs_phase);
                }
            }

            catch (System.Exception ex)
            {
                // A null phase or a missing competition throws inside the try block and is only
                // logged, so the caller is not told that nothing was generated.
                Monitoring.Exception(ex, "Recompenses_SVC > " + MethodInfoHelper.GetCurrentMethod("GenererLesRecompensesDeLaPhase"));
            }
        }
    }
}
