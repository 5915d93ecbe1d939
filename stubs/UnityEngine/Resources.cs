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

        /// <summary>Host extra: folder of the data files (TextAsset), by default Resources/ beside the program.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Host extra: an asset (a prefab made with Engine.MakePrefab, or any other) under a path.</summary>
        public static void Register(string path, Object asset) { assets[path] = asset; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (assets.TryGetValue(path, out var a) && systemTypeInstance.IsInstanceOfType(a)) return a;
            var type = systemTypeInstance;
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (var ext in new[] { ".json", ".txt" })
                {
                    var f = Path.Combine(Root, path + ext);
                    if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
                }
                if (type == typeof(TextAsset)) return null;
            }
            if (type == typeof(Object)) type = typeof(GameObject);
            if (type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
            // art that is not here: one blank asset of the asked type per path
            if (!blanks.TryGetValue((path, type), out var o))
            {
                o = type == typeof(GameObject) ? new GameObject(Path.GetFileName(path), true) : (Object)Activator.CreateInstance(type, true);
                o.name = Path.GetFileName(path);
                blanks[(path, type)] = o;
            }
            return o;
        }
    }
}
