using UnityEngine;
/// <summary>
/// CellData pour l'affichage d'un rond de pourcentage
/// </summary>
public class CellDataPercentageChart : CellData
{
    #region Attributs

    #region Spécifiques
    /// <summary>
    /// Value drawn by the ring; nothing here limits its range.
    /// </summary>
    public float percentage;
    public Color colorChart;
    public float customWidth;
    public float customHeight;
    #endregion
    #region Communs
    public object SortValue = string.Empty;

    #endregion
    #endregion 

    #region Constructeurs

    /// <summary>
    /// Constructeur par défaut
    /// </summary>
    public CellDataPercentageChart()
    {
    }

    /// <summary>
    /// Constructeur par défaut
    /// </summary>
    /// <param name="percentage">Pourcentage à afficher</param>
    /// <param name="color">Couleur du rond</param>
    /// <param name="sortValue">Valeur de tri</param>
    /// <param name="customHeight">Custom height</param>
    /// <param name="customWidth">Custom width</param>
    /// <param name="margin">Marge pour l'affichage du rond</param>
    public CellDataPercentageChart(float percentage, Color color, object sortValue = null, float customHeight = 0, float customWidth= 0, MarginTypes margin = MarginTypes.MarginEcartControlsSmall)
    {
        // Default margin here is MarginEcartControlsSmall, not Default as in most cells.
        this.percentage = percentage;
        this.colorChart = color;
        this.SortValue = sortValue;
        this.Margin = margin;
        this.customHeight = customHeight;
        this.customWidth = customWidth;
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
        // Throws if the other cell is not a percentage chart.
        CellDataPercentageChart other = obj as CellDataPercentageChart;

        return CompareCells(this.SortValue, other.SortValue);
    }

    /// <summary>
    /// Permet de créer l'objet associé au contenu de cellule de tableau (à faire avant tout affichage d'une ligne de tableau)
    /// </summary>
    public override void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        // En fonction de si on utilise les pools ou pas
        CellPercentageChart cellObj = (parentRow.parentDatagrid.UsePoolingForRows) ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellPercentageChart).GetComponent<CellPercentageChart>() : GameObject.Instantiate(GameController.This.Prefabs.CellPercentageChart).GetComponent<CellPercentageChart>();
        cellObj.associatedData = this;
        gameObjectAssociated = cellObj;
        gameObjectAssociated.name = "CellPercentageChart ";
        gameObjectAssociated.parentDatagrid = parentDatagrid;
        gameObjectAssociated.FindCellParent(parentRow.Cells.Count);
        gameObjectAssociated.gameObject.SetActive(true);
        // SetValue is not called here, so the ring is not filled from this data at this point.
        gameObjectAssociated.parentRow = parentRow;
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="percentage">Percentage.</param>
    /// <param name="color">Color.</param>
    /// <param name="SortValue">Sort value.</param>
    /// <param name="refresh">If set to <c>true</c> refresh.</param>
    public void SetValue(float percentage, Color color, object sortValue, bool refresh = true)
    {
        // The sort key is replaced along with the value, so a new sort uses the new key.
        this.percentage = percentage;
        this.colorChart = color;
        this.SortValue = sortValue;
        // With refresh false, or no object yet, only the data changes.
        if (refresh)
        {
            this.RefreshState();
        }
    }

    /// <summary>
    /// Permet de rafraîchir l'affichage du rond de pourcentage
    /// </summary>
    public void RefreshState()
    {
        // Does nothing until the object exists.
        if (gameObjectAssociated != null)
        {
            ((CellPercentageChart)gameObjectAssociated).RefreshState();
        }
    }

    #endregion
}
