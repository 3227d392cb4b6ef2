// Stand-in for Unity's built-in components (Camera, Canvas, CanvasGroup, renderers, audio, animator, rigidbodies): state only.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay }
    public enum TextAlignment { Left, Center, Right }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first camera on an active object, enabled or not and whatever its tag; Unity's
        /// Camera.main is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { foreach (Camera c in EngineCore.Live<Camera>()) return c; return null; } }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// Ignores the camera's transform and projection: world units map one to one to pixels
        /// around the screen centre.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z);
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = { new Material() };
        public Material material { get => m_Materials.Length > 0 ? m_Materials[0] : null; set => m_Materials = new[] { value }; }
        public Material[] materials { get => m_Materials; set => m_Materials = value; }
        public Material[] sharedMaterials { get => m_Materials; set => m_Materials = value; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh mesh { get => m_Mesh ?? (m_Mesh = new Mesh()); set => m_Mesh = value; }
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public void Play() { }
        public void PlayDelayed(float delay) { }
        public void Pause() { }
        public void UnPause() { }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime => 1f;
        public bool IsName(string name) => state == name;
    }
    public struct AnimatorClipInfo { public AnimationClip clip => new AnimationClip(); }

    // Keeps the state asked for; every animation counts as played to its end.
    public class Animator : Behaviour
    {
        string state = "";
        public float speed { get; set; } = 1f;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new[] { new AnimatorClipInfo() };
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public bool detectCollisions { get; set; } = true;
        public void MovePosition(Vector3 p) => position = p;
        public void MoveRotation(Quaternion q) => transform.rotation = q;
    }
    public class Rigidbody2D : Component
    {
        public Vector2 position { get => transform.position; set => transform.position = value; }
        public void MovePosition(Vector2 p) => position = p;
    }
}
