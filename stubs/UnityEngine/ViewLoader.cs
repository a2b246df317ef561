// Stand-in for Unity's scene/prefab serialization: builds GameObject trees from the text views under src/Resources.
// One line per GameObject, two spaces of indent per level:
//   Name : ComponentType ComponentType field=value field="with spaces" field=@Path/Of/Prefab
//   (without a colon the name is the first word: `Name pos=0,1,0`)
// - component types are found by simple class name in every loaded assembly;
// - field=value sets a public field or property of the LAST listed component that has it;
//   values convert to int/float/bool/string/Vector3 ("x,y,z")/Vector2 ("x,y");
// - @Path (relative to the resources root, or to the bundle of a bundled view; ".txt" implied) loads that prefab view's GameObject;
// - one key belongs to the object itself: pos=x,y,z (localPosition);
// - names may not contain '/'; blank lines and lines starting with '#' are ignored.
// Loaded views are cached per file as templates: inactive, outside the scene; Instantiate them to use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class ViewLoader
    {
        static readonly Dictionary<string, List<GameObject>> cache = new Dictionary<string, List<GameObject>>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static void ClearCache(string folder = null)
        {
            foreach (string key in cache.Keys.ToList())
                if (folder == null || key.StartsWith(folder)) cache.Remove(key);
        }

        // The root template of the view file (full path, or relative to the resources root); null when it does not exist.
        public static GameObject LoadPrefab(string file, string baseFolder) => Load(file, baseFolder)?.FirstOrDefault();

        // Every root template of the view file; null when it does not exist.
        public static List<GameObject> Load(string file, string baseFolder = null)
        {
            string path = Path.GetFullPath(file, EngineLoop.ResourcesRoot);
            if (cache.TryGetValue(path, out List<GameObject> roots)) return roots;
            if (!File.Exists(path)) return null;
            roots = Parse(path, baseFolder ?? EngineLoop.ResourcesRoot);
            cache[path] = roots;
            return roots;
        }

        static List<GameObject> Parse(string path, string baseFolder)
        {
            var roots = new List<GameObject>();
            var stack = new List<GameObject>();
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd();
                string content = line.TrimStart(' ');
                if (content.Length == 0 || content.StartsWith("#")) continue;
                string where = path + ":" + (i + 1) + ": ";
                int indent = line.Length - content.Length;
                if (indent % 2 != 0 || indent / 2 > stack.Count) throw new FormatException(where + "bad indentation");
                int colon = content.IndexOf(':');
                if (colon < 0) colon = content.Contains(' ') ? content.IndexOf(' ') : content.Length;
                string name = content.Substring(0, colon).Trim();
                if (name.Length == 0 || name.Contains("/")) throw new FormatException(where + "bad object name '" + name + "'");
                var go = new GameObject(name, false);
                int depth = indent / 2;
                stack.RemoveRange(depth, stack.Count - depth);
                if (depth == 0) roots.Add(go); else go.transform.SetParent(stack[depth - 1].transform, false, false);
                stack.Add(go);
                var sets = new List<string>();
                var comps = new List<Component>();
                foreach (string token in Tokenize(content.Substring(Math.Min(colon + 1, content.Length))))
                {
                    if (token.Contains("=")) { sets.Add(token); continue; }
                    Type type = FindType(token);
                    if (type == null) throw new FormatException(where + "unknown component type '" + token + "'");
                    comps.Add(type == typeof(Transform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type));
                }
                foreach (string set in sets)
                {
                    string key = set.Substring(0, set.IndexOf('=')), value = set.Substring(set.IndexOf('=') + 1);
                    try
                    {
                        if (key == "pos") go.transform.localPosition = (Vector3)Convert(value, typeof(Vector3), baseFolder);
                        else if (!comps.AsEnumerable().Reverse().Any(c => TrySet(c, key, value, baseFolder)))
                            throw new FormatException("no listed component has '" + key + "'");
                    }
                    catch (Exception e) { throw new FormatException(where + key + ": " + (e.InnerException ?? e).Message, e); }
                }
            }
            return roots;
        }

        static IEnumerable<string> Tokenize(string text)
        {
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (ch == '"') { quoted = !quoted; any = true; }
                else if (!quoted && char.IsWhiteSpace(ch)) { if (any) yield return sb.ToString(); sb.Clear(); any = false; }
                else { sb.Append(ch); any = true; }
            }
            if (any) yield return sb.ToString();
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                found = a.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                if (found != null) break;
            }
            if (found != null) types[name] = found;
            return found;
        }

        static bool TrySet(Component c, string key, string value, string baseFolder)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(key, flags);
                if (p != null && p.CanWrite && p.GetMethod != null && p.GetMethod.IsPublic)
                {
                    p.SetValue(c, Convert(value, p.PropertyType, baseFolder));
                    return true;
                }
                FieldInfo f = t.GetField(key, flags);
                if (f != null && f.IsPublic)
                {
                    f.SetValue(c, Convert(value, f.FieldType, baseFolder));
                    return true;
                }
            }
            return false;
        }

        static object Convert(string s, Type type, string baseFolder)
        {
            var inv = CultureInfo.InvariantCulture;
            if (s.StartsWith("@"))
            {
                string rel = s.Substring(1) + ".txt";
                GameObject prefab = LoadPrefab(Path.Combine(baseFolder, rel), baseFolder);
                if (prefab == null) throw new FormatException("no view " + rel);
                return prefab;
            }
            if (type == typeof(string)) return s;
            if (type.IsPrimitive) return System.Convert.ChangeType(s, type, inv);
            float[] n = type == typeof(Vector3) || type == typeof(Vector2)
                ? s.Split(',').Select(x => float.Parse(x.Trim(), inv)).ToArray() : null;
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            throw new FormatException("cannot convert '" + s + "' to " + type.Name);
        }
    }
}
