// Stand-in for Unity's uGUI UnityEngine.EventSystems.PhysicsRaycaster (the engine is the host and is not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Raycaster for 3D objects seen by the camera on its GameObject. There is no physics scene in
    /// the stand-in, so it reports no hits; the event mask is kept.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class PhysicsRaycaster : BaseRaycaster
    {
        [SerializeField] protected LayerMask m_EventMask = -1;

        private Camera m_EventCamera;

        public override Camera eventCamera
        {
            get
            {
                if (m_EventCamera == null)
                    m_EventCamera = GetComponent<Camera>();
                return m_EventCamera;
            }
        }

        public LayerMask eventMask
        {
            get => m_EventMask;
            set => m_EventMask = value;
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
        }
    }
}
