// Stand-in for Unity's Component: a part of a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;
        internal bool awoken, enabledState;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }

        internal void Attach(GameObject g)
        {
            owner = g;
            g.components.Add(this);
        }

        // Fires Awake on first activation and tracks whether the component is live.
        internal void RefreshState()
        {
            if (destroyed) return;
            if (!awoken && owner.activeInHierarchy)
            {
                awoken = true;
                if (this is MonoBehaviour mb) EngineLoop.CallMessage(mb, "Awake");
                OnEngineAwake();
            }
            bool live = owner.activeInHierarchy;
            if (!live) EngineLoop.StopCoroutines(this);
            enabledState = awoken && live;
        }

        // Built-in components (audio) start and advance here.
        internal virtual void OnEngineAwake() { }
        internal virtual void EngineUpdate(float deltaTime) { }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>(false);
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
}
