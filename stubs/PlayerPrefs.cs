// stand-in for unity's PlayerPrefs: typed values by key, saved to a file
// in the working directory that the next run reads on first use
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string path = "playerprefs.txt";
        private static Dictionary<string, object> values;

        private static Dictionary<string, object> Values => values ??= Read();

        /// <summary>
        /// Values reach the file only through Save, unlike Unity, which also writes them when the
        /// application quits.
        /// </summary>
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;

        // a missing key, or one of another type, gives the default
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);

        public static void DeleteAll() => values = new Dictionary<string, object>();

        // one line a key: type, key and value, tab-separated
        public static void Save() =>
            File.WriteAllLines(path, Values.Select(pair =>
                $"{pair.Value.GetType().Name}\t{pair.Key}\t{System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture)}"));

        private static T Get<T>(string key, T defaultValue) =>
            Values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;

        private static Dictionary<string, object> Read()
        {
            var read = new Dictionary<string, object>();
            if (!File.Exists(path))
                return read;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t', 3);
                read[parts[1]] = parts[0] switch
                {
                    "Int32" => int.Parse(parts[2], CultureInfo.InvariantCulture),
                    "Single" => float.Parse(parts[2], CultureInfo.InvariantCulture),
                    _ => parts[2]
                };
            }
            return read;
        }
    }
}
