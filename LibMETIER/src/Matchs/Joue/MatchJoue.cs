/*
 * Holds the live state of a match being played (teams, score, ball, system catalogue, random
 * generator) and picks the offensive system the team with the ball will run next. The system
 * search reads the possessing team from Score, builds that team's candidate list on first use with
 * DeterminerLesSystemesPossibles, keeps only systems short enough, then walks the candidates while
 * drawing possession length, shooter and last passer. The last passer comes from a weighted list
 * per team built by CalculerProbabiliteDernierePasse. All these draws share the single Aleatoire
 * generator. The constructor publishes the instance in the static _This, and Dispose trims
 * per-ball data and clears _This.
 */
using LibCONSTANTES;
using LibLOCA;
using LibTRANSVERSE.Helper;
using LibTRANSVERSE.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Systemes.ElementsSystemes.Defense.Zone;
using LibMETIER.Systemes;
using LibMETIER.Calendrier;
using LibMETIER.Matchs.ActionsPrecedentes;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue.Scores;
using LibMETIER.Matchs.Joue.Arbitres;
using System.Diagnostics;

namespace LibMETIER.Matchs.Joue
{
    [Serializable]
    public partial class MatchJoue : Match
    {

        #region Constantes

        /// <summary>
        /// Integer codes for match states and events. The system search also compares its attempt
        /// counter with CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME, so its value 50 decides when
        /// shooter and passer constraints are dropped.
        /// </summary>
        public const int CONSTANTE_AUCUN_EVT = 0;
        public const int CONSTANTE_QUARTTEMPS_FINI = 1;
        public const int CONSTANTE_ARRET_DE_JEU = 2;
        public const int CONSTANTE_EXPULSES = 3;
        public const int CONSTANTE_BLESSES = 4;
        public const int CONSTANTE_MATCH_TERMINE = 5;
        public const int CONSTANTE_REMISE_EN_JEU = 6;
        public const int CONSTANTE_TEMPS_MORT_EN_COURS = 7;
        public const int CONSTANTE_CHANGEMENTS_EFFECTUES = 8;
        public const int CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME = 50;
        public const int CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_AWAY = 51;

        #endregion

        private const string nomClasse = "MatchJoue";

        public string StringSexe = string.Empty;

        /// <summary>
        /// The system search takes this lock while it reads ChoixFuturSysteme and resets it to
        /// null. Other writers must lock on the same object for the read and the reset to stay
        /// consistent.
        /// </summary>
        public object LockChoixFuturSysteme = new object();

        #region Attributs

        // Metriques
        private MetricMatch _metrics;

        private bool _MajDeLIHM; // Mise a jour de IHM demander
        public bool DesChangementsOntIlsEteEffectues { get; set; } // ne pas sauvegarder
        public bool NewStatsHaveBeenAdded { get; set; } // ne pas sauvegarder

        private bool _estCeUneSimulationLongue; // ne pas sauvegarder

        /// <summary>
        /// A single static slot. Each construction overwrites it with the newest match, and Dispose
        /// sets it back to null whichever match is disposed.
        /// </summary>
        public static MatchJoue _This;

        /// <summary>
        /// Set only through ProchainSysteme. The setter also copies every non-null value into
        /// _dernierSystemeMisEnPlace, so clearing the next system to null keeps the last one put in
        /// place.
        /// </summary>
        private Systeme _prochainSysteme;
        private Systeme _dernierSystemeMisEnPlace;

        public int EtatDuMatch { get; set; }

        /// <summary>
        /// Indexed by team rank 0 or 1. Score.EquipeQuiPossedeLaBalle and UserId are compared or
        /// cast to this same rank, and Dispose walks both slots.
        /// </summary>
        public EquipeMatchJoue[] Equipes; // meme les IA ( pour simplifier les acces)

        public ScoreMatch Score;

        public Ballon BallonDuMatch;

        /// <summary>
        /// The full catalogue. The filtering methods below scan it linearly on TypeDeDefense,
        /// FormationDepart, TypeDeFinDuSysteme, JoueurQuiTire and Protection, and the widening
        /// fallback of the search reads it directly.
        /// </summary>
        public List<Systeme> Systemes; // liste des systemes pour les joueurs
        private SalleMatch _salle;

        private ActionTerminee _actionPrecedente;
        private ActionFuture _actionFuture;

        public int[] IdSysteme;

        public List<Event> ListeDesEvenements;

        public List<Bruitage> ListeDesBruitages { get; set; }

        public Coefficients CoefficientsPourBorner { get; set; }

        /// <summary>
        /// One generator shared by the system choice, the possession length draw and the
        /// last-passer draw. Several draws sit behind short-circuit conditions, so the number of
        /// values consumed per search varies.
        /// </summary>
        public Random Aleatoire;

        public bool reseau = false;

        #endregion

        #region ACCESSEURS

        /// <summary>
        /// Reading returns the pending system, which can be null once cleared. The last non-null
        /// system ever assigned stays in _dernierSystemeMisEnPlace.
        /// </summary>
        public Systeme ProchainSysteme
        {
            get { return _prochainSysteme; }
            set
            {
                _prochainSysteme = value;
                if (value != null)
                {
                    _dernierSystemeMisEnPlace = value;
                }
            }
        }

