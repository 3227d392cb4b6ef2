/// <summary>
/// The configuration for the color of the separator text : TextColor, White etc...
/// </summary>
public enum ColorSeparator
{
    /// <summary>
    /// Default
    /// </summary>
    Default,
    /// <summary>
    /// Default is zero, so an unset separator color is Default, not TextColor.
    /// </summary>
    TextColor,
    White
}
