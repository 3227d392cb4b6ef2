/*
 * A player action that holds the player at his last recorded state for the length of the
 * SeLeverApresEtreTombe animation, then reports completion. FaisTonBoulot runs once per tick. It
 * fixes the wait in ms on its first call, then re-records the player's last state and adds one
 * tick on each call until the wait is reached. FaisTonBoulotRapidement finishes in one call with
 * no state recorded. GetAnimationAssociee returns the same animation, pointed at the state's
 * looked-at position.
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
    /// Le joueur se relève après être tombé
    /// </summary>
    [XmlRoot("ASB7S4D56766", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class StandUpFromTheGround : FondamentalOffensif
    {
        /// <summary>
        /// Elapsed time in ms, with one tick interval added per FaisTonBoulot call.
        /// </summary>
        public double AttenteEffectueeEnMs;
        /// <summary>
        /// Wait length in ms, set on the first iteration as ticks × tick interval.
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
            get { return 73; }
        }

        public StandUpFromTheGround() : base() { }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
               

                if ( (req.Parent.ActionPrecedente != null) )
                {

                    // While the match still has a previous action, the player repeats his last
                    // state and the counters stay put, so standing up has not begun.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                    return rep;
                }
                

                // Première fois que la méthode est appelée.
                if ( this.NombreIterations == 0)
                    DureeAttenteEnMs = Convert.ToInt32(this.DureeElementEnTicks(null) * Systemes_CONSTANTES.INTERVAL_TICK);

                this.NombreIterations++;

               
                // Re-recording the last state means the player does not move during the action.
                req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());

                this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;

                this.FatiguerLeJoueur(req);

                // For example, 8 ticks at 40 ms give 320 ms. The total reaches 320 on the 8th
                // call, and >= completes it there.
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

        /// <summary>
        /// This is the single-call variant. Unless a previous action is still set, it marks
        /// completion and applies the end events immediately, recording no position.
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
                {

                    return rep;
                }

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
            return "Standing from the ground";
        }

        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {


            List<double>[] positions = new List<double>[2];
            positions[0] = new List<double>();
            positions[1] = new List<double>();

            try
            {
                int dureeEnTicks = this.DureeElementEnTicks(_positionInitiale);

                // The player is assumed not to move. The start X and Y are added for each tick
                // from 0 to dureeEnTicks inclusive, giving N + 1 entries for N ticks.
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
            // The position argument is not read, so FaisTonBoulot can pass null.
            return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Representations_CONSTANTES.SeLeverApresEtreTombe.Item2);
        }

        public override FondamentalBasket Clone()
        {
            // MemberwiseClone is a shallow copy that keeps the current elapsed time and iteration
            // count.
            return (StandUpFromTheGround)this.MemberwiseClone();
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
                detailsAnimationAssociee = Representations_CONSTANTES.SeLeverApresEtreTombe;
                // Only the looked-at point varies, taken from the state at tick match_en_cours. If
                // that read fails, the error is logged and the animation is built with null
                // details.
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
