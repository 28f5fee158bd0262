/*
 * Serializable list of named transitions of any ITransition type, stored by reference so one list
 * can mix transition kinds; lookup is a linear search by exact name. Unlike the clip-only config,
 * the idle and move names have no defaults and stay null until set in the inspector.
 */
using System;
using System.Collections.Generic;
using Animancer;
using UnityEngine;

namespace Render.Anim
{
    [Serializable]
    public class HybridTransitionConfig : IAnimationTransitionCollection
    {
        [SerializeField]
        private string idleName;
        [SerializeField]
        private string moveName;

        public string IdleName => idleName;
        public string MoveName => moveName;
        [SerializeField]
        private List<NamedITransition> transitions = new List<NamedITransition>();

        [Serializable]
        private class NamedITransition
        {
            public string name;
            
            // 使用 SerializeReference 序列化接口，要求 Unity 版本 > 2019.1
            // 完整类型名写在序列化文件中，稍大 2~3 倍， (~ 40Byte) 
            // 详细参考 https://kybernetik.com.au/animancer/docs/manual/animations/transitions/supported-types/i-animation
            // 和 https://kybernetik.com.au/animancer/docs/manual/animations/other-features/serialization-references
            [SerializeReference]
            public ITransition transition;
        }

        /// <summary>
        /// The first entry with this exact name and a non-null transition wins. Without one,
        /// transition is null and the result is false.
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
        /// Names come back in list order, with duplicates and transition-less entries included.
        /// </summary>
        public IEnumerable<string> AllStateNames()
        {
            foreach (var namedTransition in transitions)
            {
                yield return namedTransition.name;
            }
        }

        /// <summary>
        /// Includes entries that TryGetTransition would skip.
        /// </summary>
        public int Count => transitions.Count;
    }
}
