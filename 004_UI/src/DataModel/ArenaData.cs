/*
 * Holds a player's arena state: daily and season challenge counters, score, power, group, season
 * end, troop and the last matched opponents. It is a plain BSON model with no behaviour of its
 * own.
 */
using System.Collections.Generic;
using Bson;
using MongoDB.Bson.Serialization.Attributes;
using alteria;

namespace DataModel
{
    [BsonModel]
    public sealed class ArenaData
    {
        public int dailyChallengeCount;         // 每日已参加次数
        public int dailyMatchRefreshCount;      // 每日刷新次数
        public int seasonNum;                   // 赛季标识
        public bool hasArenaTroop;              // 是否有竟技场阵容
        public long seasonEndTime;              // 赛季结束时间
        [BsonSerializationTargets(SerializationTargets.Client)]
        public TroopInfoData troopData;         // 阵容表
        public long score;                      // 积分
        public int seasonTotalChallengeCount;   // 赛季参加所有次数
        public long combatPower;                // 竞技场战力
        
        /// <summary>
        /// Fight replay data is excluded from serialization, so it exists only in memory.
        /// </summary>
        [BsonIgnore]
        public ReplayFightInfo arenaFightInfo;  // 竞技场战斗数据
        public long groupID;                    // 分组ID
        [BsonSerializationTargets(SerializationTargets.Client)]
        public List<ArenaPlayer> lastMatchedPlayers = new();
    }
}
