using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Overrides OnScroll without calling the base, so mouse-wheel input never scrolls this rect
/// itself. Instead it is passed to the scroll handlers of the enclosing views.
/// </summary>
public class ScrollRectNested : ScrollRect
{

    /// <summary>
    /// Walks every ancestor up to the root and calls the action on each component of type T.
    /// Components on this object itself are skipped.
    /// </summary>
    private void DoForParents<T>(System.Action<T> action) where T : IEventSystemHandler
    {
        Transform parent = transform.parent;
        while (parent != null)
        {
            foreach (var component in parent.GetComponents<Component>())
            {
                if (component is T)
                {
                    action((T)(IEventSystemHandler)component);
                }
            }
            parent = parent.parent;
        }
    }

    public override void OnScroll(PointerEventData eventData)
    {
        DoForParents<IScrollHandler>((parent) =>
        {
            parent.OnScroll(eventData);
        });
    }
}
