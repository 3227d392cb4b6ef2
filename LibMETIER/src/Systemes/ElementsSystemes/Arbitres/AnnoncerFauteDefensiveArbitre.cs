/*
 * Simulates a referee signalling a defensive foul, either on the spot toward the player who fouled
 * or as a longer explanation toward the score table. AnnonceArbitre is the shared base of these
 * announcement elements. The engine calls FaisTonBoulot once per match tick. On the first call,
 * ChoisirAnimations picks the animations, the gaze target and the tick at which each phase starts,
 * and DureeElementEnTicks turns those animations into a total wait in milliseconds. Every call
 * then adds one tick interval to AttenteEffectueeEnMs until that wait is reached.
 * GetAnimationAssociee uses the stored phase ticks to choose what to display, and
 * PositionsEstimees reuses the same duration for AI planning.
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
    /// Element d'annonce de l'arbitre
    /// </summary>
    public class AnnonceArbitre : FondamentalArbitre
    {
        /// <summary>
        /// indique s'il communique son action à la tablle de marque
        /// </summary>
        public bool IsAnnonceScoreTable;

        /// <summary>
        /// Constructor
        /// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public AnnonceArbitre()
        {
            // The base constructor body runs before any subclass constructor body, so no
            // score-table announcement stays the default unless the subclass sets it. CanBeDeleted
            // is set to false for every announcement.
            IsAnnonceScoreTable = false;
            CanBeDeleted = false;
        }
    }

    /// <summary>
    /// Element d'annonce de l'arbitre
    /// </summary>
    [XmlRoot("REFCALLDEF7456667842", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class AnnoncerFauteDefensiveArbitre : AnnonceArbitre
    {
        #region Member Variables
        /// <summary>
        /// Temps a attendre avant de commencer avant d'appliquer les evennements
        /// </summary>
        private double _dureeAttente;
        
        /// <summary>
        /// Joueur ayant commis la faute
        /// </summary>
        private JoueurMatchJoue _joueurQuiCommetLaFaute;

        /// <summary>
        /// Rang du JOUEUR ayant fait FAUTE dans L'equipe
        /// </summary>
        private byte _rangDuJoueurQuiCommetLaFaute;

        /// <summary>
        /// Position a regarder
        /// </summary>
        private Position _positionRegardee;

        /// <summary>
        /// NB de lancers francs accordés suite a la faute
        /// </summary>
        private byte _nombreLancers;

        /// <summary>
        /// indique si le lancer franc est un "un plus un"
        /// </summary>
        private bool _isOneAndOneLf;

        /// <summary>
        /// Temps d'attente entre les deux animations
        /// </summary>
        private int _attenteEntreLesDeuxAnimations;

        /// <summary>
        /// Jersey-number announcement shown in score-table mode; ChoisirAnimations sets it to null
        /// in the other mode.
        /// </summary>
        private AnimationDetails _AnimationAnnonceFautif;
        /// <summary>
        /// Last phase of the score-table sequence: the free-throw count signal when throws are
        /// awarded, otherwise the possession-direction arm. It is set to null outside score-table
        /// mode.
        /// </summary>
        private AnimationDetails _AnimationAnnonceSuite;

        /// <summary>
        /// Absolute match ticks, on the scale returned by GetEnCours, at which each phase starts.
        /// Each one is computed from the previous one in the order Attente, AnnonceFautif,
        /// Attente2, AnnonceSuite. They are set only in score-table mode and read by
        /// GetAnimationAssociee.
        /// </summary>
        private int _encoursDebutAttente;
        private int _encoursDebutAttente2;
        private int _encoursDebutAnnonceFautif;
        private int _encoursDebutAnnonceSuite;

        /// <summary>
        /// 1 selects holding and 2 selects push; 0 or any other value selects the generic call (see
        /// ChoisirAnimations).
        /// </summary>
        private byte _typeFaute;

        #endregion


		/// <summary>
		/// Accesseur pour DoitPossederLaBalle
		/// </summary>
		public override bool DoitPossederLaBalle { get { return false; } }

        /// <summary>
        /// Renvoie le type de l'instance par convertion en int
        /// </summary>
        public override int ValeurInteger { get { return 154; } }

		/// <summary>
		/// Obtient ou définit le paramètre AttenteEffectueeEnMs correspondant.
		/// </summary>
		public double AttenteEffectueeEnMs { get; set; }

        #region contructor
        /// <summary>
        /// constructeur
        /// </summary>
        /// <param name="joueur_qui_commet_la_faute">le joueur qui commet la faute</param>
        /// <param name="rang_equipe_du_joueur">le rang de l'equipe du joueur qui a commi la faute</param>
        /// <param name="nbLancers">nombre de lancers</param>
        /// <param name="isOneAndOneLF">si le lancer franc est un "un plus un"</param>
        /// <param name="isAnnonceScoreTable">si l'annonce se faire en donnant l'info a la table de marque</param>
        /// <param name="type_faute_defensive">le type de faute defensive cohld ou PushOrPull</param>
        public AnnoncerFauteDefensiveArbitre(JoueurMatchJoue joueur_qui_commet_la_faute, byte rang_equipe_du_joueur, byte nbLancers, bool isOneAndOneLF, bool isAnnonceScoreTable, byte type_faute_defensive)
        {
            IsAnnonceScoreTable = isAnnonceScoreTable;
            _joueurQuiCommetLaFaute = joueur_qui_commet_la_faute;
            _rangDuJoueurQuiCommetLaFaute = rang_equipe_du_joueur;
            _nombreLancers = nbLancers;
            // Pause in milliseconds between consecutive animations. It is divided by the tick
            // interval to get ticks, so a 10 ms tick turns it into 5 ticks.
            _attenteEntreLesDeuxAnimations = 50;
            _typeFaute = type_faute_defensive;
            _isOneAndOneLf = isOneAndOneLF;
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
            // These casts run before the try block, so a request or base response of another type
            // throws to the caller instead of being logged.
            ReqFaitTonBoulotArbitre req = (ReqFaitTonBoulotArbitre)requete;
            RepFaitTonBoulotArbitre rep = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);
            try
            {
                // While a previous action is still pending, the referee only repeats its last
                // state. NombreIterations and the elapsed time stay unchanged, so the element does
                // not advance.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                    return rep;
                }
                // Setup runs on the first advancing tick only, because the phase ticks are
                // anchored on the referee's current tick. The duration is computed after the
                // animations are chosen, so DureeElementEnTicks uses them instead of its fallback
                // estimate.
                if (NombreIterations == 0)              
                {
                    ChoisirAnimations(req);
                    // Example: a duration of 30 ticks with a 10 ms tick gives a 300 ms wait.
                    _dureeAttente = DureeElementEnTicks(req.ArbitreConcerne.GetLastPosition()) * Systemes_CONSTANTES.INTERVAL_TICK;
                }
                NombreIterations++;
                // The referee keeps its last position and faces _positionRegardee for this tick.
                req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastPosition(), _positionRegardee, this);
                AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                // With a 300 ms wait and a 10 ms tick, the check first succeeds on the 30th
                // advancing call. That call marks the element reached and applies its end events.
                if (AttenteEffectueeEnMs >= _dureeAttente)
                {
                    #region Fin du boulot
                    rep.IsAtteint = true;
                    AppliquerLesEvenementsDeFinDeBoulot(req);
                    #endregion
                }
				Monitoring.Info ("Annoncer faute défensive arbitre, nb lfs :" + _nombreLancers, "matchs");

				
            }
            catch (Exception e)
            {
                // After an error, the response is returned as it stands, so IsAtteint keeps
                // whatever value the base call gave it.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return rep;
        }

        /// <summary>
        /// Chooses the call animation from the foul type. In score-table mode it also sets the gaze
        /// target, the jersey announcement, the follow-up signal and the phase ticks. Otherwise it
        /// clears both extra animations and makes the referee face the fouling player's last
        /// position.
        /// </summary>
        private void ChoisirAnimations(ReqFaitTonBoulotArbitre req)
        {
            try
            {
                switch (_typeFaute)
                {
                    // Value 0, and any value other than 1 or 2, falls to the generic defensive
                    // call.
                    case 0:
                    default:
                        _AnimationChoisie = Arbitres_CONSTANTES.AnnoncerFauteDefensive;
                        break;

                    case 1:
                        _AnimationChoisie = Arbitres_CONSTANTES.AnnoncerFauteDefensiveHolding;
                        break;

                    case 2:
                        _AnimationChoisie = Arbitres_CONSTANTES.AnnoncerFauteDefensivePush;
                        break;
                }

                if(IsAnnonceScoreTable)
                {
                    
                    _positionRegardee = new Position(Terrain_CONSTANTES.POSITION_TABLE_DE_MARQUE);
                    _AnimationAnnonceFautif = Arbitres_CONSTANTES.AnnonceDesNumeros(_joueurQuiCommetLaFaute.NumeroMaillot);

                    // Each phase tick adds the length of the previous phase to the preceding tick:
                    // the call's frame count plus one, a pause, the jersey number's frame count
                    // plus one, then another pause. Example: current tick 100, a call worth 12
                    // ticks, a 5-tick pause and a number worth 8 ticks give 112, 117, 125 and 130.
                    _encoursDebutAttente = req.ArbitreConcerne.GetEnCours() + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2 + 1);
                    _encoursDebutAnnonceFautif = _encoursDebutAttente + Convert.ToInt32(_attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK);
                    _encoursDebutAttente2 = _encoursDebutAnnonceFautif + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationAnnonceFautif.Item2 + 1);
                    _encoursDebutAnnonceSuite = _encoursDebutAttente2 + Convert.ToInt32(_attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK);


                    // When free throws are awarded, the last phase shows how many. When none are
                    // awarded, it shows the possession direction, using the right arm when
                    // Score.IsDroite is true.
                    if(_nombreLancers > 0)
                    {
                        switch(_nombreLancers)
                        {
                            // Only 1, 2 and 3 are handled; a larger count matches no case, and
                            // _AnimationAnnonceSuite keeps its previous value.
                            case 1:

                                // A single throw uses the one-and-one signal when _isOneAndOneLf
                                // is set, and the plain single-throw signal otherwise.
                                if (_isOneAndOneLf)
                                    _AnimationAnnonceSuite = Arbitres_CONSTANTES.Annoncer1LancerFranc1And1;
                                else
                                    _AnimationAnnonceSuite = Arbitres_CONSTANTES.Annoncer1LancerFranc;                                    
                                break;

                            case 2:
                                _AnimationAnnonceSuite = Arbitres_CONSTANTES.Annoncer2LancerFrancs;


                                break;

                            case 3:
                                _AnimationAnnonceSuite = Arbitres_CONSTANTES.Annoncer3LancerFrancs;


                                break;
                            
                        }
                    }
                    else
                    {
                        if (req.Parent.Score.IsDroite)
                        {
                            _AnimationAnnonceSuite = Arbitres_CONSTANTES.AnnoncerSensPossessionBrasDroit;
                        }
                        else
                        {
                            _AnimationAnnonceSuite = Arbitres_CONSTANTES.AnnoncerSensPossessionBrasGauche;
                        }
                    }
                }
                else
                {
                    // Outside score-table mode only the call itself is shown, and the phase ticks
                    // are not recomputed.
                    _AnimationAnnonceSuite = null;
                    _AnimationAnnonceFautif = null;
                    _positionRegardee = new Position(_joueurQuiCommetLaFaute.GetLastPosition());

                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirAnimations"));
            }
        }

        
        /// <summary>
        /// representation textuelle de l'instance
        /// </summary>
        /// <returns>representation</returns>
		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "LibMETIER.Systemes.ElementsSystemes.Arbitres.AnnoncerFauteDefensiveArbitre.#ToString()")]
		public override string ToString()
        {
            if (IsAnnonceScoreTable)
                return "Referee explains the defensive foul to the score table";
            return "Referee Call Defensive foul";
            
        }


        /// <summary>
        /// les positions simulées par l'IA pour anticiper l'évolution du jeu
        /// </summary>
        /// <param name="_positionInitiale">la position de départ</param>
        /// <returns>la liste des steps [x,y]</returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Member")]
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            // Builds parallel X and Y lists in which the referee never moves. There is one entry
            // per tick of DureeElementEnTicks plus one for the start, so 20 ticks give 21 copies
            // of the initial position. On an exception the lists are returned as filled so far.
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
            // Before ChoisirAnimations has run, the animation fields are null, for example when
            // the AI estimates positions ahead of time. A fixed estimate is then used: the generic
            // call, a pause, the one-and-one signal, a pause and the number for jersey 0.
            if (IsAnnonceScoreTable)
            {
                // Full score-table sequence: call, pause, jersey number, pause and follow-up
                // signal. Here each animation counts its frame count without the extra frame added
                // in ChoisirAnimations.
                if (_AnimationChoisie != null && _AnimationAnnonceSuite != null && _AnimationAnnonceFautif != null)
                    return 
                        Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2) 
                        + Convert.ToInt32(_attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK) 
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationAnnonceFautif.Item2)
                        + Convert.ToInt32(_attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationAnnonceSuite.Item2);
                else
                    return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerFauteDefensive.Item2)
                        + Convert.ToInt32(_attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.Annoncer1LancerFranc1And1.Item2)
                        + Convert.ToInt32(_attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnonceDesNumeros(0).Item2);
            }
            else
            {
                // ChoisirAnimations sets _AnimationAnnonceFautif to null in this mode. Once it has
                // run, this branch is skipped and the duration is the generic defensive call's
                // frame count, whatever the foul type.
                if (_AnimationChoisie != null && _AnimationAnnonceFautif != null)
                    return
                        Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2)
                        + Convert.ToInt32(_attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationAnnonceFautif.Item2);                       
                else
                    return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerFauteDefensive.Item2);
            }
            
        }


        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "_surPlace")]
		public override FondamentalBasket Clone()
        {
            // MemberwiseClone is shallow: reference-type fields such as the fouling player are
            // shared with the original, while value fields such as the phase ticks and elapsed
            // time are copied.
            return (AnnoncerFauteDefensiveArbitre)MemberwiseClone();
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
            // In score-table mode, the animation depends on where match_en_cours falls among the
            // four phase ticks: the call first, then a pause, the jersey number, a second pause,
            // and the follow-up signal from the last tick on. With phase ticks 112, 117, 125 and
            // 130, tick 120 shows the jersey number.
            AnimationDetails animation = null;
            float vitesse_anim = 1f;
            try
            {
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
                    animation = _AnimationChoisie;
                }

            }
            catch(Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }
            // The animation always plays at normal speed while facing _positionRegardee; after an
            // exception it may be null.
            return new AnimationToDisplay(animation, vitesse_anim,_positionRegardee);

        }

        #endregion

        #endregion

    }
}
