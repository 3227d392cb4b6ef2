/*
 * Reports game usage events to a remote statistics endpoint and asks a server whether the running
 * build is current. InitialiserLaSession should run first: it takes the first active network
 * interface's physical address as the user identifier and derives the session identifier from it,
 * and EnvoyerUneMetric attaches both to every later post. Each public sender packs its values into
 * an array of strings and hands it to EnvoyerUneMetric with a type code, which serializes it to
 * JSON and posts it only when the rapport_erreur option is on. EstCeQueLeJeuEstAJour sends a GET
 * whose query is built by placeholder replacement and splits the semicolon-separated reply, which
 * VerifierQueLeJeuEstAJour stores in RetourServer.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Web.Script.Serialization;
using LibMEMOIRE.Options;
using LibTRANSVERSE.Helper;
using UnityEngine;
using LibMETIER.Matchs.Joue;
using LibMEMOIRE.Steam;
using LibMETIER.Dates;
using LibSVC.Online;

namespace LibSVC.Metrics
{
    public class Metrics_SVC
    {
        /// <summary>
        /// Prefix for the context text passed to Monitoring.Exception, followed by the current
        /// method name.
        /// </summary>
        private const string nomClasse = "Metrics_SVC";
        private const string url_metric = "http://www.studio.example/stats/metrics.php";
        private const string url_server_version = "http://www.studio.example/stats/server_version.php";
        /// <summary>
        /// Query template whose placeholders are filled in EnvoyerUneMetric, e.g. type 8 gives
        /// "type=8&amp;jeu=BPM2019".
        /// </summary>
        private const string parameters = "type=#type&jeu=BPM#annee";
        /// <summary>
        /// Each placeholder is swapped by a plain string Replace, so the inserted values go into
        /// the URL without escaping.
        /// </summary>
        private const string parameters_version = "type=#type&jeu=BPM#annee&idu=#idu&macu=#macu&steamc=#steamc&version=#version&code=#code";

        /// <summary>
        /// Set by VerifierQueLeJeuEstAJour to the server's fields, or to ten null entries when the
        /// check could not complete.
        /// </summary>
        public static string[] RetourServer;
        public const byte TYPE_ACTION_AUCUNE = 0;
        public const byte TYPE_ACTION_AFFICHER_MESSAGE = 1;
        public const byte TYPE_ACTION_BLOQUER_JEU_PIRATES = 2;
        public const byte TYPE_ACTION_BLOQUER_JEUX_NON_A_JOUR = 3;
        public const byte TYPE_ACTION_NE_PAS_BLOQUER_PIRATES_MAIS_REMEMBER = 4;
        /// <summary>
        /// Value sent as #type in the version request.
        /// </summary>
        public const byte TYPE_REQUETE_SERVER_MAJ = 1;
        #region Constantes

        /// <summary>
        /// Metric type codes sent as #type in the metric URL; each sender uses exactly one.
        /// </summary>
        private const int TYPE_CREATION_PARTIE = 1;
        private const int TYPE_VALIDATION_OPTIONS = 2;
        private const int TYPE_PASSAGE_PAGES = 3;
        private const int TYPE_INIT_SESSION = 4;
        private const int TYPE_END_SESSION = 5;
        private const int TYPE_CONFIGURATION_SESSION = 6;
        private const int TYPE_PASSAGE_PAGES_UNITAIRE = 7;
        private const int TYPE_MATCH = 8;

        #endregion

        #region Variables privees

        /// <summary>
        /// All three stay empty until InitialiserLaSession runs, so earlier metrics carry empty
        /// id_session and id_user.
        /// </summary>
        private static string ID_SESSION = "";
        private static string resolution_ecran = "";
        private static string ID_USER = "";

        #endregion

        #region Methodes publiques

        public static void InitialiserLaSession(string reso_ecran, string userID)
        {
            try
            {
                resolution_ecran = reso_ecran;
                // FirstOrDefault yields null when no interface is up; ID_USER is then null and
                // ID_SESSION becomes just the seconds value.
                var macAddr =
                (
                    from nic in NetworkInterface.GetAllNetworkInterfaces()
                    where nic.OperationalStatus == OperationalStatus.Up
                    select nic.GetPhysicalAddress().ToString()
                ).FirstOrDefault();

                object[] data = { macAddr, userID, Steam_Memoire.IsJeuSteamCrackedInitialized.ToString() };
                ID_USER = macAddr;
                // E.g. address "001A2B3C4D5E" and 1234 seconds give "001A2B3C4D5E1234".
                ID_SESSION = macAddr + DateMetier.RechercherNombreSecondesDansLaDate(DateTime.Now);
                // The identifiers are assigned above so this first post already carries them; the
                // configuration metric is sent right after.
                EnvoyerUneMetric(TYPE_INIT_SESSION, data, true, true);
                EnvoyerUneMetricSurLaConfiguration(reso_ecran);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static void VerifierQueLeJeuEstAJour(int version, string userID)
        {
            RetourServer = EstCeQueLeJeuEstAJour(version, userID);
        }

        /// <summary>
        /// Returns the server's reply split on ';'. When the connection check fails, the reply is
        /// empty, or any exception occurs, it returns a ten-element array of nulls.
        /// </summary>
        public static string[] EstCeQueLeJeuEstAJour(int version, string userID)
        {
            string[] retour;
            try
            {
                try
                {
                    if (ConnexionInternet_SVC.VerifierConnexion(url_server_version))
                    {
                        using (WebClient wc = new WebClient())
                        {

                            var macAddr =
                            (
                                from nic in NetworkInterface.GetAllNetworkInterfaces()
                                where nic.OperationalStatus == OperationalStatus.Up
                                select nic.GetPhysicalAddress().ToString()
                            ).FirstOrDefault();

                            // Stays empty when steam_api.dll is absent, so #code is sent blank.
                            string steamStatus = string.Empty;


                            string path = Utils.RechercherLePathDeLApplication();
                            path += "/steam_api.dll";
                            if (File.Exists(path))
                            {
                                var toReturn0 = Utils.CalculateChecksum(path);
                                // Appends each element of the checksum result in order to build
                                // the #code value.
                                for (int i = 0; i < toReturn0.Length; i++)
                                {
                                    steamStatus += toReturn0[i];
                                }
                            }


                            // #annee becomes 2019, so the query reads "jeu=BPM2019"; the other
                            // placeholders take the caller's userID, the cracked flag, the address
                            // and the version.
                            Uri target1 = new Uri(url_server_version + "?" + parameters_version.Replace("#type", TYPE_REQUETE_SERVER_MAJ.ToString()).Replace("#annee", 2019.ToString()).Replace("#idu", userID).Replace("#steamc", Steam_Memoire.IsJeuSteamCrackedInitialized.ToString()).Replace("#macu", macAddr).Replace("#version", version.ToString()).Replace("#code", steamStatus.ToString()));

                            var reponse = wc.DownloadString(target1);
                            // E.g. "a;b;c" becomes three entries; a non-empty reply can hold fewer
                            // than the ten slots of the fallback array.
                            if (reponse.Length > 0)
                            {
                                retour = reponse.Split(';').ToArray();
                            }
                            else
                            {
                                retour = new string[10];
                            }
                        }
                    }
                    else
                    {
                        retour = new string[10];
                    }
                }
                catch (WebException webError)
                {
                    // The error body is read and then discarded; the caller only sees the ten-null
                    // fallback.
                    using (var errorResponse = new StreamReader(webError.Response.GetResponseStream()))
                    {
                        var e = errorResponse.ReadToEnd();
                    }

                    retour = new string[10];
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                retour = new string[10];
            }

            return retour;
        }


        /// <summary>
        /// The data is an empty string, which serializes to a JSON empty string.
        /// </summary>
        public static void TerminerLaSession()
        {
            try
            {
                EnvoyerUneMetric(TYPE_END_SESSION, "");
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private static void EnvoyerUneMetricSurLaConfiguration(string reso_ecran)
        {
            try
            {
                // Field order is fixed: OS, screen resolution, the literal "64", CPU, GPU, an
                // empty slot, core count, UI culture name, cracked flag.
                object[] data = { Environment.OSVersion.ToString(), reso_ecran, "64", GetNameCPU(), GetNameGPU(), "", SystemInfo.processorCount.ToString(), CultureInfo.InstalledUICulture.Name, Steam_Memoire.IsJeuSteamCrackedInitialized.ToString() };
                EnvoyerUneMetric(TYPE_CONFIGURATION_SESSION, data);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static void EnvoyerUneMetricSurUnMatch(MetricMatch infoMatch = null)
        {
            try
            {
                // The first field marks whether match data is present: eight "0"s without it, "1"
                // followed by seven values with it.
                object[] data = { "0", "0", "0", "0", "0", "0", "0", "0" };
                if (infoMatch != null)
                {
                    data = new object[] {
                        "1",
                        infoMatch.Time2D.ToString(),
                        infoMatch.Time3D.ToString(),
                        infoMatch.TimeX1.ToString(),
                        infoMatch.TimeX2.ToString(),
                        infoMatch.TimeX4.ToString(),
                        infoMatch.TimePause.ToString(),
                        infoMatch.NbQuarterSimulated.ToString()
                    };
                }
                EnvoyerUneMetric(TYPE_MATCH, data);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static void EnvoyerUneMetricALaCreationDePartie(int id_equipe, bool creation, int id_championnat, int id_pays, string nom_bdd_initiale)
        {
            try
            {
                // The creation flag is sent as "1" or "0" via Convert.ToInt32.
                object[] data = { id_equipe.ToString(), Convert.ToInt32(creation).ToString(), id_championnat.ToString(), id_pays.ToString(), nom_bdd_initiale };
                EnvoyerUneMetric(TYPE_CREATION_PARTIE, data);
            }
            catch (Exception e)
            {
                // This sender and the options sender write failures to the console rather than to
                // Monitoring.
                Console.WriteLine("Metrics_SVC > " + MethodInfoHelper.GetCurrentMethod() + " > " + e.Message);
            }
        }

        public static void EnvoyerUneMetricApresValidationDesOptions(int reso, int fenetre, byte trade, int monnaie, byte resolution3D, string resolution_ecran)
        {
            try
            {
                object[] data = { reso.ToString(), fenetre.ToString(), trade.ToString(), monnaie.ToString(), resolution3D.ToString(), Environment.OSVersion.ToString(), CultureInfo.InstalledUICulture.Name, resolution_ecran };
                EnvoyerUneMetric(TYPE_VALIDATION_OPTIONS, data);
            }
            catch (Exception e)
            {
                Console.WriteLine("Metrics_SVC > " + MethodInfoHelper.GetCurrentMethod() + " > " + e.Message);
            }
        }

        public static void EnvoyerUneMetricSurUnChangementDePageManuel(string page)
        {
            try
            {
                // A single string rather than an array, so the JSON data is a plain string.
                object data = page;
                EnvoyerUneMetric(TYPE_PASSAGE_PAGES_UNITAIRE, data);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion

        #region Methodes privees

        /// <summary>
        /// Posts one metric and returns the server's response bytes in synchronous mode; in
        /// asynchronous mode, or when nothing is sent, it returns an empty array.
        /// </summary>
        private static byte[] EnvoyerUneMetric(int type, object data, bool isAsync = true, bool isInit = false)
        {
            byte[] resultat = new byte[0];
            try
            {
                Debug.LogWarning("trying to send a metric");
                // When rapport_erreur is off, nothing is sent and the empty array is returned.
                if (Options_Memoire.Params.rapport_erreur)
                {
                    try
                    {
                        using (WebClient wc = new WebClient())
                        {
                            NameValueCollection p = new NameValueCollection();
                            // The payload is JSON; a string array becomes a JSON array.
                            p.Add("data", new JavaScriptSerializer().Serialize(data));
                            // Uses the same seconds function as the session identifier, taken at
                            // send time.
                            p.Add("timestamp", DateMetier.RechercherNombreSecondesDansLaDate(DateTime.Now).ToString());
                            p.Add("id_session", ID_SESSION);
                            p.Add("id_user", ID_USER);

                            // E.g. type 4 gives "?type=4&jeu=BPM2019".
                            Uri target = new Uri(url_metric + "?" + parameters.Replace("#type", type.ToString()).Replace("#annee", 2019.ToString()));
                            if (isAsync)
                            {
                                // Returns before the upload finishes, so resultat stays empty.
                                wc.UploadValuesAsync(target, "POST", p);
                            }
                            else
                                resultat = wc.UploadValues(target, "POST", p);
                        }
                    }
                    catch (WebException webError)
                    {
                        // The server's error body is written to the Unity log.
                        using (var errorResponse = new StreamReader(webError.Response.GetResponseStream()))
                        {
                            var e = errorResponse.ReadToEnd();
                            Debug.LogError("pb envoyer metrics :" + e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod() + " > " + e.Message);
            }
            return resultat;
        }

        public static string GetNameGPU()
        {
            return SystemInfo.graphicsDeviceName;
        }

        public static string GetNameCPU()
        {
            // Processor name and frequency joined by a space; Unity reports the frequency in MHz,
            // e.g. "Name 3600".
            return SystemInfo.processorType + " " + SystemInfo.processorFrequency;
        }

        #endregion
    }
}
