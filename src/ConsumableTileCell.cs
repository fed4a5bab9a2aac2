/// <summary>
/// A row of the owned-consumables list.
/// </summary>
public class ConsumableTileCell : ScrollerDataBase
{
    public ConsumableData Data;

    public ConsumableTileCell(ConsumableData data)
    {
        Data = data;
    }
}
