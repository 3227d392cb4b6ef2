/*
 * Wraps a UI Slider so callers read and set its value and range through Value, Minimum and
 * Maximum, and subscribe to UnityEvents that pass this controller as sender. Awake restyles the
 * slider from GameController.This.StylesResources, or only logs when either is unset.
 */
using System;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Sender first, then value, so one handler can serve several sliders and tell them apart, for
/// instance by Tag.
/// </summary>
[Serializable]
public class SliderEventExtended : UnityEvent<SliderController, float>
{

}

[Serializable]
public class SliderOnReleaseEvent : UnityEvent<SliderController>
{

}

[Serializable]
public class SliderOnBeginEvent : UnityEvent<SliderController>
{

}

public class SliderController : MonoBehaviour, IUIComponent, IPointerUpHandler, IPointerDownHandler
{

    public Slider                           slider;
    public Image                            background;
    public Image                            backgroundFilled;
    public Image                            Handle;
    public object                           Tag;
    /// <summary>
    /// Created inline so listeners can be added straight away; the null checks before each Invoke
    /// cover code that later assigns null.
    /// </summary>
    public SliderEventExtended              ValueChanged        = new SliderEventExtended();
    public SliderOnReleaseEvent             OnReleased          = new SliderOnReleaseEvent();
    public SliderOnBeginEvent               OnBeginDrag         = new SliderOnBeginEvent();

    /// <summary>
    /// Passes straight to Slider, which clamps to Minimum..Maximum and raises its own
    /// onValueChanged when the stored value changes.
    /// </summary>
    public float Value
    {
        get { return slider.value; }
        set { slider.value = value; }
    }

    public float Maximum
    {
        get { return slider.maxValue; }
        set { slider.maxValue = value; }
    }

    public float Minimum
    {
        get { return slider.minValue; }
        set { slider.minValue = value; }
    }

    private void	    Awake()
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            // ColorBlock is a struct: copy it, edit it and assign it back, since editing
            // slider.colors in place does not compile.
            ColorBlock colors   = slider.colors;
            colors.normalColor  = GameController.This.StylesResources.ColorSlider;
            colors.highlightedColor = GameController.This.StylesResources.ColorButtonHover;
            colors.disabledColor = GameController.This.StylesResources.ColorButtonDisabled;
            colors.pressedColor = GameController.This.StylesResources.ColorButtonHover;
            slider.colors       = colors;
            background.color    = GameController.This.StylesResources.ColorNonFilledSlider;
            backgroundFilled.color = GameController.This.StylesResources.ColorSlider;
            OnResolutionChanged(Screen.width, Screen.height);
        }
        else
        {
            Debug.Log("GameController.This not set, " + name);
        }
    }

    // Use this for initialization
    void            Start ()
    {
		
	}
	
	// Update is called once per frame
	void            Update ()
    {
		
	}

    public void     OnResolutionChanged(double newWidth, double newHeight)
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
        }
    }

    public ComponentPriority    Priority
    {
        get { return ComponentPriority.Low; }
    }

    /// <summary>
    /// Raised when [value changed].
    /// </summary>
    /// <param name="value">The value.</param>
    public void			onValueChanged(float value)
    {
        if (ValueChanged != null)
            ValueChanged.Invoke(this, value);
    }

    /// <summary>
    /// Unity sends the up event to the object that got the down event, so OnReleased fires even
    /// when the release happens off the slider.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnReleased != null)
            OnReleased.Invoke(this);
    }

    /// <summary>
    /// Raised on press, so it also fires for a click with no drag.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnBeginDrag != null)
            OnBeginDrag.Invoke(this);
    }
}
