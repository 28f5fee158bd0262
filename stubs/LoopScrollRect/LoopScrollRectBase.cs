// Stand-in for the LoopScrollRect plug-in's UnityEngine.UI.LoopScrollRectBase, a Unity UI plug-in (the engine is the host and is not rebuilt here).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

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
    public abstract class LoopScrollRectBase : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>The number of items; a cell is made for each item shown.</summary>
        [Tooltip("Total count, negative means INFINITE mode")]
        public int totalCount;

        /// <summary>Set by the caller when cells of several kinds share the list.</summary>
        [NonSerialized] public bool bMultiData;

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private ScrollRect.ScrollRectEvent m_OnValueChanged = new ScrollRect.ScrollRectEvent();

        /// <summary>Raised with each drag event the list receives.</summary>
        public Action<PointerEventData> onDrag;

        private Vector2 m_PointerStartPosition;
        private Vector2 m_ContentStartPosition;
        private bool m_Dragging;

        /// <summary>The cells shown, in item order; a cell handed back may stay under the content, inactive.</summary>
        private readonly List<Transform> m_Cells = new List<Transform>();

        protected int itemTypeStart;
        protected int itemTypeEnd;

        /// <summary>The index of the first item shown.</summary>
        public int ItemTypeStart => itemTypeStart;

        /// <summary>One past the index of the last item shown.</summary>
        public int ItemTypeEnd => itemTypeEnd;

        public RectTransform content
        {
            get => m_Content;
            set => m_Content = value;
        }

        public RectTransform viewport
        {
            get => m_Viewport;
            set => m_Viewport = value;
        }

        public bool horizontal
        {
            get => m_Horizontal;
            set => m_Horizontal = value;
        }

        public bool vertical
        {
            get => m_Vertical;
            set => m_Vertical = value;
        }

        public ScrollRect.ScrollRectEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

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
            if (!isActiveAndEnabled || m_Content == null)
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
            if (m_Content == null)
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
                trans.SetParent(m_Content, false);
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

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
                return;
            m_PointerStartPosition = eventData.position;
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        /// <summary>Moves the content with the pointer along the enabled axes and raises onDrag.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive())
                return;
            var position = m_ContentStartPosition + (eventData.position - m_PointerStartPosition);
            var anchored = m_Content.anchoredPosition;
            if (m_Horizontal)
                anchored.x = position.x;
            if (m_Vertical)
                anchored.y = position.y;
            if (anchored != m_Content.anchoredPosition)
            {
                m_Content.anchoredPosition = anchored;
                m_OnValueChanged.Invoke(anchored);
            }
            onDrag?.Invoke(eventData);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            m_Dragging = false;
        }

        protected override void OnDisable()
        {
            m_Dragging = false;
            base.OnDisable();
        }
    }
}
