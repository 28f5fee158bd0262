/*
 * Shows a ranking window with one tab per route config entry, built on UIRankBase, which supplies
 * the row list, the player's own row and the fetching. OnLoad finds the prefab nodes, hooks tab
 * labelling and tab clicks, and hands the scroll list, row template and own-rank node to
 * InitRankInfo. On every show, OnShown rebuilds the route id list, resizes the tab bar, selects
 * the tab for Data.RouteCfgId and runs the tab click path. A tab click stores the chosen route id.
 * ChangeRankInfo then switches the inherited rank type to that route's rank, empties the old rows
 * and requests rows again from offset 0.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using AssetType = GARBEZO.AssetType;
using EventTriggerType = GARBEZO.EventTriggerType;
using Text = UnityEngine.UI.Text;

namespace UI
{
    [Identifier(739117819), UIDescribe(@"Assets/Res/UI/Prefab/Route/UIRouteRank.prefab", @"Window", UILabel.UI23)]
    public class UIRouteRank : UIRankBase<UIRouteRankData>
    {
        // Generated fields: auto-generated-codegen
        protected UnityEngine.GameObject mGoMyRank;
        protected UnityEngine.GameObject mGoUIRankTemplate;
        protected UnityEngine.GameObject mGoBtn;
        protected TabGroupController mTabGroupControllerTabs;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectRank;
        protected UnityEngine.GameObject mBtnBtnClose;

        
        /// <summary>
        /// Route config id of the current tab; ChangeRankInfo reads it to look up the rank type.
        /// </summary>
        private int mSelectedRouteCfgId;
        /// <summary>
        /// Route ids in tab order. Tab index i and tab slot i both map to entry i, so this list
        /// must be filled before RefreshChildCount.
        /// </summary>
        private List<int> mRouteCfgIds = new List<int>();
        
        private void OnAutoLoad()
        {
            // Generated code: auto-generated-codegen
            mGoMyRank = GameObject.FindByFullPath("Root/Content/Down/MyRank");
            mGoUIRankTemplate = GameObject.FindByFullPath("Root/Content/Loop Vertical Scroll Rect/Viewport/UIRankTemplate");
            mGoBtn = GameObject.FindByFullPath("Root/Tabs/Viewport/Tabs/Btn");
            mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Tabs/Viewport/Tabs");
            mLoopVerticalScrollRectRank = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Content/Loop Vertical Scroll Rect");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BgBar/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            
            mTabGroupControllerTabs.AddRefreshBarEvent<UIRouteRankTabSlotItem>(BindTabItemData);
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);

            // Runs after OnAutoLoad so the three nodes passed here are already found.
            InitRankInfo(mLoopVerticalScrollRectRank, mGoUIRankTemplate, mGoMyRank);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Cleared first because OnShown runs on every show, and AddRange would otherwise
            // append a second copy of the ids.
            mRouteCfgIds.Clear();
            // 路线排行暂时不从ActivityCfgId进入，只从routeCfgId进入
            
            mRouteCfgIds.AddRange(CRoute.Instance.Ids);
            mTabGroupControllerTabs.RefreshChildCount(mRouteCfgIds.Count, false);
            var index = mRouteCfgIds.IndexOf(Data.RouteCfgId);
            // A route id missing from the list falls back to the first tab. With no routes at all,
            // OnClickTab(0) then returns without changing anything.
            if (index < 0)
            {
                index = 0;
            }
            mTabGroupControllerTabs.SwitchTab(index);
            // Called directly so the rank data for the chosen tab is loaded on show, not only
            // after a user click.
            OnClickTab(index);
        }

        void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            // nodeName: btn_close
            // nodePath: Root/BgBar/btn_close
            // componentInfo: UnityEngine.UI.Button, Root/BgBar/btn_close
            // methodName: OnBtnBtnCloseTrigger
            // methodParam: CloseSelf
            CloseSelf();
        }

        private void OnClickTab(int index)
        {
            // Rejects indices outside the list, which includes every index when the list is empty.
            if (index < 0 || index >= mRouteCfgIds.Count)
            {
                return;
            }

            mSelectedRouteCfgId = mRouteCfgIds[index];
            ChangeRankInfo();
        }

        private void ChangeRankInfo()
        {

            mRankType = CRoute.I(mSelectedRouteCfgId).Rank;
            // Old rows are dropped before ShowRankInfo so the previous route's entries are not
            // shown under the new tab.
            mRankItemDatas.Clear();
            ShowRankInfo();
            // Offset 0 starts the request from the top of the list for the newly selected route.
            PullRankList(0);
        }

        private void BindTabItemData(int index, UIRouteRankTabSlotItem slot)
        {
            // Slots past the end of the route list keep their old labels.
            if (index >= mRouteCfgIds.Count || index <0)
            {
                return;
            }
            slot.BindData(mRouteCfgIds[index]);
        }
        private class UIRouteRankTabSlotItem : UIWidget
        {
            private GARBEZOText mGARBEZOTextSelected;
            private GARBEZOText mGARBEZOTextNoSelected;

            public UIRouteRankTabSlotItem(){}
            public UIRouteRankTabSlotItem(GameObject go) { GameObject = go;}
            public GARBEZOText GARBEZOTextSelected {get{return mGARBEZOTextSelected;}}
            public GARBEZOText GARBEZOTextNoSelected {get{return mGARBEZOTextNoSelected;}}
            private void OnAutoLoad()
            {
                mGARBEZOTextSelected = GameObject.GetComponent<GARBEZOText>("Selected/Txt");
                mGARBEZOTextNoSelected = GameObject.GetComponent<GARBEZOText>("NotSelected/Txt");
            }
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Both the selected and unselected labels get the same route name, so the tab reads
            /// the same whichever state is visible.
            /// </summary>
            public void BindData(int cfgId)
            {
                var cfg = CRoute.I(cfgId);
                mGARBEZOTextSelected.text = cfg.Name;
                mGARBEZOTextNoSelected.text = cfg.Name;
            }
        }
    }
}
