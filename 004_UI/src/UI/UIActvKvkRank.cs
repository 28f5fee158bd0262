/*
 * A full-screen window that shows several rank lists of one activity, one tab per entry in
 * Data.RankIds. OnLoad finds the controls, hooks tab clicks and tab labels, and hands the scroll
 * list, row template and self-rank row to the base class through InitRankInfo. On show, the
 * activity id goes into mRankId, the tab count is set and tab Data.SwitchIndex is selected. A tab
 * click sets mRankType from RankIds, drops the cached rows, redraws and pulls the list again. The
 * empty hint and the self-rank row depend on whether the player is in a union.
 */
using System;
using alteria;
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
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.UI;

namespace UI
{
    [Identifier(1022820905)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvKvk/UIActvKvkRank.prefab", "Window", UILabel.FullScreen)]
    public class UIActvKvkRank : UIRankBase<UIActvKvkRankData>
    {
        /// <summary>
        /// Row template, self-rank row and scroll list below are not driven here directly but
        /// passed to the base class in OnLoad.
        /// </summary>
        protected GameObject mGoUIRankTemplate = null;
        protected GameObject mGoMyRank = null;
        protected GameObject mGoEmpty = null;
        protected GameObject mGoUIActvKvkRankTab = null;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollRect = null;
        protected TabGroupController mTabGroupControllerTabs = null;
        protected GameObject mBtnReturnBtn = null;
        protected GameObject mBtnBtnReward = null;

        #region IdentifierGen

        /// <summary>
        /// 自动查找控件
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIRankTemplate = GameObject.FindByFullPath("Root/Animation/Page/ScrollRect/Viewport/UIRankTemplate");
            mGoMyRank = GameObject.FindByFullPath("Root/Animation/Down/MyRank");
            mGoEmpty = GameObject.FindByFullPath("Root/Animation/Down/Empty");
            mGoUIActvKvkRankTab = GameObject.FindByFullPath("Root/Animation/Tabs/tabs/UIActvKvkRankTab");
            mLoopVerticalScrollRectScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/ScrollRect");
            mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/ReturnBtn", OnBtnReturnBtnTrigger, out mBtnReturnBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/BtnReward", OnBtnBtnRewardTrigger, out mBtnBtnReward);
        }
        #endregion

        #region 生命周期

        /// <summary>
        /// 资源加载完成
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            // Every tab click reaches OnClickTab with the clicked tab's index.
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
            // Each tab bar is filled through RefreshTabUnit when the tab group refreshes its
            // children.
            mTabGroupControllerTabs.AddRefreshBarEvent<UIActvKvkRankTab>(RefreshTabUnit);
          
            // Must run after OnAutoLoad, since it receives the controls that OnAutoLoad looks up;
            // before that they are still null.
            InitRankInfo(mLoopVerticalScrollRectScrollRect, mGoUIRankTemplate, mGoMyRank);
        }

        /// <summary>
        /// The tab count comes from Data.RankIds.Count in RefreshTabButtons, so a bar index maps
        /// straight to a rank type in RankIds.
        /// </summary>
        private void RefreshTabUnit(int index, UIActvKvkRankTab unit)
        {
            unit.SetData(Data.RankIds[index]);
        }

        /// <summary>
        /// 显示
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            // mRankId is the base-class rank key; here it is the activity id, paired with
            // mRankType when rows are pulled.
            mRankId = Data.ActivityID;
            // The child count is set before SwitchTab so that the tab at Data.SwitchIndex exists
            // when it is selected.
            RefreshTabButtons();
            mTabGroupControllerTabs.SwitchTab(Data.SwitchIndex);
        }

        private void RefreshTabButtons()
        {
            mTabGroupControllerTabs.RefreshChildCount(Data.RankIds.Count);
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// 关注事件
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every event handler registered with this window as owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #endregion
        
        private void OnClickTab(int obj)
        {
            // Ignores indexes outside RankIds; with three rank ids, index 3 or -1 leaves the
            // current rank type unchanged.
            if (obj < 0 || obj >= Data.RankIds.Count)
            {
                return;
            }

            mRankType = Data.RankIds[obj];
            ChangeRankInfo();
        }

        private void ChangeRankInfo()
        {
            // Rows of the previous tab are dropped first, so the redraw does not show the old list
            // while the new one is pulled.
            mRankItemDatas.Clear();
            ShowRankInfo();
            PullRankList();
        }

        protected override void ShowRankInfo(bool needRefill = true)
        {
            base.ShowRankInfo(needRefill);
            // The empty hint depends only on union membership, not on how many rows the list has.
            mGoEmpty.SetActive(!G.Player.GetMeta<UnionMeta>().HaveUnion);
        }

        protected override void ShowSelfRank(RankSlotItemData slotItemData)
        {
            base.ShowSelfRank(slotItemData);
            // The self-rank row needs both a union and a slot from the base class; a null slot
            // hides it.
            mGoMyRank.SetActive(G.Player.GetMeta<UnionMeta>().HaveUnion && slotItemData != null);
        }

        private void OnBtnReturnBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBtnRewardTrigger(GameObject go, PointerEventData data)
        {
            // Opens rewards for the first rank type, in RankIds order, that has reward config;
            // with RankIds [a, b] and only b configured, b is shown, and with none configured
            // nothing opens.
            foreach (int rankType in Data.RankIds)
            {
                if (CRankRewardSlotCfg.Instance.RankTypeRewardIds.ContainsKey(rankType))
                {
                    WndMgr.Show<UIActvKvkRankReward>(new UIActvKvkRankRewardData { ActivityID = Data.ActivityID, RankType = rankType });
                    return;
                }
            }
        }

        [UINodeDescribe(typeof(UIActvKvkRank), "Root/Animation/Tabs/tabs/UIActvKvkRankTab")]
        private class UIActvKvkRankTab : UIWidget
        {
            private GARBEZOText mGARBEZOTextText1 = null;
            private GARBEZOText mGARBEZOTextText2 = null;

            public GARBEZOText GARBEZOTextText1 => mGARBEZOTextText1;
            public GARBEZOText GARBEZOTextText2 => mGARBEZOTextText2;

            public UIActvKvkRankTab()
            {
            }

            public UIActvKvkRankTab(GameObject go)
            {
                GameObject = go;
            }

            #region IdentifierGen

            /// <summary>
            /// 自动查找控件
            /// </summary>
            private void OnAutoLoad()
            {
                mGARBEZOTextText1 = mGo.GetComponent<GARBEZOText>("sp_icon1/Text");
                mGARBEZOTextText2 = mGo.GetComponent<GARBEZOText>("sp_icon2/Text");
            }

            #endregion

            /// <summary>
            /// 资源加载完成
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// 关注事件
            /// </summary>
            protected override void RegisterEvent()
            {
                base.RegisterEvent();
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Looks up the rank config by type; when it is missing both labels keep their previous
            /// text. Both labels get the same RankName.
            /// </summary>
            public void SetData(int tankType)
            {
                var cfg = CRankCfg.I(tankType);
                if (cfg == null)
                {
                    return;
                }

                mGARBEZOTextText1.text = cfg.RankName;
                mGARBEZOTextText2.text = cfg.RankName;
            }
        }
    }

}
