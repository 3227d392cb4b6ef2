/*
 * Manages the XML "system" files and their database records. InitialiserLeDossierDesSystemes
 * assigns the two static folder paths in Systemes_CONSTANTES: "Tactics" and "Tactics/custom" under
 * the documents folder. It creates both folders, then copies every XML file from the application's
 * Includes/plays folder that is not yet in the local folder. It must run before the loaders, since
 * every later path reads those constants. The loaders start from Systemes_DAO records and
 * deserialize each record's XML by name, looking in the local folder and then in custom. They copy
 * Protection and IdSysteme from the record onto the object. Most methods catch every exception,
 * log it through Monitoring and return what they had built so far, so partial or blank results are
 * possible. Deletion removes the XML of editable systems before removing the database row.
 */
using LibDAO.Systemes;
using LibMEMOIRE.Systemes;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes.Defense;
using LibMETIER.Systemes.ElementsSystemes.Defense.Zone;
using LibCONSTANTES.Options;
using LibCONSTANTES.Systemes;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using Helper = LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LibTRANSVERSE.Classes;
using UnityEngine;

namespace LibSVC.Systemes
{
    /// <summary>
    /// Classe des services de la classe Systemes_METIER
    /// </summary>
    public class Systemes_SVC
    {
        private const string nomClasse = "Systemes_SVC";

        /// <summary>
        /// Initialiser le dossier des fichiers Systemes
        /// </summary>
        public static void InitialiserLeDossierDesSystemes(System.ComponentModel.BackgroundWorker worker, double minPercentage, double maxPercentage)
        {
            // The worker and percentage range are only passed on to the copy step for progress
            // reporting; worker may be null.
            try
            {
                //Si le dossier du répertoire SYSTEM n'existe pas on le crée
                /*
                 * Modifié pour e-Sport
                 * On utilise désormais un dossier 
                 * Sous Mes documents/Tactics
                 * 
                 * Le dossier système est créé s'il n'existe pas et ce process créé seulement les fichiers xml des systèmes originaux du sport (au besoin)
                 * D'autres fichiers systemes pourront être ajoutés dans ce dossier
                 * 
                 * Modifié pour UNITY
                 * On ajoute un dossier custom pour les systèmes (seront chargés en plus à côté des baseSystems)
                 */
                LibCONSTANTES.Systemes.Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL = 
                    System.IO.Path.Combine(
                    Options_CONSTANTES.dossierMesDocuments, "Tactics");
                // Both folder constants are assigned here at run time, so anything that reads them
                // before this method runs sees their earlier value.
                UnityEngine.Debug.Log("DEBUGPATH, local :" + LibCONSTANTES.Systemes.Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL);
                LibCONSTANTES.Systemes.Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM =
                    System.IO.Path.Combine(
                    Options_CONSTANTES.dossierMesDocuments, "Tactics", "custom");
                // The folder is created only if it is missing, and access is granted right after
                // creation.
                string path_systemes = Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL;
                if (!System.IO.Directory.Exists(path_systemes))
                {
                    System.IO.Directory.CreateDirectory(path_systemes);
                    Helper.Files.GrantAccess(path_systemes);
                }
                // The custom folder sits inside the local one; only the local folder is filled
                // from the game data, and custom is left for files added later.
                path_systemes = Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM;
                UnityEngine.Debug.Log("DEBUGPATH, custom :" + LibCONSTANTES.Systemes.Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM);
                if (!System.IO.Directory.Exists(path_systemes))
                {
                    System.IO.Directory.CreateDirectory(path_systemes);
                    Helper.Files.GrantAccess(path_systemes);
                }

                //On vérifie la présence des fichiers systèmes
                VerifierLaPresenceDesSystemes(worker, minPercentage, maxPercentage);

                //On restitue les accès en lecture aux fichiers
                path_systemes = Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL;
                // Access is granted again on both folders after the copy step, whether or not they
                // were just created.
                Helper.Files.GrantAccess(path_systemes);
                path_systemes = Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM;
                Helper.Files.GrantAccess(path_systemes);
            }
            catch (Exception ex)
            {
                // Any failure here is logged and swallowed, which can leave the constants set but
                // the folders incomplete.
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("InitialiserLeDossierDesSystemes"));
            }
        }

