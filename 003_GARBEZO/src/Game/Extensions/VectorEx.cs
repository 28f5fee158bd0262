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
        /// Strict comparison: a distance equal to threshold counts as different.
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
        
        /// <summary>
        /// Compares the y components as angles in degrees, wrapped to [0, 360). Values 359 and 1
        /// differ by 2, not 358, and -10 is treated as 350.
        /// </summary>
        public static bool IsSameDirY(this in Vector3 vector, in Vector3 other, float threshold = 0.00001f)
        {
            bool result = false;
            float val = vector.y % 360f;
            if (val < 0) val += 360;
            float val1 = other.y % 360f;
            if (val1 < 0) val1 += 360;
            float val2 = Mathf.Abs(val - val1);
            if (val2 > 180) val2 = 360 - val2;
            if (val2 < threshold)
            {
                result = true;
            }
            return result;
        }
    }
}
