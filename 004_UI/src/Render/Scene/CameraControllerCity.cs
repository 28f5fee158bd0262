
/*
 * Camera for the angled city view. A pinch with negative value made near the top of the zoom range
 * (98% of the maximum height) hands over to the city vertical-view camera. The constructor
 * requires the camera object to carry a CameraOperateCtrl.
 */
namespace Render.Scene
{
    public class CameraControllerCity : CameraControllerBase
    {
        public CameraControllerCity(CameraBindDataBase dataBase, SceneCameraManager mgr) : base(dataBase, mgr)
        {
            mCameraOperateCtrl.zoomCallback = OnZoomUpdate;
        }

        private void OnZoomUpdate(float pinch)
        {
            if (pinch < 0 && VirCamera.transform.position.y >= mCameraOperateCtrl.ZoomRange.y * 0.98f)
            {
                Mgr.SwitchCamera(GameCameraType.CityVerticalView);
            }
        }
    }
}
