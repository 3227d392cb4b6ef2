using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Geographie;

using System.Windows;

namespace LibMEMOIRE.Championnats
{
    /// <summary>
    /// Contient les variables stockées en mémoire concernant les compétitions de clubs
    /// </summary>
    public class CompetitionsClubs_Memoire{
        /// <summary>
        /// object[,] qui donne la correspondance entre l'id globale du championnat et
        /// la position du championnat dans un tab 
        /// pour remollir rapidement où accéder les infos des championnats dans les tables
        /// </summary>
        public static int[] CorrespondanceChampionnat;

        /// <summary>
        /// contient tous les championnats existants dans l'univers, référencés par leur id.
        /// </summary>
        public static CompetitionClub[] ListeChampionnatsClubs;
    }

}
