/// <summary>
/// The state of a country : hidden, normal, or colored
/// </summary>
public enum StateCountry
{
    /// <summary>
    /// Hidden country
    /// </summary>
    Disabled,

    /// <summary>
    /// Normal country
    /// </summary>
    Normal,

    /// <summary>
    /// Yellow country
    /// </summary>
    Yellow,

    /// <summary>
    /// Orange country
    /// </summary>
    Orange,

    /// <summary>
    /// Green country
    /// </summary>
    Green
}
