/*
 * Shows a picture in a datagrid cell, driven by a CellDataImage. The public SetValue stores the
 * row and data, then the private SetValue either hides the cell with all sizes zeroed, or copies
 * the size settings, runs a flag, competition or team setup by image type, and loads the texture
 * with its wanted size and colour. Start hooks the dimension callback when the grid's styles
 * exist. SetSize fits the image into the cell, and OnDimensionChanged calls OnSizeChanged when the
 * drawn image outgrows its wanted size, an auto column or an auto row.
 */
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibSVC;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UIElements;
using LibTRANSVERSE.Helper;

public class CellImage : Cell
{
    public ExtendedImageController imageController;
    public CellDataImage associatedData;

    void Awake()
    {

    }

    /// <summary>
    /// SetValue runs even when the callback is not hooked, so associatedData must already be
    /// assigned when Start runs.
    /// </summary>
    void Start()
    {
        if (parentDatagrid != null && parentDatagrid.gameController != null && parentDatagrid.gameController.StylesResources != null)
        {
            imageController.OnDimensionChanged = OnDimensionChanged;

            OnResolutionChanged(Screen.width, Screen.height);
        }
        SetValue();
    }

    void SetValue()
    {
        // A hidden image takes no room: sizes are zeroed before both objects are deactivated.
        if (associatedData.IsVisible == false)
        {
            CustomHeight = 0;
            CustomWidth = 0;
            imageController.WantedWidth = 0f;
            imageController.WantedHeight = 0f;
            ((imageController)).gameObject.SetActive(false);
            gameObject.SetActive(false);
            return;
        }
        else
        {
            // Links are reset on every visible rebinding, and the typed setups below pass addLinks
            // false, so this cell never adds links itself.
            imageController.ResetLinks();
            CustomHeight = associatedData.customHeight;
            CustomWidth = associatedData.customWidth;
            Height = associatedData.sizeTypeHeight;
            Width = associatedData.sizeTypeWidth;
            imageController.Tooltip = associatedData.Tooltip;

            // The typed setups cast bindedObject directly, so its type must match typeCellImage.
            switch (associatedData.typeCellImage)
            {
                // Default does no typed setup; the picture then comes only from Texture or Path
                // below.
                case CellDataImage.CellImageType.Default:
                    break;
                case CellDataImage.CellImageType.Flag:
                    if (associatedData.bindedObject != null)
                    {
                        imageController.SetupFlag((Pays)associatedData.bindedObject);
                    }
                    break;
                case CellDataImage.CellImageType.LogoCompetition:
                    if (associatedData.bindedObject != null)
                    {
                        imageController.SetupCompetition((Competition)associatedData.bindedObject, addLinks: false);
                    }
                    break;
                case CellDataImage.CellImageType.LogoTeam:
                    if (associatedData.bindedObject != null)
                    {
                        imageController.SetupTeam((Equipe)associatedData.bindedObject, addLinks: false);
                    }
                    break;
                default:
                    break;
            }


            // Both objects are switched back on because an earlier hidden state turned them off.
            gameObject.SetActive(true);
            ((imageController)).gameObject.SetActive(true);

            // An explicit texture wins over loading from Path; when neither yields an image, the
            // previous picture stays.
            Texture image = associatedData.Texture != null ? (Texture)associatedData.Texture : ImageExtensions.LoadImage(associatedData.Path);
            if (image != null)
            {
                // Only positive custom sizes override the image's own size.
                if (CustomWidth > 0)
                {
                    // Example: a CustomWidth of 40 sets WantedWidth to 40; a CustomWidth of 0
                    // leaves WantedWidth as it was before.
                    imageController.WantedWidth = CustomWidth;
                }
                if (CustomHeight > 0)
                {
                    imageController.WantedHeight = CustomHeight;
                }
                // The picture is cast to Texture2D, so an explicit Texture must be a Texture2D.
                imageController.SetPath((Texture2D)image);

                imageController.SetColor(associatedData.color);
            }
        }
    }

    /// <summary>
    /// Reruns the whole binding, including visibility and typed setup, not just the path load.
    /// </summary>
    public void RefreshPathImage()
    {
        SetValue();
    }

    /// <summary>
    /// Met à jour la taille de l'icône association (si jamais il n'y avait pas tous les élements pour 
    /// afficher l'icône lors de l'appel OnResolutionChanged)
    /// </summary>
    public override void OnResolutionChanged(double newWidth, double newHeight)
    {
    }

