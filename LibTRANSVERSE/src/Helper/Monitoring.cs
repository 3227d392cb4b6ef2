using System;
using System.Diagnostics;
using System.IO;

namespace LibTRANSVERSE.Helper
{
    //Les traces vont aux écouteurs de Trace (l'éditeur y ajoute le sien) et au journal du jour du dossier Logs de l'application
    public static class Monitoring
    {
        public const string DOSSIER_LOGS = "Logs";

        private static readonly Stopwatch _mesureTemps = new Stopwatch();

        static Monitoring()
        {
            try
            {
                string dossier = Path.Combine(Utils.RechercherLePathDeLApplication(), DOSSIER_LOGS);
                Directory.CreateDirectory(dossier);
                Trace.Listeners.Add(new TextWriterTraceListener(Path.Combine(dossier, "Log" + DateTime.Now.ToString("yyyyMMdd") + ".txt")));
                Trace.AutoFlush = true;
            }
            catch (Exception)
            {
                //pas de dossier de logs accessible : seuls les autres écouteurs reçoivent les traces
            }
        }

        public static void Exception(this Exception exception, string contexte)
        {
            Trace.TraceError(DateTime.Now + " " + contexte + Environment.NewLine + exception);
        }

        public static void Error(string message, string contexte)
        {
            Trace.TraceError(DateTime.Now + " " + contexte + " : " + message);
        }

        public static void Info(string message, string contexte)
        {
            Trace.TraceInformation(DateTime.Now + " " + contexte + " : " + message);
        }

        public static void DebuterMesureTemps()
        {
            _mesureTemps.Restart();
        }

        public static long ArreterMesureTemps()
        {
            _mesureTemps.Stop();
            return _mesureTemps.ElapsedMilliseconds;
        }
    }
}
