/*
 * Holds shop ids, shop type numbers and lookup tables. The tables pick the clock for a refresh
 * type and the UI class to open for a shop type.
 */
using System;
using System.Collections.Generic;
using GameCommon.Cfg;

namespace GameCommon.Const
{
    public static class ShopConst
    {
        /// <summary>
        /// 商店的道具类型 普通
        /// </summary>
        public const int SHOP_ITEM_TYPE_ITEM = 1;

        /// <summary>
        /// 商店的道具类型 图纸
        /// </summary>
        public const int SHOP_ITEM_TYPE_BLUEPRINT = 2;

        /// <summary>
        /// 联盟商店
        /// </summary>
        public const int UNION_SHOP_GROUP_ID = 102;

        /// <summary>
        ///Vip商店
        /// </summary>
        public const int VIP_SHOP_GROUP_ID = 103;

        /// <summary>
        /// 黑市商会商店ID
        /// </summary>
        public const int BLACK_MARKET_SHOP_ID = 104;

        /// <summary>
        /// 神秘商店ID
        /// </summary>
        public const int SECRET_SHOP_ID = 105;

        /// <summary>
        /// 情人节商店ID
        /// </summary>
        public const int LOVE_SHOP_ID = 106;
        
        /// <summary>
        /// 入侵商店ID
        /// </summary>
        public const int INVASION_SHOP_ID = 120;

        /// <summary>
        /// 航线商店ID
        /// </summary>
        public const int ROUTE_SHOP_ID = 130;

        public const int INFINITE = 999999;

        /// <summary>
        /// 商人阵营商店
        /// </summary>
        public const int SHOP_TYPE_ARENA = 8;

        /// <summary>
        /// 特殊活动商店
        /// </summary>
        public const int SHOP_TYPE_ACTV = 9;

        /// <summary>
        /// Shop type of the route shop; SHOP_TYPE_ARENA, SHOP_TYPE_ACTV and this value are also
        /// keys in ShopUIType.
        /// </summary>
        public const int SHOP_TYPE_ROUTE = 10;


        public static readonly HashSet<int> ShopLimitShowType = new HashSet<int>() { 3, 2 };
        public static readonly HashSet<int> ShopLimitShowNoEndType = new HashSet<int>() { 4 };

        /// <summary>
        /// Maps refresh types 1 to 3 to clock ids; any other refresh type has no entry.
        /// </summary>
        public static readonly Dictionary<int, int> ShopRefreshType2ClockID = new Dictionary<int, int>(){
           { 1,1003 },
           { 2,1002 },
           { 3,1001 }
        };


        /// <summary>
        /// Maps each shop type to the UI class to open. Type 6 and every type above 10 have no
        /// entry, so the indexer throws KeyNotFoundException for them and TryGetValue returns
        /// false.
        /// </summary>
        public static readonly Dictionary<int, Type> ShopUIType = new Dictionary<int, Type>()
        {
            { 1 , typeof(UI.UIItemShop)},
            { 2 , typeof(UI.UIAllianceShop)},
            { 3 , typeof(UI.UIVipShop)},
            { 4 , typeof(UI.UIBlackMarketShop)},
            { 5 , typeof(UI.UISecretShop)},
            { 7 , typeof(UI.UIBluePrintsShop)},
            { SHOP_TYPE_ARENA , typeof(UI.UIArenaShop)},
            { SHOP_TYPE_ACTV , typeof(UI.UIActvShop)},
            { SHOP_TYPE_ROUTE , typeof(UI.UIRouteShop)},
        };
    }
}
