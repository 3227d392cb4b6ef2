using LibMETIER.Equipes.Staffs;
using LibMETIER.Geographie;
using System.Collections.Generic;

using System.Windows;

namespace LibMEMOIRE.Geographie
{
    /// <summary>
    /// Contient les variables stockées en mémoire concernant les langues
    /// </summary>
    public class Langues_Memoire{

        /// <summary>
        /// liste des langues reconnues par le jeu (utilisé pour afficher les drapeaux, la langue parlée par un joueur/coach, etc)
        /// </summary>
        public static List<Langue> ListeLangues;
    }
}
