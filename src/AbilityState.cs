using MisaFen;

/// <summary>
/// An ability in a match: its owner, and the MP filled towards firing it.
/// </summary>
public class AbilityState
{
    /// <summary>
    /// Joins the owner's AbilitySet; Index is its place there.
    /// </summary>
    public AbilityState(PlayerState owner, AbilityItem item)
    {
        OwnerPlayer = owner;
        Item = item;
        Index = owner.AbilitySet.Count;
        owner.AbilitySet.Add(this);
    }

    public PlayerState OwnerPlayer { get; private set; }

    public PlayerType Owner
    {
        get { return OwnerPlayer.Type; }
    }

    public AbilityItem Item { get; private set; }

    public int Index { get; private set; }

    public float CostFilled { get; set; }

    /// <summary>
    /// The MP that fills the ability: its cost.
    /// </summary>
    public int GetMaxFillAmount()
    {
        return Item.Form.Cost;
    }

    public bool IsSubmission()
    {
        return Item.Form.Submission;
    }
}
