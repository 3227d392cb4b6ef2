/*
 * Simulates a referee signalling an offensive foul, with the call arm chosen from the side given
 * by Score.IsDroite. In score-table mode, the fouling player's jersey number and the possession
 * direction follow the call. FaisTonBoulot runs once per match tick. On the first call,
 * ChoisirLesAnimations fixes the animations, the gaze target and the phase ticks, and the total
 * wait derived from DureeElementEnTicks is stored in DureeAttenteEnMs. Each tick adds one interval
 * to AttenteEffectueeEnMs until the wait is reached and the end events are applied.
 * GetAnimationAssociee maps a match tick to a phase using the stored phase ticks.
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
    /// Element d'annonce d'une faute offensive de l'arbitre
    /// </summary>
    [XmlRoot("REFOFFCALL7456667842", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class AnnoncerFauteOffensiveArbitre : AnnonceArbitre
    {        
        /// <summary>
        /// The fouling player supplies the jersey number and, outside score-table mode, the gaze
        /// position.
        /// </summary>
        private JoueurMatchJoue _joueurQuiCommetLaFaute;
        private byte _rangDuJoueurQuiCommetLaFaute;
        /// <summary>
        /// Pause in milliseconds between animations. It starts at 50 and is set to 0 by
        /// ChoisirLesAnimations outside score-table mode.
        /// </summary>
        private int _attenteEntreLesDeuxAnimations;

        /// <summary>
        /// Possession-direction signal shown last in score-table mode; null otherwise.
        /// </summary>
        private AnimationDetails _AnimationAnnonceSuite;
        private AnimationDetails _AnimationAnnonceFautif;

        /// <summary>
        /// Absolute match ticks at which phases start, in the order Attente, AnnonceFautif,
        /// Attente2, AnnonceSuite. They are computed only in score-table mode.
        /// </summary>
        private int _encoursDebutAttente;
        private int _encoursDebutAnnonceSuite;
        private int _encoursDebutAttente2;
        private int _encoursDebutAnnonceFautif;

        /// <summary>
        /// Gaze target sent with each displayed animation: the score table or the fouling player's
        /// last position. The per-tick position added in FaisTonBoulot faces GetPositionCible
        /// instead.
        /// </summary>
        private Position _positionARegarder;

        private byte _typeFaute;

		/// <summary>
		/// Accesseur pour DoitPossederLaBalle
		/// </summary>
		public override bool DoitPossederLaBalle { get { return false; } }

        /// <summary>
        /// Renvoie le type de l'instance par convertion en int
        /// </summary>
        public override int ValeurInteger { get { return 155; } }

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
        /// <param name="joueurQuiCommetLaFaute">le joueur qui commet la faute</param>
        /// <param name="rang_equipe_du_joueur">le rang de l'equipe du joueur</param>
        /// <param name="isAnnonceScoreTable">si l'annonce se faire en donnant l'info a la table de marque</param>
        /// <param name="type_faute">le type de faute offensive</param>
        public AnnoncerFauteOffensiveArbitre(JoueurMatchJoue joueurQuiCommetLaFaute, byte rang_equipe_du_joueur, bool isAnnonceScoreTable, byte type_faute)
        {
            _joueurQuiCommetLaFaute = joueurQuiCommetLaFaute;
            _rangDuJoueurQuiCommetLaFaute = rang_equipe_du_joueur;
            _attenteEntreLesDeuxAnimations = 50;
            IsAnnonceScoreTable = isAnnonceScoreTable;
            _typeFaute = type_faute;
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
          
            // The casts run outside the try block, so a wrong type throws to the caller. The total
            // wait is kept in the public DureeAttenteEnMs property, which is marked for XML
            // serialization.
            ReqFaitTonBoulotArbitre req = (ReqFaitTonBoulotArbitre)requete;
            RepFaitTonBoulotArbitre rep = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);
            try
            {
                // While a previous action is pending, the referee repeats its last state and both
                // counters stay unchanged.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                    return rep;
                }
                // First advancing tick only: the animations are chosen before the duration is
                // computed, so DureeElementEnTicks uses them rather than its fallback.
                if (NombreIterations == 0)
                {
                    ChoisirLesAnimations(req);
                    DureeAttenteEnMs = DureeElementEnTicks(req.ArbitreConcerne.GetLastPosition()) * Systemes_CONSTANTES.INTERVAL_TICK;
                }
                NombreIterations++;
                // Each tick the referee keeps its place and faces the target position for the side
                // given by Score.IsDroite.
                req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);
                AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                // Example: a 25-tick duration with a 10 ms tick sets a 250 ms wait, which is
                // reached on the 25th advancing call.
                if (AttenteEffectueeEnMs >= DureeAttenteEnMs)
                {
                    #region Fin du boulot
                    rep.IsAtteint = true;
                    AppliquerLesEvenementsDeFinDeBoulot(req);
                    #endregion
                }
				Monitoring.Info ("Annoncer faute offensive arbitre", "matchs");

            }
            catch (Exception e)
            {
                // After an error the response is returned as it stands, and the next tick
                // continues from the current counters.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return rep;
        }

        /// <summary>
        /// The call animation depends only on the side. Score-table mode adds the jersey number and
        /// the possession-direction signal on that same side.
        /// </summary>
        private void ChoisirLesAnimations(ReqFaitTonBoulotArbitre req)
        {
            try
            {
                if (req.Parent.Score.IsDroite)
                    _AnimationChoisie = Arbitres_CONSTANTES.AnnoncerFauteOffensiveBrasDroit;
                else
                    _AnimationChoisie = Arbitres_CONSTANTES.AnnoncerFauteOffensiveBrasGauche;

                if (IsAnnonceScoreTable)
                {
                    _AnimationAnnonceFautif = Arbitres_CONSTANTES.AnnonceDesNumeros(_joueurQuiCommetLaFaute.NumeroMaillot);                    
                    _positionARegarder = new Position(Terrain_CONSTANTES.POSITION_TABLE_DE_MARQUE);

                    // Phase ticks chain as: call frames plus one, pause, number frames plus one,
                    // pause. With tick 200, a 10-tick call, a 5-tick pause and a 6-tick number,
                    // they are 210, 215, 221 and 226.
                    _encoursDebutAttente = req.ArbitreConcerne.GetEnCours() + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2 + 1);
                    _encoursDebutAnnonceFautif = _encoursDebutAttente + Convert.ToInt32(_attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK);
                    _encoursDebutAttente2 = _encoursDebutAnnonceFautif + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationAnnonceFautif.Item2 + 1);
                    _encoursDebutAnnonceSuite = _encoursDebutAttente2 + Convert.ToInt32(_attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK);

                    if (req.Parent.Score.IsDroite)
                    {
                        _AnimationAnnonceSuite = Arbitres_CONSTANTES.AnnoncerSensPossessionBrasDroit;
                    }
                    else
                    {
                        _AnimationAnnonceSuite = Arbitres_CONSTANTES.AnnoncerSensPossessionBrasGauche;
                    }
                                        

                }
                else
                {
                    // Outside score-table mode only the call is shown. The pause is zeroed for
                    // this instance, and _AnimationAnnonceFautif keeps its previous value.
                    _positionARegarder = new Position(_joueurQuiCommetLaFaute.GetLastPosition());
                    _AnimationAnnonceSuite = null;
                    _attenteEntreLesDeuxAnimations = 0;
                    
                }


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
		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "LibMETIER.Systemes.ElementsSystemes.Arbitres.AnnoncerFauteOffensiveArbitre.#ToString()")]
		public override string ToString()
        {
            if (IsAnnonceScoreTable)
                return "Referee explains the offensive foul to the score table";
            return "Referee Calls Offensive Foul";

        }


        /// <summary>
        /// les positions simulées par l'IA pour anticiper l'évolution du jeu
        /// </summary>
        /// <param name="_positionInitiale">la position de départ</param>
        /// <returns>la liste des steps [x,y]</returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Member")]
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            // The referee is assumed not to move: the lists hold the start point once per tick of
            // the duration, plus once more.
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
            // Before the animations are chosen, score-table mode uses a fixed estimate built from
            // the right-arm call, the number for jersey 0 and the right-arm possession signal,
            // with both pauses.
            if (IsAnnonceScoreTable)
            {
                // Only the call and the follow-up are checked. ChoisirLesAnimations assigns
                // _AnimationAnnonceFautif before _AnimationAnnonceSuite, so once the follow-up is
                // set, the number announcement is set too.
                if (_AnimationChoisie != null && _AnimationAnnonceSuite != null)
                    return 
                        Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2) 
                        + Convert.ToInt32(_attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK) 
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationAnnonceFautif.Item2)
                        + Convert.ToInt32(_attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationAnnonceSuite.Item2);
                else
                    return 
                        Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerFauteOffensiveBrasDroit.Item2)
                        + Convert.ToInt32(_attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK) 
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnonceDesNumeros(0).Item2)
                        + Convert.ToInt32(_attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerSensPossessionBrasDroit.Item2);
            }
            else
            {
                // Outside score-table mode the duration is the call alone, since no pause or
                // number follows.
                if (_AnimationChoisie != null)
                    return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2);
                else
                    return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerFauteOffensiveBrasDroit.Item2);
            }
        }


        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "_surPlace")]
		public override FondamentalBasket Clone()
        {
            // Shallow copy: reference-type fields are shared, while value fields such as the phase
            // ticks and the pause are copied.
            return (AnnoncerFauteOffensiveArbitre)MemberwiseClone();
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
            // Score-table phases are the call, a pause, the jersey number, a pause, and then the
            // possession direction from _encoursDebutAnnonceSuite on. With phase ticks 210, 215,
            // 221 and 226, tick 224 falls in the second pause.
            AnimationDetails animation = null;
            float vitesse_anim = 1f;
            try{
                if (IsAnnonceScoreTable)
                {
                    if (match_en_cours < _encoursDebutAttente)
                        animation = _AnimationChoisie;
                    else if (match_en_cours < _encoursDebutAnnonceFautif)
                        animation = Arbitres_CONSTANTES.AttendreSansBallon;
                    else if (match_en_cours < _encoursDebutAttente2)
                        animation = _AnimationAnnonceFautif;
                    else if (match_en_cours < _encoursDebutAnnonceSuite)
                        animation = Arbitres_CONSTANTES.AttendreSansBallon;
                    else
                        animation = _AnimationAnnonceSuite;

                }
                else
                {
                    // Without the score table, the call animation is shown for the whole duration.
                    animation = _AnimationChoisie;
                }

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
