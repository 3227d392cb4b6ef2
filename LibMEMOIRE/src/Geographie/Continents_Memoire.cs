using LibMETIER.Equipes.Staffs;
using LibMETIER.Geographie;
using System.Collections.Generic;

using System.Windows;

namespace LibMEMOIRE.Geographie
{
    /// <summary>
    /// Contient les variables stockées en mémoire concernant les continents
    /// </summary>
    public class Continents_Memoire{

        /// <summary>
        /// liste des continents reconnus par le jeu
        /// </summary>
        public static List<Continent> ListeContinents;

    }
}
