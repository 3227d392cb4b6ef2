/*
 * Handles the limite_reponse_transfert event by forwarding Arg_id through Arg_id3, plus the
 * request's SQLite connection, to Transfert_SVC.DateButoireReponseTransfert.
 */
using LibMETIER.Evenements;
using LibSVC.Contrats;

namespace LibSVC.Evenements
{
    public class LimiteReponseTransfert : FonctionEvenement
    {
        public LimiteReponseTransfert()
        {
            Nom = "limite_reponse_transfert";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            // Ids are passed by position, so their order in the event must match the routine's
            // parameters.
            LibSVC.Contrats.Transfert_SVC.DateButoireReponseTransfert(req.Evenement.Arg_id, req.Evenement.Arg_id2, req.Evenement.Arg_id3, req.SQLiteConnection);
            return rep;
        }
    }
}
