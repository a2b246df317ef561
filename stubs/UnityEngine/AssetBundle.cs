// Stand-in for Unity's AssetBundle: a bundle is a folder of views; assets are named by file name.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        readonly string folder;

        AssetBundle(string folder) { this.folder = folder; }

        public static AssetBundle LoadFromFile(string path)
        {
            // No existence or duplicate check, where Unity returns null for a missing or already
            // loaded bundle.
            string full = Path.GetFullPath(path).TrimEnd('/');
            var bundle = new AssetBundle(full);
            loaded.Add(bundle);
            return bundle;
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => loaded.ToList();
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (AssetBundle b in loaded.ToList()) b.Unload(unloadAllObjects); }

        IEnumerable<string> Files()
        {
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(folder, f).Replace('\\', '/'));
        }

        // Asset names match the relative path or the file name without extension.
        string Find(string assetName)
        {
            return Files().FirstOrDefault(f => f == assetName || Path.GetFileNameWithoutExtension(f) == assetName);
        }

        public T LoadAsset<T>(string assetName) where T : Object
        {
            string file = Find(assetName);
            if (file == null) return null;
            return (T)Resources.LoadFrom(folder, Path.Combine(folder, Path.ChangeExtension(file, null)), Path.GetFileNameWithoutExtension(file), typeof(T));
        }

        public T[] LoadAllAssets<T>() where T : Object => Files().Select(f => LoadAsset<T>(f)).ToArray();

        public void Unload(bool unloadAllLoadedObjects)
        {
            // unloadAllLoadedObjects is ignored; Unity destroys loaded assets when it is true.
            loaded.Remove(this);
            ViewLoader.ClearCache(folder);
        }
    }
}
