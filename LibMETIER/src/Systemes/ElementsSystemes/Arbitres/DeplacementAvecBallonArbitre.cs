/*
 * Moves a referee who carries the ball toward PositionAAtteindre at one of the speed levels in
 * VitesseDeDeplacement. On each live FaisTonBoulot call,
 * Position_Utils.GetPositionDeplacementArbitre computes the next step. That step is recorded with
 * an orientation taken from the referee's pathfinder when it has a multi-point path, and the ball
 * is placed on the referee. The element ends once the step lands within the 0.2 tolerance of the
 * target. DureeElementEnTicks estimates the tick count as straight-line distance over the per-tick
 * norm, PositionsEstimees walks that many equal steps along the line, and GetAnimationAssociee
 * maps the speed level to an animation and playback rate.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    /// <summary>
    /// Permet d'indiquer a un arbitre quelle trajectoire il doit faire pour aller a une position precise
    /// </summary>
    [XmlRoot("REFDEPBALL7456667842", Namespace= "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class DeplacementAvecBallonArbitre : FondamentalArbitre
    {
        #region Propietes à implementer par les dérivés
        /// <summary>
        /// Marks this element as containing a displacement, unlike the waiting elements.
        /// </summary>
        public override bool EstCeQuIlYaUnDeplacementDansLAction { get { return true; }}
        public override bool DoitPossederLaBalle { get { return true; } }
        public override int ValeurInteger {get { return 153; }}
        #endregion
        
        #region Proprietes supplementaires
        /// <summary>
        /// Vitesse à laquelle un arbitre doit se déplacer pur atteindre la position cible (0,1,2,3 ou 4)
        /// </summary>
        [XmlElement("vd7583")] public byte VitesseDeDeplacement { get; set; }
        /// <summary>
        /// Position que l'arbitre doit occuper 
        /// </summary>
        [XmlElement("paa7836")] public Position PositionAAtteindre { get; set; }

        /// <summary>
        /// Passed unchanged to GetPositionDeplacementArbitre on every live tick; this class does
        /// not read it otherwise.
        /// </summary>
        [XmlElement("deh4567")] public bool PuisJeAllerDansLeTerrain { get; set; }
        #endregion

        #region Constructeurs
        /// <summary>
        /// Only the field-access flag is set here. The target and speed level must be assigned
        /// afterward, since the live path and both estimates read them.
        /// </summary>
        public DeplacementAvecBallonArbitre(bool puisJeAllerDansLeTerrain)
        {
            this.PuisJeAllerDansLeTerrain = puisJeAllerDansLeTerrain;
        }
        #endregion
        
        #region Private & protected methods

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotArbitre rqb = (ReqFaitTonBoulotArbitre) requete;
            RepFaitTonBoulotArbitre faitTonBoulot = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(rqb);
            try
            {
                // Replaying a previous action repeats the referee's last state and re-places the
                // ball on it, without moving or counting an iteration.
                if (rqb.Parent.ActionPrecedente != null)
                {//On conserve les etats
                    rqb.ArbitreConcerne.AjouterPosition(rqb.ArbitreConcerne.GetLastEtat());
                    rqb.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(rqb.ArbitreConcerne.GetLastPosition(), rqb.Parent.Score.IsDroite), 0.7, 8, false, rqb.ArbitreConcerne.Representation3D);
                }
                else
                {//on veut la position réelle en fonction de la géométrie
                    // The speed level is converted by GetVitesseMs into the norm given to the step
                    // computation; the estimates use GetNormeDeplacement instead.
                    double normeMs = Systemes_CONSTANTES.GetVitesseMs(this.VitesseDeDeplacement);
                    Position _positionReelleDuJoueurEnFonctionDeLaGeomManuelle = Position_Utils.GetPositionDeplacementArbitre(rqb,this.PositionAAtteindre,normeMs,this.PuisJeAllerDansLeTerrain);
                    // definition de la position du joueur pour l'orientation en direction du joueur suivant la position donnee par le Pathfinder (plus viable pour l'orientation)
                    // cas ou le pathfinder dessert un chemin dont  le nb de pas est supérieur à 1, position du goal sinon
                    Position positionCiblePathFinder= null;
                    // Count > 1 guarantees that index Count - 2 exists; that point is then
                    // converted to the centre of its cell.
                    if (rqb.ArbitreConcerne.PathFinderObjet != null && rqb.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 1)
                        positionCiblePathFinder = Position_Utils.RetournerLeCentreDUneCase(rqb.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre[rqb.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].X,
                            rqb.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre[rqb.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].Y); 
                    else positionCiblePathFinder = new Position(this.PositionAAtteindre);
                    
                    // The referee is recorded at the computed step, facing the pathfinder point or
                    // the target.
                    rqb.ArbitreConcerne.AjouterPosition(_positionReelleDuJoueurEnFonctionDeLaGeomManuelle,positionCiblePathFinder,this);
                    // The ball is placed from that same step, so ball and referee move together on
                    // each tick.
                    rqb.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(_positionReelleDuJoueurEnFonctionDeLaGeomManuelle, rqb.Parent.Score.IsDroite), 0.7, 8, false, rqb.ArbitreConcerne.Representation3D);
                    
                    NombreIterations++;
                    // Completion compares the target with the new step, so the tick that reaches
                    // it is recorded before IsAtteint is set.
                    if (Position_Utils.IsPositionAcceptable(this.PositionAAtteindre,_positionReelleDuJoueurEnFonctionDeLaGeomManuelle, 0.2) && rqb.Parent.ActionPrecedente == null)
                    {
                        faitTonBoulot.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(rqb);
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType()+" > "+MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return faitTonBoulot;
        }

        public override string ToString()
        {
            return "Referee run with ball";
        }
        #endregion

        #region Methodes héritées de Filtre
        /// <summary>
        /// Returns X values at index 0 and Y values at index 1, one per tick from 1 to
        /// DureeElementEnTicks, excluding the start point. Each step follows the line y = slope * x
        /// + b through the start.
        /// </summary>
        public override List<double>[] PositionsEstimees(LibTRANSVERSE.Classes.Position _positionInitiale)
        {
            List<double>[] resultat =  new List<double>[2];
            resultat[0] = new List<double>();
            resultat[1] = new List<double>();
            try
            {
                int nombreTicks = DureeElementEnTicks(_positionInitiale);
                double xF = this.PositionAAtteindre.X;
                double yF = this.PositionAAtteindre.Y;
                double xI = _positionInitiale.X;
                double yI = _positionInitiale.Y;
                double dz = Systemes_CONSTANTES.GetNormeDeplacement(this.VitesseDeDeplacement);
                double deltaY = (yF - yI);
                double deltaX = (xF - xI);
                double zoneJuge = 0;
                // Vertical and horizontal moves both use slope 0. For a horizontal move the line
                // is y = yI; a vertical move is handled by the deltaX == 0 branch below.
                if (deltaX==0 || deltaY == 0)
                {
                    zoneJuge = 0;
                }
                else
                {
                    zoneJuge = deltaY / deltaX;
                }
                
                double b = yI - zoneJuge * xI;
                double xResult = 0d;
                double yResult = 0d;
                double xStart = 0d;
                double yStart = 0d;
                
                //Vx = V*cos(angle)
                double vx = (1 + zoneJuge * zoneJuge);
                vx = System.Math.Sqrt(vx);
                vx = dz / vx;
                for (int i = 1; i <= nombreTicks; i++)
                {
                    // The first step starts from the initial position; later ones chain from the
                    // previous result.
                    if (i == 1)
                    {
                        xStart = xI;
                        yStart = yI;
                    }
                    else
                    {
                        xStart = xResult;
                        yStart = yResult;
                    }

                    // Moving left subtracts vx from X and recomputes Y on the line.
                    if (xF < xI)
                    {
                        xResult = xStart - vx;
                        yResult = zoneJuge * xResult + b;
                    }
                    else if (deltaX == 0)
                    {//on se deplace sur l'axe Y 
                        xResult = xStart;
                        if (yF > yI)
                        {
                            yResult = yStart + vx;
                        }
                        else
                        {//on descend en direction du fond du terrain
                            yResult = yStart - vx;
                        }
                    }
                    else
                    {
                        xResult = xStart + vx;
                        yResult = zoneJuge * xResult + b;
                    }
                    resultat[0].Add(xResult);
                    resultat[1].Add(yResult);
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType()+" > "+MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }
            return resultat;
        }

        /// <summary>
        /// Ticks are the straight-line distance divided by the per-tick norm, rounded up: the (3,4)
        /// move at norm 2 gives 2.5, so 3 ticks. A start equal to the target gives 0 ticks and an
        /// empty estimate.
        /// </summary>
        public override int DureeElementEnTicks(LibTRANSVERSE.Classes.Position _positionInitiale)
        {
            double dz = Systemes_CONSTANTES.GetNormeDeplacement(this.VitesseDeDeplacement);
            double xF = this.PositionAAtteindre.X;
            double yF = this.PositionAAtteindre.Y;
            double xI = _positionInitiale.X;
            double yI = _positionInitiale.Y;
            
            double x = xF-xI;
            double xCarre = x * x;
            
            double y = yF-yI;
            double yCarre = y * y;
            
            double somme = xCarre + yCarre;
            double distance = System.Math.Sqrt(somme);
            
            double ticks = distance / dz;
            //Nombre tick sous forme d'un entier qui arrondi à l'entier superieur si reel => 2.47 => 3
            return System.Convert.ToInt32(System.Math.Ceiling(ticks));
        }
        public override FondamentalBasket Clone()
        {
            // Shallow copy: the clone shares the PositionAAtteindre instance.
            return (DeplacementAvecBallonArbitre)this.MemberwiseClone();
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain,MatchJoue matchParent, int match_en_cours)
        {
            AnimationDetails animation = null;
            float speedAdapteToAnimation = 0f;
            Position positionOrientation = new Position();
            try
            {
                // The orientation comes from the recorded state rather than from this element, so
                // it is the point FaisTonBoulot stored for that tick.
                var etatArbitreCourant = humain.GetEtatFromTicks(match_en_cours);
                //on recupere la position qui permet d'orienter l'arbitre (permet d'eviter le pb du retournement arrivee au goal, l'arbitre regarde alors dans la direction du goal et non vers le debut du terrain alors qu il se deplace deja dans l'autre sens)
                positionOrientation = new Position(etatArbitreCourant.PositionQueJeRegarde);
                double vitesseMs = Systemes_CONSTANTES.GetVitesseMs(this.VitesseDeDeplacement);
                // The speed is matched against the values of the five levels in turn. The first
                // equal one chooses the animation and a divisor for the playback rate, for example
                // the level-2 speed divided by 3.2. A speed matching none leaves a null animation
                // and rate 0.
                if (vitesseMs == Systemes_CONSTANTES.GetVitesseMs(0))
                {
                    animation = Arbitres_CONSTANTES.MarcheAvecBallon;
                    speedAdapteToAnimation = (float) vitesseMs/1.5f;
                }
                else if(vitesseMs == Systemes_CONSTANTES.GetVitesseMs(1))
                {
                    animation = Arbitres_CONSTANTES.CourseLenteAvecBallon;
                    speedAdapteToAnimation = (float) vitesseMs/2f;
                }
                else if (vitesseMs == Systemes_CONSTANTES.GetVitesseMs(2))
                {
                    animation = Arbitres_CONSTANTES.CourseNormaleAvecBallon;
                    speedAdapteToAnimation = (float) vitesseMs/3.2f;
                }
                else if(vitesseMs == Systemes_CONSTANTES.GetVitesseMs(3))
                {
                    // Levels 2 and 3 share the normal-run animation and differ only in the
                    // divisor.
                    animation = Arbitres_CONSTANTES.CourseNormaleAvecBallon;
                    speedAdapteToAnimation = (float) vitesseMs/4.8f;
                }
                else if(vitesseMs == Systemes_CONSTANTES.GetVitesseMs(4))
                {
                    animation = Arbitres_CONSTANTES.CourseRapideAvecBallon;
                    speedAdapteToAnimation = (float) vitesseMs/6.1f;
                }
            }
            catch (Exception ex)
            {
                // On an exception, the values set so far are returned.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex,GetType()+" > "+MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }
            return new AnimationToDisplay(animation,speedAdapteToAnimation,positionOrientation);
        }
        #endregion
    }
}
