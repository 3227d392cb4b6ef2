// Stand-in for UnityEngine.GameObject, Component, Behaviour, MonoBehaviour and the coroutine yields: the in-memory object model.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, placeholder, kept, panel;
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        /// <summary>
        /// Every object gets a RectTransform as its first component, unlike Unity, which gives a
        /// plain Transform.
        /// </summary>
        public GameObject(string name) { this.name = name; components.Add(new RectTransform { go = this }); EngineCore.objects.Add(this); }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => EngineCore.SetActive(this, value);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t) => EngineCore.AddComponent(this, t, false);

        // On a blank placeholder (scene data not written) a missing component is added then, filled the same way.
        public T GetComponent<T>() => (T)(Find(typeof(T)) ?? (placeholder ? EngineCore.AddPlaceholder(this, typeof(T)) : null));
        internal object Find(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T found = Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).FirstOrDefault();
            // On a placeholder, a component found on no active object in the tree is added to this
            // object, where Unity returns null.
            return found != null || !placeholder ? found : GetComponent<T>();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent) if (t.gameObject.Find(typeof(T)) is T c) return c;
            // On a placeholder, a component missing from the whole parent chain is added to this
            // object, where Unity returns null.
            return placeholder ? GetComponent<T>() : default(T);
        }
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform c in transform.children.ToArray()) foreach (GameObject g in c.gameObject.Tree(includeInactive)) yield return g;
        }

        /// <summary>
        /// Matches the whole name only, unlike Unity, which also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => EngineCore.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) received |= EngineCore.Call(b, methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public void GetComponents(Type type, List<Component> results) { results.Clear(); results.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c))); }
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool awoken, started, enableCalled;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (go.activeInHierarchy && awoken) { if (value) EngineCore.Enable(this); else EngineCore.Disable(this); } }
        }
        public bool isActiveAndEnabled => m_Enabled && enableCalled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineCore.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => EngineCore.StopCoroutines(c => c == routine);
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine; internal MonoBehaviour owner;
        internal Coroutine wait; internal float until; internal int frame; internal bool done, endOfFrame;
    }
}