    /// <summary>
    /// Example: margins of 4 and 4 with CustomWidth 32 give 40; with CustomWidth 0 the image's
    /// current rect width is used instead.
    /// </summary>
    public override float CalculateWidth()
    {
        Thickness margins = Thickness.GetThicknessFromMargin(associatedData.Margin);
        return margins.Left + margins.Right + (CustomWidth > 0 ? CustomWidth : imageController.imageComponent.rectTransform.rect.width);
    }

    public override float CalculateHeight()
    {
        Thickness margins = Thickness.GetThicknessFromMargin(associatedData.Margin);
        return margins.Top + margins.Bottom + (CustomHeight > 0 ? CustomHeight : imageController.imageComponent.rectTransform.rect.height);
    }
    public override void SetValue(CellData cellData, RowData parentRow)
    {
        this.parentRow = parentRow;
        associatedData = (CellDataImage)cellData;

        SetValue();
    }
    /// <summary>
    /// Reports Path even when an explicit Texture supplied the picture.
    /// </summary>
    public override string ToString()
    {
        return associatedData.Path;
    }


    /// <summary>
    /// The cell's Height and Width size types, copied from the data in SetValue, choose between
    /// Auto and Custom here.
    /// </summary>
    public override void SetSize(float cellWidth, float cellHeight)
    {
        Thickness margins = Thickness.GetThicknessFromMargin(associatedData.Margin);
        float giventWidth = cellWidth;
        float giventHeight = cellHeight;

        ContentSizeFitter fitter = imageController.GetComponent<ContentSizeFitter>();
        RectTransform rectOfImageComponent = imageController.imageComponent.rectTransform;
        switch (Height)
        {
            case SizeTypes.Auto:
            default:
                break;
            // Example: CustomHeight 50 in a 30-high cell is capped to 30.
            case SizeTypes.Custom:
                // A custom size is capped at the cell size, and the fitter stops resizing that
                // axis.
                giventHeight = CustomHeight;
                if (giventHeight > cellHeight)
                {
                    giventHeight = cellHeight;
                }
                fitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
                break;
        }
        switch (Width)
        {
            case SizeTypes.Auto:
            default:
                break;
            case SizeTypes.Custom:
                giventWidth = CustomWidth;
                if (giventWidth > cellWidth)
                {
                    giventWidth = cellWidth;
                }
                fitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                break;
        }

        // The margins are applied against the full cell size.
        Thickness.ApplyMarginToRectTransform(imageController.imageComponent.rectTransform, margins, 0, cellWidth, 0, cellHeight, cellWidth, cellHeight, null, null);

        // An auto column narrower than the image, by more than one unit, asks the whole grid to
        // relayout.
        if (parentDatagrid.Columns[ColumnIndex].Width == SizeTypes.Auto)
        {
            // Example: an auto column 40 wide holding an image 44 wide with no margins gives -4,
            // so the grid is marked dirty.
            if ((parentDatagrid.Columns[ColumnIndex].ActualWidth - imageController.imageComponent.rectTransform.rect.width - margins.Left - margins.Right) < -1)
            {
                parentDatagrid.SetDirty();
            }
        }
    }

    /// <summary>
    /// The first check runs on its own, and the column and row checks are exclusive, so one event
    /// can call OnSizeChanged twice. Example: WantedHeight 32 and a drawn height of 34 differ by 2,
    /// which exceeds the one-unit tolerance.
    /// </summary>
    private void OnDimensionChanged(ExtendedImageController image)
    {
        Thickness margins = Thickness.GetThicknessFromMargin(associatedData.Margin);
        // The image drew more than one unit larger than wanted, so the cell resizes.
        if (((imageController.imageComponent.rectTransform.rect.height - imageController.WantedHeight > 1f) || (imageController.imageComponent.rectTransform.rect.width - imageController.WantedWidth > 1f)))
        {
            OnSizeChanged();
        }
        // The row check is reached only when the column check does not fire, and applies only to
        // auto-height rows.
        if (parentDatagrid.Columns[ColumnIndex].Width == SizeTypes.Auto && (parentDatagrid.Columns[ColumnIndex].ActualWidth - imageController.WantedWidth - margins.Left - margins.Right) < -1)
        {
            OnSizeChanged();
        }
        else if (parentRow.Height == SizeTypes.Auto && (parentRow.ActualHeight - margins.Top - margins.Bottom - imageController.WantedHeight) < -1)
        {
            OnSizeChanged();
        }
    }

    /// <summary>
    /// Returns a fixed string for this cell type.
    /// </summary>
    public override string ClassName
    {
        get { return "CellImage"; }
    }
}
