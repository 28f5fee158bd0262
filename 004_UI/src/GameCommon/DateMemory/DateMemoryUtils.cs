/*
 * Helpers for date memory data. Three pairs of methods pack a group ID and a smaller number
 * (level, star or memory ID) into one int and split it back. GetMaxMemoryLevel reads a group's
 * level cap through the memory config. CompareDateMemory is a sort comparison that orders by the
 * player's memory state, then by a key chosen by sortType, then by the config Sort field, then by
 * ID.
 */
using DataModel;
using GameCommon.Cfg;
using Logic;

namespace GameCommon.DateMemory
{
    public class DateMemoryUtils
    {
        /// <summary>
        /// 魔法数字 用于对不同数据做区分
        /// </summary>
        public const int MEMORY_MAGIC_NUM = 10000;


        /// <summary>
        /// 生成约会回忆划配置ID
        /// </summary>
        /// <param name="groupID">对应回忆录ID</param>
        /// <param name="level">对应回忆录等级</param>
        /// <returns></returns>
        public static int GenMemoryLevelID(int groupID, int level)
        {
            // Example: group 12, level 3 gives 120003; group IDs of 214749 or more overflow int.
            return groupID * MEMORY_MAGIC_NUM + level;
        }

        /// <summary>
        /// 解析约会回忆配置ID
        /// </summary>
        /// <param name="memoryLevelID"></param>
        /// <returns>
        /// Item1:groupID
        /// Item2:lavel
        /// </returns>
        public static (int, int) ParseMemoryLevelID(int memoryLevelID)
        {
            // Division and remainder undo the packing, so 120003 gives (12, 3).
            int groupID = memoryLevelID / MEMORY_MAGIC_NUM;
            int level = memoryLevelID % MEMORY_MAGIC_NUM;
            return (groupID, level);
        }

        /// <summary>
        /// Uses the same packing with the star as the low part, so a level ID and a break ID with
        /// equal parts are the same int.
        /// </summary>
        public static int GenMemoryBreakID(int groupID, int star)
        {
            return groupID * MEMORY_MAGIC_NUM + star;
        }

        public static (int, int) ParseMemoryBreakID(int memoryBreakID)
        {
            int groupID = memoryBreakID / MEMORY_MAGIC_NUM;
            int level = memoryBreakID % MEMORY_MAGIC_NUM;
            return (groupID, level);
        }
        public static int GenMemoryDataID(int groupID, int memoryID)
        {
            return groupID * MEMORY_MAGIC_NUM + memoryID;
        }

        public static (int, int) ParseMemoryDataID(int memoryDataID)
        {
            int groupID = memoryDataID / MEMORY_MAGIC_NUM;
            int level = memoryDataID % MEMORY_MAGIC_NUM;
            return (groupID, level);
        }

        public static int GetMaxMemoryLevel(int memoryID)
        {
            // The memory config's AttriData is the key into GroupInfos; an unknown memory ID and a
            // group missing from GroupInfos both give 0.
            var cfg = CMemory.I(memoryID);
            if (cfg == null)
                return 0;

            if(CMemoryData.Instance.GroupInfos.TryGetValue(cfg.AttriData, out var groupInfo))
            {
                return groupInfo.MaxLevel;
            }
            return 0;
        }

        public static int CompareDateMemory(int memoryID1,int memoryID2,int sortType)
        {
            var cfg1 = CMemory.I(memoryID1);
            // A missing first config returns -1 and places it first, before the second config is
            // checked.
            if (cfg1 == null)
                return -1;

            var cfg2 = CMemory.I(memoryID2);
            if (cfg2 == null)
                return 1;

            var meta = G.Player.GetMeta<DateMemoryMeta>();
            var state1 = (int)meta.GetMemoryState(memoryID1);
            // Completed is counted as CanLevelUp, so these two states tie and fall through to the
            // later keys.
            if (state1 == (int)DateMemoryState.Completed)
                state1 = (int)DateMemoryState.CanLevelUp;
            var state2 = (int)meta.GetMemoryState(memoryID2);
            if (state2 == (int)DateMemoryState.Completed)
                state2 = (int)DateMemoryState.CanLevelUp;
            if (state1 != state2)
            {
                // Subtracting in reverse puts higher state values first.
                return state2-state1;
            }
            // sortType 1 puts higher rarity first and 2 puts higher current level first; any other
            // value goes straight to the Sort field.
            if (sortType == 1)
            {
                if (cfg1.Rarity != cfg2.Rarity)
                {
                    return cfg2.Rarity - cfg1.Rarity; 
                }
            }
            else if (sortType == 2)
            {
                var level1 = meta.GetMemoryLevel(memoryID1);
                var level2 = meta.GetMemoryLevel(memoryID2);
                if(level1!=level2)
                {
                    return level2 - level1;
                }
            }

            if(cfg1.Sort!=cfg2.Sort)
            {
                return cfg2.Sort - cfg1.Sort;
            }

            // The last tiebreak is ascending memory ID, so distinct IDs never compare equal.
            return memoryID1 - memoryID2;
        }
    }
}
