// Stand-in for the LoopScrollRect plug-in's UnityEngine.UI.LoopScrollRectBase, a Unity UI plug-in (the engine is the host and is not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// A scroll list that keeps cells only for the items it shows, from ItemTypeStart up to (not
    /// including) ItemTypeEnd, under its content. The stand-in's viewport holds every item from
    /// the first one shown to the last, so a refill shows items from its start index to totalCount.
    /// Cells are placed under the content in item order.
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class LoopScrollRectBase : ScrollRectExtend
    {
        /// <summary>The number of items; a cell is made for each item shown.</summary>
        public int totalCount;

        /// <summary>Set by the caller when cells of several kinds share the list.</summary>
        [NonSerialized] public bool bMultiData;

        /// <summary>The cells shown, in item order; a cell handed back may stay under the content, inactive.</summary>
        private readonly List<Transform> m_Cells = new List<Transform>();

        protected int itemTypeStart;
        protected int itemTypeEnd;

        /// <summary>The index of the first item shown.</summary>
        public int ItemTypeStart => itemTypeStart;

        /// <summary>One past the index of the last item shown.</summary>
        public int ItemTypeEnd => itemTypeEnd;

        protected abstract GameObject GetFromTempPool(int itemIdx);

        protected abstract void ReturnToTempPool(Transform trans);

        protected abstract void ProvideData(Transform transform, int index);

        /// <summary>Takes every cell back and shows no item.</summary>
        public void ClearCells()
        {
            itemTypeStart = 0;
            itemTypeEnd = 0;
            totalCount = 0;
            ReturnAllCells();
        }

        /// <summary>Sets the item count, then refreshes the cells (or refills them from the first item).</summary>
        public void RefreshCellsCount(int count, bool refill = false)
        {
            totalCount = count;
            RefreshCells(refill);
        }

        /// <summary>
        /// Gives the cells shown the data of their items again, taking back cells past the last
        /// item and adding cells for items that now fit; with refill, rebuilds from the first item.
        /// </summary>
        public void RefreshCells(bool refill = false)
        {
            if (refill)
            {
                RefillCells(0);
                return;
            }
            if (!isActiveAndEnabled || content == null)
                return;
            if (itemTypeStart > Math.Max(0, totalCount))
                itemTypeStart = Math.Max(0, totalCount);
            itemTypeEnd = itemTypeStart;
            var kept = new List<Transform>();
            foreach (var cell in m_Cells.ToArray())
            {
                if (cell == null)
                    continue;
                if (itemTypeEnd < totalCount)
                {
                    ProvideData(cell, itemTypeEnd);
                    itemTypeEnd++;
                    kept.Add(cell);
                }
                else
                {
                    ReturnToTempPool(cell);
                }
            }
            m_Cells.Clear();
            m_Cells.AddRange(kept);
            FillToEnd();
        }

        /// <summary>Refills from the given item, or refreshes in place when the index is null or negative.</summary>
        public void RefreshCells(int? startItem)
        {
            if (startItem.HasValue && startItem.Value >= 0)
                RefillCells(startItem.Value);
            else
                RefreshCells(false);
        }

        /// <summary>Takes every cell back and makes new ones from the given item to the last.</summary>
        private void RefillCells(int startItem)
        {
            if (content == null)
                return;
            ReturnAllCells();
            itemTypeStart = Mathf.Clamp(startItem, 0, Math.Max(0, totalCount));
            itemTypeEnd = itemTypeStart;
            FillToEnd();
        }

        /// <summary>Brings the item into the shown range; the stand-in moves at once, not over the time given.</summary>
        public void ScrollToCellWithinTime(int index, float time)
        {
            if (totalCount >= 0 && (index < 0 || index >= totalCount))
            {
                Debug.LogErrorFormat("invalid index {0}", index);
                return;
            }
            if (index < itemTypeStart || index >= itemTypeEnd)
                RefillCells(index);
        }

        /// <summary>The cell at a position among those shown (0 is the cell of ItemTypeStart), or null.</summary>
        public Transform FindChild(int index)
        {
            if (index < 0 || index >= m_Cells.Count)
                return null;
            return m_Cells[index];
        }

        private void FillToEnd()
        {
            while (itemTypeEnd < totalCount)
            {
                var go = GetFromTempPool(itemTypeEnd);
                if (go == null)
                    break;
                var trans = go.transform;
                trans.SetParent(content, false);
                trans.SetAsLastSibling();
                go.SetActive(true);
                m_Cells.Add(trans);
                ProvideData(trans, itemTypeEnd);
                itemTypeEnd++;
            }
        }

        private void ReturnAllCells()
        {
            var cells = m_Cells.ToArray();
            m_Cells.Clear();
            for (var i = cells.Length - 1; i >= 0; i--)
            {
                if (cells[i] != null)
                    ReturnToTempPool(cells[i]);
            }
        }
    }
}
