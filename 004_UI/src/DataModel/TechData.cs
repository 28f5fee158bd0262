/*
 * Tracks technology research queues. researchingInfo is a single slot for group type 1. Other
 * research entries sit in researchingGroupInfo, keyed by research id, while researchingGroupNum
 * counts those entries per group type. For group 1, an occupied slot counts as one used queue, so
 * capacity checks add 1 for it. The limit per group comes from TechConst.GroupType2QueueDefaultNum
 * and defaults to 1. FindResearchingInfo resolves an id to the slot or the dictionary, and the
 * add, reset, speed-up and lookup methods all go through it.
 */
using System.Linq;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using GameCommon;
using GameCommon.Const;
using alteria;
using Utils;
using Bson;

namespace DataModel
{
    [BsonModel]
    public sealed class TechData
    {
        public Dictionary<int, Technology> techInfos = new ();
        
        public TechResearchingInfo researchingInfo = new (); //-- 当前研究队列信息

        public Dictionary<int, TechResearchingInfo> researchingGroupInfo = new();

        /// <summary>
        /// Counts only the entries in researchingGroupInfo per group type. The group 1 slot is not
        /// counted here.
        /// </summary>
        public Dictionary<int, int> researchingGroupNum = new();

        public int kvkStageID;

        #region 研究队列
        /// <summary>
        /// Remaining time is the end time minus now minus the speed-up time, and it is not clamped.
        /// End 5000, now 3000, speed-up 500 gives 1500. A finished research goes negative. A null
        /// info returns 0.
        /// </summary>
        public long GetLeftTime(TechResearchingInfo techResearchingInfo)
        {
            if (techResearchingInfo == null)
            {
                return 0;
            }
            
            return techResearchingInfo.researchEndTime - GameTime.Time - techResearchingInfo.researchUpTime;
        }

        public long GetLeftTime(int researchingId)
        {
            var techResearchingInfo = FindResearchingInfo(researchingId);
            return GetLeftTime(techResearchingInfo);
        }
        
        /// <summary>
        /// The fields are zeroed on the same instance rather than replacing it, so any other holder
        /// of this object also sees zeros.
        /// </summary>
        private void ResetResearchingInfo()
        {
            researchingInfo.researchID = 0;
            researchingInfo.researchStartTime = 0;
            researchingInfo.researchEndTime = 0;
            researchingInfo.researchUpTime = 0;
        }

        public void ResetAllResearchingInfo()
        {
            // GetAllResearchingId builds a new list, so removing entries from researchingGroupInfo
            // inside this loop is allowed.
            foreach (var techId in GetAllResearchingId())
            {
                ResetResearchingInfo(techId);
            }
        }

        public bool AddResearchingInfo(int researchId, long researchingTime, Dictionary<int, long> cost)
        {
            var curTime = GameTime.Time;
            // Starts now and ends researchingTime later, with no speed-up. The cost entries are
            // copied into costResources one by one.
            var newInfo = new TechResearchingInfo()
            {
                researchID = researchId,
                researchStartTime = curTime,
                researchEndTime = curTime + researchingTime,
            };

            if (cost is { Count: > 0 })
            {
                foreach (var kv in cost)
                {
                    newInfo.costResources[kv.Key] = kv.Value;
                }
            }
            return AddResearchingInfo(newInfo);
        }

        public bool AddResearchingInfo(TechResearchingInfo techResearchingInfo)
        {
            if  (techResearchingInfo == null)
            {
                return false;
            }
            // Rejects a research id that is already queued, in the slot or in the dictionary. This
            // also stops the Add below from hitting a duplicate key.
            if (FindResearchingInfo(techResearchingInfo.researchID) != null)
            {
                return false;
            }
            
            int groupType = TechUtils.GetGroupTypeByResearchId(techResearchingInfo.researchID);
            _ = GameTime.Time;
            int switchGroupNum = 0;
            // A group 1 research takes the slot when it is empty. Otherwise the occupied slot adds
            // 1 to the used count before the limit check.
            if (groupType == 1)
            {
                if (researchingInfo.researchID <= 0)
                {
                    researchingInfo = techResearchingInfo;
                    return true;
                }

                switchGroupNum = 1;
            }
            
            // With a limit of 2, an occupied slot and 1 queued group 1 entry, 1 + 1 >= 2 and the
            // add is refused.
            if (researchingGroupNum.GetValueOrDefault(groupType, 0) + switchGroupNum 
                >= TechConst.GroupType2QueueDefaultNum.GetValueOrDefault(groupType, 1))
            {
                return false;
            }

            researchingGroupNum[groupType] = researchingGroupNum.GetValueOrDefault(groupType, 0) + 1;
            researchingGroupInfo.Add(techResearchingInfo.researchID, techResearchingInfo);
            return true;
        }

