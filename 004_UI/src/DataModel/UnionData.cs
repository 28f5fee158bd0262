/*
 * Holds the player's union state: membership, daily counters, invitations, help requests, tech,
 * warehouse, impeachment and pirate-task data. Help requests are stored by help ID in
 * unionHelpDatas and indexed in a BSON-ignored map by help type and config ID, which OnInit
 * rebuilds after loading and AddUnionHelpData extends, so lookups by type and config can find the
 * request. Invitations live in a legacy ID list and a richer info map, and GetInviteUnionInfos
 * folds the list into the map. Pirate reward state resets when the server sends a new expiry time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Bson;
using GameCommon;
using GameCommon.Cfg;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    /// <summary>
    /// 玩家军团数据
    /// </summary>
    [BsonModel]
    public sealed class UnionData
    {
        public PlayerSummaryUnionInfo unionInfo = new PlayerSummaryUnionInfo(); //联盟信息

        public long unionID; //当前加入联盟ID
        public bool unionJoined; //联盟中
        
        // 不是缓存数据，不能重连后重新获取，因数据不完整无法重建，需从服务器获取
        public int dailyHelpGetSilverCount; //今日帮助获得的银币数量，包括新手期间可获得银币次数 _-1
        
        [BsonSerializationTargets(SerializationTargets.Sync)]
        public int canJoinRallyCount; //可参加集结次数 _-1

        public int dailyReceiveGiftCount; //今天领取的礼物数量
        public bool showBuyPlayerName; //是否显示建筑加速玩家名称 _-1
        public long unionResDonateNum; //捐献资源的数量
        public int unionDonateCount; //联盟成员今天捐赠次数上限

        public List<long> inviteUnionIDs = new List<long>(); //邀请军团ID (每次下线弹一次)
        public Dictionary<long, InviteUnionInfo> inviteUnionInfos = new Dictionary<long, InviteUnionInfo>(); // 军团邀请信息
        public Dictionary<int, InviteUnionInfo> specialInviteUnionInfos = new Dictionary<int, InviteUnionInfo>(); // 特殊邀请信息
        public Dictionary<string, UnionNumericData> unionNumericDatas = new Dictionary<string, UnionNumericData>(); //军团数值属性（作用到所有成员）
        public Dictionary<long, UnionHelpInfo> unionHelpDatas = new Dictionary<long, UnionHelpInfo>(); //请求军团帮助记录
        /// <summary>
        /// Two-level index: outer key is the UnionHelpType cast to int, inner key is the config ID,
        /// value is the help ID in unionHelpDatas; one request per type and config is indexed, a
        /// later one replacing the earlier.
        /// </summary>
        [BsonIgnore]
        private Dictionary<int, Dictionary<int, long>> mReqHelpDatas = new Dictionary<int, Dictionary<int, long>>(); // 帮助ID =》帮助数据

        public long unionDonateTime; //下次可捐献时间（服务器记录）
        public int unionDiamondDonateCount; //钻石捐赠次数
        public int todayMaxPriceRate; //今天最大价格系数


        [BsonSerializationTargets(SerializationTargets.Sync)]
        public UnionTechInfo unionTechInfo = new UnionTechInfo(); //军团科技
        
        [BsonSerializationTargets(SerializationTargets.Sync)]
        public UnionWarehouseInfo unionWarehouseInfo = new UnionWarehouseInfo(); //军团战略仓库资源
        public int freeSpeedUpCount; //军团免费加速次数
        public HashSet<int> occupyKvkWonderIDs = new HashSet<int>(); //枢纽城市中攻下的奇观

        [BsonSerializationTargets(SerializationTargets.Sync)]
        public ImpeachInfo impeachInfo = new ImpeachInfo(); //弹劾相关数据
        
        public long pirateRewardExpireTime; // 当前海盗王奖励有效结束时间
        public long lastReceivePirateUnionID; // 获得海盗王奖励的军团ID; 
        public long lastBeInviteTeleportID; //上一个跳转迁城的军团ID
        public long lastInviteTeleportTime; //跳转迁城的时间
        public long nextSystemInviteTime; //下一次系统跳转迁城的时间
        public long lastSystemKickTime; //上一次系统踢出的时间
        public long nextCheckActiveUnionTime; //下次检查玩家所属军团活跃度的时间
        public long lastRefreshTaskPirateTime; //上一次刷新军团海盗任务时间
        
        [BsonSerializationTargets(SerializationTargets.Sync)]
        public HashSet<int> finishPirateLevel = new HashSet<int>(); //服务器下发的已通关的海盗等级任务

        public HashSet<int> receivePirateLevel = new HashSet<int>(); //玩家已经领取的海盗等级任务奖励
        public Dictionary<int, UnionPirateTaskData> taskPirateDatas = new Dictionary<int, UnionPirateTaskData>(); //任务配置ID = 军盟海盗任务数据

        public long pirateRewardUnionId; // 海盗王对应的军团id，用于在联盟改名的时候能清除海盗王的剩余时间
        public long pirateRewardTime; // 海盗王的剩余时间，用于配置发生变化的时候能在本地立即刷新，不需要待服务器通知

        public long nextTrapDamageRewardTime; // 上次下发致残奖励的时间
        public bool receivedMpReward; // 本周是否领取过联盟MP
        public long weekTotalMp; // 上周总MP

        public void OnInit()
        {
            // Clearing first keeps the rebuild from mixing with index entries left from an earlier
            // load.
            mReqHelpDatas.Clear();
            foreach (var (id, info) in unionHelpDatas)
            {
                var type = (int)info.type;
                if (!mReqHelpDatas.TryGetValue(type, out var dict))
                {
                    dict = new Dictionary<int, long>();
                    mReqHelpDatas[type] = dict;
                }
                
                // If two saved requests share a type and config ID, the one enumerated last takes
                // the index slot.
                dict[info.cfgID] = id;
            }
        }

        public Dictionary<long, InviteUnionInfo> GetInviteUnionInfos()
        {
            // 因为缓存中处理不了新格式数据，需要将一条记录转换为一个此数据
            if (inviteUnionIDs.Count <= 0)
            {
                return inviteUnionInfos;
            }

            // Each legacy ID without an info entry gets a default invite marked InviteJoin; IDs
            // already in the map keep their existing info.
            foreach (var unionID in inviteUnionIDs)
            {
                if (inviteUnionInfos.ContainsKey(unionID)) continue;
                
                inviteUnionInfos[unionID] = new InviteUnionInfo()
                {
                    bIJoinType = BIJoinType.InviteJoin,
                };
            }

            // Clearing the list makes the conversion run once; later calls return the map through
            // the early exit.
            inviteUnionIDs.Clear();
            return inviteUnionInfos;
        }

        public bool ContainInviteUnionId(long unionId)
        {
            return inviteUnionIDs.Contains(unionId) || inviteUnionInfos.ContainsKey(unionId);
        }

        public void AddInviteUnionId(long unionId, InviteUnionInfo inviteUnionInfo)
        {
            // Skips the add while the ID is still in the legacy list, and TryAdd keeps any info
            // already stored for that ID.
            if (!inviteUnionIDs.Contains(unionId))
            {
                inviteUnionInfos.TryAdd(unionId, inviteUnionInfo);
            }
        }

        public void RemoveInviteUnionId(long unionId)
        {
            // Removes from both stores because an invite may still sit in the legacy list before
            // conversion.
            inviteUnionIDs.Remove(unionId);
            inviteUnionInfos.Remove(unionId);
        }

        public void ClearInviteUnion()
        {
            inviteUnionIDs.Clear();
            inviteUnionInfos.Clear();
            specialInviteUnionInfos.Clear();
        }

        public void RemoveSpecialInviteUnionId(BIJoinType biJoinType)
        {
            specialInviteUnionInfos.Remove((int)biJoinType);
        }

        public void AddSpecialInviteUnionId(BIJoinType biJoinType, InviteUnionInfo inviteUnionInfo)
        {
            // Keyed by join type, so one special invite per type is kept and a new one replaces
            // the old.
            specialInviteUnionInfos[(int)biJoinType] = inviteUnionInfo;
        }

        public Dictionary<int, InviteUnionInfo> GetSpecialInviteUnionId()
        {
            return specialInviteUnionInfos;
        }
        
        public void AddUnionHelpData(UnionHelpInfo unionHelpInfo)
        {
            // An earlier request with the same type and config stays in unionHelpDatas, but the
            // index below is repointed at this help ID.
            unionHelpDatas[unionHelpInfo.helpID] = unionHelpInfo;

            var helpId = unionHelpInfo.helpID;
            var type = (int)unionHelpInfo.type;
            if (!mReqHelpDatas.TryGetValue(type, out var dict))
            {
                dict = new Dictionary<int, long>();
                mReqHelpDatas[type] = dict;
            }
            
            dict[unionHelpInfo.cfgID] = helpId;
        }

        public void OnUnionHelpFinished(UnionHelpType type, int cfgId)
        {
            if (!mReqHelpDatas.TryGetValue((int)type, out var dict))
            {
                return;
            }

            // Removing the index entry yields the help ID used to drop the stored request; a type
            // or config with no entry changes nothing.
            if (!dict.Remove(cfgId, out var helpId))
            {
                return;
            }

            unionHelpDatas.Remove(helpId);
        }

        public long GetUnionHelpId(UnionHelpType type, int cfgId)
        {
            if (!mReqHelpDatas.TryGetValue((int)type, out var dict))
            {
                // Zero means no indexed request for this type and config.
                return 0;
            }
            
            return dict.GetValueOrDefault(cfgId, 0);
        }

        /// <summary>
        /// A request may be sought again when none is indexed, when the indexed help ID has no
        /// stored data, or when the stored request's expireTime has passed.
        /// </summary>
        public bool CheckCanSeekUnionHelp(UnionHelpType type, int cfgId)
        {
            if (!mReqHelpDatas.TryGetValue((int)type, out var dict))
            {
                return true;
            }
            if (!dict.TryGetValue(cfgId, out var helpId))
            {
                return true;
            }

            if (!unionHelpDatas.TryGetValue(helpId, out var data))
            {
                return true;
            }

            return GameTime.Time > data.expireTime;
        }

        /// <summary>
        /// 增加军盟帮助直接获得的银币次数
        /// </summary>
        /// <param name="addCount">增加的数量</param>
        public int AddUnionHelpGetSilverCount(int addCount)
        {
            if (addCount <= 0)
            {
                return 0;
            }
            // Already at or over the configured limit, so nothing is granted.
            if (dailyHelpGetSilverCount >= CConstCfg.Instance.GuildHelpSilverCoinLimit)
            {
                return 0;
            }

            // Grants only up to the remaining allowance; e.g. with limit 10, current 8 and
            // addCount 5, real is 2 and the count becomes 10.
            var real = Math.Min(CConstCfg.Instance.GuildHelpSilverCoinLimit - dailyHelpGetSilverCount,
                addCount);
            if (real > 0)
            {
                dailyHelpGetSilverCount += real;
            }

            return real;
        }

        public void UpdateUnionPirateInfo(List<int> finishLevels, long rewardExpireTime)
        {
            // With an earlier reward from a union other than the current one and an unchanged
            // expiry, the whole update is skipped, keeping the earlier finish and claim state.
            if (lastReceivePirateUnionID != 0 &&
                lastReceivePirateUnionID != unionID && 
                pirateRewardExpireTime == rewardExpireTime)
            {
                // 军团已更改且领取任务还在有效期内
                return;
            }
            
            // The set is replaced rather than merged; a null or empty list leaves it empty.
            finishPirateLevel.Clear();
            if (finishLevels?.Count > 0)
            {
                finishPirateLevel.UnionWith(finishLevels);
            }

            // A new expiry starts a fresh reward period: the source union and claimed levels are
            // reset and the new expiry is stored.
            if (pirateRewardExpireTime != rewardExpireTime)
            {
                // 过期了
                lastReceivePirateUnionID = 0;
                receivePirateLevel.Clear();
                pirateRewardExpireTime = rewardExpireTime;
            }
        }
    }
}
