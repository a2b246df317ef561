// Stand-in for Unity's SceneManager: a scene is the view Scenes/<name>.txt; loading happens at the end of the frame.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => !string.IsNullOrEmpty(name);
        public bool IsValid() => isLoaded;
        public GameObject[] GetRootGameObjects() => EngineLoop.Roots.Where(g => !g.keepOnLoad).ToArray();
    }

    public static class SceneManager
    {
        static string active = "", pending;
        static LoadSceneMode pendingMode;
        static AsyncOperation pendingOp;
        internal static double loadedAt;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = active }; }
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            pending = sceneName;
            pendingMode = mode;
            return pendingOp = new AsyncOperation();
        }

        internal static void Reset() { active = ""; pending = null; pendingOp = null; loadedAt = 0; sceneLoaded = null; }

        internal static void ProcessPending()
        {
            if (pending == null) return;
            string sceneName = pending;
            AsyncOperation op = pendingOp;
            pending = null;
            string file = Path.Combine(EngineLoop.ResourcesRoot, "Scenes", sceneName + ".txt");
            if (!File.Exists(file)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no view " + file); return; }
            if (pendingMode == LoadSceneMode.Single)
                foreach (GameObject g in EngineLoop.Roots.Where(r => !r.keepOnLoad).ToList()) EngineLoop.DestroyNow(g);
            foreach (GameObject template in ViewLoader.Load(file)) Object.Clone(template, null, false, true, false);
            active = sceneName;
            loadedAt = Time.timeD;
            sceneLoaded?.Invoke(GetActiveScene(), pendingMode);
            op.Complete();
        }
    }
}
