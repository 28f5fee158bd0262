/*
 * Turns a MovementAgent from curQuat to targetQuat over time. The caller sets curQuat, targetQuat,
 * maxAngle and rotating, and Update then advances moveAngle by rotationSpeed per second. It
 * interpolates by moveAngle / maxAngle until the target is reached. At that point it snaps to the
 * target and fires completeEvent.
 */
using System;
using UnityEngine;

namespace Map
{
    /// <summary>
    /// 旋转角度类型的移动
    /// </summary>
    public class RotationAgent
    {
        //到达判定角度
        private const float ARRIVED_ANGLE = 1f;
        //配表的转速使用的时间单位不是毫秒
        public float rotationSpeed = 120f;
        public bool rotating = false;
        public float moveAngle;
        public float maxAngle;
        public Quaternion curQuat;
        public Quaternion targetQuat;
        public Action completeEvent;
        public MovementAgent Agent { get; set; }

        public RotationAgent(MovementAgent movementAgent)
        {
            Agent = movementAgent;
        }

        public void Update(float deltaTime)
        {
            if (!rotating)
            {
                return;
            }

            // Each call adds rotationSpeed * deltaTime to moveAngle. With a maxAngle of 0, the
            // first Update with a non-negative step finishes the turn at once.
            moveAngle += rotationSpeed * deltaTime;

            if (moveAngle >= maxAngle)
            {
                Agent.Rotation = targetQuat;
                rotating = false;
                // The callback is cleared before it is called, so each turn finishes only once.
                Action callback = completeEvent;
                completeEvent = null;
                callback?.Invoke();
            }
            else
            {
                // Example: maxAngle 90 and moveAngle 30 interpolate one third of the way.
                Agent.Rotation = Quaternion.Lerp(curQuat, targetQuat, moveAngle / maxAngle);
            }
        }

        #region Static

        /// <summary>
        /// 认为有效的一段移动。
        /// </summary>
        public static bool IsInAllowAngle(Vector3 from, Vector3 to)
        {
            return Vector3.Angle(from, to) < ARRIVED_ANGLE;
        }

        #endregion
    }
}
