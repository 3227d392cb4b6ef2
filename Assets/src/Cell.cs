using Assets.Scripts.UIElements;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Base class for all type of cells
/// </summary>
public class Cell : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler 
{
    /// <summary>
    /// Hover color target for MouseOverType.Cell. Awake falls back to the Image on this GameObject
    /// when it is left unassigned.
    /// </summary>
    public Image backgroundImage;

    /// <summary>
    /// reference to its parent datagrid
    /// </summary>
    public Datagrid parentDatagrid;

    /// <summary>
    /// The original background color
    /// </summary>
    public Color backgroundColor;

    #region RectTransform

    /// <summary>
    /// Serialized so the prefab can wire it. Nothing in Cell assigns it at runtime, so
    /// FindCellParent needs it set in the prefab.
    /// </summary>
    [SerializeField]
    protected RectTransform m_RectTransform;

    public RectTransform rectTransform
    {
        get { return m_RectTransform; }
        set { m_RectTransform = value; }
    }

    
    #endregion

    /// <summary>
    /// Reference to its parent row
    /// </summary>
    public RowData parentRow;

    /// <summary>
    /// Can be defined by the controller
    /// If 0 then takes the column size, or auto if sizeTypeWidth is auto (percentage or value)
    /// </summary>
    public float CustomWidth;

    /// <summary>
    /// Minimum width
    /// </summary>
    public float MinWidth;

    /// <summary>
    /// Width type : auto, custom, percentage
    /// </summary>
    public SizeTypes Width;

    /// <summary>
    /// Can be defined by the controller
    /// If 0 then takes the column size, or auto if sizeTypeWidth is auto (percentage or value)
    /// </summary>
    public float CustomHeight;

    /// <summary>
    /// Minimum height
    /// </summary>
    public float MinHeight;

    /// <summary>
    /// Height type : auto, custom, percentage
    /// </summary>
    public SizeTypes Height;

    /// <summary>
    /// Real width of the cell (should be OK for the MAX too...)
    /// </summary>
    [NonSerialized]
    public float ActualWidth;

    /// <summary>
    /// Real height of the cell
    /// </summary>
    [NonSerialized]
    public float ActualHeight;

    /// <summary>
    /// Index of the column of the cell
    /// </summary>
    [NonSerialized]
    public int ColumnIndex;

    /// <summary>
    /// Unity awake method
    /// </summary>
    void Awake()
    {
        // Keeps an Image assigned in the inspector. Only looks the component up when none was
        // wired.
        if (backgroundImage == null)
        {
            backgroundImage = GetComponent<Image>();
        }
    }

    void Start()
    {
        

    }

    void Update()
    {

    }

