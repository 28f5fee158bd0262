/*
 * Holds a player's basic profile and a name record that maps a player name to the player id. It
 * also tracks personalized avatar frames in unlockFrameTimes, which maps a frame cfg id to an
 * expiry on the GameTime.Time scale, or to -1 for a permanent frame. UnlockNewHeadFrame writes
 * those expiries. IsUnlockFrame and CheckCanUseHeadFrame read them and remove any entry they find
 * expired. ClearExpireHeadFrame sweeps out every expired entry at once.
 */
using Bson;
using alteria;
using GameCommon;
using MongoDB.Bson.Serialization.Attributes;
using GameCommon.Cfg;
using System.Collections.Generic;
using System.Linq;

namespace DataModel
{

    [BsonModel]
    public sealed class ServerPlayerName
    {
        /// <summary>
        /// The name is the document id, so each name maps to exactly one player record.
        /// </summary>
        [BsonId]
        public string name;
        public long playerId;
        public int uid;
        public int originSeaArea;
    }
    
    // 基础信息
    [BsonModel]
    public sealed class BasicData
    {
        public int serverID;                  // 当前所在区服ID
        public int originServerID;            // 出生区服ID
        public int lastBeMergeServerID;       // 最后被合服ID
        public long lastBeMergeServerTime;    // 最后被合服时间

        public string version;                // 创角版本号
        public string name;                   // 玩家名字
        public int level;                     // 等级
        public SeaAreaFlag originSeaArea;             // 出生海域Flag
        [BsonSerializationTargets(SerializationTargets.Server)]
        public SeaAreaFlag seaArea;                   // 航海区Flag
        public bool isRobot;                  // 是否Robot
        public long lastDayUpdateUtcTs;       // 上一次Day更新的时间戳
        public long lastWeekUpdateUtcTs;      // 上一次Week更新的时间戳
        public long lastMonthUpdateUtcTs;     // 上一次Month更新的时间戳
        public int uid;
        public long createTime;               // 创建时间
        [BsonSerializationTargets(SerializationTargets.Server)]
        public long serverOpenTime;       // 服务器开服时间
        public long loginTime;                // 上次登入时间
        public long lastLogoutTime;           // 上次登出时间
        public long totalOnlineTime;          // 总共在线时间
        [BsonSerializationTargets(SerializationTargets.Client)]
        public ClientInfo clientInfoLastLogin;        // 上一次登录信息
        [BsonSerializationTargets(SerializationTargets.Server)]
        public string payToken;                // 支付工具生成的token
        public int changeNameCount;           // 已修改名字次数
        public long lastChangeNameTs;         // 上次改名时间
        public int headCfgId;                 // 当前头像cfgID
        public long headBanExpireTime;        // 禁止上传头像到期时间
        public long nameBanExpireTime;        // 禁止修改名字到期时间

        public int usedFrameCfgId;     // 当前佩戴的个性化头像框，-1表示未使用外显
        public long pvpKilledNums;     // 玩家被抢夺资源次数
        public int playerHeroDisplay;  // 船长当前展示形象,配置英雄皮肤表Id,0表示默认形象
        public int consecLoginDays;    // 连续登录天数
        [BsonSerializationTargets(SerializationTargets.Server)]
        public int randomSeed;         // 随机种子
        public string customHeadUrl = "";   // 自定义上传头像URL路径
        public bool bindAccount;       // 绑定账户
        public int gameScore;          // 玩家评价分数
        [BsonSerializationTargets(SerializationTargets.Server)]
        public Dictionary<int, int> originSeaAreaIndexNewArea = new();    // key：出生海域 区服生成海域priority	value：新海域

        /// <summary>
        /// Checks only whether a key exists in unlockFrameTimes, ignoring expiry; GetExpiredTime
        /// returns the stored value, which is 0 when absent and -1 when permanent.
        /// </summary>
        public bool IsHaveSkin(int skin)
        {
            return unlockFrameTimes.ContainsKey(skin);
        }

