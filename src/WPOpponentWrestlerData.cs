using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A wrestler of a PVP opponent's team: its form, level and move cards.
/// </summary>
public class WPOpponentWrestlerData
{
    public string ID;
    public int level;
    public WPOpponentItemInfo[] cards = new WPOpponentItemInfo[0];

    public WPOpponentWrestlerData()
    {
    }

    public WPOpponentWrestlerData(Dictionary<string, object> dict)
    {
        ID = TFUtils.LoadString(dict, "id", string.Empty);
        level = TFUtils.LoadInt(dict, "level", 1);
        List<Dictionary<string, object>> rows = WPSaveData.Rows(dict, "cards");
        cards = new WPOpponentItemInfo[rows.Count];
        for (int i = 0; i < rows.Count; i++)
        {
            cards[i] = new WPOpponentItemInfo(rows[i]);
        }
    }
}
