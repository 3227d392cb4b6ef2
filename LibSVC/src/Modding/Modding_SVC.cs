/*
 * Finds, loads and prepares local mods, each kept as a folder under a "Mods" directory in the
 * user's documents folder. A mod is read from its mod_info.xml by XML deserialisation. When that
 * gives no title, the folder name becomes the title, and an item titled "Default" gets a localised
 * title, description and preview. The default mod is built by copying the bundled database and
 * image folders into Mods/Default, with optional progress reports through a BackgroundWorker, and
 * is rebuilt when its database checksum differs from the bundled one. Tags come from which known
 * subfolders hold files, and a native array of items can be marshalled into a list.
 */
using LibDAO;
using LibLOCA;
using LibMETIER.Modding;
using LibMEMOIRE;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Data.SQLite;
using LibBDD;

namespace LibSVC.Modding
{
    public class Modding_SVC
    {
        private const string nomClasse = "Modding_SVC";

        /// <summary>
        /// Every subfolder of Mods is loaded and then filtered: the default mod is left out unless
        /// inclure_default_mod is set, folders without Database.pbmsave are left out when
        /// inclure_uniquement_mods_avec_db is set, and items with an empty title are always left
        /// out. Nothing here catches exceptions, so a missing Mods folder makes
        /// Directory.GetDirectories throw to the caller.
        /// </summary>
        public static List<ItemWorkshop> RechercherTousLesModsLocaux(bool inclure_default_mod = false, bool inclure_uniquement_mods_avec_db = false)
        {
            List<ItemWorkshop> _liste = new List<ItemWorkshop>();
            string[] directorys = Directory.GetDirectories(Path.Combine(LibCONSTANTES.Options.Options_CONSTANTES.dossierMesDocuments, "Mods"));
            for (int i = 0; i < directorys.Length; i++)
            {
                ItemWorkshop _current = ChargerItemFromPath(directorys[i]);
                string db_path = Path.Combine(directorys[i], "Database.pbmsave");
                // The title compared here is the one ChargerItemFromPath returns, which replaces
                // "Default" with a localised string, so the test compares against that string.
                if ((inclure_default_mod || _current.m_szTitle != Localisation.GetStringFromResources("MODDING_DEFAULT_MOD")) && (!inclure_uniquement_mods_avec_db || File.Exists(db_path)) && _current.m_szTitle.Length > 0)
                    _liste.Add(_current);
            }

            return _liste;
        }
        /// <summary>
        /// Builds one item in three steps whose order matters: read the XML if present, fall back
        /// to the folder name when no title came out, then localise the "Default" item. The raw
        /// "Default" test must run after the fallback so that a default folder without XML is also
        /// localised.
        /// </summary>
        private static ItemWorkshop ChargerItemFromPath(string pathMod)
        {
            ItemWorkshop _item = new ItemWorkshop();

            string pathXml = Path.Combine(pathMod, "mod_info.xml");
            if (File.Exists(pathXml))
            {
                // RechercherModDepuisXml returns an empty item when reading fails, so a broken XML
                // falls through to the folder-name fallback below.
                _item = RechercherModDepuisXml(pathXml);
                _item.m_szContentFolder = pathMod;
            }

            if (_item.m_szTitle == null || _item.m_szTitle.Length == 0)
            {
                string titre = new DirectoryInfo(pathMod).Name;
                // The fallback replaces the whole item, so a description read from an XML that had
                // an empty title is dropped as well. For example, a folder Mods/MyLeague with no
                // XML gives the title "MyLeague", PUBLIC visibility, empty strings and an empty
                // string array.
                _item = new ItemWorkshop(ItemWorkshop.EVisibility.TypeVisibilite.PUBLIC, titre, string.Empty, pathMod, string.Empty, new string[0]);
            }

            // "Default" can come either from the XML title or from the folder name in the fallback
            // above. The preview is set only when preview.png exists in the content folder.
            if (_item.m_szTitle == "Default")
            {
                string pathPreview = Path.Combine(_item.m_szContentFolder, "preview.png");
                if (File.Exists(pathPreview))
                    _item.m_szPreviewFile = pathPreview;

                _item.m_szTitle = Localisation.GetStringFromResources("MODDING_DEFAULT_MOD");
                _item.m_szDescription = Localisation.GetStringFromResources("MODDING_DEFAULT_MOD_DESCRIPTION");
            }

            return _item;
        }

