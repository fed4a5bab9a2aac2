using System.Collections.Generic;

/// <summary>
/// The one-time prizes of a fight card's quests, one item per quest in order.
/// </summary>
public class FightCardRewardsData
{
    public class Item
    {
        public string stringID;
    }

    public Item[] Items { get; private set; }

    public FightCardRewardsData(List<QuestData> quests)
    {
        Items = quests.ConvertAll(q => new Item { stringID = q.GuaranteedDrop == null ? string.Empty : q.GuaranteedDrop.ID }).ToArray();
    }
}
