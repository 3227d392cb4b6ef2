/*
 * Scouting item tagged IdType.NonPatient with a fixed CleLoca string, whose four associated-id
 * overrides all return 0.
 */
namespace LibMETIER.Scouting.Items
{
    using System.Data.SQLite;

    public class ItemScoutingNonPatient : ItemScouting
    {
        #region Constructeurs

        /// <summary>
        /// id_competition is passed to the base constructor's last argument, but
        /// IdCompetitionAssociee below returns 0 rather than ObjetAssocie.
        /// </summary>
        public ItemScoutingNonPatient(int idRapport, byte valeur, int id_competition)
            : base(idRapport, ItemScouting.IdType.NonPatient, valeur, id_competition)
        {
        }

        public ItemScoutingNonPatient(SQLiteDataReader r)
            : base(r)
        {
        }

        #endregion Constructeurs

        #region Implémentation de ItemScouting

        public override int IdCompetitionAssociee => 0;

        public override int IdJoueurAssocie => 0;

        public override int IdCoachAssocie => 0;

        public override int IdEquipeAssociee => 0;

        public override string CleLoca => "SCOUTING_NOT_PATIENT";

        #endregion Implémentation de ItemScouting
    }
}
