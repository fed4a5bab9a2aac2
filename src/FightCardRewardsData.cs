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
        Items = new Item[quests.Count];
        for (int i = 0; i < quests.Count; i++)
        {
            Items[i] = new Item { stringID = quests[i].GuaranteedDrop == null ? string.Empty : quests[i].GuaranteedDrop.ID };
        }
    }
}
