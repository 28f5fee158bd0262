/*
 * Drives a unit along the NavMesh and turns it toward targets from its per-frame Update, handling
 * one movement request and one rotation at a time. MoveTo and RotateTo replace any current request
 * and return handles. Update advances the move through delay frames, start, periodic arrival
 * checks and repaths, then the rotation, then the ban and unban countdowns. BanMove disables the
 * agent and places a NavMesh modifier at the unit; UnbanMove removes it after a short countdown
 * and resumes a few frames later. BindUnit must be called first, so that the unit handle used for
 * animations, modifiers and collision registration is valid.
 */
using System;
using Render.Collision;
using GARBEZO;
using UnityEngine;
using UnityEngine.AI;

using Debug = UnityEngine.Debug;

namespace Render.Scene
{
    public class UnitMovement : MonoBehaviour, IMovableCollider
    {
        public float updateInterval = 0.5f;
        /// <summary>
        /// Unban runs in two phases: the modifier is removed once this many seconds pass after
        /// UnbanMove, then ResumeMove waits RESUME_WAIT_FRAME_AFTER_UNBAN more Update calls.
        /// </summary>
        private const float UNBAN_MODIFIER_COUNTDOWN = 0.05f;
        private const int RESUME_WAIT_FRAME_AFTER_UNBAN = 2;
        private bool mCanRemoveNavMeshModifier = false;
        private float mRemoveNavMeshModifierCountdown = 0f;
        private bool mCanResumeMove = false;
        private int mResumeWaitFrame;

        private Transform mTransform;
        private NavMeshAgent mNavMeshAgent;
        /// <summary>
        /// Agent speed read in Awake, used for moves that give no moveSpeed.
        /// </summary>
        private float mOriginalSpeed;
        /// <summary>
        /// The single active move request, null when idle; handles compare themselves against this
        /// to decide whether they may still affect the component.
        /// </summary>
        private MoveInfo mMoveInfo;
        private float mUpdateElapsed;

        private RotateInfo mRotateInfo;

        private LocalUnitHandle mUnitHandle;

        /// <summary>
        /// Radius within which the unit's position is snapped onto the NavMesh before pathing or
        /// repathing.
        /// </summary>
        private const float NAV_SAMPLE_MAX_DISTANCE = 5;
        /// <summary>
        /// Compared with squared speed, so 0.01 means slower than 0.1 units per second.
        /// </summary>
        private const float VELOCITY_SQR_STOP_THRESHOLD = 0.01f;

        Vector3 IMovableCollider.Forward => mTransform.forward;
        Vector3 IMovableCollider.Right => mTransform.right;
        /// <summary>
        /// Collision radius reuses the agent radius, so Awake must have found a NavMeshAgent.
        /// </summary>
        float ICollider.Radius => mNavMeshAgent.radius;
        Vector3 ICollider.Position => mTransform.position;
        void ICollider.OnCollierEnter(ICollider other) { }
        void ICollider.OnCollierStay(ICollider other) { }
        void ICollider.OnCollierExit(ICollider other) { }

        /// <summary>
        /// A request still waiting out its delay frames also counts as moving, as long as it is not
        /// paused.
        /// </summary>
        public bool IsMoving
        {
            get
            {
                var moveInfo = mMoveInfo;
                return moveInfo != null && !moveInfo.IsPaused;
            }
        }

        /// <summary>
        /// While set, UpdateMove returns at once, so the move neither starts nor is checked; this
        /// flag is separate from the BanMove and UnbanMove cycle.
        /// </summary>
        public bool IsBannedMove { get; set; }

        /// <summary>
        /// Reports the requested destination whenever a request exists, even if it is paused or
        /// still delayed.
        /// </summary>
        bool IMovableCollider.TryGetDestination(out Vector3 destination)
        {
            if (mMoveInfo != null)
            {
                destination = mMoveInfo.Param.destination;
                return true;
            }

            destination = Vector3.zero;
            return false;
        }

