/// <summary>
/// An effect a fighter puts on a gem; the gem carries it for that fighter (its owner).
/// </summary>
public enum GemModifier
{
    None,
    Countdown
}
