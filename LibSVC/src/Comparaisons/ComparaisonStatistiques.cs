using LibMETIER.Matchs;
using System;

namespace LibSVC.Comparaisons
{
    /// <summary>
    /// Comparison delegates for sorting player match statistics.
    /// </summary>
    public class ComparaisonStatistiques
    {
        public ComparaisonStatistiques()
        { }

        /// <summary>
        /// Comparaison pour tri des joueurs par point dans un match descendants.
        /// </summary>
        public static Comparison<JoueurMatch> TrierStatistiquesParValeurHommeDuMatchDesc = delegate (JoueurMatch p1, JoueurMatch p2)
        {
            // Highest man-of-the-match value first, so the best-rated player comes first.
            return (-1) * p1.Stats.valeurHommeDuMatch.CompareTo(p2.Stats.valeurHommeDuMatch);
        };
    }
}
