using LibCONSTANTES.Systemes;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;

namespace LibMETIER.Matchs.Algorithmes.Parcours
{
    /// <summary>
    /// class itineraire.
    /// </summary>
    public class Itineraire
    {
        private const string nomClasse = "Itineraire";
        /// <summary>
        /// This class shows no use of this value.
        /// </summary>
        public const double LimiteEntreDeuxHumains = 0.5;
        /// <summary>
        /// Caps how many candidate paths may exist before screens stop being walked around, which
        /// bounds the recursion between ContinuerLeChemin and ContournerUnObstacle.
        /// </summary>
        public const int LimiteDeChemin = 50;

        private List<Chemin> _cheminsPossibles;
        /// <summary>
        /// instancie la liste des chemins possibles
        /// </summary>
        public List<Chemin> CheminsPossibles
        {
            get { return _cheminsPossibles; }
            set { _cheminsPossibles = value; }
        }

        private Chemin _cheminASuivre;
        /// <summary>
        /// instancie le chemin à suivre
        /// </summary>
        public Chemin CheminASuivre
        {
            get { return _cheminASuivre; }
            set { _cheminASuivre = value; }
        }

        private int _vitesse;
        private bool _puisJeAllerDehors = false;
        public bool PuisJeAllerDehors
        {
            get { return _puisJeAllerDehors; }
            set { _puisJeAllerDehors = value; }
        }

        private bool _suisJeUnDefenseur = false;
        public bool SuisJeUnDefenseur
        {
            get { return _suisJeUnDefenseur; }
            set { _suisJeUnDefenseur = value; }
        }

        /// <summary>
        /// instancie la vitesse d'un humain
        /// </summary>
        public int Vitesse
        {
            get { return _vitesse; }
            set { _vitesse = value; }
        }

        private HumainMatch _humainQuiSeDeplace;
        /// <summary>
        /// instancie l'humain qui se déplace
        /// </summary>
        public HumainMatch HumainQuiSeDeplace
        {
            get { return _humainQuiSeDeplace; }
            set { _humainQuiSeDeplace = value; }
        }

        private Position _positionFinale;
        /// <summary>
        /// instancie la position à rechercher
        /// </summary>
        public Position PositionFinale
        {
            get { return _positionFinale; }
            set { _positionFinale = value; }
        }

        private Position _prochainePosition;
        /// <summary>
        /// instancie la prochaine position sur l'itinéraire que va suivre l'humain
        /// </summary>
        public Position ProchainePosition
        {
            get { return _prochainePosition; }
            set { _prochainePosition = value; }
        }

        private Reqs.ReqFaitTonBoulot _requeteBoulot;
        /// <summary>
        /// instancie la requête boulot donnée par l'humain qui permet de trouver la meilleur position
        /// </summary>
        public Reqs.ReqFaitTonBoulot RequeteBoulot
        {
            get { return _requeteBoulot; }
            set { _requeteBoulot = value; }
        }

        /// <summary>
        /// constructeur de l'itinéraire, le constructeur prend la vitesse de l'humain, la requête boulot que celui-ci détient, la position finale (position à atteindre).
        /// </summary>
        /// <param name="vitesse">prend la vitesse de l'humain concerné</param>
        /// <param name="req">prend la requête boulot que l'humain concerné détient</param>
        /// <param name="positionFinale">prend la position finale (position à atteindre)</param>
        /// <param name="aller_dehors">bool permettant d'indiquer que cet humain a le droit de sortir de terrain mais pas trop non plus</param>
        /// <param name="defenseur">bool permettant d'indiquer que cet humain est un défenseur</param>
        public Itineraire(int vitesse, Reqs.ReqFaitTonBoulot req, Position positionFinale, bool aller_dehors = false, bool defenseur = false)
        {
            _requeteBoulot = req;
            _positionFinale = positionFinale;
            _vitesse = vitesse;
            _humainQuiSeDeplace = req.retournerPersonneConcernee();
            _puisJeAllerDehors = aller_dehors;
            _suisJeUnDefenseur = defenseur;
            _cheminsPossibles = new List<Chemin>();
        }

