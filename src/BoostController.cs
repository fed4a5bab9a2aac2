using MisaFen;

/// <summary>
/// Boosts that change how many gems, lines or area cells an ability reaches. No boost is active in this
/// fragment, so each Apply* returns the count unchanged.
/// </summary>
public class BoostController : Singleton<BoostController>
{
    public int ApplyDestroyGemCount(PlayerState player, int count, bool secondly, GemType type)
    {
        return count;
    }

    public int ApplyModGemCount(PlayerState player, int count, bool secondly, GemType type, GemModifier modifier = GemModifier.None)
    {
        return count;
    }

    public int ApplyModGemLineCount(PlayerState player, int count, bool secondly, GemType type, GemModifier modifier)
    {
        return count;
    }

    public int ApplyModGemAreaCount(PlayerState player, int count, bool secondly, GemType type, GemModifier modifier = GemModifier.None)
    {
        return count;
    }
}
