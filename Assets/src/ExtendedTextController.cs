/*
 * Renders TextMeshPro text with inline clickable hyperlinks, plus colours and font sizes taken
 * from GameController.This.StylesResources. GetXamlHyperlink turns '#word' placeholders and bold
 * markers into TMP link and colour tags. It fills _links so that each TMP link ID is an index into
 * that list, then passes the markup to SetText. ON_TEXT_CHANGED, given the TMP component, caches
 * the vertex data and paints every link in its normal colour. While the pointer is over the
 * component, LateUpdate tracks the hovered link and calls MouseOverLink and MouseLeaveLink to
 * recolour it, fire its callbacks and switch the cursor; OnPointerClick runs the link's click
 * callbacks and then passes the event to the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using System.Runtime.CompilerServices;

/// <summary>
/// Receives pointer enter, exit and click events for its own rect; link hit-testing happens inside
/// those events and in LateUpdate, using the TMP component's textInfo.
/// </summary>
public class ExtendedTextController : UIBehaviour, IPointerEnterHandler, IUIComponent, IPointerExitHandler, 
    IPointerClickHandler, IPointerUpHandler
{
    public FontSizes FontSize = FontSizes.Normal;
    public TextType Type;
    public bool IsUpper;
    public bool IsHighlighted;

    /// <summary>
    /// Filled from the same GameObject in Awake when left unassigned in the inspector; every other
    /// method reads it without a null check except SetText and OnResolutionChanged.
    /// </summary>
    public TextMeshProUGUI m_TextMeshPro;

    private Canvas m_Canvas;
    /// <summary>
    /// Stays null for a screen-space overlay canvas or when no parent canvas exists, which is the
    /// camera value TMP_TextUtilities.FindIntersectingLink expects for overlay UI.
    /// </summary>
    private Camera m_Camera;
    /// <summary>
    /// Set only by OnPointerEnter and OnPointerExit, so LateUpdate does link hit-testing only while
    /// the pointer is inside the rect.
    /// </summary>
    private bool isHoveringObject;

    /// <summary>
    /// TMP link index currently shown in hover colour, or -1 when no link is hovered.
    /// </summary>
    private int m_selectedLink = -1;
    private int m_lastIndex = -1;

    /// <summary>
    /// Plain text as given by the caller, upper-cased when IsUpper is set; it is not read back from
    /// the TMP component.
    /// </summary>
    private string _textWithoutTags = string.Empty;
    public delegate void DimensionChanged(ExtendedTextController text);
    public DimensionChanged OnDimensionChanged;
    public delegate void OnClickText(PointerEventData eventData);

    private bool _isEnabled = true;

    public TextMeshProUGUI TextMeshPro => m_TextMeshPro;

    /// <summary>
    /// Texte sans les balises
    /// </summary>
    public string Text
    {
        get { return _textWithoutTags; }
        // Goes through SetText with its default arguments, so assigning Text also discards the
        // hyperlink table built by GetXamlHyperlink.
        set { SetText(value); }
    }

    /// <summary>
    /// Holds the markup actually displayed, including link and colour tags and the single space
    /// SetText writes for empty input.
    /// </summary>
    public string TextWithTags => m_TextMeshPro.text;

    public Color TextColor
    {
        get { return m_TextMeshPro.color; }
        set { m_TextMeshPro.color = value; }
    }

    public bool IsEnabled
    {
        get { return _isEnabled; }
        // Only stores the flag; RefreshColorText, which reads it, is called only from Awake, so
        // the colour does not follow a later change.
        set { _isEnabled = value; }
    }

    protected override void Awake()
    {
        base.Awake();

        if (m_TextMeshPro == null)
            m_TextMeshPro = gameObject.GetComponent<TextMeshProUGUI>();

		// The camera has to be chosen before any hover or click test, since both pass m_Camera to
		// FindIntersectingLink.
		m_Canvas = gameObject.GetComponentInParent<Canvas>();
		if (m_Canvas == null || m_Canvas.renderMode == RenderMode.ScreenSpaceOverlay)
			m_Camera = null;
		else
			m_Camera = m_Canvas.worldCamera;

        // Without the style resources neither the colour nor the font size is applied, and the
        // text keeps its inspector values.
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            if (!KeepOriginalColor)
                RefreshColorText();

            OnResolutionChanged(Screen.width, Screen.height);
        }
        else
        {
            Debug.Log("GameControllerReference not set, " + name);
        }

        // Forces TMP to rebuild textInfo now, so link and character data are ready before the
        // first hover or click.
        m_TextMeshPro.ForceMeshUpdate();
    }

    /// <summary>
    /// Chooses the text colour from the style resources: enabled Default text uses ColorText and
    /// enabled Title text uses ColorButtonHover. Any other TextType leaves the current colour
    /// unchanged, and disabled text takes ColorTextButtonDisabled whatever its type.
    /// </summary>
    private void RefreshColorText()
    {
        if (IsEnabled)
        {
            switch (Type)
            {
                case TextType.Default:
                    m_TextMeshPro.color = GameController.This.StylesResources.ColorText;
                    break;
                
                case TextType.Title:
                    m_TextMeshPro.color = GameController.This.StylesResources.ColorButtonHover;
                    break;
            }
        }
        else
        {
            m_TextMeshPro.color = GameController.This.StylesResources.ColorTextButtonDisabled;
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (m_TextMeshPro != null)
        {
            // Rebuilds the mesh on re-enable so textInfo matches the current text before hover
            // tests read it again.
            m_TextMeshPro.ForceMeshUpdate();
        }
    }


    protected override void OnDisable()
    {
        base.OnDisable();
    }

    /// <summary>
    /// Copy of the mesh vertex data, taken by ON_TEXT_CHANGED; RestoreCachedVertexAttributes copies
    /// from it and does nothing while it is null.
    /// </summary>
    private
        TMP_MeshInfo[] m_cachedMeshInfoVertexData;

    protected override void OnRectTransformDimensionsChange()
    {
        base.OnRectTransformDimensionsChange();

        // Lets listeners react to a resize of this rect, for example to relayout around the text.
        if (OnDimensionChanged != null)
            OnDimensionChanged(this);
    }

    [SerializeField]
    public bool KeepOriginalFontSize;

    [SerializeField]
    public bool KeepOriginalColor;

    /// <summary>
    /// Static so it can be called with only the TMP component; it finds the controller on the same
    /// GameObject. It copies the mesh vertex data into the cache, then recolours every character of
    /// the first _links.Count TMP links with their non-hover colour. One UpdateVertexData call then
    /// pushes all those colour writes at once. Any exception is reported to Monitoring instead of
    /// being thrown.
    /// </summary>
    public static void ON_TEXT_CHANGED(UnityEngine.Object obj)
    {
        try
        {
            TextMeshProUGUI tmpTextComponent = (TextMeshProUGUI) obj;
        
            ExtendedTextController controller = tmpTextComponent.GetComponent<ExtendedTextController>();

            // Copy vertices
            controller.m_cachedMeshInfoVertexData = tmpTextComponent.textInfo.CopyMeshInfoVertexData();

            if (controller._links != null)
            {
                for (int i = 0; i < controller._links.Count; i++)
                {
                    // Pairs TMP link i with the i-th entry of _links by position, while
                    // GetHyperlinkFromLinkInfo resolves the entry from the parsed link ID.
                    TMP_LinkInfo linkInfo = tmpTextComponent.textInfo.linkInfo[i];
                    Color colorString = GetColorHyperlink(GetHyperlinkFromLinkInfo(controller, linkInfo), false);

                    for (int j = 0; j < linkInfo.linkTextLength; j++)
                    {
                        int index = linkInfo.linkTextfirstCharacterIndex + j;
                        controller.ChangeColorCharacter(tmpTextComponent.textInfo.characterInfo[index], colorString);
                    }
                }
            }

            // Colour writes to meshInfo stay invisible until the vertex data is uploaded again.
            tmpTextComponent.UpdateVertexData(TMP_VertexDataUpdateFlags.All);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, "ExtendedTextController > " + MethodInfoHelper.GetCurrentMethod("ON_TEXT_CHANGED"));
        }
    }

    /// <summary>
    /// Writes one colour into the four vertex colours of a character quad, in the mesh of that
    /// character's material. Nothing is uploaded here; the caller must call UpdateVertexData
    /// afterwards.
    /// </summary>
    private void ChangeColorCharacter(TMP_CharacterInfo character, Color color)
    {
        // Space characters are skipped, so only visible glyphs are recoloured.
        if (character.character.Equals(' '))
            return;
        
        // Get the index of the material / sub text object used by this character.
        int meshIndex = character.materialReferenceIndex;

        // Get the index of the first vertex of this character.
        int vertexIndex = character.vertexIndex;

        Color32[] vertexColors = m_TextMeshPro.textInfo.meshInfo[meshIndex].colors32;

        Color32 c = color;
        vertexColors[vertexIndex + 0] = c;
        vertexColors[vertexIndex + 1] = c;
        vertexColors[vertexIndex + 2] = c;
        vertexColors[vertexIndex + 3] = c;
    }

    /// <summary>
    /// Runs each frame after other updates and compares the link under the mouse with
    /// m_selectedLink. Moving straight from one link to another leaves the old one before entering
    /// the new one; moving off all links leaves the current one and resets the index to -1. The
    /// mesh is re-uploaded only when the hovered link changes.
    /// </summary>
    void LateUpdate()
    {
        if (isHoveringObject)
        {
            int linkIndex = TMP_TextUtilities.FindIntersectingLink(m_TextMeshPro, Input.mousePosition, m_Camera);
            if (linkIndex != -1)
            {
                if (m_selectedLink != linkIndex && m_selectedLink != -1)
                {
                    // restore the old link
                    MouseLeaveLink(m_selectedLink);
                }
                if (m_selectedLink != linkIndex)
                {
                    // set the new link
                    m_selectedLink = linkIndex;
                    MouseOverLink(m_selectedLink);
                    m_TextMeshPro.UpdateVertexData(TMP_VertexDataUpdateFlags.All);
                }
            }
            else if (m_selectedLink != -1)
            {
                MouseLeaveLink(m_selectedLink);

                m_selectedLink = -1;
                m_TextMeshPro.UpdateVertexData(TMP_VertexDataUpdateFlags.All);
            }
        }
        else if (m_lastIndex != -1)
        {
            // Runs only when the pointer is outside the rect and a character index was recorded,
            // and then clears the index so the restore happens once.
            RestoreCachedVertexAttributes(m_lastIndex);
            m_lastIndex = -1;
        }
    }

    /// <summary>
    /// Links that received a TMP link tag; the position in this list is the numeric ID written into
    /// the tag, and GetHyperlinkFromLinkInfo reads it back. SetText clears it unless deleteLinks is
    /// false.
    /// </summary>
    private List<AffichageDesHyperlinks> _links;

    /// <summary>
    /// Converts the marked-up string texte into TMP rich text and shows it, or appends it to the
    /// current text when addText is true. Every '#word' token in texte is swapped for the
    /// replacement text of the matching entry in links, wrapped in a link tag. With addText the
    /// existing _links list is kept, so new IDs continue from the current count and older links
    /// stay clickable. Exceptions are reported to Monitoring together with the caller's member and
    /// file names and the input text.
    /// </summary>
    public void GetXamlHyperlink(string texte, List<AffichageDesHyperlinks> links = null, bool addText = false,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "")
    {
        try
        {
            m_selectedLink = -1;
            // A fresh list for replaced text means link IDs restart at "0", matching the link tags
            // that are about to be written.
            if (!addText || _links == null)
                _links = new List<AffichageDesHyperlinks>();

            if (texte == null || texte.Length == 0)
            {
                SetText(null, false, true);
                _textWithoutTags += string.Empty;
            }

            string replacedText = texte;
            // <BR> becomes a line break, and spaced or upper-case bold markers are all normalised
            // to <Bold> first, so the next two replacements cover every form.
            replacedText = replacedText.Replace("<BR>", "\r\n");
            
            replacedText = replacedText.Replace("<BOLD>", "<Bold>");
            replacedText = replacedText.Replace("</BOLD>", "</Bold>");
            replacedText = replacedText.Replace("< BOLD>", "<Bold>");
            replacedText = replacedText.Replace("</ BOLD>", "</Bold>");
            replacedText = replacedText.Replace("< Bold>", "<Bold>");
            replacedText = replacedText.Replace("</ Bold>", "</Bold>");

            // Bold text becomes a TMP bold tag plus a fixed colour tag, closed in reverse order by
            // </color></b>.
            replacedText = replacedText.Replace("<Bold>", "<b><#FF6A00>");
            replacedText = replacedText.Replace("</Bold>", "</color></b>");

            if (links != null && links.Count > 0)
            {
                List<string> hyper = new List<string>();
                // Collects the '#word' placeholders in order of appearance, for example "#shop"
                // and "#bag" from "Go to #shop or #bag". Duplicates are kept, so the same word
                // found twice gives two entries.
                foreach (Match match in Regex.Matches(texte, @"(\#\w+)"))
                {
                    hyper.Add(match.Groups[1].Value);
                }

                // When the placeholder order already equals the order of TexteARemplacer in links,
                // no reordering is needed.
                var dd = links.Select(p => p.TexteARemplacer).ToList();
                if (hyper.SequenceEqual(dd))
                {
                }
                else
                {
                    // Swaps entries of links, in place and visible to the caller, until position i
                    // holds the link for placeholder i. A mismatched link is swapped with the
                    // index of the placeholder in wtouch, the TexteARemplacer list taken before
                    // any swap. The passes are capped at 500, so the loop always ends.
                    var wtouch = dd;
                    bool taretou = false;
                    int deplazeconut = 0;
                    while (!taretou && deplazeconut < 500)
                    {
                        taretou = true;
                        deplazeconut++;
                        for (int i = 0; i < hyper.Count; i++)
                        {
                            if (hyper[i] != links[i].TexteARemplacer)
                            {
                                int indexToSwap = 0;
                                for (int b = 0; b < wtouch.Count; b++)
                                {
                                    if (wtouch[b] == hyper[i])
                                    {
                                        indexToSwap = b;
                                        break;
                                    }
                                }
                                var elmentToSwap = links[i];
                                links[i] = links[indexToSwap];
                                links[indexToSwap] = elmentToSwap;
                                taretou = false;
                            }
                        }
                    }
                }

                // Walks the placeholders from last to first, so with "#shop" then "#bag" the
                // "#bag" link gets ID "0" and "#shop" gets ID "1".
                for (int i = hyper.Count - 1; i >= 0; i--)
                {
                    AffichageDesHyperlinks link = links[i];
                    
                    string temp = string.Empty;
                    // Only a link with a LeftClick handler and non-empty replacement text gets a
                    // tag and an entry in _links; for any other link the placeholder is replaced
                    // by an empty string.
                    if (link.LeftClick != null && link.TexteRemplacement.Length > 0)
                    {
                        link.LinkID = _links.Count.ToString();
                        temp = "<link=\"" + link.LinkID + "\">" + link.TexteRemplacement + "</link>";
                        _links.Add(link);
                    }

                    // String.Replace swaps every occurrence of the placeholder, not only the one
                    // at position i.
                    replacedText = replacedText.Replace(hyper[i], temp);
                }
            }

            if (!addText)
            {
                // deleteLinks is false so the _links just built survive, and
                // replaceTextWithoutTags is false so the plain text is set from texte on the next
                // line.
                SetText(replacedText, false, false);
                _textWithoutTags = IsUpper ? texte.ToUpper() : texte;
            }
            else
            {
                // Appends to the markup already shown, which keeps the tags of earlier links next
                // to the new ones.
                SetText(m_TextMeshPro.text + replacedText, false, false);
                _textWithoutTags += IsUpper ? texte.ToUpper() : texte;
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, "Utils > " + MethodInfoHelper.GetCurrentMethod("GetXamlHyperlink") + ">" + memberName + ">" + sourceFilePath + "---" + texte); 
        }
    }

    /// <summary>
    /// Displays txt, upper-cased when IsUpper is set; null or empty input shows a single space.
    /// ForceMeshUpdate runs right away, so link and character info match the new text before any
    /// hover or click. By default it also resets the plain text and drops the link table.
    /// </summary>
    public void SetText(string txt = "", bool replaceTextWithoutTags = true, bool deleteLinks = true)
    {
        if(deleteLinks)
            _links = null;
            
        if (m_TextMeshPro != null)
        {
            if (txt != null && txt.Length > 0)
            {
                m_TextMeshPro.text = IsUpper ? txt.ToUpper() : txt;
            }
            else
            {
                // A single space is written instead of an empty string, while the plain text below
                // still becomes empty for null input.
                m_TextMeshPro.text = " ";
            }

            m_TextMeshPro.ForceMeshUpdate();
        }

        if (replaceTextWithoutTags)
        {
            if (txt != null)
                _textWithoutTags = IsUpper ? txt.ToUpper() : txt;
            else
                _textWithoutTags = string.Empty;            
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isHoveringObject = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaves the hovered link at once instead of waiting for LateUpdate, which no longer tests
        // links once isHoveringObject is false.
        isHoveringObject = false;
        if (m_selectedLink != -1)
            MouseLeaveLink(m_selectedLink);
        m_selectedLink = -1;
        m_TextMeshPro.UpdateVertexData(TMP_VertexDataUpdateFlags.All);
    }
    
    /// <summary>
    /// Fires the link's MouseLeave callback, repaints its characters in the non-hover colour and
    /// restores the default cursor. The caller still has to call UpdateVertexData for the colours
    /// to appear.
    /// </summary>
    private void MouseLeaveLink(int index)
    {
        // Indices past the current linkInfo array are ignored, which covers a link that vanished
        // because the text changed during the hover.
        if (index < -1 || index >= m_TextMeshPro.textInfo.linkInfo.Length)
            return;
        
        TMP_LinkInfo link = m_TextMeshPro.textInfo.linkInfo[index];

        var hyperlinkInfo = GetHyperlinkFromLinkInfo(this, link);
        if(hyperlinkInfo.MouseLeave != null)
            hyperlinkInfo.MouseLeave(this.transform as RectTransform, this, hyperlinkInfo.Tag);

        Color colorString = GetColorHyperlink(GetHyperlinkFromLinkInfo(this, link), false);

        for (int j = 0; j < link.linkTextLength; j++)
        {
            int index2 = link.linkTextfirstCharacterIndex + j;
            ChangeColorCharacter(m_TextMeshPro.textInfo.characterInfo[index2], colorString);
        }

        GameController.This.StylesResources.SetDefaultCursor();
    }

    /// <summary>
    /// Paints the hovered link in its hover colour and passes the MouseEnter callback the
    /// world-space bottom-left and top-right corners of the link's first character. The hand cursor
    /// is set only when the link is enabled, but disabled links are still recoloured.
    /// </summary>
    private void MouseOverLink(int index)
    {
        TMP_LinkInfo link = m_TextMeshPro.textInfo.linkInfo[index];

        var hyperlinkInfo = GetHyperlinkFromLinkInfo(this, link);

        Color colorString = GetColorHyperlink(hyperlinkInfo, true);
        Vector3 bl = Vector3.zero, tr = Vector3.zero;
        for (int j = 0; j < link.linkTextLength; j++)
        {
            int index2 = link.linkTextfirstCharacterIndex + j;

            // Only the first character sets the corners, so for a link spread over two lines the
            // rectangle covers only that first glyph.
            if (j == 0)
            {
                bl = transform.TransformPoint(m_TextMeshPro.textInfo.characterInfo[index2].bottomLeft);
                tr = transform.TransformPoint(m_TextMeshPro.textInfo.characterInfo[index2].topRight);
            }

            ChangeColorCharacter(m_TextMeshPro.textInfo.characterInfo[index2], colorString);
        }

        if (hyperlinkInfo.MouseEnter != null)
            hyperlinkInfo.MouseEnter(link.textComponent.transform as RectTransform, new Vector3[] {bl, tr},
                hyperlinkInfo.Tag);

        if(hyperlinkInfo.IsEnabled)
            GameController.This.StylesResources.SetCursor(CursorState.Hand);
    }

    /// <summary>
    /// Picks a link colour from its Style and state, checked in this order: disabled, then hovered,
    /// then normal. A disabled link of any style not listed, such as Team, falls to ColorText
    /// through default. In the hovered and normal states an unlisted style leaves Color.clear.
    /// </summary>
    private static Color GetColorHyperlink(AffichageDesHyperlinks link, bool isOver)
    {
        Color color = Color.clear;
        if (!link.IsEnabled)
        {
            
            switch (link.Style)
            {
                case HyperlinkStyle.Default:
                default:
                    color = GameController.This.StylesResources.ColorText;
                    break;
                case HyperlinkStyle.Green:
                    color = GameController.This.StylesResources.ColorButtonValidateDisabled;
                    break;
                case HyperlinkStyle.Red:
                    color =GameController.This.StylesResources.ColorButtonRedDisabled;
                    break;
                case HyperlinkStyle.Button:
                    color = GameController.This.StylesResources.ColorTextButtonDisabled;
                    break;
            }
        }
        else if(isOver)
        {
            switch (link.Style)
            {
                case HyperlinkStyle.Default:
                    color = GameController.This.StylesResources.HyperlinkHover;
                    break;
                case HyperlinkStyle.Button:
                    color = GameController.This.StylesResources.ColorTextButtonHover;
                    break;
                case HyperlinkStyle.Green:
                    color = GameController.This.StylesResources.ColorButtonValidateHover;
                    break;
                case HyperlinkStyle.Red:
                    color = GameController.This.StylesResources.ColorButtonRedHover;
                    break;
                case HyperlinkStyle.Team:
                    color = GameController.This.StylesResources.HyperlinkTeamHover;
                    break;
            }
        }
        else
        {
            switch (link.Style)
            {
                case HyperlinkStyle.Default:
                    color =GameController.This.StylesResources.HyperlinkNormal;
                    break;
                case HyperlinkStyle.Button:
                    color =GameController.This.StylesResources.ColorTextButtonNormal;
                    break;
               case HyperlinkStyle.Green:
                    color =GameController.This.StylesResources.ColorButtonValidateNormal;
                    break;
                 case HyperlinkStyle.Red:
                    color =GameController.This.StylesResources.ColorButtonRedNormal;
                    break;
                case HyperlinkStyle.Team:
                    color = GameController.This.StylesResources.HyperlinkTeamNormal;
                    break;
            }
        }

        return color;
    }

    /// <summary>
    /// The TMP link ID is the decimal index written by GetXamlHyperlink; a non-numeric ID throws
    /// FormatException, and an index at or past _links.Count throws ArgumentOutOfRangeException.
    /// </summary>
    private static AffichageDesHyperlinks GetHyperlinkFromLinkInfo(ExtendedTextController controller, TMP_LinkInfo linkInfo)
    {
        int idLink = int.Parse(linkInfo.GetLinkID());
        return controller._links[idLink];
    }

    /// <summary>
    /// Runs the Left or Right click callback of an enabled link under the mouse; other buttons and
    /// disabled links do nothing. The event is then always passed to the parent, whether a link was
    /// hit or not.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        // Uses Input.mousePosition rather than eventData.position, with the same camera rule as
        // the hover test in LateUpdate.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(m_TextMeshPro, Input.mousePosition, m_Camera);

        if (linkIndex != -1)
        {
            TMP_LinkInfo linkInfo = m_TextMeshPro.textInfo.linkInfo[linkIndex];

            var hyperlinkInfo = GetHyperlinkFromLinkInfo(this, linkInfo);

            if (hyperlinkInfo.IsEnabled)
            {
                switch (eventData.button)
                {
                    case PointerEventData.InputButton.Left:
                        hyperlinkInfo.LeftClick?.Invoke(this.transform as RectTransform, this, hyperlinkInfo.Tag);
                        break;
                    case PointerEventData.InputButton.Right:
                        hyperlinkInfo.RightClick?.Invoke(this.transform as RectTransform, this, hyperlinkInfo.Tag);
                        break;
                }
            }
        }

        // Passes the click to the parent's first IPointerClickHandler, so a button or other
        // clickable container around the text still reacts to clicks on it.
        Transform parent = transform.parent;
        if (parent != null)
        {
            var pointer = parent.GetComponent<IPointerClickHandler>();
            if (pointer != null)
            {
                pointer.OnPointerClick(eventData);
            }
            else
            {
                // Reached only when the parent has no IPointerClickHandler.
                var toggle = parent.GetComponent<Toggle>();
                if (toggle != null)
                {
                    toggle.isOn = !toggle.isOn;
                }
            }
        }
    }
    
    public void OnPointerUp(PointerEventData eventData)
    {

    }

    /// <summary>
    /// Ignores the new width and height; it only reapplies the font size, and only once the style
    /// resources and the TMP component exist.
    /// </summary>
    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        if (GameController.This != null && GameController.This.StylesResources != null && m_TextMeshPro != null)
        {
            RefreshFontSize();
        }
    }

    /// <summary>
    /// Sets the TMP font size from the style resources for the FontSize category, unless
    /// KeepOriginalFontSize keeps the inspector value.
    /// </summary>
    public void RefreshFontSize()
    {
        if (!KeepOriginalFontSize)
        {
            m_TextMeshPro.fontSize = (float)GameController.This.StylesResources.GetFontSizeFromType(FontSize);
        }
    }

    public ComponentPriority Priority => ComponentPriority.Low;

    /// <summary>
    /// Copies positions, colours, UV0 and UV2 of the character's four vertices from the cached mesh
    /// data back into the live mesh, then uploads the vertex data. The last quad of the same mesh
    /// is restored as well. It does nothing for index -1, for an index at or past characterCount,
    /// or before ON_TEXT_CHANGED has filled the cache; exceptions are reported to Monitoring.
    /// </summary>
    private void RestoreCachedVertexAttributes(int index)
    {
        try
        {
            if (index == -1 || m_cachedMeshInfoVertexData == null || index > m_TextMeshPro.textInfo.characterCount - 1) return;

            int materialIndex = m_TextMeshPro.textInfo.characterInfo[index].materialReferenceIndex;

            int vertexIndex = m_TextMeshPro.textInfo.characterInfo[index].vertexIndex;

            // Restore Vertices
            // -----------------
            Vector3[] src_vertices = m_cachedMeshInfoVertexData[materialIndex].vertices;
            Vector3[] dst_vertices = m_TextMeshPro.textInfo.meshInfo[materialIndex].vertices;

            dst_vertices[vertexIndex + 0] = src_vertices[vertexIndex + 0];
            dst_vertices[vertexIndex + 1] = src_vertices[vertexIndex + 1];
            dst_vertices[vertexIndex + 2] = src_vertices[vertexIndex + 2];
            dst_vertices[vertexIndex + 3] = src_vertices[vertexIndex + 3];

            // Restore Vertex Colors
            // ----------------------
            Color32[] src_vertexColors = m_TextMeshPro.textInfo.meshInfo[materialIndex].colors32;
            Color32[] dst_vertexColors = m_cachedMeshInfoVertexData[materialIndex].colors32;

            src_vertexColors[vertexIndex + 0] = dst_vertexColors[vertexIndex + 0];
            src_vertexColors[vertexIndex + 1] = dst_vertexColors[vertexIndex + 1];
            src_vertexColors[vertexIndex + 2] = dst_vertexColors[vertexIndex + 2];
            src_vertexColors[vertexIndex + 3] = dst_vertexColors[vertexIndex + 3];

            // Restore UV0's
            // --------------
            Vector2[] src_uv0 = m_cachedMeshInfoVertexData[materialIndex].uvs0;
            Vector2[] dst_uv0 = m_TextMeshPro.textInfo.meshInfo[materialIndex].uvs0;

            dst_uv0[vertexIndex + 0] = src_uv0[vertexIndex + 0];
            dst_uv0[vertexIndex + 1] = src_uv0[vertexIndex + 1];
            dst_uv0[vertexIndex + 2] = src_uv0[vertexIndex + 2];
            dst_uv0[vertexIndex + 3] = src_uv0[vertexIndex + 3];

            // Restore UV2's
            // --------------
            Vector2[] src_uv2 = m_cachedMeshInfoVertexData[materialIndex].uvs2;
            Vector2[] dst_uv2 = m_TextMeshPro.textInfo.meshInfo[materialIndex].uvs2;

            dst_uv2[vertexIndex + 0] = src_uv2[vertexIndex + 0];
            dst_uv2[vertexIndex + 1] = src_uv2[vertexIndex + 1];
            dst_uv2[vertexIndex + 2] = src_uv2[vertexIndex + 2];
            dst_uv2[vertexIndex + 3] = src_uv2[vertexIndex + 3];

            // RESTORING LAST CHARACTER JUST IN CASE
            int lastVertexIndex = (src_vertices.Length / 4 - 1) * 4;

            dst_vertices[lastVertexIndex + 0] = src_vertices[lastVertexIndex + 0];
            dst_vertices[lastVertexIndex + 1] = src_vertices[lastVertexIndex + 1];
            dst_vertices[lastVertexIndex + 2] = src_vertices[lastVertexIndex + 2];
            dst_vertices[lastVertexIndex + 3] = src_vertices[lastVertexIndex + 3];

            dst_vertexColors = m_cachedMeshInfoVertexData[materialIndex].colors32;
            src_vertexColors = m_TextMeshPro.textInfo.meshInfo[materialIndex].colors32;

            src_vertexColors[lastVertexIndex + 0] = dst_vertexColors[lastVertexIndex + 0];
            src_vertexColors[lastVertexIndex + 1] = dst_vertexColors[lastVertexIndex + 1];
            src_vertexColors[lastVertexIndex + 2] = dst_vertexColors[lastVertexIndex + 2];
            src_vertexColors[lastVertexIndex + 3] = dst_vertexColors[lastVertexIndex + 3];

            src_uv0 = m_cachedMeshInfoVertexData[materialIndex].uvs0;
            dst_uv0 = m_TextMeshPro.textInfo.meshInfo[materialIndex].uvs0;
            dst_uv0[lastVertexIndex + 0] = src_uv0[lastVertexIndex + 0];
            dst_uv0[lastVertexIndex + 1] = src_uv0[lastVertexIndex + 1];
            dst_uv0[lastVertexIndex + 2] = src_uv0[lastVertexIndex + 2];
            dst_uv0[lastVertexIndex + 3] = src_uv0[lastVertexIndex + 3];

            src_uv2 = m_cachedMeshInfoVertexData[materialIndex].uvs2;
            dst_uv2 = m_TextMeshPro.textInfo.meshInfo[materialIndex].uvs2;
            dst_uv2[lastVertexIndex + 0] = src_uv2[lastVertexIndex + 0];
            dst_uv2[lastVertexIndex + 1] = src_uv2[lastVertexIndex + 1];
            dst_uv2[lastVertexIndex + 2] = src_uv2[lastVertexIndex + 2];
            dst_uv2[lastVertexIndex + 3] = src_uv2[lastVertexIndex + 3];

            m_TextMeshPro.UpdateVertexData(TMP_VertexDataUpdateFlags.All);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, "ExtendedTextController > " + MethodInfoHelper.GetCurrentMethod("RestoreCachedVertexAttributes"));
        }
    }
}

/// <summary>
/// [Serializable] lets Unity serialize a group of controllers as a field of another component.
/// </summary>
[Serializable]
public class ExtendedTextControllerArray
{
    public ExtendedTextController[] texts;
}
