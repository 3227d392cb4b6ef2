/*
 * Defines offensive fundamentals for a player's free-throw and referee phases: waiting without the
 * ball while facing a point, passing the ball to a referee, receiving a ball thrown by a referee,
 * the free-throw shot, and waiting while lying on the ground. The classes with a FaisTonBoulot
 * override are driven once per match tick. Each call first runs the base implementation. While the
 * parent has a previous action (ActionPrecedente not null), the player only repeats its last state
 * and NombreIterations does not advance. Otherwise the player's position is appended, the counter
 * moves on, and on the last tick IsAtteint is set and the end-of-work events are applied.
 * Exceptions are logged through Monitoring and swallowed, so callers get whatever partial result
 * was built.
 */
using System;
using System.Collections.Generic;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using UnityEngine;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    /// <summary>
    /// Waiting stance without the ball. Only the display members are overridden: the look-at
    /// position given to the constructor is passed straight to the animation.
    /// </summary>
    public class AttendreSansBallonLF : FondamentalOffensif
    {

        #region Proprietes

        /// <summary>
        /// The player does not need to hold the ball for this fundamental.
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get { return false; }
        }

        public Position PositionARegarder { get; set; }

        public bool isDernierLancer { get; set; }

        #endregion Proprietes

        /// <summary>
        /// Fixed integer identifier of this fundamental. It is distinct from the other values
        /// returned in this file (161, 162, 71).
        /// </summary>
        public override int ValeurInteger
        {
            get { return 70; }
        }
        public AttendreSansBallonLF(Position _posARegarder,bool _isDernierLancer)
        {
            PositionARegarder = _posARegarder;
            isDernierLancer = _isDernierLancer;
        }

        public override string ToString()
        {
            return Localisation.GetStringFromResources("NEWSYS_10");
        }

        /// <summary>
        /// Shallow copy, so reference-type members are shared between the clone and the original.
        /// </summary>
        public override FondamentalBasket Clone()
        {
            return (AttendreSansBallonLF)MemberwiseClone();
        }
        /// <summary>
        /// The animation is always the fixed waiting animation at scale 1, facing
        /// PositionARegarder. If reading the position for the tick throws, the exception is logged
        /// and the returned animation carries null details.
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            AnimationDetails animationDetails = null;
            float scale = 1;
            try
            {
                Position position = humain.GetPositionFromTicks(match_en_cours);
                bool droite = matchParent.Score.IsDroite;
                animationDetails = Representations_CONSTANTES.AttendreSansBallon;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return new AnimationToDisplay(animationDetails, scale,PositionARegarder);
        }



    }

    

    /// <summary>
    /// Player passes the ball to a referee chosen by index. The first unblocked or blocked call
    /// captures the start position, the referee's position, the attack side, the animation and the
    /// last tick of that animation. Later calls keep the player in place until the flight time is
    /// spent.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("PasseAArbitre", Namespace = "LibMETIER.Systemes.ElementsSystemes.Attaque", IsNullable = false)]
    public class PasseAArbitre : FondamentalOffensif
    {
        /// <summary>
        /// Indicates whether the basket must have the ball or not.
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get { return false; }
        }

        public override int ValeurInteger
        {
            get { return 162; }
        }

        /// <summary>
        /// Index into req.Parent.Arbitres that designates the receiving referee.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("dp753")]
        public byte DestinatairePasseNumeroArbitre { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("pdp753")]
        public Position PositionDestinatairePasse { get; set; }

        /// <summary>
        /// Player position captured while NombreIterations is still 0; used as the start point for
        /// the pass duration.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private Position _PositionInitiale { get; set; }

        /// <summary>
        /// Pass type byte, compared with GeneralEnumPasseTypePasse values; it selects both the
        /// animation and the ball speed.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("typePasse")]        private byte _typePasse;        public byte TypePasse
        {
            get { return _typePasse; }
            set { _typePasse = value; }
        }
        /// <summary>
        /// Last match tick at which the pass animation is shown. -1 means it has not been computed
        /// yet.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]        private int EnCoursMaxAnimation;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool AttaqueADroite { get; set; }

        #region Proprietes 

        [System.Xml.Serialization.XmlElementAttribute("gnhjkl0")]
        public string GuidPasse { get; set; }

        #endregion Proprietes



        /// <summary>
        /// The -1 sentinel makes GetAnimationAssociee treat the action as still inside the pass
        /// animation.
        /// </summary>
        public PasseAArbitre()
        {
            EnCoursMaxAnimation = -1;
        }
        /// <summary>
        /// NombreIterations only advances on unblocked calls, so the setup block below runs again
        /// on every call made while a previous action is pending.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            RepFaitTonBoulotJoueur result = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            try
            {

                //Gestion des ticks passés
                if (NombreIterations == 0)
                {
                    // Order matters: the start position, the referee position and AttaqueADroite
                    // must all be set before DureeElementEnTicks reads them, and the animation
                    // must be chosen before its frame counts are read below.
                    _PositionInitiale = req.JoueurConcerne.GetLastPosition();
                    PositionDestinatairePasse = GetPositionDestinatairePasse(req);
                    AttaqueADroite = req.Parent.Score.IsDroite;
                    ChoisirLAnimation(req);
                    // Converts the frames of Item2 plus Item3 to ticks, counted from the current
                    // ball tick. Example: GetEnCours 500 and 12 ticks of frames give 500 - 1 + 12
                    // = 511.
                    EnCoursMaxAnimation = req.Parent.BallonDuMatch.GetEnCours() - 1 + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2 + _AnimationChoisie.Item3);
                    
                }

                //s'il y a une action précédente
                if (req.Parent.ActionPrecedente != null)
                {
                    // A previous action is still running: the player repeats its last state and
                    // the pass does not progress.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else //s'il n'y a pas d'action précédente
                {
                    // Keeps the player on the same spot, facing the referee, with this action
                    // tagged on the position.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), this.PositionDestinatairePasse, this);

                    // Incremented before the end check. Example: with a duration of 5 ticks,
                    // IsAtteint is set on the fifth unblocked call.
                    NombreIterations++;

                    FatiguerLeJoueur(req);

                    //Gestion de la fin du bout de code
                    if (NombreIterations >= DureeElementEnTicks(_PositionInitiale))
                    {
                        result.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }


                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return result;
        }


        /// <summary>
        /// Adds nothing to the base fast-path behaviour.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            return base.FaisTonBoulotRapidement(reqFaitTonBoulot, duree_action_avant, ref duree_de_l_action_en_ticks);

        }




        /// <summary>
        /// Returns the referee's last recorded position. If the lookup throws, for example on an
        /// index outside Arbitres, the error is logged and (0, 0) is returned.
        /// </summary>
        private Position GetPositionDestinatairePasse(ReqFaitTonBoulotJoueur req)
        {
            Position result = new Position(0, 0);
            try
            {
                ArbitreMatch expediteur = req.Parent.Arbitres[DestinatairePasseNumeroArbitre];
                result = expediteur.GetLastPosition();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return result;
            }
            return result;
        }

        public override string ToString()
        {
            return "Pass from player to referee";
        }

        /// <summary>
        /// Uses the planar distance between the ball positions derived from the referee and from
        /// the start point for the attack side. That distance is divided by the meters-per-tick
        /// speed for the pass type and distance, then rounded up. Example: 6.1 m at 0.5 m per tick
        /// gives 12.2, which becomes 13 ticks.
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            double x_arbitre = 0;
            double z_arbitre = 0;

            // Only the X and Y of the ball positions are used, despite the z names, so height is
            // ignored here.
            x_arbitre = Ballon.GetPositionBalleFromJoueur(PositionDestinatairePasse,AttaqueADroite).X;
            z_arbitre = Ballon.GetPositionBalleFromJoueur(PositionDestinatairePasse, AttaqueADroite).Y;

            double xP = Ballon.GetPositionBalleFromJoueur(_positionInitiale, AttaqueADroite).X;
            double zP = Ballon.GetPositionBalleFromJoueur(_positionInitiale, AttaqueADroite).Y;

            double Dz = z_arbitre - zP;
            double Dx = x_arbitre - xP;
            double Dx2 = (x_arbitre - xP) * (x_arbitre - xP);
            double Dz2 = (z_arbitre - zP) * (z_arbitre - zP);
            double D = System.Math.Sqrt(Dx2 + Dz2
                );
            double v = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitessePasseBalleFromType(_typePasse,D));

            double temps = D / v;

            return Convert.ToInt32(System.Math.Ceiling(temps));
        }


        /// <summary>
        /// The player is not moved, so each list holds duration + 1 copies of the start coordinate.
        /// Example: a 3-tick pass gives 4 X values and 4 Y values. A thrown exception leaves the
        /// lists partly filled.
        /// </summary>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] result = new List<double>[2];
            result[0] = new List<double>();
            result[1] = new List<double>();


            try
            {
                for (int i = 0, length = this.DureeElementEnTicks(_positionInitiale); i <= length; i++)
                {
                    result[0].Add(_positionInitiale.X);
                    result[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return result;
        }

        public override FondamentalBasket Clone()
        {
            return (PasseAArbitre)MemberwiseClone();
        }

        /// <summary>
        /// Adds a fixed amount of fatigue on every unblocked tick of the pass.
        /// </summary>
        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req)
        {
            req.JoueurConcerne.Fatigue = req.JoueurConcerne.Fatigue + 0.010555555;
        }

        /// <summary>
        /// Get the animation associated to this fondamental
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // Shows the pass animation until the tick computed on the first call, then the waiting
            // animation. Both face the referee's position.
            if ((EnCoursMaxAnimation == -1 )|| (EnCoursMaxAnimation >= match_en_cours))
                return new AnimationToDisplay(_AnimationChoisie, 1, PositionDestinatairePasse);
            else
                return new AnimationToDisplay(Representations_CONSTANTES.AttendreSansBallon, 1, PositionDestinatairePasse);
        }

        /// <summary>
        /// Maps the pass type to a throwing animation. A type outside the three cases leaves
        /// _AnimationChoisie as it was.
        /// </summary>
        private void ChoisirLAnimation(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                switch (_typePasse)
                {
                    case (byte)GeneralEnumPasseTypePasse.PASSE_LOBEE:
                        _AnimationChoisie = Representations_CONSTANTES.PasseLobee;
                        break;
                    case (byte)GeneralEnumPasseTypePasse.PASSE_DIRECTE:
                        _AnimationChoisie = Representations_CONSTANTES.PasseDirecte;
                        break;
                    case (byte)GeneralEnumPasseTypePasse.PASSE_A_TERRE:
                        _AnimationChoisie = Representations_CONSTANTES.PasseATerre;
                        break;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

    }



    /// <summary>
    /// Player receives a ball thrown by the referee given by NumberoExpediteurPasse. Positions are
    /// captured while NombreIterations is 0. At 1, the referee's current animation is read and the
    /// ball trajectory and refined duration are computed. Later ticks move the ball along that
    /// trajectory until the duration is exceeded.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("ReceptionPasseArbitre", Namespace = "LibMETIER.Systemes.ElementsSystemes.Attaque", IsNullable = false)]
    public class ReceptionPasseArbitre : FondamentalOffensif
    {
        /// <summary>
        /// Indicates whether the basket must have the ball or not.
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get { return true; }
        }

        public override int ValeurInteger
        {
            get { return 161; }
        }

        /// <summary>
        /// Animation chosen by the action attached to the referee's last state, read at iteration
        /// 1. While it is null, no trajectory is built and the ball counts as visible.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]        private AnimationDetails _animationDuPasseur;

        /// <summary>
        /// Index into req.Parent.Arbitres that designates the throwing referee.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ep453")]
        public byte NumberoExpediteurPasse { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("typePasse")]        private byte _typePasse;        public byte TypePasse
        {
            get { return _typePasse; }
            set { _typePasse = value; }
        }
        /// <summary>
        /// This class only initialises it to -1. While it stays at 0 or below, or the tick has not
        /// reached it, GetAnimationAssociee shows the waiting animation.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int EnCoursDebutReceptionpasse;

        /// <summary>
        /// Ball position at release, derived from the referee's animation, the positions of both
        /// people and the referee's scale.
        /// </summary>
        private Position _positionBalleInitiale { get; set; }

        /// <summary>
        /// Ball position at catch, derived from the reception animation and the receiver's scale.
        /// </summary>
        private Position _positionBalleFinale { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("pdp4536")]
        public Position PositionExpediteurPasse { get; set; }

        /// <summary>
        /// Receiver position captured while NombreIterations is 0. The receiver does not move
        /// during the action.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("pfd7852")]
        public Position _PositionFinaleDestinataire { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private List<TrajectoireInformationBalle> _PositionsBalle { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool AttaqueADroite { get; set; }


        #region Proprietes 

        [System.Xml.Serialization.XmlElementAttribute("gnhjkl0")]
        public string GuidPasse { get; set; }

        #endregion Proprietes



        /// <summary>
        /// The first estimate is the straight-line flight time plus 2 ticks. It is replaced at
        /// iteration 1 by CalculDureeDeLaPasse when the referee animation is known.
        /// </summary>
        private int duree_de_la_passe = 0;
        /// <summary>
        /// Set in GetPositionExpediteurPasse from the referee's CoefficientScale times a fixed
        /// factor.
        /// </summary>
        private float scaleExpediteur = 1f;
        private float scaleDestinataire = 1f;
        /// <summary>
        /// ForcerCommentaire is set here and cleared by GetCommentaire.
        /// </summary>
        public ReceptionPasseArbitre() {
            EnCoursDebutReceptionpasse = -1;

            ForcerCommentaire = true;
        }
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            RepFaitTonBoulotJoueur result = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
           
            try
            {
                // While a previous action blocks progress, NombreIterations stays 0, so this setup
                // is repeated on every call. NbTicksAuDebutDeLAction and the positions therefore
                // reflect the last blocked call.
                if(NombreIterations == 0)
                {
                    NbTicksAuDebutDeLAction = req.Parent.BallonDuMatch.GetEnCours();
                    // AttaqueADroite, _PositionFinaleDestinataire and PositionExpediteurPasse must
                    // all be set before DureeElementEnTicks, which reads these fields and ignores
                    // its argument.
                    AttaqueADroite = req.Parent.Score.IsDroite;
                    _PositionFinaleDestinataire = req.JoueurConcerne.GetLastPosition();
                    scaleDestinataire = req.JoueurConcerne.CoefficientScale;
                    PositionExpediteurPasse = GetPositionExpediteurPasse(req);
                    ChoisirLAnimation(req);

                    // Example: a flight time of 8 ticks gives duree_de_la_passe = 10.
                    duree_de_la_passe = DureeElementEnTicks(req.Parent.BallonDuMatch.GetLastPosition()) + 2;

                }
                else if (NombreIterations == 1)
                {
                    // An exception raised while reading the referee's state is handled by the
                    // catch below, which ends this call before any position is appended.
                    RecupererLAnimationDuPasseur(req);
                    if(_animationDuPasseur != null)
                    {
                        // Both end points come from the two animations, each one oriented from its
                        // own person toward the other.
                        this._positionBalleInitiale = Arbitres_CONSTANTES.GetPositionBalleFromTypePasse(_animationDuPasseur, this.PositionExpediteurPasse, this._PositionFinaleDestinataire, this.scaleExpediteur);
                        this._positionBalleFinale = Representations_CONSTANTES.GetPositionBalleFromTypePasse(this._AnimationChoisie, this._PositionFinaleDestinataire, this.PositionExpediteurPasse, this.scaleDestinataire);
                        
                        this._PositionsBalle = ReceptionPasse.PositionsBalleEstimees(req.Parent, this, this._positionBalleInitiale, this._positionBalleFinale, this._PositionFinaleDestinataire, this._AnimationChoisie, this._animationDuPasseur, this._typePasse, req.Parent.Arbitres[this.NumberoExpediteurPasse], req.JoueurConcerne);
                    }
                    // When _animationDuPasseur is null the ball positions are not computed, so
                    // the first estimate is kept.
                    if (_animationDuPasseur != null)
                        this.duree_de_la_passe = ReceptionPasse.CalculDureeDeLaPasse(this._positionBalleInitiale, this._positionBalleFinale, this._animationDuPasseur, this._AnimationChoisie, this._typePasse);
                }

                // Blocked branch: the player repeats its last state, and the ball follows the
                // trajectory only when it already exists and the index is inside it.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());

                    // _PositionsBalle is only built on tick 1 when the referee animation exists.
                    // Until then, or on tick 0, the ball keeps its last state.
                    if(_PositionsBalle != null && NombreIterations > 0 && NombreIterations < _PositionsBalle.Count)
                    {
                        // The trajectory entry provides the coordinates, the gameplay visibility
                        // and the 3D representation of the ball for this tick.
                        req.Parent.BallonDuMatch.AjouterPosition(new Position(this._PositionsBalle[NombreIterations-1].X, this._PositionsBalle[NombreIterations-1].Y, this._PositionsBalle[NombreIterations-1].Z), 0.7, (byte)1, _PositionsBalle[NombreIterations - 1].IsBallGameplayVisible, _PositionsBalle[NombreIterations - 1].Representation3DObject);
                    }
                    else
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(req.Parent.BallonDuMatch.GetLastEtat());
                    }
                }
                else //si pas d'action précédente
                {
                    // Keeps the receiver on the spot, facing the referee.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), this.PositionExpediteurPasse, this);

                    // On the first unblocked call, NombreIterations is 0 and the trajectory has
                    // not been built yet, so the ball repeats its last state. The trajectory
                    // starts at index 0 on the next call.
                    if (NombreIterations - 1 < duree_de_la_passe && _PositionsBalle != null)
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(new Position(this._PositionsBalle[NombreIterations - 1].X, this._PositionsBalle[NombreIterations - 1].Y, this._PositionsBalle[NombreIterations - 1].Z), 0.7, (byte)1, _PositionsBalle[NombreIterations - 1].IsBallGameplayVisible, _PositionsBalle[NombreIterations - 1].Representation3DObject);
                    }
                    else
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(req.Parent.BallonDuMatch.GetLastEtat());
                    }

                    // The catch sound is placed on the last recorded ball tick, on the same call
                    // that completes the action.
                    if(NombreIterations == duree_de_la_passe)
                    {
                        req.Parent.AjouterUnBruitage(req.Parent.BallonDuMatch.GetEnCours() - 1, LibMETIER.Matchs.Joue.Bruitage.TypeDeBruitage.RECEPTION_PASSE, null);
                    }

                    NombreIterations++;
                    // Example: with duree_de_la_passe 10, the calls run with NombreIterations 0 to
                    // 10. The eleventh call plays the sound, brings the counter to 11 and sets
                    // IsAtteint.
                    if (NombreIterations > duree_de_la_passe)
                    {
                        result.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return result;
        }

        /// <summary>
        /// The field is cleared first so that a failing lookup leaves null rather than an animation
        /// from an earlier call.
        /// </summary>
        private void RecupererLAnimationDuPasseur(ReqFaitTonBoulotJoueur req)
        {
            this._animationDuPasseur = null;
            this._animationDuPasseur = req.Parent.Arbitres[this.NumberoExpediteurPasse].GetLastEtat().ActionAssociee._AnimationChoisie;
        }

        /// <summary>
        /// cpt counts ticks since NbTicksAuDebutDeLAction. The ball is visible during the referee's
        /// Item2 phase and again during the last Item3 ticks of the pass. Example: duree 12 and an
        /// Item3 of 3 ticks give visibility once cpt - 1 exceeds 9.
        /// </summary>
        public override bool EstCeQueLaBalleEstVisibleDansLAnim(int match_en_cours)
        {
            int cpt = match_en_cours - NbTicksAuDebutDeLAction;

            return (_animationDuPasseur == null) || (
                    cpt - 1 < Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_animationDuPasseur.Item2) ||
                    duree_de_la_passe - Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item3) < cpt - 1);
        }

        /// <summary>
        /// Besides returning the referee's last position, this also sets scaleExpediteur. If it
        /// throws, (0, 0) is returned and the scale may keep its previous value.
        /// </summary>
        private Position GetPositionExpediteurPasse(ReqFaitTonBoulotJoueur req)
        {
            Position result = new Position(0, 0);
            try
            {
                scaleExpediteur = req.Parent.Arbitres[NumberoExpediteurPasse].CoefficientScale * 0.9154886f;
                ArbitreMatch expediteur = req.Parent.Arbitres[NumberoExpediteurPasse];
                result = expediteur.GetLastPosition();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return result;
            }
            return result;
        }

        public override string ToString()
        {
            return "Receive the ball from a referee";
        }

        /// <summary>
        /// Three-dimensional distance between the ball positions at the receiver and at the
        /// referee, divided by the speed for the pass type and rounded up. The argument is not
        /// read.
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            Position posB = Ballon.GetPositionBalleFromJoueur(_PositionFinaleDestinataire,AttaqueADroite);
            Position posE = Ballon.GetPositionBalleFromJoueur(PositionExpediteurPasse, AttaqueADroite);
            double Dx2 = (posB.X - posE.X) * (posB.X - posE.X);
            double Dy2 = (posB.Y - posE.Y) * (posB.Y - posE.Y);
            double Dz2 = (posB.Z - posE.Z) * (posB.Z - posE.Z);
            double D = System.Math.Sqrt(Dx2 + Dy2 + Dz2
                );
            double v = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitessePasseBalleFromType(_typePasse, D));
            double temps = D / v;
            return Convert.ToInt32(System.Math.Ceiling(temps));
        }


        /// <summary>
        /// Returns duration + 1 copies of the given position for each axis. The duration does not
        /// depend on the argument passed here.
        /// </summary>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] result = new List<double>[2];
            result[0] = new List<double>();
            result[1] = new List<double>();

            try
            {
                for (int i = 0, length = this.DureeElementEnTicks(this.PositionExpediteurPasse); i <= length; i++)
                {
                    result[0].Add(_positionInitiale.X);
                    result[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return result;
        }

        public override FondamentalBasket Clone()
        {
            return (ReceptionPasseArbitre)MemberwiseClone();
        }

        /// <summary>
        /// Clears ForcerCommentaire and returns an empty string, so a forced comment request
        /// produces no text.
        /// </summary>
        public override string GetCommentaire(ReqCommentaire req)
        {
            ForcerCommentaire = false;
            return "";
        }

        /// <summary>
        /// The reception animation is shown only once EnCoursDebutReceptionpasse is positive and
        /// reached. Both animations face the referee.
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            if (EnCoursDebutReceptionpasse > 0 && match_en_cours >= EnCoursDebutReceptionpasse)
                return new AnimationToDisplay(_AnimationChoisie, 1, PositionExpediteurPasse);
            else
                return new AnimationToDisplay(Representations_CONSTANTES.AttendreSansBallon, 1, PositionExpediteurPasse);
        }

        /// <summary>
        /// Maps the pass type to a reception animation. A type outside the three cases leaves
        /// _AnimationChoisie unchanged.
        /// </summary>
        private void ChoisirLAnimation(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                switch (_typePasse)
                {
                    case (byte)GeneralEnumPasseTypePasse.PASSE_LOBEE:
                        _AnimationChoisie = Representations_CONSTANTES.ReceptionPasseLobee;
                        break;
                    case (byte)GeneralEnumPasseTypePasse.PASSE_DIRECTE:
                        _AnimationChoisie = Representations_CONSTANTES.ReceptionPasseDirecte;
                        break;
                    case (byte)GeneralEnumPasseTypePasse.PASSE_A_TERRE:
                        _AnimationChoisie = Representations_CONSTANTES.ReceptionPasseATerre;
                        break;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

    }

    /// <summary>
    /// Free-throw shot. The animation and the target point are fixed once in the constructor, and
    /// only the display is overridden.
    /// </summary>
    public class TirLancerFranc : FondamentalOffensif
    {
        /// <summary>
        /// Indicates whether the basket must have the ball or not.
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get { return true; }
        }
        
        public Position PointRegarde { get; set; }

        public TirLancerFranc(JoueurMatchJoue joueurQuiTire, MatchJoue parent, bool droite)
        {
            ChoisirLAnimation(joueurQuiTire);

            // Target point the shooter faces, chosen by the parent match from the attack side.
            PointRegarde = parent.GetPositionCible(droite);

        }

        /// <summary>
        /// Returns the animation chosen at construction, at scale 1, facing PointRegarde.
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            AnimationDetails animationDetails = null;
            float scale = 1;
            try
            {
                
                animationDetails = _AnimationChoisie;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return new AnimationToDisplay(animationDetails, scale, PointRegarde);
        }

        private void ChoisirLAnimation(JoueurMatchJoue joueurQuiTire)
        {
            try
            {
                // Only a Main_droite value of exactly 100 selects the right-handed shot. Any other
                // value selects the left-handed one. If the player data cannot be read, the error
                // is logged and the animation stays unset.
                bool droitier = joueurQuiTire.ObjetJoueur.Aptitudes.Main_droite == 100;
                if(droitier)
                _AnimationChoisie = Representations_CONSTANTES.TirLancerFranc_R;
                else _AnimationChoisie = Representations_CONSTANTES.TirLancerFranc_L;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
           
        }

    }


    /// <summary>
    /// Player stays lying on the ground until DureeAttenteEnMs has elapsed, counted in
    /// INTERVAL_TICK steps on unblocked ticks.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("ASB7S45666", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class WaitLaying : FondamentalOffensif
    {
        /// <summary>
        /// Elapsed wait in milliseconds. A clone copies its current value, so a clone made mid-wait
        /// keeps that progress.
        /// </summary>
        public double AttenteEffectueeEnMs = 0;

        /// <summary>
        /// Indicates whether the basket must have the ball or not.
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get { return false; }
        }

        public override int ValeurInteger
        {
            get { return 71; }
        }



        #region Proprietes

        #region DureeAttenteEnMs

        private int _dureeAttenteEnMs;

        /// <summary>
        /// Get or set the duration of the waiting
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("dams754")]
        public int DureeAttenteEnMs
        {
            get { return _dureeAttenteEnMs; }
            set { _dureeAttenteEnMs = value; }
        }
        #endregion DureeAttenteEnMs

        #endregion Proprietes

        /// <summary>
        /// Constructor of the action
        /// </summary>
        public WaitLaying()
        {
        }



        /// <summary>
        /// Writes a Unity warning on every call. Example: if INTERVAL_TICK were 100, a
        /// DureeAttenteEnMs of 1050 completes on the eleventh unblocked call, when 1100 ≥ 1050. A
        /// duration of 0 or less completes on the first unblocked call.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            RepFaitTonBoulotJoueur result = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            try
            {
                UnityEngine.Debug.LogWarning("Faistonboutlo laying");

                //s'il y a une action précédente
                if (req.Parent.ActionPrecedente != null)
                {
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else //s'il n'y a pas d'action précédente
                {
                    NombreIterations++;
                    // The last state is repeated, so the lying position and facing stay unchanged.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                    AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    FatiguerLeJoueur(req);

                    //Gestion de la fin du bout de code
                    if (AttenteEffectueeEnMs >= DureeAttenteEnMs)
                    {
                        result.IsAtteint = true;

                        UnityEngine.Debug.LogWarning("done laying");
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return result;
        }

        /// <summary>
        /// Calls the normal base FaisTonBoulot, then completes at once when nothing precedes. No
        /// positions are appended on this path.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            RepFaitTonBoulotJoueur result = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            try
            {                
                //s'il y a une action précédente
                if (req.Parent.ActionPrecedente != null)
                {
                    //Rien à faire
                }
                else //s'il n'y a pas d'action précédente
                {
                    FatiguerLeJoueur(req, duree_de_l_action_en_ticks);

                    result.IsAtteint = true;
                    AppliquerLesEvenementsDeFinDeBoulot(req);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return result;
        }

        public override string ToString()
        {
            return "Waiting laying on the ground";
        }

        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] result = new List<double>[2];
            result[0] = new List<double>();
            result[1] = new List<double>();


            try
            {
                // The player does not move, so each list holds duration + 1 copies of the given
                // coordinate.
                for (int i = 0, length = this.DureeElementEnTicks(_positionInitiale); i <= length; i++)
                {
                    result[0].Add(_positionInitiale.X);
                    result[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return result;
        }

        /// <summary>
        /// Rounds up so the tick count covers the whole wait. Example: 1050 ms with 100 ms ticks
        /// gives 10.5, which becomes 11. This matches the completion in FaisTonBoulot.
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            return Convert.ToInt32(System.Math.Ceiling((double)DureeAttenteEnMs / Systemes_CONSTANTES.INTERVAL_TICK));
        }



        public override FondamentalBasket Clone()
        {
            return (WaitLaying)MemberwiseClone();
        }

        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req, int duree = 0)
        {
        }

        /// <summary>
        /// Get the animation associated to this fondamental
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // Lying animation facing the recorded state's PositionQueJeRegarde. If reading the
            // state fails, the error is logged and the animation may be null or face a default
            // Position.
            Position positionRegardee = new Position();
            AnimationDetails result = null;
            float result_scale = 1;
            try
            {
                EtatHumain etat = humain.GetEtatFromTicks(match_en_cours);
                bool droite = matchParent.Score.IsDroite;

                result = Representations_CONSTANTES.Laying;

                positionRegardee = etat.PositionQueJeRegarde;

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return new AnimationToDisplay(result, result_scale, positionRegardee);
        }
    }
}
