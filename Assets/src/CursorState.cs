using UnityEngine;

/// <summary>
/// Define the cursor depending on the hovered element
/// </summary>
public enum CursorState
{
    /// <summary>
    /// Default
    /// </summary>
    Default,
    Hand,
    Wait,
    TextCursor,
    CanBeDragged,
    /// <summary>
    /// Resize members run clockwise from TopLeft, in the same order as ResizeMode.
    /// </summary>
    ResizeTopLeft,
    ResizeTop,
    ResizeTopRight,
    ResizeRight,
    ResizeBottomRight,
    ResizeBottom,
    ResizeBottomLeft,
    ResizeLeft,
    Pipette,
}
