/*
 * Holds the state of a troop being put together in the UI before it is sent: the ship, the heroes
 * by slot, and a count for each soldier ID. Changing the ship or the heroes recomputes the troop
 * capacity. The soldier selection is then adjusted by the change in capacity or rebuilt from
 * scratch. GenerateSoldiersShowIDs orders the candidate soldiers by the selected heroes' soldier
 * types; filling walks that list from the front and trimming walks it from the back.
 * SureCreateTroop packs the final state into CreateTroopData and passes it to the GetTroopData
 * callback. Virtual members let derived classes replace the soldier source, the capacity rules and
 * the flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon.Numeric;
using GameCommon.Const;
using GameCommon.Hero;
using GameCommon.Pool;
using GameCommon.Troop;
using GameCommon.Cfg;
using Logic;
using GARBEZO.Localization;
using UnityEngine;
using Sirenix.Utilities;
using GameCommon;

namespace UI
{
    public class UITroopCreateData : UITroopCreateDataBase
    {
        /// <summary>
        /// Receives the assembled CreateTroopData in SureCreateTroop; when it is null,
        /// SureCreateTroop returns true without building any data.
        /// </summary>
        public Action<CreateTroopData> GetTroopData;

        /// <summary>
        /// Upper bound applied at the end of CalcTroopCapacity; 0 means no bound.
        /// </summary>
        public int MaxSoldierCount { get; set; }

        /// <summary>
        /// Set by GenerateSoldiersShowIDs to the soldier type of the lowest-slot hero that lacks a
        /// recommend-scene skill; left unchanged when no type is found.
        /// </summary>
        public int FirstSortedSoldierType { get; set; }

        /// <summary>
        /// Config IDs that GenerateSelectHeroIDs places before the strongest heroes;
        /// CheckForceRecommendHero looks only at the first element enumerated.
        /// </summary>
        public HashSet<int> RecommendHeroCfgIds { get; } = new HashSet<int>();

        /// <summary>
        /// Candidate soldier IDs in priority order: filling takes from the front and trimming
        /// removes from the back.
        /// </summary>
        public List<int> CanSelectSoldierIDs { get; set; } = new List<int>();
        /// <summary>
        /// The same candidates grouped by soldier type, each group sorted with SoldierIDComparer;
        /// Fill(TroopTemplateData) spreads a type's share across its group.
        /// </summary>
        public Dictionary<int, List<int>> CanSelectSoldierIDsByType { get; set; } = new Dictionary<int, List<int>>();

        /// <summary>
        /// Soldier ID to selected count; fill and trim write the key before adjusting it, so
        /// entries with a count of 0 can remain.
        /// </summary>
        public Dictionary<int, int> SelectSoldiers { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// When true, a hero ID with no owned hero is treated as a hero config ID throughout
        /// selection and type sorting.
        /// </summary>
        public virtual bool IncludeCanTryOutHero => false;

        public virtual bool IncludeOtherNumeric => true;

        public float Distance { get; set; }

        public int SkillTriggerScene { get; set; }
        public int RecommendSoldierType { get; set; }

        public virtual bool IsNeedCheckHeroInTroop { get; set; } = true;

        public virtual bool IsForceRecommendHero { get; set; } = false;

        public int RecommendShipTermId { get; set; }

        public virtual int LimitHeroSoldierType { get; set; }

        public virtual HeroRecommendSceneType RecommendSceneType { get; set; }
        /// <summary>
        /// True when any selected hero has a skill for RecommendSceneType; set in
        /// GenerateSoldiersShowIDs.
        /// </summary>
        public bool HasRecommendHero { get; protected set; }

        public NumericEffectType EffectType { get; protected set; }

        public TargetInfoData Target { get; set; }

        public virtual bool IsNeedCheckShipInTroop { get; set; }

        public virtual bool ShowTroopRoad => false;
        public virtual bool NeedTime => false;
        public virtual bool NeedRecruit => false;
        public virtual bool NeedOneKey => true;

        /// <summary>
        /// Re-evaluated on every read, and passed into both the capacity and the power
        /// calculations.
        /// </summary>
        public virtual bool UseSeasonNumeric => G.Player.GetMeta<ExpdMeta>().CheckCanUseSeasonNumeric(RecommendSceneType, Target);

        public TroopCalcNumericExtraData ExtraData { get; set; }

        /// <summary>
        /// When false, injured heroes are skipped by GenerateSelectHeroIDs, stripped by
        /// SetSelectHeroIDs and rejected by SetSelectHeroID.
        /// </summary>
        public bool IncludeInInjured { get; set; } = false;

        public virtual bool IsAttack {  get { return true; } }
        public virtual TroopBattleType GetTroopBattleType()
        {
            return TroopBattleType.None;
        }
        public virtual bool NeedShip => true;
        public string TargetName { get; set; } = "";
        public IUnitConfigBase Cfg { get; set; }

        public long TargetPower { get; set; }
        public virtual string TipContent
        {
            get
            {
                return "";
            }
        }
        public virtual string BuffContent
        {
            get
            {
                return "";
            }
        }
        public int TaskId { get; set; }
        public long SceneId { get; set; }


		/// <summary>
		/// A TaskId of 0 or less means there is no task gate; otherwise the task must be completed,
		/// and tips controls whether the error code is shown.
		/// </summary>
		public bool CheckTask(bool tips)
		{
			if (TaskId > 0 && !G.Player.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(TaskId))
			{
                if (tips)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeTaskNotFinished);
                }
				return false;
			}
			return true;
		}

		/// <summary>
		/// Passes when the total across all soldier IDs is above 0, whichever IDs hold the count.
		/// </summary>
		public bool CheckSoldiersSum(bool tips = true)
        {
            bool check = SelectSoldiers.Values.Sum() > 0;
            if(!check && tips)
            {
                UIHelper.PopTips("Text_Troop_no_soldier_tip");
            }
            return check;
        }
        /// <summary>
        /// Looks only at whether the player has a free ship, not at the current selection.
        /// </summary>
        public bool CheckFreeTroop(bool tips = true)
        {
            bool check = G.Player.GetMeta<ShipMeta>().HaveFreeShip;
            if (!check && tips)
            {
                UIHelper.CheckErrorCode(ErrCode.ErrCodeTroopQueueFull, true);
            }
            return check;
        }

        /// <summary>
        /// Fails with the same tip in two cases: the player does not own the first recommended
        /// hero, or the owned hero's ID is not among the selected slots.
        /// </summary>
        public bool CheckForceRecommendHero(bool tips)
        {
            if(!IsForceRecommendHero)
            {
                return true;
            }
            int cfgId = RecommendHeroCfgIds.FirstOrDefault();
            var heroData = G.Player.GetMeta<HeroMeta>().GetHeroContainCfgID(cfgId);
            var name = CHero.I(cfgId)?.Name ?? "";
            if (heroData == null)
            {
                if (tips) UIHelper.PopTips(LocalizationMgr.Format("Text_Exclusive_Rally_Need_Hero", LocalizationMgr.Get(name)));
                return false;
            }
            long uid = heroData?.id ?? 0;
            bool check = SelectHeroIDs.Values.Contains(uid);
            if(!check && tips)
            { 
                UIHelper.PopTips(LocalizationMgr.Format("Text_Exclusive_Rally_Need_Hero", LocalizationMgr.Get(name)));
                
            }
            return check;
        }

        /// <summary>
        /// Picks the highest-level ship that CheckShipIsInTroop does not reject, or 0 when there is
        /// none; nothing changes when NeedShip is false.
        /// </summary>
        public virtual void SetCurShip()
        {
            if (NeedShip)
            {
                var shipMeta = G.Player.GetMeta<ShipMeta>();
                CurSelectShipID = shipMeta.GetHighLvShip(RecommendShipTermId, CheckShipIsInTroop)?.ID ?? 0;
            }
        }

        /// <summary>
        /// The result is cached in TargetPower. For a monster config it is computed once from its
        /// soldiers; any other config returns 0, and that 0 is not cached.
        /// </summary>
        public virtual long GetTargetPower()
        {
            if(TargetPower > 0)
            {
                return TargetPower;
            }
            var monsterCfg = Cfg as CUnitConfigMonsterCfg;
            if(monsterCfg != null)
            {
                TargetPower = TroopUtils.CalcMonsterSoldierCombatPower(monsterCfg.Soldiers);
                return TargetPower;
            }
            return 0;
        }
        /// <summary>
        /// Fills the ship's hero slots: usable recommended heroes first, then the strongest
        /// remaining heroes. For example, with 3 slots and 1 usable recommended hero, it asks
        /// GetStrongestHeroInfos for 2 more and excludes the one already chosen.
        /// </summary>
        public virtual void GenerateSelectHeroIDs()
        {
            var list = new List<long>();
            int count = GetCurHeroNum(CurSelectShipID);
            var heroMeta = G.Player.GetMeta<HeroMeta>();

            //先填充固定英雄
            if(RecommendHeroCfgIds != null && RecommendHeroCfgIds.Count > 0)
            {
                foreach (var cfgID in RecommendHeroCfgIds)
                {
                    var heroData = heroMeta.GetHeroWithCfgID(cfgID);

                    if(!IncludeInInjured && heroMeta.IsInjured(heroData?.id ?? 0))
                    {
                        continue;
                    }	
                    // In try-out mode a recommended hero the player does not own is kept by its
                    // config ID, and the in-troop check is not applied.
                    if (IncludeCanTryOutHero)
                    {
                        long uid = heroData?.id ?? cfgID;
                        list.Add(uid);
                    }
                    else if(heroData != null && !CheckHeroIsInTroop(heroData.id))
                    {
                        list.Add(heroData.id);
                    }
                    
                }
            }

            //再选取最强的英雄
            if (count - list.Count > 0)
            {
                (var longList, var intList) = heroMeta.GetStrongestHeroInfos(count - list.Count, RecommendSceneType,
                    list, RecommendSoldierType, CheckHeroIsInTroop, false);
                // Only the hero ID half of the returned tuple is used.
                list.AddRange(longList);
            }

            // Goes through the override, which strips injured heroes and regenerates the soldiers.
            SetSelectHeroIDs(list);
        }

        /// <summary>
        /// Slots are walked in ascending key order, so slot order sets type priority. A hero with a
        /// recommend-scene skill is left out of the order; its type is used only when no other hero
        /// adds one. Example: slot 0 is a recommend hero of type 2 and slot 1 is type 3, giving
        /// [3]; with only slot 0 filled, it gives [2].
        /// </summary>
        protected static void GenerateSortSoldiersTypes(
            Dictionary<int, long> selectHeroIDs, 
            List<int> sortedSoldierTypes, 
            out bool hasRecommendHero,
            bool includeCanTryOutHero,
            int recommendSceneType
        )
        {
            // The pooled list goes back to the pool when the method's scope ends.
            using var _ = ListPool<int>.Get(out var list);
            list.AddRange(selectHeroIDs.Keys);
            list.Sort();
            var heroMeta = G.Player.GetMeta<HeroMeta>();

            hasRecommendHero = false;
            int recommandType = -1;
            foreach (var key in list)
            {
                long heroID = selectHeroIDs[key];

                if (heroID <= 0)
                {
                    continue;
                }
                var heroData = heroMeta.GetHeroWithID(heroID);
                if (heroData == null && !includeCanTryOutHero)
                {
                    continue;
                }

                // A try-out hero that has no data uses its ID as the config ID.
                int cfgID = heroData?.cfgID ?? (int)heroID;
                CHeroCfg cfg = CHero.I(cfgID);
                if (cfg == null)
                {
                    continue;
                }
                int soldierType = heroData?.SoldierType ?? cfg.Soldier;

                if (heroMeta.IsContainRecommendSceneSkill(cfgID, recommendSceneType, null))
                {
                    hasRecommendHero = true;
                    // When several recommend heroes are present, the last one in slot order
                    // supplies the fallback type.
                    recommandType = soldierType;
                    continue;
                }

                if (!sortedSoldierTypes.Contains(soldierType))
                {
                    sortedSoldierTypes.Add(soldierType);
                }
            }

            // The fallback applies only to positive types, and only when no other hero contributed
            // a type.
            if (recommandType > 0 && sortedSoldierTypes.Count == 0)
            {
                sortedSoldierTypes.Add(recommandType);
            }
        }

        /// <summary>
        /// Clears the target dictionary and buckets the IDs by config type, skipping IDs that have
        /// no config; each bucket is then re-sorted, so order within a type follows
        /// SoldierIDComparer rather than the input order.
        /// </summary>
        protected static void GenerateCanSelectSoldierIDsByType(
            IReadOnlyCollection<int> canSelectSoldierIDs,
            Dictionary<int, List<int>> canSelectSoldierIDsByType)
        {
            canSelectSoldierIDsByType.Clear();

            foreach(int soldierId in canSelectSoldierIDs)
            {
                var cfg = CSoldier.I(soldierId);
                if(cfg == null)
                {
                    continue;
                }

                if(canSelectSoldierIDsByType.TryGetValue(cfg.Type, out var list))
                {
                    list.Add(soldierId);
                }
                else
                {
                    canSelectSoldierIDsByType[cfg.Type] = new List<int>() {soldierId};
                }
            }
            foreach(var kv in canSelectSoldierIDsByType)
            {
                kv.Value.Sort(SoldierConst.SoldierIDComparer);
            }
        }

        /// <summary>
        /// The order matters: hero types are computed first, then the candidate list is refilled,
        /// sorted by those types, and regrouped. The grouping must come after the sort and the
        /// refill.
        /// </summary>
        private void GenerateSoldiersShowIDs()
        {
            var sortedSoldierTypes = new List<int>();
            GenerateSortSoldiersTypes(
                SelectHeroIDs, 
                sortedSoldierTypes, 
                out var hasRecommendHero,
                IncludeCanTryOutHero, 
                (int)RecommendSceneType
            );
            HasRecommendHero = hasRecommendHero;
            if (sortedSoldierTypes.Count > 0)
            {
                FirstSortedSoldierType = sortedSoldierTypes[0];
            }

            CanSelectSoldierIDs.Clear();
            FillCanSelectSoldierIDs(CanSelectSoldierIDs);

            CanSelectSoldierIDs.Sort((a, b) => SoldierConst.SoldierIDComparer(a, b, sortedSoldierTypes));
            
            GenerateCanSelectSoldierIDsByType(CanSelectSoldierIDs, CanSelectSoldierIDsByType);
        }

        /// <summary>
        /// lastSoldierCapacity表示之前部队容量
        /// </summary>
        /// <param name="lastSoldierCapacity"></param>
        /// <param name="reselect">需要重新选择</param>
        public virtual void GenerateSelectSoldiers(int lastSoldierCapacity = 0, bool reselect = false)
        {
            // Capacity is read from the current selection, including any single-type bonus, before
            // the selection is cleared or regenerated.
            int troopCapacity = CurTroopCapacity();
            GenerateSoldiersShowIDs();
            // With no previous capacity, or when a reselect is asked for, the selection is rebuilt
            // from 0 up to the full capacity.
            if (lastSoldierCapacity <= 0 || reselect)
            {
                SelectSoldiers.Clear();
                lastSoldierCapacity = 0;
            }
            int curSoldierSum = SelectSoldiers.Values.Sum();

            // Growing capacity adds only the difference, from the front of the list. Example: last
            // 1000, now 1500, selected 1000 gives count = min(500, 500) = 500 to add. Equal
            // capacities fall through to the trim branch with nothing to remove.
            if(lastSoldierCapacity < troopCapacity)
            {
                int addCapacity = troopCapacity - lastSoldierCapacity;
                int count = Math.Min(troopCapacity - curSoldierSum, addCapacity);
                foreach (int soldierID in CanSelectSoldierIDs)
                {
                    int soldierSum = GetSoldierCount(soldierID);
                    int selectSum = SelectSoldiers.GetValueOrDefault(soldierID, 0);
                    // The key is written even when nothing is added, so every visited candidate
                    // gets an entry.
                    SelectSoldiers[soldierID] = selectSum;   
                    int added = Math.Min(soldierSum - selectSum, count);
                    if (added > 0)
                    {
                        count -= added;
                        SelectSoldiers[soldierID] += added;
                    }
                    if (count <= 0) break;
                }
            }
            else
            {
				int cutCapacity = lastSoldierCapacity - troopCapacity;
				// Trimming removes at most the capacity drop, from the back of the list. Example:
				// last 1500, now 1000, selected 1400 gives min(400, 500) = 400 to remove. If the
				// selection already fits, count is 0 or less and the loop stops after one pass.
				int count = Mathf.Min(curSoldierSum - troopCapacity, cutCapacity);
                for(int i= CanSelectSoldierIDs.Count -1; i >=0; i--)
                {
					int soldierID = CanSelectSoldierIDs[i];
					int selectSum = SelectSoldiers.GetValueOrDefault(soldierID, 0);
					SelectSoldiers[soldierID] = selectSum;
					int removed = Math.Min(selectSum, count);
					if (removed > 0)
					{
						SelectSoldiers[soldierID] -= removed;
						count -= removed;
					}
					if (count <= 0) break;
				}
			}
            
        }

        /// <summary>
        /// The base capacity comes from TroopMeta, which also reports extra capacity per soldier
        /// type. The extra is added only when every selected soldier with a positive count shares
        /// one type; MaxSoldierCount is applied after that. Example: base 1000, type 2 extra 200,
        /// all soldiers type 2 gives 1200, and a cap of 1100 makes it 1100. baseCapacity excludes
        /// both the extra and the cap.
        /// </summary>
        public int CalcTroopCapacity(out int baseCapacity)
        {
            int capacity = G.Player.GetMeta<TroopMeta>().GetTroopCapacity(
                SelectHeroIDs.Values, 
                CurSelectShipID,
                IncludeCanTryOutHero,
                EffectType,
                RecommendSceneType,
                out var extraCapacities,
                UseSeasonNumeric,
                ExtraData
            );
            baseCapacity = capacity;
            // Refreshed on each call so the per-type extras match the current heroes and ship.
            SoldierTypeExtraCapacities.Clear();
            foreach(var kv in extraCapacities)
            {
                SoldierTypeExtraCapacities[kv.Key] = kv.Value;
            }

            var soldierTypes = new List<int>();
            foreach(var kv in SelectSoldiers)
            {
                int soldierID = kv.Key;
                if(kv.Value <= 0)
                {
                    continue;
                }
                var soldierCfg = CSoldier.I(soldierID);
                if(soldierCfg == null)
                {
                    continue;
                }
                int soldierType = soldierCfg.Type;
                if(!soldierTypes.Contains(soldierType))
                {
                    soldierTypes.Add(soldierType);
                }
            }
            if (soldierTypes.Count == 1)
            {
                capacity += SoldierTypeExtraCapacities.GetValueOrDefault(soldierTypes[0]);
            }

            if (MaxSoldierCount != 0)
            {
                return Math.Min(capacity, MaxSoldierCount);
            }
            
            return capacity;
        }

        /// <summary>
        /// Virtual so derived classes can change the capacity that fill, trim and percentages are
        /// measured against; MaxTroopCapacity defaults to the same value.
        /// </summary>
        public virtual int CurTroopCapacity()
        {
            return CalcTroopCapacity(out _);
        }

        public virtual int MaxTroopCapacity()
        {
            return CurTroopCapacity();
        }

        /// <summary>
        /// The amount available for selection; filling never selects more than this for an ID.
        /// </summary>
        public virtual int GetSoldierCount(int soldierID)
        {
            return G.Player.GetMeta<SoldierMeta>().GetSoldierCount(soldierID);
        }

        /// <summary>
        /// Appends every key in SoldierMeta's soldier info; it does not clear idList, so callers
        /// clear it first.
        /// </summary>
        public virtual void FillCanSelectSoldierIDs(List<int> idList)
        {
            G.Player.GetMeta<SoldierMeta>().GetSoldierInfo().ForEach(kv =>
            {
                idList.Add(kv.Key);
            });
        }

        public virtual long CurPower()
        {
            return G.Player.GetMeta<TroopMeta>().CalcTroopCombatPower(
                SelectHeroIDs.Values, 
                SelectSoldiers,
                CurSelectShipID,
                SkillTriggerScene,
                RecommendSceneType,
                IncludeCanTryOutHero,
                IncludeOtherNumeric,
                UseSeasonNumeric,
                ExtraData
            );
        }

        public long CurLoadCapacity()
        {
            return G.Player.GetMeta<TroopMeta>().GetTroopLoadCapacity(SelectSoldiers, CurSelectShipID);
        }

        public virtual long GetArriveDuration()
        {
            return 0;
        }

        /// <summary>
        /// The one-key action brings the total to capacity without clearing the selection: it trims
        /// from the back when over and tops up from the front when under. Example: capacity 1000
        /// and 800 selected, where the first candidate owns 500 with 300 already selected, adds
        /// min(200, 200) = 200.
        /// </summary>
        public void OnKeySelectSoldiers()
        {
            int troopCapacity = CurTroopCapacity();
            int selectSum = SelectSoldiers.Values.Sum();
            if (selectSum > troopCapacity)
            {
                for (int i = CanSelectSoldierIDs.Count - 1; i >= 0; i--)
                {
                    int soldierID = CanSelectSoldierIDs[i];
                    int minus = Math.Min(SelectSoldiers.GetValueOrDefault(soldierID, 0), selectSum - troopCapacity); // 需要减少的兵力
                    if (minus > 0)
                    {
                        SelectSoldiers[soldierID] -= minus;
                        selectSum -= minus;
                    }

                    if (selectSum <= troopCapacity) break;
                }
            }
            else if (selectSum < troopCapacity)
            {
                for (int i = 0; i < CanSelectSoldierIDs.Count; i++)
                {
                    int soldierID = CanSelectSoldierIDs[i];
                    int hasSelectSoldierCount = SelectSoldiers.GetValueOrDefault(soldierID, 0);
                    int minus = Math.Min(GetSoldierCount(soldierID) - hasSelectSoldierCount, troopCapacity - selectSum); // 尝试增加的兵力
                    if(minus > 0)
                    {
                        int count = SelectSoldiers.GetValueOrDefault(soldierID, 0);
                        SelectSoldiers[soldierID] = count + minus;
                        selectSum += minus;
                    }
                    if (selectSum >= troopCapacity) break;
                }
            }
        }

        /// <summary>
        /// Capacity is captured before the base switches ship, so the final GenerateSelectSoldiers
        /// adjusts by the capacity change. Heroes are regenerated because the slot count depends on
        /// the ship.
        /// </summary>
        public override void OnSelectShipEvent(int shpId)
        {
            if (shpId != CurSelectShipID)
            {
                int capacity = CurTroopCapacity();
                base.OnSelectShipEvent(shpId);
                GenerateSelectHeroIDs();
                GenerateSelectSoldiers(capacity);
            }
        }

        /// <summary>
        /// Strips injured heroes from the caller's list in place. It then compares the main hero
        /// before and after the change: slot 0, or slot 1 when the current slot-0 hero has a
        /// recommend-scene skill. A changed main hero makes the soldiers be reselected from
        /// scratch. Example: old {0: A (recommend), 1: B}, new [A, C] compares B with C, so the
        /// soldiers are reselected.
        /// </summary>
        public override void SetSelectHeroIDs(List<long> list)
        {
            // Read before the base replaces the heroes, so the soldier adjustment works from the
            // old capacity.
            int capacity = CurTroopCapacity();

            int listCount = list.Count;
            var heroMeta = G.Player.GetMeta<HeroMeta>();
            if (!IncludeInInjured)
            {
                for (int i = listCount - 1; i >= 0; i--)
                {
                    long heroId = list[i];
                    if (heroId > 0 && heroMeta.IsInjured(heroId))
                    {
                        list.Remove(heroId);
                    }
                }
            }
            listCount = list.Count;


            long mainHeroID = SelectHeroIDs.GetValueOrDefault(0, 0);
            long tmpHeroID = listCount > 0 ? list[0] : 0;
            if(this.RecommendSceneType != HeroRecommendSceneType.None)
            {
                if (mainHeroID > 0)
                {
                    var heroData = heroMeta.GetHeroWithID(mainHeroID);
                    if (heroData == null && IncludeCanTryOutHero)
                    {
                        // In try-out mode an ID that is not owned is looked up as a config ID, so
                        // the skill check still has hero data.
                        heroData = HeroUtils.GetMaxHeroData((int)mainHeroID, true);
                    }
                    if (heroData != null && heroMeta.IsContainRecommendSceneSkill(heroData.cfgID, (int)this.RecommendSceneType, null))
                    {
                        mainHeroID = SelectHeroIDs.GetValueOrDefault(1, 0);
                        tmpHeroID = listCount > 1 ? list[1] : 0;
                    }
                }
            }
            
            
            base.SetSelectHeroIDs(list);
            GenerateSelectSoldiers(capacity, tmpHeroID != mainHeroID);
        }

        /// <summary>
        /// An injured hero is rejected before any state changes; otherwise the soldiers are
        /// adjusted by the capacity change and never reselected.
        /// </summary>
        public override ErrorCode SetSelectHeroID(int index, long heroID)
        {
            if(!IncludeInInjured)
            {
                var heroMeta = G.Player.GetMeta<HeroMeta>();
                if(heroMeta.IsInjured(heroID))
                {
                    return ErrCode.ErrCodeHeroNotInjured;
                }
            }
            
            int capacity = CurTroopCapacity();
            base.SetSelectHeroID(index, heroID);
            GenerateSelectSoldiers(capacity);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Rebuilds soldierTypePer as each type's share of capacity, rounded to whole percent. When
        /// the selection exactly fills capacity, the rounding drift goes to the largest share (the
        /// first found on a tie). Example: capacity 300 at 100/100/100 gives 33 each, summing to
        /// 99, so one type becomes 34.
        /// </summary>
        public void CalculateSoldierTypePer()
        {
            soldierTypePer.Clear();
            int capacity = CurTroopCapacity();
            using var _ = DictionaryPool<int, int>.Get(out var soldierSums);
            foreach(var kv in SelectSoldiers)
            {
                var cfg = CSoldier.I(kv.Key);
                if(cfg == null)
                {
                    continue;
                }
                int type = cfg.Type;
                soldierSums[type] = soldierSums.GetValueOrDefault(type, 0) + kv.Value;
            }

            int sum = 0;
            int selSum = 0;
            foreach(var kv in soldierSums)
            {
                selSum += kv.Value;
                int per = Mathf.RoundToInt(kv.Value * 100 / (float)capacity);
                sum += per;
                soldierTypePer[kv.Key] = per;
            }
            if(selSum == capacity && sum != 100)
            {
                int maxPer = soldierTypePer.Max(kv => kv.Value);
                var maxKv = soldierTypePer.First(kv => kv.Value == maxPer);
                int key = maxKv.Key;
                soldierTypePer[key] += 100 - sum;
            }
        }

        /// <summary>
        /// Applies a template as far as it can and returns the last problem met. A busy ship is
        /// replaced by the best free ship; heroes are added until the first busy hero, which stops
        /// the loop. Soldiers follow the template's per-type percentages.
        /// </summary>
        public ErrorCode Fill(TroopTemplateData data)
        {
            if(data == null)
            {
                return ErrCode.ErrCodeTroopTemplateNotExist;
            }

            var errorCode = ErrCodeCommon.ErrCodeSuccess;

            if (CheckShipIsInTroop(data.shipID))
            {
                errorCode = ErrCode.ErrCodeShipInTroop;
                CurSelectShipID = G.Player.GetMeta<ShipMeta>().GetHighLvShip(RecommendShipTermId, CheckShipIsInTroop)?.ID ?? 0;
            }
            else
            {
                CurSelectShipID = data.shipID;
            }
            ClearSelectHeroIDs();
            foreach(var kv in data.heroIDs)
            {
                if (kv.Value > 0)
                {
                    if (CheckHeroIsInTroop(kv.Value))
                    {
                        errorCode = ErrCode.ErrCodeHeroInTroop;
                        break;
                    }
                    AddSelectHeroIDs(kv.Key, kv.Value);
                }
            }

            GenerateSoldiersShowIDs();
            SelectSoldiers.Clear();
            // Read after SelectSoldiers is cleared, so the single-type extra capacity is not
            // included.
            int troopCapacity = CurTroopCapacity();
            foreach(var kv in data.soldierTypePer)
            {
                // Example: capacity 1000 and type 1 at 40% gives 400. Candidates owning 250 and
                // 300 receive 250, then 150.
                int num = Mathf.RoundToInt(troopCapacity * (kv.Value / 100.0f));
                if (CanSelectSoldierIDsByType.TryGetValue(kv.Key, out var typeList))
                {
                    int cur = 0;
                    for (int i = 0; i < typeList.Count; i++)
                    {
                        int itr = typeList[i];
                        int itrNum = GetSoldierCount(itr);
                        if (itrNum + cur >= num)
                        {
                            SelectSoldiers[itr] = num - cur;
                            cur = num;
                            break;
                        }
                        else
                        {
                            SelectSoldiers[itr] = itrNum;
                            cur += itrNum;
                        }
                    }
                }
            }
            // A shortfall replaces any earlier error code, because it is assigned last.
            if (troopCapacity > SelectSoldiers.Values.Sum())
            {
                errorCode = ErrCode.ErrCodeTroopSoldierNotEnough;
            }

            onRefresh?.Invoke();
            return errorCode;
        }
        /// <summary>
        /// Slots are taken from list indices without busy or injury checks, and the soldiers are
        /// rebuilt from scratch because lastSoldierCapacity defaults to 0.
        /// </summary>
        public void Fill(int shipId, List<long> heroIds)
        {
            CurSelectShipID = shipId;
            ClearSelectHeroIDs();
            for (int i = 0; i < heroIds.Count; i++)
            {
                AddSelectHeroIDs(i, heroIds[i]);
            }
            GenerateSoldiersShowIDs();
            GenerateSelectSoldiers();
            onRefresh?.Invoke();
        }

        /// <summary>
        /// Empty slots (ID 0 or less) are dropped from the hero list. The SelectSoldiers dictionary
        /// itself is assigned to the data, so later edits to the selection show through. Returns
        /// true in either path.
        /// </summary>
        public virtual bool SureCreateTroop(bool tips)
        {
            if(GetTroopData == null)
            {
                return true;
            }

            var list = SelectHeroIDs.Values.Where(heroID => heroID > 0).ToList();
            var troopData = new CreateTroopData()
            {
                shipID = CurSelectShipID,
                soldiers = SelectSoldiers,
                heroIDs = list,
                recommendSceneType = RecommendSceneType,
                effectType = EffectType,
                distance = Distance
            };
            GetTroopData?.Invoke(troopData);
            return true;
        }
    }
}
