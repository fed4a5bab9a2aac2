using System;
using System.Collections.Generic;
using MisaFen;

public class WPPlayerData
{
    /// <summary>
    /// A new player gets a fresh ID.
    /// </summary>
    public string ID;

    public int Rank;

    /// <summary>
    /// The tutorial blocks done; "FTUE" is the first-time user experience.
    /// </summary>
    public List<string> CompletedTutorialBlocks;

    public string ActiveTutorialBlock;

    public WPPlayerData(Dictionary<string, object> dict)
    {
        ID = TFUtils.LoadString(dict, "ID", Guid.NewGuid().ToString("N"));
        Rank = TFUtils.LoadInt(dict, "Rank", 1);
        CompletedTutorialBlocks = WPSaveData.StringList(dict, "CompletedTutorialBlocks");
        ActiveTutorialBlock = TFUtils.LoadString(dict, "ActiveTutorialBlock", string.Empty);
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>
        {
            { "ID", ID },
            { "Rank", Rank },
            { "CompletedTutorialBlocks", CompletedTutorialBlocks },
            { "ActiveTutorialBlock", ActiveTutorialBlock },
        };
    }
}
