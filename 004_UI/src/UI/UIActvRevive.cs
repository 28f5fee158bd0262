/*
 * Shows the revive activity window: OnShown caches the activity id, config id and content id from
 * the window data, then RefreshView rebuilds the whole page from the player's ActivityMeta revive
 * data and the CActvRevive config row. RefreshView merges dead and cured soldier counts per
 * soldier id into a sorted dictionary and totals them for the header texts. It then copies the
 * values into a list, which the loop scroll reads by index through ProvideItemData and
 * SoldierItem.BindData. Five registered events rerun RefreshView, and the three that carry an
 * activity id do so only when that id matches. The button handlers send ActivityMeta or UnionMeta
 * requests and pop an error tip when a request reports failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Logic;
using Red;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using GameCommon;
using GameCommon.Const;
using GameCommon.Cfg;
using GameEvent;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using alteria;
using UI;

namespace UI
{
    /// <summary>
    /// Window bound to UIActivityData. Data.ActivityId keys the player's activity record, and
    /// Data.CfgId selects the CActvOnline row whose ContentID picks the CActvRevive config.
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/ActvKvk/UIActvRevive.prefab", "Window", UILabel.Window)]
    [Identifier(-1167424456)]
    public class UIActvRevive : UIBase<UIActivityData>
    {
        #region 代码生成

        protected GameObject mGoTime;

        protected GameObject mGoUIBtnGift;

        protected GameObject mGoUIBtnProperty;

        protected GameObject mGoUISoldierItem;

        protected GameObject mGoSoldierEmpty;

        protected GARBEZOText mTextTitle;

        protected EffectDisplay mEffectDisplayRole;

        protected GARBEZOImage mGARBEZOImageBG;

        protected GARBEZOText mTextDesc;

        protected GARBEZOText mTextLostTroop;

        protected GARBEZOText mTextRevivalRate;

        protected LoopVerticalScrollRect mLoopScrollContent;

        protected GARBEZOText mTextCurrentReviveCount;

        protected GARBEZOText mTextTime;

        protected GARBEZOText mTexUsedCount;

        protected GARBEZOText mTextHelpedCount;

        protected GameObject mBtnInfo;

        protected GameObject mBtnUseRevive;

        protected GameObject mBtnReqHelp;

        protected GameObject mBtnHelpList;

        protected GameObject mBtnRevive;

        /// <summary>
        /// OnAutoLoad has to run first, because the widget and scroll setup below read
        /// mGoUIBtnGift, mGoUIBtnProperty, mLoopScrollContent and mGoUISoldierItem, which it
        /// assigns.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            // Wires the scroll to make SoldierItem cells from the mGoUISoldierItem template and
            // fill them through ProvideItemData. The row count is set later from totalCount in
            // RefreshView.
            LoopScrollFactory.Create<UIActvRevive.SoldierItem>
            (
                mLoopScrollContent,
                mGoUISoldierItem,
                ProvideItemData,
                WidgetContainer
            );
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The ids are cached before RefreshView because it and the event filters read
            // mActivityId and mContentID. The CActvOnline row for mActivityCfgId must exist, since
            // its ContentID is read directly.
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;
            RefreshView();
            G.Player.GetMeta<ActivityMeta>().ReadReviveRate();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            // Stops the timing on mTextTime, the time label that RefreshView hands to
            // SetActivityBaseInfo.
            UIHelper.StopTiming(mTextTime);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // The three long-typed events pass an activity id that the handlers compare with
            // mActivityId. The help-list and revive refresh events carry no id and always redraw.
            EventMgr.I.RegisterEvent<long>(TEventType.ActivityBuyRevivePotion, OnActivityBuyRevivePotion, this);
            EventMgr.I.RegisterEvent<long>(TEventType.ActivityUseRevivePotion, OnActivityUseRevivePotion, this);
            EventMgr.I.RegisterEvent<long>(TEventType.ActivityRevive, OnActivityRevive, this);
            EventMgr.I.RegisterEvent(TEventType.OnRefreshUnionHelpList, OnRefreshUnionHelpList, this);
            EventMgr.I.RegisterEvent(TEventType.RefreshActivityRevive, OnRefreshActivityRevive, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // One call keyed on this window, matching the owner argument passed to each
            // RegisterEvent above.
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;

        public UIActvRevive()
        {
            // Entries are ordered by SoldierConst.SoldierIDComparer, so the list copied from
            // Values, and with it the scroll rows, follow that order rather than the order of the
            // revive data.
            mDictSoldierItemDatas = new SortedDictionary<int, SoldierItemData>(
                Comparer<int>.Create(SoldierConst.SoldierIDComparer)
            );
            mSoldierItemDatas = new List<SoldierItemData>();
        }

        private void OnActivityBuyRevivePotion(long activityId)
        {
            // Events for other activities are ignored. The same filter guards the use-potion and
            // revive handlers below.
            if (activityId != mActivityId)
            {
                return;
            }
            RefreshView();
        }
        
        private void OnActivityUseRevivePotion(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            RefreshView();
        }

        private void OnActivityRevive(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            RefreshView();
        }

        private void OnRefreshUnionHelpList()
        {
            RefreshView();
        }
        
        private void OnRefreshActivityRevive()
        {
            RefreshView();
        }

        /// <summary>
        /// Redraws everything from current state. The red points, gift, property and base info are
        /// set first, so they update even when the config row is missing and the method returns
        /// early.
        /// </summary>
        private void RefreshView()
        {
            //红点
            mBtnRevive.AddRedPoint(RedPointType.ActivityReviveRate, mActivityId);
            mBtnReqHelp.AddRedPoint(RedPointType.ActivityReviveHelp, mActivityId);
            
            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Left);

            UIHelper.SetActivityBaseInfo(
                mActivityId,
                mTextTitle,
                mTextDesc,
                mTextTime,
                mGARBEZOImageBG,
                mBtnInfo,
                null,
                mGoTime
            );

            // A missing activity record or missing revive data falls back to a freshly constructed
            // ActivityReviveData. Data.ActivityId is the same value cached in mActivityId.
            var reviveData = G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.ActivityId)
                ?.reviveData ?? new ActivityReviveData();
            var cfg = CActvRevive.I(mContentID);
            if (cfg == null)
            {
                // Without the config row the loss, rate and count texts and the soldier list keep
                // whatever was drawn last.
                return;
            }

            // The rows are rebuilt from scratch on every refresh, so soldiers no longer in the
            // data disappear.
            mDictSoldierItemDatas.Clear();
            int totalLoseCount = 0;
            foreach (var (soldierId, loseNum) in reviveData.deathSoldiers)
            {
                totalLoseCount += loseNum;
                var soldierItemData = new SoldierItemData
                {
                    soldierID = soldierId,
                    loseNum = loseNum
                };
                mDictSoldierItemDatas.Add(soldierId, soldierItemData);
            }

            int totalReviveCount = 0;
            // A cured id with no loss entry still gets a row, with loseNum 0. Example:
            // deathSoldiers {101:500}, cureSoldiers {101:200, 102:50} gives row 101 (500 lost, 200
            // revived) and row 102 (0 lost, 50 revived), with totals 500 lost and 250 revived.
            foreach (var (soldierId, reviveNum) in reviveData.cureSoldiers)
            {
                totalReviveCount += reviveNum;
                if (!mDictSoldierItemDatas.TryGetValue(soldierId, out var soldierItemData))
                {
                    soldierItemData = new SoldierItemData
                    {
                        soldierID = soldierId
                    };
                    mDictSoldierItemDatas.Add(soldierId, soldierItemData);
                }

                soldierItemData.reviveNum = reviveNum;
            }

            mTextLostTroop.text = LocalizationMgr.Format("Text_Actv_Revive_Lost_Count_Red",
                UIHelper.ThreeDigitsCommaSeparated(totalLoseCount));

            // The rates are stored in ten-thousandths, and {0:P0} prints the fraction as a whole
            // percent. For example, 1500 becomes 0.15 and displays as "15%".
            double curReviveRate = reviveData.curReviveRate * 0.0001;
            double alreadyReviveRate = reviveData.alreadyReviveRate * 0.0001;
            double maxReviveRate = cfg.MaxReviveRate * 0.0001;
            mTextRevivalRate.text = LocalizationMgr.Format("Text_Actv_Revive_Rate_current",
                string.Format("{0:P0}", curReviveRate),
                string.Format("{0:P0}", alreadyReviveRate),
                string.Format("{0:P0}", maxReviveRate));
            
            // Uses are shown against the number of entries in cfg.PotionValue.
            // OnBtnUseReviveTrigger uses that same count as the limit on potion uses.
            mTexUsedCount.text = LocalizationMgr.Format("Text_Actv_Revive_Option_Used_Count",
                reviveData.usedCount, cfg.PotionValue.Count);
            mTextHelpedCount.text = LocalizationMgr.Format("Text_Actv_Revive_Assistant_Used_Count",
                reviveData.helpedTimes, cfg.AssistanceCount);

            // The amount recoverable now is the current rate applied to all losses, rounded up and
            // capped at the losses not yet revived. Example: 1000 lost and rate 2500 give
            // ceil(250) = 250; with 100 revived the cap is 900, so 250 is shown; with 800 revived
            // the cap is 200, so 200 is shown.
            int retrieveCount = Math.Min((int)Math.Ceiling(totalLoseCount * curReviveRate), totalLoseCount - totalReviveCount);
            mTextCurrentReviveCount.text = LocalizationMgr.Format("Text_Actv_Revive_Count_current",
                UIHelper.ThreeDigitsCommaSeparated(retrieveCount));
            
            mSoldierItemDatas.Clear();
            mSoldierItemDatas.AddRange(mDictSoldierItemDatas.Values);
            // totalCount is set before RefreshCells so that every index the scroll requests exists
            // in mSoldierItemDatas.
            mLoopScrollContent.totalCount = mSoldierItemDatas.Count;
            mLoopScrollContent.RefreshCells();
        }

        private SortedDictionary<int, SoldierItemData> mDictSoldierItemDatas;
        private List<SoldierItemData> mSoldierItemDatas;

        /// <summary>
        /// One row per soldier id. loseNum or reviveNum stays 0 when the id appears in only one of
        /// the two sources.
        /// </summary>
        public class SoldierItemData
        {
            public int soldierID;
            public int loseNum;
            public int reviveNum;
        }

        /// <summary>
        /// The index comes from the scroll and stays below totalCount, which RefreshView sets to
        /// mSoldierItemDatas.Count.
        /// </summary>
        private void ProvideItemData(SoldierItem model, int index)
        {
            model.BindData(mSoldierItemDatas[index]);
        }

        /// <summary>
        /// Scroll row widget. OnAutoLoad binds its three fields by child name under mGo.
        /// </summary>
        private class SoldierItem : UIWidget
        {
            #region 代码生成

            private GARBEZOImage mImageSoldierIcon;

            private GARBEZOText mTextSoldierLost;

            private GARBEZOText mTextSoldierRevival;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            #endregion

            public SoldierItem()
            {
            }

            public SoldierItem(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZOImage ImageSoldierIcon { get { return mImageSoldierIcon; } }
            public GARBEZOText TextSoldierLost { get { return mTextSoldierLost; } }
            public GARBEZOText TextSoldierRevival { get { return mTextSoldierRevival; } }

            /// <summary>
            /// Writes both counts on every bind. The icon changes only when a CSoldier row exists;
            /// otherwise the cell keeps the icon it already had.
            /// </summary>
            public void BindData(SoldierItemData soldierItemData)
            {
                mTextSoldierLost.text = LocalizationMgr.Format("Text_Actv_Revive_Lost_Count1", UIHelper.ThreeDigitsCommaSeparated(soldierItemData.loseNum));
                mTextSoldierRevival.text = LocalizationMgr.Format("Text_Actv_Revive_Success_Rate", UIHelper.ThreeDigitsCommaSeparated(soldierItemData.reviveNum));
                var cfg = CSoldier.I(soldierItemData.soldierID);
                if (cfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageSoldierIcon, cfg.DKHeadIcon);
                }
            }

            #region 代码生成

            private void OnAutoLoad()
            {
                mImageSoldierIcon = mGo.GetComponent<GARBEZOImage>("AtkIcon");
                mTextSoldierLost = mGo.GetComponent<GARBEZOText>("TextLost");
                mTextSoldierRevival = mGo.GetComponent<GARBEZOText>("TextRevival");
            }
            #endregion
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            // The rules are looked up by the activity config id, not the content id.
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        private void OnBtnUseReviveTrigger(GameObject go, PointerEventData data)
        {
            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.ActivityId);
            if (activityData?.reviveData == null) {
                return;
            }
            var cfg = CActvRevive.I(mContentID);
            if (cfg == null)
            {
                return;
            }

            // Remaining uses are the PotionValue entry count minus usedCount. For example, 3
            // entries with 3 used leaves 0, which shows the lacking-potion tip.
            int useReviveCount = cfg.PotionValue.Count - activityData.reviveData.usedCount;
            if (useReviveCount <= 0)
            {
                UIHelper.PopTips("Text_Actv_Revive_lacking_Option");
                return;
            }

            int totalLoseCount = activityData.reviveData.deathSoldiers.Values.Sum();
            int totalCount = totalLoseCount + activityData.reviveData.cureSoldiers.Values.Sum();
            // The estimate applies all remaining uses at AdditionalRate (in ten-thousandths) to
            // lost plus cured troops, then caps it at the current losses. Example: 2 uses, rate
            // 500, 800 lost and 200 cured give ceil(2 × 0.05 × 1000) = 100, and min(100, 800) =
            // 100. With no current losses the result is 0, which shows the no-soldiers tip.
            int retrieveCount = Math.Min((int)Math.Ceiling(useReviveCount * cfg.AdditionalRate * 0.0001 * totalCount), totalLoseCount);
            if (retrieveCount <= 0)
            {
                UIHelper.PopTips("Text_Actv_Revive_No_Revival_Soldiers");
                return;
            }

            // With at least one cfg.ItemID held, one potion is used at once. Otherwise
            // UIActvReviveUsePotion opens with the activity and config ids.
            if (G.Player.GetMeta<StorageMeta>().CheckItemEnough(cfg.ItemID, 1))
            {
                ErrorCode errCode = G.Player.GetMeta<ActivityMeta>().UseRevivePotion(mActivityId, 1);
                // A false errCode marks a failed request, and the tip is built from that code.
                if (!errCode)
                {
                    UIHelper.PopErrCodeTips(errCode);
                }
            }
            else
            {
                WndMgr.Show<UIActvReviveUsePotion>(new UIActvReviveUsePotionData()
                {
                    ActivityId = mActivityId,
                    CfgId = mActivityCfgId
                });
            }
        }

        private void OnBtnReqHelpTrigger(GameObject go, PointerEventData data)
        {
            // ReadReviveHelp runs before the data check, so it happens even when no revive data
            // exists.
            G.Player.GetMeta<ActivityMeta>().ReadReviveHelp();
            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.ActivityId);
            if (activityData?.reviveData == null) {
                return;
            }

            var totalLoseCount = activityData.reviveData.deathSoldiers.Values.Sum();
            // The request carries the current total of lost troops and the activity's endTime
            // along with the activity id.
            var errCode = G.Player.GetMeta<UnionMeta>().ReqSeekUnionHelp(
                UnionHelpType.ActivityRevive, 1, totalLoseCount, activityData.endTime, mActivityId);
            if (!errCode)
            {
                UIHelper.PopErrCodeTips(errCode);
            }
        }

        private void OnBtnHelpListTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowUnionHelp();
        }

        private void OnBtnReviveTrigger(GameObject go, PointerEventData data)
        {
            // Only failures get feedback here. Successful results come back through the events
            // that call RefreshView.
            var errCode = G.Player.GetMeta<ActivityMeta>().Revive(mActivityId);
            if (!errCode)
            {
                UIHelper.PopErrCodeTips(errCode);
            }
        }

        #region 代码生成

        /// <summary>
        /// These paths must match the prefab hierarchy. UIBtn1 is the use-potion button and UIBtn2
        /// the help-request button, and each carries its own count label.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoUISoldierItem = GameObject.FindByFullPath("Root/Animation/Page/SoldierList/Viewport/UISoldierItem");
            mGoSoldierEmpty = GameObject.FindByFullPath("Root/Animation/Page/SoldierEmpty");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/Role");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mTextLostTroop = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Top/txt_Lost");
            mTextRevivalRate = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Top/txt_RevivalRate");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/SoldierList");
            mTextCurrentReviveCount = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/txt_count");
            mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mTexUsedCount = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Btns/UIBtn1/txt_count");
            mTextHelpedCount = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Btns/UIBtn2/txt_count");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Page/Btns/UIBtn1", OnBtnUseReviveTrigger, out mBtnUseRevive);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Page/Btns/UIBtn2", OnBtnReqHelpTrigger, out mBtnReqHelp);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Page/BtnHelpList", OnBtnHelpListTrigger, out mBtnHelpList);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Page/BtnRevive", OnBtnReviveTrigger, out mBtnRevive);
        }
        #endregion
    }
}
