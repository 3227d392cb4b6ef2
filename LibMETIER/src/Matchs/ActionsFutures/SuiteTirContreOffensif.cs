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
    public class SuiteTirContreOffensif : ActionFuture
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
        public SuiteTirContreOffensif(MatchJoue _parent) : base(_parent)
        {

        }
        /// <summary>
        /// C.f. ActionFuture
        /// </summary>
        public override void MettreEnPlaceLAction()
        {
            // Same flow as the defensive follow-up. Failures are only logged, so the match state
            // may stay unchanged.
            try
            {
                Monitoring.Info("", "Début SuiteTirContreOffensif");
                
                //==> Gestion des positions
                GererPositions();

                // Chosen before the goals are reset, and applied to the ball push-up only after
                // the goal hand-off below.
                Systeme systemeDetermine = Parent.ChercherUnSystemeAAppliquer();

                //==> On remet a zero tous les objectifs
                Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();

                // Si ce n'est pas le gardien qui attrape la balle, on fait une passe au gardien
                if (this.JoueurQuiAttrappeLaBalle != 1)
                {
                    // The pass and the ReceptionPasse must share this identifier to be paired.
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

                    // Index 0 is player number 1. The reception follows a 2000 ms wait so the
                    // receiver holds position while the pass arrives.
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

                // Reached only when nothing above threw.
                Parent.EtatDuMatch = (int)LibCONSTANTES.Matchs.CONSTANTES_MATCH.ETAT_DU_MATCH.EN_COURS;

                // Both log texts must be changed together if the log is filtered on them.
                Monitoring.Info("", "fin suiteTirContreOffensif");
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Order matters: the trajectory gives the cycle count that the repositioning then uses.
        /// </summary>
        private void GererPositions()
        {
            try
            {
                //==> On fait quelques cycles de moins pour la balle (vu qu'on remplace la balle) ca permet de calculer
                // toutes les positions avant la remise en place de la balle
                int nb_cycles = CalculerTrajectoireAttrappageBalle(Parent.BallonDuMatch, Parent.Score.IsDroite);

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
        public int CalculerTrajectoireAttrappageBalle(Ballon BallonDuMatch, bool droite)
        {
            // Returned as 0 when the computation fails early.
            int nb_cycle = 0;
            try
            {
                // Recuperation de la position actuelle du ballon
                Position position_du_ballon = BallonDuMatch.GetLastPosition();
                // The catcher's ball position is offset by 0.35 on both axes. For example, (20.0,
                // 8.0) becomes (20.35, 8.35).
                Position position_psuedo_rel = Ballon.GetPositionBalleFromJoueur(Parent.Equipes[this.RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[this.JoueurQuiAttrappeLaBalle - 1].GetLastPosition(), droite);
                position_psuedo_rel.X = position_psuedo_rel.X + 0.35;
                position_psuedo_rel.Y = position_psuedo_rel.Y + 0.35;

                // on va pour l'instant verifier que le ballon va bien commencer le deplacement comme si il etait prit par le joueur.
                double nb_metres_parcourus_par_cycle = Systemes_CONSTANTES.GetMetresParTicks(12.0);

                // calcul de la longueur reelle entre les deux points
                double diff_y = position_psuedo_rel.Y - position_du_ballon.Y;
                // A zero diff_x selects the vertical stepping branch further down.
                double diff_x = position_psuedo_rel.X - position_du_ballon.X;
                double diff_x_carre = (position_psuedo_rel.X - position_du_ballon.X) * (position_psuedo_rel.X - position_du_ballon.X);
                double diff_y_carre = (position_psuedo_rel.Y - position_du_ballon.Y) * (position_psuedo_rel.Y - position_du_ballon.Y);

                // This is the distance between the two points, despite the name. A gap of 6 by 8
                // gives 10 metres.
                double carre = Math.Sqrt(diff_x_carre + diff_y_carre);

                // on calcule un nb de cycles pour arriver au point le plus proche du joueur
                double nb_cycle_reel = carre / nb_metres_parcourus_par_cycle;

                // on arrondit cela au nombre entier superieur.
                nb_cycle = Convert.ToInt32(Math.Ceiling(nb_cycle_reel));

                // The slope stays 0 for vertical or horizontal paths, so no division by zero
                // happens.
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
                // Line intercept through the ball's current position.
                double ordonee = position_du_ballon.Y - (pente * position_du_ballon.X);

                double x = 0.0;
                double y = 0.0;
                double old_x = 0.0;
                double old_y = 0.0;

                // X step per cycle so the distance along the line equals the per-cycle metres. A
                // slope of 0 gives the full step.
                double diviseur = 1.0 + (pente * pente);
                diviseur = Math.Sqrt(diviseur);
                diviseur = nb_metres_parcourus_par_cycle / diviseur;

                // No intermediate points are added when the ball is already at the target.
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
                        y = (pente * x) + ordonee;
                    }
                    else
                    {
                        // Vertical path: X is fixed and Y advances by the full step.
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
                            x = old_x + (diviseur);
                            y = (pente * x) + ordonee;
                        }
                    }

                    // Rounded to an int after dividing by 100, so the bounce size is a whole
                    // number.
                    int taille_rebond = Convert.ToInt32(Math.Round( (Tir.Taille_Balle_Rebond(100.0 * (double)i / (double)nb_cycle, carre) * 0.7)  / 100 )); //taille ballon / 100 
                    BallonDuMatch.AjouterPosition(new Position(x, y), taille_rebond, ECameraType.BallonOffensif, true);
                }


                // Unlike the defensive version, the final point is flagged true and no 3D
                // representation of the catcher is given.
                BallonDuMatch.AjouterPosition(new Position(position_psuedo_rel.X, position_psuedo_rel.Y), 0.7, ECameraType.BallonOffensif, true);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // The same count drives the players' repositioning.
            return nb_cycle;
        }
        #endregion
    }
}
