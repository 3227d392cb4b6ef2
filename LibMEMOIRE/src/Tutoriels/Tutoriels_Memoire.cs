/*
 * Keeps the loaded tutorials in one static list shared by all callers.
 */
using System.Collections.Generic;
using LibMETIER.Tutoriels;

namespace LibMEMOIRE.Tutoriels
{
    public class Tutoriels_Memoire
    {
        public static List<Tutoriel> _listeTutorielsMemoire;
    }
}
