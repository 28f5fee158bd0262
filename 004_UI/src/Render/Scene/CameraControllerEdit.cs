
/*
 * Camera for edit mode. When it is entered from the Normal camera, it takes over that camera's
 * pose or orbits it, before the base class activates it.
 */
namespace Render.Scene
{
    public class CameraControllerEdit : CameraControllerBase
    {
        public CameraControllerEdit(CameraBindDataBase dataBase, SceneCameraManager mgr) : base(dataBase, mgr)
        {
        }

        protected override void SetOperateEnable(bool enable)
        {
            if (mCameraOperateCtrl == null)
            {
                return;
            }
            
            mCameraOperateCtrl.SetEnable(enable);
        }
        
        public override void Enter(CameraControllerBase last)
        {
            if (last is {Type: GameCameraType.Normal})
            {
                var trans = VirCamera.transform;
                // The tab record flag chooses whether the last camera's pose is copied exactly.
                if (UI.PanelTabRecord.TabIndex.NotSwitchCameraEditView)
                {
                    trans.position = last.VirCamera.transform.position;
                    trans.rotation = last.VirCamera.transform.rotation;
                }
                else
                {
                    // 相机围绕屏幕中央点看向的目标旋转30°
                    var lookAtPoint = last.GetViewPosition();
                    var camPos = last.VirCamera.transform.position;
                    var dir = camPos - lookAtPoint;
                    const int rotateOffset = 30;
                    var right = last.VirCamera.transform.right;
                    // Swings the offset from the view-center ground point to the camera by 30°
                    // about the last camera's right axis, then looks back at that point from the
                    // same distance.
                    var rotateDir = UnityEngine.Quaternion.AngleAxis(rotateOffset, right) * dir;
                
                    trans.position = lookAtPoint + rotateDir;
                    trans.forward = -rotateDir;
                }
            }
            
            base.Enter(last);
        }
    }
}
