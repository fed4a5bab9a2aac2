/// <summary>
/// A row of a scroller whose rows come in several kinds of view.
/// </summary>
public class MultiViewScrollerData : ScrollerDataBase
{
}
