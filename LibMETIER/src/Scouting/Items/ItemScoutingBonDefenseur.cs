/*
 * Defines a scouting item with code 17 that can be tied to a competition. The id_competition
 * passed in is stored as ObjetAssocie, and it decides whether the key gets a suffix.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    public class ItemScoutingBonDefenseur : ItemScouting
    {
        public ItemScoutingBonDefenseur(Int32 idRapport, Byte valeur, int id_competition)
            : base(idRapport, 17, valeur, id_competition)
        { }
        public ItemScoutingBonDefenseur(SQLiteDataReader r)
            : base(r)
        { }

        #region Accesseurs virtuels
        /// <summary>
        /// Returns the fourth constructor argument, or the value the base loaded from a row.
        /// </summary>
        public override int IdCompetitionAssociee { get { return ObjetAssocie; } }
        public override int IdJoueurAssocie { get { return 0; } }
        public override int IdCoachAssocie { get { return 0; } }
        public override int IdEquipeAssociee { get { return 0; } }
        public override string CleLoca { get {
            string cleLoca = "SCOUTING_DEFENDER";
            // The suffix is added only for a strictly positive id. A competition of 0 or -1 gives
            // "SCOUTING_DEFENDER", and 5 gives "SCOUTING_DEFENDER_C1".
            if (IdCompetitionAssociee > 0)
                cleLoca += "_C1";
            return cleLoca;
        } }
        #endregion
    }
}
