using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Cubic Bézier curve through p0 and p3 with the control points p1 and p2, all in the same
    /// space as the points passed in.
    /// </summary>
    public class Bezierd
    {
        private readonly Vector3 mP0;
        private readonly Vector3 mP1;
        private readonly Vector3 mP2;
        private readonly Vector3 mP3;

        public Bezierd(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            mP0 = p0;
            mP1 = p1;
            mP2 = p2;
            mP3 = p3;
        }

        /// <summary>
        /// The point at t, from p0 at 0 to p3 at 1.
        /// </summary>
        public Vector3 GetPointAtTime(float t)
        {
            float u = 1f - t;
            return u * u * u * mP0 + 3f * u * u * t * mP1 + 3f * u * t * t * mP2 + t * t * t * mP3;
        }
    }
}
