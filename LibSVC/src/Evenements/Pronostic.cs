/*
 * Registers the pronostic event name with a Start that performs no action and returns an empty
 * response.
 */
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class Pronostic : FonctionEvenement
    {
        public Pronostic()
        {
            Nom = "pronostic";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            return new RepEvenement();
        }
    }
}
