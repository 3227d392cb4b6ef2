/*
 * Styles a panel from the shared GameController style resources and fades in its Content object
 * each time the component becomes active. Awake picks the background color, and Start and OnEnable
 * both restart the fade through one stored coroutine. GetContent finds the child named Content by
 * name.
 */
using LibMEMOIRE;
using UnityEngine;
using UnityEngine.UI;

public class BlocController : MonoBehaviour, IUIComponent
{
    public Image panel;

    public GameObject Content;
     
    public PaddingBlocs TypePadding;

    public BlocBackgroundColor ColorType;

    private Coroutine coroutineAddControl;

    void Awake()
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            // Default and DefaultGame map to two style colors; any other value leaves the panel
            // color as set in the scene.
            switch (ColorType)
            {
                case BlocBackgroundColor.Default:
                    panel.color = GameController.This.StylesResources.ColorBlocsBackground;
                    break;
                case BlocBackgroundColor.DefaultGame:
                    panel.color = GameController.This.StylesResources.ColorBlocsGameBackground;
                    break;
                default:
                    break;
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
        AnimateContent();
    }


    void OnEnable()
    {
        AnimateContent();
    }

    /// <summary>
    /// On first activation OnEnable runs before Start, so this is called twice; stopping the stored
    /// coroutine first keeps only one fade running. Any exception here is swallowed.
    /// </summary>
    private void AnimateContent()
    {
        try
        {
            if (this.coroutineAddControl != null)
            {
                this.StopCoroutine(this.coroutineAddControl);
            }
            CanvasGroup canvasGroup = Content.gameObject.GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = Content.AddComponent<CanvasGroup>();
            }
            this.coroutineAddControl = this.StartCoroutine(UtilsUI.AnimationTooltip(true, canvasGroup));
        }
        catch
        {

        }
    }


    void Update()
    {
    }

    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
        }
    }

    public ComponentPriority Priority
    {
        get
        {
            return ComponentPriority.High;
        }
    }

    /// <summary>
    /// Looks only at direct children and returns the first one named exactly Content, or null if
    /// there is none.
    /// </summary>
    public GameObject GetContent()
    {
        foreach (Transform it in this.transform)
        {
            if (it.name == "Content")
            {
                return it.gameObject;
            }
        }
        return null;
    }

}
