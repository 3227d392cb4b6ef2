/// <summary>
/// The display style of a hyperlink
/// </summary>
public enum HyperlinkStyle
{
    /// <summary>
    /// Default is the zero value, so an unset style is Default.
    /// </summary>
    Default,
    Button,
    Green,
    Red,
    Team,
    Bold
}