        /// <summary>
        /// Clearing both unban flags first cancels any unban still counting down. The modifier is
        /// sized to the agent radius and keyed by this component's instance ID, the same key the
        /// later removal uses.
        /// </summary>
        void IMovableCollider.BanMove()
        {
            mCanRemoveNavMeshModifier = false;
            mCanResumeMove = false;
            PauseMove();
            mNavMeshAgent.enabled = false;
            float radius = mNavMeshAgent.radius;
            mUnitHandle.Unit?.GetSystem<HomeMapSystem>()?.AddNavMeshModifier(GetInstanceID(), mTransform.position, mTransform.rotation,
                new Vector3(radius, 1, radius), "RoomLeave");
        }

        /// <summary>
        /// Only starts the countdown; UpdateCollision removes the modifier and resumes later.
        /// </summary>
        void IMovableCollider.UnbanMove()
        {
            mCanRemoveNavMeshModifier = true;
            mRemoveNavMeshModifierCountdown = UNBAN_MODIFIER_COUNTDOWN;
        }

        /// <summary>
        /// Example at 30 fps with a 0.05 s countdown: after 0.05 − 0.033 = 0.017 the second Update
        /// reaches −0.017 and removes the modifier. That same call already lowers the wait from 2
        /// to 1, and the next Update reaches 0 and calls ResumeMove.
        /// </summary>
        private void UpdateCollision()
        {
            if (mCanRemoveNavMeshModifier)
            {
                mRemoveNavMeshModifierCountdown -= Time.deltaTime;
                if (mRemoveNavMeshModifierCountdown <= 0f)
                {
                    mCanResumeMove = true;
                    mResumeWaitFrame = RESUME_WAIT_FRAME_AFTER_UNBAN;
                    mCanRemoveNavMeshModifier = false;
                    mUnitHandle.Unit?.GetSystem<HomeMapSystem>()?.RemoveNavMeshModifier(GetInstanceID());
                }
            }

            if (mCanResumeMove)
            {
                mResumeWaitFrame--;
                if (mResumeWaitFrame <= 0)
                {
                    mCanResumeMove = false;
                    ResumeMove();
                }
            }
        }

        /// <summary>
        /// A second bind or an invalid handle is rejected without changing anything; a successful
        /// bind registers this component as a unit-move collider in the unit's scene.
        /// </summary>
        public void BindUnit(LocalUnitHandle unitHandle)
        {
            if (mUnitHandle.IsValid)
            {
                D.I?.Error("UnitMovement.BindUnit: already bind!");
                return;
            }

            if (unitHandle.IsInvalid)
            {
                D.I?.Error("UnitMovement.BindUnit: unit is null!");
                return;
            }

            mUnitHandle = unitHandle;
            var scene = new LocalSceneHandle(mUnitHandle.SceneID);
            scene.GetSystem<CollisionSystem>().AddCollider(ColliderTypes.UNIT_MOVE, this);
        }

        /// <summary>
        /// The move ends as not arrived, so no idle animation plays, and the rotation ends as
        /// cancelled. The collider and any modifier are then removed and the unban state is reset
        /// before the handle is dropped.
        /// </summary>
        public void UnbindUnit()
        {
            FinishMove(false);
            FinishRotate(true);
            var scene = new LocalSceneHandle(mUnitHandle.SceneID);
            scene.GetSystem<CollisionSystem>()?.RemoveCollider(ColliderTypes.UNIT_MOVE, this);
            scene.GetSystem<HomeMapSystem>()?.RemoveNavMeshModifier(GetInstanceID());
            mCanRemoveNavMeshModifier = false;
            mCanResumeMove = false;
            mResumeWaitFrame = 0;
            mUnitHandle = default;
        }

        public void SetNavigateEnable(bool enable)
        {
            mNavMeshAgent.enabled = enable;
        }

