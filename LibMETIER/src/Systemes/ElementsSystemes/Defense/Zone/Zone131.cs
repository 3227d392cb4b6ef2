/*
 * Moves a zone defender: it picks one of five rectangular zones from the player's defensive post
 * and the side of play, keeps the player inside that zone, marks an opponent standing in it or
 * moves toward the ball, and records the new position, animation and fatigue. FaisTonBoulot is the
 * full tick: it runs the base handling, skips movement when a previous action, foul or
 * interception is pending, and otherwise steps the player at a set speed through
 * DeplaceMoiPourDefendre. FaisTonBoulotRapidement places the player directly through
 * DeplaceMoiPourDefendreRapidement, without the foul and interception checks. The zone rectangles
 * come from the GetZone methods and are cached by CalculerLesLimitesDeZones, which also builds
 * mirrored copies for the other side. CalculerLesLimitesDeZones has to run before any zone lookup.
 */
using System;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs.Joue;
using LibCONSTANTES.Systemes;

namespace LibMETIER.Systemes.ElementsSystemes.Defense.Zone
{
    public class Zone131 : DefenseDeZone
    {
        #region Variables Statiques
        /// <summary>
        /// These static caches are shared by every instance and stay null until
        /// CalculerLesLimitesDeZones fills them. GetZoneDeDefensePourLeJoueur returns these arrays
        /// themselves, not copies, so changing one changes it for every defender.
        /// </summary>
        public static Position[] Zone1;
        public static Position[] Zone2;
        public static Position[] Zone3;
        public static Position[] Zone4;
        public static Position[] Zone5;
        public static Position[] Zone1Droite;
        public static Position[] Zone2Droite;
        public static Position[] Zone3Droite;
        public static Position[] Zone4Droite;
        public static Position[] Zone5Droite;
        #endregion

        /// <summary>
        /// Par défaut, 
        /// </summary>
        public Zone131() : base()
        {
        }


        /// <summary>
        /// Permet d'obtenir les nouvelles coordonnées du 
        /// </summary>
        /// <param name="requete"></param>
        /// <returns></returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            //##############################################################
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            // The flag is copied from the parent match on every call, before the base handling
            // runs.
            IsSimulationLongue = req.Parent.EstCeUneSimulationLongue;
            //##############################################################
            RepFaitTonBoulotJoueur Resultat = (RepFaitTonBoulotJoueur)base.FaisTonBoulot((ReqFaitTonBoulot)req);
            //##############################################################
            try
            {
                // The start-of-tick position is kept so that fatigue can be charged by the
                // distance moved. The condition below short-circuits. The foul check runs only
                // when the match has no previous action, and the interception check runs only when
                // the foul check leaves ActionPrecedente null. Each check overwrites Resultat, so
                // the returned response is the one from the last check that ran.
                Position positionThisBeginTick = req.JoueurConcerne.GetLastPosition();
                //##########################################################
                if (req.Parent.ActionPrecedente != null || (Resultat = this.EstCeQueJeFaisUneFaute(req, Resultat)).ActionPrecedente != null ||
                    (Resultat = this.EstCeQueJeFaisUneInterception(req, Resultat)).ActionPrecedente != null)
                {
                    /// Je ne bouge pas dans cette tick
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    /// je me deplace
                    //##########################################################
                    this._vitesse = Systemes_CONSTANTES.GetVitesseMs(3);
                    // The speed level defaults to 3 and is raised to 4 when the defender's team
                    // has FaireUneFauteDirectement set. DeplaceMoiPourDefendre reads _vitesse, so
                    // it must be set before the call below.
                    if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement == true)
                        this._vitesse = Systemes_CONSTANTES.GetVitesseMs(4);
                    //----------------------------------------------------------	
                    Position nouvellePositionJoueurConcerne = this.DeplaceMoiPourDefendre(req);
                    // The look target passed here is the match target for the side opposite to
                    // Score.IsDroite.
                    req.JoueurConcerne.AjouterPosition(nouvellePositionJoueurConcerne, req.Parent.GetPositionCible(!req.Parent.Score.IsDroite), this);
                    // The counter only grows on ticks where the player actually moves.
                    this.NombreIterations++;
                    //----------------------------------------------------------	
                    /// Je fatitgue le joueur en fonction de la distance parcourue !
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(positionThisBeginTick, nouvellePositionJoueurConcerne));

                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and the response from the base or the
                // checks is still returned. Any position already appended before the failure stays
                // in place.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            //##############################################################
            return Resultat;
        }


