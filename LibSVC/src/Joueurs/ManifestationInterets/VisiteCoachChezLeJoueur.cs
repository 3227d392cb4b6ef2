/*
 * Models a coach visiting a player at home: it prices the trip from the distance between the
 * club's city and the player's birth city, and scores the player's reaction. The reaction is
 * always positive: CalculerEffetManifestationInteret gives the same accepting reply with an effect
 * of 10 to 14, plus 10 when the stored interest in the club is at least 10, and the simulation
 * only ever adds to the base renown influence.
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
using LibSVC.Geographie;
using LibTRANSVERSE.Helper;

#endregion

namespace LibSVC.Joueurs.ManifestationInterets {
    public class VisiteCoachChezLeJoueur : ManifestationInteret {
        public VisiteCoachChezLeJoueur(int id_joueur, int id_equipe, DateTime date)
            : base(id_joueur, id_equipe, date, 5, 10, 5000) {
        }

        /// <summary>
        /// Cost stays at 5000 if either city is not found; otherwise 5000 is scaled by a distance
        /// tier from 1 to 2, so 750 gives 1.15 and 5750, and 5000 or more gives 10000, which still
        /// fits Convert.ToInt16. The result is stored in _cout as well as returned.
        /// </summary>
        public double RechercherCoutDeLaVisiteChezLeJoueur(Joueur joueur, EquipeClub equipe_qui_visite) {
            _cout = 5000;
            LibMETIER.Geographie.Ville villeNaissance = Villes_SVC.RechercherVilleParId(joueur.EtatCivil.IdVilleNaissance);
            LibMETIER.Geographie.Ville villeClub = Villes_SVC.RechercherVilleParId(equipe_qui_visite.IdVille);
            if ((villeNaissance != null) && (villeClub != null)) {
                double distance = Villes_SVC.RechercherLaDistanceEntreDeuxVilles(villeClub, villeNaissance);
                double calcul = 1;
                if (distance < 200)
                    calcul = 1;
                else if (distance < 500)
                    calcul = 1.1;
                else if (distance < 1000)
                    calcul = 1.15;
                else if (distance < 2000)
                    calcul = 1.3;
                else if (distance < 3000)
                    calcul = 1.5;
                else if (distance < 4000)
                    calcul = 1.7;
                else if (distance < 5000)
                    calcul = 1.9;
                else
                    calcul = 2;

                _cout = Convert.ToInt16(5000 * calcul);
            }
            return _cout;
        }

        #region implemented abstract members of ManifestationInteret

        public override void CalculerEffetManifestationInteret() {
            try {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
                string sexeJoueur = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                JoueurInteret interet = joueur.Mental.ListeInterets.Where(u => u.IdEquipe == _idEquipe).FirstOrDefault();
                _effet = 0;
                if ((interet != null) && (interet.ValeurInteret >= 10))
                    _effet += 10;
                // Next(10, 15) adds 10 to 14, so with the interest bonus the effect reaches 20 to
                // 24.
                _effet += (short)Partie_Memoire.random.Next(10, 15);
                _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_VISITER_JOUEUR_OUI" + sexeJoueur);
            } catch (Exception ex) {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public override void SimulerLEffetDeLaManifestation(EquipeClub equipe) {
            _effet = RechercherInfluenceDeLaRenommee(equipe);
            // Eight rolls in ten add 14 to 17, the others 8 to 15.
            if (Partie_Memoire.random.Next(10, 20) < 18) {
                _effet += (byte)Partie_Memoire.random.Next(14, 18);
            } else {
                _effet += (byte)Partie_Memoire.random.Next(8, 16);
            }
        }

        #endregion
    }
}