        /// <summary>
        /// Décrit les étapes pour savoir quel chemin emprunter (le mettre dans dans l'attribut _cheminASuivre)
        /// </summary>
        public void CreerCheminASuivre()
        {
            // The base path holds only the current position; every candidate path found later is
            // added to _cheminsPossibles.
            try
            {
                Chemin cheminBase = new Chemin();
                cheminBase.AjouterPosition(_humainQuiSeDeplace.GetLastPosition());
                _cheminsPossibles.Add(cheminBase);

                ContinuerLeChemin(cheminBase);
                // When the first straight step is free, ProchainePosition is already set and no
                // best path needs to be picked.
                if (_prochainePosition == null)
                {
                    TrouverLeMeilleurChemin();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCheminASuivre"));
            }
        }

        /// <summary>
        /// Trouve le meilleur chemin pour se rendre à proximité de la position finale (varaible de class _positionFinale) en fonction de la variable _cheminsPossibles
        /// </summary>
        public void TrouverLeMeilleurChemin()
        {
            // Picks, among the paths that reach the target, the one with the smallest Duree. If
            // none reaches it and none is under 200, the result is a one-position path that keeps
            // the player where he is.
            try
            {
                //  au début, on imagine un chemin minimum d'une durée arbitraire de 200.
                Chemin cheminMin = new Chemin();
                cheminMin.AjouterPosition(_humainQuiSeDeplace.GetLastPosition());
                // Duree is set by hand here, so a candidate has to be shorter than 200 ticks to be
                // chosen.
                cheminMin.Duree = 200;

                // on parcourt le nombre de chemins pour trouver le plus court en temps ET celui qui va au bout.
                for (int nbChemin = 0; nbChemin < _cheminsPossibles.Count; nbChemin++)
                {
                    if (_cheminsPossibles[nbChemin].VaAuBout && _cheminsPossibles[nbChemin].Duree < cheminMin.Duree)
                    {
                        cheminMin = _cheminsPossibles[nbChemin];
                    }
                }

                // on termine avec le chemin retourné. 
                _cheminASuivre = cheminMin;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLeMeilleurChemin"));
            }
        }

        /// <summary>
        /// Continue le chemin entamé en lui passant un chemin préalablement créé et qui a besoin d'aller plus loin.
        /// </summary>
        /// <param name="cheminAParcourir">cheminAParcourir, prend un chemin préalablement créé et qui a besoin d'aller plus loin.</param>
        public void ContinuerLeChemin(Chemin cheminAParcourir)
        {
            // Only one kind of blocker is walked around: an attacker who is setting a screen. Any
            // other blocker, or a free path, leads to a straight advance.
            try
            {
                HumainMatch humainAEviter = null;
                humainAEviter = DistanceDirecteEstEllePossible(cheminAParcourir);

                // si un attaquant qui fait un écran bloque la route, on le contourne par les deux côtés
                if (humainAEviter != null && ProchainePosition == null && IsJoueurAttaquant(humainAEviter) && IsHumainDoingScreen(humainAEviter))
                {
                    // When the limit is reached this branch adds nothing, and that path is
                    // dropped.
                    if (_cheminsPossibles.Count < LimiteDeChemin)
                    {
                        // Both sides are tried so that TrouverLeMeilleurChemin can pick the
                        // shorter way round.
                        ContournerUnObstacle(humainAEviter, cheminAParcourir, true);
                        ContournerUnObstacle(humainAEviter, cheminAParcourir, false);
                    }
                }
                else if (ProchainePosition == null)
                {
                    AvancerJusquaLaPosition(_positionFinale, ref cheminAParcourir, _vitesse);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ContinuerLeChemin"));
            }
        }


        /// <summary>
        /// Avancer jusqu'à la position recherchée, le chemin est modifié.
        /// </summary>
        /// <param name="objectif">position à atteindre</param>
        /// <param name="cheminAAvancer">chemin à allonger</param>
        /// <param name="vitesse">vitesse du concerné</param>
        public void AvancerJusquaLaPosition(Position objectif, ref Chemin cheminAAvancer, int vitesse)
        {
            // Appends to the path one position per tick along the straight line to the target. It
            // stops early when a step would leave the court and going outside is not allowed.
            try
            {
                // la position actuelle est la dernière position du chemin. C'est important car si le chemin passe par un contournement, on veut que cette fonction
                // la prenne en compte.
                Position positionActuelle = new Position(cheminAAvancer.retournerLaDernierePosition());

                // la position à atteindre 
                Position target = objectif;

                // Calcul de la distance que le joueur parcourt à chaque tick selon sa vitesse
                double normeActuelle = Systemes_CONSTANTES.GetNormeDeplacement((byte)vitesse);

                // Calcul du ∆x et ∆y reliant le point actuel et celui à atteindre (target)
                double deltaY = target.Y - positionActuelle.Y;
                // The distance is divided by the step length and rounded up. Example: a distance
                // of 5 with a step of 2 gives 3 steps, and the last step overshoots by 1.
                double deltaX = target.X - positionActuelle.X;

                // On calcule la distance entre la position actuelle et l'objectif
                double normesPow2 = ((target.X - positionActuelle.X) * (target.X - positionActuelle.X));
                double normePow2Y = ((target.Y - positionActuelle.Y) * (target.Y - positionActuelle.Y));
                double resultNormes = System.Math.Sqrt(normesPow2 + normePow2Y);

                // On détermine le nombre d'itération afn de connaitre le nombre de position à calculer.
                double diviseur = (resultNormes / normeActuelle);
                int nbIterations = Convert.ToInt32(Math.Ceiling(diviseur));

                // On calcule le coefficient de la fonction linéaire.
                double coef_a = 0;
                // With deltaX or deltaY at zero the slope is 0. The vertical case uses the deltaX
                // == 0 branch below and never uses the slope.
                if (deltaX == 0 || deltaY == 0)
                {
                    // déplacement horizontal ou vertical : pas de pente
                    coef_a = 0;
                }
                else
                {
                    coef_a = deltaY / deltaX;
                }

                // Et pour calculer notre ordonnée à l'origine (coef_b) 
                double coef_b = positionActuelle.Y - (coef_a * positionActuelle.X);

                // Calcul de la deuxième coordonée
                double newPosX = 0;
                double newPosY = 0;
                double x = 0;
                double y = 0;

                // pour tabler sur une droite, on utilise l'équation y = ax + b.
                // le pas en x correspond à la norme projetée sur l'axe des x.
                double power2 = (1 + (coef_a * coef_a));
                double power2Racine = System.Math.Sqrt(power2);
                // The x step that keeps each step's full length on the line. Example: slope 1 with
                // a step of 1.4 gives about 0.99 in x.
                double squareÀ = normeActuelle / power2Racine;

                // les variables x et y sont là afin de faire calculer la position apres chaque tir
                // et non pas avec la position initiale. 
                // Exemple : 
                // - itération 1 --> position calculée = A
                // - itération 2 --> position par rapport à A
                // - ect.
                for (int i = 1; i <= nbIterations; i++)
                {
                    // si on est dans la première itération... 
                    // alors le x et le y sont la position actuelle du joueur
                    if (i == 1)
                    {
                        x = positionActuelle.X;
                        y = positionActuelle.Y;
                    }
                    else
                    {// sinon, ça veut dire qu'on a déjà fait des itérations avant. 
                        x = newPosX;
                        y = newPosY;
                    }

                    // détermine le sens du mouvement. ALLER OU RETOUR
                    if (target.X < positionActuelle.X)
                    {
                        newPosX = x - squareÀ;
                        newPosY = coef_a * newPosX + coef_b;

                    }
                    else if (deltaX == 0)
                    {
                        newPosX = x;
                        if (target.Y > positionActuelle.Y)
                        {
                            newPosY = y + normeActuelle;
                        }
                        else
                        {
                            newPosY = y - normeActuelle;
                        }
                    }
                    else
                    {
                        newPosX = x + squareÀ;
                        newPosY = coef_a * newPosX + coef_b;
                    }

                    // on crée la nouvelle position
                    Position newPos = new Position(newPosX, newPosY);

                    if (Position_Utils.IsPositionSurLeTerrain(newPos) || PuisJeAllerDehors)
                        cheminAAvancer.AjouterPosition(newPos);
                    else
                    {
                        // Forces the loop to end: no further position is added once the court edge
                        // is reached.
                        i = nbIterations;
                    }
                }
                // Compares the end of the path with _positionFinale, not with objectif. An advance
                // towards a bypass point therefore never marks the path as reaching the target on
                // its own.
                if (Position_Utils.IsPositionAcceptable(_positionFinale, cheminAAvancer.retournerPositionActuelle(), 0.3))
                    cheminAAvancer.VaAuBout = true;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AvancerJusquaLaPosition"));
            }
        }

        /// <summary>
        /// Voir si l'humain en question peux aller directement à la destination
        /// </summary>
        /// <param name="cheminActuel">paramètre cheminActuel correspond à l'endroit où se situe l'humain</param>
        /// <returns>human qui bloque la route</returns>
        public HumainMatch DistanceDirecteEstEllePossible(Chemin cheminActuel)
        {
            // Walks the straight line to the target one step at a time. It returns the first
            // person whose spot a step would hit, or null.
            HumainMatch humBloqueLaRoute = null;

            try
            {
                double coef_a = 0;

                // la position actuelle est la dernière position du chemin. C'est important car si le chemin passe par un contournement, on veut que cette fonction
                // la prenne en compte.
                Position positionActuelle = new Position(cheminActuel.retournerPositionActuelle());

                // faire attention quand même, on ne peux pas diviser par 0. C'est l'absurde.
                if (_positionFinale.X != positionActuelle.X)
                    coef_a = (_positionFinale.Y - positionActuelle.Y) / (_positionFinale.X - positionActuelle.X);

                // The line goes through the target; with equal X values the slope stays 0 and the
                // vertical branch below is used.
                double coef_b = _positionFinale.Y - (coef_a * _positionFinale.X);

                // Calcul de la distance que le joueur parcourt à chaque tick selon sa vitesse
                double normeActuelle = Systemes_CONSTANTES.GetNormeDeplacement((byte)_vitesse);
                // Near the target the step is shortened to the remaining distance, so the first
                // step never goes past it.
                if (Position.RetourneDistanceEntreDeuxPositions(positionActuelle, _positionFinale) < normeActuelle)
                    normeActuelle = Position.RetourneDistanceEntreDeuxPositions(positionActuelle, _positionFinale);

                double power2 = (1 + (coef_a * coef_a));
                double power2Racine = System.Math.Sqrt(power2);
                double coefX = normeActuelle / power2Racine;

                // Calcul de la deuxième coordonée
                double newPosX = 0;
                double newPosY = 0;
                double x = 0;
                double y = 0;

                double distanceXEntreLesDeuxPositions = (_positionFinale.X - positionActuelle.X) * (_positionFinale.X - positionActuelle.X);
                double distanceYEntreLesDeuxPositions = (_positionFinale.Y - positionActuelle.Y) * (_positionFinale.Y - positionActuelle.Y);
                double distanceEntreLesDeuxPositions = Math.Sqrt(distanceXEntreLesDeuxPositions + distanceYEntreLesDeuxPositions);

                // calcul du nombre de deplacements du joueur vers le point d'arrivée
                double itérations = distanceEntreLesDeuxPositions / normeActuelle;

                // on transforme le resultat du calcul en int pour qu'il soit utilisable derrière
                int nbIterations = Convert.ToInt32(Math.Ceiling(itérations));
                // The loop also stops once ProchainePosition is set, so it may end before testing
                // the whole line.
                int i = 1;

                // les variables x et y sont là afin de faire calculer la position apres chaque tir
                // et non pas avec la position initiale. 
                // Exemple : 
                // - itération 1 --> position calculée = A
                // - itération 2 --> position par rapport à A
                // - ect.
                while (humBloqueLaRoute == null && i <= nbIterations && ProchainePosition == null)
                {
                    if (i == 1)
                    {
                        x = positionActuelle.X;
                        y = positionActuelle.Y;
                    }
                    else
                    {// sinon, ça veut dire qu'on a déjà fait des itérations avant. 
                        x = newPosX;
                        y = newPosY;
                    }

                    // détermine le sens du mouvement. ALLER OU RETOUR
                    if (_positionFinale.X < positionActuelle.X)
                    {
                        newPosX = x - coefX;
                        newPosY = coef_a * newPosX + coef_b;
                    }
                    else if (_positionFinale.X == positionActuelle.X)
                    {
                        newPosX = x;
                        if (_positionFinale.Y > positionActuelle.Y)
                        {
                            newPosY = y + coefX;
                        }
                        else
                        {
                            newPosY = y - coefX;
                        }
                    }
                    else
                    {
                        newPosX = x + coefX;
                        newPosY = coef_a * newPosX + coef_b;
                    }

                    Position newPos = new Position(newPosX, newPosY);

                    humBloqueLaRoute = Position_Utils.IsPositionOccupee(RequeteBoulot, newPos, _humainQuiSeDeplace);
                    // Only a free first step of the base path is kept as the next move. A later blocker still stops
                    // the loop but leaves this position in place.
                    if (i == 1 && humBloqueLaRoute == null && _cheminsPossibles.Count <= 1)
                    {
                        ProchainePosition = newPos;
                    }
                    i++;
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DistanceDirecteEstEllePossible"));
            }
            return humBloqueLaRoute;
        }

        /// <summary>
        /// True only for a match player whose current goal is setting a screen; referees and other
        /// humans are never treated as screens.
        /// </summary>
        private bool IsHumainDoingScreen(HumainMatch humainAContourner)
        {
            bool isHumainDoingScreen = false;

            if (humainAContourner is Matchs.Joue.JoueurMatchJoue)
            {
                isHumainDoingScreen = (((Matchs.Joue.JoueurMatchJoue)humainAContourner).GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is LibMETIER.Systemes.ElementsSystemes.Attaque.FaireEcran);
            }

            return isHumainDoingScreen;
        }

        /// <summary>
        /// Attacker here means a player on the team that holds the ball at the time of the call.
        /// </summary>
        private bool IsJoueurAttaquant(HumainMatch humainAContourner)
        {
            bool isAttaquant = false;
            if (humainAContourner is Matchs.Joue.JoueurMatchJoue)
            {
                isAttaquant = ((Matchs.Joue.JoueurMatchJoue)humainAContourner).EquipeAssociee.RangEquipe == _requeteBoulot.Parent.Score.EquipeQuiPossedeLaBalle;
            }

            return isAttaquant;
        }

        /// <summary>
        /// Contourner un obstacle
        /// </summary>
        /// <param name="humainAContourner">human à contourner, c'est l'humain bloquant le chemin</param>
        /// <param name="cheminActuel">paramètre qui correspond au chemin actuel entre l'humain quit se déplace et le positionrecherchée</param>
        /// <param name="gauche">paramètre bool vrai s'il doit contourner par la gauche et faux s'il doit contourner par la droite</param>
        public void ContournerUnObstacle(HumainMatch humainAContourner, Chemin cheminActuel, bool gauche)
        {
            // Builds a new candidate that starts with a copy of the current path, goes to a free
            // point beside the blocker, then goes on towards the target.
            try
            {
                Chemin cheminRecherche = new Chemin();
                cheminRecherche.AjouterChemin(cheminActuel);
                Position actuellePosition = new Position(_humainQuiSeDeplace.GetLastPosition());

                Position tempsActuelle = actuellePosition;
                // An attacker coming round a screen first goes to a point 6.5 from the screener,
                // then holds that spot for a random 2 to 6 extra ticks. Next(1, 6) gives 1 to 5,
                // and the loop runs that value plus one times.
                if (!SuisJeUnDefenseur && IsJoueurAttaquant(humainAContourner) && IsHumainDoingScreen(humainAContourner))
                {
                    Position possibleLoc = Position.DecalerPositionSelonNorme(_positionFinale, humainAContourner.GetLastPosition(), 6.5, _requeteBoulot.Parent.Score.IsDroite);
                    AvancerJusquaLaPosition(possibleLoc, ref cheminRecherche, _vitesse);
                    int nbHowMuch = _requeteBoulot.Parent.Aleatoire.Next(1, 6);
                    tempsActuelle = cheminRecherche.retournerPositionActuelle();
                    for (int i = 0; i <= nbHowMuch; i++)
                    {
                        cheminRecherche.AjouterPosition(new Position(tempsActuelle));
                    }
                }
                else
                    tempsActuelle = _humainQuiSeDeplace.GetLastPosition();
                // le point de référence est la position de l'humain à contourner.
                Position finalPosition = humainAContourner.GetLastPosition();

                double coefA = 0;
                // on cherche les points à d'intersection.
                // y = ax + b.
                if (finalPosition.X != tempsActuelle.X)
                    coefA = (finalPosition.Y - tempsActuelle.Y) / (finalPosition.X - tempsActuelle.X);

                // y = ax + b.
                // b = y - ax.
                double coefB = finalPosition.Y - (coefA * finalPosition.X);

                // on cherche la perpendiculaire.
                double coef_a_perpenticular = 0;
                if (coefA != 0)
                    coef_a_perpenticular = -1 / coefA;

                double coef_b_perpenticular = (finalPosition.X * (coefA - coef_a_perpenticular)) + coefB;

                // on va boucler en s'éloignant de l'obstacle pour trouver le point de passage valide.
                double deltaSinus = 1;
                if (gauche)
                    deltaSinus = -1;

                Position validatedPosition = null;
                // The search starts 0.5 away from the blocker and moves 0.1 further on each try.
                // The loop has no upper bound and ends only when a free point is found.
                double compteur = 0.5;
                while (validatedPosition == null)
                {
                    Position positionAGauche = null;
                    // When the line to the blocker is vertical or horizontal, the point is shifted
                    // straight across, along the other axis.
                    if (finalPosition.X == tempsActuelle.X)
                    {
                        positionAGauche = new Position(finalPosition.X + (deltaSinus * compteur), finalPosition.Y);
                    }
                    else if (finalPosition.Y == tempsActuelle.Y)
                    {
                        positionAGauche = new Position(finalPosition.X, finalPosition.Y + (deltaSinus * compteur));
                    }
                    else
                    {
                        // ordonnée à l'origine de la perpendiculaire
                        double newCoefB = coef_b_perpenticular;

                        // abscisse où la perpendiculaire coupe l'axe des x
                        double aPerpenticularNew = -(coef_b_perpenticular / coef_a_perpenticular);

                        // arc tan = x
                        double tangenteX = Math.Atan(aPerpenticularNew / newCoefB);

                        // Calcul de la x par rapport à la tangente +/- 1
                        double newXPos = finalPosition.X + (deltaSinus * compteur * Math.Sin(tangenteX));

                        // la position reste sur la perpendiculaire.
                        double newYPos = (coef_a_perpenticular * newXPos) + coef_b_perpenticular;

                        positionAGauche = new Position(newXPos, newYPos);
                    }

                    if (!(Position_Utils.IsPositionOccupee(_requeteBoulot, positionAGauche, _humainQuiSeDeplace) != null))
                    {
                        validatedPosition = positionAGauche;
                    }
                    compteur += 0.1;
                }
                actuellePosition = validatedPosition;

                AvancerJusquaLaPosition(actuellePosition, ref cheminRecherche, _vitesse);

                // The candidate is recorded before it is extended, so even a dead end can be
                // compared in TrouverLeMeilleurChemin.
                _cheminsPossibles.Add(cheminRecherche);

                // si le chemin recherché ne va pas au bout on continue de parcourir le chemin.
                if (!cheminRecherche.VaAuBout)
                {

                    // Recursion: a new blocker on the way may start another bypass, within
                    // LimiteDeChemin.
                    ContinuerLeChemin(cheminRecherche);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ContournerUnObstacle"));
            }
        }

        /// <summary>
        /// Aller à la prochaine position (method statique)
        /// </summary>
        /// <param name="req">requête demandée par le joueur en cours</param>
        /// <param name="vitesse">vitesse de déplacement du joueur en cours</param>
        /// <param name="_positionFinale">position ou le joueur veut aller, point d'arrivée</param>
        /// <param name="aller_dehors">indique si le joueur a le droit de sortir du terrain</param>
        /// <param name="defenseur">indique si le joueur est un défenseur</param>
        /// <returns>retourne la prochaine position que va prendre le joueur en cours</returns>
        public static Position TrouverLaProchainePosition(Reqs.ReqFaitTonBoulot req, int vitesse, Position _positionFinale, bool aller_dehors = false, bool defenseur = false)
        {
            // If anything throws, the player stays on his last position.
            Position nextPos = req.retournerPersonneConcernee().GetLastPosition();

            try
            {
                Itineraire it = new Itineraire(vitesse, req, _positionFinale, aller_dehors, defenseur);
                it.CreerCheminASuivre();

                // A free first step takes priority; otherwise the move is the second position of
                // the chosen path, since the first is the current spot.
                if (it._prochainePosition != null)
                    nextPos = it._prochainePosition;
                else
                    nextPos = it.CheminASuivre.retournerDeuxiemePosition();

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Itineraire > " + MethodInfoHelper.GetCurrentMethod("TrouverLaProchainePosition"));
            }

            return nextPos;
        }
    }
}
