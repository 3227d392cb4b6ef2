/*
 * Shows a tooltip bubble whose background sprite carries an arrow in one of four corners. Its body
 * is either a text label or any child object. Setting text, content or a new arrow position, or a
 * size change of its rect, marks it dirty. While it is dirty, Update limits the text width, then
 * LateUpdate reapplies the arrow sprite and padding and clears the flag, so both run in the same
 * frame before the flag resets.
 */
using LibMEMOIRE;
using UnityEngine;
using UnityEngine.UI;

public class Tooltip : MonoBehaviour, IUIComponent
{
    private const float widthArrowBottom = 32;
    private const float heightArrowBottom = 16;
    [SerializeField]
    private ArrowPosition _arrowPosition;
    public ExtendedTextController contentText;
    public GameObject content;

    public Image backgroundImage;
    public VerticalLayoutGroup layoutGroup;
    public float fadeTime = 0.1f;
    private bool _isDirty;

    public int MaxWidth;

    /// <summary>
    /// The setter applies the sprite and padding right away instead of waiting for the next dirty
    /// cycle.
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

        // When a text label exists, it is shown in the style text color, and the content object is
        // shown only if there is no text label.
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            if (contentText != null)
            {
                contentText.gameObject.SetActive(true);
                contentText.TextColor = GameController.This.StylesResources.ColorText;
            }
            if (content != null)
            {
                content.gameObject.SetActive(contentText == null);
            }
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
        // Bottom arrows get 24 units of bottom padding and top arrows 24 units of top padding,
        // leaving room for the arrow inside the sprite; the sides stay at 10. Other enum values
        // leave the sprite and padding unchanged.
        switch (arrowPosition)
        {
            case ArrowPosition.BottomLeft:
                backgroundImage.sprite = GameController.This.Sprites.Tooltip_left_bottom_arrow;
                layoutGroup.padding.left = 10;
                layoutGroup.padding.right = 10;
                layoutGroup.padding.top = 11;
                layoutGroup.padding.bottom = 24; 
                break;
            case ArrowPosition.BottomRight:
                backgroundImage.sprite = GameController.This.Sprites.Tooltip_right_bottom_arrow;
                layoutGroup.padding.left = 10;
                layoutGroup.padding.right = 10;
                layoutGroup.padding.top = 11;
                layoutGroup.padding.bottom = 24; 
                break;
            case ArrowPosition.TopRight:
                backgroundImage.sprite = GameController.This.Sprites.Tooltip_right_top_arrow;
                layoutGroup.padding.left = 10;
                layoutGroup.padding.right = 10;
                layoutGroup.padding.top = 24;
                layoutGroup.padding.bottom = 11; 
                break;
            case ArrowPosition.TopLeft:
                backgroundImage.sprite = GameController.This.Sprites.Tooltip_left_top_arrow;
                layoutGroup.padding.left = 10;
                layoutGroup.padding.right = 10;
                layoutGroup.padding.top = 24;
                layoutGroup.padding.bottom = 11;  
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
        if (GameController.This != null && GameController.This.StylesResources != null && contentText != null)
        {
            contentText.FontSize = FontSizes.Normal;
        }
    }

    /// <summary>
    /// Runs only when MaxWidth is positive and the text is active. With MaxWidth 300, padding of 10
    /// on each side and text 290 wide, the total of 310 exceeds 300, so width expansion is turned
    /// off and the text's preferred width becomes 280.
    /// </summary>
    private void CheckMaxWidth()
    {
        // Reads the layout group on this object instead of the serialized field.
        VerticalLayoutGroup layoutGroup = this.GetComponent<VerticalLayoutGroup>();
        if (MaxWidth > 0)
        {
            if (contentText != null && contentText.gameObject.activeInHierarchy)
            {
                if ((contentText.transform as RectTransform).rect.width + (layoutGroup.padding.left + layoutGroup.padding.right) > MaxWidth)
                {
                    layoutGroup.childForceExpandWidth = false;
                    contentText.GetComponent<LayoutElement>().preferredWidth = MaxWidth - (layoutGroup.padding.left + layoutGroup.padding.right);
                }
            }
        }
    }

    public void SetText(string text)
    {
        if (contentText != null)
        {
            contentText.gameObject.SetActive(true);  
            contentText.GetXamlHyperlink(text);   
        }
        if (content != null)
        {
            content.gameObject.SetActive(false);
        }
        SetDirty();
    }

    /// <summary>
    /// Old children are destroyed before the new object is parented under content, though Unity
    /// waits until the end of the frame to remove them. The text label is hidden so only the
    /// content shows.
    /// </summary>
    public void SetContent(GameObject objectContent)
    {
        foreach (Transform child in content.transform)
        {
            Destroy(child.gameObject);
        }
        if (contentText != null)
        {
            contentText.gameObject.SetActive(false);
        }
        if (content != null)
        {
            content.gameObject.SetActive(true);
        }
        objectContent.transform.SetParent(content.transform);
        SetDirty();
    }
}
