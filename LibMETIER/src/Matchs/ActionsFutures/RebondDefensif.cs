/*
 * Plays out a defensive rebound in a match and then sets up the counter-attack.
 * MettreEnPlaceLAction first calls GererPositions, which uses CalculerTrajectoireRebond to build
 * the ball's flight to the rebounder and returns its length in ticks. It then holds every player
 * in place for those ticks and labels their per-tick states with wait or jump animations. Next it
 * records the rebound statistic, picks a system, clears all objectives, queues the rebounder's
 * objectives and starts the ball-up. RangEquipeDuJoueurQuiPrendLeRebond and the 1-based
 * JoueurQuiPrendLeRebond must be set before the action runs. Each method reports its own
 * exceptions to Monitoring, so a failed positioning step does not stop the stats and objectives.
 */
using System;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Helper;
using LibMETIER.Systemes;
using LibTRANSVERSE.Classes;
using LibMETIER.Systemes.ElementsSystemes.Rebonds;
using LibLOCA;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Statistiques;
using LibMETIER.Matchs;
using LibCONSTANTES.Matchs;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibCONSTANTES.Systemes;

namespace LibMETIER.Matchs.ActionsFutures
{
    public class RebondDefensif : ActionFuture
    {
        const string nomClasse = "RebondDefensif";
         
        //à partir de 1
        public int JoueurQuiPrendLeRebond
        {
            // One-based player number: every use subtracts 1 to index Joueurs, and the value 1
            // (index 0) selects the fast-break branch in MettreEnPlaceLAction.
            get;set;
        }
        /// <summary>
        /// Index into Parent.Equipes of the team that wins the rebound. The animation loop compares
        /// it with team indexes 0 and 1.
        /// </summary>
        public int RangEquipeDuJoueurQuiPrendLeRebond
        {
            get;set;
        }
        

        #region constructeurs

        /// <summary>
        /// Only forwards the match to the base class; every method here reads teams, ball, score
        /// and random source through Parent.
        /// </summary>
        public RebondDefensif(MatchJoue _parent) :base(_parent)
        { 
        }
        
        #endregion

        #region methodes

