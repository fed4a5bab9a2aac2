// Stand-in for the EnhancedScroller package (EnhancedUI.EnhancedScroller): not the package itself. No
// recycling or scrolling: ReloadData makes one cell view per row under the container.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);

        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);

        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public string cellIdentifier;

        public int cellIndex;

        public int dataIndex;

        public bool active;

        public virtual void RefreshCellView()
        {
        }
    }

    public class EnhancedScroller : MonoBehaviour
    {
        public RectTransform Container;

        private readonly List<EnhancedScrollerCellView> mActiveCells = new List<EnhancedScrollerCellView>();

        public IEnhancedScrollerDelegate Delegate { get; set; }

        public GameObject GetContainerRoot
        {
            get { return Container.gameObject; }
        }

        public void ReloadData(float scrollPositionFactor = 0f)
        {
            foreach (EnhancedScrollerCellView cell in mActiveCells)
            {
                cell.active = false;
                cell.gameObject.SetActive(false);
                Destroy(cell.gameObject);
            }
            mActiveCells.Clear();
            if (Delegate == null)
            {
                return;
            }
            int count = Delegate.GetNumberOfCells(this);
            for (int i = 0; i < count; i++)
            {
                EnhancedScrollerCellView cell = Delegate.GetCellView(this, i, i);
                cell.dataIndex = i;
                cell.cellIndex = i;
                cell.active = true;
                mActiveCells.Add(cell);
            }
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            return Instantiate(cellPrefab, Container);
        }
    }
}
