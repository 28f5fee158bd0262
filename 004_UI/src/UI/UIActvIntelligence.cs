/*
 * Displays a staged task activity window. OnShown takes the activity id and config id from the
 * window data. RefreshView then finds the stage config through the activity's content id, fills
 * the header widgets and passes each stage's end time to the stage tabs. Picking a tab stores
 * mStageId, and ShowStageInfo rebuilds mSubActivityDatas and the stage countdown; the looping
 * scroll list reads its rows from that list through BindTaskUnitData. The two registered events,
 * filtered by activity id, redraw either just the list or the whole view.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvIntelligence.prefab", "Window")]
    [Identifier(-444394654)]
    public class UIActvIntelligence : UIBase<UIActivityData>
    {

        /// <summary>
        /// Runtime id of the shown activity, copied from Data on every show and compared with
        /// incoming event ids.
        /// </summary>
        private long mActivityId;

        /// <summary>
        /// Config id used to look up the CActvOnline entry, whose ContentID selects the stage
        /// config.
        /// </summary>
        private int mActivityCfgId;

        /// <summary>
        /// Stage currently picked in the tabs; it stays at its previous value until
        /// OnStageTabsChange fires.
        /// </summary>
        private int mStageId;

        private StageTabs mStageTabs;

        private Services.Effect.EffectManager.EffectHandler mSpineHandler;

        private UIBtnGift mUIBtnGift;

        private UIBtnProperty mUIBtnProperty;

        private DailyGift mDailyGift;

        /// <summary>
        /// Backing rows for the scroll list: unreceived tasks first, then received ones, each part
        /// sorted by Order. It is reused and cleared on every rebuild.
        /// </summary>
        private readonly List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>();

        #region 自动生成的变量，禁止修改

        protected UnityEngine.GameObject mGoRoleImg;
        protected UnityEngine.GameObject mGoStageTabs;
        protected UnityEngine.GameObject mGoActvTaskTemplate;
        protected UnityEngine.GameObject mGoTime;
        protected UnityEngine.GameObject mGoTitle;
        protected UnityEngine.GameObject mGoUIBtnGift;
        protected UnityEngine.GameObject mGoUIBtnProperty;
        protected UnityEngine.GameObject mGoDailyGift;

        protected EffectDisplay mEffectDisplaySpine;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageRoleImg;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTime;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtStageTime;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageBG;
        protected UnityEngine.GameObject mBtnInfo;

        #endregion


        /// <summary>
        /// OnAutoLoad must run first, because the widget wrappers and the scroll factory below use
        /// the GameObjects it resolves.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            LoopScrollFactory.Create<ActvTaskTemplate>(mLoopVerticalScrollRectList, mGoActvTaskTemplate, BindTaskUnitData);
            mStageTabs = WidgetContainer.AddSingle<StageTabs>(mGoStageTabs);
            mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mStageTabs.CanSelected = true;
            // Removing before adding keeps a single subscription when the window is shown again
            // without being hidden in between.
            mStageTabs.OnStageTabsChange -= OnStageTabsChange;
            mStageTabs.OnStageTabsChange += OnStageTabsChange;
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            RefreshView();
        }

        /// <summary>
        /// Hides the child widgets, drops the tab handler and stops both countdowns so no timer
        /// keeps writing to hidden text.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            mStageTabs.Hide();
            mStageTabs.OnStageTabsChange -= OnStageTabsChange;
            UIHelper.StopTiming(mGARBEZOTextTime);
            UIHelper.StopTiming(mGARBEZOTextTxtStageTime);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnUpdateActivityStage, OnUpdateActivityStage, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // One call removes every event this window registered with the manager.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Returns before touching any widget when the content id has no stage config. It never
        /// fills the task list itself; only OnStageTabsChange and OnRefreshSubActivityUI call
        /// ShowStageInfo.
        /// </summary>
        private void RefreshView()
        {
            var cfg = CActvOnline.I(mActivityCfgId);
            if (!CActvIntelligence.Instance.StageInfos.TryGetValue(cfg.ContentID, out var stageCfg))
            {
                return;
            }

            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Left);
            mDailyGift.Show(mActivityId);

            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG, mBtnInfo, null, mGoTime, null,
                null, null, null, null);
            //处理页签
            var stage = G.Player.GetMeta<ActivityMeta>().GetActivityStage(mActivityId);
            // Maps each stage in StageList to its end time, e.g. stage 2 maps to start time +
            // 172,800,000 ms.
            Dictionary<int, long> endTimes = new();
            foreach (var s in stageCfg.StageList)
            {
                endTimes[s] = GetStageEndTime(s);
            }

            mStageTabs.Show(mActivityId, mActivityCfgId, stage, stageCfg.StageList, endTimes, true);
            // A hero spine is shown only for a positive Hero id.
            if (cfg.Hero > 0)
            {
                UIHelper.ShowHeroSpine(cfg.Hero, mEffectDisplaySpine, mGARBEZOImageRoleImg);
            }
        }

        /// <summary>
        /// Passes true so the scroll list refills from the top for the new stage, instead of only
        /// refreshing visible cells.
        /// </summary>
        private void OnStageTabsChange(int groupId, int index)
        {
            mStageId = groupId;
            ShowStageInfo(true);
        }

        /// <summary>
        /// A task in the displayed stage only needs the list redrawn. A task in another stage, or a
        /// null config, falls through to a full RefreshView.
        /// </summary>
        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }

            var cfg = CActvIntelligence.I(subActivityId);
            // A null config gives a null StageID, which never equals mStageId.
            if (cfg?.StageID == mStageId)
            {
                ShowStageInfo();
                return;
            }

            RefreshView();
        }

        private void OnUpdateActivityStage(long activityId, int stage)
        {
            if (activityId != mActivityId)
            {
                return;
            }

            RefreshView();
        }

        /// <summary>
        /// Rebuilds the countdown and the rows for mStageId, then resizes the scroll list to match
        /// before refreshing its cells.
        /// </summary>
        private void ShowStageInfo(bool refill = false)
        {
            ShowStageTime(mStageId);
            CalcSubActivityData(mStageId);

            mLoopVerticalScrollRectList.totalCount = mSubActivityDatas.Count;
            mLoopVerticalScrollRectList.RefreshCells(refill);
        }

        /// <summary>
        /// Any early return leaves mSubActivityDatas empty, so the list then shows zero rows.
        /// </summary>
        private void CalcSubActivityData(int stage)
        {
            mSubActivityDatas.Clear();
            if (G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId) == null)
            {
                return;
            }

            //根据表h.table上的主题号，读取A_ActvIntelligenceStageInfo表里对应的那个配置
            var cfg = CActvOnline.I(mActivityCfgId);
            if (!CActvIntelligence.Instance.StageInfos.TryGetValue(cfg.ContentID, out var stageCfg))
            {
                return;
            }

            var taskIds = stageCfg.TaskIds[stage];

            var meta = G.Player.GetMeta<ActivityMeta>();
            // The pooled list returns to its pool when this method ends, after AddRange has copied
            // its items into mSubActivityDatas.
            using var _ = ListPool<UISubActivityData>.Get(out var dataReceived);
            foreach (var id in taskIds.Vals)
            {
                var finished = meta.CheckSubActivityFinished(mActivityId, id);
                var received = false;
                // A task is checked for received only after it is finished, so an unfinished task
                // always has Received false.
                if (finished)
                {
                    received = meta.CheckSubActivityReceived(mActivityId, id);
                }

                var activityCfg = CActvIntelligence.I(id);
                var data = new UISubActivityData
                {
                    ActivityId = mActivityId,
                    SubActivityId = id,
                    Finished = finished,
                    Received = received,
                    Rewards = new List<int>
                    {
                        activityCfg.Reward,
                    },
                    Progress = meta.GetSubActivityProgress(mActivityId, id),
                    TotalProgress = activityCfg.Count
                };
                // Received tasks are kept apart so they can be put after all unreceived ones.
                if (received)
                {
                    dataReceived.Add(data);
                }
                else
                {
                    mSubActivityDatas.Add(data);
                }
            }

            //排序
            mSubActivityDatas.Sort((a, b) => -CActvIntelligence.I(a.SubActivityId).Order.CompareTo(CActvIntelligence.I(b.SubActivityId).Order));
            // Both comparisons are negated, so each group is ordered by descending Order.
            dataReceived.Sort((a, b) => -CActvIntelligence.I(a.SubActivityId).Order.CompareTo(CActvIntelligence.I(b.SubActivityId).Order));
            mSubActivityDatas.AddRange(dataReceived);
        }

        /// <summary>
        /// Picks one of three title states from how the shown stage compares with the activity's
        /// current stage.
        /// </summary>
        private void ShowStageTime(int stage)
        {
            var curStage = G.Player.GetMeta<ActivityMeta>().GetActivityStage(mActivityId);
            UIHelper.StopTiming(mGARBEZOTextTxtStageTime);
            mGoTitle.SetActive(true);
            // Hides the title when the stage is already past.
            if (curStage > stage) //已经过了的阶段，不显示时间
            {
                mGoTitle.SetActive(false);
                return;
            }

            // For the current stage, counts down to its end and hides the title when the countdown
            // finishes.
            if (curStage == stage) //进行中剩余时间
            {
                var endTime = GetStageEndTime(stage);
                UIHelper.StartTiming(mGARBEZOTextTxtStageTime, endTime, "Text_Actv_Stage_State_2", onEnd: () => { mGoTitle.SetActive(false); });
                return;
            }

            //未开启的阶段
            var openTime = GetStageEndTime(stage - 1);
            // A future stage opens when the previous one ends. For example, with stage 3 picked
            // while stage 1 is current, it counts down to start time + 2 days.
            UIHelper.StartTiming(mGARBEZOTextTxtStageTime, openTime, "Text_Actv_Stage_State_3", onEnd: () => { mGoTitle.SetActive(false); });
        }

        /// <summary>
        /// Stage n ends n whole days after the activity start time: 24 * 3600 * 1000 is the number
        /// of milliseconds in a day.
        /// </summary>
        private long GetStageEndTime(int stageId)
        {
            var meta = G.Player.GetMeta<ActivityMeta>();
            return meta.GetActivityStartTime(mActivityId) + stageId * 24 * 3600 * 1000;
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        /// <summary>
        /// Ignores an index outside the current row list, so no out-of-range access happens if the
        /// list has shrunk before the scroll view asks for a row.
        /// </summary>
        private void BindTaskUnitData(ActvTaskTemplate unit, int index)
        {
            if (index < 0 || index >= mSubActivityDatas.Count)
            {
                return;
            }

            unit.BindData(mSubActivityDatas[index]);
        }

        /// <summary>
        /// Resolves every widget by its path under the window root, so the prefab hierarchy has to
        /// keep these paths.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoRoleImg = GameObject.FindByFullPath("Root/Role/RoleImg");
            mGoStageTabs = GameObject.FindByFullPath("Root/Animation/StageTabs");
            mGoActvTaskTemplate = GameObject.FindByFullPath("Root/Animation/List/View/ActvTaskTemplate");
            mGoTime = GameObject.FindByFullPath("Root/Top/Time");
            mGoTitle = GameObject.FindByFullPath("Root/Top/Title");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Top/UIBtnProperty");
            mGoDailyGift = GameObject.FindByFullPath("Root/Top/DailyGift");

            mEffectDisplaySpine = GameObject.GetComponent<EffectDisplay>("Root/Role/Spine");
            mGARBEZOImageRoleImg = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Role/RoleImg");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Top/txt_title");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Top/txt_desc");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Top/Time/txt");
            mGARBEZOTextTxtStageTime = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Top/Title/txt_time");
            mLoopVerticalScrollRectList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/List");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/BG");
            // Wires a pointer click on btn_info to show the activity rules and also returns that
            // button's GameObject in mBtnInfo.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Top/btn_info", OnBtnInfoTrigger, out mBtnInfo);
        }
    }
}