        /// <summary>
        /// A choice forced by the user team. A positive IdSysteme selects a system by id; otherwise
        /// IdDuJoueur and TypeTir select by shooter rank and end type. The search consumes it once,
        /// whether or not a match is found.
        /// </summary>
        public ProchainSystemeObjet ChoixFuturSysteme { get; set; }

        public SalleMatch Salle
        {
            get { return _salle; }
            set { _salle = value; }
        }
        public ActionTerminee ActionPrecedente
        {
            get { return _actionPrecedente; }
            set { _actionPrecedente = value; }
        }
        public ActionFuture ActionFuture
        {
            get { return _actionFuture; }
            // The setter stores the given value; assigning null clears the future
            // action.
            set { _actionFuture = value; }
        }
        /// <summary>
        /// Both getters hand out the internal arrays themselves, so any write by a caller changes
        /// the grid this match uses.
        /// </summary>
        public byte[,] GridPathFinderPlayer { get { return grillePathFinderPlayers; } }
        public byte[,] GridPathFinderReferees { get { return grillePathFinderReferees; } }

        /// <summary>
        /// Méthode permettant de retourner les informations liées au moment où le match s'est terminé
        /// </summary>
        public List<TupleGameAndResult> ResultatsMatchsEnCours
        {
            get
            {
                return _resultatsMatchsEnCours;
            }

            set
            {
                _resultatsMatchsEnCours = value;
            }
        }

        public bool MajDeLIHM
        {
            get
            {
                return _MajDeLIHM;
            }

            set
            {
                _MajDeLIHM = value;
            }
        }

        public bool EstCeUneSimulationLongue
        {
            get
            {
                return _estCeUneSimulationLongue;
            }

            set
            {
                _estCeUneSimulationLongue = value;
            }
        }
        public MetricMatch Metrics
        {
            get
            {
                return _metrics;
            }

            set
            {
                _metrics = value;
            }
        }
        #endregion
        #region VARIABLES TEMPORAIRES
        // ATTRIBUTS TEMPORAIRES
        private List<DetailTir> _detailsDesTirs;

        /// <summary>
        /// Separate from the stopwatch the system search uses; that one adds its elapsed time to
        /// the static counters tempsPassePartie1, 2 and 3.
        /// </summary>
        public System.Diagnostics.Stopwatch MesureDuTemps; // for get the time

        private List<LibMETIER.Matchs.Joue.Arbitres.ArbitreMatch> _arbitres;
        private List<LogAction> _logsActions;

        /// <summary>
        /// Copied from the constructor argument and not changed elsewhere in this class.
        /// </summary>
        public bool IsGameSimulated;

        private int _xMinTerrain;
        private int _xMaxTerrain;
        private int _yMinTerrain;
        private int _yMaxTerrain;
        private int _xMinMilieuTerrain;
        private int _xMaxMilieuTerrain;
        /// <summary>
        /// Exposed unchanged through GridPathFinderPlayer and GridPathFinderReferees; the
        /// constructor does not allocate it.
        /// </summary>
        private byte[,] grillePathFinderPlayers;
        private List<int>[,] grillePositionsDesJoueurs;
        private byte[,] grillePathFinderReferees;
        /// <summary>
        /// Two slots, one per team rank. Each holds a shuffled ticket list of player indexes 0 to
        /// 4, and a player's share of tickets sets his chance of being drawn as last passer. The
        /// slots stay null until first computed.
        /// </summary>
        private List<int>[] probabilitesDernierePasse;
        /// <summary>
        /// Same shape as the last-pass list, one slot per team, refilled by
        /// CalculerProbabiliteTirer in ReCalculerLesProbabilitesApresChangements.
        /// </summary>
        private List<int>[] probabilitesJoueurQuiTire;
        private List<TupleGameAndResult> _resultatsMatchsEnCours;
        #endregion
        #region POSITIONS

        // position de la cible gauche
        private Position _positionCibleGauche;
        /// <summary>
        /// Set with GetPositionCible(true) in SetTailleTerrain, while the left target uses false.
        /// </summary>
        private Position _positionCibleDroite;

        /// <summary>
        /// These three shot distances remain 0 until SetTailleTerrain assigns 6.25, 3.5 and 1.5.
        /// </summary>
        private double _distanceTirs3pts;
        private double _distanceTirsInterieurs;
        private double _distanceTirsSousLeCercle;

        public int EncoursTimer;
        #endregion

        #region CONSTRUCTEUR

