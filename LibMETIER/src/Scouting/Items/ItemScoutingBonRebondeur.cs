/*
 * Defines a scouting item with code 16 that can be tied to a competition. The id_competition
 * passed to the constructor is kept as ObjetAssocie and is the only input to key selection.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    public class ItemScoutingBonRebondeur : ItemScouting
    {
        public ItemScoutingBonRebondeur(Int32 idRapport, Byte valeur, int id_competition)
            : base(idRapport, 16, valeur, id_competition)
        { }
        public ItemScoutingBonRebondeur(SQLiteDataReader r)
            : base(r)
        { }

        #region Accesseurs virtuels
        /// <summary>
        /// Returns the stored competition id: the constructor argument, or the value loaded by the
        /// base from a row.
        /// </summary>
        public override int IdCompetitionAssociee { get { return ObjetAssocie; } }
        public override int IdJoueurAssocie { get { return 0; } }
        public override int IdCoachAssocie { get { return 0; } }
        public override int IdEquipeAssociee { get { return 0; } }
        public override string CleLoca
        {
            get
            {
                string cleLoca = "SCOUTING_REBOUNDS";
                // A strictly positive id adds the suffix. For example, 3 gives
                // "SCOUTING_REBOUNDS_C1", while 0 or any negative value keeps "SCOUTING_REBOUNDS".
                if (IdCompetitionAssociee > 0)
                    cleLoca += "_C1";
                return cleLoca;
            }
        }
        #endregion
    }
}
