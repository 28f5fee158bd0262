/*
 * Manages the client-side state of the player's troops. Queries read troop, template, snapshot and
 * offline-reward data held in Data. Capacity, combat power, march speed and gathering efficiency
 * are computed by merging the player's NumericMeta values with the dictionary built by
 * GetTroopShipHeroNumericData from ship, hero, affix, arena and wonder bonuses. Create, template
 * and recall requests are checked locally first and then sent with SendGameMsg, and they leave
 * Data untouched when sent. The matching ack and notify handlers write server results into Data
 * and then fire events so that listeners can refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using DataModel;
using Extend;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Hero;
using GameCommon.Numeric;
using GameCommon.Pool;
using GameCommon.Troop;
using GameEvent;
using Map;
using Red;
using GARBEZO;
using UI;
using Utils;

namespace Logic
{
	/// <summary>
	/// Every member reads and writes the same TroopData through Data, and the message handlers
	/// below are the ones that apply server changes to it.
	/// </summary>
	[Name("troop")]
	public class TroopMeta : PlayerMetaBase<TroopData>
	{
		/// <summary>
		/// Exposes the live dictionary instead of a copy, so a caller holding this view sees it
		/// empty after ClearOfflineTroopRewards runs.
		/// </summary>
		public IReadOnlyDictionary<int, TroopOfflineRewardData> OfflineTroopRewards => Data.offlineTroopRewards;

		public void ClearOfflineTroopRewards()
		{
			Data.offlineTroopRewards.Clear();
		}

		public TroopInfoData TryGetTroop(long id)
		{
			return Data.TryGetTroop(id);
		}

		/// <summary>
		/// Appends to the caller's list without clearing it, then sorts the whole list in ascending
		/// order, including any IDs the list already held.
		/// </summary>
		public void GetTroopIDs(List<long> troopIDs)
		{
			troopIDs.AddRange(Data.troops.Keys);
			troopIDs.Sort();
		}

		/// <summary>
		/// Counts healthy and minor-hurt soldiers across every troop, matching on the first item
		/// returned by ParseSoldierID. Example: if one troop holds {A:100, B:50} and minor {A:10},
		/// and only A has the requested type, the result is 110.
		/// </summary>
		public int GetAllTroopSoldierCountByType(int soldierType)
		{
			int num = 0;
			foreach (var troop in Data.troops)
			{
				num += troop.Value.soldiers.Where(kv => SoldierConst.ParseSoldierID(kv.Key).Item1 == soldierType).Sum(kv => kv.Value);
				num += troop.Value.minorHurtSoldiers.Where(kv => SoldierConst.ParseSoldierID(kv.Key).Item1 == soldierType).Sum(kv => kv.Value);
			}
			return num;
		}

		/// <summary>
		/// A troop with a null target is skipped, because the null-conditional comparison gives
		/// false. Matches are appended to the caller's list without clearing it.
		/// </summary>
		public void GetTroopInfosByType(int unitType, List<TroopInfoData> troops)
		{
			foreach (var troop in Data.troops)
			{
				if (troop.Value.target?.unitType == unitType)
				{
					troops.Add(troop.Value);
				}
			}
		}

		public IEnumerable<TroopInfoData> EnumerateData()
		{
			return Data.troops.Values;
		}

		public int GetTroopNumByCfgID(int cfgID)
		{
			int num = 0;
			foreach (var troop in Data.troops)
			{
				TargetInfoData target = troop.Value.target;
				// For targets of unitType 10, typeID is first mapped through
				// GatherUtils.GetGatheringConfigID before it is compared with cfgID. For every
				// other target, typeID is compared with cfgID directly.
				if (target.unitType == 10)
				{
					if (GatherUtils.GetGatheringConfigID(1001, target.typeID) == cfgID)
					{
						num++;
					}
				}
				else if (target.typeID == cfgID)
				{
					num++;
				}
			}
			return num;
		}

		/// <summary>
		/// Counts only troops whose target is a gathering circle, not all troops.
		/// </summary>
		public int GetTroopNum()
		{
			int num = 0;
			foreach (var troop in Data.troops)
			{
				if (troop.Value.target.unitType == CUnitType.GATHERING_CIRCLE)
				{
					num++;
				}
			}
			return num;
		}

		/// <summary>
		/// Temporary troops don't occupy a queue slot. HaveFreeQueue compares this count with the
		/// number of usable ships.
		/// </summary>
		public int TroopOccupiedCount => Data.troops.Values.Where(troop => !troop.isTemporary).Count();

		public bool IsInTroop(long heroID)
		{
			return Data.IsInTroop(heroID);
		}

		public bool ShipIsInTroop(long shipID)
		{
			return Data.IsInShipTroop(shipID);
		}

		/// <summary>
		/// True only when at least one troop exists and every troop is a rally troop. With no
		/// troops, Any returns false and the Count check then gives false.
		/// </summary>
		public bool IsOnlyHaveRallyTroop
		{
			get
			{
				if (Data.troops.Any(troop => (!troop.Value.isRallyTroop)))
				{
					return false;
				}
				return Data.troops.Count > 0;
			}
		}

		/// <summary>
		/// Passes false to GetTroopCapacity for try-out heroes regardless of includeTryOutHero. The
		/// single-type bonus is added before the comparison. Example: with base capacity 1000, 600
		/// + 500 soldiers of one type, and an extra 200 for that type, 1100 &lt;= 1200 succeeds. If
		/// those soldiers are of two types, no bonus applies and 1100 &gt; 1000 fails.
		/// </summary>
		public ErrorCode CheckTroopCapacity(IEnumerable<long> selectHeroIDs, int shipId, IReadOnlyDictionary<int, int> soldiers, bool includeTryOutHero,
			NumericEffectType effectType, HeroRecommendSceneType recommendSceneType, bool useSeasonNumeric = true,
			TroopCalcNumericExtraData extraData = null)
		{
			int troopCapacity = GetTroopCapacity(
				selectHeroIDs, shipId, false, effectType, recommendSceneType, out var soldierTypeExtraCapacities, useSeasonNumeric, extraData);
			int soldierCount = soldiers.Values.Sum();

			// 当部队只选择了一种兵种时，会获得额外带兵容量
			List<int> selectSoldierTypes = new List<int>();
			// Entries with a zero count, or a soldier ID whose config lookup returns null, don't
			// add a type. Their values were still included in soldierCount above.
			foreach (var soldier in soldiers)
			{
				var soldierCfg = CSoldier.I(soldier.Key);
				if (soldier.Value > 0 && soldierCfg != null)
				{
					int soldierType = soldierCfg.Type;
					if (!selectSoldierTypes.Contains(soldierType))
					{
						selectSoldierTypes.Add(soldierType);
					}
				}
			}

			if (selectSoldierTypes.Count == 1)
			{
				troopCapacity += soldierTypeExtraCapacities.GetValueOrDefault(selectSoldierTypes[0]);
			}

			if (soldierCount <= troopCapacity)
			{
				return ErrCodeCommon.ErrCodeSuccess;
			}
			else
			{
				return ErrCode.ErrCodeTroopSoldierCountLimit;
			}
		}

		/// <summary>
		/// Uses skill trigger scene 0 for the ship and hero numerics. The returned total is cast
		/// from long to int. The out dictionary gets an entry for every type in
		/// AllPlayerSoldierTypes, which is 0 where no bonus exists.
		/// </summary>
		public int GetTroopCapacity(IEnumerable<long> selectHeroIDs, int shipId, bool includeTryOutHero,
			NumericEffectType effectType, HeroRecommendSceneType recommendSceneType, out Dictionary<int, int> soldierTypeExtraCapacities,
			bool useSeasonNumeric = true, TroopCalcNumericExtraData extraData = null)
		{
			var numericMeta = GetMeta<NumericMeta>();
			long troopCapacity = numericMeta.GetTroopCapacity(effectType, useSeasonNumeric);

			NumericValueDictionary otherNumericData = GetTroopShipHeroNumericData(
				shipId, selectHeroIDs, 0, recommendSceneType, includeTryOutHero, useSeasonNumeric, extraData);

			// NONE reads the plain TroopCapacity value. Any other effect type is resolved through
			// GetTroopCapacityByEffectType on the ship and hero data.
			if (effectType == NumericEffectType.NONE)
			{
				troopCapacity += otherNumericData.GetAsLong(GameCommon.Numeric.NumericType.TroopCapacity);
			}
			else
			{
				long capacityAbs = otherNumericData.GetTroopCapacityByEffectType((int)effectType, 0 /* 绝对值的类型需要乘英雄带兵比例 */ );
				troopCapacity += capacityAbs;
			}

			// 读取独立兵种带兵量
			soldierTypeExtraCapacities = new Dictionary<int, int>();
			// Each per-type bonus is the player's own value plus the ship and hero value, both
			// read under the same composed numeric ID.
			foreach (var soldierType in SoldierConst.SoldierType.AllPlayerSoldierTypes)
			{
				var numericType = NumericUtils.NewNumericTypeID(
					0, 2, 2061, soldierType);
				long typeAdd = numericMeta.NumericData.GetAsLong(numericType) /* 一级系数 */;
				soldierTypeExtraCapacities[soldierType] = (int)(typeAdd + otherNumericData.GetAsLong(numericType) /* 二级系数 */);
			}

			return (int)troopCapacity;
		}

		/// <summary>
		/// The first term comes from the soldiers alone, despite its variable name. The ship's load
		/// capacity is added on top of it.
		/// </summary>
		public long GetTroopLoadCapacity(Dictionary<int, int> selectSoldierIDs, int shipId)
		{
			long heroLoadCapacity = TroopUtils.CalcSoldierBaseLoadCapacity(selectSoldierIDs);

			long shipLoadCapacity = GetMeta<ShipMeta>().GetShipLoadCapacity(shipId);

			return heroLoadCapacity + shipLoadCapacity;
		}

		/// <summary>
		/// If no troop has this ID, power is computed with no heroes and ship 0. Otherwise the
		/// existing troop's heroes and ship are reused with the given soldiers. Both paths set
		/// includeOtherNumeric to true.
		/// </summary>
		public long CalcTroopCombatPower(long temporaryInheritID, Dictionary<int, int> soldiers, int skillTriggerScene,
			HeroRecommendSceneType sceneType, bool includeTryOutHero = false, bool useSeasonNumeric = true,
			TroopCalcNumericExtraData extraData = null)
		{
			var troop = Data.troops.GetValueOrDefault(temporaryInheritID);
			if (troop == null)
			{
				return CalcTroopCombatPower(new List<long>(), soldiers, 0, skillTriggerScene, sceneType, includeTryOutHero, true, useSeasonNumeric, extraData);
			}
			return CalcTroopCombatPower(troop.heroIDs, soldiers, troop.ship.ID, skillTriggerScene, sceneType, includeTryOutHero, true, useSeasonNumeric, extraData);
		}

		/// <summary>
		/// Builds one attack/defence dictionary from four sources: soldier absolute values, then
		/// the player's percent values, then ship and hero percent values, then extra values.
		/// CalcSoldierCombatPower then scores the soldiers against it. A null or empty soldier map
		/// returns 0 before anything is pooled.
		/// </summary>
		public long CalcTroopCombatPower(
			IEnumerable<long> heroIDs, Dictionary<int, int> soldiers, int shipId, int skillTriggerScene,
			HeroRecommendSceneType sceneType, bool includeTryOutHero = false, bool includeOtherNumeric = true, bool useSeasonNumeric = true,
			TroopCalcNumericExtraData extraData = null)
		{
			if (soldiers == null || soldiers.Count == 0)
			{
				return 0;
			}
			// The pooled dictionary is returned when the method exits. Power is therefore computed
			// from it before the return.
			using var defNumericObj = DictionaryPool<long, long>.Get(out var defNumericAttachCP);
			var numericMeta = GetMeta<NumericMeta>();
			// 读取兵种属性
			TroopUtils.GetSoldierAtkDefAbs(numericMeta.NumericData, ref defNumericAttachCP);
			if (includeOtherNumeric)
			{
				// 读取百分比属性，作为英雄与战舰战力计算的基础
				TroopUtils.GetAtkDefPct(numericMeta.NumericData, ref defNumericAttachCP);
				// Season values are removed only when the caller opts out of season numerics and
				// ExpdMeta reports a season config ID above zero.
				if (!useSeasonNumeric && GetMeta<ExpdMeta>().ExpdSeasonCfgID > 0)
				{
					var sn = numericMeta.SeasonTroopNumeric;
					// Iterating a copied key list lets the loop write back into defNumericAttachCP
					// without enumerating that dictionary at the same time.
					using var keysObj = ListPool<long>.Get(out var keys);
					keys.AddRange(defNumericAttachCP.Keys);
					foreach (var kv in keys)
					{
						var typeParam = NumericUtils.GetNumericCalcType(kv);
						var numericRealType = NumericUtils.GetRealNumericType(kv);
						var seasonVal = sn.GetAsLong(numericRealType, typeParam);
						// 减去赛季百分比属性，由英雄那边添加
						if (seasonVal != 0)
						{
							defNumericAttachCP[kv] -= seasonVal;
						}
					}
				}
			}
			// Merged after the season subtraction, so values coming from ships and heroes are not
			// reduced by it.
			TroopUtils.GetAtkDefPct(GetTroopShipHeroNumericData(
				shipId, heroIDs, skillTriggerScene, sceneType, includeTryOutHero, useSeasonNumeric, extraData), ref defNumericAttachCP);
			// 处理额外的增益属性
			if (extraData?.extraNumericData.Count > 0)
			{
				foreach (var kv in extraData.extraNumericData)
				{
					var key = kv.Key;
					defNumericAttachCP[key] = defNumericAttachCP.GetValueOrDefault(key) + kv.Value;
				}
			}
			var defNumeric = new NumericValueDictionary(defNumericAttachCP);
			long combatPower = TroopUtils.CalcSoldierCombatPower(soldiers, defNumeric);
			return combatPower;
		}

		/// <summary>
		/// A target type other than None switches to a march-speed ID composed for that target
		/// type. Absolute, percent and final-percent parts are each summed from player and
		/// ship/hero data. They go through BaseCalcNumericVal with a base of 0, and the result is
		/// scaled down by 1e4, so a formula value of 15000 gives 1.5.
		/// </summary>
		public double CalcTroopSpeed(int shipId, IEnumerable<long> heroIDs, TroopTargetType troopTargetType,
			int skillTriggerScene, HeroRecommendSceneType recommendSceneType, bool includeTryOutHero = false, bool useSeasonNumeric = true,
			TroopCalcNumericExtraData extraData = null)
		{
			var numericMeta = G.Player.GetMeta<NumericMeta>();
			NumericValueDictionary otherNumericData = GetTroopShipHeroNumericData(
				shipId, heroIDs, skillTriggerScene, recommendSceneType, includeTryOutHero, useSeasonNumeric, extraData);

			long numericIndex = GameCommon.Numeric.NumericType.TroopMarchSpd;
			if (troopTargetType != TroopTargetType.None)
			{
				numericIndex = NumericUtils.NewNumericTypeID(
					0, SpecialNumericConvertType.SPECIAL_TYPE_MARCH, GameCommon.Numeric.NumericType.TroopMarchSpd, (int)troopTargetType);
			}

			// 取得所有营帐buff加成总和的速度
			long numericAbs = numericMeta.GetNumericAbs(numericIndex, true);
			numericAbs += otherNumericData.GetNumericAbs(numericIndex);

			// 取得所有营帐buff加成总和的百分比速度
			long numericPct = numericMeta.GetNumericPct(numericIndex, true);
			numericPct += otherNumericData.GetNumericPct(numericIndex);

			long numericFinalPct = numericMeta.GetNumericFinalPct(numericIndex, true);
			numericFinalPct += otherNumericData.GetNumericFinalPct(numericIndex);
			return 1.0 * NumericFormula.BaseCalcNumericVal(0, numericAbs, numericPct, numericFinalPct) / 1e4;
		}

		/// <summary>
		/// If no gathering config exists for the target, resId 0 is passed to the time calculation.
		/// </summary>
		public long GetGatherNeedTime(TroopInfoData troopInfo)
		{
			double efficiency = CalcExploreEfficiency(troopInfo.ship.ID, troopInfo.heroIDs);
			long capacity = GetTroopLoadCapacity(troopInfo.soldiers, troopInfo.ship.ID);
			return TroopUtils.GetGatherNeedTime(
				GatheringCircleConfig.I(troopInfo.target.typeID)?.resId ?? 0, capacity, (float) efficiency);
		}

		/// <summary>
		/// Uses the Gather scene, trigger scene 0 and no try-out heroes. Unlike speed, it starts
		/// from the InitVal of the ExploreEfficiency property config and is then scaled down by
		/// 1e4.
		/// </summary>
		public double CalcExploreEfficiency(int shipId, IEnumerable<long> heroIDs, bool useSeasonNumeric = true,
			TroopCalcNumericExtraData extraData = null)
		{
			var numericMeta = G.Player.GetMeta<NumericMeta>();
			var otherNumericData = GetTroopShipHeroNumericData(shipId, heroIDs, 0, HeroRecommendSceneType.Gather, false, useSeasonNumeric, extraData);
			long numericType = GameCommon.Numeric.NumericType.ExploreEfficiency;
			// 取得所有营帐buff加成总和的效率
			long numericAbs = numericMeta.GetNumericAbs(numericType, true);
			numericAbs += otherNumericData.GetNumericAbs(numericType);
			// 取得所有营帐buff加成总和的百分比效率
			long numericPct = numericMeta.GetNumericPct(numericType, true);
			numericPct += otherNumericData.GetNumericPct(numericType);
			long numericFinalPct = numericMeta.GetNumericFinalPct(numericType, true);
			numericFinalPct += otherNumericData.GetNumericFinalPct(numericType);
			var cfg = CProperty.I(GameCommon.Numeric.NumericType.ExploreEfficiency);
			return 1.0 * NumericFormula.BaseCalcNumericVal(cfg.InitVal, numericAbs, numericPct, numericFinalPct) / 1e4;
		}

		/// <summary>
		/// Shared by the capacity, power, speed and efficiency calculations. Stages add into one
		/// dictionary in this order: ship, heroes, extra affixes, arena buff, wonder buffs. Each
		/// stage adds to existing keys instead of overwriting them. A caller-supplied extraData is
		/// mutated, because skillAdditions gets written into it.
		/// </summary>
		public NumericValueDictionary GetTroopShipHeroNumericData(int shipId, IEnumerable<long> heroIDs,
			int skillTriggerScene, HeroRecommendSceneType sceneType, bool includeTryOutHero = false, bool useSeasonNumeric = true, TroopCalcNumericExtraData extraData = null)
		{
			var numericMeta = GetMeta<NumericMeta>();

			// extraData 特殊处理
			var specialNumerics = CBuffTemplate.Instance.Parent2SubNumericIDs.GetValueOrDefault(
				GameCommon.Numeric.NumericType.SkillValueMultiplier);
			if (specialNumerics != null && specialNumerics.Vals.Count > 0)
			{
				// Each non-zero SkillValueMultiplier sub-numeric the player holds is recorded as a
				// skill addition keyed by its special ID. This must happen before
				// GetHeroesNumericData, which receives extraData.
				foreach (var numericType in specialNumerics.Vals)
				{
					var val = numericMeta.NumericData.GetAsLong(numericType);
					if (val != 0)
					{
						int skillType = (int)NumericUtils.SpecialID(numericType);
						// When the caller passed null, the new object lives only in this method.
						// The hero calculation still sees it, but the caller does not.
						extraData ??= new TroopCalcNumericExtraData();
						extraData.skillAdditions[skillType] = (float)val;
					}
				}
			}

			var shipMeta = GetMeta<ShipMeta>();
			// With no ship data, which includes an unknown ID or 0, the calculation starts from an
			// empty dictionary.
			NumericValueDictionary otherNumericData = shipMeta.GetShipData(shipId) != null
				? new NumericValueDictionary(shipMeta.GetShipNumeric(shipId, skillTriggerScene, sceneType))
				: new NumericValueDictionary();

			if (heroIDs != null)
			{
				var heroNumericData = GetMeta<HeroMeta>().GetHeroesNumericData(
					heroIDs, skillTriggerScene, sceneType, includeTryOutHero, useSeasonNumeric, extraData);
				if (heroNumericData != null)
				{
					foreach (var numeric in heroNumericData)
					{
						otherNumericData[numeric.Key] = otherNumericData.GetValueOrDefault(numeric.Key) + numeric.Value;
					}
				}
			}

			//处理额外的其他词条
			if (extraData?.otherAffixInfos?.Count > 0)
            {
				foreach (var otherAffixInfo in extraData.otherAffixInfos)
                {
					var infoID = otherAffixInfo.Key;
					var otherCfg = CBuffTemplate.I(infoID);
					var affixValue = otherAffixInfo.Value;
					// Each affix's numeric key is composed from its buff template's attribute ID
					// and calc type, and the affix value is added under that key.
					var numeric = NumericUtils.GetNewNumericType(otherCfg.AttrID, otherCfg.AffixCalcType);
					otherNumericData[numeric] = otherNumericData.GetValueOrDefault(numeric) + affixValue;
				}
            }

			//张将军永久收藏馆的词条，竞技场buff过程会使用
			if (sceneType == HeroRecommendSceneType.Arena)
            {
				// The buff for the current arena season applies only while its memory entry is in
				// the Claimed state.
				var arenaBuff = CArenaBuff.I(ArenaUtils.GetArenaBuffCfgIDBySeason(GetMeta<ArenaMeta>().SeasonNum));
				if (GetMeta<DateMemoryMeta>().GetMemoryState(arenaBuff.MemoryID) == DateMemoryState.Claimed)
                {
					var cfg = CBuffTemplate.I(arenaBuff.Buff);
					var numeric = NumericUtils.GetNewNumericType(cfg.AttrID, cfg.AffixCalcType);
					otherNumericData[numeric] = otherNumericData.GetValueOrDefault(numeric) + arenaBuff.BuffValue;
				}
			}

			var sc = GetMeta<SceneMeta>();
			var um = GetMeta<UnionMeta>();
			//处理战舰战力加成，权能塔对部队的加成
			if(extraData?.targetInfo != null)
            {
				// Wonder occupancy buffs need three things: a targetInfo in extraData, at least
				// one wonder occupied by the union, and either a wonder/throne scene or a target
				// with a positive expdTpUnitID.
				if (um.OccupyKvkWonderIDs?.Count > 0)
				{
					if (sc.InKvkWonderAndThrone() || extraData.targetInfo.expdTpUnitID > 0)
					{
						var mapData = ExpdUtils.GetKvkWonderOccupyBuffMapNumericData(um.OccupyKvkWonderIDs, useSeasonNumeric);
						if(mapData != null)
						{
							foreach (var value in mapData.attrVals)
							{
								otherNumericData[value.Key] = otherNumericData.GetValueOrDefault(value.Key) + value.Value;
							}
						}
					}
				}
			}

			return otherNumericData;
		}
		
		public long TroopQueueNum => GetMeta<ShipMeta>().CanUseShipCount;

		/// <summary>
		/// There is a free queue only while the number of usable ships exceeds the number of
		/// troops, temporary ones excluded.
		/// </summary>
		public bool HaveFreeQueue => TroopQueueNum > TroopOccupiedCount;

		public TroopTemplateData GetTroopTemplateData(int templateID)
		{
			return Data.troopTemplates.GetValueOrDefault(templateID);
		}

		public TroopSnapshotData GetTroopSnapshotData(long uniqueId)
		{
			return Data.snapshots.GetValueOrDefault(uniqueId);
		}

		/// <summary>
		/// Looks up the same snapshot dictionary that uniqueId keys elsewhere. A missing snapshot
		/// or soldier ID yields 0.
		/// </summary>
		public int GetTroopSnapshotSoldierCount(long activityID, int soldierID)
		{
			TroopSnapshotData snapshotData = Data.snapshots.GetValueOrDefault(activityID);
			if (snapshotData == null)
			{
				return 0;
			}
			return snapshotData.soldiers.GetValueOrDefault(soldierID);
		}

		public void RemoveTroopSnapshotData(long uniqueId)
		{
			Data.snapshots.Remove(uniqueId);
		}

		/// <summary>
		/// Base initialisation runs before Data is initialised.
		/// </summary>
		public override void OnInit()
		{
			base.OnInit();
			Data.OnInit();
		}

		/// <summary>
		/// Only rejects 0 locally. The snapshot itself arrives later through OnGetTroopSnapshotAck.
		/// </summary>
		public ErrorCode ReqGetTroopSnapshot(long uniqueId)
		{
			if (uniqueId == 0)
			{
				return ErrCodeCommon.ErrCodeParamError;
			}
			SendGameMsg(new GetTroopSnapshotReq()
			{
				uniqueId = uniqueId
			});
			return ErrCodeCommon.ErrCodeSuccess;
		}
		
		
		/// <summary>
		/// Success means the request was sent or deferred to the skill popup, not that a troop
		/// exists. The troop is added in OnCreateTroopAck. Soldier entries with a count of zero or
		/// less are left out of the request.
		/// </summary>
		public ErrorCode CreateTroop(int shipId, TargetInfoData targetInfo,
		                             Dictionary<int, int> soldiers, List<long> heroIDs, TroopRallyInfo rallyInfo = null,
		                             TargetInfoData joinRallyTarget = null, HeroRecommendSceneType recommendSceneType = HeroRecommendSceneType.None,
		                             NumericEffectType effectType = NumericEffectType.NONE, float distance = 0,
		                             TroopCalcNumericExtraData extraData = null, bool includeInInjured = false,long troopPower = 0, UITroopCreateData createTroopData = null)
		{
			ErrorCode error = CheckCanCreateTroop(shipId, targetInfo, soldiers, heroIDs, rallyInfo, joinRallyTarget, effectType, recommendSceneType, includeInInjured, extraData);
			if (error != ErrCodeCommon.ErrCodeSuccess)
			{
				return error;
			}

			CreateTroopReq req = new CreateTroopReq()
			{
				shipID = shipId, targetInfo = targetInfo,
				rallyInfo = rallyInfo, joinRallyTarget = joinRallyTarget,
				recommendSceneType = (int)recommendSceneType, numericEffectType = (int)effectType, distance = distance,
				extraData = extraData
			};
			req.heroIDs.AddRange(heroIDs);
			foreach (var kv in soldiers.Where((kv) => kv.Value > 0))
			{
				req.soldiers[kv.Key] = kv.Value;
			}
			// The pooled dictionary is released when this method returns, which may be before the
			// popup closes. That is why its entries are copied into uiData below.
			using var pooled = DictionaryPool<long, int>.Get(out var heroSkillCfgIds);
			HeroSkillListGet(heroIDs, joinRallyTarget, rallyInfo, targetInfo, heroSkillCfgIds, out var showPopSkillUI);
			// When the popup is shown, the request is sent only after the popup hides and only if
			// G.Player is non-null at that point. AddHeroSkillExtraData is called only on the
			// direct path.
			if (showPopSkillUI && heroSkillCfgIds.Count > 0)
			{
				var uiData = new UIHeroSkillOpenPopData {combatPower = troopPower, createTroopReq = req, createData = createTroopData};
				foreach (var item in heroSkillCfgIds)
				{
					uiData.heroSkillCfgIds[item.Key] = item.Value;
				}
				var popSkillUI = WndMgr.Show<UIHeroSkillOpenPop>(uiData);
				popSkillUI.OnHiddenCallback += () =>
				{
					if (G.Player != null)
					{
						SendGameMsg(req);
					}
				};
			}
			else
			{
				HeroUtils.AddHeroSkillExtraData(req, heroSkillCfgIds);
				SendGameMsg(req);
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// Fills heroSkillCfgIds keyed by hero ID with the skill config to auto-use. Nothing is
		/// collected when there are no heroes or when joining a rally. Only rally creation or
		/// non-gathering targets are examined. showPopSkillUI becomes true for TipsUse skills, or
		/// for AutoUse skills whose cost item is short.
		/// </summary>
		private void HeroSkillListGet(
			List<long> heroIDs, TargetInfoData joinRallyTarget, TroopRallyInfo rallyInfo, TargetInfoData targetInfo, Dictionary<long, int> heroSkillCfgIds, out bool showPopSkillUI)
		{
			var storageMeta = G.Player.GetMeta<StorageMeta>();
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			showPopSkillUI = false;
			if (heroIDs.Count <= 0 || joinRallyTarget != null)
			{
				return;
			}
			if (rallyInfo != null || targetInfo.unitType != CUnitType.GATHERING_CIRCLE)
			{
				foreach (var heroID in heroIDs)
				{
					var heroData = heroMeta.GetHeroWithID(heroID);
					if (heroData == null)
					{
						continue;
					}
					var heroCfg = CHero.I(heroData.cfgID);
					// Heroes are skipped when the hero, its group flag, its auto-use skill, the
					// skill level or the skill config is missing. They are also skipped when the
					// shared or own skill cooldown is active.
					if (heroCfg == null || !CHero.Instance.NeedCheckAutoUseSkillHeros.GetValueOrDefault(heroCfg.HeroGroup))
					{
						continue;
					}
					var autoSkillId = heroID;
					var skillInfoID = HeroUtils.GetHeroNeedAutoUse(heroMeta.GetHeroWithID(autoSkillId).cfgID);
					if (skillInfoID <= 0)
					{
						continue;
					}
					int level = heroMeta.GetSkillLevel(skillInfoID);
					if (level <= 0)
					{
						continue;
					}
					int skillCfgID = HeroUtils.GenHeroSkillID(skillInfoID, level);
					var skillCfg = CHeroSkill.I(skillCfgID);
					if (skillCfg == null)
					{
						continue;
					}
					var skillInfoCfg = CHeroSkillInfo.I(skillInfoID);
					if(skillInfoCfg.CostSkillCDLimit > 0 && heroMeta.CheckSkillInCD(skillInfoCfg.CostSkillCDLimit))
					{
						continue;
					}
					if (skillCfg.SkillCD > 0 && heroMeta.CheckSkillInCD(skillInfoID))
					{
						continue;
					}
					var type = heroMeta.GetSkillAutoUseType(skillInfoID);
					switch (type)
					{
						case SkillAutoUseType.AutoClose:
							continue;
						case SkillAutoUseType.TipsUse:
							showPopSkillUI = true;
							heroSkillCfgIds[autoSkillId] = skillCfgID;
							continue;
						// Example: if needNum is 3 and the player has 2 of the item, the skill is
						// still recorded but the popup is requested. With 3 or more, it is
						// recorded silently.
						case SkillAutoUseType.AutoUse:
						{
							int costItemID = skillCfg.UseItem;
							long hasNum = storageMeta.GetItemNum(costItemID);
							long needNum = HeroUtils.GetHeroSkillCostNeedNum(skillCfgID, hasNum);
							if (hasNum < needNum)
							{
								showPopSkillUI = true;
							}
							heroSkillCfgIds[autoSkillId] = skillCfgID;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks run in order and the first failure is returned. The order is: ship already sent,
		/// target presence and crossing state, join-rally rules, target-type rules, hero count,
		/// each hero's state, soldiers present, capacity, then each soldier's ID and owned count.
		/// </summary>
		public ErrorCode CheckCanCreateTroop(int shipId, TargetInfoData targetInfo,
		                                     Dictionary<int, int> soldiers, List<long> heroIDs, TroopRallyInfo rallyInfo,
		                                     TargetInfoData joinRallyTarget, NumericEffectType effectType,
		                                     HeroRecommendSceneType recommendSceneType, bool includeInInjured = false, TroopCalcNumericExtraData extraData = null)
		{
			if (ShipIsInTroop(shipId))
			{
				return ErrCode.ErrCodeTroopShipAlreadySent;
			}
			if (targetInfo == null)
			{
				return ErrCodeCommon.ErrCodeParamError;
			}
			// 跨服目标
			if (targetInfo.expdTpUnitID > 0 && GetMeta<SceneMeta>().IsCrossing)
			{
				return ErrCode.ErrCodeAlreadyInCrossing;
			}
			if (joinRallyTarget != null)
            {
				SceneMeta scm = GetMeta<SceneMeta>();
				if (joinRallyTarget.expdTpUnitID > 0 && scm.IsCrossing)
                {
					return ErrCode.ErrCodeAlreadyInCrossing;
                }
				// For a rally target without a positive expdTpUnitID, the rally's mailbox server
				// must match the current scene server.
				if (joinRallyTarget.expdTpUnitID <= 0 && !scm.IsSceneServerMatched(joinRallyTarget.mailbox.serverId))
                {
					return ErrCode.ErrCodeTroopServerNotMatch;
				}
				// Joining a rally at a friendly city owned by the player ID from GetShockPlayerID
				// is refused, and the same rule is applied to direct city targets below.
				if (joinRallyTarget.unitType == CUnitType.CITY && joinRallyTarget.relation == TargetRelationType.Friend &&
							GetMeta<BuffMeta>().GetShockPlayerID() > 0 && GetMeta<BuffMeta>().GetShockPlayerID() == joinRallyTarget.ownerID)
				{
					return ErrCode.ErrCodeCreateTroopInShock;
				}
			}
			switch (targetInfo.unitType)
			{
				case CUnitType.MONSTER:
					// For monsters whose ownerUnitType is 14, the isPirateTaskMonster flag on the
					// target must agree with what IntelligenceMeta reports for the owner.
					if (targetInfo.ownerUnitType == 14 &&
							targetInfo.isPirateTaskMonster != GetMeta<IntelligenceMeta>().IsPirateTaskMonster(targetInfo.ownerID))
					{
						return ErrCode.ErrCodeTroopInvalidPirateParam;
					}
					break;
				case CUnitType.CITY:
					if (targetInfo.relation == TargetRelationType.Friend &&
							GetMeta<BuffMeta>().GetShockPlayerID() > 0 && GetMeta<BuffMeta>().GetShockPlayerID() == targetInfo.ownerID)
					{
						return ErrCode.ErrCodeCreateTroopInShock;
					}
					break;
				case CUnitType.BOSS:
					// A BOSS unit whose monster config isn't of the boss monster type needs union
					// membership and rally info.
					if (CUnitConfigMonster.I(targetInfo.typeID).MonsterType != CUnitType.MONSTER_TYPE_BOSS)
					{
						if (!GetMeta<UnionMeta>().HaveUnion)
						{
							return ErrCode.ErrCodePlayerHasNotJoinedUnion;
						}
						if (rallyInfo == null)
						{
							return ErrCode.ErrCodeTroopInvalidRallyInfo;
						}
					}
					break;
			}

			// Sending more heroes than the ship's hero slots is refused.
			if (GetMeta<ShipMeta>().GetHeroNum(shipId) < heroIDs.Count)
			{
				return ErrCode.ErrCodeTroopHeroCountLimit;
			}

			var heroMeta = GetMeta<HeroMeta>();
			foreach (var heroID in heroIDs)
			{
				if (heroMeta.GetHeroWithID(heroID) == null)
				{
					return ErrCode.ErrCodeHeroNotExist;
				}
				if (IsInTroop(heroID))
				{
					return ErrCode.ErrCodeHeroInTroop;
				}
				// Injured heroes are allowed only when includeInInjured is set.
				if (!includeInInjured && heroMeta.IsInjured(heroID))
				{
					return ErrCode.ErrCodeTroopHeroInInjured;
				}
			}

			if (soldiers.Count == 0)
			{
				return ErrCode.ErrCodeTroopSoldierIsEmpty;
			}

			// The same season flag decided here is used by the capacity check, so the two stay
			// consistent.
			bool useSeasonNumeric = GetMeta<ExpdMeta>().CheckCanUseSeasonNumeric(recommendSceneType, targetInfo);
			var errCode = CheckTroopCapacity(heroIDs, shipId, soldiers, false, effectType, recommendSceneType, useSeasonNumeric, extraData);
			if (errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return errCode;
			}

			var soldierMeta = GetMeta<SoldierMeta>();
			foreach (var soldier in soldiers)
			{
				if (!SoldierConst.IsSoldierIDValid(soldier.Key))
				{
					return ErrCode.ErrCodeSoldierDataError;
				}
				if (soldierMeta.GetSoldierCount(soldier.Key) < soldier.Value)
				{
					return ErrCode.ErrCodeSoldierNotEnough;
				}
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.DataCommon)]
		private void OnCreateTroopAck(CreateTroopAck ack)
		{
			// On failure only the failure event fires, carrying the code. On success the troop is
			// stored before listeners are told.
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				Event.FireEvent(TEventType.OnCreateTroopFailed, (ErrorCode)ack.errCode);
				return;
			}
			Data.AddTroop(ack.troopInfo);
			Event.FireEvent(TEventType.OnCreateTroop, ack.troopInfo.ID);
			Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.Troop);
			Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.ToDoList);
			Event.FireEvent(TEventType.RefreshTotalSoldierCount);
		}
		
		[MsgHandler(MsgScopeType.DataCommon)]
		private void OnTroopCompleteNtf(TroopCompleteNtf ntf)
		{
			UIItemPopTips.PopTroopTips(ntf);
			Event.FireEvent(TEventType.OnTroopComplete, ntf.ID, ntf.troopInfo);
			Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.Troop);
			Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.ToDoList);
		}

		/// <summary>
		/// Only hero slots with a positive ID are stored, keyed by slot. Soldier percentages are
		/// copied as given.
		/// </summary>
		public ErrorCode ModifyTroopTemplateReq(int templateID, Dictionary<int, long> heroIDs,
			Dictionary<int, int> soldierTypePer, int shipID, int templateIconIndex)
		{
			ErrorCode error = CheckCanModifyTroopTemplate(templateID, heroIDs, soldierTypePer, shipID, templateIconIndex);
			if (error != ErrCodeCommon.ErrCodeSuccess)
			{
				return error;
			}

			var templateData = new TroopTemplateData()
			{
				templateID = templateID, shipID = shipID, templateIconIndex = templateIconIndex
			};

			foreach (var kv in heroIDs)
			{
				if (kv.Value > 0)
				{
					templateData.heroIDs[kv.Key] = kv.Value;
				}
			}
			foreach (var kv in soldierTypePer)
			{
				templateData.soldierTypePer[kv.Key] = kv.Value;
			}

			var req = new ModifyTroopTemplateReq()
			{
				templateData = templateData
			};
			SendGameMsg(req);

			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// Function template IDs skip the range checks. Other IDs must be between 1 and
		/// TROOP_TEMPLATE_MAX_COUNT, with a non-negative icon index.
		/// </summary>
		private ErrorCode CheckCanModifyTroopTemplate(int templateID, Dictionary<int, long> heroIDs,
			Dictionary<int, int> soldierTypePer, int shipID, int templateIconIndex)
		{
			if (!TroopConst.IsFunctionTemplateID(templateID))
			{
				if (templateID <= 0 || templateID > TroopConst.TROOP_TEMPLATE_MAX_COUNT || templateIconIndex < 0)
				{
					return ErrCodeCommon.ErrCodeParamError;
				}
			}
			var heroMeta = GetMeta<HeroMeta>();
			foreach (var kv in heroIDs)
			{
				if (kv.Value > 0 && heroMeta.GetHeroWithID(kv.Value) == null)
				{
					return ErrCode.ErrCodeHeroNotExist;
				}
			}

			// Example: percentages {1:60, 2:50} sum to 110 and are refused, while {1:60, 2:40}
			// pass.
			if (soldierTypePer.Values.Sum() > 100)
			{
				return ErrCodeCommon.ErrCodeParamError;
			}

			var shipMeta = GetMeta<ShipMeta>();
			if (shipMeta.IsShipInvalid(shipID))
			{
				return ErrCode.ErrCodeShipInvalid;
			}

			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.DataCommon)]
		private void OnModifyTroopTemplateAck(ModifyTroopTemplateAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			Data.ModifyTroopTemplate(ack.templateData);
			Event.FireEvent(TEventType.OnModifyTroopTemplate, ack.templateData);
		}

		public ErrorCode RemoveTroopTemplateReq(int templateID)
		{
			ErrorCode error = CheckCanRemoveTroopTemplate(templateID);
			if (error != ErrCodeCommon.ErrCodeSuccess)
			{
				return error;
			}

			var req = new RemoveTroopTemplateReq()
			{
				templateID = templateID
			};
			SendGameMsg(req);

			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// Only function template IDs that already exist in Data.troopTemplates pass this check.
		/// </summary>
		private ErrorCode CheckCanRemoveTroopTemplate(int templateID)
		{
			if (!TroopConst.IsFunctionTemplateID(templateID))
			{
				return ErrCode.ErrCodePasswordErr;
			}
			if (!Data.troopTemplates.ContainsKey(templateID))
			{
				return ErrCode.ErrCodeTroopTemplateNotExist;
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.DataCommon)]
		private void OnRemoveTroopTemplateAck(RemoveTroopTemplateAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			Data.troopTemplates.Remove(ack.templateID);
			Event.FireEvent(TEventType.OnRemoveTroopTemplate, ack.templateID);
		}
		
		/// <summary>
		/// Applies a server-pushed troop the same way as a successful create ack, and fires the
		/// same events.
		/// </summary>
		[MsgHandler(MsgScopeType.DataCommon)]
		private void OnAddTroopNtf(AddTroopNtf ntf)
		{
			Data.AddTroop(ntf.troopInfo);
			Event.FireEvent(TEventType.OnCreateTroop, ntf.troopInfo.ID);
			Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.Troop);
			Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.ToDoList);
			Event.FireEvent(TEventType.RefreshTotalSoldierCount);
		}

		[MsgHandler(MsgScopeType.DataCommon)]
		private void OnRemoveTroopNtf(RemoveTroopNtf ntf)
		{
			foreach (var item in ntf.IDs)
			{
				D.I?.Info($"OnRemoveTroopNtf {item}");
				Data.RemoveTroop(item);
			}

			Event.FireEvent(TEventType.OnRemoveTroop, ntf.IDs);
			Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.Troop);
			Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.ToDoList);
			Event.FireEvent(TEventType.RefreshTotalSoldierCount);
		}

		[MsgHandler(MsgScopeType.DataCommon)]
		private void OnTroopBattleStartAndResultInfoNtf(TroopBattleStartAndResultInfoNtf ntf)
		{
			D.I?.Info($"OnTroopBattleStartAndResultInfoNtf {ntf.ID}");
			// Settlement tips play only for troops known locally and only while G.CurScene is
			// null.
			if (Data.TryGetTroop(ntf.ID) != null && G.CurScene == null)
			{
				TroopUnitHelper.PlayTroopSettlementTips(ntf.fightData.result, ntf.fightData.hit);
			}
		}

		[MsgHandler(MsgScopeType.DataCommon)]
		private void OnUpdateTroopSoldiersNtf(UpdateTroopSoldiersNtf ntf)
		{
			// Unknown troops are ignored. Both maps are replaced wholesale, so soldier IDs missing
			// from the notification are dropped.
			TroopInfoData troop = Data.TryGetTroop(ntf.troopID);
			if (troop == null)
			{
				return;
			}
			troop.soldiers.Clear();
			foreach (var soldier in ntf.soldiers)
			{
				troop.soldiers[soldier.Key] = soldier.Value;
			}

			troop.minorHurtSoldiers.Clear();
			foreach (var soldier in ntf.minorSoldiers)
			{
				troop.minorHurtSoldiers[soldier.Key] = soldier.Value;
			}
			
			Event.FireEvent(TEventType.RefreshTotalSoldierCount);
		}

		[MsgHandler(MsgScopeType.DataCommon)]
		private void OnGetTroopSnapshotAck(GetTroopSnapshotAck ack)
		{
			// The snapshot is stored only on success. The refresh event fires either way with the
			// ack, so listeners can read errCode.
			if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
			{
				Data.snapshots[ack.uniqueId] = ack.snapshot;
			}
			Event.FireEvent(TEventType.RefreshTroopSnapshot, ack);
		}
		
		// 队伍灵魂状位置
		[MsgHandler(MsgScopeType.DataCommon)]
		private void OnUpdateTroopSoulSceneInfoNtf(UpdateTroopSoulSceneInfoNtf ntf)
		{
			// Troops that are unknown or have no soul data are ignored.
			var troop = Data.TryGetTroop(ntf.troopID);
			if (troop?.soulData == null)
				return;
			troop.soulData.sceneID = ntf.sceneID;
			troop.soulData.serverID = ntf.serverID;
			D.I?.Info($"UpdateTroopSoulSceneInfoNtf, troopID:{ntf.troopID}, sceneID:{ntf.sceneID} serverID:{ntf.serverID}");
			EventMgr.I.FireEvent(TEventType.OnUnitMovementUpdate, ntf.troopID);
		}
		
		[MsgHandler(MsgScopeType.DataCommon)]
		private void OnBatchUpdateTroopSoulDataNtf(BatchUpdateTroopSoulDataNtf ntf)
		{
			foreach (var kv in ntf.updateSoulDatas)
			{
				// The whole soul data object is replaced. IDs without a local troop are skipped,
				// and one movement event fires per updated troop.
				TroopInfoData troop = Data.TryGetTroop(kv.Key);
				if (troop != null)
				{
					troop.soulData = kv.Value;
					EventMgr.I.FireEvent(TEventType.OnUnitMovementUpdate, kv.Key);
				}
			}
		}
		
		[MsgHandler(MsgScopeType.DataCommon)]
		private void OnMoveSnapshotDataNtf(MoveSnapshotDataNtf ntf)
		{
			// The target is updated even when the troop has no soul data. The movement snapshots
			// are replaced only when soul data exists.
			TroopInfoData troop = Data.TryGetTroop(ntf.troopID);
			if (troop != null && ntf.targetInfo != null)
			{
				troop.target = ntf.targetInfo;
			}

			if (troop?.soulData == null)
				return;
			
			troop.soulData.moveSnapshotDatas.Clear();
			troop.soulData.moveSnapshotDatas.AddRange(ntf.moveSnapshotDatas);
			EventMgr.I.FireEvent(TEventType.OnUnitMovementUpdate, ntf.troopID);
		}

		[MsgHandler(MsgScopeType.DataCommon)]
		private void OnUpdateTroopStateAndTimeNtf(UpdateTroopStateAndTimeNtf ntf)
		{
			// All four state fields are overwritten together before the movement event fires.
			var troop = Data.TryGetTroop(ntf.troopID);
			if (troop?.soulData == null)
				return;
			
			troop.soulData.stateEndTime = ntf.stateEndTime;
			troop.soulData.stateDuration = ntf.stateDuration;
			troop.soulData.statePos = ntf.statePos;
			troop.soulData.troopState = ntf.troopState;
			D.I?.Info($"UpdateTroopStateAndTimeAndPosNtf, troopID:{ntf.troopID}, troopState:{ntf.troopState} stateEndTime:{ntf.stateEndTime} stateDuration{ntf.stateDuration}");
			EventMgr.I.FireEvent(TEventType.OnUnitMovementUpdate, ntf.troopID);
		}
		/// <summary>
		/// Every recall sent here sets bFree. The check lets only gathering-circle troops through.
		/// </summary>
		public ErrorCode ReqRecallTroop(long troopID)
		{
			ErrorCode error = CheckCanRecallTroop(troopID);
			if (error != ErrCodeCommon.ErrCodeSuccess)
			{
				return error;
			}
			
			SendGameMsg(new RecallTroopReq() {troopId = troopID, bFree = true});
			
			return ErrCodeCommon.ErrCodeSuccess;
		}
		
		private ErrorCode CheckCanRecallTroop(long troopID)
		{
			if (!Data.troops.TryGetValue(troopID, out var troop))
			{
				return ErrCode.ErrCodeTroopNotExist;
			}
			//目前只支持部队召回
			if (troop.UnitType != CUnitType.GATHERING_CIRCLE)
			{
				return ErrCode.ErrCodeTroopNotSupportFreeRecall;
			}

			return ErrCodeCommon.ErrCodeSuccess;
		}
		
		[MsgHandler(MsgScopeType.DataCommon)]
		private void OnRecallTroopAck(RecallTroopAck ack)
		{
			// Data isn't changed here. Only the event fires, with the troop ID from the ack.
			Event.FireEvent(TEventType.OnRecallTroop, ack.troopId);
		}

	}
}
