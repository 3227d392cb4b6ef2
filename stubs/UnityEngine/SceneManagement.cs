// Stand-in for UnityEngine.SceneManagement: the one boot scene, loaded again from its boot object.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { public static void LoadScene(string sceneName) => PlayerLoop.Reload(); }
}
