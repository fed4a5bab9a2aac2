using MisaFen;

/// <summary>
/// The tutorial's state, from the player's save: the blocks done and the one running.
/// </summary>
public class TutorialController : Singleton<TutorialController>
{
    public const string FTUEBlock = "FTUE";

    private static WPPlayerData Player
    {
        get { return Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData; }
    }

    public bool IsFTUEComplete()
    {
        return IsBlockComplete(FTUEBlock);
    }

    public bool IsBlockComplete(string blockId)
    {
        return Player.CompletedTutorialBlocks.Contains(blockId);
    }

    public bool IsBlockActive(string blockId)
    {
        return Player.ActiveTutorialBlock == blockId;
    }

    /// <summary>
    /// Starts a tutorial block not done yet.
    /// </summary>
    public void StartTutorialBlock(string blockId)
    {
        if (!IsBlockComplete(blockId))
        {
            Player.ActiveTutorialBlock = blockId;
        }
    }

    /// <summary>
    /// Starts the block when no other block is running.
    /// </summary>
    public void StartTutorialIfPrevStateComplete(string blockId)
    {
        if (!IsAnyTutorialActive())
        {
            StartTutorialBlock(blockId);
        }
    }

    public bool IsAnyTutorialActive()
    {
        return !string.IsNullOrEmpty(Player.ActiveTutorialBlock);
    }
}
