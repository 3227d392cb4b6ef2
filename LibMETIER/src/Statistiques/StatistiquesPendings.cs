/*
 * Pairs a player id and a team rank with that player's statistics.
 */
using System;

namespace LibMETIER.Statistiques
{
    public class StatistiquesPendings
    {
        public Int32 IdJoueur { get; set; }
        public Int32 RangEquipe { get; set; }
        public StatistiquesJoueur Stats { get; set; }
    }
}