        /// <summary>
        /// The agent is enabled only for the path query and then restored, but its area mask stays
        /// set to the normal mask afterwards.
        /// </summary>
        public bool CheckArrive(Vector3 position)
        {
            NavMeshPath path = new NavMeshPath();
            var enable = mNavMeshAgent.enabled;
            mNavMeshAgent.enabled = true;
            mNavMeshAgent.areaMask = MovementComp.NormalAreaMask;
            mNavMeshAgent.CalculatePath(position, path);
            mNavMeshAgent.enabled = enable;
            return path.status == NavMeshPathStatus.PathComplete;
        }

        /// <summary>
        /// The old request ends as not arrived. The new move does not start here: with delayFrame 0
        /// the next Update starts it, and with delayFrame 2 Check counts 2→1 then 1→0, so it starts
        /// on the second Update.
        /// </summary>
        public MovementComp.IMoveHandle MoveTo(MovementComp.MoveParam moveParam)
        {
            FinishMove(false);
            mMoveInfo = new MoveInfo(this, moveParam)
            {
                IsMoving = true,
                IsArrived = false,
            };
            return mMoveInfo;
        }

        /// <summary>
        /// A running rotation ends first with OnEnd(true). The speed is in degrees per second,
        /// because UpdateRotate passes Speed × deltaTime to RotateTowards.
        /// </summary>
        public MovementComp.IRotateHandle RotateTo(float angleY, float speed)
        {
            FinishRotate(true);
            mRotateInfo = new RotateInfo(this)
            {
                Speed = speed,
                ToRotation = Quaternion.Euler(0f, angleY, 0f),
                IsRotating = true,
            };
            return mRotateInfo;
        }

        /// <summary>
        /// Only the horizontal direction counts. If the target is at the unit or straight above or
        /// below it, the target rotation is the current one, so the next Update finishes the
        /// rotation as not cancelled.
        /// </summary>
        public MovementComp.IRotateHandle RotateTo(Vector3 position, float speed)
        {
            FinishRotate(true);
            Vector3 dir = position - this.transform.position;
            dir.y = 0f;
            var toRot = dir == Vector3.zero ? mTransform.rotation : Quaternion.LookRotation(dir);
            mRotateInfo = new RotateInfo(this)
            {
                Speed = speed,
                ToRotation = toRot,
                IsRotating = true,
            };
            return mRotateInfo;
        }

        /// <summary>
        /// Moves the agent without pathing; any move request stays in place.
        /// </summary>
        public void WarpPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            mNavMeshAgent.Warp(position);
            mTransform.rotation = rotation;
        }

        public void WarpPositionAndLookAt(Vector3 position, Vector3 lookPosition)
        {
            mNavMeshAgent.Warp(position);
            var dir = lookPosition - position;
            dir.y = 0;
            mTransform.rotation = Quaternion.LookRotation(dir);
        }

        #region mono

        private void Awake()
        {
            mTransform = transform;
            mNavMeshAgent = gameObject.GetComponent<NavMeshAgent>();
            if (mNavMeshAgent != null)
            {
                mOriginalSpeed = mNavMeshAgent.speed;
            }
            else
            {
                D.I?.ErrorFormat("Role {0} NavMeshAgent is null", this.name);
            }
        }

        #region update

        /// <summary>
        /// UpdateMove runs before UpdateCollision, so a resume released by the unban countdown
        /// starts its path on the following frame.
        /// </summary>
        private void Update()
        {
            UpdateMove();
            UpdateRotate();
            UpdateCollision();
        }

