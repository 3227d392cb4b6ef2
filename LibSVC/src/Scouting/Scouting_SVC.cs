/*
 * Builds, schedules and closes scouting reports on basketball players for the teams the game
 * manages. Timed work goes through Evenements_SVC. FaireUneObservation books a
 * NouveauRapportObservation event 8 to 14 days ahead, and Nouveau_rapport_observation then builds
 * that player report. EnvoyerUnScoutDansUnPays books monthly country report events and an end
 * event, which Nouveau_rapport_observation_pays and FinDePeriodeDeScoutSurUnpays handle. Every
 * report passes through CreerUnRapport: AvancerLeRapportDUnScout first fills noisy estimates, then
 * DeterminerLesItemsDuRapport derives descriptive items from league averages. The current date,
 * team ids and random generator come from Partie_Memoire, and storage goes through Scouting_DAO.
 */
using System;
using System.Linq;
using System.Data;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Data.SQLite;

using LibBDD;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using LibMETIER;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibLOCA;

namespace LibSVC.Scouting
{
    /// <summary>
    /// Static service with no mutable fields of its own. Every piece of shared state it reads, such
    /// as the current game date, the active club and national team ids, the coach id and the shared
    /// Random instance, comes from Partie_Memoire. Most methods that do real work catch exceptions
    /// and hand them to Monitoring.Exception instead of letting them reach the caller.
    /// </summary>
    public class Scouting_SVC
    {
        #region Champs

        private const string nomClasse = "Scouting_SVC";

        #endregion

        #region Méthodes Statiques

        /// <summary>
        /// Looks up a stored report by player id alone, with no team filter.
        /// Nouveau_rapport_observation uses it to decide whether to update an existing report in
        /// place or create a new one.
        /// </summary>
        public static LibMETIER.Scouting.RapportScouting RechercherLeRapportDunJoueur(int id_joueur)
        {
            return LibDAO.Scouting.Scouting_DAO.RechercherLeRapportDunJoueur(id_joueur);
        }

        /// <summary>
        /// Passes the current game date from Partie_Memoire so the DAO can tell which of this
        /// player's observations are still running.
        /// </summary>
        public static List<LibMETIER.Scouting.ScoutingJoueur> RechercherLesRapportsEnCoursDUnJoueur(int id_joueur)
        {
            return LibDAO.Scouting.Scouting_DAO.RechercherTousLesRapportsEnCoursPourUnJoueur(id_joueur, Partie_Memoire.DateActuelle);
        }

        /// <summary>
        /// Same report lookup as RechercherLeRapportDunJoueur, with the team id added as a second
        /// criterion.
        /// </summary>
        public static LibMETIER.Scouting.RapportScouting RechercherLeRapportsSurUnJoueur(int id_joueur, int id_equipe)
        {
            return LibDAO.Scouting.Scouting_DAO.RechercherLeRapportDunJoueur(id_joueur, id_equipe);
        }

        /// <summary>
        /// Returns every stored report keyed by player id, so the dictionary holds at most one
        /// report per player id.
        /// </summary>
        public static Dictionary<int, LibMETIER.Scouting.RapportScouting> RechercherTousLesRapportsParJoueur()
        {
            return LibDAO.Scouting.Scouting_DAO.RechercherTousLesRapportsParJoueur();
        }

        /// <summary>
        /// Counts the scout's observations still running at dateActuelle. Unlike several methods
        /// here, the caller supplies the date instead of it being read from Partie_Memoire.
        /// </summary>
        public static int RechercherLeNombreDeRapportsPourUnScout(int id_scout, DateTime dateActuelle)
        {
            return LibDAO.Scouting.Scouting_DAO.RechercherLeNombreDeRapportsEnCoursPourUnScout(id_scout, dateActuelle);
        }

        /// <summary>
        /// Asks the DAO whether a scouting on this player is in progress at the given date.
        /// </summary>
        public static bool VerifierSiUnJoueurEstScoute(int idJoueur, DateTime dateActuelle)
        {
            return LibDAO.Scouting.Scouting_DAO.VerifierSiUnJoueurEstScoute(idJoueur, dateActuelle);
        }

        /// <summary>
        /// Loads one country operation (ScoutingPays) by its own id.
        /// </summary>
        public static LibMETIER.Scouting.ScoutingPays RechercherUneOperationDeScoutingDansUnPays(int idOperation)
        {
            return LibDAO.Scouting.Scouting_DAO.RechercherUneOperationDeScoutingDansUnPays(idOperation);
        }

        /// <summary>
        /// Finds the country operation currently held by a scout, looked up by the scout id rather
        /// than by the operation id.
        /// </summary>
        public static LibMETIER.Scouting.ScoutingPays RechercherUneOperationDeScoutingDansUnPaysEnCoursSelonIdScout(int idScout)
        {
            return LibDAO.Scouting.Scouting_DAO.RechercherUneOperationDeScoutingDansUnPaysEnCoursSelonIdScout(idScout);
        }

        /// <summary>
        /// TerminerTousLesRapportsDuScout calls this with the current game date to find the player
        /// observations it must close when a scout returns.
        /// </summary>
        public static List<LibMETIER.Scouting.ScoutingJoueur> RechercherTousLesRapportsEnCoursPourUnScout(int id_scout, DateTime date_actuelle)
        {
            return LibDAO.Scouting.Scouting_DAO.RechercherTousLesRapportsEnCoursPourUnScout(id_scout, date_actuelle);
        }

        /// <summary>
        /// Collects the countries scouted by any of the given scout ids.
        /// </summary>
        public static List<LibMETIER.Geographie.Pays> RechercherPaysScoutesParDesScouts(List<int> idScoutsSelectionnes)
        {
            return LibDAO.Scouting.Scouting_DAO.RechercherPaysScoutesParDesScouts(idScoutsSelectionnes);
        }

        /// <summary>
        /// Returns the scout's reports restricted to the listed country ids.
        /// </summary>
        public static List<LibMETIER.Scouting.RapportScouting> RechercherTousLesRapportsLiesADesPaysPourUnScout(int idScout, List<int> listePays)
        {
            return LibDAO.Scouting.Scouting_DAO.RechercherTousLesRapportsLiesADesPaysPourUnScout(idScout, listePays);
        }

        /// <summary>
        /// Estimates the cost of a country trip as three additive parts: lodging per full day, a
        /// monthly apartment charge per completed 30-day block, and travel derived from the
        /// distance between the cities. Example: 45 days and a distance of 800 give 45*40 = 1800,
        /// plus 1000*(int)(1.5) = 1000, plus (800/8)*2 = 200, for a total of 3000.
        /// </summary>
        public static double EvaluerCoutDepartDansUnPays(LibMETIER.Geographie.Ville villeDepart, LibMETIER.Geographie.Ville villeArrivee, DateTime dateDebut, DateTime dateFin)
        {
            double montantTotal = 0;
            // Only whole days count, because TimeSpan.Days drops any partial day. A dateFin
            // earlier than dateDebut gives a negative span, which makes the hotel and apartment
            // parts negative as well.
            TimeSpan timeSpan = dateFin - dateDebut;

            // une nuit d'hotel par jour, environ 40 euro la nuit
            montantTotal += timeSpan.Days * 40;

            // un appartement par mois
            montantTotal += 1000 * (int)(timeSpan.TotalDays / 30);

            // transport, frais du scout
            montantTotal += (LibSVC.Geographie.Villes_SVC.RechercherLaDistanceEntreDeuxVilles(villeDepart, villeArrivee) / 8d) * 2;

            return montantTotal;
        }

        /// <summary>
        /// Réalise un rapport sur chaque joueur de mes équipes
        /// </summary>
        public static void ScouterLesJoueursDeMesEquipes()
        {
            try
            {
                // début du monitoring
                Monitoring.DebuterMesureTemps();

                // Every report write below runs inside this one SQLite transaction. The commit
                // runs only after all players have been processed. An exception anywhere in the
                // loop jumps to the catch without reaching the commit.
                SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();

                // Players are gathered from the club team and its associated teams, then from the
                // national team and its associated teams. A team id of 0 or less skips that group
                // entirely.
                List<LibMETIER.Joueurs.Joueur> listeJoueurs = new List<LibMETIER.Joueurs.Joueur>();

                // liste des joueurs de mes équipes
                if (Partie_Memoire.Equipe_id > 0)
                {
                    // Only the EquipesAssociees list of this loaded team drives the following
                    // loop. Each associated team adds its own roster to the same list.
                    LibMETIER.Equipes.Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

                    listeJoueurs.AddRange(LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursEquipe(Partie_Memoire.Equipe_id));

                    for (int i = 0; i < equipe.EquipesAssociees.Count; i++)
                    {
                        listeJoueurs.AddRange(LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursEquipe(equipe.EquipesAssociees[i].IdEquipe));
                    }
                }

                if (Partie_Memoire.EquipeNationaleId > 0)
                {
                    // The national team gets the same treatment as the club: its own roster first,
                    // then the roster of each associated team.
                    LibMETIER.Equipes.Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(Partie_Memoire.EquipeNationaleId);

                    listeJoueurs.AddRange(LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursEquipe(Partie_Memoire.EquipeNationaleId));

                    for (int i = 0; i < equipe.EquipesAssociees.Count; i++)
                    {
                        listeJoueurs.AddRange(LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursEquipe(equipe.EquipesAssociees[i].IdEquipe));
                    }
                }


                // creation d'un rapport d'observation sur chaque joueurs
                for (int i = 0; i < listeJoueurs.Count; i++)
                {
                    // Arguments: automatic report, no existing report, persist it, keep errors,
                    // release all notes, not a national-team context. Because
                    // notre_equipe_est_une_selection is false, FaireUnRapportCompletDuJoueur never
                    // takes its national-staff branch here. The scout is always resolved from the
                    // club staff, even for national-team players.
                    FaireUnRapportCompletDuJoueur(listeJoueurs[i], true, null, true, false, true, false);
                }

                // fin du monitoring
                Connexion_Bdd.CommiterTransaction(transaction);
                // ArreterMesureTemps closes the measurement opened by DebuterMesureTemps at the
                // top. Its value is printed with an ms suffix.
                Console.WriteLine("joueurs de mon équipe scoutés en " + Monitoring.ArreterMesureTemps() + "ms");
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_SVC > " + MethodInfoHelper.GetCurrentMethod("ScouterLesJoueursDeMesEquipes"));
            }
        }

        /// <summary>
        /// Réalise un rapport sur les meilleurs joueurs du monde
        /// </summary>
        public static void ScouterLesMeilleursJoueursDuMonde()
        {
            try
            {
                // début du monitoring
                Monitoring.DebuterMesureTemps();

                // liste pour les hommes et les femmes
                List<int> listeIdJoueurs = LibDAO.Joueurs.Joueurs_DAO.RechercherLesMeilleursJoueurs(150, 0);
                // Both id lists are fetched before the transaction opens, so only the report
                // writes run inside it.
                listeIdJoueurs.AddRange(LibDAO.Joueurs.Joueurs_DAO.RechercherLesMeilleursJoueurs(75, 1));

                SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();

                // creation d'un rapport d'observation sur chaque joueurs
                for (int i = 0; i < listeIdJoueurs.Count; i++)
                {
                    // Each id is loaded as a full Joueur before scouting. libererToutesLesNotes
                    // keeps its default of false, so fuzzy notes are released only when the game
                    // has an active club team (Partie_Memoire.Equipe_id > 0).
                    FaireUnRapportCompletDuJoueur(Joueurs.Joueurs_SVC.RechercherJoueurParId(listeIdJoueurs[i]), true, null, true, false);
                }

                // fin du monitoring
                Connexion_Bdd.CommiterTransaction(transaction);
                Console.WriteLine("Meilleurs Joueurs du monde scoutés en " + Monitoring.ArreterMesureTemps() + "ms");

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_SVC > " + MethodInfoHelper.GetCurrentMethod("ScouterLesMeilleursJoueursDuMonde"));
            }
        }

