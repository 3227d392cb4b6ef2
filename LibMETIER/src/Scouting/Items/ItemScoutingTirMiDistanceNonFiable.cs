/*
 * Scouting item tagged IdType.TirMiDistanceNonFiable that may be tied to a competition and picks
 * its CleLoca string from that tie.
 */
namespace LibMETIER.Scouting.Items
{
    using System.Data.SQLite;

    public class ItemScoutingTirMiDistanceNonFiable : ItemScouting
    {
        #region Constructeurs

        public ItemScoutingTirMiDistanceNonFiable(int idRapport, byte valeur, int id_competition)
            : base(idRapport, ItemScouting.IdType.TirMiDistanceNonFiable, valeur, id_competition)
        {
        }

        public ItemScoutingTirMiDistanceNonFiable(SQLiteDataReader r)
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
        /// A competition id above 0, such as 3, selects SCOUTING_SHOOTING_2PTS_WEAK_C1; an id of 0
        /// or below selects SCOUTING_SHOOTING_2PTS_WEAK.
        /// </summary>
        public override string CleLoca
        {
            get
            {
                if (this.IdCompetitionAssociee > 0)
                {
                    return "SCOUTING_SHOOTING_2PTS_WEAK_C1";
                }

                return "SCOUTING_SHOOTING_2PTS_WEAK";
            }
        }

        #endregion Implémentation de ItemScouting
    }
}
