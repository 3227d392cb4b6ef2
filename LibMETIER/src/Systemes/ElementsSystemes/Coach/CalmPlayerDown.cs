/*
 * A coach action that keeps the coach in place, facing one player of his own team, for the length
 * of the CalmDown animation. On the tick that length is reached, it lowers that player's
 * Enervement once. FaisTonBoulot advances one tick per call and calls the static
 * CalculateCalmPlayerDown at completion. That method holds the formula and can also be called on
 * its own with a different coefficient.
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
    /// Le coach calme un joueur de son équipe
    /// </summary>
    [XmlRoot("ASB745afZE66678fds42", Namespace = "LibMETIER.Systemes.ElementsSystemes.Coach", IsNullable = false)]
    public class CalmPlayerDown : FondamentalCoach
    {
        public override bool DoitPossederLaBalle
        {
            get
            {
                return false;
            }
        } 

        /// <summary>
        /// Elapsed time in ms, with one tick interval added per call until it reaches
        /// DureeAttenteEnMs.
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        [XmlElement("dams754")]
        public int DureeAttenteEnMs { get; set; }

        /// <summary>
        /// Index into Joueurs of the coach's own team, given at construction. It is not serialized.
        /// </summary>
        [XmlIgnore]
        public int RangPlayerToCalmDown { get; set; }
         

        public override int ValeurInteger
        {
            get { return 225; }
        }

        public CalmPlayerDown(int rang_player_to_calmdown) : base()
        {
            this.RangPlayerToCalmDown = rang_player_to_calmdown;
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
                    // state and no counter moves, so the calming has not started.
                    req.CoachConcerne.AjouterPosition(req.CoachConcerne.GetLastEtat());
                    return rep;
                }
                

                // The wait in ms is fixed only on the first iteration, from the CalmDown
                // animation.
                if ( this.NombreIterations == 0)
                   DureeAttenteEnMs = Representations_CONSTANTES.GetNombreDeMsFromNbImages(Representations_CONSTANTES.CalmDown.Item2);


                Position posRef = req.CoachConcerne.GetLastPosition(); // Dernière position du coach

                // The team index comes from RangEquipeDuCoachConcerne. The player is read again
                // every tick, so the coach keeps facing him as he moves while the coach himself
                // stays at posRef.
                Position posCoachLooksAt = req.Parent.Equipes[(int)req.RangEquipeDuCoachConcerne].Joueurs[this.RangPlayerToCalmDown].GetLastPosition(); // Position du joueur à calmer

                req.CoachConcerne.AjouterPosition(posRef, posCoachLooksAt, this); 

                this.NombreIterations++;
                
                this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                       

				// The comparison uses >=, so the effect lands once, on the first tick whose total
				// reaches the wait. The early-return branch above never applies it.
				if (this.AttenteEffectueeEnMs >= DureeAttenteEnMs)
				{

                    MatchJoue match = req.Parent;
                    JoueurMatchJoue player = match.Equipes[(int)req.RangEquipeDuCoachConcerne].Joueurs[this.RangPlayerToCalmDown];
                    CoachMatchJoue coach = req.CoachConcerne;


                    

					// 1. calcul de l'effet du coach sur le calme du joueur
					float coefficient = 1.0f;
					CalculateCalmPlayerDown(match, player, coach, coefficient);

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

         
        /// <summary>
        /// Diminue l'énervement du joueur selon la gestion des joueurs du coach
        /// </summary>
        public static void CalculateCalmPlayerDown(MatchJoue match, JoueurMatchJoue player, CoachMatchJoue coach,  float coefficient = 1.0f)
        {
            try
            {
                // Influence le calme du joueur
                double poid = (0.05 * coach.CoachObjet.AttributGestionJoueur) + 0.5;
                // Next(2, 5) excludes its upper bound, so the factor is 2, 3 or 4. With
                // AttributGestionJoueur 10, poid is 0.05 × 10 + 0.5 = 1.0 and the drop is 2 to 4.
                // With 20, poid is 1.5 and the drop is 3 to 6. Each draw advances the match's
                // shared Aleatoire, so adding or moving draws changes later random results.
                double poid2 = match.Aleatoire.Next(2, 5) * poid;

                // The coefficient scales the drop linearly, so 0.5 halves it.
                player.Enervement -= poid2 * coefficient;
            }
            catch (Exception ex)
            {
                // A static method has no GetType(), so the log uses a fixed prefix.
                Monitoring.Exception(ex, "Calmplayerdown > " + MethodInfoHelper.GetCurrentMethod() );
            }
        }

        public override string ToString()
        {
            return "Calm down player";
        }

        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        { 
            List<double>[] positions = new List<double>[2];
            positions[0] = new List<double>();
            positions[1] = new List<double>();

            try
            {
                int dureeEnTicks = this.DureeElementEnTicks(_positionInitiale);

                // The coach is assumed not to move. Each list gets the start X or Y once for every
                // tick from 0 to dureeEnTicks inclusive, so N ticks give N + 1 entries.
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
            // The argument is not read. The length comes from the same CalmDown value that sets
            // the wait in ms.
            return Convert.ToInt32(Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Representations_CONSTANTES.CalmDown.Item2));
        }

        public override FondamentalBasket Clone()
        {
            // MemberwiseClone is a shallow copy, so the clone keeps the target player index and
            // the current progress.
            return (CalmPlayerDown)this.MemberwiseClone();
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
                detailsAnimationAssociee = Representations_CONSTANTES.CalmDown;
                // The looked-at point comes from the state recorded for tick match_en_cours. If
                // that read fails, the error is logged and the animation is built with null
                // details and a new Position.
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
