/*
 * Runs a map unit's repeating attack loop against a set of tracked targets, and keeps the unit's
 * attack animation and effect config in step with that loop. Attack adds or refreshes an entry in
 * AttackDataDic and starts the loop if it is idle. RandomAttackTarget drops targets that no longer
 * exist, picks one at random and hands it to a BattlePerformManager. The manager calls
 * CompleteAttack, which counts down that target's attacks and starts the next round. RemoveAttack
 * and StopAllAttack shrink the set, and a per-frame timer added on scene enter advances the
 * manager.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using GameCommon;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using UI;
using UnityEngine;
using UnitType = alteria.UnitType;

namespace Map
{
    public class BattleStateComp : UnitComp
    {
        /// <summary>
        /// Changing the value to false plays Idle only for Beast and Mercenary units; setting the
        /// current value again does nothing.
        /// </summary>
        private bool AttackState
        {
            get => mIsInAttack;
            set
            {
                if (mIsInAttack != value)
                {
                    mIsInAttack = value;
                    if (!value && CanPlayIdleAnim)
                    {
                        GetComponent<BattleAnimationComp>().SetState(UnitAnimationState.Idle);
                    }
                }
            }
        }
        
        
        public override void EnterScene()
        {
            base.EnterScene();
            var displayComp = GetComponent<DisplayComp>();
            if (displayComp?.GameObject != null)
            {
                // The config and perform manager belong to the display object, so they are rebuilt
                // each time the view enters the scene.
                ResetBattleUnitConfig();
            }

            // This is guarded by mUpdateTimerID, so repeated scene enters register only one update
            // callback.
            EnsureUpdateTimer();
            // Restore attack state after scene enter (e.g. view was released and recreated)
            if (mIsInAttack)
            {
                GetComponent<BattleAnimationComp>().SetState(UnitAnimationState.Attack, true);
            }
        }

        /// <summary>
        /// Resets the config to a one-second duration with a single skill effect rooted at the
        /// FirePoint mount point, with both effect keys null. SetMoveDisplayKey and
        /// SetHitDisplayKey fill those keys in later.
        /// </summary>
        private void AddEmptyBattleUnitConfig(BattleUnitConfig battleUnitConfig)
        {
            battleUnitConfig.duration = 1;
            battleUnitConfig.attackSkillEffect.Clear();
            var skillEffect = new BattleUnitConfig.SkillEffect()
            {
                effectRoot = GetComponent<DisplayComp>().GetMountPoint("FirePoint").gameObject,
                fireEffect = new BattleUnitConfig.BattleUnitData()
                {
                    effectDisplayKey = new DisplayKeyRef() { DisplayKey = null },
                    IsSelfEffect = true,
                    effectLookTarget = true,
                },
                hitEffect = new BattleUnitConfig.BattleUnitData()
                {
                    effectDisplayKey = new DisplayKeyRef() { DisplayKey = null },
                    IsSelfEffect = false,
                    effectLookTarget = false,
                }
            };
            battleUnitConfig.attackSkillEffect.Add(skillEffect);
        }
        
        private void ResetBattleUnitConfig()
        {
            var go = GetComponent<DisplayComp>()?.GameObject;
            if (go != null)
            {
                var config = go.GetComponent<BattleUnitConfig>();
                // Soldiers always get a freshly reset config. Other unit types use whatever
                // BattleUnitConfig their display object already carries.
                if (Master.UnitType == (int)UnitType.Soldier)
                {
                    if (config == null)
                    {
                        config = go.AddComponent<BattleUnitConfig>();
                    }

                    AddEmptyBattleUnitConfig(config);
                }

                // With no config, mPerformManager is left as it was, and Attack stays a no-op
                // while it is null.
                if (config != null)
                {
                    mPerformManager = new BattlePerformManager(config, Master, null);
                }
            }
        }

        public void SetMoveDisplayKey(string key)
        {
            var go = GetComponent<DisplayComp>()?.GameObject;
            if (go != null)
            {
                var config = go.GetComponent<BattleUnitConfig>();
                // Only the first skill effect is edited; a config with no effects is left
                // untouched.
                if (config != null && config.attackSkillEffect.Count > 0)
                {
                    config.attackSkillEffect[0].fireEffect.effectDisplayKey.DisplayKey = key;
                    // Example: a looked-up duration of 0.5 is raised to 1, giving config.duration
                    // 2.2 and an effect duration of 2. A duration of 3 gives 4.2 and 4.
                    var duration = Services.Effect.EffectDurationConfig.Instance.GetDurationByDisplayKey(key);
                    duration = Math.Max(duration, 1f);
                    config.duration = duration + 1.2f;
                    config.attackSkillEffect[0].fireEffect.effectDuration = duration + 1;
                }
            }
        }
        
        
        public void SetHitDisplayKey(string key)
        {
            var go = GetComponent<DisplayComp>()?.GameObject;
            if (go != null)
            {
                var config = go.GetComponent<BattleUnitConfig>();
                if (config != null && config.attackSkillEffect.Count > 0)
                {
                    config.attackSkillEffect[0].hitEffect.effectDisplayKey.DisplayKey = key;
                }
            }
        }
        
        public override void ExitScene()
        {
            // The update timer is removed before the fake-movement check, so fake units also stop
            // updating. Their attack data stays, and base.ExitScene is skipped for them.
            RemoveUpdateTimer();
            var moveComp = GetComponent<MovementComp>();
            if (moveComp is { IsFake: true })
            {
                return;
            }
            
            StopAllAttack();
            base.ExitScene();
        }
        
        public bool IsInAttack(long targetID)
        {
            // True only if a perform manager exists, the ID is positive, the loop is running and
            // this target still has attacks left.
            return mPerformManager != null && targetID > 0 && AttackState &&
                   AttackDataDic.TryGetValue(targetID, out var data) && data is { attackCount: > 0 };
        }
        
        public void Attack(long target, int attackCount = -1, Action endEvent = null, long targetOwnerID = 0)
        {
            if (mPerformManager == null || target <= 0)
            {
                return;
            }
            
            // A negative count means 99 rounds. Zero is kept as given, and CompleteAttack removes
            // such a target after its first completed round.
            attackCount = attackCount < 0 ? 99 : attackCount;
            
            // A target that is already tracked only gets a new count and callback. Its
            // targetOwnerID is kept, and the running loop is not restarted.
            if (AttackDataDic.TryGetValue(target, out var data))
            {
                data.attackCount = attackCount;
                data.endEvent = endEvent;
                return;
            }
            
            AttackDataDic[target] = new AttackData()
            {
                target = target,
                attackCount = attackCount,
                endEvent = endEvent,
                targetOwnerID = targetOwnerID
            };
            
            // The loop is already running and will pick the new target in a later random draw.
            if (AttackState)
            {
                return;
            }
            
            AttackState = true;
            RandomAttackTarget();
        }
        
        public void RemoveAttack(long target)
        {
            // The loop runs at most Count + 1 times. That bounds the walk along targetOwnerID
            // links.
            var attackCount = AttackDataDic.Count;
            while (attackCount >= 0)
            {
                attackCount--;
                if (!AttackDataDic.Remove(target, out var data))
                {
                    break;
                }
                // if data.targetOwnerID > 0 and target != data.targetOwnerID and AttackDataDic Contains data.targetOwnerID then remove data.targetOwnerID
                if (data is { targetOwnerID: > 0L } && target != data.targetOwnerID &&
                    AttackDataDic.ContainsKey(data.targetOwnerID))
                {
                    target = data.targetOwnerID;
                    continue;
                }

                data.endEvent?.Invoke();

                break;
            }

            // The loop ends once no targets remain.
            AttackState = AttackDataDic.Count > 0;
        }
        
        public void StopAllAttack()
        {
            // Clearing the state first makes any re-entrant call see the loop as stopped. If there
            // is no UnitSystem, the method returns with AttackDataDic left as it is.
            AttackState = false;
            var unitSystem = this.GetSystem<UnitSystem>();
            if (unitSystem == null)
            {
                return;
            }
            // First: copy data and clear (do not notify yet)
            using var listPooled = ListPool<long>.Get(out List<long> targetList);
            using var dicPooled = DictionaryPool<long, Action>.Get(out Dictionary<long, Action> eventDic);
            foreach (var kvp in AttackDataDic)
            {
                targetList.Add(kvp.Key);
                eventDic[kvp.Key] = kvp.Value.endEvent;
            }

            // The dictionary is emptied before the callbacks run, so a callback that re-enters
            // this component cannot change the collection being enumerated.
            AttackDataDic.Clear();
            // Second: notify all saved targets
            foreach (var target in targetList)
            {
                // Each target is asked to stop attacking this unit as well, which ends mutual
                // attacks from both sides.
                unitSystem.GetUnit(target)?.GetComponent<BattleStateComp>()?.RemoveAttack(Master.ID);
                eventDic.TryGetValue(target, out var action);
                action?.Invoke();
            }

            // Stops the current performance, so a completion it might still report finds no
            // tracked target.
            ResetAttack();
        }
        
        private void RandomAttackTarget()
        {
            if (AttackDataDic.Count <= 0)
            {
                AttackState = false;
                return;
            }
            // Remove targets that no longer exist
            using var listTemp = ListPool<long>.Get(out List<long> targetList);
            // The keys are copied because RemoveAttack changes AttackDataDic during this pass.
            targetList.AddRange(AttackDataDic.Keys);
            foreach (var tempTarget in targetList)
            {
                if (GetSystem<UnitSystem>()?.GetUnit(tempTarget) == null)
                {
                    RemoveAttack(tempTarget);
                }
            }

            AttackState = AttackDataDic.Count > 0;
            if (!AttackState)
            {
                return;
            }

            targetList.Clear();
            targetList.AddRange(AttackDataDic.Keys);
            // Random.Range with int bounds excludes the upper bound, so each remaining target is
            // equally likely.
            var target = targetList[UnityEngine.Random.Range(0, targetList.Count)];
            // This is remembered so CompleteAttack can tell the active round's callback apart from
            // a stale one.
            mCurrentTarget = target;
            var unit = GetSystem<UnitSystem>()?.GetUnit(target);
            if (unit == null)
            {
                CompleteAttack(target);
                return;
            }
                        
            // CompleteAttack is passed as the completion callback, which continues the loop round
            // after round.
            mPerformManager?.Start(unit, CompleteAttack);
        }

        /// <summary>
        /// A completion for a target that is no longer tracked is ignored unless it is the target
        /// currently being performed on, so a stale callback cannot restart the loop.
        /// </summary>
        private void CompleteAttack(long target)
        {
            if (AttackDataDic.TryGetValue(target, out var data))
            {
                // Decrement attack count and remove target when count reaches zero
                if (data is { attackCount: > 0 })
                {
                    data.attackCount--;
                    if (data.attackCount <= 0)
                    {
                        RemoveAttack(target);
                    }
                }
                else
                {
                    RemoveAttack(target);
                }

                RandomAttackTarget();
            }
            else if (AttackState && target == mCurrentTarget)
            {
                RandomAttackTarget();
            }
        }

        private void ResetAttack()
        {
            mPerformManager?.Stop();
        }

        public void Update(float deltaTime)
        {
            if (!AttackState || mPerformManager == null)
            {
                return;
            }

            // The manager is advanced only while it reports a non-null isPlaying value.
            if (mPerformManager.isPlaying != null)
            {
                mPerformManager.Update(deltaTime);
            }
        }
        
        private bool CanPlayIdleAnim => Master.UnitType == (int)UnitType.Beast || Master.UnitType == (int)UnitType.Mercenary;
        
        private void EnsureUpdateTimer()
        {
            // Zero marks that no timer is registered. RemoveUpdateTimer resets the field to zero.
            if (mUpdateTimerID == 0)
            {
                mUpdateTimerID = GetComponent<TimerComp>().AddUpdateTimer(Update);
            }
        }

        private void RemoveUpdateTimer()
        {
            if (mUpdateTimerID != 0)
            {
                GetComponent<TimerComp>().DelUpdateTimer(mUpdateTimerID);
                mUpdateTimerID = 0;
            }
        }
        
        /// <summary>
        /// Holds one entry per target ID, with the remaining rounds, a callback run when the target
        /// is dropped, and an optional owner ID that RemoveAttack follows.
        /// </summary>
        private readonly Dictionary<long, AttackData> AttackDataDic = new Dictionary<long, AttackData>();

        private class AttackData
        {
            public long target;
            public int attackCount;
            public Action endEvent;
            public long targetOwnerID;
        }
        private bool mIsInAttack;
        private long mUpdateTimerID;
        private BattlePerformManager mPerformManager;
        /// <summary>
        /// The target of the most recent random pick.
        /// </summary>
        private long mCurrentTarget;
    }
}
