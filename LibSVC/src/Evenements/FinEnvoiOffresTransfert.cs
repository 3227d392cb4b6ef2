/*
 * Handles the fin_envoi_offres_transfert event: Start hands the event ids and the request's SQLite
 * connection to Transfert_SVC.DateButoireTransfert, then returns an empty response.
 */
using LibMETIER.Evenements;
using LibSVC.Contrats;

namespace LibSVC.Evenements
{
    public class FinEnvoiOffresTransfert : FonctionEvenement
    {
        public FinEnvoiOffresTransfert () {
            Nom = "fin_envoi_offres_transfert";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            // Only Arg_id and Arg_id2 are passed; the higher ids are unused.
            LibSVC.Contrats.Transfert_SVC.DateButoireTransfert(req.Evenement.Arg_id, req.Evenement.Arg_id2, req.SQLiteConnection);
            return rep;
        }
    }
}
