/*
 * The intelligence section of the command room: level and progress, stored-task capacity with a
 * recharge countdown, and a countdown to the next refresh. It also shows task widgets placed on a
 * map, the auto-complete widget, and reward, pack and activity buttons. OnLoad binds nodes,
 * measures the map's half-size for placing tasks, and creates a dictionary of task widgets keyed
 * by task id. These widgets load asynchronously. OnShown fills every section, and registered
 * events keep it current. Task events add or remove widgets and then re-sort them. Troop events
 * refresh march status. Level-up shows a popup and rechecks the auto-complete level gate. Sorting
 * waits for pending widget loads under a token tied to hiding, and OnHidden clears all task
 * widgets.
 */
using System;
using alteria;
using UI;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Threading;
using Cinemachine;
using DG.Tweening;
using GameCommon.Pool;
using GameEvent;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using Cysharp.Threading.Tasks;
using System.Linq;
using Map;
using Utils;

namespace UI
{
    partial class UICommandRoom
    {
        [UINodeDescribe(typeof(UICommandRoom), "Root/Intelligence")]
        class UIIntelligence : UIPart
        {
            /// <summary>
            /// Rule tip id for the illustrate button.
            /// </summary>
            private const int IntelligenceInfoTipId = 4001;
            /// <summary>
            /// Pack id used both as a CPack config id and as a gift id in the pack checks.
            /// </summary>
            private const long IntelligencePackPackId = 19008;

            /// <summary>
            /// Half of the map rect's width and height, computed once in OnLoad and passed to each
            /// task widget's CalcPosition.
            /// </summary>
            private Vector2 mMapRadius;

            /// <summary>
            /// Task widgets keyed by task id, created asynchronously under the map RectTransform.
            /// </summary>
            private UIWidgetAsyncDictionary<long, UIIntelligenceTask> mActiveTasks;

            protected GameObject mGoMap0;
            protected GameObject mGoLevelInfo;
            protected GameObject mGoShowPreviewArrow;
            protected GameObject mGoStorePreviewArrow;
            protected GameObject mGoSupplyPreviewArrow;
            protected GameObject mGoAuto;
            protected Slider mSliderLevel;
            protected GARBEZOText mTextLevel;
            protected GARBEZOText mTextTaskStoreNumTitle;
            protected GARBEZOText mTextTaskSupplyTime;
            protected GARBEZOText mTextRefreshTime;
            protected Slider mSliderProgress;
            protected GARBEZOText mTextProgress;
            protected GARBEZOText mTextCurShowMax;
            protected GARBEZOText mTextNextShowMax;
            protected GARBEZOText mTextCurStoreMax;
            protected GARBEZOText mTextNextStoreMax;
            protected GARBEZOText mTextCurSupplyInterval;
            protected GARBEZOText mTextNextSupplyInterval;
            protected Slider mSliderTaskStoreNum;
            protected GARBEZOText mTextTaskStoreNum;
            protected GameObject mBtnLevel;
            protected GameObject mBtnIllustrate;
            protected GameObject mBtnAddTask;
            protected GameObject mBtnAutoReward;
            protected GameObject mBtnPack;
            protected GameObject mBtnUnderpants;

            /// <summary>
            /// Received and Finished share the top rank of 2. A status missing from this table gets
            /// 0 through GetValueOrDefault in CompareTaskStaus, the same rank as NotStarted.
            /// </summary>
            private readonly Dictionary<int, int> TaskStatusPriority = new()
            {
                { (int)IntelligenceTaskStatus.Received,   2 },
                { (int)IntelligenceTaskStatus.Finished,  2 },
                { (int)IntelligenceTaskStatus.Started, 1 },
                { (int)IntelligenceTaskStatus.NotStarted, 0 }
            };

