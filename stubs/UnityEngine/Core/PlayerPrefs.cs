// Stand-in for the Unity engine's PlayerPrefs (in memory, kept in a JSON file at Engine.PrefsPath).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keys live in one in-memory map until Save writes them to a JSON file grouped by type; Load
    /// clears the map and reads that file back.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") => _values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => _values[key] = value;

        public static void SetString(string key, string value) => _values[key] = value;

        public static bool HasKey(string key) => _values.ContainsKey(key);

        public static void DeleteAll() => _values.Clear();

        public static void Save()
        {
            // With no prefs path set, Save writes nothing, where Unity always persists.
            if (Engine.PrefsPath == null) return;
            var file = new Dictionary<string, Dictionary<string, object>>
            {
                ["ints"] = new Dictionary<string, object>(),
                ["floats"] = new Dictionary<string, object>(),
                ["strings"] = new Dictionary<string, object>()
            };
            foreach (var kv in _values) file[kv.Value is int ? "ints" : kv.Value is float ? "floats" : "strings"][kv.Key] = kv.Value;
            File.WriteAllText(Engine.PrefsPath, JsonSerializer.Serialize(file));
        }

        internal static void Load(string path)
        {
            _values.Clear();
            if (path == null || !File.Exists(path)) return;
            using var doc = JsonDocument.Parse(File.ReadAllText(path));
            foreach (var section in doc.RootElement.EnumerateObject())
            {
                foreach (var p in section.Value.EnumerateObject())
                {
                    _values[p.Name] = section.Name == "ints" ? p.Value.GetInt32() : section.Name == "floats" ? p.Value.GetSingle() : (object)p.Value.GetString();
                }
            }
        }
    }
}
