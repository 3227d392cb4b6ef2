/*
 * Opens a colour-picker window when the swatch is clicked, and copies the chosen colour back to
 * the swatch image when Validate is called. The window is hidden on Awake. A click registers it
 * with GameController and shows it, and Validate hides it again. Hovering the icon switches the
 * cursor to the pipette state.
 */
using Assets.SimpleColorPicker.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ColorPickerIcon : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public Image imageRectangle = null;
    public ColorPickerWindow pickerWindow = null;

    void Awake()
    {
        pickerWindow.gameObject.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GameController.This.HideBackgroundPopup(false);
        GameController.This.AddWindowOver(pickerWindow.gameObject, pickerWindow, false, true, false);
        pickerWindow.gameObject.SetActive(true);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        GameController.This.StylesResources.SetCursor(CursorState.Pipette);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GameController.This.StylesResources.SetDefaultCursor();
    }

    /// <summary>
    /// Reads the picker's live colour, which can differ from the swatch until Validate copies it
    /// across.
    /// </summary>
    public Color Color { get { return pickerWindow.colorPicker.Color; } }

    public void SetColor(Color color)
    {
        // Updates the picker and the swatch together so they match without waiting for Validate.
        pickerWindow.colorPicker.SetColor(color, true, true, true, true);
        imageRectangle.color = color;
    }

    public void Validate()
    {
        pickerWindow.gameObject.SetActive(false);
        // With worldPositionStays false the window is parented under this icon and keeps its local
        // position, rotation and scale instead of its world placement.
        pickerWindow.transform.SetParent(transform, false);
        imageRectangle.color = pickerWindow.colorPicker.Color;
        GameController.This.HideBackgroundPopup(true);
        GameController.This.StylesResources.SetDefaultCursor();
    }
}
