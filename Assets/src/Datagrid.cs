using Assets.Scripts.UIElements;
using LibCONSTANTES;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "Datagrid" is a "manual grid" equivalent (see the description of "Grid" below to know what it is)
/// But with a huge difference :
/// - the rows are instantiated only if they are visible. It's a hugely important feature, because it means it has good performance
///     even with a huge amount of rows, which will always be the case when we display a list of logs. A manual gris is
///     much more performant if you don't have a lot of elements.
///     
/// "Grid" is a way to display list of items in a grid. It works with rows and columns, which means that every element in a grid is a cell.
/// It's really important to know how a grid works. A grid is here to help you position all the UI elements, but(!!!) you can't edit directly
/// the position of UI elements into cells.
/// 
/// This is a manual grid because you're always able to define the number of columns and rows which is not
/// possible with a classic Grid which is a Unity functionality.
/// </summary>
public class Datagrid : MonoBehaviour, IUIComponent
{

    #region Properties exposed to Unity Editor

    /// <summary>
    /// Displays an horizontal separator under the headers or not.
    /// It is helpful when headers are icons and the column size does not match the header size
    /// (we then see the icons of the two columns just at left of the separator).
    /// </summary>
    [SerializeField] private bool _areHeadersVisible = true;
    /// <summary>
    /// If true, each row of the datagrid has the same height.
    /// Set this boolean to true in order to spare rendering CPU consumption.
    /// </summary>
    [SerializeField] public bool AreAllTheRowsTheSameHeight = true;

    /// <summary>
    /// Contains a "Column" per column.
    /// </summary>
    private List<Column> columns;

    /// <summary>
    /// The game controller.
    /// </summary>
    public GameController gameController = null;
    /// <summary>
    /// The selection mode
    /// </summary>
    public SelectionMode selectionMode;
    /// <summary>
    /// The list of rows, containing all rows ever added.
    ///  (<see cref="RowsFiltered"/> for the rows actually displayed)
    /// </summary>
    public List<RowData> Rows;
    /// <summary>
    /// The list of rows to display.
    /// </summary>
    public List<RowData> RowsFiltered;
    /// <summary>
    /// A column prefab : a "manual grid" is composed of columns. <see cref="Column"/>
    /// </summary>
    public Column columnTemplate;
    /// <summary>
    /// A column prefab : a "manual grid" is composed of columns. <see cref="GroupedColumn"/>
    /// </summary>
    public GroupedColumn groupedColumnTemplate;
    /// <summary>
    /// Horizontal separator image under headers, just at left of vertical scrollbar.
    /// </summary>
    public GameObject SeparatorHorizontal;
    /// <summary>
    /// A GameObject that contains all headers not frozen and frozen.
    /// </summary>
    public GameObject Headers;
    /// <summary>
    /// A GameObject that contains headers that are not frozen.
    /// </summary>
    public GameObject HeadersFree;
    /// <summary>
    /// A GameObject that contains headers that are frozen.
    /// </summary>
    public GameObject HeadersFrozen;
    /// <summary>
    /// A GameObject that contains grouped headers that are not frozen.
    /// </summary>
    public GameObject HeadersGroupedFree;
    /// <summary>
    /// A GameObject that contains grouped headers that are frozen.
    /// </summary>
    public GameObject HeadersGroupedFrozen;
    /// <summary>
    /// A GameObject that contains all grouped headers.
    /// </summary>
    public GameObject HeadersGroupedParent;
    /// <summary>
    /// A GameObject that contains rows (which are contains cells which are contains datas).
    /// </summary>
    public GameObject RowsParent;
    /// <summary>
    /// A GameObject that contains rows that have frozen cells.
    /// </summary>
    public GameObject CellsFrozen;
    /// <summary>
    /// A GameObject that contains rows that have not frozen cells.
    /// </summary>
    public GameObject CellsFree;
    /// <summary>
    /// An enumeration containing the type of element that is under the mouse.
    /// Could be a header or a row.
    /// </summary>
    public MouseOverType mouseOver;
    /// <summary>
    /// The default background of a datagrid's row.
    /// </summary>
    public Color RowBackground;
    /// <summary>
    /// The alternate background of a datagrid's row.
    /// (if RowBackground is at "null", exactly 1 row on 2 is colored with AlternateRowBackground)
    /// </summary>
    public Color AlternateRowBackground;
    /// <summary>
    /// Datagrid's event when a row is selected.
    /// </summary>
    public DatagridRowSelectedEvent DatagridRowSelectedEvent = new DatagridRowSelectedEvent();

    #endregion


    /// <summary>
    /// When true, sizes and positions of all cells, columns, headers and rows will be updated.
    /// </summary>
    private bool _mustUpdateLayout;

    /// <summary>
    /// When true, only columns will be updated.
    /// Used only for columns, because they usually stay the same width and do not need to be resizes.
    /// </summary>
    private bool _mustUpdateColumns;

    /// <summary>
    /// When true, headers and never destroyed rows will be updated.
    /// Used when a filter has changed.
    /// </summary>
    private bool _mustUpdateFilters;

    /// <summary>
    /// The vertical scroll rect.
    /// </summary>
    public ScrollRect scrollRectVertical;
    /// <summary>
    /// The horizontal scroll rect.
    /// </summary>
    public ScrollRect scrollRectHorizontal;
    /// <summary>
    /// The horizontal scroll rect of headers.
    /// </summary>
    public ScrollRect scrollRectHorizontalHeaders;
    /// <summary>
    /// The horizontal scroll rect of grouped headers.
    /// </summary>
    public ScrollRect scrollRectHorizontalGroupedHeaders;
    
    /// <summary>
    /// The number of columns that are frozen. This number must be inferior to the total number of columns.
    /// If it equals 0, no columns will be frozen.
    /// <para>Don't modify this value directly. Use the setter instead.</para>
    /// </summary>
    [UnityEngine.SerializeField]
    private int _frozenColumns;

    /// <summary>
    /// The selected row or null if no row is currently selected.
    /// </summary>
    [NonSerialized]
    public RowData SelectedRow = null;
    
    /// <summary>
    /// A list of grouped column in the datagrid.
    /// </summary>
    [NonSerialized] public List<GroupedColumn> GroupedColumns;

    /// <summary>
    /// A list of rows that are pooled <see cref="PooledRow"/>
    /// </summary>
    [NonSerialized] public List<PooledRow> _pooledRows;

    /// <summary>
    /// Is pooling activated or not for rows ?
    /// </summary>
    public bool UsePoolingForRows = false;

    private object _scrollToElement = null;
    private Tuple<int, SortType?, float> _stateToSet = null;
    private float _maxYVisible = 0f;
    private float _minYVisible = 0f;

    /// <summary>
    /// The proportional columns that the layout hid for lack of width; a later layout that has the width shows them again.
    /// </summary>
    private readonly HashSet<Column> _columnsHiddenForWidth = new HashSet<Column>();

    /// <summary>
    /// The row under the mouse.
    /// </summary>
    [NonSerialized]
    public Row RowHighlighted;

    /// <summary>
    /// The column under the mouse.
    /// </summary>
    [NonSerialized]
    public Column ColumnHighlighted;
    private bool isFirstUpdate;

    /// <summary>
    /// The textbox Filter.
    /// </summary>
    public TextboxController TextboxFilter;
    /// <summary>
    /// The cell filtered by textbox.
    /// </summary>
    public int[] CellFiltered;
    /// <summary>
    /// The text to display when there are no datas.
    /// </summary>
    public ExtendedTextController TextNoDatas;
    /// <summary>
    /// The text displayed when there are no datas.
    /// </summary>
    public string TextDisplayedWhenNoDatas = null;
    public float DefaultHorizontalScrollbar = 0f;
    public float DefaultVerticalScrollbar = 1f;

    /// <summary>
    /// Enables or not the drag and drop for the datagrig/.
    /// </summary>
    public bool IsDragAndDropEnabled = false;

    /// <summary>
    /// Gets the columns list.
    /// </summary>
    public List<Column> Columns
    {
        get
        {
            return this.columns;
        }
    }

    /// <summary>
    /// The priority of this UI Element.
    /// <para>Always normal</para>
    /// </summary>
    public ComponentPriority Priority
    {
        get { return ComponentPriority.Normal; }
    }

    /// <summary>
    /// Gets or sets the number of columns that are frozen (it means they don't slide with scroll bar)
    /// </summary>
    public int FrozenColumns
    {
        get { return this._frozenColumns; }
        set { this.SetDirty(); this._frozenColumns = value; }
    }

    /// <summary>
    /// Displays an horizontal separator under the headers or not.
    /// It is helpful when headers are icons and the column size does not match the header size
    /// (we then see the icons of the two columns just at left of the separator).
    /// </summary>
    public bool AreHeadersVisible
    {
        get
        {
            return this._areHeadersVisible;
        }
        set
        {
            this._areHeadersVisible = value;
            this.DisplayOrNotHeaders();
        }
    }

