// Stand-in for Unity's assets (Texture, Texture2D, Sprite, Material, Mesh, AudioClip...): in memory, blank art.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height) { Resize(width, height); }
        internal override Object Copy() { var t = (Texture2D)base.Copy(); t.pixels = (Color32[])pixels.Clone(); return t; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public bool Resize(int w, int h) { base.width = w; base.height = h; pixels = new Color32[Math.Max(0, w * h)]; return true; }
        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        public void SetPixels32(Color32[] c) => Array.Copy(c, pixels, Math.Min(c.Length, pixels.Length));
        public Color[] GetPixels() => Array.ConvertAll(pixels, p => (Color)p);
        public void SetPixels(Color[] c) { for (int i = 0; i < Math.Min(c.Length, pixels.Length); i++) pixels[i] = c[i]; }
        public Color GetPixel(int x, int y) => x < 0 || y < 0 || x >= width || y >= height ? Color.clear : (Color)pixels[y * width + x];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        // PNG, 8-bit RGBA, rows bottom-up as Unity stores them.
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++) { var p = pixels[y * width + x]; raw.Write(new[] { p.r, p.g, p.b, p.a }, 0, 4); }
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

        // Reads what EncodeToPNG writes (8-bit RGBA or RGB, non-interlaced); other images stay blank at their size.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 33 || data[1] != 'P') return false;
            int w = (int)ReadBE(data, 16), h = (int)ReadBE(data, 20), type = data[25], bpp = type == 6 ? 4 : 3;
            Resize(w, h);
            if (data[24] != 8 || (type != 6 && type != 2) || data[28] != 0) return true;
            var z = new MemoryStream();
            for (int i = 8; i + 8 <= data.Length;)
            {
                int len = (int)ReadBE(data, i); string t = System.Text.Encoding.ASCII.GetString(data, i + 4, 4);
                if (t == "IDAT") z.Write(data, i + 8, len);
                i += 12 + len;
            }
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
            byte[] td = new byte[4 + data.Length]; System.Text.Encoding.ASCII.GetBytes(type, 0, 4, td, 0); data.CopyTo(td, 4);
            s.Write(td, 0, td.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in td) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
            WriteBE(s, ~crc);
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) => tex.LoadImage(data);
        public static byte[] EncodeToPNG(Texture2D tex) => tex.EncodeToPNG();
    }
}

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Sprite() { }
        public Texture2D texture { get; private set; } = new Texture2D(1, 1);
        public Rect rect { get; private set; } = new Rect(0, 0, 1, 1);
        public Vector2 pivot { get; private set; }
        public Bounds bounds => new Bounds();
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
    }

    public struct Bounds { public Vector3 center, size; }

    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }

    public class Material : Object
    {
        readonly System.Collections.Generic.Dictionary<string, object> values = new System.Collections.Generic.Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { foreach (var kv in source.values) values[kv.Key] = kv.Value; }
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetColor(string n, Color c) => values[n] = c;
        public Color GetColor(string n) => values.TryGetValue(n, out object v) ? (Color)v : Color.white;
        public void SetFloat(string n, float f) => values[n] = f;
        public float GetFloat(string n) => values.TryGetValue(n, out object v) ? (float)v : 0f;
        public void SetTexture(string n, Texture t) => values[n] = t;
        public Texture GetTexture(string n) => values.TryGetValue(n, out object v) ? (Texture)v : null;
        internal override Object Copy() => new Material(this) { name = name, shader = shader };
    }

    public sealed class Mesh : Object
    {
        public int subMeshCount { get; set; } = 1;
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public void CombineMeshes(CombineInstance[] combine) => CombineMeshes(combine, true);
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { subMeshCount = mergeSubMeshes ? 1 : combine.Length; }
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) => CombineMeshes(combine, mergeSubMeshes);
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public struct CombineInstance { public Mesh mesh { get; set; } public int subMeshIndex { get; set; } public Matrix4x4 transform { get; set; } }

    public sealed class AudioClip : Object { public float length { get; set; } }
    public sealed class AnimationClip : Object { public float length { get; set; } }
    public class Font : Object { }
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; } = "";
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }
    public class RuntimeAnimatorController : Object { }

    public static class Resources
    {
        public static Object Load(string path) => null;
        public static Object Load(string path, Type type) => null;
        public static T Load<T>(string path) where T : Object => null;
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class AsyncOperation : YieldInstruction { public bool isDone => true; public float progress => 1f; public bool allowSceneActivation { get; set; } = true; }

    // No network here: a request ends at once with an error and no data.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url) { this.url = url; }
        public WWW(string url, WWWForm form) : this(url) { }
        public string url { get; }
        public bool isDone => true;
        public string error => "no network in the engine stand-in";
        public string text => "";
        public byte[] bytes => new byte[0];
        public Texture2D texture => new Texture2D(1, 1);
        public override bool keepWaiting => false;
        public void Dispose() { }
    }
    public class WWWForm { public void AddField(string fieldName, string value) { } public void AddField(string fieldName, int i) { } }
}
