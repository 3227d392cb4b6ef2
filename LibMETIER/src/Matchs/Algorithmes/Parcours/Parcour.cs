using LibTRANSVERSE.Classes;
using System.Collections.Generic;

namespace LibMETIER.Matchs.Algorithmes.Parcours
{
    /// <summary>
    /// Base step of a path. The defaults give an empty list and (0;0), which Chemin falls back on
    /// when it has no steps.
    /// </summary>
    public abstract class Parcour
    {
        /// <summary>
        /// retourne les positions du parcours
        /// </summary>
        /// <returns>retourne les positions du parcours</returns>
        public virtual List<Position> retournerLesPositions()
        {
            return new List<Position>();
        }

        /// <summary>
        /// retourne la dernière position du parcours
        /// </summary>
        /// <returns>dernière position du parcours</returns>
        public virtual Position retournerLaDernierePosition()
        {
            return new Position(0, 0);
        }
    }
}
