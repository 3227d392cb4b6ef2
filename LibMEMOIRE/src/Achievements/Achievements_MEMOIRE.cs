using System.Collections.Generic;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Geographie;
using System.Windows;

namespace LibMEMOIRE.Achievements
{
    /// <summary>
    /// Contient les variables stockées en mémoire concernant les achievements
    /// </summary>
    public class Achievements_MEMOIRE
    {
        /// <summary>
        /// Keys may repeat, because Add does not check for duplicates. The getter returns the live
        /// list, not a copy.
        /// </summary>
        protected static List<string> _listeDesAchievementsEnMemoire = new List<string>();

        /// <summary>
        /// Permet de renvoyer tous les achievements actuellement en mémoire
        /// </summary>
        /// <returns></returns>
        public static List<string> RechercherTousLesAchievementsEnMemoire()
        {
            return _listeDesAchievementsEnMemoire;
        }

        /// <summary>
        /// Permet de nettoyer la liste des achievements actuellement en mémoire
        /// </summary>
        public static void NettoyerLesAchievementsEnMemoire()
        {
            _listeDesAchievementsEnMemoire.Clear();
        }

        /// <summary>
        /// Permet d'ajouter un achievement en mémoire
        /// </summary>
        /// <param name="cle"></param>
        public static void AjouterUnAchievementEnMemoire(string cle)
        {
            _listeDesAchievementsEnMemoire.Add(cle);
        }
    }
}
