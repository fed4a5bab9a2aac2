using System.Collections.Generic;

/// <summary>
/// Gems taken together (a match, or the gems an ability would destroy) and their worth to the fighter
/// whose turn it is (WPGame.CurrentTeam). A gem is worth the fighter's stat for its colour, plus
/// CHARGE_VALUE for each of the fighter's abilities of that colour with room left (the gem charges them),
/// plus what CalcGemModifierPriority gives for its modifier. The flags, lookahead level and blocks the AI
/// also passes do not change the worth.
/// </summary>
public class GemMatch
{
    public const int CHARGE_VALUE = 10;

    private readonly List<PZGameBlock> mBlocks = new List<PZGameBlock>();

    public GemMatch(bool flag)
    {
    }

    public int CachedAIPriority { get; private set; }

    /// <summary>
    /// Adds the cell's gem; an empty cell or a gem already in the match adds nothing.
    /// </summary>
    public void Add(PZGameGridCell cell)
    {
        if (cell.block != null && !mBlocks.Contains(cell.block))
        {
            mBlocks.Add(cell.block);
        }
    }

    public void CacheAIPriority(bool flag, int lookaheadLevel, bool pinned, bool inSubmission, List<PZGameBlock> blocks = null)
    {
        PlayerState player = WPGame.Instance.GetPlayer(WPGame.Instance.CurrentTeam);
        int priority = 0;
        foreach (PZGameBlock block in mBlocks)
        {
            priority += GemValue(player, block.gemType) + CalcGemModifierPriority(player, block, null, null, pinned, inSubmission);
        }
        CachedAIPriority = priority;
    }

    /// <summary>
    /// What the gem's modifier is worth to player: its strength (the int first param it was set with, else
    /// 0) plus the gem's worth to player when the modifier is player's own, as much taken away when it is
    /// another's, 0 without one. As for CacheAIPriority, the other arguments the AI passes change nothing.
    /// </summary>
    public int CalcGemModifierPriority(PlayerState player, PZGameBlock block, object param1, object param2, bool pinned, bool inSubmission)
    {
        if (block.gemModifier == GemModifier.None)
        {
            return 0;
        }
        int worth = (block.gemModifierParam1 is int ? (int) block.gemModifierParam1 : 0) + GemValue(player, block.gemType);
        return block.ownerPlayerIndex == player.Type.IntValue ? worth : -worth;
    }

    /// <summary>
    /// The damage the gems deal for player, bonus added to each (a negative bonus adds none).
    /// </summary>
    public int CalculateDamage(PlayerState player, int bonus)
    {
        int damage = 0;
        foreach (PZGameBlock block in mBlocks)
        {
            damage += PZGameBlock.CalculateDamage(player, block.gemType, 1, bonus < 0 ? 0 : bonus);
        }
        return damage;
    }

    /// <summary>
    /// How far the match moves that side's pin meter: a notch per gem.
    /// </summary>
    public int CalcPinMeterNotchMovementCount(int playerIndex)
    {
        return mBlocks.Count;
    }

    private static int GemValue(PlayerState player, GemType type)
    {
        int value = player.GetStatForGemType(type);
        foreach (AbilityState ability in player.AbilitySet)
        {
            if (ability != null && ability.Item.Form.CType == type && ability.CostFilled < ability.GetMaxFillAmount())
            {
                value += CHARGE_VALUE;
            }
        }
        return value;
    }
}
