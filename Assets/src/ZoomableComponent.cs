/*
 * Zooms a UI rect by scaling it around a chosen point, driven by the mouse wheel, zoom buttons and
 * a slider. currentZoom runs from 1 to maxZoom, and the slider works on ten times that value.
 * Buttons and wheel write the zoom back to the slider. SetZoom moves the pivot to the mouse or to
 * the rect's own position, then applies initialScale times the zoom.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class ZoomableComponent : MonoBehaviour, IScrollHandler
{
    [SerializeField]
    private float zoomSpeed = 0.1f;
    [SerializeField]
    public float maxZoom = 10.0f;
    [SerializeField]
    public float currentZoom = 1.0f;
    public Vector3 initialScale;

    public SliderController slider = null;

    void Awake()
    {
        // Awake needs slider assigned. With the default maxZoom of 10, the slider maximum is 100.
        this.initialScale = transform.localScale;

        this.slider.Maximum = maxZoom *10;
    }
    private void OnRectTransformDimensionsChange()
    {
        
    }
    public void SliderZoomChanged(SliderController slider, float value)
    {
        // A slider value of 25 gives a zoom of 2.5. Changes smaller than zoomSpeed are ignored, so
        // writing slider.Value back with the zoom just applied changes nothing. The zoom is not
        // clamped here; only the scale is, in ClampDesiredScale.
        if (Math.Abs(currentZoom - value/10) >= zoomSpeed)
        {
            currentZoom = value/10;
            SetZoom(false);
        }      
    }
    public void ClickZoomOut()
    {

        currentZoom += -1 * zoomSpeed;
        CheckZoom();
        SetZoom(false);
        slider.Value = currentZoom * 10;
    }
    public void ClickZoomIn()
    {
        currentZoom += 1 * zoomSpeed;
        CheckZoom();
        SetZoom(false);
        slider.Value = currentZoom * 10;
    }
    public void OnScroll(PointerEventData eventData)
    {

        Vector3 zoom = Vector3.one * (eventData.scrollDelta.y * zoomSpeed);
        // Each wheel step changes the zoom by zoomSpeed times scrollDelta.y, and the zoom is
        // centred on the mouse.
        currentZoom += eventData.scrollDelta.y * zoomSpeed;
        CheckZoom();
        slider.Value = currentZoom * 10;
        SetZoom(true);
    }

    private void CheckZoom()
    {
        if (currentZoom<1)
        {
            currentZoom = 1;
        }
        else if (currentZoom> maxZoom)
        {
            currentZoom = maxZoom;
        }
    }
    public void SetZoom(bool centerZoomFromMouse)
    {

        Vector3 desiredScale = initialScale * currentZoom;

        desiredScale = this.ClampDesiredScale(desiredScale);

        RectTransform rectTransform = (RectTransform)gameObject.transform;

        Vector2 mousePosition = Input.mousePosition;

        if (!centerZoomFromMouse)
        {
            mousePosition = rectTransform.position;
        }

        Vector2 localMousePosition;

        // A null camera suits a screen-space overlay canvas. The local point is relative to the
        // pivot, and adding pivot times size makes it relative to the bottom-left corner. For a
        // 200 by 100 rect with pivot (0.5, 0.5), the local point (20, -10) becomes (120, 40), so
        // the new pivot is (0.6, 0.4).
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, mousePosition, null, out localMousePosition);

        Vector2 pivotOffsetToMiddle = new Vector3(
            rectTransform.pivot.x * rectTransform.rect.size.x,
            rectTransform.pivot.y * rectTransform.rect.size.y);

        Vector2 newLocalPositionToCenterAround = localMousePosition + pivotOffsetToMiddle;

        SetPivot(rectTransform,
            new Vector2(
                newLocalPositionToCenterAround.x / rectTransform.rect.width,
                newLocalPositionToCenterAround.y / rectTransform.rect.height));

        // The pivot is moved at the old scale, then the scale grows around it, so the point under the
        // cursor stays where it is.
        transform.localScale = desiredScale;
    }

    Vector3 ClampDesiredScale(Vector3 desiredScale)
    {
        desiredScale = Vector3.Max(this.initialScale, desiredScale);

        desiredScale = Vector3.Min(this.initialScale * this.maxZoom, desiredScale);

        return desiredScale;
    }
    static void SetPivot(RectTransform rectTransform, Vector2 pivot)
    {
        if (rectTransform == null)
            return;

        Vector2 size = rectTransform.rect.size;
        // localPosition is shifted by the pivot change times size and x scale so the rect keeps
        // its place on screen. Moving the pivot from 0.5 to 0.6 on a 200-wide rect at scale 2
        // moves x by +40.
        Vector2 deltaPivot = rectTransform.pivot - pivot;
        Vector3 deltaPosition = new Vector3(deltaPivot.x * size.x, deltaPivot.y * size.y) * rectTransform.localScale.x;
        rectTransform.pivot = pivot;
        rectTransform.localPosition -= deltaPosition;
    }
}
