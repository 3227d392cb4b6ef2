/*
 * Computes where a zone defender moves each tick and which animation it plays. FaisTonBoulot and
 * FaisTonBoulotRapidement first check for a foul or interception, and otherwise ask
 * DeplaceMoiPourDefendre or DeplaceMoiPourDefendreRapidement for the next position inside the
 * player's zone. That position is then recorded on the player, who is tired in proportion to the
 * distance covered. Zones are fixed rectangles held in shared static arrays, with a mirrored copy
 * for the right-hand side. CalculerLesLimitesDeZones must run before any lookup, or
 * GetZoneDeDefensePourLeJoueur returns null for posts 1 to 5.
 */
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Defense.Zone
{
    /// <summary>
    /// Each instance carries per-player movement state (_vitesse, the chosen animation) that
    /// FaisTonBoulot sets and GetAnimationAssociee later reads back.
    /// </summary>
    public class Zone32 : DefenseDeZone
    {
        /// <summary>
        /// Left-side zone rectangles shared by every instance, null until CalculerLesLimitesDeZones
        /// fills them from GetZone1 to GetZone5.
        /// </summary>
        public static Position[] Zone1;
        public static Position[] Zone2;
        public static Position[] Zone3;
        public static Position[] Zone4;
        public static Position[] Zone5;
        /// <summary>
        /// Right-side zones, built by CalculerLesLimitesDeZones as mirrored copies of the left-side
        /// ones.
        /// </summary>
        public static Position[] Zone1Droite;
        public static Position[] Zone2Droite;
        public static Position[] Zone3Droite;
        public static Position[] Zone4Droite;
        public static Position[] Zone5Droite;

        public Zone32()
        {
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            IsSimulationLongue = req.Parent.EstCeUneSimulationLongue;
            // The base call builds the response, which is returned unchanged unless the foul or
            // interception checks below replace it.
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            try
            {

                Position old_position = req.JoueurConcerne.GetLastPosition();
                // Short-circuit order matters: the foul check runs only when the match has no
                // previous action, and the interception check only when no foul was produced. Any
                // action found keeps the player in place by re-adding his last state.
                if (req.Parent.ActionPrecedente != null || (rep = EstCeQueJeFaisUneFaute(req, rep)).ActionPrecedente != null ||
                    (rep = EstCeQueJeFaisUneInterception(req, rep)).ActionPrecedente != null)
                {
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    // Normal defensive speed is level 3; a team told to foul at once moves at
                    // level 4 so defenders close down faster.
                    _vitesse = Systemes_CONSTANTES.GetVitesseMs(3);
                    if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement)
                        _vitesse = Systemes_CONSTANTES.GetVitesseMs(4);

                    Position positionNextCol = DeplaceMoiPourDefendre(req);
                    // The player faces the target of the side opposite the current scoring side
                    // while moving.
                    req.JoueurConcerne.AjouterPosition(positionNextCol, req.Parent.GetPositionCible(!req.Parent.Score.IsDroite), this);
                    NombreIterations++;
                    // Fatigue grows with the distance between the last recorded position and the
                    // new one, so standing still costs nothing here.
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(old_position, positionNextCol));
                }
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return rep;
        }

        /// <summary>
        /// Lighter variant for fast simulation: it skips the foul and interception checks and the
        /// animation choice, and adds nothing when the match already has a previous action.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            IsSimulationLongue = req.Parent.EstCeUneSimulationLongue;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulotRapidement(req, duree_action_avant, ref duree_de_l_action_en_ticks);
            try
            {

                Position old_position = req.JoueurConcerne.GetLastPosition();
                if (req.Parent.ActionPrecedente != null)
                {
                }
                else
                {
                    Position positionNextCol = DeplaceMoiPourDefendreRapidement(req);
                    // The new position doubles as the look point, since no animation is shown in
                    // this mode.
                    req.JoueurConcerne.AjouterPosition(positionNextCol, positionNextCol, this);
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(old_position, positionNextCol));
                }
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return rep;
        }

        protected override Position DeplaceMoiPourDefendre(ReqFaitTonBoulotJoueur req)
        {
            Position positionNextCol = null;
            try
            {
                RapprocheMoiPourFaireFaute(req);
                if (positionNextCol != null)
                {
                    positionNextCol = Position_Utils.GetPositionDeplacement(req, positionNextCol, Systemes_CONSTANTES.GetVitesseMs(4), true);
                }
                else
                {
                    // positionBalle keeps the raw reference point for the animation calls, while
                    // pos_ball below is the shifted point used for placement.
                    bool isdroite = req.Parent.Score.IsDroite;
                    Position positionBalle = GetPositionDeReference(req);

                    // The reference point is shifted relative to the side's target with factor
                    // 0.7333333333333334 through DecalerPositionSelonNorme.
                    Position pos_ball = Position.DecalerPositionSelonNorme(req.Parent.GetPositionCible(isdroite), GetPositionDeReference(req), 0.7333333333333334d, isdroite);
                    EtatBalle etatballe = req.Parent.BallonDuMatch.GetLastEtat();
                    // When that point is outside the opponents' offensive half, the defender
                    // instead anchors on a fixed point at half-court width and mid-height.
                    if (!Match.IsPositionDansDemiTerrainOffensif(req, req.RangEquipeAdverse, pos_ball, 0))
                    {
                        pos_ball = new Position(
                            Terrain_CONSTANTES.DimensionDemiTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur / 2);
                    }

                    Position old_pos = req.JoueurConcerne.GetLastPosition();
                    Position last_pos = req.JoueurConcerne.GetLastPosition();
                    // PosteDeDefense selects one of the five zones, already mirrored when the team
                    // defends the right side.
                    Position[] zoneDefense = GetZoneDeDefensePourLeJoueur(req, PosteDeDefense);
                    // Inside his zone the defender aims, in order of priority, at an opponent
                    // standing in the zone, at the zone centre, or at a point that
                    // GetPositionDansLaZone derives from the ball.
                    if (Position.IsPositionDansLaZone(old_pos, zoneDefense))
                    {
                        Position current_position_ball = new Position(pos_ball);
                        Position position_au_centre = Position.GetPositionAuCentreDeLaZone(zoneDefense);
                        // An attacker found in the zone takes priority over the ball position.
                        Position positionJoueurAdvDansMaZone = GetPositionOffensePlayerInMyZone(zoneDefense, req.RangEquipeAdverse, req.Parent);
                        if (positionJoueurAdvDansMaZone != null)
                        {
                            old_pos = positionJoueurAdvDansMaZone;
                        }
                        else
                        {
                            //je gére le cas ou la balle se rapproche du milieu, donc la balle est sortie de ma zone et je reviens au milieux du goal.
                            if (Position.RetourneDistanceEntreDeuxPositions(pos_ball, position_au_centre) > 3)
                            {
                                old_pos = position_au_centre;
                            }
                            else
                                old_pos = new Position(GetPositionDansLaZone(req, current_position_ball, zoneDefense));
                        }
                        // Steps toward the chosen aim at the speed set by FaisTonBoulot; the
                        // checks below decide whether that step is kept.
                        positionNextCol = Position_Utils.GetPositionDeplacement(req, old_pos, _vitesse, true);
                        if (!Position.IsPositionDansLaZone(positionNextCol, zoneDefense))
                        {
                            //avant on testait si on était sur la ligne, si oui => attente, si non => déplacement, maintenant on a une marge d'erreur !
                            positionNextCol = last_pos;
                            // A step that would leave the zone is dropped and the player waits
                            // where he is, so the defender stays inside his zone.
                            ChoisirAnimationDAttente(req.Parent, positionNextCol, positionBalle, isdroite);
                        }
                        else if (Position_Utils.IsPositionAcceptable(old_pos, last_pos, 0.15))
                        {
                            // When the aim is already within 0.15 of the last position, the player
                            // snaps onto it and waits instead of shuffling.
                            positionNextCol = old_pos;
                            ChoisirAnimationDAttente(req.Parent, positionNextCol, positionBalle, isdroite);
                        }
                        else if (Position_Utils.IsPositionAcceptable(positionNextCol, last_pos, 0.12))
                        {
                            // A step within 0.12 of the last position counts as near-stationary,
                            // and the ball carrier's current action decides between waiting and
                            // moving.
                            int rang = req.Parent.GetRangDuJoueurQuiALaBalle();
                            IElementAction action = null;
                            // rang is -1 when nobody holds the ball; the carrier is looked up in
                            // the team that owns the ball.
                            if (rang > -1 && (action = req.Parent.Equipes[req.Parent.Score.EquipeQuiPossedeLaBalle].Joueurs[rang].GetLastEtat().ActionAssociee) != null &&
                                (action is AttendreAvecBallon || action is ReceptionPasse || action is ReceptionPasseArbitre))
                            {
                                // While the carrier waits with the ball or is receiving a pass,
                                // the defender holds his spot rather than making a tiny move.
                                positionNextCol = last_pos;
                                ChoisirAnimationDAttente(req.Parent, positionNextCol, positionBalle, isdroite);
                            }
                            else
                                ChoisirAnimationDeDeplacement(_vitesse, positionBalle, true, last_pos, old_pos, positionBalle, isdroite);
                        }
                        else
                        {
                            //ici on choisit une <animation de déplacement>, on essaie de prédire si le joueur va faire des grands pas ou des petits pas !
                            ChoisirAnimationDeDeplacement(_vitesse, positionBalle, true, last_pos, old_pos, positionBalle, isdroite);
                        }
                    }
                    else
                    {
                        //animation de déplacement.
                        old_pos = Position.GetPositionAuCentreDeLaZone(zoneDefense);
                        // Outside his zone the player heads for the zone centre until he is back
                        // inside.
                        positionNextCol = Position_Utils.GetPositionDeplacement(req, old_pos, _vitesse, true);
                        ChoisirAnimationDeDeplacement(_vitesse, old_pos, false, last_pos, old_pos, positionBalle, isdroite);
                    }
                }
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return positionNextCol;
        }

        /// <summary>
        /// Fast counterpart of DeplaceMoiPourDefendre: it places the player directly on the target
        /// with no speed-limited step, opponent lookup or animation, and works from CurrentPosition
        /// rather than the last recorded position.
        /// </summary>
        protected override Position DeplaceMoiPourDefendreRapidement(ReqFaitTonBoulotJoueur req)
        {
            Position positionNextCol = null;
            try
            {
                RapprocheMoiPourFaireFaute(req);
                if (positionNextCol != null)
                {
                }
                else
                {
                    bool isdroite = req.Parent.Score.IsDroite;
                    Position pos_ball = Position.DecalerPositionSelonNorme(req.Parent.GetPositionCible(isdroite), GetPositionDeReference(req), 0.7333333333333334d, isdroite);
                    if (!Match.IsPositionDansDemiTerrainOffensif(req, req.RangEquipeAdverse, pos_ball, 0))
                    {
                        pos_ball = new Position(
                            Terrain_CONSTANTES.DimensionDemiTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur / 2);
                    }
                    Position old_pos = req.JoueurConcerne.CurrentPosition;
                    Position last_pos = old_pos;
                    Position[] zoneDefense = GetZoneDeDefensePourLeJoueur(req, PosteDeDefense);
                    if (Position.IsPositionDansLaZone(old_pos, zoneDefense))
                    {
                        Position current_position_ball = new Position(pos_ball);
                        // The player is put straight onto the zone point derived from the shifted
                        // ball position.
                        positionNextCol = new Position(GetPositionDansLaZone(req, current_position_ball, zoneDefense));
                    }
                    else
                    {
                        // Outside the zone the player is teleported to the zone centre in a single
                        // tick.
                        positionNextCol = Position.GetPositionAuCentreDeLaZone(zoneDefense);
                    }
                }
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return positionNextCol;
        }

        /// <summary>
        /// Each zone is an axis-aligned rectangle whose corners run (xmin,ymin), (xmax,ymin),
        /// (xmax,ymax), (xmin,ymax). This one spans x 3.5 to 8 and y 5.3 to 9.7, i.e. 4.5 by 4.4.
        /// </summary>
        public override Position[] GetZone1()
        {
            return new Position[] {
                new Position(3.5d, 5.3d),
                new Position(8d, 5.3d),
                new Position(8d, 9.7d),
                new Position(3.5d, 9.7d)
                        };
        }
        /// <summary>
        /// Spans x 3.5 to 7 and y 1.05 to 5.3; its top edge y 5.3 is the bottom edge of zone 1.
        /// </summary>
        public override Position[] GetZone2()
        {
            return new Position[] {
            new Position(3.5d, 1.05d),
            new Position(7d, 1.05d),
            new Position(7d, 5.3d),
            new Position(3.5d, 5.3)
                    };
        }
        /// <summary>
        /// Spans x 3.5 to 7 and y 9.7 to 14, sitting directly above zone 1, which ends at y 9.7.
        /// </summary>
        public override Position[] GetZone3()
        {
            return new Position[] {
            new Position(3.5d, 9.7d),
            new Position(7d, 9.7d),
            new Position(7d, 14d),
            new Position(3.5d, 14d)
                    };
        }
        /// <summary>
        /// Spans x 0.8 to 3.5 and y 4 to 7.5; x 3.5 is the shared border with zones 1 to 3.
        /// </summary>
        public override Position[] GetZone4()
        {
            return new Position[] {
                new Position(0.8d, 4d),
                new Position(3.5d, 4d),
                new Position(3.5d, 7.5d),
                new Position(0.8d, 7.5d)
                        };
        }
        /// <summary>
        /// Spans x 0.8 to 3.5 and y 7.5 to 11, stacked on zone 4 at y 7.5.
        /// </summary>
        public override Position[] GetZone5()
        {
            return new Position[] {
            new Position(0.8d, 7.5d),
            new Position(3.5d, 7.5d),
            new Position(3.5d, 11d),
            new Position(0.8d, 11d)
                    };
        }

        public override int TypeDeDefense()
        {
            return 3;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so reference-type fields are shared with the
        /// original; the static zones are shared in any case.
        /// </summary>
        public override FondamentalBasket Clone()
        {
            return (Zone32)this.MemberwiseClone();
        }

        /// <summary>
        /// Reports the animation, speed and look point stored by the latest ChoisirAnimation call,
        /// so it reflects the last DeplaceMoiPourDefendre run.
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            return new AnimationToDisplay(_AnimationChoisie, VitesseDAnimation, PointRegarde);
        }

        /// <summary>
        /// Picks the mirrored set when IsDroite is true. A post outside 1 to 5 returns the freshly
        /// allocated array of four null corners.
        /// </summary>
        protected override Position[] GetZoneDeDefensePourLeJoueur(ReqFaitTonBoulotJoueur req, int joueur)
        {
            Position[] zoneDefense = new Position[4];
            if (req.Parent.Score.IsDroite)
            {
                switch (joueur)
                {
                    case 1: zoneDefense = Zone1Droite; break;
                    case 2: zoneDefense = Zone2Droite; break;
                    case 3: zoneDefense = Zone3Droite; break;
                    case 4: zoneDefense = Zone4Droite; break;
                    case 5: zoneDefense = Zone5Droite; break;
                }
            }
            else
            {
                switch (joueur)
                {
                    case 1: zoneDefense = Zone1; break;
                    case 2: zoneDefense = Zone2; break;
                    case 3: zoneDefense = Zone3; break;
                    case 4: zoneDefense = Zone4; break;
                    case 5: zoneDefense = Zone5; break;
                }
            }
            return zoneDefense;
        }

        /// <summary>
        /// Must run before any defence lookup, since the static zone arrays stay null until then.
        /// </summary>
        public static void CalculerLesLimitesDeZones()
        {
            // A throwaway instance is needed only because the GetZone methods are instance
            // overrides.
            Zone32 z = new Zone32();
            Zone1 = z.GetZone1();
            Zone2 = z.GetZone2();
            Zone3 = z.GetZone3();
            Zone4 = z.GetZone4();
            Zone5 = z.GetZone5();

            // The right-side arrays are allocated first because zsdroite below holds references to
            // them, so writes through zsdroite fill the static fields.
            Zone1Droite = new Position[4];
            Zone2Droite = new Position[4];
            Zone3Droite = new Position[4];
            Zone4Droite = new Position[4];
            Zone5Droite = new Position[4];
            //pour l'equipe a droite, on miroir les zones..
            Position[][] zs = { Zone1, Zone2, Zone3, Zone4, Zone5 };
            Position[][] zsdroite = { Zone1Droite, Zone2Droite, Zone3Droite, Zone4Droite, Zone5Droite };

            for (int i = 0; i < zs.Length; i++)
            {
                // Each corner is passed through InverserCoordonnees and stored two places on from
                // its source (0 and 2 swap, 1 and 3 swap). For example, zone 1's corner (3.5, 5.3)
                // at index 0 becomes index 2 of Zone1Droite.
                zsdroite[i][2] = Match.InverserCoordonnees(zs[i][0], false);
                zsdroite[i][3] = Match.InverserCoordonnees(zs[i][1], false);
                zsdroite[i][0] = Match.InverserCoordonnees(zs[i][2], false);
                zsdroite[i][1] = Match.InverserCoordonnees(zs[i][3], false);
            }
        }
    }
}
