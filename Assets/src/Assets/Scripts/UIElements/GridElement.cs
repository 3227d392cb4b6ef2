/*
 * Places its RectTransform as one cell of a parent ExtendedGrid, using the row, column, spans and
 * margin fields, and asks that parent grid to lay itself out again when the placement or the
 * element's size changes. Placement setters, enabling, disabling, animation and reparenting all go
 * through SetDirty, which reaches only the direct parent's ExtendedGrid and only while the element
 * is active. A rect resize goes through OnRectTransformDimensionsChange instead. That method
 * compares the new rect with the sizes last recorded by DetermineSize and with the parent's row
 * and column sizes, and it leaves the grid alone in each case it recognises. Until DetermineSize
 * has run, the recorded sizes are zero and never count as a match.
 */
using System;
using System.Linq;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Assets.Scripts.UIElements
{
    /// <summary>
    /// Represents an element of a layout grid.
    /// </summary>
    [AddComponentMenu("Layout/Grid Element", 200)]
    [RequireComponent(typeof (RectTransform))]
    [ExecuteInEditMode]
    public class GridElement : UIBehaviour
    {
        #region private fields
        /// <summary>
        /// Turned into a Thickness whose Left/Right and Top/Bottom are subtracted from a column's
        /// or row's actual size when checking whether preferred-size content overflows its cell.
        /// </summary>
        [SerializeField] private MarginTypes m_margin;

        /// <summary>
        /// Index into the parent grid's Rows and Columns; every lookup first checks it against
        /// Rows.Count or Columns.Count, so an index past the end just makes the row or column
        /// conditions false.
        /// </summary>
        [Space]
        [SerializeField] private int m_row = 0;
        [Space]
        [SerializeField] private int m_column = 0;
        /// <summary>
        /// Spans default to 1, and most row and column checks in OnRectTransformDimensionsChange
        /// apply only when the span is exactly 1.
        /// </summary>
        [SerializeField] private int m_rowSpan = 1;
        [SerializeField] private int m_columnSpan = 1;

        /// <summary>
        /// A stretched axis always counts as unchanged in the resize check, and DetermineSize
        /// records 0 for it unless a wanted size or a grid on this object gives a value.
        /// </summary>
        public bool IsStretchedToRow;
        public bool IsStretchedToColumn;

        /// <summary>
        /// Set only by DetermineSize; zero means no recorded size, because the resize check
        /// requires a positive value before it compares.
        /// </summary>
        private float _actualHeight;
        private float _actualWidth;

        /// <summary>
        /// Utilisé pour les images car on n’a pas le choix sur la taille. Si c’est différent de zéro, remplace la hauteur actuelle dans le calcul de l’Actual size
        /// </summary>
        [NonSerialized]
        public float WantedHeight;
        /// <summary>
        /// Width counterpart of WantedHeight: when nonzero, DetermineSize uses it as the recorded
        /// width, and without a ContentSizeFitter it is compared with the rect width.
        /// </summary>
        [NonSerialized]
        public float WantedWidth;

        #endregion

        protected GridElement()
        { }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }


        #region properties

        /// <summary>
        /// Each placement setter calls SetDirty only when the value really changes, so assigning
        /// the same value causes no relayout.
        /// </summary>
        public MarginTypes margin { get { return m_margin; } set { if (m_margin != value) { m_margin = value; SetDirty(); } } }


        public int row { get { return m_row; } set { if (m_row != value) { m_row = value; SetDirty(); } } }
        public int rowSpan { get { return m_rowSpan; } set { if (m_rowSpan != value) { m_rowSpan = value; SetDirty(); } } }
        public int column { get { return m_column; } set { if (value != m_column) { m_column = value; SetDirty(); } } }
        public int columnSpan { get { return m_columnSpan; } set { if (m_columnSpan != value) { m_columnSpan = value; SetDirty(); } } }

        public int layoutPriority { get { return 1; } }

        public float ActualHeight { get { return _actualHeight; } }
        public float ActualWidth { get { return _actualWidth; } }

        #endregion

        #region Unity Methods

        /// <summary>
        /// Enabling adds this cell's content to the grid, so the parent grid is marked dirty.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected override void OnDisable()
        {
            SetDirty();
            base.OnDisable();
        }

        protected override void OnDidApplyAnimationProperties()
        {
            SetDirty();
        }

        /// <summary>
        /// Runs while transform.parent is still the old parent, so it is the grid being left that
        /// gets marked dirty.
        /// </summary>
        protected override void OnBeforeTransformParentChanged()
        {
            SetDirty();
        }

        /// <summary>
        /// Decides whether a change in this element's rect size should mark the parent ExtendedGrid
        /// dirty; each recognised case returns early or clears needToResetDirty, and the grid is
        /// notified only when none applies.
        /// </summary>
        protected override void OnRectTransformDimensionsChange()
        {
            try
            {
                if (transform.parent == null)
                {
                    return;
                }

                var parentGrid = transform.parent.GetComponent<ExtendedGrid>();
                if (parentGrid != null)
                {
                    // In a single column and a single row whose Width and Height enum values are
                    // both 0, a resize never notifies the grid.
                    if (columnSpan == 1 && column < parentGrid.Columns.Count && (int) parentGrid.Columns[column].Width == 0)
                    {
                        if (rowSpan == 1 && row < parentGrid.Rows.Count && (int) parentGrid.Rows[row].Height == 0)
                        {
                            return;
                        }
                    }


                    // Starts true; each matching case below clears it, and only a value still true
                    // at the end marks the grid dirty.
                    bool needToResetDirty = true;
                    var myRect = transform as RectTransform;

                    // Because && binds tighter than ||, an axis matches if it is stretched, or if
                    // its recorded size is positive and within 1 unit of the rect; e.g. recorded
                    // height 40 against rect 40.6 differs by 0.6 and matches, and if width matches
                    // too the method returns.
                    if (IsStretchedToRow || _actualHeight > 0.0f && Math.Abs(_actualHeight - myRect.rect.height) < 1.0f)
                    {
                        if (IsStretchedToColumn || _actualWidth > 0.0f && Math.Abs(_actualWidth - myRect.rect.width) < 1.0f)
                        {
                            return;
                        }
                    }

                    var thickness = Thickness.GetThicknessFromMargin(margin);
                    ContentSizeFitter contentSizeFitter = gameObject.GetComponent<ContentSizeFitter>();
                    if (contentSizeFitter != null)
                    {
                        // Overflow case: the fitter uses preferred size on an axis, the element
                        // sits in one Auto column (or row), and the rect plus margins exceeds that
                        // cell's actual size by more than 1; e.g. ActualWidth 100, width 95,
                        // margins 5+5 gives -5 < -1. The grid is then still notified unless the
                        // element has an ExtendedTextController whose text is null or empty.
                        if ((contentSizeFitter.horizontalFit == ContentSizeFitter.FitMode.PreferredSize &&
                             (myRect.rect.width > 0.0 && columnSpan == 1 && column < parentGrid.Columns.Count &&
                              parentGrid.Columns[column].Width == SizeTypes.Auto &&
                              (parentGrid.Columns[column].ActualWidth - myRect.rect.width - thickness.Left - thickness.Right) < -1.0)) ||
                            (contentSizeFitter.verticalFit == ContentSizeFitter.FitMode.PreferredSize &&
                             (myRect.rect.height > 0.0 && rowSpan == 1 && row < parentGrid.Rows.Count &&
                              parentGrid.Rows[row].Height == SizeTypes.Auto &&
                              (parentGrid.Rows[row].ActualHeight - myRect.rect.height - thickness.Top - thickness.Bottom) < -1.0)))
                        {
                            var textController = GetComponent<ExtendedTextController>();
                            if (textController != null)
                            {
                                if (textController.m_TextMeshPro != null)
                                {
                                    if (textController.m_TextMeshPro.text == null
                                        || textController.m_TextMeshPro.text.Length == 0)
                                    {
                                        // les textes jamais changé ou vide ne doivent pas modifier les dimensions de la grille
                                        needToResetDirty = false;
                                    }
                                }
                            }
                        }
                        else if (contentSizeFitter.horizontalFit == ContentSizeFitter.FitMode.PreferredSize
                                 || (columnSpan == 1 && column < parentGrid.Columns.Count &&
                                     parentGrid.Columns[column].Width == SizeTypes.Custom
                                     || columnSpan == 1 && column < parentGrid.Columns.Count &&
                                     (int) parentGrid.Columns[column].Width == 0
                                     || contentSizeFitter.horizontalFit == ContentSizeFitter.FitMode.Unconstrained &&
                                     Math.Abs(myRect.rect.width - _actualWidth) < 1.0f))
                        {
                            // Reached when the width is preferred-size, or the column is Custom or
                            // has Width value 0, or an unconstrained width is within 1 of the
                            // recorded width; the height is then tested the same way, and only
                            // both axes matching suppress the notification.
                            if (contentSizeFitter.verticalFit == ContentSizeFitter.FitMode.PreferredSize
                                || (rowSpan == 1 && row < parentGrid.Rows.Count &&
                                    parentGrid.Rows[row].Height == SizeTypes.Custom ||
                                    rowSpan == 1 && row < parentGrid.Rows.Count &&
                                    (int) parentGrid.Rows[row].Height == 0
                                    || contentSizeFitter.verticalFit == ContentSizeFitter.FitMode.Unconstrained &&
                                    Math.Abs(myRect.rect.height - _actualHeight) < 1.0f))
                            {
                                needToResetDirty = false;
                            }
                        }
                    }
                    else if ((WantedHeight > 0 && WantedHeight == myRect.rect.height && WantedWidth > 0 && WantedWidth == myRect.rect.width) ||
                             (WantedHeight > 0 && Math.Abs(WantedHeight - myRect.rect.height) < 1.0f && columnSpan == 1 && column < parentGrid.Columns.Count && parentGrid.Columns[column].Width == 0) ||
                             (WantedWidth > 0 && Math.Abs(WantedWidth - myRect.rect.width) < 1.0f && rowSpan == 1 && row < parentGrid.Rows.Count && parentGrid.Rows[row].Height == 0) ||
                             (columnSpan == 1 && column < parentGrid.Columns.Count && (int) parentGrid.Columns[column].Width == 0
                              && rowSpan == 1 && row < parentGrid.Rows.Count && parentGrid.Rows[row].Height == SizeTypes.Auto
                              && Math.Round(parentGrid.Rows[row].ActualHeight, 2) == Math.Round(myRect.rect.height, 2)) ||
                             (columnSpan == 1 && column < parentGrid.Columns.Count && parentGrid.Columns[column].Width == SizeTypes.Auto
                              && rowSpan == 1 && row < parentGrid.Rows.Count && (int) parentGrid.Rows[row].Height == 0
                              && Math.Round(parentGrid.Columns[column].ActualWidth, 2) == Math.Round(myRect.rect.width, 2))
                        )
                    {
                        // Without a fitter, no notification when the rect equals both wanted sizes
                        // exactly, or one wanted size within 1 in a value-0 column or row, or the
                        // element fills an Auto row or column to 2 decimals; e.g. row ActualHeight
                        // 32.004 and rect height 32.001 both round to 32.00.
                        needToResetDirty = false;
                    }
                    

                    if (needToResetDirty)
                    {
                        parentGrid.SetDirty();
                    }
                }
            }
            catch(Exception e)
            {
                // Exceptions are reported to Monitoring with the type and method name and are not
                // rethrown, so a failed check ends the callback without marking the grid dirty.
                Monitoring.Exception(e, GetType() + ">" + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

        /// <summary>
        /// Does nothing when the element is inactive, has no parent, or its parent has no
        /// ExtendedGrid; only the direct parent grid is notified.
        /// </summary>
        protected void SetDirty()
        {
            if (!IsActive()) return;
            if (transform.parent == null)
            {
                return;
            }
            var parentGrid = transform.parent.GetComponent<ExtendedGrid>();

            if (parentGrid != null)
                parentGrid.SetDirty();
        }

        public override string ToString()
        {
            return name + ", row = " + m_row + ", col = " + m_column + ", actualWid = " + _actualWidth + ", actualHei = " + _actualHeight;
        }

        /// <summary>
        /// For each axis, takes the first source that applies: a nonzero wanted size; otherwise the
        /// summed rows or columns of an ExtendedGrid on this same object (e.g. rows of 20, 30 and
        /// 50 give 100); otherwise the rect size unless stretched; otherwise 0.
        /// </summary>
        public void DetermineSize()
        {
            ExtendedGrid parentGrid = GetComponent<ExtendedGrid>();
            Thickness thickness = Thickness.GetThicknessFromMargin(margin);

            if (WantedHeight != 0)
            {
                _actualHeight = WantedHeight;
            }
            else if (parentGrid != null)
            {
                _actualHeight = parentGrid.Rows.Sum(u => u.ActualHeight);
            }
            else if (!IsStretchedToRow)
            {
                _actualHeight = ((RectTransform) transform).rect.height;
            }
            else
            {
                _actualHeight = 0;
            }

            if (WantedWidth != 0)
            {
                _actualWidth = WantedWidth; 
            }
            else if (parentGrid != null)
            {
                _actualWidth = parentGrid.Columns.Sum(u => u.ActualWidth);
            }
            else if (!IsStretchedToColumn)
            {
                _actualWidth = ((RectTransform)transform).rect.width;
            }
            else
            {
                _actualWidth = 0;
            }
        }

        /// <summary>
        /// Goes through the property setters, so any field that actually changes also marks the
        /// parent grid dirty.
        /// </summary>
        public void ResetValues()
        {
            row = 0;
            column = 0;
            columnSpan = 1;
            rowSpan = 1;
            margin = MarginTypes.Default;
        }
    }
}
