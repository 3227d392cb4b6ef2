/*
 * Holds the UI's shared look in one component: colors, sizes, margins, paddings and cursor
 * textures, set as Inspector fields with code defaults. RecupColor reads a palette of 21 colors
 * from an XML file beside the application and hands them to Couleurs.InitialiserTableau. SetCursor
 * swaps the system mouse cursor for one of the textures, sets a hotspot to match, and records the
 * requested state in _currentCursor. GetFontSizeFromType turns a FontSizes value into one of the
 * pixel sizes stored here, so callers pick a role rather than a number.
 */
using Assets.Scripts;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// As a MonoBehaviour, its public fields are serialized by Unity, so values saved in the scene or
/// prefab replace the initializers written here; editing a default in code does not change an
/// instance that is already saved.
/// </summary>
public class Styles : MonoBehaviour {
    #region Colors

    [Space, Header("Blocs")]
    public Color ColorBlocsBackground;
    public Color ColorBlocsGameBackground;
    /// <summary>
    /// White with zero alpha, so anything drawn with it is fully transparent whatever its RGB.
    /// </summary>
    public Color TransparentColor = new Color(1f, 1f, 1f, 0f);

    [Space, Header("Buttons")]
    public Color ButtonBackground;
    public Color ColorButtonNormal;
    public Color ColorTextButtonNormal;
    public Color ColorButtonHover;
    public Color ColorTextButtonHover;
    public Color ColorButtonPressed;
    public Color ColorTextButtonPressed;
    public Color ColorButtonDisabled;
    public Color ColorTextButtonDisabled;

    [Space]
    public Color ColorButtonValidateNormal;
    public Color ColorTextButtonValidateNormal;
    public Color ColorButtonValidateHover;
    public Color ColorTextButtonValidateHover;
    public Color ColorButtonValidatePressed;
    public Color ColorTextButtonValidatePressed;
    public Color ColorButtonValidateDisabled;
    public Color ColorTextButtonValidateDisabled;

    [Space]
    public Color ColorButtonNextDayNormal;
    public Color ColorTextButtonNextDayNormal;
    public Color ColorButtonNextDayHover;
    public Color ColorTextButtonNextDayHover;
    public Color ColorButtonNextDayPressed;
    public Color ColorTextButtonNextDayPressed;
    public Color ColorButtonNextDayDisabled;
    public Color ColorTextButtonNextDayDisabled;

    [Space]
    public Color ColorButtonRedNormal;
    public Color ColorTextButtonRedNormal;
    public Color ColorButtonRedHover;
    public Color ColorTextButtonRedHover;
    public Color ColorButtonRedPressed;
    public Color ColorTextButtonRedPressed;
    public Color ColorButtonRedDisabled;
    public Color ColorTextButtonRedDisabled;

    public float ButtonWidth;

    [Space, Header("Charts Colors")]
    public Color PercentageChartBackgroundColor;

    [Space, Header("Basic Colors")]
    public Color ColorGreen;
    public Color ColorCyan;
    public Color ColorYellow;
    public Color ColorOrange;
    public Color ColorRed;
    public Color ColorGreenOpacity;
    public Color ColorCyanOpacity;
    public Color ColorYellowOpacity;
    public Color ColorOrangeOpacity;
    public Color ColorRedOpacity;
    public Color ColorGreenIntermediateOpacity;
    public Color ColorRedIntermediateOpacity;
    public Color ColorYellowIntermediateOpacity;
    public Color ColorWhite;

    [Space]
    [Header("Comboboxes")]
    public float ComboBoxWidth;
    public float ComboBoxSmallWidth;
    public Color ComboBoxBackground;
    public Color ComboBoxBackgroundPopup;

    [Space, Header("Cursors")]
    public CursorState _currentCursor;
    public Texture2D handCursor;
    public Texture2D waitCursor;
    public Texture2D textCursor;
    public Texture2D resizeTopLeftCursor;
    public Texture2D resizeTopRightCursor;
    public Texture2D resizeHorizontalCursor;
    public Texture2D resizeVerticalCursor;
    public Texture2D MoveCursor;
    public Texture2D PipetteCursor;
    public float DatagridMarginBetweenColumns;

