/*
 * Drives a unit's movement: MovementAgent holds position, rotation, speed and MoveState, writing
 * through to the bound Unit when one exists and to its own fields otherwise. MoveData owns one
 * agent and builds a position agent and a rotation agent on it, advancing both in Update. State
 * changes flow from the agent's MoveState setter into MoveData.OnMoveStateChange, which runs the
 * one-shot arrival callback set by UpdateMovementInfo and then notifies the public
 * onMoveStateChange listener.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using UnityEngine;

namespace Map
{
    /// <summary>
    /// 运动数据
    /// </summary>
    public class MovementAgent
    {
        /// <summary>
        /// Used only when Master is null; otherwise Position reads and writes the unit directly.
        /// </summary>
        private Vector3 mPosition;
        public readonly Unit Master;
        private long mId;
        /// <summary>
        /// Falls back to the id given to the constructor, 0 by default, when there is no unit.
        /// </summary>
        public long ID => Master?.ID ?? mId;

        private Quaternion mRotation;
        public float moveSpeed;

        private MoveState mMoveState;
        /// <summary>
        /// Receives (previous, new) state; the setter invokes it only on a real change.
        /// </summary>
        private readonly Action<MoveState, MoveState> onMoveStateChange;

        public MovementAgent(Unit unit, Action<MoveState, MoveState> onMoveStateChange, long id = 0)
        {
            this.Master = unit;
            this.mId = id;
            this.onMoveStateChange = onMoveStateChange;
        }

        public Vector3 Position
        {
            get => Master?.Position ?? mPosition;
            set
            {
                if (Master != null)
                    Master.Position = value;
                else
                    mPosition = value;
            }
        }

        public Quaternion Rotation
        {
            get => Master?.Rotation ?? mRotation;
            set
            {
                if (Master != null)
                    Master.Rotation = value;
                else
                    mRotation = value;
            }
        }

        public MoveState MoveState
        {
            get => mMoveState;
            set
            {
                // 移动状态改变时处理回调
                if (mMoveState != value)
                {
                    var last = mMoveState;
                    mMoveState = value;

                    onMoveStateChange?.Invoke(last, value);
                }
            }
        }

        /// <summary>
        /// 强制修改运动状态，状态相同时也走回调
        /// </summary>
        public void ForceChangeMoveState(MoveState next)
        {
            // Assigning an equal state would fire nothing, so the callback is invoked directly
            // with StandBy as the previous state and the stored state is left unchanged; listeners
            // that react to entering a state, such as the Arrived check in MoveData, see a fresh
            // transition.
            if (MoveState == next)
            {
                onMoveStateChange?.Invoke(MoveState.StandBy, next);
                return;
            }

            MoveState = next;
        }

        public void CopyFrom(MovementAgent other)
        {
            // Copies through the properties, so a bound unit is written to, and the state
            // assignment fires the change callback only if the two states differ.
            this.Position = other.Position;
            this.Rotation = other.Rotation;

            this.moveSpeed = other.moveSpeed;
            this.MoveState = other.MoveState;
        }
    }

    public class MoveData
    {
        public readonly MovementAgent Agent;
        /// <summary>
        /// Both agents are built on the same MovementAgent, so their updates move and turn the same
        /// unit.
        /// </summary>
        private readonly PositionMoveAgent PositionMoveAgent;
        private readonly RotationAgent RotationAgent;

        public System.Action mCallback { get; set; }

        public long duration;

        public float MoveSpeed
        {
            get => Agent.moveSpeed;
            set => Agent.moveSpeed = value;
        }

        public List<Vector3> Path => PositionMoveAgent.points;

        public Vector3 Destination => PositionMoveAgent.Destination;

        public Vector3 StartPos => PositionMoveAgent.StartPos;

        public long GetArrivedTime()
        {
            return PositionMoveAgent.GetArrivedTime();
        }

        public float MoveDis => PositionMoveAgent.moveDis;

        public MoveState MoveState => Agent.MoveState;
        public long MoveDuration => PositionMoveAgent.MoveDuration;

        /// <summary>
        /// Reports 1 for any state other than Moving, so a stopped or arrived move reads as
        /// complete.
        /// </summary>
        public float MovePercent => MoveState != MoveState.Moving ? 1.0f : PositionMoveAgent.MovePercent;

        public float MoveMaxDistance => PositionMoveAgent.MoveMaxDistance;

        /// <summary>
        /// True when no Unit was given; position and rotation then live only in the agent.
        /// </summary>
        public bool IsFake => Agent.Master == null;

        public MoveData(Unit unit, long unitID = 0)
        {
            this.Agent = new MovementAgent(unit, OnMoveStateChange, unitID);

            this.PositionMoveAgent = new PositionMoveAgent(Agent);
            this.RotationAgent = new RotationAgent(Agent);

            // Gives the position agent a reference back to this MoveData.
            PositionMoveAgent.moveCtrl = this;
        }

        public void Update(float deltaTime)
        {
            // Position is advanced before rotation within each frame.
            PositionMoveAgent.Update(deltaTime);
            RotationAgent.Update(deltaTime);
        }

        public void RotationToCurrent(Action callback = null)
        {
            // Turns toward the path direction only while moving and only when the position agent
            // has a forward direction.
            if (MoveState != MoveState.Moving)
                return;

            if (PositionMoveAgent.MoveForward != null)
            {
                var to = Quaternion.LookRotation(PositionMoveAgent.MoveForward.Value);
                RotationTo(to, callback);
            }
        }

        public void RotationTo(Quaternion to, Action callback = null)
        {
            // Already within the allowed angle: the callback runs at once and the rotation agent
            // is not touched.
            if (RotationAgent.IsInAllowAngle(to * Vector3.forward, Agent.Rotation * Vector3.forward))
            {
                callback?.Invoke();
                return;
            }

            // Starting a rotation replaces any pending completion callback on the agent.
            RotationAgent.completeEvent = callback;
            RotationAgent.curQuat = Agent.Rotation;
            RotationAgent.targetQuat = to;

            // Total turn is the angle between the two forward vectors, e.g. facing +Z and turning
            // to face +X gives 90 degrees; moveAngle counts progress up from 0.
            RotationAgent.maxAngle =
                Vector3.Angle(RotationAgent.curQuat * Vector3.forward, RotationAgent.targetQuat * Vector3.forward);
            RotationAgent.moveAngle = 0;

            RotationAgent.rotating = true;
        }

        public void GenerateMovementInfo(MovementUnitInfo info)
        {
            info.moveSpeed = PositionMoveAgent.Speed;
            info.points.Clear();
            info.moveDistance = PositionMoveAgent.moveDis;
            // The move time is the current game time only while moving; -1 marks no active move.
            info.moveTime = MoveState == MoveState.Moving ? GameTime.Time : -1;
            info.expectedTime = this.duration;
            
            for (int i = 0; i < Path.Count; i++)
            {
                var point = Path[i];
                var coord = new Coord() { Pos3 = point };
                info.points.Add(coord);
            }
        }

        public void UpdateMovementInfo(List<Vector3> points,
            long moveStartTime, float moveDistance, Action callback = null, long moveMinEndTime = 0)
        {
            // The arrival callback is replaced, not queued; it fires once when the state next
            // becomes Arrived.
            mCallback = callback;
            PositionMoveAgent.UpdateMovementInfo(points, moveStartTime, moveDistance, moveMinEndTime);
        }

        public void UpdateSpeed(List<float> mSpeedList)
        {
            // Speeds are replaced as a whole; a null list leaves the speed list empty.
            PositionMoveAgent.mSpeedDict.Clear();

            if (mSpeedList is null)
                return;

            PositionMoveAgent.mSpeedDict.AddRange(mSpeedList);
        }

        private void OnMoveStateChange(MoveState lastMoveState, MoveState moveState)
        {
            // 到达触发回调
            if (lastMoveState != MoveState.Arrived && moveState == MoveState.Arrived)
            {
                mCallback?.Invoke();
                mCallback = null;
            }

            onMoveStateChange?.Invoke(this, lastMoveState, moveState);
        }

        public Action<MoveData, MoveState, MoveState> onMoveStateChange;

        public bool CheckIsInAttackRange(Vector3 targetPos, float attackRange, Action callback)
        {
            if (Vector3.Distance(Agent.Position, targetPos) <= attackRange)
            {
                // Forcing Arrived runs the pending arrival callback even if the state was already
                // Arrived, because StandBy is reported as the previous state; e.g. at distance 3
                // with range 5 the agent goes Arrived, the caller's callback runs and true is
                // returned.
                Agent.ForceChangeMoveState(MoveState.Arrived);
                callback?.Invoke();
                return true;
            }

            return false;
        }

        public Action<Vector3, Vector3, SeaAreaFlag, List<Vector3>> onCheckFindPath;

        public void Stop()
        {
            if (Agent.MoveState != MoveState.Moving)
                return;

            // Cleared before the state change so that stopping never fires the arrival callback.
            mCallback = null;
            Agent.MoveState = MoveState.StandBy;
            PositionMoveAgent.Stop();
        }
    }
}
