/*
 * A Unity UI button that tints its background and its label from a shared style palette chosen by
 * buttonType, and passes left click, right click, pointer enter and pointer leave to delegate
 * fields along with Tag. Awake reads colors from GameController.This.StylesResources through
 * SetColors, then sets the label's font size and the button's width through OnResolutionChanged.
 * All tinting goes through the DoStateTransition override, which keeps two ColorBlocks in step:
 * colors for the target graphic and colorsText for the label and ImageButton. Tooltips and an
 * optional notification badge are shown and hidden from the same pointer handlers and from Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class ExtendedButton : Button, IPointerDownHandler, IUIComponent
{
	public Text buttonText;
	public Image background;
	public ControlWidth widthButtonType;
	public float widthButton;
	public ControlWidth heightButtonType;
	public float heightButton;
	public MarginTypes Margin;
	public ButtonType buttonType;
	public FontSizes FontSize = FontSizes.Big;
	
	/// <summary>
	/// Second color set, parallel to colors, used for buttonText and ImageButton; SetColors copies
	/// the multiplier and fade duration from colors into it so the label and the background fade
	/// together.
	/// </summary>
	public ColorBlock colorsText;

	/// <summary>
	/// Passed as the third argument to every LeftClick, RightClick, MouseEnter and MouseLeave call.
	/// </summary>
	public object Tag;
	[SerializeField]
	public bool OverridewithStylesColors = true;
	[SerializeField]
	public CursorState CursorOnMouseOver = CursorState.Hand;
	public ClickEventHyperlink LeftClick;
	public ClickEventHyperlink RightClick;
	public ClickEventHyperlink MouseEnter;
	public ClickEventHyperlink MouseLeave;
	public Image SpriteButton;
	public	 RawImage ImageButton;
	/// <summary>
	/// Only a non-empty string or a GameObject produces a tooltip; DisplayTooltip ignores any other
	/// value.
	/// </summary>
	public object Tooltip;
	/// <summary>
	/// Backing value for IsSelected; while it is true, DoStateTransition turns a Normal request
	/// into Highlighted.
	/// </summary>
	bool _isSelected;
    //Button notification
	public Image backgroundNotification;
	public ExtendedTextController textNotification;

	[SerializeField]
	public bool IsSelected
	{
		get{
			return this._isSelected;
		}
		// Re-runs the transition instantly so the new selection shows at once; with value true,
		// the Normal request becomes Highlighted.
		set{
			this._isSelected = value;
			DoStateTransition (SelectionState.Normal, true);
		}
	}

	public bool IsEnabled
	{
		get{
			return base.interactable;
		}
		// False shows Disabled; true asks for Normal, which DoStateTransition still turns into
		// Highlighted if the button is selected.
		set{
			base.interactable = value;
			if(!value)
				DoStateTransition (SelectionState.Disabled, true);
			else
				DoStateTransition (SelectionState.Normal, true);
		}
	}
   
	protected override void Awake(){
		
		base.Awake();
        // Without the style resources, nothing is colored or sized and only a log line is written.
        if (GameController.This != null && GameController.This.StylesResources != null)
		{
			SetColors();
            if (background != null)
            {
                // Tab headers and the two OnBackground types get the tab header background; every
                // other type gets the combo box background.
                switch (buttonType)
                {
                    case ButtonType.HeaderTabcontrol:
                    case ButtonType.NormalOnBackground:
                    case ButtonType.ValidateOnBackground:
                        background.color = GameController.This.StylesResources.TabcontrolHeaderBackground;
                        break;
                    default:
                        background.color = GameController.This.StylesResources.ComboBoxBackground;
                        break;
                }
            }
			OnResolutionChanged(Screen.width,Screen.height);
		}
		else
			Debug.Log("GameControllerReference not set, " + name);
        // Runs whether or not styles were found, so any notification badge starts hidden.
        SetNotification(null);
	}
	
	public void SetColors(){

		// ColorBlock is a struct, so each case edits a copy of colors and assigns it back; editing
		// the property's value in place would not change the button. Types with no case here, such
		// as HeaderTabcontrol, keep both color blocks as they were.
		switch (buttonType) {
		case ButtonType.Normal:
		case ButtonType.Cancel:
		case ButtonType.NormalOnBackground:
				ColorBlock colors = this.colors;
				colors.normalColor = GameController.This.StylesResources.ColorButtonNormal;
				colors.highlightedColor = GameController.This.StylesResources.ColorButtonHover;
				colors.disabledColor = GameController.This.StylesResources.ColorButtonDisabled;
				colors.pressedColor = GameController.This.StylesResources.ColorButtonPressed;
				this.colors = colors;
			
				this.colorsText = new ColorBlock() {
					colorMultiplier = colors.colorMultiplier,
					fadeDuration = colors.fadeDuration,
					disabledColor = GameController.This.StylesResources.ColorTextButtonDisabled,
					normalColor = GameController.This.StylesResources.ColorTextButtonNormal,
					highlightedColor = GameController.This.StylesResources.ColorTextButtonHover,
					pressedColor = GameController.This.StylesResources.ColorTextButtonPressed,
				};

			break;

			case ButtonType.Validate:
		case ButtonType.Green:
		case ButtonType.ValidateOnBackground:
				ColorBlock colorsV = this.colors;
				colorsV.normalColor = GameController.This.StylesResources.ColorButtonValidateNormal;
				colorsV.highlightedColor = GameController.This.StylesResources.ColorButtonValidateHover;
				colorsV.disabledColor = GameController.This.StylesResources.ColorButtonValidateDisabled;
				colorsV.pressedColor = GameController.This.StylesResources.ColorButtonValidatePressed;
				this.colors = colorsV;

				this.colorsText = new ColorBlock() {
					colorMultiplier = colorsV.colorMultiplier,
					fadeDuration = colorsV.fadeDuration,
					disabledColor = GameController.This.StylesResources.ColorTextButtonValidateDisabled,
					normalColor = GameController.This.StylesResources.ColorTextButtonValidateNormal,
					highlightedColor = GameController.This.StylesResources.ColorTextButtonValidateHover,
					pressedColor = GameController.This.StylesResources.ColorTextButtonValidatePressed,
				};

				break;

			case ButtonType.NextDay:
				ColorBlock cojlornsN = this.colors;
				cojlornsN.normalColor = GameController.This.StylesResources.ColorButtonNextDayNormal;
				cojlornsN.highlightedColor = GameController.This.StylesResources.ColorButtonNextDayHover;
				cojlornsN.disabledColor = GameController.This.StylesResources.ColorButtonNextDayDisabled;
				cojlornsN.pressedColor = GameController.This.StylesResources.ColorButtonNextDayPressed;
				this.colors = cojlornsN;
				
				this.colorsText = new ColorBlock() {
					colorMultiplier = cojlornsN.colorMultiplier,
					fadeDuration = cojlornsN.fadeDuration,
					disabledColor = GameController.This.StylesResources.ColorTextButtonNextDayDisabled,
					normalColor = GameController.This.StylesResources.ColorTextButtonNextDayNormal,
					highlightedColor = GameController.This.StylesResources.ColorTextButtonNextDayHover,
					pressedColor = GameController.This.StylesResources.ColorTextButtonNextDayPressed,
				};

				break;
			
			case ButtonType.Red:
				ColorBlock clornsR = this.colors;
				clornsR.normalColor = GameController.This.StylesResources.ColorButtonRedNormal;
				clornsR.highlightedColor = GameController.This.StylesResources.ColorButtonRedHover;
				clornsR.disabledColor = GameController.This.StylesResources.ColorButtonRedDisabled;
				clornsR.pressedColor = GameController.This.StylesResources.ColorButtonRedPressed;
				this.colors = clornsR;
				
				this.colorsText = new ColorBlock() {
					colorMultiplier = clornsR.colorMultiplier,
					fadeDuration = clornsR.fadeDuration,
					disabledColor = GameController.This.StylesResources.ColorTextButtonRedDisabled,
					normalColor = GameController.This.StylesResources.ColorTextButtonRedNormal,
					highlightedColor = GameController.This.StylesResources.ColorTextButtonRedHover,
					pressedColor = GameController.This.StylesResources.ColorTextButtonRedPressed,
				};

				break;

			// Close sets only the background block: it is transparent at rest and red on hover,
			// and colorsText keeps whatever it held before.
			case ButtonType.Close:
				ColorBlock clornsC = this.colors;
				clornsC.normalColor = Color.clear;
				clornsC.highlightedColor = GameController.This.StylesResources.ColorRed;
				clornsC.disabledColor = GameController.This.StylesResources.ColorButtonRedDisabled ;
				clornsC.pressedColor = GameController.This.StylesResources.ColorButtonRedPressed;
				this.colors = clornsC;
				break;
		} 
		
		// Reapplies the current state instantly, so the new palette shows without waiting for a
		// pointer event.
		if(!IsEnabled)
			DoStateTransition (SelectionState.Disabled, true);
		else
			DoStateTransition (SelectionState.Normal, true);
	}
	
	public void SetText(string text, bool uppercase = true)
	{
		if(this.buttonText != null)
		{
			// A null text hides the label object, while an empty string keeps it visible with no
			// text. With uppercase true, "ok" becomes "OK" under the current culture.
			if (text == null)
			{
				buttonText.gameObject.SetActive(false);
			}
			else
			{
				buttonText.gameObject.SetActive(true);
				if (uppercase)
				{
					this.buttonText.text = text.ToUpper();
				}
				else
				{
					this.buttonText.text = text;
				}
			}
		}
	}
	
	public void OnResolutionChanged(double newWidth, double newHeight)
	{
        if (GameController.This != null && GameController.This.StylesResources != null)
		{			
			// The font size is looked up in the style table for FontSize, then the width is
			// reapplied.
			if(this.buttonText != null)
				this.buttonText.fontSize = GameController.This.StylesResources.GetFontSizeFromType(this.FontSize);
			RefreshSize();
		}		
	}
	
	public void RefreshSize()
	{
		ContentSizeFitter content = GetComponent<ContentSizeFitter>();
		LayoutElement layout = GetComponent<LayoutElement>();
		// Width is applied only when both a ContentSizeFitter and a LayoutElement are on this
		// GameObject; otherwise the size is left to the layout.
		if (content != null && layout != null)
		{
			Thickness.ApplyWidth(widthButtonType, widthButton, content, layout);
		}
	}
	
	#region IObjectControl implementation
	public ComponentPriority Priority {
		get {
			return ComponentPriority.Low;
		}
	}
	#endregion
	
	#region MouseActions
	public override void OnPointerClick(PointerEventData eventData)
	{
		// The base call fires onClick as Unity's Button does. The delegates below are skipped
		// entirely while the button is disabled. A left click never reaches RightClick, and other
		// mouse buttons call neither.
		base.OnPointerClick(eventData);
		if(IsEnabled)
		{
			if(eventData.button == PointerEventData.InputButton.Left && LeftClick != null)
				LeftClick(this.transform as RectTransform, this, this.Tag);
			else if(eventData.button == PointerEventData.InputButton.Right && RightClick != null)
				RightClick(this.transform as RectTransform, this, this.Tag);
		}
	}
	
	public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);
		if(GameController.This != null && GameController.This.StylesResources != null && interactable)
		{
			if (MouseEnter != null)
				MouseEnter(this.transform as RectTransform, this, this.Tag);
			// The hand cursor appears only if something listens: LeftClick, or an onClick listener
			// saved in the scene or prefab. Listeners added at runtime with AddListener are not
			// counted by GetPersistentEventCount.
			if(LeftClick != null || onClick.GetPersistentEventCount() > 0) // comportement de base unity ainsi que l'api
				GameController.This.StylesResources.SetCursor(CursorOnMouseOver);
		}		
		// Runs outside the style check; DisplayTooltip makes its own interactable test.
		DisplayTooltip(transform as RectTransform);
	}
	
	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		
		// MouseLeave fires even on a disabled button, so a listener paired with MouseEnter can get
		// a leave without an enter; the cursor reset and the tooltip hide happen only when styles
		// exist.
		if(GameController.This != null && GameController.This.StylesResources != null)
		{
			if (MouseLeave != null)
				MouseLeave(this.transform as RectTransform, this, this.Tag);
			
			GameController.This.StylesResources.SetDefaultCursor();
			HideTooltip();
		}		
	}
	#endregion
	
	#region ImplementationMethods
	protected override void DoStateTransition(SelectionState state, bool instant)
	{
		// Selection and disabled state override a plain Normal request: a selected button shows
		// highlighted and a non-interactable one shows disabled, and selection wins if both hold.
		// Other requested states pass through unchanged.
		if (state == SelectionState.Normal && IsSelected)
			state = SelectionState.Highlighted;
		
		else if (state == SelectionState.Normal && !IsEnabled)
			state = SelectionState.Disabled;

		Color targetColor;
		Color targetColorText;

		switch (state)
		{
		case SelectionState.Normal:
			targetColor = colors.normalColor;
			targetColorText = colorsText.normalColor;
			break;
		case SelectionState.Highlighted:
			targetColor = colors.highlightedColor;
			targetColorText = colorsText.highlightedColor;
			break;
		case SelectionState.Pressed:
			targetColor = colors.pressedColor;
			targetColorText = colorsText.pressedColor;
			break;
		case SelectionState.Disabled:
			targetColor = colors.disabledColor;
			targetColorText = colorsText.disabledColor;
			break;
		default:
			targetColor = Color.black;
			targetColorText = Color.black;
			break;
		}
		
		// Inactive objects are not tinted, and only the ColorTint transition is handled, so the
		// SpriteSwap and Animation modes change nothing here.
		if (gameObject.activeInHierarchy)
		{			
			switch (this.transition)
			{
			case Transition.ColorTint:
				// Each color is scaled by its own block's multiplier; with a multiplier of 2, a
				// normal color of (0.4, 0.4, 0.4, 0.5) becomes (0.8, 0.8, 0.8, 1.0).
				ColorTween(targetColor * colors.colorMultiplier, targetColorText * colorsText.colorMultiplier , instant);
				break;
			}
		}
	}
	
	
	protected virtual void ColorTween(Color targetColor, Color targetColorText, bool instant)
	{
		// With no target graphic, neither the label nor ImageButton is tinted. ImageButton takes
		// the text colors, not the background ones. An instant transition uses a zero fade, and
		// the two true flags make CrossFadeColor ignore time scale and also fade alpha.
		if (targetGraphic == null)
			return;

		if (ImageButton != null)
			ImageButton.CrossFadeColor(targetColorText, instant ? 0f : colorsText.fadeDuration, true, true);
		if (buttonText != null)
			buttonText.CrossFadeColor(targetColorText, instant ? 0f : colorsText.fadeDuration, true, true);
		if (targetGraphic != null)
			targetGraphic.CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
	}
	
	#region Tooltips
	void DisplayTooltip(RectTransform transform){
		// An empty string counts as no tooltip; the string check runs before the GameObject check.
		if(Tooltip != null && interactable)
		{
			if(Tooltip is string && Convert.ToString(Tooltip).Length > 0)
				GameController.This.ShowTooltip(Convert.ToString(Tooltip), transform);
			else if(Tooltip is GameObject)
				GameController.This.ShowTooltip((GameObject)Tooltip, transform);
		}
	}
	
	/// <summary>
	/// Hides regardless of interactable, since the button may have been disabled while its tooltip showed.
	/// </summary>
	void HideTooltip(){
		if(Tooltip != null)
			GameController.This.HideTooltip();
	}
	#endregion

	/// <summary>
	/// Appel la fonction setNotification du ExtendedTextController
	/// </summary>
	/// <param name="notification">Le text à afficher, passer null pour cacher le background de notification ainsi que le texte</param>
	/// <param name="colorBackground">Couleur du background</param>
	/// <param name="colorText">Couleur du text</param>
	public void SetNotification(string notification, Color? colorBackground = null, Color? colorText = null)
	{
        // Both the badge background and its text controller must be assigned, otherwise the call
        // does nothing. When a color argument is left out, the badge keeps its current color.
        if (backgroundNotification != null && textNotification != null)
        {
            if (notification == null)
            {
                backgroundNotification.gameObject.SetActive(false);
                textNotification.gameObject.SetActive(false);
            }
            else
            {
                textNotification.SetText(notification);
                backgroundNotification.gameObject.SetActive(true);
                textNotification.gameObject.SetActive(true);
                if (colorBackground.HasValue)
                {
                    backgroundNotification.color = colorBackground.Value;
                }
                if (colorText.HasValue)
                {
                    textNotification.TextColor = colorText.Value;
                }
            }
        }
	}
	#endregion
}
