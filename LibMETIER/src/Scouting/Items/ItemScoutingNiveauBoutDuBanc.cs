/*
 * Scouting item tagged IdType.NiveauBoutDuBanc that is tied to a competition and returns a fixed
 * CleLoca string.
 */
namespace LibMETIER.Scouting.Items
{
    using System.Data.SQLite;

    public class ItemScoutingNiveauBoutDuBanc : ItemScouting
    {
        #region Constructeurs

        public ItemScoutingNiveauBoutDuBanc(int idRapport, byte valeur, int id_competition)
            : base(idRapport, ItemScouting.IdType.NiveauBoutDuBanc, valeur, id_competition)
        {
        }

        public ItemScoutingNiveauBoutDuBanc(SQLiteDataReader r)
            : base(r)
        {
        }

        #endregion Constructeurs

        #region Implémentation de ItemScouting

        /// <summary>
        /// Reads the competition from the inherited ObjetAssocie, set through the base
        /// constructor's last argument; the joueur, coach and équipe ids are always 0.
        /// </summary>
        public override int IdCompetitionAssociee => this.ObjetAssocie;

        public override int IdJoueurAssocie => 0;

        public override int IdCoachAssocie => 0;

        public override int IdEquipeAssociee => 0;

        public override string CleLoca => "SCOUTING_BENCH_PLAYER";

        #endregion Implémentation de ItemScouting
    }
}
