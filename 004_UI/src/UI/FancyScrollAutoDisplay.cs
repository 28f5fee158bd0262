/*
 * Advances a FancySelectScrollView's selection every autoDisplayInterval seconds while autoDisplay
 * is on. Each frame, Reset checks the item count and turns looping on only when there are more
 * items than autoDisplayCount. The timer runs only while that condition holds.
 */
using UnityEngine;

namespace UI
{
    [RequireComponent(typeof(FancySelectScrollView))]
    public class FancyScrollAutoDisplay : MonoBehaviour
    {
        public bool autoDisplay;
        public float autoDisplayInterval = 2;
        public int autoDisplayCount = 1;
        public bool isForward = true;

        private FancySelectScrollView mFancySelectScrollView;
        private FancySelectScroller mFancySelectScroller;
        private float mTimer = 0;
        private int mLastNum = 0;

        private void Awake()
        {
            mFancySelectScrollView = GetComponent<FancySelectScrollView>();
            mFancySelectScroller = GetComponent<FancySelectScroller>();
        }

        private void Update()
        {
            if (!autoDisplay || mFancySelectScrollView == null || !Reset()) return;
            mTimer += Time.deltaTime;
            if (mTimer >= autoDisplayInterval)
            {
                mTimer = 0;
                SwitchToNext();
            }
        }

        private bool Reset()
        {
            if (mFancySelectScrollView == null) return false;
            var totalNum = mFancySelectScrollView.TotalCount;
            // With an unchanged count, advancing continues only while the items exceed
            // autoDisplayCount. A changed count updates looping and returns true for that frame,
            // even if the count is small.
            if (totalNum == mLastNum) return totalNum > autoDisplayCount;
            mLastNum = totalNum;
            mFancySelectScrollView.SetLoop(totalNum > autoDisplayCount);
            return true;
        }

        private void SwitchToNext()
        {
            var totalNum = mFancySelectScrollView.TotalCount;
            var index = mFancySelectScrollView.SelectContext.SelectedIndex;
            if (isForward)
            {
                // Selection wraps past both ends: with 5 items, forward from 4 goes to 0 and
                // backward from 0 goes to 4.
                mFancySelectScrollView.Select(index + 1 < totalNum ? index + 1 : 0);
            }
            else
            {
                mFancySelectScrollView.Select(index - 1 >= 0 ? index - 1 : totalNum - 1);
            }
        }
    }
}
