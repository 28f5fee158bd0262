/*
 * Shows the result of a fight: a win, lose or end banner, a reward block with damage, arena score
 * and reward item, and per-tab lists of hero and ship skill usage. Skill data is stored per tab
 * index, then per row; switching tabs changes only the child counts of the two row containers,
 * whose row callbacks read the active tab index again to fill each row. OnShown resets to the
 * first tab and redraws all three parts, and each part hides its nodes before showing the ones its
 * data calls for.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GARBEZO.UI;
using GARBEZO.Localization;
using GameCommon;
using GameCommon.Hero;
using GameEvent;
using Logic;
using GARBEZO;
//UI代码自动生成工具导出，请勿轻易直接修改
namespace UI
{
    [GameCommon.Identifier(-1833675801)]
    [UIDescribe("Assets/Res/UI/Prefab/BattleReplay/UIFightSettlementPanel.prefab", "Window", UILabel.Window)]
    public class UIFightSettlementPanel : UIBase<UIFightSettlementData>
    {
        #region Auto Generate Code

        #region 自动生成定义：不要直接修改以下部分，否则会被自动生成工具覆盖
        #region Node
        protected GameObject mGoVictory = null;
        protected GameObject mGoFightEnd = null;
        protected GameObject mGoFail = null;
        protected GameObject mGoGroup = null;
        protected GameObject mGoReward = null;
        protected GameObject mGoSkill = null;
        protected GameObject mGoRank = null;
        protected GameObject mGoCurrency = null;
        protected GameObject mGoDamage = null;
        protected GameObject mGoNullTips = null;
        protected GameObject mGoUISettlementHeroSkillUnit = null;
        protected GameObject mGoShip = null;
        protected GameObject mGoUISettlementShipSkillUnit = null;
        #endregion

        #region ItemUnitView
        protected ItemUnitView mItemUnitViewCurrency = null;
        #endregion

        #region Text
        protected GARBEZOText mGARBEZOTextRankNum = null;
        protected GARBEZOText mGARBEZOTextDamageText = null;
        #endregion

        #region
        /// <summary>
        /// Row widget for one ship skill: an icon, a description and a trigger count, filled
        /// through Refresh from the panel's row callback.
        /// </summary>
        [UINodeDescribe(typeof(UIFightSettlementPanel), "Root/Settlement/Group/Skill/Loop Vertical Scroll Rect/Viewport/Content/Item/Ship/ShipContent/UISettlementShipSkillUnit")]
        private class UISettlementShipSkillUnit : UIWidget
        {
            public UISettlementShipSkillUnit()
            {
            }

            /// <summary>
            /// Builds the widget around an existing GameObject instead of creating one.
            /// </summary>
            public UISettlementShipSkillUnit(GameObject go)
            {
                GameObject = go;
            }

            #region Text
            private GARBEZOImage mGARBEZOImageSkillBg = null;
            private GARBEZOImage mGARBEZOImageSkillIcon = null;
            private GARBEZOText mGARBEZOTextSkillDesc = null;
            private GARBEZOText mGARBEZOTextSkillNum = null;

            public GARBEZOImage GARBEZOImageSkillBg { get { return mGARBEZOImageSkillBg; } }
            public GARBEZOImage GARBEZOImageSkillIcon { get { return mGARBEZOImageSkillIcon; } }
            public GARBEZOText GARBEZOTextSkillDesc { get { return mGARBEZOTextSkillDesc; } }
            public GARBEZOText GARBEZOTextSkillNum { get { return mGARBEZOTextSkillNum; } }
            #endregion

            private void OnAutoLoad()
            {
                #region GARBEZOText
                mGARBEZOImageSkillBg = mGo.GetComponent<GARBEZOImage>("SkillIcon/SkillBg");
                mGARBEZOImageSkillIcon = mGo.GetComponent<GARBEZOImage>("SkillIcon/SkillIcon");
                mGARBEZOTextSkillDesc = mGo.GetComponent<GARBEZOText>("SkillDesc");
                mGARBEZOTextSkillNum = mGo.GetComponent<GARBEZOText>("SkillNum");
                #endregion

            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// A triggerCount of 0 shows a fixed string in place of the formatted count; only the
            /// base part of the parsed skill ID picks the icon.
            /// </summary>
            public void Refresh(int skillID, long triggerCount, string desc)
            {
                mGARBEZOTextSkillNum.text = triggerCount == 0 ? "Text_Hero_Skill_Null" : LocalizationMgr.Format("Text_Hero_Skill_Use_Count", triggerCount);
                mGARBEZOTextSkillDesc.text = desc;
                var (baseSkillID, _) = HeroUtils.ParseHeroSkillID(skillID);
                UIHelper.SetHeroSkillIcon(baseSkillID, mGARBEZOImageSkillIcon);
            }

        }
        #endregion

        #region ChildGroupController
        protected ChildGroupController mChildGroupControllerContent = null;
        #endregion

        #region TabGroupController
        protected TabGroupController mTabGroupControllerTabs = null;
        #endregion

        #region ChildGroupController
        protected ChildGroupController mChildGroupControllerShipContent = null;
        #endregion

        private void OnAutoLoad()
        {
            #region Node
            mGoVictory = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Settlement/Victory");
            mGoFightEnd = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Settlement/FightEnd");
            mGoFail = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Settlement/Fail");
            mGoGroup = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Settlement/Group");
            mGoReward = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Settlement/Group/Reward");
            mGoSkill = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Settlement/Group/Skill");
            mGoRank = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Settlement/Group/Reward/RewardGroup/Rank");
            mGoCurrency = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Settlement/Group/Reward/RewardGroup/Currency");
            mGoDamage = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Settlement/Group/Reward/Damage");
            mGoNullTips = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Settlement/Group/Skill/NullTips");
            mGoUISettlementHeroSkillUnit = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Settlement/Group/Skill/Loop Vertical Scroll Rect/Viewport/Content/Item/Hero/Content/UISettlementHeroSkillUnit");
            mGoShip = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Settlement/Group/Skill/Loop Vertical Scroll Rect/Viewport/Content/Item/Ship");
            mGoUISettlementShipSkillUnit = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Settlement/Group/Skill/Loop Vertical Scroll Rect/Viewport/Content/Item/Ship/ShipContent/UISettlementShipSkillUnit");
            #endregion

            #region ItemUnitView
            mItemUnitViewCurrency = GARBEZO.GameObjectExtensions.GetComponent<ItemUnitView>(this.GameObject, "Root/Settlement/Group/Reward/RewardGroup/Currency");
            #endregion

            #region Text
            mGARBEZOTextRankNum = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Settlement/Group/Reward/RewardGroup/Rank/RankNum");
            mGARBEZOTextDamageText = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Settlement/Group/Reward/Damage/DamageText");
            #endregion

            #region ChildGroupController
            mChildGroupControllerContent = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(this.GameObject, "Root/Settlement/Group/Skill/Loop Vertical Scroll Rect/Viewport/Content/Item/Hero/Content");
            #endregion

            #region TabGroupController
            mTabGroupControllerTabs = GARBEZO.GameObjectExtensions.GetComponent<TabGroupController>(this.GameObject, "Root/Settlement/Group/Skill/Tabs");
            #endregion

            #region ChildGroupController
            mChildGroupControllerShipContent = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(this.GameObject, "Root/Settlement/Group/Skill/Loop Vertical Scroll Rect/Viewport/Content/Item/Ship/ShipContent");
            #endregion

        }
        #endregion LOAD和UI通用接口函数
        /// <summary>
        /// The row and tab callbacks are added only after OnAutoLoad has found the controllers they
        /// attach to.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mChildGroupControllerContent.AddRefreshBarEvent<UISettlementHeroSkillUnit>(OnRefreshBar);
            mChildGroupControllerShipContent.AddRefreshBarEvent<UISettlementShipSkillUnit>(OnRefreshShipBar);
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
        }

        /// <summary>
        /// Every tab click re-reads the active index and resizes both row lists for it.
        /// </summary>
        private void OnClickTab(int index)
        {
            RefreshSkillInfo();
        }

        /// <summary>
        /// Indexes the hero list of the active tab directly, relying on RefreshSkillInfo having set
        /// the row count from that same list; hero rows take four tuple values, ship rows three.
        /// </summary>
        private void OnRefreshBar(int index, UISettlementHeroSkillUnit unit)
        {
            var tabIndex = mTabGroupControllerTabs.ActivaIndexGet();
            var data = Data.heroSkillDataList[tabIndex][index];
            unit.Refresh(data.Item1, data.Item2, data.Item3, data.Item4);
        }

        private void OnRefreshShipBar(int index, UISettlementShipSkillUnit unit)
        {
            var tabIndex = mTabGroupControllerTabs.ActivaIndexGet();
            var data = Data.shipSkillDataList[tabIndex][index];
            unit.Refresh(data.Item1, data.Item2, data.Item3);
        }

        #endregion
        #region LOAD和UI通用接口函数
        /// <summary>
        /// Switching to tab 0 before RefreshAll makes RefreshSkillInfo read the first tab's lists
        /// whenever the window opens.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mTabGroupControllerTabs.SwitchTab(0, true);
            RefreshAll();
        }

        private void RefreshAll()
        {
            RefreshSettlement();
            RefreshTotalDamage();
            RefreshSkillInfo();
        }

        /// <summary>
        /// A tab with no entry counts as 0 rows. The ship section is hidden when it has no rows,
        /// and the empty tips show only when both lists are empty, e.g. 0 hero and 2 ship rows show
        /// the ship section and no tips.
        /// </summary>
        private void RefreshSkillInfo()
        {
            var tabIndex = mTabGroupControllerTabs.ActivaIndexGet();
            var heroSkillCount = Data.heroSkillDataList.GetValueOrDefault(tabIndex)?.Count ?? 0;
            mChildGroupControllerContent.RefreshChildCount(heroSkillCount);
            var shipSkillCount = Data.shipSkillDataList.GetValueOrDefault(tabIndex)?.Count ?? 0;
            mChildGroupControllerShipContent.RefreshChildCount(shipSkillCount);
            mGoShip.SetActive(shipSkillCount > 0);
            mGoNullTips.SetActive(shipSkillCount == 0 && heroSkillCount == 0);
        }

        /// <summary>
        /// All three banners are hidden first so exactly one ends up shown; unknown types fall back
        /// to the end banner.
        /// </summary>
        private void RefreshSettlement()
        {
            mGoVictory.SetActive(false);
            mGoFail.SetActive(false);
            mGoFightEnd.SetActive(false);
            switch (Data.settlementType)
            {
                case UIFightSettlementData.SettlementType.Win:
                    mGoVictory.SetActive(true);
                    break;
                case UIFightSettlementData.SettlementType.Lose:
                    mGoFail.SetActive(true);
                    break;
                case UIFightSettlementData.SettlementType.End:
                    mGoFightEnd.SetActive(true);
                    break;
                default:
                    mGoFightEnd.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Damage above 0, a non-empty arena score and a reward ID above 0 each show their own
        /// part; when none applies, e.g. damage 0, an empty score and reward 0, the whole reward
        /// block is hidden.
        /// </summary>
        private void RefreshTotalDamage()
        {
            var isShowReward = false;
            mGoDamage.SetActive(false);
            mGoRank.SetActive(false);
            mGoCurrency.SetActive(false);

            if (Data.totalDamage > 0)
            {
                isShowReward = true;
                mGoDamage.SetActive(true);
                UIHelper.SetLongText(mGARBEZOTextDamageText, Data.totalDamage);
            }

            if (!string.IsNullOrEmpty(Data.arenaScore))
            {
                isShowReward = true;
                mGoRank.SetActive(true);
                mGARBEZOTextRankNum.text = Data.arenaScore;
            }

            if (Data.rewardId > 0)
            {
                isShowReward = true;
                mGoCurrency.SetActive(true);
                mItemUnitViewCurrency.Refresh(Data.rewardId);
            }
            
            mGoReward.SetActive(isShowReward);
        }
        #endregion
    }
}
