/*
 * Holds the data for a small warning button that only shows a tooltip, with no content, click
 * action or mouse handlers. Its CellButton is set up like any button and then forced to the custom
 * width and height.
 */
using UnityEngine;
/// <summary>
/// A warning button showing a tooltip
/// </summary>
public class CellDataButtonWarning : CellDataButton
{
    public CellDataButtonWarning()
    {
    }

    /// <summary>
    /// Both size types are Custom and the font is VerySmall; SortValue is null, so CompareTo logs
    /// an error and returns 0.
    /// </summary>
    public CellDataButtonWarning(string tooltip, float customWidth, float customHeight, MarginTypes margin)
        : base(null, true, null, null, tooltip, customWidth, customHeight, ControlWidth.Custom, global::Assets.Scripts.UIElements.SizeTypes.Custom, ButtonType.Normal, FontSizes.VerySmall, margin, null, null)
    {
    }

    public override int CompareTo(object obj)
    {
        CellDataButton cellDataButton2 = obj as CellDataButton;
        return CompareCells(SortValue, cellDataButton2.SortValue);
    }


    public override void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        GameObject go = parentRow.parentDatagrid.UsePoolingForRows ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellButtonWarning) : GameObject.Instantiate(GameController.This.Prefabs.CellButtonWarning);
        CellButton goCellButton = go.GetComponent<CellButton>();
        goCellButton.associatedData = this;
        gameObjectAssociated = goCellButton;
        gameObjectAssociated.name = "CellButtonWarning";
        gameObjectAssociated.parentDatagrid = parentDatagrid;
        gameObjectAssociated.FindCellParent(parentRow.Cells.Count);
        gameObjectAssociated.gameObject.SetActive(true);
        gameObjectAssociated.parentRow = parentRow;
        // The sizeDelta set right after this setup replaces the size from RefreshSize with
        // customWidth by customHeight.
        gameObjectAssociated.SetValue(this, parentRow);
        (goCellButton.buttonController.transform as RectTransform).sizeDelta = new Vector2(customWidth, customHeight);

    }

   

}