        /// <summary>
        /// Creates the containers and helpers but does not assign Equipes, Systemes, Salle or the
        /// grids. Those must be set before the system search or Dispose runs, or those methods fail
        /// on null. The previous action starts as a FinQuartTemps built with false, and EtatDuMatch
        /// starts at 0.
        /// </summary>
        public MatchJoue(CalendrierMatch _cm, bool isGameSimulated) : base(_cm)
        {

                // Published before anything else is built, so ScoreMatch and Coefficients, which
                // receive this below, run while the match is only partly initialised.
                _This = this;
                NewStatsHaveBeenAdded = false;
                IsGameSimulated = isGameSimulated;
                BallonDuMatch = new Ballon();
                Aleatoire = new Random();
                ListeDesEvenements = new List<Event>();
                Score = new ScoreMatch(this);
                ActionPrecedente = new LibMETIER.Matchs.ActionsPrecedentes.FinQuartTemps(false, this);
                EtatDuMatch = 0;
                ListeDesBruitages = new List<Bruitage>();
                CoefficientsPourBorner = new Coefficients(this);
                _metrics = new MetricMatch();
                MesureDuTemps = new System.Diagnostics.Stopwatch();
                _detailsDesTirs = new List<DetailTir>();
                _arbitres = new List<LibMETIER.Matchs.Joue.Arbitres.ArbitreMatch>();
                // Only the two outer arrays are created here. Each slot stays null until
                // CalculerProbabiliteDernierePasse or CalculerProbabiliteTirer fills it, which is
                // why ChoisirLeJoueurQuiFaitLaDernierePasse tests for null.
                probabilitesDernierePasse = new List<int>[2];
                probabilitesJoueurQuiTire = new List<int>[2];
                _logsActions = new List<LogAction>();
                _resultatsMatchsEnCours = new List<TupleGameAndResult>();
        }

        /// <summary>
        /// When the ball reports a current index of 0 or more, drops that many leading entries from
        /// the ball, players, referees and coaches and releases references. Then, whatever the
        /// index, it nulls the lists and _This. Any exception is logged and swallowed, so a failure
        /// in the first block also skips the nulling that follows it.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // The trimming below only runs when this is 0 or more; a negative value skips
                // straight to releasing the lists.
                int id_ballon = this.BallonDuMatch.GetEnCours();

                if (id_ballon >= 0)
                {
                    #region CLEAR DES BALLONS ET DES JOUEURS 

                    this.BallonDuMatch.SupprimerLesXPremiers(id_ballon);

                    this.Score.Dispose();
                    // Walks both team ranks, and within each team every player up to NbJoueur,
                    // cutting the same number of leading entries from each.
                    for (int i = 0; i < 2; i++)
                    {
                        for (int j = 0; j < this.Equipes[i].NbJoueur; j++)
                        {

                            if (this.Equipes[i].Joueurs[j].PathFinderObjet != null)
                            {
                                this.Equipes[i].Joueurs[j].PathFinderObjet = null;
                            }

                            this.Equipes[i].Joueurs[j].SupprimerLesXPremiers(id_ballon);
                        }
                    }

                    for (int i = 0; i < this.Arbitres.Count; i++)
                    {
                        this.Arbitres[i].SupprimerLesXPremiers(id_ballon);
                    }

                    // Each coach is trimmed before its reference is nulled; reversing the two
                    // steps would throw on the null coach.
                    for (int i = 0; i < this.Equipes.Length; i++)
                    {
                        this.Equipes[i].Coach.SupprimerLesXPremiers(id_ballon);
                        this.Equipes[i].Coach = null;
                    }

                    // These loops null the entries but keep the list lengths, so Count stays
                    // unchanged for anyone still holding the lists.
                    for (int i = 0; i < this.Score.ListeDesCommentaires.Count; i++)
                    {
                        this.Score.ListeDesCommentaires[i] = null;
                    }

                    for (int i = 0; i < this.ListeDesBruitages.Count; i++)
                    {
                        this.ListeDesBruitages[i] = null;
                    }

                    for (int i = 0; i < this.ListeDesEvenements.Count; i++)
                    {
                        this.ListeDesEvenements[i] = null;
                    }

                    #endregion
                }

                // The null test lets this step pass when the field has already been nulled by an
                // earlier Dispose.
                if (_resultatsMatchsEnCours != null)
                    _resultatsMatchsEnCours.Clear();
                _resultatsMatchsEnCours = null;

                this.ListeDesEvenements = null;

                this._arbitres = null;
                this._logsActions = null;

                this._detailsDesTirs = null;

