/*
 * Checks whether a URL is reachable with a HEAD request that times out after five seconds,
 * returning true only for an HTTP 200 response.
 */
using LibLOCA;
using LibTRANSVERSE.Helper;
using System.Net;

namespace LibSVC.Online
{
    public class ConnexionInternet_SVC
    {
        public static bool VerifierConnexion(string url)
        {
            bool _statut = false;
            try
            {
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "HEAD";
                request.Timeout = 5000;
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;

                _statut = response.StatusCode == HttpStatusCode.OK;

                response.Close();
            }
            catch
            {
                // Timeouts, invalid URLs and error statuses raise exceptions here, so each ends as
                // false.
                return false;
            }
            return _statut;
        }
    }
}
