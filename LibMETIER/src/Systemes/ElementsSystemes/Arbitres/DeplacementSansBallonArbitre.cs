/*
 * Models a referee moving without the ball toward PositionAAtteindre during a simulated match, at
 * the speed level held in VitesseDeDeplacement. Each tick, FaisTonBoulot does one of two things.
 * When the parent has a previous action, it repeats the referee's last state. Otherwise it
 * advances the referee one step toward the target and marks the element reached once
 * IsPositionAcceptable accepts the new position with a 0.2 tolerance. DureeElementEnTicks and
 * PositionsEstimees forecast the same trip in a straight line from a given start, as a tick count
 * and as per-tick X and Y lists. GetAnimationAssociee maps the speed level to a referee walking or
 * running animation.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Windows;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Systemes;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    /// <summary>
    /// Déplacement sans ballon
    /// </summary>
    [XmlRoot("DeplacementSansBallonArbitre", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class DeplacementSansBallonArbitre : FondamentalArbitre
    {
        #region Proprietés

        /// <summary>
        /// prédicat : Y a t-il un déplacement dans cette action ?
        /// Utilisé en jeu, va à l'encontre de l'interface IEstUnDeplacement (Pb de polymorphisme)
        /// </summary>
        public override Boolean EstCeQuIlYaUnDeplacementDansLAction
        {
            get { return true; }
        }

        /// <summary>
        /// prédicat : L'action doit-elle posséder le ballon afin de s'exécuter correctement?
        /// Utilisé en jeu
        /// </summary>
        public override Boolean DoitPossederLaBalle
        {
            get { return false; }
        }

        /// <summary>
        /// Vitesse de déplacement
        /// </summary>
        [XmlElement("vd4537")]
        public Byte VitesseDeDeplacement { get; set; }

        /// <summary>
        /// La position que j'essaye de atteindre
        /// </summary>
        [XmlElement("paa453")]
        public Position PositionAAtteindre { get; set; }

        /// <summary>
        /// Puis-je aller dans le terrain
        /// </summary>
        [XmlElement("deh4567")]
        public Boolean PuisJeAllerDansLeTerrain { get; set; }

        /// <summary>
        /// Valeur integer de la classe courante
        /// </summary>
        public override int ValeurInteger 
        {
            get { return 159; }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Constructeur (uniquement pour le simulateur)
        /// </summary>
        public DeplacementSansBallonArbitre(Boolean puisJeAllerDansLeTerrain)
        {
            // Speed and target are not set here; FaisTonBoulot and both forecast methods read
            // PositionAAtteindre, so it must be assigned before they run.
            this.PuisJeAllerDansLeTerrain = puisJeAllerDansLeTerrain;
        }
        #endregion
        #region Methodes

        /// <summary>
        /// Méthode exécutée par l'élément à chaque tick en mode match sim
        /// Elle va mettre à jour la tQ de l'élément et tester si l'élément a fini de s'exécuter
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotArbitre req = (ReqFaitTonBoulotArbitre)requete;
            // The base call builds the response; it is returned on every path, including after a
            // logged exception.
            RepFaitTonBoulotArbitre rep = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);

            try
            {
                /* Si j'ai une action précédente, alors Obvenix le lui indique pour lui laisser l'opportunité de me faire une action réflexe */
                if (req.Parent.ActionPrecedente != null)
                {
                    /*On met à jour le tQ du Joueur*/
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                }
                else
                {
                    //Update positions
                    Position newPosition = Position_Utils.GetPositionDeplacementArbitre(req, PositionAAtteindre, this.VitesseDeDeplacement, this.PuisJeAllerDansLeTerrain);
                    // The facing point is the centre of the grid cell of the path finder's
                    // second-to-last waypoint when at least two waypoints exist, otherwise the
                    // target itself.
                    Position positionQueJeRegarde = null;

                    // With waypoints [A, B, C] (Count 3), index Count - 2 = 1 picks B; with one
                    // waypoint or no path finder, the referee faces a copy of PositionAAtteindre.
                    if (req.ArbitreConcerne.PathFinderObjet != null && req.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 1)
                        positionQueJeRegarde = Position_Utils.RetournerLeCentreDUneCase(req.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre[req.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].X,
                                                         req.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre[req.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].Y);
                    else positionQueJeRegarde = new Position(PositionAAtteindre);
                    // The new state stores where the referee stands, where he looks, and this
                    // element as the action producing it.
                    req.ArbitreConcerne.AjouterPosition(newPosition, positionQueJeRegarde, this);

                    //Add all states
                    this.NombreIterations++;

                    // Completion is tested on the position just computed, so the tick that reaches
                    // the target is also the tick that sets IsAtteint.
                    if(Position_Utils.IsPositionAcceptable(PositionAAtteindre,newPosition,0.2))
                    {
                        if (req.Parent.ActionPrecedente == null)
                        {                            
                            rep.IsAtteint = true;
                            // End-of-work events run only on the tick the target is judged
                            // reached.
                            AppliquerLesEvenementsDeFinDeBoulot(req);
                        }                            
                    }                        
                }
            }
            catch (Exception exc)
            {
                // Errors are logged with type and method name and then swallowed, so the caller
                // still receives rep, with IsAtteint as the base call left it.
                Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;
        }

        public override string ToString()
        {
            return "Referee Run without ball";
        }

        /// <summary>
        /// Forecasts the trip as two lists, index 0 for X and index 1 for Y, with one entry per
        /// tick for DureeElementEnTicks ticks; the starting point itself is not included.
        /// </summary>
        public override List<Double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<Double>[] retour = new List<Double>[2];
            retour[0] = new List<Double>();
            retour[1] = new List<Double>();

            try
            {
                Int32 duree = this.DureeElementEnTicks(_positionInitiale);
                Double XPositionAAtteindre = this.PositionAAtteindre.X;
                Double YPositionAAtteindre = this.PositionAAtteindre.Y;
                Double x0 = _positionInitiale.X;
                Double y0 = _positionInitiale.Y;

                // vitesse is the distance covered per tick at this speed level, the same divisor
                // DureeElementEnTicks uses.
                Double vitesse = Systemes_CONSTANTES.GetNormeDeplacement(this.VitesseDeDeplacement);

                Double _y1_y0 = YPositionAAtteindre - y0;
                Double _x1_x0 = XPositionAAtteindre - x0;
                Double a = 0;
                // The slope is forced to zero for a vertical move, where dividing by zero would
                // occur, and for a horizontal move, where it is zero anyway; the loop then handles
                // the vertical case separately.
                if (_x1_x0 == 0.0 || _y1_y0 == 0.0)
                {
                    a = 0.0;
                }
                else
                {
                    a = _y1_y0 / _x1_x0;
                }


                // b is the line's intercept, so y = a*x + b passes through the start point.
                Double b = y0 - a * x0;
                Double XComputing = 0.0;
                Double YComputing = 0.0;

                Double lastXPositionComputing = 0.0;
                Double lastYPositionComputing = 0.0;

                // deltaMaxX is the X step that makes each step along the line have length vitesse.
                // For start (0,0), target (3,4) and vitesse 1: a = 4/3 and sqrt(1 + 16/9) = 5/3,
                // so X advances 0.6 and Y 0.8 per tick, giving (0.6,0.8) through (3,4) in 5 ticks.
                Double deltaMaxX = 1 + a * a;
                deltaMaxX = Math.Sqrt(deltaMaxX);
                deltaMaxX = vitesse / deltaMaxX;

                for (Int32 delta = 1; delta <= duree; delta++)
                {
                    // The first iteration starts from the initial position; each later one
                    // continues from the previously computed point.
                    if (delta == 1)
                    {
                        lastXPositionComputing = x0;
                        lastYPositionComputing = y0;
                    }
                    else
                    {
                        lastXPositionComputing = XComputing;
                        lastYPositionComputing = YComputing;
                    }

                    // A target left of the start subtracts the X step. A vertical move keeps X and
                    // shifts Y by deltaMaxX, which equals vitesse because a is 0. All other moves
                    // add the X step. Apart from the vertical case, Y is read from y = a*x + b.
                    if (XPositionAAtteindre < x0)
                    {
                        XComputing = lastXPositionComputing - deltaMaxX;
                        YComputing = a * XComputing + b;
                    }
                    else if (_x1_x0 == 0.0)
                    {
                        XComputing = lastXPositionComputing;
                        if (YPositionAAtteindre > y0)
                        {
                            YComputing = lastYPositionComputing + deltaMaxX;
                        }
                        else
                        {
                            YComputing = lastYPositionComputing - deltaMaxX;
                        }
                    }
                    else
                    {
                        XComputing = lastXPositionComputing + deltaMaxX;
                        YComputing = a * XComputing + b;
                    }

                    retour[0].Add(XComputing);
                    retour[1].Add(YComputing);                          
                
                }
            }
            catch (Exception exc)
            {
                // On failure, the lists are returned holding whatever points were added before the
                // exception.
                Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return retour;
        }

        /// <summary>
        /// Rounds the tick count up: Euclidean distance divided by distance per tick. For example,
        /// distance 5 at 2 per tick gives 2.5, so 3 ticks; a zero distance gives 0.
        /// </summary>
        public override Int32 DureeElementEnTicks(Position _positionInitiale)
        {
            Double vitesse = Systemes_CONSTANTES.GetNormeDeplacement(this.VitesseDeDeplacement);

            Double XPositionAAtteindre = this.PositionAAtteindre.X;
            Double YPositionAAtteindre = this.PositionAAtteindre.Y;
            Double XPositionInitiale = _positionInitiale.X;
            Double YPositionInitiale = _positionInitiale.Y;

            Double pow1 = (XPositionAAtteindre - XPositionInitiale) * (XPositionAAtteindre - XPositionInitiale);
            Double pow2 = (YPositionAAtteindre - YPositionInitiale) * (YPositionAAtteindre - YPositionInitiale);

            Double somme = Math.Sqrt(pow1 + pow2);
            Double duree = somme / vitesse;

            return Convert.ToInt32(Math.Ceiling(duree));

        }

        /// <summary>
        /// Clonage personnalisé de l'objet
        /// </summary>
        /// <returns></returns>
        public override FondamentalBasket Clone()
        {
            // MemberwiseClone makes a shallow copy, so any reference-typed member is shared with
            // the original rather than duplicated.
            return (DeplacementSansBallonArbitre)this.MemberwiseClone();
        }

        /// <summary>
        /// Retourne l'animation du joueur associée à l'élément
        /// </summary>
        /// <param name="humain"></param>
        /// <returns></returns>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain,MatchJoue matchParent ,Int32 match_en_cours)
        {
            AnimationDetails animationChoisie = null;
            float speedOfAnimation = 0;
            Position pos = new Position();

            try
            {
                // The state recorded for the requested tick supplies the facing point handed to
                // the animation.
                var state = humain.GetEtatFromTicks(match_en_cours);
                pos = new Position(state.PositionQueJeRegarde);
                Double vitesseMs = Systemes_CONSTANTES.GetVitesseMs(this.VitesseDeDeplacement);
                // The speed in metres per second is matched against levels 0 to 4, and playback
                // rate is that speed divided by a per-level factor. Levels 2 and 3 share the
                // normal-run animation at different rates. An unmatched value leaves
                // animationChoisie null and speed 0.
                if (vitesseMs == Systemes_CONSTANTES.GetVitesseMs(0))
                {
                    animationChoisie = Arbitres_CONSTANTES.MarcheSansBallon;
                    speedOfAnimation = (float)vitesseMs / 1.5f;
                }

                else if (vitesseMs == Systemes_CONSTANTES.GetVitesseMs(1))
                {
                    animationChoisie = Arbitres_CONSTANTES.CourseLenteSansBallon;
                    speedOfAnimation = (float)vitesseMs / 2.0f;
                }

                else if (vitesseMs == Systemes_CONSTANTES.GetVitesseMs(2))
                {
                    animationChoisie = Arbitres_CONSTANTES.CourseNormaleSansBallon;
                    speedOfAnimation = (float)vitesseMs / 3.2f;
                }
                else if (vitesseMs == Systemes_CONSTANTES.GetVitesseMs(3))
                {
                    animationChoisie = Arbitres_CONSTANTES.CourseNormaleSansBallon;
                    speedOfAnimation = (float)vitesseMs / 4.8f;
                }
                else if (vitesseMs == Systemes_CONSTANTES.GetVitesseMs(4))
                {
                    animationChoisie = Arbitres_CONSTANTES.CourseRapideSansBallon;
                    speedOfAnimation = (float)vitesseMs / 6.1f;
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // pos keeps its default value if the state lookup throws.
            return new AnimationToDisplay(animationChoisie, speedOfAnimation, pos);
            
        }
        #endregion
    }
}
