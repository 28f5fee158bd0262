/*
 * Base class for activity trigger conditions: each subclass handles one activity type and reads
 * the player's activity data through ActivityMeta. Init must run first, because it stores the
 * player, the trigger type and the config ids, and only then calls the OnInit hook. Start and
 * Destroy wrap the OnStart and OnDestroy hooks, and Destroy clears the player afterwards. The
 * public virtual callbacks (level change, day update, activity start and end, union changes) are
 * empty here, so subclasses override only the ones they need. Shared helpers resolve content ids,
 * check whether all sub-activities are finished, and build the data for the rank UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using alteria;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using UI;

namespace GameCommon.Activity
{
    public abstract class ActivityTriggerConditionBase : IActivityTriggerCondition, IScannable
    {
        /// <summary>
        /// Set by Init and cleared by Destroy. Master dereferences it without a null check, so
        /// Master and ActivityIds only work between those two calls.
        /// </summary>
        private ClientPlayer mPlayer;

        /// <summary>
        /// Re-queried from ActivityMeta on every enumeration, so each loop sees the activities of
        /// this TriggerType as they are at that moment.
        /// </summary>
        protected IEnumerable<long> ActivityIds => Master.GetActivityIdsByType(TriggerType);

        public int TriggerType { get; private set; }
        protected IReadOnlyList<int> ActivityCfgIds { get; private set; }
        protected ActivityMeta Master => mPlayer.GetMeta<ActivityMeta>();

        // 根据不同需求刷新
        // 只针对数据刷新 不负责网络
        // 通过Player的事件通知 判断更新时机
        // 区分 PlayerLevel / DayUpdate

        public abstract IReadOnlyList<int> GetReward(long activityId, int subActivityId);
        public abstract int GetTotalSubActivityCount(int cfgId);

        /// <summary>
        /// 检查所有子活动是否达成 该接口需要和GM保持一致（比如重置数据）
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        public abstract bool CheckAllSubActivityFinished(long activityId);

        public abstract Type GetActivityUIType();
        public abstract void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas);
        
        public abstract IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds);

        /// <summary>
        /// Returns the EventMgr singleton, so subclasses get the event manager without holding a
        /// reference to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected IEventMgr GetEventMgr()
        {
            return EventMgr.I;
        }

        /// <summary>
        /// Fields are assigned before OnInit, so an override can already use Master, TriggerType
        /// and ActivityCfgIds.
        /// </summary>
        public virtual void Init(ClientPlayer player, int type, IReadOnlyList<int> cfgIds)
        {
            mPlayer = player;
            TriggerType = type;
            ActivityCfgIds = cfgIds;

            OnInit();
        }

        public virtual void OnDayUpdate(int dayPassed, long now)
        {
        }

        protected virtual void OnInit()
        {
        }

        /// <summary>
        /// Unlike Master, this uses ?. and returns null after Destroy instead of throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected T GetMeta<T>() where T : class, IPlayerMeta
        {
            return mPlayer?.GetMeta<T>();
        }

        /// <summary>
        /// 玩家等级变化
        /// </summary>
        /// <param name="oldLevel"></param>
        /// <param name="newLevel"></param>
        public virtual void OnPlayerLevelChanged(int oldLevel, int newLevel)
        {
        }

        public virtual void OnFunctionStateChange(int functionID, bool unlock)
        {
        }

        public void Start(long now)
        {
            OnStart(now);
        }

        protected virtual void OnStart(long now)
        {
        }

        /// <summary>
        /// OnDestroy runs while the player is still set, so subclass cleanup can still reach the
        /// player's meta data.
        /// </summary>
        public void Destroy()
        {
            OnDestroy();
            mPlayer = null;
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnActivityEnd(long activityId, int cfgId)
        {
        }

        /// <summary>
        /// Returns 0 when the activity has no config, and callers then fail their content lookups
        /// and take their "no content" path.
        /// </summary>
        protected int GetContentId(long activityId)
        {
            var cfg = Master.GetActivityCfg(activityId);
            return cfg?.ContentID ?? 0;
        }

        /// <summary>
        /// Missing activity data and the allSubActivityFinished flag both count as finished.
        /// Otherwise the finished sub-item and progress-item counts must equal the expected counts
        /// exactly, and every one of those entries must be marked received. Example:
        /// subActivityCount 5 with 5 received sub-items and no progress items gives true, but 4
        /// sub-items, or 5 with one unreceived, gives false.
        /// </summary>
        protected bool CheckAllSubActivityFinishedBase(long activityId, int subActivityCount, int progressCount = 0)
        {
            var item = Master.GetActivityData(activityId);
            if (item == null)
            {
                return true;
            }

            if (item.allSubActivityFinished)
            {
                return true;
            }

            if (item.finishSubItems.Count != subActivityCount)
            {
                return false;
            }
            
            if (item.finishProgressItems.Count != progressCount)
            {
                return false;
            }

            if (item.finishSubItems.All(subItem => subItem.Value.received)
                && item.finishProgressItems.All(subItem => subItem.Value.received))
            {
                return true;
            }

            return false;
        }

        public virtual bool CheckNeedShowTip()
        {
            return true;
        }

        public virtual void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        public virtual IReadOnlyList<int> GetProgressReward(int progressId)
        {
            return null;
        }

        public virtual int GetFinishSubActivityProgressScore(int subActivityId)
        {
            return 0;
        }

        /// <summary>
        /// Returns without calling the hook when the item is null, its config is missing, or the
        /// config's MailID is 0, so subclasses only handle activities that have a mail id.
        /// </summary>
        public void UpdateUnclaimedRewardProgressScore(ActivityItem item, long progressScore)
        {
            if (item == null)
            {
                return;
            }

            var cfg = CActvOnline.I(item.cfgID);
            if (cfg == null || cfg.MailID == 0)
            {
                return;
            }
            OnUpdateUnclaimedRewardProgressScore(item, progressScore);
        }

        /// <summary>
        /// Subclasses that can reach this path are expected to override it; the default only logs
        /// an error with the ids and the score.
        /// </summary>
        protected virtual void OnUpdateUnclaimedRewardProgressScore(ActivityItem item, long progressScore)
        {
            D.I?.Error($"OnUpdateUnclaimedRewardProgressScore not implemented: {item.activityId} {item.cfgID} {progressScore}");
        }

        public virtual IReadOnlyList<int> GetPrivilegeIds(int subActivityId)
        {
            return null;
        }

        /// <summary>
        /// 更新公会相关活动数据信息，用于同个公会活动数据同步
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="unionActivityItemInfo"></param>
        public virtual void UpdateUnionActivityInfo(long activityId, UnionActivityItemInfo unionActivityItemInfo)
        {
        }

        public virtual void QuitUnion(long activityId)
        {
        }

        public virtual void AddUnion(long activityId)
        {
        }

        public virtual Type GetEndActivityUIType()
        {
            return typeof(UIActvEndShowMain);
        }

        public virtual Type GetActivityRankUIType()
        {
            return typeof(UIWorldTrendRank);
        }

        public virtual string GetSubActivityDesc(long activityId, int subActivityId)
        {
            return string.Empty;
        }

        /// <summary>
        /// The UI type comes from the virtual GetActivityRankUIType, and the payload class is
        /// chosen to match it. Returns (null, null) when the activity has no config.
        /// </summary>
        public virtual (Type, UIData) GetActivityRank(long activityId, params object[] args)
        {
            var activityCfg = Master.GetActivityCfg(activityId);
            if (activityCfg == null)
            {
                return (null, null);
            }

            var rankId = activityCfg.RankID;
            var rankUIType = GetActivityRankUIType();
            if (rankUIType == typeof(UIActvKingRoadRank))
            {
                int groupId = 0;
                // An optional first argument is read as the group id and cast to int; without
                // arguments the group id stays 0.
                if (args.Length > 0)
                {
                    groupId = (int)args[0];
                }

                return (rankUIType, new UIActvKingRoadRankData()
                {
                    ActivityID = activityId,
                    CfgID = activityCfg.ID,
                    GroupID = groupId,
                });
            }
            // UIRank gets the extended data class. Every other type falls through to plain
            // UIRankData, with the activity id used as the rank id.
            if (rankUIType == typeof(UIRank))
            {
                return (rankUIType, new UIRankDataEx()
                {
                    RankType = rankId,
                    RankID = activityId,
                    ActivityID = activityId,
                    ActivityType = activityCfg.ActvType,
                });
            }
            return (rankUIType, new UIRankData()
            {
                RankType = rankId,
                RankID = activityId,
                ActivityID = activityId,
                ActivityType = activityCfg.ActvType,
            });
        }
    }
}
