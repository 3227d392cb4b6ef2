/*
 * Runs the referee receiving a pass from a player, with one call of FaisTonBoulot per match tick.
 * The first call records the start tick, the attack side, both positions and scales, picks the
 * referee animation from the pass type and estimates the duration. The second call finds the
 * passer's animation, computes the ball trajectory and replaces the estimate with the computed
 * duration. Later calls move the ball along that trajectory while the referee holds still, play
 * the reception sound on the last tick and finish once the counter passes the duration.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibMETIER.Matchs;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs.Joue;
using LibCONSTANTES.Systemes;
using LibCONSTANTES.Matchs;
using LibTRANSVERSE.Helper;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    /// <summary>
    /// Evenement qui gére la réception d'une passe d'un joueur vers l'arbitre
    /// </summary>
    [XmlRoot("ReceptionPasseJoueur", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class ReceptionPasseJoueur : FondamentalArbitre
    {
        /// <summary>
        /// Tick at which the reception animation may start; GetAnimationAssociee shows the waiting
        /// animation while this stays at -1 or while the current tick is still below it.
        /// </summary>
        [XmlIgnore]
        public int EnCoursDebutReceptionpasse = -1;

        /// <summary>
        /// Length of the pass in ticks: first an estimate from distance plus two, then replaced at
        /// the second iteration when the passer's animation is found.
        /// </summary>
        private int duree_de_la_passe = 0;
        /// <summary>
        /// Scale of the passing player, captured by GetPositionExpediteurPasse; it stays 1 when no
        /// passer is found.
        /// </summary>
        private float scaleExpediteur = 1;
        /// <summary>
        /// Scale of the receiving referee, derived at the first iteration from its CoefficientScale
        /// times a fixed factor.
        /// </summary>
        private float scaleDestinataire = 1;

        #region accesseur

        public override bool DoitPossederLaBalle => true;
        public override int ValeurInteger => 163;
        [XmlElement("ep453")]
        public int ExpediteurPasse { get; set; }
        /// <summary>
        /// Ball positions at the start and end of the pass, derived at the second iteration from
        /// the passer's and the referee's animations.
        /// </summary>
        private Position _positionBalleInitiale { get; set; }
        private Position _positionBalleFinale { get; set; }
        [XmlElement("pdp4536")]
        public Position PositionExpediteurPasse { get; set; }
        [XmlElement("pfd7852")]
        public Position _PositionFinaleDestinataire { get; set; }
        [XmlIgnore]
        private List<TrajectoireInformationBalle> _PositionsBalle { get; set; }
        [XmlIgnore]
        private bool AttaqueADroite { get; set; }
        [XmlElement("gnhjkl0")]
        public string GuidPasse { get; set; }
        [XmlElement("typePasse")]
        private byte _typePasse;
        public byte TypePasse
        {
            get { return _typePasse; }
            set { _typePasse = value; }
        }

        [XmlIgnore]
        private AnimationDetails _animationDuPasseur;
        #endregion
        #region constructeur
        /// <summary>
        /// Starts with no reception tick, marks the action as not deletable and forces one
        /// commentary request, which GetCommentaire clears.
        /// </summary>
        public ReceptionPasseJoueur()
        {
            EnCoursDebutReceptionpasse = -1;
            CanBeDeleted = false;
            ForcerCommentaire = true;
        }
        #endregion
        #region public
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotArbitre req = (ReqFaitTonBoulotArbitre)requete;
            // The base call supplies the response; IsAtteint is set to true only when the pass is
            // over.
            RepFaitTonBoulotArbitre rep = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);

            try
            {
                // Setup runs only on the very first call, because NombreIterations is incremented
                // only at the end of the normal branch.
                if (NombreIterations == 0)
                {
                    // Start tick that EstCeQueLaBalleEstVisibleDansLAnim subtracts from the
                    // current tick to get the elapsed time.
                    NbTicksAuDebutDeLAction = req.Parent.BallonDuMatch.GetEnCours();
                    AttaqueADroite = req.Parent.Score.IsDroite;
                    // The referee is the receiver, so its current position is where the ball ends
                    // up.
                    _PositionFinaleDestinataire = req.ArbitreConcerne.GetLastPosition();
                    PositionExpediteurPasse = GetPositionExpediteurPasse(req);
                    scaleDestinataire = req.ArbitreConcerne.CoefficientScale * 0.9154886f;

                    // The referee animation must be chosen here because the second iteration
                    // passes _AnimationChoisie into the ball position and duration calculations.
                    ChoisirLAnimation(req);

                    duree_de_la_passe = DureeElementEnTicks(req.Parent.BallonDuMatch.GetLastPosition()) + 2;
                }
                else if (NombreIterations == 1)
                {
                    #region debut
                    // The passer is found through its last state's action, so this lookup runs on
                    // the second call, not at setup.
                    RecupererLAnimationDuPasseur(req);

                    if (_animationDuPasseur != null)
                    {
                        HumainMatch humainExpediteur = null;
                        // Stops at the first player whose last action is PasseAArbitre; if none
                        // matches, null is passed on to the trajectory estimate.
                        for (int i = 0; i < req.JoueursSurLeTerrain.Count && humainExpediteur == null; i++)
                        { if (req.JoueursSurLeTerrain[i].GetLastEtat().ActionAssociee is PasseAArbitre) humainExpediteur = req.JoueursSurLeTerrain[i]; }

                        // Start point from the passer's animation at the passer's position,
                        // oriented toward the referee and scaled by the passer's scale; the end
                        // point mirrors this from the referee's side.
                        _positionBalleInitiale = Representations_CONSTANTES.GetPositionBalleFromTypePasse(_animationDuPasseur, PositionExpediteurPasse, _PositionFinaleDestinataire, scaleExpediteur);
                        _positionBalleFinale = Arbitres_CONSTANTES.GetPositionBalleFromTypePasse(_AnimationChoisie, _PositionFinaleDestinataire, PositionExpediteurPasse, scaleDestinataire);

                        _PositionsBalle = ReceptionPasse.PositionsBalleEstimees(
                            req.Parent,
                            this,
                            _positionBalleInitiale,
                            _positionBalleFinale,
                            _PositionFinaleDestinataire,
                            _AnimationChoisie,
                            _animationDuPasseur,
                            _typePasse,
                            humainExpediteur,
                            req.ArbitreConcerne);
                    }

                    // Every later tick is compared against this value, so it must be set before
                    // the position branches below run. Without a passer animation the ball
                    // positions are not computed, so the first estimate is kept.
                    if (_animationDuPasseur != null)
                        duree_de_la_passe = ReceptionPasse.CalculDureeDeLaPasse(
                            _positionBalleInitiale,
                            _positionBalleFinale,
                            _animationDuPasseur,
                            _AnimationChoisie,
                            _typePasse);

                    #endregion
                }

                // While a previous action is still running, the referee state is repeated and the
                // counter does not advance, so the pass waits without progressing.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());

                    if (_PositionsBalle != null && NombreIterations < _PositionsBalle.Count)
                        req.Parent.BallonDuMatch.AjouterPosition(
                            new Position(_PositionsBalle[NombreIterations - 1].X, _PositionsBalle[NombreIterations - 1].Y, _PositionsBalle[NombreIterations - 1].Z),
                            0.7,
                            (byte)1,
                            _PositionsBalle[NombreIterations - 1].IsBallGameplayVisible,
                            _PositionsBalle[NombreIterations - 1].Representation3DObject);
                    else
                        req.Parent.BallonDuMatch.AjouterPosition(req.Parent.BallonDuMatch.GetLastEtat());
                }
                else
                {
                    // The referee keeps its position and facing but is tagged with this action so
                    // the display can pick its animation.
                    var etat_joueur = req.ArbitreConcerne.GetLastEtat();
                    req.ArbitreConcerne.AjouterPosition(etat_joueur.PositionOuJeSuis, etat_joueur.PositionQueJeRegarde, this);
                    // Each tick within the duration takes the matching trajectory point; past the
                    // duration, or without a trajectory, the ball repeats its last state.
                    if (NombreIterations - 1 < duree_de_la_passe && _PositionsBalle != null)
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(
                            new Position(_PositionsBalle[NombreIterations - 1].X, _PositionsBalle[NombreIterations - 1].Y, _PositionsBalle[NombreIterations - 1].Z),
                            0.7,
                            (byte)1,
                            _PositionsBalle[NombreIterations - 1].IsBallGameplayVisible,
                            _PositionsBalle[NombreIterations - 1].Representation3DObject);
                    }
                    else
                        req.Parent.BallonDuMatch.AjouterPosition(req.Parent.BallonDuMatch.GetLastEtat());

                    // The sound is logged on the previous tick because the ball position for this
                    // tick has just been added.
                    if (NombreIterations == duree_de_la_passe)
                        req.Parent.AjouterUnBruitage(req.Parent.BallonDuMatch.GetEnCours() - 1, LibMETIER.Matchs.Joue.Bruitage.TypeDeBruitage.RECEPTION_PASSE, null);

                    // Increment before the test, so a duration of 10 ends on the call where the
                    // counter moves from 10 to 11, the same call that played the sound.
                    NombreIterations++;
                    if (NombreIterations > duree_de_la_passe)
                    {
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged; the response goes back unfinished, so the action is
                // tried again on the next tick.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return rep;
        }
        /// <summary>
        ///  recuperer l'animation du joueur qui effectue la passe vers l'arbitre
        /// </summary>
        /// <param name="req"></param>
        private void RecupererLAnimationDuPasseur(ReqFaitTonBoulotArbitre req)
        {
            // Reset first so a passer found on an earlier call is not kept when no player is
            // passing any more.
            _animationDuPasseur = null;

            for (int i = 0; i < req.JoueursSurLeTerrain.Count && _animationDuPasseur == null; i++)
            { if (req.JoueursSurLeTerrain[i].GetLastEtat().ActionAssociee is PasseAArbitre) _animationDuPasseur = req.JoueursSurLeTerrain[i].GetLastEtat().ActionAssociee._AnimationChoisie; }
        }
        public override bool EstCeQueLaBalleEstVisibleDansLAnim(int match_en_cours)
        {
            // Ticks since the action started; visible when there is no passer animation, during
            // the passer's throw, or in the receiving window at the end. For example, with a
            // duration of 20 and a receiving window of 5 ticks, the ball shows again once the
            // elapsed count minus one is above 15.
            int tick_elapsed = (match_en_cours - NbTicksAuDebutDeLAction);
            return (_animationDuPasseur == null || tick_elapsed - 1 < Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_animationDuPasseur.Item2) || duree_de_la_passe - Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item3) < tick_elapsed - 1);
        }

        /// <summary>
        /// recuperer la position du joueur ayant commencer la passe
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private Position GetPositionExpediteurPasse(ReqFaitTonBoulotArbitre req)
        {
            // Defaults to (0, 0) when no player has a PasseAArbitre objective; if several have
            // one, the last in the list wins, along with its scale.
            Position p = new Position(0, 0);
            for (int i = 0; i < req.JoueursSurLeTerrain.Count; i++)
            {
                if (req.JoueursSurLeTerrain[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is PasseAArbitre)
                {
                    scaleExpediteur = req.JoueursSurLeTerrain[i].CoefficientScale;
                    p = req.JoueursSurLeTerrain[i].GetLastPosition();
                }
            }
            return p;
        }
        public override string ToString()
        {
            return "Referee receives pass from a player";
        }
        #endregion
        #region interface
        /// <summary>
        /// The parameter is not read; the duration comes from the stored passer and referee
        /// positions. Both are turned into ball positions for the attack side, and their distance
        /// is divided by the metres per tick for this pass type, then rounded up. For example, 6.1
        /// at 0.5 per tick gives 12.2, which becomes 13 ticks.
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            Position destinataire = Ballon.GetPositionBalleFromJoueur(_PositionFinaleDestinataire, AttaqueADroite);
            double PointX1 = destinataire.X;
            double PointY1 = destinataire.Y;
            double PointZ1 = destinataire.Y;
            Position expediteur = Ballon.GetPositionBalleFromJoueur(PositionExpediteurPasse, AttaqueADroite);
            double PointX2 = expediteur.X;
            double PointY2 = expediteur.Y;
            double PointZ2 = expediteur.Y;
            var distance_X = (PointX1 - PointX2) * (PointX1 - PointX2);
            var distance_Y = (PointY1 - PointY2) * (PointY1 - PointY2);
            var distance_Z = (PointZ1 - PointZ2) * (PointZ1 - PointZ2); // differecne d'etage
            var distance = Math.Sqrt(distance_X + distance_Y + distance_Z);

            double metresParTicks = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitessePasseBalleFromType(_typePasse, distance));
            double distanceEnTicks = distance / metresParTicks;
            return Convert.ToInt32(Math.Ceiling(distanceEnTicks));
        }


        /// <summary>
        /// The referee does not move, so the estimate is the given position repeated duration + 1
        /// times in both the X and Y lists.
        /// </summary>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] posEstimees = new List<double>[2];
            posEstimees[0] = new List<double>();
            posEstimees[1] = new List<double>();
            try
            {
                int duree = DureeElementEnTicks(PositionExpediteurPasse);
                for (int i = 0; i <= duree; i++)
                {
                    posEstimees[0].Add(_positionInitiale.X);
                    posEstimees[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return posEstimees;

        }
        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares the positions, the trajectory list and
        /// the animations with the original.
        /// </summary>
        public override FondamentalBasket Clone()
        {
            return (ReceptionPasseJoueur)MemberwiseClone();
        }
        #endregion
        #region methode d'interface IElementAction

        /// <summary>
        /// Clears the flag set in the constructor, so the forced commentary is asked for once; the
        /// text returned is always empty.
        /// </summary>
        public override string GetCommentaire(ReqCommentaire req)
        {
            ForcerCommentaire = false;
            return string.Empty;
        }

        /// <summary>
        /// Both animations are anchored at the passer's position, which fixes the referee's facing
        /// toward the passer.
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            if (EnCoursDebutReceptionpasse > 0 && match_en_cours >= EnCoursDebutReceptionpasse)
                return new AnimationToDisplay(_AnimationChoisie, 1, PositionExpediteurPasse);
            else
                return new AnimationToDisplay(Representations_CONSTANTES.AttendreSansBallon, 1, PositionExpediteurPasse);
        }

        /// <summary>
        /// Pass type 0 is direct, 1 is lobbed and 2 is along the ground; any other value leaves the
        /// previous animation in place.
        /// </summary>
        private void ChoisirLAnimation(ReqFaitTonBoulotArbitre req)
        {
            try
            {
                switch (_typePasse)
                {
                    case 1:
                        _AnimationChoisie = Arbitres_CONSTANTES.ReceptionPasseLobee;
                        break;
                    case 0:
                        _AnimationChoisie = Arbitres_CONSTANTES.ReceptionPasseDirecte;
                        break;
                    case 2:
                        _AnimationChoisie = Arbitres_CONSTANTES.ReceptionPasseATerre;
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion
    }
}
