using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Assets.Scripts.UIElements;

/// <summary>
/// Affichage de plusieurs boutons dans une cellule
/// </summary>
public class CellDataMultipleButtons : CellData
{
    /// <summary>
    /// One button of the cell; the list order in Buttons is the order they are given to the cell
    /// object.
    /// </summary>
    public class ButtonInformations
    {
        #region Attributs
        #region Spécifiques

        /// <summary>
        /// Button's custom width
        /// </summary>
        public float customWidth;

        /// <summary>
        /// Button's custom height
        /// </summary>
        public float customHeight;

        /// <summary>
        /// Button's type width
        /// </summary>
        public ControlWidth sizeTypeWidth;

        /// <summary>
        /// Callback
        /// </summary>
        public ClickEventHyperlink onClick;

        /// <summary>
        /// Optional hover callbacks; null when not given.
        /// </summary>
        public ClickEventHyperlink onMouseEnter;
        public ClickEventHyperlink onMouseLeave;

        /// <summary>
        /// Button's type height
        /// </summary>
        public SizeTypes sizeTypeHeight;

        /// <summary>
        /// Le type de bouton
        /// </summary>
        public ButtonType typeButton;

        /// <summary>
        /// Taille de la police
        /// </summary>
        public FontSizes fontSize;

        /// <summary>
        /// Tooltip of the cell
        /// </summary>
        public object tooltip;

        /// <summary>
        /// Texte du bouton
        /// </summary>
        public string content;

        /// <summary>
        /// Tag permettant de récupérer dans CellText, l'objet qui est sur cette cellule (généralement on bind aussi la ligne, donc on a la ligne)
        /// </summary>
        public object Tag;

        /// <summary>
        /// Optional image, background and sprite for the button; all null unless given.
        /// </summary>
        public Texture ImageButton;

        public Sprite background;

        public Sprite SpriteButton;

        #endregion
        #region Communs
        /// <summary>
        /// Visibilité du bouton
        /// </summary>
        public bool IsVisible = true;
        #endregion
        #endregion

        #region Constructeurs
        /// <summary>
        /// Constructeur d'une cellule de type bouton
        /// </summary>
        /// <param name="content">Texte à afficher</param>
        /// <param name="sortValue">Valeur de tri</param>       
        /// <param name="onClick">Callback</param>
        /// <param name="customWidth">Custom width</param>
        /// <param name="customHeight">Custom height</param>
        /// <param name="width">Button's type width</param>
        /// <param name="height">Button's type height</param>
        /// <param name="type">Button's type</param>
        /// <param name="fontSize">Taille de la police</param>
        /// <param name="tooltip">tooltip on the button</param>
        /// <param name="onMouseEnter">Callback on mouse enter</param>
        /// <param name="onMouseLeave">Callback on mouse leave</param>
        public ButtonInformations(string content, bool IsVisible, object SortValue, ClickEventHyperlink onClick, object tooltip = null,
                                  float customWidth = 0, float customHeight = 0, ControlWidth sizeTypeWidth = ControlWidth.Auto, SizeTypes sizeTypeHeight = SizeTypes.Auto, ButtonType type = ButtonType.Normal,
                                  FontSizes fontSize = FontSizes.Small, object tag = null, ClickEventHyperlink onMouseEnter = null, ClickEventHyperlink onMouseLeave = null, Sprite background = null, Sprite spriteButton = null,
                                  Texture imageButton = null)
        {
            // SortValue is taken but never stored; sorting uses only the cell's SortValue.
            this.content = content;
            this.IsVisible = IsVisible;
            this.customWidth = customWidth;
            this.customHeight = customHeight;
            this.sizeTypeWidth = sizeTypeWidth;
            this.sizeTypeHeight = sizeTypeHeight;
            this.fontSize = fontSize;
            this.typeButton = type;
            this.onClick = onClick;
            this.tooltip = tooltip;
            Tag = tag;
            this.onMouseEnter = onMouseEnter;
            this.onMouseLeave = onMouseLeave;
            ImageButton = imageButton;
            this.background = background;
            this.SpriteButton = spriteButton;
        }

        #endregion
    }

    #region Attributs

    #region Communs

    /// <summary>
    /// Buttons shown in the cell; the parameterless constructor starts with an empty list, the
    /// other keeps the list passed in, null included.
    /// </summary>
    public List<ButtonInformations> Buttons;
    public object SortValue = string.Empty;

    #endregion

    #endregion

    #region Constructeurs

    /// <summary>
    /// Constructeur par défaut
    /// </summary>
    public CellDataMultipleButtons()
    {
        Buttons = new List<ButtonInformations>();
    }

    /// <summary>
    /// The list is stored by reference, so later changes to it show up at the next refresh.
    /// </summary>
    public CellDataMultipleButtons(object SortValue, List<ButtonInformations> buttons, MarginTypes margin = MarginTypes.Default)
    {

        this.Margin = margin;
        this.SortValue = SortValue;
        this.Buttons = buttons;
    }
    #endregion

    #region Methodes

    /// <summary>
    /// Fonction de comparaison à appeler pour savoir si cette cellule est plus petite/grande/égale à l'autre
    /// </summary>
    /// <param name="obj">Object avec laquelle il faut comparer l'instance courante</param>
    /// <returns></returns>
    public override int CompareTo(object obj)
    {
        // Both cells must be this type, otherwise a null reference is thrown.
        CellDataMultipleButtons other = obj as CellDataMultipleButtons;

        return CompareCells(this.SortValue, other.SortValue);
    }

    /// <summary>
    /// Permet de créer l'objet associé au contenu de cellule de tableau (à faire avant tout affichage d'une ligne de tableau)
    /// </summary>
    public override void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        // En fonction de si on utilise les pools ou pas
        CellMultipleButtons cellObj = (parentRow.parentDatagrid.UsePoolingForRows) ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellMultipleButtons).GetComponent<CellMultipleButtons>() : GameObject.Instantiate(GameController.This.Prefabs.CellMultipleButtons).GetComponent<CellMultipleButtons>();

        cellObj.associatedData = this;
        gameObjectAssociated = cellObj;

        // The object name includes the button count; a null list shows 0.
        gameObjectAssociated.name = "CellMultipleButtons " + ((Buttons != null) ? Buttons.Count : 0);

        gameObjectAssociated.parentDatagrid = parentDatagrid;
        // Index from the row's current cell count; must run before the cell is added to the row.
        gameObjectAssociated.FindCellParent(parentRow.Cells.Count);
        gameObjectAssociated.gameObject.SetActive(true);
        gameObjectAssociated.parentRow = parentRow;

        gameObjectAssociated.SetValue(this, parentRow);
    }

    /// <summary>
    /// Permet de rafraîchir les boutons d'une cellule (pour éviter de recréer le gameobject)
    /// </summary>
    public void RefreshButton()
    {
        // Does nothing until the object exists.
        if (gameObjectAssociated != null)
        {
            ((CellMultipleButtons)gameObjectAssociated).RefreshButton();
        }
    }
    #endregion

}
