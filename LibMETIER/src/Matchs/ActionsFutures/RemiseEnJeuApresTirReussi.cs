/*
 * Sets up the inbound play that follows a made basket. MettreEnPlaceLAction chooses a system and
 * calls InitialiserLaRemiseEnJeu, which clears objectives and gives the team in possession a
 * linked sequence. The fourth player moves out of bounds with the ball, waits, and passes. The
 * first player moves up with the clock stopped, waits, and receives that pass, after which the
 * 24-second count resets and the clock runs again. The pass and the reception are linked by a
 * shared GUID, and the ball advance is set up last.
 */
using LibMETIER.Matchs.Evenements;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Defense;
using LibTRANSVERSE.Classes;

using System;
using System.Collections.Generic;

using LibCONSTANTES.Matchs;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Matchs.ActionsFutures {
    public class RemiseEnJeuApresTirReussi: ActionFuture {
        #region public

        #region constructors

        public RemiseEnJeuApresTirReussi(MatchJoue _parent) : base(_parent) {
        }

        #endregion constructors

        #region methods

        public override void MettreEnPlaceLAction() {
            try {
                #region initialisation des éléments relatifs à la action future
                // The system is chosen before the restart objectives are built, and it is passed
                // to MettreEnPlaceLaMonteeDeBalle at the end.
                Systeme systemeAAppliquer = Parent.ChercherUnSystemeAAppliquer();

                this.InitialiserLaRemiseEnJeu(systemeAAppliquer);
                #endregion initialisation des éléments relatifs à la action future

                // The match is marked as running only if the steps above did not throw out of this
                // try block.
                Parent.EtatDuMatch = EtatsMatch.EN_COURS;
            } catch (Exception except) {
                Monitoring.Exception(except, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion methods

        #endregion public

        #region private

        #region methods

        /// <summary>
        /// Méthode qui ajoute un objectif 'permanent' sur un joueur
        /// Objectif 'permanent', car il est du type 'attendre avec le ballon'
        /// </summary>
        private void InitialiserLaRemiseEnJeu(Systeme _systemeAAppliquer) {
            try {
                #region remise à zéro de objectifARealiser si ce n'est pas déjà fait
                // Previous objectives are cleared, so the sequence below starts from an empty list
                // for each player.
                Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();
                #endregion remise à zéro de objectifARealiser si ce n'est pas déjà fait

                Position positionPourAtteindreBallonPendantLaRemiseEnJeu = new Position(Positions_CONSTANTES.POSITION_REMISE_EN_JEU_PANIER_MARQUE);
                Position positionPourAtteindreBallonPendantLaRemiseEnJeuPourLeMeneur = new Position(Positions_CONSTANTES.POSITION_MENEUR_REMISE_EN_JEU_PANIER_MARQUE);

                // The IsDroite branch is empty, so both target positions are mirrored through
                // InverserCoordonnees only when IsDroite is false.
                if (Parent.Score.IsDroite) {
                } else {
                    positionPourAtteindreBallonPendantLaRemiseEnJeu = Match.InverserCoordonnees(positionPourAtteindreBallonPendantLaRemiseEnJeu, false);
                    positionPourAtteindreBallonPendantLaRemiseEnJeuPourLeMeneur = Match.InverserCoordonnees(positionPourAtteindreBallonPendantLaRemiseEnJeuPourLeMeneur, false);
                }

                // Recherche du numéro d'équipe pour qui il faut réaliser l'opération (qui a le ballon)
                Int32 rangEquipePourRemiseEnJeu = Parent.GetRangEquipeQuiALaBalle();

                // Faire rebondir la balle hors terrain 
                String guidPasse = Guid.NewGuid().ToString();
                // The three objectives for Joueurs[3] are added one after another, so they are
                // listed in this order: move outside with the ball at speed 4, wait, then pass.
                Parent.Equipes[rangEquipePourRemiseEnJeu].Joueurs[3].AjouterObjectifARealiser(
                    new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new DeplacementOffensifAvecBallon()
                        {
                            PuisJeAllerDehors = true,
                            UnCommentaireEstIlPossible = false,
                            VitesseDeDeplacement = 4,
                            PositionAAtteindre = positionPourAtteindreBallonPendantLaRemiseEnJeu
                        },
                        EstAtteint = false
                    }
                );

                // The strict wait lasts 250 + Next(0, 500) ms, so it falls between 250 and 749 ms.
                Parent.Equipes[rangEquipePourRemiseEnJeu].Joueurs[3].AjouterObjectifARealiser(
                    new ObjectifARealiser() {
                        ElementDESystemeAAccomplir = new AttendreAvecBallon() {
                                AttenteEffectueeEnMs = 0,
                                IsAttenteStricte = true,
                                DureeAttenteEnMs = 250 + Parent.Aleatoire.Next(0, 500)
                        },
                        EstAtteint = false
                    }
                );

                // The pass carries the same guidPasse as the ReceptionPasse given to Joueurs[0]
                // below, and that shared value links the two objectives. DestinatairePasse 1 and
                // ExpediteurPasse 4 line up with Joueurs[0] and Joueurs[3] when players are
                // counted from one, as the i - 1 indexing in the jump-ball setup does.
                Parent.Equipes[rangEquipePourRemiseEnJeu].Joueurs[3].AjouterObjectifARealiser(
                    new ObjectifARealiser() {
                        ElementDESystemeAAccomplir = new Passe()
                        {
                            GuidPasse = guidPasse,
                            DestinatairePasse = 1,
                            TypePasse = 0,
                        },
                        EstAtteint = false
                    }
                );

                // The clock stops as soon as the first player starts moving up, and it restarts
                // only at the end of the reception below.
                Parent.Equipes[rangEquipePourRemiseEnJeu].Joueurs[0].AjouterObjectifARealiser(
                    new ObjectifARealiser() {
                        ElementDESystemeAAccomplir = new DeplacementOffensifSansBallon() {
                            IsMonteeDeBalle = true,
                            PositionAAtteindre = positionPourAtteindreBallonPendantLaRemiseEnJeuPourLeMeneur,
                            EvenementsAFaireAuDebutDeLAction = new List<Event>() 
                                { 
                                    new StopperLeDefilementDuTemps(),
                                },
                            PuisJeAllerDehors = false,
                            VitesseDeDeplacement = 3
                        },
                        EstAtteint = false
                    }
                );

                // The strict wait lasts 10000 + Next(0, 800) ms, between 10000 and 10799 ms. It is
                // added before the reception objective in this player's list.
                Parent.Equipes[rangEquipePourRemiseEnJeu].Joueurs[0].AjouterObjectifARealiser(
                    new ObjectifARealiser() {
                        ElementDESystemeAAccomplir = new AttendreSansBallon() {
                            IsMonteeDeBalle = true,
                            AttenteEffectueeEnMs = 0,
                            IsAttenteStricte = true,
                            DureeAttenteEnMs = 10000 + Parent.Aleatoire.Next(0, 800)
                        },
                        EstAtteint = false
                    }
                );

                // The reception uses the same pass type 0 and GUID as the pass. The 24-second
                // reset and the clock restart are listed to fire at the end of the reception, so
                // after the ball is caught.
                Parent.Equipes[rangEquipePourRemiseEnJeu].Joueurs[0].AjouterObjectifARealiser(
                    new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new ReceptionPasse()
                        {
                            IsMonteeDeBalle = true,
                            TypePasse = 0,
                            GuidPasse = guidPasse,
                            EvenementsAFaireALaFinDeLAction = new List<Event>() 
                            { 
                                new Reset24Secondes(),
                                new RemettreTempsADefiler()
                            },
                            NombreIterations = 0,
                            ExpediteurPasse = 4
                        },
                        EstAtteint = false
                    }
                );

                // The ball advance is set up after all inbound objectives have been added, with
                // the system chosen in MettreEnPlaceLAction.
                Parent.MettreEnPlaceLaMonteeDeBalle(_systemeAAppliquer);
            } catch (Exception exc) {
                // The error is logged and not rethrown, so objectives added before the failure
                // stay in place and the caller still marks the match as running.
                Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        #endregion methods

        #endregion private
    }
}
