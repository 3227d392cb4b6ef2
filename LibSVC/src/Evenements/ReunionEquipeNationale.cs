/*
 * Handles the reunion_equipe_nationale event: the team is first looked up by Arg_id, and the
 * lookup result is handed directly to FaireLaReunionDeLEquipe.
 */
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class ReunionEquipeNationale : FonctionEvenement
    {


        public ReunionEquipeNationale()
        {
            Nom = "reunion_equipe_nationale";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();

            LibSVC.Equipes.EquipesNationales_SVC.FaireLaReunionDeLEquipe(LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParId(req.Evenement.Arg_id));

            return rep;
        }

    }
}
