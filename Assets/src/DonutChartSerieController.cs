/*
 * Links one donut slice image to its DataDonutChart record. The Start, Update and pointer enter
 * and exit handlers are all empty, so hovering a slice runs no code here.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DonutChartSerieController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image image = null;
    public DataDonutChart AssociatedData = null;

    void Start()
    {

    }


    void Update()
    {

    }

    public void OnPointerEnter(PointerEventData eventData)
    {

    }

    public void OnPointerExit(PointerEventData eventData)
    {

    }
}
