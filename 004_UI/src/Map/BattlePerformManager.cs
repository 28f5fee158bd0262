/*
 * Plays one attack performance for a unit: a timed run of sounds and effects built from a
 * BattleUnitConfig, alongside the Attack animation. The constructor turns the config into
 * BattleData entries, one for each fire, move or hit part. Start turns the unit toward the target,
 * and once the turn completes the Attack clip restarts and the three-valued isPlaying becomes
 * true. Update then advances the shared play time and lets each entry start its sound, create and
 * aim its effect, fly move effects to the target and release finished effects. When the time
 * reaches the config duration, End stops everything and passes the target's ID to the end
 * callback; Stop alone ends the perform without the callback.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using Render;
using Services.Effect;
using Tween;
using GARBEZO;
using UnityEngine;
using static Map.BattleUnitConfig;


namespace Map
{
    public class BattlePerformManager
    {
        /// <summary>
        /// Runtime state of one part: its timing config, flags marking whether its sound and effect
        /// have started, and the handle needed to release the effect again.
        /// </summary>
        public class BattleData
        {
            public long id;
            public BattleUnitConfig.BattleUnitData cfg;
            public PerformType performType;                                                               //播放type
            public PerformType endPerformType;                                    //结束播放type
            public bool audioComplete;
            public bool effectComplete;
            public EffectIdentifier effectIdentifier;
            public GameObject effectRoot;                                //自建特效创建挂点
            public EffectManager.EffectHandler effectHandler;    //自建特效handler
            /// <summary>
            /// When true the effect is created through EffectManager and tracked by effectHandler;
            /// otherwise it is created on the DisplayComp and tracked by effectIdentifier.
            /// </summary>
            public bool isOwnCreate;
            public BattleUnitConfig.MoveType moveType;
            public Vector3 moveParabolaSpeed;
            /// <summary>
            /// Falls back to EffectDurationConfig by the config's display key when effectDuration
            /// is 0 or less, even when GetEffectDisplayKey picks a skill's hit effect instead; 0
            /// means no time limit in Update.
            /// </summary>
            public float EffectDuration
            {
                get
                {
                    if (cfg == null)
                        return 0f;
                    if (cfg.effectDuration <= 0)
                    {
                        if (!string.IsNullOrEmpty(cfg.effectDisplayKey.DisplayKey))
                        {
                            return EffectDurationConfig.Instance.GetDurationByDisplayKey(cfg.effectDisplayKey.DisplayKey);
                        }
                        return 0f;
                    }
                    return cfg.effectDuration;
                }
            }

            public void Release(DisplayComp displayComp)
            {
                // Does nothing unless an effect was started; clearing effectComplete afterwards
                // makes a second call a no-op.
                if (effectComplete)
                {
                    if (isOwnCreate)
                    {
                        effectHandler.Release(true);
                    }
                    else
                    {
                        displayComp.CancelEffect(effectIdentifier);
                        effectIdentifier = default;
                    }
                    effectComplete = false;
                }
            }
        }


        public class PerformTimeLine
        {
            public float duration;

            public List<float> timePoints = new List<float>();

            public Dictionary<int, Action<float>> timePointActions = new Dictionary<int, Action<float>>();
        }

        /// <summary>
        /// Filled once in the constructor; every Start replays the same entries.
        /// </summary>
        private List<BattleData> mUnitDatas = new List<BattleData>();

        /// <summary>
        /// Seconds since the turn finished, advanced only while isPlaying is true.
        /// </summary>
        private float mPlayTime;
        private BattleUnitConfig mCfg;
        private Unit mOwn;
        private Unit mTarget;
        private Action<long> mEndCallback;
        private Action<PerformType, bool> OnPerformStateChange;
        /// <summary>
        /// null means stopped or never started, false means started and still turning, and true
        /// means the timeline is running.
        /// </summary>
        public bool? isPlaying { get; private set; }

        /// <summary>
        /// Last reported value for each PerformType, where a missing key counts as false; clearing
        /// it lets the next true be reported again.
        /// </summary>
        private Dictionary<PerformType, bool> mStateDic = new Dictionary<PerformType, bool>();

        private void SetPerformState(PerformType type, bool state)
        {
            var status = mStateDic.GetValueOrDefault(type, false);
            // Unchanged values are not reported, and the shown calls only ever pass true, so each
            // type fires at most once between clears.
            if (status == state)
            {
                return;
            }
            mStateDic[type] = state;
            OnPerformStateChange?.Invoke(type, state);
        }
        /// <summary>
        /// 获取本次特效表现 (优先采用技能配置)
        /// </summary>
        /// <param name="battleData"></param>
        /// <returns></returns>
        public string GetEffectDisplayKey(BattleData battleData)
        {
            // Skill ids are read in the order given to Start, with zeros skipped; for a Hit part
            // the first non-empty HitEffect wins, while Attack and Move parts and null skill info
            // fall through to the config's key.
            if (mSkillIds.Count > 0)
            {
                foreach (var skillId in mSkillIds)
                {
                    if(skillId == 0)
                        continue;
                    var skillCfg = GameCommon.Cfg.CHeroSkill.I(skillId);
                    var skillInfo = GameCommon.Cfg.CHeroSkillInfo.I(skillCfg.SkillId);
                    if (skillInfo != null)
                    {
                        switch (battleData.performType)
                        {
                            case PerformType.Attack:
                                break;
                            case PerformType.Move:
                                break;
                            case PerformType.Hit:
                                if (!string.IsNullOrEmpty(skillInfo.HitEffect))
                                {
                                    return skillInfo.HitEffect;
                                }
                                break;
                        }
                    }
                }
            }
            return battleData.cfg.effectDisplayKey.DisplayKey;
        }

        private List<int> mSkillIds = new List<int>();

        public BattlePerformManager(BattleUnitConfig cfg, Unit ownUnit, Action<PerformType, bool> stateChangeEvent = null)
        {
            // With skill effects configured, each non-null SkillEffect adds up to three parts,
            // each ending on its own type; otherwise the obsolete attackData/hitData pair is used.
            if (cfg.attackSkillEffect != null && cfg.attackSkillEffect.Count > 0)
            {
                foreach (var skillEffect in cfg.attackSkillEffect)
                {
                    if(skillEffect == null)
                        continue; 
                    if (skillEffect.fireEffect != null)
                    {
                        mUnitDatas.Add(new BattleData()
                        {
                            cfg = skillEffect.fireEffect,
                            performType = PerformType.Attack,
                            effectRoot = skillEffect.effectRoot,
                            isOwnCreate = skillEffect.fireEffect.IsSelfEffect,
                            endPerformType = PerformType.Attack,
                        });
                    }
                    // Move parts are always created through EffectManager, so their handler can
                    // carry the flight tween.
                    if (skillEffect.moveEffect != null)
                    {
                        mUnitDatas.Add(new BattleData()
                        {
                            cfg = skillEffect.moveEffect,
                            performType = PerformType.Move,
                            isOwnCreate = true,
                            effectRoot = skillEffect.effectRoot,
                            moveType = skillEffect.moveType,
                            moveParabolaSpeed = skillEffect.moveParabolaSpeed,
                            endPerformType = PerformType.Move,
                        });
                    }
                    if (skillEffect.hitEffect != null)
                    {
                        mUnitDatas.Add(new BattleData()
                        {
                            cfg = skillEffect.hitEffect,
                            performType = PerformType.Hit,
                            effectRoot = skillEffect.effectRoot,
                            endPerformType = PerformType.Hit,
                        });
                    }
                }
            }
            else
            {
                var battleData = new BattleData()
                {
                    cfg = cfg.attackData,
                    performType = PerformType.Attack,
                    endPerformType = PerformType.Attack,

                };
                mUnitDatas.Add(battleData);
                // A hit part is only added when it has an effect key or a sound; otherwise the
                // attack part ends on Hit, so listeners still get the Hit state when the attack
                // effect ends or the perform stops.
                if (!string.IsNullOrEmpty(cfg.hitData.effectDisplayKey.DisplayKey) || cfg.hitData.audioID > 0)
                {
                    mUnitDatas.Add(new BattleData()
                    {
                        cfg = cfg.hitData,
                        performType = PerformType.Hit,
                        endPerformType = PerformType.Hit,
                    });
                }
                else
                {
                    battleData.endPerformType = PerformType.Hit;
                }
            }
            mCfg = cfg;
            mOwn = ownUnit;

            OnPerformStateChange = stateChangeEvent;
        }

        private Vector3 GetTargetPos(Unit targetUnit, string pointName)
        {
            // Uses the named mount point on the target's display when found, otherwise the unit's
            // position.
            var target = targetUnit.GetComponent<DisplayComp>()?.GetMountPoint(pointName);
            if (target != null)
            {
                return target.position;
            }
            return targetUnit.Position;
        }

        /// <summary>
        /// Runs each frame for one part; each step fires once, gated by its flag and compared with
        /// the shared mPlayTime.
        /// </summary>
        private void Update(BattleData cfg, Unit ownUnit, Unit targetUnit)
        {
            BattleUnitData unitCfg = cfg.cfg;
            DisplayComp displayComp = ownUnit.GetComponent<DisplayComp>();
            // Sound fires on the first frame with mPlayTime at or past audioDelay; audioComplete
            // is set even when audioID is 0, so the check is not repeated.
            if (!cfg.audioComplete && unitCfg.audioDelay <= mPlayTime)
            {
                //播放音效
                if (unitCfg.audioID > 0)
                {
                    SetPerformState(cfg.performType, true);
                    displayComp.PlaySound(unitCfg.audioID);
                }
                cfg.audioComplete = true;
            }
            var effectKey = GetEffectDisplayKey(cfg);
            var effectDuration = cfg.EffectDuration;
            //有时长限制的特效
            float effectEndTime = effectDuration > 0 ? unitCfg.effectDelay + effectDuration + 0.1f : float.MaxValue;
            // If one frame jumps past the whole window, effectComplete stays false and the effect
            // is never created.
            if (!cfg.effectComplete && unitCfg.effectDelay <= mPlayTime && effectEndTime > mPlayTime)
            {
                // Set before anything is created, so a missing key, missing position or null
                // target still counts as done and is not tried again.
                cfg.effectComplete = true;
                //播放特效
                if (!string.IsNullOrEmpty(effectKey))
                {
                    SetPerformState(cfg.performType, true);
                    var position = default(Vector3?);
                    // Self effects start at the configured effectRoot or, failing that, the
                    // caster's EffectRoot mount point; other effects start at the target's
                    // EffectRoot mount point or position.
                    if (unitCfg.IsSelfEffect)
                    {
                        if (cfg.effectRoot != null)
                        {
                            position = cfg.effectRoot.transform.position;
                        }
                        else
                        {
                            position = displayComp.GetMountPoint("EffectRoot")?.position;
                        }
                    }
                    else
                    {
                        // Returning here also skips the end-of-effect check below for this frame.
                        if (targetUnit == null)
                            return;
                        position = GetTargetPos(targetUnit, "EffectRoot");
                    }



                    // A self effect with neither an effectRoot nor an EffectRoot mount point has
                    // no position and creates nothing.
                    if (position != null)
                    {
                        if (cfg.isOwnCreate)
                        {
                            var OwnMountPoint = displayComp.GetMountPoint(BUFF_POINT);

                            // Created under the caster's BuffPoint mount point, then moved to the
                            // world position chosen above.
                            cfg.effectHandler = EffectManager.Instance.CreateEffect(effectKey, OwnMountPoint, Vector3.one);
                            cfg.effectHandler.Position = position.Value;

                            if (unitCfg.effectLookTarget && targetUnit != null)
                            {
                                var targetPos = GetTargetPos(targetUnit, BUFF_POINT);
                                // A zero direction gives identity, so LookRotation never receives
                                // a zero vector.
                                var curRotation = (targetPos - position.Value) == Vector3.zero ?
                                    Quaternion.identity :
                                    Quaternion.LookRotation(targetPos - position.Value);
                                cfg.effectHandler.Rotation = curRotation;
                            }
                            else
                            {
                                // This branch reads effectRoot only when one is configured; a
                                // position from the EffectRoot mount point keeps the default up.
                                if (cfg.effectRoot != null)
                                    cfg.effectHandler.Up = cfg.effectRoot.transform.up;
                            }
                        }
                        else
                        {
                            // Same aiming as the EffectManager case, but the rotation is passed to
                            // the display when the effect is created.
                            if (unitCfg.effectLookTarget && targetUnit != null)
                            {
                                var targetPos = GetTargetPos(targetUnit, BUFF_POINT);
                                var curRotation = (targetPos - position.Value) == Vector3.zero ?
                                    Quaternion.identity :
                                    Quaternion.LookRotation(targetPos - position.Value);
                                cfg.effectIdentifier = displayComp.CreateEffect(effectKey, position.Value, curRotation);
                            }
                            else
                            {
                                cfg.effectIdentifier = displayComp.CreateEffect(effectKey, position.Value);
                            }
                        }

                        //移动类效果
                        if (cfg.performType == PerformType.Move && targetUnit != null)
                        {
                            // Own-created effects already hold their handler; display effects are
                            // looked up by their identifier.
                            var effectHandler = cfg.isOwnCreate ? cfg.effectHandler : displayComp.GetEffectHandler(cfg.effectIdentifier);
                            // The flight ends at the target's horizontal position, and the height
                            // is the higher of the caster's and the target's.
                            var targetPos = new Vector3(targetUnit.Position.x, position.Value.y, targetUnit.Position.z);
                            // Example: randomOffset 2 moves the landing point by up to 2 units
                            // each way on x and z, drawn separately.
                            if (!Mathf.Approximately(cfg.cfg.randomOffset, 0))
                            {
                                //添加随机偏移
                                targetPos += new Vector3(UnityEngine.Random.Range(-cfg.cfg.randomOffset, cfg.cfg.randomOffset), 0,
                                    UnityEngine.Random.Range(-cfg.cfg.randomOffset, cfg.cfg.randomOffset));
                            }

                            //处理特效目标位置高度，如果目标高度高于当前高度，高度取施法目标高度（解决打空中的目标）
                            targetPos.y = position.Value.y < targetUnit.Position.y? targetUnit.Position.y : position.Value.y;

                            // The component arrives asynchronously, so the tween is set up in the
                            // continuation with the captured start and end points; a null result
                            // leaves the effect where it was created.
                            effectHandler.GetOrAddComponentAsync<TweenParabolaPosition>().ContinueWith((tweenPos) =>
                            {

                                if (tweenPos != null)
                                {
                                    //设置动画参数
                                    tweenPos.from = position.Value;
                                    tweenPos.to = targetPos;
                                    //生成类型
                                    tweenPos.dir = cfg.moveType == MoveType.Line ? Vector3.zero : cfg.moveParabolaSpeed;
                                    //持续时间
                                    tweenPos.duration = effectDuration;
                                    //播放类型
                                    tweenPos.style = UITweener.Style.Once;

                                    //动画类型
                                    tweenPos.tweenType = Tween.TweenType.linear;
                                    tweenPos.worldSpace = true;
                                    // Reset to the start point before playing, so a reused
                                    // component begins at the caster.
                                    tweenPos.ResetToBegin();
                                    tweenPos.Play();
                                }

                            });
                        }
                    }
                }
            }

            // Release clears effectComplete, but the start check's effectEndTime > mPlayTime
            // condition keeps the effect from being created again in the same perform.
            if (cfg.effectComplete && effectEndTime < mPlayTime)
            {
                // Only the legacy attack part without a hit part has differing types; its end
                // reports Hit.
                if (cfg.endPerformType != cfg.performType)
                {
                    SetPerformState(cfg.endPerformType, true);
                }
                ReleaseEffect(cfg);
            }
        }


        /// <summary>
        /// FromToRotation maps the configured attackDir onto the flattened direction to the target.
        /// Without a MovementComp the callback runs at once, still inside Start.
        /// </summary>
        public void RotationTo(Unit targetUnit, Action endCallback)
        {
            //处理朝向
            var dir = targetUnit.Position - mOwn.Position;
            dir.y = 0;

            var movementComp = mOwn.GetComponent<MovementComp>();
            if (movementComp == null)
            {
                endCallback?.Invoke();
                return;
            }
            movementComp.RotationTo(Quaternion.FromToRotation(mCfg.attackDir, dir), endCallback);
        }

        /// <summary>
        /// Resets play time and skill ids for a new perform; isPlaying stays false until the turn
        /// completes, and a Stop in between sets it to null, so OnRotationComplete then does
        /// nothing.
        /// </summary>
        public void Start(Unit targetUnit, Action<long> endCallback, List<int> skillIds = null)
        {
            mPlayTime = 0f;
            isPlaying = false;
            mTarget = targetUnit;
            mEndCallback = endCallback;
            mSkillIds.Clear();
            if (skillIds != null)
            {
                mSkillIds.AddRange(skillIds);
            }
            //旋转
            RotationTo(targetUnit, OnRotationComplete);
        }

        private void OnRotationComplete()
        {
            if (isPlaying != null)
            {
                isPlaying = true;

                // ResetState rewinds Attack even if it is already playing, so back-to-back
                // performs restart the clip.
                var animComp = mOwn?.GetComponent<BattleAnimationComp>();
                if (animComp == null)
                {
                    return;
                }
                //播放动画
                animComp.ResetState(UnitAnimationState.Attack);
            }


        }

        public void Update(float deltaTime)
        {
            if (isPlaying != null && (bool)isPlaying)
            {
                //更新时间轴
                mPlayTime += deltaTime;

                // The frame that reaches the duration ends the perform without updating the parts;
                // effects still alive are released by Stop.
                if (mPlayTime >= mCfg.duration)
                {
                    End();
                }
                else
                {
                    foreach (BattleData data in mUnitDatas)
                    {
                        Update(data, mOwn, mTarget);
                    }
                }
            }
        }

        public void Stop()
        {
            if (isPlaying != null)
            {
                // Setting null first turns any later End or OnRotationComplete into a no-op; each
                // part then reports its end state and releases its effect.
                isPlaying = null;
                foreach (var data in mUnitDatas)
                {
                    Stop(data);
                }
                mStateDic.Clear();
            }
        }


        void End()
        {
            if (isPlaying != null)
            {
                Stop();

                // The callback is cleared before it is invoked, so it runs at most once per Start.
                var endCallback = mEndCallback;
                mEndCallback = null;
                endCallback?.Invoke(mTarget.ID);
                mStateDic.Clear();
            }
        }

        private void ReleaseEffect(BattleData battleData)
        {
            var displayComp = mOwn.GetComponent<DisplayComp>();
            battleData.Release(displayComp);
        }
        private void Stop(BattleData battleData)
        {
            // Reports the end type as true and resets audioComplete so the sound can play again on
            // the next Start; effectComplete is reset by Release.
            SetPerformState(battleData.endPerformType, true);
            if (battleData.audioComplete)
            {
                battleData.audioComplete = false;
            }
            ReleaseEffect(battleData);
        }

        /// <summary>
        /// Mount point that parents own-created effects and serves as the aim point on the target.
        /// </summary>
        private const string BUFF_POINT = "BuffPoint";
    }
}
