/*
 * Represents four-sided float spacing and provides static helpers that turn style presets into
 * such values and apply them to Unity UI components. GetThicknessFromMargin and
 * GetThicknessFromPadding map enum presets onto values held by
 * GameController.This.StylesResources. The ApplyMarginToRectTransform overloads resolve a preset,
 * then rewrite a RectTransform's offsets or anchored position depending on which exact anchor
 * pattern it uses. One variant places the rect inside a given box of its parent; the other only
 * insets it. ApplyWidth configures a ContentSizeFitter and LayoutElement for a width category.
 */
using Assets.Scripts.UIElements;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Public fields plus [Serializable] let Unity serialize the four sides wherever a Thickness is a
/// serialized field.
/// </summary>
[Serializable]
public class Thickness
{
    public float Left;
    public float Top;
    public float Right;
    public float Bottom;

    public Thickness()
        : this(0, 0, 0, 0)
    { }

    public Thickness(float left,
                     float top,
                     float right,
                     float bottom)
    {
        this.Left = left;
        this.Top = top;
        this.Right = right;
        this.Bottom = bottom;
    }

    /// <summary>
    /// The horizontal value comes first: new Thickness(10, 4) gives Left = Right = 10 and Top =
    /// Bottom = 4, a different order from the four-argument form.
    /// </summary>
    public Thickness(float left_right, float top_bottom)
    {
        this.Left = left_right;
        this.Right = left_right;
        this.Top = top_bottom;
        this.Bottom = top_bottom;
    }

    /// <summary>
    /// Uniform form: new Thickness(5) sets all four sides to 5 through the two-value constructor.
    /// </summary>
    public Thickness(float value)
        : this(value, value)
    { }

    /// <summary>
    /// Unlisted values fall back to the default padding. Unlike GetThicknessFromMargin, it does not
    /// check that GameController.This and its StylesResources exist, so they must be in place
    /// before it is called.
    /// </summary>
    public static Thickness GetThicknessFromPadding(PaddingBlocs typePadding)
    {
        Thickness thickness = null;
        switch (typePadding)
        {
            case PaddingBlocs.Default:
                thickness = GameController.This.StylesResources.PaddingBlocs;
                break;
            case PaddingBlocs.Small:
                thickness = GameController.This.StylesResources.PaddingBlocsSmall;
                break;

            default:
                thickness = GameController.This.StylesResources.PaddingBlocs;
                break;
        }

        return thickness;
    }

    /// <summary>
    /// widthButton is read only for Custom, and any unlisted value is handled like DefaultButton.
    /// preferredWidth is written only by Custom, so switching a control away from Custom leaves its
    /// earlier preferred width in place.
    /// </summary>
    public static void ApplyWidth(ControlWidth widthButtonType, float widthButton, ContentSizeFitter contentSizeFilter, LayoutElement layoutElement)
    {
        switch (widthButtonType)
        {
            case ControlWidth.DefaultButton:
            default:
                contentSizeFilter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
                layoutElement.minWidth = GameController.This.StylesResources.ButtonWidth;
                layoutElement.ignoreLayout = false;
                break;
            case ControlWidth.DefaultTextbox:
            case ControlWidth.DefaultComboBox:
                contentSizeFilter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
                layoutElement.minWidth = GameController.This.StylesResources.ComboBoxWidth;
                layoutElement.ignoreLayout = false;
                break;
            case ControlWidth.DefaultTextboxSmall:
            case ControlWidth.DefaultComboBoxSmall:
                contentSizeFilter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
                layoutElement.minWidth = GameController.This.StylesResources.ComboBoxSmallWidth;
                layoutElement.ignoreLayout = false;
                break;
            // Dropping the minimum to 0 lets the width follow the content's preferred size.
            case ControlWidth.Auto:
                contentSizeFilter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                layoutElement.minWidth = 0;
                layoutElement.ignoreLayout = false;
                break;
            case ControlWidth.Custom:
                contentSizeFilter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                layoutElement.minWidth = widthButton;
                layoutElement.preferredWidth = widthButton;
                layoutElement.ignoreLayout = false;
                break;
            case ControlWidth.Unconstrained:
                contentSizeFilter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                layoutElement.minWidth = GameController.This.StylesResources.ButtonWidth;
                layoutElement.ignoreLayout = false;
                break;
            // Leaves both components exactly as configured in the editor.
            case ControlWidth.SetInInspector:
                break;
        }
    }

