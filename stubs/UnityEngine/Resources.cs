// Stand-in for Unity's Resources and TextAsset: views, texts and blank audio clips from the resources root.
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) => content = text;
        public string text => content;
    }

    public static class Resources
    {
        // GameObject: the prefab view <path>.txt; TextAsset: <path>.json; audio: a blank clip.
        public static T Load<T>(string path) where T : Object
        {
            return (T)LoadFrom(EngineLoop.ResourcesRoot, Path.Combine(EngineLoop.ResourcesRoot, path), Path.GetFileName(path), typeof(T));
        }

        // Shared with AssetBundle: `file` is the path without extension.
        internal static Object LoadFrom(string baseFolder, string file, string name, Type type)
        {
            if (type == typeof(GameObject)) return ViewLoader.LoadPrefab(file + ".txt", baseFolder);
            if (type == typeof(TextAsset))
                return File.Exists(file + ".json") ? new TextAsset(File.ReadAllText(file + ".json")) : null;
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        public static void UnloadUnusedAssets() => ViewLoader.ClearCache();
    }
}