                _This = null;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Dispose"));
            }
        }
        #endregion
        #region GAME METHODES

        /// <summary>
        /// Computes both target positions and the three shot distance thresholds, then calls the
        /// static limit computation of the four zone defences. The fields set here stay at their
        /// default values until this method runs.
        /// </summary>
        public void SetTailleTerrain()
        {

            _positionCibleGauche = LibMETIER.Matchs.Cible.GetPositionCible(false);
            _positionCibleDroite = LibMETIER.Matchs.Cible.GetPositionCible(true);

            _distanceTirs3pts = 6.25;
            _distanceTirsInterieurs = 3.5;
            _distanceTirsSousLeCercle = 1.5;

            LibMETIER.Systemes.ElementsSystemes.Defense.Zone.Zone131.CalculerLesLimitesDeZones();
            LibMETIER.Systemes.ElementsSystemes.Defense.Zone.Zone32.CalculerLesLimitesDeZones();
            LibMETIER.Systemes.ElementsSystemes.Defense.Zone.Zone23.CalculerLesLimitesDeZones();
            LibMETIER.Systemes.ElementsSystemes.Defense.Zone.ZonePress.CalculerLesLimitesDeZones();

        }


        #region systemes

        /// <summary>
        /// Counts systems with the given end type and starting formation. A type_defense of 1 or
        /// less accepts systems whose defence is HTY or FIFTY_ONE; any other value needs an exact
        /// defence match. On an exception it logs and returns the count reached so far.
        /// </summary>
        public int CompterLeNbDeSystemesSelonLaFin(int type_fin, int Formation, int type_defense, bool isProtege)
        {

            int result = 0;

            try
            {
                for (int i = 0; i < this.Systemes.Count; i++)
                {

                    // When isProtege is false every system passes this test. When it is true, only
                    // systems with Protection equal to 2 are excluded.
                    if (!isProtege || (isProtege && this.Systemes[i].Protection != 2))
                    {
                        if (type_defense <= 1)
                        {
                            if (this.Systemes[i].TypeDeFinDuSysteme == type_fin &&
                            (this.Systemes[i].TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_HTY || this.Systemes[i].TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_FIFTY_ONE) &&
                            this.Systemes[i].FormationDepart == Formation)
                            {
                                result++;
                            }
                        }
                        else
                        {
                            if (this.Systemes[i].TypeDeFinDuSysteme == type_fin &&
                           this.Systemes[i].TypeDeDefense == type_defense &&
                           this.Systemes[i].FormationDepart == Formation)
                            {
                                result++;
                            }
                        }

                    }

                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CompterLeNbDeSystemesSelonLaFin"));
            }
            return result;
        }

        /// <summary>
        /// An id of 0 or less returns null without searching. Otherwise it returns the first system
        /// whose IdSysteme matches, or null when none does. Because of short-circuit evaluation,
        /// position_systeme is assigned only when the id is positive.
        /// </summary>
        public Systeme RechercherSystemeParId(int id_systeme)
        {
            int position_systeme = -1;


            if (id_systeme > 0 && (position_systeme = this.Systemes.FindIndex(u => u.IdSysteme == id_systeme)) > -1)
            {
                return this.Systemes[position_systeme];
            }

            return null;


        }

        /// <summary>
        /// Collects systems with the given end type, starting formation and shooter post. Defence
        /// is grouped: HTY or FIFTY_ONE requested accepts systems with TypeDeDefense of 1 or less;
        /// CHALLENGE or BLITZ accepts either of those two; any other value needs an exact match.
        /// Systems already added stay in the returned list if an exception stops the scan.
        /// </summary>
        public List<Systeme> ChercherTousLesSystemesSelonLeJoueurFormationFinEtDefense(int type_fin, int poste, int type_formation_depart, int _type_defense, bool isProtege)
        {

            List<Systeme> rst = new List<Systeme>();

            try
            {
                for (int i = 0; i < this.Systemes.Count; i++)
                {
                    if (!isProtege || (isProtege && this.Systemes[i].Protection != 2))
                    {

                        if (_type_defense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_HTY || _type_defense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_FIFTY_ONE)
                        {
                            if (this.Systemes[i].TypeDeFinDuSysteme == type_fin &&
                                        this.Systemes[i].FormationDepart == type_formation_depart
                                        && this.Systemes[i].TypeDeDefense <= 1 &&
                                        this.Systemes[i].JoueurQuiTire == poste)
                            {
                                rst.Add(this.Systemes[i]);
                            }
                        }
                        else if (_type_defense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_CHALLENGE || _type_defense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_BLITZ)
                        {
                            if (this.Systemes[i].TypeDeFinDuSysteme == type_fin &&
                                        this.Systemes[i].FormationDepart == type_formation_depart
                                        && (this.Systemes[i].TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_CHALLENGE || this.Systemes[i].TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_BLITZ) &&
                                        this.Systemes[i].JoueurQuiTire == poste)
                            {
                                rst.Add(this.Systemes[i]);
                            }
                        }
                        else
                        {
                            if (this.Systemes[i].TypeDeFinDuSysteme == type_fin &&
                                       this.Systemes[i].FormationDepart == type_formation_depart
                                       && this.Systemes[i].TypeDeDefense == _type_defense &&
                                        this.Systemes[i].JoueurQuiTire == poste)
                            {
                                rst.Add(this.Systemes[i]);
                            }
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChercherTousLesSystemesSelonLeJoueurFormationFinEtDefense"));
            }
            return rst;
        }
        #endregion

        #region Choix des systemes

        /// <summary>
        /// Returns a system for the team with the ball. With candidates no longer than temps_max
        /// ticks, it first honours a pending user choice, then tries up to 110 times, walking the
        /// list cyclically from a random start and checking duration, shooter, passer and shot
        /// rules, then picks at random. With no candidates it widens the duration limit tick by
        /// tick. The three phases add their time to separate static counters. On an exception it
        /// returns whatever was found, possibly null.
        /// </summary>
        private Systeme ChercherSystemeEnFonctionDuTempsDeLaDefense(int temps_max, int _type_defense)
        {
            // definit la liste des systemes a utiliser
            Systeme systeme_trouve = null;
            List<Systeme> systemes_utilisables = new List<Systeme>();

            try
            {
                // on recupere les systemes possibles 
                mesure.Reset();
                mesure.Start();
                // The candidate list is built only while empty, so it keeps the defence type of
                // the call that built it. Later calls with another _type_defense reuse it until it
                // is emptied or replaced.
                if (this.Equipes[(int)Score.EquipeQuiPossedeLaBalle].listeSystemesPossibles.Count == 0)
                {
                    this.DeterminerLesSystemesPossibles(Score.EquipeQuiPossedeLaBalle, _type_defense);
                }

                // on chope les systemes
                systemes_utilisables = this.Equipes[(int)Score.EquipeQuiPossedeLaBalle]
                    .listeSystemesPossibles
                    .Where(u => u.DureeSystemeBaseEnTicks <= temps_max)
                    .ToList();
                mesure.Stop();
                MatchJoue.tempsPassePartie1 += mesure.Elapsed.TotalMilliseconds;
                mesure.Reset();
                mesure.Start();
                // on recherche les systemes qui peuvent rentrer dans les cas possibles
                bool _first_3_time = false;
                if (systemes_utilisables.Count > 0)
                {
                    // si l'equipe du PBA est l'equipe utilisateur et que le
                    // systeme est prédéfini donc le forcer
                    if (Score.EquipeQuiPossedeLaBalle == UserId && ChoixFuturSysteme != null)
                    {
                        lock (LockChoixFuturSysteme)
                        {
                            // A forced id missing from the short-enough candidates gives null, and
                            // the normal search below then chooses instead.
                            if (ChoixFuturSysteme.IdSysteme > 0)
                                systeme_trouve = systemes_utilisables.Where(u => u.IdSysteme == ChoixFuturSysteme.IdSysteme).FirstOrDefault();
                            else
                            {
                                // on recupere la position du joueurs

                                int rang = this.Equipes[(int)Score.EquipeQuiPossedeLaBalle].RechercherRangJoueurAPartirDeLId(ChoixFuturSysteme.IdDuJoueur);

                                // Rank is 0-based and JoueurQuiTire is 1-based, so rank 0 selects
                                // systems shot by post 1. A rank of 5 or more leaves nothing
                                // selected, and the normal search takes over.
                                if (rang < 5)
                                    systeme_trouve = systemes_utilisables.Where(u => u.JoueurQuiTire == (rang + 1)
                                    && u.TypeDeFinDuSysteme == ChoixFuturSysteme.TypeTir).OrderBy(x => Guid.NewGuid()).FirstOrDefault();
                            }
                            // Cleared whatever the outcome, so a forced choice is tried for one
                            // possession only.
                            ChoixFuturSysteme = null;
                        }
                    }
                    else
                    {
                        // on veut aleatoirement les systemes utilisables
                        systemes_utilisables = systemes_utilisables.OrderBy(x => Guid.NewGuid()).ToList();
                    }

                    if (systeme_trouve == null)
                    {

                        int posteTireur = this.ChercherLeJoueurQuiVaTirer();

                        // Random start position. The loop below advances from it and wraps to 0,
                        // so every candidate is visited before any repeats.
                        int y = Aleatoire.Next(0, systemes_utilisables.Count);

                        byte duree_possession = this.Equipes[(int)Score.EquipeQuiPossedeLaBalle].DureePossession;

                        // on recherche le joueur qui fait la derniere passe, (coup reussi)
                        int poste_dernier_passeur = ChoisirLeJoueurQuiFaitLaDernierePasse(Score.EquipeQuiPossedeLaBalle);

                        // Stays -1 for an AI team; only a human team's DistanceTirs value is
                        // copied here.
                        int distancesTirsJoueurHumainDebug = -1;
                        bool la_possession_doit_etre_longue = this.CoefficientsPourBorner.UnePossessionLongueEstElleNecessaire(Score.EquipeQuiPossedeLaBalle);

                        bool la_possession_doit_etre_courte = this.CoefficientsPourBorner.UnePossessionCourteEstElleNecessaire(Score.EquipeQuiPossedeLaBalle);

                        if (!IsEquipeIA(Score.EquipeQuiPossedeLaBalle))
                            distancesTirsJoueurHumainDebug = this.Equipes[(int)Score.EquipeQuiPossedeLaBalle].DistanceTirs;

                        double temps_systeme = 0;
                        byte duree_possession_a_chercher = 0;
                        bool systeme_interieur_ok = true;
                        // Up to 110 attempts over the same candidates, each with fresh random
                        // draws. With 4 candidates every system is examined about 27 times before
                        // the fallback pick.
                        for (int i = 0; systeme_trouve == null && i < 110; i++)
                        {
                            // On attempt 50 the shooter and passer constraints become 0, meaning
                            // any. On attempt 60 the forced short or long possession is dropped,
                            // so the length comes from RechercherLaDureeDeLaPossession from then
                            // on.
                            if (i == CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME)
                            {
                                posteTireur = 0;
                                poste_dernier_passeur = 0;
                            }
                            else if (i == 60)
                            {
                                la_possession_doit_etre_longue = false;
                                la_possession_doit_etre_courte = false;
                            }

                            // Converts the base duration in ticks to the scale of the 6, 7 and 8
                            // limits below. For instance, 150 ticks with an interval of 40 give
                            // 6.0.
                            temps_systeme = (systemes_utilisables[y].DureeSystemeBaseEnTicks * LibCONSTANTES.Systemes.Systemes_CONSTANTES.INTERVAL_TICK) / 1000.0;

                            // A short possession wins when both short and long are requested. Only
                            // when neither is forced is the team's usual length redrawn for this
                            // attempt.
                            if (la_possession_doit_etre_courte)
                                duree_possession_a_chercher = LibCONSTANTES.Possession.Possession_CONSTANTES.POSSESSION_COURTE;
                            else if (la_possession_doit_etre_longue)
                                duree_possession_a_chercher = LibCONSTANTES.Possession.Possession_CONSTANTES.POSSESSION_LONGUE;
                            else
                                duree_possession_a_chercher = this.RechercherLaDureeDeLaPossession(duree_possession, i); // temps necessaire




                            #region FLAGS

                            // The windows overlap. A 6.5 system fits both short (7.0 or less) and
                            // medium (more than 6.0); a 9.0 system fits medium and long. A medium
                            // window has no upper bound.
                            bool duree_systeme_correct = ((duree_possession_a_chercher == LibCONSTANTES.Possession.Possession_CONSTANTES.POSSESSION_COURTE && temps_systeme <= 7.0)
                                || (duree_possession_a_chercher == LibCONSTANTES.Possession.Possession_CONSTANTES.POSSESSION_MOYENNE && temps_systeme > 6.0)
                                || (duree_possession_a_chercher == LibCONSTANTES.Possession.Possession_CONSTANTES.POSSESSION_LONGUE && temps_systeme > 8.0));


                            // A value of 0 for the shooter or the passer accepts any post; posts
                            // are 1-based, as in JoueurQuiTire and PosteDuPasseur.
                            bool joueur_qui_tire_correct = (posteTireur == 0 || systemes_utilisables[y].JoueurQuiTire == posteTireur);
                            bool joueur_persuade_pour_passe = (poste_dernier_passeur == 0 || systemes_utilisables[y].PosteDuPasseur == poste_dernier_passeur);

                            // on verifie le defense 3pts sur les joueurs humains
                            bool systeme_non_3_pts_si_defense_est_au_rbd = this.CoefficientsPourBorner.UnTroisPointsEstIlInterdit(Score.EquipeQuiPossedeLaBalle);
                            // When the coefficients forbid it for the team with the ball, systems
                            // ending with CONSTANTE_SYSTEME_TIRER are rejected on every attempt.
                            bool systeme_ok_pour_3pts = !(systemes_utilisables[y].TypeDeFinDuSysteme == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_TIRER && systeme_non_3_pts_si_defense_est_au_rbd);

                            systeme_interieur_ok = true;
                            if (distancesTirsJoueurHumainDebug != -1 && _first_3_time)
                            {
                                // on cherche un systeme on met a false systeme_interieur_ok

                                if (distancesTirsJoueurHumainDebug > 75 && systemes_utilisables[y].TypeDeFinDuSysteme != LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_TIRER)
                                {
                                    if (this.Aleatoire.Next(0, 4) < 2)
                                        systeme_interieur_ok = false;
                                }
                                else if (distancesTirsJoueurHumainDebug < 25 && systemes_utilisables[y].TypeDeFinDuSysteme == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_TIRER)
                                {
                                    if (this.Aleatoire.Next(0, 4) < 2)
                                        systeme_interieur_ok = false;
                                }

                                if (!systeme_interieur_ok)
                                    _first_3_time = true;
                            }
                            #endregion

                            // A system ending in TIRER passes its first draw 9 times in 10 (values
                            // 0 to 8 of 0 to 9). A shooter not allowed by JoueurAutoriseATirer
                            // still passes 1 time in 3. Short-circuiting means these draws happen
                            // only when reached.
                            if ((systemes_utilisables[y].TypeDeFinDuSysteme != LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_TIRER || this.Aleatoire.Next(0, 10) <= 8)
                                && duree_systeme_correct
                                 && joueur_qui_tire_correct
                                 && joueur_persuade_pour_passe
                                 && systeme_ok_pour_3pts
                                 && systeme_interieur_ok
                                 && (this.JoueurAutoriseATirer(systemes_utilisables[y], Score.EquipeQuiPossedeLaBalle) || this.Aleatoire.Next(0, 3) == 1))
                            {
                                systeme_trouve = systemes_utilisables[y];
                            }
                            else
                            {
                                // A rejected candidate moves the cursor one step, wrapping from
                                // the last index back to 0.
                                y++;

                                if (y >= systemes_utilisables.Count)
                                {
                                    y = 0;
                                }
                            }
                        }

                        // is it null or empty?
                        if (systeme_trouve == null)
                        {
                            // Reached after 110 rejections. The candidate list is known to be
                            // non-empty here, so this pick is never null.
                            systeme_trouve = systemes_utilisables.OrderBy(x => Guid.NewGuid()).FirstOrDefault();
                        }
                    }
                    mesure.Stop();
                    MatchJoue.tempsPassePartie2 += mesure.Elapsed.TotalMilliseconds;
                }
                else // si on trouve pas on remonte le temps jusqu'a verifier tous les cas possibles
                {
                    // on remet en temps exacte
                    int i = 0;
                    // No candidate fitted, so the limit grows by one tick per pass, up to 250
                    // passes. Each pass rescans the full catalogue without the Protection filter
                    // of the cached list. If the shortest matching system lasts 203 ticks and
                    // temps_max is 200, the third pass (limit 203) finds it.
                    while (systemes_utilisables.Count == 0 && i < 250)
                    {
                        temps_max += 1;

                        for (int j = 0; j < this.Systemes.Count; j++)
                        {
                            if (this.Systemes[j].DureeSystemeBaseEnTicks <= temps_max)
                            {
                                // on cherche un systemes dans le bon type de defense
                                if ((_type_defense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_HTY || _type_defense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_FIFTY_ONE)
                                    && (this.Systemes[j].TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_FIFTY_ONE || this.Systemes[j].TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_HTY))
                                {
                                    systemes_utilisables.Add(this.Systemes[j]);
                                }
                                else if ((_type_defense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_CHALLENGE || _type_defense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_BLITZ)
                                    && (this.Systemes[j].TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_BLITZ || this.Systemes[j].TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_CHALLENGE))
                                {
                                    systemes_utilisables.Add(this.Systemes[j]);
                                }
                                else if (_type_defense == this.Systemes[j].TypeDeDefense)
                                {
                                    systemes_utilisables.Add(this.Systemes[j]);
                                }
                            }
                        }
                        i++;
                    }


                    // systemes utilisable en gerant la durre de la possessions
                    if (systemes_utilisables.Count > 0)
                    {
                        systeme_trouve = systemes_utilisables.OrderBy(x => Guid.NewGuid()).FirstOrDefault();
                    }
                    else
                    {
                        // After 250 empty passes any system in the catalogue is picked, whatever
                        // its defence or duration; this is null only when Systemes is empty.
                        systeme_trouve = this.Systemes.OrderBy(x => Guid.NewGuid()).FirstOrDefault();
                    }

                    mesure.Stop();
                    MatchJoue.tempsPassePartie3 += mesure.Elapsed.TotalMilliseconds;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChercherSystemeEnFonctionDuTempsDeLaDefense"));
            }



            return systeme_trouve;


        }

        /// <summary>
        /// Replaces the team's candidate list for the given defence. For an AI team, systems with
        /// Protection 0 are dropped for HTY, CHALLENGE, MAN_TO_MAN and ZONE. An unlisted defence
        /// value leaves the list empty, which sends the search into its widening branch.
        /// </summary>
        public void DeterminerLesSystemesPossibles(byte rang_equipe, int _type_defense)
        {
            this.Equipes[rang_equipe].listeSystemesPossibles = new List<LibMETIER.Systemes.Systeme>();

            // on recupere le systemes possibles
            bool test_joueur_protege = IsEquipeIA(rang_equipe);

            switch (_type_defense)
            {
                case LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_HTY:
                case LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_FIFTY_ONE:
                    if (test_joueur_protege)
                    {
                        // The Protection test binds only to the HTY part of the condition, so
                        // FIFTY_ONE systems are kept whatever their Protection value; the
                        // CHALLENGE/BLITZ case below has the same shape.
                        this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u => (u.Protection != 0 && (u.TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_HTY)) || u.TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_FIFTY_ONE).ToList();
                    }
                    else
                    {
                        this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u => u.TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_HTY || u.TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_FIFTY_ONE).ToList();
                    }
                    break;


                case LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_CHALLENGE:
                case LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_BLITZ:
                    if (test_joueur_protege)
                    {
                        this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u => (u.Protection != 0 && (u.TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_CHALLENGE)) || u.TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_BLITZ).ToList();
                    }
                    else
                    {
                        this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u => u.TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_CHALLENGE || u.TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_BLITZ).ToList();
                    }
                    break;
                case LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_MAN_TO_MAN:
                    if (test_joueur_protege)
                    {
                        this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u => u.Protection != 0 && u.TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_MAN_TO_MAN).ToList();
                    }
                    else
                    {
                        this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u => u.TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_MAN_TO_MAN).ToList();
                    }
                    break;
                case LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_ZONE:
                    if (test_joueur_protege)
                    {
                        this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u => u.Protection != 0 && u.TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_ZONE).ToList();
                    }
                    else
                    {
                        this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u => u.TypeDeDefense == LibMETIER.Systemes.Systeme.CONSTANTE_SYSTEME_ZONE).ToList();
                    }
                    break;
            }

        }

        /// <summary>
        /// Redraws the possession length for one attempt; chienDeGarde is the attempt counter.
        /// Short becomes medium with chance 3/4 for attempts 0 to 2 (2/3, plus 1/4 of the remaining
        /// 1/3) and 1/4 for attempts 3 to 9. Medium becomes long, and long becomes medium, 1 time
        /// in 4 before attempt 10. From attempt 10 on, and for any other value, the input comes
        /// back unchanged.
        /// </summary>
        private byte RechercherLaDureeDeLaPossession(byte duree_possession, int chienDeGarde)
        {

            byte temps_reel = duree_possession;

            switch (duree_possession)
            {
                case LibCONSTANTES.Possession.Possession_CONSTANTES.POSSESSION_COURTE:
                    if (chienDeGarde < 3 && this.Aleatoire.Next(0, 3) != 1)
                    {
                        temps_reel = LibCONSTANTES.Possession.Possession_CONSTANTES.POSSESSION_MOYENNE;
                    }
                    else if (chienDeGarde < 10 && this.Aleatoire.Next(0, 4) == 1)
                    {
                        temps_reel = LibCONSTANTES.Possession.Possession_CONSTANTES.POSSESSION_MOYENNE;
                    }

                    break;
                case LibCONSTANTES.Possession.Possession_CONSTANTES.POSSESSION_MOYENNE:
                    if (chienDeGarde < 10 && this.Aleatoire.Next(0, 4) == 1)
                    {
                        temps_reel = LibCONSTANTES.Possession.Possession_CONSTANTES.POSSESSION_LONGUE;

                    }
                    break;
                case LibCONSTANTES.Possession.Possession_CONSTANTES.POSSESSION_LONGUE:
                    if (chienDeGarde < 10 && this.Aleatoire.Next(0, 4) == 1)
                    {
                        temps_reel = LibCONSTANTES.Possession.Possession_CONSTANTES.POSSESSION_MOYENNE;
                    }
                    break;
            }

            return temps_reel;
        }

        /// <summary>
        /// Returns 0, meaning any passer, 1 time in 5 when the draw is 3. Otherwise it draws a
        /// uniform entry from the team's ticket list, built if null or empty, and adds 1 to turn
        /// the 0-based player index into a post. An empty list after building makes the index fail;
        /// this is caught and 0 is returned.
        /// </summary>
        private int ChoisirLeJoueurQuiFaitLaDernierePasse(byte rang_equipe_qui_attaque)
        {
            int joueur_dernier_passeur = 0;

            try
            {
                if (this.Aleatoire.Next(0, 5) != 3)
                {
                    if (this.probabilitesDernierePasse[(int)rang_equipe_qui_attaque] == null
                        || this.probabilitesDernierePasse[(int)rang_equipe_qui_attaque].Count == 0)
                        this.CalculerProbabiliteDernierePasse(rang_equipe_qui_attaque);

                    joueur_dernier_passeur = this.probabilitesDernierePasse[(int)rang_equipe_qui_attaque][this.Aleatoire.Next(0, this.probabilitesDernierePasse[(int)rang_equipe_qui_attaque].Count)] + 1;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirLeJoueurQuiFaitLaDernierePasse"));
            }
            return joueur_dernier_passeur;

        }
        #endregion

        /// <summary>
        /// Rebuilds the last-pass and shot lists for both teams at once, instead of waiting for the
        /// lazy rebuild, so a player change is reflected at the next draw.
        /// </summary>
        public void ReCalculerLesProbabilitesApresChangements()
        {
            this.CalculerProbabiliteDernierePasse(0);
            this.CalculerProbabiliteDernierePasse(1);
            this.CalculerProbabiliteTirer(0);
            this.CalculerProbabiliteTirer(1);
        }
        #region calcul des probabilités
        /// <summary>
        /// Each of the first five players gets a share of tickets from three attributes: influence
        /// once, passing times 3 and collective play times 5. The loops compare an int counter with
        /// a double, so a fractional total rounds up. Influence 10, passing 4.2 and collective 2
        /// give 10 + 13 + 10 = 33 tickets.
        /// </summary>
        private void CalculerProbabiliteDernierePasse(byte rang_equipe)
        {
            this.probabilitesDernierePasse[rang_equipe] = new List<int>();

            for (int i = 0; i < 5; i++)
            {
                double egoTotal = this.Equipes[rang_equipe].Joueurs[i].ObjetJoueur.Attributs.Attribut_influence;

                for (int p = 0; p < egoTotal; p++)
                {
                    this.probabilitesDernierePasse[rang_equipe].Add(i);
                }

                egoTotal = this.Equipes[rang_equipe].Joueurs[i].ObjetJoueur.Attributs.Attribut_passe * 3d;

                for (int p = 0; p < egoTotal; p++)
                {
                    this.probabilitesDernierePasse[rang_equipe].Add(i);
                }

                egoTotal = this.Equipes[rang_equipe].Joueurs[i].ObjetJoueur.Attributs.Attribut_collectif * 5d;

                for (int p = 0; p < egoTotal; p++)
                {
                    this.probabilitesDernierePasse[rang_equipe].Add(i);
                }

            }

            // déordonner la liste de percentage
            this.probabilitesDernierePasse[rang_equipe] = this.probabilitesDernierePasse[rang_equipe].OrderBy(u => Guid.NewGuid()).ToList();
        }
        #endregion

        #endregion

    }

}
