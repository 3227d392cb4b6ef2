/*
 * Defines a scouting item with code 96 tied to an optional competition. The id_competition
 * argument is stored as ObjetAssocie, surfaces as IdCompetitionAssociee, and decides the key
 * suffix.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    public class ItemScoutingMauvaisRebondeur : ItemScouting
    {
        public ItemScoutingMauvaisRebondeur(Int32 idRapport, Byte valeur, int id_competition)
            : base(idRapport, 96, valeur, id_competition)
        { }
        public ItemScoutingMauvaisRebondeur(SQLiteDataReader r)
            : base(r)
        { }

        #region Accesseurs virtuels
        /// <summary>
        /// Gives back ObjetAssocie, set either by the constructor or by the base from a loaded row.
        /// </summary>
        public override int IdCompetitionAssociee { get { return ObjetAssocie; } }
        public override int IdJoueurAssocie { get { return 0; } }
        public override int IdCoachAssocie { get { return 0; } }
        public override int IdEquipeAssociee { get { return 0; } }
        public override string CleLoca
        {
            get
            {
                string cleLoca = "SCOUTING_REBOUNDS_WEAK";
                // A strictly positive id adds the suffix. An id of 1 yields
                // "SCOUTING_REBOUNDS_WEAK_C1", and 0 keeps "SCOUTING_REBOUNDS_WEAK".
                if (IdCompetitionAssociee > 0)
                    cleLoca += "_C1";
                return cleLoca;
            }
        }
        #endregion
    }
}
