using System;
using System.Collections.Generic;

namespace Map
{
    /// <summary>
    /// An entity made of components: mComponents keeps them by alias name in the order they were
    /// added, mTypeComponents by their concrete type.
    /// </summary>
    public abstract class ComponentBasedEntity<TComponent> : Entity, GameCommon.IComponentProvider<TComponent> where TComponent : class
    {
        protected readonly GARBEZO.Collections.OrderedDictionary<string, TComponent> mComponents = new GARBEZO.Collections.OrderedDictionary<string, TComponent>();
        protected readonly Dictionary<Type, TComponent> mTypeComponents = new Dictionary<Type, TComponent>();

        protected ComponentBasedEntity(long id) : base(id)
        {
        }

        protected ComponentBasedEntity(long id, bool isPersistent) : base(id)
        {
        }

        public T GetComponent<T>() where T : class, TComponent
        {
            if (mTypeComponents.TryGetValue(typeof(T), out var component))
                return component as T;
            // T may be a base type or an interface of the component that was added.
            foreach (var pair in mComponents)
            {
                if (pair.Value is T found)
                    return found;
            }
            return null;
        }

        public TComponent GetComponent(Type type)
        {
            if (mTypeComponents.TryGetValue(type, out var component))
                return component;
            foreach (var pair in mComponents)
            {
                if (type.IsInstanceOfType(pair.Value))
                    return pair.Value;
            }
            return null;
        }

        public TComponent GetComponent(string name)
        {
            return mComponents.TryGetValue(name, out var component) ? component : null;
        }

        private System.Threading.CancellationTokenSource mCts;

        /// <summary>
        /// A token that is cancelled when the entity is destroyed; asked for after that, it comes
        /// back already cancelled.
        /// </summary>
        public System.Threading.CancellationToken GetCancellationToken()
        {
            mCts ??= new System.Threading.CancellationTokenSource();
            return mCts.Token;
        }

        public override void OnDestroy()
        {
            (mCts ??= new System.Threading.CancellationTokenSource()).Cancel();
            mComponents.Clear();
            mTypeComponents.Clear();
            base.OnDestroy();
        }
    }
}
