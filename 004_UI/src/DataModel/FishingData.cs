/*
 * Tracks idle-fishing progress: weapon levels and heroes, per-level hangup start times, and
 * one-time goal and hero rewards. Claim methods return true only on the first claim and record it,
 * and the Rest methods undo a claim so it can be taken again.
 */
using System.Collections.Generic;
using alteria;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class FishingData
    {
        //挂机完成的关卡
        public int finishLevel;

        public Dictionary<int, int> weaponLevels = new Dictionary<int, int>();

        public Dictionary<int, int> weaponHeros = new Dictionary<int, int>();

        /// <summary>
        /// Sorted by level, so iteration runs from the lowest level up whatever the insert order.
        /// </summary>
        public SortedDictionary<int, HangupInfo> hangupInfos = new SortedDictionary<int, HangupInfo>();

        public Dictionary<int, HangupRewardInfo> hangupRewardInfos = new Dictionary<int, HangupRewardInfo>();

        public Dictionary<int, long> goalRewards = new Dictionary<int, long>();

        public bool isGetHeroReward = false;

        public void PushHangupInfo(int level, long time)
        {
            // An existing level keeps its first start time; a second push is only logged.
            if (hangupInfos.TryGetValue(level, out _))
            {
                D.I?.Info($"PushHangupInfo: level {level} already exists");
                return;
            }

            hangupInfos[level] = new HangupInfo()
            {
                level = level,
                startTime = time,
            };
        }

        public void ResetHangupInfo(Dictionary<int, HangupInfo> ackHangupInfos)
        {
            // Replaces the whole set with the acknowledged entries instead of merging into it.
            hangupInfos.Clear();
            foreach (var info in ackHangupInfos)
            {
                hangupInfos[info.Key] = info.Value;
            }
        }

        public bool GetGoalRewards(int level, long time)
        {
            // Example: GetGoalRewards(3, t) returns true and stores t; calling it again returns
            // false until RestGoalRewards(3) removes the entry.
            if (goalRewards.TryGetValue(level, out _))
                return false;

            goalRewards[level] = time;
            return true;
        }

        public void RestGoalRewards(int level)
        {
            goalRewards.Remove(level);
        }

        public bool GetHeroRewards()
        {
            if (isGetHeroReward)
                return false;

            isGetHeroReward = true;
            return true;
        }

        public void RestHeroRewards()
        {
            isGetHeroReward = false;
        }
    }
}
