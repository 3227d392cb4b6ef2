namespace Assets.Scripts.UIElements
{
    /// <summary>
    /// All available size for column / rows in the grid control
    /// </summary>
    public enum SizeTypes
    {
        /// <summary>
        /// Size is proportional : the star is the reference
        /// </summary>
        Star,

        /// <summary>
        /// Size depends of the content of the grid
        /// </summary>
        Auto,

        /// <summary>
        /// Auto size, but when we resize the grid, if the grid size is too big/small,
        /// we can resize if
        /// </summary>
        Preferred,
        /// <summary>
        /// Custom size
        /// </summary>
        Custom,

        /// <summary>
        /// From text margin
        /// </summary>
        Margin,

        /// <summary>
        /// From text margin, but the size can be upper than the specified
        /// margin
        /// </summary>
        MinMargin
    }
}
