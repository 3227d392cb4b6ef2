/*
 * A coach element walks the coach without the ball toward PositionAAtteindre at a speed tier given
 * by VitesseDeDeplacement. On each active tick FaisTonBoulot gets the next step from
 * Position_Utils and appends it facing the target. It completes once that step lies within 0.2 of
 * the target. DureeElementEnTicks and PositionsEstimees predict the same trip for planning: the
 * tick count is the straight-line distance over the per-tick step length, and the X and Y series
 * step along the line toward the target. GetAnimationAssociee maps the speed tier to a walk or run
 * animation and a playback rate.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Reqs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Coach
{
    [XmlRootAttribute("DeplacementSansBallonArbitre", Namespace = "LibMETIER.Systemes.ElementsSystemes.Coach", IsNullable = false)]
    public class DeplacementSansBallonCoach : FondamentalCoach
    {
        #region [CI]

        /// <summary>
        /// Reports that this element moves the coach.
        /// </summary>
        public override bool EstCeQuIlYaUnDeplacementDansLAction => true;
        public override bool DoitPossederLaBalle => false;
        public override int ValeurInteger => 224;
        #endregion

        /// <summary>
        /// Valeur de la vitesse au même format que Position
        /// </summary>
        [XmlElement("vd4537")]
        public byte VitesseDeDeplacement { get; set; }

        /// <summary>
        /// Destination on the court; DureeElementEnTicks reads it outside any try block, so a null
        /// value throws to the caller there.
        /// </summary>
        [XmlElement("paa453")]
        public Position PositionAAtteindre { get; set; }

        /// <summary>
        /// Puis-je aller jusqu'à être dans le terrain
        /// </summary>
        [XmlElement("deh4567")]
        public bool PuisJeAllerDansLeTerrain { get; set; }

        #region [Constructeur]

        /// <summary>
        /// The flag is passed on to Position_Utils on every active tick to decide whether the path
        /// may enter the court.
        /// </summary>
        public DeplacementSansBallonCoach(bool puisJeAllerDansLeTerrain)
        {
            PuisJeAllerDansLeTerrain = puisJeAllerDansLeTerrain;
        }

        #endregion

        /// <summary>
        /// Toutes les méthodes communes de gestion de l'élement
        /// </summary>
        /// <param name="requete"></param>
        /// <returns></returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // A request of another type throws here, outside the try, and reaches the caller.
            var requeteCasteeCoach = (ReqFaitTonBoulotCoach)requete;
            var retour = (RepFaitTonBoulotCoach)base.FaisTonBoulot(requeteCasteeCoach);
            try
            {
                // While a previous action is pending, the coach repeats his last state and makes
                // no progress toward the target.
                if (requeteCasteeCoach.Parent.ActionPrecedente != null)
                {
                    requeteCasteeCoach.CoachConcerne.AjouterPosition(requeteCasteeCoach.CoachConcerne.GetLastEtat());
                }
                else
                {
                    // Position_Utils builds the next step from the request, the target, the speed
                    // tier and the court-entry flag.
                    var position = Position_Utils.GetPositionDeplacementCoach(requeteCasteeCoach, PositionAAtteindre, VitesseDeDeplacement, PuisJeAllerDansLeTerrain);

                    // The gaze point is a new Position built from the target, so the stored state
                    // does not hold the PositionAAtteindre instance itself.
                    var positionCoach = new Position(PositionAAtteindre);
                    requeteCasteeCoach.CoachConcerne.AjouterPosition(position, positionCoach, this);
                    NombreIterations++;
                    // Completion needs the new step within a tolerance of 0.2 of the target, as
                    // tested by IsPositionAcceptable.
                    if (Position_Utils.IsPositionAcceptable(PositionAAtteindre, position, 0.2) && requeteCasteeCoach.Parent.ActionPrecedente == null)
                    {
                        retour.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(requeteCasteeCoach);
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, $"{this.GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }
            return retour;
        }

        /// <summary>
        /// methode qui rend le nom de l'élément
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Coach moves without ball";
        }

        /// <summary>
        /// Returns X (index 0) and Y (index 1) series with one point per tick from tick 1 to
        /// DureeElementEnTicks; the start point is left out.
        /// </summary>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            var retour = new List<double>[2];
            retour[0] = new List<double>();
            retour[1] = new List<double>();
            try
            {
                int dureeElementEnTicks = DureeElementEnTicks(_positionInitiale);
                double xo = PositionAAtteindre.X;
                double yo = PositionAAtteindre.Y;
                double x1 = _positionInitiale.X;
                double y1 = _positionInitiale.Y;
                // Distance covered per tick at this speed tier.
                double norme = Systemes_CONSTANTES.GetNormeDeplacement(VitesseDeDeplacement);

                double dy = yo - y1;
                double dx = xo - x1;
                double pente = 0;
                // A vertical or horizontal trip gets slope 0; the vertical case is handled on its
                // own below, and the horizontal case keeps y equal to y1.
                if (dx == 0 || dy == 0)
                {
                    pente = 0;
                }
                else
                {
                    pente = dy / dx;
                    // cas qui serait à une erreur arrondi prêt xo-x1 à 0 enleve le pb
                }

                //(y-y1)/(x-x1)=(y1-y2)/(x1-x2)
                double ordOrig = y1 - pente * x1;
                double xn = 0;
                double yn = 0;
                double x = 0;
                double y = 0;

                // Example: from (0,0) to (3,4) with norme 1, pente = 4/3, sqrt(1 + 16/9) = 5/3, so
                // div = 0.6 and the first point is (0.6, 0.8), one unit from the start.
                double div = (1 + pente * pente);
                div = Math.Sqrt(div);
                div = norme / div;
                //Xd=a/sqrt(1+p^2)
                //Yd=(a*p)/sqrt(1+p^2)
                for (int i = 1; i <= dureeElementEnTicks; i++)
                {
                    // The first step starts at the initial position and each later step starts at
                    // the previous point.
                    if (i == 1)
                    {
                        x = x1;
                        y = y1;
                    }
                    else
                    {
                        x = xn;
                        y = yn;
                    }
                    // on calcule le x en fonction du sens du deplacement
                    if (xo < x1)
                    {
                        // Target to the left: X decreases by div and Y is read off the line.
                        xn = x - div;
                        yn = pente * xn + ordOrig;
                    }
                    else
                    {
                        // Vertical trip: X stays fixed, and since div equals norme when pente is
                        // 0, Y moves one full step toward the target.
                        if (dx == 0)
                        {
                            xn = x;
                            if (yo > y1)
                            {
                                yn = y + div;
                            }
                            else
                            {
                                yn = y - div;
                            }
                        }
                        else
                        {
                            xn = x + div;
                            yn = pente * xn + ordOrig;
                        }
                    }
                    // Steps are not clamped, so when the distance is not a multiple of norme the
                    // last point lies up to one step past the target.
                    retour[0].Add(xn);
                    retour[1].Add(yn);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, $"{this.GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }
            return retour;
        }
        /// <summary>
        /// prend en compte la vitesse
        /// </summary>
        /// <returns></returns>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Ticks are the distance divided by the step length, rounded up: a 5-unit trip with
            // norme 2 gives 2.5 and so 3 ticks, and a start equal to the target gives 0.
            double norme = Systemes_CONSTANTES.GetNormeDeplacement(VitesseDeDeplacement);

            double xo = PositionAAtteindre.X;
            double yo = PositionAAtteindre.Y;
            double x1 = _positionInitiale.X;
            double y1 = _positionInitiale.Y;
            var valXo_X1 = (xo - x1) * (xo - x1);
            var valYo_Y1 = (yo - y1) * (yo - y1);
            double res = Math.Sqrt(valXo_X1 + valYo_Y1);
            double ticks = (double)res / norme;
            return Convert.ToInt32(Math.Ceiling(ticks));
        }

        /// <summary>
        /// Implémentation du clone
        /// </summary>
        /// <returns></returns>
        public override FondamentalBasket Clone()
        {
            // Shallow copy of all properties.
            return (DeplacementSansBallonCoach)this.MemberwiseClone();
        }

        /// <summary>
        /// Fonction permettant de récupérer l'animation associé à l'élément en cours de traitement en fonction du match en cours
        /// </summary>
        /// <param name="humain"></param>
        /// <param name="matchParent"></param>
        /// <param name="match_en_cours"></param>
        /// <returns></returns>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            AnimationDetails animationDetails = null;
            float vitesseAnimation = 0;
            var positionQueJeRegarde = new Position();
            try
            {
                var position = humain.GetEtatFromTicks(match_en_cours);
                // The gaze comes from the recorded state, which FaisTonBoulot pointed at the
                // target.
                positionQueJeRegarde = new Position(position.PositionQueJeRegarde);
                // The tier's speed in m/s is matched against tiers 0 to 4 in turn. Each tier picks
                // a walk or run animation from the referee constants and divides the speed by its
                // own reference to get the playback rate; tiers 2 and 3 share the normal run with
                // divisors 3.2 and 4.8. A speed matching no tier leaves the animation null and the
                // rate at 0.
                double vitesseMs = Systemes_CONSTANTES.GetVitesseMs(VitesseDeDeplacement);

                // On récupère la vitesse courante en M/s du joueur (variable selon l'endurance du Joueur) pour déterminer l'animation à jouer ainsi que la vitesse d'animation
                if (vitesseMs == Systemes_CONSTANTES.GetVitesseMs((byte)0))
                {
                    animationDetails = Arbitres_CONSTANTES.MarcheSansBallon;
                    vitesseAnimation = (float)vitesseMs / 1.5f;
                }
                else if (vitesseMs == Systemes_CONSTANTES.GetVitesseMs((byte)1))
                {
                    animationDetails = Arbitres_CONSTANTES.CourseLenteSansBallon;
                    vitesseAnimation = (float)vitesseMs / 2F;
                }
                else if (vitesseMs == Systemes_CONSTANTES.GetVitesseMs((byte)2))
                {
                    animationDetails = Arbitres_CONSTANTES.CourseNormaleSansBallon;
                    vitesseAnimation = (float)vitesseMs / 3.2f;
                }
                else if (vitesseMs == Systemes_CONSTANTES.GetVitesseMs((byte)3))
                {
                    animationDetails = Arbitres_CONSTANTES.CourseNormaleSansBallon;
                    vitesseAnimation = (float)vitesseMs / 4.8f;
                }
                else if (vitesseMs == Systemes_CONSTANTES.GetVitesseMs((byte)4))
                {
                    animationDetails = Arbitres_CONSTANTES.CourseRapideSansBallon;
                    vitesseAnimation = (float)vitesseMs / 6.1f;
                }
            }
            catch (Exception e) { Monitoring.Exception(e, $"{this.GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }

            return new AnimationToDisplay(animationDetails, vitesseAnimation, positionQueJeRegarde);
        }



    }
}
