/*
 * Loads a saved game into the in-memory game state, and can also read a summary of a save without
 * loading it. RechercherLesInformationsDeLaPartie opens the named save on its own connection and
 * builds a ListePartie from the user-controlled coach, that coach's teams and the stored date.
 * InitialiserLaPartie first runs the settings, competitions and geography step on the calling
 * thread. It then starts three foreground loading threads and waits for all of them before any
 * end-of-load work. That work is an optional season extension, match correction and the online
 * session. Every step catches and logs its own exceptions through Monitoring rather than
 * rethrowing.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

using System.Data.SQLite;

using LibBDD;

using LibLOCA;

using LibMEMOIRE.Contrats;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;

using LibDAO.Coachs;
using LibDAO.Joueurs;

using LibMETIER.Competitions.Clubs;
using LibMETIER.Partie;
using LibMETIER.Geographie;

using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Simulations;
using LibSVC.Systemes;
using LibSVC.Classements;
using LibSVC.Evenements;
using LibSVC.Contrats;
using LibSVC.Online;
using LibSVC.Tutoriels;

using LibTRANSVERSE.Helper;
using LibSVC.Joueurs;
using LibSVC.Modding;

namespace LibSVC.Partie
{
    /// <summary>
    /// Classe de gestion du chargement de l'espace de jeu
    /// </summary>
    public class Charger_SVC
    {
        #region Déclarations
        /// <summary>
        /// Nom de la classe
        /// </summary>
        private const string nomClasse = "Charger_SVC";

        /// <summary>
        /// Each of these holds a loading thread while InitialiserLaPartie runs, and is reset to
        /// null by DisposeThreads once loading ends.
        /// </summary>
        public static Thread thread_chargement_joueurs;
        public static Thread thread_chargement_systemes;
        public static Thread thread_chargement_autre;

        #endregion

        #region Chargement du jeu
        /// <summary>
        /// Recherche les informations de la partie
        /// </summary>
        /// <param name="String nomPartie">Nom de la partie</param>
        public static ListePartie RechercherLesInformationsDeLaPartie(string nomPartie)
        {
            // Stays null when the save has no user-controlled coach, when either name is empty
            // after decoding, or when any step throws; callers must handle a null result.
            ListePartie p = null;
            try
            {
                // Opens the save named by nomPartie directly instead of using the current game
                // connection, so a save can be summarised without being loaded.
                using (SQLiteConnection connection = Connexion_Bdd.ProvisoireDocument(nomPartie))
                {
                    // When the database reports encryption, the team and coach names read below
                    // are compressed and must go through DecompressString before use.
                    bool isCrypted = Connexion_Bdd.IsDatabaseCrypted(connection);
                    string nom = "";
                    string prenom = "";
                    int eqp_id = 0;
                    string nomEquipe = "";
                    int date_jour = 0;
                    int date_mois = 0;
                    int date_annee = 0;

                    // Only the first coach row with attribut_controle_user=1 is read; any further
                    // matching rows are ignored.
                    using (SQLiteCommand commandCoah = new SQLiteCommand("SELECT * FROM DYN_coach WHERE attribut_controle_user=1", connection))
                    {
                        using (SQLiteDataReader readerCoach = commandCoah.ExecuteReader())
                        {
                            if(readerCoach.Read() == true)
                            {
                                nom = Convert.ToString(readerCoach["nom"]);
                                prenom = Convert.ToString(readerCoach["prenom"]);
                                eqp_id = Convert.ToInt32(readerCoach["equipe_id"]);
                                int selection_id = Convert.ToInt32(readerCoach["equipe_nationale_id"]);

                                // A club id of 0 means no club, so the club name query is skipped
                                // and nomEquipe stays empty at this point.
                                if (eqp_id > 0 )
                                {
                                    using (SQLiteCommand commandEquipe = new SQLiteCommand("SELECT nom_court_equipe FROM DYN_equipe WHERE id_equipe=@id_equipe", connection))
                                    {
                                        commandEquipe.Parameters.AddWithValue("@id_equipe", eqp_id);
                                        nomEquipe = Convert.ToString(commandEquipe.ExecuteScalar());
                                    }

                                    // Only the club name is decompressed here; the country name
                                    // comes from the Pays object, which is built with its own
                                    // connection and flag.
                                    if (isCrypted == true)
                                        nomEquipe = String_Utils.DecompressString(nomEquipe);
                                    
                                }

                                // The national team is joined to its country so that the displayed
                                // label uses the country name rather than a team name.
                                if(selection_id > 0)
                                {
                                    using (SQLiteCommand command = new SQLiteCommand("SELECT DYN_pays.* FROM DYN_equipe_nationale, DYN_pays ON id=pays_id WHERE id_equipe=@id_equipe", connection))
                                    {
                                        command.Parameters.AddWithValue("@id_equipe", selection_id);
                                        using (var reader = command.ExecuteReader())
                                        {
                                            if (reader.Read() == true)
                                            {
                                                Pays pays = new Pays(reader, connection, true);

                                                // With both a club and a national team the label
                                                // becomes "club, country"; with a national team
                                                // alone it is just the country name.
                                                if (eqp_id > 0)
                                                    nomEquipe += ", ";

                                                nomEquipe += Convert.ToString(pays.NomPays);
                                            }
                                            reader.Close();
                                        }

                                    }
                                }

                                // A coach with neither a club nor a national team is shown with
                                // the localized COACH_LIBRE text instead of a team name.
                                if(eqp_id == 0 && selection_id == 0)
                                {
                                    nomEquipe = Localisation.GetStringFromResources("COACH_LIBRE");
                                }

                                using (SQLiteCommand commandDate = new SQLiteCommand("SELECT * FROM DYN_date", connection))
                                {
                                    using (SQLiteDataReader readerDate = commandDate.ExecuteReader())
                                    {
                                        // Each row overwrites the three values, so if DYN_date
                                        // held several rows the last one read would win.
                                        while (readerDate.Read())
                                        {
                                            date_jour = Convert.ToInt32(readerDate["date_jour"]);
                                            date_mois = Convert.ToInt32(readerDate["date_mois"]);
                                            date_annee = Convert.ToInt32(readerDate["date_annee"]);
                                        }
                                        readerDate.Close();
                                    }
                                }
                                if (isCrypted == true)
                                {
                                    prenom = String_Utils.DecompressString(prenom);
                                    nom = String_Utils.DecompressString(nom);
                                }

                                // If DYN_date has no row the parts stay 0, the DateTime
                                // constructor throws, and the catch below logs it and returns
                                // null.
                                DateTime dt = new DateTime(date_annee, date_mois, date_jour);

                                // On retourne le résultat
                                if (nom.Length > 0 && prenom.Length > 0)
                                {
                                    // The display name is built as first name, a space, then last
                                    // name, and the club id is passed on so callers can tell club
                                    // saves apart.
                                    p = new ListePartie(nomPartie, prenom + " " + nom, nomEquipe, dt, eqp_id, "");
                                }
                            }
                            readerCoach.Close();
                        }
                    }

                    connection.Close();
                }
            }
            catch (Exception e)
            {
                // The save name is included in the log context so that a failing file can be
                // identified.
                Monitoring.Exception(e, nomClasse + " > " + nomPartie + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesInformationsDeLaPartie"));
            }

            return p;
        }

        /// <summary>
        /// Initialiser une partie de jeu
        /// </summary>
        /// <param name="Object param">Paramètre de l'objet</param>
        /// <returns>void</returns>
        public static void InitialiserLaPartie(Object param)
        {
            // Runs the full load with no BackgroundWorker, so no progress is reported, over the
            // default 0 to 100 range.
            InitialiserLaPartie(param, null, 0, 100);
        }
        /// <summary>
        /// Initialiser une partie de jeu
        /// </summary>
        /// <param name="Object chargementInterface">Paramètre de l'objet</param>
        /// <param name="BackgroundWorker thread">Background worker (si existe)</param>
        /// <param name="double progressDebut">Pourcentage min du loading</param>
        /// <param name="double progressFin">Pourcentage max du loading</param>
        /// <returns>void</returns>
        public static void InitialiserLaPartie(Object chargementInterface, BackgroundWorker thread, double progressDebut, double progressFin)
        {
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // The unboxing cast throws if chargementInterface is not a bool; the outer catch then logs it
                // and loading stops before any thread starts.
                bool prolonger_ancienne_partie = (bool)chargementInterface;
                // The shared Random is created only if it does not exist yet, so an existing
                // generator is kept across loads.
                if (Partie_Memoire.random == null) Partie_Memoire.random = new Random();

                // date
                Partie_Memoire.DateActuelle = Date_SVC.RecupererLaDate();

                // les paramètres de la partie
                ChargerParametresPartie();

                // Tutoriels
                Tutoriels_SVC.InitialiserTousLesTutoriels();

                // The three loading threads are foreground threads, so the process cannot exit
                // while any of them is still running.
                thread_chargement_systemes = new Thread(new ThreadStart(routineChargementSystemes));
                thread_chargement_systemes.IsBackground = false;
                thread_chargement_systemes.Name = "thread_chargement_systemes";
                thread_chargement_systemes.Start();

                thread_chargement_autre = new Thread(new ThreadStart(routineChargementAutre));
                thread_chargement_autre.IsBackground = false;
                thread_chargement_autre.Name = "thread_chargement_autre";
                thread_chargement_autre.Start();

                // The players, teams, matches and coaches routine is started last but gets the
                // highest priority.
                thread_chargement_joueurs = new Thread(new ThreadStart(routineChargementJoueursEquipesMatchsCoachs));
                thread_chargement_joueurs.IsBackground = false;
                thread_chargement_joueurs.Priority = ThreadPriority.Highest;
                thread_chargement_joueurs.Name = "thread_chargement_joueurs";
                thread_chargement_joueurs.Start();

                // All three threads must finish before anything below runs, because the
                // end-of-load steps work on the data they fill in.
                thread_chargement_joueurs.Join();
                thread_chargement_autre.Join();
                thread_chargement_systemes.Join();

                // Progress is reported as a share of the caller's range, so 50 maps to the
                // midpoint between progressDebut and progressFin.
                if (thread != null)
                    thread.ReportProgress(Utils.ConvertPercentageForLoading(50, progressDebut, progressFin));

                // When the caller asks to extend the old game, a new calendar is generated, one
                // day is simulated and the save is written, in that order.
                if (prolonger_ancienne_partie)
                {
                    // Génération du nouveau calendrier
                    Thread t = new Thread(new ParameterizedThreadStart(NouvellePartie_SVC.routineThreadGenerationFinDePartie));
                    // The generation routine receives 1 as its argument and is joined at once, so
                    // it runs synchronously on its own thread before the day is simulated.
                    t.Start(1);
                    t.Join();

                    // Mise à jour de la date
                    Partie_SVC.SimulerUnJourWorker(null, null);

                    // on sauvegarde
                    Connexion_Bdd.SauvegarderPartie();
                }

                if (thread != null)
                    thread.ReportProgress(Utils.ConvertPercentageForLoading(90, progressDebut, progressFin));

                // Corrections des matchs de la base pour coller avec la date actuelle
                simulation.CorrigerMatchsAvant();

                //ONLINE
                OnlineStandings_SVC.DemarrerSession();

                // Only the references to the finished threads are cleared; the threads have
                // already been joined above.
                DisposeThreads();
                if (thread != null)
                    thread.ReportProgress(Utils.ConvertPercentageForLoading(100, progressDebut, progressFin));

                sw.Stop();
                // The total covers the whole load, including the optional season extension and the
                // online session start.
                Console.WriteLine("Loading time : " + sw.Elapsed.TotalMilliseconds);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserLaPartie"));
            }
        }

        /// <summary>
        /// Each field is set to null only if it is already non-null, which leaves the same end
        /// state as assigning null directly.
        /// </summary>
        private static void DisposeThreads()
        {
            if (thread_chargement_autre != null)
                thread_chargement_autre = null;
            if (thread_chargement_joueurs != null)
                thread_chargement_joueurs = null;
            if (thread_chargement_systemes != null)
                thread_chargement_systemes = null;
        }

        /// <summary>
        /// Turns off automatic simulation for each competition that the current game version does
        /// not allow, by setting TypeDeSimulation to 0 on the objects in the loaded list.
        /// </summary>
        private static void RemplirTableauChampionnatsAutorises()
        {
            try
            {
                DatabaseInfos db_infos = Connexion_Bdd.getCurrentSQLiteConnection();
                List<CompetitionClub> c = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false);

                // Competitions already at TypeDeSimulation 0 are not checked; for example a
                // competition with type 2 that is not playable drops to 0.
                for (int i = 0; i < c.Count; i++)
                    if (c[i].TypeDeSimulation != 0)
                        if (!Options_Memoire.AutorisationsVersionsDuJeu.EstCeQueCetteCompetitionEstJouable(c[i].Id))
                            c[i].TypeDeSimulation = 0;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RemplirTableauChampionnatsAutorises"));
            }
        }

        /// <summary>
        /// Charger les paramètres de la partie
        /// </summary>
        /// <returns>void</returns>
        private static void ChargerParametresPartie()
        {
            // Must run before the loading threads start, because it sets the club, coach and
            // national team ids in Partie_Memoire and loads the championships and geography.
            try
            {
                DatabaseInfos db_infos = Connexion_Bdd.getCurrentSQLiteConnection();
                Stopwatch sw = new Stopwatch();

                #region Chargement des paramètres de la partie

                sw.Start();

                // hors ligne
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_param_partie", db_infos.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // Every row overwrites the same Partie_Memoire fields, so only the last
                        // row of DYN_param_partie takes effect.
                        while (reader.Read())
                        {
                            // entrainement activé
                            if (Convert.ToInt32(reader["entrainement_on"]) == 1)
                                Partie_Memoire.EntrainementOn = true;
                            else
                                Partie_Memoire.EntrainementOn = false;

                            // messages importants affichés
                            Partie_Memoire.DisplayImportantMessages = Convert.ToBoolean(reader["display_important_messages"]);

                            // A value outside 0 to 255 makes Convert.ToByte throw, which the outer
                            // catch logs, and the rest of this method is then skipped.
                            Partie_Memoire.FrequenceAutoSave = Convert.ToByte(reader["frequence_auto_save"]);

                            // Offres de l'IA + moddé
                            try
                            {
                                Partie_Memoire.IgnorerOffresClubs = Convert.ToBoolean(reader["avoid_club_offers"]);
                                Partie_Memoire.IgnorerOffresInternationales = Convert.ToBoolean(reader["avoid_international_offers"]);
                            }
                            catch
                            {
                                Partie_Memoire.IgnorerOffresClubs = false;
                                Partie_Memoire.IgnorerOffresInternationales = false;
                            }

                            // Modding associé à la partie
                            try
                            {
                                Partie_Memoire.PATH_FOLDER_MODDING = Convert.ToString(reader["path_mod_associe"]);
                                Partie_Memoire.ID_MOD = Convert.ToString(reader["id_mod_associe"]);
                            }
                            catch
                            {
                                Partie_Memoire.PATH_FOLDER_MODDING = string.Empty;
                                Partie_Memoire.ID_MOD = string.Empty;
                            }
                        }
                        reader.Close();
                    }
                }

                // The stopwatch is reset after each timed section so that every log line reports
                // only its own section.
                sw.Stop();
                Console.WriteLine("Chargement des params de la partie : " + sw.Elapsed.TotalMilliseconds + "ms");
                sw.Reset();

                #endregion

                // on charge les championnats
                sw.Start();
                // Competitions must be loaded before RemplirTableauChampionnatsAutorises, which
                // looks them up to apply the version permissions.
                ChargementDonneesPartie_SVC.ChargerChampionnats(db_infos.Item1);
                sw.Stop();
                Console.WriteLine("Chargement des compétitions : " + sw.Elapsed.TotalMilliseconds + "ms");
                sw.Reset();

                sw.Start();
                // on selectionne les compétitions auto
                RemplirTableauChampionnatsAutorises();

                // on charge la géographie
                ChargementDonneesPartie_SVC.ChargerGeographie(db_infos.Item1);

                // on charge les blessures
                LibMEMOIRE.Joueurs.Blessures_Memoire.InitialiserListeBlessures(Blessures_DAO.RechercherToutesLesBlessures());

                // si y a besoin on met à jour les classements
                Classements_SVC.MettreAJourTousLesClassements(1);

                // équipe du joueur par defaut
                using (SQLiteCommand command = new SQLiteCommand("SELECT equipe_id FROM DYN_coach WHERE attribut_controle_user=1", db_infos.Item1))
                    Partie_Memoire.Equipe_id = Convert.ToInt32(command.ExecuteScalar());

                // on met à jour l'id du coach
                using (SQLiteCommand command = new SQLiteCommand("SELECT id_coach FROM DYN_coach WHERE attribut_controle_user=1", db_infos.Item1))
                    Partie_Memoire.Coach_id = Convert.ToInt32(command.ExecuteScalar());

                // Depends on Coach_id read just above, so these two queries must stay in this
                // order.
                using (SQLiteCommand command = new SQLiteCommand("SELECT equipe_nationale_id FROM DYN_coach WHERE id_coach=@id_coach", db_infos.Item1))
                {
                    command.Parameters.AddWithValue("@id_coach", Partie_Memoire.Coach_id);
                    Partie_Memoire.EquipeNationaleId = Convert.ToInt32(command.ExecuteScalar());
                }

                // The club's championship is stored as LigueJoueur; if that championship is not
                // playable in this version, the club is dropped both in memory and in the
                // database.
                if (Partie_Memoire.Equipe_id > 0)
                {
                    using (SQLiteCommand command = new SQLiteCommand("SELECT championnat_id FROM DYN_equipe WHERE id_equipe=@id_equipe", db_infos.Item1))
                    {
                        command.Parameters.AddWithValue("@id_equipe", Partie_Memoire.Equipe_id);
                        Partie_Memoire.LigueJoueur = Convert.ToInt32(command.ExecuteScalar());
                    }

                    if (!Competitions_SVC.EstCeQueLeChampionnatEstJouable(Partie_Memoire.LigueJoueur))
                    {
                        Partie_Memoire.Equipe_id = 0;
                        Coach_DAO.MAJEquipeClub(Partie_Memoire.Coach_id, 0);
                    }
                }

                // When national teams are not playable in this version, the coach's national team
                // is cleared in memory and in DYN_coach.
                if (Partie_Memoire.EquipeNationaleId > 0)
                {
                    if (!Options_Memoire.AutorisationsVersionsDuJeu.IsSelectionNationaleJouables)
                    {
                        Partie_Memoire.EquipeNationaleId = 0;
                        Coach_DAO.MAJEquipeNationale(Partie_Memoire.Coach_id, 0);
                    }
                }

                // When Item2 is set, the shared connection is reset after the settings are loaded;
                // the loading threads obtain their own connection info afterwards.
                if (db_infos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChargerParametresPartie"));
            }
        }

        /// <summary>
        /// Chargement de toutes les équipes de la compétiton du joueur
        /// </summary>
        /// <returns>void</returns>
        public static void routineChargementJoueursEquipesMatchsCoachs()
        {
            // Runs on thread_chargement_joueurs; teams, staffs, contracts, matches, players and
            // coaches are loaded in sequence, each timed through Monitoring.
            try
            {
                Monitoring.DebuterMesureTemps();
                DatabaseInfos db_infos = Connexion_Bdd.getCurrentSQLiteConnection();

                // On vide le cache des joueurs
              LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs = null;

                // on charge les équipes
                ChargementDonneesPartie_SVC.ChargerEquipe();

                Console.WriteLine("Chargement des équipes : " + LibTRANSVERSE.Helper.Monitoring.ArreterMesureTemps() + "ms");
                Monitoring.DebuterMesureTemps();

                ChargementDonneesPartie_SVC.ChargerStaffs();

                Console.WriteLine("Chargement des staffs : " + LibTRANSVERSE.Helper.Monitoring.ArreterMesureTemps() + "ms");
                LibTRANSVERSE.Helper.Monitoring.DebuterMesureTemps();

                // on charge les contrats
                ChargementDonneesPartie_SVC.ChargerContrats();

                // les matchs de l'équipe du joueur
                ChargementDonneesPartie_SVC.ChargerMatchs();

                // on charge les joueurs
                ChargementDonneesPartie_SVC.ChargerJoueurs();

                Console.WriteLine("Chargement des joueurs : " + LibTRANSVERSE.Helper.Monitoring.ArreterMesureTemps() + "ms");
                LibTRANSVERSE.Helper.Monitoring.DebuterMesureTemps();

                // on charge les coachs
                ChargementDonneesPartie_SVC.ChargerCoachs();

                Console.WriteLine("Chargement des coachs : " + LibTRANSVERSE.Helper.Monitoring.ArreterMesureTemps() + "ms");
                LibTRANSVERSE.Helper.Monitoring.DebuterMesureTemps();

                // When Item2 is set, this thread closes the connection it obtained, rather than
                // resetting the shared one as ChargerParametresPartie does.
                if (db_infos.Item2)
                    db_infos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("routineChargementJoueursEquipesMatchsCoachs"));
            }
        }

        /// <summary>
        /// Chargement des tools et autres
        /// </summary>
        /// <returns>void</returns>
        public static void routineChargementAutre()
        {
            // Runs on thread_chargement_autre in parallel with the other two routines, loading
            // events, followed players, contract lists and team player needs.
            try
            {
                DatabaseInfos db_infos = Connexion_Bdd.getCurrentSQLiteConnection();

                // on charge les événements
                Evenement.ChargerEvenements(db_infos.Item1);

                // on initialise la liste des joueurs suivis
                JoueursSuivis_SVC.initialiserListeJoueursSuivis(db_infos.Item1);

                // Recherche des id des joueurs des équipes de la compétitions
                Contrats_Memoire.InitAllList();

                //On charge les besoins joueur/equipes
                BesoinJoueurEquipe_SVC.ChargementDesBesoinsEquipeJoueur();

                // Closes its connection only when Item2 is set, in the same way as the players
                // routine.
                if (db_infos.Item2)
                    db_infos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("routineChargementAutre"));
            }
        }

        /// <summary>
        /// Chargement des systèmes
        /// </summary>
        /// <returns>void</returns>
        public static void routineChargementSystemes()
        {
            // Runs on thread_chargement_systemes; unlike the other two routines it has no
            // try/catch of its own.
            Systemes_SVC.ChargerTouslesSystemes();
        }

        #endregion


        #region Verification Donnees fichiers
        /// <summary>
        /// Verifier que les fichiers sont tous présents dans MesDocuements
        /// </summary>
        /// <returns>void</returns>
        public static void VerifierQueLesFichiersSontPresentsDansMesDocuments(object sender, DoWorkEventArgs e)
        {
            // Used as a BackgroundWorker DoWork handler; sender is cast with as, so a sender of
            // another type gives a null worker.
            try
            {
                // Vérif dossier des systèmes et mod par défaut
                BackgroundWorker worker = sender as BackgroundWorker;

                // Progress is split between the two steps: the systems folder covers 0 to 30 and
                // the default mod copy covers 30 to 100.
                Systemes_SVC.InitialiserLeDossierDesSystemes(worker, 0, 30);
                Modding_SVC.CopierLeModParDefautDansMesDocuments(worker, 30, 100);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("VerifierQueLesFichiersSontPresentsDansMesDocuments"));
            }
        }
        #endregion
    }
}
