// Stand-in for Unity's SceneManager: a scene is the view Scenes/<name>.txt; loading happens at the end of the frame.
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static string pending;
        static AsyncOperation pendingOp;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
            return pendingOp = new AsyncOperation();
        }

        internal static void Reset() { pending = null; pendingOp = null; }

        internal static void ProcessPending()
        {
            if (pending == null) return;
            string sceneName = pending;
            AsyncOperation op = pendingOp;
            pending = null;
            string file = Path.Combine(EngineLoop.ResourcesRoot, "Scenes", sceneName + ".txt");
            if (!File.Exists(file)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no view " + file); return; }
            foreach (GameObject g in EngineLoop.Roots.Where(r => !r.keepOnLoad).ToList()) EngineLoop.DestroyNow(g);
            foreach (GameObject template in ViewLoader.Load(file)) Object.Clone(template, null, false);
            op.isDone = true;
        }
    }
}
