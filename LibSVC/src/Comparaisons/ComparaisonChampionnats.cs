using LibMETIER.Competitions.Clubs;
using System;

namespace LibSVC.Comparaisons
{
    /// <summary>
    /// Comparison delegates for sorting club competitions.
    /// </summary>
    public class ComparaisonChampionnats
    {
        public ComparaisonChampionnats()
        { }

        /// <summary>
        /// Comparaison pour tri des Championnats par noms ascendants.
        /// </summary>
        public static Comparison<CompetitionClub> TrierChampionnatParNomAsc = delegate (CompetitionClub p1, CompetitionClub p2)
        {
            // Culture-sensitive string comparison. A null name on p1 throws.
            return p1.NomCompetition.CompareTo(p2.NomCompetition);
        };

        /// <summary>
        /// Comparaison pour tri des Championnats par divisions ascendantes.
        /// </summary>
        public static Comparison<CompetitionClub> TrierParDivisionAsc = delegate (CompetitionClub p1, CompetitionClub p2)
        {
            // Sorts by division, so the lowest Division value comes first.
            return p1.Division.CompareTo(p2.Division);
        };
    }
}
