/*
 * Tracks privileges by id, each with a start and end time, in a persisted dictionary. SetTime and
 * AddTime create an entry if it is missing, and restart startTime at GameTime.Time when the entry
 * has expired. SetTime then sets an absolute end, while AddTime extends the end by its value.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class PrivilegeData
    {
        public Dictionary<int, PrivilegeInfo> mPrivilegeDataInfos = new ();
      
        //获取所有特权ID
        public List<int> GetAllPrivilegeIds() => mPrivilegeDataInfos.Keys.ToList();
        
        public void SetTime(int privilegeId,long endTime)
        {
            var time = GameTime.Time;
            //未激活或者已过期
            if (!mPrivilegeDataInfos.TryGetValue(privilegeId, out var privilegeInfo))
            {
                privilegeInfo = new PrivilegeInfo();
                mPrivilegeDataInfos[privilegeId] = privilegeInfo;
            }

            // A privilege that is still active keeps its original startTime; only endTime moves.
            if (privilegeInfo.endTime <= time)
                privilegeInfo.startTime = time;
            
            privilegeInfo.endTime = endTime;
        }
        
        /// <summary>
        /// Here endTime is added to the current end as a duration, not stored as an absolute time.
        /// </summary>
        public void AddTime(int privilegeId,long endTime)
        {
            var time = GameTime.Time;
            //未激活或者已过期
            if (!mPrivilegeDataInfos.TryGetValue(privilegeId, out var privilegeInfo))
            {
                privilegeInfo = new PrivilegeInfo();
                mPrivilegeDataInfos[privilegeId] = privilegeInfo;
            }

            //已过期
            if (privilegeInfo.endTime <= time)
            {
                // Setting endTime to now first makes the duration count from now rather than from
                // the old end. For example, an entry that ended at 100, with now 150 and 30 added,
                // ends at 180 rather than 130; an active entry ending at 200 becomes 230.
                privilegeInfo.startTime = time;
                privilegeInfo.endTime = time;
            }

            privilegeInfo.endTime += endTime;
        }

        public PrivilegeInfo GetTimeInfo(int privilegeId)
        {
            return mPrivilegeDataInfos.GetValueOrDefault(privilegeId);
        }

        public void RemovePrivilege(int privilegeId)
        {
            mPrivilegeDataInfos.Remove(privilegeId);
        }
    }
}
