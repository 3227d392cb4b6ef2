/*
 * A rebound-phase action that keeps a player in place, facing a chosen point, for as many ticks as
 * it is run. EnvoyerLesJoueursAuRebond creates it and must call ChoisirLaPositionARegarder before
 * any tick runs; otherwise the look point is null. GetAnimationAssociee shows the attacker or
 * defender waiting pose.
 */
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Systemes.ElementsSystemes.Rebonds
{
    public class AttendreLeRebond : FondamentalBasket
    {
        #region Attributs

        /// <summary>
        /// Stays null until ChoisirLaPositionARegarder is called. FaisTonBoulot and
        /// GetAnimationAssociee both pass it on as the look point.
        /// </summary>
        private Position _positionRegardee;
        private bool _isAttaquant;

        #endregion

        #region Constructeurs

        public AttendreLeRebond(bool isAttaquant)
        {
            _isAttaquant = isAttaquant;
        }

        #endregion

        #region Méthodes

        #region FaisTonBoulot et autres actions
        /// <summary>
        /// Each call adds one position entry at the player's last position, so a run of N ticks
        /// lengthens the timeline by N.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot reqFaitTonBoulot)
        {
            ReqFaitTonBoulotJoueur reqFaitTonBoulotJoueur = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;

            RepFaitTonBoulotJoueur repFaitTonBoulotJoueur = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(reqFaitTonBoulotJoueur);
            try
            {
                Position positionActuelleDuJoueur = reqFaitTonBoulotJoueur.JoueurConcerne.GetLastPosition();
                reqFaitTonBoulotJoueur.JoueurConcerne.AjouterPosition(positionActuelleDuJoueur, _positionRegardee, this);

                NombreIterations++;

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return repFaitTonBoulotJoueur;
        }

        /// <summary>
        /// Adds one held entry, like FaisTonBoulot, but does not increment NombreIterations.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur reqFaitTonBoulotJoueur = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;

            RepFaitTonBoulotJoueur repFaitTonBoulotJoueur = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(reqFaitTonBoulotJoueur);
            try
            {
                Position positionActuelleDuJoueur = reqFaitTonBoulotJoueur.JoueurConcerne.GetLastPosition();
                reqFaitTonBoulotJoueur.JoueurConcerne.AjouterPosition(positionActuelleDuJoueur, _positionRegardee, this);

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return repFaitTonBoulotJoueur;
        }
        #endregion


        public void ChoisirLaPositionARegarder(Position pointARegarder)
        {
            _positionRegardee = pointARegarder;
        }

        /// <summary>
        /// Retourne la traduction de l'action en une animation exprimable par Unity
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(LibMETIER.Matchs.HumainMatch humain, LibMETIER.Matchs.Joue.MatchJoue matchParent, int match_en_cours)
        {
            // The animation does not change over time: the playback rate is 1, and only the
            // attacker flag chooses the waiting pose.
            AnimationDetails animationChoisie = null;
            float vitesseAnim = 1;
            try
            {
                if (_isAttaquant)
                {
                    animationChoisie = Representations_CONSTANTES.AttendreSansBallon;
                }
                else
                {
                    animationChoisie = Representations_CONSTANTES.AttendreSansBallonDef;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return new AnimationToDisplay(animationChoisie, vitesseAnim, _positionRegardee);
        }

        #endregion
    }
}
