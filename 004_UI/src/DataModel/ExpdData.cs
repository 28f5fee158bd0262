/*
 * Holds a player's state for one expd activity: server, scene, times, season, monster counters,
 * debuff and wonder battle info, with ClearExpdData resetting the activity-bound part.
 */
using alteria;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class ExpdData
    {
        public int   expdServerID;                          // 中洲服务器ID
        public long  expdActivityID                     = 0;
        public int   expdActivityCfgID                  = 0;  // 中洲活动ID
        public long  expdSceneID                        = 0;
        public long  expdStartTime                      = 0;
        public long  expdEndTime                        = 0;

        public int   expdSeasonCfgID                    = 0;       // 当前赛季
        public int   dailyKilledExpdMonsterCount        = 0;
        public long  monsterDebuffID                    = 0;       // 中洲怪物属性削减ID
        
        /// <summary>
        /// The two dictionaries carry different BsonSerializationTargets values, All and KvK,
        /// unlike the plain fields around them.
        /// </summary>
        [BsonSerializationTargets(SerializationTargets.All)] 
        public Dictionary<int, long> expdMonsterPowers = new Dictionary<int, long>();
        [BsonSerializationTargets(SerializationTargets.KvK)] 
        public Dictionary<int, KvkWonderBattleInfo> kvkWonderBattleInfos = new Dictionary<int, KvkWonderBattleInfo>();   // 中洲奇观战斗信息
        public int expdSeasonSequence = 0; // 赛季序号
        public long lastClaimDailyRewardTime = 0; // 最后领取建国线奖励时间，0表示没有领取过

        public bool alreadyHandleExpdFinishItemBack2 = false;

        /// <summary>
        /// Zeroes the activity, scene, time, season and monster fields and empties both
        /// dictionaries; expdActivityCfgID, expdSeasonSequence, lastClaimDailyRewardTime and
        /// alreadyHandleExpdFinishItemBack2 are not touched, so they keep their values across a
        /// clear.
        /// </summary>
        public void ClearExpdData()
        {
            expdActivityID = 0;
            expdEndTime = 0;
            expdSceneID = 0;
            expdServerID = 0;
            expdStartTime = 0;
            expdSeasonCfgID = 0;
            expdMonsterPowers.Clear();
            dailyKilledExpdMonsterCount = 0;
            monsterDebuffID = 0;
            kvkWonderBattleInfos.Clear();
        }
    }
}
