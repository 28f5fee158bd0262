/*
 * Computes a collider's bounding box in its own local space, choosing the shape formula by the
 * collider's runtime type and applying no transform scale or rotation.
 */
using UnityEngine;

namespace Game.Extensions
{
    public static class ColliderExtensions
    {
        public static Bounds LocalBounds(this Collider collider)
        {
            // Mesh colliders use the shared mesh's own bounds directly, which are already in
            // mesh-local coordinates.
            if (collider is MeshCollider meshCollider)
            {
                return meshCollider.sharedMesh.bounds;
            }
            // Box是中心对称的，所以对于两个顶点而言boundMin = -boundMax
            var boundMax = Vector3.zero;
            // Both values stay zero for a null reference or any collider type not matched below,
            // so the result is then an empty box at the origin.
            var boundCenter = Vector3.zero;
            if (collider is BoxCollider boxCollider)
            {
                // Bounds is built from a center and a full size, so the box's size passes straight
                // through.
                boundMax = boxCollider.size;
                boundCenter = boxCollider.center;
            }
            else if (collider is SphereCollider sphereCollider)
            {
                var radius = sphereCollider.radius;
                // A sphere's box is its diameter on every axis, e.g. radius 0.5 gives size (1, 1,
                // 1).
                boundMax = new Vector3(radius * 2, radius * 2, radius * 2);
                boundCenter = sphereCollider.center;
            }
            else if (collider is CapsuleCollider capsuleCollider)
            {
                //Collider.bounds 可能会取决于碰撞体的宽绕和缩放。
                var radius = capsuleCollider.radius;
                var height = capsuleCollider.height;
                //Direction指示胶囊体对齐的局部轴与它的端盖球面中心连接的轴：0代表 X轴， 1代表 Y轴， 2代表 Z轴
                var direction = capsuleCollider.direction;
                Vector3[] localDirs = //此数组默认为单位向量
                {
                    Vector3.right, //local x axis
                    Vector3.up, //local y axis
                    Vector3.forward //local z axis
                };
                // An axis gets the capsule height if it is the capsule's direction and the
                // diameter otherwise, e.g. radius 0.5, height 3, direction 1 gives size (1, 3, 1).
                for (var i = 0; i < 3; i++)
                {
                    if (i == direction)
                    {
                        //胶囊方向轴的长度=高度
                        boundMax += localDirs[i] * height;
                        continue;
                    }
                    boundMax += localDirs[i] * radius * 2;
                }
                boundCenter = capsuleCollider.center;
            }
            return new Bounds(boundCenter, boundMax);
        }
        
    }
}
