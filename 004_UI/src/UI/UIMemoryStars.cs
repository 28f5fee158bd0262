/*
 * Draws a row of 7 star items through a ChildGroupController. Refresh stores the star count and
 * the animation flag, then asks the group for 7 children. The callback registered in OnLoad binds
 * each child. Each StarItem lights its On object when its index is below the star count, and on
 * request the last lit star plays its tween.
 */
using DG.Tweening;
using GameCommon;
using UnityEngine;
using Logic;
using GARBEZO.UI;

namespace UI
{
    public partial class UIMemoryStars : UIWidget
    {
        #region Member
        
        /// <summary>
        /// BindStarItemData reads this, so Refresh sets it before calling RefreshChildCount.
        /// </summary>
        private int mStar;
        private bool mIsShowAnim;

        #endregion

        #region 生命周期

        protected override void OnLoad()
        {
            OnAutoLoad();

            mChildGroupStar.AddRefreshBarEvent<StarItem>(BindStarItemData);
        }

        #endregion

        #region 刷新

        public void Refresh(int star, bool isShowAnim = false)
        {
            mStar = star;
            mIsShowAnim = isShowAnim;
            // The count is fixed at 7 children, matching the star ceiling used by UIMemoryMain.
            mChildGroupStar.RefreshChildCount(7);
        }

        private void BindStarItemData(int index, StarItem model)
        {
            model.BindData(index, mStar);
            
            // The index is zero-based. With star 3, indexes 0 to 2 light up and index 2 animates;
            // with star 0, nothing lights or animates.
            if (index + 1 == mStar && mIsShowAnim)
            {
                model.PlayAnim();
            }
        }

        #endregion

        #region Life
        public UIMemoryStars(){}
        /// <summary>
        /// UIMemoryMain uses this constructor with the star row object found by its own binding.
        /// </summary>
        public UIMemoryStars(GameObject go)
        {
            GameObject = go;
        }

        #endregion

        #region Define

        private partial class StarItem : UIWidget
        {
            #region 生命周期
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            #endregion

            #region 刷新
            public void BindData(int index, int star)
            {
                // Resetting on each bind stops an animation left running on a reused item.
                ResetAnim();
                mGoOn.SetActive(index < star);
            }

            public void ResetAnim()
            {
                mDOTweenAnimationUIStarItem.enabled = false;
                mDOTweenAnimationUIStarItem.DOPause();
                mDOTweenAnimationUIStarItem.DORewind();
            }

            public void PlayAnim()
            {
                mDOTweenAnimationUIStarItem.enabled = true;
                mDOTweenAnimationUIStarItem.CreateTween(false, false);
                mDOTweenAnimationUIStarItem.DOPlay();
            }
            #endregion
            
            #region Life
            public StarItem(){}
            public StarItem(GameObject go)
            {
                GameObject = go;
            }
            
            #endregion

            #region Property
            
            public GameObject GoOff => mGoOff;
            public GameObject GoOn => mGoOn;
            public DOTweenAnimation DOTweenAnimationUIStarItem => mDOTweenAnimationUIStarItem;
            #endregion
        }

        #endregion
    }
}