        /// <summary>
        /// Si le joueur joue dans mon équipe principale, on fait un rapport d'observation dessus
        /// </summary>
        /// <param name="joueur"></param>
        public static void ScouterUnJoueurSiNecessaire(LibMETIER.Joueurs.Joueur joueur)
        {
            // A player qualifies when his team is the active club team or one of its associated
            // teams. The associated-team test reloads the club team on every call and is skipped
            // when Equipe_id is 0 or less. Players without a team (IdEquipe 0 or less) are never
            // scouted here.
            if (joueur.EtatCivil.IdEquipe > 0 && (joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id || (Partie_Memoire.Equipe_id > 0 && Equipes.Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).EquipesAssociees.Where(u => u.IdEquipe == joueur.EtatCivil.IdEquipe).Count() > 0)))
            {
                LibMETIER.Scouting.RapportScouting rapport = joueur.RapportSurLeJoueur;
                // A new report is made only when none exists or the current one is more than 30
                // days old. At exactly 30 days the old report is kept.
                if (rapport == null || Partie_Memoire.DateActuelle - rapport.DateRapport > TimeSpan.FromDays(30))
                {
                    // All remaining parameters keep their defaults: the report is persisted,
                    // errors stay active, and notes are released only when a club team is active.
                    FaireUnRapportCompletDuJoueur(joueur, true);
                }
            }
        }

