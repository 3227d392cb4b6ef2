/*
 * Defines a scouting item with code 6 that stores a competition id as ObjetAssocie and exposes it
 * as IdCompetitionAssociee. Unlike the other competition-linked items, its key ignores that id.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    public class ItemScoutingGrand : ItemScouting
    {
        public ItemScoutingGrand(Int32 idRapport, Byte valeur, int id_competition)
            : base(idRapport, 6, valeur, id_competition)
        { }
        /// <summary>
        /// The base constructor restores ObjetAssocie from the row.
        /// </summary>
        public ItemScoutingGrand(SQLiteDataReader r)
            : base(r)
        { }

        #region Accesseurs virtuels
        public override int IdCompetitionAssociee { get { return ObjetAssocie; } }
        public override int IdJoueurAssocie { get { return 0; } }
        public override int IdCoachAssocie { get { return 0; } }
        public override int IdEquipeAssociee { get { return 0; } }
        /// <summary>
        /// The key stays the same whether the competition id is 0 or positive.
        /// </summary>
        public override string CleLoca { get { return "SCOUTING_TALL"; } }
        #endregion
    }
}
