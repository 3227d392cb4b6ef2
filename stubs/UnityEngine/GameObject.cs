// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour: the in-memory object model.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, placeholder, kept;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) { this.name = name; components.Add(new RectTransform { go = this }); EngineCore.objects.Add(this); }
        public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool isStatic { get; set; }
        public void SetActive(bool value) => EngineCore.SetActive(this, value);
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t) => EngineCore.AddComponent(this, t, false);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t) => (Component)Find(t) ?? (placeholder ? EngineCore.AddPlaceholder(this, t) : null);
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public bool TryGetComponent<T>(out T c) { c = (T)Find(typeof(T)); return c != null; }
        internal object Find(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public void GetComponents<T>(List<T> result) { result.Clear(); result.AddRange(GetComponents<T>()); }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T found = Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).FirstOrDefault();
            return found != null || !placeholder ? found : GetComponent<T>();
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent) { object c = t.gameObject.Find(typeof(T)); if (c != null) return (T)c; }
            return placeholder ? GetComponent<T>() : default(T);
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            for (Transform t = transform; t != null; t = t.parent) if (includeInactive || t.gameObject.activeInHierarchy) l.AddRange(t.gameObject.GetComponents<T>());
            return l.ToArray();
        }
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform c in transform.children.ToArray()) foreach (GameObject g in c.gameObject.Tree(includeInactive)) yield return g;
        }

        public static GameObject Find(string name)
        {
            string last = name.Split('/').Last();
            return EngineCore.objects.FirstOrDefault(g => g.name == last && g.activeInHierarchy && (!name.Contains("/") || EngineCore.Path(g).EndsWith(name.TrimStart('/'))));
        }
        public static GameObject FindWithTag(string tag) => EngineCore.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineCore.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) received |= EngineCore.Call(b, methodName, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (GameObject g in Tree(false).ToArray()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type t) => go.GetComponent(t);
        public bool TryGetComponent<T>(out T c) => go.TryGetComponent(out c);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public void GetComponents<T>(List<T> result) => go.GetComponents(result);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool awoken, started, enableCalled;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (go != null && go.activeInHierarchy && awoken) { if (value) EngineCore.Enable(this); else EngineCore.Disable(this); } }
        }
        public bool isActiveAndEnabled => m_Enabled && enableCalled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; }
        public Coroutine StartCoroutine(IEnumerator routine) => EngineCore.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = GetType().GetMethod(methodName, EngineCore.All);
            return m == null ? null : EngineCore.StartCoroutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
        }
        public void StopCoroutine(Coroutine routine) => EngineCore.StopCoroutines(c => c == routine);
        public void StopCoroutine(IEnumerator routine) => EngineCore.StopCoroutines(c => c.routine == routine);
        public void StopCoroutine(string methodName) => EngineCore.StopCoroutines(c => c.owner == this && c.method == methodName);
        public void StopAllCoroutines() => EngineCore.StopCoroutines(c => c.owner == this);
        public void Invoke(string methodName, float time) => EngineCore.StartCoroutine(this, Later(methodName, time, -1), "Invoke " + methodName);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineCore.StartCoroutine(this, Later(methodName, time, repeatRate), "Invoke " + methodName);
        public void CancelInvoke() => EngineCore.StopCoroutines(c => c.owner == this && c.method != null && c.method.StartsWith("Invoke "));
        public void CancelInvoke(string methodName) => EngineCore.StopCoroutines(c => c.owner == this && c.method == "Invoke " + methodName);
        public bool IsInvoking(string methodName) => EngineCore.coroutines.Any(c => c.owner == this && c.method == "Invoke " + methodName);
        IEnumerator Later(string methodName, float time, float repeat)
        {
            yield return new WaitForSeconds(time);
            do { EngineCore.Call(this, methodName, null, false); if (repeat >= 0) yield return new WaitForSeconds(repeat); } while (repeat >= 0);
        }
        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForSecondsRealtime : WaitForSeconds { public WaitForSecondsRealtime(float time) : base(time) { } }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class WaitUntil : CustomYieldInstruction { readonly Func<bool> f; public WaitUntil(Func<bool> predicate) { f = predicate; } public override bool keepWaiting => !f(); }
    public class WaitWhile : CustomYieldInstruction { readonly Func<bool> f; public WaitWhile(Func<bool> predicate) { f = predicate; } public override bool keepWaiting => f(); }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine; internal MonoBehaviour owner; internal string method;
        internal Coroutine wait; internal float until; internal int frame; internal bool done, endOfFrame;
    }
}
