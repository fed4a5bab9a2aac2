using MisaFen;

/// <summary>
/// The top menu bar: its icon names the menu the player is in.
/// </summary>
public class TopMenuController : Singleton<TopMenuController>
{
    public const string StoreScreenName = "frontEnd_store";

    public void UpdateTopIconSprite(MenuType menu)
    {
    }

    /// <summary>
    /// Opens the store on the named tab (a StoreMain.TabType).
    /// </summary>
    public void ShowStore(string tabName)
    {
        UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
        info.Add("tab", tabName);
        Singleton<UIManager>.Instance.QueuePush(StoreScreenName, info);
    }
}
