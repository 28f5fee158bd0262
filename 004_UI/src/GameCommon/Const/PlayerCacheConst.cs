/*
 * Holds the limits, section names and refresh intervals for caching other players' data. The
 * string constants name the cache sections. PlayerBaseCacheInfo groups the basic and union
 * sections for membership checks. Request size, field count and overall cache size each have their
 * own cap, and the server and client intervals are both 30000.
 */
using System.Collections.Generic;

namespace GameCommon.Const
{
    public static class PlayerCacheConst
    {
        /// <summary> 玩家缓存数据请求包中包含的玩家最大数量 </summary>
        public const int PLAYER_CACHE_UPDATE_MAX_NUM = 50;
        
        /// <summary> 玩家基础信息缓存  </summary>
        public const string PLAYER_CACHE_BASIC_INFO = "basicInfo";
        
        /// <summary> 联盟信息缓存  </summary>
        public const string PLAYER_CACHE_UNION_INFO = "unionInfo";
        
        /// <summary> 拜访信息缓存  </summary>
        public const string PLAYER_CACHE_VISIT_INFO = "visitInfo";
        
        /// <summary> 账户信息缓存  </summary>
        public const string PLAYER_CACHE_ACCOUNT_INFO = "accountInfo";
        
        /// <summary> 竞技场信息缓存  </summary>
        public const string PLAYER_CACHE_ARENA_INFO = "arenaInfo";
        
        /// <summary> 英雄贴纸信息缓存  </summary>
        public const string PLAYER_CACHE_HERO_STICKER_INFO = "heroStickerInfo";
        
        /// 玩家缓存字段数量上限
        public const int PLAYER_CACHE_MAX_PLAYER_NUM = 100;
        
        /// <summary>
        /// Holds two of the six section names, so a lookup for the visit, account, arena or sticker
        /// section returns false.
        /// </summary>
        public static readonly HashSet<string> PlayerBaseCacheInfo = new HashSet<string>()
        {
            PLAYER_CACHE_BASIC_INFO,
            PLAYER_CACHE_UNION_INFO,
        };
        
        /// 服务器缓存刷新间隔
        public const int SERVER_PLAYER_CACHE_UPDATE_INTERVAL = 30000;
        
        /// 客户端缓存刷新间隔
        public const int CLIENT_PLAYER_CACHE_UPDATE_INTERVAL = 30000;
        
        // 玩家缓存大小
        public const int PLAYER_CACHE_SIZE = 500;
    }
}
