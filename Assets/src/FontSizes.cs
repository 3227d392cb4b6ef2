/// <summary>
/// The available font sizes
/// </summary>
public enum FontSizes
{
    /// <summary>
    /// Sizes grow from VerySmall to VeryBig; ScoreGame comes after them.
    /// </summary>
    VerySmall,
    Small,
    Normal,
    Big,
    VeryBig,
    ScoreGame
}
