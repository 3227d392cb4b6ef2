/*
 * Sets up play after an interception. Players are reset to their positions, an attacking system is
 * chosen, and the objectives of every player and referee are cleared. New objectives then get the
 * ball to the player of rank 1, and the ball is brought up with the chosen system. If the
 * interceptor is not rank 1, he waits 500 ms with the ball and passes to rank 1, who waits 2000 ms
 * and then receives; a shared GUID ties the Passe to its ReceptionPasse. If rank 1 made the
 * interception, he only waits 350 ms. Errors are logged and swallowed at each level.
 */
#region Includes

using System;

using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Statistiques;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;

// ReSharper disable ArrangeTypeModifiers
// ReSharper disable ArrangeTypeMemberModifiers
// ReSharper disable InvertIf
// ReSharper disable RedundantArgumentDefaultValue
// ReSharper disable UnusedParameter.Local
// ReSharper disable ForCanBeConvertedToForeach
// ReSharper disable UseNullPropagation

#endregion

namespace LibMETIER.Matchs.ActionsFutures
{
    /// <summary>
    /// Both properties must be set before MettreEnPlaceLAction runs. JoueurQuiFaitLInterception is
    /// a 1-based rank, so the code reads Joueurs[JoueurQuiFaitLInterception - 1].
    /// RangEquipeDuJoueurQuiFaitLInterception indexes Parent.Equipes directly.
    /// </summary>
    public class SuiteInterception : ActionFuture
    {
        #region Propriétés

        /// <summary>
        /// Rang du joueur ayant fait l'interception
        /// </summary>
        public int JoueurQuiFaitLInterception { get; set; }

        /// <summary>
        /// Rang de l'equipe du joueur ayant fait l'interception
        /// </summary>
        public int RangEquipeDuJoueurQuiFaitLInterception { get; set; }

        #endregion

        #region Constructeurs

        public SuiteInterception(MatchJoue _parent) : base(_parent)
        {
        }

        #endregion

        #region Méthodes publiques

        /// <summary>
        /// Order matters here. Positions come first, then the system is chosen, then objectives are
        /// cleared, and only after the reset are the hand-off objectives added. Last comes the
        /// bring-up, so it is set up after the hand-off objectives.
        /// </summary>
        public override void MettreEnPlaceLAction()
        {
            // Any exception is only logged. If a step throws, the steps after it are skipped and
            // EtatDuMatch keeps its previous value.
            try
            {
                // positions
                GererPositions();

                // on remet à zéro les systèmes et on en choisi un
                Systeme systeme_choisi = Parent.ChercherUnSystemeAAppliquer();

                // This runs after the system is chosen and before any AjouterObjectifARealiser
                // call, so the objectives added below are not wiped by the reset.
                Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();

                // Step 7
                if (JoueurQuiFaitLInterception != 1)
                {
                    // One GUID is given to both the Passe and the ReceptionPasse, which pairs the
                    // two objectives.
                    string guid_passe = Guid.NewGuid().ToString();

                    #region Passe en retour

                    // The interceptor first holds the ball for a strict 500 ms, then gets the
                    // Passe objective below.
                    Parent.Equipes[RangEquipeDuJoueurQuiFaitLInterception].Joueurs[JoueurQuiFaitLInterception - 1].
                        AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            EstAtteint = false,
                            ElementDESystemeAAccomplir = new AttendreAvecBallon()
                            {
                                AttenteEffectueeEnMs = 0,
                                DureeAttenteEnMs = 500,
                                IsAttenteStricte = true,
                                UnCommentaireEstIlPossible = false
                            }
                        });

                    // DestinatairePasse = 1 uses the same 1-based rank convention as Joueurs[0],
                    // which gets the matching reception objective.
                    Parent.Equipes[RangEquipeDuJoueurQuiFaitLInterception].Joueurs[JoueurQuiFaitLInterception - 1].
                        AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            EstAtteint = false,
                            ElementDESystemeAAccomplir = new Passe()
                            {
                                DestinatairePasse = 1,
                                GuidPasse = guid_passe,
                                TypePasse = 0
                            }
                        });

                    // The receiver's strict 2000 ms wait is longer than the passer's 500 ms hold.
                    Parent.Equipes[RangEquipeDuJoueurQuiFaitLInterception].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            EstAtteint = false,
                            ElementDESystemeAAccomplir = new AttendreSansBallon()
                            {
                                AttenteEffectueeEnMs = 0,
                                DureeAttenteEnMs = 2000,
                                IsAttenteStricte = true,
                                UnCommentaireEstIlPossible = false
                            }
                        });

                    // ExpediteurPasse is the interceptor's 1-based rank, which mirrors
                    // DestinatairePasse = 1 on the pass.
                    Parent.Equipes[RangEquipeDuJoueurQuiFaitLInterception].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            EstAtteint = false,
                            ElementDESystemeAAccomplir = new ReceptionPasse()
                            {
                                ExpediteurPasse = JoueurQuiFaitLInterception,
                                GuidPasse = guid_passe,
                                TypePasse = 0
                            }
                        });

                    #endregion
                }
                // Step 7b
                else
                {
                    // No pass is needed here because rank 1 already has the ball. He only waits a
                    // strict 350 ms before the bring-up.
                    Parent.Equipes[RangEquipeDuJoueurQuiFaitLInterception].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new AttendreAvecBallon()
                        {
                            AttenteEffectueeEnMs = 0,
                            DureeAttenteEnMs = 350,
                            IsAttenteStricte = true,
                            UnCommentaireEstIlPossible = false
                        }
                    });
                }

                // Step 7c
                Parent.MettreEnPlaceLaMonteeDeBalle(systeme_choisi);

                // This is reached only if every step above completed without throwing.
                Parent.EtatDuMatch = 0;
            }
            catch (Exception e)
            {
                // The log text is the runtime type name followed by the method name.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " +
                                LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("MettreEnPlaceLAction"));
            }
        }

        #endregion

        #region Méthodes privées

        /// <summary>
        /// Méthode permettant de gérer les positions
        /// </summary>
        private void GererPositions()
        {
            // This has its own catch, so a failure while repositioning is logged and
            // MettreEnPlaceLAction still goes on to choose a system and add objectives.
            try
            {
                RemettreJoueursALaMemePosition(1);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " +
                                LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }
        }

        /// <summary>
        /// Méthode permettant de remettre tous les joueurs dans leur position initiale
        /// nb_cycles correspond au temps pris entre les cycles avant de pouvoir réaliser les déplacements
        /// </summary>
        private void RemettreJoueursALaMemePosition(int nb_cycles)
        {
            try
            {
                // nb_cycles is passed through unchanged; GererPositions always supplies 1.
                Position_Utils.RemettreToutLeMondeALaMemePosition(nb_cycles, true, Parent);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " +
                                LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemettreJoueursALaMemePosition"));
            }
        }

        #endregion
    }
}