            /// <summary>
            /// Sorts ascending by status rank, then by local y. For example, two Started tasks at y
            /// 40 and y -10 order as -10, then 40.
            /// </summary>
            private int CompareTaskStaus(UIIntelligenceTask a, UIIntelligenceTask b)
            {
                var aPriority = TaskStatusPriority.GetValueOrDefault((int)a.TaskData.status);
                var bPriority = TaskStatusPriority.GetValueOrDefault((int)b.TaskData.status);

                var priorityResult = aPriority.CompareTo(bPriority);
                if (priorityResult != 0)
                {
                    return priorityResult;
                }

                Vector3 posA = a.Transform.localPosition, posB = b.Transform.localPosition;
                return posA.y.CompareTo(posB.y);
            }

            /// <summary>
            /// Child widget created over the Auto node; TryShowAutoComplete shows or hides it.
            /// </summary>
            AutoComplete mAutoComplete;

            /// <summary>
            /// OnAutoLoad must run first so mGoMap0, mGoAuto and mBtnAutoReward are set. The map
            /// size is read once here, so later changes to the map's rect size are not picked up.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();

                var rt = mGoMap0.GetComponent<RectTransform>();
                var rect = rt.rect;
                mMapRadius = new Vector2(rect.width * 0.5f, rect.height * 0.5f);

                mActiveTasks = WidgetContainer.AddAsyncDictionary<long, UIIntelligenceTask>(rt);
                mAutoComplete = WidgetContainer.AddSingle<AutoComplete>(mGoAuto);
                // Attaches the auto-complete rewards red point to the reward button.
                mBtnAutoReward.AddRedPoint(RedPointType.IntelligenceAutocompleteRewards);
            }


            /// <summary>
            /// The level info panel starts collapsed on each show. The remaining calls rebuild each
            /// section from current meta data.
            /// </summary>
            protected override void OnShown()
            {
                base.OnShown();

                mGoLevelInfo.SetActive(false);
                ShowBasicInfo();
                ShowRefreshTiming();
                ShowTasks();
                TryShowAutoComplete();
                RefreshAutocompleteBtnReward();
                RefreshPack();
                RefreshUnderpants();
            }


