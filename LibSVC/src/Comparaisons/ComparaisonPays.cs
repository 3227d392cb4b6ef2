using LibMETIER.Geographie;
using System;

namespace LibSVC.Comparaisons
{
    /// <summary>
    /// Comparison delegates for sorting countries.
    /// </summary>
    public class ComparaisonPays
    {
        public ComparaisonPays()
        { }

        /// <summary>
        /// Comparaison pour tri des pays par noms ascendants.
        /// </summary>
        public static Comparison<Pays> TrierPaysParNomAsc = delegate (Pays p1, Pays p2)
        {
            // A null country name on p1 throws.
            return p1.NomPays.CompareTo(p2.NomPays);
        };
        /// <summary>
        /// Comparaison pour tri des pays par nationalité ascendants.
        /// </summary>
        public static Comparison<Pays> TrierPaysParNationaliteAsc = delegate (Pays p1, Pays p2)
        {
            // Sorts by the masculine nationality form, not the country name.
            return p1.NationaliteMasculine.CompareTo(p2.NationaliteMasculine);
        };
    }
}
