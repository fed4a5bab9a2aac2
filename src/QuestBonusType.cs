/// <summary>
/// A bonus a league grants its quests for a while.
/// </summary>
public enum QuestBonusType
{
    None
}
