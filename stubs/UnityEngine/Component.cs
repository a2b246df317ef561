// Stand-in for Unity's Component and Behaviour: a part of a GameObject; Behaviour adds `enabled`.
namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;
        internal bool awoken, enabledState;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner != null ? owner.name : base.name; set { if (owner != null) owner.name = value; else base.name = value; } }

        internal void Attach(GameObject g)
        {
            owner = g;
            g.components.Add(this);
        }

        internal virtual bool enabledForMessages => true;

        // Fires Awake on first activation, then OnEnable/OnDisable on each change of active-and-enabled.
        internal void RefreshState()
        {
            if (destroyed) return;
            if (!awoken && owner.activeInHierarchy)
            {
                awoken = true;
                if (this is MonoBehaviour mb) EngineLoop.CallMessage(mb, "Awake");
                OnEngineAwake();
                if (destroyed) return;
            }
            bool live = owner.activeInHierarchy;
            if (!live) EngineLoop.StopCoroutines(this);
            bool on = awoken && live && enabledForMessages;
            if (on == enabledState) return;
            enabledState = on;
            if (this is MonoBehaviour m) EngineLoop.CallMessage(m, on ? "OnEnable" : "OnDisable");
        }

        // Built-in components (audio, animation, particles) start and advance here.
        internal virtual void OnEngineAwake() { }
        internal virtual void EngineUpdate(float deltaTime) { }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);

        // Calls the named method on every MonoBehaviour of this object and of its parents.
        public void SendMessageUpwards(string methodName)
        {
            for (Transform t = transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.GetComponents(typeof(MonoBehaviour))) EngineLoop.CallMessage((MonoBehaviour)c, methodName);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        public bool enabled => enabledValue;
        internal override bool enabledForMessages => enabledValue;
    }
}
