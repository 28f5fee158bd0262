/*
 * Persisted ship state: stored equipment by id, per-ship details, task progress and completion
 * sets, assembly skills, and unlocked skins with their expiry times. Getters return the default
 * for missing keys. Equipment on a ship part is resolved in two steps: the ship's equips map gives
 * an equipment id, which is then looked up in storageEquips. A skin expiry of -1 marks the skin as
 * permanent.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using alteria;
using GameCommon;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    //船只
	[Bson.BsonModel]
	public sealed class ShipData
	{
        public Dictionary<long, ShipEquipData> storageEquips = new ();
        public int allAssemblyStarLevel;
        public int curChapterCfgID;         //当前章节配置ID
        public long shipEquipCollectScore;  //船装备收藏进度
        public int collectRewardReceivedIndex; //船进度奖励领取的最大下标
        public Dictionary<int, ShipDetailData> shipDatas = new ();
        public Dictionary<int, long> taskProgresses = new ();
        public HashSet<int> finishedTask = new ();
        public HashSet<int> receivedTask = new ();
        public Dictionary<int, ShipAssemblySkillData> assemblySkills = new Dictionary<int, ShipAssemblySkillData>();
	    public HashSet<int> receivedAssembleStarRewards = new HashSet<int>();
        public Dictionary<int, long> unlockSkinMap = new Dictionary<int, long>(); 
		
		
		/// <summary>
		/// Counts the stored equipment entries.
		/// </summary>
		[BsonIgnore]
		public int Capacity => storageEquips.Count;

		public long GetTaskProgress(int taskCfgID)
        {
            return taskProgresses.GetValueOrDefault(taskCfgID);
        }

		public void SetTaskProgress(int taskCfgID, long progress)
        {
            taskProgresses[taskCfgID] = progress;
        }
        
        public ShipAssemblySkillData GetAssemblySkillData(int skillCfgID)
        {
            return assemblySkills.GetValueOrDefault(skillCfgID);
        }

        public ShipEquipData GetShipEquipData(long id)
        {
            return storageEquips.GetValueOrDefault(id);
        }

        public bool IsContainShip(int id)
        {
            return shipDatas.ContainsKey(id);
        }

        public ShipDetailData GetShipDetailData(int id)
        {
            return shipDatas.GetValueOrDefault(id);
        }

        public void AddShipDetailData(ShipDetailData data)
        {
            // TryAdd keeps an existing entry for the same ID and ignores the new data.
            shipDatas.TryAdd(data.ID, data);
        }

        public void SetShipInvalid(int id, bool invalid)
        {
            if (shipDatas.TryGetValue(id, out var data))
            {
                data.invalid = invalid;
            }
        }

        public ShipEquipData GetShipPartEquipData(int shipId, int partId)
        {
            if (!shipDatas.TryGetValue(shipId, out var shipDetailData))
            {
                return null;
            }

            // A missing part, or an equipment id absent from storageEquips, yields no equipment.
            if (shipDetailData.equips.TryGetValue(partId, out var equip))
            {
                return GetShipEquipData(equip);
            }
            return null;
        }
		public bool IsHaveSkin(int id)
		{
			return unlockSkinMap.ContainsKey(id);
		}

		/// <summary>
		/// Returns 0 when the skin has no entry and -1 when it is permanent.
		/// </summary>
		public long GetExpiredTime(int id)
		{
			return unlockSkinMap.GetValueOrDefault(id, 0L);
		}

		/// <summary>
		/// A value of -1 on either side makes the skin permanent. Otherwise addTime is multiplied
		/// by 1000, then added to a positive stored expiry or else to GameTime.Time. For example,
		/// expiry 5000 with addTime 2 gives 7000; with no entry, now 10000 and addTime 2, the
		/// result is 12000.
		/// </summary>
		public long UnlockShipSkin(int shipSkinId, long addTime)
		{
			var expiredTime = unlockSkinMap.GetValueOrDefault(shipSkinId, 0L);
			if (addTime == -1 || expiredTime == -1)
				unlockSkinMap[shipSkinId] = -1;
			else
			{
				addTime *= 1000;
				unlockSkinMap[shipSkinId] = 0 < expiredTime ? expiredTime + addTime : GameTime.Time + addTime;
			}
			return unlockSkinMap[shipSkinId];
		}

		public bool IsSkinCanUse(int id)
		{
			if (unlockSkinMap.TryGetValue(id, out var expiredTime))
			{
				// Usable when the stored expiry is -1 or 0, or still in the future.
				return expiredTime <= 0 || expiredTime > GameTime.Time;
			}
			return false;
		}
	}
}
