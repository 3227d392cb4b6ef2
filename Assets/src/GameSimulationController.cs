/*
 * Replays a basketball match simulation tick by tick in a Unity scene and drives the match screen
 * around it. InitPreGame checks for forfeits and stored results and prepares the arena. LaunchGame
 * then builds the MatchJoue, the 3D cast and the menus. After that, Update moves the display
 * cursor match_encours toward the tick the simulation has reached, posing players, coaches,
 * referees and the ball and playing sounds for each tick it visits. Speed menus, timeouts,
 * substitutions and megaphone orders change shared state on the MatchJoue, while quarter or
 * whole-match simulation runs on a background thread that a coroutine polls. Once the display
 * catches up, RafraichirLInterfaceApresAvoirSimule acts on the match state (quarter end, timeout,
 * final whistle, forfeit), and ClearGame tears everything down.
 */
using Assets.Prefabs.Games;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.Joue.Coachs;
using LibMETIER.Statistiques;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibSVC.Calendriers;
using LibSVC.Design;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Matchs;
using LibSVC.Metrics;
using LibSVC.Online;
using LibSVC.Options;
using LibSVC.Systemes;
using LibSVC.Tactiques;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using LibMETIER.IHM;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibLOCA;
using DIALOGS;
using LibCONSTANTES.Competitions;

public class GameSimulationController : MonoBehaviour
{
    #region E

    private const float _vitesseEnMs = 1000f / 30;

    /// <summary>
    /// Match à simuler
    /// </summary>
    private LibMETIER.Calendrier.CalendrierMatch _game;

    /// <summary>
    /// Compétition concernée par le match
    /// </summary>
    private LibMETIER.Competitions.Competition _competition;

    /// <summary>
    /// Informations de la salle
    /// </summary>
    private LibMETIER.Equipes.Salle.SalleXML _arenaDatas;

    /// <summary>
    /// Objet de la simulation du match
    /// </summary>
    [NonSerialized]
    private LibMETIER.Matchs.Joue.MatchJoue _match;

    /// <summary>
    /// Vitesse courante du match.
    /// </summary>
    private float _speedGame;

    /// <summary>
    /// Tick courant dans l'affichage 3D
    /// </summary>
    private int match_encours;

    /// <summary>
    /// Pour la gestion en fonction du temps réel.
    /// </summary>
    private TimerSimulationGame _timerSimulationGame;
    /// <summary>
    /// Chronomètre
    /// </summary>
    private Stopwatch _watch;

    private Stopwatch _controlFramerate;

    /// <summary>
    /// Savoir si on a déjà mis à jour les statistiques du match dans la BDD.
    /// </summary>
    private bool StatsAjoutees;

    /// <summary>
    /// Savoir si le match est terminé. A remettre à false à chaque fois que l'on ouvre un match.
    /// </summary>
    private bool MatchTermine;

    /// <summary>
    /// Le TM généré.
    /// </summary>
    private TimeoutController tempsMort;

    private float SauvegardeVitesseBeforeTempsMort;

    /// <summary>
    /// When set, the next Update calls RafraichirLInterfaceApresAvoirSimule whatever the speed or
    /// match state are; that method clears it again at its end, so the forced refresh runs once.
    /// </summary>
    public bool MustRefreshAfterSimulation;

    /// <summary>
    /// Vertical sync count saved by InitSalle just before it turns vSync off; ClearGame writes it
    /// back when the match is cleared.
    /// </summary>
    private int _formerVSync;

    /// <summary>
    /// Dernière valeur affichée de l'horloge des 24 secondes.
    /// </summary>
    private int _previous_temps_restant_24s;

    #endregion

    #region I
    #region references
    /// <summary>
    /// Parent of the match info windows. RefreshPages and the quarter simulation look up IPageMatch
    /// components under it, DisplayAPage reads the BlocGameController windows under it to place a
    /// new one, and ClearUI destroys its children.
    /// </summary>
    public GameObject PagesUI;
    public GameObject GameUI;
    public Arena3DController World;
    /// <summary>
    /// Prefab copied once by InitSalle into playerName1, the label shown over the player whose
    /// action requires the ball.
    /// </summary>
    public PlayerName3D playerName1Template;
    [NonSerialized]
    public PlayerName3D playerName1;
    public ExtendedButton ButtonTimeout;
    public ComboBox ButtonSubstitution;
    public ComboBox ButtonOffensiveTactics;
    public ComboBox ButtonDefensiveTactics;
    public ComboBox ButtonMegaphone;
    public SubstitutionsController SubstitutionsWindow;
    public OffensiveTacticsController offensiveTactics;
    public DefensiveTacticsController defensiveTactics;
    public ComboBox ButtonDisplay;
    public ComboBox ButtonSpeed;
    public ComboBox ButtonCamera;
    public ComboBox ButtonSound;
    public ComboBox ButtonSettings;
    public ScoreboardController Scoreboard;
    public GameSoundsController SoundSettings;
    public GameSettingsController GameSettings;


    private bool _isTimeoutStarted;

    /// <summary>
    /// Gérer le clic sur le bouton de TM
    /// </summary>
    [NonSerialized]
    private bool _isTempsMortTermine;

    /// <summary>
    /// Liste des sons du jeu.
    /// </summary>
    public Sound[] Sounds;

    #endregion
    #endregion

 
    #region M
    /// <summary>
    /// Coroutine pour la simulation
    /// </summary>
    private Coroutine coroutineSimulation;

    #endregion

    #region M
    /// <summary>
    /// Match à simuler
    /// </summary>
    public LibMETIER.Matchs.Joue.MatchJoue MatchSimulation
    {
        get { return _match; }
        set { _match = value; }
    }

    /// <summary>
    /// Vitesse courante du match.
    /// </summary>
    public float CurrentSpeed
    {
        get { return _speedGame; }
        set
        {
            // The value also goes to the simulation timer when one exists, so the timer and Update
            // use the same speed; Update advances the display by this many ticks per frame, and 0
            // means paused.
            _speedGame = value;
            if (_timerSimulationGame != null)
                _timerSimulationGame.CurrentSpeed = value;
        }
    }

    /// <summary>
    /// Tick courant dans l'affichage 3D
    /// </summary>
    public int MatchEnCours
    {
        get { return match_encours; }
    }
    #endregion

    #region P

    /// <summary>
    /// Gérer le clic sur le bouton de TM
    /// </summary>
    [NonSerialized]
    public bool TempsMortEnCours;
    #endregion

    #region U
    /// <summary>
    /// Gérer le clic sur le bouton de TM
    /// </summary>
    public bool IsTimeoutStarted
    {
        get { return _isTimeoutStarted; }
        set { _isTimeoutStarted = value; }
    }

    /// <summary>
    /// Gérer le clic sur le bouton de TM
    /// </summary>
    public bool IsTimeoutFinished
    {
        // Reading this property consumes the flag: a true result resets it to false, so only the
        // first read after it is set sees true. LaunchGame sets it to true before a match starts.
        get
        {
            if (_isTempsMortTermine == true)
            {
                _isTempsMortTermine = false;
                return true;
            }
            return false;
        }
        set { _isTempsMortTermine = value; }
    }
    #endregion

    #region F
    void Awake()
    {
        // The first watch throttles RefreshUI in Update and is restarted each time that refresh
        // runs.
        _watch = new Stopwatch();
        _watch.Start();
        _controlFramerate = new Stopwatch();
        _controlFramerate.Start();

        // Gives the substitution combo box the substitutions window's CanWeCloseTheWindow, so the
        // dropdown defers to the window about closing.
        ButtonSubstitution.CanWeCloseTheDropdowns = SubstitutionsWindow.CanWeCloseTheWindow;
    }

    void Start()
    {
    }

