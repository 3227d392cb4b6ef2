/*
 * A coach element plays the stand-up animation and ends with the coach marked as not seated. It
 * mirrors SAsseoirCoach. On the first active tick the duration comes from the SeLever animation's
 * frame count, and the coach stays at his last position facing 100 units along Y. If he is already
 * standing at that point, completion is reported at once. Otherwise it comes when the elapsed
 * milliseconds reach the duration. While the parent has an ActionPrecedente, only the last state
 * is repeated and no time elapses.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Classes;
using LibLOCA;
using LibMETIER.Matchs.Joue.Reqs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Coach
{
    [XmlRootAttribute("ASB745af666SS78fds42", Namespace = "LibMETIER.Systemes.ElementsSystemes.Coach", IsNullable = false)]
    public class SeLeverCoach : FondamentalCoach
    {
        #region [CI]

        public override bool DoitPossederLaBalle => false;
        public override int ValeurInteger => 223;
        #endregion

        /// <summary>
        /// Milliseconds of the stand-up animation already played.
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        /// <summary>
        /// Serialized, but replaced on the first active tick by the SeLever animation's length in
        /// milliseconds.
        /// </summary>
        [XmlElement("dams754")]
        public int DureeAttenteEnMs { get; set; }

        #region [Constructeur(s)]

        public SeLeverCoach()
        {
            AttenteEffectueeEnMs = 0;
        }

        #endregion

        /// <summary>
        /// Toutes les méthodes communes de gestion de l'élement
        /// </summary>
        /// <param name="requete"></param>
        /// <returns></returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            var requeteCasteeCoach = (ReqFaitTonBoulotCoach)requete;
            var retour = (RepFaitTonBoulotCoach)base.FaisTonBoulot(requeteCasteeCoach);
            try
            {
                if (requeteCasteeCoach.Parent.ActionPrecedente != null)
                {
                    requeteCasteeCoach.CoachConcerne.AjouterPosition(requeteCasteeCoach.CoachConcerne.GetLastEtat());
                }
                else
                {
                    // First active tick: take the duration from the SeLever frame count (Item2),
                    // and report completion at once if the coach is not seated.
                    if (NombreIterations == 0)
                    {
                        DureeAttenteEnMs = Representations_CONSTANTES.GetNombreDeMsFromNbImages(Representations_CONSTANTES.SeLever.Item2);
                        if (!requeteCasteeCoach.CoachConcerne.IsCoachSittingNow)
                        {
                            retour.IsAtteint = true;
                            AppliquerLesEvenementsDeFinDeBoulot(requeteCasteeCoach);
                        }
                    }
                    // Unlike sitting down, the coach stays where he is: his last position, not
                    // SittingPosition, with the gaze point 100 units along Y.
                    if (NombreIterations == 0)
                    {
                        Position positionAssis = requeteCasteeCoach.CoachConcerne.GetLastPosition();
                        Position positionCibleAvantSAssoir = new Position(positionAssis.X, positionAssis.Y + 100);
                        requeteCasteeCoach.CoachConcerne.AjouterPosition(positionAssis, positionCibleAvantSAssoir, this);
                    }
                    else
                    {
                        requeteCasteeCoach.CoachConcerne.AjouterPosition(requeteCasteeCoach.CoachConcerne.GetLastEtat());
                    }
                    // The count rises after the first-tick tests, so they see 0 only once.
                    NombreIterations++;
                    AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    if (AttenteEffectueeEnMs >= DureeAttenteEnMs)
                    {
                        // The coach is marked as not seated only once the whole animation length
                        // has elapsed.
                        requeteCasteeCoach.CoachConcerne.IsCoachSittingNow = false;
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
            return "Standing up";
        }

        /// <summary>
        /// Stationary estimate: the initial position repeated DureeElementEnTicks + 1 times.
        /// </summary>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            var retour = new List<double>[2];
            retour[0] = new List<double>();
            retour[1] = new List<double>();
            try
            {
                var dureeElementEnTicks = DureeElementEnTicks(_positionInitiale);
                for (int i = 0; i <= dureeElementEnTicks; i++)
                {
                    retour[0].Add(_positionInitiale.X);
                    retour[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, $"{this.GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }
            return retour;
        }
        /// <summary>
        /// Retourne le nombre de ticks correspondant à l'animation pour se lever
        /// </summary>
        /// <param name="_positionInitiale"></param>
        /// <returns></returns>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Converts the frame count straight to ticks, so planning does not depend on
            // DureeAttenteEnMs having been set.
            return Convert.ToInt32(Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Representations_CONSTANTES.SeLever.Item2));
        }

        /// <summary>
        /// Implémentation du clone
        /// </summary>
        /// <returns></returns>
        public override FondamentalBasket Clone()
        {
            // Shallow copy of all properties, the elapsed time included.
            return (SeLeverCoach)this.MemberwiseClone();
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            Position positionQueJeRegarde = new Position();
            AnimationDetails animationDetails = null;
            float vitesseAnimation = 1F;
            try
            {
                // Stand-up animation at normal speed, keeping the gaze recorded in the coach's
                // state at this tick.
                EtatHumain position = humain.GetEtatFromTicks(match_en_cours);
                animationDetails = Representations_CONSTANTES.SeLever;
                positionQueJeRegarde = position.PositionQueJeRegarde;
            }
            catch (Exception e) { Monitoring.Exception(e, $"{this.GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }

            return new AnimationToDisplay(animationDetails, vitesseAnimation, positionQueJeRegarde);
        }
    }
}
