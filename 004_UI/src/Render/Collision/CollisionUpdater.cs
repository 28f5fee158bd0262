/*
 * Tracks a set of circular colliders and, on each Update, tests every unordered pair for overlap
 * by comparing the distance between positions with the sum of radii, then calls enter, stay or
 * exit on both colliders of the pair. Overlap state lives in a lookup from each collider to the
 * colliders it currently touches, and both sides of a pair are always updated together. Adds and
 * removes requested while the pair loop runs are held in pending lists. Pending adds are applied
 * at the start of the next Update before detection, and pending removes are applied right after
 * detection ends. Removing a collider outside detection drops its overlaps at once and sends exit
 * to both sides.
 */
using System;
using System.Collections.Generic;

namespace Render.Collision
{
    public class CollisionUpdater
    {
        /// <summary>
        /// Colliders that take part in the pair test; list order decides which collider of a pair
        /// is cA.
        /// </summary>
        private readonly List<ICollider> Colliders = new List<ICollider>();
        private readonly List<ICollider> WillAddColliders = new List<ICollider>();
        private readonly List<ICollider> WillRemoveColliders = new List<ICollider>();
        /// <summary>
        /// An entry is created the first time a collider enters an overlap and is deleted only by
        /// DoRemove, so it can stay as an empty list after all exits.
        /// </summary>
        private readonly Dictionary<ICollider, List<ICollider>> IntersectLookup = new Dictionary<ICollider, List<ICollider>>();
        /// <summary>
        /// True only during the pair loop of Update; AddCollider and RemoveCollider check it so
        /// Colliders is not changed while it is iterated.
        /// </summary>
        private bool mDetecting;

        public event Action OnDetectBefore;
        public event Action OnDetectAfter;
        public event Action<ICollider> OnColliderAdd;
        public event Action<ICollider> OnColliderRemove;


        public void AddCollider(ICollider collider)
        {
            if (mDetecting)
            {
                // An add that cancels a removal still pending in the same pass keeps the collider
                // registered, so OnColliderAdd is not raised again.
                var removeIndex = WillRemoveColliders.IndexOf(collider);
                if (removeIndex >= 0)
                {
                    WillRemoveColliders.RemoveAt(removeIndex);
                    return;
                }
                
                WillAddColliders.Add(collider);
            }
            else
            {
                Colliders.Add(collider);
                OnColliderAdd?.Invoke(collider);
            }
        }

        public void RemoveCollider(ICollider collider)
        {
            if (mDetecting)
            {
                // Removing a collider whose add is still pending only cancels the add, so it never
                // enters Colliders and no events fire.
                var addedIndex = WillAddColliders.IndexOf(collider);
                if (addedIndex >= 0)
                {
                    WillAddColliders.RemoveAt(addedIndex);
                    return;
                }

                WillRemoveColliders.Add(collider);
            }
            else
            {
                DoRemove(collider);
            }
        }

        /// <summary>
        /// Touches only the three lists; no remove or exit events are raised.
        /// </summary>
        public void Clear()
        {
            WillAddColliders.Clear();
            WillRemoveColliders.Clear();
            Colliders.Clear();
        }

        /// <summary>
        /// Returns null for a collider that has never overlapped anything; otherwise it returns the
        /// live list that Update changes in place.
        /// </summary>
        public IReadOnlyCollection<ICollider> GetIntersectColliders(ICollider collider)
        {
            return IntersectLookup.GetValueOrDefault(collider);
        }

        public void Update()
        {

            // Pending adds are applied before OnDetectBefore, so they join this pass's pair test.
            if (WillAddColliders.Count > 0)
            {
                foreach (var semiCollider in WillAddColliders)
                {
                    Colliders.Add(semiCollider);
                    OnColliderAdd?.Invoke(semiCollider);
                }
                WillAddColliders.Clear();
            }

            OnDetectBefore?.Invoke();
            mDetecting = true;
            {
                var count = Colliders.Count;
                // Each unordered pair is visited once because j starts at i+1; with 3 colliders
                // the pairs tested are (0,1), (0,2) and (1,2).
                for (int i = 0, max = count - 1; i < max; ++i)
                {
                    var cA = Colliders[i];
                    
                    for (var j = i + 1; j < count; ++j)
                    {
                        var cB = Colliders[j];

                        // Strict less-than means circles that just touch count as apart; radii 1
                        // and 2 at distance 3 give no overlap.
                        if ((cA.Position - cB.Position).magnitude < (cA.Radius + cB.Radius))
                        {
                            var intersectSetA = GetIntersectSet(cA, true);
                            // Checking only A's list is enough because both lists of a pair are
                            // always changed together.
                            if (!intersectSetA.Contains(cB))
                            {
                                intersectSetA.Add(cB);
                                GetIntersectSet(cB, true).Add(cA);

                                cA.OnCollierEnter(cB);
                                cB.OnCollierEnter(cA);
                            }
                            else
                            {
                                cA.OnCollierStay(cB);
                                cB.OnCollierStay(cA);
                            }
                            
                        }
                        else
                        {
                            // Passing false avoids creating entries for colliders with no
                            // overlaps; if cA's list held cB, cB's list exists and holds cA.
                            var intersectSetA = GetIntersectSet(cA, false);
                            if (intersectSetA != null && intersectSetA.Remove(cB))
                            {
                                GetIntersectSet(cB, false).Remove(cA);

                                cA.OnCollierExit(cB);
                                cB.OnCollierExit(cA);
                            }
                        }
                    }
                }
            }
            mDetecting = false;
            
            // Pending removes run after mDetecting is cleared so DoRemove can change Colliders,
            // and their exit calls happen before OnDetectAfter.
            if (WillRemoveColliders.Count > 0)
            {
                foreach (var semiCollider in WillRemoveColliders)
                {
                    DoRemove(semiCollider);
                }
                WillRemoveColliders.Clear();
            }
            
            OnDetectAfter?.Invoke();
        }

        /// <summary>
        /// Does nothing for a collider not in Colliders; otherwise raises OnColliderRemove, deletes
        /// its overlap entry, removes it from each partner's list and calls exit on both sides.
        /// </summary>
        private void DoRemove(ICollider collider)
        {
            if (!Colliders.Remove(collider)) 
                return;
            
            OnColliderRemove?.Invoke(collider);

            if (!IntersectLookup.Remove(collider, out var intersectSet) || intersectSet.Count <= 0)
                return;
            
            foreach (var otherCollider in intersectSet)
            {
                if (IntersectLookup.TryGetValue(otherCollider, out var otherIntersectSet))
                {
                    otherIntersectSet.Remove(collider);
                }
                collider.OnCollierExit(otherCollider);
                otherCollider.OnCollierExit(collider);
            }
        }

        /// <summary>
        /// Returns null when no entry exists and create is false.
        /// </summary>
        private List<ICollider> GetIntersectSet(ICollider collider, bool create)
        {
            if (!IntersectLookup.TryGetValue(collider, out var intersectSet))
            {
                if (create)
                {
                    intersectSet = new List<ICollider>();
                    IntersectLookup.Add(collider, intersectSet);
                }
            }

            return intersectSet;
        }
    }
}
