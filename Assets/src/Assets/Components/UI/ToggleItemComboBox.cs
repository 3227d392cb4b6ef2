/*
 * Entry of a ComboBox drop-down list. As a toggle, it tints its label, its optional image and its
 * sub-item arrow instead of its own target graphic. A selected (on) entry is drawn as highlighted
 * whatever the pointer does. Hovering the entry asks the ComboBox to close deeper open lists at
 * this entry's data.level. It then opens the entry's own child list when data has children, and
 * shows a hand cursor until the pointer leaves. comboBox and data must be assigned before the
 * pointer reaches the entry.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Components.UI
{
    public class ToggleItemComboBox :  UnityEngine.UI.Toggle, IPointerDownHandler
    {
        public ColorBlock colorsText;
        public ComboBox comboBox;
        public Image arrowSubItem;
        public Text text;
        public RawImage imageItem;
        public ComboBox.OptionData data;

        /// <summary>
        /// Holds the list returned by CreateDropDownListSubChildren. A destroyed GameObject
        /// compares equal to null in Unity, so once this list is destroyed, hovering can create a
        /// new one.
        /// </summary>
        private GameObject dropDownList; // Gère spécifiquement le sous-élément des listes déroulantes enfants 


        protected override void DoStateTransition(SelectionState state, bool instant)
        { 
            Color tintColor, tintColorText;
            bool keepOnColor = true; 

            // A selected entry always uses the highlighted colour. When it would otherwise be
            // Normal, only the arrow falls back to the normal colour. Example: on and Normal gives
            // the image and text highlightedColor × colorMultiplier, and the arrow plain
            // normalColor.
            if (isOn)
            {
                if (state == Selectable.SelectionState.Normal)
                {
                    keepOnColor = false; 
                }

                state = Selectable.SelectionState.Highlighted;
            }

            switch (state)
            {
                case Selectable.SelectionState.Normal:
                    tintColor = colors.normalColor;
                   
                    break;
                case Selectable.SelectionState.Highlighted:
                    tintColor = colors.highlightedColor;               
                    break;
                case Selectable.SelectionState.Pressed:
                    tintColor = colors.pressedColor;                
                    break;
                case Selectable.SelectionState.Disabled:
                    tintColor = colors.disabledColor;
                    break;
                default:
                    tintColor = Color.black;
                    break;
                
            }

            // The arrow colour never gets colorMultiplier applied, unlike the colour passed for
            // the image and text.
            if (!keepOnColor)
            {
                tintColorText = colors.normalColor; 
            }
            else
            {
                tintColorText = tintColor; 
            }

            if (gameObject.activeInHierarchy)
            {
                // Inactive objects get no tween. Only ColorTint is handled, and any other
                // transition throws.
                switch (transition)
                {
                    case Selectable.Transition.ColorTint:
                        ColorTween(tintColor * colors.colorMultiplier, instant, tintColorText);
                        break;

                    default:
                        throw new System.NotSupportedException();
                }
            }

        }

        void ColorTween(Color targetColor, bool instant, Color colorArrowSubItem) 
        {
            // Nothing is tinted when no target graphic is assigned, even though the target graphic
            // itself is never tinted here.
            if (targetGraphic == null)
                return; 

            // The image is tinted only when its option data asks for it, so otherwise it keeps its
            // own colours. A hidden arrow is skipped.
            if (data.UseColorTweenOnImage && imageItem != null)
            {
                imageItem.CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
            }

            if (text != null)
            {
                text.CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
            }

            if (arrowSubItem != null && arrowSubItem.IsActive())
            {
                arrowSubItem.CrossFadeColor(colorArrowSubItem, instant ? 0f : colors.fadeDuration, true, true);
            }
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);

            comboBox.DestroyDropDownListChildrenDisplayed(data.level);

            if (data != null && data.children != null && data.children.Count > 0 && dropDownList == null)
            {
                dropDownList = comboBox.CreateDropDownListSubChildren(this); // Create the child list dropdown
            }


            if (GameController.This != null && GameController.This.StylesResources != null)
            {
                GameController.This.StylesResources.SetCursor(CursorState.Hand);
            }
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);

            if (GameController.This != null && GameController.This.StylesResources != null)
            {
                GameController.This.StylesResources.SetDefaultCursor();
            }
        }
    }
}
