/*
 * Styles a Textbox from the shared style resources and exposes its text, placeholder and value
 * changes to other code. Awake builds the background and text colour blocks and sets the caret,
 * placeholder and background colours. It then applies font size and width, and calls RefreshStates
 * so the new colours show immediately. SetText and resolution changes reuse the same pieces.
 * ValueChanged re-raises a change through onValueChanged with this controller as sender.
 */
using System; 
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TextboxController : MonoBehaviour, IUIComponent
{

    public Textbox textbox;
    public Image background;

    public ControlWidth widthTextboxType;
    public float widthTextbox;

    public bool KeepOriginalFontSize = false;

    [SerializeField] private TextboxEvent m_OnValueChanged = new TextboxEvent();

    public TextboxEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
    
    public string Text
    {
        get
        {
            return textbox.text;
        }
    }

    public object Tag;

    // Use this for initialization
    void Awake()
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            // ColorBlock is a struct, so a copy is edited and then assigned back; editing
            // textbox.colors fields in place would not compile.
            ColorBlock cb = textbox.colors;
            cb.normalColor = GameController.This.StylesResources.ColorButtonNormal;
            cb.highlightedColor = GameController.This.StylesResources.ColorButtonHover;
            cb.disabledColor = GameController.This.StylesResources.ColorButtonDisabled;
            cb.pressedColor = GameController.This.StylesResources.ColorButtonPressed;

            textbox.colors = cb;
            // The text block borrows the background block's multiplier and fade duration, so both
            // tints fade in step.
            textbox.colorsText = new ColorBlock()
            {
                colorMultiplier = cb.colorMultiplier,
                fadeDuration = cb.fadeDuration,

                disabledColor = GameController.This.StylesResources.ColorTextButtonDisabled,
                normalColor = GameController.This.StylesResources.ColorTextButtonNormal,
                highlightedColor = GameController.This.StylesResources.ColorTextButtonHover,
                pressedColor = GameController.This.StylesResources.ColorTextButtonPressed
            };

            textbox.caretColor = GameController.This.StylesResources.ColorText;
            if (textbox.placeholder != null) 
                textbox.placeholder.GetComponent<Text>().color = GameController.This.StylesResources.TextBoxColorPlaceholder;

            if (background != null)
                background.color = GameController.This.StylesResources.ComboBoxBackground; 

            //Set the default font size and width on awake
            OnResolutionChanged(Screen.width, Screen.height);

            textbox.RefreshStates();
        }
        else
        {
            Debug.Log("GameControllerReference not set, " + name);
        }

    }

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The placeholder defaults to empty, so calling with one argument clears any previous
    /// placeholder. RefreshStates then redraws at the Normal colours.
    /// </summary>
    public void SetText(string name, string placeholder = "")
    {
        textbox.text = name;

        if (textbox.placeholder != null)
            textbox.placeholder.GetComponent<Text>().text = placeholder;

        textbox.RefreshStates();
    }

    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            // With KeepOriginalFontSize set, font sizes stay as authored, but the width below is
            // still applied.
            if (!KeepOriginalFontSize)
            {
                textbox.textComponent.fontSize = GameController.This.StylesResources.FontSizeNormal;

                if (textbox.placeholder != null)
                    textbox.placeholder.GetComponent<Text>().fontSize = GameController.This.StylesResources.FontSizeNormal; 
            }

            var itemLayoutElement = this.GetComponent<LayoutElement>();
            var contentSizeFitter = this.GetComponent<ContentSizeFitter>();

            // Width is applied only when both a ContentSizeFitter and a LayoutElement sit on this
            // object; otherwise the width settings have no effect.
            if (contentSizeFitter != null && itemLayoutElement != null)
            { 
                Thickness.ApplyWidth(widthTextboxType, widthTextbox, contentSizeFitter, itemLayoutElement);
            }
        }
    }

    public ComponentPriority Priority { get { return ComponentPriority.Low; } }


    public void ValueChanged(String value)
    {
        onValueChanged.Invoke(this, value); 
    }
}

/// <summary>
/// Marked Serializable so Unity can store and show its listeners in the Inspector. Listeners
/// receive the sender controller and the new text.
/// </summary>
[Serializable]
public class TextboxEvent : UnityEvent<TextboxController, String>
{

}
