/*
 * Runs the bundled x86 C++ redistributable installer from the application's _Redist folder with
 * quiet, no-restart flags and logs the result through Monitoring. Any exception, such as a missing
 * installer, is logged and not rethrown.
 */
using LibTRANSVERSE.Helper;
using System;

namespace LibSVC.Options
{
    public class Dependances_SVC
    {
        private const string nomClasse = "Dependances_SVC";

        #region METHODES DE CLASSES
        public static void InstallerDependances(bool force = true)
        {
            try
            {
                System.Diagnostics.ProcessStartInfo proc = new System.Diagnostics.ProcessStartInfo();
                proc.FileName = Utils.RechercherLePathDeLApplication() + "/_Redist/vscpp/2015/vc_redist_x86.exe";
                proc.Arguments = "/install /quiet /norestart";
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(proc);
                // The wait ends after at most 30 seconds, and the message below is logged whether
                // or not the installer has finished.
                p.WaitForExit(30000);

                Monitoring.Exception(null, "Redist vsc++ 2015 installed");


            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Dependances_SVC > " + MethodInfoHelper.GetCurrentMethod("InstallerDependances"));
            }
        }
        #endregion METHODES DE CLASSES
    }
}
