using Assets.Scripts.UIElements;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Affichage d'un combobox dans une cellule
/// </summary>
public class CellDataCombobox : CellData
{
    #region Attributs

    #region Spécifiques
    
    /// <summary>
    /// Custom width
    /// </summary>
    public float customWidth;

    /// <summary>
    /// Type de width du combobox
    /// </summary>
    public ControlWidth widthComboBoxType;
    
    /// <summary>
    /// Tooltip of the cell
    /// </summary>
    public object tooltip;

    /// <summary>
    /// Callback
    /// </summary>
    public UnityAction<ComboBox, ComboBox.OptionData> onValueChanged;

    /// <summary>
    /// Les objets représentant les items dans le comboxbox correspondant à ce type 
    /// </summary>
    public List<ComboBox.OptionData> Items;

    /// <summary>
    /// Width passed to the drop-down list; nothing in this class sets it.
    /// </summary>
    public int CustomWidthDropdown;

    #endregion

    #region Communs

    /// <summary>
    /// Empty string as the default sort key so that comparisons have a value when no constructor
    /// sets one.
    /// </summary>
    public object SortValue = string.Empty;
    public bool IsVisible = true;
    public bool IsEnabled = true;

    #endregion

    #endregion

    #region Constructeurs
    /// <summary>
    /// Constructeur par défaut
    /// </summary>
    public CellDataCombobox()
    {
    }


    /// <summary>
    /// Constructor without custom width: customWidth stays 0 and widthComboBoxType keeps the enum's
    /// default value.
    /// </summary>
    public CellDataCombobox(bool IsVisible, object SortValue, List<ComboBox.OptionData> items, UnityAction<ComboBox, ComboBox.OptionData> onValueChanged, object tooltip = null, bool isEnabled = true, MarginTypes margin = MarginTypes.Default)
    {
        this.IsVisible = IsVisible;
        this.SortValue = SortValue;
        this.Margin = margin;
        this.Items = items;
        this.IsEnabled = isEnabled;
        this.tooltip = tooltip;
        this.onValueChanged = onValueChanged;
    }

    /// <summary>
    /// Overload with custom width and width mode; a call giving only the shared arguments can match
    /// both constructors.
    /// </summary>
    public CellDataCombobox(bool IsVisible, object SortValue, List<ComboBox.OptionData> items, UnityAction<ComboBox, ComboBox.OptionData> onValueChanged, object tooltip = null, float customWidth = 0, ControlWidth sizeTypeWidth = ControlWidth.Auto, bool isEnabled = true, MarginTypes margin = MarginTypes.Default)
    {
        this.IsVisible = IsVisible;
        this.SortValue = SortValue;
        this.customWidth = customWidth;
        this.widthComboBoxType = sizeTypeWidth;
        this.Margin = margin;
        this.Items = items;
        this.IsEnabled = isEnabled;
        this.tooltip = tooltip;
        this.onValueChanged = onValueChanged;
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
        // Fails with a null reference if the other cell is not a combobox, so a column must not
        // mix cell types.
        CellDataCombobox other = obj as CellDataCombobox;

        return CompareCells(this.SortValue, other.SortValue);
    }

    /// <summary>
    /// Permet de créer l'objet associé au contenu de cellule de tableau (à faire avant tout affichage d'une ligne de tableau)
    /// </summary>
    public override void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        // En fonction de si on utilise les pools ou pas
        var cellObj = (parentRow.parentDatagrid.UsePoolingForRows) ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellCombobox).GetComponent<CellCombobox>() : GameObject.Instantiate(GameController.This.Prefabs.CellCombobox).GetComponent<CellCombobox>();

        cellObj.associatedData = this;
        gameObjectAssociated = cellObj;

        // SortValue is used only to label the object; a null SortValue gives "CellCombobox ".
        gameObjectAssociated.name = "CellCombobox" + " " + (SortValue != null ? SortValue : string.Empty);

        gameObjectAssociated.parentDatagrid = parentDatagrid;
        // Index taken from the row's current cell count, so the cell must not be in
        // parentRow.Cells yet.
        gameObjectAssociated.FindCellParent(parentRow.Cells.Count);
        gameObjectAssociated.gameObject.SetActive(true);
        gameObjectAssociated.parentRow = parentRow;

        gameObjectAssociated.SetValue(this, parentRow);

    }

    /// <summary>
    /// Permet de rafraîchir le state du bouton (si on a changé la valeur du champs, par exemple se sert de ça à l'intérieur de "Muetter")
    /// </summary>
    public void RefreshButton()
    {
        // Does nothing while no object exists yet.
        if (gameObjectAssociated != null)
        {
            ((CellCombobox)gameObjectAssociated).RefreshCombobox();
        }
    }
    #endregion

    #region New methodes

    /// <summary>
    /// Reads and writes the live controller, not this data, so it only works once the object
    /// exists.
    /// </summary>
    public int SelectedIndex
    {
        get
        {
            if (gameObjectAssociated != null)
            {
                return ((CellCombobox)gameObjectAssociated).comboBoxController.SelectedIndex;
            }
            else
            {
                // -1 means "no object yet", not a selection.
                return -1;
            }
        }

        set
        {
            // A value set before the object exists is dropped; it is not kept for later.
            if (gameObjectAssociated != null)
            {
                ((CellCombobox)gameObjectAssociated).comboBoxController.SelectedIndex = value;
            }

        }
    }
        #endregion

}
