/*
 * Holds the data for a button cell and builds the CellButton game object that displays it.
 * CreateAssociatedGameObject takes a pooled or new object, links it both ways with this data and
 * hands it to CellButton.SetValue, which copies content, sizes, handlers and tooltip onto the
 * button. CompareTo sorts through CompareCells on SortValue, and RefreshButton reruns the button
 * setup after fields change.
 */
using Assets.Scripts.UIElements;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button of the cell and its data
/// </summary>
public class CellDataButton : CellData
{
    /// <summary>
    /// The text of the button
    /// </summary>
    public string content;

    /// <summary>
    /// A value above 0 becomes the cell's CustomWidth; at 0, the cell's width falls back to the
    /// button's rect width.
    /// </summary>
    public float customWidth;

    public float customHeight;

    /// <summary>
    /// CellButton feeds this to both the width type and the height type of the button.
    /// </summary>
    public ControlWidth sizeTypeWidth;

    public SizeTypes sizeTypeHeight;

    public ButtonType typeButton;

    public FontSizes fontSize;

    /// <summary>
    /// On click action
    /// </summary>
    public ClickEventHyperlink onClick;

    public object tooltip;

    public ClickEventHyperlink onMouseEnter;

    public ClickEventHyperlink onMouseLeave;


    /// <summary>
    /// The value used for sorting
    /// </summary>
    public object SortValue = String.Empty;

    /// <summary>
    /// Whether the cell's data should be visible
    /// </summary>
    public bool IsVisible = true;

    /// <summary>
    /// Leaves IsVisible true and SortValue an empty string, from the field initializers.
    /// </summary>
    public CellDataButton()
    {
    }

    public CellDataButton(string content, bool IsVisible, object SortValue, ClickEventHyperlink onClick, object tooltip = null, ButtonType type = ButtonType.Normal, MarginTypes margin = MarginTypes.Default)
    {
        this.content = content;
        this.IsVisible = IsVisible;
        this.SortValue = SortValue;
        this.typeButton = type;
        this.Margin = margin;
        this.onClick = onClick;
        this.tooltip = tooltip;
    }

    public CellDataButton(string content, bool IsVisible, object SortValue, ClickEventHyperlink onClick, object tooltip = null, float customWidth = 0, float customHeight = 0, ControlWidth sizeTypeWidth = ControlWidth.Auto, SizeTypes sizeTypeHeight = SizeTypes.Auto, ButtonType type = ButtonType.Normal, FontSizes fontSize = FontSizes.Small, MarginTypes margin = MarginTypes.Default, ClickEventHyperlink onMouseEnter = null, ClickEventHyperlink onMouseLeave = null)
    {
        this.content = content;
        this.IsVisible = IsVisible;
        this.SortValue = SortValue;
        this.customWidth = customWidth;
        this.customHeight = customHeight;
        this.sizeTypeWidth = sizeTypeWidth;
        this.sizeTypeHeight = sizeTypeHeight;
        this.fontSize = fontSize;
        this.typeButton = type;
        this.Margin = margin;
        this.onClick = onClick;
        this.tooltip = tooltip;
        this.onMouseEnter = onMouseEnter;
        this.onMouseLeave = onMouseLeave;
    }

    public override int CompareTo(object obj)
    {
        CellDataButton cellDataButton2 = obj as CellDataButton;
        // obj must be a CellDataButton or subclass, or the member access throws. Example: integer
        // SortValues 3 and 7 compare as ints and give -1.
        return CompareCells(SortValue, cellDataButton2.SortValue);
    }
    

    public override void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        // The choice between pooling and instantiation follows the row's own datagrid, while the
        // parameter is what the cell stores as its parentDatagrid.
        GameObject go = parentRow.parentDatagrid.UsePoolingForRows ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellButton) : GameObject.Instantiate(GameController.This.Prefabs.CellButton);
        CellButton goCellButton = go.GetComponent<CellButton>();
        goCellButton.associatedData = this;
        gameObjectAssociated = goCellButton;
        gameObjectAssociated.name = "CellButton " + (content != null ? content : string.Empty);
        gameObjectAssociated.parentDatagrid = parentDatagrid;
        // The column index is the row's current cell count, so this must run before this data is
        // added to parentRow.Cells. Example: with 2 cells already there, the index is 2; with
        // FrozenColumns 2, 2 + 1 <= 2 fails and the cell goes under CellsFree.
        gameObjectAssociated.FindCellParent(parentRow.Cells.Count);
        gameObjectAssociated.gameObject.SetActive(true);
        gameObjectAssociated.parentRow = parentRow;
        gameObjectAssociated.SetValue(this, parentRow);
    }

    public void RefreshButton()
    {
        // Does nothing before the game object exists.
        if (gameObjectAssociated != null)
        {
            ((CellButton)gameObjectAssociated).RefreshButton();
        }
    }
}
