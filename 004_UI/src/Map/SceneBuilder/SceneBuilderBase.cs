/*
 * Lazily builds and caches the scene system type list. The first GetSceneSystemTypes call creates
 * the list, lets the subclass fill it through RegisterSystemType, and sorts it. Every later call
 * returns that same list.
 */
using System;
using System.Collections.Generic;
using Game.Extensions;
using GameCommon;

namespace Map.SceneBuilder
{
    public abstract class SceneBuilderBase : ISceneBuilder, IScannable
    {
        private List<System.Type> mSystemTypes;
        public abstract alteria.SceneMode SceneMode();

        protected abstract void RegisterSystemTypes();

        public IReadOnlyCollection<System.Type> GetSceneSystemTypes()
        {
            if (mSystemTypes != null)
            {
                return mSystemTypes;
            }
            
            mSystemTypes = new List<Type>();
            RegisterSystemTypes();
            // The final order comes from TypeEx.TypeComparator, not from the order of
            // registration.
            mSystemTypes.Sort(TypeEx.TypeComparator);
            
            return mSystemTypes;
        }

        protected void RegisterSystemType<T>() where T : SceneSystem{
            // Only valid while RegisterSystemTypes runs; before the first GetSceneSystemTypes call
            // the list is null and Add would throw.
            mSystemTypes.Add(typeof(T));
        }
    }
}
