/*
 * One level row of the score battle-pass list, built by the window's scroll factory and reused for
 * different levels. BindData stores the activity id, the shared level list and this row's index.
 * RefreshView then marks the level finished or not, records its received mask, fills the progress
 * bar and sizes the free, advance and super reward groups. Finished and the received mask are
 * written back into the shared entry, which the window reads when choosing where to scroll. Each
 * reward group calls BindBattlePassRwdScoreItem with an index into the item list cached for its
 * tier in mEndowItems.
 */
using alteria;
using Cysharp.Text;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameEvent;
using Logic;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public partial class UIActvBattlePassScore
    {
        [UINodeDescribe(typeof(UIActvBattlePassScore), "Root/Animation/Content/List/View/Content/BattlePassItem")]
        class UIBattlePassScoreItem : UIWidget
        {
            long mActivityId;
            private int mIndex;
            /// <summary>
            /// The same list object the window refills. Rows never copy entries, so the window sees
            /// writes made here.
            /// </summary>
            private List<UISubActivityData> mSubActivityDatas;

            protected override void OnLoad()
            {
                OnAutoLoad();
                // Each group calls its binder with a child index. That index must be below the
                // count passed to RefreshChildCount in RefreshView.
                mChildGroupFree.AddRefreshBarEvent<BattlePassRwdItem>(BindFreeItemData);
                mChildGroupAdvance.AddRefreshBarEvent<BattlePassRwdItem>(BindAdvanceItemData);
                mChildGroupSuper.AddRefreshBarEvent<BattlePassRwdItem>(BindSuperItemData);
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();

                // Rows listen independently of the window, so a score or claim change for this
                // activity also redraws the visible rows.
                EventMgr.I.RegisterEvent<long, long, long>(TEventType.OnUpdateActivityProgressScore, OnUpdateActivityProgressScore, this);
                EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            }

            protected override void UnregisterEvent()
            {
                // Handlers are removed before the base unregister runs.
                EventMgr.I.UnregisterEvent(this);
                base.UnregisterEvent();
            }

            private void OnRefreshSubActivityUI(long activityId, int subActivityId)
            {
                if (activityId != mActivityId)
                    return;

                RefreshView();
            }

            private void OnUpdateActivityProgressScore(long activityId, long score, long oldScore)
            {
                if (activityId != mActivityId)
                    return;

                RefreshView();
            }

            public void BindData(long activityId, List<UISubActivityData> subActivityDatas, int index)
            {
                mActivityId = activityId;
                mIndex = index;
                mSubActivityDatas = subActivityDatas;
                var bIsFirst = index == 0;
                // The advance column shows only when the content config lists more than one pack.
                // A missing config hides it.
                var reachedAdsRewardList = CBattlePassScore.I(G.Player.GetMeta<ActivityMeta>().GetContentId(mActivityId))?.Pack;
                mGoAdvancePack.SetActive(reachedAdsRewardList != null ? reachedAdsRewardList.Count > 1 : false);
                // The first row shows the short slider and hides the full one.
                mPassSlider.gameObject.SetActive(!bIsFirst);
                mSliderShort.gameObject.SetActive(bIsFirst);
                RefreshView();
            }

            void RefreshView()
            {
                // BindData must run first, since mSubActivityDatas is null until then.
                var db = mSubActivityDatas[mIndex];
                var meta = G.Player.GetMeta<ActivityMeta>();
                var activityItem = meta.GetActivityData(mActivityId);
                if (activityItem == null)
                    return;

                // The default pass data matches the window's: purchased mask 1.
                activityItem.battlePassScoreData ??= new ActivityBattlePassScoreData() { purchased = 1 };
                var isFinished = meta.CheckSubActivityFinished(mActivityId, db.SubActivityId);
                // An unfinished level reports a received mask of 0, whatever receivedIds holds.
                var receivedValue = 0;
                if (isFinished)
                    receivedValue = activityItem.battlePassScoreData.receivedIds.GetValueOrDefault(db.SubActivityId, 0);
                // Written back to the shared entry so that the window's scroll-target search sees
                // it.
                db.Finished = isFinished;
                db.BattlePassScoreReceived = receivedValue;
                // The previous row's UpgradeTotalCount is subtracted as the score at which this
                // level starts. For the first row it is 0.
                var lastLevelProgress = 0;
                if (mIndex > 0)
                {
                    var lastLevel = CBattlePassScoreReward.I(mSubActivityDatas[mIndex - 1].SubActivityId);
                    if (lastLevel != null)
                        lastLevelProgress = lastLevel.UpgradeTotalCount;
                }

                var cfg = CBattlePassScoreReward.I(db.SubActivityId);
                // Without a reward config the row keeps its old slider, texts and rewards,
                // although Finished and the received mask were already updated.
                if (cfg == null)
                    return;

                var progress = meta.GetActivityProgressScore(mActivityId);
                // Example: a previous threshold of 100, this threshold 250 and a score of 180 give
                // a total of 150 and progress of 80, a bar at about 0.53. A score of 300 clamps to
                // 150 (full bar). A score of 50 gives -50, which clamps to 0.
                db.TotalProgress = cfg.UpgradeTotalCount - lastLevelProgress;
                db.Progress = progress - lastLevelProgress;

                if (db.Progress > db.TotalProgress)
                    db.Progress = db.TotalProgress;
                else if (db.Progress < 0)
                    db.Progress = 0;

                // A span of zero or less counts as complete, which also avoids dividing by zero.
                mPassSlider.value = db.TotalProgress <= 0 ? 1 : (float)db.Progress / db.TotalProgress;
                mSliderShort.value = mPassSlider.value;

                mGoNotReached.SetActive(!db.Finished);
                mGoReached.SetActive(db.Finished);

                mReachedGARBEZOTextTxt.text = $"{cfg.Level}";
                mNotReachedGARBEZOTextTxt.text = $"{cfg.Level}";

                var freeItems = EndowHelper.GetPreviewEndowItems(cfg.FreeReward);
                // The binders read these cached lists by index, so each list is stored before its
                // group is resized.
                mEndowItems[ActivityBattlePassScoreRewardType.Free] = freeItems;
                mChildGroupFree.RefreshChildCount(freeItems.Count);

                // The advance list and group change only when the activity config has an advance
                // tier. Otherwise the entry left by an earlier bind stays as is.
                if (ActivityUtils.CheckBattlePassScoreHasAdvance(activityItem.cfgID))
                {
                    var advanceItems = EndowHelper.GetPreviewEndowItems(cfg.AdvanceReward);
                    mEndowItems[ActivityBattlePassScoreRewardType.AdvancePack] = advanceItems;
                    mChildGroupAdvance.RefreshChildCount(advanceItems?.Count ?? 0);
                }

                var superItems = EndowHelper.GetPreviewEndowItems(cfg.SuperReward);
                mEndowItems[ActivityBattlePassScoreRewardType.SuperPack] = superItems;
                mChildGroupSuper.RefreshChildCount(superItems.Count);
            }

            /// <summary>
            /// Reward items per tier for the level currently bound, replaced on each refresh.
            /// </summary>
            Dictionary<ActivityBattlePassScoreRewardType, IReadOnlyList<alteria.EndowItemData>> mEndowItems = new();

            void BindFreeItemData(int index, BattlePassRwdItem model)
            {
                BindBattlePassRwdScoreItem(index, model, ActivityBattlePassScoreRewardType.Free);
            }

            void BindAdvanceItemData(int index, BattlePassRwdItem model)
            {
                BindBattlePassRwdScoreItem(index, model, ActivityBattlePassScoreRewardType.AdvancePack);
            }

            void BindSuperItemData(int index, BattlePassRwdItem model)
            {
                BindBattlePassRwdScoreItem(index, model, ActivityBattlePassScoreRewardType.SuperPack);
            }

            /// <summary>
            /// Takes the tier's cached list, falling back to an empty list when the tier is absent.
            /// It passes the item at index, together with this row's shared entry, to the reward
            /// cell.
            /// </summary>
            void BindBattlePassRwdScoreItem(int index, BattlePassRwdItem model, ActivityBattlePassScoreRewardType type)
            {
                model.BindDataBattlePassScore(mActivityId, mSubActivityDatas[mIndex], mEndowItems.GetValueOrDefault(type, new List<alteria.EndowItemData>())[index], type);
            }

            #region Automatic field search

            private GameObject mGoAdvancePack;
            private GameObject mGoBattlePassRwdScoreItem;
            private GameObject mGoEffect;
            private GameObject mGoNotReached;
            private GameObject mGoReached;
            private GameObject mGoLock;
            private GameObject mGoReceive;
            private GameObject mGoDouble;

            private ChildGroupController mChildGroupAdvance;
            private ChildGroupController mChildGroupFree;
            private ChildGroupController mChildGroupSuper;
            private GARBEZOText mNotReachedGARBEZOTextTxt;
            private GARBEZOText mReachedGARBEZOTextTxt;
            private Slider mPassSlider;
            private Slider mSliderShort;
            private ItemUnitView mItemUnitView;

            /// <summary>
            /// Finds nodes by paths relative to this row. It runs first in OnLoad because the child
            /// groups are used right after it.
            /// </summary>
            void OnAutoLoad()
            {
                mGoAdvancePack = mGo.FindByFullPath("Content/AdvancePack");
                mGoBattlePassRwdScoreItem = mGo.FindByFullPath("Template/BattlePassRwdItem");
                mGoEffect = mGo.FindByFullPath("Template/BattlePassRwdItem/Effect");
                mGoNotReached = mGo.FindByFullPath("Slider/Level/NotReached");
                mGoReached = mGo.FindByFullPath("Slider/Level/Reached");

                mGoLock = mGo.FindByFullPath("Template/BattlePassRwdItem/Lock");
                mGoReceive = mGo.FindByFullPath("Template/BattlePassRwdItem/Receive");
                mGoDouble = mGo.FindByFullPath("Template/BattlePassRwdItem/Double");

                mChildGroupAdvance = mGo.GetComponent<ChildGroupController>("Content/AdvancePack/Root");
                mChildGroupFree = mGo.GetComponent<ChildGroupController>("Content/Free/Root");
                mChildGroupSuper = mGo.GetComponent<ChildGroupController>("Content/SuperPack/Root");
                mNotReachedGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("Slider/Level/NotReached/Txt");
                mReachedGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("Slider/Level/Reached/Txt");
                mPassSlider = mGo.GetComponent<Slider>("Slider/Slider");
                mSliderShort = mGo.GetComponent<Slider>("Slider/SliderShort");
                mItemUnitView = mGo.GetComponent<ItemUnitView>("Template/BattlePassRwdItem/UIItemTemplate");

            }
            public UIBattlePassScoreItem()
            {
            }

            /// <summary>
            /// Wraps an existing node as the row's GameObject.
            /// </summary>
            public UIBattlePassScoreItem(GameObject go)
            {
                GameObject = go;
            }
            public GameObject GoAdvancePack
            {
                get { return mGoAdvancePack; }
            }

            public GameObject GoBattlePassRwdScoreItem
            {
                get { return mGoBattlePassRwdScoreItem; }
            }

            public GameObject GoEffect
            {
                get { return mGoEffect; }
            }

            public GameObject GoNotReached
            {
                get { return mGoNotReached; }
            }

            public GameObject GoReached
            {
                get { return mGoReached; }
            }

            public GameObject GoLock
            {
                get { return mGoLock; }
            }

            public GameObject GoReceive
            {
                get { return mGoReceive; }
            }

            public GameObject GoDouble
            {
                get { return mGoDouble; }
            }

            public ChildGroupController ChildGroupAdvance
            {
                get { return mChildGroupAdvance; }
            }

            public ChildGroupController ChildGroupFree
            {
                get { return mChildGroupFree; }
            }

            public ChildGroupController ChildGroupSuper
            {
                get { return mChildGroupSuper; }
            }

            public GARBEZOText NotReachedGARBEZOTextTxt
            {
                get { return mNotReachedGARBEZOTextTxt; }
            }

            public GARBEZOText ReachedGARBEZOTextTxt
            {
                get { return mReachedGARBEZOTextTxt; }
            }

            public Slider PassSlider
            {
                get { return mPassSlider; }
            }

            public Slider SliderShort
            {
                get { return mSliderShort; }
            }

            public ItemUnitView ItemUnitView
            {
                get { return mItemUnitView; }
            }

            #endregion
        }
    }
}
