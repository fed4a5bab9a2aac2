using MisaFen;

/// <summary>
/// The player profile screen, outside this part of the game: opening it queues its push.
/// </summary>
public static class FactionPlayerProfileController
{
    public const string PREFAB_NAME = "frontEnd_playerProfile";

    public static void OpenPlayerProfile(string userId, AllianceData alliance, bool invited)
    {
        UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
        info.Add("userId", userId);
        info.Add("faction", alliance);
        info.Add("invited", invited);
        Singleton<UIManager>.Instance.QueuePush(PREFAB_NAME, info);
    }
}
