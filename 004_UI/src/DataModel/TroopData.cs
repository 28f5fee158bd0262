/*
 * Holds a player's troops keyed by troop ID, together with reverse maps from hero ID and ship ID
 * to the troop that uses them. AddTroop and RemoveTroop update the reverse maps alongside troops,
 * and OnInit rebuilds them after loading, so membership checks are plain key lookups. Hero links
 * are sent in sync data, while ship links are BSON-ignored and exist only once OnInit or AddTroop
 * has run. Templates and offline rewards are separate maps, written directly or through
 * ModifyTroopTemplate.
 */
using System.Collections.Generic;
using alteria;
using Bson;
using GameCommon;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    /// <summary>
    /// 军队离线奖励数据
    /// </summary>
    [BsonModel]
    public sealed class TroopOfflineRewardData
    {
        public Dictionary<int, long> rewards = new Dictionary<int, long>(); //物品ID = 物品数量
    }

    /// <summary>
    /// 军队-领地数据
    /// </summary>
    [BsonModel]
    public sealed class TroopData
    {
        [BsonSerializationTargets(SerializationTargets.Save)]
        public int troopDefendLoseRewardCount;            //当前队伍防守领地失败获得的奖励数量

        [BsonSerializationTargets(SerializationTargets.Save)]
        public long troopLoseRewardCountLastRefreshTime;  //队伍失败奖励数量上次刷新的时间
        public Dictionary<long, TroopInfoData> troops = new Dictionary<long, TroopInfoData>();

        [BsonSerializationTargets(SerializationTargets.Sync)]
        public Dictionary<long, long> heroID2TroopID = new Dictionary<long, long>();
        [BsonIgnore]        
        public Dictionary<long, long> shipID2TroopID = new Dictionary<long, long>();
        public Dictionary<int, TroopTemplateData> troopTemplates = new Dictionary<int, TroopTemplateData>(); //军队模板ID = 军队数据
        public Dictionary<int, TroopOfflineRewardData> offlineTroopRewards = new Dictionary<int, TroopOfflineRewardData>();

        /// <summary>
        /// 客户端本地新增，用于对比显示新出战或增加兵力的信息
        /// </summary>
        [BsonIgnore]
        public Dictionary<long, TroopSnapshotData> snapshots = new Dictionary<long, TroopSnapshotData>(); //军队ID

        public void OnInit()
        {
            // Only the ship map is cleared here; existing hero entries are overwritten for heroes
            // in loaded troops and otherwise kept.
            shipID2TroopID.Clear();
            foreach (var data in troops.Values)
            {
                foreach (var heroid in data.heroIDs)
                {
                    heroID2TroopID[heroid] = data.ID;
                }

                if (data.ship != null)
                {
                    shipID2TroopID[data.ship.ID] = data.ID;
                }
            }
        }

        public void AddTroop(TroopInfoData data)
        {
            troops[data.ID] = data;
            foreach (var heroid in data.heroIDs)
            {
                heroID2TroopID[heroid] = data.ID;
            }

            if (data.ship != null)
            {
                shipID2TroopID[data.ship.ID] = data.ID;
            }
        }

        public void RemoveTroop(long id)
        {
            // An unknown ID returns early and leaves every map unchanged.
            var data = troops.GetValueOrDefault(id);
            if (data is null)
                return;

            if (data.heroIDs.Count > 0)
            {
                foreach (var heroid in data.heroIDs)
                {
                    heroID2TroopID.Remove(heroid);
                }
            }

            if (data.ship != null)
            {
                shipID2TroopID.Remove(data.ship.ID);
            }

            troops.Remove(id);
        }

        /// <summary>
        /// Returns null when the ID is absent rather than throwing.
        /// </summary>
        public TroopInfoData TryGetTroop(long id)
        {
            troops.TryGetValue(id, out var data);
            return data;
        }

        /// <summary>
        /// Returns the live key collection, so callers must not add or remove troops while
        /// enumerating it.
        /// </summary>
        public IEnumerable<long> EnumerateTroopIDs()
        {
            return troops.Keys;
        }

        public IEnumerable<TroopInfoData> EnumerateTroopInfoDatas()
        {
            return troops.Values;
        }

        /// <summary>
        /// Counts troops whose target typeID equals cfgID; every troop must have a non-null target
        /// here.
        /// </summary>
        public int GetQuestNum(int cfgID)
        {
            var num = 0;
            foreach (var troop in troops.Values)
            {
                if (troop.target.typeID == cfgID)
                {
                    num++;
                }
            }

            return num;
        }

        /// <summary>
        /// 英雄是否已编入队伍
        /// </summary>
        /// <param name="heroId"></param>
        /// <returns></returns>
        public bool IsInTroop(long heroId)
        {
            // Answers from the reverse map, so only heroes registered through OnInit, AddTroop or
            // loaded sync data count as placed.
            return heroID2TroopID.ContainsKey(heroId);
        }

        /// <summary>
        /// 是否已编入战船队
        /// </summary>
        /// <param name="shipId"></param>
        /// <returns></returns>
        public bool IsInShipTroop(long shipId)
        {
            return shipID2TroopID.ContainsKey(shipId);
        }

        /// <summary>
        /// 军队-出征数据
        /// </summary>
        public void ModifyTroopTemplate(TroopTemplateData data)
        {
            // Keyed by templateID, so saving a template with an existing ID replaces the stored
            // one.
            troopTemplates[data.templateID] = data;
        }
    }
}