        /// <summary>
        /// Snaps the unit onto the NavMesh within 5 units using the move's preferred mask or the
        /// normal one, clears the old path, then sets speed and destination and restarts the agent.
        /// The check timer is reset so the first arrival check waits a full interval. Also runs
        /// again after each resume, recomputing the path from the current position.
        /// </summary>
        private void PerformMove()
        {
            mNavMeshAgent.enabled = true;
            mNavMeshAgent.areaMask = mMoveInfo.Param.priorAreaMask ?? MovementComp.NormalAreaMask;
            if (NavMesh.SamplePosition(transform.position, out var sourceHit, NAV_SAMPLE_MAX_DISTANCE, mNavMeshAgent.areaMask))
            {
                mNavMeshAgent.Warp(sourceHit.position);
            }

            mNavMeshAgent.path?.ClearCorners();
            mNavMeshAgent.speed = mMoveInfo.Param.moveSpeed ?? mOriginalSpeed;
            mNavMeshAgent.SetDestination(mMoveInfo.Param.destination);
            mNavMeshAgent.isStopped = false;
            mMoveInfo.PerformCount++;
            mUpdateElapsed = 0;
            if (string.IsNullOrEmpty(mMoveInfo.Param.moveAnimName))
            {
                mUnitHandle.GetComponent<DisplayComp>()?.PlayMove();
            }
            else
            {
                mUnitHandle.GetComponent<DisplayComp>()?.PlayAnim(mMoveInfo.Param.moveAnimName);
            }
        }

        /// <summary>
        /// Each frame the move is skipped while banned, missing, paused or delayed. On the frame it
        /// may start, PerformMove runs and nothing else. Otherwise arrival is checked once per
        /// updateInterval.
        /// </summary>
        private void UpdateMove()
        {
            if (IsBannedMove)
            {
                return;
            }

            var info = mMoveInfo;
            if (info == null || info.IsPaused)
            {
                return;
            }

            // Check counts the delay down and returns true on the frame it reaches zero, also
            // allowing the start on that same frame.
            if (!mMoveInfo.Check())
            {
                return;
            }

            if (mMoveInfo.CanPerformMove)
            {
                mMoveInfo.CanPerformMove = false;
                PerformMove();
                return;
            }

            mUpdateElapsed += Time.deltaTime;
            if (mUpdateElapsed < updateInterval)
            {
                return;
            }
            // Subtracting keeps the overshoot instead of dropping it: with 0.5 and frames of 0.3
            // s, checks run 0.6 s and 1.2 s after the start.
            mUpdateElapsed -= updateInterval;

            // The checks below read agent state, so they wait while the agent is disabled.
            if (!mNavMeshAgent.enabled)
            {
                return;
            }

            var isArrived = false;
            var pathCompleted = mNavMeshAgent.pathStatus == NavMeshPathStatus.PathComplete;
            // 速度小于某个阈值直接认定已到达，防止路径不可达却保持寻路的问题
            var velocityToZero = mNavMeshAgent.remainingDistance <= mNavMeshAgent.stoppingDistance &&
                                 mNavMeshAgent.velocity.sqrMagnitude < VELOCITY_SQR_STOP_THRESHOLD;
            // While the agent still moves along a complete path, the move ends early only if
            // sqrCheckDistance is set and the unit is inside it. For example, sqrCheckDistance 4
            // ends the move within 2 units of the destination.
            if (!velocityToZero && pathCompleted)
            {
                if (mMoveInfo.Param.sqrCheckDistance != null)
                {
                    var dis = mTransform.position - mMoveInfo.Param.destination;
                    isArrived = dis.sqrMagnitude <= mMoveInfo.Param.sqrCheckDistance &&
                                mMoveInfo.Param.sqrCheckDistance != null;
                }

                if (!isArrived)
                {
                    return;
                }
            }
            else
            {
                // Otherwise (the agent has slowed to a stop near the end, or the path is
                // incomplete), arrival is measured against the agent's own destination. The limit
                // is sqrCheckDistance, or the stopping distance squared when unset; a stopping
                // distance of 0.5 gives 0.25.
                if (!mNavMeshAgent.pathPending && pathCompleted)
                {
                    var dis = mTransform.position - mNavMeshAgent.destination;
                    var checkDis = mMoveInfo.Param.sqrCheckDistance ??
                                   mNavMeshAgent.stoppingDistance * mNavMeshAgent.stoppingDistance;
                    isArrived = dis.sqrMagnitude <= checkDis;
                }

                // When not arrived, the path is retried while RepathLeftTime lasts (2 per request
                // or resume). Each retry may switch to the reserve mask, re-snaps the unit to the
                // NavMesh and sets the destination again. Once retries are used up, the move
                // finishes as not arrived.
                if (!isArrived && mMoveInfo.RepathLeftTime > 0)
                {
                    mMoveInfo.RepathLeftTime--;
                    if (mMoveInfo.Param.reserveAreaMask != null)
                    {
                        mNavMeshAgent.areaMask = mMoveInfo.Param.reserveAreaMask.Value;
                    }
                    if (NavMesh.SamplePosition(transform.position, out var sourceHit, NAV_SAMPLE_MAX_DISTANCE, mNavMeshAgent.areaMask))
                    {
                        mNavMeshAgent.Warp(sourceHit.position);
                    }

                    var destination = mMoveInfo.Param.destination;
                    mNavMeshAgent.SetDestination(destination);
                    return;
                }
            }

            FinishMove(isArrived);
        }

