/*
 * Shows a star rating image for a CellDataImageStars in a datagrid cell, or a fallback text when
 * the stars are turned off. Start applies the data and, when style resources exist, hooks
 * OnDimensionChanged to the image; SetValue(CellData, RowData) replaces the data and redraws. The
 * private SetValue switches between image and text and deactivates the whole cell GameObject when
 * neither has content. SetSize and OnDimensionChanged compare the content with the column and row
 * and trigger a relayout when it no longer fits.
 */
using Assets.Scripts.UIElements;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CellImageStars : Cell
{
    public ExtendedImageController imageController;
    public ExtendedTextController textController;
    public CellDataImageStars associatedData;
    void Awake()
    {

    }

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
        if (!associatedData.AreStarsVisible)
        {
            ((imageController)).gameObject.SetActive(false);
            // Fallback text is shown only when it is non-null and non-empty.
            if (associatedData.TextDisplayedIfStarsNotVisible != null && associatedData.TextDisplayedIfStarsNotVisible.Length > 0)
            {
                gameObject.SetActive(true);
                ((textController)).gameObject.SetActive(true);
                textController.SetText(associatedData.TextDisplayedIfStarsNotVisible);
            }
            else
            {
                // With neither stars nor text, the whole cell GameObject is deactivated, not only
                // its children.
                gameObject.SetActive(false);
                ((textController)).gameObject.SetActive(false);
            }
        }
        else
        {
            gameObject.SetActive(true);
            ((textController)).gameObject.SetActive(false);
            ((imageController)).gameObject.SetActive(true);
            imageController.Tooltip = associatedData.TooltipOnStars;
            // The sprite is chosen from ValueStars; when none is returned the image stays active
            // and its path is left as it was.
            Sprite newSprite = GameController.This.Sprites.GetStarSpriteFromPercentage(associatedData.ValueStars);
            if (newSprite != null)
            {
                // Custom sizes are applied only when positive; otherwise the image keeps its own
                // wanted size.
                if (CustomWidth > 0)
                {
                    imageController.WantedWidth = CustomWidth;
                }
                if (CustomHeight > 0)
                {
                    imageController.WantedHeight = CustomHeight;
                }
                imageController.SetPath(newSprite.texture);
            }
        }
    }


    /// <summary>
    /// Re-runs the display so changes made to the data after creation become visible.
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

    public override float CalculateWidth()
    {
        Thickness margins = Thickness.GetThicknessFromMargin(associatedData.Margin);
        // Measures whichever element is currently shown: the image rect when stars are visible,
        // otherwise the text's preferred width.
        var receivedWidth = (associatedData.AreStarsVisible ? imageController.imageComponent.rectTransform.rect.width : textController.m_TextMeshPro.preferredWidth);
		// CustomWidth acts as a minimum: with CustomWidth 40, an image 32 wide and margins 2+2,
		// the result is 44.
		return margins.Left + margins.Right + (CustomWidth > 0 ? Math.Max(CustomWidth, receivedWidth) : receivedWidth);
    }

    public override float CalculateHeight()
    {
        Thickness margins = Thickness.GetThicknessFromMargin(associatedData.Margin);
        // Unlike the width, a positive CustomHeight replaces the content height outright.
        return margins.Top + margins.Bottom + (CustomHeight > 0 ? CustomHeight : (associatedData.AreStarsVisible ? imageController.imageComponent.rectTransform.rect.height : textController.m_TextMeshPro.preferredHeight));
    }
    public override void SetValue(CellData cellData, RowData parentRow)
    {
        this.parentRow = parentRow;
        associatedData = (CellDataImageStars)cellData;

        SetValue();
    }
    public override string ToString()
    {
        return associatedData.ValueStars.ToString();
    }


    public override void SetSize(float cellWidth, float cellHeight)
    {
        Thickness margins = Thickness.GetThicknessFromMargin(associatedData.Margin);
        float giventWidth = cellWidth;
        float giventHeight = cellHeight;

        ContentSizeFitter fitter = imageController.GetComponent<ContentSizeFitter>();
        RectTransform rectOfImageComponent = imageController.imageComponent.rectTransform;
        // A Custom height stops the fitter from resizing the image vertically.
        switch (Height)
        {
            case SizeTypes.Auto:
            default:
                break;
            case SizeTypes.Custom:
                giventHeight = CustomHeight;
                if (giventHeight > cellHeight)
                {
                    giventHeight = cellHeight;
                }
                fitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
                break;
        }
        // A Custom width likewise stops horizontal fitting.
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

        // Image and text both get the margins over the full cell, since either one may be the
        // element on screen.
        Thickness.ApplyMarginToRectTransform(imageController.imageComponent.rectTransform, margins, 0, cellWidth, 0, cellHeight, cellWidth, cellHeight, null, null);
        Thickness.ApplyMarginToRectTransform(textController.m_TextMeshPro.rectTransform, margins, 0, cellWidth, 0, cellHeight, cellWidth, cellHeight, null, null);
        // An auto-width column narrower than the wider of image and text, beyond the 1-unit
        // tolerance, marks the datagrid for a relayout.
        if (parentDatagrid.Columns[ColumnIndex].Width == SizeTypes.Auto)
        {
			if ((parentDatagrid.Columns[ColumnIndex].ActualWidth - Math.Max(imageController.WantedWidth, textController.m_TextMeshPro.preferredWidth) - margins.Left - margins.Right) < -1)
            {
                parentDatagrid.SetDirty();
            }
        }
    }

    private void OnDimensionChanged(ExtendedImageController image)
    {
        // The wider of the image's wanted width and the text's preferred width is used for the
        // column check below.
        var maxWidth = Math.Max(imageController.WantedWidth, textController.m_TextMeshPro.preferredWidth);

        Thickness margins = Thickness.GetThicknessFromMargin(associatedData.Margin);
        if (associatedData.AreStarsVisible)
        {
            // With stars visible, an image rect more than 1 unit larger than the wanted height or
            // width counts as a size change.
            if (((image.WantedHeight > 0) && (imageController.imageComponent.rectTransform.rect.height - imageController.WantedHeight > 1f)) || ((image.WantedWidth > 0) && (imageController.imageComponent.rectTransform.rect.width - imageController.WantedWidth > 1f)))

            {
                OnSizeChanged();
            }
        }
        // ColumnIndex is bounds-checked before indexing; an overflowing auto-width column takes
        // priority over the row-height check.
        if ((parentDatagrid.Columns.Count > ColumnIndex) 
                        && parentDatagrid.Columns[ColumnIndex].Width == SizeTypes.Auto 
                        && (parentDatagrid.Columns[ColumnIndex].ActualWidth - maxWidth - margins.Left - margins.Right) < -1)
        {
            OnSizeChanged();
        }
        else if (parentRow.Height == SizeTypes.Auto && (parentRow.ActualHeight - margins.Top - margins.Bottom - imageController.WantedHeight) < -1)
        {
            OnSizeChanged();
        }
    }

    public override string ClassName
    {
        get
        {
            return "CellImageStars";
        }
    }
}
