/*
 * Lays out a panel's direct child GridElements in a grid of row and column tracks, where each
 * track is sized as Auto (largest child), Star (weighted share of what is left), Custom (fixed),
 * or a style margin value. Start, dimension, parent and animation changes call SetDirty, and
 * LateUpdate runs PlaceChildren once per frame while the dirty flag is set. PlaceChildren sizes
 * the tracks, then positions each child from the summed track sizes. It can resize the panel to
 * fit the tracks and passes each nested grid the space of its cell through AvailableWidth and
 * AvailableHeight. A pass that changes sizes dirties this grid, a nested grid, a parent grid or a
 * Datagrid again, so layout settles over several frames.
 */
namespace Assets.Scripts.UIElements
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Panel with dynamic size configuration and autosizing
    /// </summary>
    [AddComponentMenu("Layout/Grid", 190)]
    [ExecuteInEditMode]
    [RequireComponent(typeof(RectTransform))]
    public class ExtendedGrid : UnityEngine.EventSystems.UIBehaviour
    {
        /// <summary>
        /// Row tracks in layout order; a row's position in this list becomes its RowIndex and is
        /// what GridElement.row refers to.
        /// </summary>
        [SerializeField]
        List<DefinitionGridRow> m_rowDefinitions;
        [SerializeField]
        List<DefinitionGridColumn> m_columnDefinitions;
        /// <summary>
        /// Style source for Margin and MinMargin track sizes; PlaceChildren keeps it and
        /// GameController.This in step when either one is missing.
        /// </summary>
        [SerializeField]
        public GameController GameControllerReference = null;

        [NonSerialized]
        private RectTransform m_Rect;
        /// <summary>
        /// Filled only by DetermineChildren with the active, non-ignored child rects.
        /// </summary>
        [NonSerialized]
        private List<RectTransform> m_RectChildren = new List<RectTransform>();

        /// <summary>
        /// Set by SetDirty and cleared by PlaceChildren; LateUpdate relayouts only while it is
        /// true.
        /// </summary>
        [NonSerialized]
        private bool _isDirty = false;

        /// <summary>
        /// Zero means "use this panel's own rect"; a parent ExtendedGrid writes its cell's content
        /// size here when this grid sits inside it.
        /// </summary>
        [NonSerialized]
        private float _availableHeight = 0;
        [NonSerialized]
        private float _availableWidth = 0;

        /// <summary>
        /// Invoked with this grid at the end of each PlaceChildren pass that reaches positioning,
        /// not on the early returns.
        /// </summary>
        public ExtendedGridLayoutRefreshed LayoutRefreshed = new ExtendedGridLayoutRefreshed();

        /// <summary>
        /// Constructor for a new grid
        /// </summary>
        protected ExtendedGrid()
        {
            _availableHeight = 0;
            _availableWidth = 0;
        }

        /// <summary>
        /// Calcul Horizontal access
        /// </summary>
        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        /// <summary>
        /// Calcul Vertical Access
        /// </summary>
        public virtual void CalculateLayoutInputVertical()
        {
        }

        /// <summary>
        /// List of rows
        /// </summary>
        public virtual List<DefinitionGridRow> Rows
        {
            get { return m_rowDefinitions; }
            set { m_rowDefinitions = value; }
        }

        /// <summary>
        /// List of columns
        /// </summary>
        public virtual List<DefinitionGridColumn> Columns
        {
            get { return m_columnDefinitions; }
            set { m_columnDefinitions = value; }
        }

        /// <summary>
        /// Rect children
        /// </summary>
        protected List<RectTransform> rectChildren
        {
            get { return m_RectChildren; }
        }

        /// <summary>
        /// Default rect transform
        /// </summary>
        protected RectTransform rectTransform
        {
            // Looks up the RectTransform once and caches it; RequireComponent keeps one on the
            // object.
            get
            {
                if (m_Rect == null)
                {
                    m_Rect = GetComponent<RectTransform>();
                }

                return m_Rect;
            }
        }

        /// <summary>
        /// Height used by the component to calculate the children
        /// </summary>
        public float AvailableHeight
        {
            get { return _availableHeight; }
            set { _availableHeight = value; }
        }

        /// <summary>
        /// Width used by the component to calculate the children
        /// </summary>
        public float AvailableWidth
        {
            get { return _availableWidth; }
            set { _availableWidth = value; }
        }

        /// <summary>
        /// Awake Function
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
        }
                
        /// <summary>
        /// Start function
        /// </summary>
        protected override void Start()
        {
            base.Start();
            // Schedules the first layout; it runs in the next LateUpdate.
            SetDirty();
        }

        /// <summary>
        /// Method to refRresh ui when dimensions are changed
        /// </summary>
        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();

            RectTransform transform = base.transform as RectTransform;

            // Relayout only when star tracks differ from the rect by more than one unit. A panel that
            // is itself a GridElement is skipped, because its parent grid sizes it.
            if (Math.Abs(this.Columns.Sum(u => u.ActualWidth) - transform.rect.width) > 1 && this.Columns.Any(u => u.Width == SizeTypes.Star) ||
                Math.Abs(this.Rows.Sum(u => u.ActualHeight) - transform.rect.height) > 1 && this.Rows.Any(u => u.Height == SizeTypes.Star))
            {
                if (this.GetComponent<GridElement>() == null)
                { 
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// OnEnale event
        /// </summary>
        protected override void OnEnable()
        {
        }

        /// <summary>
        /// Method when transform parent is chabges
        /// </summary>
        protected override void OnTransformParentChanged()
        {
            // A new parent can change the rect this grid fills, so the tracks are recomputed.
            SetDirty();
        }

        /// <summary>
        /// Method when disabled happens
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
        }

        /// <summary>
        /// a modification is made on object that pertubate the component
        /// </summary>
        protected override void OnDidApplyAnimationProperties()
        {
            // Animated properties can move or resize the panel, so the layout is redone.
            SetDirty();
        }

        /// <summary>
        /// Method when transform parent is chabges before
        /// </summary>
        protected override void OnBeforeTransformParentChanged()
        {
        }

        /// <summary>
        /// LateUpdate component
        /// </summary>
        private void LateUpdate()
        {
            // Lays out at most once per frame however many times SetDirty was called before it.
            if (_isDirty)
            {
                PlaceChildren();
            }
        }
        
        /// <summary>
        /// Set element on cokumn
        /// </summary>
        /// <param name="gameObject">Component</param>
        /// <param name="column">column</param>
        /// <param name="columnSpan">column size</param>
        public static void SetColumn(GameObject gameObject, int column, int columnSpan = -1)
        {
            // Does nothing when the object has no GridElement; a columnSpan of -1 leaves the
            // current span unchanged, so the column can move without resetting its span. The new
            // cell is used the next time the grid runs PlaceChildren.
            GridElement gridElement = gameObject.GetComponent<GridElement>();

            if (gridElement != null)
            {
                gridElement.column = column;
                if (columnSpan != -1)
                {
                    gridElement.columnSpan = columnSpan;
                }
            }
        }
        
        /// <summary>
        /// Set element on row
        /// </summary>
        /// <param name="gameObject">component</param>
        /// <param name="row">row</param>
        /// <param name="rowSpan">row size</param>
        public static void SetRow(GameObject gameObject, int row, int rowSpan = -1)
        {
            // Same contract as SetColumn: no GridElement means no change, and a rowSpan of -1
            // keeps the existing span.
            GridElement gridElement = gameObject.GetComponent<GridElement>();

            if (gridElement != null)
            {
                gridElement.row = row;
                if (rowSpan != -1)
                {
                    gridElement.rowSpan = rowSpan;
                }
            }
        }

        /// <summary>
        /// Detetmine the children
        /// </summary>
        private void DetermineChildren()
        {
            // Rebuilt from scratch each call, so removed or deactivated children drop out.
            m_RectChildren.Clear();

            // The pooled list is reused by GetComponents for every child and handed back to the
            // pool at the end.
            List<Component> components = ListPool<Component>.Get();

            for (int i = 0; i < rectTransform.childCount; i++)
            {
                RectTransform rectTransform = this.rectTransform.GetChild(i) as RectTransform;

                // Skips children that are not RectTransforms or are inactive in the hierarchy.
                if (rectTransform == null || !rectTransform.gameObject.activeInHierarchy)
                {
                    continue;
                }

                rectTransform.GetComponents(typeof(ILayoutIgnorer), components);

                // A child with no ILayoutIgnorer is always included.
                if (components.Count == 0)
                {
                    m_RectChildren.Add(rectTransform);
                    continue;
                }

                // A child is included as soon as one of its ignorers does not ask to be ignored;
                // it is excluded only when all of them set ignoreLayout.
                for (int j = 0; j < components.Count; j++)
                {
                    ILayoutIgnorer ignorer = (ILayoutIgnorer)components[j];
                    if (!ignorer.ignoreLayout)
                    {
                        m_RectChildren.Add(rectTransform);
                        break;
                    }
                }
            }

            ListPool<Component>.Release(components);
        }

        /// <summary>
        /// Method to refresh grid with new component replacementss
        /// </summary>
        public void ReplaceElements()
        {

        }

        /// <summary>
        /// Place children on grid
        /// </summary>
        public void PlaceChildren()
        {
            // Fills whichever of the static GameController.This and the serialized reference is
            // null from the other one, so either source can provide the style resources.
            if (GameController.This == null && GameControllerReference != null)
            {
                GameController.This = GameControllerReference;
            }
            else if (GameControllerReference == null && GameController.This != null)
            {
                GameControllerReference = GameController.This;
            }

            // Without style resources the Margin track sizes cannot be read, so the pass stops and
            // the dirty flag stays set, which makes LateUpdate retry every frame.
            if (GameController.This == null || GameController.This.StylesResources == null)
            {
                return;
            }

            RectTransform rightPanelRectTransform = base.gameObject.transform.GetComponent<RectTransform>();
            Rect panelRect = rightPanelRectTransform.rect;

            // Keeps only active GridElements whose direct parent is this panel. Deeper descendants
            // belong to nested grids, and a GridElement on this object itself is left to its own
            // parent. Each child's margin is parsed once here for the Auto track pass.
            var child = base.GetComponentsInChildren<GridElement>(false).Where(u => u.transform.parent != null && u.transform.parent.GetInstanceID() == rightPanelRectTransform.GetInstanceID()).Select(u => new
            {
                Element = u,
                GridObject = u.GetComponent<ExtendedGrid>(),
                Margin = Thickness.GetThicknessFromMargin(u.margin)
            }).ToList();
            
            if (this.Rows == null)
            {
                this.Rows = new List<DefinitionGridRow>();
            }

            if (this.Columns == null)
            {
                this.Columns = new List<DefinitionGridColumn>();
            }

            // A grid with no definitions acts as a single Star cell, and the default tracks are
            // stored in the lists.
            if (this.Rows.Count == 0)
            {
                this.Rows.Add(new DefinitionGridRow(SizeTypes.Star, 0, 0, 0));
            }

            if (this.Columns.Count == 0)
            {
                this.Columns.Add(new DefinitionGridColumn(SizeTypes.Star, 0, 0, 0));
            }
            
            foreach (var item in child)
            {
                // Children measure themselves before the Auto pass reads ActualWidth and
                // ActualHeight. Spans larger than the track count are written back clamped, e.g. a
                // columnSpan of 4 in a 3 column grid becomes 3.
                item.Element.DetermineSize();
                if (item.Element.columnSpan > this.Columns.Count)
                {
                    item.Element.columnSpan = this.Columns.Count;
                }
                if (item.Element.rowSpan > this.Rows.Count)
                {
                    item.Element.rowSpan = this.Rows.Count;
                }
            }

            // Cleared before the early return, so an empty grid does not retry every frame; later
            // steps in this pass can set it again.
            _isDirty = false;

            // With no children the pass ends without resizing the panel, notifying parents or
            // firing LayoutRefreshed.
            if (child.Count == 0)
            {
                return;
            }

            // A size pushed in by a parent grid takes priority over the rect; zero or negative
            // falls back to the rect.
            float availableWidth = this.AvailableWidth > 0 ? this.AvailableWidth : panelRect.width;
            float availableHeight = this.AvailableHeight > 0 ? this.AvailableHeight : panelRect.height;
           
            for (int i = 0; i < this.Rows.Count; i++)
            {
                switch (this.Rows[i].Height)
                {
                    case SizeTypes.Auto:
                        // Auto rows take the tallest active single-row child in that row including
                        // its top and bottom margins; children spanning several rows are left out
                        // so they cannot inflate one row.
                        var actualRowHeight = child
                              .Where(u => u.Element.row == i && u.Element.gameObject.activeInHierarchy && ((u.Element.rowSpan <= 1)))
                              .OrderByDescending(u => u.Element.ActualHeight + u.Margin.Top + u.Margin.Bottom)
                              .Select(u => u.Element.ActualHeight + u.Margin.Top + u.Margin.Bottom);

                        // FirstOrDefault yields 0 for an empty row, which MinHeight then lifts.
                        // Example: heights 30 and 50 with margins 5 and 5 give 60; MinHeight 20
                        // keeps 60, and MaxHeight 40 then clamps it to 40. A MaxHeight of 0 means
                        // no cap.
                        var newRowHeight = actualRowHeight.FirstOrDefault();

                        this.Rows[i].ActualHeight = newRowHeight < this.Rows[i].MinHeight ? this.Rows[i].MinHeight : newRowHeight;

                        if (this.Rows[i].MaxHeight > 0 && this.Rows[i].ActualHeight > this.Rows[i].MaxHeight)
                        {
                            this.Rows[i].ActualHeight = this.Rows[i].MaxHeight;
                        }
                        break;
                    case SizeTypes.Star:
                        // Star rows start at 0 so the distribution below can tell which of them
                        // are still unsized. A weight of 0 is stored back as 1, so each star row
                        // counts at least once.
                        this.Rows[i].ActualHeight = 0;
                        if (this.Rows[i].CustomHeight == 0.0)
                        {
                            this.Rows[i].CustomHeight = 1;
                        }
                        break;
                    case SizeTypes.Margin:
                        this.Rows[i].ActualHeight = GameControllerReference.StylesResources.ValeurMargin;
                        break;
                    case SizeTypes.MinMargin:
                        this.Rows[i].ActualHeight = GameControllerReference.StylesResources.ValeurMarginMin;
                        break;
                    case SizeTypes.Custom:
                        // Custom rows reuse CustomHeight as a fixed height, while for Star rows
                        // the same field is a weight.
                        this.Rows[i].ActualHeight = this.Rows[i].CustomHeight;
                        break;
                }

                // Positioning below finds rows by RowIndex, so it is refreshed on each pass.
                this.Rows[i].RowIndex = i;
            }

            // Sum of star weights; when it is 0 there are no star rows and the distribution is
            // skipped.
            float customHeightTotalStarRow = this.Rows.Where(u => u.Height == SizeTypes.Star).Sum(u => u.CustomHeight);

            if (customHeightTotalStarRow > 0)
            {
                float availableHeightTotal = customHeightTotalStarRow;
                // Margin and MinMargin rows are subtracted here, as in the column pass below,
                // so star rows share only the space left over.
                float availableHeightForCustomRows = availableHeight - this.Rows
                    .Where(u => u.Height == SizeTypes.Auto || u.Height == SizeTypes.Custom || u.Height == SizeTypes.Margin
                    || u.Height == SizeTypes.MinMargin || u.Height == SizeTypes.Preferred).Sum(u => u.ActualHeight);

                // Space per weight unit; e.g. 300 available with a 100 Custom row and two star
                // rows of weight 1 gives 200 / 2 = 100 each.
                float availableHeightTotalByStarRow = availableHeightForCustomRows / availableHeightTotal;
                var rowStar = new List<DefinitionGridRow>();
                bool iterationStarFirstCall = true;

                // Runs at least once and repeats while the previous pass pinned a row, up to 20
                // passes. Pinning a row whose cap is below its share can raise the share left for
                // the others and push further caps below it.
                for (int i = 0; ((iterationStarFirstCall || rowStar.Count > 0) && i < 20); iterationStarFirstCall = false, i++)
                {
                    availableHeightTotalByStarRow = availableHeightForCustomRows / availableHeightTotal;

                    // Candidates are unsized rows whose size type casts to 0 and whose MaxHeight
                    // is set and below the current share per weight unit.
                    rowStar = this.Rows
                        .Where(u => (int)u.Height == 0 && u.ActualHeight == 0 && u.MaxHeight > 0 && u.MaxHeight < availableHeightTotalByStarRow).ToList();

                    foreach (var item in rowStar)
                    {
                        // The row is fixed at its cap, and that height no longer belongs to the
                        // space being shared.
                        item.ActualHeight = item.MaxHeight;
                        availableHeightForCustomRows -= item.MaxHeight;
                    }

                    // Subtracts each pinned row's CustomHeight, so the weight total matches the
                    // weights of the star rows not yet pinned.
                    availableHeightTotal -= rowStar.Sum(u => u.CustomHeight);
                }

                // Final share after all pinning. Example: 200 left over two qualifying rows of
                // weight 1, one capped at 40, pins that row to 40, leaving 160 for weight 1, so
                // the other row gets 160.
                availableHeightTotalByStarRow = availableHeightForCustomRows / availableHeightTotal;

                // When fixed tracks already use all the space, the remaining star rows keep a
                // height of 0 rather than going negative.
                if (availableHeightForCustomRows > 0)
                {
                    for (int i = 0; i < this.Rows.Count; i++)
                    {
                        // Only rows still at 0 take a share, so rows pinned to their cap keep it.
                        if ((int)this.Rows[i].Height == 0 && this.Rows[i].ActualHeight == 0)
                        {
                            this.Rows[i].ActualHeight = availableHeightTotalByStarRow * this.Rows[i].CustomHeight;
                        }
                    }
                }
            }

            for (int i = 0; i < this.Columns.Count; i++)
            {
                switch (this.Columns[i].Width)
                {
                    case SizeTypes.Auto:
                        // Same Auto rule as rows: widest active single-column child in the column
                        // plus its left and right margins, with MinWidth then MaxWidth applied.
                        var actualColumnWidth = child
                                .Where(u => u.Element.column == i && u.Element.gameObject.activeInHierarchy && ((u.Element.columnSpan <= 1)))
                                .OrderByDescending(u => u.Element.ActualWidth + u.Margin.Left + u.Margin.Right)
                                .Select(u => u.Element.ActualWidth + u.Margin.Left + u.Margin.Right);

                        var newColWidth = actualColumnWidth.FirstOrDefault();

                        this.Columns[i].ActualWidth = newColWidth < this.Columns[i].MinWidth ? this.Columns[i].MinWidth : newColWidth;

                        if (this.Columns[i].MaxWidth > 0 && this.Columns[i].ActualWidth > this.Columns[i].MaxWidth)
                        {
                            this.Columns[i].ActualWidth = this.Columns[i].MaxWidth;
                        }
                        break;
                    case SizeTypes.Star:
                        // Star columns start unsized, and a weight of 0 is stored back as 1, as
                        // for rows.
                        this.Columns[i].ActualWidth = 0;
                        if (this.Columns[i].CustomWidth == 0.0)
                        {
                            this.Columns[i].CustomWidth = 1;
                        }
                        break;
                    case SizeTypes.Custom:
                        this.Columns[i].ActualWidth = this.Columns[i].CustomWidth;
                        break;
                    case SizeTypes.Margin:
                        this.Columns[i].ActualWidth = GameControllerReference.StylesResources.ValeurMargin;
                        break;
                    case SizeTypes.MinMargin:
                        this.Columns[i].ActualWidth = GameControllerReference.StylesResources.ValeurMarginMin;
                        break;
                }
                
                // Positioning below looks columns up by ColumnIndex.
                this.Columns[i].ColumnIndex = i;
            }

            // Column distribution mirrors the row one, over the width left after the fixed
            // columns.
            float customColumnWidthTotalStarColumn = this.Columns.Where(u => u.Width == SizeTypes.Star).Sum(u => u.CustomWidth);
            if (customColumnWidthTotalStarColumn > 0)
            {
                float availableWidthTotal = customColumnWidthTotalStarColumn;
                float availableWidthForCustomColumns = availableWidth - this.Columns
                    .Where(u => u.Width == SizeTypes.Auto || u.Width == SizeTypes.Custom || u.Width == SizeTypes.Margin
                    || u.Width == SizeTypes.MinMargin || u.Width == SizeTypes.Preferred).Sum(u => u.ActualWidth);

                float availableWidthTotalByStarColumn = availableWidthForCustomColumns / availableWidthTotal;
                var columnStar = new List<DefinitionGridColumn>();
                var iterationStarFirstCall = true;
                // Same capping passes as for rows; the same rules apply for Width cast to 0 and
                // for the weight total dropping by each pinned column's weight.
                for (int i = 0; ((iterationStarFirstCall || columnStar.Count > 0) && i < 20); iterationStarFirstCall = false, i++)
                {
                    availableWidthTotalByStarColumn = availableWidthForCustomColumns / availableWidthTotal;

                    columnStar = this.Columns
                        .Where(u => (int)u.Width == 0 && u.ActualWidth == 0 && u.MaxWidth > 0 && u.MaxWidth < availableWidthTotalByStarColumn).ToList();

                    foreach (var item in columnStar)
                    {
                        item.ActualWidth = item.MaxWidth;
                        availableWidthForCustomColumns -= item.MaxWidth;
                    }

                    availableWidthTotal -= columnStar.Sum(u => u.CustomWidth);
                }

                // Recomputed with the weight and space left after capping, as for rows.
                availableWidthTotalByStarColumn = availableWidthForCustomColumns / availableWidthTotal;

                // No space left means the remaining star columns stay at 0 width.
                if (availableWidthForCustomColumns > 0)
                {
                    for (int i = 0; i < this.Columns.Count; i++)
                    {
                        if ((int)this.Columns[i].Width == 0 && this.Columns[i].ActualWidth == 0)
                        {
                            this.Columns[i].ActualWidth = availableWidthTotalByStarColumn * this.Columns[i].CustomWidth;
                        }
                    }
                }
            }

            // Total track sizes, used below to resize the panel and passed to
            // ApplyMarginToRectTransform.
            var parentWidth = this.Columns.Sum(u => u.ActualWidth);
            var parentHeight = this.Rows.Sum(u => u.ActualHeight);

            foreach (var item in child)
            {
                // An out-of-range cell is moved to the last track; e.g. row 5 in a 3 row grid is
                // placed in row 2.
                var rowIndex = item.Element.row < this.Rows.Count ? item.Element.row : this.Rows.Count - 1;
                var columnIndex = item.Element.column < this.Columns.Count ? item.Element.column : this.Columns.Count - 1;
                var row = this.Rows[rowIndex];
                var column = this.Columns[columnIndex];

                // Rows after the span, plus the span itself. Example: rows 100, 50, 150 and a
                // child in row 0 with rowSpan 2 give 150 after it and 300 in total, so the span's
                // height is 300 - 150 = 150.
                float currentRowTotalSize = this.Rows.Where(u => u.RowIndex > rowIndex + (item.Element.rowSpan - 1)).Sum(u => u.ActualHeight);
                float currentRowTotalSizeWithRowSpan = currentRowTotalSize + this.Rows.Where(u => u.RowIndex >= rowIndex && u.RowIndex < rowIndex + item.Element.rowSpan).Sum(u => u.ActualHeight);

                // Columns before the cell, plus the span. Example: columns 80, 120, 60 and a child
                // in column 1 with span 1 give 80 and 200, so its width is 120.
                float currentColTotalSize = this.Columns.Where(u => u.ColumnIndex < columnIndex).Sum(u => u.ActualWidth);
                float currentColTotalSizeWithRowSpan = currentColTotalSize + this.Columns.Where(u => u.ColumnIndex >= columnIndex && u.ColumnIndex < columnIndex + item.Element.columnSpan).Sum(u => u.ActualWidth);

                var margin = Thickness.GetThicknessFromMargin(item.Element.margin);

                // Sets the child's height to the span's height minus its vertical margins. For a
                // child anchored only to the top or only to the bottom, its anchored y is set to
                // that margin.
                if (item.Element.IsStretchedToRow)
                {
                    RectTransform transformRect = (RectTransform)item.Element.transform;
                    transformRect.sizeDelta = new Vector2(transformRect.sizeDelta.x, (currentRowTotalSizeWithRowSpan - currentRowTotalSize - margin.Top - margin.Bottom));
                    if (transformRect.anchorMin.y == 1 && transformRect.anchorMax.y == 1)
                    {
                       transformRect.anchoredPosition = new Vector2(transformRect.anchoredPosition.x, margin.Top);
                    }
                    else if (transformRect.anchorMin.y == 0 && transformRect.anchorMax.y == 0)
                    {

                        transformRect.anchoredPosition = new Vector2(transformRect.anchoredPosition.x, margin.Bottom);
                    }
                }

                // Sets the child's width to the span's width minus its horizontal margins; a child
                // anchored only left or only right has its anchored x set to that margin.
                if (item.Element.IsStretchedToColumn)
                {
                    RectTransform transformRect = (RectTransform)item.Element.transform;
                    transformRect.sizeDelta = new Vector2((currentColTotalSizeWithRowSpan - (currentColTotalSize +  margin.Left) - margin.Right), transformRect.sizeDelta.y);

                    if (transformRect.anchorMin.x == 0 && transformRect.anchorMax.x == 0)
                    {
                        transformRect.anchoredPosition = new Vector2(margin.Left, transformRect.anchoredPosition.y);
                    }
                    else if (transformRect.anchorMin.x == 1 && transformRect.anchorMax.x == 1)
                    {
                        transformRect.anchoredPosition = new Vector2(margin.Right, transformRect.anchoredPosition.y);
                    }
                }

                // Receives the cell offsets, the span totals and the grid totals together with the
                // child's margin and tracks, and places the child inside its cell.
                Thickness.ApplyMarginToRectTransform((RectTransform)item.Element.transform, margin, currentColTotalSize, currentColTotalSizeWithRowSpan, currentRowTotalSize,
                    currentRowTotalSizeWithRowSpan, parentWidth, parentHeight, row, column);

                // A child that is itself a grid receives its cell's content size, which it then
                // uses instead of its own rect.
                if (item.GridObject != null)
                {
                    float newAvailableHeight = currentRowTotalSizeWithRowSpan - currentRowTotalSize - margin.Top - margin.Bottom;
                    float newAvailableWidth = currentColTotalSizeWithRowSpan - currentColTotalSize - margin.Left - margin.Right;

                    // Compared before the new values are stored, or the difference would always be
                    // 0. Changes of one unit or less do not trigger a relayout, so small float
                    // drift does not keep it running.
                    if (Math.Abs(newAvailableHeight - item.GridObject.AvailableHeight) > 1 || Math.Abs(newAvailableWidth - item.GridObject.AvailableWidth) > 1)
                    {
                        item.GridObject.SetDirty();
                    }

                    item.GridObject.AvailableHeight = newAvailableHeight;
                    item.GridObject.AvailableWidth = newAvailableWidth;
                }
            }
            
            // If this grid is a stretched GridElement, its parent grid sets that size, so it is
            // not resized to fit its tracks on that axis.
            GridElement element = this.GetComponent<GridElement>();
            bool isElementStretchedToRow = element != null ? element.IsStretchedToRow : false;
            bool isElementStretchedToCol = element != null ? element.IsStretchedToColumn : false;

            LayoutElement layoutElement = this.GetComponent<LayoutElement>();

            // The panel is resized only on axes whose anchors meet, where sizeDelta is the size
            // itself; stretched axes follow the parent. A gap above one unit sets the size to the
            // track totals, copies them to any LayoutElement, and dirties the grid so the next
            // frame lays out again at the new size.
            if (rightPanelRectTransform.anchorMin.x == rightPanelRectTransform.anchorMax.x 
                && rightPanelRectTransform.anchorMin.y == rightPanelRectTransform.anchorMax.y )
            {
                if (Math.Abs(rightPanelRectTransform.rect.width - parentWidth) > 1 && !isElementStretchedToCol || Math.Abs(rightPanelRectTransform.rect.height - parentHeight) > 1 && !isElementStretchedToRow)
                {
                    rightPanelRectTransform.sizeDelta = new Vector2(parentWidth, parentHeight);
                    if (layoutElement != null)
                    {
                        layoutElement.preferredHeight = parentHeight;
                        layoutElement.preferredWidth = parentWidth;
                    }
                    SetDirty();
                }
            }
            else if (rightPanelRectTransform.anchorMin.x == rightPanelRectTransform.anchorMax.x && rightPanelRectTransform.anchorMin.y != rightPanelRectTransform.anchorMax.y)
            {
                if (Math.Abs(rightPanelRectTransform.rect.width - parentWidth) > 1 && !isElementStretchedToCol)
                {
                    rightPanelRectTransform.sizeDelta = new Vector2(parentWidth, rightPanelRectTransform.sizeDelta.y);
                    if (layoutElement != null)
                    {
                        layoutElement.preferredWidth = parentWidth;
                    }
                    SetDirty();
                }
            } else if  (rightPanelRectTransform.anchorMin.x != rightPanelRectTransform.anchorMax.x && rightPanelRectTransform.anchorMin.y == rightPanelRectTransform.anchorMax.y)
            {
                if (Math.Abs(rightPanelRectTransform.rect.height - parentHeight) > 1 && !isElementStretchedToRow)
                {
                    rightPanelRectTransform.sizeDelta = new Vector2(rightPanelRectTransform.sizeDelta.x, parentHeight);
                    if (layoutElement != null)
                    {
                        layoutElement.preferredHeight = parentHeight;
                    }
                    SetDirty();
                }
            }

            // A Datagrid on the same object is dirtied after each pass.
            Datagrid componentInherited = ((Component)base.transform).GetComponent<Datagrid>();
            if (componentInherited != null)
            {
                componentInherited.SetDirty();
            }
            
            // The parent grid relayouts after each pass, since this panel's size may have changed;
            // its pass only dirties this grid again when the cell size moves by more than one
            // unit.
            if (base.transform.parent != null)
            {
                ExtendedGrid grid = ((Component)base.transform.parent).GetComponent<ExtendedGrid>();
                if (grid != null)
                {
                    grid.SetDirty();
                }
            }

            // Listeners receive this grid after children are placed and any resize is requested.
            LayoutRefreshed.Invoke(this);
        }

        /// <summary>
        /// Method to set dirty child element
        /// </summary>
        public void SetDirty()
        {
            // An inactive or disabled grid ignores the request. OnEnable does not call SetDirty,
            // so after enabling it waits for the next trigger.
            if (!IsActive())
            {
                return;
            }

            _isDirty = true;
        }        
    }
}
