/// <summary>
/// The faction feud's opponent selection screen, outside this part of the game.
/// </summary>
public static class FactionFeudOpponentSelectionController
{
    public enum DisplayMode
    {
        WrestlerSelection
    }
}
