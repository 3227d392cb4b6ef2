/// <summary>
/// Holds one donut chart slice: a value, a category, a fill colour, a tooltip and a new Guid. When
/// no tooltip is passed and the category is non-empty, both constructors build a text tooltip from
/// the category, the localized colon and the value rounded to one decimal, followed by a percent
/// sign.
/// </summary>
public class DataDonutChart
{
    private float value;
    private string category;
    private UnityEngine.Color _colorFill;
    private System.Object _tooltip;
    public System.Guid ID;
    public UnityEngine.GameObject AssociatedGameObject;

    public DataDonutChart(float value, string category, System.Object tooltip)
    {
        this.value = value;
        this.category = category;
        // Without a colour argument the fill starts as Color.clear, which is fully transparent,
        // until ColorFill is set.
        this._colorFill = UnityEngine.Color.clear;
        this.AssociatedGameObject = null;
        this._tooltip = tooltip;
        // Each instance gets a new Guid, so two slices with equal data still have different IDs.
        this.ID = System.Guid.NewGuid();

        if (this._tooltip == null && category != null && category.Length > 0)
        {
            // For value 12.345f and category "A" this gives "A", the colon string, "12.3" and "%".
            // The number is formatted with the current culture.
            this._tooltip = category + LibLOCA.Localisation.GetColon() + System.Math.Round(value, 1) + "%";
        }
    }

    public DataDonutChart(float value, string category, UnityEngine.Color colorFill, System.Object tooltip)
    {
        this.value = value;
        this.category = category;
        this._colorFill = colorFill;
        this.AssociatedGameObject = null;
        this._tooltip = tooltip;
        this.ID = System.Guid.NewGuid();
        if (this._tooltip == null && category != null && category.Length > 0)
        {
            this._tooltip = category + LibLOCA.Localisation.GetColon() + System.Math.Round(value, 1) + "%";
        }
    }

    /// <summary>
    /// Setting Value does not rebuild the tooltip, so an auto-built tooltip keeps the old number.
    /// </summary>
    public float Value { get { return value; } set { this.value = value; } }

    public string Category { get { return category; } }

    public UnityEngine.Color ColorFill { get { return _colorFill; } set { _colorFill = value; } }

    public System.Object Tooltip { get { return _tooltip; } set { _tooltip = value; } }
}
