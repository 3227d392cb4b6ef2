/*
 * Shows the shared tooltip while the pointer is over a chart marker and hides it on exit;
 * SmartChart.UpdateChart adds this component to each marker and sets its point.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace IxneTor
{
    // Marqueur d'un point de SmartChart : affiche l'infobulle du point au survol.
    public class ChartMarkerController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public SmartChartPoint point;
        public bool HasBeenExited;

        public void OnPointerEnter(PointerEventData eventData)
        {
            HasBeenExited = false;
            // Nothing shows without a point, a visible tooltip and a callback. A GameObject result
            // is shown as tooltip content; any other non-null result is shown through ToString.
            if (point == null || !point.IsTooltipVisible || point.GetTooltip == null) return;

            object tooltip = point.GetTooltip(point);
            if (tooltip is GameObject contenu)
                GameController.This.ShowTooltip(contenu, transform as RectTransform);
            else if (tooltip != null)
                GameController.This.ShowTooltip(tooltip.ToString(), transform as RectTransform);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            HasBeenExited = true;
            GameController.This.HideTooltip();
        }
    }
}
