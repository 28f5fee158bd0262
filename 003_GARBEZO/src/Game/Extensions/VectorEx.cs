/*
 * Helpers for Vector2 and Vector3 passed by in reference: per-component Round(decimals), a
 * distance test for positions, and a test on the y component treated as an angle in degrees.
 */
using UnityEngine;

namespace Game.Extensions
{
    public static class VectorEx
    {
        public static Vector2 Round(this in Vector2 vector, int decimals)
        {
            return new Vector2(vector.x.Round(decimals), vector.y.Round(decimals));
        }

        public static Vector3 Round(this in Vector3 vector, int decimals)
        {
            return new Vector3(vector.x.Round(decimals), vector.y.Round(decimals), vector.z.Round(decimals));
        }

        /// <summary>
        /// Returns true only when the distance is strictly below threshold, so a threshold of 0
        /// never matches.
        /// </summary>
        public static bool IsSamePos(this in Vector3 vector, in Vector3 other, float threshold = 0.00001f)
        {
            bool result = false;
            if ((other - vector).magnitude < threshold)
            {
                result = true;
            }
            return result;
        }
        
        public static bool IsSameDirY(this in Vector3 vector, in Vector3 other, float threshold = 0.00001f)
        {
            bool result = false;
            // C# % keeps the dividend's sign, so negative angles are shifted up into [0, 360). The
            // gap then takes the shorter way round: 10 and -10 become 10 and 350, diff 340 > 180,
            // so the gap is 20.
            float angle = vector.y % 360f;
            if (angle < 0) angle += 360;
            float otherAngle = other.y % 360f;
            if (otherAngle < 0) otherAngle += 360;
            float angleDiff = Mathf.Abs(angle - otherAngle);
            if (angleDiff > 180) angleDiff = 360 - angleDiff;
            if (angleDiff < threshold)
            {
                result = true;
            }
            return result;
        }
    }
}
