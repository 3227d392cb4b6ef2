namespace LibMETIER.Matchs.Joue
{
    /// <summary>
    /// Uiliser pour ne pas perturber Game Maker
    /// </summary>
    public struct PositionCase
    {
        /// <summary>
        /// Stores whole-number grid coordinates; the fields cannot be read from outside.
        /// </summary>
        public PositionCase(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
        private int x;
        private int y;
    }
}
