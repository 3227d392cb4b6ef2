/*
 * Collects the GeographicSort entries assigned to one cluster and averages their latitude and
 * longitude into a centre, exposed both as an array and as a GeographicCenter.
 */
using System.Collections.Generic;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class GeographicalCluster
    {
        private List<GeographicSort> _donnees;
        double[] coordonneesCentre;
        GeographicCenter _objectCenter;

        public GeographicalCluster()
        {
            _donnees = new List<GeographicSort>();
        }

        /// <summary>
        /// Towns that are null add nothing to the sums but still count in the divisor: towns at
        /// latitude 40 and 50 plus one null give 90 / 3 = 30. An empty cluster gives (0, 0). Each
        /// call creates a new GeographicCenter, so distances recorded against an earlier centre no
        /// longer match ObjectCenter.
        /// </summary>
        public void CalculerCentre()
        {
            double latitudeCentre = 0;
            double longitudeCentre = 0;
            for (int i = 0; i < _donnees.Count; i++)
            {
                if (_donnees[i].Ville != null)
                {
                    latitudeCentre += _donnees[i].Ville.Latitude;
                    longitudeCentre += _donnees[i].Ville.Longitude;
                }
            }

            if (_donnees.Count > 0)
            {
                latitudeCentre /= _donnees.Count;
                longitudeCentre /= _donnees.Count;
            }
            
            coordonneesCentre = new double[] { latitudeCentre, longitudeCentre };
            _objectCenter = new GeographicCenter(coordonneesCentre);
        }

        public List<GeographicSort> Donnees
        {
            get { return _donnees; }
            set { _donnees = value; }
        }

        public double[] CoordonneesCentre
        {
            get { return coordonneesCentre; }
            set { coordonneesCentre = value; }
        }

        public GeographicCenter ObjectCenter
        {
            get { return _objectCenter; }
            set { _objectCenter = value; }
        }
        
    }
}
