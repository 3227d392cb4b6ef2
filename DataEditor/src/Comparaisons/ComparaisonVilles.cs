using DataEditor.SVC.PaysSVC;
using LibMETIER.Geographie;
using System;

namespace DataEditor.Comparaisons
{
    public class ComparaisonVilles
    {
        public ComparaisonVilles()
        {

        }
        /// <summary>        
        /// Compare 2 villes par rapport à leur nom, ascendant   
        /// </summary>  
        public static Comparison<Ville> TrierPaysParNomAsc = delegate (Ville v1, Ville v2)
        {
            // Each city's name is fetched again on every comparison.
            return v1.RechercherNomDeLaVille().CompareTo(v2.RechercherNomDeLaVille());
        };
        /// <summary>        
        /// Compare 2 villes par rapport à la nationalité de leur pays, ascendant   
        /// </summary>  
        public static Comparison<Ville> TrierPaysParNationaliteAsc = delegate (Ville v1, Ville v2)
        {
            // Cities of the same country compare equal. List.Sort is unstable, so their order
            // among themselves is not kept.
            return Pays_SVC.GetPaysNationalite(v1.IdPays).CompareTo(Pays_SVC.GetPaysNationalite(v2.IdPays));
        };
    }
}
