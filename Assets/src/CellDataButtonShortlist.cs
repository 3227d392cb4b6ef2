/*
 * Holds the data for a toggle button that adds or removes the player idPlayer through
 * JoueursSuivis_SVC. The static onClickShortList is the button's click action: it calls the
 * service, flips isInTheShortlist and then runs SetSpriteAndTooltip. That method swaps the sprite,
 * tooltip and colour type between the add and remove states. CellButton.SetValue calls
 * SetSpriteAndTooltip instead of applying typeButton for this data.
 */
using LibSVC.Joueurs;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button of the cell and its data
/// </summary>
public class CellDataButtonShortlist : CellDataButton
{
    public int idPlayer;

    private string tooltipAdd;

    private string tooltipRemove;

    private bool isInTheShortlist;

    public CellDataButtonShortlist()
    {
    }

    /// <summary>
    /// The click action is always onClickShortList. The tooltip starts null and is chosen later by
    /// SetSpriteAndTooltip from the two given texts.
    /// </summary>
    public CellDataButtonShortlist(int idPlayer, string tooltipAdd, string tooltipRemove, bool isInTheShortList, float customWidth, float customHeight, MarginTypes margin)
        : base(null, true, null, onClickShortList, null, customWidth, customHeight, ControlWidth.Custom, global::Assets.Scripts.UIElements.SizeTypes.Custom, ButtonType.Normal, FontSizes.VerySmall, margin, null, null)
    {
        this.idPlayer = idPlayer;
        this.tooltipAdd = tooltipAdd;
        this.tooltipRemove = tooltipRemove;
        this.isInTheShortlist = isInTheShortList;
    }

    public override int CompareTo(object obj)
    {
        CellDataButton cellDataButton2 = obj as CellDataButton;
        return CompareCells(SortValue, cellDataButton2.SortValue);
    }


    public override void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        GameObject go = parentRow.parentDatagrid.UsePoolingForRows ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellButtonShortlist) : GameObject.Instantiate(GameController.This.Prefabs.CellButtonShortlist);
        CellButton goCellButton = go.GetComponent<CellButton>();
        goCellButton.associatedData = this;
        gameObjectAssociated = goCellButton;
        gameObjectAssociated.name = "CellButtonShortlist " + idPlayer;
        gameObjectAssociated.parentDatagrid = parentDatagrid;
        gameObjectAssociated.FindCellParent(parentRow.Cells.Count);
        gameObjectAssociated.gameObject.SetActive(true);
        gameObjectAssociated.parentRow = parentRow;

        (goCellButton.buttonController.transform as RectTransform).sizeDelta = new Vector2(customWidth, customHeight);
        // Runs after gameObjectAssociated is assigned, since SetSpriteAndTooltip does nothing
        // without it.
        SetSpriteAndTooltip();
    }

    /// <summary>
    /// Set the image and the tooltip
    /// </summary>
    public void SetSpriteAndTooltip()
    {
        // Before a game object exists, neither the state nor the tooltip field changes here.
        if (gameObjectAssociated != null)
        {
            CellButton cellButton = gameObjectAssociated.GetComponent<CellButton>();
            if (isInTheShortlist)
            {
                cellButton.buttonController.GetComponent<Image>().sprite = GameController.This.Sprites.ButtonRemove;
                // The tooltip field is written too, so a later CellButton.SetValue, which copies
                // associatedData.tooltip, shows the same text.
                tooltip = tooltipRemove;
                cellButton.buttonController.Tooltip = tooltipRemove;
                cellButton.buttonController.buttonType = ButtonType.Red;
                cellButton.buttonController.SetColors();
            }
            else
            {
                cellButton.buttonController.GetComponent<Image>().sprite = GameController.This.Sprites.ButtonAdd;
                tooltip = tooltipAdd;
                cellButton.buttonController.Tooltip = tooltipAdd;
                cellButton.buttonController.buttonType = ButtonType.Validate;
                cellButton.buttonController.SetColors();
            }
        }
    }

    /// <summary>
    /// Action to add or remove a player to the list
    /// </summary>
    static void onClickShortList(RectTransform rectTransform, object controller, object tag)
    {
        // The tag is the data itself, because CellButton sets the button's Tag to associatedData;
        // any other tag type makes this cast throw.
        CellDataButtonShortlist tagCast = (CellDataButtonShortlist)tag;
        if (tagCast.isInTheShortlist)
        {
            JoueursSuivis_SVC.retirerJoueurSuivi(tagCast.idPlayer);
        }
        else
        {
            JoueursSuivis_SVC.ajouterJoueurSuivi(tagCast.idPlayer);
        }
        // Example: a player in the list triggers retirerJoueurSuivi, the flag becomes false, and
        // the button turns to the add sprite, the add tooltip and the Validate type.
        tagCast.isInTheShortlist = !tagCast.isInTheShortlist;
        tagCast.SetSpriteAndTooltip();
    }

}
