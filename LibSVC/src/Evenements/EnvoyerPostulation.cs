/*
 * Event handler that hands the event's arguments to Coachs_SVC.AnalyserPostulationCoach, with
 * Arg_id2 first and Arg_id second, then returns an empty RepEvenement.
 */
using LibSVC.Coachs;
using LibMETIER.Evenements;
using LibMETIER.Partie;
using LibSVC.Competitions;
using System.Data.SqlClient;

namespace LibSVC.Evenements
{
    public class EnvoyerPostulation : FonctionEvenement
    {
        public EnvoyerPostulation()
        {
            Nom = "envoyer_postulation";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            Coachs_SVC.AnalyserPostulationCoach(req.Evenement.Arg_id2, req.Evenement.Arg_id);
            return _rep;
        }
    }
}
