/*
 * Holds the data for a small help button with no content, click action or sort value. It shows a
 * tooltip and mouse enter and leave handlers, and its CellButton is forced to the custom width and
 * height.
 */
using UnityEngine;

/// <summary>
/// A button of help (frequently opening a popup)
/// </summary>
public class CellDataButtonHelp : CellDataButton
{
    public CellDataButtonHelp()
    {
    }

    /// <summary>
    /// Both size types are Custom, the font is VerySmall, and content, SortValue and onClick are
    /// null.
    /// </summary>
    public CellDataButtonHelp(string tooltip, float customWidth, float customHeight, ClickEventHyperlink OnMouseEnter, ClickEventHyperlink OnMouseLeave, MarginTypes margin)
        : base(null, true, null, null, tooltip, customWidth, customHeight, ControlWidth.Custom, global::Assets.Scripts.UIElements.SizeTypes.Custom, ButtonType.Normal, FontSizes.VerySmall, margin, OnMouseEnter, OnMouseLeave)
    {
    }

    public override int CompareTo(object obj)
    {
        CellDataButton cellDataButton2 = obj as CellDataButton;
        // With the null SortValue this constructor leaves, the type lookup in CompareCells throws
        // inside its try, the error is logged and 0 is returned.
        return CompareCells(SortValue, cellDataButton2.SortValue);
    }


    public override void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        GameObject go = parentRow.parentDatagrid.UsePoolingForRows ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellButtonHelp) : GameObject.Instantiate(GameController.This.Prefabs.CellButtonHelp);
        CellButton goCellButton = go.GetComponent<CellButton>();
        goCellButton.associatedData = this;
        gameObjectAssociated = goCellButton;
        gameObjectAssociated.name = "CellButtonHelp";
        gameObjectAssociated.parentDatagrid = parentDatagrid;
        gameObjectAssociated.FindCellParent(parentRow.Cells.Count);
        gameObjectAssociated.gameObject.SetActive(true);
        gameObjectAssociated.parentRow = parentRow;
        // SetValue runs the button setup, including RefreshSize; the sizeDelta assignment right
        // after overrides that size with customWidth by customHeight.
        gameObjectAssociated.SetValue(this, parentRow);
        (goCellButton.buttonController.transform as RectTransform).sizeDelta = new Vector2(customWidth, customHeight);
        
    }

}
