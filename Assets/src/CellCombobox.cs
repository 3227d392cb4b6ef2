/*
 * Shows a combobox inside a datagrid cell and fills it from a CellDataCombobox. The data is
 * attached through SetValue(CellData, RowData), or assigned before Start. The private SetValue
 * then either hides the cell or copies the enabled state, widths, items and change handler onto
 * the combobox, and RefreshCombobox reruns it after the data changes. CalculateWidth and
 * CalculateHeight report the size including the data's margin, and SetSize fits the combobox into
 * the size the grid gives the cell.
 */
using UnityEngine;

/// <summary>
/// This is the cell containing a combobox
/// </summary>
public class CellCombobox : Cell
{
    /// <summary>
    /// Reference to the ComboBox component
    /// </summary>
    public ComboBox comboBoxController;

    /// <summary>
    /// Reference to the data associated
    /// </summary>
    public CellDataCombobox associatedData;
    
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        if (parentDatagrid != null && parentDatagrid.gameController != null && parentDatagrid.gameController.StylesResources != null)
        {
            OnResolutionChanged(Screen.width, Screen.height);
        }
        SetValue();

    }

    /// <summary>
    /// Requires associatedData; Start also calls this, so the data must be set before the cell's
    /// first frame. A hidden cell drops its change listeners so it keeps no handler of its data.
    /// </summary>
    private void SetValue()
    {
        if (associatedData.IsVisible == false)
        {
            CustomHeight = 0;
            CustomWidth = 0;
            comboBoxController.gameObject.SetActive(false);
            comboBoxController.onValueChanged.RemoveAllListeners();
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            comboBoxController.gameObject.SetActive(true);
            comboBoxController.IsEnabled = associatedData.IsEnabled;
            CustomWidth = associatedData.customWidth;
            comboBoxController.widthComboBoxType = associatedData.widthComboBoxType;
            comboBoxController.widthComboBox = associatedData.customWidth;
            comboBoxController.RefreshSize();
            CustomWidth = associatedData.customWidth;
            CustomHeight = 0;
            // A dropdown width of 0 means the list is stretched to the button; any other value
            // becomes a fixed dropdown width.
            if (associatedData.CustomWidthDropdown == 0)
            {
                comboBoxController.IsDropdownStretchedToButton = true;
            }
            else
            {
                comboBoxController.IsDropdownStretchedToButton = false;
                comboBoxController.CustomWidthDropdown = associatedData.CustomWidthDropdown;
            }
            // Listeners are removed before the items are replaced, and the data's handler is added
            // only afterwards, so a reused combobox keeps no handler from earlier data.
            comboBoxController.onValueChanged.RemoveAllListeners();
            comboBoxController.ClearItems();
            comboBoxController.AddItems(associatedData.Items);
            if (associatedData.onValueChanged != null)
            {
                comboBoxController.onValueChanged.AddListener(associatedData.onValueChanged);
            }
        }
    }

    public void RefreshCombobox()
    {
        SetValue();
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
        // Example: left and right margins of 4 with CustomWidth 150 give 158; with CustomWidth 0
        // and a 120-wide combobox rect, the result is 128.
        return thickness.Left + thickness.Right + (CustomWidth > 0 ? CustomWidth : (comboBoxController.transform as RectTransform).rect.width);
    }

    /// <summary>
    /// Return the height of the cell
    /// </summary>
    public override float CalculateHeight()
    {
        Thickness thickness = Thickness.GetThicknessFromMargin(associatedData.Margin);
        // SetValue resets CustomHeight to 0, so after it the height is the combobox rect height
        // plus the top and bottom margins.
        return thickness.Top + thickness.Bottom + (CustomHeight > 0 ? CustomHeight : (comboBoxController.transform as RectTransform).rect.height);
    }

    public override void SetValue(CellData cellData, RowData parentRow)
    {
        this.parentRow = parentRow;
        // The cast throws if cellData is not a CellDataCombobox.
        associatedData = (CellDataCombobox)cellData;
        SetValue();
    }

    /// <summary>
    /// Affichage de debug
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // A null SortValue joined with an empty string gives an empty string.
        return associatedData.SortValue + string.Empty;
    }

    public override void SetSize(float cellWidth, float cellHeight)
    {
        Thickness thickness = Thickness.GetThicknessFromMargin(associatedData.Margin);
        // The combobox recomputes its own size first, and only then is the margin applied against
        // the cell's width and height.
        comboBoxController.RefreshSize();
        Thickness.ApplyMarginToRectTransform(comboBoxController.transform as RectTransform, thickness, 0, cellWidth, 0, cellHeight, cellWidth, cellHeight);
    }

    /// <summary>
    /// Name of the class
    /// </summary>
    public override string ClassName
    {
        get { return "CellCombobox"; }
    }
}
