using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A rules-based event: points earned by playing reach milestones, segment by segment. Milestone
/// indexes run on across the segments.
/// </summary>
public class RBEEventData : LoadableData
{
    public List<RBESegmentEntry> Segments { get; private set; }

    public override void Populate(Dictionary<string, object> dict)
    {
        base.Populate(dict);
        Segments = new List<RBESegmentEntry>();
        int index = 0;
        foreach (object s in (List<object>)dict["Segments"])
        {
            RBESegmentEntry segment = new RBESegmentEntry();
            foreach (object m in (List<object>)((Dictionary<string, object>)s)["Milestones"])
            {
                segment.MilestoneReward.Milestones.Add(new RBEMilestoneEntry((Dictionary<string, object>)m, index++));
            }
            Segments.Add(segment);
        }
    }
}
