/*
 * Sweeps a box through the physics scene and collects, without duplicates, the components of a
 * requested type found on the colliders it hits.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EasyBuildSystem.Features.Scripts.Extensions
{
    public static class PhysicExtension
    {
        /// <summary>
        /// 根据位置，朝向，体积大小，检测周围是否有对应类型的障碍物
        /// </summary>
        /// <param name="position"></param>
        /// <param name="size"></param>
        /// <param name="q"></param>
        /// <param name="dir"></param>
        /// <param name="layer"></param>
        /// <param name="distance"></param>
        /// <param name="hits"></param>
        /// <typeparam name="T"></typeparam>
        public static void GetNeighborsTypeByBox<T>(this Vector3 position, Vector3 size, Quaternion q, Vector3 dir,
            LayerMask layer, float distance, List<T> hits)
        {
            // Forces trigger colliders to be hit for this one cast, and restores the global
            // setting right after.
            var oldvalue = Physics.queriesHitTriggers;
            Physics.queriesHitTriggers = true;

            // size is passed as the box's half extents. Hits land in a shared buffer, so cnt is
            // capped by that buffer's length and its contents are overwritten by the next cast
            // that uses it.
            var cnt = Physics.BoxCastNonAlloc(position, size, dir, Global.PhysicsConst.RaycastHits,
                q, distance, layer);

            Physics.queriesHitTriggers = oldvalue;

            for (var i = 0; i < cnt; i++)
            {
                var hitInfo = Global.PhysicsConst.RaycastHits[i];
                var collider = hitInfo.collider;
                if (collider == null)
                {
                    break;
                }

                var component = collider.GetComponent<T>();
                if (component != null)
                {
                    // hits is appended to, not cleared, and a component already in it is not added
                    // again.
                    if (!hits.Contains(component))
                    {
                        hits.Add(component);
                    }
                }
            }
        }
    }
}
