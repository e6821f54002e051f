// Stand-in for the engine (UnityEngine): Resources. A file <app dir>/Resources/<path>.* loads as a TextAsset; anything else
// (there is no art) is a blank placeholder of the asked type named after its path, the same one for the same path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>Untyped: the TextAsset when a file exists, else a blank Material (the only untyped caller loads materials).</summary>
        public static Object Load(string path) { return Load(path, FileText(path) != null ? typeof(TextAsset) : typeof(Material)); }

        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            string key = type.FullName + ":" + path;
            Object obj;
            if (_loaded.TryGetValue(key, out obj) && obj != null) return obj;
            string text = FileText(path);
            if (text != null && type.IsAssignableFrom(typeof(TextAsset))) obj = new TextAsset(text);
            else if (type == typeof(TextAsset)) return null;
            else if (type == typeof(GameObject)) { var go = new GameObject(path); go.SetActive(false); obj = go; }
            else if (typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            else obj = (Object)Activator.CreateInstance(type);
            obj.name = path;
            _loaded[key] = obj;
            return obj;
        }

        public static void UnloadAsset(Object asset)
        {
            foreach (var pair in new List<KeyValuePair<string, Object>>(_loaded))
                if (ReferenceEquals(pair.Value, asset)) _loaded.Remove(pair.Key);
        }

        public static void UnloadUnusedAssets() { }

        static string FileText(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) return File.ReadAllText(f);
            return null;
        }
    }
}
