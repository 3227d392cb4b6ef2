using Assets.Scripts.UIElements;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using UnityEngine;

/// <summary>
/// Affichage de l'état d'un joueur dans une cellule
/// </summary>
public class CellDataState : CellData
{
    #region Attributs
    #region Spécifiques
    /// <summary>
    /// Only one of player and playerGame is set; each constructor and SetValue clear the other.
    /// </summary>
    public LibMETIER.Joueurs.Joueur player;
    public LibMETIER.Matchs.Joue.JoueurMatchJoue playerGame;
    public float CustomWidth;
    public float CustomHeight;
    #endregion
    #region Communs
    public object SortValue = string.Empty;
    #endregion
    #endregion 

    #region Constructeurs

    /// <summary>
    /// Constructeur par défaut
    /// </summary>
    public CellDataState()
    {
    }


    /// <summary>
    /// Constructeur à partir d'un joueur
    /// </summary>
    /// <param name="player">Joueur dont l'état est affiché</param>
    /// <param name="sortValue">Valeur de tri</param>
    /// <param name="customHeight">Custom height</param>
    /// <param name="customWidth">Custom width</param>
    /// <param name="margin">Marge pour l'affichage de l'état</param>
    public CellDataState(LibMETIER.Joueurs.Joueur player, object sortValue = null, float customHeight = 0, float customWidth = 0, MarginTypes margin = MarginTypes.MarginEcartControlsSmall)
    {
        // Plain player: the match-player field is cleared.
        this.player = player;
        this.playerGame = null;
        this.SortValue = sortValue;
        this.CustomHeight = customHeight;
        this.CustomWidth = customWidth;
        this.Margin = margin;
    }

    /// <summary>
    /// Constructeur à partir d'un joueur ayant joué un match
    /// </summary>
    /// <param name="player">Joueur du match dont l'état est affiché</param>
    /// <param name="sortValue">Valeur de tri</param>
    /// <param name="customHeight">Custom height</param>
    /// <param name="customWidth">Custom width</param>
    /// <param name="margin">Marge pour l'affichage de l'état</param>
    public CellDataState(JoueurMatchJoue player, object sortValue = null, float customHeight = 0, float customWidth = 0, MarginTypes margin = MarginTypes.MarginEcartControlsSmall)
    {
        // Player from a played match: the plain player field is cleared.
        this.playerGame = player;
        this.player = null;
        this.SortValue = sortValue;
        this.CustomHeight = customHeight;
        this.CustomWidth = customWidth;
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
        // Throws if the other cell is not a state cell.
        CellDataState other = obj as CellDataState;

        return CompareCells(this.SortValue, other.SortValue);
    }

    /// <summary>
    /// Permet de créer l'objet associé au contenu de cellule de tableau (à faire avant tout affichage d'une ligne de tableau)
    /// </summary>
    public override void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        //En fonction de si on utilise les pools ou pas
        CellState cellObj = (parentRow.parentDatagrid.UsePoolingForRows) ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellStatePlayer).GetComponent<CellState>() : GameObject.Instantiate(GameController.This.Prefabs.CellStatePlayer).GetComponent<CellState>();
        cellObj.associatedData = this;
        gameObjectAssociated = cellObj;

        // The name includes the player id only for a plain player; a match player gives an empty
        // label.
        gameObjectAssociated.name = "CellStatePlayer " + ((player != null) ? player.EtatCivil.IdJoueur.ToString() : string.Empty);

        gameObjectAssociated.parentDatagrid = parentDatagrid;
        // Index from the current count of row cells; call before adding this cell to the row.
        gameObjectAssociated.FindCellParent(parentRow.Cells.Count);
        gameObjectAssociated.gameObject.SetActive(true);
        gameObjectAssociated.parentRow = parentRow;
        gameObjectAssociated.SetValue(this, parentRow);
    }

    /// <summary>
    /// Permet de rafraîchir l'état des bonhommes
    /// </summary>
    /// <param name="newPlayer">nouveau joueur</param>
    public void SetValue(JoueurMatchJoue newPlayer, bool refresh = true)
    {
        // Switches the cell to a match player and clears the plain player.
        this.playerGame = newPlayer;
        this.player = null;

         if (refresh)
        {
            this.RefreshState();
        }
    }

    /// <summary>
    /// Permet de rafraîchir l'affichage de l'état
    /// </summary>
    public void RefreshState()
    {
        // Does nothing until the object exists.
        if (gameObjectAssociated != null)
        {
            ((CellState)gameObjectAssociated).RefreshState();
        }
    }

    #endregion
}
