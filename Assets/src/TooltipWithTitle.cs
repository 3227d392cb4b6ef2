/*
 * Shows a titled tooltip whose arrow is a separate image, rotated and anchored to the middle of
 * one edge, with any object as its body. It uses the same dirty cycle as the plain tooltip: a
 * title or content change, or a size change of its rect, sets a flag, and LateUpdate re-places the
 * arrow and clears it. Padding comes from the shared style resources on Awake.
 */
using LibMEMOIRE;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TooltipWithTitle : MonoBehaviour
{
    [SerializeField]
    private ArrowPosition _arrowPosition;
    public TextController title;
    public GameObject content;
    public Image backgroundImage;
    public Image arrowImage;
    public float fadeTime = 0.1f;
    private bool _isDirty;

    public int MaxWidth;

    /// <summary>
    /// Setting the position re-places the arrow right away.
    /// </summary>
    public ArrowPosition arrowPosition
    {
        get { return _arrowPosition; }

        set
        {
            _arrowPosition = value;

            SetArrowPosition();
        }
    }

    public ComponentPriority Priority { get { return ComponentPriority.Low; } }

    void Awake()
    {

        // Content is made active only when style resources are available; otherwise only a log
        // line is written.
        if (GameController.This != null && GameController.This.StylesResources != null)
        { 
            content.gameObject.SetActive(true);
            OnResolutionChanged(Screen.width, Screen.height);
        }
        else
        {
            Debug.Log("GameControllerReference not set, " + name);
        }
    }

    protected void SetArrowPosition()
    {
        RectTransform transform = this.transform as RectTransform;
        // Each case turns the arrow to face outward, anchors it to the center of one edge and
        // pushes it 6 units past that edge: Bottom at 0 degrees and y -6, Left at -90 and x -6,
        // Right at 90 and x 6, Top at 180 and y 6. Other values leave the arrow as it was.
        switch (arrowPosition)
        {
            case ArrowPosition.Bottom:
                arrowImage.rectTransform.rotation = Quaternion.Euler(0, 0, 0);
                arrowImage.rectTransform.anchorMin = new Vector2(0.5f, 0);
                arrowImage.rectTransform.anchorMax = new Vector2(0.5f, 0);
                arrowImage.rectTransform.anchoredPosition = new Vector3(0, -6, 0);
                break;
            case ArrowPosition.Left:
                arrowImage.rectTransform.rotation = Quaternion.Euler(0, 0, -90);
                arrowImage.rectTransform.anchorMin = new Vector2(0, 0.5f);
                arrowImage.rectTransform.anchorMax = new Vector2(0, 0.5f);
                arrowImage.rectTransform.anchoredPosition = new Vector3(-6, 0, 0);
                break;
            case ArrowPosition.Right:
                arrowImage.rectTransform.rotation = Quaternion.Euler(0, 0, 90);
                arrowImage.rectTransform.anchorMin = new Vector2(1, 0.5f);
                arrowImage.rectTransform.anchorMax = new Vector2(1, 0.5f);
                arrowImage.rectTransform.anchoredPosition = new Vector3(6, 0, 0);
                break;
            case ArrowPosition.Top:
                arrowImage.rectTransform.rotation = Quaternion.Euler(0, 0, 180);
                arrowImage.rectTransform.anchorMin = new Vector2(0.5f, 1);
                arrowImage.rectTransform.anchorMax = new Vector2(0.5f, 1);
                arrowImage.rectTransform.anchoredPosition = new Vector3(0, 6, 0);
                break;
        }
    }

    void Start()
    {
        SetArrowPosition();
    }

    void Update()
    {
        if (_isDirty)
        {
            CheckMaxWidth();
        }
    }

    public void SetDirty()
    {
        _isDirty = true;
    }

    void LateUpdate()
    {
        // Check if we should set the anchor again!
        if (_isDirty)
        {
            SetArrowPosition();
            _isDirty = false;
        }
    }

    void OnRectTransformDimensionsChange()
    {
        _isDirty = true;
    }

    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        // All four padding sides take the Left margin of MarginEcartControls, converted to an
        // integer.
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            VerticalLayoutGroup layoutGroup = GetComponent<VerticalLayoutGroup>();
            layoutGroup.padding.left = Convert.ToInt32(GameController.This.StylesResources.MarginEcartControls.Left);
            layoutGroup.padding.right = Convert.ToInt32(GameController.This.StylesResources.MarginEcartControls.Left);
            layoutGroup.padding.top = Convert.ToInt32(GameController.This.StylesResources.MarginEcartControls.Left);
            layoutGroup.padding.bottom = Convert.ToInt32(GameController.This.StylesResources.MarginEcartControls.Left);
        }
    }

    private void CheckMaxWidth()
    {
        VerticalLayoutGroup layoutGroup = this.GetComponent<VerticalLayoutGroup>();
        if (MaxWidth > 0)
        { 
        }
    }

    /// <summary>
    /// Marks the tooltip dirty so LateUpdate re-places the arrow after the title changes size.
    /// </summary>
    public void SetTitle(string text)
    {
        this.title.SetText(text);
        SetDirty();
    }

    /// <summary>
    /// Existing children are destroyed, which Unity waits until the end of the frame to do. The new
    /// object is then parented under content, keeping its world position, and the tooltip is marked
    /// dirty.
    /// </summary>
    public void SetContent(GameObject objectContent)
    {
        foreach (Transform child in content.transform)
        {
            Destroy(child.gameObject);
        } 
        content.gameObject.SetActive(true);
        objectContent.transform.SetParent(content.transform);
        SetDirty();
    }
}
