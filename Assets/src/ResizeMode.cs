using UnityEngine;
// This is in what direction you are currently changing the shape of item
public enum ResizeMode
{
    /// <summary>
    /// Clockwise from TopLeft; the CursorState value is this plus five, e.g. Right 3 to ResizeRight
    /// 8.
    /// </summary>
    TopLeft,
    Top,
    TopRight,
    Right,
    BottomRight,
    Bottom,
    BottomLeft,
    Left,
}
