/*
 * Moves one defender in a five-post press zone defense during a simulated basketball match.
 * FaisTonBoulot handles a normal tick: if an earlier action, a foul or an interception is already
 * set, the player stays put. Otherwise it sets the speed, asks DeplaceMoiPourDefendre for the next
 * position, records it and tires the player by the distance covered. FaisTonBoulotRapidement does
 * the same through DeplaceMoiPourDefendreRapidement, which returns targets directly instead of
 * speed-limited steps. Both move methods either shadow the assigned attacker or hold a rectangular
 * zone. The rectangles live in static fields shared by all instances, and
 * CalculerLesLimitesDeZones must fill them before any zone lookup.
 */
using System;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibCONSTANTES;
using LibMETIER.Matchs;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Defense.Zone
{
    /// <summary>
    /// Zone Press
    /// Cette zone est constituée de 5 postes positionnés de la façon suivante :
    /// 
    /// 1|           3           |5
    /// _|_______________________|_
    /// 2|           4           |1
    /// _|_______________________|_
    ///   |                       |
    /// 3 |           2           | 
    ///   |                       |
    /// _________________________ |
    /// 5    |           1        |
    ///      |                    | 
    ///      |                    |
    ///      |                    |
    ///      |                    |
    ///      |                    | 
    /// 
    /// </summary>
    public class ZonePress : DefenseDeZone
    {       
        #region Attributs        		        
        /// <summary>
        /// Speed level passed to Systemes_CONSTANTES.GetVitesseMs in FaisTonBoulot. It is replaced
        /// by the Renforts level when the defender's team has FaireUneFauteDirectement set.
        /// </summary>
        private const byte VITESSE_DE_DEPLACEMENT = 3;

        #region Limites de Zones
        /// <summary>
        /// Zone1 = grande partie centrale
        /// </summary>
        public static Position[] Zone1 = null;

        /// <summary>
        /// Zone2 : partie centrale avant
        /// </summary>
        public static Position[] Zone2 = null;

        /// <summary>
        /// Zone3 : partie centrale arrière
        /// </summary>
        public static Position[] Zone3 = null;

        /// <summary>
        /// Zone4 : partie centrale
        /// </summary>
        public static Position[] Zone4 = null;

        /// <summary>
        /// Zone5 : partie centrale
        /// </summary>
        public static Position[] Zone5 = null;

        /// <summary>
        /// Zone1Droite = grande partie centrale
        /// </summary>
        public static Position[] Zone1Droite = null;

        /// <summary>
        /// Zone2 : partie centrale avant
        /// </summary>
        public static Position[] Zone2Droite = null;

        /// <summary>
        /// Zone3 : partie centrale arrière
        /// </summary>
        public static Position[] Zone3Droite = null;

        /// <summary>
        /// Zone4 : partie centrale
        /// </summary>
        public static Position[] Zone4Droite = null;

        /// <summary>
        /// Zone5 : partie centrale
        /// </summary>
        public static Position[] Zone5Droite = null;
        #endregion

        #endregion

        #region Constructeur
        /// <summary>
        /// Does no setup of its own. CalculerLesLimitesDeZones creates a throwaway instance only to
        /// reach the GetZone overrides.
        /// </summary>
        public ZonePress()
            : base()
        {
        }      
        #endregion

        #region Méthodes
        #region Overrides
        /// <summary>
        /// Fait le boulot : se déplace pour se rapprocher du joueur possédant le ballon si ce n'est pas la passe, si c'est la passe il le défend
        /// </summary>
        /// <param name="requete"></param>
        /// <returns></returns> 
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // This cast sits before the try block, so any other request type throws
            // InvalidCastException straight to the caller without being logged here.
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            #region Contextualisation
            // Copies the parent match's long-simulation flag into IsSimulationLongue at the start
            // of every tick, before the base call and any move logic.
            bool estCeUneSimulationLongue = req.Parent.EstCeUneSimulationLongue;
            IsSimulationLongue = estCeUneSimulationLongue;
            #endregion Contextualisation

            #region Variables

            // The base response is built outside the try, so it is returned even when a later step
            // throws. The fault and interception checks below may replace it.
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
                Position positionAvantDeplacement = req.JoueurConcerne.GetLastPosition();

                // The short-circuit order matters. When the match already holds a previous action,
                // neither check runs. Otherwise EstCeQueJeFaisUneFaute runs first and its response
                // replaces rep. EstCeQueJeFaisUneInterception runs, and replaces rep again, only
                // if that response carries no action.
                if (req.Parent.ActionPrecedente != null || (rep = EstCeQueJeFaisUneFaute(req, rep)).ActionPrecedente != null || (rep = EstCeQueJeFaisUneInterception(req, rep)).ActionPrecedente != null)
                {
                    // A blocking action exists, so the player does not move: his last state is
                    // appended again as this tick's position.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    // _vitesse is reset on every moving tick, so a Renforts speed chosen on an
                    // earlier tick does not carry over.
                    _vitesse = Systemes_CONSTANTES.GetVitesseMs(VITESSE_DE_DEPLACEMENT);

                    if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement)
                    {
                        _vitesse = Systemes_CONSTANTES.GetVitesseMs((byte)VitesseDeDeplacement.Renforts);
                    }                    

                    // The move method passes the _vitesse just chosen to
                    // Position_Utils.GetPositionDeplacement for each step it builds.
                    Position deplacement = DeplaceMoiPourDefendre(req);

                    #region Ajout de la position                    
                    // The target argument comes from GetPositionCible with the negated IsDroite
                    // flag. DeplaceMoiPourDefendre measures distances against
                    // GetPositionCible(IsDroite).
                    req.JoueurConcerne.AjouterPosition(deplacement, req.Parent.GetPositionCible(!req.Parent.Score.IsDroite), this);
                    // Counts only ticks in which a move was computed. Blocked ticks and
                    // FaisTonBoulotRapidement leave it unchanged.
                    NombreIterations++;                    
                    #endregion
                    // Fatigue is charged on the distance between the position held before this
                    // tick and the new one, so standing still charges the distance to an equal
                    // spot.
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(positionAvantDeplacement, deplacement));
                }

            }
            catch (Exception ex)
            {
                // Any exception is logged with the type and method name, then swallowed. rep is
                // still returned, possibly already replaced by the fault or interception response.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            #endregion Variables

            return rep;
        }

        /// <summary>
        /// Fait le boulot : se déplace pour se rapprocher du joueur possédant le ballon si ce n'est pas la passe, si c'est la passe il le défend
        /// </summary>
        /// <param name="reqFaitTonBoulot"></param>
        /// <param name="duree_action_avant"></param>
        /// <param name="duree_de_l_action_en_ticks"></param>
        /// <returns></returns>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            // Same cast rule as the normal tick: a request of another type throws before the try.
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            #region Contextualisation
            bool estCeUneSimulationLongue = req.Parent.EstCeUneSimulationLongue;
            // Mirrors the long-simulation flag exactly as FaisTonBoulot does.
            IsSimulationLongue = estCeUneSimulationLongue;
            #endregion Contextualisation

            #region Variables

            // Built from base.FaisTonBoulot, as in the normal tick, and returned whatever happens
            // below.
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
                Position positionAvantDeplacement = req.JoueurConcerne.GetLastPosition();

                // When the match already holds a previous action, no fault or interception check
                // runs and no position is appended. The response is returned as built.
                if (req.Parent.ActionPrecedente != null)
                {
                }
                else
                {
                    // The result is the target itself rather than a speed-limited step, so the
                    // player reaches it in one call.
                    Position deplacement = DeplaceMoiPourDefendreRapidement(req);

                    #region Ajout de la position                    
                    // The new position is passed as its own target. Neither _vitesse nor
                    // NombreIterations is touched on this path.
                    req.JoueurConcerne.AjouterPosition(deplacement, deplacement, this);
                    #endregion
                    // Fatigue uses the same distance rule as the normal tick, so a long jump here
                    // costs more in a single call.
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(positionAvantDeplacement, deplacement));

                }

            }
            catch (Exception ex)
            {
                // Logged and swallowed like the normal tick; rep is still returned.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }
            #endregion Variables

            return rep;
        }

        /// <summary>
        /// Le joueur se positionne pour défendre        
        /// </summary>
        /// <returns></returns>
        protected override Position DeplaceMoiPourDefendre(ReqFaitTonBoulotJoueur req)
        {
            #region variables
            // Stays null unless a branch below assigns it. Any attacker fundamental not named in
            // those branches, or a caught exception, makes the method return null.
            Position deplacement = null;
            
            #endregion variables
            try
            {
                RapprocheMoiPourFaireFaute(req);

                if (deplacement != null)
                {                    
                    deplacement = Position_Utils.GetPositionDeplacement(req, deplacement, Systemes_CONSTANTES.GetVitesseMs((byte)VitesseDeDeplacement.Renforts));
                }
                else
                {
                    // isDroite selects the basket target and is passed to every offset and
                    // animation helper below, so both ends of the court share this logic.
                    bool isDroite = req.Parent.Score.IsDroite;

                    Position positionCible = req.Parent.GetPositionCible(isDroite);

                    // The unshifted reference point is kept for facing and waiting in the zone
                    // branch.
                    Position positionDeReference = GetPositionDeReference(req);
                    // The shifted reference, built by DecalerPositionSelonNorme with factor
                    // 0.7333333333333334 relative to the target, decides which branch runs and
                    // seeds the point inside the zone.
                    Position positionDeReferenceDecale = Position.DecalerPositionSelonNorme(positionCible, GetPositionDeReference(req), 0.7333333333333334, isDroite);

                    byte rangEquipeAdverse = req.RangEquipeAdverse;

                    #region Si le joueur ciblé n'est pas dans le demi terrain offensif adverse;                    
                    // While the shifted reference is outside the opposing team's offensive half,
                    // the defender tracks his assigned attacker. Once it is inside, he holds his
                    // zone.
                    if (!Match.IsPositionDansDemiTerrainOffensif(req, rangEquipeAdverse, positionDeReferenceDecale))
                    {                                                

                        // DefenseurPosteIndex picks the attacker in the opposing roster. It must
                        // be a valid index into that team's Joueurs, or the lookup throws and is
                        // logged.
                        int indexSur = req.JoueurConcerne.DefenseurPosteIndex;

                        JoueurMatchJoue joueurSurqui = req.Parent.Equipes[rangEquipeAdverse].Joueurs[indexSur];
                        Position positionJoueurSurQui = joueurSurqui.GetLastPosition();

                        // The attacker's current fundamental supplies his speed level and
                        // destination and selects the defender's reaction below.
                        FondamentalBasket fondamentalEnCours = joueurSurqui.GetObjectifARealiserEnCours().ElementDESystemeAAccomplir;

                        Position maPosition = req.JoueurConcerne.GetLastPosition();
                        Position maPositionCalculee = maPosition;

                        double distanceJoueurSusquiAuPanier = Position.RetourneDistanceEntreDeuxPositions(positionJoueurSurQui, positionCible);

                        #region Position où le joueur est à décalée du joueur sur qui il est                                               

                        // The defender aims at a point derived from the attacker's position and
                        // the target with factor 1.1, not at the attacker's own spot.
                        maPositionCalculee = Position.DecalerPositionSelonNorme(positionCible, positionJoueurSurQui, 1.1, isDroite);

                        #endregion Position où le joueur est à décalée du joueur sur qui il est

                        #region Vitesse de déplacement du joueur sur qui je suis
                        Position positionSUrQuiFuture = new Position(positionJoueurSurQui);

                        // Speed level 2 is kept for every fundamental other than the three moving
                        // ones checked below.
                        byte vitesseDe_jsuiqui = 2;

                        if (fondamentalEnCours is DeplacementOffensifAvecBallon)
                        {
                            vitesseDe_jsuiqui = ((DeplacementOffensifAvecBallon)fondamentalEnCours).VitesseDeDeplacement;
                        }
                        else if (fondamentalEnCours is DeplacementOffensifSansBallon)
                        {
                            vitesseDe_jsuiqui = ((DeplacementOffensifSansBallon)fondamentalEnCours).VitesseDeDeplacement;
                        }
                        else if (fondamentalEnCours is Penetration)
                        {
                            vitesseDe_jsuiqui = Penetration.VITESSE_DE_DEPLACEMENT;
                        }
                        #endregion Vitesse de déplacement du joueur sur qui je suis

                        #region POsition où le joueur sur qui je suis va se déplacer
                        if (fondamentalEnCours is DeplacementOffensifAvecBallon)
                        {
                            positionSUrQuiFuture = ((DeplacementOffensifAvecBallon)fondamentalEnCours).PositionAAtteindre;
                        }
                        else if (fondamentalEnCours is DeplacementOffensifSansBallon)
                        {
                            positionSUrQuiFuture = ((DeplacementOffensifSansBallon)fondamentalEnCours).PositionAAtteindre;
                        }
                        else if (fondamentalEnCours is Penetration)
                        {
                            positionSUrQuiFuture = ((Penetration)fondamentalEnCours).PositionAAtteindre;
                        }

                        // A moving fundamental whose PositionAAtteindre is null falls back to the
                        // attacker's current spot, so the destination is never null.
                        if (positionSUrQuiFuture == null)
                        {
                            positionSUrQuiFuture = new Position(positionJoueurSurQui);
                        }

                        #endregion

                        Position vecteurDeDeplacement = new Position(positionJoueurSurQui.X - positionSUrQuiFuture.X, positionJoueurSurQui.Y - positionSUrQuiFuture.Y, positionJoueurSurQui.Z - positionSUrQuiFuture.Z);
                        double normeDuDeplacement = Position.RetourneNormeDUnVecteur(vecteurDeDeplacement);

                        #region Distance à parcourir pour se caler sur le défenseur
                        double distanceParcourirMoi = Position.RetourneDistanceEntreDeuxPositions(maPosition, positionCible);
                        double distanceElargire = Position.RetourneDistanceEntreDeuxPositions(positionJoueurSurQui, positionCible);

                        double pourcentage = distanceParcourirMoi / distanceElargire;

                        double maNouvelleDistance = pourcentage * normeDuDeplacement;

                        #endregion Distance à parcourir pour se caler sur le défenseur

                        double tempsQuilVaMettreASeDeplacer = normeDuDeplacement / Systemes_CONSTANTES.GetVitesseMs(vitesseDe_jsuiqui);
                        double tempsQueJeVaisMettreSurMonJoueur = 0;

                        if (tempsQuilVaMettreASeDeplacer != 0)
                        {
                            tempsQueJeVaisMettreSurMonJoueur = maNouvelleDistance / tempsQuilVaMettreASeDeplacer;
                            if ((tempsQueJeVaisMettreSurMonJoueur) > 8)
                            {
                                tempsQueJeVaisMettreSurMonJoueur = 8;
                            }
                        }

                        // A fundamental that is not a FondamentalOffensif makes this cast throw.
                        // The catch logs it, and the method returns null. DoitPossederLaBalle
                        // splits reactions to the ball handler from off-ball ones.
                        if (((FondamentalOffensif)fondamentalEnCours).DoitPossederLaBalle)
                        {
                            // The attacker is moving with the ball, so the defender always steps
                            // toward the computed spot at _vitesse. He plays the off-ball
                            // defensive wait animation facing the attacker.
                            if (fondamentalEnCours is DeplacementOffensifAvecBallon || fondamentalEnCours is Penetration)
                            {
                                deplacement = Position_Utils.GetPositionDeplacement(req, maPositionCalculee, _vitesse);

                                //je me deplace
                                MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDef, positionJoueurSurQui);
                            }
                            else if (fondamentalEnCours is AttendreAvecBallon || fondamentalEnCours is ReceptionPasse || fondamentalEnCours is ReceptionPasseArbitre || fondamentalEnCours is Tir)
                            {
                                // For a static ball action, a defender already close enough to the
                                // computed spot stays put on a new Position copied from his own,
                                // and ChoisirAnimationDAttente picks the pose. Otherwise he steps
                                // closer.
                                if (Position_Utils.IsPositionAcceptable(maPositionCalculee, maPosition))
                                {

                                    deplacement = new Position(maPosition);

                                    ChoisirAnimationDAttente(req.Parent, deplacement, positionJoueurSurQui, isDroite);
                                }
                                else
                                {
                                    deplacement = Position_Utils.GetPositionDeplacement(req, maPositionCalculee, _vitesse);

                                    //je me deplace
                                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDef, positionJoueurSurQui);
                                }
                            }
                        }
                        else
                        {
                            // The attacker is moving without the ball, so the defender always
                            // steps toward the computed spot.
                            if (fondamentalEnCours is DeplacementOffensifSansBallon)
                            {
                                deplacement = Position_Utils.GetPositionDeplacement(req, maPositionCalculee, _vitesse);

                                //je me deplace
                                MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDef, positionJoueurSurQui);
                            }
                            else if ((fondamentalEnCours is AttendreSansBallon || fondamentalEnCours is Passe || fondamentalEnCours is PasseAArbitre || fondamentalEnCours is FaireEcran))
                            {
                                // Static off-ball actions follow the ball-side rule: hold when
                                // close enough, step otherwise.
                                if (Position_Utils.IsPositionAcceptable(maPositionCalculee, maPosition))
                                {
                                    deplacement = new Position(maPosition);

                                    ChoisirAnimationDAttente(req.Parent, deplacement, positionJoueurSurQui, isDroite);
                                }
                                else
                                {
                                    deplacement = deplacement = Position_Utils.GetPositionDeplacement(req, maPositionCalculee, _vitesse);

                                    //je me deplace
                                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDef, positionJoueurSurQui);

                                }
                            }
                        }
                    }
                    #endregion
                    #region Sinon
                    else
                    {
                        // Both variables start as the current position. maPosition is later
                        // overwritten with the target, while maPositionFutur keeps the starting
                        // spot used when standing still.
                        Position maPosition = req.JoueurConcerne.GetLastPosition();
                        Position maPositionFutur = req.JoueurConcerne.GetLastPosition();

                        // PosteDeDefense picks one of the five rectangles, already mirrored when
                        // IsDroite is set.
                        Position[] zoneDeDefensePourLeJoueur = GetZoneDeDefensePourLeJoueur(req, PosteDeDefense);

                        // Inside the zone the defender follows the reference point within it.
                        // Outside it he heads for the zone centre.
                        if (Position.IsPositionDansLaZone(maPosition, zoneDeDefensePourLeJoueur))
                        {
                            #region Si je suis dans ma Zone                             

                            // A fresh copy is passed to GetPositionDansLaZone, so the shifted
                            // reference object itself is not handed over.
                            Position positionDeReferenceDecaleeCopie = new Position(positionDeReferenceDecale);                                                        

                            maPosition = new Position(GetPositionDansLaZone(req, positionDeReferenceDecaleeCopie, zoneDeDefensePourLeJoueur));

                            // One step at _vitesse toward the in-zone point.
                            deplacement = Position_Utils.GetPositionDeplacement(req, maPosition, _vitesse);

                            //si la position est hors de la zone, je reste sur place.
                            if (!Position.IsPositionDansLaZone(deplacement, zoneDeDefensePourLeJoueur))
                            {
                                deplacement = maPositionFutur;

                                // While holding, the defender faces the unshifted reference point.
                                ChoisirAnimationDAttente(req.Parent, deplacement, positionDeReference, isDroite);

                            }
                            //Si je suis proche de la position recherchée, j'ajuste des petits pas
                            else if (Position_Utils.IsPositionAcceptable(deplacement, maPositionFutur))
                            {
                                // The > -1 guard keeps a negative rank from being used as a roster
                                // index.
                                int rangDuJoueurQuiALaBalle = req.Parent.GetRangDuJoueurQuiALaBalle();

                                IElementAction action_faite_pas_le_joueur_ayant_balle = null;

                                // When the ball holder's last action is AttendreAvecBallon or
                                // ReceptionPasse, the small step is dropped and the defender holds
                                // still. Any other action, or none, keeps the step.
                                if (rangDuJoueurQuiALaBalle > -1 && (action_faite_pas_le_joueur_ayant_balle = req.Parent.Equipes[req.Parent.Score.EquipeQuiPossedeLaBalle].Joueurs[rangDuJoueurQuiALaBalle].GetLastEtat().ActionAssociee) != null
                                    && (action_faite_pas_le_joueur_ayant_balle is AttendreAvecBallon || action_faite_pas_le_joueur_ayant_balle is ReceptionPasse))
                                {
                                    deplacement = maPositionFutur;

                                    ChoisirAnimationDAttente(req.Parent, deplacement, positionDeReference, isDroite);
                                }
                                else
                                {
                                    // The small step is kept. The moving animation is chosen from
                                    // _vitesse, the starting spot and the in-zone target, looking
                                    // at the reference point.
                                    ChoisirAnimationDeDeplacement(_vitesse, positionDeReference, true, maPositionFutur, maPosition, positionDeReference, isDroite);
                                }
                            }
                            else
                            {
                                // Larger in-zone step: the step is kept and the animation is
                                // chosen the same way.
                                ChoisirAnimationDeDeplacement(_vitesse, positionDeReference, true, maPositionFutur, maPosition, positionDeReference, isDroite);
                            }

                            #endregion Si je suis dans ma Zone                 
                        }
                        else
                        {
                            #region Sinon je vais dans ma zone
                            // Outside the zone the target is the rectangle's centre, approached
                            // one _vitesse step per tick.
                            maPosition = Position.GetPositionAuCentreDeLaZone(zoneDeDefensePourLeJoueur);

                            deplacement = Position_Utils.GetPositionDeplacement(req, maPosition, _vitesse);

                            // Unlike the in-zone calls, this one passes false and the zone centre
                            // as the second argument.
                            ChoisirAnimationDeDeplacement(_vitesse, maPosition, false, maPositionFutur, maPosition, positionDeReference, isDroite);

                            #endregion Sinon je vais dans ma zone
                        }
                    }
                    #endregion


                }


            }
            catch (Exception ex)
            {
                // Logged and swallowed; whatever deplacement holds at that point, possibly null,
                // is returned.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DeplaceMoiPourDefendre"));
            }

            return deplacement;
        }


        /// <summary>
        /// Le joueur se positionne pour défendre rapidement
        /// </summary>        
        protected override Position DeplaceMoiPourDefendreRapidement(ReqFaitTonBoulotJoueur req)
        {
            #region variables
            // Same branch structure as DeplaceMoiPourDefendre, but targets are returned whole and
            // no animation is chosen.
            Position deplacement = null;
            
            #endregion variables
            try
            {
                // Called first on every fast move, as in the normal version.
                RapprocheMoiPourFaireFaute(req);
                //Le joueur réalise une faute sur le joueur sur qui il est sinon
                if (deplacement != null)
                {                    
                }
                else
                {
                    bool isDroite = req.Parent.Score.IsDroite;

                    Position positionCible = req.Parent.GetPositionCible(isDroite);

                    // Same shifted reference and factor as the normal version, but the unshifted
                    // reference is not kept because no facing point is needed.
                    Position positionDeReferenceDecale = Position.DecalerPositionSelonNorme(positionCible, GetPositionDeReference(req), 0.7333333333333334, isDroite);

                    byte rangEquipeAdverse = req.RangEquipeAdverse;

                    #region Si le joueur ciblé n'est pas dans le demi terrain offensif adverse;                    
                    // Same split: track the assigned attacker outside the opposing offensive half,
                    // hold the zone inside it.
                    if (!Match.IsPositionDansDemiTerrainOffensif(req, rangEquipeAdverse, positionDeReferenceDecale))
                    {                        
                        int indexSur = req.JoueurConcerne.DefenseurPosteIndex;

                        JoueurMatchJoue joueurSurqui = req.Parent.Equipes[rangEquipeAdverse].Joueurs[indexSur];
                        Position positionJoueurSurQui = joueurSurqui.GetLastPosition();

                        // Same lookup as the normal version, with the same index precondition on
                        // DefenseurPosteIndex.
                        FondamentalBasket fondamentalEnCours = joueurSurqui.GetObjectifARealiserEnCours().ElementDESystemeAAccomplir;

                        Position maPosition = req.JoueurConcerne.GetLastPosition();
                        Position maPositionCalculee = maPosition;

                        double distanceJoueurSusquiAuPanier = Position.RetourneDistanceEntreDeuxPositions(positionJoueurSurQui, positionCible);

                        #region Position où le joueur est à décalée du joueur sur qui il est                       

                        maPositionCalculee = Position.DecalerPositionSelonNorme(positionCible, positionJoueurSurQui, 1.1, isDroite);

                        #endregion Position où le joueur est à décalée du joueur sur qui il est

                        #region Vitesse de déplacement du joueur sur qui je suis
                        Position positionSUrQuiFuture = new Position(positionJoueurSurQui);

                        // Default speed level 2 again applies to any non-moving fundamental.
                        byte vitesseDe_jsuiqui = 2;

                        if (fondamentalEnCours is DeplacementOffensifAvecBallon)
                        {
                            vitesseDe_jsuiqui = ((DeplacementOffensifAvecBallon)fondamentalEnCours).VitesseDeDeplacement;
                        }
                        else if (fondamentalEnCours is DeplacementOffensifSansBallon)
                        {
                            vitesseDe_jsuiqui = ((DeplacementOffensifSansBallon)fondamentalEnCours).VitesseDeDeplacement;
                        }
                        else if (fondamentalEnCours is Penetration)
                        {
                            vitesseDe_jsuiqui = Penetration.VITESSE_DE_DEPLACEMENT;
                        }
                        #endregion Vitesse de déplacement du joueur sur qui je suis


                        #region POsition où le joueur sur qui je suis va se déplacer
                        if (fondamentalEnCours is DeplacementOffensifAvecBallon)
                        {
                            positionSUrQuiFuture = ((DeplacementOffensifAvecBallon)fondamentalEnCours).PositionAAtteindre;
                        }
                        else if (fondamentalEnCours is DeplacementOffensifSansBallon)
                        {
                            positionSUrQuiFuture = ((DeplacementOffensifSansBallon)fondamentalEnCours).PositionAAtteindre;
                        }
                        else if (fondamentalEnCours is Penetration)
                        {
                            positionSUrQuiFuture = ((Penetration)fondamentalEnCours).PositionAAtteindre;
                        }

                        // Same fallback, keeping the destination non-null.
                        if (positionSUrQuiFuture == null)
                        {
                            positionSUrQuiFuture = new Position(positionJoueurSurQui);
                        }

                        #endregion

                        Position vecteurDeDeplacement = new Position(positionJoueurSurQui.X - positionSUrQuiFuture.X, positionJoueurSurQui.Y - positionSUrQuiFuture.Y, positionJoueurSurQui.Z - positionSUrQuiFuture.Z);
                        double normeDuDeplacement = Position.RetourneNormeDUnVecteur(vecteurDeDeplacement);

                        #region Distance à parcourir pour se caler sur le défenseur
                        double distanceParcourirMoi = Position.RetourneDistanceEntreDeuxPositions(maPosition, positionCible);
                        double distanceElargire = Position.RetourneDistanceEntreDeuxPositions(positionJoueurSurQui, positionCible);

                        double pourcentage = distanceParcourirMoi / distanceElargire;

                        double maNouvelleDistance = pourcentage * normeDuDeplacement;

                        #endregion Distance à parcourir pour se caler sur le défenseur

                        double tempsQuilVaMettreASeDeplacer = normeDuDeplacement / Systemes_CONSTANTES.GetVitesseMs(vitesseDe_jsuiqui);
                        double tempsQueJeVaisMettreSurMonJoueur = 0;

                        if (tempsQuilVaMettreASeDeplacer != 0)
                        {
                            tempsQueJeVaisMettreSurMonJoueur = maNouvelleDistance / tempsQuilVaMettreASeDeplacer;
                            if ((tempsQueJeVaisMettreSurMonJoueur) > 8)
                            {
                                tempsQueJeVaisMettreSurMonJoueur = 8;
                            }
                        }

                        // A non-offensive fundamental throws here too, and the method returns null
                        // after logging.
                        if (((FondamentalOffensif)fondamentalEnCours).DoitPossederLaBalle)
                        {
                            if (fondamentalEnCours is DeplacementOffensifAvecBallon || fondamentalEnCours is Penetration)
                            {
                                // The computed spot is returned directly, with no
                                // GetPositionDeplacement step and no animation.
                                deplacement = maPositionCalculee;
                            }
                            else if (fondamentalEnCours is AttendreAvecBallon || fondamentalEnCours is ReceptionPasse || fondamentalEnCours is ReceptionPasseArbitre || fondamentalEnCours is Tir)
                            {
                                // When already close enough, the defender's own spot is returned
                                // as a copy rather than the computed point.
                                if (Position_Utils.IsPositionAcceptable(maPositionCalculee, maPosition))
                                {

                                    deplacement = new Position(maPosition);
                                }
                                else
                                {
                                    deplacement = maPositionCalculee;
                                }
                            }
                        }
                        else
                        {
                            // The attacker is moving off the ball, so the computed spot is
                            // returned directly.
                            if (fondamentalEnCours is DeplacementOffensifSansBallon)
                            {
                                deplacement = maPositionCalculee;
                            }
                            else if ((fondamentalEnCours is AttendreSansBallon || fondamentalEnCours is Passe || fondamentalEnCours is PasseAArbitre || fondamentalEnCours is FaireEcran))
                            {
                                // Same hold-when-close rule for static off-ball actions.
                                if (Position_Utils.IsPositionAcceptable(maPositionCalculee, maPosition))
                                {
                                    deplacement = new Position(maPosition);
                                }
                                else
                                {
                                    deplacement = maPositionCalculee;
                                }
                            }
                        }
                    }
                    #endregion
                    #region Sinon
                    else
                    {
                        Position maPosition = req.JoueurConcerne.GetLastPosition();
                        Position maPositionFutur = req.JoueurConcerne.GetLastPosition();

                        // Uses the same static rectangles, so CalculerLesLimitesDeZones must
                        // already have run.
                        Position[] zoneDeDefensePourLeJoueur = GetZoneDeDefensePourLeJoueur(req, PosteDeDefense);

                        if (Position.IsPositionDansLaZone(maPosition, zoneDeDefensePourLeJoueur))
                        {
                            #region Si je suis dans ma Zone                                                       

                            Position positionDeReferenceDecaleeCopie = new Position(positionDeReferenceDecale);

                            maPosition = new Position(GetPositionDansLaZone(req, positionDeReferenceDecaleeCopie, zoneDeDefensePourLeJoueur));

                            // The in-zone point is returned as is. No out-of-zone check is needed
                            // because no step is taken.
                            deplacement = maPosition;

                            #endregion Si je suis dans ma Zone                 
                        }
                        else
                        {
                            #region Sinon je vais dans ma zone
                            maPosition = Position.GetPositionAuCentreDeLaZone(zoneDeDefensePourLeJoueur);

                            // The zone centre is returned directly, so a defender outside his zone
                            // lands on it in one call.
                            deplacement = maPosition;

                            #endregion Sinon je vais dans ma zone
                        }
                    }
                    #endregion


                }


            }
            catch (Exception ex)
            {
                // Logged and swallowed; deplacement may still be null.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DeplaceMoiPourDefendreRapidement"));
            }

            return deplacement;
        }
        #endregion Overrides

        #region Calculs des positions
        /// <summary>
        /// Retourne la zone 1
        /// </summary>
        /// <returns></returns>
        public override Position[] GetZone1()             
        {
            // Four corners in the order (x0,y0), (x1,y0), (x1,y1), (x0,y1): x from 6.72 to 9.56
            // and y from 4.58 to 10.4, a 2.84 by 5.82 rectangle. CalculerLesLimitesDeZones relies
            // on this four-corner layout.
            return new Position[] { new Position(6.72, 4.58), new Position(9.56, 4.58), new Position(9.56, 10.4), new Position(6.72, 10.4) };
        }

        /// <summary>
        /// Retourne la zone 2
        /// </summary>
        /// <returns></returns>
        public override Position[] GetZone2() 
        {
            // x from 3 to 7.9, y from 1 to 4.58. Its y 4.58 edge lies on the same line as the
            // lower y edge of zones 1, 4 and 5.
            return new Position[] { new Position(3, 1), new Position(7.9, 1), new Position(7.9, 4.58), new Position(3, 4.58) };
        }
       
        /// <summary>
        /// Retourne la zone 3
        /// </summary>
        /// <returns></returns>
        public override Position[] GetZone3() 
        {
            // Same x span as zone 2 (3 to 7.9), but y from 10.4 to 14, starting at the y 10.4 edge
            // of zones 1, 4 and 5.
            return new Position[] { new Position(3, 10.4), new Position(7.9, 10.4), new Position(7.9, 14), new Position(3, 14) };            
        }

        /// <summary>
        /// Retourne la zone 4
        /// </summary>
        /// <returns></returns>
        public override Position[] GetZone4() 
        {
            // x from 1 to 3.8, y from 4.58 to 10.4. Its x 3.8 edge is zone 5's lower x edge.
            return new Position[] { new Position(1, 4.58), new Position(3.8, 4.58), new Position(3.8, 10.4), new Position(1, 10.4) };
        }

        /// <summary>
        /// Retourne la zone 5
        /// </summary>
        /// <returns></returns>
        public override Position[] GetZone5() 
        {
            // x from 3.8 to 6.7 in the same y band as zones 1 and 4, so zones 4, 5 and 1 sit side
            // by side along x.
            return new Position[] { new Position(3.8, 4.58), new Position(6.7, 4.58), new Position(6.7, 10.4), new Position(3.8, 10.4) };
        }       
        #endregion Calculs des positions

        public override int TypeDeDefense()
        {            
            // Fixed type code reported for this defense.
            return 5;
        }
        
        public override FondamentalBasket Clone()
        {
            // MemberwiseClone makes a shallow copy: reference fields are shared with the original,
            // and the static zone arrays belong to the class in any case.
            return (ZonePress)this.MemberwiseClone();
        }

        /// <summary>
        /// Retourne un objet représentant l'animation associée à l'action
        /// </summary>
        /// <returns></returns>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // Reads the animation, speed and look-at point last stored by the animation helpers,
            // so it reflects the most recent DeplaceMoiPourDefendre call on this instance.
            return new AnimationToDisplay(_AnimationChoisie, VitesseDAnimation, PointRegarde);            
        }

        /// <summary>
        /// Retourne la zone de défense pour le joueur
        /// </summary>
        /// <returns></returns>
        protected override Position[] GetZoneDeDefensePourLeJoueur(ReqFaitTonBoulotJoueur req, int joueur)
        {
            // Posts outside 1 to 5 fall back to this four-slot array of null positions. Posts 1 to
            // 5 get the shared static array itself, which is null until CalculerLesLimitesDeZones
            // has run.
            Position[] zone = new Position[4];

            // IsDroite selects the mirrored set, so a defender's zone follows the end of the court
            // being defended.
            if (req.Parent.Score.IsDroite)
            {
                switch (joueur)
                {
                    case 1: zone = Zone1Droite; break;
                    case 2: zone = Zone2Droite; break;
                    case 3: zone = Zone3Droite; break;
                    case 4: zone = Zone4Droite; break;
                    case 5: zone = Zone5Droite; break;
                    default: break;
                }
            }
            else
            {
                switch (joueur)
                {
                    case 1: zone = Zone1; break;
                    case 2: zone = Zone2; break;
                    case 3: zone = Zone3; break;
                    case 4: zone = Zone4; break;
                    case 5: zone = Zone5; break;
                    default: break;
                }
            }


            return zone;
        }       
        #endregion Méthodes

        #region Méthodes Static

        /// <summary>
        /// Méthode exécutant une fois par match permettant de calculer les limites des zones
        /// </summary>
        public static void CalculerLesLimitesDeZones()
        {
            // A temporary instance is needed because GetZone1 to GetZone5 are instance overrides.
            ZonePress zone = new ZonePress();

            // Each call returns a fresh array. From here on, every instance shares these left-side
            // rectangles.
            Zone1 = zone.GetZone1();
            Zone2 = zone.GetZone2();
            Zone3 = zone.GetZone3();
            Zone4 = zone.GetZone4();
            Zone5 = zone.GetZone5();

            #region Zones symétriques à droite
            // The right-side arrays must be allocated before being listed in tabNew. tabNew holds
            // references to these same arrays, and the loop fills them through it.
            Zone1Droite = new Position[4];
            Zone2Droite = new Position[4];
            Zone3Droite = new Position[4];
            Zone4Droite = new Position[4];
            Zone5Droite = new Position[4];

            // Pairs each left-side rectangle with its right-side array by index, so the loop
            // relies on both lists keeping the same order.
            Position[][] tabOrigine = new Position[][]
            {
                Zone1,
                Zone2,
                Zone3,
                Zone4,
                Zone5
            };

            Position[][] tabNew = new Position[][]
            {
                Zone1Droite,
                Zone2Droite,
                Zone3Droite,
                Zone4Droite,
                Zone5Droite
            };

            // Each corner is mirrored with Match.InverserCoordonnees, and the corner order is
            // rotated by two: origin corners 0, 1, 2, 3 go to slots 2, 3, 0, 1. For zone 2, the
            // mirrored (3,1) lands in slot 2 of Zone2Droite and the mirrored (7.9,4.58) in slot 0.
            for (int i = 0; i < tabOrigine.Length; i++)
            {
                tabNew[i][2] = Match.InverserCoordonnees(tabOrigine[i][0], false);
                tabNew[i][3] = Match.InverserCoordonnees(tabOrigine[i][1], false);

                tabNew[i][0] = Match.InverserCoordonnees(tabOrigine[i][2], false);
                tabNew[i][1] = Match.InverserCoordonnees(tabOrigine[i][3], false);
            }
            #endregion Zones symétriques à droite
        }
        #endregion
    }
}
