/*
 * Looks up cities through Villes_DAO and computes the great-circle distance in kilometres between
 * two points given in degrees. The city overload reads the coordinates and delegates to the
 * coordinate overload. The region lookup goes through the country service.
 */
using System.Collections.Generic;
using LibMETIER.Geographie;
using LibDAO.Geographie;
using LibSVC.Geographie;
using LibTRANSVERSE.Helper;
using System;

namespace LibSVC.Geographie
{
    public class Villes_SVC
    {
        private const String nomClasse = "Villes_SVC";

        public static Ville RechercherVilleParId(int id_ville)
        {
            return Villes_DAO.RechercherVilleParId(id_ville);
        }

        public static List<Ville> RechercherToutesLesVillesDuPays(int id_pays)
        {
            return Villes_DAO.RechercherToutesLesVillesDuPays(id_pays);
        }

        public static List<Ville> RechercherToutesLesVillesDesPays(List<int> list)
        {
            return Villes_DAO.RechercherToutesLesVillesDesPays(list);
        }

        public static List<Ville> RechercherToutesLesVilles()
        {
            return Villes_DAO.RechercherToutesLesVilles();
        }

        public static double RechercherLaDistanceEntreDeuxVilles(Ville ville1, Ville ville2)
        {
            double latitude_1 = 0, latitude_2 = 0, longitude_1 = 0, longitude_2 = 0;

            // A null city is treated as the point at latitude 0, longitude 0, not as an error.
            if (ville1 != null)
            {
                latitude_1 = ville1.Latitude;
                longitude_1 = ville1.Longitude;
            }

            if (ville2 != null)
            {
                latitude_2 = ville2.Latitude;
                longitude_2 = ville2.Longitude;
            }

            return RechercherLaDistanceEntreDeuxVilles(latitude_1, longitude_1, latitude_2, longitude_2);
        }

        public static double RechercherLaDistanceEntreDeuxVilles(double latitude_1, double longitude_1, double latitude_2, double longitude_2)
        {
            var radlat1 = (Math.PI * latitude_1 / 180);
            var radlat2 = (Math.PI * latitude_2 / 180);

            var radlon1 = (Math.PI * longitude_1 / 180);
            var radlon2 = (Math.PI * longitude_2 / 180);

            var theta = longitude_1 - longitude_2;
            var radtheta = (Math.PI * theta / 180);

            // Spherical law of cosines: the cosine of the central angle between the two points.
            var dist = (Math.Sin(radlat1) * Math.Sin(radlat2)) + (Math.Cos(radlat1) * Math.Cos(radlat2) * Math.Cos(radtheta));
            // Rounding can push the value slightly past 1 for identical or very close points;
            // clamping keeps Math.Acos from returning NaN, so identical points give 0.
            dist = Math.Acos(Math.Max(-1.0, Math.Min(1.0, dist)));
            dist = (dist * 180 / Math.PI);
            // Degrees become nautical miles (60 per degree), then statute miles (1.1515), then on
            // the next line kilometres (1.609344). E.g. two points one degree of latitude apart on
            // the same meridian give 60 × 1.1515 × 1.609344 ≈ 111.2 km.
            dist = dist * 60 * 1.1515;
            dist = dist * 1.609344;

            return (dist);
        }

        public static RegionDuPays RechercherLaRegionDeLaVille(Ville villeNaissance)
        {
            RegionDuPays regionTrouvee = null;

            // Both ids must be positive; otherwise, or if the country is not found, null is
            // returned.
            if (villeNaissance.IdPays > 0 && villeNaissance.IdRegion > 0)
            {
                Pays paysTrouve = Pays_SVC.RechercherPaysParId(villeNaissance.IdPays);

                if (paysTrouve != null)
                    regionTrouvee = paysTrouve.RechercherRegionParId(villeNaissance.IdRegion);
            }

            return regionTrouvee;
        }
    }
}
