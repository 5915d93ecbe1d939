// Part of the plain stand-in for the Unity engine: PlayerPrefs kept as one JSON file in a folder the host names.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static string folder;

        /// <summary>Host extra: where playerprefs.json lives; setting it loads the file. Null keeps prefs in memory only.</summary>
        public static string Folder
        {
            get { return folder; }
            set
            {
                folder = value;
                values = new Dictionary<string, JsonElement>();
                if (folder != null && File.Exists(FilePath))
                    values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
            }
        }

        static string FilePath { get { return Path.Combine(folder, "playerprefs.json"); } }

        static void Set(string key, object v) { values[key] = JsonSerializer.SerializeToElement(v); Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void Save()
        {
            if (folder == null) return;
            Directory.CreateDirectory(folder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }
}
