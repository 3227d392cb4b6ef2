/*
 * Builds the 3D arena for a simulated match. InitArena stores the fixture, competition and arena
 * data, resets billboards, sets up the court and both baskets, then fills the stands, whose fan
 * shirt materials come from the home club's colours and a fixed palette. InitPlayersAndCoachs and
 * InitReferees take humans from the shared object pool, parent them under parentHumans, scale them
 * from height and quality settings, and link each back to its match record; InitBall instantiates
 * the ball under BallParent. Awake gathers the stand objects, and FixedUpdate animates the
 * billboards.
 */
using LibCONSTANTES.Constantes;
using System;
using System.Collections.Generic;
using Assets.Prefabs.Games;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Salle;
using LibMETIER.Humains;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.Joue.Coachs;
using LibMETIER.Objectifs;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Objectifs;
using LibTRANSVERSE.Helper;
using UnityEngine;

public partial class Arena3DController : MonoBehaviour
{
    // Stands
    //--------------------------------------------------------------------------------------------------------

    //Ecart entre les 2 gradins
    private const float _zDifferenceBetween2Rows = .173f;

    private const float scaleConcreteZ = .35f;

    //Ecart horizontal entre les 2 gradins
    private const float _xDifferenceBetween2Rows = -.675f;

    //taille des gradins grands
    private const float sizeX_BigStairs = -4.363f;

    //Ecart pour les gradins grands
    private const float _zDifferenceBetween2BigStairs = 1.13f;

    private const float _xOffsetBetweenBigStairsAndConcrete = -.387f;

    private const float scaleBigStairsZ = .612f;
    private const float scaleBigStairsY = .965f;


    private const float ecartSecondCouronne = 18.65f;

    private const float SpaceBetween2Seats = 0.49f;
    private const int MAX_ROW_WITH_CONCRETE = 5;

    // Billboards
    //--------------------------------------------------------------------------------------------------------

    int NB_ADS_BILLBOARD = 2;
    private const float VALUE_BILLBOARD_OFFSET = 0.0907f;

    private const float VITESSE_CHANGE_BILLBOARD = 0.0060466668f;

    private const float TIME_BETWEEN_2_ADS_BILLBOARD = 5;

    /// <summary>
    /// Fixed palette of eleven fan shirt colours. InitColorsFans turns each into its own material
    /// and appends them after any home-team colours, so their indices start at 2 when a home team
    /// is found and at 0 otherwise.
    /// </summary>
    private List<Color> colorsFans = new List<Color>
    {
        new Color(0f, 0f, 0f),
        new Color(0.4245283f, 0.4245283f, 0.4245283f),
        new Color(1f, 1f, 1f),
        new Color(0.007305014f, 0.3207547f, 0.0f),
        new Color(0.3313457f, 0.6727874f, 0.9622642f),
        new Color(0.0f, 0.08188371f, 0.8584906f),
        new Color(0.5377358f, 0.0f, 0.3895138f),
        new Color(0.6886792f, 0.02273942f, 0.1511098f),
        new Color(0.8584906f, 0.0f, 0.1022619f),
        new Color(0.8962264f, 0.4650071f, 0.2663314f),
        new Color(0.8301887f, 0.714184f, 0.0f),
    };

    /// <summary>
    /// Rebuilt from scratch on every InitColorsFans call. Material names use the list count at
    /// creation time, so the first entry is named mat_tshirt_fan_0.
    /// </summary>
    private List<Material> materials_Tshirt_Fans;

    private const int nbColorsLowFans = 3;

    // Stands
    //--------------------------------------------------------------------------------------------------------

    //Position sièges du coin (tribune de côté)
    private const float Corner_Right_Seat_Position_Y_SW = 17.92f;

    private const float Corner_Right_Seat_Position_2_X_SW = 6.979f;
    private const float Corner_Right_Seat_Position_3_X_SW = 7.31f;
    private const float Corner_Right_Seat_Position_4_X_SW = 7.641f;
    private const float Corner_Right_Seat_Position_5_X_SW = 8.131f;
    private const float Corner_Right_Seat_Position_14_X_SW = 10.25f;
    private const float Corner_Right_Seat_Position_20_X_SW = 11.72f;

    private const float Corner_Left_Seat_Position_X_SW = 11.39f;

