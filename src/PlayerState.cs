using System.Collections.Generic;
using MisaFen;

/// <summary>
/// A fighter in a match: its side, HP, pin and submission state, abilities and stats by gem colour.
/// </summary>
public class PlayerState
{
    public bool pinned;
    public bool inSubmission;

    public PlayerState(PlayerType type)
    {
        Type = type;
    }

    public PlayerType Type { get; private set; }

    public int HP { get; set; }

    public List<AbilityState> AbilitySet { get; } = new List<AbilityState>();

    public Dictionary<GemType, int> Stats { get; } = new Dictionary<GemType, int>();

    /// <summary>
    /// The stat for that colour; 0 for a colour the fighter has none of.
    /// </summary>
    public int GetStatForGemType(GemType type)
    {
        int stat;
        return Stats.TryGetValue(type, out stat) ? stat : 0;
    }

    /// <summary>
    /// How many moves ahead the AI looks: this AI rates the move in hand only.
    /// </summary>
    public int GetAILookaheadLevel()
    {
        return 0;
    }
}
