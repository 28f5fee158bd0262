/*
 * Turns the event handler behaviours on its object and its descendants on or off together. Collect
 * walks the hierarchy breadth first but stops at any descendant with its own EventEnabledModifier.
 * That descendant owns its subtree and gets the value passed on, unless it sets ignoreParent.
 * Collect runs in Awake, and again when direct children change if collectChildren is set.
 */
using GameCommon.Pool;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Utils
{
    public class EventEnabledModifier : MonoBehaviour
    {
        [SerializeField] private bool collectChildren = true;
        [SerializeField] private bool ignoreParent = false;
        private readonly List<EventEnabledModifier> mChildModifiers = new List<EventEnabledModifier>();
        private readonly List<IEventSystemHandler> mHandlers = new List<IEventSystemHandler>();

        public void SetEnabled(bool value)
        {
            foreach(var item in this.mHandlers)
            {
                // Handlers that are not Behaviours have no enabled flag and are skipped.
                if(item is Behaviour behaviour)
                {
                    behaviour.enabled = value;
                }
            }
            foreach(var child in this.mChildModifiers)
            {
                if(child != null && !child.ignoreParent)
                {
                    child.SetEnabled(value);
                }
            }
        }

        void Awake()
        {
            this.Collect();
        }

        /// <summary>
        /// Unity calls this only for changes to this transform's own children, so changes deeper
        /// down are not picked up.
        /// </summary>
        void OnTransformChildrenChanged()
        {
            if(collectChildren)
            {
                this.Collect();
            }
        }

        void Collect()
        {
            using var __p = ListPool<IEventSystemHandler>.Get(out var previousHandlers);
            // The snapshot is taken before clearing, because the check below needs the handlers
            // recorded last time.
            previousHandlers.AddRange(mHandlers);
            mChildModifiers.Clear();
            mHandlers.Clear();
            using var __0 = ListPool<Transform>.Get(out var needCheckTransforms);
            needCheckTransforms.Add(this.transform);
            // needCheckTransforms grows inside the loop, so the walk covers the subtree without
            // recursion; with collectChildren off, it holds only this transform.
            for(int i = 0; i < needCheckTransforms.Count; ++i)
            {
                var item = needCheckTransforms[i];
                using var __1 = ListPool<IEventSystemHandler>.Get(out var coms);
                item.GetComponents(coms);
                foreach(var com in coms)
                {
                    if(com is Behaviour b)
                    {
                        // Only handlers active and enabled at collect time, or already recorded before,
                        // are recorded, so other ones disabled now are never turned on by SetEnabled.
                        if(!b.isActiveAndEnabled && !previousHandlers.Contains(com))
                        {
                            continue;
                        }
                    }
                    mHandlers.Add(com);
                }
                if(collectChildren)
                {
                    for(int j = 0; j < item.childCount; ++j)
                    {
                        var child = item.GetChild(j);
                        // A child with its own modifier is not walked further, and its handlers
                        // are left to it.
                        if(child.TryGetComponent<EventEnabledModifier>(out var ctrl))
                        {
                            mChildModifiers.Add(ctrl);
                        }
                        else
                        {
                            needCheckTransforms.Add(child);
                        }
                    }
                }
            }
        }
    }
}
