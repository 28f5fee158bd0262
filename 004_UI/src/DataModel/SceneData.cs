/*
 * Holds city and cross-server scene state, plus scout records keyed by scouted player id, which
 * are serialized only to the temporary target. AddScoutData stores or replaces a record. Once 20
 * or more records are held, it drops every record whose scoutEndTime is at or before
 * GameTime.Time.
 */
using System.Collections.Generic;
using GameCommon;
using alteria;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class SceneData
    {
        public long cityID;
        public bool cityCreated;
        public Coord cityPos;
        public int crossServerID;
        public long crossActivityID;
        public long crossSceneID;
        public long crossEndTime;
        public int crossEnterTimes = 0;
        public long crossExitTime;
        public bool needRefreshCityPos;
        public int crossKvkWonderID;
        public bool inProtectStage;

        [BsonSerializationTargets(SerializationTargets.Temporary)]
        public Dictionary<long, ScoutInfo> scoutInfos = new Dictionary<long, ScoutInfo>();
        public long lastAddMessageTime;
        
        private const int MAX_CLEAR_INVALID_SCOUT_COUNT = 20;//搜索数量大于此值就自动清除无效的data

        public void AddScoutData(ScoutInfo info)
        {
            scoutInfos[info.playerID] = info;

            // The cleanup runs on every add while the count stays at 20 or more, so if no record
            // has expired, the full scan repeats on each later add.
            if (scoutInfos.Count >= MAX_CLEAR_INVALID_SCOUT_COUNT)
            {
                ClearInvalidScoutData();
            }
        }

        /// <summary>
        /// 清除过期的侦查数据，防止存储无限制的增长
        /// </summary>
        public void ClearInvalidScoutData()
        {
            if(scoutInfos.Count == 0)
                return;

            // Ids are collected before removal so the dictionary is not changed while its Values
            // are being enumerated.
            HashSet<long> needRemoveSet = new HashSet<long>();
            long now = GameTime.Time;
            foreach (var scoutInfo in scoutInfos.Values)
            {
                if (scoutInfo.scoutEndTime <= now)
                {
                    needRemoveSet.Add(scoutInfo.playerID);
                }
            }

            foreach (var playerID in needRemoveSet)
            {
                scoutInfos.Remove(playerID);
            }
        }
        
    }
}
