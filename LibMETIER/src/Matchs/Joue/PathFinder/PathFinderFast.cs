/*
 * Finds a route across the match's byte cost grid with A*. The grid comes from the MatchJoue
 * parent, chosen for players or referees by type. FindPath expands cells in order of cost plus
 * estimate until it reaches the target, passes the search limit, or sees a stop request.
 * FindPathStop can end a running search from another thread through a volatile flag read once per
 * expanded cell. Each call replaces ListeDesPointsASuivre, which also receives the found path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Matchs.Joue.PathFinder
{
    // A* sur la grille de coûts du match (1 = case libre, 255 = case infranchissable).
    public class PathFinderFast : IPathFinder
    {
        public enum HeuristicFormula { Manhattan, MaxDXDY, DiagonalShortCut, Euclidean }
        public enum PathFinderNodeType { Start, End, Open, Close, Current, Path }
        public enum TypeHumain { Player, Referee }

        public struct PathFinderNode
        {
            public int X;
            public int Y;
        }

        /// <summary>
        /// A cell at this value is never entered; lower values multiply the step cost, so a free
        /// cell of 1 costs 10 straight and 14 diagonal.
        /// </summary>
        private const byte CASE_BLOQUEE = 255;
        private readonly MatchJoue _parent;
        private readonly TypeHumain _type;
        private byte[,] _grille;
        /// <summary>
        /// Volatile so a FindPathStop from another thread is seen by the running loop; FindPath
        /// clears it on entry, so a stop sent before the call has no effect.
        /// </summary>
        private volatile bool _stop;

        public PathFinderFast(MatchJoue parent, TypeHumain type)
        {
            _parent = parent;
            _type = type;
            ResetLaGrille();
            SearchLimit = _grille.Length;
        }

        public bool Stopped { get; private set; }
        public byte[,] Grille { get { return _grille; } }
        public HeuristicFormula Formula { get; set; } = HeuristicFormula.DiagonalShortCut;
        public bool Diagonals { get; set; } = true;
        public bool HeavyDiagonals { get; set; } = true;
        public int HeuristicEstimate { get; set; } = 1;
        public bool PunishChangeDirection { get; set; }
        public bool ReopenCloseNodes { get; set; }
        public bool TieBreaker { get; set; }
        public int SearchLimit { get; set; }
        public double CompletedTime { get; set; }
        public List<PathFinderNode> ListeDesPointsASuivre { get; set; } = new List<PathFinderNode>();
        public int DernierRafraichissement { get; set; }
        public bool RafraichissementAFaire { get; set; }
        public bool DebugProgress { get; set; }
        public bool DebugFoundPath { get; set; }

        public void FindPathStop()
        {
            _stop = true;
        }

        public void ResetLaGrille()
        {
            // Takes whichever array the parent property returns at call time; SearchLimit is not
            // recomputed here.
            _grille = _type == TypeHumain.Player ? _parent.GridPathFinderPlayer : _parent.GridPathFinderReferees;
        }

        private int Heuristique(int x, int y, Point fin)
        {
            int dx = Math.Abs(x - fin.X), dy = Math.Abs(y - fin.Y);
            int h;
            switch (Formula)
            {
                case HeuristicFormula.MaxDXDY: h = 10 * Math.Max(dx, dy); break;
                // Straight steps count 10 and diagonal ones 14, or 10 without HeavyDiagonals, as
                // the step costs in FindPath do. For dx 3 and dy 1 with heavy diagonals this gives
                // 14*1 + 10*2 = 34, then times HeuristicEstimate.
                case HeuristicFormula.DiagonalShortCut: h = (HeavyDiagonals ? 14 : 10) * Math.Min(dx, dy) + 10 * Math.Abs(dx - dy); break;
                case HeuristicFormula.Euclidean: h = (int)(10 * Math.Sqrt(dx * dx + dy * dy)); break;
                default: h = 10 * (dx + dy); break;
            }
            return HeuristicEstimate * h;
        }

        // Renvoie le chemin de la fin vers le départ (la dernière case est celle du départ), null s'il n'y en a pas.
        public List<PathFinderNode> FindPath(Point start, Point end)
        {
            Stopwatch chrono = Stopwatch.StartNew();
            _stop = false;
            Stopped = false;
            ListeDesPointsASuivre = new List<PathFinderNode>();
            // The first dimension is X and the second Y. A cell's index is X*hauteur+Y, so with
            // hauteur 50 the cell (2,3) is index 103 and decodes back as 103/50=2, 103%50=3.
            int largeur = _grille.GetLength(0), hauteur = _grille.GetLength(1);
            if (start.X < 0 || start.Y < 0 || start.X >= largeur || start.Y >= hauteur || end.X < 0 || end.Y < 0 || end.X >= largeur || end.Y >= hauteur)
                return null;

            int[] cout = new int[_grille.Length];
            int[] precedent = new int[_grille.Length];
            bool[] ferme = new bool[_grille.Length];
            for (int i = 0; i < cout.Length; i++) cout[i] = int.MaxValue;
            // clé = f * nb cases + index : le plus petit f sort en premier
            SortedSet<long> ouverts = new SortedSet<long>();
            int depart = start.X * hauteur + start.Y, arrivee = end.X * hauteur + end.Y;
            cout[depart] = 0;
            precedent[depart] = -1;
            // Ties on f go to the lower cell index, and key % Length recovers the cell. The start
            // has cost 0, so its key is just its estimate.
            ouverts.Add((long)Heuristique(start.X, start.Y, end) * _grille.Length + depart);
            int fermes = 0;

            while (ouverts.Count > 0)
            {
                if (_stop)
                {
                    Stopped = true;
                    return null;
                }
                long cle = ouverts.Min;
                ouverts.Remove(cle);
                int courant = (int)(cle % _grille.Length);
                if (courant == arrivee)
                {
                    // The start's predecessor is -1, which ends the walk; every other reached cell
                    // got its predecessor when its cost was last lowered.
                    for (int n = courant; n != -1; n = precedent[n])
                        ListeDesPointsASuivre.Add(new PathFinderNode { X = n / hauteur, Y = n % hauteur });
                    CompletedTime = chrono.Elapsed.TotalMilliseconds;
                    return ListeDesPointsASuivre;
                }
                ferme[courant] = true;
                // Passing SearchLimit closed cells ends the search with null, the same result as
                // an unreachable target.
                if (++fermes > SearchLimit) break;
                int cx = courant / hauteur, cy = courant % hauteur;
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        bool diagonale = dx != 0 && dy != 0;
                        int x = cx + dx, y = cy + dy;
                        if ((dx == 0 && dy == 0) || (diagonale && !Diagonals) || x < 0 || y < 0 || x >= largeur || y >= hauteur)
                            continue;
                        int voisin = x * hauteur + y;
                        if (ferme[voisin] || _grille[x, y] >= CASE_BLOQUEE)
                            continue;
                        // The step cost uses the value of the cell being entered, so a cell of 3
                        // costs 30 straight or 42 diagonal.
                        int nouveauCout = cout[courant] + _grille[x, y] * (diagonale && HeavyDiagonals ? 14 : 10);
                        if (nouveauCout >= cout[voisin])
                            continue;
                        // A cell already in the open set is removed under its old key, rebuilt
                        // from its old cost and the same estimate, so the set never holds two
                        // entries for one cell.
                        if (cout[voisin] != int.MaxValue)
                            ouverts.Remove((long)(cout[voisin] + Heuristique(x, y, end)) * _grille.Length + voisin);
                        cout[voisin] = nouveauCout;
                        precedent[voisin] = courant;
                        ouverts.Add((long)(nouveauCout + Heuristique(x, y, end)) * _grille.Length + voisin);
                    }
            }
            CompletedTime = chrono.Elapsed.TotalMilliseconds;
            return null;
        }
    }
}
