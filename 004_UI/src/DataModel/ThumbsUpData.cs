/*
 * Records likes on rankings and from visitors. It keeps per-player normal and gift counts, a
 * running total, and a list of visit records. The visit records have two in-memory indexes marked
 * BsonIgnore: a map by record ID and a list of today's visitor ids. Because those indexes are not
 * serialized, RefreshVisitedDataMap and RefreshVisitorPlayerIDs rebuild them from VisitedDatas.
 * AddVisitedData keeps all three in step and relies on the map being current. Gift likes are
 * two-step: ReceiveGiftThumbUp must create an entry before AddGiftThumbUp will add to it.
 */
using System.Collections.Generic;
using alteria;
using MongoDB.Bson.Serialization.Attributes;
using Bson;

namespace DataModel
{
    [BsonModel]
    public sealed class ThumbsUpData
    {
        public Dictionary<int, int> rankDailyThumbsUpCounts = new();  //排行榜 今天获得点赞
        public Dictionary<int, int> rankTotalBeThumbsUpCounts = new();  //排行榜 获得点赞总数
        public Dictionary<long, int> visitorNormalThumbsUpCounts = new(); // 玩家点赞数统计 <(long)playerID, 点赞数>
        public Dictionary<long, int> visitorGiftThumbsUpCounts = new();  // 玩家点赞数统计 <(long)playerID, 点赞数>
        // 访客点赞数据
        public List<VisitorThumbsUpData> VisitedDatas = new();
        [BsonIgnore]
        public Dictionary<long, VisitorThumbsUpData> VisitedDatasMap = new();
        public int visitorBeThumbsUpCounts;  // 玩家收到的总点赞数
        [BsonIgnore]
        public List<long> TodayVisitorPlayerIDs = new();  // 今日点赞的访客玩家ID
        
        public void AddNormalThumbUp(long playerID, int count)  // Server
        {
            // An absent player starts from 0.
            visitorNormalThumbsUpCounts[playerID] = visitorNormalThumbsUpCounts.GetValueOrDefault(playerID) + count;
        }
		
        public int GetNormalThumbUp(long playerID)  // Server
        {
            return visitorNormalThumbsUpCounts.GetValueOrDefault(playerID);
        }
        
        public bool IsReceivedGift(long playerID)
        {
            // True as soon as ReceiveGiftThumbUp has created the entry, even while its count is
            // still 0.
            return visitorGiftThumbsUpCounts.ContainsKey(playerID);
        }
        
        public void AddGiftThumbUp(long playerID, int count)  // Server
        {
            // Counts for players without an entry are ignored, so ReceiveGiftThumbUp has to run
            // first.
            if (visitorGiftThumbsUpCounts.ContainsKey(playerID))
            {
                visitorGiftThumbsUpCounts[playerID] = visitorGiftThumbsUpCounts.GetValueOrDefault(playerID) + count;
            }
        }
        
        public void ReceiveGiftThumbUp(long playerID)
        {
            // TryAdd leaves an existing count unchanged.
            visitorGiftThumbsUpCounts.TryAdd(playerID, 0);
        }
        
        public int GetGiftThumbUp(long playerID)  // Client
        {
            return visitorGiftThumbsUpCounts.GetValueOrDefault(playerID);
        }
        
        public void RefreshVisitorPlayerIDs(long todayStartTimeStamp)
        {
            TodayVisitorPlayerIDs.Clear();
            foreach (var data in VisitedDatas)
            {
                var playerID = data.visitorPlayerID;
                // Only records strictly after the given timestamp count, and each player id is
                // added once, using a linear Contains check.
                if (data.timeStamp > todayStartTimeStamp && !TodayVisitorPlayerIDs.Contains(playerID))
                {
                    TodayVisitorPlayerIDs.Add(playerID);
                }
            }
        }
        
        public void RefreshVisitedDataMap()
        {
            VisitedDatasMap.Clear();
            foreach (var data in VisitedDatas)
            {
                // Dictionary.Add throws if two records in the list share an ID.
                VisitedDatasMap.Add(data.ID, data);
            }
        }
        
        public List<long> GetVisitorPlayerIDs()  // Client
        {
            return TodayVisitorPlayerIDs;
        }
        
        public bool AddVisitedData(VisitorThumbsUpData data)  // Server
        {
            // Duplicates are detected through the map, so a stale map can let a repeated ID into
            // the list.
            if (VisitedDatasMap.ContainsKey(data.ID))
            {
                return false;
            }
            VisitedDatas.Add(data);
            VisitedDatasMap.Add(data.ID, data);
            if (!TodayVisitorPlayerIDs.Contains(data.visitorPlayerID))
            {
                TodayVisitorPlayerIDs.Add(data.visitorPlayerID);
            }
            // The running total grows by the record's counts and does not shrink when records are
            // later removed.
            visitorBeThumbsUpCounts += data.counts;
            return true;
        }
        
        public void RemoveOldOrReceiveVisitedData()  // Server
        {
            // The first rewarded record is removed; if none is rewarded, the record at index 0 is
            // removed. The list must be non-empty, or VisitedDatas[0] throws.
            var index = VisitedDatas.FindIndex(data => data.isReward);
            if (index < 0) index = 0;
            VisitedDatasMap.Remove(VisitedDatas[index].ID);
            VisitedDatas.RemoveAt(index);
        }
        
        public void RemoveExpiredVisitedData(long  expiredTimeStamp)  // Server
        {
            // Only the list is filtered. The map and today's visitor list keep the removed records
            // until they are rebuilt.
            VisitedDatas.RemoveAll(data => data.timeStamp < expiredTimeStamp);
        }
        
        public bool TodayIsFirstThumbsUp(long playerID)  // Client
        {
            // A gift count of 3 returns false. Zero gift and zero normal counts return true.
            if (visitorGiftThumbsUpCounts.GetValueOrDefault(playerID) > 0)
            {
                return false;
            }
            return visitorNormalThumbsUpCounts.GetValueOrDefault(playerID) <= 0;
        }
    }
}
