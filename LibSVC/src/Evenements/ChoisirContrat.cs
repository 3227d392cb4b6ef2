/*
 * Event handler that, when started, passes both event arguments in their stored order to the
 * contract service and returns a new response with nothing set on it.
 */
using LibMETIER.Evenements;
using LibMEMOIRE.Partie;
using LibSVC.Joueurs;
using LibSVC.Contrats;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Resolves a player contract choice from Arg_id and Arg_id2.
    /// </summary>
    public class ChoisirContrat : FonctionEvenement
    {
        public ChoisirContrat()
        {
            Nom = "choisir_contrat";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            // No result is read back from the service call.
            LibSVC.Contrats.GestionContrats.Choisir_contrat(req.Evenement.Arg_id, req.Evenement.Arg_id2);
            return _rep;
        }
    }
}
