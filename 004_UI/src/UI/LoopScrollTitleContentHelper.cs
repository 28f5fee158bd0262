/*
 * Lays out grouped data in a LoopScrollRect as a flat list of rows, where each group gets a title
 * row followed by content rows holding up to mContentPerCount children each. Refresh takes the
 * child count per group, CalculateTitleIndex maps each group to its title row and last content
 * row, and the row total becomes the rect's totalCount. GetChildType picks the title or content
 * widget for a row, and the refresh callbacks translate rows back to a group and child range.
 * AddContent must run before Refresh, since the layout depends on the per-row count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

namespace UI
{
    public class LoopScrollTitleContentHelper : IUIWidgetCollection
    {
        LoopScrollHelper mHelper;

        public LoopScrollTitleContentHelper(LoopScrollRect loopScrollRect)
        {
            mHelper = new LoopScrollHelper(loopScrollRect);
            mHelper.SetFindChildTypeFunc(GetChildType);
            // Each Add in the wrapped helper resets bMultiData from its type count, so it is true
            // again only once both title and content are added.
            loopScrollRect.bMultiData = true;
        }

        public void AddTitle<T>(GameObject template, Action<T, int> refreshEvent) where T : UIWidget, new()
        {
            mHelper.Add<T>(template, (T unit, int index) => { RefreshTitle(unit, index, refreshEvent); });

            mTitleType = typeof(T);
        }

        void RefreshTitle<T>(T unit, int index, Action<T, int> refreshEvent) where T : UIWidget, new()
        {
            // Maps the row back to the group whose title starts there and reports that group's
            // index; a row matching no group gets no callback.
            foreach (var kv in mTitleStartIndex.Where(kv => kv.Value == index))
            {
                refreshEvent?.Invoke(unit, kv.Key);
                return;
            }
        }

        public void AddContent<T>(GameObject template, Action<T, int, int> refreshEvent, int perContent = 1)
            where T : UIWidget, new()
        {
            mContentPerCount = perContent;
            // Content rows always use DefaultChildGroupControllerLoopElement; T only types the
            // callback handed to that element.
            mContentType = typeof(DefaultChildGroupControllerLoopElement);
            
            mHelper.Add<DefaultChildGroupControllerLoopElement>(
                template, (DefaultChildGroupControllerLoopElement unit, int index) =>
                {
                    RefreshContent(unit, index, refreshEvent);
                });
        }

        void RefreshContent<T>(DefaultChildGroupControllerLoopElement unit, int index, Action<T, int, int> refreshEvent)
            where T : UIWidget, new()
        {
            unit.AddEvent(refreshEvent);

            if (GetContentStartEndIndex(index, out var titleIndex, out var start, out var end))
            {
                unit.RefreshChildCount(titleIndex, start, end);
            }
            else
            {
                // Rows outside every group's content range are shown with zero children.
                unit.RefreshChildCount(0);
            }
        }
        
        readonly List<int> mChildCount = new();
        readonly Dictionary<int, int> mTitleStartIndex = new();
        readonly Dictionary<int, int> mTitleEndIndex = new();
        
        
        int mTotalIndex;
        int mContentPerCount = 3;
        Type mTitleType;
        Type mContentType;

        void CalculateTitleIndex()
        {
            mTitleStartIndex.Clear();
            mTitleEndIndex.Clear();

            mTotalIndex = 0;
            var index = 0;
            for (var i = 0; i < mChildCount.Count; i++)
            {
                //目前后续给0个元素使用的是加一个不展开的title，如果不需要，可以参考这里处理
                if (mChildCount[i] == 0 && !m0CountShowTitle)
                {
                    mTitleStartIndex.Add(i, -1);
                    mTitleEndIndex.Add(i, -1);
                }
                else
                {
                    mTitleStartIndex.Add(i, index);
                    index += Mathf.CeilToInt((float)mChildCount[i] / mContentPerCount);
                    mTitleEndIndex.Add(i, index);

                    index++;

                    mTotalIndex = index;
                }
            }
        }

        bool GetContentStartEndIndex(int index, out int titleIndex, out int start, out int end)
        {
            titleIndex = 0;
            start = 0;
            end = 0;
            for (var i = 0; i < mChildCount.Count; i++)
            {
                var startIndex = mTitleStartIndex[i];
                var endIndex = mTitleEndIndex[i];

                // Content rows lie in (start, end], so the title row itself and groups marked -1
                // never match.
                if (index > startIndex && index <= endIndex)
                {
                    titleIndex = i;

                    var childCount = mChildCount[i];
                    var row = index - startIndex - 1;
                    start = row * mContentPerCount;
                    // Example: 7 children, 3 per row, third row (row = 2) gives start 6 and end 6,
                    // clamped by the child count.
                    end = Mathf.Min((row + 1) * mContentPerCount - 1, childCount - 1);
                    return true;
                }
            }

            return false;
        }

        Type GetChildType(int index)
        {
            // A -1 entry for an empty group never equals a real row, so it cannot turn a row into
            // a title.
            if (!mTitleStartIndex.ContainsValue(index))
                return mContentType;
            return mTitleType;
        }
        
        bool m0CountShowTitle;

        /// <summary>
        /// 参数为每个title对应多少content内容
        /// </summary>
        /// <param name="data"></param>
        public void Refresh(IEnumerable<int> data,bool bRefill = true)
        {
            mChildCount.Clear();
            mChildCount.AddRange(data);

            CalculateTitleIndex();

            var loopRect = mHelper.loopRect;
            
            loopRect.totalCount = mTotalIndex;
            // With bRefill the cells are rebuilt from row 0; otherwise from the first row
            // currently built.
            loopRect.RefreshCells(bRefill ? 0 : (int?)loopRect.ItemTypeStart);
        }
        
        public void Hide()
        {
            mHelper?.Hide();
        }
        
        public void Destroy()
        {
            mHelper?.Destroy();
        }
    }
}
