using MisaFen;

/// <summary>
/// A faction feud the player's faction is in.
/// </summary>
public class FactionFeudData : LoadableData
{
}
