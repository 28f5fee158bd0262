/*
 * A full-screen alliance ranking window with three main tabs and, under the third, three
 * contribution sub-tabs. It is built on the shared rank base, which holds the rank type, the item
 * data and the list loading. The requested rank type in the data is mapped to a main tab and a
 * sub-tab index. On show the window switches to that main tab, and a flag makes only that first
 * switch use the requested sub-tab. Changing a tab sets the base's rank type, clears the items and
 * pulls the list again. The reward button opens the rank reward window and the return button
 * closes this one.
 */
namespace UI
{
    using System.Collections.Generic;
    using GameCommon;
    using GameCommon.Const;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    
    public class UIAllianceRankData : UIData
    {
        public int rankType;
        /// <summary>
        /// Main tab for a rank type: glory is 0, capital is 1, and any of the three contribution
        /// ranks is 2. Any other type falls back to 0.
        /// </summary>
        public int BigIndex
        {
            get
            {
                switch (rankType)
                {
                    case (int)ERankType.CountryGloryRank : return 0;
                    case (int)ERankType.CountryCapitalRank : return 1;
                    case (int)ERankType.CountryContributionRank 
                         or (int)ERankType.CountryContributionWeekRank 
                         or (int)ERankType.CountryContributionLastWeekRank : return 2;
                }
                return 0;
            }
        }
        
        /// <summary>
        /// Sub-tab for the contribution ranks: total is 0, week is 1, last week is 2, and anything
        /// else is 0. For example, CountryContributionLastWeekRank gives main tab 2 and sub-tab 2.
        /// </summary>
        public int MidIndex
        {
            get
            {
                switch (rankType)
                {
                    case (int)ERankType.CountryContributionRank : return 0;
                    case (int)ERankType.CountryContributionWeekRank : return 1;
                    case (int)ERankType.CountryContributionLastWeekRank : return 2;
                }
                return 0;
            }

        }
    }

    [Identifier(1748562543)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceRank.prefab", "Window", UILabel.FullScreen)]
    public class UIAllianceRank : UIRankBase<UIAllianceRankData>
    {
        protected GameObject mGoUIRankTemplate;
        protected GameObject mGoMyRank;
        protected GameObject mGoContributionTabs;
        protected TabGroupController mTabGroupControllerTabs;
        protected TabGroupController mTabGroupControllerContr;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollRect;
        protected GameObject mBtnBtnReward;
        protected GameObject mBtnReturnBtn;
        /// <summary>
        /// True only from OnShown until the first main tab click is handled, so the requested
        /// sub-tab is applied once.
        /// </summary>
        private bool mNeedJumpToIndex;
        public override bool IsInputDataRequired => false;

        
        // Automatic code generation tag. 
        // Do not modify this method manually!===AutoAgent==
        protected override void OnLoad()
        {
            this.OnAutoLoad();
            this.mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
            this.mTabGroupControllerContr.AddAnyButtonClickEvent(OnClickControlTab);
            // Hands the scroll rect, the row template and the own-rank node to the base before any
            // tab is switched.
            InitRankInfo(mLoopVerticalScrollRectScrollRect, mGoUIRankTemplate, mGoMyRank);
        }
        
        protected override void OnShown()
        {
            base.OnShown();
            // Set before SwitchTab so that a tab click handled during the switch still sees it.
            mNeedJumpToIndex = true;
            mTabGroupControllerTabs.SwitchTab(Data.BigIndex);
            ShowRankInfo(true);
        }
        
        private void OnClickTab(int tabIndex)
        {
            // The contribution sub-tabs are shown only on main tab 2.
            mGoContributionTabs.SetActive(tabIndex == 2);
            switch (tabIndex)
            {
                case 0:
                    mRankType = (int)ERankType.CountryGloryRank;
                    break;
                case 1:
                    mRankType = (int)ERankType.CountryCapitalRank;
                    break;
                case 2:
                    mRankType = (int)ERankType.CountryContributionRank;
                    // The first switch after showing uses the requested sub-tab; later clicks on
                    // tab 2 start at sub-tab 0.
                    var jumpIndex = mNeedJumpToIndex ? Data.MidIndex : 0;
                    mTabGroupControllerContr.SwitchTab(jumpIndex);
                    break;
            }            
            // Tab 2 doesn't reload here; its list is reloaded from OnClickControlTab when a
            // sub-tab is selected.
            if (tabIndex != 2)
            {
                ChangeRankInfo();
            }

            mNeedJumpToIndex = false;
        }

        private void ChangeRankInfo()
        {
            // Old rows are cleared before the new list is pulled, so rows of the previous rank
            // type don't remain.
            mRankItemDatas.Clear();
            ShowRankInfo(true);
            PullRankList();
        }

        private void OnClickControlTab(int tabIndex)
        {
            switch (tabIndex)
            {
                case 0:
                    mRankType = (int)ERankType.CountryContributionRank;
                    break;
                case 1:
                    mRankType = (int)ERankType.CountryContributionWeekRank;
                    break;
                case 2:
                    mRankType = (int)ERankType.CountryContributionLastWeekRank;
                    break;
            }
            ChangeRankInfo();
        }

        private void OnBtnBtnRewardTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            WndMgr.Show<UIRankReward>(new UIRankRewardData()
            {
                RankTypes = new List<int>() { 7, 8 },
            });
        }
        
        private void OnBtnReturnBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
        
        private void OnAutoLoad()
        {
            this.mGoUIRankTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Page/ScrollRect/Viewport/UIRankTemplate");
            this.mGoMyRank = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Down/MyRank");
            this.mGoContributionTabs = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Page/Tabs");
            this.mTabGroupControllerTabs = GARBEZO.GameObjectExtensions.GetComponent<TabGroupController>(this.GameObject, "Root/Animation/Tabs/tabs");
            this.mTabGroupControllerContr = GARBEZO.GameObjectExtensions.GetComponent<TabGroupController>(this.GameObject, "Root/Animation/Page/Tabs/tabs");
            this.mLoopVerticalScrollRectScrollRect = GARBEZO.GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(this.GameObject, "Root/Animation/Page/ScrollRect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Bottom/BtnReward", this.OnBtnBtnRewardTrigger, out this.mBtnBtnReward);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Bottom/ReturnBtn", this.OnBtnReturnBtnTrigger, out this.mBtnReturnBtn);
        }
        // ===AutoAgent==Automatic code generation tag. End!
    }
}
