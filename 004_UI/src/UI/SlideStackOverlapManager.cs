/*
 * Decides which registered elements stay active in a SlideStackComp list, where stacked cells
 * share nearly the same position. Elements register through IElementActiveManager, and each add or
 * remove queues one frame-delayed Handle. Each layout update from the list runs Handle directly,
 * unless such a delayed run is still pending. Handle splits entries into three groups: those
 * within overlapRange of the smallest position on the scroll axis, those within overlapRange of
 * the largest, and those in between. All in-between entries are shown, and in each end group only
 * the entry latest in sibling order is shown.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Pool;
using UnityEngine;

namespace UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(SlideStackComp))]
    public class SlideStackOverlapManager : MonoBehaviour, IElementActiveManager
    {
        [SerializeField] private float overlapRange = 10;

        private SlideStackComp mSlideStack;

        private readonly List<ElementActiveHandler> Entries = new();

        private void Awake()
        {
            mSlideStack = GetComponent<SlideStackComp>();
        }

        private void OnEnable()
        {
            if (mSlideStack != null)
            {
                mSlideStack.OnUpdateCellPosition += OnUpdateCellPosition;
            }
        }

        private void OnDisable()
        {
            if (mSlideStack != null)
            {
                mSlideStack.OnUpdateCellPosition -= OnUpdateCellPosition;
            }

            // A pending delayed run is cancelled so it cannot fire while the component is
            // disabled.
            if (mTimer != 0)
            {
                Logic.G.Timer.DelTimer(mTimer);
                mTimer = 0;
            }
        }

        void IElementActiveManager.AddElement(ElementActiveHandler handler)
        {
            Entries.Add(handler);
            // mTimer is nonzero only while a delayed run is outstanding, because DelayHandle
            // resets it. Repeated adds before that run share the single run.
            if (mTimer == 0)
            {
                mTimer = Logic.G.Timer.AddFrameTimer(1, DelayHandle);
            }
        }

        void IElementActiveManager.RemoveElement(ElementActiveHandler handler)
        {
            Entries.Remove(handler);
            if (mTimer == 0)
            {
                mTimer = Logic.G.Timer.AddFrameTimer(1, DelayHandle);
            }
        }

        private long mTimer;

        private void DelayHandle(float dt)
        {
            mTimer = 0;
            Handle();
        }

        private void OnUpdateCellPosition(float position)
        {
            // 防止拖动SlideBar，滚动与更新位置会造成无极限调用。
            if (mTimer == 0)
            {
                Handle();
            }
        }

        private void Handle()
        {
            // 方向索引
            int directionIndex = mSlideStack.ScrollDirection == ScrollDirection.Horizontal ? 0 : 1;
            // 中线位置
            float min = float.MaxValue, max = float.MinValue;
            // Each entry's local position on the scroll axis (x or y) sets the bounds. With no
            // entries, both bounds stay at their extremes and nothing changes.
            foreach (var entry in Entries)
            {
                // 【区分方向】拿到当前索引的方向,进行遍历预制体方向的值
                float localPos = entry.RectTransform.localPosition[directionIndex];
                if (localPos < min)
                    min = localPos;
                if (localPos > max)
                    max = localPos;
            }

            // For overlapRange 10 and positions 50, 50, 80, 440: min 50 and max 440 give
            // thresholds 60 and 430. Both cells at 50 go to the near group, the cell at 440 goes
            // to the far group, and the cell at 80 is shown. A single entry has min equal to max,
            // falls in the near group, and is shown there.
            float range1 = min + overlapRange;
            float range2 = max - overlapRange;
            // 近半部分元素 超过中线的 隐藏
            using var _ = ListPool<ElementActiveHandler>.Get(out var overlaps1);
            using var __ = ListPool<ElementActiveHandler>.Get(out var overlaps2);
            using var ___ = ListPool<ElementActiveHandler>.Get(out var candidates);
            foreach (var entry in Entries)
            {
                // 【区分方向】拿到当前索引的方向,进行遍历预制体方向的值
                float centerPos = entry.RectTransform.localPosition[directionIndex];

                // An entry exactly at a threshold counts as in between.
                if (centerPos < range1)
                {
                    overlaps1.Add(entry);
                    continue;
                }

                if (centerPos > range2)
                {
                    overlaps2.Add(entry);
                    continue;
                }
                
                candidates.Add(entry);
            }

            HandleOverlaps(overlaps1);
            HandleOverlaps(overlaps2);
            candidates.ForEach(e => e.SetActive(true));
        }

        private void HandleOverlaps(List<ElementActiveHandler> overlaps)
        {
            // 重叠点不足1个，不需要处理
            if (overlaps.Count == 0) return;

            // 新需求：重叠点仅显示物体形成的序列中最后的一个节点。
            if (overlaps.Count > 1)
            {
                // Swaps the entry with the highest sibling index into slot 0. Sibling indices [3,
                // 7, 5] become [7, 3, 5], and the entry with index 7 is the only one left active.
                int lastSiblingIndex = overlaps[0].RectTransform.GetSiblingIndex();
                for (int i = 1; i < overlaps.Count; i++)
                {
                    int iIndex = overlaps[i].RectTransform.GetSiblingIndex();
                    if (iIndex <= lastSiblingIndex) continue;
                    lastSiblingIndex = iIndex;
                    //第一个设置为最大，后面的以此方式兑换
                    (overlaps[0], overlaps[i]) = (overlaps[i], overlaps[0]);
                }
            }

            // 第一个显示
            overlaps[0].SetActive(true);

            // 其他隐藏
            for (int i = 1; i < overlaps.Count; i++)
            {
                overlaps[i].SetActive(false);
            }
        }
    }
}
