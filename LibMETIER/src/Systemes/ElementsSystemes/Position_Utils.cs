using System;
using System.Xml.Serialization;
using LibTRANSVERSE.Helper;
using System.Diagnostics;
using LibCONSTANTES.Systemes;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibTRANSVERSE.Classes;
using System.Collections.Generic;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs.Joue.Reqs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using static LibMETIER.Matchs.Joue.PathFinder.PathFinderFast;

namespace LibMETIER.Systemes.ElementsSystemes
{
    [Serializable]
    [XmlRoot("Position", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class Position_Utils
    {

        private const string nomClasse = "Position_Utils";
        
        public static string temps_path_finding =  "";

        #region Methodes

        /// <summary>
        /// Méthode privée qui indique si le joueur contourné est en posture d'écran lorsqu'on effectue une réactualisation de trajectoire
        /// </summary>
        /// <param name="req"></param>
        /// <param name="humainAContourner"></param>
        /// <returns></returns>
        private static Boolean IsHumainDoingScreen(ReqFaitTonBoulot req, HumainMatch humainAContourner)
        {
            Boolean retour = false;

            if (humainAContourner is JoueurMatchJoue)
            {
                // This holds only for players whose current objective is a screen; every other
                // kind of person gives false.
                retour = ((JoueurMatchJoue)humainAContourner).GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is FaireEcran;
            }

            return retour;
        }

        /// <summary>
        /// Méthode privée qui indique si le joueur contourné est un attaquant
        /// </summary>
        /// <param name="req"></param>
        /// <param name="humainAContourner"></param>
        /// <returns></returns>
        private static Boolean IsJoueurAttaquant(ReqFaitTonBoulot req, HumainMatch humainAContourner)
        {
            Boolean retour = false;

            if (humainAContourner is JoueurMatchJoue)
            {
                // A player counts as an attacker when their team rank equals the team that
                // currently has the ball.
                retour = ((JoueurMatchJoue)humainAContourner).EquipeAssociee.RangEquipe == req.Parent.Score.EquipeQuiPossedeLaBalle;
            }

            return retour;
        }


        /// <summary>
        /// Méthode qui calcule si la position souhaite peut être utilisée (PathFinder)
        /// </summary>
        /// <param name="humainAContourner"></param>
        /// <param name="req"></param>
        /// <param name="_posActuelle"></param>
        /// <param name="gauche"></param>
        /// <param name="ecran"></param>
        /// <returns></returns>
        public static Position ContournerUnObstacle(HumainMatch humainAContourner, ReqFaitTonBoulot req, Position _posActuelle, Boolean gauche, Boolean ecran)
        {
            // If an exception occurs, the caller's current position is returned unchanged.
            Position retour = _posActuelle;

            try
            {
                Position position_actuelle = _posActuelle; // position de celui qui se déplace
                Double val_a = 0;
                Position position_autre = humainAContourner.GetLastPosition(); // position du joueur que l'on a cliqué

                // Il faut créer une zone d'interdiction tout autour du joueur que l'on doit contourner, évitant ainsi le passage de notre personne.
                // Pour se faire, on calcule une équation de sécante (nommée X) entre la position du joueur contourné et celle initiale de notre personne
                // Puis on calcule une équation de tangente (nommée Y) qui passe d'une part par la position du joueur contourné et d'autre part perpendiculaire à X
                // Une fois ces deux équations calculées, on calcul le point "au dela" de la tangente Y  où on souhaiterai atteindre.
                // L'atteinte de la case se fait ainsi au point défini par cette valeur.

                // Calcul sur les valeurs de variables a et b dans l'équation de la droite "y = a * x + b"
                if (position_autre.X != position_actuelle.X)
                    val_a = ((position_autre.Y - position_actuelle.Y) / (position_autre.X - position_actuelle.X));

                double val_b = position_autre.Y - val_a * position_autre.X;

                double val_a2 = 0;
                if (val_a != 0)
                    val_a2 = -1 / val_a;

                // The perpendicular line passes through the other person, so its intercept b2 =
                // Y_other - a2*X_other. The expression here is the same value written using b.
                double val_b2 = position_autre.X * (val_a - val_a2) + val_b;

                Position cibleChoisie = null;
                // The search starts 0.5 m from the person being walked around and grows by 0.1 m
                // until a free point is found. The loop has no upper bound, so it only ends once
                // IsPositionOccupee finds no one there.
                double rayon = 0.5;

                while (cibleChoisie == null)
                {
                    Position cible_possible = null;

                    // on calcule les deux points susceptibles d'être la cible possible vers laquelle aller
                    if (position_autre.X == position_actuelle.X)
                    {
                        // When the two are aligned vertically, the sidestep is along X; `gauche`
                        // picks the negative side.
                        cible_possible = new Position(position_autre.X + (gauche ? -1 : 1) * rayon, position_autre.Y);
                    } else if (position_autre.Y == position_actuelle.Y)
                    {
                        cible_possible = new Position(position_autre.X, position_autre.Y + (gauche ? -1 : 1) * rayon);
                    }
                    else
                    {
                        double valeur_a = val_b2;
                        double valeur_b = (-val_b2) / val_a2;

                        double valeur_cos = Math.Atan(valeur_b / valeur_a);

                        double x = position_autre.X + ((gauche ? -1 : 1) * rayon) * Math.Sin(valeur_cos);
                        double y = val_a2 * x + val_b2;

                        cible_possible = new Position(x, y);
                    }

                    // on vérifie que la cible n'est pas occupée par un joueur
                    if (IsPositionOccupee(req, cible_possible, req.retournerPersonneConcernee()) == null)
                    {

                        cibleChoisie = cible_possible;
                        break;
                    }

                    rayon += 0.1;
                }

                // on assigne alors le point de destination retenu
                retour = cibleChoisie;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ContournerUnObstacle"));
            }

            return retour;
        }

        /// <summary>
        /// Méthode qui renvoie la position souhaitée à partir de la position actuelle et de la position souhaitée
        /// </summary>
        /// <param name="req"></param>
        /// <param name="positionAAtteindre"></param>
        /// <returns></returns>
        public static Position GetPositionDeplacementDeprecated(ReqFaitTonBoulotJoueur req, Position _positionAAtteindre, Double vitesse, Boolean defenseur, Boolean PuisJeAllerDehors)
        {
            Position retour = req.JoueurConcerne.GetLastPosition();

            try
            {
                // Légende des variables :
                // '_xxx' -> paramètre récupéré d'un stockage - Bonnes valeurs

                // 'retour' -> résultat que l'on reccupère en fin d'appel méthode - Mauvaise valeur en entrée
                // 'position_actuelle', 'valeur_x', 'valeur_y' -> variable pour le calcul d'un déplacement

                // On caclul si la distance entre la précédente position et la nouvelle est plus d'un delta (défini à 0.2 -> 20 cm)
                if (!IsPositionAcceptable(_positionAAtteindre, retour))
                {
                    Stopwatch Chrono = new Stopwatch();
                    Chrono.Start();

                    int compteur = 0;
                    {
                        double difference = Position.RetourneDistanceEntreDeuxPositions(retour, _positionAAtteindre);

                        double a = 0;
                        if (_positionAAtteindre.X != retour.X)
                            a = ((_positionAAtteindre.Y - retour.Y) / (_positionAAtteindre.X - retour.X));
                        double b = _positionAAtteindre.Y - a * _positionAAtteindre.X;
                        
                        // Calcul final avec la vérification suivante : 
                        // si la plaque de calcul se déplace d'une case environ, il faut appliquer directement une variation de delta X pour avoir une bonne trajectory
                        // sinon il faut se déplacer d'un certain ratio dans une direction pour faire un vrai déplacement
                        double vitesseTicksActuelle = Systemes_CONSTANTES.GetMetresParTicks(vitesse);

                        if (Position.RetourneDistanceEntreDeuxPositions(retour, _positionAAtteindre) < vitesseTicksActuelle)
                            vitesseTicksActuelle = Position.RetourneDistanceEntreDeuxPositions(retour, _positionAAtteindre);


                        double valeur_pythagore = 1 + (a * a);
                        valeur_pythagore = Math.Sqrt(valeur_pythagore);
                        valeur_pythagore = vitesseTicksActuelle / valeur_pythagore;
                        

                        bool itemtrouve = false;
                        int sens = 1;
                        // At most 128 attempts are made. If none lands on the court, the position
                        // from before the loop is returned.
                        while (!itemtrouve && compteur < 128)
                        {
                            // déplacement direct classique : on a un une progression quasi linéaire sans s'occuper des obstacles
                            double valeur_x = 0;
                            double valeur_y = 0;


                            if (Math.Abs(_positionAAtteindre.X - retour.X) < 0.05)
                            {
                                valeur_x = retour.X;

                                if (_positionAAtteindre.Y > retour.Y)
                                {
                                    valeur_y = retour.Y + vitesseTicksActuelle;
                                }
                                else
                                {
                                    valeur_y = retour.Y - vitesseTicksActuelle;
                                }
                            }
                            else if (_positionAAtteindre.X < retour.X)
                            {
                                valeur_x = retour.X - valeur_pythagore;
                                valeur_y = a * valeur_x + b;
                            }
                            else
                            {
                                valeur_x = retour.X + valeur_pythagore;
                                valeur_y = a * valeur_x + b;
                            }

                            Position position_actuelle = new Position(valeur_x, valeur_y);

                            if (PuisJeAllerDehors || IsPositionSurLeTerrain(position_actuelle))
                            {
                                itemtrouve = true;
                                retour = position_actuelle;
                            }
                            else
                            {
                                // cas où le joueur veut aller sur la touche, on détermine s'il est plus prudent d'aller à la case suivante
                                // en utilisant une trajectoire circulaire
                                double angleUtilise = ((Math.PI * sens) / 64);

                                if ((compteur % 2) != 0)
                                {
                                    angleUtilise = -angleUtilise;
                                    sens++;
                                }


                                double xTest = difference * Math.Cos(angleUtilise);
                                double yTest = difference * Math.Sin(angleUtilise);

                                Position positionActuelleTest = new Position(retour.X + xTest, retour.Y + yTest);
                                a = 0;
                                if (positionActuelleTest.X != retour.X)
                                    a = ((positionActuelleTest.Y - retour.Y) / (positionActuelleTest.X - retour.X));
                                b = positionActuelleTest.Y - (a) * positionActuelleTest.X;

                                valeur_pythagore = 1 + (a * a);
                                valeur_pythagore = Math.Sqrt(valeur_pythagore);
                                valeur_pythagore = vitesseTicksActuelle / valeur_pythagore;
                            }

                            compteur++;
                        }

                        Chrono.Stop();
                        // Timing values are appended to a shared static string with ';'
                        // separators. The string grows with every call and is never cleared here.
                        Position_Utils.temps_path_finding += Chrono.Elapsed.TotalMilliseconds + ";";
                    }
                }

                // on retourne la position sachant que l'on avance d'un pas directement à la position demandée en fin d'appels MAIS pour du path finding on aura parcouru tout le trajet un a un jusqu'à la destination finale
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GetPositionDeplacementDeprecated"));
            }

            return retour;
        }

        public static Position GetPositionDeplacement(ReqFaitTonBoulotJoueur req, Position _positionAAtteindre, Byte vitesse, Boolean defenseur, Boolean PuisJeAllerDehors = false)
        {
            return GetPositionDeplacement(req, _positionAAtteindre, Systemes_CONSTANTES.GetVitesseMs(vitesse), defenseur, PuisJeAllerDehors);
        }

        public static Position GetPositionDeplacementArbitre(ReqFaitTonBoulotArbitre req, Position _positionAAtteindre, Byte vitesse, Boolean PuisJeAllerDansLeTerrain)
        {
            return GetPositionDeplacementArbitre(req, _positionAAtteindre, Systemes_CONSTANTES.GetVitesseMs(vitesse), PuisJeAllerDansLeTerrain);
        }

        public static Position GetPositionDeplacementCoach(ReqFaitTonBoulotCoach req, Position _positionAAtteindre, Byte vitesse, Boolean PuisJeAllerDansLeTerrain)
        {
            return GetPositionDeplacementCoach(req, _positionAAtteindre, Systemes_CONSTANTES.GetVitesseMs(vitesse), PuisJeAllerDansLeTerrain);
        }

        /// <summary>
        /// Méthode qui retourne si une position est acceptable par rapport à une autre
        /// </summary>
        /// <param name="_positionSouhaitee"></param>
        /// <param name="_positionActuelle"></param>
        /// <returns></returns>
        public static Boolean IsPositionAcceptable(Position _positionSouhaitee, Position _positionActuelle, Double tolerance = 0.2)
        {
            // The comparison is done per axis (a square box), not by Euclidean distance. Both axes
            // must be within tolerance, edges included. With the default 0.2, a 0.15 m offset on
            // each axis is accepted even though the true distance is about 0.21 m.
            if (Math.Abs(_positionActuelle.X - _positionSouhaitee.X) <= tolerance &&
                Math.Abs(_positionActuelle.Y - _positionSouhaitee.Y) <= tolerance)
            {
                return true;
            }
            else 
                return false;
        }

        /// <summary>
        /// Méthode qui retourne si une position est libre pour un joueur 
        /// </summary>
        /// <param name="_positionJoueur"></param>
        /// <returns></returns>
        public static HumainMatch IsPositionOccupee(ReqFaitTonBoulot req, Position _positionJoueur, HumainMatch humainQuiBouge)
        {
            HumainMatch personne = null;

            try
            {
                Position position = _positionJoueur;

                // modification des positions des joueurs par rapport à une grille de collision à déterminer
                double marge_acceptable = 0.5;

                // Only a player excludes itself from the check, matched by player id. For a
                // referee or coach (id -1), all ten players are tested.
                int PRO_ID = (humainQuiBouge is JoueurMatchJoue) ? (humainQuiBouge as JoueurMatchJoue).ObjetJoueur.EtatCivil.IdJoueur : -1;
                bool A_CHECKER = humainQuiBouge is JoueurMatchJoue;

                    // This scans exactly 2 teams of 5 players. When several players overlap the
                    // point, the last one scanned is returned.
                    for (int t = 0; t < 2; t++)
                    {
                        for (int j = 0; j < 5; j++)
                        {
                            if (!A_CHECKER || (PRO_ID != req.Parent.Equipes[t].Joueurs[j].ObjetJoueur.EtatCivil.IdJoueur))
                            {
                                Position position_joueur = req.Parent.Equipes[t].Joueurs[j].GetLastPosition();

                                // A player occupies an open square 1 m wide, 0.5 m on each side of
                                // its position; the edges count as free.
                                if (position.X > position_joueur.X - marge_acceptable && position.X < position_joueur.X + marge_acceptable &&
                                    position.Y > position_joueur.Y - marge_acceptable && position.Y < position_joueur.Y + marge_acceptable)
                                    personne = req.Parent.Equipes[t].Joueurs[j];
                            }
                        }
                    }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("IsPositionOccupee"));
            }

            return personne;

        }

        /// <summary>
        /// Méthode permettant de récupérer la position du coin bas gauche pour un joueur
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public static Position GetPositionCoinJoueur(Position position)
        {
            Position retour = new Position(position);
            // This offsets both axes by the same converted length to get the bottom-left corner,
            // so the shape is assumed to be square.
            retour.X -= Systemes_CONSTANTES.GetValeurEnMetres(16.5);
            retour.Y -= Systemes_CONSTANTES.GetValeurEnMetres(16.5);
            return retour;
        }

        /// <summary>
        /// Méthode permettant de récupérer la position du coin bas gauche pour la balle
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public static Position GetPositionCoinBalle(Position position, double largeur_balle)
        {
            Position retour = new Position(position);
            // Subtracting half the ball width on each axis gives the bottom-left corner of the
            // ball's square.
            retour.X -= (largeur_balle / 2);
            retour.Y -= (largeur_balle / 2);
            return retour;
        }

        /// <summary>
        /// Méthode qui détermine si une position donnée est oui ou non sur le terrain
        /// </summary>
        /// <param name="_position"></param>
        /// <returns></returns>
        public static bool IsPositionSurLeTerrain(Position _position)
        {
            // The court is treated as inset by about 0.367 m on every side, measured from 0 up to
            // the court's width and height.
            return _position.X > 0.3666666666666667 && _position.X - 0.3666666666666667 < Terrain_CONSTANTES.DimensionTerrainLargeur
                && _position.Y > 0.3666666666666667 && _position.Y - 0.3666666666666667 < Terrain_CONSTANTES.DimensionTerrainHauteur;
        }

        /// <summary>
        /// Méthode qui reode le joueur en position actuelle
        /// </summary>
        /// <param name="personne"></param>
        public static void RemettreALaMemePosition(HumainMatch personne)
        {
            personne.AjouterPosition(personne.GetLastEtat());
        }

        /// <summary>
        /// Méthode qui reode le joueur en position actuelle en renseignant avec quelle action il est réalisé
        /// </summary>
        /// <param name="personne"></param>
        public static void RemettreALaMemePosition(HumainMatch personne, IElementAction action)
        {
            EtatHumain etat_a_conserver = personne.GetLastEtat();

            personne.AjouterPosition(etat_a_conserver.PositionOuJeSuis, etat_a_conserver.PositionQueJeRegarde, action);
        }

        /// <summary>
        /// Permet de remettre tout le monde à la même position
        /// </summary>
        /// <param name="Parent"></param>
        public static void RemettreToutLeMondeALaMemePosition(int NbTicksAAttendre, bool balle, MatchJoue Parent, bool arbitres = true, bool coaches = true)
        {
            try
            {
                // iteration sur les deux équipes et chacun des joueurs           
                if (!Parent.IsGameSimulated)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        for (int i = 0; i < Parent.Equipes[j].NbJoueur; i++)
                        {
                            // The loop uses <=, so NbTicksAAttendre + 1 identical states are
                            // appended for each person. Zero still adds one.
                            for (int ind = 0; ind <= NbTicksAAttendre; ind++)
                            {
                                Position_Utils.RemettreALaMemePosition(Parent.Equipes[j].Joueurs[i]);
                            }
                        }
                    }

                    // Ball and score states are appended in the same tick count so that every
                    // timeline stays the same length.
                    for (int ind = 0; ind <= NbTicksAAttendre; ind++)
                    {
                        if (balle)
                        {
                            Parent.BallonDuMatch.AjouterPosition(Parent.BallonDuMatch.GetLastEtat());
                        }

                        Parent.Score.AjouterEtatScoreActuel();
                    }

                    if (arbitres)
                    {
                        for (int i = 0; i < Parent.Arbitres.Count; i++)
                        {
                            for (int ind = 0; ind <= NbTicksAAttendre; ind++)
                            {
                                Position_Utils.RemettreALaMemePosition(Parent.Arbitres[i]);
                            }
                        }
                    }

                    if (coaches)
                    {
                        for (int i = 0; i < Parent.Equipes.Length; i++)
                        {
                            for (int ind = 0; ind <= NbTicksAAttendre; ind++)
                            {
                                Position_Utils.RemettreALaMemePosition(Parent.Equipes[i].Coach);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RemettreToutLeMondeALaMemePosition"));
            }
        }

        public static Position GetPositionDeplacement(ReqFaitTonBoulotJoueur req, Position _positionAAtteindre, double vitesse, Boolean defenseur = true, Boolean PuisJeAllerDehors = false)
        {
            Position retour = req.JoueurConcerne.GetLastPosition();

            try
            {
                // Légende des variables :
                // '_xxx' -> paramètre récupéré d'un stockage - Bonnes valeurs
                // 'retour' -> résultat que l'on reccupère en fin d'appel méthode - Mauvaise valeur en entrée
                // 'position_actuelle', 'valeur_x', 'valeur_y' -> variable pour le calcul d'un déplacement

                // On caclul si la distance entre la précédente position et la nouvelle est plus d'un delta (défini à 0.2 -> 20 cm)
                if (!IsPositionAcceptable(_positionAAtteindre, retour))
                {
                    // on applique maintenant le path finding si besoin
                    double vitesseTicksActuelle = Systemes_CONSTANTES.GetMetresParTicks(vitesse);

                    if (PuisJeAllerDehors)
                    {
                        // Leaving the court is allowed here, so the path finder is skipped and the
                        // step goes in a straight line with no boundary check.
                        retour = Position_Utils.AllerDirectementALaPosition(retour, _positionAAtteindre, vitesseTicksActuelle, true);
                    }
                    else
                    {
                        // On utilise maintenant le path finding par défaut
                        req.JoueurConcerne.SOCCuperDuPathFinder(req, _positionAAtteindre, defenseur, PuisJeAllerDehors);

                        // s'il en existe un, on utilise les valeurs
                        if (req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre != null && req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 0)
                        {
                            bool itemtrouve = false;
                            while (!itemtrouve && req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 0)
                            {
                                // The path list is consumed from its end, so the last entry is the
                                // next cell to reach. The list belongs to the player's path finder
                                // object and is shortened in place from one tick to the next.
                                int index = req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 1;
                                Position caseFutur = RetournerLeCentreDUneCase(req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[index].X, req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[index].Y);

                                // A cell is dropped without moving when the mover already stands
                                // in it or could pass it within one tick. The loop then tries the
                                // next cell, so several cells can be skipped in a single tick.
                                if (EstCeQueLaPositionEstDansLaCase(retour, req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[index]) ||
                                    vitesseTicksActuelle > Position.RetourneDistanceEntreDeuxPositions(retour, caseFutur))
                                {
                                    // on enlève le node car aucun intêret de le garder puisqu'on y est dessus !
                                    if (req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 0)
                                        req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.RemoveAt(index);
                                    else
                                        retour = AllerDirectementALaPosition(retour, _positionAAtteindre, vitesseTicksActuelle, PuisJeAllerDehors);
                                }
                                else
                                {
                                    // The step target is the centre of the next cell, not the
                                    // final destination, so the path is followed cell by cell.
                                    retour = AllerDirectementALaPosition(retour, caseFutur, vitesseTicksActuelle, PuisJeAllerDehors);
                                    itemtrouve = true;

                                    // The cell is removed as soon as the step lands in it, so the
                                    // next tick heads for the following cell.
                                    if (EstCeQueLaPositionEstDansLaCase(retour, req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[index]))
                                    {
                                        req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.RemoveAt(index);
                                    }
                                }
                            }

                            // aucun point du chemin n'a permis d'avancer : on se dirige directement vers la destination
                            if (!itemtrouve)
                            {
                                retour = AllerDirectementALaPosition(retour, _positionAAtteindre, vitesseTicksActuelle, PuisJeAllerDehors);
                            }
                        }
                        else
                        {
                            retour = AllerDirectementALaPosition(retour, _positionAAtteindre, vitesseTicksActuelle, PuisJeAllerDehors);
                        }
                    }

                    // This is called after every real step, whichever branch produced it, so
                    // cell-change tracking always sees the final position of the tick.
                    req.JoueurConcerne.VerifierSiLaCaseAChange(req.Parent, retour);
                }
                
                // on retourne la position sachant que l'on avance d'un pas directement à la position demandée en fin d'appels MAIS pour du path finding on aura parcouru tout le trajet un a un jusqu'à la destination finale
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GetPositionDeplacement"));
            }

            return retour;
        }

        /// <summary>
        /// Méthode qui renvoie la prochaine position de l'arbitre en direction de la position souhaitée
        /// </summary>
        /// <param name="req"></param>
        /// <param name="_positionAAtteindre"></param>
        /// <param name="vitesse"></param>
        /// <param name="PuisJeAllerDansLeTerrain"></param>
        /// <returns></returns>
        public static Position GetPositionDeplacementArbitre(ReqFaitTonBoulotArbitre req, Position _positionAAtteindre, double vitesse, Boolean PuisJeAllerDansLeTerrain)
        {
            Position retour = req.ArbitreConcerne.GetLastPosition();

            try
            {
                if (!IsPositionAcceptable(_positionAAtteindre, retour))
                {
                    double vitesseTicksActuelle = Systemes_CONSTANTES.GetMetresParTicks(vitesse);

                    // Despite the name, true means the referee moves in a straight line with no
                    // path finder and no court check.
                    if (PuisJeAllerDansLeTerrain)
                    {
                        retour = AllerDirectementALaPosition(retour, _positionAAtteindre, vitesseTicksActuelle, true);
                    }
                    else
                    {
                        req.ArbitreConcerne.SOCCuperDuPathFinder(req, _positionAAtteindre, PuisJeAllerDansLeTerrain);

                        var pointsASuivre = req.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre;

                        if (pointsASuivre != null && pointsASuivre.Count > 0)
                        {
                            bool itemtrouve = false;
                            while (!itemtrouve && pointsASuivre.Count > 0)
                            {
                                int index = pointsASuivre.Count - 1;
                                Position caseFutur = RetournerLeCentreDUneCase(pointsASuivre[index].X, pointsASuivre[index].Y);

                                // This follows the same cell-consumption rule as the player
                                // version. Here, however, the court check is always skipped when
                                // stepping, since the grid cost already steers the referee.
                                if (EstCeQueLaPositionEstDansLaCase(retour, pointsASuivre[index]) ||
                                    vitesseTicksActuelle > Position.RetourneDistanceEntreDeuxPositions(retour, caseFutur))
                                {
                                    // la case est déjà atteinte : on passe à la suivante
                                    pointsASuivre.RemoveAt(index);
                                }
                                else
                                {
                                    retour = AllerDirectementALaPosition(retour, caseFutur, vitesseTicksActuelle, true);
                                    itemtrouve = true;

                                    if (EstCeQueLaPositionEstDansLaCase(retour, pointsASuivre[index]))
                                    {
                                        pointsASuivre.RemoveAt(index);
                                    }
                                }
                            }

                            if (!itemtrouve)
                            {
                                retour = AllerDirectementALaPosition(retour, _positionAAtteindre, vitesseTicksActuelle, true);
                            }
                        }
                        else
                        {
                            retour = AllerDirectementALaPosition(retour, _positionAAtteindre, vitesseTicksActuelle, true);
                        }
                    }

                    req.ArbitreConcerne.VerifierSiLaCaseAChange(req.Parent, retour);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GetPositionDeplacementArbitre"));
            }

            return retour;
        }

        /// <summary>
        /// Méthode qui renvoie la prochaine position du coach en direction de la position souhaitée
        /// </summary>
        /// <param name="req"></param>
        /// <param name="_positionAAtteindre"></param>
        /// <param name="vitesse"></param>
        /// <param name="PuisJeAllerDansLeTerrain"></param>
        /// <returns></returns>
        public static Position GetPositionDeplacementCoach(ReqFaitTonBoulotCoach req, Position _positionAAtteindre, double vitesse, Boolean PuisJeAllerDansLeTerrain)
        {
            Position retour = req.CoachConcerne.GetLastPosition();

            try
            {
                if (!IsPositionAcceptable(_positionAAtteindre, retour))
                {
                    double vitesseTicksActuelle = Systemes_CONSTANTES.GetMetresParTicks(vitesse);
                    // Coaches never use the path finder and are never kept on the court. Each tick
                    // is a straight step toward the target.
                    retour = AllerDirectementALaPosition(retour, _positionAAtteindre, vitesseTicksActuelle, true);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GetPositionDeplacementCoach"));
            }

            return retour;
        }

        /// <summary>
        /// Demande à tous les joueurs et arbitres de recalculer leur path finding
        /// </summary>
        /// <param name="matchJoue"></param>
        private static void ForcerToutLeMondeARafraichirSonPathFinder(MatchJoue matchJoue)
        {
            try
            {
                for (int t = 0; t < 2; t++)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        // Only a path finder object that already exists is flagged. Players or
                        // referees without one are skipped.
                        if (matchJoue.Equipes[t].Joueurs[j].PathFinderObjet != null)
                            matchJoue.Equipes[t].Joueurs[j].PathFinderObjet.RafraichissementAFaire = true;
                    }
                }

                for (int i = 0; i < matchJoue.Arbitres.Count; i++)
                {
                    if (matchJoue.Arbitres[i].PathFinderObjet != null)
                        matchJoue.Arbitres[i].PathFinderObjet.RafraichissementAFaire = true;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ForcerToutLeMondeARafraichirSonPathFinder"));
            }
        }

        /// <summary>
        /// Indique si la position se trouve dans la case du path finder
        /// </summary>
        /// <param name="retour"></param>
        /// <param name="pathFinderNode"></param>
        /// <returns></returns>
        private static Boolean EstCeQueLaPositionEstDansLaCase(Position retour, PathFinderNode pathFinderNode)
        {
            Position centre = RetournerLeCentreDUneCase(pathFinderNode.X, pathFinderNode.Y);

            // A position is inside a cell when it lies within 0.5 m of the centre on both axes,
            // borders included. A point exactly on a shared border therefore counts as inside both
            // neighbouring cells.
            return centre.X - 0.5 <= retour.X && centre.X + 0.5 >= retour.X
                && centre.Y + 0.5 >= retour.Y && centre.Y - 0.5 <= retour.Y;
        }

        /// <summary>
        /// Calcule finalisé avec la véritable destination à atteindre
        /// </summary>
        /// <param name="position_actuelle"></param>
        /// <param name="_positionAAtteindre"></param>
        /// <param name="Norme"></param>
        /// <param name="PuisJeAllerDehors"></param>
        /// <returns></returns>
        private static Position AllerDirectementALaPosition(Position position_actuelle, Position _positionAAtteindre, Double Norme, Boolean PuisJeAllerDehors)
        {
            // Méthode 2 - De telle sorte à ce qu'on ne dépasse pas la valeur cible
            // Calcul sur les valeurs de variables a et b dans l'équation de la droite "y = a * x + b"

            double a = 0;
            // The line y = a*x + b runs through both points. When the X values are equal, a stays
            // 0; that vertical case is handled below by the 0.05 test rather than by the slope.
            if (_positionAAtteindre.X != position_actuelle.X)
                a = ((_positionAAtteindre.Y - position_actuelle.Y) / (_positionAAtteindre.X - position_actuelle.X));
            double b = _positionAAtteindre.Y - a * _positionAAtteindre.X;

            // on vérifie dans le cas où le personnage s'approche doucement du point à atteindre => on reste alors préçis au niveau des déplacements
            if (Position.RetourneDistanceEntreDeuxPositions(position_actuelle, _positionAAtteindre) < Norme)
                Norme = Position.RetourneDistanceEntreDeuxPositions(position_actuelle, _positionAAtteindre);


            // Calcul final avec la vérification suivante : 
            // si la plaque de calcul se déplace d'une case environ, il faut appliquer directement une variation de delta X pour avoir une bonne trajectory
            // sinon il faut se déplacer d'un certain ratio dans une direction pour faire un vrai déplacement

            double valeur_pythagore = 1 + (a * a);
            valeur_pythagore = Math.Sqrt(valeur_pythagore);
            valeur_pythagore = Norme / valeur_pythagore;

            // déplacement direct classique : on a un une progression quasi linéaire sans s'occuper des obstacles
            double valeur_x = 0;
            double valeur_y = 0;

            // Near-vertical moves, where X differs by less than 5 cm, step only along Y. This
            // avoids a huge slope that would throw the Y value far off.
            if (Math.Abs(_positionAAtteindre.X - position_actuelle.X) < 0.05)
            {
                valeur_x = position_actuelle.X;

                if (_positionAAtteindre.Y > position_actuelle.Y)
                {
                    valeur_y = position_actuelle.Y + Norme;
                }
                else
                {
                    valeur_y = position_actuelle.Y - Norme;
                }
            }
            else if (_positionAAtteindre.X < position_actuelle.X)
            {
                valeur_x = position_actuelle.X - valeur_pythagore;
                valeur_y = a * valeur_x + b;
            }
            else
            {
                valeur_x = position_actuelle.X + valeur_pythagore;
                valeur_y = a * valeur_x + b;
            }


            // on vérifie si le joueur n'est pas en train de sortir du terrain !
            Position position_actuelle_test = new Position(valeur_x, valeur_y);
            // The step is refused only when it would take a mover who is currently on the court
            // off the court. A mover already outside may keep moving, so they can walk back in.
            Boolean positionHorsLimitesTerrain = !PuisJeAllerDehors && !IsPositionSurLeTerrain(position_actuelle_test) && IsPositionSurLeTerrain(position_actuelle);
            if (positionHorsLimitesTerrain)
                return position_actuelle;
            else
                return position_actuelle_test;
        }

        #region Path finding

        public static Byte[,] ResetLesValeursDeLaGrille(byte[,] retour)
        {
            // GetUpperBound returns the last index, so with < the last column and the last row are
            // never reset.
            Int32 longueur_colonne = retour.GetUpperBound(0);
            Int32 longueur_ligne = retour.GetUpperBound(1);

            for (int compteur_colonne = 0; compteur_colonne < longueur_colonne; compteur_colonne++)
            {
                for (int compteur_ligne = 0; compteur_ligne < longueur_ligne; compteur_ligne++)
                {
                    retour[compteur_colonne, compteur_ligne] = PathFinder_CONSTANTES.VALEUR_CASE;
                }
            }

            return retour;
        }

        public static Point GetCasePathFinderFromPosition(Position pos)
        {
            // pathfinding a 1x1 tiles. Position : map position 0 - 60, 0 - 30 -> / 60, /30 -> converti en ce qui sert (unité en 2 mètres)
            return GetCasePathFinderFromPosition(pos.X, pos.Y);
        }

        public static Point GetCasePathFinderFromPosition(Double x, Double y)
        {
            // pathfinding a 1x1 tiles. Position : map position 0 - 60, 0 - 30 -> / 60, /30 -> converti en ce qui sert (unité en 2 mètres)
            return new Point(Convert.ToInt32(Math.Floor((x + 3) / 1)), Convert.ToInt32(Math.Floor((y + 3) / 1)));
        }

        public static Byte[,] AjouterLesObstacles(Byte[,] grille, ReqFaitTonBoulotJoueur req, Boolean defenseur, Boolean PuisJeAllerDehors)
        {
            try
            {
                // longueur du tableau
                int nbColonnes = grille.GetUpperBound(0);
                int nbLignes = grille.GetUpperBound(1);

                double terrainLargeur = Terrain_CONSTANTES.DimensionTerrainLargeur;
                double terrainHauteur = Terrain_CONSTANTES.DimensionTerrainHauteur;

                double abscisse = 0;
                double ordonnee = 0;

                bool isDroite = req.Parent.Score.IsDroite;

                // Because of the upper-bound loop limits, the last column and last row keep
                // whatever value they had before.
                for (int indCol = 0; indCol < nbColonnes; indCol++)
                {
                    for (int indLig = 0; indLig < nbLignes; indLig++)
                    {
                        // +0.5 pour mettre au centre de la case en discrétisant
                        // -3 pour enlever les 6mètres de décalage de la grille du path finder soit 3m à gauche et 3m à droite
                        abscisse = indCol * 1 - 3 + 0.5;
                        ordonnee = indLig * 1 - 3 + 0.5;

                        // When leaving the court is not allowed, cells whose centre is off court
                        // are marked as a court limit.
                        if (!PuisJeAllerDehors && ((abscisse < 0 || abscisse > terrainLargeur) || (ordonnee < 0 || ordonnee > terrainHauteur)))
                            grille[indCol, indLig] = PathFinder_CONSTANTES.VALEUR_CASE_LIMITE_TERRAIN;
                        else if (!defenseur && ((abscisse < terrainLargeur / 2 && isDroite) || (abscisse > terrainLargeur / 2 && !isDroite)))
                            grille[indCol, indLig] = PathFinder_CONSTANTES.VALEUR_CASE_LIMITE_TERRAIN;
                        else
                            grille[indCol, indLig] = PathFinder_CONSTANTES.VALEUR_CASE;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLesObstacles"));
            }

            return grille;
        }

        public static Byte[,] AjouterLesObstaclesArbitre(Byte[,] grille, ReqFaitTonBoulotArbitre req, Boolean PuisJeAllerDansLeTerrain)
        {
            try
            {
                // longueur du tableau
                int nbColonnes = grille.GetUpperBound(0);
                int nbLignes = grille.GetUpperBound(1);

                double terrainLargeur = Terrain_CONSTANTES.DimensionTerrainLargeur;
                double terrainHauteur = Terrain_CONSTANTES.DimensionTerrainHauteur;

                double abscisse = 0;
                double ordonnee = 0;

                bool isDroite = req.Parent.Score.IsDroite;

                // 1 - on commence par mettre toute les cases de la grille à une valeur uniforme
                for (int indCol = 0; indCol < nbColonnes; indCol++)
                {
                    for (int indLig = 0; indLig < nbLignes; indLig++)
                    {
                        // +0.5 pour mettre au centre de la case en discrétisant
                        // -3 pour enlever les 6mètres de décalage de la grille du path finder soit 3m à gauche et 3m à droite
                        abscisse = indCol * 1 - 3 + 0.5;
                        ordonnee = indLig * 1 - 3 + 0.5;

                        // A true PuisJeAllerDansLeTerrain gives every cell the outside cost;
                        // otherwise, cells on the court get the inside cost.
                        if (PuisJeAllerDansLeTerrain || (abscisse < 0 || abscisse > terrainLargeur) || (ordonnee < 0 || ordonnee > terrainHauteur))
                            grille[indCol, indLig] = PathFinder_CONSTANTES.VALEUR_CASE_DEHORS_ARBITRE;
                        else
                            grille[indCol, indLig] = PathFinder_CONSTANTES.VALEUR_CASE_DEDANS_ARBITRE;
                    }
                }

                for (int indiceJoueurSurLeTerrain = 0; indiceJoueurSurLeTerrain < req.JoueursSurLeTerrain.Count; indiceJoueurSurLeTerrain++)
                {
                    FondamentalBasket fondamental = req.JoueursSurLeTerrain[indiceJoueurSurLeTerrain].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir;
                    Position position = req.JoueursSurLeTerrain[indiceJoueurSurLeTerrain].GetLastPosition();

                    // 2 - les cases devant le joueur sont rendues inaccessibles - il faut ajouter une marge d'une case (à définir commen ça marche avec un tir ligne normal !)
                    List<Point> casesAutourDuJoueur = RechercherLesCasesBloqueesParLeJoueur(position);

                    for (int indJoueurBloque = 0; indJoueurBloque < casesAutourDuJoueur.Count; indJoueurBloque++)
                    {
                        // The cell index comes from the player's position with no bounds check. A
                        // player more than 3 m beyond the edge would fall outside the grid.
                        grille[casesAutourDuJoueur[indJoueurBloque].X, casesAutourDuJoueur[indJoueurBloque].Y] = PathFinder_CONSTANTES.VALEUR_CASE_JOUEUR;
                    }

                    // 3 - on parcourt les 50 cases autour de cette première marge et on considère ce secteur comme trop proche pour des rassemblements avec patch aux couleurs
                    List<Point> casesProximiteAutourDuJoueur = RechercherLesCasesAProximiteDuJoueur(position, casesAutourDuJoueur);

                    for (int indCaseProximite = 0; indCaseProximite < casesProximiteAutourDuJoueur.Count; indCaseProximite++)
                    {
                        grille[casesProximiteAutourDuJoueur[indCaseProximite].X, casesProximiteAutourDuJoueur[indCaseProximite].Y] = PathFinder_CONSTANTES.VALEUR_CASE_PROXIMITE_JOUEUR_ARBITRE;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLesObstaclesArbitre"));
            }

            return grille;
        }

        private static List<Point> RechercherLesCasesAProximiteDuJoueur(Position pos, List<Point> _casesAutourDuJoueur)
        {
            return new List<Point>();
        }

        private static List<Point> RechercherLesCasesBloqueesParLeJoueur(Position pos)
        {
            List<Point> casesAutourDuJoueur = new List<Point>();
            casesAutourDuJoueur.Add(GetCasePathFinderFromPosition(pos));

            return casesAutourDuJoueur;
        }

        public static Position RetournerLeCentreDUneCase(int index_colonne, int index_ligne)
        {
            // This is the inverse of GetCasePathFinderFromPosition: cell index minus the 3 m
            // shift, plus 0.5 to reach the cell centre. Example: cell (15, 1) has its centre at
            // (12.5, -1.5).
            return new Position((index_colonne * 1 - 3 + 0.5), (index_ligne * 1 - 3 + 0.5), 0);
        }

        #endregion

        #endregion

    }
}
