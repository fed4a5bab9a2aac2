using MisaFen;

/// <summary>
/// The match: the fighter of each side and the side whose turn it is.
/// </summary>
public class WPGame : Singleton<WPGame>
{
    private readonly PlayerState[] mPlayers = new PlayerState[2];

    /// <summary>
    /// How many wrestlers the player brings to the match being set up: the slots up to the last one
    /// filled, at most the active quest's team size (a PVP team may be smaller than that).
    /// </summary>
    public static int GetPlayerWrestlerCount()
    {
        GameStateData state = Singleton<PlayerInfoScript>.Instance.StateData;
        int size = state.CurrentActiveQuest == null ? 1 : state.CurrentActiveQuest.PlayerTeamSize;
        return System.Math.Min(size, System.Array.FindLastIndex(state.PlayerWrestlers, w => w != null) + 1);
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
