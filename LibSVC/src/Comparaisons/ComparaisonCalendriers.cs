using LibMETIER.Calendrier;
using System;

namespace LibSVC.Comparaisons
{
    /// <summary>
    /// Comparison delegates for sorting fixtures by date, for use with List.Sort.
    /// </summary>
    public class ComparaisonCalendriers
    {
        public ComparaisonCalendriers()
        { }

        /// <summary>
        /// Comparaison pour tri des matchs par dates ascendantes.
        /// </summary>
        public static Comparison<CalendrierMatch> TrierMatchsParDateAsc = delegate (CalendrierMatch p1, CalendrierMatch p2)
        {
            return p1.DateDuMatch.CompareTo(p2.DateDuMatch);
        };

        /// <summary>
        /// Comparaison pour tri des matchs par dates descendantes.
        /// </summary>
        public static Comparison<CalendrierMatch> TrierMatchsParDateDesc = delegate (CalendrierMatch p1, CalendrierMatch p2)
        {
            // Negating the ascending result reverses the order. Matches on the same date still
            // return 0.
            return (-1) * p1.DateDuMatch.CompareTo(p2.DateDuMatch);
        };
    }
}