            /// <summary>
            /// Removing all task widgets on hide lets ShowTasks rebuild them from scratch on the
            /// next show.
            /// </summary>
            protected override void OnHidden()
            {
                base.OnHidden();
                mActiveTasks.Clear();
            }


            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // The handler receives deleted ids and updated task data in one event.
                EventMgr.I.RegisterEvent<IReadOnlyList<long>, IReadOnlyList<IntelligenceTaskData>>(TEventType.IntelligenceUpdateTask, OnUpdateTask, this);
                EventMgr.I.RegisterEvent(TEventType.IntelligenceBasicInfoChanged, ShowBasicInfo, this);
                EventMgr.I.RegisterEvent<int, int>(TEventType.IntelligenceLevelUp, OnLevelUp, this);
                EventMgr.I.RegisterEvent<IntelligenceTaskData>(TEventType.IntelligenceTaskPosChanged, OnTaskPosChanged, this);
                EventMgr.I.RegisterEvent<long, int, ErrorCode>(TEventType.IntelligenceReceiveTaskReward, OnReceiveTaskReward, this);
                // The three troop events all lead to the same per-widget march-status refresh.
                EventMgr.I.RegisterEvent<long>(TEventType.OnCreateTroop, OnCreateTroop, this);
                EventMgr.I.RegisterEvent<long, TroopState, TroopState>(TEventType.OnTroopBattleStateChange, OnTroopUpdate, this);
                EventMgr.I.RegisterEvent<List<long>>(TEventType.OnRemoveTroop, OnRemoveTroop, this);
                EventMgr.I.RegisterEvent(TEventType.IntelligenceAutocompleteTaskChanged, RefreshAutocompleteBtnReward, this);
                EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
                EventMgr.I.RegisterEvent<int>(TEventType.FunctionUnlockTaskFinished, OnFunctionUnlockTaskFinished, this);
            }


            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }


            /// <summary>
            /// Toggles the level info panel. Opening it re-fills its texts through ShowLevelInfo
            /// each time.
            /// </summary>
            private void OnBtnLevelTrigger(GameObject go, PointerEventData data)
            {
                if (mGoLevelInfo.activeSelf)
                {
                    mGoLevelInfo.SetActive(false);
                    return;
                }

                ShowLevelInfo();
            }


            private void OnBtnIllustrateTrigger(GameObject go, PointerEventData data)
            {
                UIHelper.ShowRuleTips(IntelligenceInfoTipId);
            }


            private void OnBtnAddTaskTrigger(GameObject go, PointerEventData data)
            {
                // Opens the buy window for stored task count as a sub-window of the command room.
                WndMgr.ShowAsSub<UICommandRoom, UIBuyThing>(new UIBuyThingData{thingType = UIBuyThing.ThingType.IntelligenceStoreNum}, true, false);
            }


            private void OnBtnAutoRewardTrigger(GameObject go, PointerEventData data)
            {
                WndMgr.Show<UIIntelligenceAutoPop>();
            }


            /// <summary>
            /// Opens the first activity of the IntelligenceLevelUp type that passes the validity
            /// check. If none passes, the click does nothing.
            /// </summary>
            private void OnBtnUnderpantsTrigger(GameObject go, PointerEventData data)
            {
                var activityMeta = G.Player.GetMeta<ActivityMeta>();
                var activityIds   = activityMeta.GetActivityIdsByType((int)alteria.ActivityType.IntelligenceLevelUp);
                foreach (var activityId in activityIds)
                {
                    if (!activityMeta.CheckActivityIsValid(activityId, (int)alteria.ActivityType.IntelligenceLevelUp))
                        continue;

                    UIHelper.OpenActivityPanel(activityId);
                    break;
                }
            }


            /// <summary>
            /// Conditions are checked again at click time, so a pack that became unavailable since
            /// the last refresh does not open.
            /// </summary>
            private void OnBtnPackTrigger(GameObject go, PointerEventData data)
            {
                if (!CheckCanShowPack())
                {
                    return;
                }
                UIHelper.ShowPackCommon(IntelligencePackPackId);
            }


            /// <summary>
            /// 展示基本信息
            /// </summary>
            private void ShowBasicInfo()
            {
                // The level text is set before the config lookup, so it updates even when the
                // level config is missing. In that case the method logs and returns, leaving the
                // other fields unchanged.
                var intelligenceMeta = G.Player.GetMeta<IntelligenceMeta>();
                mTextLevel.text = LocalizationMgr.Format("Text_Intelligence_Level", intelligenceMeta.Level);

                var curCfg = IntelligenceUtils.GetIntelligenceCfg(intelligenceMeta.Level);
                if (curCfg == null)
                {
                    D.I?.ErrorFormat("Intelligence level cfg not found. level={0}", intelligenceMeta.Level);
                    return;
                }

                // When there is no next-level config, the level is treated as maxed and the slider
                // is full. Otherwise progress is ReceivedNum / LevelUpNum; for example, 30 of 50
                // gives 0.6.
                var upCfg = IntelligenceUtils.GetIntelligenceCfg(intelligenceMeta.Level + 1);
                if (upCfg == null)
                {
                    mSliderLevel.value = 1;
                }
                else
                {
                    var progress = (float)intelligenceMeta.ReceivedNum / curCfg.LevelUpNum;
                    mSliderLevel.value = progress;
                }

                // Derives the current stored task count, plus the time value used below, from the
                // level, the stored count, the last calculation time and the remaining time.
                var info = IntelligenceUtils.CalcStoreTaskInfo(
                    intelligenceMeta.Level,
                    intelligenceMeta.StoreTaskNum,
                    intelligenceMeta.LastCalcStoreTaskNumTime,
                    intelligenceMeta.RemainingStoreTaskNumTime
                );

                mTextTaskStoreNumTitle.text = "Text_Intelligence_Capacity";
                // For example, num 3 with TaskNumMax 10 shows "3/10" and sets the slider to 0.3.
                mTextTaskStoreNum.text = $"{info.num}/{curCfg.TaskNumMax}";
                mSliderTaskStoreNum.value = (float)info.num / curCfg.TaskNumMax;

                // At or above capacity no more tasks accrue, so the recharge countdown is hidden.
                if (info.num >= curCfg.TaskNumMax)
                {
                    mTextTaskSupplyTime.enabled = false;
                }
                else
                {
                    mTextTaskSupplyTime.enabled = true;
                    // Target time is now + interval − info.remainingTime. For example, an interval
                    // of 3600 with remainingTime 1000 counts down 2600. On expiry ShowBasicInfo
                    // runs again and recomputes the count and the next target.
                    var nextTime = GameTime.Time + curCfg.TaskNumAddTime - info.remainingTime;
                    UIHelper.StartTiming(mTextTaskSupplyTime, nextTime, null, null, true, ShowBasicInfo, (long leftTime) =>
                    {
                        var str = UIHelper.GetFormatTime(leftTime);
                        return LocalizationMgr.Get("Text_Intelligence_ChargeTime") + str;
                    });
                }
            }

            /// <summary>
            /// 展示情报任务
            /// </summary>
            private void ShowTasks()
            {
                // Takes the player's tasks minus the excluded task types.
                var infos = Logic.G.Player.GetMeta<IntelligenceMeta>().GetFilteredTasks(IntelligenceUtils.ExcludeFilterTaskTypes);
                var curTime = GameTime.Time;
                foreach (var (taskID, taskData) in infos)
                {
                    var cfg = CIntelligenceTask.I(taskData.cfgID);
                    // Only OpenServerAchieve tasks are filtered by time: one whose destroyTime is
                    // earlier than now is skipped. Tasks of other types, and tasks with no config,
                    // are always added.
                    if (cfg == null || cfg.Type != (int)IntelligenceTaskType.OpenServerAchieve || taskData.destroyTime >= curTime)
                    {
                        UpdateTask(taskData);
                    }
                }
                // Sorting is asynchronous because the UpdateTask calls above only start widget
                // loads.
                SortTaskWidgetsAsync(GetCancellationTokenOnHide()).Forget();
            }

            /// <summary>
            /// 展示等级信息
            /// </summary>
            private void ShowLevelInfo()
            {
                // The current-level column is filled only when the current config exists. The
                // next-level column and arrows are shown only when a next config exists. At max
                // level the progress reads as max, the arrows are hidden and the next-level texts
                // are cleared.
                mGoLevelInfo.SetActive(true);

                var intelligenceMeta = G.Player.GetMeta<IntelligenceMeta>();
                var nextCfg = IntelligenceUtils.GetIntelligenceCfg(intelligenceMeta.Level + 1);
                var curCfg = IntelligenceUtils.GetIntelligenceCfg(intelligenceMeta.Level);
                if (curCfg != null)
                {
                    if (nextCfg != null)
                    {
                        mTextProgress.text = $"{intelligenceMeta.ReceivedNum}/{curCfg.LevelUpNum}";
                        mSliderProgress.value = (float) intelligenceMeta.ReceivedNum / curCfg.LevelUpNum;
                    }
                    else
                    {
                        mTextProgress.text = "Text_Intelligence_Level_Max";
                        mSliderProgress.value = 1;
                    }

                    mTextCurShowMax.text = $"{curCfg.TaskNum}";
                    mTextCurStoreMax.text = $"{curCfg.TaskNumMax}";
                    mTextCurSupplyInterval.text = IntelligenceUtils.FormatChargeTime(curCfg.TaskNumAddTime);
                }

                if (nextCfg != null)
                {
                    mGoShowPreviewArrow.SetActive(true);
                    mGoStorePreviewArrow.SetActive(true);
                    mGoSupplyPreviewArrow.SetActive(true);

                    mTextNextShowMax.text = $"{nextCfg!.TaskNum}";
                    mTextNextStoreMax.text = $"{nextCfg!.TaskNumMax}";
                    mTextNextSupplyInterval.text = IntelligenceUtils.FormatChargeTime(nextCfg!.TaskNumAddTime);
                }
                else
                {
                    mGoShowPreviewArrow.SetActive(false);
                    mGoStorePreviewArrow.SetActive(false);
                    mGoSupplyPreviewArrow.SetActive(false);

                    mTextNextShowMax.text = string.Empty;
                    mTextNextStoreMax.text = string.Empty;
                    mTextNextSupplyInterval.text = string.Empty;
                }
            }

            private void ShowRefreshTiming()
            {
                // Counts down to the next scheduled intelligence refresh. Passing
                // ShowRefreshTiming as the expiry callback makes it schedule the following one
                // when this one ends.
                var nextFireTime = ClockManager.Instance.GetNextFireTime((int)TimerFireType.OnIntelligenceRefresh);
                UIHelper.StartTiming(mTextRefreshTime, nextFireTime, null, null, true, ShowRefreshTiming, (long leftTime) =>
                {
                    var str = UIHelper.GetFormatTime(leftTime);
                    return LocalizationMgr.Get("Text_Intelligence_RefreshTime") + ":" + str;
                });
            }


            /// <summary>
            /// Starts an asynchronous add keyed by task id. The callback receives the widget and
            /// taskData, sets its data and places it within mMapRadius. Loading is cancelled when
            /// the part hides.
            /// </summary>
            private void UpdateTask(IntelligenceTaskData taskData)
            {
                mActiveTasks.TryAddForAsync(taskData.id, (widget, param) =>
                {
                    widget.SetData(param, true);
                    widget.CalcPosition(param, mMapRadius);
                }, taskData, GetCancellationTokenOnHide()).Forget();
            }


            /// <summary>
            /// Deletions are applied before updates, and the widgets are re-sorted after both.
            /// </summary>
            private void OnUpdateTask(IReadOnlyList<long> delTaskIDs, IReadOnlyList<IntelligenceTaskData> updateTasks)
            {
                foreach (var taskID in delTaskIDs)
                {
                    mActiveTasks.Remove(taskID);
                }

                foreach (var taskData in updateTasks)
                {
                    UpdateTask(taskData);
                }
                SortTaskWidgetsAsync(GetCancellationTokenOnHide()).Forget();
            }


            /// <summary>
            /// After the level-up popup is pushed, the auto-complete gate is checked again, since
            /// the new level may reach IntelligenceAutoNeedLevel.
            /// </summary>
            private void OnLevelUp(int oldLevel, int newLevel)
            {
                WndMgr.Push<UIHeroStarUp>(new UIHeroStarUpData
                {
                    dataType = UIHeroStarUpData.DataType.IntelligenceLevelUp,
                    intelligenceLevelUpData = new UIHeroStarUpData.IntelligenceLevelUpData
                    {
                        fromLevel = oldLevel,
                        toLevel = newLevel
                    }
                });
                TryShowAutoComplete();
            }


            /// <summary>
            /// The dialogue opens only when both the task config and its dialogue config exist.
            /// errCode does not affect this.
            /// </summary>
            private void OnReceiveTaskReward(long taskID, int taskCfgID, ErrorCode errCode)
            {
                var cfg = CIntelligenceTask.I(taskCfgID);
                if (cfg == null)
                {
                    return;
                }

                if (CDialogue.I(cfg!.Dialogue) == null)
                {
                    return;
                }

                WndMgr.Push<UINpcDialogue>(new UINpcDialogueData
                {
                    firstDialogueCfgID = cfg.Dialogue
                });
            }


            /// <summary>
            /// Only tasks that already have a widget are moved. A move changes local y, which is
            /// the sort's tie-breaker, so the order is rebuilt.
            /// </summary>
            private void OnTaskPosChanged(IntelligenceTaskData taskData)
            {
                if (!mActiveTasks.TryGetValue(taskData.id, out var widget))
                {
                    return;
                }
                widget.CalcPosition(taskData, mMapRadius);
                SortTaskWidgetsAsync(GetCancellationTokenOnHide()).Forget();
            }


            /// <summary>
            /// Waits for all pending widget loads so the values include every task, then sorts
            /// ascending with CompareTaskStaus. Calling SetAsFirstSibling in that order reverses
            /// it. For example, ranks [0,1,2] end as siblings [2,1,0], so NotStarted tasks are last
            /// and render on top of the others. The pooled list is returned when the method exits.
            /// </summary>
            private async UniTaskVoid SortTaskWidgetsAsync(CancellationToken cancellationToken)
            {
                await mActiveTasks.WaitAllAsync(cancellationToken);

                using var _ = ListPool<UIIntelligenceTask>.Get(out var allList);
                allList.AddRange(mActiveTasks.Values);
                allList.Sort((a,b)=>CompareTaskStaus(a,b));
                allList.ForEach(t=>t.Transform.SetAsFirstSibling());
            }


            /// <summary>
            /// Troop id is unused. Every task widget re-checks its march status, and null entries
            /// are skipped.
            /// </summary>
            private void OnCreateTroop(long troopID)
            {
                foreach (var (id, uiTask) in mActiveTasks)
                {
                    uiTask?.RefreshMarchStatus();
                }
            }


            /// <summary>
            /// The state change is not inspected; every task widget re-checks its march status.
            /// </summary>
            private void OnTroopUpdate(long troopID, TroopState oldState, TroopState newState)
            {
                foreach (var (id, uiTask) in mActiveTasks)
                {
                    uiTask?.RefreshMarchStatus();
                }
            }


            /// <summary>
            /// The removed ids are not inspected; every task widget re-checks its march status.
            /// </summary>
            private void OnRemoveTroop(List<long> ids)
            {
                foreach (var (id, uiTask) in mActiveTasks)
                {
                    uiTask?.RefreshMarchStatus();
                }
            }


            private void RefreshAutocompleteBtnReward()
            {
                // The reward button is shown only while the meta holds at least one auto-complete
                // task config id.
                var isActive = Logic.G.Player.GetMeta<IntelligenceMeta>().AutocompleteTaskCfgIDs.Count > 0;
                mBtnAutoReward.SetActive(isActive);
            }


            private void OnRefreshPackGiftUI(long packID)
            {
                // Pack refresh events for other packs are ignored.
                if (packID == IntelligencePackPackId)
                {
                    RefreshPack();
                }
            }


            /// <summary>
            /// Refreshes the pack button only when the finished task is the pack config's first
            /// trigger parameter, the same task CheckCanShowPack requires.
            /// </summary>
            private void OnFunctionUnlockTaskFinished(int taskId)
            {
                var cfg = CPack.I((int)IntelligencePackPackId);
                if (cfg == null)
                {
                    return;
                }
                if (cfg.TriggerParamVals.FirstOrDefault() != taskId)
                {
                    return;
                }
                
                RefreshPack();
            }


            private void TryShowAutoComplete()
            {
                var player = G.Player;
                var intelligenceMeta = player.GetMeta<IntelligenceMeta>();
                // Below IntelligenceAutoNeedLevel the auto-complete widget is hidden. At or above
                // it, the widget is shown.
                if (intelligenceMeta.Level < CConstCfg.Instance.IntelligenceAutoNeedLevel)
                {
                    mAutoComplete.Hide();
                    return;
                }
                mAutoComplete.Show();
            }


            private void RefreshPack()
            {
                var canShow = CheckCanShowPack();
                mBtnPack.SetActive(canShow);
            }


            /// <summary>
            /// Requires four things in order: the pack config exists; the task in its first trigger
            /// parameter is completed, where FirstOrDefault yields 0 for an empty list; gift info
            /// exists; and the gift has not been purchased.
            /// </summary>
            private bool CheckCanShowPack()
            {
                var packCfg = CPack.I((int)IntelligencePackPackId);
                if (packCfg == null)
                {
                    return false;
                }
                var taskId = packCfg.TriggerParamVals.FirstOrDefault();
                var functionMeta = Logic.G.Player.GetMeta<Logic.FunctionUnlockMeta>();
                if (!functionMeta.IsTaskCompleted(taskId))
                {
                    return false;
                }
                
                var giftMeta = G.Player.GetMeta<GiftMeta>();
                var gift = giftMeta.GetGiftInfoByID(IntelligencePackPackId);
                if (gift == null)
                {
                    return false;
                }
                if (gift.purchaseNum > 0)
                {
                    return false;
                }
                return true;
            }

            private void RefreshUnderpants()
            {
                var activityMeta = G.Player.GetMeta<ActivityMeta>();
                // Zero means no valid activity was found. It hides the button but is still passed
                // to AddRedPoint.
                long validActivityId = 0;

                // Keeps the first activity id of the IntelligenceLevelUp type that passes the
                // validity check, matching the one the click handler opens.
                var activityIds = activityMeta.GetActivityIdsByType((int)alteria.ActivityType.IntelligenceLevelUp);
                foreach (var activityId in activityIds)
                {
                    if (activityMeta.CheckActivityIsValid(activityId, (int)alteria.ActivityType.IntelligenceLevelUp))
                    {
                        validActivityId = activityId;
                        break;
                    }
                }

                mBtnUnderpants.SetActive(validActivityId > 0);
                mBtnUnderpants.AddRedPoint(RedPointType.Activity, validActivityId);
            }


            /// <summary>
            /// Paths are relative to the part's root. The AddListener overload attaches a click
            /// handler at a path and returns the found node through its out parameter.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoMap0 = base.GameObject.FindByFullPath("Map");
                mGoLevelInfo = base.GameObject.FindByFullPath("Top/LevelInfo");
                mGoShowPreviewArrow = base.GameObject.FindByFullPath("Top/LevelInfo/Preview/TaskShowMax/Arrow");
                mGoStorePreviewArrow = base.GameObject.FindByFullPath("Top/LevelInfo/Preview/TaskNumMax/Arrow");
                mGoSupplyPreviewArrow = base.GameObject.FindByFullPath("Top/LevelInfo/Preview/TaskRecoverTime/Arrow");
                mGoAuto = base.GameObject.FindByFullPath("Auto");
                mSliderLevel = base.GameObject.GetComponent<Slider>("Top/Level/Slider");
                mTextLevel = base.GameObject.GetComponent<GARBEZOText>("Top/Level/LevelNum");
                mTextTaskStoreNumTitle = base.GameObject.GetComponent<GARBEZOText>("Top/TaskNum/TaskNum");
                mTextTaskSupplyTime = base.GameObject.GetComponent<GARBEZOText>("Top/TaskNum/TaskTime");
                mTextRefreshTime = base.GameObject.GetComponent<GARBEZOText>("Top/RefreshTime/Txt");
                mSliderProgress = base.GameObject.GetComponent<Slider>("Top/LevelInfo/Schedule/Slider");
                mTextProgress = base.GameObject.GetComponent<GARBEZOText>("Top/LevelInfo/Schedule/Num");
                mTextCurShowMax = base.GameObject.GetComponent<GARBEZOText>("Top/LevelInfo/Preview/TaskShowMax/LeftTxt");
                mTextNextShowMax = base.GameObject.GetComponent<GARBEZOText>("Top/LevelInfo/Preview/TaskShowMax/RightTxt");
                mTextCurStoreMax = base.GameObject.GetComponent<GARBEZOText>("Top/LevelInfo/Preview/TaskNumMax/LeftTxt");
                mTextNextStoreMax = base.GameObject.GetComponent<GARBEZOText>("Top/LevelInfo/Preview/TaskNumMax/RightTxt");
                mTextCurSupplyInterval = base.GameObject.GetComponent<GARBEZOText>("Top/LevelInfo/Preview/TaskRecoverTime/LeftTxt");
                mTextNextSupplyInterval = base.GameObject.GetComponent<GARBEZOText>("Top/LevelInfo/Preview/TaskRecoverTime/RightTxt");
                mSliderTaskStoreNum = base.GameObject.GetComponent<Slider>("Top/TaskNum/TaskNum/Slider");
                mTextTaskStoreNum = base.GameObject.GetComponent<GARBEZOText>("Top/TaskNum/TaskNum/Num");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Top/Level", OnBtnLevelTrigger, out mBtnLevel);
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Top/Level/Illustrate", OnBtnIllustrateTrigger, out mBtnIllustrate);
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Top/TaskNum/AddBtn", OnBtnAddTaskTrigger, out mBtnAddTask);
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "AutoReward", OnBtnAutoRewardTrigger, out mBtnAutoReward);
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Bottom/Pack", OnBtnPackTrigger, out mBtnPack);
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Bottom/Underpants", OnBtnUnderpantsTrigger, out mBtnUnderpants);
            }
        }
    }
}
