/*
 * Drives the path position of the tracked-dolly stage on the virtual camera attached to this
 * object, sweeping it from 0 to the path's MaxPos. The lookup is retried on each update until the
 * component is found.
 */
using UnityEngine;
using Cinemachine;

namespace Tween
{
    public class TweenTrackedDolly : UITweener
    {
        private CinemachineTrackedDolly trackedDolly;
        
        private CinemachineTrackedDolly TrackedDolly
        {
            get
            {
                if (trackedDolly == null)
                {
                    CinemachineVirtualCamera cinemachineVirtualCamera = GetComponent<CinemachineVirtualCamera>();
                    if (cinemachineVirtualCamera != null)
                    {
                        trackedDolly = cinemachineVirtualCamera.GetCinemachineComponent<CinemachineTrackedDolly>();
                    }
                }
                return trackedDolly;
            }
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            if(TrackedDolly == null) return;
            // Position is MaxPos times the clamped factor. For example, MaxPos 4 at factor 0.5
            // gives 2.
            TrackedDolly.m_PathPosition = Mathf.Lerp(0, TrackedDolly.m_Path.MaxPos, factor);
        }
    }
}
