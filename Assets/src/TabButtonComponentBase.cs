using UnityEngine;

// base type for TabButton
public abstract class TabButtonComponentBase : MonoBehaviour
{
    /// <summary>
    /// Two overloads let one button component bind either a Tab or a TabAriane.
    /// </summary>
    public abstract void SetButtonData(Tab tab);
    public abstract void SetButtonData(TabAriane tab);
}
