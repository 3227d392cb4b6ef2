/// <summary>
/// An element that can be dragged and resized
/// </summary>
public interface IResizableElement
{
    bool CanBeDragged { get; set; }

    bool IsDraggingNow { get; set; }

    bool IsResizingNow { get; set; }

    bool HasCursorLeftResizableObject { get; set; }

    bool HasCursorLeftDraggableObject { get; set; }

    /// <summary>
    /// Nullable, so null means no resize direction is set.
    /// </summary>
    ResizeMode? CurrentResize { get; set; }

    /// <summary>
    /// Size bounds are read-only through this interface.
    /// </summary>
    float MinWidth { get; }

    float MinHeight { get; }

    float MaxWidth { get; }

    float MaxHeight { get; }
}
