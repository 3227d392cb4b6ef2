using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// DataBinding permettant d'afficher un slider
/// </summary>
public class CellDataSlider : CellData
{
    #region Attributs
    #region Spécifiques

    /// <summary>
    /// Valeur actuelle du slider
    /// </summary>
    public float value;

    /// <summary>
    /// Valeur minimale du slider
    /// </summary>
    public float minValue;

    /// <summary>
    /// Valeur maximale du slider
    /// </summary>
    public float maxValue;

    /// <summary>
    /// Callback appelée lorsque le relachement 
    /// </summary>
    public UnityAction<SliderController> OnReleased;

    /// <summary>
    /// Callback appelée lorsque la valeur change
    /// </summary>
    public UnityAction<SliderController, float> OnValueChanged;

    /// <summary>
    /// Tag permettant de récupérer dans CellText, l'objet qui est sur cette cellule (généralement on bind aussi la ligne, donc on a la ligne)
    /// </summary>
    public object Tag;
    #endregion
    #region Communs
    /// <summary>
    /// Empty string default; the full constructor sets it to null when no key is given.
    /// </summary>
    public object SortValue = string.Empty;
    #endregion
    #endregion

    #region Constructeurs

    /// <summary>
    /// Constructeur par défaut
    /// </summary>
    public CellDataSlider()
    {
    }

    /// <summary>
    /// Constructeur par défaut
    /// </summary>
    /// <param name="value">Valeur actuelle du slider</param>
    /// <param name="minValue">Valeur minimale du slider</param>
    /// <param name="maxValue">Valeur maximale du slider</param>
    /// <param name="onReleased">Callback lorsque le relachement</param>
    /// <param name="onValueChanged">Callback lorsque la valeur change</param>
    /// <param name="tag">Tag mit sur la cellule</param>
    /// <param name="sortValue">Valeur de tri</param>
    /// <param name="margin">Marge</param>
    public CellDataSlider(float value, float minValue, float maxValue, UnityAction<SliderController> onReleased, UnityAction<SliderController, float> onValueChanged, object tag, object sortValue = null, MarginTypes margin = MarginTypes.Default)
    {
        // The bounds are stored as given; nothing checks that minValue <= value <= maxValue.
        this.value = value;
        this.minValue = minValue;
        this.maxValue = maxValue;
        OnReleased = onReleased;
        this.Tag = tag;
        OnValueChanged = onValueChanged;
        SortValue = sortValue;
        this.Margin = margin;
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
        // Both cells must be sliders, otherwise a null reference is thrown.
        CellDataSlider other = obj as CellDataSlider;

        return CompareCells(this.SortValue, other.SortValue);
    }



    /// <summary>
    /// Permet de créer l'objet associé au contenu de cellule de tableau (à faire avant tout affichage d'une ligne de tableau)
    /// </summary>
    public override void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        // En fonction de si on utilise les pools ou pas
        CellSlider cellObj = (parentRow.parentDatagrid.UsePoolingForRows) ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellSlider).GetComponent<CellSlider>() : GameObject.Instantiate(GameController.This.Prefabs.CellSlider).GetComponent<CellSlider>();
        cellObj.associatedData = this;
        gameObjectAssociated = cellObj;

        gameObjectAssociated.name = "CellSlider";

        gameObjectAssociated.parentDatagrid = parentDatagrid;
        // Index from the current count of row cells, so the cell is not in the row yet.
        gameObjectAssociated.FindCellParent(parentRow.Cells.Count);
        gameObjectAssociated.gameObject.SetActive(true);
        gameObjectAssociated.parentRow = parentRow;

        gameObjectAssociated.SetValue(this, parentRow);
    }

    /// <summary>
    /// Permet de rafraîchir les valeurs du slider (pour éviter de recréer le gameobject)
    /// </summary>
    /// <param name="value">Valeur actuelle du slider</param>
    /// <param name="minValue">Valeur minimale du slider</param>
    /// <param name="maxValue">Valeur maximale du slider</param>
    /// <param name="SortValue">Valeur de tri</param>
    public void SetValue(float value, float minValue, float maxValue, object SortValue, bool refresh = true)
    {
        // Value, bounds and sort key are replaced together; a sort after this uses the new key.
        this.value = value;
        this.minValue = minValue;
        this.maxValue = maxValue;
        this.SortValue = SortValue;
        if (refresh)
        {
            this.RefreshState();
        }
    }

    /// <summary>
    /// Permet de rafreichir le gameobject de la cellule (appeller souvent par le datagrid)
    /// </summary>
    public void RefreshState()
    {
        // Does nothing until the object exists.
        if (gameObjectAssociated != null)
        {
            ((CellSlider)gameObjectAssociated).RefreshState();
        }
    }
    #endregion
}
