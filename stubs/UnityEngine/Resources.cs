// Part of the plain stand-in for the Unity engine: Resources, serving host-registered assets, data files and blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> blanks = new Dictionary<(string, Type), Object>();

        // The data files (TextAsset): src/Resources, copied beside the program.
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Host extra: an asset (a prefab made with Engine.MakePrefab, or any other) under a path.</summary>
        public static void Register(string path, Object asset) { assets[path] = asset; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            if (assets.TryGetValue(path, out var a) && type.IsInstanceOfType(a)) return a;
            if (type == typeof(TextAsset))
            {
                var f = Path.Combine(root, path + ".json");
                return File.Exists(f) ? new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) } : null;
            }
            // art that is not here: one blank asset of the asked type per path
            if (!blanks.TryGetValue((path, type), out var o))
            {
                o = type == typeof(GameObject) ? new GameObject("", true) : (Object)Activator.CreateInstance(type, true);
                o.name = Path.GetFileName(path);
                blanks[(path, type)] = o;
            }
            return o;
        }
    }
}
