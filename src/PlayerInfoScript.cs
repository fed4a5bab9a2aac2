using System;
using System.Collections.Generic;
using System.IO;
using MisaFen;
using UnityEngine;

/// <summary>
/// The player's save, read from save.json in Application.persistentDataPath. Without one the player is new.
/// </summary>
public class PlayerInfoScript : Singleton<PlayerInfoScript>
{
    public const string SaveFileName = "save.json";

    public WPSaveData SaveData { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        string path = Path.Combine(Application.persistentDataPath, SaveFileName);
        Dictionary<string, object> dict = File.Exists(path) ? (Dictionary<string, object>)TFUtils.ParseJson(File.ReadAllText(path)) : new Dictionary<string, object>();
        SaveData = new WPSaveData(dict);
    }
}

public class WPSaveData
{
    public WPPlayerData PlayerData { get; private set; }

    public WPSaveData(Dictionary<string, object> dict)
    {
        PlayerData = new WPPlayerData(Section(dict, "PlayerData"));
    }

    private static Dictionary<string, object> Section(Dictionary<string, object> dict, string key)
    {
        return dict.TryGetValue(key, out object section) && section is Dictionary<string, object> d ? d : new Dictionary<string, object>();
    }
}

public class WPPlayerData
{
    /// <summary>
    /// A new player gets a fresh ID.
    /// </summary>
    public string ID;

    public WPPlayerData(Dictionary<string, object> dict)
    {
        ID = TFUtils.LoadString(dict, "ID", Guid.NewGuid().ToString("N"));
    }
}
