/*
 * Event handler that loads a trade by the event's Arg_id, sets its Accepte_idt1 to 0 and passes
 * that same object to ContratNBA_SVC.ChoisirTrade.
 */
using LibMETIER.Evenements;
using LibMEMOIRE.Partie;
using LibSVC.Contrats;
using LibSVC.Joueurs;
using LibLOCA;

namespace LibSVC.Evenements
{
    public class ChoisirTrade : FonctionEvenement
    {
        public ChoisirTrade()
        {
            Nom = "choisir_trade";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            var trade = LibSVC.Contrats.ContratNBA_SVC.rechercherTradeParId(req.Evenement.Arg_id);
            // The field is set on the loaded object before the call, so ChoisirTrade gets 0 here
            // whatever value was stored.
            trade.Accepte_idt1 = 0;
            LibSVC.Contrats.ContratNBA_SVC.ChoisirTrade(trade);
            return _rep;
        }
    }
}
