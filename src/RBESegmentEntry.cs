/// <summary>
/// A segment of a rules-based event, with its milestone track.
/// </summary>
public class RBESegmentEntry
{
    public RBEMilestoneReward MilestoneReward = new RBEMilestoneReward();
}