    /// <summary>
    /// Resolves the preset through GetThicknessFromMargin, which yields a zero margin when styles
    /// are not loaded, then forwards everything to the Thickness overload.
    /// </summary>
    public static void ApplyMarginToRectTransform(RectTransform rect, MarginTypes marginType, float minX, float maxX, float minY, float maxY, float widthParent, float heightParent, DefinitionGridRow row = null, DefinitionGridColumn column = null)
    {
        Thickness margin = GetThicknessFromMargin(marginType);

        Thickness.ApplyMarginToRectTransform(rect, margin, minX, maxX, minY, maxY, widthParent, heightParent, row, column);
    }

    /// <summary>
    /// Places the rect inside the box minX..maxX, minY..maxY, given in parent units from the
    /// parent's left and bottom edges. Anchors are compared exactly, so only pairs of 0, 0.5 or 1
    /// in the listed combinations match, and something like 0.25 leaves that axis untouched.
    /// Centered and stretched axes get new offsets; edge-anchored axes get a new anchoredPosition
    /// afterwards.
    /// </summary>
    public static void ApplyMarginToRectTransform(RectTransform rect, Thickness margin, float minX, float maxX, float minY, float maxY, float widthParent, float heightParent, DefinitionGridRow row = null, DefinitionGridColumn column = null)
    {
        Vector2 anchorsMin = rect.anchorMin;
        Vector2 anchorsMax = rect.anchorMax;
        Vector2 offsetMin = rect.offsetMin;
        Vector2 offsetMax = rect.offsetMax;
        bool changeoffset = false;
        string name = rect.name;

        // On a centered axis the margins are ignored, and the rect keeps its current width, or
        // takes the box width if it has none. With widthParent 800, minX 100, maxX 300 and width
        // 0: width 200, centerX 200, newPosX -200, offsets -300 and -100, so the edges sit 100 and
        // 300 from the parent's left.
        if (anchorsMin.x == 0.5f && anchorsMax.x == 0.5f)
        {
            float width = rect.rect.width != 0 ? rect.rect.width : maxX - minX;
            float centerX = minX + (maxX - minX) / 2;
            float newPosX = -(widthParent / 2 - centerX);
            offsetMin.x = newPosX - width / 2;
            offsetMax.x = newPosX + width / 2;
            changeoffset = true;
        }
        else if (anchorsMin.x == 0 && anchorsMax.x == 1)
        {
            offsetMax.x = -(widthParent - maxX + margin.Right);
            offsetMin.x = margin.Left + minX;
            changeoffset = true;
        }

        // Centers vertically the same way, measured from the parent's bottom, with centerY the
        // midpoint of minY and maxY.
        if (anchorsMin.y == 0.5f && anchorsMax.y == 0.5f)
        {
            float height = rect.rect.height != 0 ? rect.rect.height : maxY - minY;
            float centerY = (maxY + minY) / 2;
            float newPosY = -(heightParent / 2 - centerY);
            offsetMin.y = newPosY - height / 2;
            offsetMax.y = newPosY + height / 2;
            changeoffset = true;
        }
        else if (anchorsMin.y == 0 && anchorsMax.y == 1)
        {
            offsetMin.y = minY + margin.Bottom;
            offsetMax.y = -(heightParent - maxY + margin.Top);
            changeoffset = true;
        }

        // Offsets are written back only when some axis matched, so other anchor layouts keep
        // theirs.
        if (changeoffset)
        {
            rect.offsetMin = offsetMin;
            rect.offsetMax = offsetMax;
        }

        // shift position
        Vector2 pos = rect.anchoredPosition;
        // Edge-anchored axes move the pivot instead of resizing. Left anchoring puts it Left +
        // minX from the left edge. Right anchoring puts it at -(Right + widthParent - maxX), so
        // widthParent 800, maxX 700 and Right 10 give -110.
        if (anchorsMin.x == 0 && anchorsMax.x == 0)
        {
            pos.x = margin.Left + minX;
            rect.anchoredPosition = pos;
        }
        else if (anchorsMin.x == 1 && anchorsMax.x == 1)
        {
            pos.x = -(margin.Right + (widthParent - maxX)); ;
            rect.anchoredPosition = pos;
        }

        // Top anchoring gives -(Top + heightParent - maxY) and bottom anchoring gives Bottom +
        // minY. pos already carries any x result, so setting y keeps it.
        if (anchorsMin.y == 1 && anchorsMax.y == 1)
        {
            pos.y = -(margin.Top + (heightParent - maxY));
            rect.anchoredPosition = pos;
        }
        else if (anchorsMin.y == 0 && anchorsMax.y == 0)
        {
            pos.y = margin.Bottom + minY;
            rect.anchoredPosition = pos;
        }
    }

    /// <summary>
    /// Preset form of the inset-only variant; a missing style setup resolves to a zero margin.
    /// </summary>
    public static void ApplyMarginToRectTransform(RectTransform rect, MarginTypes marginType)
    {
        Thickness margin = GetThicknessFromMargin(marginType);

        Thickness.ApplyMarginToRectTransform(rect, margin);
    }

