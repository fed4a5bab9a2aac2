using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace MisaFen
{
    /// <summary>
    /// Text for a key, from the table in StreamingAssets/Localization.json. An unknown key comes back as itself.
    /// </summary>
    public class KFFLocalization
    {
        private static Dictionary<string, object> s_Table;

        public static string Get(string key)
        {
            if (s_Table == null)
            {
                string path = Path.Combine(Application.streamingAssetsPath, "Localization.json");
                s_Table = File.Exists(path) ? (Dictionary<string, object>)TFUtils.ParseJson(File.ReadAllText(path)) : new Dictionary<string, object>();
            }
            return TFUtils.LoadString(s_Table, key, key);
        }
    }

    public class LORNETIALocalization : KFFLocalization
    {
    }

    public static class LocalizationExtensions
    {
        /// <summary>
        /// The text for this localization key.
        /// </summary>
        public static string Get(this string key)
        {
            return KFFLocalization.Get(key);
        }
    }
}
