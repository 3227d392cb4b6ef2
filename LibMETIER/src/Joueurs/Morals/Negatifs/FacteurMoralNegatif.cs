/*
 * Common base for the negative morale factors: each subclass passes its own type number, and this
 * building constructor always gives FacteurMoral 1 as its second argument.
 */
using System;
using System.Data.SQLite;
using LibBDD;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    public class FacteurMoralNegatif : FacteurMoral
    {
        /// <summary>
        /// The base receives the associated player id before the associated team id, the reverse of
        /// the order taken here.
        /// </summary>
        public FacteurMoralNegatif(int id_joueur, byte type_facteur, byte valeur, DateTime date_debut, DateTime date_fin, byte iteration, int id_competition_associee, int id_equipe_associee, int id_joueur_associe, int id_coach_associe, byte index_phase_associee, string autre_associe)
            : base(id_joueur, 1, type_facteur, valeur, date_debut, date_fin, iteration, id_competition_associee, id_joueur_associe, id_equipe_associee, id_coach_associe, index_phase_associee, autre_associe)
        {}
        public FacteurMoralNegatif(SQLiteDataReader r)
            : base(r)
        { }
    }
}
