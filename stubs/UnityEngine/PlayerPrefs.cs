// Stand-in for the engine (UnityEngine): PlayerPrefs kept in PlayerPrefs.json in the working directory.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static readonly object gate = new object();
        static Dictionary<string, string> values;

        // Loaded on first use, so values saved by an earlier run are there after a restart.
        static Dictionary<string, string> Values => values ??= File.Exists(FileName)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FileName))
            : new Dictionary<string, string>();

        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue)
        {
            lock (gate) return Values.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            lock (gate) { Values[key] = value; Save(); }
        }

        public static void Save()
        {
            lock (gate) File.WriteAllText(FileName, JsonSerializer.Serialize(Values));
        }
    }
}
