// Stand-in for the embedded web browser component: it keeps the URL it was asked to load, and renders nothing.
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class Browser : MonoBehaviour
    {
        public string Url { get; private set; } = "";
        public void LoadURL(string url, bool force) => Url = url;
        public void Resize(int width, int height) { }
    }
}
