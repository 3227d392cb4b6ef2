/*
 * Holds the picker and its validate button, and labels the button with a localized string on
 * Awake.
 */
using UnityEngine;
using Assets.SimpleColorPicker.Scripts;

public class ColorPickerWindow : MonoBehaviour
{
    public ColorPicker colorPicker = null;
    public ExtendedButton buttonValidate = null;

    void Awake()
    {
        buttonValidate.SetText(LibLOCA.Localisation.GetStringFromResources("VALIDER"), true);
    }
}
