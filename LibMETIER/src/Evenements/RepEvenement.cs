/*
 * Reports an event step's outcome, which counts as success until something sets
 * EvenementDerouleAvecSucces to false.
 */
namespace LibMETIER.Evenements
{
    public class RepEvenement
    {
        public RepEvenement()
        {
            EvenementDerouleAvecSucces = true;
        }
        public bool EvenementDerouleAvecSucces { get; set; }
    }
}
