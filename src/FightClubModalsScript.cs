/// <summary>
/// The fight card's modal screen, outside this part of the game; modalMode picks its content.
/// </summary>
public static class FightClubModalsScript
{
    public enum modalModes
    {
        lootConfirm
    }
}
