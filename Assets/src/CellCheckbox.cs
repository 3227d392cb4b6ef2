using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// This is the cell containing a checkbox
/// </summary>
public class CellCheckbox : Cell
{
    /// <summary>
    /// Reference to the ExtendedCheckbox component
    /// </summary>
    public ExtendedCheckbox checkboxController;

    /// <summary>
    /// Reference to the data associated
    /// </summary>
    public CellDataCheckbox associatedData;
    
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        // StylesResources must exist before resolution handling. SetValue always runs and needs
        // associatedData.
        if (parentDatagrid != null && parentDatagrid.gameController != null && parentDatagrid.gameController.StylesResources != null)
        {
            OnResolutionChanged(Screen.width, Screen.height);
        }
        SetValue();
    }

    /// <summary>
    /// Associate the checkbox with the associated data
    /// </summary>
    private void SetValue()
    {
        if (associatedData.IsVisible == false)
        {
            CustomHeight = 0;
            CustomWidth = 0;
            checkboxController.gameObject.SetActive(false);
            // Listeners are dropped when the cell is hidden so a reused checkbox cannot fire the
            // previous data's callback.
            checkboxController.CheckedChanged.RemoveAllListeners();
            gameObject.SetActive(false);
        }
        else
        {
            checkboxController.Tag = associatedData;
            // Clears before adding, so repeated refreshes keep a single listener. IsChecked is
            // assigned between the two, so neither the previous data's nor the new data's
            // checkedChanged is triggered by this assignment.
            checkboxController.CheckedChanged.RemoveAllListeners();
            checkboxController.IsChecked = associatedData.IsChecked;
            checkboxController.CheckedChanged.AddListener(associatedData.checkedChanged);
            gameObject.SetActive(true);
            checkboxController.gameObject.SetActive(true);
            checkboxController.Text = associatedData.content;
            checkboxController.IsEnabled = associatedData.IsEnabled;
            CustomWidth = associatedData.customWidth;
            CustomHeight = 0;
            checkboxController.RefreshColors();
        }
    }

    public void RefreshCheckbox()
    {
        SetValue();
    }

    /// <summary>
    /// Called when the value of the checkbox changes, and updates the corresponding data
    /// </summary>
    /// <param name="newValue"></param>
    public void OnValueChanged(bool newValue)
    {
        // Writes back only to the bound data. Before SetValue binds anything, the new value is
        // dropped.
        if (associatedData != null)
        {
            associatedData.IsChecked = newValue;
        }
    }

    /// <summary>
    /// Executed when the resolution of the screen changes
    /// </summary>
    /// <param name="newWidth"></param>
    /// <param name="newHeight"></param>
    public override void OnResolutionChanged(double newWidth, double newHeight)
    {
    }


    /// <summary>
    /// Return the width of the cell
    /// </summary>
    public override float CalculateWidth()
    {
        Thickness thickness = Thickness.GetThicknessFromMargin(associatedData.Margin);
        // The width is the horizontal margins plus CustomWidth, or the checkbox rect width when
        // CustomWidth is 0 or less.
        return thickness.Left + thickness.Right + (CustomWidth > 0 ? CustomWidth : (checkboxController.transform as RectTransform).rect.width);
    }

    /// <summary>
    /// Return the height of the cell
    /// </summary>
    public override float CalculateHeight()
    {
        Thickness thickness = Thickness.GetThicknessFromMargin(associatedData.Margin);
        return thickness.Top + thickness.Bottom + (CustomHeight > 0 ? CustomHeight : (checkboxController.transform as RectTransform).rect.height);
    }

    /// <summary>
    /// Set the association between this controller and the associated data
    /// </summary>
    /// <param name="cellData"></param>
    /// <param name="parentRow"></param>
    public override void SetValue(CellData cellData, RowData parentRow)
    {
        this.parentRow = parentRow;
        // A direct cast, so any other CellData type throws InvalidCastException.
        associatedData = (CellDataCheckbox)cellData;
        SetValue();
    }

    /// <summary>
    /// Affichage de debug
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        if (associatedData != null && associatedData.content != null)
        {
            return associatedData.content;
        }
        return GetType().ToString();
    }

    public override void SetSize(float cellWidth, float cellHeight)
    {
        Thickness thickness = Thickness.GetThicknessFromMargin(associatedData.Margin);
        // Fits the checkbox into the cell's full width and height, inset by the data's margin.
        Thickness.ApplyMarginToRectTransform(checkboxController.transform as RectTransform, thickness, 0, cellWidth, 0, cellHeight, cellWidth, cellHeight);
    }

    /// <summary>
    /// Name of the class
    /// </summary>
    public override string ClassName
    {
        get { return "CellCheckbox"; }
    }
}
