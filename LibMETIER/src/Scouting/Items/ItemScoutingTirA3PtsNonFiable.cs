/*
 * Scouting item tagged IdType.TirA3PtsNonFiable that may be tied to a competition and picks its
 * CleLoca string from that tie.
 */
namespace LibMETIER.Scouting.Items
{
    using System.Data.SQLite;

    public class ItemScoutingTirA3PtsNonFiable : ItemScouting
    {
        #region Constructeurs

        public ItemScoutingTirA3PtsNonFiable(int idRapport, byte valeur, int id_competition)
            : base(idRapport, ItemScouting.IdType.TirA3PtsNonFiable, valeur, id_competition)
        {
        }

        public ItemScoutingTirA3PtsNonFiable(SQLiteDataReader r)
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
        /// A competition id above 0, such as 3, selects SCOUTING_SHOOTING_3PTS_WEAK_C1; an id of 0
        /// or below selects SCOUTING_SHOOTING_3PTS_WEAK.
        /// </summary>
        public override string CleLoca
        {
            get
            {
                if (this.IdCompetitionAssociee > 0)
                {
                    return "SCOUTING_SHOOTING_3PTS_WEAK_C1";
                }

                return "SCOUTING_SHOOTING_3PTS_WEAK";
            }
        }

        #endregion Implémentation de ItemScouting
    }
}