    public int SelectedIndex
    {
        get
        {
            if (SelectedRow == null || SelectedRow.AssociatedObject == null)
            {
                return -1;
            }
            // Rows are matched by reference on the associated object, so a row with the same
            // object gives the first match.
            return Rows.FindIndex(u => u.AssociatedObject == SelectedRow.AssociatedObject);
        }
    }

    /// <summary>
    /// Is called at first initialization of the datagrid, often by a manager.
    /// </summary>
    private void Awake()
    {
        if (this.gameController == null)
        {
            this.gameController = GameController.This;
        }

        if (this.columns == null)
        {
            this.columns = new List<Column>();
        }

        if (this.GroupedColumns == null)
        {
            GroupedColumns = new List<GroupedColumn>();
        }


        if (this.gameController != null)
        {
            if (gameController.StylesResources != null)
            {
                this.RowBackground = this.gameController.StylesResources.DatagridRowBackground;
                this.AlternateRowBackground = this.gameController.StylesResources.DatagridRowBackgroundAlternate;

                DisplayOrNotHeaders();
            }
        }

        if (this._pooledRows == null && this.UsePoolingForRows)
        {
            this._pooledRows = new List<PooledRow>();
        }
    }

    /// <summary>
    /// Is called just after Awake, often by a manager.
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// Is called at each frame if the object is visible.
    /// </summary>
    private void Update()
    {
    }

    /// <summary>
    /// Is called at each frame, after Update.
    /// If an update has been asked, it is made after the Update function has been called.
    /// It can avoid several updates in one frame for nothing to do. It limits the number of updates
    /// per frame to 1.
    /// </summary>
    private void LateUpdate()
    {
        // Only one kind of update runs per frame, in this order of priority; lower requests wait
        // until the higher ones are done.
        if (this._mustUpdateLayout)
        {
            this.UpdateLayout(false);
        }
        else if (this._mustUpdateColumns)
        {
            this.UpdateLayoutColumns();
        }
        else if (this._mustUpdateFilters)
        {
            this.UpdateFiltering();
        }
        else if (this._scrollToElement != null)
        {
            ScrollToElement();
        }
        else if (this._stateToSet != null)
        {
            scrollRectVertical.verticalScrollbar.value = this._stateToSet.Item3;
            _stateToSet = null;
        }

    }

    /// <summary>
    /// Called every time the transform is updated, ie if you change the width or the height of the
    /// grid, or if you move the grid.
    /// </summary>
    private void OnRectTransformDimensionsChange()
    {
        this.SetDirty();
    }

    /// <summary>
    /// Asks an update to the datagrid at the next frame.<para/>
    /// This is really important to ask for an update instead of directly applying the update. That's because it the same frame, it's quite common to have many
    /// updates. For instance, having a new row means that you have to update the size of the rows, of the columns and potentially of the datagrid itself.<para/>
    /// When you ask for a dirty, the datagrid will update only latter, at the beginning of the next frame and you'll have only 1 update instead of 3
    /// for instance.
    /// </summary>
    public void SetDirty()
    {
        this._mustUpdateLayout = true;
    }

    /// <summary>
    /// Displays or not the headers. Used when AreHeadersVisible becomes false, the headers are existing but desactivated.
    /// </summary>    
    private void DisplayOrNotHeaders()
    {
        if (this.AreHeadersVisible)
        {
            HeadersGroupedParent.SetActive(true);
            this.Headers.SetActive(true);
            this.SeparatorHorizontal.SetActive(true);
        }
        else
        {
            HeadersGroupedParent.SetActive(false);
            this.Headers.SetActive(false);
            this.SeparatorHorizontal.SetActive(false);
        }
    }

    /// <summary>
    /// Updates the width and the height of all columns and rows.
    /// </summary>    
    /// <param name="isAfterSort">True when the update follows a sort, so that pooled rows are repositioned.</param>
    private void UpdateLayout(bool isAfterSort = false)
    {
        try
        {
            if (this.Columns == null || this.Columns.Count == 0)
            {
                return;
            }

            // The flags are cleared before the work, so a call to SetDirty made while laying out
            // asks for one more pass on a later frame.
            this._mustUpdateLayout = false;
            this._mustUpdateColumns = false;

            // Top and bottom left corner of the datagrid
            float valueScrollBarHorizontal = isFirstUpdate ? DefaultHorizontalScrollbar : scrollRectHorizontal.horizontalNormalizedPosition;
            float valueScrollBarVertical = isFirstUpdate ? DefaultVerticalScrollbar : scrollRectVertical.verticalNormalizedPosition;

            var parentGrid = GetComponent<ExtendedGrid>();

            float totalWidth = parentGrid.Columns.Take(1).Sum(u => u.ActualWidth);
            // The heights of the parent ExtendedGrid's first four layout rows (fewer if it has fewer)
            // are summed for the grid height; with no width or height yet the layout is
            // skipped and stays requested for a later frame.
            float totalHeight = parentGrid.Rows.Take(4).Sum(u => u.ActualHeight);

            if (totalHeight == 0 || totalWidth == 0)
            {
                this._mustUpdateLayout = true;
                return;
            }

            float totalWidthFrozen = 0f;
            this.FilterRows();
            this._mustUpdateFilters = false;
            this.CalculateColumnsSize(totalWidth, ref totalWidthFrozen);
            float totalWidthColumnsNotFrozen = Columns.Sum(u => u.ActualWidth) - totalWidthFrozen;


            // Rows start 1 below the top of the content; currentY grows by each row height plus
            // the row margin plus 2.
            float currentY = 1f;
            CalculateRowsSize();
            SetPositionCellsAndRows(totalWidthFrozen, ref currentY);
           
            // Pooling can create cell objects that the first layout pass could not place, so rows
            // and cells are placed a second time from the top.
            if (TakeCareOfRowPooling(isAfterSort))
            {
                currentY = 1f;
                SetPositionCellsAndRows(totalWidthFrozen, ref currentY);
            }

            if(!this.AreHeadersVisible)
            {
                Headers.SetActive(false);
                HeadersGroupedParent.SetActive(false);
            }
            
            // On the first layout, or when the view was at the top, it is kept at the top so rows
            // added later stay in view from the first row.
            if (isFirstUpdate || valueScrollBarVertical == 1)
            {
                scrollRectVertical.verticalScrollbar.value = 1f;
            }
            isFirstUpdate = false;

            this.scrollRectVertical.verticalNormalizedPosition = valueScrollBarVertical;
            // If the scroll rect did not accept the restored positions, for example because the
            // content is not yet tall enough, the next layout restores them again from the
            // defaults.
            if (this.scrollRectVertical.verticalNormalizedPosition != valueScrollBarVertical ||
                this.scrollRectHorizontal.horizontalNormalizedPosition != valueScrollBarHorizontal)
            {
                isFirstUpdate = true;
            }
            this.SetSizeScrollbarVertical(currentY);
            RefreshScrollbarHorizontal(totalWidth, totalWidthColumnsNotFrozen, totalWidthFrozen, valueScrollBarHorizontal);
        }
        catch (Exception exc)
        {
            Monitoring.Exception(exc, this.GetType() + ">" + MethodInfoHelper.GetCurrentMethod("UpdateLayout"));
        }       
    }

