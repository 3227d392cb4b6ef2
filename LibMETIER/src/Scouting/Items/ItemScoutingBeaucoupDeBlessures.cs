/*
 * Defines a scouting item with the fixed code 85 and no linked object. The base gets 0 as its
 * fourth argument, and every Id…Associee accessor returns 0.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    public class ItemScoutingBeaucoupDeBlessures : ItemScouting
    {
        public ItemScoutingBeaucoupDeBlessures(Int32 idRapport, Byte valeur)
            : base(idRapport, 85, valeur, 0)
        { }
        /// <summary>
        /// The row is read by the base constructor; nothing here is stored separately.
        /// </summary>
        public ItemScoutingBeaucoupDeBlessures(SQLiteDataReader r)
            : base(r)
        { }

        #region Accesseurs virtuels
        public override int IdCompetitionAssociee { get { return 0; } }
        public override int IdJoueurAssocie { get { return 0; } }
        public override int IdCoachAssocie { get { return 0; } }
        public override int IdEquipeAssociee { get { return 0; } }
        /// <summary>
        /// The key does not vary with the item's value.
        /// </summary>
        public override string CleLoca { get { return "SCOUTING_INJURIES_BAD"; } }
        #endregion
    }
}
