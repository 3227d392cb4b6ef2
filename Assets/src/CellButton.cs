using Assets.Scripts.UIElements;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// This is the cell containing a button
/// </summary>
public class CellButton : Cell
{
    /// <summary>
    /// Reference to the ExtendedButton component
    /// </summary>
    public ExtendedButton buttonController;

    /// <summary>
    /// Reference to the data associated
    /// </summary>
    public CellDataButton associatedData;
    
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        // Resolution setup runs only once the grid and its style resources exist. SetValue always
        // runs and requires associatedData to be set.
        if (parentDatagrid != null && parentDatagrid.gameController != null && parentDatagrid.gameController.StylesResources != null)
        {
            OnResolutionChanged(Screen.width, Screen.height);
        }
        SetValue();

    }

    private void SetValue()
    {
        // A hidden cell drops its click handler and zeroes custom sizes, so a pooled or refreshed
        // cell keeps no stale action.
        if (associatedData.IsVisible == false)
        {
            CustomHeight = 0;
            CustomWidth = 0;
            buttonController.gameObject.SetActive(false);
            buttonController.LeftClick = null;
            gameObject.SetActive(false);
        }
        else
        {
            // Shortlist buttons take their sprite, colors and tooltip from their own state, so the
            // generic button type is not applied.
            if (associatedData is CellDataButtonShortlist)
            {
                ((CellDataButtonShortlist)associatedData).SetSpriteAndTooltip();
            }
            else
            {
                buttonController.buttonType = associatedData.typeButton;
                buttonController.SetColors();
            }
            buttonController.Tag = associatedData;

            // Handlers are cleared first and then set when the data provides one, so a reused
            // button keeps no handler from previous data.
            buttonController.LeftClick = null;
            buttonController.MouseEnter = null;
            buttonController.MouseLeave = null;
            if (associatedData.onClick != null)
            {
                buttonController.LeftClick = associatedData.onClick;
            }
            if (associatedData.onMouseEnter != null)
            {
                buttonController.MouseEnter = associatedData.onMouseEnter;
            }
            if (associatedData.onMouseLeave != null)
            {
                buttonController.MouseLeave = associatedData.onMouseLeave;
            }
            gameObject.SetActive(true);
            buttonController.gameObject.SetActive(true);
            buttonController.SetText(associatedData.content, true);
            buttonController.Tooltip = associatedData.tooltip;
            buttonController.widthButtonType = associatedData.sizeTypeWidth;
            buttonController.widthButton = associatedData.customWidth;
            // The height type is fed from the width type; the height is the data's customHeight.
            buttonController.heightButtonType = associatedData.sizeTypeWidth;
            buttonController.heightButton = associatedData.customHeight;
            CustomWidth = associatedData.customWidth;
            buttonController.FontSize = associatedData.fontSize;
            // Zero makes CalculateHeight use the button's measured rect height.
            CustomHeight = 0;
            buttonController.RefreshSize();
            if (associatedData is CellDataButtonHelp || associatedData is CellDataButtonWarning)
            {
                if (buttonController.ImageButton != null)
                {                    
                    // The x and y components are swapped, so the icon gets half the button's
                    // height as width and half its width as height.
                    Vector2 sizeButton = (buttonController.transform as RectTransform).sizeDelta;
                    
                    buttonController.ImageButton.rectTransform.sizeDelta = new Vector2(sizeButton.y / 2, sizeButton.x / 2);
                }
            }
        }
    }

    /// <summary>
    /// Executed when the resolution of the screen changes
    /// </summary>
    /// <param name="newWidth"></param>
    /// <param name="newHeight"></param>
    public override void OnResolutionChanged(double newWidth, double newHeight)
    {
    }


    /// <summary>
    /// Return the width of the cell
    /// </summary>
    public override float CalculateWidth()
    {
        Thickness thickness = Thickness.GetThicknessFromMargin(associatedData.Margin);
        // The width is the horizontal margins plus CustomWidth when positive, otherwise the
        // button's current rect width. For example, a margin of 5 on each side and CustomWidth 30
        // gives 40.
        return thickness.Left + thickness.Right + (CustomWidth > 0 ? CustomWidth : (buttonController.transform as RectTransform).rect.width);
    }

    /// <summary>
    /// Return the height of the cell
    /// </summary>
    public override float CalculateHeight()
    {
        Thickness thickness = Thickness.GetThicknessFromMargin(associatedData.Margin);
        return thickness.Top + thickness.Bottom + (CustomHeight > 0 ? CustomHeight : (buttonController.transform as RectTransform).rect.height);
    }

    /// <summary>
    /// Set the association between this controller and the associated data
    /// </summary>
    /// <param name="cellData"></param>
    /// <param name="parentRow"></param>
    public override void SetValue(CellData cellData, RowData parentRow)
    {
        this.parentRow = parentRow;
        // Every branch stores into the same CellDataButton field. A cellData that is not a
        // CellDataButton throws InvalidCastException.
        if (cellData is CellDataButtonShortlist)
        {
            associatedData = (CellDataButtonShortlist)cellData;
        }
        else if (cellData is CellDataButtonHelp)
        {
            associatedData = (CellDataButtonHelp)cellData;
        }
        else
        {
            associatedData = (CellDataButton)cellData;
        }
        SetValue();
    }

    /// <summary>
    /// Affichage de debug
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        if (associatedData != null && associatedData.content != null)
        {
            return associatedData.content;
        }
        return GetType().ToString();
    }

    public override void SetSize(float cellWidth, float cellHeight)
    {
        // RefreshSize runs before the margins are applied, so the margins act on the button's
        // updated size.
        Thickness thickness = Thickness.GetThicknessFromMargin(associatedData.Margin);
        buttonController.RefreshSize();
        Thickness.ApplyMarginToRectTransform(buttonController.transform as RectTransform, thickness, 0, cellWidth, 0, cellHeight, cellWidth, cellHeight);
    }

    public void RefreshButton()
    {
        SetValue();
    }

    /// <summary>
    /// Name of the class
    /// </summary>
    public override string ClassName
    {
        get { return "CellButton"; }
    }
}
