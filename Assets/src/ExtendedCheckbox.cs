/*
 * A Unity UI toggle that shows its checked state by fading a checkmark image and an optional
 * BackgroundCheckedImage, tinted from the shared style palette. Awake hooks onValueChanged up to
 * CheckedChanged, which passes the checkbox itself along with the new value, and loads the button
 * colors from GameController.This.StylesResources. The DoStateTransition override uses the
 * selection state and isOn to decide which image is transparent and which gets the state color. It
 * also keeps the TextAssociated label color in step with the disabled state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using UnityEngine.Events;

public class ExtendedCheckbox : Toggle, IPointerDownHandler, IUIComponent
{
	#region fields
	public Image CheckmarkImage;
	public Image BackgroundCheckedImage;
	/// <summary>
	/// Awake, OnResolutionChanged and the Text property use it without a null check, so it must be
	/// assigned.
	/// </summary>
	public ExtendedTextController TextAssociated;
	public object Tag;

	// New event type.
	public ExtendedCheckboxCheckedChanged CheckedChanged = new ExtendedCheckboxCheckedChanged();
	#endregion
	#region property
	public string  Text
	{
		get{
			return TextAssociated.Text;
		}
		set{
			TextAssociated.Text = value;
		}
	}
	
	public bool IsChecked
	{
		get{
			return isOn;
		}
		set{
			// Setting isOn can fire onValueChanged and so CheckedChanged; the instant transition
			// then repaints for the new value.
			isOn = value;
			DoStateTransition (interactable ? SelectionState.Normal : SelectionState.Disabled, true);
		}
	}
	
	public bool IsEnabled
	{
		get{
			return interactable;
		}
		set{
			interactable = value;
			DoStateTransition(value ? SelectionState.Normal : SelectionState.Disabled, true);
		}
	}
	
	#endregion
	protected override void Awake()
	{
		base.Awake();

		if (CheckedChanged != null)
			onValueChanged.AddListener(raiseCheckedChanged);



        if (GameController.This != null && GameController.This.StylesResources != null)
        {
			ColorBlock colors = this.colors;
			colors.normalColor = GameController.This.StylesResources.ColorButtonNormal;
			colors.highlightedColor = GameController.This.StylesResources.ColorButtonHover;
			colors.disabledColor = GameController.This.StylesResources.ColorButtonDisabled;
			colors.pressedColor = GameController.This.StylesResources.ColorButtonPressed;
			this.colors = colors;
			
			
			OnResolutionChanged(Screen.width,Screen.height);
			// The label color follows the initial interactable state.
			if(interactable)
				TextAssociated.TextColor = GameController.This.StylesResources.ColorTextButtonNormal;
			else
				TextAssociated.TextColor = GameController.This.StylesResources.ColorTextButtonDisabled;
		}
		else
			Debug.Log("GameController.This not set, " + name);
		
		
	}

	protected override void Start()
	{
		base.Start();
		// Repaints instantly as Normal or Disabled, so the images match the isOn value once
		// startup is complete.
		DoStateTransition(IsEnabled ? SelectionState.Normal : SelectionState.Disabled, true);
	}
	
	private void raiseCheckedChanged(bool arg0) {
		CheckedChanged.Invoke(this, arg0);
	}
	
	protected override void DoStateTransition(SelectionState state, bool instant)
	{
		Color targetColor;

		switch (state)
		{
		case SelectionState.Normal:
			targetColor = colors.normalColor;
			break;
		case SelectionState.Highlighted:
			targetColor = colors.highlightedColor;
			break;
		case SelectionState.Pressed:
			targetColor = colors.pressedColor;
			break;
		case SelectionState.Disabled:
			targetColor = colors.disabledColor;
			break;
		default:
			targetColor = Color.black;
			break;
		}
		
		if (gameObject.activeInHierarchy)
		{			
			switch (this.transition)
			{
			case Transition.ColorTint:
				// The clear color is (0,0,0,0), so multiplying it by colorMultiplier still gives
				// zero alpha and hides the image. Unchecked at rest, both images are hidden.
				// Checked at rest, the checkmark takes the normal color and the checked background
				// is hidden. On hover or press while checked with a background image, the
				// checkmark is hidden and the background takes the state color. In any other case,
				// such as hover while unchecked, the background is hidden and the checkmark takes
				// the state color.
				if (state == SelectionState.Normal && !isOn)
				{
					ColorTween(new UnityEngine.Color(0f,0f,0f,0f) * colors.colorMultiplier, CheckmarkImage, instant);
					if (BackgroundCheckedImage != null)
					{
						ColorTween(new UnityEngine.Color(0f, 0f, 0f, 0f) * colors.colorMultiplier, BackgroundCheckedImage, instant);
					}
				}
				else if (state == SelectionState.Normal && isOn)
				{
					ColorTween(targetColor * colors.colorMultiplier, CheckmarkImage, instant);
					if (BackgroundCheckedImage != null)
					{
						ColorTween(new UnityEngine.Color(0f, 0f, 0f, 0f) * colors.colorMultiplier, BackgroundCheckedImage, instant);
					}
				}
				else if ((state == SelectionState.Highlighted || state == SelectionState.Pressed) && isOn && BackgroundCheckedImage != null)
				{
					ColorTween(new UnityEngine.Color(0f, 0f, 0f, 0f) * colors.colorMultiplier, CheckmarkImage, instant);
					ColorTween(targetColor * colors.colorMultiplier, BackgroundCheckedImage, instant);
				}
				else
				{
					if (BackgroundCheckedImage != null)
					{
						ColorTween(new UnityEngine.Color(0f, 0f, 0f, 0f) * colors.colorMultiplier, BackgroundCheckedImage, instant);
					}
					ColorTween(targetColor * colors.colorMultiplier, CheckmarkImage, instant);
				}
				// The main target graphic always takes the state color, whatever isOn is.
				ColorTween(targetColor * colors.colorMultiplier, targetGraphic, instant);
				
				if(GameController.This != null)
				{
					// Disabled forces the disabled text color. Leaving Disabled restores the
					// normal text color only while the label still holds the disabled one, so a
					// custom color set elsewhere is kept.
					if(state == SelectionState.Disabled)
					{
						TextAssociated.TextColor = GameController.This.StylesResources.ColorTextButtonDisabled;
					}
					else if(TextAssociated != null && TextAssociated.TextColor == GameController.This.StylesResources.ColorTextButtonDisabled)
					{
						TextAssociated.TextColor = GameController.This.StylesResources.ColorTextButtonNormal;
					}
					
				}
				
				break;
			}
		}
	}
	
	private void ColorTween(Color targetColor, Graphic graphic, bool instant)
	{
		if (graphic == null)
			return;
		
		if (graphic != null)
			graphic.CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
	}
	
	/// <summary>
	/// Repaints instantly for the current isOn value, always as Normal, even when the checkbox is
	/// not interactable.
	/// </summary>
	public void RefreshColors(){
		DoStateTransition(SelectionState.Normal, true);
	}
	
	public void OnResolutionChanged(double newWidth, double newHeight)
	{
        if (GameController.This != null && GameController.This.StylesResources != null)
		{			
			// The font size is set to Normal on every call.
			TextAssociated.FontSize = FontSizes.Normal;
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
		base.OnPointerClick(eventData);		
	}


    
	#endregion
	
}

[Serializable]
public class ExtendedCheckboxCheckedChanged : UnityEvent<ExtendedCheckbox, bool> {}
