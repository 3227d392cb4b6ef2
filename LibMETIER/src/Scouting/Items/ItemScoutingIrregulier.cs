/*
 * Defines a scouting item with the fixed code 87 that links nothing. All Id…Associee accessors
 * return 0, and the key is constant.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    public class ItemScoutingIrregulier : ItemScouting
    {
        public ItemScoutingIrregulier(Int32 idRapport, Byte valeur)
            : base(idRapport, 87, valeur, 0)
        { }
        /// <summary>
        /// Loading from a row is delegated to the base constructor.
        /// </summary>
        public ItemScoutingIrregulier(SQLiteDataReader r)
            : base(r)
        { }

        #region Accesseurs virtuels
        public override int IdCompetitionAssociee { get { return 0; } }
        public override int IdJoueurAssocie { get { return 0; } }
        public override int IdCoachAssocie { get { return 0; } }
        public override int IdEquipeAssociee { get { return 0; } }
        /// <summary>
        /// The same key applies to every value.
        /// </summary>
        public override string CleLoca { get { return "SCOUTING_IRREGULAR"; } }
        #endregion
    }
}
