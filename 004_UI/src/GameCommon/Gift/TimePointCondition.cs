/*
 * Fires packs when a cycle of the activity named by their first trigger parameter starts, and
 * gives the resulting gift that cycle's start and end time. OnInit groups packs by activity ID and
 * listens to OnTimeCycleStart. The handler records the times per pack, then calls Trigger. Start
 * does nothing here, and eligibility is checked at the current game time.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;

namespace GameCommon.Gift
{
    [GiftTriggerCondition((int)GiftTriggerType.TimePoint, GiftTriggerScopeType.ServerOnly)] // 某时间点
    public class TimePointCondition : GiftTriggerConditionBase
    {
        /// <summary>
        /// Pack config ID to the start time last stored for it by OnTimeCycleStart; mEndTimes holds
        /// the matching end time.
        /// </summary>
        protected Dictionary<int, long> mStartTimes;
        protected Dictionary<int, long> mEndTimes;
        protected Dictionary<int, HashSet<int>> mTimePoints; // 触发条件需要的活动ID(int用来兼容配置表格式) -> packCfgs
        protected override void OnInit()
        {
            mTimePoints = new Dictionary<int, HashSet<int>>();
            mStartTimes = new Dictionary<int, long>();
            mEndTimes = new Dictionary<int, long>();
            foreach (int packCfgID in TriggerCfgIDs)
            {
                int activityID = CPack.I(packCfgID).TriggerParamVals[0];
                if (!mTimePoints.ContainsKey(activityID))
                {
                    mTimePoints[activityID] = new HashSet<int>();
                }
                mTimePoints[activityID].Add(packCfgID);
            }
            
            /*
             * 如果一个时间点触发条件都会实时创建，那要注册的事件会很多比较浪费，但如果不实时创建那么所有的时间点触发条件都需要时刻维护
             从服务器下发的配置表看，有时间点限制的活动都是循环开启的，所以只保留了需要接收活动开始时间的逻辑，因为这最好判断需要的是哪个时间点
             */

            // 接收所有循环开始事件
            GetEventMgr().RegisterEvent<int, int, long, long>(GameEvent.TEventType.OnTimeCycleStart, OnTimeCycleStart, this);
        }

        protected override void OnStart()
        {
            // 活动终止时这个条件还没有创建，所以只能区分是否有活动开启了
        }

        // 这里不是实时创建的TimePointCondition，所以判断条件并完成初始化要放在OnTimeCycleStart中
        private void OnTimeCycleStart(int seaArea, int activityID, long startTime, long endTime)
        {
            // seaArea is not used; packs are matched on activity ID alone.
            if (!mTimePoints.TryGetValue(activityID, out HashSet<int> packCfgIDs))
            {
                return;
            }

            foreach (int packCfgID in packCfgIDs)
            {
                // Times are stored before Trigger so that GetGiftStartEndTime can read them for
                // this pack.
                mStartTimes[packCfgID] = startTime;
                mEndTimes[packCfgID] = endTime;
                Trigger(packCfgID);
            }
        }

        protected override ErrorCode CheckCanTrigger(int cfgID)
        {
            // 时间是过去就算解锁条件变为true，定时器也会处理它
            return Master.CheckGiftPushEligibility(cfgID, GameTime.Time);
        }
        /// <summary>
        /// Reads both dictionaries by key, so OnTimeCycleStart must already have stored times for
        /// cfgID.
        /// </summary>
        protected override (long startTime, long endTime) GetGiftStartEndTime(int cfgID)
        {
            // 发送触发的活动的开始、结束时间
            return (mStartTimes[cfgID], mEndTimes[cfgID]);
        }
    }
}
