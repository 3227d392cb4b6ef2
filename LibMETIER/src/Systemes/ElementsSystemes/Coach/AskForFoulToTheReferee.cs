/*
 * A coach action that keeps the coach where he stands, facing the referee nearest to him, for the
 * length of the AskingForAFoul animation, then reports itself finished. FaisTonBoulot is called
 * once per tick. Its first call fixes the wait in ms and picks the referee, and every call records
 * the coach and adds one tick of elapsed time. DureeElementEnTicks and PositionsEstimees give the
 * same length for planning, and GetAnimationAssociee turns a recorded state back into that
 * animation.
 */
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Coachs;
using LibMETIER.Matchs.Joue.Reqs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LibMETIER.Systemes.ElementsSystemes.Coach
{
    /// <summary>
    /// Le coach réclame une faute à l'arbitre le plus proche
    /// </summary>
    [XmlRoot("ASB7A45afZE66A678fds42", Namespace = "LibMETIER.Systemes.ElementsSystemes.Coach", IsNullable = false)]
    public class AskForFoulToTheReferee : FondamentalCoach
    {
        public override bool DoitPossederLaBalle
        {
            get
            {
                return false;
            }
        } 

        /// <summary>
        /// Elapsed time in ms, raised by one tick interval per FaisTonBoulot call and compared with
        /// DureeAttenteEnMs to decide completion.
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        [XmlElement("dams754")]
        public int DureeAttenteEnMs { get; set; }

        /// <summary>
        /// Index into the match's Arbitres list. It is not serialized and is chosen only on the
        /// first iteration, so a referee who later comes closer does not replace it.
        /// </summary>
        [XmlIgnore]
        public int RangRefereeToComplainTo { get; set; }
         

        public override int ValeurInteger
        {
            get { return 227; }
        }

        public AskForFoulToTheReferee() : base()
        {
            
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotCoach req = (ReqFaitTonBoulotCoach)requete;
            RepFaitTonBoulotCoach rep = (RepFaitTonBoulotCoach)base.FaisTonBoulot(req);

            try
            {
                // L'état précédent est-il l'état courant de cette action ?

                if (req.Parent.ActionPrecedente != null)
                {

                    // While the match still has a previous action, the coach repeats his last
                    // state and no counter moves, so this action's wait has not begun.
                    req.CoachConcerne.AjouterPosition(req.CoachConcerne.GetLastEtat());
                    return rep;
                }

                Position posRef = req.CoachConcerne.GetLastPosition(); // Dernière position du coach

                if ( this.NombreIterations == 0)
                {

                    DureeAttenteEnMs = Representations_CONSTANTES.GetNombreDeMsFromNbImages(Representations_CONSTANTES.AskingForAFoul.Item2);

                    // Recherche de l'arbitre le plus proche
                    double distanceMin = double.MaxValue;
                    for (int i = 0; i < req.Parent.Arbitres.Count; i++)
                    {
                        double dist = Position.RetourneDistanceEntreDeuxPositions(posRef, req.Parent.Arbitres[i].GetLastPosition());
                        // The strict comparison keeps the lowest index among referees at the same
                        // distance.
                        if (dist < distanceMin)
                        {
                            distanceMin = dist;
                            this.RangRefereeToComplainTo = i;
                        }
                    }

                }

                // The chosen referee's position is read again on every tick, so the coach's gaze
                // follows him as he moves.
                Position posCoachLooksAt = req.Parent.Arbitres[this.RangRefereeToComplainTo].GetLastPosition();

                
                // The coach's own last position is passed back unchanged, so he does not move
                // while facing the referee.
                req.CoachConcerne.AjouterPosition(posRef, posCoachLooksAt, this); 

                this.NombreIterations++;
                
                this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                   

                
				// With a 100 ms wait and a 40 ms tick, the totals run 40, 80, 120, so the third
				// call completes. A wait that is not a multiple of the tick rounds up to the next
				// whole tick.
				if (this.AttenteEffectueeEnMs >= DureeAttenteEnMs)
				{
					 
					rep.IsAtteint = true;

					this.AppliquerLesEvenementsDeFinDeBoulot(req);
				}
				
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;
        }

        public override string ToString()
        {
            return "Asking for a foul to the referee";
        }

        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        { 
            // Index 0 holds X values and index 1 holds Y values. The loop runs from 0 to
            // dureeEnTicks inclusive, so a 5-tick action gives 6 copies of the start point in each
            // list.
            List<double>[] positions = new List<double>[2];
            positions[0] = new List<double>();
            positions[1] = new List<double>();

            try
            {
                int dureeEnTicks = this.DureeElementEnTicks(_positionInitiale);

                for (int i = 0; !(i > dureeEnTicks); i++)
                {
                    
                    positions[0].Add(_positionInitiale.X);
                    positions[1].Add(_positionInitiale.Y);
                     
                }


            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return positions;
        }

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // The argument is not read. The length comes from the same AskingForAFoul value that
            // FaisTonBoulot uses for its wait in ms.
            return Convert.ToInt32(Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Representations_CONSTANTES.AskingForAFoul.Item2));
        }

        public override FondamentalBasket Clone()
        {
            // MemberwiseClone is a shallow copy, so the clone keeps the current elapsed time,
            // referee index and iteration count.
            return (AskForFoulToTheReferee)this.MemberwiseClone();
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            Position vers = new Position();
            AnimationDetails detailsAnimationAssociee = null;
            float facteurVitesse = 1.0f;
            try
            {
                EtatHumain etat = humain.GetEtatFromTicks(match_en_cours);
                 
                // Consulter l'état pour déterminer quelle animation lancer
                detailsAnimationAssociee = Representations_CONSTANTES.AskingForAFoul;
                // Only the facing point varies, and it comes from the state recorded for tick
                // match_en_cours.
                vers = etat.PositionQueJeRegarde;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }


            return new AnimationToDisplay(detailsAnimationAssociee, facteurVitesse, vers);
        }
    }
}
