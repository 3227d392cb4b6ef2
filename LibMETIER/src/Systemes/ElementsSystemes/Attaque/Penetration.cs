/*
 * Simulates a ball carrier driving to the basket and finishing with a lay-up or dunk. On the first
 * tick, InitialiserLaPenetration picks a randomised spot near the basket and a lay-up type from
 * the distance to the basket. When the player is already too close, it hands off to a plain move
 * followed by a shot. Each later tick of FaisTonBoulot moves the player one step, places the ball,
 * tires the player and may knock a defender down. Once the finishing animation has played or the
 * spot is reached, TenterUnTir resolves a block, a make or a miss and queues the stats.
 * FaisTonBoulotRapidement does the same in a single jump, and GetAnimationAssociee reads the
 * recorded frames to pick the run, finish or idle clip.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs;
using LibMETIER.Matchs.ActionsPrecedentes;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Statistiques;
using LibMETIER.Systemes.ElementsSystemes.Players;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using UnityEngine;


namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    /// <summary>
    /// One instance carries the state of a single drive across ticks: the target, the lay-up type,
    /// the current speed and the frame where the finish began. Clone is a MemberwiseClone, so a
    /// copy shares the Position and animation tuple references with its source.
    /// </summary>
    [XmlRoot("Penetration", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    [UsedImplicitly]
    public class Penetration : FondamentalOffensif
    {
        /// <summary>
        /// Movement type passed to GetVitesseMs and GetNormeDeplacement. The same type is given to
        /// the replacement DeplacementOffensifAvecBallon, so a drive and its fallback move run at
        /// the same speed.
        /// </summary>
        private const byte TYPE_DEPLACEMENT_PENETRATION = 3;
        /// <summary>
        /// Public alias of the drive movement type, so other code can read the speed code without
        /// the private constant.
        /// </summary>
        public const byte VITESSE_DE_DEPLACEMENT = TYPE_DEPLACEMENT_PENETRATION;

        /// <summary>
        /// 0 is a short lay-up, 1 a dunk and 2 a long lay-up, as set in InitialiserLaPenetration.
        /// It selects the finishing distance and speed in Representations_CONSTANTES, and the value
        /// 1 also switches ReussirLeTir to its fixed dunk table.
        /// </summary>
        [XmlIgnore] public byte _typeLayup;
        
        /// <summary>
        /// Frame counter (from GetEnCours) at which the run ended and the finish began. -1 means
        /// the finish has not started, and FaisTonBoulot, the layup counter and
        /// GetAnimationAssociee all test for that value.
        /// </summary>
        [XmlIgnore] private int _finEnCoursCourseAvant;
        
        /// <summary>
        /// Running-with-ball clip and its playback speed, shown until the finish starts.
        /// </summary>
        private TupleSaveAnimationDrive _AnimationAvant;
        
        /// <summary>
        /// Distance per tick used by GetPositionDeplacement. It starts at the drive speed and is
        /// replaced by the lay-up type's speed once the player is close enough to start the finish.
        /// </summary>
        [XmlIgnore] private double _vitesseActuelle;
        
        /// <summary>
        /// Once a defender has been knocked down, no further knock-down checks run for this
        /// instance. Only the constructor clears it; InitialiserLaPenetration does not.
        /// </summary>
        private bool _hasDefenderFallen;

        public override bool EstCeQuIlYaUnDeplacementDansLAction => true;
        public override bool DoitPossederLaBalle => true;
        
        /// <summary>
        /// Gate for the knock-down check in FaisTonBoulot, reset to false at each initialisation.
        /// </summary>
        [XmlIgnore]
        private bool _estCeQuUnDefenseurVaTomber = false;

        /// <summary>
        /// A counter-attack drive silences commentary at setup, then forces a comment at the shot.
        /// For non-dunk finishes it also changes the innate success in ReussirLeTir.
        /// </summary>
        public bool IsContreAttaque { get; set; }

        /// <summary>
        /// Ticks spent in the finishing phase. The shot fires once this exceeds the tick length of
        /// the chosen animation's Item2 frame count.
        /// </summary>
        [XmlIgnore]
        private int NbIterationsLayup = 0;

        public override int ValeurInteger => 6;


        /// <summary>
        /// The drive target, serialised under the short element name. It is overwritten by
        /// InitialiserLaPenetration and also by PositionsEstimees.
        /// </summary>
        [XmlElement("paa753")]
        public Position PositionAAtteindre { get; set; }

        /// <summary>
        /// Sets the -1 sentinel so the first ticks are treated as the running phase.
        /// </summary>
        public Penetration()
        {
            _finEnCoursCourseAvant = -1;
            NbIterationsLayup = 0;
            IsContreAttaque = false;
            _hasDefenderFallen = false;
        }

        /// <summary>
        /// Plays one tick of the drive. On the first tick (NombreIterations 0) it initialises. Then
        /// it either holds the player in place, or steps forward and shoots when the finish is
        /// done. It returns the response from the base class, or the one replaced by the foul check
        /// or the shot.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            var req = (ReqFaitTonBoulotJoueur)requete;
            var rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);


            try
            {
                // Captured before moving, so the fatigue cost uses the distance actually covered
                // this tick.
                var positionDepart = req.JoueurConcerne.GetLastPosition();

                // NombreIterations is only incremented in the moving branch, so initialisation
                // runs exactly on the first tick this element is played.
                if (NombreIterations == 0)
                {
                    Monitoring.Info("", "pénétration > début, rang_equipe:" + req.RangEquipeDuJoueurConcerne + ", joueur:" +
                            req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur);

                    InitialiserLaPenetration(req);
                }

                // Short-circuit order matters. The offensive-foul check runs, and replaces rep,
                // only when the action is not cancelled and no match-level previous action is
                // pending. If the foul check sets a previous action, the player also stays put.
                if ((NePasEffectuerLAction || req.Parent.ActionPrecedente != null) ||
                    (rep = EstCeQueJeFaisUneFauteOffensive(req, rep, 0, 1)).ActionPrecedente != null)
                {
                    if (req.Parent.ActionPrecedente != null)
                        Monitoring.Info("",
                            "pénétration > actionPrecedente!=null, " + req.Parent.ActionPrecedente);
                    else if (rep != null && rep.ActionPrecedente != null)
                        Monitoring.Info("", "pénétration > rep.actionPrecedente!=null, " + rep.ActionPrecedente);

                    // Re-adds the last state and attaches the ball to the player, so both keep a
                    // position for this tick without moving.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                    req.Parent.BallonDuMatch.AjouterPosition(
                        Ballon.GetPositionBalleFromJoueur(req.JoueurConcerne.GetLastPosition(),
                            req.Parent.Score.IsDroite), representation: req.JoueurConcerne.Representation3D);
                }
                else
                {
                    var toRight = req.Parent.Score.IsDroite;


                    #region --- On calcule les positions ---

                    // Computes the next position one step of _vitesseActuelle toward the target.
                    var targetPosition = Position_Utils.GetPositionDeplacement(req, PositionAAtteindre,
                        _vitesseActuelle, false);

                    // Triggers the finish once, the first time the next step lands within the
                    // animation's start distance of the target. For example, if that distance were
                    // 1.5 and the step lands 1.2 away, the lay-up speed is applied and the current
                    // frame is recorded.
                    if (_finEnCoursCourseAvant == -1 &&
                        Position.RetourneDistanceEntreDeuxPositions(targetPosition, PositionAAtteindre) <
                        Representations_CONSTANTES.GetDistanceDepartAnimFromType(_typeLayup))
                    {
                        _vitesseActuelle = Representations_CONSTANTES.GetVitessePenetration(_typeLayup);
                        // This frame is what GetAnimationAssociee compares against to switch from
                        // the run clip to the finishing clip.
                        _finEnCoursCourseAvant = req.JoueurConcerne.GetEnCours();
                    }
                    #endregion --- Fin ---

                    req.JoueurConcerne.AjouterPosition(targetPosition, req.Parent.GetPositionCible(toRight), this);

                    // Default ball position follows the dribbling player, toward the side the team
                    // is attacking.
                    var balleposition = Ballon.GetPositionBalleFromJoueur(targetPosition, toRight);


                    // Once a finishing animation is known, the ball is placed along the shot path
                    // between the player and the target, scaled to the player's size.
                    if (_AnimationChoisie != null)
                        balleposition = Representations_CONSTANTES.GetPositionBalleFromTir(_AnimationChoisie,
                            targetPosition, PositionAAtteindre, req.JoueurConcerne.CoefficientScale);

                    if (Math.Abs(balleposition.X) > 100 || Math.Abs(balleposition.Y) > 100 ||
                        Math.Abs(balleposition.Z) > 100)
                    {
                        if (_AnimationChoisie != null)
                            balleposition = Representations_CONSTANTES.GetPositionBalleFromTir(_AnimationChoisie,
                                targetPosition, PositionAAtteindre, req.JoueurConcerne.CoefficientScale);
                    }


                    // The ball is tied to the carrier's 3D representation for this tick.
                    req.Parent.BallonDuMatch.AjouterPosition(balleposition, representation: req.JoueurConcerne.Representation3D);




                    #region --- On fatigue le joueur ---

                    // Fatigue is charged for the straight-line distance from the tick's start
                    // position to the new position.
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(positionDepart, targetPosition));

                    #endregion --- Fin ---

                    NombreIterations++;

                    // Runs at most once per drive, because a successful knock-down sets
                    // _hasDefenderFallen.
                    if (_estCeQuUnDefenseurVaTomber && !_hasDefenderFallen)
                        EstCeQuOnFaitTomberUnDefenseur(req, targetPosition);

                    // Counts only after the finish has started (_finEnCoursCourseAvant is no
                    // longer -1).
                    if (_finEnCoursCourseAvant > -1)
                        NbIterationsLayup++;

                    // The drive ends on any of three conditions: the finishing animation's ticks
                    // have elapsed, the player is within 0.2 of the target with no previous action
                    // pending, or the objective change reports true. The objective check runs only
                    // when the first two are false, and it can still queue a shot as a side
                    // effect.
                    if ((_finEnCoursCourseAvant > -1 &&
                         NbIterationsLayup > Representations_CONSTANTES.GetNombreDeTicksFromNbImages(
                             _AnimationChoisie.Item2)) ||
                        (Position_Utils.IsPositionAcceptable(PositionAAtteindre, targetPosition, 0.2) &&
                         req.Parent.ActionPrecedente == null) ||
                        ChangerDObjectifSurLaProchaineAction(req, rep, 0, 1))

                    {
                        // Counter-attacks re-enable commentary, which was switched off at setup,
                        // and force it for the finishing play.
                        if (IsContreAttaque)
                        {
                            UnCommentaireEstIlPossible = true;
                            ForcerCommentaire = true;
                        }

                        Monitoring.Info("",
                            "pénétration > avant tir tente (" + IsContreAttaque + "), rang_equipe:" +
                            req.RangEquipeDuJoueurConcerne
                            + ", joueur:" +
                            req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur);
                        // TenterUnTir fills rep.ActionPrecedente with a block, a make or a miss.
                        // IsAtteint then marks this objective as done before the end-of-work
                        // events run.
                        TenterUnTir(req, ref rep);
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception is logged and swallowed, so the caller still gets rep, possibly
                // in a partial state.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }

            return rep;
        }
        
        
        /// <summary>
        /// Finds the opposing player nearest to the given position and knocks them down when they
        /// are closer than 1.4. The distance is logged on every call.
        /// </summary>
        private void EstCeQuOnFaitTomberUnDefenseur(ReqFaitTonBoulotJoueur req, Position position)
        {
            try
            {
                var distance = double.MaxValue;
                JoueurMatchJoue defender = null;
                
                // Scans indices 0 to 4 of the opposing team, so that list must hold at least five
                // players. A strictly smaller distance is needed to replace the current pick, so
                // on a tie the lower index wins.
                for (var i = 0; i < 5; i++)
                {
                    var temp = Position.RetourneDistanceEntreDeuxPositions(position,
                        req.Parent.Equipes[req.RangEquipeAdverse].Joueurs[i].GetLastPosition());
                    
                    if (temp < distance)
                    {
                        defender = req.Parent.Equipes[req.RangEquipeAdverse].Joueurs[i];
                        distance = temp;
                    }
                }

                // For example, a nearest defender 1.2 away falls, while one 1.5 away does not; the
                // last player found is used only when the threshold passes.
                if (distance < 1.4)
                {
                    FaireTomberUnDefenseur(req, defender);    
                }
                
                Debug.LogWarning("Distance falling " + distance) ;

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQuOnFaitTomberUnDefenseur"));
            }
        }
        
        /// <summary>
        /// Pushes two objectives to the front of the defender's queue and marks the drive so it
        /// cannot knock down anyone else.
        /// </summary>
        private void FaireTomberUnDefenseur(ReqFaitTonBoulotJoueur req, [NotNull] JoueurMatchJoue joueurQuiTombe)
        {
            try
            {
                Debug.LogWarning("Defender " + joueurQuiTombe + " falling");

                // On ajoute l'action de faire tomber le joueur le moins vite possible 
                
                joueurQuiTombe.InsererUnObjectif(new ObjectifARealiser
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new WaitLaying()
                        {
                            DureeAttenteEnMs = req.Parent.Aleatoire.Next(1000, 2500)
                        }
                    }
                    , 0 );
                
                // Both are inserted at index 0, so this second insert ends up first. The defender
                // falls, then lies for a random 1000 to 2499 ms (Next excludes its upper bound)
                // before the rest of their queue resumes.
                joueurQuiTombe.InsererUnObjectif(new ObjectifARealiser
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new FallToTheGround()
                    }
                    , 0 );
                
                // Set only after both inserts succeed. If an insert throws, the flag stays false
                // and another check can happen on a later tick.
                _hasDefenderFallen = true;
                
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireTomberUnDefenseur"));
            }
        }

        /// <summary>
        /// Resolves the whole drive in one call for quick simulation. On the first call it reports
        /// the element's length through duree_de_l_action_en_ticks. duree_action_avant is the
        /// number of ticks already spent before this element.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int  duree_action_avant,ref int duree_de_l_action_en_ticks)
        {
            var req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            var rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
                // Converts the ticks already used into milliseconds, the unit the foul check and
                // the clock tests work in.
                var dureeAvant = duree_action_avant * Systemes_CONSTANTES.INTERVAL_TICK;
                var positionDepart = req.JoueurConcerne.GetLastPosition();

                if (NombreIterations == 0)
                {
                    Monitoring.Info("",
                            "pénétration > début Travail rapide, rang_equipe:" + req.RangEquipeDuJoueurConcerne +
                            ", joueur:" +
                            req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur);
                    InitialiserLaPenetration(req);
                    // Measured from the start position to the target just chosen by
                    // InitialiserLaPenetration. Without that call first, DureeElementEnTicks would
                    // fall back to 1.
                    duree_de_l_action_en_ticks = DureeElementEnTicks(positionDepart);
                }

                // Same short-circuit rule as FaisTonBoulot: the foul check runs only if the action
                // is not cancelled and no match-level previous action exists.
                if ((NePasEffectuerLAction || req.Parent.ActionPrecedente != null) ||
                    (rep = EstCeQueJeFaisUneFauteOffensive(req, rep, dureeAvant, duree_de_l_action_en_ticks))
                    .ActionPrecedente != null)
                {
                    // When the foul check produced a previous action, the action is cut short to a
                    // random length. For example, 8 ticks becomes a value from 1 to 8 inclusive; a
                    // 1-tick action is left unchanged.
                    if (rep.ActionPrecedente != null)
                        if (duree_de_l_action_en_ticks > 1)
                            duree_de_l_action_en_ticks = req.Parent.Aleatoire.Next(1, duree_de_l_action_en_ticks + 1);

                    if (req.Parent.ActionPrecedente != null)
                        Monitoring.Info("",
                            "pénétration Travail rapide > actionPrecedente!=null, " +
                            req.Parent.ActionPrecedente);
                    else if (rep != null && rep.ActionPrecedente != null)
                        Monitoring.Info("",
                            "pénétration Travail rapide > rep.actionPrecedente!=null, " + rep.ActionPrecedente);

                    // Only the ball is repositioned here; unlike FaisTonBoulot, the player gets no
                    // new position.
                    req.Parent.BallonDuMatch.AjouterPosition(
                        Ballon.GetPositionBalleFromJoueur(req.JoueurConcerne.GetLastPosition(),
                            req.Parent.Score.IsDroite), representation: req.JoueurConcerne.Representation3D);
                }
                else
                {
                    var toRight = req.Parent.Score.IsDroite;

                    // The player is placed directly on the target, facing it, with no intermediate
                    // steps.
                    var targetPosition = PositionAAtteindre;
                    req.JoueurConcerne.AjouterPosition(targetPosition, targetPosition, this);
                    var balleposition = Ballon.GetPositionBalleFromJoueur(targetPosition, toRight);
                    req.Parent.BallonDuMatch.AjouterPosition(balleposition, representation: req.JoueurConcerne.Representation3D);

                    // Fatigue covers the whole drive distance at once.
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(positionDepart, targetPosition));

                    var changed = false;

                    // When no match-level previous action is pending, the shot is taken directly.
                    // The objective-change check is called only when one is pending, and its
                    // result gates the shot in that case.
                    if ((req.Parent.ActionPrecedente != null &&
                         (changed = ChangerDObjectifSurLaProchaineAction(req, rep, dureeAvant,
                             duree_de_l_action_en_ticks))) || req.Parent.ActionPrecedente == null)
                    {
                        if (IsContreAttaque)
                        {
                            UnCommentaireEstIlPossible = true;
                            ForcerCommentaire = true;
                        }

                        if (changed)
                        {
                            // The action's own length in milliseconds, used to see whether it
                            // would run past a clock limit.
                            var dureeEnMsElement =
                                Convert.ToInt32(Systemes_CONSTANTES.INTERVAL_TICK * duree_de_l_action_en_ticks);

                            // Trims the action so at least 1200 ms remain on the 24-second clock,
                            // or else on the quarter clock. For example, with Horloge24 at 5000
                            // ms, 1000 ms already used and 100 ms ticks, the length becomes (5000
                            // − 1000 − 1200) / 100 = 28 ticks.
                            if (req.Parent.Score.Horloge24 - dureeAvant - dureeEnMsElement < 1200d)
                            {
                                duree_de_l_action_en_ticks =
                                    Convert.ToInt32((req.Parent.Score.Horloge24 - dureeAvant - 1200) /
                                                    Systemes_CONSTANTES.INTERVAL_TICK);
                            }
                            else if (req.Parent.Score.QuartTempsTime - dureeAvant - dureeEnMsElement < 1200d)
                            {
                                duree_de_l_action_en_ticks =
                                    Convert.ToInt32((req.Parent.Score.QuartTempsTime - dureeAvant - 1200) /
                                                    Systemes_CONSTANTES.INTERVAL_TICK);
                            }

                            // A clock already below the margin gives zero or a negative length, so
                            // the action is kept at a minimum of one tick.
                            if (!(duree_de_l_action_en_ticks > 0))
                                duree_de_l_action_en_ticks = 1;
                        }


                        Monitoring.Info("",
                            "pénétration Travail rapide > avant tir tente (" + IsContreAttaque +
                            "), rang_equipe:" +
                            req.RangEquipeDuJoueurConcerne + ", joueur:" +
                            req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur);
                        TenterUnTir(req, ref rep);
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }

            return rep;
        }





        #region --- Travail du joueur ---

        /// <summary>
        /// Chooses the drive target and the finish. The target is a random offset from the basket
        /// on the side being attacked. The distance from the player to the basket itself picks a
        /// dunk, a handoff to move-and-shoot, a short lay-up or a long lay-up. All later ticks rely
        /// on PositionAAtteindre, _typeLayup and the two animations set here.
        /// </summary>
        private void InitialiserLaPenetration([NotNull] ReqFaitTonBoulotJoueur req)
        {
            try
            {
                // Reset on each initialisation, so a reused instance starts with knock-downs
                // disabled.
                _estCeQuUnDefenseurVaTomber = false;
                #region --- Le paramétrage de la Penetration... ---


                #region --- Paramètres ---

                var is_to_droite = req.Parent.Score.IsDroite;

                // The offsets are relative to the basket of the team's attacking direction.
                var positionCible = req.Parent.GetPositionCible(is_to_droite);
                var cibleX = positionCible.X;
                var cibleY = positionCible.Y;

                // Next excludes its upper bound. Attacking right, X moves 0.51 to 1.80 toward the
                // player's side of the basket (−180..−51 / 100). Attacking left, X moves +0.60 to
                // +1.79. Y spans −1.50 to +1.49 in both cases.
                if (is_to_droite)
                {
                    cibleX += req.Parent.Aleatoire.Next(-180, -50) / 100.0;
                    cibleY += req.Parent.Aleatoire.Next(-150, 150) / 100.0;
                }
                else
                {
                    cibleX += req.Parent.Aleatoire.Next(60, 180) / 100.0;
                    cibleY += req.Parent.Aleatoire.Next(-150, 150) / 100.0;
                }

                // This randomised point is only the provisional target; the dunk branch replaces
                // it.
                PositionAAtteindre = new Position(cibleX, cibleY);


                // Running speed for the drive phase; FaisTonBoulot switches it once the finish
                // starts.
                _vitesseActuelle = Systemes_CONSTANTES.GetVitesseMs(TYPE_DEPLACEMENT_PENETRATION);
                var positiondepart = req.JoueurConcerne.GetLastPosition();
                // Measured to the basket, not to the randomised target, with 0.1 added. A player
                // 3.0 from the basket therefore counts as 3.1 and gets a long lay-up.
                var distance = Position.RetourneDistanceEntreDeuxPositions(positiondepart, positionCible) + 0.1;

                #endregion --- Fin ---


                #region --- On choisit le type de Penetration en fonction de la distance avec le cercle --

                var try_dunk = false;

                // Dunk attempts for Sexe 0 depend on three tests. Taller than 205 gives a 3 in 7
                // chance (Next(0,7) <= 2). Heights 196 to 205 give 1 in 6. DetenteMatch above 15
                // gives another 1 in 6. The later conditions, and their random draws, are reached
                // only if the earlier ones fail.
                if (req.JoueurConcerne.ObjetJoueur.EtatCivil.Sexe == 0)
                {
                    if ((req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 205 &&
                         req.Parent.Aleatoire.Next(0, 7) <= 2) ||
                        (req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille <= 205 &&
                         req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 195 &&
                         req.Parent.Aleatoire.Next(0, 6) == 1) ||
                        (req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 15 &&
                         req.Parent.Aleatoire.Next(0, 6) == 1))
                        try_dunk = true;
                }

                // For Sexe 1, a dunk needs DetenteMatch above 14, height above 196 and a 1 in 6
                // draw. The draw is made only if the first three tests pass, so the number of
                // random numbers consumed varies.
                var dunker = req.JoueurConcerne.ObjetJoueur.EtatCivil.Sexe == 1 &&
                             req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 14 &&
                             req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 196 &&
                             req.Parent.Aleatoire.Next(0, 6) == 1;


                // A dunk needs a distance of at least 1.13. A would-be dunker closer than that
                // falls through to the next test and, being under 2.4, is handed off to
                // move-and-shoot.
                if ((distance >= 1.13) && (try_dunk || dunker))
                {
                    PositionAAtteindre =
                        Position.DecalerPositionSelonNorme(positiondepart, positionCible, -1.13, is_to_droite);
                    _typeLayup = 1;
                    // The run clip's playback rate is the drive speed divided by 4.8. The same
                    // formula is used in all three finishing branches.
                    _AnimationAvant = new TupleSaveAnimationDrive(
                        Representations_CONSTANTES.CourseRapideAvecBallon_R,
                        (float)Systemes_CONSTANTES.GetVitesseMs(TYPE_DEPLACEMENT_PENETRATION) /
                                4.8f);

                    if (PositionAAtteindre.Y > positionCible.Y && is_to_droite)
                        _AnimationChoisie = Representations_CONSTANTES.Dunk1;
                    else if (PositionAAtteindre.Y > positionCible.Y && !is_to_droite)
                        _AnimationChoisie = Representations_CONSTANTES.Dunk1;
                    else if (PositionAAtteindre.Y < positionCible.Y && is_to_droite)
                        _AnimationChoisie = Representations_CONSTANTES.Dunk1;
                    else
                        _AnimationChoisie = Representations_CONSTANTES.Dunk1;
                }
                else if (distance < 2.4)
                {
                    // Too close for any drive finish. The element replaces itself with a move and
                    // a shot, and marks itself as not performed.
                    EnleverPenetrationDuJoueur(req);
                }
                else if (distance < 3.358)
                {
                    // Short lay-up for distances from 2.4 up to 3.358. The side is chosen by
                    // comparing the target's Y with the basket's Y together with the attacking
                    // direction. When both Y values are equal, the else branch applies.
                    _typeLayup = 0;
                    _AnimationAvant = new TupleSaveAnimationDrive(
                        Representations_CONSTANTES.CourseRapideAvecBallon_R,
                        (float)Systemes_CONSTANTES.GetVitesseMs(TYPE_DEPLACEMENT_PENETRATION) /
                                4.8f);

                    if (PositionAAtteindre.Y > positionCible.Y && is_to_droite)
                        _AnimationChoisie = Representations_CONSTANTES.LayUpDroiteCourt1;
                    else if (PositionAAtteindre.Y > positionCible.Y && !is_to_droite)
                        _AnimationChoisie = Representations_CONSTANTES.LayUpGaucheCourt1;
                    else if (PositionAAtteindre.Y < positionCible.Y && is_to_droite)
                        _AnimationChoisie = Representations_CONSTANTES.LayUpGaucheCourt1;
                    else
                        _AnimationChoisie = Representations_CONSTANTES.LayUpDroiteCourt1;
                }
                else
                {
                    // Long lay-up for distances of 3.358 or more, with the same side selection as
                    // the short lay-up.
                    _typeLayup = 2;
                    _AnimationAvant = new TupleSaveAnimationDrive(
                        Representations_CONSTANTES.CourseRapideAvecBallon_R,
                        (float)Systemes_CONSTANTES.GetVitesseMs(TYPE_DEPLACEMENT_PENETRATION) /
                                4.8f);


                    if (PositionAAtteindre.Y > positionCible.Y && is_to_droite)
                        _AnimationChoisie = Representations_CONSTANTES.LayUpDroiteLong1;
                    else if (PositionAAtteindre.Y > positionCible.Y && !is_to_droite)
                        _AnimationChoisie = Representations_CONSTANTES.LayUpGaucheLong1;
                    else if (PositionAAtteindre.Y < positionCible.Y && is_to_droite)
                        _AnimationChoisie = Representations_CONSTANTES.LayUpGaucheLong1;
                    else
                        _AnimationChoisie = Representations_CONSTANTES.LayUpDroiteLong1;
                }

                #endregion --- Fin ---


                // Commentary stays off during a counter-attack drive, until the shot turns it back
                // on.
                if (IsContreAttaque)
                    UnCommentaireEstIlPossible = false;

                #endregion --- Fin de paramétrage de la Penetration... ---
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserLaPenetration"));
            }
        }


        /// <summary>
        /// Replaces the current objective with two queued ones: a ball-carrying move to the same
        /// target at drive speed, kept in bounds, then a shot. NePasEffectuerLAction makes the
        /// caller take its hold-in-place branch on this same tick.
        /// </summary>
        private void EnleverPenetrationDuJoueur(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                var new_deplacement = new DeplacementOffensifAvecBallon
                {
                    VitesseDeDeplacement = TYPE_DEPLACEMENT_PENETRATION,
                    PositionAAtteindre = PositionAAtteindre,
                    PuisJeAllerDehors = false
                };
                var new_shoot = new Tir();
                // The current objective must end before the new ones are appended, otherwise they
                // would wait behind this drive.
                req.JoueurConcerne.TerminerLObjectifEnCours();
                req.JoueurConcerne.AjouterObjectifARealiser(new ObjectifARealiser { ElementDESystemeAAccomplir = new_deplacement });
                req.JoueurConcerne.AjouterObjectifARealiser(new ObjectifARealiser { ElementDESystemeAAccomplir = new_shoot });


                NePasEffectuerLAction = true;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EnleverPenetrationDuJoueur"));
            }
        }

        /// <summary>
        /// Resolves the shot in a fixed order: first a block, then make or miss. Exactly one of
        /// TirContre, TirReussi or TirRate becomes the previous action, and stats for the shooter
        /// (and the blocker or passer) are attached to it as pending entries.
        /// </summary>
        private void TenterUnTir(ReqFaitTonBoulotJoueur req, ref RepFaitTonBoulotJoueur reponse)
        {
            try
            {
                var n3pts = 0;
                var nContre = 0;

                // n3pts is 1 when the shooter's last position counts as a three-point spot. It
                // adds the extra point and the three-point attempt fields.
                if (req.Parent.IsTirA3pts(req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite))
                    n3pts++;
                // TenterLeContre returns 0 for no block, otherwise the blocker's index plus one.
                // That is why the lookup below subtracts one.
                if ((nContre = TenterLeContre(req, ref reponse)) > 0)
                {
                    Monitoring.Info("", "pénétration > contré");
                    var rangEquipeDefenseur = req.RangEquipeAdverse;
                    var statNow = new StatistiquesJoueur(0)
                    {
                        TirsTentes = 1,
                        TirsReussis = 0
                    };
                    if (n3pts > 0)
                    {
                        statNow.TroisPtsReussi = 0;
                        statNow.TroisPtsTente = 1;
                    }

                    statNow.Points = 0;

                    // The block is recorded as the previous action, with the blocker's 1-based
                    // rank and team.
                    reponse.ActionPrecedente = new TirContre
                    {
                        JoueurQuiFaitLeContre = nContre,
                        RangEquipeDuJoueurQuiFaitLeContre = rangEquipeDefenseur
                    };

                    MoralDown(req.Parent, req.JoueurConcerne, ActionMoralMatch.TirContre,
                        req.RangEquipeDuJoueurConcerne);

                    reponse.ActionPrecedente.AjouterStatPending(new StatistiquesPendings
                    {
                        IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                        RangEquipe = req.RangEquipeDuJoueurConcerne, Stats = statNow
                    });

                    var statContre = new StatistiquesJoueur(0)
                    {
                        Contres = 1
                    };
                    // Converts the 1-based rank back to a list index to reach the blocker.
                    var j = req.Parent.Equipes[rangEquipeDefenseur].Joueurs[nContre - 1];

                    MoralUp(req.Parent, j, ActionMoralMatch.Contre, rangEquipeDefenseur);

                    reponse.ActionPrecedente.AjouterStatPending(new StatistiquesPendings
                    {
                        IdJoueur = j.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = rangEquipeDefenseur, Stats = statContre
                    });

                    // Two log entries with the same timestamp and score: one under the blocker's
                    // team, one under the shooter's team.
                    req.Parent.AjouterLogAction(j.ObjetJoueur.EtatCivil.IdJoueur,
                        req.Parent.Equipes[rangEquipeDefenseur].ObjetEquipe.IdEquipe, 16,
                        req.Parent.Score.TempsEcoule,
                        req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());
                    req.Parent.AjouterLogAction(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                        req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].ObjetEquipe.IdEquipe, 17,
                        req.Parent.Score.TempsEcoule,
                        req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());

                    // Reports the block to the balancing coefficients, which also feed the forced
                    // outcomes in ReussirLeContre and ReussirLeTir.
                    req.Parent.CoefficientsPourBorner.AjouterUneAction(rangEquipeDefenseur,
                        req.Parent.Score.TempsEcoule, CoefficientLastActionType.CONTRE);

                    Monitoring.Info("", "pénétration > fin du contre");
                }
                else if (ReussirLeTir(req))
                {
                    // Make branch: points are 2 plus n3pts, so 2 or 3.
                    Monitoring.Info("", "pénétration > début tir réussi");

                    var statTRéussiPerso = new StatistiquesJoueur(0)
                    {
                        TirsTentes = 1,
                        TirsReussis = 1
                    };
                    if (n3pts > 0)
                    {
                        statTRéussiPerso.TroisPtsReussi = 1;
                        statTRéussiPerso.TroisPtsTente = 1;
                    }

                    statTRéussiPerso.Points = Convert.ToInt16(2 + n3pts);

                    // The TirReussi is created before stats and the assist are attached, since
                    // both are added onto reponse.ActionPrecedente.
                    reponse.ActionPrecedente = new TirReussi(false, req.Parent);

                    MoralUp(req.Parent, req.JoueurConcerne,
                        n3pts == 1 ? ActionMoralMatch.Tir3PtsReussi : ActionMoralMatch.Tir2PtsReussi,
                        req.RangEquipeDuJoueurConcerne);

                    reponse.ActionPrecedente.AjouterStatPending(new StatistiquesPendings
                    {
                        IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                        RangEquipe = req.RangEquipeDuJoueurConcerne, Stats = statTRéussiPerso
                    });

                    // Must follow the creation of the TirReussi, because an assist is added as a
                    // pending stat on that action.
                    AjouterLaPasseDecisive(req, ref reponse);

                    // Records which team scored.
                    req.Parent.Score.EquipeReussi.Add(req.RangEquipeDuJoueurConcerne);

                    // The team's shot record takes a 1-based rank, hence the + 1 on the rank found
                    // from the player id.
                    req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].AjouterTir(
                        req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].RechercherRangJoueurAPartirDeLId(req
                            .JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur) + 1, 2);

                    req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne,
                        req.Parent.Score.TempsEcoule, CoefficientLastActionType.PANIER_REUSSI);

                    Monitoring.Info("", "pénétration > fin du tir réussi");
                }
                else
                {
                    // Miss branch: an attempt with no points. The TirRate becomes the previous
                    // action.
                    Monitoring.Info("", "pénétration > début du tir raté");
                    var statTRatePerso = new StatistiquesJoueur(0)
                    {
                        TirsTentes = 1,
                        TirsReussis = 0
                    };
                    if (n3pts > 0)
                    {
                        statTRatePerso.TroisPtsReussi = 0;
                        statTRatePerso.TroisPtsTente = 1;
                    }

                    statTRatePerso.Points = 0;

                    reponse.ActionPrecedente = new TirRate();
                    MoralDown(req.Parent, req.JoueurConcerne, ActionMoralMatch.Tir3PtsReussi,
                        req.RangEquipeDuJoueurConcerne);

                    reponse.ActionPrecedente.AjouterStatPending(new StatistiquesPendings
                    {
                        IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                        RangEquipe = req.RangEquipeDuJoueurConcerne, Stats = statTRatePerso
                    });

                    req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne,
                        req.Parent.Score.TempsEcoule, CoefficientLastActionType.PANIER_RATE);

                    Monitoring.Info("", "pénétration > fin du tir raté");
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TenterUnTir"));
            }
        }

        #endregion --- Fin ---

        /// <summary>
        /// Display name from the localisation resource table.
        /// </summary>
        public override string ToString() => Localisation.GetStringFromResources("NEWSYS_6");

        #region --- Calcul des positions estimées ---

        /// <summary>
        /// Predicts the drive path without a match. It aims at the left-side basket
        /// (GetPositionCible(false)) with a small random offset and steps along a straight line,
        /// one point per tick. It returns X values in index 0 and Y values in index 1. It also
        /// overwrites PositionAAtteindre.
        /// </summary>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            var positions = new List<double>[2];
            positions[0] = new List<double>();
            positions[1] = new List<double>();

            try
            {
                // Uses its own generator seeded from the system clock, so the estimate does not
                // draw from any match random source.
                var r = new System.Random((int)DateTime.Now.Ticks);

                //Recupération de la position
                var aToucher = Cible.GetPositionCible(false);

                //On defini le point sur lequel on a tiré.
                var x = aToucher.X + r.Next(0, 15) / 100.0;
                // Next excludes its upper bound: X is shifted by 0 to 0.14 and Y by −0.10 to
                // +0.09.
                var y = aToucher.Y + r.Next(-10, 10) / 100.0;
                PositionAAtteindre = new Position(x, y);


                // The point count comes from the target just set. Because it is rounded up, the
                // last point can overshoot the target by less than one step.
                var nb_ticks = DureeElementEnTicks(_positionInitiale);

                var init_x = _positionInitiale.X;
                var init_y = _positionInitiale.Y;


                // Length of one tick's movement for the drive type.
                var norme = Systemes_CONSTANTES.GetNormeDeplacement(TYPE_DEPLACEMENT_PENETRATION);

                //Calcul le a de la droite ax+b de la fonction
                //calcul : deltaY/deltaX
                var sy = y - init_y;
                var sx = x - init_x;
                double a;
                // A zero slope is used for both horizontal and vertical paths. The vertical case
                // is then handled by the sx == 0 branch in the loop.
                if (sx == 0 || sy == 0)
                {
                    a = 0;
                }
                else
                {
                    a = sy / sx;
                }

                // y=ax+b => b = y-ax
                var b = init_y - a * init_x;

                //representation par une fonction mathématique  y= ax+b
                //a = tangente
                //b = resultat du point d'origine, pour l'avoir : init_y - a * init_x

                double tempX = 0;
                double tempY = 0;

                double Xd = 0;
                double Yd = 0;

                // The X advance per tick is norme / sqrt(1 + a²), so each step along the line has
                // length norme. For example, with a = 1 and norme 0.5, X moves 0.354 per tick.
                var distance = 1 + a * a;
                distance = Math.Sqrt(distance);
                distance = norme / distance;

                // Each point is computed from the previous one, starting from the initial position
                // on the first tick.
                for (var i = 1; i <= nb_ticks; i++)
                {
                    if (i == 1)
                    {
                        Xd = init_x;
                        Yd = init_y;
                    }
                    else
                    {
                        Xd = tempX;
                        Yd = tempY;
                    }

                    // This test runs before the vertical test: when the target lies to the left, X
                    // decreases and Y is read off the line.
                    if (x < init_x)
                    {
                        tempX = Xd - distance;
                        tempY = a * tempX + b;
                    }
                    else if (sx == 0)
                    {
                        // Vertical path: X stays fixed and Y moves one full step toward the
                        // target.
                        tempX = Xd;

                        if (y > init_y)
                        {
                            tempY = Yd + distance;
                        }
                        else
                        {
                            tempY = Yd - distance;
                        }
                    }
                    else
                    {
                        tempX = Xd + distance;
                        tempY = a * tempX + b;
                    }

                    // The two lists always grow together, so index i of each gives the same point.
                    positions[0].Add(tempX);
                    positions[1].Add(tempY);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }

            return positions;
        }

        /// <summary>
        /// Number of ticks to cover the straight distance to PositionAAtteindre, rounded up. For
        /// example, 3.1 m at 0.3 m per tick gives ceil(10.33) = 11.
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Without a target, which happens before initialisation, the drive counts as one tick.
            if (PositionAAtteindre != null)
            {
                var vitesse_de_deplacement = Systemes_CONSTANTES.GetNormeDeplacement(TYPE_DEPLACEMENT_PENETRATION);

                var x = PositionAAtteindre.X;
                var y = PositionAAtteindre.Y;
                var init_x = _positionInitiale.X;
                var init_y = _positionInitiale.Y;

                //calcul du nombre de metre entre les deux point A et B
                //Pythagore : A²+B²=C²
                var aSquarred = (x - init_x) * (double)(x - init_x);
                var bSquarred = (y - init_y) * (double)(y - init_y);

                var distance = Math.Sqrt(aSquarred + bSquarred);

                var atSquarredVitesse = distance / vitesse_de_deplacement;

                // The rounded-up quotient is converted to an int; an exact distance such as 3.0 at
                // 0.3 gives 10.
                return Convert.ToInt32(Math.Ceiling(atSquarredVitesse));
            }

            return 1;
        }

        #endregion --- Fin ---

        /// <summary>
        /// Shallow copy: the copy keeps the same PositionAAtteindre object and animation tuples as
        /// the original.
        /// </summary>
        public override FondamentalBasket Clone() => (Penetration)MemberwiseClone();

        #region --- Generation Commentaire ---

        /// <summary>
        /// Commentaire sur le joueur qui pénètre
        /// </summary>
        public override string GetCommentaire(ReqCommentaire req)
        {
            // Next(61, 71) picks one of the keys COMMENT_61 to COMMENT_70. Every '#' in the chosen
            // text is replaced with the driving player's name.
            var comment = Localisation.GetStringFromResources("COMMENT_" + req.Parent.Aleatoire.Next(61, 71));
            return comment.Replace("#", req.JoueurConcerne.ObjetJoueur.EtatCivil.Joueur_nom);
        }

        #endregion --- Fin ---

        #region --- Partie tir ---

        /// <summary>
        /// Credits an assist to the passer when the scorer caught a pass just before the drive. The
        /// pass counts if it is the last action, or if it is the one before a short dribble or wait
        /// of fewer than 45 iterations. ExpediteurPasse is 1-based, hence the − 1 before the rank
        /// lookup.
        /// </summary>
        private void AjouterLaPasseDecisive(ReqFaitTonBoulotJoueur req, ref RepFaitTonBoulotJoueur rep)
        {
            try
            {
                ActionRealisee action;
                var id_joueur = 0;
                var rangEquipeDuJoueurConcerne = (req.RangEquipeDuJoueurConcerne);

                // The first test checks whether the last completed action was the reception
                // itself.
                if ((action = req.JoueurConcerne.GetDerniereActionRealisee()).ElementSysteme is ReceptionPasse)
                {
                    id_joueur = req.Parent.Equipes[rangEquipeDuJoueurConcerne]
                        .RechercherIdJoueurAPartirDuRang(
                            ((ReceptionPasse)action.ElementSysteme).ExpediteurPasse - 1);
                }
                else if ((((action = req.JoueurConcerne.GetDerniereActionRealisee()).ElementSysteme is
                               DeplacementOffensifAvecBallon ||
                           (action = req.JoueurConcerne.GetDerniereActionRealisee()).ElementSysteme is
                               AttendreAvecBallon) && action.ElementSysteme.NombreIterations < 45))
                {
                    // Looks one action further back only when the last action was a brief move or
                    // wait with the ball.
                    if ((action = req.JoueurConcerne.GetAvantDerniereActionRealisee()).ElementSysteme is
                        ReceptionPasse)
                    {
                        id_joueur = req.Parent.Equipes[rangEquipeDuJoueurConcerne]
                            .RechercherIdJoueurAPartirDuRang(
                                ((ReceptionPasse)action.ElementSysteme).ExpediteurPasse - 1);
                    }
                }

                // id_joueur stays 0 when no pass qualifies, or when the lookup returns 0, and no
                // assist is then recorded.
                if (id_joueur > 0)
                {
                    var stat_passeurDecisif = new StatistiquesJoueur(0)
                    {
                        PassesDecisives = 1
                    };
                    // The assist is pending on the TirReussi, under the scorer's team.
                    rep.ActionPrecedente.AjouterStatPending(new StatistiquesPendings
                    {
                        IdJoueur = id_joueur,
                        RangEquipe = rangEquipeDuJoueurConcerne,
                        Stats = stat_passeurDecisif
                    });

                    req.Parent.AjouterLogAction(id_joueur,
                        req.Parent.Equipes[rangEquipeDuJoueurConcerne].ObjetEquipe.IdEquipe, 20,
                        req.Parent.Score.TempsEcoule,
                        req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLaPasseDecisive"));
            }
        }

        /// <summary>
        /// Resultat: 0 => pas de contre sinon le rang du joueur qui a contré (+1)
        /// </summary>
        private int TenterLeContre(ReqFaitTonBoulotJoueur req, ref RepFaitTonBoulotJoueur reponse)
        {
            // Defenders are tried in index order, and only those within 3.0 of the shooter get a
            // block roll. The loop stops at the first successful roll, so a lower index takes
            // precedence and later defenders consume no random draw.
            var nContre = 0;
            try
            {
                var leJoueur = req.JoueurConcerne.GetLastPosition();
                var rangEquipeQuiDefend = req.Parent.GetRangEquipeQuiDefend();
                for (var i = 0; i < 5 && nContre == 0; i++)
                {
                    if (Position.RetourneDistanceEntreDeuxPositions(leJoueur,
                            req.Parent.Equipes[rangEquipeQuiDefend].Joueurs[i].GetLastPosition()) <
                        3.0 && ReussirLeContre(req, req.Parent.Equipes[rangEquipeQuiDefend].Joueurs[i]))
                        nContre = i + 1;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TenterLeContre"));
            }

            return nContre;
        }


        #region --- Reussite ---

        /// <summary>
        /// Tenter de contrer
        /// </summary>
        /// <param name="req">la requête</param>
        /// <param name="joueur">le joueur de la défense qui a essayé un contre</param>
        private bool ReussirLeContre(ReqFaitTonBoulotJoueur req, JoueurMatchJoue joueur)
        {
            var reussite = false;
            try
            {
                #region --- Détail du calcul de la réussite du contre ---

                /*
                 * La réussite est une équation polynomiale :
                 * 
                 * Y=a^4(x^4)+b^3(x^3)+c2(x^2)+dx+e
                 */

                var contremoy = req.Parent.CoefficientsPourBorner.RetournerLaNoteModifiee(
                    req.Parent.GetRangEquipeQuiALaBalle(), joueur.ObjetJoueur.Attributs.ContreMatch);

                // réussite innée = -2.70967941x10-5x4 + 0.000287419983x3 + 0.0197949012x2 - 0.0587925037x + 0.219588493
                var reussiteInnee = -2.70967941e-05 * contremoy * contremoy * contremoy * contremoy +
                                    0.000287419983 * contremoy * contremoy * contremoy +
                                    0.0197949012 * contremoy * contremoy +
                                    -0.0587925037 * contremoy + 0.219588493;

                // Height difference, defender minus shooter. A positive value favours the blocker.
                var coefdistance = joueur.ObjetJoueur.EtatCivil.Taille -
                                   req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille;

                // coef distance = 2.16817496x10^-8x4 - 2.01048951x10-6x3 - 0.000135446661x2 + 0.0189822677x + 1.00604689
                //                 + si les deux joueurs ont la même taille, alors coef à 1.00604689                  
                var coef_distance = 2.16817496e-08 * coefdistance * coefdistance * coefdistance * coefdistance -
                                    2.01048951e-06 * coefdistance * coefdistance * coefdistance -
                                    0.000135446661 * coefdistance * coefdistance +
                                    0.0189822677 * coefdistance + 1.00604689;

                // The height factor is clamped to 0.1–1.6. At equal height it is 1.00604689. For a
                // defender with block rating 10, the innate value is about 1.63, and the product
                // is 1.63 × 1.006 × 0.96 ≈ 1.57 before the roll.
                if (coef_distance < 0.1) coef_distance = 0.1;
                else if (coef_distance > 1.6) coef_distance = 1.6;

                // réussite réduite de 4% pour les contres
                reussite = req.Parent.GetReussiteFromPourcentage(
                    reussiteInnee * coef_distance * 1 * 0.96);

                // The balancing coefficients can override the roll. "Necessary" is tested first,
                // so it wins if both would apply.
                if (req.Parent.CoefficientsPourBorner.UnContreEstIlNecessaire(req))
                    reussite = true;
                else if (req.Parent.CoefficientsPourBorner.UnContreEstIlInterdit(req))
                    reussite = false;

                #endregion --- Fin ---
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ReussirLeContre"));
            }

            return reussite;
        }


        /// <summary>
        /// Tenter de rentrer le panier
        /// </summary>
        private bool ReussirLeTir(ReqFaitTonBoulotJoueur req)
        {
            var reussite = false;

            try
            {
                #region --- Détail du calcul de la réussite du tir ---

                /*
                 * plus précisement :
                 * 
                 * penetrationInnée = 0.00055774208x4 - 0.0292180538x3 + 0.571859882x2 - 1.30482164x + 41.2614809 [r²=0.970693846]
                 * 
                 * y= si 80% panier à 4m*
                 */

                var f = req.JoueurConcerne.Fatigue;
                // Zone defences reduce the chance: 0.9 for ZONE, ZONEDROITE and ZONE_TRIANGLE, and
                // 0.96 for ZONEGAUCHE. Man and mixed defences leave it at 1, as does any other
                // type.
                double coefTypeDefense = 1;
                var rangEquipeQuiALaBalle = req.RangEquipeDuJoueurConcerne;
                var rangEquipeDefenseAdverse = req.RangEquipeAdverse;
                var typeDefense = req.Parent.Equipes[rangEquipeDefenseAdverse].TypeDefense;

                switch (typeDefense)
                {
                    case TypesDefense.ZONEDROITE: coefTypeDefense = 0.9; break;
                    case TypesDefense.ZONEGAUCHE: coefTypeDefense = 0.96; break;
                    case TypesDefense.ZONE: coefTypeDefense = 0.9; break;
                    case TypesDefense.ZONE_TRIANGLE: coefTypeDefense = 0.9; break;
                    case TypesDefense.MIXTE: coefTypeDefense = 1; break;
                    case TypesDefense.INDIVIDUELLE: coefTypeDefense = 1; break;
                }
                // The raw penetration rating, adjusted per team by the balancing coefficients
                // before entering the polynomial.
                var pen = req.JoueurConcerne.ObjetJoueur.Attributs.PenetrationMatch;
                var pen_moy =
                    req.Parent.CoefficientsPourBorner.RetournerLaNoteModifiee(rangEquipeQuiALaBalle, pen);

                // Innate success from the adjusted rating. For example, pen_moy 10 gives 5.58 −
                // 29.22 + 57.19 − 13.05 + 41.26 ≈ 61.76.
                var reussiteInnee = 0.00055774208 * pen_moy * pen_moy * pen_moy * pen_moy -
                                    0.0292180538 * pen_moy * pen_moy * pen_moy +
                                    0.571859882 * pen_moy * pen_moy - 1.30482164 * pen_moy + 41.2614809;


                // Dunks ignore the polynomial and use a fixed table where the first matching row
                // wins. DetenteMatch 16 and height 202 gives 110. DetenteMatch 12 and height 195
                // gives 95. Anything matching no row gives 80.
                if (_typeLayup == 1)
                {
                    if (req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 15 &&
                        req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 200)
                        reussiteInnee = 110;
                    else if (req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 10 &&
                             req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 210)
                        reussiteInnee = 105;
                    else if (req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 10 &&
                             req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 190)
                        reussiteInnee = 95;
                    else if (req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 10 &&
                             req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 180)
                        reussiteInnee = 85;
                    else if (req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 15 &&
                             req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 190)
                        reussiteInnee = 90;
                    else if (req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 15 &&
                             req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 180)
                        reussiteInnee = 95;
                    else
                        reussiteInnee = 80;
                }
                else if (IsContreAttaque)
                {
                    // For non-dunk counter-attacks, a low value is doubled (for example 30 becomes
                    // 60), and a value of 40 or more becomes 85.
                    if (reussiteInnee < 40) reussiteInnee *= 2;
                    else reussiteInnee = 85;
                }

                // coef_fatigue = 7.32312624x10^-10x4 + 1.35956491x10-6x3 - 0.000328067265x2 + 0.0289579421x - 0.0402827541 [r²=0.985129975]x
                var coef_fatigue = 7.32312624e-10 * f * f * f * f + 1.35956491e-06 * f * f * f
                                                                  - 0.000328067265 * f * f + 0.0289579421 * f -
                                                                  0.0402827541;


                // si joueur sur lequel on défend => coef_defense représente les chances à distance 0 du défenseur d'arrêter une pénétations
                var coef_defense = 1.0;
                // Rank of the shooter within their own team, needed to find who defends on them.
                var rangequipeQuiALaBalle = req.Parent.Equipes[rangEquipeQuiALaBalle]
                    .RechercherRangJoueurAPartirDeLId(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur);
                // −1 when no defender is identified, in which case coef_defense stays 1.0.
                var rangDuDefenseur = GetRangDuDefenseur(req, typeDefense, rangequipeQuiALaBalle);

                var aggDef = 0;

                // The defender's aggressiveness sets the defence factor; an aggressiveness of 0
                // gives 1.0050353.
                if (rangDuDefenseur > -1)
                {
                    aggDef = req.Parent.Equipes[rangEquipeDefenseAdverse].Joueurs[rangDuDefenseur].AgressiviteDefensive;
                    coef_defense = (-2.17281568e-09 * aggDef * aggDef * aggDef * aggDef +
                                    2.55681349e-07 * aggDef * aggDef * aggDef + 5.0200618e-06 * aggDef * aggDef -
                                    0.00385056749 * aggDef + 1.0050353);
                }


                // coef_enervement = de 0 à 100 => de 1.0262 à 0.8362
                var coef_enervement = -0.0019 * req.JoueurConcerne.Enervement + 1.0262;

                // Final chance is the product of defence type, innate value, fatigue, defender and
                // irritation factors. It is then rolled by GetReussiteFromPourcentage.
                var reussite1v1 = (coefTypeDefense * reussiteInnee * coef_fatigue * coef_defense * coef_enervement);

                reussite = req.Parent.GetReussiteFromPourcentage(
                    reussite1v1);

                // The analysis is recorded before the forced overrides below, so it holds the
                // rolled result rather than any forced one.
                req.Parent.CoefficientsPourBorner.AjouterUneAnalyse(rangEquipeQuiALaBalle, pen_moy,
                    "Drive", f, coef_fatigue,
                    aggDef, coef_defense, req.JoueurConcerne.Enervement, coef_enervement, reussite,
                    typeDefense,
                    reussiteInnee, reussite1v1, pen);

                // A forced make is tested before a forced miss, so it wins if both apply.
                if (req.Parent.CoefficientsPourBorner.UnTirReussiEstIlNecessaire(req))
                    reussite = true;
                else if (req.Parent.CoefficientsPourBorner.UnTirRateEstIlNecessaire(req))
                    reussite = false;


                #endregion --- Fin ---
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ReussirLeTir"));
            }

            return reussite;
        }

        /// <summary>
        /// Returns the index of the defender on the ball carrier, or −1. Man and mixed defences use
        /// the assigned marker of the 1-based carrier rank. Zones take the nearest of the five
        /// defenders.
        /// </summary>
        private int GetRangDuDefenseur(ReqFaitTonBoulotJoueur req, byte type_defense, int joueurActuel)
        {
            var rangDuDefenseur = -1;

            try
            {
                switch (type_defense)
                {
                    // Individuelle ou Mixte
                    case TypesDefense.INDIVIDUELLE:
                    case TypesDefense.MIXTE:
                        // RechercherRangJoueurQuiDefendSur takes a 1-based rank, hence
                        // joueurActuel + 1.
                        rangDuDefenseur = req.Parent.Equipes[req.Parent.GetRangEquipeQuiDefend()]
                            .RechercherRangJoueurQuiDefendSur(joueurActuel + 1);
                        break;
                    // Les zones
                    case TypesDefense.ZONE:
                    case TypesDefense.ZONEGAUCHE:
                    case TypesDefense.ZONEDROITE:
                    case TypesDefense.ZONE_TRIANGLE:
                        // Only defenders closer than 200 count. A strictly smaller distance
                        // replaces the current pick, so on a tie the lower index wins.
                        var lePorteur = req.JoueurConcerne.GetLastPosition();
                        var distance = 200.0;
                        var rangmin = -1;
                        var rangEquipeQuiDefend = req.Parent.GetRangEquipeQuiDefend();
                        for (var i = 0; i < 5; i++)
                        {
                            var d = Position.RetourneDistanceEntreDeuxPositions(
                                req.Parent.Equipes[rangEquipeQuiDefend].Joueurs[i].GetLastPosition(), lePorteur);

                            if (d < distance)
                            {
                                distance = d;
                                rangmin = i;
                            }
                        }

                        // Stays −1 only if every defender is 200 or more away.
                        rangDuDefenseur = rangmin;
                        break;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetRangDuDefenseur"));
            }

            return rangDuDefenseur;
        }

        #endregion --- Fin ---

        #endregion --- Fin ---

        #region --- Les changements d'objectifs ---

        /// <summary>
        /// When the game clock is running and this element would leave less than 1200 ms on the
        /// quarter clock or the 24-second clock, it clears the player's following objectives and
        /// queues a shot with commentary enabled. The returned flag starts false and is returned as
        /// it stands.
        /// </summary>
        public override bool ChangerDObjectifSurLaProchaineAction(ReqFaitTonBoulotJoueur req, RepFaitTonBoulot rep,
            double duree_action_avant_en_ms,
            int duree_element_actuel_en_ticks)
        {
            var leChangementDObjectifAEteEffectue = false;

            try
            {
                // Converts the element's ticks to milliseconds so both clocks can be compared with
                // a single unit.
                var dureeEnMsElement = Systemes_CONSTANTES.INTERVAL_TICK * duree_element_actuel_en_ticks;

                // For example, with 2500 ms left on the shot clock, 800 ms already used and a 600
                // ms element, 2500 − 800 − 600 = 1100 is under 1200, so the shot is queued.
                if (req.Parent.Score.IsTempsDefileActuellement &&
                    ((req.Parent.Score.QuartTempsTime - duree_action_avant_en_ms - dureeEnMsElement < 1200.0) ||
                     (req.Parent.Score.Horloge24 - duree_action_avant_en_ms - dureeEnMsElement < 1200.0)))
                {
                    // Following objectives are removed first, so the new shot is the next one
                    // played.
                    req.Parent.SupprimerTousLesObjectifsSuivants(req, false, true);
                    var newShoot = new Tir
                    {
                        UnCommentaireEstIlPossible = true
                    };
                    var objavenir = new ObjectifARealiser
                    {
                        ElementDESystemeAAccomplir = newShoot,
                        EstAtteint = false
                    };
                    // Appended after the removal, with commentary allowed on the rushed shot.
                    req.JoueurConcerne.AjouterObjectifARealiser(objavenir);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChangerDObjectifSurLaProchaineAction"));
            }

            return leChangementDObjectifAEteEffectue;
        }

        #endregion --- Fin ---

        /// <summary>
        /// Chooses the clip for a given frame. The run clip plays at its stored rate until the
        /// finish starts, or before its recorded start frame. The finishing clip then plays for
        /// Item2 + Item3 frames converted to ticks, after which the idle no-ball clip is shown.
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent,
            int match_en_cours)
        {
            AnimationDetails itemToReturn = null;
            var vitesse = 1f;

            var pos = PositionAAtteindre;

            // Replays of earlier frames still show the run clip, because frames before
            // _finEnCoursCourseAvant are compared against it.
            if (_AnimationAvant != null && (_finEnCoursCourseAvant == -1 || _finEnCoursCourseAvant > match_en_cours))
            {
                itemToReturn = _AnimationAvant.Item1;
                vitesse = _AnimationAvant.Item2;
            }
            else
            {
                // For example, if the finish started at frame 500 and its frames convert to 30
                // ticks, frames after 530 show the idle clip.
                if (_finEnCoursCourseAvant > -1 && (_finEnCoursCourseAvant +
                                                    Representations_CONSTANTES.GetNombreDeTicksFromNbImages(
                                                        _AnimationChoisie.Item2 + _AnimationChoisie.Item3) <
                                                    match_en_cours))
                {
                    itemToReturn = Representations_CONSTANTES.AttendreSansBallon;
                    vitesse = 1;
                }
                else
                {
                    // The finishing clip also plays whenever no run animation was set, which
                    // happens when InitialiserLaPenetration handed off before choosing one.
                    itemToReturn = _AnimationChoisie;
                    vitesse = 1;
                }
            }


            return new AnimationToDisplay(itemToReturn, vitesse, pos);
        }
    }
}
