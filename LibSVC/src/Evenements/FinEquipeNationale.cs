/*
 * Handles the fin_equipe_nationale event: Start passes only Arg_id to
 * EquipesNationales_SVC.FinDuRassemblement, without the request's connection, and returns an empty
 * response.
 */
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class FinEquipeNationale : FonctionEvenement
    {
        public FinEquipeNationale() 
        {
            Nom = "fin_equipe_nationale";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Equipes.EquipesNationales_SVC.FinDuRassemblement(req.Evenement.Arg_id);
            return rep;
        }

    }
}
