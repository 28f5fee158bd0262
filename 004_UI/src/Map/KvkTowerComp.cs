/*
 * Drives a tower unit during KvK battle. It tracks the tower's level and runs an upgrade timer
 * that raises the level one step per configured interval. It also runs an auto-attack timer that
 * keeps attacking the center unit while the tower and the center are held by different unions.
 * Both timers are derived from start times kept in mKvkTowerInfo, so EnterScene can resume them
 * from data and the two defend-union handlers restart them when holders change. Charge visuals
 * play as an async sequence of effects on the FirePoint mount point, tied to one cancellation
 * token that StopAllChargeEffect cancels before any new sequence starts. A protect effect is shown
 * whenever the battle state is not Battle.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using alteria;
using GameCommon.Cfg;
using GameEvent;
using Services.Effect;
using GARBEZO.Settings;
using UI;
using UnityEngine;
using EventMgr = GameEvent.EventMgr;
using TEventType = GameEvent.TEventType;

namespace Map
{
    public sealed class KvkTowerComp : UnitComp
    {
        private const string EFFECT_FIRE_ROOT_NAME = "FirePoint";
        private const string EFFECT__ROOT_NAME = "EffectRoot";
        private static Vector3 ProtectEffectScale = new Vector3(0.8f, 0.8f, 0.8f);

        public enum ChargeState
        {
            None = 0, StartCharge = 1, Charge = 2, CancelCharge = 3
        }

        private EffectIdentifier mProtectEffect;
        /// <summary>
        /// Effect handles currently shown, keyed by charge state. PlayChargeEffect adds entries and
        /// StopAllChargeEffect cancels and clears them all, so each state has at most one live
        /// effect.
        /// </summary>
        private Dictionary<KvkTowerComp.ChargeState, EffectIdentifier> mChargeEffects =
            new Dictionary<ChargeState, EffectIdentifier>();

        private bool mInCharge;
        private CancellationTokenSource mCancellationTokenSource;

        /// <summary>
        /// State whose effect was played last, or None after StopAllChargeEffect. StartChargeEffect
        /// and CancelChargeEffect compare it with Charge to decide whether a CancelCharge effect is
        /// needed.
        /// </summary>
        private ChargeState mChargeState;

        public int Level
        {
            get { return mKvkTowerInfo.level; }
            // Values above MaxLevel are clamped (with MaxLevel 5, setting 7 stores 5), but there
            // is no lower bound. Setting the current level returns before any side effect, so no
            // display update, charge restart or KvkTowerLevelChanged event happens. Otherwise the
            // display keys switch to the new level's config and the charge effect restarts from
            // StartCharge if the tower can charge.
            set
            {
                if (value > CKVKTower.Instance.MaxLevel)
                {
                    value = CKVKTower.Instance.MaxLevel;
                }
                if (mKvkTowerInfo.level == value)
                {
                    return;
                }

                mKvkTowerInfo.level = value;
                ResetAttackDisplayKey();

                StartChargeEffect();

                EventMgr.I.FireEvent(TEventType.KvkTowerLevelChanged, Master.ID);
            }
        }

        public long UpgradeStartTime
        {
            get { return mKvkTowerInfo.upgradeStartTime; }
        }

        public long AutoAttackStartTime
        {
            get { return mKvkTowerInfo.autoAttackStartTime; }
        }

        /// <summary>
        /// Holds the current level's ChargeTime while the auto-attack timer runs. It is 0 whenever
        /// that timer is cancelled or has no start time.
        /// </summary>
        public long ChargeInterval
        {
            get; private set;
        }

        /// <summary>
        /// Timer ids returned by TimerComp; 0 means no timer is pending.
        /// </summary>
        private long mAutoAttackTimer;
        private long mUpgradeTimer;

        private KvkTowerUnitInfo mKvkTowerInfo;

        public override void InitFromData(UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);

            // Without tower data the tower starts at level 1 with zero start times, so EnterScene
            // starts neither timer.
            mKvkTowerInfo = unitInfo.kvkTowerInfo ?? new KvkTowerUnitInfo
            {
                level = 1
            };
        }

        public override void EnterScene()
        {
            base.EnterScene();

            // Timers are resumed from the stored start times. A start time already older than the
            // interval fires its handler at once.
            StartUpgradeTimer();
            StartAutoAttackTimer();

            OnEnterScene();
        }

        public override void ExitScene()
        {
            // Timers are removed first so that no upgrade or attack callback runs after the HUD,
            // effects and event subscription are torn down.
            CancelTimers();
            OnExitScene();

            base.ExitScene();
        }

        private void OnEnterScene()
        {
            var displayComp = this.GetComponent<DisplayComp>();
            displayComp.ShowHUD(HudTypes.KVKTower);

            ResetAttackDisplayKey();

            SetRotation();

            // The immediately flag skips the start animation and shows the Charge effect directly,
            // so a tower that enters view mid-charge does not replay StartCharge.
            StartChargeEffect(immediately: true);

            CheckProtectEffect();

            // The protect effect depends on the battle state, so it is re-evaluated on each
            // KvKBattleStateChanged event until OnExitScene unregisters this owner.
            EventMgr.I.RegisterEvent(TEventType.KvKBattleStateChanged, KvKBattleStateChanged, this);
        }

        private void KvKBattleStateChanged()
        {
            CheckProtectEffect();
        }

        private void OnExitScene()
        {
            GetComponent<DisplayComp>().HideHUD();
            StopAllChargeEffect();

            EventMgr.I.UnregisterEvent(this);
        }

        private void SetRotation()
        {
            var unitConfig = Master.UnitConfig;
            if (unitConfig == null)
            {
                return;
            }

            var crossSys = GetSystem<CrossSystem>();
            var unitSys = GetSystem<UnitSystem>();

            var unit = unitSys.GetUnit(crossSys.KvkCenterUnitId);
            var position = unit?.Position;
            if (position == null)
            {
                return;
            }

            var displayComp = GetComponent<DisplayComp>();
            var display = displayComp.GetMountPoint("Root");
            if (display == null)
            {
                return;
            }

            // The vertical component is dropped so the Root mount point only turns around the y
            // axis toward the center unit.
            var lookAt = position.Value - Master.Position;
            lookAt.y = 0;
            display.rotation = Quaternion.LookRotation(lookAt);
        }

        /// <summary>
        /// Reacts to a change of the center unit's holding union. The tower only attacks when it
        /// and the center are held by different unions. A cleared center holder (id 0) therefore
        /// stops the attack timer and cancels a running charge.
        /// </summary>
        public void OnTempleDefendUnionChanged(long defendUnionId, long defendStartTime)
        {
            if (defendUnionId == 0)
            {
                CancelAutoAttackTimer();
                mKvkTowerInfo.autoAttackStartTime = 0;
                CancelChargeEffect();
                return;
            }

            var buildingComp = GetComponent<BuildingBattleTroopComp>();
            // The tower is unheld or shares the center's holder, so it has no target.
            if (buildingComp.DefendUnionId <= 0 || buildingComp.DefendUnionId == defendUnionId)
            {
                CancelAutoAttackTimer();
                mKvkTowerInfo.autoAttackStartTime = 0;
                CancelChargeEffect();
                return;
            }

            // A new, different center holder restarts the attack countdown from defendStartTime.
            // If a charge was playing, CancelCharge, StartCharge and Charge are played in
            // sequence.
            CancelAutoAttackTimer();
            mKvkTowerInfo.autoAttackStartTime = defendStartTime;
            StartAutoAttackTimer();
            StartChargeEffect(isCancel: true);
        }

        /// <summary>
        /// Reacts to a change of this tower's own holding union, and only while InKvkBattle is set;
        /// both timers are cancelled first.
        /// </summary>
        public void OnDefendUnionChanged(long defendUnionId, long defendStartTime)
        {
            var crossSys = GetSystem<CrossSystem>();
            if (!crossSys.InKvkBattle)
            {
                return;
            }

            CancelAutoAttackTimer();
            CancelUpgradeTimer();
            // A new holder restarts the tower at level 1, with the upgrade countdown beginning at
            // defendStartTime. Level is set before StartUpgradeTimer because the timer reads
            // UpgradeTime from the current level's config.
            if (defendUnionId > 0)
            {
                mKvkTowerInfo.upgradeStartTime = defendStartTime;
                Level = 1;
                StartUpgradeTimer();

                var unitSys = GetSystem<UnitSystem>();
                var center = unitSys.GetUnit(crossSys.KvkCenterUnitId);
                // A missing center counts as unheld (0), which leads to the else branch and no
                // attack timer.
                var centerDefend = center?.GetComponent<BuildingBattleTroopComp>().DefendUnionId ?? 0;
                if (centerDefend > 0 && centerDefend != defendUnionId)
                {
                    mKvkTowerInfo.autoAttackStartTime = defendStartTime;
                    StartAutoAttackTimer();
                    StartChargeEffect(isCancel: true);
                }
                else
                {
                    CancelChargeEffect();
                    mKvkTowerInfo.autoAttackStartTime = 0;
                }

                if (center == null)
                {
                    return;
                }

                var activityComp = center.GetComponent<KvkActivityComp>();
                if (activityComp == null)
                {
                    return;
                }

                activityComp.CheckAttackSign();
                return;
            }

            // Losing the holder clears both start times and drops the level back to 1.
            CancelChargeEffect();
            mKvkTowerInfo.autoAttackStartTime = 0;
            mKvkTowerInfo.upgradeStartTime = 0;
            Level = 1;
        }

        private void CancelTimers()
        {
            CancelUpgradeTimer();
            CancelAutoAttackTimer();
        }

        private void CancelAutoAttackTimer()
        {
            ChargeInterval = 0;
            if (mAutoAttackTimer != 0)
            {
                GetComponent<TimerComp>().DelTimer(mAutoAttackTimer);
                mAutoAttackTimer = 0;
            }
        }

        private void CancelUpgradeTimer()
        {
            if (mUpgradeTimer != 0)
            {
                GetComponent<TimerComp>().DelTimer(mUpgradeTimer);
                mUpgradeTimer = 0;
            }
        }

        private void StartUpgradeTimer()
        {
            CancelUpgradeTimer();

            if (mKvkTowerInfo.upgradeStartTime > 0)
            {
                var cfg = CKVKTower.I(Level);
                // Remaining time is UpgradeTime minus the time elapsed since upgradeStartTime.
                // With UpgradeTime 600, start 1000 and now 1200, the timer is set for 400. A
                // non-positive remainder upgrades immediately.
                var time = cfg.UpgradeTime - GameTime.Time + mKvkTowerInfo.upgradeStartTime;
                if (time > 0)
                {
                    mUpgradeTimer = this.GetComponent<TimerComp>().AddTimer(time, OnUpgradeLevel);
                }
                else
                {
                    OnUpgradeLevel(0);
                }
            }
        }

        private void OnUpgradeLevel(float a)
        {
            // The next level's countdown starts now, so catching up after a long absence raises
            // the level by one step and then waits a full interval.
            mKvkTowerInfo.upgradeStartTime = GameTime.Time;
            Level += 1;
            // At MaxLevel the start time is cleared so StartUpgradeTimer sets no further timer.
            // For example, going from 4 to 5 with MaxLevel 5 stops here.
            if (Level >= CKVKTower.Instance.MaxLevel)
            {
                mKvkTowerInfo.upgradeStartTime = 0;
                Level = CKVKTower.Instance.MaxLevel;
                return;
            }

            StartUpgradeTimer();
        }

        //auto attack
        private void StartAutoAttackTimer()
        {
            // Computes the remaining time like StartUpgradeTimer, but with the current level's
            // ChargeTime, and publishes it as ChargeInterval. A start time of 0 leaves no timer
            // and ChargeInterval 0.
            CancelAutoAttackTimer();
            if (mKvkTowerInfo.autoAttackStartTime > 0)
            {
                var cfg = CKVKTower.I(Level);
                var chargeTime = cfg.ChargeTime;
                ChargeInterval = chargeTime;

                var time = chargeTime - GameTime.Time + mKvkTowerInfo.autoAttackStartTime;
                if (time > 0)
                {
                    mAutoAttackTimer = this.GetComponent<TimerComp>().AddTimer(time, OnAutoAttack);
                }
                else
                {
                    OnAutoAttack(0);
                }
            }
            else
            {
                ChargeInterval = 0;
            }
        }

        private void OnAutoAttack(float a)
        {
            // Resetting the start time to now before restarting makes the timer repeat every
            // ChargeTime. The attack itself is skipped inside OnAutoAttack() when its conditions
            // fail.
            mKvkTowerInfo.autoAttackStartTime = GameTime.Time;
            OnAutoAttack();
            StartAutoAttackTimer();
        }

        private void OnAutoAttack()
        {
            var crossSys = GetSystem<CrossSystem>();
            if (crossSys.BattleState != KvkBattleState.Battle)
            {
                return;
            }

            var unitSys = GetSystem<UnitSystem>();
            var center = unitSys.GetUnit(crossSys.KvkCenterUnitId);
            var defendId = GetComponent<BuildingBattleTroopComp>().DefendUnionId;
            var centerDefend = center?.GetComponent<BuildingBattleTroopComp>().DefendUnionId;
            // centerDefend is nullable, and when the center is missing the comparisons are false.
            // An attack therefore needs both units held, by different unions.
            if (center != null && defendId > 0 && defendId != centerDefend && centerDefend > 0)
            {
                var comp = GetComponent<BattleStateComp>();
                comp.Attack(center.ID);
            }
        }

        private void ResetAttackDisplayKey()
        {
            // Switches BattleStateComp's hit and move display keys to the current level's effects;
            // nothing changes when the level has no config.
            var cfg = CKVKTower.I(Level);
            if (cfg == null)
            {
                return;
            }

            var comp = GetComponent<BattleStateComp>();

            comp.SetHitDisplayKey(cfg.DKHitEffect);
            comp.SetMoveDisplayKey(cfg.DKAttackEffect);
        }

        /// <summary>
        /// Chooses the charge effect sequence. With immediately set, it jumps straight to Charge,
        /// or clears all effects if charging is impossible. With isCancel set and a running charge
        /// that can no longer continue, it plays only CancelCharge. Otherwise an impossible charge
        /// clears all effects, a running charge being restarted plays CancelCharge, StartCharge,
        /// Charge, and every other case plays StartCharge, Charge.
        /// </summary>
        private void StartChargeEffect(bool immediately = false, bool isCancel = false)
        {
            var isCanCharge = CheckCanCharge();
            if (immediately)
            {
                // mChargeState is checked so an existing Charge effect is not recreated.
                if (isCanCharge && mChargeState != ChargeState.Charge)
                {
                    AsyncPlayChargeEffect(GetCancellationToken(), ChargeState.Charge).Forget();
                    return;
                }

                if (!isCanCharge)
                {
                    StopAllChargeEffect();
                }
                return;
            }

            if (isCancel)
            {
                if (mChargeState == ChargeState.Charge && !isCanCharge)
                {
                    PlayChargeEffect(ChargeState.CancelCharge);
                    return;
                }
            }

            if (!isCanCharge)
            {
                StopAllChargeEffect();
                return;
            }

            if (isCancel && mChargeState == ChargeState.Charge)
            {
                PlayChargeEffect(ChargeState.CancelCharge, ChargeState.StartCharge, ChargeState.Charge);
            }
            else
            {
                PlayChargeEffect(ChargeState.StartCharge, ChargeState.Charge);
            }
        }

        /// <summary>
        /// Applies the same holder rule as the attack: Battle state, center present, tower held,
        /// center held, and by a different union.
        /// </summary>
        private bool CheckCanCharge()
        {
            var crossSys = GetSystem<CrossSystem>();
            if (crossSys.BattleState != KvkBattleState.Battle)
            {
                return false;
            }

            var unitSys = GetSystem<UnitSystem>();
            var center = unitSys.GetUnit(crossSys.KvkCenterUnitId);
            if (center == null)
            {
                return false;
            }
            
            var defendId = GetComponent<BuildingBattleTroopComp>().DefendUnionId;
            var centerDefend = center.GetComponent<BuildingBattleTroopComp>().DefendUnionId;
            if (defendId <= 0 || defendId == centerDefend || centerDefend <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Plays CancelCharge only when the Charge effect is current; other states are left as they
        /// are.
        /// </summary>
        private void CancelChargeEffect()
        {
            if (mChargeState == ChargeState.Charge)
            {
                PlayChargeEffect(ChargeState.CancelCharge);
            }
        }

        private void CheckProtectEffect()
        {
            // Any existing protect effect is removed first, so each call leaves at most one, and
            // none during Battle.
            CancelProtectEffect();

            var crossSys = GetSystem<CrossSystem>();
            if (crossSys.BattleState == KvkBattleState.Battle)
            {
                return;
            }

            var displayComp = GetComponent<DisplayComp>();
            mProtectEffect = displayComp.CreateMountPointEffect("DK_FX_idle_sculpture_Tornado", EFFECT__ROOT_NAME, Vector3.zero,
                ProtectEffectScale);
        }

        private void CancelProtectEffect()
        {
            var displayComp = GetComponent<DisplayComp>();
            displayComp.CancelEffect(mProtectEffect);
        }

        /// <summary>
        /// Stopping all effects cancels the previous sequence's token before a new one is taken, so
        /// two sequences do not run together.
        /// </summary>
        private void PlayChargeEffect(params ChargeState[] states)
        {
            StopAllChargeEffect();

            AsyncPlayChargeEffect(GetCancellationToken(), states).Forget();
        }

        private async UniTask AsyncPlayChargeEffect(CancellationToken token, params ChargeState[] states)
        {
            var towerCfg = CKVKTower.I(Level);
            if (towerCfg == null)
            {
                return;
            }

            // StartCharge and CancelCharge wait for their configured effect duration, at least 0.5
            // seconds, before the next state. Charge ends the sequence. Effects of earlier states
            // stay in mChargeEffects until StopAllChargeEffect.
            foreach (var eChargeState in states)
            {
                if (eChargeState == ChargeState.StartCharge)
                {
                    var effectDuration =
                        ScriptableObjectSingleton<EffectDurationConfig>.Instance.GetDurationByDisplayKey(towerCfg
                            .DKStartChargeEffect);
                    var duration = Math.Max(effectDuration, 0.5f);

                    PlayChargeEffect(eChargeState, towerCfg.DKStartChargeEffect);
                    // If the token is cancelled during this wait, the remaining states are not
                    // played.
                    await UniTask.WaitForSeconds(duration, cancellationToken: token);
                }
                else if (eChargeState == ChargeState.CancelCharge)
                {
                    var effectDuration =
                        ScriptableObjectSingleton<EffectDurationConfig>.Instance.GetDurationByDisplayKey(towerCfg
                            .DKCancleEffect);
                    var duration = Math.Max(effectDuration, 0.5f);

                    PlayChargeEffect(eChargeState, towerCfg.DKCancleEffect);
                    await UniTask.WaitForSeconds(duration, cancellationToken: token);
                }
                else if (eChargeState == ChargeState.Charge)
                {
                    PlayChargeEffect(eChargeState, towerCfg.DKChargeEffect);
                    return;
                }
            }
        }

        private void StopAllChargeEffect()
        {
            // Resetting the state and cancelling the token also ends any pending wait in
            // AsyncPlayChargeEffect.
            mChargeState = ChargeState.None;

            StopCancellationToken();

            var comp = GetComponent<DisplayComp>();
            foreach (var kv in mChargeEffects)
            {
                comp.CancelEffect(kv.Value);
            }

            mChargeEffects.Clear();
        }

        private void StopChargeEffect(ChargeState chargeState)
        {
            var comp = GetComponent<DisplayComp>();
            if (mChargeEffects.TryGetValue(chargeState, out var effectId))
            {
                comp.CancelEffect(effectId);
                mChargeEffects.Remove(chargeState);
            }
        }

        private void PlayChargeEffect(ChargeState chargeState, string effectDk)
        {
            // Any effect already shown for the same state is removed first, which keeps the
            // Dictionary.Add below from hitting a duplicate key.
            mChargeState = chargeState;
            StopChargeEffect(chargeState);

            var comp = GetComponent<DisplayComp>();
            var effectId = comp.CreateMountPointEffect(effectDk, EFFECT_FIRE_ROOT_NAME);
            mChargeEffects.Add(chargeState, effectId);
        }

        #region CancellationToken
        /// <summary>
        /// Created lazily. StopCancellationToken sets the field to null, so the next call returns a
        /// fresh, uncancelled token.
        /// </summary>
        private CancellationToken GetCancellationToken()
        {
            if (mCancellationTokenSource == null)
            {
                mCancellationTokenSource = new CancellationTokenSource();
            }

            return mCancellationTokenSource.Token;
        }

        private void StopCancellationToken()
        {
            mCancellationTokenSource?.Cancel();
            mCancellationTokenSource?.Dispose();
            mCancellationTokenSource = null;
        }
        #endregion
    }
}
