// Stand-in for the engine's core: live objects, messages (Awake/OnEnable/Start/Update/OnDisable/OnDestroy), coroutines,
// Instantiate, Destroy, blank placeholders for scene data never written, and one frame of the player loop.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    internal static class EngineCore
    {
        internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly HashSet<string> reported = new HashSet<string>();
        static readonly List<Component> filling = new List<Component>();
        internal static readonly Dictionary<Type, Component> singletons = new Dictionary<Type, Component>();
        static List<Component> pending;
        static int batch;

        static void Begin() { if (batch++ == 0) pending = new List<Component>(); }
        static void End()
        {
            if (--batch > 0) return;
            List<Component> list = pending; pending = null;
            foreach (Component c in list) Wake(c);
        }
        static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed || !b.go.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            Enable(b);
        }
        internal static void Enable(Behaviour b) { if (!b.enableCalled && b.enabled && b.go.activeInHierarchy) { b.enableCalled = true; Call(b, "OnEnable", null); } }
        internal static void Disable(Behaviour b) { if (b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable", null); } }

        internal static Component AddComponent(GameObject go, Type t, bool fill)
        {
            if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
            Begin();
            try
            {
                foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (Type q in new[] { r.m_Type0, r.m_Type1 }) if (q != null && go.Find(q) == null) AddComponent(go, q, fill);
                var c = (Component)Activator.CreateInstance(t, true);
                c.go = go; go.components.Add(c);
                if (c is Behaviour b) behaviours.Add(b);
                pending.Add(c);
                if (fill) Fill(c);
                return c;
            }
            finally { End(); }
        }

        internal static Component AddPlaceholder(GameObject g, Type t) =>
            typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters ? AddComponent(g, t, true) : null;

        internal static GameObject NewPlaceholder(string name, Transform parent)
        {
            var g = new GameObject(name) { placeholder = true };
            if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
            return g;
        }

        // The plain object put between an owner and a component placeholder: asking it for a component yields none, and it is
        // not one of the owner's children the scene would have had (enumerating the owner's transform skips it), so code that
        // hides every child of a screen and shows its parts again leaves these controls shown.
        static Transform Panel(string name, Transform owner) { GameObject g = NewPlaceholder(name, owner); g.placeholder = false; g.panel = true; return g.transform; }

        static IEnumerable<FieldInfo> Serialized(Type t)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) yield return f;
        }

        // The engine would have deserialised these fields from scene or prefab data, which is not written: blank objects instead
        // (and, as the engine leaves them, "" for a string and empty arrays and lists).
        // A field refers back to an enclosing object of its type if there is one; the boot object and the components of its
        // own fields are the boot scene's, one of each type, and every later field of such a type refers to that one.
        internal static void Fill(Component c)
        {
            // Filling stops 12 components deep; past that depth a component's fields keep whatever
            // their initialisers gave, where scene data would have set them.
            if (filling.Count >= 12) return;
            filling.Add(c);
            var made = new List<Component>();
            bool scene = singletons.ContainsValue(c) && filling.Count == 1;
            var once = Serialized(c.GetType()).GroupBy(f => f.FieldType).Where(g => g.Count() == 1).Select(g => g.Key).ToList();
            try
            {
                foreach (FieldInfo f in Serialized(c.GetType()))
                {
                    Type t = f.FieldType;
                    if (f.GetValue(c) != null) continue;
                    if (typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t))
                    {
                        Component v = singletons.TryGetValue(t, out Component one) ? one : filling.LastOrDefault(a => t.IsInstanceOfType(a));
                        if (v == null && !t.IsAbstract)
                        {
                            made.Add(v = AddComponent(NewPlaceholder(f.Name, Panel(f.Name + " panel", c.transform)), t, false));
                            if (scene && once.Contains(t)) singletons[t] = v;
                        }
                        f.SetValue(c, v);
                    }
                    else if (typeof(Object).IsAssignableFrom(t)) f.SetValue(c, Blank(t, f.Name, c));
                    else if (t == typeof(string)) f.SetValue(c, "");
                    else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Entries(t, c));
                }
                foreach (Component m in made) Fill(m);
            }
            finally { filling.RemoveAt(filling.Count - 1); }
        }

        // A list of prefab entries keyed by an enum (an enum and a GameObject field): one entry per key, its prefab blank, its switches on.
        static IList Entries(Type t, Component owner)
        {
            var list = (IList)Activator.CreateInstance(t);
            Type e = t.GetGenericArguments()[0];
            FieldInfo[] fs = e.IsDefined(typeof(SerializableAttribute), false) ? e.GetFields().Where(x => !x.IsNotSerialized).ToArray() : new FieldInfo[0];
            FieldInfo key = fs.FirstOrDefault(x => x.FieldType.IsEnum);
            if (key == null || !fs.Any(x => x.FieldType == typeof(GameObject))) return list;
            foreach (object v in Enum.GetValues(key.FieldType))
            {
                object item = Activator.CreateInstance(e);
                key.SetValue(item, v);
                foreach (FieldInfo x in fs)
                    if (x.FieldType == typeof(GameObject)) { GameObject g = NewPlaceholder(v.ToString(), owner.transform); g.active = false; x.SetValue(item, g); }
                    else if (x.FieldType == typeof(bool)) x.SetValue(item, true);
                list.Add(item);
            }
            return list;
        }

        static object Blank(Type t, string name, Component owner)
        {
            if (t == typeof(GameObject)) return NewPlaceholder(name, owner.transform);
            if (typeof(Transform).IsAssignableFrom(t)) return Own(name, t) ? owner.transform : NewPlaceholder(name, owner.transform).transform;
            try { var o = (Object)Activator.CreateInstance(t, true); o.name = name; return o; } catch (MissingMethodException) { return null; }
        }

        // A transform field named after its type (m_RectTransform, _transform...) is wired to the component's own transform.
        static bool Own(string name, Type t) => string.Equals(name.StartsWith("m_") ? name.Substring(2) : name.TrimStart('_'), t.Name, StringComparison.OrdinalIgnoreCase);

        internal static Component Boot(Type type)
        {
            singletons.Clear();
            Begin();
            try
            {
                Component c = AddComponent(new GameObject(type.Name) { placeholder = true }, type, false);
                singletons[type] = c;
                Fill(c);
                return c;
            }
            finally { End(); }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool was = go.activeInHierarchy;
            go.active = value;
            HierarchyChanged(go, was);
        }

        internal static void HierarchyChanged(GameObject go, bool was)
        {
            if (was == go.activeInHierarchy) return;
            if (was) { Deactivate(go, true); return; }
            Begin();
            try { foreach (GameObject g in go.Tree(false)) pending.AddRange(g.components); }
            finally { End(); }
        }

        static void Deactivate(GameObject g, bool root)
        {
            if (!root && !g.active) return;
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray()) { Disable(b); StopCoroutines(c => c.owner == b); }
            foreach (Transform c in g.transform.children.ToArray()) Deactivate(c.gameObject, false);
        }

        static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                    m = t.GetMethods(All | BindingFlags.DeclaredOnly).Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1)
                        .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methods[key] = m;
            }
            return m;
        }

        internal static bool Call(Component c, string name, object arg)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Any message that returns an IEnumerator, Update included, is run as a coroutine;
                // Unity does this only for Start and some event messages.
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { Report(c, name, e.InnerException); }
            catch (ArgumentException e) { Report(c, name, e); }
            return true;
        }

        internal static void Report(Component c, string where, Exception e)
        {
            // An exception is printed once per component type name, method, exception type and
            // message, and later repeats are dropped; Unity logs every occurrence.
            if (reported.Add(c.GetType().Name + where + e.GetType() + e.Message))
                Console.Error.WriteLine("exception in " + c.GetType().Name + "." + where + " (" + c.name + "): " + e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); return null; }
            var c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            c.frame = Time.frameCount;
            try { more = c.routine.MoveNext(); } catch (Exception e) { Report(c.owner, "coroutine", e); more = false; }
            if (!more) { c.done = true; coroutines.Remove(c); return; }
            object y = c.routine.Current;
            c.wait = null; c.endOfFrame = y is WaitForEndOfFrame; c.until = y is WaitForSeconds w ? Time.time + w.seconds : 0;
            if (y is Coroutine sub) c.wait = sub;
            else if (y is IEnumerator e) c.wait = StartCoroutine(c.owner, e);
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which).ToArray()) { c.done = true; coroutines.Remove(c); }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.endOfFrame == endOfFrame && (endOfFrame || c.frame < Time.frameCount) && (c.wait == null || c.wait.done) && c.until <= Time.time)
                    Step(c);
        }

        /// <summary>
        /// A Transform is skipped without a word; Unity refuses to destroy one and logs an error.
        /// </summary>
        internal static void Destroy(Object o, float t) { if (!(o is Transform)) doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g, true);
                foreach (GameObject x in g.Tree(true).ToArray())
                    foreach (Component c in x.components.ToArray()) DestroyNow(c);
                foreach (GameObject x in g.Tree(true).ToArray()) x.destroyed = true;
                g.transform.parentT?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    Disable(b); StopCoroutines(k => k.owner == b);
                    if (b.awoken) Call(b, "OnDestroy", null);
                }
                c.destroyed = true;
                if (!(c is Transform)) c.go.components.RemoveAll(k => ReferenceEquals(k, c));
            }
            else o.destroyed = true;
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) { Object copy = original.Copy(); copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<object, object>();
            Begin();
            try
            {
                GameObject dst = CopyTree(src, map);
                dst.name = src.name + "(Clone)";
                foreach (var kv in map) if (kv.Key is Component sc) CopyFields(sc, (Component)kv.Value, map);
                if (parent != null)
                {
                    dst.transform.parentT = parent; parent.children.Add(dst.transform);
                    if (worldPositionStays) { dst.transform.position = src.transform.position; dst.transform.rotation = src.transform.rotation; }
                }
                foreach (GameObject g in dst.Tree(true)) pending.AddRange(g.components);
                return original is GameObject ? dst : (Object)map[original];
            }
            finally { End(); }
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { active = src.active, placeholder = src.placeholder, panel = src.panel, tag = src.tag };
            map[src] = g; map[src.transform] = g.transform;
            foreach (Component c in src.components.Skip(1))
            {
                var k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.go = g; g.components.Add(k); map[c] = k;
                if (k is Behaviour b) behaviours.Add(b);
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.parentT = g.transform; g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Serialized(src.GetType()))
            {
                object v = f.GetValue(src);
                // A UnityEvent is replaced with a new empty one, so the clone gets none of the
                // original's listeners; Unity copies the persistent ones.
                if (v is Events.UnityEventBase) v = Activator.CreateInstance(v.GetType(), true);
                else if (v is Object o) v = map.TryGetValue(o, out object m) ? m : o;
                else if (v is Array a) { var n = (Array)a.Clone(); for (int i = 0; i < n.Length; i++) if (n.GetValue(i) is Object e && map.TryGetValue(e, out object m)) n.SetValue(m, i); v = n; }
                else if (v is IList l && v.GetType().IsGenericType) { var n = (IList)Activator.CreateInstance(v.GetType()); foreach (object e in l) n.Add(e is Object u && map.TryGetValue(u, out object m) ? m : e); v = n; }
                // Reference values other than Objects, such as instances of [Serializable]
                // classes, whether held in a field or in an array or list, end up shared by clone
                // and original; Unity gives the clone its own copies.
                f.SetValue(dst, v);
            }
        }

        internal static IEnumerable<T> Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());

        internal static readonly MainThreadContext context = new MainThreadContext();

        internal static void Frame()
        {
            context.Run();
            Behaviour[] live = behaviours.Where(b => !b.destroyed).ToArray();
            foreach (Behaviour b in live)
                if (!b.started && b.awoken && b.enabled && !b.destroyed && b.go.activeInHierarchy) { b.started = true; Call(b, "Start", null); }
            // FixedUpdate runs exactly once a frame, before Update; Unity runs it zero or more
            // times a frame on its fixed time step.
            foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" })
            {
                foreach (Behaviour b in live)
                    if (b.started && b.enabled && !b.destroyed && b.go.activeInHierarchy) Call(b, message, null);
                if (message == "Update") RunCoroutines(false);
            }
            RunCoroutines(true);
            foreach (var d in doomed.Where(d => d.Value <= Time.time).ToArray()) { doomed.Remove(d); DestroyNow(d.Key); }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            Time.time += Time.deltaTime;
            Time.frameCount++;
        }
    }

    // Continuations and BackgroundWorker events posted from other threads run on the main thread, once a frame, as in the engine.
    internal sealed class MainThreadContext : SynchronizationContext
    {
        readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> queue = new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();
        internal Thread main;
        public override void Post(SendOrPostCallback d, object state) => queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == main) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }
        public override SynchronizationContext CreateCopy() => this;
        internal void Run()
        {
            for (int n = queue.Count; n > 0 && queue.TryDequeue(out var item); n--)
                try { item.Key(item.Value); } catch (Exception e) { Console.Error.WriteLine("exception in posted callback: " + e); }
        }
    }

    // What the player program (stubs/UnityPlayer) drives: the boot object, the frames, the live objects.
    public static class PlayerLoop
    {
        static Type BootType;
        internal static void Reload()
        {
            foreach (GameObject g in Roots) if (!g.kept) EngineCore.DestroyNow(g);
            if (BootType != null) Boot(BootType);
        }
        public static Component Boot(Type type)
        {
            BootType = type;
            EngineCore.context.main = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(EngineCore.context);
            return EngineCore.Boot(type);
        }
        public static void Frame() => EngineCore.Frame();
        public static IEnumerable<GameObject> Roots => EngineCore.objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray();
        public static IEnumerable<Transform> Children(Transform t) => t.children.ToArray();
    }
}
