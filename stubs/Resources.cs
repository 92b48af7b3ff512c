// Stand-in for the Unity engine's Resources and TextAsset: objects the host registered under a path
// (prefabs), else text files from <AppContext.BaseDirectory>/Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

        /// Registers an object under a path; a GameObject becomes a prefab (see Engine.Prefab).
        public static void Register(string path, Object obj)
        {
            if (obj is GameObject go) Engine.Prefab(go);
            registry[path] = obj;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (registry.TryGetValue(path, out Object obj) && obj != null && type.IsInstanceOfType(obj)) return obj;
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in new[] { ".txt", ".json", ".csv" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        internal static void Reset() => registry.Clear();
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }
}
