using MisaFen;

/// <summary>
/// A tournament's table of fame milestones, known by its ID.
/// </summary>
public class PVPMilestoneRewardData : LoadableData
{
}
