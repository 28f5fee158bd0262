/*
 * Holds a player's date memories with their unlock sets and activity records. Each DateMemory
 * keeps id, score, level and star. Its numeric bonuses come from the memory, level-data and
 * break-cost config tables. They are cached in mDateMemoryNumeric on the first read of
 * DateMemoryNumeric, or rebuilt by UpdateDateMemoryNumeric. Scores can be added or set, which
 * creates the memory if absent, while level and star can only rise and only on memories that
 * already exist.
 */
using System.Collections.Generic;
using Bson;
using alteria;
using GameCommon.Cfg;
using GameCommon.DateMemory;
using GameCommon.Numeric;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    public class DateMemory
    {
        /// <summary>
        /// Affix key under which the power from level data and from star breakthrough is summed.
        /// </summary>
        private const int PowerNumericType = 11007;

        public int id;          // 记忆ID
        public int score;       // 记忆评分
        public int level;       // 记忆等级
        public int star;        //  '回忆突破'
        [BsonIgnore]
        public NumericValueDictionary mDateMemoryNumeric;
        /// <summary>
        /// Copies only the persisted fields, so the clone rebuilds its numeric cache on first use.
        /// </summary>
        public DateMemory Clone()
        {
            return new DateMemory
            {
                id = id,
                score = score,
                level = level,
                star = star
            };
        }

        // 返回dictionary表示词条ID-->附加数值，bool是成功
        public bool GetDateMemoryAffixInfos(out Dictionary<int, long> affixInfos)
        {
            affixInfos = new Dictionary<int, long>();
            var memoryCfg = CMemory.I(id);
            if (memoryCfg == null)
            {
                return false;
            }

            var dataCfgID = DateMemoryUtils.GenMemoryDataID(memoryCfg.AttriData, level);
            var dataCfg = CMemoryData.I(dataCfgID);
            if (dataCfg == null)
            {
                return false;
            }

            affixInfos[dataCfg.BuffTemplate] = affixInfos.GetValueOrDefault(dataCfg.BuffTemplate) + dataCfg.BuffParam;
            affixInfos[PowerNumericType] = affixInfos.GetValueOrDefault(PowerNumericType) + dataCfg.Power;

            var breakCfg = CMemoryBreakCost.I(DateMemoryUtils.GenMemoryBreakID(memoryCfg.BreakData, star));
            if (breakCfg != null)
            {
                affixInfos[PowerNumericType] = affixInfos.GetValueOrDefault(PowerNumericType) + breakCfg.Power;
            }
            return true;
        }

        /// <summary>
        /// Ignores the success flag, so missing config yields numerics built from an empty affix
        /// map.
        /// </summary>
        public void UpdateDateMemoryNumeric()
        {
            GetDateMemoryAffixInfos(out var affixInfos);
            mDateMemoryNumeric = affixInfos.ConvertAffixToNumericValueDictionary();
        }

        /// <summary>
        /// Reading PowerCap triggers the lazy numeric build when the cache is empty.
        /// </summary>
        [BsonIgnore]
        public long PowerCap => DateMemoryNumeric.PowerCap;

        [BsonIgnore]
        public NumericValueDictionary DateMemoryNumeric
        {
            get
            {
                if (mDateMemoryNumeric == null)
                {
                    GetDateMemoryAffixInfos(out var affixInfos);
                    mDateMemoryNumeric = affixInfos.ConvertAffixToNumericValueDictionary();
                }
                return mDateMemoryNumeric;
            }
        }
    }


    [BsonModel]
    public sealed class DateMemoryData
    {
        public Dictionary<int, DateMemoryActivityItem> activities = new();          // 活动ID --> 记忆活动
        public Dictionary<int, DateMemory> memories = new();                        // 记忆ID --> 服务器下发的最新信息
        public Dictionary<int, int> activityScores = new();                         // 活动ID --> 在某活动中的最高评分
        
        /// <summary>
        /// Client-only set, kept separate from the server-only set of unlocked memories below.
        /// </summary>
        [BsonSerializationTargets(SerializationTargets.Client)]
        public HashSet<int> personalUnlockedMemories = new();
        
        [BsonSerializationTargets(SerializationTargets.Server)]
        public HashSet<int> unlockedMemories = new();        // 船长已解锁的记忆
        
        [BsonIgnore]
        public Dictionary<long, int> timeUniqueId2CfgId = new(); // 根据时间id找到记忆CFG id
        
        public HashSet<int> unlockedMemoryGroups = new();

        public DateMemory GetMemory(int memoryID)
        {
            return memories.GetValueOrDefault(memoryID);
        }

        /// <summary>
        /// Adds to an existing score; a new memory starts with level and star 0 and the given
        /// score.
        /// </summary>
        public void AddMemoryScore(int memoryID, int score)
        {
            if (memories.TryGetValue(memoryID, out DateMemory memory))
            {
                memory.score += score;
            }
            else
            {
                memory = new DateMemory
                {
                    id = memoryID,
                    score = score
                };
                memories.Add(memoryID, memory);
            }
        }

        public void SetMemoryScore(int memoryID, int score)
        {
            if (memories.TryGetValue(memoryID, out DateMemory memory))
            {
                memory.score = score;
            }
            else
            {
                var newMemory = new DateMemory()
                {
                    id = memoryID,
                    score = score,
                };
                memories.Add(memoryID, newMemory);
            }
        }

        public int GetMemoryScore(int memoryID)
        {
            var memory = memories.GetValueOrDefault(memoryID);
            return memory?.score ?? 0;
        }

        /// <summary>
        /// Level only rises: equal or lower values and unknown memories are ignored. Example: level
        /// 3 stays 3 after SetMemoryLevel(id, 2).
        /// </summary>
        public void SetMemoryLevel(int memoryID, int level)
        {
            var memory = memories.GetValueOrDefault(memoryID);
            if (memory == null || memory.level >= level)
            {
                return;
            }
            memory.level = level;
        }

        public int GetMemoryLevel(int memoryID)
        {
            var memory = memories.GetValueOrDefault(memoryID);
            return memory?.level ?? 0;
        }
        
        /// <summary>
        /// Follows the same rule as level: star only rises, and only on existing memories.
        /// </summary>
        public void SetMemoryStar(int memoryID, int star)
        {
            var memory = memories.GetValueOrDefault(memoryID);
            if (memory == null || memory.star >= star)
            {
                return;
            }
            memory.star = star;
        }

        public int GetMemoryStar(int memoryID)
        {
            var memory = memories.GetValueOrDefault(memoryID);
            return memory?.star ?? 0;
        }

        public void AddMemoryGroup(int groupID)
        {
            unlockedMemoryGroups.Add(groupID);
        }
    }
}