        public void ResetResearchingInfo(int researchingId)
        {
            int groupType = TechUtils.GetGroupTypeByResearchId(researchingId);
            // The slot is cleared only when the id is group 1 and matches it. Any other id is
            // removed from the dictionary, and its group count is reduced with a floor of 0.
            if (groupType == 1
                && researchingInfo.researchID == researchingId)
            {
                ResetResearchingInfo();
                return;
            }
            if (researchingGroupInfo.ContainsKey(researchingId))
            {
                researchingGroupNum[groupType] = System.Math.Max(researchingGroupNum.GetValueOrDefault(groupType, 0) - 1, 0);
                researchingGroupInfo.Remove(researchingId);
            }
        }
        
       public TechResearchingInfo FindResearchingInfo(int researchingId)
        {
            // The slot is only consulted for group 1 ids. Every other id is looked up in the
            // dictionary and returns null when absent.
            if (TechUtils.GetGroupTypeByResearchId(researchingId) 
                == 1
                && researchingInfo.researchID == researchingId)
            {
                return researchingInfo;
            }
            return researchingGroupInfo.GetValueOrDefault(researchingId, null);
        }

        //检查空闲队列
        public bool CheckHasFreeQuene(int groupType)
        {
            // Applies the same capacity test as AddResearchingInfo. For example, a limit of 1 with
            // an occupied group 1 slot leaves no free queue.
            int checkSwitchValue = 0;
            if (groupType == 1
                && researchingInfo.researchID > 0)
            {
                checkSwitchValue = 1;
            }
            return researchingGroupNum.GetValueOrDefault(groupType, 0) + checkSwitchValue 
                   < TechConst.GroupType2QueueDefaultNum.GetValueOrDefault(groupType, 1);
        }

        public bool AddResearchUpTime(int researchId, long researchUpTime)
        {
            // This local shadows the researchingInfo field and refers to whichever entry
            // FindResearchingInfo returned.
            var researchingInfo = FindResearchingInfo(researchId);
            if (researchingInfo == null)
            {
                return false;
            }
            // Research that is missing or already finished is refused, so speed-up only applies
            // while time remains.
            if (GetLeftTime(researchingInfo) <= 0)
            {
                return false;
            } 
            
            // The found object is changed in place, so the slot or dictionary entry sees the new
            // speed-up.
            researchingInfo.researchUpTime += researchUpTime;
            return true;
        }

        public bool SetResearchUpTime(int researchId, long researchUpTime)
        {
            var researchingInfo = FindResearchingInfo(researchId);
            if (researchingInfo == null)
            {
                return false;
            }
            if (GetLeftTime(researchingInfo) <= 0)
            {
                return false;
            } 
            
            // Replaces the speed-up total instead of adding to it; the same finished-or-missing
            // checks apply.
            researchingInfo.researchUpTime = researchUpTime;
            return true;
        }

        public List<int> GetAllResearchingId()
        {
            var researchIDs = new List<int>();
            // The slot id comes first when it is set, followed by the researchID of each
            // dictionary value.
            if (researchingInfo.researchID > 0)
            {
                researchIDs.Add(researchingInfo.researchID);
            }
            researchIDs.AddRange(researchingGroupInfo.Select(kv => kv.Value.researchID));
            return researchIDs;
        }

        public List<int> GetAllResearchingIdByGroupType(int groupType)
        {
            var researchIDs = new List<int>();
            if (groupType == 1
                && researchingInfo.researchID > 0)
            {
                researchIDs.Add(researchingInfo.researchID);
            }
            // Dictionary entries are filtered by the group type of their key, and the slot is
            // included only for group 1.
            researchIDs.AddRange(researchingGroupInfo
                .Where(kv => TechUtils.GetGroupTypeByResearchId(kv.Key) == groupType)
                .Select(kv => kv.Value.researchID));
            return researchIDs;
        }

        public void UpdateResearchInfo(TechResearchingInfo techResearchingInfo)
        {
            // The incoming info replaces the slot when the ids match. Otherwise it is written into
            // the dictionary under its id, and researchingGroupNum is not changed.
            if (researchingInfo.researchID == techResearchingInfo.researchID)
            {
                researchingInfo = techResearchingInfo;
            }
            else
            {
                researchingGroupInfo[techResearchingInfo.researchID] = techResearchingInfo;
            }
        }
        #endregion
    }
}
