/*
 * Static helpers shared across the application. They map a percentage into a loading range, format
 * numbers with a shared culture, and build file paths and URIs from the running assembly's
 * directory or the working directory. They also turn averages and percentages into star-image
 * suffixes, compute ages, strip trailing CRLFs, round to two decimals and hash files with MD5. The
 * assembly-based path helpers share PATH_APPLICATION, which is filled on first request and reused
 * afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace LibTRANSVERSE.Helper
{
    public class Utils
    {
        const string nomClasse = "Utils";

        public const string SAUT_LIGNE = "<BR>";

        /// <summary>
        /// Cached assembly directory; null means it has not been computed yet.
        /// </summary>
        private static string PATH_APPLICATION = null;

        /// <summary>
        /// Format provider for Pointf; while it is null, formatting falls back to the thread's
        /// current culture.
        /// </summary>
        public static CultureInfo currentCulture;

        #region Conversions
        /// <summary>
        /// Linear map of a 0–100 percentage into [percentageMin, percentageMax], rounded to int;
        /// e.g. 50 with 20 and 80 gives 20 + 50*60/100 = 50. Inputs outside 0–100 extrapolate past
        /// the range.
        /// </summary>
        public static int ConvertPercentageForLoading(double percentage, double percentageMin, double percentageMax)
        {
            return Convert.ToInt32(percentageMin + percentage * (percentageMax - percentageMin) / 100.0);
        }

        /// <summary>
        /// The long is widened to double, which can lose precision above 2^53.
        /// </summary>
        public static string Pointf(long nb)
        { return Pointf((Double)nb); }

        /// <summary>
        /// N0 adds group separators and no decimals, e.g. 1234567 prints as 1,234,567 under en-US.
        /// </summary>
        public static string Pointf(Double nb)
        { return(nb.ToString("N0", currentCulture)); }
        #endregion

        #region Musique
        public static Uri GetMusiqueSourceFromString(string loc)
        {
            // GetFullPath resolves "sound" against the current working directory, and cutting its
            // last five characters leaves that directory with a trailing separator, to which loc
            // is appended.
            string str = System.IO.Path.GetFullPath("sound");
            str = str.Substring(0, str.Length - 5);

            return new Uri(
                string.Concat(str, loc),
                UriKind.Absolute
                );
        }
        #endregion

        public static string GetPathNbEtoile(double moyenne)
        {
            // Joins the assembly directory with a backslash-separated relative path to an etoile
            // image whose name ends with the NbEtoiles suffix.
            return RechercherLePathDeLApplication() + "\\images\\decor\\icones\\etoile" + NbEtoiles(moyenne) + ".png";
        }

        public static string GetPathNbEtoilePourcentage(double pourcentage)
        {
            // Same image path, but the suffix comes from NbEtoilesPourcentage.
            return RechercherLePathDeLApplication() + "\\images\\decor\\icones\\etoile" + NbEtoilesPourcentage(pourcentage) + ".png";
        }

        #region Gestion Note
        /// <summary>
        /// Conversion a partir de la moyenne du nombre d'étoile.
        /// </summary>
        /// <param name="moyenne"></param>
        /// <returns></returns>
        public static string NbEtoiles(Double moyenne)
        {
            // Bands are checked from the highest down and the first match wins, e.g. 12.5 gives
            // "4"; below 8.0, and NaN (every comparison is false), gives "0".
            string vSuffixeImageEtoile = "0";
            if (moyenne >= 13.5)
                vSuffixeImageEtoile = "5";
            else if (moyenne >= 12.9)
                vSuffixeImageEtoile = "45";
            else if (moyenne >= 12.3)
                vSuffixeImageEtoile = "4";
            else if (moyenne >= 11.8)
                vSuffixeImageEtoile = "35";
            else if (moyenne >= 11.2)
                vSuffixeImageEtoile = "3";
            else if (moyenne >= 10.7)
                vSuffixeImageEtoile = "25";
            else if (moyenne >= 10.1)
                vSuffixeImageEtoile = "2";
            else if (moyenne >= 9.5)
                vSuffixeImageEtoile = "15";
            else if (moyenne >= 8.7)
                vSuffixeImageEtoile = "1";
            else if (moyenne >= 8.0)
                vSuffixeImageEtoile = "05";
            else
                vSuffixeImageEtoile = "0";
            return vSuffixeImageEtoile;
        }

        /// <summary>
        /// Conversion a partir du pourcentage du nombre d'étoile.
        /// </summary>
        /// <param name="pourcentage"></param>
        /// <returns></returns>
        public static string NbEtoilesPourcentage(Double pourcentage)
        {
            // Same banding on a 0–100 scale, e.g. 80 gives "4" (at least 77), 95 or more gives
            // "5", and below 10 gives "0".
            string vSuffixeImageEtoile = "0";
            if (pourcentage >= 95)
                vSuffixeImageEtoile = "5";
            else if (pourcentage >= 85)
                vSuffixeImageEtoile = "45";
            else if (pourcentage >= 77)
                vSuffixeImageEtoile = "4";
            else if (pourcentage >= 67)
                vSuffixeImageEtoile = "35";
            else if (pourcentage >= 59)
                vSuffixeImageEtoile = "3";
            else if (pourcentage >= 50)
                vSuffixeImageEtoile = "25";
            else if (pourcentage >= 40)
                vSuffixeImageEtoile = "2";
            else if (pourcentage >= 30)
                vSuffixeImageEtoile = "15";
            else if (pourcentage >= 20)
                vSuffixeImageEtoile = "1";
            else if (pourcentage >= 10)
                vSuffixeImageEtoile = "05";
            else
                vSuffixeImageEtoile = "0";
            return vSuffixeImageEtoile;
        }
        #endregion

        /// <summary>
        /// Conversion a partir de la moyenne du nombre d'étoile.
        /// </summary>
        /// <param name="moyenne"></param>
        /// <returns></returns>
        public static string NbEtoilesPotentiel(Double moyenne)
        {
            // Same bands as NbEtoiles except the "35", "3" and "25" cut-offs are 11.7, 11.1 and
            // 10.6; e.g. 11.75 gives "35" here but "3" in NbEtoiles.
            string vSuffixeImageEtoile = "0";
            if (moyenne >= 13.5)
                vSuffixeImageEtoile = "5";
            else if (moyenne >= 12.9)
                vSuffixeImageEtoile = "45";
            else if (moyenne >= 12.3)
                vSuffixeImageEtoile = "4";
            else if (moyenne >= 11.7)
                vSuffixeImageEtoile = "35";
            else if (moyenne >= 11.1)
                vSuffixeImageEtoile = "3";
            else if (moyenne >= 10.6)
                vSuffixeImageEtoile = "25";
            else if (moyenne >= 10.1)
                vSuffixeImageEtoile = "2";
            else if (moyenne >= 9.5)
                vSuffixeImageEtoile = "15";
            else if (moyenne >= 8.7)
                vSuffixeImageEtoile = "1";
            else if (moyenne >= 8.0)
                vSuffixeImageEtoile = "05";
            else
                vSuffixeImageEtoile = "0";
            return vSuffixeImageEtoile;
        }

        /// <summary>
        /// Calcul de l'age en fonction d'une date de naissance
        /// </summary>
        /// <param name="jour">Jour date naissance</param>
        /// <param name="mois">Mois date naissance</param>
        /// <param name="annee">Année date naissance</param>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>L'age</returns>
        public static byte CalculAge(int jour, int mois, int annee, DateTime date_actuelle)
        {
            // Throws ArgumentOutOfRangeException for an invalid day, month or year.
            DateTime dateDeNaissance = new DateTime(annee, mois, jour);
            // Starts from the year difference; Convert.ToByte throws OverflowException if it is
            // negative or above 255.
            byte age = Convert.ToByte(date_actuelle.Year - dateDeNaissance.Year);

            //Si on n'a pas encore atteint la date de naissance en cette année on décrémente l'age de 1
            if (dateDeNaissance > date_actuelle.AddYears(-age))
            {
                // E.g. born in June and evaluated in March twenty years later: the difference is
                // 20, but the current date moved back 20 years falls before the birth date, so the
                // age becomes 19.
                age--;
            }

            return age;
        }

        public static string EnleverFin(string texte)
        {
            // Strips every trailing CRLF pair in turn, so "ab" followed by two CRLFs becomes "ab";
            // a lone trailing \r or \n stays.
            while (texte.Length >= 2
                && texte.Substring(texte.Length - 2, 2) == "\r\n")
            {
                texte = texte.Substring(0, texte.Length - 2);
            }
            return texte;
        }

        public static double TronquerFloat(double f)
        {
            try
            {
                Int64 valeurEntiere = 0;
                // Convert.ToInt64 rounds to the nearest value, with midpoints going to even, so
                // 1.239 becomes 124 and the result is 1.24.
                valeurEntiere = Convert.ToInt64(100.0 * f);
                f = valeurEntiere / 100.0;
                return f;
            }
            catch (Exception ex)
            {
                // NaN, or a value outside the Int64 range after scaling, throws OverflowException;
                // it is logged here and the method returns 0.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("TronquerFloat"));
                return 0;
            }
        }

        public static string GetTransparentImage()
        {
            // Combines with a forward-slash relative part and returns the path without checking
            // that the file exists.
            return Path.Combine(RechercherLePathDeLApplication(), "images/transp.png");
        }

        public static string RechercherLePathDeLApplication()
        {
            if(PATH_APPLICATION == null)
            {
                // GetExecutingAssembly is the assembly containing this code, which need not be the
                // entry executable.
                PATH_APPLICATION = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
            return PATH_APPLICATION;
        }

        /// <summary>
        /// Calcul du MD5 du fichier indiqué en paramètre
        /// </summary>
        /// <param name="path">Path du fichier</param>
        /// <returns>Le MD5 du fichier</returns>
        public static byte[] CalculateChecksum(string path)
        {
            // Returns the 16-byte MD5 hash of the whole file; File.OpenRead throws if the path is
            // missing or unreadable, and the stream and hash object are disposed on return.
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                using (var stream = File.OpenRead(path))
                {
                    byte[] hash = md5.ComputeHash(stream);
                    return hash;
                }
            }
        }
    }
}
