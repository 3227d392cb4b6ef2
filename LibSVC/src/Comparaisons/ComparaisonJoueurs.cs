using LibMETIER.Joueurs;
using LibSVC.Joueurs;
using System;

namespace LibSVC.Comparaisons
{
    /// <summary>
    /// Comparison delegates for sorting players, either as objects or by id.
    /// </summary>
    public class ComparaisonJoueurs
    {
        public ComparaisonJoueurs()
        { }

        /// <summary>
        /// Comparaison pour tri des joueurs par moyenne descendants.
        /// </summary>
        public static Comparison<Joueur> TrierJoueursParMoyenneDesc = delegate (Joueur p1, Joueur p2)
        {
            // Highest average first.
            return (-1) * p1.EtatCivil.Moyenne.CompareTo(p2.EtatCivil.Moyenne);
        };

        /// <summary>
        /// Comparaison pour tri des joueurs par moyenne descendants.
        /// </summary>
        public static Comparison<int> TrierJoueursIntParMoyenneDesc = delegate (int id_joueur1, int id_joueur2)
        {
            // Works on player ids. Each comparison looks up both averages through the service.
            return (-1) * Joueurs_SVC.RechercherJoueurMoyenne(id_joueur1).CompareTo(Joueurs_SVC.RechercherJoueurMoyenne(id_joueur2));
        };

        /// <summary>
        /// Comparaison pour tri des joueurs par moyenne ascendants.
        /// </summary>
        public static Comparison<Joueur> TrierJoueursParMoyenneAsc = delegate (Joueur p1, Joueur p2)
        {
            // Lowest average first.
            return p1.EtatCivil.Moyenne.CompareTo(p2.EtatCivil.Moyenne);
        };

        /// <summary>
        /// Comparaison pour tri des joueurs par nom ascendants.
        /// </summary>
        public static Comparison<Joueur> TrierJoueursParNomAsc = delegate (Joueur p1, Joueur p2)
        {
            // Culture-sensitive comparison of surnames. A null name on p1 throws.
            return p1.EtatCivil.Joueur_nom.CompareTo(p2.EtatCivil.Joueur_nom);
        };

        /// <summary>
        /// Comparaison pour tri des joueurs par nom descendants.
        /// </summary>
        public static Comparison<Joueur> TrierJoueursParNomDesc = delegate (Joueur p1, Joueur p2)
        {
            // Reverses the name order, so Z comes before A.
            return (-1) * p1.EtatCivil.Joueur_nom.CompareTo(p2.EtatCivil.Joueur_nom);
        };

        /// <summary>
        /// Comparaison pour tri des joueurs par potentiel descendants.
        /// </summary>
        public static Comparison<Joueur> TrierJoueursParPotentiel = delegate (Joueur p1, Joueur p2)
        {
            // Sorts descending even though the name carries no Desc suffix.
            return (-1) * p1.Attributs.PotentielDouble.CompareTo(p2.Attributs.PotentielDouble);
        };
    }
}
