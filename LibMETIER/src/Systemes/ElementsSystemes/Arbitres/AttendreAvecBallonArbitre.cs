/*
 * Models a referee who stands still holding the ball while looking at a fixed position. On each
 * live tick, FaisTonBoulot appends the referee's last position oriented toward PositionARegarder.
 * It also places the ball on the referee for the side given by Score.IsDroite, and the ball
 * follows the referee even when only the previous state is replayed. The wait ends when
 * ObjectifAAttendre reports it is reached or, with no objective, once the elapsed milliseconds
 * reach DureeAttenteEnMs. The estimate methods plan a stationary path for the timed case, and the
 * animation faces PositionARegarder.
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

    [XmlRoot("AVBA7456667842", Namespace= "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class AttendreAvecBallonArbitre : FondamentalArbitre
    {
        /// <summary>
        /// Holding the ball is required, which is why every path through FaisTonBoulot also writes
        /// a ball position.
        /// </summary>
        public override bool DoitPossederLaBalle { get { return true; } }
        public override int ValeurInteger {get { return 150; }}

        #region Proprietes supplementaires
        public bool IsAttenteStricte { get; set; }
        public double AttenteEffectueeEnMs { get; set; }
        [XmlElement("dams754")]public int DureeAttenteEnMs { get; set; }

        /// <summary>
        /// When set, this objective alone decides completion, and the millisecond timer is neither
        /// advanced nor checked.
        /// </summary>
        public ObjectifARealiser ObjectifAAttendre { get; set; }

        /// <summary>
        /// Point the referee faces while waiting. FaisTonBoulot uses it for the recorded
        /// orientation and GetAnimationAssociee for the displayed one.
        /// </summary>
        public Position PositionARegarder { get; set; }
        #endregion

        /// <summary>
        /// The only constructor takes the point to face; the other settings are assigned through
        /// their properties afterward.
        /// </summary>
        public AttendreAvecBallonArbitre(Position positionARegarder)
        {
            this.PositionARegarder = positionARegarder;
        }

        #region Private & protected methods

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotArbitre rqb = (ReqFaitTonBoulotArbitre) requete;
            RepFaitTonBoulotArbitre faitTonBoulot = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(rqb);
            try
            {
                if (rqb.Parent.ActionPrecedente != null)
                {
                    //on conserve les etats
                    rqb.ArbitreConcerne.AjouterPosition(rqb.ArbitreConcerne.GetLastEtat());
                    // Even when replaying, the ball is re-placed from the referee's last position
                    // so it stays with the holder.
                    rqb.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(rqb.ArbitreConcerne.GetLastPosition(), rqb.Parent.Score.IsDroite), 0.7, 8, false, rqb.ArbitreConcerne.Representation3D);
                }
                else
                {//on veut la position réelle en fonction de la géométrie
                    NombreIterations++;
                    // Two ways to finish: the external objective when one is given, otherwise the
                    // timed wait below.
                    if (this.ObjectifAAttendre != null)
                        {
                        Position positionFromJoueur = rqb.ArbitreConcerne.GetLastPosition();
                        rqb.ArbitreConcerne.AjouterPosition(positionFromJoueur, this.PositionARegarder, this);
                        rqb.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(positionFromJoueur, rqb.Parent.Score.IsDroite), 0.7, 8, false, rqb.ArbitreConcerne.Representation3D);
                        
                        // Checked after positions are written, so the tick on which the objective
                        // is met is still recorded before IsAtteint is set.
                        if (this.ObjectifAAttendre.EstAtteint)
                        {
                            faitTonBoulot.IsAtteint = true;
                            AppliquerLesEvenementsDeFinDeBoulot(rqb);
                        }
                    }
                    else
                    {
                        // Both values of IsAttenteStricte write the same referee and ball
                        // positions here.
                        if (this.IsAttenteStricte)
                        {
                            Position _position = rqb.ArbitreConcerne.GetLastPosition();
                            rqb.ArbitreConcerne.AjouterPosition(_position, this.PositionARegarder, this);
                            rqb.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(_position, rqb.Parent.Score.IsDroite), 0.7, 8, false, rqb.ArbitreConcerne.Representation3D);
                    }
                        else
                        {
                            Position _position = rqb.ArbitreConcerne.GetLastPosition();
                            rqb.ArbitreConcerne.AjouterPosition(_position, this.PositionARegarder, this);
                            rqb.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(_position, rqb.Parent.Score.IsDroite), 0.7, 8, false, rqb.ArbitreConcerne.Representation3D);
                        }
                        this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                        // Example: with a 200 ms wait and 100 ms ticks, the second live call
                        // reaches 200 and ends the element.
                        if (this.AttenteEffectueeEnMs >= this.DureeAttenteEnMs)
                        {
                            faitTonBoulot.IsAtteint = true;
                            AppliquerLesEvenementsDeFinDeBoulot(rqb);
                        }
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
            return "Referee Wait with Ball";
        }
        #endregion

        #region Methodes héritées de Filtre
        /// <summary>
        /// Stationary plan: the start position is repeated DureeElementEnTicks + 1 times, with X at
        /// index 0 and Y at index 1. It is based only on DureeAttenteEnMs, even when an objective
        /// decides the real end.
        /// </summary>
        public override List<double>[] PositionsEstimees(LibTRANSVERSE.Classes.Position _positionInitiale)
        {
            List<double>[] resultat =  new List<double>[2];
            resultat[0] = new List<double>();
            resultat[1] = new List<double>();
            try
            {
                int nombreTicks = this.DureeElementEnTicks(_positionInitiale);
                for (int i = 0; i <= nombreTicks; i++)
                {
                    resultat[0].Add(_positionInitiale.X);
                    resultat[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType()+" > "+MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }
            return resultat;
        }

        public override int DureeElementEnTicks(LibTRANSVERSE.Classes.Position _positionInitiale)
        {
            // Ceiling keeps a partial tick, so 150 ms over 100 ms ticks plans 2 ticks.
            return System.Convert.ToInt32(System.Math.Ceiling(this.DureeAttenteEnMs/(double)Systemes_CONSTANTES.INTERVAL_TICK));
        }
        public override FondamentalBasket Clone()
        {
            // Shallow copy: the clone shares PositionARegarder and ObjectifAAttendre with this
            // instance and starts from the current elapsed wait.
            return (AttendreAvecBallonArbitre)this.MemberwiseClone();
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain,MatchJoue matchParent, int match_en_cours)
        {
            var positionOrientation = new Position();
            AnimationDetails animation = null;
            float speedAdapteToAnimation = 1f;
            try
            {
                var etatArbitreCourant = humain.GetPositionFromTicks(match_en_cours);
                var playerPointsRight = matchParent.Score.IsDroite;
                
                animation = Arbitres_CONSTANTES.AttendreAvecBallon;

                var rangJoueurQuiALaBalle = matchParent.GetRangDuJoueurQuiALaBalle(match_en_cours);
                // Unlike the other waiting elements, the orientation is the fixed
                // PositionARegarder rather than the ball holder.
                positionOrientation = new Position(this.PositionARegarder);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex,GetType()+" > "+MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }
            return new AnimationToDisplay(animation,speedAdapteToAnimation, positionOrientation);
        }
        #endregion
    }

}
