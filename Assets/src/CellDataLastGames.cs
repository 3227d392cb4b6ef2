using UnityEngine;

/// <summary>
/// Permet d'afficher les derniers matchs
/// </summary>
public class CellDataLastGames : CellData
{ 
    #region Arguments
    /// <summary>
    /// One entry per recent match, each with its own visibility, id and colour.
    /// </summary>
    public LastGameTable[] Games;
    /// <summary>
    /// No constructor sets it, so it stays null unless assigned directly.
    /// </summary>
    public object SortValue; 
    #endregion

    #region Constructeurs

    /// <summary>
    /// Constructeur par défaut
    /// </summary>
    public CellDataLastGames()
    {
    }

    /// <summary>
    /// Constructeur par défaut
    /// </summary>
    /// <param name="games">Tableau des derniers matchs à afficher</param>
    /// <param name="margin">Marge pour l'affichage des jeux</param>
    public CellDataLastGames(LastGameTable[] games, MarginTypes margin = MarginTypes.Default)
    {
        this.Games = games;
        Margin = margin;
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
        CellDataLastGames other = obj as CellDataLastGames;
        // Only this cell's key is checked: a null key makes it equal to all, while a non-null key
        // against a null other cell throws.
        if (SortValue != null)
        {
            return CompareCells(this.SortValue, other.SortValue);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Permet de créer l'objet associé au contenu de cellule de tableau (à faire avant tout affichage d'une ligne de tableau)
    /// </summary>
    public override void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        // En fonction de si on utilise les pools ou pas
        CellLastGames cellObj = (parentRow.parentDatagrid.UsePoolingForRows) ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellLastGames).GetComponent<CellLastGames>() : GameObject.Instantiate(GameController.This.Prefabs.CellLastGames).GetComponent<CellLastGames>();
        cellObj.associatedData = this;
        gameObjectAssociated = cellObj;

        gameObjectAssociated.name = "CellLastGames";

        gameObjectAssociated.parentDatagrid = parentDatagrid;
        // Index from the current count of row cells; create before adding this cell to the row.
        gameObjectAssociated.FindCellParent(parentRow.Cells.Count);
        gameObjectAssociated.gameObject.SetActive(true);
        gameObjectAssociated.parentRow = parentRow;
        cellObj.SetValue(this, parentRow);
    }


    /// <summary>
    /// Permet de rafraîchir le contenu d'une cellule (pour éviter de recréer le gameobject)
    /// </summary>
    /// <param name="games">Nouvelles valeurs des jeux</param>
    /// <param name="isBold">Est ce que le texte doit être en gras</param>
    /// <param name="sortValue">ValeurDeTri</param>
    public void SetValues(LastGameTable[] games, bool isBold, object sortValue, bool refresh = true)
    {
        // Le contenu a changé, on met à jour la cellule (si le gameObject associé existe)
        Games = games;
        SortValue = sortValue;
        // With no object yet, the new games are stored and shown when the object is built.
        if (refresh && gameObjectAssociated != null)
        {
            gameObjectAssociated.SetValue(this, this.parentRow);
        }
    }
    #endregion
    #region Classes
}

/// <summary>
/// Data for one recent match: visibility, match id and display colour.
/// </summary>
public class LastGameTable
{
    public LastGameTable(bool isVisible, int idMatch, Color color)
    {
        this.IsVisible = isVisible;
        this.IdMatch = idMatch;
        this.ColorGame = color;
    }

    public bool IsVisible { get; set; }
    public int IdMatch { get; set; }
    public Color ColorGame { get; set; }
}
#endregion
