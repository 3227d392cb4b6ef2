/*
 * Builds an offensive rebound on the running match. CalculerTrajectoireRebond writes ball
 * positions up to the rebounder's hand and returns the tick count. GererPositions uses that count
 * to freeze every player for the same span and, through RebondDefensif's shared static method, to
 * give the wait and jump animations. The statistic and log entry are then recorded. Last, the
 * rebounder either gets a queued shot, or the objectives are reset and a pass or short wait is
 * queued before the ball is brought up. Both rank properties must be set before
 * MettreEnPlaceLAction runs.
 */
using System;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Helper;
using LibMETIER.Systemes;
using LibTRANSVERSE.Classes;
using LibMETIER.Systemes.ElementsSystemes.Rebonds;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Statistiques;
using LibMETIER.Matchs;
using LibCONSTANTES.Matchs;
using LibMETIER.Systemes.ElementsSystemes.Attaque;

namespace LibMETIER.Matchs.ActionsFutures
{
    /// <summary>
    /// Offensive rebound. Same as RebondDefensif, except the ball moves in a flat line straight to
    /// the hands, and a player near the basket may shoot again at once.
    /// </summary>
    public class RebondOffensif : ActionFuture
    {  
        /// <summary>
        /// Player rank starting at 1; it is always used as Joueurs[JoueurQuiPrendLeRebond - 1].
        /// </summary>
        public int JoueurQuiPrendLeRebond
        {
            get;set;
        }
        /// <summary>
        /// Team index used directly in Parent.Equipes; the shared animation method compares it with
        /// teams 0 and 1 to tell the rebounding side from the other.
        /// </summary>
        public int RangEquipeDuJoueurQuiPrendLeRebond
        {
            get;set;
        }
        

        #region constructeurs

        /// <summary>
        /// Only hands the match to ActionFuture; nothing else is set here, so both rank properties
        /// still need values before the action is built.
        /// </summary>
        public RebondOffensif(MatchJoue _parent) :base(_parent)
        { }


        #endregion

        #region methodes

