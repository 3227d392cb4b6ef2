/*
 * Draws a bar chart as UI Image children. Bars are stretched by anchors inside this object. Data
 * is added through AddData and drawn only when RefreshGraph runs, which destroys the previous bars
 * first. Each distinct X value gets an equal-width column, split evenly among the series. Each bar
 * spans from the zero line to its scaled value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Histogramme : une colonne par catégorie, une barre par série, hauteur selon l'échelle Y.
public class BarChartController : MonoBehaviour
{
    public AxisScaleType Scale_Y;
    public float Scale_Y_Min;
    public float Scale_Y_Max;

    private readonly List<DataBarChart> _datas = new List<DataBarChart>();
    private readonly List<GameObject> _barres = new List<GameObject>();

    public void AddData(DataBarChart data)
    {
        _datas.Add(data);
    }

    public void ClearDatas()
    {
        _datas.Clear();
        RefreshGraph();
    }

    public List<DataBarChart> GetSerie(int serie)
    {
        return _datas.Where(u => u.Serie == serie).ToList();
    }

    public void RefreshGraph()
    {
        _barres.ForEach(Destroy);
        _barres.Clear();
        if (_datas.Count == 0) return;

        // Unless the scale is Fixed, the range always includes zero: values 20 and 50 give min 0
        // and max 50, while −10 and 30 give −10 and 30.
        float min = Scale_Y == AxisScaleType.Fixed ? Scale_Y_Min : Mathf.Min(0, _datas.Min(u => u.ValueY * u.CoefficientScale));
        float max = Scale_Y == AxisScaleType.Fixed ? Scale_Y_Max : Mathf.Max(0, _datas.Max(u => u.ValueY * u.CoefficientScale));
        // A zero or negative span falls back to 1, so the divisions below never divide by zero.
        float etendue = max - min > 0 ? max - min : 1;
        // Categories are the distinct ValueX strings in first-seen order, so their column order
        // follows insertion order.
        List<string> categories = _datas.Select(u => System.Convert.ToString(u.ValueX)).Distinct().ToList();
        // Series numbers are treated as 0-based: the highest Serie plus one slots are reserved per
        // column, even for unused numbers.
        int nbSeries = _datas.Max(u => u.Serie) + 1;
        float zero = (0 - min) / etendue;

        foreach (DataBarChart data in _datas)
        {
            // With 2 categories and 2 series, category 1 series 1 gives x = (1 + 1/2) / 2 = 0.75
            // and a width of 1/(2×2) = 0.25, so the bar fills 0.75 to 1.0.
            float x = (categories.IndexOf(System.Convert.ToString(data.ValueX)) + (float)data.Serie / nbSeries) / categories.Count;
            float y = Mathf.Clamp01((data.ValueY * data.CoefficientScale - min) / etendue);
            Image barre = new GameObject("Bar " + data.ValueX).AddComponent<Image>();
            barre.color = data.ColorFill;
            barre.transform.SetParent(transform, false);
            RectTransform rt = barre.rectTransform;
            // Using min/max against the zero line lets negative values hang below it; values
            // outside a Fixed range are clamped to the chart's edges.
            rt.anchorMin = new Vector2(x, Mathf.Min(zero, y));
            rt.anchorMax = new Vector2(x + 1f / (categories.Count * nbSeries), Mathf.Max(zero, y));
            rt.offsetMin = rt.offsetMax = Vector2.zero;
            _barres.Add(barre.gameObject);
        }
    }
}
