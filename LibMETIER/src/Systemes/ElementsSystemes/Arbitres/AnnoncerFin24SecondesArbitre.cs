/*
 * Simulates a referee signalling the end of the 24-second shot clock with a single animation. The
 * engine calls FaisTonBoulot each tick. The first advancing call picks the animation, converts its
 * length from DureeElementEnTicks into a wait in milliseconds, and records the ball's last
 * position as the gaze target. Each later call adds one interval until the wait is reached and the
 * end events are applied. GetAnimationAssociee always shows the chosen animation facing that ball
 * position. The parameterless constructor leaves IsAnnonceScoreTable at the false value set by
 * AnnonceArbitre.
 */
#region using

using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

#endregion

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    /// <summary>
    /// Element d'annonce de la fin des 24 secondes par l'arbitre
    /// </summary>
    [XmlRoot("END247456667842", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class AnnoncerFin24SecondesArbitre : AnnonceArbitre
    {
        /// <summary>
        /// Ball position captured on the first advancing tick. It is used only as the gaze target
        /// of the displayed animation, not for the per-tick position.
        /// </summary>
        private Position _positionARegarder;

        /// <summary>
		/// Accesseur pour DoitPossederLaBalle
		/// </summary>
		public override bool DoitPossederLaBalle { get { return false; } }

        /// <summary>
        /// Renvoie le type de l'instance par convertion en int
        /// </summary>
        public override int ValeurInteger { get { return 165; } }

		/// <summary>
		/// Obtient ou définit le paramètre AttenteEffectueeEnMs correspondant.
		/// </summary>
		public double AttenteEffectueeEnMs { get; set; }

		/// <summary>
		/// Obtient ou définit le paramètre DureeAttenteEnMs correspondant.
		/// </summary>
        [XmlElement("dams754")]
		public double DureeAttenteEnMs { get; set; }

        #region contructor
        /// <summary>
        /// constructeur
        /// </summary>
        public AnnoncerFin24SecondesArbitre()
        {
        }
        #endregion

        #region APIs
        /// <summary>
        /// Fait le boulot
        /// </summary>
        /// <param name="requete">la requete</param>
        /// <returns>la reponse</returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
          
            // The casts run outside the try block, so a request of another type throws to the
            // caller rather than being logged.
            ReqFaitTonBoulotArbitre req = (ReqFaitTonBoulotArbitre)requete;
            RepFaitTonBoulotArbitre rep = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);
            try
            {
                // This branch does not return early. After repeating the last state it still logs
                // and returns the response, without advancing any counter.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                }
                else
                {
                    // The animation is chosen before the duration is computed, so
                    // DureeElementEnTicks reads _AnimationChoisie.
                    if (NombreIterations == 0)
                    {
                        ChoisirLesAnimations(req);
                        DureeAttenteEnMs = DureeElementEnTicks(req.ArbitreConcerne.GetLastPosition()) * Systemes_CONSTANTES.INTERVAL_TICK;
                        _positionARegarder = new Position(req.Parent.BallonDuMatch.GetLastPosition());
                    }
                    NombreIterations++;
                    // The referee keeps its place and faces the target position for the side given
                    // by Score.IsDroite, while the displayed animation faces the ball.
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);
                    AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    // Example: a 40-tick animation with a 10 ms tick gives 400 ms, which is
                    // reached on the 40th advancing call.
                    if (AttenteEffectueeEnMs >= DureeAttenteEnMs)
                    {
                        #region Fin du boulot
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                        #endregion
                    }
                }
				Monitoring.Info ("Annoncer fin 24secondes arbitre", "matchs");

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return rep;
        }

        /// <summary>
        /// This announcement has a single animation, so the only choice is to set
        /// _AnimationChoisie.
        /// </summary>
        private void ChoisirLesAnimations(ReqFaitTonBoulotArbitre req)
        {
            try
            {
                _AnimationChoisie = Arbitres_CONSTANTES.AnnoncerFinDes24Secondes;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirLesAnimations"));
            }
        }


        /// <summary>
        /// representation textuelle de l'instance
        /// </summary>
        /// <returns>representation</returns>
		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "LibMETIER.Systemes.ElementsSystemes.Arbitres.AnnoncerFin24SecondesArbitre.#ToString()")]
		public override string ToString()
        {
            return "announces end of possession (24s violation)";

        }


        /// <summary>
        /// les positions simulées par l'IA pour anticiper l'évolution du jeu
        /// </summary>
        /// <param name="_positionInitiale">la position de départ</param>
        /// <returns>la liste des steps [x,y]</returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Member")]
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            // The referee is assumed not to move: N ticks give N+1 copies of the start point in
            // the parallel X and Y lists.
            List<double>[] positions = new List<double>[2];
            positions[0] = new List<double>();
            positions[1] = new List<double>();
            try
            {
                int nbSteps = DureeElementEnTicks(_positionInitiale);
                for (int i = 0; i <= nbSteps; i++)
                {
                    positions[0].Add(_positionInitiale.X);
                    positions[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }
            return positions;
        }

        /// <summary>
        /// Duree de l'element d'action en ticks
        /// </summary>
        /// <returns>le nombre de ticks</returns>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
                // Before the first tick _AnimationChoisie is null, and the same animation's frame
                // count is read from the constants instead, so the estimate matches the real
                // duration.
                if(_AnimationChoisie != null)
                    return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2);
                else
                    return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerFinDes24Secondes.Item2);
        }


        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "_surPlace")]
		public override FondamentalBasket Clone()
        {
            // Shallow copy: reference-type fields are shared, while the elapsed and wait values
            // are copied.
            return (AnnoncerFin24SecondesArbitre)MemberwiseClone();
        }


        #region IARepresentable

        /// <summary>
        /// Indique l'animation associee a l'action
        /// </summary>
        /// <param name="humain">l'humain concerne (un joueur)</param>
        /// <param name="matchParent">le match en cours</param>
        /// <param name="match_en_cours">l'encours du match</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // Before the first advancing tick, both _AnimationChoisie and _positionARegarder are
            // still unset when they are passed on.
            AnimationDetails animation = null;
            float vitesse_anim = 1f;
            try{
                animation = _AnimationChoisie;
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }
            return new AnimationToDisplay(animation, vitesse_anim,_positionARegarder);

        }

        #endregion

        #endregion

    }





}
