/*
 * Guide camera that takes its movement settings from the default camera type's bind data, and uses
 * its own only when the manager returns none.
 */
namespace Render.Scene
{
    public class CameraControllerGuide : CameraControllerBase
    {
        protected override CameraMoveBindData BindData =>
            Mgr.GetCameraMoveBindData(Mgr.DefaultCameraType) ?? mBindData;

        public CameraControllerGuide(CameraBindDataBase dataBase, SceneCameraManager mgr) : base(dataBase, mgr)
        {
        }
    }
}
