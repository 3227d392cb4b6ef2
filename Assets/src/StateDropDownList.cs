using UnityEngine;

/// <summary>
/// The state of the DropDownList
/// </summary>
public enum StateDropDownList
{
    /// <summary>
    /// Currently closed
    /// </summary>
    Hidden,

    /// <summary>
    /// Currently opened
    /// </summary>
    Opened,

    /// <summary>
    /// Currently closing
    /// </summary>
    Closing
}
