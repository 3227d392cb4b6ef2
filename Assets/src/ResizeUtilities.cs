/*
 * Computes the new position and size of a UI element being resized by dragging one of its edges or
 * corners, and picks the cursor to show for each drag handle. ResizeElement keeps no state. The
 * caller stores the size, object position and mouse position from when the drag began, and passes
 * them with the current mouse position on every update. The result is rebuilt from those start
 * values each time, so repeated calls do not add up error. Limits come from the
 * IResizableElement's MinWidth, MaxWidth, MinHeight and MaxHeight. GetCursor maps the same
 * ResizeMode to a CursorState.
 */
using UnityEngine;

public class ResizeUtilities
{
    /// <summary>
    /// Each clamp rewrites the mouse delta so that the resulting size lands exactly on the bound.
    /// The position changes only for modes that move the left or top edge; Right, Bottom and
    /// BottomRight keep it fixed.
    /// </summary>
    public static void ResizeElement(
        IResizableElement resizableElement, 
        GameObject gameObjectToResize, 
        Vector2 initialSize, 
        Vector2 initialPositionObject, 
        Vector2 initialPositionMouse, 
        Vector2 currentPositionMouse, 
        ResizeMode mode)
    {
        // "as" gives null when the object has no RectTransform, and the anchor check below would
        // then throw NullReferenceException.
        RectTransform rt = gameObjectToResize.transform as RectTransform;
        Vector2 deltaSize = Vector2.zero;       //Variation de la taille de l'élément
        Vector2 deltaPosition = Vector2.zero;   //Variation de la position de l'élément

        //point d'ancrage en haut à gauche (position sourie = coins du containeur)
        if (rt.anchorMin == new Vector2(0, 1) && rt.anchorMin == rt.anchorMax)
        {
            // Reached only when both anchors are the same top-left point, where sizeDelta equals
            // the real size. For any other anchor setup, both deltas stay zero.
            switch (mode)
            {
                case ResizeMode.TopLeft:
                    // Example: initial width 300, MaxWidth 400, mouse x delta -150. 300 + 150 =
                    // 450 exceeds 400, so the delta becomes 300 - 400 = -100, and the width grows
                    // by 100 to 400 while x moves by -100.
                    Vector2 deltaMousePositionTopLeft = currentPositionMouse - initialPositionMouse;

                    //Clamp width
                    if (deltaMousePositionTopLeft.x < 0 && initialSize.x - deltaMousePositionTopLeft.x > resizableElement.MaxWidth)
                        deltaMousePositionTopLeft.x = initialSize.x - resizableElement.MaxWidth;
                    else if (deltaMousePositionTopLeft.x > 0 && initialSize.x - deltaMousePositionTopLeft.x < resizableElement.MinWidth)
                        deltaMousePositionTopLeft.x = initialSize.x - resizableElement.MinWidth;

                    //Clamp height
                    if (deltaMousePositionTopLeft.y > 0 && initialSize.y + deltaMousePositionTopLeft.y > resizableElement.MaxHeight)
                        deltaMousePositionTopLeft.y = resizableElement.MaxHeight - initialSize.y;
                    else if (deltaMousePositionTopLeft.y < 0 && initialSize.y + deltaMousePositionTopLeft.y < resizableElement.MinHeight)
                        deltaMousePositionTopLeft.y = resizableElement.MinHeight - initialSize.y;

                    // Width grows as the mouse moves toward smaller x, so the size change is the
                    // negated x delta while the position follows the mouse by the same x. Height
                    // grows with a positive y delta, and the position moves by that same y.
                    deltaSize = new Vector2(-1 * deltaMousePositionTopLeft.x, deltaMousePositionTopLeft.y);
                    deltaPosition = new Vector2(deltaMousePositionTopLeft.x, deltaMousePositionTopLeft.y);
                    break;
                // Example: initial height 200, MaxHeight 250, y delta 80. 280 exceeds 250, so the
                // delta becomes 50, giving height 250 and a position shifted by 50 in y.
                case ResizeMode.Top:
                    Vector2 deltaMousePositionTop = currentPositionMouse - initialPositionMouse;

                    //Clamp height
                    if (deltaMousePositionTop.y > 0 && initialSize.y + deltaMousePositionTop.y > resizableElement.MaxHeight)
                        deltaMousePositionTop.y = resizableElement.MaxHeight - initialSize.y;
                    else if (deltaMousePositionTop.y < 0 && initialSize.y + deltaMousePositionTop.y < resizableElement.MinHeight)
                        deltaMousePositionTop.y = resizableElement.MinHeight - initialSize.y;

                    deltaSize = new Vector2(0, deltaMousePositionTop.y);
                    deltaPosition = new Vector2(0, deltaMousePositionTop.y);
                    break;
                case ResizeMode.TopRight:
                    Vector2 deltaMousePositionTopRight = currentPositionMouse - initialPositionMouse;

                    //Clamp width
                    if (deltaMousePositionTopRight.x > 0 && initialSize.x + deltaMousePositionTopRight.x > resizableElement.MaxWidth)
                        deltaMousePositionTopRight.x = resizableElement.MaxWidth - initialSize.x;
                    else if (deltaMousePositionTopRight.x < 0 && initialSize.x + deltaMousePositionTopRight.x < resizableElement.MinWidth)
                        deltaMousePositionTopRight.x = resizableElement.MinWidth - initialSize.x;

                    //Clamp height
                    if (deltaMousePositionTopRight.y > 0 && initialSize.y + deltaMousePositionTopRight.y > resizableElement.MaxHeight)
                        deltaMousePositionTopRight.y = resizableElement.MaxHeight - initialSize.y;
                    else if (deltaMousePositionTopRight.y < 0 && initialSize.y + deltaMousePositionTopRight.y < resizableElement.MinHeight)
                        deltaMousePositionTopRight.y = resizableElement.MinHeight - initialSize.y;

                    deltaSize = new Vector2(deltaMousePositionTopRight.x, deltaMousePositionTopRight.y);
                    // The left edge stays where it was, so x position is unchanged and only y
                    // follows the top edge.
                    deltaPosition = new Vector2(0, deltaMousePositionTopRight.y);
                    break;
                case ResizeMode.Right:
                    Vector2 deltaMousePositionRight = currentPositionMouse - initialPositionMouse;

                    //Clamp width
                    if (deltaMousePositionRight.x > 0 && initialSize.x + deltaMousePositionRight.x > resizableElement.MaxWidth)
                        deltaMousePositionRight.x = resizableElement.MaxWidth - initialSize.x;
                    else if (deltaMousePositionRight.x < 0 && initialSize.x + deltaMousePositionRight.x < resizableElement.MinWidth)
                        deltaMousePositionRight.x = resizableElement.MinWidth - initialSize.x;

                    // Pure width change: a positive x delta widens and a negative one narrows,
                    // with no position change. For example, width 300, MinWidth 250 and delta -80
                    // clamp to -50, giving width 250.
                    deltaSize = new Vector2(deltaMousePositionRight.x, 0);
                    deltaPosition = new Vector2(0, 0);
                    break;
                // Here a negative y delta grows the height. Example: height 200, MinHeight 150, y
                // delta +80. 200 - 80 = 120 is below 150, so the delta becomes 50 and the height
                // ends at 150.
                case ResizeMode.BottomRight:
                    Vector2 deltaMousePosition = currentPositionMouse - initialPositionMouse;

                    //Clamp width
                    if (deltaMousePosition.x > 0 && initialSize.x + deltaMousePosition.x > resizableElement.MaxWidth)
                        deltaMousePosition.x = resizableElement.MaxWidth - initialSize.x;
                    else if (deltaMousePosition.x < 0 && initialSize.x + deltaMousePosition.x < resizableElement.MinWidth)
                        deltaMousePosition.x = resizableElement.MinWidth - initialSize.x;

                    //Clamp height
                    if (deltaMousePosition.y < 0 && initialSize.y - deltaMousePosition.y > resizableElement.MaxHeight)
                        deltaMousePosition.y = initialSize.y - resizableElement.MaxHeight;
                    else if (deltaMousePosition.y > 0 && initialSize.y - deltaMousePosition.y < resizableElement.MinHeight)
                        deltaMousePosition.y = initialSize.y - resizableElement.MinHeight;

                    // y is negated because moving toward smaller y adds height; the top-left
                    // corner does not move.
                    deltaSize = new Vector2(deltaMousePosition.x, -1 * deltaMousePosition.y);
                    deltaPosition = new Vector2(0, 0);
                    break;
                case ResizeMode.Bottom:
                    Vector2 deltaMousePositionBottom = currentPositionMouse - initialPositionMouse;

                    //Clamp height
                    if (deltaMousePositionBottom.y < 0 && initialSize.y - deltaMousePositionBottom.y > resizableElement.MaxHeight)
                        deltaMousePositionBottom.y = initialSize.y - resizableElement.MaxHeight;
                    else if (deltaMousePositionBottom.y > 0 && initialSize.y - deltaMousePositionBottom.y < resizableElement.MinHeight)
                        deltaMousePositionBottom.y = initialSize.y - resizableElement.MinHeight;

                    // Same height rule as BottomRight with width untouched: size changes by the
                    // negated y delta and the position stays.
                    deltaSize = new Vector2(0, -1 * deltaMousePositionBottom.y);
                    deltaPosition = new Vector2(0, 0);
                    break;
                case ResizeMode.BottomLeft:
                    Vector2 deltaMousePositionBottomLeft = currentPositionMouse - initialPositionMouse;

                    //Clamp width
                    if (deltaMousePositionBottomLeft.x < 0 && initialSize.x - deltaMousePositionBottomLeft.x > resizableElement.MaxWidth)
                        deltaMousePositionBottomLeft.x = initialSize.x - resizableElement.MaxWidth;
                    else if (deltaMousePositionBottomLeft.x > 0 && initialSize.x - deltaMousePositionBottomLeft.x < resizableElement.MinWidth)
                        deltaMousePositionBottomLeft.x = initialSize.x - resizableElement.MinWidth;

                    //Clamp height
                    if (deltaMousePositionBottomLeft.y < 0 && initialSize.y - deltaMousePositionBottomLeft.y > resizableElement.MaxHeight)
                        deltaMousePositionBottomLeft.y = initialSize.y - resizableElement.MaxHeight;
                    else if (deltaMousePositionBottomLeft.y > 0 && initialSize.y - deltaMousePositionBottomLeft.y < resizableElement.MinHeight)
                        deltaMousePositionBottomLeft.y = initialSize.y - resizableElement.MinHeight;

                    // Both deltas are negated for the size, but the position moves only in x,
                    // since the top edge stays in place.
                    deltaSize = new Vector2(-1 * deltaMousePositionBottomLeft.x, -1 * deltaMousePositionBottomLeft.y);
                    deltaPosition = new Vector2(deltaMousePositionBottomLeft.x, 0);
                    break;
                case ResizeMode.Left:
                    Vector2 deltaMousePositionLeft = currentPositionMouse - initialPositionMouse;

                    //Clamp width
                    if (deltaMousePositionLeft.x < 0 && initialSize.x - deltaMousePositionLeft.x > resizableElement.MaxWidth)
                        deltaMousePositionLeft.x = initialSize.x - resizableElement.MaxWidth;
                    else if (deltaMousePositionLeft.x > 0 && initialSize.x - deltaMousePositionLeft.x < resizableElement.MinWidth)
                        deltaMousePositionLeft.x = initialSize.x - resizableElement.MinWidth;

                    // Mirror of Right: the width changes by the negated x delta while the position
                    // follows the mouse in x.
                    deltaSize = new Vector2(-1 * deltaMousePositionLeft.x, 0);
                    deltaPosition = new Vector2(deltaMousePositionLeft.x, 0);
                    break;
            }
        }

        // Runs even when no case applied, which puts the element back at its start position and
        // size; z is always set to 0.
        rt.position = new Vector3(initialPositionObject.x + deltaPosition.x, initialPositionObject.y + deltaPosition.y, 0);
        // With the coincident anchors required above, sizeDelta is the element's full width and
        // height.
        rt.sizeDelta = new Vector2(initialSize.x + deltaSize.x, initialSize.y + deltaSize.y);
    }

    /// <summary>
    /// Any mode other than the eight handled here returns CursorState.Default.
    /// </summary>
    public static CursorState GetCursor(ResizeMode Resize)
    {
        //renvoi le curseur en fonction de l'endroit sur la fenêtre
        CursorState CState = CursorState.Default;
        switch (Resize)
        {
            case ResizeMode.TopLeft:
                CState = CursorState.ResizeTopLeft;
                break;
            case ResizeMode.Top:
                CState = CursorState.ResizeTop;
                break;
            case ResizeMode.TopRight:
                CState = CursorState.ResizeTopRight;
                break;
            case ResizeMode.Right:
                CState = CursorState.ResizeRight;
                break;
            case ResizeMode.BottomRight:
                CState = CursorState.ResizeBottomRight;
                break;
            case ResizeMode.Bottom:
                CState = CursorState.ResizeBottom;
                break;
            case ResizeMode.BottomLeft:
                CState = CursorState.ResizeBottomLeft;
                break;
            case ResizeMode.Left:
                CState = CursorState.ResizeLeft;
                break;
        }
        return CState;
    }
}
