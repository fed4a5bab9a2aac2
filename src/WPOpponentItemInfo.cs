using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A move card of an opponent's wrestler.
/// </summary>
public class WPOpponentItemInfo
{
    public string ID;
    public int level;

    public WPOpponentItemInfo()
    {
    }

    public WPOpponentItemInfo(Dictionary<string, object> dict)
    {
        ID = TFUtils.LoadString(dict, "id", string.Empty);
        level = TFUtils.LoadInt(dict, "level", 1);
    }
}
