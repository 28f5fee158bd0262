using System.Collections.Generic;

namespace GARBEZO.UI
{
    /// <summary>
    /// The rows of a list with expandable groups: each group is one row followed, when expanded,
    /// by one row per child. A flat row index is found in the group whose rows hold it.
    /// </summary>
    public class TreeViewItemCountMgr
    {
        private readonly List<TreeViewItemCountData> mTreeItems = new List<TreeViewItemCountData>();
        private bool mIsDirty = true;

        public void Clear()
        {
            mTreeItems.Clear();
            mIsDirty = true;
        }

        public void AddTreeItem(int childCount, bool isExpand = true)
        {
            mTreeItems.Add(new TreeViewItemCountData
            {
                mTreeItemIndex = mTreeItems.Count,
                mChildCount = childCount,
                mIsExpand = isExpand,
            });
            mIsDirty = true;
        }

        public void ToggleItemExpand(int treeItemIndex)
        {
            if (treeItemIndex < 0 || treeItemIndex >= mTreeItems.Count)
            {
                return;
            }
            mTreeItems[treeItemIndex].mIsExpand = !mTreeItems[treeItemIndex].mIsExpand;
            mIsDirty = true;
        }

        /// <summary>
        /// The groups' rows and the rows of the children of the expanded groups.
        /// </summary>
        public int GetTotalItemAndChildCount()
        {
            UpdateIndexes();
            return mTreeItems.Count == 0 ? 0 : mTreeItems[mTreeItems.Count - 1].mEndIndex + 1;
        }

        /// <summary>
        /// The group whose row or child rows hold the flat index; null out of range.
        /// </summary>
        public TreeViewItemCountData QueryTreeItemByTotalIndex(int totalIndex)
        {
            UpdateIndexes();
            foreach (var item in mTreeItems)
            {
                if (totalIndex >= item.mBeginIndex && totalIndex <= item.mEndIndex)
                {
                    return item;
                }
            }
            return null;
        }

        private void UpdateIndexes()
        {
            if (!mIsDirty)
            {
                return;
            }
            var index = 0;
            foreach (var item in mTreeItems)
            {
                item.mBeginIndex = index;
                item.mEndIndex = index + (item.mIsExpand ? item.mChildCount : 0);
                index = item.mEndIndex + 1;
            }
            mIsDirty = false;
        }
    }
}
