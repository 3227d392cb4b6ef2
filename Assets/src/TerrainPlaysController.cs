/*
 * Makes a UI field clickable through an assignable Click event, which receives its RectTransform,
 * this component and the event data. While Click is set, hovering shows a hand cursor and leaving
 * restores the default cursor.
 */
using LibTRANSVERSE.Classes;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

public class TerrainPlaysController : MonoBehaviour, IPointerClickHandler,IPointerEnterHandler,IPointerExitHandler
{

    public ClickEventHyperlink Click;

    #region IPointerClickHandler Members

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Click != null)
            Click.Invoke((this.transform as RectTransform), this, eventData);
    }

    #endregion

    #region IPointerEnterHandler Members

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Click != null)
        {
            GameController.This.StylesResources.SetCursor(CursorState.Hand);
        }
    }

    #endregion

    #region IPointerExitHandler Members

    public void OnPointerExit(PointerEventData eventData)
    {
        if (Click != null)
        {
            GameController.This.StylesResources.SetDefaultCursor();
        }
    }


    #endregion



}
