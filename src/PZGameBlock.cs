/// <summary>
/// A gem on the board: its colour, and the modifier a fighter (its owner, -1 for none) put on it with the
/// modifier's params (param1 an int strength, or anything else for none).
/// </summary>
public class PZGameBlock
{
    public enum BlockColorMatchType
    {
        MatchAll
    }

    public GemType gemType;
    public GemModifier gemModifier;
    public int ownerPlayerIndex = -1;
    public object gemModifierParam1;
    public object gemModifierParam2;
    public AbilityState gemModifierAbility;
    public bool isBeingDestroyed;

    public PZGameBlock(GemType type)
    {
        gemType = type;
    }

    /// <summary>
    /// The damage count gems of that colour deal for player: each its stat for the colour plus bonus.
    /// </summary>
    public static int CalculateDamage(PlayerState player, GemType type, int count, int bonus)
    {
        return count * (player.GetStatForGemType(type) + bonus);
    }

    public bool HasOwnership()
    {
        return ownerPlayerIndex >= 0;
    }

    /// <summary>
    /// The modifier the gem carries for that player, else None.
    /// </summary>
    public GemModifier GetGemModifier(int playerIndex)
    {
        return ownerPlayerIndex == playerIndex ? gemModifier : GemModifier.None;
    }

    public GemModifier GetGemModifierForOwner(int ownerIndex)
    {
        return GetGemModifier(ownerIndex);
    }

    /// <summary>
    /// A gem carries one modifier: it takes one unless it is being destroyed or carries another.
    /// </summary>
    public bool CanReceiveGemModifier(GemModifier modifier)
    {
        return !isBeingDestroyed && (gemModifier == GemModifier.None || gemModifier == modifier);
    }

    public void SetGemModifier(GemModifier modifier, object param1, object param2, AbilityState ability, int ownerIndex)
    {
        gemModifier = modifier;
        gemModifierParam1 = param1;
        gemModifierParam2 = param2;
        gemModifierAbility = ability;
        ownerPlayerIndex = ownerIndex;
    }

    public PZGameBoard.SavedBlockInfo SaveBlock()
    {
        PZGameBoard.SavedBlockInfo info = new PZGameBoard.SavedBlockInfo();
        info.gemType = gemType;
        info.gemModifier = gemModifier;
        info.ownerPlayerIndex = ownerPlayerIndex;
        info.gemModifierParam1 = gemModifierParam1;
        info.gemModifierParam2 = gemModifierParam2;
        info.gemModifierAbility = gemModifierAbility;
        info.isBeingDestroyed = isBeingDestroyed;
        return info;
    }

    public void RestoreBlock(PZGameBoard.SavedBlockInfo info)
    {
        gemType = info.gemType;
        SetGemModifier(info.gemModifier, info.gemModifierParam1, info.gemModifierParam2, info.gemModifierAbility, info.ownerPlayerIndex);
        isBeingDestroyed = info.isBeingDestroyed;
    }
}
