/// <summary>
/// A component notified when the screen resolution changes
/// </summary>
public interface IUIComponent
{
    void OnResolutionChanged(double newWidth, double newHeight);

    /// <summary>
    /// Highest is zero, so an implementer returning default gets Highest.
    /// </summary>
    ComponentPriority Priority { get; }
}
