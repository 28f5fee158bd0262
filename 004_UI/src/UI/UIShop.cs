/*
 * Runs the shop window. It builds one tab entry per shop group config that has a page type
 * mapping, is unlocked and is reported open, then sorts the entries by the config's Order. It
 * picks a starting tab: a passed group id first, then the first tab with a red point, otherwise
 * the first tab. The tab scroll controller fills each tab through BindTabData and reports clicks
 * to OnClickTab, which shows that group's page under Pages, sets the top resource bar and marks
 * the group's red point read. A ShopTabRefresh event rebuilds the list and keeps the selection in
 * range.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(-1951892285)]
    [UIDescribe("Assets/Res/UI/Prefab/Shop/UIShop.prefab", "Window", UILabel.No)]
    #region Properties

    public class UIShop : UIBase<UIShopData>
    {

        protected GameObject mGoUIShopTab;
        protected GameObject mGoPages;
        protected TabGroupController mTabGroupScroll;
        protected GARBEZOScrollRect mScrollRectTab;
        protected GameObject mBtnClose;
        /// <summary>
        /// Tab index i in the scroll controller is element i of this list, so every index-based
        /// callback depends on it matching the last RefreshChildCount.
        /// </summary>
        private List<UIShopTabData> mShowShopGroupDatas = new List<UIShopTabData>();

        private Transform mParent;

        /// <summary>
        /// Index into mShowShopGroupDatas; it stays 0 when no tab matches the requested id or has a
        /// red point.
        /// </summary>
        private int mSelectTabIndex;

        /// <summary>
        /// Can be null when the window has no such component; OnClickTab checks for that before
        /// use.
        /// </summary>
        private UITopResourceActiveConfig mTopResourceActiveConfig;

        private void OnAutoLoad()
        {
            mGoUIShopTab = GameObject.FindByFullPath("Root/TabScroll/Viewport/UIShopTab");
            mGoPages = GameObject.FindByFullPath("Root/Pages");
            mTabGroupScroll = GameObject.GetComponent<TabGroupController>("Root/TabScroll");
            mScrollRectTab = GameObject.GetComponent<GARBEZOScrollRect>("Root/TabScroll");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/btn_close",
                OnBtnCloseTrigger, out mBtnClose);
        }

        #endregion
    
        #region Properties

        public override bool IsInputDataRequired => false;

        #endregion

        #region Lifecycle

        protected override void OnLoad()
        {
            OnAutoLoad();

            mTabGroupScroll.AddRefreshBarEvent<UIShopTab>(BindTabData);
            mTabGroupScroll.AddAnyButtonClickEvent(OnClickTab);
            mParent = mGoPages.transform;
            mTopResourceActiveConfig = GetComponent<UITopResourceActiveConfig>();
        }

        protected override void OnShown()
        {
            base.OnShown();
            
            // The list is rebuilt before the search because the selected index must refer to its
            // new order.
            DealShowShopGroupDatas();
            
            mSelectTabIndex = 0;
            if (Data.SelectedShopID > 0)//优先级：传入ShopID>有红点的tab>第一个
            {
                for (int i = 0; i < mShowShopGroupDatas.Count; i++)
                {
                    // ShopID holds the group config key, so with tabs sorted as [A (Order 1), B
                    // (Order 2)] and SelectedShopID equal to B's key, the index becomes 1.
                    if (mShowShopGroupDatas[i].ShopID == Data.SelectedShopID)
                    {
                        mSelectTabIndex = i;
                        break;
                    }
                }
            }
            else
            {
                ShopMeta shopMeta = G.Player.GetMeta<ShopMeta>();
                for (int i = 0; i < mShowShopGroupDatas.Count; i++)
                {
                    // Only reached when no group id was passed; the first tab in sorted order
                    // whose group reports a red point wins.
                    if (shopMeta.CheckCanShowRedPoint(mShowShopGroupDatas[i].ShopID))
                    {
                        mSelectTabIndex = i;
                        break;
                    }
                }
            }

            RefreshView();
        }
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.CloseShop, OnCloseShop, this);
            EventMgr.I.RegisterEvent(TEventType.ShopTabRefresh, OnShopTabRefresh, this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion
        
        #region EventFromLogic

        private void OnCloseShop()
        {
            CloseSelf();
        }

        private void OnShopTabRefresh()
        {
            DealShowShopGroupDatas();

            // With 3 rebuilt tabs and a selection of 4 the index clamps to 2; with no tabs
            // Math.Max keeps the upper bound at 0, so Clamp(…, 0, 0) gets a valid range.
            mSelectTabIndex = Math.Clamp(mSelectTabIndex, 0, Math.Max(0, mShowShopGroupDatas.Count - 1));
            RefreshView();
        }
        #endregion
        
        #region Method

        private void DealShowShopGroupDatas()
        {
            // Copied into every tab entry so whichever page opens receives the item to focus.
            int selectedShopItemID = Data.selectedShopItemID;
            
            mShowShopGroupDatas.Clear();
            FunctionUnlockMeta functionUnlockMeta = G.Player.GetMeta<FunctionUnlockMeta>();
            ShopMeta shopMeta = G.Player.GetMeta<ShopMeta>();

            foreach (var kv in CShopGroupCfg.Instance.Configs)
            {
                CShopGroupCfgCfg groupCfg = kv.Value;
                if (ShopConst.ShopUIType.ContainsKey(groupCfg.ShopType)) //根据ShopType只抓能用的ShopGroup
                {
                    // An UnlockID of 0 means no function unlock is needed; a group becomes a tab
                    // only if it also passes the open check below.
                    if (groupCfg.UnlockID == 0 || functionUnlockMeta.IsUnlock(groupCfg.UnlockID))
                    {
                        if (shopMeta.CheckShopGroupOpen(groupCfg.ID))
                        {
                            mShowShopGroupDatas.Add(new UIShopTabData
                            {
                                ShopID = kv.Key,
                                ShopUIType = ShopConst.ShopUIType.GetValueOrDefault(groupCfg.ShopType),
                                selectedShopItemID = selectedShopItemID
                            });
                        }
                    }
                }
            }

            // List.Sort is not stable, so groups with equal Order, or with a missing config
            // (compared as 0), can come out in any order.
            mShowShopGroupDatas.Sort((a, b) =>
            {
                CShopGroupCfgCfg cfgA = CShopGroupCfg.I(a.ShopID);
                CShopGroupCfgCfg cfgB = CShopGroupCfg.I(b.ShopID);
                if (cfgA == null || cfgB == null) { return 0; }

                return cfgA.Order.CompareTo(cfgB.Order);
            });
        }

        private void RefreshView()
        {
            // The child count is set before SwitchTab so the selected index exists. Scrolling is
            // skipped with no tabs, since index 0 then names no child.
            mTabGroupScroll.RefreshChildCount(mShowShopGroupDatas.Count, false);
            mTabGroupScroll.SwitchTab(mSelectTabIndex, true);
            if (mShowShopGroupDatas.Count > 0)
            {
                UIHelper.SetScrollViewToTargetPosition(mScrollRectTab, mSelectTabIndex);
            }
        }

        private void OnClickTab(int index)
        {
            // Out-of-range indexes from the controller are ignored.
            if (index < 0 || index >= mShowShopGroupDatas.Count)
            {
                return;
            }

            // A null page type shows no page, but the top resources and the red point are still
            // handled.
            if (mShowShopGroupDatas[index].ShopUIType != null)
            {
                ShowSub(mShowShopGroupDatas[index].ShopUIType, mParent, mShowShopGroupDatas[index]);
            }

            if (mTopResourceActiveConfig != null)
            {
                // A group with no config or no TopResource sets an empty id array rather than
                // null.
                var resIDs = CShopGroupCfg.I(mShowShopGroupDatas[index].ShopID)?.TopResource ?? Array.Empty<int>();
                mTopResourceActiveConfig.SetResIDsAndTryShow(resIDs);
            }

            G.Player.GetMeta<ShopMeta>().ReadShopRedPoint(mShowShopGroupDatas[index].ShopID);
        }

        private void BindTabData(int index, UIShopTab model)
        {
            // The index is within the list because the child count came from its Count.
            model.SetData(mShowShopGroupDatas[index]);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion

        /// <summary>
        /// Tab widget that shows one group's icon and name in both its normal and selected states.
        /// SetData needs a config for data.ShopID, because the config is used without a null check.
        /// The tab's red point is keyed by the group id.
        /// </summary>
        [UINodeDescribe(typeof(UIShop), "Root/TabScroll/Viewport/UIShopTab")]
        class UIShopTab : UIWidget
        {
            private GARBEZOText mTextNormal;
            private GARBEZOText mTextSelect;
            private GARBEZOImage mImageIconNormal;
            private GARBEZOImage mImageIconSelect;

            public UIShopTab()
            {
            }

            public UIShopTab(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZOText TextNormal => mTextNormal;

            public GARBEZOText TextSelect => mTextSelect;

            public GARBEZOImage ImageIconNormal => mImageIconNormal;

            public GARBEZOImage ImageIconSelect => mImageIconSelect;

            private void OnAutoLoad()
            {
                mTextNormal = mGo.GetComponent<GARBEZOText>("Normal/Txt");
                mTextSelect = mGo.GetComponent<GARBEZOText>("Select/Txt");
                mImageIconNormal = mGo.GetComponent<GARBEZOImage>("Normal/Bg");
                mImageIconSelect = mGo.GetComponent<GARBEZOImage>("Select/Bg");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void SetData(UIShopTabData data)
            {
                CShopGroupCfgCfg cfg = CShopGroupCfg.I(data.ShopID);
                UIHelper.SetImageWithDisplayKey(mImageIconNormal, cfg.ShopIcon);
                UIHelper.SetImageWithDisplayKey(mImageIconSelect, cfg.ShopIcon);
                mTextNormal.text = cfg.GroupName;
                mTextSelect.text = cfg.GroupName;
                mGo.AddRedPoint(Red.RedPointType.GemsShop, data.ShopID, redPointMode: Red.RedPointMode.Point);
            }
        }
    }
}
