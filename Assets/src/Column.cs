/*
 * A header column of a datagrid. It shows an uppercased display name and reacts to pointer hover
 * by changing the cursor, the text color and a tooltip. Each click moves to the next sort
 * direction and asks the parent datagrid to sort. Styling comes from
 * parentDatagrid.gameController.StylesResources, and the init, resolution and hover handlers do
 * nothing useful when any link in that chain is null. Sort state is held in _currentSort, and each
 * place that changes it then calls UpdateSortingArrow. GetWidthHeader reports a header width built
 * from the text, the arrow and the margins.
 */
using System;
using Assets.Scripts.UIElements;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A column in the datagrid.
/// </summary>
public class Column : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// The RectTrasform attached to the column GameObject.
    /// </summary>
    [SerializeField]
    RectTransform m_RectTransform;

    /// <summary>
    /// Internal name or a property to which this column is binded.
    /// </summary>
    public string ColumnName;

    /// <summary>
    /// Display name of the column.
    /// Can be left empty for columns without the header.
    /// </summary>
    public string ColumnDisplayName;

    /// <summary>
    /// Tooltip of the column.
    /// If specified, player will see tooltip when hovering over the corresponding column in the header.
    /// </summary>
    public object Tooltip;

    /// <summary>
    /// Direction used by the first click while the column is unsorted; later clicks only toggle
    /// between Ascending and Descending.
    /// </summary>
    public SortType DefaultSortDirection;

    public ExtendedTextController textController;
    public Image arrowSort;

    public Datagrid parentDatagrid;

    [SerializeField]
    private bool m_isVisible = true;

    public bool CanBeSorted = true;

    /// <summary>
    /// Null means the column is unsorted, and the arrow is then hidden.
    /// </summary>
    private SortType? _currentSort;
    public SortType? CurrentSort { get { return _currentSort; } }

    /// <summary>
    /// Width of the column in pixels.
    /// </summary>
    public float CustomWidth;

    /// <summary>
    /// Lower bound applied by GetWidthHeader for every size type.
    /// </summary>
    public float MinWidth;
    /// <summary>
    /// Custom makes the header width ignore the text size; Auto makes a change in arrow visibility
    /// mark the datagrid dirty.
    /// </summary>
    public SizeTypes Width;

    /// <summary>
    /// Prevent the column being highlighted when the mouse hovers the column.
    /// </summary>
    public bool IsColumnHighlightedDisabled;

    /// <summary>
    /// Not serialized, so it must be assigned at runtime before SetSize uses it.
    /// </summary>
    [NonSerialized]
    public float ActualWidth;

    /// <summary>
    /// Index of the column.
    /// </summary>
    [NonSerialized]
    public int ColumnIndex;

    /// <summary>
    /// Is the column visible in the datagrid?
    /// </summary>
    [SerializeField]
    public bool IsVisible { get { return m_isVisible; } set { m_isVisible = value; SetDirty(); } }

    public RectTransform rectTransform
    {
        get
        {
            return m_RectTransform;
        }
        set { m_RectTransform = value; }
    }

    /// <summary>
    /// Needs parentDatagrid with a gameController and StylesResources; without them it only logs,
    /// and the header text is never set.
    /// </summary>
    public void Init()
    {
        if (parentDatagrid != null && parentDatagrid.gameController != null && parentDatagrid.gameController.StylesResources != null)
        {
            SetText();
            this.textController.TextColor = parentDatagrid.gameController.StylesResources.ColorText;
            // Applies the font size right away, through the same path used for a later resolution
            // change.
            OnResolutionChanged(Screen.width, Screen.height);
        }
        else
        {
            Debug.Log("GameControllerReference not set, " + this.name);
        }
    }

    public void SetText()
    {
        textController.SetText(ColumnDisplayName.ToUpper(), true, true);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    void OnRectTransformDimensionsChange()
    {
    }

    /// <summary>
    /// Applies the cell margin to the text rect across ActualWidth, so it gives a correct fit only
    /// after ActualWidth holds the column's final width.
    /// </summary>
    public void SetSize()
    {
        // fit the text into the datagrid cell
        Thickness.ApplyMarginToRectTransform(textController.m_TextMeshPro.rectTransform, MarginTypes.MarginCellDatagrid,
                                                0f, ActualWidth, 0f, textController.m_TextMeshPro.rectTransform.rect.y,
                                                ActualWidth, textController.m_TextMeshPro.rectTransform.rect.y, null, null);
    }

    /// <summary>
    /// Tooltip is an object: a string shows a text tooltip, a GameObject shows that object, and any
    /// other type shows nothing.
    /// </summary>
    private void DisplayTooltip(RectTransform transform)
    {
        if (Tooltip != null)
        {
            if (Tooltip is string)
            {
                parentDatagrid.gameController.ShowTooltip(Convert.ToString(Tooltip), transform, 0);
            }
            else if (Tooltip is GameObject)
            {
                parentDatagrid.gameController.ShowTooltip((GameObject)Tooltip, transform, 0);
            }
        }
    }

    private void HideTooltip()
    {
        // HideTooltip is called only for columns that have a Tooltip set.
        if (Tooltip != null)
        {
            parentDatagrid.gameController.HideTooltip(true);
        }
    }

    /// <summary>
    /// ColumnIndex is zero-based. With FrozenColumns = 2, indices 0 and 1 satisfy the check and go
    /// under HeadersFrozen, while index 2 onward goes under HeadersFree.
    /// </summary>
    internal void FindColumnParent()
    {
        if (ColumnIndex + 1 <= parentDatagrid.FrozenColumns)
        {
            // Passing false keeps the header's local position, rotation and scale rather than its
            // world placement.
            rectTransform.SetParent(parentDatagrid.HeadersFrozen.gameObject.transform, false);
        }
        else
        {
            rectTransform.SetParent(parentDatagrid.HeadersFree.gameObject.transform, false);
        }
    }

    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        if (parentDatagrid != null && parentDatagrid.gameController != null && parentDatagrid.gameController.StylesResources != null)
        {
            this.textController.FontSize = FontSizes.Normal;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (parentDatagrid != null && parentDatagrid.gameController != null && parentDatagrid.gameController.StylesResources != null)
        {
            // Only sortable columns show the hand cursor; the hover color and the tooltip apply to
            // all columns.
            if (CanBeSorted)
            {
                GameController.This.StylesResources.SetCursor(CursorState.Hand);
            }
            textController.TextColor = parentDatagrid.gameController.StylesResources.ColorTextButtonHover;
            DisplayTooltip(textController.transform as RectTransform);
        }
        return;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (parentDatagrid != null && parentDatagrid.gameController != null && parentDatagrid.gameController.StylesResources != null)
        {
            if (CanBeSorted)
            {
                parentDatagrid.gameController.StylesResources.SetDefaultCursor();
            }
            textController.TextColor = parentDatagrid.gameController.StylesResources.ColorText;

            Rect arrowSortCurrent = (arrowSort.transform as RectTransform).rect;
            arrowSortCurrent.x = -parentDatagrid.gameController.StylesResources.MarginEcartControls.Left;

            HideTooltip();
        }
        return;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Cycle: null becomes DefaultSortDirection, Ascending becomes Descending, and Descending
        // becomes Ascending.
        if (CanBeSorted && parentDatagrid != null)
        {
            SortType? newSorting = CurrentSort;
            if (newSorting == null)
            {
                newSorting = DefaultSortDirection;
            }
            else if (newSorting == SortType.Ascending)
            {
                newSorting = SortType.Descending;
            }
            else if (newSorting == SortType.Descending)
            {
                newSorting = SortType.Ascending;
            }

            // The datagrid sorts before _currentSort and the arrow are updated, so Sort still sees
            // the previous CurrentSort.
            parentDatagrid.Sort(this, newSorting.Value);
            _currentSort = newSorting;
            UpdateSortingArrow();
        }
        return;
    }

    /// <summary>
    /// A hidden column reports 0. Otherwise, with text 80, small margin 4, arrow 12 and left margin
    /// 10, an active sort gives 106, and MinWidth 50 with CustomWidth 0 returns 106. A Custom
    /// column with CustomWidth 120 and MinWidth 150 returns 150.
    /// </summary>
    public float GetWidthHeader()
    {
        if (!IsVisible)
        {
            return 0;
        }

        float dimensionsControlsWithSorterPatch;
        {
            float widthText = textController.m_TextMeshPro.rectTransform.rect.width;
            float widthSorterElement;
            // Space for the arrow is counted only while a sort is active, matching when
            // UpdateSortingArrow shows it.
            if (CanBeSorted && CurrentSort != null)
            {
                widthSorterElement = parentDatagrid.gameController.StylesResources.MarginEcartControlsSmall.Left + arrowSort.rectTransform.rect.width;
            }
            else
            {
                widthSorterElement = 0;
            }
            dimensionsControlsWithSorterPatch = widthText + widthSorterElement + parentDatagrid.gameController.StylesResources.MarginLeftControls.Left;
        }
        // Custom width skips the text measurement entirely, so the text may not fit.
        if (Width == SizeTypes.Custom)
        {
            return Math.Max(MinWidth, CustomWidth);
        }

        return Math.Max(MinWidth, Math.Max(dimensionsControlsWithSorterPatch, CustomWidth));
    }

    /// <summary>
    /// Forwards to the datagrid and does nothing while parentDatagrid is unassigned.
    /// </summary>
    void SetDirty()
    {
        if (parentDatagrid != null)
        {
            parentDatagrid.SetDirty();
        }
    }

    /// <summary>
    /// Clears the indicator without calling Datagrid.Sort, so the row order is left as it is.
    /// </summary>
    public void ResetSorting()
    {
        _currentSort = null;
        UpdateSortingArrow();
    }

    private void UpdateSortingArrow()
    {
        // Visibility is read before and after the change so a relayout is requested only when it
        // actually flips.
        bool oldArrowVisible = arrowSort.gameObject.activeInHierarchy;

        if (_currentSort.HasValue)
        {
            switch (_currentSort.Value)
            {
                case SortType.Ascending:
                    arrowSort.gameObject.SetActive(true);
                    arrowSort.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
                    break;
                case SortType.Descending:
                    arrowSort.gameObject.SetActive(true);
                    arrowSort.transform.localRotation = new Quaternion(0f, 0f, 90.0f, 0f);
                    break;
                default:
                    break;
            }
        }
        else
        {
            arrowSort.gameObject.SetActive(false);
        }

        bool newArrowVisible = arrowSort.gameObject.activeInHierarchy;

        if (newArrowVisible != oldArrowVisible)
        {
            // Only Auto columns need a relayout, because only their width in GetWidthHeader
            // depends on the arrow.
            if (Width == SizeTypes.Auto)
            {
                SetDirty();
            }
        }
    }

    /// <summary>
    /// With sortColumn false, only the state and the arrow change, and Datagrid.Sort is not
    /// triggered.
    /// </summary>
    public void SetSorting(SortType sortType, bool sortColumn = true)
    {
        _currentSort = sortType;
        UpdateSortingArrow();

        if (sortColumn)
        {
            parentDatagrid.Sort(this, sortType);
        }
    }
}
