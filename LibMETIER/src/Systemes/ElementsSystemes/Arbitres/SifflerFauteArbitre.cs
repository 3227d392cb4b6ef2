/*
 * Runs a referee whistling a foul over several match ticks. The constructor copies the fouling
 * player's position at that moment as the point to face, so later player movement does not turn
 * the referee. Each normal tick, the referee holds its position facing that point and adds one
 * tick interval to the elapsed time, until it reaches the foul animation's length in milliseconds.
 * While a previous action is still running, the referee state is only repeated and no time is
 * counted.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibCONSTANTES.Matchs;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Systemes;
using LibTRANSVERSE.Classes;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    [XmlRoot("REFWHISTLEFOUL7456667842", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class SifflerFauteArbitre : FondamentalArbitre
    {
        #region accesseur

        /// <summary>
        /// Copy of the player's position taken at construction, not a live link to the player.
        /// </summary>
        private Position _positionARegarder;
        private JoueurMatchJoue _joueurConcerne;

        public override bool DoitPossederLaBalle => false;
        public override int ValeurInteger => 166;
        public double AttenteEffectueeEnMs { get; set; }
        [XmlElement("dams754")]
        public double DureeAttenteEnMs { get; set; }
        #endregion
        #region constructeur
        public SifflerFauteArbitre(JoueurMatchJoue joueurConcerne)
        {
            _joueurConcerne = joueurConcerne;
            // A new Position is built so that later changes to the player's stored position do not
            // move the look target.
            _positionARegarder = new Position(joueurConcerne.GetLastPosition());
            _AnimationChoisie = Arbitres_CONSTANTES.SifflerFaute;
        }
        #endregion
        #region public
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotArbitre req = (ReqFaitTonBoulotArbitre)requete;
            RepFaitTonBoulotArbitre rep = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);

            try
            {
                // While a previous action runs, the counters stay put, so the foul whistle waits
                // until it can play.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                }
                else
                {
                    if (NombreIterations == 0)
                    {
                        // Resetting the animation first ensures the wait is measured on the foul
                        // animation; 12 animation ticks at an interval of 40 ms would give 480 ms.
                        _AnimationChoisie = Arbitres_CONSTANTES.SifflerFaute;
                        DureeAttenteEnMs = DureeElementEnTicks(req.ArbitreConcerne.GetLastPosition()) * Systemes_CONSTANTES.INTERVAL_TICK;
                    }

                    // Incremented before the rest, so the setup above runs only on the first
                    // counted call.
                    NombreIterations++;
                    // The referee keeps its spot, turns toward the foul position and is tagged
                    // with this action for display.
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastPosition(), _positionARegarder, this);

                    AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    // Ends on the call where the accumulated time first reaches the target; with
                    // 480 ms and 40 ms steps, that is the 12th counted call.
                    if (AttenteEffectueeEnMs >= DureeAttenteEnMs)
                    {
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return rep;
        }

        public override string ToString()
        {
            return "Referee Whistles Foul";
        }
        #endregion
        #region interface
        /// <summary>
        /// The referee stays still, so the estimate is the start position repeated duration + 1
        /// times in both lists.
        /// </summary>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] posEstimees = new List<double>[2];
            posEstimees[0] = new List<double>();
            posEstimees[1] = new List<double>();
            try
            {
                var duree = DureeElementEnTicks(_positionInitiale);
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
        /// The tick count comes from the animation's frame count, falling back to the default foul
        /// animation when none is set; the position argument is ignored.
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            if (_AnimationChoisie != null)
                return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2);
            else
                return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.SifflerFaute.Item2);
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares the player reference, the look target and
        /// the animation.
        /// </summary>
        public override FondamentalBasket Clone()
        {
            return (SifflerFauteArbitre)MemberwiseClone();
        }
        #endregion
        #region methode d'interface

        /// <summary>
        /// Always scale 1, facing the foul position captured at construction; the animation may be
        /// null if none was set.
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            AnimationDetails retour = null;
            float f = 1f;
            try
            {
                retour = _AnimationChoisie;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return new AnimationToDisplay(retour, f, _positionARegarder);
        }
        #endregion
    }
}
