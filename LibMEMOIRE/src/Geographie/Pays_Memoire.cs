using LibMETIER.Equipes.Staffs;
using LibMETIER.Geographie;
using System.Collections.Generic;

using System.Windows;

namespace LibMEMOIRE.Geographie
{
    /// <summary>
    /// Contient les variables stockées en mémoire concernant les pays
    /// </summary>
    public class Pays_Memoire {
        /// <summary>
        /// liste des pays reconnus par le jeu
        /// </summary>
        public static List<Pays> ListePays;

    }
}
