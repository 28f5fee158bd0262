/*
 * Holds the player's function-unlock data from the server and answers whether a function is open.
 * It owns a FunctionUnlockEventData that tracks per-limit state, and an expiry queue that re-runs
 * the time-limit checks when a future unlock time arrives. Server notifications update unlock
 * times, finished unlock tasks and the newbie-guide flag. The task notification also fires the
 * event that makes the event data re-check task limits. Queries treat a function with no unit as
 * locked.
 */
using System.Collections.Generic;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Const = GameCommon.Const;

namespace Logic
{
    [Order(-97)]
    [Name("functionunlock")]
    public sealed class FunctionUnlockMeta : PlayerMetaBase<FunctionUnlockData>
    {
        private FunctionUnlockEventData mEventData;
        private ExpireQueue<int> mExpireQueue;

        public override void OnPostInit()
        {
            base.OnPostInit();
            // The queue calls OnHandleExpire when a queued time is reached, which refreshes all
            // time limits rather than only the function whose time expired.
            mExpireQueue = new(OnHandleExpire, G.Timer);
            mEventData = new FunctionUnlockEventData();
            // Init's time-limit check reads Data.unlockedTime back through this meta via
            // IsTimeCycleOpen.
            mEventData.Init();
            var time = GameTime.Time;
            foreach (var u in Data.unlockedTime)
            {
                var t = u.Value;
                // A time that has already passed needs no queue entry, since IsTimeCycleOpen
                // already reports it open.
                if(t <= time) continue;
                mExpireQueue.Put(t, u.Key);
            }
            // The timer is rebuilt once, after all the puts.
            mExpireQueue.RebuildTimer();
        }

        public override void OnDestroy()
        {
            mExpireQueue?.Destroy();
            mExpireQueue = null;
            mEventData?.DeInit();
            mEventData = null;
            base.OnDestroy();
        }

        public long GetFunctionUnlockTime(Const.FunctionType type)
        {
            return Data.unlockedTime.GetValueOrDefault((int)type);
        }

        public long GetFunctionUnlockTime(int type)
        {
            return Data.unlockedTime.GetValueOrDefault(type);
        }
        
        /// <summary>
        /// A function with no unlock time from the server counts as closed for the time limit.
        /// </summary>
        public bool IsTimeCycleOpen(int type)
        {
            if(!Data.unlockedTime.TryGetValue(type, out var unlockTime))
                return false;
            return GameTime.Time >= unlockTime;
        }
        
        /// <summary>是否只是提前预览解锁（未达到解锁时间）</summary>
        public bool IsInPreview(int type)
        {
            if(!Data.unlockedTime.TryGetValue(type, out var unlockTime))
                return false;
            return GameTime.Time < unlockTime;
        }
        
        /// <summary>
        /// functionType:功能类型
        /// tips:只判断功能开启 不弹解锁条件提示
        /// param:额外参数，传入时按条件重新校验
        /// </summary>
        public bool IsUnlock(Const.FunctionType type, bool tips = false, params object[] param)
        {
            // IsLimit returns true when no limit blocks the function, so its result means the
            // function is unlocked.
            return IsLimit(type, tips, Const.FunctionLimitType.Max, out _, param);
        }

        public bool IsUnlock(int functionID, bool tips = false, params object[] param)
        {
            return IsUnlock((Const.FunctionType)functionID, tips, param);
        }

        public string FunctionLockConditionGet(Const.FunctionType type, params object[] param)
        {
            // Empty when the function is unlocked; otherwise the tip for the first failing limit,
            // in config order.
            if(IsLimit(type, false, Const.FunctionLimitType.Max, out Const.FunctionLimitType limitType, param))
                return string.Empty;
            return mEventData.ShowStringGet(type, limitType, param);
        }