    [Space, Header("Hyperlinks")]
    public Color HyperlinkNormal;
    public Color HyperlinkHover;
    public Color HyperlinkPressed;

    public Color HyperlinkTeamNormal;
    public Color HyperlinkTeamHover;
    public Color HyperlinkTeamPressed;

    [Space, Header("Maps")]
    public Color ColorCountryMap;
    public Color ColorBorderCountryMap;
    public Color ColorCountryMapDisabled;
    public Color ColorCountryMapHover;

    [Space, Header("Sliders")]
    public Color ColorSlider;
    public Color ColorNonFilledSlider;

    [Space, Header("Scrollbars")]
    public Color ColorBackgroundScrollbar;
    public Color ColorScrollbarNormal;

    [Space, Header("Separators")]
    public Color ColorSeparators;

    [Space, Header("Tabcontrols")]
    public Color TabcontrolHeaderBackground;

    [Space]
    [Header("Texts")]
    public Color ColorText;
    public Color ColorTextSwitched;
    public Color ColorTextGames;

    [Space, Header("Textboxes")]
    public Color TextBoxColorPlaceholder;

    #endregion

    [Space, Header("Background")]
    public Color ColorBackgroundBehindPopup = new Color(0, 32, 56, 153);

    public float DurationChartAnimations = 50f;

    [Space, Header("Line chart settings")]
    public float LineChart_WidthLine = 3f;

    public float ComboBoxMaxWidthImage = 25f;
    public float ComboBoxMaxHeightImage = 25f;

    [Space, Header("Datagrid")]
    public Color DatagridRowBackground = new Color(255, 255, 255, 0);
    public Color DatagridRowBackgroundAlternate = new Color(255, 255, 255, 12);
    public float DatagridMarginBetweenRows = 2f;
    public Color DatagridColorRowHover = new Color(26, 191, 217, 102);
    public Color DatagridColorBorderRowSelected = new Color(26, 191, 217);

    [Space, Header("Fonts")]
    public int FontSizeSmall = 12;
    public int FontSizeNormal = 13;
    public int FontSizeBig = 14;
    public int FontSizeVeryBig = 15;
    public int FontSizeScoreGame = 25;

    [Space, Header("Grids")]
    public Color GridRow0 = new Color(255, 255, 255, 0);
    public Color GridRow1 = new Color(255, 255, 255, 12);

    [Space, Header("Logos")]
    public float HauteurMaxLogos = 30f;
    public float HauteurMaxLogosMedium = 25f;
    public float HauteurMaxLogosSmall = 20f;

    [Space, Header("Margins")]
    public int ValeurMargin = 20;
    public int ValeurMarginMin = 10;
    public Thickness Margin = new Thickness(20f);
    public Thickness MarginTop = new Thickness(0f, 20f, 0f, 0f);
    public Thickness MarginVertical = new Thickness(0f, 20f);
    public Thickness MarginLeft = new Thickness(20f, 0f, 0f, 0f);
    public Thickness MarginLeftTop = new Thickness(20f, 20f, 0f, 0f);
    public Thickness MarginRight = new Thickness(0f, 0f, 20f, 0f);
    public Thickness MarginBottom = new Thickness(0f, 0f, 0f, 20f);
    public Thickness MarginHorizontal = new Thickness(20f, 0f);

    public Thickness MarginEcartControlsSmall = new Thickness(5f);
    public Thickness MarginEcartControls = new Thickness(10f);

    public Thickness MarginTopText = new Thickness(0f, 10f, 0f, 0f);
    public Thickness MarginTopTextNegative = new Thickness(0f, -10f, 0f, 0f);
    public Thickness MarginLeftControls = new Thickness(10f, 0f, 0f, 0f);
    public Thickness MarginRightControls = new Thickness(0f, 0f, 10f, 0f);
    public Thickness MarginBottomControls = new Thickness(0f, 0f, 0f, 10f);

