/*
 * Event that delegates entirely to GestionContrats.GenererAnalyseToutesLesEquipesTradeNBA; the
 * request is never read, and a new RepEvenement with nothing set is returned.
 */
using LibBDD;
using LibMETIER.Evenements;
using LibMEMOIRE.Partie;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;

namespace LibSVC.Evenements
{
    public class ForcerLesTradesPourLesEquipesNBA : FonctionEvenement
    {
        public ForcerLesTradesPourLesEquipesNBA()
        {
            Nom = "forcerLesTradesPourLesEquipesNBA";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement res = new RepEvenement();

            GestionContrats.GenererAnalyseToutesLesEquipesTradeNBA();

            return res;
        }
    }
}
