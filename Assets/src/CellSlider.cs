/*
 * Wraps a SliderController for one grid cell: binding copies the data's range and value onto the
 * slider and wires its release and change events. The slider's changes are written back into the
 * bound CellDataSlider, so rebinding the same data through Start, RefreshState or
 * SetValue(CellData, RowData) shows the last value chosen on the slider. SetSize stretches the
 * slider across the cell's inner width and caps its height.
 */
using Assets.Scripts.UIElements;
using LibTRANSVERSE.Helper;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CellSlider : Cell
{
    public SliderController sliderController;
    public CellDataSlider associatedData;

    public CellSlider() : base() { }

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

    void SetValue()
    {
        sliderController.Minimum = associatedData.minValue;
        sliderController.Maximum = associatedData.maxValue;
        sliderController.Value = associatedData.value;

        // Runtime listeners are cleared before adding, so each rebind leaves one copy of the
        // cell's handlers and of the data's callbacks instead of stacking them.
        sliderController.OnReleased.RemoveAllListeners();
        sliderController.ValueChanged.RemoveAllListeners();
        sliderController.Tag = associatedData.Tag;
        sliderController.OnReleased.AddListener(OnReleased);
        // The cell's own handlers are added before the data's callbacks.
        sliderController.ValueChanged.AddListener(OnValueChanged);
        if (associatedData.OnReleased != null)
        {
            sliderController.OnReleased.AddListener(associatedData.OnReleased);
        }
        if (associatedData.OnValueChanged != null)
        {
            sliderController.ValueChanged.AddListener(associatedData.OnValueChanged);
        }
    }

    void OnValueChanged(SliderController arg0, float arg1)
    {
        // Keeps the data in step with the slider; with no data bound the change is ignored.
        if (associatedData != null)
        {
            associatedData.value = arg1;
        }
    }

    void OnReleased(SliderController arg0)
    {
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
        RectTransform rect = sliderController.transform as RectTransform;
        return thicknessChar.Left + thicknessChar.Right + rect.rect.width;
    }

    public override float CalculateHeight()
    {
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);
        RectTransform rect = sliderController.transform as RectTransform;
        return thicknessChar.Top + thicknessChar.Bottom + rect.rect.height;
    }

    public override void SetValue(CellData cellData, RowData parentRow)
    {
        this.parentRow = parentRow;
        this.associatedData = (CellDataSlider)cellData;
        this.SetValue();
    }

    public override string ToString()
    {
        // Identifies the cell by the data's Tag when one is set, otherwise by the type name.
        return this.associatedData != null && this.associatedData.Tag != null ? this.associatedData.Tag.ToString() : this.GetType().ToString();
    }

    public override void SetSize(float cellWidth, float cellHeight)
    {
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);
        RectTransform rect = sliderController.transform as RectTransform;

        // Height is the inner height capped at 20: a 30-high cell with top and bottom margins of 2
        // gives 26, so 20 is used, while a 16-high cell gives 12. Width is the cell width minus
        // the left and right margins, with no cap.
        rect.sizeDelta = new Vector2(cellWidth - thicknessChar.Left - thicknessChar.Right, cellHeight - thicknessChar.Top - thicknessChar.Bottom < 20 ? cellHeight - thicknessChar.Top - thicknessChar.Bottom: 20);
    }

    public override string ClassName
    {
        get
        {
            return "CellSlider";
        }
    }
}
