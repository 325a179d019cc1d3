// Stand-in for Unity's PlayerPrefs: int/float/string values kept in prefs.json beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "prefs.json");

        private static Dictionary<string, JsonElement> _values;
        private static string _loadedFrom;

        private static Dictionary<string, JsonElement> Values()
        {
            if (_values != null && _loadedFrom == path) return _values;
            _loadedFrom = path;
            _values = File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) ?? new Dictionary<string, JsonElement>()
                : new Dictionary<string, JsonElement>();
            return _values;
        }

        private static void Set(string key, object value)
        {
            Values()[key] = JsonSerializer.SerializeToElement(value);
            // Every set writes the whole file at once, whereas Unity keeps changes in memory until
            // Save is called or the application quits.
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key, int defaultValue = 0)
            => Values().TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;

        public static string GetString(string key, string defaultValue = "")
            => Values().TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;

        public static bool HasKey(string key) => Values().ContainsKey(key);

        public static void DeleteAll()
        {
            Values().Clear();
            Save();
        }

        public static void Save()
        {
            try
            {
                File.WriteAllText(path, JsonSerializer.Serialize(Values()));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new PlayerPrefsException("Could not save preferences: " + e.Message);
            }
        }
    }
}