        /// <summary>
        /// Envoie le scout dans le pays spécifié, en indiquant les critères de vérification
        /// </summary>
        /// <param name="scout"></param>
        /// <param name="pays"></param>
        /// <param name="duree">en mois</param>
        public static void EnvoyerUnScoutDansUnPays(LibMETIER.Equipes.Staffs.Scout scout, LibMETIER.Geographie.Pays pays, int duree, int ageMinimum, int ageMaximum, int sexe, bool rechercheAilier, bool rechercheArriere, bool rechercheInterieur, bool rechercheMeneur, bool recherchePivot, bool exclureFaibles, bool exclureForts, byte AgentsLibres, byte statutJoueurs)
        {
            try
            {
                DateTime dateActuelle = Partie_Memoire.DateActuelle;
                // dateFin keeps only the date part, dropping the time of day, and then adds duree
                // months. AddMonths clamps to the last valid day when the target month is shorter,
                // so the 31st plus one month in a 30-day month lands on the 30th.
                DateTime dateFin = new DateTime(dateActuelle.Year, dateActuelle.Month, dateActuelle.Day).AddMonths(duree);

                // on stocke l'information dans le scout
                scout.IdPaysVisite = pays.Id;
                // The scout record is written before the operation exists. If a later step throws,
                // the scout keeps IdPaysVisite set even though no operation row or events were
                // created.
                LibDAO.Equipes.Staffs.Staff_DAO.UpdateScoutEquipe(scout);

                // on enregistre l'operation
                LibMETIER.Scouting.ScoutingPays recherche = new LibMETIER.Scouting.ScoutingPays();
                // Convert.ToByte throws OverflowException for values outside 0 to 255, and the
                // same applies to sexe below. Such a value ends the method in the catch after the
                // scout update but before the insert.
                recherche.AgeMaximum = Convert.ToByte(ageMaximum);
                recherche.AgeMinimum = Convert.ToByte(ageMinimum);
                recherche.DateDebut = Partie_Memoire.DateActuelle;
                recherche.DateFin = dateFin;
                recherche.ExclureJoueursFaibles = exclureFaibles;
                recherche.ExclureJoueursForts = exclureForts;
                recherche.AgentsLibres = AgentsLibres;
                recherche.StatutJoueurs = statutJoueurs;
                recherche.PaysId = pays.Id;
                recherche.RechercheAilier = rechercheAilier;
                recherche.RechercheArriere = rechercheArriere;
                recherche.RechercheInterieur = rechercheInterieur;
                recherche.RechercheMeneur = rechercheMeneur;
                recherche.RecherchePivot = recherchePivot;
                recherche.ScoutId = scout.Id;
                recherche.Sexe = Convert.ToByte(sexe);                
                // recherche.Id is read right after this insert by both kinds of scheduled event.
                // The events therefore carry whatever id the insert leaves on the object.
                LibDAO.Scouting.Scouting_DAO.InsererUneObservationPourUnPays(recherche);

                // evenement de fin
                Evenements_SVC.AjouterEvenement(0, dateFin, new LibSVC.Evenements.FinDePeriodeDeScout(), scout.IdScout, recherche.Id, 0, 0, 0, 0, 0, 0, 0, null);

                // chaque mois, on fait un rapport sur les joueurs vus
                for (int i = 1; i <= duree; i++)
                {
                    // Schedules one report event per month, for i from 1 to duree, each counted
                    // from the same date-only start. With duree 3 the events fall one, two and
                    // three months ahead, so the last report shares its date with the end event. A
                    // duree of 0 or less schedules no report at all.
                    DateTime dateRapport = new DateTime(dateActuelle.Year, dateActuelle.Month, dateActuelle.Day).AddMonths(i);
                    Evenements_SVC.AjouterEvenement(0, dateRapport, new LibSVC.Evenements.NouveauRapportObservationPays(), scout.IdScout, recherche.Id, 0, 0, 0, 0, 0, 0, 0, null);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_SVC > " + MethodInfoHelper.GetCurrentMethod("EnvoyerUnScoutDansUnPays"));
            }
        }

        /// <summary>
        /// Etape 1 : envoyer un scout sur le joueur
        /// </summary>
        /// <param name="idj"></param>
        /// <param name="scout"></param>
        /// <param name="id_equipe"></param>
        public static void FaireUneObservation(int idj, LibMETIER.Equipes.Staffs.Scout scout, int id_equipe)
        {
            try
            {
                // on verifie d'abord que le joueur n'est pas à la retraite
                LibMETIER.Joueurs.Joueur joueurVerification = Joueurs.Joueurs_SVC.RechercherJoueurParId(idj);
                // Retired players (Retraite not 0) are skipped silently: no event and no
                // observation row are created.
                if (joueurVerification.EtatCivil.Retraite == 0)
                {

                    LibMETIER.Joueurs.Joueur joueur = Joueurs.Joueurs_SVC.RechercherJoueurParId(idj);
                    DateTime dateActuelle = Partie_Memoire.DateActuelle;

                    // on va prendre une date entre J + 8 et J + 14
                    DateTime dateJourPlus15 = Partie_Memoire.DateActuelle;

                    // Random.Next excludes its upper bound, so the delay is 8 to 14 days
                    // inclusive.
                    int nbJourPlus = Partie_Memoire.random.Next(8, 15);
                    // This one shifted date feeds both the scheduled NouveauRapportObservation
                    // event and the DateFin of the stored observation, so the two stay aligned.
                    // The event receives it as day, month and year plus the seconds value from
                    // DateMetier, with the player id and scout.Id as arguments.
                    dateJourPlus15 = dateJourPlus15.AddDays(nbJourPlus);

                    // on ajoute un évènement pour faire le travail
                    Evenements_SVC.AjouterEvenement(0, dateJourPlus15.Day, dateJourPlus15.Month, dateJourPlus15.Year, new LibSVC.Evenements.NouveauRapportObservation(), joueurVerification.EtatCivil.IdJoueur, scout.Id, 0, LibMETIER.Dates.DateMetier.RechercherNombreSecondesDansLaDate(dateJourPlus15), 0, 0, 0, 0, 0, "");

                    // on l'enregistre dans la bdd
                    LibMETIER.Scouting.ScoutingJoueur rapport = new LibMETIER.Scouting.ScoutingJoueur
                    {
                        JoueurId = idj,
                        ScoutId = scout.Id,
                        DateDebut = dateActuelle,
                        DateFin = dateJourPlus15,
                    };
                    // Stores the pending observation, spanning from today to the event date.
                    InsererUneObservationPourUnJoueur(rapport);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_SVC > " + MethodInfoHelper.GetCurrentMethod("FaireUneObservation"));
            }
        }

        /// <summary>
        /// Etape 2 : recupérer le résultat de l'observation
        /// </summary>
        /// <param name="idj"></param>
        /// <param name="idScout"></param>
        /// <param name="type"></param>
        /// <param name="dateFin"></param>
        /// <param name="prov"></param>
        public static void Nouveau_rapport_observation(int idj, int idScout, int type, int dateFin, int prov)
        {
            try
            {
                // The player and scout are reloaded by id. The club team stays null when no club
                // is active. A null club makes CreerUnRapport skip the own-club error narrowing
                // and the mental-interest fields.
                LibMETIER.Joueurs.Joueur joueur = Joueurs.Joueurs_SVC.RechercherJoueurParId(idj);
                LibMETIER.Equipes.Staffs.Scout scout = Equipes.Staffs.Staff_SVC.RechercherScoutParId(idScout);

                LibMETIER.Equipes.Clubs.EquipeClub equipe = null;
                if (Partie_Memoire.Equipe_id > 0)
                    equipe = Equipes.EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

                // on verif d'abord que le rapport n'existe pas
                LibMETIER.Scouting.RapportScouting rapport = RechercherLeRapportDunJoueur(idj);
                // An existing report is reused and updated in place, keeping its Id and its Nb.
                // Only a missing report is built here, with IdPays 0, whereas country reports
                // store the scouted country.
                if (rapport == null)
                {
                    rapport = new LibMETIER.Scouting.RapportScouting();
                    rapport.IdJoueur = idj;
                    rapport.IdScout = scout.Id;
                    rapport.IdEquipe = joueur.EtatCivil.IdEquipe;
                    rapport.IdPays = 0;
                }

                // Converts the scout's renown into the index that selects entries in every error
                // table of AvancerLeRapportDUnScout. Those tables hold six entries, so the index
                // must fall within 0 to 5. Nb, the count of earlier reports, narrows the errors
                // further.
                byte indexRenommee = LibCONSTANTES.Equipes.Staff_CONSTANTES.RechercherIndexRenommeeEnFonctionDeLaRenommee(scout.Renommee);
                int nb = rapport.Nb;
                // deactivate_errors and libererToutesLesNotes are both false, so the usual error
                // tables apply and notes are released only when a club team is active.
                CreerUnRapport(rapport, equipe, joueur, indexRenommee, nb, false, false);

                // date du rapport
                rapport.DateRapport = LibMETIER.Dates.DateMetier.RechercherDateDepuisSecondes(dateFin);

                // persister le rapport
                PersisterUnRapportDObservation(rapport);

                // notification de fin de rapport
                TerminerUnRapportSurUnJoueur(rapport.IdJoueur, rapport.IdScout, (Partie_Memoire.Equipe_id > 0));

                // The in-memory player receives the report last, after persistence and after the
                // observation has been closed. That closing sends a message only when a club team
                // is active.
                joueur.RapportSurLeJoueur = rapport;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_SVC > " + MethodInfoHelper.GetCurrentMethod("Nouveau_rapport_observation"));
            }
        }

        /// <summary>
        /// Faire un rapport complet sur un joueur
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="estCeUnRapportAutomatique">La différence de notation est plus acrue si le rapport est automatique (spotté sur match)</param>
        public static void FaireUnRapportCompletDuJoueur(LibMETIER.Joueurs.Joueur joueur, bool estCeUnRapportAutomatique, LibMETIER.Scouting.RapportScouting rapport = null, bool persist_rapport = true, bool deactivate_errors = false, bool libererToutesLesNotes = false, bool notre_equipe_est_une_selection = false)
        {
            try
            {
                // idscout -1 and renown 255 mean no scout has been found yet. 255 is tested after
                // each lookup, and it is replaced by 20 when neither lookup sets it.
                int idscout = -1;
                byte rennomeeScout = 255;
                LibMETIER.Equipes.Clubs.EquipeClub c = null;

                // cas des automatics rapport et que l'on est dans une sélection
                if (estCeUnRapportAutomatique && notre_equipe_est_une_selection && Partie_Memoire.EquipeNationaleId > 0)
                {
                    // The national-team staff is consulted only for an automatic report in a
                    // national-team context when a national team is active.
                    LibMETIER.Equipes.Staffs.Staff staff = LibSVC.Equipes.Staffs.Staff_SVC.RechercherLeStaffDUneEquipe(Partie_Memoire.EquipeNationaleId);

                    if (staff != null)
                    {
                        // The best scout is tried first. Without one, the Entraineur renown is
                        // used when IdEntraineurAdjoint is set, leaving idscout at -1. If neither
                        // applies, renown stays at 255 and the club lookup below gets its chance.
                        LibMETIER.Equipes.Staffs.Scout scout = staff.GetMeilleurScout();
                        if (scout != null)
                        {
                            rennomeeScout = scout.Renommee;
                            idscout = scout.IdScout;
                        }
                        else if (staff.IdEntraineurAdjoint > 0)
                        {
                            rennomeeScout = staff.Entraineur.Renommee;
                        }
                    }
                }

                // sinon cas général
                if (rennomeeScout == 255 && Partie_Memoire.Equipe_id > 0)
                {
                    // c is assigned only on this path. Reports resolved through the national staff
                    // therefore pass a null club team to CreerUnRapport, which disables the
                    // own-club and mental-interest rules.
                    c = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                    LibMETIER.Equipes.Staffs.Staff staff = LibSVC.Equipes.Staffs.Staff_SVC.RechercherLeStaffDUneEquipe(Partie_Memoire.Equipe_id);

                    if (staff != null)
                    {
                        LibMETIER.Equipes.Staffs.Scout scout = staff.GetMeilleurScout();
                        if (scout != null)
                        {
                            rennomeeScout = scout.Renommee;
                            idscout = scout.IdScout;
                        }
                        else if (staff.IdEntraineurAdjoint > 0)
                        {
                            rennomeeScout = staff.Entraineur.Renommee;
                        }
                    }
                }

                // Fallback renown used when no scout or assistant renown was found. The index it
                // maps to decides how large the errors are.
                if (rennomeeScout == 255)
                    rennomeeScout = 20;

                #region Sortie du scoreboard

                // on sort le joueur du scoreboard
                LibMETIER.Scouting.ScoutingJoueur scoutingJoueur = new LibMETIER.Scouting.ScoutingJoueur
                {
                    JoueurId = joueur.EtatCivil.IdJoueur,
                    ScoutId = idscout,
                    DateDebut = Partie_Memoire.DateActuelle,
                    DateFin = Partie_Memoire.DateActuelle,
                };
                // An observation row starting and ending today is written on every call. This
                // includes calls with persist_rapport false, as in the country reports.
                InsererUneObservationPourUnJoueur(scoutingJoueur);

                #endregion

                // si le rapport n'existe pas, on le créé
                if (rapport == null)
                {
                    // A report created here takes Nb from the DAO count of earlier reports. A
                    // report passed in by the caller keeps the Nb the caller set, which is what
                    // Nouveau_rapport_observation_pays relies on.
                    rapport = new LibMETIER.Scouting.RapportScouting();
                    rapport.IdJoueur = joueur.EtatCivil.IdJoueur;
                    rapport.IdScout = idscout;
                    rapport.IdEquipe = joueur.EtatCivil.IdEquipe;
                    rapport.IdPays = 0;
                    rapport.DateRapport = Partie_Memoire.DateActuelle;
                    rapport.Nb = LibDAO.Scouting.Scouting_DAO.RechercherLeNombreDeRapportsFaitsSurUnJoueur(joueur.EtatCivil.IdJoueur);
                }

                // Set on both new and supplied reports, so a caller's report always reflects this
                // call's mode.
                rapport.IsRapportAutomatique = estCeUnRapportAutomatique;

                // on determine les deux index dont on a besoin
                byte indexRenommee = LibCONSTANTES.Equipes.Staff_CONSTANTES.RechercherIndexRenommeeEnFonctionDeLaRenommee(rennomeeScout);

                int nb = rapport.Nb;
                // Fills the report in place. c may be null, as explained above.
                CreerUnRapport(rapport, c, joueur, indexRenommee, nb, deactivate_errors, libererToutesLesNotes);

                if (persist_rapport)
                {
                    // persister le rapport
                    PersisterUnRapportDObservation(rapport);

                    // The player's report reference changes only when the report is persisted.
                    // With persist_rapport false, the caller stores and attaches the report
                    // itself, as Nouveau_rapport_observation_pays does.
                    joueur.RapportSurLeJoueur = rapport;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_SVC > " + MethodInfoHelper.GetCurrentMethod("FaireUnRapportCompletDuJoueur"));
            }
        }

        /// <summary>
        /// Builds a report in place in a fixed order: estimates first, then the item list is
        /// cleared and rebuilt, and finally the player's fuzzy notes are released. Clearing before
        /// rebuilding keeps a reused report from accumulating items from earlier passes.
        /// </summary>
        private static void CreerUnRapport(LibMETIER.Scouting.RapportScouting rapport, LibMETIER.Equipes.Clubs.EquipeClub equipe, LibMETIER.Joueurs.Joueur joueur, byte indexRenommee, int nb_rapports_faits, bool deactivate_errors, bool libererToutesLesNotes)
        {
            try
            {

                // Runs data types 0 to 13 in turn. Type 6 sets NiveauJoueur, which
                // DeterminerLesItemsDuRapport reads, so this loop must come before the items.
                for (int i = 0; i <= 13; i++)
                {
                    // Each call sets at most one report field, chosen by i. Every value from 0 to
                    // 13 has its own case in the switch.
                    AvancerLeRapportDUnScout(rapport, equipe, joueur, indexRenommee, nb_rapports_faits, i, deactivate_errors);
                }

                // on supprime tous les items du rapport
                rapport.Items.Clear();

                // on determine les items
                DeterminerLesItemsDuRapport(rapport, joueur);

                // on se débarrasse des notes floues du joueur
                if (Partie_Memoire.Equipe_id > 0 || libererToutesLesNotes)
                {
                    // The number of notes released grows with scout quality. Index 1 to 5 maps to
                    // 3, 4, 5, 6 and 6, any other value maps to 2, and the result is multiplied by
                    // 4. Example: index 3 gives 5*4 = 20, and index 0 gives 2*4 = 8.
                    // libererToutesLesNotes overrides both with 100.
                    int niveauMax = 1;
                    switch (indexRenommee)
                    {
                        case 1:
                            niveauMax = 3;
                            break;
                        case 2:
                            niveauMax = 4;
                            break;
                        case 3:
                            niveauMax = 5;
                            break;
                        case 4:
                            niveauMax = 6;
                            break;
                        case 5:
                            niveauMax = 6;
                            break;
                        default:
                            niveauMax = 2;
                            break;
                    }
                    niveauMax *= 4;

                    if (libererToutesLesNotes)
                        niveauMax = 100;

                    // Runs only when a club team is active or the caller asked for every note. It
                    // passes the player's AffichageNotes together with the computed ceiling.
                    LibSVC.Joueurs.AfficherNotes_SVC.LibererNotes(joueur.AffichageNotes, niveauMax);
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_SVC > " + MethodInfoHelper.GetCurrentMethod("CreerUnRapport"));
            }
        }

        /// <summary>
        /// Avancer le scout d'une certaine tape dans le rapport d'observation
        /// </summary>
        /// <param name="rapport"></param>
        /// <param name="equipe"></param>
        /// <param name="joueur"></param>
        /// <param name="indexRenommeeScout"></param>
        /// <param name="nbRapportsFaitsSurCeJoueur"></param>
        /// <param name="typeDonnee"></param>
        /// <param name="deactivate_errors"></param>
        private static void AvancerLeRapportDUnScout(LibMETIER.Scouting.RapportScouting rapport, LibMETIER.Equipes.Clubs.EquipeClub equipe, LibMETIER.Joueurs.Joueur joueur, byte indexRenommeeScout, int nbRapportsFaitsSurCeJoueur, int typeDonnee, bool deactivate_errors)
        {
            // Each typeDonnee handles one attribute. Numeric values are scaled by 5, shifted by a
            // random integer from an error table, divided back by 5 and clamped to 1 to 20. The
            // table is indexed by scout renown and chosen by the number of earlier reports. Entry
            // 0 of every table is 0, so a renown index of 0 reports exact values.
            switch (typeDonnee)
            {
                // salaire estime
                case 1:
                    // si je suis dans la ligue NBA, je ne veux pas avoir d'infos sur le salaire estimé
                    if (!Equipes.EquipesClubs_SVC.EquipeAppartenantAuChampNBA(Partie_Memoire.Equipe_id))
                    {
                        // Skipped entirely when the active club belongs to the NBA championship.
                        // The error width shrinks with the renown index, from 30000 at index 1 to
                        // 5000 at index 5, and the result is floored at 0.
                        int sae = Convert.ToInt32(Math.Round(joueur.Aptitudes.SalaireAnnuelEstime, 0));

                        int[] nbErreurs = new int[] { 0, 30000, 25000, 20000, 10000, 5000 };
                        sae += Partie_Memoire.random.Next(-nbErreurs[indexRenommeeScout], nbErreurs[indexRenommeeScout]);

                        if (sae <= 0)
                        {
                            sae = 0;
                        }
                    }
                    break;

                // potentiel
                case 0:
                    // Potential uses the widest error tables. Ten or more reports remove errors.
                    // Five or more reports, or a player from our own club, select the second
                    // table. Three or more reports, or deactivate_errors, select the third.
                    int potentiel = joueur.Attributs.PotentielMatch;
                    int[] pourcentageMarge = new int[0];

                    if (nbRapportsFaitsSurCeJoueur >= 10)
                        pourcentageMarge = new int[] { 0, 0, 0, 0, 0, 0 }; // pas d'erreurs
                    else if (nbRapportsFaitsSurCeJoueur >= 5 || (equipe != null && equipe.IdEquipe == joueur.EtatCivil.IdEquipe))
                        pourcentageMarge = new int[] { 0, 2, 1, 1, 0, 0 };
                    else if (nbRapportsFaitsSurCeJoueur >= 3 || deactivate_errors)
                        pourcentageMarge = new int[] { 0, 5, 4, 3, 2, 1 };
                    else
                        pourcentageMarge = new int[] { 0, 15, 10, 8, 6, 4 };
                    

                    int tmpPotentiel = potentiel;
                    // The arithmetic here is integer: Random.Next excludes its upper bound, and /5
                    // truncates toward zero. Example: potential 14, index 1, fewer than 3 reports
                    // gives a margin of 15. A draw of 7 gives (70+7)/5 = 15, and a draw of -3
                    // gives 67/5 = 13.
                    tmpPotentiel = tmpPotentiel * 5 + Partie_Memoire.random.Next(-pourcentageMarge[indexRenommeeScout], pourcentageMarge[indexRenommeeScout]);
                    tmpPotentiel /= 5;

                    // Results of 0 or less become 1, and results above 20 become 20, which keeps
                    // the report on the 1 to 20 scale.
                    if (tmpPotentiel <= 0)
                        tmpPotentiel = 1;
                    else if (tmpPotentiel > 20)
                        tmpPotentiel = 20;

                    rapport.Potentiel = tmpPotentiel;
                    break;

                // moyenne 
                case 6:
                    // Level has its own tables. Here deactivate_errors removes errors entirely,
                    // whereas in the potential case it only selects the third table. With fewer
                    // than three reports and no own-club link, players above a level of 12 get a
                    // narrower table than weaker ones.
                    int[] pourcentageMarge2 = new int[0];

                    if (nbRapportsFaitsSurCeJoueur >= 5 || deactivate_errors)
                        pourcentageMarge2 = new int[] { 0, 0, 0, 0, 0, 0 }; // pas d'erreurs
                    else if (nbRapportsFaitsSurCeJoueur >= 3 || (equipe != null && equipe.IdEquipe == joueur.EtatCivil.IdEquipe))
                        pourcentageMarge2 = new int[] { 0, 5, 4, 3, 2, 1 };
                    else
                    {
                        int forceSeuil = 12;
                        if (joueur.EtatCivil.Moyenne > forceSeuil)
                            pourcentageMarge2 = new int[] { 0, 4, 3, 2, 1, 0 };
                        else
                            pourcentageMarge2 = new int[] { 0, 8, 6, 5, 4, 2 };
                    }

                    double moyenne = joueur.EtatCivil.Moyenne;
                    // Double arithmetic with an inclusive draw (+1 on the upper bound), so the
                    // level keeps its fractions. Example: level 12.4, margin 5 and a draw of +3
                    // give (62+3)/5 = 13.0.
                    moyenne = moyenne * 5 + Partie_Memoire.random.Next(-pourcentageMarge2[indexRenommeeScout], pourcentageMarge2[indexRenommeeScout] + 1);
                    moyenne /= 5;

                    if (moyenne <= 0)
                        moyenne = 1;
                    else if (moyenne > 20)
                        moyenne = 20;

                    // Stored as a float. The later item thresholds see this noisy level, not the
                    // player's true Moyenne.
                    rapport.NiveauJoueur = Convert.ToSingle(moyenne);
                    break;

                // Frequence blessure
                case 2:
                    int[] pourcentageBlessure = new int[0];
                    // Injury frequency loses its errors after five reports or with
                    // deactivate_errors. No own-club narrowing applies to it.
                    int fb = joueur.Attributs.FrequenceBlessureMatch;

                    if (nbRapportsFaitsSurCeJoueur >= 5 || deactivate_errors)
                        pourcentageBlessure = new int[] { 0, 0, 0, 0, 0, 0 }; // pas d'erreurs
                    else if (nbRapportsFaitsSurCeJoueur >= 3)
                        pourcentageBlessure = new int[] { 0, 10, 7, 5, 3, 2 };
                    else
                    {
                        pourcentageBlessure = new int[] { 0, 20, 17, 12, 7, 4 };
                    }

                    int tmpFb = fb;
                    // Example: frequency 10, index 2, fewer than 3 reports gives a margin of 17. A
                    // draw of -9 gives (50-9)/5 = 8 with integer division.
                    tmpFb = tmpFb * 5 + Partie_Memoire.random.Next(-pourcentageBlessure[indexRenommeeScout], pourcentageBlessure[indexRenommeeScout] + 1);
                    tmpFb /= 5;

                    if (tmpFb <= 0)
                        tmpFb = 1;
                    else if (tmpFb > 20)
                        tmpFb = 20;

                    rapport.FrequenceBlessure = tmpFb;
                    break;

                // mental : ville
                case 3:
                    // The city interest is copied exactly, with no error, and only when the active
                    // club's TypeRecrutement is 2. Otherwise the report field keeps whatever value
                    // it held before.
                    if (equipe != null && equipe.TypeRecrutement == 2)
                    {
                        byte tmpIVille = joueur.Mental.InteretPourVille;
                        rapport.InteretVille = tmpIVille;
                    }
                    break;

                // Mental : Argent
                case 4:
                    if (equipe != null && equipe.TypeRecrutement == 2)
                    {
                        // Same rule as the city interest: an exact copy, only when TypeRecrutement
                        // is 2.
                        byte tmpIArgent = joueur.Mental.InteretPourArgent;
                        rapport.InteretArgent = tmpIArgent;
                    }
                    break;

                // Mental : renommée
                case 5:
                    if (equipe != null && equipe.TypeRecrutement == 2)
                    {
                        // Same rule again for the interest in team renown.
                        byte tmpIRenomme = joueur.Mental.InteretPourRenommeeEquipe;
                        rapport.InteretRenomee = tmpIRenomme;
                    }

                    break;
                // travailleur
                case 7:
                    // Types 7 to 13 all go through GetNoteMental, so every mental trait shares the
                    // same error tables and clamping.
                    rapport.MentalTravail = GetNoteMental(joueur.Mental.Travail, indexRenommeeScout, nbRapportsFaitsSurCeJoueur, deactivate_errors);
                    break;
                // compréhension
                case 8:
                    rapport.MentalComprehension = GetNoteMental(joueur.Mental.Comprehension, indexRenommeeScout, nbRapportsFaitsSurCeJoueur, deactivate_errors);
                    break;
                // Confiance
                case 9:
                    rapport.MentalConfiance = GetNoteMental(joueur.Mental.Confiance, indexRenommeeScout, nbRapportsFaitsSurCeJoueur, deactivate_errors);
                    break;
                // Sociable
                case 10:
                    rapport.MentalSociabilite = GetNoteMental(joueur.Mental.Sociabilite, indexRenommeeScout, nbRapportsFaitsSurCeJoueur, deactivate_errors);
                    break;
                // besoin sociabilité
                case 11:
                    rapport.MentalBesoinSocial = GetNoteMental(joueur.Mental.BesoinSociabilite, indexRenommeeScout, nbRapportsFaitsSurCeJoueur, deactivate_errors);
                    break;
                // patience
                case 12:
                    rapport.MentalPatience = GetNoteMental(joueur.Mental.Patience, indexRenommeeScout, nbRapportsFaitsSurCeJoueur, deactivate_errors);
                    break;
                // diplomatie
                case 13:
                    rapport.MentalDiplomatie = GetNoteMental(joueur.Mental.Diplomatie, indexRenommeeScout, nbRapportsFaitsSurCeJoueur, deactivate_errors);
                    break;
            }
        }

        /// <summary>
        /// Crée une note avec un pourcentage d'erreur pour le mental spécifié
        /// </summary>
        /// <param name="note"></param>
        /// <param name="indexRenommeeScout"></param>
        /// <param name="nbRapportsFaitsSurCeJoueur"></param>
        /// <param name="deactivate_errors"></param>
        /// <returns></returns>
        private static byte GetNoteMental(float note, byte indexRenommeeScout, int nbRapportsFaitsSurCeJoueur, bool deactivate_errors)
        {
            // Follows the same scale, shift and clamp scheme as the level estimate, with no
            // own-club rule, and returns a rounded byte.
            int[] pourcentageMarge2 = new int[0];

            if (nbRapportsFaitsSurCeJoueur >= 5 || deactivate_errors)
                pourcentageMarge2 = new int[] { 0, 0, 0, 0, 0, 0 }; // pas d'erreurs
            else if (nbRapportsFaitsSurCeJoueur >= 3)
                pourcentageMarge2 = new int[] { 0, 5, 4, 3, 2, 1 };
            else
            {
                pourcentageMarge2 = new int[] { 0, 8, 6, 5, 4, 2 };
            }

            // Example: note 10, index 1, fewer than 3 reports gives a margin of 8. A draw of -8
            // gives (50-8)/5 = 8.4, which Convert.ToByte rounds to 8.
            note = note * 5 + Partie_Memoire.random.Next(-pourcentageMarge2[indexRenommeeScout], pourcentageMarge2[indexRenommeeScout] + 1);
            note /= 5;

            // The clamp keeps the value above 0 and at most 20, so Convert.ToByte cannot overflow.
            // A result between 0 and 0.5, such as note 1 with a draw of -3 giving 0.4, still
            // rounds to 0.
            if (note <= 0)
                note = 1;
            else if (note > 20)
                note = 20;

            return Convert.ToByte(note);
        }

        /// <summary>
        /// Determine les items du rapport pour le joueur spécifié
        /// </summary>
        /// <param name="rapport"></param>
        /// <param name="joueur"></param>
        private static void DeterminerLesItemsDuRapport(LibMETIER.Scouting.RapportScouting rapport, LibMETIER.Joueurs.Joueur joueur)
        {
            try
            {
                // Items compare the player's true attributes, plus the noisy NiveauJoueur,
                // Potentiel and mental notes, with the active club's championship. Items built
                // with either 0 or competition.Id as their last argument use 0 for fixed
                // thresholds and competition.Id for comparisons with league or position averages.
                LibMETIER.Competitions.Clubs.CompetitionNiveauMoyen niveauMoyen = null;
                LibMETIER.Competitions.Competition competition = null;
                LibMETIER.Equipes.Clubs.EquipeClub equipe = null;
                if (Partie_Memoire.Equipe_id > 0)
                {
                    equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                    // Without a championship, competition and niveauMoyen stay null. The guard
                    // below then skips every item and the report keeps an empty list.
                    if (equipe.ChampionnatId > 0)
                    {
                        competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(equipe.ChampionnatId);
                        niveauMoyen = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(competition);
                    }
                }

                // on teste seulement les joueurs du même sexe que le club
                if (niveauMoyen != null && equipe != null && equipe.Sexe == joueur.EtatCivil.Sexe)
                {
                    // aptPrinc is the player's main position code. It selects the position
                    // averages loaded below and the height and defence rules further down.
                    byte aptPrinc = joueur.Aptitudes.GetAptitudePrincipale();
                    int taillePourCM = 5;
                    double moyenneTaillePoste = 0;
                    double moyenneTailleCompetition = 0;
                    int nbJoueursPoste = 0;
                    int nbJoueursCompetition = 0;
                    // League-wide averages over all five positions. The ref arguments also return
                    // an average height and a player count; the count gates the free-throw
                    // comparison.
                    List<LibMETIER.Joueurs.TupleAverageAttribute> moyennesCompetition = LibDAO.Joueurs.Joueurs_DAO.RechercherLaMoyenneDesJoueurs(new List<byte>() { 1, 2, 3, 4, 5 }, competition.Id, ref moyenneTailleCompetition, ref nbJoueursCompetition);
                    // The same query restricted to the main position. Its count, nbJoueursPoste,
                    // gates the defence and shooting comparisons, and its average height drives
                    // the size items.
                    List<LibMETIER.Joueurs.TupleAverageAttribute> moyennesPoste = LibDAO.Joueurs.Joueurs_DAO.RechercherLaMoyenneDesJoueurs(new List<byte>() { aptPrinc }, competition.Id, ref moyenneTaillePoste, ref nbJoueursPoste);
                    // Roster of the active club, used for the shared-language check and the
                    // age-gap check.
                    List<LibMETIER.Joueurs.Joueur> joueursEquipe = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursEquipe(equipe);
                    bool eviterPivotShort = false;

                    #region Niveau du joueur

                    // Level bands from niveauMoyen are tested in order. A level at or above
                    // Min_remplacant but below Min_bon, or at or above Max_bon but below Min_star,
                    // gets no level item.
                    if (rapport.NiveauJoueur < niveauMoyen.Min_Mauvais)
                    {
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNiveauMauvais(rapport.Id, 0, competition.Id));
                    }
                    else if (rapport.NiveauJoueur < niveauMoyen.Min_remplacant)
                    {
                        byte niveau = 10;
                        // The score is 10 or 20, depending on whether the level lies past the
                        // middle of the Min_Mauvais to Max_mauvais band.
                        if (rapport.NiveauJoueur > niveauMoyen.Min_Mauvais + (niveauMoyen.Max_mauvais - niveauMoyen.Min_Mauvais) / 2)
                            niveau = 20;
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNiveauBoutDuBanc(rapport.Id, niveau, competition.Id));
                    }
                    else if (rapport.NiveauJoueur < niveauMoyen.Max_bon && rapport.NiveauJoueur >= niveauMoyen.Min_bon)
                    {
                        byte niveau = 50;
                        if (rapport.NiveauJoueur > niveauMoyen.Min_bon + (niveauMoyen.Max_bon - niveauMoyen.Min_bon) / 2)
                            niveau = 60;
                        else
                            niveau = 50;

                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNiveauBon(rapport.Id, niveau, competition.Id));
                    }
                    else if (rapport.NiveauJoueur >= niveauMoyen.Min_star)
                    {
                        // Star scores: with Min_star 15 and Max_star 17, a level of 18.5 gives 100
                        // and 17.5 gives 90. A level of 16.5, past the midpoint 16, gives 80, and
                        // 15.5 stays at 70.
                        byte niveau = 70;
                        if (rapport.NiveauJoueur > niveauMoyen.Max_star + 1)
                            niveau = 100;
                        else if (rapport.NiveauJoueur > niveauMoyen.Max_star)
                            niveau = 90;
                        else if (rapport.NiveauJoueur > niveauMoyen.Min_star + (niveauMoyen.Max_star - niveauMoyen.Min_star) / 2)
                            niveau = 80;

                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNiveauStar(rapport.Id, niveau, competition.Id));
                    }

                    // The tests use the raw Attribut_regularite while the scores use
                    // RegulariteMatch. An irregular player scores RegulariteMatch times 9, so 4
                    // gives 36. The regular item needs the attribute above Max_star + 2, and its
                    // score maps RegulariteMatch 16 to 20 onto 70 to 90, anything else to 60.
                    if (joueur.Attributs.Attribut_regularite <= 5)
                    {
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingIrregulier(rapport.Id, Convert.ToByte(joueur.Attributs.RegulariteMatch * 9)));
                    }
                    else if (joueur.Attributs.Attribut_regularite > niveauMoyen.Max_star + 2)
                    {
                        byte tmpRegulariteMatch = 60;

                        switch (joueur.Attributs.RegulariteMatch)
                        {
                            case 20:
                                tmpRegulariteMatch = 90;
                                break;
                            case 19:
                                tmpRegulariteMatch = 85;
                                break;
                            case 18:
                                tmpRegulariteMatch = 80;
                                break;
                            case 17:
                                tmpRegulariteMatch = 75;
                                break;
                            case 16:
                                tmpRegulariteMatch = 70;
                                break;
                            default:
                                tmpRegulariteMatch = 60;
                                break;
                        }

                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingRegulier(rapport.Id, tmpRegulariteMatch));
                    }


                    #endregion

                    #region Postes

                    // Counts positions with an aptitude of 80 or more. Zero or one gives the
                    // single-position item. Otherwise the score is 50 plus 10 per position, so
                    // three positions give 80.
                    int nbPostes = joueur.Aptitudes.Poste.Where(u => u >= 80).Count();
                    if (nbPostes <= 1)
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingUnSeulPoste(rapport.Id, 20));
                    else
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPeutJouerPlusieursPostes(rapport.Id, Convert.ToByte(50 + (nbPostes * 10))));

                    #endregion

                    #region Blessure 
                    // Uses the true injury frequency, not the noisy rapport.FrequenceBlessure.
                    // Frequency 3 gives 70+15 = 85, frequency 18 gives 10+2*5 = 20, and values 6
                    // to 14 add nothing.
                    if (joueur.Attributs.FrequenceBlessureMatch <= 5)
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPeuDeBlessures(rapport.Id, Convert.ToByte(70 + (joueur.Attributs.FrequenceBlessureMatch * 5))));
                    else if (joueur.Attributs.FrequenceBlessureMatch >= 15)
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBeaucoupDeBlessures(rapport.Id, Convert.ToByte(10 + ((20 - joueur.Attributs.FrequenceBlessureMatch) * 5))));
                    #endregion

                    #region Expérience match
                    // The first matching rule wins. Five or less marks an inexperienced player.
                    // Next come the age-adjusted tiers: 10 or more by age 20, 13 by 22, 15 by 24.
                    // Last comes 17 or more at any age.
                    int exp = Convert.ToInt32(joueur.Attributs.ExperienceMatch);
                    if (exp <= 5)
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingInexperimente(rapport.Id, 30));
                    else if (exp >= 10 && joueur.EtatCivil.Age <= 20)
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingExperienceAge(rapport.Id, 80));
                    else if (exp >= 13 && joueur.EtatCivil.Age <= 22)
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingExperienceAge(rapport.Id, 80));
                    else if (exp >= 15 && joueur.EtatCivil.Age <= 24)
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingExperienceAge(rapport.Id, 80));
                    else if (exp >= 17)
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingExperience(rapport.Id, 80));
                    #endregion

                    #region Collectif
                    int collectif = Convert.ToInt32(joueur.Attributs.CollectifMatch);
                    // A score of 17 or more counts as collective. For main position 1 the
                    // non-collective threshold is 7, scored 30; for every other position it is 3,
                    // scored 40.
                    if (collectif >= 17)
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingCollectif(rapport.Id, 70));
                    else if (collectif <= 7 && aptPrinc == 1)
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNonCollectif(rapport.Id, 30));
                    else if (collectif <= 3)
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNonCollectif(rapport.Id, 40));
                    #endregion

                    #region Taille

                    // Sets how many height units above or below the position average count as tall
                    // or short. It also flags codes 4 and 5 for the defence attribute choice made
                    // further down.
                    switch (aptPrinc)
                    {
                        // arriere
                        case 1:
                            taillePourCM = 5;
                            break;
                        // ailier
                        case 2:
                            taillePourCM = 5;
                            break;
                        // ailier fort
                        case 3:
                            taillePourCM = 4;
                            break;
                        // pivot
                        case 4:
                            taillePourCM = 3;
                            eviterPivotShort = true;
                            break;
                        // meneur
                        case 5:
                            taillePourCM = 3;
                            eviterPivotShort = true;
                            break;
                    }

                    // grand pour son poste
                    if ((joueur.EtatCivil.Taille - moyenneTaillePoste) >= taillePourCM)
                    {
                        // Example: height 210 against a position average of 203 with threshold 3
                        // gives 70 + 7*5 = 105, which is capped to 100.
                        double fonction = 70 + (joueur.EtatCivil.Taille - moyenneTaillePoste) * 5;
                        if (fonction >= 100)
                            fonction = 100;
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingGrand(rapport.Id, Convert.ToByte(fonction), competition.Id));
                    }
                    // petit pour son poste
                    else if ((moyenneTaillePoste - joueur.EtatCivil.Taille) >= taillePourCM)
                    {
                        // Example: height 188 against an average of 195 gives 45 - 7*5 = 10.
                        // Larger gaps floor at 0.
                        double fonction = 45 - (moyenneTaillePoste - joueur.EtatCivil.Taille) * 5;
                        if (fonction <= 0)
                            fonction = 0;
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPetit(rapport.Id, Convert.ToByte(fonction), competition.Id));
                    }

                    #endregion

                    #region Ami avec le coach ou ses collègues

                    LibMETIER.Humains.Affinites.Affinite affiniteCoach = null;
                    LibMETIER.Humains.Affinites.Affinite affiniteCoach2 = joueur.EtatDuJoueur.EstCeQueLeJoueurApprecieCeCoach(Partie_Memoire.Coach_id);

                    affiniteCoach = affiniteCoach2;
                    // An affinity of 50 or more toward the active coach adds an item scored with
                    // that affinity value. A null affinity adds nothing.
                    if (affiniteCoach2 != null && affiniteCoach.ValeurAffinite >= 50)
                    {
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingAmiAvecCoach(rapport.Id, affiniteCoach.ValeurAffinite));
                    }

                    // Teammate friendships count affinities of type 1 with a value of 50 or more
                    // toward someone in the active club's ListeJoueurs. Each one adds its own
                    // item.
                    List<LibMETIER.Humains.Affinites.Affinite> affinites = joueur.EtatDuJoueur.ListeDAffinites.Where(u => u.TypePersonneAimee == 1 && u.ValeurAffinite >= 50 && equipe.ListeJoueurs.Contains(u.IdPersonneAimee)).ToList();
                    for (int i = 0; i < affinites.Count; i++)
                    {
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingAmiAvec(rapport.Id, affinites[i].ValeurAffinite, affinites[i].IdPersonneAimee));
                    }

                    #endregion

                    #region Potentiel

                    // on fait un rapport de potentiel seulement si le joueur a - de 30ans
                    if (joueur.EtatCivil.Age < 30)
                    {
                        // Uses the noisy Potentiel from the first stage. 17 or more is a very high
                        // potential, 14 to 16 a good one, and anything lower adds nothing.
                        if (rapport.Potentiel >= 17)
                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTresGrosPotentiel(rapport.Id, 100));
                        else if (rapport.Potentiel >= 14)
                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBonPotentiel(rapport.Id, 80));
                    }

                    #endregion

                    #region regression joueurss

                    if (joueur.EtatCivil.Age >= 30)
                    {
                        // Age 30 gives 40, and each further year takes 7 off. Age 33 gives 19, and
                        // age 36 would give -2, which is floored to 0.
                        int bonus = 40 - ((joueur.EtatCivil.Age - 30) * 7);
                        if (bonus < 0)
                            bonus = 0;
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingRegressionAVenir(rapport.Id, Convert.ToByte(bonus)));
                    }

                    #endregion

                    #region Max Potentiel

                    // on fait un rapport de potentiel seulement si le joueur a - de 30ans
                    double max = LibSVC.Entrainements.Entrainement_SVC.RechercherLeNiveauMaxEstimeDuJoueur(joueur, rapport);
                    // The estimated ceiling comes from Entrainement_SVC and is computed with this
                    // report. The item is added for players under 30 when the ceiling is less than
                    // 0.8 above the noisy level. A gap below -1 scores 10, a gap below 0 scores
                    // 20, and anything else scores 30.
                    if (max - rapport.NiveauJoueur < 0.8 && joueur.EtatCivil.Age < 30)
                    {
                        byte bonus = 30;
                        double tmpmax = max - rapport.NiveauJoueur;

                        if (tmpmax < -1)
                            bonus = 10;
                        else if (tmpmax < 0)
                            bonus = 20;
                        else
                            bonus = 30;

                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingMaxPotentiel(rapport.Id, bonus));
                    }

                    #endregion

                    #region Progression récente

                    // on recupere toutes les moyennes enregistrées sur les 5 derniers mois
                    List<LibMETIER.Joueurs.ProgressionJoueur> progression = LibSVC.Joueurs.Progression_Joueur_SVC.RechercherLaProgressionDUnJoueur(joueur.EtatCivil.IdJoueur).Where(u => u.TypeCaracteristique == 255 && (Partie_Memoire.DateActuelle - u.Date) < TimeSpan.FromDays(155)).OrderByDescending(u => u.Date).ToList();
                    if (progression.Count > 0)
                    {
                        // The list is sorted newest first, so the last element is the oldest
                        // average of type 255 within 155 days. The comparison therefore spans the
                        // whole window. Example: a current average of 12.6 against 12.0 is a gain
                        // of 0.6, scored 85.
                        double dernierMois = progression[progression.Count - 1].Valeur;

                        if (joueur.EtatCivil.Moyenne - dernierMois >= 0.3)
                        {
                            byte bonus = 75;
                            if (joueur.EtatCivil.Moyenne - dernierMois >= 1)
                                bonus = 100;
                            else if (joueur.EtatCivil.Moyenne - dernierMois >= 0.5)
                                bonus = 85;

                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingAProgresseRecemment(rapport.Id, bonus));
                        }
                        else if (dernierMois - joueur.EtatCivil.Moyenne >= 0.15)
                        {
                            // Drops of 0.15 up to 0.3 score 30, 0.3 up to 0.5 score 20, 0.5 up to
                            // 1 score 10, and 1 or more score 0. Example: 13.0 falling to 12.6 is
                            // a drop of 0.4, scored 20.
                            byte malus = 30;
                            if (dernierMois - joueur.EtatCivil.Moyenne >= 1)
                                malus = 0;
                            else if (dernierMois - joueur.EtatCivil.Moyenne >= 0.5)
                                malus = 10;
                            else if (dernierMois - joueur.EtatCivil.Moyenne >= 0.3)
                                malus = 20;

                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingARegresseDernierement(rapport.Id, malus));

                        }
                    }

                    #endregion

                    #region Language probleme
                    // Only languages learned to 70 or more count. The item is added when the
                    // player has none, or when no roster member speaks any of them at 70 or more.
                    List<LibMETIER.Geographie.LangueDeLHumain> _languesParlees = joueur.EtatCivil.LanguesParlees.Where(u => u.Apprentissage >= 70).ToList();
                    if (_languesParlees.Count == 0 || joueursEquipe.Where(u => u.EtatCivil.LanguesParlees.Where(v => v.Apprentissage >= 70 && _languesParlees.Where(w => w.IdLangue == v.IdLangue).Count() > 0).Count() > 0).Count() == 0)
                    {
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingLanguage(rapport.Id, 20));
                    }

                    #endregion

                    #region Interet recrutement

                    // Simulates a contract offer from the active club. Refusal reasons are checked
                    // in priority: no chance in a competition first, then few chances. Only
                    // without either does the interest level yield an item: 7 or less means not
                    // interested, and 85 or more means interested, scored with that value. A null
                    // simulation adds nothing.
                    LibSVC.Contrats.ContratChoix.ContratChoix simulation = Contrats.Contrats_SVC.SimulerLEnvoiDUnContrat(joueur, equipe);
                    if (simulation != null)
                    {
                        // le joueur ne jouera pas dans cette équipe en C1 
                        LibMETIER.Contrats.RaisonsRefus.RaisonRefus refus = simulation.RaisonsDuRefus.Where(u => u is LibMETIER.Contrats.RaisonsRefus.RefusDeJouerDansCetteCompetitionAucuneChance).FirstOrDefault();
                        if (refus != null)
                        {
                            LibMETIER.Contrats.RaisonsRefus.RefusDeJouerDansCetteCompetitionAucuneChance tmp = (LibMETIER.Contrats.RaisonsRefus.RefusDeJouerDansCetteCompetitionAucuneChance)refus;
                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNeJoueraPasEnC1(rapport.Id, 0, tmp.IdCompetition));
                        }
                        else if ((refus = simulation.RaisonsDuRefus.Where(u => u is LibMETIER.Contrats.RaisonsRefus.RefusDeJouerDansCetteCompetitionPeuDeChances).FirstOrDefault()) != null)
                        {
                            LibMETIER.Contrats.RaisonsRefus.RefusDeJouerDansCetteCompetitionPeuDeChances tmp = (LibMETIER.Contrats.RaisonsRefus.RefusDeJouerDansCetteCompetitionPeuDeChances)refus;
                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPeuDeChancesDeJouerEnC1(rapport.Id, 0, tmp.IdCompetition));
                        }
                        else
                        {
                            // est ce que le joueur est interessé par la signature de l'équipe ?
                            if (simulation.InteretPourEquipe <= 7)
                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPasInteresseParNotreEquipe(rapport.Id, 0));
                            else if (simulation.InteretPourEquipe >= 85)
                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingInteresseParNotreEquipe(rapport.Id, Convert.ToByte(simulation.InteretPourEquipe)));
                        }

                    }

                    #endregion

                    #region Ville aimée
                    // Skipped when the club has no city. When exactly one appreciated city matches
                    // the club's city, the score is 75. Otherwise the nearest appreciated city
                    // within 80 of the club's city, in the units
                    // RechercherLaDistanceEntreDeuxVilles returns, gives the nearby-city item.
                    if (equipe.IdVille > 0)
                    {
                        List<LibMETIER.Geographie.Ville> villesApprecieesDuJoueur = LibSVC.Joueurs.Joueurs_SVC.RechercherLesVillesApprecieesParLeJoueur(joueur);

                        if (villesApprecieesDuJoueur.Count > 0)
                        {
                            if (villesApprecieesDuJoueur.Where(u => u.Id == equipe.IdVille).Count() == 1)
                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingVille(rapport.Id, 75, equipe.IdVille));
                            else
                            {
                                LibMETIER.Geographie.Ville villeEquipe = LibSVC.Geographie.Villes_SVC.RechercherVilleParId(equipe.IdVille);
                                var listVillePlusProchesDuJoueur = villesApprecieesDuJoueur.Select(u => new { VilleObjet = u, Distance = LibSVC.Geographie.Villes_SVC.RechercherLaDistanceEntreDeuxVilles(u, villeEquipe) }).OrderBy(u => u.Distance).ToList();

                                if (listVillePlusProchesDuJoueur.Count > 0 && listVillePlusProchesDuJoueur[0].Distance <= 80)
                                {
                                    rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingVilleProche(rapport.Id, 75, listVillePlusProchesDuJoueur[0].VilleObjet.Id));
                                }
                            }

                        }

                    }
                    #endregion

                    #region Lancer Franc

                    // The threshold is tested on Attribut_lancer_franc but the score uses LFMatch.
                    // Example: LFMatch 18 gives 65 + 2*5 = 75. At the low end, LFMatch 3 gives 15,
                    // with a cap of 25.
                    if (joueur.Attributs.Attribut_lancer_franc >= 16)
                    {
                        int bonus = 65 + ((joueur.Attributs.LFMatch - 16) * 5);

                        if (bonus > 100)
                            bonus = 100;

                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingFortAuxLfs(rapport.Id, Convert.ToByte(bonus), 0));
                    }
                    else if (joueur.Attributs.Attribut_lancer_franc <= 5)
                    {
                        int bonus = joueur.Attributs.LFMatch * 5;

                        if (bonus > 25)
                            bonus = 25;

                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingFaibleAuxLFs(rapport.Id, Convert.ToByte(bonus), 0));
                    }
                    else if (nbJoueursCompetition > 70)
                    {
                        // The league comparison runs only with more than 70 players in the
                        // competition, using the average stored under attribute id 8. Example: an
                        // average of 11 with attribute and LFMatch both 14 gives 50 + 3*5 = 65,
                        // capped at 85. The weak side floors at 20.
                        double LF_moyen_liguecompet = moyennesCompetition.Where(u => u.Item1 == 8).FirstOrDefault().Item2;

                        if (joueur.Attributs.Attribut_lancer_franc >= LF_moyen_liguecompet + 2)
                        {
                            double bonus = 50 + ((joueur.Attributs.LFMatch - LF_moyen_liguecompet) * 5);

                            if (bonus > 85)
                                bonus = 85;

                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingFortAuxLfs(rapport.Id, Convert.ToByte(bonus), competition.Id));
                        }
                        else if (joueur.Attributs.Attribut_lancer_franc <= LF_moyen_liguecompet - 2)
                        {
                            double malus = 45 - ((LF_moyen_liguecompet - joueur.Attributs.LFMatch) * 5);
                            if (malus < 20)
                                malus = 20;

                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingFaibleAuxLFs(rapport.Id, Convert.ToByte(malus), competition.Id));
                        }
                    }


                    #endregion

                    #region Defensif
                    // Positions flagged eviterPivotShort read attribute 1 and all others read
                    // attribute 2. The same id selects the matching position average below.
                    double tmpDefense = joueur.Attributs.GetAttribut(eviterPivotShort ? (byte)1 : (byte)2);
                    if (tmpDefense >= 17)
                    {
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBonDefenseur(rapport.Id, 90, 0));
                    }
                    else if (tmpDefense <= 3)
                    {
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingMauvaisDefenseur(rapport.Id, 10, 0));
                    }
                    else
                    {
                        if (nbJoueursPoste >= 20)
                        {
                            #region def ext
                            // With at least 20 players at the position, defence is compared with
                            // the position average. Example: defence 14 against 11 gives 60 + 3*5
                            // = 75, while defence 8 against 11 gives 45 - 15 = 30.
                            double moyenne_liguecompet_def_ext = moyennesPoste.Where(u => u.Item1 == 1).FirstOrDefault().Item2;
                            double moyenne_liguecompet_def_int = moyennesPoste.Where(u => u.Item1 == 2).FirstOrDefault().Item2;
                            double moyenne_liguecompet_def = eviterPivotShort ? moyenne_liguecompet_def_ext : moyenne_liguecompet_def_int;

                            if (tmpDefense >= moyenne_liguecompet_def + 2)
                            {
                                double bonus = 60 + ((tmpDefense - moyenne_liguecompet_def) * 5);
                                if (bonus > 85)
                                    bonus = 85;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBonDefenseur(rapport.Id, Convert.ToByte(bonus), competition.Id));
                            }
                            else if (tmpDefense <= moyenne_liguecompet_def - 2)
                            {
                                double malus = 45 - ((moyenne_liguecompet_def - tmpDefense) * 5);
                                if (malus < 20)
                                    malus = 20;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingMauvaisDefenseur(rapport.Id, Convert.ToByte(malus), competition.Id));
                            }
                            #endregion
                        }
                        else
                        {
                            // With fewer than 20 position players, the comparison falls back to
                            // the league's good-player band: Max_bon + 2 for the strong side and
                            // Min_bon - 2 for the weak side.
                            if (tmpDefense >= niveauMoyen.Max_bon + 2)
                            {
                                double bonus = 60 + ((tmpDefense - niveauMoyen.Max_bon) * 5);
                                if (bonus > 85)
                                    bonus = 85;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBonDefenseur(rapport.Id, Convert.ToByte(bonus), competition.Id));
                            }
                            else if (tmpDefense <= niveauMoyen.Min_bon - 2)
                            {
                                double malus = 45 - ((niveauMoyen.Min_bon - tmpDefense) * 5);
                                if (malus < 20)
                                    malus = 20;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingMauvaisDefenseur(rapport.Id, Convert.ToByte(malus), competition.Id));
                            }
                        }
                    }

                    #endregion

                    #region Def interieur et exterieur
                    // Both match defences at 15 or more give the fixed-threshold item. Otherwise,
                    // both at Max_bon + 2 or more give the league-relative one.
                    if (joueur.Attributs.DefenseExtMatch >= 15 && joueur.Attributs.DefenseIntMatch >= 15)
                    {
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingDefenseurInterieurEtExterieur(rapport.Id, 85, 0));
                    }
                    else if (joueur.Attributs.DefenseIntMatch >= niveauMoyen.Max_bon + 2 && joueur.Attributs.DefenseExtMatch >= niveauMoyen.Max_bon + 2)
                    {
                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingDefenseurInterieurEtExterieur(rapport.Id, 85, competition.Id));
                    }

                    #endregion

                    #region Endurance
                    // The score falls as endurance rises: 14 gives 50 + 6*5 = 80, and 20 gives 50.
                    // On the low side, 5 gives 40 and 2 gives 25.
                    if (joueur.Attributs.EnduranceMatch >= 14)
                    {
                        int bonus = 50 + ((20 - joueur.Attributs.EnduranceMatch) * 5);

                        if (bonus > 100)
                            bonus = 100;

                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTresEndurant(rapport.Id, Convert.ToByte(bonus)));
                    }
                    else if (joueur.Attributs.EnduranceMatch <= 5)
                    {
                        int malus = 40 - ((5 - joueur.Attributs.EnduranceMatch) * 5);

                        if (malus < 0)
                            malus = 0;

                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPeuEndurant(rapport.Id, Convert.ToByte(malus)));
                    }
                    #endregion

                    #region tir a 2 points
                    bool estDejaEvalue = false;
                    // Interior block for players with 80 or more interior or pivot aptitude.
                    // Averages come from positions 4 and 5, and nbInterieurs gates the relative
                    // checks: 35 for shooting and 40 for rebounding. Setting estDejaEvalue at the
                    // end stops the perimeter block from rating rebounding again.
                    if (joueur.Aptitudes.Aptitude_interieur >= 80 || joueur.Aptitudes.Aptitude_pivot >= 80)
                    {
                        double moyenneInterieurs = 0;
                        int nbInterieurs = 0;
                        List<LibMETIER.Joueurs.TupleAverageAttribute> liste_attributs_2_points = LibDAO.Joueurs.Joueurs_DAO.RechercherLaMoyenneDesJoueurs(new List<byte>() { 4, 5 }, competition.Id, ref moyenneInterieurs, ref nbInterieurs);

                        // il joue son poste de pivot ou d'ailier fort
                        if (joueur.Attributs.TirInterieurMatch >= 16)
                        {
                            // Example: TirInterieurMatch 18 gives 65 + 2*5 = 75. On the low side,
                            // 3 gives 15.
                            int note = 65 + ((joueur.Attributs.TirInterieurMatch - 16) * 5);

                            if (note > 100)
                                note = 100;

                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirInterieurFiable(rapport.Id, Convert.ToByte(note), 0));
                        }
                        else if (joueur.Attributs.TirInterieurMatch <= 4)
                        {
                            int note = 0 + (joueur.Attributs.TirInterieurMatch * 5);

                            if (note > 25)
                                note = 25;

                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirInterieurNonFiable(rapport.Id, Convert.ToByte(note), 0));
                        }
                        else if (nbInterieurs >= 35)
                        {
                            // Compares against the interior average stored under attribute id 12.
                            // The strong side is capped at 85 and the weak side floors at 20.
                            double tirInterieurMoyen = liste_attributs_2_points.Where(u => u.Item1 == 12).FirstOrDefault().Item2;
                            if (joueur.Attributs.TirInterieurMatch >= tirInterieurMoyen + 2)
                            {
                                double bonus = 65 + ((joueur.Attributs.TirInterieurMatch - tirInterieurMoyen) * 5);
                                if (bonus > 85)
                                    bonus = 85;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirInterieurFiable(rapport.Id, Convert.ToByte(bonus), competition.Id));
                            }
                            else if (joueur.Attributs.TirInterieurMatch <= tirInterieurMoyen - 2)
                            {
                                double malus = 45 - ((tirInterieurMoyen - joueur.Attributs.TirInterieurMatch) * 5);
                                if (malus < 20)
                                    malus = 20;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirInterieurNonFiable(rapport.Id, Convert.ToByte(malus), competition.Id));
                            }
                        }

                        double rebondDef = liste_attributs_2_points.Where(u => u.Item1 == 5).FirstOrDefault().Item2;
                        double rebondOff = liste_attributs_2_points.Where(u => u.Item1 == 4).FirstOrDefault().Item2;

                        // Rebounding blends the defensive and offensive values with weights 1 and
                        // 0.5, then divides by 1.5. The league figure uses the averages stored
                        // under ids 5 and 4. Example: defensive 15 and offensive 12 give (15 +
                        // 6)/1.5 = 14. That sits between the fixed thresholds 4 and 16, so it goes
                        // to the league comparison.
                        double rebondDefOffFiltre = (rebondDef + (rebondOff * 0.5)) / 1.5;
                        double rebondDefOffJoueurFiltre = (joueur.Attributs.Attribut_rebond_def + (joueur.Attributs.Attribut_rebond_off * 0.5)) / 1.5;

                        if (rebondDefOffJoueurFiltre >= 16)
                        {
                            double tmpbonus = 65 + (rebondDefOffJoueurFiltre - 16) * 5;
                            if (tmpbonus > 100)
                                tmpbonus = 100;

                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBonRebondeur(rapport.Id, Convert.ToByte(tmpbonus), 0));
                        }
                        else if (rebondDefOffJoueurFiltre <= 4)
                        {
                            double tmpmalus = 0 + rebondDefOffJoueurFiltre * 5;
                            if (tmpmalus > 25)
                                tmpmalus = 25;

                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingMauvaisRebondeur(rapport.Id, Convert.ToByte(tmpmalus), 0));
                        }
                        else if (nbInterieurs >= 40)
                        {
                            if (rebondDefOffJoueurFiltre >= rebondDefOffFiltre + 2)
                            {
                                double tmpbonus = 65 + (rebondDefOffJoueurFiltre - rebondDefOffFiltre) * 5;
                                if (tmpbonus > 85)
                                    tmpbonus = 85;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBonRebondeur(rapport.Id, Convert.ToByte(tmpbonus), competition.Id));
                            }
                            else if (rebondDefOffJoueurFiltre <= rebondDefOffFiltre - 2)
                            {
                                double tmpmalus = 45 - (rebondDefOffFiltre - rebondDefOffJoueurFiltre) * 5;
                                if (tmpmalus < 20)
                                    tmpmalus = 20;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingMauvaisRebondeur(rapport.Id, Convert.ToByte(tmpmalus), competition.Id));
                            }
                        }

                        estDejaEvalue = true;
                    }
                    #endregion

                    #region Tir Joueur
                    // Perimeter block for players with 80 or more aptitude as meneur, arriere or
                    // ailier. Penetration of 16 or more scores 65 plus 5 per point above 16.
                    // Penetration of 4 or less scores 5 per point, capped at 25. f is the position
                    // average for attribute id 11.
                    if (joueur.Aptitudes.Aptitude_meneur >= 80 || joueur.Aptitudes.Aptitude_arriere >= 80 || joueur.Aptitudes.Aptitude_ailier >= 80)
                    {
                        int indexCompet = 0;

                        double f = moyennesPoste.Where(u => u.Item1 == 11).FirstOrDefault().Item2;

                        if (joueur.Attributs.Attribut_penetration >= 16)
                        {
                            double bonus = 65 + (joueur.Attributs.Attribut_penetration - 16) * 5;
                            if (bonus > 100)
                                bonus = 100;

                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingDriveFiable(rapport.Id, Convert.ToByte(bonus), 0));
                            estDejaEvalue = true;
                        }
                        else if (joueur.Attributs.Attribut_penetration <= 4)
                        {
                            double malus = 0 + joueur.Attributs.Attribut_penetration * 5;
                            if (malus > 25)
                                malus = 25;

                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPenetrationNonFiable(rapport.Id, Convert.ToByte(malus), 0));
                            estDejaEvalue = true;
                        }
                        else if (indexCompet >= 60)
                        {
                            if (joueur.Attributs.Attribut_penetration >= f + 2)
                            {
                                double bonus = 65 + (joueur.Attributs.Attribut_penetration - f) * 5;
                                if (bonus > 85)
                                    bonus = 85;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingDriveFiable(rapport.Id, Convert.ToByte(bonus), competition.Id));
                                estDejaEvalue = true;
                            }
                            else if (joueur.Attributs.Attribut_penetration <= f - 2)
                            {
                                double malus = 45 - ((f - joueur.Attributs.Attribut_penetration) * 5);
                                if (malus < 20)
                                    malus = 20;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPenetrationNonFiable(rapport.Id, Convert.ToByte(malus), competition.Id));
                                estDejaEvalue = true;
                            }
                        }

                        // si rien n'a encore été évalué, on regarde le rebond
                        if (!estDejaEvalue)
                        {
                            // Rebounding is rated here only when nothing was rated earlier,
                            // whether by the interior block or by the penetration checks, and only
                            // against the fixed thresholds 16 and 4.
                            double rebondDefOffJoueurFiltre = (joueur.Attributs.Attribut_rebond_def + (joueur.Attributs.Attribut_rebond_off * 0.5)) / 1.5;
                            if (rebondDefOffJoueurFiltre >= 16)
                            {
                                double tmpbonus = 65 + (rebondDefOffJoueurFiltre - 16) * 5;
                                if (tmpbonus > 100)
                                    tmpbonus = 100;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBonRebondeur(rapport.Id, Convert.ToByte(tmpbonus), 0));
                            }
                            else if (rebondDefOffJoueurFiltre <= 4)
                            {
                                double tmpmalus = 0 + rebondDefOffJoueurFiltre * 5;
                                if (tmpmalus > 25)
                                    tmpmalus = 25;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingMauvaisRebondeur(rapport.Id, Convert.ToByte(tmpmalus), 0));
                            }
                        }
                    }
                    #endregion

                    #region tir joueur
                    // Averages the three-point and two-point attributes. If both attributes are
                    // integers, the division truncates before the value is stored in the double.
                    double bonus2 = (joueur.Attributs.Attribut_3_points + joueur.Attributs.Attribut_2_points) / 2;

                    if (joueur.Attributs.Attribut_3_points >= 16 && joueur.Attributs.Attribut_2_points >= 16)
                    {
                        // Example: attributes 18 and 16 give bonus2 = 17, scored 65 + 5 = 70.
                        double bonusFinal = 65 + ((bonus2 - 16) * 5);
                        if (bonusFinal > 100)
                            bonusFinal = 100;

                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingShootFiable(rapport.Id, Convert.ToByte(bonusFinal), 0));
                    }
                    else if (joueur.Attributs.Attribut_3_points <= 5 && joueur.Attributs.Attribut_2_points <= 5)
                    {
                        double malusFinal = 0 + bonus2 * 5;
                        if (malusFinal > 25)
                            malusFinal = 25;

                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirNonFiable(rapport.Id, Convert.ToByte(malusFinal), 0));
                    }
                    else
                    {
                        // Position averages for attribute ids 6 and 7. The combined checks compare
                        // Attribut_3_points with the id 6 average and Attribut_2_points with the
                        // id 7 average, and they need 20 or more position players.
                        double t2ptscompet = moyennesPoste.Where(u => u.Item1 == 6).FirstOrDefault().Item2;
                        double t3ptscompet = moyennesPoste.Where(u => u.Item1 == 7).FirstOrDefault().Item2;
                        double moyenneCompet = (t2ptscompet + t3ptscompet) / 2;

                        if (nbJoueursPoste >= 20 && joueur.Attributs.Attribut_3_points >= t2ptscompet && joueur.Attributs.Attribut_2_points >= t3ptscompet && bonus2 >= moyenneCompet + 2)
                        {
                            double tmpbonus = 65 + (bonus2 - moyenneCompet) * 5;
                            if (tmpbonus > 85)
                                tmpbonus = 85;

                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingShootFiable(rapport.Id, Convert.ToByte(tmpbonus), competition.Id));
                        }
                        else if (nbJoueursPoste >= 20 && joueur.Attributs.Attribut_3_points <= t2ptscompet && joueur.Attributs.Attribut_2_points <= t3ptscompet && bonus2 <= moyenneCompet - 2)
                        {
                            double tmpmalus = 45 - ((moyenneCompet - bonus2) * 5);
                            if (tmpmalus < 20)
                                tmpmalus = 20;

                            rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirNonFiable(rapport.Id, Convert.ToByte(tmpmalus), competition.Id));
                        }
                        else
                        {
                            // Without a combined verdict, the two shots are rated separately. The
                            // low scores use bonus2, and the league comparisons here need 60 or
                            // more position players.
                            if (joueur.Attributs.Attribut_3_points >= 16)
                            {
                                double bonus = 65 + ((joueur.Attributs.Attribut_3_points - 16) * 5);
                                if (bonus > 100)
                                    bonus = 100;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingShoot3PtsFiable(rapport.Id, Convert.ToByte(bonus), 0));
                            }
                            else if (joueur.Attributs.Attribut_3_points <= 4)
                            {
                                double bonus = 0 + bonus2 * 5;
                                if (bonus > 25)
                                    bonus = 25;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirA3PtsNonFiable(rapport.Id, Convert.ToByte(bonus), 0));
                            }
                            else if (nbJoueursPoste >= 60)
                            {
                                if (joueur.Attributs.Attribut_3_points >= t2ptscompet + 2)
                                {
                                    double bonus = 65 + ((joueur.Attributs.Attribut_3_points - t2ptscompet) * 5);
                                    if (bonus > 85)
                                        bonus = 85;

                                    rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingShoot3PtsFiable(rapport.Id, Convert.ToByte(bonus), competition.Id));
                                }
                                else if (joueur.Attributs.Attribut_3_points <= t2ptscompet - 2)
                                {
                                    double malus = 45 - ((t2ptscompet - joueur.Attributs.Attribut_3_points) * 5);
                                    if (malus < 20)
                                        malus = 20;

                                    rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirA3PtsNonFiable(rapport.Id, Convert.ToByte(malus), competition.Id));
                                }
                            }

                            if (joueur.Attributs.Attribut_2_points >= 16)
                            {
                                double bonus = 65 + ((joueur.Attributs.Attribut_2_points - 16) * 5);
                                if (bonus > 100)
                                    bonus = 100;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingShootMiDistanceFiable(rapport.Id, Convert.ToByte(bonus), 0));
                            }
                            else if (joueur.Attributs.Attribut_2_points <= 4)
                            {
                                double bonus = 0 + bonus2 * 5;
                                if (bonus > 25)
                                    bonus = 25;

                                rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirMiDistanceNonFiable(rapport.Id, Convert.ToByte(bonus), 0));
                            }
                            else if (nbJoueursPoste >= 60)
                            {
                                if (joueur.Attributs.Attribut_2_points >= t3ptscompet + 2)
                                {
                                    double bonus = 65 + ((joueur.Attributs.Attribut_2_points - t3ptscompet) * 5);
                                    if (bonus > 85)
                                        bonus = 85;

                                    rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingShootMiDistanceFiable(rapport.Id, Convert.ToByte(bonus), competition.Id));
                                }
                                else if (joueur.Attributs.Attribut_2_points <= t3ptscompet - 2)
                                {
                                    double malus = 45 - ((t3ptscompet - joueur.Attributs.Attribut_2_points) * 5);
                                    if (malus < 20)
                                        malus = 20;

                                    rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirMiDistanceNonFiable(rapport.Id, Convert.ToByte(malus), competition.Id));
                                }
                            }
                        }
                    }
                    #endregion

                    #region mental

                    #region patience
                    // Mental items read the noisy report notes from the first stage, not the
                    // player's true values. A patience note of 4 or less scores 5 per point, so 3
                    // gives 15.
                    if (rapport.MentalPatience <= 4)
                    {
                        double malus = rapport.MentalPatience * 5;
                        if (malus > 25)
                            malus = 25;

                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNonPatient(rapport.Id, Convert.ToByte(malus), 0));
                    }
                    #endregion

                    #region sociabilité
                    // Sociability of 16 or more scores 65 plus 5 per point above 16. Sociability
                    // of 4 or less scores 5 per point, capped at 25.
                    if (rapport.MentalSociabilite >= 16)
                    {
                        double bonus = 65 + ((rapport.MentalSociabilite - 16) * 5);
                        if (bonus > 100)
                            bonus = 100;

                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingSociable(rapport.Id, Convert.ToByte(bonus)));
                    }
                    else if (rapport.MentalSociabilite <= 4)
                    {
                        double bonus = rapport.MentalSociabilite * 5;
                        if (bonus > 25)
                            bonus = 25;

                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNotSociable(rapport.Id, Convert.ToByte(bonus)));
                    }
                    #endregion

                    #region travailleur
                    // Only the high side of the work note produces an item.
                    if (rapport.MentalTravail >= 16)
                    {
                        double bonus = 65 + ((rapport.MentalTravail - 16) * 5);
                        if (bonus > 100)
                            bonus = 100;

                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTravailleur(rapport.Id, Convert.ToByte(bonus)));
                    }


                    #endregion

                    #region paresseux
                    // Counts roster members within 4 years of the player's age. A sociability note
                    // of 10 or less with fewer than 4 such teammates adds an item scored 5 per
                    // teammate, so 2 teammates give 10.
                    int nbAgeCompatibleDansEquipe = joueursEquipe.Where(u => Math.Abs(u.EtatCivil.Age - joueur.EtatCivil.Age) <= 4).Count();
                    if (rapport.MentalSociabilite <= 10 && nbAgeCompatibleDansEquipe < 4)
                    {
                        double malus = nbAgeCompatibleDansEquipe * 5;
                        if (malus > 25)
                            malus = 25;

                        rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingDifferenceAge(rapport.Id, Convert.ToByte(malus)));
                    }
                    #endregion
                    #endregion

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_SVC > " + MethodInfoHelper.GetCurrentMethod("DeterminerLesItemsDuRapport"));
            }
        }

        /// <summary>
        /// Handles one monthly report of a country mission. It reloads the operation and its scout,
        /// lets the DAO choose players matching the mission's criteria, builds an unpersisted
        /// report on each, stores them all in one batch and mails the result.
        /// </summary>
        public static void Nouveau_rapport_observation_pays(int idRecherche)
        {
            try
            {
                LibMETIER.Scouting.ScoutingPays recherche = LibDAO.Scouting.Scouting_DAO.RechercherUneOperationDeScoutingDansUnPays(idRecherche);

                // The scout is read as of the current date. The country's club competitions
                // (ChampionnatPays equal to the operation's country) and the championship of the
                // scout's team both go to the DAO, which returns the player ids.
                LibMETIER.Equipes.Staffs.Scout scout = LibDAO.Equipes.Staffs.Staff_DAO.RechercherScoutParId(recherche.ScoutId, Partie_Memoire.DateActuelle);
                List<LibMETIER.Competitions.Clubs.CompetitionClub> competitionsDuPays = Competitions.Clubs.CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false).Where(u => u.ChampionnatPays == recherche.PaysId).ToList();
                LibMETIER.Competitions.Clubs.CompetitionClub championnat = LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatFromIdDeLEquipe(scout.EquipeId);
                List<int> idJoueurs = LibDAO.Scouting.Scouting_DAO.RechercherListeJoueursScoutes(recherche, competitionsDuPays, scout, championnat, Partie_Memoire.DateActuelle);

                List<LibMETIER.Scouting.RapportScouting> listeRapports = new List<LibMETIER.Scouting.RapportScouting>();
                foreach (int j in idJoueurs)
                {
                    LibMETIER.Joueurs.Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(j);

                    // Each report is pre-filled with the country id and the count of earlier
                    // reports. FaireUnRapportCompletDuJoueur then keeps that Nb instead of
                    // querying it again.
                    LibMETIER.Scouting.RapportScouting tmpRapport = new LibMETIER.Scouting.RapportScouting();
                    tmpRapport.IdJoueur = j;
                    tmpRapport.IdScout = scout.IdScout;
                    tmpRapport.IdEquipe = joueur.EtatCivil.IdEquipe;
                    tmpRapport.IdPays = recherche.PaysId;
                    tmpRapport.DateRapport = Partie_Memoire.DateActuelle;
                    tmpRapport.Nb = LibDAO.Scouting.Scouting_DAO.RechercherLeNombreDeRapportsFaitsSurUnJoueur(joueur.EtatCivil.IdJoueur);
                    // Arguments: not automatic, this report, no persistence, errors kept, all
                    // notes released, not a national context. Persistence is deferred to the batch
                    // insert after the loop. The observation row inside
                    // FaireUnRapportCompletDuJoueur is still written for each player.
                    FaireUnRapportCompletDuJoueur(joueur, false, tmpRapport, false, false, true, false);
                    listeRapports.Add(tmpRapport);

                    // on flag le rapport sur le joueur
                    joueur.RapportSurLeJoueur = tmpRapport;
                }

                // on persiste les rapports
                LibDAO.Scouting.Scouting_DAO.InsererDesRapportsDobservations(listeRapports);


                // on envoi un mail pour notifier le scout de la fin de ce rapport               
                string expediteur = scout.NomComplet;

                // Message 131 is sent when at least one player was reported, and 132 when the
                // search found nobody. Both subjects replace #sc1 with the scout's full name.
                if (idJoueurs.Count > 0)
                {
                    string sujet = LibLOCA.Localisation.GetStringFromResources("MESSAGE_SUJET_131").Replace("#sc1", scout.NomComplet);
                    Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, 131, 0, scout.Id, recherche.Id, 0, 0, 0, 0, 0, 0);
                }
                else
                {
                    string sujet = LibLOCA.Localisation.GetStringFromResources("MESSAGE_SUJET_132").Replace("#sc1", scout.NomComplet);
                    Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, 132, 0, scout.Id, recherche.Id, 0, 0, 0, 0, 0, 0);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_SVC > " + MethodInfoHelper.GetCurrentMethod("Nouveau_rapport_observation_pays"));
            }
        }

        /// <summary>
        /// Ends a country mission: the scout returns home, the operation is closed, its remaining
        /// report events are cleared and a closing message is sent.
        /// </summary>
        public static void FinDePeriodeDeScoutSurUnpays(int idScout, int idOperation)
        {
            try
            {
                // The DAO return is applied by scout id before the in-memory scout is located, so
                // the stored state changes even when later steps fail.
                LibDAO.Equipes.Staffs.Staff_DAO.RetourPaysPourUnScout(idScout);

                // The scout is searched by Id among the three staff slots of the active team. If
                // none matches, scout stays null and the next assignment throws. The catch then
                // skips the update, the closing, the event cleanup and the mail.
                LibMETIER.Equipes.Staffs.Staff staff = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).StaffObjet;
                LibMETIER.Equipes.Staffs.Scout scout = null;
                if (staff.Scout1 != null && staff.Scout1.Id == idScout)
                {
                    scout = staff.Scout1;
                }
                else if (staff.Scout2 != null && staff.Scout2.Id == idScout)
                {
                    scout = staff.Scout2;
                }
                else if (staff.Scout3 != null && staff.Scout3.Id == idScout)
                {
                    scout = staff.Scout3;
                }

                // -1 is the same value TerminerLesTravauxDUnScout writes when a scout comes back.
                scout.IdPaysVisite = -1;
                Equipes.Staffs.Staff_SVC.UpdateScoutEquipe(scout);

                // on met à jour le rapport d'operation pour le dire que c'est fini
                TerminerUnRapportSurUnPays(idOperation);

                // on se débarasse des potentiels évenements de rapport
                Evenements.Evenement.supprimerEvenementsParArgId2EtFonction("nouveau_rapport_observation_pays", idOperation);


                #region envoi Email
                // Message 133 announces the end of the mission, with #sc1 in the subject replaced
                // by the scout's full name.
                string expediteur = scout.NomComplet;
                string sujet = LibLOCA.Localisation.GetStringFromResources("MESSAGE_SUJET_133").Replace("#sc1", scout.NomComplet);

                LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, 133, 0, idScout, idOperation, 0, 0, 0, 0, 0, 0);
                #endregion
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_SVC > " + MethodInfoHelper.GetCurrentMethod("FinDePeriodeDeScoutSurUnpays"));
            }
        }

        /// <summary>
        /// Closes an espoir report. It first sends message 13 carrying ide, then flags the matching
        /// DYN_rapport_espoir row as finished.
        /// </summary>
        public static void Rapport_Fin_espoir(SQLiteConnection connev, int ide)
        {
            try
            {
                string expediteur = LibLOCA.Localisation.GetStringFromResources("TITRE_SCOUT");
                string sujet = LibLOCA.Localisation.GetStringFromResources("ESPOIR_FIN_RAPPORT");

                LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, 13, ide, 0, 0, 0, 0, 0, 0, 0, 0);

                // The command runs on the connection the caller passes, with the id bound as a
                // parameter. The mail goes out before the update, so a failing update leaves the
                // message already sent.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_rapport_espoir SET fini=1 WHERE id_espoir=@id_espoir", connev))
                {
                    command.Parameters.AddWithValue("@id_espoir", ide);
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_SVC > " + MethodInfoHelper.GetCurrentMethod("Rapport_Fin_espoir"));
            }
        }

        /// <summary>
        /// supprimer tous les rapports d'un joueur
        /// </summary>
        public static void SupprimerLesRapportsDUnJoueur(int id_joueur, int id_equipe)
        {
            // Removes the reports of this player for the given team through the DAO.
            LibDAO.Scouting.Scouting_DAO.SupprimerLesRapportsDUnJoueur(id_joueur, id_equipe);
        }

        /// <summary>
        /// Fait un retour d'un scout après ses travaux
        /// </summary>
        public static void TerminerLesTravauxDUnScout(LibMETIER.Equipes.Staffs.Scout scout)
        {
            try
            {
                // Closes the scout's running player observations without messages. It then resets
                // the country visit in memory and in storage, and removes pending country report
                // and end-of-mission events keyed by scout.Id.
                TerminerTousLesRapportsDuScout(scout);

                // mise à jour du staff
                scout.IdPaysVisite = -1;
                LibDAO.Equipes.Staffs.Staff_DAO.RetourPaysPourUnScout(scout.Id);

                Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("nouveau_rapport_observation_pays", scout.Id);
                Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("fin_periode_scout", scout.Id);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_SVC > " + MethodInfoHelper.GetCurrentMethod("TerminerLesTravauxDUnScout"));
            }
        }

        /// <summary>
        /// Termine tous les rapports dont le scout est en charge
        /// </summary>
        /// <param name="scout"></param>
        private static void TerminerTousLesRapportsDuScout(LibMETIER.Equipes.Staffs.Scout scout)
        {
            try
            {
                // Reuses the in-progress query with the current game date. Each observation is
                // closed through TerminerUnRapportSurUnJoueur with envoyer_message set to false.
                List<LibMETIER.Scouting.ScoutingJoueur> rapportEnCours = RechercherTousLesRapportsEnCoursPourUnScout(scout.Id, Partie_Memoire.DateActuelle);

                for (int i = 0; i < rapportEnCours.Count; i++)
                    TerminerUnRapportSurUnJoueur(rapportEnCours[i].JoueurId, rapportEnCours[i].ScoutId, false);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_SVC > " + MethodInfoHelper.GetCurrentMethod("TerminerTousLesRapportsDuScout"));
            }
        }

        /// <summary>
        /// Termine un rapport sur un pays
        /// </summary>
        /// <param name="idrapport"></param>
        public static void TerminerUnRapportSurUnPays(int idrapport)
        {
            // Marks the country operation as finished through the DAO.
            LibDAO.Scouting.Scouting_DAO.TerminerUnRapportSurUnpays(idrapport);
        }

        /// <summary>
        /// Termine un rapport sur un joueur
        /// </summary>
        /// <param name="rapport"></param>
        /// <param name="envoyer_message"></param>
        public static void TerminerUnRapportSurUnJoueur(LibMETIER.Scouting.ScoutingJoueur rapport, bool envoyer_message)
        {
            // Overload that takes the observation object. Only its JoueurId and ScoutId are used.
            TerminerUnRapportSurUnJoueur(rapport.JoueurId, rapport.ScoutId, envoyer_message);
        }

        /// <summary>
        /// Termine un rapport d'un joueur en fonction de son Id
        /// </summary>
        /// <param name="idJoueur"></param>
        /// <param name="idScout"></param>
        public static void TerminerUnRapportSurUnJoueur(int idJoueur, int idScout, bool envoyer_message)
        {
            try
            {
                // on se débarasse des potentiels évenements de rapport
                Evenements.Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("nouveau_rapport_observation", idJoueur, idScout);

                // on se débarasse des potentiels évenements de rapport
                Evenements.Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("fin_rapport_observation", idJoueur, idScout);

                if (envoyer_message)
                {
                    #region envoi Email

                    LibMETIER.Joueurs.Joueur tmpJ = Joueurs.Joueurs_SVC.RechercherJoueurParId(idJoueur);
                    // A scout id of 0 or less skips the scout lookup, and the sender falls back to
                    // the generic scout title. Otherwise the sender is the scout's name followed
                    // by his staff function in brackets.
                    LibMETIER.Equipes.Staffs.Scout tmpDA = (idScout > 0) ? Equipes.Staffs.Staff_SVC.RechercherScoutParId(idScout) : null;

                    string sexe = Design.Design_SVC.RechercherStringSexe(tmpJ.EtatCivil.Sexe);
                    string expediteur = (tmpDA != null) ? tmpDA.NomComplet + " (" + Equipes.Staffs.Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(tmpDA) + ")" : LibLOCA.Localisation.GetStringFromResources("TITRE_SCOUT");
                    // The subject key is SUJET_MESSAGE_6 followed by the sex string, with #j1
                    // replaced by the player's short name.
                    string sujet = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_6" + sexe).Replace("#j1", tmpJ.EtatCivil.NomCourt);

                    Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, 6, 0, idJoueur, 0, 0, 0, 0, 0, 0, 0);
                    #endregion
                }
                // Always runs, whether or not a message was sent, and stamps the pair's report
                // date with the current game date.
                LibDAO.Scouting.Scouting_DAO.UpdateDateRapportJoueur(idScout, idJoueur, Partie_Memoire.DateActuelle);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_SVC > " + MethodInfoHelper.GetCurrentMethod("TerminerUnRapportSurUnJoueur"));
            }
        }

        public static void PersisterUnRapportDObservation(LibMETIER.Scouting.RapportScouting rs)
        {
            // Stores a full report, with its estimates and items, through the DAO.
            LibDAO.Scouting.Scouting_DAO.PersisterUnRapportDObservation(rs);
        }

        public static void InsererUneObservationPourUnJoueur(LibMETIER.Scouting.ScoutingJoueur observation)
        {
            // Stores a player observation row through the DAO.
            LibDAO.Scouting.Scouting_DAO.InsererUneObservationPourUnJoueur(observation);
        }

        public static void InsererUneObservationPourUnPays(LibMETIER.Scouting.ScoutingPays observation)
        {
            // Stores a country operation through the DAO.
            LibDAO.Scouting.Scouting_DAO.InsererUneObservationPourUnPays(observation);
        }
        #endregion
    }
}
