using System.Collections.Generic;
using LibDAO.Statistiques;
using LibMETIER.Statistiques;

namespace DataEditor.SVC.Stats
{
    public class Stats_SVC
    {
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDuJoueur(int id_joueur)
        {
            return StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDuJoueur(id_joueur);
        }

        public static void SupprimerStatsArchivees(StatistiquesArchivesJoueur stats)
        {
            calculs.EnvoyerInfosLog(StatistiquesArchivesJoueurs_DAO.SupprimerStatistiquesArchivesJoueurs(stats));
        }
    }
}
