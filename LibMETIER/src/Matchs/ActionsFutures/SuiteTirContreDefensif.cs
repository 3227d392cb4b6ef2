namespace LibMETIER.Matchs.ActionsFutures
{
    using LibCONSTANTES.Matchs;
    using LibCONSTANTES.Systemes;
    using LibMETIER.Matchs.Joue;
    using LibMETIER.Systemes;
    using LibMETIER.Systemes.ElementsSystemes;
    using LibMETIER.Systemes.ElementsSystemes.Attaque;
    using LibTRANSVERSE.Classes;
    using LibTRANSVERSE.Helper;
    using System;

    /// <summary>
    /// C.f. ActionFuture
    /// </summary>
    public class SuiteTirContreDefensif : ActionFuture
    {
        /// <summary>
        /// Numero du  joueur qui attrape la balle
        /// </summary>
        public int JoueurQuiAttrappeLaBalle { get; set; }

        /// <summary>
        /// Numero Equipe du joueur qui attrape la balle
        /// </summary>
        public int RangEquipeDuJoueurQuiAttrappeLaBalle { get; set; }

        #region METHODES
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="_parent"></param>
        public SuiteTirContreDefensif(MatchJoue _parent) : base(_parent)
        {

        }
        /// <summary>
        /// C.f. ActionFuture
        /// </summary>
        public override void MettreEnPlaceLAction()
        {
            // Every failure inside this method is caught and logged, so a half-built set of goals
            // can be left in place while the match state is not switched back to running.
            try
            {
                Monitoring.Info("", "Début suiteTirContreDefensif");
                
                //==> Gestion des positions
                GererPositions();

                // The system is picked before the goals are reset and is only applied at the end,
                // once the catcher and the player numbered 1 have their own goals.
                Systeme systemeDetermine = Parent.ChercherUnSystemeAAppliquer();

                //==> On remet a zero tous les objectifs
                Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();

                // Si ce n'est pas le gardien qui attrape la balle, on fait une passe au gardien
                if (this.JoueurQuiAttrappeLaBalle != 1)
                {
                    // One identifier ties the pass to its reception, so the pass and the
                    // ReceptionPasse below must carry the same value.
                    string guid = System.Guid.NewGuid().ToString();

                    // On attend que le joueur en face soit en position (il a besoin d'un peu de temps pour se mettre en position 
                    // il attrape la balle)
                    Parent.Equipes[this.RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[this.JoueurQuiAttrappeLaBalle - 1].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new AttendreAvecBallon()
                        {
                            AttenteEffectueeEnMs = 0,
                            DureeAttenteEnMs = 500,
                            IsAttenteStricte = true,
                            UnCommentaireEstIlPossible =false
                        }
                    });

                    // Le joueur qui attrape fait la passe
                    Parent.Equipes[this.RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[this.JoueurQuiAttrappeLaBalle - 1].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new Passe()
                        {
                            DestinatairePasse = 1,
                            GuidPasse = guid,
                            TypePasse = TypePasse_CONSTANTES.CLASSIQUE
                        }
                    });



                    // On attend la balle
                    Parent.Equipes[this.RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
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

                    // Joueurs[0] is the player numbered 1 because player numbers are 1-based and
                    // the list is 0-based. This reception is queued after the 2000 ms wait, so the
                    // receiver stands still while the pass travels.
                    Parent.Equipes[this.RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new ReceptionPasse()
                        {
                            ExpediteurPasse = this.JoueurQuiAttrappeLaBalle,
                            GuidPasse = guid,
                            TypePasse = TypePasse_CONSTANTES.CLASSIQUE
                        }
                    });
                    
                }
                else
                {
                    // Le joueur qui a arrete le tir prends la balle


                    // On attend la balle
                    Parent.Equipes[this.RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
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


                // Mise en place de la pousse du ballon avec le systeme precedemment trouve
                Parent.MettreEnPlaceLaMonteeDeBalle(systemeDetermine);

                // The match state is set to running only when no exception was thrown above.
                Parent.EtatDuMatch = (int)LibCONSTANTES.Matchs.CONSTANTES_MATCH.ETAT_DU_MATCH.EN_COURS;

                Monitoring.Info("", "Fin suiteTirContreDefensif");
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Ball trajectory first, then the repositioning by the same cycle count, then
        /// VerifierEncours. The players are moved forward by exactly as many cycles as the ball
        /// needs to reach the catcher.
        /// </summary>
        private void GererPositions()
        {
            try
            {
                //==> On fait quelques cycles de moins pour la balle (vu qu'on remplace la balle) ca permet de calculer
                // toutes les positions avant la remise en place de la balle
                int nb_cycles = CalculerTrajectoireSuiteContre(Parent.BallonDuMatch, Parent.Score.IsDroite);

                // on remet tous le monde d'un coup.
                RemettreJoueursALaMemePosition(nb_cycles);

                //==> On informe les joueurs des temps en cours
                Parent.VerifierEncours();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// On remet tous le monde d'un coup.
        /// </summary>
        /// <param name="nb_cycles"></param>
        private void RemettreJoueursALaMemePosition(int nb_cycles)
        {
            try
            {
                Position_Utils.RemettreToutLeMondeALaMemePosition(nb_cycles, false, this.Parent, true, true);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Calcul de la trajectoire avant que le ballon ne soit attrape par un joueur en situation de suite de tir
        /// C.f. Cahier de conception
        /// </summary>
        /// <returns>le nombre d'iteration necessaires au calcul du parcours du ballon</returns>
        public int CalculerTrajectoireSuiteContre(Ballon BallonDuMatch, bool droite)
        {
            // It stays 0 if anything fails before the ceiling is computed, so the caller then
            // repositions with zero cycles.
            int nb_cycle = 0;
            try
            {
                // Recuperation de la position actuelle du ballon
                Position position_du_ballon = BallonDuMatch.GetLastPosition();

                // recuperation de la position d'ou le joueur attrape la balle
                JoueurMatchJoue joueur_qui_attrape = Parent.Equipes[this.RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[this.JoueurQuiAttrappeLaBalle - 1];
                // The target is the catcher's ball position plus a fixed 0.35 on each axis. For
                // example, (10.0, 5.0) becomes (10.35, 5.35).
                Position position_psuedo_rel = Ballon.GetPositionBalleFromJoueur(joueur_qui_attrape.GetLastPosition(), droite);
                position_psuedo_rel.X = position_psuedo_rel.X + 0.35;
                position_psuedo_rel.Y = position_psuedo_rel.Y + 0.35;

                // on va pour l'instant verifier que le ballon va bien commencer le deplacement comme si il etait prit par le joueur.
                double nb_metres_parcourus_par_cycle = Systemes_CONSTANTES.GetMetresParTicks(12.0);

                // calcul de la longueur reelle entre les deux points
                double diff_y = position_psuedo_rel.Y - position_du_ballon.Y;
                double diff_x = position_psuedo_rel.X - position_du_ballon.X;
                // These squares repeat diff_x and diff_y. The distance is Pythagoras, so for a gap
                // of 3 by 4 metres it is 5 metres.
                double diff_x_carre = (position_psuedo_rel.X - position_du_ballon.X) * (position_psuedo_rel.X - position_du_ballon.X);
                double diff_y_carre = (position_psuedo_rel.Y - position_du_ballon.Y) * (position_psuedo_rel.Y - position_du_ballon.Y);

                // Despite its name, this holds the straight-line distance, not a square. It is
                // also passed to Taille_Balle_Rebond.
                double carre = Math.Sqrt(diff_x_carre + diff_y_carre);

                // on calcule un nb de cycles pour arriver au point le plus proche du joueur
                double nb_cycle_reel = carre / nb_metres_parcourus_par_cycle;

                // on arrondit cela au nombre entier superieur.
                nb_cycle = Convert.ToInt32(Math.Ceiling(nb_cycle_reel));

                // The slope is forced to 0 when either gap is zero. This avoids dividing by zero
                // on a vertical path; a vertical path is then walked along Y in the branch below.
                double pente = 0.0;

                // tir droit horizontal droite
                if (diff_x == 0.0 || diff_y == 0.0)
                {
                    pente = 0.0;
                }
                else
                {
                    pente = (double)diff_y / (double)diff_x;
                }

                // Intercept of the line through the ball's current position: y = pente * x +
                // ordonee.
                double ordonee = position_du_ballon.Y - (pente * position_du_ballon.X);

                double x = 0.0;
                double y = 0.0;
                double old_x = 0.0;
                double old_y = 0.0;

                // Step along X so that each step covers nb_metres_parcourus_par_cycle along the
                // line. With a slope of 1 the X step is the per-cycle distance divided by about
                // 1.414.
                double diviseur = 1.0 + (pente * pente);
                diviseur = Math.Sqrt(diviseur);
                diviseur = nb_metres_parcourus_par_cycle / diviseur;

                // When the distance is zero, nb_cycle is 0 and the loop adds nothing. Only the
                // final position at the catcher is added.
                for (int i = 1; i <= nb_cycle; i++)
                {
                    // on recupere les valeurs de x et y
                    if (i == 1)
                    {
                        old_x = position_du_ballon.X;
                        old_y = position_du_ballon.Y;
                    }
                    else
                    {
                        old_x = x;
                        old_y = y;
                    }

                    // faut il additionner ou soustraire le nb de metres fait (x)
                    if (position_psuedo_rel.X < position_du_ballon.X)
                    {
                        // on soustrait le nombre de metres faits precedemment
                        x = old_x - (diviseur);
                        // Leftward path. When the path is vertical, diff_x is 0 and this branch is
                        // not taken, because the two X values are equal.
                        y = (pente * x) + ordonee;
                    }
                    else
                    {
                        // Vertical path: X stays the same and Y moves by a full step up or down.
                        if (diff_x == 0.0)
                        {
                            x = old_x;

                            // vers le haut
                            if (position_psuedo_rel.Y > position_du_ballon.Y)
                            {
                                y = old_y + (diviseur);

                                // tres tres important : ne pas arrondir Ca change carrement le tir sinon.
                            }// vers le bas
                            else
                            {
                                y = old_y - (diviseur);
                                // tres tres important : ne pas arrondir Ca change carrement le tir sinon.

                            }
                        }
                        else
                        {
                            // Rightward path on the sloped line. A horizontal path has slope 0, so
                            // y stays at the intercept, which is the ball's Y.
                            x = old_x + (diviseur);
                            y = (pente * x) + ordonee;
                        }
                    }

                    // The bounce size uses the percentage of the path already covered (i /
                    // nb_cycle * 100), scaled by 0.7 and divided by 100, then rounded to an int.
                    // Small values therefore round to 0.
                    int taille_rebond = Convert.ToInt32(Math.Round((Tir.Taille_Balle_Rebond(100.0 * (double)i / (double)nb_cycle, carre) * 0.7) / 100)); //taille ballon / 100 
                    BallonDuMatch.AjouterPosition(new Position(x, y), taille_rebond, ECameraType.BallonOffensif, true);
                }


                // on complete la trajectoire jusqu'au joueur
                BallonDuMatch.AjouterPosition(new Position(position_psuedo_rel.X, position_psuedo_rel.Y), 0.7, ECameraType.BallonOffensif, false, joueur_qui_attrape.Representation3D);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // The caller uses this count to move every player forward by the same number of
            // cycles.
            return nb_cycle;
        }
        #endregion
    }
}
