using System;
using System.Collections.Generic;
using LibMETIER.Calendrier;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.PathFinder;
using LibTRANSVERSE.Classes;
using Xunit;

public class MetierTests
{
    // Grille du match remise à 1 partout, avec un mur en x = 10 sur les lignes 0 à hautMur.
    static PathFinderFast CreerPathFinder(int hautMur)
    {
        var match = new MatchJoue(new CalendrierMatch(1, 1, 2, 0, DateTime.Today, 0, 0, 0, 0, 1, 0, 0, 0), true);
        match.InitializePathFinders();
        byte[,] grille = match.GridPathFinderPlayer;
        for (int x = 0; x < grille.GetLength(0); x++)
            for (int y = 0; y < grille.GetLength(1); y++)
                grille[x, y] = (byte)(x == 10 && y <= hautMur ? 255 : 1);
        return new PathFinderFast(match, PathFinderFast.TypeHumain.Player);
    }

    [Fact]
    public void PathFinder_ContourneLObstacleAuPlusCourt()
    {
        var pf = CreerPathFinder(8);
        List<PathFinderFast.PathFinderNode> chemin = pf.FindPath(new Point(5, 5), new Point(15, 5));

        Assert.Same(chemin, pf.ListeDesPointsASuivre);
        Assert.Equal(15, chemin[0].X);
        Assert.Equal(5, chemin[chemin.Count - 1].X);
        int cout = 0;
        for (int i = 1; i < chemin.Count; i++)
        {
            Assert.False(chemin[i].X == 10 && chemin[i].Y <= 8);
            int dx = Math.Abs(chemin[i].X - chemin[i - 1].X), dy = Math.Abs(chemin[i].Y - chemin[i - 1].Y);
            Assert.True(dx <= 1 && dy <= 1);
            cout += dx + dy == 2 ? 14 : 10;
        }
        // par la case (10, 9) : 2 x (4 diagonales + 1 pas droit)
        Assert.Equal(132, cout);
    }
}
