using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A table of fame milestones, lowest first.
/// </summary>
public class PVPMilestoneRewardData : LoadableData
{
    public List<PVPMilestoneEntry> Milestones { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        Milestones = ((List<object>)dict["Milestones"]).ConvertAll(o => new PVPMilestoneEntry((Dictionary<string, object>)o));
    }
}
