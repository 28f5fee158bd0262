// Stand-in for the Cinemachine package's Cinemachine.CinemachineBrain: puts its camera where the live virtual camera is, each frame
// after LateUpdate's moves (the stand-in cuts at once instead of blending).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition(2f);

        void LateUpdate()
        {
            var live = CinemachineVirtualCameraBase.Live;
            if (live == null) return;
            var liveTransform = live.transform;
            transform.position = liveTransform.position;
            transform.rotation = liveTransform.rotation;
            if (live is CinemachineVirtualCamera virtualCamera && TryGetComponent(out Camera camera))
                camera.fieldOfView = virtualCamera.m_Lens.FieldOfView;
        }
    }
}
