/*
 * Keeps a substitute waiting on the bench for a set time while the match is played. On each tick
 * FaisTonBoulot adds a position to the player; when the match holds no pending ActionPrecedente it
 * also counts one tick of waiting and applies bench fatigue and morale. The duration in ticks is
 * derived from DureeAttenteEnMs, and PositionsEstimees repeats the start position over it. The
 * player is drawn seated, offset from his stored position.
 */
using System;
using System.Collections.Generic;

using LibCONSTANTES.Systemes;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs;
using LibCONSTANTES.Matchs;
using System.Xml.Serialization;

namespace LibMETIER.Systemes.ElementsSystemes.Remplacant
{
    //AttendreSansBallon
    public class AttendreRemplacant : FondamentalBasket
    {
        public override bool DoitPossederLaBalle
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Fixed value of 40 for this element.
        /// </summary>
        public override int ValeurInteger
        {
            get
            {
                return 40;
            }
        }

        /// <summary>
        /// Strict waiting keeps the player in place but turns him to the target position; otherwise
        /// he keeps the direction he was looking in.
        /// </summary>
        public bool IsAttenteStricte { get; set; }
        /// <summary>
        /// Milliseconds waited so far, one tick added per tick; not reset by Clone, which copies
        /// it.
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        [XmlElement("dams754")]
        public int DureeAttenteEnMs { get; set; }

        public AttendreRemplacant()
            : base()
        {
            
            AttenteEffectueeEnMs = 0.0;
        }


        #region methodes principales

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur reqJoueur = (ReqFaitTonBoulotJoueur)requete;
            // The base response is returned as is; this element only adds positions and fatigue.
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(reqJoueur);
            try
            {
                // While the match holds a pending ActionPrecedente the last state is repeated as
                // it is, with no wait counted and no fatigue added.
                if (reqJoueur.Parent.ActionPrecedente != null)
                {
                    reqJoueur.JoueurConcerne.AjouterPosition(reqJoueur.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    if (this.IsAttenteStricte)
                    {
                        reqJoueur.JoueurConcerne.AjouterPosition(reqJoueur.JoueurConcerne.GetLastPosition(), reqJoueur.Parent.GetPositionCible(reqJoueur.Parent.Score.IsDroite), this);
                    }
                    else
                    {
                        EtatHumain ecle = reqJoueur.JoueurConcerne.GetLastEtat();
                        reqJoueur.JoueurConcerne.AjouterPosition(ecle.PositionOuJeSuis, ecle.PositionQueJeRegarde, this);
                    }

                    // One tick's length is added to the wait and the bench fatigue is applied once
                    // per counted tick.
                    this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    this.FatiguerLeJoueur(reqJoueur);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return rep;
        }

        public override List<Double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] lepos = new List<double>[2];
            lepos[0] = new List<double>(); lepos[1] = new List<double>();
            try
            {
                int temps = this.DureeElementEnTicks(_positionInitiale);
                // The bound is inclusive, so a duration of n ticks gives n + 1 entries; a duration
                // of 0 still gives one.
                for (int i = 0; i <= temps; i++)
                {
                    lepos[0].Add(_positionInitiale.X);
                    lepos[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return lepos;
        }

        /// <summary>
        /// Rounds up, so a wait that is not a whole number of ticks gets one more tick; 0 ms gives
        /// 0 ticks.
        /// </summary>
        public override Int32 DureeElementEnTicks(Position _positionInitiale)
        {
            return Convert.ToInt32(Math.Ceiling(this.DureeAttenteEnMs / (double)Systemes_CONSTANTES.INTERVAL_TICK));
        }

        public override FondamentalBasket Clone()
        {
            // A shallow copy: reference fields are shared with the original.
            return ((AttendreRemplacant)this.MemberwiseClone());
        }

        public override AnimationToDisplay GetAnimationAssociee(LibMETIER.Matchs.HumainMatch humain, LibMETIER.Matchs.Joue.MatchJoue matchParent, int match_en_cours)
        {
            Position tmpPosJoueur = humain.GetPositionFromTicks(match_en_cours);            
            // The seated animation is drawn 40 units further along Y than the player's stored
            // position, at speed 1.
            return new AnimationToDisplay(Representations_CONSTANTES.Assis, 1, new Position(tmpPosJoueur.X,tmpPosJoueur.Y + 40, tmpPosJoueur.Z));
        }

        #endregion methodes principales

        #region sous methodes

        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req)
        {
            // A fixed positive amount per call, unlike the movement-based change applied to
            // players on court.
            req.JoueurConcerne.Fatigue += 0.002555555;
            MoralRemplacant(req.JoueurConcerne);
        }

        #endregion sous methodes
    }
}
