/*
 * Handler for hyperlink clicks, given its RectTransform, controller and tag.
 */
using UnityEngine;

public delegate void ClickEventHyperlink(RectTransform rectTransform, object controller, object tag);