    public Thickness MarginTextVertical = new Thickness(0f, 10f);
    public Thickness MarginTextVerticalSwitched = new Thickness(0f, -10f);
    public Thickness MarginTextVerticalVerySmall = new Thickness(0f, 3f);
    public Thickness MarginTextVerticalSmall = new Thickness(0f, 5f);

    public Thickness MarginTextHorizontal = new Thickness(10f, 0f);
    public Thickness MarginTextHorizontalSmall = new Thickness(5f, 0f);

    public Thickness MarginCellDatagrid = new Thickness(3f, 5f, 3f, 5f);
    public Thickness MarginColumnDatagrid = new Thickness(3f, 0f, 3f, 0f);

    public Thickness MarginSeparator = new Thickness(-20f, 10f);
    public Thickness MarginSeparatorRight = new Thickness(0, 10f, -20f, 10f);
    public Thickness MarginSeparatorVertical = new Thickness(0f, 10f);
    public Thickness MarginSeparatorInPage = new Thickness(-20f, 5f);
    public Thickness MarginSeparatorPopUp = new Thickness(-10f, 5f);
    public Thickness MarginSeparatorHorizontal = new Thickness(-20f, 0f);
    public Thickness MarginSeparatorHorizontalPopup = new Thickness(-10f, 0f);
    public Thickness MarginSeparatorHorizontalRight = new Thickness(0, 0f, -20f, 0f);

    [Space, Header("Paddings")]
    public Thickness PaddingBlocs = new Thickness(20f);
    public Thickness PaddingBlocsSmall = new Thickness(10f);
    public Thickness PaddingHeader = new Thickness(20f, 20f, 20f, 0f);
    public Thickness PaddingSousMenus = new Thickness(10f, 10f, 30f, 10f);

    public enum LogoSize {
        Small,
        Medium,
        Normal
    }

    /// <summary>
    /// Fills the shared color table from Includes/couleur.xml. The whole file is loaded into an
    /// XPathDocument, the Couleurs element whose id attribute is 1 is selected, and its children
    /// are read as hex colors in document order. If no such element exists, an empty list is passed
    /// on. A missing file or malformed XML throws before Couleurs.InitialiserTableau is reached.
    /// </summary>
    public void RecupColor() {
        string pathDossierRessources = LibTRANSVERSE.Helper.Utils.RechercherLePathDeLApplication() + @"/Includes/couleur.xml";
        // DTDs in the file are skipped rather than processed, and with no resolver no external
        // entity or schema is fetched.
        XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
        XPathDocument document;
        using(XmlReader reader = XmlReader.Create(pathDossierRessources, settings)) {
            document = new XPathDocument(reader);
        }
        XPathNavigator navigator = document.CreateNavigator();
        string chaine = "//Couleurs[@id='1']";
        XPathNodeIterator it = navigator.Select(navigator.Compile(chaine));
        //Convertir Hexa > RGB
        List<Color> couleurs = new List<Color>();
        // MoveToFirstChild positions on the first child, and each loop turn calls MoveToNext
        // before reading. The first child is therefore never read as a color, and the 21 colors
        // come from the second through twenty-second children. MoveToNext's return value is not
        // checked, so with fewer siblings the navigator stays on the last one and its value is
        // read again.
        if(it.Count != 0) {
            int j = 0;
            it.MoveNext();
            it.Current.MoveToFirstChild();
            while(j < 21) {
                it.Current.MoveToNext();
                String text = Convert.ToString(it.Current.Value);
                // Only the first six characters are used, as RRGGBB pairs: "1ABFD9" gives R=26,
                // G=191, B=217. A value shorter than six characters throws from Substring, and
                // non-hex digits throw FormatException from int.Parse.
                string r = Convert.ToString(text.Substring(0, 2));
                string g = Convert.ToString(text.Substring(2, 2));
                string b = Convert.ToString(text.Substring(4, 2));
                Color col;
                int R = int.Parse(r, NumberStyles.HexNumber);
                int G = int.Parse(g, NumberStyles.HexNumber);
                int B = int.Parse(b, NumberStyles.HexNumber);
                // Alpha is always passed as 255f, on the same 0–255 scale as the parsed channels.
                col = ColorExtensions.GetColorFromValues(R, G, B, 255f);

                couleurs.Add(col);

                j++;
            }
        }

        // The list goes over in file order, so the second child under Couleurs becomes entry 0,
        // the third entry 1, and so on.
        Couleurs.InitialiserTableau(couleurs);
    }

