/*
 * Computes the world-axis-aligned extent of a rotated, scaled box, returning its minimum corner
 * relative to the box's transform position together with its size. The BoxCollider overload passes
 * the collider's local centre and size along with the transform's rotation and lossy scale; the
 * grid code then adds the transform position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public static class BoundCalculator
    {
        /// <summary>
        /// Sign patterns of the eight box corners, with each axis at -1 or +1.
        /// </summary>
        private static List<Vector3> BoxPoint = new List<Vector3>()
        {
            new Vector3(-1, -1, -1),
            new Vector3(-1, -1, 1),
            new Vector3(-1, 1, -1),

            new Vector3(-1, 1, 1),
            new Vector3(1, -1, -1),
            new Vector3(1, -1, 1),

            new Vector3(1, 1, -1),
            new Vector3(1, 1, 1),
        };

        /// <summary>
        /// Example: size (2,1,4), centre zero, scale 1 and no rotation give min (-1,-0.5,-2) and
        /// size (2,1,4); a 90° turn about y swaps the x and z extents, giving size (4,1,2).
        /// </summary>
        public static void GetBounds(Vector3 center, Vector3 size, Quaternion rotation, Vector3 scale,
            out Vector3 outMin, out Vector3 outSize)
        {
            var halfSize = size * 0.5f;

            var localPointMatrix =
                Matrix4x4.TRS(Vector3.zero, rotation, scale); // rot * scaleMat
            // These are the box axes after scaling and rotation, so each half-size times its axis
            // reaches a face in world orientation.
            var localRight = localPointMatrix.MultiplyVector(Vector3.right);
            var localUp = localPointMatrix.MultiplyVector(Vector3.up);
            var localForward = localPointMatrix.MultiplyVector(Vector3.forward);
            // The center is scaled on every axis first and then rotated.
            center.x *= scale.x;
            center.y *= scale.y;
            center.z *= scale.z;
            center = rotation * center;

            // These start values make sure the first corner sets every bound.
            float minX = float.MaxValue, minY = float.MaxValue, minZ = float.MaxValue;
            float maxX = float.MinValue, maxY = float.MinValue, maxZ = float.MinValue;


            foreach (var point in BoxPoint)
            {
                var curPoint = new Vector3();
                //将本地坐标转化为角色坐标
                curPoint += halfSize.x * point.x * localRight;
                curPoint += halfSize.y * point.y * localUp;
                curPoint += halfSize.z * point.z * localForward;
                curPoint += center;
                minX = Mathf.Min(minX, curPoint.x);
                minY = Mathf.Min(minY, curPoint.y);
                minZ = Mathf.Min(minZ, curPoint.z);

                maxX = Mathf.Max(maxX, curPoint.x);
                maxY = Mathf.Max(maxY, curPoint.y);
                maxZ = Mathf.Max(maxZ, curPoint.z);
            }

            outMin = new Vector3(minX, minY, minZ);
            outSize = new Vector3(maxX - minX, maxY - minY, maxZ - minZ);
        }

        public static void GetBounds(BoxCollider collider, out Vector3 outMin, out Vector3 outSize)
        {
            var targetTransform = collider.transform;
            GetBounds(collider.center, collider.size, targetTransform.rotation, targetTransform.lossyScale, out outMin,
                out outSize);
        }
    }
}
