/*
 * Moves players toward the basket to fight for a rebound, and runs the whole rebound phase that
 * follows a shot. EnvoyerLesJoueursAuRebond gives each of the first five players on both teams an
 * AllerAuRebond or AttendreLeRebond objective, chosen by distance to the basket and by poste. It
 * then runs those objectives tick by tick, keeps referees, coaches and the score in step, and ends
 * every AllerAuRebond with a waiting pose. Each AllerAuRebond instance computes its target on its
 * first FaisTonBoulot call, steps toward it on each later call, and records its arrival tick.
 * GetAnimationAssociee uses that tick to switch from running to waiting.
 */
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Systemes.ElementsSystemes.Rebonds
{
    /// <summary>
    /// One player's run toward the rebound area. _isAttaquant only changes which waiting animation
    /// is shown once the player has arrived.
    /// </summary>
    public class AllerAuRebond : FondamentalBasket
    {
        #region Attributs

        private const string nomClasse = "AllerAuRebond";

        /// <summary>
        /// _positionObjectif and _vitesseDeDeplacement stay unset until
        /// DeterminerLaPositionAAtteindre runs on the first call to FaisTonBoulot or
        /// FaisTonBoulotRapidement.
        /// </summary>
        private Position _positionObjectif;
        private Position _positionPanier;
        private byte _vitesseDeDeplacement;
        private bool _isAttaquant;

        /// <summary>
        /// Arrival tick; 0 means the player has not arrived. It is set once and never reset.
        /// </summary>
        private int _encoursFinCourse = 0;

        #endregion

        #region Constructeurs

        public AllerAuRebond(bool isAttaquant, Position positionPanier)
        {
            _isAttaquant = isAttaquant;
            _positionPanier = positionPanier;
        }

        #endregion

        #region Méthodes

        #region FaisTonBoulot et autres actions
        /// <summary>
        /// Adds exactly one position per call: one step toward the objective, facing the next
        /// waypoint or the objective itself.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot reqFaitTonBoulot)
        {
            ReqFaitTonBoulotJoueur reqFaitTonBoulotJoueur = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;

            RepFaitTonBoulotJoueur repFaitTonBoulotJoueur = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(reqFaitTonBoulotJoueur);
            try
            {
                Position positionActuelleDuJoueur = reqFaitTonBoulotJoueur.JoueurConcerne.GetLastPosition();

                // The objective is fixed on the first tick from where the player stands at that
                // moment, so later calls keep the same target.
                if (NombreIterations == 0)
                {
                    this.DeterminerLaPositionAAtteindre(_positionPanier, positionActuelleDuJoueur, reqFaitTonBoulotJoueur.Parent.Score.IsDroite);
                }

                Position newPosition = Position_Utils.GetPositionDeplacement(reqFaitTonBoulotJoueur, _positionObjectif, _vitesseDeDeplacement, false, false);

                // On ne fait le décalage que si le joueur doit encore passer par un endroit inaccessible
                // Soit : la liste des points à suivre actuelle comporte au moins 2 positions.
                Position pointRegarde = null;
                // When the path still has two or more waypoints, the player faces the centre of
                // the second-to-last cell in ListeDesPointsASuivre. Otherwise it faces a copy of
                // the objective.
                if(reqFaitTonBoulotJoueur.JoueurConcerne.PathFinderObjet != null && reqFaitTonBoulotJoueur.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre != null && reqFaitTonBoulotJoueur.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 1)
                    pointRegarde = Position_Utils.RetournerLeCentreDUneCase(reqFaitTonBoulotJoueur.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[reqFaitTonBoulotJoueur.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].X, reqFaitTonBoulotJoueur.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[reqFaitTonBoulotJoueur.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].Y);
                else
                    pointRegarde = new Position(_positionObjectif);


                reqFaitTonBoulotJoueur.JoueurConcerne.AjouterPosition(newPosition, pointRegarde, this);
                // Fatigue is charged on the length of the step actually taken this tick.
                FatiguerLeJoueur(reqFaitTonBoulotJoueur, Position.RetourneDistanceEntreDeuxPositions(positionActuelleDuJoueur, newPosition));
                NombreIterations++;
                // Within 0.2 of the target the arrival tick is recorded; only the first tick
                // within range is kept.
                if (_encoursFinCourse == 0 && Position_Utils.IsPositionAcceptable(_positionObjectif, newPosition, 0.2))
                {
                    _encoursFinCourse = reqFaitTonBoulotJoueur.JoueurConcerne.GetEnCours();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return repFaitTonBoulotJoueur;
        }

        /// <summary>
        /// One-shot version: the player is placed on the objective at once, facing the basket.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur reqFaitTonBoulotJoueur = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;

            RepFaitTonBoulotJoueur repFaitTonBoulotJoueur = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(reqFaitTonBoulotJoueur);
            try
            {
                Position positionActuelleDuJoueur = reqFaitTonBoulotJoueur.JoueurConcerne.GetLastPosition();
                Position pointRegarde = _positionPanier;

                // NombreIterations is not incremented on this path. Each call therefore sees 0 and
                // recomputes the objective from the player's current position.
                if (NombreIterations == 0)
                {
                    this.DeterminerLaPositionAAtteindre(_positionPanier, positionActuelleDuJoueur, reqFaitTonBoulotJoueur.Parent.Score.IsDroite);
                }

                reqFaitTonBoulotJoueur.JoueurConcerne.AjouterPosition(_positionObjectif, pointRegarde, this);
                FatiguerLeJoueur(reqFaitTonBoulotJoueur, Position.RetourneDistanceEntreDeuxPositions(positionActuelleDuJoueur, _positionObjectif));
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return repFaitTonBoulotJoueur;
        }
        
        /// <summary>
        /// The objective is DecalerPositionSelonNorme applied to the player's current position and
        /// the basket with norm 0.8, and the movement speed is fixed at level 4.
        /// </summary>
        private void DeterminerLaPositionAAtteindre(Position positionPanier, Position positionActuelleDuJoueur, bool droite)
        {
            _positionObjectif = Position.DecalerPositionSelonNorme(positionActuelleDuJoueur, positionPanier, 0.8, droite);
            _vitesseDeDeplacement = 4;
        }

        #endregion

        /// <summary>
        /// Retourne la traduction de l'action en une animation exprimable par Unity
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(LibMETIER.Matchs.HumainMatch humain, LibMETIER.Matchs.Joue.MatchJoue matchParent, int match_en_cours)
        {
            // Until the arrival tick, the run animation matches the speed level. Each branch
            // compares GetVitesseMs values and divides by its own constant to get the playback
            // rate. If no level matches, the animation stays null.
            AnimationDetails animationChoisie = null;
            float vitesseAnim = 1;
            try
            {
                if (_encoursFinCourse == 0 || match_en_cours < _encoursFinCourse)
                {
                    double vitesseChoisie = LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetVitesseMs(_vitesseDeDeplacement);
                    if (vitesseChoisie == LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetVitesseMs((byte)0))
                    {
                        animationChoisie = Representations_CONSTANTES.MarcheSansBallon;
                        vitesseAnim = (float)vitesseChoisie / 1.5f;
                    }
                    else if (vitesseChoisie == LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetVitesseMs((byte)1))
                    {
                        animationChoisie = Representations_CONSTANTES.CourseLenteSansBallon;
                        vitesseAnim = (float)vitesseChoisie / 2f;
                    }
                    else if (vitesseChoisie == LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetVitesseMs((byte)2))
                    {
                        animationChoisie = Representations_CONSTANTES.CourseNormaleSansBallon;
                        vitesseAnim = (float)vitesseChoisie / 3.2f;
                    }
                    else if (vitesseChoisie == LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetVitesseMs((byte)3))
                    {
                        animationChoisie = Representations_CONSTANTES.CourseNormaleSansBallon;
                        vitesseAnim = (float)vitesseChoisie / 4.8f;
                    }
                    else if (vitesseChoisie == LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetVitesseMs((byte)4))
                    {
                        // This is the branch used with level 4, the level
                        // DeterminerLaPositionAAtteindre sets: CourseRapideSansBallon at
                        // GetVitesseMs(4) / 6.1.
                        animationChoisie = Representations_CONSTANTES.CourseRapideSansBallon;
                        vitesseAnim = (float)vitesseChoisie / 6.1f;
                    }
                }
                else
                {
                    // After arrival the player waits in place, with the attacker or defender
                    // variant depending on the flag given at construction.
                    if (_isAttaquant)
                    {
                        animationChoisie = Representations_CONSTANTES.AttendreSansBallon;
                    }
                    else
                    {
                        animationChoisie = Representations_CONSTANTES.AttendreSansBallonDef;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // The look point is the basket in both phases, not the look point that FaisTonBoulot
            // stored with each position.
            return new AnimationToDisplay(animationChoisie, vitesseAnim, _positionPanier);
        }

        #endregion

        #region Statiques
        /// <summary>
        /// Fills the ticks between the shot and the rebound for both teams.
        /// nb_cycles_trajectoire_tirs and nb_cycles_apres_trajectoires control how many of those
        /// ticks are simulated here and how many are left as held positions.
        /// </summary>
        public static void EnvoyerLesJoueursAuRebond(LibMETIER.Matchs.Joue.MatchJoue matchParent, byte rangEquipeQuiAttaque, int rangJoueurQuiTire, int nb_cycles_trajectoire_tirs, int nb_cycles_apres_trajectoires)
        {
            Monitoring.DebuterMesureTemps();
            try
            {
                // Players only move when the difference is more than 5 ticks. Example: 30 and 10
                // give 20, so players move. 30 and 27 give 3, so everyone is held in place for 30
                // ticks instead.
                if (nb_cycles_trajectoire_tirs - nb_cycles_apres_trajectoires > 5)
                {
                    byte rangDeLEquipeDef = LibMETIER.Matchs.Match.GetEquipeAutre(rangEquipeQuiAttaque);

                    Position meilleurePosition = null;
                    // The basket target for the current side is the reference point for every
                    // distance and every look point below.
                    Position positionCible = matchParent.GetPositionCible(matchParent.Score.IsDroite);
                    // occupeRebond[i] is true when attacker rank i goes for the rebound. Defenders
                    // read it through DefenseurPosteIndex.
                    bool[] occupeRebond = new bool[5];

                    for (int nb_joueur_eq = 0; nb_joueur_eq < 5; nb_joueur_eq++)
                    {
                        //on envoie les attaquants prendre la balle, sauf le tireur qui va au panier pour faire son tir ou à sa position pour qu'elle soit occupée
                        if (nb_joueur_eq != rangJoueurQuiTire)
                        {
                            // The shooter's rank gets no objective in this loop.
                            meilleurePosition = matchParent.Equipes[rangEquipeQuiAttaque].Joueurs[nb_joueur_eq].CurrentPosition;
                            bool leJoueurADecideDyAller = false;
                            double distance = Position.RetourneDistanceEntreDeuxPositions(meilleurePosition, positionCible);

                            #region Choix de la position pour attaquant
                            // Ranks 1 and 2 go only from 1.3 to 3.5 of the target, rank 3 from 1.3
                            // to 6, and ranks 0 and 4 from anywhere beyond 1.3. Example: at 4.0 m,
                            // rank 3 goes but rank 1 waits.
                            switch (nb_joueur_eq)
                            {
                                case 2:
                                    //dans un rayon de 3m50 autour du panier !
                                    if (distance < 3.5 && distance > 1.3)//pour qu'il ne retourne pas tout de suite ou il est déjà !
                                    {
                                        leJoueurADecideDyAller = true;
                                    }
                                    break;
                                case 1:
                                    //dans un rayon de 3m50 autour du panier !
                                    if (distance < 3.5 && distance > 1.3)//pour qu'il ne retourne pas tout de suite ou il est déjà !
                                    {
                                        leJoueurADecideDyAller = true;
                                    }
                                    break;
                                case 3:
                                    //dans un rayon de 6m autour du panier !
                                    if (distance < 6 && distance > 1.3)//pour qu'il ne retourne pas tout de suite ou il est déjà !
                                    {
                                        leJoueurADecideDyAller = true;
                                    }
                                    break;
                                default:
                                    if (distance > 1.3)
                                    {
                                        leJoueurADecideDyAller = true;
                                    }
                                    break;
                            }
                            #endregion

                            // InsererUnObjectif puts the rebound action on the player, and the
                            // simulation loop below looks for it through
                            // GetObjectifARealiserEnCours.
                            if (leJoueurADecideDyAller)
                            {
                                occupeRebond[nb_joueur_eq] = true;
                                AllerAuRebond allerRebond = new AllerAuRebond(true, positionCible);
                                matchParent.Equipes[rangEquipeQuiAttaque].Joueurs[nb_joueur_eq].InsererUnObjectif(new ObjectifARealiser
                                {
                                    ElementDESystemeAAccomplir = allerRebond
                                });
                            }
                            else
                            {
                                // Attackers who do not go stay in place, facing the basket target.
                                AttendreLeRebond attendreLeRebond = new AttendreLeRebond(true);
                                attendreLeRebond.ChoisirLaPositionARegarder(positionCible);
                                matchParent.Equipes[rangEquipeQuiAttaque].Joueurs[nb_joueur_eq].InsererUnObjectif(new ObjectifARealiser
                                {
                                    ElementDESystemeAAccomplir = attendreLeRebond
                                });
                            }
                        }
                    }

                    //s'occuper des défenseurs
                    for (int nb_joueur_eq = 0; nb_joueur_eq < 5; nb_joueur_eq++)
                    {
                        bool leJoueurADecideDyAller = false;

                        meilleurePosition = matchParent.Equipes[rangDeLEquipeDef].Joueurs[nb_joueur_eq].CurrentPosition;
                        // The bounds check on DefenseurPosteIndex keeps the occupeRebond lookup
                        // inside 0..4. A defender whose attacker is not going falls back to the
                        // same distance rules as attackers.
                        double distanceDef = Position.RetourneDistanceEntreDeuxPositions(meilleurePosition, positionCible);

                        #region Choix de la position pour défenseur  
                        //s'il y a un attaquant en face, son homologue défenseur se rapproche de lui ! à noter qu'au lancer de la balle c'était généralement déjà le cas ... 
                        //on est plus à 1,3m mais à 1,0m
                        if (matchParent.Equipes[rangDeLEquipeDef].Joueurs[nb_joueur_eq].DefenseurPosteIndex > -1 
                            && matchParent.Equipes[rangDeLEquipeDef].Joueurs[nb_joueur_eq].DefenseurPosteIndex < 5 
                            && occupeRebond[matchParent.Equipes[rangDeLEquipeDef].Joueurs[nb_joueur_eq].DefenseurPosteIndex]
                            && distanceDef > 1.0)
                            leJoueurADecideDyAller = true;
                        else
                        {
                            switch (nb_joueur_eq)
                            {
                                case 2:
                                    //dans un rayon de 3m50 autour du panier !
                                    if (distanceDef < 3.5 && distanceDef > 1.3)//pour qu'il ne retourne pas tout de suite ou il est déjà !
                                    {
                                        leJoueurADecideDyAller = true;
                                    }
                                    break;
                                case 1:
                                    //dans un rayon de 3m50 autour du panier !
                                    if (distanceDef < 3.5 && distanceDef > 1.3)//pour qu'il ne retourne pas tout de suite ou il est déjà !
                                    {
                                        leJoueurADecideDyAller = true;
                                    }
                                    break;
                                case 3:
                                    //dans un rayon de 6m autour du panier !
                                    if (distanceDef < 6 && distanceDef > 1.3)//pour qu'il ne retourne pas tout de suite ou il est déjà !
                                    {
                                        leJoueurADecideDyAller = true;
                                    }
                                    break;
                                default:
                                    if (distanceDef > 1.0)
                                    {
                                        leJoueurADecideDyAller = true;
                                    }
                                    break;
                            }
                        }
                        #endregion

                        // Defenders are built with isAttaquant false, so after arrival they show
                        // the defensive waiting animation.
                        if (leJoueurADecideDyAller)
                        {
                            AllerAuRebond allerRebond = new AllerAuRebond(false, positionCible);
                            matchParent.Equipes[rangDeLEquipeDef].Joueurs[nb_joueur_eq].InsererUnObjectif(new ObjectifARealiser
                            {
                                ElementDESystemeAAccomplir = allerRebond
                            });
                        }
                        else
                        {
                            AttendreLeRebond attendreLeRebond = new AttendreLeRebond(false);
                            attendreLeRebond.ChoisirLaPositionARegarder(positionCible);
                            matchParent.Equipes[rangDeLEquipeDef].Joueurs[nb_joueur_eq].InsererUnObjectif(new ObjectifARealiser
                            {
                                ElementDESystemeAAccomplir = attendreLeRebond
                            });
                        }

                    }
                    //on simule

                    ObjectifARealiser objETSsAction = null;
                    // A single request is shared by all players; only JoueurConcerne is changed
                    // before each call.
                    ReqFaitTonBoulotJoueur reqJoueur = new ReqFaitTonBoulotJoueur
                    {
                        Parent = matchParent
                    };

                    //on a besoin des ticks pour l'animation --- on remet avant l'action pour que ça corresponde aux animations
                    Position_Utils.RemettreToutLeMondeALaMemePosition(2, false, matchParent, true, true);

                    // Ticks simulated for movement: the difference minus 2, which matches the 2
                    // held ticks just added. Example: 30 and 10 give 18 ticks.
                    int timeMeToMove = nb_cycles_trajectoire_tirs - nb_cycles_apres_trajectoires - 2;
                    // On each tick the defending team is processed before the attacking team.
                    byte[] ranksExecutants = new byte[] { rangDeLEquipeDef, rangEquipeQuiAttaque };
                    for (int i = 0; i < timeMeToMove; i++)
                    {
                        for (int i_rang_eq = 0; i_rang_eq < ranksExecutants.Length; i_rang_eq++)
                        {
                            byte rang_eq = ranksExecutants[i_rang_eq];
                            for (int nb_joueur_eq = 0; nb_joueur_eq < matchParent.Equipes[rang_eq].NbJoueur; nb_joueur_eq++)
                            {
                                // Only the first five players of each team are simulated. Every
                                // other player gets a held position, so all timelines grow by one
                                // entry per tick.
                                if (nb_joueur_eq < 5)
                                {
                                    objETSsAction = matchParent.Equipes[rang_eq].Joueurs[nb_joueur_eq].GetObjectifARealiserEnCours();
                                    // Players whose current objective is something other than a
                                    // rebound action are held in place for that tick.
                                    if (objETSsAction != null && (objETSsAction.ElementDESystemeAAccomplir is AllerAuRebond || objETSsAction.ElementDESystemeAAccomplir is AttendreLeRebond))
                                    {
                                        reqJoueur.JoueurConcerne = matchParent.Equipes[rang_eq].Joueurs[nb_joueur_eq];
                                        objETSsAction.ElementDESystemeAAccomplir.FaisTonBoulot(reqJoueur);
                                    }
                                    else
                                    {
                                        Position_Utils.RemettreALaMemePosition(matchParent.Equipes[rang_eq].Joueurs[nb_joueur_eq]);
                                    }
                                }
                                else
                                {
                                    Position_Utils.RemettreALaMemePosition(matchParent.Equipes[rang_eq].Joueurs[nb_joueur_eq]);
                                }
                            }
                        }
                    }


                    // The extra entry matches the one position each player receives in the cleanup
                    // loop below, keeping referees, coaches and players the same length.
                    for (int i_a = 0; i_a < matchParent.Arbitres.Count; i_a++)
                    {
                        //+1 pour l'animation
                        for (int i_a_a = 0; i_a_a < timeMeToMove + 1; i_a_a++)
                        {
                            Position_Utils.RemettreALaMemePosition(matchParent.Arbitres[i_a]);
                        }
                    }
                    for (int i_e = 0; i_e < matchParent.Equipes.Length; i_e++)
                    {
                        //+1 pour l'animation
                        for (int i_a_e = 0; i_a_e < timeMeToMove + 1; i_a_e++)
                        {
                            Position_Utils.RemettreALaMemePosition(matchParent.Equipes[i_e].Coach);
                        }
                    }

                    // One score state is added per tick, using the same tick count as referees and
                    // coaches.
                    for (int i_score = 0; i_score < timeMeToMove + 1; i_score++)
                    {
                        matchParent.Score.AjouterEtatScoreActuel();
                    }
                    //on supprime les objectifiers
                    for (int i_rang_eq = 0; i_rang_eq < ranksExecutants.Length; i_rang_eq++)
                    {
                        byte rang_eq = ranksExecutants[i_rang_eq];
                        for (int nb_joueur_eq = 0; nb_joueur_eq < matchParent.Equipes[rang_eq].NbJoueur; nb_joueur_eq++)
                        {
                            if (nb_joueur_eq < 5)
                            {
                                objETSsAction = matchParent.Equipes[rang_eq].Joueurs[nb_joueur_eq].GetObjectifARealiserEnCours();
                                // Only AllerAuRebond objectives are ended here. AttendreLeRebond
                                // objectives stay current, and those players just get a held tick.
                                if (objETSsAction != null && objETSsAction.ElementDESystemeAAccomplir is AllerAuRebond)
                                {
                                    matchParent.Equipes[rang_eq].Joueurs[nb_joueur_eq].TerminerLObjectifEnCours();

                                    //état d'attente à l'articulation
                                    AttendreLeRebond attendreLeRebond = new AttendreLeRebond(rang_eq == rangEquipeQuiAttaque);
                                    attendreLeRebond.ChoisirLaPositionARegarder(positionCible);

                                    // The extra entry keeps the player at its spot, facing the
                                    // basket, tagged with a waiting action, so the animation after
                                    // the run is a waiting pose.
                                    matchParent.Equipes[rang_eq].Joueurs[nb_joueur_eq].AjouterPosition(matchParent.Equipes[rang_eq].Joueurs[nb_joueur_eq].CurrentPosition, positionCible, attendreLeRebond);
                                }
                                else
                                {
                                    Position_Utils.RemettreALaMemePosition(matchParent.Equipes[rang_eq].Joueurs[nb_joueur_eq]);
                                }
                            }
                            else
                            {
                                Position_Utils.RemettreALaMemePosition(matchParent.Equipes[rang_eq].Joueurs[nb_joueur_eq]);
                            }
                        }
                    }

                    // Holds everyone for the remaining ticks after the trajectory, minus the 2
                    // held at the start of this branch.
                    Position_Utils.RemettreToutLeMondeALaMemePosition(nb_cycles_apres_trajectoires - 2, false, matchParent, true, true);
                }
                else
                {
                    //s'il n'y a pas le temps de bouger on remet toutle monde à sa place

                    Position_Utils.RemettreToutLeMondeALaMemePosition(nb_cycles_trajectoire_tirs, false, matchParent, true, true);
                }
            }
            catch (Exception ex)
            {
                // The method is static and has no instance to call GetType on, so the class name
                // is written out in the log.
                Monitoring.Exception(ex, "AllerAuRebond > " + MethodInfoHelper.GetCurrentMethod());
            }
        }



        #endregion


    }
}
