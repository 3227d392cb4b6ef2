/*
 * Boots the scene and then drives the whole interface. Start prepares folders, settings, shortcuts
 * and page memory, checks files on a BackgroundWorker, and on completion builds the hidden world
 * map and opens the home page. change_design_to_game loads a game the same way and switches
 * header, footer and panels to in-game mode, after which MAJ_TOUT refreshes every visible part.
 * Day simulation chains one worker per day through SimulerUnJour, counting down _joursASimuler.
 * Overlay windows stack under WindowsOver, popups share BackgroundPopup, and other components
 * reach this controller through the static This set in Awake.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using LibBDD;
using LibCONSTANTES.Options;
using LibLOCA;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibMETIER.IHM;
using LibSVC.Design;
using LibSVC.Messageries;
using LibSVC.Options;
using LibSVC.Partie;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.EventSystems;

// Contrôleur principal de la scène : démarrage, pages du centre et leur historique, fenêtres par-dessus,
// popups, bulles d'aide, enchaînement de la partie et du calendrier.
public partial class GameController : MonoBehaviour
{
    /// <summary>
    /// Callback handed to Afficher_pop_up; it is passed to Popup.SetData together with the caller's
    /// tag, which comes back unchanged.
    /// </summary>
    public delegate void PopupReturn(PopupResult popupResult, object tag);

    /// <summary>
    /// Single shared instance, assigned in Awake; it stays null until then, so
    /// GameControllerExtensions and ChartMarkerController only work once this object has awoken.
    /// </summary>
    public static GameController This;
    public static bool WEBDEBUG = false;
    /// <summary>
    /// When true, a multi-day run handles the controls raised by each day itself and keeps going,
    /// as it does when long simulation with all matches simulated is enabled.
    /// </summary>
    public static bool SIMULER_MATCHS = false;

    public PrefabCreationController Prefabs;
    public Styles StylesResources;
    public SpriteCreationController Sprites;
    public HeaderController header;
    public FooterController footer;
    public GameSimulationController InGameUI;
    public PartieAvancementScript PartieAvancement;
    public SteamManager Steam;
    public MapController MapWorld;
    public LeftComponentPlayerController LeftComponentPlayer;
    public LeftComponentTeamController LeftComponentTeam;
    public LeftComponentCoachController LeftComponentCoach;
    public LeftComponentCompetitionController LeftComponentCompetition;
    public EventSystem EventSystem;
    public GameObject grid_centre;
    public GameObject BackgroundPopup;
    public GameObject WindowsOver;
    public PopupController Popup;
    public TutorielsController Tutoriels;
    public GameObject Messaging;
    public GameObject DataEditor;

    public int NBSIMU;

    private GameObject _pageActuelle;
    /// <summary>
    /// True between the end of change_design_to_game's load and the next AfficherLeMenuPrincipal;
    /// QuitGame checks it to decide whether the game must be closed in the database.
    /// </summary>
    private bool _enPartie;
    /// <summary>
    /// Days still to simulate; set before the first SimulerUnJour and decremented once per
    /// completed worker.
    /// </summary>
    private int _joursASimuler;

    // Laisse passer une image entre deux rafraîchissements des informations de simulation.
    public Task TimeBeforeRefreshSimulation { get { return Task.Delay(50); } }

    /// <summary>
    /// Runs before Start, so This is already set when Start and the worker callbacks use it.
    /// </summary>
    void Awake()
    {
        This = this;
    }

    /// <summary>
    /// Order matters: the game version is set and the parameter and save folders are created before
    /// parameters, options and shortcuts are loaded. Overlays are then hidden so only the progress
    /// bar shows during the file check. The catch only covers these synchronous steps; the
    /// completion lambda runs later, outside it.
    /// </summary>
    void Start()
    {
        try
        {
            LibMEMOIRE.Options.Options_Memoire.SetVersionDuJeu(LibMEMOIRE.Options.Options_Memoire.VERSION_ACTUELLE_DU_JEU);
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Options_CONSTANTES.dossierMesDocuments, Options_CONSTANTES.nameFolderParameters));
            System.IO.Directory.CreateDirectory(Connexion_Bdd.DossierSauvegarde);
            Options_SVC.ChargerLesParametres();
            Options_SVC.ChargerLesOptions();
            Keys_Services.LoadShortcutsFromUserSettings();
            PageMemory_Services.InitialiserPagesMemoire();
            HideBackgroundPopup();
            Popup.gameObject.SetActive(false);
            InGameUI.gameObject.SetActive(false);
            CacherBullesTooltip();
            HideRightClick();
            AfficherLesVolets(0);

            PartieAvancement.SetTitre(Localisation.GetStringFromResources("CHARGEMENT_PARTIE"));
            PartieAvancement.AfficherAvancement(false, false);
            // Once the check completes, the map is built and filled while still active and only
            // then deactivated, so it is ready whenever it is shown later.
            LancerWorker(Charger_SVC.VerifierQueLesFichiersSontPresentsDansMesDocuments, (s, e) =>
            {
                PartieAvancement.CacherAvancement();
                MapWorld.Init(LibSVC.Geographie.Pays_SVC.RechercherTousLesPaysDansLaBDDInitiale(false, true), null, true, 0);
                MapWorld.Remplir();
                MapWorld.RemplirCarte();
                MapWorld.gameObject.SetActive(false);
                AfficherLeMenuPrincipal();
            });
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Start"));
        }
    }

    /// <summary>
    /// Polled every frame; shortcut handling runs only on frames where some key went down.
    /// </summary>
    void Update()
    {
        if (Input.anyKeyDown)
        {
            Keys_Services.HandleKeysDown();
        }
    }

    /// <summary>
    /// Each call creates a fresh worker, so runs never share one. Progress reports from the work
    /// method go to PartieAvancement through _simulationJours_ProgressChanged, and fin runs after
    /// the work returns. Work methods receive the worker as sender, which is how
    /// InitialiserLaPartie gets it to report progress.
    /// </summary>
    private void LancerWorker(DoWorkEventHandler travail, RunWorkerCompletedEventHandler fin)
    {
        BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };
        worker.DoWork += travail;
        worker.ProgressChanged += _simulationJours_ProgressChanged;
        worker.RunWorkerCompleted += fin;
        worker.RunWorkerAsync();
    }

    /// <summary>
    /// Shared progress handler for every worker started by LancerWorker, whether loading or
    /// simulating days.
    /// </summary>
    public void _simulationJours_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
        PartieAvancement.UpdatePourcentage(e.ProgressPercentage);
    }

    /// <summary>
    /// Resets everything tied to a game: _enPartie goes false, remembered pages are cleared,
    /// tutorials and footer are hidden, and the header switches to main-menu state. The home page
    /// is then shown, with Init called before Remplir.
    /// </summary>
    private void AfficherLeMenuPrincipal()
    {
        _enPartie = false;
        PageMemory_Services.NettoyerLesPagesEnMemoire();
        AfficherLesVolets(0);
        Tutoriels.gameObject.SetActive(false);
        footer.gameObject.SetActive(false);
        header.UpdateState(GameState.MainMenu);
        SetBackgroundImage(0);
        HomeController home = AfficherPage<HomeController>(Prefabs.Home, null, null);
        home.Init();
        home.Remplir();
    }

    #region Partie

    /// <summary>
    /// nouvelle_partie is forwarded to the load, with progress reported from 0 to 100. Only after
    /// the load completes does the UI switch: page memory is cleared, team-dependent menus and logo
    /// are set, then MAJ_TOUT and the messaging view run.
    /// </summary>
    public void change_design_to_game(bool nouvelle_partie)
    {
        PartieAvancement.SetTitre(Localisation.GetStringFromResources("CHARGEMENT_PARTIE"));
        PartieAvancement.AfficherAvancement(false, false);
        LancerWorker((s, e) => Charger_SVC.InitialiserLaPartie(nouvelle_partie, (BackgroundWorker)s, 0, 100), (s, e) =>
        {
            PartieAvancement.CacherAvancement();
            _enPartie = true;
            PageMemory_Services.NettoyerLesPagesEnMemoire();
            header.UpdateState(GameState.InGame);
            footer.gameObject.SetActive(true);
            MajInterfaceChangementEquipe();
            MAJ_TOUT();
            DisplayMessaging();
        });
    }

    /// <summary>
    /// The footer logo falls back to the national team when no club is managed: with Equipe_id 0,
    /// EquipeNationaleId is used.
    /// </summary>
    public static void MajInterfaceChangementEquipe()
    {
        This.header.ActiverMenusSelonEquipe(true);
        This.footer.UpdateLogo(Partie_Memoire.Equipe_id > 0 ? Partie_Memoire.Equipe_id : Partie_Memoire.EquipeNationaleId);
    }

    /// <summary>
    /// Takes the same three arguments as a button LeftClick handler, so it can be wired straight to
    /// a button; it saves and then confirms with an Ok popup.
    /// </summary>
    public void SaveCareer(RectTransform rectTransform = null, object controller = null, object tag = null)
    {
        Connexion_Bdd.SauvegarderPartie();
        Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("FEEDBACK_SAVED"), Localisation.GetStringFromResources("POPUP_INFO"));
    }

    public void BackMainMenu(RectTransform rectTransform = null, object controller = null, object tag = null)
    {
        // La partie quittée ne laisse ni fenêtre ouverte (le choix jouer ou simuler) ni contrôle en attente.
        foreach (Transform fenetre in WindowsOver.transform) Destroy(fenetre.gameObject);
        // The shared background is hidden and pending controls are cleared before the game is
        // closed, so nothing from the old game shows over the main menu.
        HideBackgroundPopup();
        IHM_Memoire.ClearControlesAAfficher();
        Connexion_Bdd.quitterLaPartie(false);
        AfficherLeMenuPrincipal();
    }

    /// <summary>
    /// The game is closed in the database only while one is loaded, then the application exits.
    /// </summary>
    public void QuitGame(RectTransform rectTransform = null, object controller = null, object tag = null)
    {
        if (_enPartie)
        {
            Connexion_Bdd.quitterLaPartie(false);
        }
        Application.Quit();
    }

    /// <summary>
    /// The resolution step runs last so components resize with the freshly loaded parameters.
    /// </summary>
    public void ChargerParametresJeu()
    {
        Options_SVC.ChargerLesParametres();
        Keys_Services.LoadShortcutsFromUserSettings();
        OnResolutionChanged();
    }

    // Met à jour le bandeau, le pied de page, les volets et la page après un changement de date ou un match.
    public void MAJ_TOUT()
    {
        header.SetDate(Partie_Memoire.DateActuelle);
        header.SetButtonNextDayState();
        header.ScheduleSimulation.InitSchedule();
        // The footer badge counts emails whose Lu flag is 0.
        footer.SetNbNonLu(Messagerie_SVC.RechercherTousLesEmails().FindAll(u => u.Lu == 0).Count);
        RemplirLesVolets();
        RefreshPageDisplayed();
    }

    public void EnableGridPrincipale(bool enable)
    {
        grid_centre.SetActive(enable);
    }

    /// <summary>
    /// A failed lookup is logged and leaves the current background in place.
    /// </summary>
    public void SetBackgroundImage(int idEquipe)
    {
        try
        {
            Background.GetComponent<UnityEngine.UI.RawImage>().texture = Design_SVC.RechercherFondSelonEquipe(idEquipe);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SetBackgroundImage"));
        }
    }

    /// <summary>
    /// Each IUIComponent under the header, centre grid and overlay windows gets the new screen
    /// size; the generic GetComponentsInChildren call without includeInactive reaches only active
    /// objects. The current page, if any, resizes last.
    /// </summary>
    public void OnResolutionChanged()
    {
        foreach (GameObject zone in new[] { header.gameObject, grid_centre, WindowsOver })
        {
            foreach (IUIComponent composant in zone.GetComponentsInChildren<IUIComponent>())
            {
                composant.OnResolutionChanged(Screen.width, Screen.height);
            }
        }
        PageActuelle()?.ModifierLaTailleEnFonctionDeLaResolution(Screen.width, Screen.height);
    }

    #endregion

    #region Calendrier

    /// <summary>
    /// A one-day run: the counter is set to 1 so the chain stops after a single worker.
    /// </summary>
    public void jour_suivant_Click2()
    {
        _joursASimuler = 1;
        SimulerUnJour();
    }

    public void SimulerPlusieursJours(int nbJours)
    {
        _joursASimuler = nbJours;
        SimulerUnJour();
    }

    /// <summary>
    /// The confirmation window is pushed over the others with the background shown; with
    /// AddWindowOver's defaults, the windows already open are hidden.
    /// </summary>
    public void DemanderSiLUtilisateurVeutSimuler(int jours)
    {
        GameObject fenetre = Instantiate(Prefabs.ConfirmationSimulation);
        fenetre.GetComponent<ConfirmationSimulationController>().init(jours);
        HideBackgroundPopup(false);
        AddWindowOver(fenetre, null);
    }

    // Un jour simulé par le service ; la simulation continue tant qu'il reste des jours et que rien ne l'arrête.
    private void SimulerUnJour()
    {
        // Blocking messages end the run before any worker starts, and _joursASimuler is left
        // untouched.
        if (Messagerie_SVC.RechercherLeNombreDeMessagesQuiBloquentLaSimulation() > 0)
        {
            DisplayMessaging();
            return;
        }

        // The flag is cleared before each day so a stop from an earlier run does not end this one.
        Partie_Memoire.StopSimulation = false;
        PartieAvancement.SetTitre(Partie_Memoire.DateActuelle);
        PartieAvancement.AfficherAvancement(_joursASimuler > 1, true, 0, 100, true, false, false);
        LancerWorker(Partie_SVC.SimulerUnJourWorker, (s, e) =>
        {
            // For example, SimulerPlusieursJours(3) gives 2 after the first day and continues,
            // then 1, then 0, which ends the chain and refreshes the UI once.
            _joursASimuler--;
            // Quand tous les matchs sont simulés, ControlsToDisplay.JouerUnMatch simule le match sans rien demander : les contrôles
            // sont traités tout de suite et seul un contrôle resté affiché (la draft) arrête la simulation.
            bool controles = IHM_Memoire.GetControlesAAfficher().Count > 0, traites = false;
            // Controls are handled mid-run only when more days remain and matches are to be
            // simulated; otherwise they stop the run and are handled at the end.
            if (controles && _joursASimuler > 0 && (SIMULER_MATCHS || (Simulations_MEMOIRE.IS_SIMULATION_LONGUE && Simulations_MEMOIRE.SIMULER_TOUS_LES_MATCHS)))
            {
                ControlsToDisplay.GererLesControlesAAfficher();
                controles = !ControlsToDisplay.AreWeDoneDisplayingTheControls;
                traites = true;
            }
            bool arret = Partie_Memoire.StopSimulation || controles
                || (Simulations_MEMOIRE.ARRETER_SI_MESSAGES_IMPORTANTS && Messagerie_SVC.RechercherLeNombreDeMessagesQuiStoppentLaSimulation(true, true) > 0);
            // Each further day starts a new worker from this completion callback, so the interface
            // is refreshed only once, when the chain ends.
            if (_joursASimuler > 0 && !arret)
            {
                SimulerUnJour();
                return;
            }
            PartieAvancement.CacherAvancement();
            MAJ_TOUT();
            // Skipped when this day's controls were already handled above, so they are not handled
            // twice.
            if (!traites) ControlsToDisplay.GererLesControlesAAfficher();
        });
    }

    /// <summary>
    /// InitPreGame decides the path. On any error the match is not opened and goes back to
    /// ControlsToDisplay. Otherwise the in-game UI is shown and the pregame page is opened, with
    /// Init before Remplir. The page's first button then launches the game with that page as
    /// controller.
    /// </summary>
    public void lancer_match_click(LibMETIER.Calendrier.CalendrierMatch match)
    {
        InitGameError erreur = InGameUI.InitPreGame(match);
        if (erreur != InitGameError.None)
        {
            // Un match qui a déjà son résultat n'est pas simulé une seconde fois.
            if (erreur == InitGameError.AlreadyAResult) ControlsToDisplay.GererLesControlesAAfficher();
            else ControlsToDisplay.SimulateOrPlayGame(PopupResult.No, match);
            return;
        }
        InGameUI.gameObject.SetActive(true);
        PregameController avantMatch = AfficherPage<PregameController>(Prefabs.Pregame, null, match);
        avantMatch.Init(match.IdMatch);
        avantMatch.Remplir();
        avantMatch.button1.LeftClick = (r, c, t) => InGameUI.LaunchGame(r, c, avantMatch);
    }

    /// <summary>
    /// The league and calendar flags are set before MAJ_TOUT so the refresh that follows sees them;
    /// pending controls are handled last.
    /// </summary>
    public void EndGame()
    {
        InGameUI.HideUIGame();
        InGameUI.gameObject.SetActive(false);
        IHM_Memoire.Ligue_a_change = 1;
        IHM_Memoire.Calendrier_a_change = 1;
        MAJ_TOUT();
        ControlsToDisplay.GererLesControlesAAfficher();
    }

    #endregion

    #region Fenêtres et popups

    /// <summary>
    /// showBackground only decides whether the backdrop is shown now; shouldWeRemoveTheBackground
    /// goes to the popup.
    /// </summary>
    public void Afficher_pop_up(PopupType type, string text, string title, PopupReturn popupReturn = null, object tag = null, bool showBackground = true, bool shouldWeRemoveTheBackground = true)
    {
        if (showBackground)
        {
            HideBackgroundPopup(false);
        }
        Popup.SetData(type, text, title, popupReturn, tag, shouldWeRemoveTheBackground);
        Popup.gameObject.SetActive(true);
    }

    /// <summary>
    /// The parameter is inverted: HideBackgroundPopup(false) shows the backdrop.
    /// </summary>
    public void HideBackgroundPopup(bool hide = true)
    {
        BackgroundPopup.SetActive(!hide);
    }

    /// <summary>
    /// A new window is appended as the last child, which draws on top. With showOnTheTop and
    /// topPriority both false it moves to first place, behind the others. When hideAllBelow is set,
    /// every window already there is deactivated first, so only the new one is visible.
    /// </summary>
    public void AddWindowOver(GameObject window, object controller = null, bool needBackground = true, bool topPriority = false, bool showOnTheTop = true, bool hideAllBelow = true)
    {
        if (needBackground)
        {
            HideBackgroundPopup(false);
        }
        if (hideAllBelow)
        {
            foreach (Transform autre in WindowsOver.transform)
            {
                autre.gameObject.SetActive(false);
            }
        }
        window.transform.SetParent(WindowsOver.transform, false);
        if (!showOnTheTop && !topPriority)
        {
            window.transform.SetAsFirstSibling();
        }
        window.SetActive(true);
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so the removed window still counts in
    /// childCount. The last remaining window is then reactivated. For example, with A, B, C and C
    /// removed: nb is 3, C's index 2 equals nb - 1, so B at index 1 is activated. With B removed, C
    /// is reactivated; with a single window, nothing is.
    /// </summary>
    public void RemoveWindowOver(GameObject window)
    {
        Destroy(window);
        int nb = WindowsOver.transform.childCount;
        if (nb > 1)
        {
            WindowsOver.transform.GetChild(nb - 1 == window.transform.GetSiblingIndex() ? nb - 2 : nb - 1).gameObject.SetActive(true);
        }
    }

    #endregion
}

// Accès au contrôleur depuis un composant (this.GameController()).
public static class GameControllerExtensions
{
    /// <summary>
    /// The component argument is ignored; any component gets the same static instance, which is
    /// null before Awake.
    /// </summary>
    public static global::GameController GameController(this UnityEngine.Component component)
    {
        return global::GameController.This;
    }
}
