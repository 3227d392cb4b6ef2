using Assets.Scripts.UIElements;
using UnityEngine;

/// <summary>
/// Affiche une image (le sprite peut faire le rendu rond par exemple)
/// </summary>
public class CellDataImage : CellData
{
    #region Enumerations
    /// <summary>
    /// Kind of image, so that logos and flags can be drawn differently.
    /// </summary>
    public enum CellImageType
    {
        Default,
        LogoTeam,
        LogoCompetition,
        Flag,
        TeamWithLink,
        FlagWithLink,
        CompetitionWithLink
    }
    #endregion

    #region Attributs

    #region Spécifiques
    /// <summary>
    /// Path inside Resources; the texture constructors set it to null when a texture is given and
    /// to an empty string when it is not.
    /// </summary>
    public string Path;
    public Texture Texture;
    public float customWidth;
    public float customHeight;
    public SizeTypes sizeTypeWidth;
    public SizeTypes sizeTypeHeight;
    public CellImageType typeCellImage;
    public object bindedObject;
    public object Tooltip;
    public Color color = Color.white;
    #endregion

    #region Communs
    /// <summary>
    /// Empty string default, so the parameterless constructor still gives a sort key.
    /// </summary>
    public object SortValue = string.Empty;
    public bool IsVisible = true;
    #endregion
    #endregion


    #region Constructeurs

    /// <summary>
    /// Constructeur par défaut : toujours visible mais sans texte (= case vide)
    /// </summary>
    public CellDataImage()
    {
        Tooltip = null;
    }

    /// <summary>
    /// Constructeur d'une cellule de type case image 
    /// </summary>
    /// <param name="path">Chemin vers le fichier (dans Resources)</param>
    /// <param name="sortValue">Valeur a utilisé pour le tri</param>
    /// <param name="type">Type de l'image (Logo équipe, logo de compétition, logo de pays, ...)</param>
    /// <param name="IsVisible">Visibilité de l'image</param>
    /// <param name="margin">Margin du texte dans la cellule</param>
    public CellDataImage(string path, bool IsVisible, object SortValue, CellImageType type = CellImageType.Default, MarginTypes margin = MarginTypes.Default)
    {
        this.Path = path;
        this.IsVisible = IsVisible;
        this.SortValue = SortValue;
        this.typeCellImage = type;
        this.Margin = margin;
        this.Tooltip = null;
    }

    /// <summary>
    /// Constructeur d'une cellule de type case image 
    /// </summary>
    /// <param name="path">Chemin vers le fichier (dans Resources)</param>
    /// <param name="sortValue">Valeur a utilisé pour le tri</param>
    /// <param name="IsVisible">Visibilité de l'image</param>
    /// <param name="margin">Margin du texte dans la cellule</param>
    /// <param name="type">Type de l'image (Logo équipe, logo de compétition, logo de pays, ...)</param>
    /// <param name="customWidth">Custom width</param>
    /// <param name="customHeight">Custom height</param>
    /// <param name="sizeTypeWidth">Note : si customWidth = 0 utiliser le sizeTypeWidth (fixed ou auto)</param>
    /// <param name="sizeTypeHeight">Note : si customHeight = 0 utiliser le sizeTypeHeight (fixed ou auto)</param>
    public CellDataImage(string path, bool IsVisible, object SortValue, float customWidth, float customHeight, SizeTypes sizeTypeWidth, SizeTypes sizeTypeHeight, CellImageType type = CellImageType.Default, MarginTypes margin = MarginTypes.Default)
    {
        this.Path = path;
        this.Texture = null;
        this.IsVisible = IsVisible;
        this.SortValue = SortValue;
        this.customWidth = customWidth;
        this.customHeight = customHeight;
        this.sizeTypeWidth = sizeTypeWidth;
        this.sizeTypeHeight = sizeTypeHeight;
        this.typeCellImage = type;
        this.Margin = margin;
        this.Tooltip = null;
    }

    public CellDataImage(Texture texture, bool IsVisible, object SortValue, Color color, float customWidth, float customHeight, SizeTypes sizeTypeWidth, SizeTypes sizeTypeHeight, CellImageType type = CellImageType.Default, MarginTypes margin = MarginTypes.Default)
    {
        // With a texture the path is null, so the texture is used; without one it is an empty
        // string.
        this.Path = (texture != null) ? null : string.Empty;
        this.Texture = texture;
        // Only this overload hides the cell when the texture is null; the overload without a size
        // keeps IsVisible as passed.
        this.IsVisible = IsVisible && texture != null;
        this.SortValue = SortValue;
        this.customWidth = customWidth;
        this.customHeight = customHeight;
        this.sizeTypeWidth = sizeTypeWidth;
        this.sizeTypeHeight = sizeTypeHeight;
        this.typeCellImage = type;
        this.Margin = margin;
        this.color = color;
        this.Tooltip = null;
    }

    public CellDataImage(Texture texture, bool IsVisible, object SortValue, Color color, CellImageType type = CellImageType.Default, MarginTypes margin = MarginTypes.Default)
    {
        this.Path = (texture != null) ? null : string.Empty;
        this.Texture = texture;
        // Unlike the sized overload, a null texture does not hide the cell here.
        this.IsVisible = IsVisible;
        this.SortValue = SortValue;
        this.typeCellImage = type;
        this.Margin = margin;
        this.color = color;
        this.Tooltip = null;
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
        // Throws if the other cell is not a CellDataImage.
        CellDataImage other = obj as CellDataImage;

        return CompareCells(this.SortValue, other.SortValue);
    }

    /// <summary>
    /// Permet de créer l'objet associé au contenu de cellule de tableau (à faire avant tout affichage d'une ligne de tableau)
    /// </summary>
    public override void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        // En fonction de si on utilise les pools ou pas
        CellImage cellObj = (parentRow.parentDatagrid.UsePoolingForRows) ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellImage).GetComponent<CellImage>() : GameObject.Instantiate(GameController.This.Prefabs.CellImage).GetComponent<CellImage>();
        cellObj.associatedData = this;
        gameObjectAssociated = cellObj;

        // A null SortValue concatenates as empty, giving "CellImage ".
        gameObjectAssociated.name = "CellImage " + SortValue;

        gameObjectAssociated.parentDatagrid = parentDatagrid;
        // Index from the row's current cell count; call before this cell is added to the row.
        gameObjectAssociated.FindCellParent(parentRow.Cells.Count);
        gameObjectAssociated.gameObject.SetActive(true);
        // Unlike the other cells, SetValue is not called here, so the image is not filled from
        // this data at this point.
        gameObjectAssociated.parentRow = parentRow;
    }

    /// <summary>
    /// Permet de rafraîchir le path image (si on a changé son path)
    /// </summary>
    public void RefreshPathImage()
    {
        if (gameObjectAssociated != null)
        {
            ((CellImage)gameObjectAssociated).RefreshPathImage();
        }
    }

    /// <summary>
    /// Replaces the image with a texture and clears the path, so the texture is what is shown.
    /// </summary>
    public void SetValues(Texture texture, bool refresh = true)
    {
        var oldTexture = Texture;

        this.Texture = texture;
        this.Path = string.Empty;

        // Visibility follows the texture: null hides the cell, any texture shows it, whatever
        // IsVisible was before.
        if (texture == null)
        {
            this.IsVisible = false;
        }
        else
        {
            this.IsVisible = true;
        }

        // Refreshes only when the texture reference changes; setting the same texture again, or
        // refresh false, leaves the object as is.
        if (refresh && oldTexture != texture)
        {
            RefreshPathImage();
        }
    }
    #endregion

}
