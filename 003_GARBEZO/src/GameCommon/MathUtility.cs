using UnityEngine;

namespace GameCommon
{
    public static class MathUtility
    {
        /// <summary>
        /// The four corners of a rectangle of the given size centred on the origin of the XZ plane
        /// (x across, y along z), in order around its edge, each moved by the matrix.
        /// </summary>
        public static Vector3[] CalcRectVertex(Vector2 rectSize, Matrix4x4 matrix)
        {
            float halfX = rectSize.x / 2;
            float halfZ = rectSize.y / 2;
            return new[]
            {
                matrix.MultiplyPoint3x4(new Vector3(-halfX, 0, -halfZ)),
                matrix.MultiplyPoint3x4(new Vector3(-halfX, 0, halfZ)),
                matrix.MultiplyPoint3x4(new Vector3(halfX, 0, halfZ)),
                matrix.MultiplyPoint3x4(new Vector3(halfX, 0, -halfZ)),
            };
        }

        /// <summary>
        /// a + b, held at int.MaxValue or int.MinValue instead of wrapping round.
        /// </summary>
        public static int SafeAdd(int a, int b)
        {
            long sum = (long)a + b;
            return sum > int.MaxValue ? int.MaxValue : sum < int.MinValue ? int.MinValue : (int)sum;
        }
    }
}