    /// <summary>
    /// Refreshes the horizontal scrollbar and rethinks the grid because of that scrollbar (force repositionning of columns and datas).
    /// </summary>
    /// <param name="totalWidth">The total width of the datagrid.</param>
    /// <param name="totalWidthColumnsNotFrozen">The total width of not frozen columns.</param>
    /// <param name="totalWidthFrozen">The total width of frozen columns.</param>
    /// <param name="valueScrollBarHorizontal">The horizontal scrollbar value.</param>
    private void RefreshScrollbarHorizontal(float totalWidth, float totalWidthColumnsNotFrozen, float totalWidthFrozen, float valueScrollBarHorizontal)
    {
        // Horizontal Scrollbar
        try
        {
            // When the columns are narrower than the grid nothing can scroll horizontally, so
            // content offsets go back to zero and only the viewports are moved past the frozen
            // columns.
            if (totalWidth > totalWidthColumnsNotFrozen + totalWidthFrozen)
            {
                this.scrollRectHorizontal.content.offsetMin = new Vector2(0, 0);
                this.scrollRectHorizontal.content.offsetMax = new Vector2(0, 0);

                ((this.scrollRectHorizontal.viewport.transform as RectTransform)).offsetMin = new Vector2(0, 0);
                scrollRectHorizontalGroupedHeaders.content.offsetMin = new Vector2(0, scrollRectHorizontalGroupedHeaders.content.offsetMin.y);
                scrollRectHorizontalGroupedHeaders.content.offsetMax = new Vector2(0, scrollRectHorizontalGroupedHeaders.content.offsetMax.y);

                RectTransform headerRect = (scrollRectHorizontalHeaders.viewport.transform as RectTransform);
                headerRect.offsetMin = new Vector2(totalWidthFrozen, headerRect.offsetMin.y);
                headerRect.offsetMax = new Vector2(totalWidth, headerRect.offsetMax.y);

                ((this.scrollRectHorizontal.viewport.transform as RectTransform)).offsetMin = new Vector2(totalWidthFrozen, 0);

                if (GroupedColumns.Count > 0)
                {
                    var maxHeaderGroupedHeight = GroupedColumns.Max(u => u.rectTransform.rect.height);
                    if(maxHeaderGroupedHeight>0)
                    {
                        RectTransform gRect = (scrollRectHorizontalGroupedHeaders.viewport.transform as RectTransform);
                        gRect.offsetMin = new Vector2(totalWidthFrozen, -GroupedColumns.Max(u => u.rectTransform.rect.height));
                        gRect.offsetMax = new Vector2(gRect.offsetMax.x, 0);
                    }
                    else
                    {
                        SetDirty();
                    }
                }
            }
            else
            {
                this.scrollRectHorizontal.content.offsetMin = new Vector2(0, 0);
                // Otherwise the content is widened by the columns' overflow past the grid width,
                // for the rows and both header rows alike.
                this.scrollRectHorizontal.content.offsetMax = new Vector2(totalWidthFrozen + totalWidthColumnsNotFrozen - totalWidth, 0);

                scrollRectHorizontalGroupedHeaders.content.offsetMin = new Vector2(0, scrollRectHorizontalGroupedHeaders.content.offsetMin.y);
                scrollRectHorizontalGroupedHeaders.content.offsetMax = new Vector2(totalWidthFrozen + totalWidthColumnsNotFrozen - totalWidth, scrollRectHorizontalGroupedHeaders.content.offsetMax.y);

                RectTransform horizontalScrollbarRectTransform = (this.scrollRectHorizontal.horizontalScrollbar.transform as RectTransform);
                horizontalScrollbarRectTransform.offsetMin = new Vector2(totalWidthFrozen, horizontalScrollbarRectTransform.offsetMin.y);

                ((this.scrollRectHorizontal.viewport.transform as RectTransform)).offsetMin = new Vector2(totalWidthFrozen, 0);

                RectTransform headerRect = (this.scrollRectHorizontalHeaders.viewport.transform as RectTransform);
                headerRect.offsetMin = new Vector2(totalWidthFrozen, headerRect.offsetMin.y);
                headerRect.offsetMax = new Vector2(totalWidth, headerRect.offsetMax.y);

                scrollRectHorizontalHeaders.content.offsetMin = new Vector2(0, scrollRectHorizontalHeaders.content.offsetMin.y); ;
                scrollRectHorizontalHeaders.content.offsetMax = new Vector2(totalWidthFrozen + totalWidthColumnsNotFrozen - totalWidth, scrollRectHorizontalHeaders.content.offsetMax.y);

                if (GroupedColumns.Count > 0)
                {
                    var maxHeaderGroupedHeight = GroupedColumns.Max(u => u.rectTransform.rect.height);
                    if (maxHeaderGroupedHeight > 0)
                    {
                        RectTransform gRect = (scrollRectHorizontalGroupedHeaders.viewport.transform as RectTransform);
                        gRect.offsetMin = new Vector2(totalWidthFrozen, -GroupedColumns.Max(u => u.rectTransform.rect.height));
                        gRect.offsetMax = new Vector2(gRect.offsetMax.x, 0);

                    }
                    else
                    {
                        SetDirty();
                    }
                }

                this.scrollRectHorizontal.horizontalScrollbar.value = valueScrollBarHorizontal;
            }

            if (GroupedColumns.Count > 0)
            {
                var maxHeaderGroupedHeight = GroupedColumns.Max(u => u.rectTransform.rect.height);
                // Grouped headers with no height yet have not been laid out by Unity UI, so
                // another layout is asked until their height is known.
                if ( maxHeaderGroupedHeight <= 0 )
                {
                    SetDirty();
                }
            }
        }
        catch (Exception exc)
        {
            Monitoring.Exception(exc, this.GetType() + ">" + MethodInfoHelper.GetCurrentMethod("RefreshScrollbarHorizontal"));
        }       
    }

    /// <summary>
    /// Sets the size of the vertical scrollbar.
    /// </summary>
    /// <param name="currentY">The total height of the datagrid.</param>
    private void SetSizeScrollbarVertical(float currentY)
    {
        float heightVerticalScrollbar = ((RectTransform)scrollRectVertical.verticalScrollbar.transform).rect.height;
        // When all rows fit inside the scrollbar's height the content gets no extra height and is
        // put back at the top.
        if (heightVerticalScrollbar > currentY)
        {
            scrollRectVertical.content.offsetMin = new Vector2(0, 0);
            scrollRectVertical.content.offsetMax = new Vector2(0, 0);
            scrollRectVertical.verticalNormalizedPosition = 1f;
            scrollRectVertical.verticalScrollbar.value = 1f;
        }
        else
        {
            // The content is stretched below the viewport by the rows' total height plus the last
            // row's height plus 5, less the scrollbar height, so the last row can be scrolled
            // fully into view. This reads the last displayed row, so it needs at least one row
            // whenever the rows are taller than the scrollbar.
            scrollRectVertical.content.offsetMin = new Vector2(0, -(currentY + RowsFiltered[RowsFiltered.Count - 1].ActualHeight + 5 - heightVerticalScrollbar));
            scrollRectVertical.content.offsetMax = new Vector2(0, 0);
        }
    }

    /// <summary>
    /// Sets position of cells and rows.
    /// </summary>
    /// <param name="totalWidthFrozen">The total width of cells frozen.</param>
    /// <param name="currentY">The total height of the datagrid.</param>
    private void SetPositionCellsAndRows(float totalWidthFrozen, ref float currentY)
    {
        try
        {
            float heightRows = AreAllTheRowsTheSameHeight && Rows.Count > 0 ? Rows[0].ActualHeight : 0f;
            float oldY = 0f;
            float newY = 0f;

            // Find cells to display
            for (int i = 0; i < Rows.Count; i++)
            {
                if (!Rows[i].IsVisible && Rows[i].gameObjectAssociated != null)
                {
                    Rows[i].gameObjectAssociated.gameObject.SetActive(false);
                }   
            }

            for (int i = 0; i < RowsFiltered.Count; i++)
            {
                // Each row has a 1 gap above and below. Example: currentY 1 and height 20 give
                // oldY -2 and newY -23.
                oldY = -currentY - 1;
                float currentHeight = AreAllTheRowsTheSameHeight ? heightRows : RowsFiltered[i].ActualHeight;
                newY = oldY - currentHeight-1;

                SetCellsOfRow(RowsFiltered[i], i, totalWidthFrozen, newY, oldY);

                RowsFiltered[i].valueY = newY;
                RowsFiltered[i].valueYMax = oldY;

                if (RowsFiltered[i].customBackgroundColor != null)
                {
                    RowsFiltered[i].backgroundColor = (Color)RowsFiltered[i].customBackgroundColor;
                }
                else if (i % 2 == 0)
                {
                    RowsFiltered[i].backgroundColor = this.gameController.StylesResources.DatagridRowBackground;
                }
                else
                {
                    RowsFiltered[i].backgroundColor = this.gameController.StylesResources.DatagridRowBackgroundAlternate;
                }

                // Now that the height is defined, we can instantiate the row if it's not instanced yet
                if (RowsFiltered[i].gameObjectAssociated != null)
                {
                    RowsFiltered[i].gameObjectAssociated.gameObject.SetActive(true);
                    RowsFiltered[i].gameObjectAssociated.rectTransform.offsetMin = new Vector2(0, newY);
                    RowsFiltered[i].gameObjectAssociated.rectTransform.offsetMax = new Vector2(0, oldY);

                    Image im = RowsFiltered[i].gameObjectAssociated.backgroundImage;
                    if (im != null)
                    {
                        im.color = RowsFiltered[i].backgroundColor;
                    }
                }

                currentY += currentHeight + this.gameController.StylesResources.DatagridMarginBetweenRows + 2;
            }
        }
        catch (Exception exc)
        {
            Monitoring.Exception(exc, this.GetType() + ">" + MethodInfoHelper.GetCurrentMethod("SetPositionCellsAndRows"));
        }        
    }

