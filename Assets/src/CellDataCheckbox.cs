using Assets.Scripts.UIElements;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Affiche une case a cocher
/// </summary>
public class CellDataCheckbox : CellData
{
    #region Attributs

    #region Spécifiques
    /// <summary>
    /// Contenu de la cellule de tableau
    /// </summary>
    public string content;

    /// <summary>
    /// Size overrides for the checkbox; only the second constructor sets them, the first leaves
    /// both at 0.
    /// </summary>
    public float customWidth;
    public float customHeight;

    /// <summary>
    /// Tooltip of the cell
    /// </summary>
    public object tooltip;

    /// <summary>
    /// Callback quand la case à cocher est coché ou décoché
    /// </summary>
    public UnityAction<ExtendedCheckbox, bool> checkedChanged;

    /// <summary>
    /// Est-ce que la case est cochée ?
    /// </summary>
    public bool IsChecked;

    /// <summary>
    /// Est-ce que la case est cliquable
    /// </summary>
    public bool IsEnabled;

    /// <summary>
    /// Tag de la cellule en question, à utiliser seulement pour remonter une information sur la cellule
    /// </summary>
    public object Tag;
    #endregion

    #region Communs
    /// <summary>
    /// Default sort key is an empty string, so a cell built with the parameterless constructor
    /// still has a non-null value to compare.
    /// </summary>
    public object SortValue = string.Empty;
    public bool IsVisible = true;
    #endregion

    #endregion

    #region Constructeurs
    /// <summary>
    /// Constructeur par défaut
    /// </summary>
    public CellDataCheckbox()
    {
    }

    /// <summary>
    /// Constructeur d'une cellule de type case à cocher
    /// </summary>
    /// <param name="content">Contenu à afficher dans la cellule (optionnel)</param>
    /// <param name="isChecked">Est la checkbox cochée ?</param>
    /// <param name="sortValue">Valeur pour le tri</param>
    /// <param name="checkedChanged">La case à cocher est cochée ou non</param>
    /// <param name="margin">Marge</param>
    /// <param name="isEnabled">Est-ce que la case est cliquable</param>
    /// <param name="tooltip">Tootlip à mettre sur la cellule</param>
    public CellDataCheckbox(string content, bool isChecked, bool IsVisible, object SortValue, UnityAction<ExtendedCheckbox, bool> checkedChanged, object tooltip = null, object tag = null, bool isEnabled = true, MarginTypes margin = MarginTypes.Default)
    {
        // Same as the other constructor, minus the custom size; a call that passes only the shared
        // arguments can match both overloads, since the rest are optional.
        this.content = content;
        this.IsVisible = IsVisible;
        this.SortValue = SortValue;
        this.Margin = margin;
        this.checkedChanged = checkedChanged;
        this.tooltip = tooltip;

        this.IsChecked = isChecked;
        this.IsEnabled = isEnabled;

        this.Tag = tag;
    }

    /// <summary>
    /// Constructeur d'une cellule de type case à cocher
    /// </summary>
    /// <param name="content">Contenu à afficher dans la cellule (optionnel)</param>
    /// <param name="isChecked">Est la checkbox cochée ?</param>
    /// <param name="sortValue">Valeur pour le tri</param>
    /// <param name="checkedChanged">La case à cocher est cochée ou non</param>
    /// <param name="margin">Marge</param>
    /// <param name="isEnabled">Est-ce que la case est cliquable</param>
    /// <param name="tooltip">Tootlip à mettre sur la cellule</param>
    public CellDataCheckbox(string content, bool isChecked, bool IsVisible, object SortValue, UnityAction<ExtendedCheckbox, bool> checkedChanged, object tooltip = null, object tag = null, float customWidth = 0, float customHeight = 0, bool isEnabled = true, MarginTypes margin = MarginTypes.Default)
    {
        // The overload with customWidth and customHeight; both default to 0 when omitted.
        this.content = content;
        this.IsVisible = IsVisible;
        this.SortValue = SortValue;
        this.customWidth = customWidth;
        this.customHeight = customHeight;
        this.Margin = margin;
        this.checkedChanged = checkedChanged;
        this.tooltip = tooltip;

        IsChecked = isChecked;
        IsEnabled = isEnabled;

        this.Tag = tag;
    }
    #endregion

    #region Méthodes

    /// <summary>
    /// Fonction de comparaison à appeler pour savoir si cette cellule est plus petite/grande/égale à l'autre
    /// </summary>
    /// <param name="obj">Object avec laquelle il faut comparer l'instance courante</param>
    /// <returns></returns>
    public override int CompareTo(object obj)
    {
        // The cast gives null if obj is not a CellDataCheckbox, and reading other.SortValue then
        // throws, so a column must hold only checkbox cells.
        CellDataCheckbox other = obj as CellDataCheckbox;

        return CompareCells(this.SortValue, other.SortValue);
    }

    /// <summary>
    /// Permet de créer l'objet associé au contenu de cellule de tableau (à faire avant tout affichage d'une ligne de tableau)
    /// </summary>
    public override void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        // En fonction de si on utilise les pools ou pas
        CellCheckbox cellObj = (parentRow.parentDatagrid.UsePoolingForRows) ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellCheckbox).GetComponent<CellCheckbox>() : GameObject.Instantiate(GameController.This.Prefabs.CellCheckbox).GetComponent<CellCheckbox>();

        cellObj.associatedData = this;
        gameObjectAssociated = cellObj;

        // The content is in the object name only as a label in the hierarchy; a null content gives
        // "CellCheckbox ".
        gameObjectAssociated.name = "CellCheckbox " + ((content != null) ? content : string.Empty);

        gameObjectAssociated.parentDatagrid = parentDatagrid;
        // The cell's index is the current count of row cells, so this must run before this cell is
        // added to parentRow.Cells, and cells must be created in column order.
        gameObjectAssociated.FindCellParent(parentRow.Cells.Count);
        gameObjectAssociated.gameObject.SetActive(true);
        // parentRow is set after the object is active; SetValue below receives the row as an
        // argument too.
        gameObjectAssociated.parentRow = parentRow;

        // SetValue runs last, once name, parent grid, position and row are all set on the object.
        gameObjectAssociated.SetValue(this, parentRow);

    }

    /// <summary>
    /// Permet de rafraîchir (si on a changé la valeur du champs, par exemple se sert de ça à l'intérieur de "Muetter")
    /// </summary>
    public void RefreshCheckbox()
    {
        // Does nothing until CreateAssociatedGameObject has run, so changing fields earlier is
        // only shown when the object is built.
        if (gameObjectAssociated != null)
        {
            ((CellCheckbox)gameObjectAssociated).RefreshCheckbox();
        }
    }
    #endregion
}
