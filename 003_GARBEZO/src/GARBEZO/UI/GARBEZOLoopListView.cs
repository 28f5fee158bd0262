/*
 * InitListView stores the callback and then sets the count. Every SetListItemCount or
 * RefreshAllShownItem sends all shown items to the per-name pool and then calls the callback once
 * for each index from 0 to count - 1, visible or not. The callback is expected to build each item
 * with NewListViewItem, which takes from that pool before it instantiates anything. Layout then
 * places the collected items end to end and sizes the container to their total length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GARBEZO.UI
{
    /// <summary>
    /// A scrolling list whose items are made on demand by the screen's callback
    /// (onGetItemByIndex) from named item prefabs, laid out one after another along ArrangeType.
    /// Items are pooled per prefab name and reused when the list is refreshed.
    /// </summary>
    public class GARBEZOLoopListView : MonoBehaviour
    {
        /// <summary>
        /// Entries are matched by their prefab GameObject's name; a matching entry also supplies
        /// the item's padding and start offset.
        /// </summary>
        [SerializeField] private List<ItemPrefabConfData> mItemPrefabDataList = new List<ItemPrefabConfData>();
        [SerializeField] private ListItemArrangeType mArrangeType = ListItemArrangeType.TopToBottom;

        /// <summary>
        /// Null until InitListView; while it is null, a refresh only recycles and shows nothing.
        /// </summary>
        private Func<GARBEZOLoopListView, int, GARBEZOLoopListViewItem> mOnGetItemByIndex;
        /// <summary>
        /// Shown items in index order; indices for which the callback returned null are left out.
        /// </summary>
        private readonly List<GARBEZOLoopListViewItem> mItemList = new List<GARBEZOLoopListViewItem>();
        /// <summary>
        /// Keyed by ItemPrefabName, or by the empty string when that is null.
        /// </summary>
        private readonly Dictionary<string, Stack<GARBEZOLoopListViewItem>> mPooledItems = new Dictionary<string, Stack<GARBEZOLoopListViewItem>>();
        private ScrollRect mScrollRect;

        public ListItemArrangeType ArrangeType
        {
            get => mArrangeType;
            set => mArrangeType = value;
        }

        public bool IsVertList => mArrangeType == ListItemArrangeType.TopToBottom || mArrangeType == ListItemArrangeType.BottomToTop;

        public bool ListViewInitialized { get; private set; }

        public int ItemTotalCount { get; private set; }

        /// <summary>
        /// Fetched on first use and fetched again if the cached component has been destroyed.
        /// </summary>
        public ScrollRect ScrollRect => mScrollRect != null ? mScrollRect : mScrollRect = GetComponent<ScrollRect>();

        public RectTransform ContainerTrans => ScrollRect != null && ScrollRect.content != null ? ScrollRect.content : (RectTransform)transform;

        public RectTransform ViewPortRectTransform => ScrollRect != null && ScrollRect.viewport != null ? ScrollRect.viewport : (RectTransform)transform;

        public IReadOnlyList<GARBEZOLoopListViewItem> ShownItems => mItemList;

        public void InitListView(int itemTotalCount, Func<GARBEZOLoopListView, int, GARBEZOLoopListViewItem> onGetItemByIndex)
        {
            mOnGetItemByIndex = onGetItemByIndex;
            ListViewInitialized = true;
            // The callback is stored first because the refresh this triggers calls it.
            SetListItemCount(itemTotalCount);
        }

        /// <summary>
        /// An item made from the prefab of that name (from the prefab list, or a child of the
        /// container with that name), taken from the pool when one is free.
        /// </summary>
        public GARBEZOLoopListViewItem NewListViewItem(string itemPrefabName)
        {
            // A pooled item keeps the name, padding, offset and parent it was given when created,
            // so it is returned without setup.
            if (mPooledItems.TryGetValue(itemPrefabName, out var pool) && pool.Count > 0)
            {
                var pooled = pool.Pop();
                pooled.gameObject.SetActive(true);
                return pooled;
            }

            // When several entries share a name, the first one wins.
            var conf = mItemPrefabDataList.Find(d => d.mItemPrefab != null && d.mItemPrefab.name == itemPrefabName);
            var prefab = conf?.mItemPrefab;
            if (prefab == null)
            {
                var child = ContainerTrans.Find(itemPrefabName);
                prefab = child != null ? child.gameObject : null;
            }
            if (prefab == null)
            {
                D.I?.ErrorFormatWithoutStackTrace("GARBEZOLoopListView {0}: no item prefab {1}", name, itemPrefabName);
                return null;
            }

            // A template that sits in the container stays hidden; the items are its copies.
            if (prefab.transform.parent == ContainerTrans)
            {
                prefab.SetActive(false);
            }
            var go = Instantiate(prefab, ContainerTrans, false);
            go.SetActive(true);
            var item = go.GetComponent<GARBEZOLoopListViewItem>() ?? go.AddComponent<GARBEZOLoopListViewItem>();
            item.ItemPrefabName = itemPrefabName;
            // A template found among the container's children has no entry, so its padding and
            // offset are 0.
            item.Padding = conf?.mPadding ?? 0f;
            item.StartPosOffset = conf?.mStartPosOffset ?? 0f;
            item.Parent = this;
            return item;
        }

        public void SetListItemCount(int itemCount, bool resetPos = true)
        {
            // A negative count is clamped to 0, so the refresh recycles everything and shows
            // nothing.
            ItemTotalCount = Math.Max(0, itemCount);
            RefreshAllShownItem();
            if (resetPos)
            {
                // Runs after Layout, so the list scrolls back to its start with the new sizes.
                ContainerTrans.anchoredPosition = Vector2.zero;
            }
        }

        /// <summary>
        /// Asks the callback again for every item and lays them out anew.
        /// </summary>
        public void RefreshAllShownItem()
        {
            foreach (var item in mItemList)
            {
                RecycleItem(item);
            }
            mItemList.Clear();

            if (mOnGetItemByIndex == null)
            {
                return;
            }

            // With a count of 3 and a null for index 1, items 0 and 2 are kept, still carrying
            // ItemIndex 0 and 2, and are laid out next to each other with no gap.
            for (int i = 0; i < ItemTotalCount; i++)
            {
                var item = mOnGetItemByIndex(this, i);
                if (item == null)
                {
                    continue;
                }
                item.ItemIndex = i;
                item.IsInitHandlerCalled = true;
                mItemList.Add(item);
            }
            Layout();
        }

        public void OnItemSizeChanged(int itemIndex)
        {
            // The index is ignored; the whole list is laid out again.
            Layout();
        }

        private void RecycleItem(GARBEZOLoopListViewItem item)
        {
            if (item == null)
            {
                return;
            }
            item.gameObject.SetActive(false);
            // -1 marks an item that is in the pool rather than shown.
            item.ItemIndex = -1;
            if (!mPooledItems.TryGetValue(item.ItemPrefabName ?? string.Empty, out var pool))
            {
                pool = new Stack<GARBEZOLoopListViewItem>();
                mPooledItems[item.ItemPrefabName ?? string.Empty] = pool;
            }
            pool.Push(item);
        }

        private void Layout()
        {
            // TopToBottom, heights 100 and 50, StartPosOffset 10 and Padding 5 on each: item 0 at
            // y -10, pos becomes 115; item 1 at y -125, pos becomes 180, which becomes the
            // container height.
            float pos = 0f;
            foreach (var item in mItemList)
            {
                pos += item.StartPosOffset;
                var rect = item.CachedRectTransform;
                switch (mArrangeType)
                {
                    case ListItemArrangeType.TopToBottom:
                        // The offset is negated, so each item sits further below the previous one.
                        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -pos);
                        pos += rect.rect.height;
                        break;
                    case ListItemArrangeType.BottomToTop:
                        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, pos);
                        pos += rect.rect.height;
                        break;
                    case ListItemArrangeType.LeftToRight:
                        rect.anchoredPosition = new Vector2(pos, rect.anchoredPosition.y);
                        pos += rect.rect.width;
                        break;
                    case ListItemArrangeType.RightToLeft:
                        rect.anchoredPosition = new Vector2(-pos, rect.anchoredPosition.y);
                        pos += rect.rect.width;
                        break;
                }
                pos += item.Padding;
            }

            var size = ContainerTrans.sizeDelta;
            // Only the length along the arrange axis changes; the other side keeps its size.
            ContainerTrans.sizeDelta = IsVertList ? new Vector2(size.x, pos) : new Vector2(pos, size.y);
        }
    }
}
