/*
 * Event handler that forwards both event arguments to the event service's loan routine, adds no
 * logic of its own, and returns a new, unfilled response.
 */
using LibMETIER.Evenements;
using LibMEMOIRE.Partie;
using LibSVC.Contrats;
using LibSVC.Joueurs;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Resolves a loan choice from Arg_id and Arg_id2.
    /// </summary>
    public class ChoisirPret : FonctionEvenement
    {
        public ChoisirPret()
        {
            Nom = "choisir_pret";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            // Arg_id stays first and Arg_id2 second in the call.
            LibSVC.Evenements_SVC.ChoisirPret(req.Evenement.Arg_id, req.Evenement.Arg_id2);            
            return _rep;
        }
    }
}
