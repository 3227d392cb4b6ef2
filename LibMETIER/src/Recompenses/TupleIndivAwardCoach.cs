namespace LibMETIER.Recompenses
{
    /// <summary>
    /// Triplet des awards coach
    /// </summary>
    public class TupleIndivAwardCoach
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TupleIndivAwardCoach"/> class.
        /// </summary>
        /// <param name="id_coach">The id_coach.</param>
        /// <param name="type_award">The type_award.</param>
        /// <param name="id_conference">The id_conference.</param>
        /// <param name="groupe">The groupe.</param>
        public TupleIndivAwardCoach(int id_coach, byte type_award, int id_conference, int groupe)
        {
            this.Item1 = id_coach;
            this.Item2 = type_award;
            this.Item3 = id_conference;
            this.Item4 = groupe;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the id_coach.
        /// </summary>
        /// <value>
        /// The id_coach.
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
