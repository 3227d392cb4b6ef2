/*
 * Shows one string in a TextMeshPro-based ExtendedTextController and shortens it with a trailing
 * "..." when it is wider than its column. Start hooks the controller's dimension callback to
 * OnSizeTextChanged, which compares the text's preferred width with the column's inner width: an
 * auto-width column is marked dirty for the grid, any other column gets the text cut to fit. The
 * shortened string is written back into the bound data, so it stays short on every later bind of
 * that data. A row of auto height whose text no longer fits is reported through OnSizeChanged.
 */
using Assets.Scripts.UIElements;
using LibTRANSVERSE.Helper;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CellText : Cell
{
    public ExtendedTextController textController;
    public CellDataText associatedData;
    public bool HasStartBeenCalled = false;
    public CellText() : base() { }

    void Awake()
    {
    }

    void Start()
    {
        if (parentDatagrid != null && parentDatagrid.gameController != null && parentDatagrid.gameController.StylesResources != null)
        {
            // The callback, colour and font size are set only when the grid and its style
            // resources exist; otherwise the callback is never hooked and the text is never
            // shortened.
            textController.OnDimensionChanged = OnSizeTextChanged;
            textController.m_TextMeshPro.color = parentDatagrid.gameController.StylesResources.ColorText;
            OnResolutionChanged(Screen.width, Screen.height);
        }
        SetValue();
        HasStartBeenCalled = true;
    }

    void SetValue()
    {
        if (associatedData.Value != null && associatedData.Value.Length > 0)
        {
            textController.gameObject.SetActive(true);
            textController.SetText(associatedData.Value, true);
            RefreshStyleText();
        }
        else
        {
            textController.SetText(string.Empty);
        }
    }

    public void RefreshStyleText()
    {
        if (associatedData.colorText != null)
        {
            // colorText is nullable; without a value the colour comes from GameController.This
            // rather than from the parent grid's controller.
            textController.TextColor = associatedData.colorText.Value;
        }
        else
        {
            textController.TextColor = GameController.This.StylesResources.ColorText;
        }
    }

    public override void OnResolutionChanged(double newWidth, double newHeight)
    {
        // Precondition: parentDatagrid, its gameController and StylesResources must be set; Start
        // only calls this after checking them.
        textController.m_TextMeshPro.fontSize = parentDatagrid.gameController.StylesResources.FontSizeNormal;
    }

    public override float CalculateWidth()
    {
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);
        return thicknessChar.Left + thicknessChar.Right + textController.m_TextMeshPro.rectTransform.rect.width;
    }

    public override float CalculateHeight()
    {
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);
        return thicknessChar.Top + thicknessChar.Bottom + textController.m_TextMeshPro.rectTransform.rect.height;
    }

    public override string ToString()
    {
        return this.associatedData.Value;
    }

    public override void SetSize(float cellWidth, float cellHeight)
    {
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);
        Thickness.ApplyMarginToRectTransform(textController.m_TextMeshPro.rectTransform, thicknessChar, 0, cellWidth, 0, cellHeight, cellWidth, cellHeight, null, null);
    }

    public override void SetValue(CellData cellData, RowData parentRow)
    {
        try
        {
            this.parentRow = parentRow;
            this.associatedData = (CellDataText)cellData;
            this.SetValue();
        }
        catch(Exception e)
        {
            // Any failure, including a CellData of the wrong type, is logged with the type, method
            // and data type and not rethrown.
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod() + ">" + cellData.GetType());
        }
    }

    private void OnSizeTextChanged(ExtendedTextController text)
    {
        if(this.associatedData.Value == null || this.associatedData.Value.Length == 0)
        {
            return;
        }
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);
        // Overflow means the preferred width exceeds the column's width minus the margins by more
        // than one unit.
        if ((textController.m_TextMeshPro.preferredWidth - parentDatagrid.Columns[ColumnIndex].ActualWidth + thicknessChar.Left + thicknessChar.Right) > 1)
        {
            if (parentDatagrid.Columns[ColumnIndex].Width == SizeTypes.Auto)
            {
                parentDatagrid.SetColumnsDirty();
                return;
            }
            // Example: preferred width 120, column width 100 and margins 5 and 5 give diffNeeded
            // 30; 24 characters average 5 each, so 6 must go and 2 more make room for the dots,
            // keeping the first 16 characters plus "...". If the count plus 2 is not below the
            // length, the text is emptied instead.
            float diffNeeded = (textController.m_TextMeshPro.preferredWidth - (parentDatagrid.Columns[ColumnIndex].ActualWidth - thicknessChar.Left - thicknessChar.Right));
            float averageSizeChar = textController.Text.Length > 0 ? Math.Abs(textController.m_TextMeshPro.preferredWidth / textController.Text.Length) : 1;
            int numberOfCharsToAdd = Convert.ToInt32(Math.Ceiling(diffNeeded / averageSizeChar));
            if (numberOfCharsToAdd + 2 < textController.Text.Length)
            {
                string newText = textController.Text.Length > textController.Text.Length - numberOfCharsToAdd - 2 ? textController.Text.Substring(0, textController.Text.Length - numberOfCharsToAdd - 2) + "..." : "..";
                associatedData.Value = newText;
            }
            else
            {
                associatedData.Value = string.Empty;
            }
            // Rebinding shows the shortened value and reapplies its colour.
            SetValue();
        }
        // A size change is reported only for an auto-height row whose inner height is more than
        // one unit below the text's preferred height, and only when text is present.
        if(parentRow.Height == SizeTypes.Auto && parentRow.ActualHeight - thicknessChar.Top - thicknessChar.Bottom - textController.m_TextMeshPro.preferredHeight < -1 && textController.Text != null && textController.Text.Length > 0 && textController.TextMeshPro.text.Length > 0)
        {
            OnSizeChanged();
        }
    }
    public override string ClassName
    {
        get
        {
            return "CellText";
        }
    }
}
