using LibTRANSVERSE.Classes;
using System.Collections.Generic;
using static LibMETIER.Matchs.Joue.PathFinder.PathFinderFast;

namespace LibMETIER.Matchs.Joue.PathFinder
{
    /// <summary>
    /// Contract for the grid pathfinder used to move players, with its search options and the last
    /// path found.
    /// </summary>
    public interface IPathFinder
    {
        bool Stopped { get; }
        /// <summary>
        /// Grid of cost bytes over which paths are searched; ResetLaGrille restores it.
        /// </summary>
        byte[,] Grille { get; }

        HeuristicFormula Formula { get; set; }
        bool Diagonals { get; set; }
        bool HeavyDiagonals { get; set; }
        int HeuristicEstimate { get; set; }
        bool PunishChangeDirection { get; set; }
        bool ReopenCloseNodes { get; set; }
        bool TieBreaker { get; set; }
        /// <summary>
        /// Caps how far a search may go before it gives up.
        /// </summary>
        int SearchLimit { get; set; }
        double CompletedTime { get; set; }
        List<PathFinderNode> ListeDesPointsASuivre { get; set; }
        int DernierRafraichissement { get; set; }
        bool RafraichissementAFaire { get; set; }
        /// <summary>
        /// Permet de débuguer les tirs
        /// </summary>
        bool DebugProgress { get; set; }
        /// <summary>
        /// Permet de débuguer les déplacements
        /// </summary>
        bool DebugFoundPath { get; set; }

        void FindPathStop();
        /// <summary>
        /// Returns the node list from end back to start (null if none); FindPathStop can interrupt a running search,
        /// reported through Stopped.
        /// </summary>
        List<PathFinderNode> FindPath(Point start, Point end);
        void ResetLaGrille();
    }
}
