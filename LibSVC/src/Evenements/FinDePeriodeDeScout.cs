/*
 * Event handler that passes the event's Arg_id and Arg_id2 to
 * Scouting_SVC.FinDePeriodeDeScoutSurUnpays and returns an empty RepEvenement.
 */
using LibMETIER.Evenements;
using LibMETIER.Partie;

namespace LibSVC.Evenements
{
    public class FinDePeriodeDeScout : FonctionEvenement
    {
        public FinDePeriodeDeScout()
        {
            Nom = "fin_periode_scout";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            LibSVC.Scouting.Scouting_SVC.FinDePeriodeDeScoutSurUnpays(req.Evenement.Arg_id, req.Evenement.Arg_id2);
            return _rep;
        }
    }
}
