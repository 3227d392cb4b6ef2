/*
 * Provides file-system helpers: a lock test, folder permission granting on Windows, and recursive
 * folder copying. Files derives from IO, so IsFileLocked can also be called through Files.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace LibTRANSVERSE.Helper
{
    public class IO
    {
        //un fichier absent n'est pas verrouillé
        public static bool IsFileLocked(FileInfo fichier)
        {
            if (!fichier.Exists)
                return false;
            try
            {
                // Opening read-write with no sharing throws IOException while another handle holds
                // the file, and the handle is closed at once. Other exceptions, such as access
                // denied, are not caught here.
                using (fichier.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            }
            catch (IOException)
            {
                return true;
            }
            return false;
        }
    }

    public class Files : IO
    {
        //donne le contrôle total du dossier à tous les utilisateurs (droits NTFS : Windows seulement)
        public static void GrantAccess(string dossier)
        {
            // Returns at once on non-NT platforms, where the NTFS rules below don't apply.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;
            try
            {
                DirectoryInfo info = new DirectoryInfo(dossier);
                DirectorySecurity securite = info.GetAccessControl();
                // The Everyone rule is inherited by files and subfolders, but NoPropagateInherit
                // stops it past their direct children.
                securite.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl,
                    InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
                info.SetAccessControl(securite);
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the caller cannot tell whether access was granted.
                Monitoring.Exception(ex, "Files > " + MethodInfoHelper.GetCurrentMethod("GrantAccess"));
            }
        }

        //copie les fichiers du dossier (et ses sous-dossiers si demandé) en créant la destination
        public static void CopyFilesFromDirectory(string source, string destination, bool sousDossiers)
        {
            Directory.CreateDirectory(destination);
            foreach (string fichier in Directory.GetFiles(source))
                File.Copy(fichier, Path.Combine(destination, Path.GetFileName(fichier)), true);
            if (sousDossiers)
                foreach (string dossier in Directory.GetDirectories(source))
                    CopyFilesFromDirectory(dossier, Path.Combine(destination, Path.GetFileName(dossier)), true);
        }
    }
}
