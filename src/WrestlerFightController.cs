using MisaFen;

/// <summary>
/// Runs a wrestler's strikes in a fight.
/// </summary>
public class WrestlerFightController : Singleton<WrestlerFightController>
{
    /// <summary>
    /// How many combo variations each tier has, by tier.
    /// </summary>
    public int[] ComboVariationCount;
}
