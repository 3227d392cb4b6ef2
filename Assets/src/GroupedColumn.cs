/*
 * A header cell that spans several linked columns of a parent grid, showing an upper-cased label
 * and an optional tooltip. Init and OnResolutionChanged only style and size the header when the
 * parent grid, its game controller and its style resources are all set, and Init ends by running
 * the same sizing as a resolution change. SetSize stretches the header down to fit its text, and
 * GetWidthHeader sums the widths of the linked columns. FindColumnParent places the header under
 * the grid's frozen or free header container. Pointer enter and exit swap the hover colour and
 * show or hide the tooltip.
 */
using Assets.Scripts.UIElements;
using LibTRANSVERSE.Helper;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using System;


public class GroupedColumn : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    [SerializeField] RectTransform m_RectTransform;
    public string ColumnName;
    public string ColumnDisplayName;
    public System.Object ColumnTooltip;
    
    public ExtendedTextController textController;
    public Datagrid parentDatagrid;
    
    public RectTransform separator;

    /// <summary>
    /// Runtime-only width, set by the caller before SetSize, which uses it as the horizontal extent
    /// of the text margins.
    /// </summary>
    [NonSerialized]
    public float ActualWidth;
    /// <summary>
    /// Only a string or a GameObject is shown; a value of any other type is ignored by
    /// DisplayTooltip.
    /// </summary>
    public System.Object Tooltip;

    /// <summary>
    /// Must hold at least one column before FindColumnParent runs, since Max on an empty sequence
    /// throws.
    /// </summary>
    [NonSerialized]
    public List<Column> ColumnsLinked;


    // ****************************
    // PROPERTIES
    // ****************************
    public RectTransform rectTransform
    {
        get { return this.m_RectTransform; }
        set { this.m_RectTransform = value; }
    }


    // ****************************
    // METHODS
    // ****************************
    void Awake()
    {
        
    }


    public void Init()
    {
        if (this.parentDatagrid != null &&
            this.parentDatagrid.gameController != null &&
            this.parentDatagrid.gameController.StylesResources != null)
        {
            this.SetText();
            this.textController.TextColor = this.parentDatagrid.gameController.StylesResources.ColorText;
            OnResolutionChanged((double)Screen.width, (double)Screen.height);
        }
        else
        {
            Debug.Log("GameControllerReference not set, " + this.name);
        }
    }


    public void SetText()
    {
        // ColumnDisplayName must be non-null here, because ToUpper is called on it directly.
        this.textController.SetText(this.ColumnDisplayName.ToUpper(), true, true);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// A string tooltip goes to the controller as text and a GameObject tooltip as content, both
    /// anchored to the given rect.
    /// </summary>
    void DisplayTooltip(RectTransform transform)
    {
        if ((this.Tooltip != null))
        {
            //Set tooltip text
            if (this.Tooltip is string)
            {
                this.parentDatagrid.gameController.ShowTooltip(Convert.ToString(this.Tooltip), transform, 0.0f);
            }
            else if (this.Tooltip is GameObject)
            {
                this.parentDatagrid.gameController.ShowTooltip((GameObject)this.Tooltip, transform, 0.0f);
            }
        }
    }


    void HideTooltip()
    {
        // Headers without a tooltip never call the controller's hide on exit.
        if ((this.Tooltip != null))
        {
            this.parentDatagrid.gameController.HideTooltip(true);
        }
    }


    void OnRectTransformDimensionsChange()
    {
      
    }


    public void SetSize()
    {
        // Bottom offset is the text height plus the bottom text margin plus the separator height,
        // negated; for example 20 + 4 + 2 gives -26, so the rect reaches 26 units below its top
        // anchor while the top offset stays 0.
        this.rectTransform.offsetMin = new Vector2(this.rectTransform.offsetMin.x, -(this.textController.TextMeshPro.rectTransform.rect.height + this.parentDatagrid.gameController.StylesResources.MarginTextVertical.Bottom + this.separator.rect.height));  //Bottom
        this.rectTransform.offsetMax = new Vector2(this.rectTransform.offsetMax.x, 0);       //Top

        // Fits the label inside the cell margins across ActualWidth, so ActualWidth must already
        // be current.
        Thickness.ApplyMarginToRectTransform(this.textController.TextMeshPro.rectTransform, MarginTypes.MarginCellDatagrid, 0f, this.ActualWidth, 0f, this.textController.TextMeshPro.rectTransform.rect.y, this.ActualWidth, this.textController.TextMeshPro.rectTransform.rect.y);
    }


    public void FindColumnParent()
    {
        // ColumnIndex is zero-based, so +1 turns the highest index into a column count; with
        // FrozenColumns 2, linked indices 0 and 1 give 2 ≤ 2 and a frozen parent, while indices 1
        // and 2 give 3 and a free parent.
        if (this.ColumnsLinked.Max(u => u.ColumnIndex)+1 <= this.parentDatagrid.FrozenColumns)
        {
            // Set frozen parent
            this.rectTransform.SetParent(this.parentDatagrid.HeadersGroupedFrozen.gameObject.transform, false);
        }
        else
        {
            // Set free parent
            this.rectTransform.SetParent(this.parentDatagrid.HeadersGroupedFree.gameObject.transform, false);
        }
    }


    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        // ReDraw specificities
        if (this.parentDatagrid != null &&
            this.parentDatagrid.gameController != null &&
            this.parentDatagrid.gameController.StylesResources != null)
        {
            this.SetSize();

            // Font size is reset to the normal size on each resolution change, after sizing.
            this.textController.FontSize = FontSizes.Normal;
        }
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        if (this.parentDatagrid != null &&
            this.parentDatagrid.gameController != null &&
            this.parentDatagrid.gameController.StylesResources != null)
        {
            this.textController.TextColor = this.parentDatagrid.gameController.StylesResources.ColorTextButtonHover;

            this.DisplayTooltip(this.textController.TextMeshPro.rectTransform);
        }
    }


    public void OnPointerExit(PointerEventData eventData)
    {
        if (this.parentDatagrid != null &&
            this.parentDatagrid.gameController != null &&
            this.parentDatagrid.gameController.StylesResources != null)
        {
            this.textController.TextColor = this.parentDatagrid.gameController.StylesResources.ColorText;

            this.HideTooltip();
        }
    }


    public float GetWidthHeader()
    {
        // If any linked column is hidden, the whole header collapses to 0; otherwise visible
        // widths are summed, for example 100 + 80 = 180.
        return (this.ColumnsLinked.Where(u => u.IsVisible == false).Count() > 0) ? 0 : this.ColumnsLinked.Where(u => u.IsVisible == true).Sum(u => u.ActualWidth);
    }
}