    private const float Corner_Left_Seat_Position_2_Y_SW = 13.68f;
    private const float Corner_Left_Seat_Position_3_Y_SW = 13.465f;
    private const float Corner_Left_Seat_Position_4_Y_SW = 13.754f;
    private const float Corner_Left_Seat_Position_5_Y_SW = 13.73f;
    private const float Corner_Left_Seat_Position_14_Y_SW = 15.945f;
    private const float Corner_Left_Seat_Position_20_Y_SW = 17.425f;

    //Espace entre 2 sièges
    private const float Width_One_Seat = .49f;

    //---------------------

    [Header("References")]
    public CourtController Court;

    public AudioSource AudioSourceArena;
    public AudioSource AudioSourceFans;

    public GameObject parentHumans;

    /// <summary>
    /// Set to ArenaType.Default on every InitArena call, whatever arena data is passed in.
    /// </summary>
    [NonSerialized] public ArenaType ArenaType;

    public BasketController Basket1;
    public BasketController Basket2;
    public Rigidbody BallParent;

    /// <summary>
    /// Jagged array indexed [team][player]. The team index is 0 or 1, in the order of
    /// match.Equipes, and each inner array is sized to that team's player count.
    /// </summary>
    [NonSerialized] public Player3DController[][] Players;
    [NonSerialized] public Coach3DController[] Coachs;
    [NonSerialized] public Referee3DController[] Referees;
    [NonSerialized] public Ball3DController Ball;

    /// <summary>
    /// These three fields are only assigned by InitArena and are read while the fan colours are
    /// built, so they stay null until the arena is initialised.
    /// </summary>
    [NonSerialized] private SalleXML _arenaDatas;
    [NonSerialized] private CalendrierMatch _game;
    [NonSerialized] private Competition _competition;

    public Material materialTShirt_Fan;
    public Material materialSeats;
    public Material materialBenches;

    public CameraChoiceController CameraChoice;
    public Camera cameraWorld;

    // Stands
    public GameObject Stands_Row1_North_Middle;

    public GameObject Stands_Row1_South_Middle;
    public GameObject Stands_Row1_West_Middle;
    public GameObject Stands_Row1_East_Middle;

    public GameObject Stands_Row1_North_West_Middle;
    public GameObject Stands_Row1_North_East_Middle;
    public GameObject Stands_Row1_South_West_Middle;
    public GameObject Stands_Row1_South_East_Middle;

    public GameObject Stands_Row2_North;
    public GameObject Stands_Row2_South;
    public GameObject Stands_Row2_West;
    public GameObject Stands_Row2_East;

    public GameObject Stands_Row2_North_West;
    public GameObject Stands_Row2_North_East;
    public GameObject Stands_Row2_South_West;
    public GameObject Stands_Row2_South_East;

    public GameObject SeparationCouronnes;

    /// <summary>
    /// Filled in Awake with sixteen stand objects in a fixed order: the eight first-row sections
    /// (four sides, then four corners) followed by the eight second-row ones.
    /// </summary>
    public GameObject[] Stands;

    // Billboards

    public Material[] Billboards;

    private float _currentWaitBillboard;

    private float _offsetToReach;
    private int _currentAd;

    private bool _areBillboardsChanging;

    #region MonoBehaviour

