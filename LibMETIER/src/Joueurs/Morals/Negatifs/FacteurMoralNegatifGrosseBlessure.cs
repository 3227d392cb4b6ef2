/*
 * Builds the morale penalty for a long injury, type 13, sized by the injury's length in days
 * rather than by iteration. Without an explicit end, it lasts one calendar month from the start,
 * so its length in days depends on the starting month.
 */
using System;
using System.Data.SQLite;
using LibBDD;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    public class FacteurMoralNegatifGrosseBlessure : FacteurMoralNegatif
    {
        #region Constructeurs

        public FacteurMoralNegatifGrosseBlessure(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, int duree_blessure)
            : base(id_joueur, 13, 0, date_debut, date_fin, iteration, 0, 0, 0, 0, 255, "")
        {
            RechercherValeurDepuisDureeBlessure(duree_blessure);
        }
        public FacteurMoralNegatifGrosseBlessure(int id_joueur, DateTime date_debut, byte iteration, int duree_blessure)
            : base(id_joueur, 13, 0, date_debut, date_debut.AddMonths(1), iteration, 0, 0, 0, 0, 255, "")
        {
            RechercherValeurDepuisDureeBlessure(duree_blessure);
        }
        public FacteurMoralNegatifGrosseBlessure(SQLiteDataReader r)
            : base(r)
        {}

        #endregion
        #region Méthodes

        /// <summary>
        /// Comparisons are strictly greater: over 365 days gives 30, 281 to 365 gives 20, 201 to
        /// 280 gives 15, and 200 or less, zero or negative included, gives 10.
        /// </summary>
        private void RechercherValeurDepuisDureeBlessure(int duree_blessure)
        {
            if (duree_blessure > 365) // > 1 an
                _valeur = 30;
            else if (duree_blessure > 280)
                _valeur = 20;
            else if (duree_blessure > 200)
                _valeur = 15;
            else
                _valeur = 10;
        }
        #endregion
        #region Propriétés non modifiables
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_GROSSE_BLESSURE";
            }
        }
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_GROSSE_BLESSURE_TITRE";
            }
        }
        #endregion
    }
}
