using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibLOCA;
using LibCONSTANTES.Matchs;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    /// <summary>
    /// Dribbling movement: like the move without the ball, but it also moves the ball, rolls for
    /// ball loss and fouls, and may force a shot near the end of the clock.
    /// </summary>
    [XmlRoot("DeplacementOffensifAvecBallon", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class DeplacementOffensifAvecBallon : FondamentalOffensif
    {
        #region Attributs & Accesseurs
        /// <summary>
        /// Extra walking speed in m/s added while bringing the ball up at speed level 0.
        /// </summary>
        private const Single augmentation_marche_montee_balle = 0.4f;

        /// <summary>
        /// Permet d'indiquer si cet élément de système à de deplacement dans l'action.
        /// </summary>
        public override bool EstCeQuIlYaUnDeplacementDansLAction { get { return true; } }

        /// <summary>
        /// Permet d'indiquer si l'élément doit lancer une erreur en cas de déplacement sans ballon dans l'action.
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get { return true; }
        }

        /// <summary>
        /// Indique la valeur Integer de cette entité.
        /// </summary>
        public override int ValeurInteger { get { return 2; } }

        /// <summary>
        /// Vitesse du déplacement sans la balle
        /// </summary>
        [XmlElement("vd7583")]
        public byte VitesseDeDeplacement { get; set; }

        /// <summary>
        /// Position à atteindre en partie Simulée
        /// </summary>
        [XmlElement("paa7836")]
        public Position PositionAAtteindre { get; set; }

        /// <summary>
        /// Variable Permettant de savoir si on peut aller en dehors des limites du terrain
        /// </summary>
        [XmlElement("deh4567")]
        public bool PuisJeAllerDehors { get; set; }
        #endregion

        #region Variables
        /// <summary>
        /// Permet d'indiquer si le joueur concerné a une préférence à la main droite.
        /// </summary>
        private Boolean _isRightHanded = true;
        #endregion

        #region Constructeur
        /// <summary>
        /// Crée un élement de système déplacementOffensifAvecBallon
        /// </summary>
        public DeplacementOffensifAvecBallon()
            : base()
        { }
        #endregion

        #region Methodes
        /// <summary>
        /// Permet de renvoyer  le travail lié à un élément de système.
        /// </summary>
        /// <param name="requete">requete pour faire son boulot</param>
        /// <returns>La réponse du boulot</returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur _requete = (ReqFaitTonBoulotJoueur)requete;

            RepFaitTonBoulotJoueur _reponse = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(_requete);

            try
            {
                Position _position_depart = _requete.JoueurConcerne.GetLastPosition();

                // The move is cancelled when an action is already pending, or when the ball-loss
                // roll (skipped after 15 iterations) or the injury roll sets one. The injury roll
                // runs only if the first part passes, because the || short-circuits.
                if (!(_requete.Parent.ActionPrecedente == null && (NombreIterations >= 15 || (_reponse = EstCeQueJePerdsLaBalle(_requete, _reponse, 0, 1)).ActionPrecedente == null)) || ((_reponse = EstCeQueJeMeBlesse(_requete, _reponse, VitesseDeDeplacement, 0,1)).ActionPrecedente != null))
                {
                    _requete.JoueurConcerne.AjouterPosition(_requete.JoueurConcerne.GetLastEtat());
                    // The ball is kept in the hand at the repeated position so ball and player
                    // stay in step on this tick.
                    _requete.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(_requete.JoueurConcerne.GetLastPosition(), _requete.Parent.Score.IsDroite), 0.7, 0x00, false,_requete.JoueurConcerne.Representation3D);
                }
                else
                {
                    // Hand preference and the dribble sound are set only on the first iteration of
                    // the element.
                    if (this.NombreIterations == 0)
                    {
                        // Only a Main_droite value of exactly 100 counts as right-handed.
                        this._isRightHanded = (_requete.JoueurConcerne.ObjetJoueur.Aptitudes.Main_droite == 100);
                        // Debut d'un dribble à notifier aux joueurs avec un jet d'audibilité
                        _requete.Parent.AjouterUnBruitage(_requete.Parent.BallonDuMatch.GetEnCours(), Bruitage.DRIBBLES[this.VitesseDeDeplacement]);
                    }

                    // vitesse en m/s
                    double _vitesseMs = Systemes_CONSTANTES.GetVitesseMs(this.VitesseDeDeplacement);
                    if (VitesseDeDeplacement == 0 && IsMonteeDeBalle) _vitesseMs += augmentation_marche_montee_balle;
                    Position _position_cible = Position_Utils.GetPositionDeplacement(_requete, PositionAAtteindre, _vitesseMs, false, PuisJeAllerDehors); 

                    Position _position_relachement = null;
                    // This test has no null check on ListeDesPointsASuivre, unlike the version
                    // without the ball.
                    if (_requete.JoueurConcerne.PathFinderObjet != null && _requete.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 1)
                        _position_relachement = Position_Utils.RetournerLeCentreDUneCase(_requete.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[_requete.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].X, _requete.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[_requete.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].Y);
                    else
                        _position_relachement = new Position(PositionAAtteindre);

                    _requete.JoueurConcerne.AjouterPosition(_position_cible, _position_relachement, this);
                    _requete.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(_position_cible, _requete.Parent.Score.IsDroite),
                        0.7, 0x00, false,_requete.JoueurConcerne.Representation3D);
                    FatiguerLeJoueur(_requete, Position.RetourneDistanceEntreDeuxPositions(_position_depart, _position_cible));
                    this.NombreIterations++;

                    // The element also ends when the clock forces a shot, even if the target is
                    // not reached.
                    if ((Position_Utils.IsPositionAcceptable(this.PositionAAtteindre, _position_cible, 0.2) && _requete.Parent.ActionPrecedente == null) || this.ChangerDObjectifSurLaProchaineAction(_requete, _reponse, 0,1))
                    {
                        _reponse.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(_requete);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return _reponse;
        }

        /// <summary>
        /// Appelle la methode FaisTonBoulot() en donnant une forme plus économique à l'énoncé du boulot (perte d'exactitude au profit économie de calculs).
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur _requete = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;

            RepFaitTonBoulotJoueur _reponse = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(_requete);

            try
            {
                // Duree avant le début de l'élement (en ms)
                double _duree_de_l_action_avant_en_ms = duree_action_avant * Systemes_CONSTANTES.INTERVAL_TICK;
                
                // Order matters: foul or interception first, then ball loss (capped at 15 ticks,
                // skipped after 15 iterations), and the injury roll only if both of those pass.
                if (!(_requete.Parent.ActionPrecedente == null && ((_reponse = EstCeQueJeSubisUneFauteDefensiveOuUneInterception(_requete, _reponse, this.VitesseDeDeplacement, this.PositionAAtteindre, _duree_de_l_action_avant_en_ms, duree_de_l_action_en_ticks)).ActionPrecedente == null) && (NombreIterations >= 15 || (_reponse = EstCeQueJePerdsLaBalle(_requete, _reponse, _duree_de_l_action_avant_en_ms, duree_de_l_action_en_ticks > 15 ? 15 : duree_de_l_action_en_ticks)).ActionPrecedente == null)) || ((_reponse = EstCeQueJeMeBlesse(_requete, _reponse, VitesseDeDeplacement, _duree_de_l_action_avant_en_ms,3)).ActionPrecedente != null))
                {
                    if (_reponse.ActionPrecedente != null)
                    {
                        if (duree_de_l_action_en_ticks > 1)
                            duree_de_l_action_en_ticks = _requete.Parent.Aleatoire.Next(1, duree_de_l_action_en_ticks + 1);
                    }

                    _requete.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(_requete.JoueurConcerne.GetLastPosition(), _requete.Parent.Score.IsDroite),
                        0.7, 0x00, false,_requete.JoueurConcerne.Representation3D);
                }
                else
                {
                    Position _position_depart = _requete.JoueurConcerne.GetLastPosition();

                    // Temps restant avant la fin de la période (en ms)
                    double _tempsRestantAvantFinPeriodeMs = Math.Min(_requete.Parent.Score.QuartTempsTime - _duree_de_l_action_avant_en_ms - 1400, _requete.Parent.Score.Horloge24 - _duree_de_l_action_avant_en_ms - 1400);
                    int _tempsRestantAvantFinPeriodeTick = Convert.ToInt32(_tempsRestantAvantFinPeriodeMs / Systemes_CONSTANTES.INTERVAL_TICK);
                    // on calcule pour savoir si il reste moins d'une seconde dans la periode, on fixe la durée de l'action à 1 seconde 
                    Position _position_cible = null;
                    // This compares the remaining ticks with the action duration in ticks.
                    if (_tempsRestantAvantFinPeriodeTick < duree_de_l_action_en_ticks && _requete.Parent.Score.IsTempsDefileActuellement)
                    {
                        // Clamping to 1 ms keeps the duration from going negative, though it may
                        // round to 0 ticks.
                        if (_tempsRestantAvantFinPeriodeMs <= 0) _tempsRestantAvantFinPeriodeMs = 1;
                        duree_de_l_action_en_ticks = Convert.ToInt32(_tempsRestantAvantFinPeriodeMs / Systemes_CONSTANTES.INTERVAL_TICK);
                        _tempsRestantAvantFinPeriodeTick = duree_de_l_action_en_ticks;
                        // pour eviter des depassemments on reduit la longueur de la periode restante, comme ceci le joueur ne vas pas depasser
                        List<double>[] _pointEstimes = this.PositionsEstimees(_requete.JoueurConcerne.GetLastPosition());
                        // Cut the estimated path at the tick where time runs out. If the path is
                        // shorter, the last point is used; if it is empty, the player stays put.
                        if (_pointEstimes[0].Count > _tempsRestantAvantFinPeriodeTick) _position_cible = new Position(_pointEstimes[0][_tempsRestantAvantFinPeriodeTick], _pointEstimes[1][_tempsRestantAvantFinPeriodeTick]);
                        else if (_pointEstimes[0].Count > 0) _position_cible = new Position(_pointEstimes[0][_pointEstimes[0].Count - 1], _pointEstimes[1][_pointEstimes[1].Count - 1]);
                        else _position_cible = _requete.JoueurConcerne.GetLastPosition();
                    }
                    else
                    {
                        _position_cible = PositionAAtteindre;
                    }
                    Position _position_relachement = new Position(PositionAAtteindre);
                    _requete.JoueurConcerne.AjouterPosition(_position_cible, _position_relachement, this);
                    // In fast mode the ball is placed at the player's target directly, without the
                    // hand offset used per tick.
                    _requete.Parent.BallonDuMatch.AjouterPosition(_position_cible, 0.7, 0x00, false,_requete.JoueurConcerne.Representation3D);

                    FatiguerLeJoueur(_requete, Position.RetourneDistanceEntreDeuxPositions(_position_depart, _position_cible));

                    // When a shot is forced, the duration is reduced so the move ends at least
                    // 1500 ms before the shot or period clock runs out.
                    if (ChangerDObjectifSurLaProchaineAction(_requete, _reponse, _duree_de_l_action_avant_en_ms, duree_de_l_action_en_ticks)) 
                    {
                        // on recalcule la duree en ticks, pour etre sur d'etre bien entre les deux : 
                        // dans les periodes
                        double _duree_de_l_action_en_ms = Systemes_CONSTANTES.INTERVAL_TICK * duree_de_l_action_en_ticks;
                        // Cas d'une prolongation
                        if (_requete.Parent.Score.Horloge24 - _duree_de_l_action_avant_en_ms - _duree_de_l_action_en_ms < 1500)
                            duree_de_l_action_en_ticks = Convert.ToInt32((_requete.Parent.Score.Horloge24 - _duree_de_l_action_avant_en_ms - 1500) / Systemes_CONSTANTES.INTERVAL_TICK);
                        // cas normal
                        else if (_requete.Parent.Score.QuartTempsTime - _duree_de_l_action_avant_en_ms - _duree_de_l_action_en_ms < 1500)
                            duree_de_l_action_en_ticks = Convert.ToInt32((_requete.Parent.Score.QuartTempsTime - _duree_de_l_action_avant_en_ms - 1500) / Systemes_CONSTANTES.INTERVAL_TICK);
                        // cas d'une interception
                        else if (duree_de_l_action_en_ticks > 1) duree_de_l_action_en_ticks = _requete.Parent.Aleatoire.Next(0, duree_de_l_action_en_ticks);
                        // securité sur le retour de la duree de l'action
                        if (!(duree_de_l_action_en_ticks > 0)) duree_de_l_action_en_ticks = 1;
                    }
                    _reponse.IsAtteint = true;
                    AppliquerLesEvenementsDeFinDeBoulot(_requete);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return _reponse;
        }

        /// <summary>
        /// Retourne le libellé de l'id.
        /// </summary>
        /// <returns>le libellé de l'id.</returns>
        public override string ToString()
        {
            return Localisation.GetStringFromResources("NEWSYS_11");
        }

        /// <summary>
        /// Permet de renvoyer les positions (x, y) estimée de l'élement, jusqu'a la validation de la condition SortieBoulot()
        /// </summary>
        /// <param name="_positionInitiale">Position de départ</param>
        /// <returns>les positions (x, y) estimées, par le système de l'action</returns>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] _positions = new List<double>[2];

            _positions[0] = new List<double>();
            _positions[1] = new List<double>();

            try
            {
                int _duree_element_en_ticks = this.DureeElementEnTicks(_positionInitiale);

                // coordonnées de pA
                double _cibleX = (double)this.PositionAAtteindre.X;
                double _cibleY = (double)this.PositionAAtteindre.Y;

                // coordonnées du point de parton
                double _partonX = (double)_positionInitiale.X;
                double _partonY = (double)_positionInitiale.Y;

                // vitesse en m/s
                double _vitesseMs = Systemes_CONSTANTES.GetNormeDeplacement(this.VitesseDeDeplacement);

                // On determine le coeffecient directeur de la droite partonPA
                double _coefDElimination = _cibleY - _partonY;
                double _coefDEnX = _cibleX - _partonX;

                double _coefDirecteur = 0.0;

                // On elimine les NaN s'il y a lieu
                if (_coefDEnX == 0 || _coefDElimination == 0)
                {
                    _coefDirecteur = 0;
                }
                else
                {
                    _coefDirecteur = _coefDElimination / _coefDEnX;
                }

                // On apparente l'élimination à y on peut alors déterminer b
                double _b = _partonY - _coefDirecteur * _partonX;

                // On initialise les variables nécessaires à la création des positions
                double _x = 0;
                double _y = 0;
                double _tmpX = 0;
                double _tmpY = 0;

                // On détermine x par une équation de l'Hyperbole
                double _hyperboleEquation = 1 + (_coefDirecteur * _coefDirecteur);
                _hyperboleEquation = Math.Sqrt(_hyperboleEquation);
                _hyperboleEquation = _vitesseMs / _hyperboleEquation;

                // On itère autant de fois qu'il y aura de points en se basant
                // sur une distance mesurée par les durée passée en paramètre divisée
                // par la norme du deplacement
                // les paramètres de position initiale sont inclus.
                for (int i = 1; i <= _duree_element_en_ticks; i++)
                {
                    // On calcule les positions
                    if (i == 1)
                    {
                        _tmpX = _partonX;
                        _tmpY = _partonY;
                    }
                    else
                    {
                        _tmpX = _x;
                        _tmpY = _y;
                    }

                    if (_cibleX < _partonX)
                    {
                        _x = _tmpX - _hyperboleEquation;
                        _y = (_coefDirecteur * _x) + _b;
                    }
                    else if (_coefDEnX == 0)
                    {
                        _x = _tmpX;
                        if (_cibleY > _partonY)
                        {
                            _y = _tmpY + _hyperboleEquation;
                        }
                        else
                        {
                            _y = _tmpY - _hyperboleEquation;
                        }
                    }
                    else
                    {
                        _x = _tmpX + _hyperboleEquation;
                        _y = (_coefDirecteur * _x) + _b;
                    }

                    _positions[0].Add(_x);
                    _positions[1].Add(_y);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return _positions;
        }

        /// <summary>
        /// Permet de savoir combien de ticks durera cet element.
        /// </summary>
        /// <param name="_positionInitiale">Position de départ du système</param>
        /// <returns>le nombre de tick restant</returns>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // vitesse en m/s
            double _vitesseMs = Systemes_CONSTANTES.GetVitesseMs(this.VitesseDeDeplacement);
            if (VitesseDeDeplacement == 0 && IsMonteeDeBalle) _vitesseMs += augmentation_marche_montee_balle;
            // Unlike the version without the ball, this uses the speed in m/s including the
            // ball-up bonus, then converts it to a per-tick norm.
            double _distanceParcourirParUnTick = Systemes_CONSTANTES.GetNormeDeplacement(_vitesseMs);

            // coordonnées de pA
            double _cibleX = (double)this.PositionAAtteindre.X;
            double _cibleY = (double)this.PositionAAtteindre.Y;

            // coordonnées du point de parton
            double _partonX = (double)_positionInitiale.X;
            double _partonY = (double)_positionInitiale.Y;

            // calcul de la distance entre le parton et p à atteindre
            double _difDeX = (double)(_cibleX - _partonX) * (_cibleX - _partonX);
            double _difDeY = (double)(_cibleY - _partonY) * (_cibleY - _partonY);
            double _distanceParcourir = Math.Sqrt(_difDeX + _difDeY);

            // calcul de la durée
            double _dureeDeplacementEnSecondes = (double)_distanceParcourir / _distanceParcourirParUnTick;

            // Rounded up, for example 7.1 ticks gives 8.
            return Convert.ToInt32(Math.Ceiling(_dureeDeplacementEnSecondes));
        }

        /// <summary>
        /// Permet de cloner une instance d'une fondamental de base
        /// </summary>
        /// <returns>la fonda basic clonée</returns>
        public override FondamentalBasket Clone()
        {
            // Shallow copy: the clone shares PositionAAtteindre and copies the current
            // _isRightHanded value.
            return (this.MemberwiseClone() as DeplacementOffensifAvecBallon);
        }

        /// <summary>
        /// Permet de commenter une action combinée
        /// </summary>
        /// <param name="req">les paramètres de la demande de commentaire</param>
        /// <returns>un message de commentaire</returns>
        public override string GetCommentaire(ReqCommentaire req)
        {
            // Picks one of 20 comment keys, COMMENT_1 to COMMENT_20 (Next's upper bound is
            // exclusive), and puts the player's name in place of "#".
            return Localisation.GetStringFromResources("COMMENT_" + req.Parent.Aleatoire.Next(1, 21)).Replace("#", req.JoueurConcerne.ObjetJoueur.EtatCivil.Joueur_nom);
        }

        /// <summary>
        /// Indique la verification de la proximité de la limite de temps
        /// Si verifié, ajout d'un élément: TIR
        /// </summary>
        /// <param name="req">requete utilisée</param>
        /// <param name="rep">réponse du boulot</param>
        /// <param name="duree_action_avant_en_ms">durée de l'action précédente en ms</param>
        /// <param name="duree_element_actuel_en_ticks">durée de l'element actuel en ticks</param>
        /// <returns>true si changement d'obj</returns>
        public override Boolean ChangerDObjectifSurLaProchaineAction(ReqFaitTonBoulotJoueur req, RepFaitTonBoulot rep, Double duree_action_avant_en_ms, Int32 duree_element_actuel_en_ticks)
        {
            Boolean _changement = false;
            try
            {
                Double _duree_element_actuel_en_ms = Systemes_CONSTANTES.INTERVAL_TICK * duree_element_actuel_en_ticks;


                // A shot is forced only while the clock runs, and only when the element would end
                // within 1500 ms of the period or shot-clock expiry while more than 400 ms still
                // remain before it starts.
                if (req.Parent.Score.IsTempsDefileActuellement
                    && ((req.Parent.Score.QuartTempsTime - duree_action_avant_en_ms - _duree_element_actuel_en_ms < 1500 && req.Parent.Score.QuartTempsTime - duree_action_avant_en_ms > 400)
                        || req.Parent.Score.Horloge24 - duree_action_avant_en_ms - _duree_element_actuel_en_ms < 1500 && req.Parent.Score.Horloge24 - duree_action_avant_en_ms > 400))
                {
                    // On supprime le prochain boulot
                    req.Parent.SupprimerTousLesObjectifsSuivants(req, false, true);

                    // On crée l'élement du tir avec la balle possédée par soi même
                    Tir _elem = new Tir() { UnCommentaireEstIlPossible = true };

                    // On crée l'objectif du tir
                    ObjectifARealiser _obj = new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = _elem,
                        EstAtteint = false
                    };

                    // l'objectif du tir est attribué au joueur
                    req.JoueurConcerne.AjouterObjectifARealiser(_obj);

                    _changement = true;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return _changement;
        }

        /// <summary>
        /// Permet de donner le nom de l'animation associée à l'action réalisée par l'humain
        /// </summary>
        /// <param name="humain">le joueur concerné</param>
        /// <param name="matchParent">le match en cours</param>
        /// <param name="match_en_cours">le tick du match en cours</param>
        /// <returns>Le nom de l'animation</returns>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            AnimationDetails _animationAPasser = null;
            float _speed = 0;
            Position _positionQueJeRegarde = new Position();

            try
            {
                EtatHumain _etat = humain.GetEtatFromTicks(match_en_cours);

                _positionQueJeRegarde = new Position(_etat.PositionQueJeRegarde);

                double _vitesse = Systemes_CONSTANTES.GetVitesseMs(this.VitesseDeDeplacement);

                // On dribble en arrière si on se déplace lentement et que l'on est à l'intérieur
                if (_vitesse <= Systemes_CONSTANTES.GetVitesseMs(0) + 1 && matchParent.EstCeQueLeJoueurEstALInterieur(humain.GetPositionFromTicks(match_en_cours), matchParent.Score.IsDroite))
                {
                    // On definit notre position à fixer
                    Boolean _isDroite = matchParent.Score.IsDroite;
                    Position _cible = matchParent.GetPositionCible(_isDroite);
                    Position _tmp = humain.GetPositionFromTicks(match_en_cours);

                    // Fonction Affine en (Y)
                    double _directeur = 0;
                    // gestion des divisions par 0
                    if (_cible.Y != _tmp.Y) _directeur = (double)(_cible.Y - _tmp.Y) / (double)(_cible.X - _tmp.X);
                    double _b = _tmp.Y - _directeur * _tmp.X;
                    if (_isDroite) _positionQueJeRegarde = new Position(_tmp.X - 10.0, ((_tmp.X - 10.0) * _directeur) + _b);
                    else _positionQueJeRegarde = new Position(_tmp.X + 10.0, ((_tmp.X + 10.0) * _directeur) + _b);

                    // Arrivée sur le coté dans cette ligne, on choisit l'animation, plan frontal ou drible cote droit
                    if ((_isDroite && PositionAAtteindre.Y > _cible.Y) || (!_isDroite && PositionAAtteindre.Y < _cible.Y))
                    {
                        _animationAPasser = Representations_CONSTANTES.DribbleArrierePivotMainGauche;
                    }
                    else
                    {
                        _animationAPasser = Representations_CONSTANTES.DribbleArrierePivotMainDroite;
                    }
                    _speed = 1.0f;
                }
                else
                {
                    // On arrete le Pivot en arriere
                    if (_vitesse == Systemes_CONSTANTES.GetVitesseMs(0) && !IsMonteeDeBalle)
                    {
                        _animationAPasser = this._isRightHanded ? Representations_CONSTANTES.MarcheAvecBallon_R : Representations_CONSTANTES.MarcheAvecBallon_L;
                        _speed = ((float)_vitesse / 1.5f);
                    }
                    else if (_vitesse == Systemes_CONSTANTES.GetVitesseMs(0) && IsMonteeDeBalle)
                    {
                        _animationAPasser = this._isRightHanded ? Representations_CONSTANTES.CourseLenteAvecBallon_R : Representations_CONSTANTES.CourseLenteAvecBallon_L;
                        // The bring-up bonus is added before scaling, so the animation plays
                        // faster to match the movement.
                        _speed = ((float)(_vitesse + augmentation_marche_montee_balle) / 2.0f);
                    }
                    else if (_vitesse == Systemes_CONSTANTES.GetVitesseMs(1))
                    {
                        _animationAPasser = this._isRightHanded ? Representations_CONSTANTES.CourseLenteAvecBallon_R : Representations_CONSTANTES.CourseLenteAvecBallon_L;
                        _speed = ((float)_vitesse / 2.0f);
                    }
                    else if (_vitesse == Systemes_CONSTANTES.GetVitesseMs(2))
                    {
                        _animationAPasser = this._isRightHanded ? Representations_CONSTANTES.CourseNormaleAvecBallon_R : Representations_CONSTANTES.CourseNormaleAvecBallon_L;
                        _speed = ((float)_vitesse / 3.20f);
                    }
                    else if (_vitesse == Systemes_CONSTANTES.GetVitesseMs(3))
                    {
                        _animationAPasser = this._isRightHanded ? Representations_CONSTANTES.CourseNormaleAvecBallon_R : Representations_CONSTANTES.CourseNormaleAvecBallon_L;
                        _speed = ((float)_vitesse / 4.8f);
                    }
                    else if (_vitesse == Systemes_CONSTANTES.GetVitesseMs(4))
                    {
                        _animationAPasser = this._isRightHanded ? Representations_CONSTANTES.CourseRapideAvecBallon_R : Representations_CONSTANTES.CourseRapideAvecBallon_L;
                        _speed = ((float)_vitesse / 6.1f);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return new AnimationToDisplay(_animationAPasser, _speed, _positionQueJeRegarde);
        }
        #endregion
    }
}
