/*
 * Tracks the live state of a match being simulated: the score, the fouls and timeouts for each
 * team, the game, period and 24-second clocks, which team has the ball and the side it attacks. At
 * each period start the caller runs ResetLesInformationsDebutQuartTemps; play then goes through
 * FairePasserLeTemps to move the clocks and AjouterStatistiques to add points or fouls, and
 * AjouterEtatScoreActuel records a snapshot (EtatScore). Snapshots go into two lists.
 * SupprimerLesXPremiers cuts the front of the tick-indexed one, while the complete one keeps
 * everything for lookups by elapsed time. Duration and count values come from ReglesCompetition,
 * so SetRegles must be called before the first period reset.
 */
using LibCONSTANTES.Systemes;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Matchs.Joue.Scores;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LibMETIER.Matchs.Joue
{
    /// <summary>
    /// Score et évolution en cours du match
    /// </summary>

    [Serializable]
    public class ScoreMatch
    {
        #region Accesseurs
        /// <summary>
        /// Crowd-mood changes queued by AjouterChangementDePublic and taken from the front by
        /// AjouterEtatScoreActuel. Only the first entry is checked on each call, so the queue has
        /// to be in increasing Item1 order for later entries to be reached on time.
        /// </summary>
        public List<TupleChangeStateCrowd> _futurChangementPublic { get; set; }

        public InformationsTirsMatchs InfosSurLesTirs
        {
            get { return _infosSurLesTirs; }
            set { _infosSurLesTirs = value; }
        }

        public List<Commentaire> ListeDesCommentaires
        {
            get { return _listeDesCommentaires; }
            set { _listeDesCommentaires = value; }
        }

        public List<TupleSubstitutePlayer>[] Changement
        {
            get { return _Changement; }
            set { _Changement = value; }
        }

        public List<EtatScore> ListeEtatsScore
        {
            get { return _listeEtatsScore; }
            set { _listeEtatsScore = value; }
        }

        public bool IsTempsDefileActuellement
        {
            get { return _isTempsDefileActuellement; }
            set { _isTempsDefileActuellement = value; }
        }

        public int Horloge24
        {
            get
            {
                return _horloge24;
            }

            set
            {
                _horloge24 = value;
            }
        }

        public int QuartTempsActuel
        {
            get
            {
                return _quartTempsActuel;
            }

            set
            {
                _quartTempsActuel = value;
            }
        }

        public int QuartTempsTime
        {
            get
            {
                return _quartTempsTime;
            }

            set
            {
                _quartTempsTime = value;
            }
        }

        public int TempsEcoule
        {
            get
            {
                return _tempsEcoule;
            }

            set
            {
                _tempsEcoule = value;
            }
        }

        public byte BalleRemiseEnJeu
        {
            get
            {
                return _balleRemiseEnJeu;
            }

            set
            {
                _balleRemiseEnJeu = value;
            }
        }

        /// <summary>
        /// Indexed by team rank (0 home, 1 away). The constructor sets it to {true, false}, and
        /// InverserLeCoteDAttaque flips both entries together, so the two stay opposite unless the
        /// setter replaces the array.
        /// </summary>
        public bool[] Droite
        {
            get
            {
                return _droite;
            }

            set
            {
                _droite = value;
            }
        }

        /// <summary>
        /// Read-only from outside: AjouterStatistiques is the only thing that raises it, and
        /// ResetLesInformationsDebutQuartTemps sets it back to 0 at each period start.
        /// </summary>
        public int FauteHome
        {
            get
            {
                return _FauteHome;
            }
        }

        public int FauteAway
        {
            get
            {
                return _FauteAway;
            }
        }

        public int TempsmortHome
        {
            get
            {
                return _tempsmortHome;
            }

            set
            {
                _tempsmortHome = value;
            }
        }

        public int TempsmortAway
        {
            get
            {
                return _tempsmortAway;
            }

            set
            {
                _tempsmortAway = value;
            }
        }

        public bool IsMatchTermine { get; set; }
        public int SangFroid
        {
            get { return _sangFroid; }
            set { _sangFroid = value; }
        }
        /// <summary>
        /// The setter recomputes IsDroite. Code that writes _possessionBalle directly, such as
        /// ChercherLEquipeQuiFaitLaRemiseEnJeu, must call SetIsDroite itself. The value indexes
        /// _droite, so it must be 0 or 1.
        /// </summary>
        public byte EquipeQuiPossedeLaBalle
        {
            get
            {
                return _possessionBalle;
            }

            set
            {
                _possessionBalle = value;
                SetIsDroite();
            }
        }

        public byte TempsMortDemande
        {
            get
            {
                return _tempsMortDemande;
            }

            set
            {
                _tempsMortDemande = value;
            }
        }

        /// <summary>
        /// Given in minutes: ResetLesInformationsDebutQuartTemps multiplies it by 60000 to get the
        /// period clock in milliseconds.
        /// </summary>
        public int QuartTempsDureeMax
        {
            get
            {
                return _regles.QuartTempsDuree;
            }
        }

        public int NombreDeQuartsTemps
        {
            get
            {
                return _regles.NbQuartTemps;
            }
        }

        public int FauteMax
        {
            get
            {
                return _regles.Faute_max;
            }
        }

        public MatchJoue MatchParent
        {
            get
            {
                return _matchParent;
            }

            set
            {
                _matchParent = value;
            }
        }

        public ReglesCompetition ReglesDuMatch
        {
            get
            {
                return _regles;
            }

            set
            {
                _regles = value;
            }
        }

        /// <summary>
        /// Set only through SetRegles and stays 0 until then.
        /// </summary>
        public int EcartProlongation
        {
            get
            {
                return _ecartProlongation;
            }
        }

        //UNIQUEMENT POUR DEBUG
        public Dictionary<int, EtatScore> _DEBUG_LISTE_ETATS_REVERSE
        {
            // Returns up to 99 of the newest tick-indexed snapshots, newest first, keyed by list
            // index. With Count = 150 the loop covers indices 149 down to 51. With Count = 10 it
            // covers 9 down to 0 and stops at -1.
            get
            {
                Dictionary<int, EtatScore> listeAInverser = new Dictionary<int, EtatScore>();

                for (int iAInverser = ListeEtatsScore.Count - 1; iAInverser > ListeEtatsScore.Count - 100; iAInverser--)
                {
                    if (iAInverser < 0)
                        break;
                    listeAInverser.Add(iAInverser, ListeEtatsScore[iAInverser]);
                }

                return listeAInverser;
            }
        }
        #endregion Accesseurs



        #region VARIABLES
        private InformationsTirsMatchs _infosSurLesTirs;
        private SerieEnCoursActuelle _serieEnCours;

        /// <summary>
        /// All clocks are in milliseconds: 24000 is 24 s and 600000 is 10 min. The period reset and
        /// ResetTempsRestant24Secondes overwrite these starting values from the rules.
        /// </summary>
        private int _horloge24 = 24000;
        private int _quartTempsActuel = 0;
        private int _quartTempsTime = 600000;
        private int _tempsEcoule = 0;

        //0 = Home, 1=Away
        private byte _balleRemiseEnJeu = 0;

        public string LogoChamp;

        /// <summary>
        /// Only AddPointsScoreHome and AddPointsScoreAway change these, and they only add.
        /// </summary>
        private int ScoreHome = 0;
        private int ScoreAway = 0;

        private bool[] _droite;
        /// <summary>
        /// Cached copy of _droite for the team with the ball. It is refreshed only by SetIsDroite,
        /// so it goes stale when the sides flip until SetIsDroite runs again.
        /// </summary>
        public bool IsDroite;
        public string BilanHome = "";
        public string BilanAway = "";

        public ArrayList EquipeReussi = new ArrayList();

        private int _FauteHome = 0;
        private int _FauteAway = 0;

        /// <summary>
        /// Each team starts with two timeouts. RemettreNbTempsMorts resets them at some period
        /// starts and EnleverUnTempsMort lowers them.
        /// </summary>
        private int _tempsmortHome = 2;
        private int _tempsmortAway = 2;

        private List<Commentaire> _listeDesCommentaires;
        private int _sangFroid = 1;

        //[0] correspond à la HOME | [1] correspond à la AWAY
        private List<TupleSubstitutePlayer>[] _Changement;

        /// <summary>
        /// Tick-indexed snapshots whose front can be cut by SupprimerLesXPremiers, so an index here
        /// is relative to what remains.
        /// </summary>
        private List<EtatScore> _listeEtatsScore;
        /// <summary>
        /// Gets every snapshot that _listeEtatsScore gets, but only Dispose empties it, so lookups
        /// by elapsed time still find trimmed ticks.
        /// </summary>
        private List<EtatScore> _listeEtatsScoreComplet;

        private byte _possessionBalle = 0;
        private byte _tempsMortDemande = 15;

        private bool _isTempsDefileActuellement;

        private MatchJoue _matchParent;
        private ReglesCompetition _regles;

        private int _ecartProlongation;
        #endregion VARIABLES


        #region CHARGEMENT DES INFORMATIONS + RACCOURCIS
        public ScoreMatch(MatchJoue match)
        {
            _droite = new bool[] { true, false };
            _listeEtatsScore = new List<EtatScore>();
            _listeEtatsScoreComplet = new List<EtatScore>();
            _listeDesCommentaires = new List<Commentaire>();
            _isTempsDefileActuellement = false;
            IsMatchTermine = false;

            _matchParent = match;

            _Changement = new List<TupleSubstitutePlayer>[2];
            _Changement[0] = new List<TupleSubstitutePlayer>();
            _Changement[1] = new List<TupleSubstitutePlayer>();

            _futurChangementPublic = new List<TupleChangeStateCrowd>();

            _serieEnCours = new SerieEnCoursActuelle(this); //Permet de savoir si une équipe enchaine des points

            _infosSurLesTirs = new InformationsTirsMatchs();

            // Rules built from 0 stay in place until SetRegles replaces them. QuartTempsDureeMax,
            // NombreDeQuartsTemps and FauteMax read whichever rules are set at the time.
            _regles = new ReglesCompetition(0);
            _ecartProlongation = 0;
        }

        /// <summary>
        /// Replaces only the rules and the overtime gap. Clocks already set stay as they are, so
        /// call this before the first period reset.
        /// </summary>
        public void SetRegles(ReglesCompetition regles, int paysHote, int ecart_prolongation)
        {
            this._regles = regles;
            this._ecartProlongation = ecart_prolongation;
        }

        /// <summary>
        /// Any value other than HOME is treated as not-home and becomes HOME. IsDroite is then
        /// refreshed for the new holder.
        /// </summary>
        public void InverserPossession()
        {
            if (_possessionBalle == (byte)JOUEUR_POSITION.HOME)
                _possessionBalle = (byte)JOUEUR_POSITION.AWAY;
            else
                _possessionBalle = (byte)JOUEUR_POSITION.HOME;

            SetIsDroite();
        }

        public void InverserLeCoteDAttaque()
        {
            Droite[0] = !Droite[0];
            Droite[1] = !Droite[1];
        }

        public int GetPointsHome()
        {
            return ScoreHome;
        }

        public int GetPointsAway()
        {
            return ScoreAway;
        }

        public int GetPoints(int rang_equipe)
        {
            if (rang_equipe == 0)
                return ScoreHome;
            else
                return ScoreAway;
        }

        /// <summary>
        /// Order matters here. The period number is raised before the timeout reset and the
        /// half-time check, because both test the new number. The possession change runs before
        /// SetIsDroite so the cached side belongs to the new holder. Since QuartTempsActuel starts
        /// at 0, the first call opens period 1.
        /// </summary>
        public void ResetLesInformationsDebutQuartTemps(bool prolongation)
        {
            try
            {
                //Les 15 sec qui permettent de demander un temps mort
                TempsMortDemande = 15;
                QuartTempsTime = QuartTempsDureeMax * 60000;

                if (prolongation) //Pour les matchs de coupes
                {
                    // Overtime replaces the regular length just computed, using the rules'
                    // overtime duration, also in minutes.
                    QuartTempsTime = this._regles.DureeProlongation * 60000;
                }

                QuartTempsActuel++;

                _FauteAway = 0;
                _FauteHome = 0;

                ChercherLEquipeQuiFaitLaRemiseEnJeu(); //Comme elle a commencé contre nous l'autre sera à nous
                RemettreNbTempsMorts();

                // Swaps attacking sides at the first period of the second half, using integer
                // division. With 4 periods the swap comes at period 3. With 5 periods, 5/2+1 also
                // gives 3.
                if (QuartTempsActuel == (NombreDeQuartsTemps / 2) + 1)
                {
                    InverserLeCoteDAttaque();
                }

                SetIsDroite();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ResetLesInformationsDebutQuartTemps"));
            }
        }

        /// <summary>
        /// Called after the period number has been raised. With 4 periods: at period 2 a team with
        /// 0 timeouts left gets 1 and any other count becomes 2; at period 3 both get 2; period 4
        /// and every overtime period follow the period-2 rule. With 2 periods all three first
        /// blocks match at period 2, and the half-time block leaves both teams on 2.
        /// </summary>
        private void RemettreNbTempsMorts()
        {
            try
            {
                if (QuartTempsActuel == 2)
                {
                    if (_tempsmortHome == 0)
                        _tempsmortHome = 1;
                    else
                        _tempsmortHome = 2;

                    if (_tempsmortAway == 0)
                        _tempsmortAway = 1;
                    else
                        _tempsmortAway = 2;
                }

                if (QuartTempsActuel == (NombreDeQuartsTemps / 2) + 1)
                {
                    _tempsmortHome = 2;
                    _tempsmortAway = 2;
                }

                if (QuartTempsActuel == NombreDeQuartsTemps)
                {
                    if (_tempsmortHome == 0)
                        _tempsmortHome = 1;
                    else
                        _tempsmortHome = 2;

                    if (_tempsmortAway == 0)
                        _tempsmortAway = 1;
                    else
                        _tempsmortAway = 2;
                }

                if (QuartTempsActuel > NombreDeQuartsTemps)
                {
                    if (_tempsmortHome == 0)
                        _tempsmortHome = 1;
                    else
                        _tempsmortHome = 2;

                    if (_tempsmortAway == 0)
                        _tempsmortAway = 1;
                    else
                        _tempsmortAway = 2;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemettreNbTempsMorts"));
            }
        }
        /// <summary>
        /// Gives the ball to the team stored as holding the next inbound, then stores the value
        /// returned by Match.GetEquipeAutre for that team, so the next period start gives it to the
        /// team it returns. SetIsDroite is not called here; the period reset does that afterwards.
        /// </summary>
        private void ChercherLEquipeQuiFaitLaRemiseEnJeu()
        {
            _possessionBalle = _balleRemiseEnJeu;

            _balleRemiseEnJeu = Match.GetEquipeAutre(_balleRemiseEnJeu);
        }
        /// <summary>
        /// Points take precedence: a statistics entry with both points and fouls only adds points.
        /// A rank of 0 is home and any other value counts as away. The scoring run in _serieEnCours
        /// is only fed on points.
        /// </summary>
        public void AjouterStatistiques(int rang_equipe, StatistiquesJoueur statistiques)
        {
            if (statistiques.Points > 0)
            {
                if (rang_equipe == 0)
                    AddPointsScoreHome(statistiques.Points);
                else
                    AddPointsScoreAway(statistiques.Points);

                _serieEnCours.AjouterScore(rang_equipe, statistiques.Points);
            }
            else if (statistiques.Fautes > 0)
            {
                if (rang_equipe == 0)
                    AddFauteHome();
                else
                    AddFauteAway();
            }
        }

        /// <summary>
        /// Moves the period clock down, the total elapsed time up and the possession clock down,
        /// all by the same amount. Nothing here stops the clocks at zero, so the caller must check
        /// them.
        /// </summary>
        public void FairePasserLeTemps(int temps_passe)
        {
            _quartTempsTime -= temps_passe;
            _tempsEcoule += temps_passe;
            _horloge24 -= temps_passe;
        }

        public int GetTempsRestantQuartTemps()
        {
            return _quartTempsTime;
        }

        public int GetTempsRestant24Secondes()
        {
            return _horloge24;
        }

        public void ResetTempsRestant24Secondes()
        {
            // DureePossession is in seconds; multiplying by 1000 matches the millisecond clocks.
            _horloge24 = this.ReglesDuMatch.DureePossession * 1000;
        }

        public void AjouterEtatScore(EtatScore Es)
        {
            _listeEtatsScore.Add(Es);
            _listeEtatsScoreComplet.Add(Es);
        }

        /// <summary>
        /// The tick is an index into the trimmed list. Past its end the last snapshot is returned,
        /// and on an empty list a new EtatScore(0, 0) is returned, never null.
        /// </summary>
        public EtatScore GetEtatScoreFromTick(int tick)
        {
            //Pour gérer le décalage du traitement
            EtatScore Es = new EtatScore(0, 0);
            if (_listeEtatsScore.Count > tick)
            {
                Es = _listeEtatsScore[tick];
            }
            else if (_listeEtatsScore.Count > 0)
            {
                Es = _listeEtatsScore[_listeEtatsScore.Count - 1];
            }

            return Es;
        }

        public EtatScore GetEtatScoreFromTempsEcoule(int temps_ecoule)
        {
            // Exact match first. Failing that, the first snapshot whose TempsEcoule is at most
            // INTERVAL_TICK above the request. Snapshots earlier than the request do not match.
            // Returns null if nothing matches.
            EtatScore Es = _listeEtatsScoreComplet.Where(u => u != null && u.TempsEcoule == temps_ecoule).FirstOrDefault();

            if (Es == null)
                Es = _listeEtatsScoreComplet.Where(u => u != null && u.TempsEcoule >= temps_ecoule && (u.TempsEcoule - temps_ecoule) <= Systemes_CONSTANTES.INTERVAL_TICK).FirstOrDefault();
            return Es;
        }

        /// <summary>
        /// The crowd state carries over from the previous snapshot. GetLastEtatScore gives a fresh
        /// EtatScore(0, 0) on an empty list, so the complete list is used only when the last
        /// trimmed entry is null.
        /// </summary>
        public void AjouterEtatScoreActuel()
        {
            EtatScore es_precedent = GetLastEtatScore();
            if (es_precedent == null) es_precedent = GetLastEtatScoreComplet();

            byte etatPublic = es_precedent.EtatPublic;

            // The queued change applies once its tick is at most the index the new snapshot will
            // take. With (5, x) at the front and 5 snapshots stored, snapshot 5 gets state x and
            // the entry is dropped.
            if (_futurChangementPublic.Count > 0 && _futurChangementPublic[0].Item1 <= _listeEtatsScore.Count)
            {
                etatPublic = _futurChangementPublic[0].Item2;
                _futurChangementPublic.RemoveAt(0);
            }

            AjouterEtatScore(
            new EtatScore(GetPointsHome(), GetPointsAway())
            {
                TempsRestantDansLeQuartTemps = GetTempsRestantQuartTemps(),
                TempsRestantSurLes24Secondes = GetTempsRestant24Secondes(),
                TempsEcoule = _tempsEcoule,
                QuartTempsActuel = _quartTempsActuel,
                FauteHome = FauteHome,
                FauteAway = FauteAway,
                RangEquipeQuiPossedeLaBalle = EquipeQuiPossedeLaBalle,
                EtatPublic = etatPublic
            }
            );
        }

        /// <summary>
        /// Count of snapshots left in the trimmed list, which is also the index the next snapshot
        /// will take.
        /// </summary>
        public int GetEnCoursEtats()
        {
            return _listeEtatsScore.Count;
        }

        /// <summary>
        /// Passes the short names of teams 0 and 1, so the parent match must hold both teams.
        /// </summary>
        public string GetSerieEnCours()
        {
            return _serieEnCours.GetSerieEnCours(_matchParent.Equipes[0].ObjetEquipe.NomCourtEquipe,
                _matchParent.Equipes[1].ObjetEquipe.NomCourtEquipe);
        }

        /// <summary>
        /// Comments with empty text are not stored, so comment indices need not line up with
        /// snapshot ticks.
        /// </summary>
        public void AjouterUnCommentaire(Commentaire commentaire)
        {
            if (commentaire.TexteDuCommentaire.Length > 0)
            {
                this._listeDesCommentaires.Add(commentaire);
            }
        }

        /// <summary>
        /// Out of range gives a new Commentaire rather than null, so callers can use the result
        /// without a null check.
        /// </summary>
        public Commentaire GetCommentaireFromTick(int tick_souhaite)
        {
            if (_listeDesCommentaires.Count > tick_souhaite)
            {
                return _listeDesCommentaires[tick_souhaite];
            }

            return new Commentaire();
        }

        internal Commentaire GetLastCommentaire()
        {
            if (_listeDesCommentaires.Count > 0)
                return _listeDesCommentaires[_listeDesCommentaires.Count - 1];

            return new Commentaire();
        }

        public int GetFautes(int rang_equipe)
        {
            if (rang_equipe == 0) return FauteHome; else return FauteAway;
        }

        /// <summary>
        /// The first argument is compared with the trimmed snapshot count in
        /// AjouterEtatScoreActuel.
        /// </summary>
        public void AjouterChangementDePublic(int encours_du_changement, byte etat)
        {
            this._futurChangementPublic.Add(new TupleChangeStateCrowd(encours_du_changement, etat));
        }

        /// <summary>
        /// Ranks other than 0 and 1 are ignored.
        /// </summary>
        public void EnleverUnTempsMort(int rang_equipe)
        {
            try
            {
                if (rang_equipe == 0)
                    _tempsmortHome--;
                else if (rang_equipe == 1)
                    _tempsmortAway--;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EnleverUnTempsMort"));
            }
        }

        /// <summary>
        /// Trims only the tick-indexed list; the complete list keeps those snapshots. If
        /// nbASupprimer exceeds Count, RemoveRange throws after the loop has already nulled every
        /// entry. The exception is logged and the nulled entries stay in the list. A negative value
        /// skips the loop and also throws.
        /// </summary>
        public void SupprimerLesXPremiers(int nbASupprimer)
        {
            try
            {
                for (int i = 0; i < _listeEtatsScore.Count && i < nbASupprimer; i++)
                {
                    _listeEtatsScore[i] = null;
                }


                _listeEtatsScore.RemoveRange(0, nbASupprimer);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLesXPremiers"));
            }
        }

        /// <summary>
        /// Empties both snapshot lists. Other fields keep their values, and the object can still be
        /// used with empty history.
        /// </summary>
        public void Dispose()
        {
            try
            {
                for (int i = 0; i < _listeEtatsScore.Count; i++)
                {
                    _listeEtatsScore[i] = null;
                }
                _listeEtatsScore.Clear();

                for (int j = 0; j < _listeEtatsScoreComplet.Count; j++)
                {
                    _listeEtatsScoreComplet[j] = null;
                }
                _listeEtatsScoreComplet.Clear();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Dispose"));
            }
        }
        #endregion CHARGEMENT DES INFORMATIONS + RACCOURCIS

        #region METHODES
        private void AddFauteHome() { _FauteHome++; }

        private void AddFauteAway() { _FauteAway++; }

        /// <summary>
        /// Updates the home team's largest lead. At 50-45, adding 3 gives a lead of 8, which
        /// replaces an AvanceMax of 6.
        /// </summary>
        private void AddPointsScoreHome(int nb_points)
        {
            ScoreHome += nb_points;

            int currentAvance = ScoreHome - ScoreAway;

            if (currentAvance > 0 && currentAvance > _matchParent.Equipes[0].AvanceMax)
                _matchParent.Equipes[0].AvanceMax = currentAvance;
        }

        private void AddPointsScoreAway(int nb_points)
        {
            ScoreAway += nb_points;

            int currentAvance = ScoreAway - ScoreHome;
            if (currentAvance > 0 && currentAvance > _matchParent.Equipes[1].AvanceMax)
                _matchParent.Equipes[1].AvanceMax = currentAvance;
        }

        private EtatScore GetLastEtatScore()
        {
            EtatScore Es = new EtatScore(0, 0);
            if (_listeEtatsScore.Count > 0)
                Es = _listeEtatsScore[_listeEtatsScore.Count - 1];

            return Es;
        }


        private EtatScore GetLastEtatScoreComplet()
        {
            EtatScore Es = new EtatScore(0, 0);
            if (_listeEtatsScoreComplet.Count > 0)
                Es = _listeEtatsScoreComplet[_listeEtatsScoreComplet.Count - 1];

            return Es;
        }

        /// <summary>
        /// Called whenever possession or the period changes, so IsDroite tracks the side of the
        /// team with the ball.
        /// </summary>
        private void SetIsDroite()
        {
            IsDroite = _droite[_possessionBalle];
        }

        /// <summary>
        /// Gives the same value as SetIsDroite but does not store it in IsDroite.
        /// </summary>
        public bool IsDroiteProvisoire()
        {
            return _droite[_possessionBalle];
        }
        #endregion
    }
}
