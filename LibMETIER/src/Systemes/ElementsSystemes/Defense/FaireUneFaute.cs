/*
 * Moves a defender toward one opposing player, given by id and team rank, and once the defender is
 * close enough, commits a foul on that player through the base class's FaireUneFaute or
 * FaireUneFauteRapidement. FaisTonBoulot runs once per tick. It looks up the target player's rank,
 * asks DeplaceMoiPourDefendre for a point built from that player's last position and the basket
 * target, steps toward that point, adds fatigue, and sets IsAtteint when within 0.2 of it.
 * _enCoursFinCourse is shared with GetAnimationAssociee, which shows a fast run until that tick
 * and a defensive stance afterwards. FaisTonBoulotRapidement skips the stepping and puts the
 * defender on the point in a single position entry.
 */
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Systemes.ElementsSystemes.Defense
{
    public class FaireUneFaute : FondamentalDefensif
    {
        #region Attributs

        /// <summary>
        /// Marks this action as one that moves the player, and as one the player may run without
        /// holding the ball.
        /// </summary>
        public override bool EstCeQuIlYaUnDeplacementDansLAction { get { return true; } }
        public override bool DoitPossederLaBalle { get { return false; } }

        /// <summary>
        /// The fouled player is stored by id, not by rank, so every call resolves the current rank
        /// again with RechercherRangJoueurAPartirDeLId on the team at
        /// _rangEquipeDuJoueurSurLequelOnFaitFaute.
        /// </summary>
        private int _idJoueurSurLequelOnFaitFaute;
        private byte _rangEquipeDuJoueurSurLequelOnFaitFaute;

        /// <summary>
        /// Tick at which the approach run ends. 0 means not yet known, and while it stays 0
        /// GetAnimationAssociee keeps showing the running animation.
        /// </summary>
        private int _enCoursFinCourse = 0;
        #endregion

        #region Constructeur
        public FaireUneFaute(int id_joueur_sur_lequel_on_fait_faute, byte rang_equipe_du_joueur_sur_qui_on_fait_faute)
        {
            _idJoueurSurLequelOnFaitFaute = id_joueur_sur_lequel_on_fait_faute;
            _rangEquipeDuJoueurSurLequelOnFaitFaute = rang_equipe_du_joueur_sur_qui_on_fait_faute;
        }
        #endregion
        #region Méthode
        #region FaisTonBoulot

        /// <summary>
        /// Only player requests are handled; any other request type returns null. The reply starts
        /// as the base class's reply and is then marked reached or turned into a foul reply.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot reqFaitTonBoulot)
        {
            if (reqFaitTonBoulot is ReqFaitTonBoulotJoueur)
            {
            ReqFaitTonBoulotJoueur reqFaitTonBoulotJoueur = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            RepFaitTonBoulotJoueur repFaitTonBoulotJoueur = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(reqFaitTonBoulotJoueur);

            try
            {

                Position positionActuelleDuJoueur = reqFaitTonBoulotJoueur.JoueurConcerne.GetLastPosition();

                // While a previous action is still set on the match, the defender only repeats its
                // last state: it does not move, tire or foul.
                if (reqFaitTonBoulotJoueur.Parent.ActionPrecedente != null)
                {
                    reqFaitTonBoulotJoueur.JoueurConcerne.AjouterPosition(reqFaitTonBoulotJoueur.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    // First tick only: sets the waiting animation. If the fouled player's rank is
                    // outside 0..4, the action ends at once, facing the basket of the opposite
                    // side.
                    if (NombreIterations == 0)
                    {
                        this._AnimationChoisie = Representations_CONSTANTES.AttendreSansBallonDef;
                        int rang = reqFaitTonBoulot.Parent.Equipes[_rangEquipeDuJoueurSurLequelOnFaitFaute].RechercherRangJoueurAPartirDeLId(_idJoueurSurLequelOnFaitFaute);
                        if (rang > 4 || rang < 0)
                        {
                            PointRegarde = reqFaitTonBoulot.Parent.GetPositionCible(!reqFaitTonBoulot.Parent.Score.IsDroite);
                            repFaitTonBoulotJoueur.IsAtteint = true;                            
                        }
                    }

                    // Speed level 4. GetAnimationAssociee divides this same value by 4.8 to get
                    // the playback rate.
                    this._vitesse = Systemes_CONSTANTES.GetVitesseMs(4);
                    Position pt = DeplaceMoiPourDefendre(reqFaitTonBoulotJoueur);

                    
                    // A null point means the fouled player's rank is invalid. The defender stays
                    // where it is, and the action counts as reached.
                    if (pt == null)
                    {
                        pt = reqFaitTonBoulotJoueur.JoueurConcerne.GetLastPosition();
                        repFaitTonBoulotJoueur.IsAtteint = true;
                    }
                    else
                    {
                        // Within 0.2 of the point the defender has arrived. Between 0.2 and 1.2
                        // the ball's current tick is stored as the end of the run; this is
                        // overwritten on each tick spent in that band.
                        if (Position_Utils.IsPositionAcceptable(pt, reqFaitTonBoulotJoueur.JoueurConcerne.GetLastPosition(), 0.2))
                        {
                            repFaitTonBoulotJoueur.IsAtteint = true;
                        }
                        else if (Position.RetourneDistanceEntreDeuxPositions(pt, reqFaitTonBoulotJoueur.JoueurConcerne.GetLastPosition()) < 1.2)
                        {
                            this._enCoursFinCourse = reqFaitTonBoulotJoueur.Parent.BallonDuMatch.GetEnCours();
                        }
                    }

                    // next is one tick's step toward pt. pt itself is passed as the second
                    // argument to AjouterPosition.
                    Position next = Position_Utils.GetPositionDeplacement(reqFaitTonBoulotJoueur, pt, 3, true);

                    reqFaitTonBoulotJoueur.JoueurConcerne.AjouterPosition(next, pt, this);
                    NombreIterations++;
                    // Fatigue is charged on the distance from the position at the start of the
                    // call to pt, not on the length of the step actually taken.
                    FatiguerLeJoueur(reqFaitTonBoulotJoueur, Position.RetourneDistanceEntreDeuxPositions(positionActuelleDuJoueur, pt));

                    // The foul only happens on a tick where the point is reached and the rank is
                    // still within 0..4. The rank is passed as rank + 1, so rank 0 is passed as 1.
                    if (repFaitTonBoulotJoueur.IsAtteint)
                    {
                        int rang = reqFaitTonBoulot.Parent.Equipes[_rangEquipeDuJoueurSurLequelOnFaitFaute].RechercherRangJoueurAPartirDeLId(this._idJoueurSurLequelOnFaitFaute);
                        if (rang >= 0 && rang <= 4)//pour éviter plantage depuis les tests
                        {
                            // If the point was reached without a tick in the 1.2 band, the end of
                            // the run is set now, so the animation switches to the stance.
                            if (this._enCoursFinCourse == 0)
                                this._enCoursFinCourse = reqFaitTonBoulotJoueur.Parent.BallonDuMatch.GetEnCours();
                            repFaitTonBoulotJoueur = this.FaireUneFaute(rang + 1, reqFaitTonBoulotJoueur, repFaitTonBoulotJoueur);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception the error is logged, and the reply is returned with whatever
                // IsAtteint state it had reached.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return repFaitTonBoulotJoueur;
            }
            return null;
        }

        /// <summary>
        /// One-shot version. Unlike FaisTonBoulot, the request is cast without a type check.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur reqFaitTonBoulotJoueur = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            RepFaitTonBoulotJoueur repFaitTonBoulotJoueur = (RepFaitTonBoulotJoueur)base.FaisTonBoulotRapidement(reqFaitTonBoulotJoueur, duree_action_avant, ref duree_de_l_action_en_ticks);
            try
            {
                Position positionActuelleDuJoueur = reqFaitTonBoulotJoueur.JoueurConcerne.GetLastPosition();

                // When a previous action is set, nothing is added for the defender here.
                if (reqFaitTonBoulotJoueur.Parent.ActionPrecedente != null)
                {
                }
                else
                {
                    Position pt = DeplaceMoiPourDefendreRapidement(reqFaitTonBoulotJoueur);
                    if (pt == null)
                        pt = reqFaitTonBoulotJoueur.JoueurConcerne.GetLastPosition();

                    // This path always counts as reached. The defender is placed directly on pt
                    // and also looks at pt.
                    repFaitTonBoulotJoueur.IsAtteint = true;
                    reqFaitTonBoulotJoueur.JoueurConcerne.AjouterPosition(pt, pt, this);
                    FatiguerLeJoueur(reqFaitTonBoulotJoueur, Position.RetourneDistanceEntreDeuxPositions(positionActuelleDuJoueur, pt));
                    // The rank is checked again because DeplaceMoiPourDefendreRapidement returns
                    // null for an invalid rank, and the foul must then be skipped.
                    int rang = reqFaitTonBoulot.Parent.Equipes[_rangEquipeDuJoueurSurLequelOnFaitFaute].RechercherRangJoueurAPartirDeLId(this._idJoueurSurLequelOnFaitFaute);
                    if (rang >= 0 && rang <= 4)
                        repFaitTonBoulotJoueur = this.FaireUneFauteRapidement(reqFaitTonBoulotJoueur.JoueurConcerne, reqFaitTonBoulotJoueur, repFaitTonBoulotJoueur);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return repFaitTonBoulotJoueur;
        }
        #endregion

        #region Cible
        /// <summary>
        /// The point comes from DecalerPositionSelonNorme, applied to the basket target for the
        /// current side and the fouled player's last position, with norm 0.7333333333333334. A rank
        /// outside 0..4 returns null, which the callers treat as already reached.
        /// </summary>
        protected override Position DeplaceMoiPourDefendre(ReqFaitTonBoulotJoueur req)
        {
            bool droite = req.Parent.Score.IsDroite;//le but est derrière !
            int rang = req.Parent.Equipes[_rangEquipeDuJoueurSurLequelOnFaitFaute].RechercherRangJoueurAPartirDeLId(this._idJoueurSurLequelOnFaitFaute);
            if (rang < 0 || rang > 4)
                return null;
             else
            return Position.DecalerPositionSelonNorme(req.Parent.GetPositionCible(droite), req.Parent.Equipes[_rangEquipeDuJoueurSurLequelOnFaitFaute].Joueurs[rang].GetLastPosition(), 0.7333333333333334, droite);
        }

        /// <summary>
        /// Same computation as DeplaceMoiPourDefendre, so the step-by-step path and the one-shot
        /// path aim at the same point.
        /// </summary>
        protected override Position DeplaceMoiPourDefendreRapidement(ReqFaitTonBoulotJoueur req)
        {
            bool droite = req.Parent.Score.IsDroite;//le but est derrière !
            int rang = req.Parent.Equipes[_rangEquipeDuJoueurSurLequelOnFaitFaute].RechercherRangJoueurAPartirDeLId(this._idJoueurSurLequelOnFaitFaute);
            if (rang < 0 || rang > 4)
                return null;
            else
                return Position.DecalerPositionSelonNorme(req.Parent.GetPositionCible(droite), req.Parent.Equipes[_rangEquipeDuJoueurSurLequelOnFaitFaute].Joueurs[rang].GetLastPosition(), 0.7333333333333334, droite);
        }
        #endregion

        #region Fatigue
        /// <summary>
        /// The amount added is -0.0022 × endurance influence × form factor × aggressiveness
        /// influence × defence-type factor. Example: Forme 100, defence type 1, and both influences
        /// at 1 give -0.0022 × 0.947 × 1.15 ≈ -0.0024.
        /// </summary>
        protected override void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req, double normeDeDeplacement)
        {
            double diffTypeDefense = 1;
            double agressivite = 1;
            double subieEnAttaque = 1;
            double fatigue = -0.0022;

            // This is a linear form factor: Forme 0 gives 1.217 and Forme 100 gives 0.947, so a
            // player in better form has smaller values.
            double diffForme = ((-0.0027 * ((double)req.JoueurConcerne.ObjetJoueur.EtatDuJoueur.Forme)) + 1.217);

            subieEnAttaque = this.InfluenceEndurance(req.JoueurConcerne.ObjetJoueur.Attributs.Attribut_endurance);
            fatigue *= subieEnAttaque * diffForme;

            // Multiplier by the defending team's TypeDefense. Values outside 0..5 keep the
            // starting value of 1.
            switch (req.Parent.Equipes[(int)req.RangEquipeDuJoueurConcerne].TypeDefense)
            {
                case 0: diffTypeDefense = 1; break;    //Normale,
                case 1: diffTypeDefense = 1.15; break;    //Forte (comme une proto),
                case 2: diffTypeDefense = 1; break;    //Faible,
                case 3: diffTypeDefense = 0.9; break;    //Rotative (en évitant le placement souvent),
                case 4: diffTypeDefense = 1.05; break;    //Collant,
                case 5: diffTypeDefense = 1.2; break;    //Etouffante
            }

            agressivite = this.InfluenceAgressivite(req.JoueurConcerne.AgressiviteDefensive);
            fatigue *= agressivite * diffTypeDefense;

            // With positive influences the increment is negative, so Fatigue decreases on each
            // call.
            req.JoueurConcerne.Fatigue += fatigue;
        }

        #endregion
        /// <summary>
        /// While the run is in progress the player runs fast. After it, the player takes a
        /// defensive stance on the side of the court matching its Y position, looking where its
        /// state at that tick looks.
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(LibMETIER.Matchs.HumainMatch humain, LibMETIER.Matchs.Joue.MatchJoue matchParent, int match_en_cours)
        {
            AnimationDetails animationChoisie = null;
            float vitesseAnim = 1;
            EtatHumain etatActuel = humain.GetEtatFromTicks(match_en_cours);
            Position positionRegardee = etatActuel.PositionQueJeRegarde;
            // _enCoursFinCourse equal to 0 means the end tick is not known yet, so the run
            // animation is kept.
            if (match_en_cours < this._enCoursFinCourse || this._enCoursFinCourse == 0)
            {
                animationChoisie = LibCONSTANTES.Matchs.Representations_CONSTANTES.CourseRapideSansBallon;
                // Example: at speed level 4 the playback rate is GetVitesseMs(4) / 4.8.
                vitesseAnim = (float)this._vitesse / 4.8f;
            }
            else
            {
                vitesseAnim = 1;
                // Y beyond half of the field height selects the right-side stance; Y at or below
                // half selects the left-side stance.
                if (etatActuel.PositionOuJeSuis.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2)
                    animationChoisie = Representations_CONSTANTES.AttendreSansBallonDefenseExterieureDroite;
                else
                    animationChoisie = Representations_CONSTANTES.AttendreSansBallonDefenseExterieureGauche;
            }

            return new AnimationToDisplay(animationChoisie, vitesseAnim, positionRegardee);
        }
        #endregion
    }
}
