/*
 * Turns drags past the start or end of a LoopScrollRect into one-shot top or bottom load requests.
 * The constructor subscribes OnDrag, and each edge is active only if its callback was given. When
 * an edge triggers, the status goes to WaitRelease and then straight to WaitLoad, firing the
 * callback. While the status is WaitLoad, every drag is ignored until ReleaseState is called.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    public class LoopDragUpdateHelper
    {
        private LoopScrollRect mScrollRect;

        private LoadingTipStatus mLoadingTipStatus;
        private DragDirection mDragDirection;

        /// <summary>
        /// The distance, in anchored-position units, that the content must be pulled past the first
        /// item before the top load fires.
        /// </summary>
        private const float LOADING_TIP_ITEM_HEIGHT = 100;
        /// <summary>
        /// The bottom load fires once ItemTypeEnd reaches totalCount minus this value; with 20
        /// items, that is 18.
        /// </summary>
        private const int LOADING_TIP_ITEM_COUNT = 2;

        public enum LoadingTipStatus
        {
            None, //默认状态
            WaitRelease, //达到加载临界点状态
            WaitLoad //等待加载状态
        }

        public enum DragDirection
        {
            Top,
            Bottom
        }

        private bool mTopUpdate;
        private bool mBottomUpdate;

        private Action mTopUpdateEvent;
        private Action mBottomUpdateEvent;

        public LoopDragUpdateHelper(
            LoopScrollRect scrollRect, Action topUpdateEvent = null, 
            Action bottomUpdateEvent = null)
        {
            mScrollRect = scrollRect;
            mScrollRect.onDrag += OnDrag;
            mTopUpdateEvent = topUpdateEvent;
            mBottomUpdateEvent = bottomUpdateEvent;

            mTopUpdate = mTopUpdateEvent != null;
            mBottomUpdate = mBottomUpdateEvent != null;
        }


        private void OnEndDrag(PointerEventData arg0)
        {
            InvokeUpdateEvent();
        }

        private void InvokeUpdateEvent()
        {
            // The status becomes WaitLoad before the callback runs, so later drags return early
            // until ReleaseState is called.
            if (mLoadingTipStatus == LoadingTipStatus.WaitRelease)
            {
                mLoadingTipStatus = LoadingTipStatus.WaitLoad;
                if (mDragDirection == DragDirection.Top)
                {
                    mTopUpdateEvent?.Invoke();
                }
                else
                {
                    mBottomUpdateEvent?.Invoke();
                }
            }
        }

        private void OnDrag(PointerEventData arg0)
        {
            if (mLoadingTipStatus == LoadingTipStatus.WaitLoad) return;
            var pos = mScrollRect.content.anchoredPosition3D;
            if (mScrollRect.vertical)
            {
                // Each enabled edge is checked; the bottom is skipped once the top has
                // started a load.
                if (mTopUpdate)
                {
                    // Vertical case: the first item is showing and the anchored y has been pulled
                    // below -100.
                    if (mScrollRect.ItemTypeStart <= 0 && pos.y < -LOADING_TIP_ITEM_HEIGHT)
                    {
                        mLoadingTipStatus = LoadingTipStatus.WaitRelease;
                        mDragDirection = DragDirection.Top;
                        InvokeUpdateEvent();
                    }
                }
                if (mBottomUpdate && mLoadingTipStatus != LoadingTipStatus.WaitLoad)
                {
                    var itemCount = mScrollRect.totalCount;
                    // With 20 items, this fires when ItemTypeEnd is 18 or more; no overscroll
                    // distance is needed at the bottom.
                    if (mScrollRect.ItemTypeEnd >= itemCount - LOADING_TIP_ITEM_COUNT)
                    {
                        mLoadingTipStatus = LoadingTipStatus.WaitRelease;
                        mDragDirection = DragDirection.Bottom;
                        InvokeUpdateEvent();
                    }
                } 
            } 
            else
            {
                if (mTopUpdate)
                {
                    // Horizontal case: the start edge checks for an anchored x above 100, the
                    // mirror of the vertical check.
                    if (mScrollRect.ItemTypeStart <= 0 && pos.x > LOADING_TIP_ITEM_HEIGHT)
                    {
                        mLoadingTipStatus = LoadingTipStatus.WaitRelease;
                        mDragDirection = DragDirection.Top;
                        InvokeUpdateEvent();
                    }
                }
                if (mBottomUpdate && mLoadingTipStatus != LoadingTipStatus.WaitLoad)
                {
                    var itemCount = mScrollRect.totalCount;
                    if (mScrollRect.ItemTypeEnd >= itemCount - LOADING_TIP_ITEM_COUNT)
                    {
                        mLoadingTipStatus = LoadingTipStatus.WaitRelease;
                        mDragDirection = DragDirection.Bottom;
                        InvokeUpdateEvent();
                    }
                } 
            }
        }
        
        /// <summary>
        /// Returns the status to None so that the next qualifying drag can fire again. The edge
        /// flags are kept.
        /// </summary>
        public void ReleaseState() { mLoadingTipStatus = LoadingTipStatus.None; }

        /// <summary>
        /// Also turns each edge on or off; for example, passing false for the bottom stops the
        /// end-of-list checks.
        /// </summary>
        public void ReleaseState(bool needTopUpdate, bool needBottomUpdate)
        {
            mTopUpdate = needTopUpdate;
            mBottomUpdate = needBottomUpdate;
            ReleaseState();
        }
    }
}
