/*
 * Defines a scouting item with code 18 tied to an optional competition. The id_competition
 * argument is stored as ObjetAssocie, surfaces as IdCompetitionAssociee, and controls the key
 * suffix.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    public class ItemScoutingDefenseurInterieurEtExterieur : ItemScouting
    {
        public ItemScoutingDefenseurInterieurEtExterieur(Int32 idRapport, Byte valeur, int id_competition)
            : base(idRapport, 18, valeur, id_competition)
        { }
        public ItemScoutingDefenseurInterieurEtExterieur(SQLiteDataReader r)
            : base(r)
        { }

        #region Accesseurs virtuels
        /// <summary>
        /// Gives back the fourth constructor argument or the value the base read from the row.
        /// </summary>
        public override int IdCompetitionAssociee { get { return ObjetAssocie; } }
        public override int IdJoueurAssocie { get { return 0; } }
        public override int IdCoachAssocie { get { return 0; } }
        public override int IdEquipeAssociee { get { return 0; } }
        public override string CleLoca
        {
            get {
                string cleLoca = "SCOUTING_DEFENDER_EXT_INT";
                // Only a strictly positive id adds the suffix. An id of 7 yields
                // "SCOUTING_DEFENDER_EXT_INT_C1", and 0 yields "SCOUTING_DEFENDER_EXT_INT".
                if (IdCompetitionAssociee > 0)
                    cleLoca += "_C1";
                return cleLoca;
            }
        }
        #endregion
    }
}