        private bool IsLimit(Const.FunctionType type, bool tips, Const.FunctionLimitType endLimit, out Const.FunctionLimitType limitType, params object[] param)
        {
            limitType = Const.FunctionLimitType.None;
            bool isLimit = true;
            FunctionUnlockDataUnit unlockData = mEventData.Get(type);
            // Non-empty arguments force a fresh Verification of each limit instead of reading the
            // cached unit state. IsUnlock with no extra arguments passes an empty array and so
            // reads the cache.
            bool onceVerify = param != null && param.Length > 0;
            if (unlockData != null)
            {
                var limitList = CFunctionUnlock.I((int)type).Types;
                // A function with no configured limits is open, and no tip is shown.
                if(limitList.Count == 0)
                    return true;
                foreach (int limitTypeInt in limitList)
                {
                    Const.FunctionLimitType itemLimitType = (Const.FunctionLimitType)limitTypeInt;
                    // Stops at the first failing limit. Example: with limits [PlayerLevel,
                    // JoinUnion], the level met and no union, limitType becomes JoinUnion and the
                    // method returns false.
                    if (onceVerify ? !mEventData.Verification(type, itemLimitType, param) : !unlockData.LimitStateGet(itemLimitType))
                    {
                        limitType = itemLimitType;
                        isLimit = false;
                        break;
                    }
                }
            }
            else
            {
                // A function with no unit is locked; limitType stays None, which has no tip
                // builder, so no tip appears.
                isLimit = false;
            }
            // The tip is built without the caller's arguments, so Tips_Common returns the raw
            // prompt.
            if (!isLimit & tips)
                mEventData.ShowLimitTip(type, limitType);
            return isLimit;
        }

        public bool IsCompleteNewbieGuide => Data.isCompleteNewbieGuide;

        public void RecordCompleteNewbieGuideReq()
        {
            if (Data.isCompleteNewbieGuide)
                return;

            // The flag is set before sending, so later calls return early and the request is not
            // sent again while the flag holds.
            Data.isCompleteNewbieGuide = true;

            SendGameMsg(new alteria.CompleteNewbieGuideReq());
        }

        [MsgHandler(GameCommon.MsgScopeType.Local)]
        void OnCompleteNewbieGuideAck(alteria.CompleteNewbieGuideAck ack)
        {
            Data.isCompleteNewbieGuide = true;
        }
        
        [MsgHandler(GameCommon.MsgScopeType.Local)]
        void OnUpdateFunctionUnlockNtf(alteria.UpdateFunctionUnlockNtf ntf)
        {
            var time = GameTime.Time;
            List<int> previewIDs = new List<int>();
            foreach (var t in ntf.unlockedTimes)
            {
                // Every time is stored, past or future; only future times are queued and reported
                // as previews.
                Data.unlockedTime[t.Key] = t.Value;
                if (t.Value <= time) continue;
                mExpireQueue.Put(t.Value,  t.Key, true);
                previewIDs.Add(t.Key);
            }
            // Re-checks time limits at once, so times that have already been reached take effect
            // without waiting for the queue.
            OnHandleExpire(0);
            if (previewIDs.Count > 0)
                EventMgr.I.FireEvent(TEventType.FunctionUnlockPreview, previewIDs);
        }

        private void OnHandleExpire(int functionID)
        {
            // The function ID is ignored; every function listed under TimeLimit is re-checked.
            mEventData.UpdateLimit(Const.FunctionLimitType.TimeLimit);
        }

        public bool IsTaskCompleted(int taskID)
        {
            return Data.finishedTaskIDs.Contains(taskID);
        }
        
        [MsgHandler(MsgScopeType.Local)]
        void OnUnlockFunctionUnlockTaskFinishNtf(alteria.UnlockFunctionUnlockTaskFinishNtf ntf)
        {
            // Recorded before firing, because the listener in FunctionUnlockEventData re-checks
            // task limits through IsTaskCompleted.
            Data.finishedTaskIDs.Add(ntf.finishTaskId);
            EventMgr.I.FireEvent(TEventType.FunctionUnlockTaskFinished, ntf.finishTaskId);
        }
    }
}
