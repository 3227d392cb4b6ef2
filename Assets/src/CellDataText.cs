using LibSVC;
using LibTRANSVERSE;
using UnityEngine;

/// <summary>
/// Représente une Cellule avec un texte
/// </summary>
public class CellDataText : CellData
{
    /// <summary>
    /// Valeur texte
    /// </summary>
    public string Value;
    /// <summary>
    /// valeur à utiliser pour le tri de l'affichage
    /// </summary>
    public object SortValue;
    /// <summary>
    /// Indication si le texte doit être affiché en gras ou non
    /// </summary>
    public bool IsBold;
    /// <summary>
    /// Indication si le texte doit utiliser les Rich Text Node ou non
    /// </summary>
    public bool UseExtendedText;
    /// <summary>
    /// Défini l'alignement du texte a gauche (première cellule de la colonne), centre (autres cellule) ou a droite (cellule du total)
    /// </summary>
    public TextAlignment textAlignment;
    /// <summary>
    /// Couleur du texte pour la cellule en cours
    /// </summary>
    public Color? colorText;

    /// <summary>
    /// Création d'une nouvelle cellule
    /// </summary>
    public CellDataText()
    {
    }

    /// <summary>
    /// Création d'une nouvelle cellule
    /// </summary>
    /// <param name="txt">Valeur texte de la cellule à afficher</param>
    /// <param name="isBold">Indication si le texte doit être mis en Bot ou non</param>
    /// <param name="sortedValue">Valeur pour le tri automatique ou null si pas de tri</param>
    /// <param name="useExtendedText">Indication si le texte doit aussi interpreter les Rich Text Node</param>
    /// <param name="margin">Margin de la cellule</param>
    /// <param name="textAlignment">Alignement du texte dans la cellule</param>
    /// <param name="colorText">Couleur du texte</param>
    public CellDataText(string txt, bool isBold = false, object sortedValue = null, bool useExtendedText = true, MarginTypes margin = MarginTypes.Default, TextAlignment textAlignment = TextAlignment.Left, Color? colorText = null)
    {
        Value = txt;
        IsBold = isBold;
        this.textAlignment = textAlignment;
        SortValue = sortedValue;
        UseExtendedText = useExtendedText;
        Margin = margin;
        this.colorText = colorText;
    }

    /// <summary>
    /// Comparaison des valeurs de la cellule avec une autre cellule
    /// </summary>
    /// <param name="obj">Cellule utilisée pour la comparaison</param>
    /// <returns>le résultat de la comparaison de leur valeur</returns>
    public override int CompareTo(object obj)
    {
        // The cast yields null when obj is not a CellDataText, so both branches below expect the
        // other cell to be of this type.
        CellDataText cellTexte = obj as CellDataText;

        // Sorting goes by SortValue only when this cell has one; otherwise it falls back to an
        // ordinal-culture string comparison of Value, which needs Value to be non-null.
        if (SortValue != null)
        {
            return CompareCells(SortValue, cellTexte.SortValue);
        }
        else //par défaut on prend la valeur
        {
            return Value.CompareTo(cellTexte.Value);
        }
    }

    /// <summary>
    /// Création du prefabs GameObject instancié pour cette cellule
    /// </summary>
    /// <param name="parentDatagrid">datagrid parent afin de l'associer à ce prefabs GameObject</param>
    public override void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        // Rich-text cells and plain cells use different prefabs and components; both branches must
        // keep the same setup order.
        if (UseExtendedText)
        {
            CellText newCell = Object.Instantiate(GameController.This.Prefabs.CellText).GetComponent<CellText>();
            newCell.associatedData = this;
            gameObjectAssociated = newCell;

            gameObjectAssociated.name = "CellText " + Value;
            gameObjectAssociated.parentDatagrid = parentDatagrid;
            // The child index is the current cell count of the row, so this must run before the
            // cell data is added to parentRow.Cells or the index would be off by one.
            gameObjectAssociated.FindCellParent(parentRow.Cells.Count);
            gameObjectAssociated.gameObject.SetActive(true);
            gameObjectAssociated.parentRow = parentRow;

            // If Start has not run yet, Start itself will apply the value; calling SetValue only
            // after Start avoids touching components that are not initialised.
            if (newCell.HasStartBeenCalled)
            {
                gameObjectAssociated.SetValue(this, parentRow);
            }
        }
        else
        {
            CellTextSimple newCell = Object.Instantiate(GameController.This.Prefabs.CellTextSimple).GetComponent<CellTextSimple>();
            newCell.associatedData = this;
            gameObjectAssociated = newCell;

            gameObjectAssociated.name = "CellTextSimple " + Value;
            gameObjectAssociated.parentDatagrid = parentDatagrid;
            gameObjectAssociated.FindCellParent(parentRow.Cells.Count);
            gameObjectAssociated.gameObject.SetActive(true);
            gameObjectAssociated.parentRow = parentRow;

            if (newCell.HasStartBeenCalled)
            {
                gameObjectAssociated.SetValue(this, parentRow);
            }
        }
    }

    /// <summary>
    /// Mise à jour des valeurs
    /// </summary>
    /// <param name="value">valeur à afficher</param>
    /// <param name="isBold">Indication si le texte est en gras ou non</param>
    /// <param name="sortValue">valeur à utiliser pour le tri ou null</param>
    /// <param name="colorText">Couleur du texte</param>
    /// <param name="refresh">Indication qu'il faut mettre à jour la cellule après application des nouvelles valeurs ou pas</param>
    public void SetValues(string value, bool isBold, object sortValue, Color? colorText, bool refresh = true)
    {
        Value = value;
        IsBold = isBold;
        SortValue = sortValue;
        this.colorText = colorText;

        // With refresh false, or before a GameObject exists, only the data changes; the display
        // catches up on the next SetValue.
        if (refresh && gameObjectAssociated != null)
        {
            gameObjectAssociated.SetValue(this, parentRow);
        }
    }
    /// <summary>
    /// Mise à jour des valeurs
    /// </summary>
    /// <param name="value">valeur à afficher</param>
    /// <param name="isBold">Indication si le texte est en gras ou non</param>
    /// <param name="sortValue">valeur à utiliser pour le tri ou null</param>
    /// <param name="refresh">Indication qu'il faut mettre à jour la cellule après application des nouvelles valeurs ou pas</param>
    public void SetValues(string value, bool isBold, object sortValue, bool refresh = true)
    {
        SetValues(value, isBold, sortValue, null, refresh);
    }

    public void RefreshStyleText()
    {
        // Only the two text components know how to restyle; any other associated cell type is left
        // unchanged.
        if (gameObjectAssociated != null && gameObjectAssociated is CellText)
        {
            ((CellText)gameObjectAssociated).RefreshStyleText();
        }
        else if (gameObjectAssociated != null && gameObjectAssociated is CellTextSimple)
        {
            ((CellTextSimple)gameObjectAssociated).RefreshStyleText();
        }
    }

    #region Overrides of CellData
    /// <summary>
    /// Recherche dans les valeurs de la cellule.
    /// Si un des éléments correspond cela retourne true
    /// </summary>
    /// <param name="text">Valeur à chercher</param>
    /// <returns>cela retourne true, si la valeur est trouvée parmis les valeurs de la cellule</returns>
    public override bool MatchingFilter(string text)
    {
        // The match ignores case and accents on both sides, so "Éric" matches "eric"; a null Value
        // never matches, and text must not be null.
        return Value != null && LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(Value.ToLowerInvariant()).Contains(LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(text.ToLowerInvariant()));
    }
    #endregion
}
