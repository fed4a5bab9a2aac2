using System.Collections.Generic;

/// <summary>
/// A fame milestone of a PVP tournament and what reaching it awards.
/// </summary>
public class PVPMilestoneEntry
{
    public int FamePointRequired;
    public List<RewardEntry> RewardEntries;
}
