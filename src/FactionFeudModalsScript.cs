/// <summary>
/// The faction feud's modal screen, outside this part of the game; modalMode picks its content.
/// </summary>
public static class FactionFeudModalsScript
{
    public enum modalModes
    {
        lootConfirm
    }
}
