using EnhancedUI.EnhancedScroller;
using UnityEngine;

/// <summary>
/// Feeds an EnhancedScroller one cell view per data row, filled through the row's DataPopulateCallback.
/// </summary>
public class ScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public EnhancedScroller myScroller;

    public EnhancedScrollerCellView cellViewPrefab;

    public float cellViewSize = 100f;

    private ScrollerDataBase[] mData = new ScrollerDataBase[0];

    public void SetData(ScrollerDataBase[] data)
    {
        mData = data;
    }

    /// <summary>
    /// Redraws the scroller from the data set last.
    /// </summary>
    public void Reset()
    {
        myScroller.Delegate = this;
        myScroller.ReloadData();
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return mData.Length;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return cellViewSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        EnhancedScrollerCellView cellView = scroller.GetCellView(cellViewPrefab);
        ScrollerDataBase data = mData[dataIndex];
        if (data.DataPopulateCallback != null)
        {
            data.DataPopulateCallback(cellView, data, cellView.gameObject);
        }
        return cellView;
    }
}
