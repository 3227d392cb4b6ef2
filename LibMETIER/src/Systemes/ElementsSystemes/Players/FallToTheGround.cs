/*
 * A player action that holds the player at his last recorded state for the length of the Tomber
 * animation, then reports completion. FaisTonBoulot is the tick-by-tick path. It fixes the wait in
 * ms on its first call, then re-records the player's last state and adds one tick on each call.
 * FaisTonBoulotRapidement completes in a single call without recording any state.
 * GetAnimationAssociee maps a recorded state to the Tomber animation.
 */
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace LibMETIER.Systemes.ElementsSystemes.Players
{
    /// <summary>
    /// Le joueur tombe au sol
    /// </summary>
    [XmlRoot("ASB7S4D5666", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class FallToTheGround : FondamentalOffensif
    {
        /// <summary>
        /// Elapsed time in ms, with one tick interval added per FaisTonBoulot call.
        /// </summary>
        public double AttenteEffectueeEnMs;
        /// <summary>
        /// Wait length in ms, computed on the first iteration as ticks × tick interval.
        /// </summary>
        private int DureeAttenteEnMs
        {
            get;
            set;
        }

        public override bool DoitPossederLaBalle
        {
            get
            {
                return false;
            }
        } 

        public override int ValeurInteger
        {
            get { return 72; }
        }

        public FallToTheGround() : base() { }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
                UnityEngine.Debug.LogWarning("Faistonboutlo fallToTheground");
                
                if ( (req.Parent.ActionPrecedente != null) )
                {

                    // While the match still has a previous action, the player repeats his last
                    // state and no counter moves, so the fall has not started.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                    return rep;
                }


                // Première fois que la méthode est appelée.
                if ( this.NombreIterations == 0)
                    DureeAttenteEnMs = Convert.ToInt32(this.DureeElementEnTicks(null) * Systemes_CONSTANTES.INTERVAL_TICK);

                this.NombreIterations++;

               
                // Re-recording the last state means the tick adds no movement.
                req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());

                this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;

                this.FatiguerLeJoueur(req);

                // For example, 10 ticks at 40 ms give a 400 ms wait. The total reaches 40 × 10 =
                // 400 on the 10th call, and >= completes it there.
                if (this.AttenteEffectueeEnMs >= DureeAttenteEnMs)
                {
                    Debug.LogWarning("done fallToTheground");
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
        /// This is the single-call variant. Unless a previous action is still set, it marks
        /// completion and applies the end events at once, without adding any position.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
               

                // With a previous action set, it returns the base response without marking
                // completion.
                if (req.Parent.ActionPrecedente != null)                
                    return rep;

                FatiguerLeJoueur(req, duree_de_l_action_en_ticks);


                rep.IsAtteint = true;
                AppliquerLesEvenementsDeFinDeBoulot(req);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;
        }

        public override string ToString()
        {
            return "Falling to the ground";
        }

        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {


            List<double>[] positions = new List<double>[2];
            positions[0] = new List<double>();
            positions[1] = new List<double>();

            try
            {
                int dureeEnTicks = this.DureeElementEnTicks(_positionInitiale);

                // The player is assumed not to move. The start X and Y are added once for each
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
            // The position argument is not read, which is why FaisTonBoulot can pass null.
            return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Representations_CONSTANTES.Tomber.Item2);
        }

        public override FondamentalBasket Clone()
        {
            // MemberwiseClone is a shallow copy, so the clone keeps the elapsed time and the
            // iteration count.
            return (FallToTheGround)this.MemberwiseClone();
        }

        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req, int duree = 0)
        {
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            Position vers = new Position();
            AnimationDetails detailsAnimationAssociee = null;
            float facteurVitesse = 1.0f;
            try
            {
                EtatHumain etat = humain.GetEtatFromTicks(match_en_cours);
                bool isDroite = matchParent.Score.IsDroite;

                // Consulter l'état pour déterminer quelle animation lancer
                detailsAnimationAssociee = Representations_CONSTANTES.Tomber;
                // The animation is always Tomber. Only the looked-at point, taken from the state
                // at tick match_en_cours, varies.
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
