using EnhancedUI.EnhancedScroller;
using UnityEngine;

/// <summary>
/// One row of a scroller. DataPopulateCallback fills the row's cell view when the scroller shows it.
/// </summary>
public class ScrollerDataBase
{
    public System.Action<EnhancedScrollerCellView, ScrollerDataBase, GameObject> DataPopulateCallback;
}
