/*
 * Serializable Unity event whose listeners receive a RectTransform, a HyperlinkType and an int.
 */
using LibLOCA;
using System;
using UnityEngine.Events;

namespace Assets.Models
{
    [Serializable]
    public class MouseLeftClickEvent : UnityEvent<UnityEngine.RectTransform, HyperlinkType, int>
    { }
}