        /// <summary>
        /// Goes through the same loading path as any other mod. The folder is not checked for
        /// existence here.
        /// </summary>
        public static ItemWorkshop RechercherLeModParDefaut()
        {
            string pathDefault = Path.Combine(LibCONSTANTES.Options.Options_CONSTANTES.dossierMesDocuments, "Mods", "Default");
            return ChargerItemFromPath(pathDefault);
        }

        /// <summary>
        /// Returns a new empty ItemWorkshop when the file does not exist or deserialisation fails.
        /// Failures are logged, not rethrown, so callers must test the title to see whether
        /// anything was read.
        /// </summary>
        public static ItemWorkshop RechercherModDepuisXml(string path)
        {
            ItemWorkshop _item = new ItemWorkshop();
            try
            {
                if (!File.Exists(path)) return _item;

                if (File.Exists(path))
                {
                    using (StreamReader reader = new StreamReader(path))
                    {
                        //utilisation de la serialisation xml pour récuperer les xml de la création
                        XmlSerializer serializer = new XmlSerializer(typeof(LibMETIER.Modding.ItemWorkshop));

                        //dé-serialisation pour l'affectation à un objet
                        _item = (LibMETIER.Modding.ItemWorkshop)serializer.Deserialize(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherModDepuisXml"));
            }
            return _item;
        }

        /// <summary>
        /// Reads iNbItems structures laid out back to back in unmanaged memory, each
        /// Marshal.SizeOf(ItemWorkshop) bytes long. If that size were 64, the third item would be
        /// read at items + 128. A count of zero or less returns an empty list. If marshalling fails
        /// partway, the error is logged and the items read so far are returned.
        /// </summary>
        public static List<ItemWorkshop> GetItemsFromIntPtr(IntPtr items, int iNbItems)
        {
            List<ItemWorkshop> _list = new List<ItemWorkshop>();
            try
            {
                int iSize = Marshal.SizeOf(typeof(ItemWorkshop));
                IntPtr _ptmp = items;
                for (int i = 0; i < iNbItems; ++i)
                {
                    _list.Add((ItemWorkshop)Marshal.PtrToStructure(_ptmp, typeof(ItemWorkshop)));
                    // The address is advanced through Int64 so that the arithmetic also holds for
                    // 64-bit pointers.
                    _ptmp = (IntPtr)((Int64)_ptmp + iSize);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GetItemsFromIntPtr"));
            }
            return _list;
        }

        /// <summary>
        /// On a first run this creates Mods/Default and fills it. Otherwise it only checks the
        /// database: it copies the database if it is absent, or deletes and rebuilds the whole
        /// folder if its checksum differs from the bundled one. The image subfolders are not
        /// checked in that second branch. Progress steps 20, 40, 60, 80, 90 and 100 are mapped into
        /// the range minPercentage to maxPercentage, and worker may be null. Exceptions are logged,
        /// so a failed copy can leave a partly filled folder.
        /// </summary>
        public static void CopierLeModParDefautDansMesDocuments(BackgroundWorker worker, double minPercentage, double maxPercentage)
        {
            try
            {

                string pathMods = Path.Combine(LibCONSTANTES.Options.Options_CONSTANTES.dossierMesDocuments, "Mods");
                string pathModParDefaut = Path.Combine(pathMods, "Default");
                string pathDatabase = Path.Combine(pathModParDefaut, "Database.pbmsave");
                UnityEngine.Debug.Log("DEBUGPATH - pathMods:" + pathMods);

                UnityEngine.Debug.Log("DEBUGPATH - pathModParDefaut:" + pathModParDefaut);
                UnityEngine.Debug.Log("DEBUGPATH - pathDatabase:" + pathDatabase);

                // Only a missing folder triggers the full copy. An existing folder, even an empty
                // one, goes to the database check instead.
                if (!Directory.Exists(pathModParDefaut))
                {
                    //création du dossier Mods/Default
                    Directory.CreateDirectory(pathModParDefaut);
                    Files.GrantAccess(pathModParDefaut);
                    //création des dossiers dans le mod
                    string pathFaces = Path.Combine(pathModParDefaut, "player_faces");
                    string pathFacesCoach = Path.Combine(pathModParDefaut, "coach_faces");
                    string pathTeamLogos = Path.Combine(pathModParDefaut, "team_logos");

                    string pathLeagueLogos = Path.Combine(pathModParDefaut, "league_logos");
                    string pathFlags = Path.Combine(pathModParDefaut, "flags");
                    //copie du preview
                    string pathPreviewDefault = Path.Combine(Utils.RechercherLePathDeLApplication(), "images", "modding", "preview.png");
                    if (File.Exists(pathPreviewDefault))
                        File.Copy(pathPreviewDefault, Path.Combine(pathModParDefaut, "preview.png"));

                    //copie de la database
                    string pathDatabaseBase = Path.Combine(Connexion_Bdd.FOLDER_LOCAL_DATABASE, "BM_database.pbmsave");
                    // The folder was just created, so the target cannot exist yet and this copy,
                    // which does not overwrite, succeeds when the bundled database exists.
                    File.Copy(pathDatabaseBase, pathDatabase);

                    //report du % d'avancement
                    if (worker != null)
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(20, minPercentage, maxPercentage));

                    //copie des images dans Mods/Default/player_faces
                    Files.CopyFilesFromDirectory(Path.Combine(Utils.RechercherLePathDeLApplication(), "images", "photos"), pathFaces, false);

                    //report du % d'avancement
                    if (worker != null)
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(40, minPercentage, maxPercentage));

                    //copie des images dans Mods/Default/coach_faces
                    Files.CopyFilesFromDirectory(Path.Combine(Utils.RechercherLePathDeLApplication(), "images", "faces_coach"), pathFacesCoach, false);

                    //report du % d'avancement
                    if (worker != null)
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(60, minPercentage, maxPercentage));

                    //copie des images dans Mods/Default/team_logos
                    Files.CopyFilesFromDirectory(Path.Combine(Utils.RechercherLePathDeLApplication(), "images", "logos", "Clubs"), pathTeamLogos, true);

                    //report du % d'avancement
                    if (worker != null)
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(80, minPercentage, maxPercentage));

                    //copie des images dans Mods/Default/league_logos
                    Files.CopyFilesFromDirectory(Path.Combine(Utils.RechercherLePathDeLApplication(), "images", "logos", "Ligues"), pathLeagueLogos, true);

                    //report du % d'avancement
                    if (worker != null)
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(90, minPercentage, maxPercentage));

                    //copie des images dans Mods/Default/flags
                    Files.CopyFilesFromDirectory(Path.Combine(Utils.RechercherLePathDeLApplication(), "images", "pays"), pathFlags, true);

                    //report du % d'avancement
                    if (worker != null)
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(100, minPercentage, maxPercentage));
                }
                else
                {
                    //verifier si la database original correspond a la database du mod par défaut sinon suppr Mods/Default et return CopierLeModParDefault...
                    string pathDatabaseBase = Path.Combine(Connexion_Bdd.FOLDER_LOCAL_DATABASE, "BM_database.pbmsave");

                    // A missing database is copied without touching the rest of the folder.
                    if (!File.Exists(pathDatabase))
                    {
                        //copier le fichier de la database

                        File.Copy(pathDatabaseBase, pathDatabase);
                    }
                    else
                    {
                        // The two checksums from Utils.CalculateChecksum are compared byte by
                        // byte.
                        byte[] source_md5 = Utils.CalculateChecksum(pathDatabaseBase);
                        byte[] target_md5 = Utils.CalculateChecksum(pathDatabase);
                        if (!source_md5.SequenceEqual(target_md5))
                        {
                            Directory.Delete(pathModParDefaut, true);
                            // After the delete, Directory.Exists is false, so this recursive call
                            // takes the creation branch and does not recurse again.
                            CopierLeModParDefautDansMesDocuments(worker, minPercentage, maxPercentage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CopierLeModParDefautDansMesDocuments"));
            }
        }

        /// <summary>
        /// Works out the tag list from the files under the content folder and stores it on the item
        /// passed by ref. An empty folder gives an empty tag list. A missing folder makes GetFiles
        /// throw, which is logged and leaves the tags unchanged.
        /// </summary>
        public static void DeterminerLesTagsDuMod(ref ItemWorkshop _item)
        {
            try
            {
                List<string> _listTags = new List<string>();

                string[] _filesSubDirectory = Directory.GetFiles(_item.m_szContentFolder, "*.*", SearchOption.AllDirectories);

                if (_filesSubDirectory.Length > 0)
                {
                    string[] _files = Directory.GetFiles(_item.m_szContentFolder, "*.*", SearchOption.TopDirectoryOnly);
                    for (int i = 0; i < _filesSubDirectory.Length; ++i)
                    {
                        // Separators are turned into forward slashes on both the file list and
                        // each prefix below, so the StartsWith tests match whichever separator
                        // Path.Combine used.
                        _filesSubDirectory[i] = _filesSubDirectory[i].Replace("\\", "/");
                    }

                    // Only top-level files are checked here, so a Database.pbmsave inside a
                    // subfolder does not give the "Database" tag.
                    int result = _files.Where(u => Path.GetFileName(u) == "Database.pbmsave").Count();
                    if (result > 0)
                        _listTags.Add("Database");

                    string pathFaces = Path.Combine(_item.m_szContentFolder, "player_faces").Replace("\\", "/");
                    // For example, with content folder C:\Mods\X, the file
                    // C:\Mods\X\player_faces\a.png becomes "C:/Mods/X/player_faces/a.png", which
                    // starts with "C:/Mods/X/player_faces", so "Player Faces" is added.
                    int result2 = _filesSubDirectory.Where(u => u.StartsWith(pathFaces)).Count();
                    if (result2 > 0)
                        _listTags.Add("Player Faces");

                    string pathFacesCoach = Path.Combine(_item.m_szContentFolder, "coach_faces").Replace("\\", "/");
                    int result3 = _filesSubDirectory.Where(u => u.StartsWith(pathFacesCoach)).Count();
                    if (result3 > 0)
                        _listTags.Add("Coach Faces");

                    string pathTeamLogos = Path.Combine(_item.m_szContentFolder, "team_logos").Replace("\\", "/");
                    int result4 = _filesSubDirectory.Where(u => u.StartsWith(pathTeamLogos)).Count();
                    if (result4 > 0)
                        _listTags.Add("Team Logos");

                    string pathLeagueLogos = Path.Combine(_item.m_szContentFolder, "league_logos").Replace("\\", "/");
                    int result5 = _filesSubDirectory.Where(u => u.StartsWith(pathLeagueLogos)).Count();
                    if (result5 > 0)
                        _listTags.Add("League Logos");

                    string pathFlags = Path.Combine(_item.m_szContentFolder, "flags").Replace("\\", "/");
                    int result6 = _filesSubDirectory.Where(u => u.StartsWith(pathFlags)).Count();
                    if (result6 > 0)
                        _listTags.Add("Flags");
                }

                // Tags are always added in the same fixed order: Database, Player Faces, Coach
                // Faces, Team Logos, League Logos, Flags.
                _item.SetTags(_listTags);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DeterminerLesTagsDuMod"));
            }
        }
    }
}
