/*
 * Handles the simuagrandissementsallerefuse event by passing Arg_id and Arg_id9 to
 * Salle_SVC.simuAgrandissementSalleRefuse, then returning an empty response.
 */
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class SimuAgrandissementSalleRefuse : FonctionEvenement
    {
        public SimuAgrandissementSalleRefuse()
        {
            Nom = "simuagrandissementsallerefuse";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();

            // Arg_id9 fills the second slot here, just as in the budget-shortfall handler.
            LibSVC.Equipes.Clubs.Salle_SVC.simuAgrandissementSalleRefuse(req.Evenement.Arg_id, req.Evenement.Arg_id9);

            return rep;
        }


    }
}
