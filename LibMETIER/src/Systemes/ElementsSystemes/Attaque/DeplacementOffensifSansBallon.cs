using System;
using System.Collections.Generic;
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
    /// Movement without the ball: per tick the player steps toward PositionAAtteindre, with fatigue
    /// and an injury check, and the element counts as done once within 0.2 of the target.
    /// </summary>
    [XmlRoot("DeplacementOffensifSansBallon", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class DeplacementOffensifSansBallon : FondamentalOffensif
    {
        #region Attributs & Accesseurs
        /// <summary>
        /// Permet d'indiquer si cet élément de système à de deplacement dans l'action.
        /// </summary>
        public override bool EstCeQuIlYaUnDeplacementDansLAction { get { return true; } }

        /// <summary>
        /// Permet d'indiquer si l'élément doit lancer une erreur en cas de déplacement sans ballon dans l'action.
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get { return false; }
        }

        /// <summary>
        /// Indique la valeur Integer de cette entité.
        /// </summary>
        public override int ValeurInteger { get { return 11; } }

        /// <summary>
        /// Vitesse du déplacement sans la balle
        /// </summary>
        [XmlElement("vd4537")]
        public byte VitesseDeDeplacement { get; set; }

        /// <summary>
        /// Position à atteindre en partie Simulée
        /// </summary>
        [XmlElement("paa453")]
        public Position PositionAAtteindre { get; set; }

        /// <summary>
        /// Variable Permettant de savoir si on peut aller en dehors des limites du terrain
        /// </summary>
        [XmlElement("deh4567")]
        public bool PuisJeAllerDehors { get; set; }
        #endregion

        #region Constructeur
        /// <summary>
        /// Crée un élement de système déplacementOffensifSansBallon
        /// </summary>
        public DeplacementOffensifSansBallon()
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

                // An action already set on the parent skips the injury roll entirely; otherwise
                // the roll may itself set ActionPrecedente on the reply, which also cancels the
                // move. In both cases the last state is repeated so the player still gets a
                // position for this tick.
                if (!(_requete.Parent.ActionPrecedente != null || ((_reponse = EstCeQueJeMeBlesse(_requete, _reponse, VitesseDeDeplacement, 0, 1)).ActionPrecedente != null)))
                {

                    // The tick's target comes from the path step toward PositionAAtteindre at this
                    // speed, not the final spot, so one call rarely reaches the goal.
                    Position _position_cible = Position_Utils.GetPositionDeplacement(_requete, PositionAAtteindre, VitesseDeDeplacement, false, PuisJeAllerDehors);

                    Position _position_relachement = null;
                    // Release point is the centre of the next-to-last path cell when the path has
                    // at least two points; with a shorter or absent path the target itself is
                    // used.
                    if (_requete.JoueurConcerne.PathFinderObjet != null && _requete.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre != null && _requete.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 1)
                        _position_relachement = Position_Utils.RetournerLeCentreDUneCase(_requete.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[_requete.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].X, _requete.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[_requete.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].Y);
                    else
                        _position_relachement = new Position(PositionAAtteindre);

                    _requete.JoueurConcerne.AjouterPosition(_position_cible, _position_relachement, this);
                    // Fatigue is charged only for the distance actually moved this tick.
                    FatiguerLeJoueur(_requete, Position.RetourneDistanceEntreDeuxPositions(_position_depart, _position_cible));
                    this.NombreIterations++;

                    // The 0.2 tolerance ends the element close to the target, and the parent check
                    // keeps an action raised during this tick from also ending it as reached.
                    if (Position_Utils.IsPositionAcceptable(this.PositionAAtteindre, _position_cible, 0.2) && _requete.Parent.ActionPrecedente == null)
                    {
                        _reponse.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(_requete);
                    }
                }
                else
                    _requete.JoueurConcerne.AjouterPosition(_requete.JoueurConcerne.GetLastEtat());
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
                // Fast mode: the injury roll is offset by the time already spent before this
                // element, and uses 3 where the tick mode uses 1.
                if (_requete.Parent.ActionPrecedente != null || ((_reponse = EstCeQueJeMeBlesse(_requete, _reponse, VitesseDeDeplacement, Convert.ToInt32(duree_action_avant * Systemes_CONSTANTES.INTERVAL_TICK),3)).ActionPrecedente != null))
                {
                    if (_reponse.ActionPrecedente != null)
                    {
                        // When an injury interrupts, the element's duration is cut to a random
                        // value from 1 to the full duration inclusive; a duration of 1 is left as
                        // is.
                        if (duree_de_l_action_en_ticks > 1)
                            duree_de_l_action_en_ticks = _requete.Parent.Aleatoire.Next(1, duree_de_l_action_en_ticks + 1);
                    }
                }
                else
                {
                    Position _position_depart = _requete.JoueurConcerne.GetLastPosition();
                    Position _position_cible = PositionAAtteindre;
                    // The player jumps straight to the target, with the target as release point,
                    // trading path accuracy for fewer calculations.
                    _requete.JoueurConcerne.AjouterPosition(_position_cible, _position_cible, this);

                    FatiguerLeJoueur(_requete, Position.RetourneDistanceEntreDeuxPositions(_position_depart, PositionAAtteindre));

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
            // Index 0 holds X values and index 1 holds Y values, one entry per estimated tick;
            // both stay empty if an exception occurs.
            List<double>[] _positions = new List<double>[2];

            _positions[0] = new List<double>();
            _positions[1] = new List<double>();

            try
            {
                // One point is produced per tick, so the list length matches DureeElementEnTicks.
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

                    // The step direction follows the sign of the X gap; a zero gap falls through
                    // to the vertical branch.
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
            double _vitesseMs = Systemes_CONSTANTES.GetNormeDeplacement(this.VitesseDeDeplacement);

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
            double _dureeDeplacementEnSecondes = (double)_distanceParcourir / _vitesseMs;

            // Rounded up so a partial last tick still counts, for example 4.2 ticks gives 5.
            return Convert.ToInt32(Math.Ceiling(_dureeDeplacementEnSecondes));
        }

        /// <summary>
        /// Permet de cloner une instance d'une fondamental de base
        /// </summary>
        /// <returns>la fonda basic clonée</returns>
        public override FondamentalBasket Clone()
        {
            // Shallow copy: PositionAAtteindre is shared with the clone.
            return (this.MemberwiseClone() as DeplacementOffensifSansBallon);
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

                // Speed levels 0 to 4 each map to an animation whose playback rate is the speed
                // divided by a per-level reference; an unmatched speed leaves no animation and a
                // speed of 0.
                if (_vitesse == Systemes_CONSTANTES.GetVitesseMs(0))
                {
                    _animationAPasser = Representations_CONSTANTES.MarcheSansBallon;
                    _speed = ((float)_vitesse / 1.5f);
                }
                else if (_vitesse == Systemes_CONSTANTES.GetVitesseMs(1))
                {
                    _animationAPasser = Representations_CONSTANTES.CourseLenteSansBallon;
                    _speed = ((float)_vitesse / 2.0f);
                }
                else if (_vitesse == Systemes_CONSTANTES.GetVitesseMs(2))
                {
                    _animationAPasser = Representations_CONSTANTES.CourseNormaleSansBallon;
                    _speed = ((float)_vitesse / 3.20f);
                }
                else if (_vitesse == Systemes_CONSTANTES.GetVitesseMs(3))
                {
                    _animationAPasser = Representations_CONSTANTES.CourseNormaleSansBallon;
                    _speed = ((float)_vitesse / 4.8f);
                }
                else if (_vitesse == Systemes_CONSTANTES.GetVitesseMs(4))
                {
                    _animationAPasser = Representations_CONSTANTES.CourseRapideSansBallon;
                    _speed = ((float)_vitesse / 6.1f);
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
