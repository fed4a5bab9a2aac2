using MisaFen;

/// <summary>
/// Jumps to the front-end place SceneFlowManager was told to jump to.
/// </summary>
public class DeepLinkManager : Singleton<DeepLinkManager>
{
    public void StartDeepLinkJump(bool animate)
    {
        if (LORNETIASingleton<SceneFlowManager>.Instance.DeepLinkJumpTo == SceneFlowManager.ReturnLocation.FightMenu)
        {
            Singleton<UIManager>.Instance.QueuePush(FightModeSelectController_R3.PREFAB_NAME, null);
        }
        else
        {
            Singleton<UIManager>.Instance.QueuePush(MainMenuController.MapScreenName, null);
        }
    }
}
