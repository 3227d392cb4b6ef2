/*
 * Represents a coach during a played match, built on CoachMatch and tied to an EquipeMatchJoue
 * through the EquipeAssociee property. The objective list is read from its front, where the first
 * entry is the current objective. The action list is read from its end, where the last entry is
 * the most recent action. When those lists are too short, the getters return a fresh "wait seated
 * without the ball" element, so callers always receive an object. The remaining members keep
 * seating and gesture bookkeeping, trim pending objectives, and lower a coach's irritation bit by
 * bit.
 */
using System;
using LibMETIER.Matchs.Joue.Reqs;
using LibTRANSVERSE.Classes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Coach;
using LibCONSTANTES.Systemes;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Joueurs;
using LibMETIER.Geographie;

namespace LibMETIER.Matchs.Joue.Coachs
{
    /// <summary>
    /// Cette classe gère le coach en match joué
    /// Utilisée par GestionDesMatchs
    /// </summary>
    public class CoachMatchJoue : CoachMatch
    {
        private EquipeMatchJoue _equipeAssociee;

        public Position SittingPosition;
        public bool IsCoachSittingNow;
        public int LastEnCoursSitting { get; set; }
        public int LastEnCoursStanding { get; set; }
        /// <summary>
        /// These three counters start at -1, while LastEnCoursSitting and LastEnCoursStanding start
        /// at the int default of 0.
        /// </summary>
        public int LastEnCoursCalmingDownPlayer = -1;
        public int LastEnCoursCongratulatingPlayer= -1;
        public int LastEnCoursAskForAFoulToTheReferee = -1;

        /// <summary>
        /// Initialisation du CoachMatchJoue
        /// </summary>
        /// <param name="objet_coach"></param>
        /// <param name="_parent"></param>
        public CoachMatchJoue(LibMETIER.Coachs.Coach objet_coach, EquipeMatchJoue _parent) : base(objet_coach)
        {
            // EquipeAssociee is not taken from _parent here; it stays null until assigned through
            // the property.
            try
            {
                Initialiser();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + objet_coach.IdCoach + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public void Initialiser()
        {
            try
            {
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public override ObjectifARealiser GetObjectifARealiserEnCours()
        {
            // With no objective queued, a new 10000 ms seated wait is returned but not added to
            // the list. Each call therefore yields a fresh object, and progress on it is not kept.
            if (_listeDesObjectifsARealiser.Count > 0)
            {
                return _listeDesObjectifsARealiser[0];
            }else 
                return new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new AttendreSansBallonCoachAssis()
                    {
                        AttenteEffectueeEnMs = 0,
                        DureeAttenteEnMs = 10000
                    },
                    EstAtteint = false
                };
        }

        public override ActionRealisee GetDerniereActionRealisee()
        {
            // The most recent action is the last element; when the list is empty, a new seated
            // wait is returned.
            if (_listeDesActionsRealisees.Count > 0)
            {
                return _listeDesActionsRealisees[_listeDesActionsRealisees.Count-1];
            }
            else
                return new ActionRealisee()
                {
                    ElementSysteme = new AttendreSansBallonCoachAssis()
                };
        }

        public override ActionRealisee GetAvantDerniereActionRealisee()
        {
            // Needs at least two actions; with zero or one, a new seated wait is returned instead.
            if (_listeDesActionsRealisees.Count > 1)
            {
                return _listeDesActionsRealisees[_listeDesActionsRealisees.Count - 2];
            }
            else
                return new ActionRealisee()
                {
                    ElementSysteme = new AttendreSansBallonCoachAssis()
                };
        }

        public void SOCCuperDuPathFinder(ReqFaitTonBoulotCoach req, Position _positionAAtteindre, bool defenseur, bool PuisJeAllerDehors)
        {
                   
        }

        /// <summary>
        /// Always keeps only the current objective, then removes that one too if asked. Three
        /// queued objectives leave one with false and none with true.
        /// </summary>
        public void SupprimerLesObjectifsSuivants(bool supprimer_premier_objectif)
        {
            while (_listeDesObjectifsARealiser.Count > 1)
            {
                _listeDesObjectifsARealiser.RemoveAt(1);
            }

            if (supprimer_premier_objectif && _listeDesObjectifsARealiser.Count > 0)
                _listeDesObjectifsARealiser.RemoveAt(0);
        }

        public override string ToString()
        {
                // Uses the wrapped coach's text when there is one, otherwise the runtime type
                // name.
                if (CoachObjet != null)
                    return CoachObjet.ToString();
            return GetType().ToString();
        }

        /// <summary>
        /// Baisse l'énervement d'un coach petit à petit
        /// </summary>
        /// <param name="req"></param>
        public void BaisserEnervement(ReqFaitTonBoulotCoach req)
        {
            // Lowers the irritation of req.CoachConcerne, not necessarily this instance, by a
            // fixed step per call. No lower limit is applied here.
            req.CoachConcerne.Enervement -= 0.0027555555;
        }

        public EquipeMatchJoue EquipeAssociee
        {
            get
            {
                return _equipeAssociee;
            }

            set
            {
                _equipeAssociee = value;
            }
        }
    }
}
