/*
 * Drives one man-to-man defender in a basketball match simulation: each call can end in a foul, an
 * interception, a deliberate foul objective queued on the defender, or a movement or waiting
 * animation with a target position. The foul and interception checks run only while the game clock
 * is running. Each builds a percentage from polynomial curves over the defender's attributes and
 * passes it to the match's random draw. CoefficientsPourBorner can then force or forbid the result
 * before FaireUneFaute or FaireUneInterception updates the reply. The movement path reads the
 * marked attacker through req.Parent.Equipes, indexed by the opposing team rank and
 * DefenseurPosteIndex, and derives a target position. It also picks an animation that ends in
 * MettreAJourLAnimationChoisie.
 */
using System;
using System.Xml.Serialization;
using LibTRANSVERSE.Classes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Defense.Individuelle;
using LibCONSTANTES.Systemes;
using LibCONSTANTES.Matchs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Defense
{
    /// <summary>
    /// The XmlInclude attributes let XmlSerializer write and read IndivDemiTerrain and
    /// IndivToutTerrain instances wherever a DefenseIndividuelle is declared.
    /// </summary>
    [XmlRoot("DefI", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    [XmlInclude(typeof(IndivDemiTerrain))]
    [XmlInclude(typeof(IndivToutTerrain))]
    public class DefenseIndividuelle : FondamentalDefensif
    {
        #region "Fields And Properties"
        /// <summary>
        /// Public get and set, so XmlSerializer includes this value when the defence is serialised.
        /// </summary>
        public int JoueurSurLequelJeDefend { get; set; }
        #endregion

        #region "Constructors And Initializers"
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild this type.
        /// </summary>
        public DefenseIndividuelle() { }
        #endregion

        #region "Methods"
        protected double GetNormeSelonIntensite(ReqFaitTonBoulotJoueur req)
        {
            // Quadratic in defensive aggressiveness that falls as aggressiveness rises, then
            // converted to metres. For example, ag 0 gives 39.903846 and ag 50 gives 39.903846 -
            // 1.9668 - 3.4878 ≈ 34.449 before conversion. ChoisirAnimationDeDeplacement uses the
            // result as the gap between the attacker and the basket-side reference point.
            int ag = req.JoueurConcerne.AgressiviteDefensive;
            double norme = (-Math.Pow(ag, 2) * 0.00078671329 - ag * 0.069755245 + 39.903846);

            return Systemes_CONSTANTES.GetValeurEnMetres(norme);
        }
        protected double GetCoefficientDistanceCercle(double NormeEntreAttaquantEtPanier)
        {
            double ratio = 1;

            double DistanceConvertiEnPixels = Systemes_CONSTANTES.GetValeurEnPixels(NormeEntreAttaquantEtPanier);

            ratio =  1.03572724E-05 * Math.Pow(DistanceConvertiEnPixels, 2) + 0.00489111949 * DistanceConvertiEnPixels + 0.316949897;
            // Step on the attacker-to-basket distance in metres: under 3 gives 0.7, over 9 gives
            // 1.5, anything from 3 to 9 gives 1. For example, 5 m returns 1, which leaves the
            // aggressiveness gap unscaled.
            if (NormeEntreAttaquantEtPanier < 3) ratio = 0.7;
            else if (NormeEntreAttaquantEtPanier > 9) ratio = 1.5;
            else ratio = 1;
            // The returned factor stays within 0.2 to 1.5.
            if (ratio < 0.2) ratio = 0.2;
            else if (ratio > 1.5) ratio = 1.5;
            return ratio;
        }
        /// <summary>
        /// Current position of the opposing player at this defender's DefenseurPosteIndex, the
        /// attacker assigned to this defender.
        /// </summary>
        protected Position GetPositionDeReference(ReqFaitTonBoulotJoueur req)
        {
           return req.Parent.Equipes[req.RangEquipeAdverse].Joueurs[req.JoueurConcerne.DefenseurPosteIndex].CurrentPosition;
        }
        /// <summary>
        /// Returns the system element of that attacker's current objective. The movement logic
        /// reads its type for speed and destination.
        /// </summary>
        protected FondamentalBasket GetActionDeLAttaquant(ReqFaitTonBoulotJoueur req)
        {
            int indexDuJoueurAdverse = req.JoueurConcerne.DefenseurPosteIndex;
            return req.Parent.Equipes[req.RangEquipeAdverse].Joueurs[indexDuJoueurAdverse].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir;
        }

        protected override RepFaitTonBoulotJoueur EstCeQueJeFaisUneFaute(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            // A foul is considered only while time is running, and only if the team asked for a
            // deliberate foul or the 24-second clock value lies strictly between 2000 and 18000.
            if (req.Parent.Score.IsTempsDefileActuellement && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement || (req.Parent.Score.Horloge24 > 2000 && req.Parent.Score.Horloge24 < 18000)))
            {
                #region "Recherche du joueur à défendre"
                // The target index stays 0 and the distance stays 500 if no player qualifies in
                // the loop below. Since 500 is above the 1.6 threshold, no foul follows.
                int joueurIndexFaute = 0;
                // When the team asked for a deliberate foul, the target is not the nearest
                // opponent but the player whose objective requires holding the ball.
                bool FautePourTentativeAnticipee = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement;
                // On boucle sur les joueurs de l'équipe adverse au joueur concerné pour savoir lequel il défend 
                // et donc ne pas faire de faute sur les autres
                double distanceBaseLaPlusProche = 500;
                
                // On récupère la position actuelle du défenseur
                Position _positionCalculeePourLeDefenseur = req.JoueurConcerne.GetLastPosition();
                byte RangEquipeAdverse = req.RangEquipeAdverse;
                JoueurMatchJoue JoueurAdverseEnCours = null;

                // Scans all five opponents. Without a deliberate foul it keeps the nearest one
                // under 500. With one, it keeps the last opponent whose objective must possess the
                // ball and records that opponent's distance, however far away.
                for (int j = 0; j < 5; j++)
                {
                    // Joueur de l'équipe adverse
                    JoueurAdverseEnCours = req.Parent.Equipes[RangEquipeAdverse].Joueurs[j];
                    // On calcule la distance entre le joueur adverse en cours et le défenseur en cours
                    double distTmp = Position.RetourneDistanceEntreDeuxPositions(_positionCalculeePourLeDefenseur, JoueurAdverseEnCours.GetLastPosition());
                    // Si c'est plus petit que la distance enregistré et que ce n'est pas prévu de le faire exprés (Anticipation)
                    if (distTmp < distanceBaseLaPlusProche && !FautePourTentativeAnticipee)
                    {
                        // On met à jour la distance de base, donc le plus prpche
                        distanceBaseLaPlusProche = distTmp;

                        // Et on sauvegarde l'indexe du joueur le plus proche pour savoir lequel il défend
                        joueurIndexFaute = j;
                    }
                    //Sinon si c'est prévu de faire une faute (Anticipation)
                    else if (FautePourTentativeAnticipee && JoueurAdverseEnCours.GetObjectifARealiserEnCours().ElementDESystemeAAccomplir.DoitPossederLaBalle)
                    {
                        // On met à jour la distance de base, donc le plus prpche
                        distanceBaseLaPlusProche = distTmp;

                        // Et on sauvegarde l'indexe du joueur le plus proche pour savoir lequel il défend
                        joueurIndexFaute = j;
                    }
                }
                #endregion

                // Contact range: the chosen opponent must be closer than 1.6, otherwise the reply
                // is returned unchanged.
                if (distanceBaseLaPlusProche < 1.6)
                {
                    int tmp = req.JoueurConcerne.AgressiviteDefensive;
                    int tmp2 = req.JoueurConcerne.ObjetJoueur.Attributs.ExperienceMatch;

                    double fatigue = req.JoueurConcerne.Fatigue;

                    // Fixed base value that the attribute curves below multiply.
                    double Agressivite = 40;

                    // Quartic curves in fatigue (f), match experience (E) and defensive
                    // aggressiveness (G). At zero values they give 2.82279904, 2.05328818 and
                    // 0.114551549.
                    double f = 2.15418377E-08 * Math.Pow(fatigue, 4.0) - 3.39536842E-06 * Math.Pow(fatigue, 3.0) + 0.000178369437 * Math.Pow(fatigue, 2.0) - 0.0236014374 * fatigue + 2.82279904;
                    double E = -2.60540949E-05 * Math.Pow((double)tmp2, 4.0) + 0.00112988862 * Math.Pow((double)tmp2, 3.0) - 0.0128308779 * Math.Pow((double)tmp2, 2.0) - 0.0517658269 * tmp2 + 2.05328818;
                    double G = 6.62218169E-08 * Math.Pow((double)tmp, 4.0) - 1.50984001E-05 * Math.Pow((double)tmp, 3.0) + 0.0011066645 * Math.Pow((double)tmp, 2.0) - 0.0120164327 * tmp + 0.114551549;
                    // The IndivToutTerrain subclass raises the foul percentage by 2 percent
                    // through coeffTempsDefile.
                    bool domTotal = this is IndivToutTerrain;
                    double coeffTempsDefile = 1;
                    if (domTotal)
                        coeffTempsDefile = 1.02;

                    double coeffPorteurSel = 1;
                    // Fouling someone other than the ball carrier halves the percentage, except
                    // when the Next(0, 5) draw returns 1, which is one chance in five.
                    if ((req.Parent.GetRangDuJoueurQuiALaBalle() != joueurIndexFaute) && !(req.Parent.Aleatoire.Next(0, 5) == 1))
                    {
                        coeffPorteurSel = 0.50;
                    }

                    // With all attributes at zero, on the ball carrier and with the 1.02 factor
                    // unused, this gives 40 × 0.96 × 0.11455 × 2.05329 × 2.82280 ≈ 25.5.
                    double pourcentage = 1 * Agressivite * 0.96 * G * E * f * coeffPorteurSel * coeffTempsDefile;
                    bool FauteDeDefenseur = req.Parent.GetReussiteFromPourcentage100000(pourcentage);
                    // A required foul is checked first, so it wins over a forbidden one. The
                    // bounds can therefore overturn the random draw in either direction.
                    if (req.Parent.CoefficientsPourBorner.UneFauteEstElleNecessaire(req)) FauteDeDefenseur = true;
                    else if (req.Parent.CoefficientsPourBorner.UneFauteEstElleInterdite(req)) FauteDeDefenseur = false;

                    // A deliberate foul is committed whatever the draw or the bounds decided, as
                    // long as the target was within 1.6.
                    if (FauteDeDefenseur || FautePourTentativeAnticipee)
                    {
                        // FaireUneFaute receives a 1-based player index, hence the +1 on the
                        // 0-based loop index.
                        rep = FaireUneFaute(joueurIndexFaute + 1, req, rep);
                    }
                }
            }

            return rep;
        }

        protected override RepFaitTonBoulotJoueur EstCeQueJeFaisUneInterception(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            // Interceptions use a wider clock window than fouls: the 24-second value must lie
            // strictly between 2000 and 21000.
            if (req.Parent.Score.IsTempsDefileActuellement && (req.Parent.Score.Horloge24 > 2000 && req.Parent.Score.Horloge24 < 21000))
            {
                // On regarde si le défenseur est assez proche de l'attaquant
                int rangJoueurQuiALaBallePour = req.Parent.GetRangDuJoueurQuiALaBallePourInterception();
                int rangEquipeQuiALaBalle = req.Parent.GetRangEquipeQuiALaBalle();
                // A rank of -1 means no player can be intercepted. Otherwise the defender must be
                // within 1.8 of that player on the team holding the ball.
                if (rangJoueurQuiALaBallePour > -1 && Position.RetourneDistanceEntreDeuxPositions(req.JoueurConcerne.GetLastPosition(), req.Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[rangJoueurQuiALaBallePour].GetLastPosition()) < 1.8)
                {
                    int tmp = req.JoueurConcerne.AgressiviteDefensive;
                    int tmp2 = req.JoueurConcerne.ObjetJoueur.Attributs.InterceptionMatch;

                    double Base = 75;

                    // Quartic curves in interception skill (I) and aggressiveness (b). At zero
                    // values the percentage is 75 × 0.19246 × 0.27321 ≈ 3.94.
                    double I = 1.19151962E-05 * Math.Pow((double)tmp2, 4.0) - 0.000219971709 * Math.Pow((double)tmp2, 3.0) + 0.00110429554 * Math.Pow((double)tmp2, 2.0) + 0.0600307129 * tmp2 + 0.273213364;
                    double b = 8.79107484E-08 * Math.Pow((double)tmp, 4.0) - 8.54982916E-06 * Math.Pow((double)tmp, 3.0) + 0.000217578093 * Math.Pow((double)tmp, 2.0) + 0.00426270063 * tmp + 0.192462686;
                    double pourcentage = Base * b * I;

                    bool InterceptionduDefenseur = req.Parent.GetReussiteFromPourcentage100000(pourcentage);
                    // A required interception is checked first, then a forbidden one, so the
                    // bounds can overrule the draw.
                    if (req.Parent.CoefficientsPourBorner.UneInterceptionEstElleNecessaire(req)) InterceptionduDefenseur = true;
                    else if (req.Parent.CoefficientsPourBorner.UneInterceptionEstElleInterdite(req)) InterceptionduDefenseur = false;

                    if (InterceptionduDefenseur)
                    {
                        // FaireUneInterception takes a 1-based rank, like FaireUneFaute.
                        int indexJoueurInterception = rangJoueurQuiALaBallePour + 1;
                        rep = FaireUneInterception(indexJoueurInterception, req, rep);
                    }
                }
            }
            return rep;
        }
        protected override void RapprocheMoiPourFaireFaute(ReqFaitTonBoulotJoueur req)
        {
            // Only when the team wants a deliberate foul, and only on draws 41 to 49 of Next(0,
            // 50), which is 9 chances in 50 per call.
            if (req.Parent.Score.IsTempsDefileActuellement && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement && req.Parent.Aleatoire.Next(0, 50) > 40)
            {
                // On regarde si je défend sur un joueur qui peut toucher le ballon ( en posture offensive )
                byte rangEquipeAAttaque = req.Parent.GetRangEquipeQuiALaBalle();
                int idxJoueurQuiDoitCommettreUneFaute = req.JoueurConcerne.DefenseurPosteIndex;
                // The queued foul is only useful if the marked player on the team holding the ball
                // has an objective that requires holding it.
                if (req.Parent.Equipes[rangEquipeAAttaque].Joueurs[idxJoueurQuiDoitCommettreUneFaute].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir.DoitPossederLaBalle)
                {
                    FaireUneFaute element = new FaireUneFaute(req.Parent.Equipes[rangEquipeAAttaque].RechercherIdJoueurAPartirDuRang(idxJoueurQuiDoitCommettreUneFaute), rangEquipeAAttaque);
                    ObjectifARealiser idd = new ObjectifARealiser() { ElementDESystemeAAccomplir = element };
                    // Inserting at position 0 puts the foul objective ahead of the defender's
                    // other objectives.
                    req.JoueurConcerne.InsererUnObjectif(idd, 0);
                }
            }
        }

        /// <summary>
        /// Returns the defender's target position and selects an animation from the attacker's
        /// speed, destination and direction relative to the basket. If anything throws, the
        /// exception is logged and the last value held in _positionCalculeePourLeDefenseur is
        /// returned.
        /// </summary>
        protected Position ChoisirAnimationDeDeplacement(Position _posActuelleDuDefenseur, Position _positionDeLAttaquant, FondamentalBasket actionDeLAttaquant, Position _positionCalculeePourLeDefenseur, Position _positionDuPanier, bool AttaqueADroite, ReqFaitTonBoulotJoueur req)
        {
            try
            {
                // ============================================
                // CHOIX DE L'ANIMATION EN FONCTION DE LA VITESSE
                // ============================================

                // Position du paquet d'eau de l'attaquant ( là où il va aller )
                Position submurge = new Position(_positionDeLAttaquant);
                // Vitesse de déplacement de l'attaquant
                // ( Recherche de l'élément Systeme de l'attaquant, Course ( vitesse une autre position), passe fondamental, tir )
                byte VitesseDeDepl = (byte)RangVitesse.VitesseMoyenne;
                // The attacker's speed rank comes from a ball-carrying or off-ball move, or is
                // forced to running for a penetration. Any other action keeps the medium rank.
                if (actionDeLAttaquant is DeplacementOffensifAvecBallon)
                    VitesseDeDepl = ((DeplacementOffensifAvecBallon)actionDeLAttaquant).VitesseDeDeplacement;
                else if (actionDeLAttaquant is DeplacementOffensifSansBallon)
                    VitesseDeDepl = ((DeplacementOffensifSansBallon)actionDeLAttaquant).VitesseDeDeplacement;
                else if (actionDeLAttaquant is Penetration)
                    VitesseDeDepl = (byte)RangVitesse.VitesseCourse;

                // On vérifie si l'attaquant sera toujours à cette position dans x seconde en lisant le vecteur de position qu'il va atteindre
                if (actionDeLAttaquant is DeplacementOffensifAvecBallon)
                    submurge = ((DeplacementOffensifAvecBallon)actionDeLAttaquant).PositionAAtteindre;
                else if (actionDeLAttaquant is DeplacementOffensifSansBallon)
                    submurge = ((DeplacementOffensifSansBallon)actionDeLAttaquant).PositionAAtteindre;
                else if (actionDeLAttaquant is Penetration)
                    submurge = ((Penetration)actionDeLAttaquant).PositionAAtteindre;

                // Sécurité
                if (submurge == null) submurge = new Position(_positionDeLAttaquant);

                // Calcul de l'orientation du joueurs
                Position ComparaisonPositionRégionDeLAnimationDefensive = new Position(_positionDeLAttaquant.X - submurge.X, _positionDeLAttaquant.Y - submurge.Y, _positionDeLAttaquant.Z - submurge.Z);
                // The first vector runs from the attacker's destination back to the attacker, and
                // the second runs from the basket to the attacker. The angle between them tells
                // whether the attacker moves across, towards or away from the basket.
                Position VecteurVraieOrientationDuJoueur = new Position(_positionDeLAttaquant.X - _positionDuPanier.X, _positionDeLAttaquant.Y - _positionDuPanier.Y, _positionDeLAttaquant.Z - _positionDuPanier.Z);

                // Calcul de l'angle
                double ValeurProduitScalaire = ComparaisonPositionRégionDeLAnimationDefensive.X * VecteurVraieOrientationDuJoueur.X + ComparaisonPositionRégionDeLAnimationDefensive.Y * VecteurVraieOrientationDuJoueur.Y;
                double ValeurProduitNormes = Position.RetourneNormeDUnVecteur(ComparaisonPositionRégionDeLAnimationDefensive) * Position.RetourneNormeDUnVecteur(VecteurVraieOrientationDuJoueur);
                // The dot product uses only X and Y while the norms include Z, so the cosine is
                // planar only when Z differences are zero. Acos then gives 0 to 180 degrees.
                double angle = ValeurProduitScalaire / ValeurProduitNormes;
                // Angle en radian
                angle = Math.Acos(angle);
                // Angle en degrés
                angle = angle * 180 / Math.PI;

                // Calcul de la distance que doit couvrir le defenseur :
                // -----------------------------------------------------

                // D = V . T ou
                // D : distance à couvrir en mètres
                // V : vitesse d'un des deux joueurs en mètres par seconde
                // T : temps

                // FORMULE : DanDTempsTDuDefenseur = VEnMsDuDefenseur / ( VEnMsDeLAtt / DanDTempsT)

                // Calcul de la norme du vecteur définissant la position du joueur
                double NormeAttaquant = Position.RetourneNormeDUnVecteur(ComparaisonPositionRégionDeLAnimationDefensive);

                // Calcul de la distance que doit couvrir le défenseur :
                double DistanceDuDefenseurActu = Position.RetourneDistanceEntreDeuxPositions(_posActuelleDuDefenseur, _positionDuPanier);
                double DistanceDeLAttaquantActu = Position.RetourneDistanceEntreDeuxPositions(_positionDeLAttaquant, _positionDuPanier);
                // Compares how far the defender and the attacker are from the basket. For example,
                // a defender 4 m away and an attacker 6 m away give a ratio of about 0.667.
                double Ratio = DistanceDuDefenseurActu / DistanceDeLAttaquantActu;

                // The defender's distance is the attacker's displacement scaled by that ratio.
                // Dividing it by the duration (norm over attacker speed) reduces to ratio ×
                // attacker speed, so 0.667 at 3 m/s gives 2 m/s.
                double DistanceCouvertParDefenseur = Ratio * NormeAttaquant;

                // Calcul de la durée d'une animation
                double DureeVitesseDefenseur = NormeAttaquant / Systemes_CONSTANTES.GetVitesseMs(VitesseDeDepl);
                // Le temps mis pour atteindre l'objectif en course magarie
                double TempsEnCourseMagarie = DistanceCouvertParDefenseur / DureeVitesseDefenseur;

                // A stationary attacker makes both the distance and the duration zero, and 0/0
                // gives NaN, so the value falls back to 4.
                if (Double.IsNaN(TempsEnCourseMagarie))
                    TempsEnCourseMagarie = 4;
                // Builds a reference point from the basket and the attacker using the
                // aggressiveness gap, scaled by the distance step, on the side given by
                // AttaqueADroite.
                Position PositionDAttaque = Position.DecalerPositionSelonNorme(_positionDuPanier, _positionDeLAttaquant, GetNormeSelonIntensite(req) * GetCoefficientDistanceCercle(DistanceDeLAttaquantActu), AttaqueADroite);
                // This target is what the method returns. Position_Utils converts the reference
                // point into a reachable move for the defender.
                _positionCalculeePourLeDefenseur = Position_Utils.GetPositionDeplacement(req, PositionDAttaque, TempsEnCourseMagarie, true, false);
                // From here the run animation looks at where the attacker is heading rather than
                // at the reference point.
                PositionDAttaque = submurge;
                // The speed is recomputed from the defender's actual move, and it alone chooses
                // between running and shuffle steps below.
                TempsEnCourseMagarie = CalculerLaVitesseDeDeplacement(_posActuelleDuDefenseur, _positionCalculeePourLeDefenseur);

                // Si on a une vitesse > 4 m/s c'est un déplacement classique sinon c'est une animation de pas chassés
                if (TempsEnCourseMagarie > 4)
                {
                    // Si l'angle est supérieur à 20 on va choisir une course ou que ce soit devant 
                    if (angle > 20)
                    {
                        // The overload taking a speed and a look-at point picks walk, jog or run
                        // from speed bands.
                        ChoisirAnimationDeDeplacement(TempsEnCourseMagarie, PositionDAttaque);
                    }
                    // Si l'angle est inférieur à 20 degré on rentre dans la zone du panier on considère que le joueur repart en marche arrière ou course.
                    else if (angle < 20)
                    {
                        if (TempsEnCourseMagarie < 1.5)
                        {
                            float AjusterVitesseMarche = (float)TempsEnCourseMagarie / 1.5f;
                            MettreAJourLAnimationChoisie(Representations_CONSTANTES.MarcheArriereSansBallon, _positionDeLAttaquant, AjusterVitesseMarche);
                        }
                        else
                        {
                            // Backward run with its playback rate scaled to the speed, so 5 m/s
                            // plays at about 1.98.
                            float AjusterVitesse = (float)TempsEnCourseMagarie / 2.52f;
                            MettreAJourLAnimationChoisie(Representations_CONSTANTES.CourseArriereSansBallon, _positionDeLAttaquant, AjusterVitesse);
                        }
                    }
                }
                else
                {
                    // A zero speed is replaced by the normal speed rank's m/s, so the playback
                    // rate below is not zero.
                    if (TempsEnCourseMagarie.Equals(0)) TempsEnCourseMagarie = Systemes_CONSTANTES.GetVitesseMs((byte)(RangVitesse.VitesseNormale));

                    // Si l'angle est compris entre 30 et 150 degrés on est bien dans l'axe on peut choisir des pas chassés
                    if (angle > 30 && angle < 150)
                    {
                        // Roughly sideways to the basket line, the defender uses lateral shuffle
                        // steps, with the side chosen from the attacker's vector.
                        ChoisirAnimationDePasChasses(_posActuelleDuDefenseur, _positionDeLAttaquant, submurge, ComparaisonPositionRégionDeLAnimationDefensive, actionDeLAttaquant, _positionCalculeePourLeDefenseur, _positionDuPanier, AttaqueADroite, TempsEnCourseMagarie);
                    }
                    // Si l'angle est inférieur à 30 on rentre dans la zone du panier on considère que le joueur repart en marche arrière ou course.
                    else if (angle < 30)
                    {

                        // Backward shuffle with rate speed/1.25, so 2 m/s plays at 1.6.
                        float AjusterVitesseMarche = (float)TempsEnCourseMagarie / (float)1.25;
                        MettreAJourLAnimationChoisie(Representations_CONSTANTES.PasChassesArriereSansBallon, _positionDeLAttaquant, AjusterVitesseMarche);

                    }
                    // Si l'angle est supérieur à 150 idem que inférieur à 30
                    else if (angle > 150)
                    {
                        // Same backward shuffle as below 30 degrees, at the same rate.
                        float AjusterVitesseMarche = (float)TempsEnCourseMagarie / (float)1.25;
                        MettreAJourLAnimationChoisie(Representations_CONSTANTES.PasChassesArriereSansBallon, _positionDeLAttaquant, AjusterVitesseMarche);
                    }
                }
            }
            catch (Exception Exc)
            {
                Monitoring.Exception(Exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirAnimationDeDeplacement"));
            }
            return _positionCalculeePourLeDefenseur;

        }

        protected void ChoisirAnimationDePasChasses(Position _posActuelleDuDefenseur, Position _positionDeLAttaquant, Position _positionFinaleAttaquant, Position VecteurDeplacementAttaquant, FondamentalBasket actionDeLAttaquant, Position _positionCalculeePourLeDefenseur, Position _positionDuPanier, bool AttaqueADroite, Double vitesse_defenseur)
        {

            // Déterminer si on doit choisir l'animation de pas chassés classique ou autres via les vitesses par exemple.

            double CoefficientVecteurDeplacement = 0;
            // Slope X/Y of the attacker's vector. When Y is 0 it stays 0, which leads to the left
            // shuffle.
            if (VecteurDeplacementAttaquant.Y != 0)
                CoefficientVecteurDeplacement = VecteurDeplacementAttaquant.X / VecteurDeplacementAttaquant.Y;

            // A positive slope gives right shuffle steps and zero or negative gives left, each at
            // rate speed/1.25, so 2.5 m/s plays at 2.0.
            if (AttaqueADroite)
            {
                if (CoefficientVecteurDeplacement > 0)
                {
                    float AjusterVitesse = (float)vitesse_defenseur / (float)1.25;
                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.PasChassesDroiteSansBallon, _positionDeLAttaquant, AjusterVitesse);
                }
                else
                {
                    float AjusterVitesse = (float)vitesse_defenseur / (float)1.25;
                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.PasChassesGaucheSansBallon, _positionDeLAttaquant, AjusterVitesse);
                }
            }
            else
            {
                if (CoefficientVecteurDeplacement > 0)
                {
                    float AjusterVitesse = (float)vitesse_defenseur / (float)1.25;
                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.PasChassesDroiteSansBallon, _positionDeLAttaquant, AjusterVitesse);
                }
                else
                {
                    float AjusterVitesse = (float)vitesse_defenseur / (float)1.25;
                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.PasChassesGaucheSansBallon, _positionDeLAttaquant, AjusterVitesse);
                }
            }
        }

        /// <summary>
        /// Maps a speed in m/s to a walk or run animation by comparing it with each speed rank's
        /// m/s plus a margin, lowest band first. The playback rate is the speed over a band
        /// divisor, so a speed of 6.1 in the fastest band plays at 1.0.
        /// </summary>
        protected void ChoisirAnimationDeDeplacement(double _vitesse, Position _pointRegarde)
        {
            // Gestion type de l'animation
            AnimationDetails DA = Representations_CONSTANTES.CourseNormaleSansBallon;
            // If the block below throws, the defaults remain: normal run, rate 0, and a null
            // look-at point unless the copy succeeded.
            float AjusterVitesse = 0;
            Position Tmp = null;
            try
            {
                // The look-at point is copied before use, so the animation holds its own Position.
                Tmp = new Position(_pointRegarde);

                // Déterminer l'animation (type) qui correspond le mieux à la vitesse que doit atteindre le joueur
                if (_vitesse <= Systemes_CONSTANTES.GetVitesseMs((byte)RangVitesse.VitesseLente) + 0.2)
                {
                    DA = Representations_CONSTANTES.MarcheSansBallon;
                    AjusterVitesse = (float)_vitesse / 1.5f;
                }
                else if (_vitesse <= Systemes_CONSTANTES.GetVitesseMs((byte)RangVitesse.VitesseReflechie) + 0.5)
                {
                    DA = Representations_CONSTANTES.CourseLenteSansBallon;
                    AjusterVitesse = (float)_vitesse / 2f;
                }
                else if (_vitesse <= Systemes_CONSTANTES.GetVitesseMs((byte)RangVitesse.VitesseMoyenne) + 0.5)
                {
                    DA = Representations_CONSTANTES.CourseNormaleSansBallon;
                    AjusterVitesse = (float)_vitesse / 3.2f;
                }
                else if (_vitesse <= Systemes_CONSTANTES.GetVitesseMs((byte)RangVitesse.VitesseCourse) + 0.3)
                {
                    // This band reuses the normal run animation and only raises the divisor to
                    // 4.8, so the playback speeds up.
                    DA = Representations_CONSTANTES.CourseNormaleSansBallon;
                    AjusterVitesse = (float)_vitesse / 4.8f;
                }
                else
                {
                    DA = Representations_CONSTANTES.CourseRapideSansBallon;
                    AjusterVitesse = (float)_vitesse / 6.1f;
                }
            }
            catch (Exception Exc)
            {
                Monitoring.Exception(Exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirAnimationDeDeplacement"));
            }
            double AdjustSpeed = AjusterVitesse;
            // Runs even after a logged exception, with whatever animation and rate were set last.
            MettreAJourLAnimationChoisie(DA, Tmp, AdjustSpeed);
        }

        /// <summary>
        /// Waiting stance facing the attacker at rate 1. Inside or outside comes from the match.
        /// The left or right variant flips with the attack direction and with which half of the
        /// court height the defender stands in: droite in the upper half gives Gauche, while not
        /// droite in the upper half gives Droite.
        /// </summary>
        protected void ChoisirAnimationDAttente(MatchJoue parent, Position _posActuelleDuDefenseur, Position _positionDeLAttaquant, bool droite)
        {
            // Si le joueur est à l'intérieur
            if (parent.EstCeQueLeJoueurEstALInterieur(_posActuelleDuDefenseur, droite))
            {
                //Animation Défense Intérieure 
                if (droite && _posActuelleDuDefenseur.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2)
                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseInterieureGauche, _positionDeLAttaquant, 1);
                else if (droite)
                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseInterieureDroite, _positionDeLAttaquant, 1);
                else if (_posActuelleDuDefenseur.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2)
                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseInterieureDroite, _positionDeLAttaquant, 1);
                else
                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseInterieureGauche, _positionDeLAttaquant, 1);
            }
            // Le joueur est à l'extérieur
            else
            {
                //Animation Défense Extérieure 
                if (droite && _posActuelleDuDefenseur.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2)
                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseExterieureGauche, _positionDeLAttaquant, 1);
                else if (droite)
                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseExterieureDroite, _positionDeLAttaquant, 1);
                else if (_posActuelleDuDefenseur.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2)
                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseExterieureDroite, _positionDeLAttaquant, 1);
                else
                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseExterieureGauche, _positionDeLAttaquant, 1);
            }
        }
        #endregion
    }
}