    /// <summary>
    /// Calculates size of rows. If <see cref="AreAllTheRowsTheSameHeight"/> is true, all rows share the same height.
    /// </summary>
    /// <returns>The common height of the rows, or 0 if rows don't share the same height.</returns>
    private float CalculateRowsSize()
    {
        float heightRows = 0f;
        try
        {
            // First estimation of rows height
            for (int i = 0; i < RowsFiltered.Count; i++)
            {
                switch (RowsFiltered[i].Height)
                {
                    case SizeTypes.Auto:
                    case SizeTypes.Preferred:
                        {
                            float height = RowsFiltered[i].MinHeight;
                            var preferredHeight = RowsFiltered[i].Cells.Max(u => u.CalculateHeight());
                            if (preferredHeight > height)
                            {
                                height = preferredHeight;
                            }

                            // If the height is 0, give it a default height if the object is pooled (not instantiated yet)
                            if(height==0 && this.UsePoolingForRows && this._pooledRows.Count == 0)
                            {
                                height = 20;
                            }

                            RowsFiltered[i].ActualHeight = height;
                        }
                        break;
                    case SizeTypes.Custom:
                        RowsFiltered[i].ActualHeight = Math.Max(RowsFiltered[i].MinHeight, RowsFiltered[i].CustomHeight);
                        break;
                    case SizeTypes.Star:
                        Debug.Log("Row height star not implemented");
                        break;
                }
            }

            // If all rows must have the same height, take the bigger one
            heightRows = AreAllTheRowsTheSameHeight && RowsFiltered.Count > 0 ? RowsFiltered.Max(u => u.ActualHeight) : 0f;

            if (AreAllTheRowsTheSameHeight)
            {
                for (int i = 0; i < Rows.Count; i++)
                {
                    Rows[i].ActualHeight = heightRows;
                }
            }
        }
        catch (Exception exc)
        {
            Monitoring.Exception(exc, this.GetType() + ">" + MethodInfoHelper.GetCurrentMethod("CalculateRowsSize"));
        }        

        return heightRows;
    }

