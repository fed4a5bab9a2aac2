using System;
using System.Collections.Generic;
using MisaFen;

public class WPPlayerData
{
    /// <summary>
    /// A new player gets a fresh ID.
    /// </summary>
    public string ID;

    public string Name;

    /// <summary>
    /// The name the player goes by in PVP; empty until chosen.
    /// </summary>
    public string MultiplayerPlayerName;

    public int Rank;

    public int RankXP;

    /// <summary>
    /// The rank XP before the match being played, for the result screen.
    /// </summary>
    public int PreMatchRankXP;

    /// <summary>
    /// The tutorial blocks done; "FTUE" is the first-time user experience.
    /// </summary>
    public List<string> CompletedTutorialBlocks;

    public string ActiveTutorialBlock;

    /// <summary>
    /// The consumable IDs in the three equip slots; "" for an empty slot.
    /// </summary>
    public List<string> SelectedConsumableIDs;

    /// <summary>
    /// The "don't warn me again" flags, by warning (see MiscParams for each warning's index).
    /// </summary>
    public bool[] DisableWarnings;

    public WPPlayerData(Dictionary<string, object> dict)
    {
        ID = TFUtils.LoadString(dict, "ID", Guid.NewGuid().ToString("N"));
        Name = TFUtils.LoadString(dict, "Name", "Player");
        MultiplayerPlayerName = TFUtils.LoadString(dict, "MultiplayerPlayerName", string.Empty);
        Rank = TFUtils.LoadInt(dict, "Rank", 1);
        RankXP = TFUtils.LoadInt(dict, "RankXP", 0);
        CompletedTutorialBlocks = WPSaveData.StringList(dict, "CompletedTutorialBlocks");
        ActiveTutorialBlock = TFUtils.LoadString(dict, "ActiveTutorialBlock", string.Empty);
        SelectedConsumableIDs = WPSaveData.StringList(dict, "SelectedConsumableIDs");
        DisableWarnings = new bool[MiscParams.WarningCount];
        object w;
        dict.TryGetValue("DisableWarnings", out w);
        List<object> warnings = w as List<object>;
        for (int i = 0; warnings != null && i < warnings.Count && i < DisableWarnings.Length; i++)
        {
            DisableWarnings[i] = (bool)warnings[i];
        }
    }

    public RankXpLevelData RankXpLevelData
    {
        get { return new RankXpLevelData(Rank); }
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>
        {
            { "ID", ID },
            { "Name", Name },
            { "MultiplayerPlayerName", MultiplayerPlayerName },
            { "Rank", Rank },
            { "RankXP", RankXP },
            { "CompletedTutorialBlocks", CompletedTutorialBlocks },
            { "ActiveTutorialBlock", ActiveTutorialBlock },
            { "SelectedConsumableIDs", SelectedConsumableIDs },
            { "DisableWarnings", DisableWarnings },
        };
    }
}
