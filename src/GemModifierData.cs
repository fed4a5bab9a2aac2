/// <summary>
/// What a gem modifier does.
/// </summary>
public class GemModifierData
{
    /// <summary>
    /// Which fighter the modifier's effect lands on.
    /// </summary>
    public enum AffectedPlayer
    {
    }
}
