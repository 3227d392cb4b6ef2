/*
 * Stages an inbound for the team with the ball. Depending on the game, a referee may first get the
 * ball from that team's Joueurs[3], then carries it to a spot and passes it back, and Joueurs[3]
 * passes it in to Joueurs[0] while the game clock is stopped. MettreEnPlaceLAction picks a system,
 * has InitialiserLaRemiseEnJeu fill every goal queue, and sets the match state to 0. Goals are
 * linked in two ways: waits that name another goal object, and pass/reception pairs that share a
 * GUID string. Because of this, the order of the adding calls per person matters. Spots are stored
 * for the right side and mirrored when Score.IsDroite is false. In a simulated game the referee
 * steps are left out and the inbounder simply moves to the spot with the ball.
 */
using System;
using System.Collections.Generic;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsFutures
{
    public class RemiseEnJeuFond : ActionFuture
    {
        #region constructors
        public RemiseEnJeuFond(MatchJoue _parent)
            : base(_parent)
        {
        }
        #endregion
        #region Methods
        public override void MettreEnPlaceLAction()
        {
            try
            {
                // The system is chosen before any goal is built, but it is only used at the very
                // end of InitialiserLaRemiseEnJeu, where it is passed to
                // Parent.MettreEnPlaceLaMonteeDeBalle.
                Systeme _systemeAAppliquer = Parent.ChercherUnSystemeAAppliquer();
                InitialiserLaRemiseEnJeu(_systemeAAppliquer);
                // This line still runs when setup failed part way, because
                // InitialiserLaRemiseEnJeu catches and logs its own exceptions. The catch here
                // only sees a failure from choosing the system, and in that case the state is left
                // unchanged.
                Parent.EtatDuMatch = 0;
            }
            catch (Exception e)
            {
                // Exceptions are logged with the type and method name and are not rethrown, so the
                // caller gets no signal that the inbound was not set up.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Builds the goal queues in four groups: the passing referee, the inbounder Joueurs[3] and
        /// the receiver Joueurs[0] of the team with the ball, and, outside simulation, the other
        /// referees. It then starts the ball advance with the given system.
        /// </summary>
        private void InitialiserLaRemiseEnJeu(Systemes.Systeme _systemeAAppliquer)
        {
            try
            {
                // Goals are reset first. The code below still reads whatever each referee's queue
                // holds after the reset, through RechercherTousLesObjectifsARealiser and
                // RechercherCountObjectifs.
                Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();
                bool isDroite = Parent.Score.IsDroite;
                Position positionBallon = Parent.BallonDuMatch.GetLastPosition();
                ArbitreMatch arbitreQuiFaitLaPasse = null;
                // Both spots are stored for the right side and are passed through
                // Match.InverserCoordonnees below when isDroite is false.
                Position positionRemiseEnJeuPanierMarque = new Position(Positions_CONSTANTES.POSITION_REMISE_EN_JEU_PANIER_MARQUE);
                Position positionMeneurRemiseEnJeuPanierMarque = new Position(Positions_CONSTANTES.POSITION_MENEUR_REMISE_EN_JEU_PANIER_MARQUE);
                Position positionARealiser = null;
                // Only a count of 2 or 3 referees selects a passer and its target spot. On the
                // right side the passer is Arbitres[0]; on the left it is the last referee,
                // Arbitres[1] or Arbitres[2], and the spot is the right-side constant mirrored.
                // For any other count both values stay null.
                switch (Parent.Score.ReglesDuMatch.NombreArbitres)
                {
                    case 2:
                        if (isDroite)
                        {
                            arbitreQuiFaitLaPasse = Parent.Arbitres[0];
                            positionARealiser = new Position(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_FOND_DROITE_0);
                        }
                        else
                        {
                            arbitreQuiFaitLaPasse = Parent.Arbitres[1];
                            positionARealiser = Match.InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_FOND_DROITE_0, false);
                        }
                        break;
                    case 3:
                        if (isDroite)
                        {
                            arbitreQuiFaitLaPasse = Parent.Arbitres[0];
                            positionARealiser = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_0);
                        }
                        else
                        {
                            arbitreQuiFaitLaPasse = Parent.Arbitres[2];
                            positionARealiser = Match.InverserCoordonnees(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_0, false);
                        }
                        break;
                }
                if (!isDroite)
                {
                    positionRemiseEnJeuPanierMarque = Match.InverserCoordonnees(positionRemiseEnJeuPanierMarque, false);
                    positionMeneurRemiseEnJeuPanierMarque = Match.InverserCoordonnees(positionMeneurRemiseEnJeuPanierMarque, false);
                }
                // Index into Parent.Equipes for every player goal below; only Joueurs[3] and
                // Joueurs[0] of that team receive goals.
                byte rangEquipeQuiALaBalle = Parent.GetRangEquipeQuiALaBalle();
                // guid pairs the inbound Passe of Joueurs[3] with the ReceptionPasse of
                // Joueurs[0]. guidPasseArbitre pairs the referee's PasseAUnJoueur with the
                // ReceptionPasseArbitre of Joueurs[3]. Both sides of each pair must carry the same
                // string.
                string guid = Guid.NewGuid().ToString();
                string guidPasseArbitre = Guid.NewGuid().ToString();
                List<ObjectifARealiser> listeObjectifsArbitres = new List<ObjectifARealiser>();
                // For each referee other than the passer, scans its queue from the end and keeps
                // the last goal whose CanBeDeleted is false; a referee with no such goal adds
                // nothing. The passer later gets one wait per collected goal before it throws the
                // ball in.
                for (int i = 0; i < Parent.Arbitres.Count; i++)
                {
                    if (Parent.Arbitres[i].NumeroArbitre != arbitreQuiFaitLaPasse.NumeroArbitre)
                    {
                        List<ObjectifARealiser> objectifsArbitres = Parent.Arbitres[i].RechercherTousLesObjectifsARealiser();
                        ObjectifARealiser objectifRemiseEnJeu = null;
                        for (int j = (objectifsArbitres.Count - 1); j >= 0 && objectifRemiseEnJeu == null; j--)
                        {
                            // The cast expects every goal in a referee queue to hold a
                            // FondamentalArbitre; any other element type throws
                            // InvalidCastException, which the method's catch logs.
                            if (((FondamentalArbitre)objectifsArbitres[j].ElementDESystemeAAccomplir).CanBeDeleted == false)
                                objectifRemiseEnJeu = objectifsArbitres[j];
                        }
                        if (objectifRemiseEnJeu != null)
                            listeObjectifsArbitres.Add(objectifRemiseEnJeu);
                    }
                }
                // Created before it is queued so that one instance can serve both as the passer's
                // ObjectifAAttendre and as a goal of Joueurs[3]. Unlike the receiver's move, it
                // sets PuisJeAllerDehors and speed 4. In a simulated game it is never queued.
                ObjectifARealiser objectifDeMarquePanierAuteur = new ObjectifARealiser
                {
                    ElementDESystemeAAccomplir = new DeplacementOffensifSansBallon
                    {
                        UnCommentaireEstIlPossible = false,
                        PositionAAtteindre = positionRemiseEnJeuPanierMarque,
                        PuisJeAllerDehors = true,
                        VitesseDeDeplacement = 4
                    },
                    EstAtteint = false
                };
                // Runs only when the game is not simulated; a simulated game skips every referee
                // goal.
                if (!Parent.IsGameSimulated)
                {
                    bool effectueLePlacementDuJoueurDeDroite = false;
                    // If the passer already has goals, its last one is treated as the move in
                    // progress and a ball exchange with Joueurs[3] is queued. With an empty queue
                    // no exchange is added, and the referee just gets a move carrying the ball.
                    if (arbitreQuiFaitLaPasse.RechercherCountObjectifs() > 0)
                    {
                        ObjectifARealiser objectifArbitreCoursScrimage = arbitreQuiFaitLaPasse.RechercherTousLesObjectifsARealiser()[arbitreQuiFaitLaPasse.RechercherCountObjectifs() - 1];
                        // If that last goal is a DeplacementSansBallonArbitre, it is redirected to
                        // the passer's spot instead of queuing a second move, and the flag records
                        // this so the fresh move below is skipped.
                        if (objectifArbitreCoursScrimage.ElementDESystemeAAccomplir is DeplacementSansBallonArbitre)
                        {
                            ((DeplacementSansBallonArbitre)objectifArbitreCoursScrimage.ElementDESystemeAAccomplir).PositionAAtteindre = positionARealiser;
                            effectueLePlacementDuJoueurDeDroite = true;
                        }
                        string guidPasseDistanciation = Guid.NewGuid().ToString();
                        // Joueurs[3] waits strictly 2500 to 2999 ms (Next(0, 500) yields 0 to
                        // 499), with the referee's last goal as ObjectifAAttendre, then waits 200
                        // ms more, then passes to the passer with TypePasse 2.
                        Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new AttendreAvecBallon
                            {
                                IsAttenteStricte = true,
                                DureeAttenteEnMs = 2500 + Parent.Aleatoire.Next(0, 500),
                                ObjectifAAttendre = objectifArbitreCoursScrimage
                            },
                            EstAtteint = false
                        });
                        Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new AttendreAvecBallon
                            {
                                IsAttenteStricte = true,
                                DureeAttenteEnMs = 200
                            },
                            EstAtteint = false
                        });

                        // Paired with the referee's ReceptionPasseJoueur through
                        // guidPasseDistanciation. In these goals Joueurs[3] is referred to as 4
                        // and Joueurs[0] as 1.
                        Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new PasseAArbitre
                            {
                                GuidPasse = guidPasseDistanciation,
                                DestinatairePasseNumeroArbitre = arbitreQuiFaitLaPasse.NumeroArbitre,
                                TypePasse = 2
                            },
                            EstAtteint = false
                        });
                        // The passer waits strictly up to 20000 ms before the reception.
                        // CanBeDeleted is false here, the same flag the scan over the other
                        // referees looks for.
                        arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new AttendreSansBallonArbitre
                            {
                                UnCommentaireEstIlPossible = false,
                                CanBeDeleted = false,
                                IsAttenteStricte = true,
                                DureeAttenteEnMs = 20000
                            },
                            EstAtteint = false
                        });

                        arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new ReceptionPasseJoueur
                            {
                                ExpediteurPasse = 4,
                                GuidPasse = guidPasseDistanciation,
                                TypePasse = 2
                            },
                            EstAtteint = false
                        });
                    }
                    // When no move was redirected, including the empty-queue case, the passer gets
                    // a fresh move with the ball to its spot at speed 3.
                    if (!effectueLePlacementDuJoueurDeDroite)
                    {
                        arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new DeplacementAvecBallonArbitre(true)
                            {
                                UnCommentaireEstIlPossible = false,
                                PositionAAtteindre = positionARealiser,
                                VitesseDeDeplacement = 3
                            },
                            EstAtteint = false
                        });
                    }
                    // Adds one strict wait per goal collected from the other referees; each is
                    // built with the inbound spot and names that goal as ObjectifAAttendre. With
                    // nothing collected, no wait is added.
                    foreach (ObjectifARealiser objectifArbitre in listeObjectifsArbitres)
                    {
                        arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new AttendreAvecBallonArbitre(positionRemiseEnJeuPanierMarque)
                            {
                                UnCommentaireEstIlPossible = false,
                                IsAttenteStricte = true,
                                ObjectifAAttendre = objectifArbitre
                            },
                            EstAtteint = false
                        });
                    }
                    // Then waits on the inbounder's move to the spot, the same instance queued for
                    // Joueurs[3] below; this wait is neither strict nor timed.
                    arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        ElementDESystemeAAccomplir = new AttendreAvecBallonArbitre(positionRemiseEnJeuPanierMarque)
                        {
                            UnCommentaireEstIlPossible = false,
                            ObjectifAAttendre = objectifDeMarquePanierAuteur
                        },
                        EstAtteint = false
                    });

                    arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        ElementDESystemeAAccomplir = new AttendreAvecBallonArbitre(positionRemiseEnJeuPanierMarque)
                        {
                            UnCommentaireEstIlPossible = false,
                            IsAttenteStricte = true,
                            DureeAttenteEnMs = 300
                        },
                        EstAtteint = false
                    });

                    // Passes to player 4 (Joueurs[3]) of the team with the ball; the GUID must
                    // match the ReceptionPasseArbitre queued for that player.
                    arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        ElementDESystemeAAccomplir = new PasseAUnJoueur
                        {
                            UnCommentaireEstIlPossible = false,
                            GuidPasse = guidPasseArbitre,
                            DestinatairePasse = 4,
                            TypePasse = 2,
                            RangEquipeDestinatairePasse = rangEquipeQuiALaBalle
                        },
                        EstAtteint = false
                    });
                    // A final strict 2000 ms wait without the ball closes the passer's queue.
                    arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        ElementDESystemeAAccomplir = new AttendreSansBallonArbitre
                        {
                            UnCommentaireEstIlPossible = false,
                            IsAttenteStricte = true,
                            DureeAttenteEnMs = 2000
                        },
                        EstAtteint = false
                    });


                }
                // Outside simulation the inbounder moves to the spot, waits strictly 25000 to
                // 25499 ms, then receives the referee's pass. In simulation it only carries the
                // ball to the spot. Both paths continue with the same pause and inbound pass.
                if (!Parent.IsGameSimulated)
                {
                    Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(objectifDeMarquePanierAuteur);
                    Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        ElementDESystemeAAccomplir = new AttendreSansBallon
                        {
                            AttenteEffectueeEnMs = 0.0,
                            IsAttenteStricte = true,
                            DureeAttenteEnMs = 25000 + Parent.Aleatoire.Next(0, 500)
                        },
                        EstAtteint = false
                    });

                    Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        ElementDESystemeAAccomplir = new ReceptionPasseArbitre
                        {
                            NumberoExpediteurPasse = arbitreQuiFaitLaPasse.NumeroArbitre,
                            GuidPasse = guidPasseArbitre,
                            TypePasse = 2
                        },
                        EstAtteint = false
                    });
                }
                else
                {
                    Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        ElementDESystemeAAccomplir = new DeplacementOffensifAvecBallon
                        {
                            UnCommentaireEstIlPossible = false,
                            PositionAAtteindre = positionRemiseEnJeuPanierMarque,
                            PuisJeAllerDehors = true,
                            VitesseDeDeplacement = 4
                        },
                        EstAtteint = false
                    });

                }
                // Strict pause of 250 to 749 ms before the inbound pass.
                Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser
                {
                    ElementDESystemeAAccomplir = new AttendreAvecBallon
                    {
                        AttenteEffectueeEnMs = 0.0,
                        IsAttenteStricte = true,
                        DureeAttenteEnMs = 250 + Parent.Aleatoire.Next(0, 500)
                    },
                    EstAtteint = false
                });

                // Inbound pass to player 1 (Joueurs[0]) with TypePasse 0, matched by guid with the
                // ReceptionPasse of Joueurs[0].
                Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser
                {
                    ElementDESystemeAAccomplir = new Passe
                    {
                        GuidPasse = guid,
                        DestinatairePasse = 1,
                        TypePasse = 0
                    },
                    EstAtteint = false
                });

                // All three goals of Joueurs[0] carry IsMonteeDeBalle. When this move starts,
                // StopperLeDefilementDuTemps fires, so the clock stops as the receiver heads to
                // the guard spot at speed 3 without PuisJeAllerDehors.
                Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser
                {
                    ElementDESystemeAAccomplir = new DeplacementOffensifSansBallon
                    {
                        IsMonteeDeBalle = true,
                        EvenementsAFaireAuDebutDeLAction = new List<Event>
                                    {
                                        new StopperLeDefilementDuTemps()
                                    },
                        PositionAAtteindre = positionMeneurRemiseEnJeuPanierMarque,
                        PuisJeAllerDehors = false,
                        VitesseDeDeplacement = 3

                    },
                    EstAtteint = false
                });

                // Strict wait of 10000 to 10799 ms before the catch.
                Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser
                {
                    ElementDESystemeAAccomplir = new AttendreSansBallon
                    {
                        IsMonteeDeBalle = true,
                        AttenteEffectueeEnMs = 0.0,
                        IsAttenteStricte = true,
                        DureeAttenteEnMs = 10000 + Parent.Aleatoire.Next(0, 800)
                    },
                    EstAtteint = false
                });

                // When the catch finishes, Reset24Secondes and then RemettreTempsADefiler fire, so
                // the clock runs again only after the inbound pass is received. ExpediteurPasse 4
                // names Joueurs[3].
                Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser
                {
                    ElementDESystemeAAccomplir = new ReceptionPasse
                    {
                        IsMonteeDeBalle = true,
                        TypePasse = 0,
                        GuidPasse = guid,
                        EvenementsAFaireALaFinDeLAction = new List<Event>
                                    {
                                        new Reset24Secondes(),
                                        new RemettreTempsADefiler()
                                    },
                        NombreIterations = 0,
                        ExpediteurPasse = 4
                    },
                    EstAtteint = false
                });

                // The other referees are repositioned only outside simulation, after every player
                // goal is queued.
                if (!Parent.IsGameSimulated)
                {
                    AjouterLesObjectifsAuxArbitres(arbitreQuiFaitLaPasse, isDroite);
                }
                // Starts the ball advance with the system chosen by MettreEnPlaceLAction; this
                // also runs in simulated games.
                Parent.MettreEnPlaceLaMonteeDeBalle(_systemeAAppliquer);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Sends every referee except the passer to a fixed spot, without the ball, at speed 3.
        /// With 2 referees the other one takes the DROITE_1 spot, mirrored on the left. With 3 on
        /// the right, referee number n takes DROITE_n. On the left the numbers are reversed and go
        /// through Match.InverserCoordonneesX, so referee 0 gets DROITE_2 and referee 2 gets
        /// DROITE_0. Any other count leaves the target null.
        /// </summary>
        private void AjouterLesObjectifsAuxArbitres(ArbitreMatch arbitreQuiFaitLaPasse, bool isDroite)
        {
            try
            {
                for (int i = 0; i < Parent.Arbitres.Count; i++)
                {
                    if (Parent.Arbitres[i].NumeroArbitre != arbitreQuiFaitLaPasse.NumeroArbitre)
                    {
                        Position positionArbitreDistancie = null;
                        switch (Parent.Score.ReglesDuMatch.NombreArbitres)
                        {
                            case 2:
                                if (isDroite)
                                    positionArbitreDistancie = new Position(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_FOND_DROITE_1);
                                else
                                    positionArbitreDistancie = Match.InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_FOND_DROITE_1, false);
                                break;
                            case 3:
                                if (isDroite)
                                {
                                    if (Parent.Arbitres[i].NumeroArbitre == 0)
                                        positionArbitreDistancie = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_0);
                                    else if (Parent.Arbitres[i].NumeroArbitre == 1)
                                        positionArbitreDistancie = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_1);
                                    else if (Parent.Arbitres[i].NumeroArbitre == 2)
                                        positionArbitreDistancie = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_2);
                                }
                                else
                                {
                                    if (Parent.Arbitres[i].NumeroArbitre == 0)
                                        positionArbitreDistancie = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_2, false);
                                    else if (Parent.Arbitres[i].NumeroArbitre == 1)
                                        positionArbitreDistancie = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_1, false);
                                    else if (Parent.Arbitres[i].NumeroArbitre == 2)
                                        positionArbitreDistancie = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_0, false);
                                }
                                break;
                        }
                        Parent.Arbitres[i].AjouterObjectifARealiser(new ObjectifARealiser
                        {
                            ElementDESystemeAAccomplir = new DeplacementSansBallonArbitre(false)
                            {
                                UnCommentaireEstIlPossible = false,
                                PositionAAtteindre = positionArbitreDistancie,
                                VitesseDeDeplacement = 3
                            },
                            EstAtteint = false
                        });
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion

    }
}
