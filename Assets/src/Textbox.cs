/*
 * An InputField that tints its background and its text separately, with background colours from
 * colors and text colours from colorsText. It shows a text cursor while hovered. RefreshStates
 * snaps both to the Normal colours without fading, so newly assigned colour blocks show at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class Textbox : InputField
{
    public ColorBlock colorsText;

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        Color tintColor;
        Color tintColorText;

        // The text keeps colorsText.normalColor for Normal, Highlighted and Pressed; only Disabled
        // changes it. Each colour is then multiplied by its own block's colorMultiplier.
        switch (state)
        {
            case Selectable.SelectionState.Normal:
                tintColor = colors.normalColor;
                tintColorText = colorsText.normalColor;
                break;
            case Selectable.SelectionState.Highlighted:
                tintColor = colors.highlightedColor;
                tintColorText = colorsText.normalColor;
                break;
            case Selectable.SelectionState.Pressed:
                tintColor = colors.pressedColor;
                tintColorText = colorsText.normalColor;
                break;
            case Selectable.SelectionState.Disabled:
                tintColor = colors.disabledColor;
                tintColorText = colorsText.disabledColor;
                break;
            default:
                tintColor = Color.black;
                tintColorText = Color.black;
                break;
        }

        // Inactive objects get no tween. Only ColorTint is supported, and any other transition
        // throws.
        if (gameObject.activeInHierarchy)
        {
            switch (transition)
            {
                case Selectable.Transition.ColorTint:
                    ColorTween(tintColor * colors.colorMultiplier, tintColorText * colorsText.colorMultiplier, instant);
                    break;

                default:
                    throw new System.NotSupportedException();
            }
        }

    }

    void ColorTween(Color targetColor, Color targetColorText, bool instant)
    {
        // Without a target graphic neither the text nor the background is tinted. Each fade uses
        // its own block's fadeDuration, or zero when instant.
        if (targetGraphic == null)
            return;

        // Text
        if (textComponent != null)
            textComponent.CrossFadeColor(targetColorText, instant ? 0f : colorsText.fadeDuration, true, true);

        // Background
        if (targetGraphic != null)
            targetGraphic.CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        GameController.This.StylesResources.SetCursor(CursorState.TextCursor);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        GameController.This.StylesResources.SetDefaultCursor();
    }
    
    public void RefreshStates()
    {
        DoStateTransition(SelectionState.Normal, true);
    }
}
