// Stand-in for the Cinemachine package's Cinemachine.LensSettings: the lens a virtual camera gives the camera.
namespace Cinemachine
{
    [System.Serializable]
    public struct LensSettings
    {
        // Vertical field of view, in degrees.
        public float FieldOfView;
    }
}
