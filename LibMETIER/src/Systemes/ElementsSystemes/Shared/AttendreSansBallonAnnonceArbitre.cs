/*
 * Keeps a player off the ball still while the referee makes an announcement, looking at a position
 * set when the element is built. Its animation is always the without-ball waiting one at speed 1,
 * aimed at that position.
 */
using System;

using LibCONSTANTES.Systemes;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs;
using LibCONSTANTES.Matchs;

namespace LibMETIER.Systemes.ElementsSystemes.Shared
{
    //AttendreSansBallon
    public class AttendreSansBallonAnnonceArbitre : FondamentalBasket
    {
        public override bool DoitPossederLaBalle
        {
            get
            {
                return false;
            }
        }

        public Position PositionARegarder { get; set; }

        /// <summary>
        /// Fixed value of 100 for this element.
        /// </summary>
        public override int ValeurInteger
        {
            get
            {
                return 100;
            }
        }

        public AttendreSansBallonAnnonceArbitre(Position _posARegarder)
        {
            this.PositionARegarder = _posARegarder;
        }

        public override string ToString()
        {
            return "waiting for the end of the referee's announce";
        }

        public override FondamentalBasket Clone()
        {
            // A shallow copy, so the clone shares the same PositionARegarder object.
            return ((AttendreSansBallonAnnonceArbitre)this.MemberwiseClone());            
        }
        
        public override AnimationToDisplay GetAnimationAssociee(LibMETIER.Matchs.HumainMatch humain, LibMETIER.Matchs.Joue.MatchJoue matchParent, int match_en_cours)
        {
            AnimationDetails _AnimationChoisie = null;
            float vitesse = 1f;
            // If reading the player's position throws, the exception is logged and the animation
            // passed on stays null.
            try
            {
                Position tmpPosJoueur = humain.GetPositionFromTicks(match_en_cours);

                bool bool_droite = matchParent.Score.IsDroite;

                _AnimationChoisie = Representations_CONSTANTES.AttendreSansBallon;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // The direction comes from PositionARegarder as given at construction, not from the
            // player's own position.
            return new AnimationToDisplay(_AnimationChoisie, vitesse, this.PositionARegarder);

        }
    }
}
