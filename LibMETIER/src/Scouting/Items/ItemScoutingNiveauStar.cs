/*
 * Scouting item tagged IdType.NiveauStar that is tied to a competition and whose CleLoca string
 * depends on Valeur.
 */
namespace LibMETIER.Scouting.Items
{
    using System.Data.SQLite;

    public class ItemScoutingNiveauStar : ItemScouting
    {
        #region Constructeurs

        public ItemScoutingNiveauStar(int idRapport, byte valeur, int id_competition)
            : base(idRapport, ItemScouting.IdType.NiveauStar, valeur, id_competition)
        {
        }

        public ItemScoutingNiveauStar(SQLiteDataReader r)
            : base(r)
        {
        }

        #endregion Constructeurs

        #region Implémentation de ItemScouting

        /// <summary>
        /// Reads the competition from the inherited ObjetAssocie; the joueur, coach and équipe ids
        /// are always 0.
        /// </summary>
        public override int IdCompetitionAssociee => this.ObjetAssocie;

        public override int IdJoueurAssocie => 0;

        public override int IdCoachAssocie => 0;

        public override int IdEquipeAssociee => 0;

        /// <summary>
        /// A Valeur of 90 or more gives SCOUTING_BIG_STAR_PLAYER, so 90 picks that key and 89 falls
        /// through to SCOUTING_STAR_PLAYER.
        /// </summary>
        public override string CleLoca
        {
            get
            {
                if (this.Valeur >= 90)
                {
                    return "SCOUTING_BIG_STAR_PLAYER";
                }

                return "SCOUTING_STAR_PLAYER";
            }
        }

        #endregion Implémentation de ItemScouting
    }
}
