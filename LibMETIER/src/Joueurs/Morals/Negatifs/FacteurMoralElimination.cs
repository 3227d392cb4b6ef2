/*
 * Builds the morale penalty after an elimination from a competition, sized by how late the phase
 * was. The competition id and the phase index are stored on the factor, and the end is 15 days
 * after the start.
 */
using System;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Competitions;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    public class FacteurMoralElimination : FacteurMoralNegatif
    {
        #region Constructeurs

        /// <summary>
        /// competition must be non-null, because its Id goes to the base and its phase list is read
        /// to size the value.
        /// </summary>
        public FacteurMoralElimination(int id_joueur, DateTime date_debut, byte iteration, Competition competition, byte phase_associee)
            : base(id_joueur, 11, 0, date_debut, date_debut.AddDays(15), iteration, competition.Id, 0, 0, 0, phase_associee, "")
        {
            // Calcul en fonction de la phase associée
            CalculerValeurEnFonctionDeLaPhase(competition, phase_associee);
        }
        public FacteurMoralElimination(SQLiteDataReader r)
            : base(r)
        { }

        #endregion
        #region Méthodes

        private void CalculerValeurEnFonctionDeLaPhase(Competition competition, byte phase_associee)
        {
            // Compares the phase index with the number of phases N. With N = 4, phase 3 gives 15,
            // phase 2 gives 10, and phases 0 or 1 give 5. The middle branch needs N > 2, so with N
            // = 2 phase 0 gives 5.
            if (phase_associee == competition.Regles.ListePhases.Count - 1)     // dernière phase
                _valeur = 15;
            else if (phase_associee == competition.Regles.ListePhases.Count - 2 && competition.Regles.ListePhases.Count > 2)    // avant dernière phase
                _valeur = 10;
            else                                                                // autre
                _valeur = 5;
        }

        #endregion

        #region Propriétés non modifiables
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ELIMINATION";
            }
        }
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ELIMINATION_TITRE";
            }
        }
        #endregion
    }
}
