using DataEditor.SVC.PaysSVC;
using LibMETIER.Geographie;
using System;

namespace DataEditor.Comparaisons
{
    public class ComparaisonPays
    {
        public ComparaisonPays()
        {

        }
        /// <summary>        
        /// Compare 2 pays par rapport à leur nom, ascendant   
        /// </summary>  
        public static Comparison<Pays> TrierPaysParNomAsc = delegate (Pays p1, Pays p2)
        {
            // Culture-sensitive string order of the country names.
            return p1.NomPays.CompareTo(p2.NomPays);
        };
        /// <summary>        
        /// Compare 2 pays par rapport à leur nationalité, ascendant   
        /// </summary>  
        public static Comparison<Pays> TrierPaysParNationaliteAsc = delegate (Pays p1, Pays p2)
        {
            // Nationality is looked up through Pays_SVC for both countries on every comparison, so
            // a sort makes two lookups per comparison.
            return Pays_SVC.GetPaysNationalite(p1.Id).CompareTo(Pays_SVC.GetPaysNationalite(p2.Id));
        };
    }
}