        /// <summary>
        /// on met en place le rebond offensif
        /// </summary>
        public override void MettreEnPlaceLAction()
        {
            try
            {
                // Same order as the defensive rebound: trajectory and animations first, so the
                // statistics and the commentary use the right tick.
                this.GererPositions();

                // Recorded before the branch, so a put-back still counts as an offensive rebound.
                this.AjouterLesStatistiques();

            
                //On teste si le joueur qui a prie le rebond est si proche du panier que l'on peut le retirer..
                LibTRANSVERSE.Classes.Position completionJoueur = this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[this.JoueurQuiPrendLeRebond - 1].GetLastPosition();
                // Put-back only within 3.5 of the target basket and with chance 1 in 3 (Next(0, 3)
                // gives 0, 1 or 2). Otherwise a normal attack is set up.
                if (LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositions(completionJoueur, this.Parent.GetPositionCible(this.Parent.Score.IsDroite)) < 3.5 && this.Parent.Aleatoire.Next(0, 3) == 1)
                {
                    // This branch skips ChercherUnSystemeAAppliquer, the objective reset and
                    // MettreEnPlaceLaMonteeDeBalle, and relies on RetirerApresLeRebond to clear
                    // older objectives itself.
                    this.RetirerApresLeRebond();
                }
                else
                {

                    // Same setup as the defensive rebound: a wait and a pass to rank 1, or a short
                    // wait if rank 1 holds the ball.
                    Systeme systeme = this.Parent.ChercherUnSystemeAAppliquer();
                    // The reset runs after the system is picked and before any objective below is
                    // added, so nothing queued here is wiped.
                    this.Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();
                    if (this.JoueurQuiPrendLeRebond != 1)
                    {
                        //contre attaque classique avec une passe

                        String guid = Guid.NewGuid().ToString();
                        // The rebounder's 500 ms wait with the ball is added before the pass, so
                        // the ball is held briefly after the catch.
                        this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[this.JoueurQuiPrendLeRebond - 1].AjouterObjectifARealiser(
                            new ObjectifARealiser()
                            {
                                EstAtteint = false,
                                ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Attaque.AttendreAvecBallon()
                                {
                                    AttenteEffectueeEnMs = 0,
                                    DureeAttenteEnMs = 500,
                                    IsAttenteStricte = true,
                                    UnCommentaireEstIlPossible = false
                                }
                            });

                        
                        // The guid ties this Passe to the ReceptionPasse added on Joueurs[0]
                        // below; DestinatairePasse 1 is that receiver's 1-based rank.
                        this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[this.JoueurQuiPrendLeRebond - 1].AjouterObjectifARealiser(
                            new ObjectifARealiser()
                            {
                                EstAtteint = false,
                                ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Attaque.Passe()
                                {
                                    DestinatairePasse = 1,
                                    GuidPasse = guid,
                                    TypePasse = (int)LibMETIER.Systemes.ElementsSystemes.Attaque.Passe.TypesPase.AuSol

                                }
                            });

                        // The receiver's 2000 ms wait is longer than the passer's 500 ms, so the
                        // receiver is waiting when the pass is made.
                        this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[0].AjouterObjectifARealiser(
                           new ObjectifARealiser()
                           {
                               EstAtteint = false,
                               ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Attaque.AttendreSansBallon()
                               {
                                   AttenteEffectueeEnMs = 0,
                                   DureeAttenteEnMs = 2000,
                                   IsAttenteStricte = true,
                                   UnCommentaireEstIlPossible = false
                               }
                           });

                        // ExpediteurPasse uses the rebounder's 1-based rank, the same convention
                        // as DestinatairePasse.
                        this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[0].AjouterObjectifARealiser(
                          new ObjectifARealiser()
                          {
                              EstAtteint = false,
                              ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Attaque.ReceptionPasse()
                              {
                                  ExpediteurPasse = this.JoueurQuiPrendLeRebond,
                                  GuidPasse = guid,
                                  TypePasse = (int)LibMETIER.Systemes.ElementsSystemes.Attaque.ReceptionPasse.TypesPase.AuSol

                              }
                          });
                    }
                    else
                    {
                        //contre rapide !!!
                        this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[0].AjouterObjectifARealiser(
                            new ObjectifARealiser()
                            {
                                EstAtteint = false,
                                ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Attaque.AttendreAvecBallon()
                                {
                                    AttenteEffectueeEnMs = 0,
                                    DureeAttenteEnMs = 350,
                                    IsAttenteStricte = true,
                                    UnCommentaireEstIlPossible = false
                                }
                            });
                    }

                    // Uses the system chosen before the reset, once the pass or wait objectives
                    // are already queued.
                    this.Parent.MettreEnPlaceLaMonteeDeBalle(systeme);
                    // EtatDuMatch is set to 0 only on this branch; the put-back branch leaves it
                    // unchanged.
                    this.Parent.EtatDuMatch = 0;
                }
            }
            catch (Exception e)
            {
                // Logged and not rethrown; ball and player ticks written by GererPositions stay in
                // place even if the objective setup fails part-way.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// La balle est à proximité du panier, on tente si possible un shoot direct !
        /// </summary>
        private void RetirerApresLeRebond()
        {
            // Clears any queued objectives before the shot, so it is not played after older
            // objectives.
            try
            {
                //On supprime les objectifs antérieurs
                this.Parent.SupprimerTousLesObjectifsSuivants(true);
                //on met en place le shoot direct 
                LibMETIER.Systemes.ElementsSystemes.Attaque.Tir tir = new LibMETIER.Systemes.ElementsSystemes.Attaque.Tir();
                // True here, while every wait queued in MettreEnPlaceLAction sets it to false, so
                // the shot may add its own commentary.
                tir.UnCommentaireEstIlPossible = true;
                // Same 1-based rank to 0-based index conversion as everywhere else in the class.
                JoueurMatchJoue joueur = this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[this.JoueurQuiPrendLeRebond - 1];
                ObjectifARealiser obj = new ObjectifARealiser() { ElementDESystemeAAccomplir = tir, EstAtteint = false };

                // Only the rebounder receives a new objective on this path; no pass or wait is
                // added for teammates.
                joueur.AjouterObjectifARealiser(obj);

            }
            catch (Exception e)
            {
                // Errors are logged only, so a failed put-back leaves the rebounder without the
                // shot objective and the match state unchanged.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// The tick count returned by the trajectory sets both how long players are frozen and the
        /// animation window, so these calls must keep this order.
        /// </summary>
        private void GererPositions()
        {
            try
            {
                PrendreLeRebond animation_Rebond = null;
                // In a simulated game animation_Rebond stays null and the result is 0, so no ticks
                // are frozen or animated.
                int iTempsDurantLeRebond = this.CalculerTrajectoireRebond(this.Parent.BallonDuMatch, this.Parent.Score.IsDroite, ref animation_Rebond);

                // Players get as many new ticks as the ball received, keeping their timelines
                // aligned with it.
                this.RemettreJoueursALaMemePosition(iTempsDurantLeRebond);

                this.Parent.VerifierEncours();

                // The defensive method is reused as is; the window covers the last
                // iTempsDurantLeRebond ticks of each player.
                RebondDefensif.GererLesAnimationsPendantLeRebond(iTempsDurantLeRebond, animation_Rebond, Parent, RangEquipeDuJoueurQuiPrendLeRebond, JoueurQuiPrendLeRebond);

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Called from inside the trajectory loop, so the text and the tick it records belong to
        /// the moment the ball is two ticks from the hand.
        /// </summary>
        protected override Commentaire GetCommentaire()
        {

            // Commentary keys COMMENT_121 to COMMENT_140, which do not overlap the defensive
            // rebound keys.
            String chaine = Localisation.GetStringFromResources("COMMENT_" + this.Parent.Aleatoire.Next(121, 141)).Replace("#", this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[this.JoueurQuiPrendLeRebond - 1].ObjetJoueur.EtatCivil.Joueur_nom);
            // GetEnCours is read while ball positions are still being added, so the commentary is
            // stamped with the ball tick reached at that call.
            return new Commentaire(this.Parent.BallonDuMatch.GetEnCours(), (int)this.Parent.GetRangEquipeQuiALaBalle(),  this.Parent.Score.TempsEcoule, chaine);

        }
        




        private void RemettreJoueursALaMemePosition(int nb_cycles)
        {
            // Only players are held here; the ball positions were already written by
            // CalculerTrajectoireRebond.
            Position_Utils.RemettreToutLeMondeALaMemePosition(nb_cycles, false, this.Parent, true, true);
        }

        /// <summary>
        /// Returns flight ticks plus catch-hold ticks, or 0 in a simulated game; if an exception is
        /// caught, the counts reached so far are returned.
        /// </summary>
        public int CalculerTrajectoireRebond(Ballon BallonDuMatch, bool droite, ref PrendreLeRebond animation_Rebond)
        {
            int nb_ticks_total = 0;
            int nbCyclesDuRebond = 0;
            try
            {
                if (!Parent.IsGameSimulated)
                {
                    // Copied, so the start point stays fixed while new ball positions are added.
                    LibTRANSVERSE.Classes.Position positionTmp = new Position(BallonDuMatch.GetLastPosition());

                    // Built with the opposite side to the hand position; its chosen animation sets
                    // the hold length here and the jump length in the shared animation method.
                    animation_Rebond = new PrendreLeRebond(this.Parent, !droite);
                    // The target is the rebounder's hand, so destiBalle and positionBalle are the
                    // same point.
                    Position destiBalle = Ballon.GetPositionBalleFromJoueur(this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[this.JoueurQuiPrendLeRebond - 1].GetLastPosition(), droite);
                    Position positionBalle = Ballon.GetPositionBalleFromJoueur(this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[this.JoueurQuiPrendLeRebond - 1].GetLastPosition(), droite);

                   
                    // Fixed speed of 9 km/h, with no distance bands.
                    double speed = LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetMetresParTicks(9);
                    double Y = destiBalle.Y - positionTmp.Y;
                    double X = destiBalle.X - positionTmp.X;
                    double Xpow = (destiBalle.X - positionTmp.X) * (destiBalle.X - positionTmp.X);
                    double Ypow = (destiBalle.Y - positionTmp.Y) * (destiBalle.Y - positionTmp.Y);
                    // Distance in the plane only; the Z height is ignored for timing.
                    double nbTemps = Math.Sqrt(Xpow + Ypow);
                    double Temps = (double)nbTemps / speed;
                    // Rounded up. Example: a distance of 2 at 0.25 per tick gives 8 ticks; a
                    // distance of 0 gives 0 ticks and an empty loop, leaving only the final and
                    // hold positions.
                    nb_ticks_total = Convert.ToInt32(Math.Ceiling(Temps));

                    double alpha = 0;
                    // A line parallel to an axis gets slope 0: with Y == 0 the ball moves along x
                    // at the start Y, and X == 0 is handled by the vertical branch in the loop.
                    if (X == 0 || Y == 0)
                    {
                        alpha = 0;
                    }
                    else
                    {
                        alpha = Y / X;
                    }

                    // Intercept of y = alpha * x + beta through the start point.
                    double beta = positionTmp.Y - alpha * positionTmp.X;

                    double postx = 0;
                    double posty = 0;
                    double tmpx = 0;
                    double tmpy = 0;

                    double oxo = 1 + alpha * alpha;
                    oxo = Math.Sqrt(oxo);
                    // Example: alpha = 1 and speed 0.25 give an x step of 0.25 / sqrt(2), about
                    // 0.177, so each tick still covers 0.25 along the line.
                    oxo = speed / oxo;
                    for (int i = 1; i <= nb_ticks_total; i++)
                    {
                        // The first step starts from the copied ball position; later steps start
                        // from the previous point.
                        if (i == 1)
                        {
                            tmpx = positionTmp.X;
                            tmpy = positionTmp.Y;
                        }
                        else
                        {
                            tmpx = postx;
                            tmpy = posty;

                        }
                        // The direction is chosen from the start and target once, not from the
                        // current point, so every step moves the same way.
                        if (destiBalle.X < positionTmp.X)
                        {
                            postx = tmpx - oxo;
                            posty = alpha * postx + beta;
                        }
                        else if (X == 0)
                        {
                            // Vertical case: x stays fixed and y moves by oxo, which equals speed
                            // because alpha is 0 here.
                            postx = tmpx;
                            if (destiBalle.Y > positionTmp.Y)
                            {
                                posty = tmpy + oxo;
                            }
                            else
                            { posty = tmpy - oxo; }
                        }
                        else
                        {
                            postx = tmpx + oxo;
                            posty = alpha * postx + beta;

                        }

                        // Progress 100 * i / nb_ticks_total rises to 100 on the last step; the
                        // size from Taille_Balle_Rebond is scaled by 0.7, divided by 100, then
                        // rounded to an integer.
                        int taille_balle = Convert.ToInt32(Math.Round(0.7 * Tir.Taille_Balle_Rebond(((double)100 * i / nb_ticks_total), nbTemps) / 100, 0));

                        // Positions are only in X and Y here, with no parabola. The ball size from
                        // Taille_Balle_Rebond still changes with progress.
                        BallonDuMatch.AjouterPosition(new Position(postx, posty), taille_balle, (byte)PositionCourante.BallonTransparentAvecInter);
                        // As for the defensive rebound, nothing is added when there are 2 ticks or
                        // fewer.
                        if ((nb_ticks_total - 2 > 0 && i == nb_ticks_total - 2) || (nb_ticks_total - 2 <= 0 && i == 0))
                        {

                            // Example: with 8 flight ticks the commentary is added at i = 6.
                            this.Parent.Score.AjouterUnCommentaire(this.GetCommentaire());
                        }
                    }

                    // This point uses size 0.7, while the flight points use the rounded
                    // taille_balle.
                    BallonDuMatch.AjouterPosition(new Position(destiBalle.X, destiBalle.Y), 0.7, (byte)PositionCourante.BallonTransparentAvecInter);


                    //On calcule le temps du rebond
                    nbCyclesDuRebond = Representations_CONSTANTES.GetNombreDeTicksFromNbImages(animation_Rebond._AnimationChoisie.Item3);
                
                
                
                
                
                    // The ball is held for Item3 of the chosen animation converted to ticks,
                    // attached to the rebounder's Representation3D and marked opaque, where flight
                    // points were transparent.
                    for (int i = 1; i <= nbCyclesDuRebond; i++)
                    {
                        BallonDuMatch.AjouterPosition(new Position(positionBalle.X, positionBalle.Y), 0.7, (byte)PositionCourante.BallonOpaqueInter, false, this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[this.JoueurQuiPrendLeRebond-1].Representation3D);
                    }
                }
                else
                {
                    // One position in the rebounder's hand; nb_ticks_total and nbCyclesDuRebond
                    // stay 0 on this path.
                    Position positionBalle = Ballon.GetPositionBalleFromJoueur(Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].GetLastPosition(), droite);
                    // Unlike the defensive version, this position is not attached to the player's
                    // Representation3D.
                    BallonDuMatch.AjouterPosition(new Position(positionBalle.X, positionBalle.Y), 0.7, (byte)PositionCourante.BallonTransparentAvecInter);
                }
                

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // Example: 8 flight ticks and an Item3 worth 5 ticks return 13; the extra position
            // placed on the target after the loop is not part of this count.
            return nb_ticks_total + nbCyclesDuRebond;

        }
        #endregion

        #region stats

        private void AjouterLesStatistiques()
        {
            try
            {
                // Only RebondsOff is set on this statistics object.
                StatistiquesJoueur stats = new StatistiquesJoueur(0);

                // Counts an offensive rebound, and logs it as Rebond_Offensif.
                stats.RebondsOff = 1;


                // The player id is looked up from the 0-based rank and credited to the rebounder's
                // team index.
                this.Parent.AjouterStatistiques(stats, this.RangEquipeDuJoueurQuiPrendLeRebond, this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].RechercherIdJoueurAPartirDuRang(this.JoueurQuiPrendLeRebond - 1), true);

                // The log uses the same player id with the team id, the elapsed time and both
                // scores at the moment of the rebound.
                this.Parent.AjouterLogAction(this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].RechercherIdJoueurAPartirDuRang(this.JoueurQuiPrendLeRebond - 1), this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].ObjetEquipe.IdEquipe, (int)LibDatabase.Matchs.TransitionMatch.ActionsJoueur.Rebond_Offensif, this.Parent.Score.TempsEcoule, Parent.Score.GetPointsHome(), Parent.Score.GetPointsAway());
            }
            catch (Exception e)
            {
                // Logged only, so a failure here leaves the rest of MettreEnPlaceLAction to run
                // without the statistic.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion
        
    
    }
}
