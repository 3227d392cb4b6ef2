/*
 * Builds the morale penalty for losing a final, type 10, tied to a competition and a phase.
 */
using System;
using System.Data.SQLite;
using LibBDD;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    public class FacteurMoralFinalePerdue : FacteurMoralNegatif
    {
        #region Constructeurs

        /// <summary>
        /// The value goes straight to the base and is 17 unless given. Unlike most factors here, it
        /// depends on neither the iteration nor the player.
        /// </summary>
        public FacteurMoralFinalePerdue(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, Int32 id_competition_associee, byte phase_associee, byte valeur = 17)
            : base(id_joueur, 10, valeur, date_debut, date_fin, iteration, id_competition_associee, 0, 0, 0, phase_associee, "")
        {
        }
        /// <summary>
        /// Same as above, with the end set 10 days after the start.
        /// </summary>
        public FacteurMoralFinalePerdue(int id_joueur, DateTime date_debut, byte iteration, Int32 id_competition_associee, byte phase_associee, byte valeur = 17)
            : base(id_joueur, 10, valeur, date_debut, date_debut.AddDays(10), iteration, id_competition_associee, 0, 0, 0, phase_associee, "")
        {
        }
        public FacteurMoralFinalePerdue(SQLiteDataReader r)
            : base(r)
        { }

        #endregion
        #region Propriétés non modifiables
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_FINAL_PERDUE";
            }
        }
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_FINAL_PERDUE_TITRE";
            }
        }
        #endregion
    }
}
