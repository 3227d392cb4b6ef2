// Stand-in for Unity's assets (Texture2D, Sprite, Material, Mesh, AudioClip...) and the web request: in memory, blank art, no network.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    // Pixels row by row from the bottom, as the engine stores them.
    public class Texture2D : Texture
    {
        Color32[] pixels;
        Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height) { Resize(width, height); }
        void Resize(int w, int h) { base.width = w; base.height = h; pixels = new Color32[Math.Max(0, w * h)]; }
        internal override Object Copy() { var t = (Texture2D)base.Copy(); t.pixels = (Color32[])pixels.Clone(); return t; }
        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        /// <summary>
        /// Copies what fits when the lengths differ; Unity rejects an array of the wrong length.
        /// </summary>
        public void SetPixels32(Color32[] c) => Array.Copy(c, pixels, Math.Min(c.Length, pixels.Length));
        public Color[] GetPixels() => Array.ConvertAll(pixels, p => (Color)p);
        public void SetPixels(Color[] c) { for (int i = 0; i < Math.Min(c.Length, pixels.Length); i++) pixels[i] = c[i]; }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        /// <summary>
        /// Does nothing; the pixels live only in this array, where Unity needs Apply to send them
        /// to the GPU.
        /// </summary>
        public void Apply() { }

        // PNG, 8-bit RGBA.
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++) { Color32 p = pixels[y * width + x]; raw.Write(new[] { p.r, p.g, p.b, p.a }, 0, 4); }
            }
            var z = new MemoryStream(); z.WriteByte(0x78); z.WriteByte(0x9C);
            using (var d = new DeflateStream(z, CompressionMode.Compress, true)) raw.WriteTo(d);
            uint s1 = 1, s2 = 0; foreach (byte b in raw.ToArray()) { s1 = (s1 + b) % 65521; s2 = (s2 + s1) % 65521; }
            WriteBE(z, (s2 << 16) | s1);
            var png = new MemoryStream(); png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new MemoryStream(); WriteBE(ihdr, (uint)width); WriteBE(ihdr, (uint)height); ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", ihdr.ToArray()); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Decodes 8-bit RGB/RGBA non-interlaced PNG (what EncodeToPNG writes); another image keeps its size and stays blank.
        public bool LoadImage(byte[] data)
        {
            // Data that does not start like a PNG, JPG included, gives false and leaves the
            // texture as it was; Unity also loads JPG.
            if (data == null || data.Length < 33 || data[1] != 'P') return false;
            int w = (int)ReadBE(data, 16), h = (int)ReadBE(data, 20), type = data[25], bpp = type == 6 ? 4 : 3;
            Resize(w, h);
            if (data[24] != 8 || (type != 6 && type != 2) || data[28] != 0) return true;
            var z = new MemoryStream();
            for (int i = 8; i + 8 <= data.Length; i += 12 + (int)ReadBE(data, i))
                if (Encoding.ASCII.GetString(data, i + 4, 4) == "IDAT") z.Write(data, i + 8, (int)ReadBE(data, i));
            z.Position = 2;
            var raw = new MemoryStream(); using (var d = new DeflateStream(z, CompressionMode.Decompress)) d.CopyTo(raw);
            byte[] r = raw.ToArray(); int stride = w * bpp; var prev = new byte[stride]; var cur = new byte[stride];
            for (int y = 0; y < h && (y + 1) * (stride + 1) <= r.Length; y++)
            {
                int f = r[y * (stride + 1)];
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0, x = r[y * (stride + 1) + 1 + i];
                    int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
                    cur[i] = (byte)(x + (f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0));
                }
                for (int px = 0; px < w; px++) pixels[(h - 1 - y) * w + px] = new Color32(cur[px * bpp], cur[px * bpp + 1], cur[px * bpp + 2], bpp == 4 ? cur[px * bpp + 3] : (byte)255);
                var tmp = prev; prev = cur; cur = tmp;
            }
            return true;
        }

        static uint ReadBE(byte[] d, int i) => (uint)(d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]);
        static void WriteBE(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteBE(s, (uint)data.Length);
            byte[] td = new byte[4 + data.Length]; Encoding.ASCII.GetBytes(type, 0, 4, td, 0); data.CopyTo(td, 4);
            s.Write(td, 0, td.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in td) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
            WriteBE(s, ~crc);
        }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }
        public Texture2D texture { get; private set; } = new Texture2D(1, 1);
        /// <summary>
        /// Keeps only the texture: rect, pivot and pixelsPerUnit are dropped.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) => new Sprite { texture = texture };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Color color { get => values.TryGetValue("_Color", out object v) ? (Color)v : Color.white; set => SetColor("_Color", value); }
        public void SetColor(string n, Color c) => values[n] = c;
        public void SetFloat(string n, float f) => values[n] = f;
        public float GetFloat(string n) => values.TryGetValue(n, out object v) ? (float)v : 0f;
        public void SetTexture(string n, Texture t) => values[n] = t;
        internal override Object Copy() { var m = new Material { name = name }; foreach (var kv in values) m.values[kv.Key] = kv.Value; return m; }
    }

    public sealed class Mesh : Object
    {
        public int subMeshCount { get; set; } = 1;
        /// <summary>
        /// Only sets subMeshCount; no geometry is combined, where Unity merges the meshes' vertices
        /// into this one.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true) => subMeshCount = mergeSubMeshes ? 1 : combine.Length;
    }

    public struct CombineInstance { public Mesh mesh { get; set; } public int subMeshIndex { get; set; } public Matrix4x4 transform { get; set; } }

    /// <summary>
    /// Settable and 0 until set, as is AnimationClip.length below; in Unity both are read-only and
    /// come from the clip's data.
    /// </summary>
    public sealed class AudioClip : Object { public float length { get; set; } }
    public sealed class AnimationClip : Object { public float length { get; set; } }

    // No network here: a request ends at once with no data.
    public class WWW : IEnumerator, IDisposable
    {
        public WWW(string url) { }
        public Texture2D texture => new Texture2D(1, 1);
        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => false;
        void IEnumerator.Reset() { }
        public void Dispose() { }
    }
}
