/*
 * Holds one bar of a bar chart: its height value, category, fill colour, tooltip and series index.
 * The scale coefficient starts at 1, and neither constructor changes it.
 */
using UnityEngine;

// Une barre d'un BarChartController : sa valeur (ValueY), sa catégorie (ValueX) et sa série.
public class DataBarChart
{
    public float ValueY { get; set; }
    public object ValueX { get; set; }
    public Color ColorFill { get; set; }
    public object Tooltip { get; set; }
    public int Serie { get; set; }
    public float CoefficientScale { get; set; } = 1;

    public DataBarChart(float valueY, object valueX, Color colorFill, Color colorBorder, object tooltip = null, int serie = 0)
    {
        ValueY = valueY;
        ValueX = valueX;
        ColorFill = colorFill;
        Tooltip = tooltip;
        Serie = serie;
    }

    /// <summary>
    /// Passes valueY, valueX, colorFill, colorBorder, tooltip and serie on to the first constructor
    /// and does nothing else.
    /// </summary>
    public DataBarChart(float valueY, object valueX, string nomSerie, BarChartTypeFill typeFill, Color colorFill, Color colorBorder, Texture2D texture, object tooltip, int serie)
        : this(valueY, valueX, colorFill, colorBorder, tooltip, serie)
    {
    }
}
