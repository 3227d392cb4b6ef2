/*
 * Builds the scouting item with type code 76, which GetItemScoutingFromType maps back to this
 * class. ObjetAssocie holds a competition id; a positive id adds a _C1 suffix to the localization
 * key.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    /// <summary>
    /// Type 76: ObjetAssocie holds a competition id used only to choose the localization key.
    /// </summary>
    public class ItemScoutingFaibleAuxLFs : ItemScouting
    {
        public ItemScoutingFaibleAuxLFs(Int32 idRapport, Byte valeur, int id_competition)
            : base(idRapport, 76, valeur, id_competition)
        { }
        public ItemScoutingFaibleAuxLFs(SQLiteDataReader r)
            : base(r)
        { }

        #region Accesseurs virtuels
        public override int IdCompetitionAssociee { get { return ObjetAssocie; } }
        /// <summary>
        /// Every associated id other than the competition returns 0, here or through the base
        /// default for IdVilleAssociee.
        /// </summary>
        public override int IdJoueurAssocie { get { return 0; } }
        public override int IdCoachAssocie { get { return 0; } }
        public override int IdEquipeAssociee { get { return 0; } }
        public override string CleLoca {
            get {
                string cleLoca = "SCOUTING_FREETHROW_BAD";
                // Example: id 0 gives SCOUTING_FREETHROW_BAD, id 4 gives
                // SCOUTING_FREETHROW_BAD_C1.
                if (IdCompetitionAssociee > 0)
                    cleLoca += "_C1";
                return cleLoca;
            }
        }
        #endregion
    }
}
