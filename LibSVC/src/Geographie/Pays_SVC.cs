/*
 * Country lookups for the game layer. Most lookups scan the in-memory list Pays_Memoire.ListePays,
 * while border, island and initial-database queries go straight to Pays_DAO. The scans never stop
 * early, so when ids repeat the last match wins, and when nothing matches they return null or 0.
 * The nationality text depends on the sex of the team held in Partie_Memoire. Flag paths prefer a
 * png in the modding folder's flags subfolder, then fall back to the application's images/pays
 * folder, and return a transparent image when anything throws.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using LibCONSTANTES.Options;
using LibDAO.Geographie;
using LibMEMOIRE.Geographie;
using LibMEMOIRE.Partie;
using LibMETIER.Geographie;
using LibSVC.Geographie;
using LibTRANSVERSE.Helper;

namespace LibSVC.Geographie
{
    public class Pays_SVC
    {
        private const string nomClasse = "Pays_SVC";

        public static Pays RechercherPaysParId(int id_pays)
        {
            var pays = (Pays)null;
            // No break: with duplicate ids the last entry is returned, and an id not in memory
            // gives null.
            for (var i = 0; i < Pays_Memoire.ListePays.Count; i++)
                if (Pays_Memoire.ListePays[i].Id == id_pays)
                    pays = Pays_Memoire.ListePays[i];
            return pays;
        }

        public static Pays RechercherPaysParIdDansLaBDDInitiale(int id_pays)
        {
            return Pays_DAO.RechercherPaysParIdDansLaBDDInitiale(id_pays);
        }

        public static Pays RechercherPaysMereParId(int id_pays)
        {
            var pays = (Pays)null;
            // A parent is a composite country whose PaysQuiComposent contains the id; if several
            // match, the last one in the list wins.
            for (var i = 0; i < Pays_Memoire.ListePays.Count; i++)
                if (Pays_Memoire.ListePays[i].EstCeUnPaysCompose && Pays_Memoire.ListePays[i].PaysQuiComposent.Contains(id_pays))
                    pays = Pays_Memoire.ListePays[i];
            // A country with no composite parent returns itself, or null if its id is not in
            // memory.
            if (pays == null) pays = RechercherPaysParId(id_pays);
            return pays;
        }

        public static string GetStringPaysFromId(int idt, SQLiteConnection connev)
        {
            string shortCountry;
            // Reads from DYN_pays through the caller's connection, not from memory; with no row,
            // ExecuteScalar gives null and Convert.ToString turns it into an empty string, so the
            // path ends in "\.png".
            using (var Cmd =
                new SQLiteCommand("SELECT abreviation FROM DYN_pays WHERE id=@id", connev))
            {
                Cmd.Parameters.AddWithValue("@id", idt);
                shortCountry = Convert.ToString(Cmd.ExecuteScalar());
            }

            // Example: abbreviation ABC gives "<assembly folder>\images\pays\ABC.png"; the file's
            // existence is not checked.
            return string.Format("{0}{1}{2}", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                @"\images\pays\", shortCountry + ".png");
        }

        public static List<Pays> RechercherTousLesPays(bool seulementNationalites)
        {
            var lePaysRetourner = new List<Pays>();

            // With seulementNationalites false every country is kept; the list is new but holds
            // the same Pays objects as memory.
            foreach (var present in Pays_Memoire.ListePays)
                if (!seulementNationalites || present.EstCeUneNationalite)
                    lePaysRetourner.Add(present);

            return lePaysRetourner;
        }

        public static Pays ModifierFrontierePourAffichageDunPays(Pays pays, byte typeAffichage)
        {
            // The borders are replaced on a new Pays built from the argument, so the Pays passed
            // in keeps its own; with typeAffichage 0 the copy is returned without reloading
            // borders.
            var returnPays = new Pays(pays);

            if (typeAffichage != 0)
                returnPays.Frontieres = Pays_DAO.RechercherLesFrontieresDUnPays(pays.Id, typeAffichage);

            return returnPays;
        }

        public static List<Pays> RechercherTousLesPays(SQLiteConnection connev, bool seulementNationalites,
            bool loadBorders = false)
        {
            return Pays_DAO.RechercherTousLesPays(connev, seulementNationalites, loadBorders);
        }

        public static List<Pays> RechercherTousLesPaysDansLaBDDInitiale(bool seulementNationalites, bool loadBorders)
        {
            return Pays_DAO.RechercherTousLesPaysDansLaBDDInitiale(seulementNationalites, loadBorders);
        }

        public static int RechercherLaSuperficieDunPays(int idPays)
        {
            var superficie = 0;

            // Returns 0 when the id is not found.
            for (var i = 0; i < Pays_Memoire.ListePays.Count; i++)
                if (Pays_Memoire.ListePays[i].Id == idPays)
                    superficie = Pays_Memoire.ListePays[i].Superficie;


            return superficie;
        }

        public static string RechercherNationaliteDuPays(int id_pays)
        {
            var pays = RechercherPaysParId(id_pays);
            var nationalite = string.Empty;
            byte sexeEquipe = 0;

            // The club team is checked first, then the national team; if neither id is above 0,
            // the sex stays 0 and the masculine form is used.
            if (Partie_Memoire.Equipe_id > 0)
                sexeEquipe = Equipes.Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).Sexe;
            else if (Partie_Memoire.EquipeNationaleId > 0)
                sexeEquipe = Equipes.Equipes_SVC.RechercherEquipeParId(Partie_Memoire.EquipeNationaleId).Sexe;

            // Any nonzero sex selects the feminine form; id_pays must exist in memory, since a
            // null pays throws here and nothing catches it.
            if (sexeEquipe == 0)
                nationalite = pays.NationaliteMasculine;
            else
                nationalite = pays.NationaliteFeminine;

            return nationalite;
        }

        public static List<Pays> RechercherPaysParContinent(int id_continent, bool prendrePaysComposes)
        {
            var liste = new List<Pays>();
            try
            {
                var continent = Continents_SVC.RechercherContinentParId(id_continent);

                // Because | binds tighter than &&, this reads "in the continent && (not composite
                // | composites allowed)".
                for (var i = 0; i < Pays_Memoire.ListePays.Count; i++)
                    if (continent.RetournerLaListeDesPays().Contains(Pays_Memoire.ListePays[i].Id) &&
                        !Pays_Memoire.ListePays[i].EstCeUnPaysCompose | prendrePaysComposes)
                        liste.Add(Pays_Memoire.ListePays[i]);
            }

            catch (Exception e)
            {
                // An exception, such as an unknown continent, is logged and the list built so far
                // is returned.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherPaysParContinent"));
            }
            return liste;
        }

        public static List<FrontierePays> RechercherLesFrontieresDUnPays(int idPays, byte typeAffichage)
        {
            return Pays_DAO.RechercherLesFrontieresDUnPays(idPays, typeAffichage);
        }

        public static List<FrontiereRegion> RechercherLesFrontieresDUneRegion(RegionDuPays region, byte typeAffichage)
        {
            return Pays_DAO.RechercherLesFrontieresDUneRegion(region, typeAffichage);
        }

        public static List<AffichageIle> RechercherToutesLesIlesAffichablesPourUnPays(int idPays)
        {
            return Pays_DAO.RechercherToutesLesIlesAffichablesPourUnPays(idPays);
        }

        public static List<AffichageIle> RechercherToutesLesIlesAffichables()
        {
            return Pays_DAO.RechercherToutesLesIlesAffichables();
        }

        public static List<AffichageIle> RechercherToutesLesIlesAffichablesDansLaBDDInitiale()
        {
            return Pays_DAO.RechercherToutesLesIlesAffichablesDansLaBDDInitiale();
        }

        public static List<AffichageIle> RechercherToutesLesIlesAffichablesPourPays(List<int> pays)
        {
            return Pays_DAO.RechercherToutesLesIlesAffichablesPourPays(pays);
        }

        #region Images

        public static string GetDrapeauLink(int id_pays)
        {
            try
            {
                // Ids of 0 or below give the transparent image; an unknown id makes
                // RechercherPaysParId return null, so .Abrev throws and the catch returns the
                // transparent image.
                if (id_pays > 0)
                    return GetDrapeauLink(RechercherPaysParId(id_pays).Abrev);
                return Utils.GetTransparentImage();
            }
            catch
            {
                return Utils.GetTransparentImage();
            }
        }

        public static string GetDrapeauLink(Pays pays)
        {
            try
            {
                if (pays != null)
                    return GetDrapeauLink(pays.Abrev);
                return Utils.GetTransparentImage();
            }
            catch
            {
                return Utils.GetTransparentImage();
            }
        }

        public static string GetDrapeauLink(string abreviation)
        {
            try
            {
                var customFlag = Path.Combine(Partie_Memoire.PATH_FOLDER_MODDING, "flags", abreviation + ".png");
                // The custom flag is only used when a modding folder is set and the file exists
                // there.
                if (Partie_Memoire.PATH_FOLDER_MODDING.Length > 0 && File.Exists(customFlag)) return customFlag;
                // The application path is returned without checking that the flag file exists.
                return Path.Combine(Utils.RechercherLePathDeLApplication(), @"images/pays/",
                    abreviation + ".png");

            }
            catch
            {
                return Utils.GetTransparentImage();
            }
        }

        #endregion
    }
}
