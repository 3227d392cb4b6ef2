/*
 * Handles the simuagrandissementsalleaccepte event by forwarding eight event ids to
 * Salle_SVC.simuAgrandissementSalleAccepte and returning an empty response.
 */
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class SimuAgrandissementSalleAccepte : FonctionEvenement
    {
        public SimuAgrandissementSalleAccepte()
        {
            Nom = "simuagrandissementsalleaccepte";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            // Arg_id10 is the fifth argument, ahead of Arg_id5 to Arg_id7, so the argument order
            // does not follow the id numbering.
            LibSVC.Equipes.Clubs.Salle_SVC.simuAgrandissementSalleAccepte(
                req.Evenement.Arg_id,
                req.Evenement.Arg_id2,
                req.Evenement.Arg_id3,
                req.Evenement.Arg_id4,
                req.Evenement.Arg_id10,
                req.Evenement.Arg_id5,
                req.Evenement.Arg_id6,
                req.Evenement.Arg_id7);
            return rep;
        }

    }
}
