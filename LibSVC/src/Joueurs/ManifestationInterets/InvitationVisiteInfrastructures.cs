/*
 * Scores how a player reacts to being invited to visit a club's facilities, either from stored
 * data or as a quick random simulation. The constructor passes fixed parameters to the base class.
 * CalculerEffetManifestationInteret sums terms from the player's interest in the club, the club's
 * renown and its arena capacity, then picks a localized refusal, lukewarm or accepting reply keyed
 * by the player's sex. SimulerLEffetDeLaManifestation starts from the base class renown influence
 * and adds or removes a random amount.
 */
#region

using System;
using System.Linq;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.ManifestationInterets;
using LibSVC.Design;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;

#endregion

namespace LibSVC.Joueurs.ManifestationInterets {
    public class InvitationVisiteInfrastructures : ManifestationInteret {
        public InvitationVisiteInfrastructures(int id_joueur, int id_equipe, DateTime date)
            : base(id_joueur, id_equipe, date, 6, 3, 10000) {
        }

        #region ManifestationInteret implementation

        /// <summary>
        /// Terms add up from zero: no stored interest, a roll of 7, renown 50 on both scales and an
        /// 800-seat arena give 7 - 5 = 2, a lukewarm reply. Any exception is logged, leaving _effet
        /// at its partial sum and the reply unchanged.
        /// </summary>
        public override void CalculerEffetManifestationInteret() {
            try {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
                string sexeJoueur = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                JoueurInteret interet = joueur.Mental.ListeInterets.Where(u => u.IdEquipe == _idEquipe).FirstOrDefault();
                _effet = 0;
                if ((interet != null) && (interet.ValeurInteret >= 10))
                    _effet += 10;
                // Random.Next excludes its upper bound, so this adds 5 to 9.
                _effet += (short)Partie_Memoire.random.Next(5, 10);

                EquipeClub equipeClub = EquipesClubs_SVC.RechercherEquipeParId(_idEquipe);
                // Either renown above 60 earns the bonus, so the penalty applies only when both
                // are at most 60 and at least one is at most 20.
                if (equipeClub.Renomee > 60 || equipeClub.RenomeeNationale > 60)
                    _effet += (short)Partie_Memoire.random.Next(2, 5);
                else if (equipeClub.Renomee <= 20 || equipeClub.RenomeeNationale <= 20)
                    _effet -= (short)Partie_Memoire.random.Next(2, 5);

                if (equipeClub.Salle != null) {
                    int capacite = equipeClub.Salle.getTribuneCapaciteTotale();
                    if (capacite < 500)
                        _effet -= 10;
                    else if (capacite < 1500)
                        _effet -= 5;
                    else if (capacite < 5000)
                        _effet += 3;
                    else if (capacite < 10000)
                        _effet += 7;
                    else
                        _effet += 12;
                }

                // Below 2 is a refusal, 2 to 10 inclusive is lukewarm, above 10 is acceptance.
                if (_effet < 2) {
                    _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_INVITER_INFRASTRUCTURES_NON" + sexeJoueur);
                } else if (_effet <= 10) {
                    _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_INVITER_INFRASTRUCTURES_BOF" + sexeJoueur);
                } else {
                    _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_INVITER_INFRASTRUCTURES_OUI" + sexeJoueur);
                }
            } catch (Exception ex) {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #region implemented abstract members of ManifestationInteret

        public override void SimulerLEffetDeLaManifestation(EquipeClub equipe) {
            _effet = RechercherInfluenceDeLaRenommee(equipe);
            // Next(0, 15) yields 0 to 14, so the gain branch is taken 13 times in 15; inside each
            // branch Next(10, 20) < 18 picks the smaller swing 8 times in 10, giving gains of 5 to
            // 8 or 8 to 13 and losses of 1 to 4 or 5 to 9.
            if (Partie_Memoire.random.Next(0, 15) < 13) {
                if (Partie_Memoire.random.Next(10, 20) < 18) {
                    _effet += (byte)Partie_Memoire.random.Next(5, 9);
                } else {
                    _effet += (byte)Partie_Memoire.random.Next(8, 14);
                }
            } else {
                if (Partie_Memoire.random.Next(10, 20) < 18) {
                    _effet -= (byte)Partie_Memoire.random.Next(1, 5);
                } else {
                    _effet -= (byte)Partie_Memoire.random.Next(5, 10);
                }
            }
        }

        #endregion

        #endregion
    }
}
