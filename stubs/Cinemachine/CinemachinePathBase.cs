// Stand-in for the Cinemachine package's Cinemachine.CinemachinePathBase: a path that a dolly moves along.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachinePathBase : MonoBehaviour
    {
        // The largest path position (in path units).
        public abstract float MaxPos { get; }

        // The world position at a path position.
        public abstract Vector3 EvaluatePosition(float pos);
    }
}
