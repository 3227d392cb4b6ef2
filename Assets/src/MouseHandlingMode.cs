/// <summary>
/// Current mouse gesture: none, dragging rectangles, panning, or zooming.
/// </summary>
public enum MouseHandlingMode
{
    None,
    DraggingRectangles,
    Panning,
    Zooming,
    DragZooming
}
