// Stand-in for the Cinemachine package's Cinemachine.CinemachinePath: a path through waypoints (one path unit a waypoint).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachinePath : CinemachinePathBase
    {
        public bool m_Looped;
        public Vector3[] m_Waypoints = new Vector3[0];

        public override float MaxPos
        {
            get
            {
                int count = m_Waypoints.Length - 1;
                if (count < 1) return 0;
                return m_Looped ? count + 1 : count;
            }
        }

        // Straight lines between the waypoints, which are in the path's own space.
        public override Vector3 EvaluatePosition(float pos)
        {
            if (m_Waypoints.Length == 0) return transform.position;
            float max = MaxPos;
            pos = m_Looped && max > 0 ? ((pos % max) + max) % max : Mathf.Clamp(pos, 0, max);
            int from = Mathf.FloorToInt(pos);
            int to = from + 1;
            if (to >= m_Waypoints.Length) to = m_Looped ? 0 : m_Waypoints.Length - 1;
            if (from >= m_Waypoints.Length) from = m_Waypoints.Length - 1;
            var local = Vector3.Lerp(m_Waypoints[from], m_Waypoints[to], pos - Mathf.Floor(pos));
            return transform.TransformPoint(local);
        }
    }
}
