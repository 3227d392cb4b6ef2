/*
 * Builds the morale penalty for repeated injuries, type 6, sized by the number of recent injuries
 * rather than by the iteration. The default end is 15 days after the start.
 */
using System;
using System.Data.SQLite;
using LibBDD;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    public class FacteurMoralRepetitionBlessures : FacteurMoralNegatif
    {
        #region Constructeurs

        /// <summary>
        /// The value is set after the base call, so the 0 given to the base remains only when the
        /// count is 0.
        /// </summary>
        public FacteurMoralRepetitionBlessures(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, int nb_blessures_recentes)
            : base(id_joueur, 6, 0, date_debut, date_fin, iteration, 0, 0, 0, 0, 255, "")
        {
            RechercherValeurDepuisNombreBlessuresRecentes(nb_blessures_recentes);
        }
        public FacteurMoralRepetitionBlessures(int id_joueur, DateTime date_debut, byte iteration, int nb_blessures_recentes)
            : base(id_joueur, 6, 0, date_debut, date_debut.AddDays(15), iteration, 0, 0, 0, 0, 255, "")
        {
            RechercherValeurDepuisNombreBlessuresRecentes(nb_blessures_recentes);
        }
        public FacteurMoralRepetitionBlessures(SQLiteDataReader r)
            : base(r)
        { }

        #endregion
        #region Méthodes

        /// <summary>
        /// No recent injury gives 0, 1 gives 10, 2 gives 20, and 3 or more gives 25. A negative
        /// count also reaches the default case and gives 25.
        /// </summary>
        private void RechercherValeurDepuisNombreBlessuresRecentes(int nb_blessures_recentes)
        {
            switch (nb_blessures_recentes)
            {
                case 0:
                    _valeur = 0;
                    break;
                case 1:
                    _valeur = 10;
                    break;
                case 2:
                    _valeur = 20;
                    break;
                default:
                    _valeur = 25;
                    break;
            }
        }
        #endregion
        #region Propriétés non modifiables

        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_REPETITIONS_BLESSURES";
            }
        }
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_REPETITIONS_BLESSURES_TITRE";
            }
        }
        #endregion
    }
}
