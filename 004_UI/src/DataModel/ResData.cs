/*
 * Holds resource amounts, caps, growth speeds and growth start times keyed by resource id, and
 * locks keyed by lock id, with ResLockInfo as the record for one lock. AddRes clamps the new
 * amount using the cap from GetResMaxCount unless overflow is requested; ReduceRes and SetRes
 * apply no bounds.
 */
using System.Collections.Generic;
using GameCommon.Const;

namespace DataModel
{
    public sealed class ResLockInfo
    {
        public int resID;
        public long value;
        public long lockTime;
        public string lockReason;
    }
    
    [Bson.BsonModel]
    public sealed class ResData
	{
		public Dictionary<int, long> resInfo = new Dictionary<int, long>();
		public Dictionary<int, long> resMaxInfo = new Dictionary<int, long>();
		public Dictionary<int, float> resSpeedInfo = new Dictionary<int, float>();
		public Dictionary<int, long> resStartGrowthTimeInfo = new Dictionary<int, long>();
		public Dictionary<long, ResLockInfo> resLockInfo = new Dictionary<long, ResLockInfo>();

        public bool HaveRes(int resID)
        {
            return resInfo.ContainsKey(resID);
        }
        
        public bool HaveMaxRes(int resID)
        {
            return resMaxInfo.ContainsKey(resID);
        }

        public void SetResMaxCount(int resID, long maxCount)
        {
            resMaxInfo[resID] = maxCount;
        }

        /// <summary>
        /// For materials the stored cap is returned as is, or 0 when unset. For other resources, a
        /// missing or non-positive cap means no limit and is returned as long.MaxValue.
        /// </summary>
        public long GetResMaxCount(int resID)
        {
            var maxCount = resMaxInfo.GetValueOrDefault(resID);
            if (ResCommonConst.IsMaterial(resID))
            {
                return maxCount;
            }
            
            if (maxCount <= 0L)
            {
                return long.MaxValue;
            }
            return maxCount;
        }

        public void AddRes(int resID, long resValue,bool needOverflow = false)
        {
            var oldCount = resInfo.GetValueOrDefault(resID);
            resInfo[resID] = oldCount + resValue;
            if(!needOverflow)
            {
                // Clamps to the larger of the cap and the old amount, so an amount already above
                // the cap is kept but cannot grow. For example, with cap 100 and old amount 120,
                // adding 10 leaves 120; with old amount 50, adding 80 gives 100.
                var newCount = System.Math.Max(GetResMaxCount(resID),oldCount);
                resInfo[resID] = System.Math.Min(resInfo[resID], newCount);
            }
        }
        
        public void ReduceRes(int resID, long resValue)
        {
            // Does nothing when the resource has no entry; there is no floor at zero, so the
            // amount can go negative.
            if (resInfo.TryGetValue(resID, out var oldCount))
            {
                resInfo[resID] = oldCount - resValue;
            }
        }
        
        public void SetRes(int resID, long resValue)
        {
            resInfo[resID] = resValue;
        }
        
        public long GetRes(int resID)
        {
            return resInfo.GetValueOrDefault(resID);
        }

        public void AddLockInfo(long lockID, int resID, long value, long lockTime, string lockReason)
        {
            var lockInfo = new ResLockInfo
            {
                resID = resID,
                value = value,
                lockTime = lockTime,
                lockReason = lockReason
            };
            // An existing lockID is overwritten.
            resLockInfo[lockID] = lockInfo;
        }

        public bool RemoveLockInfo(long lockID, out ResLockInfo info)
        {
            // info is the type's default when the lockID is absent.
            return resLockInfo.Remove(lockID, out info);
        }
        
        public void SetResGrowthSpeed(int resID, float speed)
        {
            resSpeedInfo[resID] = speed;
        }
        
        public float GetResGrowthSpeed(int resID)
        {
            // A speed that was never set reads as 0.
            return resSpeedInfo.GetValueOrDefault(resID);
        }
        
        public void SetResGrowthStartTime(int resID, long time)
        {
            resStartGrowthTimeInfo[resID] = time;
        }
        
        public long GetResGrowthStartTime(int resID)
        {
            return resStartGrowthTimeInfo.GetValueOrDefault(resID);
        }
    }
}
