/*
 * Runs the turn-based map battles for one unit and keeps the per-battle numbers those battles
 * need. Each battle entry (player against defender, monster, union ship, pirate) follows the same
 * steps. It first builds each side's soldier mix and power shares with InitTroopNumeric or
 * InitUnionShipNumeric, then computes counter bonuses against the other side's mix with
 * CalcDamageTakenPctAddToNumerics, and then starts both skill components. After that it repeats a
 * round method until a side dies, a forced win fires or the round cap is reached. Each round asks
 * both sides' CalculateHurt, lets skills change the two values in RoundEnd and applies them to HP.
 * Per-soldier damage summed over the rounds later feeds CalcTroopDamages, which splits a total
 * across rally troops, while replay and mail data are filled at the start and end of the battle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon.Const;
using GameCommon.Numeric;
using NumericType = GameCommon.Numeric.NumericType;
using GameCommon.Random;
using GameCommon.Troop;
using GameCommon.Cfg;
using CombatTroops.Enumerate;
using static System.MidpointRounding;

namespace Map
{
	/// <summary>
	/// 伤害配平项
	/// </summary>
	public sealed class FormulaAdapterComp : UnitComp
	{
		#region 战斗战报数据
		/// <summary>
		/// 玩家战斗战报
		/// </summary>
		private ReplayFightBattleResultInfo mBattleResultInfos;
		/// <summary>
		/// 玩家战斗战报
		/// </summary>
		public ReplayFightBattleResultInfo BattleResultInfos => mBattleResultInfos;
		/// <summary>
		/// Clears only the per-id score entries; the recorded skill CD ids stay. Nothing happens
		/// when no result object has been created yet.
		/// </summary>
		public void ClearCombatStat()
		{
			mBattleResultInfos?.scoreInfos.Clear();
		}

		/// <summary>
		/// Creates the result object on first use and stores each skill config id at most once, so
		/// repeated triggers of the same skill leave a single entry.
		/// </summary>
		public void TriggerRecordSkillCDEvent(int skillCfdID)
		{
			mBattleResultInfos ??= new ReplayFightBattleResultInfo();
			if (!mBattleResultInfos.recordTriggerSkillCDs.Contains(skillCfdID))
			{
				mBattleResultInfos.recordTriggerSkillCDs.Add(skillCfdID);
			}
		}
		/// <summary>
		/// Scores are grouped first by id (0 by default) and then by event id. A zero score is
		/// dropped before anything is created. Events listed in CombatScoreConst.SetScoreEventIDs
		/// keep only the latest score; all other events add up, e.g. calls with 5 and then 3 for an
		/// additive event leave 8.
		/// </summary>
		public void TriggerCombatInfoStatEvent(CombatScoreEvent eventId, long id = 0, long score = 1)
		{
			if (score == 0 || !CanUpdate(eventId)) return;
			int ceid = (int)eventId;
			mBattleResultInfos ??= new ReplayFightBattleResultInfo();
			Dictionary<long, ReplayFightBattleScoreInfo> battleScoreInfos = mBattleResultInfos.scoreInfos;
			// The bucket for an id is created on its first event, so later events for the same id
			// go into the same dictionary.
			if (!battleScoreInfos.TryGetValue(id, out ReplayFightBattleScoreInfo battleScoreInfo))
			{
				battleScoreInfo = new ReplayFightBattleScoreInfo();
				battleScoreInfos[id] = battleScoreInfo;
			}

			// For set-type events the value is replaced outright, so a later smaller score
			// overwrites a larger one; GetValueOrDefault below starts additive events from 0.
			if (CombatScoreConst.SetScoreEventIDs.Contains(ceid))
			{
				battleScoreInfo.scoreInfo[ceid] = score;
			}
			else
			{
				battleScoreInfo.scoreInfo[ceid] = battleScoreInfo.scoreInfo.GetValueOrDefault(ceid) + score;
			}
		}

		private bool CanUpdate(CombatScoreEvent eventId)
		{
			return true;
		}
		#endregion

		/// <summary>
		/// Gives the mail info an instance as soon as the component exists, so code that writes
		/// into it before EnterScene does not meet null.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			mMailBattleExtraInfo = new MailTroopBattleExtraInfo();
		}

		/// <summary>
		/// Replaces the mail info with a fresh object that carries the master's player and unit
		/// ids; anything written into the previous object is no longer reachable from this
		/// component.
		/// </summary>
		public override void EnterScene()
		{
			base.EnterScene();
			mMailBattleExtraInfo = new MailTroopBattleExtraInfo() { playerID = Master.PlayerID, unitID = Master.ID };
		}

		/// <summary>
		/// Hero group id to a star value. InitHeroStars stores starLevel * 6 + starStep, while
		/// InitUnionShipNumeric stores starLevel alone. GetHeroStar reads it and returns 0 for a
		/// group with no entry.
		/// </summary>
		private Dictionary<int, int> mHeroStars = new Dictionary<int, int>();
		/// <summary>
		/// Soldier id to its share of troop power in basis points (10000 = all).
		/// CalcSoldierPowerPercents replaces it, and both CalculateHurt and CalcTroopDamages divide
		/// by 10000 when they use it.
		/// </summary>
		private Dictionary<int, long> mPowerPercents = new Dictionary<int, long>();
		/// <summary>
		/// Soldier id to its share of soldier count in basis points. Its keys decide which soldier
		/// types deal damage in CalculateHurt, and its values weight the taken bonus in
		/// CalcDamageTakenPctAdd.
		/// </summary>
		private Dictionary<int, long> mNumPercents = new Dictionary<int, long>();
		/// <summary>
		/// Copy of the soldier counts last passed to InitSoldierPowerAndNumPercents, exposed
		/// through Soldiers.
		/// </summary>
		private Dictionary<int, int> mSoldiers = new Dictionary<int, int>();
		/// <summary>
		/// 军队 -> 资源类型ID -> 数量
		/// </summary>
		private Dictionary<long, Dictionary<int, long>> mTroopRewards = new Dictionary<long, Dictionary<int, long>>();

		/// <summary>
		/// 联合攻击军队ID列表
		/// </summary>
		private List<long> mRallyTroopIDs = new List<long>();

		/// <summary>
		/// 目标兵种 (兵种ID, 伤害百分比)
		/// </summary>
		private Dictionary<int, long> mDamagePctAddTos = new Dictionary<int, long>();

		/// <summary>
		/// Per soldier type, the running sum of the unrounded damage computed in CalculateHurt over
		/// every round since the last InitTroopNumeric or InitUnionShipNumeric. CalcTroopDamages
		/// turns it into a damage rate per unit of power.
		/// </summary>
		private Dictionary<int, double> mSoldierDamages = new Dictionary<int, double>();

		/// <summary>
		/// Rally troop id to its share of a total, filled by CalcTroopDamages. AllocateDamages
		/// reuses it while it is non-empty, and the init methods clear it.
		/// </summary>
		private Dictionary<long, long> mTroopDamages = new Dictionary<long, long>();

		/// <summary>
		/// 敌方兵种 (兵种ID, 数量百分比)
		/// </summary>
		private Dictionary<int, long> mEnemyNumPercents = new Dictionary<int, long>();

		/// <summary>
		/// 兵种最大等级
		/// </summary>
		public int MaxSoldierLevel { get; set; }

		/// <summary>
		/// Count shares in basis points. The opposing side passes them to its own
		/// CalcDamageTakenPctAddToNumerics to get counter bonuses against this unit.
		/// </summary>
		public IReadOnlyDictionary<int, long> SoldierNumPercents => mNumPercents;
		public IReadOnlyDictionary<int, int> Soldiers => mSoldiers;

		/// <summary>
		/// 战斗邮件额外信息
		/// </summary>
		public MailTroopBattleExtraInfo MailBattleExtraInfo => mMailBattleExtraInfo;
		/// <summary>
		/// Mail data for the current battle. Initialize and EnterScene create it, and
		/// InitTroopNumeric and InitUnionShipNumeric fill its troop, power and union parts.
		/// </summary>
		private MailTroopBattleExtraInfo mMailBattleExtraInfo;

		/// <summary>
		/// 联合攻击的军队ID列表
		/// </summary>
		public IReadOnlyList<long> RallyTroopIDs => mRallyTroopIDs;

		/// <summary>
		/// 是否有资源奖励
		/// </summary>
		public bool HasRewards => mTroopRewards.Count > 0;

		/// <summary>
		/// 获取军队的资源奖励
		/// 资源类型ID -> 数量
		/// </summary>
		/// <param name="troopID">军队ID</param>
		public IReadOnlyDictionary<int, long> GetTroopRewards(long troopID)
		{
			// Returns null when the troop has no reward entry, so callers must check before
			// reading.
			return mTroopRewards.GetValueOrDefault(troopID);
		}

		/// <summary>
		/// Set up on the first RecordReplayInfoStart and reused afterwards; each new battle resets
		/// it instead of creating a new object.
		/// </summary>
		public ReplayInfos ReplayData { get; private set; }

		/// <summary>
		/// 联合军队的玩家ID
		/// </summary>
		public HashSet<long> GetRallyTroopPlayerIDs()
		{
			// With a rally, collects distinct owning player ids. It skips units that no longer
			// exist, units with PlayerID 0, and troops that have no TroopComp or are marked NPC.
			// Without a rally, only the master's player id is returned, and only when it is
			// positive. The HashSet merges several troops of the same player into one id.
			HashSet<long> playerIDs = new HashSet<long>();
			if (mRallyTroopIDs.Count > 0)
			{
				UnitSystem us = this.GetSystem<UnitSystem>();
				foreach (long id in mRallyTroopIDs)
				{
					Unit unit = us.GetUnit(id);
					if (unit == null || unit.PlayerID == 0) continue;
					TroopComp tc = unit.GetComponent<TroopComp>();
					if (tc == null || tc.IsNpc) continue;
					playerIDs.Add(unit.PlayerID);
				}
			}
			else if (Master.PlayerID > 0)
			{
				playerIDs.Add(Master.PlayerID);
			}

			return playerIDs;
		}

		/// <summary>
		/// Basis points added to 10000 in the attacker's CalculateHurt. For player units the value
		/// is recomputed from the current battle numerics on every read. Other unit types return
		/// whatever InitSoldierPowerAndNumPercents last stored.
		/// </summary>
		public long DamageTakenPctAdd
		{
			get
			{
				if (Master.UnitType == (int)UnitType.MapUnitTypePlayer)
				{
					CalcDamageTakenPctAdd();
				}
				return mTakenDamageRate;
			}
		}

		/// <summary>
		/// Total power returned by CalcSoldierPowerPercents. CalcTroopDamages multiplies power
		/// shares by it to get each soldier type's absolute power.
		/// </summary>
		private long mTotalPower;

		/// <summary>
		/// 受到兵种伤害提升比例
		/// </summary>
		private long mTakenDamageRate;

		/// <summary>
		/// 初始化军队战力和兵种百分比
		/// </summary>
		/// <param name="soldiers">兵种数据</param>
		public void InitSoldierPowerAndNumPercents(IReadOnlyDictionary<int, int> soldiers, NumericValueDictionary numericData = null)
		{
			mPowerPercents.Clear();
			mNumPercents.Clear();
			mSoldiers.Clear();
			// MaxSoldierLevel restarts at 0 and rises to the highest config level among the given
			// soldier ids. Ids with no config entry are skipped, so an empty or unknown mix leaves
			// it at 0.
			MaxSoldierLevel = 0;
			foreach (var kv in soldiers)
			{
				mSoldiers[kv.Key] = kv.Value;
				CSoldierCfg soldierCfg = CSoldier.I(kv.Key);
				if (soldierCfg != null)
				{
					MaxSoldierLevel = Math.Max(MaxSoldierLevel, soldierCfg.Level);
				}
			}

			// The BattleUnitComp effect type chooses the numeric variant used for power. Both
			// TroopUtils calls hand back new dictionaries through out, which replace the fields.
			NumericEffectType effectType = GetComponent<BattleUnitComp>().EffectType;
			TroopUtils.CalcSoldierNumPercents(soldiers, out mNumPercents);
			// Without numeric data from the caller, the unit's own NumericComp data is used; the
			// union ship rally path passes battle numerics instead. The same data then feeds the
			// taken-damage bonus below.
			numericData ??= GetComponent<NumericComp>().NumericData;
			mTotalPower = TroopUtils.CalcSoldierPowerPercents(soldiers, numericData, effectType, out mPowerPercents);

			// 受到伤害提升比例
			CalcDamageTakenPctAdd(numericData);
		}

		public void InitHeroStars(Dictionary<long, MapHeroData> heroDatas)
		{
			// Delegates to the enumerable overload using only the hero values; the keys are
			// ignored.
			InitHeroStars(heroDatas.Values);
		}

		public void InitHeroStars(IEnumerable<MapHeroData> heroDatas)
		{
			mHeroStars.Clear();
			foreach (MapHeroData heroData in heroDatas)
			{
				CHeroCfg heroConf = CHero.I(heroData.cfgID);
				if (heroConf != null)
				{
					int heroGroup = heroConf.HeroGroup;
					// Folds star level and step into one ordered number: level 3 step 2 gives 3 *
					// 6 + 2 = 20, which is above level 2 step 5 (17). Heroes of the same group
					// overwrite each other, so the last one enumerated wins, and heroes with no
					// config are skipped.
					mHeroStars[heroGroup] = heroData.starLevel * 6 + heroData.starStep;
				}
			}
		}

		/// <summary>
		/// 兵种之间的克制关系计算伤害加成
		/// 敌方兵种数量百分比 * 自己造成伤害的加成
		/// </summary>
		public void CalcDamageTakenPctAddToNumerics(IReadOnlyDictionary<int, long> enemySoldierNumPercents, NumericValueDictionary numericData = null)
		{
			// Both caches are cleared first, so null or empty enemy input leaves no counter bonus
			// and also forgets the stored enemy mix that ReCalcDamageTakenPctAddToNumerics
			// replays.
			mDamagePctAddTos.Clear();
			mEnemyNumPercents.Clear();
			if (enemySoldierNumPercents == null || enemySoldierNumPercents.Count == 0) return;
			int effectType = (int)GetComponent<BattleUnitComp>().EffectType;
			numericData ??= GetComponent<NumericComp>().NumericData;
			// For each own soldier type, adds two bonuses weighted by the enemy's count share: a
			// numeric bonus looked up per enemy soldier type, and a config bonus against the one
			// type this soldier counters. The sum lands in mDamagePctAddTos, which CalculateHurt
			// adds to that soldier's multiplier.
			foreach (int soldier in mNumPercents.Keys)
			{
				long damage = 0;
				// 兵种相克额外伤害
				foreach (var kv in enemySoldierNumPercents)
				{
					int enemySoldier = kv.Key;
					// The enemy mix is stored again for every own soldier type; the values are the
					// same each time. An empty own mix therefore stores no enemy mix at all.
					mEnemyNumPercents[enemySoldier] = kv.Value;
					long tid = SoldierConst.GetSoldier2DamagePctAddToNumericType(enemySoldier);
					if (tid > 0)
					{
						// The numeric id combines the effect type, SubTypeCount, the parent type
						// mapped from the enemy soldier, and the own soldier id. The bonus is
						// therefore specific to the pair of soldier types.
						long cid = NumericUtils.NewNumericTypeID(effectType, (long)NumericSubType.SubTypeCount, tid, soldier);
						long val = numericData.GetAsLong(cid);
						if (val != 0)
						{
							// Weighted by the enemy share in basis points: a value of 2000 against
							// an enemy share of 2500 adds round(2500 * 2000 / 10000) = 500, with
							// halves rounded away from zero.
							damage += (long)Math.Round(1.0d * kv.Value * val / 10000d, AwayFromZero);
						}
					}
				}

				// 兵种相克额外伤害(兵种克制关系)
				int advantageType = CSoldier.Instance.AdvantageTypes.GetValueOrDefault(soldier);
				// The config counter bonus applies only when the enemy fields the countered type.
				// It is weighted the same way, but Math.Round without a mode rounds halves to
				// even, e.g. 250.5 gives 250.
				if (advantageType > 0)
				{
					if (enemySoldierNumPercents.TryGetValue(advantageType, out long num))
					{
						long advantageVal = CSoldier.Instance.AdvantageVals[soldier];
						damage += (long)Math.Round(1.0d * advantageVal * num / 10000d);
					}
				}
				mDamagePctAddTos[soldier] = damage;
			}
		}

		/// <summary>
		/// 重算兵种之间的克制关系伤害加成
		/// </summary>
		public void ReCalcDamageTakenPctAddToNumerics()
		{
			// Passes a copy because the callee clears mEnemyNumPercents before reading its input;
			// passing the field itself would empty the input first. Numeric data falls back to the
			// unit's own NumericComp.
			CalcDamageTakenPctAddToNumerics(new Dictionary<int, long>(mEnemyNumPercents));
		}

		/// <summary>
		/// 计算兵种克制关系 受到伤害增幅
		/// </summary>
		public long GetDamageTakenPctAddFrom(int effectType, int soldierType, NumericValueDictionary numericData = null)
		{
			// Returns the basis points this unit takes extra from attackers of the given soldier
			// type, and 0 when that type has no mapping. When CBuffTemplate lists sub-types for
			// the parent id, the id is specialised by effect type and soldier type; otherwise the
			// parent id is read directly.
			long numericType = SoldierConst.GetSoldier2TakenDamagePctAddFromNumericType(soldierType);
			if (numericType > 0)
			{
				long targetNumericType = numericType;
				if (CBuffTemplate.Instance.Parent2SubNumericIDs.ContainsKey(numericType))
				{
					targetNumericType = NumericUtils.NewNumericTypeID(effectType, (long)NumericSubType.SubTypeCount, numericType, soldierType);
				}
				numericData ??= GetComponent<BattleUnitComp>().GetBattleNumericComp().NumericData;
				return numericData.GetAsLong(targetNumericType);
			}
			return 0;
		}

		#region 半场战斗流程
		public long CalculateHurt(RoundEndBattleContext context)
		{
			// Overload that takes the target, round and factor from a round-end context and keeps
			// the other defaults.
			return CalculateHurt(context.targetID, context.roundCount, context.battleDamageFactor);
		}

		/// <summary>
		/// Returns the damage this unit deals to targetID in one round; callers apply it to the
		/// target. Monsters and bosses use config values, and other units use an HP-based formula
		/// with per-soldier bonuses. Apart from the direct config-list return and results above
		/// 9e18, the result is at least 1 and is then scaled by battleDamageFactor / 10000.
		/// </summary>
		public long CalculateHurt(long targetID, int roundCount, long battleDamageFactor, bool isBoss = false, bool showLog = true)
		{
			long damage = 0;

			// A factor of 0 is treated as 10000, the neutral basis-point value, so the final
			// scaling leaves the damage unchanged.
			if (battleDamageFactor == 0)
			{
				battleDamageFactor = 10000;
			}
			// 造成伤害
			int unitType = Master.UnitType;
			// When a ReplayComp is attached, its UnitType decides the branch below instead of the
			// master's type.
			unitType = GetComponent<ReplayComp>()?.UnitType ?? Master.UnitType;

			Unit targetUnit = GetSystem<UnitSystem>().GetUnit(targetID);
			FormulaAdapterComp targetFormulaAdapterComp = targetUnit.GetComponent<FormulaAdapterComp>();
			// 敌方数值
			NumericValueDictionary targetNum = targetUnit.GetComponent<BattleUnitComp>().GetBattleNumericComp().NumericData;

			if (unitType == (int)UnitType.MapUnitTypeMonster || isBoss)
			{
				NumericValueDictionary num = GetComponent<NumericComp>().NumericData;
				CUnitConfigMonsterCfg unitConfig = CUnitConfigMonster.I(Master.TypeID);
				// 第一大回合为0
				roundCount -= 1;
				// Rounds are shifted to start at 0. If the monster config has a Damage list, the
				// entry for the round is returned as is, skipping bonuses, the minimum and the
				// battle factor. Later rounds reuse the last entry: with 3 entries, round 5 gives
				// index min(4, 2) = 2.
				int damageCount = unitConfig?.Damage.Count ?? 0;
				if (damageCount > 0)
				{
					int damageIndex = Math.Max(Math.Min(roundCount, damageCount - 1), 0);
					long damage1 = unitConfig.Damage[damageIndex];
					// A configured -1 becomes a fixed very large value, which the caller applies
					// as is.
					if (damage1 == -1) damage1 = 9000000000000000000L;
					return damage1;
				}
				
				// 计算怪物Boss怪攻击伤害
				int baseDmg = unitConfig?.BaseDmg ?? 0;
				float bossDmg = num.BossDamagePctAdd;
				// battleRate is 1 plus the boss damage bonus, floored at BattleDmgTakenPctMin
				// percent: a bonus of -0.6 with a minimum of 50 gives max(0.4, 0.5) = 0.5.
				float battleRate = Math.Max(1 + bossDmg, 1 * CConstCfg.Instance.BattleDmgTakenPctMin / 100f);
				// With no base damage, or in the first round (index 0 after the shift), only the
				// rate applies. Later rounds grow geometrically by BattleBossDmgMulti percent,
				// rounded to two decimals: 110 and round index 2 give 1.1^2 = 1.21.
				if (baseDmg == 0 || roundCount <= 0)
				{
					damage = (long)Math.Ceiling(baseDmg * battleRate);
				}
				else
				{
					double multiplier = Math.Pow(Math.Round(1.0d * CConstCfg.Instance.BattleBossDmgMulti / 100d, 2), roundCount);
					damage = (long)Math.Ceiling(baseDmg * multiplier * battleRate);
				}
				// Adds the monster's flat AddDamage and subtracts the target's ImmuneDamage. A
				// negative result is lifted to 1 further down.
				damage += num.AddDamage - targetNum.ImmuneDamage;  
			}
			else
			{
				// 玩家数值
				NumericComp num = GetComponent<NumericComp>();
				// HP and max power come from NumericComp, while per-soldier damage bonuses and
				// flat add-damage come from the battle numerics.
				NumericValueDictionary battleNum = GetComponent<BattleUnitComp>().GetBattleNumericComp().NumericData;

				// 本回合造成伤害 = max（攻击方本回合起始时生命值 * 基础伤害系数，最大战力 * 基础伤害系数 * 保底伤害系数）* SUM（兵种战力百分比 * 伤害加成百分比）
				long curHp = num.HP;
				long curMaxCombatPower = num.MaxCombatPower;
				// The floor is max power * BattleBasicDmgRate% * BattleMinGuaranteeRate%, and the
				// HP base is HP * BattleBasicDmgRate%; the larger one is used. With max power
				// 1,000,000, HP 200,000 and rates 10 and 50, the floor is 50,000 and the HP part
				// 20,000, so the base is 50,000.
				long basicDamageValue = (long)Math.Round(1.0d * curMaxCombatPower * CConstCfg.Instance.BattleBasicDmgRate
				                                         * CConstCfg.Instance.BattleMinGuaranteeRate / 100d / 100d, AwayFromZero);
				long hpbasicDamageValue = Math.Max((long)Math.Round(1.0d * curHp * CConstCfg.Instance.BattleBasicDmgRate / 100d, AwayFromZero), basicDamageValue) ;
				// 受伤方受到伤害提升
				long unitDefenceRate = targetFormulaAdapterComp.DamageTakenPctAdd;
				long damageTakenMultiplierNonBatle = 10000 + unitDefenceRate;
				// Against barbarian forest monsters, this unit's round-finish numeric is added to
				// the shared multiplier before the per-soldier terms.
				if (targetUnit.UnitType == (int)UnitType.MapUnitTypeMonster && CUnitConfigMonster.I(targetUnit.TypeID).MonsterType == (int)MonsterType.BarbarianForest)
				{
					damageTakenMultiplierNonBatle += battleNum.GetAsLong(NumericType.BarbarianForestBattleEnemyRoundFinishDamageDown);
				}
				
				if (mNumPercents.Count > 0)
				{
					int attackerEffectType = (int)GetComponent<BattleUnitComp>().EffectType;
					double totalDamage = 0;
					foreach (var kv in mNumPercents)
					{
						int soldierType = kv.Key;
						// Types with a zero or negative share deal nothing but still get an
						// mSoldierDamages entry, keeping their earlier sum or starting at 0.
						if (kv.Value <= 0)
						{
							mSoldierDamages[soldierType] = mSoldierDamages.GetValueOrDefault(soldierType);
							continue;
						}
						// Each soldier's multiplier is the shared base plus its own damage bonus
						// against that type, the counter bonus from
						// CalcDamageTakenPctAddToNumerics and the target's taken bonus from this
						// type. The floor is BattleDmgTakenPctMin * 100, which converts percent to
						// basis points.
						long damageTakenMultiplier = damageTakenMultiplierNonBatle;
						long soldierModifier = SoldierConst.DamagePctAddByTargetTypeNumericId(attackerEffectType, soldierType);
						long damageStrengthForSoldier = battleNum.GetAsLong(soldierModifier);
						damageTakenMultiplier += damageStrengthForSoldier;
						damageTakenMultiplier += mDamagePctAddTos.GetValueOrDefault(soldierType);
						// 兵种克制效果增幅
						damageTakenMultiplier += targetFormulaAdapterComp.GetDamageTakenPctAddFrom(attackerEffectType, soldierType);
						// 保底伤害修正系数
						damageTakenMultiplier = Math.Max(damageTakenMultiplier, (long)(CConstCfg.Instance.BattleDmgTakenPctMin * 100));

						// 伤害方兵种战力百分比 * 伤害加成百分比
						double damageInfoCurSoldier = 1.0d * hpbasicDamageValue * damageTakenMultiplier * mPowerPercents[kv.Key] / 10000d / 10000d;
						// Soldier damage = base * multiplier / 10000 * power share / 10000. With
						// base 50,000, multiplier 12,000 and share 4,000 it is 50,000 * 1.2 * 0.4
						// = 24,000.
						totalDamage += damageInfoCurSoldier;
						// 伤害值
						mSoldierDamages[soldierType] = mSoldierDamages.GetValueOrDefault(soldierType) + damageInfoCurSoldier;
					}
					// The sum is rounded only once, after the loop, while mSoldierDamages keeps
					// the unrounded per-type values.
					damage = (long)Math.Round(totalDamage, AwayFromZero);
				}
				else
				{
					// With no soldier mix, the whole base uses the shared multiplier and the same
					// floor.
					long damageTakenMultiplier = Math.Max(damageTakenMultiplierNonBatle, (long)(CConstCfg.Instance.BattleDmgTakenPctMin * 100));
					damage = (long)Math.Round(1.0d * hpbasicDamageValue * damageTakenMultiplier / 10000d, AwayFromZero);
				}

				// 增加伤害减去免伤值
				damage += battleNum.AddDamage - targetNum.ImmuneDamage;
				
				// Values above 9e18 are returned here without the debuff, the minimum of 1 or the
				// battle factor.
				if (damage > 9000000000000000000L)
				{
					return damage;
				}
				// 矿球虚弱debuff
				if (unitType == (int)UnitType.MapUnitTypeMonsterBattleField && damage > 0)
				{
					// When the attacker is a battlefield monster and the damage is positive, the
					// damage is scaled by 1 plus the target's debuff value and truncated by the
					// cast.
					damage = (long)(damage * (1d + targetNum.FightKvkEchoMonsterTiredDebuff));
				}
			}

			// 战斗最小修正
			if (damage <= 0) return 1;

			// 战损修正
			return (long)(1d * damage * battleDamageFactor / 10000d);
		}

		/// <summary>
		/// 防守方部队对进攻方战斗计算修改结果
		/// </summary>
		public (BattleResult, long, long, long, long) CalcDefendTroopBattleResult(TroopBattleType battleType, IReadOnlyList<long> attackerRallyIDs, long leaderTroopID, IReadOnlyList<long> defendRallyTroopIDs)
		{
			// One shared seed goes to both skill components. Each SkillComp's PreBattleStart
			// result, built against the other unit, is handed back to the same SkillComp's
			// BattleStart. Returns the result, the defender's HP loss, the attacker's HP loss and
			// both max powers.
			int seed = RandomPoolUtils.GetRandomSeed();
			Unit leaderUnit = GetSystem<UnitSystem>().GetUnit(leaderTroopID);
			FormulaAdapterComp defendFormulaAdapterComp = leaderUnit.GetComponent<FormulaAdapterComp>();
			// 计算防守方真实战力数据
			defendFormulaAdapterComp.InitTroopNumeric(defendRallyTroopIDs);
			// 计算进攻方真实战力数据
			InitTroopNumeric(attackerRallyIDs);

			// 推荐场景
			HeroRecommendSceneType heroRecommendSceneType = GetComponent<TroopComp>()?.RecommendSceneType ?? HeroRecommendSceneType.None;
			// 找到所有技能效果，根据玩家当前战力获取目标相关触发的技能
			// 找到目标技能列表，根据目标当前战力获取自己相关触发的技能
			PreBattleContext attackerContext = new PreBattleContext() { targetID = Master.ID };
			PreBattleContext defendContext = new PreBattleContext() { targetID = leaderUnit.ID };
			SkillComp defendSkillComp = leaderUnit.GetComponent<SkillComp>();
			SkillComp attackerSkillComp = GetComponent<SkillComp>();
			BattleContext defendBattleContext = attackerSkillComp.PreBattleStart(defendContext);
			BattleContext attackerBattleContext = defendSkillComp.PreBattleStart(attackerContext);
			defendSkillComp.BattleStart(heroRecommendSceneType, Master.ID, seed, attackerBattleContext.skillIDs, battleType, false);
			NumericComp defendNumericComp = leaderUnit.GetComponent<NumericComp>();
			// The defender's HP and max power are read after its BattleStart, so the loss baseline
			// and the power comparisons include what its start-of-battle skills changed. The
			// attacker's values are read the same way below.
			long defendHp = defendNumericComp.HP;
			long defendMaxCombatPower = defendNumericComp.MaxCombatPower;
			// Counter bonuses need both soldier mixes, which exist only after both
			// InitTroopNumeric calls. Each side is computed against the other side's count shares.
			defendFormulaAdapterComp.CalcDamageTakenPctAddToNumerics(SoldierNumPercents);
			CalcDamageTakenPctAddToNumerics(defendFormulaAdapterComp.SoldierNumPercents);
			attackerSkillComp.BattleStart(heroRecommendSceneType, leaderTroopID, seed, defendBattleContext.skillIDs, battleType, false);
			
			NumericComp attackerNumericComp = GetComponent<NumericComp>();
			long attackerHp = attackerNumericComp.HP;
			long attackerMaxCombatPower = attackerNumericComp.MaxCombatPower;
			long battleDamageFactor = GetComponent<BattleUnitComp>().GetSeasonBattleDamageFactor();
			RecordReplayInfoStart(seed, leaderUnit.ID, battleType, heroRecommendSceneType, battleDamageFactor);
			// Rounds start at 1. The loop stops when RoundBattle reports an end or the cap is
			// reached, so roundCount is the last round number used and is what gets recorded.
			int maxBattleRoundCount = CConstCfg.Instance.BattleRoundMaxNum;
			int roundCount = 1;
			for (; !RoundBattle(roundCount, battleDamageFactor, leaderUnit, attackerMaxCombatPower, defendMaxCombatPower, maxBattleRoundCount); ++roundCount)
			{
				if (roundCount >= maxBattleRoundCount) break;
			}
			// Deaths are settled before IsDie is read. HandleAttackerBattleResult then turns the
			// two flags into the outcome, including the case where both sides are still alive at
			// the cap.
			attackerNumericComp.AutoTriggerDie();
			defendNumericComp.AutoTriggerDie();
			bool isAttackerDie = attackerNumericComp.IsDie;
			bool isDefendDie = defendNumericComp.IsDie;
			BattleResult battleResult = TroopUtils.HandleAttackerBattleResult(isAttackerDie, isDefendDie);
			bool isWin = battleResult == BattleResult.Win;
			// The defender's skills and notification get the opposite of the attacker's result.
			defendSkillComp.BattleEnd(false, new BattleEndContext() { isWin = !isWin });
			attackerSkillComp.BattleEnd(false, new BattleEndContext() { isWin = isWin });
			RecordReplayInfoEnd(battleResult == BattleResult.Win, attackerNumericComp.HP, defendNumericComp.HP, roundCount, leaderTroopID);
			GetComponent<BattleUnitComp>()?.NotifyBattleEnd(isWin, leaderTroopID);
			leaderUnit.GetComponent<BattleUnitComp>()?.NotifyBattleEnd(!isWin, Master.ID);
			// Losses are start HP minus end HP for each side.
			long atkLostPower = attackerHp - attackerNumericComp.HP;
			long defLostPower = defendHp - defendNumericComp.HP;
			return (battleResult, defLostPower, atkLostPower, attackerMaxCombatPower, defendMaxCombatPower);
		}

		/// <summary>
		/// Plays one round against a boss. The boss side's damage uses CalculateHurt with isBoss
		/// set, so the monster formula applies whatever the boss's unit type is. Only the
		/// attacker's HP is changed here; the damage dealt to the boss is returned for the caller
		/// to apply. A boss without a SkillComp is allowed.
		/// </summary>
		public long RoundExerciseBossBattle(int roundCount, long battleDamageFactor, Unit defenderUnit, long attackerMaxCombatPower, bool includeTryOutHero)
		{
			NumericComp attackerNumericComp = GetComponent<NumericComp>();
			float attackerHpPct = attackerMaxCombatPower == 0 ? 0.0f : 1.0f * attackerNumericComp.HP / attackerMaxCombatPower;
			// 技能刷新操作
			SkillComp attackerSkillComp = GetComponent<SkillComp>();
			attackerSkillComp.RoundStart(roundCount, attackerHpPct);

			SkillComp defenderSkillComp = defenderUnit.GetComponent<SkillComp>();
			defenderSkillComp?.RoundStart(roundCount, attackerHpPct);

			// 造成伤害
			long attackerHurt = defenderUnit.GetComponent<FormulaAdapterComp>().CalculateHurt(Master.ID, roundCount, battleDamageFactor, true);
			long defenderHurt = CalculateHurt(defenderUnit.ID, roundCount, battleDamageFactor);

			RoundEndBattleContext context = new RoundEndBattleContext { targetID = defenderUnit.ID, roundCount = roundCount, battleDamageFactor = battleDamageFactor };
			// RoundEnd takes the owner's incoming damage first and its outgoing damage second,
			// both by ref, so skills may change either. The defender's call swaps the two and
			// retargets the context.
			attackerSkillComp.RoundEnd(ref attackerHurt, ref defenderHurt, context);
			if (defenderSkillComp != null)
			{
				context.targetID = Master.ID;
				defenderSkillComp.RoundEnd(ref defenderHurt, ref attackerHurt, context);
			}
			attackerNumericComp.DirectlyChangeHp(attackerHurt);
			return defenderHurt;
		}

		/// <summary>
		/// Returns true when the battle should stop: a side was already dead, the round is past
		/// maxRoundCount, a forced win fired, or a side died in this round.
		/// </summary>
		public bool RoundBattle(int roundCount, long battleDamageFactor, Unit defenderUnit, long attackerMaxCombatPower, long defenderMaxCombatPower, int maxRoundCount, bool isMonsterBattle = false)
		{
			NumericComp attackerNumericComp = GetComponent<NumericComp>();
			bool attackerIsDie = attackerNumericComp.IsDie;
			NumericComp defenderNumericComp = defenderUnit.GetComponent<NumericComp>();
			bool defendIsDie = defenderNumericComp.IsDie;
			if (attackerIsDie || defendIsDie)
			{
				Logger.Info($"RoundBattle attackerIsDie:{attackerIsDie}, defendIsDie:{defendIsDie}");
				return true;
			}
			if (roundCount > maxRoundCount)
			{
				return true;
			}
			
			//强制取胜技能
			long attackerPowerBiggerWin = attackerNumericComp.NumericData.PowerBiggerWin;
			long defenderPowerBiggerWin = defenderNumericComp.NumericData.PowerBiggerWin;
			// A forced win needs the PowerBiggerWin numeric above 0, strictly larger max power and
			// a battle skill component that reports the skill. The loser's HP is then reduced by
			// its full max power, the skill cooldown is updated, and no round damage is dealt. The
			// attacker is checked first, and equal powers never trigger it.
			if (attackerPowerBiggerWin > 0 || defenderPowerBiggerWin > 0)
			{
				Logger.InfoFormat("RoundBattle PowerBiggerWin power:{0}, targetPower:{1}, PowerBiggerWin:{2}, targetPowerBiggerWin: {3}",
						attackerMaxCombatPower, defenderMaxCombatPower, attackerPowerBiggerWin, defenderPowerBiggerWin);
				if (attackerPowerBiggerWin > 0 && attackerMaxCombatPower > defenderMaxCombatPower)
				{
					//攻击方强制胜利
					SkillComp powerBiggerWinSkillComp = GetComponent<BattleUnitComp>().GetBattleSkillComp();
					if (powerBiggerWinSkillComp != null && powerBiggerWinSkillComp.HasPowerBiggerWinSkill())
					{
						Logger.Info("RoundBattle Attacker PowerBiggerWin triggered!");
						defenderNumericComp.DirectlyChangeHp(defenderMaxCombatPower);
						powerBiggerWinSkillComp.UpdatePowerBiggerWinSkillCd();
						return true;
					}
				}
				if (defenderPowerBiggerWin > 0 && defenderMaxCombatPower > attackerMaxCombatPower)
				{
					//防守方强制胜利
					SkillComp powerBiggerWinSkillComp = defenderUnit.GetComponent<BattleUnitComp>().GetBattleSkillComp();
					if (powerBiggerWinSkillComp != null && powerBiggerWinSkillComp.HasPowerBiggerWinSkill())
					{
						Logger.Info("RoundBattle Defender PowerBiggerWin triggered!");
						attackerNumericComp.DirectlyChangeHp(attackerMaxCombatPower);
						powerBiggerWinSkillComp.UpdatePowerBiggerWinSkillCd();
						return true;
					}
				}
			}
			
			// The HP share passed to skills is set to 0 when max power is 0 instead of dividing.
			float attackerHpPct = attackerMaxCombatPower == 0 ? 0.0f : 1.0f * attackerNumericComp.HP / attackerMaxCombatPower;
			// 技能刷新操作
			SkillComp attackerSkillComp = GetComponent<SkillComp>();
			attackerSkillComp.RoundStart(roundCount, attackerHpPct);

			float defenderHpPct = defenderMaxCombatPower == 0 ? 0.0f : 1.0f * defenderNumericComp.HP / defenderMaxCombatPower;
			// 技能刷新操作
			SkillComp defenderSkillComp = defenderUnit.GetComponent<SkillComp>();
			defenderSkillComp.RoundStart(roundCount, defenderHpPct);

			// 造成伤害
			long attackerHurt = defenderUnit.GetComponent<FormulaAdapterComp>().CalculateHurt(Master.ID, roundCount, battleDamageFactor);
			long defenderHurt = CalculateHurt(defenderUnit.ID, roundCount, battleDamageFactor);
			RoundEndBattleContext context = new RoundEndBattleContext { targetID = defenderUnit.ID, roundCount = roundCount, battleDamageFactor = battleDamageFactor };
			attackerSkillComp.RoundEnd(ref attackerHurt, ref defenderHurt, context);

			context.targetID = Master.ID;
			defenderSkillComp.RoundEnd(ref defenderHurt, ref attackerHurt, context);
			// Only positive damage changes HP. A side counts as dead when it is flagged dead or
			// its remaining HP is 0 or less.
			if (attackerHurt > 0)
			{
				long attackerCurHp = attackerNumericComp.DirectlyChangeHp(attackerHurt);
				attackerIsDie = attackerNumericComp.IsDie || attackerCurHp <= 0;
			}
			if (defenderHurt > 0)
			{
				long defendCurHp = defenderNumericComp.DirectlyChangeHp(defenderHurt);
				defendIsDie = defenderNumericComp.IsDie || defendCurHp <= 0;
			}

			// 两人都死亡时
			if (attackerIsDie && defendIsDie)
			{
				// In a monster battle the attacker survives at 1 HP. Otherwise the side with the
				// larger current MaxCombatPower survives at 1 HP, and ties go to the defender.
				if(isMonsterBattle)
				{
					//野外战斗攻击方保留1血
					attackerIsDie = false;
					attackerNumericComp.HP = 1;
				}
				else
				{
					long myMaxCombatPower = attackerNumericComp.MaxCombatPower;
					long enemyMaxCombatPower = defenderNumericComp.MaxCombatPower;
					//战力大者为胜者
					if (enemyMaxCombatPower >= myMaxCombatPower)
					{	
						defendIsDie = false;
						defenderNumericComp.HP = 1;
					}
					else
					{
						attackerIsDie = false;
						attackerNumericComp.HP = 1;
					}
				}
			}
			// 任意一方死亡即战斗结束
			bool isEnd = attackerIsDie || defendIsDie;
			return isEnd;
		}
		#endregion
		#region 怪物战斗
		/// <summary>
		/// 计算出征怪物战败结果
		/// </summary>
		/// <returns>战斗结果，玩家损失战力系数，怪物损失战力系数</returns>
		public (BattleResult, long, long) CalcMonsterBattleResult(TroopBattleType battleType, List<long> rallyTroopIDs, long monsterId)
		{
			// Only wild monsters, wild towns and battlefield monsters can be fought. A missing
			// monster or any other type returns Lose with zero losses. On success it returns the
			// result, the monster's HP loss and the attacker's HP loss, in that order.
			Unit monster = GetSystem<UnitSystem>().GetUnit(monsterId);
			if (monster == null)
			{
				Logger.Info($"CalcMonsterBattleResult monster is null, monsterId:{monsterId}");
				return (BattleResult.Lose, 0, 0);
			}
			int monsterUnitType = monster.UnitType;
			switch (monsterUnitType)
			{
				case (int)UnitType.MapUnitTypeWildMonster:
				case (int)UnitType.MapUnitTypeWildTown:
				case (int)UnitType.MapUnitTypeMonsterBattleField:
					FormulaAdapterComp monsterFormulaAdapterComp = monster.GetComponent<FormulaAdapterComp>();
					NumericComp monsterNumericComp = monster.GetComponent<NumericComp>();
					long monsterHp = monsterNumericComp.HP;
					int seed = RandomPoolUtils.GetRandomSeed();
					// 计算进攻方真实战力数据
					InitTroopNumeric(rallyTroopIDs);

					// 推荐场景
					HeroRecommendSceneType heroRecommendSceneType = GetComponent<TroopComp>()?.RecommendSceneType ?? HeroRecommendSceneType.None;
					// 找到所有技能效果，根据玩家当前战力获取目标相关触发的技能
					// 找到目标技能列表，根据目标当前战力获取自己相关触发的技能
					PreBattleContext attackerContext = new PreBattleContext() {targetID = Master.ID};
					PreBattleContext heroContext = new PreBattleContext() {targetID = monster.ID};
					SkillComp monsterSkillComp = monster.GetComponent<SkillComp>();
					SkillComp attackerSkillComp = GetComponent<SkillComp>();
					BattleContext monsterBattleContext = attackerSkillComp.PreBattleStart(heroContext);
					if (monsterSkillComp != null)
					{
						BattleContext attackerBattleContext = monsterSkillComp.PreBattleStart(attackerContext);
						monsterSkillComp.BattleStart(heroRecommendSceneType, Master.ID, seed, attackerBattleContext.skillIDs, battleType, false);
					}
					// 根据怪物的兵种百分比计算进攻部队的克制加成
					CalcDamageTakenPctAddToNumerics(monsterFormulaAdapterComp.SoldierNumPercents);
					attackerSkillComp.BattleStart(heroRecommendSceneType, monsterId, seed, monsterBattleContext.skillIDs, battleType, false);
					NumericComp attackerNumericComp = GetComponent<NumericComp>();
					long attackerHp = attackerNumericComp.HP;
					int roundCount = 1;
					long attackerMaxCombatPower = attackerNumericComp.MaxCombatPower;
					long monsterMaxCombatPower = monsterNumericComp.MaxCombatPower;
					long battleDamageFactor = GetComponent<BattleUnitComp>().GetSeasonBattleDamageFactor();
					RecordReplayInfoStart(seed, monsterId, battleType, heroRecommendSceneType, battleDamageFactor);
					int maxBattleRoundCount = CConstCfg.Instance.BattleRoundMaxNum;
					// Passing isMonsterBattle makes a mutual death leave the attacker alive at 1
					// HP.
					for (; !RoundBattle(roundCount, battleDamageFactor, monster, attackerMaxCombatPower, monsterMaxCombatPower, maxBattleRoundCount, true); ++roundCount)
					{
						if (roundCount >= maxBattleRoundCount) break;
					}
					// Losses are taken from HP before either side's BattleEnd runs.
					long atkLostPower = attackerHp - attackerNumericComp.HP;
					long defLostPower = monsterHp - monsterNumericComp.HP;
					attackerSkillComp.BattleEnd();
					monsterSkillComp?.BattleEnd();
					bool isAttackerDie = attackerNumericComp.IsDie;
					bool isDefendDie = monsterNumericComp.IsDie;
					BattleResult battleResult = TroopUtils.HandleAttackerBattleResult(isAttackerDie, isDefendDie);
					bool isWin = battleResult == BattleResult.Win;
					RecordReplayInfoEnd(isWin, attackerNumericComp.HP, monsterNumericComp.HP, roundCount, monsterId);
					GetComponent<BattleUnitComp>()?.NotifyBattleEnd(isWin, monsterId);
					return (battleResult, defLostPower, atkLostPower);
			}

			Logger.Info($"CalcMonsterBattleResult Invalid monster type, monsterId:{monsterId}, type:{monsterUnitType}");
			return (BattleResult.Lose, 0, 0);
		}
		#endregion
		#region 录像
		/// <summary>
		/// 记录录像start数据
		/// </summary>
		/// <param name="seed"></param>
		/// <param name="defenderUnitId"></param>
		/// <param name="battleType"></param>
		/// <param name="recommendSceneType"></param>
		/// <param name="seasonBattleDamageFactor"></param>
		public void RecordReplayInfoStart(int seed, long defenderUnitId, TroopBattleType battleType, HeroRecommendSceneType recommendSceneType, long seasonBattleDamageFactor)
		{
			// Data lives on the attacker's component. fightInfos[0] is the attacker's entry and
			// fightInfos[1] the defender's, built by the defender's own component.
			// RecordReplayInfoEnd depends on that order, so Start must run first in each battle.
			ReplayData ??= TroopUtils.GenerateBaseReplayInfo(recommendSceneType);
			ReplayData.Reset();
			ReplayData.version = "4";
			ReplayData.seed = seed;
			ReplayData.skillRecommendSceneType = (int)recommendSceneType;
			ReplayData.maxRoundCount = CConstCfg.Instance.BattleRoundMaxNum;
			ReplayData.fightInfos.Add(GetReplayFightInfo(battleType, defenderUnitId));
			ReplayData.seasonBattleDamageFactor = seasonBattleDamageFactor;
			FormulaAdapterComp defenderAdapterComp = GetSystem<UnitSystem>().GetUnit(defenderUnitId).GetComponent<FormulaAdapterComp>();
			ReplayData.fightInfos.Add(defenderAdapterComp.GetReplayFightInfo(battleType, Master.ID));
		}
		/// <summary>
		/// 记录录像end数据
		/// </summary>
		/// <param name="battleResult"></param>
		/// <param name="attackerHp"></param>
		/// <param name="defenderHp"></param>
		/// <param name="roundCount"></param>
		/// <param name="defenderID"></param>
		public void RecordReplayInfoEnd(bool battleResult, long attackerHp, long defenderHp, int roundCount, long defenderID)
		{
			// The attacker's scores come from its BattleUnitComp, falling back to this component's
			// own results. The defender gets the inverse result, and its scores are read only if
			// its unit still has a BattleUnitComp.
			ReplayData.roundCount = roundCount;
			BattleUnitComp battleUnitComp = GetComponent<BattleUnitComp>();
			ReplayFightInfo attackerInfo = ReplayData.fightInfos[0];
			attackerInfo.scoreInfos = battleUnitComp?.GetReplayFightBattleResultInfo() ?? mBattleResultInfos;
			attackerInfo.curPower = attackerHp;
			attackerInfo.battleResult = battleResult;
			BattleUnitComp defenderBattleUnitComp = GetSystem<UnitSystem>().GetUnit(defenderID)?.GetComponent<BattleUnitComp>();
			ReplayFightInfo defenderInfo = ReplayData.fightInfos[1];
			defenderInfo.curPower = defenderHp;
			defenderInfo.battleResult = !battleResult;
			defenderInfo.scoreInfos = defenderBattleUnitComp?.GetReplayFightBattleResultInfo();
		}
		public ReplayFightInfo GetReplayFightInfo(TroopBattleType battleType, long targetID)
		{
			return null;
		}
		#endregion
		#region 联军战力计算
		/// <summary>
		/// 初始化战斗数值
		/// </summary>
		/// <param name="rallyTroopIDs">怪物时可以传null</param>
		public void InitTroopNumeric(IReadOnlyList<long> rallyTroopIDs)
		{
			// 进攻方兵种造成伤害
			mSoldierDamages.Clear();
			// The damage caches are cleared so that allocation only reflects rounds of the coming
			// battle.
			mTroopDamages.Clear();

			TroopComp tc = GetComponent<TroopComp>();
			mRallyTroopIDs.Clear();

			// The mail's troop entry starts from this unit's own max power, ship data and heroes.
			// Hero stars are rebuilt from the same heroes.
			long allTroopPower = GetComponent<NumericComp>().MaxCombatPower;
			mMailBattleExtraInfo.totalTroop = new MailTroopInfo()
			{
				playerID = Master.PlayerID,
				power = allTroopPower,
				shipData = tc.ShipMapData
			};
			mMailBattleExtraInfo.totalTroop.heroDatas.AddRange(tc.TroopInfo.troopInfo.heroDatas.Values);

			InitHeroStars(tc.TroopInfo.troopInfo.heroDatas);
			// Without a rally, this unit's own power is the fight power. totalPower is set only
			// while it is still 0, so a value set earlier on the same mail object is kept, but
			// startPower is always overwritten.
			if (rallyTroopIDs == null || rallyTroopIDs.Count == 0)
			{
				// 本己战力就是联合军战力（包括怪物）
				if (mMailBattleExtraInfo.totalPower == 0)
				{
					mMailBattleExtraInfo.totalPower = allTroopPower;
				}

				mMailBattleExtraInfo.startPower = allTroopPower;
				// 初始化自身兵种
				InitSoldierPowerAndNumPercents(tc.TroopInfo.troopInfo.soldiers);
				return;
			}

			// The list is copied, this unit is added if missing, and the list is sorted with this
			// unit first and the others by MaxCombatPower, descending. Units that no longer exist
			// count as 0. CalcTroopDamages hands out damage in this order until the total runs
			// out.
			mRallyTroopIDs = new List<long>(rallyTroopIDs);
			// 注意：按联军战力排序否则伤害分配会有问题
			long curID = Master.ID;
			if (!mRallyTroopIDs.Contains(curID))
			{
				mRallyTroopIDs.Add(curID);
			}

			UnitSystem us = GetSystem<UnitSystem>();
			mRallyTroopIDs.Sort((long a, long b) =>
			{
				if (a == b)
				{
					return 0;
				}
				if (a == curID)
				{
					return -1;
				}
				if (b == curID)
				{
					return 1;
				}

				return ((us?.GetUnit(b)?.GetComponent<NumericComp>().MaxCombatPower).GetValueOrDefault())
						.CompareTo((us?.GetUnit(a)?.GetComponent<NumericComp>().MaxCombatPower).GetValueOrDefault());
			});

			// 战斗时损兵减员只用算主战部队
			Dictionary<int, int> soldiers = tc.GetTroopSoldiers(rallyTroopIDs);
			NumericComp numericComp = this.GetComponent<NumericComp>();
			NumericValueDictionary numericData = numericComp.NumericData;
			allTroopPower = TroopUtils.CalcSoldierCombatPower(soldiers, numericData, NumericEffectType.NONE, null, true);
			numericComp.RallyMaxHP = allTroopPower;
			mMailBattleExtraInfo.totalPower = allTroopPower;
			// 经过规则计算后的真实兵种参与战斗
			InitSoldierPowerAndNumPercents(soldiers);
			if (mMailBattleExtraInfo.totalPower == 0)
			{
				mMailBattleExtraInfo.totalPower = allTroopPower;
			}

			mMailBattleExtraInfo.startPower = allTroopPower;
		}
		#endregion
		#region 联军详情相关
		/// <summary>
		/// 更新士兵详细信息
		/// </summary>
		public void UpdateSoldierDetailInfo(long mailUniqueID, List<TroopSoldierDetailInfo> detailInfos, bool success)
		{
			// Forwards this unit's mail info and rally list to the general overload.
			UpdateSoldierDetailInfo(mMailBattleExtraInfo, mRallyTroopIDs, mailUniqueID, detailInfos, success);
		}

		/// <summary>
		/// 被压制的兵种等级
		/// </summary>
		/// <returns></returns>
		public int GetBeSuppressSoldierLevel(long targetID, bool success, long targetMaxCombatPower, long selfMaxCombatPower)
		{
			// Returns 0 when the target has no formula component. If this unit has the star
			// suppression numeric for 1035 and its star value for that hero group is higher than
			// the target's, it also returns 0. Otherwise TroopUtils decides from the inverted
			// success flag, the target's highest soldier level, its numerics and both powers.
			Unit targetUnit = GetSystem<UnitSystem>().GetUnit(targetID);
			FormulaAdapterComp targetFormulaAdapterComp = targetUnit?.GetComponent<FormulaAdapterComp>();
			if (targetFormulaAdapterComp == null)
			{
				return 0;
			}
			
			const int heroStarSuppressionTargetType = 1035;
			long ignoreHeroLevelSubjData = GetComponent<BattleUnitComp>().GetBattleNumericComp().NumericData.GetHeroStarSuppressionByTargetType(heroStarSuppressionTargetType);
			if (ignoreHeroLevelSubjData > 0)
			{
				int subjStarLevel = GetHeroStar(heroStarSuppressionTargetType);
				int objStarLevel = targetFormulaAdapterComp.GetHeroStar(heroStarSuppressionTargetType);
				Logger.InfoFormat("GetBeSuppressSoldierLevel HeroStarSuppression: selfStarLevel:{0}, targetStarLevel:{1}", subjStarLevel, objStarLevel);
				if (subjStarLevel > objStarLevel)
				{
					return 0;
				}
			}
			NumericValueDictionary targetNum = targetUnit.GetComponent<BattleUnitComp>().GetBattleNumericComp().NumericData;
			int maxSoldierLevel = targetFormulaAdapterComp.MaxSoldierLevel;
			return TroopUtils.GetSuppressSoldierLevel(!success, maxSoldierLevel, targetNum, targetMaxCombatPower, selfMaxCombatPower);
		}

		/// <summary>
		/// 目标可无视技能的英雄位置
		/// </summary>
		public HashSet<int> GetIgnoreHeroIndexes(long targetID)
		{
			// Returns the hero slots, 1 to 5, whose skills are ignored for this battle; the set is
			// empty when the target has no battle numerics. The same constant is used as
			// suppression type and as hero group for GetHeroStar.
			HashSet<int> ignoreHeroIndexes = new HashSet<int>();
			Unit targetUnit = GetSystem<UnitSystem>().GetUnit(targetID);
			NumericValueDictionary targetNum = targetUnit.GetComponent<BattleUnitComp>()?.GetBattleNumericComp()?.NumericData;
			NumericValueDictionary subjNum = GetComponent<BattleUnitComp>()?.GetBattleNumericComp()?.NumericData;
			if (targetNum == null) return ignoreHeroIndexes;
			const int heroStarSuppressionTargetType = 1042; // 英雄星级差压制
			long ignoreHeroLevelSubjData = subjNum?.GetHeroStarSuppressionByTargetType(heroStarSuppressionTargetType) ?? 0;
			bool checkIgnoreHero = true;
			FormulaAdapterComp targetFormulaAdapterComp = targetUnit.GetComponent<FormulaAdapterComp>();
			int targetStarLevel = targetFormulaAdapterComp.GetHeroStar(heroStarSuppressionTargetType);
    	 	int selfStarLevel = this.GetComponent<FormulaAdapterComp>().GetHeroStar(heroStarSuppressionTargetType);
			// With this unit's suppression numeric present, a star value strictly above the
			// target's blocks all ignores.
			if (ignoreHeroLevelSubjData > 0)
			{
				checkIgnoreHero = targetStarLevel >= selfStarLevel;
				Logger.InfoFormat("BattleStart targetStarLevel: {0}, selfStarLevel: {1}, checkIgnoreHero: {2}", targetStarLevel, selfStarLevel, checkIgnoreHero);
			}
			if (!checkIgnoreHero)
			{
				return ignoreHeroIndexes;
			}
			
			bool hasAbilityCheck = false;
			// When the target holds suppression and out-stars this unit, every flagged slot is
			// ignored whatever this unit's immunity. Otherwise a flagged slot is ignored only when
			// this unit has no immunity for it.
			if (targetNum.GetHeroStarSuppressionByTargetType(heroStarSuppressionTargetType) > 0)
			{
				// 对方星级高于我方时, 可以无视我方技能
				hasAbilityCheck = targetStarLevel > selfStarLevel;
			}

			for (int i = 1; i <= 5; i++)
			{
				if (targetNum.GetHeroNotUseSkillByTargetType(i) > 0)
				{
					if (hasAbilityCheck)
					{
						ignoreHeroIndexes.Add(i);
						Logger.InfoFormat("BattleStart SuppressionImmunity Ignore hero index {0} from target unit {1}", i, targetID);
					}
					else
					{
						long immunity = subjNum?.GetImmunityHeroNotUseSkillByTargetType(i) ?? 0;
						if (immunity <= 0)
						{
							ignoreHeroIndexes.Add(i);
						}
						Logger.InfoFormat("BattleStart Ignore hero index {0} from target unit {1}, immunityResult: {2}", i, targetID, immunity);
					}
				}
			}

			return ignoreHeroIndexes;
		}

		/// <summary>
		/// 更新士兵详细信息
		/// </summary>
		public void UpdateSoldierDetailInfo(MailTroopBattleExtraInfo battleExtraInfo, IReadOnlyList<long> troopIds, long mailUniqueID, List<TroopSoldierDetailInfo> detailInfos, bool success)
		{
		}

		/// <summary>
		/// 处理pvp战斗结果记录击杀数量
		/// </summary>
		/// <param name="battleType"></param>
		/// <param name="isWin"></param>
		/// <param name="seriousAndDeathSoldiers"></param>
		/// <param name="isAttacker"></param>
		/// <param name="isInvading"></param>
		/// <param name="isHunter"></param>
		public void HandlePvpKilledNums(TroopBattleType battleType, bool isWin, Dictionary<int, int> seriousAndDeathSoldiers, bool isAttacker = false, bool isInvading = false, bool isHunter = false)
		{
		}

		#endregion
		#region 联军数值计算
		/// <summary>
		/// 获取总载重
		/// </summary>
		/// <returns></returns>
		public long GetTotalLoadCapacity()
		{
			// For a rally, sums the load capacity of every listed unit that still exists;
			// otherwise returns the unit's own capacity.
			if (mRallyTroopIDs.Count > 0)
			{
				UnitSystem us = GetSystem<UnitSystem>();
				long allTroopLoadCapacity = 0;
				foreach (long id in mRallyTroopIDs)
				{
					Unit unit = us.GetUnit(id);
					if (unit != null)
					{
						allTroopLoadCapacity += unit.GetComponent<NumericComp>().LoadCapacity;
					}
				}

				return allTroopLoadCapacity;
			}

			return GetComponent<NumericComp>().LoadCapacity;
		}

		/// <summary>
		/// 联合军队损失分配
		/// </summary>
		/// <param name="totalDamage">本场战斗造成的真实伤害</param>
		/// <returns>玩家ID -> 伤害值</returns>
		public Dictionary<long, long> AllocateDamages(long totalDamage)
		{
			// Results are keyed by player id, so two troops of the same player leave only the
			// later troop's value. Troop shares are computed from totalDamage only while the cache
			// is empty, and later calls reuse them whatever total they pass. Without a rally, the
			// whole total goes to the master's player.
			Dictionary<long, long> result = new Dictionary<long, long>();
			if (mRallyTroopIDs.Count > 0)
			{
				if (mTroopDamages.Count == 0)
				{
					CalcTroopDamages(totalDamage);
				}

				UnitSystem us = GetSystem<UnitSystem>();
				foreach (var id in mRallyTroopIDs)
				{
					Unit unit = us.GetUnit(id);
					if (unit == null) continue;
					long playerID = unit.PlayerID;
					long damage = mTroopDamages.GetValueOrDefault(id);
					result[playerID] = damage;
				}
			}
			else
			{
				result[Master.PlayerID] = totalDamage;
			}

			return result;
		}

		/// <summary>
		/// 计算军队伤害
		/// </summary>
		public void CalcTroopDamages(long totalDamage)
		{
			// Spreads totalDamage over the rally troops in proportion to the power of their
			// healthy soldiers, weighted by how much damage each soldier type dealt per unit of
			// power. Without a rally, the master gets everything.
			mTroopDamages.Clear();
			if (mRallyTroopIDs.Count > 0)
			{
				BattleUnitComp battleUnitComp = GetComponent<BattleUnitComp>();
				Dictionary<int, double> soldierDamages = new Dictionary<int, double>(mSoldierDamages);
				NumericEffectType effectType = battleUnitComp.EffectType;
				// 计算各兵种实际造成伤害比例
				double ratio = 1.0d;
				// The ratio scales the recorded soldier damage to the given total. It stays 1 when
				// either value is 0 or less.
				double totalSoldierDamage = soldierDamages.Values.Sum();
				if (totalDamage > 0 && totalSoldierDamage > 0)
				{
					ratio = 1.0d * totalDamage / totalSoldierDamage;
				}
				foreach (var kv in mSoldierDamages)
				{
					// 兵种战力 = 兵种战力百分比 * 总战力
					long soldierPower = mPowerPercents.GetValueOrDefault(kv.Key) * mTotalPower / 10000L;
					if (soldierPower == 0)
					{
						soldierDamages[kv.Key] = 0;
					}
					else
					{
						soldierDamages[kv.Key] = ratio * kv.Value / soldierPower;
					}
				}

				long totalDamageTmp = totalDamage;

				NumericValueDictionary battleNum = battleUnitComp.GetBattleNumericComp().NumericData;
				foreach (var rallyID in mRallyTroopIDs)
				{
					Unit rallyUnit = GetSystem<UnitSystem>().GetUnit(rallyID);
					if (rallyUnit == null) continue;
					Dictionary<int, long> healthSoldiers;
					// Each troop's healthy soldiers are converted to power with this unit's battle
					// numerics and effect type, and the troop's damage is the sum of rate times
					// power over soldier types this unit recorded.
					TroopUtils.CalcSoldierPowers(rallyUnit.GetComponent<TroopComp>().HealthSoldiers, battleNum, effectType, out healthSoldiers);

					double damage = 0;
					foreach (var healthSoldier in healthSoldiers)
					{
						if (soldierDamages.TryGetValue(healthSoldier.Key, out double dmg))
						{
							damage += dmg * healthSoldier.Value;
						}
					}

					// The share is rounded up and clamped to what remains: with 10,000 left and
					// 12,345.2 computed, it becomes 10,000 and the loop stops. Troops after that
					// point get no entry.
					damage = Math.Max(Math.Min((long)Math.Ceiling(damage), totalDamage), 0);
					mTroopDamages[rallyID] = (long)damage;
					totalDamage -= (long)damage;
					if (totalDamage <= 0) break;
				}

				// Any part of a positive total that was not handed out is added to the master's
				// entry, so the entries add up to the total.
				long totalDamageTmp2 = mTroopDamages.Values.Sum();
				if (totalDamageTmp2 < totalDamageTmp)
				{
					mTroopDamages[Master.ID] = mTroopDamages.GetValueOrDefault(Master.ID) + totalDamageTmp - totalDamageTmp2;
				}
			}
			else
			{
				mTroopDamages[Master.ID] = totalDamage;
			}
		}
		public int GetHeroStar(int heroGroupID)
		{
			return mHeroStars.GetValueOrDefault(heroGroupID);
		}
		/// <summary>
		/// 受到兵种伤害提升比例
		/// </summary>
		public void CalcDamageTakenPctAdd(NumericValueDictionary numericData = null)
		{
			// Starts from 0 and adds, for each own soldier type, the taken-damage numeric for that
			// type weighted by its count share: 1000 on a share of 6000 adds 600. An empty mix
			// gives 0, and the battle numerics are used when no data is passed.
			BattleUnitComp battleUnitComp = GetComponent<BattleUnitComp>();
			numericData ??= battleUnitComp.GetBattleNumericComp().NumericData;
			mTakenDamageRate = 0;
			int attackerEffectType = (int)battleUnitComp.EffectType;
			foreach (var kv in mNumPercents)
			{
				int soldierType = kv.Key;
				long rate = SoldierConst.DamageTakenPctAddByTargetTypeNumericId(attackerEffectType, soldierType);
				mTakenDamageRate += (long)Math.Round(1.0d * numericData.GetAsLong(rate) * kv.Value / 10000d, AwayFromZero);
			}
		}
		#endregion
		#region 外敌入侵
		#region 战力计算
		/// <summary>
		/// 初始化联合巨舰战斗数值
		/// </summary>
		/// <param name="rallyTroopIDs"></param>
		public void InitUnionShipNumeric(List<long> rallyTroopIDs)
		{
			// Works like InitTroopNumeric, but soldiers, heroes and ship data come from
			// BattleUnitComp, and HP is set straight to the computed power. The rally list is not
			// given this unit and is sorted by power alone, highest first.
			mSoldierDamages.Clear();
			mTroopDamages.Clear();

			BattleUnitComp battleComp = GetComponent<BattleUnitComp>();
			mRallyTroopIDs.Clear();

			NumericComp numericComp = GetComponent<NumericComp>();
			NumericValueDictionary numericData = battleComp.GetBattleNumericComp().NumericData;
			IReadOnlyDictionary<int, int> baseSoldiers = battleComp.GetSoldiers();
			long allTroopPower = TroopUtils.CalcSoldierCombatPower(baseSoldiers, numericData, NumericEffectType.NONE, null, true);
			MailTroopBattleExtraInfo extraInfo = mMailBattleExtraInfo;
			// Union info is fetched only when the mail object has none, but its position is
			// refreshed on every call.
			extraInfo.unionInfo ??= GetSystem<UnionSystem>().GetUnionMailSummaryUnionInfo(Master.UnionID);
			mMailBattleExtraInfo.unionInfo.pos = new Vec3 { V3 = Master.Position };
			mMailBattleExtraInfo.totalTroop = new MailTroopInfo()
			{
				playerID = 0,
				power = allTroopPower
			};
			
			mHeroStars.Clear();
			foreach (var kv in battleComp.GetHeroDatas())
			{
				mMailBattleExtraInfo.totalTroop.heroDatas.Add(kv);
				CHeroCfg heroConf = CHero.I(kv.cfgID);
				if (heroConf != null)
				{
					int heroGroup = heroConf.HeroGroup;
					int newHeroStar = kv.starLevel;
					// Only the star level is stored here, not level * 6 + step as in
					// InitHeroStars.
					mHeroStars[heroGroup] = newHeroStar;
				}
			}

			mMailBattleExtraInfo.totalTroop.shipData = battleComp.GetShipData();
			if (rallyTroopIDs == null || rallyTroopIDs.Count == 0)
			{
				// Without a rally, RallyMaxHP and HP are both set to the computed power. The
				// shares then use the default numerics, the unit's own NumericComp.
				numericComp.RallyMaxHP = allTroopPower;
				numericComp.SetHp(allTroopPower);
				mMailBattleExtraInfo.totalPower = allTroopPower;
				mMailBattleExtraInfo.startPower = allTroopPower;
				// 初始化自身兵种
				InitSoldierPowerAndNumPercents(battleComp.GetSoldiers());
				return;
			} else
			{
				mRallyTroopIDs = new List<long>(rallyTroopIDs);
				UnitSystem us = GetSystem<UnitSystem>();
				mRallyTroopIDs.Sort((long a, long b) => ((us?.GetUnit(b)?.GetComponent<NumericComp>().MaxCombatPower).GetValueOrDefault())
						.CompareTo((us?.GetUnit(a)?.GetComponent<NumericComp>().MaxCombatPower).GetValueOrDefault()));
			}

			// Soldiers are merged by BattleUnitComp from the given rally ids, and their power
			// becomes both RallyMaxHP and current HP.
			baseSoldiers = battleComp.GetTroopSoldiers(rallyTroopIDs);
			MaxSoldierLevel = 0;
			foreach (var soldierIter in baseSoldiers)
			{
				CSoldierCfg soldier = CSoldier.I(soldierIter.Key);
				if (soldier != null && soldier.Level > MaxSoldierLevel)
				{
					MaxSoldierLevel = soldier.Level;
				}
			}

			allTroopPower = TroopUtils.CalcSoldierCombatPower(baseSoldiers, numericData, NumericEffectType.NONE, null, true);

			numericComp.RallyMaxHP = allTroopPower;
			numericComp.SetHp(allTroopPower);
			// 经过规则计算后的真实兵种参与战斗
			InitSoldierPowerAndNumPercents(baseSoldiers, numericData);
			mMailBattleExtraInfo.totalPower = allTroopPower;
			mMailBattleExtraInfo.startPower = allTroopPower;
		}

		public Dictionary<int, int> UpdateUnionShipSoldierDetailInfo(long mailUniqueID, List<TroopSoldierDetailInfo> detailInfos, List<TroopSoldierDetailInfo> troopSoldierDetailInfos)
		{
			return null;
		}

		public void RecoverUnionShipMinorSoldierCount()
		{
			// Recomputes RallyMaxHP from the soldiers of the current rally list without changing
			// HP.
			BattleUnitComp battleComp = GetComponent<BattleUnitComp>();
			NumericValueDictionary numericData = battleComp.GetBattleNumericComp().NumericData;
			IReadOnlyDictionary<int, int> baseSoldiers = battleComp.GetTroopSoldiers(mRallyTroopIDs);
			long allTroopPower = TroopUtils.CalcSoldierCombatPower(baseSoldiers, numericData, NumericEffectType.NONE, null, true);
			GetComponent<NumericComp>().RallyMaxHP = allTroopPower;
		}

		#endregion
		#region 野外战斗
		/// <summary>
		/// 计算防守(联合)巨舰战败结果.不含轻伤战力重新计算
		/// </summary>
		/// <returns>战斗结果，玩家损失战力系数，怪物损失战力系数</returns>
		public (BattleResult, long, long) CalcDefendUnionShipBattleResult(TroopBattleType battleType, List<long> attackerRallyIDs, long defenderID, List<long> defendRallyTroopIDs)
		{
			// The ship is set up first, its battle skills start with no skill list, and its HP and
			// power are captured. The attacker is then set up, counter bonuses are computed both
			// ways with each side's battle numerics, and the attacker's battle skills start. The
			// ship's BattleUnitComp supplies the damage factor. Missing skill components are
			// skipped. Returns the result, the ship's HP loss and the attacker's HP loss.
			HeroRecommendSceneType heroRecommendSceneType = HeroRecommendSceneType.None;
			int seed = RandomPoolUtils.GetRandomSeed();
			Unit unionShip = GetSystem<UnitSystem>().GetUnit(defenderID);
			FormulaAdapterComp defendFormulaAdapterComp = unionShip.GetComponent<FormulaAdapterComp>();
			defendFormulaAdapterComp.InitUnionShipNumeric(defendRallyTroopIDs);
			BattleUnitComp shipBattleComp = unionShip.GetComponent<BattleUnitComp>();
			SkillComp shipSkillComp = shipBattleComp.GetBattleSkillComp();
			shipSkillComp?.BattleStart(heroRecommendSceneType, Master.ID, seed, null, battleType, false);
			NumericComp defendNumericComp = unionShip.GetComponent<NumericComp>();
			long defendHp = defendNumericComp.HP;
			long defendMaxCombatPower = defendNumericComp.MaxCombatPower;
			NumericComp shipNumeric = shipBattleComp.GetBattleNumericComp();
			InitUnionShipNumeric(attackerRallyIDs);

			BattleUnitComp battleUnitComp = GetComponent<BattleUnitComp>();
			NumericValueDictionary battleNum = battleUnitComp.GetBattleNumericComp().NumericData;
			// 计算兵种克制加成
			defendFormulaAdapterComp.CalcDamageTakenPctAddToNumerics(SoldierNumPercents, shipNumeric.NumericData);
			CalcDamageTakenPctAddToNumerics(defendFormulaAdapterComp.SoldierNumPercents, battleNum);
			SkillComp shipAttackerSkillComp = battleUnitComp.GetBattleSkillComp();
			shipAttackerSkillComp?.BattleStart(heroRecommendSceneType, defenderID, seed, null, battleType, false);
			NumericComp attackerNumericComp = GetComponent<NumericComp>();
			long attackerHp = attackerNumericComp.HP;
			long attackerMaxCombatPower = attackerNumericComp.MaxCombatPower;
			long battleDamageFactor = unionShip.GetComponent<BattleUnitComp>().GetSeasonBattleDamageFactor();
			RecordReplayInfoStart(seed, unionShip.ID, battleType, heroRecommendSceneType, battleDamageFactor);
			int roundCount = 1;
			int maxBattleRoundCount = CConstCfg.Instance.BattleRoundMaxNum;
			for (; !UnionShipRoundBattle(roundCount, battleDamageFactor, unionShip, attackerMaxCombatPower, defendMaxCombatPower, shipAttackerSkillComp, shipSkillComp); ++roundCount)
			{
				if (roundCount >= maxBattleRoundCount) break;
			}

			bool isAttackerDie = attackerNumericComp.IsDie;
			bool isDefendDie = defendNumericComp.IsDie;
			BattleResult battleResult = TroopUtils.HandleAttackerBattleResult(isAttackerDie, isDefendDie);
			
			shipSkillComp?.BattleEnd();
			shipAttackerSkillComp?.BattleEnd();
			bool isWin = battleResult == BattleResult.Win;
			RecordReplayInfoEnd(isWin, attackerNumericComp.HP, defendNumericComp.HP, roundCount, defenderID);
			GetComponent<BattleUnitComp>()?.NotifyBattleEnd(isWin, defenderID);
			unionShip.GetComponent<BattleUnitComp>()?.NotifyBattleEnd(!isWin, Master.ID);
			long atkLostPower = attackerHp - attackerNumericComp.HP;
			long defLostPower = defendHp - defendNumericComp.HP;
			return (battleResult, defLostPower, atkLostPower);
		}

		/// <summary>
		/// 计算联合海盗战败结果.不含轻伤战力重新计算
		/// </summary>
		/// <returns>战斗结果，玩家损失战力系数，怪物损失战力系数</returns>
		public (BattleResult, long, long) CalcUnionPirateBattleResult(TroopBattleType battleType, List<long> attackerRallyIDs, long defenderID)
		{
			// 随机数
			int seed = RandomPoolUtils.GetRandomSeed();
			// The pirate keeps its existing numerics, and only the attacker's are rebuilt. Here
			// attackerSkillComp is the pirate unit's SkillComp, and attackerPirateSkillComp is
			// this unit's battle skill component. Each PreBattleStart runs only if that component
			// exists.
			Unit pirateUnit = GetSystem<UnitSystem>().GetUnit(defenderID);
			FormulaAdapterComp defendFormulaAdapterComp = pirateUnit.GetComponent<FormulaAdapterComp>();
			// 推荐场景
			HeroRecommendSceneType heroRecommendSceneType = HeroRecommendSceneType.None;
			// 找到所有技能效果，根据玩家当前战力获取目标相关触发的技能
			// 找到目标技能列表，根据目标当前战力获取自己相关触发的技能
			BattleUnitComp pirateBattleComp = pirateUnit.GetComponent<BattleUnitComp>();
			SkillComp pirateSkillComp = pirateBattleComp.GetBattleSkillComp();
			BattleUnitComp battleUnitComp = GetComponent<BattleUnitComp>();
			SkillComp attackerSkillComp = pirateUnit.GetComponent<SkillComp>();
			SkillComp attackerPirateSkillComp = battleUnitComp.GetBattleSkillComp();
			BattleContext attackerBattleContext = null;
			if (attackerPirateSkillComp != null)
			{
				PreBattleContext defendContext = new PreBattleContext() { targetID = pirateUnit.ID };
				attackerBattleContext = attackerPirateSkillComp.PreBattleStart(defendContext);
			}
			BattleContext defendContext1 = null;
			if (attackerSkillComp != null)
			{
				PreBattleContext attackerContext = new PreBattleContext() { targetID = Master.ID };
				defendContext1 = attackerSkillComp.PreBattleStart(attackerContext);
			}

			pirateSkillComp?.BattleStart(heroRecommendSceneType, Master.ID, seed, defendContext1?.skillIDs, battleType, false);
			NumericComp pirateNumericComp = pirateUnit.GetComponent<NumericComp>();
			long defendHp = pirateNumericComp.HP;
			long defendMaxCombatPower = pirateNumericComp.MaxCombatPower;

			NumericComp pirateNumeric = pirateBattleComp.GetBattleNumericComp();
			InitUnionShipNumeric(attackerRallyIDs);
			// 计算兵种克制加成
			NumericValueDictionary battleNum = battleUnitComp.GetBattleNumericComp().NumericData;
			defendFormulaAdapterComp.CalcDamageTakenPctAddToNumerics(SoldierNumPercents, pirateNumeric.NumericData);
			CalcDamageTakenPctAddToNumerics(defendFormulaAdapterComp.SoldierNumPercents, battleNum);

			attackerPirateSkillComp?.BattleStart(heroRecommendSceneType, defenderID, seed, attackerBattleContext?.skillIDs, battleType, false);
			NumericComp attackerNumericComp = GetComponent<NumericComp>();
			long attackerHp = attackerNumericComp.HP;
			long attackerMaxCombatPower = attackerNumericComp.MaxCombatPower;
			// The factor is fixed at 10000, the neutral value, so CalculateHurt does not scale
			// pirate battle damage.
			int battleDamageFactor = 10000;
			RecordReplayInfoStart(seed, pirateUnit.ID, battleType, heroRecommendSceneType, battleDamageFactor);
			int roundCount = 1;
			int maxBattleRoundCount = CConstCfg.Instance.BattleRoundMaxNum;
			for (; !UnionShipRoundBattle(roundCount, battleDamageFactor, pirateUnit, attackerMaxCombatPower, defendMaxCombatPower, attackerPirateSkillComp, pirateSkillComp); ++roundCount)
			{
				if (roundCount >= maxBattleRoundCount) break;
			}

			pirateSkillComp?.BattleEnd();
			attackerPirateSkillComp?.BattleEnd();
			bool isAttackerDie = attackerNumericComp.IsDie;
			bool isDefendDie = pirateNumericComp.IsDie;
			BattleResult battleResult = TroopUtils.HandleAttackerBattleResult(isAttackerDie, isDefendDie);
			bool isWin = battleResult == BattleResult.Win;
			// 0 is passed as the defender id, and only the attacker's BattleUnitComp is notified
			// of the end.
			RecordReplayInfoEnd(isWin, attackerNumericComp.HP, pirateNumericComp.HP, roundCount, 0);
			GetComponent<BattleUnitComp>()?.NotifyBattleEnd(isWin, defenderID);
			long atkLostPower = attackerHp - attackerNumericComp.HP;
			long defLostPower = defendHp - pirateNumericComp.HP;
			return (battleResult, defLostPower, atkLostPower);
		}

		/// <summary>
		/// Same flow as RoundBattle, but the skill components are passed in and may be null, the
		/// round cap is read from config, and a mutual death is decided by the max powers passed in
		/// rather than current values, with ties going to the defender. There is no monster rule
		/// that keeps the attacker alive.
		/// </summary>
		public bool UnionShipRoundBattle(int roundCount, long battleDamageFactor,
				Unit defenderUnit, long attackerMaxCombatPower, long defenderMaxCombatPower, SkillComp attackerSkillComp, SkillComp defenderSkillComp)
		{
			NumericComp attackerNumericComp = GetComponent<NumericComp>();
			bool attackerIsDie = attackerNumericComp.IsDie;
			NumericComp defenderNumericComp = defenderUnit.GetComponent<NumericComp>();
			bool defendIsDie = defenderNumericComp.IsDie;
			if (attackerIsDie || defendIsDie)
			{
				Logger.InfoFormat("UnionShipRoundBattle: attackerIsDie: {0}, defendIsDie: {1}", attackerIsDie, defendIsDie);
				return true;
			}
			int maxBattleRoundCount = CConstCfg.Instance.BattleRoundMaxNum;
			if (roundCount > maxBattleRoundCount)
			{
				return true;
			}
			
			//强制取胜技能
			long attackerPowerBiggerWin = attackerNumericComp.NumericData.PowerBiggerWin;
			long defenderPowerBiggerWin = defenderNumericComp.NumericData.PowerBiggerWin;
			if (attackerPowerBiggerWin > 0 || defenderPowerBiggerWin > 0)
			{
				Logger.InfoFormat("UnionShipRoundBattle PowerBiggerWin power:{0}, targetPower:{1}, PowerBiggerWin:{2}, targetPowerBiggerWin: {3}",
						attackerMaxCombatPower, defenderMaxCombatPower, attackerPowerBiggerWin, defenderPowerBiggerWin);
				if (attackerPowerBiggerWin > 0 && attackerMaxCombatPower > defenderMaxCombatPower)
				{
					//攻击方强制胜利
					SkillComp powerBiggerWinSkillComp = GetComponent<BattleUnitComp>().GetBattleSkillComp();
					if (powerBiggerWinSkillComp != null && powerBiggerWinSkillComp.HasPowerBiggerWinSkill())
					{
						Logger.Info("UnionShipRoundBattle PowerBiggerWin Attacker Win");
						defenderNumericComp.DirectlyChangeHp(defenderMaxCombatPower);
						powerBiggerWinSkillComp.UpdatePowerBiggerWinSkillCd();
						return true;
					}
				}
				if (defenderPowerBiggerWin > 0 && defenderMaxCombatPower > attackerMaxCombatPower)
				{
					//防守方强制胜利
					SkillComp powerBiggerWinSkillComp = defenderUnit.GetComponent<BattleUnitComp>().GetBattleSkillComp();
					if (powerBiggerWinSkillComp != null && powerBiggerWinSkillComp.HasPowerBiggerWinSkill())
					{
						Logger.Info("UnionShipRoundBattle PowerBiggerWin Defender Win");
						attackerNumericComp.DirectlyChangeHp(attackerMaxCombatPower);
						powerBiggerWinSkillComp.UpdatePowerBiggerWinSkillCd();
						return true;
					}
				}
			}
			
			float attackerHpPct = attackerMaxCombatPower == 0 ? 0.0f : 1.0f * attackerNumericComp.HP / attackerMaxCombatPower;
			// 技能刷新操作
			attackerSkillComp?.RoundStart(roundCount, attackerHpPct);

			float defenderHpPct = defenderMaxCombatPower == 0 ? 0.0f : 1.0f * defenderNumericComp.HP / defenderMaxCombatPower;
			// 技能刷新操作
			defenderSkillComp?.RoundStart(roundCount, defenderHpPct);

			// 造成伤害
			long attackerHurt = defenderUnit.GetComponent<FormulaAdapterComp>().CalculateHurt(Master.ID, roundCount, battleDamageFactor);
			long defenderHurt = CalculateHurt(defenderUnit.ID, roundCount, battleDamageFactor);
			RoundEndBattleContext context = new RoundEndBattleContext { targetID = defenderUnit.ID, roundCount = roundCount, battleDamageFactor = battleDamageFactor };
			// Skills may rewrite both damages by ref before HP changes. The defender's call swaps
			// their order and retargets the context to this unit.
			attackerSkillComp?.RoundEnd(ref attackerHurt, ref defenderHurt, context);

			context.targetID = Master.ID;
			defenderSkillComp?.RoundEnd(ref defenderHurt, ref attackerHurt, context);
			if (attackerHurt > 0)
			{
				long attackerCurHp = attackerNumericComp.DirectlyChangeHp(attackerHurt);
				attackerIsDie = attackerNumericComp.IsDie || attackerCurHp <= 0;
			}
			if (defenderHurt > 0)
			{
				long defendCurHp = defenderNumericComp.DirectlyChangeHp(defenderHurt);
				defendIsDie = defenderNumericComp.IsDie || defendCurHp <= 0;
			}

			// 两人都死亡时
			if (attackerIsDie && defendIsDie)
			{
				// 战力大者获胜
				long myMaxCombatPower = attackerMaxCombatPower;
				long enemyMaxCombatPower = defenderMaxCombatPower;
				// 战力相等，防守者胜
				if (enemyMaxCombatPower >= myMaxCombatPower)
				{
					defendIsDie = false;
					defenderNumericComp.HP = 1;
				}
				else
				{
					// 攻击者获胜
					attackerIsDie = false;
					attackerNumericComp.HP = 1;
				}
			}
			// 任意一方死亡即战斗结束
			bool isEnd = attackerIsDie || defendIsDie;
			return isEnd;
		}
		#endregion
		#endregion
	}
}
