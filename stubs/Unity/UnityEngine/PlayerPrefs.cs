// Stand-in for the Unity engine (PlayerPrefs): not the engine itself. Values live in
// PlayerPrefs.json in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string s_Path;
        private static Dictionary<string, string> s_Values;

        private static Dictionary<string, string> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Values == null || s_Path != path)
                {
                    s_Path = path;
                    s_Values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return s_Values;
            }
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void Save()
        {
            Dictionary<string, string> values = Values;
            // Values reach the file only through Save here. Unity also writes them out when the
            // application quits.
            File.WriteAllText(s_Path, JsonSerializer.Serialize(values));
        }
    }
}
