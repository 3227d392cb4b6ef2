/*
 * Advances the game by one day. SimulerUnJour runs a fixed sequence of daily, weekly, monthly and
 * seasonal jobs across the service classes, then moves the current date forward and simulates the
 * matches of the day just processed. It can run on a BackgroundWorker, which gets rough
 * percentages between steps, or with a null sender, which skips progress reports and autosave.
 * Game state comes from Partie_Memoire statics, and several steps wrap their database writes in
 * SQLite transactions from Connexion_Bdd. NettoyerLaSaison separately clears season data inside
 * one transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Parties;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Calendrier;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibSVC.Calendriers;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Equipes.Staffs;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Objectifs;
using LibSVC.Recompenses;
using LibSVC.Scouting;
using LibSVC.Simulations;
using LibSVC.Statistiques;
using LibSVC.Tactiques;
using LibTRANSVERSE.Helper;
using System.Windows;
using System.ComponentModel;
using LibDAO.Equipes.Clubs;
using LibSVC.Entrainements;
using LibMEMOIRE.IHM;
using System.Threading;

namespace LibSVC.Partie
{
    public class Partie_SVC
    {
        private const string nomClasse = "Partie_SVC";
        public static string detailsSimulationsJours = String.Empty;

        /// <summary>
        /// Its signature matches BackgroundWorker.DoWork, so it can be attached as the worker's
        /// handler; it only forwards to SimulerUnJour with the same sender.
        /// </summary>
        public static void SimulerUnJourWorker(object sender, DoWorkEventArgs e)
        {
            SimulerUnJour(sender, e);
        }

        private static void SimulerUnJour(object sender, DoWorkEventArgs e)
        {
            try
            {
                // A null sender, or one that is not a BackgroundWorker, gives a null worker, and
                // every guarded progress report below is then skipped.
                BackgroundWorker worker = sender == null ? null : sender as BackgroundWorker;
                if (worker != null) worker.ReportProgress(0);
                // Item1 is the SQLite connection passed to the event and contract steps; Item2
                // decides at the end whether this method closes it.
                DatabaseInfos connev = Connexion_Bdd.getCurrentSQLiteConnection();
                DateTime hier = Partie_Memoire.DateActuelle;

                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // With FrequenceAutoSave 1 the game is saved on the 1st and 15th, and with 2 only
                // on the 1st. For example, on 15 March frequency 1 saves and frequency 2 does not.
                // The save happens before any of today's changes, with 101 and 102 reported just
                // before and after it.
                if (sender != null && ((Partie_Memoire.DateActuelle.Day == 1 || Partie_Memoire.DateActuelle.Day == 15) && Partie_Memoire.FrequenceAutoSave == 1 || (Partie_Memoire.FrequenceAutoSave == 2 && Partie_Memoire.DateActuelle.Day == 1)))
                {
                    worker.ReportProgress(101);
                    Connexion_Bdd.SauvegarderPartie();
                    worker.ReportProgress(102);
                }

                // Today's events are read before any step runs and grouped by Fonction, so each
                // group can later be applied in its own transaction.
                List<bn<List<IEvenement>>> envs = Evenement.rechercherEvenementsParDate(Partie_Memoire.DateActuelle.Day, Partie_Memoire.DateActuelle.Month, Partie_Memoire.DateActuelle.Year)
                    .GroupBy(u => u.Fonction)
                    .Select(u => new bn<List<IEvenement>>(u.ToList()))
                    .ToList();

                // tous les évenements finissants
                FaireEvenementsQuotidiens();

                // cas particuliers particuliers
                switch (Partie_Memoire.DateActuelle.DayOfWeek)
                {
                    // Monday sends messages and runs youth recruitment, and Sunday generates the
                    // weekly rewards of the ending week; the other days have no extra step.
                    case DayOfWeek.Monday:
                        EffectuerLesFonctionsDuLundi();
                        break;
                    case DayOfWeek.Tuesday:
                        break;
                    case DayOfWeek.Wednesday:
                        break;
                    case DayOfWeek.Thursday:
                        break;
                    case DayOfWeek.Friday:
                        break;
                    case DayOfWeek.Saturday:
                        break;
                    case DayOfWeek.Sunday:
                        // on génère les récompenses de la semaine finissante
                        Recompenses_SVC.GenererToutesRecompensesSemaines();
                        break;
                }

                if (worker != null) worker.ReportProgress(10);

                // Player and coach daily updates run before the contract-end checks, which go
                // staff first, then all other contracts.
                Joueurs_SVC.FaireEvenementsQuotidiensJoueurs();
                Coachs_SVC.FaireEvenementsQuotidiensCoachs();

                // Staff contracts are checked separately for the club and for the national team,
                // each only when its id is positive.
                if (Partie_Memoire.Equipe_id > 0)
                {
                    Staff_SVC.VerifierLaFinDeContratDesMembresDuStaff(Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id));
                }
                if (Partie_Memoire.EquipeNationaleId > 0)
                {
                    Staff_SVC.VerifierLaFinDeContratDesMembresDuStaff(Equipes_SVC.RechercherEquipeParId(Partie_Memoire.EquipeNationaleId));
                } 
                
                Contrats_SVC.MettreLesContratsFinissants();

                if (worker != null) worker.ReportProgress(15);

                // on applique tous les évenements finissants
                DateTime demain;
                SQLiteTransaction mytransaction;
                // All events of one group are handled and committed together before the next group
                // opens its transaction.
                for (int x = 0; x < envs.Count; x++)
                {
                    mytransaction = Connexion_Bdd.CommencerTransaction();
                    for (int y = 0; y < envs[x].Liste.Count; y++)
                    {
                        Evenements_SVC.GererJourSuivant(connev.Item1, envs[x].Liste[y]);
                    }
                    Connexion_Bdd.CommiterTransaction(mytransaction);
                }

                if (worker != null) worker.ReportProgress(25);

                Phases_SVC.VerifierLesCompetitionsQuiAttendent();

                if (worker != null) worker.ReportProgress(35);

                EffectuerTransfert();

                if (worker != null) worker.ReportProgress(45);

                Entrainement_SVC.EffectuerTousLesEntrainementsDesEquipesJouables();

                Calendrier_SVC.CalculerLesCotesDeTousLesMatchs();

                if (worker != null) worker.ReportProgress(65);

                // These three dates are tested in order and at most one branch runs per day. 10
                // June renews staff, the season-end constant triggers end-of-season events with
                // the worker for progress, and 26 June renews player contracts.
                if (Partie_Memoire.DateActuelle.Day == 10 && Partie_Memoire.DateActuelle.Month == 6)
                {
                    EffectuerLesRenouvellementsStaffFinDeSaison(connev.Item1);
                }
                else if (Partie_Memoire.DateActuelle.Day == Partie_CONSTANTES.DATE_FIN_SAISON.Day && Partie_Memoire.DateActuelle.Month == Partie_CONSTANTES.DATE_FIN_SAISON.Month)
                {
                    EffectuerLesEvenementsDeFinDeSaison(worker);
                }
                else if ((Partie_Memoire.DateActuelle.Day == 26 && Partie_Memoire.DateActuelle.Month == 6))
                {
                    EffectuerLesRenouvellementsJoueurFinDeSaison();
                }
                if (worker != null) worker.ReportProgress(70);

                EffectuerLesEvenementsDuPremierDuMois();

                if (worker != null) worker.ReportProgress(80);

                // Refused contracts are cleared on the 1st and the 15th; scouting of the player's
                // own teams happens only on the 1st.
                if (Partie_Memoire.DateActuelle.Day == 1 || Partie_Memoire.DateActuelle.Day == 15)
                {
                    Contrats_SVC.SupprimerLesContratsRefusesMoisPrecedent();
                    if (Partie_Memoire.DateActuelle.Day == 1)
                    {
                        Scouting_SVC.ScouterLesJoueursDeMesEquipes();
                    }
                }
                // 1 July runs worldwide scouting and salary increases, and 2 July resets the
                // venues for the new season.
                if (Partie_Memoire.DateActuelle.Day == 1 && Partie_Memoire.DateActuelle.Month == 7)
                {
                    Scouting_SVC.ScouterLesMeilleursJoueursDuMonde();
                    GestionContrats.AugmenterSalaire();
                }
                else if (Partie_Memoire.DateActuelle.Day == 2 && Partie_Memoire.DateActuelle.Month == 7)
                {
                    Salle_SVC.initSallesNouvelleSaison();
                }
                // The next date is passed as byte day, byte month and short year; for example, 31
                // December 2020 becomes 1, 1, 2021.
                demain = Partie_Memoire.DateActuelle.AddDays(1);
                Date_SVC.MiseAJourDeLaDate((byte)demain.Day, (byte)demain.Month, (short)demain.Year);

                // This runs after the date update, so the -1 offset points back at the day
                // processed above once DateActuelle holds the next day.
                EffectuerLesSimulationsDesMatchs(Partie_Memoire.DateActuelle.AddDays(-1));
                if (worker != null) worker.ReportProgress(100);

                // Setting these flags to 1 tells the interface that league and calendar data
                // changed.
                IHM_Memoire.Ligue_a_change = 1;
                IHM_Memoire.Calendrier_a_change = 1;

                if (connev.Item2) connev.Item1.Close();
            }
            catch (Exception e1)
            {
                // Any exception ends the day's processing at the failing step and is logged with
                // its message; the steps already done are not undone here.
                Monitoring.Exception(e1, "Partie_SVC > " + e1.Message);
            }
        }
        private static void FaireEvenementsQuotidiens()
        {
            Messagerie_SVC.EnvoyerUnMessagePourLesFinsDePeriodeDeRecrutement();
        }
        /// <summary>
        /// Called only on Mondays. The month test skips recruitment on every Monday of July, not
        /// only the first.
        /// </summary>
        private static void EffectuerLesFonctionsDuLundi()
        {
            Messagerie_SVC.EnvoyerUnMessagePourLesJoueursFinissants();
            if (!(Partie_Memoire.DateActuelle.Month == 7)) // pas de recrutement le premier lundi des mois de juillet car ce jour là = virement de salaire
                                                           // mensuelle donc pas de proposition
                GestionContrats.RecrutementDesEquipesJeunesJouables();
        }
        /// <summary>
        /// Collects the matches played on Compar and sets aside the one the player must manage. The
        /// rest are simulated on a foreground thread that this method joins, so the day does not
        /// end before they finish.
        /// </summary>
        private static void EffectuerLesSimulationsDesMatchs(DateTime Compar)
        {


            /********************
             * On créé le thread
             * Le thread exécutera la méthode routineThreadMatch avec la liste des matchs en paramètre
             * J'ai mis le thread priority à 'Highest'
             *******************/
            try
            {
                // thread1 and match_equipe are replaced on each call; match_equipe is cleared
                // before the scan so an earlier day's match never stays set.
                simulation.thread1 = new Thread(simulation.routineThreadMatch);
                simulation.thread1.Name = "thread 1";
                simulation.thread1.IsBackground = false;
                simulation.thread1.Priority = ThreadPriority.Highest;
                List<ParametresThreadSimulations> ThreadParameters = new List<ParametresThreadSimulations>();

                /**********************************
                 * Remplissge du tableau de matchs à passer en parametre
                 * D'abord tous les matchs devant se jouer aujourd'hui
                 * Il faut éliminer de ce tableau le match de l'equipe du joeuru si on doit aller faire la compo
                 * Car ce match aura sa propre thread
                 */
                simulation.match_equipe = null;
                // Results are filtered again on day, month and year, so only matches dated exactly
                // on Compar are kept.
                List<CalendrierMatch> DetailsMatchsAujourdhui = Calendrier_SVC.RechercherMatchParDateSimulation(Compar, 0);
                int nb = DetailsMatchsAujourdhui.Count;
                bool Match_equipe_ajoute = false;
                for (int i = 0; i < nb; i++)
                {
                    DateTime datemain = DetailsMatchsAujourdhui[i].DateDuMatch;
                    if (datemain.Day == Compar.Day && datemain.Month == Compar.Month && datemain.Year == Compar.Year)
                    {
                        // A match is set aside when it involves the player's club, or else the
                        // national team, and the coach is available for that team. Every such
                        // match is left out of the simulated list, but only the last one found
                        // stays in match_equipe.
                        Match_equipe_ajoute = false;
                        // on verifie si l'equipe est occupé
                        if ((DetailsMatchsAujourdhui[i].EquipeHome == Partie_Memoire.Equipe_id || DetailsMatchsAujourdhui[i].EquipeAway == Partie_Memoire.Equipe_id) &&
                            Coachs_SVC.EstCeQueLeCoachEstDisponiblePourEntrainer(Partie_Memoire.Coach_id, EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id)))
                        {

                            simulation.match_equipe = DetailsMatchsAujourdhui[i];
                            Match_equipe_ajoute = true;
                        }
                        else if (Partie_Memoire.EquipeNationaleId > 0 && (DetailsMatchsAujourdhui[i].EquipeHome == Partie_Memoire.EquipeNationaleId || DetailsMatchsAujourdhui[i].EquipeAway == Partie_Memoire.EquipeNationaleId) && Coachs_SVC.EstCeQueLeCoachEstDisponiblePourEntrainer(Partie_Memoire.Coach_id, EquipesNationales_SVC.RechercherEquipeNationaleParId(Partie_Memoire.EquipeNationaleId)))
                        {
                            simulation.match_equipe = DetailsMatchsAujourdhui[i];
                            Match_equipe_ajoute = true;
                        }
                        if (!Match_equipe_ajoute)
                        {
                            ParametresThreadSimulations param1 = new ParametresThreadSimulations(DetailsMatchsAujourdhui[i]);
                            ThreadParameters.Add(param1);
                        }
                    }
                }


                /*******************
                 * Si match_equipe n'est pas null alors on doit aller faire la compo
                 */
                if (simulation.match_equipe != null)
                {
                    // The player's match is queued for display as a JouerUnMatch control instead
                    // of being simulated here.
                    IHM_Memoire.AjouterUnControleAAfficher("JouerUnMatch", simulation.match_equipe);
                }

                // Start passes the list as the thread's object argument, and Join blocks the day
                // until routineThreadMatch returns.
                simulation.thread1.Start(ThreadParameters);
                simulation.thread1.Join();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Partie_SVC > " + MethodInfoHelper.GetCurrentMethod("EffectuerLesSimulationsDesMatchs"));
            }
        }
        /// <summary>
        /// Runs the end-of-season routine on its own foreground thread and spins until that thread
        /// ends, yielding with Sleep(0).
        /// </summary>
        private static void EffectuerLesEvenementsDeFinDeSaison(BackgroundWorker bw)
        {
            try
            {

                Thread thread1 = new Thread(Evenements_SVC.routineThread27Juin);
                thread1.IsBackground = false;
                thread1.Name = "end of season";
                thread1.Priority = ThreadPriority.Highest;
                thread1.Start();

                int i = 0;
                int j = 0;
                while (thread1 != null && thread1.IsAlive)
                {
                    System.Threading.Thread.Sleep(0);
                    i++;
                    // Every 200000 turns of the loop, j rises by one and wraps from 101 back to 0,
                    // so the bar cycles instead of measuring real progress; after 400000 turns it
                    // shows 2.
                    if (i % 200000 == 0)
                    {
                        j++;
                        if (j > 100)
                            j = 0;
                        if (bw != null)
                            bw.ReportProgress(j);
                    }
                }

                thread1 = null;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Partie_SVC > " + MethodInfoHelper.GetCurrentMethod("EffectuerLesEvenementsDeFinDeSaison"));
            }
        }

        private static void EffectuerLesRenouvellementsStaffFinDeSaison(SQLiteConnection connev)
        {
            // On envoi tous les espoirs prêts ! :d
            GestionContrats.EnvoyerA_Contrat_espoir(connev);
        }
        private static void EffectuerLesRenouvellementsJoueurFinDeSaison()
        {
            GestionContrats.RenouvelerContrats();
        }

        /// <summary>
        /// Errors from updating team needs are logged here so the rest of the day still runs.
        /// </summary>
        private static void EffectuerTransfert()
        {
            try
            {
                GestionContrats.MAJBesoinEquipe();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Partie_SVC > " + MethodInfoHelper.GetCurrentMethod("EffectuerTransfert"));
            }
        }

        /// <summary>
        /// Does nothing unless today is the 1st. All monthly steps share one transaction, which is
        /// committed only after the last step succeeds. On an exception the error is logged and the
        /// commit is not reached.
        /// </summary>
        private static void EffectuerLesEvenementsDuPremierDuMois()
        {
            try
            {
                DateTime daterefa = Partie_Memoire.DateActuelle;
                if (daterefa.Day == 1)
                {
                    SQLiteTransaction mytransaction = Connexion_Bdd.CommencerTransaction();
                    Recompenses_SVC.GenererToutesRecompensesMois();

                    Joueurs_SVC.FaireProgresserTousLesJoueursJouablesMensuellementLanguesEtAffinites();
                    Interets_Equipes_SVC.SupprimerLesInteretsDontLaDateEstTerminee();

                    Satisfaction_SVC.SatisfactionEquipeMensuel();
                    // Bank processing is skipped on 1 July.
                    if (!(daterefa.Month == 7))
                    {
                        Banque_SVC.FaireBanque();
                    }

                    // on supprime toutes les events du mois "xxx-1" ou de l'année "xxx-1" si mois=janvier
                    if (daterefa.Month == 1)
                    {
                        // In January all events of the previous year are deleted. In other months
                        // only the previous month's are, so on 1 March the events of February of
                        // the same year are removed.
                        List<IEvenement> events = Evenement.rechercherEvenementsParDate(daterefa.Year - 1);
                        for (int x = 0; x < events.Count; x++)
                        {
                            Evenements_SVC.SupprimerEvenement(events[x]);
                        }
                    }
                    else
                    {
                        List<IEvenement> events = Evenement.rechercherEvenementsParDate(daterefa.AddMonths(-1).Month, daterefa.Year);
                        for (int x = 0; x < events.Count; x++)
                        {
                            Evenements_SVC.SupprimerEvenement(events[x]);
                        }
                    }

                    // on fait progresser mensuellement;
                    Entrainement_SVC.EffectuerEntrainementMensuelEquipes();

                    Connexion_Bdd.CommiterTransaction(mytransaction);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Partie_SVC > " + MethodInfoHelper.GetCurrentMethod("EffectuerLesEvenementsDuPremierDuMois"));
            }
        }

        /// <summary>
        /// Archives statistics and empties season tables in one transaction opened before the try.
        /// On any failure the error is logged, the transaction is rolled back and nothing is
        /// committed.
        /// </summary>
        public static void NettoyerLaSaison()
        {
            SQLiteTransaction mytransaction = Connexion_Bdd.CommencerTransaction();
            try
            {

                Joueurs_SVC.CreateHastable();
                // sauvegarde des statistiques, changement de saison
                Statistiques_SVC.ArchiverToutesLesStatistiques();
                StatistiqueComplementaireEquipe_SVC.ViderLesStatistiquesComplementaires();

                Banque_DAO.ViderLaTable();
                Salle_SVC.SupprimerTableAffluence();
                LibDAO.Contrats.Contrats_DAO.SupprimerLesContratsRefuses();

                BesoinJoueurEquipe_SVC.ViderTable();
                Evenements_SVC.ArchiverMatchs();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Partie_SVC > " + MethodInfoHelper.GetCurrentMethod("NettoyerLaSaison"));
                mytransaction.Rollback();
                return;
            }
            Connexion_Bdd.CommiterTransaction(mytransaction);

        }
    }
}
