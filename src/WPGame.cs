using MisaFen;

/// <summary>
/// The match: the fighter of each side and the side whose turn it is.
/// </summary>
public class WPGame : Singleton<WPGame>
{
    private readonly PlayerState[] mPlayers = new PlayerState[2];

    /// <summary>
    /// How many wrestlers the player brings to the match being set up: the active quest's team size.
    /// </summary>
    public static int GetPlayerWrestlerCount()
    {
        QuestData quest = Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest;
        return quest == null ? 1 : quest.PlayerTeamSize;
    }

    public PlayerType CurrentTeam { get; set; } = PlayerType.Player;

    public void SetPlayer(PlayerState player)
    {
        mPlayers[player.Type.IntValue] = player;
    }

    public PlayerState GetPlayer(PlayerType team)
    {
        return mPlayers[team.IntValue];
    }

    /// <summary>
    /// The fighter an ability's owner faces: the other side's.
    /// </summary>
    public PlayerState GetCurrentTarget(AbilityState ability)
    {
        return mPlayers[1 - ability.Owner.IntValue];
    }
}
