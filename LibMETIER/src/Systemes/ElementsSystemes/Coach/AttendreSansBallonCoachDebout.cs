/*
 * Two coach waiting elements keep the coach in place without the ball for a set number of
 * milliseconds, one standing and one sitting. The match engine calls FaisTonBoulot on each tick.
 * Each call appends one state to the coach's history and adds one tick interval to
 * AttenteEffectueeEnMs until that reaches DureeAttenteEnMs; the element is then flagged as reached
 * and its end events run. While the parent has an ActionPrecedente, both only repeat the coach's
 * last state and their counters do not move. PositionsEstimees and DureeElementEnTicks give
 * planners a stationary path of matching length, and GetAnimationAssociee picks the pose and gaze
 * to render.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Classes;
using LibLOCA;
using LibMETIER.Matchs.Joue.Reqs;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Coach
{
    [XmlRootAttribute("ASB745f66678fds42", Namespace = "LibMETIER.Systemes.ElementsSystemes.Coach", IsNullable = false)]
    public class AttendreSansBallonCoachDebout : FondamentalCoach
    {
        #region [CI]

        /// <summary>
        /// The coach never needs the ball here; ValeurInteger is 221 for this standing variant and
        /// 220 for the sitting one.
        /// </summary>
        public override bool DoitPossederLaBalle => false;
        public override int ValeurInteger => 221;
        #endregion

        public bool IsAttenteStricte { get; set; }

        /// <summary>
        /// Milliseconds waited so far, compared against DureeAttenteEnMs on each active tick; it
        /// starts at zero and nothing here resets it, so a reused instance keeps its progress.
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        /// <summary>
        /// Target wait in milliseconds; zero or less ends the element on its first active tick,
        /// because the counter is increased before the comparison.
        /// </summary>
        [XmlElement("dams754")]
        public int DureeAttenteEnMs { get; set; }

        #region [Constructeur(s)]

        public AttendreSansBallonCoachDebout()
        {
            AttenteEffectueeEnMs = 0;
        }

        #endregion

        /// <summary>
        /// Toutes les méthodes communes de gestion de l'élement
        /// </summary>
        /// <param name="requete"></param>
        /// <returns></returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // A request of any other type throws InvalidCastException here, before the try block,
            // so it reaches the caller instead of Monitoring; the base call below is outside the
            // try too.
            var requeteCasteeCoach = (ReqFaitTonBoulotCoach)requete;
            var retour = (RepFaitTonBoulotCoach)base.FaisTonBoulot(requeteCasteeCoach);
            try
            {
                // While a previous action is still pending on the parent, the coach's last state
                // is appended again so his history still gains one entry per tick, but the wait
                // does not advance.
                if (requeteCasteeCoach.Parent.ActionPrecedente != null)
                {
                    requeteCasteeCoach.CoachConcerne.AjouterPosition(requeteCasteeCoach.CoachConcerne.GetLastEtat());
                }
                else
                {
                    // Active tick: count the iteration, mark the coach as standing and credit one
                    // tick interval to the wait.
                    NombreIterations++;
                    requeteCasteeCoach.CoachConcerne.IsCoachSittingNow = false;
                    AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;

                    // Each active tick appends a state at the last position, facing the parent's
                    // target position for the current side given by Score.IsDroite, so the gaze
                    // follows a change of side.
                    requeteCasteeCoach.CoachConcerne.AjouterPosition(requeteCasteeCoach.CoachConcerne.GetLastPosition(), requeteCasteeCoach.Parent.GetPositionCible(requeteCasteeCoach.Parent.Score.IsDroite), this);

                    // Example with a hypothetical 40 ms tick and DureeAttenteEnMs = 100: the
                    // counter reads 40, 80, then 120, so the third active tick completes the
                    // element.
                    if (AttenteEffectueeEnMs >= DureeAttenteEnMs)
                    {
                        // The coach's current item is stored as the last one done standing before
                        // completion is signalled.
                        requeteCasteeCoach.CoachConcerne.LastEnCoursStanding = requeteCasteeCoach.CoachConcerne.GetEnCours();
                        retour.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(requeteCasteeCoach);
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, $"{this.GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }
            return retour;
        }

        /// <summary>
        /// methode qui rend le nom de l'élément
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Both waiting variants return the same localized name.
            return Localisation.GetStringFromResources("NEWSYS_10");
        }

        /// <summary>
        /// Returns X (index 0) and Y (index 1) series repeating the initial position
        /// DureeElementEnTicks + 1 times, because the loop includes both 0 and the tick count;
        /// after an exception the lists come back as filled so far.
        /// </summary>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            var retour = new List<double>[2];
            retour[0] = new List<double>();
            retour[1] = new List<double>();
            try
            {
                var dureeElementEnTicks = DureeElementEnTicks(_positionInitiale);
                for (int i = 0; i <= dureeElementEnTicks; i++)
                {
                    retour[0].Add(_positionInitiale.X);
                    retour[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, $"{this.GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }
            return retour;
        }
        /// <summary>
        /// Retourne le nombre de ticks correspondant à la durée d'attente
        /// </summary>
        /// <param name="_positionInitiale"></param>
        /// <returns></returns>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Rounds up so a partial tick counts as a whole one: with a hypothetical 40 ms tick,
            // 100 ms gives 2.5 and so 3 ticks; the double cast keeps the division from truncating.
            return Convert.ToInt32(Math.Ceiling((double)DureeAttenteEnMs / Systemes_CONSTANTES.INTERVAL_TICK));
        }

        /// <summary>
        /// Implémentation du clone
        /// </summary>
        /// <returns></returns>
        public override FondamentalBasket Clone()
        {
            // Shallow copy of every property, AttenteEffectueeEnMs included, so a clone made
            // mid-wait keeps the progress already reached.
            return (AttendreSansBallonCoachDebout)this.MemberwiseClone();
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            Position positionQueJeRegarde = new Position();
            AnimationDetails animationDetails = null;
            float vitesseAnimation = 1F;
            try
            {
                Position positionHumain = humain.GetPositionFromTicks(match_en_cours);
                bool estDroiteEnCours = matchParent.Score.IsDroite;
                animationDetails = Representations_CONSTANTES.WaitingStandingWithArmsCrossed;
                // A rank of -1 means no player holds the ball at this tick, so the gaze falls back
                // to the ball's position.
                int rang = matchParent.GetRangDuJoueurQuiALaBalle(match_en_cours);
                if (rang > -1)
                {
                    // The rank indexes the players of the team whose index
                    // GetRangEquipeQuiALaBalle returns.
                    positionQueJeRegarde = new Position(matchParent.Equipes[matchParent.GetRangEquipeQuiALaBalle()].Joueurs[rang].GetPositionFromTicks(match_en_cours));
                }
                else
                {
                    positionQueJeRegarde = new Position(matchParent.BallonDuMatch.GetPositionFromTicks(match_en_cours));
                }
            }
            catch (Exception e) { Monitoring.Exception(e, $"{this.GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }

            // If anything above throws, the details stay null, the gaze is a default Position and
            // the speed stays 1.
            return new AnimationToDisplay(animationDetails, vitesseAnimation, positionQueJeRegarde);
        }

    }
    /// <summary>
    /// Sitting counterpart of the standing wait: it uses the same counter and duration, but it puts
    /// the coach on his SittingPosition and marks him as seated.
    /// </summary>
    [XmlRootAttribute("ASB745f66678fds42", Namespace = "LibMETIER.Systemes.ElementsSystemes.Coach", IsNullable = false)]
    public class AttendreSansBallonCoachAssis : FondamentalCoach
    {
        #region [CI]

        public override bool DoitPossederLaBalle => false;
        public override int ValeurInteger => 220;
        #endregion

        public bool IsAttenteStricte { get; set; }

        /// <summary>
        /// Milliseconds waited so far; it is compared with DureeAttenteEnMs in the same way as in
        /// the standing variant.
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        [XmlElement("dams754")]
        public int DureeAttenteEnMs { get; set; }

        #region [Constructeur(s)]

        public AttendreSansBallonCoachAssis()
        {
            AttenteEffectueeEnMs = 0;
        }

        #endregion

        /// <summary>
        /// Toutes les méthodes communes de gestion de l'élement
        /// </summary>
        /// <param name="requete"></param>
        /// <returns></returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            var requeteCasteeCoach = (ReqFaitTonBoulotCoach)requete;
            var retour = (RepFaitTonBoulotCoach)base.FaisTonBoulot(requeteCasteeCoach);
            try
            {
                if (requeteCasteeCoach.Parent.ActionPrecedente != null)
                {
                    requeteCasteeCoach.CoachConcerne.AjouterPosition(requeteCasteeCoach.CoachConcerne.GetLastEtat());
                }
                else
                {
                    // The coach counts as seated from the first active tick onward, not only once
                    // the wait ends.
                    requeteCasteeCoach.CoachConcerne.IsCoachSittingNow = true;
                    AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    // Only the first active tick moves the coach, onto SittingPosition and facing
                    // a point 100 units further along Y; later ticks repeat that state.
                    // NombreIterations rises after this test, so the test sees 0 exactly once.
                    if (NombreIterations == 0)
                    {
                        Position positionAssis = requeteCasteeCoach.CoachConcerne.SittingPosition;
                        Position positionCibleAvantRentreAssis = new Position(positionAssis.X, positionAssis.Y + 100);
                        requeteCasteeCoach.CoachConcerne.AjouterPosition(positionAssis, positionCibleAvantRentreAssis, this);
                        UnityEngine.Debug.LogWarning("Coach starting to wait sitting : " + DureeAttenteEnMs + ", Y = " + positionCibleAvantRentreAssis.Y);
                    }
                    else
                    {
                        requeteCasteeCoach.CoachConcerne.AjouterPosition(requeteCasteeCoach.CoachConcerne.GetLastEtat());
                    }
                    NombreIterations++;
                    // Same completion rule as the standing wait, but nothing is stored in
                    // LastEnCoursStanding here.
                    if (AttenteEffectueeEnMs >= DureeAttenteEnMs)
                    {
                        UnityEngine.Debug.LogWarning("Coach done waiting sitting");
                        retour.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(requeteCasteeCoach);
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, $"{this.GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }
            return retour;
        }

        /// <summary>
        /// methode qui rend le nom de l'élément
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Localisation.GetStringFromResources("NEWSYS_10");
        }

        /// <summary>
        /// Same stationary estimate as the standing wait: the series repeats the position passed
        /// in, not SittingPosition.
        /// </summary>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            var retour = new List<double>[2];
            retour[0] = new List<double>();
            retour[1] = new List<double>();
            try
            {
                var dureeElementEnTicks = DureeElementEnTicks(_positionInitiale);
                for (int i = 0; i <= dureeElementEnTicks; i++)
                {
                    retour[0].Add(_positionInitiale.X);
                    retour[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, $"{this.GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }
            return retour;
        }
        /// <summary>
        /// Retourne le nombre de ticks correspondant à la durée d'attente
        /// </summary>
        /// <param name="_positionInitiale"></param>
        /// <returns></returns>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            return Convert.ToInt32(Math.Ceiling((double)DureeAttenteEnMs / Systemes_CONSTANTES.INTERVAL_TICK));
        }

        /// <summary>
        /// Implémentation du clone
        /// </summary>
        /// <returns></returns>
        public override FondamentalBasket Clone()
        {
            // Shallow copy that keeps the wait progress, as for the standing variant.
            return (AttendreSansBallonCoachAssis)this.MemberwiseClone();
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            Position positionQueJeRegarde = new Position();
            AnimationDetails animationDetails = null;
            float vitesseAnimation = 1F;
            try
            {
                EtatHumain position = humain.GetEtatFromTicks(match_en_cours);
                // Seated pose, looking 100 units along Y from where the coach stands at this tick,
                // the direction set on the first tick; Z is kept.
                animationDetails = Representations_CONSTANTES.Assis_2;
                positionQueJeRegarde = new Position(position.PositionOuJeSuis.X, position.PositionOuJeSuis.Y + 100, position.PositionOuJeSuis.Z);
            }
            catch (Exception e) { Monitoring.Exception(e, $"{this.GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }

            return new AnimationToDisplay(animationDetails, vitesseAnimation, positionQueJeRegarde);
        }

    }
}
