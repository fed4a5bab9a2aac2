/// <summary>
/// An entry of the PVP battle log: an attack on the player, which the player may take revenge for.
/// </summary>
public class WPBattleLogEntry
{
}
