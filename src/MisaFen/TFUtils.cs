/*
 * ParseJson turns JSON text into nested dictionaries, lists and primitives through ToObject. The
 * Load helpers then look keys up and convert them with the invariant culture, so the same text
 * reads the same on any device locale. ToJson goes the other way, for request bodies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace MisaFen
{
    /// <summary>
    /// Reads typed values out of the row dictionaries that blueprints, saves and server replies parse
    /// into. A missing key or a null value gives the default.
    /// </summary>
    public static class TFUtils
    {
        /// <summary>
        /// This is the device's own clock in UTC, not a time taken from a server reply.
        /// </summary>
        public static DateTime ServerTimeUtc
        {
            get { return DateTime.UtcNow; }
        }

        public static string LoadString(Dictionary<string, object> dict, string key, string defaultValue = null)
        {
            object value;
            if (dict == null || !dict.TryGetValue(key, out value) || value == null)
            {
                return defaultValue;
            }
            // Parsed numbers and booleans become invariant text; for example, 3.5 gives "3.5" and
            // true gives "True".
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static bool LoadBool(Dictionary<string, object> dict, string key, bool defaultValue)
        {
            object value;
            if (dict == null || !dict.TryGetValue(key, out value) || value == null)
            {
                return defaultValue;
            }
            string s = value as string;
            if (s != null)
            {
                // Strings are matched here because Convert.ToBoolean rejects "1". "1" and any
                // casing of "true" give true; every other string, "yes" included, gives false.
                return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            // JSON booleans pass through unchanged, and a number converts as nonzero-is-true.
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public static int LoadInt(Dictionary<string, object> dict, string key, int defaultValue = 0)
        {
            object value;
            // An empty string counts as missing. Other strings go to Convert.ToInt32, so "12"
            // gives 12 and "abc" throws FormatException. A double rounds half to even: 2.5 gives 2
            // and 3.5 gives 4.
            if (dict == null || !dict.TryGetValue(key, out value) || value == null || value as string == string.Empty)
            {
                return defaultValue;
            }
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static long LoadLong(Dictionary<string, object> dict, string key, long defaultValue)
        {
            object value;
            if (dict == null || !dict.TryGetValue(key, out value) || value == null || value as string == string.Empty)
            {
                return defaultValue;
            }
            return Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        /// <summary>The enum value named under key; a missing key gives the default.</summary>
        public static T LoadEnum<T>(Dictionary<string, object> dict, string key, T defaultValue) where T : struct, Enum
        {
            // When the key is missing, the default's own name is parsed back. A stored name must
            // match case exactly, and an unknown name throws.
            return Enum.Parse<T>(LoadString(dict, key, defaultValue.ToString()));
        }

        /// <summary>Parses JSON text into Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long, double, bool or null.</summary>
        public static object ParseJson(string json)
        {
            // The document is disposed on return, so ToObject copies every element into plain
            // objects rather than keeping JsonElements.
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return ToObject(doc.RootElement);
            }
        }

        public static string ToJson(object value)
        {
            return JsonSerializer.Serialize(value);
        }

        private static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        // If a property name repeats, the last value wins.
                        dict[p.Name] = ToObject(p.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    // Integers that fit a long come back as long, so 7 gives 7L; 7.5 or 1e30 come
                    // back as double.
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    // JSON null maps to null, which every Load helper treats as a missing key.
                    return null;
            }
        }
    }
}
