/*
 * Defines a scouting item with code 27 that can be tied to a competition. The id_competition
 * argument is stored as ObjetAssocie, and its sign decides which of two keys is returned.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    public class ItemScoutingFortAuxLfs : ItemScouting
    {
        public ItemScoutingFortAuxLfs(Int32 idRapport, Byte valeur, int id_competition)
            : base(idRapport, 27, valeur, id_competition)
        { }
        public ItemScoutingFortAuxLfs(SQLiteDataReader r)
            : base(r)
        { }

        #region Accesseurs virtuels
        /// <summary>
        /// Exposes the stored fourth constructor argument, or the value the base loaded from the
        /// row.
        /// </summary>
        public override int IdCompetitionAssociee { get { return ObjetAssocie; } }
        public override int IdJoueurAssocie { get { return 0; } }
        public override int IdCoachAssocie { get { return 0; } }
        public override int IdEquipeAssociee { get { return 0; } }
        public override string CleLoca
        {
            get
            {
                string cleLoca = "SCOUTING_FREETHROW_GOOD";
                // Only a value above zero adds the suffix. An id of 4 gives
                // "SCOUTING_FREETHROW_GOOD_C1", and 0 gives "SCOUTING_FREETHROW_GOOD".
                if (IdCompetitionAssociee > 0)
                    cleLoca += "_C1";
                return cleLoca;
            }
        }
        #endregion
    }
}
