/// <summary>
/// The store screen, outside this part of the game; it opens on one of its tabs.
/// </summary>
public static class StoreMain
{
    public enum TabType
    {
        Offers
    }
}
