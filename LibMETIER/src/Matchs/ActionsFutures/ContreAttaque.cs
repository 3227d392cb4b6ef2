namespace LibMETIER.Matchs.ActionsFutures
{
    using LibMETIER.Matchs.Joue;
    using LibMETIER.Systemes.ElementsSystemes;
    using LibMETIER.Systemes.ElementsSystemes.Attaque;
    using LibTRANSVERSE.Classes;
    using LibTRANSVERSE.Helper;
    using LibCONSTANTES.Matchs;
    using System;
    using LibCONSTANTES.Systemes;
    using LibLOCA;

    /// <summary>
    /// Classe permettant de gérer la contre attaque
    /// </summary>
    public class ContreAttaque : ActionFuture
    {
        /// <summary>
        /// Joueur qui recupere la balle sur la suite du tir
        /// </summary>
        public int JoueurQuiALaBalle { get; set; }

        /// <summary>
        /// Rang de l'equipe du joueur qui a la balle
        /// </summary>
        public byte RangEquipeDuJoueurQuiALaBalle { get; set; }

        #region METHODES
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="_parent"></param>
        public ContreAttaque(MatchJoue _parent) : base(_parent)
        {

        }

        /// <summary>
        /// C.f. ActionFuture
        /// </summary>
        public override void MettreEnPlaceLAction()
        {
            // All exceptions are logged. A failure leaves the match state unchanged.
            try
            {
                // Read once before the goals are reset. It decides which X direction counts as
                // "ahead".
                bool lDroite = Parent.Score.IsDroite;

                // Gérer les positions pour attendre que tout soit comme il faut
                GererPositions();

                //==> on remet a zero les objectifs des joueurs
                Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();

                // on cherche parmi les joueurs qui sont devant celui qui a le plus grand decalage
                int nouveau_joueur_balle = JoueurQuiALaBalle;
                // JoueurQuiALaBalle is 1-based; 0 or a value above the team size makes this
                // indexing throw.
                JoueurMatchJoue joueur_qui_a_la_balle = Parent.Equipes[this.RangEquipeDuJoueurQuiALaBalle].Joueurs[this.JoueurQuiALaBalle - 1];

                //!\ il faut la position initiale du joueur avant les positions du a la suite de tir voir FaireMonterLesAutresJoueurs
                Position pos_joueur_avant = joueur_qui_a_la_balle.GetLastPosition();

                // Only positive gaps replace the holder, so on equal gaps the lower-numbered
                // player found first keeps the ball.
                double plus_grand_decalage = 0.0;
                // Only player numbers 1 to 5 are scanned.
                for (int i = 1; i < 6; i++)
                {
                    if (i != this.JoueurQuiALaBalle)
                    {
                        // on compare le joueur actuel avec le joueur detenteur de la balle :
                        // 1 : si on tire dans le camp B, le joueur doit etre en X superieur au x du joueur balle (pour tirer dans son dos on positionne le joueur en position pseudo relative)
                        JoueurMatchJoue joueur_en_compte = Parent.Equipes[this.RangEquipeDuJoueurQuiALaBalle].Joueurs[i - 1];
                        Position pos_joueur_en_compte = joueur_en_compte.GetLastPosition();

                        //=> Si le joueur du camp arrive est plus loin que le joueur sur lequel la balle arrive, on verifie les decalages
                        if (lDroite)
                        {
                            // && binds tighter than ||. A player qualifies either by being more
                            // than 3 m ahead, or by being more than 1.5 m ahead while the holder's
                            // speed is below 10 and their own is above 12.
                            if (pos_joueur_en_compte.X > (pos_joueur_avant.X + 3) || pos_joueur_en_compte.X > (pos_joueur_avant.X + 1.5) && joueur_qui_a_la_balle.ObjetJoueur.Attributs.VitesseMatch < 10 && joueur_en_compte.ObjetJoueur.Attributs.VitesseMatch > 12)
                            {
                                if (plus_grand_decalage < (pos_joueur_en_compte.X - pos_joueur_avant.X))
                                {
                                    plus_grand_decalage = (pos_joueur_en_compte.X - pos_joueur_avant.X);
                                    nouveau_joueur_balle = i;
                                }
                            }
                        }
                        else
                        {
                            // Mirror of the right-side test, with "ahead" meaning a smaller X.
                            if (pos_joueur_en_compte.X < (pos_joueur_avant.X - 3) || pos_joueur_en_compte.X < (pos_joueur_avant.X - 1.5) && joueur_qui_a_la_balle.ObjetJoueur.Attributs.VitesseMatch < 10 && joueur_en_compte.ObjetJoueur.Attributs.VitesseMatch > 12)
                            {
                                if (plus_grand_decalage < (pos_joueur_avant.X - pos_joueur_en_compte.X))
                                {
                                    plus_grand_decalage = (pos_joueur_avant.X - pos_joueur_en_compte.X);
                                    nouveau_joueur_balle = i;
                                }
                            }
                        }
                    }
                }

                // A different player was found, so the ball goes to them by a pass before the run.
                if (nouveau_joueur_balle != this.JoueurQuiALaBalle)
                {
                    // The pass and its reception are paired through this shared identifier.
                    string guid = Guid.NewGuid().ToString();
                    // le premier joueur attend un petit instant pour laisser le temps au joueur de se preparer
                    Parent.Equipes[this.RangEquipeDuJoueurQuiALaBalle].Joueurs[this.JoueurQuiALaBalle - 1].AjouterObjectifARealiser(new ObjectifARealiser()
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

                    // le premier joueur fait la passe
                    Parent.Equipes[this.RangEquipeDuJoueurQuiALaBalle].Joueurs[this.JoueurQuiALaBalle - 1].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new Passe()
                        {
                            DestinatairePasse = nouveau_joueur_balle,
                            GuidPasse = guid,
                            TypePasse = TypePasse_CONSTANTES.CLASSIQUE
                        }
                    });

                    // Copied before the reception goals are added. In this branch it is not used
                    // as a target afterwards.
                    pos_joueur_avant = new Position(Parent.Equipes[this.RangEquipeDuJoueurQuiALaBalle].Joueurs[nouveau_joueur_balle - 1].GetLastPosition());

                    //le deuxieme joueur attend la balle
                    Parent.Equipes[this.RangEquipeDuJoueurQuiALaBalle].Joueurs[nouveau_joueur_balle - 1].AjouterObjectifARealiser(new ObjectifARealiser()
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

                    // Queued after the 2000 ms wait. The penetration that follows starts only
                    // after the ball has been received.
                    Parent.Equipes[this.RangEquipeDuJoueurQuiALaBalle].Joueurs[nouveau_joueur_balle - 1].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new ReceptionPasse()
                        {
                            ExpediteurPasse = this.JoueurQuiALaBalle,
                            GuidPasse = guid,
                            TypePasse = TypePasse_CONSTANTES.CLASSIQUE
                        }
                    });

                    // le nouveau joueur va tirer dans le but advresse
                    Parent.Equipes[this.RangEquipeDuJoueurQuiALaBalle].Joueurs[nouveau_joueur_balle - 1].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new Penetration()
                        {
                            IsContreAttaque = true,
                            UnCommentaireEstIlPossible = false
                        }
                    });
                }
                else
                {
                    // No pass is needed: the holder runs directly, with its current position given
                    // as the position to reach.
                    Parent.Equipes[this.RangEquipeDuJoueurQuiALaBalle].Joueurs[nouveau_joueur_balle - 1].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        PositionAAtteindre = pos_joueur_avant,
                        ElementDESystemeAAccomplir = new Penetration()
                        {
                            IsContreAttaque = true,
                            UnCommentaireEstIlPossible = false
                        }
                    });
                }

                // On fait monter les autres joueurs
                FaireMonterLesAutresJoueurs(nouveau_joueur_balle);

                // On ajoute le commentaire
                AjouterLeCommentaire();

                // Set only when nothing above threw.
                Parent.EtatDuMatch = (int)LibCONSTANTES.Matchs.CONSTANTES_MATCH.ETAT_DU_MATCH.EN_COURS;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Fait avancer les autres joueur de l'equipe lambda
        /// </summary>
        /// <param name="joueur_qui_fait_la_contre_attaque"></param>
        private void FaireMonterLesAutresJoueurs(int joueur_qui_fait_la_contre_attaque)
        {
            try
            {

                // The current team's players numbered 1 to 3 who are not running the
                // counter-attack move up the field.
                byte rang_equipe = this.RangEquipeDuJoueurQuiALaBalle;
                bool lDroite = Parent.Score.IsDroite;

                for (int i = 0; i < 5; i++)
                {
                    // Only player numbers 1, 2 and 3 are moved here; 4 and 5 keep no new goal.
                    if ((i + 1 == 1 || i + 1 == 2 || i + 1 == 3) && (i + 1) != joueur_qui_fait_la_contre_attaque)
                    {
                        // on fait monter le joueur vers le but adverse : remettre la position suivant le camp 
                        // en fait on effectue un decalage a gauche ou a droite de 10 metres en terme de contre attaque

                        Position pos_point_a_atteindre = new Position(Parent.Equipes[rang_equipe].Joueurs[i].GetLastPosition());

                        // A player still in his own half moves 10 m towards the attacked basket; one
                        // already past half-width, or exactly on it, does not move.
                        if (lDroite == true && pos_point_a_atteindre.X < (LibCONSTANTES.Matchs.Terrain_CONSTANTES.DimensionTerrainLargeur / 2.0))
                        {
                            pos_point_a_atteindre.X += 10.0;
                        }
                        else if (lDroite == false && pos_point_a_atteindre.X > (LibCONSTANTES.Matchs.Terrain_CONSTANTES.DimensionTerrainLargeur / 2.0))
                        {
                            pos_point_a_atteindre.X -= 10;
                        }

                        // Only the lower bound is clamped. A position past the field width is not
                        // corrected.
                        if (pos_point_a_atteindre.X < 0.0)
                        {
                            pos_point_a_atteindre.X = 0.0;
                        }

                        // on atteint la position specifiee
                        Parent.Equipes[rang_equipe].Joueurs[i].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new DeplacementOffensifSansBallon()
                            {
                                IsMonteeDeBalle = false,
                                VitesseDeDeplacement = Parent.Aleatoire.Next(0, 3) == 1 ? (byte)3 : (byte)2,
                                PuisJeAllerDehors = true,
                                PositionAAtteindre = pos_point_a_atteindre
                            },
                            EstAtteint = false
                        });

                        // et on lui ajoute comme objectif de ne plus bouger
                        Parent.Equipes[rang_equipe].Joueurs[i].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new AttendreSansBallon()
                            {
                                IsMonteeDeBalle = false,
                                AttenteEffectueeEnMs = 0,
                                DureeAttenteEnMs = 10000,
                                IsAttenteStricte = true
                            },
                            EstAtteint = false
                        });
                    }
                }

                // Defenders get their short waits first, then their positioning, then some of them
                // have all goals cleared.
                byte rang_equipe_adverse = Match.GetEquipeAutre(RangEquipeDuJoueurQuiALaBalle);

                // C'est au tour de l'équipe adverse de courir :
                // les defenseurs attendent
                FaireAttendreLesDefenseurs(rang_equipe_adverse);

                //Pour tous les autres on leur dit d'aller en position
                Parent.MettreEnPlaceLesDefenseurs();
                // Clearing the goals below removes both the waits and the positioning for those
                // players.
                Parent.AjouterLesObjectifsAuxRemplacants();


                //le goal et un des deux defenseurs ne bougent plus 
                if (joueur_qui_fait_la_contre_attaque != 2 && (Parent.Aleatoire.Next(0, 4) <= 1 || joueur_qui_fait_la_contre_attaque == 1))
                    Parent.Equipes[rang_equipe_adverse].Joueurs[2].EnleverTousLesObjectifs();//le premier defenseur ne bougera plus 
                else
                    Parent.Equipes[rang_equipe_adverse].Joueurs[1].EnleverTousLesObjectifs();//le deuxieme defenseur ne bougera plus 



                //le milieu du terrain ne bouge plus
                Parent.Equipes[rang_equipe_adverse].Joueurs[3].EnleverTousLesObjectifs();

                //le goal ne bouge plus 
                Parent.Equipes[rang_equipe_adverse].Joueurs[4].EnleverTousLesObjectifs();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Fait attendre les 5 joueurs de l'equipe specifiee
        /// </summary>
        /// <param name="rang_equipe"></param>
        private void FaireAttendreLesDefenseurs(byte rang_equipe)
        {
            // Each of the 5 players gets its own wait, drawn from 100 to 599 ms because the upper
            // bound of Next is excluded.
            try
            {
                // Tous les joueurs attendent
                for (int i = 0; i < 5; i++)
                {
                    ObjectifARealiser obj = new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new AttendreDefenseur()
                        {
                            DureeAttenteEnMs = Parent.Aleatoire.Next(100, 600)
                        }
                    };
                    // les defenseurs attendent
                    Parent.Equipes[rang_equipe].Joueurs[i].AjouterObjectifARealiser(obj);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Ajoute le commentaire de contre attaque 
        /// </summary>
        private void AjouterLeCommentaire()
        {
            try
            {
                // Next(1505, 1509) picks one of the keys COMMENT_1505 to COMMENT_1508. The "#" is
                // replaced by the name of the original holder, even when the ball has been passed
                // on.
                string commentaire = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(1505, 1509)).Replace("#", Parent.Equipes[this.RangEquipeDuJoueurQuiALaBalle].Joueurs[this.JoueurQuiALaBalle - 1].ObjetJoueur.EtatCivil.Joueur_nom);
                Commentaire commentaireContreAttaque = new Commentaire(Parent.BallonDuMatch.GetEnCours(), this.RangEquipeDuJoueurQuiALaBalle, Parent.Score.TempsEcoule, commentaire);
                Parent.Score.AjouterUnCommentaire(commentaireContreAttaque);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// One cycle of repositioning only; unlike the follow-up actions there is no ball
        /// trajectory here.
        /// </summary>
        private void GererPositions()
        {
            try
            {
                // le joueur revient a la position avant l'arret du tir
                RemettreJoueursALaMemePosition(1);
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
                // The second argument is true here, while the follow-up actions pass false.
                Position_Utils.RemettreToutLeMondeALaMemePosition(nb_cycles, true, this.Parent, true, true);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion
    }
}
