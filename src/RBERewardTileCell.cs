/// <summary>
/// A row of an event's milestone board; BoardEntry is the milestone it shows.
/// </summary>
public class RBERewardTileCell : ScrollerDataBase
{
    public object BoardEntry;
}
