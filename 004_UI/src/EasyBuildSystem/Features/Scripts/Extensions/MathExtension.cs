/*
 * Computes bounding boxes from an object's active colliders or mesh renderers. Each box is merged
 * with a zero-size box at the object's position, and its center is returned relative to that
 * position, so the box always contains the object's pivot and is aligned with world axes.
 * Temporary component lists come from ListPool, and their handles are disposed when each method
 * returns.
 */
using GameCommon.Pool;
using UnityEngine;

namespace EasyBuildSystem.Features.Scripts.Extensions
{
    public static class MathExtension
    {
        public static Bounds GetChildrenBounds(this GameObject target)
        {
            // Collects the colliders on the object and its children, skipping inactive ones, then
            // hands them to GetBounds.
            using var r = ListPool<Collider>.Get(out var list);
            target.GetComponentsInChildren(false, list);
            return target.GetBounds(list);
        }

        /// <summary>
        /// Mesh and SkinnedMesh bounds
        /// </summary>
        /// <param name="meshObj"></param>
        /// <returns></returns>
        public static Bounds GetChildMeshBounds(this GameObject meshObj)
        {
            using var r1 = ListPool<MeshRenderer>.Get(out var meshRenderers);
            meshObj.GetComponentsInChildren(false, meshRenderers);
            // It warns and returns an empty box at zero only when there is no active MeshRenderer
            // and no active SkinnedMeshRenderer.
            if (meshRenderers.Count == 0 && meshObj.GetComponentInChildren<SkinnedMeshRenderer>() == null)
            {
                Debug.LogWarning("No MeshRenderer found in children.");
                return new Bounds(Vector3.zero, Vector3.zero);
            }

            Vector3 position = meshObj.transform.position;
            var bounds = new Bounds(position, Vector3.zero);


            foreach (var meshRenderer in meshRenderers)
            {
                var meshBound = meshRenderer.bounds;
                bounds.Encapsulate(meshBound);
            }

            using var r2 = ListPool<SkinnedMeshRenderer>.Get(out var skinMeshRenderers);
            meshObj.GetComponentsInChildren(false, skinMeshRenderers);
            foreach (var skinMeshRenderer in skinMeshRenderers)
            {
                var meshBound = skinMeshRenderer.bounds;
                bounds.Encapsulate(meshBound);
            }

            // Makes the center relative to the object's position; the size stays in world units.
            bounds.center -= position;
            return bounds;
        }

        private static Bounds TransformBounds(Bounds bounds, Transform toTransform)
        {
            var matrix = toTransform.worldToLocalMatrix;
            var center = matrix.MultiplyPoint(bounds.center);
            var extents = bounds.extents;
            var corners = new Vector3[8];
            corners[0] = center + new Vector3(extents.x, extents.y, extents.z);
            corners[1] = center + new Vector3(extents.x, extents.y, -extents.z);
            corners[2] = center + new Vector3(extents.x, -extents.y, extents.z);
            corners[3] = center + new Vector3(extents.x, -extents.y, -extents.z);
            corners[4] = center + new Vector3(-extents.x, extents.y, extents.z);
            corners[5] = center + new Vector3(-extents.x, extents.y, -extents.z);
            corners[6] = center + new Vector3(-extents.x, -extents.y, extents.z);
            corners[7] = center + new Vector3(-extents.x, -extents.y, -extents.z);

            var result = new Bounds(matrix.MultiplyPoint(corners[0]), Vector3.zero);
            for (var i = 1; i < corners.Length; i++)
            {
                result.Encapsulate(matrix.MultiplyPoint(corners[i]));
            }

            return result;
        }

        /// <summary>
        /// Example: a target at the origin with one collider whose bounds are centered at (2,0,0)
        /// with size 1 gives min (0,-0.5,-0.5) and max (2.5,0.5,0.5), so center (1.25,0,0) and size
        /// (2.5,1,1). An empty collection gives a zero-size box centered at zero.
        /// </summary>
        public static Bounds GetBounds<T>(this GameObject target, System.Collections.Generic.IEnumerable<T> colliders) where T : Collider
        {
            var bounds = new Bounds(target.transform.position, Vector3.zero);
            foreach (var item in colliders)
            {
                bounds.Encapsulate(item.bounds);
            }

            var center = bounds.center - target.transform.position;
            bounds.center = center;
            bounds.size = bounds.size;
            return bounds;
        }
    }
}
