using System.Collections.Generic;
using MisaFen;

/// <summary>
/// The player's PVP teams: the offense packed, the defense by slot (null for an empty slot). The save keeps
/// form IDs.
/// </summary>
public class WPMultiplayerData
{
    public const int MaxTeamSize = 5;

    private readonly List<string> mOffensiveIDs;
    private readonly List<string> mDefensiveIDs;

    public List<WrestlerItem> OffensiveSS { get; private set; }

    public List<WrestlerItem> DefensiveSS { get; private set; }

    public WPMultiplayerData(Dictionary<string, object> dict)
    {
        mOffensiveIDs = WPSaveData.StringList(dict, "OffensiveSS");
        mDefensiveIDs = WPSaveData.StringList(dict, "DefensiveSS");
    }

    /// <summary>
    /// Resolves the teams' IDs (as loaded, then as the teams now stand) to the player's own wrestlers.
    /// </summary>
    public void Resolve(WPResourceData resources)
    {
        List<string> ids = OffensiveSS == null ? mOffensiveIDs : IDs(OffensiveSS);
        OffensiveSS = Wrestlers(ids, resources);
        Pack(OffensiveSS);
        ids = DefensiveSS == null ? mDefensiveIDs : IDs(DefensiveSS);
        DefensiveSS = Wrestlers(ids, resources);
    }

    private static List<WrestlerItem> Wrestlers(List<string> ids, WPResourceData resources)
    {
        List<WrestlerItem> team = new List<WrestlerItem>();
        foreach (string id in ids)
        {
            team.Add(resources.GetWrestler(id));
        }
        return team;
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>
        {
            { "OffensiveSS", IDs(OffensiveSS) },
            { "DefensiveSS", IDs(DefensiveSS) },
        };
    }

    private static List<string> IDs(List<WrestlerItem> team)
    {
        List<string> ids = new List<string>();
        foreach (WrestlerItem wrestler in team)
        {
            ids.Add(wrestler == null ? null : wrestler.Form.ID);
        }
        return ids;
    }

    public void SetDefensiveSS(WrestlerItem wrestler, int slot)
    {
        WPSaveData.SetSlot(DefensiveSS, wrestler, slot);
    }

    public void SetOffensiveSS(WrestlerItem wrestler, int slot)
    {
        WPSaveData.SetSlot(OffensiveSS, wrestler, slot);
        Pack(OffensiveSS);
    }

    /// <summary>
    /// Drops the empty slots, so the team is packed: a wrestler no longer owned, or a pick past the end,
    /// leaves no gap.
    /// </summary>
    private static void Pack(List<WrestlerItem> team)
    {
        for (int i = team.Count - 1; i >= 0; i--)
        {
            if (team[i] == null)
            {
                team.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// A PVP team has one to MaxTeamSize wrestlers.
    /// </summary>
    public static bool isPVPTeamSizeValid(int count)
    {
        return count >= 1 && count <= MaxTeamSize;
    }

    /// <summary>
    /// Whether the offense (or the defense) has a valid size.
    /// </summary>
    public bool isPVPTeamSizeValid(bool offensive)
    {
        return isPVPTeamSizeValid((offensive ? OffensiveSS : DefensiveSS).FindAll(w => w != null).Count);
    }
}
