using MisaFen;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves between the front end and the battle, and remembers where to come back to.
/// </summary>
public class SceneFlowManager : LORNETIASingleton<SceneFlowManager>
{
    public const string BattleSceneName = "Battle";

    public enum ReturnLocation
    {
        Map,
        FightMenu
    }

    public ReturnLocation DeepLinkJumpTo { get; private set; }

    public void SetReturnLocation(ReturnLocation location)
    {
    }

    public void SetDeepLinkJumpLocation(ReturnLocation location)
    {
        DeepLinkJumpTo = location;
    }

    public void LoadBattleScene(bool additive)
    {
        SceneManager.LoadScene(BattleSceneName);
    }
}
