using LibTRANSVERSE.Classes;
using System.Collections.Generic;

namespace LibMETIER.Matchs.Algorithmes.Parcours
{
    /// <summary>
    /// Leaf step that wraps a single position; its list always has exactly one entry, which may be
    /// null if none was set.
    /// </summary>
    public class ParcoursPosition : Parcour
    {
        private LibTRANSVERSE.Classes.Position _positionDuParcours;
        /// <summary>
        /// instancie la position du parcours
        /// </summary>
        public LibTRANSVERSE.Classes.Position PositionDuParcours
        {
            get { return _positionDuParcours; }
            set { _positionDuParcours = value; }
        }

        /// <summary>
        /// retourne les positions du parcours
        /// </summary>
        /// <returns>retourne les positions du parcours</returns>
        public override List<LibTRANSVERSE.Classes.Position> retournerLesPositions()
        {
            return new List<LibTRANSVERSE.Classes.Position>() { _positionDuParcours };
        }

        /// <summary>
        /// retourne la dernière position du parcours
        /// </summary>
        /// <returns>dernière position du parcours</returns>
        public override LibTRANSVERSE.Classes.Position retournerLaDernierePosition()
        {
            return _positionDuParcours;
        }
    }
}
