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
        return dict.TryGetValue(key, out object section) && section is Dictionary<string, object> d ? d : new Dictionary<string, object>();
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
        return dict.TryGetValue(key, out object list) && list is List<object> l ? l.ConvertAll(o => (Dictionary<string, object>)o) : new List<Dictionary<string, object>>();
    }

    public static List<string> StringList(Dictionary<string, object> dict, string key)
    {
        return dict.TryGetValue(key, out object list) && list is List<object> l ? l.ConvertAll(o => (string)o) : new List<string>();
    }
}
