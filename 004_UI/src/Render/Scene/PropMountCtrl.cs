/*
 * Mounts props on mount points set in the Inspector. Awake sizes one slot per point, and a
 * PropMount is created for a slot only the first time that slot is chosen. RandomMount picks a
 * random point, releases whatever was mounted there, and mounts the new prop. It returns the slot
 * index, which ReleaseMount takes later. Disabling the object releases every slot.
 */
using Render.Effect;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Render.Scene
{
    public class PropMountCtrl : MonoBehaviour
    {
        public int RandomMount(string propDisplayKey, MountableConfig.MountType mountType)
        {
            if (points.Count == 0)
            {
                return -1;
            }

            // The int overload of Random.Range excludes the upper bound, so the result is always a
            // valid index (0 to Count - 1).
            int result = UnityEngine.Random.Range(0, points.Count);
            PropMount oldMount = mPropMounts[result];
            // The slot is null until first used. A previous prop at the chosen point is released
            // before the new one is mounted.
            oldMount?.Release();
            PropMount mount = GetOrCreatePropMount(result);
            mount.Mount(propDisplayKey, mountType);

            return result;
        }

        public void ReleaseMount(int index)
        {
            // Indexes such as -1 from a failed RandomMount are ignored.
            if (index < 0 || index >= mPropMounts.Length)
            {
                return;
            }

            PropMount mount = mPropMounts[index];
            mount?.Release();
        }

        public void ReleaseAllMounts()
        {
            for (int i = 0, count = mPropMounts.Length; i < count; ++i)
            {
                PropMount mount = mPropMounts[i];
                mount?.Release();
            }
        }

        private void Awake()
        {
            mPropMounts = new PropMount[points.Count];
        }

        private void OnDisable()
        {
            ReleaseAllMounts();
        }

        private PropMount GetOrCreatePropMount(int index)
        {
            PropMount result = mPropMounts[index];

            if (result == null)
            {
                result = new PropMount(points[index]);
                mPropMounts[index] = result;
            }

            return result;
        }

        /// <summary>
        /// Points added after Awake get no slot, because mPropMounts is sized only once.
        /// </summary>
        [SerializeField]
        private List<Transform> points = new List<Transform>();

        private PropMount[] mPropMounts;
    }
}
