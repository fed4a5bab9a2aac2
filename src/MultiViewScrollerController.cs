/// <summary>
/// A scroller whose rows come in several kinds of view; each row's populate callback fills its own kind.
/// </summary>
public class MultiViewScrollerController : ScrollerController
{
}
