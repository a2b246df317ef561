// Stand-in for Unity's AssetBundle: a bundle is a folder of views (and text files); assets are named by file name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        readonly string folder;

        AssetBundle(string folder) { this.folder = folder; name = Path.GetFileName(folder); }

        // Null when the folder is missing or already loaded as a bundle, as Unity refuses a second load.
        public static AssetBundle LoadFromFile(string path)
        {
            string full = Path.GetFullPath(path).TrimEnd('/');
            if (!Directory.Exists(full)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            if (loaded.Any(b => b.folder == full)) { Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded."); return null; }
            var bundle = new AssetBundle(full);
            loaded.Add(bundle);
            return bundle;
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => loaded.ToList();
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (AssetBundle b in loaded.ToList()) b.Unload(unloadAllObjects); }

        IEnumerable<string> Files()
        {
            return Directory.Exists(folder)
                ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(folder, f).Replace('\\', '/'))
                : Enumerable.Empty<string>();
        }

        // Asset names match the relative path or the file name, with or without extension, ignoring case.
        string Find(string assetName)
        {
            return Files().FirstOrDefault(f => new[] { f, Path.ChangeExtension(f, null), Path.GetFileName(f), Path.GetFileNameWithoutExtension(f) }
                .Any(n => string.Equals(n, assetName, StringComparison.OrdinalIgnoreCase)));
        }

        public T LoadAsset<T>(string assetName) where T : Object { return (T)LoadAsset(assetName, typeof(T)); }
        public Object LoadAsset(string assetName, Type type)
        {
            string file = Find(assetName);
            if (file == null && type != typeof(AudioClip)) return null;
            file = file ?? assetName;
            return Resources.LoadFrom(folder, Path.Combine(folder, Path.ChangeExtension(file, null)), Path.GetFileNameWithoutExtension(file), type);
        }

        public T[] LoadAllAssets<T>() where T : Object { return LoadAllAssets(typeof(T)).Cast<T>().ToArray(); }
        public Object[] LoadAllAssets(Type type) => Files().Select(f => LoadAsset(f, type)).Where(o => o != null).ToArray();

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            ViewLoader.ClearCache(folder);
        }
    }
}
