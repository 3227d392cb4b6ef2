/*
 * Serializable Unity event that passes a RectTransform, a HyperlinkType and an int to its
 * listeners.
 */
using LibLOCA;
using System;
using UnityEngine.Events;

namespace Assets.Models
{
    [Serializable]
    public class MouseRightClickEvent : UnityEvent<UnityEngine.RectTransform, HyperlinkType, int>
    { }
}
