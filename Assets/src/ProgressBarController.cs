/*
 * Shows a value between Minimum and Maximum as the fill amount of ImageFill, converting between
 * the two ranges in both directions. Awake colours the fill and background from the style
 * resources when they exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarController : MonoBehaviour, IUIComponent {

    /// <summary>
    /// Maps the fill fraction back to the value range; e.g. Minimum 0, Maximum 200, fillAmount 0.25
    /// gives 50; returns 0 when no fill image is assigned.
    /// </summary>
    public float Value
    {
        get
        {
            if (ImageFill != null)
            {
                return (this.Maximum - Minimum) * ImageFill.fillAmount + Minimum;
            }
            return 0;
        }

        // Inverse mapping: value 50 in 0..200 sets fillAmount to 0.25; with no fill image the
        // value is dropped.
        set
        {
            if (ImageFill != null)
            {
                ImageFill.fillAmount = (value - Minimum) / (Maximum - Minimum);
            }
        }
    }

    public Image ImageFill;
    public Image ImageBackground;

    public float Minimum;
    public float Maximum;

    void Awake()
    {
        if(GameController.This != null && GameController.This.StylesResources != null)
        {
            ImageBackground.color = GameController.This.StylesResources.ColorNonFilledSlider;
            ImageFill.color = GameController.This.StylesResources.ColorSlider;
            OnResolutionChanged(Screen.width, Screen.height);
        }
        else
        {
            Debug.Log("GameController.This not set, " + name);
        }
    }

    // Use this for initialization
    void Start() {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Checks for the style resources but changes nothing.
    /// </summary>
    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        { 
        }
    }

    public ComponentPriority Priority { get { return ComponentPriority.Low; } }
}
