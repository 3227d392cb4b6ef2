/*
 * Defines one kind of scouting item that links no object. The constructor passes the fixed code 11
 * and a linked value of 0 to ItemScouting, and each Id…Associee accessor returns 0.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    public class ItemScoutingAProgresseRecemment : ItemScouting
    {
        public ItemScoutingAProgresseRecemment(Int32 idRapport, Byte valeur)
            : base(idRapport, 11, valeur, 0)
        { }
        /// <summary>
        /// Builds the item from a database row; reading the columns is left to the base
        /// constructor.
        /// </summary>
        public ItemScoutingAProgresseRecemment(SQLiteDataReader r)
            : base(r)
        { }

        #region Accesseurs virtuels
        public override int IdCompetitionAssociee { get { return 0; } }
        public override int IdJoueurAssocie { get { return 0; } }
        public override int IdCoachAssocie { get { return 0; } }
        public override int IdEquipeAssociee { get { return 0; } }
        /// <summary>
        /// The key is constant, whatever the item's value.
        /// </summary>
        public override string CleLoca { get { return "SCOUTING_PROGRESSION_LAST_MONTHS"; } }
        #endregion
    }
}