    /// <summary>
    /// Calculates width of columns. 
    /// </summary>
    /// <param name="totalWidth">The total width of the datagrid.</param>
    /// <param name="totalWidthFrozen">The out total width of cells frozen.</param>
    private void CalculateColumnsSize(float totalWidth, ref float totalWidthFrozen)
    {
        try
        {
            int choiceStarWeight = 0;
            // With no displayed rows the widths kept from the previous layout are reused, because
            // auto columns are measured from the rows' cells.
            if (RowsFiltered.Count > 0)
            {
                for (int i = 0; i < this.Columns.Count; i++)
                {
                    if (this.Columns[i].IsVisible || _columnsHiddenForWidth.Contains(this.Columns[i]))
                    {
                        this.Columns[i].FindColumnParent();
                        switch (this.Columns[i].Width)
                        {
                            case SizeTypes.Auto:
                            case SizeTypes.Preferred:
                                float width = this.AreHeadersVisible ? this.Columns[i].GetWidthHeader() : 0f;
                                // The column index is used as the cell index, so every row must
                                // have one cell per column.
                                var preferredWidth = RowsFiltered.Max(u => u.Cells[i].CalculateWidth());
                                if (preferredWidth > width)
                                {
                                    width = preferredWidth;
                                }

                                this.Columns[i].ActualWidth = width + 2 * this.gameController.StylesResources.DatagridMarginBetweenColumns;
                                break;
                            case SizeTypes.Custom:
                                this.Columns[i].ActualWidth = this.Columns[i].GetWidthHeader() + 2 * this.gameController.StylesResources.DatagridMarginBetweenColumns;
                                break;
                            case SizeTypes.Star:
                                choiceStarWeight++;
                                this.Columns[i].ActualWidth = 0;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        this.Columns[i].ActualWidth = 0;
                    }
                }
            }

            // Proportional columns share what is left of the grid width after fixed and auto
            // columns, less 2. Example: width 600, fixed columns 200 and two star columns give 199
            // each, or their MinWidth if larger.
            float missingTotalWidth = totalWidth - this.Columns.Sum(u => u.ActualWidth) - 2;
            if (choiceStarWeight > 0)
            {
                for (int i = 0; i < Columns.Count; i++)
                {
                    if (this.Columns[i].Width == SizeTypes.Star && (this.Columns[i].IsVisible || _columnsHiddenForWidth.Contains(this.Columns[i])))
                    {
                        this.Columns[i].ActualWidth = Math.Max(missingTotalWidth/choiceStarWeight, this.Columns[i].MinWidth);
                        // A proportional column narrower than 4 is hidden (IsVisible false, set only
                        // when it changes, as each change asks for one more layout) until a later
                        // pass gives it 4 or more, which shows it again.
                        if (this.Columns[i].ActualWidth < 4)
                        {
                            if (this.Columns[i].IsVisible)
                                this.Columns[i].IsVisible = false;
                            _columnsHiddenForWidth.Add(this.Columns[i]);
                            this.Columns[i].ActualWidth = 0;
                        }
                        else if (_columnsHiddenForWidth.Remove(this.Columns[i]))
                        {
                            this.Columns[i].IsVisible = true;
                        }
                    }
                }
            }

            float currentX = 1f;
            for (int i = 0; i < this.Columns.Count; i++)
            {
                if (this.Columns[i].IsVisible)
                {
                    this.Columns[i].gameObject.SetActive(true);
                    // Frozen columns are the first FrozenColumns ones and sit in their own
                    // container from x 1; the other columns are shifted left by the frozen width
                    // so their own container also starts near 0.
                    this.Columns[i].rectTransform.offsetMin = new Vector2(currentX - (i + 1 <= this.FrozenColumns ? 0 : totalWidthFrozen), this.Columns[i].rectTransform.offsetMin.y);
                    this.Columns[i].rectTransform.offsetMax = new Vector2(currentX - (i + 1 <= this.FrozenColumns ? 0 : totalWidthFrozen) + this.Columns[i].ActualWidth, this.Columns[i].rectTransform.offsetMax.y);

                    currentX += this.Columns[i].ActualWidth;
                    this.Columns[i].SetSize();

                    if (i + 1 <= this.FrozenColumns)
                    {
                        // The frozen width is added up while laying out, so only the columns
                        // before the current one count when it is placed.
                        totalWidthFrozen += this.Columns[i].ActualWidth;
                    }
                }
                else
                {
                    this.Columns[i].gameObject.SetActive(false);                    
                }
            }

            for (int i = 0; i < GroupedColumns.Count; i++)
            {
                // A grouped header starts at the summed width of all columns before its first
                // linked column and is frozen only if its last linked column is frozen.
                currentX = Columns.Where(u => u.ColumnIndex < GroupedColumns[i].ColumnsLinked.Min(v => v.ColumnIndex)).Sum(u => u.ActualWidth);
                float headerWidth = GroupedColumns[i].GetWidthHeader();

                GroupedColumns[i].FindColumnParent();
                var isFrozen = GroupedColumns[i].ColumnsLinked.Max(u => u.ColumnIndex) + 1 <= FrozenColumns;
                GroupedColumns[i].gameObject.SetActive(true);
                GroupedColumns[i].rectTransform.offsetMin = new Vector2(currentX - (isFrozen ? 0 : totalWidthFrozen), GroupedColumns[i].rectTransform.offsetMin.y);
                GroupedColumns[i].rectTransform.offsetMax = new Vector2(currentX - (isFrozen ? 0 : totalWidthFrozen) + headerWidth, GroupedColumns[i].rectTransform.offsetMax.y);
                GroupedColumns[i].SetSize();
            }

            if (this.GroupedColumns.Count == 0)
            {
                HeadersGroupedParent.gameObject.SetActive(false);
            }
            else
            {
                HeadersGroupedParent.gameObject.SetActive(true);
            }
        }
        catch (Exception exc)
        {
            Monitoring.Exception(exc, this.GetType() + ">" + MethodInfoHelper.GetCurrentMethod("CalculateColumnsSize"));
        }        
    }

    /// <summary>
    /// Handles the pooling for rows, which means instantiating those that are visible, and only those, and destroying those that are
    /// instantiated while not being visible anymore.<para/>
    /// This is really important to be sure to not instantiate thousands of Unity element, especially because this Datagrid can be used
    /// to display a list of log, which can be huge so it must be performant and always displayable no matter how many logs there are.
    /// </summary>
    private bool TakeCareOfRowPooling(bool setPosition = true)
    {
        bool writtenDatas = false;
        try
        {
            float heightRows = AreAllTheRowsTheSameHeight && Rows.Count > 0 ? Rows[0].ActualHeight : 0f;
            // Pooling only runs when rows share one positive height, taken from Rows[0]; with
            // varying heights or a zero height every row keeps its own game object.
            if (this.UsePoolingForRows && heightRows > 0)
            {
                float yCurrent = 0f;
                // Calculate max and min y of rows that should be instantiated
                float[] yPositions = CalculatePositionsVisibleForRows();
                _minYVisible = yPositions[0];
                _maxYVisible = yPositions[1];
               
                var rowsToDeactivate = new Queue<PooledRow>();
                var rowsActives = new Dictionary<int, Tuple<bool, PooledRow>>();

                // Get rows to instanciate, and get rows that are already instantiated
                foreach (var pooledRow in _pooledRows)
                {
                    if (pooledRow.AssociatedRow == null)
                    {
                        rowsToDeactivate.Enqueue(pooledRow);
                        continue;
                    }
                    yCurrent = pooledRow.AssociatedRow.valueY;

                    // Check if the row is visible or not
                    if (yCurrent >= _minYVisible && yCurrent <= _maxYVisible && pooledRow.AssociatedRow.IsVisible)
                    {
                        // Keyed by RowID, so two pooled rows attached to the same row would make
                        // Add throw and the pass end in the catch.
                        rowsActives.Add(pooledRow.AssociatedRow.RowID, new Tuple<bool, PooledRow>(true, pooledRow));
                    }
                    else
                    {
                        pooledRow.SetInactive(pooledRow.AssociatedRow);

                        rowsToDeactivate.Enqueue(pooledRow);
                    }
                }

                yCurrent = 0;
                float totalWidthFrozen = Columns.Where(u => u.ColumnIndex + 1 <= this.FrozenColumns && u.IsVisible).Sum(u => u.ActualWidth);

                // Instantiate missing rows or re-use rows already instantiated but not visible anymore
                for (int n = 0; n < RowsFiltered.Count && yCurrent >= _minYVisible; n++)
                {
                    yCurrent = RowsFiltered[n].valueY;

                    // re-use pooled row
                    if (yCurrent >= _minYVisible && yCurrent <= _maxYVisible)
                    {
                        PooledRow recycledRow = rowsActives.ContainsKey(RowsFiltered[n].RowID)
                            ? rowsActives[RowsFiltered[n].RowID].Item2
                            : null;

                        // A new pooled row is created only when no pooled row is free and the row
                        // does not already own one; otherwise a kept row is used first, then a
                        // freed one.
                        if (rowsToDeactivate.Count == 0 && recycledRow == null)
                        {
                            PooledRow pooledRow = new PooledRow();
                            pooledRow.AssociatedRow = RowsFiltered[n];

                            // No existing row to re-use, so instantiate
                            if (pooledRow.AssociatedRow.gameObjectAssociated == null)
                            {
                                pooledRow.AssociatedRow.CreateAssociatedGameObject(this);
                                if (pooledRow.AssociatedRow != null)
                                {
                                    if (SelectedRow != null && SelectedRow.RowID == pooledRow.AssociatedRow.RowID)
                                    {
                                        pooledRow.AssociatedRow.Select();
                                    }
                                    else
                                    {
                                        pooledRow.AssociatedRow.UnSelect();
                                    }
                                }

                                pooledRow.row = pooledRow.AssociatedRow.gameObjectAssociated;
                            }

                            for (int i = 0; i < RowsFiltered[n].Cells.Count; i++)
                            {
                                if (!Columns[i].IsVisible)
                                {
                                    pooledRow.Cells.Add(null);
                                    continue;
                                }

                                if (RowsFiltered[n].Cells[i].gameObjectAssociated == null)
                                {
                                    RowsFiltered[n].Cells[i].CreateAssociatedGameObject(this);

                                }
                                else
                                {
                                    RowsFiltered[n].Cells[i].gameObjectAssociated.SetValue(RowsFiltered[n].Cells[i], RowsFiltered[n]);
                                }
                                writtenDatas = true;
                                pooledRow.Cells.Add(RowsFiltered[n].Cells[i].gameObjectAssociated);
                            }

                            _pooledRows.Add(pooledRow);
                        }
                        else
                        {
                            // A freed pooled row takes over the new row: the row's game object is
                            // replaced by the pooled one and its cells are written again with the
                            // new values.
                            PooledRow pooledRow = recycledRow != null ? recycledRow : rowsToDeactivate.Dequeue();
                            pooledRow.AssociatedRow = RowsFiltered[n];
                            pooledRow.AssociatedRow.gameObjectAssociated = pooledRow.row;

                            pooledRow.SetActive();

                            for (int i = 0; i < RowsFiltered[n].Cells.Count; i++)
                            {
                                // Hidden columns must have no cell object; a pooled cell left from
                                // a visible column is given back to the prefab pool.
                                if (!Columns[i].IsVisible)
                                {
                                    if (pooledRow.Cells[i] != null)
                                    {
                                        GameController.This.Prefabs.DestroyPooledObject(pooledRow.Cells[i].gameObject);
                                        pooledRow.Cells[i] = null;
                                        RowsFiltered[n].Cells[i].gameObjectAssociated = null;
                                    }
                                    continue;
                                }

                                if (RowsFiltered[n].Cells[i].gameObjectAssociated == null)
                                {
                                    RowsFiltered[n].Cells[i].gameObjectAssociated = pooledRow.Cells[i];
                                }

                                writtenDatas = true;

                                // A freed pooled row only needs its existing cell refreshed; a
                                // kept row, or a missing cell, goes through creation or a refresh
                                // of the row's own cell.
                                if (pooledRow.Cells[i] != null && recycledRow == null)
                                {
                                    pooledRow.Cells[i].SetValue(RowsFiltered[n].Cells[i], RowsFiltered[n]);
                                }
                                else
                                {
                                    // Instantiate a cell not already instantiated
                                    if (RowsFiltered[n].Cells[i].gameObjectAssociated == null)
                                    {
                                        RowsFiltered[n].Cells[i].CreateAssociatedGameObject(this);
                                    }
                                    else
                                    {
                                        pooledRow.Cells[i].SetValue(RowsFiltered[n].Cells[i], RowsFiltered[n]);
                                    }

                                    writtenDatas = true;
                                    pooledRow.Cells[i] = RowsFiltered[n].Cells[i].gameObjectAssociated;
                                }
                            }

                            pooledRow.AssociatedRow = RowsFiltered[n];
                        }

                        RowsFiltered[n].SetValue();

                        // After a sort the row objects must be moved to the new y values;
                        // otherwise UpdateLayout places them itself when it lays rows out again.
                        if (setPosition)
                        {
                            RowsFiltered[n].gameObjectAssociated.rectTransform.offsetMin = new Vector2(0,
                                RowsFiltered[n].valueY);
                            RowsFiltered[n].gameObjectAssociated.rectTransform.offsetMax = new Vector2(0,
                                RowsFiltered[n].valueYMax);

                            SetCellsOfRow(RowsFiltered[n], n, totalWidthFrozen, RowsFiltered[n].valueY,
                                RowsFiltered[n].valueYMax);
                        }
                    }
                }

            }

            // With no displayed rows the headers and separator are hidden and the no-data text is
            // shown, if a non-empty text and a target are set.
            if (this.RowsFiltered != null && this.RowsFiltered.Count == 0)
            {
                if (this.TextDisplayedWhenNoDatas != null && this.TextDisplayedWhenNoDatas.Length > 0 && this.TextNoDatas != null)
                {
                    this.TextNoDatas.gameObject.SetActive(true);
                    this.TextNoDatas.SetText(this.TextDisplayedWhenNoDatas, true, true);
                }

                if(this.Headers != null)
                {
                    this.Headers.gameObject.SetActive(false);
                }
                    

                if (this.HeadersGroupedParent != null)
                {
                    this.HeadersGroupedParent.gameObject.SetActive(false);
                }

                if (this.SeparatorHorizontal != null)
                {
                    this.SeparatorHorizontal.gameObject.SetActive(false);
                }                   
            }
            else
            {
                if (this.TextNoDatas != null)
                {
                    this.TextNoDatas.gameObject.SetActive(false);
                }
                if (AreHeadersVisible)
                {
                    if (this.Headers != null && !this.Headers.activeInHierarchy)
                    {
                        this.Headers.gameObject.SetActive(true);
                    }

                    if (this.SeparatorHorizontal != null && !this.SeparatorHorizontal.activeInHierarchy)
                    {
                        this.SeparatorHorizontal.gameObject.SetActive(true);
                    }
                }
                
            }
        }
        catch (Exception exc)
        {
            Monitoring.Exception(exc, this.GetType() + ">" + MethodInfoHelper.GetCurrentMethod("TakeCareOfRowPooling"));
        }       
        // True once any cell value was written or created, so the caller lays rows out again now
        // that new cells exist.
        return writtenDatas;
    }

    /// <summary>
    /// Calculates positions that rows are visible at.
    /// </summary>
    /// <returns>The two corner vertically. i.e [minimum y; maximum y]</returns>
    private float[] CalculatePositionsVisibleForRows()
    {
        // senseCorrection is the scrollable distance, content height minus viewport height; a
        // scrollbar value of 1 means the top, so the hidden height above the view is (1 - value) *
        // senseCorrection.
        float senseCorrection = this.scrollRectVertical.content.rect.height - this.scrollRectVertical.viewport.rect.height;
        // The visible band is widened by 300 above the viewport top and 400 below its bottom so
        // rows just outside the view are already built when scrolling starts. Example: content
        // 1000 high, viewport 200, scrollbar 0.5 gives senseCorrection 800, maxY = -400 + 300 =
        // -100 and minY = -100 - 400 - 200 = -700.
        float maxY = -(senseCorrection - this.scrollRectVertical.verticalScrollbar.value * senseCorrection) + 300;
        float minY = maxY - 400 - this.scrollRectVertical.viewport.rect.height;

        return new float[] { minY, maxY};
    }

    /// <summary>
    /// Sets the position of cells of a row..
    /// </summary>
    /// <param name="row">The row.</param>
    /// <param name="rowIndex">Index of the row.</param>
    /// <param name="totalWidthFrozen">The total width of cells frozen.</param>
    /// <param name="offsetMinY_Row">The minimum Y value of the row.</param>
    /// <param name="offsetMaxY_Row">The maximum Y value of the row.</param>
    private void SetCellsOfRow(RowData row, int rowIndex, float totalWidthFrozen, float offsetMinY_Row, float offsetMaxY_Row)
    {
        try
        {
            float currentX = (1f);
            for (int i = 0; i < row.Cells.Count; i++)
            {
                if (!this.Columns[i].IsVisible)
                {
                    continue;
                }

                if (row.Cells[i].gameObjectAssociated == null && !this.UsePoolingForRows)
                {
                    row.Cells[i].CreateAssociatedGameObject(this);
                }

                if (row.Cells[i].gameObjectAssociated != null)
                {
                    row.Cells[i].gameObjectAssociated.gameObject.SetActive(true);
                    row.Cells[i].gameObjectAssociated.ColumnIndex = i;
                    row.Cells[i].gameObjectAssociated.FindCellParent(i);
                    row.Cells[i].gameObjectAssociated.rectTransform.offsetMin = new Vector2(currentX - (i + 1 <= this.FrozenColumns ? 0 : totalWidthFrozen) + this.gameController.StylesResources.DatagridMarginBetweenColumns, offsetMinY_Row);
                    row.Cells[i].gameObjectAssociated.rectTransform.offsetMax = new Vector2(currentX - (i + 1 <= this.FrozenColumns ? 0 : totalWidthFrozen) + this.Columns[i].ActualWidth - this.gameController.StylesResources.DatagridMarginBetweenColumns, offsetMaxY_Row);

                    row.Cells[i].gameObjectAssociated.SetSize(row.Cells[i].gameObjectAssociated.rectTransform.offsetMax.x - row.Cells[i].gameObjectAssociated.rectTransform.offsetMin.x, row.Cells[i].gameObjectAssociated.rectTransform.offsetMax.y - row.Cells[i].gameObjectAssociated.rectTransform.offsetMin.y);

                    Image im = row.Cells[i].gameObjectAssociated.GetComponent<Image>();
                    if (im != null)
                    {
                        // The cell image is cleared to transparent so the row background shows
                        // through; the chosen colour is kept on the cell, for example for column
                        // hover.
                        if (rowIndex % 2 == 0)
                        {
                            row.Cells[i].gameObjectAssociated.backgroundColor = this.gameController.StylesResources.DatagridRowBackground;
                        }
                        else
                        {
                            row.Cells[i].gameObjectAssociated.backgroundColor = this.gameController.StylesResources.DatagridRowBackgroundAlternate;
                        }
                        im.color = new Color(1f, 1f, 1f, 0f);

                    }
                    
                }

                currentX += this.Columns[i].ActualWidth;
            }
        }
        catch (Exception exc)
        {
            Monitoring.Exception(exc, this.GetType() + ">" + MethodInfoHelper.GetCurrentMethod("SetCellsOfRow"));
        }        
    }

    /// <summary>
    /// Is called when the resolution has changed.
    /// </summary>
    /// <param name="newWidth">The new width.</param>
    /// <param name="newHeight">The new height.</param>
    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        if (this.columns != null)
        {
            for (int i = 0; i < this.columns.Count; i++)
            {
                this.columns[i].OnResolutionChanged(newWidth, newHeight);
            }
        }

        if (this.Rows != null)
        {
            for (int i = 0; i < this.Rows.Count; i++)
            {
                this.Rows[i].OnResolutionChanged(newWidth, newHeight);
            }
        }

        if (this.GroupedColumns != null)
        {
            for (int i = 0; i < this.GroupedColumns.Count; i++)
            {
                this.GroupedColumns[i].OnResolutionChanged(newWidth, newHeight);
            }
        }
    }

