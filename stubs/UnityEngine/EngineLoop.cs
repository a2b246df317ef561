// Stand-in for the Unity player loop: the host boots it over a resources folder and steps fixed frames.
// Each Step: Start (new behaviours), Update, due Invokes, coroutines, LateUpdate, built-in components
// (audio), the destroy queue, then a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;
        public static string ResourcesRoot { get; private set; }
        public static string DataFolder { get; private set; }
        // Exceptions thrown by game code inside messages, coroutines and invokes (logged, as Unity does, and kept here).
        public static readonly List<Exception> Errors = new List<Exception>();

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly HashSet<GameObject> rootSet = new HashSet<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Invocation { public MonoBehaviour owner; public string method; public double at; }

        internal static IReadOnlyList<GameObject> Roots => roots;
        internal static bool IsRoot(GameObject g) => rootSet.Contains(g);
        internal static void AddRoot(GameObject g) { if (rootSet.Add(g)) roots.Add(g); }
        internal static void RemoveRoot(GameObject g) { if (rootSet.Remove(g)) roots.Remove(g); }

        public static void Boot(string resourcesRoot, string dataFolder)
        {
            // Objects left by an earlier boot (no Shutdown) count as destroyed, as after a player restart.
            foreach (GameObject g in roots.SelectMany(r => r.SelfAndDescendants()).ToList())
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            roots.Clear(); rootSet.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); Errors.Clear();
            ResourcesRoot = Path.GetFullPath(resourcesRoot);
            DataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(DataFolder);
            Time.Reset();
            Random.Reset();
            Application.Reset();
            PlayerPrefs.Open(Path.Combine(DataFolder, "prefs.json"));
            ViewLoader.ClearCache();
            AssetBundle.UnloadAllAssetBundles(true);
            SceneManager.Reset();
        }

        public static void Shutdown()
        {
            foreach (GameObject g in roots.ToList()) DestroyNow(g);
            PlayerPrefs.Save();
            Application.isPlaying = false;
        }

        public static void Step()
        {
            Time.Advance();
            List<Component> live = LiveComponents();
            foreach (Component c in live)
                if (c is MonoBehaviour mb && !mb.started && IsLive(mb)) { mb.started = true; CallMessage(mb, "Start"); }
            foreach (Component c in live)
                if (c is MonoBehaviour mb && mb.started && IsLive(mb)) CallMessage(mb, "Update");
            RunInvokes();
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && co.lastFrame != Time.frameCount) co.Advance();
            coroutines.RemoveAll(co => co.done);
            foreach (Component c in live)
                if (c is MonoBehaviour mb && mb.started && IsLive(mb)) CallMessage(mb, "LateUpdate");
            foreach (Component c in live)
                if (!c.destroyed && c.enabledState) c.EngineUpdate(Time.deltaTime);
            foreach (Object obj in destroyQueue.ToList()) { destroyQueue.Remove(obj); DestroyNow(obj); }
            SceneManager.ProcessPending();
        }

        static bool IsLive(MonoBehaviour mb) => !mb.destroyed && mb.gameObject.activeInHierarchy;

        static List<Component> LiveComponents()
        {
            var list = new List<Component>();
            foreach (GameObject root in roots.ToList()) CollectLive(root, list);
            return list;
        }
        static void CollectLive(GameObject g, List<Component> list)
        {
            if (!g.activeSelf || g.destroyed) return;
            list.AddRange(g.components);
            foreach (Transform child in g.transform.children.ToList()) CollectLive(child.gameObject, list);
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors.Add(e);
            Debug.LogException(e);
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
            return methods[key] = found;
        }

        // Calls a message method (any visibility, base classes too).
        internal static void CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            // The return value is dropped, so a Start or Update declared as an IEnumerator never
            // runs its body here; Unity runs such a Start as a coroutine.
            try { m.Invoke(mb, null); }
            catch (Exception e) { Report(e); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner) co.Stop();
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.timeD + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.OrderBy(i => i.at).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.at > Time.timeD + 1e-6) continue;
                invokes.Remove(inv);
                try { FindMethod(inv.owner.GetType(), inv.method).Invoke(inv.owner, null); } catch (Exception e) { Report(e); }
            }
        }

        internal static void QueueDestroy(Object obj) => destroyQueue.Add(obj);

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // Only GameObjects can be destroyed: a component passed to Destroy fails this cast and
            // the exception leaves Step, unlike Unity, which removes just that component.
            var go = (GameObject)obj;
            List<Component> parts = go.SelfAndDescendants().SelectMany(x => x.components).ToList();
            foreach (Component c in parts)
                if (c.awoken && c is MonoBehaviour mb) CallMessage(mb, "OnDestroy");
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            else RemoveRoot(go);
            foreach (GameObject x in go.SelfAndDescendants()) x.destroyed = true;
            foreach (Component c in parts) c.destroyed = true;
            foreach (Coroutine co in coroutines) if (co.owner.destroyed) co.Stop();
            invokes.RemoveAll(i => i.owner.destroyed);
        }
    }
}
