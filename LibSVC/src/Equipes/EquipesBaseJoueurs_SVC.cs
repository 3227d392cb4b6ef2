using System.Linq;
using LibMETIER.Equipes;
using LibSVC.Statistiques;

namespace LibSVC.Equipes
{
    public static class EquipesBaseJoueurs_SVC
    {
        // L'équipe de base du joueur : le club où il a joué le plus de matchs (null sans statistiques archivées)
        public static Equipe RechercherEquipeBasePourUnJoueur(int id_joueur)
        {
            var equipe = StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(id_joueur).Where(u => u.IdEquipe > 0 && u.IdEquipe < 50000)
                .GroupBy(u => u.IdEquipe).OrderByDescending(u => u.Sum(v => v.NbMatchsJoues)).FirstOrDefault();
            return equipe == null ? null : Equipes_SVC.RechercherEquipeParId(equipe.Key);
        }
    }
}
