/*
 * Event handler that hands both event arguments, in stored order, to the event service's transfer
 * routine and returns a response it never fills.
 */
using LibMETIER.Evenements;
using LibMEMOIRE.Partie;
using LibSVC.Contrats;
using LibSVC.Joueurs;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Resolves a transfer choice from Arg_id and Arg_id2.
    /// </summary>
    public class ChoisirTransfert : FonctionEvenement
    {
        public ChoisirTransfert()
        {
            Nom = "choisir_transfert";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            // The call's outcome is not read here.
            LibSVC.Evenements_SVC.ChoisirTransfert(req.Evenement.Arg_id, req.Evenement.Arg_id2);
            return _rep;
        }
    }
}
