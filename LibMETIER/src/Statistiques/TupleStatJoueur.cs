/*
 * Three small holders pair a player id with an integer or a double statistic, or pair a player's
 * statistics with a match date and an opponent team id; all properties can be set.
 */
using System;

namespace LibMETIER.Statistiques
{
    [Serializable]
    public class TupleStatJoueur
    {
        /// <summary>
        /// Item1 is the player id and Item2 the statistic value.
        /// </summary>
        public TupleStatJoueur(Int32 idPlayer, Int32 stat)
        {
            Item1 = idPlayer;
            Item2 = stat;
        }

        public Int32 Item1 { get; set; }
        public Int32 Item2 { get; set; }
    }

    [Serializable]
    public class TupleStatJoueurDouble
    {
        public TupleStatJoueurDouble(Int32 idPlayer, double stat)
        {
            Item1 = idPlayer;
            Item2 = stat;
        }

        public Int32 Item1 { get; set; }
        public double Item2 { get; set; }
    }

    public class TupleStatsAndDatePlayer
    {
        /// <summary>
        /// Item1 holds the statistics, Item2 the date and Item3 the opponent team id.
        /// </summary>
        public TupleStatsAndDatePlayer(StatistiquesJoueur stats, DateTime date, Int32 opponentIDTeam)
        {
            Item1 = stats;
            Item2 = date;
            Item3 = opponentIDTeam;
        }

        public StatistiquesJoueur Item1 { get; set; }
        public DateTime Item2 { get; set; }
        public Int32 Item3 { get; set; }
    }
}
