/// <summary>
/// What a fight-card quest can drop: one loot table per loot column.
/// </summary>
public class FightCardLootData
{
    private readonly QuestData mQuest;

    public FightCardLootData(QuestData quest)
    {
        mQuest = quest;
    }

    /// <summary>
    /// The top rewards of a loot column, whatever the opponents' talent; none past the quest's tables.
    /// </summary>
    public RewardEntry[] GetAllPossibleRewards(int opponentTalent, int column)
    {
        return column < mQuest.WeightsTables.Count ? mQuest.WeightsTables[column].TopRewards : new RewardEntry[0];
    }
}