    /// <summary>
    /// Keeps the rect's current size and derives its offsets from the margin on each axis according
    /// to the anchor pattern. A left-anchored rect of width 120 with Left 8 gets offsets 8 and 128.
    /// Right-anchored with Right 8 gets -128 and -8. A centered rect ignores the margin and centers
    /// on its anchor, and a stretched one becomes an inset by Left and Right.
    /// </summary>
    public static void ApplyMarginToRectTransform(RectTransform rect, Thickness margin)
    {
        Vector2 anchorsMin = rect.anchorMin;
        Vector2 anchorsMax = rect.anchorMax;
        Vector2 offsetMin = rect.offsetMin;
        Vector2 offsetMax = rect.offsetMax;

        if (anchorsMin.x == 0 && anchorsMax.x == 0)
        {
            offsetMin.x = margin.Left;
            offsetMax.x = offsetMin.x + rect.rect.width;
        }
        else if (anchorsMin.x == 1 && anchorsMax.x == 1)
        {
            offsetMax.x = -margin.Right;
            offsetMin.x = offsetMax.x - rect.rect.width;
        }
        else if (anchorsMin.x == 0.5f && anchorsMax.x == 0.5f)
        {
            offsetMin.x = -rect.rect.width / 2;
            offsetMax.x = rect.rect.width / 2;
        }
        else if (anchorsMin.x == 0 && anchorsMax.x == 1)
        {
            offsetMax.x = -margin.Right;
            offsetMin.x = margin.Left;
        }
        else
        {
            // Unmatched anchors are only logged. That axis keeps the offsets read above, so the
            // final write leaves it unchanged.
            UnityEngine.Debug.Log("Unknown horizontal docking, " + rect.name + ", min x:" + offsetMin.x + ", max x:" + offsetMax.x);
        }

        // Mirrors the horizontal rules: top anchoring measures from Top and extends downward, and
        // bottom anchoring measures from Bottom and extends upward.
        if (anchorsMin.y == 1 && anchorsMax.y == 1)
        {
            offsetMax.y = -margin.Top;
            offsetMin.y = offsetMax.y - rect.rect.height;
        }
        else if (anchorsMin.y == 0 && anchorsMax.y == 0)
        {
            offsetMin.y = margin.Bottom;
            offsetMax.y = offsetMin.y + rect.rect.height;
        }
        else if (anchorsMin.y == 0.5f && anchorsMax.y == 0.5f)
        {
            offsetMin.y = -rect.rect.height / 2;
            offsetMax.y = rect.rect.height / 2;
        }
        else if (anchorsMin.y == 0 && anchorsMax.y == 1)
        {
            offsetMin.y = margin.Bottom;
            offsetMax.y = -margin.Top;
        }
        else
        {
            UnityEngine.Debug.Log("Unknown vertical docking, " + rect.name + ", min y:" + offsetMin.y + ", max y:" + offsetMax.y);
        }

        rect.offsetMin = offsetMin;
        rect.offsetMax = offsetMax;
    }

