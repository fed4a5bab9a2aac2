using MisaFen;

/// <summary>
/// The top menu bar: its icon names the menu the player is in.
/// </summary>
public class TopMenuController : Singleton<TopMenuController>
{
    public MenuType CurrentIcon { get; private set; }

    public void UpdateTopIconSprite(MenuType menu)
    {
        CurrentIcon = menu;
    }
}
