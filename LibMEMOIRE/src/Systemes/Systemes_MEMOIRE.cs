/*
 * Keeps the game's Systeme objects in one static list shared by all callers.
 */
using System.Collections.Generic;
using LibMETIER.Systemes;

namespace LibMEMOIRE.Systemes
{
    public class Systemes_MEMOIRE
    {
        public static List<Systeme> SystemesEnMemoire;
    }
}
