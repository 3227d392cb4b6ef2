namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    using System;
    using System.Xml.Serialization;

    using LibCONSTANTES.Matchs;
    using LibCONSTANTES.Systemes;

    using LibTRANSVERSE.Classes;
    using LibTRANSVERSE.Helper;

    using LibLOCA;

    using LibMETIER.Matchs;
    using LibMETIER.Matchs.Joue;
    using LibMETIER.Matchs.Reqs;
    using System.Collections.Generic;

    /// <summary>
    /// Classe décrivant l'attente avec balle d'un joueur sur une case donnée.
    /// Classe de type RapideOuLent
    /// </summary>
    /// <inheritdoc cref="FondamentalOffensif" />
    [XmlRoot("AttendreAvecBallon", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class AttendreAvecBallon : FondamentalOffensif
    {
        /// <summary>
        /// Indique si le détenteur arrive en dribblant.
        /// </summary>
        [XmlIgnore]
        private bool dribbler;

        /// <summary>
        /// Temps d'attente effectué sur la zone de fixation.
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        /// <summary>
        /// Indique si le calcul des positions est stricte (pose un problème par moment sur le défenseur)).
        /// </summary>
        public bool IsAttenteStricte { get; set; }

        /// <summary>
        /// Indique le temps d'attente (en ms) du Joueur sur la case d'attente.
        /// </summary>
        [XmlElement("daems456")]
        public int DureeAttenteEnMs { get; set; }

        /// <summary>
        /// Indique si le joueur doit posséder le ballon avant de reprendre son boulot. 
        /// N'interfère pas sur la représentation finale du match..
        /// </summary>
        [XmlElement("dplb753")]
        public override bool DoitPossederLaBalle
        {
            get
            {
                return true;
            }
        }

        public ObjectifARealiser ObjectifAAttendre { get; set; }

        public override int ValeurInteger
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Constructeur de la classe.
        /// </summary>
        public AttendreAvecBallon()
        {
            this.dribbler = false;
        }

        /// <summary>
        /// Fonction servant à déterminer le travail effectué au cours de la ClasseBase::Action.
        /// </summary>
        /// <param name="requete">Contient la requete à effectuer. </param>
        /// <returns>
        /// Contient le boulot effectué .
        /// </returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // The request must be a ReqFaitTonBoulotJoueur; any other type throws
            // InvalidCastException here, outside the try block, so the error is not logged by
            // Monitoring.
            ReqFaitTonBoulotJoueur leRequete = (ReqFaitTonBoulotJoueur)requete;
            RepFaitTonBoulotJoueur laRep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(leRequete);

            try
            {
                //Si on est sur le premier tick
                if (this.NombreIterations == 0)
                {
                    //Regarder si le joueur concerné arrive en dribblant
                    this.EstCeQueJeDribble(leRequete);
                }

                //ce n'est pas la première action réalisée
                if (leRequete.Parent.ActionPrecedente != null)
                {
                    // While another action is running, the player's previous state and a ball
                    // position computed from that player are recorded again, so both histories
                    // keep growing by one entry per tick.
                    leRequete.JoueurConcerne.AjouterPosition(leRequete.JoueurConcerne.GetLastEtat());
                    leRequete.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(leRequete.JoueurConcerne.GetLastPosition(), leRequete.Parent.Score.IsDroite), 0.7, 0, false, leRequete.JoueurConcerne.Representation3D);
                }
                else // sinon c'est le premier boulot
                {
                    // Only this branch counts iterations, so NombreIterations stays at 0 while
                    // ActionPrecedente is non-null, and the dribble check above may run on several
                    // ticks.
                    this.NombreIterations += 1;

                    // si un objectif est à attendre et il est atteint 
                    if (this.ObjectifAAttendre != null)
                    {
                        //informer le joueur
                        leRequete.JoueurConcerne.AjouterPosition(leRequete.JoueurConcerne.GetLastPosition(), leRequete.Parent.GetPositionCible(leRequete.Parent.Score.IsDroite), this);
                        // The ball is recorded at the player's position before EstAtteint is
                        // tested, so the tick on which the objective ends still holds a ball
                        // position.
                        leRequete.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(leRequete.JoueurConcerne.GetLastPosition(), leRequete.Parent.Score.IsDroite), 0.7, 0, false, leRequete.JoueurConcerne.Representation3D);
                        if (this.ObjectifAAttendre.EstAtteint)
                        {
                            // indiquer rep
                            laRep.IsAtteint = true;

                            //appliquer les evements fin de boulot
                            this.AppliquerLesEvenementsDeFinDeBoulot(leRequete);
                        }
                    }
                    else //attente juste avec le ballon
                    {
                        //informer le joueur
                        if (this.IsAttenteStricte)
                        {
                            leRequete.JoueurConcerne.AjouterPosition(leRequete.JoueurConcerne.GetLastPosition(), leRequete.Parent.GetPositionCible(leRequete.Parent.Score.IsDroite), this);
                        }
                        else
                        {
                            leRequete.JoueurConcerne.AjouterPosition(leRequete.JoueurConcerne.GetLastPosition(), leRequete.Parent.GetPositionCible(leRequete.Parent.Score.IsDroite), this);
                        }

                        // From the second tick of the wait onward, the ball repeats its last
                        // recorded position instead of being placed again from the player, which
                        // keeps it fixed while the player waits.
                        if (this.AttenteEffectueeEnMs > 0)
                        {
                            leRequete.Parent.BallonDuMatch.AjouterPosition(leRequete.Parent.BallonDuMatch.GetLastPosition(), 0.7, 0, false, leRequete.JoueurConcerne.Representation3D);
                        }
                        else
                        {
                            leRequete.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(leRequete.JoueurConcerne.GetLastPosition(), leRequete.Parent.Score.IsDroite), 0.7, 0, false, leRequete.JoueurConcerne.Representation3D);
                        }
                        // The wait advances by one tick per call. For example, with
                        // DureeAttenteEnMs = 1000 and a 100 ms tick, the element ends on the 10th
                        // call. A duration of 0 or less ends it on the first call.
                        this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;

                        //fatigue
                        this.FatiguerLeJoueur(leRequete);

                        //tester sur l'objectif défini; si c'est le cas on libere le joueur
                        if (this.AttenteEffectueeEnMs >= this.DureeAttenteEnMs
                            || (!this.IsAttenteStricte && this.ChangerDObjectifSurLaProchaineAction(leRequete, laRep, 0.0, 1)))
                        {
                            // indiquer rep
                            laRep.IsAtteint = true;

                            //appliquer les evements fin de boulot
                            this.AppliquerLesEvenementsDeFinDeBoulot(leRequete);
                        }                      
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and then swallowed, so laRep is returned in whatever state
                // it had reached, and IsAtteint may still be false.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }

            return laRep;
        }

        /// <summary>
        /// This is the fast path: the whole wait is resolved in a single call.
        /// duree_de_l_action_en_ticks is read as the action length and may be shortened in place
        /// for the caller.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            var leRequete = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            var laRep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(leRequete);

            try
            {
                //ce n'est pas la première action réalisée
                if (leRequete.Parent.ActionPrecedente != null)
                {
                }
                else // sinon c'est le premier boulot
                {
                    //Surtout pas de NN += 1 car cela biaise des resultats car on considere que c'est la première fois alors que non.

                    // si un objectif est à attendre et il est atteint 
                    if (this.ObjectifAAttendre != null)
                    {
                        if (this.ObjectifAAttendre.EstAtteint)
                        {
                            // indiquer rep
                            laRep.IsAtteint = true;

                            //appliquer les evements fin de boulot
                            this.AppliquerLesEvenementsDeFinDeBoulot(leRequete);
                        }
                    }
                    else //attente juste avec le ballon
                    {

                        // duree_action_avant is in ticks. For example, 5 ticks × a 100 ms tick
                        // gives 500 ms already used before this action.
                        double delta_temps_en_ms = duree_action_avant * Systemes_CONSTANTES.INTERVAL_TICK;

                        //obligé de rajouter les positions de balle pr les phases temporelles => accessoire au match mais indispensable pour le post match
                        leRequete.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(leRequete.JoueurConcerne.GetLastPosition(), leRequete.Parent.Score.IsDroite), 0.7, 0, false, leRequete.JoueurConcerne.Representation3D);

                        //fatigue
                        this.FatiguerLeJoueur(leRequete, duree_de_l_action_en_ticks);

                        //tester sur l'objectif défini; si c'est le cas on libere le joueur
                        if (!this.IsAttenteStricte && this.ChangerDObjectifSurLaProchaineAction(leRequete, laRep, delta_temps_en_ms, duree_de_l_action_en_ticks))
                        {
                            //juste qd ca sert
                            double duree_action = Systemes_CONSTANTES.INTERVAL_TICK * duree_de_l_action_en_ticks;
                            // on verifie si on est en fin de possession...
                            if (leRequete.Parent.Score.Horloge24 - delta_temps_en_ms - duree_action < 1500)
                            {
                                // Shortens the action so that it ends 1500 ms before the shot
                                // clock expires. For example, Horloge24 = 4000, delta = 500, tick
                                // = 100 gives (4000 − 500 − 1500) / 100 = 20 ticks. A negative
                                // result is clamped to 1 below.
                                duree_de_l_action_en_ticks = Convert.ToInt32(((leRequete.Parent.Score.Horloge24 - delta_temps_en_ms) - 1500) / Systemes_CONSTANTES.INTERVAL_TICK);
                            }
                            // on verifie si on est en fin de qt...
                            else if (leRequete.Parent.Score.QuartTempsTime - delta_temps_en_ms - duree_action < 1500)
                            {
                                // This is the same 1500 ms margin, applied to the quarter clock
                                // when the shot clock is not the limit.
                                duree_de_l_action_en_ticks = Convert.ToInt32(((leRequete.Parent.Score.QuartTempsTime - delta_temps_en_ms) - 1500) / Systemes_CONSTANTES.INTERVAL_TICK);
                            }
                            else if (duree_de_l_action_en_ticks > 1)
                            {
                                // on suppose qu'ele se realise pas jusqu'a la fin => duree aleatoire dans attente
                                duree_de_l_action_en_ticks = leRequete.Parent.Aleatoire.Next(0, duree_de_l_action_en_ticks);
                            }
                            //Les actions en cours sont raccourcies de X tick (une action ne peut pas avoir une durée de 0)
                            if (duree_de_l_action_en_ticks <= 0)
                            { duree_de_l_action_en_ticks = 1; }
                        }                      

                        // indiquer rep                       
                        laRep.IsAtteint = true;

                        //appliquer les evements fin de boulot
                        this.AppliquerLesEvenementsDeFinDeBoulot(leRequete);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }

            return laRep;
        }

        /// <summary>
        /// Tester si quelqu'un dribbler sur le type ou possessionDeBalle n'est pas arrivé en attente
        /// </summary>
        private void EstCeQueJeDribble(ReqFaitTonBoulotJoueur req)
        {
            /// on cherche si le joueur en question est en situation de dribble (ca modifie les animations pr afficher un joueur qui
            /// court balle au pied puis qui voulant temporiser s'arrête sans faire css/css (double step)
            try
            {
                ActionRealisee actionEncours = null;
                // The scan starts from the rank before the last one and stops before rank 0, so
                // the first realised action is never examined.
                int counter_action = req.JoueurConcerne.RechercherLeNombreDActionRealisee() - 1;
                // The scan goes back only through consecutive previous actions that required the
                // ball, and it stops once a dribble has been found.
                while (counter_action > 0 && (actionEncours = req.JoueurConcerne.GetActionRealiseeFromRang(counter_action)) != null && actionEncours.ElementSysteme.DoitPossederLaBalle && !dribbler)
                {
                    // un deplacement offensif avec balle parmi les actions précédentes indique un dribble
                    if (actionEncours.ElementSysteme is DeplacementOffensifAvecBallon)
                        this.dribbler = true;
                    counter_action--;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueJeDribble"));
            }
        }

        /// <summary>
        /// Convertit l'object en une chaine.
        /// </summary>
        /// <returns>Une chaine contenant une valeur.</returns>
        public override string ToString()
        {
            // The label is a localisation resource, so its text depends on the current culture.
            return Localisation.GetStringFromResources("NEWSYS_1");
        }

        /*************************************************************/

        #region implémentation méthodes de la ClasseBase

        /// <summary>
        /// Permet de connaitre les positions théoriques sur chaque case de maniere globale
        /// </summary>
        /// <param name="_positionInitiale">la position initiale</param>
        /// <returns>Les positions</returns>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            var laRep = new List<double>[2];
            laRep[0] = new List<double>();
            laRep[1] = new List<double>();
            try
            {
                // The estimate holds duree + 1 identical points, because the loop bound is
                // inclusive and the starting point counts as tick 0.
                var duree = this.DureeElementEnTicks(_positionInitiale);

                for (var i = 0; i <= duree; i++)
                {
                    laRep[0].Add(_positionInitiale.X);
                    laRep[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }
            return laRep;
        }

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Ceiling rounds a partial tick up. For example, 250 ms with a 100 ms tick gives 3
            // ticks.
            return Convert.ToInt32(Math.Ceiling(this.DureeAttenteEnMs / (double)Systemes_CONSTANTES.INTERVAL_TICK));
        }

        public override FondamentalBasket Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the same ObjectifAAttendre instance
            // as the original.
            return (AttendreAvecBallon)this.MemberwiseClone();
        }

        /// <summary>
        /// Retourne un commentaire en fonction de l'element de système, d'un match...
        /// </summary>
        /// <param name="req">Ajuste le commentaire en fonction des paramètres contenus dans la requete.</param>
        /// <returns>Le commentaire.</returns>
        public override string GetCommentaire(ReqCommentaire req)
        {
            // Si la durée d'attente est vraiment supérieure à 500 millisecondes car sinon je considère qu'il n'y a pas d'attente parce que trop courte
            if (this.DureeAttenteEnMs >= 500)
            {
            }
            else
            {
                // Waits shorter than 500 ms produce no commentary.
                return string.Empty;
            }

            // Random.Next(21, 40) chooses one of the keys COMMENT_21 to COMMENT_39, and "#" in
            // that text is replaced by the player's name.
            return Localisation.GetStringFromResources("COMMENT_" + req.Parent.Aleatoire.Next(21, 40)).Replace("#", req.JoueurConcerne.ObjetJoueur.EtatCivil.Joueur_nom);
        }

        /// <summary>
        /// Indique la fatigue d'un joueur lorsqu'il attend sur un element de système.
        /// </summary>
        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req, int duree = 0)
        {
            // fatigue pas pertinente sur les attentes
        }

        /// <summary>
        /// Indique si le joueur à l'issue de cette action peux changer.
        /// </summary>
        /// <param name="req">Contient différent paramètres venant de l'élement de systéme appellant la méthode mère.</param>
        /// <param name="rep">Contient le changement d'état du joueur.</param>
        /// <returns>Un booléen.</returns>
        public override bool ChangerDObjectifSurLaProchaineAction(ReqFaitTonBoulotJoueur req, RepFaitTonBoulot rep, double duree_action_avant_en_ms, int duree_element_actuel)
        {
            bool res = false;
            try
            {
                // The end-of-clock trigger fires when the time left after this action would fall
                // under 1500 ms while more than 400 ms is still left before it. For example, with
                // 1000 ms left and a 500 ms action, it fires. It never fires while time is
                // stopped.
                double duree_action = Systemes_CONSTANTES.INTERVAL_TICK * duree_element_actuel;
                // on verifie qu'on est en tps qui défile
                if (req.Parent.Score.IsTempsDefileActuellement
                    // on verifie qu'on est en fin de quart temps ou de possession...
                    && ((req.Parent.Score.QuartTempsTime - duree_action_avant_en_ms) - duree_action < 1500 && (req.Parent.Score.QuartTempsTime - duree_action_avant_en_ms) > 400
                        || ((req.Parent.Score.Horloge24 - duree_action_avant_en_ms) - duree_action < 1500 && (req.Parent.Score.Horloge24 - duree_action_avant_en_ms) > 400)))
                {
                    // supr tous les futurs objectifs
                    req.Parent.SupprimerTousLesObjectifsSuivants(req, false, true);

                    // crée un tir
                    var nvCanardPouvoirApi = new Tir { UnCommentaireEstIlPossible = true };
                    // le met en objectif à atteindre
                    var obj = new ObjectifARealiser { ElementDESystemeAAccomplir = nvCanardPouvoirApi, EstAtteint = false };
                    // All later objectives are removed first, so the shot becomes the player's
                    // only pending objective.
                    req.JoueurConcerne.AjouterObjectifARealiser(obj);

                    // res is true only when a shot was queued. Callers take that to mean the wait
                    // ends early.
                    res = true;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChangerDObjectifSurLaProchaineAction"));
            }
            return res;
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            AnimationDetails nameAnimation = null;
            var speed = 1f;
            var regard = new Position();
            try
            {
                var positionJoueur = humain.GetPositionFromTicks(match_en_cours);
                var sideToOriginal = false;
                bool sideCurrent = matchParent.Score.IsDroite;
                // A player in the upper half of the court gets the "original side" variants only
                // when IsDroite is true. In the lower half, the same holds only when IsDroite is
                // false.
                if (positionJoueur.Y > (Terrain_CONSTANTES.DimensionTerrainHauteur / 2.0))
                {
                    if (sideCurrent)
                        sideToOriginal = true;
                }
                else
                {
                    if (!sideCurrent)
                        sideToOriginal = true;
                }


                // récupérer la position du joueur; déterminer si elle est à l'intérieur ou à l'extérieur du terrain
                if (matchParent.EstCeQueLeJoueurEstALInterieur(positionJoueur, sideCurrent))
                {
                    if (!this.dribbler)
                    {
                        if (sideToOriginal)
                            nameAnimation = Representations_CONSTANTES.AttendreAvecBallonInterieurDroite;
                        else
                            nameAnimation = Representations_CONSTANTES.AttendreAvecBallonInterieurGauche;
                    }
                    else
                    {
                        // When dribbling, the original side uses the left hand, the mirror of the
                        // non-dribbling naming.
                        if (sideToOriginal)
                            nameAnimation = Representations_CONSTANTES.AttendreAvecBallonInterieurEnDribblantMainGauche;
                        else
                            nameAnimation = Representations_CONSTANTES.AttendreAvecBallonInterieurEnDribblantMainDroite;
                    }

                    var ax = 0.0;
                    //récupérer le point de destination
                    var pointD = matchParent.GetPositionCible(sideCurrent);

                    // This is the slope of the line from the target to the player. When both X
                    // values are equal it is left at 0, which avoids dividing by zero, so the
                    // player then looks horizontally.
                    if (pointD.X != positionJoueur.X)
                        ax = (positionJoueur.Y - pointD.Y) / (double)(positionJoueur.X - pointD.X);
                    var bx = pointD.Y - ax * pointD.X;

                    //en déduire la direction ou il se dirige
                    if (pointD.X < positionJoueur.X)
                    {
                        //regarder paralle ment à la ligne
                        regard = new Position(positionJoueur.X + 50, ax * (positionJoueur.X + 50) + bx, positionJoueur.Z);
                    }
                    else
                    {
                        //regarder paralle ment à la ligne
                        regard = new Position(positionJoueur.X - 50, ax * (positionJoueur.X - 50) + bx, positionJoueur.Z);
                    }
                }
                else
                {
                    if (this.dribbler)
                    {
                        nameAnimation = Representations_CONSTANTES.AttendreAvecBallonEnDribblantMainDroite;
                    }
                    else
                    {
                        if (sideToOriginal)
                            nameAnimation = Representations_CONSTANTES.AttendreAvecBallonExterieurDroite;
                        else
                            nameAnimation = Representations_CONSTANTES.AttendreAvecBallonExterieurGauche;
                    }

                    //regarder le point cible.
                    regard = new Position(matchParent.GetPositionCible(sideCurrent));
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }
            // If an exception occurred, the animation may be null and the gaze may be the default
            // Position.
            return new AnimationToDisplay(nameAnimation, speed, regard);
        }

        #endregion
    }

    public class TupleSaveAnimationDrive
    {
        public TupleSaveAnimationDrive(AnimationDetails nameAnimation, float speed)
        {
            this.Item1 = nameAnimation;
            this.Item2 = speed;
        }

        public AnimationDetails Item1 { get; set; }

        public float Item2 { get; set; }
    }
}
