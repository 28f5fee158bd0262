/*
 * A scroll view of integer items whose selection state lives in a SelectContext shared with its
 * cells. RefreshChildCount rebuilds the items as indices 0 to count-1 and gives the scroller the
 * new total. Scroller position and selection events flow back into UpdatePosition and
 * UpdateSelection. Select changes the selection and animates the scroller to it, using the
 * configured ease and moveDuration.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;
using ExtentionMethods = UnityEngine.UI.Extensions.ExtentionMethods;

namespace UI
{
    [RequireComponent(typeof(FancySelectScroller))]
    public class FancySelectScrollView : FancyScrollView<int, SelectContext>
    {
        private Scroller scroller;
        private List<int> mItemIndex;

        public GameObject mCellPrefab;

        protected override GameObject CellPrefab => mCellPrefab;
        
        public SelectContext SelectContext => Context;

        public int TotalCount => ItemsSource.Count;

        public UnityEngine.UI.Extensions.EasingCore.Ease ease = UnityEngine.UI.Extensions.EasingCore.Ease.OutCubic;
        public float moveDuration = 0.35f;
        
        /// <summary>
        /// 是否循环滚动，元素数量不够的时候，修改成false，否则无法滚动
        /// </summary>
        public void SetLoop(bool isLoop)
        {
            loop = isLoop;
        }

        private void Awake()
        {
            scroller = GetComponent<Scroller>();
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            // The hooks are added after base initialization, so that scroller movement moves the
            // cells and changes the selection.
            scroller.OnValueChanged(UpdatePosition);
            scroller.OnSelectionChanged(UpdateSelection);
        }

        private void UpdateSelection(int index)
        {
            if (Context.SelectedIndex == index)
            {
                return;
            }

            Context.SelectedIndex = index;
            // The SelectedIndex setter fires onSelectedChanged before Refresh runs.
            Refresh();
        }

        public void RefreshChildCount(int count)
        {
            if (mItemIndex == null)
            {
                mItemIndex = new List<int>(count);
            }

            // Clearing first means the list is rebuilt from scratch: a count of 3 gives [0, 1, 2].
            mItemIndex.Clear();
            var formerCount = mItemIndex?.Count ?? 0;
            if (formerCount <= count)
            {
                for (int index = formerCount; index < count; index++)
                {
                    mItemIndex.Add(index);
                }
            }
            else
            {
                mItemIndex.RemoveRange(count, formerCount - count);
            }
            
            UpdateContents(mItemIndex);
            scroller.SetTotalCount(mItemIndex.Count);
        }
        
        public void Select(int index)
        {
            // Out-of-range indices and the index already selected are ignored, and no scroll
            // animation starts for them.
            if (index < 0 || index >= ItemsSource.Count || index == Context.SelectedIndex)
            {
                return;
            }

            UpdateSelection(index);
            scroller.ScrollTo(index, moveDuration, ease);
        }

        /// <summary>
        /// Lets the widgets bound to cells clean up when the view is destroyed.
        /// </summary>
        private void OnDestroy() { Context.PrefabInitEvent?.Destroy(); }
    }
}