    #region Cursors

    /// <summary>
    /// Passing a null texture in SetCursor restores the platform's standard cursor.
    /// </summary>
    internal void SetDefaultCursor() {
        SetCursor(CursorState.Default);
    }

    /// <summary>
    /// The hotspot vector is the pixel, counted from the texture's top-left, that marks the click
    /// point. For example, (11.5, 11.5) centres it on the move cursor, and (2, 19) puts it 2 pixels
    /// from the left and 19 down on the pipette. Opposite resize directions share one texture
    /// because a diagonal or axis arrow points both ways. Unlisted values fall to the default label
    /// and reset the cursor.
    /// </summary>
    internal void SetCursor(CursorState cursor) {
        switch(cursor) {
            case CursorState.Default:
            default:
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                break;
            case CursorState.Hand:
                Cursor.SetCursor(handCursor, new Vector2(7f, 0f), CursorMode.Auto);
                break;
            case CursorState.TextCursor:
                Cursor.SetCursor(textCursor, new Vector2(7f, 0f), CursorMode.Auto);
                break;
            case CursorState.Wait:
                Cursor.SetCursor(waitCursor, Vector2.zero, CursorMode.Auto);
                break;
            case CursorState.CanBeDragged:
                Cursor.SetCursor(MoveCursor, new Vector2(11.5f, 11.5f), CursorMode.Auto);
                break;
            case CursorState.Pipette:
                Cursor.SetCursor(PipetteCursor, new Vector2(2f, 19f), CursorMode.Auto);
                break;
            case CursorState.ResizeTopLeft:
            case CursorState.ResizeBottomRight:
                Cursor.SetCursor(resizeTopLeftCursor, new Vector2(8.5f, 8.5f), CursorMode.Auto);
                break;
            case CursorState.ResizeTopRight:
            case CursorState.ResizeBottomLeft:
                Cursor.SetCursor(resizeTopRightCursor, new Vector2(8.5f, 8.5f), CursorMode.Auto);
                break;
            case CursorState.ResizeRight:
            case CursorState.ResizeLeft:
                Cursor.SetCursor(resizeHorizontalCursor, new Vector2(11.5f, 4.5f), CursorMode.Auto);
                break;
            case CursorState.ResizeTop:
            case CursorState.ResizeBottom:
                Cursor.SetCursor(resizeVerticalCursor, new Vector2(4.5f, 11.5f), CursorMode.Auto);
                break;
        }
        _currentCursor = cursor;
    }

    #endregion

    /// <summary>
    /// The default label sits among the cases but only runs when no case matches, so any FontSizes
    /// value not listed returns FontSizeNormal. VerySmall has no field of its own and returns
    /// FontSizeSmall, the same as Small.
    /// </summary>
    public int GetFontSizeFromType(FontSizes type) {
        switch(type) {
            case FontSizes.VeryBig:
                return FontSizeVeryBig;
            case FontSizes.Big:
                return FontSizeBig;
            default:
                return FontSizeNormal;
            case FontSizes.Small:
                return FontSizeSmall;
            case FontSizes.VerySmall:
                return FontSizeSmall;
            case FontSizes.ScoreGame:
                return FontSizeScoreGame;
        }
    }
}
