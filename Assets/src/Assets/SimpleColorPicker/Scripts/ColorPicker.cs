/*
 * Keeps the current colour and pushes it to three channel sliders, a saturation/value joystick and
 * a preview image, each update chosen by a flag. OnColorChanged fires only on request. Slider
 * moves come back through OnSliderChanged, which repaints the joystick and preview but leaves the
 * sliders alone.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.SimpleColorPicker.Scripts
{
    // Sélecteur de couleur : curseurs R, V, B, palette saturation/luminosité et aperçu.
    public class ColorPicker : MonoBehaviour
    {
        public ColorSlider R;
        public ColorSlider G;
        public ColorSlider B;
        public ColorJoystick Joystick;
        public Image Preview;
        public ColorPickedColorChanged OnColorChanged = new ColorPickedColorChanged();

        public bool Locked { get; private set; }
        public Color Color { get; private set; } = Color.white;
        public Texture2D Texture { get; private set; }

        void Awake()
        {
            Texture = new Texture2D(128, 128);
        }

        public void SetColor(Color color, bool majPalette, bool majCurseurs, bool majApercu, bool prevenir)
        {
            Color = color;
            // Locked is true only while the widgets below are being written, and it is cleared
            // before OnColorChanged fires.
            Locked = true;
            if (majCurseurs)
            {
                R.Set(color.r);
                G.Set(color.g);
                B.Set(color.b);
            }
            if (majPalette)
            {
                // Hue is dropped; saturation sets x and value sets y within the joystick's rect,
                // e.g. s 0.5 and v 1 in a 128×100 rect put it at (64, 100).
                Color.RGBToHSV(color, out float h, out float s, out float v);
                Rect zone = Joystick.RectTransform.rect;
                Joystick.transform.localPosition = new Vector3(s * zone.width, v * zone.height);
            }
            if (majApercu)
                Preview.color = color;
            Locked = false;
            if (prevenir)
                OnColorChanged.Invoke(this, color);
        }

        public void OnSliderChanged()
        {
            // The sliders are not rewritten because they are the source of this change.
            SetColor(new Color(R.Value, G.Value, B.Value), true, false, true, true);
        }
    }
}
