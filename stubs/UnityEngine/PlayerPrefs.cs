// Stand-in for Unity's PlayerPrefs: typed key/value store saved as JSON to <dataFolder>/prefs.json on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static string file;
        static Store store;

        internal static void Open(string path)
        {
            file = path;
            store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
        }

        public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(store));

        public static int GetInt(string key, int defaultValue = 0) => store.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue) => store.strings.TryGetValue(key, out string v) ? v : defaultValue;
        /// <summary>
        /// Saves at once here; Unity writes only on Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { store.ints[key] = value; Save(); }
    }
}
