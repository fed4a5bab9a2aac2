/// <summary>
/// Picks a tile's amount: EquipSlot shows the equip amount, other modes the owned count.
/// </summary>
public enum ConsumableTileMode
{
    EquipSlot,
    PrepInventory,
    PrepDisplay
}
