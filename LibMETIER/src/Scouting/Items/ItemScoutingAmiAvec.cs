/*
 * Defines a scouting item that links another player. The caller's id_joueur_ami becomes the base's
 * fourth argument, next to the fixed code 3, and is read back through ObjetAssocie.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    public class ItemScoutingAmiAvec : ItemScouting
    {
        public ItemScoutingAmiAvec(Int32 idRapport, Byte valeur, Int32 id_joueur_ami)
            : base(idRapport, 3, valeur, id_joueur_ami)
        { }
        /// <summary>
        /// When the item is loaded from a row, the linked player id comes from whatever the base
        /// reads into ObjetAssocie.
        /// </summary>
        public ItemScoutingAmiAvec(SQLiteDataReader r)
            : base(r)
        { }

        #region Accesseurs virtuels
        public override int IdCompetitionAssociee { get { return 0; } }
        /// <summary>
        /// This is the only accessor that reads ObjetAssocie; the competition, coach and team ids
        /// stay 0.
        /// </summary>
        public override int IdJoueurAssocie { get { return ObjetAssocie; } }
        public override int IdCoachAssocie { get { return 0; } }
        public override int IdEquipeAssociee { get { return 0; } }
        public override string CleLoca { get { return "SCOUTING_FRIEND_WITH"; } }
        #endregion
    }
}