    /// <summary>
    /// When GameController.This or its StylesResources is missing, callers get a new zero Thickness
    /// instead of an exception.
    /// </summary>
    public static Thickness GetThicknessFromMargin(MarginTypes marginType)
    {
        if (GameController.This == null
            || GameController.This.StylesResources == null)
            return new Thickness(0);

        Thickness thickness = null;
        switch (marginType)
        {
            // Default, Custom and any unlisted value yield a new zero Thickness on every call.
            case MarginTypes.Default:
            case MarginTypes.Custom:
            default:
                thickness = new Thickness(0);
                break;

            ///////////////////////////////////////
            // MARGINS EN PIXELS COMPLETES
            ///////////////////////////////////////
            case MarginTypes.Margin:
                thickness = GameController.This.StylesResources.Margin;
                break;
            case MarginTypes.MarginTop:
                thickness = GameController.This.StylesResources.MarginTop;
                break;
            case MarginTypes.MarginLeft:
                thickness = GameController.This.StylesResources.MarginLeft;
                break;
            case MarginTypes.MarginLeftTop:
                thickness = GameController.This.StylesResources.MarginLeftTop;
                break;
            case MarginTypes.MarginRight:
                thickness = GameController.This.StylesResources.MarginRight;
                break;
            case MarginTypes.MarginBottom:
                thickness = GameController.This.StylesResources.MarginBottom;
                break;

            ///////////////////////////////////////
            // MARGIN SEULEMENT A GAUCHE ET A DROITE
            ///////////////////////////////////////
            case MarginTypes.MarginHorizontal:
                thickness = GameController.This.StylesResources.MarginHorizontal;
                break;
            case MarginTypes.MarginEcartControlsSmall:
                thickness = GameController.This.StylesResources.MarginEcartControlsSmall;
                break;
            case MarginTypes.MarginEcartControls:
                thickness = GameController.This.StylesResources.MarginEcartControls;
                break;

            ///////////////////////////////////////
            // MARGINS POUR LES TEXTES
            ///////////////////////////////////////
            case MarginTypes.MarginTopText:
                thickness = GameController.This.StylesResources.MarginTopText;
                break;

            case MarginTypes.MarginTopTextNegative:
                thickness = GameController.This.StylesResources.MarginTopTextNegative;
                break;

            ////////////////////////////////////////////////////////////////////////
            // POUR LES BLOCS GLOBAUX DE CONTROLS
            ////////////////////////////////////////////////////////////////////////
            case MarginTypes.MarginLeftControls:
                thickness = GameController.This.StylesResources.MarginLeftControls;
                break;

            // Built here with a fixed left side of 25 rather than taken from the styles, and
            // allocated anew on each call.
            case MarginTypes.MarginLeftWindowGame:
                thickness = new Thickness(25, 0, 0, 0);
                break;

            case MarginTypes.MarginRightControls:
                thickness = GameController.This.StylesResources.MarginRightControls;
                break;

            case MarginTypes.MarginBottomControls:
                thickness = GameController.This.StylesResources.MarginBottomControls;
                break;

            case MarginTypes.MarginTextVertical:
                thickness = GameController.This.StylesResources.MarginTextVertical;
                break;

            case MarginTypes.MarginTextVerticalSwitched:
                thickness = GameController.This.StylesResources.MarginTextVerticalSwitched;
                break;

            case MarginTypes.MarginTextVerticalVerySmall:
                thickness = GameController.This.StylesResources.MarginTextVerticalVerySmall;
                break;

            case MarginTypes.MarginTextVerticalSmall:
                thickness = GameController.This.StylesResources.MarginTextVerticalSmall;
                break;

            case MarginTypes.MarginTextHorizontal:
                thickness = GameController.This.StylesResources.MarginTextHorizontal;
                break;

            case MarginTypes.MarginTextHorizontalSmall:
                thickness = GameController.This.StylesResources.MarginTextHorizontalSmall;
                break;

            ///////////////////////////////////////
            // MARGINS POUR CEUX AYANT DES SEPARATEURS
            ///////////////////////////////////////
            case MarginTypes.MarginSeparator:
                thickness = GameController.This.StylesResources.MarginSeparator;
                break;

            case MarginTypes.MarginSeparatorRight:
                thickness = GameController.This.StylesResources.MarginSeparatorRight;
                break;

            case MarginTypes.MarginSeparatorVertical:
                thickness = GameController.This.StylesResources.MarginSeparatorVertical;
                break;

            case MarginTypes.MarginSeparatorInPage:
                thickness = GameController.This.StylesResources.MarginSeparatorInPage;
                break;

            case MarginTypes.MarginSeparatorPopUp:
                thickness = GameController.This.StylesResources.MarginSeparatorPopUp;
                break;

            case MarginTypes.MarginSeparatorHorizontal:
                thickness = GameController.This.StylesResources.MarginSeparatorHorizontal;
                break;

            case MarginTypes.MarginSeparatorHorizontalPopup:
                thickness = GameController.This.StylesResources.MarginSeparatorHorizontalPopup;
                break;

            case MarginTypes.MarginSeparatorHorizontalRight:
                thickness = GameController.This.StylesResources.MarginSeparatorHorizontalRight;
                break;

            // Reuses the MarginTopText style value, so changing that style also moves datagrid
            // separators.
            case MarginTypes.MarginSeparatorDatagrid:
                thickness = GameController.This.StylesResources.MarginTopText;
                break;

            ///////////////////////////////////////
            // MARGIN POUR LES CONTROLS QUI SERONT DANS DES DATAGRIDS ET LISTEVIEWS
            ///////////////////////////////////////
            case MarginTypes.MarginCellDatagrid:
                thickness = GameController.This.StylesResources.MarginCellDatagrid;
                break;

            case MarginTypes.MarginColumnDatagrid:
                thickness = GameController.This.StylesResources.MarginColumnDatagrid;
                break;
            case MarginTypes.MarginVertical:
                thickness = GameController.This.StylesResources.MarginVertical;
                break;

        }

        return thickness;
    }

    /// <summary>
    /// Sides print in the order left, top, right, bottom, so new Thickness(10, 4) prints {10, 4,
    /// 10, 4}.
    /// </summary>
    public override string ToString()
    {
        return "{" + this.Left + ", " + this.Top + ", " + this.Right + ", " + this.Bottom + "}";
    }
}
