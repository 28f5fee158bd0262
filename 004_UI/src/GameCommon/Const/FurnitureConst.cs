/*
 * Defines furniture type codes, skin kinds, fixed config ids and the 3 by 3 room grid. It also
 * turns a furniture type into the filter page that lists it and into the icon name that marks it.
 * PAGE_TYPES drives both GetPageIndex and which types each page shows. RoomSortIDArray, RoomIDList
 * and RoomCenterPos describe the same nine rooms by id.
 */
using System.Collections.Generic;

namespace GameCommon.Const
{
    public static class FurnitureConst
    {
        // 家具类型
        public const int CFurnitureResType = 2;         //资源
        /// <summary>
        /// The type codes used here are 2 to 7, 10 and 11; 8 and 9 have no constant.
        /// </summary>
        public const int CFurnitureDecorateType = 3;    //装饰
        public const int CFurnitureOuterDecorateType = 4;    //外部装饰
        public const int CFurnitureFloorDecorateType = 5;    //地面装饰
        public const int CFurnitureWallDecorateType = 6;    //墙面装饰
        //功能
        public const int CFurnitureFunctionCounterType = 7;    //柜台
        /// <summary>
        /// Production has no page of its own: it shares page 2 of PAGE_TYPES with interior
        /// decoration, and GetFurnitureTypeIcon has no case for it.
        /// </summary>
        public const int CFurnitureFunctionProductionType = 10;
        /// <summary>
        /// The player function type owns page 1 and shows the counter icon, the same one as
        /// CFurnitureFunctionCounterType.
        /// </summary>
        public const int CFurniturePlayerFunctionType = 11; // 玩家自定义功能
        //用于铺摊的柜台cfgId
        public const int FurnitureCounterCfgID = 11101001;
        //存储箱cfgId 玩家默认送柜台+存储箱
        public const int FurnitureStorageBoxCfgID = 11001001;
        //家具容量提升道具
        public const int FURNITURE_CAPACITY_ITEM_ID = 2061;
        //新玩家默认房间
        public const int NEW_PLAYER_DEFAULT_ROOM_ID = 2;
        //默认房间允许扩建队列数量
        public const int RoomAllowExpansionQueueNumber = 1;
        //拥有外观类型，地面
        public const int CSkinFloorType = 1;
        //拥有外观类型，墙面
        public const int CSkinWallType = 2;
        //装饰的获取类型
        public const int FURNITURE_DECORATE_GET_ITEM = 1;//从道具领取的家具
        public const int FURNITURE_DECORATE_GET_PACK = 2;//直接配置在礼包表的家具
        public const int FURNITURE_DECORATE_GET_SHOP = 3;//商城购买的家具
        //框架，即墙面装饰
        public const int CSkinFrameworkType = 3;
        /// <summary>
        /// The show type and the decoration acquisition kinds above are separate code spaces from
        /// the furniture type codes, so equal numbers do not mean the same thing.
        /// </summary>
        public const int STALL_FURNITURE_SHOW_TYPE = 1;//展示家具
        // 筛选类型
        public static readonly List<List<int>> PAGE_TYPES = new List<List<int>>
        {
            new List<int>{CFurnitureResType},        // 资源类型
            new List<int>{CFurniturePlayerFunctionType},        // 柜台         //「你要卖啥」的操作故露出柜台类型，并仅露出标签「玩家」的柜台
            new List<int>{CFurnitureDecorateType, CFurnitureFunctionProductionType},
            new List<int>{CFurnitureFloorDecorateType},
            new List<int>{CFurnitureWallDecorateType},
        };

        // 支持建造筛选类型
        public static readonly List<int> SupportCreateTypes = new List<int>
        {
            CFurnitureResType,
            CFurnitureDecorateType,
            CFurnitureOuterDecorateType, 
            CFurnitureFloorDecorateType, 
            CFurnitureWallDecorateType,
            CFurniturePlayerFunctionType,
        };

