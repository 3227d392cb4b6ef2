/*
 * Applies the shared style resources to a UI Text. On Awake it picks a colour from the text type
 * or the highlighted flag, and a font size from the FontSize setting. Later resolution changes
 * only refresh the font size. Text written through the Text property or SetText is upper-cased
 * when IsUpper is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextController : MonoBehaviour, IUIComponent
{

    public Text TextReference;
    public TextType Type;
    public bool IsUpper;
    public bool IsHighlighted;

    public FontSizes FontSize = FontSizes.Normal;

    public string Text
    {
        get { return TextReference.text; }
        set
        {
            SetText(value); 
        }
    }


    // Use this for initialization
    void Awake()
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            if (!IsHighlighted)
            {
                // Only Default and Title set a colour here; any other type keeps the colour
                // already set on the Text component.
                switch (Type)
                {
                    case TextType.Default: TextReference.color = GameController.This.StylesResources.ColorText; break;
                    case TextType.Title: TextReference.color = GameController.This.StylesResources.ColorButtonHover; break;
                }
            }
            else
            {
                TextReference.color = GameController.This.StylesResources.ColorTextButtonHover;
            }

            OnResolutionChanged(Screen.width, Screen.height);
        }
        else
        {
            Debug.Log("GameControllerReference not set, " + name);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    public void SetText(string txt)
    {
        // The getter returns the stored, possibly upper-cased text, not the string that was passed
        // in. ToUpper follows the current culture's rules.
        TextReference.text = IsUpper ? txt.ToUpper() : txt;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        if (GameController.This != null && GameController.This.StylesResources != null && TextReference != null)
        {
            TextReference.fontSize = GameController.This.StylesResources.GetFontSizeFromType(FontSize); 
        }
    }

    public ComponentPriority Priority { get { return ComponentPriority.Low; } }
}
