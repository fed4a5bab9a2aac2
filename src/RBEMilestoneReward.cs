using System.Collections.Generic;

/// <summary>
/// A segment's milestones, lowest first.
/// </summary>
public class RBEMilestoneReward
{
    public List<RBEMilestoneEntry> Milestones = new List<RBEMilestoneEntry>();

    /// <summary>
    /// The first milestone above score, or null when all are reached.
    /// </summary>
    public RBEMilestoneEntry GetNextMilestoneEntry(int score)
    {
        return Milestones.Find(m => m.MilestonePoint > score);
    }
}
