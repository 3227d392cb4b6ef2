/*
 * Represents a player catching the rebound. The constructor fixes the rebound animation and the
 * point to face, the basket target for the given side, and GetAnimationAssociee returns them at
 * rate 1.
 */
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Systemes.ElementsSystemes.Rebonds
{
    public class PrendreLeRebond : FondamentalBasket
    {
        #region Attributs

        private Position _positionRegardee;

        #endregion

        #region Constructeurs

        /// <summary>
        /// droite picks which basket target is faced. The target is read once, here at
        /// construction.
        /// </summary>
        public PrendreLeRebond(MatchJoue Parent, bool droite)
        {
            this._AnimationChoisie = Representations_CONSTANTES.PrendreUnRebond;
            this.ChoisirLaPositionARegarder(Parent.GetPositionCible(droite));
        }

        #endregion

        #region Méthodes

        public void ChoisirLaPositionARegarder(Position pointARegarder)
        {
            _positionRegardee = pointARegarder;
        }

        /// <summary>
        /// Retourne la traduction de l'action en une animation exprimable par Unity
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(LibMETIER.Matchs.HumainMatch humain, LibMETIER.Matchs.Joue.MatchJoue matchParent, int match_en_cours)
        {
            // Returns the animation chosen in the constructor, whatever the tick or player.
            AnimationDetails animationChoisie = this._AnimationChoisie;
            float vitesseAnim = 1;
            return new AnimationToDisplay(animationChoisie, vitesseAnim, _positionRegardee);
        }

        #endregion
    }
}
