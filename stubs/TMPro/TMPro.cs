// Stand-in for TextMesh Pro: text components keep their text; textInfo lays characters and <link> tags out on a plain grid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264, Left = 513, Center = 514, Right = 516, Justified = 520,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, Midline = 4098, MidlineLeft = 4097, MidlineRight = 4100, MidlineJustified = 4104
    }
    [Flags] public enum TMP_VertexDataUpdateFlags { None = 0, Vertices = 1, Uv0 = 2, Uv2 = 4, Uv4 = 8, Colors32 = 16, All = 255 }
    [Flags] public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64 }
    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate, ScrollRect, Page, Linked }

    public struct TMP_CharacterInfo
    {
        public char character;
        public int index, vertexIndex, materialReferenceIndex, lineNumber;
        public bool isVisible;
        public Vector3 bottomLeft, topLeft, topRight, bottomRight;
    }

    public struct TMP_LinkInfo
    {
        public TMP_Text textComponent;
        public int linkIdFirstCharacterIndex, linkIdLength, linkTextfirstCharacterIndex, linkTextLength;
        internal string id;
        public string GetLinkID() => id;
        public string GetLinkText() { var t = textComponent.textInfo; return new string(t.characterInfo.Skip(linkTextfirstCharacterIndex).Take(linkTextLength).Select(c => c.character).ToArray()); }
    }

    public struct TMP_MeshInfo
    {
        public Mesh mesh;
        public int vertexCount;
        public Vector3[] vertices;
        public Vector2[] uvs0, uvs2;
        public Color32[] colors32;
    }

    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int characterCount, linkCount, lineCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];
        public TMP_MeshInfo[] CopyMeshInfoVertexData() => meshInfo.Select(m => new TMP_MeshInfo
        {
            vertexCount = m.vertexCount, vertices = (Vector3[])m.vertices.Clone(), uvs0 = (Vector2[])m.uvs0.Clone(), uvs2 = (Vector2[])m.uvs2.Clone(), colors32 = (Color32[])m.colors32.Clone()
        }).ToArray();
    }

    public class TMP_FontAsset : UnityEngine.Object { }

    public abstract class TMP_Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36;
        TMP_TextInfo info;
        public virtual string text { get => m_text; set { m_text = value ?? ""; info = null; } }
        public void SetText(string value) => text = value;
        public float fontSize { get => m_fontSize; set { m_fontSize = value; info = null; } }
        public float fontSizeMin { get; set; }
        public float fontSizeMax { get; set; }
        public bool enableAutoSizing { get; set; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public Vector4 margin { get; set; }
        public FontStyles fontStyle { get; set; }
        public TMP_FontAsset font { get; set; }
        public bool richText { get; set; } = true;
        public bool enableWordWrapping { get; set; } = true;
        public TextOverflowModes overflowMode { get; set; }
        public float characterSpacing { get; set; }
        public float lineSpacing { get; set; }
        public Color32 faceColor { get; set; }
        public TMP_TextInfo textInfo { get { if (info == null) ForceMeshUpdate(); return info; } }
        public float minWidth => 0;
        public float minHeight => 0;
        public virtual float preferredWidth => Plain.Split('\n').Max(l => l.Length) * m_fontSize * 0.5f + margin.x + margin.z;
        public virtual float preferredHeight => Plain.Split('\n').Length * m_fontSize * 1.2f + margin.y + margin.w;
        string Plain => richText ? Regex.Replace(m_text, "<[^>]*>", "") : m_text;
        public void UpdateVertexData() { }
        public void UpdateVertexData(TMP_VertexDataUpdateFlags flags) { }
        public void ForceMeshUpdate() => ForceMeshUpdate(false, false);

        // Characters laid out left to right, a line per '\n', from the rect's top-left corner; tags are not characters.
        public void ForceMeshUpdate(bool ignoreActiveState, bool forceTextReparsing)
        {
            var chars = new List<TMP_CharacterInfo>(); var links = new List<TMP_LinkInfo>();
            float w = m_fontSize * 0.5f, h = m_fontSize * 1.2f; Rect r = rectTransform.rect; int line = 0; float x = 0;
            foreach (Match m in Regex.Matches(m_text, richText ? "<link=\"?([^\">]*)\"?>|</link>|<[^>]*>|[\\s\\S]" : "[\\s\\S]"))
            {
                if (m.Value.StartsWith("<link")) { links.Add(new TMP_LinkInfo { textComponent = this, id = m.Groups[1].Value, linkTextfirstCharacterIndex = chars.Count }); continue; }
                if (m.Value == "</link>") { if (links.Count > 0) { var l = links[links.Count - 1]; l.linkTextLength = chars.Count - l.linkTextfirstCharacterIndex; links[links.Count - 1] = l; } continue; }
                if (m.Length > 1) continue;
                float left = r.x + margin.x + x, top = r.y + r.height - margin.y - line * h;
                chars.Add(new TMP_CharacterInfo
                {
                    character = m.Value[0], index = m.Index, vertexIndex = chars.Count * 4, lineNumber = line, isVisible = !char.IsWhiteSpace(m.Value[0]),
                    bottomLeft = new Vector3(left, top - h), topLeft = new Vector3(left, top), topRight = new Vector3(left + w, top), bottomRight = new Vector3(left + w, top - h)
                });
                if (m.Value == "\n") { line++; x = 0; } else x += w;
            }
            int n = chars.Count * 4;
            var mesh = new TMP_MeshInfo { vertexCount = n, vertices = new Vector3[n], uvs0 = new Vector2[n], uvs2 = new Vector2[n], colors32 = Enumerable.Repeat((Color32)color, n).ToArray() };
            for (int i = 0; i < chars.Count; i++) { var c = chars[i]; mesh.vertices[4 * i] = c.bottomLeft; mesh.vertices[4 * i + 1] = c.topLeft; mesh.vertices[4 * i + 2] = c.topRight; mesh.vertices[4 * i + 3] = c.bottomRight; }
            info = new TMP_TextInfo { textComponent = this, characterCount = chars.Count, characterInfo = chars.ToArray(), linkCount = links.Count, linkInfo = links.ToArray(), lineCount = line + 1, meshInfo = new[] { mesh } };
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }

    public static class TMP_TextUtilities
    {
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            Vector3 p = text.rectTransform.InverseTransformPoint(position);
            TMP_TextInfo info = text.textInfo;
            for (int i = 0; i < info.linkCount; i++)
                for (int k = info.linkInfo[i].linkTextfirstCharacterIndex; k < info.linkInfo[i].linkTextfirstCharacterIndex + info.linkInfo[i].linkTextLength; k++)
                {
                    TMP_CharacterInfo c = info.characterInfo[k];
                    if (p.x >= c.bottomLeft.x && p.x <= c.topRight.x && p.y >= c.bottomLeft.y && p.y <= c.topRight.y) return i;
                }
            return -1;
        }
    }
}