        /// <summary>
        /// on met en place l'action = l'équipe adverse a pris le rebond, préparation de la contre attaque
        /// </summary>
        public override void MettreEnPlaceLAction()
        {
            try
            {
                // Positions and ball path come first, so the rebound ticks are already on the
                // timeline before the counter-attack objectives and the ball-up are added.
                this.GererPositions();

                this.AjouterLesStatistiques();
                // The system is fetched before objectives are reset and is only consumed at the
                // end by MettreEnPlaceLaMonteeDeBalle.
                Systeme systeme = this.Parent.ChercherUnSystemeAAppliquer();
                this.Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();

                // The counter-attack pass targets the player at index 0 (DestinatairePasse 1,
                // reception queued on Joueurs[0]). If the rebounder is that player, a pass would
                // go to himself, so he only waits 350 ms with the ball instead.
                if (this.JoueurQuiPrendLeRebond != 1)
                {
                    //contre attaque classique avec une passe

                    String guid = Guid.NewGuid().ToString();
                    // The rebounder holds the ball for a strict 500 ms and then throws a ground
                    // pass. The shared guid ties this Passe to the ReceptionPasse queued on the
                    // receiver below.
                    this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[this.JoueurQuiPrendLeRebond - 1].AjouterObjectifARealiser(
                        new ObjectifARealiser()
                        {
                            EstAtteint = false,
                            ElementDESystemeAAccomplir = new AttendreAvecBallon()
                            {
                                AttenteEffectueeEnMs = 0,
                                DureeAttenteEnMs = 500,
                                IsAttenteStricte = true,
                                UnCommentaireEstIlPossible = false
                            }
                        });


                    this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[this.JoueurQuiPrendLeRebond - 1].AjouterObjectifARealiser(
                        new ObjectifARealiser()
                        {
                            EstAtteint = false,
                            ElementDESystemeAAccomplir = new Passe()
                            {
                                DestinatairePasse = 1,
                                GuidPasse = guid,
                                TypePasse = (int)LibMETIER.Systemes.ElementsSystemes.Attaque.Passe.TypesPase.AuSol

                            }
                        });

                    // The receiver waits 2000 ms without the ball, longer than the rebounder's 500
                    // ms hold, and then expects the ground pass carrying the same guid, with the
                    // rebounder's 1-based number as sender.
                    this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[0].AjouterObjectifARealiser(
                       new ObjectifARealiser()
                       {
                           EstAtteint = false,
                           ElementDESystemeAAccomplir = new AttendreSansBallon()
                           {
                               AttenteEffectueeEnMs = 0,
                               DureeAttenteEnMs = 2000,
                               IsAttenteStricte = true,
                               UnCommentaireEstIlPossible = false
                           }
                       });

                    this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[0].AjouterObjectifARealiser(
                      new ObjectifARealiser()
                      {
                          EstAtteint = false,
                          ElementDESystemeAAccomplir = new ReceptionPasse()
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
                            ElementDESystemeAAccomplir = new AttendreAvecBallon()
                            {
                                AttenteEffectueeEnMs = 0,
                                DureeAttenteEnMs = 350,
                                IsAttenteStricte = true,
                                UnCommentaireEstIlPossible = false
                            }
                        });
                }

                // The ball-up is set up only after the per-player objectives are queued, so it
                // follows them.
                this.Parent.MettreEnPlaceLaMonteeDeBalle(systeme);
                this.Parent.EtatDuMatch = 0;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        

        /// <summary>
        /// Returns nothing. The rebound duration found here is used only to freeze players and lay
        /// animations over that same window.
        /// </summary>
        private void GererPositions()
        {
            try
            {
                PrendreLeRebond animation_Rebond = null;
                // Returns flight ticks plus rebound-animation ticks. In a simulated game it
                // returns 0 and animation_Rebond stays null.
                int iTempsDurantLeRebond = this.CalculerTrajectoireRebond(this.Parent.BallonDuMatch, this.Parent.Score.IsDroite, ref animation_Rebond);

                // Keeps every player on his last position for the whole rebound duration, so
                // player timelines stay as long as the ball's.
                this.RemettreJoueursALaMemePosition(iTempsDurantLeRebond);

                this.Parent.VerifierEncours();

                // A null animation is harmless here: the static method returns at once when the
                // game is simulated, which is the only case where it stays null.
                GererLesAnimationsPendantLeRebond(iTempsDurantLeRebond, animation_Rebond, Parent, RangEquipeDuJoueurQuiPrendLeRebond, JoueurQuiPrendLeRebond);

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Overwrites the final ticks of all 10 players (2 teams × 5) so they show the
        /// wait-for-rebound animation, and the rebounder shows the jump. nombreDeTicksIdeal is the
        /// tick length of the jump, converted from the animation's Item2 + Item3 image counts.
        /// </summary>
        public static void GererLesAnimationsPendantLeRebond(int nb_cycles, PrendreLeRebond animation_prendre_le_rebond, MatchJoue Parent, int RangEquipeDuJoueurQuiPrendLeRebond, int JoueurQuiPrendLeRebond)
        {

            try
            {
                if (!Parent.IsGameSimulated)
                {

                    //Maintenant on met en place les animations pendant le rebond. tous les joueurs doivent effectuer l'attente du rebond. Seul le joueur qui a sauté doit sauter
                    //!!! ATTENTION !!! Les animations sont désynchronisées sur le moment où le joueur aura leur aliure maximale..
                    //On doit à présent revenir un peu en arrière pour effectuer le saut..

                    //Ainsi, on a le temps pour l'animation de saut (si on doit)
                    int nombreDeTicksIdeal = LibCONSTANTES.Matchs.Representations_CONSTANTES.GetNombreDeTicksFromNbImages(animation_prendre_le_rebond._AnimationChoisie.Item2 + animation_prendre_le_rebond._AnimationChoisie.Item3);

                    for (int i = 0; i < 2; i++)
                    {
                        for (int j = 0; j < 5; j++)
                        {
                            int nb_total_cycles = Parent.Equipes[i].Joueurs[j].GetEnCours();
                            // Start of the window to overwrite. Example: a player with 40 ticks
                            // and nb_cycles 12 gets ticks 27 to 39 rewritten, which is 13 ticks.
                            int nbcycles_moins_1__ou_plus = nb_total_cycles - nb_cycles - 1;

                            JoueurMatchJoue joueur = Parent.Equipes[i].Joueurs[j];
                            // The flag tells the wait animation whether this player belongs to the
                            // rebounding team. Everyone faces the target position on the side
                            // opposite Score.IsDroite.
                            AttendreLeRebond le_rebond = new AttendreLeRebond(RangEquipeDuJoueurQuiPrendLeRebond == i);
                            le_rebond.ChoisirLaPositionARegarder(Parent.GetPositionCible(!Parent.Score.IsDroite));


                            // When the jump is longer than the rebound window, the rebounder's
                            // last nombreDeTicksIdeal ticks all get the jump, going back beyond
                            // the window and stopping at tick 0. Example: 40 ticks and an 18-tick
                            // jump gives ticks 39 down to 22.
                            if (i == RangEquipeDuJoueurQuiPrendLeRebond && j == JoueurQuiPrendLeRebond - 1 && nombreDeTicksIdeal > nb_cycles)
                            {
                                for (int id = nb_total_cycles - 1; id >= nb_total_cycles - nombreDeTicksIdeal && id >= 0; id--)
                                {
                                    joueur.GetEtatFromTicks(id).ActionAssociee = animation_prendre_le_rebond;
                                }

                            }
                            else
                            {
                                //pour les autres, c'est obligatoirement une attente
                                for (int k = nbcycles_moins_1__ou_plus; k < nb_total_cycles; k++)
                                {
                                    //Le bon joueur accomplit le sauté
                                    if (i == RangEquipeDuJoueurQuiPrendLeRebond && j == JoueurQuiPrendLeRebond - 1 && k >= nb_total_cycles - nombreDeTicksIdeal)
                                    {
                                        // Reached only when the jump fits inside the window. The
                                        // rebounder's final nombreDeTicksIdeal ticks jump and his
                                        // earlier window ticks wait like everyone else.
                                        joueur.GetEtatFromTicks(k).ActionAssociee = animation_prendre_le_rebond;
                                    }
                                    else
                                    {
                                        joueur.GetEtatFromTicks(k).ActionAssociee = le_rebond;
                                    }
                                }
                            }
                        }
                    }
                } 

            }
            catch (Exception e)
            {

                Monitoring.Exception(e, "RebondDefensif > " + MethodInfoHelper.GetCurrentMethod());
            }

        }
      
        /// <summary>
        /// Picks a random resource key COMMENT_101 to COMMENT_120 (Next's upper bound is exclusive)
        /// and replaces '#' with the rebounder's surname. The comment is stamped with the ball's
        /// current tick count, the team in possession and the elapsed time.
        /// </summary>
        protected override Commentaire GetCommentaire()
        {

            String chaine = Localisation.GetStringFromResources("COMMENT_" + this.Parent.Aleatoire.Next(101, 121)).Replace("#", this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[this.JoueurQuiPrendLeRebond - 1].ObjetJoueur.EtatCivil.Joueur_nom);
            return new Commentaire(this.Parent.BallonDuMatch.GetEnCours(), (int)this.Parent.GetRangEquipeQuiALaBalle(),  this.Parent.Score.TempsEcoule, chaine);

        }



        


        /// <summary>
        /// on remet tous les joueurs à la meme positiond ans le temps nécessaire pour l'animation du rebond
        /// </summary>
        /// <param name="nb_cycles"></param>
        private void RemettreJoueursALaMemePosition(int nb_cycles)
        {
            Position_Utils.RemettreToutLeMondeALaMemePosition(nb_cycles, false, this.Parent, true, true);
        }

        /// <summary>
        /// Appends ball positions from the ball's last position to a landing point chosen by the
        /// jump animation, then holds the ball at the rebounder's hands for the catch. Returns the
        /// number of ticks appended beyond the last flight point.
        /// </summary>
        public int CalculerTrajectoireRebond(Ballon BallonDuMatch, bool droite, ref PrendreLeRebond animation_Rebond)
        {
            int nb_ticks_total = 0;
            int nbCyclesDuRebond = 0;
            try
            {
                if (!Parent.IsGameSimulated)
                {
                    // The flight starts from a copy of the ball's last recorded position.
                    Position positionTmp = new Position(BallonDuMatch.GetLastPosition());

                    animation_Rebond = new PrendreLeRebond(this.Parent, !droite);

                    // The landing point depends on the chosen rebound animation, the rebounder's
                    // last position, the target on the opposite side and his scale coefficient.
                    Position destiBalle = LibCONSTANTES.Matchs.Representations_CONSTANTES.GetPositionBalleFromTypeRebond(animation_Rebond._AnimationChoisie,
                        this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[this.JoueurQuiPrendLeRebond - 1].GetLastPosition(), this.Parent.GetPositionCible(!droite), this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond-1].CoefficientScale);
                    Position positionBalle = Ballon.GetPositionBalleFromJoueur(this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[this.JoueurQuiPrendLeRebond - 1].GetLastPosition(), droite);

                    double kmh = 0;
                    // Flight speed grows with distance: more than 5 gives 11 km/h, more than 2
                    // gives 10 km/h, otherwise 9 km/h.
                    if (Position.RetourneDistanceEntreDeuxPositions(positionTmp, destiBalle)>5)
                        kmh = 11;
                    else if (Position.RetourneDistanceEntreDeuxPositions(positionTmp, destiBalle) >2)
                        kmh = 10;
                    else
                        kmh = 9;

                    double speed = LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetMetresParTicks(kmh);
                    double Y = destiBalle.Y - positionTmp.Y;
                    double X = destiBalle.X - positionTmp.X;
                    double Xpow = (destiBalle.X - positionTmp.X) * (destiBalle.X - positionTmp.X);
                    double Ypow = (destiBalle.Y - positionTmp.Y) * (destiBalle.Y - positionTmp.Y);
                    // Despite its name, nbTemps is the horizontal distance. Dividing it by metres
                    // per tick and rounding up gives the tick count. Example: distance 6 at 0.25
                    // per tick gives 24 ticks.
                    double nbTemps = Math.Sqrt(Xpow + Ypow);
                    double Temps = (double)nbTemps / speed;
                    nb_ticks_total = Convert.ToInt32(Math.Ceiling(Temps));

                    double alpha = 0;
                    // alpha and beta describe the line y = alpha·x + beta through the start. Slope
                    // 0 covers horizontal moves, and vertical moves are stepped separately below.
                    if (X == 0 || Y == 0)
                    {
                        alpha = 0;
                    }
                    else
                    {
                        alpha = Y / X;
                    }

                    double beta = positionTmp.Y - alpha * positionTmp.X;

                    //ensuite on calcule les paramètres de la paraboles
                
                    int hauteur_magique_parabole = 55;

                    // The ceiling height grows with distance and is clamped to the range 3.5 to
                    // 6.5. Example: distance 10 gives 0.2108·10 + 3.427 ≈ 5.54.
                    double hauteur_plafond = 0.2108 * nbTemps + 3.427;
                    if (hauteur_plafond < 3.5)
                        hauteur_plafond = 3.5;
                    else if (hauteur_plafond > 6.5)
                        hauteur_plafond = 6.5;

                    int point_intersection = 100;
                    //Ax²+Bx+C

                    double C = positionTmp.Z;
                    // Integer arithmetic: 100·100/(55·55) is 10000/3025, which gives 3 before
                    // scaling by the climb from the start height C.
                    double A = point_intersection * point_intersection / (hauteur_magique_parabole * hauteur_magique_parabole);
                    A *= (hauteur_plafond - C);
                    A += C - destiBalle.Z;

                    // The divisor is also integer: 10000/55 = 181, and 181 − 100 leaves 81.
                    double B = A / (point_intersection * point_intersection / hauteur_magique_parabole - point_intersection);

                    // A2 is chosen so that the height curve A2·p² + B·p + C, with p as the flight
                    // percentage from 0 to 100, starts at the ball's height and equals
                    // destiBalle.Z at p = 100.
                    double A2 = (destiBalle.Z - B * point_intersection - C) / (point_intersection * point_intersection);

                    //ensuite on mesure
                    double postx = 0;
                    double posty = 0;
                    double tmpx = 0;
                    double tmpy = 0;

                    // The step along X that makes each tick move speed along the line:
                    // speed/√(1+alpha²). With alpha 0 the step is simply speed.
                    double oxo = 1 + alpha * alpha;
                    oxo = Math.Sqrt(oxo);
                    oxo = speed / oxo;
                    for (int i = 1; i <= nb_ticks_total; i++)
                    {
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
                        // A landing point to the left steps X down. A vertical move (X == 0) steps
                        // only Y toward the target. Otherwise X steps up, and Y is read off the
                        // line.
                        if (destiBalle.X < positionTmp.X)
                        {
                            postx = tmpx - oxo;
                            posty = alpha * postx + beta;
                        }
                        else if (X == 0)
                        {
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

                        // Ball size comes from Tir.Taille_Balle_Rebond for the current flight
                        // percentage and distance, scaled by 0.7/100 and rounded to an integer.
                        int taille_balle = Convert.ToInt32(Math.Round(0.7 * Tir.Taille_Balle_Rebond(((double)100 * i / nb_ticks_total), nbTemps) / 100, 0));

                        double pourcentageTicksEnCours = (double)100 * i / nb_ticks_total;

                        double cote = pourcentageTicksEnCours * pourcentageTicksEnCours * A2 + B * pourcentageTicksEnCours + C;
                        // During the last 4% of the flight the computed height is replaced by the
                        // fixed value 3.05.
                        if (pourcentageTicksEnCours > 96)
                        {
                            cote = 3.05;
                        }

                        
                        
                        BallonDuMatch.AjouterPosition(new Position(postx, posty, cote), taille_balle, (byte)PositionCourante.BallonTransparentAvecInter);
                        // With more than two flight ticks, the rebound commentary is queued
                        // exactly once, at the second-to-last tick.
                        if ((nb_ticks_total - 2 > 0 && i == nb_ticks_total - 2) || (nb_ticks_total - 2 <= 0 && i == 0))
                        {

                            this.Parent.Score.AjouterUnCommentaire(this.GetCommentaire());
                        }
                    }

                    // A final point exactly on the landing X/Y, so rounding in the stepped path
                    // never leaves the ball short.
                    BallonDuMatch.AjouterPosition(new Position(destiBalle.X, destiBalle.Y), 0.7, (byte)PositionCourante.BallonTransparentAvecInter);


                    //On calcule le temps du rebond
                    nbCyclesDuRebond = Representations_CONSTANTES.GetNombreDeTicksFromNbImages(animation_Rebond._AnimationChoisie.Item3);
                
                
                
                
                
                    for (int i = 1; i <= nbCyclesDuRebond; i++)
                    {
                        // Each catch tick puts the ball at the rebounder's ball-holding position
                        // and links it to his 3D representation, so the ball follows him.
                        BallonDuMatch.AjouterPosition(new Position(positionBalle.X, positionBalle.Y), 0.7, (byte)PositionCourante.BallonOpaqueInter, false, this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[this.JoueurQuiPrendLeRebond-1].Representation3D);
                    }

                
                }
                else
                {
                    // A simulated game skips the flight. One position places the ball on the
                    // rebounder, and both tick counters stay 0.
                    Position positionBalle = Ballon.GetPositionBalleFromJoueur(Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].GetLastPosition(), droite);
                    BallonDuMatch.AjouterPosition(new Position(positionBalle.X, positionBalle.Y), 0.7, (byte)PositionCourante.BallonOpaqueInter, false, this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[this.JoueurQuiPrendLeRebond - 1].Representation3D);
                }
                



            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // If an exception was caught, this returns whatever the counters held when it was
            // thrown.
            return nb_ticks_total + nbCyclesDuRebond;

        }

        
        #endregion

        #region stats

        private void AjouterLesStatistiques()
        {
            try
            {
                // One defensive rebound is credited to the player id found from the rebounder's
                // rank. The same id and the team id are logged as a Rebond_Defensif action with
                // elapsed time and both scores.
                StatistiquesJoueur stats = new StatistiquesJoueur(0);

                stats.RebondsDef = 1;


                this.Parent.AjouterStatistiques(stats, this.RangEquipeDuJoueurQuiPrendLeRebond, this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].RechercherIdJoueurAPartirDuRang(this.JoueurQuiPrendLeRebond - 1), true);

                this.Parent.AjouterLogAction(this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].RechercherIdJoueurAPartirDuRang(this.JoueurQuiPrendLeRebond - 1), this.Parent.Equipes[this.RangEquipeDuJoueurQuiPrendLeRebond].ObjetEquipe.IdEquipe, (int)LibDatabase.Matchs.TransitionMatch.ActionsJoueur.Rebond_Defensif, this.Parent.Score.TempsEcoule, Parent.Score.GetPointsHome(), Parent.Score.GetPointsAway());


            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion
        
    }
}
