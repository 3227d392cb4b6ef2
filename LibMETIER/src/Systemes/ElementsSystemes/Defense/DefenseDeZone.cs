/*
 * Holds the zone-defence logic shared by the zone classes named in the XmlInclude attributes:
 * geometry that places a defender inside a four-corner zone, the choice of movement and waiting
 * animations, and the random decisions to foul, intercept or move in to foul. The zone corners
 * come only from the overridable GetZone1 to GetZone5, and GetZoneDeDefensePourLeJoueur mirrors
 * them when the team defends on the right. GetPositionDansLaZone walks in unit steps from a start
 * point toward a target and keeps the last point still inside the zone; PositionEstimee and the
 * match logic build on it. The foul and interception overrides read the match state through the
 * request's Parent, turn player attributes into a percentage with polynomials, and let
 * CoefficientsPourBorner force or forbid the outcome.
 */
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Xml.Serialization;

namespace LibMETIER.Systemes.ElementsSystemes.Defense
{
    /// <summary>
    /// XmlInclude lets XmlSerializer recognise the four derived zone classes when an instance of
    /// one of them is found where a DefenseDeZone is declared.
    /// </summary>
    [XmlRoot("Def2z", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    [XmlInclude(typeof(Zone.Zone131)), XmlInclude(typeof(Zone.Zone23)), XmlInclude(typeof(Zone.Zone32)), XmlInclude(typeof(Zone.ZonePress))]
    public class DefenseDeZone : FondamentalDefensif
    {
        /// <summary>
        /// Public read/write, so XmlSerializer writes and reads it with the object; nothing in this
        /// class reads it.
        /// </summary>
        public int PosteDeDefense { get; set; }
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to rebuild the object.
        /// </summary>
        public DefenseDeZone() { }

        /// <summary>
        /// Turns the player's defensive aggressiveness into a distance and shifts a position by it,
        /// on the side given by the score's IsDroite flag.
        /// </summary>
        protected Position GetPositionMalusFromAgressivite(ReqFaitTonBoulotJoueur req, Position _posInitiale, Position _posFinale)
        {
            double agressivite = req.JoueurConcerne.AgressiviteDefensive;
            // Cubic in aggressiveness: at 0 the malus is 20.13187; at 50 it is 1.0198 - 4.2083 -
            // 4.7686 + 20.1319, about 12.17, so within the usual range a higher aggressiveness
            // gives a smaller shift.
            double malus = (8.158508e-06 * agressivite * agressivite * agressivite) - 0.001683317 * agressivite * agressivite - 0.0953713 * req.JoueurConcerne.AgressiviteDefensive + 20.13187;
            bool isDroite = req.Parent.Score.IsDroite;
            // The malus is passed as the norm argument together with the start and end positions;
            // how the shift is applied is left to DecalerPositionSelonNorme.
            return Position.DecalerPositionSelonNorme(_posInitiale, _posFinale, malus, isDroite);
        }

        /// <summary>
        /// The reference point is the ball's last recorded position.
        /// </summary>
        protected Position GetPositionDeReference(ReqFaitTonBoulotJoueur req)
        {
            return req.Parent.BallonDuMatch.GetLastPosition();
        }

        /// <summary>
        /// Returns the first attacker, in roster order, whose last position lies inside the zone
        /// polygon, or null when none of them does.
        /// </summary>
        protected Position GetPositionOffensePlayerInMyZone(Position[] limiteZone, byte rang_equipe_attaque, MatchJoue parent)
        {
            // Reads indices 0 to 4 directly, so the attacking team must have at least five
            // players.
            for (int i = 0; i < 5; i++)
            {
                Position positionAdversaire = parent.Equipes[rang_equipe_attaque].Joueurs[i].GetLastPosition();
                if (Position.IsPositionDansLaZone(positionAdversaire, limiteZone)) return positionAdversaire;
            }
            return null;
        }

        /// <summary>
        /// Starts at the defender's last position and moves in steps of length 1 toward
        /// _positionMinimale, keeping the last step that is still inside limitesZone. The walk
        /// stops at the first step that falls outside.
        /// </summary>
        protected Position GetPositionDansLaZone(ReqFaitTonBoulotJoueur req, Position _positionMinimale, Position[] limitesZone)
        {
            // This copy is what comes back when the first step is already outside the zone, when
            // both points coincide (distance 0, so no steps), or when an exception is caught.
            Position posAAtteindre = new Position(_positionMinimale);
            try
            {
                Position posJoueur = req.JoueurConcerne.GetLastPosition();

                double lMaxDuVecteur = 1;
                double X1 = _positionMinimale.X;
                double Y1 = _positionMinimale.Y;
                double X2 = posJoueur.X;
                double Y2 = posJoueur.Y;
                // The step count is the distance rounded up, so the last step can pass the target
                // by less than one unit.
                double dX = (X1 - X2) * (X1 - X2);
                double dY = (Y1 - Y2) * (Y1 - Y2);
                double distance = Math.Sqrt(dX + dY);
                double nbPointsHorizontauxDansTheorie = distance / lMaxDuVecteur;
                int nbPointsHorizontaux = Convert.ToInt32(Math.Ceiling(nbPointsHorizontauxDansTheorie));
                // Xt holds the Y difference and Yt the X difference, so Xt / Yt is the slope dy/dx
                // of the line through the two points.
                double Xt = Y1 - Y2;
                double Yt = X1 - X2;
                double coefDir;
                // y = ax + b
                if (Yt == 0 || Xt == 0) { coefDir = 0; }
                else
                {
                    // When either difference is 0 the slope is forced to 0: a horizontal line is
                    // then stepped along X, and a vertical one is handled by the Yt == 0 branch
                    // below.
                    coefDir = Xt / Yt;
                }
                // Intercept of the line y = coefDir * x + b through the defender's point (X2, Y2),
                // the point the walk starts from.
                double b = Y2 - (coefDir * X2);
                // Calcul du point

                double xNew = 0;
                double yNew = 0;
                bool checkPointFront = false;

                double Xp = 0, Yp = 0;

                // The X step is 1 / sqrt(1 + a²), so each step along the line has length 1.
                // Example: from (0,0) toward (3,4) the slope is 4/3 and the X step is 0.6; the
                // five steps reach (0.6,0.8), (1.2,1.6), … (3,4).
                double coefMax = 1 + (coefDir * coefDir);
                coefMax = Math.Sqrt(coefMax);
                coefMax = lMaxDuVecteur / coefMax;

                // Check de chacun des points horizontaux
                for (int i = 1; i <= nbPointsHorizontaux && checkPointFront == false; i++)
                {
                    // Si le prochain point est le premier
                    if (i == 1)
                    {
                        // The first step starts from the defender, and each later step starts from
                        // the previous point.
                        Xp = X2;
                        Yp = Y2;
                    }
                    // Sinon
                    else
                    {
                        Xp = xNew;
                        Yp = yNew;
                    }
                    // Si le joueur est plus à droite que le but
                    if (X1 < X2)
                    {
                        // A target to the left means X decreases; Y is always recomputed from the
                        // line, never accumulated, so rounding errors do not build up.
                        xNew = Xp - (coefMax);
                        yNew = coefDir * xNew + b;
                    }
                    // Sinon, si le joueur est aligné verticalement
                    else if (Yt == 0)
                    {
                        // On a vertical line the slope is 0 and the step is 1, so only Y moves, up
                        // or down toward Y1.
                        xNew = Xp;
                        // Si le joueur est plus bas que le but
                        if (Y1 > Y2) yNew = Yp + coefMax;
                        // Sinon
                        else yNew = Yp - coefMax;
                    }
                    // Sinon
                    else
                    {
                        xNew = Xp + (coefMax);
                        yNew = coefDir * xNew + b;
                    }

                    // Each candidate is kept only while it lies inside the zone, so the result
                    // never leaves the polygon unless the starting copy was already outside it.
                    Position posApproxi = new Position(xNew, yNew);
                    // Si on est sur le terrain
                    if (Position.IsPositionDansLaZone(posApproxi, limitesZone))
                    {
                        // On le sauvegarde
                        posAAtteindre = new Position(posApproxi);
                    }
                    // Sinon
                    else { checkPointFront = true; } // On a franchi les limites du terrain, on arrête le calcul pour éviter de sauvegarder une position hors du terrain
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetPositionDansLaZone")); }
            // On an exception the message is logged through Monitoring and the last point kept so
            // far is still returned.
            return posAAtteindre;
        }

        /// <summary>
        /// Same unit-step walk as the overload above, but it starts from the centre of the zone
        /// instead of from the defender, so the result is where the line from the centre toward
        /// _positionMinimale leaves the zone.
        /// </summary>
        protected Position GetPositionDansLaZone(Position _positionMinimale, Position[] limitesZone)
        {
            Position posAAtteindre = new Position(_positionMinimale);
            try
            {
                // Depends on GetPositionAuCentreDeLaZone, so the zone corners must be filled in;
                // with the base GetZone methods they are all null.
                Position posJoueur = Position.GetPositionAuCentreDeLaZone(limitesZone);

                double lMaxDuVecteur = 1;
                double X1 = _positionMinimale.X;
                double Y1 = _positionMinimale.Y;
                double X2 = posJoueur.X;
                double Y2 = posJoueur.Y;
                double dX = (X1 - X2) * (X1 - X2);
                double dY = (Y1 - Y2) * (Y1 - Y2);
                double distance = Math.Sqrt(dX + dY);
                double nbPointsHorizontauxDansTheorie = distance / lMaxDuVecteur;
                int nbPointsHorizontaux = Convert.ToInt32(Math.Ceiling(nbPointsHorizontauxDansTheorie));
                double Xt = Y1 - Y2;
                double Yt = X1 - X2;
                double coefDir;
                // y = ax + b
                if (Yt == 0 || Xt == 0) { coefDir = 0; }
                else
                {
                    coefDir = Xt / Yt;
                }
                double b = Y2 - (coefDir * X2);
                // Calcul du point

                double xNew = 0;
                double yNew = 0;
                bool checkPointFront = false;

                double Xp = 0, Yp = 0;

                double coefMax = 1 + (coefDir * coefDir);
                coefMax = Math.Sqrt(coefMax);
                coefMax = lMaxDuVecteur / coefMax;

                // Check de chacun des points horizontaux
                for (int i = 1; i <= nbPointsHorizontaux && checkPointFront == false; i++)
                {
                    // Si le prochain point est le premier
                    if (i == 1)
                    {
                        Xp = X2;
                        Yp = Y2;
                    }
                    // Sinon
                    else
                    {
                        Xp = xNew;
                        Yp = yNew;
                    }
                    // Si le joueur est plus à droite que le but
                    if (X1 < X2)
                    {
                        xNew = Xp - (coefMax);
                        yNew = coefDir * xNew + b;
                    }
                    // Sinon, si le joueur est aligné verticalement
                    else if (Yt == 0)
                    {
                        xNew = Xp;
                        // Si le joueur est plus bas que le but
                        if (Y1 > Y2) yNew = Yp + coefMax;
                        // Sinon
                        else yNew = Yp - coefMax;
                    }
                    // Sinon
                    else
                    {
                        xNew = Xp + (coefMax);
                        yNew = coefDir * xNew + b;
                    }

                    Position posApproxi = new Position(xNew, yNew);
                    // Si on est sur le terrain
                    if (Position.IsPositionDansLaZone(posApproxi, limitesZone))
                    {
                        // On le sauvegarde
                        posAAtteindre = new Position(posApproxi);
                    }
                    // Sinon
                    else { checkPointFront = true; } // On a franchi les limites du terrain, on arrête le calcul pour éviter de sauvegarder une position hors du terrain
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetPositionDansLaZone")); }
            return posAAtteindre;
        }

        /// <summary>
        /// Estimates where the defender for a given post would stand for a given ball position: it
        /// walks from the centre of that post's zone toward the ball, stops at the zone edge, then
        /// applies a fixed offset.
        /// </summary>
        public Position PositionEstimee(Position balle, int poste, bool droite)
        {
            Position posAAtteindre = null;
            try
            {
                Position positionJoueur = balle;
                double X1 = positionJoueur.X;
                double Y1 = positionJoueur.Y;
                // The zone is mirrored when droite is true, so the same post gives opposite
                // corners on each side of the court.
                Position[] limitesZone = GetZoneDeDefensePourLeJoueur(poste, droite);
                Position posJoueur = Position.GetPositionAuCentreDeLaZone(limitesZone);
                Position posJoueurTmp = new Position(positionJoueur);
                // The ball position is passed as the target, so the result is the farthest point
                // toward the ball that is still inside the zone.
                posJoueur = new Position(GetPositionDansLaZone(posJoueurTmp, limitesZone));
                // Both sides subtract 0.55 from Y; only the sign of the X offset depends on the
                // side. Example: a point (10, 5) becomes (10.55, 4.45) on the right and (9.45,
                // 4.45) on the left.
                if (droite){ posJoueur.X += 0.55; posJoueur.Y -= 0.55; }
                else{posJoueur.X -= 0.55;posJoueur.Y -= 0.55;}
                posAAtteindre = new Position(posJoueur.X, posJoueur.Y);
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionEstimee")); }
            // Null if anything above threw, so callers must check the result.
            return posAAtteindre;
        }
        
        /// <summary>
        /// The base versions of GetZone1 to GetZone5 each return a new array of four null corners;
        /// a derived defence has to override them to give real zones.
        /// </summary>
        public virtual Position[] GetZone5()
        {
            return new Position[4];
        }
        public virtual Position[] GetZone4()
        {
            return new Position[4];
        }
        public virtual Position[] GetZone3()
        {
            return new Position[4];
        }
        public virtual Position[] GetZone2()
        {
            return new Position[4];
        }
        public virtual Position[] GetZone1()
        {
            return new Position[4];
        }
        /// <summary>
        /// Picks the zone of post 1 to 5 and, when the match score says the team is on the right,
        /// mirrors it; any other post number keeps an array of four null corners.
        /// </summary>
        protected virtual Position[] GetZoneDeDefensePourLeJoueur(ReqFaitTonBoulotJoueur req, int joueur)
        {
            Position[] Corners = new Position[4];
            try
            {
                Position[] Zone = new Position[4];
                // Posts are numbered from 1, not 0; values outside 1 to 5 match no case.
                switch (joueur)
                {
                    case 1:
                        Zone = GetZone1();
                        break;
                    case 2:
                        Zone = GetZone2();
                        break;
                    case 3:
                        Zone = GetZone3();
                        break;
                    case 4:
                        Zone = GetZone4();
                        break;
                    case 5:
                        Zone = GetZone5();
                        break;
                }

                // Si nous sommes côté droit, inverser les positions
                if (req.Parent.Score.IsDroite)
                {
                    // Each corner is mirrored and corners 0/1 swap places with 2/3, so the corner
                    // order stays the same as on the left after the flip.
                    Corners[2] = LibMETIER.Matchs.Match.InverserCoordonnees(Zone[0]);
                    Corners[3] = LibMETIER.Matchs.Match.InverserCoordonnees(Zone[1]);
                    Corners[0] = LibMETIER.Matchs.Match.InverserCoordonnees(Zone[2]);
                    Corners[1] = LibMETIER.Matchs.Match.InverserCoordonnees(Zone[3]);
                }
                // Sinon tout simplement:
                else
                    Corners = Zone;
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + "PosDef :" + joueur + " > " + MethodInfoHelper.GetCurrentMethod("GetZoneDeDefensePourLeJoueur")); }
            // On the left side the array returned by GetZoneN is returned as is. If mirroring
            // throws, the error is logged and a partly filled array comes back.
            return Corners;
        }

        /// <summary>
        /// Same selection and mirroring as the overload above, but the side comes from the droite
        /// argument instead of the match, so it can run without a request (PositionEstimee uses
        /// it).
        /// </summary>
        protected Position[] GetZoneDeDefensePourLeJoueur(int poste, bool droite)
        {
            Position[] Corners = new Position[4];
            try
            {
                Position[] Zone = new Position[4];
                switch (poste)
                {
                    case 1:
                        Zone = GetZone1();
                        break;
                    case 2:
                        Zone = GetZone2();
                        break;
                    case 3:
                        Zone = GetZone3();
                        break;
                    case 4:
                        Zone = GetZone4();
                        break;
                    case 5:
                        Zone = GetZone5();
                        break;
                }

                // Si nous sommes côté droit, inverser les positions
                if (droite)
                {
                    Corners[2] = LibMETIER.Matchs.Match.InverserCoordonnees(Zone[0]);
                    Corners[3] = LibMETIER.Matchs.Match.InverserCoordonnees(Zone[1]);
                    Corners[0] = LibMETIER.Matchs.Match.InverserCoordonnees(Zone[2]);
                    Corners[1] = LibMETIER.Matchs.Match.InverserCoordonnees(Zone[3]);
                }
                // Sinon tout simplement:
                else
                    Corners = Zone;
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetZoneDeDefensePourLeJoueur")); }
            return Corners;
        }

        /// <summary>
        /// Chooses the run or shuffle animation, its duration and the point to face, then always
        /// passes them to MettreAJourLAnimationChoisie, even when an exception was caught.
        /// </summary>
        protected void ChoisirAnimationDeDeplacement(double _vitesse, Position _pointRegarde, bool isDansSaZone, Position _posInitiale, Position _posAAtteindre, Position _posDeLaBalle, bool AttaqueADroite)
        {
            LibTRANSVERSE.Classes.AnimationDetails animation = LibCONSTANTES.Matchs.Representations_CONSTANTES.CourseNormaleSansBallon;
            float tempsAnimation = 0;
            Position pointAFixerPourSens = null;
            try
            {
                // In a long simulation nothing is computed, and the default running animation is
                // applied with duration 0 and no point to face.
                if (!IsSimulationLongue)
                {
                    // Outside its zone the defender faces _pointRegarde; inside, this is replaced
                    // by the ball.
                    pointAFixerPourSens = new Position(_pointRegarde);
                    // Si je suis dans ma zone, mon regard est toujours fixé sur la balle//
                    if (isDansSaZone)
                    {
                        // Le joueur va regardé la balle et pour se faire il va calculer l'angle//
                        pointAFixerPourSens = _posDeLaBalle;
                        // Création du vecteur du deplacement //
                        LibTRANSVERSE.Classes.Position vecteurDeplacementDefenseur = new LibTRANSVERSE.Classes.Position(_posInitiale.X - _posAAtteindre.X, _posInitiale.Y - _posAAtteindre.Y, _posInitiale.Z - _posAAtteindre.Z);
                        // Création du vecteur de directrion de la balle //
                        LibTRANSVERSE.Classes.Position vecteurDirectionBalle = new LibTRANSVERSE.Classes.Position(_posInitiale.X - _posDeLaBalle.X, _posInitiale.Y - _posDeLaBalle.Y, _posInitiale.Z - _posDeLaBalle.Z);
                        // Calcul angle entre deux vecteurs //
                        var dot_pdt = vecteurDeplacementDefenseur.X * vecteurDirectionBalle.X + vecteurDeplacementDefenseur.Y * vecteurDirectionBalle.Y;
                        // The dot product uses only X and Y, and its quotient by the norms is the
                        // cosine of the angle between "start minus target" and "start minus ball".
                        // If either vector has zero length the quotient is NaN, all the range
                        // tests fail, and the final else branch runs.
                        var det_pdt = LibTRANSVERSE.Classes.Position.RetourneNormeDUnVecteur(vecteurDeplacementDefenseur) * LibTRANSVERSE.Classes.Position.RetourneNormeDUnVecteur(vecteurDirectionBalle);
                        // Angle entre les deux vecteurs // 
                        var Angle = dot_pdt / det_pdt;
                        // Angle final //
                        var AngleEnfin = (Math.Acos(Angle)) * 180 / Math.PI;
                        // Selon la situation du joueur le faire s'orienter vers la balle //
                        if ((AngleEnfin > 30) && (AngleEnfin < 150))
                        {
                            // From 30° to 150°, exclusive, the move is sideways to the ball, so a
                            // side shuffle is chosen from the direction of movement. Example:
                            // vectors (1,0) and (0,1) give cos 0, which is 90°.
                            tempsAnimation = 1.2f;
                            animation = ChoisirAnimationDePasChasses(_posInitiale, _posDeLaBalle, vecteurDeplacementDefenseur, AttaqueADroite);
                        }
                        else if (AngleEnfin < 30)
                        {
                            tempsAnimation = 1.2f;
                            animation = LibCONSTANTES.Matchs.Representations_CONSTANTES.PasChassesArriereSansBallon;
                        }
                        else if (AngleEnfin > 150)
                        {
                            tempsAnimation = 1.2f;
                            animation = LibCONSTANTES.Matchs.Representations_CONSTANTES.PasChassesAvanceSansBallon;
                        }
                        else
                        {
                            // Choix compris entre un pas chassé ou un tirant //
                            ChoisirAnimationDePasChasses(_posInitiale, _posDeLaBalle, vecteurDeplacementDefenseur, AttaqueADroite);
                        }
                    }
                    // Sinon selon la vitesse //
                    else
                    {
                        // Speed bands are the speed constants 0 to 3 plus margins of 0.2, 0.5, 0.5
                        // and 0.3, tested in order; the first band that fits wins.
                        if (_vitesse <= LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetVitesseMs(0) + 0.2)
                        {
                            animation = LibCONSTANTES.Matchs.Representations_CONSTANTES.MarcheSansBallon;
                            // The duration is the speed divided by a factor that grows with the
                            // band (1.5, 2.0, 3.2, 4.8, 6.1). Example: speed 3.0 in the fourth
                            // band gives 3.0 / 4.8 = 0.625.
                            tempsAnimation = (float)_vitesse / 1.5f;
                        }
                        else if (_vitesse <= LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetVitesseMs(1) + 0.5)
                        {
                            animation = LibCONSTANTES.Matchs.Representations_CONSTANTES.CourseLenteSansBallon;
                            tempsAnimation = (float)_vitesse / 2.0f;
                        }
                        else if (_vitesse <= LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetVitesseMs(2) + 0.5)
                        {
                            animation = LibCONSTANTES.Matchs.Representations_CONSTANTES.CourseNormaleSansBallon;
                            tempsAnimation = (float)_vitesse / 3.2f;
                        }
                        else if (_vitesse <= LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetVitesseMs(3) + 0.3)
                        {
                            animation = LibCONSTANTES.Matchs.Representations_CONSTANTES.CourseNormaleSansBallon;
                            tempsAnimation = (float)_vitesse / 4.8f;
                        }
                        else
                        {
                            animation = LibCONSTANTES.Matchs.Representations_CONSTANTES.CourseRapideSansBallon;
                            tempsAnimation = (float)_vitesse / 6.1f;
                        }
                    }
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirAnimationDeDeplacement")); }
            // Called outside the try so that an animation is always set, falling back to the
            // defaults chosen at the top.
            MettreAJourLAnimationChoisie(animation, pointAFixerPourSens, tempsAnimation);
        }

        /// <summary>
        /// Chooses the left or right side shuffle from the sign of X / Y of the movement vector. A
        /// positive ratio gives left; a negative ratio, or Y = 0 (ratio left at 0), gives right.
        /// </summary>
        private LibTRANSVERSE.Classes.AnimationDetails ChoisirAnimationDePasChasses(Position _posActuelleDuDefenseur, Position _positionDeLaBalle, Position VecteurDeplacementDefenseur, bool AttaqueADroite)
        {
            LibTRANSVERSE.Classes.AnimationDetails animation = LibCONSTANTES.Matchs.Representations_CONSTANTES.AttendreSansBallonDef;

            //Angle entre le vecteur de déplacement du Defenseur et le Y
            double hypoth = 0;
            // Guards the division; with no Y movement the ratio stays 0 and so falls to the right
            // shuffle. Example: (2,1) gives 2, left; (-2,1) gives -2, right.
            if (VecteurDeplacementDefenseur.Y != 0)
                hypoth = VecteurDeplacementDefenseur.X / VecteurDeplacementDefenseur.Y;
            //Atk à droite
            if (AttaqueADroite)
            {
                //il va à droite
                if (hypoth > 0)
                    animation = LibCONSTANTES.Matchs.Representations_CONSTANTES.PasChassesGaucheSansBallon;
                //Il va à gauche
                else
                    animation = LibCONSTANTES.Matchs.Representations_CONSTANTES.PasChassesDroiteSansBallon;
            }
            else
            {
                //Il avance à droite
                if (hypoth > 0)
                    animation = LibCONSTANTES.Matchs.Representations_CONSTANTES.PasChassesGaucheSansBallon;
                //il va à gauche
                else
                    animation = LibCONSTANTES.Matchs.Representations_CONSTANTES.PasChassesDroiteSansBallon;
            }
            // The initial waiting animation is replaced in every branch, so it is never returned.
            return animation;
        }

        /// <summary>
        /// Sets a one-second waiting stance that faces the attacker; it picks inner or outer from
        /// the match's inside test, then left or right from the court half.
        /// </summary>
        protected void ChoisirAnimationDAttente(MatchJoue parent, Position _posActuelleDuDefenseur, Position _positionDeLAttaquant, bool droite)
        {  
            // The left/right choice is mirrored by side: on the right, the upper half (Y above
            // half the court height) gives left; on the left, it gives right. A Y exactly at half
            // height counts as the lower half.
            if (parent.EstCeQueLeJoueurEstALInterieur(_posActuelleDuDefenseur, droite))
            {
                if (droite && _posActuelleDuDefenseur.Y > LibCONSTANTES.Matchs.Terrain_CONSTANTES.DimensionTerrainHauteur / 2)
                    MettreAJourLAnimationChoisie(LibCONSTANTES.Matchs.Representations_CONSTANTES.AttendreSansBallonDefenseInterieureGauche, _positionDeLAttaquant, 1);
                else if (droite)
                    MettreAJourLAnimationChoisie(LibCONSTANTES.Matchs.Representations_CONSTANTES.AttendreSansBallonDefenseInterieureDroite, _positionDeLAttaquant, 1);
                else if (_posActuelleDuDefenseur.Y > LibCONSTANTES.Matchs.Terrain_CONSTANTES.DimensionTerrainHauteur / 2)
                    MettreAJourLAnimationChoisie(LibCONSTANTES.Matchs.Representations_CONSTANTES.AttendreSansBallonDefenseInterieureDroite, _positionDeLAttaquant, 1);
                else
                    MettreAJourLAnimationChoisie(LibCONSTANTES.Matchs.Representations_CONSTANTES.AttendreSansBallonDefenseInterieureGauche, _positionDeLAttaquant, 1);
            }
            else
            {
                if (droite && _posActuelleDuDefenseur.Y > LibCONSTANTES.Matchs.Terrain_CONSTANTES.DimensionTerrainHauteur / 2)
                    MettreAJourLAnimationChoisie(LibCONSTANTES.Matchs.Representations_CONSTANTES.AttendreSansBallonDefenseExterieureGauche, _positionDeLAttaquant, 1);
                else if (droite)
                    MettreAJourLAnimationChoisie(LibCONSTANTES.Matchs.Representations_CONSTANTES.AttendreSansBallonDefenseExterieureDroite, _positionDeLAttaquant, 1);
                else if (_posActuelleDuDefenseur.Y > LibCONSTANTES.Matchs.Terrain_CONSTANTES.DimensionTerrainHauteur / 2)
                    MettreAJourLAnimationChoisie(LibCONSTANTES.Matchs.Representations_CONSTANTES.AttendreSansBallonDefenseExterieureDroite, _positionDeLAttaquant, 1);
                else
                    MettreAJourLAnimationChoisie(LibCONSTANTES.Matchs.Representations_CONSTANTES.AttendreSansBallonDefenseExterieureGauche, _positionDeLAttaquant, 1);
            }
        }
        
        /// <summary>
        /// Decides whether this defender commits a foul. It finds the target opponent, requires a
        /// distance under 1.7, computes a percentage, lets the bounding coefficients force or
        /// forbid it, and then calls FaireUneFaute.
        /// </summary>
        protected override RepFaitTonBoulotJoueur EstCeQueJeFaisUneFaute(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            try
            {
                // Only while time is running, and either when the team is set to foul straight
                // away or when the 24-second clock is strictly between 2000 and 18000.
                if (req.Parent.Score.IsTempsDefileActuellement && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement || (req.Parent.Score.Horloge24 > 2000 && req.Parent.Score.Horloge24 < 18000)))
                {
                    int idJoueurAssociéAMaFaute = 0; // Index du joueur que je veux tacler ou accrocher
                    double distanceMin = 500;
                    // Recup la position du joueur
                    bool simulerUneFauteDirectement = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement;
                    byte RangEquipeAdverse = req.RangEquipeAdverse;
                    Position posDuJoueurConcerne = req.JoueurConcerne.GetLastPosition();
                    LibMETIER.Matchs.Joue.JoueurMatchJoue adversaireAProximite = null;
                    // Pour chaque adversaire
                    for (int i = 0; i < 5; i++)
                    {
                        // Recup la pos de l'adversaire
                        adversaireAProximite = req.Parent.Equipes[RangEquipeAdverse].Joueurs[i];
                        // Si la distance entre ces derniers est plus faible que la précédente
                        // et qu'il a la balle alors on met à jour
                        double distance = Position.RetourneDistanceEntreDeuxPositions(posDuJoueurConcerne, adversaireAProximite.GetLastPosition());
                        // In normal mode the nearest opponent wins; ties keep the lower index.
                        if (distance < distanceMin && !simulerUneFauteDirectement)
                        {
                            // On met à jour
                            distanceMin = distance;
                            idJoueurAssociéAMaFaute = i;
                        }
                        else if (simulerUneFauteDirectement && adversaireAProximite.GetObjectifARealiserEnCours().ElementDESystemeAAccomplir.DoitPossederLaBalle)
                        {
                            // In forced mode the opponent whose current objective needs the ball
                            // is taken whatever its distance; if several do, the last one wins. If
                            // none does, distanceMin stays 500 and no foul follows.
                            distanceMin = distance;
                            idJoueurAssociéAMaFaute = i;
                        }
                    }
                    // Si la distance est en dessous d'un certain seuil
                    if (distanceMin < 1.7)
                    {
                        // Calcule la possibilite de faire une faute
                        int VarAgressivite = req.JoueurConcerne.AgressiviteDefensive;
                        int VarTechAccroch = req.JoueurConcerne.ObjetJoueur.Attributs.ExperienceMatch;
                        double VarFatigue = req.JoueurConcerne.Fatigue;
                        double proba = 40;
                        // Quartic fits of fatigue, match experience and aggressiveness; at 0
                        // fatigue and 0 experience the first two give 2.8228 and 2.0533, and
                        // aggressiveness 50 gives about 0.807.
                        double coefFatigue = 0.0000000215418377 * VarFatigue * VarFatigue * VarFatigue * VarFatigue - 0.0000033953684200 * VarFatigue * VarFatigue * VarFatigue + 0.000178369437 * VarFatigue * VarFatigue - 0.0236014374 * VarFatigue + 2.82279904;
                        double coefExperienceMatch = -0.00002605409490 * VarTechAccroch * VarTechAccroch * VarTechAccroch * VarTechAccroch + 0.0011298886200 * VarTechAccroch * VarTechAccroch * VarTechAccroch - 0.0128308779 * VarTechAccroch * VarTechAccroch - 0.0517658269 * VarTechAccroch + 2.05328818;
                        double coefAgressivite = 0.0000000662218169 * VarAgressivite * VarAgressivite * VarAgressivite * VarAgressivite - 0.0000150984001 * VarAgressivite * VarAgressivite * VarAgressivite + 0.0011066645 * VarAgressivite * VarAgressivite - 0.0120164327 * VarAgressivite + 0.114551549;
                        // Worked total with those values and coefBallon 1: 0.96 × 40 × 0.807 ×
                        // 2.053 × 2.823, about 179.6, which is passed to
                        // GetReussiteFromPourcentage100000.
                        double coefBallon = 1;
                        // Si c'est pas lui qui a la balle
                        if ((req.Parent.GetRangDuJoueurQuiALaBalle() != idJoueurAssociéAMaFaute) && (!(req.Parent.Aleatoire.Next(0, 5) == 1)))
                        { // On malus
                            // Next(0,5) returns 0 to 4, so in one case out of five a target who is
                            // not the ball holder keeps the full coefficient.
                            coefBallon = 0.5;
                        }
                        // Je tente ma faute
                        bool needMyFaute = req.Parent.GetReussiteFromPourcentage100000((0.96 * proba * coefAgressivite * coefExperienceMatch * coefFatigue * coefBallon));
                        // A required foul overrides the random draw; the forbidden check is only
                        // reached when no foul is required.
                        if (req.Parent.CoefficientsPourBorner.UneFauteEstElleNecessaire(req))
                            needMyFaute = true;
                        else if (req.Parent.CoefficientsPourBorner.UneFauteEstElleInterdite(req))
                            needMyFaute = false;
                        // A non-short-circuit OR of two bools, so forced mode fouls even when the
                        // foul was forbidden.
                        if (needMyFaute | simulerUneFauteDirectement )
                        { // Réussi
                            // The opponent index is 0-based and the rank passed on is 1-based,
                            // hence the + 1.
                            rep = FaireUneFaute(idJoueurAssociéAMaFaute + 1, req, rep);
                        }
                    }
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueJeFaisUneFaute")); }
            return rep;
        }

        /// <summary>
        /// Decides whether this defender steals the ball from the carrier: it needs the clock
        /// window, a known carrier closer than 1.8, and a successful draw or a forced interception.
        /// Unlike the other overrides, no exception is caught here, so errors reach the caller.
        /// </summary>
        protected override RepFaitTonBoulotJoueur EstCeQueJeFaisUneInterception(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            // The clock window is wider than for fouls: its upper bound is 21000 instead of 18000,
            // and there is no forced mode.
            if (req.Parent.Score.IsTempsDefileActuellement && req.Parent.Score.Horloge24 > 2000 && req.Parent.Score.Horloge24 < 21000)
            {
                int rangAdversaireQuiALaBalle = req.Parent.GetRangDuJoueurQuiALaBallePourInterception();
                int rangAdversaire = req.Parent.GetRangEquipeQuiALaBalle();
                // A rank of -1 means no carrier can be intercepted, and the method then returns
                // rep unchanged.
                if (rangAdversaireQuiALaBalle > -1)
                {
                    Position posDuJoueurConcerne = req.JoueurConcerne.GetLastPosition();
                    if (Position.RetourneDistanceEntreDeuxPositions(posDuJoueurConcerne, req.Parent.Equipes[rangAdversaire].Joueurs[rangAdversaireQuiALaBalle].GetLastPosition()) < 1.8)
                    {
                        // Evaluation
                        // Calcule la possibilite de faire une intercepte
                        int VarAgressivite = req.JoueurConcerne.AgressiviteDefensive;
                        int VarTechIntercept = req.JoueurConcerne.ObjetJoueur.Attributs.InterceptionMatch;
                        double proba = 50;
                        // At interception skill 0 and aggressiveness 0 the coefficients are 0.2732
                        // and 0.1855, so the percentage is 50 × 0.2732 × 0.1855, about 2.53.
                        double coefExperienceMatch = 0.0000119151962 * VarTechIntercept * VarTechIntercept * VarTechIntercept * VarTechIntercept - 0.000219971709 * VarTechIntercept * VarTechIntercept * VarTechIntercept + 0.00110429554 * VarTechIntercept * VarTechIntercept + 0.0600307129 * VarTechIntercept + 0.273213364;
                        double coefAgressivite = 0.0000000434089119 * VarAgressivite * VarAgressivite * VarAgressivite * VarAgressivite - 0.00000224895365000 * VarAgressivite * VarAgressivite * VarAgressivite + 0.000054297635 * VarAgressivite * VarAgressivite + 0.0079055768 * VarAgressivite + 0.185531614;

                        // The pressing zone raises the percentage by 2%, for example from 2.53 to
                        // about 2.59.
                        bool isZonePress = this is LibMETIER.Systemes.ElementsSystemes.Defense.Zone.ZonePress;
                        double press = 1;
                        if (isZonePress)
                            press = 1.02;
                        var probaresult = proba * coefAgressivite * coefExperienceMatch * press;

                        // Je tente mon intercept
                        bool needMyInterceptAJoueur = req.Parent.GetReussiteFromPourcentage100000(probaresult);
                        // As for fouls, a required interception wins over the draw, and the
                        // forbidden check only runs when none is required.
                        if (req.Parent.CoefficientsPourBorner.UneInterceptionEstElleNecessaire(req))
                            needMyInterceptAJoueur = true;
                        else if (req.Parent.CoefficientsPourBorner.UneInterceptionEstElleInterdite(req))
                            needMyInterceptAJoueur = false;
                        if (needMyInterceptAJoueur)
                        {
                            // Je marque sur lui
                            int rangDuJoueurAIntercepter = rangAdversaireQuiALaBalle + 1;
                            if (rangDuJoueurAIntercepter > 0)
                            {
                                rep = FaireUneInterception(rangDuJoueurAIntercepter, req, rep);
                            }
                        }
                    }
                }
            }
            // Returns rep as received unless FaireUneInterception produced a new one.
            return rep;
        }

        /// <summary>
        /// When the team is set to foul straight away, sends the team-mate nearest the ball carrier
        /// to foul that carrier by putting a FaireUneFaute objective at the front of its objective
        /// list.
        /// </summary>
        protected override void RapprocheMoiPourFaireFaute(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                // Next(0,50) > 40 holds for 41 to 49, so on each call where the other conditions
                // hold it succeeds 9 times in 50 (18%).
                if (req.Parent.Score.IsTempsDefileActuellement && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement && req.Parent.Aleatoire.Next(0, 50) > 40)
                {
                    int rangJoueurQuiSeRapproche = -1;
                    int rangDuJoueurConcerne = 0;
                    byte rangEquipeAdverse = req.RangEquipeAdverse;
                    int rangPorteurBalle = -1;
                    // The carrier is the first opponent whose current objective needs the ball;
                    // the loop stops as soon as one is found.
                    for (int i = 0; i < 5 && rangPorteurBalle == -1; i++) { if (req.Parent.Equipes[rangEquipeAdverse].Joueurs[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir.DoitPossederLaBalle) rangPorteurBalle = i; }
                    // Recup la position du joueur adverse
                    double distanceMoinsGrande = 500;
                    // Without such an opponent the first opponent, index 0, is used as the
                    // reference.
                    if (rangPorteurBalle == -1) rangPorteurBalle = 0;
                    Position posDuJoueurAdverse = req.Parent.Equipes[rangEquipeAdverse].Joueurs[rangPorteurBalle].GetLastPosition();
                    // One pass finds both the team-mate nearest the carrier (ties keep the lower
                    // index) and this player's own index, matched by IdJoueur; if no id matches,
                    // the own index stays 0.
                    for (int i = 0; i < 5; i++)
                    {
                        double distance = Position.RetourneDistanceEntreDeuxPositions(req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[i].GetLastPosition(), posDuJoueurAdverse);
                        if (distance < distanceMoinsGrande)
                        {
                            distanceMoinsGrande = distance;
                            rangJoueurQuiSeRapproche = i;
                        }
                        if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur == req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur)
                            rangDuJoueurConcerne = i;
                    }
                    // Only the nearest team-mate acts, so at most one defender per call gets the
                    // foul objective.
                    if (rangJoueurQuiSeRapproche == rangDuJoueurConcerne)
                    {
                        // Je recalcul pour pas perdre le ballon
                        // Je fais un objectif faire faute
                        // Forcer le candidat à faire faute
                        LibMETIER.Systemes.ElementsSystemes.Defense.FaireUneFaute faire_faute_1 = new LibMETIER.Systemes.ElementsSystemes.Defense.FaireUneFaute(req.Parent.Equipes[rangEquipeAdverse].RechercherIdJoueurAPartirDuRang(rangPorteurBalle), rangEquipeAdverse);
                        ObjectifARealiser objectif_rs = new ObjectifARealiser();
                        objectif_rs.ElementDESystemeAAccomplir = faire_faute_1;
                        // Inserted at index 0, so it runs before the player's other objectives.
                        req.JoueurConcerne.InsererUnObjectif(objectif_rs, 0);
                    }
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RapprocheMoiPourFaireFaute")); }
        }

        /// <summary>
        /// Returns the post number, 1 to 5, whose zone centre is nearest the given position and
        /// within 2 units, or 0 when no centre is that close.
        /// </summary>
        public int JoueurSupposeLePlusProche(Position position_reference)
        {
            int numeroJoueur = 0;
            try
            {
                double distance_min = 1000;
                // Uses the unmirrored zones, so the position must be given in left-side
                // coordinates; with the base null corners, the centre computation throws and 0 is
                // returned after logging.
                Position[][] zones = { GetZone1(), GetZone2(), GetZone3(), GetZone4(), GetZone5() };
                for (int j = 0; j < zones.Length; j++)
                {
                    double distance = Position.RetourneDistanceEntreDeuxPositions(Position.GetPositionAuCentreDeLaZone(zones[j]), position_reference);
                    // Example: centres at 1.5 and 0.8 from the point give post 2 if the second is
                    // zone 2; a centre at 2.1 is never chosen, and ties keep the lower post.
                    if (distance < distance_min && distance < 2)
                    {
                        distance_min = distance;
                        numeroJoueur = j + 1;
                    }
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("JoueurSupposeLePlusProche")); }
            // 0 also means an exception was logged before any post was found.
            return numeroJoueur;
        }
    }
}
