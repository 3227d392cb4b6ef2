/*
 * Moves one defender of a zone defence made of five rectangular zones, one per defensive post.
 * FaisTonBoulot first lets the base class and the foul and interception checks decide whether the
 * player is busy. If he is not, DeplaceMoiPourDefendre takes a speed-limited step inside or toward
 * his zone and picks an animation, and the step length feeds the fatigue. FaisTonBoulotRapidement
 * and DeplaceMoiPourDefendreRapidement form a lighter path that jumps straight to the target
 * point, with no foul or interception check, no animation and no iteration count. The zone corners
 * live in static arrays shared by every instance, and CalculerLesLimitesDeZones must fill them,
 * with mirrored copies for the other side, before any zone lookup.
 */
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using System;
using LibTRANSVERSE.Helper;
using static LibCONSTANTES.Systemes.Systemes_CONSTANTES;
using static LibMETIER.Matchs.Match;
using static LibCONSTANTES.Matchs.Terrain_CONSTANTES;

namespace LibMETIER.Systemes.ElementsSystemes.Defense.Zone
{
    public class Zone23 : DefenseDeZone
    {

        public Zone23() : base()
        {
        }

        /// <summary>
        /// Left-side corner arrays for posts 1 to 5. They are null until CalculerLesLimitesDeZones
        /// runs, and every instance and clone shares them.
        /// </summary>
        public static Position[] Zone1;

        public static Position[] Zone2;

        public static Position[] Zone3;

        public static Position[] Zone4;

        public static Position[] Zone5;

        /// <summary>
        /// Mirrored corner arrays, read by GetZoneDeDefensePourLeJoueur when Score.IsDroite is
        /// true. Only CalculerLesLimitesDeZones fills them.
        /// </summary>
        public static Position[] Zone1Droite;

        public static Position[] Zone2Droite;

        public static Position[] Zone3Droite;

        public static Position[] Zone4Droite;

        public static Position[] Zone5Droite;


        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            // The flag is copied from the match on every call, so it follows whichever match is
            // driving this instance at that moment.
            IsSimulationLongue = req.Parent.EstCeUneSimulationLongue;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            // When the match already has a previous action, the first clause is true at once and
            // neither EstCeQueJeFaisUneFaute nor EstCeQueJeFaisUneInterception runs. With no
            // previous action, the foul check runs and replaces rep. If that rep carries an action
            // the player is busy; otherwise the interception check replaces rep and decides. A
            // busy player re-adds his last state, so he stays where he is for this tick.
            try
            {
                //******************
                //A) INITIALISATION
                //******************
                Position positionActuelle = req.JoueurConcerne.GetLastPosition();

                //***********************
                //A) LE BALLON EST SOURIS
                //***********************
                if (!(req.Parent.ActionPrecedente == null && (rep = EstCeQueJeFaisUneFaute(req, rep)).ActionPrecedente == null) ||
                      (rep = EstCeQueJeFaisUneInterception(req, rep)).ActionPrecedente != null
                   )
                {
                    //****************************************************
                    //Le joueur ne reprend pas son boulot car il est gêné
                    //****************************************************
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    // Speed tier 3 is the default, raised to tier 4 when the team is set to foul
                    // directly. DeplaceMoiPourDefendre steps at _vitesse, so the speed must be set
                    // before that call.
                    _vitesse = GetVitesseMs(3);

                    if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement)
                        _vitesse = GetVitesseMs(4);

                    //********************
                    //B) RECUPERER MA ZONE
                    //********************
                    Position newPositionActuelle = DeplaceMoiPourDefendre(req);
                    // The recorded target is the cible of the opposite side (!IsDroite), while
                    // DeplaceMoiPourDefendre shifts the cible of the IsDroite side.
                    req.JoueurConcerne.AjouterPosition(newPositionActuelle,
                        req.Parent.GetPositionCible(!req.Parent.Score.IsDroite),
                        this);

                    // Counts only ticks where the player really moved. Busy ticks and the quick
                    // path leave the count unchanged.
                    NombreIterations++;

                    //********************
                    //C) GÉRER LA FATIGUE 
                    //********************
                    FatiguerLeJoueur(req,
                        Position.RetourneDistanceEntreDeuxPositions(positionActuelle, newPositionActuelle));
                }
            }
            catch (Exception e)
            {
                // Any exception is logged with the type and method name and then swallowed. rep is
                // still returned, holding whatever the base call or the checks had set.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;
        }

