/// <summary>
/// The player's rank level.
/// </summary>
public class RankXpLevelData
{
    public int mCurrentLevel;

    public RankXpLevelData(int level)
    {
        mCurrentLevel = level;
    }
}
