// Stand-in for Unity's UnityEngine (not the real engine): PlayerPrefs kept in prefs.json under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store;
        static string file;

        // Read at first use from the then current persistentDataPath.
        static Store S
        {
            get
            {
                if (store != null) return store;
                file = Path.Combine(Application.persistentDataPath, "prefs.json");
                // The store is read from prefs.json once and then kept in memory; Unity instead
                // keeps prefs in a platform store such as the Windows registry or a macOS plist.
                store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
                return store;
            }
        }

        internal static void Drop() { store = null; }

        static void Forget(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
        public static int GetInt(string key, int defaultValue) => S.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static float GetFloat(string key, float defaultValue) => S.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue) => S.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Forget(key); S.ints[key] = value; }
        public static void SetFloat(string key, float value) { Forget(key); S.floats[key] = value; }
        public static void SetString(string key, string value) { Forget(key); S.strings[key] = value; }

        /// <summary>Writes prefs.json (also done by EngineLoop.Quit).</summary>
        public static void Save()
        {
            Store s = S;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
