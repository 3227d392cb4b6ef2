/*
 * Shows one string in a UnityEngine.UI.Text and trims it with "..." when it outgrows its column.
 * Unity calls OnRectTransformDimensionsChange when this cell's RectTransform changes size, and
 * that method either marks an auto-width column dirty or writes a shortened string back into the
 * bound data and rebinds. Colour and font size come from the grid's style resources when present,
 * and the data's own colour overrides the text colour.
 */
using Assets.Scripts.UIElements;
using LibTRANSVERSE.Helper;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CellTextSimple : Cell
{
    public Text textController;
    public CellDataText associatedData;
    public bool HasStartBeenCalled = false;
    public CellTextSimple() : base() { }

    void Awake()
    {
    }

    void Start()
    {
        if (parentDatagrid != null && parentDatagrid.gameController != null && parentDatagrid.gameController.StylesResources != null)
        {
            textController.color = parentDatagrid.gameController.StylesResources.ColorText;
            OnResolutionChanged(Screen.width, Screen.height);
        }
        SetValue();
        HasStartBeenCalled = true;
    }

    void SetValue()
    {
        // An empty value clears the text without hiding it; a non-empty value reactivates the text
        // object and reapplies the colour.
        if (associatedData.Value == null || associatedData.Value.Length == 0)
        {
            textController.text = string.Empty;
        }
        else
        {
            textController.gameObject.SetActive(true);
            textController.text = associatedData.Value;
            RefreshStyleText();
        }
    }

    public void RefreshStyleText()
    {
        if (associatedData.colorText != null)
        {
            textController.color = associatedData.colorText.Value;
        }
        else
        {
            // Without a colour in the data, the fallback reads GameController.This rather than the
            // parent grid.
            textController.color = GameController.This.StylesResources.ColorText;
        }
    }

    public override void OnResolutionChanged(double newWidth, double newHeight)
    {
        // Needs parentDatagrid.gameController.StylesResources to be set; Start calls it only after
        // checking them.
        textController.fontSize = parentDatagrid.gameController.StylesResources.FontSizeNormal;
    }

    public override float CalculateWidth()
    {
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);
        return thicknessChar.Left + thicknessChar.Right + textController.rectTransform.rect.width;
    }

    public override float CalculateHeight()
    {
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);
        return thicknessChar.Top + thicknessChar.Bottom + textController.rectTransform.rect.height;
    }

    public override void SetValue(CellData cellData, RowData parentRow)
    {
        this.parentRow = parentRow;
        this.associatedData = (CellDataText)cellData;
        this.SetValue();
    }

    public override string ToString()
    {
        return this.associatedData.Value;
    }

    public override void SetSize(float cellWidth, float cellHeight)
    {
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);
        Thickness.ApplyMarginToRectTransform(textController.rectTransform, thicknessChar, 0, cellWidth, 0, cellHeight, cellWidth, cellHeight, null, null);
    }

    private void OnRectTransformDimensionsChange()
    {
        // Empty text is never shortened and never reports a row size change.
        if (associatedData.Value == null || associatedData.Value.Length == 0)
        {
            return;
        }
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);
        if ((textController.preferredWidth - parentDatagrid.Columns[ColumnIndex].ActualWidth + thicknessChar.Left + thicknessChar.Right) > 1)
        {
            if (parentDatagrid.Columns[ColumnIndex].Width == SizeTypes.Auto)
            {
                parentDatagrid.SetColumnsDirty();
                return;
            }
            // A zero preferred width skips shortening.
            if (textController.preferredWidth > 0)
            {
                float diffNeeded = (textController.preferredWidth - (parentDatagrid.Columns[ColumnIndex].ActualWidth - thicknessChar.Left - thicknessChar.Right));
                float averageSizeChar = textController.text.Length > 0 ? Math.Abs(textController.preferredWidth / textController.text.Length) : 1;
                int numberOfCharsToAdd = Convert.ToInt32(Math.Ceiling(diffNeeded / averageSizeChar));
                // Example: preferred width 200, column 150 and no margins leave 50 too wide; 40
                // characters average 5, so 10 go plus 2 for the dots, keeping 28 characters plus
                // "...". With preferred width 60, column 20 and 5 characters, the average is 12
                // and 4 must go, and since 4 + 2 is not below 5 the value is emptied.
                if (numberOfCharsToAdd > 0 && numberOfCharsToAdd + 2 < textController.text.Length)
                {
                    string newText = textController.text.Substring(0, textController.text.Length - numberOfCharsToAdd - 2) + "...";
                    associatedData.Value = newText;
                }
                else
                {
                    associatedData.Value = string.Empty;
                }
                SetValue();
            }


        }

        // A size change is reported only for auto-height rows whose inner height is more than one
        // unit below the text's preferred height.
        if (parentRow.Height == SizeTypes.Auto && parentRow.ActualHeight - thicknessChar.Top - thicknessChar.Bottom - textController.preferredHeight < -1)
        {
            OnSizeChanged();
        }
    }

    public override string ClassName
    {
        get
        {
            return "CellTextSimple";
        }
    }
}
