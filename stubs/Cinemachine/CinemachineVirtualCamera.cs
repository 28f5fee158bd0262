// Stand-in for the Cinemachine package's Cinemachine.CinemachineVirtualCamera: a virtual camera placed by its transform, with a lens
// and pipeline components (on its children).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public LensSettings m_Lens = new LensSettings { FieldOfView = 40f };

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            return GetComponentInChildren<T>();
        }
    }
}
