/*
 * Keeps a map unit's numeric attributes, such as HP, max HP, rally max HP, capacities and explore
 * values, and turns their changes into unit behaviour. Affix and map data go into a NumericHandler
 * as changes under string source keys; old entries are removed first without recalculation, then
 * each batch is recalculated once. The handler reports results through OnNumericChanged, which
 * updates the cached dictionaries and fires the NumericWatcher methods below, while server
 * notifications write into NumericData directly. Call order matters: InitFromData creates
 * NumericData, InitNumericHandler builds a handler for hero troops only, EnterScene recalculates
 * initial overrides and refills HP, and ExitScene destroys the handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DataModel;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Numeric;
using GameCommon.Pool;
using GameEvent;

namespace Map
{
    /// <summary>
    /// 玩法数值逻辑
    /// </summary>
    [Order(-489), Name("NumericComp")]
    public sealed class NumericComp : UnitComp, INumericOwner, INumericComp
    {
        // 数值处理器
        private NumericHandler mHandler;
        // NumericData模型
        private NumericData mData;
        // 数值相关数据
        private Dictionary<long, long> mAttrs;

        /// <summary>
        /// Newest value of each attribute the handler reports, written in OnNumericChanged next to
        /// mAttrs.
        /// </summary>
        private Dictionary<long, long> mUpdateAttrs = new Dictionary<long, long>();

        // 前端初始数值（用于反序列化使用）
        private Dictionary<long, long> mInitAttrs = new Dictionary<long, long>();

        public long GetNumericInitVal(long numericType)
        {
            // A per-unit override from SetInitAttr wins; otherwise the shared default from
            // NumericUtils is used.
            return mInitAttrs.TryGetValue(numericType, out var val) ? val : NumericUtils.GetNumericInitVal(numericType);
        }
        
        public void ReCalcInitNumerics()
        {
            if (mHandler == null)
                return;
            
            // Without a handler nothing is recalculated. The set merges overridden initial
            // attributes with NumericRelation.RelateAttrs, so an attribute in both is recalculated
            // only once.
            using var recyleHashSet = HashSetPool<long>.Get(out var hashSet);
            hashSet.UnionWith(mInitAttrs.Keys);
            hashSet.UnionWith(NumericRelation.RelateAttrs);
            if (hashSet.Count == 0)
                return;
            mHandler.ReCalcNumerics(hashSet, true);
        }

        /// <summary>
        /// 主要服务端创建IUnit时，直接通过MapNumericData初始化数值
        /// 使用它需要注意，不是所有的IUnit都需要初始化数值，所以这里不在PostInit时去调度它
        /// </summary>
        /// <param name="mapNumericDatas"></param>
        public void InitNumericData(Dictionary<string, alteria.MapNumericData> mapNumericDatas)
        {
            // Only the attribute dictionaries go to the handler, keyed by each entry's dictionary
            // key; the sourceKey field inside each MapNumericData is not read here.
            if (mHandler == null || mapNumericDatas == null || mapNumericDatas.Count == 0)
                return;
            using var recyleDic = DictionaryPool<string, Dictionary<long, long>>.Get(out var tmpDic);
            foreach (var info in mapNumericDatas)
            {
                tmpDic[info.Key] = info.Value.attrVals;
            }
            mHandler.InitFromData(tmpDic);
        }

        public void UpdateAffixChanges<T>(string sourceKey, IReadOnlyDictionary<int, T> affixInfos) where T : struct, IConvertible
        {
            // Full-replace form: the source's earlier changes are dropped before the new affixes
            // are added.
            UpdateAffixDeltaChanges(sourceKey, affixInfos, false);
        }
        
        public void UpdateAffixChanges<T>(
            NumericChangeSourceType sourceType, long sourceID, IReadOnlyDictionary<int, T> affixInfos)
            where T : struct, IConvertible
        {
            UpdateAffixDeltaChanges(sourceType, sourceID, affixInfos, false);
        }
        
        public void UpdateAffixDeltaChanges<T>(
            NumericChangeSourceType sourceType, long sourceID, IReadOnlyDictionary<int, T> affixInfos, bool isDeltaUpdate = true)
            where T : struct, IConvertible
        {
            // The source key is built from type and ID, so this overload and the string overload
            // address the same entries.
            var sourceKey = NumericUtils.GetSourceKey(sourceType, sourceID);
            UpdateAffixDeltaChanges(sourceKey, affixInfos, isDeltaUpdate);
        }

        public void UpdateAffixDeltaChanges<T>(string sourceKey, IReadOnlyDictionary<int, T> affixInfos, bool isDeltaUpdate = true)
            where T : struct, IConvertible
        {
            if (mHandler == null)
                return;
            using var recyleHashSet = HashSetPool<long>.Get(out var changedAttrSet);
            // In a full replace, the attributes touched by the old changes are collected so they
            // are still recalculated when the new affix list no longer names them.
            if (!isDeltaUpdate)
            {
                changedAttrSet.UnionWith(RemoveSourceChange(sourceKey, false));
            }
            foreach (var kvp in affixInfos)
            {
                var affixID = kvp.Key;
                var cfg = CBuffTemplate.I(affixID);
                // A missing affix config is logged and skipped; the remaining affixes are still
                // applied.
                if (cfg == null)
                {
                    Logger.ErrorFormat("SourceKey {1} AffixID {0} not existed", affixID, sourceKey);
                    continue;
                }
                var numericType = cfg.AttrID;
                // Affixes that carry an attribute cap are rejected on the map and contribute
                // nothing.
                if (cfg.AttrMaxLimit > 0)
                {
                    Logger.ErrorFormat("Map not support AffixID {0} AttrMaxLimit", affixID);
                    continue;
                }

                // The base AttrID is what gets recalculated, while the value is stored under the
                // type that GetNewNumericType derives from AttrID and AffixCalcType.
                changedAttrSet.Add(numericType);
                // IConvertible allows any numeric struct as the value; for example an int value of
                // 150 becomes 150L.
                var val = kvp.Value.ToInt64(null);
                var newNumericType = NumericUtils.GetNewNumericType(cfg.AttrID, cfg.AffixCalcType);
                mHandler.AddSourceChange(sourceKey, newNumericType, val);
            }
            
            // One recalculation after all affixes, so watchers see the final values once instead
            // of once per affix.
            mHandler.ReCalcNumerics(changedAttrSet, true);
        }
        
        public void UpdateMapNumericDatas(List<alteria.MapNumericData> mapNumericDatas)
        {
            if (mHandler == null)
                return;
            using var recyleHashSet = HashSetPool<long>.Get(out var changedAttrSet);
            foreach (var info in mapNumericDatas)
            {
                var sourceKey = info.sourceKey;
                var attrVals = info.attrVals;
                // Each entry replaces its source's earlier changes; removal skips recalculation so
                // everything is recalculated together after the loop.
                changedAttrSet.UnionWith(RemoveSourceChange(sourceKey, false));
                foreach (var kv in attrVals)
                {
                    var numericType = kv.Key;
                    var val = kv.Value;
                    var changedAttr = mHandler.AddSourceChange(sourceKey, numericType, val);
                    // A result of -1 means AddSourceChange reported no attribute, so nothing is
                    // queued for recalculation.
                    if (changedAttr != -1)
                    {
                        changedAttrSet.Add(changedAttr);
                    }
                }
            }
            mHandler.ReCalcNumerics(changedAttrSet, true);
        }
        
        /// <summary>
        /// Single-entry form of UpdateMapNumericDatas with the same remove, add and recalculate
        /// steps.
        /// </summary>
        public void UpdateMapNumericData(alteria.MapNumericData mapNumericData)
        {
            if (mHandler == null)
                return;
            using var recyleHashSet = HashSetPool<long>.Get(out var changedAttrSet);
            {
                var sourceKey = mapNumericData.sourceKey;
                var attrVals = mapNumericData.attrVals;
                changedAttrSet.UnionWith(RemoveSourceChange(sourceKey, false));
                foreach (var kv in attrVals)
                {
                    var numericType = kv.Key;
                    var val = kv.Value;
                    var changedAttr = mHandler.AddSourceChange(sourceKey, numericType, val);
                    if (changedAttr != -1)
                    {
                        changedAttrSet.Add(changedAttr);
                    }
                }
                
                mHandler.ReCalcNumerics(changedAttrSet, true);
            }
        }
        
        // remove
        public HashSet<long> RemoveSourceChange(string sourceKey, bool recalc = true)
        {
            // Returns an empty set rather than null without a handler, so callers can pass the
            // result straight to UnionWith.
            if (mHandler == null)
                return new HashSet<long>();
            return mHandler.RemoveSourceChange(sourceKey, recalc);
        }
        
        public HashSet<long> RemoveSourceChange(NumericChangeSourceType sourceType, long sourceID, bool recalc = true)
        {
            if (mHandler == null)
                return new HashSet<long>();
            var sourceKey = NumericUtils.GetSourceKey(sourceType, sourceID);
            return RemoveSourceChange(sourceKey, recalc);
        }

        public HashSet<long> RemoveSourceChanges(IReadOnlyList<string> sourceKeys, bool recalc = true)
        {
            if (mHandler == null)
                return new HashSet<long>();
            
            var changedAttrSet = new HashSet<long>();
            foreach (var sourceKey in sourceKeys)
            {
                // Each key is removed without recalculation. The union of affected attributes is
                // recalculated once when recalc is true, and it is returned either way.
                changedAttrSet.UnionWith(mHandler.RemoveSourceChange(sourceKey, false));
            }
                
            if (recalc)
                mHandler.ReCalcNumerics(changedAttrSet, true);

            return changedAttrSet;
        }
        
        public HashSet<long> RemoveSourceChangesBySourceType(NumericChangeSourceType sourceType, bool recalc = true)
        {
            if (mHandler == null)
                return new HashSet<long>();
            // Every source key the handler holds for this source type is removed as one batch.
            var sourceKeys = mHandler.GetSourceKeysBySourceType(sourceType);
            return RemoveSourceChanges(sourceKeys, recalc);
        }
        
        public HashSet<long> RemoveSourceChanges(NumericChangeSourceType sourceType, HashSet<long> sourceIDs, bool recalc = true)
        {
            if (mHandler == null)
                return new HashSet<long>();
         
            // The list is sized to the ID count, since each ID yields exactly one key.
            var sourceKeys = new List<string>(sourceIDs.Count);
            sourceKeys.AddRange(sourceIDs.Select(sourceID => NumericUtils.GetSourceKey(sourceType, sourceID)));
            return RemoveSourceChanges(sourceKeys, recalc);
        }

        /// <summary>
        /// Because of Conditional, calls to this method are compiled out unless _SERVERLOGIC_ is
        /// defined; the body is empty.
        /// </summary>
        [Conditional("_SERVERLOGIC_")]
        private void UpdateNumericChangeInfo()
        {
        }

        [MsgHandler(MsgScopeType.Local)]
        private void OnUpdateNumericInfosNtf(alteria.UpdateNumericInfosNtf ntf)
        {
            // Server-sent values go straight into NumericData.numericAttrs, bypassing the handler
            // and its source changes.
            var attrs = mData.numericAttrs;
            foreach (var kv in ntf.attrs)
            {
                var oldValue = attrs.GetAsLong(kv.Key);
                attrs[kv.Key] = kv.Value;
                // Only real changes raise the event and the watcher dispatch; an equal value is
                // rewritten silently.
                if (oldValue != kv.Value)
                {
                    EventMgr.I.FireEvent(TEventType.NumericUpdate, new NumericChange()
                    {
                        UnitID = Master.ID,
                        NumericType = kv.Key,
                        Old = oldValue,
                        New = kv.Value
                    });
                    NumericDispatcher.Dispatch(Master, kv.Key, oldValue, kv.Value);
                }
            }
        }

        public void InitNumericHandler()
        {
            // Idempotent: a second call keeps the existing handler and its single subscription.
            if (mHandler != null)
                return;
            
            // Only hero troops get a handler, so every handler-based method above returns early
            // for other unit types.
            if (Master.UnitType != (uint)alteria.UnitType.kUnitTypeHeroTroop)
                return;

            // The handler is built from mData as it is at this moment, so InitFromData has to run
            // first.
            mHandler = new NumericHandler(new ComponentProviderNumericOwner(Master, "NumericComp"), mData);
            mHandler.OnNumericChanged += OnNumericChanged;
        }

        private void DeInitNumericHandler()
        {
            // Destroy first, then null, so a later InitNumericHandler creates a fresh handler.
            mHandler?.Destroy();
            mHandler = null;
        }

        private void OnNumericChanged(long numericType, long oldValue, long newValue, bool isFinal)
        {
            // Watcher dispatch and the damage-taken recalculation run only for final values, but
            // the cached dictionaries below are updated for every report.
            if (isFinal)
            {
                NumericDispatcher.Dispatch(Master, numericType, oldValue, newValue);
                if (SoldierConst.DamagePctAddTos.Contains(numericType))
                {
                    NotifyReCalcDamageTakenPctAddToNumerics();
                }
            }
            mAttrs[numericType] = newValue;
            mUpdateAttrs[numericType] = newValue;
        }
        
        public void SetInitAttr(long numericType, long val)
        {
            // Takes effect at the next EnterScene or ReCalcInitNumerics; it does not recalculate
            // by itself.
            mInitAttrs[numericType] = val;
        }
        
        public override void InitFromData(alteria.UnitInfo unitInfo)
        {
            // mData is replaced with a new NumericData built from the unit's attrs.
            mAttrs = unitInfo.attrs;
            mData = new NumericData();
            mData.InitNumericAttrs(mAttrs);
        }

        public override void PostInit()
        {
            base.PostInit();
        }

        public override void EnterScene()
        {
            base.EnterScene();
            // Attributes with initial overrides are recalculated on entering the scene.
            if (mInitAttrs.Count > 0 && mHandler != null)
            {
                mHandler?.ReCalcNumerics(mInitAttrs.Keys, true);
            }

            // A unit entering with zero HP is filled to MaxCombatPower; for example, RallyMaxHP 0
            // and MaxHP 5000 give HP 5000.
            if (HP == 0)
                HP = MaxCombatPower;
        }
        
        public override void ExitScene()
        {
            DeInitNumericHandler();
            // The handler is torn down before the base exit, and a re-entry needs another
            // InitNumericHandler call.
            base.ExitScene();
        }

        public long DirectlyChangeHp(long damage)
        {
            // Non-combat monsters, with Power -1, keep their HP and return the full damage as if
            // it had been applied.
            if (Master.UnitType == (uint)alteria.UnitType.kUnitTypeMonster)
            {
                var monsterCfg = CUnitConfigMonster.I(Master.TypeID);
                //不可战斗的怪物不调整血量
                if (monsterCfg.Power == -1)
                    return damage;
            }
            
            if (HP <= 0) return 0;

            // Damage is clamped to the remaining HP: HP 200 and damage 300 leave HP 0 and return
            // 200. A negative damage passes Min unchanged and raises HP. No death handling runs
            // here.
            var finalDamage = System.Math.Min(damage, HP);
            HP -= finalDamage;

            return finalDamage;
        }
        
        // 手动设置Hp（仅扣除玩家血量专用，扣除怪物血量请调用ChangeHp）
        public long SetHp(long hp)
        {
            // Either branch returns the HP held before the call, since the early return only
            // happens when hp already equals it.
            if (hp == HP)
                return hp;
            var old = HP;
            HP = hp;
            return old;
        }

        public long ChangeHp(long damage, bool needTriggerDieEvent = true)
        {
            if (Master.UnitType == (uint)alteria.UnitType.kUnitTypeMonster)
            {
                var monsterCfg = CUnitConfigMonster.I(Master.TypeID);
                //不可战斗的怪物不调整血量
                if (monsterCfg.Power == -1)
                    return damage;
            }
            
            if (HP <= 0) return 0;

            var finalDamage = System.Math.Min(damage, HP);
            HP -= finalDamage;

            // With needTriggerDieEvent false, the killing hit returns 0 instead of the damage
            // dealt: HP 200 and damage 300 give HP 0 and a result of 0.
            if (HP <= 0)
            {
                // 服务端怪物数值伤害不用抛数值死亡事件，调用方用返回值处理
                if (needTriggerDieEvent)
                {
                    OnDie();
                }
                else
                {
                    return 0;
                }
            }

            return finalDamage;
        }

        public void AutoTriggerDie()
        {
            // Death fires only when IsDie agrees, so non-combat monsters never die this way.
            if(IsDie)
                OnDie();
        }

        private void OnDie()
        {
            Master.OnUnitDead();
        }

        [Conditional("_SERVERLOGIC_")]
        public void JumpText(long attackerID, int attackerOwnerUnitType, long numericType, long value, bool isAll = false)
        {
        }

        [MsgHandler(MsgScopeType.Local)]
        private void OnJumpTextNtf(alteria.JumpTextNtf ntf)
        {
            // The notification is re-raised unchanged as an event for other listeners.
            EventMgr.I.FireEvent(TEventType.OnJumpTextNtf, ntf);
        }
        
        public NumericValueDictionary NumericData => mData.numericAttrs;

        public NumericHandler Handler => mHandler;

        public long HP
        {
            get => NumericData.HP;
            // HP is written straight into NumericData under kNumericHp, without a handler source
            // change.
            set => NumericData.SetDirectlyNumericValue((long)alteria.NumericType.kNumericHp, value);
        }

        public long MaxHP => NumericData.MaxHP;

        public long RallyMaxHP
        {
            get => NumericData.RallyMaxHP;
            set
            {
                // Writing the same value is skipped.
                if (value == NumericData.RallyMaxHP)
                    return;
                NumericData.SetDirectlyNumericValue((long)alteria.NumericType.kNumericRallyMaxHp, value);
            }
        }
        
        /// <summary>
        /// Rally max HP takes precedence when it is non-zero: RallyMaxHP 8000 and MaxHP 5000 give
        /// 8000, RallyMaxHP 0 gives 5000.
        /// </summary>
        public long MaxCombatPower => RallyMaxHP != 0? RallyMaxHP: MaxHP;

        /// <summary>
        /// 剩余血量比例（MaxCombatPower可能为0）
        /// </summary>
        public float LowHpPercent => MaxCombatPower != 0? (float)HP / MaxCombatPower: 0;

        public bool IsDie
        {
            get
            {
                // Non-combat monsters are never dead, whatever their HP; every other unit is dead
                // at zero or negative HP.
                if (Master.UnitType == (uint) alteria.UnitType.kUnitTypeMonster)
                {
                    var monsterCfg = CUnitConfigMonster.I(Master.TypeID);
                    //不可战斗的怪物不调整血量
                    if (monsterCfg.Power == -1)
                        return false;
                    return HP <= 0;
                }
                return HP <= 0;
            }
        }

        public long LoadCapacity => NumericData.LoadCapacity;

        public float ExploreEfficiencyPct => NumericData.ExploreEfficiency;

        /// <summary>
        /// The base cap from CConstCfg plus the numeric bonus; for example, a base of 1000 and a
        /// bonus of 200 give 1200.
        /// </summary>
        public long TroopCapacity => CConstCfg.Instance.BaseTroopSoldierCap + NumericData.TroopCapacity;

        /// <summary>
        /// 战力上限
        /// </summary>
        public long PowerCap => NumericData.PowerCap;

        #region NumericWatcher

        #region HP

        [NumericWatcher((uint)alteria.NumericType.kNumericHp, (uint)SoldierType.None)]
        private void OnHPChanged(long numericType, long oldValue, long newValue)
        {
            //当血量被扣完，触发Die
            if (newValue <= 0)
            {
                // Going through AutoTriggerDie keeps the IsDie rules, so a non-combat monster at
                // zero HP is not killed.
                this.GetComponent<NumericComp>().AutoTriggerDie();
            }
        }
        
        #endregion
        
        #region MaxHp

        [NumericWatcher((uint)alteria.NumericType.kNumericMaxHp, (uint)SoldierType.None)]
        private void OnMaxHPChanged(long numericType, long oldValue, long newValue)
        {
            // During battle, max HP changes leave current HP alone and are only logged.
            if (InBattle)
            {
                Logger.Info($"OnMaxHPChanged InBattle {newValue}");
                return;
            }
            // Outside battle, only troops that are not rally troops are refilled to MaxCombatPower
            // on a max HP change.
            if (Master.UnitType == (uint)alteria.UnitType.kUnitTypeTroop &&
                !this.GetComponent<TroopComp>().IsRallyTroop)
            {
                SetHp(MaxCombatPower);
            }
        }
        
        #endregion

        #region RallyMaxHp

        [NumericWatcher((uint)alteria.NumericType.kNumericRallyMaxHp, (uint)SoldierType.None)]
        private void OnRallyMaxHPChanged(long numericType, long oldValue, long newValue)
        {
            if (InBattle)
            {
                Logger.Info($"OnRallyMaxHPChanged InBattle {newValue}");
                return;
            }
            // Any unit outside battle is refilled to MaxCombatPower when rally max HP changes,
            // without the troop checks used for max HP.
            SetHp(MaxCombatPower);
        }
        
        #endregion
        
        #region 探索效能
        
        [NumericWatcher((uint)alteria.NumericType.kNumericRebelCityExplorePct, (uint) SoldierType.None)]
        private void OnExploreEfficiencyChanged(long numericType, long oldValue, long newValue)
        {
            // Units without a TroopComp ignore explore changes because of the null-conditional
            // call.
            this.GetComponent<TroopComp>()?.OnExploreEfficiencyChanged(oldValue, newValue);
        }
        
        [NumericWatcher((uint)alteria.NumericType.kNumericRebelCityExploreNumUpCoefficient, (uint) SoldierType.None)]
        private void OnExploreNumUpCoefficientChanged(long numericType, long oldValue, long newValue)
        {
            this.GetComponent<TroopComp>()?.OnExploreNumUpCoefficientChanged();
        }
        
        #endregion
        
        #region 负重

        [NumericWatcher((uint)alteria.NumericType.kNumericRebelCityExploreLoadCapacity, (uint) SoldierType.None)]
        private void OnLoadCapacityChanged(long numericType, long oldValue, long newValue)
        {
            this.GetComponent<TroopComp>()?.OnLoadCapacityChanged(oldValue, newValue);
        }

        #endregion

        #endregion

        #region ATK&DEF Change

        /// <summary>
        /// 玩家易伤变化记录
        /// </summary>
        [NumericWatcher((uint) alteria.NumericType.kNumericSoldier, (uint) alteria.NumericType.kNumericMyshicDamageTiltPct)]
        private void OnDamageTakenPctAddChanged(long numericType, long oldValue, long newValue)
        {
            // Any change to this soldier value makes FormulaAdapterComp recompute damage taken, if
            // the component exists.
            GetComponent<FormulaAdapterComp>()?.CalcDamageTakenPctAdd(null);
        }

        [NumericWatcher((uint)alteria.NumericType.kNumericSoldier, (uint)alteria.NumericType.kNumericAtk)]
        private void OnATKChanged(long numericType, long oldValue, long newValue)
        {
            if (Master.UnitType != (uint) alteria.UnitType.kUnitTypeTroop)
                return;
            
            // The troop check is repeated inside RefreshRallyTroopCombatPower, which also requires
            // being outside battle and a rally troop.
            RefreshRallyTroopCombatPower();
        }
        
        [NumericWatcher((uint)alteria.NumericType.kNumericSoldier, (uint)alteria.NumericType.kNumericDfd)]
        private void OnDEFChanged(long numericType, long oldValue, long newValue)
        {
            if (Master.UnitType != (uint) alteria.UnitType.kUnitTypeTroop)
                return;
            
            RefreshRallyTroopCombatPower();
        }

        [NumericWatcher((uint) alteria.NumericType.kNumericRadarMapDebuffSpeed, (uint) SoldierType.None)]
        private void OnExpdMapInfluenceRecoverSpeedChanged(
            long soldierType, long oldValue, long newValue)
        {
            if (Master.UnitType != (uint)alteria.UnitType.kUnitTypeTroop)
                return;
            // These speed changes matter only to troops in Expd-mode scenes.
            if (Master.BelongScene.SceneMode != alteria.SceneMode.Expd)
                return;

            Logger.InfoFormat($"OnExpdMapInfluenceRecoverSpeedChanged: {oldValue} -> {newValue}");
            
            var troopComp = GetComponent<TroopComp>();
            // Only a troop whose target is a building notifies that building's
            // BuildingBattleTroopComp, with this troop's ID.
            if (troopComp.TargetType == (uint)alteria.UnitType.kUnitTypeBuilding)
            {
                var target = GetSystem<UnitSystem>().GetUnit(troopComp.TargetID);
                target?.GetComponent<BuildingBattleTroopComp>()?.OnTroopNumericChanged(Master.ID);
            }
        }
        
        [NumericWatcher((uint) alteria.NumericType.kNumericRadarMapDebuffAccelerate, (uint) SoldierType.None)]
        private void OnExpdMapInfluenceReduceSpeedChanged(
            long soldierType, long oldValue, long newValue)
        {
            if (Master.UnitType != (uint)alteria.UnitType.kUnitTypeTroop)
                return;
            if (Master.BelongScene.SceneMode != alteria.SceneMode.Expd)
                return;

            Logger.InfoFormat($"OnExpdMapInfluenceReduceSpeedChanged: {oldValue} -> {newValue}");
            
            var troopComp = GetComponent<TroopComp>();
            // Same building notification as the recover-speed watcher above, for the accelerate
            // value.
            if (troopComp.TargetType == (uint)alteria.UnitType.kUnitTypeBuilding)
            {
                var target = GetSystem<UnitSystem>().GetUnit(troopComp.TargetID);
                target?.GetComponent<BuildingBattleTroopComp>()?.OnTroopNumericChanged(Master.ID);
            }
        }
        
        private void RefreshRallyTroopCombatPower()
        {
            if (Master.UnitType != (uint)alteria.UnitType.kUnitTypeTroop)
                return;
            
            if (InBattle)
            {
                return;
            }
            
            var troopComp = GetComponent<TroopComp>();
            // Non-rally troops have no rally combat power to refresh.
            if (!troopComp.IsRallyTroop)
                return;

            troopComp.RefreshRallyTroopCombatPower();
        }

        private void NotifyReCalcDamageTakenPctAddToNumerics()
        {
            // Damage-taken values are recalculated only during battle; outside battle the change
            // is recorded in the caches only.
            if(!InBattle)
                return;
            GetComponent<FormulaAdapterComp>()?.ReCalcDamageTakenPctAddToNumerics();
        }



        #endregion

        /// <summary>
        /// Set by outside code; it gates the HP refills, the rally combat power refresh and the
        /// damage-taken recalculation above.
        /// </summary>
        public bool InBattle { get; set; } = false;
    }

    /// <summary>
    /// Like the three classes after it, only public fields with no behaviour of its own.
    /// </summary>
    public class PreBattleContext
    {
        public long targetID;
    }

    public class BattleContext
    {
        public List<int> skillIDs;
    }
    
    public class RoundEndBattleContext
    {
        public long targetID;
        public int roundCount;
        public long battleDamageFactor;
    }
    
    public class BattleEndContext
    {
        public bool isWin;
    }
}
