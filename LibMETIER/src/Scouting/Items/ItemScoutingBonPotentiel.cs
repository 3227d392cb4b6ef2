/*
 * Defines a scouting item with the fixed code 2 and no linked object. All Id…Associee accessors
 * return 0, and the key is constant.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    public class ItemScoutingBonPotentiel : ItemScouting
    {
        public ItemScoutingBonPotentiel(Int32 idRapport, Byte valeur)
            : base(idRapport, 2, valeur, 0)
        { }
        /// <summary>
        /// Column reading is done entirely by the base constructor.
        /// </summary>
        public ItemScoutingBonPotentiel(SQLiteDataReader r)
            : base(r)
        { }

        #region Accesseurs virtuels
        public override int IdCompetitionAssociee { get { return 0; } }
        public override int IdJoueurAssocie { get { return 0; } }
        public override int IdCoachAssocie { get { return 0; } }
        public override int IdEquipeAssociee { get { return 0; } }
        /// <summary>
        /// The key is the same for every value this item carries.
        /// </summary>
        public override string CleLoca { get { return "SCOUTING_NICE_POTENTIAL"; } }
        #endregion
    }
}
