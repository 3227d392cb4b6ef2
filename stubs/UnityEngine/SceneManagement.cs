// Stand-in for UnityEngine.SceneManagement: the one boot scene, reloaded from its boot object.
namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name { get; internal set; } public int buildIndex { get; internal set; } public bool isLoaded => true; }
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = PlayerLoop.BootType?.Name ?? "" };
        public static void LoadScene(string sceneName) => PlayerLoop.Reload();
        public static void LoadScene(int sceneBuildIndex) => PlayerLoop.Reload();
        public static void LoadScene(string sceneName, LoadSceneMode mode) => PlayerLoop.Reload();
        public static AsyncOperation LoadSceneAsync(string sceneName) { PlayerLoop.Reload(); return new AsyncOperation(); }
    }
}
