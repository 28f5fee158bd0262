/*
 * An extension that prepares a FancySelectScrollView for selection. It sets the cell prefab, makes
 * sure the prefab carries a FancySelectCell, and attaches the select and refresh callbacks to the
 * view's SelectContext.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Extensions;
using GARBEZO;

namespace UI
{
    public static class FancySelectScrollHelper
    {
        /// <summary>
        /// 构建一个横向滚动列表，类似于时间轴日期滑动选择
        /// </summary>
        /// <param name="loopScrollRect"></param>
        /// <param name="template">列表元素</param>
        /// <param name="refreshEvent">用于刷新元素内容</param>
        /// <param name="selectEvent"> 选中元素回调</param>
        /// <typeparam name="T">元素脚本</typeparam>
        public static void Create<T>(this FancySelectScrollView loopScrollRect, GameObject template,
            Action<T, int> refreshEvent, Action<int> selectEvent)
            where T : UIWidget, new()
        {
            if (template != null)
            {
                loopScrollRect.mCellPrefab = template;
            }

            if (loopScrollRect.mCellPrefab != null)
            {
                // Cells need a FancySelectCell to forward content and position updates. A null
                // template keeps the existing mCellPrefab.
                loopScrollRect.mCellPrefab.GetOrAddComponent<FancySelectCell>();
            }

            loopScrollRect.SelectContext.onSelectedChanged = selectEvent;
            // Replaces any earlier refresh binding; a null refreshEvent leaves the current one in
            // place.
            loopScrollRect.SelectContext.AddRefreshEvent(refreshEvent);
        }
    }
}
