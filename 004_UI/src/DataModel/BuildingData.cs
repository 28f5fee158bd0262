/*
 * Tracks a player's buildings and their timed upgrades. buildings holds the level, star level and
 * upgrade score for each building id. upgradeInfos holds the upgrade running on each building, and
 * upgradeQueue maps queue slots to the building that occupies them. AddUpgradingInfo fills both
 * upgrade maps and RemoveUpgradingInfo clears both, so they stay consistent only if changed
 * through these methods. Two gift maps link buildings to hero gift ids and pack gift ids.
 */
using System.Collections.Generic;
using Bson;
using GameCommon;
using GameCommon.Const;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    public sealed class Building
    {
        public int id;              // 建筑ID
        public int level;           // 等级
        
        public int upgradeScore;            // 当前建筑升序分数
        public int starLevel;       // 当前建筑星级等级 以此读取配置表的技能效果
    }

    /// <summary>
    /// Times share GameTime.Time's scale. speedUpTime brings the finish forward without changing
    /// endTime, and the derived properties subtract it.
    /// </summary>
    public sealed class BuildingUpgradeInfo
    {
        public BuildingConst.BuildingUpgradeType upgradeType;
        
        public long startTime { get; set; }
        public long endTime { get; set; }
        public long speedUpTime { get; set; }       // 加速时长

        [BsonIgnore]
        public float Progress
        {
            // Example: start 0, end 100, now 40, speed-up 20 gives (40+20)/100 = 0.6; the result
            // is clamped to the range 0..1.
            get
            {
                long now = GameTime.Time;
                long total = endTime - startTime;
                return UnityEngine.Mathf.Clamp01((float)(now - startTime + speedUpTime) / (float)total);
            }
        }
        [BsonIgnore]
        public long LeftTime => endTime - GameTime.Time - speedUpTime;
        [BsonIgnore]
        public long ActualFinishTime => endTime - speedUpTime;
    }

    [BsonModel]
    public sealed class BuildingData
    {
        public Dictionary<int, Building> buildings = new Dictionary<int, Building>();               // 建筑ID --> 建筑
        public Dictionary<int, BuildingUpgradeInfo> upgradeInfos = new Dictionary<int, BuildingUpgradeInfo>();  // 建筑ID --> 升级信息
        public Dictionary<int, int> upgradeQueue = new Dictionary<int, int>();                       // 升级队列idx -> 建筑ID

        public Dictionary<int, long> buildingHeroGift = new Dictionary<int, long>();                 // 建筑ID --> 神秘船长giftID
        public Dictionary<int, long> buildingPackGift = new Dictionary<int, long>();                 // 建筑ID --> 礼包giftID

        /// <summary>
        /// Overwrites any existing entry, so the building is reset to level 1 with star level and
        /// score 0.
        /// </summary>
        public void UnlockBuilding(int buildingID)
        {
            buildings[buildingID] = new Building
            {
                id = buildingID,
                level = 1,
            };
        }

        /// <summary>
        /// These setters index the dictionary directly and throw for a building that was never
        /// unlocked, while the getters below return defaults instead.
        /// </summary>
        public void SetBuildingLevel(int buildingID, int level)
        {
            buildings[buildingID].level = level;
        }

        public void SetBuildingStarLevel(int buildingID, int starLevel)
        {
            buildings[buildingID].starLevel = starLevel;
        }

        public int GetBuildingLevel(int buildingID)
        {
            if (!buildings.TryGetValue(buildingID, out var building))
            {
                return 0;
            }
            return building.level;
        }
        
        /// <summary>
        /// Returns -1 so that a missing building can be told apart from star level 0.
        /// </summary>
        public int GetBuildingStarLevel(int buildingID)
        {
            if (!buildings.TryGetValue(buildingID, out var building))
            {
                return -1;
            }
            return building.starLevel;
        }

        public bool IsBuildingUpgrading(int buildingID)
        {
            return upgradeInfos.ContainsKey(buildingID);
        }

        public int GetUpgradingBuildCount()
        {
            return upgradeInfos.Count;
        }

        public BuildingUpgradeInfo GetBuildingUpgradeInfo(int buildingID)
        {
            return upgradeInfos.GetValueOrDefault(buildingID);
        }

        public bool IsQueueInUse(int idx)
        {
            return upgradeQueue.ContainsKey(idx);
        }

        /// <summary>
        /// Yields building ids in slot order from 0 to queueSize-1, skipping empty slots; slots at
        /// or above queueSize are ignored.
        /// </summary>
        public IEnumerable<int> IterUpgradingBuildings(int queueSize)
        {
            for (int i = 0; i < queueSize; i++)
            {
                if (upgradeQueue.TryGetValue(i, out var buildingID))
                {
                    yield return buildingID;
                }
            }
        }

        /// <summary>
        /// Only the first gift id for a building is kept; returns false when one already exists.
        /// </summary>
        public bool UpdateBuildingHeroGift(int buildingID, long giftId)
        {
            return buildingHeroGift.TryAdd(buildingID, giftId);
        }
        
        /// <summary>
        /// A giftId of 0 or less removes the link instead of storing it.
        /// </summary>
        public void UpdateBuildingPackGift(int buildingID, long giftId)
        {
            if (giftId <= 0)
            {
                buildingPackGift.Remove(buildingID);
                return;
            }
            buildingPackGift[buildingID] = giftId;
        }
        
        public void SetBuildingScore(int buildingID, int score)
        {
            buildings[buildingID].upgradeScore = score;
        }
        
        public int GetBuildingScore(int buildingID)
        {
            if (!buildings.TryGetValue(buildingID, out var building))
            {
                return 0;
            }
            return building.upgradeScore;
        }
        
        /// <summary>
        /// Example: start 1000 with duration 500 gives endTime 1500 and speedUpTime 0. A negative
        /// queueIdx records the upgrade without taking a queue slot, and a used slot is
        /// overwritten.
        /// </summary>
        public void AddUpgradingInfo(int buildingID, long startTime, long upgradeTime, int queueIdx, BuildingConst.BuildingUpgradeType upgradeType)
        {
            upgradeInfos[buildingID] = new BuildingUpgradeInfo
            {
                startTime = startTime,
                endTime = startTime + upgradeTime,
                upgradeType = upgradeType,
            };

            if (queueIdx >= 0)
            {
                upgradeQueue[queueIdx] = buildingID;
            }
        }

        /// <summary>
        /// The queue is keyed by slot, so it is searched by value, and only the first matching slot
        /// is freed. The removal happens after the loop because changing a dictionary during
        /// foreach would throw.
        /// </summary>
        public void RemoveUpgradingInfo(int buildingID)
        {
            upgradeInfos.Remove(buildingID);

            int idx = -1;
            foreach (var (i, upgradingBuildID) in upgradeQueue)
            {
                if (upgradingBuildID == buildingID)
                {
                    idx = i;
                    break;
                }
            }

            if (idx >= 0)
            {
                upgradeQueue.Remove(idx);
            }
        }

        public bool GetBuildingIDInUpgradeQueue(int queueIdx, out int buildingID) => upgradeQueue.TryGetValue(queueIdx, out buildingID);

        // 数据兼容
        public void UpdateUpgradeInfos()
        {
            foreach (var info in upgradeInfos.Values)
            {
                if (info.upgradeType == BuildingConst.BuildingUpgradeType.None)
                {
                    info.upgradeType = BuildingConst.BuildingUpgradeType.Level;
                }
            }
        }
    }
}
