using Assets.Scripts.UIElements;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;
using UnityEngine;

/// <summary>
/// Permet d'afficher les étoiles
/// </summary>
public class CellDataImageStars : CellData
{
    #region Attributs
    #region Spécifiques

    /// <summary>
    /// Value drawn as stars by the cell object.
    /// </summary>
    public double ValueStars;
    /// <summary>
    /// When false, TextDisplayedIfStarsNotVisible is used in place of the stars.
    /// </summary>
    public bool AreStarsVisible = true;
    public string TextDisplayedIfStarsNotVisible;
    public object TooltipOnStars;

    #endregion
    #region Communs
    /// <summary>
    /// Empty string default sort key; the full constructor replaces it, even with null.
    /// </summary>
    public object SortValue = string.Empty;

    #endregion
    #endregion 


    #region Constructeurs

    /// <summary>
    /// Constructeur par défaut
    /// </summary>
    public CellDataImageStars()
    {
    }

    /// <summary>
    /// Constructeur par défaut
    /// </summary>
    /// <param name="ValueStars">valeur des étoiles</param>
    /// <param name="AreStarsVisible">étoiles visibles ou non</param>
    /// <param name="SortValue">Valeur de tri</param>
    /// <param name="TextDisplayedIfStarsNotVisible">si étoiles non visibles texte à afficher</param>
    /// <param name="TooltipOnStars">Information sur la tolltip à afficher</param>
    /// <param name="margin">Marge pour l'affichage des étoiles</param>
    public CellDataImageStars(double ValueStars, bool AreStarsVisible, object SortValue, string TextDisplayedIfStarsNotVisible, object TooltipOnStars, MarginTypes margin = MarginTypes.Default)
    {
        this.ValueStars = ValueStars;
        this.AreStarsVisible = AreStarsVisible;
        this.SortValue = SortValue;
        this.TextDisplayedIfStarsNotVisible = TextDisplayedIfStarsNotVisible;
        this.TooltipOnStars = TooltipOnStars;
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
        // The other cell must also be stars, otherwise a null reference is thrown.
        CellDataImageStars other = obj as CellDataImageStars;

        return CompareCells(this.SortValue, other.SortValue);
    }

    /// <summary>
    /// Permet de créer l'objet associé au contenu de cellule de tableau (à faire avant tout affichage d'une ligne de tableau)
    /// </summary>
    public override void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        // En fonction de si on utilise les pools ou pas
        CellImageStars cellObj = (parentRow.parentDatagrid.UsePoolingForRows) ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellImageStars).GetComponent<CellImageStars>() : GameObject.Instantiate(GameController.This.Prefabs.CellImageStars).GetComponent<CellImageStars>();
        cellObj.associatedData = this;
        gameObjectAssociated = cellObj;

        //Réglage du prefab Étoiles (100 x 50 au maximum) en fonction de l'image
        Sprite currentImage = GameController.This.Sprites.Stars_0;
        // Scales the empty-stars sprite into a 100 x 50 box keeping its ratio; for example a 200 x
        // 50 sprite gives 100 x 25.
        Vector2 ratio = ImageExtensions.GetBestRatioForImage(currentImage.texture.width, currentImage.texture.height, 100, 50);

        gameObjectAssociated.CustomHeight = ratio.y;
        gameObjectAssociated.CustomWidth = ratio.x;
        // Size mode is set to Auto on both axes along with the computed size, overwriting whatever
        // the pooled object had.
        gameObjectAssociated.Height = SizeTypes.Auto;
        gameObjectAssociated.Width = SizeTypes.Auto;

        gameObjectAssociated.name = "CellImageStars " + SortValue;

        gameObjectAssociated.parentDatagrid = parentDatagrid;
        // Index from the current count of cells, before this cell is added.
        gameObjectAssociated.FindCellParent(parentRow.Cells.Count);
        gameObjectAssociated.gameObject.SetActive(true);
        gameObjectAssociated.parentRow = parentRow;

        gameObjectAssociated.SetValue(this, parentRow);
    }

    /// <summary>
    /// Permet de rafraîchir le path image (si on a changé son path)
    /// </summary>
    public void RefreshPathImage()
    {
        // Casts to CellImage although the object is built as CellImageStars; this only works if
        // CellImageStars is a CellImage.
        if (gameObjectAssociated != null)
        {
            ((CellImage)gameObjectAssociated).RefreshPathImage();
        }
    }
    #endregion
}
