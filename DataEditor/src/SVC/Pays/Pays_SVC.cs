using System.Collections.Generic;
using System.Linq;
using LibMETIER.Geographie;

namespace DataEditor.SVC.PaysSVC
{
    // Les pays chargés par memoire_service.ChargerPays, noms traduits par l'éditeur
    public class Pays_SVC
    {
        /// <summary>
        /// With seulementNationalites false every loaded country is returned. Each call builds a
        /// new list, so callers may change it.
        /// </summary>
        public static List<Pays> GetTousLesPays(bool seulementNationalites)
        {
            return memoire_service.ListePays.Where(u => !seulementNationalites || u.EstCeUneNationalite).ToList();
        }

        public static Pays GetPaysFromId(int id)
        {
            // Returns null when no country has this id; the two methods below turn that into a
            // fallback value.
            return memoire_service.ListePays.Find(u => u.Id == id);
        }

        public static string GetPaysNationalite(int id)
        {
            Pays pays = GetPaysFromId(id);
            return pays != null ? pays.NationaliteMasculine : "";
        }

        public static string GetDrapeauLink(int id)
        {
            Pays pays = GetPaysFromId(id);
            // An unknown id gets the transparent image, so callers can bind the result without a
            // null check.
            return pays != null ? pays.GetLienDrapeau() : LibTRANSVERSE.Helper.Utils.GetTransparentImage();
        }
    }
}
