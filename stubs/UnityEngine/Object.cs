// Stand-in for UnityEngine.Object: name, Instantiate, Destroy and the "destroyed equals null" rule; the Inspector attributes.
using System;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; } = "";
        internal bool destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, null) || a.destroyed ? ReferenceEquals(b, null) || b.destroyed : !ReferenceEquals(b, null) && !b.destroyed && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives only the name, where Unity adds the type in parentheses.
        /// </summary>
        public override string ToString() => name;
        /// <summary>
        /// Default hash codes, unlike Unity's instance IDs, are not sure to be distinct.
        /// </summary>
        public int GetInstanceID() => base.GetHashCode();
        internal virtual Object Copy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)EngineCore.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)EngineCore.Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)EngineCore.Clone(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = (T)EngineCore.Clone(original, parent, false);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static void Destroy(Object o) => Destroy(o, 0f);
        public static void Destroy(Object o, float t) { if (!ReferenceEquals(o, null)) EngineCore.Destroy(o, t); }
        public static void DestroyImmediate(Object o) { if (!ReferenceEquals(o, null)) EngineCore.DestroyNow(o); }
        /// <summary>
        /// Flags any object, even a child, where Unity acts on root objects only and warns
        /// otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { GameObject g = o as GameObject ?? (o as Component)?.gameObject; if (g != null) g.kept = true; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class SerializeField : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1;
        public RequireComponent(Type type, Type type1 = null) { m_Type0 = type; m_Type1 = type1; }
    }
    public class ExecuteInEditMode : Attribute { }
    public class DisallowMultipleComponent : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName, int order = 0) { } }
}
