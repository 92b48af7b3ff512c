// Stand-in for the Unity engine's PlayerPrefs: ints, floats and strings by key, kept in a JSON file
// (PlayerPrefs.FilePath) so they last between runs.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static string path = "playerprefs.json";
        static Store store;

        /// Setting it drops what was read; the new file is read on the next access.
        public static string FilePath
        {
            get => path;
            set { path = value; store = null; }
        }

        static Store Data => store ??= File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();

        public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.Floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key);

        /// <summary>
        /// Each Set writes the file at once, where Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        public static void SetInt(string key, int value) { DeleteKey(key); Data.Ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { DeleteKey(key); Data.Floats[key] = value; Save(); }
        public static void SetString(string key, string value) { DeleteKey(key); Data.Strings[key] = value; Save(); }

        public static void DeleteKey(string key)
        {
            Data.Ints.Remove(key);
            Data.Floats.Remove(key);
            Data.Strings.Remove(key);
        }
        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }
        public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(Data));
    }
}
