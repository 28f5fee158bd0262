/*
 * Serializable list of named clip transitions, with idle and move names that default to "Idle" and
 * "Move", searched linearly by exact name.
 */
using System;
using System.Collections.Generic;
using Animancer;
using UnityEngine;

namespace Render.Anim
{
    [Serializable]
    public class AnimationClipTransitionConfig : IAnimationTransitionCollection
    {
        [SerializeField]
        private string idleName = "Idle";
        [SerializeField]
        private string moveName = "Move";
        public string IdleName => idleName;
        public string MoveName => moveName;
        [SerializeField]
        private List<NamedTransition> transitions = new List<NamedTransition>();

        [Serializable]
        private class NamedTransition
        {
            public string name;
            public ClipTransition transition;
        }

        /// <summary>
        /// Returns the first entry whose name matches exactly and whose transition is not null.
        /// Entries with a null transition are skipped, so a later entry with the same name can
        /// still match; with no match, transition is null.
        /// </summary>
        public bool TryGetTransition(string stateName, out ITransition transition)
        {
            foreach (var namedTransition in transitions)
            {
                if (namedTransition?.transition != null && namedTransition.name == stateName)
                {
                    transition = namedTransition.transition;
                    return true;
                }
            }

            transition = null;
            return false;
        }

        /// <summary>
        /// Yields names in list order, including duplicates and entries whose transition is null.
        /// </summary>
        public IEnumerable<string> AllStateNames()
        {
            foreach (var namedTransition in transitions)
            {
                yield return namedTransition.name;
            }
        }

        /// <summary>
        /// Counts every list entry, including ones TryGetTransition would skip.
        /// </summary>
        public int Count => transitions.Count;
    }
}
