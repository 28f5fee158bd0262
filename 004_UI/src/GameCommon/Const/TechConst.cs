/*
 * Defines codes for tech tree groups, queues, research stages and node kinds, plus per-group
 * tables for queue type, queue counts, a factor, the owning building and stage text keys. Group
 * and queue codes use the same numbers, and every table is keyed by group code.
 * GroupType2QueueType has no KVK entry, so indexing it with KVK throws KeyNotFoundException.
 */
using System.Collections.Generic;
using GameCommon.Cfg;

namespace GameCommon.Const
{
    public class TechGroupType
    {
        public const int LIBRARY = 1; // 图书馆类型
        public const int PORT = 2; // 港口类型
        public const int KVK = 3; // 元祖研究
    }
    
    /// <summary>
    /// Values match TechGroupType one for one.
    /// </summary>
    public class TechQueueType
    {
        public const int LIBRARY = 1;
        public const int PORT = 2;
        public const int KVK = 3;
    }
    
    public static class TechConst
    {
        /* 元祖研究阶段 */
        public const int TECH_STAGE1 = 1; // 阶段1
        public const int TECH_STAGE2 = 2; // 阶段2
        public const int TECH_STAGE3 = 3; // 阶段3
        /// <summary>
        /// Stages 1 to 3 in ascending order, which is also the key set of Stage2Tid.
        /// </summary>
        public static readonly List<int> TechStageList = new List<int> { TECH_STAGE1, TECH_STAGE2, TECH_STAGE3 };
        
        /* 元祖研究类型 */
        public const int TECH_NODE_TYPE_BASE = 1; // 基础研究
        public const int TECH_NODE_TYPE_HIGH = 2; // 高级研究
        public const int TECH_NODE_TYPE_CORE = 3; // 核心研究
        public const int TECH_NODE_TYPE_UNLIMITED = 4; // 无尽研究
        /* 科技树类型 */
        public static readonly List<int> GroupTypeList =
            new List<int> { TechGroupType.LIBRARY, TechGroupType.PORT, TechGroupType.KVK };

        /* 科技队列类型 */
        public static readonly Dictionary<int, int> GroupType2QueueType = new Dictionary<int, int>
        {
            { TechGroupType.LIBRARY, TechQueueType.LIBRARY }, 
            { TechGroupType.PORT, TechQueueType.PORT },
        };

        /* 科技树队列值 */
        public static readonly Dictionary<int, int> GroupType2QueueDefaultNum = new Dictionary<int, int>
        {
            { TechGroupType.LIBRARY, 1 },
            { TechGroupType.PORT, 1 },
            { TechGroupType.KVK, 1 },
        };

        /// <summary>
        /// Every group's maximum is 1, the same as its default, so no group goes beyond one queue.
        /// </summary>
        public static readonly Dictionary<int, int> GroupType2QueueMaxNum = new Dictionary<int, int>
        {
            { TechGroupType.LIBRARY, 1 },
            { TechGroupType.PORT, 1 },
            { TechGroupType.KVK, 1 },
        };

        /// <summary>
        /// The factor is 100 for LIBRARY and KVK and 10000 for PORT.
        /// </summary>
        public static readonly Dictionary<int, int> GroupType2Factor = new Dictionary<int, int>
        {
            { TechGroupType.LIBRARY, 100 }, 
            { TechGroupType.PORT, 10000 }, 
            { TechGroupType.KVK, 100 }
        };

        /// <summary>
        /// Only two building IDs map to a group, and none maps to KVK, so a KVK lookup misses.
        /// </summary>
        public static readonly Dictionary<int, int> BuildingID2GroupType = new Dictionary<int, int>
        {
            { 1425001, TechGroupType.LIBRARY },
            { 1427001, TechGroupType.PORT },
        };

        public static readonly Dictionary<int, string> Stage2Tid = new Dictionary<int, string>
        {
            { TECH_STAGE1, "Text_KVK_Research_Stage_1" },
            { TECH_STAGE2, "Text_KVK_Research_Stage_2" },
            { TECH_STAGE3, "Text_KVK_Research_Stage_3" },
        };
    }
}
