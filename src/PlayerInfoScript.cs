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

    /// <summary>
    /// The match being set up; not saved.
    /// </summary>
    public GameStateData StateData { get; set; } = new GameStateData();

    private static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, SaveFileName); }
    }

    protected override void Awake()
    {
        base.Awake();
        Dictionary<string, object> dict = File.Exists(SavePath) ? (Dictionary<string, object>)TFUtils.ParseJson(File.ReadAllText(SavePath)) : new Dictionary<string, object>();
        SaveData = new WPSaveData(dict);
    }

    /// <summary>
    /// Points the PVP teams at the player's wrestlers as they are now.
    /// </summary>
    public void UpdateMultiplayerData()
    {
        SaveData.MultiplayerData.Resolve(SaveData.ResourcesData);
    }

    /// <summary>
    /// Writes the save; onSaved runs once it is written.
    /// </summary>
    public void SaveWP(Action onSaved)
    {
        File.WriteAllText(SavePath, TFUtils.ToJson(SaveData.ToDict()));
        if (onSaved != null)
        {
            onSaved();
        }
    }

    /// <summary>
    /// A countdown as days and hours, or hours and minutes, or minutes and seconds: 93784 gives "1d 2h".
    /// </summary>
    public static string BuildSeasonDaysString(int seconds)
    {
        TimeSpan span = TimeSpan.FromSeconds(Math.Max(seconds, 0));
        if (span.Days > 0)
        {
            return span.Days + "d " + span.Hours + "h";
        }
        if (span.Hours > 0)
        {
            return span.Hours + "h " + span.Minutes + "m";
        }
        return span.Minutes + "m " + span.Seconds + "s";
    }
}