        /// <summary>
        /// Idle plays and the agent stops only on arrival, and only if the move did not ask to keep
        /// the agent running. Afterwards the handle no longer equals mMoveInfo, so its Pause,
        /// Resume and Cancel stop reaching this component.
        /// </summary>
        private void FinishMove(bool isArrived)
        {
            if (mMoveInfo == null)
            {
                return;
            }

            if (isArrived && (!mMoveInfo.Param.dontStopNavMeshAgentWhenEnd))
            {
                mUnitHandle.GetComponent<DisplayComp>()?.PlayIdle();
                if (mNavMeshAgent.enabled)
                {
                    mNavMeshAgent.isStopped = true;
                }
            }

            var moveInfo = mMoveInfo;
            mMoveInfo = null;
            moveInfo.IsMoving = false;
            moveInfo.IsArrived = isArrived;
        }

        /// <summary>
        /// The agent stops but the request is kept, so ResumeMove can restart it; idle plays only
        /// if the pausing handle asked for an animation change.
        /// </summary>
        private void PauseMove()
        {
            var moveInfo = mMoveInfo;
            if (moveInfo != null && moveInfo.IsMoving)
            {
                if (mNavMeshAgent.enabled)
                {
                    mNavMeshAgent.isStopped = true;
                }

                if (mMoveInfo.ChangeAnim)
                {
                    mUnitHandle.GetComponent<DisplayComp>()?.PlayIdle();
                }
            }
        }

        /// <summary>
        /// Does not restart the agent itself: it sets CanPerformMove so a later UpdateMove calls
        /// PerformMove. While IsBannedMove holds, that start waits, and idle is shown in the
        /// meantime.
        /// </summary>
        private void ResumeMove()
        {
            var moveInfo = mMoveInfo;
            if (moveInfo != null && moveInfo.IsMoving)
            {
                mMoveInfo.CanPerformMove = true;
                if (this.IsBannedMove && mMoveInfo.ChangeAnim)
                {
                    mUnitHandle.GetComponent<DisplayComp>()?.PlayIdle();
                }
            }
        }

        private void CancelMove()
        {
            var moveInfo = mMoveInfo;
            if (moveInfo != null && moveInfo.IsMoving)
            {
                FinishMove(false);
            }
        }

        /// <summary>
        /// RotateTowards turns at most Speed × deltaTime degrees per frame; speed 180 at 60 fps
        /// gives 3° per frame, so a 90° turn finishes after 30 frames.
        /// </summary>
        private void UpdateRotate()
        {
            if (mRotateInfo == null)
            {
                return;
            }
            mTransform.rotation = Quaternion.RotateTowards(mTransform.rotation, mRotateInfo.ToRotation, mRotateInfo.Speed * Time.deltaTime);
            if (mTransform.rotation != mRotateInfo.ToRotation)
            {
                return;
            }

            FinishRotate(false);
        }

