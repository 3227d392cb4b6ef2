using LibMETIER.Equipes.Clubs;
using LibSVC.Equipes;
using System;

namespace LibSVC.Comparaisons
{
    /// <summary>
    /// Comparison delegates for sorting club teams.
    /// </summary>
    public class ComparaisonEquipes
    {
        public ComparaisonEquipes()
        { }

        /// <summary>
        /// Comparaison pour tri des équipes par NomsCourts ascendants.
        /// </summary>
        public static Comparison<EquipeClub> TrierEquipesParNomCourtAsc = delegate (EquipeClub p1, EquipeClub p2)
        {
            // A null short name on p1 throws.
            return p1.NomCourtEquipe.CompareTo(p2.NomCourtEquipe);
        };

        /// <summary>
        /// Comparaison pour tri des Equipes par Moyenne descendants.
        /// </summary>
        public static Comparison<EquipeClub> TrierEquipesParMoyenneDesc = delegate (EquipeClub p1, EquipeClub p2)
        {
            // Both averages are fetched from the service on every comparison, so a sort makes many
            // lookups.
            return (-1) * Equipes_SVC.RechercherMoyenneEquipe(p1.IdEquipe).CompareTo(Equipes_SVC.RechercherMoyenneEquipe(p2.IdEquipe));
        };
    }
}
