/*
 * Handles the nouveau_rapport_observation event by passing five event ids, Arg_id through Arg_id5,
 * to Scouting_SVC.Nouveau_rapport_observation and returning an empty response.
 */
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class NouveauRapportObservation : FonctionEvenement
    {
        public NouveauRapportObservation()
        {
            Nom = "nouveau_rapport_observation";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            // The five ids go in their numeric order, with no connection argument.
            LibSVC.Scouting.Scouting_SVC.Nouveau_rapport_observation(
                req.Evenement.Arg_id,
                req.Evenement.Arg_id2,
                req.Evenement.Arg_id3,
                req.Evenement.Arg_id4,
                req.Evenement.Arg_id5);
            return rep;
        }

    }
}
