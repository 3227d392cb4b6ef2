/*
 * Registers the fin_rapport_observation event name with a Start that does no work and just returns
 * an empty response.
 */
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class FinRapportObservation : FonctionEvenement
    {
        public FinRapportObservation()
        {
            Nom = "fin_rapport_observation";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            return new RepEvenement();
        }

    }
}
