/*
 * Keeps cities in memoire_service.ListeVilles together with CorrespondanceVilles, a map from city
 * Id to the city's position in that list, and writes each change through the Villes_DAO commands
 * passed to calculs.EnvoyerInfosLog. Add, modify and delete handle the database command first and
 * touch memory only if that step did not throw. The map must stay in step with the list: adding
 * maps the Id before appending, modifying replaces in place, and deleting rebuilds every entry.
 * The lookups by country and region read the list and Pays_SVC.
 */
using LibDAO.Geographie;
using LibMETIER.Geographie;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace DataEditor.SVC.Geographie
{
    public class Ville_SVC
    {
        public const string nomClasse = "Ville_SVC";

        public static Ville GetVilleFromId(int id)
        {
            Ville vil = null;
            // Scans every city without stopping, so if two share an Id the later one is returned;
            // null when none matches.
            for (int i = 0; i < memoire_service.ListeVilles.Count; i++)
            {
                if (memoire_service.ListeVilles[i].Id == id)
                {
                    vil = memoire_service.ListeVilles[i];
                }
            }

            return vil;
        }

        public static void AjouterVille(Ville ville)
        {
            try
            {
                using (SQLiteCommand com = Villes_DAO.AjouterVille(ville))
                {
                    calculs.EnvoyerInfosLog(com);
                }
                // Mapped before the append, so the current Count is the new city's index: with 10
                // cities the new one maps to 10.
                memoire_service.CorrespondanceVilles.Add(ville.Id, memoire_service.ListeVilles.Count);
                memoire_service.ListeVilles.Add(ville);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Ville_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterVille"));
            }
        }

        public static void ModifierVille(Ville ville)
        {
            try
            {
                using (SQLiteCommand com = Villes_DAO.ModifierVille(ville))
                {
                    calculs.EnvoyerInfosLog(com);
                }
                // Replaces the object at the mapped position; an Id missing from the map makes
                // this throw, and the catch only logs it.
                memoire_service.ListeVilles[(int)memoire_service.CorrespondanceVilles[ville.Id]] = ville;
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Ville_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ModifierVille"));
            }
        }

        public static void SupprimerVille(Ville ville)
        {
            try
            {
                using(SQLiteCommand com = Villes_DAO.SupprimerVille(ville))
                {
                    calculs.EnvoyerInfosLog(com);
                }
                // Removal shifts later cities down, so their index entries are rewritten afterwards.
                memoire_service.ListeVilles.Remove(ville);
                memoire_service.CorrespondanceVilles.Remove(ville.Id);
                for (int i = 0; i < memoire_service.ListeVilles.Count; i++)
                {
                    memoire_service.CorrespondanceVilles[memoire_service.ListeVilles[i].Id] = i;
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Ville_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("SupprimerVille"));
            }
        }

        public static List<Ville> GetToutesLesVillesFromPaysId(int idPays)
        {
            List<Ville> villesDuPays = null;
            try
            {
                // Returns a new list, empty when no city has this country; null only if the query
                // throws.
                villesDuPays = memoire_service.ListeVilles.Where(u => u.IdPays == idPays).ToList();
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Ville_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GetToutesLesVillesFromPaysId"));
            }

            return villesDuPays;
        }

        public static RegionDuPays GetRegionFromVille(Ville ville)
        {
            Pays pays = PaysSVC.Pays_SVC.GetPaysFromId(ville.IdPays);
            if (pays != null)
            {
                // First region of the country with the city's IdRegion, or null when the country
                // or the region is not found.
                return pays.Regions.Where(u => u.IdRegion == ville.IdRegion).FirstOrDefault();
            }
            else
                return null;
        }
    }
}
