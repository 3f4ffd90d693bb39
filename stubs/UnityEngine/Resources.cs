// Stand-in for UnityEngine.Resources: text files from Resources/ beside the program, blank placeholders for other assets
// (one a placeholder file in a folder there, else one named after the path); not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv" };
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        static TextAsset LoadText(string path)
        {
            foreach (var ext in textExtensions)
            {
                var file = Path.Combine(Root, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            return null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            path = path.Trim('/');
            if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))
            {
                var text = LoadText(path);
                if (text != null || systemTypeInstance == typeof(TextAsset)) return text;
                systemTypeInstance = typeof(GameObject);
            }
            if (cache.TryGetValue((path, systemTypeInstance), out var hit) && !hit.destroyed) return hit;
            var name = path.Split('/').Last();
            // A path with no file behind it still gives a blank object here, where Unity's Load
            // gives null for a missing asset.
            Object made = systemTypeInstance == typeof(GameObject) ? new GameObject(name, true) : Content.BlankObject(systemTypeInstance, name, null);
            if (made != null) cache[(path, systemTypeInstance)] = made;
            return made;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = path.Trim('/');
            var dir = Path.Combine(Root, path);
            if (Directory.Exists(dir) && (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object)))
            {
                var texts = Directory.GetFiles(dir).Where(f => textExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f, StringComparer.Ordinal)
                    .Select(f => (Object)LoadText(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).ToArray();
                if (texts.Length > 0 || systemTypeInstance == typeof(TextAsset)) return texts;
            }
            if (systemTypeInstance == typeof(TextAsset)) return new Object[0];
            // A folder of placeholder files: one blank object a file, named after it.
            if (Directory.Exists(dir))
                return Directory.GetFiles(dir).Where(f => !textExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f, StringComparer.Ordinal)
                    .Select(f => Load(path + "/" + Path.GetFileNameWithoutExtension(f), systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance)).ToArray();
            // A missing folder still gives one placeholder here, where Unity's LoadAll returns an
            // empty array.
            var one = Load(path.Length == 0 ? "asset" : path, systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance);
            return one == null ? new Object[0] : new[] { one };
        }

        internal static void ResetState() => cache.Clear();
    }
}
