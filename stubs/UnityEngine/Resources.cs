// Stand-in for Unity's Resources and TextAsset: views, texts and blank art from the resources root.
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) => content = text;
        public string text => content;
        public override string ToString() => content;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        // GameObject (or a component type): the prefab view <path>.txt; TextAsset: <path>.json or .txt; art and audio: a blank asset.
        public static Object Load(string path, Type type)
        {
            return LoadFrom(EngineLoop.ResourcesRoot, Path.Combine(EngineLoop.ResourcesRoot, path), Path.GetFileName(path), type);
        }

        // Shared with AssetBundle: `file` is the path without extension.
        internal static Object LoadFrom(string baseFolder, string file, string name, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = ViewLoader.LoadPrefab(file + ".txt", baseFolder);
                if (prefab != null || type != typeof(Object))
                    return prefab == null || type == typeof(Object) || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
                type = typeof(TextAsset);
            }
            if (type == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".json", ".txt", ".bytes", "" })
                    if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = name };
                return null;
            }
            if (type.IsAbstract) return null;
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            ViewLoader.ClearCache();
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
