/*
 * Models a referee who waits without the ball, either for a fixed time or while checking that it
 * stands where the match wants it. Each live FaisTonBoulot call adds one tick to the elapsed wait
 * and records the referee's last position, facing the target the match returns for Score.IsDroite.
 * In strict mode the element ends once the wait reaches DureeAttenteEnMs. Otherwise it asks the
 * parent match for the required position and speed; when the referee is out of place, it queues a
 * DeplacementSansBallonArbitre objective to go there, ending this element first if objectives are
 * already queued. The animation faces the ball holder or the ball.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    [XmlRoot("ASB7456667842", Namespace= "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class AttendreSansBallonArbitre : FondamentalArbitre
    {
        public override bool DoitPossederLaBalle { get { return false;} }
        public override int ValeurInteger {get { return 151; }}
        #region Proprietes supplementaires
        public bool IsAttenteStricte { get; set; }
        /// <summary>
        /// Elapsed milliseconds, raised on every live call in both modes; only strict mode compares
        /// it with DureeAttenteEnMs.
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }
        /// <summary>
        /// Wait length for strict mode. The non-strict path never reads it, though
        /// DureeElementEnTicks still plans from it.
        /// </summary>
        [XmlElement("dams754")]public int DureeAttenteEnMs { get; set; }
        #endregion

        #region Constructeurs
        public AttendreSansBallonArbitre()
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
                // Replaying a previous action only repeats the last state; the timer and iteration
                // count stay unchanged.
                if (rqb.Parent.ActionPrecedente != null)
                {
                    //on conserve les etats
                    rqb.ArbitreConcerne.AjouterPosition(rqb.ArbitreConcerne.GetLastEtat());
                }
                else
                {//on veut la position réelle en fonction de la géométrie
                    NombreIterations++;
                    // The timer advances before the mode test, so it is already up to date for the
                    // strict check.
                    this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    if (this.IsAttenteStricte)
                    {
                    rqb.ArbitreConcerne.AjouterPosition(rqb.ArbitreConcerne.GetLastPosition(), rqb.Parent.GetPositionCible(rqb.Parent.Score.IsDroite), this);
                    if (this.AttenteEffectueeEnMs >= this.DureeAttenteEnMs)
                        {
                            faitTonBoulot.IsAtteint = true;
                            AppliquerLesEvenementsDeFinDeBoulot(rqb);
                        }
                    }
                    else
                    {
                        // Filled by the ref call to PositionALaquelleDoitEtreLArbitre with the
                        // speed for reaching the returned position. It is only used if a move
                        // objective is created.
                        byte vitesseDeplacement = 0;
                        Position positionALaquelleJeDoisAller = rqb.Parent.PositionALaquelleDoitEtreLArbitre(rqb.ArbitreConcerne, ref vitesseDeplacement);
                        // The referee does not move on this tick; only its orientation toward the
                        // target is recorded.
                        rqb.ArbitreConcerne.AjouterPosition(rqb.ArbitreConcerne.GetLastPosition(), rqb.Parent.GetPositionCible(rqb.Parent.Score.IsDroite), this);
                        
                        // Out of place means farther from the required position than the 0.2
                        // tolerance passed to IsPositionAcceptable. Within it, nothing more
                        // happens and the element keeps waiting.
                        if (!Position_Utils.IsPositionAcceptable(positionALaquelleJeDoisAller, rqb.ArbitreConcerne.GetLastPosition(), 0.2))
                        {
                            // With an empty queue the element stays active. On a later
                            // out-of-place call, the objective queued now makes the count
                            // positive, and the element ends.
                            if (rqb.ArbitreConcerne.RechercherCountObjectifs() > 0)
                            {
                                faitTonBoulot.IsAtteint = true;
                                AppliquerLesEvenementsDeFinDeBoulot(rqb);
                            }
                            // The move objective is added in both cases, targeting the required
                            // position at the speed returned above.
                            rqb.ArbitreConcerne.AjouterObjectifARealiser(new ObjectifARealiser
                            {
                                ElementDESystemeAAccomplir = new DeplacementSansBallonArbitre(false)
                                {
                                    PositionAAtteindre = positionALaquelleJeDoisAller,
                                    VitesseDeDeplacement = vitesseDeplacement
                                }
                            });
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
            // The text comes from the localized resource table rather than a fixed string.
            return Localisation.GetStringFromResources("NEWSYS_10");
        }
        #endregion

        #region Methodes héritées de Filtre
        public override List<double>[] PositionsEstimees(LibTRANSVERSE.Classes.Position _positionInitiale)
        {
            List<double>[] resultat =  new List<double>[2];
            resultat[0] = new List<double>();
            resultat[1] = new List<double>();
            try
            {
                int nombreTicks = this.DureeElementEnTicks(_positionInitiale);
                // The loop bounds include 0 and the tick count, so the start position appears
                // DureeElementEnTicks + 1 times.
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
            return System.Convert.ToInt32(System.Math.Ceiling(this.DureeAttenteEnMs/(double)Systemes_CONSTANTES.INTERVAL_TICK));
        }
        public override FondamentalBasket Clone()
        {
            // Shallow copy: the clone keeps the current elapsed wait.
            return (AttendreSansBallonArbitre)this.MemberwiseClone();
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
                
                animation = Arbitres_CONSTANTES.AttendreSansBallon;

                var rangJoueurQuiALaBalle = matchParent.GetRangDuJoueurQuiALaBalle(match_en_cours);
                // A rank above -1 means a player holds the ball, so the referee faces that player;
                // otherwise it faces the ball.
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
