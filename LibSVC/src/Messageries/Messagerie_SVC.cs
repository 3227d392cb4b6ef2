/*
 * Service layer for the in-game mailbox: it wraps the data access calls that read, update and
 * delete stored emails, and it builds the emails the simulation sends about upcoming matches and
 * about players and staff nearing the end of a contract or training. Each send goes through
 * envoyerEmail, which stores the message through Messagerie_DAO and then, for the types it
 * selects, adds a simulation information entry. The shared list
 * IHM_Memoire.ListeDesMessagesToleres records messages the user chose to let pass, and the
 * counting method skips those. The match and end-of-contract methods read the current team,
 * national team and date from Partie_Memoire, so a game must be loaded before they run.
 */
using System;
using System.Collections.Generic;

using LibTRANSVERSE.Helper;
using LibMEMOIRE.Partie;
using LibMEMOIRE.IHM;
using LibDAO;
using LibMETIER.Messagerie;
using LibLOCA;
using System.Linq;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
        /// <summary>
        /// Prefix for the location label given to Monitoring.Exception in every catch block below,
        /// joined to the current method name with " &gt; ".
        /// </summary>
        private const string nomClasse = "Messagerie_SVC";

        public static MessageEmail RechercherEmailParId(int id)
        {
            return Messagerie_DAO.RechercherEmailParId(id);
        }

        public static List<MessageEmail> RechercherTousLesEmails()
        {
            return Messagerie_DAO.RechercherTousLesEmails();
        }

        /// <summary>
        /// Counts the list the DAO returns for the two flags, so the whole list is loaded just to
        /// be counted.
        /// </summary>
        public static int RechercherLeNombreDeMessagesQuiStoppentLaSimulation(bool inclure_bloquants, bool inclure_importants)
        {
            return Messagerie_DAO.RechercherLesMessagesQuiStoppentLaSimulation(inclure_bloquants, inclure_importants).Count;
        }

        public static List<MessageEmail> RechercherLesMessagesQuiStoppentLaSimulation(bool inclure_bloquants, bool inclure_importants)
        {
            return Messagerie_DAO.RechercherLesMessagesQuiStoppentLaSimulation(inclure_bloquants, inclure_importants);
        }

        public static int RechercherLeNombreDeMessagesQuiBloquentLaSimulation()
        {
            return Messagerie_DAO.RechercherLeNombreDeMessagesQuiBloquentLaSimulation();
        }

        public static List<MessageEmail> RechercherLesMessagesParTypeEtInfo2(int type, int info2)
        {
            return Messagerie_DAO.RechercherLesMessagesParTypeEtInfo2(type, info2);
        }

        /// <summary>
        /// Counts messages that still demand attention: an unread important message, or a blocking
        /// message whose interaction is not done, that is also absent by Id from the tolerated
        /// list. For example, one unread important message that is tolerated plus one untouched
        /// blocking message gives 1. An empty list gives 0.
        /// </summary>
        public static int RechercherLeNombreDeMessagesNonToleres(List<MessageEmail> _messagesActuels)
        {
            int res = 0;
            for (int i = 0; i < _messagesActuels.Count; i++)
            {
                // Lu == 0 means unread here; for blocking messages the reading state does not
                // matter, only InteractionEffectuee.
                if (((_messagesActuels[i].Lu == 0 && _messagesActuels[i] is MessageEmailImportant)
                        || (!_messagesActuels[i].InteractionEffectuee && _messagesActuels[i] is MessageEmailBloquant))
                    && IHM_Memoire.ListeDesMessagesToleres.Count(u => u.Id == _messagesActuels[i].Id) == 0)
                {
                    res += 1;
                }
            }
            return res;
        }

        /// <summary>
        /// Brings the tolerated list in line with the given current messages: important ones not
        /// yet present by Id are added, then every tolerated entry whose Id no longer appears in
        /// the list is dropped. Passing an empty list clears the tolerated list completely.
        /// </summary>
        public static void AjouterDeNouveauxMessagesToleres(List<MessageEmail> list)
        {
            // Only MessageEmailImportant instances are added; blocking messages never become
            // tolerated through this method.
            IHM_Memoire.ListeDesMessagesToleres.AddRange(list.Where(u => u is MessageEmailImportant
                                                            && IHM_Memoire.ListeDesMessagesToleres.Count(v => v.Id == u.Id) == 0));

            // Runs after the add so that the entries just added, which all come from the list,
            // survive the pruning.
            IHM_Memoire.ListeDesMessagesToleres.RemoveAll(u => list.Count(v => v.Id == u.Id) == 0);
        }

        /// <summary>
        /// Removes by Id, so any copy of the message matches; an Id that is not tolerated leaves
        /// the list unchanged.
        /// </summary>
        public static void NePlusTolererUnMessage(MessageEmail me2)
        {
            IHM_Memoire.ListeDesMessagesToleres.RemoveAll(u => u.Id == me2.Id);
        }

        /// <summary>
        /// Overload taking the content as an int; it is turned into a string with ToString so both
        /// overloads store the same text form.
        /// </summary>
        public static void envoyerEmail(DateTime date, string auteur, string sujet, int type, int info_complet, int info2, int info3 = 0, int info4 = 0, int info5 = 0, int info6 = 0, int info7 = 0, int info8 = 0, int info9 = 0)
        {
            // This local object is built only to feed AvertirLUtilisateurDansLaSimulation; the DAO
            // receives the same fields separately below, so the stored record does not come from
            // this object.
            MessageEmail email = new MessageEmail(0, sujet, auteur, type, date, 0, info_complet.ToString(), info2, info3, info4, info5, info6, info7, info8, info9, false);

            Messagerie_DAO a = new Messagerie_DAO();
            // The type is cast to Int16 for storage, so type codes are expected to fit that range.
            a.envoyerEmail(date, auteur, sujet, (Int16)type, info_complet.ToString(), info2, info3, info4, info5, info6, info7, info8, info9);

            // Permet d'afficher le fait que l'utilisateur a reçu un message important, au moment de la réception
            AvertirLUtilisateurDansLaSimulation(email);
        }

        /// <summary>
        /// Same sequence as the int overload, with the content passed as given; the match and
        /// end-of-training messages use this one to store their composed text.
        /// </summary>
        public static void envoyerEmail(DateTime date, string auteur, string sujet, int type, string info_complet, int info2, int info3 = 0, int info4 = 0, int info5 = 0, int info6 = 0, int info7 = 0, int info8 = 0, int info9 = 0)
        {
            MessageEmail email = new MessageEmail(0, sujet, auteur, type, date, 0, info_complet, info2, info3, info4, info5, info6, info7, info8, info9, false);

            Messagerie_DAO a = new Messagerie_DAO();
            a.envoyerEmail(date, auteur, sujet, (Int16)type, info_complet, info2, info3, info4, info5, info6, info7, info8, info9);

            // Permet d'afficher le fait que l'utilisateur a reçu un message important, au moment de la réception
            AvertirLUtilisateurDansLaSimulation(email);
        }

        /// <summary>
        /// Si le type de message fait partie des types importants,
        /// cela permet d'ajouter une information à la simulation
        /// </summary>
        /// <param name="email"></param>
        private static void AvertirLUtilisateurDansLaSimulation(MessageEmail email)
        {
            // Because of the second clause, every type of 5000 or more passes except 5001 and
            // 5002; for example 10002 fails the first test but passes the second. Types below
            // 5000, such as 118, 124 and 125, add no entry.
            if ((email.TypeEmail >= 10000 && email.TypeEmail != 10002) || (email.TypeEmail >= 5000 && email.TypeEmail != 5001 && email.TypeEmail != 5002))
            {
                // The byte 10 is passed to SimulationInformation alongside the email.
                var simu_info = new LibMETIER.Simulations.SimulationInformation(email, (byte)10);

                LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(simu_info);
            }
        }

        /// <summary>
        /// Writes the given reading state for one email id; the counting method above treats Lu ==
        /// 0 as unread.
        /// </summary>
        public static void UpdateLuEmail(int id, byte valeur)
        {
            Messagerie_DAO a = new Messagerie_DAO();
            a.UpdateLuEmail(id, valeur);
        }

        /// <summary>
        /// Sets InteractionEffectuee, which is what stops a blocking message from counting as not
        /// tolerated.
        /// </summary>
        public static void UpdateInteractionEmail(int id, bool valeur)
        {
            Messagerie_DAO a = new Messagerie_DAO();
            a.UpdateInteractionEmail(id, valeur);
        }

        /// <summary>
        /// Persists the message's argument fields through the static DAO method.
        /// </summary>
        public static void UpdateArgsEmail(MessageEmail message)
        {
            Messagerie_DAO.UpdateArgsEmail(message);
        }


        /// <summary>
        /// The date handed to the DAO is sixty days before the given one; for example a current
        /// date of day 100 of the year passes day 40.
        /// </summary>
        public static void supprimerMails(DateTime dateTime)
        {
            Messagerie_DAO a = new Messagerie_DAO();
            a.supprimerEmails(dateTime.AddDays(-60));
        }

        /// <summary>
        /// Deletes every email of the given type; the overload below narrows this with the content
        /// text.
        /// </summary>
        public static void SupprimerEmailsParType(int type)
        {
            LibDAO.Messagerie_DAO.SupprimerEmailsParType(type);
        }

        public static void SupprimerEmailParId(int id)
        {
            LibDAO.Messagerie_DAO.SupprimerEmailParId(id);
        }

        public static void SupprimerEmailsParType(int type, string info_comple)
        {
            LibDAO.Messagerie_DAO.SupprimerEmailsParType(type, info_comple);
        }

        /// <summary>
        /// Loads every email, keeps those that are not MessageEmailBloquant and deletes them in one
        /// DAO call, so blocking messages are the only ones kept. Any exception is logged and
        /// swallowed, so a failure leaves the mailbox unchanged as far as this method knows.
        /// </summary>
        public static void SupprimerTousLesMessagesNonBloquants()
        {
            try
            {
                var liste = RechercherTousLesEmails().Where(u => !(u is MessageEmailBloquant)).ToList();

                Messagerie_DAO.SupprimerEmails(liste);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Envoye l'email avant le match avec les séries en cours et les indisponibilités
        /// </summary>
        public static void EnvoyerUnMessageAvantLeMatch()
        {
            try
            {
                // The club and the national team are checked independently, so a user managing
                // both can receive two pre-match messages on the same day. An id of 0 or less
                // means no team of that kind.
                if (Partie_Memoire.Equipe_id > 0)
                {
                    // MatchEnFctDuJour returns null when the team has no match on the current
                    // date, in which case nothing is sent.
                    LibMETIER.Calendrier.CalendrierMatch match_a_jouer = Calendriers.Calendrier_SVC.MatchEnFctDuJour(Partie_Memoire.DateActuelle, Partie_Memoire.Equipe_id);

                    if (match_a_jouer != null)
                        EnvoyerUnMessageAvantLeMatch(Partie_Memoire.Equipe_id, match_a_jouer);
                }

                if (Partie_Memoire.EquipeNationaleId > 0)
                {
                    LibMETIER.Calendrier.CalendrierMatch match_a_jouerNation = Calendriers.Calendrier_SVC.MatchEnFctDuJour(Partie_Memoire.DateActuelle, Partie_Memoire.EquipeNationaleId);

                    if (match_a_jouerNation != null)
                        EnvoyerUnMessageAvantLeMatch(Partie_Memoire.EquipeNationaleId, match_a_jouerNation);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Loads the competition and phase of the match, fills in missing odds, then picks the
        /// message builder by the phase's runtime type. Matches with no competition id, and phases
        /// that are neither classement nor elimination, send nothing.
        /// </summary>
        private static void EnvoyerUnMessageAvantLeMatch(int id_equipe, LibMETIER.Calendrier.CalendrierMatch match_a_jouer)
        {
            try
            {
                if (match_a_jouer.IdCompetition > 0)
                {
                    LibMETIER.Competitions.Competition competition = Competitions.Competitions_SVC.RechercherCompetitionParId(match_a_jouer.IdCompetition);
                    // If the competition lookup returns null, the next line throws and the catch
                    // logs it; no message is sent.
                    LibMETIER.Competitions.Phases.PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisId(match_a_jouer.IdPhase, true);

                    // Récupérer les cotes du matchs si ce n'est pas fait
                    if (match_a_jouer.CoteHome == 0 || match_a_jouer.CoteAway == 0)
                        Calendriers.Calendrier_SVC.calculerLesCotesDuMatch(match_a_jouer, Equipes.Equipes_SVC.RechercherEquipeParId(match_a_jouer.EquipeHome), Equipes.Equipes_SVC.RechercherEquipeParId(match_a_jouer.EquipeAway), competition);


                    // The cast picks the matching private overload at compile time; the classement
                    // check comes first, so a phase type deriving from both paths would be handled
                    // as a classement.
                    if (phase is LibMETIER.Competitions.Phases.PhaseClassement)
                    {
                        // Pour les phases de classements (Poules et ligues)
                        EnvoyerUnMessageAvantLeMatchSelonPhase(competition, (LibMETIER.Competitions.Phases.PhaseClassement)phase, id_equipe, match_a_jouer);
                    }
                    else if (phase is LibMETIER.Competitions.Phases.PhaseElimination)
                    {
                        // Pour les phases d'élimination directe
                        EnvoyerUnMessageAvantLeMatchSelonPhase(competition, (LibMETIER.Competitions.Phases.PhaseElimination)phase, id_equipe, match_a_jouer);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Envoi d'un message spécialisé aux messages d'élimination
        /// </summary>
        /// <param name="competition"></param>
        private static void EnvoyerUnMessageAvantLeMatchSelonPhase(LibMETIER.Competitions.Competition competition, LibMETIER.Competitions.Phases.PhaseElimination phaseElimination, int id_equipe, LibMETIER.Calendrier.CalendrierMatch match_a_jouer)
        {
            // Builds a type 124 message: the subject names the opponent's short name in place of
            // #t1, info2 holds the match id, info3 the team id and info4 to info7 the first four
            // values of the team's situation before the match.
            try
            {
                LibMETIER.Equipes.Equipe equipe_concernee = Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe);
                // The opponent is whichever side of the match is not id_equipe; if id_equipe is
                // the away side, the home team is loaded.
                LibMETIER.Equipes.Equipe equipe_adverse = (match_a_jouer.EquipeHome == id_equipe) ? Equipes.Equipes_SVC.RechercherEquipeParId(match_a_jouer.EquipeAway) : Equipes.Equipes_SVC.RechercherEquipeParId(match_a_jouer.EquipeHome);

                // A missing opponent makes the method return without sending anything.
                if (equipe_adverse != null)
                {
                    int type_message_indication = 124;

                    string auteur_message = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    string sujet_message = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_124").Replace("#t1", equipe_adverse.NomCourtEquipe);
                    string contenu_message = string.Empty;

                    int info2 = match_a_jouer.IdMatch;
                    int info3 = id_equipe;
                    int info4 = 0;
                    int info5 = 0;
                    int info6 = 0;
                    int info7 = 0;
                    int info8 = 0;
                    int info9 = 0;

                    // The result must have at least four entries, because indexes 0 to 3 are read
                    // next; a shorter array throws and is logged.
                    int[] situation = Competitions.Phases.Phases_SVC.RechercherLaSituationDUneEquipeAvantUnMatch(competition, equipe_concernee, phaseElimination, match_a_jouer);

                    info4 = situation[0];
                    info5 = situation[1];
                    info6 = situation[2];
                    info7 = situation[3];

                    // type_message_indication is fixed above, so this check always passes here.
                    if (type_message_indication > 0)
                    {
                        // Home and away are passed in match order rather than user-then-opponent
                        // order, so the content string always lists the home side first.
                        contenu_message = RechercherLesSeriesEtJoueursIndisponibles(competition, phaseElimination, (match_a_jouer.EquipeHome == id_equipe) ? equipe_concernee : equipe_adverse, (match_a_jouer.EquipeAway == id_equipe) ? equipe_concernee : equipe_adverse, match_a_jouer);

                        envoyerEmail(Partie_Memoire.DateActuelle, auteur_message, sujet_message, type_message_indication, contenu_message, info2, info3, info4, info5, info6, info7, info8, info9);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Envoi d'un message spécialisé aux messages de classements
        /// </summary>
        private static void EnvoyerUnMessageAvantLeMatchSelonPhase(LibMETIER.Competitions.Competition competition, LibMETIER.Competitions.Phases.PhaseClassement phaseClassement, int id_equipe, LibMETIER.Calendrier.CalendrierMatch match_a_jouer)
        {
            // Same construction as the elimination overload but with type 125, and only the first
            // two situation values go into info4 and info5; info6 to info9 stay 0.
            try
            {
                LibMETIER.Equipes.Equipe equipe_concernee = Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe);
                LibMETIER.Equipes.Equipe equipe_adverse = (match_a_jouer.EquipeHome == id_equipe) ? Equipes.Equipes_SVC.RechercherEquipeParId(match_a_jouer.EquipeAway) : Equipes.Equipes_SVC.RechercherEquipeParId(match_a_jouer.EquipeHome);

                if (equipe_adverse != null)
                {
                    int type_message_indication = 125;
                    string auteur_message = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    // The subject uses the same resource key as the elimination message, with #t1
                    // replaced by the opponent's short name.
                    string sujet_message = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_124").Replace("#t1", equipe_adverse.NomCourtEquipe);
                    string contenu_message = string.Empty;

                    int info2 = match_a_jouer.IdMatch;
                    int info3 = id_equipe;
                    int info4 = 0;
                    int info5 = 0;
                    int info6 = 0;
                    int info7 = 0;
                    int info8 = 0;
                    int info9 = 0;

                    // Here only indexes 0 and 1 are read, so a two-entry situation array is
                    // enough.
                    int[] situation = Competitions.Phases.Phases_SVC.RechercherLaSituationDUneEquipeAvantUnMatch(competition, equipe_concernee, phaseClassement, match_a_jouer);

                    info4 = situation[0];
                    info5 = situation[1];

                    if (type_message_indication > 0)
                    {
                        contenu_message = RechercherLesSeriesEtJoueursIndisponibles(competition, phaseClassement, (match_a_jouer.EquipeHome == id_equipe) ? equipe_concernee : equipe_adverse, (match_a_jouer.EquipeAway == id_equipe) ? equipe_concernee : equipe_adverse, match_a_jouer);

                        envoyerEmail(Partie_Memoire.DateActuelle, auteur_message, sujet_message, type_message_indication, contenu_message, info2, info3, info4, info5, info6, info7, info8, info9);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds the content string of the pre-match messages in the form
        /// "homeCompetitionRun,homeOverallRun,awayCompetitionRun,awayOverallRun|homeEntries|awayEntries".
        /// Each entry is "playerId,b,injuryId;" for an injured player or
        /// "playerId,s,nationalTeamId;" for a player away with his national team. For example
        /// "2,4,0,1|15,b,3;|" means no away absences. On an exception the part built so far is
        /// returned, so callers can receive a truncated string.
        /// </summary>
        private static string RechercherLesSeriesEtJoueursIndisponibles(LibMETIER.Competitions.Competition competition, LibMETIER.Competitions.Phases.PhaseCompetition phase, LibMETIER.Equipes.Equipe equipe_home, LibMETIER.Equipes.Equipe equipe_away, LibMETIER.Calendrier.CalendrierMatch match_a_jouer)
        {
            string res = string.Empty;

            try
            {
                // The first pair of runs is limited to this competition, the second pair counts
                // all competitions.
                int serieV_Home = Equipes.Equipes_SVC.RechercherSerieEnCours(equipe_home, competition.Id);
                int serieV_Away = Equipes.Equipes_SVC.RechercherSerieEnCours(equipe_away, competition.Id);
                int serieC_Home = Equipes.Equipes_SVC.RechercherSerieToutesCompetitionsConfonduesEnCours(equipe_home);
                int serieC_Away = Equipes.Equipes_SVC.RechercherSerieToutesCompetitionsConfonduesEnCours(equipe_away);

                res = serieV_Home + "," + serieC_Home + "," + serieV_Away + "," + serieC_Away + "|";

                List<LibMETIER.Joueurs.Joueur> liste_indispo_home = Equipes.Equipes_SVC.RechercherLesJoueursIndisponiblesPourJouer(equipe_home);
                for (int i = 0; i < liste_indispo_home.Count; i++)
                {
                    // Injury is checked first, so an injured player who is also on national duty
                    // is written only once, with the b marker.
                    if (liste_indispo_home[i].Blesse != 0)
                    {
                        // Only the most recent injury record is used; a null result throws and is
                        // logged, which truncates the content string.
                        LibMETIER.Joueurs.Blessures.BlessureHistorique blessureHistorique = Joueurs.Blessures_SVC.RechercherDerniereBlessureDuJoueur(liste_indispo_home[i].EtatCivil.IdJoueur);

                        res += liste_indispo_home[i].EtatCivil.IdJoueur + ",b," + blessureHistorique.IdBlessure + ";";
                    }
                    else if (Joueurs.Joueurs_SVC.EstCeQueLeJoueurEstEnSelection(liste_indispo_home[i].EtatCivil.IdJoueur))
                    {
                        // The national team is looked up from the player's chosen nation id, and
                        // its IdEquipe is what goes into the entry.
                        var equipe_sel = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParId(liste_indispo_home[i].EtatCivil.EquipeNationaleChoisie);

                        res += liste_indispo_home[i].EtatCivil.IdJoueur + ",s," + equipe_sel.IdEquipe + ";";
                    }
                }
                // This separator is written even when the home list is empty, so the string always
                // has exactly two "|" separators unless an exception cuts it short.
                res += "|";

                // Same loop for the away side, with the same precedence between injury and
                // national duty.
                List<LibMETIER.Joueurs.Joueur> liste_indispo_away = Equipes.Equipes_SVC.RechercherLesJoueursIndisponiblesPourJouer(equipe_away);
                for (int i = 0; i < liste_indispo_away.Count; i++)
                {
                    if (liste_indispo_away[i].Blesse != 0)
                    {
                        LibMETIER.Joueurs.Blessures.BlessureHistorique blessureHistorique = Joueurs.Blessures_SVC.RechercherDerniereBlessureDuJoueur(liste_indispo_away[i].EtatCivil.IdJoueur);

                        res += liste_indispo_away[i].EtatCivil.IdJoueur + ",b," + blessureHistorique.IdBlessure + ";";
                    }
                    else if (Joueurs.Joueurs_SVC.EstCeQueLeJoueurEstEnSelection(liste_indispo_away[i].EtatCivil.IdJoueur))
                    {
                        var equipe_sel = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParId(liste_indispo_away[i].EtatCivil.EquipeNationaleChoisie);

                        res += liste_indispo_away[i].EtatCivil.IdJoueur + ",s," + equipe_sel.IdEquipe + ";";
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return res;
        }

        /// <summary>
        /// Envoi un message pour les joueurs dont le contrat se termine bientôt
        /// Envoi un message pour les joueurs en formation qui arrivent au terme de leur formation
        /// Envoi d'un message pour les cadres du staff qui finissent leur contrat bientôt
        /// </summary>
        public static void EnvoyerUnMessagePourLesJoueursFinissants()
        {
            // Everything depends on the club id; with no club, neither player nor staff messages
            // are sent.
            try
            {
                if (Partie_Memoire.Equipe_id > 0)
                {
                    // These two lists are reused by the branches below;
                    // liste_contrats_des_joueurs_finissants is always set before any of them runs.
                    List<LibMETIER.Joueurs.Joueur> liste_finissants = null;
                    List<LibMETIER.Contrats.ContratJoueur> liste_contrats_des_joueurs_finissants = null;
                    LibMETIER.Equipes.Clubs.EquipeClub equipe_concernee = Equipes.EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

                    // - J-30 FIN DE CONTRAT - ECO - Récapitulatif des joueurs finissants
                    liste_contrats_des_joueurs_finissants = LibSVC.Contrats.Contrats_SVC.RechercherContratsJoueursFinissants(Partie_Memoire.Equipe_id, Partie_Memoire.DateActuelle, 30);
                    // When any player contract is ending, only the type 5018 summary is sent that
                    // day and the end-of-training messages below are skipped.
                    if (liste_contrats_des_joueurs_finissants.Count > 0)
                    {
                        // The resource keys are completed with a suffix from the team's sex, so
                        // each title key must exist in every suffixed form.
                        string str_sexe = Design.Design_SVC.RechercherStringSexe(equipe_concernee.Sexe);

                        // The title key depends on whether exactly one or several contracts end;
                        // the int overload stores 0 as content, with the club id in info2.
                        envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), ((liste_contrats_des_joueurs_finissants.Count == 1) ? Localisation.GetStringFromResources("TITRE_MESSAGE_116_1" + str_sexe) : Localisation.GetStringFromResources("TITRE_MESSAGE_116_0" + str_sexe)), 5018, 0, Partie_Memoire.Equipe_id, 30, 0, 0, 0, 0, 0, 0);
                    }
                    else
                    {
                        // ECO - Message informatif des joueurs en fin de formation, durant la première semaine de juin ou de juillet
                        if ((Partie_Memoire.DateActuelle.Month == 7 && Partie_Memoire.DateActuelle.Day <= 7)
                            || (Partie_Memoire.DateActuelle.Month == 6 && Partie_Memoire.DateActuelle.Day <= 7))
                        {
                            bool est_un_championnat = false;
                            // With no championship id the team takes the youth-team and
                            // associated-team branches below instead of the cursus branch.
                            if (equipe_concernee.ChampionnatId > 0)
                            {
                                // AUnCursus on the championship rules decides whether players
                                // leave through a cursus rather than through a youth team.
                                est_un_championnat = Competitions.Competitions_SVC.RechercherCompetitionParId(equipe_concernee.ChampionnatId).Regles.AUnCursus;
                            }

                            // Joueurs finissants du cursus
                            if (est_un_championnat)
                            {
                                liste_finissants = Joueurs.Cursus_SVC.RechercherLesJoueursDeLEquipeEnFinDeCursus(equipe_concernee);

                                // The cursus list is checked for null as well as empty; the youth
                                // lists below are only checked for being empty.
                                if (liste_finissants != null && liste_finissants.Count > 0)
                                {
                                    string str_identifiants_joueurs = string.Empty;
                                    // Player ids are joined with commas and no trailing comma, for
                                    // example 4, 9 and 12 give "4,9,12"; this text becomes the
                                    // content of the type 118 message.
                                    for (int i = 0; i < liste_finissants.Count; i++)
                                    {
                                        if (i > 0)
                                            str_identifiants_joueurs += ",";
                                        str_identifiants_joueurs += liste_finissants[i].EtatCivil.IdJoueur;
                                    }
                                    string str_sexe = Design.Design_SVC.RechercherStringSexe(equipe_concernee.Sexe);

                                    // info2 carries the club id and info3 the championship id.
                                    envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), ((liste_contrats_des_joueurs_finissants.Count == 1) ? Localisation.GetStringFromResources("TITRE_MESSAGE_118_0" + str_sexe) : Localisation.GetStringFromResources("TITRE_MESSAGE_118_1" + str_sexe)), 118, str_identifiants_joueurs, Partie_Memoire.Equipe_id, equipe_concernee.ChampionnatId, 0, 0, 0, 0, 0, 0);
                                }
                            }
                            else if (equipe_concernee.TypeRecrutement == 2 && equipe_concernee.IdEquipeAssociee > 0)
                            {
                                // The false flag is passed to the lookup, while the
                                // associated-teams branch below passes true.
                                liste_finissants = Joueurs.Espoirs_SVC.RechercherLesJoueursEspoirsDansLeurDerniereAnnee(equipe_concernee, false);

                                if (liste_finissants.Count > 0)
                                {
                                    string str_identifiants_joueurs = string.Empty;
                                    for (int i = 0; i < liste_finissants.Count; i++)
                                    {
                                        if (i > 0)
                                            str_identifiants_joueurs += ",";
                                        str_identifiants_joueurs += liste_finissants[i].EtatCivil.IdJoueur;
                                    }
                                    string str_sexe = Design.Design_SVC.RechercherStringSexe(equipe_concernee.Sexe);

                                    envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), ((liste_contrats_des_joueurs_finissants.Count == 1) ? Localisation.GetStringFromResources("TITRE_MESSAGE_118_2" + str_sexe) : Localisation.GetStringFromResources("TITRE_MESSAGE_118_3" + str_sexe)), 118, str_identifiants_joueurs, Partie_Memoire.Equipe_id, equipe_concernee.ChampionnatId, 0, 0, 0, 0, 0, 0);
                                }

                                // After the team's own message, the team one age category below is
                                // checked too; a null result means there is none and nothing more
                                // is sent.
                                LibMETIER.Equipes.Clubs.EquipeClub equipe_categorie_dage = LibSVC.Equipes.EquipesClubs_SVC.RechercherLEquipeDeCategorieDAgeEnDessous(equipe_concernee);

                                if (equipe_categorie_dage != null)
                                {
                                    List<LibMETIER.Joueurs.Joueur> liste_finissants2 = Joueurs.Espoirs_SVC.RechercherLesJoueursEspoirsDansLeurDerniereAnnee(equipe_categorie_dage, false);

                                    if (liste_finissants2.Count > 0)
                                    {
                                        string str_identifiants_joueurs = string.Empty;
                                        for (int i = 0; i < liste_finissants2.Count; i++)
                                        {
                                            if (i > 0)
                                                str_identifiants_joueurs += ",";
                                            str_identifiants_joueurs += liste_finissants2[i].EtatCivil.IdJoueur;
                                        }
                                        string str_sexe = Design.Design_SVC.RechercherStringSexe(equipe_concernee.Sexe);

                                        // This type 5027 message stores the club id in info2 and
                                        // the lower category team id in info3, and its title has
                                        // no singular or plural variant.
                                        envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("TITRE_MESSAGE_5027" + str_sexe), 5027, str_identifiants_joueurs, equipe_concernee.IdEquipe, equipe_categorie_dage.IdEquipe, 0, 0, 0, 0, 0, 0);
                                    }
                                }
                            }
                            else
                            {
                                // Only associations with TypeAssociation == 1 are followed; each
                                // associated team gets its own message if it recruits with type 2
                                // and has players in their final year.
                                var equipes_associees = equipe_concernee.EquipesAssociees.Where(u => u.TypeAssociation == 1).ToList();

                                for (int e = 0; e < equipes_associees.Count; e++)
                                {
                                    // The associated team is loaded by id; a null result throws on
                                    // the next line and ends the method through the catch, which
                                    // also skips the staff message.
                                    LibMETIER.Equipes.Clubs.EquipeClub equipe_femi = Equipes.EquipesClubs_SVC.RechercherEquipeParId(equipes_associees[e].IdEquipe);

                                    if (equipe_femi.TypeRecrutement == 2)
                                    {
                                        // Joueurs espoirs dans leur dernière année
                                        liste_finissants = Joueurs.Espoirs_SVC.RechercherLesJoueursEspoirsDansLeurDerniereAnnee(equipe_femi, true);

                                        if (liste_finissants.Count > 0)
                                        {
                                            string str_identifiants_joueurs = string.Empty;
                                            for (int i = 0; i < liste_finissants.Count; i++)
                                            {
                                                if (i > 0)
                                                    str_identifiants_joueurs += ",";
                                                str_identifiants_joueurs += liste_finissants[i].EtatCivil.IdJoueur;
                                            }
                                            string str_sexe = Design.Design_SVC.RechercherStringSexe(equipe_concernee.Sexe);

                                            // The message targets the associated team, whose id
                                            // goes into info2, while info3 keeps the main club's
                                            // championship id.
                                            envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), ((liste_contrats_des_joueurs_finissants.Count == 1) ? Localisation.GetStringFromResources("TITRE_MESSAGE_118_6" + str_sexe) : Localisation.GetStringFromResources("TITRE_MESSAGE_118_7" + str_sexe)), 118, str_identifiants_joueurs, equipe_femi.IdEquipe, equipe_concernee.ChampionnatId, 0, 0, 0, 0, 0, 0);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // - J-30 FIN DE CONTRAT - STAFF - Membres du staff en fin de contrat
                    Equipes.Staffs.Staff_SVC.EnvoyerUnMessagePourLesMembresDuStaffQuiArriventEnFinDeContrat(equipe_concernee.StaffObjet, 30);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the staff call, is only logged; messages
                // already sent in this call remain stored.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Envoie la description de la carrière du joueur lorsqu'il signe le contrat.
        /// </summary>
        public static List<LibMETIER.IHM.Sentence> RechercherDescriptionCarriereJoueurLorsSignature(LibMETIER.Joueurs.Joueur joueur, LibMETIER.Equipes.Clubs.EquipeClub equipe, DateTime date_max)
        {
            // The competition description is tried first for a team with a championship; the
            // general career description is the fallback when that gives null or nothing.
            List<LibMETIER.IHM.Sentence> res = null;

            if (equipe.ChampionnatId > 0)
            {
                // The two false flags are passed through as is; date_max bounds both lookups.
                res = RechercherDescriptionCarriereJoueurDansCompetition(joueur, equipe.ChampionnatId, date_max, equipe.IdEquipe, false, false);
            }

            // With no championship id, res is still null here, so the general description is used
            // directly.
            if (res == null || res.Count == 0)
                res = RechercherDescriptionCarriereJoueur(joueur, date_max, false);

            return res;
        }
    }
}
