/*
 * Colours the Image on the same GameObject according to a ColorSeparator choice: Default uses the
 * separator style colour, TextColor the text colour, and White plain white. Setting color
 * re-applies it at once. Awake applies the serialized choice only when GameController.This and its
 * StylesResources exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeparatorController : MonoBehaviour, IUIComponent
{
    public ColorSeparator color
    {
        get
        {
            return _color;
        }

        set
        {
            _color = value;
            SetColor();
        }
    }

    [SerializeField]
    private ColorSeparator _color;

    void Awake()
    {
        if(GameController.This != null && GameController.This.StylesResources != null)
        {
            SetColor();
        }
        else
        {
            Debug.Log("GameController.This not set, " + name);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Looks up the Image with GetComponent on each call; Default and TextColor read the style
    /// resources, so they must be set, and any other enum value leaves the colour unchanged.
    /// </summary>
    private void SetColor()
    {
        switch (color)
        {
            case ColorSeparator.Default:
                GetComponent<Image>().color = GameController.This.StylesResources.ColorSeparators;
                break;
            case ColorSeparator.TextColor:
                GetComponent<Image>().color = GameController.This.StylesResources.ColorText;
                break;
            case ColorSeparator.White:
                GetComponent<Image>().color = Color.white;
                break;
        }
    }

    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
        }
    }
    public ComponentPriority Priority { get { return ComponentPriority.Low; } }
}
