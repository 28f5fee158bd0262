/*
 * Places the attached camera at a fixed distance from a target point, along a direction built from
 * Euler angles, and aims it at that point.
 */
using UnityEngine;

namespace UI
{
    public class CameraLookTargetTools : MonoBehaviour
    {
        public Transform lookTarget = null;
        public Vector3 offset = new Vector3(0, 0.6f, 0);
        public float distance = 7.5f;
        public Vector3 lookAngle = new Vector3(22.5f, 225, 0);
        
        /// <summary>
        /// 立即重置摄像机位置
        /// </summary>
        public void ResetPosition()
        {
            if (lookTarget == null)
            {
                return;
            }
            
            var target = lookTarget.position + offset;
            // Example: lookAngle (22.5, 225, 0) tilts forward down 22.5 degrees and turns it 225
            // degrees; the camera then sits distance units back along it, 7.5 by default.
            var forward = Quaternion.Euler(lookAngle) * Vector3.forward;
            transform.position = target - forward * distance;
            transform.LookAt(target);
        }

        /// <summary>
        /// With no lookTarget this returns before storing anything, so the new offset, distance and
        /// angle are kept only when a target exists.
        /// </summary>
        public void ResetPosition(Vector3 offset, float distance, Vector3 lookAngle)
        {
            if (lookTarget == null)
            {
                return;
            }

            this.offset = offset;
            this.distance = distance;
            this.lookAngle = lookAngle;
            
            ResetPosition();
        }
    }
}
