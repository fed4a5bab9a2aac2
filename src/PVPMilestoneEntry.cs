using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A fame milestone of a PVP tournament and what reaching it awards.
/// </summary>
public class PVPMilestoneEntry
{
    public int FamePointRequired;
    public List<RewardEntry> RewardEntries;

    public PVPMilestoneEntry(Dictionary<string, object> dict)
    {
        FamePointRequired = TFUtils.LoadInt(dict, "FamePointRequired", 0);
        RewardEntries = RewardEntry.ParseList(dict, "Rewards");
    }
}
