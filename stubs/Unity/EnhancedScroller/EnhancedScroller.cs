// Stand-in for the EnhancedScroller package (EnhancedUI.EnhancedScroller): not the package itself. No
// recycling or scrolling: ReloadData makes one cell view per row under the container.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);

        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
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

        /// <summary>
        /// The scrollPositionFactor argument is ignored here, while the package moves the scroll
        /// position to that fraction of the scrollable size after reloading.
        /// </summary>
        public void ReloadData(float scrollPositionFactor = 0f)
        {
            foreach (EnhancedScrollerCellView cell in mActiveCells)
            {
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
                mActiveCells.Add(cell);
            }
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            return Instantiate(cellPrefab, Container);
        }
    }
}
