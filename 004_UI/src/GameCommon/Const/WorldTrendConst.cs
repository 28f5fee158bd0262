/*
 * Holds the world trend stage, finish condition and event subject codes, the function types that
 * count toward world trend, and map merge ids taken from the CMapMerge config.
 */
using GameCommon.Cfg;
using System.Collections.Generic;

namespace GameCommon.Const
{
    public static class WorldTrendConst
    {
        /*
         * // 阶段 stage
// 1 赤潮 (先不要押注)
// 2 王座 (先不要押注)
// 3 破冰 (先不要押注)
       */

        public const int WORLD_TREND_STAGE_1 = 1; // 赤潮
        public const int WORLD_TREND_STAGE_2 = 2; // 王座
        public const int WORLD_TREND_STAGE_3 = 3; // 破冰
        /// <summary>
        /// Read once from CMapMerge.Instance when the class is first initialized, so this copy does
        /// not follow later changes to that config. Stage2SeaArea2MapMergeID, by contrast, reads
        /// the config on every access.
        /// </summary>
        public static readonly int AllMapMergeID = CMapMerge.Instance.AllMapMergeID; // 联合王国对应的大本营分区ID （4区+5区）

        // 任务阶段结束条件：任务阶段结束条件：
        // 0 - 未设置
        // 1 - 最终任务完成
        // 2 - 活动时间结束(结束时会算一次缺的)
        public const int WORLD_TREND_FINISH_TASK_FINISH = 1;
        /// <summary>
        /// Finish condition 0 means unset and has no constant.
        /// </summary>
        public const int WORLD_TREND_FINISH_TIME_END = 2;

        // 事件类型
        public const int WORLD_TREND_EVENT_BODY_ALL_PLAYER = 1;//"全服玩家",
        public const int WORLD_TREND_EVENT_BODY_ALL_UNION = 2;//"所有联盟",
        public const int WORLD_TREND_EVENT_BODY_UNION = 3;//"特定联盟",
        public const int WORLD_TREND_EVENT_BODY_PLAYER = 4;//"特定玩家",
        
        //需要纳入世界动态计数功能的功能类型
        public static readonly HashSet<int> AddWorldTrendCountTypes = new HashSet<int>()
        {
            450, //赤潮
            410, //王座
        };

        public static System.Collections.Generic.IReadOnlyDictionary<int, int> Stage2SeaArea2MapMergeID =>CMapMerge.Instance.Stage2SeaArea2MapMergeID;
        
        //世界动态阶段集合
        public static readonly List<int> UnionWorldTrendStageIds= new List<int>();

    }
}
