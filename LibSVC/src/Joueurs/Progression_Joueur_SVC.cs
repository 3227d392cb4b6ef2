/*
 * Thin service over Progression_Joueur_DAO for a player's rating history: reading returns the DAO
 * list as is, and adding builds a ProgressionJoueur dated with the current game date and hands it
 * to Persister.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace LibSVC.Joueurs
{
    public class Progression_Joueur_SVC
    {
        #region CHAMPS DE CLASSE
        private const string nomClasse = "Progression_Joueur_SVC";
        #endregion

        #region METHODES STATIQUES
        #region Recherche
        public static List<LibMETIER.Joueurs.ProgressionJoueur> RechercherLaProgressionDUnJoueur(int id_joueur)
        {
            return LibDAO.Joueurs.Progression_Joueur_DAO.RechercherLaProgressionDUnJoueur(id_joueur);
        }
        #endregion

        #region Ajout
        /// <summary>
        /// The constructor takes valeur_atteinte before type_valeur and type_evolution, unlike this
        /// method's parameter order. Failures are logged and swallowed here, while a direct call to
        /// Persister lets them propagate.
        /// </summary>
        public static void AjouterProgression(int id_joueur, byte type_caracteristique, byte type_valeur, byte type_evolution, float valeur_atteinte)
        {
            try
            {
                LibMETIER.Joueurs.ProgressionJoueur prog = new LibMETIER.Joueurs.ProgressionJoueur(id_joueur, type_caracteristique, valeur_atteinte, type_valeur, type_evolution, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);
                Persister(prog);
            }
            catch(Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterProgression"));
            }
        }
        #endregion

        #region Persistance
        public static void Persister(LibMETIER.Joueurs.ProgressionJoueur progression)
        {
            LibDAO.Joueurs.Progression_Joueur_DAO.Persister(progression);
        }
        #endregion
        #endregion
    }

}
