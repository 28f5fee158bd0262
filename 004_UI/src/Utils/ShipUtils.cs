/*
 * Static helpers that read config tables to work out ship, ship-equipment and assembly-part values
 * for the UI. They build combined config ids, sum affix (attribute) values and power values, pick
 * quality keys, find which suits are active, and randomly generate new equipment and its affixes.
 * Most of them only look things up, but GetShipMapNumericData writes each equipment's
 * SingleEquipNumericData, UpdateShipSuitEffect writes a ship's ActivateSuitIds, and
 * AddShipEquipSkillLevel raises affix skill levels. GetShipMapNumericData reads suit bonuses from
 * ActivateSuitIds, so UpdateShipSuitEffect has to run after any equipment change. In the power and
 * numeric sums, an equipment's affixes only count up to the number its current durability allows.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using GARBEZO;
using UnityEngine;

namespace Utils
{
	public static class ShipUtils
	{
		/// <summary>
		/// Multiplier for packing a group id and a level into one config id, as group * 10000 +
		/// level. Levels must stay below 10000 or two groups' ids overlap. The star-attribute id
		/// builder also multiplies by this constant.
		/// </summary>
		public const int  SHIP_ASSEMBLY_LEVEL_NUM = 10000;
		public const int  SHIP_ASSEMBLY_STAR_NUM  = 10000;
		public const int  CONST_FIRST_SHIP_ID     = 1;

		/// <summary>
		/// 固定随机序号
		/// </summary>
		private const int RANDOM_TYPE_FIXED = 1;

		/// <summary>
		/// 区间随机序号
		/// </summary>
		private const int RANDOM_TYPE_RANGE = 2;

		/// <summary>
		/// 数组随机序号
		/// </summary>
		private const int RANDOM_TYPE_RANDOM = 3;

		/// <summary>
		/// Compared against CShipEquipUp.SpecialCondition in GetShipEquipUpgradeSuccessRate, where
		/// this value means the special success rate depends on the VIP level.
		/// </summary>
		public const int UPGRADE_SPECIAL_CONDITION_VIP_LEVEL = 1;

		#region 船舶装配相关
		#region Cfg支持函数
		/// <summary>
		/// 获得船舶装配的等级配置表的合并后ID
		/// </summary>
		/// <param name="partId"></param>
		/// <param name="level"></param>
		/// <returns></returns>
		public static int GetShipAssemblyLevelCfgId(int partId, int level)
		{
			// The part's LevelUpData picks the level group, and the level is added after scaling.
			// For example, LevelUpData 12 and level 7 give 12 * 10000 + 7 = 120007.
			var partInfo = GameCommon.Cfg.CShipPartsInfo.I(partId);
			return partInfo.LevelUpData * SHIP_ASSEMBLY_LEVEL_NUM + level;
		}

		/// <summary>
		/// 获得船舶装配等级词条信息
		/// </summary>
		/// <param name="partId"></param>
		/// <param name="level"></param>
		/// <param name="affixInfos"></param>
		/// <param name="includePowerCap"></param>
		public static void GetShipAssemblyLevelAffixInfos(int partId, int level,
			Dictionary<int, long> affixInfos, bool includePowerCap = false)
		{
			// Adds to affixInfos and never clears it, so callers can sum several parts into one
			// dictionary.
			var partInfo = GameCommon.Cfg.CShipPartsInfo.I(partId);
			var levelInfo = GameCommon.Cfg.CShipPartsLevelUp.I(partInfo.LevelUpData * SHIP_ASSEMBLY_LEVEL_NUM +
			                                                   level);
			// If there is no level-up row for this part and level, affixInfos is left as it was,
			// and no power is added either.
			if (null == levelInfo)
			{
				return;
			}

			// A part's level raises just one attribute type, LevelUpAttrType, by that level's
			// LevelUpAttrNum, on top of whatever the dictionary already holds for that key.
			affixInfos[partInfo.LevelUpAttrType] = affixInfos.GetValueOrDefault(partInfo.LevelUpAttrType) +
			                                       levelInfo.LevelUpAttrNum;
			if (includePowerCap)
			{
				// When asked, the level row's Power is summed under key 11007, together with the
				// attributes.
				affixInfos[11007] =
					affixInfos.GetValueOrDefault(11007) + levelInfo.Power;
			}
		}

		/// <summary>
		/// 获得船舶装配词条信息
		/// </summary>
		/// <param name="partId"></param>
		/// <param name="level"></param>
		/// <param name="starLevel"></param>
		/// <param name="affixInfos"></param>
		/// <param name="includePowerCap"></param>
		public static void GetShipAssemblyAffixInfos(int partId, int level, int starLevel,
			Dictionary<int, long> affixInfos, bool includePowerCap = false)
		{
			// Level first, then stars. Both add into the same dictionary, so a type that both give
			// is summed.
			GetShipAssemblyLevelAffixInfos(partId, level, affixInfos, includePowerCap);
			GetShipAssemblyStarAffixInfos(partId, starLevel, affixInfos, includePowerCap);
		}

		/// <summary>
		/// 获得船舶装配的星级配置表的合并后ID
		/// </summary>
		/// <param name="partId"></param>
		/// <param name="starLevel"></param>
		/// <returns></returns>
		public static int GetShipAssemblyStarAttrCfgId(int partId, int starLevel)
		{
			// Built the same way as the level id, but from StarUpData. For example, StarUpData 5
			// and star level 3 give 50003.
			var partInfo = GameCommon.Cfg.CShipPartsInfo.I(partId);
			return partInfo.StarUpData * SHIP_ASSEMBLY_LEVEL_NUM + starLevel;
		}

		/// <summary>
		/// 获得船舶装配星级词条信息
		/// </summary>
		/// <param name="partId"></param>
		/// <param name="level"></param>
		/// <param name="affixInfos"></param>
		/// <param name="includePowerCap"></param>
		public static void GetShipAssemblyStarAffixInfos(int partId, int level,
			Dictionary<int, long> affixInfos, bool includePowerCap = false)
		{
			// The parameter named level is the star level here; it is used to build the
			// star-attribute id.
			var partInfo = GameCommon.Cfg.CShipPartsInfo.I(partId);
			var levelInfo = GameCommon.Cfg.CShipPartsStarUpAttr.I(partInfo.StarUpData * SHIP_ASSEMBLY_LEVEL_NUM +
			                                                      level);
			// A missing star row leaves affixInfos as it was, which is what happens, for example,
			// at star level 0 when no row exists for it.
			if (null == levelInfo)
			{
				return;
			}

			// UpgradeNumericTypes on the part and StarUpNumericVals on the star row are paired by
			// index. The values list needs at least as many entries as the types list.
			var numerics = partInfo.UpgradeNumericTypes;
			var values = levelInfo.StarUpNumericVals;
			for (int i = 0; i < numerics.Count; i++)
			{
				var type = numerics[i];
				var num = values[i];
				affixInfos[type] = affixInfos.GetValueOrDefault(type) + num;
			}

			if (includePowerCap)
			{
				affixInfos[11007] =
					affixInfos.GetValueOrDefault(11007) + levelInfo.Power;
			}
		}

		/// <summary>
		/// 获得船舶装配品质Dk
		/// </summary>
		/// <param name="partId"></param>
		/// <param name="starLevel"></param>
		/// <returns></returns>
		public static string GetShipAssemblyQualityDk(int partId, int starLevel)
		{
			// If the part config is missing, an error is logged and an empty key is returned.
			var partInfo = GameCommon.Cfg.CShipPartsInfo.I(partId);
			if (null == partInfo)
			{
				D.I?.Error($"GetShipAssemblyQualityDK cfg is null partId:{partId}");
				return "";
			}

			// DKQualities holds one entry more than UpgradeQualityNeedStars. Entry 0 is the base
			// quality, and entry i + 1 belongs to threshold i.
			var dk = partInfo.DKQualities[0];
			// Thresholds are checked from the highest down, and the first one reached wins. For
			// example, with thresholds [3, 6] and star level 4, index 1 fails (4 < 6) and index 0
			// passes, so DKQualities[1] is returned.
			for (int i = partInfo.UpgradeQualityNeedStars.Count - 1; i >= 0; i--)
			{
				if (starLevel >= partInfo.UpgradeQualityNeedStars[i])
				{
					dk = partInfo.DKQualities[i + 1];
					break;
				}
			}

			return dk;
		}

		/// <summary>
		/// 获得船舶装备的卡位值
		/// </summary>
		/// <param name="partData"></param>
		/// <returns></returns>
		public static long GetShipAssemblyPowerCap(alteria.ShipAssemblyPartData partData)
		{
			// A null part counts as 0 power.
			if (null == partData) return 0;
			var partId = partData.partId;
			var levelCfgId = GetShipAssemblyLevelCfgId(partId, partData.level);
			// The level row's Power is always included, and a missing row counts as 0.
			var value = GameCommon.Cfg.CShipPartsLevelUp.I(levelCfgId)?.Power ?? 0;
			// Star power is only looked up from star level 1 up. A missing star row adds 0.
			if (partData.starLevel > 0)
			{
				var cfgId = GetShipAssemblyStarAttrCfgId(partId, partData.starLevel);
				value += GameCommon.Cfg.CShipPartsStarUpAttr.I(cfgId)?.Power ?? 0;
			}

			return value;
		}

		/// <summary>
		/// 获得船舶装配技能等级加成
		/// </summary>
		/// <param name="starLevel"></param>
		/// <returns></returns>
		public static int GetShipAssemblySkillLevel(int starLevel)
		{
			var skillLevel = 0;
			// Goes through the table rows in AllIDs order and stops at the first row whose
			// ShipStar is higher than starLevel. The result is the id of the last row passed, not
			// a count of rows. For example, with rows 1, 2, 3 needing 2, 5 and 9 stars, star level
			// 6 gives 2. The stop works only if the rows come in rising ShipStar order.
			foreach (var key in GameCommon.Cfg.CShipStarGiveLevel.Instance.AllIDs)
			{
				var cfg = GameCommon.Cfg.CShipStarGiveLevel.I(key);
				if (starLevel < cfg.ShipStar) break;

				skillLevel = key;
			}

			return skillLevel;
		}
		
		/// <summary>
		/// 比较船舶技能ID 比较规则：有专属船舶技能的时候，1，通用来计算 2，通用3，专属
		/// </summary>
		/// <param name="skillID1"></param>
		/// <param name="skillID2"></param>
		/// <returns></returns>
		public static int CompareShipSkillID(int skillID1, int skillID2)
		{
			// Sort comparer for assembly skills based on the player's ship meta. A skill whose
			// upgrade level is 0 is shifted up by 10000, so it sorts after every upgraded skill
			// with a smaller shifted value. For example, skill 5 at level 0 becomes 10005 and
			// skill 8 at level 2 stays 8, so 8 comes first.
			var shipMeta = Logic.G.Player.GetMeta<Logic.ShipMeta>();
			var skill1Level = shipMeta.GetShipAssemblySkillUpLevel(skillID1);
			var skill2Level = shipMeta.GetShipAssemblySkillUpLevel(skillID2);
			var hide1 = (skill1Level == 0) ? skillID1 + 10000 : skillID1;
			var hide2 = (skill2Level == 0) ? skillID2 + 10000 : skillID2;
			return hide1.CompareTo(hide2);
		}
		
		#endregion
		#endregion

		#region 船舶装备相关
		#region Cfg支持函数
		/// <summary>
		/// 获取船舶装备词条栏数
		/// </summary>
		/// <param name="quality"></param>
		/// <returns></returns>
		public static int GetShipEquipTermCountByQuality(int quality)
		{
			// Qualities above 4 are clamped to 4 before the lookup. An unknown quality gives 0
			// term slots.
			quality = Math.Min(quality, 4);
			return GameCommon.Cfg.CShipEquipQuality.I(quality)?.TermCount ?? 0;
		}

		#endregion

		#region 船舶通用接口函数

		/// <summary>
		/// 创建船舶数据
		/// </summary>
		/// <param name="shipId"></param>
		/// <returns></returns>
		public static alteria.ShipDetailData CreateDefaultShipData(int shipId)
		{
			// A new ship starts at level 1 with skin 1, move effect 3001 and invalid set to false.
			// Everything else keeps the defaults of the data type.
			return new alteria.ShipDetailData()
			{
				ID = shipId, lv = 1, skinId = 1, moveEffectId = 3001, invalid = false
			};
		}
		
		/// <summary>
		/// 获得脱下船舶装备的冷却时间加速花费
		/// </summary>
		/// <param name="cdTime"></param>
		/// <returns></returns>
		public static long GetTakeOffShipEquipCdCost(long cdTime)
		{
			// cdTime is an absolute end time on the GameTime.Time clock, and 0 or less means no
			// cooldown.
			if (cdTime <= 0L) return 0L;

			// A cooldown that has already ended costs nothing.
			var leftTime = cdTime - GameCommon.GameTime.Time;
			if (leftTime <= 0L) return 0L;

			// The time left is rounded up to whole blocks of 60 * 1000 clock units, and each block
			// costs ShipEquipTakeOffFastBuy. For example, 90000 units left gives 1.5, which rounds
			// up to 2 blocks.
			var times = (long) Math.Ceiling(leftTime / 60f / 1000f);
			return times * GameCommon.Cfg.CConstCfg.Instance.ShipEquipTakeOffFastBuy;
		}

		/// <summary>
		/// 获取船舶房间解锁数
		/// </summary>
		/// <param name="level"></param>
		/// <returns></returns>
		public static int GetShipUnlockPartCount(int level)
		{
			var count = 0;
			// Same pattern as GetShipAssemblySkillLevel. It returns the key of the last row, in
			// AllIDs order, whose UnlockLevel is not above the ship level. That key equals the
			// number of unlocked rows only when the keys run 1, 2, 3 and so on.
			foreach (var key in GameCommon.Cfg.CShipPart.Instance.AllIDs)
			{
				if (GameCommon.Cfg.CShipPart.I(key).UnlockLevel > level) break;

				count = key;
			}

			return count;
		}
		
		#endregion
		
		#region 技能编辑相关
		/// <summary>
		/// 船舶是否包含指定词条
		/// </summary>
		/// <param name="shipData"></param>
		/// <param name="shipId"></param>
		/// <param name="termId"></param>
		/// <returns></returns>
		public static bool CheckShipIncludeTerm(DataModel.ShipData shipData, int shipId, int termId)
		{
			// Looks at every affix on every equipped item, whatever its durability, and returns on
			// the first matching termId.
			var detailData = shipData.GetShipDetailData(shipId);
			if (null == detailData || detailData.equips.Count == 0) return false;
			foreach (var equipInfo in detailData.equips)
			{
				var equipId = equipInfo.Value;
				var equipData = shipData.GetShipEquipData(equipId);
				if (null != equipData)
				{
					foreach (var affixData in equipData.affixDatas)
					{
						if (affixData.termId == termId) return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// 为船舶词条增加技能等级
		/// </summary>
		/// <param name="shipData"></param>
		/// <param name="shipId"></param>
		/// <param name="termId"></param>
		/// <param name="addLevel"></param>
		/// <returns></returns>
		public static bool AddShipEquipSkillLevel(DataModel.ShipData shipData, int shipId, int termId, int addLevel = 1)
		{
			// Raises the skill level of each matching affix on each equipped item, capped at the
			// skill's maximum. Affixes whose term has no skill, or that are already at the
			// maximum, stay unchanged.
			var detailData = shipData.GetShipDetailData(shipId);
			if (null == detailData || detailData.equips.Count == 0) return false;
			foreach (var equipInfo in detailData.equips)
			{
				var equipId = equipInfo.Value;
				var equipData = shipData.GetShipEquipData(equipId);
				if (null != equipData)
				{
					foreach (var affixData in equipData.affixDatas)
					{
						if (affixData.termId == termId)
						{
							var termCfg = GameCommon.Cfg.CShipTerm.I(termId);
							if (termCfg != null && termCfg.Skill != 0)
							{
								var maxSkillLevel =
									GameCommon.Hero.HeroUtils.GetMaxSkillLevel(termCfg.Skill);
								if (affixData.skillLevel < maxSkillLevel)
								{
									// Math.Min stops a large addLevel from going past the cap. For
									// example, level 4, addLevel 3 and a maximum of 5 give 5.
									affixData.skillLevel = Math.Min(affixData.skillLevel + addLevel, maxSkillLevel);
								}
							}
						}
					}
				}
			}

			// The result only says that the ship exists and has equipment. It is true even when no
			// affix matched termId.
			return true;
		}
		#endregion

		#region 船舶数据支持函数
		/// <summary>
		/// 获得指定船舶的装备耐久度信息
		/// </summary>
		/// <param name="shipData"></param>
		/// <param name="shipId"></param>
		/// <returns></returns>
		public static Dictionary<int, int> GetShipMapEquipDurabilityData(DataModel.ShipData shipData, int shipId)
		{
			// Returns null for an unknown ship and an empty dictionary for a ship with no
			// equipment. Keys are the slot keys of detailData.equips, and values are current
			// durability.
			var detailData = shipData.GetShipDetailData(shipId);
			if (detailData == null) return null;

			Dictionary<int, int> durabilityData = new Dictionary<int, int>();
			foreach (var kvp in detailData.equips)
			{
				// Slots whose equipment id has no stored data are left out of the result.
				var equipData = shipData.GetShipEquipData(kvp.Value);
				if (equipData != null)
				{
					durabilityData[kvp.Key] = equipData.durability;
				}
			}

			return durabilityData;
		}

		/// <summary>
		/// 获取指定船舶装备的地图船舶装备数据
		/// </summary>
		/// <param name="shipData"></param>
		/// <param name="equipId"></param>
		public static alteria.ShipMapEquipData GetShipMapEquipData(DataModel.ShipData shipData, long equipId)
		{
			// Returns null when the equipment id is unknown.
			var equipData = shipData.GetShipEquipData(equipId);
			if (null == equipData) return null;

			var mapData = new alteria.ShipMapEquipData()
			{
				cfgId = equipData.cfgId,
				level = equipData.level,
				durability = equipData.durability,
				maxDurability = equipData.maxDurability
			};
			// The affix entries from equipData.affixDatas are added to the map data's list.
			mapData.affixDatas.AddRange(equipData.affixDatas);
			// A skill id is added for each affix whose term has a skill and whose skill level is
			// above 0. Durability does not limit this list.
			foreach (var affixData in equipData.affixDatas)
			{
				var affixCfg = GameCommon.Cfg.CShipTerm.I(affixData.termId);
				if (null != affixCfg && affixData.skillLevel > 0 && affixCfg.Skill > 0)
				{
					var skillId = GameCommon.Hero.HeroUtils.GenHeroSkillID(affixCfg.Skill,
						affixData.skillLevel);
					mapData.skillIds.Add(skillId);
				}
			}

			return mapData;
		}

		/// <summary>
		/// 获取船舶地图数据
		/// </summary>
		/// <param name="shipData"></param>
		/// <param name="shipId"></param>
		/// <returns></returns>
		public static alteria.ShipMapData GetShipMapData(DataModel.ShipData shipData, int shipId)
		{
			// An unknown ship still gets a map object, with skin 1 and every other field left at
			// its default.
			var detailData = shipData.GetShipDetailData(shipId);
			if (null == detailData) return new alteria.ShipMapData() {skinId = 1};
			// paySlotsAllUnlock is true only when the ship has a positive PayMaxHeroNum and its
			// hero slot count has reached it.
			var mapData = new alteria.ShipMapData()
			{
				ID = shipId,
				lv = detailData.lv,
				skinId = detailData.skinId,
				name = detailData.name,
				powerCap = GetShipPowerCap(shipData, shipId),
				moveEffectId = detailData.moveEffectId,
				paySlotsAllUnlock = (detailData.heroSlots.Count >= detailData.ShipID.PayMaxHeroNum) &&
				                    (detailData.ShipID.PayMaxHeroNum > 0),
			};
			//船舶装备
			if (detailData.equips.Count > 0)
			{
				foreach (var kvp in detailData.equips)
				{
					// Equipment whose data cannot be found is skipped, so its slot is absent from
					// mapData.equips.
					var equipData = GetShipMapEquipData(shipData, kvp.Value);
					if (null == equipData) continue;

					mapData.equips.Add(kvp.Key, equipData);
				}
			}

			//船舶装配
			if (detailData.assemblyParts.Count > 0)
			{
				foreach (var kvp in detailData.assemblyParts)
				{
					mapData.assemblyParts.Add(kvp.Key, kvp.Value);
				}
			}

			//船舶装配技能
			if (detailData.equippedShipSkillId != 0)
			{
				// The assembly skill's level is its own upgrade level plus the bonus from the
				// ship's assembly star level. For example, level 2 plus a star bonus of 1 builds
				// the id for level 3.
				var skillData = shipData.GetAssemblySkillData(detailData.equippedShipSkillId);
				if (null != skillData)
				{
					var skillLevel = skillData.level;
					var skillLevelFromStarLevel = GetShipAssemblySkillLevel(detailData.assemblyStarLevel);
					var skillId = GameCommon.Hero.HeroUtils.GenHeroSkillID(detailData.equippedShipSkillId,
						skillLevel + skillLevelFromStarLevel);
					mapData.skillIds.Add(skillId);
				}
			}

			return mapData;
		}

		#region 数值数据
		/// <summary>
		///  获取船舶装备独立效果数值增益
		/// </summary>
		/// <param name="equipData"></param>
		/// <param name="affixInfos"></param>
		public static void GetShipEquipSingleAffixInfos(alteria.ShipEquipData equipData, out Dictionary<int, long> affixInfos)
		{
			// Always hands back a new dictionary, which stays empty when equipData is null.
			affixInfos = new Dictionary<int, long>();
			if (null == equipData) return;

			// Only the first validAffixCount affixes count, in list order. An affix whose term
			// config is missing still uses up one of these places.
			var validAffixCount = GetShipEquipEffectAffixCount(equipData.durability);
			var level = equipData.level;
			var curCount = 0;
			foreach (var affixData in equipData.affixDatas)
			{
				if (curCount >= validAffixCount) break;
				++curCount;
				var affixCfg = GameCommon.Cfg.CShipTerm.I(affixData.termId);
				if (null != affixCfg)
				{
					if (affixCfg.Skill > 0)
					{
						// The skill's Power at the affix's current skill level is added under key
						// 11007.
						var value = GameCommon.Cfg.CHeroSkill
							.I(GameCommon.Hero.HeroUtils.GenHeroSkillID(affixCfg.Skill,
								affixData.skillLevel))?.Power ?? 0;
						affixInfos[11007] =
							affixInfos.GetValueOrDefault(11007) + value;
					}

					var baseAttrVals = affixData.baseAttrVals;
					var affixIDs = affixCfg.AffixIds;
					var affixLevelUps = affixCfg.AffixLevelUps;
					// AffixIds and AffixLevelUps on the term config are paired by index. Only
					// attributes whose buff TableAttrID is in SingleShipEquipAttrs are collected
					// here.
					for (int i = 0; i < affixIDs.Count; i++)
					{
						var affixID = affixIDs[i];
						var affixLevelUp = affixLevelUps[i];
						var cfg = GameCommon.Cfg.CBuffTemplate.I(affixID);
						if (GameCommon.Numeric.NumericRelation.SingleShipEquipAttrs.Contains(cfg.TableAttrID))
						{
							// Value = rolled base + per-level growth * equipment level. For
							// example, base 50, growth 5 and level 3 give 65.
							var value = baseAttrVals.GetValueOrDefault(affixID) + affixLevelUp * level;
							affixInfos[affixID] = affixInfos.GetValueOrDefault(affixID) + value;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// 获得船舶站位卡位值
		/// </summary>
		/// <param name="data"></param>
		/// <param name="shipId"></param>
		/// <returns>返回一个二元组，第一个是船舶的战力，第二个是装配的战力</returns>
		public static (long, long) GetShipAndAssemblyPowerCap(DataModel.ShipData data, int shipId)
		{
			// Adds up the same parts as GetShipPowerCap, but returns the ship and equipment power
			// separately from the assembly power.
			var detailData = data.GetShipDetailData(shipId);
			if (null == detailData) return (0, 0);
			// With no level config for the ship's level, the result is (0, 0), even if equipment
			// or assembly parts would add power.
			var shipCfg = detailData.ShipID.GetShipLevelCfg(detailData.lv);
			if (null == shipCfg) return (0, 0);
			long power = shipCfg.Power;
			foreach (var kvp in detailData.equips)
			{
				var equipData = data.GetShipEquipData(kvp.Value);
				power += GetShipEquipPowerCap(equipData);
			}

			// 装配的部分
			var assemblyPower = 0L;
			foreach (var kvp in detailData.assemblyParts)
			{
				assemblyPower += GetShipAssemblyPowerCap(kvp.Value);
			}

			return (power, assemblyPower);
		}
		
		/// <summary>
		/// 获得船舶站位卡位值
		/// </summary>
		/// <param name="data"></param>
		/// <param name="shipId"></param>
		/// <returns></returns>
		public static long GetShipPowerCap(DataModel.ShipData data, int shipId)
		{
			// Ship level Power, plus each equipped item's durability-limited power, plus each
			// assembly part's level and star power.
			var detailData = data.GetShipDetailData(shipId);
			if (null == detailData) return 0;
			var shipCfg = detailData.ShipID.GetShipLevelCfg(detailData.lv);
			// Without a level config the whole result is 0, with no partial sum.
			if (null == shipCfg) return 0;
			long power = shipCfg.Power;
			foreach (var kvp in detailData.equips)
			{
				var equipData = data.GetShipEquipData(kvp.Value);
				power += GetShipEquipPowerCap(equipData);
			}

			foreach (var kvp in detailData.assemblyParts)
			{
				power += GetShipAssemblyPowerCap(kvp.Value);
			}

			return power;
		}

		/// <summary>
		/// 获得船舶装备的卡位值
		/// </summary>
		/// <param name="equipData"></param>
		/// <returns></returns>
		public static long GetShipEquipPowerCap(alteria.ShipEquipData equipData)
		{
			if (null == equipData) return 0;
			
			// Uses the current durability, so worn equipment contributes fewer affixes.
			return GetShipEquipPowerCap(equipData.durability, equipData.level, equipData.affixDatas);
		}

		/// <summary>
		/// 获得船舶装备的卡位值
		/// </summary>
		/// <param name="durability"></param>
		/// <param name="level"></param>
		/// <param name="affixDatas"></param>
		/// <returns></returns>
		public static long GetShipEquipPowerCap(long durability, int level, List<alteria.ShipEquipAffixData> affixDatas)
		{
			// As in GetShipEquipSingleAffixInfos, only the first validAffixCount affixes count,
			// and a missing term config still uses up a place.
			var validAffixCount = GetShipEquipEffectAffixCount(durability);
			var curCount = 0;
			var power = 0;
			foreach (var affixData in affixDatas)
			{
				if (curCount >= validAffixCount) break;
				++curCount;
				var affixCfg = GameCommon.Cfg.CShipTerm.I(affixData.termId);
				if (null != affixCfg)
				{
					if (affixCfg.Skill > 0)
					{
						var value = GameCommon.Cfg.CHeroSkill
							.I(GameCommon.Hero.HeroUtils.GenHeroSkillID(affixCfg.Skill,
								affixData.skillLevel))?.Power ?? 0;
						power += value;
					}

					// Each counted affix adds ReputationLv0 + ReputationEachLv * level. For
					// example, 10 + 2 * 5 = 20 at level 5.
					power += (affixCfg.ReputationLv0 + affixCfg.ReputationEachLv * level);
				}
			}

			return power;
		}

		/// <summary>
		/// 获得船舶装备的等级开到最高 卡位值
		/// </summary>
		/// <param name="equipData"></param>
		/// <returns></returns>
		public static long GetShipEquipMaxLevelPowerCap(alteria.ShipEquipData equipData)
		{
			if (null == equipData) return 0;
			// Works out the power the item would have at its maximum level and maximum skill
			// levels. Every affix counts here, whatever the durability.
			var equipCfg = GameCommon.Cfg.CShipEquip.I(equipData.cfgId);
			// The maximum level is looked up under the item's EquipQuality. If there is no entry,
			// maxLevel stays 0 and only ReputationLv0 counts.
			GameCommon.Cfg.CShipEquipUp.Instance.GroupMaxLevels.TryGetValue(equipCfg.EquipQuality, out var maxLevel);
			var affixCount = 0;
			var power = 0;
			foreach (var affixData in equipData.affixDatas)
			{
				++affixCount;
				var affixCfg = GameCommon.Cfg.CShipTerm.I(affixData.termId);
				if (null != affixCfg)
				{
					if (affixCfg.Skill > 0)
					{
						var skillLevel = GameCommon.Hero.HeroUtils
							.GetMaxSkillLevel(affixCfg.Skill);
						var skillPower = GameCommon.Cfg.CHeroSkill
							.I(GameCommon.Hero.HeroUtils.GenHeroSkillID(affixCfg.Skill, skillLevel))?.Power ?? 0;
						power += skillPower;
					}

					power += (affixCfg.ReputationLv0 + affixCfg.ReputationEachLv * maxLevel);
				}
			}

			return power;
		}

		/// <summary>
		/// 获得指定船舶的数值信息
		/// </summary>
		/// <param name="shipData"></param>
		/// <param name="shipId"></param>
		/// <param name="skillTriggerScene"></param>
		/// <param name="sceneType"></param>
		/// <param name="affixInfos"></param>
		/// <param name="useSeasonNumeric"></param>
		public static void GetShipMapNumericData(DataModel.ShipData shipData, int shipId,  int skillTriggerScene, GameCommon.Const.HeroRecommendSceneType sceneType, out Dictionary<int, long> affixInfos, bool useSeasonNumeric = true)
		{
			// Always returns a new dictionary, which stays empty when shipData or the ship is
			// missing.
			affixInfos = new Dictionary<int, long>();
			var detailData = shipData?.GetShipDetailData(shipId);
			if (null == detailData) return;
			var shipCfg = detailData.ShipID.GetShipLevelCfg(detailData.lv);
			// Starts with the ship level config's own affixes. A missing level config adds none
			// but does not stop the rest.
			if (shipCfg?.AffixInfos.Count > 0)
			{
				foreach (var kvp in shipCfg.AffixInfos)
				{
					var affixID = kvp.Key;
					affixInfos[affixID] = affixInfos.GetValueOrDefault(affixID) + kvp.Value;
				}
			}

			// Collects power from equipment reputation and assembly parts, and adds it under
			// POWER_CAP at the end. Skill power goes through GetShipSkillAffixInfos under key
			// 11007 instead.
			var extPower = 0;
			// Equip的部分
			foreach (var itID in detailData.equips.Values)
			{
				var equip = shipData.GetShipEquipData(itID);
				if (null != equip)
				{
					// Attributes listed in SingleShipEquipAttrs are kept per equipment item rather
					// than merged into the ship totals.
					Dictionary<int, long> equipIDAffixInfos = new Dictionary<int, long>();
					var validAffixCount = GetShipEquipEffectAffixCount(equip.durability);
					var level = equip.level;
					var curCount = 0;
					foreach (var affixData in equip.affixDatas)
					{
						if (curCount >= validAffixCount) break;
						++curCount;
						var affixCfg = GameCommon.Cfg.CShipTerm.I(affixData.termId);
						if (null != affixCfg)
						{
							if (affixCfg.Skill > 0)
							{
								// 获取技能数值
								GetShipSkillAffixInfos(GameCommon.Hero.HeroUtils
									.GenHeroSkillID(affixCfg.Skill, affixData.skillLevel), skillTriggerScene, sceneType,
									ref affixInfos);
							}

							extPower += (affixCfg.ReputationLv0 + affixCfg.ReputationEachLv * level);
							var baseAttrVals = affixData.baseAttrVals;
							var affixIDs = affixCfg.AffixIds;
							var affixLevelUps = affixCfg.AffixLevelUps;
							for (int i = 0; i < affixIDs.Count; i++)
							{
								var affixID = affixIDs[i];
								var affixLevelUp = affixLevelUps[i];
								var value = baseAttrVals.GetValueOrDefault(affixID) + affixLevelUp * level;
								var cfg = GameCommon.Cfg.CBuffTemplate.I(affixID);
								if (GameCommon.Numeric.NumericRelation.SingleShipEquipAttrs.Contains(cfg.TableAttrID))
								{
									// 此处的数值信息需要通过单独的排序进行计算
									equipIDAffixInfos[affixID] = equipIDAffixInfos.GetValueOrDefault(affixID) + value;
								}
								else
								{
									affixInfos[affixID] = affixInfos.GetValueOrDefault(affixID) +
									                      value;
								}
							}
						}
					}

					if (equipIDAffixInfos.Count > 0)
					{
						// Writes to the equipment data itself. Items with no single-equipment
						// attributes are reset to null, so values from an earlier call are not
						// left behind.
						equip.SingleEquipNumericData = GameCommon.Numeric.NumericUtils.ConvertAffixToNumericValueDictionary(equipIDAffixInfos,null, useSeasonNumeric);
					}
					else
					{
						equip.SingleEquipNumericData = null;
					}

				}
			}
			// 对有套装加成的部分进行计算
			if (detailData.ActivateSuitIds?.Count > 0)
			{
				// Suit bonuses come from ActivateSuitIds, which UpdateShipSuitEffect fills in.
				// This function does not recompute them.
				foreach (var suitCfgID in detailData.ActivateSuitIds)
				{
					var cfg = GameCommon.Cfg.CShipEquipSuit.I(suitCfgID);
					if (cfg != null)
					{
						foreach (var affixInfo in cfg.AffixInfos)
						{
							var affixID = affixInfo.Key;
							affixInfos[affixID] = affixInfos.GetValueOrDefault(affixID) + affixInfo.Value;
						}
					}
				}
			}

			// 船舶装配加成
			foreach (var partData in detailData.assemblyParts.Values)
			{
				int partId = partData.partId;
				GameCommon.Cfg.CShipPartsInfoCfg infoCfg = GameCommon.Cfg.CShipPartsInfo.I(partId);
				// 等级加成
				if (partData.level > 0)
				{
					GameCommon.Cfg.CShipPartsLevelUpCfg levelCfg =
						GameCommon.Cfg.CShipPartsLevelUp.I(GetShipAssemblyLevelCfgId(partId, partData.level));
					if (null != levelCfg)
					{
						int type = infoCfg.LevelUpAttrType;
						affixInfos[type] = affixInfos.GetValueOrDefault(type, 0) + levelCfg.LevelUpAttrNum;
						extPower += levelCfg.Power;
					}
				}

				// 升星加成
				if (partData.starLevel > 0)
				{
					GameCommon.Cfg.CShipPartsStarUpAttrCfg starCfg =
						GameCommon.Cfg.CShipPartsStarUpAttr.I(GetShipAssemblyStarAttrCfgId(partId, partData.starLevel));
					if (null != starCfg)
					{
						// Star values pair with the part's UpgradeNumericTypes by index, as in
						// GetShipAssemblyStarAffixInfos.
						var numerics = infoCfg.UpgradeNumericTypes;
						var values = starCfg.StarUpNumericVals;
						for (int i = 0; i < numerics.Count; i++)
						{
							var type = numerics[i];
							var num = values[i];
							affixInfos[type] = affixInfos.GetValueOrDefault(type) + num;
						}

						extPower += starCfg.Power;
					}
				}
			}
			
			// 装配技能加成
			if (detailData.equippedShipSkillId > 0)
			{
				// Looks up the skill data for the equipped assembly skill id and reads its level
				// and skillCfgId directly.
				var data = shipData.GetAssemblySkillData(detailData.equippedShipSkillId);
				var skillLevel = data.level;
				// The star-level bonus is only added for ship ids above 0.
				if (shipId > 0)
				{
					skillLevel += GetShipAssemblySkillLevel(detailData.assemblyStarLevel);
				}

				GetShipSkillAffixInfos(
					GameCommon.Hero.HeroUtils.GenHeroSkillID(data.skillCfgId, skillLevel)
					, skillTriggerScene
					, sceneType, ref affixInfos);
			}

			// POWER_CAP is only written when extPower is positive, so a ship with no equipment or
			// parts gets no entry for it.
			if (extPower > 0)
			{
				affixInfos[GameCommon.Numeric.NumericType.POWER_CAP] =
					affixInfos.GetValueOrDefault(GameCommon.Numeric.NumericType.POWER_CAP) + extPower;
			}
		}
		
		/// <summary>
		/// 获得指定技能的数值
		/// </summary>
		/// <param name="skillId"></param>
		/// <param name="skillTriggerScene"></param>
		/// <param name="sceneType"></param>
		/// <param name="affixInfos"></param>
		public static void GetShipSkillAffixInfos(int skillId, int skillTriggerScene, GameCommon.Const.HeroRecommendSceneType sceneType, ref Dictionary<int, long> affixInfos)
		{
			// An unknown skill id adds nothing.
			var skillCfg = GameCommon.Cfg.CHeroSkill.I(skillId);
			if (null == skillCfg) return;
			var power = skillCfg.Power;
			// The skill's Power is always added under key 11007.
			affixInfos[11007] =
				affixInfos.GetValueOrDefault(11007) + power;
			// The skill's attribute affixes are added only when the trigger-scene lookup for its
			// SkillId gives 3.
			if (GameCommon.Cfg.CHeroSkill.Instance.SkillId2TriggerScene[skillCfg.SkillId] == 3)
			{
				foreach (var kvp in skillCfg.AffixInfos)
				{
					var affixID = kvp.Key;
					var sum = kvp.Value;
					// 是否需要转换数值
					if (sceneType != GameCommon.Const.HeroRecommendSceneType.None)
					{
						var skillInfoCfg = GameCommon.Cfg.CHeroSkillInfo.I(skillCfg.SkillId);
						// When a scene type is given and it matches the skill info's
						// PropMultipleScene, each value is scaled by PropNumMultiple / 10000 and
						// rounded. For example, 200 with 15000 becomes 300.
						if (skillInfoCfg.PropMultipleScene == (int) sceneType && skillInfoCfg.PropNumMultiple > 0)
						{
							sum = (int) Math.Round(sum * skillInfoCfg.PropNumMultiple / 10000d);
						}
					}

					affixInfos[affixID] = affixInfos.GetValueOrDefault(affixID) + sum;
				}
			}
		}
		
		/// <summary>
		/// 更新船舶的套装加成
		/// </summary>
		/// <param name="shipData"></param>
		/// <param name="shipId"></param>
		/// <returns></returns>
		public static bool UpdateShipSuitEffect(DataModel.ShipData shipData, int shipId)
		{
			// Recomputes the set from scratch. ActivateSuitIds is set to null before any other
			// check, so a ship with no matching suit ends up with null.
			var detailData = shipData?.GetShipDetailData(shipId);
			if (null == detailData) return false;
			var count = detailData.equips.Count;
			detailData.ActivateSuitIds = null;
			if (count == 0) return false;
			// Candidate suits are looked up by the number of occupied equipment slots. If there is
			// no entry for that count, no suit is active.
			if (!GameCommon.Cfg.CShipEquipSuit.Instance.SuitNum2IDs.TryGetValue(count, out var list)) return false;
			Dictionary<int, int> eqTypeNum = new Dictionary<int, int>();
			foreach (var itID in detailData.equips.Values)
			{
				var equip = shipData.GetShipEquipData(itID);
				if (null != equip)
				{
					var type = equip.EquipType;
					if (type != 0)
					{
						// Counts equipped items by EquipType. Type 0, and ids with no equipment
						// data, are not counted, although they are part of the slot count used
						// above.
						eqTypeNum[type] = eqTypeNum.GetValueOrDefault(type, 0) + 1;
					}
				}
			}

			HashSet<int> activateIDs = new HashSet<int>();
			foreach (var tempListItID in list.Vals)
			{
				var cfg = GameCommon.Cfg.CShipEquipSuit.I(tempListItID);
				var canEffect = true;
				foreach (var kvp in cfg.Conditions)
				{
					var eqType = kvp.Key;
					var eqNum = kvp.Value;
					// Every condition must match exactly. For example, with 4 items of types {A:
					// 2, B: 2}, a suit that needs {A: 2, B: 2} activates, and one that needs {A:
					// 3} or {A: 4} does not.
					if (eqTypeNum.GetValueOrDefault(eqType) != eqNum)
					{
						canEffect = false;
						break;
					}
				}

				if (canEffect) activateIDs.Add(tempListItID);
			}

			if (activateIDs.Count > 0)
			{
				// Returns true only when at least one suit activated.
				detailData.ActivateSuitIds = activateIDs;
				return true;
			}

			return false;
		}
		#endregion

		#region 布偶数据
		/// <summary>
		/// 获得船舶战力
		/// </summary>
		/// <param name="detailData"></param>
		/// <returns></returns>
		public static int GetShipPower(alteria.ShipDetailData detailData)
		{
			// Power for the ship's current level straight from its level config, with no null
			// checks and without equipment or assembly power.
			return detailData.ShipID.GetShipLevelCfg(detailData.lv).Power;
		}
		#endregion
		#endregion
		#endregion

		#region 合成强化

		/// <summary>
		/// Finds the compose result for the next quality up, capped at 4.
		/// </summary>
		public static int GetShipEquipComposeCfgId(int curQuality, int equipType)
		{
			var composeQuality = Math.Min(curQuality + 1, 4);

			// The key is target quality * 1000 + equipment type. For example, quality 2 and type 3
			// look up key 3003.
			return (GameCommon.Cfg.CShipEquip.Instance.ComposeIds[composeQuality * 1000 + equipType]);
		}

		/// <summary>
		/// 是否有无效词条
		/// </summary>
		/// <param name="equipData"></param>
		/// <returns></returns>
		public static bool IsHaveAffixInvalid(alteria.ShipEquipData equipData)
		{
			if (equipData == null) return false;
			return IsHaveAffixInvalid(equipData.durability, equipData.maxDurability);
		}

		/// <summary>
		/// 是否有无效词条
		/// </summary>
		/// <param name="durability"></param>
		/// <param name="maxDurability"></param>
		/// <returns></returns>
		public static bool IsHaveAffixInvalid(int durability, int maxDurability)
		{
			// Full durability never has inactive affixes.
			if (durability == maxDurability) return false;
			var curValidCount = GetShipEquipEffectAffixCount(durability);
			var maxValidCount = GetShipEquipEffectAffixCount(maxDurability);
			// True when current durability unlocks fewer affix places than maximum durability
			// would.
			return (curValidCount < maxValidCount);
		}

		/// <summary>
		/// 是否有无效词条
		/// </summary>
		/// <param name="equipData"></param>
		/// <returns></returns>
		public static bool IsHaveAffixInvalid(alteria.ShipMapEquipData equipData)
		{
			if (equipData == null) return false;
			// Same test as the durability overload, applied to the map copy of the equipment.
			if (equipData.durability == equipData.maxDurability) return false;
			var curValidCount = GetShipEquipEffectAffixCount(equipData.durability);
			var maxValidCount = GetShipEquipEffectAffixCount(equipData.maxDurability);
			return (curValidCount < maxValidCount);
		}

		/// <summary>
		/// 获得船舶装备升级的Cfg合并后的id
		/// </summary>
		/// <param name="cfgId"></param>
		/// <param name="level"></param>
		/// <returns></returns>
		public static int GetShipEquipUpCfgId(int cfgId, int level)
		{
			// 品质
			var quality = GameCommon.Cfg.CShipEquip.I(cfgId)?.EquipQuality ?? 1;
			// If the equipment config is missing, quality 1 is used. For example, quality 3 and
			// level 12 give 30012.
			return 10000 * quality + level;
		}

		/// <summary>
		/// 获取指定耐久对应的船舶装备词条数量
		/// </summary>
		/// <param name="durability"></param>
		/// <returns></returns>
		public static int GetShipEquipEffectAffixCount(long durability)
		{
			// Zero or negative durability means no affix is active.
			if (durability <= 0L) return 0;
			// ShipEquipTermEffectCondition lists durability thresholds in order. The result is the
			// index of the first threshold that durability does not exceed, or count - 1 if it
			// exceeds them all. For example, with [100, 300, 600], durability 250 gives 1, 50
			// gives 0 and 700 gives 2.
			var conditionList = GameCommon.Cfg.CConstCfg.Instance.ShipEquipTermEffectCondition;
			var count = conditionList.Count;
			for (int i = 0; i < count; i++)
			{
				if (durability <= conditionList[i]) return i;
			}

			return count - 1;
		}

		/// <summary>
		/// Returns null when there is no upgrade row for the item's quality and level.
		/// </summary>
		public static IReadOnlyDictionary<int, int> GetShipEquipDecomposeItems(int cfgId, int level)
		{
			var cfgid = GetShipEquipUpCfgId(cfgId, level);
			var cfg = GameCommon.Cfg.CShipEquipUp.I(cfgid);
			return cfg?.DecomposeItems;
		}

		/// <summary>
		/// Sums the affix values of the given suits into a new dictionary. Null input gives an
		/// empty result, and unknown suit ids are logged and skipped.
		/// </summary>
		public static IReadOnlyDictionary<int, int> GetShipEquipSuitAffix(IEnumerable<int> suitIDs)
		{
			var dict = new Dictionary<int, int>();
			if (suitIDs == null) return dict;

			foreach (var suitID in suitIDs)
			{
				var cfg = GameCommon.Cfg.CShipEquipSuit.I(suitID);
				if (cfg == null)
				{
					D.I?.ErrorFormat("GetShipEquipSuitAffix suitID {0} is null", suitID);
				}
				else
				{
					foreach (var kvp in cfg.AffixInfos)
					{
						dict[kvp.Key] = dict.GetValueOrDefault(kvp.Key, 0) + kvp.Value;
					}
				}
			}

			return dict;
		}

		/// <summary>
		/// Adds to returnItems what decomposing the item at this level gives, minus what
		/// decomposing it at level 0 gives. At level 0 or below nothing is added.
		/// </summary>
		public static void GetShipEquipComposeReturnItems(int cfgId, int level,
			ref Dictionary<int, int> returnItems)
		{
			if (level <= 0) return;
			foreach (var it in GetShipEquipDecomposeItems(cfgId, level))
			{
				returnItems[it.Key] = returnItems.GetValueOrDefault(it.Key) + it.Value;
			}

			//扣除最低等级返回的道具
			foreach (var it in GetShipEquipDecomposeItems(cfgId, 0))
			{
				// Entries that reach 0 or less are removed. For example, 30 of an item at level 5
				// minus 10 at level 0 leaves 20.
				returnItems[it.Key] -= it.Value;
				if (returnItems[it.Key] <= 0) returnItems.Remove(it.Key);
			}
		}

		/// <summary>
		/// Counts the item's affixes by term Color. Only colors 1 to 3 are counted, and affixes
		/// with other colors or no term config are ignored.
		/// </summary>
		public static Dictionary<int, int> GetShipEquipAffixColorInfo(alteria.ShipEquipData equipData)
		{
			Dictionary<int, int> colorCounts = new Dictionary<int, int>();
			foreach (var affixData in equipData.affixDatas)
			{
				var color = GameCommon.Cfg.CShipTerm.I(affixData.termId)?.Color ?? 0;
				if (color >= 1 && color <= 3)
				{
					colorCounts[color] = colorCounts.GetValueOrDefault(color, 0) + 1;
				}
			}

			return colorCounts;
		}

		public static int GetShipEquipUpgradeSuccessRate(alteria.ShipEquipData equipData, int vipLevel)
		{
			// Uses the upgrade row for the item's current quality and level, which means the
			// attempt that starts from this level.
			var cfg = GameCommon.Cfg.CShipEquipUp.I(GetShipEquipUpCfgId(equipData.cfgId, equipData.level));
			if (cfg.SpecialCondition == 0)
			{
				return cfg.BasicSuccessRate;
			}

			// The special rate needs the VIP condition type and a VIP level of at least
			// SpecialConditionParam. Otherwise the basic rate is used.
			if (cfg.SpecialCondition == UPGRADE_SPECIAL_CONDITION_VIP_LEVEL && vipLevel >= cfg.SpecialConditionParam)
			{
				return cfg.SpecialSuccessRate;
			}

			return cfg.BasicSuccessRate;
		}

		public static int GetShipEquipMaxLevel(int cfgId)
		{
			// Goes from quality to the quality config's upgrade group, then to that group's
			// maximum level. An unknown group gives 0.
			var quality = GameCommon.Cfg.CShipEquip.I(cfgId)?.EquipQuality ?? 1;
			var groupId = GameCommon.Cfg.CShipEquipQuality.I(quality).ShipEquipUpData;
			return GameCommon.Cfg.CShipEquipUp.Instance.GroupMaxLevels.GetValueOrDefault(groupId);
		}

		public static alteria.ShipEquipData GenerateShipEquip(int cfgId,
			List<alteria.ShipEquipAffixData> fixedAffixData = null)
		{
			// Builds new equipment in this order: random maximum durability, then fixed affixes,
			// then the config's guaranteed affixes, then weighted random affixes, until TermCount
			// places are used.
			var equipCfg = GameCommon.Cfg.CShipEquip.I(cfgId);
			if (null == equipCfg)
			{
				D.I?.ErrorFormat("GenerateShipEquip cfgId {0} is null", cfgId);
				return null;
			}

			var qualityCfg = GameCommon.Cfg.CShipEquipQuality.I(equipCfg.EquipQuality);
			var durableMin = qualityCfg.DurableLimitMin;
			var durableMax = qualityCfg.DurableLimitMax;
			var maxDurability = 0;
			// If the quality config's minimum is above its maximum, the minimum is used as is.
			// Otherwise a value is picked with RandomUtils.Range, passing max + 1 as the upper
			// argument.
			if (durableMin > durableMax)
				maxDurability = durableMin;
			else
				maxDurability = GameCommon.Random.RandomUtils.Range(durableMin, durableMax + 1);
			var affixCount = qualityCfg.TermCount;

			// The item starts at full durability, marked as new, and gets a fresh id from the
			// shared IdGenerater.
			var equipData = new alteria.ShipEquipData()
			{
				equipId = Singleton<GameCommon.IdGenerater>.Instance.GenerateId(),
				cfgId = cfgId,
				isNew = true,
				durability = maxDurability,
				maxDurability = maxDurability,
				locked = equipCfg.Protect,
				createTime = GameCommon.GameTime.Time,
			};

			if (fixedAffixData?.Count > 0)
			{
				//固定词条
				equipData.affixDatas.AddRange(fixedAffixData);
				// Fixed affixes use up places first. If there are more of them than TermCount,
				// affixCount goes to zero or below and nothing else is generated.
				affixCount -= fixedAffixData.Count;
			}

			if (equipCfg.ShipTermID.Count > 0 && affixCount > 0)
			{
				//生成必现词条
				int count = Math.Min(equipCfg.ShipTermID.Count, affixCount);
				for (int i = 0; i < count; i++)
				{
					var data = GenerateShipEquipAffix(equipCfg.ShipTermID[i],
						equipCfg.TermBaseNumID[i]);
					if (null != data)
						equipData.affixDatas.Add(data);
				}

				affixCount -= count;
			}

			if (equipCfg.TermGroupID.Count > 0 && affixCount > 0)
			{
				//生成随机词条
				for (int i = 0; i < affixCount; i++)
				{
					// For each remaining place, a term group is picked by RandomTermGroupWeight,
					// and then a term inside that group.
					var data = GenerateGroupShipEquipAffix(GameCommon.Random.RandomUtils
						.GetWeightRandom(equipCfg.TermGroupID, equipCfg.RandomTermGroupWeight));
					// Affixes that fail to generate are skipped, so the item can end up with fewer
					// than TermCount affixes.
					if (null != data)
						equipData.affixDatas.Add(data);
				}
			}

			return equipData;
		}

		/// <summary>
		/// 得到随机词条初始值分组的基础值
		/// </summary>
		/// <param name="groupCfgId"></param>
		/// <returns></returns>
		public static int GetRandomTermBaseValue(int groupCfgId)
		{
			// Two-step pick: a weighted choice of a row in the group, then a random value between
			// that row's Min and Max (Max + 1 is passed to Range). Any missing group, weight list
			// or row logs an error and gives 0.
			var groups = GameCommon.Cfg.CShipTermRandom.Instance.GroupIDs
				.GetValueOrDefault(groupCfgId);
			if (null == groups || groups.Vals.Count == 0)
			{
				D.I?.ErrorFormat("GetRandomTermBaseValue groupCfgId {0} is null", groupCfgId);
				return 0;
			}

			var weights = GameCommon.Cfg.CShipTermRandom.Instance.GroupWeights
				.GetValueOrDefault(groupCfgId);
			if (null == weights || weights.Vals.Count == 0)
			{
				D.I?.ErrorFormat("GetRandomTermBaseValue cfgId {0} weights is null", groupCfgId);
				return 0;
			}

			var id = GameCommon.Random.RandomUtils.GetWeightRandom(groups.Vals,
				weights.Vals);
			var cfg = GameCommon.Cfg.CShipTermRandom.I(id);
			if (null == cfg)
			{
				D.I?.ErrorFormat("GetRandomTermBaseValue cfgId {0} is null", id);
				return 0;
			}

			return GameCommon.Random.RandomUtils.Range(cfg.Min, cfg.Max + 1);
		}

		/// <summary>
		/// 通过随机词条初始值对获得属性基础值
		/// </summary>
		/// <param name="termValueId"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		public static int GetShipTermBaseValue(int termValueId, int index)
		{
			var baseNumCfg = GameCommon.Cfg.CShipTermBaseNum.I(termValueId);
			if (null == baseNumCfg)
			{
				D.I?.ErrorFormat("GetShipTermBaseValue valueCfgId {0} is null", termValueId);
				return 0;
			}

			if (index < 0 || index >= baseNumCfg.RandomList.Count)
			{
				D.I?.ErrorFormat("GetShipTermBaseValue valueCfgId {0} index {1} is out of range", termValueId, index);
				return 0;
			}

			// Each RandomList entry holds the kind of roll at [0] and its parameters after it. A
			// missing or empty entry gives 0.
			var randomCfg = baseNumCfg.RandomList[index]?.Vals;
			if (randomCfg == null || randomCfg.Count == 0)
			{
				D.I?.ErrorFormat("GetShipTermBaseValue valueCfgId {0} index {1} randomCfg is null", termValueId, index);
				return 0;
			}

			var randomType = randomCfg[0];
			switch (randomType)
			{
				// Fixed: the value at [1] is returned as is.
				case RANDOM_TYPE_FIXED:
				{
					return randomCfg[1];
				}
				// Range: a value from [1] to [2], with [2] + 1 passed to Range.
				case RANDOM_TYPE_RANGE:
				{
					return GameCommon.Random.RandomUtils.Range(randomCfg[1], randomCfg[2] + 1);
				}
				case RANDOM_TYPE_RANDOM:
				{
					//数组随机直接调用GetRandomTermBaseValue
					return GetRandomTermBaseValue(randomCfg[1]);
				}
				// Unknown kinds are logged and give 0.
				default:
				{
					D.I?.ErrorFormat("GetShipTermBaseValue valueCfgId {0} index {1} randomType {2} is invalid",
						termValueId, index, randomType);
					break;
				}
			}

			return 0;
		}

		public static alteria.ShipEquipAffixData GenerateShipEquipAffix(int termId, int termValueId)
		{
			var affixCfg = GameCommon.Cfg.CShipTerm.I(termId);
			if (null == affixCfg)
			{
				D.I?.ErrorFormat("GenerateShipEquipAffix cfgId {0} is null", termId);
				return null;
			}

			var valueCfg = GameCommon.Cfg.CShipTermBaseNum.I(termValueId);
			// A termValueId of 0 is allowed without a base-value config. Each attribute's base
			// value then goes through GetShipTermBaseValue and ends up as 0.
			if (termValueId != 0 && null == valueCfg)
			{
				D.I?.ErrorFormat("GenerateShipEquipAffix valueCfgId {0} is null", termValueId);
				return null;
			}

			var affixData = new alteria.ShipEquipAffixData() {termId = termId};
			var itemIndex = 0;
			// The term's AffixIds and the base-value config's RandomList entries are paired by
			// index, and each attribute gets its own roll.
			foreach (var affixId in affixCfg.AffixIds)
			{
				affixData.baseAttrVals[affixId] = GetShipTermBaseValue(termValueId, itemIndex);
				itemIndex++;
			}

			if (affixCfg.Skill > 0)
			{
				// Terms that carry a skill start at skill level 1, which GetShipMapEquipData needs
				// before it will list the skill.
				affixData.skillLevel = 1;
			}

			return affixData;
		}

		public static alteria.ShipEquipAffixData GenerateGroupShipEquipAffix(int groupId)
		{
			var groups = GameCommon.Cfg.CShipTermGroup.Instance.GroupIDs
				.GetValueOrDefault(groupId);
			if (null == groups || groups.Vals.Count == 0)
			{
				D.I?.ErrorFormat("GenerateGroupShipEquipAffix groupId {0} is null", groupId);
				return null;
			}

			var weights = GameCommon.Cfg.CShipTermGroup.Instance.GroupWeights
				.GetValueOrDefault(groupId);
			if (null == weights || weights.Vals.Count == 0)
			{
				D.I?.ErrorFormat("GenerateGroupShipEquipAffix groupId {0} weights is null", groupId);
				return null;
			}

			// Weighted choice of a term-group row, then the row's term and base-value ids go to
			// GenerateShipEquipAffix. Any missing data logs an error and gives null.
			var id = GameCommon.Random.RandomUtils.GetWeightRandom(groups.Vals,
				weights.Vals);
			var cfg = GameCommon.Cfg.CShipTermGroup.I(id);
			if (null == cfg)
			{
				D.I?.ErrorFormat("GenerateGroupShipEquipAffix cfgId {0} is null", id);
				return null;
			}

			return GenerateShipEquipAffix(cfg.ShipTermID, cfg.TermBaseNumID);
		}

		public static void ForeachShipBoxItemIDs(int shipQuality, Func<int, bool> action)
		{
			// Quality 0 walks every quality's box items from the lowest quality key up, and stops
			// once the callback returns true for an item. Any stops early within a list in the
			// same way.
			if (shipQuality == 0)
			{
				//从低到高
				var ids = GameCommon.Cfg.CItem.Instance.ShipEquipTypeBoxItemIDs.Keys.ToList();
				ids.Sort();
				foreach (var aQuality in ids)
				{
					if (GameCommon.Cfg.CItem.Instance.ShipEquipTypeBoxItemIDs[aQuality].Vals.Any(action))
						break;
				}
			}
			else if (GameCommon.Cfg.CItem.Instance.ShipEquipTypeBoxItemIDs.TryGetValue(shipQuality,
				out var ids))
			{
				// For one quality, only that quality's list is visited. The early stop from the
				// callback only ends this list.
				ids.Vals.Any(action);
			}
		}

		public static bool CanCompose(int equipQuality)
		{
			var qualityCfg = GameCommon.Cfg.CShipEquipQuality.I(equipQuality);
			if (qualityCfg == null) return false;
			// A quality can be composed only if its config exists and has a positive
			// CompositeProduct.
			return qualityCfg.CompositeProduct > 0;
		}

		#endregion

		#region 建造活动

		public static GameCommon.Task.ITaskCfg GetTaskCfg(int taskCfgID)
		{
			// Task ids are split by range: up to 100000 read the main-task table, 100001 to 200000
			// read the other task table, and anything else logs an error and returns null.
			if (taskCfgID <= 100000)
			{
				return GameCommon.Cfg.CShipEquipMainTask.I(taskCfgID);
			}

			if (taskCfgID <= 100000 * 2)
			{
				return GameCommon.Cfg.CShipEquipTask.I(taskCfgID);
			}

			D.I?.Error($"GetTaskCfg: taskCfgID={taskCfgID} is invalid");
			return null;
		}

		public static int GetShipTaskType(int taskCfgID)
		{
			// Uses the same ranges as GetTaskCfg: 1 for the main range, 2 for the second, and 0
			// with an error log for anything else.
			if (taskCfgID <= 100000)
			{
				return 1;
			}

			if (taskCfgID <= 100000 * 2)
			{
				return 2;
			}

			D.I?.Error($"GetShipTaskType: taskCfgID={taskCfgID} is invalid");
			return 0;
		}
		#endregion
	}
}
