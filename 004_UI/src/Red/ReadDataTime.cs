/*
 * Shows a single red dot until the player reads it within a time window, and shows it again once
 * the window moves on. Each instance stores only the timestamp of its last read. For Day, Week,
 * Month, Login and Forever the window comes from a static cache keyed by RecordTimeType and built
 * from the current game time; for Dynamic it is the instance's own unit, which Record fills.
 * CheckRedCount adds 1 while the window is set, contains now and does not contain the read
 * timestamp. The read timestamp is saved to PlayerPrefs under a per-type, per-player key.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameEvent;
using Logic;
using UnityEngine;

namespace Red
{
    public class ReadDataTime : ReadDataBase, IRedSerializable
    {
        /// <summary>
        /// A closed interval of millisecond timestamps; -1 on either end marks it as unset.
        /// </summary>
        public class ReadDateTimeUnit
        {
            public bool IsEmptyValue => mEndTs == -1 || mStartTs == -1;
            private long mStartTs = -1;
            private long mEndTs = -1;
            private static readonly long StartTimeStamp = 10000;
            
            public ReadDateTimeUnit()
            {
                
            }

            public ReadDateTimeUnit(long startTs, long endTs)
            {
                // 初始化特殊值
                if (startTs < 0 && endTs < 0)
                {
                    // Two negative inputs are stored as given, keeping the unit empty; anything
                    // else goes through UpdateTime's clamping.
                    mStartTs = startTs;
                    mEndTs = endTs;
                    return;
                }
                UpdateTime(startTs, endTs);
            }
            
            /// <summary>
            /// 追加时间区间
            /// </summary>
            /// <param name="nextStartTs"></param>
            /// <param name="nextEndTs"></param>
            public void AddTime(long nextStartTs, long nextEndTs)
            {
                nextStartTs = nextStartTs <= StartTimeStamp ? StartTimeStamp : nextStartTs;
                nextEndTs = nextEndTs <= 0 ? long.MaxValue : nextEndTs;
                
                // Widens the current range to cover both. On the -1 default, Min keeps -1 as the
                // start, so the unit stays empty.
                mStartTs = Math.Min(nextStartTs, mStartTs);
                mEndTs = Math.Max(nextEndTs, mEndTs);
            }
            
            /// <summary>
            /// 更新时间区间
            /// </summary>
            /// <param name="nextStartTs"></param>
            /// <param name="nextEndTs"></param>
            public void UpdateTime(long nextStartTs, long nextEndTs)
            {
                // A start at or below StartTimeStamp is raised to it and an end at or below zero
                // becomes long.MaxValue. For example, UpdateTime(0, 0) stores [10000,
                // long.MaxValue].
                mStartTs = nextStartTs <= StartTimeStamp ? StartTimeStamp : nextStartTs;
                mEndTs = nextEndTs <= 0 ? long.MaxValue : nextEndTs;
            }
            
            /// <summary>
            /// 是否在有效区间
            /// </summary>
            /// <returns></returns>
            public bool IsValid()
            {
                var now = GameCommon.GameTime.Time;
                return now <= mEndTs && now >= mStartTs;
            }
            
            /// <summary>
            /// 该值是否在我们管理的时间区间
            /// </summary>
            /// <param name="ts"></param>
            /// <returns></returns>
            public bool InRange(long ts)
            {
                return mStartTs <= ts && mEndTs >= ts;
            }
        }
        
        protected virtual RecordTimeType TimeType => RecordTimeType.Login;
        /// <summary>
        /// 玩家进入游戏后不会主动冲刷，除非特殊处理
        /// </summary>
        private static Dictionary<RecordTimeType, ReadDateTimeUnit> readTimeDic = new Dictionary<RecordTimeType, ReadDateTimeUnit>();
        private static readonly DateTime UTC_1970 = new DateTime(1970, 1, 1);

        /// <summary>
        /// Used by Dynamic instances, and as a fallback when no shared window exists; it starts
        /// empty, so nothing shows until Record sets it.
        /// </summary>
        private readonly ReadDateTimeUnit OwnRecordTimeUnit = new ReadDateTimeUnit();
        
        /// <summary>
        /// Milliseconds of the last read, 0 until a read is accepted; this is the only per-instance
        /// state that is saved.
        /// </summary>
        private long mReadTs = 0;
        
        /// <summary>
        /// 玩家是否完成读取
        /// </summary>
        private bool IsRead => ReadTimeUnit.InRange(mReadTs);
        
        private long ReadTs
        {
            get => mReadTs;
            set
            {
                // 如果已经标记了读取，就不用重复设置标记，也不需要重新轮询
                if (mReadTs == value)
                {
                    return;
                }

                // 如果已经读取过，第二次读取，无效，后续进行强制刷新轮询匹配
                if (ReadTimeUnit.InRange(mReadTs))
                {
                    return;
                }
                
                // Under a Day window, a read stored yesterday lies outside today's range, so
                // today's read replaces it.
                mReadTs = value;
            }
        }

        private ReadDateTimeUnit ReadTimeUnit
        {
            get
            {
                if (TimeType == RecordTimeType.Dynamic)
                {
                    return OwnRecordTimeUnit;
                }
                
                // Other types share the static per-type window; a null result from CalculateTime
                // falls back to this instance's own unit.
                return GetReadTimeData(TimeType) ?? OwnRecordTimeUnit;
            }
        }
        
        public override void Read(RedPointParamBase paramBase)
        {
            ReadTs = GameCommon.GameTime.Time;
            BDirty = true;
        }
        
        public override void Record(RedPointParamBase paramBase)
        {
            if (paramBase is RedPointParam<long, long> param)
            {
                // Dynamic instances read this unit, while the other types only fall back to it.
                OwnRecordTimeUnit.UpdateTime(param.param1, param.param2);
                BDirty = true;
            }
        }
        
        public override void Clear(RedPointParamBase param)
        {
            // Goes through the ReadTs setter, so it follows the same rule as a read: it is ignored
            // while the stored read lies inside the current window.
            ReadTs = 0;
            BDirty = true;
        }
        
        public virtual bool NeedSave => false;
        
        private const string SAVE_KEY_FIX = "RedPointReadData";
        private string mSaveKey;

        private string SaveKey
        {
            get
            {
                if (string.IsNullOrEmpty(mSaveKey))
                {
                    mSaveKey = SAVE_KEY_FIX + RedType + G.PlayerID;
                }

                return mSaveKey;
            }
        }
        
        public void Serialize()
        {
            PlayerPrefs.SetString(SaveKey, mReadTs.ToString());
        }
        
        public void Deserialize()
        {
            // A missing key yields "0", and a failed parse leaves mReadTs at 0; that lies outside
            // every set window, so the dot counts as unread.
            long.TryParse(PlayerPrefs.GetString(SaveKey, 0.ToString()), out mReadTs);
        }
        
        public override ConditionResult CheckRedCount(RedPointType redPointType, RedPointParamBase paramBase, ref int redCount)
        {
            if(paramBase == null || paramBase is RedPointParam)
            {
                // All three checks must hold to add 1; an empty unit, a read already inside the
                // window, or a window that has not started or has ended returns None.
                if (!ReadTimeUnit.IsEmptyValue && !IsRead)
                {
                    if (ReadTimeUnit.IsValid())
                    {
                        redCount += 1;
                        return ConditionResult.Pass;
                    }
                }
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// The cache is static, so every instance of one type shares a single window. It is reused
        /// while now lies inside it and rebuilt from the current time once now leaves it.
        /// </summary>
        private static ReadDateTimeUnit GetReadTimeData(RecordTimeType type)
        {
            // 如果读取的数据是有效值，直接使用，包括some时间，或者当前内存已经有数据有效的数据
            if (readTimeDic.TryGetValue(type, out var ret) && ret.IsValid())
            {
                return ret;
            }

            // 计算对应类型当天的区间
            readTimeDic[type] = CalculateTime(type);
            return readTimeDic[type];
        }

        private static ReadDateTimeUnit CalculateTime(RecordTimeType readType)
        {
            // GameTime.Time is taken as milliseconds since 1970 and truncated to that day's
            // midnight; every window below starts from that date.
            var dateTime = UTC_1970.AddMilliseconds(GameCommon.GameTime.Time);
            dateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0);
            ReadDateTimeUnit ret;
            switch (readType)
            {
                case RecordTimeType.Login:
                    // End 0 becomes long.MaxValue, so the login window starts at today's midnight;
                    // once cached it stays valid and is not recalculated.
                    ret = new ReadDateTimeUnit((long)(dateTime - UTC_1970).TotalMilliseconds, 0);
                    break;
                case RecordTimeType.Day:
                    ret = new ReadDateTimeUnit((long)(dateTime - UTC_1970).TotalMilliseconds,
                        (long)(dateTime.Date.AddDays(1) - UTC_1970).TotalMilliseconds);
                    break;
                case RecordTimeType.Week:
                    // Weeks start on Sunday because DayOfWeek counts Sunday as 0; for a Wednesday
                    // (3) the window runs from 3 days back to 4 days ahead, Sunday to Sunday.
                    ret = new ReadDateTimeUnit((long)(dateTime.Date.AddDays(-(int)dateTime.DayOfWeek) - UTC_1970).TotalMilliseconds,
                        (long)(dateTime.Date.AddDays(7 - (int)dateTime.DayOfWeek) - UTC_1970).TotalMilliseconds);
                    break;
                case RecordTimeType.Month:
                    // Starts on the 1st; the end is midnight starting the 1st of the next month,
                    // for example 15 March gives 1 April.
                    ret = new ReadDateTimeUnit((long)(dateTime.Date.AddDays((-dateTime.Day) + 1) - UTC_1970).TotalMilliseconds,
                        (long)(dateTime.Date.AddDays((-dateTime.Day) + 1).AddMonths(1) - UTC_1970).TotalMilliseconds);
                    break;
                case RecordTimeType.Forever:
                    // After clamping this is [10000, long.MaxValue], so any later read timestamp
                    // stays inside it.
                    ret = new ReadDateTimeUnit(0, 0);
                    break;
                default:
                    ret = null;
                    break;
            }

            return ret;
        }
    }
    
    /// <summary>
    /// Each subclass only picks the window type and what NeedSave reports; among them, only the
    /// login variant reports false.
    /// </summary>
    public class LoginReadDataTimeData : ReadDataTime
    {
        protected override RecordTimeType TimeType => RecordTimeType.Login;
        public override bool NeedSave => false;
    }
    
    public class DayReadDataTimeData : ReadDataTime
    {
        protected override RecordTimeType TimeType => RecordTimeType.Day;
        public override bool NeedSave => true;
    }
    
    public class WeekReadDataTimeData : ReadDataTime
    {
        protected override RecordTimeType TimeType => RecordTimeType.Week;
        public override bool NeedSave => true;
    }
    
    public class MonthReadDataTimeData : ReadDataTime
    {
        protected override RecordTimeType TimeType => RecordTimeType.Month;
        public override bool NeedSave => true;
    }
    
    public class ForeverReadDataTimeData : ReadDataTime
    {
        protected override RecordTimeType TimeType => RecordTimeType.Forever;
        public override bool NeedSave => true;
    }
    
    public class DynamicReadDataTimeData : ReadDataTime
    {
        protected override RecordTimeType TimeType => RecordTimeType.Dynamic;
        public override bool NeedSave => true;
    }
}
