/*
 * Computes and applies the cost of firing a player. PrixLicencier prices the remaining contract,
 * and LicencierJoueur takes that price as an argument, records an achievement, frees the player,
 * updates his satisfaction toward the old team and books the payment as a negative transaction for
 * that team.
 */
#region

using System;
using LibMEMOIRE.Partie;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibSVC.Achievements;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibTRANSVERSE.Helper;

#endregion

namespace LibSVC.Joueurs {
    public class VirerJoueur {
        private const string nomClasse = "VirerJoueur";

        /// <summary>
        /// Returns 0 when the player has no current contract, when it belongs to another team, or
        /// on error. Otherwise it charges 60% of the whole months left, counting 31 days a month:
        /// salary 2000 with 100 days left gives 3 months, 6000, then 3600.
        /// </summary>
        public static int PrixLicencier(int idj, int idt) {
            try {
                int _prix = 0;

                ContratJoueur _cj = Contrats_SVC.RechercherContratJoueurEnCours(idj);
                if (_cj != null) {
                    if (_cj.Id_equipe == idt) {
                        int _salaire = _cj.Salaire;
                        DateTime _DateFin = _cj.DateFinContrat;
                        DateTime _DateNow = Partie_Memoire.DateActuelle;

                        TimeSpan _interval = _DateFin - _DateNow;

                        double _daysLeft = _interval.Days;

                        double _calculNbMois = _daysLeft / 31;

                        int _nbMoisRestants = Convert.ToInt32(Math.Floor(_calculNbMois));

                        int _sommeMois = _nbMoisRestants * _salaire;

                        double _coutLicenciement = 0.6 * _sommeMois;

                        _prix = Convert.ToInt32(_coutLicenciement);
                    }
                }
                return _prix;
            }
            catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                return 0;
            }
        }


        public static void LicencierJoueur(int id_joueur, int id_team, int prix) {
            try {
                Achievements_SVC.AjouterAchievment("FIRE_PLAYER");

                Joueur histoireJoueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
                // The contract is released before satisfaction is computed against the team passed
                // in.
                Contrats_SVC.LibererJoueur(histoireJoueur, true);
                // on indique clairement qu'il n'a pas envie de jouer pour le
                // club et ça calcul les satisfactions
                EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiQuitteSonEquipe(histoireJoueur,
                    Equipes_SVC.RechercherEquipeParId(id_team));

                Banque_SVC.addTransaction(id_team, 11,
                    Partie_Memoire.DateActuelle, -prix, false, 0);
            }
            catch (Exception ex) {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
