/*
 * Shows a clickable text link whose colour comes from GameController's style resources, chosen by
 * hover state and by team flag. On hover it switches to a hand cursor, and it forwards pointer
 * enter, exit, left click and right click to delegate fields filled by GetXamlHyperlink. Each
 * delegate receives the RectTransform, null and this controller. Awake applies the normal colour
 * and font size only when GameController.This and its StylesResources both exist.
 */
using LibCONSTANTES;
using LibLOCA;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HyperlinkController : MonoBehaviour, IUIComponent, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public Text text;
    /// <summary>
    /// Copied from the link data; not read anywhere in this class.
    /// </summary>
    public object Tag;
    /// <summary>
    /// Selects the team colour pair in SetColor; GetXamlHyperlink fills it from the link's
    /// ForcerHyperlinkTagAucun flag.
    /// </summary>
    public bool isInMyTeam;
    public ClickEventHyperlink mouseOver;
    public ClickEventHyperlink mouseLeave;
    public ClickEventHyperlink mouseLeftClick;
    public ClickEventHyperlink mouseRightClick;

    public ComponentPriority Priority { get { return ComponentPriority.Low; } }

    // Use this for initialization
    void Awake()
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            SetColor(false);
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

    // Update is called once per frame
    void Update()
    {
        
    }

    #region button events

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            GameController.This.StylesResources.SetCursor(CursorState.Hand);
            SetColor(true);
        }

        if(mouseOver != null)
        {
            mouseOver((transform as RectTransform), null, this);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            GameController.This.StylesResources.SetDefaultCursor();
            SetColor(false);
        }

        if (mouseLeave != null)
        {
            mouseLeave((transform as RectTransform), null, this);
        }
    }

    /// <summary>
    /// Picks one of four style colours from hover state and team flag; it reads
    /// GameController.This.StylesResources without checking, so that object must exist before this
    /// is called.
    /// </summary>
    public void SetColor(bool isHover)
    {
        if (!isHover)
        {
            if (!isInMyTeam)
            {
                text.color = GameController.This.StylesResources.HyperlinkNormal;
            }
            else
            {
                text.color = GameController.This.StylesResources.HyperlinkTeamNormal;
            }
        }
        else
        {
            if (!isInMyTeam)
            {
                text.color = GameController.This.StylesResources.HyperlinkHover;
            }
            else
            {
                text.color = GameController.This.StylesResources.HyperlinkTeamHover;
            }
        }
    }
    #endregion

    #region event from IUIComponent

    /// <summary>
    /// Font size always comes from the style's normal size; the new dimensions are not used.
    /// </summary>
    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            text.fontSize = GameController.This.StylesResources.FontSizeNormal;
        }
    }

    /// <summary>
    /// Only left and right buttons are forwarded; a middle click does nothing.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        switch (eventData.button)
        {
            case PointerEventData.InputButton.Left:
                if (mouseLeftClick != null)
                {
                    mouseLeftClick((transform as RectTransform), null, this);
                }
                break;

            case PointerEventData.InputButton.Right:
                if (mouseRightClick != null)
                {
                    mouseRightClick((transform as RectTransform), null, this);
                }
                break;
        }
    }
    #endregion

    #region mix data

    /// <summary>
    /// Copies the link's text, delegates, team flag and Tag, then applies the non-hover colour,
    /// which requires the style resources to be set.
    /// </summary>
    public void GetXamlHyperlink(AffichageDesHyperlinks link)
    {
        text.text = link.TexteRemplacement;
        mouseLeave = link.MouseLeave;
        mouseLeftClick = link.LeftClick;
        mouseRightClick = link.RightClick;
        mouseOver = link.MouseEnter;
        isInMyTeam = link.ForcerHyperlinkTagAucun;
        Tag = link.Tag;

        SetColor(false);
    }
    #endregion
}