    /// <summary>
    /// A chaque image
    /// </summary>
    void Update()
    {
        // Nothing advances while paused. At speed 1, 2 or 4 each frame handles one display tick,
        // then moves the cursor forward by Convert.ToInt32 of the speed, so at speed 4 three ticks
        // out of four are never posed.
        if (_speedGame > 0) {
            // The display cursor may not pass the last tick the simulation produced; once it
            // reaches it, this block is skipped each frame until the simulation moves on.
            if (match_encours <= _match.BallonDuMatch.GetEnCours()) {
                GererTousLesEtats(match_encours);
                _match.GererLesEvenements(match_encours);
                GererLesBruitages(match_encours);

                // Tick suivant
                match_encours += Convert.ToInt32(_speedGame);

                // Scoreboard refreshes are spaced by about twenty frames' worth of time: at 25
                // frames per second deltaTime is about 0.04 s, so RefreshUI runs roughly every 0.8
                // s.
                if (_watch.Elapsed.TotalSeconds >= (20d * Time.deltaTime)) {
                    RefreshUI();
                    _watch.Restart();
                }

                // Pages are refreshed only when the simulation has flagged new statistics;
                // RefreshPages clears that flag afterwards.
                if (_match.NewStatsHaveBeenAdded)
                    RefreshPages();
            }
        }
        // Runs on a forced refresh, or when the display has caught up with a started match that is
        // running and no timeout is open; that is where quarter ends, timeouts and the final
        // whistle are handled. The positive-speed test keeps it from firing every frame once the
        // game has been paused there.
        if (MustRefreshAfterSimulation || (_match != null && match_encours >= _match.BallonDuMatch.GetEnCours() && MatchSimulation.EtatDuMatch != EtatsMatch.PasCommence && !TempsMortEnCours && CurrentSpeed > 0)) {
            RafraichirLInterfaceApresAvoirSimule();
        }
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Rafraichir l'interface du match
    /// </summary>
    private void RefreshUI(bool after_long_simulation = false)
    {
        // Score data is taken at the display tick, not at the simulation tick, so the scoreboard
        // matches what the 3D view shows; after a long simulation the second argument to Refresh
        // is false.
        Scoreboard.Maj_Commentaires();
        EtatScore score_tick = _match.Score.GetEtatScoreFromTick(match_encours);
        Scoreboard.Refresh(score_tick, after_long_simulation == false);
        RafraichirTooltipMegaphonButton(false);
    }

    /// <summary>
    /// Rafraichir les pages affichées du match
    /// </summary>
    /// <param name="after_long_simulation"></param>
    private void RefreshPages(bool after_long_simulation = false)
    {
        // Pages are looked up again on each call, so windows opened or closed since the previous
        // call are included.
        LibMETIER.IHM.IPageMatch[] pages = PagesUI.GetComponentsInChildren<LibMETIER.IHM.IPageMatch>();

        // How far the simulation is ahead of the display, in ticks; pages can test it with
        // DoitOnRafraichir. Example: simulation at tick 1200 and display at 1190 give 10.
        int retard_simu_ihm = _match.BallonDuMatch.GetEnCours() - match_encours;
        foreach (LibMETIER.IHM.IPageMatch p in pages)
            p.UpdateGUI(true, after_long_simulation, retard_simu_ihm, match_encours);
        SubstitutionsWindow.UpdateGUI(true, after_long_simulation, retard_simu_ihm, match_encours);

        // Clearing the flag here means Update will not refresh pages again until the simulation
        // adds more statistics.
        _match.NewStatsHaveBeenAdded = false;
    }

    #region Initialisation
    /// <summary>
    /// Initialiser les propriétés du jeu (à faire avant chaque partie)
    /// </summary>
    /// <param name="game"></param>
    public InitGameError InitPreGame(LibMETIER.Calendrier.CalendrierMatch game)
    {
        // The flags and the cursor are reset before anything can throw, so the previous match's
        // finished state does not carry over. An exception anywhere below is logged and the method
        // still returns None.
        try {
            StatsAjoutees = false;
            MatchTermine = false;

            // Infos du match
            _game = game;
            match_encours = 0;

            // Infos de la compétition
            _competition = Competitions_SVC.RechercherCompetitionDepuisLesParametres(_game.IdCompetition, _game.Type_competition, _game.Pays_id, Equipes_SVC.RechercherEquipeParId(_game.EquipeHome).Sexe);
            // The forfeit check runs first and may itself record a forfeit defeat, so ForfeitTeam
            // is returned before the stored-result check is reached.
            if (FaireCompositionEquipesIA() == false) {
                return InitGameError.ForfeitTeam;
            }
            // A match that already has a stored result is not played again.
            if (Calendrier_SVC.RechercherCountResultat(_game.IdMatch) > 0) {
                return InitGameError.AlreadyAResult;
            }

            // Infos des salles
            Equipe home = Equipes_SVC.RechercherEquipeParId(_game.EquipeHome);
            Equipe away = Equipes_SVC.RechercherEquipeParId(_game.EquipeAway);
            // For a home club whose CategorieAgeCalendrier or IdEquipeAssociee is 0, the arena
            // data come from Salle_SVC.simuAffluence with the match details. Every other home team
            // only gets the arena looked up by id. With IdSalle 0 neither call is made and
            // _arenaDatas keeps its previous value.
            if (home is EquipeClub && (((EquipeClub)home).CategorieAgeCalendrier == 0 || ((EquipeClub)home).IdEquipeAssociee == 0)) {
                if (_game.IdSalle > 0) {
                    _arenaDatas = Salle_SVC.simuAffluence(_game.IdSalle, _game.EquipeHome, _game.EquipeAway, _game.Type_competition, _game.IdCompetition, _game.IdMatch, _game.DateDuMatch, _game);
                }
            }
            else if (_game.IdSalle > 0) {
                _arenaDatas = Salle_SVC.RechercherSalleParId(_game.IdSalle);
            }

            // InitSalle reads _game, _competition and _arenaDatas, so it must come after they are
            // set above.
            InitSalle();
            ButtonSpeed.IsEnabled = true;
            ButtonCamera.IsEnabled = true;
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        return InitGameError.None;
    }

    /// <summary>
    /// Faire la composition d'équipe de chaque équipe pour générer les IA.
    /// </summary>
    /// <returns></returns>
    private bool FaireCompositionEquipesIA()
    {
        // Home is checked first, then away; the loop stops at the first team whose composition
        // fails verification.
        try {
            List<int> liste_equipes = new List<int> { _game.EquipeHome, _game.EquipeAway };
            bool continuer = true;
            for (int i = 0; i < liste_equipes.Count && continuer; i++) {
                int id_equipe = liste_equipes[i];
                bool avec_indispos = false;
                // Teams other than the user's club and the user's national team are composed with
                // unavailabilities taken into account; the user's own teams get avec_indispos
                // false.
                if (id_equipe != Partie_Memoire.Equipe_id && id_equipe != Partie_Memoire.EquipeNationaleId)
                    avec_indispos = true;
                List<LibMETIER.Equipes.CompositionEquipe> compo = Tactiques_SVC.CreerComposition(id_equipe, _game, avec_indispos);
                // Only the first item of the verification tuple is used.
                if (Tactiques_SVC.VerifierLaComposition(compo, _competition, _competition.Sexe, true).Item1 == false) {
                    // id_perdant ends up as the other team of the match: away when home failed,
                    // home when away failed. It is passed as the second argument, after the team
                    // whose composition failed.
                    int id_perdant = _game.EquipeAway;
                    if (id_perdant == id_equipe)
                        id_perdant = _game.EquipeHome;
                    Matchs_SVC.DefaiteParForfait(id_equipe, id_perdant, _game, Calendrier_SVC.RechercherMatchIsPlayoff(_game.IdMatch));
                    continuer = false;
                    // Returning false makes InitPreGame report ForfeitTeam. If an exception is
                    // thrown in the loop, it is logged and the method returns true.
                    return false;
                }
            }
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        return true;
    }
    #endregion

    #region Etat jeu
    /// <summary>
    /// Gérer l'état de chaque joueur (éventuelles modifications visuelles ou autres)
    /// </summary>
    /// <param name="match_encours"></param>
    public void GererTousLesEtats(int match_encours)
    {
        try {
            // The code assumes exactly two teams. For each team, every player slot up to NbJoueur
            // is posed before its coach, then the referees, the ball and the shot clock follow. An
            // exception stops the remaining steps for this tick and is only logged.
            for (int rang_equipe = 0; rang_equipe < 2; rang_equipe++) {
                for (int rang_joueur = 0; rang_joueur < _match.Equipes[rang_equipe].NbJoueur; rang_joueur++) {
                    GererLEtatDuJoueur(rang_equipe, rang_joueur, match_encours);
                }
                GererLEtatDuCoach(_match.Equipes[rang_equipe].Coach, match_encours);
            }

            for (int rang_arbitre = 0; rang_arbitre < _match.Arbitres.Count; rang_arbitre++) {
                GererLEtatDeLArbitre(_match.Arbitres[rang_arbitre], match_encours);
            }

            // Gestion de la balle
            GererLEtatDeLaBalle(match_encours);

            GererLEtatDuScore(match_encours);
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Si une simulation a pris du temps, il faut rafraichir l'IHM au tick courant
    /// et ne pas faire d'animations.
    /// </summary>
    public void RafraichirLInterfaceApresAvoirSimule(bool apres_simu_longue = false)
    {
        try {
            // Si une simulation s'est arrêtée, on vérifie s'il y a des joueurs user à remplacer
            bool display_subs = false;

            // S'il y a eu des remplacements
            if (_match.DesChangementsOntIlsEteEffectues) {
                // The forced flag makes the substitutions window rebuild even if it sees no
                // change; the tactics windows are refilled only when they are visible.
                SubstitutionsWindow.forcer_rafraichissement = true;
                SubstitutionsWindow.Remplir();
                if(defensiveTactics.gameObject.activeInHierarchy)
                    defensiveTactics.Remplir();
                if (offensiveTactics.gameObject.activeInHierarchy)
                    offensiveTactics.Remplir();
                // Cleared here so the same changes are not handled again on the next call. The
                // megaphone menu is rebuilt because it lists the players in the user's first five
                // slots, which a substitution may have changed.
                _match.DesChangementsOntIlsEteEffectues = false;
                // afficher le changement lié à la blessure / expulsion
                FillMegaphoneButton();
            }

            // Set by the branches that end a quarter, end the match, open a timeout, or find an
            // injured or ejected user player; it leads to the pause below.
            bool stop_time = false;
            // && binds tighter than ||: the switch runs when the display has caught up with a
            // started match, or after a long simulation that ended the match, even if the cursor
            // is behind.
            if (_match.BallonDuMatch.GetEnCours() <= match_encours && _match.EtatDuMatch != EtatsMatch.PasCommence || (apres_simu_longue && _match.EtatDuMatch == EtatsMatch.Termine))
            {
                // Each handled state sets MajDeLIHM on the match; any state not listed leaves
                // everything as it is.
                switch (_match.EtatDuMatch) {
                    case EtatsMatch.QuartTermine :
                        Fin_QuartTemps();
                        stop_time = true;
                        _match.MajDeLIHM = true;
                        break;
                    case EtatsMatch.Termine :
                        FinMatch();
                        stop_time = true;
                        _match.MajDeLIHM = true;
                        break;
                    case EtatsMatch.PauseTimeout :
                        // A one-minute timeout window is opened for a timeout pause.
                        LancerUnTempsMort(1);
                        stop_time = true;
                        _match.MajDeLIHM = true;
                        break;
                    case EtatsMatch.CestAuSujetDeLaMain_Visiteur :
                        // For both possession states, play stops only when one of the user's first
                        // five player slots holds a player at the foul limit or with Blesse equal
                        // to 2; the substitution control then opens below.
                        if (MonEquipeATElleDesExpulsesOuBlesses()) {
                            stop_time = true;
                            display_subs = true;
                        }
                        _match.MajDeLIHM = true;
                        break;
                    case EtatsMatch.CestAuSujetDeLaMain_Receveur :
                        if (MonEquipeATElleDesExpulsesOuBlesses()) {
                            stop_time = true;
                            display_subs = true;
                        }
                        _match.MajDeLIHM = true;
                        break;
                    // Both forfeit states end the match through TerminerLeMatchParForfait, which
                    // disables the speed button and calls FinMatch.
                    case EtatsMatch.ForfaitVisiteur :
                    case EtatsMatch.ForfaitReceveur :
                        TerminerLeMatchParForfait();
                        stop_time = true;
                        _match.MajDeLIHM = true;
                        break;
                }
            }

            // On met à jour l'affichage du score, du temps, etc.
            RefreshUI(apres_simu_longue);

            // Arrêt sur image pour TM / fin match
            if (stop_time) {
                // PauseGame is called without menu arguments and the speed is non-zero here, so it
                // sets the speed to 0.
                ArreterLaReactionDuPublic();
                if (CurrentSpeed != 0)
                    PauseGame(null, null, null);
            }

            // Comme il n'y a pas de fenêtres, on les affiche directement
            if (display_subs)
                DisplaySubstitutionControl(true);
            
            // Cleared after the work so a forced refresh runs once. If an exception stops the
            // method before this line, the flag stays set and Update tries again on the next
            // frame.
            MustRefreshAfterSimulation = false;
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void FinMatch()
    {
        try {
            // Envoyer les metrics
            _match.Metrics.ChangementDAffichage(0);
            _match.Metrics.ChangementDeVitesse(0);
            // Display and speed changes are recorded as 0 before the match metrics are sent.
            Metrics_SVC.EnvoyerUneMetricSurUnMatch(_match.Metrics);

            OnlineStandings_SVC.AjouterUnMatch(_match);

            ButtonSpeed.IsEnabled = false;
            ButtonCamera.IsEnabled = false;

            // On sauvegarde les stats dans la BDD.
            if (StatsAjoutees == false) {
                // StatsAjoutees keeps the statistics from being saved twice when FinMatch is
                // reached more than once for the same match, for example through Fin_QuartTemps
                // and through the Termine state. InitPreGame resets it for each match.
                Matchs_SVC.FinMatch(_match);
                StatsAjoutees = true;
            }
            
            // MatchTermine is read after a long simulation to decide how the progress panel is
            // hidden.
            _match.Score.IsMatchTermine = true;
            MatchTermine = true;

            // Arrêter le timer
            if (coroutineSimulation != null)
                StopCoroutine(coroutineSimulation);

            // Camera choices and the options file are saved at the end of every match.
            World.CameraChoice.SaveSettings();
            Options_SVC.CreerFichierParametre();

            // Afficher un message de fin.
            GameController.This.HideBackgroundPopup(false);
            // The end-of-match popup gets the calendar entry, the played match and this
            // controller, and is shown as an overlay window.
            EndGameWindowController end_game_popup = UnityEngine.Object.Instantiate(GameController.This.Prefabs.PopupEndGame).GetComponent<EndGameWindowController>();
            end_game_popup.Init(_game, _match, this);
            GameController.This.AddWindowOver(end_game_popup.gameObject, end_game_popup);
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Terminer une partie en faisant gagner l'un ou l'autre (en fonction du dernier retour de simulation rapide).
    /// </summary>
    private void TerminerLeMatchParForfait()
    {
        try {
            ButtonSpeed.IsEnabled = false;
            FinMatch();
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// S'il y a un TM on le lance
    /// Sinon on trigger le résultat du score
    /// </summary>
    private void Fin_QuartTemps()
    {
        try {
            // Avant tout, on supprime les données qui ne sont plus utilisées.
            NettoyerLesListesFinQT();
            // With NbQuartTemps 4 the halftime value is 4 / 2 + 1 = 3: a 15-minute timeout opens
            // and SangFroid becomes 2. A value of 4 sets SangFroid to 4, and 5 or more is handled
            // as overtime below.
            if (_match.Score.QuartTempsActuel == _match.Score.ReglesDuMatch.NbQuartTemps / 2 + 1) {
                LancerUnTempsMort(15);

                _match.Score.SangFroid = Convert.ToByte(2);
            }
            else if (_match.Score.QuartTempsActuel == _match.Score.ReglesDuMatch.NbQuartTemps) {
                _match.Score.SangFroid = Convert.ToByte(4);
            }
            // In overtime SangFroid takes the period number. A tie opens a one-minute break before
            // the next period; otherwise the match ends. With 4 periods, a value of 5 and a score
            // of 90–90 opens the break, while 92–90 calls FinMatch.
            if (_match.Score.QuartTempsActuel >= _match.Score.ReglesDuMatch.NbQuartTemps + 1) {

                _match.Score.SangFroid = _match.Score.QuartTempsActuel;
                if (_match.Score.GetPointsHome() == _match.Score.GetPointsAway()) {
                    LancerUnTempsMort(1);
                }
                else {
                    FinMatch();
                }
            }
            else if (_match.Score.QuartTempsActuel != _match.Score.ReglesDuMatch.NbQuartTemps / 2 + 1) {
                // on met le TM à null après le Exception car ca cause une Exception dans 
                // le FIN MATCH !!!
                tempsMort = null;
                if (tempsMort == null) {
                    // Ordinary breaks last 2 minutes, or 1.5 when the match's competition id
                    // equals Competitions_CONSTANTES.ID_NBA. Traced with 4 periods: values 2 and 4
                    // come here, while 3 (halftime) and 5 or more (overtime) take the branches
                    // above.
                    double duree = 2;
                    // Durée réduite à 1 minute 30 pour la compétition 44.
                    if (_match.ObjetMatch.IdCompetition == Competitions_CONSTANTES.ID_NBA)
                        duree = 1.5;
                    LancerUnTempsMort(duree);
                }
            }
            // The scoreboard label uses the same halftime test as above, then the ended flag set
            // by FinMatch, and otherwise shows the end-of-quarter text.
            if (_match.Score.QuartTempsActuel == (_match.Score.ReglesDuMatch.NbQuartTemps / 2) + 1) {
                Scoreboard.SetComment(Localisation.GetStringFromResources("MI_TEMPS"), Color.black, Color.white);
            }
            else if (_match.Score.IsMatchTermine) {
                Scoreboard.SetComment(Localisation.GetStringFromResources("FIN_MATCH"), Color.black, Color.white);
            }
            else {
                Scoreboard.SetComment(Localisation.GetStringFromResources("FIN_QUART_TEMPS"), Color.black, Color.white);
            }

            // Timeout counts are redrawn, then the scoreboard with the long-simulation flag, and
            // then the team foul displays are reset for the new period.
            RefreshTimeouts();

            // Rafraichir l'interface
            RefreshUI(true);
            Scoreboard.IniResetFouls(true, true);
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Afficher la fenêtre des remplacements
    /// </summary>
    void DisplaySubstitutionControl(bool stopTime)
    {
        // Pauses only when asked to and when the game is still running; the dropdown is then
        // opened with a forced refresh of the window.
        if (CurrentSpeed != 0 && stopTime)
            PauseGame(null, null, null);

        SubstitutionsWindow.forcer_rafraichissement = true;
        ButtonSubstitution.Show();
    }

    /// <summary>
    /// Arrêter toutes les réactions du public dues au jeu sur le terrain
    /// </summary>
    private void ArreterLaReactionDuPublic()
    {
    }

    /// <summary>
    /// Vérifier si l'équipe de l'user a des expulsés ou blessés
    /// </summary>
    /// <returns></returns>
    private bool MonEquipeATElleDesExpulsesOuBlesses()
    {
        // Only teams not run by the AI are checked, and only their player slots 0 to 4; empty
        // slots are skipped. The search stops at the first player who has at least FauteMax fouls
        // or Blesse equal to 2. An exception is logged and the result found so far is returned.
        bool fini = false;
        try {
            byte[] equipes = new byte[2] { 0, 1 };
            for (int i = 0; i < equipes.Length && fini == false; i++) {
                if (_match.IsEquipeIA(equipes[i]) == false) {
                    byte rang_equipe = equipes[i];
                    for (int rang_joueur = 0; rang_joueur < 5 && fini == false; rang_joueur++) {
                        if (_match.Equipes[rang_equipe].Joueurs[rang_joueur] != null) {
                            if (_match.Equipes[rang_equipe].Joueurs[rang_joueur].Stats.Fautes >= _match.Score.FauteMax
                              || _match.Equipes[rang_equipe].Joueurs[rang_joueur].Blesse == 2) {
                                fini = true;
                            }
                        }
                    }
                }
            }
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        return fini;
    }

    /// <summary>
    /// Nettoyer la liste des bruitages, des changements à jour publique, les évènements et les listes dans la partie jouée.
    /// </summary>
    public void NettoyerLesListesFinQT()
    {
        try {
            // The cut point keeps the last 1000 simulated ticks. This method is also reached from
            // the background simulation threads through NettoyageMatch. Example: simulation at
            // 5000 and display at 4200 give a cut of 4000; 4200 − 4000 = 200 ≥ 50, so the
            // histories are trimmed by 4000 and every stored tick is shifted down by 4000, leaving
            // the display at 200. With the display at 4020 the gap is 20 and nothing changes.
            int tick_courant = _match.BallonDuMatch.GetEnCours() - 1000;
            if (tick_courant >= 0 && match_encours - tick_courant >= 50) {
                // Ball, score, every player slot, every referee and both coaches are trimmed by
                // the same count, so a given tick still reads matching states from each of them.
                _match.BallonDuMatch.SupprimerLesXPremiers(tick_courant);
                _match.Score.SupprimerLesXPremiers(tick_courant);
                for (int e = 0; e < 2; e++) {
                    for (int i = 0; i < _match.Equipes[e].NbJoueur; i++) {
                        (_match.Equipes[e].Joueurs[i]).SupprimerLesXPremiers(tick_courant);
                    }
                }
                for (int i = 0; i < _match.Arbitres.Count; i++) {
                    (_match.Arbitres[i]).SupprimerLesXPremiers(tick_courant);
                }

                for (int e = 0; e < _match.Equipes.Length; e++) {
                    (_match.Equipes[e].Coach).SupprimerLesXPremiers(tick_courant);
                }

                // The index is moved from −1 to 0 so the rebase loop below starts at the first
                // comment.
                if (Scoreboard.commentaire_actuel == -1)
                    Scoreboard.commentaire_actuel = 0;

                // On met a jour les commentaires dans le match avant du supprimer la liste des ticks
                for (int i = Scoreboard.commentaire_actuel; i < _match.Score.ListeDesCommentaires.Count; i++) {
                    // Only comments from commentaire_actuel onward are rebased, so their start
                    // ticks line up with the shifted cursor.
                    _match.Score.ListeDesCommentaires[i].EnCoursBalleDebut -= tick_courant;
                }

                // On supprime les bruitages déjà effectués.
                for (int i = 0; i < _match.ListeDesBruitages.Count; i++) {
                    _match.ListeDesBruitages[i].EnCoursDuBruitage -= tick_courant;
                }
                // Sounds whose rebased tick is 0 or less fall inside the trimmed range and are
                // dropped; the rest keep their order.
                _match.ListeDesBruitages.RemoveAll(u => u.EnCoursDuBruitage <= 0);

                for (int i = 0; i < _match.ListeDesEvenements.Count; i++) {
                    // Events are shifted but none are removed here.
                    _match.ListeDesEvenements[i].TickSurLequelJeMApplique -= tick_courant;
                }
                // On met à jour les changements d'humeur à venir du public.
                for (int i = 0; i < _match.Score._futurChangementPublic.Count; i++) {
                    // Future crowd mood changes are tuples, so each one is rebuilt with its tick
                    // shifted and the same mood byte.
                    int tick = _match.Score._futurChangementPublic[i].Item1 - tick_courant;
                    byte nouvelle_humeur = _match.Score._futurChangementPublic[i].Item2;
                    _match.Score._futurChangementPublic[i] = new LibMETIER.Matchs.Joue.TupleChangeStateCrowd(tick, nouvelle_humeur);
                }

                // The display cursor is shifted last, by the same amount as every stored tick.
                match_encours -= tick_courant;
            }
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Initialiser le menu déroulant avec toutes les possibilités pour les mégaphones
    /// </summary>
    public void FillMegaphoneButton()
    {
        try {
            List<ComboBox.OptionData> data = new List<ComboBox.OptionData>();

            // The menu is rebuilt from scratch on every call.
            ButtonMegaphone.ClearItems();

            // UserId is used directly as the index into Equipes.
            byte rang_user = MatchSimulation.UserId;

            // One entry is added for each of the user team's slots 0 to 4. Its six children are
            // four next-possession shot orders, each tagged with a ProchainSystemeObjet that holds
            // the player id and the shot type and handled by TakeShotNextPossession, and then
            // calm-down and congratulate orders tagged with the player.
            for (int rang_joueur = 0; rang_joueur < 5; rang_joueur++) {
                int id = MatchSimulation.Equipes[rang_user].Joueurs[rang_joueur].ObjetJoueur.EtatCivil.IdJoueur;
                var itemParent = new ComboBox.OptionData(MatchSimulation.Equipes[rang_user].Joueurs[rang_joueur].ObjetJoueur.EtatCivil.NomComplet, null, MatchSimulation.Equipes[rang_user].Joueurs[rang_joueur]);
                itemParent.children.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("GAME_NEXT_PLAY_DRIVE"), tag: new ProchainSystemeObjet(rang_user) { IdDuJoueur = id, TypeTir = TypeFinSysteme.DRIVE }, clickEventHyperlink: TakeShotNextPossession));
                itemParent.children.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("GAME_NEXT_PLAY_INSIDE"), tag: new ProchainSystemeObjet(rang_user) { IdDuJoueur = id, TypeTir = TypeFinSysteme.INTERIEUR }, clickEventHyperlink: TakeShotNextPossession));
                itemParent.children.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("GAME_NEXT_PLAY_2PTS"), tag: new ProchainSystemeObjet(rang_user) { IdDuJoueur = id, TypeTir = TypeFinSysteme.PERIMETRE_2 }, clickEventHyperlink: TakeShotNextPossession));
                itemParent.children.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("GAME_NEXT_PLAY_3PTS"), tag: new ProchainSystemeObjet(rang_user) { IdDuJoueur = id, TypeTir = TypeFinSysteme.PERIMETRE_3 }, clickEventHyperlink: TakeShotNextPossession));
                itemParent.children.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("GAME_NEXT_PLAY_CALMDOWN"), tag: MatchSimulation.Equipes[rang_user].Joueurs[rang_joueur], clickEventHyperlink: CalmDown));
                itemParent.children.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("GAME_NEXT_PLAY_CONGRATULATE"), tag: MatchSimulation.Equipes[rang_user].Joueurs[rang_joueur], clickEventHyperlink: Congratulate));
                data.Add(itemParent);
            }

            // The last entry opens the custom play window when clicked. Its children are the
            // recently called plays that still exist among the match's systems, matched by
            // IdSysteme, each tagged with its Systeme for ChooseCustomPlay.
            ComboBox.OptionData itemParent2 = new ComboBox.OptionData(Localisation.GetStringFromResources("GAME_TACTICS_CUSTOM_PLAY"), clickEventHyperlink: callCustomPlay);
            foreach (int play in NextPlayController.LastPlaysCalled) {
                LibMETIER.Systemes.Systeme systeme_choisi = _match.Systemes.Where(u => u.IdSysteme == play).FirstOrDefault();
                if (systeme_choisi != null) {
                    itemParent2.children.Add(new ComboBox.OptionData(systeme_choisi.Nom, tag: systeme_choisi, clickEventHyperlink: ChooseCustomPlay));
                }
            }
            data.Add(itemParent2);

            ButtonMegaphone.AddItems(data);

            // Forced, so the tooltip and badge are rebuilt even when the pending choice has not
            // changed.
            RafraichirTooltipMegaphonButton(true);
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void ChooseCustomPlay(RectTransform rectTransform, object controller, object tag)
    {
        try {
            Systeme systeme_choisi = null;
            // The tag may be the Systeme itself or the menu item that wraps it in its Tag.
            if (tag is Systeme) {
                systeme_choisi = (Systeme)tag;
            }
            else if (tag is ComboBox.OptionData) {
                ComboBox.OptionData data = (ComboBox.OptionData)tag;
                systeme_choisi = (Systeme)data.Tag;
            }

            // Only IdSysteme is filled in, so RafraichirTooltipMegaphonButton describes this
            // choice through its system branch.
            ProchainSystemeObjet choix = new ProchainSystemeObjet(_match.UserId);
            choix.IdSysteme = systeme_choisi.IdSysteme;
            if (choix != null) {
                // The choice is written under the match's LockChoixFuturSysteme, the same lock
                // TakeShotNextPossession uses.
                lock (_match.LockChoixFuturSysteme) {
                    _match.ChoixFuturSysteme = choix;
                }
            }
            // The play is added to NextPlayController's recent list before the menu is rebuilt, so
            // it appears among the custom play children.
            NextPlayController.RememberPlay(systeme_choisi.IdSysteme);
            FillMegaphoneButton();
        } catch (Exception exc) {
            Monitoring.Exception(exc, "NextPlay > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void Congratulate(RectTransform rectTransform, object controller, object tag)
    {
        try {
            // The tag here is the clicked menu item, and the player is stored in its Tag.
            var item = (ComboBox.OptionData)tag;
            var joueur = (JoueurMatchJoue)item.Tag;

            // CoachCongratulatesPlayer takes the player's rank in the user's team, found from the
            // player id, while CalmPlayerDownCoach below takes the id itself.
            MatchSimulation.CoachCongratulatesPlayer(MatchSimulation.UserId, MatchSimulation.Equipes[MatchSimulation.UserId].RechercherRangJoueurAPartirDeLId(joueur.ObjetJoueur.EtatCivil.IdJoueur));
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void CalmDown(RectTransform rectTransform, object controller, object tag)
    {
        try {
            var item = (ComboBox.OptionData)tag;
            var joueur = (JoueurMatchJoue)item.Tag;

            MatchSimulation.CalmPlayerDownCoach(MatchSimulation.UserId, joueur.ObjetJoueur.EtatCivil.IdJoueur);
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void TakeShotNextPossession(RectTransform rectTransform, object controller, object tag)
    {
        try {
            var item = (ComboBox.OptionData)tag;
            var choix = (ProchainSystemeObjet)item.Tag;

            // Orders with no player id are ignored; the tooltip is refreshed while the lock is
            // still held.
            if (choix.IdDuJoueur > 0) {
                lock (MatchSimulation.LockChoixFuturSysteme) {
                    MatchSimulation.ChoixFuturSysteme = choix;
                    RafraichirTooltipMegaphonButton();
                }
            }
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void callCustomPlay(RectTransform rectTransform, object controller, object tag)
    {
        try {
            // The custom play window opens as an overlay, with this controller and the user's team
            // rank.
            GameController.This.HideBackgroundPopup(false);
            NextPlayController systemChoice = UnityEngine.Object.Instantiate(GameController.This.Prefabs.GameNextPlay).GetComponent<NextPlayController>();
            systemChoice.Init(this, _match.UserId);
            GameController.This.AddWindowOver(systemChoice.gameObject, systemChoice);
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void RafraichirTooltipMegaphonButton(bool force = false)
    {
        try {
            // The button's Tag holds the last choice shown, so the text is rebuilt only when the
            // match holds a different choice object or a refresh is forced; RefreshUI calls this
            // without force on each throttled refresh.
            if (_match.ChoixFuturSysteme != ButtonMegaphone.Tag || force) {
                if (_match.ChoixFuturSysteme != null) {
                    lock (_match.ChoixFuturSysteme) {
                        string t = string.Empty;
                        // A quick order has the user's rank, a player id above 0 and a shot type
                        // of 0 or more; its text is the player's name followed by the shot type
                        // label.
                        if (_match.ChoixFuturSysteme.RangEquipe == _match.UserId && _match.ChoixFuturSysteme.IdDuJoueur > 0 && _match.ChoixFuturSysteme.TypeTir >= 0) {
                            int rang = _match.Equipes[_match.UserId].RechercherRangJoueurAPartirDeLId(_match.ChoixFuturSysteme.IdDuJoueur);
                            string nom = _match.Equipes[_match.UserId].Joueurs[rang].ObjetJoueur.EtatCivil.NomComplet;
                            t = Localisation.GetStringFromResources("NEXT_SYSTEM_QUICK") + Localisation.GetColon() + nom + " -> ";
                            switch (_match.ChoixFuturSysteme.TypeTir) {
                                case TypeFinSysteme.PERIMETRE_3:
                                    t += Localisation.GetStringFromResources("JOUEUR_DETAIL_3P");
                                    break;
                                case TypeFinSysteme.PERIMETRE_2:
                                    t += Localisation.GetStringFromResources("JOUEUR_DETAIL_2P");
                                    break;
                                case TypeFinSysteme.DRIVE:
                                    t += Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIVE");
                                    break;
                                case TypeFinSysteme.INTERIEUR:
                                    t += Localisation.GetStringFromResources("JOUEUR_DETAIL_INT");
                                    break;
                            }
                        }
                        else {
                            // Any other choice is read as a play looked up by IdSysteme.
                            // JoueurQuiTire counts from 1, so a value of 3 names the player in
                            // slot 2. An unknown id leaves the text empty, but the badge is still
                            // set.
                            LibMETIER.Systemes.Systeme systeme_choisi = _match.RechercherSystemeParId(_match.ChoixFuturSysteme.IdSysteme);
                            if (systeme_choisi != null) {
                                int rang = systeme_choisi.JoueurQuiTire - 1;
                                string nom = _match.Equipes[_match.UserId].Joueurs[rang].ObjetJoueur.EtatCivil.NomComplet;
                                t = nom + " -> ";
                                switch (systeme_choisi.TypeDeFinDuSysteme) {
                                    case TypeFinSysteme.PERIMETRE_3:
                                        t += Localisation.GetStringFromResources("JOUEUR_DETAIL_3P");
                                        break;
                                    case TypeFinSysteme.PERIMETRE_2:
                                        t += Localisation.GetStringFromResources("JOUEUR_DETAIL_2P");
                                        break;
                                    case TypeFinSysteme.DRIVE:
                                        t += Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIVE");
                                        break;
                                    case TypeFinSysteme.INTERIEUR:
                                        t += Localisation.GetStringFromResources("JOUEUR_DETAIL_INT");
                                        break;
                                }
                                t += " (" + systeme_choisi.Nom + ")";
                            }
                        }
                        // Any pending choice shows a "1" badge; when there is no choice, both the
                        // tooltip and the badge are cleared.
                        ButtonMegaphone.SetNotification("1", GameController.This.StylesResources.ColorGreen, GameController.This.StylesResources.ColorTextSwitched);
                        ButtonMegaphone.Tooltip = t;
                    }
                }
                else {
                    ButtonMegaphone.Tooltip = null;
                    ButtonMegaphone.SetNotification(null);
                }
                ButtonMegaphone.Tag = _match.ChoixFuturSysteme;
            }
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion
    #region Bruitages
    /// <summary>
    /// Générer les bruitages en focntion du tick
    /// </summary>
    /// <param name="match_encours"></param>
    private void GererLesBruitages(int match_encours)
    {
        try {
            // The list is consumed from the front, which assumes sounds are kept in tick order.
            // Sounds older than the current tick are dropped unplayed: at speed 4 the cursor goes
            // from 8 to 12, so a sound at tick 10 is discarded on the next call.
            while (_match.ListeDesBruitages.Count > 0 && _match.ListeDesBruitages[0].EnCoursDuBruitage < match_encours)
                _match.ListeDesBruitages.RemoveAt(0);

            // Every sound for exactly this tick is removed, but it is played only at speeds of 2
            // or less.
            while (_match.ListeDesBruitages.Count > 0 && _match.ListeDesBruitages[0].EnCoursDuBruitage == match_encours) {
                // On ne joue le bruitage que si on est à 2 de vitesse ou moins
                if (_speedGame <= 2.0f)
                    EffectuerLeBruitage(_match.ListeDesBruitages[0]);
                _match.ListeDesBruitages.RemoveAt(0);
            }
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Effectuer un Bruitage
    /// </summary>
    /// <param name="bruitage"></param>
    private void EffectuerLeBruitage(LibMETIER.Matchs.Joue.Bruitage bruitage)
    {
        try {
            // Nothing plays while game sounds are turned off in the options.
            if (Options_Memoire.Params.SoundsGameActivated)
            {
                switch (bruitage.TypeDeBruitageAFaire)
                {
                    case Bruitage.TypeDeBruitage.FIN_QUARTTEMPS:
                        AudioSource source = World.AudioSourceArena;
                        // Sounds are found by name in the Sounds array, and a missing name skips
                        // that sound. The buzzer plays on the arena source; shot, catch and block
                        // sounds play on the ball's AudioSource.
                        Sound sound_buzzer = Sounds.Where(u => u.name == "buzzer").FirstOrDefault();
                        if (sound_buzzer != null) {
                            sound_buzzer.SetAudioSource(source);
                            source.Play();
                        }
                        break;
                    case Bruitage.TypeDeBruitage.PANIER_REUSSI:
                        AudioSource source2 = World.Ball.GetComponent<AudioSource>();
                        Sound sound2 = Sounds.Where(u => u.name == "shoot_in").FirstOrDefault();
                        if (sound2 != null) {
                            sound2.SetAudioSource(source2);
                            source2.Play();
                        }
                        break;
                    case Bruitage.TypeDeBruitage.PANIER_REUSSI_AVEC_FAUTE:
                        AudioSource source3 = World.Ball.GetComponent<AudioSource>();
                        Sound sound3 = Sounds.Where(u => u.name == "shoot_in").FirstOrDefault();
                        if (sound3 != null) {
                            sound3.SetAudioSource(source3);
                            source3.Play();
                        }
                        // For the foul variants, the sound's Tag is the index of the referee whose
                        // own AudioSource plays 0.3 s after the basket sound.
                        Referee3DController scriptref = (Referee3DController)MatchSimulation.Arbitres[Convert.ToInt32(bruitage.Tag)].Representation3D;
                        scriptref.GetComponent<AudioSource>().PlayDelayed(0.3f);
                        break;
                    case Bruitage.TypeDeBruitage.PANIER_RATE:
                        AudioSource source4 = World.Ball.GetComponent<AudioSource>();
                        Sound sound4 = Sounds.Where(u => u.name == "shoot_out").FirstOrDefault();
                        if (sound4 != null) {
                            sound4.SetAudioSource(source4);
                            source4.Play();
                        }
                        break;
                    case Bruitage.TypeDeBruitage.PANIER_RATE_AVEC_FAUTE:
                        AudioSource source5 = World.Ball.GetComponent<AudioSource>();
                        Sound sound5 = Sounds.Where(u => u.name == "shoot_out").FirstOrDefault();
                        if (sound5 != null) {
                            sound5.SetAudioSource(source5);
                            source5.Play();
                        }
                        Referee3DController scriptref2 = (Referee3DController)MatchSimulation.Arbitres[Convert.ToInt32(bruitage.Tag)].Representation3D;
                        scriptref2.GetComponent<AudioSource>().PlayDelayed(0.3f);
                        break;
                    case Bruitage.TypeDeBruitage.RECEPTION_PASSE:
                        AudioSource source7 = World.Ball.GetComponent<AudioSource>();
                        Sound sound_catch = Sounds.Where(u => u.name == "catch").FirstOrDefault();
                        if (sound_catch != null) {
                            sound_catch.SetAudioSource(source7);
                            source7.Play();
                        }
                        break;
                    case Bruitage.TypeDeBruitage.SIFFLET_FAUTE:
                        Referee3DController scriptref5 = (Referee3DController)MatchSimulation.Arbitres[Convert.ToInt32(bruitage.Tag)].Representation3D;
                        scriptref5.GetComponent<AudioSource>().Play();
                        break;
                    case Bruitage.TypeDeBruitage.CONTRE:
                        AudioSource source8 = World.Ball.GetComponent<AudioSource>();
                        Sound sound8 = Sounds.Where(u => u.name == "block").FirstOrDefault();
                        if (sound8 != null) {
                            sound8.SetAudioSource(source8);
                            source8.Play();
                        }
                        break;
                }
            }
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Le volume est entre 0 et 1.
    /// </summary>
    /// <param name="value"></param>
    public void SetVolume(float value)
    {
        // The same value is applied to the arena, the ball and each referee's AudioSource.
        World.AudioSourceArena.volume = value;
        World.Ball.GetComponent<AudioSource>().volume = value;
        for (int rang_arbitre = 0; rang_arbitre < MatchSimulation.Arbitres.Count; rang_arbitre++) {
            Referee3DController controller = (Referee3DController)MatchSimulation.Arbitres[rang_arbitre].Representation3D;
            controller.GetComponent<AudioSource>().volume = value;
        }
    }
    #endregion

    #region Etats des joueurs/ball
    /// <summary>
    /// Gérer l'état du joueur afin de jouer sur les animations, etc.
    /// </summary>
    /// <param name="rang_equipe"></param>
    /// <param name="rang_joueur"></param>
    /// <param name="match_en_cours"></param>
    private void GererLEtatDuJoueur(int rang_equipe, int rang_joueur, int match_en_cours)
    {
        try {
            // The player's state is read at the given tick. Its action supplies the animation
            // data, and the data give the point to face.
            JoueurMatchJoue joueur = _match.Equipes[rang_equipe].Joueurs[rang_joueur];
            IElementAction istep_ag = joueur.GetEtatFromTicks(match_en_cours).ActionAssociee;
            // Item3 of the result is the point to face; Item1, when not null, carries the animator
            // state name in its own Item1.
            AnimationToDisplay datas = istep_ag.GetAnimationAssociee(joueur, _match, match_en_cours);
            Player3DController scriptcompositionplayer = (Player3DController)joueur.Representation3D;

            // On ajuste le Look at pour correspondre au clipping.
            Position pos = Representations_CONSTANTES.ConvertirUnePositionDansLeRepere3D(datas.Item3);

            // Look At
            SetLookAt(scriptcompositionplayer, new Vector3((float)pos.X, (float)pos.Y, (float)pos.Z));

            EtatHumain etat = joueur.GetEtatFromTicks(match_en_cours);
            Position p = Representations_CONSTANTES.ConvertirUnePositionDansLeRepere3D(etat.PositionOuJeSuis);
            Vector3 final_position = new Vector3((float)p.X, (float)p.Y, (float)p.Z);
            MoveHuman(scriptcompositionplayer, final_position);

            // Lancer l'état associé.
            if (datas.Item1 != null) {
                // The animation is started only if it is not already the current state on layer 0,
                // so a running state is not restarted every frame; its speed is set to the game
                // speed at that moment.
                if (!scriptcompositionplayer.animator.GetCurrentAnimatorStateInfo(0).IsName(datas.Item1.Item1)) {
                    scriptcompositionplayer.animator.Play(datas.Item1.Item1, 0);
                    scriptcompositionplayer.animator.speed = _speedGame;
                }
            }

            // S'il a la balle
            if (istep_ag.DoitPossederLaBalle) {
                // The name label follows the player whose action requires the ball;
                // ShowGameplayBall and a visible world ball hide it again.
                playerName1.SetPlayerName(scriptcompositionplayer, joueur, World.cameraWorld, final_position, World.CameraChoice.TypeCamera);
                playerName1.gameObject.SetActive(true);
            }
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Gérer l'état de l'arbitre afin de jouer sur les animations, etc.
    /// </summary>
    /// <param name="arbitre"></param>
    /// <param name="match_en_cours"></param>
    private void GererLEtatDeLArbitre(ArbitreMatch arbitre, int match_en_cours)
    {
        try {
            // Same steps as for players, except the referee is moved before turning and gets no
            // name label.
            IElementAction istep_ag = arbitre.GetEtatFromTicks(match_en_cours).ActionAssociee;
            AnimationToDisplay datas = istep_ag.GetAnimationAssociee(arbitre, _match, match_en_cours);
            Referee3DController scriptcompositionplayer = (Referee3DController)arbitre.Representation3D;

            EtatHumain etat = arbitre.GetEtatFromTicks(match_en_cours);
            Position p = Representations_CONSTANTES.ConvertirUnePositionDansLeRepere3D(etat.PositionOuJeSuis);
            MoveHuman(scriptcompositionplayer, new Vector3((float)p.X, (float)p.Y, (float)p.Z));

            // On ajuste le Look at pour correspondre au clipping.
            Position pos = Representations_CONSTANTES.ConvertirUnePositionDansLeRepere3D(datas.Item3);

            // Look At
            SetLookAt(scriptcompositionplayer, new Vector3((float)pos.X, (float)pos.Y, (float)pos.Z));

            // On lance l'animation associée.
            if (datas.Item1 != null) {
                if (!scriptcompositionplayer.animator.GetCurrentAnimatorStateInfo(0).IsName(datas.Item1.Item1)) {
                    scriptcompositionplayer.animator.Play(datas.Item1.Item1, 0);
                    scriptcompositionplayer.animator.speed = _speedGame;
                }
            }
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Gérer l'état du coach afin de jouer sur les animations, etc.
    /// </summary>
    /// <param name="coach"></param>
    /// <param name="match_en_cours"></param>
    private void GererLEtatDuCoach(CoachMatchJoue coach, int match_en_cours)
    {
        try {
            // Coaches follow the referee pattern: move, turn, then start the animation if it is
            // not already playing.
            IElementAction istep_ag = coach.GetEtatFromTicks(match_en_cours).ActionAssociee;
            AnimationToDisplay datas = istep_ag.GetAnimationAssociee(coach, _match, match_en_cours);
            Coach3DController scriptcompositioncoach = (Coach3DController)coach.Representation3D;

            EtatHumain etat = coach.GetEtatFromTicks(match_en_cours);
            Position p = Representations_CONSTANTES.ConvertirUnePositionDansLeRepere3D(etat.PositionOuJeSuis);
            MoveHuman(scriptcompositioncoach, new Vector3((float)p.X, (float)p.Y, (float)p.Z));

            // On ajuste le Look at pour correspondre au clipping.
            Position pos = Representations_CONSTANTES.ConvertirUnePositionDansLeRepere3D(datas.Item3);

            // Look At
            SetLookAt(scriptcompositioncoach, new Vector3((float)pos.X, (float)pos.Y, (float)pos.Z));

            // On lance l'animation associée.
            if (datas.Item1 != null) {
                if (!scriptcompositioncoach.animator.GetCurrentAnimatorStateInfo(0).IsName(datas.Item1.Item1)) {
                    scriptcompositioncoach.animator.Play(datas.Item1.Item1, 0);
                    scriptcompositioncoach.animator.speed = _speedGame;
                }
            }
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void SetLookAt(Human3DController human, Vector3 positionToLookAt)
    {
        // The target's z is set to 0 before the direction is taken, and z is the up axis passed to
        // LookRotation.
        positionToLookAt.z = 0;
        Vector3 relativePos = positionToLookAt - human.Rigidbody.position;
        // the second argument, upwards, defaults to Vector3.up
        if (relativePos != Vector3.zero) {

            // When the target equals the current position the rotation is left unchanged, since
            // LookRotation needs a non-zero direction.
            Quaternion rotation = Quaternion.LookRotation(relativePos, new Vector3(0, 0, 1));
            human.Rigidbody.MoveRotation(rotation);
        }
    }

    private void MoveHuman(Human3DController human, Vector3 positionToMove)
    {
        // Move the coach
        Vector3 diff = positionToMove - human.Rigidbody.position;
        // Gaps of 0.1 units or less are ignored; larger gaps move the body straight onto the
        // target through Rigidbody.MovePosition.
        if (diff.magnitude > 0.1) {
            human.Rigidbody.MovePosition(human.Rigidbody.position + diff);
        }
    }

    /// <summary>
    /// Gérer les personnes (équipes & arbitres) qui ont la balle
    /// </summary>
    /// <param name="match_encours"></param>
    private void GererLEtatDuScore(int match_encours)
    {
        try {
            int possesseur = _match.Score.GetEtatScoreFromTick(match_encours).RangEquipeQuiPossedeLaBalle;
            // The 24-second value is in milliseconds, and integer division gives whole seconds:
            // 23999 becomes 23.
            int temps_restant_s = _match.Score.GetEtatScoreFromTick(match_encours).TempsRestantSurLes24Secondes / 1000;

            bool gerer_shotclock = false;
            // The 3D clock is updated only when the whole-second value changes.
            if (_previous_temps_restant_24s != temps_restant_s) {
                _previous_temps_restant_24s = temps_restant_s;
                gerer_shotclock = true;
            }

            if (gerer_shotclock) {
                World.SetClockPossession(temps_restant_s);
            }
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void ShowGameplayBall()
    {
        try {
            Position p_ball = Representations_CONSTANTES.ConvertirUnePositionDansLeRepere3D(_match.BallonDuMatch.GetPositionFromTicks(match_encours));

            // When the ball is already under BallParent, it is moved with MovePosition. Otherwise
            // its previous holder is deactivated, the ball is reparented keeping its local values,
            // and BallParent is placed directly.
            bool deja_parent = World.Ball.transform.parent.gameObject == World.BallParent.gameObject;
            if (!deja_parent) {
                World.Ball.transform.parent.gameObject.SetActive(false);
                World.Ball.transform.SetParent(World.BallParent.transform, false);
                World.BallParent.gameObject.SetActive(true);
            }

            MoveBallFromWorld(new Vector3((float)p_ball.X, (float)p_ball.Y, (float)p_ball.Z), deja_parent);
            playerName1.gameObject.SetActive(false);
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void ShowAnimationBall(Human3DController human3DController)
    {
        try {
            // Takes the team in possession at the display tick. Only that team's slots 0 to 4 and
            // the referees have their ball props hidden, except for the given controller.
            int rang_equipe = _match.Score.GetEtatScoreFromTick(match_encours).RangEquipeQuiPossedeLaBalle;

            // On cache la balle de chaque joueur de possession.
            for (int i = 0; i < 5; i++) {
                Player3DController script = (Player3DController)_match.Equipes[rang_equipe].Joueurs[i].Representation3D;
                if (script != human3DController)
                    script.ballAssociated.SetActive(false);
            }
            for (int i = 0; i < _match.Arbitres.Count; i++) {
                Referee3DController script = (Referee3DController)_match.Arbitres[i].Representation3D;
                if (script != human3DController)
                    script.ballAssociated.SetActive(false);
            }

            // On met la balle en tant qu'enfant du joueur qui a la balle.
            World.Ball.transform.parent.gameObject.SetActive(false);
            // Reparented with worldPositionStays false, so the ball takes its local placement
            // under the holder's ball prop.
            World.Ball.transform.SetParent(human3DController.ballAssociated.transform, false);
            human3DController.ballAssociated.SetActive(true);
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Gérer l'état de la balle en fonction du tick
    /// </summary>
    /// <param name="match_encours"></param>
    private void GererLEtatDeLaBalle(int match_encours)
    {
        try {
            // The local match_en_cours is the simulation's current tick. States are read only when
            // the display tick is strictly below it.
            int match_en_cours = MatchSimulation.BallonDuMatch.GetEnCours();
            if (match_encours < match_en_cours) {
                EtatBalle etat = MatchSimulation.BallonDuMatch.GetEtatBalleFromTicks(match_encours);
                EtatBalle next_etat = (match_encours + 1) < match_en_cours ? MatchSimulation.BallonDuMatch.GetEtatBalleFromTicks(match_encours + 1) : null;
                Position p_ball = Representations_CONSTANTES.ConvertirUnePositionDansLeRepere3D(etat.PositionDeLaBalle);

                // A visible gameplay ball lives under BallParent, and the name label is hidden
                // while it is shown.
                if (etat.IsGameplayBallVisible) {
                    bool deja_parent = World.Ball.transform.parent.gameObject == World.BallParent.gameObject;
                    if (deja_parent) {
                        MoveBallFromWorld(new Vector3((float)p_ball.X, (float)p_ball.Y, (float)p_ball.Z), true);
                    }
                    else {
                        World.Ball.transform.parent.gameObject.SetActive(false);
                        World.Ball.transform.SetParent(World.BallParent.transform, false);
                        World.BallParent.gameObject.SetActive(true);
                        MoveBallFromWorld(new Vector3((float)p_ball.X, (float)p_ball.Y, (float)p_ball.Z), false);
                    }
                    playerName1.gameObject.SetActive(false);
                }
                else {
                    // Otherwise the ball goes to the ball prop of the player or referee holding
                    // it, and the previous parent is deactivated only when it differs from the new
                    // one. A holder of any other type leaves the ball where it is.
                    if (etat.Representation3DQuiALaBalle != null) {
                        Transform parent = World.Ball.transform.parent;
                        if (etat.Representation3DQuiALaBalle is Player3DController) {

                            bool deja_parent = parent == ((Player3DController)etat.Representation3DQuiALaBalle).ballAssociated.transform;
                            if (!deja_parent) {
                                World.Ball.transform.SetParent(((Player3DController)etat.Representation3DQuiALaBalle).ballAssociated.transform, false);
                                ((Player3DController)etat.Representation3DQuiALaBalle).ballAssociated.SetActive(true);
                                World.Ball.transform.parent.gameObject.SetActive(true);
                                if (parent != World.Ball.transform.parent)
                                    parent.gameObject.SetActive(false);
                            }
                        }
                        else if (etat.Representation3DQuiALaBalle is Referee3DController) {
                            bool deja_parent = parent == ((Referee3DController)etat.Representation3DQuiALaBalle).ballAssociated.transform;
                            if (!deja_parent) {
                                World.Ball.transform.SetParent(((Referee3DController)etat.Representation3DQuiALaBalle).ballAssociated.transform, false);
                                ((Referee3DController)etat.Representation3DQuiALaBalle).ballAssociated.SetActive(true);
                                World.Ball.transform.parent.gameObject.SetActive(true);
                                if (parent != World.Ball.transform.parent)
                                    parent.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void MoveBallFromWorld(Vector3 vector3, bool movePosition)
    {
        try {
            // When the ball was already under BallParent, it moves through the Rigidbody; right
            // after a reparent its transform is set directly so it does not travel from its old
            // spot.
            if (movePosition) {
                Vector3 diff = vector3 - World.BallParent.position;
                World.BallParent.MovePosition(World.BallParent.position + diff);
            }
            else {
                World.BallParent.transform.position = vector3;
            }
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Appliquer la nouvelle vitesse aux animations des joueurs, coachs et arbitres
    /// </summary>
    private void SetSpeedAnimations()
    {
        try {
            // A speed of 0 freezes every animator, and the scoreboard animations follow the same
            // speed.
            for (int e = 0; e < 2; e++) {
                for (int i = 0; i < _match.Equipes[e].NbJoueur; i++) {
                    JoueurMatchJoue joueur = _match.Equipes[e].Joueurs[i];
                    Player3DController scriptcompositionplayer = (Player3DController)joueur.Representation3D;
                    scriptcompositionplayer.animator.speed = CurrentSpeed;
                }

                CoachMatchJoue unCoach = _match.Equipes[e].Coach;
                Coach3DController scriptcompositioncoach = (Coach3DController)unCoach.Representation3D;
                scriptcompositioncoach.animator.speed = CurrentSpeed;
            }

            for (int i = 0; i < _match.Arbitres.Count; i++) {
                ArbitreMatch arbitre = _match.Arbitres[i];
                Referee3DController scriptref = (Referee3DController)arbitre.Representation3D;
                scriptref.animator.speed = CurrentSpeed;
            }

            Scoreboard.SetSpeedAnimations(CurrentSpeed);
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion

    #region Clear
    public void ClearUI()
    {
        // Each page is disposed, its pooled objects are released, and then it is destroyed.
        foreach (Transform t in PagesUI.transform) {
            LibMETIER.IHM.IPageMatch p = t.GetComponent<LibMETIER.IHM.IPageMatch>();
            if (p != null)
                p.Dispose();
            GameController.This.Prefabs.FindAndDestroyPooledObjects(t.gameObject);
            Destroy(t.gameObject);
        }

        GameUI.SetActive(false);
        // Every child of this controller is hidden, then PagesUI is made active again.
        foreach (Transform child in transform) {
            child.gameObject.SetActive(false);
        }
        PagesUI.SetActive(true);

        ButtonMegaphone.SetNotification(null);
        SubstitutionsWindow.gameObject.SetActive(false);
    }

    public void ClearGame()
    {
        try {
            // The timer is stopped first, then the UI, the 3D cast and the windows are cleared,
            // and the match is disposed and dropped.
            if (_timerSimulationGame != null)
                _timerSimulationGame.Stop();
            ClearUI();

            World.ClearHumansAndBallsFromArena();
            World.ClearStandsAndFans();
            World.ClearGame();
            SubstitutionsWindow.Dispose();
            Scoreboard.ClearScoreBoard();
            offensiveTactics.Dispose();
            defensiveTactics.Dispose();

            _game = null;
            _competition = null;
            if (_match != null)
                _match.Dispose();
            _match = null;

            // A target of -1 lets Unity use the platform's default frame rate; vSync goes back to
            // the value InitSalle saved.
            Application.targetFrameRate = -1;
            QualitySettings.vSyncCount = _formerVSync;

            GameUI.SetActive(false);
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Cacher la fenêtre de jeu
    /// </summary>
    public void HideUIGame()
    {
        GameUI.SetActive(false);
    }
    #endregion

    #region Init
    /// <summary>
    /// Appelé à la création de la fenêtre, appeler uniquement la première fois.
    /// </summary>
    public void InitUIGame()
    {
        try {
            // The speed menu is built once and skipped on later calls while it holds six options.
            // Tags 0, 1, 2 and 4 equal the speeds, which RefreshComboboxSpeedSelected relies on;
            // tags 10 and 11 are simulation actions that cannot stay selected.
            if (ButtonSpeed.options == null || ButtonSpeed.options.Count != 6) {
                string shortcut1 = Keys_Services.GetStringShortcut(Keys_Services.GetShortcutKey(ShortcutType.PauseGame));
                string shortcut2 = Keys_Services.GetStringShortcut(Keys_Services.GetShortcutKey(ShortcutType.GameSpeed1));
                string shortcut3 = Keys_Services.GetStringShortcut(Keys_Services.GetShortcutKey(ShortcutType.GameSpeed2));
                string shortcut4 = Keys_Services.GetStringShortcut(Keys_Services.GetShortcutKey(ShortcutType.GameSpeed4));
                List<ComboBox.OptionData> vitesses = new List<ComboBox.OptionData> {
                    new ComboBox.OptionData(Localisation.GetStringFromResources("NEWSYS_PAUSE") + (shortcut1 != null ? " (" + shortcut1 + ")" : string.Empty), GameController.This.Sprites.Game_ButtonSpeed_pause.texture, 0, PauseGame, string.Empty) { isSelected = true, UseColorTweenOnImage = true},
                    new ComboBox.OptionData("X1" + (shortcut2 != null ? " (" + shortcut2 + ")" : string.Empty), GameController.This.Sprites.Game_ButtonSpeed_x1.texture, 1, Speed1, string.Empty) { UseColorTweenOnImage = true },
                    new ComboBox.OptionData("X2" + (shortcut3 != null ? " (" + shortcut3 + ")" : string.Empty), GameController.This.Sprites.Game_ButtonSpeed_x2.texture, 2, Speed2, string.Empty) { UseColorTweenOnImage = true },
                    new ComboBox.OptionData("X4" + (shortcut4 != null ? " (" + shortcut4 + ")" : string.Empty), GameController.This.Sprites.Game_ButtonSpeed_x4.texture, 4, Speed4, string.Empty) { UseColorTweenOnImage = true },
                    new ComboBox.OptionData(Localisation.GetStringFromResources("MATCH_SIMULER_QT_ABREV"), GameController.This.Sprites.Game_ButtonSpeed_simulate_quarter.texture, 10, SimulerLeQuartTemps, string.Empty) { canItemBeSelected = false, UseColorTweenOnImage = true },
                    new ComboBox.OptionData(Localisation.GetStringFromResources("MATCH_SIMULER_MATCH_ABREV"), GameController.This.Sprites.Game_ButtonSpeed_simulate_game.texture, 11, SimulerLeMatchEntier, string.Empty) { canItemBeSelected = false, UseColorTweenOnImage = true }
                };
                ButtonSpeed.options.Clear();
                ButtonSpeed.AddItems(vitesses);
            }

            // On cache la fenêtre des remplacements
            SubstitutionsWindow.gameObject.SetActive(false);
            // on affiche le bouton seulement si on n'est pas "avec l'ia"
            if (_match.UserId == 10)
                ButtonSubstitution.gameObject.SetActive(false);
            else {
                // With UserId 10 the substitution and both tactics buttons are hidden; for any
                // other value, each one is shown and its window is placed under it.
                ButtonSubstitution.gameObject.SetActive(true);
                RectTransform boutonSubstitution = ButtonSubstitution.transform as RectTransform;

                Vector3[] cornersButtonSubstitution = new Vector3[4];
                boutonSubstitution.GetWorldCorners(cornersButtonSubstitution);

                RectTransform windowsubstitution = SubstitutionsWindow.transform as RectTransform;
                // Popups are placed from their button's world corners: corner 0 is bottom-left and
                // corner 2 is top-right. y = -(Screen.height − bottom) − 10 measures from the top
                // of the screen to 10 px past the button's bottom: with a 1080 px screen and a
                // button bottom at 1000, it gives −90.
                windowsubstitution.anchoredPosition = new Vector2(cornersButtonSubstitution[0].x, -(Screen.height - cornersButtonSubstitution[0].y) + -10);
            }
            
            ButtonCamera.gameObject.SetActive(true);
            RectTransform boutonCamera = ButtonCamera.transform as RectTransform;
            RectTransform windowCamera = World.CameraChoice.transform as RectTransform;
            Vector3[] cornersButtonCamera = new Vector3[4];
            boutonCamera.GetWorldCorners(cornersButtonCamera);
            // Right-hand popups line up with the button's right edge, measured from the right side
            // of the screen: a width of 1920 and a right edge at 1900 give −20.
            windowCamera.anchoredPosition = new Vector2(-(Screen.width - cornersButtonCamera[2].x), -(Screen.height - cornersButtonCamera[0].y) + -10);
            
            ButtonSound.gameObject.SetActive(true);
            RectTransform boutonSound = ButtonSound.transform as RectTransform;
            RectTransform windowSound = SoundSettings.transform as RectTransform;
            Vector3[] cornersButtonSound = new Vector3[4];
            boutonSound.GetWorldCorners(cornersButtonSound);
            windowSound.anchoredPosition = new Vector2(-(Screen.width - cornersButtonSound[2].x), -(Screen.height - cornersButtonSound[0].y) + -10);

            ButtonSettings.gameObject.SetActive(true);
            RectTransform boutonSettings = ButtonSettings.transform as RectTransform;
            RectTransform windowSettings = GameSettings.transform as RectTransform;
            Vector3[] cornersButtonSettings = new Vector3[4];
            boutonSettings.GetWorldCorners(cornersButtonSettings);
            windowSettings.anchoredPosition = new Vector2(-(Screen.width - cornersButtonSettings[2].x), -(Screen.height - cornersButtonSettings[0].y) + -10);

            // Sauf si avec l'ia
            if (_match.UserId != 10) {
                ButtonOffensiveTactics.gameObject.SetActive(true);
                RectTransform boutonOffensiveTactics = ButtonOffensiveTactics.transform as RectTransform;

                Vector3[] cornersButtonOffensiveTactics = new Vector3[4];
                boutonOffensiveTactics.GetWorldCorners(cornersButtonOffensiveTactics);

                RectTransform windowOffensiveTactics = offensiveTactics.transform as RectTransform;
                windowOffensiveTactics.anchoredPosition = new Vector2(cornersButtonOffensiveTactics[0].x, -(Screen.height - cornersButtonOffensiveTactics[0].y) + -10);
            } else {
                ButtonOffensiveTactics.gameObject.SetActive(false);
            }
            // Sauf si avec l'ia

            if (_match.UserId != 10) {
                ButtonDefensiveTactics.gameObject.SetActive(true);
                RectTransform boutonDefensiveTactics = ButtonDefensiveTactics.transform as RectTransform;

                Vector3[] cornersButtonDefensiveTactics = new Vector3[4];
                boutonDefensiveTactics.GetWorldCorners(cornersButtonDefensiveTactics);

                RectTransform windowDefensiveTactics = defensiveTactics.transform as RectTransform;
                windowDefensiveTactics.anchoredPosition = new Vector2(cornersButtonDefensiveTactics[0].x, -(Screen.height - cornersButtonDefensiveTactics[0].y) + -10);
            } else {
                ButtonDefensiveTactics.gameObject.SetActive(false);
            }

            GameUI.SetActive(true);

            RefreshTimeouts();
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

    }

    public static bool DoitOnRafraichir(bool maj_ihm, bool apres_simu_longue, int retard_simu_ihm, MatchJoue game)
    {
        // Refreshes only when asked to and when there are new stats, or after a long simulation,
        // or when the display is fewer than 4 ticks behind. Example: a lag of 3 refreshes; a lag
        // of 10 with no new stats does not.
        return maj_ihm && (game.NewStatsHaveBeenAdded || apres_simu_longue || retard_simu_ihm < 4);
    }

    /// <summary>
    /// Pour initialiser le terrain de basket uniquement, on le laisse vide.
    /// </summary>
    public void InitSalle()
    {
        // The camera is set from the saved options before the arena is built.
        World.CameraChoice.SetCamera(Options_Memoire.Params.Camera, Options_Memoire.Params.CameraZoom);
        World.InitArena(_game, _competition, _arenaDatas);

        // The label is created once, kept across matches and made the first child of this
        // controller.
        if (playerName1 == null) {
            playerName1 = Instantiate(playerName1Template).GetComponent<PlayerName3D>();
            playerName1.transform.SetParent(transform);
            playerName1.transform.SetAsFirstSibling();
        }

        // vSync is saved and then turned off, since Unity ignores targetFrameRate while vSync is
        // on, and SetFPS sets that target next.
        _formerVSync = QualitySettings.vSyncCount;
        QualitySettings.vSyncCount = 0;

        SetFPS();
    }

    public void SetFPS()
    {
        // The frame rate is forced to 25 in the options, and the tick interval follows: 1000 / 25
        // = 40 ms. The same 25 becomes the target frame rate, so speed 1 shows 25 ticks per
        // second.
        Options_Memoire.Params.FPS_Games = 25;
        Representations_CONSTANTES.NB_IMAGES_PAR_SECONDES_3D = Options_Memoire.Params.FPS_Games;
        Systemes_CONSTANTES.INTERVAL_TICK = 1000 / Representations_CONSTANTES.NB_IMAGES_PAR_SECONDES_3D;
        Application.targetFrameRate = Representations_CONSTANTES.NB_IMAGES_PAR_SECONDES_3D;
    }

    /// <summary>
    /// Commencer le jeu après avoir choisi la composition d'équipe.
    /// </summary>
    public void LaunchGame(RectTransform rectTransform, object controller, object tag)
    {
        try {
            // The tag must be the pregame window; its tactics hold the lineups chosen there.
            PregameController prematch_window = (PregameController)tag;
            prematch_window.button1.Tag = null;  // pour couper le timer
            List<LibMETIER.Equipes.CompositionEquipe> compos_choisies = prematch_window.tactiques._compositions;
            GameController.This.StylesResources.SetDefaultCursor();
            ClearUI();

            // Set so the first read of IsTimeoutFinished returns true.
            IsTimeoutFinished = true;

            _match = new MatchJoue(_game, false);
            int id_equipe = 0;
            // The user's team is the club if it plays this match, otherwise the national team if
            // it plays, otherwise 0.
            if (_game.EquipeHome == Partie_Memoire.Equipe_id || _game.EquipeAway == Partie_Memoire.Equipe_id)
                id_equipe = Partie_Memoire.Equipe_id;
            else if (_game.EquipeHome == Partie_Memoire.EquipeNationaleId || _game.EquipeAway == Partie_Memoire.EquipeNationaleId)
                id_equipe = Partie_Memoire.EquipeNationaleId;

            // When no lineup was chosen, the default composition is built for the user's team
            // without unavailabilities.
            if (compos_choisies == null || compos_choisies.Count == 0)
                compos_choisies = Tactiques_SVC.CreerComposition(id_equipe, _game, false);

            // on passe le match en revue rapide pour obtenir les informations de départ notamment.
            Matchs_SVC.CreateMatchJoue(_match, _game, id_equipe, compos_choisies);
            _match.Score.Droite[0] = true;
            _match.Score.Droite[1] = false;
            Scoreboard.InitScoreboard(this);

            FillPagesToDisplayButton();

            World.InitPlayersAndCoachs(_match, this);
            World.InitBall(_match);
            World.InitReferees(_match, this);

            // Création des boutons de l'interface
            InitUIGame();
            SubstitutionsWindow.gameObject.SetActive(false);

            // Composition du joueur user
            SubstitutionsWindow.Init(_match, _match.UserId);

            // On retire les plays qui ne sont plus disponibles
            NextPlayController.LastPlaysCalled.RemoveAll(u => _match.Systemes.Where(v => v.IdSysteme == u).Count() == 0);
            // On rafraichit la zone des mégaphones et on met à jour le bouton megaphone
            FillMegaphoneButton();

            SoundSettings.LaunchNewGame();
            GameSettings.LaunchNewGame();

            offensiveTactics.Init();
            defensiveTactics.Init();

            // Remplir match
            _match.SimulerUnTick(1);
            // The timer is created only after the match holds its first simulated tick; the cursor
            // is then reset to 0 and everyone is posed there.
            _timerSimulationGame = new TimerSimulationGame(this);

            // On se met au début du match
            match_encours = 0;

            // On génère l'état de chaque joueur
            GererTousLesEtats(match_encours);
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Remplir le bouton des fenêtres du match.
    /// </summary>
    private void FillPagesToDisplayButton()
    {
        try {
            ButtonDisplay.ClearItems();

            // Liste
            List<ComboBox.OptionData> bitems = new List<ComboBox.OptionData>();
            List<ComboBox.OptionData> adata = new List<ComboBox.OptionData>();
            List<ComboBox.OptionData> sdata = new List<ComboBox.OptionData>();

            // The sex string is appended to a resource key to build the players page label.
            string sexe = Design_SVC.RechercherStringSexe(_match.Equipes[0].ObjetEquipe.Sexe);

            // Autres
            sdata.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("MATCH_GRAPH"), tag: new object[] { WindowGame.CompareStats, 0 }, clickEventHyperlink: DisplayPage));
            sdata.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("GAME_TAB_TOPS"), tag: new object[] { WindowGame.Tops, 0 }, clickEventHyperlink: DisplayPage));
            // Each team's stats entry opens StatsUser when that team is the user's rank, and
            // StatsOtherTeam otherwise. The tag also carries the team id, which DisplayAPage
            // compares with team 0's id to pick the rank.
            WindowGame w = WindowGame.StatsOtherTeam;
            if (_match.UserId == 0)
                w = WindowGame.StatsUser;
            sdata.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("MATCH_STAT") + " " + _match.Equipes[0].ObjetEquipe.NomCourtEquipe, tag: new object[] { w, _match.Equipes[0].ObjetEquipe.IdEquipe }, clickEventHyperlink: DisplayPage));
            w = WindowGame.StatsOtherTeam;
            if (_match.UserId == 1)
                w = WindowGame.StatsUser;
            sdata.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("MATCH_STAT") + " " + _match.Equipes[1].ObjetEquipe.NomCourtEquipe, tag: new object[] { w, _match.Equipes[1].ObjetEquipe.IdEquipe }, clickEventHyperlink: DisplayPage));
            sdata.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("GAME_TAB_LOG_ACTIONS"), tag: new object[] { WindowGame.LogActions, 0 }, clickEventHyperlink: DisplayPage));
            // The live results page is listed only when other matches are in progress.
            if (_match.ResultatsMatchsEnCours.Count > 0) {
                sdata.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("GAME_TAB_RESULTS_LIVE"), tag: new object[] { WindowGame.LiveResults, 0 }, clickEventHyperlink: DisplayPage));
            }
            sdata.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("MATCH_COMMENTAIRE"), tag: new object[] { WindowGame.Comments, 0 }, clickEventHyperlink: DisplayPage));
            if (_match.UserId != 10)
                sdata.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("COMPOSITION_NB_JOUEURS" + sexe), tag: new object[] { WindowGame.Players, 0 }, clickEventHyperlink: DisplayPage));

            // Entries are sorted alphabetically by their label text.
            sdata = sdata.OrderBy(u => u.text).ToList();

            // On remplit la liste
            for (int i = 0; i < adata.Count; i++) {
                bitems.Add(adata[i]);
            }
            if (adata.Count > 0)
                bitems.Add(new ComboBox.OptionSeparator(ColorSeparator.White));
            for (int i = 0; i < sdata.Count; i++) {
                bitems.Add(sdata[i]);
            }

            ButtonDisplay.AddItems(bitems);
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void DisplayPage(RectTransform rectTransform, object controller, object tag)
    {
        try {
            // Each tag is a pair: the page type, then one data value.
            object[] datas = (object[])((ComboBox.OptionData)tag).Tag;
            WindowGame typepage = (WindowGame)datas[0];
            object data = datas[1];
            DisplayAPage(typepage, data, Vector2.zero, Vector2.zero);
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void DisplayAPage(WindowGame typePage, object data, Vector2 initialPosition, Vector2 initialSize)
    {
        try {
            LibMETIER.IHM.IPageMatch page = null;
            GameObject pages = null;
            switch (typePage) {
                case WindowGame.Comments:
                    pages = Instantiate(GameController.This.Prefabs.GameWindowComments);
                    pages.GetComponent<CommentsController>().Init(_match);
                    break;
                case WindowGame.Tops:
                    pages = Instantiate(GameController.This.Prefabs.GameWindowTopScorers);
                    pages.GetComponent<TopScorersController>().Init(_match);
                    break;
                case WindowGame.LiveResults:
                    pages = Instantiate(GameController.This.Prefabs.GameWindowLiveResults);
                    pages.GetComponent<LiveResultsController>().Init(_match);
                    pages.GetComponent<LiveResultsController>().Remplir();
                    break;
                case WindowGame.Players:
                    pages = Instantiate(GameController.This.Prefabs.GameWindowPlayers);
                    pages.GetComponent<GamesPlayersController>().Init(_match.UserId, _match);
                    break;
                case WindowGame.StatsUser:
                case WindowGame.StatsOtherTeam:
                    pages = Instantiate(GameController.This.Prefabs.GameWindowStatsPlayers);
                    pages.GetComponent<StatsGamesController>().Init(_match.Equipes[0].ObjetEquipe.IdEquipe == Convert.ToInt32(data) ? 0 : 1, _match);
                    break;
                case WindowGame.LogActions:
                    pages = Instantiate(GameController.This.Prefabs.GameWindowPlayByPlay);
                    pages.GetComponent<PlayByPlayController>().Init(_match, MatchEnCours);
                    pages.GetComponent<PlayByPlayController>().Remplir();
                    break;
                case WindowGame.CompareStats:
                    pages = Instantiate(GameController.This.Prefabs.GameWindowComparisonStats);
                    pages.GetComponent<ComparisonStatsController>().Init(_match);
                    break;
                case WindowGame.ScoreEvolution:
                    pages = Instantiate(GameController.This.Prefabs.GameWindowScoreEvolution);
                    pages.GetComponent<ScoreEvolutionController>().Init(_match);
                    pages.GetComponent<ScoreEvolutionController>().Remplir();
                    break;
            }

            if (pages != null) {
                pages.SetActive(true);
                page = pages.GetComponent<LibMETIER.IHM.IPageMatch>();
                // A zero size means the page's wanted size, with 100 for any dimension not above
                // 0; a size given by the caller overrides the page's wanted size instead.
                if (initialSize == Vector2.zero) {
                    initialSize = new Vector2(page.WantedWidth > 0 ? page.WantedWidth : 100, page.WantedHeight > 0 ? page.WantedHeight : 100);
                }
                else {
                    page.WantedHeight = initialSize.y;
                    page.WantedWidth = initialSize.x;
                }

                // position y de départ
                float pos_x_init = 20;
                RectTransform buttonTransform = ButtonDisplay.transform as RectTransform;
                // The default spot is 20 px from the left and just below the display button; y
                // values are negative going down the screen.
                float pos_y_init = -(buttonTransform.sizeDelta.y - buttonTransform.rect.y + 20);

                // Limite
                RectTransform scotransform = Scoreboard.transform as RectTransform;
                // New pages must stay above the scoreboard with a 20 px margin, and 20 px away
                // from the right edge of the screen.
                float pos_y_max = -1 * ((Screen.height - scotransform.rect.height) - scotransform.anchoredPosition.y - 20);
                float pos_x_max = Screen.width - 20;

                float calculated_x = pos_x_init;
                float calculated_y = pos_y_init;
                float margin = GameController.This.StylesResources.ValeurMargin;
                var children_data = PagesUI.GetComponentsInChildren<BlocGameController>().Select(u => new { u, t = u.transform as RectTransform }).ToList();
                bool ok = false;
                // Each open window is tried in order, first for the spot below it plus the margin,
                // then for the spot to its right. Example: a window at (20, −100) that is 400 wide
                // and 300 tall, with a margin of 10, gives (20, −410), then (430, −100). A spot is
                // rejected if the page would cross the limits or overlap an open window, and the
                // first spot that passes is kept.
                for (int _nb_children = 0; _nb_children < children_data.Count && !ok; _nb_children++) {
                    var child = children_data[_nb_children];
                    for (int rang_coordonnees = 0; rang_coordonnees < 2 && !ok; rang_coordonnees++) {
                        switch (rang_coordonnees) {
                            case 0:
                                calculated_x = child.t.anchoredPosition.x;
                                calculated_y = child.t.anchoredPosition.y - child.t.rect.height - margin;
                                break;
                            case 1:
                                calculated_x = child.t.anchoredPosition.x + child.t.rect.width + margin;
                                calculated_y = child.t.anchoredPosition.y;
                                break;
                        }

                        // Si on dépasse, on ne prend pas cette position.
                        if (calculated_y - page.WantedHeight < pos_y_max || calculated_x + page.WantedWidth > pos_x_max)
                            continue;

                        // Si ok
                        bool positionOccupee = children_data.Where(u => (page.WantedWidth != 0 && u.t.anchoredPosition.x >= calculated_x && u.t.anchoredPosition.x <= (calculated_x + page.WantedWidth)
                                                                        && page.WantedHeight != 0 && u.t.anchoredPosition.y <= calculated_y && u.t.anchoredPosition.y >= (calculated_y + page.WantedHeight))
                                                                        || (u.t.anchoredPosition.x <= calculated_x && u.t.anchoredPosition.x + u.t.rect.width >= calculated_x
                                                                        && u.t.anchoredPosition.y >= calculated_y && u.t.anchoredPosition.y - u.t.rect.height <= calculated_y))
                                                                        .Count() > 0;
                        if (positionOccupee == false)
                            ok = true;
                    }
                }

                // Si on a pas trouvé de position en dessous ni à droite, on décale en diagonale.
                if (!ok) {
                    // With no free spot, windows cascade from the default spot in 40 px diagonal
                    // steps while a window sits exactly on the spot and 100 px of room remain.
                    calculated_x = pos_x_init;
                    calculated_y = pos_y_init;
                    while (children_data.Where(u => u.t.anchoredPosition.x == calculated_x && u.t.anchoredPosition.y == calculated_y).Count() > 0 && (calculated_y - page.WantedHeight > pos_y_max + 100 && calculated_x + page.WantedWidth < Screen.width - 100)) {
                        calculated_x += 40;
                        calculated_y -= 40;
                    }
                }

                // Position de la page sur l'écran
                if (initialPosition != Vector2.zero) {

                    // A position given by the caller is kept unless it is too close to the right
                    // or bottom edge; that coordinate is then replaced by the computed one.
                    if (initialPosition.x + 100 > Screen.width)
                        initialPosition.x = calculated_x;
                    if (Math.Abs((initialPosition.y - 100)) > Screen.height)
                        initialPosition.y = calculated_y;
                } else if (initialPosition == Vector2.zero)
                {
                    initialPosition.x = calculated_x;
                    initialPosition.y = calculated_y;
                }
                // The page has no parent yet, so this position becomes its local position once
                // SetParent keeps local values.
                pages.transform.position = initialPosition;

                RectTransform windowCreate = pages.transform as RectTransform;
                windowCreate.sizeDelta = initialSize;
                pages.transform.SetParent(PagesUI.transform, false);
            }
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Mettre le jeu en pause !
    /// </summary>
    public void PauseGame(RectTransform rectTransform = null, object controller = null, object tag = null)
    {
        // Called without a menu source, a paused game resumes at x1 and a running one pauses;
        // called from the speed menu, the game always pauses.
        if (MatchSimulation == null)
            return;

        // Si le jeu est en pause et qu'on ne vient pas du menu, on relance
        if (CurrentSpeed == 0 && rectTransform == null)
            CurrentSpeed = 1f;
        // Sinon on met en pause
        else
            CurrentSpeed = 0;

        // ChangeSpeed updates the animators and either the menu selection or the timer.
        ChangeSpeed(rectTransform, controller, tag);
    }

    /// <summary>
    /// Passer à la vitesse x1
    /// </summary>
    public void Speed1(RectTransform rectTransform, object controller, object tag)
    {
        if (MatchSimulation == null)
            return;

        // Picking a speed first closes any open timeout.
        VerifierTempsMortsSupprimes();
        CurrentSpeed = 1f;
        ChangeSpeed(rectTransform, controller, tag);
    }

    /// <summary>
    /// Passer à la vitesse x2
    /// </summary>
    public void Speed2(RectTransform rectTransform, object controller, object tag)
    {
        if (MatchSimulation == null)
            return;

        VerifierTempsMortsSupprimes();
        // xspeed
        CurrentSpeed = 2f;
        ChangeSpeed(rectTransform, controller, tag);
    }

    /// <summary>
    /// Passer à la vitesse x4
    /// </summary>
    public void Speed4(RectTransform rectTransform, object controller, object tag)
    {
        if (MatchSimulation == null)
            return;

        VerifierTempsMortsSupprimes();
        // xspeed
        CurrentSpeed = 4f;
        ChangeSpeed(rectTransform, controller, tag);
    }

    private void ChangeSpeed(RectTransform rectTransform, object controller, object tag)
    {
        // Animators get the new speed. A call from code syncs the menu selection, while a call
        // from the menu restarts the timer with the new speed.
        SetSpeedAnimations();

        if (rectTransform == null) {
            RefreshComboboxSpeedSelected();
        }
        else if (_timerSimulationGame != null) {
            _timerSimulationGame.Start(_speedGame);
        }
    }

    private void RefreshComboboxSpeedSelected()
    {
        try {
            // Selects the option whose integer tag equals the integer speed, so pause maps to the
            // option tagged 0.
            ComboBox.OptionData o = ButtonSpeed.options.Where(u => Convert.ToInt32(u.Tag) == Convert.ToInt32(CurrentSpeed)).FirstOrDefault();
            ButtonSpeed.SelectedIndex = ButtonSpeed.options.IndexOf(o);
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Simuler jusqu'à la fin du quart temps (ou le TM).
    /// </summary>
    public void SimulerLeQuartTemps(RectTransform rectTransform, object controller, object tag)
    {
        try {
            // Pausing first stops Update from advancing the display, since that needs a positive
            // speed, and any open timeout window is closed.
            if (CurrentSpeed > 0)
                PauseGame(null, null, null);

            if (tempsMort != null)
                tempsMort.retourDeTempsMort();

            StartCoroutine(SimulerLeQuartTempsCoRoutine());
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    IEnumerator SimulerLeQuartTempsCoRoutine()
    {
        GameController.This.PartieAvancement.SetTitre(Localisation.GetStringFromResources("MATCH_SIMULER_QT_ENCOURS"));
        GameController.This.PartieAvancement.AfficherAvancement(false, false, 0, 100, false, true, true);

        // On arrête le rafraîchissement des pages du match.
        LibMETIER.IHM.IPageMatch[] pages = PagesUI.GetComponentsInChildren<LibMETIER.IHM.IPageMatch>();
        // Pages stop refreshing while the long simulation runs.
        foreach (LibMETIER.IHM.IPageMatch page in pages)
            page.StopRefresh();
        // The half-second wait lets the progress panel appear before the thread starts.
        yield return new WaitForSeconds(0.5f);

        Thread thread_simulation = new Thread(RoutineSimulerQuartTemps);
        thread_simulation.Priority = System.Threading.ThreadPriority.Highest;
        thread_simulation.Start();

        int i = 0;
        // The thread is polled every half second until it finishes.
        while (thread_simulation != null && thread_simulation.IsAlive) {
            i++;
            yield return new WaitForSeconds(0.5f);
        }

        // Suppression des bruitages à l'instant T lors du clic
        _match.ListeDesBruitages.Clear();
        // Once the thread ends, pending sounds are cleared so none of them replays, and changes
        // are flagged so the substitution and megaphone menus are rebuilt.
        _match.DesChangementsOntIlsEteEffectues = true;
        _match.MajDeLIHM = true;

        _match.ResetLesChangements();
        // The comment index jumps to the last comment so the scoreboard does not replay every
        // skipped comment.
        Scoreboard.commentaire_actuel = _match.Score.ListeDesCommentaires.Count - 1;
        _match.GererChangements();
        RefreshUI(true);

        // Long-simulation mode lets the end-of-match case run even if the cursor has not caught
        // up.
        RafraichirLInterfaceApresAvoirSimule(true);

        // The progress panel is hidden, with false passed when the match has finished.
        GameController.This.PartieAvancement.CacherAvancement(!MatchTermine);

        yield return null;
    }

    /// <summary>
    /// Sur un thread : simuler le match jusqu'à la fin du QT
    /// </summary>
    private void RoutineSimulerQuartTemps()
    {
        try {
            int i = 0;
            // The i == 0 test lets the first pass run even while the state still reads
            // QuartTermine from the quarter that just ended. After that, the loop stops at the
            // next quarter end, the end of the match or a forfeit. Each pass simulates 1000 ticks.
            while ((_match.EtatDuMatch != EtatsMatch.QuartTermine || i == 0) && _match.EtatDuMatch != EtatsMatch.Termine && _match.EtatDuMatch != EtatsMatch.ForfaitVisiteur && _match.EtatDuMatch != EtatsMatch.ForfaitReceveur) {
                _match.SimulerUnTick(1000, true);
                NettoyageMatch();
                i++;
            }
            // The display jumps to the last simulated tick, so the ticks in between are never
            // shown.
            match_encours = _match.BallonDuMatch.GetEnCours();
            _match.EstCeUneSimulationLongue = false;
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Supprimer les variables non utilisées : exemple PlayByPlay qui mange de la RAM
    /// </summary>
    private void NettoyageMatch()
    {
        try {
            // The threshold is 4 × 60 × (1000 / 40) = 6000 ticks at 40 ms per tick; beyond it,
            // each pass lets NettoyerLesListesFinQT trim when its own conditions allow.
            if (MatchSimulation.BallonDuMatch.GetEnCours() > (4d * 60) * (1000d / Systemes_CONSTANTES.INTERVAL_TICK)) // On nettoie à partir de la 4m
                NettoyerLesListesFinQT();
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Simuler jusqu'à la fin de la rencontre (match).
    /// </summary>
    public void SimulerLeMatchEntier(RectTransform rectTransform, object controller, object tag)
    {
        try {
            // Same preparation as for a quarter: pause, then close any timeout window.
            if (CurrentSpeed > 0)
                PauseGame(null, null, null);

            if (tempsMort != null)
                tempsMort.retourDeTempsMort();

            StartCoroutine(SimulerLeMatchCoRoutine());
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    IEnumerator SimulerLeMatchCoRoutine()
    {
        GameController.This.PartieAvancement.SetTitre(Localisation.GetStringFromResources("MATCH_SIMULER_MATCH_ENCOURS"));
        GameController.This.PartieAvancement.AfficherAvancement(false, false, 0, 100, false, true, true);
        yield return new WaitForSeconds(0.5f);

        // Unlike the quarter routine, pages are not stopped here before the thread starts.
        Thread thread_simulation = new Thread(RoutineSimulerMatch);
        thread_simulation.Priority = System.Threading.ThreadPriority.Highest;
        thread_simulation.Start();

        int i = 0;
        while (thread_simulation != null && thread_simulation.IsAlive) {
            i++;
            yield return new WaitForSeconds(0.5f);
        }

        // Suppression des bruitages à l'instant T lors du clic
        _match.ListeDesBruitages.Clear();
        _match.DesChangementsOntIlsEteEffectues = true;
        _match.MajDeLIHM = true;

        // The comment index jumps to the last comment before the changes are handled and the
        // interface is refreshed in long-simulation mode.
        Scoreboard.commentaire_actuel = _match.Score.ListeDesCommentaires.Count - 1;
        _match.GererChangements();

        RafraichirLInterfaceApresAvoirSimule(true);

        GameController.This.PartieAvancement.CacherAvancement(!MatchTermine);
    }

    /// <summary>
    /// Sur un thread : simuler le match jusqu'à la fin
    /// </summary>
    private void RoutineSimulerMatch()
    {
        try {
            // Quarter ends do not stop this loop; only the end of the match or a forfeit does.
            while (_match.EtatDuMatch != EtatsMatch.Termine && _match.EtatDuMatch != EtatsMatch.ForfaitVisiteur && _match.EtatDuMatch != EtatsMatch.ForfaitReceveur) {
                _match.SimulerUnTick(1000, true);
                NettoyageMatch();
            }
            match_encours = _match.BallonDuMatch.GetEnCours();
            _match.EstCeUneSimulationLongue = false;
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Vérifier si on a des Temps morts supprimés : dans ce cas, on finit le timeout
    /// </summary>
    private void VerifierTempsMortsSupprimes()
    {
        try {
            // Acts only during a timeout: an open window is closed through retourDeTempsMort and
            // removed from the overlays, and with no window the flag is cleared directly.
            if (TempsMortEnCours) {
                if (tempsMort != null) {
                    tempsMort.retourDeTempsMort();
                    GameController.This.RemoveWindowOver(tempsMort.gameObject);
                }
                else {
                    TempsMortEnCours = false;
                }
                tempsMort = null;
                RefreshTimeouts();
            }
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Lancer le Timeout
    /// </summary>
    /// <param name="nb_minute"></param>
    private void LancerUnTempsMort(double nb_minute)
    {
        try {
            // On cache les boutons de l'interface d'affichage
            ButtonSubstitution.Hide();
            ButtonDefensiveTactics.Hide();
            ButtonOffensiveTactics.Hide();
            ButtonMegaphone.Hide();
            ButtonDisplay.Hide();
            ButtonSettings.Hide();
            ButtonSound.Hide();
            ButtonSpeed.Hide();
            ButtonCamera.Hide();

            // The scoreboard label and the timeout counts are updated before the window opens.
            Scoreboard.SetComment(Localisation.GetStringFromResources("TEMPS_MORT"), Color.black, Color.white);

            RefreshTimeouts();

            // The speed at the start of the timeout is kept in SauvegardeVitesseBeforeTempsMort.
            SauvegardeVitesseBeforeTempsMort = CurrentSpeed;
            GameController.This.HideBackgroundPopup(false);
            // The timeout window is created as an overlay, given the duration in minutes and this
            // controller, then stretched to fill the screen less 20 px on each side.
            tempsMort = Instantiate(GameController.This.Prefabs.GamesTimeout).GetComponent<TimeoutController>();
            tempsMort._Parent = this;
            tempsMort.Init(nb_minute, this);
            tempsMort.ActiverTm();
            GameController.This.AddWindowOver(tempsMort.gameObject, tempsMort);

            RectTransform child_temps_mort = tempsMort.transform as RectTransform;
            child_temps_mort.anchorMin = Vector2.zero;
            child_temps_mort.anchorMax = Vector2.one;
            child_temps_mort.pivot = new Vector2(0.5f, 0.5f);
            child_temps_mort.offsetMin = new Vector2(20, 20);
            child_temps_mort.offsetMax = new Vector2(-20, -20);

            // Set last. While it is true, Update does not run the after-simulation refresh.
            TempsMortEnCours = true;
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// A chaque fois qu'un TM est utilisé, on met à jour les TM restants côté affichage
    /// </summary>
    public void RefreshTimeouts()
    {
        // UserId 0 reads the home timeouts; any other value reads the away timeouts.
        int nb_tm = 0;
        if (_match.UserId == 0)
            nb_tm = _match.Score.TempsmortHome;
        else
            nb_tm = _match.Score.TempsmortAway;

        // Three displays are possible: a pending request by the user (cyan, selected, cancel
        // hint), timeouts remaining (green), or none left (red, disabled). Each shows the
        // remaining count as a badge.
        bool c = _match.Score.TempsMortDemande == _match.UserId;
        if (c) {
            ButtonTimeout.SetNotification(nb_tm.ToString(), GameController.This.StylesResources.ColorCyan, Color.black);
            ButtonTimeout.IsEnabled = true;
            ButtonTimeout.IsSelected = true;
            string space = " ";
            string ender = Localisation.GetStringFromResources("TIMEOUT_PENDING");
            // The pending and cancel texts are joined with ". " when the first does not end in '.'
            // or '!', and with a single space otherwise.
            if (ender[ender.Length - 1] != '.' && ender[ender.Length - 1] != '!') {
                space = ". ";
            }
            ButtonTimeout.Tooltip = Localisation.GetStringFromResources("TIMEOUT_PENDING") + space + Localisation.GetStringFromResources("TIMEOUT_CANCEL");
        }
        else if (nb_tm > 0) {
            ButtonTimeout.SetNotification(nb_tm.ToString(), GameController.This.StylesResources.ColorGreen, Color.black);
            ButtonTimeout.IsEnabled = true;
            ButtonTimeout.IsSelected = false;
            ButtonTimeout.Tooltip = Localisation.GetStringFromResources("TEMPS_MORT_DEMANDE");
        }
        else {
            ButtonTimeout.SetNotification(nb_tm.ToString(), GameController.This.StylesResources.ColorRed, Color.black);
            ButtonTimeout.IsEnabled = false;
            ButtonTimeout.IsSelected = false;
            ButtonTimeout.Tooltip = null;
        }
    }

    public void ClicTimeout()
    {
        try {
            // A UserId other than 0 or 1 leaves the count at 0, so no request can be made.
            int nb_tm = 0;
            if (MatchSimulation.UserId == 0)
                nb_tm = MatchSimulation.Score.TempsmortHome;
            else if (MatchSimulation.UserId == 1)
                nb_tm = MatchSimulation.Score.TempsmortAway;
            // A click while the user's request is pending sets TempsMortDemande to 15. A click
            // while it is 15 with timeouts left sets it back to the user's rank. Any other value
            // is left unchanged.
            if (MatchSimulation.Score.TempsMortDemande == MatchSimulation.UserId) {
                MatchSimulation.Score.TempsMortDemande = 15;
            }
            else if (MatchSimulation.Score.TempsMortDemande == 15 && nb_tm > 0)
                MatchSimulation.Score.TempsMortDemande = MatchSimulation.UserId;
            RefreshTimeouts();
        } catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion
    #endregion
}
