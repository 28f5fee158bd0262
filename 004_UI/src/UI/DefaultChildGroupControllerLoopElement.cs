/*
 * Wraps a ChildGroupController so that one title's contiguous slice of a flat index range is shown
 * as child cells. RefreshChildCount stores the title index and the slice bounds. The refresh
 * callback, registered only once through AddEvent, shifts each child's local index by the slice
 * start and passes on the title index and the real index.
 */
using System;
using UnityEngine;

namespace UI
{
    public class DefaultChildGroupControllerLoopElement : UIWidget
    {
        private ChildGroupController mChildGroupController;
        private int mStartIndex;
        private int mEndIndex;
        private bool bInitEvent;
        private int mTitleIndex;
        
        public DefaultChildGroupControllerLoopElement() { }

        public DefaultChildGroupControllerLoopElement(GameObject go)
        {
            GameObject = go;
            mChildGroupController = go.GetComponent<ChildGroupController>();
        }

        public void AddEvent<T>(Action<T, int, int> callback) where T : UIWidget, new()
        {
            if(bInitEvent) return;
            bInitEvent = true;
            mChildGroupController.AddRefreshBarEvent<T>((i, t) =>
            {
                var realIndex = i + mStartIndex;
                callback.Invoke(t, mTitleIndex, realIndex);
            });
        }

        public void RefreshChildCount(int titleIndex, int start, int end)
        {
            mTitleIndex = titleIndex;
            mStartIndex = start;
            mEndIndex = end;
            // Both bounds are inclusive: start 4 and end 6 give 3 children, and an end below the
            // start gives 0.
            var count = Mathf.Max(mEndIndex - mStartIndex + 1, 0);
            mChildGroupController.RefreshChildCount(count);
        }

        public void RefreshChildCount(int count)
        {
            mChildGroupController.RefreshChildCount(count);
        }

        protected override void OnLoad() { }
    }
}
