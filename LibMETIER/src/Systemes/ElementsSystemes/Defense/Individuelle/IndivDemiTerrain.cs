/*
 * Computes where a man-to-man defender should stand and move on each simulation step, in two
 * variants built on DefenseIndividuelle: one that marks closely only when the reference position
 * is in the opponents' offensive half (IndivDemiTerrain), and one that marks closely everywhere
 * (IndivToutTerrain). On a normal step, FaisTonBoulot runs the base logic, then tries a foul, then
 * an interception, and only if neither produced an action computes a target with
 * DeplaceMoiPourDefendre, records it and tires the player by the distance covered. The rapid step
 * skips the foul and interception checks and uses a cheaper target computation with no animation
 * choice.
 */
using LibCONSTANTES;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Defense;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Systemes.ElementsSystemes.Defense.Individuelle
{
    /// <summary>
    /// Half-court man-to-man defence: near the basket it takes an offset position between the
    /// reference point and the basket and picks an animation from the attacker's current action;
    /// elsewhere it holds back at a fixed radius from the basket.
    /// </summary>
    public class IndivDemiTerrain : DefenseIndividuelle
    {
        public IndivDemiTerrain() : base()
        {

        }
        /// <summary>
        /// on regarde si on peut faire faute ou interception, ou si on l'a dépassé
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // The cast sits before the try block, so a request of another type throws to the
            // caller instead of being logged here.
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            // The base class runs first and its response is the starting value; it is replaced
            // below only by the foul or interception checks.
            RepFaitTonBoulotJoueur reponse = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            try
            {
                // Taken before any new position is added so the fatigue below is charged on the
                // real distance moved this step.
                Position positionDepart = req.JoueurConcerne.GetLastPosition();
                // Short-circuit order matters: if an action is already pending nothing else is
                // tried; otherwise a foul is tried first and an interception only when the foul
                // check set no ActionPrecedente. Each check's result overwrites reponse, so the
                // returned response is the last one evaluated.
                if (req.Parent.ActionPrecedente != null || (reponse = EstCeQueJeFaisUneFaute(req, reponse)).ActionPrecedente != null || (reponse = EstCeQueJeFaisUneInterception(req, reponse)).ActionPrecedente != null)
                {

                    /// on reste sur place
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    // Default running speed is stored on the instance before the target is
                    // computed, so the movement helpers can read it.
                    _vitesse = Systemes_CONSTANTES.GetVitesseMs((byte)Vitesses.VitessesDebout.COURIR);
                    // A team set to foul at once makes its defenders run at the fast speed
                    // instead.
                    if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement)
                        _vitesse = Systemes_CONSTANTES.GetVitesseMs((byte)Vitesses.VitessesDebout.COURIR_RAPIDEMENT);
                    // May return null if the computation throws, since DeplaceMoiPourDefendre logs
                    // and returns whatever it had assigned.
                    Position destination = DeplaceMoiPourDefendre(req);
                    // The second argument is the basket for the opposite direction to the one
                    // DeplaceMoiPourDefendre treats as the attacked basket.
                    req.JoueurConcerne.AjouterPosition(destination, req.Parent.GetPositionCible(!req.Parent.Score.IsDroite), this);
                    // Counted only on real movement steps, not when the defender stays put after a
                    // foul, interception or pending action.
                    NombreIterations++;
                    // Fatigue is proportional to the straight-line distance from the start of the
                    // step to the new position, e.g. 1.5 between two points 1.5 apart.
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(positionDepart, destination));
                }

            }
            catch (Exception ex)
            {
                // Any failure is logged with the type and method name and swallowed, so the
                // simulation keeps running and the response assigned so far is returned.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return reponse;
        }
        /// <summary>
        /// Fast-forward step: no foul or interception is attempted, _vitesse is not set and
        /// NombreIterations is not incremented. The tick duration is handled by the base call
        /// through the ref parameter.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            RepFaitTonBoulotJoueur reponse = (RepFaitTonBoulotJoueur)base.FaisTonBoulotRapidement(req, duree_action_avant, ref  duree_de_l_action_en_ticks);
            try
            {
                // Captured before moving so fatigue reflects this step's displacement.
                Position positionDepart = req.JoueurConcerne.GetLastPosition();
                // With an action pending the defender adds no position at all, unlike the normal
                // step, which repeats its last state.
                if (req.Parent.ActionPrecedente != null)
                {
                    /// on reste sur place
                }
                else
                {
                    Position destination = DeplaceMoiPourDefendreRapidement(req);
                    // The destination is passed as both arguments, unlike the normal step, which
                    // passes a basket as the second one.
                    req.JoueurConcerne.AjouterPosition(destination, destination, this);
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(positionDepart, destination));
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return reponse;
        }
        /// <summary>
        /// on rapproche le numero de son adversaire
        /// </summary>
        protected override Position DeplaceMoiPourDefendre(ReqFaitTonBoulotJoueur req)
        {
            // Stays null unless one of the branches below assigns it, and null is what is returned
            // if an exception occurs first.
            Position positionCible = null;
            try
            {
                // The helper's return value is not kept; positionCible is still null on the next
                // line.
                RapprocheMoiPourFaireFaute(req);
                if (positionCible != null)
                {
                    positionCible = Position_Utils.GetPositionDeplacement(req, positionCible, Systemes_CONSTANTES.GetVitesseMs((byte)Vitesses.VitessesDebout.COURIR_RAPIDEMENT));
                }
                else
                {
                    // Reference point the defence is built around, from the base class; it is used
                    // both for the half-court test and for the offset target.
                    Position position_originale = GetPositionDeReference(req);
                    // The attacker's current fundamental decides below whether the defender
                    // shadows a move or waits.
                    FondamentalBasket action = GetActionDeLAttaquant(req);
                    // Last known position of the request's concerned person, used as the point to
                    // keep when the target is already close enough.
                    Position positionSurLeJoueur = req.retournerPersonneConcernee().GetLastPosition();
                    Position position_intermediaire = positionSurLeJoueur;
                    // Court direction flag that selects which basket counts as the attacked one.
                    bool dansCeSensLa = req.Parent.Score.IsDroite;
                    // on calcule le panier adverse
                    Position positionPanierAdverse = req.Parent.GetPositionCible(dansCeSensLa);
                    Position destinationBaliseSurmoi;
                    // on calcule la "balise surmoi"
                    if (Match.IsPositionDansDemiTerrainOffensif(req, req.RangEquipeAdverse, position_originale, 2.0))
                    {
                        // Offensive-half case: the target is derived from the basket and the
                        // reference point, with a length equal to the intensity norm times a
                        // coefficient that depends on the reference-to-basket distance.
                        destinationBaliseSurmoi = Position.DecalerPositionSelonNorme(positionPanierAdverse, position_originale, GetNormeSelonIntensite(req) * GetCoefficientDistanceCercle(Position.RetourneDistanceEntreDeuxPositions(position_originale, positionPanierAdverse)), dansCeSensLa);
                        Position PositionAAtteindreAttaquant = position_originale;
                        byte vitessedeplacementAttaquant = 2;
                        if (action is DeplacementOffensifAvecBallon)
                        {
                            DeplacementOffensifAvecBallon depAv = (DeplacementOffensifAvecBallon)action;
                            vitessedeplacementAttaquant = depAv.VitesseDeDeplacement;
                            PositionAAtteindreAttaquant = depAv.PositionAAtteindre;
                        }
                        else if (action is DeplacementOffensifSansBallon)
                        {
                            DeplacementOffensifSansBallon depSb = (DeplacementOffensifSansBallon)action;
                            vitessedeplacementAttaquant = depSb.VitesseDeDeplacement;
                            PositionAAtteindreAttaquant = ((DeplacementOffensifSansBallon)action).PositionAAtteindre;
                        }
                        else if (action is Penetration)
                        {
                            vitessedeplacementAttaquant = 3;
                            PositionAAtteindreAttaquant = ((Penetration)action).PositionAAtteindre;
                        }
                        if (PositionAAtteindreAttaquant == null)
                            PositionAAtteindreAttaquant = new Position(position_originale);
                        Position delta = new Position(position_originale.X - PositionAAtteindreAttaquant.X, position_originale.Y - PositionAAtteindreAttaquant.Y, position_originale.Z - PositionAAtteindreAttaquant.Z);
                        double longueur = Position.RetourneNormeDUnVecteur(delta);
                        double norme_cible = Position.RetourneDistanceEntreDeuxPositions(positionSurLeJoueur, positionPanierAdverse);
                        double norme_attaquant = Position.RetourneDistanceEntreDeuxPositions(position_originale, positionPanierAdverse);
                        double ratio = norme_cible / norme_attaquant;
                        double calcul = ratio * longueur;
                        double long_res = longueur / (Systemes_CONSTANTES.GetVitesseMs(vitessedeplacementAttaquant));
                        double temps_dep_surmoi = 0;
                        if (long_res != 0)
                        {
                            temps_dep_surmoi = calcul / long_res;
                            if (temps_dep_surmoi > 8) temps_dep_surmoi = 8;
                        }
                        // First split is on whether the attacker's fundamental requires holding
                        // the ball; tolerances differ between the two cases (0.15 with ball, 0.2
                        // without).
                        if (action is FondamentalOffensif && ((FondamentalOffensif)action).DoitPossederLaBalle)
                        {
                            if (action is DeplacementOffensifAvecBallon || action is Penetration)
                            {
                                // A ball carrier who is moving or penetrating is always shadowed
                                // with a movement animation that returns the position to reach.
                                position_intermediaire = ChoisirAnimationDeDeplacement(positionSurLeJoueur, position_originale, action, destinationBaliseSurmoi, positionPanierAdverse, dansCeSensLa, req);
                            }
                            else if (action is AttendreAvecBallon || action is ReceptionPasse || action is ReceptionPasseArbitre || action is Tir)
                            {
                                // When the attacker holds the ball in place, receives it or
                                // shoots, the defender stays put if already within 0.15 of the
                                // target, otherwise moves toward it.
                                if (Position_Utils.IsPositionAcceptable(destinationBaliseSurmoi, positionSurLeJoueur, 0.15))
                                {
                                    position_intermediaire = new Position(positionSurLeJoueur);
                                    // Only the animation changes here; position_intermediaire
                                    // already holds a copy of the current position.
                                    ChoisirAnimationDAttente(req.Parent, destinationBaliseSurmoi, position_originale, dansCeSensLa);
                                }
                                else
                                {
                                    position_intermediaire = ChoisirAnimationDeDeplacement(positionSurLeJoueur, position_originale, action, destinationBaliseSurmoi, positionPanierAdverse, dansCeSensLa, req);
                                }
                            }
                        }
                        else
                        {
                            // Action types matched by neither branch leave position_intermediaire
                            // at positionSurLeJoueur with no new animation chosen.
                            if (action is DeplacementOffensifSansBallon)
                            {
                                position_intermediaire = ChoisirAnimationDeDeplacement(positionSurLeJoueur, position_originale, action, destinationBaliseSurmoi, positionPanierAdverse, dansCeSensLa, req);
                            }
                            else if (action is AttendreSansBallon || action is Passe || action is PasseAArbitre || action is FaireEcran)
                            {
                                // Same choice as the ball-holder case but with a wider 0.2
                                // tolerance.
                                if (Position_Utils.IsPositionAcceptable(destinationBaliseSurmoi, positionSurLeJoueur, 0.2))
                                {
                                    position_intermediaire = new Position(positionSurLeJoueur);
                                    ChoisirAnimationDAttente(req.Parent, destinationBaliseSurmoi, position_originale, dansCeSensLa);
                                }
                                else
                                {
                                    position_intermediaire = ChoisirAnimationDeDeplacement(positionSurLeJoueur, position_originale, action, destinationBaliseSurmoi, positionPanierAdverse, dansCeSensLa, req);
                                }
                            }
                        }
                    }
                    else
                    {
                        // normalement, on est du côté gauche
                        double rayon_mult = 5.25;

                        // Defenders assigned to simplified order JOUEUR_4 or above use a tighter
                        // 3.5 radius instead of 5.25.
                        if (JoueurSurLequelJeDefend >= ((byte)Ordres_Simplifies_Individuels.JOUEUR_4))
                        {
                            rayon_mult = 3.5;
                        }

                        // Falls back to the reference point unless the attacker is moving and a
                        // position to reach is set below.
                        position_intermediaire = position_originale;

                        // on calcule la "balise surmoi"
                        byte vitessedeplacement = 3;
                        // A moving attacker's speed and destination replace the defaults, so the
                        // defender anticipates where the attacker is going.
                        if (action is DeplacementOffensifAvecBallon)
                        {
                            vitessedeplacement = ((DeplacementOffensifAvecBallon)action).VitesseDeDeplacement;
                            position_intermediaire = ((DeplacementOffensifAvecBallon)action).PositionAAtteindre;
                        }
                        else if (action is DeplacementOffensifSansBallon)
                        {
                            vitessedeplacement = ((DeplacementOffensifSansBallon)action).VitesseDeDeplacement;
                            position_intermediaire = ((DeplacementOffensifSansBallon)action).PositionAAtteindre;
                        }
                        // Speed code is kept at 3 or above so the defender never moves slower than
                        // that code in this branch.
                        if (vitessedeplacement < 3)
                            vitessedeplacement = 3;

                        double dist = rayon_mult;
                        // Length from the basket to the stop point: for a point 9 from the basket
                        // and a 5.25 radius it is 3.75.
                        double dist_ref_bal = Position.RetourneDistanceEntreDeuxPositions(position_intermediaire, positionPanierAdverse) - dist;
                        // The stop point lies on the basket side of the attacker's reference or
                        // destination, derived with the computed length.
                        destinationBaliseSurmoi = Position.DecalerPositionSelonNorme(positionPanierAdverse, position_intermediaire, dist_ref_bal, req.Parent.Score.IsDroite);

                        // The actual step toward the stop point is limited by the chosen speed
                        // converted to metres per second.
                        position_intermediaire = Position_Utils.GetPositionDeplacement(req, destinationBaliseSurmoi, Systemes_CONSTANTES.GetVitesseMs(vitessedeplacement));
                        if (!Position_Utils.IsPositionAcceptable(destinationBaliseSurmoi, positionSurLeJoueur, 0.2))
                        {
                            // dist_ref_bal --> on a calculé la distance à laquelle il faudra s'arrêter
                            ChoisirAnimationDeDeplacement(Systemes_CONSTANTES.GetVitesseMs(vitessedeplacement), positionPanierAdverse);

                        }
                        else
                        {
                            // Close enough to the stop point: the defender keeps its current
                            // position and switches to the off-ball waiting animation.
                            position_intermediaire = positionSurLeJoueur;
                            // The animation is oriented using the reference point with a weight of
                            // 1.0.
                            MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDef, position_originale, 1.0);
                        }
                    }
                    // A new Position is built so later changes to position_intermediaire cannot
                    // alias the returned target.
                    positionCible = new Position(position_intermediaire);
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed; the method then returns null if the failure happened
                // before the final assignment.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // Null is returned when an exception prevented any assignment.
            return positionCible;
        }
        /// <summary>
        /// on rapproche le numero de son adversaire
        /// </summary>
        protected override Position DeplaceMoiPourDefendreRapidement(ReqFaitTonBoulotJoueur req)
        {
            // Same target logic as DeplaceMoiPourDefendre without the attacker's action or any
            // animation, so it is cheaper for fast-forward steps.
            Position positionCible = null;
            try
            {
                // Return value is discarded; the following test sees the local positionCible,
                // which is still null.
                RapprocheMoiPourFaireFaute(req);
                if (positionCible != null)
                {
                }
                else
                {
                    // Both branches build the target from this reference point alone, never from
                    // the attacker's destination.
                    Position position_originale = GetPositionDeReference(req);
                    Position destinationBaliseSurmoi = null;
                    // on calcule la "balise surmoi"
                    if (Match.IsPositionDansDemiTerrainOffensif(req, req.RangEquipeAdverse, position_originale, 2.0))
                    {
                        // on calcule le panier adverse
                        bool dansCeSensLa = req.Parent.Score.IsDroite;
                        Position positionPanierAdverse = req.Parent.GetPositionCible(dansCeSensLa);

                        // Offensive half: same intensity-scaled offset target as the normal step.
                        destinationBaliseSurmoi = Position.DecalerPositionSelonNorme(positionPanierAdverse, position_originale, GetNormeSelonIntensite(req) * GetCoefficientDistanceCercle(Position.RetourneDistanceEntreDeuxPositions(position_originale, positionPanierAdverse)), dansCeSensLa);
                    }
                    else
                    {
                        // normalement, on est du côté gauche
                        double rayon_mult = 5.25;

                        // Same radius rule as the normal step: 3.5 for JOUEUR_4 and above,
                        // otherwise 5.25.
                        if (JoueurSurLequelJeDefend >= ((byte)Ordres_Simplifies_Individuels.JOUEUR_4))
                        {
                            rayon_mult = 3.5;
                        }

                        // on calcule le panier adverse
                        Position positionPanierAdverse = req.Parent.GetPositionCible(req.Parent.Score.IsDroite);
                        Position position_intermediaire = position_originale;

                        double dist = rayon_mult;
                        // Stop distance: for a reference point 8 from the basket and radius 3.5
                        // this is 4.5.
                        double dist_ref_bal = Position.RetourneDistanceEntreDeuxPositions(position_intermediaire, positionPanierAdverse) - dist;
                        destinationBaliseSurmoi = Position.DecalerPositionSelonNorme(positionPanierAdverse, position_intermediaire, dist_ref_bal, req.Parent.Score.IsDroite);
                    }
                    // The computed target is returned unchanged, with no speed limit applied to
                    // the step.
                    positionCible = destinationBaliseSurmoi;
                }
            }
            catch (Exception ex)
            {
                // On failure the method logs and returns null, and the caller then records and
                // measures that null destination.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return positionCible;
        }
        /// <summary>
        /// Code of this defensive system in Equipe_Systeme_Defense, used to identify the half-court
        /// variant.
        /// </summary>
        public override int TypeDeDefense()
        {
            return ((int)Equipe_Systeme_Defense.INDIV_DEMI_TERRAIN);
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so any reference-type fields are shared with the
        /// original.
        /// </summary>
        public override FondamentalBasket Clone()
        {
            return (IndivDemiTerrain)this.MemberwiseClone();
        }
    }


    /// <summary>
    /// Full-court man-to-man defence: the intensity-scaled offset target is used wherever the
    /// reference point is, with a tighter 0.1 tolerance before the defender stops to wait.
    /// </summary>
    public class IndivToutTerrain : DefenseIndividuelle
    {
        public IndivToutTerrain() : base()
        {

        }
        /// <summary>
        /// on regarde si on peut faire faute ou interception, ou si on l'a dépassé
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // Thrown before the try if the request is not a ReqFaitTonBoulotJoueur.
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            RepFaitTonBoulotJoueur reponse = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            try
            {
                Position positionDepart = req.JoueurConcerne.GetLastPosition();
                // Same order as the half-court variant: pending action, then foul, then
                // interception, each overwriting reponse.
                if (req.Parent.ActionPrecedente != null || (reponse = EstCeQueJeFaisUneFaute(req, reponse)).ActionPrecedente != null || (reponse = EstCeQueJeFaisUneInterception(req, reponse)).ActionPrecedente != null)
                {

                    /// on reste sur place
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    _vitesse = Systemes_CONSTANTES.GetVitesseMs((byte)Vitesses.VitessesDebout.COURIR);
                    if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement)
                        _vitesse = Systemes_CONSTANTES.GetVitesseMs((byte)Vitesses.VitessesDebout.COURIR_RAPIDEMENT);
                    Position destination = DeplaceMoiPourDefendre(req);
                    // Oriented with the basket opposite the one used as the attacked basket in
                    // DeplaceMoiPourDefendre.
                    req.JoueurConcerne.AjouterPosition(destination, req.Parent.GetPositionCible(!req.Parent.Score.IsDroite), this);
                    NombreIterations++;
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(positionDepart, destination));
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return reponse;
        }
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            // Base processing runs first and may adjust the action duration through the ref
            // parameter.
            RepFaitTonBoulotJoueur reponse = (RepFaitTonBoulotJoueur)base.FaisTonBoulotRapidement(req, duree_action_avant, ref  duree_de_l_action_en_ticks);
            try
            {
                Position positionDepart = req.JoueurConcerne.GetLastPosition();
                // Nothing is recorded when an action is already pending.
                if (req.Parent.ActionPrecedente != null)
                {
                    /// on reste sur place
                }
                else
                {
                    // Target comes straight from the offset computation, with no animation choice.
                    Position destination = DeplaceMoiPourDefendreRapidement(req);
                    // Same destination passed twice, as in the half-court rapid step.
                    req.JoueurConcerne.AjouterPosition(destination, destination, this);
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(positionDepart, destination));
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return reponse;
        }
        /// <summary>
        /// on rapproche le numero de son adversaire
        /// </summary>
        protected override Position DeplaceMoiPourDefendre(ReqFaitTonBoulotJoueur req)
        {
            // Null is what is returned if an exception occurs before the last assignment.
            Position positionCible = null;
            try
            {
                RapprocheMoiPourFaireFaute(req);
                if (positionCible != null)
                {
                    positionCible = Position_Utils.GetPositionDeplacement(req, positionCible, Systemes_CONSTANTES.GetVitesseMs((byte)Vitesses.VitessesDebout.COURIR_RAPIDEMENT));
                }
                else
                {
                    Position position_originale = GetPositionDeReference(req);
                    FondamentalBasket action = GetActionDeLAttaquant(req);
                    Position positionSurLeJoueur = req.retournerPersonneConcernee().GetLastPosition();
                    Position position_intermediaire = positionSurLeJoueur;
                    bool dansCeSensLa = req.Parent.Score.IsDroite;
                    Position positionPanierAdverse = req.Parent.GetPositionCible(dansCeSensLa);

                    // Distance from the reference point to the attacked basket, which feeds the
                    // circle coefficient.
                    double norme_cible = Position.RetourneDistanceEntreDeuxPositions(position_originale, positionPanierAdverse);
                    // Unlike the half-court variant, this offset target is computed on every step
                    // and is the starting value for position_intermediaire, replacing
                    // positionSurLeJoueur.
                    position_intermediaire = Position.DecalerPositionSelonNorme(positionPanierAdverse, position_originale, GetNormeSelonIntensite(req) * GetCoefficientDistanceCercle(norme_cible), dansCeSensLa);
                    Position position_attaquant = new Position(position_originale);
                    byte vitessedeplacement = 2;
                    if (action is DeplacementOffensifAvecBallon)
                    {
                        DeplacementOffensifAvecBallon depAv = (DeplacementOffensifAvecBallon)action;
                        vitessedeplacement = depAv.VitesseDeDeplacement;
                        position_attaquant = depAv.PositionAAtteindre;
                    }
                    else if (action is DeplacementOffensifSansBallon)
                    {
                        DeplacementOffensifSansBallon depSb = (DeplacementOffensifSansBallon)action;
                        vitessedeplacement = depSb.VitesseDeDeplacement;
                        position_attaquant = ((DeplacementOffensifSansBallon)action).PositionAAtteindre;
                    }
                    else if (action is Penetration)
                    {
                        vitessedeplacement = 3;
                        position_attaquant = ((Penetration)action).PositionAAtteindre;
                    }
                    if (position_attaquant == null)
                        position_attaquant = new Position(position_originale);
                    Position delta = new Position(position_originale.X - position_attaquant.X, position_originale.Y - position_attaquant.Y, position_originale.Z - position_attaquant.Z);
                    double longueur = Position.RetourneNormeDUnVecteur(delta);
                    double norme_joueur = Position.RetourneDistanceEntreDeuxPositions(positionSurLeJoueur, positionPanierAdverse);
                    norme_cible = Position.RetourneDistanceEntreDeuxPositions(position_originale, positionPanierAdverse);
                    double ratio = norme_joueur / norme_cible;
                    double calcul = ratio * longueur;
                    double long_res = longueur / (Systemes_CONSTANTES.GetVitesseMs(vitessedeplacement));
                    double temps_dep_surmoi = 0;
                    if (long_res != 0)
                    {
                        temps_dep_surmoi = calcul / long_res;
                        if (temps_dep_surmoi > 8) temps_dep_surmoi = 8;
                    }
                    // Same split as the half-court variant, but with a 0.1 tolerance in both
                    // cases.
                    if (action is FondamentalOffensif && ((FondamentalOffensif)action).DoitPossederLaBalle)
                    {
                        if (action is DeplacementOffensifAvecBallon || action is Penetration)
                        {
                            // Movement animation toward the offset target; its return value
                            // becomes the new position.
                            position_intermediaire = ChoisirAnimationDeDeplacement(positionSurLeJoueur, position_originale, action, position_intermediaire, positionPanierAdverse, dansCeSensLa, req);
                        }
                        else if (action is AttendreAvecBallon || action is ReceptionPasse || action is ReceptionPasseArbitre || action is Tir)
                        {
                            // Within 0.1 of the offset target the defender keeps its current
                            // position; otherwise it moves.
                            if (Position_Utils.IsPositionAcceptable(position_intermediaire, positionSurLeJoueur, 0.1))
                            {
                                position_intermediaire = new Position(positionSurLeJoueur);
                                // The wait animation is given position_intermediaire, which at
                                // this point is already the copy of positionSurLeJoueur.
                                ChoisirAnimationDAttente(req.Parent, position_intermediaire, position_originale, dansCeSensLa);
                            }
                            else
                            {
                                position_intermediaire = ChoisirAnimationDeDeplacement(positionSurLeJoueur, position_originale, action, position_intermediaire, positionPanierAdverse, dansCeSensLa, req);
                            }
                        }
                    }
                    else
                    {
                        if (action is DeplacementOffensifSansBallon)
                        {
                            // An attacker moving without the ball is shadowed toward the offset
                            // target.
                            position_intermediaire = ChoisirAnimationDeDeplacement(positionSurLeJoueur, position_originale, action, position_intermediaire, positionPanierAdverse, dansCeSensLa, req);
                        }
                        else if (action is AttendreSansBallon || action is Passe || action is PasseAArbitre || action is FaireEcran)
                        {
                            // Off-ball waiting, passing or screening: stop within 0.1, otherwise
                            // keep moving.
                            if (Position_Utils.IsPositionAcceptable(position_intermediaire, positionSurLeJoueur, 0.1))
                            {
                                position_intermediaire = new Position(positionSurLeJoueur);
                                ChoisirAnimationDAttente(req.Parent, position_intermediaire, position_originale, dansCeSensLa);
                            }
                            else
                            {
                                position_intermediaire = ChoisirAnimationDeDeplacement(positionSurLeJoueur, position_originale, action, position_intermediaire, positionPanierAdverse, dansCeSensLa, req);
                            }
                        }
                    }
                    // Unmatched action types return the offset target computed earlier rather than
                    // the current position.
                    positionCible = new Position(position_intermediaire);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return positionCible;
        }
        /// <summary>
        /// on rapproche le numero de son adversaire
        /// </summary>
        protected override Position DeplaceMoiPourDefendreRapidement(ReqFaitTonBoulotJoueur req)
        {
            Position positionCible = null;
            try
            {
                // The return value is not used by the null test that follows.
                RapprocheMoiPourFaireFaute(req);
                if (positionCible != null)
                {
                }
                else
                {
                    Position position_originale = GetPositionDeReference(req);
                    // on calcule le panier adverse
                    bool dansCeSensLa = req.Parent.Score.IsDroite;
                    Position positionPanierAdverse = req.Parent.GetPositionCible(dansCeSensLa);
                    double norme_cible = Position.RetourneDistanceEntreDeuxPositions(position_originale, positionPanierAdverse);

                    // Fast-forward target: only the intensity-scaled offset from the basket,
                    // whatever half the reference point is in.
                    Position position_intermediaire = Position.DecalerPositionSelonNorme(positionPanierAdverse, position_originale, GetNormeSelonIntensite(req) * GetCoefficientDistanceCercle(norme_cible), dansCeSensLa);
                    positionCible = position_intermediaire;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return positionCible;
        }
        /// <summary>
        /// Code identifying the full-court variant in Equipe_Systeme_Defense.
        /// </summary>
        public override int TypeDeDefense()
        {
            return ((int)Equipe_Systeme_Defense.INDIV_TOUT_TERRAIN);
        }

        /// <summary>
        /// Shallow copy; reference-type members stay shared with the original instance.
        /// </summary>
        public override FondamentalBasket Clone()
        {
            return (IndivToutTerrain)this.MemberwiseClone();
        }
    }
}