        /// <summary>
        /// Quick variant. It runs no foul or interception check and does not set _vitesse. When the
        /// match has a previous action, nothing is added to the player's positions. Otherwise the
        /// new point is recorded as both the position and its own target.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot,
                                                                                     int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            IsSimulationLongue = req.Parent.EstCeUneSimulationLongue;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulotRapidement(req, duree_action_avant, ref duree_de_l_action_en_ticks);

            try
            {
                //******************
                //A) INITIALISATION
                //******************
                Position positionActuelle = req.JoueurConcerne.GetLastPosition();

                //***********************
                //A) LE BALLON EST SOURIS
                //***********************
                if (req.Parent.ActionPrecedente != null
                )
                {
                    // Le joueur ne reprend pas son boulot car il est gêné
                }
                else
                {
                    //********************
                    //B) RECUPERER MA ZONE
                    //********************
                    Position newPositionActuelle = DeplaceMoiPourDefendreRapidement(req);
                    req.JoueurConcerne.AjouterPosition(newPositionActuelle, newPositionActuelle, this);

                    //********************
                    //C) GÉRER LA FATIGUE 
                    //********************
                    FatiguerLeJoueur(req,
                        Position.RetourneDistanceEntreDeuxPositions(positionActuelle, newPositionActuelle));
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;
        }


        /// <summary>
        /// Full-path move that returns the next position for this tick. It returns null if an
        /// exception is thrown before any assignment.
        /// </summary>
        protected override Position DeplaceMoiPourDefendre(ReqFaitTonBoulotJoueur req)
        {

            Position newPositionActuelle = null;
            try
            {
                RapprocheMoiPourFaireFaute(req);

                if (newPositionActuelle != null)
                {
                    newPositionActuelle = Position_Utils.GetPositionDeplacement(req, newPositionActuelle, GetVitesseMs(4), true, false);
                }
                else
                {

                    bool afindesavoirsijesuisadroite = req.Parent.Score.IsDroite;
                    // posRef is the anchor both for shifting the match target and for every
                    // animation choice below. The target is shifted by DecalerPositionSelonNorme
                    // with factor 0.165 / 0.225, about 0.733.
                    Position posRef = GetPositionDeReference(req);

                    //**************************
                    //B) IDENTIFIER MA POSITION
                    //**************************
                    Position position_aller = Position.DecalerPositionSelonNorme(req.Parent.GetPositionCible(afindesavoirsijesuisadroite),
                                                                                              posRef, 0.165 / 0.225, afindesavoirsijesuisadroite);

                    EtatBalle etatBalleActuelle = req.Parent.BallonDuMatch.GetLastEtat();

                    // If the shifted point is not in the opposing team's offensive half, it is
                    // replaced by the point at DimensionDemiTerrainLargeur and half the court
                    // height.
                    if (!IsPositionDansDemiTerrainOffensif(req, req.RangEquipeAdverse, position_aller))
                    {
                        position_aller = new Position(DimensionDemiTerrainLargeur, DimensionTerrainHauteur / 2.0);
                    }

                    // Despite its name, positionJoueurAdverse starts as this player's own last
                    // position. oldPositionJoueur keeps that same point for the revert and
                    // tolerance tests below.
                    Position positionJoueurAdverse = req.JoueurConcerne.GetLastPosition();
                    Position oldPositionJoueur = req.JoueurConcerne.GetLastPosition();
                    
                    // A PosteDeDefense from 1 to 5 picks the zone. Any other value yields an array
                    // of four null corners.
                    Position[] positionZoneDefensePourLeJoueur = GetZoneDeDefensePourLeJoueur(req, PosteDeDefense);

                    //**************************
                    //C) IL EST IN MON SECTEUR
                    //**************************
                    if (Position.IsPositionDansLaZone(positionJoueurAdverse, positionZoneDefensePourLeJoueur))
                    {
                        // The player stands in his zone, so the aim point is chosen in priority
                        // order below. A copy of the shifted target is what GetPositionDansLaZone
                        // receives.
                        Position positionCibleDeLaBalle = new Position(position_aller);

                        Position positionAuCentreDeLaZone = Position.GetPositionAuCentreDeLaZone(positionZoneDefensePourLeJoueur);
                        // An opposing player found inside the zone takes precedence as the aim
                        // point.
                        Position positionDeReglage = GetPositionOffensePlayerInMyZone(positionZoneDefensePourLeJoueur, 
                                                                                                                        req.RangEquipeAdverse, req.Parent);
                        if (positionDeReglage != null)
                        {
                            positionJoueurAdverse = positionDeReglage;
                        }
                        else
                        {
                            // With no such player, the distance from the ball target to the zone
                            // centre decides. If it is more than 3.0 (for example 5.0), the player
                            // aims for the centre. At 3.0 or less, he aims for the point
                            // GetPositionDansLaZone derives from that target.
                            positionJoueurAdverse = Position.RetourneDistanceEntreDeuxPositions(position_aller, positionAuCentreDeLaZone) > 3.0 ? positionAuCentreDeLaZone : new Position(GetPositionDansLaZone(req, positionCibleDeLaBalle, positionZoneDefensePourLeJoueur));
                        }
                        // Takes one step toward the aim at _vitesse.
                        newPositionActuelle = Position_Utils.GetPositionDeplacement(req, positionJoueurAdverse, _vitesse, true);

                        // A step that would leave the zone is cancelled, and the player stays put
                        // with a waiting animation.
                        if (!Position.IsPositionDansLaZone(newPositionActuelle, positionZoneDefensePourLeJoueur))
                        {
                            newPositionActuelle = oldPositionJoueur;
                            ChoisirAnimationDAttente(req.Parent, newPositionActuelle, posRef, afindesavoirsijesuisadroite);
                        }
                        else if (Position_Utils.IsPositionAcceptable(positionJoueurAdverse, oldPositionJoueur, 0.15))
                        {
                            // The aim is acceptable against the old position with tolerance 0.15,
                            // so the player snaps onto the aim itself and waits there.
                            newPositionActuelle = positionJoueurAdverse;
                            ChoisirAnimationDAttente(req.Parent, newPositionActuelle, posRef, afindesavoirsijesuisadroite);
                        }
                        else if (Position_Utils.IsPositionAcceptable(newPositionActuelle, oldPositionJoueur, 0.12))
                        {
                            // The step is within tolerance 0.12, so the ball carrier's action
                            // decides. A rank of -1 or less skips the lookup. The carrier is
                            // looked up in the team given by Score.EquipeQuiPossedeLaBalle.
                            int rangDuJoueurQuiALaBalle = req.Parent.GetRangDuJoueurQuiALaBalle();
                            IElementAction action = null;
                            if (rangDuJoueurQuiALaBalle > -1 &&
                                (action = req.Parent.Equipes[req.Parent.Score.EquipeQuiPossedeLaBalle].Joueurs[rangDuJoueurQuiALaBalle].GetLastEtat().ActionAssociee) != null
                                )
                            {
                                // While the carrier waits with the ball or receives a pass, the
                                // small step is dropped and the player holds his spot. Any other
                                // action, or no carrier, keeps the step with a movement animation.
                                if (action is Systemes.ElementsSystemes.Attaque.AttendreAvecBallon ||
                                     action is Systemes.ElementsSystemes.Attaque.ReceptionPasse ||
                                     action is Systemes.ElementsSystemes.Attaque.ReceptionPasseArbitre
                                )
                                {
                                    // Je préfère attendre et me poster sur la cible que j'avais initié
                                    newPositionActuelle = oldPositionJoueur;
                                    ChoisirAnimationDAttente(req.Parent, newPositionActuelle, posRef, afindesavoirsijesuisadroite);
                                }
                                else
                                {
                                    ChoisirAnimationDeDeplacement(_vitesse, posRef, true, oldPositionJoueur, positionJoueurAdverse, posRef, afindesavoirsijesuisadroite);
                                }
                            }
                            else
                            {
                                ChoisirAnimationDeDeplacement(_vitesse, posRef, true, oldPositionJoueur, positionJoueurAdverse, posRef, afindesavoirsijesuisadroite);
                            }
                        }
                        else
                        {
                            // A larger step is kept, and the move toward the aim is animated.
                            ChoisirAnimationDeDeplacement(_vitesse, posRef, true, oldPositionJoueur, positionJoueurAdverse,
                                                                                posRef, afindesavoirsijesuisadroite);
                        }
                    }

                    //*************************************
                    //D) IL EST HORS DE MON SECTEUR DE JEU
                    //*************************************
                    else
                    {
                        // Outside his zone, the player heads for the zone centre one step at
                        // _vitesse. Unlike the in-zone case, the animation gets the centre instead
                        // of posRef, and false instead of true.
                        positionJoueurAdverse = Position.GetPositionAuCentreDeLaZone(positionZoneDefensePourLeJoueur);
                        newPositionActuelle = Position_Utils.GetPositionDeplacement(req, positionJoueurAdverse,
                                                                                                    _vitesse, true);
                        ChoisirAnimationDeDeplacement(_vitesse, 
                                                                                    positionJoueurAdverse, false, 
                                                                                    oldPositionJoueur, positionJoueurAdverse, 
                                                                                    posRef, afindesavoirsijesuisadroite);
                    }
                }
            }
            catch (Exception e)
            {
                // After logging, the method returns whatever newPositionActuelle held when the
                // exception was thrown.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return newPositionActuelle;
        }


        /// <summary>
        /// Quick counterpart with the same target setup. It moves straight to the point with no
        /// speed step, no tolerance test and no animation. It reads CurrentPosition rather than
        /// GetLastPosition.
        /// </summary>
        protected override Position DeplaceMoiPourDefendreRapidement(ReqFaitTonBoulotJoueur req)
        {
            Position newPositionActuelle = null;

            try
            {
                RapprocheMoiPourFaireFaute(req);

                if (newPositionActuelle != null)
                {
                }
                else
                {
                    bool afindesavoirsijesuisadroite = req.Parent.Score.IsDroite;
                    Position posRef = GetPositionDeReference(req);

                    //**************************
                    //B) IDENTIFIER MA POSITION
                    //**************************
                    Position position_aller = Position.DecalerPositionSelonNorme(req.Parent.GetPositionCible(afindesavoirsijesuisadroite),
                                                                                                                    posRef, 0.165 / 0.225, afindesavoirsijesuisadroite);

                    if (!IsPositionDansDemiTerrainOffensif(req, req.RangEquipeAdverse, position_aller))
                    {
                        position_aller = new Position(DimensionDemiTerrainLargeur, DimensionTerrainHauteur / 2.0);
                    }

                    Position positionJoueurAdverse = req.JoueurConcerne.CurrentPosition;

                    Position[] positionZoneDefensePourLeJoueur = GetZoneDeDefensePourLeJoueur(req, PosteDeDefense);

                    //**************************
                    //C) IL EST IN MON SECTEUR
                    //**************************
                    if (Position.IsPositionDansLaZone(positionJoueurAdverse, positionZoneDefensePourLeJoueur))
                    {
                        Position positionCibleDeLaBalle = new Position(position_aller);

                        // In the zone, the player takes the GetPositionDansLaZone point directly.
                        // There is no opposing-player lookup and no centre fallback beyond 3.0.
                        newPositionActuelle = new Position(GetPositionDansLaZone(req, positionCibleDeLaBalle, positionZoneDefensePourLeJoueur));
                    }

                    //*************************************
                    //D) IL EST HORS DE MON SECTEUR DE JEU
                    //*************************************
                    else
                    {
                        // Out of the zone, the player jumps straight to the zone centre.
                        newPositionActuelle = Position.GetPositionAuCentreDeLaZone(positionZoneDefensePourLeJoueur);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return newPositionActuelle;
        }



        /// <summary>
        /// Corners run (min x, min y), (max x, min y), (max x, max y), (min x, max y). Zone1 spans
        /// x 3.85 to 7.66 and y 2.95 to 7.6. Each call builds a new array.
        /// </summary>
        public override Position[] GetZone1()
        {
            return new Position[]
            {
                new Position(3.85, 2.95),
                new Position(7.66, 2.95),
                new Position(7.66, 7.6),
                new Position(3.85, 7.6),
            };
        }

        /// <summary>
        /// Zone2 shares Zone1's x span and continues along y from 7.6 to 12.45, so the two zones
        /// meet on the y = 7.6 edge.
        /// </summary>
        public override Position[] GetZone2()
        {
            return new Position[]
            {
                new Position(3.85, 7.6),
                new Position(7.66, 7.6),
                new Position(7.66, 12.45),
                new Position(3.85, 12.45),
            };
        }

        /// <summary>
        /// Zone3, Zone5 and Zone4 stack along y in the x band 1.04 to 4.1, covering y 1 to 5.42,
        /// 5.42 to 9.6 and 9.6 to 13.9. This band overlaps Zone1 and Zone2 between x 3.85 and 4.1.
        /// </summary>
        public override Position[] GetZone3()
        {
            return new Position[]
            {
                new Position(1.04, 1),
                new Position(4.1, 1),
                new Position(4.1, 5.42),
                new Position(1.04, 5.42),
            };
        }

        /// <summary>
        /// Zone4 is the far end of the 1.04 to 4.1 band and meets Zone5 at y = 9.6.
        /// </summary>
        public override Position[] GetZone4()
        {
            return new Position[]
            {
                new Position(1.04, 9.6),
                new Position(4.1, 9.6),
                new Position(4.1, 13.9),
                new Position(1.04, 13.9),
            };
        }

        /// <summary>
        /// Zone5 fills the middle of the band, sharing an edge with Zone3 at y = 5.42 and with
        /// Zone4 at y = 9.6.
        /// </summary>
        public override Position[] GetZone5()
        {
            return new Position[]
            {
                new Position(1.04, 5.42),
                new Position(4.1, 5.42),
                new Position(4.1, 9.6),
                new Position(1.04, 9.6),
            };
        }



        public override int TypeDeDefense()
        {
            return 2;
        }



        /// <summary>
        /// MemberwiseClone makes a shallow copy, so reference-type fields are shared with the
        /// source. The static zone arrays belong to no instance anyway.
        /// </summary>
        public override FondamentalBasket Clone()
        {
            return (Zone23)MemberwiseClone();
        }


        /// <summary>
        /// Reads none of its arguments. It reports the animation, animation speed and look-at point
        /// held by this instance as they stand.
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(LibMETIER.Matchs.HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            return new AnimationToDisplay(_AnimationChoisie, VitesseDAnimation, PointRegarde);
        }

        /// <summary>
        /// Posts 1 to 5 map to zones 1 to 5, with the mirrored set chosen when Score.IsDroite is
        /// true. The returned arrays are the shared statics, so a caller that changes a corner
        /// changes it for every defender.
        /// </summary>
        protected override Position[] GetZoneDeDefensePourLeJoueur(ReqFaitTonBoulotJoueur req, int joueur)
        {
            Position[] zoneDefense = new Position[4];

            if (req.Parent.Score.IsDroite)
            {
                switch (joueur)
                {
                    case (1):
                        zoneDefense = Zone1Droite;
                        break;
                    case (2):
                        zoneDefense = Zone2Droite;
                        break;
                    case (3):
                        zoneDefense = Zone3Droite;
                        break;
                    case (4):
                        zoneDefense = Zone4Droite;
                        break;
                    case (5):
                        zoneDefense = Zone5Droite;
                        break;
                }
            }
            else
            {
                switch (joueur)
                {
                    case (1):
                        zoneDefense = Zone1;
                        break;
                    case (2):
                        zoneDefense = Zone2;
                        break;
                    case (3):
                        zoneDefense = Zone3;
                        break;
                    case (4):
                        zoneDefense = Zone4;
                        break;
                    case (5):
                        zoneDefense = Zone5;
                        break;
                }
            }

            return zoneDefense;
        }


        /// <summary>
        /// Must run before any zone lookup, or the lookup returns null arrays. The left arrays are
        /// the ones GetZoneN builds. Z and ZD hold references to the same arrays as the static
        /// fields, so the writes through ZD fill each ZoneNDroite.
        /// </summary>
        public static void CalculerLesLimitesDeZones()
        {


            Zone23 zone = new Zone23();

            Zone1 = zone.GetZone1();
            Zone2 = zone.GetZone2();
            Zone3 = zone.GetZone3();
            Zone4 = zone.GetZone4();
            Zone5 = zone.GetZone5();

            Zone1Droite = new Position[4];
            Zone2Droite = new Position[4];
            Zone3Droite = new Position[4];
            Zone4Droite = new Position[4];
            Zone5Droite = new Position[4];

            Position[][] Z = { Zone1, Zone2, Zone3, Zone4, Zone5 };
            Position[][] ZD = { Zone1Droite, Zone2Droite, Zone3Droite, Zone4Droite, Zone5Droite };

            for (int i = 0; i < Z.Length; i++)
            {
                // Each mirrored corner is written two slots on: 0 goes to 2, 1 to 3, 2 to 0 and 3
                // to 1. For example, Zone1's corner (3.85, 2.95), after InverserCoordonnees,
                // becomes Zone1Droite[2]. The corners stay in the same ring order but start from
                // the opposite corner.
                ZD[i][2] = InverserCoordonnees(Z[i][0], false);
                ZD[i][3] = InverserCoordonnees(Z[i][1], false);
                ZD[i][0] = InverserCoordonnees(Z[i][2], false);
                ZD[i][1] = InverserCoordonnees(Z[i][3], false);
            }
        }

    }
}
