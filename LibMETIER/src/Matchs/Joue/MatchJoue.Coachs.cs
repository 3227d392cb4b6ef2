/*
 * Picks where each referee should stand and how fast to get there. Queues timed goals for the team
 * coaches, sets which shot types each player is allowed, and runs the AI substitution pass. Coach
 * goals go through the two AjouterObjectifAuCoach overloads. The public coach methods each queue
 * an action followed by a 15-second standing wait. Coach timing counts ticks from
 * BallonDuMatch.GetEnCours() and multiplies them by Systemes_CONSTANTES.INTERVAL_TICK to get
 * milliseconds, then compares them with the coach's Last… timestamps. FaireLesChangementsDeLIA
 * runs the substitution helpers in a fixed order and passes a running count of substitutions from
 * one to the next. Every method here catches its own exceptions and reports them to Monitoring
 * instead of rethrowing.
 */
using System;
using System.Linq;
using LibMETIER.Matchs.Joue.Arbitres;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using MethodInfoHelper = LibTRANSVERSE.Helper.MethodInfoHelper;
using LibMETIER.Matchs.Joue.Coachs;
using LibMETIER.Systemes.ElementsSystemes.Coach;
using Monitoring = LibTRANSVERSE.Helper.Monitoring;

namespace LibMETIER.Matchs.Joue
{
    public partial class MatchJoue : Match
    {
        /// <summary>
        /// Returns the spot a referee should move to and writes a speed level from 0 to 3 into
        /// vitesse_pour_y_aller. The target depends on the referee count in the rules, the
        /// referee's number, Score.IsDroite and whether the ball is in the lower or upper half of
        /// the court. If the referee count is not 2 or 3, if the referee number is not handled, or
        /// if an exception is caught, the referee's current position is returned and the speed is
        /// left as the caller passed it.
        /// </summary>
        public Position PositionALaquelleDoitEtreLArbitre(ArbitreMatch arbitre, ref byte vitesse_pour_y_aller)
        {
            // The referee's own last position is the fallback result, and it is also kept as the
            // origin for every distance measured below.
            var position = arbitre.GetLastPosition();
            try
            {
                var position_origine = position;
                // When IsDroite is true, the left-attack constants are passed through
                // InverserCoordonnees (two referees) or InverserCoordonneesX (three referees).
                // When it is false, they are used as stored.
                var ballonIsDroite = Score.IsDroite;
                var position_ballon = BallonDuMatch.GetLastPosition();
                // Referee counts other than 2 and 3 fall through the switch with no case, so the
                // position stays unchanged.
                switch (Score.ReglesDuMatch.NombreArbitres)
                {
                    // With two referees, the constant slots swap between the two sides. Referee 0
                    // takes slot 1 when IsDroite is true and slot 0 otherwise, and referee 1 does
                    // the opposite. Each referee therefore keeps its own slot index within a side,
                    // and the two never share a slot.
                    case 2:
                        if (arbitre.NumeroArbitre == 0)
                        {
                            if (ballonIsDroite)
                            {
                                // A ball Y above half the court height selects the BOTTOM
                                // constant, and anything else selects TOP. This same test is
                                // repeated in every branch below.
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2.0)
                                    position = Match.InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_BOTTOM_1, false);
                                else
                                    position = Match.InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_TOP_1, false);
                                // This branch never uses the distance bands. It looks at the first
                                // player (index 0) of the team that has the ball. If that player
                                // is past half the court width and the target is more than 5 away,
                                // the speed is 2; otherwise it is 1. Speeds 0 and 3 never occur
                                // here.
                                Position lastPosition = Equipes[GetRangEquipeQuiALaBalle()].Joueurs[0].GetLastPosition();
                                double distanceEntreDeuxPositions = Position.RetourneDistanceEntreDeuxPositions(position, position_origine);
                                if (lastPosition.X > Terrain_CONSTANTES.DimensionTerrainLargeur / 2.0 && distanceEntreDeuxPositions > 5)
                                    vitesse_pour_y_aller = 2;
                                else
                                    vitesse_pour_y_aller = 1;
                            }
                            else
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2.0)
                                    position = Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_BOTTOM_0;
                                else
                                    position = Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_TOP_0;
                                // Distance bands: under 2 gives 0, under 4.5 gives 1, under 7
                                // gives 2, and anything else gives 3. For example, 1.5 maps to 0,
                                // 4.5 maps to 2 because the bounds are strict, and 8 maps to 3.
                                var distance2 = Position.RetourneDistanceEntreDeuxPositions(position, position_origine);
                                if (distance2 < 2)
                                    vitesse_pour_y_aller = 0;
                                else if (distance2 < 4.5)
                                    vitesse_pour_y_aller = 1;
                                else if (distance2 < 7)
                                    vitesse_pour_y_aller = 2;
                                else
                                    vitesse_pour_y_aller = 3;
                            }
                        }
                        else if (arbitre.NumeroArbitre == 1)
                        {
                            if (ballonIsDroite)
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2.0)
                                    position = Match.InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_BOTTOM_0, false);
                                else
                                    position = Match.InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_TOP_0, false);
                                // Same distance bands as the other branches, measured from the
                                // referee's current position.
                                var distance3 = Position.RetourneDistanceEntreDeuxPositions(position, position_origine);
                                if (distance3 < 2)
                                    vitesse_pour_y_aller = 0;
                                else if (distance3 < 4.5)
                                    vitesse_pour_y_aller = 1;
                                else if (distance3 < 7)
                                    vitesse_pour_y_aller = 2;
                                else
                                    vitesse_pour_y_aller = 3;
                            }
                            else
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2.0)
                                    position = Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_BOTTOM_1;
                                else
                                    position = Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_TOP_1;
                                // This mirrors the referee 0 rule on the other side. Speed 2
                                // requires the ball-holding team's first player to be before half
                                // the court width and the target to be more than 5 away; otherwise
                                // the speed is 1.
                                Position lastPosition2 = Equipes[GetRangEquipeQuiALaBalle()].Joueurs[0].GetLastPosition();
                                double distanceEntreDeuxPositions2 = Position.RetourneDistanceEntreDeuxPositions(position, position_origine);
                                if (lastPosition2.X < Terrain_CONSTANTES.DimensionTerrainLargeur / 2.0 && distanceEntreDeuxPositions2 > 5)
                                    vitesse_pour_y_aller = 2;
                                else
                                    vitesse_pour_y_aller = 1;
                            }
                        }
                        break;
                    // With three referees, every branch uses the distance bands. Referee 0 takes
                    // slot 2 on the IsDroite side and slot 0 otherwise, referee 2 takes the
                    // reverse, and referee 1 takes slot 1 on both sides.
                    case 3:
                        if (arbitre.NumeroArbitre == 0)
                        {
                            if (ballonIsDroite)
                            {
                                // Only the X coordinate goes through InverserCoordonneesX here,
                                // whereas the two-referee case passes the whole position through
                                // InverserCoordonnees.
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2.0)
                                    position = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_BOTTOM_2, false);
                                else
                                    position = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_TOP_2, false);
                                // Distance bands again: under 2 gives 0, under 4.5 gives 1, under
                                // 7 gives 2, and 7 or more gives 3.
                                var distance4 = Position.RetourneDistanceEntreDeuxPositions(position, position_origine);
                                if (distance4 < 2)
                                    vitesse_pour_y_aller = 0;
                                else if (distance4 < 4.5)
                                    vitesse_pour_y_aller = 1;
                                else if (distance4 < 7)
                                    vitesse_pour_y_aller = 2;
                                else
                                    vitesse_pour_y_aller = 3;
                            }
                            else
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2.0)
                                    position = Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_BOTTOM_0;
                                else
                                    position = Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_TOP_0;
                                var distance5 = Position.RetourneDistanceEntreDeuxPositions(position, position_origine);
                                if (distance5 < 2)
                                    vitesse_pour_y_aller = 0;
                                else if (distance5 < 4.5)
                                    vitesse_pour_y_aller = 1;
                                else if (distance5 < 7)
                                    vitesse_pour_y_aller = 2;
                                else
                                    vitesse_pour_y_aller = 3;
                            }
                        }
                        else if (arbitre.NumeroArbitre == 1)
                        {
                            // The middle referee uses slot 1 whichever way the game is going; only
                            // the transform differs between the two sides.
                            if (ballonIsDroite)
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2.0)
                                    position = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_BOTTOM_1, false);
                                else
                                    position = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_TOP_1, false);
                                var distance6 = Position.RetourneDistanceEntreDeuxPositions(position, position_origine);
                                if (distance6 < 2)
                                    vitesse_pour_y_aller = 0;
                                else if (distance6 < 4.5)
                                    vitesse_pour_y_aller = 1;
                                else if (distance6 < 7)
                                    vitesse_pour_y_aller = 2;
                                else
                                    vitesse_pour_y_aller = 3;
                            }
                            else
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2.0)
                                    position = Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_BOTTOM_1;
                                else
                                    position = Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_TOP_1;
                                var distance7 = Position.RetourneDistanceEntreDeuxPositions(position, position_origine);
                                if (distance7 < 2)
                                    vitesse_pour_y_aller = 0;
                                else if (distance7 < 4.5)
                                    vitesse_pour_y_aller = 1;
                                else if (distance7 < 7)
                                    vitesse_pour_y_aller = 2;
                                else
                                    vitesse_pour_y_aller = 3;
                            }
                        }
                        else if (arbitre.NumeroArbitre == 2)
                        {
                            // Referee 2 mirrors referee 0: slot 0 transformed on the IsDroite
                            // side, and slot 2 as stored on the other side.
                            if (ballonIsDroite)
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2.0)
                                    position = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_BOTTOM_0, false);
                                else
                                    position = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_TOP_0, false);
                                var distance8 = Position.RetourneDistanceEntreDeuxPositions(position, position_origine);
                                if (distance8 < 2)
                                    vitesse_pour_y_aller = 0;
                                else if (distance8 < 4.5)
                                    vitesse_pour_y_aller = 1;
                                else if (distance8 < 7)
                                    vitesse_pour_y_aller = 2;
                                else
                                    vitesse_pour_y_aller = 3;
                            }
                            else
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2.0)
                                    position = Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_BOTTOM_2;
                                else
                                    position = Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_TOP_2;
                                var distance9 = Position.RetourneDistanceEntreDeuxPositions(position, position_origine);
                                if (distance9 < 2)
                                    vitesse_pour_y_aller = 0;
                                else if (distance9 < 4.5)
                                    vitesse_pour_y_aller = 1;
                                else if (distance9 < 7)
                                    vitesse_pour_y_aller = 2;
                                else
                                    vitesse_pour_y_aller = 3;
                            }
                        }
                        break;
                }
            }
            catch (Exception exceptionGlobal)
            {
                Monitoring.Exception(exceptionGlobal, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // This is reached after a normal run and after a caught exception alike. In the
            // exception case the value may be the fallback or a target already assigned before the
            // throw.
            return position;
        }
        /// <summary>
        /// Idle routine for a coach. It either queues a change of posture (standing up or sitting
        /// down) with its follow-up goals, or queues one more wait in the current posture. A switch
        /// needs more than 60,000 ms since the last opposite posture plus a random draw equal to 1;
        /// otherwise the coach simply waits again.
        /// </summary>
        private void AjouterObjectifAuCoach(CoachMatchJoue coach)
        {
            try
            {
                if (coach.IsCoachSittingNow)
                {
                    // The elapsed time is the tick difference times INTERVAL_TICK. For example, if
                    // INTERVAL_TICK were 100, a difference of 601 ticks would give 60,100 ms and
                    // pass the test, while 600 ticks would not.
                    int enCours = BallonDuMatch.GetEnCours();
                    // For a sitting coach, the time is measured since LastEnCoursStanding, so a
                    // coach who stood recently stays seated whatever the draw gives.
                    if ((enCours - coach.LastEnCoursStanding) * Systemes_CONSTANTES.INTERVAL_TICK > 60000.0 &&
                        Aleatoire.Next(0, 2) == 1)
                    {
                        // Order matters here: stand up first, then walk, then wait standing. All
                        // three goals are appended in one call, so they run as a sequence.
                        coach.AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new SeLeverCoach(),
                            EstAtteint = false
                        });
                        // The walk target is offset from the seat in tenths. A draw of 7 for X and
                        // 10 for Y gives a spot 0.7 across and 1.0 forward of SittingPosition. The
                        // Y offset is always positive, so the coach ends up in front of the seat.
                        var niouf = new Position(coach.SittingPosition.X + Aleatoire.Next(-20, 20) / 10.0,
                            coach.SittingPosition.Y + Aleatoire.Next(5, 15) / 10.0);
                        coach.AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new DeplacementSansBallonCoach(false)
                            {
                                VitesseDeDeplacement = 0,
                                PositionAAtteindre = niouf
                            },
                            EstAtteint = false
                        });
                        // The standing wait is drawn between 45,000 and 70,000 ms and is not
                        // strict.
                        coach.AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new AttendreSansBallonCoachDebout
                            {
                                DureeAttenteEnMs = Aleatoire.Next(45000, 70000),
                                IsAttenteStricte = false
                            },
                            EstAtteint = false
                        });
                    }
                    else
                    {
                        // The no-switch case: one more seated wait of the same random length, with
                        // no posture change.
                        coach.AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new AttendreSansBallonCoachAssis
                            {
                                DureeAttenteEnMs = Aleatoire.Next(45000, 70000),
                                IsAttenteStricte = false
                            },
                            EstAtteint = false
                        });
                    }
                }
                else
                {
                    // For a standing coach, the test mirrors the sitting case but is measured from
                    // LastEnCoursSitting.
                    int enCours = BallonDuMatch.GetEnCours();
                    if ((enCours - coach.LastEnCoursSitting) * Systemes_CONSTANTES.INTERVAL_TICK > 60000.0 &&
                        Aleatoire.Next(0, 2) == 1)
                    {
                        // Walking back uses the exact SittingPosition with no random offset, so
                        // the coach returns to the same seat before SAsseoirCoach runs.
                        var niouf = coach.SittingPosition;
                        coach.AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new DeplacementSansBallonCoach(false)
                            {
                                VitesseDeDeplacement = 0,
                                PositionAAtteindre = niouf
                            },
                            EstAtteint = false
                        });
                        coach.AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new SAsseoirCoach(),
                            EstAtteint = false
                        });
                        coach.AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new AttendreSansBallonCoachAssis
                            {
                                DureeAttenteEnMs = Aleatoire.Next(45000, 70000),
                                IsAttenteStricte = false
                            },
                            EstAtteint = false
                        });
                    }
                    else
                    {
                        // The no-switch case for a standing coach: another standing wait of 45,000
                        // to 70,000 ms.
                        coach.AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new AttendreSansBallonCoachDebout
                            {
                                DureeAttenteEnMs = Aleatoire.Next(45000, 70000),
                                IsAttenteStricte = false
                            },
                            EstAtteint = false
                        });
                    }
                }
            }
            catch (Exception exceptionGlobal)
            {
                Monitoring.Exception(exceptionGlobal, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Queues a specific coach action. If the coach is sitting, it is preceded by standing up
        /// and stepping to a random spot just in front of the seat. When deleteCurrentWait is true
        /// and the goal currently running is a sitting or standing wait, that wait is ended after
        /// the new goals are appended, so the new action does not have to sit out the rest of the
        /// wait.
        /// </summary>
        private void AjouterObjectifAuCoach(CoachMatchJoue coach, FondamentalCoach element, bool deleteCurrentWait = true)
        {
            try
            {
                // This only serves as a flag: it is non-null exactly when the current goal is a
                // wait that should be cut short.
                ObjectifARealiser objectif = null;
                // The count check comes before fetching the current goal, so a coach with an empty
                // goal list skips the wait lookup entirely.
                if (deleteCurrentWait && coach.RechercherCountObjectifs() >= 1)
                {
                    ObjectifARealiser objectifARealiserEnCours = coach.GetObjectifARealiserEnCours();
                    if (objectifARealiserEnCours != null)
                    {
                        // Only the two wait types qualify. An action already in progress, such as
                        // a congratulation, is never ended by this overload.
                        if (objectifARealiserEnCours.ElementDESystemeAAccomplir is AttendreSansBallonCoachAssis || objectifARealiserEnCours.ElementDESystemeAAccomplir is AttendreSansBallonCoachDebout)
                        {
                            objectif = objectifARealiserEnCours;
                        }
                    }
                }
                // Same stand-up preamble as the idle routine: stand, walk to a random spot 0.5 to
                // 1.5 in front of the seat, then the requested element.
                if (coach.IsCoachSittingNow)
                {
                    coach.AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        ElementDESystemeAAccomplir = new SeLeverCoach(),
                        EstAtteint = false
                    });
                    var niouf = new Position(coach.SittingPosition.X + Aleatoire.Next(-20, 20) / 10.0,
                        coach.SittingPosition.Y + Aleatoire.Next(5, 15) / 10.0);
                    coach.AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        ElementDESystemeAAccomplir = new DeplacementSansBallonCoach(false)
                        {
                            VitesseDeDeplacement = 0,
                            PositionAAtteindre = niouf
                        },
                        EstAtteint = false
                    });
                    // The caller's element is queued last, after the posture goals, so it runs
                    // once the coach is on its feet.
                    coach.AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        ElementDESystemeAAccomplir = element,
                        EstAtteint = false
                    });
                }
                else
                {
                    coach.AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        ElementDESystemeAAccomplir = element,
                        EstAtteint = false
                    });
                }
                // TerminerLObjectifEnCours is called only after the new goals are in the list, so
                // the coach moves straight on to queued work when the wait ends.
                if (objectif != null)
                {
                    coach.TerminerLObjectifEnCours();
                }
            }
            catch (Exception exceptionGlobal)
            {
                Monitoring.Exception(exceptionGlobal, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Makes a coach congratulate a player, either applied at once or queued as coach goals.
        /// The immediate path calls CalculateCongratulatePlayer with the coefficient and skips
        /// every gate. The coefficient plays no part in the queued path.
        /// </summary>
        public void CoachCongratulatesPlayer(byte rang_equipe, int rang_joueur, bool onlyIACoach = true,
            bool force = false, bool immediateCongratulation = false, float coefficient = 1f)
        {
            try
            {
                // The immediate path neither checks whether the coach is AI-controlled nor updates
                // any timestamp here.
                if (immediateCongratulation)
                {
                    CongratulatePlayer.CalculateCongratulatePlayer(this, Equipes[rang_equipe].Joueurs[rang_joueur],
                        Equipes[rang_equipe].Coach, coefficient);
                }
                else
                {
                    // UserId is compared with the team index. With onlyIACoach true, the team
                    // whose index equals UserId is skipped unless force is set.
                    if (force || (!onlyIACoach || UserId != rang_equipe))
                    {
                        int enCours = BallonDuMatch.GetEnCours();
                        // Without force, three conditions must all hold: at most one pending goal,
                        // at least 45,000 ms since LastEnCoursCongratulatingPlayer, and a random
                        // draw equal to 1. Setting force skips all three.
                        if (force || ((Equipes[rang_equipe].Coach.RechercherCountObjectifs() <= 1 &&
                                    (enCours - Equipes[rang_equipe].Coach.LastEnCoursCongratulatingPlayer) * Systemes_CONSTANTES.INTERVAL_TICK >=
                                    45000.0) && Aleatoire.Next(0, 2) == 1))
                        {
                            // The action and then a 15,000 ms standing wait are queued through the
                            // overload that can end a current wait. The second call goes through
                            // that overload too, with its default deleteCurrentWait of true.
                            AjouterObjectifAuCoach(Equipes[rang_equipe].Coach,
                                new CongratulatePlayer(rang_joueur));
                            AjouterObjectifAuCoach(Equipes[rang_equipe].Coach,
                                new AttendreSansBallonCoachDebout { DureeAttenteEnMs = 15000 });
                        }
                    }
                }
            }
            catch (Exception exceptionGlobal)
            {
                Monitoring.Exception(exceptionGlobal, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Queues a foul request to the referee followed by a 15,000 ms standing wait. It uses the
        /// same controller and force gating as congratulations, but the cooldown since
        /// LastEnCoursAskForAFoulToTheReferee is longer: 75,000 ms.
        /// </summary>
        public void CoachAsksForAFoulToTheReferee(byte rang_equipe, bool onlyIACoach = true, bool force = false)
        {
            try
            {
                if (force || (!onlyIACoach || UserId != rang_equipe))
                {
                    int enCours = BallonDuMatch.GetEnCours();
                    // force bypasses the pending-goal limit, the cooldown and the random draw
                    // alike.
                    if (force || ((Equipes[rang_equipe].Coach.RechercherCountObjectifs() <= 1 &&
                                (enCours - Equipes[rang_equipe].Coach.LastEnCoursAskForAFoulToTheReferee) * Systemes_CONSTANTES.INTERVAL_TICK >=
                                75000.0) && Aleatoire.Next(0, 2) == 1))
                    {
                        AjouterObjectifAuCoach(Equipes[rang_equipe].Coach,
                            new AskForFoulToTheReferee());
                        AjouterObjectifAuCoach(Equipes[rang_equipe].Coach,
                            new AttendreSansBallonCoachDebout { DureeAttenteEnMs = 15000 });
                    }
                }
            }
            catch (Exception exceptionGlobal)
            {
                Monitoring.Exception(exceptionGlobal, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Has a coach calm a player down. The player is looked up by id and converted to a squad
        /// index with RechercherRangJoueurAPartirDeLId, which is used for both the immediate
        /// calculation and the queued goal. The queued path has no cooldown, controller check or
        /// random draw.
        /// </summary>
        public void CalmPlayerDownCoach(byte index_equipe, int idJoueur, bool immediateCalmDown = false, float coefficient = 1f)
        {
            try
            {
                if (immediateCalmDown)
                {
                    // The immediate path applies CalculateCalmPlayerDown with the coefficient and
                    // does not touch LastEnCoursCalmingDownPlayer.
                    CalmPlayerDown.CalculateCalmPlayerDown(this, Equipes[index_equipe].Joueurs[Equipes[index_equipe].RechercherRangJoueurAPartirDeLId(idJoueur)],
                        Equipes[index_equipe].Coach, coefficient);
                }
                else
                {
                    // The timestamp is set to the current tick when the goals are queued, not when
                    // the coach actually performs the action.
                    Equipes[index_equipe].Coach.LastEnCoursCalmingDownPlayer = BallonDuMatch.GetEnCours();
                    AjouterObjectifAuCoach(Equipes[index_equipe].Coach,
                        new CalmPlayerDown(Equipes[index_equipe].RechercherRangJoueurAPartirDeLId(idJoueur)));
                    AjouterObjectifAuCoach(Equipes[index_equipe].Coach,
                        new AttendreSansBallonCoachDebout { DureeAttenteEnMs = 15000 });
                }
            }
            catch (Exception exceptionGlobal)
            {
                Monitoring.Exception(exceptionGlobal, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Sets four shot permissions for every player of both teams. Each player's rating is
        /// adjusted per team by RetournerLaNoteModifiee, and a permission is granted only when the
        /// adjusted rating is 9 or more. For example, an adjusted three-point rating of 8 turns
        /// TroisPtsAutorisation off, while 9 turns it on.
        /// </summary>
        public void SetAutorisationsJoueurs()
        {
            try
            {
                // Only team indices 0 and 1 are processed, and within each team every squad slot
                // below NbJoueur is visited.
                int[] listeEquipes = { 0, 1 };
                foreach (var numero_equipe in listeEquipes)
                {
                    for (int rang = 0; rang < Equipes[numero_equipe].NbJoueur; rang++)
                    {
                        Equipes[numero_equipe].Joueurs[rang].TroisPtsAutorisation = CoefficientsPourBorner.RetournerLaNoteModifiee(numero_equipe, Equipes[numero_equipe].Joueurs[rang].ObjetJoueur.Attributs.TroisPtsMatch) >= 9;
                        Equipes[numero_equipe].Joueurs[rang].DeuxptsAutorisation = CoefficientsPourBorner.RetournerLaNoteModifiee(numero_equipe, Equipes[numero_equipe].Joueurs[rang].ObjetJoueur.Attributs.DeuxPtsMatch) >= 9;
                        Equipes[numero_equipe].Joueurs[rang].PenetrationAutorisation = CoefficientsPourBorner.RetournerLaNoteModifiee(numero_equipe, Equipes[numero_equipe].Joueurs[rang].ObjetJoueur.Attributs.PenetrationMatch) >= 9;
                        Equipes[numero_equipe].Joueurs[rang].TirInterieurAutorisation = CoefficientsPourBorner.RetournerLaNoteModifiee(numero_equipe, Equipes[numero_equipe].Joueurs[rang].ObjetJoueur.Attributs.TirInterieurMatch) >= 9;
                    }
                }
            }
            catch (Exception exceptionGlobal)
            {
                Monitoring.Exception(exceptionGlobal, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Fonction principale de changement contenant les sous fonction de changement
        /// </summary>
        public void FaireLesChangementsDeLIA()
        {
            try
            {
                // Each team is handled separately. During a long simulation both teams get AI
                // substitutions even if neither is marked as AI.
                if (IsEquipeIA(0) || _estCeUneSimulationLongue)
                    FaireLesChangementsDeLIA(0);
                if (IsEquipeIA(1) || _estCeUneSimulationLongue)
                    FaireLesChangementsDeLIA(1);
            }
            catch (Exception exceptionGlobal)
            {
                Monitoring.Exception(exceptionGlobal, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        public void FaireLesChangementsDeLIA(byte index_equipe)
        {
            try
            {
                #region Exclusions Blessure

                // Sent-off and injured players are handled first and are not counted in
                // nombre_de_changements, so they do not use up the limits checked by the later
                // steps.
                ChangementExpulseBlesseIA(index_equipe);

                #endregion

                int nombre_de_changements = 0;

                #region Changer trop fautes

                // The foul step starts the count; every later step receives the running total and
                // returns it updated.
                nombre_de_changements = ChangerTropFautes(index_equipe);

                #endregion

                #region Changer dernieres actions

                // This step only acts while fewer than two substitutions have been made so far in
                // this pass.
                nombre_de_changements = ChangerDernieresActions(index_equipe, nombre_de_changements);

                #endregion
                #region Changer trop talent

                // The running count is passed on so this step can take into account changes
                // already made in this pass.
                nombre_de_changements = ChangerTalent(index_equipe, nombre_de_changements);

                #endregion

                #region Changer trop fatigue

                nombre_de_changements = ChangerFatigue(index_equipe, nombre_de_changements);

                #endregion

            }
            catch (Exception exceptionGlobal)
            {
                Monitoring.Exception(exceptionGlobal, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #region De l'IA
        /// <summary>
        /// Benches on-court players (slots 0 to 4) who are in foul trouble. A player counts as in
        /// foul trouble when their fouls are between 1 and 4 above Score.FauteMax minus 5. Each
        /// higher level of foul trouble allows a substitution later in the match and with a better
        /// chance. The return value is the number of successful ChangerDeuxJoueurs swaps.
        /// </summary>
        private int ChangerTropFautes(byte au)
        {
            int nb = 0;
            try
            {
                for (var i = 0; i < 5; i++)
                {
                    // A player is skipped if Score.Changement already holds an entry for their
                    // IdJoueur whose Item2 is greater than 4.
                    if (Score.Changement[au].Where(u => u.Item2 > 4 && u.Item1 == Equipes[au].Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur).Count() == 0)
                    {
                        // Example with FauteMax 6, so faute_max is 1: 2 fouls is level one, 3 is
                        // level two, 4 is level three and 5 is level four. Fouls outside those
                        // four values produce no change.
                        var faute_max = Score.FauteMax - 5;
                        var nb_fautes = Equipes[au].Joueurs[i].Stats.Fautes;
                        if (nb_fautes == 1 + faute_max)
                        {
                            // Level one acts only early in the match. Elapsed time must not exceed
                            // 120,000 ms shifted by a draw between −30,000 and 90,000, a cutoff
                            // somewhere around 90 to 210 seconds.
                            if (Score.TempsEcoule > 120000 + Aleatoire.Next(-30000, 90000))
                                continue;

                            // Only draws of 1 or 2 go ahead; anything higher leaves the player on
                            // court for this pass.
                            if (Aleatoire.Next(1, 6) > 2)
                                continue;

                            // ligne 0 is the replacement search used for the first two levels. A
                            // result of −1 means no replacement was found and nothing changes.
                            var ligne = 0;
                            var joueurChange = ChercherRemplacant(au, i, ligne);
                            if (joueurChange > -1)
                            {
                                if (ChangerDeuxJoueurs(au, i, joueurChange))
                                    nb++;
                            }
                        }
                        else if (nb_fautes == faute_max + 2)
                        {
                            // Level two allows benching up to about 600,000 ms, shifted by plus or
                            // minus 90,000.
                            if (Score.TempsEcoule > 600000 + Aleatoire.Next(-90000, 90000))
                                continue;

                            if (Aleatoire.Next(1, 6) > 2)
                                continue;

                            var ligne = 0;
                            var joueurChange = ChercherRemplacant(au, i, ligne);
                            if (joueurChange > -1)
                            {
                                if (ChangerDeuxJoueurs(au, i, joueurChange))
                                    nb++;
                            }
                        }
                        else if (nb_fautes == faute_max + 3)
                        {
                            // Level three extends the time limit to about 1,200,000 ms and goes
                            // ahead on draws of 1 to 4.
                            if (Score.TempsEcoule > 1200000 + Aleatoire.Next(-90000, 90000))
                                continue;

                            if (Aleatoire.Next(1, 6) > 4)
                                continue;

                            var ligne = 0;
                            // With a draw of 3 or less out of 1 to 7, the search uses ligne 1
                            // instead of 0.
                            if (Aleatoire.Next(1, 8) <= 3)
                            {
                                ligne = 1;
                            }
                            var joueurChange = ChercherRemplacant(au, i, ligne);
                            if (joueurChange > -1)
                            {
                                if (ChangerDeuxJoueurs(au, i, joueurChange))
                                    nb++;
                            }
                        }
                        else if (nb_fautes == faute_max + 4)
                        {
                            // Level four extends the time limit to about 1,800,000 ms with the
                            // same 1-to-4 gate.
                            if (Score.TempsEcoule > 1800000 + Aleatoire.Next(-90000, 90000))
                                continue;

                            if (Aleatoire.Next(1, 6) > 4)
                                continue;

                            var ligne = 0;
                            // ligne 1 is used on draws of 5 or less out of 1 to 10.
                            if (Aleatoire.Next(1, 11) <= 5)
                            {
                                ligne = 1;
                            }
                            var joueurChange = ChercherRemplacant(au, i, ligne);
                            if (joueurChange > -1)
                            {
                                if (ChangerDeuxJoueurs(au, i, joueurChange))
                                    nb++;
                            }
                        }
                    }
                }
            }
            catch (Exception exceptionGlobal)
            {
                Monitoring.Exception(exceptionGlobal, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return nb;
        }
        /// <summary>
        /// Benches on-court players whose recent actions add up to a negative total, and returns
        /// the updated substitution count. It runs only when nb is below 2 on entry. The loop keeps
        /// going while nb is at most 2, so this step can bring the total up to 3.
        /// </summary>
        private int ChangerDernieresActions(byte index_equipe, int nb)
        {
            try
            {
                if (nb < 2)
                {
                    for (var i = 0; i < 5 && nb <= 2; i++)
                    {
                        // A player is considered only if they have no Score.Changement entry with
                        // Item2 above 4 and more than 8 recorded actions. With exactly 8 actions
                        // the player is skipped.
                        if (Score.Changement[index_equipe].Where(u => u.Item2 > 4 && u.Item1 == Equipes[index_equipe].Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur).Count() == 0
                            && Equipes[index_equipe].Joueurs[i].DernieresAction.Count > 8)
                        {
                            // The list is read from the end, so the sum covers the 8 most recent
                            // entries of DernieresAction.
                            int elemId = Equipes[index_equipe].Joueurs[i].DernieresAction.Count - 1;
                            var cnt = 0;
                            var total = 0;
                            // If summing fails partway, the exception is logged and the partial
                            // total is used as it stands, rather than abandoning the whole
                            // substitution step.
                            try
                            {
                                while (cnt < 8 && elemId >= 0)
                                {
                                    total += Convert.ToInt32(Equipes[index_equipe].Joueurs[i].DernieresAction[elemId].Valeur);
                                    cnt++;
                                    elemId--;
                                }
                            }
                            catch (Exception exceptionGlobal)
                            {
                                Monitoring.Exception(exceptionGlobal, "Isolation des dernières actions > " + MethodInfoHelper.GetCurrentMethod());
                            }
                            // A zero or positive total keeps the player on court. For example,
                            // values of 1, −1, 0, 0, 0, 0, 0, 0 sum to 0, so the player stays.
                            if (total >= 0)
                                continue;

                            // Even with a negative total, only a draw of 0 out of 0 to 3 goes
                            // ahead with the substitution.
                            if (Aleatoire.Next(0, 4) != 0)
                                continue;
                            var ligne = 0;
                            var joueurChange = ChercherRemplacant(index_equipe, i, ligne);
                            // The ligne 1 search is a fallback for clearly poor form only. With a
                            // total of −7, a failed ligne 0 search is retried with ligne 1; with
                            // −3, the player stays on court.
                            if (joueurChange == -1 && total < -5)
                            {
                                ligne = 1;
                                joueurChange = ChercherRemplacant(index_equipe, i, ligne);
                            }
                            if (joueurChange > -1)
                            {
                                // nb grows only when the swap succeeds, so failed swaps do not
                                // count toward the limit of 3.
                                if (ChangerDeuxJoueurs(index_equipe, i, joueurChange))
                                    nb++;
                            }
                        }
                    }
                }
            }
            catch (Exception exceptionGlobal)
            {
                Monitoring.Exception(exceptionGlobal, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return nb;
        }
        #endregion
    }
}