    /// <summary>
    /// Method for the pointer enter event of Unty
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover handling dereferences parentRow, parentDatagrid and Columns[ColumnIndex]. Any
        // missing link is logged instead of thrown out of the event system.
        try
        {
            // Rows with no GameObject get no hover feedback, and OnPointerExit skips them the same
            // way.
            if (parentRow.gameObjectAssociated != null)
            {
                switch (parentDatagrid.mouseOver)
                {
                    case MouseOverType.Row:
                        parentRow.gameObjectAssociated.backgroundImage.color = parentDatagrid.gameController.StylesResources.DatagridColorRowHover;
                        break;
                    case MouseOverType.RowAndColumn:
                        parentRow.gameObjectAssociated.backgroundImage.color = parentDatagrid.gameController.StylesResources.DatagridColorRowHover;
                        // Columns can opt out of highlighting. The row is still highlighted in
                        // this mode.
                        if (parentDatagrid.Columns[ColumnIndex].IsColumnHighlightedDisabled == false)
                        {
                            parentDatagrid.HighlightColumn(ColumnIndex);
                        }
                        break;
                    case MouseOverType.Cell:
                        backgroundImage.color = parentDatagrid.gameController.StylesResources.DatagridColorRowHover;
                        break;
                    case MouseOverType.Column:
                        if (parentDatagrid.Columns[ColumnIndex].IsColumnHighlightedDisabled == false)
                        {
                            parentDatagrid.HighlightColumn(ColumnIndex);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Exception pointer enter : " + ex.Message);
        }
    }

    /// <summary>
    /// Method for the pointer exit event of Unty
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {
        // Unlike OnPointerEnter, this has no try/catch. A null parentRow or parentDatagrid throws
        // here.
        if (parentRow.gameObjectAssociated != null)
        {
            switch (parentDatagrid.mouseOver)
            {
                case MouseOverType.Row:
                    // Restores the row's own stored color rather than a style color, so row-level
                    // tints survive hover.
                    parentRow.gameObjectAssociated.backgroundImage.color = parentRow.backgroundColor;
                    break;
                case MouseOverType.RowAndColumn:
                    parentRow.gameObjectAssociated.backgroundImage.color = parentRow.backgroundColor;
                    parentDatagrid.ResetHighlightColumn(ColumnIndex);
                    break;
                case MouseOverType.Cell:
                    // Color takes 0..1 components, so this is white clamped at full intensity. The
                    // zero alpha is what hides the hover tint.
                    backgroundImage.color = new Color(255, 255, 255, 0);
                    break;
                case MouseOverType.Column:
                    parentDatagrid.ResetHighlightColumn(ColumnIndex);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Method for the pointer click event of Unty
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        switch (parentDatagrid.selectionMode)
        {
            case SelectionMode.Row:
                // Clears every row first, so at most one row stays selected after a click.
                parentDatagrid.UnSelectAll();
                parentRow.Select();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Finds the appropriate cell parent depending on the cell index (and other ?)
    /// Frozen and free are actually the only "simple" choice yet
    /// </summary>
    /// <param name="columnIndex"></param>
    public void FindCellParent(int columnIndex)
    {
        // columnIndex is zero-based and FrozenColumns is a count. With FrozenColumns = 2, indices
        // 0 and 1 go to CellsFrozen and index 2 goes to CellsFree.
        if ((columnIndex + 1) <= parentDatagrid.FrozenColumns)
        {
            // worldPositionStays is false, so the cell keeps its local layout values under the new
            // parent.
            rectTransform.SetParent(parentDatagrid.CellsFrozen.gameObject.transform, false);
        }
        else
        {
            rectTransform.SetParent(parentDatagrid.CellsFree.gameObject.transform, false);
        }
    }

    /// <summary>
    /// Executed when the resolution of the screen changes
    /// </summary>
    /// <param name="newWidth"></param>
    /// <param name="newHeight"></param>
    public virtual void OnResolutionChanged(double newWidth, double newHeight)
    {

    }

    /// <summary>
    /// Return the width of the cell
    /// </summary>
    public virtual float CalculateWidth()
    {
        // The base cell has no content to measure. Subclasses return margins plus their control
        // size.
        return 0f;
    }

    /// <summary>
    /// Return the height of the cell
    /// </summary>
    public virtual float CalculateHeight()
    {
        return 0f;
    }

    /// <summary>
    /// Name of the class
    /// </summary>
    public virtual String ClassName
    {
        get { return "Cell"; }
    }

    public virtual void SetSize(float cellWidth, float cellHeight)
    {

    }

    /// <summary>
    /// Unselect the cell and it's data
    /// </summary>
    public virtual void UnSelect()
    {
    }

    /// <summary>
    /// Select the cell and it's data
    /// </summary>
    public virtual void Select()
    {
    }

    /// <summary>
    /// The base only records the row. Subclasses also bind their data and refresh the control.
    /// </summary>
    public virtual void SetValue(CellData cellData, RowData parentRow)
    {
        this.parentRow = parentRow;
    }

    /// <summary>
    /// For subclasses whose size changes. It only marks the grid dirty, and a cell not yet attached
    /// to a grid is ignored.
    /// </summary>
    protected void OnSizeChanged()
    {
        if (parentDatagrid != null)
        {
            parentDatagrid.SetDirty();
        }
    }
}