        /// <summary>
        /// Fast variant: it has no foul or interception checks and no speed setup, and it passes
        /// the duration arguments only to the base method.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            //##############################################################
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            IsSimulationLongue = req.Parent.EstCeUneSimulationLongue;
            //##############################################################
            RepFaitTonBoulotJoueur Resultat = (RepFaitTonBoulotJoueur)base.FaisTonBoulotRapidement((ReqFaitTonBoulot)req, duree_action_avant, ref duree_de_l_action_en_ticks);
            //##############################################################
            Position nouvellePositionJoueurConcerne;
            try
            {
                /// DEBUT TRAITEMENT
                Position positionThisBeginTick = req.JoueurConcerne.GetLastPosition();
                // With a pending previous action nothing is appended at all, whereas FaisTonBoulot
                // re-appends the last state in this case.
                if (req.Parent.ActionPrecedente != null)
                {
                    /// Je ne bouge pas dans cette tick
                }
                else
                {
                    /// je me deplace
                    nouvellePositionJoueurConcerne = this.DeplaceMoiPourDefendreRapidement(req);
                    // The new position is also passed as the second argument, where FaisTonBoulot
                    // passes the match target.
                    req.JoueurConcerne.AjouterPosition(nouvellePositionJoueurConcerne, nouvellePositionJoueurConcerne, this);
                    /// Je fatitgue le joueur en fonction de la distance parcourue !
                    FatiguerLeJoueur(req,Position.RetourneDistanceEntreDeuxPositions(positionThisBeginTick, nouvellePositionJoueurConcerne));
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            //##############################################################
            return Resultat;
        }

        /// <summary>
        /// Permet de lancer deplacement normal
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        protected override Position DeplaceMoiPourDefendre(ReqFaitTonBoulotJoueur req)
        {
            Position NouvellePosition = null;
            try
            {
                this.RapprocheMoiPourFaireFaute(req);
                if (NouvellePosition != null)
                {
                    /// Je fait une faute, cela bypasse dont le reste :)
                    NouvellePosition = Position_Utils.GetPositionDeplacement(req, NouvellePosition, Systemes_CONSTANTES.GetVitesseMs(4), true);
                }
                else
                {
                    // The side flag chooses the mirrored zone set and the direction of the shift
                    // applied to the target below.
                    bool isDroite = req.Parent.Score.IsDroite;
                    Position PositionExacteDeReference = this.GetPositionDeReference(req);
                    // The expected ball destination is the match target, shifted relative to the
                    // reference position by the factor 0.7333333333333334 according to the side.
                    Position DestinationBalle = Position.DecalerPositionSelonNorme(req.Parent.GetPositionCible(isDroite), PositionExacteDeReference, 0.7333333333333334, isDroite);
                    EtatBalle etatactuelBalle = req.Parent.BallonDuMatch.GetLastEtat();
                    //###############################################################
                    if (!Match.IsPositionDansDemiTerrainOffensif(req, req.RangEquipeAdverse, DestinationBalle))
                    {
                        // If the destination is not in the opposing team's offensive half, it is
                        // replaced by a fixed point at half-court width and half the court height.
                        DestinationBalle = new Position(Terrain_CONSTANTES.DimensionDemiTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur / 2);
                    }
                    // Both variables start at the last position. ThisPosition becomes the target
                    // of the move, while the lower-case nouvellePosition keeps the start position
                    // and is used for fallbacks and distance checks. Both differ from
                    // NouvellePosition, the returned value, only in case.
                    Position ThisPosition = req.JoueurConcerne.GetLastPosition();
                    Position nouvellePosition = req.JoueurConcerne.GetLastPosition();
                    //####################
                    Position[] ZoneDeDefenseDeLaCible = GetZoneDeDefensePourLeJoueur(req, this.PosteDeDefense);
                    //###############################################################
                    //###############################################################
                    if (Position.IsPositionDansLaZone(ThisPosition, ZoneDeDefenseDeLaCible))
                    {
                        // A copy of the destination is made, so GetPositionDansLaZone works on its
                        // own object.
                        Position DestinationMoitieTerrain = new Position(DestinationBalle);
                        //#####################
                        /// Je devine ou je vais être
                        Position futureDestination = Position.GetPositionAuCentreDeLaZone(ZoneDeDefenseDeLaCible);
                        //###############################################################
                        Position positionOffenseMarqueur = GetPositionOffensePlayerInMyZone(ZoneDeDefenseDeLaCible, req.RangEquipeAdverse, req.Parent);
                        // Targets are chosen in priority order. An opponent inside the zone is
                        // marked first. Otherwise, if the ball destination is more than 3 from the
                        // zone centre, the player heads for the centre: at a distance of 5 the
                        // target is the centre, while at a distance of 2 it is the point
                        // GetPositionDansLaZone derives from the ball destination.
                        if (positionOffenseMarqueur != null)
                        {
                            ThisPosition = positionOffenseMarqueur;
                        }
                        else
                        {
                            //###############################################################
                            /// F. Si la balle est proche de moi, je réctiife l'objectif en le plaçant dans mon axe pour recuperer la balle
                            if (Position.RetourneDistanceEntreDeuxPositions(DestinationBalle, futureDestination) > 3)
                            {
                                ThisPosition = futureDestination;
                            }
                            else
                                ThisPosition = new Position(this.GetPositionDansLaZone(req, DestinationMoitieTerrain, ZoneDeDefenseDeLaCible));
                        }
                        // This is one movement step toward the target at the speed set by the
                        // caller, not a jump to the target.
                        NouvellePosition = Position_Utils.GetPositionDeplacement(req, ThisPosition, _vitesse, true);
                        //#####################################################################
                        /// Si la position de deplacement n'est pas dans la zone... je retourn a l'etat ORIGINAL
                        if (!Position.IsPositionDansLaZone(NouvellePosition, ZoneDeDefenseDeLaCible))
                        {
                            // A step that would leave the zone is discarded, and the player stays
                            // at the start-of-tick position with a waiting animation.
                            NouvellePosition = nouvellePosition;
                            ChoisirAnimationDAttente(req.Parent, NouvellePosition, PositionExacteDeReference, isDroite);
                        }
                        /// SINON --> je suis trop proche de l'endroitou je veux aller... je ne bouge pas...
                        else if (Position_Utils.IsPositionAcceptable(ThisPosition, nouvellePosition, 0.15))
                        {
                            // When the target is within 0.15 of the start, the player is placed
                            // exactly on the target instead of stepping.
                            NouvellePosition = ThisPosition;
                            ChoisirAnimationDAttente(req.Parent, NouvellePosition, PositionExacteDeReference, isDroite);
                        }
                        else if (Position_Utils.IsPositionAcceptable(NouvellePosition, nouvellePosition, 0.12))
                        {
                            // A step within 0.12 of the start counts as standing still. The ball
                            // holder's rank is -1 when nobody holds the ball, which skips the
                            // action check.
                            int rangRécupérateur = req.Parent.GetRangDuJoueurQuiALaBalle();
                            IElementAction actionballeAssocie = null;
                            // The player only stays put if the holder's last action is waiting
                            // with the ball or receiving a pass, whether from a player or the
                            // referee.
                            if (rangRécupérateur > -1 && (actionballeAssocie = req.Parent.Equipes[req.Parent.Score.EquipeQuiPossedeLaBalle].Joueurs[rangRécupérateur].GetLastEtat().ActionAssociee) != null &&
                                (actionballeAssocie is AttendreAvecBallon || actionballeAssocie is ReceptionPasse || actionballeAssocie is ReceptionPasseArbitre))
                            {
                                NouvellePosition = nouvellePosition;
                                ChoisirAnimationDAttente(req.Parent, NouvellePosition, PositionExacteDeReference, isDroite);
                            }
                            else
                            {
                                // Otherwise the short step is kept in NouvellePosition, with a
                                // moving animation.
                                ChoisirAnimationDeDeplacement(_vitesse, PositionExacteDeReference, true, nouvellePosition, ThisPosition, PositionExacteDeReference, isDroite);
                                //####################
                            }
                        }
                        else
                        {
                            // This is a normal step inside the zone, shown with a moving
                            // animation.
                            ChoisirAnimationDeDeplacement(_vitesse, PositionExacteDeReference, true, nouvellePosition, ThisPosition, PositionExacteDeReference, isDroite);
                        }
                    }
                    else
                    {
                        /// Je suis en dehors de ma zone... je me replace au centre
                        ThisPosition = Position.GetPositionAuCentreDeLaZone(ZoneDeDefenseDeLaCible);
                        // Outside its zone, the player steps toward the zone centre; the false
                        // flag passed to the animation marks this case, unlike the in-zone calls.
                        NouvellePosition = Position_Utils.GetPositionDeplacement(req, ThisPosition, _vitesse, true);
                        ChoisirAnimationDeDeplacement(_vitesse, ThisPosition, false, nouvellePosition, ThisPosition, PositionExacteDeReference, isDroite);
                    }
                }
            }
            catch(Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // This is null if an exception was thrown before a position was assigned.
            return NouvellePosition;
        }


        /// <summary>
        /// Permet de lancer deplacement rapide
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        protected override Position DeplaceMoiPourDefendreRapidement(ReqFaitTonBoulotJoueur req)
        {
            Position NouvellePosition = null;
            try
            {
                this.RapprocheMoiPourFaireFaute(req);
                if (NouvellePosition != null)
                {
                    /// Je fait une faute, cela bypasse dont le reste :)
                }
                else
                {
                    bool isDroite = req.Parent.Score.IsDroite;
                    // The ball destination is worked out as in DeplaceMoiPourDefendre, including
                    // the same 0.7333333333333334 shift and the same fallback point.
                    Position DestinationBalle = Position.DecalerPositionSelonNorme(req.Parent.GetPositionCible(isDroite), GetPositionDeReference(req), 0.7333333333333334, isDroite);
                    if (!Match.IsPositionDansDemiTerrainOffensif(req, req.RangEquipeAdverse, DestinationBalle))
                    {
                        DestinationBalle = new Position(Terrain_CONSTANTES.DimensionDemiTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur / 2);
                    }
                    //####################
                    Position ThisPosition = req.JoueurConcerne.CurrentPosition;
                    Position nouvellePosition = ThisPosition;
                    //####################
                    Position[] ZoneDeDefenseDeLaCible = GetZoneDeDefensePourLeJoueur(req, this.PosteDeDefense);
                    //####################
                    if (Position.IsPositionDansLaZone(ThisPosition, ZoneDeDefenseDeLaCible))
                    {
                        Position DestinationMoitieTerrain = new Position(DestinationBalle);
                        // There is no stepping and no marking: the player is placed directly on
                        // the point derived from the ball destination.
                        NouvellePosition = new Position(this.GetPositionDansLaZone(req, DestinationMoitieTerrain, ZoneDeDefenseDeLaCible));
                    }
                    else
                    {
                        // Outside the zone, the player is placed straight on the zone centre.
                        NouvellePosition = Position.GetPositionAuCentreDeLaZone(ZoneDeDefenseDeLaCible);
                    }
                }
            }
            catch(Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return NouvellePosition;
        }

        /// <summary>
        /// Each zone is a rectangle whose corners run (x0,y0), (x1,y0), (x1,y1), (x0,y1). Here x
        /// runs from 5.72 to 8.56 and y from 4.58 to 10.4. Every call returns a new array.
        /// </summary>
        public override Position[] GetZone1()
        {
            return new Position[]
            {
                new Position(5.72, 4.58),
                new Position(8.56, 4.58),
                new Position(8.56, 10.4),
                new Position(5.72, 10.4),
            };
        }
        /// <summary>
        /// The rectangle spans x 2 to 6.9 and y 1.0 to 4.58, so its top edge meets the shared band
        /// used by zones 1, 4 and 5.
        /// </summary>
        public override Position[] GetZone2()
        {
            return new Position[]
            {
                new Position(2, 1.0),
                new Position(6.9, 1.0),
                new Position(6.9, 4.58),
                new Position(2, 4.58),
            };
        }
        /// <summary>
        /// The rectangle spans x 2 to 6.9 and y 10.4 to 14.0, on the other side of the same band
        /// from zone 2.
        /// </summary>
        public override Position[] GetZone3()
        {
            return new Position[]
            {
                new Position(2, 10.4),
                new Position(6.9, 10.4),
                new Position(6.9, 14.0),
                new Position(2, 14.0),
            };
        }
        /// <summary>
        /// This narrow strip spans x 1 to 3 over the middle band, y 4.58 to 10.4.
        /// </summary>
        public override Position[] GetZone4()
        {
            return new Position[]
            {
                new Position(1,4.58),
                new Position(3,4.58),
                new Position(3,10.4),
                new Position(1,10.4),
            };
        }
        /// <summary>
        /// This strip spans x 5 to 5.9 over the same middle band, y 4.58 to 10.4.
        /// </summary>
        public override Position[] GetZone5()
        {
            return new Position[]
            {
                new Position(5,4.58),
                new Position(5.9,4.58),
                new Position(5.9,10.4),
                new Position(5,10.4),
            };
        }

        public override int TypeDeDefense()
        {
            return 4;
        }

        public override FondamentalBasket Clone()
        {
            // MemberwiseClone gives a shallow copy, so reference-type fields are shared with the
            // source, and the static zone arrays are never copied.
            return (Zone131)this.MemberwiseClone();
        }


        public override AnimationToDisplay GetAnimationAssociee(LibMETIER.Matchs.HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // The animation is built only from fields that the ChoisirAnimation calls set during
            // movement; the parameters are not used.
            return new AnimationToDisplay(_AnimationChoisie, VitesseDAnimation, PointRegarde);
        }

        protected override Position[] GetZoneDeDefensePourLeJoueur(ReqFaitTonBoulotJoueur req, int joueur)
        {
            // For a post outside 1 to 5, this new array with four null corners is returned.
            Position[] ZoneDeDefenseDeLaCible = new Position[4];
            // When Score.IsDroite is set, the mirrored arrays are used. Both switches return the
            // shared static arrays, which are null if CalculerLesLimitesDeZones has not run.
            if (req.Parent.Score.IsDroite)
            {
                switch (joueur)
                {
                    case 1:
                        ZoneDeDefenseDeLaCible = Zone131.Zone1Droite;
                        break;
                    case 2:
                        ZoneDeDefenseDeLaCible = Zone131.Zone2Droite;
                        break;
                    case 3:
                        ZoneDeDefenseDeLaCible = Zone131.Zone3Droite;
                        break;
                    case 4:
                        ZoneDeDefenseDeLaCible = Zone131.Zone4Droite;
                        break;
                    case 5:
                        ZoneDeDefenseDeLaCible = Zone131.Zone5Droite;
                        break;
                } 

            }
            else
            {
                switch (joueur)
                {
                    case 1:
                        ZoneDeDefenseDeLaCible = Zone131.Zone1;
                        break;
                    case 2:
                        ZoneDeDefenseDeLaCible = Zone131.Zone2;
                        break;
                    case 3:
                        ZoneDeDefenseDeLaCible = Zone131.Zone3;
                        break;
                    case 4:
                        ZoneDeDefenseDeLaCible = Zone131.Zone4;
                        break;
                    case 5:
                        ZoneDeDefenseDeLaCible = Zone131.Zone5;
                        break;
                } 
            }
            return ZoneDeDefenseDeLaCible;
        }

        public static void CalculerLesLimitesDeZones()
        {
            // A temporary instance is created only to call the overridden zone getters.
            Zone131 INSTANCE = new Zone131();
            Zone131.Zone1 = INSTANCE.GetZone1();
            Zone131.Zone2 = INSTANCE.GetZone2();
            Zone131.Zone3 = INSTANCE.GetZone3();
            Zone131.Zone4 = INSTANCE.GetZone4();
            Zone131.Zone5 = INSTANCE.GetZone5();
            //#######################################################
            Zone131.Zone1Droite = new Position[4];
            // The mirrored arrays must exist before the jagged array below captures them, because
            // the loop fills them through those references.
            Zone131.Zone2Droite = new Position[4];
            Zone131.Zone3Droite = new Position[4];
            Zone131.Zone4Droite = new Position[4];
            Zone131.Zone5Droite = new Position[4];
            //#########################################################
            Position[][]
                Positions = new Position[][] { Zone131.Zone1, Zone131.Zone2, Zone131.Zone3, Zone131.Zone4, Zone131.Zone5 },
                PositionsDroite = new Position[][] { Zone131.Zone1Droite, Zone131.Zone2Droite, Zone131.Zone3Droite, Zone131.Zone4Droite, Zone131.Zone5Droite };
            // For each zone, corners 0 and 1 become mirrored corners 2 and 3, and corners 2 and 3
            // become mirrored corners 0 and 1. Each corner goes through Match.InverserCoordonnees
            // with false. For zone 2, mirrored corner 2 comes from (2, 1.0) and mirrored corner 0
            // comes from (6.9, 4.58).
            for (int i = 0; i < Positions.Length; i++)
            {
                // Inverser haut et bas
                PositionsDroite[i][2] = Match.InverserCoordonnees(Positions[i][0], false);
                PositionsDroite[i][3] = Match.InverserCoordonnees(Positions[i][1], false);
                PositionsDroite[i][0] = Match.InverserCoordonnees(Positions[i][2], false);
                PositionsDroite[i][1] = Match.InverserCoordonnees(Positions[i][3], false);
            }
        }
    }
}
