// Stand-in for the embedded web browser component: it keeps the URL it was asked to load and its size, and renders nothing.
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class Browser : MonoBehaviour
    {
        public string Url { get; set; } = "";
        public Vector2 Size { get; private set; }
        public void LoadURL(string url, bool force) { if (force || url != Url) Url = url; }
        public void Resize(int width, int height) => Size = new Vector2(width, height);
    }
}
