using LibMETIER.Evenements;
using LibLOCA;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Produces a new country scouting report; only Arg_id2 is used.
    /// </summary>
    public class NouveauRapportObservationPays : FonctionEvenement
    {
        public NouveauRapportObservationPays()
        {
            Nom = "nouveau_rapport_observation_pays";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            LibSVC.Scouting.Scouting_SVC.Nouveau_rapport_observation_pays(req.Evenement.Arg_id2);
            return _rep;
        }
    }
}