        /// <summary>
        /// The field is cleared before OnEnd fires, so a handler that calls RotateTo starts a
        /// rotation that is kept once the handler returns.
        /// </summary>
        private void FinishRotate(bool isCancel)
        {
            if (mRotateInfo == null)
            {
                return;
            }
            var rotateInfo = mRotateInfo;
            mRotateInfo = null;
            rotateInfo.IsRotating = false;
            rotateInfo.FireEnd(isCancel);
        }

        /// <summary>
        /// FinishRotate clears IsRotating, so a finished or replaced handle cannot cancel the newer
        /// rotation.
        /// </summary>
        private void CancelRotate(RotateInfo rotateInfo)
        {
            if (rotateInfo.IsRotating)
            {
                FinishRotate(true);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Handle returned by MoveTo. Its Pause, Resume and Cancel act on the component only while
        /// it is still the active request; after that they change only the handle's own flags.
        /// </summary>
        [Serializable]
        private class MoveInfo : MovementComp.IMoveHandle
        {
            private readonly UnitMovement Movement;
            public bool ChangeAnim { get; private set; } = true;
            /// <summary>
            /// Repath retries left for the current start; Resume sets it back to 2.
            /// </summary>
            public int RepathLeftTime { get; set; } = RESUME_WAIT_FRAME_AFTER_UNBAN;
            private int mDelayFrame;
            public MoveInfo(UnitMovement movement, MovementComp.MoveParam param)
            {
                Movement = movement;
                Param = param;
                // With delayFrame 0, the move may start on the next Update; otherwise Check counts
                // the delay down first.
                mDelayFrame = param.delayFrame;
                CanPerformMove = mDelayFrame == 0;
            }

            public MovementComp.MoveParam Param { get; }
            public bool CanPerformMove { get; set; }
            public bool IsMoving { get; set; }
            public bool IsArrived { get; set; }
            public bool IsPaused { get; private set; }

            public int PerformCount { get; set; } = 0;
            public bool Check()
            {
                if (mDelayFrame > 0)
                {
                    mDelayFrame--;
                    if (mDelayFrame == 0)
                    {
                        CanPerformMove = true;
                    }
                    else
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Repeated pauses are ignored, so the first call's changeAnim stays until Resume.
            /// </summary>
            public void Pause(bool changeAnim)
            {
                if (IsPaused)
                {
                    return;
                }

                IsPaused = true;
                ChangeAnim = changeAnim;
                if (Movement != null && this == Movement.mMoveInfo)
                {
                    Movement.PauseMove();
                }
            }

            /// <summary>
            /// Resets retries and the delay count, so a resumed move waits Param.delayFrame frames
            /// again before PerformMove.
            /// </summary>
            public void Resume()
            {
                if (!IsPaused)
                {
                    return;
                }

                IsPaused = false;
                ChangeAnim = true;
                RepathLeftTime = RESUME_WAIT_FRAME_AFTER_UNBAN;
                mDelayFrame = Param.delayFrame;
                if (Movement != null && this == Movement.mMoveInfo)
                {
                    Movement.ResumeMove();
                }
            }

            public void Cancel()
            {
                if (Movement != null && this == Movement.mMoveInfo)
                {
                    Movement.CancelMove();
                }
            }
        }

        /// <summary>
        /// Handle returned by RotateTo; OnEnd gets true when the rotation was cancelled or
        /// replaced, and false when it reached its target.
        /// </summary>
        private class RotateInfo : MovementComp.IRotateHandle
        {
            private readonly UnitMovement Movement;
            public RotateInfo(UnitMovement movement)
            {
                Movement = movement;
            }

            public Quaternion ToRotation { get; set; }
            public float Speed { get; set; }
            public bool IsRotating { get; set; }
            public event Action<bool> OnEnd;

            public void FireEnd(bool isCancelled)
            {
                OnEnd?.Invoke(isCancelled);
            }

            public void Cancel()
            {
                if (Movement != null)
                {
                    Movement.CancelRotate(this);
                }
            }
        }
    }
}
