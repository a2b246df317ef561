// Stand-in for Unity's Object: name, Unity-like null checks, Instantiate (deep clone of a GameObject tree), Destroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objName = "";
        internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => id;

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

        public static void Destroy(Object obj) { if (obj) EngineLoop.QueueDestroy(obj); }
        /// <summary>
        /// A component argument fails this cast; Unity accepts a component and keeps its whole
        /// hierarchy across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.keepOnLoad = true;

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject root in EngineLoop.Roots)
                foreach (GameObject g in root.SelfAndDescendants())
                {
                    if (!g.activeInHierarchy) continue;
                    found.AddRange(g.components.OfType<T>());
                }
            return found.ToArray();
        }

        // Clones a GameObject tree.
        internal static Object Clone(Object original, Transform parent, bool rename = true)
        {
            // Any original other than a GameObject fails this cast; Unity also instantiates a
            // component, by cloning its GameObject, and returns the copied component.
            var source = (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            if (rename) copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false, false);
            else EngineLoop.AddRoot(copy);
            copy.Wake();
            return copy;
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.activeSelfValue = source.activeSelf;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
            map[st] = ct;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.Attach(copy);
                map[c] = cc;
            }
            foreach (Transform child in st.children)
                if (!child.destroyed) CloneTree(child.gameObject, map).transform.SetParent(ct, false, false);
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // What Instantiate copies, as Unity serializes: public or [SerializeField] fields; other private fields keep the
        // clone's own initial values, as in Unity.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                if (TryCopy(f.GetValue(from), map, out object v)) f.SetValue(to, v);
        }

        // Values and strings are copied and references into the cloned tree are remapped; other references keep the clone's own.
        static bool TryCopy(object value, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (value is Object o) { if (map.TryGetValue(o, out Object m)) result = m; return true; }
            // References to plain classes, lists and arrays give false, so the clone keeps its own
            // initial value; Unity deep-copies serializable classes, lists and arrays.
            return false;
        }
    }
}