    /// <summary>
    /// Updates only columns. Used when you change the style of a column for instance, which happens rarely.
    /// </summary>
    private void UpdateLayoutColumns()
    {
        try
        {
            var parentGrid = GetComponent<ExtendedGrid>();
            float totalWidth = parentGrid.Columns[0].ActualWidth;
            // First estimation of total frozen width if we recalculate
            float totalWidthFrozen = 0f;

            this.CalculateColumnsSize(totalWidth, ref totalWidthFrozen);

            float totalWidthColumnsNotFrozen = Columns.Sum(u => u.ActualWidth) - totalWidthFrozen;

            float currentY = 1f;
            SetPositionCellsAndRows(totalWidthFrozen, ref currentY);

            RefreshScrollbarHorizontal(totalWidth, totalWidthColumnsNotFrozen, totalWidthFrozen,
                                            this.scrollRectHorizontal.horizontalScrollbar.value);
            this._mustUpdateColumns = false;
        }
        catch (Exception exc)
        {
            Monitoring.Exception(exc, this.GetType() + ">" + MethodInfoHelper.GetCurrentMethod("UpdateLayoutColumns"));
        }        
    }

    /// <summary>
    /// Ask for recalculation of width of columns. Used when adding or removing a column for instance, so that all columns take again the place they need.
    /// </summary>
    public void SetColumnsDirty()
    {
        this._mustUpdateColumns = true;
    }


    /// <summary>
    /// Kills all columns.
    /// </summary>
    public void ClearColumns()
    {
        if (this.columns == null)
        {
            this.columns = new List<Column>();            
        }
        if (this.GroupedColumns == null)
        {
            this.GroupedColumns = new List<GroupedColumn>();
        }

        for (int i = 0; i < this.columns.Count; i++)
        {
            if(this.columns[i].gameObject != null)
            { 
                GameController.This.Prefabs.DestroyPooledObject(this.columns[i].gameObject);
            }
           
        }
        ClearGroupedColumns();
        this.columns.Clear();        
    }

    /// <summary>
    /// Kills all grouped columns.
    /// </summary>
    public void ClearGroupedColumns()
    {
        for (int i = 0; i < this.GroupedColumns.Count; i++)
        {
            if (this.GroupedColumns[i].gameObject != null)
            {
                GameController.This.Prefabs.DestroyPooledObject(this.GroupedColumns[i].gameObject);
            }
        }
        this.GroupedColumns.Clear();
    }

    /// <summary>
    /// Cleans all ever added columns, grouped columns and rows.
    /// </summary>
    public void ClearDatagrid()
    {
        this.ClearRows();
        this.ClearColumns();
        this.ClearGroupedColumns();
    }

    /// <summary>
    /// Adds a column to the datagrid.
    /// </summary>
    /// <param name="name">          The name of the column.</param>
    /// <param name="tooltip">       The text displayed when hovering the column header.</param>
    /// <param name="canBeSorted">   True if the column can be sorted.</param>
    /// <param name="width">         The width.</param>
    /// <param name="customWidth">   Size of the custom.</param>
    /// <param name="minWidth">      The minimum width.</param>
    /// <param name="isVisible">     True if the column is visible.</param>
    /// <param name="defaultSortDirection"> The default sort direction.</param>
    /// <param name="columnHighlightedDisabled">True if column highlighted is disabled.</param>
    /// <param name="displayName">  Name of the display.</param>
    public void AddColumn(string name, string displayName,object tooltip = null, bool canBeSorted = true, SizeTypes width = SizeTypes.Auto, float customWidth = 0, float minWidth = 0, bool isVisible = true, SortType defaultSortDirection = SortType.Ascending, bool columnHighlightedDisabled = false)
    {
        Column column = Instantiate(this.columnTemplate);
        column.parentDatagrid = this;
        column.Init();
        column.ColumnIndex = this.columns.Count();
        column.FindColumnParent();
        column.ColumnName = name;
        column.ColumnDisplayName = displayName;
        column.CanBeSorted = canBeSorted;
        column.Tooltip = null;
        column.DefaultSortDirection = defaultSortDirection;
        column.IsVisible = isVisible;
        column.IsColumnHighlightedDisabled = columnHighlightedDisabled;
        column.Width = width;
        column.CustomWidth = customWidth;
        column.MinWidth = minWidth;        
        column.gameObject.SetActive(true);
        column.gameObject.name = "Column " + column.ColumnName;
        column.Tooltip = tooltip;

        column.SetText();
        column.ResetSorting();

        columns.Add(column);
        this._mustUpdateLayout = true;
    }

