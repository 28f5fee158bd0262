/*
 * Moves a unit along a polyline of points on behalf of a MovementAgent, reading its moveSpeed and
 * MoveState and writing its Position, MoveState and facing. A path comes either from a synced
 * point list (UpdateMovementInfo) or from the pathfinding callback on moveCtrl (MoveFromTo and
 * PreMoveFromTo, through ResetMovePoint). Both routes go through InternalUpdatePoints, which fills
 * points and the cumulative Distance table. moveDis is the shared progress value: CalcMoveInfo
 * jumps it forward by the time elapsed since the move started, and Update adds Speed times the
 * frame time and moves mCurPointIndex across segment ends. Durations and arrival times divide
 * distances from the Distance table by Speed, which is the base speed scaled by the current
 * segment's multiplier.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GARBEZO;
using UnityEngine;

namespace Map
{
    /// <summary>
    /// 位置类型的移动
    /// </summary>
    public class PositionMoveAgent
    {
        //到达判定距离
        private const float ARRIVED_DISTANCE = 0.5f;
        /// <summary>
        /// MS_TO_SECOND turns elapsed milliseconds into seconds when progress is caught up from a
        /// start time. SECOND_TO_MS turns the seconds from distance / speed into the millisecond
        /// values used for durations and timestamps.
        /// </summary>
        private const float MS_TO_SECOND = 0.001f;
        public const int SECOND_TO_MS = 1000;

        // 移动路径
        public List<Vector3> points = new List<Vector3>();
        
        //距离起始点的累计距离，Distance[0] = 0，Distance[i]对应points[i]
        private readonly List<float> Distance = new List<float>();

        //每段移动的速度倍率 dict[i] = points[i ~ i + 1]
        public List<float> mSpeedDict = new List<float>();
        
        //距离起始点的距离
        public float moveDis;

        //目前处于第几段
        private int mCurPointIndex;

        //Server专用速度
        private float mRealSpeed;

        //人物转向
        private Vector3? mForward;

        /// <summary>
        /// 终点
        /// </summary>
        public Vector3 Destination { get; set; }

        public Vector3 StartPos { get; set; }

        /// <summary>
        /// True while on the final segment, which runs from points[Count - 2] to points[Count - 1].
        /// For example, with 4 points this is segment index 2.
        /// </summary>
        private bool IsMoveToLastPoint => mCurPointIndex == points.Count - 2;

        public Vector3? MoveForward => mForward;

        /// <summary>
        /// 移动完成度
        /// </summary>
        public float MovePercent
        {
            // The ratio is clamped at 0 from below but not from above. moveDis can pass the total
            // distance on the frame the move arrives, so the result can be slightly over 1.
            get
            {
                if (Distance.Count <= 0)
                {
                    return 0;
                }

                return Mathf.Max(moveDis, 0) / Distance[Distance.Count - 1];
            }
        }

        /// <summary>
        /// 移动总时间
        /// </summary>
        public long MoveDuration
        {
            // Uses Speed as it stands now, so the result changes with the multiplier of whichever
            // segment is current, not with a per-segment sum.
            get
            {
                if (Distance.Count <= 0)
                {
                    return 0;
                }

                return (long)((Distance[Distance.Count - 1] / Speed) * SECOND_TO_MS);
            }
        }

        /// <summary>
        /// 整个移动的最大距离
        /// </summary>
        public float MoveMaxDistance
        {
            get
            {
                if (Distance.Count <= 0)
                {
                    return 0;
                }

                return Distance[Distance.Count - 1];
            }
        }

        /// <summary>
        /// 速度
        /// </summary>
        public float Speed
        {
            // The server-fixed speed from CalculateRealSpeed wins when positive, otherwise the
            // agent's moveSpeed is used. The result is scaled by mSpeedDict[mCurPointIndex] only
            // when that index exists in the list. Example: moveSpeed 4 and a multiplier of 1.5 on
            // the current segment give 6 units per second.
            get
            {
                var speed = mRealSpeed > 0 ? mRealSpeed : Agent.moveSpeed;
                var tempSpeedDict = mSpeedDict;
                if (tempSpeedDict == null || tempSpeedDict.Count <= 0 || mCurPointIndex >= tempSpeedDict.Count ||
                    mCurPointIndex < 0)
                {
                    return speed;
                }

                return tempSpeedDict[mCurPointIndex] * speed;
            }
        }

        private MovementAgent Agent { get; }

        public MoveData moveCtrl { get; set; }

        public PositionMoveAgent(MovementAgent movementAgent)
        {
            Agent = movementAgent;
        }

        /// <summary>
        /// Gives an absolute GameTime timestamp in ms: now plus remaining distance / Speed. For
        /// example, 30 units left at speed 6 gives now + 5000. It returns 0 when the agent is not
        /// Moving or no path is loaded.
        /// </summary>
        public long GetArrivedTime()
        {
            if (Agent.MoveState == MoveState.Moving && Distance.Count > 0)
            {
                var remainDuration = (Distance[Distance.Count - 1] - moveDis) / Speed * SECOND_TO_MS;
                return GameTime.Time + (long)remainDuration;
            }

            return 0;
        }

        /// <summary>
        /// Slows the move so that it ends exactly at moveMinEndTime when the normal speed would
        /// arrive earlier. Example: total 100 units at speed 10 takes 10000 ms. With start 0 and
        /// moveMinEndTime 20000, this returns 100 / 20000 * 1000 = 5 units per second. A result of
        /// 0 means "no override", which Speed treats as using moveSpeed. Distance must already be
        /// filled, so callers load the points first.
        /// </summary>
        private float CalculateRealSpeed(long moveMinEndTime, long moveStartTime)
        {
            // server用固定时间
            if (moveMinEndTime > moveStartTime && moveStartTime + (long)(Distance[Distance.Count - 1] / Speed * SECOND_TO_MS) < moveMinEndTime)
            {
                return Distance[Distance.Count - 1] / (moveMinEndTime - moveStartTime) * SECOND_TO_MS;
            }
            return 0;
        }
        /// <summary>
        /// 客户端用，接受兵种移动信息同步
        /// </summary>
        public void UpdateMovementInfo(List<Vector3> pointList, long moveStartTime, float moveDistance, long moveMinEndTime = 0)
        {
            // The override is cleared first so that CalculateRealSpeed measures the normal
            // duration with moveSpeed rather than a leftover fixed speed.
            mRealSpeed = 0;
            if (pointList.Count >= 2)
            {
                InternalUpdatePoints(pointList);

                // With moveStartTime <= 0 the new points are stored but moveDis, position and
                // MoveState are left untouched. Otherwise moveDistance is the progress at
                // moveStartTime, and CalcMoveInfo adds the time elapsed since then.
                if (moveStartTime > 0)
                {
                    moveDis = moveDistance;
                    mRealSpeed = CalculateRealSpeed(moveMinEndTime, moveStartTime);
                    CalcMoveInfo(moveStartTime);

                    //Move判定一下是否要直接移动到Arrived的状态，不然会出现ui上显示还在移动之类的bug
                    Agent.MoveState = InternalCheckArrived(Agent.Position, Destination) ? MoveState.Arrived : MoveState.Moving;
                }
            }
            else
            {
                Agent.ForceChangeMoveState(MoveState.Arrived);
            }
        }
        /// <summary>
        /// 计算并且设置移动，默认起始点终止点是当前坐标（移动到一半中断的移动恢复）
        /// </summary>
        public void MoveFromTo(Vector3 from, Vector3 to, long startTime, out long duration, SeaAreaFlag areaFlag, long moveMinEndTime = 0)
        {
            // ResetMovePoint resets mCurPointIndex and moveDis before CalculateRealSpeed runs, so
            // the fixed-speed check is measured from the start of the path.
            StartPos = from;
            mRealSpeed = 0;
            if (ResetMovePoint(from, to, areaFlag))
            {
                moveDis = 0;
                mRealSpeed = CalculateRealSpeed(moveMinEndTime, startTime);
                CalcMoveInfo(startTime);
                // Computed after CalcMoveInfo, so Speed here uses the segment index reached at
                // GameTime.Time, including any fixed speed set above.
                duration = (long)((Distance[Distance.Count - 1] / Speed) * SECOND_TO_MS);
                Agent.ForceChangeMoveState(MoveState.Moving);
            }
            else
            {
                // With no path, there is no move, so the duration is zero.
                duration = 0;
                Agent.ForceChangeMoveState(MoveState.Arrived);
            }
        }

        /// <summary>
        /// PreMove接口，计算并且设置移动目标，持续时间，不改变移动距离
        /// </summary>
        public void PreMoveFromTo(Vector3 from, Vector3 to, out long duration, SeaAreaFlag areaFlag, long moveMinEndTime = 0)
        {
            // Loads the path and computes its duration from segment 0's speed without placing the
            // agent or changing MoveState. StartPreDestinationMove can later start moving along
            // the stored points.
            StartPos = from;
            mRealSpeed = 0;
            duration = 0;
            if (ResetMovePoint(from, to, areaFlag))
            {
                moveDis = 0;
                duration = (long)((Distance[Distance.Count - 1] / Speed) * SECOND_TO_MS);
            }
        }

        public bool StartPreDestinationMove(long moveMinEndTime = 0)
        {
            // UpdateMovementInfo passes the list to InternalUpdatePoints, which clears points
            // before copying. Passing points itself would empty it, so a copy is made first.
            // GameTime.Time as the start time makes the elapsed time zero, so the move begins at
            // the first point.
            var moveList = new List<Vector3>();
            moveList.AddRange(points);
            UpdateMovementInfo(moveList, GameTime.Time, 0, moveMinEndTime);
            return true;
        }

        private bool ResetMovePoint(Vector3 from, Vector3 to, SeaAreaFlag areaFlag)
        {
            var path = new List<Vector3>();
            // The callback is expected to fill path. If it is not set, path stays empty and the
            // straight-line fallback below decides. moveCtrl itself is dereferenced here, so it
            // must be assigned before any move.
            moveCtrl.onCheckFindPath?.Invoke(from, to, areaFlag, path);

            if (path != null && path.Count > 1)
            {
                InternalUpdatePoints(path);

                mCurPointIndex = 0;
                moveDis = 0;
                mForward = null;
                return true;
            }
            else
            {
                // With no usable path, a straight two-point segment is used unless from and to are
                // already within ARRIVED_DISTANCE. In that case it returns false and callers treat
                // the unit as arrived.
                if (!IsInAllowRange(from, to))
                {
                    path = new List<Vector3> { from, to };
                    InternalUpdatePoints(path);

                    mCurPointIndex = 0;
                    moveDis = 0;
                    mForward = null;

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the path and progress but leaves Agent.MoveState as it is. Update only sees an
        /// empty points list if the state is still Moving, and then sets Arrived.
        /// </summary>
        public void Stop()
        {
            points.Clear();
            Distance.Clear();
            moveDis = 0;
            mCurPointIndex = 0;
            mForward = null;
            mRealSpeed = 0;
        }

        public void Update(float deltaTime)
        {
            // A frame delta beyond ±10 seconds is logged and skipped instead of jumping the unit
            // across the map.
            if (deltaTime > 10 || deltaTime < -10)
            {
                D.I?.InfoFormat("Movement: Update(deltaTime not is limit ) :{0}", deltaTime);
                return;
            }

            if (Agent.MoveState != MoveState.Moving)
            {
                return;
            }

            if (points.Count <= 1)
            {
                Agent.MoveState = MoveState.Arrived;
                return;
            }
            
            // Covers an index pushed past the last segment, for example by
            // InternalCalculateCurrentPointIndex returning Distance.Count. The unit snaps to the
            // end and arrives.
            if (mCurPointIndex >= points.Count - 1)
            {
                Agent.Position = points[points.Count - 1];
                Agent.MoveState = MoveState.Arrived;
                return;
            }

            moveDis += Speed * deltaTime;

            // Negative progress, for example from a negative moveDistance given to
            // UpdateMovementInfo, keeps the unit still until enough time has accumulated.
            if (moveDis < 0)
            {
                return;
            }
            if (IsMoveToLastPoint)
            {
                if (moveDis >= Distance[Distance.Count - 1])
                {
                    Agent.Position = points[points.Count - 1];
                    Agent.MoveState = MoveState.Arrived;
                    return;
                }
            }
            else
            {
                // Each pass either crosses into the next segment and returns, or finds the
                // boundary not reached and leaves the loop. So at most one boundary is crossed per
                // frame. On a crossing the unit snaps to the boundary point, the overshoot stays
                // only in moveDis, and straight-line motion resumes next frame.
                var moveDistance = 1f;
                var loopCountLimit = 10; //不这么干，loop可能卡死
                var distIndex = mCurPointIndex + 1;
                while (moveDistance > 0 && loopCountLimit > 0)
                {
                    loopCountLimit--;
                    var distance = Distance[distIndex];
                    moveDistance = moveDis - distance;
                    if (moveDistance >= 0)
                    {
                        mCurPointIndex++;
                        distIndex++;
                        if (distIndex > points.Count - 1)
                        {
                            Agent.Position = points[points.Count - 1];
                            Agent.MoveState = MoveState.Arrived;
                            return;
                        }

                        // Called with the boundary distance and the new index, so the percentage
                        // is 0. Position becomes points[mCurPointIndex] and forward becomes the
                        // new segment's direction.
                        if (CalculatePositionAndRotation(distance, mCurPointIndex, out var forward, out var position))
                        {
                            mForward = forward;
                            SetRotation(mForward.Value);
                            Agent.Position = position;
                        }

                        return;
                    }
                }
            }

            // Movement between boundaries is a straight step along mForward of Speed * deltaTime.
            // When mForward is null, nothing moves even in the Moving state.
            if (mForward != null)
            {
                SetRotation(mForward.Value);
                Agent.Position += mForward.Value * (Speed * deltaTime);
            }
        }

        /// <summary>
        /// The forward vectors passed here are flattened and normalized, or Vector3.forward for a
        /// zero-length segment, so LookRotation never gets a zero vector from this class.
        /// </summary>
        void SetRotation(Vector3 forward)
        {
            moveCtrl?.RotationTo(Quaternion.LookRotation(forward));
        }
        
        private bool CalculatePositionAndRotation(float moveDistance, int curPointIndex, out Vector3 forward,
            out Vector3 position)
        {
            return InternalCalculatePositionAndForward(points, Distance, moveDistance, curPointIndex, out forward,
                out position);
        }

        private void CalcMoveInfo(long moveStartTime)
        {
            // All elapsed time is converted with one Speed value, taken before the segment index
            // is recomputed. Example: Distance [0, 10, 25], speed 5, 3000 ms elapsed, moveDis 0
            // gives moveDis 15 and index 1. The unit is then placed a third of the way from
            // points[1] to points[2].
            mCurPointIndex = InternalCalculateCurrentPointIndex(Speed, Distance, GameTime.Time - moveStartTime, ref moveDis);
            InternalCalculatePositionAndForward(points, Distance, moveDis, mCurPointIndex, out var forward, out var position);
            mForward = forward;
            SetRotation(mForward.Value);
            Agent.Position = position;
        }

        private void InternalUpdatePoints(List<Vector3> pointList)
        {
            points.Clear();
            points.AddRange(pointList);
            
            // Distance[i] is the path length from points[0] to points[i]. For example, points 0,
            // (3,0,4) and (3,0,10) give [0, 5, 11].
            Destination = pointList[pointList.Count - 1];
            Distance.Clear();
            var accumulativeDis = 0f;
            Distance.Add(0);
            //计算距离
            for (int i = 0; i < points.Count - 1; i++)
            {
                var dis = Vector3.Distance(points[i], points[i + 1]);
                accumulativeDis += dis;
                Distance.Add(accumulativeDis);
            }
        }

        #region 静态方法
        /// <summary>
        /// 中间插值当前处于第几段
        /// </summary>
        /// <param name="speed"></param>
        /// <param name="distances"></param>
        /// <param name="moveTime"></param>
        /// <returns></returns>
        private static int InternalCalculateCurrentPointIndex(float speed, IReadOnlyList<float> distances, long moveTime, ref float moveDis)
        {
            if (moveTime < 0)
            {
                // A start time in the future counts as zero elapsed time rather than moving
                // backwards.
                moveTime = 0;
            }
            
            moveDis = moveDis + speed * moveTime * MS_TO_SECOND;

            for (int i = 1; i < distances.Count; i++)
            {
                if (moveDis < distances[i])
                {
                    return i - 1;
                }
            }

            // Returns Distance.Count, past every valid segment index, when progress reaches or
            // exceeds the total length. Callers treat such an index as "at the end".
            return distances.Count;
        }
        private static bool InternalCheckArrived(Vector3 destination, Vector3 curPos)
        {
            return IsInAllowRange(curPos, destination);
        }

        /// <summary>
        /// 计算当前一帧 该用什么朝向，坐标 朝向和坐标差值，用来做转身换方向
        /// </summary>
        /// <returns></returns>
        private static bool InternalCalculatePositionAndForward(List<Vector3> points, IReadOnlyList<float> distance, float moveDis,
            int curPointIndex, out Vector3 forward, out Vector3 position)
        {
            // For an out-of-range index the result is the final point, facing along the last
            // segment, with false returned. This needs at least two points. The y component is
            // dropped so units turn only around the vertical axis.
            if (curPointIndex < 0 || curPointIndex >= points.Count - 1)
            {
                forward = points[points.Count - 1] - points[points.Count - 2];
                forward.y = 0;
                forward = forward == default(Vector3) ? Vector3.forward : forward.normalized;
                position = points[points.Count - 1];
                return false;
            }

            int nextIndex = curPointIndex + 1;

            forward = points[nextIndex] - points[curPointIndex];
            forward.y = 0;
            forward = forward == default(Vector3) ? Vector3.forward : forward.normalized;
            float subDistance = distance[nextIndex] - distance[curPointIndex];
            // A zero-length segment counts as already complete to avoid dividing by zero. Clamping
            // keeps the position between the segment's two end points even when moveDis
            // overshoots.
            float percent = Mathf.Approximately(subDistance, 0) ? 1 : ((moveDis - distance[curPointIndex]) / subDistance);
            percent = Mathf.Clamp01(percent);
            position = Vector3.Lerp(points[curPointIndex], points[nextIndex], percent);
            return true;
        }
        #endregion

        /// <summary>
        /// 认为有效的一段移动。大致散在了比较多的逻辑，合并简化
        /// </summary>
        public static bool IsInAllowRange(Vector3 pos1, Vector3 pos2)
        {
            // Strict comparison, so exactly 0.5 apart is still out of range and counts as needing
            // a move.
            return Vector3.Distance(pos1, pos2) < ARRIVED_DISTANCE;
        }
    }
}
