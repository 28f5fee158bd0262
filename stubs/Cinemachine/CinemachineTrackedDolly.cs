// Stand-in for the Cinemachine package's Cinemachine.CinemachineTrackedDolly: places the virtual camera at a position on a path.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineTrackedDolly : CinemachineComponentBase
    {
        public CinemachinePathBase m_Path;
        public float m_PathPosition;

        void LateUpdate()
        {
            if (m_Path == null) return;
            var virtualCamera = GetComponentInParent<CinemachineVirtualCamera>();
            if (virtualCamera != null) virtualCamera.transform.position = m_Path.EvaluatePosition(m_PathPosition);
        }
    }
}
