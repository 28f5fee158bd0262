/*
 * Runs a board-style voyage activity window: a start request is sent, and the step list delivered
 * by the OnVoyagePlayStep event is animated as a compass spin, a role walking a ring of 24 tiles,
 * per-tile events, reward fly-outs and optional retreats. Control passes along a fixed chain:
 * OnVoyageStep stores the steps, MoveWheel spins the arrow, the arrow tween's OnFinished calls
 * MoveNextStep, and the walk sequence ends in MoveStepComplete. HandleEvent and
 * OnVoyageEventUIClose then loop over that step's events, and HandleEventComplete advances to the
 * next step or to MoveStepEnd. mStepIndex, mEventIndex and mIsLandIndex are cursors shared by
 * these callbacks, and the Sp_Mask object is turned on when a chain starts. Auto mode requests a
 * new play at the end of each chain, and the speed level picks a move duration from config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Pool;
using DG.Tweening;
using GameEvent;
using HedgehogTeam.EasyTouch;
using Logic;
using Map;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Red;
using GARBEZO;
using Tween;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UIHelper = UI.UIHelper;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZO.Localization;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/ActvVoyage/UIActvVoyage.prefab", "Window", UILabel.LABEL_NAME__WINDOW)]
    [Identifier(-1043591422)]
    public class UIActvVoyage : UIBase<UIActivityData>
    {
        /// <summary>
        /// 活动Id
        /// </summary>
        private long mActivityId = 0;

        /// <summary>
        /// 活动配置Id
        /// </summary>
        private int mActivityCfgId = 0;

        /// <summary>
        /// 内容Id
        /// </summary>
        private int mContentID;

        /// <summary>
        /// 是否跳过上次动画看下一步
        /// </summary>
        private bool mSkipAnim = false;

        private UI.UIBtnGemUnlock mBtnGem;
        private UI.UIBtnGemUnlock mBtnTenGem;

        /// <summary>
        /// One wrapper per board tile, filled in OnLoad from GridGroup/1 through GridGroup/24, so
        /// element i is tile i+1; every 1-based tile index used here, such as mIsLandIndex or a
        /// reward key, becomes a list index by subtracting one.
        /// </summary>
        private List<UIGridItem> mUIGridItems = new List<UIGridItem>();

        /// <summary>
        /// 播放动画下标
        /// </summary>
        private int mPlayAnimIndex = 0;

        /// <summary>
        /// The gift, property and daily-gift widgets are attached to their nodes in OnLoad and
        /// filled with the activity id in OnShown.
        /// </summary>
        private UIBtnGift mUIBtnGift;

        private UIBtnProperty mUIBtnProperty;

        private DailyGift mDailyGift;

        //宝箱奖励Ids
        private IReadOnlyList<int> mVoyageOtherCfgIDs;

        //处理每一步的Id
        private int mStepIndex = 0;

        //转盘滚动圈数
        private const int WHEEL_ROTATION_COUNT = 8;

        //当前所在id
        private int mIsLandIndex = 0;

        //当前行走前进步数
        private int mStepCount = 0;

        //动画序列
        private Sequence mSequence;

        //当前处理的事件Id
        private int mEventIndex = 0;

        //跑马灯滚动速度
        private const float SPEED = 120f;

        //票的Id
        private int mItemId1;
        /// <summary>
        /// The first lottery item is passed to the start request and drives the cost-label colours;
        /// this second one is only shown by count in the special-tickets text.
        /// </summary>
        private int mItemId2;

        /// <summary>
        /// 批量抽取数
        /// </summary>
        private const int BATCH_NUM = 5;

        /// <summary>
        /// Indicator objects for speed levels 1..MAX_SPEED_LEVEL; the one at mSpeed - 1 is turned
        /// on while the window is shown and all are turned off in OnHidden.
        /// </summary>
        private List<GameObject> mSpeedGameObjects = new List<GameObject>();
        /// <summary>
        /// Best records copied from ActivityMeta in reverse order; BindLogItemData and the marquee
        /// both read this list, so it must be filled before the log list's child count is
        /// refreshed.
        /// </summary>
        private List<ServerActivityVoyageBestRecordItem> mServerBestRecords = new List<ServerActivityVoyageBestRecordItem>();
        /// <summary>
        /// Steps of the play being animated, replaced whole by OnVoyageStep; each entry supplies
        /// the step count, treasure index, event ids, rewards and island experience that the chain
        /// reads through mStepIndex.
        /// </summary>
        private List<ServerActivityVoyageStepInfo> mStepInfos = new List<ServerActivityVoyageStepInfo>();

        //是否是自动
        private bool mAuto = false;
        //速度（默认慢）
        private int mSpeed = 1;
        //最大速度下标
        private const int MAX_SPEED_LEVEL = 2;

        //避免按钮事件重复
        private long mNextStartActivityVoyageTime;

        /// <summary>
        /// Runs once to bind nodes and build the child widgets; hooking the arrow tween's
        /// OnFinished to MoveNextStep here means every wheel spin hands control to the walk
        /// animation without any further call.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mChildGroupControllerBoxGroup.AddRefreshBarEvent<UIBoxItem>(BindBoxItemData);
            mChildGroupLog.AddRefreshBarEvent<UILogItem>(BindLogItemData);
            mTweenRotationArrow.OnFinished += MoveNextStep;
            mDailyGift = (DailyGift)this.WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            // The board has 24 tiles; the same count is written into RefreshView and into the
            // retreat wrap-around, so all three must match the prefab.
            for (var i = 1; i <= 24; i++)
            {
                mUIGridItems.Add(new UIGridItem(GameObject.FindByFullPath($"Root/Animation/Middle/GridGroup/{i}")));
            }
            // Speed indicators are found as children named 1 and 2 of the speed button, one per
            // level.
            for (var i = 1; i <= MAX_SPEED_LEVEL; i++)
            {
                mSpeedGameObjects.Add(mBtnBtnSpeed.FindByFullPath($"{i}"));
            }

            mGoRoleSpine20.SetActive(false);
        }

        /// <summary>
        /// Sets up the window for the activity in Data each time it opens; when the activity or its
        /// voyage data is missing it returns before any widget is filled or the resource handler is
        /// added.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            mContentID = actvMeta.GetContentId(mActivityId);
            var activity = actvMeta.GetActivityData(mActivityId);
            if (activity == null || activity.voyageData == null)
                return;
            mServerBestRecords.Clear();
            // Old records are cleared before new ones are requested; the reply arrives as the
            // OnPullServerVoyageBestRecords event, which fills the log and the marquee.
            G.Player.GetMeta<ActivityMeta>()
            .ReqPullServerActivityVoyageBestRecords(mActivityId);

            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTimeTxt, mGARBEZOImageBG, mBtnInfo, null, mGoTime);
            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId);
            mDailyGift.Show(mActivityId);

            //初始化自定义数据
            mIsLandIndex = activity.voyageData.landIndex;
            // mIsLandIndex is seeded from the saved land index so later walks continue from the
            // tile RefreshView draws the role on; the other-reward group for this content supplies
            // the milestone box ids, and the box list is sized to their count.
            var cfg = CActvVoyage.I(mContentID);
            mVoyageOtherCfgIDs = CActvVoyageOtherReward.Instance.ContentIndexIds[cfg.OtherReward].Vals;
            mChildGroupControllerBoxGroup.RefreshChildCount(mVoyageOtherCfgIDs.Count);

            var actvVoyageCfg = CActvVoyage.I(mContentID);
            mItemId1 = actvVoyageCfg.LotteryItemID1;
            mItemId2 = actvVoyageCfg.LotteryItemID2;

            // DKIcon is read with the null-conditional operator, so a missing item config passes
            // null on as the display key; the first item's icon appears on both the single and the
            // batch cost labels.
            var cfgItemId1 = UIHelper.GetItemCfgByID(mItemId1)?.DKIcon;
            var cfgItemId2 = UIHelper.GetItemCfgByID(mItemId2)?.DKIcon;
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon1, cfgItemId1);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon5, cfgItemId1);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, cfgItemId2);

            this.mModelDisplayConfigRole.DisplayKey = actvVoyageCfg.DKRoleMedel;
            this.mModelDisplayConfigRole.gameObject.SetActive(true);

            // ResetUIInfo restores the idle, speed and auto state, RefreshView places the tiles
            // and the role, and the last two calls fill item counts and milestone progress.
            ResetUIInfo();
            RefreshView();
            ShowItemInfos();
            ShowVoyageInfo();
            // Added on every show and removed in OnHidden, so the pair must stay balanced.
            UIResourceFly.AddResChangeHandler(HandleResChanged);
        }

        /// <summary>
        /// Stops what a running chain may have started: the arrow tween is set to its end, the walk
        /// or retreat sequence is killed and cleared, tiles and speed indicators are hidden, and
        /// the grid bubble and compass windows are closed.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            UIHelper.StopTiming(mGARBEZOTextTimeTxt);
            mTweenRotationArrow.ResetToEnd();
            UIResourceFly.RemoveResChangeHandler(HandleResChanged);
            // Tiles hidden here are shown again by UIGridItem.BindData, which calls Show when the
            // widget is inactive.
            foreach (var item in mUIGridItems)
            {
                item.Hide();
            }
            foreach (var item in mSpeedGameObjects)
            {
                item.SetActive(false);
            }
            WndMgr.Hide<UIActvGridBubble>();
            WndMgr.Hide<UIActvCompass>();
            mSequence?.Kill();
            mSequence = null;
        }

        /// <summary>
        /// Given to UIResourceFly in OnShown; it returns true only when the reason equals
        /// activity_voyage_reward and false for every other reason.
        /// </summary>
        private bool HandleResChanged(int resID, int amount, string reason)
        {
            return reason == "activity_voyage_reward";
        }

        /// <summary>
        /// Each event registration is tagged with this window, so the single UnregisterEvent(this)
        /// call removes all six; the click listener is added and removed separately.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventTriggerListener.onClickAny.AddListener(OnClickAny);
            EventMgr.I.RegisterEvent<long>(TEventType.OnPullServerVoyageBestRecords, OnPullServerVoyageBestRecords, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnRefreshActivityVoyageUI, OnRefreshActivityVoyageUI, this);
            EventMgr.I.RegisterEvent <long, IReadOnlyList<ServerActivityVoyageStepInfo>>(TEventType.OnVoyagePlayStep, OnVoyageStep, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnVoyageEventUIClose, OnVoyageEventUIClose, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventTriggerListener.onClickAny.RemoveListener(OnClickAny);
            EventMgr.I.UnregisterEvent(this);
        }

        #region 自定义代码
        /// <summary>
        /// Returns the board to idle: role in idle animation, mask off, arrow at zero, leaves
        /// effect off and auto off. The saved speed is read per role with a default of 1, and it
        /// must lie in 1..MAX_SPEED_LEVEL because it is used as mSpeed - 1.
        /// </summary>
        void ResetUIInfo()
        {
            mModelDisplayConfigRole.PlayAnimation(UnitAnimationState.Idle);
            mGoSpMask.SetActive(false);
            mTweenRotationArrow.transform.localEulerAngles = Vector3.zero;
            mGoFxUiRoleLeaves.SetActive(false);
            mSpeed = GamePlayerPrefs.GetIntByRole("UIActvVoyageSpeed", 1);
            UpdateAuto(false);
            mSpeedGameObjects[mSpeed - 1].SetActive(true);
        }

        /// <summary>
        /// Turning auto on is refused with a tip while the total play count is below
        /// ActvVoyageAutoUnlockCondition; with a condition of 50 and 30 plays the tip shows 20.
        /// Turning auto off only updates mAuto and the Bg_open indicator.
        /// </summary>
        void UpdateAuto(bool auto)
        {
            if (auto)
            {
                var activity = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
                if (activity == null) return;
                int totalCount = activity.voyageData?
                .totalCount ?? 0;
                if (totalCount < CConstCfg.Instance.ActvVoyageAutoUnlockCondition)
                {
                    UIHelper.PopTips(LocalizationMgr.Format("Text_Actv_Btn_Auto_tip", (CConstCfg.Instance.ActvVoyageAutoUnlockCondition- totalCount)));
                    return;
                }
                // 如果是首次触发自动，则第一步赶紧run起来
                if (!mGoSpMask.activeSelf)
                {
                    // An inactive mask means no chain is running, so a play is started now; when
                    // the mask is on, the running chain reaches MoveStepEnd and starts the next
                    // play once mAuto is set below. If this start fails, AutoStart has already
                    // switched auto off and the method returns.
                    if (!AutoStart())
                        return;
                }
            }
            mAuto = auto;
            mGoBgOpen.SetActive(mAuto);
        }

        /// <summary>
        /// Cycles the speed level and moves the active indicator: from 1 it hides object 0 and
        /// becomes 2; from 2 it becomes 3, wraps to 1, and object 0 is shown again. The level is
        /// saved per role under the key ResetUIInfo reads.
        /// </summary>
        void UpdateSpeed()
        {
            mSpeedGameObjects[mSpeed++ - 1].SetActive(false);
            if (mSpeed > MAX_SPEED_LEVEL)
            {
                mSpeed = 1;
            }
            GamePlayerPrefs.SetByRole("UIActvVoyageSpeed", mSpeed);

            mSpeedGameObjects[mSpeed - 1].SetActive(true);
        }

        /// <summary>
        /// Callback for the milestone box list; indexes outside the id list are ignored, and each
        /// box gets the activity id and its other-reward config id.
        /// </summary>
        void BindBoxItemData(int index, UIBoxItem model)
        {
            if (index < 0 || index >= mVoyageOtherCfgIDs.Count) return;
            model.BindData(mActivityId, mVoyageOtherCfgIDs[index]);
        }

        /// <summary>
        /// Callback for the best-record log list; indexes outside mServerBestRecords are ignored.
        /// </summary>
        void BindLogItemData(int index, UILogItem model)
        {
            if (index < 0 || index >= mServerBestRecords.Count) return;
            model.BindData(mServerBestRecords[index]);
        }

        /// <summary>
        /// Spins the compass arrow for the current step, after which the tween's OnFinished calls
        /// MoveNextStep; when no step is left it goes straight to HandleEventComplete.
        /// </summary>
        void MoveWheel()
        {
            //处理最后一步
            if (mStepIndex >= this.mStepInfos.Count)
            {
                HandleEventComplete();
                return;
            }
            var step = this.mStepInfos[mStepIndex].step;

            Vector3 currentRot = this.mTweenRotationArrow.transform.localEulerAngles;
            // The start angle is the arrow's current z reduced modulo 360, so each spin begins
            // from its visible angle.
            this.mTweenRotationArrow.from = new Vector3(0, 0, (int)currentRot.z % 360);
            var rowAnglePer = 60;
            // The target depends only on the step: eight full backward turns plus 60 degrees for
            // each step past the first. For step 3 this is -8*360 - 60*2 = -3000, which rests at
            // the same visible angle as -120.
            this.mTweenRotationArrow.to = new Vector3(0, 0, -WHEEL_ROTATION_COUNT * 360 - rowAnglePer * (step - 1));
            this.mTweenRotationArrow.ResetToBegin();
            this.mTweenRotationArrow.PlayForward();
        }

        /// <summary>
        /// Builds one DOTween sequence that walks the role tile by tile for the current step's
        /// count, wrapping from tile 24 to tile 1, and calls MoveStepComplete when the last hop
        /// ends; a missing voyage data skips the walk and moves the chain on.
        /// </summary>
        void MoveNextStep()
        {
            //处理最后一步
            if (mStepIndex >= this.mStepInfos.Count)
            {
                HandleEventComplete();
                return;
            }
            //活动结束
            var activity = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activity.voyageData == null)
            {
                HandleEventComplete();
                return;
            }
            mStepCount = this.mStepInfos[mStepIndex].step;
            // The previous sequence is killed first so a leftover walk or retreat stops moving the
            // role and does not fire its completion callback.
            mSequence?.Kill();
            mSequence = DOTween.Sequence();
            mModelDisplayConfigRole.PlayAnimation(UnitAnimationState.Move);
            mGoFxUiRoleLeaves.SetActive(true);
            // At tile 23 with step 3 the loop appends hops to tiles 24, 1 and 2, leaving
            // mIsLandIndex at 2. Each hop lasts ActvVoyageMoveDuration[mSpeed - 1] multiplied by
            // 0.001, so a configured 300 gives 0.3 seconds.
            while (mStepCount-- > 0)
            {
                mIsLandIndex ++;
                if (mIsLandIndex > this.mUIGridItems.Count)
                {
                    mIsLandIndex = 1;
                }
                var pos = this.mUIGridItems[mIsLandIndex - 1].GoRole.transform.position;

                // The facing toward the following tile is computed now but applied only when this
                // hop finishes; modelEur is declared inside the loop, so each callback keeps its
                // own value.
                Vector3 modelEur = GetModelEur(mIsLandIndex);
                mSequence.Append(mGoRoleItem.transform.DOMove(pos, CConstCfg.Instance.ActvVoyageMoveDuration[mSpeed - 1] * 0.001f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    mModelDisplayConfigRole.ModelEur = modelEur;
                }));
            }
            mSequence.OnComplete(MoveStepComplete);
        }

        /// <summary>
        /// Returns the model's euler angles with only Y replaced, so the role faces from tile index
        /// toward a neighbour: isForward 1 looks at the next tile and -1 at the previous one.
        /// Neighbours wrap, so tile 24 forward looks at tile 1 and tile 1 backward at tile 24.
        /// </summary>
        public Vector3 GetModelEur(int index, int isForward = 1)
        {
            int nextIndex = index + isForward;
            if (nextIndex > mUIGridItems.Count)
            {
                nextIndex = 1;
            }
            if (nextIndex < 1)
            {
                nextIndex = mUIGridItems.Count;
            }

            Vector3 currentPos = mUIGridItems[index - 1].GoRole.transform.position;
            Vector3 nextPos = mUIGridItems[nextIndex - 1].GoRole.transform.position;
            int result = GetActvVoyageModelRotation(currentPos, nextPos);
            return new Vector3(mModelDisplayConfigRole.ModelEur.x, result, mModelDisplayConfigRole.ModelEur.z);
        }

        /// <summary>
        /// Picks one of four configured Y angles from the screen direction between two tile
        /// positions: up-right gives entry 2, up-left entry 1, down-left entry 3, and everything
        /// else, including down-right or any move with an equal x or y, falls to entry 0.
        /// </summary>
        public int GetActvVoyageModelRotation(Vector3 from, Vector3 to)
        {
            int index = 0;
            //top
            if (from.x < to.x && from.y < to.y)
            {
                index = 2;
            }
            //left
            else if (from.x > to.x && from.y < to.y)
            {
                index = 1;
            }
            //right
            else if (from.x > to.x && from.y > to.y)
            {
                index = 3;
            }
            return CConstCfg.Instance.ActvVoyageModelRotation[index];
        }

        /// <summary>
        /// Ends a chain: in auto mode the mask stays on and the next play is requested with
        /// showObtain false; otherwise the mask is turned off, which lets UpdateAuto start a fresh
        /// chain later.
        /// </summary>
        void MoveStepEnd()
        {
            if (mAuto)
            {
                AutoStart(false);
            }
            else
            {
                mGoSpMask.SetActive(false);
            }
        }

        /// <summary>
        /// Runs after the walk sequence: it resets the event cursor for this step, announces a
        /// reached treasure when treasureIndex is positive, and returns the role to idle before the
        /// step's events are handled.
        /// </summary>
        void MoveStepComplete()
        {
            mEventIndex = 0;
            //到达某个位置
            if (this.mStepInfos[mStepIndex].treasureIndex > 0)
            {
                EventMgr.I.FireEvent(TEventType.OnRefreshActivityVoyageTreasureIndex, mActivityId, mStepInfos[mStepIndex].treasureIndex);
            }

            mModelDisplayConfigRole.PlayAnimation(UnitAnimationState.Idle);
            mGoFxUiRoleLeaves.SetActive(false);

            HandleEvent();
        }
        /// <summary>
        /// Takes the current step's events one at a time through mEventIndex: for eventIds [a, b]
        /// it handles a, then b, and the third call moves on through HandleEventComplete. The popup
        /// path resumes when the OnVoyageEventUIClose event arrives; the other path continues at
        /// once.
        /// </summary>
        void HandleEvent()
        {
            //有坐标上的事件时
            if (mEventIndex >= this.mStepInfos[mStepIndex].eventIds.Count)
            {
                HandleEventComplete();
                return;
            }
            var eventId = this.mStepInfos[mStepIndex].eventIds[mEventIndex++];
            // The island config is looked up by the tile the role stands on now; a missing config
            // ends this step's events early.
            var islandCfg = CActvVoyageIsland.I(ActivityUtils.GetActvVoyageIsLandCfgId(mContentID, this.mIsLandIndex));
            if (islandCfg == null)
            {
                HandleEventComplete();
                return;
            }
            // Only island types listed in ACTIVITY_VOYAGE_SHOW_EVENT_INFO_LAND_TYPE open the
            // popup, which receives the event id, the auto flag and the speed level.
            if (ActivityConst.ACTIVITY_VOYAGE_SHOW_EVENT_INFO_LAND_TYPE.Contains(islandCfg.IslandType))
            {
                WndMgr.Show<UIActvEventPopup>(new UIActvEventPopupData { EventId = eventId, isAuto = mAuto, speed = mSpeed });
            }
            else
            {
                OnVoyageEventUIClose(eventId);
            }
        }

        //弹框之后
        void OnVoyageEventUIClose(int eventId)
        {
            // Reached from the OnVoyageEventUIClose event or directly from HandleEvent; a step
            // index outside mStepInfos, as after a chain has ended, only calls
            // HandleEventComplete.
            if (mStepIndex < 0 || mStepIndex >= this.mStepInfos.Count)
            {
                HandleEventComplete();
                return;
            }
            // Island experience is sent on only when the step carries an entry for the tile the
            // role stands on.
            if (mStepInfos[mStepIndex].isLandExp.GetValueOrDefault(mIsLandIndex) != null)
            {
                EventMgr.I.FireEvent(TEventType.OnRefreshActivityVoyageIsLandInfo, mActivityId, mIsLandIndex, mStepInfos[mStepIndex].isLandExp.GetValueOrDefault(mIsLandIndex));
            }

            // Each rewardInfo key is used as a 1-based tile index by FlyRewardItems; a key equal
            // to VoyageLandType_Crit also plays the first tile's particle.
            foreach (var item in this.mStepInfos[mStepIndex].rewardInfo)
            {
                if (item.Key == (int)VoyageLandType.VoyageLandType_Crit)
                {
                    this.mUIGridItems[0].PlayUIParticle();
                }
                FlyRewardItems(item.Value.rewards, item.Key);
            }
            //如果还有宝箱
            if (this.mStepInfos[mStepIndex].treasureIndex > 0)
            {
                // When the step reached a treasure, the particle on the role's current tile is
                // played as well.
                this.mUIGridItems[mIsLandIndex - 1].PlayUIParticle();
            }
            //宝箱飞完之后，再触发移动到最后处理事件之后的逻辑
            var eventCfg = CActvVoyageEvent.I(eventId);
            // An unknown event id skips the event-type handling and returns to HandleEvent for the
            // next event.
            if (eventCfg == null)
            {
                HandleEvent();
                return;
            }
            //路段需要倒走pos个
            if (eventCfg.EventType == ActivityConst.ACTIVITY_VOYAGE_EVENT_TYPE_RETREAT)
            {
                // A retreat walks the role backward EventParameter1 tiles in a new sequence,
                // wrapping from tile 1 to tile 24: from tile 1 with a parameter of 2 it visits 24,
                // then 23. The model faces the tile behind each stop, and HandleEvent runs when
                // the sequence completes.
                mSequence?.Kill();
                mSequence = DOTween.Sequence();
                var pos = eventCfg.EventParameter1;
                while (pos-- > 0)
                {
                    mIsLandIndex--;
                    if (mIsLandIndex <= 0)
                    {
                        mIsLandIndex = 24;
                    }
                    var toPos = this.mUIGridItems[mIsLandIndex - 1].GoRole.transform.position;
                    Vector3 modelEur = GetModelEur(mIsLandIndex, -1);
                    mSequence.Append(mGoRoleItem.transform.DOMove(toPos, CConstCfg.Instance.ActvVoyageMoveDuration[mSpeed - 1] * 0.001f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        mModelDisplayConfigRole.ModelEur = modelEur;
                    }));

                }
                mSequence.OnComplete(HandleEvent);

            }
            else
            {
                HandleEvent();
            }
        }

        /// <summary>
        /// Plays the tile's particle and flies the item group between the random-reward button and
        /// the tile's role anchor; the completion callback plays the bag animation on the reward
        /// icon when that icon exists.
        /// </summary>
        void FlyRewardItems(Dictionary<int, long> itemCfgIDs, int isLandIndex)
        {
            this.mUIGridItems[isLandIndex - 1].PlayUIParticle();
            var currencyFormPos = new UIResourceFly.FlyPositionData()
            {
                pos = mEventTriggerListenerBtnRandomReward.transform.position
            };
            var currencyToPos = new UIResourceFly.FlyPositionData()
            {
                pos = this.mUIGridItems[isLandIndex - 1].GoRole.transform.position
            };

            UIResourceFly.FlyGroupItem(itemCfgIDs.Select(kv => (kv.Key, kv.Value)).ToList(), currencyToPos, currencyFormPos, () =>
            {
                if (mUIAnimationIcon != null)
                {
                    mUIAnimationIcon.PlayAnimAsync("bag").Forget();
                }
            }, animID: "Actv");
        }

        //活动体验完毕
        void HandleEventComplete()
        {
            // The post-increment moves past the finished step in both branches: with 5 steps,
            // index 3 gives 3 < 4 and spins for step 4, while index 4 gives 4 < 4 false, leaves
            // the index at 5 and ends the chain. With no steps the first call ends the chain.
            if (this.mStepIndex++ < this.mStepInfos.Count - 1)
            {
                MoveWheel();
            }
            else
            {
                MoveStepEnd();
            }
        }

        /// <summary>
        /// Shows the special ticket count and colours the two cost labels by the first item's count
        /// against BATCH_NUM: 5 or more leaves both white, 1 to 4 leaves the single cost white and
        /// the batch cost red, and 0 makes both red.
        /// </summary>
        void ShowItemInfos()
        {
            //图一
            mGARBEZOTextText.text = G.Player.GetMeta<StorageMeta>().GetItemNumByID(mItemId2).ToString();
            //图二
            var itemNum1 = G.Player.GetMeta<StorageMeta>().GetItemNumByID(this.mItemId1);
            if (itemNum1 >= BATCH_NUM)
            {
                UIHelper.SetColorToWhite(mGARBEZOTextNum);
                UIHelper.SetColorToWhite(mGARBEZOTextNum5);
            }
            else if (itemNum1 > 0)
            {
                UIHelper.SetColorToWhite(mGARBEZOTextNum);
                UIHelper.SetColorToRed(mGARBEZOTextNum5);
            }
            else
            {
                UIHelper.SetColorToRed(mGARBEZOTextNum);
                UIHelper.SetColorToRed(mGARBEZOTextNum5);
            }
        }

        /// <summary>
        /// Rebinds every tile from saved voyage data, passing the treasure index and that tile's
        /// experience, and snaps the role to the saved land index facing the next tile; a land
        /// index outside 1..24 matches no tile and leaves the role where it was.
        /// </summary>
        void RefreshView()
        {
            var data = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (data == null || data.voyageData == null) return;
            //当前已经走到的位置
            var landIndex = data.voyageData.landIndex;
            //刷新状态信息
            for (int i = 1; i <= 24; i++)
            {
                mUIGridItems[i - 1].BindData(mActivityId, i, data.voyageData.treasureIndex, data.voyageData.landExp.GetValueOrDefault(i));
                if (landIndex == i)
                {
                    //定位模型
                    mGoRoleItem.transform.position = this.mUIGridItems[i - 1].GoRole.transform.position;
                    mModelDisplayConfigRole.ModelEur = GetModelEur(landIndex);
                }
            }
        }

        private void OnRefreshActivityVoyageUI(long activityId)
        {
            if (activityId != mActivityId) return;
            ShowVoyageInfo();
        }

        /// <summary>
        /// A new step list for this activity replaces the old one and restarts the chain from step
        /// 0; lists for other activity ids are ignored.
        /// </summary>
        private void OnVoyageStep(long activityId, IReadOnlyList<ServerActivityVoyageStepInfo> stepInfos)
        {
            if (activityId != mActivityId) return;
            this.mStepIndex = 0;
            this.mStepInfos.Clear();
            mStepInfos.AddRange(stepInfos);
            StartPlayTurntableAnim();
        }

        /// <summary>
        /// Turns the mask on for the whole chain; it stays on until MoveStepEnd turns it off
        /// outside auto mode or AutoStart fails.
        /// </summary>
        void StartPlayTurntableAnim()
        {
            mGoSpMask.SetActive(true);
            MoveWheel();
        }

        /// <summary>
        /// Counts are redrawn only when one of the two ticket items is in the changed set, and
        /// nothing happens while the content config is missing.
        /// </summary>
        void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            var cfg = CActvVoyage.I(mContentID);
            if (cfg == null)
                return;
            if (updateItemCfgIDs.Contains(mItemId1) || updateItemCfgIDs.Contains(mItemId2))
                ShowItemInfos();
        }

        /// <summary>
        /// Same filter as OnStorageChanged, applied to a single resource id.
        /// </summary>
        private void OnResChanged(int resID, long count, string reason)
        {
            var cfg = CActvVoyage.I(mContentID);
            if (cfg == null)
                return;
            if (resID == mItemId1 || resID == mItemId2)
                ShowItemInfos();
        }

        /// <summary>
        /// Draws the total play count against the last milestone and the auto lock; at or above the
        /// maximum the slider is full, and below it the NeedTime of each milestone, in list order,
        /// is handed to CalculateStageFillAmount to get a staged fill.
        /// </summary>
        void ShowVoyageInfo()
        {
            //活动信息数据
            var meta = G.Player.GetMeta<ActivityMeta>();
            var data = meta.GetActivityData(mActivityId);
            if (data == null) return;
            ShowItemInfos();
            var cfg = CActvVoyage.I(mContentID);
            var maxNum = CActvVoyageOtherReward.Instance.ContentIndexMaxNum[cfg.OtherReward];
            int currentNum = data.voyageData?
            .totalCount ?? 0;
            var nseNum = UIHelper.ThreeDigitsCommaSeparated(currentNum);
            // The lock icon on the auto button shows while the total is under the same threshold
            // UpdateAuto checks.
            mGoSpLock.SetActive(currentNum < CConstCfg.Instance.ActvVoyageAutoUnlockCondition);

            string strMaxNum;


            if (currentNum >= maxNum)
            {
                strMaxNum = UIHelper.ThreeDigitsCommaSeparated(maxNum);
                mSliderSlider.value = 1f;
                mGARBEZOTextTxtNum.text = $"{nseNum}/{strMaxNum}";
            }
            else
            {
                var threeDigits = UIHelper.ThreeDigitsCommaSeparated(maxNum);
                mGARBEZOTextTxtNum.text = $"{nseNum}/{threeDigits}";

                // The pooled list handle is disposed when the else block ends, so timeCfgList must
                // not be kept past it.
                using var _ = ListPool<int>.Get(out var timeCfgList);
                for (int i = 0; i < this.mVoyageOtherCfgIDs.Count; i++)
                {
                    var itemCfg = CActvVoyageOtherReward.I(this.mVoyageOtherCfgIDs[i]);
                    timeCfgList.Add(itemCfg.NeedTime);
                }
                mSliderSlider.value = UIHelper.CalculateStageFillAmount(currentNum, timeCfgList);
            }
        }

        /// <summary>
        /// Fills the log list and restarts the marquee for this activity's best records; a null or
        /// empty list hides the log and its viewport, and the marquee tween killed below is not
        /// restarted.
        /// </summary>
        private void OnPullServerVoyageBestRecords(long activityId)
        {
            if (activityId != mActivityId) return;
            IReadOnlyList<ServerActivityVoyageBestRecordItem> voyageServerBestRecords = G.Player.GetMeta<ActivityMeta>()
            .GetVoyageServerBestRecords(activityId);

            var maxCount = voyageServerBestRecords?.Count ?? 0;
            mGoLog.SetActive(maxCount > 0);

            mServerBestRecords.Clear();
            if (voyageServerBestRecords != null)
            {
                mServerBestRecords.AddRange(voyageServerBestRecords);
                // The copy is reversed, so the top log row and the marquee show the last record of
                // the meta's list.
                mServerBestRecords.Reverse();
            }
            mChildGroupLog.RefreshChildCount(maxCount);

            //清除上一次动画残留
            mGARBEZOTextMarqueeText.transform.DOKill();
            mGoLogViewport.SetActive(maxCount > 0);

            // Earlier marquee tweens were killed above, so repeated pulls do not stack loops; the
            // marquee text is built only after the player's name cache has filled the name label.
            if (mServerBestRecords.Count > 0)
            {
                var serverBestRecord = mServerBestRecords[0];
                UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(serverBestRecord.playerId, mGARBEZOTextMarqueeName, null, null, null, "", true, (cache) =>
                {
                    var itemCfg = CItem.I(serverBestRecord.itemCfgId);
                    if (itemCfg == null)
                        return;
                    var itemName = LocalizationMgr.Get(itemCfg.Name);
                    mGARBEZOTextMarqueeText.text = LocalizationMgr.Format("Text_Actv_Super_Reward_tips", mGARBEZOTextMarqueeName.text, itemName, UIHelper.ThreeDigitsCommaSeparated(serverBestRecord.num));
                    float textWidth = mGARBEZOTextMarqueeText.preferredWidth;
                    var viewportRect = this.mGoLogViewport.transform as RectTransform;
                    var viewportWidth = viewportRect.rect.width;
                    var startX = viewportWidth;
                    var endX = -textWidth;
                    mGARBEZOTextMarqueeText.transform.localPosition = new Vector3(startX, 0, 0);
                    // The text starts at the viewport's right edge and moves until its end passes
                    // the left edge at SPEED local units per second: a 600-wide viewport and
                    // 360-wide text give (600 + 360) / 120 = 8 seconds per loop, restarting
                    // without end.
                    float duration = (viewportWidth + textWidth) / SPEED;
                    mGARBEZOTextMarqueeText.transform.DOLocalMoveX(endX, duration).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
                });
            }
        }

        /// <summary>
        /// Starts one play for auto mode; on any error code the mask and auto are switched off and
        /// false is returned, so UpdateAuto does not turn auto on.
        /// </summary>
        bool AutoStart(bool showObtain = true)
        {
            var isSuccessCode = StartActivityVoyage(1, showObtain);
            if (isSuccessCode != ErrCodeCommon.ErrCodeSuccess)
            {
                mGoSpMask.SetActive(false);
                UpdateAuto(false);
                return false;
            }
            return true;
        }

        //启动航海
        ErrorCode StartActivityVoyage(int num = 1, bool showObtain = true)
        {
            // Starts within 1000 units of GameTime.Time after the last accepted one are dropped
            // yet report success, so AutoStart does not count them as failures. The time is
            // stamped before the request, so a rejected request also blocks the next attempt for
            // that period.
            if (GameTime.Time <= mNextStartActivityVoyageTime)
            {
                return ErrCodeCommon.ErrCodeSuccess;
            }
            mNextStartActivityVoyageTime = GameTime.Time + 1000;
            var checkCode = G.Player.GetMeta<ActivityMeta>()
            .ReqStartActivityVoyage(mActivityId, num, mItemId1, showObtain: showObtain);
            // A failing check shows its error tip and is returned to the caller; on success the
            // particle under the progress slider is replayed.
            if (checkCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(checkCode);
                return checkCode;
            }
            mUIParticleZong.Reactivate();
            return checkCode;
        }

        /// <summary>
        /// Any click closes the log tip except a click on the log-list button, which would
        /// otherwise also hide the tip that OnBtnBtnLogListTrigger toggles.
        /// </summary>
        void OnClickAny(GameObject go, PointerEventData data)
        {
            //排除点击日志设置打开
            if (go.GetInstanceID() == mBtnBtnLogList.gameObject.GetInstanceID())
            {
                return;
            }
            this.mGoTipDesc.SetActive(false);
        }
        #endregion

        /// <summary>
        /// 事件回调
        /// </summary>
        void OnEventTriggerListenerBtnRandomRewardTrigger(GameObject go, PointerEventData data)
        {
            // Rebuilds the reward list from the player's voyage records, each as item type 1, and
            // reverses it before display; this handler takes the content id from the activity
            // config rather than mContentID and stops without a message when any lookup is null.
            var activity = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activity == null) return;
            var actv = G.Player.GetMeta<ActivityMeta>().GetActivityCfg(activity.cfgID);
            if (actv == null) return;
            var actvCfg = CActvVoyage.I(actv.ContentID);
            if (actvCfg == null) return;
            List<EndowItemData> endowList = new List<EndowItemData>();
            if (activity.voyageData != null)
            {
                foreach (var item in activity.voyageData.records)
                {
                    endowList.Add(new EndowItemData { itemID = item.itemCfgId, num = item.num, itemType = 1 });
                }
            }
            endowList.Reverse();

            WndMgr.Show<UIActvRewardList>(new UIActvRewardListData()
            {
                EndowList = endowList,
            });
        }

        void OnBtnSpecialTicketsTrigger(GameObject go, PointerEventData data)
        {
            // Opens the compass window with the same activity and config ids this window was shown
            // with.
            WndMgr.Show<UIActvCompass>(new UIActivityData()
            {
                ActivityId = mActivityId,
                CfgId = mActivityCfgId
            });
        }

        void OnEventTriggerListenerBtnOpen1Trigger(GameObject go, PointerEventData data)
        {
            // The single and batch buttons share StartActivityVoyage and its throttle; the batch
            // button asks for BATCH_NUM plays in one request.
            StartActivityVoyage();
        }

        void OnEventTriggerListenerBtnOpen5Trigger(GameObject go, PointerEventData data)
        {
            StartActivityVoyage(BATCH_NUM);
        }

        void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        void OnBtnBtnLogListTrigger(GameObject go, PointerEventData data)
        {
            this.mGoTipDesc.SetActive(!this.mGoTipDesc.activeSelf);
        }

        void OnBtnBtnAutoTrigger(GameObject go, PointerEventData data)
        {
            // The toggle goes through UpdateAuto, so turning auto on can still be refused by the
            // play-count check or a failed first start.
            UpdateAuto(!mAuto);
        }

        void OnBtnBtnSpeedTrigger(GameObject go, PointerEventData data)
        {
            UpdateSpeed();
        }


        #region 自动生成代码
        /// <summary>
        /// 时间父节点
        /// </summary>
        protected GameObject mGoTime;
        /// <summary>
        /// 礼包组件
        /// </summary>
        protected GameObject mGoUIBtnGift;
        /// <summary>
        /// 属性组件
        /// </summary>
        protected GameObject mGoUIBtnProperty;
        /// <summary>
        /// 角色移动
        /// </summary>
        protected GameObject mGoRoleItem;
        /// <summary>
        /// 移动模型
        /// </summary>
        protected GameObject mGoRole;
        /// <summary>
        /// 操作模型对象
        /// </summary>
        protected GameObject mGoRoleSpine20;
        /// <summary>
        /// 日志tips显示
        /// </summary>
        protected GameObject mGoTipDesc;
        /// <summary>
        /// Dispose时日志模版用的Item
        /// </summary>
        protected GameObject mGoLogItem;
        /// <summary>
        /// 宝箱item
        /// </summary>
        protected GameObject mGoBoxItem;
        /// <summary>
        /// 每日赠礼
        /// </summary>
        protected GameObject mGoDailyGift;
        /// <summary>
        /// 第一个格子
        /// </summary>
        protected GameObject mGoGridItem1;
        protected GameObject mGoLog;
        protected GameObject mGoLogViewport;
        protected GameObject mGoSpMask;
        /// <summary>
        /// 主角特效
        /// </summary>
        protected GameObject mGoFxUiRoleLeaves;
        protected GameObject mGoBgOpen;
        protected GameObject mGoSpLock;
        /// <summary>
        /// 宝箱奖池下面的特效
        /// </summary>
        protected GameObject mUIParticleZong;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTitle;
        /// <summary>
        /// 活动说明
        /// </summary>
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtDesc;
        protected ModelDisplayConfig mModelDisplayConfigRole;
        /// <summary>
        /// 指针动画
        /// </summary>
        protected Tween.TweenRotation mTweenRotationArrow;
        /// <summary>
        /// 跑马灯
        /// </summary>
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextMarqueeName;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageIcon;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextText;
        /// <summary>
        /// 其他奖励数量
        /// </summary>
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtNum;
        protected UnityEngine.UI.Slider mSliderSlider;
        protected ChildGroupController mChildGroupControllerBoxGroup;
        /// <summary>
        /// 钥匙
        /// </summary>
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageIcon1;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageIcon5;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTimeTxt;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageBG;
        protected ChildGroupController mChildGroupLog;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextMarqueeText;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextNum;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextNum5;
        protected UIAnimation mUIAnimationIcon;
        protected GameObject mBtnInfo;
        protected GameObject mEventTriggerListenerBtnRandomReward;
        protected GameObject mEventTriggerListenerBtnOpen1;
        protected GameObject mEventTriggerListenerBtnOpen5;
        protected GameObject mBtnBtnLogList;
        protected GameObject mBtnSpecialTickets;
        protected GameObject mBtnBtnAuto;
        protected GameObject mBtnBtnSpeed;
        /// <summary>
        /// Resolves every node and component by full path under the window root and wires the click
        /// handlers; each path must match the prefab hierarchy for its field to be set.
        /// </summary>
        protected void OnAutoLoad()
        {
            mGoTime = this.GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = this.GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = this.GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoRoleItem = this.GameObject.FindByFullPath("Root/Animation/Middle/RoleItem");
            mGoRole = this.GameObject.FindByFullPath("Root/Animation/Middle/RoleItem/Role");
            mGoRoleSpine20 = this.GameObject.FindByFullPath("Root/Animation/Middle/RoleItem/Role/Role_Spine_20");
            mGoTipDesc = this.GameObject.FindByFullPath("Root/Animation/Log/BtnLogList/TipDesc");
            mGoLogItem = this.GameObject.FindByFullPath("Root/Animation/Log/BtnLogList/TipDesc/List/View/Content/LogItem");
            mGoBoxItem = this.GameObject.FindByFullPath("Root/Animation/OtherReward/Detailed/BoxGroup/Item");
            mGoDailyGift = this.GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGoGridItem1 = this.GameObject.FindByFullPath("Root/Animation/Middle/GridGroup/1");
            mGoLog = this.GameObject.FindByFullPath("Root/Animation/Log");
            mGoLogViewport = this.GameObject.FindByFullPath("Root/Animation/Log/LogViewport");
            mGoSpMask = this.GameObject.FindByFullPath("Root/Sp_Mask");
            mGoFxUiRoleLeaves = this.GameObject.FindByFullPath("Root/Animation/Middle/RoleItem/Role/Fx_Ui_Role_Leaves");
            mGoBgOpen = this.GameObject.FindByFullPath("Root/BtnAuto/Bg_open");
            mGoSpLock = this.GameObject.FindByFullPath("Root/BtnAuto/sp_lock");
            mUIParticleZong = this.GameObject.FindByFullPath("Root/Animation/OtherReward/Detailed/Slider/Fill Area/Fx_Ui_FillArea");
            mGARBEZOTextTxtTitle = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTxtDesc = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_desc");
            mModelDisplayConfigRole = this.GameObject.GetComponent<ModelDisplayConfig>("Root/Animation/Middle/RoleItem/Role");
            mTweenRotationArrow = this.GameObject.GetComponent<Tween.TweenRotation>("Root/Animation/Middle/Compass/1/Arrow");
            mGARBEZOTextMarqueeName = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Log/LogViewport/MarqueeText/MarqueeName");
            mGARBEZOImageIcon = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/SpecialTickets/icon");
            mGARBEZOTextText = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/SpecialTickets/Counts/Text");
            mGARBEZOTextTxtNum = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/OtherReward/txt _num");
            mSliderSlider = this.GameObject.GetComponent<UnityEngine.UI.Slider>("Root/Animation/OtherReward/Detailed/Slider");
            mChildGroupControllerBoxGroup = this.GameObject.GetComponent<ChildGroupController>("Root/Animation/OtherReward/Detailed/BoxGroup");
            mGARBEZOImageIcon1 = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/Bottom/BtnOpen1/Cost/Icon");
            mGARBEZOImageIcon5 = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/Bottom/BtnOpen5/Cost/Icon");
            mGARBEZOTextTimeTxt = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Time/txt");
            mGARBEZOImageBG = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/BG");
            mChildGroupLog = this.GameObject.GetComponent<ChildGroupController>("Root/Animation/Log/BtnLogList/TipDesc/List/View/Content");
            mGARBEZOTextMarqueeText = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Log/LogViewport/MarqueeText");
            mGARBEZOTextNum = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Bottom/BtnOpen1/Cost/Num");
            mGARBEZOTextNum5 = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Bottom/BtnOpen5/Cost/Num");
            mUIAnimationIcon = this.GameObject.GetComponent<UIAnimation>("Root/Animation/BtnRandomReward/Icon");
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject,"Root/Animation/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject,"Root/Animation/BtnRandomReward", OnEventTriggerListenerBtnRandomRewardTrigger, out mEventTriggerListenerBtnRandomReward);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject,"Root/Animation/Bottom/BtnOpen1", OnEventTriggerListenerBtnOpen1Trigger, out mEventTriggerListenerBtnOpen1);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject,"Root/Animation/Bottom/BtnOpen5", OnEventTriggerListenerBtnOpen5Trigger, out mEventTriggerListenerBtnOpen5);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject,"Root/Animation/Log/BtnLogList", OnBtnBtnLogListTrigger, out mBtnBtnLogList);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject,"Root/Animation/SpecialTickets", OnBtnSpecialTicketsTrigger, out mBtnSpecialTickets);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject,"Root/BtnAuto", OnBtnBtnAutoTrigger, out mBtnBtnAuto);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject,"Root/BtnSpeed", OnBtnBtnSpeedTrigger, out mBtnBtnSpeed);
        }

        /// <summary>
        /// Wraps one board tile: the GridItem node holds the tile's visuals and state, and the Role
        /// child is the anchor the walking role moves to; show and hide are forwarded to the inner
        /// GridItem.
        /// </summary>
        [UINodeDescribe(typeof(UIActvVoyage), "Root/Animation/Middle/GridGroup/1")]
        class UIGridItem : UIWidget
        {

            int mIndex;

            int mTreasureIndex;

            long mActivityId;

            ActivityVoyageLandInfo mIsLandInfo;

            private GridItem mGridItem;
            protected GameObject mGoGridItem;
            protected GameObject mGoRole;
            protected GARBEZO.UI.GARBEZOImage mGARBEZOImageLv;
            protected UnityEngine.UI.Slider mSliderTimeSlider;
            protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtLv;
            protected override void OnLoad()
            {
                OnAutoLoad();
                mGridItem = new GridItem(mGoGridItem);
            }

            protected override void OnShow()
            {
                base.OnShow();
                mGridItem.Show();
            }

            protected override void OnHide()
            {
                base.OnHide();
                mGridItem.Hide();
            }

            /// <summary>
            /// Shows the widget if it was hidden, for example by the window's OnHidden, then stores
            /// the tile number, treasure index and island info and passes them on to GridItem.
            /// </summary>
            public void BindData(long activityId, int index, int treasureIndex, ActivityVoyageLandInfo isLandInfo)
            {
                if (!IsActive)
                {
                    Show();
                }
                mActivityId = activityId;
                mIndex = index;
                mTreasureIndex = treasureIndex;
                mIsLandInfo = isLandInfo;
                RefreshView();
            }

            void RefreshView()
            {
                //状态数据
                mGridItem.BindData(this.mActivityId, this.mIndex, this.mTreasureIndex, this.mIsLandInfo);
            }

            public void PlayUIParticle()
            {
                this.mGridItem.PlayUIParticle();
            }
            public UIGridItem() { }

            /// <summary>
            /// Wraps an existing tile node; the window's OnLoad builds one of these for each of the
            /// 24 tiles.
            /// </summary>
            public UIGridItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoGridItem
            {
                get { return mGoGridItem; }
            }

            public GameObject GoRole
            {
                get { return mGoRole; }
            }

            public GARBEZO.UI.GARBEZOImage GARBEZOImageLv
            {
                get { return mGARBEZOImageLv; }
            }

            public UnityEngine.UI.Slider SliderTimeSlider
            {
                get { return mSliderTimeSlider; }
            }

            public GARBEZO.UI.GARBEZOText GARBEZOTextTxtLv
            {
                get { return mGARBEZOTextTxtLv; }
            }

            private void OnAutoLoad()
            {
                mGoGridItem = this.GameObject.FindByFullPath("GridItem");
                mGoRole = this.GameObject.FindByFullPath("Role");
                mGARBEZOImageLv = this.mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("GridItem/root/Lv");
                mSliderTimeSlider = this.mGo.GetComponent<UnityEngine.UI.Slider>("GridItem/root/Lv/TimeSlider");
                mGARBEZOTextTxtLv = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("GridItem/root/Lv/txt_lv");

            }
        }

        /// <summary>
        /// One milestone box: it shows its reward, the play count it needs and whether it was
        /// received; clicking claims it when ActivityMeta allows and shows a reward tip otherwise.
        /// </summary>
        [UINodeDescribe(typeof(UIActvVoyage), "Root/Animation/OtherReward/Detailed/BoxGroup/Item")]
        class UIBoxItem : UIWidget
        {
            long mActivityID;

            int mSubActivityID;
            /// <summary>
            /// 领取标识
            /// </summary>
            protected GameObject mGoReceive;
            protected ItemUnitView mItemUnitViewUIItemTemplate;
            protected GARBEZO.UI.GARBEZOText mGARBEZOTextNum;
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
            /// Adds the activity red point for this box, then fills the icon, the received mark and
            /// the NeedTime label from the other-reward config.
            /// </summary>
            public void BindData(long activityID, int subActivityID)
            {
                mGo.AddRedPoint(RedPointType.Activity, activityID, subActivityID);

                mActivityID = activityID;
                mSubActivityID = subActivityID;
                var mCfg = CActvVoyageOtherReward.I(mSubActivityID);
                mItemUnitViewUIItemTemplate.Refresh(mCfg.RewardID);
                //是否领取
                mGoReceive.SetActive(G.Player.GetMeta<ActivityMeta>().GetSubActivityReceived(mActivityID, mSubActivityID));
                //所需数量
                mGARBEZOTextNum.text = UIHelper.ThreeDigitsCommaSeparated(mCfg.NeedTime);
            }

            /// <summary>
            /// Only the matching activity and sub-activity pair updates the received mark.
            /// </summary>
            void OnRefreshSubActivityUI(long activityID, int subActivityID)
            {
                if (activityID != mActivityID || mSubActivityID != subActivityID) return;
                //是否领取
                mGoReceive.SetActive(G.Player.GetMeta<ActivityMeta>().GetSubActivityReceived(mActivityID, mSubActivityID));
            }

            /// <summary>
            /// A claim result is passed to CheckErrorCode; when claiming is not allowed, the bubble
            /// tip previews the box's RewardID, anchored to the icon with a downward arrow.
            /// </summary>
            void OnBtnIconTrigger(ItemUnitView itemUnitView)
            {
                var meta = G.Player.GetMeta<ActivityMeta>();
                var checkCodeReward = meta
                .CheckCanReceiveActivityReward(mActivityID, mSubActivityID);
                if (checkCodeReward == ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.CheckErrorCode(meta.ReceiveActivityReward(mActivityID, mSubActivityID));
                }
                else
                {
                    var otherRewardCfg = CActvVoyageOtherReward.I(mSubActivityID);
                    var recTrans = itemUnitView.iconImage.transform as RectTransform;
                    WndMgr.Show<UIBubbleTip>(new BubbleTipData { title = "", arrowDir = ArrowDir.Down, rectTransform = recTrans, rewardID = otherRewardCfg.RewardID });
                }

            }
            public UIBoxItem() { }

            public UIBoxItem(GameObject go)
            {
                GameObject = go;
            }

            /// <summary>
            /// 领取标识
            /// </summary>
            public GameObject GoReceive
            {
                get { return mGoReceive; }
            }

            public ItemUnitView ItemUnitViewUIItemTemplate
            {
                get { return mItemUnitViewUIItemTemplate; }
            }

            public GARBEZO.UI.GARBEZOText GARBEZOTextNum
            {
                get { return mGARBEZOTextNum; }
            }

            private void OnAutoLoad()
            {
                mGoReceive = this.mGo.FindByFullPath("Receive");
                mItemUnitViewUIItemTemplate = this.mGo.GetComponent<ItemUnitView>("UIItemTemplate");
                mGARBEZOTextNum = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Num");

            }
        }

        /// <summary>
        /// One row of the best-record list, filled by the window's BindLogItemData.
        /// </summary>
        [UINodeDescribe(typeof(UIActvVoyage), "Root/Animation/Log/BtnLogList/TipDesc/List/View/Content/LogItem")]
        class UILogItem : UIWidget
        {
            protected GARBEZO.UI.GARBEZOText mGARBEZOTextLogItem;
            protected GARBEZO.UI.GARBEZOText mGARBEZOTextLogName;
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// The name label is filled from the player's cached info first, and the row text is
            /// built in the callback from that name, the item's localised name and the formatted
            /// count; a missing item config leaves the row text as it was.
            /// </summary>
            public void BindData(ServerActivityVoyageBestRecordItem serverBestRecord)
            {
                UIHelper.ShowPlayerBasicCacheInfo<GARBEZO.UI.GARBEZOText>(serverBestRecord.playerId, mGARBEZOTextLogName, null, null, null, "", true, (cache) =>
                {
                    var itemCfg = CItem.I(serverBestRecord.itemCfgId);
                    if (itemCfg != null)
                    {
                        var itemName = LocalizationMgr.Get(itemCfg.Name);
                        mGARBEZOTextLogItem.text = LocalizationMgr.Format("Text_Actv_Super_Reward_tips", mGARBEZOTextLogName.text, itemName, UIHelper.ThreeDigitsCommaSeparated(serverBestRecord.num));
                    }
                });
            }

            public UILogItem() { }

            public UILogItem(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZO.UI.GARBEZOText GARBEZOTextLogItem
            {
                get { return mGARBEZOTextLogItem; }
            }

            public GARBEZO.UI.GARBEZOText GARBEZOTextLogName
            {
                get { return mGARBEZOTextLogName; }
            }

            private void OnAutoLoad()
            {
                mGARBEZOTextLogItem = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("");
                mGARBEZOTextLogName = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("LogName");

            }
        }
        #endregion
    }
}
