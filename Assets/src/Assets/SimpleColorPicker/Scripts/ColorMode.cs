/*
 * Selects whether color values are edited as RGB or HSV.
 */
namespace Assets.SimpleColorPicker.Scripts
{
    public enum ColorMode
    {
        Rgb,
        Hsv
    }
}
