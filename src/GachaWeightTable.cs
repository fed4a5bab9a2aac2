using System.Collections.Generic;

/// <summary>
/// A quest's loot table; its top rewards are the ones the prep screen previews.
/// </summary>
public class GachaWeightTable
{
    public RewardEntry[] TopRewards;

    public GachaWeightTable(Dictionary<string, object> dict)
    {
        TopRewards = RewardEntry.ParseList(dict, "TopRewards").ToArray();
    }
}
