/*
 * Serves as the XML-serialisable root of the game-system elements: it holds the flags each element
 * exposes, such as whether it needs the ball or moves, and the per-run counters. Its work methods
 * return null, an empty duration or true, so derived elements override the ones they use. Only
 * GetAnimationAssociee has a real default: a waiting animation, with or without the ball, facing
 * the target position for the side the team attacks.
 */
using System;
using System.Collections.Generic;

using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using System.Xml.Serialization;
namespace LibMETIER.Systemes.ElementsSystemes
{
    /// <summary>
    /// XmlInclude of FondamentalBasket lets derived elements be written and read through a field of
    /// this type.
    /// </summary>
    [XmlRoot("IElementSysteme", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    [XmlInclude(typeof(FondamentalBasket))]
    public class IElementAction
    {
        /// <summary>
        /// Not serialised; it starts as the waiting-without-ball animation.
        /// </summary>
        [XmlIgnore]
        public AnimationDetails _AnimationChoisie = Representations_CONSTANTES.AttendreSansBallon;

        /// <summary>
        /// Fixed element names in the XML; changing them would stop earlier saved systems from
        /// mapping to these properties.
        /// </summary>
        [XmlElement("dplb123456")]
        public virtual bool DoitPossederLaBalle { get; set; }

        [XmlElement("dpddqlb123456")]
        public virtual bool EstCeQuIlYaUnDeplacementDansLAction { get; set; }  //dpd = deplacement
        [XmlIgnore]
        public int NbTicksAuDebutDeLAction { get; set; }

        /// <summary>
        /// Indique l'iteration en cours 
        /// </summary>
        [XmlIgnore]
        public int NombreIterations { get; set; }

        [XmlIgnore]
        public bool NePasEffectuerLAction { get; set; }

        [XmlIgnore]
        public bool ForcerCommentaire { get; set; }

        #region methodes importantes

        
        /// <summary>
        /// C'est ici que le systeme effectue son boulot
        /// </summary>
        /// <param name="reqFaitTonBoulot"></param>
        public virtual RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot reqFaitTonBoulot)
        {
            return null;
        }

        public virtual RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            return null;
        }

        public virtual List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            return null;
        }

        public virtual Int32 DureeElementEnTicks(Position _positionInitiale)
        {
            return 0;
        }

        /// <summary>
        /// Indique si cette action necessite une animation differente de celle...
        /// </summary>
        public virtual AnimationToDisplay GetAnimationAssociee(LibMETIER.Matchs.HumainMatch humain, LibMETIER.Matchs.Joue.MatchJoue matchParent, int match_en_cours)
        {
            
            // An element that needs the ball gets the with-ball waiting animation; both cases play
            // at speed 1 and face GetPositionCible for the current side.
            if (DoitPossederLaBalle)
            {
                return new AnimationToDisplay(Representations_CONSTANTES.AttendreAvecBallonInterieurDroite, 1, new Position(matchParent.GetPositionCible(matchParent.Score.IsDroite)));
            }
            else
            {
                return new AnimationToDisplay(Representations_CONSTANTES.AttendreSansBallon, 1, new Position(matchParent.GetPositionCible(matchParent.Score.IsDroite)));
            }
        }

        public virtual Boolean EstCeQueLaBalleEstVisibleDansLAnim(int match_en_cours)
        {
            return true;
        }
        #endregion
    }
}
