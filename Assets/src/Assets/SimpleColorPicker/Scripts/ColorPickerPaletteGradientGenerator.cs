/*
 * Scripts for a color picker's controls, each reporting to a shared ColorPicker parent.
 * ColorSlider keeps a 0–1 slider and an integer text field, scaled by MaxValue, in step.
 * ColorJoystick turns a drag position into saturation (x) and brightness (y) while keeping the
 * current hue. RainbowGenerator draws a vertical hue strip, and PaletteGradient passes pointer
 * presses and drags on to the joystick. While the parent reports Locked, slider and text changes
 * are ignored.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.SimpleColorPicker.Scripts
{
    [Serializable]
    public class ColorPickedColorChanged : UnityEvent<ColorPicker, Color>
    {
    }

    public class ColorSlider : MonoBehaviour
    {
        public int MaxValue;
        public Slider Slider;
        public InputField InputField;
        public ColorPicker Parent;

        public float Value
        {
            get { return Slider.value; }
        }

        public void Set(float value)
        {
            Slider.value = value;
            InputField.text = Mathf.RoundToInt(value * MaxValue).ToString();
        }

        /// <summary>
        /// Updates only the text from the slider, then notifies the parent; for example, with
        /// MaxValue 255 a slider value of 0.5 shows 128.
        /// </summary>
        public void OnValueChanged(float value)
        {
            if (Parent.Locked)
                return;

            InputField.text = Mathf.RoundToInt(value * MaxValue).ToString();

            Parent.OnSliderChanged();
        }

        public void OnValueChanged(string value)
        {
            if (Parent.Locked)
                return;

            // Removing minus signs means typed negatives parse as positive; an emptied field stays
            // empty and the parent is not notified.
            value = value.Replace("-", null);
            if (value == string.Empty)
            {
                InputField.text = string.Empty;
            }
            else
            {
                // Input is capped at MaxValue and the slider gets the ratio, e.g. "-300" with
                // MaxValue 255 becomes 255 and a slider value of 1.
                var newValue = Mathf.Min(int.Parse(value), MaxValue);
                InputField.text = newValue.ToString();
                Slider.value = (float)newValue / (float)MaxValue;

                Parent.OnSliderChanged();
            }
        }
    }

    public class ColorJoystick : MonoBehaviour, IDragHandler
    {
        public Image Center;
        public RectTransform RectTransform;
        public ColorPicker Parent;

        public void OnDrag(PointerEventData eventData)
        {
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(RectTransform, eventData.position, null, out var pos))
                return;

            // Clamps the local point to the rectangle so the handle cannot be dragged outside the
            // palette.
            pos.x = Mathf.Max(pos.x, RectTransform.rect.min.x);
            pos.y = Mathf.Max(pos.y, RectTransform.rect.min.y);
            pos.x = Mathf.Min(pos.x, RectTransform.rect.max.x);
            pos.y = Mathf.Min(pos.y, RectTransform.rect.max.y);

            transform.localPosition = pos;

            var texture = Parent.Texture;
            // Multiplying by the texture size and then dividing by it again leaves pos / rect
            // size, e.g. pos.x 50 in a 200-wide rect gives saturation 0.25.
            var x = pos.x / RectTransform.rect.width * texture.width;
            var y = pos.y / RectTransform.rect.height * texture.height;

            // Only hue is read from the current color; saturation and value come from the handle
            // position.
            Color.RGBToHSV(Parent.Color, out var h, out var s, out var v);
            var newColor = Color.HSVToRGB(h, x / texture.width, y / texture.height);
            Parent.SetColor(newColor, false, true, true, true);
        }
    }

    public class RainbowGenerator : MonoBehaviour
    {
        public void Start()
        {
            // A 1×128 strip where row i gets hue i/127, so hue runs from 0 at the bottom row to 1
            // at the top.
            var myTexture = new Texture2D(1, 128);

            for (var i = 0; i < myTexture.height; i++)
            {
                myTexture.SetPixel(0, i, Color.HSVToRGB((float)i / (myTexture.height - 1), 1, 1));
            }

            myTexture.Apply();
            var renderer = GetComponent<Image>();
            renderer.sprite = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), new Vector2(0.5f, 0.5f), 100);
        }
    }

    public class PaletteGradient : MonoBehaviour, IPointerDownHandler, IDragHandler
    {
        public ColorJoystick ColorJoystick;

        public void OnPointerDown(PointerEventData eventData)
        {
            // A press is forwarded only when it maps to a point on this rectangle's plane, using
            // the main camera.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, eventData.position, Camera.main, out var pos))
                return;

            ColorJoystick.OnDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            ColorJoystick.OnDrag(eventData);
        }
    }
}
