// Stand-in for TextMesh Pro: text components keep their text; textInfo lays characters and <link> tags out on a plain grid.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft = 257, TopJustified = 264, Left = 513, Center = 514, Right = 516, Justified = 520, MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100 }
    public enum TMP_VertexDataUpdateFlags { All = 255 }

    public struct TMP_CharacterInfo
    {
        public char character;
        public int vertexIndex, materialReferenceIndex;
        public Vector3 bottomLeft, topRight;
    }

    public struct TMP_LinkInfo
    {
        public TMP_Text textComponent;
        public int linkTextfirstCharacterIndex, linkTextLength;
        internal string id;
        public string GetLinkID() => id;
        public string GetLinkText() => new string(textComponent.textInfo.characterInfo.Skip(linkTextfirstCharacterIndex).Take(linkTextLength).Select(c => c.character).ToArray());
    }

    public struct TMP_MeshInfo
    {
        public Vector3[] vertices;
        public Vector2[] uvs0, uvs2;
        public Color32[] colors32;
    }

    public class TMP_TextInfo
    {
        public int characterCount, linkCount;
        public TMP_CharacterInfo[] characterInfo;
        public TMP_LinkInfo[] linkInfo;
        public TMP_MeshInfo[] meshInfo;
        public TMP_MeshInfo[] CopyMeshInfoVertexData() => meshInfo.Select(m => new TMP_MeshInfo
        {
            vertices = (Vector3[])m.vertices.Clone(), uvs0 = (Vector2[])m.uvs0.Clone(), uvs2 = (Vector2[])m.uvs2.Clone(), colors32 = (Color32[])m.colors32.Clone()
        }).ToArray();
    }

    // Plain metrics: a character is half the font size wide, a line 1.2 times it high.
    public abstract class TMP_Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] string m_text = "";
        [SerializeField] float m_fontSize = 36;
        TMP_TextInfo info;
        public virtual string text { get => m_text; set { m_text = value ?? ""; info = null; } }
        public float fontSize { get => m_fontSize; set { m_fontSize = value; info = null; } }
        /// <summary>
        /// Has no effect on layout or metrics here; TextMesh Pro would size the font to fit the
        /// rect.
        /// </summary>
        public bool enableAutoSizing { get; set; }
        /// <summary>
        /// Layout ignores it and always starts at the top-left; TextMesh Pro positions the lines by
        /// it.
        /// </summary>
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public Vector4 margin { get; set; }
        public TMP_TextInfo textInfo { get { if (info == null) ForceMeshUpdate(); return info; } }
        string[] Lines => Regex.Replace(m_text, "<[^>]*>", "").Split('\n');
        public virtual float preferredWidth => Lines.Max(l => l.Length) * m_fontSize * 0.5f + margin.x + margin.z;
        public virtual float preferredHeight => Lines.Length * m_fontSize * 1.2f + margin.y + margin.w;
        /// <summary>
        /// Does nothing, so changes made to textInfo.meshInfo reach no mesh; TextMesh Pro uploads
        /// them to the rendered mesh.
        /// </summary>
        public void UpdateVertexData(TMP_VertexDataUpdateFlags flags) { }

        // Characters left to right, a line per '\n', from the rect's top-left corner; tags are not characters.
        public void ForceMeshUpdate()
        {
            var chars = new List<TMP_CharacterInfo>(); var links = new List<TMP_LinkInfo>();
            float w = m_fontSize * 0.5f, h = m_fontSize * 1.2f, x = 0; Rect r = rectTransform.rect; int line = 0;
            foreach (Match m in Regex.Matches(m_text, "<link=\"?([^\">]*)\"?>|</link>|<[^>]*>|[\\s\\S]"))
            {
                if (m.Value.StartsWith("<link")) links.Add(new TMP_LinkInfo { textComponent = this, id = m.Groups[1].Value, linkTextfirstCharacterIndex = chars.Count });
                else if (m.Value == "</link>" && links.Count > 0) { var l = links[links.Count - 1]; l.linkTextLength = chars.Count - l.linkTextfirstCharacterIndex; links[links.Count - 1] = l; }
                else if (m.Length == 1)
                {
                    float left = r.x + margin.x + x, top = r.y + r.height - margin.y - line * h;
                    chars.Add(new TMP_CharacterInfo { character = m.Value[0], vertexIndex = chars.Count * 4, bottomLeft = new Vector3(left, top - h), topRight = new Vector3(left + w, top) });
                    if (m.Value == "\n") { line++; x = 0; } else x += w;
                }
            }
            int n = chars.Count * 4;
            var mesh = new TMP_MeshInfo { vertices = new Vector3[n], uvs0 = new Vector2[n], uvs2 = new Vector2[n], colors32 = Enumerable.Repeat((Color32)color, n).ToArray() };
            for (int i = 0; i < chars.Count; i++) { Vector3 a = chars[i].bottomLeft, b = chars[i].topRight; mesh.vertices[4 * i] = a; mesh.vertices[4 * i + 1] = new Vector3(a.x, b.y); mesh.vertices[4 * i + 2] = b; mesh.vertices[4 * i + 3] = new Vector3(b.x, a.y); }
            info = new TMP_TextInfo { characterCount = chars.Count, characterInfo = chars.ToArray(), linkCount = links.Count, linkInfo = links.ToArray(), meshInfo = new[] { mesh } };
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public static class TMP_TextUtilities
    {
        // The link under a point: the point is brought into the text's own space and tested against each linked character.
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            // The camera is ignored and position is taken as a world point; TextMesh Pro expects a
            // screen point and maps it through the camera.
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
