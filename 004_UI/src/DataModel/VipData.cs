using Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    /// <summary>
    /// 玩家vip数据
    /// </summary>
    [BsonModel]
    public sealed class VipData
    {
        /// <summary>
        /// Plain saved fields with no logic; expireTime is compared elsewhere.
        /// </summary>
        public int level; //vip等级
        public long exp; //vip经验值

        public long signTime; //上次签到时间
        public long dailyRewardClaimTime; //奖励领取时间

        public long expireTime; //vip过期时间

        public bool hideVipIcon; //是否隐藏vip头像
    }
}
