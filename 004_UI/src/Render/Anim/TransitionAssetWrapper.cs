/*
 * Serializable adapter that exposes a TransitionAsset's transitions through
 * IAnimationTransitionCollection, so the asset can be assigned in the inspector. Each member
 * handles a missing asset or missing transitions by returning an empty value instead of
 * dereferencing null.
 */
using System;
using System.Collections.Generic;
using Animancer;

namespace Render.Anim
{
    [Serializable]
    public class TransitionAssetWrapper : IAnimationTransitionCollection
    {
        [UnityEngine.SerializeField] private TransitionAsset asset;

        public string IdleName
        {
            get
            {
                // Returns an empty string, not null, when nothing is assigned; MoveName does the
                // same.
                if (asset == null || asset.transitions == null) return string.Empty;
                return asset.transitions.IdleName;
            }
        }

        public string MoveName
        {
            get
            {
                if (asset == null || asset.transitions == null) return string.Empty;
                return asset.transitions.MoveName;
            }
        }

        public bool TryGetTransition(string stateName, out ITransition transition)
        {
            // Without transitions, the out value is null and the result is false; otherwise the
            // lookup is delegated.
            if (asset == null || asset.transitions == null)
            {
                transition = null;
                return false;
            }

            return asset.transitions.TryGetTransition(stateName, out transition);
        }

        /// <summary>
        /// This is an iterator, so the null checks run when enumeration starts, not when the method
        /// is called, and an unassigned asset yields no names.
        /// </summary>
        public IEnumerable<string> AllStateNames()
        {
            if (asset != null && asset.transitions != null)
            {
                foreach (string stateName in asset.transitions.AllStateNames())
                {
                    yield return stateName;
                }
            }
        }

        public int Count
        {
            get
            {
                if (asset == null || asset.transitions == null) return 0;
                return asset.transitions.Count;
            }
        }
    }
}
