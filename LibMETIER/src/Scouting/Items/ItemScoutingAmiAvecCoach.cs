/*
 * Defines a scouting item with the fixed code 19. The constructor takes no coach id, so the base
 * receives 0 as its fourth argument, and IdCoachAssocie returns 0 like the other id accessors.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    public class ItemScoutingAmiAvecCoach : ItemScouting
    {
        public ItemScoutingAmiAvecCoach(Int32 idRapport, Byte valeur)
            : base(idRapport, 19, valeur, 0)
        { }
        /// <summary>
        /// Leaves column reading to the base constructor.
        /// </summary>
        public ItemScoutingAmiAvecCoach(SQLiteDataReader r)
            : base(r)
        { }

        #region Accesseurs virtuels
        public override int IdCompetitionAssociee { get { return 0; } }
        public override int IdJoueurAssocie { get { return 0; } }
        public override int IdCoachAssocie { get { return 0; } }
        public override int IdEquipeAssociee { get { return 0; } }
        /// <summary>
        /// The key is constant, whatever the item's value.
        /// </summary>
        public override string CleLoca { get { return "SCOUTING_FRIEND_WITH_COACH"; } }
        #endregion
    }
}
