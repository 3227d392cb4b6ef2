/*
 * Handles the SimulerLaDraft event without simulating anything itself: Start registers the
 * AfficherLaDraft control with Arg_id through IHM_Memoire.AjouterUnControleAAfficher and returns
 * an empty response.
 */
using LibMEMOIRE.IHM;
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class SimulerLaDraft : FonctionEvenement
    {
        public SimulerLaDraft()
        {
            Nom = "SimulerLaDraft";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();

            IHM_Memoire.AjouterUnControleAAfficher("AfficherLaDraft", req.Evenement.Arg_id);

            return rep;
        }
    }
}
