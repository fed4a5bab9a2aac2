using MisaFen;

/// <summary>
/// The bottom menu bar of the front end.
/// </summary>
public class BottomMenuController : Singleton<BottomMenuController>
{
    private MenuType mCurrentMenu = MenuType.Main;

    public MenuType GetCurrentMenu()
    {
        return mCurrentMenu;
    }

    /// <summary>
    /// Goes back to the home menu: every screen closes.
    /// </summary>
    public void BackToHomeMenu()
    {
        foreach (UIScreen screen in Singleton<UIManager>.Instance.frontEndScreenStack.ToArray())
        {
            screen.CloseScreen();
        }
        mCurrentMenu = MenuType.Main;
    }

    /// <summary>
    /// A menu opens once the player's rank reaches its unlock rank.
    /// </summary>
    public bool IsMenuUnlocked(MenuType menu)
    {
        return Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.Rank >= MiscParams.GetMenuUnlockRank(menu);
    }

    public string GetMenuUnlockLevel(MenuType menu)
    {
        return MiscParams.GetMenuUnlockRank(menu).ToString();
    }

    /// <summary>
    /// The faction menu: the player's faction when there is one, else the faction search.
    /// </summary>
    public void OnClickAllianceMenu()
    {
        AllianceData alliance = Singleton<AllianceManager>.Instance.PlayerAlliance;
        if (alliance.hasRealAllianceName())
        {
            UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
            info.Add("faction", alliance);
            Singleton<UIManager>.Instance.QueuePush("frontEnd_allianceDetail", info);
        }
        else
        {
            Singleton<UIManager>.Instance.QueuePush(FactionSearchController.PREFAB_NAME, null);
        }
    }
}
