/*
 * Shows a window of level rewards in one of two modes. Goal-reward mode takes its levels from the
 * idle-level config and checks them against FishingMeta. Activity mode takes the fishing progress
 * reward levels of one activity from ActivityMeta. OnShown copies the mode and activity id from
 * Data, builds the sorted level list, picks the row to scroll to and sets the claim-all button.
 * The vertical loop scroll then calls ProviderLevelData so each UILevelItem row binds one level
 * and fills its own horizontal list of reward previews. The window and every row listen for the
 * same two events, so claims re-evaluate the claim-all button and the per-row button states.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Endow;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Logic;

namespace UI
{
    [UIDescribeAttribute("Assets/Res/UI/Prefab/Activity/UIActvIdleReward.prefab", nameof(UILayer.Window), UILabel.NONE)]
    [GameCommon.IdentifierAttribute(1915268486)]
    public class UIActvIdleReward : UIBase<UIActvIdleRewardData>
    {
        /// <summary>
        /// Copied from Data in OnShown. It picks goal-reward mode (idle-level config plus
        /// FishingMeta) or activity-progress mode for every later refresh, row binding and claim.
        /// </summary>
        private bool mIsGoalReward;
        /// <summary>
        /// Copied from Data in OnShown so OnRefreshSubActivityUI can ignore events raised for other
        /// activities.
        /// </summary>
        private long mActivityID;

        protected override void OnLoad()
        {
            // Must run first, because Create below reads mLoopVerticalScrollRectPageReward and
            // mGoItem, which OnAutoLoad resolves.
            this.OnAutoLoad();

            // The scroll recycles mGoItem as UILevelItem rows and asks ProviderLevelData to bind
            // each visible index.
            LoopScrollFactory.Create<UILevelItem>(this.mLoopVerticalScrollRectPageReward,
                this.mGoItem,
                this.ProviderLevelData);
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // Both handlers are registered with this as owner, so the single UnregisterEvent(this)
            // below removes both.
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnRefreshSubActivityUI,
                this.OnRefreshSubActivityUI, this);
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.GetFishingGoalReward,
                this.GetFishingGoalReward, this);
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnShown()
        {
            base.OnShown();
			
            // Cached in fields because the event handlers and the claim-all button run later and
            // read these instead of Data.
            this.mActivityID = this.Data.ActivityID;
            this.mIsGoalReward = this.Data.IsGoalReward;

            this.mGoTitleIdle.SetActive(this.mIsGoalReward);
            this.mGoTitle.SetActive(!this.mIsGoalReward);

            // Cleared before refilling; without this, showing the window again would append a
            // second copy of every level.
            this.mLevelItemDatas.Clear();
            // position is the row to scroll to and stays -1 when every reward is claimed.
            // hasAvailable means some unclaimed reward exists. hasReceived ends true only when the
            // first unclaimed level is already finished.
            var position = -1;
            var hasAvailable = false;
            var hasReceived = false;
            if (this.mIsGoalReward)
            {
                var fishingMeta = G.Player.GetMeta<Entity.Player.FishingMeta>();
                // Config keys are sorted ascending so the scan meets the lowest unclaimed level
                // first.
                this.mLevelItemDatas.AddRange(CIdleLevel.Instance.GoalRewarddLevels.Keys);
                this.mLevelItemDatas.Sort();

                // realPos is advanced before the null-config skip, so it always equals the list
                // index even when a level has no config.
                int realPos = -1;
                foreach (var level in this.mLevelItemDatas)
                {
                    ++realPos;
                    var idleLevelCfg = CIdleLevel.I(level);
                    if (idleLevelCfg == null)
                        continue;
                    // Finished means the player's FinishLevel has reached the config Number, not
                    // the key itself.
                    var isLevelFinished = fishingMeta.FinishLevel >= idleLevelCfg.Number;

                    if (fishingMeta.CheckGoalRewardClaimed(level))
                        continue;

                    // The loop stops at the first unclaimed level, so only that level is judged.
                    // Example: levels [10,20,30] with 10 claimed gives position 1. If 20 is
                    // finished, both flags are true and the button is active; if not, only
                    // hasAvailable is true and the button is gray.
                    if (position < 0)
                        position = realPos;

                    hasAvailable = true;

                    if (!isLevelFinished)
                        break;

                    position = realPos;
                    hasReceived = true;
                    break;
                }

                // The tips line always shows the player's current FinishLevel in goal mode.
                this.mGARBEZOTextLevelTips.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Idle_Actv_Sever_Level",
                    G.Player.GetMeta<Entity.Player.FishingMeta>().FinishLevel);
            }
            else
            {
                var activityMeta = G.Player.GetMeta<ActivityMeta>();
                var activityItem = activityMeta.GetActivityData(this.Data.ActivityID);
                // Without activity data this returns before the claim-all button and scroll count
                // are touched, so they keep their previous state.
                if (activityItem == null)
                    return;
                // Guarantees fishingData exists, because the tips text below reads its
                // finishLevel.
                activityItem.fishingData ??= new();
                var rewardLevels = activityMeta.GetActivityFishingProgressRewardLevels(this.Data.ActivityID);
                mLevelItemDatas.AddRange(rewardLevels);
                this.mLevelItemDatas.Sort();

                int realPos = -1;
                foreach (var level in mLevelItemDatas)
                {
                    ++realPos;
                    // Each level maps to a progress id. A level counts as finished only if that id
                    // has an entry flagged finished, so a missing entry counts as not finished.
                    var progress = activityMeta.GetActivityFishingProgressId(this.mActivityID, level);
                    var hasProgress = activityItem.finishProgressItems.TryGetValue(progress, out var progressItem);
                    var isLevelFinished = hasProgress && progressItem.finished;
                    if (activityMeta.CheckActivityProgressReceived(this.mActivityID, progress))
                        continue;

                    if (position < 0)
                        position = realPos;

                    hasAvailable = true;

                    if (!isLevelFinished)
                        break;

                    position = realPos;
                    hasReceived = true;
                    break;
                }

                // Sent on each show of activity mode, after the scan.
                activityMeta.ReqPullActivityFishingFinishLevelPlayers(this.Data.ActivityID);

                this.mGARBEZOTextLevelTips.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Idle_Actv_Sever_Level",
                    activityItem.fishingData.finishLevel);
            }

            // Active whenever any reward is unclaimed, but gray unless the lowest unclaimed one is
            // already finished and so claimable.
            this.mBtnUIBtnAll.SetActive(hasAvailable || hasReceived);
            this.mBtnUIBtnAll.SetGray(!hasReceived);

            // The count covers every level, claimed ones included. RefreshCells then jumps to the
            // row chosen above.
            mLoopVerticalScrollRectPageReward.totalCount = this.mLevelItemDatas.Count;
            mLoopVerticalScrollRectPageReward.RefreshCells(position);
        }

        /// <summary>
        /// The int argument is ignored; only the activity id decides whether to refresh.
        /// </summary>
        private void OnRefreshSubActivityUI(long activityId, int a)
        {
            if (activityId != this.mActivityID)
                return;
            // Refreshes only the claim-all button, because rows handle the same event themselves.
            this.RefreshAllButton();
        }

        /// <summary>
        /// The id is ignored here; any goal-reward claim re-evaluates the button, but only in goal
        /// mode.
        /// </summary>
        private void GetFishingGoalReward(int id)
        {
            if (!this.mIsGoalReward)
                return;
            this.RefreshAllButton();
        }

        /// <summary>
        /// Repeats OnShown's scan without tracking a scroll position. It rebuilds mLevelItemDatas
        /// in place, and that is the same list ProviderLevelData indexes.
        /// </summary>
        private void RefreshAllButton()
        {
            var hasAvailable = false;
            var hasReceived = false;

            if (this.mIsGoalReward)
            {
                var fishingMeta = G.Player.GetMeta<Entity.Player.FishingMeta>();
                this.mLevelItemDatas.Clear();
                this.mLevelItemDatas.AddRange(CIdleLevel.Instance.GoalRewarddLevels.Keys);
                this.mLevelItemDatas.Sort();

                foreach (var level in this.mLevelItemDatas)
                {
                    var idleLevelCfg = CIdleLevel.I(level);
                    if (idleLevelCfg == null)
                        continue;
                    var isLevelFinished = fishingMeta.FinishLevel >= idleLevelCfg.Number;

                    if (fishingMeta.CheckGoalRewardClaimed(level))
                        continue;

                    hasAvailable = true;

                    if (!isLevelFinished)
                        break;

                    hasReceived = true;
                    break;
                }

                this.mGARBEZOTextLevelTips.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Idle_Actv_Sever_Level",
                    G.Player.GetMeta<Entity.Player.FishingMeta>().FinishLevel);
            }
            else
            {
                var activityMeta = G.Player.GetMeta<ActivityMeta>();
                var activityItem = activityMeta.GetActivityData(this.Data.ActivityID);
                // Returns with the button untouched when the activity has no data.
                if (activityItem == null)
                    return;
                activityItem.fishingData ??= new();
                var rewardLevels = activityMeta.GetActivityFishingProgressRewardLevels(this.Data.ActivityID);
                this.mLevelItemDatas.Clear();
                mLevelItemDatas.AddRange(rewardLevels);
                this.mLevelItemDatas.Sort();

                foreach (var level in mLevelItemDatas)
                {
                    var progress = activityMeta.GetActivityFishingProgressId(this.mActivityID, level);
                    var hasProgress = activityItem.finishProgressItems.TryGetValue(progress, out var progressItem);
                    var isLevelFinished = hasProgress && progressItem.finished;
                    if (activityMeta.CheckActivityProgressReceived(this.mActivityID, progress))
                        continue;

                    hasAvailable = true;

                    if (!isLevelFinished)
                        break;

                    hasReceived = true;
                    break;
                }
            }

            // Uses the same rule as OnShown: hidden when all rewards are claimed, and gray when
            // the lowest unclaimed one is unfinished.
            this.mBtnUIBtnAll.SetActive(hasAvailable || hasReceived);
            this.mBtnUIBtnAll.SetGray(!hasReceived);
        }

        private void ProviderLevelData(UILevelItem item, int index)
        {
            // Indices outside the list are ignored, so a stale scroll index cannot throw.
            if (index >= this.mLevelItemDatas.Count || index < 0)
            {
                return;
            }

            // Each row receives the mode and activity id along with its level, because rows look
            // up their own state.
            item.BindData(this.Data.ActivityID, this.mLevelItemDatas[index],
                this.mIsGoalReward);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            this.CloseSelf();
        }

        /// <summary>
        /// Claims all rewards through FishingMeta in goal mode, or through ActivityMeta for
        /// mActivityID otherwise. Nothing here redraws the UI; redrawing relies on the registered
        /// event handlers. Only a non-success code shows a tip.
        /// </summary>
        private void OnBtnUIBtnAllTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (this.mIsGoalReward)
            {
                var code = G.Player.GetMeta<Entity.Player.FishingMeta>().ClaimedAllGoalReward();
                if (code != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(code);
                }
                return;
            }

            var errorCode = G.Player.GetMeta<ActivityMeta>().ReceiveActivityAllProgressReward(this.mActivityID);

            if (errorCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }

        /// <summary>
        /// These are resolved from the prefab by OnAutoLoad.
        /// </summary>
        protected GameObject mGoItem;
        protected GameObject mGoTitleIdle;
        protected GameObject mGoTitle;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectPageReward;
        protected GARBEZOText mGARBEZOTextLevelTips;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnUIBtnAll;
        
        /// <summary>
        /// One reward row. Its node path is the same Item object the vertical scroll recycles.
        /// </summary>
        [UINodeDescribeAttribute(typeof(UIActvIdleReward), "Animation/Content/Loop Vertical Scroll Rect/Viewport/Content/Item")]
        private class UILevelItem : UIWidget
        {
            public UILevelItem()
            {
            }
			
            /// <summary>
            /// Wraps an existing row object directly.
            /// </summary>
            public UILevelItem(GameObject go)
            {
                this.GameObject = go;
            }
            public GameObject GoAvailable => this.mGoAvailable;
            public GameObject GoNotAvailable => this.mGoNotAvailable;
            public GameObject GoReceived => this.mGoReceived;
            public GameObject GoUIItemTemplate => this.mGoUIItemTemplate;
            public GARBEZOText GARBEZOTextLevel => this.mGARBEZOTextLevel;
            public LoopHorizontalScrollRect LoopHorizontalScrollRectRewardList => this.mLoopHorizontalScrollRectRewardList;
            public GameObject BtnUIBtnUse => this.mBtnUIBtnUse;

            protected override void OnLoad()
            {
                this.OnAutoLoad();
                
                // Each row hosts its own horizontal loop scroll of reward previews, which
                // ProvideItemData fills from mEndowItemDatas.
                LoopScrollFactory.Create<UIItemTemplate>(this.mLoopHorizontalScrollRectRewardList,
                    this.mGoUIItemTemplate,
                    this.ProvideItemData);
            }
            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // Rows subscribe too, so their Available/Received state updates after claims
                // without rebinding.
                GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnRefreshSubActivityUI,
                    this.OnRefreshSubActivityUI, this);
                GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.GetFishingGoalReward,
                    this.GetFishingGoalReward, this);
            }
            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Stores the keys before calling RefreshButton, which reads them.
            /// </summary>
            public void BindData(long activityId, int level, bool isGoalReward)
            {
                this.mActivityID = activityId;
                this.mLevel = level;
                this.mIsGoalReward = isGoalReward;
                
                this.RefreshButton();

                if (isGoalReward)
                {
                    // A missing config gives pool 0 and level text int.MaxValue. A pool id of 0
                    // leaves the preview list empty.
                    var rewardPoolId = CIdleLevel.I(level)?.GoalReward ?? 0;
                    this.mGARBEZOTextLevel.text = (CIdleLevel.I(level)?.Number ?? int.MaxValue).ToString();
                    this.mEndowItemDatas.Clear();
                    if (rewardPoolId > 0)
                    {
                        this.mEndowItemDatas.AddRange(
                            EndowHelper.GetPreviewEndowItems(rewardPoolId, false));
                    }
                }
                else
                {
                    this.mGARBEZOTextLevel.text = level.ToString();
                    // A missing CActvIdle config looks up group 0. Inside the group, a level with
                    // no entry gets pool 0 from GetValueOrDefault.
                    if (CActvIdleLvReward.Instance.GroupInfos.TryGetValue(
                        CActvIdle.I(G.Player.GetMeta<ActivityMeta>().GetContentId(this.mActivityID))?.RewardGroup ?? 0,
                        out var infos))
                    {
                        var rewardPoolId = infos.Level2Reward.GetValueOrDefault(this.mLevel);
                        // Clearing happens only when the group is found; otherwise mEndowItemDatas
                        // keeps the items from this row's previous binding.
                        this.mEndowItemDatas.Clear();
                        this.mEndowItemDatas.AddRange(
                            EndowHelper.GetPreviewEndowItems(rewardPoolId, false));
                    }
                }

                // Resizes the horizontal list to the current previews and redraws it.
                this.mLoopHorizontalScrollRectRewardList.totalCount = this.mEndowItemDatas.Count;
                this.mLoopHorizontalScrollRectRewardList.RefreshCells(true);
            }

            /// <summary>
            /// Shows exactly one of three states: NotAvailable when unfinished, Received when
            /// finished and claimed, Available when finished and unclaimed. The use button sits
            /// inside Available.
            /// </summary>
            public void RefreshButton()
            {
                var isLevelFinished = false;
                var hasReceived = false;
                if (this.mIsGoalReward)
                {
                    var fishingMeta = G.Player.GetMeta<Entity.Player.FishingMeta>();
                    // The int.MaxValue fallback makes a level with no config always count as
                    // unfinished.
                    isLevelFinished = (CIdleLevel.I(this.mLevel)?.Number ?? int.MaxValue) <= fishingMeta.FinishLevel;
                    hasReceived = fishingMeta.CheckGoalRewardClaimed(this.mLevel);
                    this.mGoNotAvailable.SetActive(!isLevelFinished);

                    this.mGoReceived.SetActive(isLevelFinished & hasReceived);
                    this.mGoAvailable.SetActive(isLevelFinished && !hasReceived);
                }
                else
                {
                    var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(this.mActivityID);
                    // Without activity data the state objects keep whatever they last showed.
                    if (activityItem == null)
                        return;
                    var progress = G.Player.GetMeta<ActivityMeta>().GetActivityFishingProgressId(this.mActivityID, this.mLevel);
                    var hasProgress = activityItem.finishProgressItems.TryGetValue(progress, out var progressItem);
                    isLevelFinished = hasProgress && progressItem.finished;
                    hasReceived = G.Player.GetMeta<ActivityMeta>().CheckActivityProgressReceived(this.mActivityID, progress);
                    this.mGoNotAvailable.SetActive(!isLevelFinished);

                    this.mGoReceived.SetActive(isLevelFinished & hasReceived);
                    this.mGoAvailable.SetActive(isLevelFinished && !hasReceived);
                }
            }

            private void ProvideItemData(UIItemTemplate model, int index)
            {
                // Indices outside the preview list are ignored.
                if (index >= this.mEndowItemDatas.Count || index < 0)
                {
                    return;
                }

                model.ItemUnitView.Refresh(this.mEndowItemDatas[index]);
            }

            private void OnRefreshSubActivityUI(long activityId, int a)
            {
                if (activityId != this.mActivityID)
                    return;
                this.RefreshButton();
            }

            /// <summary>
            /// An id of 0 refreshes every goal row, as after claiming all; any other id refreshes
            /// only the row with that level. For example, id 20 updates just the level-20 row.
            /// </summary>
            private void GetFishingGoalReward(int id)
            {
                if (!this.mIsGoalReward || (this.mLevel != id && id != 0))
                    return;
                this.RefreshButton();
            }

            private void OnActivityFishingFinishLevelPlayers(long activityId)
            {
                if (activityId != this.mActivityID)
                    return;
                this.RefreshButton();
            }

            /// <summary>
            /// Claims this row's reward only. In activity mode the level is first converted to its
            /// progress id; failures show an error tip.
            /// </summary>
            private void OnBtnUIBtnUseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                if (this.mIsGoalReward)
                {
                    var code = G.Player.GetMeta<Entity.Player.FishingMeta>().ClaimedGoalReward(this.mLevel);
                    if (code != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                    {
                        UIHelper.PopErrCodeTips(code);
                    }
                    return;
                }
                var errorCode = G.Player.GetMeta<ActivityMeta>().ReceiveActivityProgressReward(this.mActivityID, G.Player.GetMeta<ActivityMeta>().GetActivityFishingProgressId(this.mActivityID, this.mLevel));

                if (errorCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                }
            }

            /// <summary>
            /// These default to activity mode with no activity until BindData sets them.
            /// </summary>
            private bool mIsGoalReward = false;
            private long mActivityID = 0L;
            private int mLevel;
            /// <summary>
            /// Holds the preview items for this row and is reused across bindings as the row is
            /// recycled.
            /// </summary>
            private System.Collections.Generic.List<alteria.EndowItemData> mEndowItemDatas = new();
            private GameObject mGoAvailable;
            private GameObject mGoNotAvailable;
            private GameObject mGoReceived;
            private GameObject mGoUIItemTemplate;
            private GARBEZOText mGARBEZOTextLevel;
            private LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;
            private GameObject mBtnUIBtnUse;
            private void OnAutoLoad()
            {
                // Paths are relative to the row object.
                this.mGoAvailable = mGo.FindByFullPath("Btn/Available");
                this.mGoNotAvailable = mGo.FindByFullPath("Btn/NotAvailable");
                this.mGoReceived = mGo.FindByFullPath("Btn/Received");
                this.mGoUIItemTemplate = mGo.FindByFullPath("RewardList/View/UIItemTemplate");
                this.mGARBEZOTextLevel = mGo.GetComponent<GARBEZOText>("NeedLevel/Level");
                this.mLoopHorizontalScrollRectRewardList = mGo.GetComponent<LoopHorizontalScrollRect>("RewardList");
                // The use button lives under Available, so it is visible only when the reward is
                // claimable.
                this.mBtnUIBtnUse = mGo.FindByFullPath("Btn/Available/UIBtnUse");

                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.mBtnUIBtnUse,
                    this.OnBtnUIBtnUseTrigger,
                    false);
            }
        }
        /// <summary>
        /// Resolves the window's nodes and wires the close and claim-all buttons. The out
        /// parameters capture the button objects.
        /// </summary>
        private void OnAutoLoad()
        {
            this.mGoItem = this.GameObject.FindByFullPath("Animation/Content/Loop Vertical Scroll Rect/Viewport/Content/Item");
            this.mGoTitleIdle = this.GameObject.FindByFullPath("Animation/TitleIdle");
            this.mGoTitle = this.GameObject.FindByFullPath("Animation/Title");
            this.mLoopVerticalScrollRectPageReward = this.GameObject.GetComponent<LoopVerticalScrollRect>("Animation/Content/Loop Vertical Scroll Rect");
            this.mGARBEZOTextLevelTips = this.GameObject.GetComponent<GARBEZOText>("Animation/Content/LevelTips");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Animation/btn_close",
                this.OnBtnBtnCloseTrigger,
                out this.mBtnBtnClose);

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Animation/Content/UIBtnAll",
                this.OnBtnUIBtnAllTrigger,
                out this.mBtnUIBtnAll);
        }
        
        /// <summary>
        /// The sorted level keys shared by OnShown, RefreshAllButton and ProviderLevelData.
        /// </summary>
        private List<int> mLevelItemDatas = new();
    }
}
