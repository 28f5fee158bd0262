
/*
 * Camera for the normal view. When it is entered from the Edit camera, it copies that pose or
 * orbits back by 30° and caps the height at the top of the zoom range.
 */
namespace Render.Scene
{
    public class CameraControllerNormal : CameraControllerBase
    {
        public CameraControllerNormal(CameraBindDataBase dataBase, SceneCameraManager mgr) : base(dataBase, mgr)
        {
        }

        public override void Enter(CameraControllerBase last)
        {
            if (last is {Type: GameCameraType.Edit})
            {
                var trans = VirCamera.transform;
                if (UI.PanelTabRecord.TabIndex.NotSwitchCameraEditView)
                {
                    trans.position = last.VirCamera.transform.position;
                    trans.rotation = last.VirCamera.transform.rotation;
                }
                else
                {
                    // 相机围绕屏幕中央点看向的目标旋转30，或者脚下
                    var lookAtPoint = last.GetViewPosition();
                    var camPos = last.VirCamera.transform.position;
                    var dir = camPos - lookAtPoint;
                    const int rotateOffset = 30;
                    var right = Logic.G.MainCamera.transform.right;
                    // The orbit turns the opposite way from the Edit camera's entry, using the
                    // main camera's right axis.
                    var rotateDir = UnityEngine.Quaternion.AngleAxis(-rotateOffset, right) * dir;
                    var endPos = lookAtPoint + rotateDir;
                    
                    var maxHeight = mCameraOperateCtrl.ZoomRange.y;
                    if (endPos.y > maxHeight)
                    {
                        // If the orbit ends too high, the camera slides toward the point it looks
                        // at on y = 0. For example, at height 60 with a 40 cap, the distance is
                        // scaled by 40/60, which brings the camera down to 40.
                        var viewPos = SGetViewPosition(endPos, -rotateDir);
                        var curScale = maxHeight / endPos.y;
                        var yOffset = (endPos - viewPos).magnitude * curScale;
                        
                        endPos = viewPos + (endPos - viewPos).normalized * yOffset;
                    }
                    
                    trans.position = endPos;
                    trans.forward = -rotateDir;
                }
            }
            
            base.Enter(last);
        }
    }
}
