/*
 * Scouting item tagged IdType.VilleProche whose inherited ObjetAssocie is reported as a ville id
 * rather than a competition id, with a fixed CleLoca string.
 */
namespace LibMETIER.Scouting.Items
{
    using System.Data.SQLite;

    public class ItemScoutingVilleProche : ItemScouting
    {
        #region Constructeurs

        /// <summary>
        /// id_ville goes in the base constructor's last argument, the slot the competition items
        /// fill with id_competition.
        /// </summary>
        public ItemScoutingVilleProche(int idRapport, byte valeur, int id_ville)
            : base(idRapport, ItemScouting.IdType.VilleProche, valeur, id_ville)
        {
        }

        public ItemScoutingVilleProche(SQLiteDataReader r)
            : base(r)
        {
        }

        #endregion Constructeurs

        #region Implémentation de ItemScouting

        public override int IdCompetitionAssociee => 0;

        public override int IdJoueurAssocie => 0;

        public override int IdCoachAssocie => 0;

        public override int IdEquipeAssociee => 0;

        /// <summary>
        /// Overrides IdVilleAssociee to read ObjetAssocie, so IdCompetitionAssociee above stays 0.
        /// </summary>
        public override int IdVilleAssociee => this.ObjetAssocie;

        public override string CleLoca => "SCOUTING_INTERESTED_IN_OUR_TOWN";

        #endregion Implémentation de ItemScouting
    }
}
