/*
 * Wraps one team's GeographicSort and stores its distance to each cluster centre it is measured
 * against, so teams can later be ranked by how close they are to any one centre.
 */
using System;
using System.Collections.Generic;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class GeographicalTown
    {
        private GeographicSort _valeur;
        private List<Tuple<GeographicCenter, double>> _valeursAuxCentres;

        public GeographicalTown(GeographicSort valeur)
        {
            _valeur = valeur;
            _valeursAuxCentres = new List<Tuple<GeographicCenter, double>>();
        }

        /// <summary>
        /// Appends one (centre, distance) tuple per call and never checks for duplicates; callers
        /// find the distance by comparing centre references. A team without a town gets distance 0,
        /// so it ranks nearest to every centre. If the distance lookup throws, the error is logged
        /// and no tuple is added for that centre.
        /// </summary>
        public void CalculerValeurParRapportAuCentre(GeographicCenter centre)
        {
            try
            {
                double distanceAuCentre = 0;
                if (_valeur.Ville != null)
                    distanceAuCentre = LibSVC.Geographie.Villes_SVC.RechercherLaDistanceEntreDeuxVilles(_valeur.Ville.Latitude, _valeur.Ville.Longitude, centre.Coordonnees[0], centre.Coordonnees[1]);

                _valeursAuxCentres.Add(new Tuple<GeographicCenter, double>(centre, distanceAuCentre));
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

       
        public GeographicSort Valeur
        {
            get { return _valeur; }
            set { _valeur = value; }
        }
        public List<Tuple<GeographicCenter, double>> ValeursAuxCentres
        {
            get { return _valeursAuxCentres; }
            set { _valeursAuxCentres = value; }
        }
    }
}
