/*
 * A button variant that runs the base setup, then replaces its background ColorBlock with the
 * style's text colors, using the hover text color for the pressed state too, and hides
 * SpriteButton when IsFirstButton is true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ExtendedButtonAriane : ExtendedButton, IPointerDownHandler, IUIComponent
{
    /// <summary>
    /// Read only during Awake, so it must be set before the component awakes to hide the separator
    /// sprite.
    /// </summary>
    public bool IsFirstButton { get; set; }

    protected override void Awake()
    {
        base.Awake();
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            // sauvegarde des couleurs par default du button
            ColorBlock colors = this.colors;

            // associe les couleurs style pour le text
            this.colors = new ColorBlock()
            {
                colorMultiplier = colors.colorMultiplier,
                fadeDuration = colors.fadeDuration,
                disabledColor = GameController.This.StylesResources.ColorTextButtonDisabled,
                normalColor = GameController.This.StylesResources.ColorTextButtonNormal,
                highlightedColor = GameController.This.StylesResources.ColorTextButtonHover,
                pressedColor = GameController.This.StylesResources.ColorTextButtonHover
            };

            // ne pas afficher le pipe avant le premier button
            if (SpriteButton != null && IsFirstButton)
            {
                SpriteButton.gameObject.SetActive(false);
            }

            OnResolutionChanged(Screen.width,Screen.height);
        }
        else
            Debug.Log("GameControllerReference not set, " + name);
    }
}