        /// <summary>
        /// On vérifie la présence des fichiers xml systèmes dans le répertoire spécifique
        /// Sinon on récupère les systèmes originaux
        /// </summary>
        private static void VerifierLaPresenceDesSystemes(System.ComponentModel.BackgroundWorker worker, double minPercentage, double maxPercentage)
        {
            try
            {
                string pathApplication = Helper.Utils.RechercherLePathDeLApplication();
                // Folder holding the stock XML files, relative to the application folder.
                string pathGameDirectory = Path.Combine(pathApplication, "Includes/plays");

                UnityEngine.Debug.LogWarning("DEBUGPATH pathApplication : " + pathApplication);
                UnityEngine.Debug.LogWarning("DEBUGPATH pathSystemesLocaux : " + LibCONSTANTES.Systemes.Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL);
                UnityEngine.Debug.LogWarning("DEBUGPATH pathGame : " + pathGameDirectory);

                // Length plus one for the separator, used to strip the folder prefix and keep only
                // the file name. For example, "C:/g/Includes/plays" has 19 characters, which gives
                // 20, so "C:/g/Includes/plays/a.xml" becomes "a.xml".
                int lenSystemesGamedata = pathGameDirectory.Length + 1;
                int lenSystemesLocauxData = LibCONSTANTES.Systemes.Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL.Length + 1;
                // GetFiles throws if the plays folder is missing; the catch below then logs the
                // error and nothing is copied.
                string[] filesSystemesGamedata = Directory.GetFiles(pathGameDirectory, "*.xml");
                string[] filesSystemesLocauxData = Directory.GetFiles(LibCONSTANTES.Systemes.Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL, "*.xml");
                List<string> systemesLocauxNomFichierXML = new List<string>();
                for (int i = 0; i < filesSystemesLocauxData.Length; i++)
                {
                    // Collects the bare names already present locally; the Contains check below
                    // compares them exactly and is case-sensitive.
                    systemesLocauxNomFichierXML.Add(filesSystemesLocauxData[i].Substring(lenSystemesLocauxData, filesSystemesLocauxData[i].Length - lenSystemesLocauxData));
                }

                for (int i = 0; i < filesSystemesGamedata.Length; i++)
                {
                    string fileName = filesSystemesGamedata[i].Substring(lenSystemesGamedata, filesSystemesGamedata[i].Length - lenSystemesGamedata);
                    // Only files absent from the local folder are copied, so a local file with the
                    // same name, even an edited one, is never replaced.
                    if (!systemesLocauxNomFichierXML.Contains(fileName))
                    {
                        string systemeDestination = System.IO.Path.Combine(LibCONSTANTES.Systemes.Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL, fileName);
                        File.Copy(filesSystemesGamedata[i], systemeDestination);
                        // The copied name is added so that the local list matches the folder
                        // contents.
                        systemesLocauxNomFichierXML.Add(fileName);
                    }
                    // Progress is i*100/count in integer arithmetic, then mapped into the min/max
                    // range; with 4 files it reports 0, 25, 50 and 75, never 100 from this loop.
                    if (worker != null)
                        worker.ReportProgress(Helper.Utils.ConvertPercentageForLoading((i * 100 / filesSystemesGamedata.Length), minPercentage, maxPercentage));
                }
            }
            catch (Exception ex)
            {
                // A failure stops the loop at that file; files copied before it stay in place.
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("VerifierLaPresenceDesSystemes"));
            }
        }

        /// <summary>
        /// Charger tous les systèmes un par un
        /// </summary>
        public static void ChargerTouslesSystemes()
        {
            try
            {
                // The list is replaced before loading, so after a failure memory holds an empty or
                // partial list, not the previous one.
                Systemes_MEMOIRE.SystemesEnMemoire = new List<Systeme>();
                List<Systeme> systemes = RechercherTousLesObjetsSystemes();
                for (int i = 0; i < systemes.Count; i++)
                {
                    //on supprime systeme si joueur qui s'en sert = 0
                    if (systemes[i] != null && systemes[i].JoueurQuiTire > 0)
                    {
                        Systemes_MEMOIRE.SystemesEnMemoire.Add(systemes[i]);
                    }
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("ChargerTouslesSystemes"));
            }
        }


        /// <summary>
        /// Récupère un système à partir du fichier XML
        /// </summary>
        /// <param name="nom_fichier"></param>
        /// <returns></returns>
        public static LibMETIER.Systemes.Systeme RechercherSystemeFromXML(string nom_fichier)
        {
            // Stays null only if the Systeme constructor throws; in every other case a Systeme
            // object is returned.
            LibMETIER.Systemes.Systeme systeme = null;
            try
            {
                // A blank Systeme is created first, so a missing or unreadable file returns this
                // empty object rather than null.
                systeme = new Systeme();
                // nom_fichier is given without its extension; when both folders hold the file, the
                // local one wins over custom.
                string systemPath = System.IO.Path.Combine(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL, nom_fichier + ".xml");
                if(!File.Exists(systemPath))
                    systemPath = System.IO.Path.Combine(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM, nom_fichier + ".xml");
                if (File.Exists(systemPath))
                {
                    using (StreamReader sr = new StreamReader(systemPath))
                    {
                        XmlSerializer s = new XmlSerializer(typeof(Systeme));
                        // If Deserialize throws, this assignment never happens and the blank
                        // object created above is returned.
                        systeme = (Systeme)s.Deserialize(sr);

                        // Runs on the deserialized object inside the using block, before
                        // NomFichier is set.
                        systeme.FinaliserLeChargementDuSysteme();
                    }

                    // Replaces whatever value deserialization left; SupprimerSysteme relies on
                    // this name to find the file.
                    systeme.NomFichier = nom_fichier;
                }
                else
                {
                    // Only writes a debug message; the caller receives the blank Systeme.
                    Debug.Log("can't find the system : " + systemPath);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherSystemeFromXML"));
            }
            return systeme;
        }

        /// <summary>
        /// Rechercher les systemes à importer
        /// </summary>
        /// <returns></returns>
        public static List<Systeme> RechercherLesSystemesAImporter()
        {
            List<Systeme> systemesAImporter = new List<Systeme>();
            try
            {
                UnityEngine.Debug.LogWarning("DEBUGPATH pathSystemesLocauxCustom : " + LibCONSTANTES.Systemes.Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM);
                // Only the custom folder is scanned; files in the main local folder are never
                // import candidates.
                string[] filesSystemesLocauxData = Directory.GetFiles(LibCONSTANTES.Systemes.Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM, "*.xml");
                int nbSystemesALire = filesSystemesLocauxData.Length;
                // Database records, used below to skip names that are already stored.
                List<Systeme> systemesHorsGames = RechercherTousLesSystemes();
                for (int i = 0; i < filesSystemesLocauxData.Length; i++)
                {
                    // Backslashes are normalised so the split works for both separators; the last
                    // segment is the file name.
                    string[] path = filesSystemesLocauxData[i].Replace('\\', '/').Split('/');
                    // Only the part before the first dot is kept, so "press.v2.xml" yields
                    // "press", which RechercherSystemeFromXML then resolves as "press.xml".
                    string[] fileName = path[path.Length - 1].Split('.');
                    //On n'importe pas le fichier caché base (s'il existe)
                    if (fileName[0] != "base")
                    {
                        UnityEngine.Debug.LogWarning("DEBUGPATH path base : " + fileName[0]);
                        UnityEngine.Debug.LogWarning("DEBUGPATH path : " + string.Join(",", fileName));
                        // The lookup checks the local folder first, so a file with the same name
                        // there is loaded instead of the custom one.
                        Systeme systemeX = RechercherSystemeFromXML(fileName[0]);
                        //On ne réimporte pas les systemes déjà stockés en base de données
                        if (systemesHorsGames.Where(u => u.Nom == systemeX.Nom).Count() == 0)
                        {
                            systemesAImporter.Add(systemeX);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherLesSystemesAImporter"));
            }
            return systemesAImporter;
        }

        /// <summary>
        /// Recherche tous les systemes 
        /// </summary>
        /// <returns></returns>
        public static List<Systeme> RechercherTousLesSystemes()
        {
            // A new DAO is built on each call, and nothing is cached here.
            return new Systemes_DAO().RechercherTousLesSystemes();
        }

        /// <summary>
        /// Recherche tous les systemes 
        /// </summary>
        /// <returns></returns>
        public static List<Systeme> RechercherTousLesSystemes(byte protection)
        {
            // Same lookup, restricted by the DAO to records with the given protection byte.
            return new Systemes_DAO().RechercherTousLesSystemes(protection);
        }

        /// <summary>
        /// Récupère tous les objets systèmes de la base
        /// </summary>
        /// <returns></returns>
        public static List<Systeme> RechercherTousLesObjetsSystemes()
        {
            List<Systeme> systemes = new List<Systeme>();

            try
            {
                List<Systeme> systemesBase = RechercherTousLesSystemes();
                for (int i = 0; i < systemesBase.Count; i++)
                {
                    // The record's Nom serves as the file name; a record without a readable file
                    // still yields a blank Systeme, which is added to the list.
                    Systeme systeme = RechercherSystemeFromXML(systemesBase[i].Nom);
                    // Protection and IdSysteme come from the database record and overwrite any
                    // values from the XML.
                    systeme.Protection = systemesBase[i].Protection;
                    systeme.IdSysteme = systemesBase[i].IdSysteme;
                    systemes.Add(systeme);
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesObjetsSystemes"));
            }
            return systemes;
        }

        /// <summary>
        /// Récupère tous les objets systèmes éditables de la base
        /// </summary>
        /// <returns></returns>
        public static List<Systeme> RecherchesTouslesObjetsSystemesEditables()
        {
            List<Systeme> systemes = new List<Systeme>();

            try
            {
                // Same loading as RechercherTousLesObjetsSystemes, limited to records whose
                // protection is Editable.
                List<Systeme> systemesBase = RechercherTousLesSystemes((byte)Memoire_CONSTANTES.PROTECTION.Editable);
                for (int i = 0; i < systemesBase.Count; i++)
                {
                    Systeme systeme = RechercherSystemeFromXML(systemesBase[i].Nom);
                    systeme.Protection = systemesBase[i].Protection;
                    systeme.IdSysteme = systemesBase[i].IdSysteme;
                    systemes.Add(systeme);
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("RecherchesTouslesObjetsSystemesEditables"));
            }
            return systemes;
        }

        /// <summary>
        /// Récupère tous les objets systèmes visualisables de la base
        /// </summary>
        /// <returns></returns>
        public static List<Systeme> RecherchesTouslesObjetsSystemesVisualisables()
        {
            List<Systeme> systemes = new List<Systeme>();

            try
            {
                List<Systeme> systemesBase = RechercherTousLesSystemes((byte)Memoire_CONSTANTES.PROTECTION.Editable);
                // The result lists the Editable records first, followed by the Visualisable ones.
                systemesBase.AddRange(RechercherTousLesSystemes((byte)Memoire_CONSTANTES.PROTECTION.Visualisable));
                for (int i = 0; i < systemesBase.Count; i++)
                {
                    Systeme systeme = RechercherSystemeFromXML(systemesBase[i].Nom);
                    systeme.Protection = systemesBase[i].Protection;
                    systeme.IdSysteme = systemesBase[i].IdSysteme;
                    systemes.Add(systeme);
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("RecherchesTouslesObjetsSystemesVisualisables"));
            }
            return systemes;
        }

        /// <summary>
        /// Persiter un système
        /// </summary>
        /// <param name="_systeme"></param>
        public static void PersisterUnSysteme(Systeme _systeme)
        {
            // Unlike the loaders, this has no catch, so DAO exceptions reach the caller.
            new Systemes_DAO().PersisterUnSysteme(_systeme);
        }


        #region Conversion positions au poste

        /// <summary>
        /// Retourne une position depuis la défense de zone proposée (surcharge)
        /// </summary>
        /// <param name="poste"></param>
        /// <param name="Xb"></param>
        /// <param name="Yb"></param>
        /// <returns></returns>
        public static Position Zone_2_3(int poste, double Xb, double Yb)
        {
            // Builds a fresh Zone23 layout on each call and asks it for the estimated position of
            // poste given the point (Xb, Yb), with false as the last argument.
            DefenseDeZone defenseRef = new Zone23();
            return defenseRef.PositionEstimee(new Position(Xb, Yb), poste, false);
        }

        /// <summary>
        /// Retourne une position depuis la défense de zone proposée (surcharge)
        /// </summary>
        /// <param name="poste"></param>
        /// <param name="Xb"></param>
        /// <param name="Yb"></param>
        /// <returns></returns>
        public static Position Zone_3_2(int poste, double Xb, double Yb)
        {
            // Same as Zone_2_3 but with the Zone32 layout.
            DefenseDeZone defenseRef = new Zone32();
            return defenseRef.PositionEstimee(new Position(Xb, Yb), poste, false);
        }

        /// <summary>
        /// Retourne une position depuis la défense de zone proposée (surcharge)
        /// </summary>
        /// <param name="poste"></param>
        /// <param name="Xb"></param>
        /// <param name="Yb"></param>
        /// <returns></returns>
        public static Position ZonePress(int poste, double Xb, double Yb)
        {
            DefenseDeZone defenseRef = new Zone131();
            return defenseRef.PositionEstimee(new Position(Xb, Yb), poste, false);
        }

        /// <summary>
        /// Retourne une position depuis la défense de zone proposée (surcharge)
        /// </summary>
        /// <param name="poste"></param>
        /// <param name="Xb"></param>
        /// <param name="Yb"></param>
        /// <returns></returns>
        public static Position Zone_1_3_1(int poste, double Xb, double Yb)
        {
            // Same as Zone_2_3 but with the Zone131 layout.
            DefenseDeZone defenseRef = new Zone131();
            return defenseRef.PositionEstimee(new Position(Xb, Yb), poste, false);
        }


        #endregion

        /// <summary>
        /// Supprimer un système dans la BDD
        /// </summary>
        /// <param name="systeme"></param>
        public static void SupprimerSysteme(Systeme systeme)
        {
            try
            {
                //On supprime aussi le systeme dans le dossier des fichiers systeme
                if (systeme.Protection == (byte)Memoire_CONSTANTES.PROTECTION.Editable)
                {
                    // Looks in the local folder first and then in custom, the same order
                    // RechercherSystemeFromXML uses.
                    string systemesLocalPath = Path.GetFullPath(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL);
                    string xmlFilePath = Path.Combine(systemesLocalPath, systeme.NomFichier + ".xml");
                    if (!File.Exists(xmlFilePath))
                    {
                        systemesLocalPath = Path.GetFullPath(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM);
                        xmlFilePath = Path.Combine(systemesLocalPath, systeme.NomFichier + ".xml");
                    }
                    if (File.Exists(xmlFilePath))
                    {
                        try 
                        {
                            int essais = 0;
                            // Waits through at most five one-second sleeps while the file is
                            // locked, blocking the calling thread for up to about 5 s; deletion is
                            // attempted afterwards even if the file is still locked.
                            while (File.Exists(xmlFilePath) && Helper.IO.IsFileLocked(new FileInfo(xmlFilePath)) && essais < 5)
                            {
                                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(1));
                                essais++;
                            }
                            File.Delete(xmlFilePath);
                        }
                        catch(Exception ex)
                        {
                            // A failed file deletion is logged but does not stop the database
                            // deletion that follows.
                            Monitoring.Exception(ex, "Probleme lors de la suppression du systeme xml");
                        }
                    }
                }

                //On supprime en BDD
                Systemes_DAO.SupprimerUnSysteme(systeme);
            }
            catch (Exception ex)
            {
                // If the database deletion throws, the error is logged and swallowed, so callers
                // cannot tell whether it succeeded.
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("SupprimerSysteme"));
            }
        }

    }
}
