using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A milestone of a rules-based event: the points that reach it and what it awards.
/// </summary>
public class RBEMilestoneEntry
{
    public int MilestonePoint;
    public int MilestoneIndex;
    public List<RewardEntry> RewardEntries;

    public RBEMilestoneEntry(Dictionary<string, object> dict, int index)
    {
        MilestonePoint = TFUtils.LoadInt(dict, "Points", 0);
        MilestoneIndex = index;
        RewardEntries = RewardEntry.ParseList(dict, "Rewards");
    }
}
