using UnityEngine;
using UnityEngine.UI;
using LibLOCA;

/// <summary>
/// This class purpose is to controls the popup.
/// </summary>
public class PopupController : MonoBehaviour, IUIComponent
{
    /// <summary>
    /// All of these must be assigned in the editor. Awake, SetData, Return and OnResolutionChanged
    /// use them without null checks, except for gameController in Awake and OnResolutionChanged.
    /// </summary>
    public Image border; // set it in the editor
    public Image background; // set it in the editor
    public Text title; // set it in the editor
    public ExtendedTextController content; // set it in the editor
    public ExtendedButton button1; // set it in the editor
    public ExtendedButton button2; // set it in the editor
    public GameController gameController; // set it in the editor

    private PopupType _type;
    private GameController.PopupReturn _popupReturn;
    private object _tag;
    public bool _shouldWeRemoveTheBackground;

    public ComponentPriority Priority { get { return ComponentPriority.Normal; } }

    void Awake()
    {
        if (gameController != null && gameController.StylesResources != null)
        {
            background.color = GameController.This.StylesResources.ColorBlocsBackground;
            border.color = GameController.This.StylesResources.ColorButtonHover;
            OnResolutionChanged(Screen.width, Screen.height);
        }
        else
        {
            Debug.Log("Game Controller not set");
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
    /// Sets the data of the popup
    /// </summary>
    /// <param name="popupType">the type of the popup</param>
    /// <param name="text">the text to shows</param>
    /// <param name="title">the title</param>
    /// <param name="popupReturn">the callback function</param>
    /// <param name="shouldWeRemoveTheBackground">if there is a background, should we remove it?</param>
    /// <param name="tag">object containing any information the GameController wants</param>
    internal void SetData(PopupType popupType, string text, string title, GameController.PopupReturn popupReturn, object tag, bool shouldWeRemoveTheBackground)
    {
        // Stored for the click handlers and Return, which map the clicked button to a result by
        // this type.
        _type = popupType;
        _shouldWeRemoveTheBackground = shouldWeRemoveTheBackground;
        _popupReturn = popupReturn;
        _tag = tag;

        switch (popupType)
        {
            case PopupType.CancelValidate:
                Debug.Log("NOT IMPLEMENTED");
                break;

            // Only button2 is shown, so ClickButton2 is the one that answers an Ok popup.
            case PopupType.Ok:

                button1.gameObject.SetActive(false); // cache le bouton 1
                button2.gameObject.SetActive(true);
                button2.buttonType = ButtonType.Normal;
                button2.SetText(Localisation.GetStringFromResources("OK"), true);
                break;

            // button1 is Yes and button2 is No, matching the results in ClickButton1 and
            // ClickButton2.
            case PopupType.YesNo:
                button1.gameObject.SetActive(true); // extended button
                button2.gameObject.SetActive(true); // extended button
                button2.buttonType = ButtonType.Normal;
                button1.buttonType = ButtonType.Normal;
                button1.SetText(Localisation.GetStringFromResources("OUI"), true);
                button2.SetText(Localisation.GetStringFromResources("NON"), true);
                break;
        }

        this.title.text = title;
        content.GetXamlHyperlink(text, null, false);
    }

    /// <summary>
    /// event on button 1
    /// </summary>
    public void ClickButton1()
    {
        // Ok is the result when _type matches none of the cases.
        PopupResult result = PopupResult.Ok;

        switch (_type)
        {
            case PopupType.CancelValidate:
                result = PopupResult.Canceled;
                break;

            case PopupType.Ok:
                result = PopupResult.Ok;
                break;

            case PopupType.YesNo:
                result = PopupResult.Yes;
                break;
        }

        Return(result);
    }

    /// <summary>
    /// event on button 2
    /// </summary>
    public void ClickButton2()
    {
        PopupResult result = PopupResult.Ok;
        switch (_type)
        {
            case PopupType.CancelValidate:
                result = PopupResult.Validate;
                break;

            case PopupType.Ok:
                result = PopupResult.Ok;
                break;

            case PopupType.YesNo:
                result = PopupResult.No;
                break;
        }

        Return(result);
    }

    /// <summary>
    /// will hide the popup and call _popupReturn delegate function if it is in the GameController
    /// </summary>
    /// <param name="result">the result from the buttons</param>
    void Return(PopupResult result)
    {
        // no more hightlights
        gameController.StylesResources.SetDefaultCursor();
        // The popup is hidden before the callback runs. A callback that opens this popup again
        // with new data is therefore not hidden straight away.
        gameObject.SetActive(false);

        if (_shouldWeRemoveTheBackground)
        {
            gameController.HideBackgroundPopup(true);
        }

        // The callback is optional. _tag is handed back unchanged so the caller can tell which
        // request this answers.
        if (_popupReturn != null)
        {
            _popupReturn(result, _tag);
        }
    }

    /// <summary>
    /// Insets button1's left edge and button2's right edge by the style margin and keeps their
    /// vertical offsets. offsetMax is measured from the top-right anchor, so the inset is negative:
    /// Right 8 gives offsetMax.x of -8.
    /// </summary>
    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        if (gameController != null && gameController.StylesResources != null)
        {
            ((button1.transform as RectTransform) as RectTransform).offsetMin = new Vector2(gameController.StylesResources.MarginEcartControls.Left, ((button1.transform as RectTransform) as RectTransform).offsetMin.y);
            ((button2.transform as RectTransform) as RectTransform).offsetMax = new Vector2(-gameController.StylesResources.MarginEcartControls.Right, ((button2.transform as RectTransform) as RectTransform).offsetMax.y);
        }
    }
}
