// Stand-in for Unity's GameObject: a named, activatable holder of components in a transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keepOnLoad;
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            if (inScene) EngineLoop.AddRoot(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        // Active through the whole parent chain (scene membership aside); used by look-ups like GetComponentInChildren.
        internal bool activeChain => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeChain);
        public bool activeInHierarchy => !destroyed && activeChain && EngineLoop.IsRoot(transform.root.gameObject);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Wake();
        }

        // Brings every component of the subtree in line with its active state (Awake/OnEnable/OnDisable).
        internal void Wake()
        {
            foreach (GameObject g in SelfAndDescendants().ToList())
                foreach (Component c in g.components.ToList()) c.RefreshState();
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.SelfAndDescendants()) yield return g;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            c.RefreshState();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            Collect(this, type, includeInactive, found);
            return found.ToArray();
        }
        static void Collect(GameObject g, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !g.activeChain) return;
            found.AddRange(g.GetComponents(type));
            foreach (Transform child in g.transform.children) Collect(child.gameObject, type, includeInactive, found);
        }

        // A path "A/B/C" or a plain name, over active objects, depth first.
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in EngineLoop.Roots.ToList())
                foreach (GameObject g in root.SelfAndDescendants())
                {
                    if (!g.activeInHierarchy || g.name != parts[0]) continue;
                    Transform t = g.transform;
                    for (int i = 1; i < parts.Length && t != null; i++)
                        t = t.children.FirstOrDefault(c => c.gameObject.activeInHierarchy && c.name == parts[i]);
                    if (t != null) return t.gameObject;
                }
            return null;
        }
    }
}
