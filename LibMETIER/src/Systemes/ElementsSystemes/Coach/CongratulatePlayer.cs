/*
 * A coach action that keeps the coach in place, facing one player of his own team, for the length
 * of the Congratulate animation. When that time is reached, it lowers the player's Enervement and
 * raises his Moral once. FaisTonBoulot advances one tick per call and calls the static
 * CalculateCongratulatePlayer at completion. That method can also be called alone with another
 * coefficient.
 */
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Coachs;
using LibMETIER.Matchs.Joue.Reqs;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LibMETIER.Systemes.ElementsSystemes.Coach
{
    /// <summary>
    /// Le coach félicite un joueur de son équipe
    /// </summary>
    [XmlRoot("ASB745afZE66678fds42", Namespace = "LibMETIER.Systemes.ElementsSystemes.Coach", IsNullable = false)]
    public class CongratulatePlayer : FondamentalCoach
    {
        public override bool DoitPossederLaBalle
        {
            get
            {
                return false;
            }
        } 

        /// <summary>
        /// Elapsed time in ms, with one tick interval added per call and compared with
        /// DureeAttenteEnMs for completion.
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        [XmlElement("dams754")]
        public int DureeAttenteEnMs { get; set; }

        /// <summary>
        /// Index into Joueurs of the coach's own team, set by the constructor. It is not
        /// serialized.
        /// </summary>
        [XmlIgnore]
        public int RangPlayerToCongratulate { get; set; }
         

        public override int ValeurInteger
        {
            get { return 226; }
        }

        public CongratulatePlayer(int rang_player_to_congratulate) : base()
        {
            this.RangPlayerToCongratulate = rang_player_to_congratulate;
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

                    // While a previous action is set on the match, the coach repeats his last
                    // state and this action's counters stay put.
                    req.CoachConcerne.AjouterPosition(req.CoachConcerne.GetLastEtat());
                    return rep;
                }
                

                // The wait in ms is fixed only on the first iteration, from the Congratulate
                // animation.
                if ( this.NombreIterations == 0)
                    DureeAttenteEnMs = Representations_CONSTANTES.GetNombreDeMsFromNbImages(Representations_CONSTANTES.Congratulate.Item2);


                Position posRef = req.CoachConcerne.GetLastPosition(); // Dernière position du coach

                // The player is read again every tick, so the coach's gaze follows him while the
                // coach himself stays at posRef.
                Position posCoachLooksAt = req.Parent.Equipes[(int)req.RangEquipeDuCoachConcerne].Joueurs[this.RangPlayerToCongratulate].GetLastPosition(); // Position du joueur à féliciter

                req.CoachConcerne.AjouterPosition(posRef, posCoachLooksAt, this); 

                this.NombreIterations++;
                
                this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                       

				// The comparison uses >=, so the effects are applied once, on the first tick whose
				// elapsed total reaches the wait.
				if (this.AttenteEffectueeEnMs >= DureeAttenteEnMs)
				{

                    MatchJoue match = req.Parent;
                    JoueurMatchJoue player = match.Equipes[(int)req.RangEquipeDuCoachConcerne].Joueurs[this.RangPlayerToCongratulate];
                    CoachMatchJoue coach = req.CoachConcerne;


					// 1. calcul de l'effet des félicitations sur le joueur
					float coefficient = 1.0f;
					CalculateCongratulatePlayer(match, player, coach, coefficient);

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
            return "Congratulate player";
        }


        /// <summary>
        /// Diminue l'énervement et augmente le moral du joueur selon la gestion des joueurs du coach
        /// </summary>
        public static void CalculateCongratulatePlayer(MatchJoue match, JoueurMatchJoue player, CoachMatchJoue coach,  float coefficient = 1.0f)
        {
            try
            {
                // Influence le calme du joueur
                double poid = (0.05 * coach.CoachObjet.AttributGestionJoueur) + 0.5;
                // Next(1, 4) yields 1 to 3, so with AttributGestionJoueur 10 (poid 1.0) Enervement
                // drops by 1 to 3 times the coefficient. Both draws come from the match's shared
                // Aleatoire in a fixed order, Enervement first, so reordering or adding draws
                // changes every later random result.
                double poid2 = match.Aleatoire.Next(1, 4) * poid;

                // Influence le moral
                double poid3 = (match.Aleatoire.Next(2, 6) * poid) * coefficient;

                player.Enervement -= poid2 * coefficient;
                // The coefficient is already inside poid3, so Moral rises by Next(2, 6) × poid ×
                // coefficient. At poid 1.0 and coefficient 1, that is 2 to 5.
                player.Moral += poid3;
            }
            catch (Exception ex)
            {
                // A static method has no GetType(), so the log uses a fixed prefix.
                Monitoring.Exception(ex, "CongratulatePlayer > " + MethodInfoHelper.GetCurrentMethod() );
            }
        }


        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        { 
            List<double>[] positions = new List<double>[2];
            positions[0] = new List<double>();
            positions[1] = new List<double>();

            try
            {
                int dureeEnTicks = this.DureeElementEnTicks(_positionInitiale);

                // This is a stationary estimate. The start X and Y are added once for each tick
                // from 0 to dureeEnTicks inclusive, so N ticks give N + 1 entries.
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
            // The argument is not read. The length comes from the same Congratulate value that
            // sets the wait in ms.
            return Convert.ToInt32(Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Representations_CONSTANTES.Congratulate.Item2));
        }

        public override FondamentalBasket Clone()
        {
            // MemberwiseClone is a shallow copy, so the clone keeps the player index, the elapsed
            // time and the iteration count.
            return (CongratulatePlayer)this.MemberwiseClone();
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
                detailsAnimationAssociee = Representations_CONSTANTES.Congratulate;
                // The looked-at point comes from the state recorded for tick match_en_cours. On
                // failure, the error is logged and the animation is built with null details and a
                // new Position.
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
