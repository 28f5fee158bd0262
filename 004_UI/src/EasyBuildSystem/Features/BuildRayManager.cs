/*
 * Casts rays from the main camera through the mouse pointer to find placed pieces. It also
 * collects neighbouring pieces with a box cast around a piece's collider, and maps the camera view
 * or the pointer onto a horizontal plane at a given height. The pointer ray is rebuilt on each
 * access from the current camera and mouse position. The hit search reads the shared hit buffer in
 * PhysicsConst.
 */
using System.Collections.Generic;
using System.Linq;
using EasyBuildSystem.Features.Scripts.Extensions;
using Global;
using Logic;
using UnityEngine;
using UnityEngine.Serialization;

namespace EasyBuildSystem.Features
{
    public class BuildRayManager : BuildManagerBase
    {
        /// <summary>
        /// Without a main camera this yields a default Ray with zero origin and zero direction.
        /// </summary>
        private Ray GetRay
        {
            get
            {
                var cam = Logic.G.MainCamera;
                if (cam) return cam.ScreenPointToRay(Input.mousePosition);

                return default;
            }
        }

        public LayerMask raycastLayer;

        public float RayMaxDistance = 100f;

        [Range(0, 2)] public float FurnitureBoxRayScale = 0.8f;

        /// <summary>
        /// Returns null when nothing is hit, when no hit belongs to a piece, or when filterKey is
        /// empty or names none of the hit categories.
        /// </summary>
        public PieceBehaviour CheckHandleBehaviour(params string[] filterKey)
        {
            // RaycastNonAlloc writes hits into the shared array and returns how many it wrote, so
            // only the first count entries are read below.
            var count = Physics.RaycastNonAlloc(GetRay, PhysicsConst.RaycastHits, RayMaxDistance,
                raycastLayer);
            if (count > 0)
            {
                // RaycastNonAlloc gives hits in no set order, so the first count entries are put
                // in order before the scan.
                PhysicsConst.SortRaycastHits(count);
                for (var i = 0; i < count; i++)
                {
                    var hit = PhysicsConst.RaycastHits[i];
                    if (hit.collider != null)
                    {
                        // GetComponentInParent lets a hit on any child collider of a piece resolve
                        // to the PieceBehaviour above it.
                        var pieceBehaviour = hit.collider.GetComponentInParent<PieceBehaviour>();
                        if (pieceBehaviour != null)
                        {
                            // The first hit whose category is in filterKey wins. Hits are
                            // sorted by distance, so this is the nearest one.
                            if (filterKey.Contains(pieceBehaviour.category))
                            {
                                return pieceBehaviour;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Casts a box from the piece collider's centre through the Vector3 extension, with half
        /// extents and distance both scaled by FurnitureBoxRayScale, along rayDirection turned into
        /// world space by the piece's rotation. Example: extents (1,0.5,1) with scale 0.8 give half
        /// extents (0.8,0.4,0.8) and a distance of 1.5 × 0.8 = 1.2.
        /// </summary>
        public void GetNeighborsTypeByBox<T>(PieceBehaviour piece, List<T> hitPieces)
        {
            // Pushes pending Transform changes into physics so the bounds and the cast see the
            // piece where it was just moved.
            Physics.SyncTransforms();
            var bounds = piece.Collider.bounds;
            var dis = bounds.extents.magnitude * FurnitureBoxRayScale;

            bounds.center.GetNeighborsTypeByBox<T>(bounds.extents * FurnitureBoxRayScale,
                Quaternion.identity, piece.transform.rotation * piece.rayDirection, raycastLayer, dis, hitPieces);
        }

        /// <summary>
        /// Scales the forward vector so its y part covers the vertical gap to h. Example: a camera
        /// at y=10 with forward.y=-0.5 and h=0 gives multiple 20, so the point lies 20 units along
        /// forward.
        /// </summary>
        public static Vector3 GetViewPosition(float h = 0)
        {
            var camTran = Logic.G.MainCamera.transform;
            var camPos = camTran.position;
            var multiple = Mathf.Abs(camPos.y - h) / Mathf.Abs((camTran.forward).y);
            var dir = camTran.forward;
            return dir * multiple + camPos;
        }

        public Vector3 GetTouchPosition(float h = 0)
        {
            var ray = this.GetRay;
            var origin = ray.origin;
            // This moves along the ray to where it meets the horizontal plane at height h.
            new Plane(Vector3.up, new Vector3(origin.x, h, origin.z)).Raycast(ray, out var enter);
            // If the ray is parallel to the plane, enter is 0 and the ray origin is returned; if
            // the ray points away, enter is negative and the point lies behind the origin.
            return ray.GetPoint(enter);
        }
    }
}