        public long GetExpiredTime(int skin)
        {
            return unlockFrameTimes.GetValueOrDefault(skin, 0);
        }
        
        /// <summary>
        /// 装备并显示个性化头像框
        /// <param name="unlockFrameTimes">
        /// 解锁个性化头像框的时间，单位s， -1 表示永久有效
        /// </param>
        /// </summary>
        public Dictionary<int, long> unlockFrameTimes = new Dictionary<int, long>();

        /// <summary>
        /// 检查是否有对应个性化头像框 并且没过期
        /// </summary>
        /// <param name="frameCfgId"></param>
        /// <returns></returns>
        public bool IsUnlockFrame(int frameCfgId)
        {
            // Reading has a side effect: an expired entry is removed, so later calls see no entry
            // at all. An expiry equal to the current time counts as expired.
            if(unlockFrameTimes.TryGetValue(frameCfgId, out var expired))
            {
                // 永久有效
                if(expired == -1)
                {
                    return true;
                }

                if(expired > GameTime.Time)
                {
                    return true;
                }

                // 记录过期装饰头像框
                unlockFrameTimes.Remove(frameCfgId);
                return false;
            }

            return false;
        }

        /// <summary>
        /// 检查是否能使用个性化头像框
        /// </summary>
        /// <param name="frameCfgId"></param>
        /// <returns></returns>
        public ErrorCode CheckCanUseHeadFrame(int frameCfgId)
        {
            // 是否无效
            if (null == CPersonalizeAvatarFrameCfg.I(frameCfgId))
            {
                return ErrCode.ErrCodeInvalidHeadFrame;
            }

            if (unlockFrameTimes.TryGetValue(frameCfgId, out var expired))
            {
                // 永久有效
                if (expired == -1)
                {
                    return ErrCodeCommon.ErrCodeSuccess;
                }

                if (expired > GameTime.Time)
                {
                    return ErrCodeCommon.ErrCodeSuccess;
                }

                // 记录过期装饰头像框
                unlockFrameTimes.Remove(frameCfgId);
                return ErrCode.ErrCodeHeadFrameLocked;
            }
            
            return ErrCode.ErrCodeHeadFrameLocked;
        }
        
        /// <summary>
        /// 解锁个性化头像框
        /// </summary>
        /// <param name="frameCfgId">头像框ID</param>
        /// <param name="addTime">解锁时间做加法 单位：S -1表示永久</param>
        /// <returns>返回解锁后的时间</returns>
        public long UnlockNewHeadFrame(int frameCfgId, long addTime)
        {
            // Example: absent (0) with addTime 3600 becomes GameTime.Time + 3,600,000. A stored
            // positive expiry T becomes T + 3,600,000, extended from T whether or not T is still
            // in the future.
            var time = unlockFrameTimes.GetValueOrDefault(frameCfgId, 0L);

            // Permanent is sticky: if either the stored value or the added time is -1, the frame
            // becomes permanent and no later add can shorten it.
            if (addTime == -1 || time == -1)
            {
                unlockFrameTimes[frameCfgId] = -1;
            }
            else 
            {
                addTime *= 1000; // 毫秒转换
                unlockFrameTimes[frameCfgId] = time > 0 ? time + addTime : GameTime.Time + addTime;
            }

            return unlockFrameTimes[frameCfgId];
        }
        
        /// <summary>
        /// 清除过期装饰头像框
        /// </summary>
        public void ClearExpireHeadFrame()
        {
            var nowTime = GameTime.Time;
            // The keys are copied to a list first because removing from the dictionary while
            // enumerating its Keys would throw.
            var expiredKeys = unlockFrameTimes.Keys.ToList();
            for (int i = 0; i < expiredKeys.Count; i++)
            {
                int key = expiredKeys[i];
                long time = unlockFrameTimes[key];
                // Uses the same expiry rule as the single-frame checks: -1 is kept, and anything
                // at or before now is dropped.
                if (time != -1 && time <= nowTime)
                {
                    unlockFrameTimes.Remove(key);
                }
            }
        }
    }
}
