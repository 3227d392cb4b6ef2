/*
 * Defines a scouting item with code 86 that may reference a competition. The id_competition
 * argument becomes ObjetAssocie and selects between two keys.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    public class ItemScoutingMauvaisDefenseur : ItemScouting
    {
        public ItemScoutingMauvaisDefenseur(Int32 idRapport, Byte valeur, int id_competition)
            : base(idRapport, 86, valeur, id_competition)
        { }
        public ItemScoutingMauvaisDefenseur(SQLiteDataReader r)
            : base(r)
        { }

        #region Accesseurs virtuels
        /// <summary>
        /// Returns the stored fourth constructor argument, or the value the base read from the row.
        /// </summary>
        public override int IdCompetitionAssociee { get { return ObjetAssocie; } }
        public override int IdJoueurAssocie { get { return 0; } }
        public override int IdCoachAssocie { get { return 0; } }
        public override int IdEquipeAssociee { get { return 0; } }
        public override string CleLoca {
            get {
                string cleLoca = "SCOUTING_BAD_DEFENDER";
                // The suffix is added for positive ids only. For example, 9 gives
                // "SCOUTING_BAD_DEFENDER_C1", while 0 or -1 gives "SCOUTING_BAD_DEFENDER".
                if (IdCompetitionAssociee > 0)
                    cleLoca += "_C1";
                return cleLoca;
            }
        }
        #endregion
    }
}
