/*
 * Defines a scouting item with the fixed code 5 and no linked object. It takes no team id, so
 * IdEquipeAssociee returns 0 like the other accessors.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    public class ItemScoutingInteresseParNotreEquipe : ItemScouting
    {
        public ItemScoutingInteresseParNotreEquipe(Int32 idRapport, Byte valeur)
            : base(idRapport, 5, valeur, 0)
        { }
        /// <summary>
        /// The base constructor handles all reading from the row.
        /// </summary>
        public ItemScoutingInteresseParNotreEquipe(SQLiteDataReader r)
            : base(r)
        { }

        #region Accesseurs virtuels
        public override int IdCompetitionAssociee { get { return 0; } }
        public override int IdJoueurAssocie { get { return 0; } }
        public override int IdCoachAssocie { get { return 0; } }
        public override int IdEquipeAssociee { get { return 0; } }
        /// <summary>
        /// The key is the same whatever value is stored.
        /// </summary>
        public override string CleLoca { get { return "SCOUTING_INTERESTED_IN_OUR_TEAM"; } }
        #endregion
    }
}
