/*
 * Centres a single row or column of items while they fit in the view, and pins it to one edge once
 * they don't, by changing only the pivot of the content RectTransform. Awake finds the view and
 * content from a parent LoopScrollRect, or else from a parent ChildGroupController and that
 * controller's parent. Update polls the item count every frame and re-evaluates the pivot only
 * when the count changes. A layout adapter chosen from the content's layout group supplies item
 * size, spacing and the constraint count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class RewardAdaptHelper : MonoBehaviour
    {
        /// <summary>
        /// Names the edge used when items overflow; the Left and Right types work along x, Top and
        /// Bottom along y.
        /// </summary>
        public enum AdaptType
        {
            LeftAndCenter = 0,
            RightAndCenter = 1,
            TopAndCenter = 2,
            BottomAndCenter = 3
        }


        private ILoopLayoutAdapter mLayoutAdapter;

        private ILoopLayoutAdapter Adapter
        {
            get
            {
                // Built once from the content's layout group. The checks run in order and a later
                // match replaces an earlier one, so a grid wins over a horizontal layout, which
                // wins over a vertical one; with none, the default adapter is used.
                if (mLayoutAdapter == null)
                {
                    var vertical = mContentRect.GetComponent<VerticalLayoutGroup>();
                    if (vertical != null)
                    {
                        mLayoutAdapter = new VerticalLayoutGroupAdapterBase(vertical);
                    }

                    var horizontal = mContentRect.GetComponent<HorizontalLayoutGroup>();
                    if (horizontal != null)
                    {
                        mLayoutAdapter = new HorizontalLayoutGroupAdapterBase(horizontal);
                    }
                    
                    var grid = mContentRect.GetComponent<GridLayoutGroup>();
                    if (grid != null)
                    {
                        mLayoutAdapter = new LoopGridLayoutGroupAdapterBase(grid);
                    }

                    if (mLayoutAdapter == null)
                    {
                        mLayoutAdapter = LoopLayoutAdapterBase.Default;
                    }
                }

                return mLayoutAdapter;
            }
        }

        [SerializeField]
        private AdaptType mAdaptType = AdaptType.LeftAndCenter;

        /// <summary>
        /// Item count seen on the last frame; it starts at 0, so nothing is adapted until the count
        /// first becomes non-zero.
        /// </summary>
        private int mLastChildCount;

        private RectTransform mViewRect;
        private RectTransform mContentRect;
        
        private LoopScrollRect mLoopScrollRect; // 循环滚动视图
        private ChildGroupController mChildGroupController; // 预制生成的布局

        private void OnChildCountChange()
        {
            if (mViewRect == null || mContentRect == null)
            {
                return;
            }
            // Only a single row or column is adapted.
            if (Adapter.ContentConstraintCount != 1)
            {
                return;
            }
            
            var vertical = mAdaptType == AdaptType.LeftAndCenter || mAdaptType == AdaptType.RightAndCenter;
            // One item's step is the first child's size along the chosen axis (0 is x, 1 is y)
            // plus the spacing on that axis.
            var size = Adapter.GetSize(mContentRect.GetChild(0) as RectTransform, vertical ? 0 : 1) + (vertical ? Adapter.ContentSpacing.x : Adapter.ContentSpacing.y);
            // How many items fit in the view. Example: view width 600, item width 100 and spacing
            // 20 give 5; with 4 items pivot x becomes 0.5 (centred), and with 5 or more
            // LeftAndCenter sets it to 0.
            var index = vertical ? mViewRect.rect.width / size : mViewRect.rect.height / size;

            var pivot = mContentRect.pivot;

            if (mLastChildCount < index) // center
            {
                switch (mAdaptType)
                {
                    case AdaptType.LeftAndCenter:
                        mContentRect.pivot = new Vector2(0.5f, pivot.y);
                        break;
                    case AdaptType.RightAndCenter:
                        mContentRect.pivot = new Vector2(0.5f, pivot.y);
                        break;
                    case AdaptType.TopAndCenter:
                        mContentRect.pivot = new Vector2(pivot.x, 0.5f);
                        break;
                    case AdaptType.BottomAndCenter:
                        mContentRect.pivot = new Vector2(pivot.x, 0.5f);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else // out
            {
                // Overflow pins the content to the named edge: pivot 0 for left or bottom, 1 for
                // right or top.
                switch (mAdaptType)
                {
                    case AdaptType.LeftAndCenter:
                        mContentRect.pivot = new Vector2(0, pivot.y);
                        break;
                    case AdaptType.RightAndCenter:
                        mContentRect.pivot = new Vector2(1, pivot.y);
                        break;
                    case AdaptType.TopAndCenter:
                        mContentRect.pivot = new Vector2(pivot.x, 1);
                        break;
                    case AdaptType.BottomAndCenter:
                        mContentRect.pivot = new Vector2(pivot.x, 0);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        #region 新容器

        private void Awake()
        {
            // A LoopScrollRect in a parent takes precedence and supplies both rects.
            mLoopScrollRect = GetComponentInParent<LoopScrollRect>();
            if (mLoopScrollRect != null)
            {
                mViewRect = mLoopScrollRect.viewport;
                mContentRect = mLoopScrollRect.content;
                return;
            }

            mChildGroupController = GetComponentInParent<ChildGroupController>();
            // Content is the controller's own RectTransform and the view is its parent.
            mContentRect = mChildGroupController.GetComponent<RectTransform>();
            mViewRect = mContentRect.parent.GetComponent<RectTransform>();
        }

        private void Update()
        {
            var childCount = ChildCount;
            if (mLastChildCount != childCount)
            {
                mLastChildCount = childCount;
                OnChildCountChange();
            }
        }

        public int ChildCount
        {
            get
            {
                // Count source in order: the loop's totalCount, then the controller's data count,
                // then the number of active children under content.
                if (mLoopScrollRect != null)
                {
                    return mLoopScrollRect.totalCount;
                }

                if (mChildGroupController != null)
                {
                    return mChildGroupController.CurrentDataCount();
                }

                var childCount = 0;
                for (int i = 0; i < mContentRect.childCount; i++)
                {
                    if (mContentRect.GetChild(i).gameObject.activeSelf)
                    {
                        childCount += 1;
                    }
                }
                return childCount;
            }
        }

        #endregion
    }
}