    private void Awake()
    {
        Stands = new[]
        {
            Stands_Row1_North_Middle,
            Stands_Row1_South_Middle,
            Stands_Row1_West_Middle,
            Stands_Row1_East_Middle,
            Stands_Row1_North_West_Middle,
            Stands_Row1_North_East_Middle,
            Stands_Row1_South_West_Middle,
            Stands_Row1_South_East_Middle,
            Stands_Row2_North,
            Stands_Row2_South,
            Stands_Row2_West,
            Stands_Row2_East,
            Stands_Row2_North_West,
            Stands_Row2_North_East,
            Stands_Row2_South_West,
            Stands_Row2_South_East,
        };

        // Collisions are turned off on the ball's parent body as soon as the component wakes,
        // before any ball is instantiated under it.
        BallParent.detectCollisions = false;
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void FixedUpdate()
    {
        // Billboards are only animated when at least one billboard material is assigned, so an
        // arena without billboards skips the update entirely.
        if (Billboards != null && Billboards.Length > 0)
            UpdateBillboards();
    }

    #endregion

    #region Init

    /// <summary>
    /// Order matters here. The fields are stored first because InitStands, which runs last, reads
    /// _game and _competition through InitColorsFans. Billboards are reset before the court and
    /// baskets are set up.
    /// </summary>
    public void InitArena(CalendrierMatch game, Competition competition, SalleXML arenaDatas)
    {
        _arenaDatas = arenaDatas;
        _game = game;
        _competition = competition;
        ArenaType = ArenaType.Default;

        ResetBillboards();

        Court.Init(this);

        // Basket2 receives Basket1's default model, glass, net and digit references before either
        // Init call, so both baskets start from the same assets. Basket2 is then initialised with
        // the extra true flag.
        Basket2.Basket_Basket_Default = Basket1.Basket_Basket_Default;
        Basket2.Basket_Default = Basket1.Basket_Default;
        Basket2.Glass_Basket_Default = Basket1.Glass_Basket_Default;
        Basket2.Net_Basket_Default = Basket1.Net_Basket_Default;
        Basket2.Digits = Basket1.Digits;

        Basket1.Init(this);
        Basket2.Init(this, true);

        // Fans are always requested here. InitStands still returns at once when the stands quality
        // option is Disabled, because no forcing flag is passed.
        InitStands(true); //NE PAS EFFACER
    }

    /// <summary>
    /// Expects two teams in match.Equipes. A single try block covers both teams, so an exception
    /// outside the per-human initialisers stops the loop and leaves later slots null. Failures
    /// inside InitAPlayer or InitACoach are logged there and leave a null entry instead.
    /// </summary>
    public void InitPlayersAndCoachs(MatchJoue match, GameSimulationController simulationController)
    {
        //inits
        Players = new Player3DController[2][];
        Coachs = new Coach3DController[2];

        try
        {
            for (int i = 0; i < 2; i++)
            {
                EquipeMatchJoue currentTeam = match.Equipes[i];
                Players[i] = new Player3DController[currentTeam.Joueurs.Count];

                //Init players
                for (int j = 0; j < currentTeam.Joueurs.Count; j++)
                {
                    JoueurMatchJoue currentPlayer = match.Equipes[i].Joueurs[j];
                    Players[i][j] = InitAPlayer(currentPlayer, currentTeam, simulationController);
                }

                // Init coach
                Coachs[i] = InitACoach(match.Equipes[i].Coach, simulationController);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    // Init the coach
    private Coach3DController InitACoach(CoachMatchJoue coach, GameSimulationController simulationController)
    {
        try
        {
            // Masculine coaches take the Coach3DMan pool object; any other Sexe value takes
            // Coach3DWoman.
            Coach3DController coachObject = coach.CoachObjet.Sexe == (byte) Sexe.Masculin ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.Coach3DMan).GetComponent<Coach3DController>() : GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.Coach3DWoman).GetComponent<Coach3DController>();

            coachObject.gameSimulation = simulationController;

            //Scale
            float scale = GetScaleRefereeFromHeight(coach.CoachObjet.Sexe == (byte)Sexe.Masculin ? Partie_Memoire.random.Next(170, 190) : Partie_Memoire.random.Next(165, 185), coach.CoachObjet.Sexe);

            // Coaches use the referee scale rule with a random height, 170 to 190 for men and 165
            // to 185 otherwise, since no stored coach height is used. Parenting happens before the
            // local transform values are set, so those values are relative to parentHumans.
            coachObject.transform.SetParent(parentHumans.transform);

            coachObject.transform.localScale = new Vector3(scale, scale, scale);
            coachObject.transform.localEulerAngles = new Vector3(0, 0, 0);
            coachObject.transform.localPosition = new Vector3(0, 0, 0);

            //Haircut
            coachObject.SetHaircut(coach.CoachObjet.Sexe, coach.CoachObjet.TypeCoiffure, coach.CoachObjet.TypeBarbe, coach.CoachObjet.CouleurCheveux);

            //Equipment
            coachObject.SetMaterial(coach);

            // The same scale is stored on the match coach, so any code that reads CoefficientScale
            // sees the value applied to the transform.
            coach.CoefficientScale = scale;

            coachObject.name = "Coach " + coach.CoachObjet.NomComplet;

            // Pooled humans may carry their own ball object; it is hidden so that only the match
            // ball shows.
            if (coachObject.ballAssociated != null)
                coachObject.ballAssociated.SetActive(false);

            // Links the match record back to its 3D object. When an exception occurs, this link is
            // not made, and null is returned after logging.
            coach.Representation3D = coachObject;
            return coachObject;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            return null;
        }
    }

    // Init a player
    private Player3DController InitAPlayer(JoueurMatchJoue joueur, EquipeMatchJoue equipe, GameSimulationController simulationController)
    {
        try
        {
            Player3DController playerObject = null;

            // Default pool type. It stays in place when no branch below assigns one, for example a
            // man of 215 cm or more, or a Sexe value that matches neither case.
            ObjectPoolItem.PoolObjectType playerType = ObjectPoolItem.PoolObjectType.Man3DMedium;

            int height = joueur.ObjetJoueur.EtatCivil.Taille;

            switch (joueur.ObjetJoueur.EtatCivil.Sexe)
            {
                case (byte)Sexe.Masculin:

                    if (height < 165)
                    {
                        playerType = ObjectPoolItem.PoolObjectType.Man3DSmall;
                    }
                    else if (height < 180)
                    {
                        playerType = ObjectPoolItem.PoolObjectType.Man3DMedium;
                    }
                    else if (height < 193)
                    {
                        playerType = ObjectPoolItem.PoolObjectType.Man3DBig;
                    }
                    else if (height < 205)
                    {
                        // Between 193 and 204 cm, the body type depends on weight against (height
                        // - 100) * 0.93. For 200 cm the limit is 93 kg, so 90 kg gives Man3DSmall
                        // and 95 kg gives Man3DMedium.
                        if (joueur.ObjetJoueur.EtatCivil.Poids <= (joueur.ObjetJoueur.EtatCivil.Taille - 100) * 0.93)
                        {
                            playerType = ObjectPoolItem.PoolObjectType.Man3DSmall;
                        }
                        else
                        {
                            playerType = ObjectPoolItem.PoolObjectType.Man3DMedium;
                        }
                    }
                    else if (height < 215)
                    {
                        // From 205 to 214 cm the choice depends on weight alone: under 110 kg
                        // gives small, under 125 kg gives medium, and anything heavier gives big.
                        if (joueur.ObjetJoueur.EtatCivil.Poids < 110)
                        {
                            playerType = ObjectPoolItem.PoolObjectType.Man3DSmall;
                        }
                        else if (joueur.ObjetJoueur.EtatCivil.Poids < 125)
                        {
                            playerType = ObjectPoolItem.PoolObjectType.Man3DMedium;
                        }
                        else
                        {
                            playerType = ObjectPoolItem.PoolObjectType.Man3DBig;
                        }
                    }

                    break;

                case (byte)Sexe.Feminin:

                    if (height < 165)
                    {
                        playerType = ObjectPoolItem.PoolObjectType.Woman3DSmall;
                    }
                    else if (height < 180)
                    {
                        playerType = ObjectPoolItem.PoolObjectType.Woman3DMedium;
                    }
                    else if (joueur.ObjetJoueur.EtatCivil.Poids < 90)
                    {
                        // Women 180 cm or taller use the medium body under 90 kg and the big body
                        // otherwise.
                        playerType = ObjectPoolItem.PoolObjectType.Woman3DMedium;
                    }
                    else
                    {
                        playerType = ObjectPoolItem.PoolObjectType.Woman3DBig;
                    }

                    break;
            }

            playerObject = GameController.This.Prefabs.GetPooledObject(playerType).GetComponent<Player3DController>();

            playerObject.gameSimulation = simulationController;

            //Scale
            float scale = GetScalePlayerFromHeight(height, joueur.ObjetJoueur.EtatCivil.Sexe);

            // Records the scale from GetScalePlayerFromHeight on the match player, for code that
            // later reads CoefficientScale.
            joueur.CoefficientScale = scale;

            playerObject.transform.SetParent(parentHumans.transform);
            playerObject.transform.localEulerAngles = new Vector3(0, 0, 0);
            playerObject.transform.localPosition = new Vector3(0, 0, 0);

            //Haircut
            playerObject.SetHaircut(joueur.ObjetJoueur.EtatCivil.Sexe, joueur.ObjetJoueur.EtatCivil.TypeCoiffure, joueur.ObjetJoueur.EtatCivil.TypeBarbe, joueur.ObjetJoueur.EtatCivil.CouleurCheveux);

            //Equipment
            playerObject.SetMaterial(joueur);

            // Player bodies are kept from colliding with anything while they are in the arena.
            playerObject.Rigidbody.detectCollisions = false;

            // The name combines the short name with the player id, so objects stay distinguishable
            // in the hierarchy when two players share a short name.
            playerObject.name = "Player " + joueur.ObjetJoueur.EtatCivil.NomCourt + "-" + joueur.ObjetJoueur.EtatCivil.IdJoueur;

            if (playerObject.ballAssociated != null)
                playerObject.ballAssociated.SetActive(false);

            joueur.Representation3D = playerObject;
            return playerObject;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            return null;
        }
    }

    /// <summary>
    /// Low and Medium 3D quality keep every body at scale 1. Higher settings divide the height in
    /// centimetres by 198 for every Sexe value, so 210 cm gives about 1.061 and 180 cm about 0.909.
    /// </summary>
    private float GetScalePlayerFromHeight(int heightPlayer, byte sexe)
    {
        switch (Options_Memoire.Params.Quality3D)
        {
            case Quality3D.Low:
                return 1f;
            case Quality3D.Medium:
                return 1f;
            default:

                switch (sexe)
                {
                    case (byte)Sexe.Feminin:
                        return Convert.ToSingle(heightPlayer) / 198;

                    case (byte)Sexe.Masculin:
                        return Convert.ToSingle(heightPlayer) / 198;
                    default:
                        return Convert.ToSingle(heightPlayer) / 198;
                }
        }
    }

    public void InitBall(MatchJoue match)
    {
        try
        {
            // The ball is a fresh instance of the default ball prefab rather than a pooled object.
            // It is placed at the local origin of BallParent, so it moves with that body.
            Ball = ((GameObject) Instantiate((GameObject) GameController.This.Prefabs.BallDefault)).GetComponent<Ball3DController>();

            Ball.transform.SetParent(BallParent.transform);
            Ball.transform.localPosition = new Vector3(0, 0, 0);
            Ball.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void InitReferees(MatchJoue match, GameSimulationController simulationController)
    {
        try
        {
            // The array length follows the referee count, so an empty referee list yields an empty
            // array and no pooled objects.
            Referees = new Referee3DController[match.Arbitres.Count];

            for (int i = 0; i < match.Arbitres.Count; i++)
            {
                Referees[i] = InitReferee(match.Arbitres[i], simulationController);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private Referee3DController InitReferee(ArbitreMatch arbitreMatch, GameSimulationController simulationController)
    {
        try
        {
            // Masculine referees take Man3DReferee; any other Sexe value takes Woman3DReferee.
            Referee3DController refereeObject = arbitreMatch.ObjetPersonne.Sexe == (byte) Sexe.Masculin ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.Man3DReferee).GetComponent<Referee3DController>() : GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.Woman3DReferee).GetComponent<Referee3DController>();

            refereeObject.gameSimulation = simulationController;

            // Referees also get a random height, 170 to 190 for men and 165 to 185 otherwise,
            // which GetScaleRefereeFromHeight turns into a uniform scale.
            float scale = GetScaleRefereeFromHeight(arbitreMatch.ObjetPersonne.Sexe == (byte) Sexe.Masculin ? Partie_Memoire.random.Next(170, 190) : Partie_Memoire.random.Next(165, 185),
                                                    arbitreMatch.ObjetPersonne.Sexe);

            refereeObject.transform.SetParent(parentHumans.transform);

            refereeObject.transform.localScale = new Vector3(scale, scale, scale);
            refereeObject.transform.localEulerAngles = new Vector3(0, 0, 0);
            refereeObject.transform.localPosition = new Vector3(0, 0, 0);

            //Haircut
            refereeObject.SetHaircut(arbitreMatch.ObjetPersonne.Sexe, arbitreMatch.ObjetPersonne.TypeCoiffure, arbitreMatch.ObjetPersonne.TypeBarbe, arbitreMatch.ObjetPersonne.CouleurCheveux);

            //Equipment
            refereeObject.SetMaterial(arbitreMatch);

            arbitreMatch.CoefficientScale = scale;

            // The name pairs the referee name with the referee number, so that several referees
            // stay distinct in the hierarchy.
            refereeObject.name = "Referee " + arbitreMatch.NomArbitre + "-" + arbitreMatch.NumeroArbitre;

            if (refereeObject.ballAssociated != null)
                refereeObject.ballAssociated.SetActive(false);

            arbitreMatch.Representation3D = refereeObject;
            return refereeObject;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            return null;
        }
    }

    /// <summary>
    /// Uses the same quality gate as the player rule, but men and unknown Sexe values divide by 178
    /// while women divide by 198. A 180 cm man gives about 1.011, and a 175 cm woman about 0.884.
    /// </summary>
    private float GetScaleRefereeFromHeight(int height, byte sexe)
    {
        switch (Options_Memoire.Params.Quality3D)
        {
            case Quality3D.Low:
                return 1f;
            case Quality3D.Medium:
                return 1f;
            default:
                switch (sexe)
                {
                    case (byte) Sexe.Feminin:
                        return Convert.ToSingle(height) / 198;

                    case (byte) Sexe.Masculin:
                        return Convert.ToSingle(height) / 178;
                    default:
                        return Convert.ToSingle(height) / 178;
                }
        }
    }

    #endregion

    /// <summary>
    /// Builds the first ring of stands from the four sides and four corners, keeping the largest
    /// height any section returns. It then builds the second ring unless the option limits stands
    /// to the first row. forceDisplayStands overrides both the Disabled and the OnlyFirstRow
    /// settings.
    /// </summary>
    private void InitStands(bool displayFans, bool forceDisplayStands = false)
    {
        if (Options_Memoire.Params.QualityStands == QualityStandsGames.Disabled && !forceDisplayStands)
        {
            return;
        }
        //initialisation des couleurs de fans pour les Tshirts, couleurs associées aux clubs
        if (displayFans)
            InitColorsFans();

        // Both maxima start at 0, so a ring with no sections built reports zero.
        int heightMaxCouronne1 = 0;
        int heightMaxCouronne2 = 0;

        //0 gradins sur chaque couronne, traitement étape par étape
        heightMaxCouronne1 = Math.Max(InitNorthSouth(true, displayFans), heightMaxCouronne1);
        heightMaxCouronne1 = Math.Max(InitNorthSouth(false, displayFans), heightMaxCouronne1);
        heightMaxCouronne1 = Math.Max(InitWestEast(false, displayFans), heightMaxCouronne1);
        heightMaxCouronne1 = Math.Max(InitWestEast(true, displayFans), heightMaxCouronne1);

        heightMaxCouronne1 = Math.Max(InitCorner(true, true, displayFans), heightMaxCouronne1);
        heightMaxCouronne1 = Math.Max(InitCorner(false, true, displayFans), heightMaxCouronne1);
        heightMaxCouronne1 = Math.Max(InitCorner(false, false, displayFans), heightMaxCouronne1);
        heightMaxCouronne1 = Math.Max(InitCorner(true, false, displayFans), heightMaxCouronne1);

        //2 gradins sur chaque couronne, traitement étape par étape

        if (heightMaxCouronne1 < 25)
        {
            // The ring separator is hidden when the tallest first-ring section returned less than
            // 25.
            SeparationCouronnes.SetActive(false);
        }
        else
        {
            SeparationCouronnes.SetActive(true);
        }

        // The second ring is built for any stands quality other than OnlyFirstRow, or whenever the
        // build is forced.
        if (Options_Memoire.Params.QualityStands != QualityStandsGames.OnlyFirstRow || forceDisplayStands)
        {
            heightMaxCouronne2 = Math.Max(InitNorthSouth(true, displayFans, true), heightMaxCouronne2);
            heightMaxCouronne2 = Math.Max(InitNorthSouth(false, displayFans, true), heightMaxCouronne2);
            heightMaxCouronne2 = Math.Max(InitWestEast(false, displayFans, true), heightMaxCouronne2);
            heightMaxCouronne2 = Math.Max(InitWestEast(true, displayFans, true), heightMaxCouronne2);

            heightMaxCouronne2 = Math.Max(InitCorner(true, true, displayFans, true), heightMaxCouronne2);
            heightMaxCouronne2 = Math.Max(InitCorner(false, true, displayFans, true), heightMaxCouronne2);
            heightMaxCouronne2 = Math.Max(InitCorner(false, false, displayFans, true), heightMaxCouronne2);
            heightMaxCouronne2 = Math.Max(InitCorner(true, false, displayFans, true), heightMaxCouronne2);
        }

        // Separator visibility ends up following whether any second-ring section returned a
        // nonzero height. With OnlyFirstRow and no forcing, the value stays 0 and the separator is
        // hidden.
        if (heightMaxCouronne2 == 0)
        {
            SeparationCouronnes.gameObject.SetActive(false); //Sépare les deux couronnes du fond
        }
        else
        {
            SeparationCouronnes.gameObject.SetActive(true);
        }
    }

    #region TShirts

    /// <summary>
    /// These three fields are written only by InitColorsFans. The two percentages are left
    /// unchanged when no team plays at home.
    /// </summary>
    private bool _isAnyTeamPlayingHome;
    private int _percentageColor1;
    private int _percentageColor2;
    /// <summary>
    /// Fills the fan shirt material list: the home club's home and away colours come first when a
    /// home team is found, followed by the fixed palette. It also derives two percentages from the
    /// competition, playoff status and supporter satisfaction.
    /// </summary>
    private void InitColorsFans()
    {
        materials_Tshirt_Fans = new List<Material>();

        var indexEquipeHome = Calendrier_SVC.RechercherLEquipeQuiJoueADomicile(_game, _competition);

        //recherche couleurs equipe domicile
        if (indexEquipeHome > 0)
        {
            // A positive index from Calendrier_SVC means a home team was found. Zero or a negative
            // value leaves only the palette materials.
            _isAnyTeamPlayingHome = true;
            Equipe equipeHome = Equipes_SVC.RechercherEquipeParId(indexEquipeHome);

            AddATShirtMaterial(equipeHome.CouleurHome.GetColorFromARGB32());
            AddATShirtMaterial(equipeHome.CouleurAway.GetColorFromARGB32());

            //Determiner la popularité du club pour en moduler le nombre de fan supporter dans les gradins
            if (_isAnyTeamPlayingHome)
            {
                // A null competition, or one with Id 0, is handled here. A competition typed
                // Amical gives 15 and 5; any other case in this branch gives 10 and 0.
                if (_competition == null || _competition.Id == 0)//null ou amical
                {
                    if (_competition != null && _competition.TypeCompetition == TypeCompetition.Amical)
                    {
                        _percentageColor1 = 15;
                        _percentageColor2 = 5;
                    }
                    else
                    {
                        _percentageColor1 = 10;
                        _percentageColor2 = 0;

                    }
                }
                else
                {
                    // Supporter satisfaction is fetched for the game's home team before the base
                    // percentages are chosen.
                    Satisfaction satisfaction = Satisfaction_SVC.RechercherSatisfactionDUneEquipe(_game.EquipeHome);

                    // Base values are 40 and 10 for ChampionnatCoupeEst, 65 and 15 for a playoff
                    // game, and 40 and 10 otherwise.
                    if (_competition.TypeCompetition == TypeCompetition.ChampionnatCoupeEst)
                    {
                        _percentageColor1 = 40;
                        _percentageColor2 = 10;
                    }
                    else if(Calendrier_SVC.RechercherMatchIsPlayoff(_game.IdMatch))
                    {
                        _percentageColor1 = 65;
                        _percentageColor2 = 15;
                    }
                    else
                    {
                        _percentageColor1 = 40;
                        _percentageColor2 = 10;
                    }

                    // Satisfaction above 75 adds 10 and 5, and satisfaction below 40 subtracts 15
                    // and 5; a null record changes nothing. For example, a playoff game with
                    // satisfaction 80 ends at 75 and 20, and a regular game with satisfaction 30
                    // ends at 25 and 5.
                    if (satisfaction != null && satisfaction.Satisfaction_supporter > 75)
                    {
                        _percentageColor1 += 10;
                        _percentageColor2 += 5;
                    }
                    else if (satisfaction != null && satisfaction.Satisfaction_supporter < 40)
                    {
                        _percentageColor1 -= 15;
                        _percentageColor2 -= 5;
                    }
                }
            }
        }
        else
            _isAnyTeamPlayingHome = false;


        // Palette materials are always appended after any home-team colours, in the palette's
        // order.
        for (var i = 0; i < colorsFans.Count; i++)
        {
            AddATShirtMaterial(colorsFans[i]);
        }
    }

    private void AddATShirtMaterial(Color color)
    {
        // Each colour gets its own copy of materialTShirt_Fan, so setting its colour leaves the
        // shared template material untouched.
        Material newMaterial = Instantiate(materialTShirt_Fan);
        newMaterial.color = color;
        newMaterial.name = "mat_tshirt_fan_" + materials_Tshirt_Fans.Count;

        materials_Tshirt_Fans.Add(newMaterial);
    }

    #endregion
}
