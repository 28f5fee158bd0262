/*
 * Widget that draws one black market item. If the id has a config entry, it shows the item icon, a
 * series badge when that series has a welfare config, and one star child per star. Otherwise it
 * shows only a default icon chosen by item type. Show stores the info and redraws, and tapping a
 * non-empty item opens UIBlackMarketTip anchored to the widget's root.
 */
using GARBEZO.UI;
using Logic;
using UnityEngine;
using GARBEZO;
using UnityEngine.EventSystems;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/BlackMarket/UIBlackMarketItem.prefab")]
    public class UIBlackMarketItem : UIWidget
    {
        #region UI Variable Declare

        private GARBEZOImage mImageDefaultIcon;

        private GARBEZOImage mImageIcon;

        private GARBEZOImage mImageSeries;

        private GameObject mBtnRoot;

        #endregion

        /// <summary>
        /// Item last passed to Show; the click handler reads it.
        /// </summary>
        private alteria.BmItemInfo mBmItemInfo;

        private ChildGroupController mChildGroupStar;

        public UIBlackMarketItem() { }

        /// <summary>
        /// Wraps a node that is already in a parent window instead of loading the prefab.
        /// </summary>
        public UIBlackMarketItem(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// 显示黑市道具
        /// </summary>
        /// <param name="bmItemInfo"></param>
        public void Show(alteria.BmItemInfo bmItemInfo)
        {
            base.Show();
            mBmItemInfo = bmItemInfo;
            RefreshView();
        }

        private void RefreshView()
        {
            // Every part is hidden first, so nothing from a previously shown item stays visible.
            mImageSeries.gameObject.SetActive(false);
            mImageDefaultIcon.gameObject.SetActive(false);
            mImageIcon.gameObject.SetActive(false);
            mChildGroupStar.gameObject.SetActive(false);

            var cfg = GameCommon.Cfg.CBlackMarketItem.I(mBmItemInfo.id);
            if (cfg != null)
            {
                mImageIcon.gameObject.SetActive(true);
                UIHelper.SetImageWithDisplayKey(mImageIcon, cfg.DKIcon);

                // The series badge shows only if the item's series has its own welfare config.
                var cfg2 = GameCommon.Cfg.CBlackMarketSeriesWelfare.I(cfg.Series);
                if (cfg2 != null)
                {
                    mImageSeries.gameObject.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mImageSeries, cfg2.DKIcon);
                }

                mChildGroupStar.gameObject.SetActive(true);
                // The star group gets one child per configured star.
                mChildGroupStar.RefreshChildCount(cfg.Star);
            }
            else
            {
                // Placeholders that carry only bmItemType, with no config entry, get the type's
                // default icon here.
                mImageDefaultIcon.gameObject.SetActive(true);
                UIHelper.SetImageWithDisplayKey(mImageDefaultIcon, GameCommon.Const.BlackMarketConst.GetDefaultIcon(mBmItemInfo.bmItemType));
            }
        }

        private void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
            // An id of 0 marks an empty slot, which has no tip.
            if (0 == mBmItemInfo.id)
            {
                return;
            }
            WndMgr.Show<UIBlackMarketTip>(new UIBlackMarketTipData
            {
                bmItemInfo = mBmItemInfo,
                arrowDir = ArrowDir.Down,
                rectTransform = mBtnRoot.transform as RectTransform
            });
        }

        #region Auto Functions


        private void OnAutoLoad()
        {
            mChildGroupStar = mGo.GetComponent<ChildGroupController>("Root/Star");
            mImageDefaultIcon = mGo.GetComponent<GARBEZOImage>("Root/DefaultIcon");
            mImageIcon = mGo.GetComponent<GARBEZOImage>("Root/Icon");
            mImageSeries = mGo.GetComponent<GARBEZOImage>("Root/Series");
            
            mBtnRoot = mGo.FindByFullPath("Root");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger, false);
        }

        #endregion

    }

}
