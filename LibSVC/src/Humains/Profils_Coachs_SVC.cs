/*
 * Loads and saves one coach profile, stored as serialized text in coach_profiles.pbm under the
 * Parameters subfolder of the documents folder. Both methods wait in half-second steps while the
 * file is locked, then read or replace the whole file as UTF-8. Errors are logged through
 * Monitoring and not thrown.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using LibCONSTANTES.Options;
using LibMETIER.Coachs;
using LibMETIER.Humains;
using LibTRANSVERSE.Helper;

namespace LibSVC.Humains
{
    public class Profils_Coachs_SVC
    {
        private const string nomClasse = "Profils_Coachs_SVC";

        /// <summary>
        /// Returns null when the file is missing, fails to read or deserialize, or holds neither a
        /// Coach nor a Personne.
        /// </summary>
        public static Personne GetProfilCoachExistant()
        {
            Personne coach = null;
            try
            {
                var filePath = Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Parameters", "coach_profiles.pbm");
                if (File.Exists(filePath))
                {
                    // The wait has no limit: a file that stays locked blocks the calling thread.
                    while (Files.IsFileLocked(new FileInfo(filePath)))
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(.5));
                    }

                    var contenu = File.ReadAllText(filePath, Encoding.UTF8);
                    var optionsObj = contenu.DeserializeObject();
                    // Coach is tested before Personne, and either object is returned through the
                    // Personne-typed variable.
                    if (optionsObj is Coach)
                        coach = (Coach) optionsObj;
                    else if (optionsObj is Personne)
                        coach = (Personne) optionsObj;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GetProfilCoachExistant"));
            }

            return coach;
        }

        public static void SaveProfile(Personne personne)
        {
            try
            {
                var filePath = Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Parameters", "coach_profiles.pbm");
                while (Files.IsFileLocked(new FileInfo(filePath)))
                {
                    Thread.Sleep(TimeSpan.FromSeconds(.5));
                }

                // Replaces the whole file. The Parameters folder is created if missing; any other
                // failure of the write is logged, not thrown.
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                File.WriteAllText(filePath, personne.SerializeObject(), Encoding.UTF8);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SaveProfile"));
            }
        }
    }
}
