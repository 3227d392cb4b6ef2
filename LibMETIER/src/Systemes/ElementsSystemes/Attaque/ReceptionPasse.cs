/*
 * Simulates one player receiving a pass, producing ball and player positions tick by tick until
 * the catch, then queuing what the receiver does next. FaisTonBoulot is called once per tick. Its
 * first call stores the passer and receiver positions and picks the reception animation. Its
 * second call reads the passer's animation and builds the whole ball trajectory through the static
 * PositionsBalleEstimees, and later calls replay that list into the match ball.
 * FaisTonBoulotRapidement settles the whole reception in a single call with no trajectory, while
 * the duration, animations and EnCoursDebutReceptionpasse are instance state read by the
 * visibility and animation queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs.Joue;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    /// <summary>
    /// Classe modelisant un element systeme, dans le cas present il s agit d'une reception de passe.
    /// </summary>
    [XmlRoot("ReceptionPasse", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class ReceptionPasse : FondamentalOffensif
    {
        /// <summary>
        /// The nom classe
        /// </summary>
        private const string nomClasse = "ReceptionPasse";
        /// <summary>
        /// The en cours debut receptionpasse
        /// </summary>
        [XmlIgnore]
        private int EnCoursDebutReceptionpasse;
        /// <summary>
        /// The expediteur passe
        /// </summary>
        [XmlElement("ep453")]
        public int ExpediteurPasse { get; set; }
        /// <summary>
        /// The type passe
        /// </summary>
        [XmlElement("typePasse")]
        private byte _typePasse;
        /// <summary>
        /// The animation du passeur
        /// </summary>
        [XmlIgnore]
        private AnimationDetails _animationDuPasseur;
        /// <summary>
        /// Indique que cet element necessite la possession de la balle
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get { return true; }
        }
        /// <summary>
        /// Valeur entiere de l'element systeme
        /// </summary>
        public override int ValeurInteger
        {
            // 13 is the same number used in the "NEWSYS_13" resource key that ToString reads.
            get { return 13; }
        }
        /// <summary>
        /// The position expediteur passe
        /// </summary>
        [XmlElement("pdp4536")]
        public Position PositionExpediteurPasse { get; set; }
        /// <summary>
        /// The position balle initiale
        /// </summary>
        private Position _positionBalleInitiale { get; set; }
        /// <summary>
        /// The position balle finale
        /// </summary>
        private Position _positionBalleFinale { get; set; }
        /// <summary>
        /// The position finale destinataire
        /// </summary>
        [XmlElement("pfd7852")]
        public Position _PositionFinaleDestinataire { get; set; }
        /// <summary>
        /// The position balle constructor
        /// </summary>
        [XmlIgnore]
        private List<TrajectoireInformationBalle> _PositionsBalle { get; set; }
        /// <summary>
        /// The attaque a droite
        /// </summary>
        [XmlIgnore]
        private bool AttaqueADroite { get; set; }
        /// <summary>
        /// The unique identifier
        /// </summary>
        [XmlElement("gnhjkl0")]
        public string GuidPasse { get; set; }
        /// <summary>
        /// Gets or sets the type passe.
        /// </summary>
        /// <value>
        /// The type passe.
        /// </value>
        public byte TypePasse
        {
            // The backing field carries the XmlElement attribute, but XmlSerializer only handles
            // public members, so this public property is what gets serialized, under its own name.
            get { return _typePasse; }
            set { _typePasse = value; }
        }

        /// <summary>
        /// The duree de la passe
        /// </summary>
        private int duree_de_la_passe = 0;

        /// <summary>
        /// The scale expediteur
        /// </summary>
        private float scaleExpediteur = 1;
        /// <summary>
        /// The scale destinataire
        /// </summary>
        private float scaleDestinataire = 1;

        /// <summary>
        /// Initialisation d'un nouvel élément systeme.
        /// <remarks>
        /// Constructeur par defaut
        /// </remarks>
        /// </summary>
        public ReceptionPasse()
        {
            // -1 means the reception start tick is not yet known; GetAnimationAssociee shows the
            // waiting animation until the static PositionsBalleEstimees stores a positive tick
            // here.
            EnCoursDebutReceptionpasse = -1;
            // Asks for a commentary on this element; GetCommentaire clears the flag again when it
            // builds a line.
            ForcerCommentaire = true;
        }

        /// <summary>
        /// Fonction gerant l'évolution de l'élément lors d'un match. Me permet de savoir si le contrôleur possède bien la balle
        /// </summary>
        /// <param name="requete">L'objet requete possédant toutes les informations sur le déroulement du Match</param>
        /// <returns>A RepFaitTonBoulot</returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // The casts sit outside the try block, so a request or base reply that is not the
            // player variant throws InvalidCastException straight to the caller.
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
                #region Premier lancement de l'element joue
                // Iteration 0 runs before any ball data exists. It captures the start tick, the
                // attack side, both player positions and scales, and the reception animation. The
                // duration set here is only a 2D flight estimate plus two ticks, kept until the
                // second call replaces it.
                if (NombreIterations == 0)
                {
                    // Origin for the elapsed tick count used by
                    // EstCeQueLaBalleEstVisibleDansLAnim.
                    NbTicksAuDebutDeLAction = req.Parent.BallonDuMatch.GetEnCours();
                    AttaqueADroite = req.Parent.Score.IsDroite;
                    // The receiver stays put for the whole element, so his last position is also
                    // his final one.
                    _PositionFinaleDestinataire = req.JoueurConcerne.GetLastPosition();
                    scaleDestinataire = req.JoueurConcerne.CoefficientScale; ;
                    // Also stores scaleExpediteur as a side effect, which the second call passes
                    // when locating the release point.
                    PositionExpediteurPasse = GetPositionExpediteurPasse(req);
                    ChoisirLAnimation(req);
                    // Example: a flight of 18.4 ticks from DureeElementEnTicks is rounded up to
                    // 19, giving an estimate of 21.
                    duree_de_la_passe = DureeElementEnTicks(req.Parent.BallonDuMatch.GetLastPosition()) + 2;
                }
                #endregion

                #region Deuxieme lancement de l'element joue
                else if (NombreIterations == 1)
                {
                    // Reads the animation chosen by the action attached to the passer's last
                    // recorded state; ExpediteurPasse is a 1-based rank in the receiver's own
                    // team.
                    RecupererLAnimationDuPasseur(req);
                    if (_animationDuPasseur != null)
                    {
                        // Release point: the ball position for the passer's animation, facing the
                        // receiver and scaled by the passer's size.
                        _positionBalleInitiale = Representations_CONSTANTES.GetPositionBalleFromTypePasse(_animationDuPasseur, PositionExpediteurPasse, _PositionFinaleDestinataire, scaleExpediteur);
                        // Catch point: the same lookup from the receiver's side, facing the
                        // passer, with the reception animation and the receiver's scale.
                        _positionBalleFinale = Representations_CONSTANTES.GetPositionBalleFromTypePasse(_AnimationChoisie, _PositionFinaleDestinataire, PositionExpediteurPasse, scaleDestinataire);
                        // Builds one entry per tick for the whole element and, as a side effect,
                        // stores EnCoursDebutReceptionpasse on this instance. Its length matches
                        // the duration recomputed below: with 5 passer ticks, 10 flight ticks and
                        // 4 receiver ticks the list holds 4 + 10 + 4 = 18 entries and the duration
                        // is 5 + 4 + 10 - 1 = 18.
                        _PositionsBalle = PositionsBalleEstimees(req.Parent, this, _positionBalleInitiale, _positionBalleFinale, _PositionFinaleDestinataire, _AnimationChoisie, _animationDuPasseur, _typePasse, req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[ExpediteurPasse - 1], req.JoueurConcerne);
                    }
                    // When the passer's animation is null the ball positions are not computed,
                    // so the first estimate is kept.
                    if (_animationDuPasseur != null)
                        duree_de_la_passe = CalculDureeDeLaPasse(_positionBalleInitiale, _positionBalleFinale, _animationDuPasseur, _AnimationChoisie, _typePasse);
                }
                #endregion

                #region Mettre a jour l'etat elements du match

                // In this branch the player only repeats his last state and the ball follows the
                // trajectory; NombreIterations is not incremented and the element is never marked
                // reached here.
                if (req.Parent.ActionPrecedente != null)
                {//moyen de savoir si je suis le premier element systeme de l'objectif Ou de l'action
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                    if (_PositionsBalle != null)
                    {
                        // Once the counter reaches the list length the ball stops reading entries
                        // instead of indexing past the end.
                        if (NombreIterations < _PositionsBalle.Count)
                        {
                            // The visibility flag and the 3D owner come from the entry, so carry
                            // and reception points carry a player's representation while flight
                            // points carry none; 0.7 and 1 are passed unchanged for every point.
                            req.Parent.BallonDuMatch.AjouterPosition(new Position(_PositionsBalle[NombreIterations - 1].X, _PositionsBalle[NombreIterations - 1].Y, _PositionsBalle[NombreIterations - 1].Z), 0.7, 1, _PositionsBalle[NombreIterations - 1].IsBallGameplayVisible, _PositionsBalle[NombreIterations - 1].Representation3DObject);
                        }
                        else
                        {
                            // Past the end of the list the ball repeats its last state, which is
                            // the catch point.
                            req.Parent.BallonDuMatch.AjouterPosition(req.Parent.BallonDuMatch.GetLastEtat());
                        }
                    }
                    else
                    {
                        // Without a trajectory, as on iteration 0 or when the passer's animation
                        // was null, the ball simply repeats its last state.
                        req.Parent.BallonDuMatch.AjouterPosition(req.Parent.BallonDuMatch.GetLastEtat());
                    }
                }
                else
                {//je suis le premier element systeme de l'objectif Ou de l'action, du coup je creer une nouvelle position avec l'animation de reception
                    // The receiver's position is recorded together with the passer's position and
                    // this element.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), PositionExpediteurPasse, this);
                    // Entry NombreIterations - 1 exists while it stays below duree_de_la_passe,
                    // because the list length equals the duration; on iteration 0 the list is
                    // still null, so the ball holds its state.
                    if (NombreIterations - 1 < duree_de_la_passe && _PositionsBalle != null)
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(new Position(_PositionsBalle[NombreIterations - 1].X, _PositionsBalle[NombreIterations - 1].Y, _PositionsBalle[NombreIterations - 1].Z), 0.7, 1, _PositionsBalle[NombreIterations - 1].IsBallGameplayVisible, _PositionsBalle[NombreIterations - 1].Representation3DObject);
                    }
                    else
                    {
                        // Past the duration, or before the trajectory exists, the ball holds its
                        // last state.
                        req.Parent.BallonDuMatch.AjouterPosition(req.Parent.BallonDuMatch.GetLastEtat());
                    }
                    // The reception sound is added on the last iteration, stamped one tick before
                    // the ball's current tick.
                    if (NombreIterations == duree_de_la_passe)
                    {
                        req.Parent.AjouterUnBruitage(req.Parent.BallonDuMatch.GetEnCours() - 1, Matchs.Joue.Bruitage.TypeDeBruitage.RECEPTION_PASSE);
                    }

                    #region Gerer les effets sur le gameplay du joueur concerné si necessaire
                    FatiguerLeJoueur(req);
                    #endregion

                    // The counter advances only in this branch; iterations 0 to duree_de_la_passe
                    // all run, so a duration of 18 takes 19 calls.
                    NombreIterations++;
                    #region Decider si l'element doit s'achever ou non
                    // Example: after the 19th call NombreIterations becomes 19, above 18, so the
                    // next objective is chosen with 0 ms spent and a one-tick element, and the
                    // reply is marked reached.
                    if (NombreIterations > duree_de_la_passe)
                    {
                        ChangerDObjectifSurLaProchaineAction(req, rep, 0, 1);

                        // Tells the caller the objective is done; the end-of-work events run only
                        // after the follow-up objectives are queued.
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception e)
            {
                // Any failure is logged and the partly filled reply is still returned, with
                // whatever state was set before the error.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return rep;
        }

        /// <summary>
        /// Faies the ton boulot rapidement.
        /// </summary>
        /// <param name="reqFaitTonBoulot">The req fait ton boulot.</param>
        /// <param name="duree_action_avant">The duree_action_avant.</param>
        /// <param name="duree_de_l_action_en_ticks">The duree_de_l_action_en_ticks.</param>
        /// <returns>
        /// A RepFaitTonBoulot
        /// </returns>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            // Same cast constraint as the tick-by-tick path; the reply comes from the ordinary
            // base.FaisTonBoulot.
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
                #region Premier lancement de l'element joue
                // Everything is computed in one pass with scales of 1, and the passer's animation
                // is derived from the pass type instead of read from the passer. An unknown type
                // leaves _animationDuPasseur as it was, and NbTicksAuDebutDeLAction is not set in
                // this mode.
                if (NombreIterations == 0)
                {
                    AttaqueADroite = req.Parent.Score.IsDroite;
                    _PositionFinaleDestinataire = req.JoueurConcerne.GetLastPosition();
                    PositionExpediteurPasse = GetPositionExpediteurPasse(req);
                    ChoisirLAnimation(req);
                    switch (_typePasse)
                    {
                        case Systemes_CONSTANTES.TYPE_PASSE_LOBEE:
                            _animationDuPasseur = Representations_CONSTANTES.PasseLobee;
                            break;
                        case Systemes_CONSTANTES.TYPE_PASSE_DIRECTE:
                            _animationDuPasseur = Representations_CONSTANTES.PasseDirecte;
                            break;
                        case Systemes_CONSTANTES.TYPE_PASSE_A_TERRE:
                            _animationDuPasseur = Representations_CONSTANTES.PasseATerre;
                            break;
                    }
                    _positionBalleInitiale = Representations_CONSTANTES.GetPositionBalleFromTypePasse(_animationDuPasseur, PositionExpediteurPasse, _PositionFinaleDestinataire, 1);
                    _positionBalleFinale = Representations_CONSTANTES.GetPositionBalleFromTypePasse(_AnimationChoisie, _PositionFinaleDestinataire, PositionExpediteurPasse, 1);
                    // Same formula as the tick-by-tick path; the result goes back through the ref
                    // parameter so the caller knows how many ticks the reception covers.
                    duree_de_la_passe = CalculDureeDeLaPasse(_positionBalleInitiale, _positionBalleFinale, _animationDuPasseur, _AnimationChoisie, _typePasse);
                    duree_de_l_action_en_ticks = duree_de_la_passe;
                }
                #endregion
                #region Mettre a jour l'etat elements du match avec le premier element à true pour qu'il réponde quand j'intercepte la balle
                // Not the first element of its action: the ball is placed once on the receiver's
                // last position and the element does not complete in this call.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.Parent.BallonDuMatch.AjouterPosition(req.JoueurConcerne.GetLastPosition(), 0.7, 1, true);
                }
                else
                {
                    // Ticks spent before this element converted with INTERVAL_TICK, so the
                    // 24-second check in the objective change accounts for them.
                    double TpsDEv = duree_action_avant * Systemes_CONSTANTES.INTERVAL_TICK;
                    // The ball jumps straight to the catch point; no in-flight positions exist in
                    // this mode.
                    req.Parent.BallonDuMatch.AjouterPosition(_positionBalleFinale, 0.7, 1, true);
                    FatiguerLeJoueur(req);

                    ChangerDObjectifSurLaProchaineAction(req, rep, (double)TpsDEv, duree_de_l_action_en_ticks);

                    // The element finishes within this single call.
                    rep.IsAtteint = true;
                    AppliquerLesEvenementsDeFinDeBoulot(req);
                }
                #endregion
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }
            return rep;
        }

        /// <summary>
        /// Recupères l'animation du personnage expediteur de la passe
        /// </summary>
        /// <param name="req"></param>
        private void RecupererLAnimationDuPasseur(ReqFaitTonBoulotJoueur req)
        {
            // Subtracting 1 turns the 1-based rank into an index; a rank of 0 gives index -1 and
            // throws, which the caller's try block logs.
            _animationDuPasseur = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[ExpediteurPasse - 1].GetLastEtat().ActionAssociee._AnimationChoisie;
        }

        /// <summary>
        /// True when no passer animation is known, during the passer's throw, and during the last
        /// receiver ticks; false while the ball flies. Example: passer Item2 of 5 ticks, receiver
        /// Item3 of 4 ticks, duration 18: elapsed-minus-one from 0 to 4 is true, 5 to 14 false, 15
        /// and above true.
        /// </summary>
        public override bool EstCeQueLaBalleEstVisibleDansLAnim(int match_en_cours)
        {
            // Ticks elapsed since the start tick stored on the first iteration.
            int absol = match_en_cours - NbTicksAuDebutDeLAction;
            return _animationDuPasseur == null || (absol - 1 < Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_animationDuPasseur.Item2) || duree_de_la_passe - Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item3) < absol - 1);
        }

        /// <summary>
        /// [Definition de la methode: Cette methode permet de retrouver la position de l'expediteur de la passe.
        /// ]
        /// </summary>
        /// <param name="req"> : </param>
        private  Position GetPositionExpediteurPasse(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                // Reads the passer's scale before his position; on any failure the scale keeps its
                // previous value and (0, 0) is returned.
                scaleExpediteur = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[ExpediteurPasse - 1].CoefficientScale;
                return req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[ExpediteurPasse - 1].GetLastPosition();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetPositionExpediteurPasse"));                
            }
            return new Position(0, 0);
        }

        /// <summary>
        /// [Description de la methode : Renvoi une string symbolisant l'element systeme actuel.
        ///  ]
        /// </summary>
        /// <returns>
        /// A string
        /// </returns>
        public override string ToString()
        {
            return Localisation.GetStringFromResources("NEWSYS_13");
        }

        /// <summary>
        /// [Description de la methode : Cette methode permet de savoir le nombre de ticks de l'element.
        ///  ]
        /// </summary>
        /// <param name="_positionInitiale"> [Description du paramètre Position]
        ///  ]</param>
        /// <returns>
        /// A int
        /// </returns>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Returns 0 until the first iteration has stored both positions. The parameter is not
            // read: both ends come from the stored player positions, converted to ball positions
            // for the attack side.
            if (PositionExpediteurPasse == null || _PositionFinaleDestinataire == null)
            {
                return 0;                
            }
            Position pos_recep = Ballon.GetPositionBalleFromJoueur(_PositionFinaleDestinataire, AttaqueADroite);
            double pos_x_recep = pos_recep.X;
            double pos_y_recep = pos_recep.Y;
            Position pos_expe = Ballon.GetPositionBalleFromJoueur(PositionExpediteurPasse, AttaqueADroite);
            double pos_x_expe = pos_expe.X;
            double pos_y_expe = pos_expe.Y;
            double abs = pos_y_recep - pos_y_expe;
            double ord = pos_x_recep - pos_x_expe;
            // Horizontal distance only; height is ignored here, unlike the static overload.
            double hyp = (double)((pos_x_recep - pos_x_expe) * (pos_x_recep - pos_x_expe)) + ((pos_y_recep - pos_y_expe) * (pos_y_recep - pos_y_expe));
            double dist = Math.Sqrt(hyp);
            // Pass speed depends on both the pass type and the distance, then is turned into
            // metres per tick.
            double nbMetresParTicks = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitessePasseBalleFromType(_typePasse, dist));
            double ticks = dist / nbMetresParTicks;
            // Rounded up so a partial tick counts: 9.2 m at 0.5 m per tick is 18.4, returned as
            // 19.
            return Convert.ToInt32(Math.Ceiling(ticks));
        }

        /// <summary>
        /// Finds all the position, where the element is maybe going.
        /// </summary>
        /// <param name="_positionInitiale">The initial position</param>
        /// <returns>A List, which contains all the values of the x and y, to count the positions of the tjp</returns>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {

            // Two parallel lists, X then Y.
            List<double>[] ret = new List<double>[2];
            ret[0] = new List<double>();// pos_x_apres;
            ret[1] = new List<double>();// pos_y_apres;
            try
            {
                // The receiver does not move, so the result holds nbticks + 1 copies of the given
                // position: 19 ticks give 20 identical points, and a duration of 0 still gives
                // one.
                int nbticks = DureeElementEnTicks(PositionExpediteurPasse);
                for (int i = 0; i <= nbticks; i++)
                {
                    ret[0].Add(_positionInitiale.X);
                    ret[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }
            return ret;
        }

        /// <summary>
        /// Finds all the position, where the element is maybe going.
        /// </summary>
        /// <param name="_positionInitiale">The initial position</param>
        /// <returns>A List, which contains all the values of the x and y, to count the positions of the tjp</returns>
        public List<double>[] PositionsBalleEstimees(Position _positionInitiale)
        {

            // Three parallel lists: X, Y and a Z that stays 0. The parameter is not read; both
            // ends come from the stored positions.
            List<double>[] ret = new List<double>[3];

            ret[0] = new List<double>();
            ret[1] = new List<double>();
            ret[2] = new List<double>();

            try
            {
                int nbticks = DureeElementEnTicks(PositionExpediteurPasse);
                Position pos_recep = Ballon.GetPositionBalleFromJoueur(_PositionFinaleDestinataire, AttaqueADroite);
                double pos_x_recep = pos_recep.X;
                double pos_y_recep = pos_recep.Y;

                Position pos_expe = Ballon.GetPositionBalleFromJoueur(PositionExpediteurPasse, AttaqueADroite);
                double pos_x_expe = pos_expe.X;
                double pos_y_expe = pos_expe.Y;

                // Here the speed comes from the type and the distance between the two ball points.
                double hyp = Position.RetourneDistanceEntreDeuxPositions(pos_expe, pos_recep);
                double dist = Systemes_CONSTANTES.GetVitessePasseBalleFromType(_typePasse, hyp);
                double nbMetresParTicks = Systemes_CONSTANTES.GetMetresParTicks(dist);

                double abs = pos_y_recep - pos_y_expe;
                double ord = pos_x_recep - pos_x_expe;
                double A = 0;
                // A vertical move (equal X) or horizontal move (equal Y) gets slope 0; the
                // vertical case is then walked along Y by the ord == 0 branch.
                if (ord == 0 || abs == 0)
                {
                    A = 0;
                }
                else
                {
                    A = (double)(abs / ord);
                }

                // Intercept of the line y = A x + B through the passer's ball point.
                double B = pos_y_expe - (A * pos_x_expe);
                double x = 0;
                double y = 0;


                double x_ini = pos_x_expe;
                double y_ini = pos_y_expe;
                double hypoth = 1 + (A * A);
                hypoth = Math.Sqrt(hypoth);
                // Dividing the tick length by sqrt(1 + A²) gives the X step that moves exactly
                // nbMetresParTicks along the line. Example: from (0,0) to (3,4) A is 4/3 and the
                // root is 5/3, so at 1 m per tick X advances 0.6 and Y 0.8, a 1 m step.
                hypoth = nbMetresParTicks / hypoth;
               
                for (int i = 1; i <= nbticks; i++)
                {
                    if (i == 1)
                    {
                        x_ini = pos_x_expe;
                        y_ini = pos_y_expe;
                    }
                    else
                    {
                        x_ini = x;
                        y_ini = y;
                    }
                    // A receiver on the left makes X decrease; the vertical case is tested only
                    // afterwards, since there X values are equal.
                    if (pos_x_recep < pos_x_expe)
                    {
                        x = x_ini - hypoth;
                        y = (double)((A * x) + B);
                    }
                    else if (ord == 0)
                    {
                        x = x_ini;
                        if (pos_y_recep > pos_y_expe)
                        {
                            y = y_ini + hypoth;
                        }
                        else
                        {
                            y = y_ini - hypoth;
                        }
                    }
                    else
                    {
                        x = x_ini + hypoth;
                        y = (double)((A * x) + B);
                    }
                    ret[0].Add(x);
                    ret[1].Add(y);
                    ret[2].Add(0);
                }
                // The last point is snapped onto the receiver's ball point so the rounded-up tick
                // count never leaves it short or past. With zero ticks the lists are empty, the
                // index is -1 and throws, and the catch returns the empty lists.
                ret[0][ret[0].Count - 1] = pos_x_recep;
                ret[1][ret[1].Count - 1] = pos_y_recep;
                ret[2][ret[2].Count - 1] = 0;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsBalleEstimees"));
            }
            return ret;
        }

        /// <summary>
        /// [Description de la methode : Méthode Clone de l'objet ReceptionPasse
        /// ]
        /// </summary>
        /// <returns>
        /// A ReceptionPasse
        /// </returns>
        public override FondamentalBasket Clone()
        {
            // MemberwiseClone makes a shallow copy: positions, animations and the trajectory list
            // are shared by reference with the clone, while value fields such as counters and the
            // duration are copied.
            return (ReceptionPasse)MemberwiseClone();
        }

        /// <summary>
        /// [Description de la methode : Cette methode permet d'avoir le commentaire associé à ce systeme.
        /// ]
        /// </summary>
        /// <returns>
        /// A string
        /// </returns>
        public override string GetCommentaire(ReqCommentaire req)
        {
            // Clears the flag the constructor set.
            ForcerCommentaire = false;
            // Next(41, 61) yields 41 to 60, one of 20 commentary keys, and every "#" in the text
            // becomes the receiver's name.
            int nbAlea = req.Parent.Aleatoire.Next(41, 61);
            return Localisation.GetStringFromResources("COMMENT_" + nbAlea).Replace("#", req.JoueurConcerne.ObjetJoueur.EtatCivil.Joueur_nom);
        }

        /// <summary>
        /// [Description de la methode : Cette methode permet de fatiquer le joueur, en diminuant les points de ses caracteristiques.
        /// ]
        /// </summary>
        /// <param name="req"> : </param>
        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req)
        {
        }

        /// <summary>
        /// [Méthode en redefinition qui permet de Changer l'objectif du joueur d'attaque, en fir suivant.]
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public override bool ChangerDObjectifSurLaProchaineAction(ReqFaitTonBoulotJoueur req, RepFaitTonBoulot rep, double duree_action_avant_en_ms, int duree_element_actuel_en_ticks)
        {
            // retour is never set to true, so the method returns false and, unless an exception
            // intervenes, the wait below is always inserted.
            bool retour = false;
            try
            {
                // An attempt is considered only while the clock runs and less than 13000 remains
                // after the time already spent. Example: Horloge24 of 15000 with 3000 spent gives
                // 12000 and qualifies; FaisTonBoulot passes 0 spent, so 15000 would not.
                if(req.Parent.Score.IsTempsDefileActuellement && req.Parent.Score.Horloge24 - duree_action_avant_en_ms < 13000)
                {
                    // Roles 1 and 3 count as leaders and get better odds in both draws.
                    bool isLeader = req.JoueurConcerne.RoleDuJoueur == 1 || req.JoueurConcerne.RoleDuJoueur == 3
                    ;
                    // A shot is tried first; a drive is drawn only when no shot was chosen.
                    if (EstCeQueJePeuxTirer(req, isLeader))
                    {
                        req.Parent.SupprimerTousLesObjectifsSuivants(req, false, true);
                        // The new shot allows commentary and is queued as an unreached objective
                        // after the following objectives are removed.
                        Tir coolShoot = new Tir();
                        coolShoot.UnCommentaireEstIlPossible = true;
                        ObjectifARealiser obj = new ObjectifARealiser() { ElementDESystemeAAccomplir = coolShoot, EstAtteint = false };
                        req.JoueurConcerne.AjouterObjectifARealiser(obj);
                    }
                    else if (EstCeQueJePeuxPenetrer(req, isLeader))
                    {
                        req.Parent.SupprimerTousLesObjectifsSuivants(req, false, true);
                        // Same pattern for the drive: commentary allowed, queued as an unreached
                        // objective.
                        Penetration dunk = new Penetration();
                        dunk.UnCommentaireEstIlPossible = true;
                        ObjectifARealiser obj = new ObjectifARealiser() { ElementDESystemeAAccomplir = dunk, EstAtteint = false };
                        req.JoueurConcerne.AjouterObjectifARealiser(obj);
                    }
                }
                if (!retour)
                {
                    // A 400 ms wait with the ball is inserted at position 1 of the receiver's
                    // objectives rather than appended.
                    AttendreAvecBallon newElement = new AttendreAvecBallon();
                    newElement.DureeAttenteEnMs = 400;
                    ObjectifARealiser newObj = new ObjectifARealiser() { ElementDESystemeAAccomplir = newElement, EstAtteint = false };
                    req.JoueurConcerne.InsererUnObjectif(newObj, 1);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChangerDObjectifSurLaProchaineAction"));
            }
            return retour;
        }

        private bool EstCeQueJePeuxPenetrer(ReqFaitTonBoulotJoueur req, bool isLeader)
        {
            bool retour = false;
            try
            {
                // Needs the drive permission; the draw is 1 in 4 for a leader and 1 in 7
                // otherwise, and no random number is consumed when the permission is off.
                if (req.JoueurConcerne.PenetrationAutorisation && ((isLeader && req.Parent.Aleatoire.Next(0, 4) == 1) || (!isLeader && req.Parent.Aleatoire.Next(0, 7) == 1)))
                {
                    retour = true;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueJePeuxPenetrer"));
            }
            return retour;
        }

        private bool EstCeQueJePeuxTirer(ReqFaitTonBoulotJoueur req, bool isLeader)
        {
            bool retour = false;
            try
            {
                // Distance from the player to the target for the current attack side.
                double distanceDuCentreDuPanier = Position.RetourneDistanceEntreDeuxPositions(req.JoueurConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite));
                // Three zones: at least 6.25 m for a three-pointer, at most 3.5 m for an inside
                // shot, in between for a two-pointer, each needing its permission and a 1 in 4
                // draw for a leader or 1 in 6 otherwise. At exactly 3.5 or 6.25 m two branches
                // match, so a failed first test gets a second draw in the next branch.
                if (distanceDuCentreDuPanier  >= 6.25 && req.JoueurConcerne.TroisPtsAutorisation && ((isLeader && req.Parent.Aleatoire.Next(0, 4) == 1) || (!isLeader && req.Parent.Aleatoire.Next(0, 6) == 1)))
                {
                    retour = true;
                }
                else if ((distanceDuCentreDuPanier <= 3.5) && req.JoueurConcerne.TirInterieurAutorisation && ((isLeader && req.Parent.Aleatoire.Next(0, 4) == 1) || (!isLeader && req.Parent.Aleatoire.Next(0, 6) == 1)))
                {
                    retour = true;
                }
                else if (distanceDuCentreDuPanier >= 3.5 && distanceDuCentreDuPanier <= 6.25 && req.JoueurConcerne.DeuxptsAutorisation && ((isLeader && req.Parent.Aleatoire.Next(0, 4) == 1) || (!isLeader && req.Parent.Aleatoire.Next(0, 6) == 1)))
                {
                    retour = true;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueJePeuxTirer"));
            }
            return retour;
        }

        /// <summary>
        /// [Description de la methode : Cette methode permet de connaitre les informations de l'animation associée.
        /// ]
        /// </summary>
        /// <param name="humain"> : </param>
        /// <param name="matchParent"> : </param>
        /// <param name="match_en_cours"> : </param>
        /// <returns>
        /// A AnimationToDisplay
        /// </returns>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // The reception animation plays from the stored start tick on; before that, or while
            // the stored tick is still -1 or 0, the waiting-without-ball animation is shown. Both
            // pass the passer's position.
            if (EnCoursDebutReceptionpasse > 0 && match_en_cours >= EnCoursDebutReceptionpasse)
            {
                return new AnimationToDisplay(_AnimationChoisie, 1f, PositionExpediteurPasse);
            }
            return new AnimationToDisplay(Representations_CONSTANTES.AttendreSansBallon, 1f, PositionExpediteurPasse);
        }

        /// <summary>
        /// [Description de la methode : Cette methode permet de choisir l'animation associé au contexte, au systeme.
        /// ]
        /// </summary>
        /// <param name="req"> : </param>
        private void ChoisirLAnimation(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                // An unknown pass type leaves _AnimationChoisie unchanged.
                switch (_typePasse)
                {
                    case Systemes_CONSTANTES.TYPE_PASSE_LOBEE:
                        _AnimationChoisie = Representations_CONSTANTES.ReceptionPasseLobee;
                        break;
                    case Systemes_CONSTANTES.TYPE_PASSE_DIRECTE:
                        _AnimationChoisie = Representations_CONSTANTES.ReceptionPasseDirecte;
                        break;
                    case Systemes_CONSTANTES.TYPE_PASSE_A_TERRE:
                        _AnimationChoisie = Representations_CONSTANTES.ReceptionPasseATerre;
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirLAnimation"));                
            }
        }

        /// <summary>
        /// Calculs the duree de la passe.
        /// </summary>
        /// <param name="_positionBalleInitiale">The _position balle initiale.</param>
        /// <param name="_positionBalleFinale">The _position balle finale.</param>
        /// <param name="_animationDuPasseur">The _animation du passeur.</param>
        /// <param name="_animationRecepteur">The _animation recepteur.</param>
        /// <returns>
        /// A int
        /// </returns>
        public static int CalculDureeDeLaPasse(Position _positionBalleInitiale, Position _positionBalleFinale, AnimationDetails _animationDuPasseur, AnimationDetails _animationRecepteur, byte type_passe)
        {
            // Passer's Item2 ticks plus receiver's Item3 ticks plus flight ticks, minus 1, with
            // the direct-pass animation as fallback for a null passer animation. Example: 5 + 4 +
            // 10 - 1 = 18, also the number of entries the static PositionsBalleEstimees builds for
            // the same inputs.
            return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_animationDuPasseur != null ? _animationDuPasseur.Item2 : Representations_CONSTANTES.PasseDirecte.Item2) + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_animationRecepteur.Item3) + DureeElementEnTicks(_positionBalleInitiale, _positionBalleFinale, type_passe) - 1;
        }

        /// <summary>
        /// Positions the balle estimees.
        /// </summary>
        /// <param name="Parent">The parent.</param>
        /// <param name="action">The action.</param>
        /// <param name="_positionBalleInitiale">The _position balle initiale.</param>
        /// <param name="_positionBalleFinale">The _position balle finale.</param>
        /// <param name="_positionFinaleDestinataire">The _position finale destinataire.</param>
        /// <param name="_AnimationReception">The _animation reception.</param>
        /// <param name="_AnimationPasseur">The _animation passeur.</param>
        /// <param name="typePasse">The type passe.</param>
        /// <param name="passeur">The passeur.</param>
        /// <param name="destinataire">The destinataire.</param>
        /// <returns>Renvoie une liste d'informations sur la position de la balle, tout au long de ses differents déplacements. Certains differents entre passeur et destinataire, indiqués dans les options.</returns>
        
        public static List<TrajectoireInformationBalle> PositionsBalleEstimees(MatchJoue Parent, FondamentalBasket action, Position _positionBalleInitiale, Position _positionBalleFinale, Position _positionFinaleDestinataire, AnimationDetails _AnimationReception, AnimationDetails _AnimationPasseur, byte typePasse, HumainMatch passeur, HumainMatch destinataire)
        {

            // One entry per tick in three phases: carrying the ball to the passer's release point,
            // flying to the catch point, then holding at the catch point during the reception.
            List<TrajectoireInformationBalle> ret = new List<TrajectoireInformationBalle>();
            try
            {
                // One fewer point than the passer's animation ticks, so the three phases together
                // add up to CalculDureeDeLaPasse.
                int nbImagesPasseur = Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationPasseur.Item2) - 1;
                int nbImagesRecepteur = Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationReception.Item3);
                int nbTicksPasse = DureeElementEnTicks(_positionBalleInitiale, _positionBalleFinale, typePasse);
                double pos_x_init = _positionBalleInitiale.X;
                double pos_y_init = _positionBalleInitiale.Y;
                double pos_z_init = _positionBalleInitiale.Z;
                // The carry phase starts from where the match ball currently is, not from the
                // passer.
                double pos_x_fin = Parent.BallonDuMatch.GetLastPosition().X;
                double pos_y_fin = Parent.BallonDuMatch.GetLastPosition().Y; ;
                // The carry phase keeps a constant height equal to the release point's height.
                double pos_z_fin = _positionBalleInitiale.Z;
                double DistanceEntreDeuxPositions = 0;
                double abs = pos_y_init - pos_y_fin;
                double ord = pos_x_init - pos_x_fin;
                double A;
                if (ord == 0 || abs == 0)
                {
                    A = 0;
                }
                else
                {
                    A = (double)(abs / ord);
                }
                double B = pos_y_fin - (A * pos_x_fin);
                double pos_x_ap = 0;
                double pos_y_ap = 0;
                double pos_z_ap = pos_z_init;
                double pos_x_au = 0;
                double pos_y_au = 0;
                double pos_z_bo = 0;
                double hyp = (double)((pos_x_init - pos_x_fin) * (pos_x_init - pos_x_fin)) + ((pos_y_init - pos_y_fin) * (pos_y_init - pos_y_fin));               
                double dist = Math.Sqrt(hyp);
                // Dividing by the point count makes the carry reach the release point on its last
                // step, e.g. 2 m over 4 points moves 0.5 m each along the line.
                DistanceEntreDeuxPositions = (double)dist / nbImagesPasseur;
                double hypoth = 1 + (A * A);
                hypoth = Math.Sqrt(hypoth);
                hypoth = DistanceEntreDeuxPositions / hypoth;
                // These points are flagged not visible and carry the passer's 3D representation.
                for (int i = 1; i <= nbImagesPasseur; i++)
                {
                    if (i == 1)
                    {
                        pos_x_au = pos_x_fin;
                        pos_y_au = pos_y_fin;
                        pos_z_bo = pos_z_fin;
                    }
                    else
                    {
                        pos_x_au = pos_x_ap;
                        pos_y_au = pos_y_ap;
                        pos_z_bo = pos_z_ap;
                    }
                    // Same direction rules as the instance overload: X decreases toward a target
                    // on the left, a vertical segment moves along Y, otherwise X increases and Y
                    // follows the line.
                    if (pos_x_init < pos_x_fin)
                    {
                        pos_x_ap = pos_x_au - hypoth;
                        pos_y_ap = (double)((A * pos_x_ap) + B);
                    }
                    else
                    {
                        if (ord == 0)
                        {
                            pos_x_ap = pos_x_au;
                            if (pos_y_init > pos_y_fin)
                            {
                                pos_y_ap = pos_y_au + hypoth;
                            }
                            else
                            {
                                pos_y_ap = pos_y_au - hypoth;
                            }
                        }
                        else
                        {
                            pos_x_ap = pos_x_au + hypoth;
                            pos_y_ap = (double)((A * pos_x_ap) + B);
                        }
                    }
                    pos_z_ap = pos_z_init;
                    ret.Add(new TrajectoireInformationBalle(pos_x_ap, pos_y_ap, pos_z_ap, false, passeur.Representation3D));
                }

                // Flight phase: the start becomes the release point and the target the catch
                // point.
                pos_x_init = _positionBalleFinale.X;
                pos_y_init = _positionBalleFinale.Y;
                pos_z_init = _positionBalleFinale.Z;
                pos_x_fin = _positionBalleInitiale.X;
                pos_y_fin = _positionBalleInitiale.Y;
                pos_z_fin = _positionBalleInitiale.Z;
                int nbTicksPosZ = Representations_CONSTANTES.GetNombreDeTicksFromNbImages(1);
                // In flight a step is one tick at the pass speed for the 3D distance, not a
                // fraction of the distance, so the step count comes from DureeElementEnTicks.
                DistanceEntreDeuxPositions = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitessePasseBalleFromType(typePasse, Position.RetourneDistanceEntreDeuxPositionsZ(_positionBalleInitiale, _positionBalleFinale)));
                double ad = 0;
                abs = pos_y_init - pos_y_fin;
                ord = pos_x_init - pos_x_fin;
                A = 0;
                if (ord == 0 || abs == 0)
                {
                    A = 0;
                }
                else
                {
                    A = (double)(abs / ord);
                }
                B = pos_y_fin - (A * pos_x_fin);
                pos_x_ap = 0;
                pos_y_ap = 0;
                pos_z_ap = 0;
                pos_x_au = 0;
                pos_y_au = 0;
                pos_z_bo = 0;
                hypoth = 1 + (A * A);
                hypoth = Math.Sqrt(hypoth);
                hypoth = DistanceEntreDeuxPositions / hypoth;
                // nbTicksPasse - 1 in-flight points, then one exact catch point after the loop,
                // giving nbTicksPasse flight entries.
                for (int i = 1; i < nbTicksPasse; i++)
                {
                    if (i == 1)
                    {
                        pos_x_au = pos_x_fin;
                        pos_y_au = pos_y_fin;
                        pos_z_bo = pos_z_fin;
                    }
                    else
                    {
                        pos_x_au = pos_x_ap;
                        pos_y_au = pos_y_ap;
                        pos_z_bo = pos_z_ap;
                    }
                    // Height from the flight percentage, the previous height and the previous
                    // percentage held in ad. Example with 10 flight ticks: i = 3 gives 30 % while
                    // ad is still 20.
                    pos_z_ap = CalculDuZDeLaBalle(i * (double)100.0 / nbTicksPasse, pos_z_bo, ad, _positionBalleInitiale, _positionBalleFinale, typePasse);
                    // Updated after the call so the next step sees this step's percentage as the
                    // previous one.
                    ad = i * (double)100.0 / nbTicksPasse;
                    if (pos_x_init < pos_x_fin)
                    {
                        pos_x_ap = pos_x_au - hypoth;
                        pos_y_ap = (double)((A * pos_x_ap) + B);
                    }
                    else
                    {
                        if (ord == 0)
                        {
                            pos_x_ap = pos_x_au;
                            if (pos_y_init > pos_y_fin)
                            {
                                pos_y_ap = pos_y_au + hypoth;
                            }
                            else
                            {
                                pos_y_ap = pos_y_au - hypoth;
                            }
                        }
                        else
                        {
                            pos_x_ap = pos_x_au + hypoth;
                            pos_y_ap = (double)((A * pos_x_ap) + B);
                        }
                    }
                    // Flight points are visible and belong to no player.
                    ret.Add(new TrajectoireInformationBalle(pos_x_ap, pos_y_ap, pos_z_ap, true, null));
                }
                // The last flight entry lands exactly on the catch point, whatever the rounding of
                // the steps.
                ret.Add(new TrajectoireInformationBalle(pos_x_init, pos_y_init, pos_z_init, true, null));
                // Tick at which the reception animation must start: current ball tick - 1, plus
                // carry and flight entries, minus the reception animation's Item2 ticks. Example:
                // 100 - 1 + 4 + 10 - 3 = 110.
                int intervalDebut = Parent.BallonDuMatch.GetEnCours() - 1 + nbImagesPasseur + nbTicksPasse - Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationReception.Item2);
                // Only the three reception element types receive the start tick; any other action
                // is left unchanged.
                if (action is ReceptionPasse)
                    ((ReceptionPasse)action).EnCoursDebutReceptionpasse = intervalDebut;
                else if (action is ReceptionPasseArbitre)
                    ((ReceptionPasseArbitre)action).EnCoursDebutReceptionpasse = intervalDebut;
                else if (action is LibMETIER.Systemes.ElementsSystemes.Arbitres.ReceptionPasseJoueur)
                    ((LibMETIER.Systemes.ElementsSystemes.Arbitres.ReceptionPasseJoueur)action).EnCoursDebutReceptionpasse = intervalDebut;

                // Reception phase: start and target are both the catch point, so distance, slope
                // and step are 0 and every point sits on the catch point.
                pos_x_init = _positionBalleFinale.X;
                pos_y_init = _positionBalleFinale.Y;
                pos_z_init = _positionBalleFinale.Z;
                pos_x_fin = _positionBalleFinale.X;
                pos_y_fin = _positionBalleFinale.Y;
                pos_z_fin = _positionBalleFinale.Z;
                DistanceEntreDeuxPositions = 0;
                abs = pos_y_init - pos_y_fin;
                ord = pos_x_init - pos_x_fin;
                A = 0;
                if (ord == 0 || abs == 0)
                {
                    A = 0;
                }
                else
                {
                    A = (double)(abs / ord);
                }
                B = pos_y_fin - (A * pos_x_fin);
                pos_x_ap = 0;
                pos_y_ap = 0;
                pos_z_ap = pos_z_init;
                pos_x_au = 0;
                pos_y_au = 0;
                pos_z_bo = 0;
                hyp = (double)((pos_x_init - pos_x_fin) * (pos_x_init - pos_x_fin)) + ((pos_y_init - pos_y_fin) * (pos_y_init - pos_y_fin));              
                dist = Math.Sqrt(hyp);
                DistanceEntreDeuxPositions = (double)dist / nbImagesRecepteur;
                hypoth = 1 + (A * A);
                hypoth = Math.Sqrt(hypoth);
                hypoth = DistanceEntreDeuxPositions / hypoth;

                // Skipped entirely when the receiver's Item3 gives zero ticks.
                for (int forimage = 1; forimage <= nbImagesRecepteur; forimage++)
                {
                    if (forimage == 1)
                    {
                        pos_x_au = pos_x_fin;
                        pos_y_au = pos_y_fin;
                        pos_z_bo = pos_z_fin;
                    }
                    else
                    {
                        pos_x_au = pos_x_ap;
                        pos_y_au = pos_y_ap;
                        pos_z_bo = pos_z_ap;
                    }
                    pos_z_ap = pos_z_init;
                    if (pos_x_init < pos_x_fin)
                    {
                        pos_x_ap = pos_x_au - hypoth;
                        pos_y_ap = (double)((A * pos_x_ap) + B);
                    }
                    else
                    {
                        if (ord == 0)
                        {
                            pos_x_ap = pos_x_au;
                            if (pos_y_init > pos_y_fin)
                            {
                                pos_y_ap = pos_y_au + hypoth;
                            }
                            else
                            {
                                pos_y_ap = pos_y_au - hypoth;
                            }
                        }
                        else
                        {
                            pos_x_ap = pos_x_au + hypoth;
                            pos_y_ap = (double)((A * pos_x_ap) + B);
                        }
                    }
                    // Points flagged not visible, carrying the receiver's 3D representation.
                    ret.Add(new TrajectoireInformationBalle(pos_x_ap, pos_y_ap, pos_z_ap, false, destinataire.Representation3D));
                }
                // Forces the final entry onto the catch point; with no reception points this
                // rewrites the last flight entry, which already sits there.
                ret[ret.Count - 1].X = pos_x_init;
                ret[ret.Count - 1].Y = pos_y_init;
                ret[ret.Count - 1].Z = pos_z_init;
            }
            catch (Exception e)
            {
                // On failure the entries built so far are returned.
                Monitoring.Exception(e, "ReceptionPasse > " + MethodInfoHelper.GetCurrentMethod("PositionsBalleEstimees"));
            }
            return ret;
        }

        /// <summary>
        /// Durees the element en ticks.
        /// </summary>
        /// <param name="_positionInitiale">The _position initiale.</param>
        /// <param name="_positionFinale">The _position finale.</param>
        /// <returns>
        /// A int
        /// </returns>
        private static int DureeElementEnTicks(Position _positionInitiale, Position _positionFinale, byte typePasse)
        {
            double pos_x_recep = _positionFinale.X;
            double pos_y_recep = _positionFinale.Y; ;
            double pos_z_recep = _positionFinale.Z;
            double pos_x_expe = _positionInitiale.X;
            double pos_y_expe = _positionInitiale.Y;
            double pos_z_expe = _positionInitiale.Z;

            // 3D distance including height, unlike the instance overload which uses X and Y only.
            double hyp= (double)((pos_x_recep - pos_x_expe) * (pos_x_recep - pos_x_expe)) + ((pos_y_recep - pos_y_expe) * (pos_y_recep - pos_y_expe))  + ((pos_z_recep - pos_z_expe) * (pos_z_recep - pos_z_expe));
            double distance = Math.Sqrt(hyp);
            double nbMetresParTicks = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitessePasseBalleFromType(typePasse, distance));
            double ticks = distance / nbMetresParTicks;
            // Rounded up: a 9.2 m pass at 0.5 m per tick needs 19 ticks.
            return Convert.ToInt32(Math.Ceiling(ticks));
        }

        /// <summary>
        /// Calculs the du z de la balle, based on 
        /// </summary>
        /// <param name="pourcentage_passe"> Indicates how much is the balz's z positions has gone, with ThePointA and ThePointB</param>
        /// <param name="ZActuel">The Z position actual</param>
        /// <param name="pourcentage_precedent">The pourcentage precedent.</param>
        /// <param name="_positionBalleInitiale">The _position balle initiale.</param>
        /// <param name="_positionBalleFinale">The _position balle finale.</param>
        /// <returns>
        /// A double
        /// </returns>
        private static double CalculDuZDeLaBalle(double pourcentage_passe, double ZActuel, double pourcentage_precedent, Position _positionBalleInitiale, Position _positionBalleFinale, byte typePasse)
        {
            // Returns the ball height at a flight percentage from 0 to 100, as a share of the
            // release or catch height depending on pass type and phase; an unknown type returns 0.
            double ret = 0;
            switch (typePasse)
            {
                case Systemes_CONSTANTES.TYPE_PASSE_A_TERRE:
                    // Ground pass, first half: the release height falls linearly to 0 at 50 %,
                    // e.g. 25 % gives half the release height.
                    if (pourcentage_passe < 50)
                    {
                        ret = -2 * pourcentage_passe + 100;
                        if (ret < 0)
                            ret = 0;
                        ret *= _positionBalleInitiale.Z;
                        ret /= 100;
                    }
                    else
                    {
                        // Second half rises with the previous percentage, not the current one,
                        // clamped to 0..100: a previous 75 gives 2 × 25 = 50 % of the catch
                        // height.
                        ret = 20 * ((pourcentage_precedent - 50) / 10);
                        if (ret > 100)
                            ret = 100;
                        else if (ret < 0)
                            ret = 0;
                        ret *= _positionBalleFinale.Z;
                        ret /= 100;
                    }
                    break;
                case Systemes_CONSTANTES.TYPE_PASSE_DIRECTE:
                    if (pourcentage_passe < 50)
                    {
                        // Direct pass, first half: the height grows from 100 % toward 110 % of the
                        // release height, e.g. 40 % gives 108 %.
                        ret = 0.2 * pourcentage_passe + 100;
                        ret *= _positionBalleInitiale.Z;
                        ret /= 100;
                    }
                    else
                    {
                        // Above 99 % the catch height is returned exactly.
                        if (pourcentage_passe > 99)
                            ret = _positionBalleFinale.Z;
                        else
                        {
                            // Straight line through (previous percentage, current height) and
                            // (100, catch height), evaluated at the current percentage. Example:
                            // previous 50 at 2.2 m, catch 1.5 m: A = -0.7 / 50 = -0.014, B = 1.5 +
                            // 1.4 = 2.9, so 60 % gives 2.06 m.
                            double A = (_positionBalleFinale.Z - ZActuel) / (100 - pourcentage_precedent);
                            double B = _positionBalleFinale.Z - (A * 100);
                            ret = (A * pourcentage_passe) + B;
                        }
                    }
                    break;
                case Systemes_CONSTANTES.TYPE_PASSE_LOBEE:
                    if (pourcentage_passe < 60)
                    {
                        // Lob, before 60 %: a parabola at 100 % of the release height at 0,
                        // peaking at 180 % at 60 %, e.g. 30 % gives 160 %.
                        ret = -0.02222222 * (pourcentage_passe * pourcentage_passe) + 2.666667 * pourcentage_passe + 100;
                        ret *= _positionBalleInitiale.Z;
                        ret /= 100;
                    }
                    else
                    {
                        // Above 97 % the catch height is returned; from 60 % to 97 % the same
                        // straight-line descent as the direct pass applies.
                        if (pourcentage_passe > 97)
                            ret = _positionBalleFinale.Z;
                        else
                        {
                            double A = (_positionBalleFinale.Z - ZActuel) / (100 - pourcentage_precedent);
                            double B = _positionBalleFinale.Z - (A * 100);
                            ret = (A * pourcentage_passe) + B;
                        }
                    }
                    break;
            }
            return ret;
        }

    }
}
