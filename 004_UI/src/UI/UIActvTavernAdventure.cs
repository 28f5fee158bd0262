/*
 * Runs the tavern adventure activity window. OnLoad wraps nine glass box nodes and registers a
 * per-slot binder for the score-reward list. OnShown reads the activity and content ids and then
 * builds the view. RefreshView asks for server best records and, when fewer than nine rewards are
 * stored, asks for a refresh. Otherwise it binds the glasses at once. After that, registered
 * events redraw only the affected part: costs, glasses, score, reward slots or the scrolling
 * marquee. The score is the opened glass count times a per-box score, shown against the last
 * reward tier's score.
 */
using System;
using System.Collections.Generic;
using alteria;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvTavernAdventure.prefab", "Window")]
    [Identifier(1237915989)]
    //酒馆探险
    public partial class UIActvTavernAdventure : UIBase<UIActivityData>
    {
        /// <summary>
        /// Set in OnShown. Every event handler compares the incoming id with it and ignores events
        /// for other activities.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// Content id from ActivityMeta. It keys every CTavernAdventureMain lookup, so it must be
        /// set before RefreshView runs.
        /// </summary>
        private int mContentID;
        private UIBtnGift mUIBtnGift;
        private DailyGift mDailyGift;
        /// <summary>
        /// Reward config ids of the current group. Child i of the reward list binds element i, and
        /// RefreshView assigns this before setting the child count.
        /// </summary>
        private IReadOnlyList<int> mOtherRewardCfgIDs;

        /// <summary>
        /// Local reversed copy of the server records. Element 0 feeds the marquee, and the whole
        /// list is handed to the overall window.
        /// </summary>
        private List<ServerActivityTavernAdventureBestRecordItem> mServerBestRecords =
            new List<ServerActivityTavernAdventureBestRecordItem>();

        //以下是动画部分
        //动画参数
        private const float SPEED = 120f; //速度

        /// <summary>
        /// Nine wrappers in child order, so wrapper i matches entry i of the stored rewardInfos.
        /// </summary>
        private List<GlassBox> mGlassBoxs = new List<GlassBox>();

        /// <summary>
        /// OnAutoLoad comes first because every following line reads fields it assigns.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGift = (UIBtnGift) WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mDailyGift = (DailyGift) WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mChildGroupControllerReward.AddRefreshBarEvent<RewardBoxItem>(BindBoxItemData);
            for (int i = 0; i < 9; i++)
            {
                // Children are named "GlassBox", "GlassBox (1)" … "GlassBox (8)". Only index 0
                // lacks the numeric suffix.
                string goName = $"GlassBox ({i})";
                if (i == 0)
                {
                    goName = $"GlassBox";
                }

                GlassBox tab = new GlassBox(mGoContent.FindByFullPath(goName));
                mGlassBoxs.Add(tab);
            }
        }

        /// <summary>
        /// Ids are read before the content id because the content id is looked up by activity id.
        /// RefreshView runs last because it needs both.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            var meta = G.Player.GetMeta<ActivityMeta>();
            mContentID = meta.GetContentId(mActivityId);
            for (int i = 0; i < 9; i++)
            {
                mGlassBoxs[i].Show();
            }

            //set UI info
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc,
                mGARBEZOTextTimeTxt, mGARBEZOImageBG, mBtnBtnInfo, null, mGoTime);
            mUIBtnGift.ShowGift(mActivityId);
            mDailyGift.Show(mActivityId);
            RefreshView();
        }

        /// <summary>
        /// The marquee tween loops forever, so it is killed here; otherwise it keeps running while
        /// the window is hidden.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mGARBEZOTextMarqueeName.transform.DOKill();
            for (int i = 0; i < 9; i++)
            {
                mGlassBoxs[i].Hide();
            }
        }

        /// <summary>
        /// Each registration passes this as owner, and UnregisterEvent removes them all in one call
        /// by that owner.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.OnPullServerTavernAdventureBestRecords,
                OnPullServerTavernAdventureBestRecords, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged,OnStorageChanged,this);
            EventMgr.I.RegisterEvent<int,long,string>(TEventType.ResChanged,
                OnResChanged,this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnRefreshActivityTavernAdventureUI,
                OnRefreshActivityTavernAdventureUI, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshActivityTavernAdventureGlass,
                OnRefreshActivityTavernAdventureGlass, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Returns without changes if the content config or its reward group is missing. Otherwise
        /// it hides the marquee until records arrive, requests those records, sizes the reward list
        /// and makes sure tavernAdventureData exists before the helpers read it. A missing token
        /// item gives an empty icon key. With fewer than nine stored rewards it requests a refresh
        /// instead of binding, so the glasses stay unbound here.
        /// </summary>
        private void RefreshView()
        {
            CTavernAdventureMainCfg cfg = CTavernAdventureMain.I(mContentID);
            if (cfg == null)
            {
                return;
            }

            if (!COpenScoreReward.Instance.Group2Ids.TryGetValue(cfg.GroupId, out var otherDrops))
            {
                return;
            }

            mGoBigReward.SetActive(false);
            var meta = G.Player.GetMeta<ActivityMeta>();
            meta.ReqPullServerActivityTavernAdventureBestRecordsReq(mActivityId);
            mOtherRewardCfgIDs = otherDrops.Vals;
            mChildGroupControllerReward.RefreshChildCount(mOtherRewardCfgIDs.Count);

            ActivityMeta subActivityMeta = G.Player.GetMeta<ActivityMeta>();
            var activityItem = subActivityMeta.GetActivityData(mActivityId);
            if (activityItem.tavernAdventureData == null)
            {
                activityItem.tavernAdventureData = new ActivityTavernAdventureData();
            }

            RefreshItemInfo();
            RefreshScore();
            UIHelper.SetImageWithDisplayKey(mImageIcon, CItem.I(cfg.RefreshTokens)?.DKIcon ?? "");
            UIHelper.SetImageWithDisplayKey(mImageIcon1, CItem.I(cfg.OpenBoxTokens)?.DKIcon ?? "");
            if (activityItem.tavernAdventureData.rewardInfos.Count < 9)
            {
                subActivityMeta.ReqActivityTavernAdventureRefreshReq(mActivityId);
            }
            else
            {
                RefreshGlassInfo();
            }
        }

        /// <summary>
        /// maxScore comes from the last id in the group. Example: 3 opened glasses with
        /// OpenBoxScore 10 give 30; with a last-tier score of 100 the slider reads 0.3. Multiplying
        /// by 1.0f makes the division floating-point instead of integer.
        /// </summary>
        private void RefreshScore()
        {
            var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activityItem == null)
            {
                return;
            }

            CTavernAdventureMainCfg cfg = CTavernAdventureMain.I(mContentID);
            if (cfg == null)
            {
                return;
            }

            if (!COpenScoreReward.Instance.Group2Ids.TryGetValue(cfg.GroupId, out var otherDrops))
            {
                return;
            }

            //最大分值
            var rewardIDs = otherDrops.Vals;
            int maxScore = COpenScoreReward.I(rewardIDs[rewardIDs.Count - 1]).Score;
            //当前分值
            int openScore;
            if (activityItem.tavernAdventureData == null)
            {
                activityItem.tavernAdventureData = new ActivityTavernAdventureData();
            }

            openScore = activityItem.tavernAdventureData.openGlassNum * cfg.OpenBoxScore;
            mGARBEZOTextTxtScore.text = openScore.ToString();
            mSliderSlider.value = openScore * 1.0f / maxScore;
        }

        /// <summary>
        /// Binds nothing unless all nine rewards are present, so the loop never indexes past the
        /// stored list.
        /// </summary>
        private void RefreshGlassInfo()
        {
            var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activityItem.tavernAdventureData == null)
            {
                activityItem.tavernAdventureData = new ActivityTavernAdventureData();
            }

            if (activityItem.tavernAdventureData.rewardInfos.Count < 9)
            {
                return;
            }

            for (int i = 0; i < 9; i++)
            {
                mGlassBoxs[i].BindData(activityItem.tavernAdventureData.rewardInfos[i], mActivityId, i);
            }
        }

        /// <summary>
        /// Refresh is free while today's refresh count is below RefreshTimes; after that the label
        /// shows RefreshNum. The open-all cost is unopened glasses times OpenNum, e.g. 4 × 2 = 8.
        /// Both labels turn white when the held item count covers the cost, and the refresh label
        /// is also white while free; otherwise they turn red.
        /// </summary>
        private void RefreshItemInfo()
        {
            CTavernAdventureMainCfg cfg = CTavernAdventureMain.I(mContentID);
            if (cfg == null)
            {
                return;
            }

            var meta = G.Player.GetMeta<ActivityMeta>();
            var activityItem = meta.GetActivityData(mActivityId);
            if (activityItem.tavernAdventureData == null)
            {
                activityItem.tavernAdventureData = new ActivityTavernAdventureData();
            }

            if (activityItem.tavernAdventureData.dayRefreshCount < cfg.RefreshTimes)
            {
                mGARBEZOTextRefreshNum.text = "Text_Actv_Tavern_Refresh_free";
            }
            else
            {
                mGARBEZOTextRefreshNum.text = cfg.RefreshNum.ToString();
            }

            var unOpenGlassNum = meta.GetActivityTavernAdventureUnOpenGlassNum(mActivityId);
            var allNeedItemNum = unOpenGlassNum * cfg.OpenNum;
            mGARBEZOTextRefreshAllNum.text = allNeedItemNum.ToString();

            //获取资源
            var itemNum = G.Player.GetMeta<StorageMeta>().GetItemNumByID(cfg.RefreshTokens);
            if (activityItem.tavernAdventureData.dayRefreshCount < cfg.RefreshTimes
                || itemNum >= cfg.RefreshNum)
            {
                UIHelper.SetColorToWhite(mGARBEZOTextRefreshNum);
            }
            else
            {
                UIHelper.SetColorToRed(mGARBEZOTextRefreshNum);
            }

            if (itemNum >= allNeedItemNum)
            {
                UIHelper.SetColorToWhite(mGARBEZOTextRefreshAllNum);
            }
            else
            {
                UIHelper.SetColorToRed(mGARBEZOTextRefreshAllNum);
            }
        }

        /// <summary>
        /// A single opened glass changes only the score here.
        /// </summary>
        private void OnRefreshActivityTavernAdventureGlass(long activityId, int index)
        {
            if (activityId != mActivityId)
            {
                return;
            }

            RefreshScore();
        }

        /// <summary>
        /// Costs and glasses are redrawn together because a refresh or open changes both.
        /// </summary>
        private void OnRefreshActivityTavernAdventureUI(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }

            RefreshItemInfo();
            RefreshGlassInfo();
        }

        /// <summary>
        /// Storage updates arrive as a set of item ids; costs are recomputed only if a token item
        /// is in it.
        /// </summary>
        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            CTavernAdventureMainCfg cfg = CTavernAdventureMain.I(mContentID);
            if (cfg != null)
            {
                if (updateItemCfgIDs.Contains(cfg.RefreshTokens) ||
                    updateItemCfgIDs.Contains(cfg.OpenBoxTokens))
                {
                    RefreshItemInfo();
                }
            }
        }
        /// <summary>
        /// Same check as OnStorageChanged for the single-resource event.
        /// </summary>
        private void OnResChanged(int resID, long count, string reason)
        {
            CTavernAdventureMainCfg cfg = CTavernAdventureMain.I(mContentID);
            if(cfg != null)
            {
                if(resID == cfg.RefreshTokens  ||
                    resID == cfg.OpenBoxTokens)
                {
                    RefreshItemInfo();
                }
            }
        }

        /// <summary>
        /// The marquee shows only when at least one record exists and always displays element 0 of
        /// the reversed list. The callback sets the text first: Group records show only the rank
        /// name, and other records show item name and amount. If the item config is missing, this
        /// callback leaves the text as it is. Then the scroll is computed: from the container's
        /// right edge to minus the text width at SPEED units per second. Example: container 600,
        /// text 300 gives 900 / 120 = 7.5 s per pass.
        /// </summary>
        private void OnPullServerTavernAdventureBestRecords(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }

            var records = G.Player.GetMeta<ActivityMeta>().GetTavernAdventureServerBestRecords(activityId);
            var itemCounts = records?.Count ?? 0;
            mGoBigReward.SetActive(itemCounts > 0);
            mServerBestRecords.Clear();
            if (records != null)
            {
                mServerBestRecords.AddRange(records);
                mServerBestRecords.Reverse(); //跑马灯顺序反转,填0下标最后滚动
            }

            if (mServerBestRecords.Count > 0)
            {
                var serverBestRecord = mServerBestRecords[0];
                UIHelper.ShowPlayerBasicCacheInfo(serverBestRecord.playerId, mGARBEZOTextMarqueeName, null, null, null,
                    "",
                    true,
                    cache =>
                    {
                        if (serverBestRecord.type == ServerActivityTavernAdventureBestRecordType.Group)
                        {
                            mGARBEZOTextMarqueeName.text = LocalizationMgr.Format(
                                "Text_Actv_Tavern_Adventure_Marquee_Run2", cache.ShowRankName);
                        }
                        else
                        {
                            var itemCfg = CItem.I(serverBestRecord.itemCfgId);
                            if (itemCfg != null)
                            {
                                var itemName = LocalizationMgr.Get(itemCfg.Name);
                                mGARBEZOTextMarqueeName.text = LocalizationMgr.Format(
                                    "Text_Actv_Tavern_Adventure_Marquee_Run", cache.ShowRankName, itemName,
                                    UIHelper.ThreeDigitsCommaSeparated(serverBestRecord.num));
                            }
                        }

                        // Read after the text is set, so the distance matches the new text.
                        var textWidth = mGARBEZOTextMarqueeName.preferredWidth;
                        var containerRect = ((RectTransform) mGoBigReward.transform).rect;
                        var containerWidth = containerRect.width;
                        var fromX = containerWidth;
                        var toX = -textWidth;

                        mGARBEZOTextMarqueeName.transform.DOKill();
                        mGARBEZOTextMarqueeName.transform.localPosition = new Vector3(fromX, 0, 0);
                        var totalTime = (containerWidth + textWidth) / SPEED;

                        // Loops without end. Any earlier tween on the same transform is stopped
                        // above before this one starts.
                        mGARBEZOTextMarqueeName.transform.DOLocalMoveX(toX, totalTime)
                            .SetEase(Ease.Linear).SetLoops(-1);
                    });
            }
        }

        [UINodeDescribe(typeof(UIActvTavernAdventure), "Root/Animation/Animation/TopBox/RewardBox")]
        partial class RewardBoxItem : UIWidget
        {
            /// <summary>
            /// Stored by BindData so the refresh event and click can match and act on this slot.
            /// </summary>
            private long mActivityID;
            private int mSubActivityID;

            /// <summary>
            /// The click is wired after OnAutoLoad, since the item template field is null before
            /// it.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
                mItemUnitViewUIItemTemplate.onClick = OnBtnIconTrigger;
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Adds this slot's red point, then shows the tier's reward item and its required score
            /// before drawing the claim state.
            /// </summary>
            public void BindData(long activityID, int subActivityID)
            {
                RedPointComponentHelper.AddRedPoint(mGo,
                    RedPointType.Activity, activityID, subActivityID, RedPointMode.Point, true);
                mActivityID = activityID;
                mSubActivityID = subActivityID; //这个是是OpenScoreRewardCfg
                var cfg = COpenScoreReward.I(mSubActivityID);
                mItemUnitViewUIItemTemplate.Refresh(cfg.ScoreRewardID);
                mGARBEZOTextTxtScore.text = UIHelper.ThreeDigitsCommaSeparated(cfg.Score);
                RefreshSubActivityInfo();
            }

            /// <summary>
            /// No entry for the slot means neither finished nor received, so both markers hide.
            /// Claimed shows once received. The effect shows only while finished and not yet
            /// received.
            /// </summary>
            private void RefreshSubActivityInfo()
            {
                var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityID);
                if (activityData == null)
                {
                    return;
                }

                bool isFinished = false;
                bool isReceived = false;
                if (activityData.finishSubItems.TryGetValue(mSubActivityID, out var subData))
                {
                    isFinished = subData.finished;
                    isReceived = subData.received;
                }

                mGoClaimed.SetActive(isReceived);
                mGoEffect.SetActive(isFinished && !isReceived);
            }

            /// <summary>
            /// Both ids must match, because every slot receives the same event.
            /// </summary>
            private void OnRefreshSubActivityUI(long activityID, int subActivityID)
            {
                if (activityID != mActivityID || mSubActivityID != subActivityID)
                {
                    return;
                }

                RefreshSubActivityInfo();
            }

            /// <summary>
            /// A claimable tier is received, and any error code from that call goes through
            /// CheckErrorCode. Any other tier shows a bubble tip with the reward's contents,
            /// anchored to the item icon.
            /// </summary>
            private void OnBtnIconTrigger(ItemUnitView itemUnitView)
            {
                var meta = G.Player.GetMeta<ActivityMeta>();
                if (meta.CheckCanReceiveActivityReward(mActivityID, mSubActivityID) ==
                    ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.CheckErrorCode(meta.ReceiveActivityReward(mActivityID, mSubActivityID));
                }
                else
                {
                    var cfg = COpenScoreReward.I(mSubActivityID);
                    var rectTransform = itemUnitView.iconImage.transform as RectTransform;
                    WndMgr.Show<UIBubbleTip>(new BubbleTipData
                    {
                        title = "",
                        arrowDir = ArrowDir.Down,
                        rectTransform = rectTransform,
                        rewardID = cfg.ScoreRewardID
                    });
                }
            }
        }

        private void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            //show act info
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        /// <summary>
        /// Does nothing with no records. The window gets its own list, so later clears of
        /// mServerBestRecords do not reach it.
        /// </summary>
        private void OnBtnBtnOverallTrigger(GameObject go, PointerEventData data)
        {
            //show overall rank
            if (mServerBestRecords.Count <= 0)
            {
                return;
            }

            var uiData = new UIBigRewardOverallData();
            uiData.serverBestRecords.AddRange(mServerBestRecords);
            WndMgr.Show<UIBigRewardOverall>(uiData);
        }

        private void OnBtnBtnRefreshTrigger(GameObject go, PointerEventData data)
        {
            //Req
            var subActivityMeta = G.Player.GetMeta<ActivityMeta>();
            // The error code from the request itself is shown at once if it is not success.
            var errorCode = subActivityMeta.ReqActivityTavernAdventureRefreshReq(mActivityId);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }

        private void OnBtnBtnAllOpenTrigger(GameObject go, PointerEventData data)
        {
            //Req
            var subActivityMeta = G.Player.GetMeta<ActivityMeta>();
            // Same request-and-report pattern as the refresh button.
            var errorCode = subActivityMeta.ReqActivityTavernAdventureOpenAllGlassReq(mActivityId);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }

        /// <summary>
        /// Skips any index outside the current reward id list.
        /// </summary>
        private void BindBoxItemData(int index, RewardBoxItem model)
        {
            if (index < 0 || index >= mOtherRewardCfgIDs.Count)
            {
                return;
            }

            model.BindData(mActivityId, mOtherRewardCfgIDs[index]);
        }
    }
}
