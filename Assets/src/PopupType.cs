/// <summary>
/// The configuration type : Yes/No and OK and Cancel validate and Ok
/// </summary>
public enum PopupType
{
    /// <summary>
    /// Ok buton only
    /// </summary>
    Ok,

    /// <summary>
    /// Yes and no button
    /// </summary>
    YesNo,

    /// <summary>
    /// Cancel and validate
    /// </summary>
    CancelValidate
}
