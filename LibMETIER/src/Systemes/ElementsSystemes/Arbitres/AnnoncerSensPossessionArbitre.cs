/*
 * Models a referee step that stays in place for a fixed time while the possession direction is
 * announced. FaisTonBoulot runs once per simulation tick. When the parent has a previous action,
 * it only repeats the referee's last state. Otherwise it records the referee's position facing the
 * target that the match returns for Score.IsDroite, and adds one tick to the elapsed wait until
 * DureeAttenteEnMs is reached. DureeElementEnTicks and PositionsEstimees plan a stationary path of
 * that length, and GetAnimationAssociee turns the referee toward the ball holder.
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
    [XmlRoot("REFCALLPOS7456667842", Namespace= "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class AnnoncerSensPossessionArbitre : FondamentalArbitre
    {
        /// <summary>
        /// The announcement is made without the ball, and FaisTonBoulot never writes a ball
        /// position.
        /// </summary>
        public override bool DoitPossederLaBalle { get { return false;} }
        public override int ValeurInteger {get { return 157; }}
        #region Proprietes supplementaires
        /// <summary>
        /// Either value of this flag records the same position below, and in both cases the timer
        /// decides when the wait ends.
        /// </summary>
        public bool IsAttenteStricte { get; set; }
        /// <summary>
        /// Milliseconds already waited, raised by one tick on each live FaisTonBoulot call. It
        /// lives on the instance, so it carries over from one call to the next.
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }
        /// <summary>
        /// Target wait length, serialized under a short element name. A value of zero or less ends
        /// the element on the first live tick.
        /// </summary>
        [XmlElement("dams754")]public int DureeAttenteEnMs { get; set; }
        #endregion

        #region Constructeurs
        public AnnoncerSensPossessionArbitre()
        {
            
        }
        #endregion
        
        #region Private & protected methods

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotArbitre rqb = (ReqFaitTonBoulotArbitre) requete;
            RepFaitTonBoulotArbitre faitTonBoulot = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(rqb);
            try
            {
                // A non-null previous action means this tick only replays the referee's last
                // state: no iteration is counted and the wait timer does not advance.
                if (rqb.Parent.ActionPrecedente != null)
                {
                    //on conserve les etats
                    rqb.ArbitreConcerne.AjouterPosition(rqb.ArbitreConcerne.GetLastEtat());
                }
                else
                {//on veut la position réelle en fonction de la géométrie
                    NombreIterations++;
                    if (this.IsAttenteStricte)
                    {
                        // The referee keeps its last position and is oriented toward the target
                        // returned for the side given by Score.IsDroite.
                        rqb.ArbitreConcerne.AjouterPosition(rqb.ArbitreConcerne.GetLastPosition(), rqb.Parent.GetPositionCible(rqb.Parent.Score.IsDroite), this);
                    }
                    else
                    {
                        rqb.ArbitreConcerne.AjouterPosition(rqb.ArbitreConcerne.GetLastPosition(), rqb.Parent.GetPositionCible(rqb.Parent.Score.IsDroite), this);
                    }
                    this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    // Example: with a 300 ms wait and 100 ms ticks, the third live call brings the
                    // total to 300 and ends the element, setting IsAtteint and running
                    // AppliquerLesEvenementsDeFinDeBoulot.
                    if (this.AttenteEffectueeEnMs >= this.DureeAttenteEnMs)
                    {
                        faitTonBoulot.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(rqb);
                    }
                    #region TRAITEMENTS DE FINS DE BOULOT DELEGUES AUX CLASSES DE NIVEAU 2
                    System.Console.WriteLine("Referees announces possession's direction NOT IMPLEMENTED !!");
                    LibTRANSVERSE.Helper.Monitoring.Info("Annoncer sens possession", "matchs");
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with the type and method name, and the response keeps
                // whatever IsAtteint value was set before the failure.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType()+" > "+MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return faitTonBoulot;
        }

        public override string ToString()
        {
            return "Referees announces possession's direction";
        }
        #endregion

        #region Methodes héritées de Filtre
        /// <summary>
        /// Returns X values at index 0 and Y values at index 1. The start position is repeated
        /// DureeElementEnTicks + 1 times, because the loop includes both 0 and the tick count.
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
            // Rounds up so a partial tick still counts: 250 ms over 100 ms ticks gives
            // Ceiling(2.5) = 3.
            return System.Convert.ToInt32(System.Math.Ceiling(this.DureeAttenteEnMs/(double)Systemes_CONSTANTES.INTERVAL_TICK));
        }
        public override FondamentalBasket Clone()
        {
            // MemberwiseClone is shallow, so the elapsed wait is copied as it stands and a clone
            // taken mid-wait continues from that value.
            return (AnnoncerSensPossessionArbitre)this.MemberwiseClone();
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            var positionOrientation = new Position();
            AnimationDetails animation = null;
            float speedAdapteToAnimation = 1f;
            try
            {
                var etatArbitreCourant = humain.GetPositionFromTicks(match_en_cours);
                var playerPointsRight = matchParent.Score.IsDroite;
                
                animation = Arbitres_CONSTANTES.AttendreSansBallon;

                System.Console.WriteLine("Animation Referees announces possession's direction not implemented");
                
                var rangJoueurQuiALaBalle = matchParent.GetRangDuJoueurQuiALaBalle(match_en_cours);
                // A rank of -1 means no player holds the ball, so the referee faces the ball
                // itself instead of a player.
                if (rangJoueurQuiALaBalle > -1)
                {
                    positionOrientation = new Position(matchParent.Equipes[(int)matchParent.GetRangEquipeQuiALaBalle()].Joueurs[rangJoueurQuiALaBalle].GetPositionFromTicks(match_en_cours));
                }
                else
                {
                    positionOrientation = new Position(matchParent.BallonDuMatch.GetPositionFromTicks(match_en_cours));
                }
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
