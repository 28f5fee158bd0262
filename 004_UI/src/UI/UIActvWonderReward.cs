/*
 * Shows the rewards for the current season of this activity on two pages. OnLoad wires the tab
 * bar, three child groups and a loop scroll to provider callbacks that read this window's fields.
 * OnShown reads the season number and derives the hero id from it, then fills the exclusive,
 * reward and buff lists before refreshing each group's count. It then sets the level list to three
 * rows and opens on the first tab. The nested widgets draw one buff row and one level row each.
 */
namespace UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using GARBEZO;
    using GARBEZO.UI;
    using System;
    using System.Collections.Generic;
    using DG.Tweening;
    using GameEvent;
    using GameCommon.Const;
    using GameCommon.Cfg;
    using System.Linq;
    using GameCommon;
    using GameCommon.Endow;
    using GARBEZO.Localization;
    using alteria;
    
    /// <summary>
    /// 国王之战--奖励
    /// </summary>
    [Identifier(-687128723)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvWonderReward.prefab", "Window", UILabel.Title)]
    public class UIActvWonderReward : UIBase
    {
        /// <summary>
        /// Derived from the season number in OnShown; the head widget shows it and the hero button
        /// opens its preview.
        /// </summary>
        private int mHeroCfgId;
        private int mSeasonNum;
        private UIMapTroopHead mUIMapTroopHead;
        private IReadOnlyList<EndowItemData> mExclusiveEndowItemDatas;
        private IReadOnlyList<EndowItemData> mRewardEndowItemDatas;
        /// <summary>
        /// Pairs of affix id and value copied from the season title's affix table. The list is
        /// cleared before each rebuild, so repeated shows don't pile up entries.
        /// </summary>
        private List<(int, long)> mBuffs = new List<(int, long)>();
        /// <summary>
        /// OnAutoLoad must run first because every later call here uses the fields it fills. The
        /// groups and the loop scroll only store provider callbacks at this point; the providers
        /// read their lists later, when counts are refreshed.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The head widget wraps the template object; it gets its hero data only in OnShown.
            mUIMapTroopHead = new UIMapTroopHead(mGoHeroHeadTemplate);
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
            // 专属
            mChildGroupControllerExclusive.AddRefreshBarEvent<UIItemTemplate>(ProvideExclusiveData);
            // 奖励
            mChildGroupControllerReward.AddRefreshBarEvent<UIItemTemplate>(ProvideRewardData);
            // buff
            mChildGroupControllerBuff.AddRefreshBarEvent<UIActvWonderRewardBuffItem>(ProvideBuffData);
            // 王之战
            LoopScrollFactory.Create<UIActvWonderRewardLevelSlotItem>(mLoopVerticalScrollRectContentList, mGoLv1, ProviderWonderRewardData, WidgetContainer);
        }
        protected override void OnShown()
        {
            base.OnShown();
            // The season is read again on every show, so the hero, rewards and level rows follow
            // the current season each time the window opens.
            var metaData = Logic.G.Player.GetMeta<Logic.SceneMeta>();
            var seasonNum = metaData.WonderSeasonNum;
            mSeasonNum = seasonNum;

            mHeroCfgId = GameCommon.Const.WonderConst.GetHeroId(seasonNum);
            mUIMapTroopHead.BindData(mHeroCfgId, 1f);
            ShowLoadInfo();
            ShowWonderRewardInfo();
            // Each show starts on the first tab, whatever tab was open before.
            mTabGroupControllerTabs.SwitchTab(0);
            
        }
        private void OnClickTab(int tabIndex)
        {
            // Both pages are hidden first, so index 0 or 1 leaves exactly one page visible, and
            // any other index leaves both hidden.
            mGoPage1.SetActive(false);
            mGoPage2.SetActive(false);
            
            switch (tabIndex)
            {
                case 0:
                    mGoPage1.SetActive(true);
                   
                    break;
                case 1:
                    mGoPage2.SetActive(true);
                    break;
            }
        }
        /// <summary>
        /// Each list is assigned before its group's count is refreshed. The group calls the
        /// matching provider, which indexes into that list, so the reverse order would draw the
        /// previous show's data.
        /// </summary>
        private void ShowLoadInfo()
        {
            // 专属奖励
            mExclusiveEndowItemDatas = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(CConstCfg.Instance.KingOfSeasReward, false);
            mChildGroupControllerExclusive.RefreshChildCount(mExclusiveEndowItemDatas.Count);
            // 奖励
            mRewardEndowItemDatas = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(CConstCfg.Instance.KingOfSeasWorshipReward, false);
            mChildGroupControllerReward.RefreshChildCount(mRewardEndowItemDatas.Count);
            // buff
            mBuffs.Clear();
            // When no title config is found, the buff list stays empty and the buff group is
            // refreshed to zero rows.
            var titleCfg = CPlayerTitle.I(CConstCfg.Instance.KingOfSeasTitle);
            if (titleCfg != null)
            {
                foreach (var item in titleCfg.AffixInfos)
                {
                    mBuffs.Add((item.Key, item.Value));
                }
            }
            mChildGroupControllerBuff.RefreshChildCount(mBuffs.Count);
        }
        private void ShowWonderRewardInfo()
        {
            // The row count is fixed at three, one row per level; the provider maps row index 0..2
            // to level 1..3.
            mLoopVerticalScrollRectContentList.totalCount = 3;
            mLoopVerticalScrollRectContentList.RefreshCells();
        }
        #region 委托事件回调
        protected override void OnHidden()
        {
            base.OnHidden();
        }
        #endregion


        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            // Removes every handler registered with this window as owner.
            EventMgr.I.UnregisterEvent(this);
        }
        
        
        private void ProviderWonderRewardData(UIActvWonderRewardLevelSlotItem item, int index)
        {
            // Rows outside 0..2 are ignored to match the fixed count of three; for example, index
            // 2 binds level 3 of the current season.
            if(index < 0 || index >= 3) return;
            item.BindData(mSeasonNum, index + 1);
        }
        private void ProvideExclusiveData(int index, UIItemTemplate model)
        {
            // The index comes from the child group and stays below the count set in ShowLoadInfo.
            model.ItemUnitView.Refresh(mExclusiveEndowItemDatas[index]);
        }
        private void ProvideRewardData(int index, UIItemTemplate model)
        {
            model.ItemUnitView.Refresh(mRewardEndowItemDatas[index]);
        }

        private void ProvideBuffData(int index, UIActvWonderRewardBuffItem model)
        {
            // Item1 is the affix id and Item2 its raw value, as copied from the title config.
            model.BindData(mBuffs[index].Item1, mBuffs[index].Item2);
        }
        private void OnBtnReturnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnHeroTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Opens the preview for the hero id derived from the season in OnShown.
            UIHelper.ShowHeroPreview(mHeroCfgId);
        }

        #region Auto
        /// <summary>
        /// Auto generated code by tool
        /// </summary>
        protected GameObject mGoHeroHeadTemplate;
        protected GameObject mGoPage1;
        protected GameObject mGoPage2;
        protected GameObject mGoLv1;
        protected GameObject mGoBuffTemplate;
        
        protected TabGroupController mTabGroupControllerTabs;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectContentList;
        protected ChildGroupController mChildGroupControllerExclusive;
        protected ChildGroupController mChildGroupControllerBuff;
        protected ChildGroupController mChildGroupControllerReward;
        
        protected GameObject mBtnReturn;
        protected GameObject mBtnHero;
        
        private void OnAutoLoad()
        {
            mGoHeroHeadTemplate = GameObject.FindByFullPath("Root/Animation/Page2/HeroInfo/List/HeroHeadTemplate");
            mGoPage1 = GameObject.FindByFullPath("Root/Animation/Page1");
            mGoPage2 = GameObject.FindByFullPath("Root/Animation/Page2");
            mGoLv1 = GameObject.FindByFullPath("Root/Animation/Page2/ContentList/Viewport/Lv1");
            mGoBuffTemplate = GameObject.FindByFullPath("Root/Animation/Page1/ContentList/Viewport/Content/Buff/Buff/BuffTemplate");
            
            mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            mLoopVerticalScrollRectContentList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page2/ContentList");
            mChildGroupControllerExclusive = GameObject.GetComponent<ChildGroupController>("Root/Animation/Page1/ContentList/Viewport/Content/Exclusive/Exclusive");
            mChildGroupControllerBuff = GameObject.GetComponent<ChildGroupController>("Root/Animation/Page1/ContentList/Viewport/Content/Buff/Buff");
            mChildGroupControllerReward = GameObject.GetComponent<ChildGroupController>("Root/Animation/Page1/ContentList/Viewport/Content/Reward/Reward");
            
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/BtnReturn", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Page2/HeroInfo/List/HeroHeadTemplate/Root", OnBtnHeroTrigger, out mBtnHero);
        }
        #endregion Auto

        /// <summary>
        /// Draws one row of the buff group, bound to the BuffTemplate node under that group.
        /// </summary>
        [UINodeDescribe(typeof(UIActvWonderReward), "Root/Animation/Page1/ContentList/Viewport/Content/Buff/Buff/BuffTemplate")]
        private class UIActvWonderRewardBuffItem : UIWidget
        {
            private GARBEZOText mGARBEZOTextTextLeft;
            private GARBEZOText mGARBEZOTextTextRight;
            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            /// <summary>
            /// The left text is the localized affix name. The right text is the raw value formatted
            /// by the affix's display rule.
            /// </summary>
            public void BindData(int buffID, long buffVal)
            {
                var affixName = LocalizationMgr.Get(UIHelper.GetAffixName(buffID));
                mGARBEZOTextTextLeft.text = affixName;
                var showValue = UIHelper.GetAffixShowVal(buffID, buffVal);
                mGARBEZOTextTextRight.text = showValue;
            }

            public UIActvWonderRewardBuffItem()
            {
            }

            /// <summary>
            /// Wraps an existing object instead of cloning a template.
            /// </summary>
            public UIActvWonderRewardBuffItem(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZOText GARBEZOTextTextLeft => mGARBEZOTextTextLeft;
            public GARBEZOText GARBEZOTextTextRight => mGARBEZOTextTextRight;

            private void OnAutoLoad()
            {
                mGARBEZOTextTextLeft = mGo.GetComponent<GARBEZOText>("TextLeft");
                mGARBEZOTextTextRight = mGo.GetComponent<GARBEZOText>("TextRight");
            }
        }
        
        /// <summary>
        /// Draws one level row of the second page. There are three rows, one for each level of the
        /// current season.
        /// </summary>
        [UINodeDescribe(typeof(UIActvWonderReward), "Root/Animation/Page2/ContentList/Viewport/Lv1")]
        private class UIActvWonderRewardLevelSlotItem : UIWidget
        {
            private ItemUnitView mOccupyRewardItemView;
            private ItemUnitView mKillBossItemView;
            private ItemUnitView mFirstOccupyRewardItemView;
            private GARBEZOText mGARBEZOTextTxtTitle;
            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            /// <summary>
            /// The level starts at 1. The first-capture and capture rewards are always looked up by
            /// season and level. The kill-boss reward is entry level - 1 of ActvWonderBossChest;
            /// for example, level 3 reads entry 2. If that list has only two entries, an error is
            /// logged and the kill-boss view keeps what it showed before.
            /// </summary>
            public void BindData(int seasonNum, int level)
            {
                mGARBEZOTextTxtTitle.text = LocalizationMgr.Format("Text_Actv_Wonder_Reward_Level_Title", level);
                var firstOccupyRewardId = WonderConst.GetFirstCaptureReward(seasonNum, level);
                var occupyRewardId = WonderConst.GetCaptureReward(seasonNum, level);
                mFirstOccupyRewardItemView.Refresh(firstOccupyRewardId);
                mOccupyRewardItemView.Refresh(occupyRewardId);
                if (level > CConstCfg.Instance.ActvWonderBossChest.Count)
                {
                    GARBEZO.D.I?.ErrorFormat("WonderBossChess, level:{0}, count:{1}", level,
                        CConstCfg.Instance.ActvWonderBossChest.Count);
                    return;
                }
                var killBossReward = CConstCfg.Instance.ActvWonderBossChest[level - 1];
                mKillBossItemView.Refresh(killBossReward);
            }

            public UIActvWonderRewardLevelSlotItem()
            {
            }

            public UIActvWonderRewardLevelSlotItem(GameObject go)
            {
                GameObject = go;
            }

            public ItemUnitView OccupyRewardItemView => mOccupyRewardItemView;
            public ItemUnitView KillBossItemView => mKillBossItemView;
            public ItemUnitView FirstOccupyRewardItemView => mFirstOccupyRewardItemView;
            public GARBEZOText GARBEZOTextTxtTitle => mGARBEZOTextTxtTitle;

            private void OnAutoLoad()
            {
                // The paths are relative to the row's own object, so each row finds its own views.
                mOccupyRewardItemView = mGo.GetComponent<ItemUnitView>("Content/OccupyReward/UIItemTemplate");
                mKillBossItemView = mGo.GetComponent<ItemUnitView>("Content/VictoryReward/UIItemTemplate");
                mFirstOccupyRewardItemView = mGo.GetComponent<ItemUnitView>("Content/FirstOccupyReward/UIItemTemplate");
                mGARBEZOTextTxtTitle = mGo.GetComponent<GARBEZOText>("bg/txt_title");
            }
        }
    }

}
