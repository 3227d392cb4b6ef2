/*
 * Scouting item tagged IdType.Regulier that is tied to no competition, joueur, coach or équipe,
 * with a fixed CleLoca string.
 */
namespace LibMETIER.Scouting.Items
{
    using System.Data.SQLite;

    public class ItemScoutingRegulier : ItemScouting
    {
        #region Constructeurs

        /// <summary>
        /// Takes no competition argument and always passes 0 as the base constructor's last
        /// argument.
        /// </summary>
        public ItemScoutingRegulier(int idRapport, byte valeur)
            : base(idRapport, ItemScouting.IdType.Regulier, valeur, 0)
        {
        }

        public ItemScoutingRegulier(SQLiteDataReader r)
            : base(r)
        {
        }

        #endregion Constructeurs

        #region Implémentation de ItemScouting

        public override int IdCompetitionAssociee => 0;

        public override int IdJoueurAssocie => 0;

        public override int IdCoachAssocie => 0;

        public override int IdEquipeAssociee => 0;

        public override string CleLoca => "SCOUTING_REGULAR";

        #endregion Implémentation de ItemScouting
    }
}