        // 编号与Id
        public static readonly int[,] RoomSortIDArray = { { 1, 2, 3 }, { 4, 5, 6 }, { 7, 8, 9 } };
        /// <summary>
        /// RoomIDList holds the ids of RoomSortIDArray read row by row: row r, column c holds r * 3
        /// + c + 1, so [1, 2] is 6. In RoomCenterPos the centres step 13 units along x (6, 19, 32)
        /// per column and along z (18, 31, 44) per row, so room 5 sits at (19, 0, 31).
        /// </summary>
        public static readonly List<int> RoomIDList = new List<int>(){1, 2, 3, 4, 5, 6, 7, 8, 9};
        // 房间中心点坐标
        public static readonly Dictionary<int, alteria.Vec3Int> RoomCenterPos = new Dictionary<int, alteria.Vec3Int>
        {
            {1, new alteria.Vec3Int(){V3 = new UnityEngine.Vector3(6,0,18)}},
            {2, new alteria.Vec3Int(){V3 = new UnityEngine.Vector3(19,0,18)}},
            {3, new alteria.Vec3Int(){V3 = new UnityEngine.Vector3(32,0,18)}},
            {4, new alteria.Vec3Int(){V3 = new UnityEngine.Vector3(6,0,31)}},
            {5, new alteria.Vec3Int(){V3 = new UnityEngine.Vector3(19,0,31)}},
            {6, new alteria.Vec3Int(){V3 = new UnityEngine.Vector3(32,0,31)}},
            {7, new alteria.Vec3Int(){V3 = new UnityEngine.Vector3(6,0,44)}},
            {8, new alteria.Vec3Int(){V3 = new UnityEngine.Vector3(19,0,44)}},
            {9, new alteria.Vec3Int(){V3 = new UnityEngine.Vector3(32,0,44)}},
        };
        
        // 引导展示房间
        public static readonly List<int> ShowGuideRoomIDList = new List<int>(){2, 5, 3, 1, 6, 4, 8, 9, 7};

        // 资料库内皮肤的页签 配置的Const.CSkinPhase 
        public static readonly List<int> SkinPageTypes = new List<int>() { 1, 2, 3 };
        /// <summary>
        /// Scans the pages in order and returns the first whose list holds cfgType, or -1 when none
        /// does. Example: type 10 gives 2 and type 11 gives 1, while outer decoration (4) and
        /// counter (7) give -1.
        /// </summary>
        public static int GetPageIndex(int cfgType)
        {
            for (var i = 0; i < PAGE_TYPES.Count; i++)
            {
                if (PAGE_TYPES[i].Contains(cfgType))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Counter and player function types share one icon; any type without a case, such as
        /// production (10), gets an empty string.
        /// </summary>
        public static string GetFurnitureTypeIcon(int cfgType)
        {
            switch (cfgType)
            {
                case CFurnitureResType:
                    return "DK_icon_shop_furniture_type_bins";
                case CFurnitureDecorateType:
                    return "DK_icon_shop_furniture_type_intdeco_small";
                case CFurnitureOuterDecorateType:
                    return "DK_icon_shop_furniture_type_outdeco";
                case CFurnitureFloorDecorateType:
                    return "DK_icon_shop_furniture_type_floordeco";
                case CFurnitureWallDecorateType:
                    return "DK_icon_shop_furniture_type_walldeco";
                case CFurnitureFunctionCounterType:
                    return "DK_icon_shop_furniture_type_counter_small";
                case CFurniturePlayerFunctionType:
                    return "DK_icon_shop_furniture_type_counter_small";
                default: return "";
            }
        }
        // 新玩家默认解锁皮肤
        public static readonly Dictionary<int, int> NewPlayerDefaultUnLockSkinId = new Dictionary<int, int>
        {
            {CSkinFrameworkType, 1001001 },//墙
            {CSkinFloorType, 2001001 },   //地
            {CSkinWallType, 3001001 }//大门
        };
    }
}
