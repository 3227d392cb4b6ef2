using LibDAO.Statistiques;
using LibMETIER.Statistiques;

namespace DataEditor.SVC.Stats
{
    public class Stats_SVC
    {
        public static void SupprimerStatsArchivees(StatistiquesArchivesJoueur stats)
        {
            // The DAO's result goes to the log, not back to the caller.
            calculs.EnvoyerInfosLog(StatistiquesArchivesJoueurs_DAO.SupprimerStatistiquesArchivesJoueurs(stats));
        }
    }
}