    /// <summary>
    /// Adds a grouped column to the column. A grouped column groups several columns together, which means it is only a big header that is written over several headers of columns. For instance, if you have the four columns "North" "South" "West" "East", you can add a grouped column named "WIFI" with datas inside being for instance (x2, x3, x0, x1) and this grouped column will be written above "North" "South" "West" "East" headers.
    /// </summary>
    /// <param name="name">        The name.</param>
    /// <param name="linkedColumns">The columns that are grouped.</param>
    /// <param name="tooltip">     The tooltip.</param>
    /// <param name="displayName">       The columns display name.</param>
    public void AddGroupedColumn(string name, string displayName, List<Column> linkedColumns, object tooltip = null)
    {
        GroupedColumn column = Instantiate(this.groupedColumnTemplate);
        column.parentDatagrid = this;
        column.Init();        
        column.ColumnsLinked = linkedColumns;
        column.FindColumnParent();
        column.ColumnName = name;
        column.ColumnDisplayName = displayName;
        column.gameObject.SetActive(true);
        column.gameObject.name = "Grouped Column " + column.ColumnName;
        column.Tooltip = tooltip;

        column.SetText();

        GroupedColumns.Add(column);
        this._mustUpdateLayout = true;
    }

    /// <summary>
    /// Gets a column by name. Returns null if there is no column that matches.
    /// </summary>
    /// <param name="name">The name of the column.</param>
    /// <returns>The first column found that matches the name. Name cannot be null or empty. Returns null if there is no column that matches the name.</returns>
    public Column GetColumnByName(string name)
    {
        return Columns.Where(u => u.ColumnName == name).FirstOrDefault();
    }

    
    /// <summary>
    /// Filter rows thanks to the text in <see cref="TextboxFilter"/>.
    /// </summary>
    private void FilterRows()
    {
        if (this.TextboxFilter == null || this.TextboxFilter.Text == null || this.TextboxFilter.Text.Length == 0)
        {
            foreach (RowData rowData in Rows)
            {
                rowData.IsVisible = true;
            }

            RowsFiltered = Rows;
        }
        else
        {
            string stringToFind = this.TextboxFilter.Text;
            RowsFiltered = new List<RowData>();
            foreach (RowData rowData in Rows)
            {
                bool isVisible = false;
                // A row is shown when any of the columns in CellFiltered matches the text; an
                // empty filter shows every row and RowsFiltered becomes the same list as Rows.
                for (int i = 0; i < CellFiltered.Length && !isVisible; i++)
                {
                    if (rowData.Cells[CellFiltered[i]].MatchingFilter(stringToFind))
                    {
                        isVisible = true;
                    }
                }

                rowData.IsVisible = isVisible;
                if (rowData.IsVisible)
                {
                    RowsFiltered.Add(rowData);
                }
            }
        }        
    }

    /// <summary>
    /// Refresh positions and sizes if you have a filter.
    /// </summary>
    /// <param name="newValue"></param>
    public void OnFilterValueChanged(string newValue)
    {
        this._mustUpdateFilters = true;        
    }

    /// <summary>
    /// Update filtering
    /// </summary>
    private void UpdateFiltering()
    {
        if (UsePoolingForRows)
        {
            FilterRows();
            // Rows never measured have zero height, which would stop the pooling pass, so they are
            // measured first.
            if (RowsFiltered.Count > 0 && RowsFiltered[0].ActualHeight ==0)
            {
                CalculateRowsSize();
            }

            float totalWidthFrozen = Columns.Where(u => u.ColumnIndex + 1 <= this.FrozenColumns).Sum(u => u.ActualWidth);
            float currentY = 1f;
            SetPositionCellsAndRows(totalWidthFrozen, ref currentY);
            TakeCareOfRowPooling(true);
            SetSizeScrollbarVertical(currentY);
        }
        else
        {
            UpdateLayout(false);
        }
        this._mustUpdateFilters = false;
    }

