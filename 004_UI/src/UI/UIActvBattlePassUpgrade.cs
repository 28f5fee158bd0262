/*
 * A confirmation window that buys several battle pass levels at once with gems. It handles two
 * activity types read from the activity config, 22 and 33, and each has its own setup and preview
 * path. OnShown caches the ids, and RefreshView sets up the level counter once for the matching
 * type and builds the first preview. After that, each counter change rebuilds the gem cost and the
 * merged reward list for the chosen count. The reward list is held in mAllItemDatas, which the
 * child group reads by index. Confirming sends an upgrade request for the current count, and the
 * window closes only if the request is accepted.
 */
using System.Collections.Generic;
using alteria; 
using UnityEngine;

namespace UI
{
    [GameCommon.Identifier(-1746512336)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvBattlePassUpgrade.prefab", nameof(UILayer.Window))]
    public class UIActvBattlePassUpgrade: UIBase<UIActivityData>
    {
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;
        private int mActvType;

        private int mLevel;

        private UICommonUseCount mCommonUseCount;
        private UIBtnGemUnlock mBtnGem;
        /// <summary>
        /// Backs the reward grid: BindAllItemData reads it by index, so it must be refilled before
        /// RefreshChildCount.
        /// </summary>
        private readonly List<EndowItemData> mAllItemDatas = new List<EndowItemData>();

        protected GameObject mGoUIBtnBuy;
        protected GameObject mGoUseCount;
        protected ChildGroupController mChildGroupControllerContent;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtAfterLv;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtBeforeLv;
        protected GameObject mBtnBtnClose;

        protected override void OnLoad()
        {
            // Must run first, because the helpers built below wrap objects that are found only
            // inside OnAutoLoad.
            OnAutoLoad();
            // Each count change in this control calls back into OnItemSelectCountChanged, which
            // rebuilds the cost and reward preview.
            this.mCommonUseCount = new UICommonUseCount(this.mGoUseCount) {
                OnValueChange = this.OnItemSelectCountChanged,
            };
            this.mBtnGem = new UIBtnGemUnlock(this.mGoUIBtnBuy);
            
            this.mChildGroupControllerContent.AddRefreshBarEvent<UIItemTemplate>(this.BindAllItemData);
        }

        private void OnAutoLoad()
        {
            this.mGoUIBtnBuy = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Animation/UIBtnBuy");
            this.mGoUseCount = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Animation/UseCount");
            this.mChildGroupControllerContent = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(this.GameObject, "Animation/RewardAll/Reward/Viewport/Content");
            this.mGARBEZOTextTxtAfterLv = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Animation/Level/ValueAfter/txt_lv");
            this.mGARBEZOTextTxtBeforeLv = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Animation/Level/ValueBefore/txt_lv");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Animation/btn_close", this.OnBtnBtnCloseTrigger, out this.mBtnBtnClose);
        }

        protected override void OnShown()
        {
            base.OnShown();
            this.mActivityId = this.Data.ActivityId;
            this.mActivityCfgId = this.Data.CfgId;
            // ContentID picks the per-type config row, and ActvType picks which path RefreshView
            // and the counter callback take.
            this.mContentID = GameCommon.Cfg.CActvOnline.I(this.mActivityCfgId).ContentID;
            this.mActvType = GameCommon.Cfg.CActvOnline.I(this.mActivityCfgId).ActvType;
            this.RefreshView();
        }

        private void RefreshView()
        {
            // For any type other than 22 or 33 nothing is set up, so the level texts, counter and
            // grid stay as they were.
            switch (this.mActvType)
            {
                case 22:
                    this.RefreshBattlePassScore();
                    break;
                case 33:
                    this.RefreshKvkBattlePass();
                    break;
            }
        }

        #region BattlePassScore

        private void RefreshBattlePassScore()
        {
            ActivityItem info = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityData(this.mActivityId);
            // The player's current score level, which is the starting point for both the counter
            // range and the reward loop.
            this.mLevel = GameCommon.Activity.ActivityUtils.GetBattlePassScoreLevel(info);
            GameCommon.Cfg.CBattlePassScoreCfg cbpsCfg = GameCommon.Cfg.CBattlePassScore.I(this.mContentID);
            int battlePassScoreRewardGroupId = cbpsCfg?.RewardGroup ?? 0;
            // If the reward group is not configured, the window is left unpopulated.
            if (GameCommon.Cfg.CBattlePassScoreReward.Instance.GroupIds
                    .TryGetValue(battlePassScoreRewardGroupId,
                        out GameCommon.Cfg.CListInt32InnerMessage cbpsrIDs) == false)
                return;

            // The upper bound is the level of the group's last reward entry minus the current
            // level; for example, a last level of 50 and a current level of 47 gives a counter
            // range of 1..3.
            var max = GameCommon.Activity.ActivityUtils
                 .BattlePassScoreRewardLevel(cbpsrIDs.Vals[^1]) -
             this.mLevel;
            // At or above the top level there is nothing to buy, so the setup stops before any
            // text or counter is changed.
            if (max <= 0) return;
            
            this.mGARBEZOTextTxtBeforeLv.text = $"{this.mLevel}";
            this.mCommonUseCount.SetMinMax(1, max);
            this.mCommonUseCount.Cur = 1;
            // Called directly, so the preview is built for the initial count of 1.
            this.RefreshBattlePassScoreContent();
        }

        private void RefreshBattlePassScoreContent()
        {
            ActivityItem info = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityData(this.mActivityId);
            // Creates the score data lazily with only the Free flag, so the purchased bit tests
            // below never read null.
            info.battlePassScoreData ??= new ActivityBattlePassScoreData
            {
                purchased = (int)ActivityBattlePassScoreRewardType.Free
            };
            int selectCount = this.mCommonUseCount.Cur;
            int level = selectCount + this.mLevel;
            this.mGARBEZOTextTxtAfterLv.text = $"{level}";
            
            int costGem = 0;
            GameCommon.Cfg.CBattlePassScoreCfg cbpsCfg = GameCommon.Cfg.CBattlePassScore.I(this.mContentID);
            int battlePassScoreRewardGroupId = cbpsCfg?.RewardGroup ?? 0;
            var reward = new List<int>();
            // For each level being crossed, the price comes from the level being left and the
            // rewards come from the next level. For example, with mLevel 5 and a count of 2, the
            // prices of levels 5 and 6 are summed and the rewards of levels 6 and 7 are collected.
            for (int i = this.mLevel; i < level; i++)
            {
                int rewardID =
                    GameCommon.Activity.ActivityUtils.NewBattlePassScoreRewardCfgID(battlePassScoreRewardGroupId, i);
                costGem += GameCommon.Cfg.CBattlePassScoreReward.I(rewardID).UpgradePrice;

                int nextID =
                    GameCommon.Activity.ActivityUtils.NewBattlePassScoreRewardCfgID(battlePassScoreRewardGroupId,
                        (i + 1));
                reward.Add(GameCommon.Cfg.CBattlePassScoreReward.I(nextID).FreeReward);
                // When CheckNeedDouble reports true for the free track, the free reward is added a
                // second time, which doubles it in the merged preview.
                if (GameCommon.Activity.ActivityUtils.CheckNeedDouble(info.battlePassScoreData.purchased,
                        ActivityBattlePassScoreRewardType.Free))
                {
                    reward.Add(GameCommon.Cfg.CBattlePassScoreReward.I(nextID).FreeReward);
                }

                // Each purchased pack bit adds that track's reward for the level, so a player
                // holding both packs sees all three tracks.
                if ((info.battlePassScoreData.purchased & (int)ActivityBattlePassScoreRewardType.AdvancePack) > 0)
                {
                    reward.Add(GameCommon.Cfg.CBattlePassScoreReward.I(nextID).AdvanceReward);
                }

                if ((info.battlePassScoreData.purchased & (int)ActivityBattlePassScoreRewardType.SuperPack) > 0)
                {
                    reward.Add(GameCommon.Cfg.CBattlePassScoreReward.I(nextID).SuperReward);
                }
            }

            this.mAllItemDatas.Clear();
            // Merging combines identical rewards into single entries, so the grid count can be
            // smaller than the reward list.
            this.mAllItemDatas.AddRange(GameCommon.Endow.EndowHelper.GetPreviewEndowItemsAndMerge(reward, new List<int>(), true));
            this.mChildGroupControllerContent.RefreshChildCount(this.mAllItemDatas.Count);
            // The button shows the summed price and runs ConfirmBuyBattlePassScore when confirmed.
            this.mBtnGem.ShowGem(costGem, this.ConfirmBuyBattlePassScore, null);
        }

        #endregion

        #region KvKBattlePass
        private void RefreshKvkBattlePass()
        {
            ActivityItem info = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityData(this.mActivityId);
            info.kvkBpData ??= new ActivityKvkBpData();
            int baseLevel = GameCommon.Activity.ActivityUtils.GetKvkBattlePassScoreLevel(info, out int offsetLevel);
            // The displayed starting level is the base level plus the offset returned by the
            // helper.
            this.mLevel = baseLevel + offsetLevel;
            GameCommon.Cfg.CActvKVKBPCfg cbpsCfg = GameCommon.Cfg.CActvKVKBP.I(this.mContentID);
            int battlePassScoreRewardGroupId = cbpsCfg?.Reward ?? 0;
            if (GameCommon.Cfg.CActvKVKBPReward.Instance.ContentIndexIds
                    .TryGetValue(battlePassScoreRewardGroupId,
                        out GameCommon.Cfg.CListInt32InnerMessage cbpsrIDs) == false)
                return;

            IReadOnlyList<int> Lvs = cbpsrIDs.Vals;
            // Unlike the score path, the counter maximum is the last entry's reward level as
            // returned, with the current level not subtracted.
            var max = GameCommon.Activity.ActivityUtils
                .KvkBattlePassRewardLevel(Lvs[^1]);
            if (max <= 0) return;
            
            this.mGARBEZOTextTxtBeforeLv.text = $"{this.mLevel}";
            this.mCommonUseCount.SetMinMax(1, max);
            this.mCommonUseCount.Cur = 1;
            this.RefreshKvkBattlePassContent();
        }

        private void RefreshKvkBattlePassContent()
        {
            ActivityItem info = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityData(this.mActivityId);
            int selectCount = this.mCommonUseCount.Cur;
            // The cost is computed by the helper from the activity data and the count, not summed
            // per level here.
            int costGem = GameCommon.Activity.ActivityUtils.GetAddKvkBattlePassLevelCostGem(info, selectCount);
            int level = selectCount + this.mLevel;
            this.mGARBEZOTextTxtAfterLv.text = $"{level}";
            this.mBtnGem.ShowGem(costGem, this.ConfirmBuyKvkBattlePass, null);

            this.mAllItemDatas.Clear();
            // Fetches the rewards between the current level and the target level, split into the
            // regular list and the VIP list.
            GameCommon.Activity.ActivityUtils.GetKvkBattlePassDiffLevelRewards(this.mContentID, this.mLevel, level, out var awards, out var vipAwards);
            var view = new List<int>();
            view.AddRange(awards);
            // VIP rewards are previewed only once the KvK pass has been purchased.
            if (info.kvkBpData.purchased)
            {
                view.AddRange(vipAwards);
            }
            this.mAllItemDatas.AddRange(GameCommon.Endow.EndowHelper.GetPreviewEndowItemsAndMerge(view, new List<int>(), true));
            this.mChildGroupControllerContent.RefreshChildCount(this.mAllItemDatas.Count);
        }
        #endregion
        
        #region Evt
        private void BindAllItemData(int index, UIItemTemplate model)
        {
            // index is within the list because the child count is always set from
            // mAllItemDatas.Count just after it is refilled.
            model.ItemUnitView.Refresh(this.mAllItemDatas[index]);
        }

        private void OnItemSelectCountChanged(int last, int cur)
        {
            switch (this.mActvType)
            {
                case 22:
                    this.RefreshBattlePassScoreContent();
                    break;
                case 33:
                    this.RefreshKvkBattlePassContent();
                    break;
            }
        }

        private void ConfirmBuyBattlePassScore()
        {
            // The request carries the counter's current value; on an error result the window stays
            // open.
            if (UIHelper.CheckErrorCode(
                    Logic.G.Player.GetMeta<Logic.ActivityMeta>()
                        .ReqUpgradeActivityBattlePassScoreLevel(this.mActivityId, this.mCommonUseCount.Cur)))
            {
                this.CloseSelf();
            }
        }
        
        private void ConfirmBuyKvkBattlePass()
        {
            if (UIHelper.CheckErrorCode(
                    Logic.G.Player.GetMeta<Logic.ActivityMeta>()
                        .ReqUpgradeActivityKvkBattlePassLevel(this.mActivityId, this.mCommonUseCount.Cur)))
            {
                this.CloseSelf();
            }
        }

        private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            this.CloseSelf();
        }
        #endregion

        protected override void OnHidden()
        {
            base.OnHidden();
            // Hides the gem button along with the window.
            this.mBtnGem.Hide();      
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every event handler registered for this window instance.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
    }
}
