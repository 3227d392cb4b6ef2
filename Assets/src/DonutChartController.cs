/*
 * Draws a donut chart by stacking one radially filled image per data item, with a matching legend
 * entry for each. Data are queued with AddData and drawn by RefreshGraph. ClearDatas destroys the
 * drawn slices and the legends and empties the queue. Each item keeps a reference to its slice, so
 * a later refresh or clear can destroy it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Graphique en anneau : une part (remplissage radial) et une légende par donnée.
public class DonutChartController : MonoBehaviour
{
    public DonutChartSerieController serieTemplate;
    public DonutChartLegendController legendTemplate;
    public GameObject legends;

    private readonly List<DataDonutChart> _datas = new List<DataDonutChart>();

    /// <summary>
    /// Hides the templates so that only the copies made in RefreshGraph appear, since those copies
    /// are activated one by one.
    /// </summary>
    void Awake()
    {
        serieTemplate.gameObject.SetActive(false);
        legendTemplate.gameObject.SetActive(false);
    }

    public void AddData(DataDonutChart data)
    {
        _datas.Add(data);
    }

    public void ClearDatas()
    {
        foreach (DataDonutChart data in _datas)
            if (data.AssociatedGameObject != null) Destroy(data.AssociatedGameObject);
        // The legend template sits under the same parent as the legends, so it is skipped to keep
        // it available for the next refresh.
        foreach (Transform legend in legends.transform)
            if (legend != legendTemplate.transform) Destroy(legend.gameObject);
        _datas.Clear();
    }

    public void SetSize(float width, float height, bool afficherLegende = true)
    {
        (transform as RectTransform).sizeDelta = new Vector2(width, height);
        legends.SetActive(afficherLegende);
    }

    public void RefreshGraph()
    {
        float debut = 0;
        Color[] couleurs = { Color.blue, Color.red, Color.green, Color.yellow, Color.gray, Color.white };
        for (int i = 0; i < _datas.Count; i++)
        {
            DataDonutChart data = _datas[i];
            // A clear colour means no colour was chosen. The item then takes a palette colour by
            // its index, cycling every six: the eighth item, index 7, gets red. It keeps that
            // colour for later refreshes.
            if (data.ColorFill == Color.clear) data.ColorFill = couleurs[i % couleurs.Length];
            if (data.AssociatedGameObject != null) Destroy(data.AssociatedGameObject);

            DonutChartSerieController serie = Instantiate(serieTemplate, serieTemplate.transform.parent);
            serie.AssociatedData = data;
            serie.image.color = data.ColorFill;
            // The fill is cumulative, and each new slice is moved behind the earlier ones, so only
            // its own share shows. For example, values 0.2 then 0.3 give fills 0.2 and 0.5, and
            // the second slice is visible from 0.2 to 0.5.
            serie.image.fillAmount = debut + data.Value;
            serie.transform.SetAsFirstSibling();
            serie.gameObject.SetActive(true);
            data.AssociatedGameObject = serie.gameObject;
            debut += data.Value;

            DonutChartLegendController legend = Instantiate(legendTemplate, legends.transform);
            legend.SetLegend(data.Category, data.ColorFill);
            legend.gameObject.SetActive(true);
        }
    }
}
