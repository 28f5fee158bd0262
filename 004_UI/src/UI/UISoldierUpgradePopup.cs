/*
 * A popup that upgrades a chosen number of owned soldiers of one type to that type's highest
 * producible level. OnShown reads the soldier, barrack type and data provider from Data, works out
 * the target soldier ID and calls RefreshUI, which caps the stepper at the count the player can
 * afford. Every stepper change, and any resource or storage change that touches the soldier's
 * produce items, reruns RefreshDetailInfo to redraw the per-item costs, the time cost and the gem
 * button. Either button sends the upgrade request through the data provider and closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using GameEvent;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(1222782577)]
    [UIDescribe(@"Assets/Res/UI/Prefab/Soldier/UISoldierUpgradePopup.prefab", nameof(UILayer.Window), UILabel.SoldierUI)]
    public class UISoldierUpgradePopup : UIBase<UISoldierUpgradeData>
    {
        protected GameObject mGoSoldierHeadBefore;
        protected GameObject mGoSoldierHeadAfter;
        protected GameObject mGoUseCount;
        protected GameObject mGoBtnDiamond;
        protected GameObject mGoBtnRecruit;
        protected GameObject mGoResCostRoot;
        protected GameObject mGoItem;
        protected GARBEZOText mTextRecruitTimeCost;
        protected GameObject mBtnClose;
        protected GameObject mBtnRecruit;

        private SoldierHeadTemplate mSolderHeadBefore; // 升级前兵种模板
        private SoldierHeadTemplate mSolderHeadAfter; // 升级后兵种模板
        private UISoldierBarrackType mBarrackType;
        /// <summary>
        /// Source of every count, cost and time, and the receiver of the upgrade request; replaced
        /// on each OnShown from Data.
        /// </summary>
        private UISoldierBarrack.IDataProvider mDataProvider;

        private int mSoldierID;
        private int mSoldierType;
        /// <summary>
        /// Soldier ID of the same type at the provider's maximum produce level; the upgrade always
        /// targets this level, never an intermediate one.
        /// </summary>
        private int mTargetSoldierID;
        private UICommonUseCount mCommonUseCount;
        private UIBtnGemUnlock mBtnDiamond;
        /// <summary>
        /// Count chosen in the stepper; it multiplies each per-unit item cost and feeds the time
        /// and gem cost queries.
        /// </summary>
        private int mCurCount;
        
        private UIWidgetList<ResCostInfo> mResCostInfos;

        #region UI

        private void OnAutoLoad()
        {
            mGoSoldierHeadBefore = mGo.FindByFullPath(@"Root/Animation/SoldierList/SoldierCurrent/SoldierHead");
            mGoSoldierHeadAfter = mGo.FindByFullPath(@"Root/Animation/SoldierList/SoldierAfter/SoldierHead");
            mGoUseCount = mGo.FindByFullPath(@"Root/Animation/Recruit/UseCount");
            mGoBtnDiamond = mGo.FindByFullPath(@"Root/Animation/BtnBottom/BtnDiamond");
            mGoBtnRecruit = mGo.FindByFullPath(@"Root/Animation/BtnBottom/BtnRecruit");
            mGoResCostRoot = mGo.FindByFullPath(@"Root/Animation/Recruit/Resource/ResCostRoot");
            mGoItem = mGo.FindByFullPath(@"Root/Animation/Recruit/Resource/ResCostRoot/Item");
            mTextRecruitTimeCost = mGo.GetComponent<GARBEZOText>(@"Root/Animation/BtnBottom/BtnRecruit/RecruitTimeCost");


            // Only close and recruit get click listeners here; the gem button's callback is bound
            // later in RefreshDetailInfo through ShowGem.
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, @"Root/Animation/Top/btn_close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, @"Root/Animation/BtnBottom/BtnRecruit", OnBtnRecruitTrigger, out mBtnRecruit);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Every stepper value passes through OnSoldierSelectCountChanged, which keeps
            // mCurCount in step and redraws the costs.
            mCommonUseCount = new UICommonUseCount(mGoUseCount)
            {
                OnValueCheck = OnSoldierSelectCountChanged,
            };
            mBtnDiamond = new UIBtnGemUnlock(mGoBtnDiamond);
            mSolderHeadBefore = new SoldierHeadTemplate(mGoSoldierHeadBefore);
            mSolderHeadAfter = new SoldierHeadTemplate(mGoSoldierHeadAfter);

            // Each child already under the cost root is wrapped as a row, so rows laid out in the
            // prefab are reused before any new ones are added; mGoItem is handed to AddList along
            // with the root.
            var trans = mGoResCostRoot.transform;
            mResCostInfos = WidgetContainer.AddList<ResCostInfo>(mGoItem, trans);
            for (int i = 0, icnt = trans.childCount; i < icnt; ++i)
            {
                var itrans = trans.GetChild(i);
                mResCostInfos.Add(itrans.gameObject);
            }
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Both events can change what the player can afford, so each handler checks whether
            // the change matters before redrawing.
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // One call removes every registration made with this popup as owner, covering both
            // events above.
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        #region  外部接口

        protected override void OnShown()
        {
            base.OnShown();
            mBarrackType = Data.SoldierBarrackType;
            mDataProvider = Data.DataProvider;
            mSoldierID = Data.SoldierID;
            // Item1 of the parsed ID is taken as the soldier type, which picks both the max level
            // and the target ID.
            mSoldierType = SoldierConst.ParseSoldierID(mSoldierID).Item1;
            var soldierMaxLevel = mDataProvider.GetSoldierProduceMaxLevel(mSoldierType);
            mTargetSoldierID = SoldierConst.GetSoldierID(mSoldierType, soldierMaxLevel);
            RefreshUI(); // 尝试刷新UI
        }

        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            if (mDataProvider.GetProduceItem(mSoldierID, "SoldierUpgradePopup-GetMaxUpgradeSoldierCount").Any(id => updateItemCfgIDs.Contains(id)))
            {
                RefreshDetailInfo();
            }
        }

        private void OnResChanged(int resID, long newCount, string reason)
        {
            if (mDataProvider.GetProduceItem(mSoldierID, "SoldierUpgradePopup-GetMaxUpgradeSoldierCount").Contains(resID))
            {
                RefreshDetailInfo();
            }
        }
        
        #endregion

        #region 逻辑

        private void RefreshUI()
        {
            // Both heads show the currently owned count; only the soldier ID differs, so the
            // second head previews the target level.
            var soldierCount = mDataProvider.GetSoldierCount(mSoldierID);
            mSolderHeadBefore.Refresh(mSoldierID, soldierCount);
            mSolderHeadAfter.Refresh(mTargetSoldierID, soldierCount);
            
            // Clamped to at least 1, so the stepper always gets a valid range of 1..N even when
            // nothing can be afforded.
            var upgradeCount = Math.Max(GetMaxUpgradeSoldierCount(), 1);
            mCommonUseCount.SetMinMax(1, upgradeCount, 1, false);
            // 刷新消耗信息
            mCurCount = upgradeCount;
            mCommonUseCount.Cur = mCurCount;

            RefreshDetailInfo();
        }

        /// <summary>
        /// Returns the largest count the player can upgrade now: the smallest of the owned count,
        /// the capacity-based limit, and, for each target item, owned resources divided by the
        /// per-unit cost difference.
        /// </summary>
        private int GetMaxUpgradeSoldierCount()
        {
            // 战力上限
            var soldierCount = mDataProvider.GetSoldierCount(mSoldierID);
            // Capacity scaled by the ratio of target time to the time difference, e.g. capacity
            // 100, times 30 and 10 give 100*30/20 = 150. When both levels have the same produce
            // time, as when the soldier is already at the max level, only the owned count limits it.
            var timeDiff = mDataProvider.GetProduceTime(mTargetSoldierID) - mDataProvider.GetProduceTime(mSoldierID);
            var capacityLimit = timeDiff != 0
                ? (int)(mDataProvider.GetSoldierProduceCapacity(mSoldierType, true) * mDataProvider.GetProduceTime(mTargetSoldierID) / timeDiff)
                : soldierCount;
            // Whatever the capacity formula gives, the result never exceeds the number of soldiers
            // owned.
            capacityLimit = Math.Min(capacityLimit, soldierCount);
            // 资源上限
            var targetItemIDs = mDataProvider.GetProduceItem(mTargetSoldierID, "SoldierUpgradePopup-GetMaxUpgradeSoldierCount");
            var curItemCounts = mDataProvider.GetProduceItemCount(mSoldierID);
            // Item lists of both levels are read by the same index; items missing from the current
            // level count as zero, so the full target amount is charged.
            for (int i = 0; i < targetItemIDs.Count; ++i)
            {
                var itemCfgID = targetItemIDs[i];
                // Per-unit cost is the target level's amount minus the current level's amount at
                // the same index, e.g. 50 - 20 = 30.
                var cost = mDataProvider.GetProduceItemCount(mTargetSoldierID)[i];
                if (curItemCounts.Count > i)
                {
                    cost -= curItemCounts[i];
                }
                // Zero or negative differences are skipped, so those items never limit the count
                // and the division below never divides by zero.
                if (cost > 0)
                {
                    // Integer division rounds down: 100 owned at a per-unit cost of 30 allows 3.
                    var maxCount = mDataProvider.GetRes(itemCfgID) / cost;
                    // The cast comes after Math.Min, so a large quotient is clamped by the current
                    // limit before it is narrowed to int.
                    capacityLimit = (int)Math.Min(capacityLimit, maxCount);
                }
            }
            return capacityLimit;
        }

        /// <summary>
        /// Accepts every count unchanged and redraws only when it differs from the stored count.
        /// </summary>
        private int OnSoldierSelectCountChanged(int count)
        {
            if (mCurCount != count)
            {
                mCurCount = count;
                RefreshDetailInfo();
            }
            return count;
        }

        private void RefreshDetailInfo()
        {

            var targetItems = mDataProvider.GetProduceItem(mTargetSoldierID, "SoldierUpgradePopup-RefreshDetailInfo");
            // Loops over the larger of row count and item count: missing rows are added, and
            // surplus rows are hidden.
            for (int i = 0, icnt = Math.Max(mResCostInfos.Count, targetItems.Count); i < icnt; ++i)
            {
                if (i >= mResCostInfos.Count)
                {
                    mResCostInfos.Add();
                }

                var item = mResCostInfos[i];
                
                if (i >= targetItems.Count)
                {
                    item.Hide();
                    continue;
                }
                item.Show();
               
                var itemCfgID = targetItems[i];
                var curItems = mDataProvider.GetProduceItemCount(mSoldierID);
                // Same per-unit difference as in GetMaxUpgradeSoldierCount, but it is not skipped
                // when zero or negative here.
                var targetItemCount = mDataProvider.GetProduceItemCount(mTargetSoldierID)[i];
                if (curItems.Count > i)
                {
                    targetItemCount -= curItems[i];
                }

                var cfg = CItem.I(itemCfgID);
                UIHelper.SetImageWithDisplayKey(item.ImageIcon, cfg.DKIcon);
                var curCount = mDataProvider.GetRes(itemCfgID);
                // Shows owned/required, e.g. 100 owned with a per-unit cost of 30 and a count of 4
                // gives 100/120 before ExchangeValue formatting; the colour check below uses the
                // same product.
                item.TextValue.text = $"{UIHelper.ExchangeValue(curCount)}/{UIHelper.ExchangeValue(targetItemCount * mCurCount)}";
                UIHelper.SetColorToWhiteOrRed(item.TextValue, curCount >= targetItemCount * mCurCount);
            }

            // Asks the provider for the time to upgrade mCurCount soldiers from the current ID to
            // the target ID.
            var timecost = mDataProvider.GetSoldierUpgradeTimeCost(mSoldierID, mCurCount, mTargetSoldierID);
            mTextRecruitTimeCost.text = UIHelper.FormatTimeStr(timecost);

            // The instant gem upgrade is offered only in the personal barrack.
            if (mBarrackType == UISoldierBarrackType.Personal)
            {
                mBtnDiamond.Show();
                // Queried with the same soldier, count and target as the time cost; ShowGem binds
                // the button to OnGemUpgradeTrigger with this cost.
                var gemCost =  G.Player.GetMeta<SoldierMeta>().GetSoldierGemUpgradeGemCost(mSoldierID, mCurCount, mTargetSoldierID);
                mBtnDiamond.ShowGem(gemCost, OnGemUpgradeTrigger);
            }
            else
            {
                mBtnDiamond.Hide();
            }
        }

        private void OnGemUpgradeTrigger()
        {
            // Sends the same request as the recruit button but with the third flag set to true;
            // both pass mSoldierID as the source and close the popup right after sending it.
            mDataProvider.TryStartRecruitSoldier(mTargetSoldierID, mCurCount, true, true, mSoldierID);
            CloseSelf();
        }

        protected override void OnHidden()
        {
            // Hides the gem button on every close; RefreshDetailInfo shows it again only for the
            // personal barrack.
            mBtnDiamond.Hide();
            base.OnHidden();
        }
        
        private void OnBtnRecruitTrigger(GameObject go, PointerEventData data)
        {
            mDataProvider.TryStartRecruitSoldier(mTargetSoldierID, mCurCount, false, true, mSoldierID);
            CloseSelf();
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// One cost row holding an icon and an owned/required text; both parts are exposed
        /// read-only so RefreshDetailInfo can fill them.
        /// </summary>
        private class ResCostInfo : UIWidget
        {
            private GARBEZOText mTextValue;
            private GARBEZOImage mImageIcon;

            public ResCostInfo()
            {
            }

            public ResCostInfo(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZOText TextValue => mTextValue;
            public GARBEZOImage ImageIcon => mImageIcon;

            private void OnAutoLoad()
            {
                mTextValue = mGo.GetComponent<GARBEZOText>(@"Value");
                mImageIcon = mGo.GetComponent<GARBEZOImage>(@"Icon");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
        }
        #endregion

    }

}
