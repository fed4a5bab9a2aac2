using System.Collections.Generic;

/// <summary>
/// The player's save, section by section.
/// </summary>
public class WPSaveData
{
    public WPPlayerData PlayerData { get; private set; }

    public WPResourceData ResourcesData { get; private set; }

    public WPPVEProgressionData PVEProgressionData { get; private set; }

    public WPMultiplayerData MultiplayerData { get; private set; }

    public WPSaveData(Dictionary<string, object> dict)
    {
        PlayerData = new WPPlayerData(Section(dict, "PlayerData"));
        ResourcesData = new WPResourceData(Section(dict, "ResourcesData"));
        PVEProgressionData = new WPPVEProgressionData(Section(dict, "PVEProgressionData"));
        MultiplayerData = new WPMultiplayerData(Section(dict, "MultiplayerData"));
        MultiplayerData.Resolve(ResourcesData);
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>
        {
            { "PlayerData", PlayerData.ToDict() },
            { "ResourcesData", ResourcesData.ToDict() },
            { "PVEProgressionData", PVEProgressionData.ToDict() },
            { "MultiplayerData", MultiplayerData.ToDict() },
        };
    }

    /// <summary>
    /// The dictionary under key, or an empty one.
    /// </summary>
    public static Dictionary<string, object> Section(Dictionary<string, object> dict, string key)
    {
        object section;
        if (dict.TryGetValue(key, out section) && section is Dictionary<string, object>)
        {
            return (Dictionary<string, object>)section;
        }
        return new Dictionary<string, object>();
    }

    /// <summary>
    /// Puts value in a slot of a list kept by slot, padding the slots before it with empty ones.
    /// </summary>
    public static void SetSlot<T>(List<T> list, T value, int slot) where T : class
    {
        while (list.Count <= slot)
        {
            list.Add(null);
        }
        list[slot] = value;
    }

    /// <summary>
    /// The rows of the list under key, or none.
    /// </summary>
    public static List<Dictionary<string, object>> Rows(Dictionary<string, object> dict, string key)
    {
        return ListOf<Dictionary<string, object>>(dict, key);
    }

    public static List<string> StringList(Dictionary<string, object> dict, string key)
    {
        return ListOf<string>(dict, key);
    }

    private static List<T> ListOf<T>(Dictionary<string, object> dict, string key) where T : class
    {
        List<T> items = new List<T>();
        object list;
        if (dict.TryGetValue(key, out list) && list is List<object>)
        {
            foreach (object o in (List<object>)list)
            {
                items.Add((T)o);
            }
        }
        return items;
    }
}
