namespace LibMETIER.Recompenses
{
    /// <summary>
    /// Pairs a player id (Item1) with a trophy count (Item2).
    /// </summary>
    public class TuplePlayerAwardsCount
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TuplePlayerAwardsCount"/> class.
        /// </summary>
        /// <param name="idPlayer">The id player.</param>
        /// <param name="nbTrophies">The nb trophies.</param>
        public TuplePlayerAwardsCount(int idPlayer, int nbTrophies)
        {
            this.Item1 = idPlayer;
            this.Item2 = nbTrophies;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the item1.
        /// </summary>
        /// <value>
        /// The item1.
        /// </value>
        public int Item1 { get; set; }

        /// <summary>
        /// Gets or sets the item2.
        /// </summary>
        /// <value>
        /// The item2.
        /// </value>
        public int Item2 { get; set; }

        #endregion
    }
}
