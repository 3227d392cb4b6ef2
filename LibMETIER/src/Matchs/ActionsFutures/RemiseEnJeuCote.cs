/*
 * Sets up a sideline restart for the team that has the ball by queuing ordered objectives on the
 * match's referees and players. MettreEnPlaceLAction looks up a system to apply, has
 * InitialiserLaRemiseEnJeu queue everything, and then switches the match to the
 * APreparerLaRemiseEnJeu state. InitialiserLaRemiseEnJeu picks the restart spots from the half
 * where the ball was last seen and from Score.IsDroite. It chooses the referee who hands over the
 * ball, and chains waits and passes. These are linked by GUID strings and by ObjectifARealiser
 * instances that two queues share. Outside simulation, AjouterLesObjectifsAuxArbitres then sends
 * each other referee to a fixed sideline spot. Last, MettreEnPlaceLaMonteeDeBalle receives the
 * chosen system.
 */
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using System;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs.Joue.Arbitres;
using LibTRANSVERSE.Classes;
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Matchs.ActionsFutures
{
    /// <seealso cref="ActionFuture" />
    public class RemiseEnJeuCote : ActionFuture
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemiseEnJeuCote"/> class.
        /// </summary>
        /// <param name="_parent">The parent.</param>
        public RemiseEnJeuCote(MatchJoue _parent)
            : base(_parent)
        {

        }

        /// <summary>
        /// Méthodes l'action en place.
        /// </summary>
        public override void MettreEnPlaceLAction()
        {
            // If the log call or the system lookup throws, the exception is logged and swallowed,
            // and the state change below is skipped. Exceptions inside InitialiserLaRemiseEnJeu
            // are caught there and do not reach this block.
            try
            {
                // The logged rank is the same value that later picks the team whose players get
                // the restart objectives.
                Monitoring.Info("Remise en jeu coté de l'équipe rang" + Parent.GetRangEquipeQuiALaBalle(), "matchs");

                //Cherche un systeme a appliquer en priorité, meme en cas de hors jeu.
                Systeme systemeAAppliquer = Parent.ChercherUnSystemeAAppliquer();

                // The system found above is only carried through here and is handed to
                // MettreEnPlaceLaMonteeDeBalle as the last step of the initialization.
                InitialiserLaRemiseEnJeu(systemeAAppliquer);

                // Runs after InitialiserLaRemiseEnJeu returns. Because that method swallows its
                // own exceptions, the state also changes when the queues were only partly built.
                this.Parent.EtatDuMatch = (EnumEtatDuMatch.APreparerLaRemiseEnJeu);
            }
            catch (Exception e)
            {
                // Logs the exception with the class and method name, and the action ends without
                // rethrowing.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("MettreEnPlaceLAction"));
            }
        }

        /// <summary>
        /// Initialisations la remise en jeu.
        /// </summary>
        /// <param name="_systemeAAppliquer"></param>
        private void InitialiserLaRemiseEnJeu(Systeme _systemeAAppliquer)
        {
            // A failure here leaves any objectives already added in place and skips everything
            // after it, including MettreEnPlaceLaMonteeDeBalle.
            try
            {
                // Every objective list read later in this method is read after this reset, so it
                // holds only what the reset leaves behind.
                Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();

                // IsDroite decides which half counts as the first part of the court. It also
                // decides whether the chosen positions are mirrored on X further down.
                bool isDroite = Parent.Score.IsDroite;

                // Only the X of the ball's last position is used, to tell which half of the court
                // the restart comes from.
                Position LaPositionDuBallonQuiALeRebondAtPositionAvant = Parent.BallonDuMatch.GetLastPosition();

                //Onssai de trouver l'arbitre le plus proche y le plus haut, sa deviendra l'arbitre principale ici !
                ArbitreMatch arbitreQuiFaitLaPasse = null;

                // These three positions stay null until the half and the referee count are known.
                Position LaPositionOuLArbitreFaitLaPasse = null;
                // This is the spot where Joueurs[0] moves to wait for the second pass.
                Position LaPositionDuMeneurDuJeuPourLaRemeiseEnJeu = null;
                // This stays null when NombreArbitres is neither 2 nor 3. In that case
                // arbitreQuiFaitLaPasse also stays null, and reading its NumeroArbitre in the loop
                // below throws into the catch.
                Position LaPositionDeLArbitreAuSolParfaite = null;

                //Est-ce que le lancer effectuer en finale est situé dans la premiere demi partie du terrain
                bool isPremierPartieDuTerrain = (isDroite && LaPositionDuBallonQuiALeRebondAtPositionAvant.X >= Terrain_CONSTANTES.DimensionTerrainLargeur / 2 ||
                    (!isDroite && LaPositionDuBallonQuiALeRebondAtPositionAvant.X <= Terrain_CONSTANTES.DimensionTerrainLargeur / 2));

                // Example: if the ball is at three quarters of the width and isDroite is true, X
                // >= width/2 makes this the first part. The same X with isDroite false gives the
                // other branch. An X exactly at half the width counts as the first part for both
                // sides.
                if (isPremierPartieDuTerrain)
                {
                    // The constants describe the unmirrored side. They are flipped on X after the
                    // referee choice when isDroite is true.
                    LaPositionOuLArbitreFaitLaPasse = new Position(Positions_CONSTANTES.POSITION_REMISE_EN_JEU_COTE);
                    LaPositionDuMeneurDuJeuPourLaRemeiseEnJeu = new Position(Positions_CONSTANTES.POSITION_MENEUR_REMISE_EN_JEU_COTE);
                }
                else
                {
                    // These spots are used when the ball was last in the other half.
                    LaPositionOuLArbitreFaitLaPasse = new Position(Positions_CONSTANTES.POSITION_REMISE_EN_JEU_COTE_AVANT_DEMI_TERRAIN);
                    LaPositionDuMeneurDuJeuPourLaRemeiseEnJeu = new Position(Positions_CONSTANTES.POSITION_MENEUR_REMISE_EN_JEU_COTE_AVANT_DEMI_TERRAIN);
                }

                //Ici, je cherche l'arbitre le plus apte à faire la remise en jeu !
                //Suivant le nombre d'arbitre différents
                switch (Parent.Score.ReglesDuMatch.NombreArbitres)
                {
                    // With two referees, list index 1 is chosen when the pass spot lies above half
                    // of DimensionTerrainGrandeur, and index 0 otherwise. The test uses the
                    // position before it is mirrored.
                    case 2:

                        //Tout en haut : Arbitre principale
                        if (LaPositionOuLArbitreFaitLaPasse.Y > (Terrain_CONSTANTES.DimensionTerrainGrandeur / 2))
                        {
                            // The choice goes by list index, while every later comparison uses
                            // NumeroArbitre.
                            arbitreQuiFaitLaPasse = this.Parent.Arbitres[1];
                        }
                        else
                        {
                            // Index 0 takes the restart for pass spots on the lower half, or at
                            // exactly the middle.
                            arbitreQuiFaitLaPasse = this.Parent.Arbitres[0];
                        }

                        //Plonge sur les genoux, comme au baseball
                        if (isPremierPartieDuTerrain)
                            LaPositionDeLArbitreAuSolParfaite = new Position(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_1);
                        else
                            LaPositionDeLArbitreAuSolParfaite = new Position(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_1);

                        // The ground position is picked only from the half, so both referees would
                        // use the same spot.
                        break;
                    // With three referees, index 1 still takes the upper half. On the lower half,
                    // index 0 is chosen for isDroite and index 2 otherwise.
                    case 3:

                        //Tout en haut : Arbitre principale
                        if (LaPositionOuLArbitreFaitLaPasse.Y > (Terrain_CONSTANTES.DimensionTerrainGrandeur / 2))
                            arbitreQuiFaitLaPasse = this.Parent.Arbitres[1];
                        else
                            if (isDroite)
                                arbitreQuiFaitLaPasse = this.Parent.Arbitres[0];
                            else
                                arbitreQuiFaitLaPasse = this.Parent.Arbitres[2];

                        //Plonge sur les genoux, comme au baseball
                        if (isPremierPartieDuTerrain)
                            LaPositionDeLArbitreAuSolParfaite = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_1);
                        else
                            LaPositionDeLArbitreAuSolParfaite = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_1);

                        // Other referee counts match no case and leave the referee and the ground
                        // position null.
                        break;
                }

                // Mirroring happens after the Y test and after the referee choice, so neither
                // depends on the flip. A null ground position is passed to InverserCoordonneesX as
                // it is.
                if(isDroite)
                {
                    // The rest of the method and the referees' queues use the mirrored positions.
                    LaPositionOuLArbitreFaitLaPasse = Match.InverserCoordonneesX(LaPositionOuLArbitreFaitLaPasse, false);
                    LaPositionDuMeneurDuJeuPourLaRemeiseEnJeu = Match.InverserCoordonneesX(LaPositionDuMeneurDuJeuPourLaRemeiseEnJeu, false);
                    LaPositionDeLArbitreAuSolParfaite = Match.InverserCoordonneesX(LaPositionDeLArbitreAuSolParfaite, false);
                }

                //GARDE ICI LA POSITION !!!!
                byte RangEquipeQuiDoitFaireLaRemiseEnJeu = Parent.GetRangEquipeQuiALaBalle();



                #region Gestion du batitud...

                //Maintenant les mecs sont supposer se rassembler chacun leur tour 
                //En fonction d'une liste donc d'arbitre à ignorer du rassemblement
                //A mettre seulement si actions
                //ATTENTION
                string PasseGuidAttenteArbitreQuiPasseVersDemicentre = Guid.NewGuid().ToString();
                // Each GUID pairs a pass with the reception that expects it.
                // PasseGuidAttenteArbitreQuiPasseVersDemicentre links the Passe of Joueurs[3] to
                // the ReceptionPasse of Joueurs[0]. PasseFinaleVersLeJoueurQuiFaitLaRemiseEnJeu
                // links the referee's PasseAUnJoueur to the ReceptionPasseArbitre of Joueurs[3].
                string PasseFinaleVersLeJoueurQuiFaitLaRemiseEnJeu = Guid.NewGuid().ToString();

                // For each other referee, this holds the latest objective that cannot be deleted.
                // The passing referee later waits on each one before making the final pass.
                List<ObjectifARealiser> ObjectifsAAttendre = new List<ObjectifARealiser>();

                // Walks the referees in list order, so the waits are queued in that same order.
                for (int i = 0; i < Parent.Arbitres.Count; i++)
                {
                    // The passing referee is skipped by NumeroArbitre, not by reference.
                    if (Parent.Arbitres[i].NumeroArbitre != arbitreQuiFaitLaPasse.NumeroArbitre)
                    {
                        // The cast below requires every objective of a referee to carry a
                        // FondamentalArbitre. Any other element type throws an
                        // InvalidCastException, and the rest of the setup is abandoned.
                        List<ObjectifARealiser> objectifsDeLArbitre = Parent.Arbitres[i].RechercherTousLesObjectifsARealiser();

                        ObjectifARealiser objectifAuquelIlFautAttendre = null;

                        // The scan goes backwards and stops at the first hit, so it finds the most
                        // recently queued objective that cannot be deleted.
                        for (int j = objectifsDeLArbitre.Count - 1; j >= 0 && objectifAuquelIlFautAttendre == null; j--)
                        {
                            // CanBeDeleted false is the mark that makes an objective worth waiting
                            // for.
                            if (!((FondamentalArbitre)objectifsDeLArbitre[j].ElementDESystemeAAccomplir).CanBeDeleted)
                                objectifAuquelIlFautAttendre = objectifsDeLArbitre[j];
                        }

                        // A referee with no such objective adds nothing, so the passing referee
                        // does not wait for them.
                        if (objectifAuquelIlFautAttendre != null)
                            ObjectifsAAttendre.Add(objectifAuquelIlFautAttendre);
                    }
                }


                // This single instance is shared by two queues. Outside simulation it is added to
                // Joueurs[3], who walks to the pass spot. The passing referee's
                // AttendreAvecBallonArbitre also waits on this same object, so the referee holds
                // until the player arrives. In simulation it is built but never queued.
                ObjectifARealiser ObjectifArbitreAuSol = new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new DeplacementOffensifSansBallon()
                    {
                        UnCommentaireEstIlPossible = false,
                        PositionAAtteindre = LaPositionOuLArbitreFaitLaPasse,
                        PuisJeAllerDehors = true,
                        VitesseDeDeplacement = 3
                    },
                    EstAtteint = false
                };

                // This stays true unless the referee's last pending objective is a referee
                // movement that can be redirected to the ground spot.
                bool isNecessaireQueLArbitreSePlaceAuComplet = true;

                // Outside simulation, the referee and Joueurs[3] carry the ball between them. A
                // simulated game skips this whole exchange.
                if (!Parent.IsGameSimulated)
                {
                    // The extra exchange below is set up only when the passing referee still has
                    // objectives left after the reset.
                    if (arbitreQuiFaitLaPasse.RechercherCountObjectifs() > 0)
                    {
                        // The last objective is taken at index count - 1. Joueurs[3] waits on this
                        // object before passing the ball to the referee.
                        ObjectifARealiser ObjectifPourQuArbitreAILaPasse = arbitreQuiFaitLaPasse.RechercherTousLesObjectifsARealiser()[arbitreQuiFaitLaPasse.RechercherCountObjectifs() - 1];

                        // A pending referee movement is retargeted to the ground spot rather than
                        // adding a second movement.
                        if (ObjectifPourQuArbitreAILaPasse.ElementDESystemeAAccomplir is DeplacementSansBallonArbitre)
                        {
                            ((DeplacementSansBallonArbitre)ObjectifPourQuArbitreAILaPasse.ElementDESystemeAAccomplir).PositionAAtteindre = LaPositionDeLArbitreAuSolParfaite;
                            // Clearing the flag stops the extra DeplacementAvecBallonArbitre from
                            // being queued below.
                            isNecessaireQueLArbitreSePlaceAuComplet = false;
                        }

                        // This GUID pairs the PasseAArbitre of Joueurs[3] with the referee's
                        // ReceptionPasseJoueur.
                        string EnvoyerPourRassemblement = Guid.NewGuid().ToString();

                        // Next(0, 500) returns 0 to 499, so this strict wait lasts 2500 to 2999
                        // ms. It is also tied to the referee's last objective.
                        Parent.Equipes[RangEquipeQuiDoitFaireLaRemiseEnJeu].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new AttendreAvecBallon()
                            {
                                IsAttenteStricte = true,
                                DureeAttenteEnMs = 2500 + Parent.Aleatoire.Next(0, 500),
                                ObjectifAAttendre = ObjectifPourQuArbitreAILaPasse,
                            },
                            EstAtteint = false
                        });

                        // A fixed 200 ms pause comes between the wait and the pass to the referee.
                        Parent.Equipes[RangEquipeQuiDoitFaireLaRemiseEnJeu].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new AttendreAvecBallon()
                            {
                                IsAttenteStricte = true,
                                DureeAttenteEnMs = 200
                            },
                            EstAtteint = false
                        });

                        // The pass is addressed by NumeroArbitre and typed RemiseAZeroArbitre, the
                        // same type the referee's reception expects.
                        Parent.Equipes[RangEquipeQuiDoitFaireLaRemiseEnJeu].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new PasseAArbitre()
                            {
                                GuidPasse = EnvoyerPourRassemblement,
                                DestinatairePasseNumeroArbitre = arbitreQuiFaitLaPasse.NumeroArbitre,
                                TypePasse = TypePasseBallon.RemiseAZeroArbitre
                            },
                            EstAtteint = false
                        });

                        //On envoi l'arbitre au sol pour qu'il se relève, et il vire pour faire la remise en jeu !
                        arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new AttendreSansBallonArbitre()
                            {
                                UnCommentaireEstIlPossible = false,
                                CanBeDeleted = false,
                                IsAttenteStricte = true,
                                DureeAttenteEnMs = 20000
                            },
                            EstAtteint = false
                        });

                        //Aide à se relever pour faire la remise en jeu !
                        arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new ReceptionPasseJoueur()
                            {
                                ExpediteurPasse = 4,
                                GuidPasse = EnvoyerPourRassemblement,
                                TypePasse = TypePasseBallon.RemiseAZeroArbitre,
                            },
                            EstAtteint = false
                        });
                    }


                    // When no existing movement was retargeted, the referee gets a movement to the
                    // ground spot at speed 3 instead.
                    if (isNecessaireQueLArbitreSePlaceAuComplet)
                    {
                        arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new DeplacementAvecBallonArbitre(true)
                            {
                                UnCommentaireEstIlPossible = false,
                                PositionAAtteindre = LaPositionDeLArbitreAuSolParfaite,
                                VitesseDeDeplacement = 3
                            },
                            EstAtteint = false
                        });
                    }

                    //Ici j'attend que les arbitres se soit rassemblé pour venir vers lui
                    //Il a deux mouvements à faire, ici aller chercher la balle
                    //Puis les arbitre se regroupe à l'endroit prèt de l'arbitre qui fait la remise en jeu
                    //Puis il se replace à côté du gars
                    for (int i = 0; i < ObjectifsAAttendre.Count; i++)
                    {
                        // One strict wait is added for each collected objective of the other
                        // referees, each held at the pass spot, in the order they were collected.
                        arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new AttendreAvecBallonArbitre(LaPositionOuLArbitreFaitLaPasse)
                            {
                                UnCommentaireEstIlPossible = false,
                                IsAttenteStricte = true,
                                ObjectifAAttendre = ObjectifsAAttendre[i]
                            },
                            EstAtteint = false
                        });
                    }

                    //Ici, je lui fais s'actualiser pour checker si ObjectifArbitreAuSol est complete !!!
                    arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new AttendreAvecBallonArbitre(LaPositionOuLArbitreFaitLaPasse)
                        {
                            UnCommentaireEstIlPossible = false,
                            IsAttenteStricte = true,
                            ObjectifAAttendre = ObjectifArbitreAuSol
                        },
                        EstAtteint = false
                    });

                    // This 300 ms pause comes after the referee's wait on ObjectifArbitreAuSol.
                    // The final pass to the player numbered 4 of the restarting team then follows.
                    // After that the referee waits strictly for 2000 ms.
                    arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new AttendreAvecBallonArbitre(LaPositionOuLArbitreFaitLaPasse)
                        {
                            UnCommentaireEstIlPossible = false,
                            IsAttenteStricte = true,
                            DureeAttenteEnMs = 300
                        },
                        EstAtteint = false
                    });

                    //Fait la passe final
                    //Fait la passe au joueur qui a le rang demandé
                    arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new PasseAUnJoueur()
                        {
                            UnCommentaireEstIlPossible = false,
                            GuidPasse = PasseFinaleVersLeJoueurQuiFaitLaRemiseEnJeu,
                            DestinatairePasse = 4,
                            TypePasse = TypePasseBallon.RemiseAZeroArbitre,
                            RangEquipeDestinatairePasse = RangEquipeQuiDoitFaireLaRemiseEnJeu
                        },
                        EstAtteint = false
                    });


                    //Ici, il attend que tout le monde se replace dans un certain burp
                    arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new AttendreSansBallonArbitre()
                        {
                            UnCommentaireEstIlPossible = false,
                            IsAttenteStricte = true,
                            DureeAttenteEnMs = 2000
                        },
                        EstAtteint = false
                    });
                }

                // The player's side of the exchange runs in this order. First comes the walk that
                // the referee waits on. Next comes a strict pause of 250 to 749 ms. Last comes the
                // reception of the referee's final pass.
                if (!Parent.IsGameSimulated)
                {
                    //Ici le joueur attend que l'arbitre arrive a lui
                    Parent.Equipes[RangEquipeQuiDoitFaireLaRemiseEnJeu].Joueurs[3].AjouterObjectifARealiser(ObjectifArbitreAuSol);

                    //Ici le joueur attend que l'arbitre fasse sa passe.
                    Parent.Equipes[RangEquipeQuiDoitFaireLaRemiseEnJeu].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new AttendreSansBallon()
                        {
                            AttenteEffectueeEnMs = 0,
                            IsAttenteStricte = true,
                            DureeAttenteEnMs = 250 + Parent.Aleatoire.Next(0, 500)
                        },
                        EstAtteint = false
                    });

                    // The reception matches the referee by NumeroArbitre, and the pass by GUID and
                    // by TypePasse RemiseAZeroArbitre.
                    Parent.Equipes[RangEquipeQuiDoitFaireLaRemiseEnJeu].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new ReceptionPasseArbitre()
                        {
                            NumberoExpediteurPasse = arbitreQuiFaitLaPasse.NumeroArbitre,
                            GuidPasse = PasseFinaleVersLeJoueurQuiFaitLaRemiseEnJeu,
                            TypePasse = TypePasseBallon.RemiseAZeroArbitre
                        },
                        EstAtteint = false
                    });
                }

                #endregion

                #region En mode simulation !!!

                // In simulation no referee objectives are queued. Joueurs[3] simply carries the
                // ball to the pass spot, and PuisJeAllerDehors lets that spot lie outside the
                // court.
                if (Parent.IsGameSimulated)
                {
                    //En ??? fonction de criterit : 
                    //Remet le jeu en route de maniere moins extrèmement realiste !!!!
                    Parent.Equipes[RangEquipeQuiDoitFaireLaRemiseEnJeu].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new DeplacementOffensifAvecBallon()
                        {
                            UnCommentaireEstIlPossible = false,
                            PositionAAtteindre = LaPositionOuLArbitreFaitLaPasse,
                            PuisJeAllerDehors = true,
                            VitesseDeDeplacement = 3
                        },
                        EstAtteint = false
                    });
                }

                #endregion

                // From here both modes share the same steps. Joueurs[3] waits strictly for 250 to
                // 749 ms, then passes.
                Parent.Equipes[RangEquipeQuiDoitFaireLaRemiseEnJeu].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new AttendreAvecBallon()
                    {
                        AttenteEffectueeEnMs = 0,
                        IsAttenteStricte = true,
                        DureeAttenteEnMs = 250 + Parent.Aleatoire.Next(0, 500)
                    },
                    EstAtteint = false
                });

                // The pass goes to DestinatairePasse 1 and is matched by GUID to the
                // ReceptionPasse of Joueurs[0] below.
                Parent.Equipes[RangEquipeQuiDoitFaireLaRemiseEnJeu].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new Passe()
                    {
                        GuidPasse = PasseGuidAttenteArbitreQuiPasseVersDemicentre,
                        DestinatairePasse = 1,
                        TypePasse = TypePasseBallon.RemiseAZeroJoueur
                    },
                    EstAtteint = false
                });

                #region Le joueur au centre de mecanique courante, se met en place sur le terrai sur cote de la zone de cube

                // Joueurs[0] fires StopperLeDefilementDuTemps when this movement starts, so the
                // clock is halted while the restart is being prepared. All three of his objectives
                // are flagged IsMonteeDeBalle.
                Parent.Equipes[RangEquipeQuiDoitFaireLaRemiseEnJeu].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new DeplacementOffensifSansBallon()
                    {
                        IsMonteeDeBalle = true,
                        EvenementsAFaireAuDebutDeLAction = new List<Event>()
                        {
                            new StopperLeDefilementDuTemps()
                        },
                        PositionAAtteindre = LaPositionDuMeneurDuJeuPourLaRemeiseEnJeu,
                        PuisJeAllerDehors =false,
                        VitesseDeDeplacement = 3
                    },
                    EstAtteint = false
                });

                // This strict wait lasts 10000 to 10799 ms.
                Parent.Equipes[RangEquipeQuiDoitFaireLaRemiseEnJeu].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new AttendreSansBallon()
                    {
                        IsMonteeDeBalle = true,
                        AttenteEffectueeEnMs = 0,
                        IsAttenteStricte = true,
                        DureeAttenteEnMs = 10000 + Parent.Aleatoire.Next(0, 800)
                    },
                    EstAtteint = false
                });

                // When the reception ends, the shot clock is reset to 24 seconds and the clock
                // runs again. This restarts the timing that the first movement stopped.
                Parent.Equipes[RangEquipeQuiDoitFaireLaRemiseEnJeu].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new ReceptionPasse()
                    {
                        IsMonteeDeBalle = true,
                        TypePasse = TypePasseBallon.RemiseAZeroJoueur,
                        GuidPasse = PasseGuidAttenteArbitreQuiPasseVersDemicentre,
                        EvenementsAFaireALaFinDeLAction = new List<Event>()
                        {
                            new Reset24Secondes(),//Reset le temps de jeu
                            new RemettreTempsADefiler()//Repart le defilement du temps
                        },
                        NombreIterations = 0,
                        ExpediteurPasse = 4
                    },
                    EstAtteint = false
                });

                #endregion

                //Ajoutet des objectifs pour les arbitres, il faut justement attendre pour parfaitment synchroniser le jeu !
                if (!Parent.IsGameSimulated)
                {
                    // The other referees' positions are queued only outside simulation, and only
                    // after every player objective.
                    AjouterLesObjectifsAuxArbitres(
                        arbitreQuiFaitLaPasse,
                        isPremierPartieDuTerrain,
                        isDroite
                    );
                }

                // Runs after all the restart objectives are queued, and receives the system found
                // in MettreEnPlaceLAction.
                Parent.MettreEnPlaceLaMonteeDeBalle(_systemeAAppliquer);
            }
            catch (Exception e)
            {
                // Logs the exception, and the caller still sets the match state.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserLaRemiseEnJeu"));
            }
        }

        /// <summary>
        /// Ajoutes les objectifs aux arbitres.
        /// </summary>
        /// <param name="arbitreQuiFaitLaPasse">The arbitre qui fait la passe.</param>
        /// <param name="milieu_terrain_depasse">if set to <c>true</c> [milieu_terrain_depasse].</param>
        /// <param name="isDroite">if set to <c>true</c> [is droite].</param>
        private void AjouterLesObjectifsAuxArbitres(ArbitreMatch arbitreQuiFaitLaPasse, bool milieu_terrain_depasse, bool isDroite)
        {
            // An exception while handling one referee stops the loop, so the later referees get no
            // position.
            try
            {
                // Every referee except the passing one gets exactly one movement objective
                // appended to their queue.
                for (int i = 0; i < Parent.Arbitres.Count; i++)
                {
                    if (Parent.Arbitres[i].NumeroArbitre != arbitreQuiFaitLaPasse.NumeroArbitre)
                    {
                        Position positionMonArbitrePrendDeSonCote = null;

                        // milieu_terrain_depasse receives isPremierPartieDuTerrain from the
                        // caller. A referee count other than 2 or 3 leaves the position null.
                        switch (this.Parent.Score.ReglesDuMatch.NombreArbitres)
                        {
                            // With two referees, the isDroite branch mirrors the _1 constants
                            // through InverserCoordonnees. The other branch copies the _0
                            // constants without flipping them.
                            case 2:

                                //En fonction de quelle moitié du jeu on est 
                                if (isDroite)
                                {
                                    if (milieu_terrain_depasse)
                                        positionMonArbitrePrendDeSonCote = Match.InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_1, false);
                                    else
                                        positionMonArbitrePrendDeSonCote = Match.InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_1, false);
                                }
                                else
                                {
                                    if (milieu_terrain_depasse)
                                        positionMonArbitrePrendDeSonCote = new Position(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_0);
                                    else
                                        positionMonArbitrePrendDeSonCote = new Position(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_0);
                                }

                                break;
                            // With three referees, the spot depends on NumeroArbitre. On the
                            // isDroite side, number 0 takes the mirrored _2 constant and number 2
                            // the mirrored _0 one, while the other side keeps the numbers matched.
                            // A number outside 0 to 2 leaves the position null.
                            case 3:


                                //En fonction de quelle moitié du jeu on est 
                                if (isDroite)
                                {
                                    if (Parent.Arbitres[i].NumeroArbitre == 0)
                                    {
                                        if (milieu_terrain_depasse)
                                            positionMonArbitrePrendDeSonCote = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_2, false);
                                        else
                                            positionMonArbitrePrendDeSonCote = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_2, false);
                                    }
                                    else if (Parent.Arbitres[i].NumeroArbitre == 1)
                                    {
                                        if (milieu_terrain_depasse)
                                            positionMonArbitrePrendDeSonCote = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_1, false);
                                        else
                                            positionMonArbitrePrendDeSonCote = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_1, false);
                                    }
                                    else if (Parent.Arbitres[i].NumeroArbitre == 2)
                                    {
                                        if (milieu_terrain_depasse)
                                            positionMonArbitrePrendDeSonCote = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_0, false);
                                        else
                                            positionMonArbitrePrendDeSonCote = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_0, false);
                                    }
                                }
                                else
                                {

                                    if (Parent.Arbitres[i].NumeroArbitre == 0)
                                    {
                                        if (milieu_terrain_depasse)
                                            positionMonArbitrePrendDeSonCote = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_0);
                                        else
                                            positionMonArbitrePrendDeSonCote = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_0);
                                    }
                                    else if (Parent.Arbitres[i].NumeroArbitre == 1)
                                    {
                                        if (milieu_terrain_depasse)
                                            positionMonArbitrePrendDeSonCote = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_1);
                                        else
                                            positionMonArbitrePrendDeSonCote = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_1);
                                    }
                                    else if (Parent.Arbitres[i].NumeroArbitre == 2)
                                    {
                                        if (milieu_terrain_depasse)
                                            positionMonArbitrePrendDeSonCote = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_2);
                                        else
                                            positionMonArbitrePrendDeSonCote = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_2);
                                    }
                                }

                                break;
                        }

                        // Appended behind whatever objectives the referee already has, and walked
                        // at speed 3.
                        Parent.Arbitres[i].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new DeplacementSansBallonArbitre(false)
                            {
                                UnCommentaireEstIlPossible = false,
                                PositionAAtteindre = positionMonArbitrePrendDeSonCote,
                                VitesseDeDeplacement = 3
                            },
                            EstAtteint = false
                        });
                    }
                }
            }
            catch (Exception e)
            {
                // Logs the exception with this method's name and returns normally.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLesObjectifsAuxArbitres"));
            }
        }
    }


}
