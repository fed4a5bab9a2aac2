/*
 * Holds a PVP opponent read from a row: identity, league, the rank point changes for a win or a
 * loss, and the team's wrestlers with their talent summed.
 */
using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A PVP opponent: the player, their team and the rank points a win or loss against them moves.
/// </summary>
public class WPOpponentData
{
    public string ID;
    public string playerName;
    public string currentLeagueName;
    public int rankpointWinDelta;
    public int rankpointLoseDelta;
    public int talent;
    public int numWrestlers;
    public WPOpponentWrestlerData[] wrestlerData = new WPOpponentWrestlerData[0];

    public WPOpponentData()
    {
    }

    public WPOpponentData(Dictionary<string, object> dict)
    {
        ID = TFUtils.LoadString(dict, "id", string.Empty);
        playerName = TFUtils.LoadString(dict, "name", string.Empty);
        currentLeagueName = TFUtils.LoadString(dict, "league", string.Empty);
        rankpointWinDelta = TFUtils.LoadInt(dict, "win_delta", 0);
        rankpointLoseDelta = TFUtils.LoadInt(dict, "lose_delta", 0);
        // Each wrestler row becomes a WPOpponentWrestlerData, which reads its own cards.
        List<Dictionary<string, object>> rows = WPSaveData.Rows(dict, "wrestlers");
        wrestlerData = new WPOpponentWrestlerData[rows.Count];
        for (int i = 0; i < rows.Count; i++)
        {
            wrestlerData[i] = new WPOpponentWrestlerData(rows[i]);
        }
        numWrestlers = wrestlerData.Length;
        // talent starts at 0 and adds each wrestler's Talent, built as a WrestlerItem at its
        // loaded level; two wrestlers of talent 40 and 55 give 95.
        foreach (WPOpponentWrestlerData wrestler in wrestlerData)
        {
            talent += new WrestlerItem(wrestler, wrestler.level, false).Talent;
        }
    }
}
