using LibMETIER.Coachs;

using System.Collections.Generic;

namespace LibMEMOIRE.Coachs
{
    /// <summary>
    /// Contient les variables stockées en mémoire concernant les coachs
    /// </summary>
    public class Coachs_Memoire
    {
        /// <summary>
        /// liste des coachs de l'univers
        /// ListeCoachs peut ne pas etre ordonnée (dans l'hypothèse où des transferts se font durant la saison)        
        /// </summary>
        public static List<Coach> ListeCoachs;

        /// <summary>
        /// object[,] qui donne la correspondance entre l'id du coach et
        /// la position du coach dans une liste
        /// pour savoir très rapidement où retrouver le coach en question
        /// </summary>
        public static System.Collections.Hashtable CorrespondanceIdCoachs;

        /// <summary>
        /// contient la liste des ids des entraineurs qui n'ont pas de club au moment de la fin des matchs
        /// </summary>
        public static List<int> CoachsLibres;
    }
}
