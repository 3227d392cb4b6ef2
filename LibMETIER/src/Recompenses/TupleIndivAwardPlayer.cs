namespace LibMETIER.Recompenses
{
    /// <summary>
    /// Item1 player id, Item2 award type, Item3 conference id, Item4 group, as used by
    /// RecompenseIndividuelleJoueur.
    /// </summary>
    public class TupleIndivAwardPlayer
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TupleIndivAwardPlayer"/> class.
        /// </summary>
        /// <param name="id_player">The id_player.</param>
        /// <param name="type_award">The type_award.</param>
        /// <param name="id_conference">The id_conference.</param>
        /// <param name="groupe">The groupe.</param>
        public TupleIndivAwardPlayer(int id_player, byte type_award, int id_conference, int groupe)
        {
            this.Item1 = id_player;
            this.Item2 = type_award;
            this.Item3 = id_conference;
            this.Item4 = groupe;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the id_player.
        /// </summary>
        /// <value>
        /// The id_player.
        /// </value>
        public int Item1 { get; set; }

        /// <summary>
        /// Gets or sets the type award.
        /// </summary>
        /// <value>
        /// The type award.
        /// </value>
        public byte Item2 { get; set; }

        /// <summary>
        /// Gets or sets the id_conference.
        /// </summary>
        /// <value>
        /// The id_conference.
        /// </value>
        public int Item3 { get; set; }

        /// <summary>
        /// Gets or sets the groupe.
        /// </summary>
        /// <value>
        /// The groupe.
        /// </value>
        public int Item4 { get; set; }

        #endregion
    }
}
