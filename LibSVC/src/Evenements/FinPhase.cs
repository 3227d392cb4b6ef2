/*
 * Event handler that ends a phase by passing the event's first two arguments to the phase service,
 * then returns a new response with nothing set on it.
 */
using LibMETIER.Evenements;
using LibMETIER.Partie;
using LibSVC.Competitions;
using System.Data.SqlClient;
using LibSVC.Competitions.Phases;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Ends a competition phase, identified by Arg_id and Arg_id2.
    /// </summary>
    public class FinPhase : FonctionEvenement
    {
        public FinPhase()
        {
            Nom = "fin_phase";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            // Other argument fields of the event are not read.
            Phases_SVC.TerminerUnePhase(req.Evenement.Arg_id, req.Evenement.Arg_id2);
            return _rep;
        }
    }
}
