/*
 * Shows one chart legend entry: SetLegend writes the label text and tints the colour swatch image.
 * Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class DonutChartLegendController : MonoBehaviour
{
    public ExtendedTextController legend = null;
    public Image imageColor = null;

    void Start()
    {

    }


    void Update()
    {

    }

    public void SetLegend(string name, Color color)
    {
        legend.SetText(name, true, true);
        imageColor.color = color;
    }
}
