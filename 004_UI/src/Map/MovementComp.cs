/*
 * Drives a map unit's movement on the client. A real MoveData follows movement info sent by the
 * server. An optional fake MoveData lets the displayed unit chase the real one along a catch-up
 * path. Server destination notices update the real data, restart or end the fake run, then refresh
 * follow state, trail effects and the march line and fire a movement event. A per-frame timer,
 * added on scene entry, advances both MoveData objects and copies the current one onto the
 * display. Followers offset the leader's path sideways by slot, start later by their slot's
 * distance behind, and slow down around corners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Framework;
using GameCommon;
using Cfg = GameCommon.Cfg;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameEvent;
using Map;
using Services.Effect;
using GARBEZO;
using UnityEngine;

namespace Map
{
    public sealed class MovementComp : UnitComp
    {
        /// <summary>
        /// Keys for mEffects. Each value names one effect slot, and a slot holds at most one live
        /// effect at a time.
        /// </summary>
        enum MovementEffectType
        {
            SpeedUp,
            Move,
            SuperSpeedUp
        }

        /// <summary>
        /// The chase-line movement. It is only shown while IsFake is true, but Update advances it
        /// every frame regardless.
        /// </summary>
        private MoveData                                                   mFakeMovementData;
        /// <summary>
        /// The movement applied from server info. Duration always reads from this one, even while
        /// the fake line is current.
        /// </summary>
        private MoveData                                                   mMovementData;
        public  Vector3?                                                   TargetPos;
        /// <summary>
        /// The last MovementUnitInfo applied or received. Its followedUnitId also carries a pending
        /// leader ID from InitFromData until EnterScene or OnWaitingUnitEnterScene consumes it and
        /// resets it to 0.
        /// </summary>
        private MovementUnitInfo                                           mMovementUnitInfo;
        /// <summary>
        /// Zero means no update timer is registered. EnsureUpdateTimer and RemoveUpdateTimer rely
        /// on this to stay idempotent.
        /// </summary>
        private long                                                       mUpdateTimerID;
        /// <summary>
        /// A follow path whose start time is still in the future. FollowCommander holds it here
        /// until GameTime.Time reaches its moveTime.
        /// </summary>
        private MovementUnitInfo                                           mFollowUnitInfo;
        /// <summary>
        /// Per-point speed factors matching mFollowUnitInfo.Path. They are passed to UpdateSpeed
        /// together with that path.
        /// </summary>
        private List<float>                                                mFollowSpeeds;
        private Dictionary<MovementEffectType, EffectIdentifier>           mEffects = new Dictionary<MovementEffectType, EffectIdentifier>();
        /// <summary>
        /// Units following this one. A follower's position in the list is its formation slot, so
        /// removing an entry shifts the slots of every later follower.
        /// </summary>
        public  List<long>                                                 FollowUnitIDList = new List<long>();
        /// <summary>
        /// Chord length used by GetRoundPosWithIndex to space fanned positions. It is set to 3 in
        /// Initialize.
        /// </summary>
        private float                                                      mRoundDistance;
        
        public bool IsFake { get; private set; }

        /// <summary>
        /// Reports false until some movement info has been stored.
        /// </summary>
        public bool IsSpeedUp { get { return this.mMovementUnitInfo?.isSpeedUp ?? false; } }
        /// <summary>
        /// Resolved through a GetComponent lookup on every access. Returns null for unit types
        /// other than troop, union ship and union pirate ship, so callers use ?. on it.
        /// </summary>
        public IMovementControllerComp MovementControllerComp
        {
            get
            {
                switch (Master.UnitType)
                {
                    case (int)UnitType.TroopUnit:
                        return GetComponent<TroopComp>();
                    case (int)UnitType.UnionShip:
                        return GetComponent<UnionShipComp>();
                    case (int)UnitType.UnionShipPirate:
                        return GetComponent<UnionPirateComp>();
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Acts only while the current MoveData is Moving. Passing null into UpdateMovementInfo
        /// takes its empty-path branch, which calls Current.Stop.
        /// </summary>
        public void StopMove(bool needUpdate = true)
        {
            if (Current.MoveState == MoveState.Moving)
            {
                UpdateMovementInfo(null, null);
            }
        }

        /// <summary>
        /// Sends the fake line from its own position to catch up with the real unit. The run ends
        /// when the real unit arrives, or after delay (3000 by default) if the real unit is no
        /// longer moving. The speed is set so the path length is covered in that time. callback is
        /// handed to the fake MoveData, or invoked at once when the two positions are within 0.5.
        /// </summary>
        public void StartFakeRunAfterReal(Action callback = null, long delay = 0)
        {
            //实际队伍和假线几乎重合，不用显示假线
            if (Vector3.Distance(mFakeMovementData.Agent.Position, mMovementData.Agent.Position) < 0.5f)
            {
                mMovementData.Agent.Rotation = mFakeMovementData.Agent.Rotation;
                callback?.Invoke();
                return;
            }

            // The catch-up path joins the real path ahead of the fake position when the real path
            // has at least two points. Otherwise it falls back to a straight two-point segment.
            List<Vector3> path = null;
            if (mMovementData.Path != null && mMovementData.Path.Count >= 2)
            {
                path = CalculateRunAfterPath(mMovementData.Path, mFakeMovementData.Agent.Position);
            }

            if (path == null)
            {
                path = new List<Vector3>()
                {
                    mFakeMovementData.Agent.Position,
                    mMovementData.Agent.Position,
                };
            }

            delay = delay > 0 ? delay : 3000;
            if (mMovementData.MoveState == MoveState.Moving) //若real还在跑，以real的到达时间为结束时间
            {
                // delay becomes the time left until the real arrival. It is in the same units as
                // GameTime.Time, since the two are subtracted.
                delay = mMovementData.GetArrivedTime() - GameCommon.GameTime.Time;
            } 
            
            // Length per delay unit, times 1000. Example: a path of 30 with delay 3000 gives 30 /
            // 3000 × 1000 = 10. A delay of 1 makes the speed 1000 times the path length, so the
            // fake line finishes almost at once.
            var speed = TroopUnitHelper.CalculatePointSetLength(path) / delay * 1000f;
            mFakeMovementData.Agent.moveSpeed = Mathf.Max(speed, 0.1f); //最小速度为0.1
            mMovementData.Agent.Rotation                              = mFakeMovementData.Agent.Rotation; //方向调整过来先
            mFakeMovementData.UpdateMovementInfo(path, GameTime.Time, 0, callback);
        }

        /// <summary>
        /// Returns pos followed by the part of realPath after the point closest to pos. Example:
        /// for [A, B, C, D] with B closest, the result is [pos, C, D]. When the last point is
        /// closest, the result is [pos, D]. Returns null for a null or empty path.
        /// </summary>
        private List<Vector3> CalculateRunAfterPath(IReadOnlyList<Vector3> realPath, Vector3 pos)
        {
            if (realPath == null || realPath.Count == 0)
            {
                return null;
            }

            var minDistance = float.MaxValue;
            var minIndex = 0;
            for (int i = 0; i < realPath.Count; i++)
            {
                var dis = Vector3.Distance(pos, realPath[i]);
                if (dis < minDistance)
                {
                    minDistance = dis;
                    minIndex = i;
                }
            }

            var targetPath = new List<Vector3>();
            targetPath.Add(pos);
            // Steps past the nearest point so the chase does not turn back to a point beside it.
            // This is skipped when the nearest point is already the last one.
            if (minIndex < realPath.Count - 1)
            {
                minIndex++;
            }

            for (int i = minIndex; i < realPath.Count; i++)
            {
                targetPath.Add(realPath[i]);
            }

            return targetPath;
        }

        /// <summary>
        /// Switching to the fake line copies the real agent into the fake agent, so the displayed
        /// unit does not jump. Switching back copies nothing, and Current simply reads the real
        /// data again.
        /// </summary>
        public void SetFakeLineState(bool isFake)
        {
            if (IsFake == isFake)
            {
                return;
            }

            IsFake = isFake;
            if (isFake)
            {
                mFakeMovementData.Agent.CopyFrom(mMovementData.Agent);
            }
        }

        /// <summary>
        /// A null info, null points or empty points stops the current movement and leaves the
        /// stored info and TargetPos unchanged. Otherwise the code sets speed, duration and stage
        /// speeds before handing the path to MoveData, and turns the agent to face the path
        /// afterwards.
        /// </summary>
        private void UpdateMovementInfo(MovementUnitInfo info, List<float> stageSpeed = null)
        {
            if (info?.points == null || info.points.Count == 0)
            {
                Current?.Stop();
                
                return;
            }

            TargetPos             = info.targetPos?.Pos3;
            mMovementUnitInfo     = info;
            mMovementData.MoveSpeed       = info.moveSpeed;
            mMovementData.duration = info.expectedTime;
            mMovementUnitInfo.isSpeedUp = info.isSpeedUp;
            mMovementData.UpdateSpeed(stageSpeed);
            mMovementData.UpdateMovementInfo(info.Path, info.moveTime, info.moveDistance);
            mMovementData.RotationToCurrent();
        }

        /// <summary>
        /// Server notice of new destinations. The speed is read before the update, so the code can
        /// tell whether the new info changed it.
        /// </summary>
        [MsgHandler(MsgScopeType.Friend)]
        private void OnUpdateUnitDestinationsNtf(UpdateUnitDestinationsNtf ntf)
        {
            if (this.GetComponent<TroopComp>() != null)
            {
                Logger.Info($"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  UpdateUnitDestinationsNtf Path{ntf.movementInfo?.Path?.Count ?? 0} scene{Master.BelongScene.ID}"
                          + $"isForce:{ntf.isForce} IsFake:{IsFake} MoveState:{mMovementData.MoveState}");
            }
            var oriSpeed = this.mMovementData.MoveSpeed;
            UpdateMovementInfo(ntf.movementInfo);

            // 是否强制中断当前移动继续移动
            if (ntf.isForce && IsFake)
            {
                // A forced notice during a fake run hands completion to TroopComp, but only for
                // troop units.
                if (Master.UnitType == (int)UnitType.TroopUnit)
                {
                    this.GetComponent<TroopComp>()?.OnFakeRunAfterRealComplete();
                }
            }
            else if (!Mathf.Approximately(oriSpeed, mMovementData.MoveSpeed) && IsFake) //速度没变，不要改变fake line；若真线正在移动，不需要启动
            {
                // The fake line's pending callback is detached first. It then runs exactly once
                // here, or is passed on to the new chase, and the old fake run cannot also fire
                // it.
                var callback = mFakeMovementData.mCallback;
                mFakeMovementData.mCallback = null;
                if (mFakeMovementData.MoveState == MoveState.Moving)
                {
                    //fake还在跑，结束后，关闭假线
                    SetFakeLineState(false);
                    callback?.Invoke();
                }
                else //已到达，启动新的追击假线
                {
                    //trip=1ms，没有NoticeComp 有真线到达时，直接让假线隐藏
                    StartFakeRunAfterReal(callback, 1);
                }
            }
            
            // The follow state is only refreshed when ntf.movementInfo is present, as the earlier
            // code also tolerates a null movementInfo.
            if (ntf.movementInfo != null)
            {
                UpdateCurrentFollowUnitID(ntf.movementInfo.followedUnitId);
            }
            // Effects, the march line and listeners are refreshed after every notice, including
            // one without movement info.
            UpdateMoveEffect();
            MovementControllerComp?.UpdateLine();
            EventMgr.I.FireEvent(TEventType.OnUnitMovementUpdate, Master.ID);
        }

        /// <summary>
        /// Each of the three effect slots is created or cancelled from the current state, so the
        /// method can be called repeatedly. CreateEffect does nothing for a slot that is already
        /// filled, so a new effect name only takes effect after that slot has been cancelled.
        /// </summary>
        public void UpdateMoveEffect()
        {
            //超速效果
            if (IsSpeedUp && MoveState == MoveState.Moving)
            {
                CreateEffect(MovementEffectType.SpeedUp, "DK_Boat_Speed_Up", "SpeedUpEffectRoot");
            }
            else
            {
                CancelEffect(MovementEffectType.SpeedUp);
            }

            //行军航海尾迹
            if (MoveState == MoveState.Moving)
            {
                var effName = "DK_Fx_Common_Ship_Move"; //默认
                var troopComp = GetComponent<TroopComp>();
                if (troopComp != null)
                {
                    // The troop's skin config may supply the wake prefab. A missing config row or
                    // a null prefab falls back to the default wake.
                    effName = Cfg.CSkin.I(troopComp.MoveEffectId)?.DKPrefab ?? "DK_Fx_Common_Ship_Move";
                }
                else
                {
                    switch (Master.UnitType)
                    {
                        case (int)UnitType.UnionShip or (int)UnitType.UnionShipPirate:
                            effName = "DK_Boat_Wake_Particles_UnionShip"; // 联盟船/联盟新手海盗船
                            break;
                    }   
                }

                CreateEffect(MovementEffectType.Move, effName, "MoveEffectRoot");
            }
            else
            {
                CancelEffect(MovementEffectType.Move);
            }

            // The super-speed effect needs a positive TroopMarchTime, a Moving state and a
            // non-empty effect name from the controller. Any other combination cancels it.
            if (GetComponent<NumericComp>().NumericData.TroopMarchTime > 0
             && MoveState == MoveState.Moving)
            {
                var effect = MovementControllerComp?.GetSuperMoveEffect();
                if (!string.IsNullOrEmpty(effect))
                {
                    CreateEffect(MovementEffectType.SuperSpeedUp, effect, "MoveEffectRoot");
                }
                else
                {
                    CancelEffect(MovementEffectType.SuperSpeedUp);
                }
            }
            else
            {
                CancelEffect(MovementEffectType.SuperSpeedUp);
            }
        }

        private void UpdateLine()
        {
            MovementControllerComp?.UpdateLine();
        }

        void OnJoinUnion(bool isInvite)
        {
            OnSeaAreaChanged();
        }

        /// <summary>
        /// Skips empty names. A slot whose stored identifier equals default is treated as empty and
        /// is re-created. If creation fails, the default identifier is stored, and the next call
        /// tries again.
        /// </summary>
        void CreateEffect(MovementEffectType type, string effectName, string mountPoint)
        {
            if (string.IsNullOrEmpty(effectName))
            {
                return;
            }

            if (!mEffects.TryGetValue(type, out EffectIdentifier identifier) || identifier == default)
            {
                identifier = GetComponent<DisplayComp>()
                            .CreateMountPointEffect(effectName, mountPoint, Vector3.zero, Vector3.one);
                if (type == MovementEffectType.SuperSpeedUp)
                {
                    GARBEZO.D.I?.Info($"UpdateMoveEffect SuperSpeedUp effectName:{effectName} for UnitID:{Master.ID} :{identifier == default}");
                }
                mEffects[type] = identifier;
            }
        }

        /// <summary>
        /// Iterates over a snapshot of the values, then clears the map so later CreateEffect calls
        /// start fresh.
        /// </summary>
        void CancelAllEffects()
        {
            foreach (var id in mEffects.Values.ToList())
            {
                GetComponent<DisplayComp>().CancelEffect(id);
            }

            mEffects.Clear();
        }

        /// <summary>
        /// Does nothing for an empty or default slot. Otherwise it cancels the effect through
        /// DisplayComp and removes the key.
        /// </summary>
        void CancelEffect(MovementEffectType type)
        {
            if (!mEffects.TryGetValue(type, out EffectIdentifier identifier) || identifier == default)
            {
                return;
            }

            GetComponent<DisplayComp>().CancelEffect(identifier);
            mEffects.Remove(type);
        }

        void OnSeaAreaChanged()
        {
            UpdateLine();
        }
        /// <summary>
        /// Only troop units have a follower component. Every other type gets null, and the follow
        /// notifications are skipped for them.
        /// </summary>
        public IFollowerComp FollowerComp
        {
            get
            {
                switch (Master.UnitType)
                {
                    case (int)UnitType.TroopUnit:
                        return GetComponent<TroopComp>();
                    default:
                        return null;
                }
            }
        }

        #region LifeCycle Method

        public override void Initialize()
        {
            base.Initialize();

            // The real data is bound to the unit. The fake data gets only the unit ID.
            this.mMovementData = new MoveData(Master);
            this.mFakeMovementData = new(null, Master.ID);

            mRoundDistance = 3f;
        }

        /// <summary>
        /// Keeps info that is already stored. A unit with no movement info gets an empty
        /// MovementUnitInfo, so later dereferences such as StopFollow's have an object to work on.
        /// </summary>
        public override void InitFromData(UnitInfo unitInfo)
        {
            if (mMovementUnitInfo == null)
            {
                mMovementUnitInfo = unitInfo.movementInfo ?? new MovementUnitInfo();
            }
        }

        /// <summary>
        /// Both MoveData objects report to the same handler, so state changes of the non-current
        /// line also refresh effects and animation.
        /// </summary>
        public override void PostInit()
        {
            base.PostInit();
            mMovementData.onMoveStateChange = MoveStateChange;
            mFakeMovementData.onMoveStateChange = MoveStateChange;
        }
        
        public override void EnterScene()
        {
            base.EnterScene();

            EnsureUpdateTimer();
            if (mMovementUnitInfo != null)
            {
                // A stored leader ID means the unit should resume following. If the leader is
                // already loaded, following starts now. Otherwise the unit waits for the leader's
                // OnTroopEnterScene event. The pending ID is cleared only once following has
                // started.
                if (this.mMovementUnitInfo.followedUnitId > 0)
                {
                    var leader = this.GetSystem<UnitSystem>().GetUnit(this.mMovementUnitInfo.followedUnitId);
                    if (leader != null)
                    {
                        this.StartFollow(this.mMovementUnitInfo.followedUnitId);
                        this.mMovementUnitInfo.followedUnitId = 0;
                    }
                    else
                    {
                        EventMgr.I.RegisterEvent<long, long>(TEventType.OnTroopEnterScene,
                            this.OnWaitingUnitEnterScene,
                            this);
                    }
                }
                else
                {
                    // Without a leader, the stored server movement is applied directly.
                    UpdateMovementInfo(this.mMovementUnitInfo);
                }
            }

            // 为移动状态播放动画
            UnitAnimationHelper.PlayAnimationByMovement(Master, true);
            
            UpdateLine();
            UpdateMoveEffect();
            EventMgr.I.RegisterEvent(TEventType.SeaAreaChanged, OnSeaAreaChanged, this);
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, OnSeaAreaChanged, this);
            EventMgr.I.RegisterEvent<bool>(TEventType.OnJoinUnion, OnJoinUnion, this);
        }

        /// <summary>
        /// Undoes EnterScene: the timer, effects, march line and every event registered with this
        /// object as owner, then runs the base exit last.
        /// </summary>
        public override void ExitScene()
        {
            RemoveUpdateTimer();
            CancelAllEffects();
            if (Master != null)
            {
                this.GetSystem<MarchLineSystem>()?.RemoveLine(Master.ID);
            }
            EventMgr.I.UnregisterEvent(this);

            base.ExitScene();
        }

        /// <summary>
        /// Changes only the current MoveData and ignores speeds approximately equal to the present
        /// one.
        /// </summary>
        public void UpdateSpeed(float speed, bool needUpdate)
        {
            if (Mathf.Approximately(Current.MoveSpeed, speed))
            {
                return;
            }

            Current.MoveSpeed = speed;
        }

        #endregion

        /// <summary>
        /// offset is applied relative to the unit's present rotation, while RotationTo takes an
        /// absolute target.
        /// </summary>
        public void Rotation(Quaternion offset, Action callback = null)
        {
            this.Current.RotationTo(this.Master.Rotation * offset, callback);
        }

        public void RotationTo(Quaternion to, Action callback = null)
        {
            this.Current.RotationTo(to, callback);
        }

        /// <summary>
        /// Both lines advance every frame, so the hidden one keeps its own progress. The display
        /// then follows Current, and follow polling runs last.
        /// </summary>
        public void Update(float deltaTime)
        {
            mMovementData?.Update(deltaTime);
            mFakeMovementData?.Update(deltaTime);
            UpdatePosition();
            mFollowCallback?.Invoke();
        }

        void UpdatePosition()
        {
            // A NaN x coordinate skips the display update for this frame, so a position that has
            // not been set is never pushed.
            if (float.IsNaN(Current.Agent.Position.x))
            {
                return;
            }

            GetComponent<DisplayComp>().SetPositionAndRotation(Current.Agent.Position, Current.Agent.Rotation);

            //update march line position
            if (MoveState == MoveState.Moving)
            {
                // The march line shows progress only while the current line is moving.
                this.GetSystem<MarchLineSystem>()?.UpdateMarchLinePercent(Master.ID, Current.MovePercent);
            }
        }

        void EnsureUpdateTimer()
        {
            if (this.mUpdateTimerID == 0)
            {
                this.mUpdateTimerID = this.GetComponent<TimerComp>().AddUpdateTimer(this.Update);
            }
        }

        void RemoveUpdateTimer()
        {
            if (this.mUpdateTimerID != 0)
            {
                this.GetComponent<TimerComp>().DelUpdateTimer(this.mUpdateTimerID);
                this.mUpdateTimerID = 0;
            }
        }

        private void MoveStateChange(MoveData moveData, MoveState last, MoveState cur)
        {
            MovementControllerComp?.OnMoveStateChange(moveData, last, cur);
            UpdateMoveEffect();
            UpdateLine();

            // 为移动状态播放动画
            UnitAnimationHelper.PlayAnimationByMovement(Master, false);
        }

        /// <summary>
        /// A controller that reports its own arrival time takes precedence. Otherwise the current
        /// MoveData's estimate is returned.
        /// </summary>
        public long GetRealArrivedTime()
        {
            if (MovementControllerComp != null && MovementControllerComp.GetArrivedTime(out var time))
            {
                return time;
            }

            return GetArrivedTime();
        }

        public long GetArrivedTime()
        {
            return Current.GetArrivedTime();
        }

        /// <summary>
        /// Every movement query below reads from this selection, so toggling IsFake changes what
        /// callers see without touching either MoveData.
        /// </summary>
        MoveData Current => IsFake ? mFakeMovementData : mMovementData;

        public float MoveSpeed => Current.MoveSpeed;
        public List<Vector3> Path => Current.Path;
        public Vector3 Destination => Current.Destination;
        public Vector3 StartPos => Current.StartPos;
        public long Duration => mMovementData.duration;
        public MoveState MoveState => Current.MoveState;
        public long MoveDuration => Current.MoveDuration;
        public float MoveMaxDistance => Current.MoveMaxDistance;

        /// <summary>
        /// Snapshots the current MoveData into a new MovementUnitInfo, which follow-path building
        /// then reads or overwrites.
        /// </summary>
        private MovementUnitInfo GenerateFollow()
        {
            var info = new MovementUnitInfo();
            this.Current.GenerateMovementInfo(info);
            return info;
        }

        /// <summary>
        /// Index -1 asks the leader for a slot: this unit's existing slot, or the next free one. On
        /// success the unit is registered in the leader's follower list.
        /// </summary>
        private bool SetFollowUnitInfo(long unitID, int index)
        {
            var leader = this.GetSystem<UnitSystem>().GetUnit(unitID)?.GetComponent<MovementComp>();
            if (leader == null) return false;
            if (index == -1)
            {
                index = leader.GetFreeFollowIndex(this.Master.ID);
            }

            if (!this.UpdateFollowUnitInfo(unitID, index))
                return false;
            leader.AddFollowUnitID(this.Master.ID);
            return true;
        }

        /// <summary>
        /// Builds this unit's formation path from the leader's current movement. It fails when the
        /// leader is missing or has fewer than two path points. The follow scale is applied before
        /// that path is built.
        /// </summary>
        private bool UpdateFollowUnitInfo(long unitID, int index)
        {
            var leader = this.GetSystem<UnitSystem>().GetUnit(unitID)?.GetComponent<MovementComp>();
            var leaderMovementInfo  = leader?.GenerateFollow();
            if (leaderMovementInfo?.Path == null || leaderMovementInfo.Path.Count < 2)
            {
                return false;
            }

            Master.Scale = CConstCfg.Instance.NavyShipSize * Vector3.one;
            var info = GenerateFollow();
            int colNum = CConstCfg.Instance.NavyShipLeftRightSpacing.Count;
            // Slots fill the columns across before moving to the next row. Example: with 3 lateral
            // spacings, index 4 becomes column 1, row 1.
            int col = index % colNum;
            int row = index / colNum;
            CalculateFollowPathWithSpeed(leaderMovementInfo.Path, CConstCfg.Instance.NavyShipLeftRightSpacing[col], out List<Vector3> followPath, out List<float> speedFactor);
            info.isSpeedUp = leaderMovementInfo.isSpeedUp;
            info.moveSpeed = leaderMovementInfo.moveSpeed;
            info.expectedTime = leaderMovementInfo.expectedTime;
            var distance = CConstCfg.Instance.NavyShipBornSpacing[col] + CConstCfg.Instance.NavyShipFrontRearSpacing * row;
            // Backs out the leader's path start time. Example: moveTime 10000, moveDistance 20 and
            // speed 10 give 10000 − 2000 = 8000. A slot distance of 5 then makes the follower
            // start at 8000 + 500 = 8500.
            var time = leaderMovementInfo.moveTime - (long)((leaderMovementInfo.moveDistance / leaderMovementInfo.moveSpeed) * 1000);
            info.moveTime = time + (long)(distance / leaderMovementInfo.moveSpeed * 1000);
            info.moveDistance = 0;
            info.Path = followPath;

            // A future start is parked and polled every frame through FollowCommander. Removing
            // the handler before adding it keeps it subscribed only once. A start that has already
            // passed is applied now.
            if (info.moveTime > GameTime.Time)
            {
                mFollowUnitInfo = info;
                mFollowSpeeds = speedFactor;
                this.mFollowCallback -= this.FollowCommander;
                this.mFollowCallback += this.FollowCommander;
            }
            else
            {
                UpdateMovementInfo(info, speedFactor);
            }

            return true;
        }

        /// <summary>
        /// Polled each frame while subscribed. It reports standby until the delayed start arrives,
        /// then applies the parked path with its speed factors, unsubscribes and refreshes troop
        /// visibility.
        /// </summary>
        private void FollowCommander()
        {
            if (mFollowUnitInfo == null)
            {
                this.mFollowCallback -= this.FollowCommander;
                InFollowStandBy = false;
                return;
            }

            if (mFollowUnitInfo.moveTime <= GameTime.Time)
            {
                this.mFollowCallback -= this.FollowCommander;
                var info = mFollowUnitInfo;
                mFollowUnitInfo = null;
                UpdateMovementInfo(info, mFollowSpeeds); //降速部分
                mFollowSpeeds = null;
                InFollowStandBy = false;
                GetComponent<TroopComp>()?.UpdateDisplayVisible();
            }
            else //有未结束的临时路径
            {
                InFollowStandBy = true;
                GetComponent<TroopComp>()?.UpdateDisplayVisible();
            }
        }

        /// <summary>
        /// Handles the event that lets a follower restore its leader once that leader enters the
        /// scene. It ignores the unit's own entry, other scenes and units that are not the pending
        /// leader.
        /// </summary>
        private void OnWaitingUnitEnterScene(long unitID, long sceneId)
        {
            if (unitID == this.Master.ID)
            {
                return;
            }

            if (sceneId != this.Master.BelongScene.ID)
            {
                return;
            }

            if (unitID != this.mMovementUnitInfo.followedUnitId)
            {
                return;
            }

            this.StartFollow(this.mMovementUnitInfo.followedUnitId);
            this.mMovementUnitInfo.followedUnitId = 0;
        }

        /// <summary>
        /// A per-frame hook run at the end of Update. In this class only FollowCommander is added
        /// to it.
        /// </summary>
        private event Action mFollowCallback;

        /// <summary>
        /// True while a follower waits for its delayed start. TroopComp reads it when it refreshes
        /// display visibility.
        /// </summary>
        public bool InFollowStandBy { get; private set; }

        /// <summary>
        /// A changed leader ID first detaches this unit from the old leader. A positive ID then
        /// restarts following, and each of this unit's own followers has its path rebuilt from its
        /// slot index.
        /// </summary>
        private void UpdateCurrentFollowUnitID(long currentFollowUnitID)
        {
            var oriID = this.FollowedUnitID;
            var unitSystem = this.GetSystem<UnitSystem>();
            //follow id变化, 先解除原来的leader
            if (currentFollowUnitID != oriID)
            {
                if (oriID > 0)
                {
                    var leaderMovementComp = unitSystem.GetUnit(oriID)?.GetComponent<MovementComp>();
                    leaderMovementComp?.RemoveFollowUnitID(this.Master.ID);
                }
            }

            if (currentFollowUnitID > 0)
            {
                StartFollow(currentFollowUnitID, -1);
            }

            //follow列表变化
            for (int i = FollowUnitIDList.Count - 1; i >= 0; i--)
            {
                var id = FollowUnitIDList[i];
                var movementComp = unitSystem.GetUnit(id)?.GetComponent<MovementComp>();
                movementComp?.UpdateFollowUnitInfo(Master.ID, i);
            }
        }

        /// <summary>
        /// 计算船头所在的点，根据指定的原点间的距离，计算出跟随这两点的点（只计算船头的坐标点，不是整条船的路径）
        /// </summary>
        /// <param name="oriPath">原始点集合，每个点至少有0.5米的间隔，转弯角度至少3度，否则无法计算出正确值</param>
        /// <param name="distance">与原始轨迹中间的距离</param>
        /// <param name="followPath">跟随路径的点集合</param>
        /// <param name="speedFactor">跟随路径每段的速度系数</param>
        private static void CalculateFollowPathWithSpeed(List<Vector3> oriPath, float distance, out List<Vector3> followPath, out List<float> speedFactor)
        {
            // Thins a pooled copy of the leader's path, offsets each remaining point sideways,
            // then splits each inner corner into a slow-down point, the corner and a speed-up
            // point. With n points after thinning, the result has 2 + 3 × (n − 2) points, one
            // speed factor per point. The endpoints use factor 1.
            followPath = new List<Vector3>();
            speedFactor = new List<float>();
            using var _1 = ListPool<Vector3>.Get(out var path);
            using var _2 = ListPool<Vector3>.Get(out var returnPath);
            path.AddRange(oriPath);
            RemoveNearPoints(path, 0.5f);
            RemoveNearAngle(path, 3f);
            CalculateFollowPath(path, distance, returnPath);
            for (int i = 0; i < returnPath.Count; i++)
            {
                if (i == 0 || i == returnPath.Count - 1)
                {
                    followPath.Add(returnPath[i]);
                    speedFactor.Add(1);
                    continue;
                }

                // returnPath has one point per thinned path point, so index i pairs the offset
                // corner with the leader's corner.
                CalculateFollowSpeedFactorAngleEnd(returnPath[i - 1], returnPath[i], path[i - 1], path[i], followPath, speedFactor);
                CalculateFollowSpeedFactorAngleStart(returnPath[i], returnPath[i + 1], path[i], path[i + 1], followPath, speedFactor);
            }
        }

        private static void CalculateFollowPath(List<Vector3> path, float distance, List<Vector3> returnPath)
        {
            if (path == null || path.Count < 2)
            {
                return;
            }

            // Endpoints are offset at a right angle to the first and last segment. Inner points
            // are offset along the corner bisector.
            var first = CalculateFollowPoint(path[0], path[1] - path[0], distance);
            returnPath.Add(first);
            for (int i = 1; i < path.Count - 1; i++)
            {
                var next = CalculateFollowPoint(path[i - 1], path[i], path[i + 1], distance);
                returnPath.Add(next);
            }

            var end = CalculateFollowPoint(path[^1], path[^1] - path[^2], distance);
            returnPath.Add(end);
        }

        //删掉太近的点
        public static void RemoveNearPoints(List<Vector3> path, float minDistance)
        {
            if (path == null || path.Count < 2)
            {
                return;
            }

            using var _ = ListPool<Vector3>.Get(out var returnPath);
            returnPath.Add(path[0]);
            for (int i = 1; i < path.Count - 1; i++)
            {
                var last = returnPath[^1];
                var point = path[i];
                if (Vector3.Distance(last, point) >= minDistance)
                {
                    returnPath.Add(point);
                }
            }

            returnPath.Add(path[^1]);
            path.Clear();
            path.AddRange(returnPath);
        }
        
        //删掉转角太小的节点
        public static void RemoveNearAngle(List<Vector3> path, float minAngle)
        {
            if (path == null || path.Count < 3)
            {
                return;
            }

            using var _ = ListPool<Vector3>.Get(out var returnPath);
            returnPath.Add(path[0]);
            for (int i = 1; i < path.Count - 1; i++)
            {
                var last = returnPath[^1];
                var point = path[i];
                var next = path[i + 1];
                var dirToLast = (last - point).normalized;
                var angle = Mathf.Abs(Vector3.SignedAngle((next - point).normalized, dirToLast, Vector3.up));
                if (angle > minAngle && minAngle < 180 - angle)
                {
                    returnPath.Add(point);
                }
            }

            returnPath.Add(path[^1]);
            path.Clear();
            path.AddRange(returnPath);
        }

        /// <summary>
        /// 根据start点，distance，方向，计算切线的点作为获取到的point
        /// </summary>
        private static Vector3 CalculateFollowPoint(Vector3 start, Vector3 dir, float distance)
        {
            var right = RotateDirectionAroundAxis(dir, Vector3.up, 90);
            return start + right.normalized * distance;
        }

        /// <summary>
        /// 计算半径point，point到center形成的夹角平分线上距离center为distance的点
        /// </summary>
        private static Vector3 CalculateFollowPoint(Vector3 last, Vector3 center, Vector3 end, float distance)
        {
            var dirToLast = last - center;
            var dirToNext = end - center;
            var descAngle = Vector3.SignedAngle(dirToNext, dirToLast, Vector3.up);
            var dAngle = descAngle < 0 ? 360 + descAngle : descAngle;
            if (Mathf.Abs(descAngle) < 5 || Mathf.Abs(180 - dAngle) < 5)
            {
                return CalculateFollowPoint(center, dirToNext, distance);
            }

            var angle = dAngle / 2;
            var bisectorDir = RotateDirectionAroundAxis(dirToNext, Vector3.up, angle); //center -> new
            var actLength = distance / Mathf.Sin(angle * Mathf.Deg2Rad); //center -> new distance
            var newX = center + bisectorDir.normalized * actLength;
            if ((descAngle > 0 && distance > 0) || (descAngle < 0 && distance < 0)) //处于曲线内侧，需要判断，若这个线过长，会与原线交叉
            {
                var newAngle = 90 - angle; //新新的 与 new划出的线
                var newNewLength = Mathf.Abs(distance / Mathf.Tan(newAngle * Mathf.Deg2Rad));
                var pd = Vector3.Distance(last, center) / 2;
                var nd = Vector3.Distance(end, center) / 2;
                // If either half-segment is no longer than |distance / tan(90° − half)|, the
                // offset point is pulled toward the corner. Example: half 45°, distance 2 and
                // segments 3 and 10 give 1.5 ≤ 2, so the cut is 1.5 × sin 45° ≈ 1.06.
                if (pd <= newNewLength || nd <= newNewLength)
                {
                    //获取x-new与bisectorDir的垂线交点
                    var cut = Mathf.Abs(Mathf.Min(pd, nd, newNewLength) * Mathf.Sin(angle * Mathf.Deg2Rad)) * (distance > 0 ? 1 : -1);
                    return center + bisectorDir.normalized * cut;
                }
            }

            return newX;
        }

        /// <summary>
        /// Adds the slow-down point on the follower segment ending at a corner, plus its speed
        /// factor. Example: follower segment 10, leader segment 12 and turning constant 2 give 4
        /// and 4.8. The excess over 2 is 2, so the point lies 6 along and the factor is (4 − 2) /
        /// (4.8 − 2) ≈ 0.714.
        /// </summary>
        private static void CalculateFollowSpeedFactorAngleEnd(Vector3 followStart, Vector3 followEnd,
            Vector3                                                    oriStart, Vector3    oriEnd,
            List<Vector3>                                              path,     List<float> speed)
        {
            var followDistance = Vector3.Distance(followStart, followEnd) * 0.4f; //距离乘以0.x，直接论文
            var oriDistance    = Vector3.Distance(oriStart, oriEnd)       * 0.4f;
            var dirFollow      = (followEnd - followStart).normalized;

            var safeDistance = 0f;
            var turningTime  = Mathf.Min(oriDistance, followDistance);
            if (turningTime > CConstCfg.Instance.NavyShipTurningSpeed)
            {
                safeDistance = turningTime - CConstCfg.Instance.NavyShipTurningSpeed; //需要匀速的距离
            }

            var startDecelerationPoint = followStart + dirFollow * (followDistance + safeDistance); //起始减速点
            path.Add(startDecelerationPoint);
            var stopTime = followDistance - safeDistance; //减速到0的时间
            var factor   = (stopTime) / (oriDistance - safeDistance);
            speed.Add(factor);
        }

        /// <summary>
        /// Adds the corner itself and a speed-up point on the segment leaving it, with that
        /// segment's factor and then 1. With the same numbers (4, 4.8, constant 2), the extra
        /// distance stays 0, the corner factor is 4 / 4.8 ≈ 0.833, and the speed-up point lies 4
        /// along.
        /// </summary>
        private static void CalculateFollowSpeedFactorAngleStart(Vector3 followStart, Vector3 followEnd,
            Vector3                                                     oriStart, Vector3    oriEnd,
            List<Vector3>                                               path,     List<float> speed)
        {
            var followDistance = Vector3.Distance(followStart, followEnd) * 0.4f; //距离乘以0.x，直接论文
            var oriDistance    = Vector3.Distance(oriStart, oriEnd)       * 0.4f;
            var dirFollow      = (followEnd - followStart).normalized;

            var safeDistance = 0f;
            var turningTime  = Mathf.Min(oriDistance, followDistance);
            if (turningTime < CConstCfg.Instance.NavyShipTurningSpeed)
            {
                safeDistance = turningTime - CConstCfg.Instance.NavyShipTurningSpeed; //需要匀速的距离
            }

            path.Add(followStart); //出速度位置
            var factor = (followDistance - safeDistance) / (oriDistance - safeDistance);
            speed.Add(factor);
            var startDecelerationPoint = followStart + dirFollow * (followDistance - safeDistance); //开始加速点
            path.Add(startDecelerationPoint); //加速点
            speed.Add(1);
        }

        /// <summary>
        /// Normalises the axis before building the rotation.
        /// </summary>
        private static Vector3 RotateDirectionAroundAxis(Vector3 originalDirection, Vector3 axis, float angle)
        {
            axis.Normalize();
            return Quaternion.AngleAxis(angle, axis) * originalDirection;
        }

        /// <summary>
        /// Index 0 keeps curPos. Other indices are fanned around targetPos at the same radius and
        /// alternate sides: 1 → +1 step, 2 → −1 step, 3 → +2 steps. The step is 180 / childCount
        /// within radius 3. Beyond that radius, the step keeps a chord of 3. Example: at radius 10
        /// it is 2 × asin(0.15) ≈ 17.3°.
        /// </summary>
        public Vector3 GetRoundPosWithIndex(int index, Vector3 targetPos, Vector3 curPos, int childCount)
        {
            if (index == 0)
            {
                return curPos;
            }

            var roundDegree = 180f / childCount;
            var fanRotaEuler = 0f;
            var distance     = Vector3.Distance(targetPos, curPos);
            var dir          = (curPos - targetPos).normalized;
            if (mRoundDistance >= distance)
            {
                fanRotaEuler = roundDegree;
            }
            else
            {
                var angle = Mathf.Asin(mRoundDistance / 2 / Vector3.Distance(targetPos, curPos)) * 2 * Mathf.Rad2Deg;
                fanRotaEuler = Mathf.Clamp(angle, 0, 90);
            }

            var direction = index % 2 == 0 ? -1 : 1;
            var eulerY    = (index + 1) / 2 * fanRotaEuler * direction;
            var offsetPos = Quaternion.Euler(0, eulerY, 0) * dir * distance;
            return targetPos + offsetPos;
        }

        /// <summary>
        /// FollowedUnitID is set before SetFollowUnitInfo and reset to 0 on failure. The leader
        /// registration at the end has no effect after success, because AddFollowUnitID ignores IDs
        /// already listed.
        /// </summary>
        public void StartFollow(long unitID, int index = -1, bool update = false)
        {
            long oldID = FollowedUnitID;
            if (oldID > 0 && oldID != unitID)
            {
                StopFollow(false);
            }

            FollowedUnitID = unitID;
            if (!SetFollowUnitInfo(unitID, index))
            {
                FollowedUnitID = 0;
                return;
            }

            this.GetSystem<UnitSystem>()?.GetUnit(unitID)?.GetComponent<MovementComp>()?.AddFollowUnitID(this.Master.ID);
        }

        /// <summary>
        /// Stops following, then tells the follower component why, passing the reason as an int.
        /// </summary>
        private void InternalStopFollow(MovementFollowFailType reason = MovementFollowFailType.None)
        {
            StopFollow();
            FollowerComp?.OnFollowStop((int)reason);
        }

        /// <summary>
        /// Clears every follow trace: both leader IDs, any parked start, standby and the follow
        /// scale. It also removes this unit from the old leader's list.
        /// </summary>
        public void StopFollow(bool update = false)
        {
            long oldID = FollowedUnitID;
            FollowedUnitID = 0;
            mMovementUnitInfo.followedUnitId = 0;
            mFollowCallback -= FollowCommander;
            InFollowStandBy = false;
            Master.Scale = Vector3.one;
            if (oldID > 0)
            {
                this.GetSystem<UnitSystem>()?.GetUnit(oldID)?.GetComponent<MovementComp>()?.RemoveFollowUnitID(this.Master.ID);
            }
        }

        /// <summary>
        /// Notifies OnBeFollowed only when the ID is newly added.
        /// </summary>
        private void AddFollowUnitID(long unitID)
        {
            if(FollowUnitIDList.Contains(unitID))
            {
                return;
            }
            FollowUnitIDList.Add(unitID);
            FollowerComp?.OnBeFollowed(unitID);
        }

        private void RemoveFollowUnitID(long unitID)
        {
            FollowUnitIDList.Remove(unitID);
        }

        /// <summary>
        /// Returns the unit's existing slot if it is already listed, or else the next slot.
        /// Example: with 3 followers, a new unit gets 3.
        /// </summary>
        private int GetFreeFollowIndex(long unitID)
        {
            int i = FollowUnitIDList.IndexOf(unitID);
            return i == -1 ? FollowUnitIDList.Count : i;
        }

        /// <summary>
        /// The leader this unit follows, or 0 when it follows no one.
        /// </summary>
        public long FollowedUnitID { get; private set; }
    }
}
