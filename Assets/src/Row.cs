/*
 * A grid row that handles hover highlighting and click selection through the grid that owns its
 * data. The grid keeps a single RowHighlighted row: entering a row restores the previous row's
 * background from its data, then marks this row as highlighted and paints the hover colour.
 * Exiting clears the grid's reference only if it points to this row, and always restores this
 * row's own background. In Row selection mode a click clears every selection and then selects this
 * row's data. Destroy returns the object to the pool or destroys it at once, depending on its tag.
 */
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Row : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public UnityEngine.UI.Image backgroundImage;
    public RowData associatedData;

    [SerializeField] RectTransform m_RectTransform;

    public UnityEngine.UI.Image BorderSelection;


    // ****************************
    // PROPERTIES
    // ****************************
    public int RowIndex
    {
        // The index is the sibling position under the parent transform, so reordering the
        // hierarchy changes it.
        get { return this.gameObject.transform.GetSiblingIndex(); }
    }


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
        // The Image on this same GameObject is the surface that hover colours are painted on.
        this.backgroundImage = this.GetComponent<UnityEngine.UI.Image>();
    }


    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }


    public void Destroy()
    {
        if (this.gameObject != null)
        {
            // Objects whose tag starts with "Pooled" go back to the prefab pool instead of being
            // destroyed.
            if (this.gameObject.tag.StartsWith("Pooled"))
            {
                GameController.This.Prefabs.DestroyPooledObject(this.gameObject.gameObject);
            }
            else
            {
                // DestroyImmediate removes the object now rather than at the end of the frame.
                DestroyImmediate(this.gameObject.gameObject);
            }
        }
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        if (this.associatedData != null)
        {
            switch (this.associatedData.parentDatagrid.mouseOver)
            {
                case MouseOverType.Row:
                case MouseOverType.RowAndColumn:

                    if (this.associatedData.parentDatagrid.RowHighlighted != null)
                    {
                        // Restoring the previously highlighted row keeps only one row in the hover
                        // colour, even if its exit event was missed.
                        this.associatedData.parentDatagrid.RowHighlighted.backgroundImage.color = this.associatedData.parentDatagrid.RowHighlighted.associatedData.backgroundColor;
                    }

                    this.associatedData.parentDatagrid.RowHighlighted = this;

                    this.backgroundImage.color = this.associatedData.parentDatagrid.gameController.StylesResources.DatagridColorRowHover;
                    break;
            }
        }
    }


    public void OnPointerExit(PointerEventData eventData)
    {
        if (this.associatedData != null)
        {
            switch (this.associatedData.parentDatagrid.mouseOver)
            {
                case MouseOverType.Row:
                case MouseOverType.RowAndColumn:
                    
                    // The reference is cleared only when it is this row, so a newer highlight set
                    // by another row's enter is kept.
                    if (this.associatedData.parentDatagrid.RowHighlighted != null && this.associatedData.parentDatagrid.RowHighlighted == this)
                    {
                        this.associatedData.parentDatagrid.RowHighlighted = null;
                    }

                    this.backgroundImage.color = this.associatedData.backgroundColor;

                    break;
            }
        }
    }


    public void OnPointerClick(PointerEventData eventData)
    {
        if (this.associatedData != null)
        {
            switch (this.associatedData.parentDatagrid.selectionMode)
            {
                case SelectionMode.Row:
                    
                    // Clearing all selections before selecting keeps the selection to one row.
                    this.associatedData.parentDatagrid.UnSelectAll();
                    this.associatedData.Select();
                    break;
            }
        }
    }
}
