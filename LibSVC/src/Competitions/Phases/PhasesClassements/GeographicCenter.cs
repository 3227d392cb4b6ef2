/*
 * Holds one latitude/longitude pair as an object, so that towns can match a cluster centre by
 * reference when they record their distance to it.
 */
namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class GeographicCenter
    {
        private double[] _coordonnees;

        public GeographicCenter(double[] coordonnees)
        {
            _coordonnees = coordonnees;
        }
        public double[] Coordonnees
        {
            get { return _coordonnees; }
            set { _coordonnees = value; }
        }
    }
}
