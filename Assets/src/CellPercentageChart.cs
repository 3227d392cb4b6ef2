/*
 * Shows one percentage value as a chart through a PercentageChartController, with a rounded
 * percent tooltip, and reports the chart's size plus margins to the grid. Binding through
 * SetValue(CellData, RowData), Start or RefreshState reruns the private SetValue, which also
 * copies the data's custom size onto the cell. SetSize then uses that custom size when set, or
 * fits the chart into the cell's inner area.
 */
using Assets.Scripts.UIElements;
using LibTRANSVERSE.Helper;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CellPercentageChart : Cell
{
    public PercentageChartController percentageChartController;
    public CellDataPercentageChart associatedData;

    public CellPercentageChart() : base() { }

    void Awake()
    {
    }

    void Start()
    {
        if (parentDatagrid != null && parentDatagrid.gameController != null && parentDatagrid.gameController.StylesResources != null)
        {
            OnResolutionChanged(Screen.width, Screen.height);
        }
        SetValue();
    }

    public void OnDestroy()
    {
    }

    void SetValue()
    {
        percentageChartController.SetPercentage(associatedData.percentage, associatedData.colorChart, false, false, false);
        // Math.Round with no rounding mode sends halves to the even number, so 42.6 gives "43%"
        // but 42.5 gives "42%".
        percentageChartController.Tooltip = Math.Round(associatedData.percentage, 0) + "%";
        CustomWidth = associatedData.customWidth;
        CustomHeight = associatedData.customHeight;

        // The chart is resized here only when both custom dimensions are positive; otherwise its
        // size waits for SetSize.
        if (CustomWidth > 0 && CustomHeight > 0)
        {
            percentageChartController.SetSize(CustomWidth, CustomHeight);
        }
    }

    public void RefreshState()
    {
        SetValue();
    }

    public override void OnResolutionChanged(double newWidth, double newHeight)
    {
    }

    public override float CalculateWidth()
    {
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);
        RectTransform rectC = percentageChartController.transform as RectTransform;
        return thicknessChar.Left + thicknessChar.Right + rectC.rect.width;
    }

    public override float CalculateHeight()
    {
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);
        RectTransform rectC = percentageChartController.transform as RectTransform;
        return thicknessChar.Top + thicknessChar.Bottom + rectC.rect.height;
    }

    public override void SetValue(CellData cellData, RowData parentRow)
    {
        this.parentRow = parentRow;
        this.associatedData = (CellDataPercentageChart)cellData;
        this.SetValue();
    }

    public override string ToString()
    {
        return this.GetType().ToString();
    }

    public override void SetSize(float cellWidth, float cellHeight)
    {
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);

        if (CustomHeight != 0 && CustomWidth != 0)
        {
            percentageChartController.SetSize(CustomWidth, CustomHeight);
        }
        else
        {
            // The space inside the margins is passed with a 100 by 100 reference size, and the
            // returned size is applied: a 120 by 80 cell with margins of 10 on every side passes
            // 100 by 60.
            Vector2 size = ImageExtensions.GetBestRatioForImage(100, 100, cellWidth - thicknessChar.Left - thicknessChar.Right, cellHeight - thicknessChar.Top - thicknessChar.Bottom);
            percentageChartController.SetSize(size.x, size.y);
        }
    }

    public override string ClassName
    {
        get
        {
            return "CellPercentageChart";
        }
    }
}
