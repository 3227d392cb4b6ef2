/*
 * Makes one arena stand image react to the pointer, passing its RectTransform, itself and its Tag
 * to whichever of the three callbacks are set. The background and border colour properties push
 * their values straight to the Image and the Outline.
 */
using System;
using System.Xml.Serialization;
using LibMETIER;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TeamArenaStandController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler,
    IPointerClickHandler
{
    public ClickEventHyperlink MouseEnter;
    public ClickEventHyperlink MouseLeave;
    public ClickEventHyperlink MouseClick;

    public Image imageBackground;
    public Outline outline;
    public object Tag;
    public String Name;

    /// <summary>
    /// Couleur du fond
    /// </summary>
    private Color _background;

    public Color Background
    {
        get { return _background; }
        set
        {
            _background = value;
            imageBackground.color = value;
        }
    }


    /// <summary>
    /// Couleur du border
    /// </summary>
    private Color _borderColor;

    public Color BorderBrush
    {
        get { return _borderColor; }
        set
        {
            _borderColor = value;
            outline.effectColor = _borderColor;
        }
    }


    private void Awake()
    {
        // Hovers and clicks register only where the sprite's alpha is at least 0.8, so transparent
        // parts of the stand shape don't catch the pointer.
        imageBackground.alphaHitTestMinimumThreshold = 0.8f;
        // A stand the scene left unnamed takes its object's name ("nord1"), the pattern the arena reads.
        if (string.IsNullOrEmpty(Name)) Name = name;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (MouseClick != null)
        {
            MouseClick(transform as RectTransform, this, Tag);
        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (MouseEnter != null)
        {
            MouseEnter(transform as RectTransform, this, Tag);
        }

        // The hand cursor appears only on stands that have a click callback, and exit restores the
        // default cursor under the same condition.
        if (MouseClick != null)
        {
            GameController.This.StylesResources.SetCursor(CursorState.Hand);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (MouseLeave != null)
        {
            MouseLeave(transform as RectTransform, this, Tag);
        }
        if (MouseClick != null)
        {
            GameController.This.StylesResources.SetDefaultCursor();
        }
    }
}
