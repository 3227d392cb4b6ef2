/*
 * SmartChartData holds one curve's points and style. SmartChart.UpdateChart throws away the
 * previous markers and creates one Image per visible point, using the curve's marker sprite,
 * colour and size. Each marker is placed by anchors at its fraction of the min/max range, so
 * UpdateChart must be called again after changing data or bounds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace IxneTor
{
    // Une courbe d'un SmartChart : ses points et son style.
    [System.Serializable]
    public class SmartChartData
    {
        public string Name;
        public SmartChartPoint[] data = new SmartChartPoint[0];
        public Color dataLineColor = Color.white;
        public Color dataFillColor = Color.clear;
        public Color markerColor = Color.white;
        public float dataLineWidth = 1;
        public bool isDataLineColorSet;
        public Vector2 markerSize = new Vector2(6, 6);
        public Sprite dataLineSprite;
        public Sprite markerSprite;
    }

    // Graphique en courbes : un marqueur par point, placé entre les bornes min/max en X et en Y.
    public class SmartChart : MonoBehaviour
    {
        public delegate object GetTooltipFromAssociatedObject(SmartChartPoint point);

        public SmartChartData[] chartData = new SmartChartData[0];
        public float minXValue, maxXValue, minYValue, maxYValue;
        public bool DontResizeOnSizeChanged;

        /// <summary>
        /// Markers made by the last UpdateChart, destroyed at the start of the next.
        /// </summary>
        private readonly List<GameObject> _marqueurs = new List<GameObject>();

        public void UpdateChart()
        {
            _marqueurs.ForEach(Destroy);
            _marqueurs.Clear();
            // An empty or inverted range falls back to 1 to avoid division by zero: with min and
            // max both 5, a point at 5 is anchored at 0.
            float largeur = maxXValue - minXValue > 0 ? maxXValue - minXValue : 1;
            float hauteur = maxYValue - minYValue > 0 ? maxYValue - minYValue : 1;

            foreach (SmartChartData courbe in chartData)
            {
                foreach (SmartChartPoint point in courbe.data)
                {
                    if (!point.IsMarkerVisible) continue;
                    Image image = new GameObject("Marker " + point.DisplayName).AddComponent<Image>();
                    image.sprite = courbe.markerSprite;
                    image.color = courbe.markerColor;
                    image.transform.SetParent(transform, false);
                    image.gameObject.AddComponent<ChartMarkerController>().point = point;
                    RectTransform rt = image.rectTransform;
                    // Anchors are fractions of the range: with X from 0 to 200, x = 50 gives 0.25.
                    // Points outside the bounds get anchors below 0 or above 1 and sit outside the
                    // chart.
                    rt.anchorMin = rt.anchorMax = new Vector2((point.x - minXValue) / largeur, (point.y - minYValue) / hauteur);
                    rt.sizeDelta = courbe.markerSize;
                    _marqueurs.Add(image.gameObject);
                }
            }
        }
    }
}
