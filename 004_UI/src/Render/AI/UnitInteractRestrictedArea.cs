/*
 * Marks circular spots in the scene and answers whether a position lies inside any enabled one. It
 * uses a static list that components join in OnEnable and leave in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Render.AI
{
    public class UnitInteractRestrictedArea : MonoBehaviour
    {
        private static readonly List<UnitInteractRestrictedArea> ActiveAreas = new();
        
        [SerializeField] private float radius = 3f;
        /// <summary>
        /// Squared distance avoids a square root. For example, radius 3 gives 9, and an offset of
        /// (2, 0, 2) has a squared length of 8, so that point is inside.
        /// </summary>
        private float mSqrRadius;

        public bool InArea(Vector3 position)
        {
            return (transform.position - position).sqrMagnitude <= mSqrRadius;
        }

        public static bool InAnyArea(Vector3 position)
        {
            foreach (var area in ActiveAreas)
            {
                if (area.InArea(position))
                {
                    return true;
                }
            }
            return false;
        }

        private void Awake()
        {
            // Computed once, so changing radius after Awake has no effect.
            mSqrRadius = radius * radius;
        }

        private void OnEnable()
        {
            ActiveAreas.Add(this);
        }
        
        private void OnDisable()
        {
            ActiveAreas.Remove(this);
        }
    }
}
