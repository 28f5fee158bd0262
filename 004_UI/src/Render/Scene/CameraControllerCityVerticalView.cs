
/*
 * Camera for the vertical city view. A pinch with positive value made at or below the minimum zoom
 * height switches back to the angled city camera. The constructor requires a CameraOperateCtrl on
 * the camera object.
 */
namespace Render.Scene
{
    public class CameraControllerCityVerticalView : CameraControllerBase
    {
        public CameraControllerCityVerticalView(CameraBindDataBase dataBase, SceneCameraManager mgr) : base(dataBase, mgr)
        {
            // 垂直视角只能拉近
            mCameraOperateCtrl.zoomCallback = OnZoomUpdate;
        }
        
        private void OnZoomUpdate(float pinch)
        {
            if (pinch > 0 && VirCamera.transform.position.y <= mCameraOperateCtrl.ZoomRange.x)
            {
                Mgr.SwitchCamera(GameCameraType.City);
            }
        }
    }
}
