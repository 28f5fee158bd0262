/*
 * Thin adapter between the player's data and the TimeCycleManager singleton, which tracks when
 * configured timed cycles start and end per sea area. After post-init it initializes the manager
 * with the account creation time, server open time and known sea-area open times, and relays the
 * manager's start and end callbacks as game events. Every query maps the config ID and sea area
 * into one combined ID through NewCfgID before asking the manager, and the time queries treat a
 * now of -1 as the current game time. Sea-area open times pushed by the server are stored in Data
 * and passed on to the manager.
 */
using System.Collections.Generic;
using alteria;
using DataModel;
using GameCommon;
using GameCommon.Const;
using GameEvent;
using UnityEngine;
using Utils;

namespace Logic
{
    [Order(-997)]
    [Name("timecycle")]
    public sealed class TimeCycleMeta : PlayerMetaBase<TimeCycleData>
    {
        public override void OnPostInit()
        {
            base.OnPostInit();
            // Debug builds reset ClockManager before the cycle manager is initialized.
            if (GARBEZO.AppInfos.IsDebug)
            {
                ClockManager.Instance.Reset();
            }

            // BasicMeta must already be available here, since its creation and server open times
            // seed the manager.
            var basic = GetMeta<BasicMeta>();
            long createTime = basic.CreateTime;
            long serverBeginTime = basic.ServerOpenTime;
            TimeCycleManager.Instance.Init(createTime, serverBeginTime, Data.seaAreaOpenTimes);
            TimeCycleManager.Instance.OnTimeStartEvent += OnTimeStartEvent;
            TimeCycleManager.Instance.OnTimeEndEvent += OnTimeEndEvent;
        }

        public override void OnDestroy()
        {
            // Handlers are removed before TimeCycleManager.Destroy so the destroyed instance keeps
            // no references to this meta.
            TimeCycleManager.Instance.OnTimeStartEvent -= OnTimeStartEvent;
            TimeCycleManager.Instance.OnTimeEndEvent -= OnTimeEndEvent;
            TimeCycleManager.Destroy();
            base.OnDestroy();
        }

        public long GetStartTime(int cfgId, int seaArea = 0)
        {
            cfgId = NewCfgID(cfgId, seaArea);
            return TimeCycleManager.Instance.GetStartTime(cfgId);
        }
        
        public long GetEndTime(int cfgId, int seaArea = 0)
        {
            cfgId = NewCfgID(cfgId, seaArea);
            return TimeCycleManager.Instance.GetEndTime(cfgId);
        }
        
        public long GetLastFireStartTime(int cfgID, long now = -1, int seaArea = 0)
        {
            cfgID = NewCfgID(cfgID, seaArea);
            now = now == -1 ? GameTime.Time : now;
            return TimeCycleManager.Instance.GetLastFireStartTime(cfgID, now);
        }

        public long GetLastFireEndTime(int cfgID, long now = -1, int seaArea = 0)
        {
            cfgID = NewCfgID(cfgID, seaArea);
            now = now == -1 ? GameTime.Time : now;
            return TimeCycleManager.Instance.GetLastFireEndTime(cfgID, now);
        }

        public long GetNextFireStartTime(int cfgID, long now = -1, int seaArea = 0)
        {
            now = now == -1 ? GameTime.Time : now;
            cfgID = NewCfgID(cfgID, seaArea);
            return TimeCycleManager.Instance.GetNextFireStartTime(cfgID, now);
        }
        
        /// <summary>
        /// 获得下一个结束时间
        /// </summary>
        public long GetNextFireEndTime(int cfgID, long now = -1, int seaArea = 0)
        {
            cfgID = NewCfgID(cfgID, seaArea);
            now = now == -1 ? GameTime.Time : now;
            return TimeCycleManager.Instance.GetNextFireEndTime(cfgID, now);
        }

        void OnTimeStartEvent(int cfgID, int seaArea, long startTime, long endTime)
        {
            // The event arguments put the sea area before the config ID, the reverse of this
            // callback's parameter order; listeners must read them in the event's order.
            EventMgr.I.FireEvent(TEventType.OnTimeCycleStart, seaArea, cfgID, startTime, endTime);
        }

        void OnTimeEndEvent(int cfgID, int seaArea, long endTime)
        {
            EventMgr.I.FireEvent(TEventType.OnTimeCycleEnd, seaArea, cfgID, endTime);
        }

        /// <summary>
        /// 海域开启时间
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        void OnUpdateSeaAreaOpenTimeNtf(UpdateSeaAreaOpenTimeNtf ntf)
        {
            // Data is updated before the manager is told, so SeaAreaOpenTime already returns the
            // new value when the manager reacts.
            Data.seaAreaOpenTimes[(int)ntf.seaArea] = ntf.openTime;
            TimeCycleManager.Instance.OnSeaAreaOpened((int)ntf.seaArea, ntf.openTime);
        }
        
        /// <summary>
        /// 活动是否开启
        /// </summary>
        public bool IsTimeCycleOpen(int cfgID, int seaArea = 0)
        {
            cfgID = NewCfgID(cfgID, seaArea);
            return TimeCycleManager.Instance.IsOpen(cfgID);
        }

        private int NewCfgID(int cfgID, int seaArea = 0)
        {
            // A sea area of 0 means the player's origin sea area from BasicMeta.
            seaArea = seaArea == 0 ? (int)GetMeta<BasicMeta>().OriginSeaArea : seaArea;
            return TimeCycleConst.NewSeaAreaTimeCfgID(seaArea, cfgID);
        }
        
        /// <summary>
        /// 海域的开启时间
        /// </summary>
        public long SeaAreaOpenTime(int seaArea)
        {
            // Returns 0 for a sea area with no recorded open time.
            return Data.seaAreaOpenTimes.GetValueOrDefault(seaArea);
        }
    }
}
