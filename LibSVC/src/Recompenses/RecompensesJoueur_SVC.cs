/*
 * Works out, saves and reads back the individual player awards of a competition, for each
 * periodicity the code uses: matchday 0, week 1, month 2, year 3 and phase 4. Each Generer* method
 * gathers the matches of its period and has a GererRecompensesJoueurs_SVC build the award tuples.
 * For each tuple it then calls PersistRecompenseIndivJoueur to save the award and add a morale
 * factor, and EnvoyerEmailJoueur to mail the user when the winner plays for their club or national
 * team. Once all awards are handled, EnvoyerInfosLigue posts one league notice. The current date,
 * the user's club and the user's national team all come from the shared Partie_Memoire state. Each
 * of these steps catches and logs its own exceptions, so an award that fails does not stop the
 * awards after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LibBDD;
using LibCONSTANTES;
using LibDAO.Recompenses;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;

using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Morals;
using LibMETIER.Joueurs.Morals.Positifs;
using LibMETIER.Recompenses;
using LibSVC.Competitions.Clubs;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;

namespace LibSVC.Recompenses
{
    using Partie = LibMEMOIRE.Partie.Partie_Memoire;

    /// <summary>
    /// Holds no instance state: every method is static and the only field is a constant, so callers
    /// use the class directly without creating it.
    /// </summary>
    public class RecompensesJoueur_SVC
    {
        /// <summary>
        /// Prefix for every Monitoring entry in this class; each catch block joins it with ' &gt; '
        /// and the method name it looks up.
        /// </summary>
        private const string nomClasse = "RecompensesJoueur";

        #region RECOMPENSES - PUSH & PULL - TRAITEMENT SELON PERIODICITE

        #region PUSH
        /// <summary>
        /// Saves one award tuple and adds its morale effect. Item1 is the player id and Item2 the
        /// award type. jour and periode are stored as given, and the month and year are worked out
        /// from periode and the competition id. Returns the new award, or null when anything
        /// throws.
        /// </summary>
        private static RecompenseIndividuelle PersistRecompenseIndivJoueur(TupleIndivAwardPlayer list, int id_competition, byte jour, byte periode, int id_phase)
        {
            // Stays null unless construction succeeds, and the catch sets it back to null. Callers
            // therefore read null as "send no email for this award", even when the DAO write
            // already went through and a later morale step failed.
            RecompenseIndividuelle recompense = null;
            try
            {
                // The current game date is read once here and is used for the month of the
                // non-monthly periodicities.
                DateTime date_actu = Partie.DateActuelle;
                // Recherche équipe du joueur ou pays du joueur selon le type de compétition !
                int id_club = 0;

                // Competition ids below 10000 are club competitions, so the award is tied to the
                // player's club. Other ids take the player's chosen national team. An id of
                // exactly 10000 takes this national-team branch, but it keeps the season start
                // year further down, because that test is strictly greater than 10000.
                if (id_competition < 10000)
                    id_club = LibSVC.Joueurs.Joueurs_SVC.RechercherEquipeIdJoueur(list.Item1);
                else
                    id_club = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(list.Item1).EtatCivil.EquipeNationaleChoisie;


                // Club awards are filed under the season's start year. For example, a season that
                // starts in one year and ends in the next keeps the first year even for awards
                // given after the new year.
                short annee = Calculs.GetAnneeDebut();
                int mois = date_actu.Month;
                // Month encoding. Monthly awards (periode 2) are given at the start of the next
                // month, so they store the previous month. If the game date is in January,
                // AddMonths(-1) lands in December and mois becomes 12.
                if (periode == 2)
                {
                    DateTime local_date = Partie.DateActuelle;
                    local_date = local_date.AddMonths(-1);
                    mois = local_date.Month;
                }
                else if (periode == 3)
                {
                    // Yearly awards store 255 in place of a month. EnvoyerInfosLigue sends the
                    // same 255 for periodicity 3, so the award and its league notice carry
                    // matching values.
                    mois = 255;
                }

                // Competitions above 10000 use the calendar year of the current date instead of
                // the season start year.
                if (id_competition > 10000)
                {
                    DateTime local_date = LibMEMOIRE.Partie.Partie_Memoire.DateActuelle;
                    annee = (short)local_date.Year;
                }


                // The club or national team id goes into the award alongside the period fields.
                // Weekly callers pass the week number as jour, and month, year and phase callers
                // pass 255 or 0.
                recompense = new RecompenseIndividuelleJoueur(list, id_competition, id_club,
                    annee, mois, jour, periode, id_phase);

                // The award is written before any morale step, and the morale factors below read
                // recompense.Id from it after this call.
                Recompense_Indiv_DAO.PersistRecompenseIndivJoueur((RecompenseIndividuelleJoueur)recompense);

                #region MAJ MORAUX

                // Morale depends on the award type in Item2. Types 1 and 2 pass 8 as the last
                // argument of the factor, types 0, 3 and 4 pass 12, and types 5, 6 and 13 pass 6.
                // Types 30 to 34, 54, 57 and 58 pass 4, and type 53 passes 7. Any other type, such
                // as 77, 88, 90 or 100, which EnvoyerEmailJoueur does handle, adds no morale
                // factor.
                switch (list.Item2)
                {
                    case 1:
                    case 2:
                        {
                            // The player is loaded again here because the factor needs the Joueur
                            // object, not only the id held in the tuple.
                            Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(list.Item1);
                            //attribution d'un moral spécifique à l'award reçu !
                            FacteurMoral moral = new FacteurMoralRecompenseIndividuelle(joueur.EtatCivil.IdJoueur, Partie.DateActuelle, 0, id_competition, recompense.Id, 8);
                            EtatJoueurs_SVC.AjouterMoralJoueur(joueur, moral);
                            break;
                        }

                    case 0:
                    case 3:
                    case 4:
                        {
                            Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(list.Item1);
                            //attribution d'un moral spécifique à l'award reçu !
                            FacteurMoral moral = new FacteurMoralRecompenseIndividuelle(joueur.EtatCivil.IdJoueur, Partie.DateActuelle, 0, id_competition, recompense.Id, 12);
                            EtatJoueurs_SVC.AjouterMoralJoueur(joueur, moral);
                            break;
                        }
                    case 5:
                    case 6:
                    case 13:
                        {
                            Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(list.Item1);
                            //attribution d'un moral spécifique à l'award reçu !
                            FacteurMoral moral = new FacteurMoralRecompenseIndividuelle(joueur.EtatCivil.IdJoueur, Partie.DateActuelle, 0, id_competition, recompense.Id, 6);
                            EtatJoueurs_SVC.AjouterMoralJoueur(joueur, moral);
                            break;
                        }
                    case 30:
                    case 31:
                    case 32:
                    case 33:
                    case 34:
                        {
                            Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(list.Item1);
                            //attribution d'un moral spécifique à l'award reçu !
                            FacteurMoral moral = new FacteurMoralRecompenseIndividuelle(joueur.EtatCivil.IdJoueur, Partie.DateActuelle, 0, id_competition, recompense.Id, 4);
                            EtatJoueurs_SVC.AjouterMoralJoueur(joueur, moral);
                            break;
                        }
                    case 53:
                        {
                            Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(list.Item1);
                            //attribution d'un moral spécifique à l'award reçu !
                            FacteurMoral moral = new FacteurMoralRecompenseIndividuelle(joueur.EtatCivil.IdJoueur, Partie.DateActuelle, 0, id_competition, recompense.Id, 7);
                            EtatJoueurs_SVC.AjouterMoralJoueur(joueur, moral);
                            break;
                        }
                    case 54:
                    case 57:
                    case 58:
                        {
                            Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(list.Item1);
                            //attribution d'un moral spécifique à l'award reçu !
                            FacteurMoral moral = new FacteurMoralRecompenseIndividuelle(joueur.EtatCivil.IdJoueur, Partie.DateActuelle, 0, id_competition, recompense.Id, 4);
                            EtatJoueurs_SVC.AjouterMoralJoueur(joueur, moral);
                            break;
                        }

                }


                #endregion


            }
            catch (Exception ex)
            {
                // Logs the error and resets the result, so the caller's loop goes on to the next
                // award.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersistRecompenseIndivJoueur"));
                recompense = null;
            }

            return recompense;
        }

        #region JOURNEE

        /// <summary>
        /// Méthode permettant de générer les récompenses joueurs de la journée
        /// </summary>
        /// <param name="competition">compétition "full" concernée</param>
        /// <param name="journee">numéro de la journée</param>
        /// <param name="id_phase">identifiant de la phase concernée</param>
        public static bool GenererRecompensesJournees(Competition competition, byte journee, int id_phase)
        {
            // Becomes true as soon as the matchday's matches are found and finished, whether or
            // not any award comes out of them. It stays false when the day is skipped or when an
            // exception happens before that point.
            bool retour = false;
            try
            {
                PhaseCompetition phase = null;

                // Phase id 255 skips the matchday completely, as does a competition whose rules
                // ask for no matchday award. The phase lookup is assigned inside the condition, so
                // thanks to short-circuit evaluation it runs only after the cheaper checks pass. A
                // phase flagged with RecompensesDeLaJourneeAnnulees also skips.
                if (id_phase != 255 && competition.Regles.InformationsRecompenses.AuMoinsUneRecompenseJourneeAGenerer &&
                    (phase = competition.Regles.RechercherPhaseDepuisId(id_phase, true)) != null && !phase.RecompensesDeLaJourneeAnnulees)
                {
                    // année de début
                    short annee = Calculs.GetAnneeDebut();

                    // Only the matches of this matchday number within this phase are loaded, so
                    // the same matchday number in another phase is not mixed in.
                    List<CalendrierMatch> listMatch = Calendriers.Calendrier_SVC.RechercherMatchParChampionnat(competition.Id, journee, id_phase);

                    // Awards wait until every match of the day passes the calendar service's
                    // finished check. If one match is still unplayed, the method returns false and
                    // nothing is saved, so a caller can run it again later.
                    if (listMatch.Count > 0 && Calendriers.Calendrier_SVC.isMatchsTermines(listMatch))
                    {

                        retour = true;

                        // The manager is built from this day's matches only. The same instance
                        // then feeds both the award list and the text summary, so both rest on the
                        // same data.
                        GererRecompensesJoueurs_SVC recompenseJoueurManager = new GererRecompensesJoueurs_SVC(listMatch);

                        //gain des récompenses individuelles
                        List<TupleIndivAwardPlayer> listAwards = recompenseJoueurManager.CreerRecompenses(competition.Regles.InformationsRecompenses, competition, 0, journee, id_phase, annee);

                        // Synthèse récompenses formatée STRING pour envoi en tant que EMAIL
                        string synthese_recompenses = LibSVC.Competitions.Competitions_SVC.RechercherLeResumeDeLaJourneeString(competition, phase, annee, journee, recompenseJoueurManager);


                        // The summary email to the user goes out only when at least one award
                        // exists, the user manages a club (Equipe_id above 0), and that club
                        // played home or away in one of the day's matches.
                        if (listAwards.Count != 0 && LibMEMOIRE.Partie.Partie_Memoire.Equipe_id > 0 && listMatch.Count(u => u.EquipeHome == Partie.Equipe_id || u.EquipeAway == Partie.Equipe_id) > 0)
                        {
                            // Despite its name, this holds the competition name, which is passed
                            // as the sender argument of the email.
                            string femme = competition.NomCompetition;
                            string sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_75_0") + " - " + competition.AbrevChamp;
                            // Message 75 carries the summary built above, along with the matchday,
                            // competition, season year, phase and current month.
                            Messagerie_SVC.envoyerEmail(Partie.DateActuelle, femme, sujet, 75, synthese_recompenses, journee, competition.Id, annee, id_phase, Partie.DateActuelle.Month, 0, 0, 0);
                        }



                        //Insertion des récompenses individuelles
                        RecompenseIndividuelle recomp;
                        // Awards are saved one by one. Because PersistRecompenseIndivJoueur
                        // returns null on failure, a failed award skips only its own player email.
                        if (listAwards.Count != 0)
                        {
                            int i;
                            for (i = 0; i < listAwards.Count; i++)
                            {
                                // Matchday awards are saved with periode 0, so their month is the
                                // current game month and their year is the season start year (or
                                // the calendar year above id 10000).
                                recomp = PersistRecompenseIndivJoueur(listAwards[i], competition.Id, journee, 0, id_phase);
                                if (recomp != null)
                                    EnvoyerEmailJoueur(listAwards[i].Item1, recomp, competition);
                            }

                            //envoi d'une information ligue
                            EnvoyerInfosLigue(0, competition.Id, id_phase, journee, synthese_recompenses);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererRecompensesJournees"));
            }

            return retour;
        }

        #endregion

        #region SEMAINE

        /// <summary>
        /// Méthode permettant de générer les récompenses joueurs de la semaine
        /// </summary>
        /// <param name="competition">Competition concernee</param>
        /// <param name="week">numéro de semaine</param>
        /// <param name="year">année concernée</param>
        public static void GenererRecompensesSemaines(Competition competition, int week, short year, int id_phase)
        {
            // Same flow as the matchday method, but on a seven-day date window. Nothing is
            // returned, so callers cannot tell whether awards were produced.
            try
            {
                PhaseCompetition phase = null;

                // Same guards as the matchday method, using the weekly flags: the rules must ask
                // for a weekly award and the phase must not have RecompensesDeLaSemaineAnnulees
                // set.
                if (id_phase != 255 && competition.Regles.InformationsRecompenses.AuMoinsUneRecompenseSemaineAGenerer &&
                    (phase = competition.Regles.RechercherPhaseDepuisId(id_phase, true)) != null && !phase.RecompensesDeLaSemaineAnnulees)
                {
                    // Starts empty so that a week with no match ends up with no awards and no
                    // league notice.
                    List<TupleIndivAwardPlayer> list = new List<TupleIndivAwardPlayer>();
                    List<CalendrierMatch> listMatch =
                    Calendriers.Calendrier_SVC.RechercherMatchSelonPlage(competition.Id, Date_Utils.GetFirstDateOfWeek(year, week),
                        Date_Utils.GetFirstDateOfWeek(year, week).AddDays(7));


                        //si la liste des matchs n'est pas vide
                        if (listMatch.Count > 0)
                        {
                            // The window starts at the first date of the given ISO-style week
                            // number and ends seven days later. For example, week 10 runs from its
                            // first day to the same weekday of week 11.
                            GererRecompensesJoueurs_SVC recompenseJoueurManager = new GererRecompensesJoueurs_SVC(listMatch);
                            // Periodicity 1 tells the manager which award rules to apply to this
                            // week's matches.
                            list = recompenseJoueurManager.CreerRecompenses(competition.Regles.InformationsRecompenses, competition, 1, week, year, Calculs.GetAnneeDebut());
                        }

                        //Insertion des récompenses individuelles
                        RecompenseIndividuelle recomp;
                        // The league notice below is sent only when at least one weekly award was
                        // produced.
                        if (list.Count != 0)
                        {
                            int i;
                            for (i = 0; i < list.Count; i++)
                            {
                                // The week number is stored in the jour field. Values up to 53 fit
                                // in a byte, and periode 1 keeps the month as the current game
                                // month.
                                recomp = PersistRecompenseIndivJoueur(list[i], competition.Id, (byte)week, 1, id_phase);
                                if (recomp != null)
                                    EnvoyerEmailJoueur(list[i].Item1, recomp, competition);
                            }

                            //envoi d'une information ligue
                            EnvoyerInfosLigue(1, competition.Id, id_phase, (byte)week);
                        }

                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererRecompensesSemaines"));
            }
        }
        #endregion

        #region MOIS

        /// <summary>
        /// Méthode permettant de générer les récompenses du mois
        /// </summary>
        /// <param name="competition">compétition "full" concernée</param>
        /// <param name="annee">année concernée</param>
        public static void GenererRecompensesMois(Competition competition, short annee, int id_phase)
        {
            // Builds the awards of the month that has just ended and files them under the previous
            // month number.
            try
            {
                PhaseCompetition phase = null;

                // Same three guards as the other periods, using the monthly flags:
                // AuMoinsUneRecompenseMoisAGenerer and RecompensesDuMoisAnnulees.
                if (id_phase != 255 && competition.Regles.InformationsRecompenses.AuMoinsUneRecompenseMoisAGenerer &&
                    (phase = competition.Regles.RechercherPhaseDepuisId(id_phase, true)) != null && !phase.RecompensesDuMoisAnnulees)
                {
                    List<TupleIndivAwardPlayer> list = new List<TupleIndivAwardPlayer>();
                    // The match window below runs from one month before the current date to the
                    // day before it. On 1 March, for example, it covers 1 February up to the last
                    // day of February.
                    int id_comp = competition.Id;
                    //On va chercher la liste des matchs du mois
                    List<CalendrierMatch> listMatch = Calendriers.Calendrier_SVC.RechercherMatchSelonPlage(id_comp,
                     Partie.DateActuelle.AddMonths(-1), Partie.DateActuelle.AddDays(-1));
                   
                        //si la liste des matchs n'est pas vide
                        if (listMatch.Count > 0)
                        {
                            GererRecompensesJoueurs_SVC recompenseJoueurManager = new GererRecompensesJoueurs_SVC(listMatch);
                            // The month number passed to the manager is the previous month, so
                            // awards computed on 1 March are labelled February (2).
                            list = recompenseJoueurManager.CreerRecompenses(competition.Regles.InformationsRecompenses, competition, 2, Partie.DateActuelle.AddMonths(-1).Month, id_phase, annee);
                        }

                        //Insertion des récompenses individuelles
                        if (list.Count != 0)
                        {
                            // Each monthly award is saved with jour 255 and periode 2.
                            // PersistRecompenseIndivJoueur then stores the previous month, which
                            // matches the month used to build the awards.
                            for (int i = 0; i < list.Count; i++)
                            {
                                // The annee parameter of this method only reaches CreerRecompenses
                                // above. The saved year comes from PersistRecompenseIndivJoueur's
                                // own rule.
                                RecompenseIndividuelle recomp = PersistRecompenseIndivJoueur(list[i], competition.Id, 255, 2, id_phase);
                                if (recomp != null)
                                    EnvoyerEmailJoueur(list[i].Item1, recomp, competition);
                            }

                            //envoi d'une information ligue
                            EnvoyerInfosLigue(2, competition.Id, id_phase, 255);
                        }
                    

                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererRecompensesMois"));
            }
        }
        #endregion

        #region ANNÉE

        /// <summary>
        /// Méthode permettant de générer les récompenses de l'année
        /// </summary>
        /// <param name="competition">compétition "full" concernée</param>
        public static void GenererRecompensesAnnee(Competition competition, List<CalendrierMatch> listMatch)
        {
            // Unlike the other periods, this method checks neither the reward flags nor the phase;
            // the caller chooses the matches, and every award is filed under phase 255.
            try
            {
                // An empty match list leaves this empty, so nothing is saved and no league notice
                // is sent.
                List<TupleIndivAwardPlayer> list = new List<TupleIndivAwardPlayer>();

                //si la liste des matchs n'est pas vide
                if (listMatch.Count > 0)
                {
                    GererRecompensesJoueurs_SVC recompenseJoueurManager = new GererRecompensesJoueurs_SVC(listMatch);
                    // Periodicity 3 with period number 0 and phase 255 asks the manager for the
                    // season-wide awards.
                    list = recompenseJoueurManager.CreerRecompenses(competition.Regles.InformationsRecompenses, competition, 3, 0, 255, Calculs.GetAnneeDebut());
                }

                //Insertion des récompenses individuelles
                RecompenseIndividuelle recomp;
                if (list.Count != 0)
                {
                    int i;
                    for (i = 0; i < list.Count; i++)
                    {
                        // periode 3 makes PersistRecompenseIndivJoueur store 255 as the month, and
                        // EnvoyerInfosLigue below also sends month 255 for periodicity 3.
                        recomp = PersistRecompenseIndivJoueur(list[i], competition.Id, 255, 3, 255); // on renvoi '255' du fait que ce sont des récompenses de l'année !
                        if (recomp != null)
                            EnvoyerEmailJoueur(list[i].Item1, recomp, competition);
                    }

                    //envoi d'une information ligue
                    EnvoyerInfosLigue(3, competition.Id, 255, 255);
                }

            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererRecompensesAnnee"));
            }
        }

        #endregion

        #region FIN DE Phase

        /// <summary>
        /// Méthode permettant de générer les récompenses d'une PHASE de la compétition passée en paramètre
        /// </summary>
        /// <param name="competition">compétition "full" traitée</param>
        /// <param name="phase">phase de la compétition à traiter</param>
        /// <param name="listMatch">liste des matches de la phase</param>
        public static void GenererLesRecompensesDeLaPhase(Competition competition, PhaseCompetition phase, List<CalendrierMatch> listMatch)
        {
            // Runs once per finished phase on the matches the caller supplies; like the yearly
            // method, it checks no reward flag itself.
            try
            {
                List<TupleIndivAwardPlayer> list = new List<TupleIndivAwardPlayer>();

                //si la liste des matchs n'est pas vide
                if (listMatch.Count > 0)
                {
                    GererRecompensesJoueurs_SVC recompenseJoueurManager = new GererRecompensesJoueurs_SVC(listMatch);
                    // Periodicity 4 with period number 255 and the phase id makes the manager
                    // compute awards for this phase only.
                    list = recompenseJoueurManager.CreerRecompenses(competition.Regles.InformationsRecompenses, competition, 4, 255, phase.Id, Calculs.GetAnneeDebut());
                }

                //Insertion des récompenses individuelles
                RecompenseIndividuelle recomp;
                // The league notice below uses periodicity 4. EnvoyerInfosLigue's switch has no
                // case for 4, so the notice is sent with an empty title, subject id 0 and the
                // current month.
                if (list.Count != 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        // Phase awards are saved with jour 0 and periode 4, which gives them the
                        // current game month as their month.
                        recomp = PersistRecompenseIndivJoueur(list[i], competition.Id, 0, 4, phase.Id);
                        if (recomp != null)
                            EnvoyerEmailJoueur(list[i].Item1, recomp, competition);
                    }

                    //envoi d'une information ligue
                    EnvoyerInfosLigue(4, competition.Id, phase.Id, 0);
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererLesRecompensesDeLaPhase"));
            }
        }

        #endregion



        /// <summary>
        /// Sends the user a message and unlocks an achievement for one saved award, but only when
        /// the winner belongs to the user's own side. The award type picks the helper that writes
        /// the message.
        /// </summary>
        public static void EnvoyerEmailJoueur(int id_joueur, RecompenseIndividuelle recompense, Competition competition)
        {
            // The club test needs a club competition, a player with a club, and that club being
            // the user's club (Partie.Equipe_id). The national test needs the user to manage a
            // national team (EquipeNationaleId above 0), an international competition, and the
            // player in that team's squad (FindIndex above -1). For a player of another team
            // neither test passes, so nothing is sent.
            try
            {
                // récup conférence si besoin et construction de la chaine de caractères correspondante !
                int id_club = LibSVC.Joueurs.Joueurs_SVC.RechercherEquipeIdJoueur(id_joueur);

                // Si le joueur est membre d'un club de la compétition en question... idem SELECTION NATIONALE
                if ((id_joueur > 0 && competition is LibMETIER.Competitions.Clubs.CompetitionClub && id_club > 0 && id_club == Partie.Equipe_id) ||
                    (LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId > 0 && competition is CompetitionInternationale && LibSVC.Equipes.EquipesNationales_SVC.RechercherlesJoueursDeLEquipe(LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId).FindIndex(u => u.EtatCivil.IdJoueur == id_joueur) > -1))
                {

                    // récupération du sexe du joueur pour les accords du féminin dans le MESSAGE
                    string femme = Design_SVC.RechercherStringSexe(Joueurs_SVC.RechercherSexeJoueur(id_joueur));

                    // Stays empty unless the award belongs to a conference or a group. It is
                    // appended to the title as " (name)".
                    string nom_conference_groupe = "";
                    // A conference takes priority over a group. The group name is only looked up
                    // when IdConference is 0 or less.
                    if (recompense.IdConference > 0)
                    {
                        ConferenceChampionnat conference = CompetitionsClubs_SVC.RechercherConferenceParId(recompense.IdConference);
                        if (conference != null)
                            nom_conference_groupe = " (" + conference.Nom + ")";
                    }
                    else if (recompense.Groupe > 0)
                    {
                        // The group name needs the phase object, which is looked up from the
                        // award's own IdPhase rather than from the caller's phase.
                        PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisId(recompense.IdPhase, true);
                        string nom_groupe = LibSVC.Competitions.Phases.Phases_SVC.RechercherLeNomDuGroupe(recompense.Groupe, phase);
                        // An empty group name adds no suffix, so the title never ends with empty
                        // brackets.
                        if (nom_groupe.Length > 0)
                            nom_conference_groupe = " (" + nom_groupe + ")";
                    }

                    // Award types handled by no case below get no email and no achievement.
                    switch (recompense.Type_recompense)
                    {
                        // Types 0, 3, 4, 53 and 88 all go to the MVP helper, which then picks the
                        // subject and achievement for each type.
                        case 0:
                        case 3:
                        case 4:
                        case 53:
                        case 88:
                            {
                                // MVP de la journée - MVP de l'ANNEE - MVP de la semaine
                                EnvoyerEmailMVP(id_joueur, recompense, competition, femme, nom_conference_groupe);
                                break;
                            }

                        // The sixth-man helper sends something only for yearly awards (Periodicite
                        // 3).
                        case 5:
                            {
                                // 6eme homme de l'année
                                EnvoyerEmail6emeHomme(id_joueur, recompense, competition, femme, nom_conference_groupe);
                                break;
                            }
                        // Types 1, 2, 57 and 58 go to the young-player helper, which branches
                        // first on periodicity and then on type.
                        case 1:
                        case 2:
                        case 57:
                        case 58:
                            {
                                // Jeune avenir de l'année - du mois
                                EnvoyerEmailJeune(id_joueur, recompense, competition, femme, nom_conference_groupe);
                                break;
                            }
                        // Like the sixth-man helper, the defender helper sends something only for
                        // yearly awards.
                        case 6:
                            {
                                // Meilleur DEFENSEUR de l'année
                                EnvoyerEmailDefenseur(id_joueur, recompense, competition, femme, nom_conference_groupe);
                                break;
                            }
                        // The best-five helper receives no conference or group suffix; it is the
                        // one helper called without that argument.
                        case 30:
                        case 31:
                        case 32:
                        case 54:
                        case 77:
                        case 90:
                            {
                                // 5 MEILLEURS de l'année - semaine - mois 
                                EnvoyerEmailMeilleur5(id_joueur, recompense, competition, femme);
                                break;
                            }

                        // Phase MVP, type 100, goes to a helper that also puts the phase name into
                        // the title.
                        case 100:
                            {
                                // MVP de la phase
                                EnvoyerEmailMVPPhase(id_joueur, recompense, competition, femme, nom_conference_groupe);
                                break;
                            }
                    }
                }

            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerEmailJoueur"));
            }
        }

        /// <summary>
        /// Builds and sends the MVP message. The subject key, message number and achievement all
        /// come from the award type, and the player's short name replaces #j1 in the localized
        /// title.
        /// </summary>
        private static void EnvoyerEmailMVP(int id_joueur, RecompenseIndividuelle recompense, Competition competition, string femme, string nom_conference_groupe)
        {
            try
            {
                Random rand = Partie.random;
                string sujet = string.Empty;
                string achiev = string.Empty;
                int msg_num = 0;

                // Types 0, 3 and 4 share message 64 and its subject. Their achievement is the
                // international one for international competitions and the yearly one otherwise.
                switch (recompense.Type_recompense)
                {
                    case 0:
                    case 3:
                    case 4:
                        sujet = "SUJET_MESSAGE_64";
                        msg_num = 64;
                        if (competition is CompetitionInternationale)
                            achiev = "MVP_COMPETITION_INTERNATIONALE";
                        else
                            achiev = "MVP_ANNEE";
                        break;
                    // Type 88 (weekly MVP) uses message 54 with subject key SUJET_MESSAGE_60_2, so
                    // the message number and the key number differ here.
                    case 88:
                        sujet = "SUJET_MESSAGE_60_2";
                        msg_num = 54;
                        achiev = "MVP_SEMAINE";
                        break;
                    // Type 53 (monthly MVP) uses message 55 with subject key SUJET_MESSAGE_62_1.
                    case 53:
                        sujet = "SUJET_MESSAGE_62_1";
                        msg_num = 55;
                        achiev = "MVP_MOIS_CHAMP";
                        break;

                }

                string femme_comp = competition.AbrevChamp;
                // The gender string is appended to the subject key to pick the male or female
                // wording. The conference or group suffix goes after the text has been replaced.
                string titre = Localisation.GetStringFromResources(sujet + femme).Replace("#j1", LibSVC.Joueurs.Joueurs_SVC.RechercherNomCourtJoueur(id_joueur)) + nom_conference_groupe;

                // The award id goes in the last argument, so the message is tied to this exact
                // award.
                Messagerie_SVC.envoyerEmail(Partie.DateActuelle, femme_comp, titre, msg_num, id_joueur, competition.Id, 0, 0, 0, 0, 0, 0, recompense.Id);
                LibSVC.Achievements.Achievements_SVC.AjouterAchievment(achiev);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerEmailMVP"));
            }
        }

        /// <summary>
        /// Phase MVP message: fixed message 56. The #c1 placeholder receives "phase name -
        /// competition abbreviation".
        /// </summary>
        private static void EnvoyerEmailMVPPhase(int id_joueur, RecompenseIndividuelle recompense, Competition competition, string femme, string nom_conference_groupe)
        {
            try
            {
                Random rand = Partie.random;
                string sujet = string.Empty;
                string achiev = string.Empty;
                int msg_num = 0;

                sujet = "SUJET_MESSAGE_56";
                msg_num = 56;

                string femme_comp = competition.AbrevChamp;
                // The phase is looked up again from recompense.IdPhase. If it is not found,
                // NomPhase throws and the catch below logs the error, so no message is sent.
                string titre = Localisation.GetStringFromResources(sujet + femme).Replace("#j1", LibSVC.Joueurs.Joueurs_SVC.RechercherNomCourtJoueur(id_joueur)).Replace("#c1",competition.Regles.RechercherPhaseDepuisId(recompense.IdPhase,true).NomPhase + " - " + competition.AbrevChamp) + nom_conference_groupe;

                // Unlike the other helpers, this one also passes the phase id to the messaging
                // service.
                Messagerie_SVC.envoyerEmail(Partie.DateActuelle, femme_comp, titre, msg_num, id_joueur, competition.Id, recompense.IdPhase, 0, 0, 0, 0, 0, recompense.Id);
                LibSVC.Achievements.Achievements_SVC.AjouterAchievment(achiev);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerEmailMVPPhase"));
            }

        }

        /// <summary>
        /// Sixth-man message: message 58 and achievement MVP_6HOMME, sent only for yearly awards.
        /// </summary>
        private static void EnvoyerEmail6emeHomme(int id_joueur, RecompenseIndividuelle recompense, Competition competition, string femme, string nom_conference_groupe)
        {
            try
            {
                Random rand = Partie.random;

                // A sixth-man award of any other periodicity is ignored here, so it gets neither a
                // message nor an achievement.
                if (recompense.Periodicite == 3)
                {
                    string femme_comp = competition.AbrevChamp;
                    string titre = Localisation.GetStringFromResources("SUJET_MESSAGE_58" + femme).Replace("#j1", LibSVC.Joueurs.Joueurs_SVC.RechercherNomCourtJoueur(id_joueur)) + nom_conference_groupe;
                    Messagerie_SVC.envoyerEmail(Partie.DateActuelle, femme_comp, titre, 58, id_joueur, competition.Id, 0, 0, 0, 0, 0, 0, recompense.Id);
                    LibSVC.Achievements.Achievements_SVC.AjouterAchievment("MVP_6HOMME");
                }

            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerEmail6emeHomme"));
            }
        }

        /// <summary>
        /// Best-defender message: message 65 and achievement MVP_DEFENSEUR_ANNEE, sent only for
        /// yearly awards.
        /// </summary>
        private static void EnvoyerEmailDefenseur(int id_joueur, RecompenseIndividuelle recompense, Competition competition, string femme, string nom_conference_groupe)
        {
            try
            {
                Random rand = Partie.random;

                if (recompense.Periodicite == 3)
                {
                    string femme_comp = competition.AbrevChamp;
                    string titre = Localisation.GetStringFromResources("SUJET_MESSAGE_65" + femme).Replace("#j1", LibSVC.Joueurs.Joueurs_SVC.RechercherNomCourtJoueur(id_joueur)) + nom_conference_groupe;
                    Messagerie_SVC.envoyerEmail(Partie.DateActuelle, femme_comp, titre, 65, id_joueur, competition.Id, 0, 0, 0, 0, 0, 0, recompense.Id);
                    LibSVC.Achievements.Achievements_SVC.AjouterAchievment("MVP_DEFENSEUR_ANNEE");
                }

            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerEmailDefenseur"));
            }
        }

        /// <summary>
        /// Young-player message. The periodicity sets the message number and the achievement; the
        /// type then picks the subject key. The title gets no conference or group suffix.
        /// </summary>
        private static void EnvoyerEmailJeune(int id_joueur, RecompenseIndividuelle recompense, Competition competition, string femme, string nom_conference_groupe)
        {
            try
            {
                Random rand = Partie.random;

                string sujet = string.Empty;
                string achiev = string.Empty;
                int msg_num = 0;

                // Yearly young awards use message 59 and the yearly achievement. Monthly ones use
                // message 66 and the monthly achievement.
                switch (recompense.Periodicite)
                {
                    case 3:

                        achiev = "MVP_JEUNE_ANNEE";
                        msg_num = 59;

                        // Yearly type 2 uses subject 109 and switches to the international
                        // achievement in international competitions. Yearly type 1 uses subject
                        // 66.
                        switch (recompense.Type_recompense)
                        {
                            case 2:
                                if (competition is CompetitionInternationale)
                                    achiev = "MVP_JEUNE_COMPETITION_INTERNATIONALE";
                                sujet = "SUJET_MESSAGE_109";
                                break;
                            case 1:
                                sujet = "SUJET_MESSAGE_66";
                                break;
                        }
                        break;
                    case 2:

                        achiev = "MVP_JEUNE_MOIS";
                        msg_num = 66;

                        // Monthly type 58 reuses subject 109, and monthly type 57 uses
                        // SUJET_MESSAGE_66_2.
                        switch (recompense.Type_recompense)
                        {
                            case 58:
                                sujet = "SUJET_MESSAGE_109";
                                break;
                            case 57:
                                sujet = "SUJET_MESSAGE_66_2";
                                break;
                        }

                        break;
                }

                string femme_comp = competition.AbrevChamp;
                // Only #j1 is replaced; no conference or group suffix is added to this title.
                string titre = Localisation.GetStringFromResources(sujet + femme).Replace("#j1", LibSVC.Joueurs.Joueurs_SVC.RechercherNomCourtJoueur(id_joueur));

                Messagerie_SVC.envoyerEmail(Partie.DateActuelle, femme_comp, titre, msg_num, id_joueur, competition.Id, 0, 0, 0, 0, 0, 0, recompense.Id);
                LibSVC.Achievements.Achievements_SVC.AjouterAchievment(achiev);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerEmailJeune"));
            }
        }

        /// <summary>
        /// Best-five message. Each type sets a subject key, a message number and an achievement.
        /// The email is only sent for types that set a message number.
        /// </summary>
        private static void EnvoyerEmailMeilleur5(int id_joueur, RecompenseIndividuelle recompense, Competition competition, string femme)
        {
            try
            {
                Random rand = Partie.random;


                string sujet = "";
                string achiev = "";
                int msg_num = 0;
                // Types 30, 31 and 32 are the first, second and third yearly teams (M5, M52, M53
                // achievements). Type 54 is monthly and type 90 is weekly.
                switch (recompense.Type_recompense)
                {
                    case 30:
                        sujet = "SUJET_MESSAGE_107";
                        msg_num = 69;
                        achiev = "M5_ANNEE";
                        // Only the first yearly team (type 30) switches to the international
                        // achievement in international competitions.
                        if (competition is CompetitionInternationale)
                            achiev = "M5_COMPETITION_INTERNATIONALE";
                        break;
                    case 31:
                        sujet = "SUJET_MESSAGE_72";
                        msg_num = 72;
                        achiev = "M52_ANNEE";
                        break;
                    case 32:
                        sujet = "SUJET_MESSAGE_73";
                        msg_num = 73;
                        achiev = "M53_ANNEE";
                        break;
                    // Type 77 sets only the achievement, so msg_num stays 0 and the email below is
                    // skipped.
                    case 77:
                        achiev = "M5_JOURNEE";
                        break;
                    case 54:
                        sujet = "SUJET_MESSAGE_68";
                        msg_num = 68;
                        achiev = "M5_MOIS";
                        break;
                    case 90:
                        sujet = "SUJET_MESSAGE_67";
                        msg_num = 67;
                        achiev = "M5_SEMAINE";
                        break;
                }

                // Skips the email for type 77, whose message number stays 0.
                if (msg_num > 0)
                {
                    string femme_comp = competition.AbrevChamp;
                    string titre = Localisation.GetStringFromResources(sujet + femme).Replace("#j1", LibSVC.Joueurs.Joueurs_SVC.RechercherNomCourtJoueur(id_joueur));
                    LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie.DateActuelle, femme_comp, titre, msg_num, id_joueur, competition.Id, 0, 0, 0, 0, 0, 0, recompense.Id);
                }
                // The achievement is recorded even when no email was sent. For type 77, only
                // M5_JOURNEE is added.
                LibSVC.Achievements.Achievements_SVC.AjouterAchievment(achiev);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerEmailMeilleur5"));
            }
        }

        /// <summary>
        /// Méthode permettant d'envoyer un message à la ligue après chaque attribution des récompenses
        /// </summary>
        /// <param name="periodicite">periodicité des récompenses</param>
        /// <param name="id_competition">identifiant de la compétition concernée</param>
        /// <param name="id_phase">identifiant de la phase</param>
        /// <param name="journee">journée concernée</param>
        public static void EnvoyerInfosLigue(byte periodicite, int id_competition, int id_phase, byte journee, string complement = "")
        {
            // Declared outside the try so it keeps its value if the lookups inside throw; it stays
            // 0 for any periodicity without a case below.
            int id_sujet = 0;
            try
            {
                // Defaults to the season start year and the current month. Cases 2 and 3 then
                // change the month, following the same encoding as PersistRecompenseIndivJoueur.
                short annee = Calculs.GetAnneeDebut();
                int mois = Partie.DateActuelle.Month;

                string contenu = string.Empty;

                // Periodicity 0 uses subject 15 and reuses the matchday email subject as its
                // title. Periodicities 1, 2 and 3 use subjects 16, 17 and 18 with their own
                // INFO_LIGUE titles.
                switch (periodicite)
                {
                    case 0:
                        contenu = Localisation.GetStringFromResources("SUJET_MESSAGE_75_0");
                        id_sujet = 15;
                        break;
                    case 1:
                        id_sujet = 16;
                        contenu = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_16");
                        break;
                    case 2:
                        id_sujet = 17;
                        contenu = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_17");
                        // The monthly notice is labelled with the previous month, matching the
                        // month stored on the monthly awards. On 1 March that gives 2.
                        mois = Partie.DateActuelle.AddMonths(-1).Month;
                        break;
                    case 3:
                        id_sujet = 18;
                        contenu = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_18");
                        // Yearly notices carry 255 as the month, the same value stored on yearly
                        // awards.
                        mois = 255;
                        break;
                }


                // The competition id is passed twice, in both competition slots of the call. The
                // complement is only filled by the matchday caller, with the award summary.
                LibSVC.Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(Partie.DateActuelle, id_competition, contenu, id_sujet, id_competition, id_phase, journee, annee, periodicite, mois, 0, 0, 0, complement);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerInfosLigue"));
            }
        }
        #endregion

        #region PULL - RECHERCHE RECOMPENSES

        /// <summary>
        /// Méthode permettant de récupérer le palmarès individuel du joueur passé en paramètre
        /// </summary>
        /// <param name="id_joueur">identifiant du joueur concerné</param>
        public static List<RecompenseIndividuelleJoueur> RecherchePalmaresParIdJoueur(int id_joueur)
        {
            // Straight pass-through to the DAO; it returns the player's whole individual record
            // with no filtering of its own.
            return Recompense_Indiv_DAO.RecherchePalmaresParIdJoueur(id_joueur);
        }

        /// <summary>
        /// Méthode permettant de récupérer le palmarès individuel du joueur passé en paramètre, hors récompenses de type 'JOURNEE'
        /// </summary>
        /// <param name="id_joueur">identifiant du joueur concernée</param>
        /// <param name="date_max">date critique ou les récompenses de type 'JOURNEE' sont exlcues</param>
        public static List<RecompenseIndividuelleJoueur> RecherchePalmaresParIdJoueurHorsJournees(int id_joueur, DateTime date_max)
        {
            // Straight pass-through. The DAO drops the matchday awards according to date_max.
            return Recompense_Indiv_DAO.RecherchePalmaresParIdJoueurHorsJournees(id_joueur, date_max);
        }

        /// <summary>
        /// Méthode permettant de savoir si le joueur passé en paramètre a au moins une récompense individualle dans son palmarès
        /// </summary>
        /// <param name="id_joueur">identifiant du joueur concernée</param>
        public static bool EstCeQueLeJoueurADejaEuUneRecompenseIndividuelle(int id_joueur)
        {
            // Straight pass-through. The DAO decides whether at least one award exists for the
            // player.
            return Recompense_Indiv_DAO.EstCeQueLeJoueurADejaEuUneRecompenseIndividuelle(id_joueur);
        }

        /// <summary>
        /// Méthode permettant de récupérer la récompense dont l'ID est passé en paramètre
        /// </summary>
        /// <param name="id_recompense">identifiant de la récompense individuelle dont on veut récupérer l'ensemble des informations</param>
        public static RecompenseIndividuelleJoueur RechercherRecompenseParId(int id_recompense)
        {
            // Straight pass-through by award id; what an unknown id returns is up to the DAO.
            return Recompense_Indiv_DAO.RechercherRecompenseParId(id_recompense);
        }

        /// <summary>
        /// Méthode permettant de récupérer la liste des récompenses de l'ensemble des joueurs en lice dans la compétition pour la période sélectionnée
        /// </summary>
        /// <param name="id_championnat">identifiant de la compétition concernée</param>
        /// <param name="annee">année concernée</param>
        /// <param name="journee">journée concernée (si niveau JOURNEE, 0 sinon)</param>
        /// <param name="mois">mois concernée (0 pour tous les mois ou niveau JOURNEE)</param>
        /// <param name="periodicite">niveau de la récompense</param>
        public static List<RecompenseIndividuelleJoueur> RechercherToutesLesRecompenses(int id_championnat, short annee, int journee, int mois, byte periodicite)
        {
            // Straight pass-through. Each filter is forwarded unchanged, so the DAO defines what 0
            // means for journee and mois.
            return Recompense_Indiv_DAO.RechercherToutesLesRecompenses(id_championnat, annee, journee, mois, periodicite);
        }

        /// <summary>
        /// Méthode permettant de récupérer la liste des récompenses de l'ensemble des joueurs en lice dans la compétition pour la période sélectionnée
        /// </summary>
        /// <param name="id_competition">identifiant de la compétition concernée</param>
        /// <param name="periodicite">niveau de la récompense</param>
        public static List<RecompenseIndividuelleJoueur> RechercherToutesLesRecompenses(int id_competition, byte periodicite)
        {
            // Overload that filters by competition and periodicity only, with no year, day or
            // month.
            return Recompense_Indiv_DAO.RechercherToutesLesRecompenses(id_competition, periodicite);
        }

        /// <summary>
        /// Méthode permettant de récupérer la liste des récompenses de l'ensemble des joueurs en lice dans la compétition pour la période sélectionnée
        /// </summary>
        /// <param name="id_competition">identifiant de la compétition concernée</param>
        /// <param name="id_phase">identifiant de la phase concernée</param>
        public static List<RecompenseIndividuelleJoueur> RechercherToutesLesRecompensesDesPhasesDeLaCompetition(int id_competition, int id_phase)
        {
            // Forwards to the DAO method that covers the phases of the competition for players.
            return Recompense_Indiv_DAO.RechercherToutesLesRecompensesDesPhasesDeLaCompetitionJoueur(id_competition, id_phase);
        }

        /// <summary>
        /// Méthode permettant de récupérer l'ID Joueur du MVP de la Journée concernée
        /// </summary>
        /// <param name="id_competition">identifiant de la compétition concernée</param>
        /// <param name="id_phase">identifiant de la phase concernée</param>
        /// <param name="journee">journée concernée</param>
        /// <param name="mois">mois concerné (de l'année de début de saison)</param>
        /// <param name="annee_debut">année de DEBUT de saison</param>
        /// <returns>l'ID du joueur gagnant le MVP</returns>
        public static int RechercherMVPJournee(int id_competition, int id_phase, int journee, int mois, int annee_debut)
        {
            // Looks up the winning player by fixing the award type argument to 76. Changing that
            // value would return the winner of another award.
            return Recompense_Indiv_DAO.RechercherJoueurParRecompense(id_competition, id_phase, journee, mois,
                annee_debut, 76);
        }



        /// <summary>
        /// Méthode permettant de récupérer la liste des experiences d'un joueur SELON liste de ses récompenses collective
        /// </summary>
        /// <param name="list">liste des récompenses collectives d'une equipe</param>
        /// <returns>liste des experiences de chaque joueur ayant eu des récompenses durant la période de présence dans l'équipe</returns>
        public static List<TuplePlayerAwardsCount> RechercherLesPalmaresAPartirDeLaComposition(List<CompositionEquipe> list)
        {
            // Straight pass-through. It turns team compositions into award counts per player
            // through the DAO.
            return Recompense_Indiv_DAO.RechercherLesPalmaresAPartirDeLaComposition(list);
        }


        /// <summary>
        /// Méthode permettant d'initialiser le calcul des récompenses individuelles
        /// </summary>
        /// <param name="_competition">compétition concernée</param>
        public static GererRecompensesJoueurs_SVC InitialiserCalculDesRecompenses(Competition _competition)
        {
            // Stays null if loading the matches or building the manager throws, so callers must
            // check for null.
            GererRecompensesJoueurs_SVC recompenseJoueurManager = null;
            try
            {
                // Uses every past match of the competition, selected by its id, type and country,
                // not one period's matches, so the manager sees the whole season so far.
                List<CalendrierMatch> listMatch = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchPasses(_competition.Id, _competition.TypeCompetition, _competition.ChampionnatPays);
                recompenseJoueurManager = new GererRecompensesJoueurs_SVC(listMatch);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserCalculDesRecompenses"));
            }
            return recompenseJoueurManager;
        }



        #endregion

        #endregion
    }
}
