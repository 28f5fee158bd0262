/*
 * Moves the wall-editing camera to face a target from one direction toward another, with its fixed
 * viewDistance and viewHeight taken from EditWallBindData. Only Move drives it.
 */
using UnityEngine;

namespace Render.Scene
{
    public class CameraControllerEditWall : CameraControllerBase
    {
        private readonly EditWallBindData bindData;
        
        private Vector3 mViewPoint;
        private Vector3 mViewNormal;
        
        public CameraControllerEditWall(CameraBindDataBase dataBase, SceneCameraManager mgr) : base(dataBase, mgr)
        {
            bindData = dataBase as EditWallBindData;
        }
        
        public void Move(Vector3 curDir, Vector3 nextDir, Vector3 target, bool smooth = false, bool minAngle = true)
        {
            // Running tweens are snapped to their ends first, without their callbacks, so the new
            // move starts from settled values.
            ResetTween();
            curDir = -curDir;
            nextDir = -nextDir;
            
            var curRotation = TweenRot.enabled ? Quaternion.LookRotation(TweenRot.to) : Trans.rotation;
            // The current pitch is kept; only yaw follows the wall directions.
            var xEuler = curRotation.eulerAngles.x;
            
            if (curDir != nextDir)
            {
                var quat1 = Quaternion.LookRotation(curDir);
                var quat2 = Quaternion.LookRotation(nextDir);
                float leftAngle = Quaternion.Angle(quat1, quat2);
                
                // 保持视距情况下旋转，旋转进行插值处理
                var deltaLeftAngleLerp = (leftAngle - bindData.offsetViewAngle) / leftAngle;
                curRotation = Quaternion.Lerp(Quaternion.LookRotation(curDir), Quaternion.LookRotation(nextDir), deltaLeftAngleLerp);
                var euler = curRotation.eulerAngles;
                euler.x = xEuler;
                curRotation = Quaternion.Euler(euler);

                PlayRotation(euler, smooth ? TweenRot.duration : 0, null, minAngle);
            }

            // The camera stays viewDistance behind the target along its final rotation, and its
            // height is fixed at viewHeight. When the directions match, only this move happens.
            var endPos = target - curRotation * Vector3.forward * bindData.viewDistance;
            endPos.y = bindData.viewHeight;
            // Smooth moves reuse the durations already set on the tweens.
            PlayMove(endPos, smooth ? TweenPos.duration : 0);
        }
    }
}
