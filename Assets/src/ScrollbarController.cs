/*
 * Colours a scrollbar's background and handle from the style resources once, in Awake, when
 * GameController.This and its StylesResources exist; otherwise it only logs the object's name. The
 * resolution handler changes nothing, and the scrollbar field is not read here.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollbarController : MonoBehaviour, IUIComponent {
    public Scrollbar scrollbar;
    public Image background;
    public Image handle;

    void Awake()
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            background.color = GameController.This.StylesResources.ColorBackgroundScrollbar;
            handle.color = GameController.This.StylesResources.ColorScrollbarNormal;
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

    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
        }
    }
    public ComponentPriority Priority { get { return ComponentPriority.BelowNormal; } }
}