    /// <summary>
    /// Highlights the column.
    /// </summary>
    /// <param name="columnIndex">Index of the column.</param>
    public void HighlightColumn(int columnIndex)
    {
        if (this.ColumnHighlighted != null)
        {
            this.ResetHighlightColumn(ColumnHighlighted.ColumnIndex);
        }

        this.ColumnHighlighted = Columns[columnIndex];

        List < RowData> datas = this.getRowsForHighlight();

        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].Cells[columnIndex] != null && datas[i].Cells[columnIndex].gameObjectAssociated != null)
            {
                Image image = datas[i].Cells[columnIndex].gameObjectAssociated.GetComponent<Image>();

                if (image != null)
                {           
                    image.color = gameController.StylesResources.DatagridColorRowHover;
                }
            }
        }
    }

    /// <summary>
    /// Get the rows surrounding the mouse.
    /// </summary>
    /// <returns>A list of datas.</returns>
    private List<RowData> getRowsForHighlight()
    {
        if (scrollRectVertical.verticalScrollbar.gameObject.activeInHierarchy)
        {
            float senseCorrection = this.scrollRectVertical.content.rect.height - this.scrollRectVertical.viewport.rect.height;
            float maxY = -(senseCorrection - this.scrollRectVertical.verticalScrollbar.value * senseCorrection);
            float minY = maxY - 200 - this.scrollRectVertical.viewport.rect.height;

            return Rows.Where(u => u.valueY >= minY && u.valueYMax <= maxY).ToList();
        }

        return Rows;
    }

    /// <summary>
    /// Resets the highlight column. 
    /// </summary>
    /// <param name="columnIndex">Index to highlight.</param>
    public void ResetHighlightColumn(int columnIndex)
    {
        this.ColumnHighlighted = null;

        for (int i = 0; i < Rows.Count; i++)
        {
            if (Rows[i].Cells[columnIndex] != null && Rows[i].Cells[columnIndex].gameObjectAssociated != null)
            {
                Image image = Rows[i].Cells[columnIndex].gameObjectAssociated.GetComponent<Image>();

                if (image != null)
                {
                    image.color = new Color(1f, 1f, 1f, 0f);                    
                }
            }
        }
    }

    /// <summary>
    /// Cleans all ever added rows.
    /// </summary>
    public void ClearRows()
    {
        if(this.Rows == null)
        {
            this.Rows = new List<RowData>();
        }

        if(this._pooledRows == null)
        {
            this._pooledRows = new List<PooledRow>();
        }
        isFirstUpdate = true;

        // Pooled cells are given back to the prefab pool before the rows' cells are destroyed, and
        // the layout restarts as a first layout.
        foreach (PooledRow pooledRow in _pooledRows)
        {
            for (int i = 0; i < pooledRow.Cells.Count; i++)
            {
                if (pooledRow.Cells[i] != null)
                {
                    GameController.This.Prefabs.DestroyPooledObject(pooledRow.Cells[i].gameObject);
                }
            }
            pooledRow.Cells.Clear();
            if (pooledRow.AssociatedRow != null)
            {
                pooledRow.AssociatedRow.UnSelect();
                pooledRow.AssociatedRow.Cells.Clear();
            }
        }
        _pooledRows.Clear();

        for (int i = 0; i < Rows.Count; i++)
        {
            Rows[i].UnSelect();
            for (int j = 0; j < Rows[i].Cells.Count; j++)
            {
                Rows[i].Cells[j].Destroy();
            }

            Rows[i].Cells.Clear();
            Rows[i].Destroy();
        }
        Rows.Clear();
        this.SetDirty();
    }

    /// <summary>
    /// Adds a row to the datagrid.
    /// </summary>
    /// <param name="associatedObject">The object associated to this row. It can be anything and it is used to retrieved data, for instance if you click on the row or if you change the selection.
    /// <para>Cannot be null.</para></param>
    /// <param name="customBackground">The background of the row Color or null to have the default one. The default one is painted with RowBackground and AlternateRowBackground.
    /// <para>Can be null.</para></param>
    /// <returns>The new added row.</returns>
    public RowData AddRow(object associatedObject = null, Color? customBackground = null)
    {
        RowData newRow = new RowData();
        newRow.parentDatagrid = this;
        newRow.Height = SizeTypes.Auto;
        newRow.AssociatedObject = associatedObject;
        // RowID is the highest existing ID plus one, so it stays unique after a removal; pooling
        // and selection look rows up by RowID.
        newRow.RowID = Rows.Count > 0 ? Rows.Max(u => u.RowID) + 1 : 1;
        newRow.customBackgroundColor = customBackground;

        newRow.Cells.Clear();

        // A first guess at y, 20 per row, until the next layout sets the real position.
        float totalHeight = -1 * (this.Rows.Count + 1) * 20;
        newRow.valueY = totalHeight;
        Rows.Add(newRow);

        _mustUpdateLayout = true;

        return newRow;
    }

    /// <summary>
    /// Selects the row at the specified index.
    /// </summary>
    /// <param name="index">            Zero-based index of the row. -1 to unselect all rows.</param>
    /// <param name="scrollToSelectedRow">Scroll to selected row or not</param>
    public void SelectRow(int index, bool scrollToSelectedRow = true)
    {
        if (index == -1)
        {
            UnSelectAll();
        }
        else if (Rows.Count > index)
        {
            Rows[index].Select();
            if (scrollToSelectedRow)
            {
                ScrollToElement(Rows[index].AssociatedObject);
            }
        }           
    }

    /// <summary>
    /// Selects the row that matches the associated object.
    /// </summary>
    /// <param name="objectToSelect">    The object to select. Be careful, this function is very slow because it compares references. Consider using <see cref="SelectRow(int, bool)"/> if possible.</param>
    /// <param name="scrollToSelectedRow">Scroll to selected row or not</param>
    public void SelectRow(object objectToSelect, bool scrollToSelectedRow = true)
    {
        // -1 when nothing matches, which unselects all rows.
        int index = Rows.FindIndex(u => u.AssociatedObject == objectToSelect);
        SelectRow(index, scrollToSelectedRow);
    }

    /// <summary>
    /// Calls an update of the selection row.
    /// </summary>
    public void CallSelectionRowChanged()
    {
        this.DatagridRowSelectedEvent.Invoke(SelectedIndex, SelectedRow);       
    }

    /// <summary>
    /// Removes the row at the specified index.
    /// </summary>
    /// <param name="index">Zero-based index of the row = 0 for the first one, 1 for the seconf one and so on.</param>
    public void RemoveRow(int index)
    {
        if (Rows.Count > index)
        {
            // Destroy the child in the grid and the grid is directly recalculated by OnChildAdded
            for (int j = 0; j < Rows[index].Cells.Count; j++)
            {
                Rows[index].Cells[j].Destroy();
            }

            Rows[index].Destroy();
            this.Rows.RemoveAt(index);
            this.SetDirty();
        }
    }

    /// <summary>
    /// Scrolls the window to the element and highlights the row in the window.
    /// </summary>
    /// <param name="element">The element.</param>
    public void ScrollToElement(object element)
    {        
        if (Rows.Count > 0)
        {
            this.SetDirty();
            _scrollToElement = element;
        }
    }

    /// <summary>
    /// Scrolls to the element and highlights the row in the window.
    /// </summary>
    private void ScrollToElement()
    {
        if (Rows.Count > 0 && this._scrollToElement != null)
        {                
            // An offset of zero means all rows fit and there is nothing to scroll; the request is
            // dropped either way.
            if (this.scrollRectVertical.content.offsetMin.y != 0)
            {
                float minY = RowsFiltered.Count > 0 ? RowsFiltered[0].valueYMax : 0f;
                RowData elementRow = Rows.Where(u => u.AssociatedObject == this._scrollToElement).FirstOrDefault();
                if (elementRow != null)
                {
                    float elementY = elementRow.valueYMax - minY;
                    float totalY = -this.scrollRectVertical.content.sizeDelta.y;
                    // The row's distance from the first row, divided by the content's extra
                    // height, gives the normalized position, with 1 as the top. Example: row 300
                    // down in 1000 gives 0.7.
                    float n = 1 - (elementY/ totalY);
                    this.scrollRectVertical.verticalNormalizedPosition = n;
                }
            }
        }
        this._scrollToElement = null;
    }

    /// <summary>
    /// Gets the first element seen, ie the first element on top of the screen.
    /// Used to remember the middle of the screen with associated element.
    /// </summary>
    /// <returns>The first element seen object or null if it doesn't exist.</returns>
    public object GetFirstElementSeen()
    {
        if (Rows.Count > 0)
        {
            if (this.scrollRectVertical.content.offsetMin.y != 0)
            {
                float totalY = -this.scrollRectVertical.content.sizeDelta.y;
                float yScrollbar = this.scrollRectVertical.verticalScrollbar.value;
                // The hidden height above the view is turned into a y and the first row at or
                // below it is returned; Rows is in display order, so filtered-out rows may be
                // returned.
                float rowWantedY = (1 - yScrollbar) * totalY;
                RowData wantedRow = this.Rows.Where(u => u.valueY <= rowWantedY ).FirstOrDefault();
                if(wantedRow != null)
                {
                    return wantedRow.AssociatedObject;
                }
                    
            }
        }
        return null;
    }

    /// <summary>
    /// Is called when you scroll the window containing the datagrid.
    /// </summary>
    /// <param name="value">The value.</param>
    public void OnScrolled(Vector2 value)
    {
        if(UsePoolingForRows)
        {
            float[] yPositions = CalculatePositionsVisibleForRows();
            // Pooling is redone only once the visible band has moved by more than 40 since the
            // last pass, so small scroll steps do not rebuild rows every frame.
            if (Math.Abs(yPositions[1] - this._maxYVisible) > 40)
            {
                TakeCareOfRowPooling(true);
            }
        }       
    }


    /// <summary>
    /// Unselects all the rows.
    /// </summary>
    public void UnSelectAll()
    {
        if (this.SelectedRow != null)
        {
            this.SelectedRow.UnSelect();
        }
        this.SelectedRow = null;
    }

    /// <summary>
    /// Sorts by column and direction.
    /// </summary>
    /// <param name="columnToSortIndex">Index of the column to sort by.</param>
    /// <param name="sortDirection">Direction of the sort few of <see cref="SortType"/>.</param>
    public void Sort(int columnToSortIndex, SortType sortDirection)
    {
        this.Sort(Columns[columnToSortIndex], sortDirection);
    }

    /// <summary>
    /// Sorts by column and direction.
    /// </summary>
    /// <param name="columnToSort">Column to sort by.</param>
    /// <param name="sortDirection">Direction of the sort amongst <see cref="SortType"/>.</param>
    public void Sort(Column columnToSort, SortType sortDirection)
    {
        // If we click on a column we want to remove the pending sorting on the other columns
        for (int i = 0; i < this.Columns.Count; i++)
        {
            if (this.Columns[i].ColumnName != columnToSort.ColumnName)
            {
                this.Columns[i].ResetSorting();
            }
        }

        // Sorts all rows
        if (sortDirection == SortType.Ascending)
        {
            // Sorting uses the cells' own ordering, and RowsFiltered is replaced by all the rows;
            // the text filter is applied again at the next layout.
            this.Rows = Rows.OrderBy(u => u.Cells[columnToSort.ColumnIndex]).ToList();
        }
        else if (sortDirection == SortType.Descending)
        {
            this.Rows = Rows.OrderByDescending(u => u.Cells[columnToSort.ColumnIndex]).ToList();
        }
        this.RowsFiltered = Rows;
        // Updates the datagrid
        columnToSort.SetSorting(sortDirection, false);
        this.UpdateLayout(true);
    }

    /// <summary>
    /// Set the sorting but doesn't apply sorting. Used after having set all datas so that we set the headers arrows that informs users.
    /// </summary>
    /// <param name="columnToSort">Sorting column.</param>
    /// <param name="sortDirection">Sorting direction.</param>
    public void SetSorting(Column columnToSort, SortType sortDirection)
    {
        // If we click on a column we want to remove the pending sorting on the other columns
        for (int i = 0; i < this.Columns.Count; i++)
        {
            if (this.Columns[i].ColumnName != columnToSort.ColumnName)
            {
                this.Columns[i].ResetSorting();
            }
        }

        // Set the sorting state but don't actually sorts
        columnToSort.SetSorting(sortDirection, false);
    }

    public void SetSorting(int columnIndex, SortType sortDirection)
    {
        SetSorting(Columns[columnIndex], sortDirection);
    }


    /// <summary>
    /// Saves the datagrids state.
    /// </summary>
    /// <returns>The datagrids state.</returns>
    public Tuple<int, SortType?, float> SaveDatagridsState()
    {
        int index = -1;
        SortType? sort = SortType.Ascending;
        if (Columns != null)
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                // Only the last column with a sort is kept, -1 when none has one.
                if (Columns[i].CurrentSort != null)
                {
                    index = i;
                    sort = Columns[i].CurrentSort;
                }
            }
        }

        float scrollbarVerticalValue = 0;
        if (this.scrollRectVertical.verticalScrollbar.IsActive())
        {
            scrollbarVerticalValue = this.scrollRectVertical.verticalScrollbar.value;
        }
        return new Tuple<int, SortType?, float>(index, sort, scrollbarVerticalValue);
    }

    /// <summary>
    /// Restore the datagrid state.
    /// </summary>
    /// <param name="state">The state.</param>
    public void RestoreStateDatagrid(Tuple<int, SortType?, float> state)
    {
        if(Columns.Count == 0)
        {
            return;
        }
        if (state.Item2 != null && state.Item1 >= 0 && state.Item1 < Columns.Count)
        {
            this.Sort(Columns[state.Item1], (SortType)state.Item2);
        }
        // The scrollbar value is applied in LateUpdate once no layout, filter or scroll request is
        // pending, so it is not overwritten by those.
        _stateToSet = state;
    }

    /// <summary>
    /// Restore the datagrid state.
    /// </summary>
    /// <param name="state">The state.</param>
    public void RestoreStateDatagrid(StateDatagridUC state)
    {
        RestoreStateDatagrid(state.State);
    }
}
