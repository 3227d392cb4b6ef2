/// <summary>
/// The result from a popup
/// </summary>
public enum PopupResult
{
    /// <summary>
    /// Ok
    /// </summary>
    Ok,
    /// <summary>
    /// Canceled
    /// </summary>
    Canceled,
    /// <summary>
    /// Yes
    /// </summary>
    Yes,
    /// <summary>
    /// No
    /// </summary>
    No,
    /// <summary>
    /// validate
    /// </summary>
    Validate
}
