/*
 * Handles the simuagrandissementsallebudgetinsufisant event by calling
 * Salle_SVC.simuAgrandissementSalleBudgetInsufisant with three event ids and returning an empty
 * response.
 */
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class SimuAgrandissementSalleBudgetInsufisant : FonctionEvenement
    {
        public SimuAgrandissementSalleBudgetInsufisant()
        {
            Nom = "simuagrandissementsallebudgetinsufisant";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            // Ids are taken as Arg_id, Arg_id9, Arg_id3, in that order; Arg_id2 is skipped.
            LibSVC.Equipes.Clubs.Salle_SVC.simuAgrandissementSalleBudgetInsufisant(req.Evenement.Arg_id, req.Evenement.Arg_id9, req.Evenement.Arg_id3);
            return rep;
        }

    }
}
