/// <summary>
/// The font type of the component TextComponent
/// </summary>
public enum TextType
{
    /// <summary>
    /// The default text used. For a normal sentence.
    /// ex : "this is a normal text".
    /// </summary>
    Default,

    /// <summary>
    /// The title font. Used for titles in generall
    /// ex : "Players statistics"
    /// </summary>
    Title
}
